#if __ANDROID__
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Util;
using Android.Views;
using Android.Widget;
using Core.BL;
using Core.BL.Managers;
using Core.DL;

namespace GUIAndroid.Screens
{
    public class SportTypesFragment : RefreshableFragment
    {
        const long sportTypesCacheLifetimeSeconds = 10 * 60;

        long[] selectedSportIDs;
        Dictionary<long, SportType> allData, mappedData;
        DateTime? dataCachedOn;

        int selectedBeginDate;

        Button goButton;
        IMenuItem selectTypeMenuItem, selectAllTypesMenuItem, deselectTypeMenuItem, cartMenuItem;
        ListView listView;
        SportTypesAdapter adapter;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            HasOptionsMenu = true;
            
            if (savedInstanceState != null)
            {
                selectedSportIDs = savedInstanceState.GetLongArray("selectedSportIDs");
                selectedBeginDate = savedInstanceState.GetInt("selectedBeginDate");
            }
            else
                selectedSportIDs = new long[0];

            mappedData = new Dictionary<long, SportType>();
            allData = new Dictionary<long, SportType>();
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            outState.PutLongArray("selectedSportIDs", selectedSportIDs);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var ret = inflater.Inflate(Resource.Layout.SportTypes, container, false);
            goButton = ret.FindViewById<Button>(Resource.Id.goWindowButton);
            goButton.Click += GoButtonOnClick;
            listView = ret.FindViewById<ListView>(Resource.Id.awayTeamsListView);
            listView.ItemsCanFocus = false;
            listView.ItemClick += LvSportsOnItemClick;

            adapter = new SportTypesAdapter(Activity, mappedData);
            adapter.SetCheckedItemIds(selectedSportIDs);
            adapter.ItemsSelectionChanged += SportsAdapterOnItemClick;
            listView.Adapter = adapter;
            listView.SetRecyclerListener(new SportTypesAdapter.RecyclerListener());
            goButton.Visibility = ViewStates.Gone;
            AdjustGoButton();

            return ret;
        }

        protected override async void HandleRefresh(object sender, EventArgs e)
        {
            if (!refresher.Clickable)
                await refreshSportTypes();
            refresher.Refreshing = false;
        }

        public override async void OnResume()
        {
            base.OnResume();

            SetAnalyticsScreen("SportsList");
            selectedBeginDate = (int)Core.BL.Managers.SettingsManager.localSettings.GetLong("TIME_INTERVAL_FILTER", 0);

            CartManager.CartChanged += OnCartChanged;
            OnCartChanged();

            if (allData.Count >= 1)
            {
                PopulateSportTypeList();
                HideLoading();
            }
            else
            {
                await loadMappedFromCache();
                if (allData.Count > 0)
                {
                    PopulateSportTypeList();
                    AdjustGoButton();
                }
                await refreshSportTypes();
            }
        }

        public override void OnPause()
        {
            base.OnPause();
            CartManager.CartChanged -= OnCartChanged;
        }

        public override async void OnStop()
        {
            base.OnStop();
            Core.BL.Managers.SettingsManager.localSettings.PutValue("TIME_INTERVAL_FILTER", selectedBeginDate).Commit();
            await SaveDataAsMapped();
        }

        async Task loadMappedFromCache()
        {
            try
            {
                var cachedData = await CachingManager.GetData<Dictionary<long, SportType>>("SPORT_TYPE_LIST", DateTime.UtcNow.AddSeconds(-sportTypesCacheLifetimeSeconds));
                if (cachedData != null)
                    allData = cachedData;
                else
                    allData = new Dictionary<long, SportType>();
            }
            catch (Exception ex)
            {
                allData = new Dictionary<long, SportType>();
                LogAnalyticsException(ex);
            }
            dataCachedOn = null;
        }

        void OnCartChanged()
        {
            if (IsAdded)
                Activity.RunOnUiThread(AdjustCartMenuItemsButton);
        }

