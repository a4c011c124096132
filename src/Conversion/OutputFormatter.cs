using System;
using System.Collections.Generic;
using System.Text;

namespace CPlusToVBConverter
{
	/// <summary>
	/// The last step of a conversion: indents the VB code by its blocks.
	/// </summary>
	internal static class OutputFormatter
	{
		private static readonly HashSet<string> Modifiers = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
		{
			"Public", "Private", "Protected", "Friend", "Shared", "Shadows", "Overrides", "Overridable", "NotOverridable", "MustOverride", "MustInherit",
			"NotInheritable", "Partial", "Overloads", "ReadOnly", "WriteOnly", "Default", "Static", "Async", "Iterator", "Widening", "Narrowing", "Custom"
		};

		/// <summary>
		/// The blocks that "End X" closes and that open with the keyword X.
		/// </summary>
		private static readonly HashSet<string> NamedBlocks = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
		{
			"Namespace", "Module", "Class", "Structure", "Interface", "Enum", "Sub", "Function", "Property", "Get", "Set", "Operator", "Event",
			"AddHandler", "RemoveHandler", "RaiseEvent", "If", "Select", "While", "Try", "SyncLock", "Using", "With"
		};

		/// <summary>
		/// Re-indents the code with tabs by its block structure (type, method, property, If…Then/ElseIf/Else, Select Case/Case,
		/// For/Next, Do/Loop, While, Try/Catch/Finally, SyncLock, Using, With, multi-line lambdas); preprocessor lines and comments
		/// stand at the level of the code around them, a continued line (" _") one level deeper but the declaration after an
	/// attribute line, which stands at the attribute's level and may open its block. Lines inside a multi-line
		/// string literal are left alone. Trailing whitespace goes, and runs of blank lines become one blank line.
		/// </summary>
		public static void Format(ref string code)
		{
			string[] lines = TextHelper.SplitLines(code);
			List<string> result = new List<string>();
			Stack<string> blocks = new Stack<string>();
			bool blankPending = false;
			bool continued = false;
			bool afterAttribute = false;
			bool insideString = false;
			for (int i = 0; i < lines.Length; i++)
			{
				string line = lines[i];
				if (insideString)
				{
					result.Add(line);
					insideString = EndsInsideString(line, true);
					continue;
				}
				string trimmed = line.Trim();
				if (trimmed.Length == 0)
				{
					blankPending = result.Count > 0;
					continue;
				}
				if (blankPending)
				{
					result.Add("");
					blankPending = false;
				}

				string statement = CodeOf(trimmed);
				string keyword = FirstKeyword(statement);
				int level = blocks.Count;
				if (statement.StartsWith("#") || statement.Length == 0)
				{
					result.Add(Indent(level + (continued ? 1 : 0), trimmed));
					insideString = EndsInsideString(trimmed, false);
					continue;
				}

				string opens = null;
				if (continued && !afterAttribute)
				{
					level++;
				}
				else if (keyword == "End" && NamedBlocks.Contains(SecondWord(statement)))
				{
					string kind = SecondWord(statement);
					if (kind == "Select" && blocks.Count > 0 && blocks.Peek() == "Case")
					{
						blocks.Pop();
					}
					Close(blocks, kind);
					level = blocks.Count;
				}
				else if (keyword == "Next" || keyword == "Loop" || keyword == "Wend")
				{
					Close(blocks, keyword == "Next" ? "For" : keyword == "Loop" ? "Do" : "While");
					level = blocks.Count;
				}
				else if ((keyword == "Else" || keyword == "ElseIf") && blocks.Count > 0 && blocks.Peek() == "If")
				{
					level = blocks.Count - 1;
				}
				else if ((keyword == "Catch" || keyword == "Finally") && blocks.Count > 0 && blocks.Peek() == "Try")
				{
					level = blocks.Count - 1;
				}
				else if (keyword == "Case" && blocks.Count > 0 && (blocks.Peek() == "Case" || blocks.Peek() == "Select"))
				{
					if (blocks.Peek() == "Case")
					{
						blocks.Pop();
					}
					level = blocks.Count;
					opens = "Case";
				}
				else
				{
					opens = OpenedBlock(statement, keyword, blocks.Count > 0 ? blocks.Peek() : "", lines, i);
				}

				result.Add(Indent(level, trimmed));
				if (opens != null)
				{
					blocks.Push(opens);
				}
				continued = statement.EndsWith(" _");
				afterAttribute = continued && statement.StartsWith("<") && statement.EndsWith("> _");
				insideString = EndsInsideString(trimmed, false);
			}
			code = string.Join("\r\n", result);
		}

		private static string Indent(int level, string text)
		{
			return new string('\t', Math.Max(0, level)) + text;
		}

		/// <summary>
		/// Pops the innermost block of the kind and those inside it; a kind that is not open changes nothing.
		/// </summary>
		private static void Close(Stack<string> blocks, string kind)
		{
			if (!blocks.Contains(kind))
			{
				return;
			}
			while (blocks.Pop() != kind)
			{
			}
		}

