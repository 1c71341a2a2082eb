/*
 * Feeds a list view with one row per language entry: the row text is the dictionary value, and the
 * flag icon is looked up from the entry's key. Rows are reused through convertView when one is
 * passed in, and each position maps to a dictionary entry by enumeration order.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Android.Content;
using Android.Views;
using Android.Widget;
using Android.App;
using Android.OS;
using Android.Graphics;

namespace GUIAndroid.Screens
{
    public class LanguageAdapter : BaseAdapter
    {
        // Fields
        private Activity mContext;
        private Dictionary<string, string> languages = new Dictionary<string, string>();
        private string mInitialValue;

        public LanguageAdapter(Activity context, Dictionary<string, string> items, string initial)
		{
			this.mContext = context;
			this.languages = items;
			this.mInitialValue = initial;
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}
        
        // Properties
		public override int Count
		{
			get  
			{
				return this.languages.Count;
			}
		}

        // Methods

        public override Java.Lang.Object GetItem(int position)
		{
			throw new System.NotSupportedException();
		}

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
		{
			View row = convertView;
			if (row == null)
			{
				row = this.mContext.LayoutInflater.Inflate(Resource.Layout.language_row, null);
			}
			// Position indexes the dictionary's enumeration order through ElementAt, so row order
			// follows whatever order the dictionary yields.
			row.FindViewById<TextView>((Resource.Id.tv_name)).Text = this.languages.ElementAt(position).Value;

            ImageView imageView = row.FindViewById<ImageView>(Resource.Id.iv_icon);
            // The key is built into a drawable name that is resolved at run time; for example, key
            // "fr" gives "country_fr_small".
            int resId = (int)((Context)this.mContext).Resources.GetIdentifier(string.Format("country_{0}_small", this.languages.ElementAt(position).Key), "drawable", ((Context)this.mContext).PackageName);
			imageView.SetImageResource(resId);

			return row;
		}
    }
}
