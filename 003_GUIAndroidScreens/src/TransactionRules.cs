/*
 * Shows the transaction rules in the shared activity layout, with a sliding menu titled from the
 * ActivityHistory string. On creation, while the back stack is empty, it reuses or creates the
 * tagged rules fragment and hands it to SwitchScreens.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;
using Android.Support.Design.Widget;


namespace GUIAndroid.Screens
{
	[Activity (Label = "",ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.KeyboardHidden)]			
	public class TransactionRules : CommonFragmentScreen
	{
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

			SetContentView (Resource.Layout.ActivityTest);

			SetSlidingMenuView (Resource.Layout.SlidingMenuTest);

			int titleResid = Resource.String.ActivityHistory;

			CreateSlidingMenu (titleResid);

			// This step is skipped when back-stack entries already exist, so they are not covered
			// by a new fragment.
			if (SupportFragmentManager.BackStackEntryCount == 0) {
				string fragmentTag = TransactionRulesFragment.TAG;

				TransactionRulesFragment f = SupportFragmentManager.FindFragmentByTag(fragmentTag) as TransactionRulesFragment;

				if (f == null) {
					f = TransactionRulesFragment.NewInstance();
				}

				SwitchScreens (f, false, true, fragmentTag);
			}
		}
	}
}
