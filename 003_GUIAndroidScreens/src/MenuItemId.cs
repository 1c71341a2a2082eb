namespace GUIAndroid.Screens
{
	/// <summary>
	/// Entries of the sliding menu; the menu adapter gives them as row ids, SelectItem opens the
	/// screen of each.
	/// </summary>
	public enum MenuItemId
	{
		AccountHistory = 1,
		AccountInfo,
		AccountOperations,
		AccountWithdrawals,
		ApplicationExit,
		Authorization,
		Bets,
		CalculatedBets,
		Cart,
		CurrentBets,
		Deposit,
		Help,
		Helpdesk,
		LanleZa,
		LiveCalendar,
		LiveCart,
		LiveScores,
		Logout,
		News,
		Notifications,
		Scores,
		Settings,
		Toto,
		Withdraw
	}
}
