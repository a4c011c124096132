/*
 * Built-in types, from integers and floats to strings, dates and objects, plus None.
 */
using System;
using System.Windows.Forms;

public enum BuiltInType
{
	None,
	Int,
	Long,
	Short,
	Byte,
	SByte,
	Double,
	Float,
	Decimal,
	Char,
	String,
	Boolean,
	UnsignedInt,
	UnsignedLong,
	UnsignedShort,
	IntPtr,
	UIntPtr,
	Date,
	Object
}
