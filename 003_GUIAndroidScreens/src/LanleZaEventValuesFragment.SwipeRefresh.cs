/*
 * Answers a refresh event by awaiting this fragment's refreshEvents.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Util;
using Android.Views;


namespace GUIAndroid.Screens
{
    public partial class LanleZaEventValuesFragment : LiveFragment
    {
        /// <summary>
        /// Returns void so it matches the EventHandler signature; the await hands control back to
        /// the caller while refreshEvents runs.
        /// </summary>
        private async void swipeRefreshLayout_refreshing(object sender, EventArgs e)
        {
            await this.refreshEvents();
        }

    }
}
