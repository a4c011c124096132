/*
 * Checks that the source and destination folder boxes of the main window are saved when a window
 * run ends, and shown again in the next window.
 */
using System.Windows.Forms;
using Xunit;

public class MainFormTests
{
	public MainFormTests()
	{
		TestEnvironment.Use();
	}

	[Fact]
	public void FolderFieldsAreKeptBetweenRuns()
	{
		TestEnvironment.RunWindow(form =>
		{
			TestEnvironment.Field<TextBox>(form, "txtSourceFolder").Text = "/home/user/cpp";
			TestEnvironment.Field<TextBox>(form, "txtDestinationFolder").Text = "/home/user/vb";
		});
		// The values are read back from the saved settings under this section and key.
		Assert.Equal("/home/user/cpp", TestEnvironment.ReadAfterRestart("SavedDirectories", "LastCppFileDir"));
		Assert.Equal("/home/user/vb", TestEnvironment.ReadAfterRestart("SavedDirectories", "LastConversionFolder"));
		TestEnvironment.RunWindow(form =>
		{
			Assert.Equal("/home/user/cpp", form.SourceFolder);
			Assert.Equal("/home/user/vb", form.DestinationFolder);
		});
	}
}
