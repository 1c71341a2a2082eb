namespace Core.BL
{
	/// <summary>
	/// How a cart is checked out: its items one by one (singles), together as an express or a system, or one item as a
	/// quick bet.
	/// </summary>
	public enum CheckoutMode
	{
		Odinar,
		Express,
		System,
		QuickBet
	}
}
