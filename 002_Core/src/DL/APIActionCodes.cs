namespace Core.DL
{
	/// <summary>
	/// The "action" of a reply envelope: what the server asks the client to do besides reading the reply.
	/// </summary>
	public enum APIActionCodes
	{
		NoAction = 0,
		SwitchToNextIp = 1,
		ReSelectSegment = 2
	}
}
