partial class frmMiscOptions {
  private System.ComponentModel.IContainer components = null;
  private System.Windows.Forms.Button cmdCancel;
  private System.Windows.Forms.Button cmdOK;
  private System.Windows.Forms.Panel panel1;
  private System.Windows.Forms.CheckBox chkIncludeCommentedDefineMacro;
  private System.Windows.Forms.CheckBox chkCombineNamespaces;
  private System.Windows.Forms.CheckBox chkConvertCharacterArraysToStrings;
  private System.Windows.Forms.CheckBox chkConvertCharacterPointersToStrings;
  private System.Windows.Forms.CheckBox chkAssumeUsingNamespaceStdForSnippets;
  private System.Windows.Forms.CheckBox chkAccumulateFreeFunctionsAndFieldsInSingleFile;
  private System.Windows.Forms.CheckBox chkConvertBOOLTypedefToBool;
  private System.Windows.Forms.CheckBox chkTrueFalseMacrosToBoolLiterals;
  private System.Windows.Forms.TextBox txtDefaultNamespace;
  private System.Windows.Forms.Label label1;
  private System.Windows.Forms.CheckBox chkDetectCopyAssignmentOrConstruction;
  private System.Windows.Forms.TextBox txtFileExtensions;
  private System.Windows.Forms.Label label7;
  private System.Windows.Forms.CheckBox chkExpandMacrosInline;
  private System.Windows.Forms.GroupBox groupBox3;
  private System.Windows.Forms.RadioButton optConflictRenamingPrefix;
  private System.Windows.Forms.RadioButton optConflictRenamingSuffix;
  private System.Windows.Forms.TextBox txtConflictRenamingTag;
  private System.Windows.Forms.CheckBox chkCopyNonCodeFilesInFolderConversions;
  private System.Windows.Forms.CheckBox chkConvertPublicFieldsToAutoProps;
  protected override void Dispose(bool disposing) {
    if (disposing && (components != null)) {
      components.Dispose();
    }
    base.Dispose(disposing);
  }
  private void InitializeComponent() {
    this.cmdCancel = new System.Windows.Forms.Button();
    this.cmdOK = new System.Windows.Forms.Button();
    this.panel1 = new System.Windows.Forms.Panel();
    this.chkConvertPublicFieldsToAutoProps = new System.Windows.Forms.CheckBox();
    this.chkCopyNonCodeFilesInFolderConversions = new System.Windows.Forms.CheckBox();
    this.groupBox3 = new System.Windows.Forms.GroupBox();
    this.optConflictRenamingPrefix = new System.Windows.Forms.RadioButton();
    this.optConflictRenamingSuffix = new System.Windows.Forms.RadioButton();
    this.txtConflictRenamingTag = new System.Windows.Forms.TextBox();
    this.chkIncludeCommentedDefineMacro = new System.Windows.Forms.CheckBox();
    this.chkCombineNamespaces = new System.Windows.Forms.CheckBox();
    this.chkConvertCharacterArraysToStrings = new System.Windows.Forms.CheckBox();
    this.chkConvertCharacterPointersToStrings = new System.Windows.Forms.CheckBox();
    this.chkAssumeUsingNamespaceStdForSnippets = new System.Windows.Forms.CheckBox();
    this.chkAccumulateFreeFunctionsAndFieldsInSingleFile = new System.Windows.Forms.CheckBox();
    this.chkConvertBOOLTypedefToBool = new System.Windows.Forms.CheckBox();
    this.chkTrueFalseMacrosToBoolLiterals = new System.Windows.Forms.CheckBox();
    this.txtDefaultNamespace = new System.Windows.Forms.TextBox();
    this.label1 = new System.Windows.Forms.Label();
    this.chkDetectCopyAssignmentOrConstruction = new System.Windows.Forms.CheckBox();
    this.txtFileExtensions = new System.Windows.Forms.TextBox();
    this.label7 = new System.Windows.Forms.Label();
    this.chkExpandMacrosInline = new System.Windows.Forms.CheckBox();
    this.panel1.SuspendLayout();
    this.groupBox3.SuspendLayout();
    this.SuspendLayout();
    // 
    // cmdCancel
    // 
    this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
    this.cmdCancel.Location = new System.Drawing.Point(604, 502);
    this.cmdCancel.Name = "cmdCancel";
    this.cmdCancel.Size = new System.Drawing.Size(90, 32);
    this.cmdCancel.TabIndex = 23;
    this.cmdCancel.Text = "Cancel";
    this.cmdCancel.UseVisualStyleBackColor = true;
    this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
    // 
    // cmdOK
    // 
    this.cmdOK.Location = new System.Drawing.Point(509, 502);
    this.cmdOK.Name = "cmdOK";
    this.cmdOK.Size = new System.Drawing.Size(90, 32);
    this.cmdOK.TabIndex = 22;
    this.cmdOK.Text = "OK";
    this.cmdOK.UseVisualStyleBackColor = true;
    this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
    // 
    // panel1
    // 
    this.panel1.BackColor = System.Drawing.SystemColors.Window;
    this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
    this.panel1.Controls.Add(this.chkConvertPublicFieldsToAutoProps);
    this.panel1.Controls.Add(this.chkCopyNonCodeFilesInFolderConversions);
    this.panel1.Controls.Add(this.groupBox3);
    this.panel1.Controls.Add(this.chkIncludeCommentedDefineMacro);
    this.panel1.Controls.Add(this.chkCombineNamespaces);
    this.panel1.Controls.Add(this.chkConvertCharacterArraysToStrings);
    this.panel1.Controls.Add(this.chkConvertCharacterPointersToStrings);
    this.panel1.Controls.Add(this.chkAssumeUsingNamespaceStdForSnippets);
    this.panel1.Controls.Add(this.chkAccumulateFreeFunctionsAndFieldsInSingleFile);
    this.panel1.Controls.Add(this.chkConvertBOOLTypedefToBool);
    this.panel1.Controls.Add(this.chkTrueFalseMacrosToBoolLiterals);
    this.panel1.Controls.Add(this.txtDefaultNamespace);
    this.panel1.Controls.Add(this.label1);
    this.panel1.Controls.Add(this.chkDetectCopyAssignmentOrConstruction);
    this.panel1.Controls.Add(this.txtFileExtensions);
    this.panel1.Controls.Add(this.label7);
    this.panel1.Controls.Add(this.chkExpandMacrosInline);
    this.panel1.Location = new System.Drawing.Point(15, 15);
    this.panel1.Name = "panel1";
    this.panel1.Size = new System.Drawing.Size(679, 476);
    this.panel1.TabIndex = 0;
    // 
    // chkConvertPublicFieldsToAutoProps
    // 
    this.chkConvertPublicFieldsToAutoProps.Location = new System.Drawing.Point(12, 368);
    this.chkConvertPublicFieldsToAutoProps.Name = "chkConvertPublicFieldsToAutoProps";
    this.chkConvertPublicFieldsToAutoProps.Size = new System.Drawing.Size(470, 24);
    this.chkConvertPublicFieldsToAutoProps.TabIndex = 18;
    this.chkConvertPublicFieldsToAutoProps.Text = "Convert public fields to automatic properties";
    this.chkConvertPublicFieldsToAutoProps.UseVisualStyleBackColor = true;
    // 
    // chkCopyNonCodeFilesInFolderConversions
    // 
    this.chkCopyNonCodeFilesInFolderConversions.Location = new System.Drawing.Point(12, 93);
    this.chkCopyNonCodeFilesInFolderConversions.Name = "chkCopyNonCodeFilesInFolderConversions";
    this.chkCopyNonCodeFilesInFolderConversions.Size = new System.Drawing.Size(381, 24);
    this.chkCopyNonCodeFilesInFolderConversions.TabIndex = 1;
    this.chkCopyNonCodeFilesInFolderConversions.Text = "Copy non-code files in folder conversions";
    this.chkCopyNonCodeFilesInFolderConversions.UseVisualStyleBackColor = true;
    // 
    // groupBox3
    // 
    this.groupBox3.Controls.Add(this.optConflictRenamingPrefix);
    this.groupBox3.Controls.Add(this.optConflictRenamingSuffix);
    this.groupBox3.Controls.Add(this.txtConflictRenamingTag);
    this.groupBox3.Location = new System.Drawing.Point(12, 12);
    this.groupBox3.Name = "groupBox3";
    this.groupBox3.Size = new System.Drawing.Size(342, 70);
    this.groupBox3.TabIndex = 0;
    this.groupBox3.TabStop = false;
    this.groupBox3.Text = "Renaming tag for code element conflicts";
    // 
    // optConflictRenamingPrefix
    // 
    this.optConflictRenamingPrefix.Location = new System.Drawing.Point(239, 30);
    this.optConflictRenamingPrefix.Name = "optConflictRenamingPrefix";
    this.optConflictRenamingPrefix.Size = new System.Drawing.Size(97, 24);
    this.optConflictRenamingPrefix.TabIndex = 2;
    this.optConflictRenamingPrefix.Text = "Prefix";
    this.optConflictRenamingPrefix.UseVisualStyleBackColor = true;
    // 
    // optConflictRenamingSuffix
    // 
    this.optConflictRenamingSuffix.Checked = true;
    this.optConflictRenamingSuffix.Location = new System.Drawing.Point(144, 30);
    this.optConflictRenamingSuffix.Name = "optConflictRenamingSuffix";
    this.optConflictRenamingSuffix.Size = new System.Drawing.Size(87, 24);
    this.optConflictRenamingSuffix.TabIndex = 1;
    this.optConflictRenamingSuffix.TabStop = true;
    this.optConflictRenamingSuffix.Text = "Suffix";
    this.optConflictRenamingSuffix.UseVisualStyleBackColor = true;
    // 
    // txtConflictRenamingTag
    // 
    this.txtConflictRenamingTag.Location = new System.Drawing.Point(30, 30);
    this.txtConflictRenamingTag.Name = "txtConflictRenamingTag";
    this.txtConflictRenamingTag.Size = new System.Drawing.Size(86, 22);
    this.txtConflictRenamingTag.TabIndex = 0;
    // 
    // chkIncludeCommentedDefineMacro
    // 
    this.chkIncludeCommentedDefineMacro.Location = new System.Drawing.Point(12, 143);
    this.chkIncludeCommentedDefineMacro.Name = "chkIncludeCommentedDefineMacro";
    this.chkIncludeCommentedDefineMacro.Size = new System.Drawing.Size(508, 24);
    this.chkIncludeCommentedDefineMacro.TabIndex = 6;
    this.chkIncludeCommentedDefineMacro.Text = "Include commented original #define macros in output";
    this.chkIncludeCommentedDefineMacro.UseVisualStyleBackColor = true;
    // 
    // chkCombineNamespaces
    // 
    this.chkCombineNamespaces.Location = new System.Drawing.Point(12, 343);
    this.chkCombineNamespaces.Name = "chkCombineNamespaces";
    this.chkCombineNamespaces.Size = new System.Drawing.Size(624, 24);
    this.chkCombineNamespaces.TabIndex = 16;
    this.chkCombineNamespaces.Text = "Combine nested namespaces statements into single VB namespaces";
    this.chkCombineNamespaces.UseVisualStyleBackColor = true;
    // 
    // chkConvertCharacterArraysToStrings
    // 
    this.chkConvertCharacterArraysToStrings.Location = new System.Drawing.Point(12, 268);
    this.chkConvertCharacterArraysToStrings.Name = "chkConvertCharacterArraysToStrings";
    this.chkConvertCharacterArraysToStrings.Size = new System.Drawing.Size(521, 24);
    this.chkConvertCharacterArraysToStrings.TabIndex = 11;
    this.chkConvertCharacterArraysToStrings.Text = "Convert char, wchar_t, && char16_t arrays to strings";
    this.chkConvertCharacterArraysToStrings.UseVisualStyleBackColor = true;
    // 
    // chkConvertCharacterPointersToStrings
    // 
    this.chkConvertCharacterPointersToStrings.Location = new System.Drawing.Point(12, 243);
    this.chkConvertCharacterPointersToStrings.Name = "chkConvertCharacterPointersToStrings";
    this.chkConvertCharacterPointersToStrings.Size = new System.Drawing.Size(521, 24);
    this.chkConvertCharacterPointersToStrings.TabIndex = 10;
    this.chkConvertCharacterPointersToStrings.Text = "Convert char, wchar_t, && char16_t pointers to strings";
    this.chkConvertCharacterPointersToStrings.UseVisualStyleBackColor = true;
    // 
    // chkAssumeUsingNamespaceStdForSnippets
    // 
    this.chkAssumeUsingNamespaceStdForSnippets.Location = new System.Drawing.Point(12, 318);
    this.chkAssumeUsingNamespaceStdForSnippets.Name = "chkAssumeUsingNamespaceStdForSnippets";
    this.chkAssumeUsingNamespaceStdForSnippets.Size = new System.Drawing.Size(547, 24);
    this.chkAssumeUsingNamespaceStdForSnippets.TabIndex = 15;
    this.chkAssumeUsingNamespaceStdForSnippets.Text = "Assume \'using namespace std\' for snippet conversions";
    this.chkAssumeUsingNamespaceStdForSnippets.UseVisualStyleBackColor = true;
    // 
    // chkAccumulateFreeFunctionsAndFieldsInSingleFile
    // 
    this.chkAccumulateFreeFunctionsAndFieldsInSingleFile.Location = new System.Drawing.Point(12, 293);
    this.chkAccumulateFreeFunctionsAndFieldsInSingleFile.Name = "chkAccumulateFreeFunctionsAndFieldsInSingleFile";
    this.chkAccumulateFreeFunctionsAndFieldsInSingleFile.Size = new System.Drawing.Size(654, 24);
    this.chkAccumulateFreeFunctionsAndFieldsInSingleFile.TabIndex = 14;
    this.chkAccumulateFreeFunctionsAndFieldsInSingleFile.Text = "Accumulate free functions && fields (not declared in a type) in a single file";
    this.chkAccumulateFreeFunctionsAndFieldsInSingleFile.UseVisualStyleBackColor = true;
    // 
    // chkConvertBOOLTypedefToBool
    // 
    this.chkConvertBOOLTypedefToBool.Location = new System.Drawing.Point(12, 218);
    this.chkConvertBOOLTypedefToBool.Name = "chkConvertBOOLTypedefToBool";
    this.chkConvertBOOLTypedefToBool.Size = new System.Drawing.Size(379, 24);
    this.chkConvertBOOLTypedefToBool.TabIndex = 9;
    this.chkConvertBOOLTypedefToBool.Text = "Convert BOOL typedef to Boolean";
    this.chkConvertBOOLTypedefToBool.UseVisualStyleBackColor = true;
    // 
    // chkTrueFalseMacrosToBoolLiterals
    // 
    this.chkTrueFalseMacrosToBoolLiterals.Location = new System.Drawing.Point(12, 193);
    this.chkTrueFalseMacrosToBoolLiterals.Name = "chkTrueFalseMacrosToBoolLiterals";
    this.chkTrueFalseMacrosToBoolLiterals.Size = new System.Drawing.Size(521, 24);
    this.chkTrueFalseMacrosToBoolLiterals.TabIndex = 8;
    this.chkTrueFalseMacrosToBoolLiterals.Text = "Always convert TRUE/FALSE macros to True/False literals";
    this.chkTrueFalseMacrosToBoolLiterals.UseVisualStyleBackColor = true;
    // 
    // txtDefaultNamespace
    // 
    this.txtDefaultNamespace.Location = new System.Drawing.Point(491, 437);
    this.txtDefaultNamespace.Name = "txtDefaultNamespace";
    this.txtDefaultNamespace.Size = new System.Drawing.Size(175, 22);
    this.txtDefaultNamespace.TabIndex = 25;
    // 
    // label1
    // 
    this.label1.Location = new System.Drawing.Point(12, 439);
    this.label1.Name = "label1";
    this.label1.Size = new System.Drawing.Size(473, 20);
    this.label1.TabIndex = 24;
    this.label1.Text = "Default namespace (added where no namespace exists):";
    // 
    // chkDetectCopyAssignmentOrConstruction
    // 
    this.chkDetectCopyAssignmentOrConstruction.Location = new System.Drawing.Point(12, 168);
    this.chkDetectCopyAssignmentOrConstruction.Name = "chkDetectCopyAssignmentOrConstruction";
    this.chkDetectCopyAssignmentOrConstruction.Size = new System.Drawing.Size(366, 24);
    this.chkDetectCopyAssignmentOrConstruction.TabIndex = 7;
    this.chkDetectCopyAssignmentOrConstruction.Text = "Detect copy assignment or construction";
    this.chkDetectCopyAssignmentOrConstruction.UseVisualStyleBackColor = true;
    // 
    // txtFileExtensions
    // 
    this.txtFileExtensions.Location = new System.Drawing.Point(491, 403);
    this.txtFileExtensions.Name = "txtFileExtensions";
    this.txtFileExtensions.Size = new System.Drawing.Size(175, 22);
    this.txtFileExtensions.TabIndex = 23;
    // 
    // label7
    // 
    this.label7.Location = new System.Drawing.Point(12, 405);
    this.label7.Name = "label7";
    this.label7.Size = new System.Drawing.Size(473, 20);
    this.label7.TabIndex = 22;
    this.label7.Text = "C/C++ file extensions (use semi-colons to delimit values):";
    // 
    // chkExpandMacrosInline
    // 
    this.chkExpandMacrosInline.Location = new System.Drawing.Point(12, 118);
    this.chkExpandMacrosInline.Name = "chkExpandMacrosInline";
    this.chkExpandMacrosInline.Size = new System.Drawing.Size(350, 24);
    this.chkExpandMacrosInline.TabIndex = 5;
    this.chkExpandMacrosInline.Text = "Expand #define function macros inline";
    this.chkExpandMacrosInline.UseVisualStyleBackColor = true;
    // 
    // frmMiscOptions
    // 
    this.AcceptButton = this.cmdOK;
    this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
    this.BackColor = System.Drawing.SystemColors.Control;
    this.CancelButton = this.cmdCancel;
    this.ClientSize = new System.Drawing.Size(707, 546);
    this.Controls.Add(this.panel1);
    this.Controls.Add(this.cmdCancel);
    this.Controls.Add(this.cmdOK);
    this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
    this.HelpButton = true;
    this.MaximizeBox = false;
    this.MinimizeBox = false;
    this.Name = "frmMiscOptions";
    this.ShowIcon = false;
    this.ShowInTaskbar = false;
    this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
    this.Text = "<set at runtime>";
    this.panel1.ResumeLayout(false);
    this.panel1.PerformLayout();
    this.groupBox3.ResumeLayout(false);
    this.groupBox3.PerformLayout();
    this.ResumeLayout(false);
  }
}
internal partial class frmMiscOptions : FormBase {
  public frmMiscOptions() {
    InitializeComponent();
    this.Text = "Miscellaneous Options";
    txtConflictRenamingTag.Text = Options.LanguageOptions.ConflictRenamingTag;
    txtConflictRenamingTag.SelectionStart = 0;
    if (Options.LanguageOptions.ConflictRenamingIsSuffix)
      optConflictRenamingSuffix.Checked = true;
    else
      optConflictRenamingPrefix.Checked = true;
    chkCopyNonCodeFilesInFolderConversions.Checked = Options.LanguageOptions.CopyNonCodeFiles;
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

  protected override void OnHelpButtonClicked(System.ComponentModel.CancelEventArgs e) {
    base.OnHelpButtonClicked(e);
    HelpManager.ShowTopic("misc-options");
    e.Cancel = true;
  }
  private void cmdOK_Click(object sender, System.EventArgs e) {
    if (Options.LanguageOptions.IsValidRenamingTag(txtConflictRenamingTag.Text.Trim()))
      {
      Options.LanguageOptions.ConflictRenamingTag = txtConflictRenamingTag.Text.Trim();
      Options.LanguageOptions.ConflictRenamingIsSuffix = optConflictRenamingSuffix.Checked;
      }
    else
      {
      Startup.ShowError(this, "Enter a renaming tag identifier");
      txtConflictRenamingTag.Focus();
      return;
      }
    Options.LanguageOptions.CopyNonCodeFiles = chkCopyNonCodeFilesInFolderConversions.Checked;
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
    Options.CPlusPlusOptions.FileExtensions = txtFileExtensions.Text.Trim();
    Options.LanguageOptions.DefaultNamespace = txtDefaultNamespace.Text;
    this.DialogResult = System.Windows.Forms.DialogResult.OK;
    this.Close();
  }
  private void cmdCancel_Click(object sender, System.EventArgs e) {
    this.Close();
  }
}
