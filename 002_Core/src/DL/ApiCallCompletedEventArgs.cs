/*
 * Carries the outcome of one API call to event handlers: either a parsed reply with its URL, or a
 * CallError, each tagged with the action code that started the call. Success and IsCanceled are
 * read from Error alone, so they say nothing about what a reply holds.
 */
using Core.BL;
using System.Collections.Generic;

namespace Core.DL
{
	public class ApiCallCompletedEventArgs : BaseApiCallCompletedEventArgs
	{
		string json;
		byte[] compressedJson;
		List<long> extrasToParse;
		APIActionCodes apiAction;

		public string Json { get { return json; } set { json = value; } }
		public byte[] CompressedJson { get { return compressedJson; } set { compressedJson = value; } }
		public List<long> ExtrasToParse { get { return extrasToParse; } set { extrasToParse = value; } }
		public APIActionCodes ApiAction { get { return apiAction; } set { apiAction = value; } }

		/// <summary>
		/// The call gave a reply (no error).
		/// </summary>
		public bool Success { get { return Error == null; } }

		/// <summary>
		/// The call was cancelled: the send loop reports a cancellation as BL error 5.
		/// </summary>
		public bool IsCanceled { get { return Error != null && Error.ErrorType == CallError.ErrorTypes.BL && Error.Code == 5L; } }

		/// <summary>
		/// Passes a null error to the base; Json, CompressedJson and ExtrasToParse are left unset
		/// for the caller to fill.
		/// </summary>
		public ApiCallCompletedEventArgs(Dictionary<string, object> reply,
											string url,
											APIActionCodes apiAction = APIActionCodes.NoAction) : base(null)
		{
			Reply = reply;
			ApiAction = apiAction;
			Url = url;
		}

		public ApiCallCompletedEventArgs(CallError error, APIActionCodes apiAction = APIActionCodes.NoAction) : base(error)
		{
			ApiAction = apiAction;
		}
	}

}
