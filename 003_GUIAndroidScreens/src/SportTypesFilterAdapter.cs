/*
 * Builds rows for a sport-type filter list, reusing the items, context, checked set and click
 * handler of its SportTypesAdapter base. Each row shows the sport icon on its sport colour, the
 * sport name, and a checkbox button whose Selected state mirrors whether the id is in
 * checkedItems. The button's Tag carries the current sport id, and RecyclerListener clears icons
 * from scrapped rows.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Core.BL;
using System.Linq;

namespace GUIAndroid.Screens {
    public class SportTypesFilterAdapter : SportTypesAdapter {
        public SportTypesFilterAdapter(Android.App.Activity context, System.Collections.Generic.Dictionary<long, SportType> items) : base (context, items) {
        }

        public override Android.Views.View GetView(int position, Android.Views.View convertView, Android.Views.ViewGroup parent) {
            var item = items.ElementAt(position).Value;
            ImageButton btnItemCheckbox;
            // The click handler is attached only on inflation, so a recycled row keeps one
            // subscription instead of gaining another each time it is refilled.
            if (convertView == null) {
                convertView = context.LayoutInflater.Inflate(Resource.Layout.SportTypeFilterLayout, null);
                btnItemCheckbox = convertView.FindViewById<ImageButton>(Resource.Id.btnItemCheckbox);
                btnItemCheckbox.Click += OnItemCheckboxClicked;
            } else {
                btnItemCheckbox = convertView.FindViewById<ImageButton>(Resource.Id.btnItemCheckbox);
            }
            ImageView imgSportType = convertView.FindViewById<ImageView>(Resource.Id.imgSportType);
            // Item id 7 looks up the drawable "sport_7"; a result of 0 means no such drawable
            // exists and picks the placeholder.
            var resID = context.Resources.GetIdentifier(string.Format("sport_{0}", item.Id), "drawable", context.PackageName);
            if (resID <= 0)
            {
                imgSportType.SetImageResource(Resource.Drawable.icnSportsPlaceholder);
            }
            else
            {
                imgSportType.SetImageResource(resID);
            }

            if (SportTypeColors.Color.ContainsKey(item.Id))
            {
                imgSportType.SetBackgroundColor(Color.ParseColor("#" + SportTypeColors.Color[item.Id].ToString("X")));
            }
            else
            {
                imgSportType.SetBackgroundColor(Color.ParseColor("#FF686b73"));
            }

            // Reset on every call, so a click on a recycled button reports the sport now shown,
            // not the one the row held before.
            btnItemCheckbox.Tag = item.Id;
            // Row and button share the parity background, so position 2 gets the even drawable and
            // position 3 the odd one.
            if ((position % 2) == 0) {
                convertView.SetBackgroundResource(Resource.Drawable.CBEvenRowsUnit);
                btnItemCheckbox.SetBackgroundResource(Resource.Drawable.CBEvenRowsUnit);
            } else {
                convertView.SetBackgroundResource(Resource.Drawable.CBOddRowsUnit);
                btnItemCheckbox.SetBackgroundResource(Resource.Drawable.CBOddRowsUnit);
            }

            btnItemCheckbox.Selected = checkedItems.Contains(item.Id);

            convertView.FindViewById<TextView>(Resource.Id.lblListSportTypeHeader).SetText(item.Name, TextView.BufferType.Normal);

            return convertView;
        }

        public class RecyclerListener : Java.Lang.Object, AbsListView.IRecyclerListener {
            public void OnMovedToScrapHeap(View view) {
                var imgSportType = view.FindViewById<ImageView>(Resource.Id.imgSportType);
                if (imgSportType != null) {
                    imgSportType.SetImageBitmap(null);
                }
            }
        }
    }
}
