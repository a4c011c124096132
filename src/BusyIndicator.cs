using System.Windows.Forms;

/// <summary>
/// The wait cursor of the main window, shown while any piece of work that asked for it is running.
/// </summary>
internal static class BusyIndicator
{
	private static int count;

	public static void Add()
	{
		count++;
		Startup.MainForm.Cursor = Cursors.WaitCursor;
	}

	public static void Remove()
	{
		count--;
		if (count == 0)
		{
			Startup.MainForm.Cursor = Cursors.Default;
		}
	}
}
