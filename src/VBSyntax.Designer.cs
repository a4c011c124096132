using System;
using System.Windows.Forms;
using System.Drawing;

internal class frmVBSyntax : FormBase
{

	private System.ComponentModel.IContainer components;
	private Button cmdCancel;
	private Button cmdOK;
	private Panel panel1;
	private GroupBox grpNullable;
	private RadioButton optNullableTypeLongSyntax;
	private RadioButton optNullableTokenAfterIdentifierName;
	private RadioButton optNullableTokenAfterTypeName;
	private CheckBox chkOmitByVal;
	private CheckBox chkOmitParenthesesOnPropertyDeclarations;
	private CheckBox chkUseAsNew;
	private CheckBox chkUseImplicitLineContinuations;
	private CheckBox chkUseSingleLineIfStatements;
	private CheckBox chkOmitParenthesesOnDefaultConstructorCalls;
	private CheckBox chkIncludeNextTags;
	private GroupBox grpArrays;
	private CheckBox chkImplicitArrayCreation;
	private Label label4;
	private RadioButton optArraySpecAfterIdentifierName;
	private RadioButton optArraySpecAfterTypeName;
	public frmVBSyntax()
	{
		InitializeComponent();

		this.Text = "VB Syntax Options";

		int heightDiff = grpNullable.Height + 20;

		foreach (Control c in panel1.Controls)
		{
			if (c.Name == grpArrays.Name)
			{
				c.Top = 12;
			}
			else if (c.Name != grpNullable.Name)
			{
				c.Top = c.Top - heightDiff;
			}
		}

		cmdOK.Top = cmdOK.Top - heightDiff;
		cmdCancel.Top = cmdCancel.Top - heightDiff;

		panel1.Height = panel1.Height - heightDiff;
		this.Height = this.Height -  heightDiff;


		grpNullable.Visible = false;

		if (Options.VBOptions.ArraySpecifierAfterType)
		{
			optArraySpecAfterTypeName.Checked = true;
		}
		else
		{
			optArraySpecAfterIdentifierName.Checked = true;
		}

		chkImplicitArrayCreation.Checked = Options.VBOptions.UseImplicitArrayCreation;

		chkUseAsNew.Checked = Options.VBOptions.UseAsNew;

		chkUseSingleLineIfStatements.Checked = Options.VBOptions.SingleLineIfStatements;
		chkUseImplicitLineContinuations.Checked = Options.VBOptions.ImplicitLineContinuations;
		chkIncludeNextTags.Checked = Options.VBOptions.IncludeNextTags;
		chkOmitParenthesesOnDefaultConstructorCalls.Checked = Options.VBOptions.OmitParenthesesOnDefaultConstructorCalls;
		chkOmitByVal.Checked = Options.VBOptions.OmitByVal;
		chkOmitParenthesesOnPropertyDeclarations.Visible = false;
	}

	protected override void OnHelpButtonClicked(System.ComponentModel.CancelEventArgs e)
	{
		base.OnHelpButtonClicked(e);

		HelpManager.ShowTopic("vb-syntax-options");

		e.Cancel = true;
	}

	private void cmdOK_Click(object sender, EventArgs e)
	{

		Options.VBOptions.ArraySpecifierAfterType = optArraySpecAfterTypeName.Checked;

		Options.VBOptions.UseImplicitArrayCreation = chkImplicitArrayCreation.Checked;

		Options.VBOptions.UseAsNew = chkUseAsNew.Checked;

		Options.VBOptions.SingleLineIfStatements = chkUseSingleLineIfStatements.Checked;
		Options.VBOptions.ImplicitLineContinuations = chkUseImplicitLineContinuations.Checked;
		Options.VBOptions.IncludeNextTags = chkIncludeNextTags.Checked;
		Options.VBOptions.OmitParenthesesOnDefaultConstructorCalls = chkOmitParenthesesOnDefaultConstructorCalls.Checked;
		Options.VBOptions.OmitByVal = chkOmitByVal.Checked;

		this.DialogResult = DialogResult.OK;
		this.Close();
	}

