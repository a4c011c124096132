using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>
/// Method implementations written outside their type ("void X::f() { }"). MainPass converts them where they stand and
/// tags their header with "Dorbevo Orphaned Method Implementation&lt;name&gt;[:namespace]", recording the owner type of each
/// in order; FinalPass moves them into their type: in a file conversion before the "End Class" of the type (or, when
/// another file declares the type, into a Partial Class where they stand), in a snippet into a Partial Class appended
/// at the end. Prototypes without implementation are tagged
/// "Dorbevo Method Implementation Not Found..." and get the note in FinalPass.
/// </summary>
internal static class OrphanedMethods
{
	private const string Tag = "Dorbevo Orphaned Method Implementation";
	private const string NotFoundTag = "Dorbevo Method Implementation Not Found";

	private sealed class PendingImplementation
	{
		public string Owner = "";
		public string NamespaceName = "";
		public readonly List<string> Lines = new List<string>();
	}

	/// <summary>
	/// The owner types of the tagged implementations, in the order MainPass converted them.
	/// </summary>
	private static readonly List<string> ImplementationOwners = new List<string>();

	private static readonly List<PendingImplementation> Pending = new List<PendingImplementation>();

	/// <summary>
	/// The lines whose tags were given their owners last (a new list is a new FinalPass).
	/// </summary>
	private static List<string> annotatedLines;

	internal static void Reset()
	{
		ImplementationOwners.Clear();
	}

	internal static void RecordImplementation(string owner)
	{
		ImplementationOwners.Add(owner);
	}

	public static bool HasPending
	{
		get { return Pending.Count > 0; }
	}

	public static void Prepare()
	{
		Pending.Clear();
		// Clearing this makes the next list get annotated, even when it is the same object.
		annotatedLines = null;
	}

	/// <summary>
	/// Whether a method header with a body implements a member of a type outside that type ("X::f", X no namespace),
	/// or is an operator function outside types, which VB declares in the type of its operand.
	/// </summary>
	public static bool IsImplementationOutsideType(LineKind kind, string line)
	{
		// Only headers outside every type qualify. Inside a type, the method is already where it
		// belongs.
		if (kind != LineKind.MethodHeader || TypeScope.Current.TypeDepth > 0)
		{
			return false;
		}
		MethodHeaderParser.Header header = MethodHeaderParser.Parse(line.Trim());
		return header != null && OwnerType(header).Length > 0;
	}

	/// <summary>
	/// The type that an implementation outside types belongs to: the qualifier's type, or for an operator function the
	/// first parameter type that the file defines; "" for a free function.
	/// </summary>
	internal static string OwnerType(MethodHeaderParser.Header header)
	{
		if (header.Qualifier.Length > 0)
		{
			// A qualifier naming a namespace marks a free function, which has no owner.
			return Preparation.IsNamespace(header.QualifierType) ? "" : header.QualifierType;
		}
		if (!header.IsOperator)
		{
			return "";
		}
		foreach (string parameter in header.ParameterList)
		{
			DeclarationParser.Declaration declaration = DeclarationParser.ParseParameter(parameter);
			// The owner of an operator is the first parameter whose last-segment type, without
			// template arguments, is a known type and not an enum.
			if (declaration != null && Preparation.IsKnownType(Identifiers.GetLastSegment(MethodHeaderParser.StripTemplateArguments(declaration.Type), -1)) && !Preparation.IsEnum(declaration.Type))
			{
				return Identifiers.GetLastSegment(MethodHeaderParser.StripTemplateArguments(declaration.Type), -1);
			}
		}
		return "";
	}

