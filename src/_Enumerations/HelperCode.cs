/*
 * Names helper-code kinds such as array, string, vector, random-number and console-input helpers.
 */
namespace CPlusToVBConverter;
internal enum HelperCode
{
	None, ArrayHelper, StringFunctionsHelper, VectorHelper, RandomNumbersHelper, ConsoleInput, OtherHelper,
}
