namespace Core.DL
{
	/// <summary>
	/// The WebSocket channels: live bets, line (pre-match) bets, live scores.
	/// </summary>
	public enum WebSocketType
	{
		Unknown = 0,
		LanleZa = 1,
		LineBets = 2,
		LiveScores = 3,
		// The names the app uses: the live events tree is the live bets channel.
		LiveTree = LanleZa,
		LiveBetBadges = 4,
		Snapshot = 5
	}
}
