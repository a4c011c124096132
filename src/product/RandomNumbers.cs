using System;

internal static partial class HelperClasses
{
	public static string RandomNumberClassName =>
	    "RandomNumbers";
	public static string RandomNumberClassText =>
	    "' ----------------------------------------------------------------------------------------\r\n" +
	    "' Copyright © " + CopyrightInfo.CopyrightYearRange(App.ProductName) + " LorriVik, Inc.\r\n" +
	    "' This module can be used by anyone provided that the copyright notice remains intact.\r\n" +
	    "'\r\n" +
	    "' This module provides the ability to replicate the behavior of the C/C++ functions for \r\n" +
	    "' generating random numbers, using the .NET Framework System.Random class.\r\n" +
	    "' 'rand' converts to the parameterless overload of NextNumber\r\n" +
	    "' 'random' converts to the single-parameter overload of NextNumber\r\n" +
	    "' 'randomize' converts to the parameterless overload of Seed\r\n" +
	    "' 'srand' converts to the single-parameter overload of Seed\r\n" +
	    "' ----------------------------------------------------------------------------------------\r\n" +
	    "Friend Module " + RandomNumberClassName + "\r\n" +
	    "\tPrivate r As System.Random\r\n" +
	    "\r\n" +
	    "\tPublic Function NextNumber() As Integer\r\n" +
	    "\t\tIf r Is Nothing Then\r\n" +
	    "\t\t\tSeed()\r\n" +
	    "\t\tEnd If\r\n" +
	    "\r\n" +
	    "\t\tReturn r.Next()\r\n" +
	    "\tEnd Function\r\n" +
	    "\r\n" +
	    "\tPublic Function NextNumber(ByVal ceiling As Integer) As Integer\r\n" +
	    "\t\tIf r Is Nothing Then\r\n" +
	    "\t\t\tSeed()\r\n" +
	    "\t\tEnd If\r\n" +
	    "\r\n" +
	    "\t\tReturn r.Next(ceiling)\r\n" +
	    "\tEnd Function\r\n" +
	    "\r\n" +
	    "\tPublic Sub Seed()\r\n" +
	    "\t\tr = New System.Random()\r\n" +
	    "\tEnd Sub\r\n" +
	    "\r\n" +
	    "\tPublic Sub Seed(ByVal seed As Integer)\r\n" +
	    "\t\tr = New System.Random(seed)\r\n" +
	    "\tEnd Sub\r\n" +
	    "End Module";
}
