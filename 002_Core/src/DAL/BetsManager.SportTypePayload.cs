/*
 * Turns a completed sports API reply into a sport-type payload: a dictionary of sport types from
 * GetSports, the list of numeric "ids", and the optional "topSportId". Both overloads run the same
 * steps inside a started task and write any failure back into the incoming
 * apiCallCompletedEventArgs.Error. That shared error then travels into the returned event args.
 * The overloads differ only in how a bad id entry is reported.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;


namespace Core.DAL {
	public partial class BetsManager {
		public async Task<Core.BL.SportTypePayloadCompletedEventArgs> SportTypePayloadAsync(Core.DL.ApiCallCompletedEventArgs apiCallCompletedEventArgs, bool isSnapshot = false)
		{
			Dictionary<long, Core.BL.SportType> sportTypesDictionary = null;
			List<long> sportTypesIdsList = null;
			long topSportId = 0L;
			// StartNew with an async lambda returns a Task<Task>, so the second await is what
			// waits for the parsing to finish; with a single await the locals could still be unset
			// at return.
			await await Task.Factory.StartNew<Task>(async () =>
			{
				// If the call already failed, nothing is parsed and the result carries null, null,
				// 0 and the original error.
				if (apiCallCompletedEventArgs.Error == null)
				{
					sportTypesDictionary = new Dictionary<long, Core.BL.SportType>();
					Core.BL.Managers.BetsManager.GetSportsCompletedEventArgs getSportsCompletedEventArgs = await this.GetSports(apiCallCompletedEventArgs);
					if (getSportsCompletedEventArgs.Error != null)
					{
						// A GetSports error is recorded, but parsing of ids and topSportId still
						// goes on.
						apiCallCompletedEventArgs.Error = getSportsCompletedEventArgs.Error;
					}
					sportTypesDictionary = getSportsCompletedEventArgs.Reply;
					try
					{
						if (BaseParser.HasOptionalAttribute(apiCallCompletedEventArgs.Reply, "ids", typeof(List<object>)))
						{
							sportTypesIdsList = new List<long>();
							foreach (object current in (apiCallCompletedEventArgs.Reply["ids"] as List<object>))
							{
								try
								{
									// This is an unboxing cast, so only boxed longs pass; for ids
									// [1, "x", 3] the list ends as [1, 3].
									sportTypesIdsList.Add((long)current);
								}
								catch (Exception ex)
								{
									// One notification per bad entry; the loop keeps going.
									Core.DL.CallError.ProcessNotification(apiCallCompletedEventArgs.Url, ex.Message);
								}
							}
						}
						if (BaseParser.HasOptionalAttribute(apiCallCompletedEventArgs.Reply, "topSportId", typeof(long)))
						{
							// Stays 0 when the attribute is missing.
							topSportId = (long)apiCallCompletedEventArgs.Reply["topSportId"];
						}
					}
					catch (Exception ex2)
					{
						Logging.Error(ex2.Message);
						// Any parse failure drops the dictionary, though an ids list already
						// filled is kept.
						sportTypesDictionary = null;
						apiCallCompletedEventArgs.Error = new Core.DL.CallError(Core.DL.CallError.ErrorTypes.Parse, 2L, apiCallCompletedEventArgs.Url, ex2.Message, null, null);
					}
				}
			});
			return new Core.BL.SportTypePayloadCompletedEventArgs(sportTypesDictionary, sportTypesIdsList, topSportId, apiCallCompletedEventArgs.Error).SetIsSnapshot(isSnapshot);
		}

		public async Task<Core.BL.BasePayloadCompletedEventArgs<Core.BL.SportType>> SportTypePayloadAsync(Core.DL.ApiCallCompletedEventArgs apiCallCompletedEventArgs, long[] sportTypeIds, bool isSnapshot = false)
		{
			Dictionary<long, Core.BL.SportType> sportTypesDictionary = null;
			List<long> sportTypesIdsList = null;
			long topSportId = 0L;
			await await Task.Factory.StartNew<Task>(async () =>
			{
				if (apiCallCompletedEventArgs.Error == null)
				{
					sportTypesDictionary = new Dictionary<long, Core.BL.SportType>();
					Core.BL.Managers.BetsManager.GetSportsCompletedEventArgs getSportsCompletedEventArgs = await this.GetSports(apiCallCompletedEventArgs);
					if (getSportsCompletedEventArgs.Error != null)
					{
						apiCallCompletedEventArgs.Error = getSportsCompletedEventArgs.Error;
					}
					sportTypesDictionary = getSportsCompletedEventArgs.Reply;
					try
					{
						if (BaseParser.HasOptionalAttribute(apiCallCompletedEventArgs.Reply, "ids", typeof(List<object>)))
						{
							sportTypesIdsList = new List<long>();
							foreach (object current in (apiCallCompletedEventArgs.Reply["ids"] as List<object>))
							{
								try
								{
									sportTypesIdsList.Add((long)current);
								}
								catch (Exception ex)
								{
									// Here a bad entry is only logged, not raised as a
									// notification.
									Logging.Error(ex.Message);
								}
							}
						}
						if (BaseParser.HasOptionalAttribute(apiCallCompletedEventArgs.Reply, "topSportId", typeof(long)))
						{
							topSportId = (long)apiCallCompletedEventArgs.Reply["topSportId"];
						}
					}
					catch (Exception ex2)
					{
						Logging.Error(ex2.Message);
						sportTypesDictionary = null;
						apiCallCompletedEventArgs.Error = new Core.DL.CallError(Core.DL.CallError.ErrorTypes.Parse, 2L, apiCallCompletedEventArgs.Url, ex2.Message, null, null);
					}
				}
			});
			// The snapshot flag is set on the result after construction.
			return new Core.BL.SportTypePayloadCompletedEventArgs(sportTypesDictionary, sportTypesIdsList, topSportId, apiCallCompletedEventArgs.Error).SetIsSnapshot(isSnapshot);
		}

	}
}
