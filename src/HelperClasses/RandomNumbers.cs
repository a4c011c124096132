/*
 * Provides, as VB source text, a module that keeps one shared System.Random in a module-level
 * field and exposes it through NextNumber and Seed. The module name sits in its own property and
 * is spliced into the declaration.
 */
using System;

internal static partial class HelperClasses
{
	/// <summary>
	/// Names the emitted module in its Friend Module line.
	/// </summary>
	public static string RandomNumberClassName =>
	    "RandomNumbers";
	/// <summary>
	/// Both NextNumber overloads create the generator through parameterless Seed the first time
	/// they find it missing. Calling Seed(n) beforehand therefore yields a repeatable sequence, and
	/// any later Seed call replaces the generator and restarts its sequence. NextNumber(ceiling)
	/// passes straight to Random.Next(ceiling), so a ceiling of 6 gives 0 through 5.
	/// </summary>
	public static string RandomNumberClassText =>
	    "' ----------------------------------------------------------------------------------------\r" +
	    "' Copyright © " + CopyrightInfo.CopyrightYearRange(App.ProductName) + " LorriVik, Inc.\r" +
	    "' This module can be used by anyone provided that the copyright notice remains intact.\r" +
	    "'\r" +
	    "' This module provides the ability to replicate the behavior of the C/C++ functions for \r" +
	    "' generating random numbers, using the .NET Framework System.Random class.\r" +
	    "' 'rand' converts to the parameterless overload of NextNumber\r" +
	    "' 'random' converts to the single-parameter overload of NextNumber\r" +
	    "' 'randomize' converts to the parameterless overload of Seed\r" +
	    "' 'srand' converts to the single-parameter overload of Seed\r" +
	    "' ----------------------------------------------------------------------------------------\r" +
	    "Friend Module " + RandomNumberClassName + "\r" +
	    "\tPrivate r As System.Random\r" +
	    "\r" +
	    "\tPublic Function NextNumber() As Integer\r" +
	    "\t\tIf r Is Nothing Then\r" +
	    "\t\t\tSeed()\r" +
	    "\t\tEnd If\r" +
	    "\r" +
	    "\t\tReturn r.Next()\r" +
	    "\tEnd Function\r" +
	    "\r" +
	    "\tPublic Function NextNumber(ByVal ceiling As Integer) As Integer\r" +
	    "\t\tIf r Is Nothing Then\r" +
	    "\t\t\tSeed()\r" +
	    "\t\tEnd If\r" +
	    "\r" +
	    "\t\tReturn r.Next(ceiling)\r" +
	    "\tEnd Function\r" +
	    "\r" +
	    "\tPublic Sub Seed()\r" +
	    "\t\tr = New System.Random()\r" +
	    "\tEnd Sub\r" +
	    "\r" +
	    "\tPublic Sub Seed(ByVal seed As Integer)\r" +
	    "\t\tr = New System.Random(seed)\r" +
	    "\tEnd Sub\r" +
	    "End Module";
}
