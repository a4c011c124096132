/// <summary>
/// Keeps a project's settings, its state flags and the default and alternate include and namespace
/// strings, which only derived classes can set. TryMapNames turns a name into an include, a
/// namespace and a root namespace. It seeds the three values from either the default or the
/// alternate set and passes them by ref to IncludeMapper.TryMapInclude. They are copied out only
/// when that call returns true.
/// </summary>
abstract class ConverterProject
{
    protected int _count;
    protected bool _initialized;
    protected int _index;

    public ProjectSettings Settings
    {
        get;
        protected set;
    }

    public bool IsValid
    {
        get;
        protected set;
    }

    public bool IsModified
    {
        get;
        protected set;
    }

    public bool IsCancelled
    {
        get;
        protected set;
    }

    public string DefaultInclude { get; protected set; } = "";

    public string DefaultNamespace { get; protected set; } = "";

    public string RootNamespace { get; protected set; } = "";

    private string _alternateInclude = "";

    public string AlternateInclude
    {
        get
        {
            return _alternateInclude;
        }
        protected set
        {
            _alternateInclude = value;
        }
    }

    private string _alternateNamespace = "";

    public string AlternateNamespace
    {
        get
        {
            return _alternateNamespace;
        }
        protected set
        {
            _alternateNamespace = value;
        }
    }

    public bool TryMapNames(string name, out string mappedInclude, out string mappedNamespace, out string mappedRootNamespace, bool useAlternate = false)
    {
        if (Settings.MapIncludes || Settings.MapNamespaces)
        {
            string include = "";
            string namespaceName = "";
            // A dotted name takes the namespace path ahead of include mapping. If MapNamespaces is
            // on, MapIncludes is off and the name has no dot, both include and namespaceName stay
            // empty.
            if (Settings.MapNamespaces && name.IndexOf('.') > -1)
            {
                namespaceName = NamespaceHelper.GetNamespaceName(name);
            }
            else if (Settings.MapIncludes)
            {
                include = IncludeMapper.GetIncludeName(name);
            }

            string csharpInclude, csharpNamespace, visualBasicNamespace;
            if (useAlternate)
            {
                csharpInclude = AlternateInclude;
                csharpNamespace = AlternateNamespace;
                // The root namespace is the same in both branches; only the include and namespace
                // change with useAlternate.
                visualBasicNamespace = RootNamespace;
            }
            else
            {
                csharpInclude = DefaultInclude;
                csharpNamespace = DefaultNamespace;
                visualBasicNamespace = RootNamespace;
            }

            if (IncludeMapper.TryMapInclude(include, Settings, namespaceName, ref csharpInclude, ref csharpNamespace, ref visualBasicNamespace, useAlternate))
            {
                mappedInclude = csharpInclude;
                mappedNamespace = csharpNamespace;
                mappedRootNamespace = visualBasicNamespace;
                return true;
            }
        }

        // When neither mapping setting is on, or the mapper reports no match, every out value is
        // an empty string.
        mappedInclude = "";
        mappedNamespace = "";
        mappedRootNamespace = "";
        return false;
    }
}
