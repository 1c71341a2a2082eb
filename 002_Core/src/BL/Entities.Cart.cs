using Core.BL.Managers;
using Core.DL;

namespace Core.BL
{
    /// <summary>
    /// The cart update after a coefficients message, moved here from WebSocketMessageReceived (Entities.cs), which calls
    /// it: it needs the cart area (CartManager), so this piece is left out until that is built, and the call does nothing.
    /// </summary>
    public partial class SportTypePayloadCompletedEventArgs
    {
        async partial void ApplyChangesToTheCarts(Managers.BetsManager.WebSocketMessageReceivedEventArgs acd)
        {
                        switch (acd.WebSocketMessageArgs.MessageType)
                        {
                            case WebSocketMessageRawDataReceivedEventArgs.WebSocketMessageType.Coeffs:
                                switch (acd.WebSocketMessageArgs.SocketType)
                                {
                                    case WebSocketType.LanleZa:
                                        // Live feed odds go to the live slip and pre-match odds to
                                        // the regular slip; other message types leave the slips
                                        // alone.
                                        await CartManager.ApplyChangesToTheCart(CartManager.liveCart, this.NewOrModifiedItems);
                                        break;
                                    case WebSocketType.LineBets:
                                        await CartManager.ApplyChangesToTheCart(CartManager.cart, this.NewOrModifiedItems);
                                        break;
                                }
                                break;

                        }
        }
    }
}
