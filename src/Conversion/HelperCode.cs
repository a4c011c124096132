using System;
using System.Collections.Generic;
using System.Text;

namespace CPlusToVBConverter
{
	/// <summary>
	/// The code that the main pass gathers outside the converted text: the free functions and global variables of the C++ code,
	/// one Globals class per namespace (GlobalsModule switches the main pass's output to the builder of its namespace).
	/// The drivers append it after the main pass (snippets), per file, or into one ConversionGlobals file.
	/// </summary>
	internal static class HelperCode
	{
		/// <summary>
		/// The class that holds the global members: the final pass turns the DorbevoGlobalScope. qualifier into Globals.
		/// </summary>
		private const string GlobalsClassName = "Globals";

		/// <summary>
		/// Keeps the namespaces in first-use order, which the dictionary alone does not give.
		/// </summary>
		private static readonly List<string> namespaceNames = new List<string>();
		private static readonly Dictionary<string, StringBuilder> builders = new Dictionary<string, StringBuilder>(StringComparer.Ordinal);
		private static readonly List<string> imports = new List<string>();
		/// <summary>
		/// Set by every GetBuilder call. It lets AddImports record a file's Imports lines only when
		/// that file wrote to a Globals class since the last call.
		/// </summary>
		private static bool gatheredSinceImports;

		public static bool HasHelperCode
		{
			get
			{
				foreach (StringBuilder builder in builders.Values)
				{
					// A builder that holds only whitespace does not count as helper code.
					if (builder.ToString().Trim().Length > 0)
					{
						return true;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// The namespaces ("" for the global one) that have global members, in the order they came.
		/// </summary>
		public static IEnumerable<string> NamespacesWithGlobals
		{
			get
			{
				List<string> names = new List<string>();
				foreach (string name in namespaceNames)
				{
					// Every name here has a builder, because GetBuilder adds both together.
					if (builders[name].ToString().Trim().Length > 0)
					{
						names.Add(name);
					}
				}
				return names;
			}
		}

		/// <summary>
		/// The builder that gathers the global members of the namespace.
		/// </summary>
		public static StringBuilder GetBuilder(string namespaceName)
		{
			StringBuilder builder;
			if (!builders.TryGetValue(namespaceName, out builder))
			{
				builder = new StringBuilder();
				builders.Add(namespaceName, builder);
				namespaceNames.Add(namespaceName);
			}
			// Set even when the builder already existed, since each fetch is for writing.
			gatheredSinceImports = true;
			return builder;
		}

		public static bool IsBuilder(StringBuilder output)
		{
			foreach (StringBuilder builder in builders.Values)
			{
				// Builders must match by identity; two builders of different namespaces can hold
				// the same text.
				if (ReferenceEquals(builder, output))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The VB text of the Globals class of the namespace (inside its Namespace block). Its members are Shared, as the main pass
		/// writes them, so it is a class rather than a Module; in a folder conversion each file adds a Partial part of it.
		/// isCSharp is the flag of the drivers shared with the C++ to C# converter: this program asks for VB (false).
		/// </summary>
		public static string GetHelperCode(string name, bool isCSharp)
		{
			StringBuilder builder;
			if (!builders.TryGetValue(name, out builder) || builder.ToString().Trim().Length == 0)
			{
				return "";
			}
			// Members are indented one extra level only inside a Namespace block.
			string indentation = name.Length > 0 ? SourceLayout.IndentUnit : "";
			StringBuilder text = new StringBuilder();
			if (name.Length > 0)
			{
				// A nested C++ namespace "a::b" becomes "Namespace a.b".
				text.Append("Namespace " + name.Replace("::", ".") + "\r\n");
			}
			// A snippet is a single output, so its class needs no Partial.
			text.Append(indentation + (App.IsSnippet ? "" : "Partial ") + "Friend NotInheritable Class " + GlobalsClassName);
			foreach (string line in TextHelper.SplitLines(builder.ToString().Trim('\r', '\n')))
			{
				// Blank lines get no indentation.
				text.Append("\r\n" + (line.Trim().Length > 0 ? indentation + line : ""));
			}
			text.Append("\r\n" + indentation + "End Class");
			if (name.Length > 0)
			{
				text.Append("\r\nEnd Namespace");
			}
			return text.ToString();
		}

		/// <summary>
		/// The Globals classes of all namespaces, one after another.
		/// </summary>
		public static string GetDefinitions()
		{
			StringBuilder text = new StringBuilder();
			foreach (string name in NamespacesWithGlobals)
			{
				if (text.Length > 0)
				{
					text.Append("\r\n\r\n");
				}
				text.Append(GetHelperCode(name, false));
			}
			return text.ToString();
		}

		/// <summary>
		/// The Imports lines, once each, of the files whose members the Globals classes gathered (the top of a folder's globals file).
		/// </summary>
		public static string Imports
		{
			get { return string.Join("\r\n", imports); }
		}

		/// <summary>
		/// Keeps the Imports lines of the file just converted when it wrote members to the Globals classes.
		/// </summary>
		public static void AddImports(string header)
		{
			if (!gatheredSinceImports)
			{
				return;
			}
			foreach (string line in TextHelper.SplitLines(header))
			{
				// Only lines that start with "Imports " at the first column are kept, and each
				// trimmed line is kept once.
				if (line.StartsWith("Imports ", StringComparison.Ordinal) && !imports.Contains(line.Trim()))
				{
					imports.Add(line.Trim());
				}
			}
			// Cleared so the next file's Imports are added only if that file writes to a Globals
			// class.
			gatheredSinceImports = false;
		}

		public static void Reset()
		{
			imports.Clear();
			gatheredSinceImports = false;
			namespaceNames.Clear();
			builders.Clear();
		}
	}
}
