using System.Diagnostics;

/// <summary>
/// Opens the help page of a dialog.
/// </summary>
internal static class HelpManager
{
	private const string HelpUrl = "https://www.tangiblesoftwaresolutions.com/product-details/cplusplus-to-vb-converter-help.html#";

	public static void ShowTopic(string topic)
	{
		Process.Start(HelpUrl + topic);
	}
}
