using System;
using System.Collections.Generic;

/// <summary>
/// The #define macros of one file, as the preprocessor read them, and their handling in the main pass:
/// at each #define line the macro takes effect (Macros), value constants become "#Const X = True",
/// and preprocessor lines without a VB equivalent are commented out with their note.
/// </summary>
internal sealed class MacroExpander
{
	private readonly Dictionary<string, Queue<MacroDefinition>> definitions = new Dictionary<string, Queue<MacroDefinition>>(StringComparer.Ordinal);

	/// <summary>
	/// Per open preprocessor conditional: the macros that the current branch defined and that are defined in other branches too.
	/// </summary>
	private readonly Stack<List<string>> branchMacros = new Stack<List<string>>();

	/// <summary>
	/// Records a #define of the file, in source order.
	/// </summary>
	public void Record(MacroDefinition definition)
	{
		Queue<MacroDefinition> queue;
		if (!definitions.TryGetValue(definition.Name, out queue))
		{
			queue = new Queue<MacroDefinition>();
			definitions.Add(definition.Name, queue);
		}
		queue.Enqueue(definition);
	}

	/// <summary>
	/// Handles a preprocessor line of the main pass before its conversion. Returns true when it changed or took the line;
	/// keepConverting is false when the line is done (queued to pendingDirectives or dropped).
	/// </summary>
	public bool TryExpand(ref string line, List<string> pendingDirectives, bool insideConditional, out bool keepConverting)
	{
		keepConverting = true;
		string directive = line.Trim();
		if (!directive.StartsWith("#"))
		{
			return false;
		}
		string indentation = TextHelper.GetIndentation(line);
		string keyword = Identifiers.ReadIdentifier(directive, 1);
		switch (keyword)
		{
			case "define":
				return Define(ref line, indentation, directive, insideConditional, out keepConverting);
			case "undef":
				Macros.Undefine(Identifiers.ReadIdentifier(directive, directive.IndexOf("undef") + "undef".Length), false);
				return false;
			case "if":
			case "ifdef":
			case "ifndef":
				branchMacros.Push(new List<string>());
				line = indentation + SourceLayout.ConvertDirectiveText(directive);
				return true;
			case "elif":
			case "else":
			case "endif":
				if (branchMacros.Count > 0)
				{
					foreach (string name in branchMacros.Peek())
					{
						Macros.Undefine(name, true);
					}
					branchMacros.Peek().Clear();
					if (keyword == "endif")
					{
						branchMacros.Pop();
					}
				}
				line = indentation + SourceLayout.ConvertDirectiveText(directive);
				return true;
			case "pragma":
				CommentOut(line, NoteKind.PragmaDirective, pendingDirectives);
				break;
			case "error":
				CommentOut(line, NoteKind.NoPreprocessorError, pendingDirectives);
				break;
			case "warning":
				CommentOut(line, NoteKind.NoPreprocessorWarning, pendingDirectives);
				break;
			case "using":
				CommentOut(line, NoteKind.UsingDirective, pendingDirectives);
				break;
			case "line":
			case "ident":
			case "sccs":
			case "import":
			case "assert":
			case "unassert":
				pendingDirectives.Add(Comments.CommentOut(line));
				break;
			default:
				return false;
		}
		keepConverting = false;
		return true;
	}

	private bool Define(ref string line, string indentation, string directive, bool insideConditional, out bool keepConverting)
	{
		keepConverting = true;
		MacroDefinition definition = null;
		Queue<MacroDefinition> queue;
		string name = Identifiers.ReadIdentifier(directive, directive.IndexOf("define") + "define".Length);
		if (definitions.TryGetValue(name, out queue) && queue.Count > 0)
		{
			definition = queue.Dequeue();
		}
		else
		{
			definition = MacroDefinition.Parse(directive);
		}
		if (definition == null)
		{
			return false;
		}

		if (definition.IsConstant)
		{
			Macros.Define(definition);
			line = indentation + "#Const " + definition.Name + " = True";
		}
		else
		{
			// The main pass writes "#Const X = True" from the directive as the source has it, and the note on the macro
			// replaced in-line shows that line.
			line = indentation + definition.OriginalText;
			bool isBoolMacro = Options.CPlusPlusOptions.ConvertTrueFalseMacrosToBoolLiterals && (definition.Name == "TRUE" || definition.Name == "FALSE");
			if (Options.CPlusPlusOptions.ExpandMacros && !isBoolMacro)
			{
				Macros.Define(definition);
				if (definition.InMultipleConditionals && insideConditional && branchMacros.Count > 0)
				{
					branchMacros.Peek().Add(definition.Name);
				}
			}
		}
		if (!Options.CPlusPlusOptions.ConvertDefines)
		{
			keepConverting = false;
		}
		return true;
	}

	private static void CommentOut(string line, NoteKind note, List<string> pendingDirectives)
	{
		ConversionNotes.Add(note);
		ConversionNotes.AppendToList(pendingDirectives);
		pendingDirectives.Add(Comments.CommentOut(line));
	}
}
