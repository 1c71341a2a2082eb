using System;
using Android.App;
using Android.Support.V4.Widget;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;

namespace GUIAndroid.Screens
{
	/// <summary>
	/// The drawer view that has just opened or closed.
	/// </summary>
	public class ActionBarDrawerEventArgs : EventArgs
	{
		public ActionBarDrawerEventArgs(View drawerView)
		{
			DrawerView = drawerView;
		}

		public View DrawerView { get; private set; }
	}

	public delegate void ActionBarDrawerChangedEventHandler(object sender, ActionBarDrawerEventArgs e);

	/// <summary>
	/// The drawer toggle of the sliding menu: besides opening and closing the drawer from the
	/// toolbar, it raises DrawerOpened and DrawerClosed, to which the screens hook their title and
	/// menu changes.
	/// </summary>
	public class BcActionBarDrawerToggle : ActionBarDrawerToggle
	{
		public event ActionBarDrawerChangedEventHandler DrawerOpened;
		public event ActionBarDrawerChangedEventHandler DrawerClosed;

		public BcActionBarDrawerToggle(Activity activity, DrawerLayout drawerLayout, Toolbar toolbar, int openDrawerContentDescRes, int closeDrawerContentDescRes)
			: base(activity, drawerLayout, toolbar, openDrawerContentDescRes, closeDrawerContentDescRes)
		{
		}

		public override void OnDrawerOpened(View drawerView)
		{
			base.OnDrawerOpened(drawerView);
			if (DrawerOpened != null)
				DrawerOpened(this, new ActionBarDrawerEventArgs(drawerView));
		}

		public override void OnDrawerClosed(View drawerView)
		{
			base.OnDrawerClosed(drawerView);
			if (DrawerClosed != null)
				DrawerClosed(this, new ActionBarDrawerEventArgs(drawerView));
		}
	}
}
