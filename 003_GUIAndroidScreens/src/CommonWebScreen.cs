/*
 * Hosts a web-content fragment next to a sliding left menu, with the menu title and section
 * identifiers read from the launching intent. When the fragment back stack is empty, it reuses the
 * fragment already registered under the tag or builds one from the section extras, then shows it
 * through SwitchScreens.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;

namespace GUIAndroid.Screens
{
	/// <summary>
	/// Because these changes are declared as handled, rotation and keyboard changes do not recreate
	/// the activity or rerun OnCreate.
	/// </summary>
	[Activity(Label="", ConfigurationChanges=ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
	public class CommonWebScreen : CommonFragmentScreen
	{
		public const string TITLE_EXTRA = "TITLE";
		public const string API_SECTION_EXTRA = "API_SECTION";
		public const string ANALYTICS_SECTION_EXTRA = "ANALYTICS_SECTION";

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			SetContentView(Resource.Layout.CommonWebScreen);

			SetSlidingMenuView(Resource.Layout.LeftMenu);

			string title = Intent.GetStringExtra(TITLE_EXTRA);
			CreateSlidingMenu(title);

			if (SupportFragmentManager.BackStackEntryCount == 0)
			{
				const string TAG = "CommonWebFragment";
				CommonWebFragment fragment = SupportFragmentManager.FindFragmentByTag(TAG) as CommonWebFragment;

				if (fragment == null)
				{
					fragment = CommonWebFragment.NewInstance(Intent.GetStringExtra(API_SECTION_EXTRA), Intent.GetStringExtra(ANALYTICS_SECTION_EXTRA));
				}

				SwitchScreens(fragment, false, true, TAG);
			}
		}
	}
}
