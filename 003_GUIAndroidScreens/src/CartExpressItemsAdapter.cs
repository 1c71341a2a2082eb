/*
 * Binds each entry of the express-bet cart dictionary to a list row, either a recycled view or a
 * newly inflated cart_list_item. GetView picks the entry at the row position and tags the delete
 * button with the item id, which the inherited OnDeleteButtonClicked handler receives. It then
 * fills the title, name, coefficient and symbol texts and shows an accept or denied notice from
 * the item's betting status. It also alternates row backgrounds and hides the background image for
 * ordinar-only items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Graphics;
using Android.Text;
using Android.Views;
using Android.Widget;
using Core.BL;
using Core.Utils;
using static Core.BL.Cart;
using Android.Content;
using Android.Runtime;
using Android.Widget;
using Android.Views;
using System.Collections.Generic;
using Android.Views.InputMethods;
using Core.BL.Managers;


namespace GUIAndroid.Screens
{
    /// <summary>
    /// Экспресс ставка
    /// </summary>
    public class CartExpressItemsAdapter : CommonCartItemsAdapter<CommonCartItem>
    {
        /// <summary>
        /// The context and items dictionary go to the base class, and GetView reads them back
        /// through its context and items members.
        /// </summary>
        public CartExpressItemsAdapter(Activity context, Dictionary<long, CommonCartItem> items) : base(context, items)
        {
        }

        #region Overrides of BaseAdapter

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // ElementAt walks the dictionary in enumeration order, so position 2 is the third pair
            // enumerated, found by a linear walk for each row.
            var item = items.ElementAt(position);
            var cartItem = item.Value;
            View view = convertView;

            // The delete handler is attached only when a row is first inflated, because a recycled
            // view already has it and attaching again would run it twice per click.
            if (          //<GetViewCartItemExpress>
                view == null) // no view to re-use, create new
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.cart_list_item, null);
                var button = view.FindViewById<ImageButton>(Resource.Id.btnDelete);
                button.Click += OnDeleteButtonClicked;
            } //</GetViewCartItemExpress>

            // The tag is reset on every bind because a recycled row still carries the id of the
            // item it showed before.
            ImageButton b = view.FindViewById<ImageButton>(Resource.Id.btnDelete);
            b.Tag = cartItem.Id;

            TextView textView = view.FindViewById<TextView>(Resource.Id.Title);
            textView.Text = cartItem.ChampName;

            textView = view.FindViewById<TextView>(Resource.Id.tvSum);
            textView.Text = cartItem.Name;

            textView = view.FindViewById<TextView>(Resource.Id.labelCoupon);
            textView.Text = cartItem.CoefficientValue.ToString();
            HighlightItemChanges(textView, cartItem); //Подсветить изменение

            textView = view.FindViewById<TextView>(Resource.Id.tvTime);
            textView.Text = cartItem.Symbol;

            var symbolChange = cartItem.SymbolChange;
            // SymbolChange as an int: -1 or 1 marks the symbol view selected, 0 clears it, and any
            // other value keeps the selected state the recycled row had.
            switch ((int) symbolChange)
            {
                case -1:
                    textView.Selected = true;
                    break;

                case 1:
                    textView.Selected = true;
                    break;

                case 0:
                    textView.Selected = false;
                    break;
            }

            textView = view.FindViewById<TextView>(Resource.Id.tv_to_win);

            var cart_item = cartItem as CartItem;

            // The cast result is used directly here and below, so every item in this adapter must
            // be a CartItem.
            if (cart_item.BettingStatus == CartItem.EventBettingStatus.OfferAcceptingChangedCoefficient)
            {
                textView.Text = context.GetString(Resource.String.accept_change);
                textView.SetTextColor(Color.Orange);
                textView.Visibility = ViewStates.Visible;
            }
            else if (cart_item.BettingStatus == CartItem.EventBettingStatus.OfferRejectingChangedCoefficient)
            {
                textView.Visibility = ViewStates.Visible;
                textView.Text = context.GetString(Resource.String.denied);
                textView.SetTextColor(Color.Red);
            }
            else 
                textView.Visibility = ViewStates.Gone;

            // Even positions (0, 2, 4 …) get the evenlive selector and odd positions get the live
            // selector.
            if (position%2 == 0)
                view.SetBackgroundResource(Resource.Drawable.cart_listselector_evenlive);

            else
            {
                view.SetBackgroundResource(Resource.Drawable.cart_listselector_live);
            }

            var imgView = view.FindViewById<ImageView>(Resource.Id.bgImage);

            // bgImage may be absent from the inflated layout, so the visibility is set only when
            // the view is found.
            if (imgView != null)
                imgView.Visibility =
                    ((cartItem as CartItem).IsOnlyOrdinar) ? ViewStates.Gone : ViewStates.Visible;

            return view;
        }

        #endregion
    }
}
