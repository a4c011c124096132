using System.Collections.Generic;

namespace CPlusToVBConverter
{
	internal static class SampleLoader
	{
		public static void LoadSample(bool loadSourceFromSample, string sampleName)
		{
			if (App.IsConverting)
			{
				return;
			}

			string source;
			string target;
			Samples.GetSourceAndTarget(sampleName, out source, out target);

			ConverterState.Reset();
			App.IsLoadingSample = true;
			try
			{
				string sampleTarget = LanguageConverterAsync.Convert(source, true, "", "");

				if (loadSourceFromSample)
				{
					ConverterHost.MainForm.SampleSource = source;
					ConverterHost.MainForm.SetTargetText(sampleTarget);
				}
			}
			finally
			{
				App.IsLoadingSample = false;
			}
		}

		public static void AddSamples()
		{
			ConverterHost.MainForm.AddSampleMenuItem("Arrays", Sample.Arrays.ToString());
			ConverterHost.MainForm.AddSampleMenuItem("Collections", Sample.Collections.ToString());
			ConverterHost.MainForm.AddSampleSubmenu("Conditional Constructs", new Dictionary<string, string>
			{
				{ "Conditional Operator", Sample.ConditionalOperator.ToString() },
				{ "Switch", Sample.Switch.ToString() },
			});
			ConverterHost.MainForm.AddSampleMenuItem("Default Parameter Values", Sample.DefaultParameterValues.ToString());
			ConverterHost.MainForm.AddSampleMenuItem("Defines", Sample.DefinesSample.ToString());
			ConverterHost.MainForm.AddSampleMenuItem("Indexers", Sample.Indexers.ToString());
			ConverterHost.MainForm.AddSampleMenuItem("Inheritance", Sample.Inheritance.ToString());
			ConverterHost.MainForm.AddSampleSubmenu("Loops", new Dictionary<string, string>
			{
				{ "For Loops", Sample.ForLoops.ToString() },
				{ "While Loops", Sample.WhileLoops.ToString() },
			});
			ConverterHost.MainForm.AddSampleSubmenu("Methods", new Dictionary<string, string>
			{
				{ "Abstract Methods", Sample.AbstractMethods.ToString() },
				{ "Constructors && Destructors", Sample.ConstructorsAndDestructors.ToString() },
				{ "Declspec Properties", Sample.DeclspecProperties.ToString() },
				{ "Variable Number of Parameters", Sample.VariableParams.ToString() },
			});
			ConverterHost.MainForm.AddSampleMenuItem("Modern C++", Sample.ModernCPlus.ToString());
			ConverterHost.MainForm.AddSampleMenuItem("Operators", Sample.Operators.ToString());
			ConverterHost.MainForm.AddSampleMenuItem("TypeDef", Sample.TypeDefSamples.ToString());
		}
	}
}
