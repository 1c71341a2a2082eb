#pragma warning disable 1591,168,219,414

using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using Core.DL;
using Core.BL;
using System.Threading;
using Core.BL.Managers;
using Core.DL.Settings;
using Core.BL.PopularEvents;
using Core.BL.OutcomeCoeffs;
using Core.HL;
using Core.DAL.Sockets;
using Core.DAL.Sockets.Payloads;
using Ext.Collections;
using Core.DAL.Helpers;
using Core.BL.Infrastructure;
using Core.BL.Settings;
using Core.BL.OutcomeCoeffs.CollectionsEnchanced;

namespace Core.DAL
{
	public partial class BetsManager
	{
		#region Main methods and rest calls

		async Task<BL.Managers.BetsManager.GetSportsCompletedEventArgs> TransformToSportCollections (BL.BaseApiCallCompletedEventArgs a, bool isSnapshot)
		{
			Log.Call ();
			return null;
		}

		#region 4

		/// <summary>
		/// Wraps a.Error in sports arguments whose data part is null, so a consumer sees the
		/// failure without any sports. Nothing checks a itself, so passing null throws a
		/// NullReferenceException.
		/// </summary>
		BL.Managers.BetsManager.GetSportsCompletedEventArgs SetError (DL.ApiCallCompletedEventArgs a)
		{
			return new BL.Managers.BetsManager.GetSportsCompletedEventArgs (null, a.Error);
		}

		#endregion

		#region 5

		async Task<BL.Managers.BetsManager.GetExtrasCompletedEventArgs> TransformToEvents (DL.ApiCallCompletedEventArgs a)
		{
			Log.Call ();
			return null;
		}

		#endregion

		/// <summary>
		/// Because the method is async, return null gives a completed Task whose result is null,
		/// not a null Task. Awaiting callers must check the awaited value, not the task.
		/// </summary>
		public async Task<SportTypePayloadCompletedEventArgs> ParsePayloadLiveEventsDetailed (DL.ApiCallCompletedEventArgs args, bool isSnapshot)
		{
			Log.Call ();
			return null;
		}

		public async Task<BasePayloadCompletedEventArgs<SportType>> ParseOfflineEventsWithExtras (DL.ApiCallCompletedEventArgs args, bool isSnapshot, long[] eventIds = null)
		{
			Log.Call ();
			return null;
		}

		/// <summary>
		/// None of the parameters are read here, so groupsContainer comes back unchanged after the
		/// awaited call.
		/// </summary>
		async Task ParseExtra (SportEvent.GroupsContainer groupsContainer, 
			long extraId, 
			string extraName,
			string extraKey,
			long? groupId,
			Dictionary<string, object> jsonExtra, 
			string nowParsingEvent)
		{
			Log.Call ();
		}

		/// <summary>
		/// eventCoeffs is left as passed in. The method writes no groups for sportEvent.
		/// </summary>
		public async Task ParseCommonExtrasLine (
			Dictionary<long, SportEvent.GroupsContainer> eventCoeffs, 
			Dictionary<string, object> jsonEventExtras, 
			string nowParsingEvent,
			SportEvent sportEvent, 
			BL.BaseApiCallCompletedEventArgs args)
		{
			Log.Call ();
		}

		#region /offlineevents2

		async Task<BL.Managers.BetsManager.GetFutureLiveEventsCompletedEventArgs> TransformEventsToSportsWithEventsAndCoeffsFewer (DL.ApiCallCompletedEventArgs a)
		{
			Log.Call ();
			return null;
		}

		#endregion

		#region Offline sports

		/// <summary>
		/// No request is sent. The token and LangIso3 are never read, so cancelling the token has
		/// no effect on the null result.
		/// </summary>
		public static async Task<BL.Managers.BetsManager.GetSportsCompletedEventArgs> GetOfflineSportsTaskAsync (CancellationToken token, string LangIso3)
		{
			Log.Call ();
			return null;
		}

		#endregion

		#region liveapi/sports

		public static async Task<BL.Managers.BetsManager.GetSportsCompletedEventArgs> GetLiveSportsTaskAsync (CancellationToken token, string LangIso3)
		{
			Log.Call ();
			return null;
		}

		#endregion

		#region Offline events

		#endregion

		#region Offline championships

		public static async Task<BL.Managers.BetsManager.GetSportsCompletedEventArgs> GetOfflineChampionshipsTaskAsync (CancellationToken token, long[] sportIds, string LangIso3)
		{
			Log.Call ();
			return null;
		}

		#endregion

		#region toto/list

		/// <summary>
		/// Logs the call and yields null, just like GetAllFreshTotoTypes below. Awaiting either of
		/// them gives no toto list.
		/// </summary>
		async Task<BL.Managers.BetsManager.GetTotoListCompletedEventArgs> GetFixedTototypes (DL.ApiCallCompletedEventArgs a)
		{
			Log.Call ();
			return null;
		}

		async Task<BL.Managers.BetsManager.GetTotoListCompletedEventArgs> GetAllFreshTotoTypes (DL.ApiCallCompletedEventArgs a)
		{
			Log.Call ();
			return null;
		}

		#endregion

		async Task<BL.Managers.BetsManager.TotoCheckoutCompletedEventArgs> ParseTotoCheckout (DL.ApiCallCompletedEventArgs a)
		{
			Log.Call ();
			return null;
		}

		#region toto/winbets

		async Task<BL.Managers.BetsManager.GetTotoWinBetsCompletedEventArgs> DoWinBetsParse (DL.ApiCallCompletedEventArgs a)
		{
			Log.Call ();
			return null;
		}

		#endregion

		#region /totobets 

		async Task<BL.Managers.BetsManager.GetTotoBetsCompletedEventArgs> DoTotoBetsParse (DL.ApiCallCompletedEventArgs a)
		{
			Log.Call ();
			return null;
		}

		#endregion

		#region futurelivesportsevents

		/// <summary>
		/// Gives null after logging, the same as the sibling /offlineevents2 transform above.
		/// </summary>
		async Task<BL.Managers.BetsManager.GetFutureLiveEventsCompletedEventArgs> ParseFutureLiveEvents (DL.ApiCallCompletedEventArgs a)
		{
			Log.Call ();
			return null;
		}

		#endregion
		#endregion
	}
}
