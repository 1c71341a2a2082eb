using System;
using Core.DL;
using System.Threading.Tasks;
using System.Threading;
using Core.BL.Managers;


namespace Core.DAL
{
	public class GeolocationManager
	{
        #region const & static & vars

        /// <summary>
        /// One shared instance is created when the type is first used; the public static methods
        /// reach the data source and parser only through it, since the constructor is protected.
        /// </summary>
        static GeolocationManager vm = new GeolocationManager();
		GeolocationSource ds;
        #endregion
		protected GeolocationManager ()
		{
			ds = new GeolocationSource ();
		}
		#region private
		private Core.BL.Managers.GeolocationManager.IsAllowedRegionCompletedEventArgs ParseIsAllowedRegionReply(ApiCallCompletedEventArgs args)
		{
			bool isAllowed=false;
			// When the call already failed, parsing is skipped, isAllowed stays false and the
			// original error is passed through unchanged.
			if (args.Error == null) {
				try
				{
					BaseParser.CheckAttribute (args.Reply, "isAllowed", typeof(bool), "destroybasket");
					isAllowed= (bool)args.Reply["isAllowed"];
				}
				catch(Exception ex)
				{
					Logging.Error (ex.Message);
					isAllowed = false;
					// Any parse or cast failure yields false plus a Parse error carrying the URL
					// and exception message, so callers can tell it from a real refusal.
					args.Error = new CallError (CallError.ErrorTypes.Parse, CallError.ServerErrorCodes.StatusOk, args.Url, ex.Message, null, null);
				}
			}

			return new Core.BL.Managers.GeolocationManager.IsAllowedRegionCompletedEventArgs (isAllowed,args.Error);
		}
		#endregion
		#region public
		/// <summary>
		/// Asks by coordinates; the country-code overload below shares the same parsing and error
		/// handling.
		/// </summary>
		public static async Task<Core.BL.Managers.GeolocationManager.IsAllowedRegionCompletedEventArgs> IsAllowedRegionTaskAsync(CancellationToken token, double latitude, double longitude, string LangIso3)
		{
			ApiCallCompletedEventArgs reply = await GeolocationManager.vm.ds.IsAllowedRegionTask(token, latitude, longitude, LangIso3);
			return GeolocationManager.vm.ParseIsAllowedRegionReply(reply);
		}

	    public static async Task<Core.BL.Managers.GeolocationManager.IsAllowedRegionCompletedEventArgs> IsAllowedRegionTaskAsync(CancellationToken token, string countryIso, string LangIso3)
		{
			ApiCallCompletedEventArgs reply = await GeolocationManager.vm.ds.IsAllowedRegionTask(token, countryIso, LangIso3);
			return GeolocationManager.vm.ParseIsAllowedRegionReply(reply);
		}
		#endregion
	}
}