	private void cmdCancel_Click(object sender, EventArgs e)
	{
		this.Close();
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
			this.cmdCancel = new System.Windows.Forms.Button();
			this.cmdOK = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.chkOmitByVal = new System.Windows.Forms.CheckBox();
			this.chkOmitParenthesesOnPropertyDeclarations = new System.Windows.Forms.CheckBox();
			this.chkUseAsNew = new System.Windows.Forms.CheckBox();
			this.chkUseImplicitLineContinuations = new System.Windows.Forms.CheckBox();
			this.chkUseSingleLineIfStatements = new System.Windows.Forms.CheckBox();
			this.chkOmitParenthesesOnDefaultConstructorCalls = new System.Windows.Forms.CheckBox();
			this.chkIncludeNextTags = new System.Windows.Forms.CheckBox();
			this.grpNullable = new System.Windows.Forms.GroupBox();
			this.optNullableTypeLongSyntax = new System.Windows.Forms.RadioButton();
			this.optNullableTokenAfterIdentifierName = new System.Windows.Forms.RadioButton();
			this.optNullableTokenAfterTypeName = new System.Windows.Forms.RadioButton();
			this.grpArrays = new System.Windows.Forms.GroupBox();
			this.chkImplicitArrayCreation = new System.Windows.Forms.CheckBox();
			this.label4 = new System.Windows.Forms.Label();
			this.optArraySpecAfterIdentifierName = new System.Windows.Forms.RadioButton();
			this.optArraySpecAfterTypeName = new System.Windows.Forms.RadioButton();
			this.panel1.SuspendLayout();
			this.grpNullable.SuspendLayout();
			this.grpArrays.SuspendLayout();
			this.SuspendLayout();

			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.Location = new System.Drawing.Point(580, 550);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size(100, 32);
			this.cmdCancel.TabIndex = 22;
			this.cmdCancel.Text = "Cancel";
			this.cmdCancel.UseVisualStyleBackColor = true;
			this.cmdCancel.Click += this.cmdCancel_Click;

			this.cmdOK.Location = new System.Drawing.Point(475, 550);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size(100, 32);
			this.cmdOK.TabIndex = 21;
			this.cmdOK.Text = "OK";
			this.cmdOK.UseVisualStyleBackColor = true;
			this.cmdOK.Click += this.cmdOK_Click;

			this.panel1.BackColor = System.Drawing.SystemColors.Window;
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel1.Controls.Add(this.chkOmitByVal);
			this.panel1.Controls.Add(this.chkOmitParenthesesOnPropertyDeclarations);
			this.panel1.Controls.Add(this.chkUseAsNew);
			this.panel1.Controls.Add(this.chkUseImplicitLineContinuations);
			this.panel1.Controls.Add(this.chkUseSingleLineIfStatements);
			this.panel1.Controls.Add(this.chkOmitParenthesesOnDefaultConstructorCalls);
			this.panel1.Controls.Add(this.chkIncludeNextTags);
			this.panel1.Controls.Add(this.grpNullable);
			this.panel1.Controls.Add(this.grpArrays);
			this.panel1.Location = new System.Drawing.Point(15, 15);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(665, 524);
			this.panel1.TabIndex = 0;

			this.chkOmitByVal.Location = new System.Drawing.Point(12, 461);
			this.chkOmitByVal.Name = "chkOmitByVal";
			this.chkOmitByVal.Size = new System.Drawing.Size(389, 24);
			this.chkOmitByVal.TabIndex = 17;
			this.chkOmitByVal.Text = "Omit the 'ByVal' specifier for parameters";
			this.chkOmitByVal.UseVisualStyleBackColor = true;

			this.chkOmitParenthesesOnPropertyDeclarations.Location = new System.Drawing.Point(12, 486);
			this.chkOmitParenthesesOnPropertyDeclarations.Name = "chkOmitParenthesesOnPropertyDeclarations";
			this.chkOmitParenthesesOnPropertyDeclarations.Size = new System.Drawing.Size(389, 24);
			this.chkOmitParenthesesOnPropertyDeclarations.TabIndex = 18;
			this.chkOmitParenthesesOnPropertyDeclarations.Text = "Omit parentheses on property declarations";
			this.chkOmitParenthesesOnPropertyDeclarations.UseVisualStyleBackColor = true;

			this.chkUseAsNew.Location = new System.Drawing.Point(12, 361);
			this.chkUseAsNew.Name = "chkUseAsNew";
			this.chkUseAsNew.Size = new System.Drawing.Size(404, 24);
			this.chkUseAsNew.TabIndex = 13;
			this.chkUseAsNew.Text = "Shorten declarations to 'As New', if possible";
			this.chkUseAsNew.UseVisualStyleBackColor = true;

			this.chkUseImplicitLineContinuations.Location = new System.Drawing.Point(12, 386);
			this.chkUseImplicitLineContinuations.Name = "chkUseImplicitLineContinuations";
			this.chkUseImplicitLineContinuations.Size = new System.Drawing.Size(302, 24);
			this.chkUseImplicitLineContinuations.TabIndex = 14;
			this.chkUseImplicitLineContinuations.Text = "Use implicit line continuations";
			this.chkUseImplicitLineContinuations.UseVisualStyleBackColor = true;

			this.chkUseSingleLineIfStatements.Location = new System.Drawing.Point(12, 336);
			this.chkUseSingleLineIfStatements.Name = "chkUseSingleLineIfStatements";
			this.chkUseSingleLineIfStatements.Size = new System.Drawing.Size(302, 24);
			this.chkUseSingleLineIfStatements.TabIndex = 12;
			this.chkUseSingleLineIfStatements.Text = "Use single-line 'If' statements";
			this.chkUseSingleLineIfStatements.UseVisualStyleBackColor = true;

			this.chkOmitParenthesesOnDefaultConstructorCalls.Location = new System.Drawing.Point(12, 436);
			this.chkOmitParenthesesOnDefaultConstructorCalls.Name = "chkOmitParenthesesOnDefaultConstructorCalls";
			this.chkOmitParenthesesOnDefaultConstructorCalls.Size = new System.Drawing.Size(404, 24);
			this.chkOmitParenthesesOnDefaultConstructorCalls.TabIndex = 16;
			this.chkOmitParenthesesOnDefaultConstructorCalls.Text = "Omit parentheses on default constructor calls";
			this.chkOmitParenthesesOnDefaultConstructorCalls.UseVisualStyleBackColor = true;

			this.chkIncludeNextTags.Location = new System.Drawing.Point(12, 411);
			this.chkIncludeNextTags.Name = "chkIncludeNextTags";
			this.chkIncludeNextTags.Size = new System.Drawing.Size(648, 24);
			this.chkIncludeNextTags.TabIndex = 15;
			this.chkIncludeNextTags.Text = "Add 'For' loop variable names to the closing 'Next' statements (e.g., Next i)";
			this.chkIncludeNextTags.UseVisualStyleBackColor = true;

			this.grpNullable.Controls.Add(this.optNullableTypeLongSyntax);
			this.grpNullable.Controls.Add(this.optNullableTokenAfterIdentifierName);
			this.grpNullable.Controls.Add(this.optNullableTokenAfterTypeName);
			this.grpNullable.Location = new System.Drawing.Point(12, 12);
			this.grpNullable.Name = "grpNullable";
			this.grpNullable.Size = new System.Drawing.Size(526, 125);
			this.grpNullable.TabIndex = 0;
			this.grpNullable.TabStop = false;
			this.grpNullable.Text = "Nullable syntax";

			this.optNullableTypeLongSyntax.Location = new System.Drawing.Point(30, 80);
			this.optNullableTypeLongSyntax.Name = "optNullableTypeLongSyntax";
			this.optNullableTypeLongSyntax.Size = new System.Drawing.Size(455, 24);
			this.optNullableTypeLongSyntax.TabIndex = 2;
			this.optNullableTypeLongSyntax.Text = "Long form (e.g., Dim x As Nullable(Of Integer))";
			this.optNullableTypeLongSyntax.UseVisualStyleBackColor = true;

			this.optNullableTokenAfterIdentifierName.Location = new System.Drawing.Point(30, 30);
			this.optNullableTokenAfterIdentifierName.Name = "optNullableTokenAfterIdentifierName";
			this.optNullableTokenAfterIdentifierName.Size = new System.Drawing.Size(490, 24);
			this.optNullableTokenAfterIdentifierName.TabIndex = 0;
			this.optNullableTokenAfterIdentifierName.Text = "Token after identifier name (e.g., Dim x? As Integer)";
			this.optNullableTokenAfterIdentifierName.UseVisualStyleBackColor = true;

			this.optNullableTokenAfterTypeName.Location = new System.Drawing.Point(30, 55);
			this.optNullableTokenAfterTypeName.Name = "optNullableTokenAfterTypeName";
			this.optNullableTokenAfterTypeName.Size = new System.Drawing.Size(455, 24);
			this.optNullableTokenAfterTypeName.TabIndex = 1;
			this.optNullableTokenAfterTypeName.Text = "Token after type name (e.g., Dim x As Integer?)";
			this.optNullableTokenAfterTypeName.UseVisualStyleBackColor = true;

			this.grpArrays.Controls.Add(this.chkImplicitArrayCreation);
			this.grpArrays.Controls.Add(this.label4);
			this.grpArrays.Controls.Add(this.optArraySpecAfterIdentifierName);
			this.grpArrays.Controls.Add(this.optArraySpecAfterTypeName);
			this.grpArrays.Location = new System.Drawing.Point(12, 151);
			this.grpArrays.Name = "grpArrays";
			this.grpArrays.Size = new System.Drawing.Size(638, 163);
			this.grpArrays.TabIndex = 1;
			this.grpArrays.TabStop = false;
			this.grpArrays.Text = "Arrays";

			this.chkImplicitArrayCreation.Location = new System.Drawing.Point(30, 125);
			this.chkImplicitArrayCreation.Name = "chkImplicitArrayCreation";
			this.chkImplicitArrayCreation.Size = new System.Drawing.Size(585, 24);
			this.chkImplicitArrayCreation.TabIndex = 3;
			this.chkImplicitArrayCreation.Text = "Use short array syntax in declarations (e.g., Dim i(5) As Foo)";
			this.chkImplicitArrayCreation.UseVisualStyleBackColor = true;

			this.label4.Location = new System.Drawing.Point(30, 30);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(338, 20);
			this.label4.TabIndex = 0;
			this.label4.Text = "Placement of array specifiers";

			this.optArraySpecAfterIdentifierName.Location = new System.Drawing.Point(60, 60);
			this.optArraySpecAfterIdentifierName.Name = "optArraySpecAfterIdentifierName";
			this.optArraySpecAfterIdentifierName.Size = new System.Drawing.Size(447, 24);
			this.optArraySpecAfterIdentifierName.TabIndex = 1;
			this.optArraySpecAfterIdentifierName.Text = "After identifier name (e.g., Dim x() As Integer)";
			this.optArraySpecAfterIdentifierName.UseVisualStyleBackColor = true;

			this.optArraySpecAfterTypeName.Location = new System.Drawing.Point(60, 85);
			this.optArraySpecAfterTypeName.Name = "optArraySpecAfterTypeName";
			this.optArraySpecAfterTypeName.Size = new System.Drawing.Size(431, 24);
			this.optArraySpecAfterTypeName.TabIndex = 2;
			this.optArraySpecAfterTypeName.Text = "After type name (e.g., Dim x As Integer())";
			this.optArraySpecAfterTypeName.UseVisualStyleBackColor = true;

			this.AcceptButton = this.cmdOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(120.0F, 120.0F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size(696, 595);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.cmdOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmVBSyntax";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "<set at runtime>";
			this.panel1.ResumeLayout(false);
			this.grpNullable.ResumeLayout(false);
			this.grpArrays.ResumeLayout(false);
			this.ResumeLayout(false);

	}

}
