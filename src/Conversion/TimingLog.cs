using System;
using System.Diagnostics;

/// <summary>
/// Timing of the conversion passes, written to the console when the environment variable CPP_TO_VB_TIMING is set.
/// </summary>
internal static class TimingLog
{
	private const int SlowLineMilliseconds = 10;

	private static readonly Stopwatch LineWatch = new Stopwatch();
	private static string previousLine = "";

	public static bool IsEnabled
	{
		get
		{
			return !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("CPP_TO_VB_TIMING"));
		}
	}

	/// <summary>
	/// Called as each line starts: the previous line is written out when it took long.
	/// </summary>
	public static void LogLine(string line, string pass, string filePath, bool isTotal)
	{
		if (LineWatch.IsRunning && LineWatch.ElapsedMilliseconds >= SlowLineMilliseconds)
		{
			Console.WriteLine(pass + " " + filePath + ": " + LineWatch.ElapsedMilliseconds + " ms: " + previousLine.Trim());
		}
		previousLine = line;
		LineWatch.Restart();
	}

	public static void LogTotal(string filePath, int milliseconds, string pass)
	{
		LineWatch.Reset();
		Console.WriteLine(pass + " total " + filePath + ": " + milliseconds + " ms");
	}
}
