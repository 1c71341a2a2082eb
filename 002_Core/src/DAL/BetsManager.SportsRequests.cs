/*
 * Fetches sports data through awaited calls: each static method awaits a request on the shared _me
 * instance's src, then passes the resulting ApiCallCompletedEventArgs to _me.GetSports to build
 * the returned GetSportsCompletedEventArgs. GetSports only runs after the request finishes,
 * because it consumes that result.
 */
using Core.BL;
using Core.DL;
using System;
using System.Threading;
using System.Threading.Tasks;
using Core.BL.Managers;

namespace Core.DAL
{
	public partial class BetsManager
	{
		/// <summary>
		/// The live and offline variants differ only in which src task they await, and both pass
		/// cancellationToken and scopeMarker through unchanged.
		/// </summary>
		public static async Task<Core.BL.Managers.BetsManager.GetSportsCompletedEventArgs> GetLiveSportsAsync(CancellationToken cancellationToken, string scopeMarker)
		{
			ApiCallCompletedEventArgs args = await BetsManager._me.src.GetLiveSportsTask(cancellationToken, scopeMarker);

			Core.BL.Managers.BetsManager.GetSportsCompletedEventArgs result = await BetsManager._me.GetSports(args);
			return result;
		}
		public static async Task<Core.BL.Managers.BetsManager.GetSportsCompletedEventArgs> GetOfflineSportsAsync(CancellationToken cancellationToken, string scopeMarker)
		{
			ApiCallCompletedEventArgs args = await BetsManager._me.src.GetOfflineSportsTask(cancellationToken, scopeMarker);

			Core.BL.Managers.BetsManager.GetSportsCompletedEventArgs result = await BetsManager._me.GetSports(args);
			return result;
		}
		/// <summary>
		/// champIds goes to the src call as given, and the result is converted by the same
		/// GetSports step.
		/// </summary>
		public static async Task<Core.BL.Managers.BetsManager.GetSportsCompletedEventArgs> GetOfflineChampionshipsAsync(CancellationToken cancellationToken, long[] champIds, string scopeMarker)
		{
			ApiCallCompletedEventArgs args = await BetsManager._me.src.GetOfflineChampionshipsTask(cancellationToken, champIds, scopeMarker);

			Core.BL.Managers.BetsManager.GetSportsCompletedEventArgs result = await BetsManager._me.GetSports(args);
			return result;
		}
	}
}
