/*
 * Binds a dictionary of icon menu entries to an Android list, where a row's position selects an
 * entry in the dictionary's enumeration order. GetItemId returns the entry's key, GetItem returns
 * its title, and GetView fills one row with the icon and title.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Views;
using Android.Widget;

namespace GUIAndroid.Screens
{
    public class MainMenuAdapter : BaseAdapter
    {
        Dictionary<MenuItemId, IconMenuItem> items;
        Activity context;
        public MainMenuAdapter(Activity context, Dictionary<MenuItemId, IconMenuItem> items) 
        {
            this.context = context;
            this.items = items;
        }

        public override long GetItemId(int position)
        {
            // ElementAt walks the dictionary from the start on each call, so lookup time grows
            // with position. The key's enum value becomes the row id.
            return (int) items.ElementAt(position).Key;
        }
        public override Java.Lang.Object GetItem(int position)
        {
            return items.ElementAt(position).Value.Title;
        }
        public override int Count
        {
            get { return items.Count; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = items.ElementAt(position);
            var view = convertView;
            // Android passes a recycled row in convertView when one is available, so a new row is
            // inflated only when it is null.
            if (view == null)
                view = context.LayoutInflater.Inflate(Resource.Layout.main, null);
            view.FindViewById<ImageView>(Resource.Id.imgNavDrawerIcon).SetImageResource(item.Value.ImageResourceId);
            view.FindViewById<TextView>(Resource.Id.textViewMainMenuTitle).Text = item.Value.Title;
            return view;
        }
        public override bool HasStableIds
        {
            get
            {
                // Ids come from the dictionary keys, which are unique, so a row keeps its id as
                // long as the entries are unchanged.
                return true;
            }
        }
    }
}
