using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Support.V4.Widget;

using Google.Analytics.Tracking;

using XamDroid.ExpandableRecyclerView;

using Core.BL;
using Core.BL.Enums;
using Core.BL.Interfaces.ListItems;
using Core.BL.Interfaces.ListWrappers;
using Core.BL.Managers;
using Core.DL;
using Core.UI.Controls;
using Core.UI.UIEventArgs;
using Core.Utils;

using Android.Support.V4.App;
using Android.Support.V7.Widget;

using DataHolders.Comparers;
using GUIAndroid.DataHolders;
using GUIAndroid.RecyclerViewAdapters;
using GUIAndroid.Utils;



namespace GUIAndroid.Screens
{
}
