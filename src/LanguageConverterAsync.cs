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
			worker.RunWorkerCompleted += (sender, e) => workerError = e.Error;
		}

		private class ConversionArguments
		{
			public string Source { get; private set; } = "";
			public bool FullConversion { get; private set; }
			public string TargetLanguage { get; private set; }
			public string DefaultConversionControlConstant { get; private set; }
			public string ConvertedSource { get; private set; } = "";
			public bool PreserveComments { get; private set; }
			public MacroExpander TopOfFileDefines { get; private set; }
			public DefineTracker Context { get; private set; }

			// Constructor.
			public ConversionArguments(string source,
				bool fullConversion, string targetLanguage,
				string defaultConversionControlConstant, bool preserveComments,
				MacroExpander topOfFileDefines, DefineTracker context)
			{
				this.Source = source;
				this.FullConversion = fullConversion;
				this.TargetLanguage = targetLanguage;
				this.DefaultConversionControlConstant = defaultConversionControlConstant;
				this.PreserveComments = preserveComments;
				this.TopOfFileDefines = topOfFileDefines;
				this.Context = context;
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
			if (args.Source.Length > 0)
			{
				string source;

				source = Preprocessor.NormalizeSource(args.Source, true, args.TargetLanguage);
				if (App.CancelRequested)
				{
					return;
				}

				bool isDotNet = SymbolScanner.IsDotNet(source);

				SymbolScanner.StoreNames(source, LookupScope.TypesAndStaticMembers, isDotNet, false, args.TargetLanguage);
				if (App.CancelRequested)
				{
					return;
				}

				SymbolScanner.StoreNames(source, LookupScope.BaseClasses, isDotNet, false, args.TargetLanguage);
				if (App.CancelRequested)
				{
					return;
				}

				SymbolScanner.StoreNames(source, LookupScope.Members, isDotNet, args.PreserveComments, args.TargetLanguage);
				if (App.CancelRequested)
				{
					return;
				}

				// Store exact names of base members.
				SymbolScanner.StoreNames(source, LookupScope.BaseClassMembers, isDotNet, false, args.TargetLanguage);
				if (App.CancelRequested)
				{
					return;
				}

				HashSet<string> postProcessingKeywords = new HashSet<string>();

				source = Converter.MainPass(source, false, false, null, isDotNet, args.PreserveComments, args.TargetLanguage, postProcessingKeywords, args.TopOfFileDefines, args.Context);
				if (App.CancelRequested)
				{
					return;
				}

				if (HelperCode.HasHelperCode)
				{
					string backToBackCode = "";
					foreach (string key in HelperCode.HelperNames)
					{
						if (backToBackCode.Length > 0)
						{
							backToBackCode += "\r\n\r\n";
						}
						backToBackCode += HelperCode.GetHelperCode(key, false);
					}

					source += "\r\n" + "\r\n" + backToBackCode;

				}

				source += ConversionFooter.Code;

				string target = Converter.FinalPass(source, postProcessingKeywords, args.TargetLanguage, args.FullConversion);
				if (App.CancelRequested)
				{
					return;
				}

				OutputFormatter.Format(ref target);

				args.SetConvertedSource(target);
			}
		}

		public static string Convert(string source, bool fullConversion, string targetLanguage, string defaultConversionControlConstant)
		{
			App.IsConverting = true;
			try
			{
				bool preserveComments = false;

				App.CurrentPhase = App.PreprocessingPhase;
				MacroExpander topOfFileDefines = new MacroExpander();
				DefineTracker context = new DefineTracker();
				string preprocessedSource = Preprocessor.Preprocess(source, out _, true, fullConversion, targetLanguage, defaultConversionControlConstant, ref preserveComments, null, topOfFileDefines, context);
				App.CurrentPhase = App.ConversionPhase;
				if(App.CancelRequested)
				{
					return "";
				}
				ConversionArguments args = new ConversionArguments(preprocessedSource, fullConversion, targetLanguage, defaultConversionControlConstant, preserveComments, topOfFileDefines, context);
				if (Startup.IsCommandLine)
				{
					Worker_DoWork(null, new DoWorkEventArgs(args));
				}
				else
				{
					worker.RunWorkerAsync(args);

					while (worker.IsBusy)
					{
						Application.DoEvents();
					}
					if (workerError != null)
					{
						System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(workerError).Throw();
					}
				}
				return args.ConvertedSource;
			}
			finally
			{
				App.IsConverting = false;
			}
		}
	}
}
