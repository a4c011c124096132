using System;
using System.Collections.Generic;

/// <summary>
/// Layout of the converted code.
/// </summary>
internal static partial class SourceLayout
{
	/// <summary>
	/// One level of indentation.
	/// </summary>
	public const string IndentUnit = "\t";

	/// <summary>
	/// The name prefix of the flags that the conversion of loops declares.
	/// </summary>
	public const string TempFlagPrefix = "ConverterTempFlag";

}
