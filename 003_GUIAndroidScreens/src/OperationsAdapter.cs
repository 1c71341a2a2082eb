/*
 * Binds account operations to rows of a cash-history list, one row per dictionary entry in
 * enumeration order. The constructor resolves a currency symbol once, from the current language
 * and the logged-in account's IdType, and GetView appends it to every sum. Rows show the
 * operation's date, time, name, sum and comment, with alternating backgrounds.
 */
namespace GUIAndroid.Screens
{
	using Android.Widget;
	using Android.Views;
    using Android.App;
    using Core.BL;
    using System.Collections.Generic;
    using System.Linq;
    using Core.CoreUtils;

	public class OperationsAdapter : BaseAdapter<Operation>
	{
		private Dictionary<long, Operation> items;
		private Activity context;
        private string currency;

        public void SetData(Dictionary<long, Operation> items)
        {
            this.items = items;
        }

        public OperationsAdapter(Activity context, Dictionary<long, Operation> items)
        {
            currency = "";
            this.context = context;
            this.items = items;
            // Runs once per adapter, so the symbol is not refreshed if the language or account
            // changes later; the out argument replaces the empty initial value.
            Utils.TryGetCurrencySymbolByCode(Core.DL.LanguageMapper.CurrentLanguage, Core.BL.Managers.AuthorizationManager.accountInfo.IdType, out currency);
        }

        public override long GetItemId(int position)
        {
            // Unlike the cart adapter, the row id is the operation's own Id rather than the
            // dictionary key.
            return items.ElementAt(position).Value.Id;
        }

        public override Operation this[int position]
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

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
            var item = items.ElementAt(position).Value;
            View view;
            if (convertView == null)
                view = context.LayoutInflater.Inflate(Resource.Layout.history_cash_operations_row, null);
            else
                view = convertView;

            var text = view.FindViewById<TextView>(Resource.Id.Date);
            // Gives a zero-padded day.month without the year: 5 March becomes 05.03. The time
            // below is padded the same way, so 9:07 becomes 09:07.
            text.Text = item.Date.Day.ToString("00") + "." + item.Date.Month.ToString("00"); 
            
            text = view.FindViewById<TextView>(Resource.Id.Time);
            text.Text = item.Date.Hour.ToString("00") + ":" + item.Date.Minute.ToString("00");

			text = view.FindViewById<TextView>(Resource.Id.Name);
            text.Text = item.Name;

            text = view.FindViewById<TextView>(Resource.Id.optionAccount);
            text.Text = item.Sum.ToString() + " " + currency;
            
			text = view.FindViewById<TextView>(Resource.Id.idText);
			text.Text = item.Comment;

            // Even positions, starting with the first row at 0, get the grayscale drawable, so
            // rows alternate in shade.
            if (position %2 == 0)
                view.SetBackgroundResource(Resource.Drawable.container_rounded_corners_bottom_grayscale);
            else
                view.SetBackgroundResource(Resource.Drawable.container_rounded_corners_bottom);
			return view;
		}
    }
}
