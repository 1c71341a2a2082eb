using System.Threading.Tasks;

namespace Core.BL.Managers
{
	/// <summary>
	/// The ApplyChanges override of GetScoresCompletedEventArgs, moved here from ScoresManager.cs: it takes the cart
	/// (CommonCart), so it waits for the cart area with BasePayloadCompletedEventArgs.Cart.cs and is left out until that is built.
	/// </summary>
	public static partial class ScoresManager
	{
		public partial class GetScoresCompletedEventArgs
		{
			/// <summary>
			/// Only NewOrModifiedItems is taken over from modifyInfo; deleted events and the modify
			/// stamps stay as they were. Cart and GcCollect are accepted but not used here.
			/// </summary>
			public  override async Task  ApplyChanges (BasePayloadCompletedEventArgs<SportType> modifyInfo, CommonCart Cart = null, bool GcCollect = false)
			{
				this.NewOrModifiedItems = modifyInfo.NewOrModifiedItems;
			}
		}
	}
}
