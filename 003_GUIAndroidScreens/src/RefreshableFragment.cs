/*
 * Base fragment that ties together a pull-to-refresh layout, a refresh action-bar button and a
 * list of cancellation sources for pending async work. OnViewCreated connects the swipe container
 * to the overridable HandleRefresh. AdjustRefreshMenuItem keeps the button spinning while any
 * source is pending, and a tap then cancels them through ClearAsyncOperations instead of starting
 * a refresh. LockRefreshItem dims or restores both controls, and the remaining helpers toggle the
 * loading panel, hint text and hint button when those views exist.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Widget;
using Android.Views.Animations;
using MonoDroid.TimesSquare;

using GUIAndroid.Screens;
using Android.Content;

namespace GUIAndroid.Screens
{
	public class RefreshableFragment : Fragment
	{
		protected IMenuItem refreshMenuItem;
		/// <summary>
		/// A non-empty list is what the button's click handler and spin loop treat as "work in
		/// progress"; ClearAsyncOperations cancels and empties it.
		/// </summary>
		protected List<CancellationTokenSource> ctsList;
		protected ViewPropertyAnimator refreshEnableAnimator;

		protected SwipeRefreshLayout refresher;


		public RefreshableFragment ()
		{
			this.ctsList = new List<CancellationTokenSource> ();
		}


		public override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);
		}

		public override void OnCreateOptionsMenu (IMenu menu, MenuInflater inflater)
		{
			// A newly inflated menu brings a new action view, so the cached animator is dropped;
			// otherwise LockRefreshItem would keep animating the old button.
			refreshEnableAnimator = null;
			base.OnCreateOptionsMenu (menu, inflater);
		}

		public void LogAnalyticsException (Exception ex)
		{
			// Any failure while reporting is swallowed so analytics never breaks the caller.
			try {
				// Obtaining GASInstance 
				GAService gasInstance = GAService.GetGASInstance ();
				gasInstance.Track_App_Exception (ex);
			} catch (Exception e) {
			}
		}



		public override void OnViewCreated (View view, Bundle savedInstanceState)
		{
			base.OnViewCreated (view, savedInstanceState);

			// Pull-to-refresh initializing
			this.refresher = view.FindViewById<SwipeRefreshLayout> (Resource.Id.swipe_container);
			if (this.refresher != null) {
				this.refresher.SetColorSchemeColors (Resource.Color.swipe_refresh_1, Resource.Color.swipe_refresh_2,
					Resource.Color.swipe_refresh_3, Resource.Color.swipe_refresh_4);
				// The swipe gesture is routed to HandleRefresh, which subclasses override.
				this.refresher.Refresh += this.HandleRefresh;
			}
		}


		/// <summary>
		/// Does nothing by default; being async void, exceptions inside overrides are not returned
		/// to the event source.
		/// </summary>
		protected virtual async void HandleRefresh (object sender, EventArgs e)
		{
		}


		protected void LockRefreshItem (bool doLock)
		{
			if (this.refreshMenuItem != null) {
				this.refreshMenuItem.SetEnabled (!doLock);
				ImageButton buttonRefresh = this.refreshMenuItem.ActionView.FindViewById<ImageButton> (Resource.Id.imgv_refresh);
				// Locked means alpha 0.25, unlocked 1. On Honeycomb and later the change fades
				// over 500 ms; older versions only toggle Enabled.
				float alpha = doLock ? 0.25f : 1f;
				if (Build.VERSION.SdkInt >= BuildVersionCodes.Honeycomb) {
					if (this.refreshEnableAnimator == null) {
						this.refreshEnableAnimator = buttonRefresh.Animate ();
					}
					// A fade still running from an earlier call is cancelled first so the two
					// don't fight over alpha.
					this.refreshEnableAnimator.Cancel ();
					this.refreshEnableAnimator.Alpha (alpha);
					this.refreshEnableAnimator.SetDuration (500);
				}
				buttonRefresh.Enabled = !doLock;
			}

			if (this.refresher != null) {
				if (!doLock) {
					this.refresher.Clickable = true;
					this.refresher.SetColorSchemeResources (Android.Resource.Color.HoloRedLight, Android.Resource.Color.HoloOrangeLight);
				} else {
					this.refresher.Clickable = false;
					this.refresher.SetColorSchemeResources (Android.Resource.Color.HoloBlueDark, Android.Resource.Color.HoloBlueLight);
				}
			}
		}

		public void AdjustRefreshMenuItem ()
		{
			if (this.refreshMenuItem != null) {
				if (this.refreshMenuItem.ActionView == null) {
					this.refreshMenuItem.SetActionView (Resource.Layout.layout_action_refresh);
					// Attached only when the action view is first created, so it is never added
					// twice. With pending operations a tap cancels them; otherwise it forwards to
					// OnOptionsItemSelected if the item is enabled.
					this.refreshMenuItem.ActionView.Click += (object sender, EventArgs e) => {
						if (this.ctsList.Count > 0) {
							this.ClearAsyncOperations ();
						} else if (this.refreshMenuItem.IsEnabled) {
							this.OnOptionsItemSelected (this.refreshMenuItem);
						}
					};
				}

				if (Build.VERSION.SdkInt >= BuildVersionCodes.Honeycomb && this.refreshEnableAnimator == null) {
					this.refreshEnableAnimator = this.refreshMenuItem.ActionView.FindViewById<ImageButton> (Resource.Id.imgv_refresh).Animate ();
				}

				if (this.ctsList.Count > 0) {
					Animation anim = AnimationUtils.LoadAnimation (base.Activity, Resource.Animation.button_animation_refresh);

					if (Build.VERSION.SdkInt >= BuildVersionCodes.Honeycomb) {
						if (this.refreshMenuItem.ActionView.Animation == null) {
							this.refreshMenuItem.ActionView.Animation = anim;
							// Restarting on every end produces a continuous spin that stops by
							// itself once ctsList becomes empty.
							this.refreshMenuItem.ActionView.Animation.AnimationEnd += (object sender, Animation.AnimationEndEventArgs e) => {
								if (this.ctsList.Count > 0) {
									this.refreshMenuItem.ActionView.StartAnimation (e.Animation);
								}
							};
						}
						this.refreshMenuItem.ActionView.StartAnimation (anim);
					}
				}
			}
		}

		protected bool ClearAsyncOperations ()
		{
			// Reports whether anything was cancelled, e.g. two pending sources give two Cancel
			// calls, an empty list and true; an empty list returns false untouched.
			bool anyActiveOp = this.ctsList.Count > 0;

			if (anyActiveOp) {
				foreach (var cts in this.ctsList) {
					cts.Cancel ();
				}
				this.ctsList.Clear ();
			}

			return anyActiveOp;
		}

		public void ShowLoading ()
		{
			if (null != this.View) {
				View vLoading = this.View.FindViewById<View> (Resource.Id.progressBarLayout);
				if (null != vLoading) {
					vLoading.Visibility = ViewStates.Visible;
				} 
			}
		}

		public void HideLoading ()
		{
			if (null != this.View) {
				View vLoading = this.View.FindViewById<View> (Resource.Id.progressBarLayout);
				if (null != vLoading) {
					vLoading.Visibility = ViewStates.Gone;
				}
			}
		}

		public void ShowHint (int messageId)
		{
			this.ShowHint (GetString (messageId));
		}

		public void ShowHint (string message)
		{
			if (null != View) {
				TextView hintText = View.FindViewById<TextView> (Resource.Id.empty_list_text);
				if (hintText != null) {
					hintText.Text = message;
					hintText.Visibility = ViewStates.Visible;
				}
			}
		}

		public void HideHint ()
		{
			if (null != View) {
				TextView hintText = View.FindViewById<TextView> (Resource.Id.empty_list_text);
				if (null != hintText) {
					hintText.Text = "";
					hintText.Visibility = ViewStates.Gone;
				}
			}
		}

		public void AddHintButtonAction (int messageId, EventHandler click_handler)
		{
			if (null != View) {
				var button = View.FindViewById<Button> (Resource.Id.empty_list_button);
				if (null != button) {
					button.Text = GetString (messageId);
					// Handlers accumulate with each call, so the same delegate must be passed to
					// RemoveHintButtonAction to detach it.
					button.Click += click_handler;
					button.Visibility = ViewStates.Visible;
				}
			}
		}

		public void RemoveHintButtonAction (EventHandler click_handler)
		{
			if (null != View) {
				var button = View.FindViewById<Button> (Resource.Id.empty_list_button);
				if (null != button) {
					button.Click -= click_handler;
					button.Text = "";
					button.Visibility = ViewStates.Gone;
				}
			}
		}

		protected void SetAnalyticsScreen (string sScreenName)
		{
			// If the hosting activity is not a SlidingMenuActivity the cast yields null and the
			// resulting exception is swallowed.
			try {
				(base.Activity as SlidingMenuActivity).SetAnalyticsScreen (sScreenName);
			} catch (Exception e) {
			}
		}
	}
}
