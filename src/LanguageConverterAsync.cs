/*
 * Converts C++ source text to VB by preprocessing it on the calling thread and then running the
 * symbol scans and conversion passes inside `Worker_DoWork`. `Convert` packs the preprocessed text
 * and the preprocessor's macro and define state into `ConversionArguments`. It then runs the
 * handler either directly, from the command line, or on the shared `BackgroundWorker`, waiting for
 * it while pumping UI messages. The result comes back through the arguments object. Any error the
 * worker raised comes back through the static `workerError` field.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace CPlusToVBConverter
{
	internal class LanguageConverterAsync
	{
		// Create a BackgroundWorker to run asynchronously.
		private static readonly BackgroundWorker worker;

		// The exception that stopped the last conversion on the worker, for Convert to throw again.
		private static System.Exception workerError;

		static LanguageConverterAsync()
		{
			worker = new BackgroundWorker();
			worker.WorkerReportsProgress = true;
			worker.WorkerSupportsCancellation = true;
			worker.DoWork += Worker_DoWork;
			// `e.Error` is null after a run that did not throw, so an earlier failure does not
			// carry over into the next `Convert`.
			worker.RunWorkerCompleted += (sender, e) => workerError = e.Error;
		}

		/// <summary>
		/// Holds the worker's inputs plus the result slot that `Worker_DoWork` writes and `Convert`
		/// reads once the worker has finished.
		/// </summary>
		private class ConversionArguments
		{
			public string Source { get; private set; } = "";
			public bool FullConversion { get; private set; }
			public string FileName { get; private set; }
			public string Folder { get; private set; }
			public string ConvertedSource { get; private set; } = "";
			public bool UseGlobalsModule { get; private set; }
			public MacroExpander MacroExpander { get; private set; }
			public DefineTracker DefineTracker { get; private set; }

			// Constructor.
			public ConversionArguments(string source,
				bool fullConversion, string fileName,
				string folder, bool useGlobalsModule,
				MacroExpander macroExpander, DefineTracker defineTracker)
			{
				this.Source = source;
				this.FullConversion = fullConversion;
				this.FileName = fileName;
				this.Folder = folder;
				this.UseGlobalsModule = useGlobalsModule;
				this.MacroExpander = macroExpander;
				this.DefineTracker = defineTracker;
			}

			public void SetConvertedSource(string convertedSource)
			{
				this.ConvertedSource = convertedSource;
			}
		}

		// This event handler is where the actual, potentially time-consuming work is done.
		private static void Worker_DoWork(object sender, DoWorkEventArgs e)
		{
			ConversionArguments args = e.Argument as ConversionArguments;
			// An empty source skips every pass, leaving `ConvertedSource` as "".
			if (args.Source.Length > 0)
			{
				string source;

				source = Preprocessor.NormalizeSource(args.Source, true, args.FileName);
				// Each cancellation check returns without storing a result, so `Convert` then
				// returns "".
				if (App.CancelRequested)
				{
					return;
				}

				// Computed once and passed to all four name scans and to `MainPass`.
				bool statementsOnly = SymbolScanner.IsStatementsOnly(source);

				// Name scans run in a fixed order: types and static members, base classes, members
				// (the only one told about the globals module), then base class members.
				SymbolScanner.StoreNames(source, LookupScope.TypesAndStaticMembers, statementsOnly, false, args.FileName);
				if (App.CancelRequested)
				{
					return;
				}

				SymbolScanner.StoreNames(source, LookupScope.BaseClasses, statementsOnly, false, args.FileName);
				if (App.CancelRequested)
				{
					return;
				}

				SymbolScanner.StoreNames(source, LookupScope.Members, statementsOnly, args.UseGlobalsModule, args.FileName);
				if (App.CancelRequested)
				{
					return;
				}

				// Store exact names of base members.
				SymbolScanner.StoreNames(source, LookupScope.BaseClassMembers, statementsOnly, false, args.FileName);
				if (App.CancelRequested)
				{
					return;
				}

				// The same set goes to both `MainPass` and `FinalPass`.
				HashSet<string> duplicatedClasses = new HashSet<string>();

				source = Converter.MainPass(source, false, false, null, statementsOnly, args.UseGlobalsModule, args.FileName, duplicatedClasses, args.MacroExpander, args.DefineTracker);
				if (App.CancelRequested)
				{
					return;
				}

				if (HelperCode.HasHelperCode)
				{
					// With two namespaces holding globals, A and B, this builds A's helper code, a
					// blank line, then B's.
					string globalsClasses = "";
					foreach (string namespaceName in HelperCode.NamespacesWithGlobals)
					{
						if (globalsClasses.Length > 0)
						{
							globalsClasses += "\r\n\r\n";
						}
						globalsClasses += HelperCode.GetHelperCode(namespaceName, false);
					}

					source += "\r\n" + "\r\n" + globalsClasses;

				}

				// The footer goes after any helper code and before `FinalPass`.
				source += ConversionFooter.Code;

				string target = Converter.FinalPass(source, duplicatedClasses, args.FileName, args.FullConversion);
				if (App.CancelRequested)
				{
					return;
				}

				OutputFormatter.Format(ref target);

				args.SetConvertedSource(target);
			}
		}

		public static string Convert(string source, bool fullConversion, string fileName, string folder)
		{
			App.IsConverting = true;
			try
			{
				bool useGlobalsModule = false;

				App.CurrentPhase = App.PreprocessingPhase;
				MacroExpander macroExpander = new MacroExpander();
				DefineTracker defineTracker = new DefineTracker();
				// Preprocessing can switch `useGlobalsModule` on through the `ref` argument.
				string preprocessedSource = Preprocessor.Preprocess(source, out _, true, fullConversion, fileName, folder, ref useGlobalsModule, null, macroExpander, defineTracker);
				App.CurrentPhase = App.ConversionPhase;
				if(App.CancelRequested)
				{
					return "";
				}
				ConversionArguments args = new ConversionArguments(preprocessedSource, fullConversion, fileName, folder, useGlobalsModule, macroExpander, defineTracker);
				if (Startup.IsCommandLine)
				{
					// Runs synchronously, so exceptions propagate straight to the caller.
					Worker_DoWork(null, new DoWorkEventArgs(args));
				}
				else
				{
					worker.RunWorkerAsync(args);

					// `DoEvents` keeps the form responsive but lets UI events run while the
					// conversion is still in progress.
					while (worker.IsBusy)
					{
						Application.DoEvents();
					}
					if (workerError != null)
					{
						// Rethrows the worker's exception with its original stack trace.
						System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(workerError).Throw();
					}
				}
				return args.ConvertedSource;
			}
			finally
			{
				// Cleared even after cancellation or an exception.
				App.IsConverting = false;
			}
		}
	}
}
