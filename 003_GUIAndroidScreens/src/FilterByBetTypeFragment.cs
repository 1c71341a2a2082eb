/*
 * Shows a checkable list of visual groups with their counts and reports the chosen filter to the
 * host activity. The groups-to-count dictionary is binary-serialized into the fragment arguments
 * and, after a restart, into the saved state; OnCreateView restores it from whichever is present
 * and builds a VisualGroupsAdapter. The adapter owns the checked ids from then on, and the OK
 * button, row clicks and the select/deselect-all menu items all go through it. Results reach the
 * activity only through the IFilterableByBetTypes interface, which OnAttach requires. The drawer
 * callbacks toggle menu items that OnCreateOptionsMenu stores.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using Core.BL;
using Core.BL.Managers;
using Core.Utils;
using Java.Lang;
using Fragment = Android.Support.V4.App.Fragment;

namespace GUIAndroid.Screens
{
    public class FilterByBetTypeFragment : Fragment
    {
        protected const string EXTRA_ITEMS = @"ITEMS";
        protected const string EXTRA_SELECTED = @"SELECTED";

        ListView listView;
        VisualGroupsAdapter adapter;
        Dictionary<VisualGroup, long> vGroups;
        Button okButton;
        Button cancelButton;
        IMenuItem allEventsMenuItem;
        IMenuItem deselectAllEventsMenuItem;

        long[] selectedItems;

        /// <summary>
        /// Factory for the fragment: the dictionary goes into the arguments as a serialized byte
        /// array and the preselected ids as a long array.
        /// </summary>
        public static FilterByBetTypeFragment NewInstance(Dictionary<VisualGroup, long> vGroups, long[] selectedItems)
        {
            var fragment = new FilterByBetTypeFragment();
            fragment.Arguments = new Bundle();
            fragment.Arguments.PutByteArray(EXTRA_ITEMS, Serializer.BinarySerializeObject(vGroups));
            fragment.Arguments.PutLongArray(EXTRA_SELECTED, selectedItems);

            return fragment;
        }
#pragma warning disable 618
        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            outState.PutByteArray(EXTRA_ITEMS, Serializer.BinarySerializeObject(vGroups));
            // If the view was never created there is no adapter, so the ids read earlier (or null)
            // are saved again instead of the current checks.
            outState.PutLongArray(EXTRA_SELECTED, adapter != null ? adapter.GetCheckedItemIds() : selectedItems);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            HasOptionsMenu = true;
            var view = inflater.Inflate(Resource.Layout.BetFilterLayout, container, false);

            // A saved state takes precedence over the arguments, so checks changed before a
            // recreation survive it.
            if (savedInstanceState != null)
            {
                vGroups = Serializer.BinaryDeserializeObject<Dictionary<VisualGroup, long>>(savedInstanceState.GetByteArray(EXTRA_ITEMS));
                selectedItems = savedInstanceState.GetLongArray(EXTRA_SELECTED);
            }
            else
            {
                vGroups = Serializer.BinaryDeserializeObject<Dictionary<VisualGroup, long>>(Arguments.GetByteArray(EXTRA_ITEMS));
                selectedItems = Arguments.GetLongArray(EXTRA_SELECTED);
            }

            adapter = new VisualGroupsAdapter(Activity, vGroups);
            // Preselection is optional; null leaves every row unchecked. Ids the adapter does not
            // contain are dropped there.
            if (selectedItems != null)
                adapter.SetCheckedItemIds(selectedItems);

            listView = view.FindViewById<ListView>(Resource.Id.betTypesList);
            listView.Adapter = adapter;
            // A row tap applies a filter at once; the checkboxes and the OK button give
            // multi-selection instead.
            listView.ItemClick += OnItemClick;

            okButton = view.FindViewById<Button>(Resource.Id.filterBetTypesOKButton);
            okButton.Click += OnOKClick;
            cancelButton = view.FindViewById<Button>(Resource.Id.filterBetTypesCancelButton);
            cancelButton.Click += OnCancelClick;

            return view;
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.ToggleFilterMenu, menu);
            allEventsMenuItem = menu.FindItem(Resource.Id.selectAllEvents);
            deselectAllEventsMenuItem = menu.FindItem(Resource.Id.deselectAllEvents);

            // The host is cast to CommonFragmentScreen, and its drawer delegates are replaced with
            // this fragment's handlers.
            if (Activity != null)
            {
                ((CommonFragmentScreen)Activity).DrawerOpened = OnDrawerOpened;
                ((CommonFragmentScreen)Activity).DrawerClosed = OnDrawerClosed;
            }

           base.OnCreateOptionsMenu(menu, inflater);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                // Select and deselect only change the adapter's list, so NotifyDataSetChanged is
                // needed to redraw the checkbox states.
                case Resource.Id.selectAllEvents:
                    Core.Logging.Log("Select all bet types");
                    adapter.SelectAllItems();
                    adapter.NotifyDataSetChanged();
                    return true;
                case Resource.Id.deselectAllEvents:
                    Core.Logging.Log("Deselect all bet types");
                    adapter.DeselectAllItems();
                    adapter.NotifyDataSetChanged();
                    return true;
            }

            return base.OnOptionsItemSelected(item);
        }
#pragma warning restore 618

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);

            // Throws when the host does not implement IFilterableByBetTypes, because every click
            // handler below casts Activity to it.
            if (!(context is IFilterableByBetTypes))
                throw new System.NotImplementedException("MarketTypesListFragment must be attached to IFilterableByBetTypes interface");
        }

        void OnItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // The all-events row reports an empty id array. Any other row reports just its own id,
            // for example { 12 } for group 12.
            if (e.Id != VisualGroupsAdapter.ALL_EVENTS_ID)
                ((IFilterableByBetTypes)Activity).OnFilterChanged(new[] {e.Id});
            else //if we clicked on "all events" id = VisualGroupsAdapter.ALL_EVENTS_ID
                ((IFilterableByBetTypes) Activity).OnFilterChanged(new long[0]);
        }

        /// <summary>
        /// Sends the currently checked ids, which can be an empty array when nothing is checked.
        /// </summary>
        void OnOKClick(object sender, System.EventArgs e)
        {
            ((IFilterableByBetTypes)Activity).OnFilterChanged(adapter.GetCheckedItemIds());
        }

        void OnCancelClick(object sender, System.EventArgs e)
        {
            ((IFilterableByBetTypes)Activity).OnFilterCanceled();
        }

        /// <summary>
        /// These run on drawer events and use the menu items stored in OnCreateOptionsMenu.
        /// </summary>
        void OnDrawerOpened()
        {
            allEventsMenuItem.SetVisible(false);
            deselectAllEventsMenuItem.SetVisible(false);
        }

        void OnDrawerClosed()
        {
            allEventsMenuItem.SetVisible(true);
            deselectAllEventsMenuItem.SetVisible(true);
        }
    }
}
