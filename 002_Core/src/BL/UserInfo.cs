/*
 * Holds a user's id, username and status, with status kept as a raw Int64 rather than an enum, all
 * set by the constructor and mutable.
 */
using System;

namespace Core.BL
{
	public class UserInfo
	{
		Int64 _id;
		Int64 _status;
		String _username;

		public Int64 Id {
			get { return _id; }
			set { _id = value; }
		}
		
		public String Username {
			get { return _username; }
			set { _username = value; }
		}
		
		public Int64 Status {
			get { return _status; }
			set { _status = value; }
		}
		public UserInfo (Int64 id, String username, Int64 status)
		{
			Id = id;
			Username = username;
			Status = status;
		}
	}
}
