/*
 * Holds a group's id, title and display order, set once through the constructor; only subclasses
 * can change them later.
 */
namespace Core.BL
{
	using System;
	using fastJSON;

	[Serializable]
	public class VisualGroup
	{
		public long Id { get; protected set; }

		public string Title { get; protected set; }

		public long Order { get; protected set; }

		public VisualGroup(long Id, string Title, long Order)
		{
			this.Id = Id;
			this.Title = Title;
			this.Order = Order;
		}
	}
}
