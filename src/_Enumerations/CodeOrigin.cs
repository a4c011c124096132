/*
 * Marks whether code is the original input or the converted output.
 */
using System.Windows.Forms;

internal enum CodeOrigin
{
	OriginalCode,
	ConvertedCode
}
