/*
 * Holds the name text and icon image views of an inflated championship header row, looked up once
 * so that binding code can set them directly.
 */
using Android.Views;
using Android.Widget;
using XamDroid.ExpandableRecyclerView;

namespace GUIAndroid.Screens
{
    public class ChampionshipViewHolder : ParentViewHolder
    {
        public TextView Name{ get; private set; }

        public ImageView Icon { get; private set; }

        public ChampionshipViewHolder(View itemView) : base(itemView)
        {
            Name = itemView.FindViewById<TextView>(Resource.Id.name);
            Icon = itemView.FindViewById<ImageView>(Resource.Id.icon);
        }
    }
}
