/*
 * Lists basic value and reference types, with None as the default member.
 */
using System;
internal enum BasicType
{
	None, Int, Long, Short, Byte, SByte, Double, Float, Decimal, Char, String, Boolean, UnsignedInt, UnsignedLong, UnsignedShort, IntPtr, UIntPtr, Date, Object,
}
