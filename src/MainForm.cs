/*
 * Builds the main window and exposes its panes, folder boxes, destination link and progress bar
 * through properties and methods, so conversion code reaches the window only through them, as
 * SnippetConversion does through Startup.MainForm. The folders come from SavedDirectories when the
 * window is built and go back both through the property setters and when the window closes.
 * Progress runs as a sequence: ShowProgress sets the maximum, ReportFileProgress moves the bar for
 * each file, and HideProgress ends it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using CPlusPlusToVBConverter.NET;
using CPlusToVBConverter;

/// <summary>
/// The main window: a C++ pane and a VB pane with a Convert button, the Samples and Options menus,
/// and the source and destination folders of a folder conversion.
/// </summary>
internal class MainForm : FormBase
{
	private readonly MenuStrip menu = new MenuStrip();
	private readonly ToolStripMenuItem samplesMenu = new ToolStripMenuItem("&Samples");
	private readonly ToolStripMenuItem optionsMenu = new ToolStripMenuItem("&Options");
	private readonly TextBox txtSource = CreateCodePane();
	private readonly TextBox txtTarget = CreateCodePane();
	private readonly Button cmdConvert = new Button { Text = "Convert", Width = 100, Height = 32 };
	private readonly TextBox txtSourceFolder = new TextBox { Width = 420 };
	private readonly TextBox txtDestinationFolder = new TextBox { Width = 420 };
	private readonly Button cmdConvertFolder = new Button { Text = "Convert Folder", Width = 130, Height = 32 };
	private readonly LinkLabel lnkDestination = new LinkLabel { AutoSize = true };
	private readonly Label lblProgress = new Label { AutoSize = true };
	private readonly ProgressBar progressBar = new ProgressBar { Width = 300, Visible = false };
	/// <summary>
	/// Whether the last folder conversion finished, kept so that ShowDestination can rebuild the
	/// link area after it changes the text.
	/// </summary>
	private bool conversionFinished;

	public MainForm()
	{
		Text = App.ProductName;
		ClientSize = new Size(1000, 700);
		StartPosition = FormStartPosition.CenterScreen;

		optionsMenu.DropDownItems.Add("&Miscellaneous Options...", null, (sender, e) => new MiscOptionsForm().ShowDialog(this));
		optionsMenu.DropDownItems.Add("&VB Syntax Options...", null, (sender, e) => new frmVBSyntax().ShowDialog(this));
		menu.Items.Add(samplesMenu);
		menu.Items.Add(optionsMenu);

		SplitContainer panes = new SplitContainer { Dock = DockStyle.Fill };
		// The splitter is set on Load, once the container has its docked width; for example, a
		// 1000-pixel container puts it at 500.
		Load += (sender, e) => panes.SplitterDistance = panes.Width / 2;
		Load += (sender, e) => SampleLoader.AddSamples();
		panes.Panel1.Controls.Add(txtSource);
		panes.Panel1.Controls.Add(new Label { Text = "C++ code:", Dock = DockStyle.Top });
		panes.Panel2.Controls.Add(txtTarget);
		panes.Panel2.Controls.Add(new Label { Text = "Converted VB code:", Dock = DockStyle.Top });

		FlowLayoutPanel snippetBar = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40 };
		snippetBar.Controls.Add(cmdConvert);

		TableLayoutPanel folderPanel = new TableLayoutPanel { Dock = DockStyle.Bottom, Height = 110, ColumnCount = 3 };
		folderPanel.Controls.Add(new Label { Text = "C++ source folder:", AutoSize = true }, 0, 0);
		folderPanel.Controls.Add(txtSourceFolder, 1, 0);
		folderPanel.Controls.Add(cmdConvertFolder, 2, 0);
		folderPanel.Controls.Add(new Label { Text = "Destination folder:", AutoSize = true }, 0, 1);
		folderPanel.Controls.Add(txtDestinationFolder, 1, 1);
		folderPanel.Controls.Add(lnkDestination, 1, 2);
		folderPanel.Controls.Add(progressBar, 1, 3);
		folderPanel.Controls.Add(lblProgress, 2, 3);

		// The Fill-docked panes are added first because WinForms lays out docked controls starting
		// from the last one added, so the bars and menu claim their edges and the panes get what
		// is left.
		Controls.Add(panes);
		Controls.Add(snippetBar);
		Controls.Add(folderPanel);
		Controls.Add(menu);
		MainMenuStrip = menu;

		txtSourceFolder.Text = SavedDirectories.LastCppFileDir;
		txtDestinationFolder.Text = SavedDirectories.LastConversionFolder;
		// Also saves folders typed into the boxes, which never pass through the setters.
		FormClosed += (sender, e) =>
		{
			SavedDirectories.LastCppFileDir = SourceFolder;
			SavedDirectories.LastConversionFolder = DestinationFolder;
		};
		lnkDestination.LinkClicked += (sender, e) => OpenDestination();
		cmdConvertFolder.Click += (sender, e) => ProjectConversion.ConvertFolder(false);
		cmdConvert.Click += (sender, e) => SnippetConversion.ConvertFile("", "", false);
	}

	private static TextBox CreateCodePane()
	{
		// MaxLength 0 lifts the TextBox length limit so that large files fit.
		return new TextBox { Multiline = true, ScrollBars = ScrollBars.Both, WordWrap = false, AcceptsTab = true, Dock = DockStyle.Fill, MaxLength = 0, Font = new Font(FontFamily.GenericMonospace, 10f) };
	}

	public string SourceFolder
	{
		get
		{
			return txtSourceFolder.Text.Trim();
		}
		set
		{
			txtSourceFolder.Text = value;
			SavedDirectories.LastCppFileDir = value;
		}
	}

	public string DestinationFolder
	{
		get
		{
			return txtDestinationFolder.Text.Trim();
		}
		set
		{
			txtDestinationFolder.Text = value;
			SavedDirectories.LastConversionFolder = value;
		}
	}

	public string SourceCode
	{
		get
		{
			return txtSource.Text;
		}
		set
		{
			txtSource.Text = value;
		}
	}

	public string ConvertedCode
	{
		get
		{
			return txtTarget.Text;
		}
		set
		{
			txtTarget.Text = value;
		}
	}

	/// <summary>
	/// Switches the menu, both convert buttons and both folder boxes together; the code panes and
	/// the link stay as they are.
	/// </summary>
	public bool ControlsEnabled
	{
		set
		{
			menu.Enabled = value;
			cmdConvert.Enabled = value;
			cmdConvertFolder.Enabled = value;
			txtSourceFolder.Enabled = value;
			txtDestinationFolder.Enabled = value;
		}
	}

	public bool ConversionFinished
	{
		set
		{
			conversionFinished = value;
			// The link area spans the whole text only when the conversion has finished; otherwise
			// it is empty, so the label is not clickable.
			lnkDestination.LinkArea = value ? new LinkArea(0, lnkDestination.Text.Length) : new LinkArea(0, 0);
		}
	}

	public void ShowDestination(string destination)
	{
		lnkDestination.Text = destination;
		// Reapplies the state because the link area is sized from the text: a new 20-character
		// destination needs LinkArea(0, 20), not the old text's length.
		ConversionFinished = conversionFinished;
	}

	/// <summary>
	/// Opens the destination folder in the file manager, where the system has one (Mono opens folders only through xdg-open).
	/// </summary>
	public void OpenDestination()
	{
		try
		{
			// On Unix the folder goes to xdg-open, quoted so that a path with spaces stays one
			// argument.
			if (Environment.OSVersion.Platform == PlatformID.Unix)
			{
				Process.Start("xdg-open", "\"" + DestinationFolder + "\"");
			}
			else
			{
				Process.Start(DestinationFolder);
			}
		}
		catch (System.ComponentModel.Win32Exception)
		{
		}
	}

	public void FocusSourceFolder()
	{
		txtSourceFolder.Focus();
	}

	public void FocusDestinationFolder()
	{
		txtDestinationFolder.Focus();
	}

	public void ShowProgress(int count)
	{
		// A count of 0 still gives a valid maximum of 1.
		progressBar.Maximum = Math.Max(count, 1);
		progressBar.Value = 0;
		progressBar.Visible = true;
		lblProgress.Text = "";
	}

	public void HideProgress()
	{
		progressBar.Visible = false;
		lblProgress.Text = "";
	}

	public void SetProgressMaximum(int count)
	{
		ShowProgress(count);
	}

	public void SetProgressCaption(string caption)
	{
		lblProgress.Text = caption;
	}

	public void ReportFileProgress(string file, int index)
	{
		// The index is clamped into 0..Maximum because Value throws outside that range; index 7
		// with Maximum 5 shows a full bar. DoEvents lets the window repaint between files before
		// the caller returns.
		progressBar.Value = Math.Min(Math.Max(index, 0), progressBar.Maximum);
		lblProgress.Text = System.IO.Path.GetFileName(file);
		Application.DoEvents();
	}

	public void AddSampleMenuItem(string caption, string sampleKey)
	{
		samplesMenu.DropDownItems.Add(CreateSampleItem(caption, sampleKey));
	}

	public void AddSampleSubmenu(string caption, Dictionary<string, string> captionToKey)
	{
		ToolStripMenuItem submenu = new ToolStripMenuItem(caption);
		foreach (KeyValuePair<string, string> sample in captionToKey)
		{
			submenu.DropDownItems.Add(CreateSampleItem(sample.Key, sample.Value));
		}
		samplesMenu.DropDownItems.Add(submenu);
	}

	private ToolStripMenuItem CreateSampleItem(string caption, string sampleKey)
	{
		// The lambda captures sampleKey, so each item loads its own sample.
		return new ToolStripMenuItem(caption, null, (sender, e) => SampleLoader.LoadSample(true, sampleKey));
	}
}