		/// <summary>
		/// The block that the statement opens, or null.
		/// </summary>
		private static string OpenedBlock(string statement, string keyword, string enclosing, string[] lines, int index)
		{
			bool isAbstract = HasModifier(statement, "MustOverride") || enclosing == "Interface";
			switch (keyword)
			{
				case "Namespace":
				case "Module":
				case "Class":
				case "Structure":
				case "Interface":
				case "Enum":
				case "Try":
				case "SyncLock":
				case "Using":
				case "With":
				case "For":
				case "Do":
				case "While":
					return keyword;
				case "Select":
					return SecondWord(statement) == "Case" ? "Select" : null;
				case "If":
					return EndsWithWord(statement, "Then") ? "If" : null;
				case "Sub":
				case "Function":
				case "Operator":
					return isAbstract ? null : keyword;
				case "Property":
					return !isAbstract && NextStatementOpensAccessor(lines, index) ? "Property" : null;
				case "Get":
				case "Set":
					return enclosing == "Property" ? keyword : null;
				case "Event":
					return HasModifier(statement, "Custom") ? "Event" : null;
				case "AddHandler":
				case "RemoveHandler":
				case "RaiseEvent":
					return enclosing == "Event" ? keyword : null;
			}
			return MultiLineLambda(statement);
		}

		private static bool NextStatementOpensAccessor(string[] lines, int index)
		{
			for (int i = index + 1; i < lines.Length; i++)
			{
				string statement = CodeOf(lines[i].Trim());
				if (statement.Length > 0)
				{
					string keyword = FirstKeyword(statement);
					return keyword == "Get" || keyword == "Set";
				}
			}
			return false;
		}

		/// <summary>
		/// "Function(x As Integer)" or "Sub()" ending the statement (optionally with As Type) opens a multi-line lambda.
		/// </summary>
		private static string MultiLineLambda(string statement)
		{
			foreach (string kind in new[] { "Function", "Sub" })
			{
				int index = statement.LastIndexOf(kind + "(", StringComparison.Ordinal);
				if (index == -1 || index > 0 && Identifiers.IsIdentifierChar(statement[index - 1]))
				{
					continue;
				}
				int close = Brackets.FindClosingParen(statement, index + kind.Length);
				if (close == -1)
				{
					continue;
				}
				string rest = statement.Substring(close + 1).Trim();
				if (rest.Length == 0 || rest.StartsWith("As ") && rest.IndexOf(' ', 3) == -1)
				{
					return kind;
				}
			}
			return null;
		}

		/// <summary>
		/// The first word of the statement after its attributes and modifiers.
		/// </summary>
		private static string FirstKeyword(string statement)
		{
			int index = 0;
			while (true)
			{
				while (index < statement.Length && statement[index] == ' ')
				{
					index++;
				}
				if (index < statement.Length && statement[index] == '<')
				{
					int close = Brackets.FindClosingParen(statement, index);
					if (close == -1)
					{
						return "";
					}
					index = close + 1;
					continue;
				}
				string word = Identifiers.ReadIdentifier(statement, index);
				if (word.Length > 0 && Modifiers.Contains(word) && index + word.Length < statement.Length && statement[index + word.Length] == ' ')
				{
					index += word.Length;
					continue;
				}
				return word;
			}
		}

		private static string SecondWord(string statement)
		{
			string first = Identifiers.ReadIdentifier(statement, 0);
			return Identifiers.ReadIdentifier(statement, first.Length);
		}

		private static bool HasModifier(string statement, string modifier)
		{
			return TextHelper.IndexOfToken(statement, modifier + " ", 0, true) > -1;
		}

		private static bool EndsWithWord(string text, string word)
		{
			return text.EndsWith(" " + word) || text == word;
		}

		/// <summary>
		/// The statement without its comment (a ' or REM outside string literals) and trailing whitespace.
		/// </summary>
		private static string CodeOf(string line)
		{
			bool inString = false;
			for (int i = 0; i < line.Length; i++)
			{
				if (line[i] == '"')
				{
					inString = !inString;
				}
				else if (!inString && (line[i] == '\'' || line[i] == '\u2018' || line[i] == '\u2019') || !inString && i == 0 && line.StartsWith("REM ", StringComparison.OrdinalIgnoreCase))
				{
					return line.Substring(0, i).TrimEnd();
				}
			}
			return line.TrimEnd();
		}

		/// <summary>
		/// Whether a string literal is still open at the end of the line (started inside one when startInside).
		/// </summary>
		private static bool EndsInsideString(string line, bool startInside)
		{
			bool inString = startInside;
			for (int i = 0; i < line.Length; i++)
			{
				if (line[i] == '"')
				{
					inString = !inString;
				}
				else if (!inString && line[i] == '\'')
				{
					return false;
				}
			}
			return inString;
		}
	}
}
