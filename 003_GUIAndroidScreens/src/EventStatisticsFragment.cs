/*
 * Shows event statistics as HTML in a WebView, fetched for a link that is passed in at creation
 * and kept across recreation through the saved-state bundle. Loading starts when the view is
 * created, and again from the refresh menu item or the refresher's refresh handler. Each load adds
 * a cancellation source to the shared ctsList and calls AdjustRefreshMenuItem whenever that list
 * changes. After a successful load the refresh item stays locked for three seconds, then is
 * unlocked.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Core.BL;
using Core.BL.Managers;
using Core.DL;

namespace GUIAndroid.Screens
{
    public class EventStatisticsFragment : RefreshableFragment
    {
        WebView webView;
        string link;

        /// <summary>
        /// Puts the link into the arguments bundle so that OnCreate can read it back on first
        /// creation.
        /// </summary>
        public static EventStatisticsFragment NewInstance(string link)
        {            
            var fragment = new EventStatisticsFragment { Arguments = new Bundle() };
            fragment.Arguments.PutString("link", link);
            return fragment;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            HasOptionsMenu = true;

            // On first creation the link comes from the arguments; after recreation it comes from
            // the value OnSaveInstanceState wrote.
            link = (savedInstanceState == null ? Arguments.GetString("link") : savedInstanceState.GetString("link"));
        }

        /// <summary>
        /// Loads only when refresher.Clickable is false, but in every case clears the refreshing
        /// indicator afterward.
        /// </summary>
        protected override async void HandleRefresh(object sender, EventArgs e)
        {
            if (!refresher.Clickable)
                await LoadStatistics();
            refresher.Refreshing = false;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.event_statistics, container, false);
        }

        public async override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            webView = view.FindViewById<WebView>(Resource.Id.statisticsWebView);
            await LoadStatistics();
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            outState.PutString("link", link);
        }

        async Task LoadStatistics()
        {
            try
            {
                // When ClearAsyncOperations returns true, no new load is started.
                if (ClearAsyncOperations())
                    return;
                CancellationTokenSource cts = new CancellationTokenSource();
                // The source is added before AdjustRefreshMenuItem so that call sees the pending
                // load.
                ctsList.Add(cts);
                AdjustRefreshMenuItem();

                try
                {
                    ShowLoading();
                    StatisticsManager.GetStatisticCompletedEventArgs e = await StatisticsManager.GetEventStatisticTaskAsync(cts.Token, link, LanguageMapper.CurrentLanguage);
                    // With no attached activity the result is dropped and the UI is not touched;
                    // the finally still unlocks the refresh item.
                    if (Activity != null)
                    {
                        HideLoading();

                        // Only a source that has not been cancelled is removed here; a cancelled
                        // one stays in ctsList.
                        if (!cts.Token.IsCancellationRequested)
                            ctsList.Remove(cts);
                        AdjustRefreshMenuItem();

                        // Cancelled results are neither shown nor reported, even if they carry an
                        // error.
                        if (!cts.Token.IsCancellationRequested)
                        {
                            if (e.Error != null)
                                ((SlidingMenuActivity)Activity).ShowErrorDetails(Resource.String.error, e.Error, null);
                            else
                                webView.LoadDataWithBaseURL(null, e.Html, "text/html", "UTF-8", null);
                        }

                        refresher.Refreshing = false;

                        // On success the refresh item is locked for 3000 ms, shorter if the token
                        // is cancelled during the wait; cancellation just ends the wait, and the
                        // finally unlocks the item.
                        if (e.Error == null)
                        {
                            LockRefreshItem(true);
                            try
                            {
                                if (!cts.Token.IsCancellationRequested)
                                    await Task.Delay(3000, cts.Token);
                            }
                            catch (OperationCanceledException)
                            {
                                // do nothing
                            }
                        }
                    }
                }
                finally
                {
                    LockRefreshItem(false);
                }
                cts = null;
            }
            catch (Exception ex)
            {
                // Any exception, including one from the fetch, is logged to analytics and not
                // rethrown, so it never escapes the async void callers.
                LogAnalyticsException(ex);
            }
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.refresh_items, menu);
            // Stores the item in refreshMenuItem before AdjustRefreshMenuItem runs.
            refreshMenuItem = menu.FindItem(Resource.Id.refreshItem);
            AdjustRefreshMenuItem();

            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.refreshItem:
                    // The load is posted to the UI thread; without an activity nothing loads, but
                    // the tap is still reported as handled.
                    if (Activity != null)
                        Activity.RunOnUiThread(async () => await LoadStatistics());
                    return true;
                default:
                    return base.OnOptionsItemSelected(item);
            }
        }

        public async override void OnResume()
        {
            base.OnResume();
            // Reports the screen to analytics each time the fragment resumes.
            SetAnalyticsScreen("/Statistics");
        }
    }
}
