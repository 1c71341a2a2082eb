/*
 * Fixes the packed type to sport payload event arguments, which are packed when the cover is
 * constructed.
 */
using System;

namespace Core.BL.Managers
{
	[Serializable]
	public class BasePayloadCompletedEventArgsCover : BaseCover<BasePayloadCompletedEventArgs<SportType>>
	{
		public BasePayloadCompletedEventArgsCover(): base() { }

		public BasePayloadCompletedEventArgsCover(BasePayloadCompletedEventArgs<SportType> Args)
			: base(Args)
		{ }
	}
}
