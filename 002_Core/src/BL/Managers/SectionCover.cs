/*
 * Generic form of the section cover. It packs any T value and keeps the section name and timestamp
 * readable beside it.
 */
using System;

namespace Core.BL.Managers
{
	[Serializable]
	public class SectionCover<T> : BaseCover<T>
	{
		#region Convinient propeties
		public DateTime Timestamp { get; set; }
		public String Section { get; set; }
		#endregion

		public SectionCover(): base() { }
		public SectionCover(T Args, String Section, DateTime Timestamp)
			: base(Args)
		{
			this.Timestamp = Timestamp;
			this.Section = Section;
		}
	}
}
