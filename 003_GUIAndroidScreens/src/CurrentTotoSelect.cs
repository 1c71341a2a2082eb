/*
 * Shows the current toto list in a sliding-menu screen and opens detail, completed-coupon and
 * web-coupon screens from it. Refresh runs on resume, on the menu button and on pull-to-refresh.
 * It registers a cancellation source in the shared ctsList, loads up to 100 items in the current
 * language, and passes the reply to Handle. Handle swaps the items dictionary into the adapter.
 * Row clicks later look items up in that same dictionary by Id.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Core.BL;
using Core.BL.Managers;
using Android.Content;
using Android.Support.V4.Widget;
using Core.DL;
using Core.Utils;

namespace GUIAndroid.Screens
{
    /// <summary>
    /// Listing orientation, screen-size and keyboard changes means Android keeps this activity
    /// alive on rotation instead of recreating it. A list that is already loaded stays in place.
    /// </summary>
    [Activity (
		  Label = "",
		  ConfigurationChanges = global::Android.Content.PM.ConfigChanges.KeyboardHidden |
	      global::Android.Content.PM.ConfigChanges.Orientation |
	      global::Android.Content.PM.ConfigChanges.ScreenSize
    )]	
	/// <summary>
	/// Current toto select.
	/// </summary>
	public class CurrentTotoSelect : AuthorizationRequiredActivity
	{
		#region Fields
		
		private TotoListAdapter adapter;
		/// <summary>
		/// Keyed by item Id, because Layout_Click reads the clicked row's full item back from here.
		/// Handle replaces the whole dictionary on each successful load.
		/// </summary>
		private Dictionary<long, TotoItem> items;
		
		private Android.Support.V7.Widget.RecyclerView list;
		private RecyclerView.LayoutManager manager;
		
		private Button completed;
		private Button withCoupon;
		
		#endregion
		
		#region Overrides
		
		/// <summary>
		/// Handler for OnCreate() event
		/// </summary>
		/// <param name="bundle">Data bundle</param>
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			
			SetContentView(Resource.Layout.CurrentTotoSelect);
			SetSlidingMenuView(2130903233);
			CreateSlidingMenu(Resource.String.toto_type_1_bottom_label);

			this.list = this.FindViewById<RecyclerView>(Resource.Id.toto_types_list);
			
			this.manager = new LinearLayoutManager(this);
			this.list.SetLayoutManager(manager);
			
			this.items = new Dictionary<long, TotoItem>();
			
			// The adapter starts with an empty dictionary, so the list is blank until the first
			// successful refresh.
			this.adapter = new TotoListAdapter(items);
			this.list.SetAdapter(this.adapter);
			
			this.adapter.ItemClick += this.Layout_Click;
			
			this.completed = this.FindViewById<Button>(Resource.Id.completed_coupons_button);
			this.withCoupon = this.FindViewById<Button>(Resource.Id.take_with_coupon_button);
			
			this.completed.Click += this.CompletedButton_Click;
			this.withCoupon.Click += this.WithCouponButton_Click;
		}
		
		/// <summary>
		/// Creates the options menu
		/// </summary>
		public override bool OnCreateOptionsMenu(IMenu menu)
		{
			this.MenuInflater.Inflate(Resource.Menu.Main, menu);
			
			// The item found here is the one that OnOptionsItemSelected matches by the same id.
			// The drawer handlers also rely on it, so it must be set before either runs.
			this.refreshMenuItem = menu.FindItem(2131427944);
			
			this.AdjustRefreshMenuItem();
			
			return base.OnCreateOptionsMenu(menu);
		}
		
		/// <summary>
		/// Handles options menu item selection
		/// </summary>
		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			if(item.ItemId == 2131427944)
			{
				// Refresh swallows its own exceptions, so the lambda only starts the load and
				// returns.
				this.RunOnUiThread(async () => await this.Refresh());
				return true;
			}
			
			return base.OnOptionsItemSelected(item);
		}
		
		/// <summary>
		/// Handles OnResume lifecycle event
		/// </summary>
		protected async override void OnResume()
		{
			base.OnResume();
			
			this.SetAnalyticsScreen("ScreenViewCurrentTotoSelect");
			
			// Without authorization no load starts, and the list keeps whatever it last showed.
			if(AuthorizationManager.IsAuthorized)
				await this.Refresh();
		}
		
		/// <summary>
		/// Handler for refreshing screen
		/// </summary>
		protected async override void HandleRefresh(object sender, System.EventArgs e)
		{
			// A refresh starts only while the refresher is not clickable. Refreshing is then reset
			// in either case, so the spinner never stays on.
			if(this.refresher.Clickable == false)
				await this.Refresh();
			
			this.refresher.Refreshing = false;
		}
		
		#endregion
		
		#region Methods
		
		/// <summary>
		/// Refreshes list
		/// </summary>
		private async Task Refresh()
		{
            try
            {
				// A true result from ClearAsyncOperations (a load was still running and is now
				// cancelled) ends the refresh before a new token is made.
				if(this.ClearAsyncOperations())
					return;
				
				CancellationTokenSource cts = new System.Threading.CancellationTokenSource();
				CancellationToken ct = cts.Token;
				
				this.ctsList.Add(cts);
				
				this.AdjustRefreshMenuItem();
				
				this.ShowLoading();
				
				try
				{
					// The call gets the token so that a later ClearAsyncOperations can cancel it.
					// The other arguments are fixed: false, 1 and 100.
					var data = await BetsManager.GetTotoListTaskAsync(ct, false, 1L, 100L, LanguageMapper.CurrentLanguage);
					
					this.HideLoading();

					// The source leaves ctsList only after a load that was not cancelled. A
					// cancelled source is left for ClearAsyncOperations to handle.
					if(ct.IsCancellationRequested == false)
					{
						this.ctsList.Remove(cts);
					}
					
					this.AdjustRefreshMenuItem();
					
					// Returning here still reaches the finally below, so the refresh item is
					// unlocked even if the screen was left.
					if(this.isVisible == false)
						return;
					
					if(ct.IsCancellationRequested == false)
					{
						// Results from a cancelled request are dropped and never reach the
						// adapter.
						this.Handle(data.Reply, data.Error);
					}
					
					this.refresher.Refreshing = false;
					
					this.LockRefreshItem(true);
					
					// The refresh item stays locked for 3000 ms after each load, which spaces out
					// repeated manual refreshes.
					await Task.Delay(3000);
				}
				finally
				{
					this.LockRefreshItem(false);
				}
				
				cts = null;
				ct = new CancellationToken();
            }
            catch(Exception ex)
			{
				// Any failure, including one from the request, is logged and not rethrown, because
				// callers run this from async void handlers.
				this.LogAnalyticsException(ex);
			}
		}
		
		private void Handle(Dictionary<long, TotoItem> items, CallError err)
		{
			// On error the previous items and adapter data are kept, and only the error details
			// are shown.
			if(err != null)
			{
				this.ShowErrorDetails(Resource.String.error_title_short, err, null);
				return;
			}
			
			this.items = items;
			
			this.HideHint();
			
			// An empty reply still goes to the adapter. The list is cleared, and the hint
			// toto_no_results is shown.
			if(items.Count < 1)
				this.ShowHint(Resource.String.toto_no_results);
			
			this.adapter.SetData(this.items);
			this.adapter.NotifyDataSetChanged();
		}
		
		/// <summary>
		/// Handles OnPause lifecycle event
		/// </summary>
		protected override void OnPause()
		{
			Core.Logging.Log("CurrentTotoSelect onPause");

			base.OnPause();
		}
		
		/// <summary>
		/// Handles drawer opened event
		/// </summary>
		protected override void OnDrawerOpened(object sender, ActionBarDrawerEventArgs e)
		{
			base.OnDrawerOpened(sender, e);
			
			this.refreshMenuItem.SetVisible(false);
		}
		
		/// <summary>
		/// Handles drawer closed event
		/// </summary>
		protected override void OnDrawerClosed(object sender, ActionBarDrawerEventArgs e)
		{
			base.OnDrawerClosed(sender, e);

			this.refreshMenuItem.SetVisible(true);
		}
		
		#endregion

		#region Events
		
		/// <summary>
		/// Handles layout click event
		/// </summary>
		private void Layout_Click(object sender, TotoItem e)
		{
			var intent = new Intent(this, typeof(CurrentTotoItems));
			
			intent.PutExtra(Values.IntentCurrentTotoId, e.Id);
			// this.items[e.Id] assumes the clicked item's Id is a key in the current dictionary.
			// The detail screen receives both the Id and a binary-serialized copy of the item.
			intent.PutExtra(Values.IntentCurrentTotoItem, Serializer.BinarySerializeObject(this.items[e.Id]));
            
			// With NoHistory the detail screen is not kept in the back stack once the user leaves
			// it.
			intent.AddFlags(ActivityFlags.ReorderToFront | ActivityFlags.ClearTop | ActivityFlags.NoHistory);
			
            this.StartActivity(intent);
            this.OverridePendingTransition(Resource.Animation.abc_slide_in_bottom, Resource.Animation.abc_slide_out_bottom);
		}

		/// <summary>
		/// Handles completed bets event
		/// </summary>
		private void CompletedButton_Click(object sender, EventArgs e)
		{
            var intent = new Intent(this, typeof(CompletedTotoSelect));
            intent.AddFlags(ActivityFlags.ReorderToFront | ActivityFlags.ClearTop);
			
			this.StartActivity(intent);
			this.OverridePendingTransition(Resource.Animation.abc_slide_in_bottom, Resource.Animation.abc_slide_out_bottom);
		}
		
		/// <summary>
		/// Handles take bet with coupon event
		/// </summary>
		private void WithCouponButton_Click(object sender, EventArgs e)
		{
            var intent = new Intent(this, typeof(CommonWebScreen));
			
			// The web screen gets its analytics name, coupon URL and title only through these
			// extras.
			intent.PutExtra(CommonWebScreen.ANALYTICS_SECTION_EXTRA, "ScreenViewCurrent3Coupon");
			intent.PutExtra(CommonWebScreen.API_SECTION_EXTRA, Values.CouponWebUrl);
			intent.PutExtra(CommonWebScreen.TITLE_EXTRA, GetString(Resource.String.toto_coupon_take));
			
			this.StartActivity(intent);
		}
		
		#endregion
	}
}
