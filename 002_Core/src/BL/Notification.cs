/*
 * Represents a notification whose identity is its Id alone. Equals and GetHashCode both use only
 * Id, so two instances with different Title, Message or Timestamp still count as equal.
 */
using System;

namespace Core.BL
{
	public class Notification
	{
		String mMessage;
		String mTitle;
		DateTime mTimestamp;
		Int64 mId;

		public String Message
		{
			get
			{
				return mMessage;
			}
			set
			{
				mMessage = value;
			}
		}

		public String Title
		{
			get
			{
				return mTitle;
			}
			set
			{
				mTitle = value;
			}
		}

		public DateTime Timestamp
		{
			get
			{
				return mTimestamp;
			}
			set
			{
				mTimestamp = value;
			}
		}

		public Int64 Id
		{
			get
			{
				return mId;
			}
			set
			{
				mId = value;
			}
		}

		/// <summary>
		/// Only the id is set; Title and Message stay null and Timestamp is default(DateTime) until
		/// assigned.
		/// </summary>
		public Notification(Int64 id)
		{
			Id = id;
		}

		/// <summary>
		/// Null and any non-Notification object are unequal, while subclasses of Notification pass
		/// the is check.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}
			if (!(obj is Notification))
			{
				return false;
			}
			return (obj as Notification).Id == Id;
		}

		/// <summary>
		/// This hash is derived from the Id, so equal notifications hash alike in
		/// hashed sets and dictionary keys.
		/// </summary>
		public override int GetHashCode()
		{
			return Id.GetHashCode();
		}

		public override string ToString()
		{
			// A null Title or Message formats as empty, e.g. id 5 with neither gives "Notify[5],
			// Title: , Message: ".
			return string.Format("Notify[{0}], Title: {1}, Message: {2}", Id, Title, Message);
		}
	}
}
