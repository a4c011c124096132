/*
 * Converts the C++ text in Input to VB. It splits the text into lines, preprocesses and
 * post-processes it, then collects symbols in four passes and converts the code. Generated
 * template classes and helper text are appended before the result is finished, formatted and
 * stored in Output. App.CancelRequested is checked after each stage, and a cancel returns early
 * with Output unchanged; empty Input does nothing.
 */
namespace CPlusPlusToVBConverter.NET;

using System;
using System.Collections.Generic;

public sealed class CodeConversion
{
	public string FileName {get; private set;} = "";
	public string FolderName {get; private set;} = "";
	public string Input {get; private set;} = "";
	public string Output {get; private set;} = "";

	private readonly bool _isFileConversion;

	public CodeConversion(string input, bool isFileConversion, string fileName, string folderName)
	{
		Input = input;
		_isFileConversion = isFileConversion;
		FileName = fileName;
		FolderName = folderName;
	}

	public void SetInput(string input)
	{
		Input = input;
	}

	public void Convert()
	{
		if (Input.Length > 0)
		{
			List<string> lines = new List<string>(TextUtility.SplitLines(Input));
			bool hasFreeFunctions = false;
			ConversionContext context = new ConversionContext();
			ConversionResults results = new ConversionResults();

			// Preprocessing sets hasFreeFunctions through ref, and the later Members pass and
			// ConvertCode read it. The same context and results objects are passed on to
			// ConvertCode.
			string code = Preprocessor.Preprocess(lines, true, _isFileConversion, FileName, FolderName, ref hasFreeFunctions, context, results);

			if (App.CancelRequested)
				return;

			ProgressReporter.Advance();

			code = Preprocessor.PostProcess(code, FileName);

			if (App.CancelRequested)
				return;

			// hasTypes is computed once from the post-processed code and passed to all four passes
			// and to ConvertCode.
			bool hasTypes = SymbolCollector.HasTypes(code);

			// The passes run in this fixed sequence over the same code: types and static members,
			// base classes, members, then base-class members. Only the Members pass receives
			// hasFreeFunctions.
			SymbolCollector.Collect(code, SymbolKind.TypesAndStaticMembers, hasTypes, false, FileName);

			if (App.CancelRequested)
				return;

			SymbolCollector.Collect(code, SymbolKind.BaseClasses, hasTypes, false, FileName);

			if (App.CancelRequested)
				return;

			SymbolCollector.Collect(code, SymbolKind.Members, hasTypes, hasFreeFunctions, FileName);

			if (App.CancelRequested)
				return;

			SymbolCollector.Collect(code, SymbolKind.BaseClassMembers, hasTypes, false, FileName);

			if (App.CancelRequested)
				return;

			// The same set is given to ConvertCode and then to Finish.
			HashSet<string> referencedNames = new HashSet<string>();

			code = VbConverter.ConvertCode(code, false, false, hasTypes, hasFreeFunctions, FileName, referencedNames, context, results);

			if (App.CancelRequested)
				return;

			// Generated classes are joined with a blank line between them. For names A and B, the
			// code gains "\r\n\r\n" + A + "\r\n\r\n" + B.
			if (ClassTemplates.HasPending)
			{
				string templateCode = "";

				foreach (string templateName in ClassTemplates.Names)
				{
					if (templateCode.Length > 0)
						templateCode += "\r\n\r\n";

					templateCode += ClassTemplates.Generate(templateName, false);
				}

				code += "\r\n\r\n" + templateCode;
			}

			code += HelperClasses.Text;

			string result = VbConverter.Finish(code, referencedNames, FileName, _isFileConversion);

			if (App.CancelRequested)
				return;

			// Format edits result in place through ref before it becomes Output.
			OutputFormatter.Format(ref result);
			Output = result;
		}
	}
}
