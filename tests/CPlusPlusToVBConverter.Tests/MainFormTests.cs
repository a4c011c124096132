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
		TestEnvironment.OnUiThread(() =>
		{
			using (MainForm form = new MainForm())
			{
				form.SourceFolder = "/home/user/cpp";
				form.DestinationFolder = "/home/user/vb";
			}
			Assert.Equal("/home/user/cpp", TestEnvironment.ReadAfterRestart("SavedDirectories", "LastCppFileDir"));
			Assert.Equal("/home/user/vb", TestEnvironment.ReadAfterRestart("SavedDirectories", "LastConversionFolder"));
			using (MainForm form = new MainForm())
			{
				Assert.Equal("/home/user/cpp", form.SourceFolder);
				Assert.Equal("/home/user/vb", form.DestinationFolder);
			}
		});
	}
}
