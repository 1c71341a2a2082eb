using System;
using System.Collections.Generic;
using System.Linq;

namespace Core.BL
{
	/// <summary>
	/// What went wrong in one operation: its name and the exceptions caught in it, each with where it was caught. The
	/// first commit calls this class (SportTypePayloadCompletedEventArgs) and does not contain it.
	/// </summary>
	public class ExceptionItemaction
	{
		public string Content { get; }

		public List<KeyValuePair<string, Exception>> Exceptions { get; } = new List<KeyValuePair<string, Exception>>();

		public ExceptionItemaction(string Content)
		{
			this.Content = Content;
		}

		public void AddInformation(string Content = null, Exception exception = null)
		{
			Exceptions.Add(new KeyValuePair<string, Exception>(Content, exception));
		}

		public override string ToString()
		{
			return Content + ": " + string.Join("; ", Exceptions.Select(e => (e.Key == null ? "" : e.Key + ": ") + e.Value?.Message));
		}
	}

	/// <summary>
	/// Warnings of a failed operation, to Core's log.
	/// </summary>
	public static class Logger
	{
		public static void Warn(ExceptionItemaction action)
		{
			Logging.Error(action.ToString());
		}
	}
}
