/*
 * Models a named segment with an id, an optional description and an order, and moves it to and
 * from JSON. ToJSON writes all four fields as a dictionary through fastJSON. FromJSON reads a
 * parsed dictionary back, requiring id and name and taking description and order only when
 * present. Equals and GetHashCode use the Id alone.
 */
using System;
using System.Collections.Generic;

namespace Core.BL
{
	public class Segment
	{
		protected String _name;

		protected Int64 _id;

		public Int64 Id {
			get { return _id; }
			set { _id = value; }
		}

		public String Name {
			get { return _name; }
			set { _name = value; }
		}

		private Int64 _order;
		public Int64 Order {
			get { return _order; }
			set { _order = value; }
		}

		private String _description;
		public String Description {
			get { return _description; }
			set { _description = value; }
		}

		/// <summary>
		/// Order is not a parameter and stays 0 unless set afterwards, as FromJSON does when an
		/// order attribute exists.
		/// </summary>
		public Segment (Int64 id, String name, String description)
		{
			_id = id;
			_name = name;
			_description = description;
		}

		public override string ToString (
		)
		{
			return Name;
		}

		public override bool Equals (
		object obj
		)
		{
			// A null obj fails the is test and gives false.
			if (obj is Segment) {
				return (obj as Segment).Id == Id;
			} else {
				return false;
			}
		}

		public override int GetHashCode ()
		{
			return Id.GetHashCode ();
		}

		public String ToJSON ()
		{
			// Keys are the same lowercase names that FromJSON reads.
			return fastJSON.JSON.ToJSON (
				new Dictionary<String, object> () {
					{ "id", Id },
					{ "name", Name },
					{ "order", Order },
					{ "description", Description }
				}
			);
		}

		public static Segment FromJSON (object jsonObject)
		{
			// Both required attributes are checked before any value is read, and the casts below
			// assume jsonObject is a Dictionary<String, object>.
			Core.DAL.BaseParser.CheckAttribute (jsonObject, "id", typeof(Int64), "Segment");
			Core.DAL.BaseParser.CheckAttribute (jsonObject, "name", typeof(String), "Segment");

			// description stays null when the attribute is absent.
			String description = null;
			if (Core.DAL.BaseParser.HasOptionalAttribute (jsonObject, "description", typeof(String), "Segment"))
				description = Convert.ToString ((jsonObject as Dictionary<String, object>)["description"]);
			// The (Int64) cast unboxes, so it succeeds only when the stored value is a boxed
			// Int64, not another numeric type.
			Core.BL.Segment segment = new Core.BL.Segment ((Int64)(jsonObject as Dictionary<String, object>)["id"], Convert.ToString ((jsonObject as Dictionary<String, object>)["name"]), description);

			// Without an order attribute, the segment keeps Order 0.
			if (Core.DAL.BaseParser.HasOptionalAttribute (jsonObject, "order", typeof(Int64), "Segment"))
				segment.Order = (Int64)(jsonObject as Dictionary<String, object>)["order"];
			return segment;
		}
	}
}
