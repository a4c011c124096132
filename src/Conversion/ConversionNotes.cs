using System;
using System.Collections.Generic;
using System.Text;
using CPlusPlusToVBConverter.NET;

/// <summary>
/// The notes (tasks, warnings and notes) raised while a line is converted, written as VB comment lines before it.
/// </summary>
internal static class ConversionNotes
{
	private static readonly Dictionary<NoteKind, MessageInfo> Messages = CreateMessages();

	private static readonly List<string> PendingNotes = new List<string>();

	/// <summary>
	/// The line shown under the notes when one of them asks for it, else null.
	/// </summary>
	private static string originalLine;

	private static Dictionary<NoteKind, MessageInfo> CreateMessages()
	{
		Dictionary<NoteKind, MessageInfo> messages = new Dictionary<NoteKind, MessageInfo>();
		VbConversionMessages.AddMessages(messages);
		return messages;
	}

	public static void Add(NoteKind kind)
	{
		Add(kind, null);
	}

	/// <summary>
	/// Queues the note for the line being converted; the detail takes the place of "..." in the note's text.
	/// </summary>
	public static void Add(NoteKind kind, string detail)
	{
		MessageInfo message = Messages[kind];
		Add(message.Severity, detail == null ? message.Text : message.Text.Replace("...", detail));
		if (message.ShowOriginalLine && originalLine == null)
		{
			originalLine = App.CurrentLine.Trim();
		}
	}

	/// <summary>
	/// Queues a note of the given severity with its own text.
	/// </summary>
	public static void Add(CommentNoteType severity, string text)
	{
		string note = Comments.VbMarker + " " + Options.VBOptions.NoteMarker + " " + SeverityName(severity) + ": " + text;
		if (!PendingNotes.Contains(note))
		{
			PendingNotes.Add(note);
		}
	}

	private static string SeverityName(CommentNoteType severity)
	{
		switch (severity)
		{
			case CommentNoteType.ToDo:
				return "TASK";
			case CommentNoteType.Warning:
				return "WARNING";
			default:
				return "NOTE";
		}
	}

	private static List<string> TakeNoteLines()
	{
		List<string> lines = new List<string>(PendingNotes);
		if (originalLine != null)
		{
			lines.Add(Comments.VbMarker + " " + Options.VBOptions.OriginalCodeMarker + " " + originalLine);
		}
		ResetLine();
		return lines;
	}

	/// <summary>
	/// Writes the queued notes as comment lines and clears them.
	/// </summary>
	public static void AppendTo(StringBuilder output)
	{
		foreach (string line in TakeNoteLines())
		{
			output.Append((output.Length > 0 ? "\r\n" : "") + line);
		}
	}

	/// <summary>
	/// Adds the queued notes to the lines waiting to be written (the preprocessor directives) and clears them.
	/// </summary>
	public static void AppendToList(List<string> lines)
	{
		lines.AddRange(TakeNoteLines());
	}

	public static void ResetLine()
	{
		PendingNotes.Clear();
		originalLine = null;
	}

	/// <summary>
	/// Notes that the line could not be converted (the exception itself is not shown). A fragment's note stays
	/// queued, so that it comes out before the line whose conversion converted the fragment.
	/// </summary>
	public static void AppendError(StringBuilder output, bool isFragment, Exception exception)
	{
		Add(NoteKind.InvalidSyntax);
		if (!isFragment)
		{
			AppendTo(output);
		}
	}

	/// <summary>
	/// Notes that the final pass could not finish the line.
	/// </summary>
	public static void AppendFinalPassError(StringBuilder output)
	{
		Add(NoteKind.InvalidSyntax);
		AppendTo(output);
	}
}
