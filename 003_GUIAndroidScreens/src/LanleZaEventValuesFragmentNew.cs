using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Support.V4.Widget;


using XamDroid.ExpandableRecyclerView;

using Core.BL;
using Core.BL.Managers;
using Core.DL;
using Core.Utils;

using Android.Support.V4.App;
using Android.Support.V7.Widget;




namespace GUIAndroid.Screens
{
}
