/*
 * Exposes score retrieval to the business layer by forwarding each call to the data-access
 * ScoresManager and returning its result unchanged. Results arrive as GetScoresCompletedEventArgs,
 * which holds SportType values keyed by long ids, a timestamp and an error.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using Core.DL;
using Core.BL;
using Core.BL.Managers;


namespace Core.BL.Managers
{
	public static partial class ScoresManager
	{
		[Serializable]
		public partial class GetScoresCompletedEventArgs:BasePayloadCompletedEventArgs<SportType>
		{
			/// <summary>
			/// Maps onto the inherited HttpModifyDate, so it has no storage of its own and reading
			/// or writing it changes the base value.
			/// </summary>
			public long ScoresModifyDate1{ get{ return base.HttpModifyDate; } set{ base.HttpModifyDate=value; }}
			/// <summary>
			/// The attribute excludes this field from serialization, unlike the base-backed
			/// ScoresModifyDate1.
			/// </summary>
			[NonSerialized]
			public long ScoresModifyDate2;
			public GetScoresCompletedEventArgs (Dictionary<long, SportType> reply, long timestamp, CallError error) : base (reply, timestamp, error)
			{

			}
		
			/// <summary>
			/// Also hands the deletedEvents ids to the base constructor.
			/// </summary>
			public GetScoresCompletedEventArgs (Dictionary<long, SportType> reply, List<long> deletedEvents, long timestamp, CallError error) : base (reply, deletedEvents, timestamp, error)
			{
			}
		
		}
	
		public static async Task<GetScoresCompletedEventArgs> GetLiveScoresTaskAsync (CancellationToken token, long md, string LangIso3)
		{
			return await Core.DAL.ScoresManager.GetLiveScoresTaskAsync (token, md, LangIso3);
		}

		public static async Task<GetScoresCompletedEventArgs> GetScoresTask (CancellationToken token, DateTime date, long md, string LangIso3)
		{
			
			return await Core.DAL.ScoresManager.GetScoresTaskAsync (token, date, md, LangIso3);
		}

		/// <summary>
		/// Takes two modify stamps and passes CacheResult, which defaults to true, on unchanged.
		/// </summary>
		public static async Task<GetScoresCompletedEventArgs> GetScoresTask (CancellationToken token, DateTime date, long md1, long md2, string LangIso3, bool CacheResult = true)
		{
			return await Core.DAL.ScoresManager.GetScoresTaskAsync (token, date, md1, md2, LangIso3, CacheResult);
		}

		/// <summary>
		/// The merge of both payloads for the date happens entirely in the data-access layer.
		/// </summary>
		public static async Task<GetScoresCompletedEventArgs> GetMergedScoresTask(GetScoresCompletedEventArgs scores1, GetScoresCompletedEventArgs scores2, DateTime date)
		{
			return await Core.DAL.ScoresManager.MergeScores (scores1, scores2, date);
		}
	}
}
