namespace Core.DAL
{
	/// <summary>
	/// Reply keys, date format and node paths that the scores parsers name and none of the pieces declares. The keys are
	/// the ones the live events parser of the first commit (BetsManager.LiveSportsFill.cs) reads for the same things: sports,
	/// championships and events under "sports", "championships", "events", each with "id" and "title", the sides "p1" and
	/// "p2", "score", "additionalScore", "currentText", "comment", "stat" and the start "timeBeginNoTZ".
	/// </summary>
	public partial class ScoresManager
	{
		const string kReplyField = "sports";
		const string KTypeId = "id";
		const string kTypeName = "title";
		const string ChampionShipsFieldName = "championships";
		const string ChampionShipId = "id";
		const string ChampionShipName = "title";
		const string EventsFieldName = "events";
		const string kEventId = "id";
		const string kPart1 = "p1";
		const string ScorePart2 = "p2";
		const string ScorePart1 = "score";
		const string ScorePart3 = "additionalScore";
		const string IntermediateScoresName = "currentText";
		const string CommenPart1 = "comment";
		const string StatLinkName = "stat";
		const string kEventDateStart = "timeBeginNoTZ";
		const string kApiFormatFullDate = "yyyy-MM-dd HH:mm:ss";

		/// <summary>
		/// State of a live event: 0 paused, 1 running, 2 finished.
		/// </summary>
		const string kEventState = "state";

		/// <summary>
		/// Extra scores of an event: a list of {group (optional), name (optional), value, kind}.
		/// </summary>
		const string ExtraScoresGroupName = "extraScores";
		const string kGroupName = "group";
		const string kUnitName = "name";
		const string kUnitValue = "value";
		const string kUnitKind = "kind";

		/// <summary>
		/// Ids of the events a live scores reply subscribes the client to, and the reply's modify date.
		/// </summary>
		const string kSubscribesField = "subscribes";
		const string ScoresModifyDateFieldName = "modifyDate";

		const string kFormatReplyPath = "sports[{0}]";
		const string FormatChampionship = "{0}/championships[{1}]";
		const string SubscribedFormatChampionship = "championships[{0}]";
		const string ChampoinShipEventPath = "{0}/events[{1}]";
		const string ExtrasEventPath = "{0}/extraScores";
		const string kCannotParse = "Wrong date of the event {0}: {1}";
	}
}
