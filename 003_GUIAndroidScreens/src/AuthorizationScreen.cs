/*
 * Runs the sign-in flow as one activity that swaps fragments inside a shared layout with a sliding
 * menu. OnCreate picks the first fragment from the intent action. The interface handlers let
 * fragments ask for password recovery or registration, or return to sign-in. Each switch first
 * looks up a fragment by its tag and creates one only if none is found, then passes it to
 * SwitchScreens.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;


namespace GUIAndroid.Screens
{
	/// <summary>
	/// Authorization screen.
	/// </summary>
	[Activity (Label = "", WindowSoftInputMode = SoftInput.AdjustResize, ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.KeyboardHidden)]
	public class AuthorizationScreen : CommonFragmentScreen , IPasswordRecovering, IRegistration
	{

		/// <summary>
		/// Intent action that makes OnCreate open registration instead of sign-in.
		/// </summary>
		public const string ACTION_REGISTER = "REGISTER";

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

			SetContentView (Resource.Layout.ActivityTest);

			SetSlidingMenuView (Resource.Layout.SlidingMenuTest);

			int titleResid = Resource.String.Authorization;

			CreateSlidingMenu (titleResid);

			// The screen is filled only when the back stack is empty, so entries already on it are
			// not covered by a fresh fragment.
			if (SupportFragmentManager.BackStackEntryCount == 0) {
				if (Intent.Action == ACTION_REGISTER) {
					ShowRegistrationFragment();
				} else {
					ShowAuthorizationFragment ();
				}
			}
		}

		protected override void OnPause ()
		{
			base.OnPause ();
		}

		protected void ShowAuthorizationFragment()
		{
			string fragmentTag = AuthorizationFragment.TAG;

			SetTitle (Resource.String.Authorization);

			// This reuses a fragment already registered under this tag instead of adding a second
			// copy.
			AuthorizationFragment f = SupportFragmentManager.FindFragmentByTag (fragmentTag) as AuthorizationFragment;

			if (f == null) {
				f = AuthorizationFragment.NewInstance ();
			}

			SwitchScreens (f, false, true, fragmentTag);
		}

		protected void ShowRegistrationFragment()
		{
			string fragmentTag = RegistrationFragment.TAG;
	
			SetTitle (Resource.String.registration);

			RegistrationFragment f = SupportFragmentManager.FindFragmentByTag (fragmentTag) as RegistrationFragment;

			if (f == null) {
				f = RegistrationFragment.NewInstance ();
			}

			SwitchScreens (f, false, true, fragmentTag);
		}

		#region IPasswordRecovering implementation

		void IPasswordRecovering.OnRecoverNeeded ()
		{
			string fragmentTag = ForgotPasswordFragment.TAG;

			SetTitle (Resource.String.Authorization);

			var f = SupportFragmentManager.FindFragmentByTag (fragmentTag) as ForgotPasswordFragment;
			if (f == null) {
				f = ForgotPasswordFragment.NewInstance ();
			}

			// Unlike the Show methods, these handlers pass the opposite pair of flags to
			// SwitchScreens.
			SwitchScreens (f, true, false, fragmentTag);
		}

		void IRegistration.OnRegistrationNeeded ()
		{
			string fragmentTag = RegistrationFragment.TAG;

			var f = SupportFragmentManager.FindFragmentByTag (fragmentTag) as RegistrationFragment;
			if (f == null) {
				f = RegistrationFragment.NewInstance ();
			}

			SwitchScreens (f, true, false, fragmentTag);
		}

		void IRegistration.RegistrationDone ()
		{
			ShowAuthorizationFragment ();

			// The builder is disposed after Show has been called. The Close handler does nothing
			// itself, and the button simply dismisses the dialog.
			using (var alert = new Android.Support.V7.App.AlertDialog.Builder(this)) {
				alert.SetTitle(Resource.String.RegistrationAccepted);
				alert.SetPositiveButton(GetString(Resource.String.Close), delegate {});
				alert.Create().Show();
			}
		}

		#endregion
	}
}
