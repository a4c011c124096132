/*
 * Dialog for viewing and editing miscellaneous conversion settings held in Options.LanguageOptions
 * and Options.CPlusPlusOptions. The constructor copies the current values into the controls. OK
 * validates the renaming tag, writes each control's value back and closes with DialogResult.OK.
 * Cancel closes without writing anything, so the settings keep their earlier values.
 */
namespace CPlusPlusToVBConverter.NET;

using System;
using System.Windows.Forms;

internal class MiscOptionsForm : FormBase
{
	private System.ComponentModel.IContainer components;
	private Button cmdCancel;
	private Button cmdOK;
	private Panel panel1;
	private CheckBox chkIncludeCommentedDefineMacro;
	private CheckBox chkCombineNamespaces;
	private CheckBox chkConvertCharacterArraysToStrings;
	private CheckBox chkConvertCharacterPointersToStrings;
	private CheckBox chkAssumeUsingNamespaceStdForSnippets;
	private CheckBox chkAccumulateFreeFunctionsAndFieldsInSingleFile;
	private CheckBox chkConvertBOOLTypedefToBool;
	private CheckBox chkTrueFalseMacrosToBoolLiterals;
	private TextBox txtDefaultNamespace;
	private Label label1;
	private CheckBox chkDetectCopyAssignmentOrConstruction;
	private TextBox txtFileExtensions;
	private Label label7;
	private CheckBox chkExpandMacrosInline;
	private GroupBox groupBox3;
	private RadioButton optConflictRenamingPrefix;
	private RadioButton optConflictRenamingSuffix;
	private TextBox txtConflictRenamingTag;
	private CheckBox chkCopyNonCodeFiles;
	private CheckBox chkConvertPublicFieldsToAutoProps;

	public MiscOptionsForm()
	{
		InitializeComponent();

		// Replaces the "<set at runtime>" placeholder title that InitializeComponent assigns.
		Text = "Miscellaneous Options";

		txtConflictRenamingTag.Text = Options.LanguageOptions.ConflictRenamingTag;
		// Puts the caret at the start of the loaded tag.
		txtConflictRenamingTag.SelectionStart = 0;

		// Exactly one radio button ends up checked, and Prefix is chosen whenever the stored flag
		// is false. This overrides the Suffix default set in InitializeComponent.
		if (Options.LanguageOptions.ConflictRenamingIsSuffix)
		{
			optConflictRenamingSuffix.Checked = true;
		}
		else
		{
			optConflictRenamingPrefix.Checked = true;
		}

		chkCopyNonCodeFiles.Checked = Options.LanguageOptions.CopyNonCodeFiles;
		chkExpandMacrosInline.Checked = Options.CPlusPlusOptions.ExpandMacros;
		chkIncludeCommentedDefineMacro.Checked = Options.CPlusPlusOptions.IncludeCommentedDefineMacros;
		chkDetectCopyAssignmentOrConstruction.Checked = Options.CPlusPlusOptions.DetectCopyAssignmentOrConstruction;
		chkTrueFalseMacrosToBoolLiterals.Checked = Options.CPlusPlusOptions.ConvertTrueFalseMacrosToBoolLiterals;
		chkConvertBOOLTypedefToBool.Checked = Options.CPlusPlusOptions.ConvertBoolTypedefToBoolean;
		chkConvertCharacterPointersToStrings.Checked = Options.CPlusPlusOptions.ConvertCharPointersToStrings;
		chkConvertCharacterArraysToStrings.Checked = Options.CPlusPlusOptions.ConvertCharArraysToStrings;
		chkAccumulateFreeFunctionsAndFieldsInSingleFile.Checked = Options.LanguageOptions.KeepGlobalsInASingleFile;
		chkAssumeUsingNamespaceStdForSnippets.Checked = Options.CPlusPlusOptions.AssumeUsingNamespaceStdForSnippets;
		chkCombineNamespaces.Checked = Options.LanguageOptions.CombineNestedNamespaces;
		chkConvertPublicFieldsToAutoProps.Checked = Options.LanguageOptions.ConvertPublicFieldsToAutoProperties;

		txtFileExtensions.Text = Options.CPlusPlusOptions.FileExtensions;
		txtDefaultNamespace.Text = Options.LanguageOptions.DefaultNamespace;
	}

