/*
 * Builds and drives the options menu of a live event-values fragment: filter, cart, auto-update
 * and refresh items, plus the refresh path behind them. OnCreateOptionsMenu looks up the menu
 * items into fields (refreshMenuItem, xv, xt, xu), and later helpers such as HideMenus, ShowMenus
 * and UpdateAutoUpdateWidgets use those fields without null checks, so they rely on the menu
 * having been created first. The auto-update item toggles the ya flag and saves ya and yb to local
 * settings. When ya is off, a dialog runs first and its callback stores the chosen value before
 * toggling. Refreshing sorts the adapter on the UI thread and then updates the details text and
 * the empty view, with a Refreshing flag that makes overlapping calls return early.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Support.Design.Widget;
using Android.Text;
using Android.Text.Style;
using Android.Text.Method;
using Android.Views;

using Android.Widget;
using XamDroid.ExpandableRecyclerView;
using MonoDroid.Pagination;

using Core.BL;
using Core.BL.Managers;
using Core.DL;
using static Core.BL.Template;
using System.Timers;
using MonoDroid.TimesSquare;
using System.Threading.Tasks;
using System.Threading;

namespace GUIAndroid.Screens
{
    public partial class LanleZaEventValuesFragment : LiveFragment
    {
        #region Fragment Overriden Methods

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            // The menu must be inflated before FindItem below, or every lookup returns null.
            inflater.Inflate(Resource.Menu.EventValuesMenu, menu);

            refreshMenuItem = menu.FindItem(Resource.Id.action_refresh);
            xv = menu.FindItem(Resource.Id.action_filter);
            xt = menu.FindItem(Resource.Id.action_cart);
            xu = menu.FindItem(Resource.Id.action_autoupdate);
            // The auto-update item is shown only to authorized users, and UpdateAutoUpdateWidgets
            // checks this again each time it runs.
            xu.SetVisible(AuthorizationManager.IsAuthorized);

            // An item with a custom action view does not send its clicks to OnOptionsItemSelected,
            // so the cart click is wired directly on the inflated view. Each menu creation
            // inflates a fresh view and attaches the handler to that new view.
            xt.SetActionView(Resource.Layout.CartIconLayout);
            View actionView = (RelativeLayout)xt.ActionView;
            actionView.FindViewById<ImageView>(Resource.Id.ibCart).SetImageResource(Resource.Drawable.S_cart);
            actionView.Click += OnCartClicked;

            // These helpers run after the item lookups so they work on the items just created
            // rather than stale or null fields.
            this.UpdateCart();

            AdjustRefreshMenuItem();

            this.UpdateFilterMenuButton();

            base.OnCreateOptionsMenu(menu, inflater);
        }

        protected void OnCartClicked(object sender, EventArgs e)
        {
            // Activity can be null once the fragment is detached, so navigation only happens while
            // it is added.
            if (IsAdded)
            {
                Intent intent = new Intent(Activity, typeof(LiveCartEditCheckout));
                StartActivity(intent);
                ((Activity) Activity).OverridePendingTransition(Resource.Animation.FADE, Resource.Animation.STAY_ALPHA);
		}
        }

        /// <summary>
        /// The filter icon is SF_filter when the selection is null or empty and S_filter when at
        /// least one group is selected. A null xv means the menu has not been created yet, so the
        /// call does nothing.
        /// </summary>
        private void UpdateFilterMenuButton()
        {
            if (xv != null)
            {
                if (((LanleZaEventValuesScreen)Activity).selectedVisualGroups != null)
                {
                    if(((LanleZaEventValuesScreen)Activity).selectedVisualGroups.Count() == 0)
                        xv.SetIcon(Resource.Drawable.SF_filter);
                    else
                        xv.SetIcon(Resource.Drawable.S_filter);
                }
                else
                    xv.SetIcon(Resource.Drawable.SF_filter);
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.action_filter:
                    ShowFilterDialog();
                    return true;
                case Resource.Id.action_autoupdate:
                    {
                        // When the mode is on, one tap turns it off straight away. When it is off,
                        // the non-cancelable dialog opens with the current yb, and
                        // OnQickBetModeChanged later stores the chosen value and switches the mode
                        // on.
                        if (ya)
                            SetQuickBetValue();
                        else
                        {
                            QuickBetDialogFragment fragment = QuickBetDialogFragment.NewInstance(GetString(Resource.String.alert_quick_bet_mode), yb);
                            fragment.Cancelable = false;
                            fragment.QuickBetModeEnabled += OnQickBetModeChanged;
                            fragment.Show(Activity.SupportFragmentManager, "QUICK_BET_DIALOG_TAG");
                        }
                    }
                    return true;
                case Resource.Id.action_refresh:
                    {
                        yc = null;
                        // refreshEvents catches and logs its own exceptions, so this async lambda
                        // does not let them escape onto the UI thread.
                        Activity.RunOnUiThread(async () => await this.refreshEvents());
                    } return true;
                // Search and settings have no action of their own and only show the Refreshing
                // toast.
                case Resource.Id.action_search:
                case Resource.Id.action_settings:
                    Toast.MakeText(Activity, Resource.String.Refreshing, ToastLength.Long).Show();
                    return true;
                default:
                    return base.OnOptionsItemSelected(item);
            }
        }

        protected void OnQickBetModeChanged(object sender, double e)
        {
            yb = e;
            SetQuickBetValue();
        }

        /// <summary>
        /// Gathers the group ids from the main and extra coefficient containers and removes
        /// duplicates. Ids missing from Template.VisualGroupsData are skipped. Each known group is
        /// mapped to the number of containers whose VisualGroupIdsList contains its id. For
        /// example, containers A (ids 1, 2) and B (id 2) give group 1 → 1 and group 2 → 2. The map
        /// and the current selection are then passed to the activity.
        /// </summary>
        private void ShowFilterDialog()
        {
            if (xf != null)
            {
                var probableBets = new List<SportEvent.GroupsContainer>();
                probableBets.AddRange(xf.MainCoefficients.Values.ToList());
                probableBets.AddRange(xf.ExtraCoefficients.Values.ToList());

                // get all groups ids
                var groupsIds = new List<long>();
                var unionGroups = probableBets.Select(b => b.GroupIds).ToList();
                foreach (var idsList in unionGroups)
                    groupsIds.AddRange(idsList);

                // get groups from ids, as we can NOT get VisualGoup directly
                groupsIds = groupsIds.Distinct().ToList();
                var visualGroups = new Dictionary<Core.BL.VisualGroup, long>();
                foreach (var groupId in groupsIds)
                {
                    var visualGroup = Template.VisualGroupsData.ContainsKey(groupId) ? Template.VisualGroupsData[groupId].Order : 0;
                    if (Template.VisualGroupsData.ContainsKey(groupId))
                        visualGroups.Add(Template.VisualGroupsData[groupId], probableBets.Count(o => o.VisualGroupIdsList.Contains(groupId)));
                }

                ((IFilterableByBetTypes)Activity).ShowFilterRequested(visualGroups, ((LanleZaEventValuesScreen)Activity).selectedVisualGroups);
            }
        }
        /// <summary>
        /// ya is flipped before saving, so the stored "quickBetModeEnabled" already holds the new
        /// state. Turning the mode on clears the live cart. That call is not awaited, so the icon
        /// and snackbar updates do not wait for it.
        /// </summary>
        private void SetQuickBetValue()
        {
            ya = !ya;
            var modeSaved = SettingsManager.localSettings.PutValue("quickBetModeEnabled", ya).PutValue("quickBetValue", (float)yb).Commit();
            if (ya)
                CartManager.LiveCartClearItemsTaskAsync(CancellationToken.None, LanguageMapper.CurrentLanguage);
            UpdateAutoUpdateWidgets();

            var messageResource = ya ? Resource.String.alert_quick_bet_mode_enabled : Resource.String.alert_quick_bet_mode_disabled;
            Snackbar.Make(View, messageResource, Snackbar.LengthShort).Show();
        }

        public LanleZaEventValuesFragment() : base()
		{
		}

        #endregion
        #region Public Methods

        /// <summary>
        /// Because this method is async void, its caller cannot observe exceptions, so they are
        /// logged here instead.
        /// </summary>
        private async void Autoupdate()
        {
            try
            {
                await this.refreshEvents();
            }
            catch (Exception ex)
            {
                LogAnalyticsException(ex);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The icon follows ya, and visibility is re-checked against authorization on every call.
        /// </summary>
        private void UpdateAutoUpdateWidgets()
        {
            if (ya)
                xu.SetIcon(Resource.Drawable.S_autoUpdate);
            else
                xu.SetIcon(Resource.Drawable.SF_autoUpdate);
            xu.SetVisible(AuthorizationManager.IsAuthorized);
        }

        private void UpdateDetailsText()
        {
            // While the fragment is not visible, the details view is left untouched.
            if(isVisible)
            {
                if (xf != null)
                {
                    xy.Text = GetEventDetailsText(xf);
                }
                else
                {
                    xy.Text = "";
                }
                // An empty or whitespace text, including when xf is null, hides the details view
                // entirely.
                xy.Visibility = String.IsNullOrWhiteSpace(xy.Text) ? ViewStates.Gone : ViewStates.Visible;
            }
        }

        private void HideHeader()
        {
            // Writes the live cart count into the cart action view. The cart item is shown only
            // for an authorized user with at least one item. Failures are logged, and the
            // auto-update widgets are still refreshed afterwards.
            if (IsAdded && xt != null)
            {
                try
                {
                    ((RelativeLayout)xt.ActionView).FindViewById<TextView>(Resource.Id.lblCartCount).Text = CartManager.liveCart.Items.Count.ToString();
                    xt.SetVisible(AuthorizationManager.IsAuthorized && CartManager.liveCart.Items.Count > 0);
                }
                catch (Exception e)
                {
                    LogAnalyticsException(e);
                }

                UpdateAutoUpdateWidgets();
            }
        }

        private void HideMenus()
        {
            xu.SetVisible(false);
            refreshMenuItem.SetVisible(false);
            xv.SetVisible(false);
            xt.SetVisible(false);
        }

        /// <summary>
        /// Only the filter and refresh items are shown again here. The cart goes through
        /// UpdateCart, and the auto-update item is not restored.
        /// </summary>
        private void ShowMenus()
        {
            xv.SetVisible(true);
            refreshMenuItem.SetVisible(true);

            this.UpdateCart();
        }

        private void RestartMenusTimeout()
        {
            StartAutorefreshCountdown();
        }

        public async Task refreshEvents()
        {
            try
            {
                // Returns early when the fragment is hidden or a refresh is already running.
                if (isVisible)
                {
                    if (Refreshing)
                        return;
                    Refreshing = true;

                    // This call is async void and is not awaited. Its sort is posted to the UI
                    // thread separately from the UpdateViews work below.
                    DataSourceLocalProccessing();

                    // UpdateViews starts on a worker task but posts all of its view work back to
                    // the UI thread.
                    await Task.Factory.StartNew(() =>
                    {
                        UpdateViews();
                    });

                    Refreshing = false;

                    Activity.RunOnUiThread(() =>
                    {
                        HideProgressBar();
                    });
                }

            }
            catch (Exception ex)
            {
                LogAnalyticsException(ex);
            }
        }

        private async void DataSourceLocalProccessing()
        {
            try
            {
            await Task.Factory.StartNew(() =>
            {
                // Both known sort modes install the same Compare-based comparer and re-sort the
                // top-level list. Any other mode leaves the current order unchanged.
                switch (SettingsManager.LanleZaSortMode)
                {
                    case LongLanleZaScreen.SortModeKickOff:
                        Activity.RunOnUiThread(() =>
                        {
                            ExpandableAdapter.CompareFunction(new Func<IParentObject, IParentObject, int>((v1, v2) =>
                            {
                                return Compare(v1, v2);
                            }));
                            ExpandableAdapter.SortTopLevelList();
                        });
                        break;
                    case LongLanleZaScreen.SortModeOrder:
                        Activity.RunOnUiThread(() =>
                        {
                            ExpandableAdapter.CompareFunction(new Func<IParentObject, IParentObject, int>((IParentObject v1, IParentObject v2) =>
                            {
                                return Compare(v1, v2);
                            }));
                            ExpandableAdapter.SortTopLevelList();
                        });
                        break;
                }
            });
            }
            catch (Exception ex)
            {
                LogAnalyticsException(ex);
            }
        }

        /// <summary>
        /// Returns true when the wrapped container shares at least one visual group id with the
        /// activity's current selection.
        /// </summary>
        private bool compareGroups(IParentObject v1)
        {
            return ((CommonBetsEventValuesWrapper.GroupsContainerWrapper)v1).obj.VisualGroupIdsList.Intersect(((LanleZaEventValuesScreen)Activity).selectedVisualGroups).Count() > 0;
        }

        private async void UpdateViews()
        {
            Activity.RunOnUiThread(() =>
            {
                UpdateDetailsText();
                UpdateBackgroundText();

                // ShowView runs when there is no xf or the adapter has no top-level rows.
                // Otherwise HideView runs. The adapter is notified in both cases.
                if (xf == null || ExpandableAdapter.GetTopLevelCount() == 0)
                    ShowView();
                else
                    HideView();
                ExpandableAdapter.NotifyDataSetChanged();
            });
        }

        /// <summary>
        /// Matches an event whose Id equals xr.
        /// </summary>
        private bool CompareByEventId(SportEvent v)
        {
            return v.Id == xr;
        }

        #endregion
    }
}
