using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

internal static partial class HelperClasses
{
	public static string VectorHelperClassName =>
	    "VectorHelper";
	public static string VectorHelperText =>
	    "' ----------------------------------------------------------------------------------------\r\n" +
	    "' Copyright © " + CopyrightInfo.CopyrightYearRange(App.ProductName) + " LorriVik, Inc.\r\n" +
	    "' This module can be used by anyone provided that the copyright notice remains intact.\r\n" +
	    "'\r\n" +
	    "' This module is used to convert some of the C++ std::vector methods to VB.\r\n" +
	    "' ----------------------------------------------------------------------------------------\r\n" +
	    "Imports System.Collections.Generic\r\n" +
	    "\r\n" +
	    "Friend Module " + VectorHelperClassName + "\r\n" +
	    "\t<System.Runtime.CompilerServices.Extension> _\r\n" +
	    "\tPublic Sub Resize(Of T)(ByVal list As List(Of T), ByVal newSize As Integer, Optional ByVal value As T = Nothing)\r\n" +
	    "\t\tIf list.Count > newSize Then\r\n" +
	    "\t\t\tlist.RemoveRange(newSize, list.Count - newSize)\r\n" +
	    "\t\tElseIf list.Count < newSize Then\r\n" +
	    "\t\t\tFor i As Integer = list.Count To newSize - 1\r\n" +
	    "\t\t\t\tlist.Add(value)\r\n" +
	    "\t\t\tNext i\r\n" +
	    "\t\tEnd If\r\n" +
	    "\tEnd Sub\r\n" +
	    "\r\n" +
	    "\t<System.Runtime.CompilerServices.Extension> _\r\n" +
	    "\tPublic Sub Swap(Of T)(ByVal list1 As List(Of T), ByVal list2 As List(Of T))\r\n" +
	    "\t\tDim temp As New List(Of T)(list1)\r\n" +
	    "\t\tlist1.Clear()\r\n" +
	    "\t\tlist1.AddRange(list2)\r\n" +
	    "\t\tlist2.Clear()\r\n" +
	    "\t\tlist2.AddRange(temp)\r\n" +
	    "\tEnd Sub\r\n" +
	    "\r\n" +
	    "\tPublic Function InitializedList(Of T)(ByVal size As Integer, ByVal value As T) As List(Of T)\r\n" +
	    "\t\tDim temp As New List(Of T)()\r\n" +
	    "\t\tFor count As Integer = 1 To size\r\n" +
	    "\t\t\ttemp.Add(value)\r\n" +
	    "\t\tNext count\r\n" +
	    "\r\n" +
	    "\t\tReturn temp\r\n" +
	    "\tEnd Function\r\n" +
	    "\r\n" +
	    "\tPublic Function NestedList(Of T)(ByVal outerSize As Integer, ByVal innerSize As Integer) As List(Of List(Of T))\r\n" +
	    "\t\tDim temp As New List(Of List(Of T))()\r\n" +
	    "\t\tFor count As Integer = 1 To outerSize\r\n" +
	    "\t\t\ttemp.Add(New List(Of T)(innerSize))\r\n" +
	    "\t\tNext count\r\n" +
	    "\r\n" +
	    "\t\tReturn temp\r\n" +
	    "\tEnd Function\r\n" +
	    "\r\n" +
	    "\tPublic Function NestedList(Of T)(ByVal outerSize As Integer, ByVal innerSize As Integer, ByVal value As T) As List(Of List(Of T))\r\n" +
	    "\t\tDim temp As New List(Of List(Of T))()\r\n" +
	    "\t\tFor count As Integer = 1 To outerSize\r\n" +
	    "\t\t\ttemp.Add(InitializedList(innerSize, value))\r\n" +
	    "\t\tNext count\r\n" +
	    "\r\n" +
	    "\t\tReturn temp\r\n" +
	    "\tEnd Function\r\n" +
	    "End Module";
}
