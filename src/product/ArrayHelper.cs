using System;

internal static partial class HelperClasses
{
	public static string ArrayHelperClassName =>
	    "Arrays";
	public static string InitializeWithDefaultInstancesMethodName =>
	    "InitializeWithDefaultInstances";
	public static string InitializeStringArrayWithDefaultInstancesMethodName =>
	    "InitializeStringArrayWithDefaultInstances";
	public static string PadValueTypeArrayWithDefaultInstancesMethodName =>
	    "PadValueTypeArrayWithDefaultInstances";
	public static string PadReferenceTypeArrayWithDefaultInstancesMethodName =>
	    "PadReferenceTypeArrayWithDefaultInstances";
	public static string PadStringArrayWithDefaultInstancesMethodName =>
	    "PadStringArrayWithDefaultInstances";
	public static string PadWithNullMethodName =>
	    "PadWithNull";
	public static string DeleteArrayMethodName =>
	    "DeleteArray";
	public static string ArrayHelperClassText =>
	    "' ----------------------------------------------------------------------------------------\r\n" +
	    "' Copyright © " + CopyrightInfo.CopyrightYearRange(App.ProductName) + " LorriVik, Inc.\r\n" +
	    "' This module can be used by anyone provided that the copyright notice remains intact.\r\n" +
	    "'\r\n" +
	    "' This module provides the ability to initialize and delete array elements.\r\n" +
	    "' ----------------------------------------------------------------------------------------\r\n" +
	    "Friend Module " + ArrayHelperClassName + "\r\n" +
	    "\tPublic Function " + InitializeWithDefaultInstancesMethodName + "(Of T As {Class, New})(ByVal length As Integer) As T()\r\n" +
	    "\t\tDim array(length - 1) As T\r\n" +
	    "\t\tFor i As Integer = 0 To length - 1\r\n" +
	    "\t\t\tarray(i) = New T()\r\n" +
	    "\t\tNext i\r\n" +
	    "\t\tReturn array\r\n" +
	    "\tEnd Function\r\n" +
	    "\r\n" +
	    "\tPublic Function " + InitializeStringArrayWithDefaultInstancesMethodName + "(ByVal length As Integer) As String()\r\n" +
	    "\t\tDim array(length - 1) As String\r\n" +
	    "\t\tFor i As Integer = 0 To length - 1\r\n" +
	    "\t\t\tarray(i) = \"\"\r\n" +
	    "\t\tNext i\r\n" +
	    "\t\tReturn array\r\n" +
	    "\tEnd Function\r\n" +
	    "\r\n" +
	    "\tPublic Function " + PadWithNullMethodName + "(Of T As Class)(ByVal length As Integer, ByVal existingItems() As T) As T()\r\n" +
	    "\t\tIf length > existingItems.Length Then\r\n" +
	    "\t\t\tDim array(length - 1) As T\r\n" +
	    "\r\n" +
	    "\t\t\tFor i As Integer = 0 To existingItems.Length - 1\r\n" +
	    "\t\t\t\tarray(i) = existingItems(i)\r\n" +
	    "\t\t\tNext i\r\n" +
	    "\r\n" +
	    "\t\t\tReturn array\r\n" +
	    "\t\tElse\r\n" +
	    "\t\t\tReturn existingItems\r\n" +
	    "\t\tEnd If\r\n" +
	    "\tEnd Function\r\n" +
	    "\r\n" +
	    "\tPublic Function " + PadValueTypeArrayWithDefaultInstancesMethodName + "(Of T As Structure)(ByVal length As Integer, ByVal existingItems() As T) As T()\r\n" +
	    "\t\tIf length > existingItems.Length Then\r\n" +
	    "\t\t\tDim array(length - 1) As T\r\n" +
	    "\r\n" +
	    "\t\t\tFor i As Integer = 0 To existingItems.Length - 1\r\n" +
	    "\t\t\t\tarray(i) = existingItems(i)\r\n" +
	    "\t\t\tNext i\r\n" +
	    "\r\n" +
	    "\t\t\tReturn array\r\n" +
	    "\t\tElse\r\n" +
	    "\t\t\tReturn existingItems\r\n" +
	    "\t\tEnd If\r\n" +
	    "\tEnd Function\r\n" +
	    "\r\n" +
	    "\tPublic Function " + PadReferenceTypeArrayWithDefaultInstancesMethodName + "(Of T As {Class, New})(ByVal length As Integer, ByVal existingItems() As T) As T()\r\n" +
	    "\t\tIf length > existingItems.Length Then\r\n" +
	    "\t\t\tDim array(length - 1) As T\r\n" +
	    "\r\n" +
	    "\t\t\tFor i As Integer = 0 To existingItems.Length - 1\r\n" +
	    "\t\t\t\tarray(i) = existingItems(i)\r\n" +
	    "\t\t\tNext i\r\n" +
	    "\r\n" +
	    "\t\t\tFor i As Integer = existingItems.Length To length - 1\r\n" +
	    "\t\t\t\tarray(i) = New T()\r\n" +
	    "\t\t\tNext i\r\n" +
	    "\r\n" +
	    "\t\t\tReturn array\r\n" +
	    "\t\tElse\r\n" +
	    "\t\t\tReturn existingItems\r\n" +
	    "\t\tEnd If\r\n" +
	    "\tEnd Function\r\n" +
	    "\r\n" +
	    "\tPublic Function " + PadStringArrayWithDefaultInstancesMethodName + "(ByVal length As Integer, ByVal existingItems() As String) As String()\r\n" +
	    "\t\tIf length > existingItems.Length Then\r\n" +
	    "\t\t\tDim array(length - 1) As String\r\n" +
	    "\r\n" +
	    "\t\t\tFor i As Integer = 0 To existingItems.Length - 1\r\n" +
	    "\t\t\t\tarray(i) = existingItems(i)\r\n" +
	    "\t\t\tNext i\r\n" +
	    "\r\n" +
	    "\t\t\tFor i As Integer = existingItems.Length To length - 1\r\n" +
	    "\t\t\t\tarray(i) = \"\"\r\n" +
	    "\t\t\tNext i\r\n" +
	    "\r\n" +
	    "\t\t\tReturn array\r\n" +
	    "\t\tElse\r\n" +
	    "\t\t\tReturn existingItems\r\n" +
	    "\t\tEnd If\r\n" +
	    "\tEnd Function\r\n" +
	    "\r\n" +
	    "\tPublic Sub " + DeleteArrayMethodName + "(Of T As IDisposable)(ByVal array() As T)\r\n" +
	    "\t\tFor Each element As T In array\r\n" +
	    "\t\t\tIf element IsNot Nothing Then\r\n" +
	    "\t\t\t\telement.Dispose()\r\n" +
	    "\t\t\tEnd If\r\n" +
	    "\t\tNext element\r\n" +
	    "\tEnd Sub\r\n" +
	    "End Module";
}
