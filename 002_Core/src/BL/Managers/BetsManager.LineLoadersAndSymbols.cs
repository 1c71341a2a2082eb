/*
 * Adapts the data-access BetsManager for the business layer. It relays that layer's web-socket
 * messages through its own static event. It builds an ordered list of names describing a betting
 * coefficient. It turns REST results for sports, championships, events and extras into
 * completed-event argument objects. Each loader awaits one DAL call and then follows the same
 * rule: a null result throws, an error with no data rethrows that error, an error with some data
 * returns the data with the error attached, and success returns the data alone.
 */
using System;
using System.Collections.Generic;
using Core.DL;
using System.Linq;
using Core.DAL;
using Core.MD;
using System.Threading.Tasks;
using System.Threading;
using System.Net.Http;

namespace Core.
BL.Managers
{
	public static partial
		class
			BetsManager
	{
		/// <summary>
		/// Starts with an empty delegate, so raising the event with no subscribers does not fail;
		/// subscribers receive every message relayed from the DAL event.
		/// </summary>
		public static event WebSocketMessageReceivedEventHandler WebSocketMessageReceivedEvent = delegate { };
		static BetsManager()
		{
			// The DAL handler is attached once, the first time any static member of this class is
			// used, and is never detached, so the relay lasts for the life of the process.
			DAL.BetsManager.WebSocketMessageReceivedEvent += OnWebSocketMessageReceivedEvent;
		}

		/// <summary>
		/// Returns names from outermost to innermost, skipping blank ones: great-grandparent group,
		/// grandparent group, the reference coefficient text, then the coefficient's own name. The
		/// coefficient must be in its parent's Coefficients; otherwise IndexOf gives -1 and
		/// RemoveRange throws.
		/// </summary>
		public static List<string> GetSymbolicRepresentation(BetCoefficient coefficient)
		{
			List<string> result = new List<string>();
			if (!string.IsNullOrWhiteSpace(coefficient.Name))
			{
				// This own name comes first here and ends up last after the final Reverse, unless
				// a Fora reference removes it.
				result.Add(coefficient.Name);
			}

			BetsGroup group = coefficient.Parent;
			if (group != null)
			{
				// ToList makes a separate list, so the removal below leaves the group's own
				// collection untouched.
				var coefficients = group.Coefficients.Values.ToList();

				var index = coefficients.IndexOf(coefficient);
				// Keeps only the coefficients enumerated before this one. For example, values [A,
				// B, C] with coefficient C give index 2 and remCount 1, leaving [A, B]; Reverse
				// turns that into [B, A], so the nearest earlier coefficient is tested first.
				var remCount = coefficients.Count - coefficients.IndexOf(coefficient);

				coefficients.RemoveRange(index, remCount);
				coefficients.Reverse();

				// The reference is the nearest earlier coefficient that is not Common, has a
				// non-zero bet id and has a blank name; if none qualifies, no reference text is
				// added.
				var reference = coefficients.Where(c => c != null && c.CoefficientType != BetCoefficient.ValueType.Common && c.IdBet.HasValue && c.IdBet.Value != 0 && string.IsNullOrWhiteSpace(c.Name)).FirstOrDefault();

				if (reference != null)
				{
					var refType = reference.CoefficientType;
					if (refType == BetCoefficient.ValueType.Fora)
					{
						// For a Fora reference the coefficient's own name is dropped and replaced
						// by "Name / Value" of the reference; the text has that form whatever the
						// sign of Value.
						if (result.Count > 0)
							result.RemoveAt(0);
						if (reference.Value > 0)
							result.Add(string.Format("{0} / {1}", reference.Name, reference.Value.ToString()));
						else
							result.Add(string.Format("{0} / {1}", reference.Name, reference.Value.ToString()));
					}
					else if (refType == BetCoefficient.ValueType.Total)
					{
						// A Total reference keeps the own name and adds "Name / Value" after it.
						result.Add(reference.Name + " / " + reference.Value.ToString());
					}
					else
					{
						// Any other non-Common type adds only the reference's name.
						result.Add(reference.Name);
					}
				}

				// Ancestors are appended innermost first, so the final Reverse puts the topmost
				// level first.
				if (coefficient.Parent.Parent != null)
				{
					if (!string.IsNullOrWhiteSpace(coefficient.Parent.Parent.Name))
					{
						result.Add(coefficient.Parent.Parent.Name);
					}

					if (coefficient.Parent.Parent.Parent != null
						&& !string.IsNullOrWhiteSpace(coefficient.Parent.Parent.Parent.Name))
					{
						result.Add(coefficient.Parent.Parent.Parent.Name);
					}
				}
			}
			// Example: [own, ref, grandparent, great-grandparent] becomes [great-grandparent,
			// grandparent, ref, own]; with a Fora reference it is [great-grandparent, grandparent,
			// ref] instead.
			result.Reverse();
			return result;
		}
		/// <summary>
		/// Forwards each DAL message unchanged to this class's subscribers.
		/// </summary>
		private static void OnWebSocketMessageReceivedEvent(WebSocketMessageReceivedEventArgs e)
		{
			if (WebSocketMessageReceivedEvent != null)
				WebSocketMessageReceivedEvent(e);
		}

		/// <summary>
		/// Loads the offline sports list for the language LangIso3, passing token through to the
		/// DAL call.
		/// </summary>
		public static async
			Task<GetSportsCompletedEventArgs>
				GetOfflineSportsTaskAsync(CancellationToken token, string
					LangIso3)
		{
			GetSportsCompletedEventArgs result = null;

			var restCallResult = await
				DAL.BetsManager.GetOfflineSportsListTask(token, LangIso3);

			// A null DAL result carries neither data nor an error to report, so a bare Exception
			// is thrown.
			if (restCallResult == null) { throw new Exception(); }


			// An error is fatal only when nothing was parsed. If some data arrived, it is returned
			// with the error attached, so callers get partial results and can still inspect the
			// error.
			if (restCallResult.Exception != null)
			{
				if (restCallResult.Data == null
					|| restCallResult.Data.Count == 0)
				{
					throw restCallResult.Exception;
				}
				else
				{
					result = new GetSportsCompletedEventArgs(
						restCallResult.Data,
						restCallResult.ElapsedWebCallTime,
						restCallResult.ElapsedParsingTime,
						restCallResult.Exception);
				}
			}
			else
			{
				// Success path: the args carry the data plus web-call and parsing times, with no
				// exception.
				result = new GetSportsCompletedEventArgs(
					restCallResult.Data,
					restCallResult.ElapsedWebCallTime,
					restCallResult.ElapsedParsingTime);
			}

			return result;
		}
		/// <summary>
		/// Same result contract as GetOfflineSportsTaskAsync, applied to the live sports list.
		/// </summary>
		public static async
			Task<GetSportsCompletedEventArgs>
				GetLiveSportsTaskAsync(CancellationToken token, string
					LangIso3)
		{
			GetSportsCompletedEventArgs result = null;

			var restCallResult =
					await DAL.BetsManager.GetLiveSportsListTask(token, LangIso3);

			if (restCallResult == null) { throw new Exception(); }


			if (restCallResult.Exception != null)
			{
				if (restCallResult.Data == null
					|| restCallResult.Data.Count == 0)
				{
					throw restCallResult.Exception;
				}
				else
				{
					result = new GetSportsCompletedEventArgs(
						restCallResult.Data,
						restCallResult.ElapsedWebCallTime,
						restCallResult.ElapsedParsingTime,
						restCallResult.Exception);
				}
			}
			else
			{
				result = new GetSportsCompletedEventArgs(
					restCallResult.Data,
					restCallResult.ElapsedWebCallTime,
					restCallResult.ElapsedParsingTime);
			}

			return result;
		}
		/// <summary>
		/// Same contract, for the offline championships of the given sportIds; the result is still
		/// GetSportsCompletedEventArgs.
		/// </summary>
		public static async
			Task<GetSportsCompletedEventArgs>
				GetOfflineChampionshipsTaskAsync(CancellationToken token, long[]
					sportIds, string LangIso3)
		{
			GetSportsCompletedEventArgs result = null;

			var restCallResult =
					await DAL.BetsManager.
						GetOfflineChampionshipsListTask(token, sportIds, LangIso3);

			if (restCallResult == null) { throw new Exception(); }


			if (restCallResult.Exception != null)
			{
				if (restCallResult.Data == null
					|| restCallResult.Data.Count == 0)
				{
					throw restCallResult.Exception;
				}
				else
				{
					result = new GetSportsCompletedEventArgs(
						restCallResult.Data,
						restCallResult.ElapsedWebCallTime,
						restCallResult.ElapsedParsingTime,
						restCallResult.Exception);
				}
			}
			else
			{
				result = new GetSportsCompletedEventArgs(
					restCallResult.Data,
					restCallResult.ElapsedWebCallTime,
					restCallResult.ElapsedParsingTime);
			}

			return result;
		}
		/// <summary>
		/// Loads offline events for the given championshipsIds, with or without extras, under the
		/// shared error contract.
		/// </summary>
		public static async
			Task<GetSportsCompletedEventArgs>
				GetOfflineEventsByChampTaskAsync(CancellationToken token, long[]
					championshipsIds, bool withExtras, string LangIso3)
		{
			GetSportsCompletedEventArgs result = null;
			BetsParseResult<SportType> restCallResult = null;
			// withExtras only selects which DAL call runs. Both calls return
			// BetsParseResult<SportType>, so the checks below are shared.
			if (withExtras)
				restCallResult = await DAL.BetsManager.
						GetOfflineEventsWithExtrasByChampListTask(token, championshipsIds, LangIso3);
			else
				restCallResult = await DAL.BetsManager.
						GetOfflineEventsByChampListTask(token, championshipsIds, LangIso3);

			if (restCallResult == null) { throw new Exception(); }


			if (restCallResult.Exception != null)
			{
				if (restCallResult.Data == null
					|| restCallResult.Data.Count == 0)
				{
					throw restCallResult.Exception;
				}
				else
				{
					result = new GetSportsCompletedEventArgs(
						restCallResult.Data,
						restCallResult.ElapsedWebCallTime,
						restCallResult.ElapsedParsingTime,
						restCallResult.Exception);
				}
			}
			else
			{
				result = new GetSportsCompletedEventArgs(
					restCallResult.Data,
					restCallResult.ElapsedWebCallTime,
					restCallResult.ElapsedParsingTime);
			}

			return result;
		}
		/// <summary>
		/// Same as GetOfflineEventsByChampTaskAsync, but events are selected by sportIds.
		/// </summary>
		public static async
			Task<GetSportsCompletedEventArgs>
				GetOfflineEventsBySportTaskAsync(CancellationToken token, long[]
					sportIds, bool withExtras, string LangIso3)
		{
			GetSportsCompletedEventArgs result = null;
			BetsParseResult<SportType> restCallResult = null;

			// withExtras picks the DAL call that also loads extras; the handling after the call
			// does not depend on it.
			if (withExtras)
				restCallResult = await DAL.BetsManager.
						GetOfflineEventsWithExtrasBySportListTask(token, sportIds, LangIso3);
			else
				restCallResult = await DAL.BetsManager.
						GetOfflineEventsBySportListTask(token, sportIds, LangIso3);

			if (restCallResult == null) { throw new Exception(); }


			if (restCallResult.Exception != null)
			{
				if (restCallResult.Data == null
					|| restCallResult.Data.Count == 0)
				{
					throw restCallResult.Exception;
				}
				else
				{
					result = new GetSportsCompletedEventArgs(
						restCallResult.Data,
						restCallResult.ElapsedWebCallTime,
						restCallResult.ElapsedParsingTime,
						restCallResult.Exception);
				}
			}
			else
			{
				result = new GetSportsCompletedEventArgs(
					restCallResult.Data,
					restCallResult.ElapsedWebCallTime,
					restCallResult.ElapsedParsingTime);
			}

			return result;
		}
		/// <summary>
		/// Loads offline extras for the given eventsIds. The contract is the same, but the result
		/// is wrapped in GetExtrasCompletedEventArgs.
		/// </summary>
		public static async
			Task<GetExtrasCompletedEventArgs>
				GetOfflineExtrasTaskAsync(CancellationToken token, long[]
					eventsIds, string LangIso3)
		{
			GetExtrasCompletedEventArgs result = null;

			var restCallResult = await
				DAL.BetsManager.GetOfflineExtrasListTask(token, eventsIds, LangIso3);

			// As in the other loaders, a null result throws a bare Exception before any data is
			// examined.
			if (restCallResult == null) { throw new Exception(); }


			if (restCallResult.Exception != null)
			{
				if (restCallResult.Data == null
					|| restCallResult.Data.Count == 0)
				{
					throw restCallResult.Exception;
				}
				else
				{
					result = new GetExtrasCompletedEventArgs(
						restCallResult.Data,
						restCallResult.ElapsedWebCallTime,
						restCallResult.ElapsedParsingTime,
						restCallResult.Exception);
				}
			}
			else
			{
				result = new GetExtrasCompletedEventArgs(
					restCallResult.Data,
					restCallResult.ElapsedWebCallTime,
					restCallResult.ElapsedParsingTime);
			}

			return result;
		}
		/// <summary>
		/// Loads offline events with extras for expandedEventsIds. timeStamp is passed to the DAL
		/// unchanged, and the result is the generic BasePayloadCompletedEventArgs&lt;SportType&gt;.
		/// </summary>
		public static async
			Task<BasePayloadCompletedEventArgs<SportType>>
				GetOfflineEventsWithExtrasTaskAsync(CancellationToken token, long[]
					expandedEventsIds, long timeStamp, string LangIso3)
		{
			BasePayloadCompletedEventArgs<SportType> result = null;

			var restCallResult = await
				DAL.BetsManager.GetOfflineEventsWithExtrasTask(token,
				expandedEventsIds, timeStamp, LangIso3);

			if (restCallResult == null) { throw new Exception(); }

			// Partial data with an error is returned rather than thrown; only an error with no
			// data is rethrown.
			if (restCallResult.Exception != null)
			{
				if (restCallResult.Data == null
					|| restCallResult.Data.Count == 0)
				{
					throw restCallResult.Exception;
				}
				else
				{
					result = new BasePayloadCompletedEventArgs<SportType>(
						restCallResult.Data,
						restCallResult.ElapsedWebCallTime,
						restCallResult.ElapsedParsingTime,
						restCallResult.Exception);
				}
			}
			else
			{
				result = new BasePayloadCompletedEventArgs<SportType>(
					restCallResult.Data,
					restCallResult.ElapsedWebCallTime,
					restCallResult.ElapsedParsingTime);
			}

			return result;
		}

		/// <summary>
		/// Same as GetOfflineEventsWithExtrasTaskAsync, but it calls the DAL variant keyed by
		/// eventsIds.
		/// </summary>
		public static async
			Task<BasePayloadCompletedEventArgs<SportType>>
				GetOfflineEventsWithExtrasByEventTaskAsync(CancellationToken
					token, long[] eventsIds, long timeStamp, string LangIso3)
		{
			BasePayloadCompletedEventArgs<SportType> result = null;

			var restCallResult = await
				DAL.BetsManager.GetOfflineEventsWithExtrasByEventTask(token,
				eventsIds, timeStamp, LangIso3);

			if (restCallResult == null) { throw new Exception(); }


			if (restCallResult.Exception != null)
			{
				if (restCallResult.Data == null
					|| restCallResult.Data.Count == 0)
				{
					throw restCallResult.Exception;
				}
				else
				{
					result = new BasePayloadCompletedEventArgs<SportType>(
						restCallResult.Data,
						restCallResult.ElapsedWebCallTime,
						restCallResult.ElapsedParsingTime,
						restCallResult.Exception);
				}
			}
			else
			{
				result = new BasePayloadCompletedEventArgs<SportType>(
					restCallResult.Data,
					restCallResult.ElapsedWebCallTime,
					restCallResult.ElapsedParsingTime);
			}

			return result;
		}

		/// <summary>
		/// Loads all offline events for LangIso3 with no id filter, returning
		/// GetSportsCompletedEventArgs under the shared error contract.
		/// </summary>
		public static async
			Task<GetSportsCompletedEventArgs>
				GetOfflineEventsTaskAsync(CancellationToken token, string
					LangIso3)
		{
			GetSportsCompletedEventArgs result = null;

			var restCallResult = await
				DAL.BetsManager.GetOfflineEventsTask(token, LangIso3);

			if (restCallResult == null) { throw new Exception(); }

			if (restCallResult.Exception != null)
			{
				if (restCallResult.Data == null
					|| restCallResult.Data.Count == 0)
				{
					// The DAL's own exception object is rethrown, so callers see the original
					// exception type.
					throw restCallResult.Exception;
				}
				else
				{
					result = new GetSportsCompletedEventArgs(
						restCallResult.Data,
						restCallResult.ElapsedWebCallTime,
						restCallResult.ElapsedParsingTime,
						restCallResult.Exception);
				}
			}
			else
			{
				result = new GetSportsCompletedEventArgs(
					restCallResult.Data,
					restCallResult.ElapsedWebCallTime,
					restCallResult.ElapsedParsingTime);
			}

			return result;
		}
	}
}
