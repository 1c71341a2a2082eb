/*
 * Lets the user pick sport types for a filter from a checkable list and hands the result to the
 * host activity. NewInstance packs the available types as serialized bytes, plus the checked ids,
 * into the arguments bundle. OnCreateView rebuilds the dictionary and the adapter from saved state
 * when present, otherwise from those arguments. Row taps, OK and Cancel all report through
 * IFilterableBySportTypes, which OnAttach requires of the context. The options menu checks or
 * unchecks every item and is hidden while the sliding drawer is open.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Core;
using Core.BL;
using Core.Utils;
using Serializer = Core.Serializer;
using Debug = System.Diagnostics.Debug;

namespace GUIAndroid.Screens
{
	public class FilterBySportTypeFragment : Android.Support.V4.App.Fragment
	{
		protected const string EXTRA_ITEMS = "ITEMS";
		protected const string EXTRA_SELECTED = "SELECTED";

		/// <summary>
		/// availableSportTypes must not be null, and ToDictionary throws if two types share an Id;
		/// checkedIds may be null, in which case no rows start checked.
		/// </summary>
		public static FilterBySportTypeFragment NewInstance (SportType[] availableSportTypes, long[] checkedIds)
		{
		    FilterBySportTypeFragment fragment = new FilterBySportTypeFragment() { Arguments = new Bundle() };
		    Bundle args = fragment.Arguments;

            // Each type is cloned before it is stored, and the dictionary is keyed by Id so the
            // adapter and the checked-id arrays can refer to items by that key.
            args.PutByteArray(EXTRA_ITEMS, Serializer.BinarySerializeObject(availableSportTypes.Select(a => (SportType)a.Clone()).OrderBy(a => a.Name).ToDictionary(a => a.Id)));

            args.PutLongArray(EXTRA_SELECTED, checkedIds);

		    return fragment;
        }

		private ListView listView;

        private SportTypesFilterAdapter adapter;

	    private Dictionary<long, SportType> availableSportTypes; 

        private Button okBtn;

        private Button cancelBtn;
        
        /// <summary>
        /// Both values are written back, so a recreated fragment takes the same restore path as a
        /// new one.
        /// </summary>
        public override void OnSaveInstanceState (Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            
            outState.PutByteArray(EXTRA_ITEMS, Serializer.BinarySerializeObject(this.availableSportTypes));
            // Saves the adapter's current ticks, not the ids first passed in, so unsubmitted
            // choices survive recreation; this needs the adapter that OnCreateView creates.
            outState.PutLongArray(EXTRA_SELECTED, this.adapter.GetCheckedItemIds());
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            this.HasOptionsMenu = true;
            //сериализовывать сложные типы, такие как List<MyType> нельзя - при попытке сохранения стейта требуется каждый MyType
            //помечать как Serializable, поэтому сначала преобразуем этот список в byte[], затем получаем из byte[] обратно исходный список
		     
			View content = inflater.Inflate (Resource.Layout.SportTypesFilterFragmentLayout, container, false);

			// Saved state wins over Arguments, e.g. after the activity is rebuilt.
			if (savedInstanceState != null)
			{
                this.availableSportTypes = Serializer.BinaryDeserializeObject<Dictionary<long, SportType>>(savedInstanceState.GetByteArray(EXTRA_ITEMS));

			    var selectedSportTypesIds = savedInstanceState.GetLongArray(EXTRA_SELECTED);

			    this.adapter = new SportTypesFilterAdapter (this.Activity, availableSportTypes);
			    if (selectedSportTypesIds != null)    //если был сохранен стейт, то передадим в адаптер и отметим выбранные элементы
			    {
			        this.adapter.SetCheckedItemIds(selectedSportTypesIds); 
			    }
			}
            else 
            {
                this.availableSportTypes = Serializer.BinaryDeserializeObject<Dictionary<long, SportType>>(this.Arguments.GetByteArray(EXTRA_ITEMS));

                var selectedSportTypesIds = this.Arguments.GetLongArray(EXTRA_SELECTED);

                this.adapter = new SportTypesFilterAdapter (this.Activity, availableSportTypes);
                if (selectedSportTypesIds != null)
                {
                    this.adapter.SetCheckedItemIds(selectedSportTypesIds); 
                }
            }
                
			this.listView = content.FindViewById<ListView> (Resource.Id.filterSportTypesList);
			this.listView.Adapter = this.adapter;
            		// A tap on one row applies the filter at once with only that row's id, e.g.
            		// tapping the row with Id 7 sends {7} and ignores the other ticks.
            		this.listView.ItemClick += (a, l) => ((IFilterableBySportTypes)this.Activity).OnFilterChanged (new long[]{ l.Id });
                
			this.listView.SetRecyclerListener (new SportTypesFilterAdapter.RecyclerListener ()); //кеширование контролов для элементов списка
                
            		this.okBtn = content.FindViewById<Button> (Resource.Id.submitBtn);
			// OK sends every currently checked id as the new filter.
			this.okBtn.Click += (b, l) => ((IFilterableBySportTypes)this.Activity).OnFilterChanged (this.adapter.GetCheckedItemIds ());

			this.cancelBtn = content.FindViewById<Button> (Resource.Id.cancelBtn);
			this.cancelBtn.Click += (b, l) => ((IFilterableBySportTypes)this.Activity).OnFilterCanceled ();

			return content;
		}
			
		public override void OnCreateOptionsMenu (IMenu menu, MenuInflater inflater)
		{
			inflater.Inflate (Resource.Menu.SportTypesFilterMenu, menu);
			// These items are kept for HideMenu and ShowMenu, which only work once this method has
			// run.
			this.selectMenuItem = menu.FindItem (Resource.Id.filterSportTypesSelect);
			this.deselectMenuItem = menu.FindItem (Resource.Id.filterSportTypesDeselect);
			if (this.Activity != null)    //скрываем меню при открытии слайдингменю, чтобы нельзя было выполнить команду
			{
				(this.Activity as CommonFragmentScreen).DrawerOpened = this.HideMenu;
				(this.Activity as CommonFragmentScreen).DrawerClosed = this.ShowMenu;
			}
			base.OnCreateOptionsMenu (menu, inflater);
		}

		public override bool OnOptionsItemSelected (Android.Views.IMenuItem item)
		{
			switch (item.ItemId)
			{
				case Resource.Id.filterSportTypesSelect:
					Core.Logging.Log ("Selecting all filter items");
                    this.adapter.SelectAllItems();
                    // The adapter must be told to redraw, or the visible check marks keep their
                    // old state.
                    this.adapter.NotifyDataSetChanged();
					return true;
				case Resource.Id.filterSportTypesDeselect:
					Core.Logging.Log ("Displaying invert filee items query dialog");
			        this.adapter.DeselectAllItems();
                    this.adapter.NotifyDataSetChanged();
					return true;
				default:
					return base.OnOptionsItemSelected (item);
			}
		}

		public override void OnAttach (Context context)
		{
			base.OnAttach (context);
			// Checked at attach time so the casts in the click handlers cannot fail later; the
			// exception names the offending activity type.
			if (!(context is IFilterableBySportTypes))
			{
				throw new System.NotImplementedException ("Parent activity of type " + context.GetType ().ToString () + " must implement IFilterableBySportTypes interface");
			}
		}

		private Android.Views.IMenuItem selectMenuItem;

		private Android.Views.IMenuItem deselectMenuItem;

		private void HideMenu ()
		{
			this.selectMenuItem.SetVisible (false);
			this.deselectMenuItem.SetVisible (false);
		}

		private void ShowMenu ()
		{
			this.selectMenuItem.SetVisible (true);
			this.deselectMenuItem.SetVisible (true);
		}
	}
}
