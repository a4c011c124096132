using System;
using System.Text.RegularExpressions;

/// <summary>
/// Rewrites the expressions of the return statements of a method for its VB return type: a returned pointer or
/// reference is the object itself in VB ("*this" and "this" are Me, "&amp;x" and "*p" are x and p), and a null pointer is Nothing.
/// </summary>
internal sealed class ReturnValueConverter
{
	private readonly string typeName;
	private readonly bool isPointer;
	private readonly bool isReference;
	private readonly bool returnsByReference;

	public ReturnValueConverter(string typeName, bool isPointer, bool isReference, bool returnsByReference)
	{
		this.typeName = typeName;
		this.isPointer = isPointer;
		this.isReference = isReference;
		this.returnsByReference = returnsByReference;
	}

	/// <summary>
	/// Rewrites the returned expression; false when it stays as it is.
	/// </summary>
	public bool TryConvert(ref string expression, bool isLambda)
	{
		string value = expression.Trim();
		string converted = value;
		if (value == "*this" || value == "(*this)" || value == "this" && (isPointer || typeName.Length > 0 && !TypeNames.IsValueType(typeName)))
		{
			converted = "Me";
		}
		else if (isPointer || isReference || returnsByReference)
		{
			if (isPointer && (value == "NULL" || value == "nullptr" || value == "0"))
			{
				converted = "Nothing";
			}
			else if (isPointer && value.StartsWith("&") && !value.StartsWith("&&") && IsOperand(value.Substring(1)))
			{
				converted = value.Substring(1).Trim();
			}
			else if (isReference && value.StartsWith("*") && IsOperand(value.Substring(1)))
			{
				converted = value.Substring(1).Trim();
			}
		}
		if (typeName == "Boolean" && !isPointer && (value == "0" || value == "1"))
		{
			converted = value == "1" ? "True" : "False";
		}
		if (converted == value)
		{
			return false;
		}
		expression = converted;
		return true;
	}

	/// <summary>
	/// Whether the text is one operand (a name, member access or indexing), so that a leading '&amp;' or '*' applies to all of it.
	/// </summary>
	private static bool IsOperand(string text)
	{
		return Regex.IsMatch(text.Trim(), @"^(\w+|\(\s*\w+\s*\))((\.|->)\w+|\[[^\]]*\])*$");
	}
}
