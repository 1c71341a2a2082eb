/*
 * Rebuilds the list of single-item cart rows inside llOdinars each time UpdateData runs. It first
 * removes and disposes the old rows, then inflates one row per cart item in LocalOrder order and
 * fills in its name, symbol, coefficient, market and sum. Each row gets a delete handler and a
 * sum-edit handler. Both find their item through the Id stored in the view's Tag. Subclasses
 * supply sum validation and the status, limit and checkout-error text, and the delete handler
 * expects the host activity to be a CommonCartEditCheckout.
 */
using System;
using System.Linq;
using Android.Support.V4.App;
using Android.Widget;
using Android.Views;
using Android.OS;
using Android.Graphics;
using Core.BL;
using Core.Utils;
using Core.BL.Managers;
using Core.DL;
using Core.CoreUtils;

namespace GUIAndroid.Screens
{
	public abstract class CommonOdinarsCartFragment : CommonCartFragment
	{
		protected LinearLayout llOdinars;

		protected abstract bool IsValidItemSum(CommonCartItem item);

		protected override void UpdateData()
		{
			base.UpdateData();

			// The array is sized before clearing; the delegate fills it with the current children,
			// removes them all from the layout, then disposes each one.
			Android.Views.View[] removableViews = new Android.Views.View[llOdinars.ChildCount];
			Action action = delegate
			{
				for (int i = 0; i < removableViews.Length; i++)
				{
					removableViews[i] = llOdinars.GetChildAt(i);
				}

				llOdinars.RemoveAllViews();
				for (int i = 0; i < removableViews.Length; i++)
				{
					if (removableViews[i] != null)
						removableViews[i].Dispose();
				}
			};
			action();

			bool isValidItemSum;
			int counter = 0;
			// Rows are ordered by LocalOrder; counter is the 1-based row number used for
			// alternating backgrounds.
			foreach (var item in GetCartItems().Values.OrderBy(a => a.LocalOrder).ToList())
			{
				counter++;

				Android.Views.View itemView = Activity.LayoutInflater.Inflate(Resource.Layout.fragment_live_cart_item, null);
				ImageButton ibDelete = itemView.FindViewById<ImageButton>(Resource.Id.imgDelete);
				ibDelete.Tag = item.Id;

				EditText etSum = itemView.FindViewById<EditText>(Resource.Id.etSum);
				// A null, zero or negative sum leaves the field empty.
				if (item.Sum != null && item.Sum > 0)
				{
					etSum.Text = item.Sum.ToString();
				}

				ibDelete.Click += async (object a, EventArgs l) =>
				{
					try
					{
						// The button stays disabled while the activity deletes the item and is
						// re-enabled in finally, even if the deletion throws.
						long id = (long)(a as ImageButton).Tag;
						ibDelete.Enabled = false;

						await ((Activity as CommonCartEditCheckout).DeleteCartItem(id));
					}
					finally
					{
						ibDelete.Enabled = true;
					}
				};

				// Set cell values.
				TextView tValue = itemView.FindViewById<TextView>(Resource.Id.tvCheckoutError);
				AdjustItemCheckoutError(item, tValue);

				tValue = itemView.FindViewById<TextView>(Resource.Id.tvTitle);
				tValue.Text = item.Name;
				tValue.Enabled = item.IsActive;

				tValue = itemView.FindViewById<TextView>(Resource.Id.tvSymbol);
				// A Lower or Raise change marks the symbol Selected, and no change clears it.
				switch (item.SymbolChange)
				{
					case ChangeDirection.Lower:
						tValue.Selected = true;
						break;
					case ChangeDirection.Raise:
						tValue.Selected = true;
						break;
					default:
						tValue.Selected = false;
						break;
				}
				tValue.Text = item.Symbol;
				tValue.Enabled = item.IsActive;

				tValue = itemView.FindViewById<TextView>(Resource.Id.tvCoef);
				tValue.Text = item.CoefficientValue.ToString();
				tValue.Enabled = item.IsActive;
				CommonCartItemsAdapter<CommonCartItem>.HighlightItemChanges(tValue, item);

				tValue = itemView.FindViewById<TextView>(Resource.Id.tvMarketName);
				tValue.Text = item.ChampName;
				tValue.Enabled = item.IsActive;

				etSum.Tag = item.Id;
				EventHandler<Android.Text.AfterTextChangedEventArgs> itemEvent = null;
				itemEvent = (sender, e) =>
				{
					// The item is looked up in the cart at edit time, and the dictionary indexer
					// throws if that Id is no longer present.
					var cItem = GetCartItems()[(long)(sender as EditText).Tag];
					double itemSum = 0;
					// The parsed text replaces the item's Sum before validation, so the model
					// follows every keystroke.
					Core.Utils.Utils.CurrencyStringToDouble((sender as EditText).Text, out itemSum);
					cItem.Sum = itemSum;

					// Reaching the row two levels above the EditText depends on the nesting in
					// fragment_live_cart_item.
					var itemRow = (Android.Views.View)(sender as EditText).Parent.Parent;
					isValidItemSum = IsValidItemSum(cItem);
					itemRow.FindViewById<TextView>(Resource.Id.tvAcceptanceMode).Selected = !isValidItemSum;
					itemRow.FindViewById<TextView>(Resource.Id.tvMinBetSumLabel).Selected = !isValidItemSum;

					AdjustCheckoutButtonAvailability();
				};
				etSum.AfterTextChanged += itemEvent;

				tValue = itemView.FindViewById<TextView>(Resource.Id.tvHint);
				// An inactive item gets red suspended-market text, and the hint is visible only
				// then; AdjustCartItemStatus may still change it afterwards.
				if (!item.IsActive)
				{
					tValue.Text = Activity.GetString(Resource.String.suspendedMarket);
					tValue.SetTextColor(Android.Graphics.Color.Red);
				}

				tValue.Visibility = item.IsActive ? ViewStates.Gone : ViewStates.Visible;

				AdjustCartItemStatus(item, tValue);

				tValue = itemView.FindViewById<TextView>(Resource.Id.tvAcceptanceMode);
				// An invalid sum marks both limit labels Selected, the same rule the sum-edit
				// handler applies on later edits.
				isValidItemSum = IsValidItemSum(item);
				AdjustBetSumLimit(item, itemView.FindViewById<TextView>(Resource.Id.tvMinBetSumLabel), tValue);
				tValue.Selected = !isValidItemSum;
				tValue = itemView.FindViewById<TextView>(Resource.Id.tvMinBetSumLabel);
				tValue.Selected = !isValidItemSum;

				// For example, row 2 gets listitemtrack_bg and rows 1 and 3 get listitemtrack2_bg.
				if (counter % 2 == 0)
					itemView.SetBackgroundResource(Resource.Drawable.listitemtrack_bg);
				else
					itemView.SetBackgroundResource(Resource.Drawable.listitemtrack2_bg);

				var tvForeach = itemView.FindViewById<ImageView>(Resource.Id.tvForeach);
				// This view is optional in the layout; when present it is shown only for items
				// flagged IsOnlyOrdinar.
				if (tvForeach != null)
				{
					tvForeach.Visibility = item.IsOnlyOrdinar ? ViewStates.Visible : ViewStates.Gone;
				}

				llOdinars.AddView(itemView);
			}

			// Runs once after all rows are built, and also when the cart is empty.
			AdjustCheckoutButtonAvailability();
		}

		protected abstract void AdjustCartItemStatus(CommonCartItem item, TextView tvStatus);

		protected abstract void AdjustBetSumLimit(CommonCartItem item, TextView tvLimitLabel, TextView tvLimit);

		protected abstract void AdjustItemCheckoutError(CommonCartItem item, TextView tvError);
	}
}
