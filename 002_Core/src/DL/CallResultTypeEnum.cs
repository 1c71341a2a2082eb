namespace Core.DL
{
	/// <summary>
	/// Codes of errors the BL gives its own callers (CallError.ErrorTypes.BL). NotAllowed is the refusal of a section the
	/// active segment doesn't allow, the code 6 that the toto calls of BetsManager give.
	/// </summary>
	public enum CallResultTypeEnum
	{
		NotAllowed = 6
	}
}
