using System;

public static class CopyrightInfo
{
	private static string GetYearFrom(string converterType)
	{
		switch (converterType)
		{
			case "Java to Python Converter":
			case "C++ to Python Converter":
				return "2021";
			case "C# to Python Converter":
				return "2022";
			case "VB to Python Converter":
				return "2023";
			case "Instant C#":
			case "Instant VB":
				return "2003";
			case "C# to C++ Converter":
				return "2004";
			case "VB to C++ Converter":
				return "2005";
			case "C++ to C# Converter":
			case "C++ to VB Converter":
			case "C++ to Java Converter":
				return "2006";
			case "Java to C++ Converter":
			case "Java to C# Converter":
			case "C# to Java Converter":
			case "VB to Java Converter":
				return "2007";
			// Unknown names give an empty start year, so the range becomes " - 2024".
			default:
				return "";
		}
	}
	private static string YearTo
	{
		get
		{
			return "2024";
		}
	}
	public static string CopyrightYearRange(string converterType)
	{
	   // For example, a start year of "2007" yields "2007 - 2024".
	   if (GetYearFrom(converterType) == YearTo)
			return YearTo;
		return GetYearFrom(converterType) + " - " + YearTo;
	}
}