	/// <summary>
	/// File conversion: at the end line of a type, the tagged implementations of the type further down move in before it
	/// (with the comment lines above each), and the line is skipped (true) to be read again after them. A tagged line that
	/// no type took in, and a prototype whose implementation was not found, lose their tag and are reported (isDuplicateOrOrphaned).
	/// </summary>
	public static bool HandleMethodImplementationsOutsideTypeDeclarations(ref string line, List<string> lines, ref int index, out bool isDuplicateOrOrphaned)
	{
		isDuplicateOrOrphaned = false;
		// Wrapping inserts lines above the current index, so the line there is read again rather
		// than keeping the stale text.
		if (AnnotateOwners(lines) && WrapImplementationsOfTypesDeclaredElsewhere(lines))
		{
			line = lines[index].TrimEnd('\r');
		}
		int notFound = line.IndexOf(NotFoundTag, StringComparison.Ordinal);
		if (notFound > -1)
		{
			line = line.Substring(0, notFound).TrimEnd();
			isDuplicateOrOrphaned = true;
			return false;
		}
		// A tag still present here was not taken in by any type, for example an implementation
		// above its type, since the search only looks below the End line.
		if (line.IndexOf(Tag, StringComparison.Ordinal) > -1)
		{
			line = StripTag(line, out _);
			isDuplicateOrOrphaned = true;
			return false;
		}
		Match end = Regex.Match(line, @"^\s*End\s+(Class|Structure)\b");
		if (!end.Success)
		{
			return false;
		}
		string typeName = TypeNameAt(lines, index, TextHelper.GetIndentation(line));
		if (typeName.Length == 0)
		{
			return false;
		}
		List<string> moved = new List<string>();
		// Only lines below the End line are searched. Implementations of the type that stand above
		// it keep their tag.
		for (int i = index + 1; i < lines.Count; i++)
		{
			if (lines[i].IndexOf(Tag, StringComparison.Ordinal) == -1 || OwnerOf(lines[i]) != typeName)
			{
				continue;
			}
			int start = CommentRunStart(lines, i, index + 1);
			int last = BlockEnd(lines, i);
			if (moved.Count > 0 || start > index + 1 && lines[index + 1].Trim().Length > 0)
			{
				moved.Add("");
			}
			for (int j = start; j <= last; j++)
			{
				string movedLine = j == i ? StripTag(lines[j], out _) : lines[j];
				moved.Add(movedLine.Length > 0 ? SourceLayout.IndentUnit + movedLine : movedLine);
				// Moved lines stay in the list as "ignore" so the indices below remain valid until
				// InsertRange.
				lines[j] = "ignore";
			}
			i = last;
		}
		if (moved.Count == 0)
		{
			return false;
		}
		// The End line is re-added after the moved blocks. Returning true skips the original, so
		// the type closes after its new members.
		moved.Add(line);
		lines.InsertRange(index + 1, moved);
		return true;
	}

	/// <summary>
	/// Snippet conversion: a tagged implementation whose type the snippet defines is taken out (with its body) and kept
	/// for AppendPending; otherwise its comment loses the tag and it stays.
	/// </summary>
	public static bool RelocateImplementation(ref string line, ref string lineComment, List<string> lines, int index)
	{
		AnnotateOwners(lines);
		string owner = OwnerOf(lines[index]);
		lineComment = StripTag(lineComment, out string namespaceName);
		// The tag is stripped before the check, so an implementation whose type the snippet lacks
		// stays in place without it.
		if (owner.Length == 0 || TypeNamespace(lines, owner) == null)
		{
			return false;
		}
		// Each owner gets one pending entry. Its later implementations follow a blank separator
		// line.
		PendingImplementation pending = Pending.Find(item => item.Owner == owner);
		if (pending == null)
		{
			pending = new PendingImplementation();
			pending.Owner = owner;
			pending.NamespaceName = TypeNamespace(lines, owner);
			Pending.Add(pending);
		}
		else
		{
			pending.Lines.Add("");
		}
		int last = BlockEnd(lines, index);
		string indentation = TextHelper.GetIndentation(lines[index]);
		int start = CommentRunStart(lines, index, 0);
		for (int j = start; j < index; j++)
		{
			pending.Lines.Add(lines[j].Trim());
		}
		// The line's own comment is kept after the header.
		pending.Lines.Add(line.Trim() + (lineComment.Trim().Length > 0 ? " " + Comments.VbMarker + lineComment : ""));
		for (int j = index + 1; j <= last; j++)
		{
			// The body loses the header's indentation so AppendPending can indent every line
			// alike.
			pending.Lines.Add(lines[j].StartsWith(indentation) ? lines[j].Substring(indentation.Length) : lines[j].TrimStart());
			lines[j] = "ignore";
		}
		return true;
	}

	/// <summary>
	/// Snippet conversion: whether the comment line at the index stands above an implementation that RelocateImplementation
	/// takes out, so that it moves with it.
	/// </summary>
	public static bool IsAboveRelocatedImplementation(List<string> lines, int index)
	{
		int next = index;
		while (next < lines.Count && lines[next].Trim().StartsWith(Comments.VbMarker))
		{
			next++;
		}
		if (next == lines.Count || lines[next].IndexOf(Tag, StringComparison.Ordinal) == -1)
		{
			return false;
		}
		AnnotateOwners(lines);
		string owner = OwnerOf(lines[next]);
		return owner.Length > 0 && TypeNamespace(lines, owner) != null;
	}

