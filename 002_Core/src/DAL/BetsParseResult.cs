using System;
using System.Collections.Generic;
using Core.DL;

namespace Core.DAL
{
	/// <summary>
	/// What a DAL list call gives the BL loaders (BL/Managers/BetsManager.LineLoadersAndSymbols.cs): the parsed items keyed by id, the exception of a
	/// failed call or parse (null on success), and how long the web call and the parse took. Written from those
	/// callers; the first commit names it and does not contain it.
	/// </summary>
	public class BetsParseResult<T>
	{
		public Dictionary<long, T> Data { get; set; }

		public Exception Exception { get; set; }

		public TimeSpan ElapsedWebCallTime { get; set; }

		public TimeSpan ElapsedParsingTime { get; set; }

		public BetsParseResult(Dictionary<long, T> data, TimeSpan elapsedWebCallTime, TimeSpan elapsedParsingTime, Exception exception = null)
		{
			Data = data;
			ElapsedWebCallTime = elapsedWebCallTime;
			ElapsedParsingTime = elapsedParsingTime;
			Exception = exception;
		}
	}

	/// <summary>
	/// The exception a BetsParseResult carries for a failed call or parse: it holds the call's CallError, which the BL
	/// result made from it gets back.
	/// </summary>
	public class BetsParseException : Exception
	{
		public CallError Error { get; }

		public BetsParseException(CallError error)
			: base(error.ToString())
		{
			Error = error;
		}

		/// <summary>
		/// The CallError of an exception: the one it carries, or an Unknown error with its message; none for none.
		/// </summary>
		public static CallError ErrorOf(Exception exception)
		{
			if (exception == null)
				return null;
			return exception is BetsParseException parse ? parse.Error : new CallError(CallError.ErrorTypes.Unknown, 0, null, exception.Message);
		}
	}
}
