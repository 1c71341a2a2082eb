/*
 * Shows the won bets of one toto in an expandable list, fetched one page of 128 at a time.
 * OnCreate builds the list and adapter, then restores the toto id, current page and serialized
 * toto from the launching intent or from a saved bundle and fills the header fields. Loads start
 * from OnResume when authorized, from the refresh menu item and from page clicks, and all go
 * through GetTotoWonBets. That method tracks its own cancellation token, awaits BetsManager,
 * resizes the pagination and hands the result to UpdateControls. OnSaveInstanceState writes the
 * same three keys back, so a recreated screen reopens the same toto and page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;

using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Android.Widget;

using Core.BL;
using Core.BL.Managers;
using Core.DL;
using Core.Utils;


using MonoDroid.Pagination;

namespace GUIAndroid.Screens
{
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class CompletedTotoWonBets : AuthorizationRequiredActivity
    {
        #region Constants

        public const string EXTRA_TOTO = "TOTO";
        public const string EXTRA_TOTO_ID = "TOTO_ID";
        public const string EXTRA_CURRENT_PAGE = "CURRENT_PAGE";
        /// <summary>
        /// Serves both as the requested page size and as the divisor for the page count.
        /// </summary>
        private const int PAGE_SIZE = 128;

        #endregion

        #region Fields

        private TotoWonBetsAdapter adapter;
        private List<BetsManager.GetTotoWinBetsCompletedEventArgs.TotoWinBet> totoWonBetsList;
        private ExpandableListView lvWonBets;

        private PaginationView paginationView;
        private TotoItem ToToItem;
        private long totoId;
        /// <summary>
        /// Pages are 1-based; a fresh launch starts on page 1.
        /// </summary>
        private int currentPage = 0;

        #endregion

        #region Lifecycle methods
        
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.slidingMenuLayout);
            SetSlidingMenuView(Resource.Layout.totoWonBets);
            CreateSlidingMenu(Resource.String.toto_won_bets_title);

            totoWonBetsList = new List<BetsManager.GetTotoWinBetsCompletedEventArgs.TotoWinBet>();

            adapter = new TotoWonBetsAdapter(this, totoWonBetsList);

            lvWonBets = FindViewById<ExpandableListView>(Resource.Id.lvWonBets);
            lvWonBets.SetAdapter(adapter);

            // A null bundle means a fresh launch, so values come from intent extras, with -1 when
            // no toto id was passed.
            if (bundle == null)
            {
                totoId = Intent.GetLongExtra(EXTRA_TOTO_ID, -1);
                currentPage = 1;
                ToToItem = Serializer.BinaryDeserializeObject<TotoItem>(Intent.GetByteArrayExtra(EXTRA_TOTO));
            }
            else
            {
                totoId = bundle.GetLong(EXTRA_TOTO_ID);
                currentPage = bundle.GetInt(EXTRA_CURRENT_PAGE);
                ToToItem = Serializer.BinaryDeserializeObject<TotoItem>(bundle.GetByteArray(EXTRA_TOTO));
            }

            // UpdateTotoDetails reads the toto's fields, so the EXTRA_TOTO bytes must deserialize
            // to an item.
            UpdateTotoDetails(ToToItem);

            paginationView = FindViewById<PaginationView>(Resource.Id.paginationView);
            paginationView.PageClicked += async (a, p) =>
            {
                // The page is stored before loading so that both the request and the pagination
                // use the clicked page.
                currentPage = p;
                await GetTotoWonBets();
            };
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            outState.PutLong(EXTRA_TOTO_ID, totoId);
            outState.PutByteArray(EXTRA_TOTO, Serializer.BinarySerializeObject(ToToItem));
            outState.PutInt(EXTRA_CURRENT_PAGE, currentPage);
        }

        /// <summary>
        /// Updates the toto details.
        /// </summary>
        /// <param name='toto'>
        /// Toto.
        /// </param>
        protected void UpdateTotoDetails(TotoItem toto)
        {
            FindViewById<TextView>(Resource.Id.tvName).Text = toto.Name;
            // Zero-padded day/month hour:minute, e.g. the 5th of March at 9:07 gives "05/03
            // 09:07".
            FindViewById<TextView>(Resource.Id.tvDate).Text = string.Format("{0}/{1} {2}:{3}", toto.Date.Day.ToString("D2"), toto.Date.Month.ToString("D2"), toto.Date.Hour.ToString("D2"), toto.Date.Minute.ToString("D2"));
            // Jackpot and pool with two decimals each, e.g. 1500 and 3200.5 give
            // "1500.00/3200.50".
            FindViewById<TextView>(Resource.Id.tvJackPot).Text = toto.Jackpot.ToString("f2") + "/" + toto.Pool.ToString("f2");
            FindViewById<TextView>(Resource.Id.tvBetsCount).Text = toto.BetsCount.ToString();
        }
        
        /// <summary>
        /// Gets the won bets of the toto.
        /// </summary>
        private async Task GetTotoWonBets()
        {
            // When ClearAsyncOperations returns true, no new request is started.
            if (ClearAsyncOperations())
                return;
            CancellationTokenSource cts = new CancellationTokenSource();
            // The source is registered before the refresh item is adjusted and removed afterwards,
            // so the item is adjusted while the request is pending and again once it ends.
            ctsList.Add(cts);
            AdjustRefreshMenuItem();
            ShowLoading();
            BetsManager.GetTotoWinBetsCompletedEventArgs eventArgs = await BetsManager.GetTotoWinBetsTaskAsync(cts.Token, totoId, currentPage, PAGE_SIZE, LanguageMapper.CurrentLanguage);
            HideLoading();

            // A cancelled source is left in ctsList rather than removed here.
            if (!cts.Token.IsCancellationRequested)
                ctsList.Remove(cts);

            AdjustRefreshMenuItem();

            if (eventArgs.Error == null)
                paginationView.Init((int)Math.Ceiling(eventArgs.ItemsCount / (double)PAGE_SIZE), currentPage);

            // Results are shown only if the screen is visible and the request was not cancelled.
            if (isVisible && !cts.Token.IsCancellationRequested)
             UpdateControls(eventArgs.WinBetsList, eventArgs.Error);
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.totto_won_bets_menu, menu);

            // Kept in a field so the drawer handlers can hide and show it.
            refreshMenuItem = menu.FindItem(Resource.Id.menuRefresh);
            AdjustRefreshMenuItem();

            return base.OnCreateOptionsMenu(menu);
        }
        /// <summary>
        /// Handles menu item actions.
        /// </summary>
        /// <param name='item'>
        /// Item.
        /// </param>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.menuRefresh:
                    // The load is started on the UI thread because it updates views.
                    RunOnUiThread(async () => {
                        await GetTotoWonBets();
                    });
                    return true;
                default:
                    return base.OnOptionsItemSelected(item);
            }
        }

        protected override async void OnResume()
        {
            base.OnResume();
            SetAnalyticsScreen(GUIAndroid.Analytics.ActivityMap[GetType().Name]);

            if (AuthorizationManager.IsAuthorized)
                await GetTotoWonBets();
        }

        /// <summary>
        /// Updates the won bets controls.
        /// </summary>
        /// <param name="bets">Won bets.</param>
        /// <param name="e">Call error.</param>
        private void UpdateControls(List<BetsManager.GetTotoWinBetsCompletedEventArgs.TotoWinBet> bets, CallError e)
        {
            if (e != null)
            {
                ShowErrorDetails(Resource.String.unknown_error, e);
            }
            else
            {
                // The list is replaced, not appended to, so each page shows only its own bets.
                totoWonBetsList = bets;

                HideHint();

                // An empty page shows the hint but still reaches SetData below, which clears the
                // previous page's rows.
                if (totoWonBetsList.Count < 1)
                {
                    ShowHint(Resource.String.no_tototo_data_msg);
                }

                adapter.SetData(totoWonBetsList);

                adapter.NotifyDataSetChanged();
            }
        }

        protected override void OnPause()
        {
            base.OnPause();
        }

        protected override void OnDrawerOpened(object sender, ActionBarDrawerEventArgs e)
        {
            base.OnDrawerOpened(sender, e);

            // Refresh is hidden while the drawer is open and shown again when it closes.
            refreshMenuItem.SetVisible(false);
        }

        protected override void OnDrawerClosed(object sender, ActionBarDrawerEventArgs e)
        {
            base.OnDrawerClosed(sender, e);

            refreshMenuItem.SetVisible(true);
        }

        #endregion
    }
}
