namespace Core.BL
{
	/// <summary>
	/// What the user set on a cart item or system (its stake, bonus and whether the bonus is on), kept across a cart
	/// reload.
	/// </summary>
	public class CartItemState
	{
		public double? Sum { get; set; }
		public double? Bonus { get; set; }
		public bool BonusEnabled { get; set; }

		public CartItemState(double? sum, double? bonus, bool bonusEnabled)
		{
			Sum = sum;
			Bonus = bonus;
			BonusEnabled = bonusEnabled;
		}
	}
}
