#region

using Core.BL.Abstract;
using Core.DAL;
using Core.DAL.Entities;
using Core.DAL.Entities.Abstract;
using Core.DL;
using Core.Extensions;
using Core.Utils;
using fastJSON;

#endregion

namespace Core.BL.Managers
{
    public partial class BetsManager
    {
        /// <summary>
        /// Listeners receive only the event args, with no sender parameter, unlike the standard
        /// EventHandler pattern.
        /// </summary>
        public delegate void WebSocketMessageReceivedEventHandler(WebSocketMessageReceivedEventArgs args);
    }
}
