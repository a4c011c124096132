/*
 * Kinds of helper class, for arrays, strings, vectors, random numbers and console use.
 */
using System.Windows.Forms;

internal enum HelperClassType
{
   None,
	ArrayHelper,
	StringFunctionsHelper,
	VectorHelper,
	RandomNumbersHelper,
	ConsoleInput,
	ConsoleMethods
}
