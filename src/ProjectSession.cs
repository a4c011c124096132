namespace CPlusToVBConverter
{
	/// <summary>
	/// The helper modules of a folder conversion (ArrayHelper, StringFunctions, ...): the converted files only mark the ones
	/// they use, and the session writes each used module once, as a file of its own in the destination folder.
	/// </summary>
	internal static class ProjectSession
	{
		/// <summary>
		/// Starts the final pass of a folder conversion with no helper module marked as used.
		/// </summary>
		public static void Begin()
		{
			// Clears the marks left by any earlier conversion, so End writes only the modules this
			// pass used.
			HelperClassRegistry.ResetAll();
		}

		/// <summary>
		/// Writes the helper modules that the converted files used into the destination folder.
		/// </summary>
		public static void End(string destinationDirectory)
		{
			// Each marked module becomes one file here.
			HelperClassRegistry.WriteUsedClassFiles(destinationDirectory);
		}
	}
}
