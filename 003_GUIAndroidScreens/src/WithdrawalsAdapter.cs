/*
 * Binds withdrawal requests to list rows and lets the user ask to cancel one. Each row shows time,
 * date, comment, amount with a currency symbol resolved once in the constructor, and a status
 * label whose text and colour depend on the withdrawal status. A cancel button appears only for
 * cancellable withdrawals. Its Tag carries the withdrawal id, and a click raises
 * ItemCancelRequested with that id through OnCancelButtonClicked. Subscribers receive the adapter
 * and the id, and SetData swaps in new data.
 */
namespace GUIAndroid.Screens
{
    using System;
	using Android.Widget;
	using Android.Views;
    using Android.App;
    using Core.BL;
    using System.Collections.Generic;
    using System.Linq;
    using Core.CoreUtils;

	public class WithdrawalsAdapter : BaseAdapter<Withdrawal>
	{
	    /// <summary>
	    /// Positions map to entries in the dictionary's enumeration order through ElementAt.
	    /// </summary>
	    protected Dictionary<long, Withdrawal> items;
	    protected Activity context;
	    public WithdrawalsAdapter(Activity context, Dictionary<long, Withdrawal> items)
	    {
	        currency = "";
	        this.context = context;
	        this.items = items;
	        // Resolved once here, so later language or account changes are not picked up; the out
	        // argument replaces the empty initial value.
	        Utils.TryGetCurrencySymbolByCode(Core.DL.LanguageMapper.CurrentLanguage, Core.BL.Managers.AuthorizationManager.accountInfo.IdType, out currency);
	    }

		protected string currency;
        public void SetData(Dictionary<long, Withdrawal> items)
        {
            this.items = items;
        }

        public override long GetItemId(int position)
        {
            // The row id is the withdrawal's Id, the same value stored in the cancel button's Tag.
            return items.ElementAt(position).Value.Id;
        }

	    public override Withdrawal this[int position]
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
        // event for communicating between view and controller
        public delegate void CancelItemEventHandler(object sender, long id);
        private CancelItemEventHandler cancelItemEventHandler;
        /// <summary>
        /// Subscription uses the same compare-and-swap retry loop as the cart adapter's delete
        /// event, so concurrent add or remove calls do not overwrite each other's handlers.
        /// </summary>
        public event CancelItemEventHandler ItemCancelRequested
        {
            add
            {
                CancelItemEventHandler handler;
                CancelItemEventHandler curHandler = cancelItemEventHandler;
                do
                {
                    handler = curHandler;
                    CancelItemEventHandler newHandler = (CancelItemEventHandler)Delegate.Combine(handler, value);
                    curHandler = System.Threading.Interlocked.CompareExchange(ref cancelItemEventHandler, newHandler, handler);
                } while (curHandler != handler);
            }
            remove
            {
                CancelItemEventHandler handler;
                CancelItemEventHandler curHandler = cancelItemEventHandler;
                do
                {
                    handler = curHandler;
                    CancelItemEventHandler newHandler = (CancelItemEventHandler)Delegate.Remove(handler, value);
                    curHandler = System.Threading.Interlocked.CompareExchange(ref cancelItemEventHandler, newHandler, handler);
                } while (curHandler != handler);
            }
        }

        /// <summary>
        /// Requires an ImageButton sender whose Tag is a boxed long, as set in GetView; raises
        /// nothing when there are no subscribers.
        /// </summary>
        protected void OnCancelButtonClicked(object sender, EventArgs e)
        {
            var b = (ImageButton)sender;
            if (this.cancelItemEventHandler != null)
                this.cancelItemEventHandler(this, (long)b.Tag);
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
	    {
            var item = items.ElementAt(position).Value;
            View view;
            if (convertView == null)
                view = context.LayoutInflater.Inflate(Resource.Layout.withdrawal_row, null);
            else
                view = convertView;

            var button = view.FindViewById<ImageButton>(Resource.Id.cancelButton);
            // Removing before adding keeps exactly one subscription when a recycled row view
            // passes through here again. Otherwise each reuse would add another handler, and one
            // click would raise the event several times.
            button.Click -= OnCancelButtonClicked;
            button.Click += OnCancelButtonClicked;
            // Reset on every bind so that a reused button reports the id of the item now shown,
            // not the one it was first bound to.
            button.Tag = item.Id;

            var text = view.FindViewById<TextView>(Resource.Id.Time);
            text.Text = item.Date.Hour.ToString("00") + ":" + item.Date.Minute.ToString("00");

            text = view.FindViewById<TextView>(Resource.Id.Date);
	        text.Text = item.Date.Day.ToString("00") + "." + item.Date.Month.ToString("00");

	        text = view.FindViewById<TextView>(Resource.Id.idText);
	        text.Text = item.Comment;

            text = view.FindViewById<TextView>(Resource.Id.amountText);
            text.Text = item.Amount + " " + currency;

            text = view.FindViewById<TextView>(Resource.Id.statusText);

            // Set on every bind, since a recycled row may come from an item with a different
            // IsCancellable value.
            button.Visibility = item.IsCancellable ?  ViewStates.Visible : ViewStates.Gone;

		    // Each status sets both colour and text so nothing from a recycled row remains.
		    // Canceled is green and Verify dark orange; Ready, Error and any other value are red,
		    // and values not listed here are labelled undefined.
		    switch (item.Status)
		    {
		        case Withdrawal.WithdrawalStatus.Canceled:
		            text.SetTextColor(Android.Graphics.Color.Green);
		            text.Text = context.GetString(Resource.String.withdrawal_item_canceled);
		            break;
		        case Withdrawal.WithdrawalStatus.Ready:
		            text.SetTextColor(Android.Graphics.Color.Red);
		            text.Text = context.GetString(Resource.String.withdrawal_item_ready);
		            break;
		        case Withdrawal.WithdrawalStatus.Verify:
		            text.SetTextColor(Android.Graphics.Color.DarkOrange);
                    text.Text = context.GetString(Resource.String.withdrawal_item_verify);
		            break;
                case Withdrawal.WithdrawalStatus.Error:
                    text.SetTextColor(Android.Graphics.Color.Red);
		              text.Text = context.GetString(Resource.String.withdrawal_item_error);
		              break;
		        default:
		            text.SetTextColor(Android.Graphics.Color.Red);
		              text.Text = "undefined";
		              break;
		    }

		    // Same alternation as the operations list: rows 0, 2, 4 and so on get the grayscale
		    // drawable.
		    if (position %2 == 0)
		        view.SetBackgroundResource(Resource.Drawable.container_rounded_corners_bottom_grayscale);
		    else
		        view.SetBackgroundResource(Resource.Drawable.container_rounded_corners_bottom);

            return view;
	    }
	}
}
