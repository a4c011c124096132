using System;

internal static partial class HelperClasses
{
	public static string ConsoleInputClassName =>
	    "ConsoleInput";
	public static string ConsoleInputClassText =>
	    "' ----------------------------------------------------------------------------------------\r\n" +
	    "' Copyright © " + CopyrightInfo.CopyrightYearRange(App.ProductName) + " LorriVik, Inc.\r\n" +
	    "' This module can be used by anyone provided that the copyright notice remains intact.\r\n" +
	    "'\r\n" +
	    "' This module provides the ability to convert basic C++ 'cin' and C 'scanf' behavior.\r\n" +
	    "' ----------------------------------------------------------------------------------------\r\n" +
	    "Friend Module " + ConsoleInputClassName + "\r\n" +
	    "\tPrivate goodLastRead As Boolean = False\r\n" +
	    "\tPublic ReadOnly Property LastReadWasGood() As Boolean\r\n" +
	    "\t\tGet\r\n" +
	    "\t\t\tReturn goodLastRead\r\n" +
	    "\t\tEnd Get\r\n" +
	    "\tEnd Property\r\n" +
	    "\r\n" +
	    "\tPublic Function ReadToWhiteSpace(ByVal skipLeadingWhiteSpace As Boolean) As String\r\n" +
	    "\t\tDim input As String = \"\"\r\n" +
	    "\r\n" +
	    "\t\tDim nextChar As Char\r\n" +
	    "\t\tnextChar = ChrW(System.Console.Read())\r\n" +
	    "\t\tDo While Char.IsWhiteSpace(nextChar)\r\n" +
	    "\t\t\t' accumulate leading white space if skipLeadingWhiteSpace is false:\r\n" +
	    "\t\t\tIf Not skipLeadingWhiteSpace Then\r\n" +
	    "\t\t\t\tinput &= nextChar\r\n" +
	    "\t\t\tEnd If\r\n" +
	    "\t\t\tnextChar = ChrW(System.Console.Read())\r\n" +
	    "\t\tLoop\r\n" +
	    "\t\t' the first non white space character:\r\n" +
	    "\t\tinput &= nextChar\r\n" +
	    "\r\n" +
	    "\t\t' accumulate characters until white space is reached:\r\n" +
	    "\t\tnextChar = ChrW(System.Console.Read())\r\n" +
	    "\t\tDo While Not Char.IsWhiteSpace(nextChar)\r\n" +
	    "\t\t\tinput &= nextChar\r\n" +
	    "\t\t\tnextChar = ChrW(System.Console.Read())\r\n" +
	    "\t\tLoop\r\n" +
	    "\r\n" +
	    "\t\tgoodLastRead = input.Length > 0\r\n" +
	    "\t\tReturn input\r\n" +
	    "\tEnd Function\r\n" +
	    "\r\n" +
	    "\tPublic Function ScanfRead(Optional ByVal unwantedSequence As String = Nothing, Optional ByVal maxFieldLength As Integer = -1) As String\r\n" +
	    "\t\tDim input As String = \"\"\r\n" +
	    "\r\n" +
	    "\t\tDim nextChar As Char\r\n" +
	    "\t\tIf unwantedSequence IsNot Nothing Then\r\n" +
	    "\t\t\tnextChar = ControlChars.NullChar\r\n" +
	    "\t\t\tFor charIndex As Integer = 0 To unwantedSequence.Length - 1\r\n" +
	    "\t\t\t\tIf Char.IsWhiteSpace(unwantedSequence.Chars(charIndex)) Then\r\n" +
	    "\t\t\t\t\t' ignore all subsequent white space:\r\n" +
	    "\t\t\t\t\tnextChar = ChrW(System.Console.Read())\r\n" +
	    "\t\t\t\t\tDo While Char.IsWhiteSpace(nextChar)\r\n" +
	    "\t\t\t\t\t\tnextChar = ChrW(System.Console.Read())\r\n" +
	    "\t\t\t\t\tLoop\r\n" +
	    "\t\t\t\tElse\r\n" +
	    "\t\t\t\t\t' ensure each character matches the expected character in the sequence:\r\n" +
	    "\t\t\t\t\tnextChar = ChrW(System.Console.Read())\r\n" +
	    "\t\t\t\t\tIf nextChar <> unwantedSequence.Chars(charIndex) Then\r\n" +
	    "\t\t\t\t\t\tReturn Nothing\r\n" +
	    "\t\t\t\t\tEnd If\r\n" +
	    "\t\t\t\tEnd If\r\n" +
	    "\t\t\tNext charIndex\r\n" +
	    "\r\n" +
	    "\t\t\tinput = nextChar.ToString()\r\n" +
	    "\t\t\tIf maxFieldLength = 1 Then\r\n" +
	    "\t\t\t\tReturn input\r\n" +
	    "\t\t\tEnd If\r\n" +
	    "\t\tEnd If\r\n" +
	    "\r\n" +
	    "\t\tnextChar = ChrW(System.Console.Read())\r\n" +
	    "\t\tDo While Not Char.IsWhiteSpace(nextChar)\r\n" +
	    "\t\t\tinput &= nextChar\r\n" +
	    "\t\t\tIf maxFieldLength = input.Length Then\r\n" +
	    "\t\t\t\tReturn input\r\n" +
	    "\t\t\tEnd If\r\n" +
	    "\t\t\tnextChar = ChrW(System.Console.Read())\r\n" +
	    "\t\tLoop\r\n" +
	    "\r\n" +
	    "\t\tReturn input\r\n" +
	    "\tEnd Function\r\n" +
	    "End Module";
}
