/*
 * Loads a named sample by converting its C++ source and showing the result, and optionally the
 * source, on the main form. `AddSamples` registers each sample under the name of a `Sample` enum
 * member. `GetSourceAndTarget` parses that name back, and an unknown name yields an empty source.
 */
using System.Collections.Generic;

namespace CPlusToVBConverter
{
	internal static class SampleLoader
	{
		public static void LoadSample(bool loadSourceFromSample, string sampleName)
		{
			// `Convert` pumps UI messages while it waits, so a menu click can arrive
			// mid-conversion; this guard drops it.
			if (App.IsConverting)
			{
				return;
			}

			string source;
			string target;
			Samples.GetSourceAndTarget(sampleName, out source, out target);

			// Reset before the conversion so the sample starts without state left by earlier
			// conversions.
			ConversionState.Reset();
			App.IsLoadingSample = true;
			try
			{
				// Runs a full conversion with no file name or folder.
				string sampleTarget = LanguageConverterAsync.Convert(source, true, "", "");

				if (loadSourceFromSample)
				{
					Startup.MainForm.SourceCode = source;
				}
				Startup.MainForm.ConvertedCode = sampleTarget;
			}
			finally
			{
				// Cleared even if the conversion throws.
				App.IsLoadingSample = false;
			}
		}

		public static void AddSamples()
		{
			Startup.MainForm.AddSampleMenuItem("Arrays", Sample.Arrays.ToString());
			Startup.MainForm.AddSampleMenuItem("Collections", Sample.Collections.ToString());
			Startup.MainForm.AddSampleSubmenu("Conditional Constructs", new Dictionary<string, string>
			{
				{ "Conditional Operator", Sample.ConditionalOperator.ToString() },
				{ "Switch", Sample.Switch.ToString() },
			});
			Startup.MainForm.AddSampleMenuItem("Default Parameter Values", Sample.DefaultParameterValues.ToString());
			Startup.MainForm.AddSampleMenuItem("Defines", Sample.DefinesSample.ToString());
			Startup.MainForm.AddSampleMenuItem("Indexers", Sample.Indexers.ToString());
			Startup.MainForm.AddSampleMenuItem("Inheritance", Sample.Inheritance.ToString());
			Startup.MainForm.AddSampleSubmenu("Loops", new Dictionary<string, string>
			{
				{ "For Loops", Sample.ForLoops.ToString() },
				{ "While Loops", Sample.WhileLoops.ToString() },
			});
			Startup.MainForm.AddSampleSubmenu("Methods", new Dictionary<string, string>
			{
				{ "Abstract Methods", Sample.AbstractMethods.ToString() },
				{ "Constructors && Destructors", Sample.ConstructorsAndDestructors.ToString() },
				{ "Declspec Properties", Sample.DeclspecProperties.ToString() },
				{ "Variable Number of Parameters", Sample.VariableParams.ToString() },
			});
			Startup.MainForm.AddSampleMenuItem("Modern C++", Sample.ModernCPlus.ToString());
			Startup.MainForm.AddSampleMenuItem("Operators", Sample.Operators.ToString());
			Startup.MainForm.AddSampleMenuItem("TypeDef", Sample.TypeDefSamples.ToString());
		}
	}
}
