using System.Collections.Generic;
using Core.BL;

namespace GUIAndroid.Screens
{
	// Callbacks from the line and live fragments to the activity that hosts them.

	public interface IFilterableBySportTypes
	{
		/// <summary>
		/// Asks the host to show the sport-type filter; the user's choice comes back through
		/// OnFilterChanged or OnFilterCanceled.
		/// </summary>
		void ShowFilterRequested(SportType[] availableSportTypes, long[] selectedIds);
		void OnFilterChanged(long[] selected);
		void OnFilterCanceled();
	}

	public interface IFilterableByBetTypes
	{
		void ShowFilterRequested(Dictionary<VisualGroup, long> vGroups, long[] selectedItems);
		void OnFilterChanged(long[] selected);
		void OnFilterCanceled();
	}

	public interface IEventSelectionListener
	{
		void EventSelected(SportEvent sportEvent);
	}

	public interface INavigateToLiveEvent
	{
		void NavigateTo(SportEvent sportEvent);
	}
}
