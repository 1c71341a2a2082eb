using System;
using System.Collections.Generic;

namespace Core.BL
{
	/// <summary>
	/// One line of an event's extra scores (corners, cards...): a single value or a named group of values. Written from
	/// the callers (the scores parser, the results screen); the first commit names these types and does not contain them.
	/// </summary>
	[Serializable]
	public abstract class ExtraScore
	{
		public string Name { get; set; }

		protected ExtraScore(string name)
		{
			Name = name;
		}
	}

	/// <summary>
	/// A named value. Made with an event, it enters the event's ExtraScores; made with a group, it enters the group.
	/// </summary>
	[Serializable]
	public class ExtraScoreSingle : ExtraScore
	{
		public string Value { get; set; }

		/// <summary>
		/// The kind of the value as the server names it.
		/// </summary>
		public string Kind { get; set; }

		public ExtraScoreSingle(long value, string kind, string name, SportEvent parent)
			: this(value, kind, name)
		{
			parent.ExtraScores.Add(this);
		}

		public ExtraScoreSingle(long value, string kind, string name, ExtraScoreGroup parent)
			: this(value, kind, name)
		{
			parent.Values.Add(this);
		}

		ExtraScoreSingle(long value, string kind, string name)
			: base(name)
		{
			Value = value.ToString();
			Kind = kind;
		}
	}

	/// <summary>
	/// A named group of values; made with an event, it enters the event's ExtraScores.
	/// </summary>
	[Serializable]
	public class ExtraScoreGroup : ExtraScore
	{
		public List<ExtraScoreSingle> Values { get; set; }

		public ExtraScoreGroup(string name, SportEvent parent)
			: base(name)
		{
			Values = new List<ExtraScoreSingle>();
			parent.ExtraScores.Add(this);
		}
	}
}
