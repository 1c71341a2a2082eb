using System.Threading.Tasks;

namespace Core.BL
{
    /// <summary>
    /// ApplyChanges, moved here from BasePayloadCompletedEventArgs.cs with its overrides (SportTypePayloadCompletedEventArgs.Cart.cs,
    /// Managers/ScoresManager.Cart.cs): it takes the cart (CommonCart), so these pieces wait for the cart area and are left
    /// out until it is built.
    /// </summary>
    public partial class BasePayloadCompletedEventArgs<T>
    {
        /// <summary>
        /// Does nothing here; subclasses override it to merge modifyInfo into their own data.
        /// </summary>
        public virtual async Task ApplyChanges(BasePayloadCompletedEventArgs<T> modifyInfo, CommonCart Cart = null, bool GcCollect = false)
        {
        }

    }
}