        public async Task refreshSportTypes()
        {
            try
            {
                if (ClearAsyncOperations())
                    return;

                var cts = new System.Threading.CancellationTokenSource();
                ctsList.Add(cts);
                AdjustRefreshMenuItem();
                try
                {
                    ShowLoading();

                    var evt = await BetsManager.GetOfflineSportsTaskAsync(cts.Token, LanguageMapper.CurrentLanguage);
                    HideLoading();

                    if (Activity == null)
                        return;

                    if (!cts.Token.IsCancellationRequested)
                        ctsList.Remove(cts);

                    AdjustRefreshMenuItem();

                    if (!cts.Token.IsCancellationRequested)
                        OnSportTypesReceived(evt.Reply, evt.Error);

                    refresher.Refreshing = false;

                    LockRefreshItem(true);
                    await Task.Delay(3000);
                }
                finally
                {
                    if (Activity != null)
                        LockRefreshItem(false);
                }
            }
            catch (Exception ex)
            {
                LogAnalyticsException(ex);
            }
        }

        public void OnSportTypesReceived(Dictionary<long, SportType> res, CallError error)
        {
            if (Activity == null)
                return;

            if (error != null)
            {
                (Activity as SlidingMenuActivity).ShowErrorDetails(Resource.String.G_ERROR_LOADING_EVENTS, error, retryRefreshSportTypes);
                allData = new Dictionary<long, SportType>();
            }
            else
            {
                dataCachedOn = DateTime.UtcNow;
                allData = res;
                if (res.Count < 1)
                    ShowHint(Resource.String.S_NO_SPORT_TYPES_AVAILABLE);
                else
                    HideHint();
            }
            AdjustGoButton();
            PopulateSportTypeList();
        }

        void PopulateSportTypeList()
        {
            var cutoff = DateTime.Now;
            switch (selectedBeginDate)
            {
                case 1:
                    cutoff = cutoff.AddHours(1);
                    adapter.PeriodFilterKey = "Tr_FirstHour";
                    break;
                case 2:
                    cutoff = cutoff.AddHours(2);
                    adapter.PeriodFilterKey = "Tr_First2Hours";
                    break;
                case 3:
                    cutoff = cutoff.AddHours(4);
                    adapter.PeriodFilterKey = "Tr_First4Hours";
                    break;
                case 4:
                    cutoff = cutoff.AddHours(6);
                    adapter.PeriodFilterKey = "Tr_First6Hours";
                    break;
                case 5:
                    cutoff = cutoff.AddHours(12);
                    adapter.PeriodFilterKey = "Tr_First12Hours";
                    break;
                case 6:
                    cutoff = cutoff.AddDays(1);
                    adapter.PeriodFilterKey = "Tr_FirstDay";
                    break;
                case 7:
                    cutoff = cutoff.AddDays(2);
                    adapter.PeriodFilterKey = "Tr_FirstTwoDays";
                    break;
                default:
                    adapter.PeriodFilterKey = null;
                    break;
            }
            AdjustFilterMenuItemIcon();
            mappedData = new Dictionary<long, SportType>();
            if (selectedBeginDate > 0)
            {
                mappedData = (allData.Values.Where(a => a.ClosestEvent.HasValue && a.ClosestEvent.Value < cutoff)).ToDictionary(a => a.Id);
            }
            else
                mappedData = allData;
            adapter.SetData(mappedData);
            adapter.SetCheckedItemIds(selectedSportIDs);
            adapter.NotifyDataSetChanged();
            if (mappedData.Count < 1)
            {
                if (allData.Count > 0)
                    ShowHint(Resource.String.S_NO_SPORT_TYPES_CORRESPONDING_TO_FILTER);
                else
                    ShowHint(Resource.String.S_NO_SPORT_TYPES_AVAILABLE);
            }
            else
                HideHint();
            AdjustGoButton();
        }

        void AdjustFilterMenuItemIcon()
        {
            if (selectTypeMenuItem == null)
                return;

            if (selectedBeginDate > 0)
                selectTypeMenuItem.SetIcon(Resource.Drawable.ic_time_active);
            else
                selectTypeMenuItem.SetIcon(Resource.Drawable.ic_time_white);
        }

        void AdjustGoButton()
        {
            var animateTransition = Build.VERSION.SdkInt >= BuildVersionCodes.Honeycomb;

            if (animateTransition)
                goButton.Animate().Alpha(selectedSportIDs.Count() > 0 ? 1 : 0).SetDuration(250).Start();
            goButton.Visibility = selectedSportIDs.Count() > 0 ? ViewStates.Visible : ViewStates.Gone;
        }

        void NotifySportTypesSelected(long[] ids)
        {
            (Activity as ISportSelectionListener).SportTypeSelected(ids);
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.SportTypes, menu);

