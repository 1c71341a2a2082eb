/*
 * Holds the title and message for a modal user prompt plus a Close flag; all three are optional in
 * the constructor and stay settable afterwards.
 */
namespace Core.DL
{
	public class ModalUserMessageEventArgs
	{
		string title;
		string message;
		bool close;

		public string Title { get { return title; } set { title = value; } }
		public string Message { get { return message; } set { message = value; } }
		public bool Close { get { return close; } set { close = value; } }

		public ModalUserMessageEventArgs(string Title = null, string Message = null, bool Close = false)
		{
			this.Title = Title;
			this.Message = Message;
			this.Close = Close;
		}
	}

}
