/*
 * Converts a folder of C++ sources, or one file from the command line, into the target language
 * and writes the results to a destination folder. ConvertFolder checks the folders, asks which
 * files to convert, scans headers, then runs two preprocessing passes through ConvertSourceFiles
 * to fill per-file dictionaries. Those dictionaries bundle C++20 module partitions and
 * implementation units into their primary module before RunFinalPass hands them to
 * ConversionWorker_DoWork. That method runs the main and final conversion passes per file and
 * writes globals, constants and module-variable classes. App.IsConverting and the shared static
 * worker keep one conversion running at a time.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

static class ProjectConversion
{
	/// <summary>
	/// Sets up the single shared worker once, with progress reporting and cancellation switched on
	/// and both handlers attached, so each conversion reuses the same instance.
	/// </summary>
	static ProjectConversion()
	{
		conversionWorker = new BackgroundWorker();
		conversionWorker.WorkerReportsProgress = true;
		conversionWorker.WorkerSupportsCancellation = true;
		conversionWorker.DoWork += ConversionWorker_DoWork;
		conversionWorker.ProgressChanged += ConversionWorker_ProgressChanged;
	}
	/// <summary>
	/// Reused by every GUI conversion; RunFinalPass starts it and waits until IsBusy is false
	/// before returning.
	/// </summary>
	private static readonly BackgroundWorker conversionWorker;
	/// <summary>
	/// Bundles everything the final pass needs into one object, because
	/// BackgroundWorker.RunWorkerAsync and DoWorkEventArgs carry a single argument.
	/// </summary>
	private class WorkerArguments
	{
		public string SourceDir {get; private set;}
		public string DestinationDir {get; private set;}
		/// <summary>
		/// Keyed by the full source path, as ConvertFolder builds it. DoWork empties this
		/// dictionary when it finishes, which also empties the caller's instance.
		/// </summary>
		public System.Collections.Generic.Dictionary<string, string> ConvertedContentByFileName {get; private set;}
		public System.Collections.Generic.Dictionary<string, bool> UseGlobalsModuleByFilePath {get; private set;}
		public System.Collections.Generic.Dictionary<string, System.Text.Encoding> DestinationContentEncodingByFilePath {get; private set;}
		public System.Collections.Generic.Dictionary<string, MacroExpander> MacroExpanderByFilePath {get; private set;}
		public System.Collections.Generic.Dictionary<string, DefineTracker> DefineTrackerByFilePath {get; private set;}
		public System.Collections.Generic.Dictionary<string, string> ModuleContentByName {get; private set;}

		public WorkerArguments(string sourceDir, string destinationDir, System.Collections.Generic.Dictionary<string, string> convertedContentByFileName, System.Collections.Generic.Dictionary<string, bool> useGlobalsModuleByFilePath, System.Collections.Generic.Dictionary<string, System.Text.Encoding> destinationContentEncodingByFilePath, System.Collections.Generic.Dictionary<string, MacroExpander> macroExpanderByFilePath, System.Collections.Generic.Dictionary<string, DefineTracker> defineTrackerByFilePath, System.Collections.Generic.Dictionary<string, string> moduleContentByName)
		{
			this.SourceDir = sourceDir;
			this.DestinationDir = destinationDir;
			this.ConvertedContentByFileName = convertedContentByFileName;
			this.UseGlobalsModuleByFilePath = useGlobalsModuleByFilePath;
			this.DestinationContentEncodingByFilePath = destinationContentEncodingByFilePath;
			this.MacroExpanderByFilePath = macroExpanderByFilePath;
			this.DefineTrackerByFilePath = defineTrackerByFilePath;
			this.ModuleContentByName = moduleContentByName;
		}
	}

	/// <summary>
	/// Handles exactly two arguments after any form flag: a source folder and a destination folder,
	/// or a source file and a destination file. Any other count does nothing.
	/// </summary>
	public static void ConvertFromCommandLine(string[] args, bool showForm)
	{
		int numParams;
		if (showForm)
		{
			// When showForm is true, one extra argument is present and is not counted, so three
			// arguments still count as two parameters.
			numParams = args.Length - 1;
		}
		else
		{
			numParams = args.Length;
		}

		if (numParams == 2)
		{
			// If the first argument is not an existing file, both arguments are treated as folders
			// and the normal folder conversion runs, with the child-selection dialog skipped.
			if (!File.Exists(args[0].Trim()))
			{
				// Blank arguments stay empty rather than going through Path.GetFullPath, so
				// ConvertFolder reports the missing folder instead of throwing.
				string sourcePath = args[0].Trim().Length == 0 ? "" : Path.GetFullPath(args[0].Trim());
				string destPath = args[1].Trim().Length == 0 ? "" : Path.GetFullPath(args[1].Trim());
				Startup.MainForm.SourceFolder = sourcePath;
				Startup.MainForm.DestinationFolder = destPath;
				ConvertFolder(true);
			}
			else if (File.Exists(args[0].Trim()))
			{
				// Single-file mode: the file is loaded into the form, converted as a snippet, and
				// the form's converted code is saved to the second path.
				string fullPath = Path.GetFullPath(args[0].Trim());
				string destPath = Path.GetFullPath(args[1].Trim());
				// Lets relative #include names in the file resolve against the file's own folder.
				IncludePaths.CurrentDirectory = Path.GetDirectoryName(fullPath);
				string content;
				FileHelper.ReadFile(fullPath, out content);
				Startup.MainForm.SourceCode = content;

				SnippetConversion.ConvertFile(Path.GetFileName(fullPath), Path.GetDirectoryName(fullPath), false);
				FileHelper.SaveText(destPath, Startup.MainForm.ConvertedCode);
			}
		}
	}

	/// <summary>
	/// When alreadyConvertedChildren is true, the omit-files dialog and the final "saved" message
	/// are skipped. Every early return inside the try still re-enables the controls in the finally
	/// block.
	/// </summary>
	public static void ConvertFolder(bool alreadyConvertedChildren)
	{
		// Clears the destination display before the re-entrancy check, so a rejected second call
		// still clears it.
		Startup.MainForm.ShowDestination("");

		// A second call while a conversion runs returns at once. The flag is set inside the try so
		// that the finally block always clears it.
		if (App.IsConverting)
		{
			return;
		}

		string source = Startup.MainForm.SourceFolder;
		if (source.Length == 0)
		{
			if (Startup.IsCommandLine)
			{
				Console.WriteLine("A folder was not specified for the C++ source files.");
				return;
			}
			Startup.ShowError("Select a folder for the C++ source files.");
			Startup.MainForm.FocusSourceFolder();
			return;
		}

		if (!Directory.Exists(source))
		{
			if (Startup.IsCommandLine)
			{
				Console.WriteLine("The C++ source folder specified could not be found.  The source specified was " + source + ".");
				return;
			}
			Startup.ShowError("The C++ source folder specified could not be found.");
			Startup.MainForm.FocusSourceFolder();
			return;
		}

		string dest = Startup.MainForm.DestinationFolder;
		// Validation failures return before the try block, so App.IsConverting and the UI controls
		// are left untouched.
		if (!FileHelper.ValidateDestination(dest, source))
		{
			Startup.MainForm.FocusDestinationFolder();
			return;
		}

		if (!Startup.IsCommandLine)
		{
			// Controls are disabled before the try so that the finally block can always re-enable
			// them; command-line runs have no form controls to change.
			Startup.MainForm.ControlsEnabled = false;
		}

		if (!Startup.IsCommandLine)
		{
			BusyIndicator.Add();
		}

		try
		{
			App.IsConverting = true;

			Startup.MainForm.ShowDestination(dest);

			ConversionPaths.Destination = dest;
			ConversionPaths.Source = source;

			ConversionStatistics.Reset();

			System.Collections.Generic.List<string> allSourceFiles = new System.Collections.Generic.List<string>();

			// Each configured extension is searched for separately. A file matching two patterns
			// could be listed twice.
			string[] sourceExtensions = Options.CPlusPlusOptions.FileExtensionArray;
			for (int i = 0; i < sourceExtensions.Length; i++)
			{
				FileHelper.FindFiles(source, "*" + sourceExtensions[i], allSourceFiles);
			}

			if (allSourceFiles.Count == 0)
			{
				if (Startup.IsCommandLine)
				{
					Console.WriteLine("No C++ source files were found in the folder specified.  The source specified was " + source + ".");
					return;
				}
				Startup.ShowError("No C++ source files were found in the folder specified.");
				Startup.MainForm.FocusSourceFolder();
				return;
			}

			ConversionState.Reset();

			bool abort;
			// May replace allSourceFiles with the dialog's list, and sets abort when the user
			// cancels the dialog.
			SelectFilesToConvert(source, ref allSourceFiles, alreadyConvertedChildren, out abort);

			if (abort)
			{
				return;
			}

			Startup.MainForm.ConversionFinished = false;

			System.Collections.Generic.List<string> allDestinationFiles = new System.Collections.Generic.List<string>();
			// Lists the files already in the destination before anything is written, so
			// RemoveStaleFiles can compare against them after the final pass.
			FileHelper.CollectDestinationFiles(source, dest, source, dest, allDestinationFiles);

			IncludePaths.RootDirectory = source;

			System.Collections.Generic.List<string> headerFiles = new System.Collections.Generic.List<string>();
			// Collects, in upper case, the header base names that share a base name with the file
			// including them. For example, foo.cpp containing #include "Foo.h" adds "FOO". The
			// list is then passed to the preprocessor.
			if (Options.CPlusPlusOptions.EmbedAllHeaderFiles || Options.CPlusPlusOptions.EmbedAllNonAngleBracketHeaderFiles)
			{
				for (int i = 0; i < allSourceFiles.Count; i++)
				{
					string currentFilePath = allSourceFiles[i];
					if (PreprocessedFiles.IsPreprocessedFile(currentFilePath))
					{
						continue;
					}

					string content;
					FileHelper.ReadFile(currentFilePath, out content);

					int index = -1;
					// Each search starts one past the previous match, so every #include directive
					// in the file is visited once.
					while ((index = TextHelper.IndexOfDirective(content, "#include", index + 1, true)) > -1)
					{
						if (App.CancelRequested)
						{
							return;
						}

						int i2 = index + "#include".Length;

						string includeFile;
						char firstChar = TextHelper.NextNonWhitespaceChar(content, i2);
						if (firstChar == '<')
						{
							// In non-angle-bracket mode, system-style <...> includes are not
							// considered.
							if (Options.CPlusPlusOptions.EmbedAllNonAngleBracketHeaderFiles)
							{
								continue;
							}

							int start = content.IndexOf('<', i2);
							int end = content.IndexOf('>', start + 1);
							// A directive with no closing bracket or quote is skipped rather than
							// reading past the line.
							if (end == -1)
							{
								continue;
							}

							includeFile = content.Substring(start + 1, end - start - 1).Trim();
						}
						else if (firstChar == '"')
						{
							int start = content.IndexOf('"', i2);
							int end = content.IndexOf('"', start + 1);
							if (end == -1)
							{
								continue;
							}

							includeFile = content.Substring(start + 1, end - start - 1).Trim();
						}
						else
						{
							continue;
						}

						if (includeFile.IndexOf('.') > -1) // Don't parse macros containing file names such as #include SOURCE_FILE, which is usually used in precompiled headers
						{
							string partialFilePath, extension;
							PreprocessedFiles.SplitFileName(includeFile, out partialFilePath, out extension);
							// The current file's name without its last extension is compared to
							// the include's partial path without case sensitivity.
							string fileName = new System.IO.FileInfo(currentFilePath).Name;
							string currentFileName;
							int dotIndex = fileName.LastIndexOf('.');
							if (dotIndex > -1)
							{
								currentFileName = fileName.Substring(0, dotIndex);
								if (TextHelper.EqualsIgnoreCase(currentFileName, partialFilePath))
								{
									headerFiles.Add(partialFilePath.ToUpper());
								}
							}
						}
					}
				}
			}

			bool conversionAborted;
			System.Collections.Generic.Dictionary<string, System.Text.Encoding> destinationContentEncodingByFilePath = new System.Collections.Generic.Dictionary<string, System.Text.Encoding>();
			System.Collections.Generic.Dictionary<string, string> sourceContentByFilePath = new System.Collections.Generic.Dictionary<string, string>();
			System.Collections.Generic.Dictionary<string, bool> useGlobalsModuleByFilePath = new System.Collections.Generic.Dictionary<string, bool>();
			System.Collections.Generic.Dictionary<string, MacroExpander> macroExpanderByFilePath = new System.Collections.Generic.Dictionary<string, MacroExpander>();
			System.Collections.Generic.Dictionary<string, DefineTracker> defineTrackerByFilePath = new System.Collections.Generic.Dictionary<string, DefineTracker>();
			int totalNumberOfLines = 0;
			// First pass: preprocesses every ordinary source file and fills the encoding, content,
			// globals-flag, macro and define dictionaries.
			ConvertSourceFiles(source, allSourceFiles, false, destinationContentEncodingByFilePath, sourceContentByFilePath, useGlobalsModuleByFilePath, ref totalNumberOfLines, out conversionAborted, headerFiles, macroExpanderByFilePath, defineTrackerByFilePath);

			if (!conversionAborted)
			{
				// Second pass: handles only preprocessed files whose original source is not known,
				// reusing the same dictionaries and line count.
				ConvertSourceFiles(source, allSourceFiles, true, destinationContentEncodingByFilePath, sourceContentByFilePath, useGlobalsModuleByFilePath, ref totalNumberOfLines, out conversionAborted, headerFiles, macroExpanderByFilePath, defineTrackerByFilePath);

				if (!conversionAborted)
				{
					// handle module export/import of partitions
					System.Collections.Generic.Dictionary<string, string> moduleContentByName = new System.Collections.Generic.Dictionary<string, string>();
					System.Collections.Generic.Dictionary<string, string> newlyConvertedDestinationContentByFileName = new System.Collections.Generic.Dictionary<string, string>();

					// Finds each primary module interface ("export module Name;" with no partition
					// colon). It then appends the bodies of that module's partitions and
					// implementation units to its content, producing one merged text per module.
					foreach (string file in sourceContentByFilePath.Keys)
					{
						string content = sourceContentByFilePath[file];
						int index = TextHelper.IndexOfToken(content, "export module ", 0, false);

						if (index > -1)
						{
							int i = index + "export module ".Length;
							int endIndex = content.IndexOf(';', i);
							if (endIndex > -1)
							{
								string moduleName = content.Substring(i, endIndex - i).Trim();
								if (moduleName.IndexOf(':') <= -1 && Identifiers.IsIdentifier(moduleName))
								{
									// Normalizes "export import:" to "export import :" so that the
									// token search below also finds partitions written without a
									// space.
									content = content.Replace("export import:", "export import :");
									int partitionIndex = -1;
									// For each exported partition import "export import :part;",
									// looks for the file declaring "export module Name:part;" and
									// appends that file's text after its module declaration.
									while ((partitionIndex = TextHelper.IndexOfToken(content, "export import :", partitionIndex + 1, false)) > -1)
									{
										i = content.IndexOf(':', partitionIndex) + 1;
										endIndex = content.IndexOf(';', i);
										string partitionName = content.Substring(i, endIndex - i).Trim();
										if (Identifiers.IsIdentifier(partitionName))
										{
											foreach (string otherFile in sourceContentByFilePath.Keys)
											{
												if (otherFile != file)
												{
													// A file already merged into a module is marked
													// "ignore" and is not merged a second time.
													if (newlyConvertedDestinationContentByFileName.ContainsKey(otherFile) && newlyConvertedDestinationContentByFileName[otherFile] == "ignore")
													{
														continue;
													}

													string otherContent = sourceContentByFilePath[otherFile];
													index = TextHelper.IndexOfToken(otherContent, "export module " + moduleName + ":" + partitionName, 0, false);
													if (index > -1)
													{
														int afterIndex = index + ("export module " + moduleName + ":" + partitionName).Length;
														if (TextHelper.NextNonWhitespaceChar(otherContent, afterIndex) == ';')
														{
															// The module declaration must start its line, with
															// only whitespace before it; otherwise this file is
															// not a match.
															if (index > 0)
															{
																int lastNewline = TextHelper.LastIndexOfCode(otherContent, "\r\n", index);
																if (lastNewline == -1)
																{
																	if (otherContent.Substring(0, index).Trim().Length > 0)
																	{
																		continue;
																	}
																}
																else
																{
																	int start = lastNewline + "\r\n".Length;
																	if (otherContent.Substring(start, index - start).Trim().Length > 0)
																	{
																		continue;
																	}
																}
															}

															int endDirectiveIndex = otherContent.IndexOf(';', afterIndex);
															// Only the text after the declaration's semicolon is
															// appended, separated by a blank line.
															content = content + "\r\n\r\n" + otherContent.Substring(endDirectiveIndex + 1).TrimStart();

															if (newlyConvertedDestinationContentByFileName.ContainsKey(file))
															{
																newlyConvertedDestinationContentByFileName[file] = content;
															}
															else
															{
																newlyConvertedDestinationContentByFileName.Add(file, content);
															}

															// If the partition file already has its own merged
															// content as a primary module, it is not marked
															// "ignore", so that content is kept.
															if (newlyConvertedDestinationContentByFileName.ContainsKey(otherFile))
															{
																break;
															}

															newlyConvertedDestinationContentByFileName.Add(otherFile, "ignore");

															break;
														}
													}
												}
											}
										}
									}

									// Same merge for non-exported partition imports "import
									// :part;", matched against files declaring "module
									// Name:part;".
									content = content.Replace("import:", "import :");
									partitionIndex = -1;
									while ((partitionIndex = TextHelper.IndexOfToken(content, "import :", partitionIndex + 1, false)) > -1)
									{
										i = content.IndexOf(':', partitionIndex) + 1;
										endIndex = content.IndexOf(';', i);
										string partitionName = content.Substring(i, endIndex - i).Trim();
										if (Identifiers.IsIdentifier(partitionName))
										{
											foreach (string otherFile in sourceContentByFilePath.Keys)
											{
												if (otherFile != file)
												{
													if (newlyConvertedDestinationContentByFileName.ContainsKey(otherFile) && newlyConvertedDestinationContentByFileName[otherFile] == "ignore")
													{
														continue;
													}

													string otherContent = sourceContentByFilePath[otherFile];
													index = TextHelper.IndexOfToken(otherContent, "module " + moduleName + ":" + partitionName, 0, false);
													if (index > -1)
													{
														int afterIndex = index + ("module " + moduleName + ":" + partitionName).Length;
														if (TextHelper.NextNonWhitespaceChar(otherContent, afterIndex) == ';')
														{
															if (index > 0)
															{
																int lastNewline = TextHelper.LastIndexOfCode(otherContent, "\r\n", index);
																if (lastNewline == -1)
																{
																	if (otherContent.Substring(0, index).Trim().Length > 0)
																	{
																		continue;
																	}
																}
																else
																{
																	int start = lastNewline + "\r\n".Length;
																	if (otherContent.Substring(start, index - start).Trim().Length > 0)
																	{
																		continue;
																	}
																}
															}

															int endDirectiveIndex = otherContent.IndexOf(';', afterIndex);
															content = content + "\r\n\r\n" + otherContent.Substring(endDirectiveIndex + 1).TrimStart();

															if (newlyConvertedDestinationContentByFileName.ContainsKey(file))
															{
																newlyConvertedDestinationContentByFileName[file] = content;
															}
															else
															{
																newlyConvertedDestinationContentByFileName.Add(file, content);
															}

															if (newlyConvertedDestinationContentByFileName.ContainsKey(otherFile))
															{
																break;
															}

															newlyConvertedDestinationContentByFileName.Add(otherFile, "ignore");

															break;
														}
													}
												}
											}
										}
									}

									// Appends every implementation unit ("module Name;") of this
									// module. Unlike the partition loops there is no break, so all
									// matching files are merged.
									foreach (string otherFile in sourceContentByFilePath.Keys)
									{
										if (otherFile != file)
										{
											if (newlyConvertedDestinationContentByFileName.ContainsKey(otherFile) && newlyConvertedDestinationContentByFileName[otherFile] == "ignore")
											{
												continue;
											}

											string otherContent = sourceContentByFilePath[otherFile];
											index = TextHelper.IndexOfToken(otherContent, "module " + moduleName, 0, false);
											if (index > -1)
											{
												int afterIndex = index + ("module " + moduleName).Length;
												if (TextHelper.NextNonWhitespaceChar(otherContent, afterIndex) == ';')
												{
													if (index > 0)
													{
														int lastNewline = TextHelper.LastIndexOfCode(otherContent, "\r\n", index);
														if (lastNewline == -1)
														{
															if (otherContent.Substring(0, index).Trim().Length > 0)
															{
																continue;
															}
														}
														else
														{
															int start = lastNewline + "\r\n".Length;
															if (otherContent.Substring(start, index - start).Trim().Length > 0)
															{
																continue;
															}
														}
													}

													int endDirectiveIndex = otherContent.IndexOf(';', afterIndex);
													content = content + "\r\n\r\n" + otherContent.Substring(endDirectiveIndex + 1).TrimStart();

													if (newlyConvertedDestinationContentByFileName.ContainsKey(file))
													{
														newlyConvertedDestinationContentByFileName[file] = content;
													}
													else
													{
														newlyConvertedDestinationContentByFileName.Add(file, content);
													}

													if (!newlyConvertedDestinationContentByFileName.ContainsKey(otherFile))
													{
														newlyConvertedDestinationContentByFileName.Add(otherFile, "ignore");
													}
												}
											}
										}
									}

									string destFile = Path.GetFileName(file);
									// The merged module text is normalized once here and stored by
									// module name, so DoWork can prepend it to any file that
									// imports that module.
									content = Preprocessor.NormalizeSource(content, false, destFile);

									if (App.CancelRequested)
									{
										return;
									}

									moduleContentByName.Add(moduleName, content);
								}
							}
						}
					}

					// Applies the merges. Primary modules get their combined text and absorbed
					// files get the "ignore" value.
					foreach (string file in newlyConvertedDestinationContentByFileName.Keys)
					{
						sourceContentByFilePath[file] = newlyConvertedDestinationContentByFileName[file];
					}

					// Blocks until the second conversion pass and all extra output files are
					// finished, on the worker in the GUI or inline on the command line.
					RunFinalPass(source, dest, sourceContentByFilePath, useGlobalsModuleByFilePath, destinationContentEncodingByFilePath, macroExpanderByFilePath, defineTrackerByFilePath, moduleContentByName);
					FileHelper.RemoveStaleFiles(dest, allDestinationFiles);
				}
			}

			// Cancellation is checked once after the passes. It shows a message and skips
			// statistics, copying of non-code files and the completion message.
			if (App.CancelRequested)
			{
				Startup.ShowMessage("The conversion was cancelled.");
				return;
			}

			SnippetConversion.Cleanup();

			if (!conversionAborted)
			{
				int methods, constants, classes;
				ConversionStatistics.GetCounts(out methods, out constants, out classes);
				// Statistics are saved only when no pass aborted.
				TangibleSettings.SaveConversion(source, dest, methods, constants, classes);

				// Copies every file found that is not a selected source file, except Visual Studio
				// project, solution and user-settings files. Paths are mapped from the source root
				// to the destination root.
				if (Options.LanguageOptions.CopyNonCodeFiles)
				{
					System.Collections.Generic.List<string> allFiles = new System.Collections.Generic.List<string>();
					FileHelper.FindFiles(source, "*.*", allFiles);

					for (int i = 0; i < allFiles.Count; i++)
					{
						string currentFilePath = allFiles[i];
						if (!FileHelper.ContainsPath(allSourceFiles, currentFilePath))
						{
							System.IO.FileInfo fileInfo = new System.IO.FileInfo(currentFilePath);
							if (!TextHelper.EqualsIgnoreCase(fileInfo.Extension, ".vcxproj") && !TextHelper.EqualsIgnoreCase(fileInfo.Extension, ".sln") && !TextHelper.EqualsIgnoreCase(fileInfo.Extension, ".suo") && !TextHelper.EqualsIgnoreCase(fileInfo.Extension, ".user") && !TextHelper.EqualsIgnoreCase(fileInfo.Extension, ".filters"))
							{
								// The source-folder prefix is swapped for the destination folder,
								// ignoring case. If the destination equals the source, the path is
								// unchanged and the copy is skipped.
								string destPath = TextHelper.ReplaceText(currentFilePath, source, dest, false, true, true);
								if (!TextHelper.EqualsIgnoreCase(destPath, allFiles[i])) // don't copy a file onto itself
								{
									System.IO.FileInfo destinationFileInfo = new System.IO.FileInfo(destPath);
									// Creates the destination subfolder first, because the copy
									// does not create missing folders itself.
									destinationFileInfo.Directory.Create();
									FileHelper.CopyFile(currentFilePath, destPath);
								}
							}
						}
					}
				}
			}

			// Command-line runs print the summary and exit here, so the code after this point only
			// runs for the form.
			if (Startup.IsCommandLine)
			{
				Console.WriteLine(ConversionStatistics.Summary);
				Startup.ExitCommandLine();
			}
			else
			{
				if (!alreadyConvertedChildren)
				{
					Startup.ShowMessage("The converted source code files have been saved.");
					Startup.MainForm.OpenDestination();
				}
				Startup.MainForm.ConversionFinished = true;
				// A UI action requested during the conversion runs only after ConversionFinished
				// is set.
				if (App.HasPendingAction)
				{
					App.RunPendingAction();
				}
			}
		}
		finally
		{
			// Runs on every return path inside the try, including cancellation and "no files
			// found", so a later conversion can start.
			App.IsConverting = false;
			if (!Startup.IsCommandLine)
			{
				BusyIndicator.Remove();
			}
			if (!Startup.IsCommandLine)
			{
				Startup.MainForm.ControlsEnabled = true;
			}
		}

	}

	/// <summary>
	/// Runs one of the two preprocessing passes over the file list. Files are split between the
	/// passes so that each path is added to the dictionaries once, which Dictionary.Add requires.
	/// Files whose preprocessed text is blank keep their encoding, macro and define entries but get
	/// no content entry, so they are not written.
	/// </summary>
	private static void ConvertSourceFiles(string sourceDir, System.Collections.Generic.List<string> allSourceFiles, bool pass2, System.Collections.Generic.Dictionary<string, System.Text.Encoding> destinationContentEncodingByFilePath, System.Collections.Generic.Dictionary<string, string> sourceContentByFilePath, System.Collections.Generic.Dictionary<string, bool> useGlobalsModuleByFilePath, ref int totalNumOfLines, out bool abort, System.Collections.Generic.List<string> headerFiles, System.Collections.Generic.Dictionary<string, MacroExpander> macroExpanderByFilePath, System.Collections.Generic.Dictionary<string, DefineTracker> defineTrackerByFilePath)
	{
		abort = false;

		if (Startup.IsCommandLine)
		{
			Console.WriteLine("First pass...");
		}

		try
		{
			Startup.MainForm.ShowProgress(allSourceFiles.Count);

			for (int i = 0; i < allSourceFiles.Count; i++)
			{
				string currentFilePath = allSourceFiles[i];

				// Pass one skips preprocessed files. Pass two skips ordinary files and any
				// preprocessed file whose original source is registered, so only orphaned
				// preprocessed files are handled there.
				if (PreprocessedFiles.IsPreprocessedFile(currentFilePath))
				{
					if (!pass2)
					{
						continue;
					}

					string sourceFile;
					if (PreprocessedFiles.GetSourceFile(currentFilePath, out sourceFile) && PreprocessedFiles.IsKnownSourceFile(sourceFile))
					{
						continue;
					}
				}
				else if (pass2)
				{
					continue;
				}

				Startup.MainForm.ReportFileProgress(currentFilePath, i + 1);

				string content;
				System.Text.Encoding sourceEncoding;
				FileHelper.ReadFile(currentFilePath, out content, out sourceEncoding);

				// The source file's encoding is reused when its converted file is written; paths
				// not in this dictionary fall back to UTF-8.
				destinationContentEncodingByFilePath.Add(currentFilePath, sourceEncoding);

				System.IO.FileInfo fileInfo = new System.IO.FileInfo(currentFilePath);
				// Relative includes in this file resolve from its own folder.
				IncludePaths.CurrentDirectory = fileInfo.DirectoryName;

				string destFile = fileInfo.Name;
				bool useGlobalsModule = false;

				// For VB, the comment marker is set to the source marker while preprocessing and
				// switched back to the target marker afterwards.
				if (App.IsVB)
				{
					App.CommentMarker = App.SourceCommentMarker;
				}
				string managedLine;
				// C++/CLI in any file stops the whole conversion, with an error naming the line
				// that revealed it.
				if (Preprocessor.IsManagedCode(content, out managedLine))
				{
					Startup.ShowError(Startup.MainForm, "C++/CLI code is not handled by this converter.\r\n\r\nC++/CLI is indicated by the line: \r\n\t" + managedLine);
					abort = true;
					return;
				}
				// A new macro expander and define tracker per file are kept by path, so the main
				// pass in DoWork continues with the state the preprocessor built for that file.
				MacroExpander macroExpander = new MacroExpander();
				macroExpanderByFilePath.Add(currentFilePath, macroExpander);
				DefineTracker defineTracker = new DefineTracker();
				defineTrackerByFilePath.Add(currentFilePath, defineTracker);
				int numberOfLines;
				// useGlobalsModule is passed by reference so that the preprocessor can set it for
				// this file.
				string convertedContent = Preprocessor.Preprocess(content, out numberOfLines, false, false, destFile, sourceDir, ref useGlobalsModule, headerFiles, macroExpander, defineTracker);

				if (App.IsVB)
				{
					App.CommentMarker = App.TargetCommentMarker;
				}

				if (App.CancelRequested)
				{
					abort = true;
					return;
				}

				totalNumOfLines = totalNumOfLines + numberOfLines;

				// Whitespace-only output is dropped, so the file is skipped in the later passes
				// and gets no globals-flag entry.
				if (convertedContent.Trim().Length > 0)
				{
					sourceContentByFilePath.Add(currentFilePath, convertedContent);
					useGlobalsModuleByFilePath.Add(currentFilePath, useGlobalsModule);
				}
			}
		}
		finally
		{
			if (!Startup.IsCommandLine)
			{
				Startup.MainForm.HideProgress();
			}
		}
	}

	/// <summary>
	/// Decodes the three kinds of progress messages sent from DoWork. An int state sets the bar
	/// maximum, percentage -1 with a string state sets the caption, and anything else reports the
	/// file name at that position.
	/// </summary>
	private static void ConversionWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
	{
		// The type check comes first, because the maximum is also sent with percentage -1 and
		// would otherwise be read as a caption.
		if (e.UserState is int)
		{
			Startup.MainForm.SetProgressMaximum((int)e.UserState);
		}
		else if (e.ProgressPercentage == -1)
		{
			Startup.MainForm.SetProgressCaption((string)e.UserState);
		}
		else
		{
			Startup.MainForm.ReportFileProgress((string)e.UserState, e.ProgressPercentage);
		}
	}

	/// <summary>
	/// The second pass: for each file, prepends imported module and included-header text, scans
	/// names, runs the main and final passes and writes the result. It then writes the shared
	/// globals, define-constants and module-variable files. Cancellation is checked after each
	/// costly step and returns at once.
	/// </summary>
	private static void ConversionWorker_DoWork(object sender, DoWorkEventArgs e)
	{
		WorkerArguments args = e.Argument as WorkerArguments;

		// Opens the project session and gives preparation the complete set of converted texts
		// before any single file is processed.
		CPlusToVBConverter.ProjectSession.Begin();
		Preparation.BeginFolder(args.ConvertedContentByFileName.Values);

		System.Collections.Generic.HashSet<string> duplicatedClasses = new System.Collections.Generic.HashSet<string>();
		System.Collections.Generic.List<string> constantFiles = new System.Collections.Generic.List<string>();
		System.Collections.Generic.List<string> newFiles = new System.Collections.Generic.List<string>();
		if (!Startup.IsCommandLine)
		{
			// Sends the file count as an int state so that ProgressChanged sets the progress
			// maximum.
			conversionWorker.ReportProgress(-1, args.ConvertedContentByFileName.Count);
		}

		int threadPass = 2;
		int fileIndex = -1;
		if (Startup.IsCommandLine)
		{
			Console.WriteLine(Words.Ordinal(threadPass) + " pass...");
		}
		else
		{
			conversionWorker.ReportProgress(-1, Words.Ordinal(threadPass) + " pass:");
		}
		foreach (string file in args.ConvertedContentByFileName.Keys)
		{
			fileIndex++;
			if (!Startup.IsCommandLine)
			{
				conversionWorker.ReportProgress(fileIndex + 1, file);
			}

			ConversionState.Initialize(); // needed since this code can run on multiple threads

			string destFile = Path.GetFileName(file);
			// Each file is normalized again here, and the result is what its imports and includes
			// are matched against.
			string convertedContent = Preprocessor.NormalizeSource(args.ConvertedContentByFileName[file], false, destFile);
			if (App.CancelRequested)
			{
				return;
			}

			bool useGlobalsModule;
			if (args.UseGlobalsModuleByFilePath.ContainsKey(file))
			{
				useGlobalsModule = args.UseGlobalsModuleByFilePath[file];
			}
			else
			{
				useGlobalsModule = false;
			}

			string currentImportKeyword;
			// Java and the other target look for "@import " and the remaining targets look for
			// "import ".
			if (App.IsJava || App.IsOtherTarget)
			{
				currentImportKeyword = "@import ";
			}
			else
			{
				currentImportKeyword = "import ";
			}

			string imports = "";
			int initialIndex = -1;
			// Walks every import statement and collects the merged text of each imported module
			// that is known.
			while ((initialIndex = TextHelper.IndexOfToken(convertedContent, currentImportKeyword, initialIndex + 1, false)) > -1)
			{
				// Only imports starting their own line count, with nothing but whitespace before
				// them; other matches are passed over.
				if (initialIndex > 0)
				{
					int lastCarriageReturn = TextHelper.LastIndexOfCode(convertedContent, "\r\n", initialIndex);
					if (lastCarriageReturn == -1)
					{
						if (convertedContent.Substring(0, initialIndex).Trim().Length > 0)
						{
							continue;
						}
					}
					else
					{
						int start = lastCarriageReturn + "\r\n".Length;
						if (convertedContent.Substring(start, initialIndex - start).Trim().Length > 0)
						{
							continue;
						}
					}
				}

				int moduleNameIndex = initialIndex + currentImportKeyword.Length;
				int endIndex = convertedContent.IndexOf(';', moduleNameIndex);
				// An import without a terminating semicolon ends the scan for this file.
				if (endIndex == -1)
				{
					break;
				}
				string moduleName = convertedContent.Substring(moduleNameIndex, endIndex - moduleNameIndex).Trim();
				// Names containing "<", such as import <vector>;, are header imports and are not
				// looked up as modules.
				if (TextHelper.IndexOfToken(moduleName, "<", 0, false) == -1)
				{
					if (Identifiers.IsIdentifier(moduleName))
					{
						// Module names that no file exported are ignored.
						if (args.ModuleContentByName.ContainsKey(moduleName))
						{
							imports = imports + "\r\n" + args.ModuleContentByName[moduleName];
						}
					}
				}
			}

			// the folder's headers that the file includes, and those that they include, are scanned with it, so that their types and globals are known
			System.Collections.Generic.List<string> included = new System.Collections.Generic.List<string> { file };
			string includedHeaders = "";
			// Breadth-first walk: the list grows while it is being walked, so headers included by
			// headers are reached too. For example, a.cpp including "b.h", which includes "c.h",
			// gives [a.cpp, b.h, c.h].
			for (int i = 0; i < included.Count; i++)
			{
				foreach (System.Text.RegularExpressions.Match include in System.Text.RegularExpressions.Regex.Matches(i == 0 ? convertedContent : args.ConvertedContentByFileName[included[i]], @"^\s*#\s*include\s*""(?<file>[^""]+)""", System.Text.RegularExpressions.RegexOptions.Multiline))
				{
					foreach (string header in args.ConvertedContentByFileName.Keys)
					{
						// Headers are matched by file name alone, ignoring case and folder, so
						// every same-named file in the project is pulled in once.
						if (!included.Contains(header) && string.Equals(Path.GetFileName(header), Path.GetFileName(include.Groups["file"].Value), StringComparison.OrdinalIgnoreCase))
						{
							included.Add(header);
							includedHeaders = includedHeaders + "\r\n" + Preprocessor.NormalizeSource(args.ConvertedContentByFileName[header], false, Path.GetFileName(header));
						}
					}
				}
			}
			imports += includedHeaders;

			if (imports.Length > 0)
			{
				// The imported and included text is placed between two fixed marker lines ahead of
				// the file's own code.
				convertedContent = "Dorbevo Process Only Start\r\n" + imports + "\r\nDorbevo Process Only End\r\n" + convertedContent;
			}

			// the globals that the included headers declare (as the first pass found them) are reached through the Globals class too
			ConvertDynamicallyIncludedFiles(convertedContent, useGlobalsModule || included.Exists(path => args.UseGlobalsModuleByFilePath[path]), destFile);
			if (App.CancelRequested)
			{
				return;
			}

			MacroExpander macroExpander;
			// Picks up the expander and tracker the first pass stored for this path, or null if
			// there are none.
			if (args.MacroExpanderByFilePath.ContainsKey(file))
			{
				macroExpander = args.MacroExpanderByFilePath[file];
			}
			else
			{
				macroExpander = null;
			}
			DefineTracker defineTracker;
			if (args.DefineTrackerByFilePath.ContainsKey(file))
			{
				defineTracker = args.DefineTrackerByFilePath[file];
			}
			else
			{
				defineTracker = null;
			}

			convertedContent = Converter.MainPass(convertedContent, false, false, null, false, useGlobalsModule, destFile, duplicatedClasses, macroExpander, defineTracker);
			if (App.CancelRequested)
			{
				return;
			}

			// When globals are not gathered into one file, each file gets its own helper
			// definitions appended. The helper store is then reset so that the next file starts
			// empty.
			if (!Options.LanguageOptions.KeepGlobalsInASingleFile)
			{
				convertedContent += "\r\n\r\n" + CPlusToVBConverter.HelperCode.GetDefinitions();

				CPlusToVBConverter.HelperCode.Reset();
			}

			// Leading line breaks are trimmed so that the written file does not start with blank
			// lines.
			convertedContent = Converter.FinalPass(convertedContent, duplicatedClasses, destFile, false).TrimStart(new char[] {'\n', '\r'});

			// Files whose final output is blank are not written.
			if (convertedContent.Trim().Length > 0)
			{
				if (App.IsJava)
				{
					WriteConvertedFile(convertedContent, args.SourceDir, file, args.DestinationDir, args.DestinationContentEncodingByFilePath, newFiles, constantFiles);
				}
				else
				{
					WriteConvertedFile(convertedContent, args.SourceDir, file, args.DestinationDir, args.DestinationContentEncodingByFilePath, newFiles);
				}
			}
			if (App.CancelRequested)
			{
				return;
			}
		}
		// Empties the shared dictionary. This is the same instance as ConvertFolder's
		// sourceContentByFilePath.
		args.ConvertedContentByFileName.Clear();

		// handle ConversionGlobals
		if (Options.LanguageOptions.KeepGlobalsInASingleFile && CPlusToVBConverter.HelperCode.HasHelperCode)
		{
			// Builds one globals class per namespace that has globals, each finished by the final
			// pass, and joins them with blank lines.
			string globalsClasses = "";
			foreach (string namespaceName in CPlusToVBConverter.HelperCode.NamespacesWithGlobals)
			{
				string globalsClass = CPlusToVBConverter.HelperCode.GetHelperCode(namespaceName, false);
				globalsClass = Converter.FinalPass(globalsClass, null, "ConversionGlobals", false).TrimStart(new char[] {'\n', '\r'});

				if (globalsClasses.Length > 0)
				{
					globalsClasses += "\r\n\r\n";
				}
				globalsClasses += globalsClass;
			}

			MemberDefinitions memberDefinitions = new MemberDefinitions();
			string[] parts = TextHelper.SplitLines(globalsClasses);
			System.Text.StringBuilder withMemberDefinitions = new System.Text.StringBuilder();
			for (int i = 0; i < parts.Length; i++)
			{
				// Lines are split and trimmed of carriage returns. Each non-empty line that is not
				// a comment goes to AddMember, which may rewrite it in place before it is
				// appended.
				string member = parts[i].TrimEnd(new char[] {'\r'});

				if (member.Length > 0 && !TextHelper.StartsWithToken(member, 0, App.TargetCommentMarker, true, true, true))
				{
					memberDefinitions.AddMember(ref member);
				}

				if (i > 0)
				{
					withMemberDefinitions.Append("\r\n" + member);
				}
				else
				{
					withMemberDefinitions.Append(member);
				}
			}

			// Field declarations are inserted at the front first and the imports are inserted at
			// the front after that, so the file begins with imports, then fields, then members.
			string fieldDeclarations = memberDefinitions.GetFieldDeclarations(withMemberDefinitions);
			if (fieldDeclarations.Length > 0)
			{
				withMemberDefinitions.Insert(0, fieldDeclarations + "\r\n\r\n");
			}
			if (CPlusToVBConverter.HelperCode.Imports.Length > 0)
			{
				withMemberDefinitions.Insert(0, CPlusToVBConverter.HelperCode.Imports + "\r\n\r\n");
			}
			// Written into the destination root as ConversionGlobals plus the target extension, in
			// UTF-8.
			FileHelper.WriteFile(args.DestinationDir + Path.DirectorySeparatorChar + "ConversionGlobals" + App.TargetFileExtension, withMemberDefinitions.ToString(), System.Text.Encoding.UTF8);
		}

		// handle DefineConstants
		string constantDefinitions = CPlusToVBConverter.ConversionFooter.Code;
		// The define-constants file is written only when the collected footer code is non-empty.
		if (constantDefinitions.Length > 0)
		{
			string outputFilePath = args.DestinationDir + Path.DirectorySeparatorChar + "DefineConstants" + App.TargetFileExtension;
			constantDefinitions = Converter.FinalPass(constantDefinitions, null, "DefineConstants", false).TrimStart(new char[] {'\n', '\r'});
			// Java writes UTF-8 with the byte-order-mark choice taken from
			// FileHelper.EmitUtf8Identifier; the other targets pass Encoding.UTF8.
			if (App.IsJava)
			{
				FileHelper.WriteFile(outputFilePath, constantDefinitions, new System.Text.UTF8Encoding(FileHelper.EmitUtf8Identifier));
			}
			else
			{
				FileHelper.WriteFile(outputFilePath, constantDefinitions, System.Text.Encoding.UTF8);
			}
		}

		// handle classes with variables declared above the class
		if (!App.IsOtherTarget)
		{
			// Produces one class file for each recorded class that has variables declared above
			// the class. Java and the other target are both excluded by this check.
			foreach (string classWithVariablesAboveClass in ModuleVariables.ClassNames)
			{
				int lastDotIndex = classWithVariablesAboveClass.LastIndexOf('.');
				string className, namespaceName;
				string classContent = "";
				string classIndent = "";
				// A qualified name is split at its last dot. For example, "a.b.C" gives namespace
				// "a.b" and class "C", wrapped in a package line (Java), braces (C#) or Namespace
				// ... End Namespace (VB).
				if (lastDotIndex > -1)
				{
					className = classWithVariablesAboveClass.Substring(lastDotIndex + 1);
					namespaceName = classWithVariablesAboveClass.Substring(0, lastDotIndex);
					if (App.IsJava)
					{
						classContent = classContent + "package " + namespaceName + ";";
					}
					else if (App.IsCSharp)
					{
						classContent = classContent + "namespace " + namespaceName;
						classContent += "\r\n{";
						// Inside a namespace the class lines are indented one unit; without a
						// namespace the indent stays empty.
						classIndent = SourceLayout.IndentUnit;
					}
					else if (App.IsVB)
					{
						classContent = classContent + "Namespace " + namespaceName;
						classIndent = SourceLayout.IndentUnit;
					}
					classContent += "\r\n";
				}
				else
				{
					className = classWithVariablesAboveClass;
					namespaceName = "";
				}
				if (App.IsJava || App.IsCSharp)
				{
					classContent = classContent + "\r\n" + classIndent + "public class " + className;
					classContent = classContent + "\r\n" + classIndent + "{";
				}
				else if (App.IsVB)
				{
					classContent = classContent + "\r\n" + classIndent + "Public Class " + className;
				}

				// Adds the recorded variables between the class header and its closing line, at
				// the class indent.
				ModuleVariables.AppendVariables(ref classContent, classWithVariablesAboveClass, classIndent);

				if (App.IsJava || App.IsCSharp)
				{
					classContent = classContent + "\r\n" + classIndent + "}";
				}
				else if (App.IsVB)
				{
					classContent = classContent + "\r\n" + classIndent + "End Class";
				}
				if (namespaceName.Length > 0)
				{
					if (App.IsCSharp)
					{
						classContent += "\r\n}";
					}
					else if (App.IsVB)
					{
						classContent += "\r\nEnd Namespace";
					}
				}

				string convertedClassContent = Converter.FinalPass(classContent, duplicatedClasses, "", false).TrimStart(new char[] {'\n', '\r'});
				// A path under the source folder is built so that WriteConvertedFile can map it to
				// the destination. The ".vb" extension is then replaced by the target extension,
				// so "a.b.C" becomes a.b.C with the target extension.
				string outputFilePath = args.SourceDir + Path.DirectorySeparatorChar + classWithVariablesAboveClass + ".vb";
				WriteConvertedFile(convertedClassContent, args.SourceDir, outputFilePath, args.DestinationDir, args.DestinationContentEncodingByFilePath, newFiles);
				if (App.CancelRequested)
				{
					return;
				}
			}

			// Clears the recorded classes only after all of them are written.
			ModuleVariables.Clear();
		}

		// Closes the session opened at the start of DoWork. Cancelled runs return earlier and skip
		// this call.
		CPlusToVBConverter.ProjectSession.End(args.DestinationDir);
	}

	/// <summary>
	/// Records symbol names from the combined text (imports, included headers and the file) into
	/// the scanner's lookup scopes, one scope per call and in a fixed order. Only the members scan
	/// receives the globals flag, and field initializers are scanned only for C#.
	/// </summary>
	private static void ConvertDynamicallyIncludedFiles(string convertedContent, bool useGlobalsModule, string destFile)
	{
		// convert dynamically included files
		SymbolScanner.StoreNames(convertedContent, LookupScope.TypesAndStaticMembers, false, false, destFile);
		if (App.CancelRequested)
		{
			return;
		}
		SymbolScanner.StoreNames(convertedContent, LookupScope.BaseClasses, false, false, destFile);
		if (App.CancelRequested)
		{
			return;
		}
		SymbolScanner.StoreNames(convertedContent, LookupScope.Members, false, useGlobalsModule, destFile);
		if (App.CancelRequested)
		{
			return;
		}
		SymbolScanner.StoreNames(convertedContent, LookupScope.BaseClassMembers, false, false, destFile);
		if (App.CancelRequested)
		{
			return;
		}

		if (App.IsCSharp)
		{
			SymbolScanner.StoreNames(convertedContent, LookupScope.FieldInitializers_CPlusToCSharp, false, false, destFile);
		}
	}

	/// <summary>
	/// Hands the collected dictionaries to DoWork and waits for it. The command line calls it
	/// directly on this thread, and the GUI runs it on the shared worker.
	/// </summary>
	private static void RunFinalPass(string sourceDir, string destinationDir, System.Collections.Generic.Dictionary<string, string> convertedContentByFileName, System.Collections.Generic.Dictionary<string, bool> useGlobalsModuleByFilePath, System.Collections.Generic.Dictionary<string, System.Text.Encoding> destinationContentEncodingByFilePath, System.Collections.Generic.Dictionary<string, MacroExpander> macroExpanderByFilePath, System.Collections.Generic.Dictionary<string, DefineTracker> defineTrackerByFilePath, System.Collections.Generic.Dictionary<string, string> moduleContentByName)
	{
		try
		{
			if (!Startup.IsCommandLine)
			{
				Startup.MainForm.ShowProgress(convertedContentByFileName.Count);
			}
			WorkerArguments args = new WorkerArguments(sourceDir, destinationDir, convertedContentByFileName, useGlobalsModuleByFilePath, destinationContentEncodingByFilePath, macroExpanderByFilePath, defineTrackerByFilePath, moduleContentByName);

			if (Startup.IsCommandLine)
			{
				ConversionWorker_DoWork(null, new DoWorkEventArgs(args));
			}
			else
			{
				// The caller waits for the worker to finish. DoEvents keeps pumping messages so
				// that ProgressChanged can update the form and the window stays responsive
				// meanwhile.
				conversionWorker.RunWorkerAsync(args);
				while (conversionWorker.IsBusy)
				{
					Application.DoEvents();
				}
			}
		}
		finally
		{
			if (!Startup.IsCommandLine)
			{
				Startup.MainForm.HideProgress();
			}
		}
	}

	/// <summary>
	/// Writes one converted file under the destination root. The source encoding recorded for the
	/// path is used, or UTF-8 if none was recorded. The written path is recorded in newFiles so
	/// later outputs can avoid name collisions.
	/// </summary>
	private static void WriteConvertedFile(string convertedContent, string sourceDir, string file, string destinationDir, System.Collections.Generic.Dictionary<string, System.Text.Encoding> destinationContentEncodingByFilePath, System.Collections.Generic.List<string> newFiles, System.Collections.Generic.List<string> additionalFiles = null)
	{
		System.Text.Encoding destFileEncoding;
		if (destinationContentEncodingByFilePath.ContainsKey(file))
		{
			destFileEncoding = destinationContentEncodingByFilePath[file];
		}
		else
		{
			destFileEncoding = System.Text.Encoding.UTF8;
		}

		// Swaps the source-folder prefix for the destination folder, ignoring case.
		string destPath = TextHelper.ReplaceText(file, sourceDir, destinationDir, false, true, true);

		// Replaces or extends the extension. The result must be added to newFiles after this call
		// so that later collisions are detected.
		GetUniqueDestinationPath(ref destPath, newFiles);

		//output the file
		newFiles.Add(destPath);
		FileHelper.WriteFile(destPath, convertedContent, destFileEncoding);
	}

	/// <summary>
	/// Removes each omitted path from the list, compared by exact, case-sensitive string equality.
	/// Only the first occurrence of a duplicate path is removed.
	/// </summary>
	public static void RemoveOmittedFiles(System.Collections.Generic.List<string> filesToConvert, System.Collections.Generic.List<string> filesToOmit)
	{
		foreach (string omittedFile in filesToOmit)
		{
			if (filesToConvert.Contains(omittedFile))
			{
				filesToConvert.Remove(omittedFile);
			}
		}
	}

	private static void SelectFilesToConvert(string sourceDir, ref System.Collections.Generic.List<string> allSourceFiles, bool alreadyConvertedChildren, out bool abort)
	{
		abort = false;
		// Omissions saved for this folder are applied before the dialog, so the dialog opens with
		// them already excluded.
		System.Collections.Generic.List<string> filesToOmit = TangibleSettings.GetOmittedFiles(sourceDir);
		RemoveOmittedFiles(allSourceFiles, filesToOmit);
		if (!Startup.IsCommandLine && !alreadyConvertedChildren)
		{
			// The dialog is shown only in the GUI and only when children are not already
			// converted; it can replace both the file list and the omit list.
			using (OmitFilesForm omit = new OmitFilesForm(sourceDir, allSourceFiles, filesToOmit))
			{
				omit.ShowDialog(Startup.MainForm);
				if (omit.Accepted)
				{
					allSourceFiles = omit.FilesToConvert;
					filesToOmit = omit.FilesToOmit;
				}
				// The omit list is saved even when the dialog is cancelled. In that case the list
				// loaded from settings is saved back.
				TangibleSettings.SetOmittedFiles(sourceDir, filesToOmit);
				// Cancelling the dialog aborts the whole conversion.
				if (!omit.Accepted)
				{
					abort = true;
					return;
				}
			}
		}

		// the following is needed to correctly report progress on conversions 
		// because the list of files might have been changed
		foreach (string key in filesToOmit)
		{
			// Only omitted preprocessed files are registered, by their bare file name after the
			// last directory separator.
			if (PreprocessedFiles.IsPreprocessedFile(key))
			{
				int lastIndexOfDirectorySeparatorChar = key.LastIndexOf(Path.DirectorySeparatorChar);
				if (lastIndexOfDirectorySeparatorChar > -1)
				{
					PreprocessedFiles.RegisterOmittedFile(key.Substring(lastIndexOfDirectorySeparatorChar + 1).Trim());
				}
			}
		}
	}

	/// <summary>
	/// Gives the destination path the target extension. If the path is newFiles already, the target
	/// extension is appended instead, keeping the old one. For example, with target ".cs", "a.cpp"
	/// becomes "a.cs", then "a.h" becomes "a.h.cs".
	/// </summary>
	private static void GetUniqueDestinationPath(ref string destFilePath, System.Collections.Generic.List<string> newFiles)
	{
		int lastIndexOfDot = destFilePath.LastIndexOf('.');
		if (lastIndexOfDot > -1)
		{
			// Everything after the last dot in the whole path is treated as the extension and
			// replaced. A path with no dot is left unchanged.
			string otherDestFilePath = destFilePath.Substring(0, lastIndexOfDot) + App.TargetFileExtension;
			if (newFiles.Contains(otherDestFilePath))
			{
				destFilePath = destFilePath + App.TargetFileExtension;
			}
			else
			{
				destFilePath = otherDestFilePath;
			}
		}
	}
}
