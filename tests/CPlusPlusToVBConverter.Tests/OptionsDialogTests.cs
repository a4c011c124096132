/*
 * Drives the two options dialogs on the UI thread through their private controls. It checks
 * validation, the trimming of values and what gets saved, then writes the static Options values
 * back so later tests see them as before.
 */
using System.Windows.Forms;
using CPlusPlusToVBConverter.NET;
using Xunit;

public class OptionsDialogTests
{
	public OptionsDialogTests()
	{
		TestEnvironment.Use();
	}

	[Fact]
	public void MiscellaneousOptionsRefuseAnEmptyRenamingTagAndSaveValidOnes()
	{
		TestEnvironment.OnUiThread(() =>
		{
			// Kept so the shared options can be put back at the end of the test.
			string fileExtensions = Options.CPlusPlusOptions.FileExtensions;
			bool copyNonCodeFiles = Options.LanguageOptions.CopyNonCodeFiles;
			using (MiscOptionsForm form = new MiscOptionsForm())
			{
				form.Show();
				TextBox tag = TestEnvironment.Field<TextBox>(form, "txtConflictRenamingTag");
				CheckBox copyFiles = TestEnvironment.Field<CheckBox>(form, "chkCopyNonCodeFiles");
				Assert.Equal(Options.LanguageOptions.ConflictRenamingTag, tag.Text);

				tag.Text = "  ";
				copyFiles.Checked = !Options.LanguageOptions.CopyNonCodeFiles;
				// A whitespace-only tag shows one message, puts focus back on the tag box, leaves
				// the dialog open and does not save the checkbox change.
				Assert.Equal(new[] { "Enter a renaming tag identifier" }, TestEnvironment.MessagesShownBy(() => TestEnvironment.Field<Button>(form, "cmdOK").PerformClick()));
				Assert.Same(tag, form.ActiveControl);
				Assert.NotEqual(DialogResult.OK, form.DialogResult);
				Assert.NotEqual(copyFiles.Checked, Options.LanguageOptions.CopyNonCodeFiles);

				// The surrounding spaces are trimmed before the tag is saved.
				tag.Text = " _Conflict ";
				TestEnvironment.Field<RadioButton>(form, "optConflictRenamingPrefix").Checked = true;
				TestEnvironment.Field<TextBox>(form, "txtFileExtensions").Text = "cc";
				TestEnvironment.Field<Button>(form, "cmdOK").PerformClick();
				Assert.Equal(DialogResult.OK, form.DialogResult);
				Assert.Equal("_Conflict", Options.LanguageOptions.ConflictRenamingTag);
				Assert.False(Options.LanguageOptions.ConflictRenamingIsSuffix);
				Assert.Equal(copyFiles.Checked, Options.LanguageOptions.CopyNonCodeFiles);
				// The extension entry "cc" ends up stored with a dot, after the four listed
				// entries.
				Assert.Equal(".cpp;.c;.hpp;.h;.cc", Options.CPlusPlusOptions.FileExtensions);
			}
			// The saved tag survives a settings reload.
			Assert.Equal("_Conflict", TestEnvironment.ReadAfterRestart("Options.LanguageOptions", "ConflictRenamingTag"));
			// Reverts the shared options changed above.
			Options.LanguageOptions.ConflictRenamingTag = "_Renamed";
			Options.LanguageOptions.ConflictRenamingIsSuffix = true;
			Options.CPlusPlusOptions.FileExtensions = fileExtensions;
			Options.LanguageOptions.CopyNonCodeFiles = copyNonCodeFiles;
		});
	}

	[Fact]
	public void VbSyntaxOptionsAreShownAndSaved()
	{
		TestEnvironment.OnUiThread(() =>
		{
			bool omitByVal = Options.VBOptions.OmitByVal;
			using (frmVBSyntax form = new frmVBSyntax())
			{
				CheckBox check = TestEnvironment.Field<CheckBox>(form, "chkOmitByVal");
				Assert.Equal(omitByVal, check.Checked);
				check.Checked = !omitByVal;
				TestEnvironment.Field<RadioButton>(form, "optArraySpecAfterTypeName").Checked = true;
				// The OK handler is called by name instead of through a button click.
				TestEnvironment.Call(form, "cmdOK_Click");
				Assert.Equal(DialogResult.OK, form.DialogResult);
			}
			Assert.Equal(!omitByVal, Options.VBOptions.OmitByVal);
			Assert.True(Options.VBOptions.ArraySpecifierAfterType);
			Assert.Equal(!omitByVal, TestEnvironment.ReadAfterRestart("Options.VBOptions", "OmitByVal"));
			using (frmVBSyntax form = new frmVBSyntax())
			{
				// A newly opened dialog shows the saved value.
				Assert.Equal(!omitByVal, TestEnvironment.Field<CheckBox>(form, "chkOmitByVal").Checked);
			}
			Options.VBOptions.OmitByVal = omitByVal;
			Options.VBOptions.ArraySpecifierAfterType = false;
		});
	}
}