	/// <summary>
	/// Setting Cancel keeps the form from entering its built-in context-help mode after the topic
	/// is shown.
	/// </summary>
	protected override void OnHelpButtonClicked(System.ComponentModel.CancelEventArgs e)
	{
		base.OnHelpButtonClicked(e);

		HelpManager.ShowTopic("misc-options");

		e.Cancel = true;
	}

	/// <summary>
	/// Validation runs before any setting is written. On a bad tag the error is shown, focus
	/// returns to the tag box and the dialog stays open with nothing saved.
	/// </summary>
	private void cmdOK_Click(object sender, EventArgs e)
	{
		if (!Options.LanguageOptions.IsValidRenamingTag(txtConflictRenamingTag.Text.Trim()))
		{
			Startup.ShowError(this, "Enter a renaming tag identifier");
			txtConflictRenamingTag.Focus();
			return;
		}

		// The tag is trimmed here, the same way it was trimmed for validation, so the stored value
		// is the one that passed the check.
		Options.LanguageOptions.ConflictRenamingTag = txtConflictRenamingTag.Text.Trim();
		// Prefix mode is stored as Suffix being unchecked.
		Options.LanguageOptions.ConflictRenamingIsSuffix = optConflictRenamingSuffix.Checked;

		Options.LanguageOptions.CopyNonCodeFiles = chkCopyNonCodeFiles.Checked;

		Options.CPlusPlusOptions.ExpandMacros = chkExpandMacrosInline.Checked;
		Options.CPlusPlusOptions.IncludeCommentedDefineMacros = chkIncludeCommentedDefineMacro.Checked;

		Options.CPlusPlusOptions.DetectCopyAssignmentOrConstruction = chkDetectCopyAssignmentOrConstruction.Checked;
		Options.CPlusPlusOptions.ConvertTrueFalseMacrosToBoolLiterals = chkTrueFalseMacrosToBoolLiterals.Checked;
		Options.CPlusPlusOptions.ConvertBoolTypedefToBoolean = chkConvertBOOLTypedefToBool.Checked;
		Options.CPlusPlusOptions.ConvertCharPointersToStrings = chkConvertCharacterPointersToStrings.Checked;
		Options.CPlusPlusOptions.ConvertCharArraysToStrings = chkConvertCharacterArraysToStrings.Checked;
		Options.LanguageOptions.KeepGlobalsInASingleFile = chkAccumulateFreeFunctionsAndFieldsInSingleFile.Checked;
		Options.CPlusPlusOptions.AssumeUsingNamespaceStdForSnippets = chkAssumeUsingNamespaceStdForSnippets.Checked;
		Options.LanguageOptions.CombineNestedNamespaces = chkCombineNamespaces.Checked;
		Options.LanguageOptions.ConvertPublicFieldsToAutoProperties = chkConvertPublicFieldsToAutoProps.Checked;

		// Extensions are trimmed, while the default namespace below is stored exactly as typed.
		Options.CPlusPlusOptions.FileExtensions = txtFileExtensions.Text.Trim();

		Options.LanguageOptions.DefaultNamespace = txtDefaultNamespace.Text;

		// DialogResult is set before Close so the caller sees OK.
		DialogResult = DialogResult.OK;
		Close();
	}

