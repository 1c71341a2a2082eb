using System;
using System.Collections.Generic;
using System.Linq;

namespace Core.BL
{
	/// <summary>
	/// A sport of the line or of live: the root of the sport → championship → event tree. Written from its callers
	/// (the parsers in DAL, the payload merges, the screens); the first commit names it and does not contain it.
	/// </summary>
	[Serializable]
	public class SportType : SportEntity, ICloneable
	{
		public Dictionary<long, Championship> Championships { get; set; }

		public long EventsCount { get; set; }

		/// <summary>
		/// Events of the sport per period filter key (the keys the server sends).
		/// </summary>
		public Dictionary<string, long> EventsCountByPeriod { get; set; }

		/// <summary>
		/// Start of the nearest event, when the server sends it.
		/// </summary>
		public DateTime? ClosestEvent { get; set; }

		public int? GroupsCount { get; set; }

		/// <summary>
		/// Marks a sport that a merge drops from the tree.
		/// </summary>
		public bool IsOutdated { get; set; }

		public SportType(long id, string name = null)
			: base(id, null)
		{
			Name = name;
			Championships = new Dictionary<long, Championship>();
			EventsCountByPeriod = new Dictionary<string, long>();
		}

		/// <summary>
		/// Sports ordered by Order, then by name, then by id (a new dictionary; its enumeration follows that order).
		/// </summary>
		public static Dictionary<long, SportType> SortSports(Dictionary<long, SportType> sports)
		{
			return sports.Values.OrderBy(s => s.Order).ThenBy(s => s.Name).ThenBy(s => s.Id).ToDictionary(s => s.Id);
		}

		/// <summary>
		/// Puts the championships in the order of Order, then name, then id.
		/// </summary>
		public void SortChampionships()
		{
			Championships = Championships.Values.OrderBy(c => c.Order).ThenBy(c => c.Name).ThenBy(c => c.Id).ToDictionary(c => c.Id);
		}

		/// <summary>
		/// The clone has the sport's own fields and no championships (callers add the ones they keep).
		/// </summary>
		public object Clone()
		{
			return new SportType(Id, Name)
			{
				Order = Order,
				EventsCount = EventsCount,
				EventsCountByPeriod = new Dictionary<string, long>(EventsCountByPeriod),
				ClosestEvent = ClosestEvent,
				GroupsCount = GroupsCount
			};
		}
	}
}
