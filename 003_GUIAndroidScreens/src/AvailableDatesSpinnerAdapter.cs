/*
 * Feeds an Android spinner with dates and passenger counts from a dictionary, mapping each
 * position to the dictionary's enumeration order so the indexer and row views pick the same entry.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;
using Java.Lang;
using String = System.String;

namespace GUIAndroid.Screens
{

    public class AvailableDatesSpinnerAdapter : BaseAdapter<System.DateTime>
    {
        private Dictionary<System.DateTime, int> _items;
        private Context _context;

        public AvailableDatesSpinnerAdapter(Dictionary<System.DateTime, int> items, Context context)
        {
            _items = items;
            _context = context;
        }

        /// <summary>
        /// ElementAt walks the dictionary on each call, so position 2 yields the third enumerated
        /// key.
        /// </summary>
        public override System.DateTime this[int position] => _items.ElementAt(position).Key;

        /// <summary>
        /// Swaps the reference only; Count, the indexer and GetView read the new dictionary on
        /// their next call.
        /// </summary>
        public void SetData(Dictionary<System.DateTime, int> items)
        {
            _items = items;
        }

        public override int Count => _items.Count;

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // An out-of-range position gives a default pair, which shows DateTime.MinValue and 0.
            var item = _items.ElementAtOrDefault(position);

            // Reuses a recycled row when one is passed; otherwise inflates a new one from the
            // layout.
            var row = convertView ?? ((LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.available_date_spinner_list_item, null);

            row.FindViewById<TextView>(Resource.Id.available_date_date).Text = item.Key.ToShortDateString();
            row.FindViewById<TextView>(Resource.Id.available_date_numberOfPassengers).Text = item.Value.ToString();

            return row;
        }
    }
}
