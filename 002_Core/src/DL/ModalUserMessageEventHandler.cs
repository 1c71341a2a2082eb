namespace Core.DL
{
	/// <summary>
	/// Handler for ModalUserMessageEventArgs; sender raised it.
	/// </summary>
	public delegate void ModalUserMessageEventHandler(object sender, ModalUserMessageEventArgs args);
}
