/*
 * Packs a sport payload result together with its section name and timestamp. Both are kept as
 * plain properties next to the compressed blob.
 */
using System;

namespace Core.BL.Managers
{
	[Serializable]
	public class SectionCompletedEventArgsCover : BasePayloadCompletedEventArgsCover
	{
		#region Convenient properties
		public DateTime Timestamp { get; set; }
		public String Section { get; set; }
		#endregion

		public SectionCompletedEventArgsCover()
			: base() { }
		public SectionCompletedEventArgsCover(BasePayloadCompletedEventArgs<SportType> Args, String Section, DateTime Timestamp)
			: base(Args)
		{
			this.Timestamp = Timestamp;
			this.Section = Section;
		}
	}
}
