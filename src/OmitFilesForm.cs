/*
 * Lists the folder's C++ files with check boxes: the files to convert are checked and the files to
 * omit are unchecked. After the dialog closes, it returns both lists by reading the check marks.
 * The files list holds the full paths in the same order as the list box items, so index i in one
 * always matches index i in the other.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Before a folder conversion: the C++ files of the folder in a checked list, to choose the ones to convert
/// (unchecked files are left out, and stay left out in the next conversions of the folder).
/// </summary>
internal class OmitFilesForm : FormBase
{
	private readonly string directory;
	private readonly CheckedListBox lstFiles = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true, IntegralHeight = false };
	private readonly Button cmdOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Width = 90 };
	private readonly Button cmdCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Width = 90 };
	private readonly List<string> files = new List<string>();

	public OmitFilesForm(string directory, List<string> filesToConvert, List<string> filesToOmit)
	{
		this.directory = directory;
		Text = "Files to Convert";
		ClientSize = new Size(520, 420);
		StartPosition = FormStartPosition.CenterParent;
		MinimizeBox = false;
		MaximizeBox = false;
		ShowInTaskbar = false;
		AcceptButton = cmdOK;
		CancelButton = cmdCancel;

		// With right-to-left flow, Cancel, which is added first, sits at the right edge and OK
		// sits to its left.
		FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft };
		buttons.Controls.Add(cmdCancel);
		buttons.Controls.Add(cmdOK);
		Controls.Add(lstFiles);
		Controls.Add(new Label { Text = "Uncheck the files to leave out of the conversion:", Dock = DockStyle.Top, Height = 24 });
		Controls.Add(buttons);

		foreach (string file in filesToConvert)
		{
			AddFile(file, true);
		}
		foreach (string file in filesToOmit)
		{
			AddFile(file, false);
		}
	}

	private void AddFile(string file, bool isChecked)
	{
		files.Add(file);
		// Shows each path relative to the folder, so every file must begin with the directory,
		// because its first directory.Length characters are cut off before the separator is
		// trimmed.
		lstFiles.Items.Add(file.Substring(directory.Length).TrimStart(System.IO.Path.DirectorySeparatorChar), isChecked);
	}

	public bool Accepted
	{
		get
		{
			// OK and Cancel close the dialog through their DialogResult, and Enter and Escape do
			// the same through AcceptButton and CancelButton.
			return DialogResult == DialogResult.OK;
		}
	}

	public List<string> FilesToConvert
	{
		get
		{
			return FilesChecked(true);
		}
	}

	public List<string> FilesToOmit
	{
		get
		{
			return FilesChecked(false);
		}
	}

	private List<string> FilesChecked(bool isChecked)
	{
		List<string> result = new List<string>();
		for (int i = 0; i < files.Count; i++)
		{
			if (lstFiles.GetItemChecked(i) == isChecked)
			{
				result.Add(files[i]);
			}
		}
		return result;
	}
}
