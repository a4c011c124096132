using System;

internal static partial class HelperClasses
{
	/// <summary>
	/// Becomes the identifier in the emitted Friend Module declaration, under which all the array
	/// functions sit.
	/// </summary>
	public static string ArrayHelperClassName =>
	    "Arrays";
	/// <summary>
	/// The function this names declares the array with upper bound length - 1, as VB does, so
	/// length 3 gives slots 0 to 2. Each slot then gets its own New T(), which is why T must be a
	/// class with a parameterless constructor.
	/// </summary>
	public static string InitializeWithDefaultInstancesMethodName =>
	    "InitializeWithDefaultInstances";
	/// <summary>
	/// The string counterpart fills every slot with an empty string instead of leaving Nothing.
	/// </summary>
	public static string InitializeStringArrayWithDefaultInstancesMethodName =>
	    "InitializeStringArrayWithDefaultInstances";
	/// <summary>
	/// Copies existingItems into a longer array and leaves the added slots at T's default value,
	/// since VB arrays start zero-filled. When length is not greater than the current length, the
	/// same array instance comes back, not a copy.
	/// </summary>
	public static string PadValueTypeArrayWithDefaultInstancesMethodName =>
	    "PadValueTypeArrayWithDefaultInstances";
	/// <summary>
	/// After copying, fills slots existingItems.Length through length - 1 with fresh New T()
	/// objects. For length 5 and 2 existing items, slots 2, 3 and 4 get new instances.
	/// </summary>
	public static string PadReferenceTypeArrayWithDefaultInstancesMethodName =>
	    "PadReferenceTypeArrayWithDefaultInstances";
	/// <summary>
	/// Behaves like the reference-type pad, except that the added slots get empty strings.
	/// </summary>
	public static string PadStringArrayWithDefaultInstancesMethodName =>
	    "PadStringArrayWithDefaultInstances";
	/// <summary>
	/// Copies the existing items and leaves every added slot as Nothing. T must be a class.
	/// </summary>
	public static string PadWithNullMethodName =>
	    "PadWithNull";
	/// <summary>
	/// Calls Dispose on each element that is not Nothing and skips null slots. The array itself is
	/// left as it was.
	/// </summary>
	public static string DeleteArrayMethodName =>
	    "DeleteArray";
	/// <summary>
	/// All four pad functions only ever grow an array. Asking for an equal or smaller length
	/// returns existingItems unchanged, so callers must not assume they received a separate copy.
	/// </summary>
	public static string ArrayHelperClassText =>
	    "' ----------------------------------------------------------------------------------------\r" +
	    "' Copyright © " + CopyrightInfo.CopyrightYearRange(App.ProductName) + " LorriVik, Inc.\r" +
	    "' This module can be used by anyone provided that the copyright notice remains intact.\r" +
	    "'\r" +
	    "' This module provides the ability to initialize and delete array elements.\r" +
	    "' ----------------------------------------------------------------------------------------\r" +
	    "Friend Module " + ArrayHelperClassName + "\r" +
	    "\tPublic Function " + InitializeWithDefaultInstancesMethodName + "(Of T As {Class, New})(ByVal length As Integer) As T()\r" +
	    "\t\tDim array(length - 1) As T\r" +
	    "\t\tFor i As Integer = 0 To length - 1\r" +
	    "\t\t\tarray(i) = New T()\r" +
	    "\t\tNext i\r" +
	    "\t\tReturn array\r" +
	    "\tEnd Function\r" +
	    "\r" +
	    "\tPublic Function " + InitializeStringArrayWithDefaultInstancesMethodName + "(ByVal length As Integer) As String()\r" +
	    "\t\tDim array(length - 1) As String\r" +
	    "\t\tFor i As Integer = 0 To length - 1\r" +
	    "\t\t\tarray(i) = \"\"\r" +
	    "\t\tNext i\r" +
	    "\t\tReturn array\r" +
	    "\tEnd Function\r" +
	    "\r" +
	    "\tPublic Function " + PadWithNullMethodName + "(Of T As Class)(ByVal length As Integer, ByVal existingItems() As T) As T()\r" +
	    "\t\tIf length > existingItems.Length Then\r" +
	    "\t\t\tDim array(length - 1) As T\r" +
	    "\r" +
	    "\t\t\tFor i As Integer = 0 To existingItems.Length - 1\r" +
	    "\t\t\t\tarray(i) = existingItems(i)\r" +
	    "\t\t\tNext i\r" +
	    "\r" +
	    "\t\t\tReturn array\r" +
	    "\t\tElse\r" +
	    "\t\t\tReturn existingItems\r" +
	    "\t\tEnd If\r" +
	    "\tEnd Function\r" +
	    "\r" +
	    "\tPublic Function " + PadValueTypeArrayWithDefaultInstancesMethodName + "(Of T As Structure)(ByVal length As Integer, ByVal existingItems() As T) As T()\r" +
	    "\t\tIf length > existingItems.Length Then\r" +
	    "\t\t\tDim array(length - 1) As T\r" +
	    "\r" +
	    "\t\t\tFor i As Integer = 0 To existingItems.Length - 1\r" +
	    "\t\t\t\tarray(i) = existingItems(i)\r" +
	    "\t\t\tNext i\r" +
	    "\r" +
	    "\t\t\tReturn array\r" +
	    "\t\tElse\r" +
	    "\t\t\tReturn existingItems\r" +
	    "\t\tEnd If\r" +
	    "\tEnd Function\r" +
	    "\r" +
	    "\tPublic Function " + PadReferenceTypeArrayWithDefaultInstancesMethodName + "(Of T As {Class, New})(ByVal length As Integer, ByVal existingItems() As T) As T()\r" +
	    "\t\tIf length > existingItems.Length Then\r" +
	    "\t\t\tDim array(length - 1) As T\r" +
	    "\r" +
	    "\t\t\tFor i As Integer = 0 To existingItems.Length - 1\r" +
	    "\t\t\t\tarray(i) = existingItems(i)\r" +
	    "\t\t\tNext i\r" +
	    "\r" +
	    "\t\t\tFor i As Integer = existingItems.Length To length - 1\r" +
	    "\t\t\t\tarray(i) = New T()\r" +
	    "\t\t\tNext i\r" +
	    "\r" +
	    "\t\t\tReturn array\r" +
	    "\t\tElse\r" +
	    "\t\t\tReturn existingItems\r" +
	    "\t\tEnd If\r" +
	    "\tEnd Function\r" +
	    "\r" +
	    "\tPublic Function " + PadStringArrayWithDefaultInstancesMethodName + "(ByVal length As Integer, ByVal existingItems() As String) As String()\r" +
	    "\t\tIf length > existingItems.Length Then\r" +
	    "\t\t\tDim array(length - 1) As String\r" +
	    "\r" +
	    "\t\t\tFor i As Integer = 0 To existingItems.Length - 1\r" +
	    "\t\t\t\tarray(i) = existingItems(i)\r" +
	    "\t\t\tNext i\r" +
	    "\r" +
	    "\t\t\tFor i As Integer = existingItems.Length To length - 1\r" +
	    "\t\t\t\tarray(i) = \"\"\r" +
	    "\t\t\tNext i\r" +
	    "\r" +
	    "\t\t\tReturn array\r" +
	    "\t\tElse\r" +
	    "\t\t\tReturn existingItems\r" +
	    "\t\tEnd If\r" +
	    "\tEnd Function\r" +
	    "\r" +
	    "\tPublic Sub " + DeleteArrayMethodName + "(Of T As IDisposable)(ByVal array() As T)\r" +
	    "\t\tFor Each element As T In array\r" +
	    "\t\t\tIf element IsNot Nothing Then\r" +
	    "\t\t\t\telement.Dispose()\r" +
	    "\t\t\tEnd If\r" +
	    "\t\tNext element\r" +
	    "\tEnd Sub\r" +
	    "End Module";
}
