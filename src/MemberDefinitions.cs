using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Gathers the field declarations of the globals file: the fields declared between the global members (outside any type)
/// are taken out of their places, a field that several files declared is kept once, and all go to the top of the file;
/// the fields of a class of the globals file (the Globals class of a namespace) stay in their places, each once.
/// </summary>
internal sealed class MemberDefinitions
{
	private static readonly string[] AccessModifiers = { "Public", "Private", "Friend", "Protected" };
	private static readonly string[] FieldModifiers = { "Public", "Private", "Friend", "Protected", "Shared", "ReadOnly", "Const", "WithEvents", "Dim", "Shadows", "Partial", "NotInheritable", "MustInherit" };
	private static readonly string[] TypeKeywords = { "Class", "Structure", "Module", "Interface", "Enum" };
	private static readonly string[] MemberKeywords = { "Sub", "Function", "Property", "Operator", "Event", "Delegate", "Declare", "Class", "Structure", "Module", "Interface", "Enum" };

	private readonly List<string> fields = new List<string>();
	private readonly HashSet<string> fieldNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
	private readonly HashSet<string> classFieldNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
	private int typeDepth;

	/// <summary>
	/// Looks at the next line of the globals: a field declaration outside any type is taken out (the line becomes "").
	/// </summary>
	public void AddMember(ref string member)
	{
		string[] words = member.Trim().Split(new[] { ' ', '\t', '(' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length > 1 && words[0] == "End" && Array.IndexOf(TypeKeywords, words[1]) > -1)
		{
			typeDepth--;
			return;
		}
		int index = 0;
		while (index < words.Length && Array.IndexOf(FieldModifiers, words[index]) > -1)
		{
			index++;
		}
		if (index == words.Length)
		{
			return;
		}
		if (Array.IndexOf(TypeKeywords, words[index]) > -1)
		{
			if (typeDepth++ == 0)
			{
				classFieldNames.Clear();
			}
			return;
		}
		if (typeDepth > 1 || Array.IndexOf(AccessModifiers, words[0]) == -1 || Array.IndexOf(MemberKeywords, words[index]) > -1)
		{
			return;
		}
		if (typeDepth == 1)
		{
			// a field of a class of the globals (the Globals class) stays in it, once
			if (!classFieldNames.Add(words[index]))
			{
				member = "";
			}
			return;
		}
		if (fieldNames.Add(words[index]))
		{
			fields.Add(member.Trim());
		}
		member = "";
	}

	/// <summary>
	/// The gathered field declarations, one per line; the blank lines left where they were taken out of the globals are merged.
	/// </summary>
	public string GetFieldDeclarations(StringBuilder globals)
	{
		string text = globals.ToString();
		while (text.Contains("\r\n\r\n\r\n"))
		{
			text = text.Replace("\r\n\r\n\r\n", "\r\n\r\n");
		}
		globals.Clear();
		globals.Append(text.TrimStart('\r', '\n'));
		return string.Join("\r\n", fields);
	}
}
