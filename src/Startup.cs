/*
 * Always creates the main window, then either runs it or, when arguments are given, converts from
 * the command line without showing it. Errors and messages go to a message box or to the console
 * to match.
 */
using System;
using System.Windows.Forms;

/// <summary>
/// The start of the program: the main window, or, with arguments, a command-line conversion.
/// </summary>
internal static class Startup
{
	public static MainForm MainForm { get; private set; }

	public static bool IsCommandLine { get; private set; }

	[STAThread]
	public static void Main(string[] args)
	{
		Application.EnableVisualStyles();
		// The window is created before the branch, so code that goes through Startup.MainForm, as
		// SnippetConversion does, finds a window even in a command-line run.
		MainForm = new MainForm();
		IsCommandLine = args.Length > 0;
		if (IsCommandLine)
		{
			ProjectConversion.ConvertFromCommandLine(args, false);
			return;
		}
		Application.Run(MainForm);
	}

	public static void ShowError(string message)
	{
		ShowError(MainForm, message);
	}

	public static void ShowError(IWin32Window owner, string message)
	{
		if (IsCommandLine)
		{
			Console.WriteLine(message);
		}
		else
		{
			MessageBox.Show(owner, message, App.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}
	}

	public static void ShowMessage(string message)
	{
		if (IsCommandLine)
		{
			Console.WriteLine(message);
		}
		else
		{
			MessageBox.Show(MainForm, message, App.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}
	}

	public static void ExitCommandLine()
	{
		Application.Exit();
	}
}
