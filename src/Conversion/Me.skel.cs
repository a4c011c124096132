// SKELETON (not to be committed as is): signatures from the call sites; bodies are placeholders to be replaced.
using System;
using System.Collections.Generic;
using System.Text;
using CPlusPlusToVBConverter.NET;
using ConverterInfo = Converter.ConverterInfo;

internal static class ConversionState
{
	public static void Reset() {  } // SKELETON
	public static void Initialize() {  } // SKELETON
}
