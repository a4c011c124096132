/*
 * Holds the VB source of a module that reads white-space-delimited tokens from the console one
 * character at a time through System.Console.Read. Both reading functions pull from the same
 * console stream, so each call resumes where the previous read stopped. The module-level flag
 * behind LastReadWasGood is assigned only by ReadToWhiteSpace, from whether its result has any
 * characters; ScanfRead leaves it untouched.
 */
using System;

internal static partial class HelperClasses
{
	/// <summary>
	/// Names the emitted module and is spliced into its Friend Module declaration.
	/// </summary>
	public static string ConsoleInputClassName =>
	    "ConsoleInput";
	/// <summary>
	/// ReadToWhiteSpace reads one character past the token, so the delimiter is consumed. For input
	/// "  ab c" it returns "ab" when skipping leading white space, or "  ab" when not. ScanfRead
	/// first walks unwantedSequence: a white-space entry swallows any run of input white space, and
	/// any other entry must equal the next input character or Nothing is returned. The last
	/// character read there becomes the result's first character. ScanfRead then appends until
	/// white space, stopping once the length equals maxFieldLength; the default -1 never matches.
	/// With maxFieldLength 3 and input "abcdef", it returns "abc" and leaves "def" unread.
	/// </summary>
	public static string ConsoleInputClassText =>
	    "' ----------------------------------------------------------------------------------------\r" +
	    "' Copyright © " + CopyrightInfo.CopyrightYearRange(App.ProductName) + " LorriVik, Inc.\r" +
	    "' This module can be used by anyone provided that the copyright notice remains intact.\r" +
	    "'\r" +
	    "' This module provides the ability to convert basic C++ 'cin' and C 'scanf' behavior.\r" +
	    "' ----------------------------------------------------------------------------------------\r" +
	    "Friend Module " + ConsoleInputClassName + "\r" +
	    "\tPrivate goodLastRead As Boolean = False\r" +
	    "\tPublic ReadOnly Property LastReadWasGood() As Boolean\r" +
	    "\t\tGet\r" +
	    "\t\t\tReturn goodLastRead\r" +
	    "\t\tEnd Get\r" +
	    "\tEnd Property\r" +
	    "\r" +
	    "\tPublic Function ReadToWhiteSpace(ByVal skipLeadingWhiteSpace As Boolean) As String\r" +
	    "\t\tDim input As String = \"\"\r" +
	    "\r" +
	    "\t\tDim nextChar As Char\r" +
	    "\t\tnextChar = ChrW(System.Console.Read())\r" +
	    "\t\tDo While Char.IsWhiteSpace(nextChar)\r" +
	    "\t\t\t' accumulate leading white space if skipLeadingWhiteSpace is false:\r" +
	    "\t\t\tIf Not skipLeadingWhiteSpace Then\r" +
	    "\t\t\t\tinput &= nextChar\r" +
	    "\t\t\tEnd If\r" +
	    "\t\t\tnextChar = ChrW(System.Console.Read())\r" +
	    "\t\tLoop\r" +
	    "\t\t' the first non white space character:\r" +
	    "\t\tinput &= nextChar\r" +
	    "\r" +
	    "\t\t' accumulate characters until white space is reached:\r" +
	    "\t\tnextChar = ChrW(System.Console.Read())\r" +
	    "\t\tDo While Not Char.IsWhiteSpace(nextChar)\r" +
	    "\t\t\tinput &= nextChar\r" +
	    "\t\t\tnextChar = ChrW(System.Console.Read())\r" +
	    "\t\tLoop\r" +
	    "\r" +
	    "\t\tgoodLastRead = input.Length > 0\r" +
	    "\t\tReturn input\r" +
	    "\tEnd Function\r" +
	    "\r" +
	    "\tPublic Function ScanfRead(Optional ByVal unwantedSequence As String = Nothing, Optional ByVal maxFieldLength As Integer = -1) As String\r" +
	    "\t\tDim input As String = \"\"\r" +
	    "\r" +
	    "\t\tDim nextChar As Char\r" +
	    "\t\tIf unwantedSequence IsNot Nothing Then\r" +
	    "\t\t\tnextChar = ControlChars.NullChar\r" +
	    "\t\t\tFor charIndex As Integer = 0 To unwantedSequence.Length - 1\r" +
	    "\t\t\t\tIf Char.IsWhiteSpace(unwantedSequence.Chars(charIndex)) Then\r" +
	    "\t\t\t\t\t' ignore all subsequent white space:\r" +
	    "\t\t\t\t\tnextChar = ChrW(System.Console.Read())\r" +
	    "\t\t\t\t\tDo While Char.IsWhiteSpace(nextChar)\r" +
	    "\t\t\t\t\t\tnextChar = ChrW(System.Console.Read())\r" +
	    "\t\t\t\t\tLoop\r" +
	    "\t\t\t\tElse\r" +
	    "\t\t\t\t\t' ensure each character matches the expected character in the sequence:\r" +
	    "\t\t\t\t\tnextChar = ChrW(System.Console.Read())\r" +
	    "\t\t\t\t\tIf nextChar <> unwantedSequence.Chars(charIndex) Then\r" +
	    "\t\t\t\t\t\tReturn Nothing\r" +
	    "\t\t\t\t\tEnd If\r" +
	    "\t\t\t\tEnd If\r" +
	    "\t\t\tNext charIndex\r" +
	    "\r" +
	    "\t\t\tinput = nextChar.ToString()\r" +
	    "\t\t\tIf maxFieldLength = 1 Then\r" +
	    "\t\t\t\tReturn input\r" +
	    "\t\t\tEnd If\r" +
	    "\t\tEnd If\r" +
	    "\r" +
	    "\t\tnextChar = ChrW(System.Console.Read())\r" +
	    "\t\tDo While Not Char.IsWhiteSpace(nextChar)\r" +
	    "\t\t\tinput &= nextChar\r" +
	    "\t\t\tIf maxFieldLength = input.Length Then\r" +
	    "\t\t\t\tReturn input\r" +
	    "\t\t\tEnd If\r" +
	    "\t\t\tnextChar = ChrW(System.Console.Read())\r" +
	    "\t\tLoop\r" +
	    "\r" +
	    "\t\tReturn input\r" +
	    "\tEnd Function\r" +
	    "End Module";
}
