using System;

internal static partial class HelperClasses
{
	public static string StringFunctionsClassName =>
	    "StringFunctions";
	public static string StringFunctionsClassText =>
	    "' ----------------------------------------------------------------------------------------\r\n" +
	    "' Copyright © " + CopyrightInfo.CopyrightYearRange(App.ProductName) + " LorriVik, Inc.\r\n" +
	    "' This module can be used by anyone provided that the copyright notice remains intact.\r\n" +
	    "'\r\n" +
	    "' This module provides the ability to replicate various classic C string functions\r\n" +
	    "' which don't have exact equivalents in the .NET Framework.\r\n" +
	    "' ----------------------------------------------------------------------------------------\r\n" +
	    "Friend Module " + StringFunctionsClassName + "\r\n" +
	    "\t' ------------------------------------------------------------------------------------\r\n" +
	    "\t' This method allows replacing a single character in a string, to help convert\r\n" +
	    "\t' C++ code where a single character in a character array is replaced.\r\n" +
	    "\t' ------------------------------------------------------------------------------------\r\n" +
	    "\tPublic Function ChangeCharacter(ByVal sourceString As String, ByVal charIndex As Integer, ByVal newChar As Char) As String\r\n" +
	    "\t\tReturn If(charIndex > 0, sourceString.Substring(0, charIndex), \"\")\r\n" +
	    "\t\t\t& newChar.ToString() & If(charIndex < sourceString.Length - 1, sourceString.Substring(charIndex + 1), \"\")\r\n" +
	    "\tEnd Function\r\n" +
	    "\r\n" +
	    "\t' ------------------------------------------------------------------------------------\r\n" +
	    "\t' This method replicates the classic C string function 'isxdigit' (and 'iswxdigit').\r\n" +
	    "\t' ------------------------------------------------------------------------------------\r\n" +
	    "\tPublic Function IsXDigit(ByVal character As Char) As Boolean\r\n" +
	    "\t\tIf Char.IsDigit(character) Then\r\n" +
	    "\t\t\tReturn True\r\n" +
	    "\t\tElseIf \"ABCDEFabcdef\".IndexOf(character) > -1 Then\r\n" +
	    "\t\t\tReturn True\r\n" +
	    "\t\tElse\r\n" +
	    "\t\t\tReturn False\r\n" +
	    "\t\tEnd If\r\n" +
	    "\tEnd Function\r\n" +
	    "\r\n" +
	    "\t' ------------------------------------------------------------------------------------\r\n" +
	    "\t' This method replicates the classic C string function 'strchr' (and 'wcschr').\r\n" +
	    "\t' ------------------------------------------------------------------------------------\r\n" +
	    "\tPublic Function StrChr(ByVal stringToSearch As String, ByVal charToFind As Char) As String\r\n" +
	    "\t\tDim index As Integer = stringToSearch.IndexOf(charToFind)\r\n" +
	    "\t\tIf index > -1 Then\r\n" +
	    "\t\t\tReturn stringToSearch.Substring(index)\r\n" +
	    "\t\tElse\r\n" +
	    "\t\t\tReturn Nothing\r\n" +
	    "\t\tEnd If\r\n" +
	    "\tEnd Function\r\n" +
	    "\r\n" +
	    "\t' ------------------------------------------------------------------------------------\r\n" +
	    "\t' This method replicates the classic C string function 'strrchr' (and 'wcsrchr').\r\n" +
	    "\t' ------------------------------------------------------------------------------------\r\n" +
	    "\tPublic Function StrRChr(ByVal stringToSearch As String, ByVal charToFind As Char) As String\r\n" +
	    "\t\tDim index As Integer = stringToSearch.LastIndexOf(charToFind)\r\n" +
	    "\t\tIf index > -1 Then\r\n" +
	    "\t\t\tReturn stringToSearch.Substring(index)\r\n" +
	    "\t\tElse\r\n" +
	    "\t\t\tReturn Nothing\r\n" +
	    "\t\tEnd If\r\n" +
	    "\tEnd Function\r\n" +
	    "\r\n" +
	    "\t' ------------------------------------------------------------------------------------\r\n" +
	    "\t' This method replicates the classic C string function 'strstr' (and 'wcsstr').\r\n" +
	    "\t' ------------------------------------------------------------------------------------\r\n" +
	    "\tPublic Function StrStr(ByVal stringToSearch As String, ByVal stringToFind As String) As String\r\n" +
	    "\t\tDim index As Integer = stringToSearch.IndexOf(stringToFind)\r\n" +
	    "\t\tIf index > -1 Then\r\n" +
	    "\t\t\tReturn stringToSearch.Substring(index)\r\n" +
	    "\t\tElse\r\n" +
	    "\t\t\tReturn Nothing\r\n" +
	    "\t\tEnd If\r\n" +
	    "\tEnd Function\r\n" +
	    "\r\n" +
	    "\t' ------------------------------------------------------------------------------------\r\n" +
	    "\t' This method replicates the classic C string function 'strtok' (and 'wcstok').\r\n" +
	    "\t' Note that the .NET string 'Split' method cannot be used to replicate 'strtok' since\r\n" +
	    "\t' it doesn't allow changing the delimiters between each token retrieval.\r\n" +
	    "\t' ------------------------------------------------------------------------------------\r\n" +
	    "\tPrivate activeString As String\r\n" +
	    "\tPrivate activePosition As Integer\r\n" +
	    "\tPublic Function StrTok(ByVal stringToTokenize As String, ByVal delimiters As String) As String\r\n" +
	    "\t\tIf Not stringToTokenize Is Nothing Then\r\n" +
	    "\t\t\tactiveString = stringToTokenize\r\n" +
	    "\t\t\tactivePosition = -1\r\n" +
	    "\t\tEnd If\r\n" +
	    "\r\n" +
	    "\t\t' the stringToTokenize was never set:\r\n" +
	    "\t\tIf activeString Is Nothing Then\r\n" +
	    "\t\t\tReturn Nothing\r\n" +
	    "\t\tEnd If\r\n" +
	    "\r\n" +
	    "\t\t' all tokens have already been extracted:\r\n" +
	    "\t\tIf activePosition = activeString.Length Then\r\n" +
	    "\t\t\tReturn Nothing\r\n" +
	    "\t\tEnd If\r\n" +
	    "\r\n" +
	    "\t\t' bypass delimiters:\r\n" +
	    "\t\tactivePosition += 1\r\n" +
	    "\t\tDo While activePosition < activeString.Length AndAlso delimiters.IndexOf(activeString(activePosition)) > -1\r\n" +
	    "\t\t\tactivePosition += 1\r\n" +
	    "\t\tLoop\r\n" +
	    "\r\n" +
	    "\t\t' only delimiters were left, so return null:\r\n" +
	    "\t\tIf activePosition = activeString.Length Then\r\n" +
	    "\t\t\tReturn Nothing\r\n" +
	    "\t\tEnd If\r\n" +
	    "\r\n" +
	    "\t\t' get starting position of string to return:\r\n" +
	    "\t\tDim startingPosition As Integer = activePosition\r\n" +
	    "\r\n" +
	    "\t\t' read until next delimiter:\r\n" +
	    "\t\tDo\r\n" +
	    "\t\t\tactivePosition += 1\r\n" +
	    "\t\tLoop While activePosition < activeString.Length AndAlso delimiters.IndexOf(activeString.Chars(activePosition)) = -1\r\n" +
	    "\r\n" +
	    "\t\tReturn activeString.Substring(startingPosition, activePosition - startingPosition)\r\n" +
	    "\tEnd Function\r\n" +
	    "End Module";
}
