/*
 * Holds a helpdesk message group's id, sort order and name as settable properties.
 */
using System;

namespace Core.BL
{
	public class HelpdeskMessageGroup
	{
		
		Int64 _id;
		Int64 _order;
		String _name;
		
		public Int64 Id {
			get { return _id; }
			set { _id = value; }
		}
		
		public Int64 Order {
			get { return _order; }
			set { _order = value; }
		}
		
		public String Name {
			get { return _name; }
			set { _name = value; }
		}
		
		/// <summary>
		/// Returns Name unchanged, so a group with a null Name gives a null string.
		/// </summary>
		public override string ToString ()
		{
			return Name;			
		}
		

		public HelpdeskMessageGroup (
			Int64 id,
			Int64 order,
			String name)
		{
			Id = id;
			Order = order;
			Name = name;
		}
	}
}
