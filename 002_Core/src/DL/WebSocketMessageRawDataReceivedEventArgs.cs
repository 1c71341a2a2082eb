/*
 * Wraps one raw websocket message for event handlers: either the parsed reply dictionary with its
 * counter, modify date, socket type and message kind, or a CallError when receiving failed.
 */
using Core.BL;
using System.Collections.Generic;

namespace Core.DL
{
	public class WebSocketMessageRawDataReceivedEventArgs : BaseApiCallCompletedEventArgs
	{
		long modifyDate;
		long counter;
		WebSocketType type;
		WebSocketMessageType messageType;

		public long ModifyDate { get { return modifyDate; } set { modifyDate = value; } }
		public long Counter { get { return counter; } set { counter = value; } }
		public WebSocketType SocketType { get { return type; } set { type = value; } }
		public WebSocketMessageType MessageType { get { return messageType; } set { messageType = value; } }

		public WebSocketMessageRawDataReceivedEventArgs(long Counter, WebSocketType SocketType, WebSocketMessageType MessageType, long ModifyDate, Dictionary<string, object> Reply) : base(null)
		{
			this.Counter = Counter;
			this.SocketType = SocketType;
			this.MessageType = MessageType;
			this.ModifyDate = ModifyDate;
			this.Reply = Reply;
		}

		public WebSocketMessageRawDataReceivedEventArgs(CallError error) : base(error)
		{
		}

		public enum WebSocketMessageType
		{
			/// <summary>
			/// Unknown is 0, so an instance built by the error constructor keeps MessageType at
			/// Unknown and Counter and ModifyDate at 0.
			/// </summary>
			Unknown = 0, Events = 1, Coeffs = 2
		}		
	}
}
