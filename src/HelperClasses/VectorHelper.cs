/*
 * Holds the VB source of a module of List(Of T) helpers standing in for std::vector operations.
 * Resize and Swap are extension methods that change the lists they are given in place.
 * InitializedList and NestedList build new lists; NestedList fills each inner list through
 * InitializedList, using Nothing, the default for T, when no value is passed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

internal static partial class HelperClasses
{
	/// <summary>
	/// Names the emitted module in its Friend Module line.
	/// </summary>
	public static string VectorHelperClassName =>
	    "VectorHelper";
	/// <summary>
	/// Resize trims from index newSize onward, or appends value until Count reaches newSize. A
	/// 5-item list resized to 3 loses items 3 and 4, and a 2-item list resized to 4 gains two
	/// copies of value. Swap copies list1 into a temporary list before clearing it, so each list
	/// ends up with the other's items while keeping its own identity. InitializedList adds the same
	/// value size times, so a reference-type value is shared by every slot and by every NestedList
	/// row. A size of 0 or less yields empty lists.
	/// </summary>
	public static string VectorHelperText =>
	    "' ----------------------------------------------------------------------------------------\r" +
	    "' Copyright © " + CopyrightInfo.CopyrightYearRange(App.ProductName) + " LorriVik, Inc.\r" +
	    "' This module can be used by anyone provided that the copyright notice remains intact.\r" +
	    "'\r" +
	    "' This module is used to convert some of the C++ std::vector methods to VB.\r" +
	    "' ----------------------------------------------------------------------------------------\r" +
	    "Imports System.Collections.Generic\r" +
	    "\r" +
	    "Friend Module " + VectorHelperClassName + "\r" +
	    "\t<System.Runtime.CompilerServices.Extension> _\r" +
	    "\tPublic Sub Resize(Of T)(ByVal list As List(Of T), ByVal newSize As Integer, Optional ByVal value As T = Nothing)\r" +
	    "\t\tIf list.Count > newSize Then\r" +
	    "\t\t\tlist.RemoveRange(newSize, list.Count - newSize)\r" +
	    "\t\tElseIf list.Count < newSize Then\r" +
	    "\t\t\tFor i As Integer = list.Count To newSize - 1\r" +
	    "\t\t\t\tlist.Add(value)\r" +
	    "\t\t\tNext i\r" +
	    "\t\tEnd If\r" +
	    "\tEnd Sub\r" +
	    "\r" +
	    "\t<System.Runtime.CompilerServices.Extension> _\r" +
	    "\tPublic Sub Swap(Of T)(ByVal list1 As List(Of T), ByVal list2 As List(Of T))\r" +
	    "\t\tDim temp As New List(Of T)(list1)\r" +
	    "\t\tlist1.Clear()\r" +
	    "\t\tlist1.AddRange(list2)\r" +
	    "\t\tlist2.Clear()\r" +
	    "\t\tlist2.AddRange(temp)\r" +
	    "\tEnd Sub\r" +
	    "\r" +
	    "\tPublic Function InitializedList(Of T)(ByVal size As Integer, ByVal value As T) As List(Of T)\r" +
	    "\t\tDim temp As New List(Of T)()\r" +
	    "\t\tFor count As Integer = 1 To size\r" +
	    "\t\t\ttemp.Add(value)\r" +
	    "\t\tNext count\r" +
	    "\r" +
	    "\t\tReturn temp\r" +
	    "\tEnd Function\r" +
	    "\r" +
	    "\tPublic Function NestedList(Of T)(ByVal outerSize As Integer, ByVal innerSize As Integer) As List(Of List(Of T))\r" +
	    "\t\tDim temp As New List(Of List(Of T))()\r" +
	    "\t\tFor count As Integer = 1 To outerSize\r" +
	    "\t\t\ttemp.Add(InitializedList(Of T)(innerSize, Nothing))\r" +
	    "\t\tNext count\r" +
	    "\r" +
	    "\t\tReturn temp\r" +
	    "\tEnd Function\r" +
	    "\r" +
	    "\tPublic Function NestedList(Of T)(ByVal outerSize As Integer, ByVal innerSize As Integer, ByVal value As T) As List(Of List(Of T))\r" +
	    "\t\tDim temp As New List(Of List(Of T))()\r" +
	    "\t\tFor count As Integer = 1 To outerSize\r" +
	    "\t\t\ttemp.Add(InitializedList(innerSize, value))\r" +
	    "\t\tNext count\r" +
	    "\r" +
	    "\t\tReturn temp\r" +
	    "\tEnd Function\r" +
	    "End Module";
}
