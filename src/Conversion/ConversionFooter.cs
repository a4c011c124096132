using System.Collections.Generic;
using System.Text;

namespace CPlusToVBConverter
{
	/// <summary>
	/// The code that closes a conversion: the DefineConstants module with the value constants of the #define directives
	/// (gathered by the preprocessor, over all files of a folder conversion) and, for a snippet, the helper modules
	/// that the converted code uses.
	/// </summary>
	internal static class ConversionFooter
	{
		/// <summary>
		/// Kept in step: constantNames guards against duplicate names, and constantDeclarations
		/// keeps the declarations in the order they were added.
		/// </summary>
		private static readonly List<string> constantNames = new List<string>();
		private static readonly List<string> constantDeclarations = new List<string>();

		/// <summary>
		/// The footer text ("" when there is none), starting on a new paragraph. Reading it hands the gathered code over:
		/// the constants are cleared, as the helper registry clears the modules it hands out.
		/// </summary>
		public static string Code
		{
			get
			{
				StringBuilder text = new StringBuilder();
				if (constantDeclarations.Count > 0)
				{
					// The two line breaks put a blank line between the module and the code before
					// it.
					text.Append("\r\n\r\nFriend Module DefineConstants");
					foreach (string declaration in constantDeclarations)
					{
						text.Append("\r\n" + SourceLayout.IndentUnit + declaration);
					}
					text.Append("\r\nEnd Module");
				}
				// The constants are cleared on every read, so a second read without new constants
				// returns no DefineConstants module.
				Reset();
				string code = text.ToString();
				if (App.IsSnippet)
				{
					// The helper modules are added only for a snippet, after the constants module.
					HelperClassRegistry.AppendUsedClasses(ref code);
				}
				return code;
			}
		}

		/// <summary>
		/// Adds "Public Const Name As Type = value" unless the name has a constant already (the first #define wins).
		/// </summary>
		public static void AddConstant(string name, string typeName, string value)
		{
			// Names are compared case-sensitively, so names that differ only in case each get a
			// constant.
			if (!constantNames.Contains(name))
			{
				constantNames.Add(name);
				constantDeclarations.Add("Public Const " + name + " As " + typeName + " = " + value);
			}
		}

		public static bool HasConstant(string name)
		{
			return constantNames.Contains(name);
		}

		public static void Reset()
		{
			constantNames.Clear();
			constantDeclarations.Clear();
		}
	}
}