            selectTypeMenuItem = menu.FindItem(Resource.Id.selectType);
            refreshMenuItem = menu.FindItem(Resource.Id.refreshSports);
            selectAllTypesMenuItem = menu.FindItem(Resource.Id.selectAllTypes);
            deselectTypeMenuItem = menu.FindItem(Resource.Id.deselectType);
            cartMenuItem = menu.FindItem(Resource.Id.cartMenuItem);

            cartMenuItem.SetActionView(Resource.Layout.CartMenuItem);
            View cartMenuItemView = (RelativeLayout)cartMenuItem.ActionView;
            cartMenuItemView.FindViewById<ImageView>(Resource.Id.cartIcon).SetImageResource(Resource.Drawable.ic_cart_button_red);
            cartMenuItemView.Click += DoCartClick;

            OnCartChanged();
            AdjustRefreshMenuItem();
            AdjustFilterMenuItemIcon();
            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            int itemId = item.ItemId;
            switch (itemId)
            {
                case Resource.Id.refreshSports:
                    Activity.RunOnUiThread(async () => await refreshSportTypes());
                    return true;
                case Resource.Id.selectType:
                    DoSelectFilterOptions();
                    return true;
                case Resource.Id.selectAllTypes:
                    adapter.SelectAllItems();
                    adapter.NotifyDataSetChanged();
                    selectedSportIDs = adapter.GetCheckedItemIds();
                    AdjustGoButton();
                    return true;
                case Resource.Id.deselectType:
                    adapter.DeselectAllItems();
                    adapter.NotifyDataSetChanged();
                    selectedSportIDs = adapter.GetCheckedItemIds();
                    AdjustGoButton();
                    return true;
                default:
                    return base.OnOptionsItemSelected(item);
            }
        }

        async Task SaveDataAsMapped()
        {
            try
            {
                if (dataCachedOn != null)
                    await CachingManager.PutData<Dictionary<long, SportType>>(allData, "SPORT_TYPE_LIST", dataCachedOn.Value);
                dataCachedOn = null;
            }
            catch (Exception ex)
            {
                LogAnalyticsException(ex);
            }
        }

        void DoSelectFilterOptions()
        {
            (Activity as IFilterableByBeginDate).ShowFilterRequested(Resources.GetStringArray(Resource.Array.Enumeration_of_TimeInterval_filterTypes), selectedBeginDate);
        }

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);

            if (!(context is IFilterableByBeginDate))
                throw new NotImplementedException("Activity must implement interface \"IFilterableByBeginDate\" in order to receive begin period change notifications");
            
            if (!(context is ISportSelectionListener))
                throw new NotImplementedException("Activity must implement interface \"SportSelectionListener\" in order to receive begin period change notifications");
        }

        void GoButtonOnClick(object sender, EventArgs eventArgs)
        {
            (Activity as ISportSelectionListener).SportTypeSelected(selectedSportIDs);
        }

        void LvSportsOnItemClick(object sender, AdapterView.ItemClickEventArgs itemClickEventArgs)
        {
            var ids = new long[] {itemClickEventArgs.Id};
            (Activity as ISportSelectionListener).SportTypeSelected(ids);
        }

        void SportsAdapterOnItemClick(object sender)
        {
            selectedSportIDs = adapter.GetCheckedItemIds();
            AdjustGoButton();
        }

        void AdjustCartMenuItemsButton()
        {
            if (cartMenuItem != null)
            {
                try
                {
                    ((RelativeLayout)cartMenuItem.ActionView).FindViewById<TextView>(Resource.Id.cartBadge).Text = CartManager.cart.Items.Count.ToString();
                    cartMenuItem.SetVisible(AuthorizationManager.IsAuthorized && CartManager.cart.Items.Count > 0);
                }
                catch (Exception ex)
                {
                    LogAnalyticsException(ex);
                }
            }
        }

        async void retryRefreshSportTypes()
        {
            await refreshSportTypes();
        }

        void DoCartClick(object sender, EventArgs args)
        {
            Intent intent = new Intent(Activity, typeof(CartListItems));
            StartActivity(intent);
            Activity.OverridePendingTransition(Resource.Animation.activity_open_scale, Resource.Animation.push_out_to_left);
        }
    }
}
#endif
