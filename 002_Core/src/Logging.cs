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

		/// <summary>
		/// An error with the details it concerns, written after the message.
		/// </summary>
		public static void Error(string message, params object[] details)
		{
			Error(message + ": " + string.Join(", ", details));
		}

		public static void Warn(string message)
		{
			Trace.WriteLine(message, "Warning");
		}

		public static void Warning(string message, params object[] details)
		{
			Warn(string.Format(message, details));
		}

		/// <summary>
		/// A message of the app's course, with the details it concerns written after it.
		/// </summary>
		public static void Log(string message, params object[] details)
		{
			Trace.WriteLine(details.Length == 0 ? message : message + ": " + string.Join(", ", details), "Info");
		}

		/// <summary>
		/// An item a parser read from the reply of url.
		/// </summary>
		public static void ReceiveMessageFromServer(object item, string url)
		{
			Trace.WriteLine(url + ": " + item, "Received");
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
