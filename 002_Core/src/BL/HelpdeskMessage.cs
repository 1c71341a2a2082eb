/*
 * Holds one helpdesk message as a mutable record with an id, a status from StatusEnum, the text, a
 * DateTime timestamp and a separate Int64 creation timestamp, all set by the constructor.
 */
using System;

namespace Core.BL
{
	public class HelpdeskMessage
	{
		/// <summary>
		/// Each member has an explicit number, so reordering members keeps their values; Unknown is
		/// 0 and is what a StatusEnum field holds by default.
		/// </summary>
		public enum StatusEnum
		{
			Unknown = 0,
			UserMessage = 1,
			OperatorMessage = 2,
			UserFromDomain = 3,
			WriteMessageAndWaitForOperator = 4,
			Type5 = 5,
			Type6 = 6,
			// The app's states of a message the user is sending.
			Sending = 7,
			Sent = 8,
			Failed = 9,
			NotSent = 10,
		}
		Int64 _id;
		StatusEnum _status;
		String _message;
		DateTime _timestamp;
		/// <summary>
		/// Kept apart from Timestamp as a raw Int64; nothing here converts between the two.
		/// </summary>
		Int64 _creationTimestamp;
		String _username;
		
		public Int64 Id {
			get { return _id; }
			set { _id = value; }
		}
		
		public StatusEnum Status {
			get { return _status; }
			set { _status = value; }
		}
		
		public String Message {
			get { return _message; }
			set { _message = value; }
		}
		
		public DateTime Timestamp {
			get { return _timestamp; }
			set { _timestamp = value; }
		}
		
		public Int64 CreationTimestamp {
			get { return _creationTimestamp; }
			set { _creationTimestamp = value; }
		}
		
		public String Username {
			get { return _username; }
			set { _username = value; }
		}
		
		/// <summary>
		/// Username is not a parameter, so it stays null until set through its property.
		/// </summary>
		public HelpdeskMessage (
			Int64 id,
			HelpdeskMessage.StatusEnum status,
			String message,
			DateTime timestamp,
			Int64 creationTimestamp)
		{
			Id = id;
			Status = status;
			Message = message;
			Timestamp = timestamp;
			CreationTimestamp = creationTimestamp;
		}
	}
}
