using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// The pairing of header files with their implementation files in a folder conversion: the first pass converts the
/// implementation files (the preprocessor embeds a paired header into its implementation file and registers it here),
/// the second pass converts only the headers that no converted implementation file took in.
/// </summary>
internal static class PreprocessedFiles
{
	private static readonly string[] HeaderExtensions = { ".h", ".hh", ".hpp", ".hxx", ".h++" };

	private static readonly HashSet<string> knownSourceFiles = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
	private static readonly HashSet<string> omittedFiles = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

	public static void Reset()
	{
		knownSourceFiles.Clear();
		omittedFiles.Clear();
	}

	/// <summary>
	/// Whether the file is a header file, which the second pass handles.
	/// </summary>
	public static bool IsPreprocessedFile(string path)
	{
		return Array.IndexOf(HeaderExtensions, Path.GetExtension(path).ToLowerInvariant()) > -1;
	}

	/// <summary>
	/// Finds the implementation file of the header: the file beside it with its name and a C++ extension that is not a header's.
	/// </summary>
	public static bool GetSourceFile(string headerPath, out string sourceFile)
	{
		string basePath = Path.Combine(Path.GetDirectoryName(headerPath), Path.GetFileNameWithoutExtension(headerPath));
		foreach (string extension in Options.CPlusPlusOptions.FileExtensionArray)
		{
			sourceFile = basePath + extension;
			if (!IsPreprocessedFile(sourceFile) && File.Exists(sourceFile))
			{
				return true;
			}
		}
		sourceFile = "";
		return false;
	}

	/// <summary>
	/// Records that the implementation file took in its header (called by the preprocessor when it embeds the header).
	/// </summary>
	public static void RegisterSourceFile(string sourceFile)
	{
		knownSourceFiles.Add(Path.GetFullPath(sourceFile));
	}

	/// <summary>
	/// Whether the implementation file took in its header, so that the header needs no conversion of its own.
	/// </summary>
	public static bool IsKnownSourceFile(string sourceFile)
	{
		return knownSourceFiles.Contains(Path.GetFullPath(sourceFile));
	}

	/// <summary>
	/// Splits an included file name into the name without its extension and the extension ("" when it has none).
	/// </summary>
	public static void SplitFileName(string fileName, out string partialFilePath, out string extension)
	{
		int dotIndex = fileName.LastIndexOf('.');
		if (dotIndex > -1)
		{
			partialFilePath = fileName.Substring(0, dotIndex);
			extension = fileName.Substring(dotIndex);
		}
		else
		{
			partialFilePath = fileName;
			extension = "";
		}
	}

	/// <summary>
	/// Records a header the user left out of the conversion, so that the preprocessor does not embed it either.
	/// </summary>
	public static void RegisterOmittedFile(string fileName)
	{
		omittedFiles.Add(fileName);
	}

	public static bool IsOmittedFile(string fileName)
	{
		return omittedFiles.Contains(fileName);
	}
}
