/*
 * Two async methods fetch offline events for a set of champ or sport ids, hand the call result and
 * link prefix to z, then convert that same result into GetSports completion args.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Core.BL;
using Core.DL;
using GetSportsCompletedEventArgs = Core.BL.Managers.BetsManager.GetSportsCompletedEventArgs;

namespace Core.DAL
{
	public partial class BetsManager
	{
		public async Task<GetSportsCompletedEventArgs> SendOfflineGetSports(CancellationToken cancellationToken, long[] champIds, bool isEmbedded = false, string prefixLink="")
		{
			ApiCallCompletedEventArgs result = await _me.src.GetOfflineEventsByChampTask(cancellationToken, champIds, isEmbedded, prefixLink);
			// Awaiting z here means it finishes before GetSports reads the result.
			await z(prefixLink, result);
			return await _me.GetSports(result);
		}

		/// <summary>
		/// Same three-step flow as SendOfflineGetSports, but keyed by sport ids.
		/// </summary>
		public async Task<GetSportsCompletedEventArgs> SendOfflineGetSportsBySport(CancellationToken cancellationToken, long[] sportIds, bool isEmbedded = false, string prefixLink="")
		{
			ApiCallCompletedEventArgs result = await _me.src.GetOfflineEventsBySportTask(cancellationToken, sportIds, isEmbedded, prefixLink);
			await z(prefixLink, result);
			return await _me.GetSports(result);
		}
	}
}