	/// <summary>
	/// cmdCancel already carries DialogResult.Cancel, so Close ends the dialog with Cancel.
	/// </summary>
	private void cmdCancel_Click(object sender, EventArgs e)
	{
		Close();
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			if (components != null)
			{
				components.Dispose();
			}
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Creates and lays out every control, so it must run before the constructor reads or writes
	/// them.
	/// </summary>
	private void InitializeComponent()
	{
		cmdCancel = new System.Windows.Forms.Button();
		cmdOK = new System.Windows.Forms.Button();
		panel1 = new System.Windows.Forms.Panel();
		chkConvertPublicFieldsToAutoProps = new System.Windows.Forms.CheckBox();
		chkCopyNonCodeFiles = new System.Windows.Forms.CheckBox();
		groupBox3 = new System.Windows.Forms.GroupBox();
		optConflictRenamingPrefix = new System.Windows.Forms.RadioButton();
		optConflictRenamingSuffix = new System.Windows.Forms.RadioButton();
		txtConflictRenamingTag = new System.Windows.Forms.TextBox();
		chkIncludeCommentedDefineMacro = new System.Windows.Forms.CheckBox();
		chkCombineNamespaces = new System.Windows.Forms.CheckBox();
		chkConvertCharacterArraysToStrings = new System.Windows.Forms.CheckBox();
		chkConvertCharacterPointersToStrings = new System.Windows.Forms.CheckBox();
		chkAssumeUsingNamespaceStdForSnippets = new System.Windows.Forms.CheckBox();
		chkAccumulateFreeFunctionsAndFieldsInSingleFile = new System.Windows.Forms.CheckBox();
		chkConvertBOOLTypedefToBool = new System.Windows.Forms.CheckBox();
		chkTrueFalseMacrosToBoolLiterals = new System.Windows.Forms.CheckBox();
		txtDefaultNamespace = new System.Windows.Forms.TextBox();
		label1 = new System.Windows.Forms.Label();
		chkDetectCopyAssignmentOrConstruction = new System.Windows.Forms.CheckBox();
		txtFileExtensions = new System.Windows.Forms.TextBox();
		label7 = new System.Windows.Forms.Label();
		chkExpandMacrosInline = new System.Windows.Forms.CheckBox();
		panel1.SuspendLayout();
		groupBox3.SuspendLayout();
		SuspendLayout();
		// 
		// cmdCancel
		// 
		cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		cmdCancel.Location = new System.Drawing.Point(594, 502);
		cmdCancel.Name = "cmdCancel";
		cmdCancel.Size = new System.Drawing.Size(100, 32);
		cmdCancel.TabIndex = 23;
		cmdCancel.Text = "Cancel";
		cmdCancel.UseVisualStyleBackColor = true;
		cmdCancel.Click += new System.EventHandler(cmdCancel_Click);
		// 
		// cmdOK
		// 
		cmdOK.Location = new System.Drawing.Point(489, 502);
		cmdOK.Name = "cmdOK";
		cmdOK.Size = new System.Drawing.Size(100, 32);
		cmdOK.TabIndex = 22;
		cmdOK.Text = "OK";
		cmdOK.UseVisualStyleBackColor = true;
		cmdOK.Click += new System.EventHandler(cmdOK_Click);
		// 
		// panel1
		// 
		panel1.BackColor = System.Drawing.SystemColors.Window;
		panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		panel1.Controls.Add(chkConvertPublicFieldsToAutoProps);
		panel1.Controls.Add(chkCopyNonCodeFiles);
		panel1.Controls.Add(groupBox3);
		panel1.Controls.Add(chkIncludeCommentedDefineMacro);
		panel1.Controls.Add(chkCombineNamespaces);
		panel1.Controls.Add(chkConvertCharacterArraysToStrings);
		panel1.Controls.Add(chkConvertCharacterPointersToStrings);
		panel1.Controls.Add(chkAssumeUsingNamespaceStdForSnippets);
		panel1.Controls.Add(chkAccumulateFreeFunctionsAndFieldsInSingleFile);
		panel1.Controls.Add(chkConvertBOOLTypedefToBool);
		panel1.Controls.Add(chkTrueFalseMacrosToBoolLiterals);
		panel1.Controls.Add(txtDefaultNamespace);
		panel1.Controls.Add(label1);
		panel1.Controls.Add(chkDetectCopyAssignmentOrConstruction);
		panel1.Controls.Add(txtFileExtensions);
		panel1.Controls.Add(label7);
		panel1.Controls.Add(chkExpandMacrosInline);
		panel1.Location = new System.Drawing.Point(15, 15);
		panel1.Name = "panel1";
		panel1.Size = new System.Drawing.Size(679, 476);
		panel1.TabIndex = 0;
		// 
		// chkConvertPublicFieldsToAutoProps
		// 
		chkConvertPublicFieldsToAutoProps.Location = new System.Drawing.Point(12, 368);
		chkConvertPublicFieldsToAutoProps.Name = "chkConvertPublicFieldsToAutoProps";
		chkConvertPublicFieldsToAutoProps.Size = new System.Drawing.Size(470, 24);
		chkConvertPublicFieldsToAutoProps.TabIndex = 18;
		chkConvertPublicFieldsToAutoProps.Text = "Convert public fields to automatic properties";
		chkConvertPublicFieldsToAutoProps.UseVisualStyleBackColor = true;
		// 
		// chkCopyNonCodeFiles
		// 
		chkCopyNonCodeFiles.Location = new System.Drawing.Point(12, 93);
		chkCopyNonCodeFiles.Name = "chkCopyNonCodeFiles";
		chkCopyNonCodeFiles.Size = new System.Drawing.Size(381, 24);
		chkCopyNonCodeFiles.TabIndex = 1;
		chkCopyNonCodeFiles.Text = "Copy non-code files in folder conversions";
		chkCopyNonCodeFiles.UseVisualStyleBackColor = true;
		// 
		// groupBox3
		// 
		groupBox3.Controls.Add(optConflictRenamingPrefix);
		groupBox3.Controls.Add(optConflictRenamingSuffix);
		groupBox3.Controls.Add(txtConflictRenamingTag);
		groupBox3.Location = new System.Drawing.Point(12, 12);
		groupBox3.Name = "groupBox3";
		groupBox3.Size = new System.Drawing.Size(342, 70);
		groupBox3.TabIndex = 0;
		groupBox3.TabStop = false;
		groupBox3.Text = "Renaming tag for code element conflicts";
		// 
		// optConflictRenamingPrefix
		// 
		optConflictRenamingPrefix.Location = new System.Drawing.Point(239, 30);
		optConflictRenamingPrefix.Name = "optConflictRenamingPrefix";
		optConflictRenamingPrefix.Size = new System.Drawing.Size(97, 24);
		optConflictRenamingPrefix.TabIndex = 2;
		optConflictRenamingPrefix.Text = "Prefix";
		optConflictRenamingPrefix.UseVisualStyleBackColor = true;
		// 
		// optConflictRenamingSuffix
		// 
		optConflictRenamingSuffix.Checked = true;
		optConflictRenamingSuffix.Location = new System.Drawing.Point(144, 30);
		optConflictRenamingSuffix.Name = "optConflictRenamingSuffix";
		optConflictRenamingSuffix.Size = new System.Drawing.Size(87, 24);
		optConflictRenamingSuffix.TabIndex = 1;
		optConflictRenamingSuffix.TabStop = true;
		optConflictRenamingSuffix.Text = "Suffix";
		optConflictRenamingSuffix.UseVisualStyleBackColor = true;
		// 
		// txtConflictRenamingTag
		// 
		txtConflictRenamingTag.Location = new System.Drawing.Point(30, 30);
		txtConflictRenamingTag.Name = "txtConflictRenamingTag";
		txtConflictRenamingTag.Size = new System.Drawing.Size(86, 27);
		txtConflictRenamingTag.TabIndex = 0;
		// 
		// chkIncludeCommentedDefineMacro
		// 
		chkIncludeCommentedDefineMacro.Location = new System.Drawing.Point(12, 143);
		chkIncludeCommentedDefineMacro.Name = "chkIncludeCommentedDefineMacro";
		chkIncludeCommentedDefineMacro.Size = new System.Drawing.Size(508, 24);
		chkIncludeCommentedDefineMacro.TabIndex = 6;
		chkIncludeCommentedDefineMacro.Text = "Include commented original #define macros in output";
		chkIncludeCommentedDefineMacro.UseVisualStyleBackColor = true;
		// 
		// chkCombineNamespaces
		// 
		chkCombineNamespaces.Location = new System.Drawing.Point(12, 343);
		chkCombineNamespaces.Name = "chkCombineNamespaces";
		chkCombineNamespaces.Size = new System.Drawing.Size(624, 24);
		chkCombineNamespaces.TabIndex = 16;
		chkCombineNamespaces.Text = "Combine nested namespaces statements into single VB namespaces";
		chkCombineNamespaces.UseVisualStyleBackColor = true;
		// 
		// chkConvertCharacterArraysToStrings
		// 
		chkConvertCharacterArraysToStrings.Location = new System.Drawing.Point(12, 268);
		chkConvertCharacterArraysToStrings.Name = "chkConvertCharacterArraysToStrings";
		chkConvertCharacterArraysToStrings.Size = new System.Drawing.Size(521, 24);
		chkConvertCharacterArraysToStrings.TabIndex = 11;
		chkConvertCharacterArraysToStrings.Text = "Convert char, wchar_t, && char16_t arrays to strings";
		chkConvertCharacterArraysToStrings.UseVisualStyleBackColor = true;
		// 
		// chkConvertCharacterPointersToStrings
		// 
		chkConvertCharacterPointersToStrings.Location = new System.Drawing.Point(12, 243);
		chkConvertCharacterPointersToStrings.Name = "chkConvertCharacterPointersToStrings";
		chkConvertCharacterPointersToStrings.Size = new System.Drawing.Size(521, 24);
		chkConvertCharacterPointersToStrings.TabIndex = 10;
		chkConvertCharacterPointersToStrings.Text = "Convert char, wchar_t, && char16_t pointers to strings";
		chkConvertCharacterPointersToStrings.UseVisualStyleBackColor = true;
		// 
		// chkAssumeUsingNamespaceStdForSnippets
		// 
		chkAssumeUsingNamespaceStdForSnippets.Location = new System.Drawing.Point(12, 318);
		chkAssumeUsingNamespaceStdForSnippets.Name = "chkAssumeUsingNamespaceStdForSnippets";
		chkAssumeUsingNamespaceStdForSnippets.Size = new System.Drawing.Size(547, 24);
		chkAssumeUsingNamespaceStdForSnippets.TabIndex = 15;
		chkAssumeUsingNamespaceStdForSnippets.Text = "Assume 'using namespace std' for snippet conversions";
		chkAssumeUsingNamespaceStdForSnippets.UseVisualStyleBackColor = true;
		// 
		// chkAccumulateFreeFunctionsAndFieldsInSingleFile
		// 
		chkAccumulateFreeFunctionsAndFieldsInSingleFile.Location = new System.Drawing.Point(12, 293);
		chkAccumulateFreeFunctionsAndFieldsInSingleFile.Name = "chkAccumulateFreeFunctionsAndFieldsInSingleFile";
		chkAccumulateFreeFunctionsAndFieldsInSingleFile.Size = new System.Drawing.Size(654, 24);
		chkAccumulateFreeFunctionsAndFieldsInSingleFile.TabIndex = 14;
		chkAccumulateFreeFunctionsAndFieldsInSingleFile.Text = "Accumulate free functions && fields (not declared in a type) in a single file";
		chkAccumulateFreeFunctionsAndFieldsInSingleFile.UseVisualStyleBackColor = true;
		// 
		// chkConvertBOOLTypedefToBool
		// 
		chkConvertBOOLTypedefToBool.Location = new System.Drawing.Point(12, 218);
		chkConvertBOOLTypedefToBool.Name = "chkConvertBOOLTypedefToBool";
		chkConvertBOOLTypedefToBool.Size = new System.Drawing.Size(379, 24);
		chkConvertBOOLTypedefToBool.TabIndex = 9;
		chkConvertBOOLTypedefToBool.Text = "Convert BOOL typedef to Boolean";
		chkConvertBOOLTypedefToBool.UseVisualStyleBackColor = true;
		// 
		// chkTrueFalseMacrosToBoolLiterals
		// 
		chkTrueFalseMacrosToBoolLiterals.Location = new System.Drawing.Point(12, 193);
		chkTrueFalseMacrosToBoolLiterals.Name = "chkTrueFalseMacrosToBoolLiterals";
		chkTrueFalseMacrosToBoolLiterals.Size = new System.Drawing.Size(521, 24);
		chkTrueFalseMacrosToBoolLiterals.TabIndex = 8;
		chkTrueFalseMacrosToBoolLiterals.Text = "Always convert TRUE/FALSE macros to True/False literals";
		chkTrueFalseMacrosToBoolLiterals.UseVisualStyleBackColor = true;
		// 
		// txtDefaultNamespace
		// 
		txtDefaultNamespace.Location = new System.Drawing.Point(491, 437);
		txtDefaultNamespace.Name = "txtDefaultNamespace";
		txtDefaultNamespace.Size = new System.Drawing.Size(175, 27);
		txtDefaultNamespace.TabIndex = 25;
		// 
		// label1
		// 
		label1.Location = new System.Drawing.Point(12, 439);
		label1.Name = "label1";
		label1.Size = new System.Drawing.Size(473, 20);
		label1.TabIndex = 24;
		label1.Text = "Default namespace (added where no namespace exists)";
		// 
		// chkDetectCopyAssignmentOrConstruction
		// 
		chkDetectCopyAssignmentOrConstruction.Location = new System.Drawing.Point(12, 168);
		chkDetectCopyAssignmentOrConstruction.Name = "chkDetectCopyAssignmentOrConstruction";
		chkDetectCopyAssignmentOrConstruction.Size = new System.Drawing.Size(366, 24);
		chkDetectCopyAssignmentOrConstruction.TabIndex = 7;
		chkDetectCopyAssignmentOrConstruction.Text = "Detect copy assignment or construction";
		chkDetectCopyAssignmentOrConstruction.UseVisualStyleBackColor = true;
		// 
		// txtFileExtensions
		// 
		txtFileExtensions.Location = new System.Drawing.Point(491, 403);
		txtFileExtensions.Name = "txtFileExtensions";
		txtFileExtensions.Size = new System.Drawing.Size(175, 27);
		txtFileExtensions.TabIndex = 23;
		// 
		// label7
		// 
		label7.Location = new System.Drawing.Point(12, 405);
		label7.Name = "label7";
		label7.Size = new System.Drawing.Size(473, 20);
		label7.TabIndex = 22;
		label7.Text = "C/C++ file extensions (use semi-colons to delimit values)";
		// 
		// chkExpandMacrosInline
		// 
		chkExpandMacrosInline.Location = new System.Drawing.Point(12, 118);
		chkExpandMacrosInline.Name = "chkExpandMacrosInline";
		chkExpandMacrosInline.Size = new System.Drawing.Size(350, 24);
		chkExpandMacrosInline.TabIndex = 5;
		chkExpandMacrosInline.Text = "Expand #define function macros inline";
		chkExpandMacrosInline.UseVisualStyleBackColor = true;
		// 
		// frmMiscOptions
		// 
		AcceptButton = cmdOK;
		AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
		AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
		CancelButton = cmdCancel;
		ClientSize = new System.Drawing.Size(707, 546);
		Controls.Add(panel1);
		Controls.Add(cmdCancel);
		Controls.Add(cmdOK);
		FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		HelpButton = true;
		MaximizeBox = false;
		MinimizeBox = false;
		Name = "frmMiscOptions";
		ShowIcon = false;
		ShowInTaskbar = false;
		StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		Text = "<set at runtime>";
		panel1.ResumeLayout(false);
		panel1.PerformLayout();
		groupBox3.ResumeLayout(false);
		groupBox3.PerformLayout();
		ResumeLayout(false);
	}
}