	/// <summary>
	/// Appends the kept implementations as a partial class of their type (in its namespace) to the lines.
	/// </summary>
	public static void AppendPending(List<string> lines, ref int index, HashSet<string> duplicatedClasses)
	{
		foreach (PendingImplementation pending in Pending)
		{
			lines.Add("");
			string indentation = "";
			if (pending.NamespaceName.Length > 0)
			{
				lines.Add("Namespace " + pending.NamespaceName);
				indentation = SourceLayout.IndentUnit;
			}
			string typeName = pending.Owner + Templates.GenericDeclaration(pending.Owner);
			// When duplicated classes are tracked, a plain Public Class is emitted and the owner
			// is recorded there.
			if (duplicatedClasses != null)
			{
				duplicatedClasses.Add(pending.Owner);
				lines.Add(indentation + "Public Class " + typeName);
			}
			else
			{
				lines.Add(indentation + "Partial Public Class " + typeName);
			}
			foreach (string implementationLine in pending.Lines)
			{
				lines.Add(implementationLine.Length > 0 ? indentation + SourceLayout.IndentUnit + implementationLine : "");
			}
			lines.Add(indentation + "End Class");
			if (pending.NamespaceName.Length > 0)
			{
				lines.Add("End Namespace");
			}
		}
		// This is cleared so a later call does not append the same implementations again.
		Pending.Clear();
	}

	/// <summary>
	/// Writes into each tag the owner recorded for it, once per list of lines: "Tag{Owner}name" (true when it did).
	/// </summary>
	private static bool AnnotateOwners(List<string> lines)
	{
		// Annotation happens once per list object, matched by reference. A new list, or a Prepare
		// call in between, annotates again. Tags already holding "{" are neither rewritten nor
		// counted.
		if (ReferenceEquals(lines, annotatedLines))
		{
			return false;
		}
		annotatedLines = lines;
		int ordinal = 0;
		for (int i = 0; i < lines.Count; i++)
		{
			int tag = lines[i].IndexOf(Tag, StringComparison.Ordinal);
			if (tag == -1 || lines[i].IndexOf(Tag + "{", StringComparison.Ordinal) > -1)
			{
				continue;
			}
			// Owners are paired with tags by position. This holds only while the tags appear in
			// the lines in the same order MainPass recorded them. Surplus tags get "{}", so
			// OwnerOf yields "" and nothing moves them.
			string owner = ordinal < ImplementationOwners.Count ? ImplementationOwners[ordinal] : "";
			ordinal++;
			lines[i] = lines[i].Insert(tag + Tag.Length, "{" + owner + "}");
		}
		return true;
	}

	/// <summary>
	/// File conversion: the tagged implementations of a type that another file of the folder declares are put, with the
	/// comment lines above each (indented as the header at least), into a partial class of that type where they stand
	/// (those of one type that follow each other into one), in the type's namespace when they stand outside namespaces;
	/// true when any were.
	/// </summary>
	private static bool WrapImplementationsOfTypesDeclaredElsewhere(List<string> lines)
	{
		bool wrapped = false;
		for (int i = 0; i < lines.Count; i++)
		{
			string owner = OwnerOf(lines[i]);
			// Types that this file declares are left for the End Class handling.
			if (owner.Length == 0 || TypeNamespace(lines, owner) != null)
			{
				continue;
			}
			string indentation = TextHelper.GetIndentation(lines[i]);
			StripTag(lines[i], out string implementationNamespace);
			// A namespace wrapper is added only when the tag carries no namespace.
			// FolderTypeNamespace may still give "", and then there is no wrapper.
			string namespaceName = implementationNamespace.Length == 0 ? Preparation.FolderTypeNamespace(owner) : "";
			string namespaceIndentation = namespaceName.Length > 0 ? SourceLayout.IndentUnit : "";
			int start = CommentRunStart(lines, i, 0);
			int last = BlockEnd(lines, i);
			// Later implementations of the same owner join this block, across blank and comment
			// lines. Any other code ends it.
			for (int next = last + 1; next < lines.Count; next++)
			{
				if (OwnerOf(lines[next]) == owner)
				{
					last = BlockEnd(lines, next);
					next = last;
				}
				else if (lines[next].Trim().Length > 0 && !lines[next].Trim().StartsWith(Comments.VbMarker))
				{
					break;
				}
			}
			for (int j = start; j <= last; j++)
			{
				string movedLine = StripTag(lines[j], out _);
				// Comment lines indented less than the header are raised to its indentation, so
				// they fit inside the wrapper.
				if (movedLine.Trim().StartsWith(Comments.VbMarker) && TextHelper.GetIndentation(movedLine).Length < indentation.Length)
				{
					movedLine = TextHelper.NormalizeIndentation(indentation + movedLine.TrimStart());
				}
				lines[j] = movedLine.Trim().Length > 0 ? namespaceIndentation + SourceLayout.IndentUnit + movedLine : movedLine;
			}
			// This counts the inserted lines so that i lands on the last of them. With a namespace
			// there are 4, and last + 4 is "End Namespace". Without one it is 2, and last + 2 is
			// "End Class".
			int added = 2;
			if (namespaceName.Length > 0)
			{
				// End Namespace goes in first at last + 1, then End Class at the same index, which
				// leaves End Class above it. Likewise Namespace is inserted at start after the
				// Partial line, putting it first.
				lines.Insert(last + 1, indentation + "End Namespace");
				added += 2;
			}
			lines.Insert(last + 1, indentation + namespaceIndentation + "End Class");
			lines.Insert(start, indentation + namespaceIndentation + "Partial Public Class " + owner + Templates.GenericDeclaration(owner));
			if (namespaceName.Length > 0)
			{
				lines.Insert(start, indentation + "Namespace " + namespaceName);
			}
			i = last + added;
			wrapped = true;
		}
		return wrapped;
	}

