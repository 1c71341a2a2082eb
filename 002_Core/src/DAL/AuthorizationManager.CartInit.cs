#region Using Directives

using System.Collections.Generic;
using Core.BL;
using Core.DL;
#endregion

namespace Core.DAL
{
    using Managers = Core.BL.Managers;

    public partial class AuthorizationManager
    {
        /// <summary>
        /// The carts that come with a token reply (CartInit), moved here from ParseGetToken and
        /// ParseRenewTokenWithInfo, which call it with the section that holds CartInit. This piece needs the cart
        /// area (CartManager parsers, Cart, LiveCart); until that is built it is left out and the calls do nothing.
        /// </summary>
        partial void ParseCartInit(Dictionary<string, object> detailsSection, ApiCallCompletedEventArgs e)
        {
            // checking that cart received
            if (BaseParser.HasOptionalAttribute(detailsSection, "CartInit", typeof(Dictionary<string, object>), "Details"))
            {
                // Only "Cart" and "LivecartCart" are read from CartInit; a missing key
                // yields a null section passed to the cart parsers rather than failing
                // here.
                var cartInitSection = detailsSection["CartInit"] as Dictionary<string, object>;
                // A null parsed cart leaves the previously stored cart untouched, so a
                // partial CartInit never clears the user's saved slip.
                Cart cart = CartManager.ParseCartListItemsCompleted(new ApiCallCompletedEventArgs(cartInitSection["Cart"] as Dictionary<string, object>, e.Url, APIActionCodes.NoAction)).Reply;
                if (cart != null)
                {
                    Managers.CartManager.cart = cart;
                }
                LiveCart liveCart = CartManager.ParseLiveCartListItemsCompleted(new ApiCallCompletedEventArgs(cartInitSection["LivecartCart"] as Dictionary<string, object>, e.Url, APIActionCodes.NoAction)).Reply;
                if (liveCart != null)
                {
                    Managers.CartManager.liveCart = liveCart;
                }
            }
        }
    }
}
