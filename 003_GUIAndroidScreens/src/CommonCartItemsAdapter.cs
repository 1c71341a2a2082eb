/*
 * Binds cart items, kept in a dictionary keyed by long, to Android list rows. The abstract generic
 * base maps list positions to dictionary entries in enumeration order and reports each key as a
 * stable row id. It also exposes a delete event that row buttons can raise through
 * OnDeleteButtonClicked, passing the id stored in the button's Tag. The concrete subclass inflates
 * a checked-out row layout, fills it from a CommonCartItem and takes its background colour from
 * the item's checkout info. A static helper renders a coefficient change as coloured HTML text.
 */
namespace GUIAndroid.Screens
{
	using System;
	using System.Collections.Generic;
	using Android.Widget;
	using Core.BL;
	using Android.App;
	using Android.Views;
	using Core.CoreUtils;    
	using System.Linq;

	/// <summary>
	/// Shows checked-out items read-only: the validation and option account fields are hidden, and
	/// no delete handler is wired to any button.
	/// </summary>
	public class CheckoutedComplexItemsAdapter : CommonCartItemsAdapter<CommonCartItem>
	{
		public CheckoutedComplexItemsAdapter (Activity context, Dictionary<long, CommonCartItem> items) : base(context, items) {}
		
		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			var item = items.ElementAt(position).Value;
            View view;
            // A recycled convertView is refilled instead of a new row being inflated, so every
            // field set below must be set on both paths or a reused row would show stale values.
            if (convertView == null)
                view = context.LayoutInflater.Inflate(Resource.Layout.checkouted_cart_row, null);
            else
                view = convertView;
            
            view.FindViewById<TextView>(Resource.Id.champName).Text = item.ChampName;
            view.FindViewById<TextView>(Resource.Id.eventName).Text = item.Name;
            view.FindViewById<TextView>(Resource.Id.validation).Visibility = ViewStates.Gone;
            view.FindViewById<TextView>(Resource.Id.optionAccount).Visibility = ViewStates.Gone;

            // Plain ToString is used here, so unlike HighlightItemChanges no earlier coefficient
            // is shown.
            view.FindViewById<TextView>(Resource.Id.coefficientText).Text = item.CoefficientValue.ToString();

            view.SetBackgroundColor(CommonCheckoutedItemsAdapter.GetBackgroundColor(item.CheckoutInfo));
            view.FindViewById<TextView>(Resource.Id.score).Text = item.Symbol;
            return view;
        }
	}

    public abstract class CommonCartItemsAdapter<T> : BaseAdapter<T>
    {
        /// <summary>
        /// Row order follows this dictionary's enumeration order: position n is the n-th entry,
        /// reached by walking the entries with ElementAt, so each lookup takes time linear in the
        /// position.
        /// </summary>
        protected Dictionary<long, T> items;
        protected Activity context;

        public CommonCartItemsAdapter(Activity context, Dictionary<long, T> items)
        {
            this.context = context;
            this.items = items;
        }
        
        /// <summary>
        /// Only swaps the reference; the list redraws once NotifyDataSetChanged is called on the
        /// adapter.
        /// </summary>
        public void SetData(Dictionary<long, T> items)
        {
            this.items = items;
        }

        public override long GetItemId(int position)
        {
            // The row id is the dictionary key, which, together with HasStableIds returning true,
            // lets the list keep identifying an item when other entries change.
            return items.ElementAt(position).Key;
        }

        public override T this[int position]
        {
            get
            {
                return items.ElementAt(position).Value;
            }
        }
        public override int Count
        {
            get
            {
                return items.Count;
            }
        }


        public abstract override View GetView(int position, View convertView, ViewGroup parent);

        // event for communicating between view and controller
        public delegate void DeleteItemEventHandler(object sender, long id);
        private DeleteItemEventHandler deleteItemEventHandler;
        /// <summary>
        /// Add and remove use a compare-and-swap loop instead of a lock. Each pass combines or
        /// removes the handler on the last delegate seen and publishes the result only if the field
        /// still holds that delegate; otherwise it retries with the newer value, so concurrent
        /// subscribers are not lost.
        /// </summary>
        public event DeleteItemEventHandler ItemDeleteRequested
        {
            add
            {
                DeleteItemEventHandler handler;
                DeleteItemEventHandler curHandler = deleteItemEventHandler;
                do
                {
                    handler = curHandler;
                    DeleteItemEventHandler newHandler = (DeleteItemEventHandler)Delegate.Combine(handler, value);
                    curHandler = System.Threading.Interlocked.CompareExchange(ref deleteItemEventHandler, newHandler, handler);
                } while (curHandler != handler);
            }
            remove
            {
                DeleteItemEventHandler handler;
                DeleteItemEventHandler curHandler = deleteItemEventHandler;
                do
                {
                    handler = curHandler;
                    DeleteItemEventHandler newHandler = (DeleteItemEventHandler)Delegate.Remove(handler, value);
                    curHandler = System.Threading.Interlocked.CompareExchange(ref deleteItemEventHandler, newHandler, handler);
                } while (curHandler != handler);
            }
        }
        
        /// <summary>
        /// Expects sender to be an ImageButton whose Tag holds the item id as a boxed long; any
        /// other sender or Tag type throws an invalid cast. Nothing happens when no handler is
        /// subscribed.
        /// </summary>
        protected void OnDeleteButtonClicked(object sender, EventArgs e)
        {
            var b = (ImageButton)sender;
            if (this.deleteItemEventHandler != null)
                this.deleteItemEventHandler(this, (long)b.Tag);
        }
        public override bool HasStableIds
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Chooses the text by CoefficientChange. Up shows the first value in red and the arrow
        /// with the current value in green. Down colours only the first value red. Any other value
        /// shows just the current value. For example, Up with first 1.5 and current 1.8 renders 1.5
        /// in red, then the arrow and 1.8 in green.
        /// </summary>
        public static void HighlightItemChanges(TextView tv, CommonCartItem item)
        {
            var change = item.CoefficientChange;

            if (change == ChangeDirection.Up)
            {
                tv.TextFormatted = Android.Text.Html.FromHtml(string.Format("<font color='red'>{0}</font><font color ='green'> &#8594; {1}</font>", item.FirstCoefficientValue, item.CoefficientValue));
            }
            else if (item.CoefficientChange == ChangeDirection.Down)
            {
                tv.TextFormatted = Android.Text.Html.FromHtml(string.Format("<font color='red'>{0}</font> &#8594; {1}", item.FirstCoefficientValue, item.CoefficientValue)); 
            }
            else
            { 
                tv.TextFormatted = Android.Text.Html.FromHtml(string.Format("{0}", item.CoefficientValue));
            }
        }
    }
}
