using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// The in-line replacement of the #define macros in the main pass: a macro takes effect at its #define line
/// (MacroExpander.TryExpand defines it here) and ends at its #undef, as in C++.
/// </summary>
internal static class Macros
{
	private const int MaximumNesting = 32;

	private static readonly Dictionary<string, MacroDefinition> definedMacros = new Dictionary<string, MacroDefinition>(StringComparer.Ordinal);

	/// <summary>
	/// Macros #defined in several preprocessor conditionals, past the conditional that defines them: they cannot be replaced.
	/// </summary>
	private static readonly HashSet<string> outOfScopeMacros = new HashSet<string>(StringComparer.Ordinal);

	public static void Reset()
	{
		definedMacros.Clear();
		outOfScopeMacros.Clear();
	}

	public static void Define(MacroDefinition definition)
	{
		definedMacros[definition.Name] = definition;
		outOfScopeMacros.Remove(definition.Name);
	}

	/// <summary>
	/// Ends a macro: at its #undef, or (outOfScope) at the end of the conditional branch that defined it.
	/// </summary>
	public static void Undefine(string name, bool outOfScope)
	{
		definedMacros.Remove(name);
		if (outOfScope)
		{
			outOfScopeMacros.Add(name);
		}
	}

	/// <summary>
	/// Replaces the macros in a line of code (not in preprocessor lines): object-like macros by their text, calls of
	/// function-like macros by their text with the arguments put in (#x stringizes, #@x charizes, ## pastes, __VA_ARGS__
	/// takes the variadic arguments), value constants by DefineConstants.Name. TRUE and FALSE become bool literals
	/// when the option says so.
	/// </summary>
	public static void Expand(ref string line)
	{
		// Preprocessor lines are left alone, so #define and #undef lines keep their text.
		if (TextHelper.StartsWithToken(line, 0, '#', true))
		{
			return;
		}
		if (Options.CPlusPlusOptions.ConvertTrueFalseMacrosToBoolLiterals)
		{
			// Runs before the macro table, so TRUE and FALSE become literals even where a macro
			// defines them.
			line = TextHelper.ReplaceWord(line, "TRUE", "true", true, true);
			line = TextHelper.ReplaceWord(line, "FALSE", "false", true, true);
		}
		if (outOfScopeMacros.Count > 0)
		{
			foreach (string name in outOfScopeMacros)
			{
				if (TextHelper.IndexOfToken(line, name, 0, true) > -1)
				{
					// These are only noted; the name stays in the line.
					ConversionNotes.Add(NoteKind.DefineMacroDefinedInPreprocessorConditionalAndCannotBeReplaced, name);
				}
			}
		}
		if (definedMacros.Count > 0)
		{
			// Each line starts with an empty set of macros being expanded.
			line = ExpandText(line, new HashSet<string>(StringComparer.Ordinal), 0);
		}
	}

