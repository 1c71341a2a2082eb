namespace Core.DL
{
	/// <summary>
	/// Codes of a Parse-type CallError: the stage at which a reply could not be read.
	/// </summary>
	public enum ParseErrorCodes
	{
		GeneralError = 0,
		JsonError = 1,
		EnvelopeError = 2
	}
}
