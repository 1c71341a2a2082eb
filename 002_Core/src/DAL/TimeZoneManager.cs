/*
 * Gets the current server time through one shared instance that owns a TimeZoneSource. The static
 * async entry point awaits the raw reply from that source and passes it to the parser, which
 * builds the result arguments.
 */
using System;
using System.Threading.Tasks;
using System.Threading;
using Core.BL.Managers;
using Core.DL;
using Core.CoreUtils;


namespace Core.DAL
{
	public class TimeZoneManager
	{
		static TimeZoneManager()
		{
			_me = new TimeZoneManager();
		}

		protected TimeZoneManager()
		{
			_usTZ = new TimeZoneSource();
		}


		public Core.BL.Managers.TimeZoneManager.GetCurrentServerTimeEventArgs ParseGetCurrentServerTime(ApiCallCompletedEventArgs args)
		{
			DateTime? curTime = null;
			if ((null == args.Error) && (BaseParser.HasOptionalAttribute(args.Reply, Core.BL.Resources.unixTime, typeof(Int64), Core.BL.Resources.unixTime)))
			{
				try
				{
					// The Int64 unix timestamp is converted and then shifted by three hours. If
					// the call failed, the attribute is missing or parsing throws, the time stays
					// null. In the parse-failure case args.Error is still null, so the result
					// carries neither a time nor an error.
					curTime = CoreUtils.Utils.ConvertFromUnixTimestamp(Int64.Parse(args.Reply[Core.BL.Resources.unixTime].ToString())).AddHours(3);
				}
				catch(Exception)
				{
					curTime = null;
				}
			}
			return new Core.BL.Managers.TimeZoneManager.GetCurrentServerTimeEventArgs(curTime, args.Error);
		}

		public async static Task<Core.BL.Managers.TimeZoneManager.GetCurrentServerTimeEventArgs> GetCurrentServerTimeTaskAsync(CancellationToken token, string LangIso3)
		{
			return (_me.ParseGetCurrentServerTime(await _me._usTZ.GetCurrentServerTimeTask(token, LangIso3)));
		}

		private TimeZoneSource _usTZ;
		protected static TimeZoneManager _me;
	}
}