	private static string ExpandText(string text, HashSet<string> expanding, int nesting)
	{
		StringBuilder result = new StringBuilder(text.Length);
		int i = 0;
		while (i < text.Length)
		{
			int end = TextHelper.SkipNonCode(text, i);
			if (end != i)
			{
				result.Append(text, i, end - i);
				i = end;
				continue;
			}
			// Only the start of a word is looked up. A character after an identifier character
			// belongs to a word already copied, and a word that starts with a digit is a number
			// whose later characters are skipped the same way.
			if (!Identifiers.IsIdentifierChar(text[i]) || i > 0 && Identifiers.IsIdentifierChar(text[i - 1]) || char.IsDigit(text[i]))
			{
				result.Append(text[i]);
				i++;
				continue;
			}
			int wordEnd = i;
			while (wordEnd < text.Length && Identifiers.IsIdentifierChar(text[wordEnd]))
			{
				wordEnd++;
			}
			string word = text.Substring(i, wordEnd - i);
			MacroDefinition definition;
			// A macro already being expanded is left as written, as in the C preprocessor, so X
			// defined as X + 1 stays X + 1. Past MaximumNesting levels nothing more is replaced.
			if (!definedMacros.TryGetValue(word, out definition) || expanding.Contains(word) || nesting > MaximumNesting)
			{
				result.Append(word);
				i = wordEnd;
				continue;
			}
			string replacement;
			if (definition.IsConstant)
			{
				string before = result.ToString().TrimEnd();
				// After ., -> or :: the name is a member, not the macro.
				bool isMember = before.EndsWith(".") || before.EndsWith("->") || before.EndsWith("::");
				result.Append(isMember ? word : "DefineConstants." + word);
				i = wordEnd;
				continue;
			}
			if (definition.IsFunctionLike)
			{
				int open = wordEnd;
				while (open < text.Length && char.IsWhiteSpace(text[open]))
				{
					open++;
				}
				// A function-like macro name not followed by ( is not a call and stays as is, as
				// in C.
				int close = open < text.Length && text[open] == '(' ? Brackets.FindClosingParen(text, open) : -1;
				if (close == -1)
				{
					result.Append(word);
					i = wordEnd;
					continue;
				}
				List<string> arguments = SplitArguments(text.Substring(open + 1, close - open - 1));
				List<string> expandedArguments = new List<string>();
				foreach (string argument in arguments)
				{
					// Arguments are expanded before they are substituted; the raw ones are kept
					// for # and ##, which take them as written.
					expandedArguments.Add(ExpandText(argument, expanding, nesting + 1));
				}
				replacement = Substitute(definition, arguments, expandedArguments);
				i = close + 1;
			}
			else
			{
				replacement = definition.Body;
				i = wordEnd;
			}
			expanding.Add(word);
			replacement = ExpandText(replacement, expanding, nesting + 1);
			expanding.Remove(word);
			// An empty replacement at the start or after whitespace swallows the spaces and tabs
			// that follow, so no double gap is left.
			if (replacement.Length == 0 && (result.Length == 0 || char.IsWhiteSpace(result[result.Length - 1])))
			{
				while (i < text.Length && (text[i] == ' ' || text[i] == '\t'))
				{
					i++;
				}
			}
			result.Append(replacement);
		}
		return result.ToString();
	}

	/// <summary>
	/// The arguments of a macro call: split at the commas outside parentheses and literals, as the C preprocessor does.
	/// </summary>
	private static List<string> SplitArguments(string text)
	{
		List<string> arguments = new List<string>();
		// An empty or blank list is zero arguments, not one empty argument.
		if (text.Trim().Length == 0)
		{
			return arguments;
		}
		int depth = 0;
		int start = 0;
		for (int i = 0; i < text.Length; i++)
		{
			int end = TextHelper.SkipNonCode(text, i);
			if (end != i)
			{
				// Literals and comments are skipped whole, so their commas and parentheses never
				// split or nest; end - 1 because the loop adds one.
				i = end - 1;
			}
			else if (text[i] == '(')
			{
				depth++;
			}
			else if (text[i] == ')')
			{
				depth--;
			}
			else if (text[i] == ',' && depth == 0)
			{
				arguments.Add(text.Substring(start, i - start).Trim());
				start = i + 1;
			}
		}
		arguments.Add(text.Substring(start).Trim());
		return arguments;
	}

	/// <summary>
	/// Marks where each ## stood until Paste joins the tokens around it.
	/// </summary>
	private const char PasteMark = '\u0001';

