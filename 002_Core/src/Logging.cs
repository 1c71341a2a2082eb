using System.Diagnostics;

namespace Core
{
	/// <summary>
	/// Core's log: messages go to the trace listeners.
	/// </summary>
	public static class Logging
	{
		public static void Error(string message)
		{
			Trace.WriteLine(message, "Error");
		}
	}

	/// <summary>
	/// Tagged log lines.
	/// </summary>
	public static class Log
	{
		public static void Debug(string tag, string message)
		{
			Trace.WriteLine(message, tag);
		}
	}
}
