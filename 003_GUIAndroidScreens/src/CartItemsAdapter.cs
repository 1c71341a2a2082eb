/*
 * Turns cart entries held in a dictionary keyed by long into Android list rows, through four
 * adapters that build on CommonCartItemsAdapter. Each GetView takes the entry at the given
 * position by enumerating the dictionary, reuses the recycled view when there is one and otherwise
 * inflates a layout, then overwrites every field it uses. Three of the adapters give the row a
 * close button that calls the inherited OnDeleteButtonClicked and carries the entry's Id in its
 * Tag. The two live adapters also track changes to the symbol and coefficient, and they dim
 * inactive entries through the Enabled flags on their text views.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;

using Core.BL;
using Core.BL.Managers;
using Core.CoreUtils;
using Core.DL;

using Java.Lang;

#endregion

namespace GUIAndroid.Screens
{
    /// <summary>
    /// Read-only rows for entries that have already been checked out: there is no close button, and
    /// the background color comes from each entry's checkout state.
    /// </summary>
    public class CommonCheckoutedItemsAdapter : CommonCartItemsAdapter<CommonCartItem>
    {
        #region Fields

        /// <summary>
        /// Currency symbol placed after every amount, looked up once when the adapter is built.
        /// </summary>
        private string symbol;

        #endregion

        #region Constructors and Destructors

        public CommonCheckoutedItemsAdapter( Activity context, Dictionary<long, CommonCartItem> items )
            : base( context, items )
        {
            // The symbol comes from the current language and the account's IdType at construction,
            // so rows will not pick up a later change to either until a new adapter is created.
            Utils.TryGetCurrencySymbolByCode( LanguageMapper.CurrentLanguage, AuthorizationManager.accountInfo.IdType, out this.symbol );
        }

        #endregion

        #region Methods

        /// <summary>
        /// Maps a checkout state to an opaque row color (alpha 255). Accepted and Declined each get
        /// their own color, while NotProcessed and any other value share one color, so an
        /// unexpected state looks the same as an unprocessed one.
        /// </summary>
        public static Color GetBackgroundColor( CheckoutState state )
        {
            switch( state )
            {
                case CheckoutState.Accepted:
                    return Color.Argb( 255, 196, 255, 189 );

                case CheckoutState.Declined:
                    return Color.Argb( 255, 251, 207, 204 );
                case CheckoutState.NotProcessed:
                    return Color.Argb( 255, 255, 251, 208 );

                default:
                    return Color.Argb( 255, 255, 251, 208 );
            }
        }

        /// <summary>
        /// ElementAt walks the dictionary up to the given position on each call, so the row for
        /// position 3 is the fourth entry in enumeration order.
        /// </summary>
        public override View GetView( int position, View convertView, ViewGroup parent )
        {
            var item = this.items.ElementAt( position )
                .Value;
            View theView = convertView;
            // A view is inflated only when there is none to recycle, and a recycled view is safe
            // to reuse because every text field and the background below are assigned again for
            // the new entry.
            if( convertView == null )
                theView = context.LayoutInflater.Inflate( Resource.Layout.checkout_expanded_selection_item_layout, null );

            theView.FindViewById<TextView>( Resource.Id.Event_Label_TextView )
                .Text = item.ChampName;
            // The format resource gets the sum's ToString() as argument 0 and the stored currency
            // symbol as argument 1.
            theView.FindViewById<TextView>( Resource.Id.SelectionAmountLabel_TextView )
                .Text = string.Format( this.context.GetString( Resource.String.AmountSummaryWithSymbolFormat ), item.Sum.ToString(), this.symbol );
            theView.SetBackgroundColor( GetBackgroundColor( item.CheckoutInfo ) );

            theView.FindViewById<TextView>( Resource.Id.SelectionName_TextView )
                .Text = item.Name;
            theView.FindViewById<TextView>( Resource.Id.Coefficient_TextView )
                .Text = item.CoefficientValue.ToString();
            theView.FindViewById<TextView>( Resource.Id.Symbol_TextView )
                .Text = item.Symbol;
            return theView;
        }

        #endregion
    }

    /// <summary>
    /// Rows for the ordinary (non-live) cart, each with a delete button, alternating backgrounds
    /// and a label showing the betting status.
    /// </summary>
    public class CartItemsAdapter : CommonCartItemsAdapter<CommonCartItem>
    {
        #region Constructors and Destructors

        public CartItemsAdapter( Activity context, Dictionary<long, CommonCartItem> items )
            : base( context, items )
        {
        }

        #endregion

        #region Public Methods and Operators

        public override View GetView( int position, View convertView, ViewGroup parent )
        {
            ImageButton closeButton;
            Cart.CartItem.EventBettingStatus state;
            var item = this.items.ElementAt( position )
                .Value;

            View theView = convertView;
            if( convertView == null )
                theView = this.context.LayoutInflater.Inflate( Resource.Layout.cartlist_item, null );

            closeButton = theView.FindViewById<ImageButton>( Resource.Id.closeBtn );
            // The click handler is added only to a freshly inflated view; a recycled view already
            // has it, and adding it again would make a single tap call OnDeleteButtonClicked more
            // than once.
            if( convertView == null )
                closeButton.Click += OnDeleteButtonClicked;

            // The Tag is set on every call, not only on inflation, so a recycled button holds the
            // Id of the entry it now shows rather than that of its earlier row.
            closeButton.Tag = item.Id;

            // Even positions (0, 2, 4…) use the line1 background and odd positions use line2,
            // which gives the list alternating stripes.
            if( ( position % 2 ) == 0 )
                theView.SetBackgroundResource( Resource.Drawable.checkout_step1_line1_background );
            else
                theView.SetBackgroundResource( Resource.Drawable.checkout_step1_line2_background );

            var eventCaptionView = theView.FindViewById<TextView>( Resource.Id.Event_Label_TextView );
            eventCaptionView.Text = item.ChampName;

            var selectionNameView = theView.FindViewById<TextView>( Resource.Id.SelectionName_TextView );
            selectionNameView.Text = item.Name;

            var selectionStateView = theView.FindViewById<TextView>( Resource.Id.SelectionState_TextView );
            // The 'as' cast gives null for any entry that is not a Core.BL.Cart.CartItem, and
            // reading BettingStatus on that null throws, so this adapter requires every entry to
            // be of that type.
            state = ( item as Core.BL.Cart.CartItem ).BettingStatus;
            if( state == Cart.CartItem.EventBettingStatus.Suspended )
            {
                selectionStateView.Text = this.context.GetString( Resource.String.Suspended );
                selectionStateView.SetTextColor( Color.Orange );
                selectionStateView.Visibility = ViewStates.Visible;
            }
            else if( state == Cart.CartItem.EventBettingStatus.Closed )
            {
                selectionStateView.Text = this.context.GetString( Resource.String.NotAvailable );
                selectionStateView.SetTextColor( Color.Red );
                selectionStateView.Visibility = ViewStates.Visible;
            }
            else
            {
                // Hiding the label for every other status also clears a Suspended or Closed label
                // left behind by a recycled row.
                selectionStateView.Visibility = ViewStates.Gone;
            }

            var coefficientView = theView.FindViewById<TextView>( Resource.Id.Coefficient_TextView );
            coefficientView.Text = item.CoefficientValue.ToString();

            var symbolView = theView.FindViewById<TextView>( Resource.Id.Symbol_TextView );
            symbolView.Text = item.Symbol;
            var img = theView.FindViewById<ImageView>( Resource.Id.suggestShadow );
            // The suggestShadow image is visible only for entries whose IsOnlyOrdinar flag is set.
            img.Visibility = item.IsOnlyOrdinar ? ViewStates.Visible : ViewStates.Gone;

            return theView;
        }

        #endregion
    }
    /// <summary>
    /// Rows for the live cart, typed directly on LiveCart.CartItem, so no cast is needed to read
    /// BettingStatus.
    /// </summary>
    public class LiveCartItemsAdapter : CommonCartItemsAdapter<Core.BL.LiveCart.CartItem>
    {
        #region Constructors and Destructors

        public LiveCartItemsAdapter( Activity context, Dictionary<long, Core.BL.LiveCart.CartItem> items )
            : base( context, items )
        {
        }

        #endregion

        #region Public Methods and Operators

        public override View GetView( int position, View convertView, ViewGroup parent )
        {
            ImageButton closeButton;
            Core.BL.LiveCart.CartItem.EventBettingStatus state;
            ChangeDirection symbolChange;
            var item = this.items.ElementAt( position )
                .Value;

            View theView = convertView;
            if( convertView == null )
                theView = this.context.LayoutInflater.Inflate( Resource.Layout.cartlist_item, null );

            closeButton = theView.FindViewById<ImageButton>( Resource.Id.closeBtn );
            if( convertView == null )
                closeButton.Click += OnDeleteButtonClicked;

            closeButton.Tag = item.Id;

            if( ( position % 2 ) == 0 )
                theView.SetBackgroundResource( Resource.Drawable.checkout_step1_line1_background );
            else
                theView.SetBackgroundResource( Resource.Drawable.checkout_step1_line2_background );

            var selectionStateView = theView.FindViewById<TextView>( Resource.Id.SelectionState_TextView );
            state = item.BettingStatus;
            if( state == Core.BL.LiveCart.CartItem.EventBettingStatus.Suspended )
            {
                selectionStateView.Text = this.context.GetString( Resource.String.Suspended );
                selectionStateView.Visibility = ViewStates.Visible;
                selectionStateView.SetTextColor( Color.Orange );
            }
            else if( state == Core.BL.LiveCart.CartItem.EventBettingStatus.Closed )
            {
                // A closed live entry shows the expired-coefficients message, where the ordinary
                // cart shows NotAvailable.
                selectionStateView.Text = this.context.GetString( Resource.String.ExpiredCoefficientsLiveMessage );
                selectionStateView.Visibility = ViewStates.Visible;
                selectionStateView.SetTextColor( Color.Red );
            }
            else
            {
                selectionStateView.Visibility = ViewStates.Gone;
            }

            var eventCaptionView = theView.FindViewById<TextView>( Resource.Id.Event_Label_TextView );
            // Each of the four text views has its Enabled flag set from IsActive, so how an
            // inactive row looks depends on the layout's styling for disabled views.
            eventCaptionView.Enabled = item.IsActive;
            eventCaptionView.Text = item.ChampName;

            var selectionNameView = theView.FindViewById<TextView>( Resource.Id.SelectionName_TextView );
            selectionNameView.Enabled = item.IsActive;
            selectionNameView.Text = item.Name;

            var coefficientView = theView.FindViewById<TextView>( Resource.Id.Coefficient_TextView );
            coefficientView.Enabled = item.IsActive;
            coefficientView.Text = item.CoefficientValue.ToString();

            var symbolView = theView.FindViewById<TextView>( Resource.Id.Symbol_TextView );
            symbolView.Enabled = item.IsActive;
            symbolView.Text = item.Symbol;

            symbolChange = item.SymbolChange;
            // Up and Down both set Selected to true, and only the default branch clears it, so the
            // symbol view marks that a change happened but not which way it went.
            switch( symbolChange )
            {
                case ChangeDirection.Up:
                {
                    symbolView.Selected = true;
                    break;
                }
                case ChangeDirection.Down:
                {
                    symbolView.Selected = true;
                    break;
                }
                default:
                {
                    symbolView.Selected = false;
                    break;
                }
            }

            // The coefficient view is passed to the inherited HighlightItemChanges only after its
            // text and Enabled flag have been set for this entry.
            HighlightItemChanges( coefficientView, item );

            return theView;
        }

        #endregion
    }

    /// <summary>
    /// Rows for the live express cart, built from the livecart_express_list_item layout. An
    /// inactive entry shows a label of its own, and the betting status can then replace that label.
    /// </summary>
    public class LiveCartExpressItemsAdapter : CommonCartItemsAdapter<CommonCartItem>
    {
        #region Constructors and Destructors

        public LiveCartExpressItemsAdapter( Activity context, Dictionary<long, CommonCartItem> items )
            : base( context, items )
        {
        }

        #endregion

        #region Public Methods and Operators

        public override View GetView( int position, View convertView, ViewGroup parent )
        {
            ImageButton closeButton;
            TextView eventCaptionView;
            ChangeDirection symbolChange;
            var item = this.items.ElementAt( position )
                .Value;

            View theView = convertView;
            if( convertView == null )
                theView = this.context.LayoutInflater.Inflate( Resource.Layout.livecart_express_list_item, null );

            closeButton = theView.FindViewById<ImageButton>( Resource.Id.closeBtn );
            // As in the other adapters, the delete handler is added only when the view is first
            // inflated, so a recycled view does not collect duplicate handlers.
            if( convertView == null )
                closeButton.Click += OnDeleteButtonClicked;

            closeButton.Tag = item.Id;

            var coefficientView = theView.FindViewById<TextView>( Resource.Id.Coefficient_TextView );
            coefficientView.Enabled = item.IsActive;
            coefficientView.Text = item.CoefficientValue.ToString();

            var symbolView = theView.FindViewById<TextView>( Resource.Id.Symbol_TextView );
            symbolView.Enabled = item.IsActive;
            symbolView.Text = item.Symbol;

            eventCaptionView = theView.FindViewById<TextView>( Resource.Id.Event_Label_TextView );
            eventCaptionView.Enabled = item.IsActive;
            eventCaptionView.Text = item.ChampName;

            var selectionNameView = theView.FindViewById<TextView>( Resource.Id.SelectionName_TextView );
            selectionNameView.Enabled = item.IsActive;
            selectionNameView.Text = item.Name;
            symbolChange = item.SymbolChange;
            // The same rule as in LiveCartItemsAdapter: any change in direction selects the symbol
            // view, and no change clears it.
            switch( symbolChange )
            {
                case ChangeDirection.Up:
                {
                    symbolView.Selected = true;
                    break;
                }
                case ChangeDirection.Down:
                {
                    symbolView.Selected = true;
                    break;
                }
                default:
                {
                    symbolView.Selected = false;
                    break;
                }
            }

            HighlightItemChanges( coefficientView, item );

            var selectionStateView = theView.FindViewById<TextView>( Resource.Id.SelectionState_TextView );
            // Setting the label here first gives the betting-status switch below the last word:
            // Suspended or Closed overwrites the NotActive text and color, while any other status
            // leaves this result in place.
            if( !item.IsActive )
            {
                selectionStateView.Text = this.context.GetString( Resource.String.NotActive );
                selectionStateView.Visibility = ViewStates.Visible;
                selectionStateView.SetTextColor( Color.Red );
            }
            else
            {
                selectionStateView.Visibility = ViewStates.Gone;
            }

            // The entries are declared as CommonCartItem, so this cast gives null for any entry
            // that is not a LiveCart.CartItem, and reading BettingStatus on that null throws.
            var state = ( item as Core.BL.LiveCart.CartItem )
                .BettingStatus;
            // There is no default branch, so for statuses other than Suspended and Closed the
            // label keeps whatever the IsActive check set: NotActive in red, or hidden.
            switch( state )
            {
                case Core.BL.LiveCart.CartItem.EventBettingStatus.Suspended:
                {
                    selectionStateView.Text = this.context.GetString( Resource.String.Suspended );
                    selectionStateView.Visibility = ViewStates.Visible;
                    selectionStateView.SetTextColor( Color.Orange );
                    break;
                }
                case Core.BL.LiveCart.CartItem.EventBettingStatus.Closed:
                {
                    selectionStateView.Text = this.context.GetString( Resource.String.ExpiredCoefficientsLiveMessage );
                    selectionStateView.SetTextColor( Color.Red );
                    selectionStateView.Visibility = ViewStates.Visible;
                    break;
                }
            }
            // The stripe pattern is the same as in the other adapters: the line1 background on
            // even positions and line2 on odd ones.
            if( ( position % 2 ) == 0 )
                theView.SetBackgroundResource( Resource.Drawable.checkout_step1_line1_background );
            else
                theView.SetBackgroundResource( Resource.Drawable.checkout_step1_line2_background );

            var img = theView.FindViewById<ImageView>( Resource.Id.suggestShadow );
            // FindViewById returns null when the inflated layout has no view with this id, and in
            // that case the check skips the shadow instead of throwing.
            if( img != null )
                img.Visibility = item.IsOnlyOrdinar ? ViewStates.Visible : ViewStates.Gone;
            return theView;
        }

        #endregion
    }
}
