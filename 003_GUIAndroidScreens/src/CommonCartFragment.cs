/*
 * Provides the shared base for cart screens by routing checkout broadcasts to virtual handlers and
 * showing error and hint text. OnAttach creates the receiver and hooks its events. OnResume
 * registers it for the actions the subclass lists, plus the user-balance action and one fixed
 * action, then refreshes. OnPause unregisters it. Subclasses supply the cart items, the receiver
 * actions, the checkout-button logic and the views, which may be left null.
 */
using System.Collections.Generic;
using Android.Support.V4.App;
using Android.Widget;
using Core.BL;
using Core.BL.Managers;
using Core.DL;
using Core.Utils;
using Core.CoreUtils;

namespace GUIAndroid.Screens
{
	public abstract class CommonCartFragment : Fragment
	{
		protected TextView tvError;
		protected TextView tvHint;
		protected Button btnCheckout;

		protected string CurrencySymbol;

		/// <summary>
		/// Created once per attach but registered on each resume and unregistered on each pause, so
		/// broadcasts reach it only while the fragment is resumed.
		/// </summary>
		protected CheckoutResultReceiver checkoutResultReceiver;

		protected abstract Dictionary<long, CommonCartItem> GetCartItems();

		public abstract void AdjustCheckoutButtonAvailability();

		public abstract List<string> GetReceiverActions();

		/// <summary>
		/// A null or empty result hides the error view, and other text is shown in it; nothing
		/// happens if tvError was never assigned.
		/// </summary>
		protected void AdjustErrorMessage(string result)
		{
			if (tvError != null)
			{
				if (string.IsNullOrEmpty(result))
				{
					tvError.Visibility = Android.Views.ViewStates.Gone;
				}
				else
				{
					tvError.Text = result;
					tvError.Visibility = Android.Views.ViewStates.Visible;
				}
			}
		}

		protected virtual void UpdateData()
		{
			// Because CurrencySymbol is passed as an out argument, the field is reassigned on
			// every refresh, whatever the lookup returns.
			Core.CoreUtils.Utils.TryGetCurrencySymbolByCode(LanguageMapper.CurrentLanguage, AuthorizationManager.accountInfo.IdType, out CurrencySymbol);

			AdjustErrorMessage("");
		}

		public override void OnAttach(Android.Content.Context context)
		{
			base.OnAttach(context);

			checkoutResultReceiver = new CheckoutResultReceiver();
			checkoutResultReceiver.CheckoutCompleted += OnCheckoutCompleted;
			checkoutResultReceiver.Error += OnCheckoutError;
			// A repaint broadcast runs UpdateData, which dispatches to the subclass override and
			// rebuilds the visible cart.
			checkoutResultReceiver.CartRepaintNeeded += UpdateData;
			checkoutResultReceiver.CheckoutProgressChanged += OnCheckoutProgressChanged;
		}

		public virtual void OnCheckoutError(string title, string details, CallError error)
		{
		}

		public virtual void OnCheckoutProgressChanged(CommonCheckoutedItems checkoutedItems, CartManager.CheckoutProgress a)
		{

		}

		public virtual void OnCheckoutCompleted(bool result, string message, CommonCheckoutedItems items)
		{
			// A completion with an empty message clears any earlier error.
			AdjustErrorMessage(message);
			AdjustCheckoutButtonAvailability();
		}

		public override void OnResume()
		{
			base.OnResume();

			var iFilter = new Android.Content.IntentFilter();
			foreach (var rA in GetReceiverActions())
				iFilter.AddAction(rA);
			iFilter.AddAction(NotifyManager.UserBalanceIsReady);
			iFilter.AddAction("UNREADABLE_RECEIVER_ACTION");

			// Registration happens only after every action is in the filter; UpdateData then runs
			// so the screen catches up on changes made while paused.
			Android.Support.V4.Content.LocalBroadcastManager.GetInstance(Android.App.Application.Context).RegisterReceiver(checkoutResultReceiver, iFilter);
			UpdateData();
		}

		public override void OnPause()
		{
			base.OnPause();

			// Pairs with the registration in OnResume.
			Android.Support.V4.Content.LocalBroadcastManager.GetInstance(Android.App.Application.Context).UnregisterReceiver(checkoutResultReceiver);
		}

		public void ShowHint(string message)
		{
			if (tvHint != null)
			{
				tvHint.Text = message;
				// A whitespace-only message hides the hint but is still stored as its text.
				tvHint.Visibility = string.IsNullOrWhiteSpace(message) ? Android.Views.ViewStates.Gone : Android.Views.ViewStates.Visible;
			}
		}

		public void HideHint()
		{
			if (tvHint != null)
			{
				tvHint.Text = "";
				tvHint.Visibility = Android.Views.ViewStates.Gone;
			}
		}
	}
}
