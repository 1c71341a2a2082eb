/*
 * Carries the outcome of a future live events API call: a map of sport types keyed by long, plus
 * the call error held by the base class.
 */
using System.Collections.Generic;
using Core.DAL;
using Core.DL;
using fastJSON;

namespace Core.BL.Managers
{
	public static partial class BetsManager
	{
		#region Classes

		public class GetFutureLiveEventsCompletedEventArgs : BaseApiCallCompletedEventArgs
		{
			#region Properties

			public Dictionary<long, SportType> Reply;

			#endregion
			#region Constructors

		    /// <summary>
		    /// Reply keeps the caller's dictionary reference as it is, with no copy or null check.
		    /// </summary>
		    public GetFutureLiveEventsCompletedEventArgs(
                Dictionary<long, SportType> reply,
                CallError error)
				: base(error)
            {   Reply = reply; }

			#endregion
		}
        #endregion
    }
}
