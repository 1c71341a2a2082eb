/*
 * Turns broadcasts from the checkout service into typed C# events. OnReceive first cancels the
 * notification whose id the intent carries. It then picks a branch by the intent's action, reads
 * the extras, binary-deserializes any payload objects and raises one event. Completion,
 * cancellation and confirmation requests all go to CheckoutCompleted, and module start, module
 * completion and progress changes all go to CheckoutProgressChanged. Errors and cart-size changes
 * each have their own event. Each handler field starts as an empty delegate, so raising an event
 * needs no null check.
 */
using System;
using Android.App;
using Android.Content;
using Core;
using Core.BL.Managers;
using Core.DL;
using GUIAndroidService;

namespace GUIAndroid.Screens
{
	[BroadcastReceiver]
	public class CheckoutResultReceiver : BroadcastReceiver
	{
		public delegate void CheckoutCompletedEventHandler(bool result, string message, CommonCheckoutedItems items);

		public delegate void CheckoutProgressChangedEventHandler(CommonCheckoutedItems checkoutedItems, CartManager.CheckoutProgress progress);

		public delegate void ErrorEventHandler(string title, string details, CallError error);

		public delegate void CartRepaintEventHandler();

		/// <summary>
		/// These fields back the custom event accessors below, and OnReceive invokes them directly.
		/// </summary>
		private CheckoutCompletedEventHandler _checkoutCompleted;
		private CheckoutProgressChangedEventHandler _checkoutProgressChanged;
		private ErrorEventHandler _error;
		private CartRepaintEventHandler _cartRepainted;

		public CheckoutResultReceiver()
		{
			_checkoutCompleted = delegate { };
			_checkoutProgressChanged = delegate { };
			_error = delegate { };
			_cartRepainted = delegate { };
		}

		public event CheckoutCompletedEventHandler CheckoutCompleted
		{
			add { _checkoutCompleted += value; }
			remove { _checkoutCompleted -= value; }
		}

		public event CheckoutProgressChangedEventHandler CheckoutProgressChanged
		{
			add { _checkoutProgressChanged += value; }
			remove { _checkoutProgressChanged -= value; }
		}

		public event ErrorEventHandler Error
		{
			add { _error += value; }
			remove { _error -= value; }
		}

		public event CartRepaintEventHandler CartRepaintNeeded
		{
			add { _cartRepainted += value; }
			remove { _cartRepainted -= value; }
		}

		public override void OnReceive(Context context, Intent intent)
		{
			// A missing or zero id yields 0, which skips cancellation, and the break means the
			// loop body runs at most once.
			var notificationId = intent.GetIntExtra(CheckoutService.EXTRA_NOTIFICATION_ID, 0);
			while (notificationId > 0)
			{
				var manager = (NotificationManager) context.GetSystemService(Context.NotificationService);
				manager.Cancel(notificationId);
				break;
			}
			if (intent.Action == ActionBroadcast.CHECKOUT_COMPLETED
				|| intent.Action == ActionBroadcast.CHECKOUT_CANCELLED
				|| intent.Action == ActionBroadcast.CONFIRMATION_REQUEST)
			{
				var result = intent.GetBooleanExtra(CheckoutService.EXTRA_CHECKOUT_RESULT, false);
				var message = intent.GetStringExtra(CheckoutService.EXTRA_CHECKOUT_RESULT_MESSAGE);
				CommonCheckoutedItems items = null;
				// Items are optional in this branch: without the byte array, handlers receive null
				// items.
				var itemsData = intent.GetByteArrayExtra(CheckoutService.EXTRA_CHECKOUT_RESULT_ITEMS);
				if (itemsData != null)
					items = Serializer.BinaryDeserializeObject<CommonCheckoutedItems>(itemsData);
				_checkoutCompleted(result, message, items);
				return;
			}
			if (intent.Action == ActionBroadcast.CHECKOUT_MODULE_COMPLETED
				|| intent.Action == ActionBroadcast.CHECKOUT_PROGRESS_CHANGED
				|| intent.Action == ActionBroadcast.CHECKOUT_MODULE_STARTED)
			{
				// Unlike the completion branch, both payloads are deserialized here without
				// checking the byte arrays for null.
				var checkoutedItems = Serializer.BinaryDeserializeObject<CommonCheckoutedItems>(intent.GetByteArrayExtra(CheckoutService.EXTRA_CHECKOUT_RESULT_ITEMS));
				var checkoutProgress = Serializer.BinaryDeserializeObject<CartManager.CheckoutProgress>(intent.GetByteArrayExtra(CheckoutService.EXTRA_CHECKOUT_PROGRESS));
				_checkoutProgressChanged(checkoutedItems, checkoutProgress);
				return;
			}
			if (intent.Action == ActionBroadcast.ERROR_WHILE_CHECKOUT)
			{
				var title = intent.GetStringExtra(CheckoutService.EXTRA_CHECKOUT_RESULT_ERROR_TITLE);
				var details = intent.GetStringExtra(CheckoutService.EXTRA_CHECKOUT_RESULT_ERROR_DETAILS);
				CallError error = null;
				// The call error is optional, and title and details are null when their extras are
				// absent.
				var errorData = intent.GetByteArrayExtra(CheckoutService.EXTRA_CHECKOUT_RESULT_ERROR_CALL);
				if (errorData != null)
					error = Serializer.BinaryDeserializeObject<CallError>(errorData);
				_error(title, details, error);
				return;
			}
			// Any other action is ignored and raises no event.
			if (intent.Action == ActionBroadcast.CART_SIZE_CHANGED)
				_cartRepainted();
		}
	}
}
