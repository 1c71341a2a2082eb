/*
 * Provides the base for live fragments. When the bet slip changes, it first runs the base
 * handling, then logs the request and calls MarkBetOffers(true), so the displayed offers are
 * marked again against the changed slip.
 */
using System.Timers;

using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Support.V4.Widget;

using Google.Analytics.Tracking;

using XamDroid.ExpandableRecyclerView;

using Core.BL;
using Core.BL.Enums;
using Core.BL.Interfaces.ListItems;
using Core.BL.Interfaces.ListWrappers;
using Core.BL.Interfaces.Table;
using Core.BL.Managers;
using Core.DL;
using Core.Logging;
using Core.UI.Controls;
using Core.UI.UIEventArgs;
using Core.Utils;

using Android.Support.V4.App;
using Android.Support.V7.Widget;

using DataHolders.Comparers;
using GUIAndroid.DataHolders;
using GUIAndroid.RecyclerViewAdapters;
using GUIAndroid.Utils;
using Android.Graphics;
using GUIAndroid.Resources;

namespace GUIAndroid.Screens
{
    public abstract class LiveFragment
        : CommonBetOfferDisplayFragmentScreen, IOnEventDetailReceivedListener
    {
        public override void OnBetSlipChanged(BetSlipChangeDescriptor e)
        {
            base.OnBetSlipChanged(e);
            
            Log.a("Requested");
            // This runs after base.OnBetSlipChanged, so marking uses whatever state the base
            // handling has left.
            MarkBetOffers(true);
        }
    }
}
