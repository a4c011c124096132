/*
 * Three kinds of comment note: a plain note, a warning, or a to-do.
 */
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters.Binary;

public enum CommentNoteType
{
	Note,
	Warning,
	ToDo
}
