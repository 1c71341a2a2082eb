namespace Core.BL
{
	/// <summary>
	/// How a cart item's coefficient, symbol or maximum changed since it was added. The pieces name the same three
	/// states in several ways: no change (None, Zero, Unchanged, Equals, No), a rise or a change of the symbol (Up,
	/// Raise, Increase, Conversely, Yes: a changed symbol is marked as Up), a fall (Down, Lower, Decrease).
	/// </summary>
	public enum ChangeDirection
	{
		None = 0,
		Up = 1,
		Down = 2,
		Zero = None,
		Unchanged = None,
		Equals = None,
		No = None,
		Raise = Up,
		Increase = Up,
		Conversely = Up,
		Yes = Up,
		Lower = Down,
		Decrease = Down
	}
}
