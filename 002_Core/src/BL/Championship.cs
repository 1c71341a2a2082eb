using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Core.BL
{
	/// <summary>
	/// A championship (tournament) of a sport, holding its events. Written from its callers; the first commit names it
	/// and does not contain it.
	/// </summary>
	[Serializable]
	public class Championship : SportEntity, ICloneable
	{
		public Dictionary<long, SportEvent> Events { get; set; }

		public long EventsCount { get; set; }

		public Dictionary<string, long> EventsCountByPeriod { get; set; }

		public DateTime? ClosestEvent { get; set; }

		/// <summary>
		/// A long-term championship (outrights and the like) rather than one of dated matches.
		/// </summary>
		public bool IsLongTerm { get; set; }

		public bool IsOutdated { get; set; }

		/// <summary>
		/// The ordering rules the server sends with the championship, as given.
		/// </summary>
		public List<string> OrderingRules { get; protected set; }

		/// <summary>
		/// Like an event in its championship, a championship made with a parent sport enters that sport's
		/// Championships (under a lock on that dictionary), unless the sport already holds one with this id.
		/// </summary>
		public Championship(long id, string name, SportType parent = null)
			: base(id, parent)
		{
			Name = name;
			Events = new Dictionary<long, SportEvent>();
			EventsCountByPeriod = new Dictionary<string, long>();
			OrderingRules = new List<string>();
			if (parent != null)
			{
				lock (parent.Championships)
				{
					if (!parent.Championships.ContainsKey(id))
						parent.Championships.Add(id, this);
				}
			}
		}

		public void SetOrderingRules(List<object> rules)
		{
			OrderingRules = rules.Where(r => r != null).Select(r => Convert.ToString(r)).ToList();
		}

		/// <summary>
		/// Puts the events in the order of Order, then start time, then id.
		/// </summary>
		public void SortEvents()
		{
			Events = Events.Values.OrderBy(e => e.Order).ThenBy(e => e.BeginTimeUnixtimestamp).ThenBy(e => e.Id).ToDictionary(e => e.Id);
		}

		/// <summary>
		/// The clone has the championship's own fields, no parent and no events.
		/// </summary>
		public object Clone()
		{
			return new Championship(Id, Name)
			{
				Order = Order,
				EventsCount = EventsCount,
				EventsCountByPeriod = new Dictionary<string, long>(EventsCountByPeriod),
				ClosestEvent = ClosestEvent,
				IsLongTerm = IsLongTerm,
				OrderingRules = new List<string>(OrderingRules)
			};
		}
	}
}
