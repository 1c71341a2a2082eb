namespace Core.BL
{
	/// <summary>
	/// The state of a placed bet (a cart item or system) after checkout, as getCheckoutStatus reports it by number
	/// (OrdId). NA (-1) is a bet whose state is not known yet; Modified is one the server is still processing;
	/// Failured is the app's name for Declined.
	/// </summary>
	public enum CheckoutState
	{
		NA = -1,
		NotProcessed = 0,
		Accepted = 1,
		Declined = 2,
		Modified = 3,
		Failured = Declined
	}
}