	/// <summary>
	/// The index of the first of the comment lines right above the line at the index (not above first), or the index.
	/// </summary>
	private static int CommentRunStart(List<string> lines, int index, int first)
	{
		int start = index;
		while (start > first && lines[start - 1].Trim().StartsWith(Comments.VbMarker))
		{
			start--;
		}
		return start;
	}

	private static string OwnerOf(string line)
	{
		Match match = Regex.Match(line, Regex.Escape(Tag) + @"\{(?<owner>\w*)\}");
		return match.Success ? match.Groups["owner"].Value : "";
	}

	/// <summary>
	/// The text without the tag (and the name after it); namespaceName is the ":namespace" part of the tag.
	/// </summary>
	private static string StripTag(string text, out string namespaceName)
	{
		namespaceName = "";
		int tag = text.IndexOf(Tag, StringComparison.Ordinal);
		if (tag == -1)
		{
			return text;
		}
		string rest = text.Substring(tag);
		// The namespace is whatever follows the last colon after the tag, to the end of the line.
		int colon = rest.LastIndexOf(':');
		if (colon > -1)
		{
			namespaceName = rest.Substring(colon + 1).Trim();
		}
		string before = text.Substring(0, tag).TrimEnd();
		// This removes the comment marker that introduced the tag, so a line whose comment was
		// only the tag keeps just its code.
		if (before.EndsWith(Comments.VbMarker))
		{
			before = before.Substring(0, before.Length - 1).TrimEnd();
		}
		return before;
	}

	/// <summary>
	/// The index of the End statement that closes the method whose header is at the index.
	/// </summary>
	private static int BlockEnd(List<string> lines, int headerIndex)
	{
		string indentation = TextHelper.GetIndentation(lines[headerIndex]);
		for (int i = headerIndex + 1; i < lines.Count; i++)
		{
			if (TextHelper.GetIndentation(lines[i]) == indentation && Regex.IsMatch(lines[i], @"^\s*End\s+(Sub|Function|Operator|Property)\b"))
			{
				return i;
			}
		}
		// With no End at the header's indentation, the block is the header line alone.
		return headerIndex;
	}

	/// <summary>
	/// The name of the type whose End statement (with the given indentation) is at the index.
	/// </summary>
	private static string TypeNameAt(List<string> lines, int endIndex, string indentation)
	{
		for (int i = endIndex - 1; i >= 0; i--)
		{
			if (TextHelper.GetIndentation(lines[i]) != indentation)
			{
				continue;
			}
			Match header = Regex.Match(lines[i], @"^\s*((Public|Private|Protected|Friend|Partial|MustInherit|NotInheritable|Shadows)\s+)*(Class|Structure)\s+(?<name>\w+)");
			if (header.Success)
			{
				return header.Groups["name"].Value;
			}
			// Another End at the same indentation before any header means no enclosing type is
			// found, so the result is "".
			if (Regex.IsMatch(lines[i], @"^\s*End\s+(Class|Structure)\b"))
			{
				return "";
			}
		}
		return "";
	}

	/// <summary>
	/// The namespace around the declaration of the type in the lines ("" at the top), or null when the lines do not declare it.
	/// </summary>
	private static string TypeNamespace(List<string> lines, string typeName)
	{
		Stack<string> namespaces = new Stack<string>();
		foreach (string line in lines)
		{
			Match namespaceStart = Regex.Match(line, @"^\s*Namespace\s+(?<name>[\w.]+)");
			if (namespaceStart.Success)
			{
				namespaces.Push(namespaceStart.Groups["name"].Value);
				continue;
			}
			if (Regex.IsMatch(line, @"^\s*End\s+Namespace\b") && namespaces.Count > 0)
			{
				namespaces.Pop();
				continue;
			}
			if (Regex.IsMatch(line, @"^\s*((Public|Private|Protected|Friend|Partial|MustInherit|NotInheritable|Shadows)\s+)*(Class|Structure)\s+" + Regex.Escape(typeName) + @"\b"))
			{
				// Stack.ToArray lists the innermost namespace first. Reversing it makes "Namespace
				// A" then "Namespace B" give "A.B". The first matching declaration wins.
				string[] names = namespaces.ToArray();
				Array.Reverse(names);
				return string.Join(".", names);
			}
		}
		return null;
	}
}