	/// <summary>
	/// The macro's text with its parameters replaced: by the argument as written next to # and ##, else by the argument
	/// with its macros replaced.
	/// </summary>
	private static string Substitute(MacroDefinition definition, List<string> arguments, List<string> expandedArguments)
	{
		Dictionary<string, string> values = ParameterValues(definition, arguments);
		Dictionary<string, string> expandedValues = ParameterValues(definition, expandedArguments);
		List<string> parameters = definition.Parameters;

		string body = definition.Body;
		StringBuilder result = new StringBuilder();
		int index = 0;
		while (index < body.Length)
		{
			int end = TextHelper.SkipNonCode(body, index);
			if (end != index)
			{
				result.Append(body, index, end - index);
				index = end;
				continue;
			}
			char c = body[index];
			if (c == '#' && index + 1 < body.Length && body[index + 1] == '#')
			{
				index = CodeScanner.NextCodeIndex(body, index + 2);
				string next = Identifiers.ReadIdentifier(body, index);
				string value;
				// The comma goes only when the pasted parameter is the variadic one and it got no
				// arguments.
				if (next.Length > 0 && values.TryGetValue(next, out value) && value.Length == 0 && definition.IsVariadic && next == parameters[parameters.Count - 1])
				{
					// ", ## __VA_ARGS__" with no variadic arguments drops the comma.
					string before = result.ToString().TrimEnd();
					result.Clear().Append(before.EndsWith(",") ? before.Substring(0, before.Length - 1) : before);
				}
				// index stays at the right-hand token, which the identifier branch copies raw
				// because the last character is now the mark.
				result.Append(PasteMark);
				continue;
			}
			// A # not followed by a parameter name falls through and is copied as an ordinary
			// character.
			if (c == '#')
			{
				bool charize = index + 1 < body.Length && body[index + 1] == '@';
				int nameIndex = index + (charize ? 2 : 1);
				string name = Identifiers.ReadIdentifier(body, nameIndex);
				string value;
				if (name.Length > 0 && values.TryGetValue(name, out value))
				{
					result.Append(charize ? "'" + value + "'" : "\"" + value.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"");
					// Continues past the parameter name, wherever it starts from nameIndex on.
					index = body.IndexOf(name, nameIndex, StringComparison.Ordinal) + name.Length;
					continue;
				}
			}
			if (Identifiers.IsIdentifierChar(c) && (index == 0 || !Identifiers.IsIdentifierChar(body[index - 1])))
			{
				int wordEnd = index;
				while (wordEnd < body.Length && Identifiers.IsIdentifierChar(body[wordEnd]))
				{
					wordEnd++;
				}
				string word = body.Substring(index, wordEnd - index);
				string value;
				// A parameter on either side of ## takes its argument as written, not expanded.
				bool pasted = result.Length > 0 && result[result.Length - 1] == PasteMark || body.Substring(wordEnd).TrimStart().StartsWith("##");
				result.Append((pasted ? values : expandedValues).TryGetValue(word, out value) ? value : word);
				index = wordEnd;
				continue;
			}
			result.Append(c);
			index++;
		}
		return Paste(result.ToString());
	}

	private static Dictionary<string, string> ParameterValues(MacroDefinition definition, List<string> arguments)
	{
		Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.Ordinal);
		List<string> parameters = definition.Parameters;
		for (int i = 0; i < parameters.Count; i++)
		{
			if (definition.IsVariadic && i == parameters.Count - 1)
			{
				// The variadic parameter takes all the remaining arguments joined by ", ": for (f,
				// ...) called with a, b, c it is "b, c". Missing arguments give empty text.
				values[parameters[i]] = i < arguments.Count ? string.Join(", ", arguments.GetRange(i, arguments.Count - i)) : "";
			}
			else
			{
				values[parameters[i]] = i < arguments.Count ? arguments[i] : "";
			}
		}
		return values;
	}

	/// <summary>
	/// Joins the tokens on both sides of each ## mark.
	/// </summary>
	private static string Paste(string text)
	{
		int mark = text.IndexOf(PasteMark);
		while (mark > -1)
		{
			// Whitespace on both sides of the mark goes: a, spaces, the mark, spaces, b becomes
			// ab.
			text = text.Substring(0, mark).TrimEnd() + text.Substring(mark + 1).TrimStart();
			mark = text.IndexOf(PasteMark);
		}
		return text;
	}
}
