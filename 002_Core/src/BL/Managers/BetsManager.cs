/*
 * Declares a void handler signature taking WebSocketMessageReceivedEventArgs, nested in the
 * partial BetsManager class.
 */
#region

using Core.DAL;
using Core.DL;
using fastJSON;

#endregion

namespace Core.BL.Managers
{
    public static partial class BetsManager
    {
        /// <summary>
        /// Being nested, outside code names it BetsManager.WebSocketMessageReceivedEventHandler.
        /// </summary>
        public delegate void WebSocketMessageReceivedEventHandler(WebSocketMessageReceivedEventArgs args);
    }
}
