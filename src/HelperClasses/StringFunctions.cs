/*
 * Holds the VB source of a module that reproduces several C string routines on immutable .NET
 * strings. StrChr, StrRChr and StrStr locate the first character, last character or first
 * substring match with IndexOf or LastIndexOf, then return the text from there to the end, or
 * Nothing when there is no match, in place of C's pointer into the buffer. StrTok keeps the string
 * and a scan position in two module-level fields. Passing a string starts a new tokenization,
 * passing Nothing continues the current one or returns Nothing if no string was ever given, and
 * the delimiters may change between calls. Because that state is shared, starting a second
 * tokenization abandons the first.
 */
using System;

internal static partial class HelperClasses
{
	/// <summary>
	/// Names the emitted module and is spliced into its Friend Module declaration.
	/// </summary>
	public static string StringFunctionsClassName =>
	    "StringFunctions";
	/// <summary>
	/// ChangeCharacter builds a new string around the index. For "cat", index 1 and 'u' it joins
	/// "c", "u" and "t"; index 0 or the last index puts an empty piece on that side. IsXDigit
	/// accepts whatever Char.IsDigit accepts, plus A to F in either case. Each StrTok call starts
	/// one past activePosition, which is why a new string resets it to -1. With delimiter "," and
	/// ",,a,b", the first call skips to 'a' and returns "a", leaving activePosition on the
	/// following comma. The second call returns "b", and the third returns Nothing because
	/// activePosition equals the length.
	/// </summary>
	public static string StringFunctionsClassText =>
	    "' ----------------------------------------------------------------------------------------\r" +
	    "' Copyright © " + CopyrightInfo.CopyrightYearRange(App.ProductName) + " LorriVik, Inc.\r" +
	    "' This module can be used by anyone provided that the copyright notice remains intact.\r" +
	    "'\r" +
	    "' This module provides the ability to replicate various classic C string functions\r" +
	    "' which don't have exact equivalents in the .NET Framework.\r" +
	    "' ----------------------------------------------------------------------------------------\r" +
	    "Friend Module " + StringFunctionsClassName + "\r" +
	    "\t' ------------------------------------------------------------------------------------\r" +
	    "\t' This method allows replacing a single character in a string, to help convert\r" +
	    "\t' C++ code where a single character in a character array is replaced.\r" +
	    "\t' ------------------------------------------------------------------------------------\r" +
	    "\tPublic Function ChangeCharacter(ByVal sourceString As String, ByVal charIndex As Integer, ByVal newChar As Char) As String\r" +
	    "\t\tReturn If(charIndex > 0, sourceString.Substring(0, charIndex), \"\") &\r" +
	    "\t\t\tnewChar.ToString() & If(charIndex < sourceString.Length - 1, sourceString.Substring(charIndex + 1), \"\")\r" +
	    "\tEnd Function\r" +
	    "\r" +
	    "\t' ------------------------------------------------------------------------------------\r" +
	    "\t' This method replicates the classic C string function 'isxdigit' (and 'iswxdigit').\r" +
	    "\t' ------------------------------------------------------------------------------------\r" +
	    "\tPublic Function IsXDigit(ByVal character As Char) As Boolean\r" +
	    "\t\tIf Char.IsDigit(character) Then\r" +
	    "\t\t\tReturn True\r" +
	    "\t\tElseIf \"ABCDEFabcdef\".IndexOf(character) > -1 Then\r" +
	    "\t\t\tReturn True\r" +
	    "\t\tElse\r" +
	    "\t\t\tReturn False\r" +
	    "\t\tEnd If\r" +
	    "\tEnd Function\r" +
	    "\r" +
	    "\t' ------------------------------------------------------------------------------------\r" +
	    "\t' This method replicates the classic C string function 'strchr' (and 'wcschr').\r" +
	    "\t' ------------------------------------------------------------------------------------\r" +
	    "\tPublic Function StrChr(ByVal stringToSearch As String, ByVal charToFind As Char) As String\r" +
	    "\t\tDim index As Integer = stringToSearch.IndexOf(charToFind)\r" +
	    "\t\tIf index > -1 Then\r" +
	    "\t\t\tReturn stringToSearch.Substring(index)\r" +
	    "\t\tElse\r" +
	    "\t\t\tReturn Nothing\r" +
	    "\t\tEnd If\r" +
	    "\tEnd Function\r" +
	    "\r" +
	    "\t' ------------------------------------------------------------------------------------\r" +
	    "\t' This method replicates the classic C string function 'strrchr' (and 'wcsrchr').\r" +
	    "\t' ------------------------------------------------------------------------------------\r" +
	    "\tPublic Function StrRChr(ByVal stringToSearch As String, ByVal charToFind As Char) As String\r" +
	    "\t\tDim index As Integer = stringToSearch.LastIndexOf(charToFind)\r" +
	    "\t\tIf index > -1 Then\r" +
	    "\t\t\tReturn stringToSearch.Substring(index)\r" +
	    "\t\tElse\r" +
	    "\t\t\tReturn Nothing\r" +
	    "\t\tEnd If\r" +
	    "\tEnd Function\r" +
	    "\r" +
	    "\t' ------------------------------------------------------------------------------------\r" +
	    "\t' This method replicates the classic C string function 'strstr' (and 'wcsstr').\r" +
	    "\t' ------------------------------------------------------------------------------------\r" +
	    "\tPublic Function StrStr(ByVal stringToSearch As String, ByVal stringToFind As String) As String\r" +
	    "\t\tDim index As Integer = stringToSearch.IndexOf(stringToFind)\r" +
	    "\t\tIf index > -1 Then\r" +
	    "\t\t\tReturn stringToSearch.Substring(index)\r" +
	    "\t\tElse\r" +
	    "\t\t\tReturn Nothing\r" +
	    "\t\tEnd If\r" +
	    "\tEnd Function\r" +
	    "\r" +
	    "\t' ------------------------------------------------------------------------------------\r" +
	    "\t' This method replicates the classic C string function 'strtok' (and 'wcstok').\r" +
	    "\t' Note that the .NET string 'Split' method cannot be used to replicate 'strtok' since\r" +
	    "\t' it doesn't allow changing the delimiters between each token retrieval.\r" +
	    "\t' ------------------------------------------------------------------------------------\r" +
	    "\tPrivate activeString As String\r" +
	    "\tPrivate activePosition As Integer\r" +
	    "\tPublic Function StrTok(ByVal stringToTokenize As String, ByVal delimiters As String) As String\r" +
	    "\t\tIf Not stringToTokenize Is Nothing Then\r" +
	    "\t\t\tactiveString = stringToTokenize\r" +
	    "\t\t\tactivePosition = -1\r" +
	    "\t\tEnd If\r" +
	    "\r" +
	    "\t\t' the stringToTokenize was never set:\r" +
	    "\t\tIf activeString Is Nothing Then\r" +
	    "\t\t\tReturn Nothing\r" +
	    "\t\tEnd If\r" +
	    "\r" +
	    "\t\t' all tokens have already been extracted:\r" +
	    "\t\tIf activePosition = activeString.Length Then\r" +
	    "\t\t\tReturn Nothing\r" +
	    "\t\tEnd If\r" +
	    "\r" +
	    "\t\t' bypass delimiters:\r" +
	    "\t\tactivePosition += 1\r" +
	    "\t\tDo While activePosition < activeString.Length AndAlso delimiters.IndexOf(activeString(activePosition)) > -1\r" +
	    "\t\t\tactivePosition += 1\r" +
	    "\t\tLoop\r" +
	    "\r" +
	    "\t\t' only delimiters were left, so return null:\r" +
	    "\t\tIf activePosition = activeString.Length Then\r" +
	    "\t\t\tReturn Nothing\r" +
	    "\t\tEnd If\r" +
	    "\r" +
	    "\t\t' get starting position of string to return:\r" +
	    "\t\tDim startingPosition As Integer = activePosition\r" +
	    "\r" +
	    "\t\t' read until next delimiter:\r" +
	    "\t\tDo\r" +
	    "\t\t\tactivePosition += 1\r" +
	    "\t\tLoop While activePosition < activeString.Length AndAlso delimiters.IndexOf(activeString.Chars(activePosition)) = -1\r" +
	    "\r" +
	    "\t\tReturn activeString.Substring(startingPosition, activePosition - startingPosition)\r" +
	    "\tEnd Function\r" +
	    "End Module";
}
