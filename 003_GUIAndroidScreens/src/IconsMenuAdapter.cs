/*
 * Supplies a two-level Android expandable list from a dictionary of icon menu entries, each of
 * which may hold its own dictionary of sub-entries. IconMenuItem is the data node, and
 * IconsMenuAdapter turns list positions into entries by walking the dictionaries with ElementAt,
 * so group and child order is the dictionaries' enumeration order. Group rows show an icon, a
 * title, a count badge read from cart, notification and helpdesk state when the row is bound, and
 * an alternating background. Child rows show only an icon and a title.
 */
namespace GUIAndroid.Screens
{
    using System.Collections.Generic;

    using Android.App;
    using Android.Views;
    using Android.Widget;
    using Android.OS;

    using System;
    using System.Linq;

    using Android.Content;
    using Android.Runtime;

    using Core.BL.Managers;
    using Core.Utils;


    
    /// <summary>
    /// A sub-entry is itself an IconMenuItem, but the adapter reads only two levels.
    /// </summary>
    public class IconMenuItem
    {
        public string Title;
        public int ImageResourceId;
        public MenuItemId Id;
        /// <summary>
        /// Keyed by MenuItemId, so an entry holds at most one sub-entry per id; it starts empty,
        /// which gives a group with no children.
        /// </summary>
        public Dictionary<MenuItemId, IconMenuItem> subItems;

        public IconMenuItem(MenuItemId id, string title, int iconId)
        {
            this.Id = id;
            this.Title = title;
            this.ImageResourceId = iconId;

            this.subItems = new Dictionary<MenuItemId, IconMenuItem>();
        }
    }

    public class IconsMenuAdapter : BaseExpandableListAdapter
    {
        Activity context;

        /// <summary>
        /// Every position lookup enumerates this dictionary from the start, a linear walk, and
        /// adding or removing an entry shifts the positions of the groups after it.
        /// </summary>
        Dictionary<MenuItemId, IconMenuItem> items;

        public IconsMenuAdapter(Activity context, Dictionary<MenuItemId, IconMenuItem> items)
        {
            this.context = context;
            this.items = items;
        }

        public override int GroupCount
        {
            get { return items.Count; }
        }

        /// <summary>
        /// False tells the list that the ids from GetGroupId and GetChildId may not follow an item
        /// across data changes.
        /// </summary>
        public override bool HasStableIds
        {
            get { return false; }
        }

        public override int GetChildrenCount(int groupPosition)
        {
            return this.items.ElementAt(groupPosition).Value.subItems.Count;
        }

        /// <summary>
        /// Hands back the title string, not the IconMenuItem itself.
        /// </summary>
        public override Java.Lang.Object GetGroup(int groupPosition)
        {
            return items.ElementAt(groupPosition).Value.Title;
        }

        public override long GetGroupId(int groupPosition)
        {
            // The enum value is cast to int and widened to long, so an entry whose id has
            // underlying value 5 gets group id 5.
            return (int)items.ElementAt(groupPosition).Value.Id;
        }

        public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
        {
            return items.ElementAt(groupPosition).Value.subItems.ElementAt(childPosition).Value.Title;
        }

        public override long GetChildId(int groupPosition, int childPosition)
        {
            // As for groups, the sub-entry's MenuItemId value serves as its id.
            return (int)items.ElementAt(groupPosition).Value.subItems.ElementAt(childPosition).Value.Id;
        }

        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
        {
            View view = convertView;
            var pair = items.ElementAt(groupPosition);
            var item = pair.Value;
            // A recycled convertView is reused as is, so each field below, badge visibility
            // included, is set on every call; otherwise values left from another row would show.
            if (view == null)
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.item_popup_main, null);
            }
            view.FindViewById<ImageView>(Resource.Id.iconImageView).SetImageResource(item.ImageResourceId);
            var titleView = view.FindViewById<TextView>(Resource.Id.titleTextView);
            titleView.Text = item.Title;
            var countTitleView = view.FindViewById<TextView>(Resource.Id.countTextView);
            var id = item.Id;

            // Counts come from shared static state at bind time, so a changed count appears only
            // when the row is drawn again. Rows without a count hide the badge with Invisible,
            // which keeps its space in the layout.
            if (id == MenuItemId.Cart)
            {
                if (CartManager.cart.Items.Count > 0)
                {
                    countTitleView.Text = Utils.FormatItemsCount(CartManager.cart.Items.Count);
                    countTitleView.Visibility = ViewStates.Visible;
                }
                else
                {
                    countTitleView.Visibility = ViewStates.Invisible;
                }
            }
            else if (id == MenuItemId.LiveCart)
            {
                if (CartManager.liveCart.Items.Count > 0)
                {
                    countTitleView.Text = Utils.FormatItemsCount(CartManager.liveCart.Items.Count);
                    countTitleView.Visibility = ViewStates.Visible;
                }
                else
                {
                    countTitleView.Visibility = ViewStates.Invisible;
                }
            }
            else if (id == MenuItemId.Notifications)
            {
                if (NotificationsManager.Notifications.Count > 0)
                {
                    // Unlike the other badges, this count is shown as its raw number rather than
                    // through Utils.FormatItemsCount.
                    countTitleView.Text = NotificationsManager.Notifications.Count.ToString();
                    countTitleView.Visibility = ViewStates.Visible;
                }
                else
                {
                    countTitleView.Visibility = ViewStates.Invisible;
                }
            }
            else if (id == MenuItemId.Helpdesk)
            {
                // Both conditions must hold: a positive unread count with no authorization, or
                // authorization with zero unread, hides the badge.
                if (GUIAndroidService.Helpdesk.UnreadedMessages > 0 && HelpdeskManager.IsAuthorized())
                {
                    countTitleView.Text = Utils.FormatItemsCount(GUIAndroidService.Helpdesk.UnreadedMessages);
                    countTitleView.Visibility = ViewStates.Visible;
                }
                else
                {
                    countTitleView.Visibility = ViewStates.Invisible;
                }
            }
            else
            {
                countTitleView.Visibility = ViewStates.Invisible;
            }

            // Backgrounds alternate by position, so groups 0 and 2 get bkg_menu and group 1 gets
            // bkg_left_menu_products. A group's background changes when an entry before it is
            // added or removed.
            if (groupPosition % 2 == 0)
            {
                view.SetBackgroundResource(Resource.Drawable.bkg_menu);
            }
            else
            {
                view.SetBackgroundResource(Resource.Drawable.bkg_left_menu_products);
            }

            return view;
        }

        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            // Two ElementAt walks, first over the groups and then over that group's sub-entries.
            var item = items.ElementAt(groupPosition).Value.subItems.ElementAt(childPosition).Value;

            View view = convertView;
            if (view == null)
            {
                // Child rows use their own layout and get no badge or alternating background.
                view = this.context.LayoutInflater.Inflate(Resource.Layout.item_popup_sub, null);
            }
            view.FindViewById<ImageView>(Resource.Id.iconImageView).SetImageResource(item.ImageResourceId);
            view.FindViewById<TextView>(Resource.Id.titleTextView).Text = item.Title;

            return view;
        }

        public override bool IsChildSelectable(int groupPosition, int childPosition)
        {
            // Every sub-entry can be selected.
            return true;
        }
    }
}
