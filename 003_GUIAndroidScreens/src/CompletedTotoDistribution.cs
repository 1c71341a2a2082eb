/*
 * Shows a finished toto draw: a header with name, bet count, date and fund, a list of bet rows
 * grouped by championship with outcome percentages, and a table of prize distribution rows. The
 * draw comes in serialized, from the intent on a fresh start or from the saved state bundle on
 * re-creation, and its header is shown at once. Each time the screen resumes while authorized, the
 * bet list is fetched again for the draw's id, and the screen is rebuilt if that id is in the
 * reply. Loading uses ctsList, refresher and refreshMenuItem, which are not declared in this
 * class. The repeat button and the prize fund text pass the current draw on to another screen or
 * to a dialog.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using Android.OS;
using Android.App;
using Android.Gms.Analytics;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Android.Support.V4.Widget;

using Core;
using Core.BL;
using Core.BL.Managers;
using Core.DL;
using Core.Utils;
using Serializer = Core.Serializer;

namespace GUIAndroid.Screens
{
	/// <summary>
	/// Declaring these changes means rotation and keyboard changes are handled by the running
	/// activity instead of re-creating it.
	/// </summary>
	[Activity(Label = "", ConfigurationChanges = ConfigChanges.ScreenSize
	          | ConfigChanges.Keyboard
	          | ConfigChanges.KeyboardHidden
	          | ConfigChanges.Orientation)]
	public class CompletedTotoDistribution : AuthorizationRequiredActivity
	{
		private Button btnRepeatBet;

		/// <summary>
		/// Both keys are used for intent extras and for saved state, and the same keys are passed
		/// on to CompletedTotoWonBets.
		/// </summary>
		public const string EXTRA_TOTO = "TOTO";
		public const string EXTRA_TOTO_ID = "TOTO_ID";

		/// <summary>
		/// Starts as the deserialized draw and is replaced whenever a load returns the same id; it
		/// is saved in instance state and passed to other screens.
		/// </summary>
		private TotoItem currentToto;
		/// <summary>
		/// Holds -1 when the starting intent has no id extra.
		/// </summary>
		private long idToto;

		private LinearLayout llNotCompletedBets;
		private LinearLayout llBets;
		private View pvLoad;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			SetContentView(Resource.Layout.fragment_completed_bets_toto);

			SetSlidingMenuView(Resource.Layout.sc_left_menu);

			CreateSlidingMenu(Resource.String.prizeDistribution);

			llNotCompletedBets = FindViewById<LinearLayout>(Resource.Id.completed_bets_toto_info);
			llBets = FindViewById<LinearLayout>(Resource.Id.completed_bets_entities_list);
			btnRepeatBet = FindViewById<Button>(Resource.Id.bti_coupon_info_repeat);
			pvLoad = FindViewById(Resource.Id.pb_data_load);

			// Stays hidden until UpdateTotoDistribution has filled both lists.
			pvLoad.Visibility = ViewStates.Invisible;

			btnRepeatBet.Click += OnRepeatBetClick;
			FindViewById<TextView>(Resource.Id.cbt_prize_fund).Click += OnPrizeFundClick;

			// On a fresh start only the header is drawn and the lists wait for the load; a
			// restored draw is drawn in full at once.
			if (bundle == null)
			{
				idToto = Intent.GetLongExtra(EXTRA_TOTO_ID, -1);
				currentToto = Serializer.BinaryDeserializeObject<TotoItem>(Intent.GetByteArrayExtra(EXTRA_TOTO));
			}
			else
			{
				idToto = bundle.GetLong(EXTRA_TOTO_ID);
				currentToto = Serializer.BinaryDeserializeObject<TotoItem>(bundle.GetByteArray(EXTRA_TOTO));

				UpdateTotoDistribution(currentToto);
			}

			UpdateTotoGeneralInfo(currentToto);
		}

		protected override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);

			outState.PutLong(EXTRA_TOTO_ID, idToto);
			outState.PutByteArray(EXTRA_TOTO, Serializer.BinarySerializeObject(currentToto));
		}

		/// <summary>
		/// Loads only while refresher.Clickable is false; the pull spinner is turned off in either
		/// case.
		/// </summary>
		protected override async void HandleRefresh(object sender, EventArgs e)
		{
			if (!refresher.Clickable)
				await LoadDataAsync();

			refresher.Refreshing = false;
		}

		protected override async void OnResume()
		{
			base.OnResume();

			SetAnalyticsScreen("/mc/complete/toto_bet_distribution");

			if (AuthorizationManager.IsAuthorized)
				await LoadDataAsync();
		}

		/// <summary>
		/// Adds nothing beyond the base behaviour.
		/// </summary>
		protected override void OnPause()
		{
			base.OnPause();
		}

		/// <summary>
		/// Does nothing when ClearAsyncOperations returns true. Otherwise it registers a
		/// cancellation source, fetches the draw list, and keeps the refresh item locked for three
		/// seconds after a load. Any exception is logged and never rethrown.
		/// </summary>
		private async Task LoadDataAsync()
		{
			try
			{
				if (ClearAsyncOperations())
					return;

				CancellationTokenSource cts = new CancellationTokenSource();

				ctsList.Add(cts);

				AdjustRefreshMenuItem();

				CancellationToken ctsToken = cts.Token;

				ShowLoading();

				try
				{
					var res = await BetsManager.GetTotoBetsListTaskAsync(ctsToken, idToto, AuthorizationManager.authToken.Value, LanguageMapper.CurrentLanguage);

					HideLoading();

					// A cancelled source stays in ctsList; only one whose token was not cancelled
					// is removed.
					if (!ctsToken.IsCancellationRequested)
						ctsList.Remove(cts);

					AdjustRefreshMenuItem();

					// Returning here skips the result and the spinner reset, but the finally block
					// still unlocks the refresh item.
					if (!isVisible)
						return;

					if (!ctsToken.IsCancellationRequested)
						OnTotoBetsLoaded(res.Reply, res.Error);

					refresher.Refreshing = false;

					LockRefreshItem(true);

					// This delay keeps the refresh item locked, limiting how often a reload can
					// start.
					await Task.Delay(3000);
				}
				finally
				{
					LockRefreshItem(false);
				}
			}
			catch (Exception ex)
			{
				LogAnalyticsException(ex);
			}
		}

		protected void UpdateTotoGeneralInfo(TotoItem toto)
		{
			FindViewById<TextView>(Resource.Id.cbt_coupon_name).Text = toto.Name;
			FindViewById<TextView>(Resource.Id.cbt_coupon_bets_count).Text = toto.BetsCount.ToString();
			// For example, 5 March at 14:07 is shown as "05.03 14:07".
			FindViewById<TextView>(Resource.Id.cbt_time_and_date).Text = $"{toto.Date.Day.ToString("00")}.{toto.Date.Month.ToString("00")} {toto.Date.Hour.ToString("00")}:{toto.Date.Minute.ToString("00")}";
			// For example, a jackpot of 1500 and a pool of 320.5 are shown as "1500.00│320.50".
			FindViewById<TextView>(Resource.Id.cbt_prize_fund).Text = $"{toto.Jackpot.ToString("0.00")}│{toto.Pool.ToString("0.00")}";
		}

		protected void UpdateTotoDistribution(TotoItem toto)
		{
			FillBets(toto);

			FillDistribution(toto);

			pvLoad.Visibility = ViewStates.Visible;
		}

		private void FillBets(TotoItem toto)
		{
			// Children are copied out before RemoveAllViews so that their wrappers can still be
			// disposed afterwards.
			View[] v = new View[llNotCompletedBets.ChildCount];

			for (int i = 0; i < v.Length; i++)
				v[i] = llNotCompletedBets.GetChildAt(i);

			llNotCompletedBets.RemoveAllViews();

			foreach (View item in v)
				item.Dispose();

			foreach (TotoChampItem item in toto.BetChampsList.Values)
			{
				// For example, IdSport 3 looks up drawable mc_ico_sc_3; GetIdentifier returns 0
				// when there is no such drawable, which selects mc_ico_sc_0 below.
				int resId = Resources.GetIdentifier(string.Format("mc_ico_sc_{0}", item.IdSport), "drawable", PackageName);

				View row = LayoutInflater.Inflate(Resource.Layout.row_completed_bet_toto_event_title, null);

				// Reset for each championship, so the striping starts again under every title row.
				int rowIndex = 0;

				TextView tv = row.FindViewById<TextView>(Resource.Id.ctb_event_common_title);
				ImageView iv = row.FindViewById<ImageView>(Resource.Id.ctb_event_common_sport);

				if (resId > 0)
					iv.SetImageResource(resId);
				else
					iv.SetImageResource(Resource.Drawable.mc_ico_sc_0);

				tv.Text = item.Name;

				// SportTypeColors holds the colour as a number (with its alpha), written here in
				// hex; unknown sports fall back to dark grey.
				if (SportTypeColors.Color.ContainsKey(item.IdSport))
					row.SetBackgroundColor(Color.ParseColor("#" + SportTypeColors.Color[item.IdSport].ToString("X")));
				else
					row.SetBackgroundColor(Color.ParseColor("#2e2e2e"));

				llNotCompletedBets.AddView(row);

				foreach (TotoBetItem totoBet in item.BetsList.Values)
				{
					rowIndex++;

					row = LayoutInflater.Inflate(Resource.Layout.row_completed_bet_toto, null);

					tv = row.FindViewById<TextView>(Resource.Id.ctb_bet_number);
					tv.Text = string.Format("{0} {1}", GetString(Resource.String.completed_bets_toto_bet), totoBet.Order);
					TextView p1 = row.FindViewById<TextView>(Resource.Id.ctb_bet_result_1);

					// A Win of 1, 2 or 3 highlights only the first, draw or second percentage; 4
					// highlights all three.
					if (totoBet.Win == 1 || totoBet.Win == 4)
					{
						p1.SetBackgroundResource(Resource.Drawable.mc_text_red_border);
						p1.SetTextColor(Color.White);
						p1.SetTypeface(null, TypefaceStyle.Bold);
					}

					p1.Text = string.Format("{0}%", totoBet.PWinFirst);

					TextView px = row.FindViewById<TextView>(Resource.Id.ctb_bet_result_x);

					if (totoBet.Win == 2 || totoBet.Win == 4)
					{
						px.SetBackgroundResource(Resource.Drawable.mc_text_red_border);
						px.SetTextColor(Color.White);
						px.SetTypeface(null, TypefaceStyle.Bold);
					}

					px.Text = string.Format("{0}%", totoBet.PWinDraw);

					TextView p2 = row.FindViewById<TextView>(Resource.Id.ctb_bet_result_2);

					if (totoBet.Win == 3 || totoBet.Win == 4)
					{
						p2.SetBackgroundResource(Resource.Drawable.mc_text_red_border);
						p2.SetTextColor(Color.White);
						p2.SetTypeface(null, TypefaceStyle.Bold);
					}

					p2.Text = string.Format("{0}%", totoBet.PWinSecond);

					tv = row.FindViewById<TextView>(Resource.Id.cbt_time_and_date);
					tv.Text = string.Format("{0} {1}:{2}", totoBet.Date.ToShortDateString(), totoBet.Date.Hour.ToString("00"), totoBet.Date.Minute.ToString("00"));

					tv = row.FindViewById<TextView>(Resource.Id.cbt_coupon_name);
					tv.Text = totoBet.EventTitle;

					tv = row.FindViewById<TextView>(Resource.Id.ctb_event_result);
					tv.Text = totoBet.Score;

					// The first bet (index 1) gets the dark background, and the rows then
					// alternate.
					if (rowIndex % 2 == 0)
					{
						row.SetBackgroundResource(Resource.Drawable.mc_row_light_bg);
					}
					else
					{
						row.SetBackgroundResource(Resource.Drawable.mc_row_dark_bg);
					}

					llNotCompletedBets.AddView(row);
					llNotCompletedBets.AddView(CreateDivider());
				}
			}
		}

		private View CreateDivider()
		{
			View v = new View(this);

			float density = Resources.DisplayMetrics.Density;

			// Converts 1 dp to whole pixels, rounding: density 2.0 gives 2.5, which truncates to
			// 2, and density 1.5 gives 2.0, which is 2.
			v.SetMinimumHeight((int)((1f * density) + 0.5f));

			v.SetBackgroundResource(Resource.Drawable.mc_divider_bg);

			return v;
		}

		private void FillDistribution(TotoItem toto)
		{
			View[] v = new View[llBets.ChildCount];

			for (int i = 0; i < v.Length; i++)
				v[i] = llBets.GetChildAt(i);

			llBets.RemoveAllViews();

			foreach (View item in v)
				item.Dispose();

			// Unlike rowIndex, this counter runs across the whole list, so the rows alternate dark
			// and light from the first one.
			int i2 = 0;

			foreach (TotoItem.WinList winList in toto.TotoWinList)
			{
				i2++;

				View row = LayoutInflater.Inflate(Resource.Layout.row_completed_bet_toto_distribution, null);

				TextView tv = row.FindViewById<TextView>(Resource.Id.ctb_distribution_earnings);
				tv.Text = winList.BetSum.ToString();

				if (i2 % 2 == 0)
				{
					row.SetBackgroundResource(Resource.Drawable.mc_row_light_bg);
				}
				else
				{
					row.SetBackgroundResource(Resource.Drawable.mc_row_dark_bg);
				}

				tv = row.FindViewById<TextView>(Resource.Id.ctb_distribution_bets_in_row);
				tv.Text = winList.BetsCount.ToString();

				tv = row.FindViewById<TextView>(Resource.Id.cbt_distribution_event_count);
				tv.Text = winList.EventsCount.ToString();

				llBets.AddView(row);
				llBets.AddView(CreateDivider());
			}
		}

		private void OnTotoBetsLoaded(Dictionary<long, TotoItem> totos, CallError error)
		{
			if (error != null)
			{
				ShowErrorDetails(Resource.String.Error, error);
				return;
			}

			// If the reply lacks this draw, the current display is left as it is.
			if (!totos.ContainsKey(idToto))
				return;

			currentToto = totos[idToto];

			UpdateTotoGeneralInfo(currentToto);
			UpdateTotoDistribution(currentToto);
		}

		public override bool OnCreateOptionsMenu(IMenu menu)
		{
			MenuInflater.Inflate(Resource.Menu.menu_update, menu);

			// Stored so that AdjustRefreshMenuItem can change the item whenever a load starts or
			// finishes.
			refreshMenuItem = menu.FindItem(Resource.Id.mi_update_update);
			AdjustRefreshMenuItem();

			return base.OnCreateOptionsMenu(menu);
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			switch (item.ItemId)
			{
				case Resource.Id.mi_update_update:
					RunOnUiThread(RefreshData);
					return true;
			}

			return base.OnOptionsItemSelected(item);
		}

		public CompletedTotoDistribution() : base()
		{
		}

		private void OnRepeatBetClick(object sender, EventArgs e)
		{
			// The won-bets screen gets the current draw, possibly the refreshed one, under the
			// same extra keys.
			Intent intent = new Intent(this, typeof(CompletedTotoWonBets));

			intent.PutExtra(EXTRA_TOTO, Serializer.BinarySerializeObject(currentToto));
			intent.PutExtra(EXTRA_TOTO_ID, idToto);

			StartActivity(intent);

			OverridePendingTransition(Resource.Animation.transition_in, Resource.Animation.transition_out);
		}

		/// <summary>
		/// The prize fund opens the draw's prize distribution (events guessed, bets, winnings).
		/// </summary>
		private void OnPrizeFundClick(object sender, EventArgs e)
		{
			// Uses currentToto, so the dialog shows the latest loaded distribution.
			new PrizeDistributionDialogFragment(currentToto.Name, currentToto.TotoWinList).Show(SupportFragmentManager, "PrizeDistribution");
		}

		/// <summary>
		/// An async void wrapper that lets the load be passed to RunOnUiThread as an Action.
		/// </summary>
		private async void RefreshData()
		{
			await LoadDataAsync();
		}
	}
}
