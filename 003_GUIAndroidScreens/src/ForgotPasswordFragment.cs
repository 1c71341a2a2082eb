/*
 * Shows a forgot-password HTML page in a WebView. The page is fetched through HtmlContentManager
 * and kept in the saved-state bundle, so it survives the fragment being recreated. OnResume either
 * shows the stored HTML or starts GetHtmlContent, and the refresh menu item also starts
 * GetHtmlContent on the UI thread. GetHtmlContent shares ctsList and refreshMenuItem with the
 * RefreshableFragment base. It registers a cancellation source, shows loading, applies the result
 * unless cancelled, and after a success keeps the refresh item locked for three seconds.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Core.BL;
using Core.BL.Managers;
using Java.Lang;
using Exception = System.Exception;

namespace GUIAndroid.Screens
{
    public class ForgotPasswordFragment : RefreshableFragment
    {
        public const string TAG = "ForgotPasswordFragment";

        private WebView webView;
        /// <summary>
        /// An empty string means no page has been loaded yet; OnResume checks this to decide
        /// whether to fetch.
        /// </summary>
        private string pageContent = "";
        private const string api = "PAGE_CONTENT";
        public ForgotPasswordFragment()
        { }

        public static ForgotPasswordFragment NewInstance()
        {
            var landing = new ForgotPasswordFragment
            {
                Arguments = new Bundle()
            };

            return landing;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            HasOptionsMenu = true;

            // The bundle is null on first creation; otherwise the stored HTML is restored, so
            // recreation does not trigger a new fetch.
            if (savedInstanceState != null)
            {
                pageContent = savedInstanceState.GetString("PAGE_CONTENT");
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.FragmentForgotPassword, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            webView = view.FindViewById<WebView>(Resource.Id.webView);
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            // The key must match the one read in OnCreate, or the restored content comes back null
            // and the page is fetched again.
            outState.PutString("PAGE_CONTENT", pageContent);
        }

        async Task GetHtmlContent()
        {
            try
            {
                // If ClearAsyncOperations returns true, no new fetch is started.
                if (ClearAsyncOperations()) return;

                var cts = new System.Threading.CancellationTokenSource();
                // The source is added to the shared ctsList before AdjustRefreshMenuItem runs, so
                // that call already sees the pending operation.
                ctsList.Add(cts);
                AdjustRefreshMenuItem();


                try
                {
                    ShowLoading();

                    var result = await HtmlContentManager.GetHtmlContentTaskAsync(cts.Token, AppConstants.ForgotPasswordCMS);

                    // A null Activity means the fragment was detached during the await; returning
                    // skips all UI work, but the finally block still unlocks the refresh item.
                    if (Activity == null) return;

                    HideLoading();
                    // The source is removed only when it was not cancelled, so a cancelled source
                    // stays in ctsList.
                    if (!cts.Token.IsCancellationRequested)
                    {
                        ctsList.Remove(cts);
                    }

                    AdjustRefreshMenuItem();

                    if (!cts.Token.IsCancellationRequested)
                    {
                        if (result.Error != null)
                        {
                            (Activity as SlidingMenuActivity).ShowErrorDetails(Resource.String.application_error_title, result.Error);
                        }
                        else
                        {
                            pageContent = result.Html;
                            ShowData(pageContent);
                        }
                    }

                    // The lock delay applies only after success; on an error the finally block
                    // unlocks the item at once. After a success the item stays locked for about
                    // 3000 ms, unless cancellation cuts the delay short.
                    if (result.Error == null)
                    {
                        LockRefreshItem(true);
                        try
                        {
                            if (!cts.Token.IsCancellationRequested)
                                await Task.Delay(3000, cts.Token);
                        }
                        catch (OperationCanceledException)
                        { }
                    }
                }
                finally
                {
                    // This runs on every path out of the inner try, including the early return, so
                    // the refresh item is not left locked.
                    LockRefreshItem(false);
                }
                cts = null;

            }
            catch (Exception ex)
            {
                // Every exception is logged and swallowed, because the callers are async void or
                // async lambdas and nothing awaits the failure.
                LogAnalyticsException(ex);
            }
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.main, menu);

            refreshMenuItem = menu.FindItem(Resource.Id.action_refresh);
            AdjustRefreshMenuItem();

            base.OnCreateOptionsMenu(menu, inflater);
        }


        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.action_refresh:
                    if (Activity != null)
                    {
                        // The handler returns true at once, while the fetch goes on asynchronously
                        // on the UI thread.
                        Activity.RunOnUiThread(async () =>
                            {
                                await GetHtmlContent();
                            }
                        );
                    }
                    return true;
                default:
                    return base.OnOptionsItemSelected(item);
            }
        }

        protected void ShowData(string pageContent)
        {
            webView.LoadDataWithBaseURL(null, pageContent, "text/html", "utf-8", null);
        }

        public async override void OnResume()
        {
            localOnResume();

            SetAnalyticsScreen("PAGE_FORGOT PASSWORD");

            // On first display pageContent is empty, so the page is fetched; after recreation the
            // restored HTML is shown directly and the loading indicator is hidden.
            if (string.IsNullOrEmpty(pageContent))
            {
                await GetHtmlContent();
            }
            else
            {
                ShowData(pageContent);
                HideLoading();
            }
        }

        void localOnResume()
        {
            base.OnResume();
        }
    }
}
