/*
 * Hosts an offline helpdesk form, a confirmation screen and a statistics activity. The form
 * fragment reads name and email from local settings, enables Send only when all three fields are
 * valid, writes changed values back, and sends the message through HelpdeskManager. The send uses
 * a cancellation token registered with the hosting SlidingMenuActivity, and a successful send is
 * reported to the host through IHelpdeskOfflineMessageListener. The statistics activity builds an
 * EventStatisticsFragment from a string kept across recreation and swaps fragments into its
 * sliding content area.
 */
using System;
using System.Text;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Core.BL.Managers;
using Core.CoreUtils;
using Core.DL;
using System.Threading;
using Android.Graphics;
using System.Threading.Tasks;
using Core.BL;
using Android.Support.V4.App;

namespace GUIAndroid.Screens
{
	// Inside the namespace: the global namespace holds another accessor named d.
	using d = GUIAndroid.StringsAccessor;

	////////////////////////////   OFFLINE HELPDESK   ////////////////////////////////////////////////////////
	public class CommonHelpdeskFragment:RefreshableFragment {
		/// <summary>
		/// Declared here so subclasses share it; OfflineHelpdeskFragment assigns it in OnCreateView
		/// and toggles Enabled from CheckFields and SendMessage.
		/// </summary>
		protected Button btnSend;
	}

	public class OfflineHelpdeskFragment:CommonHelpdeskFragment {
		EditText txtName, txtEmail, txtMessage;
		
		public override void OnResume() {
			base.OnResume();
			SetAnalyticsScreen(d.a(0x2722));
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
			base.OnCreateView(inflater, container, savedInstanceState);
			var v = inflater.Inflate(Resource.Layout.OfflineHelpdesk, container, false);
			txtName = v.FindViewById<EditText>(Resource.Id.txtName);
			txtEmail = v.FindViewById<EditText>(Resource.Id.txtEmail);
			txtMessage = v.FindViewById<EditText>(Resource.Id.txtMessage);
			btnSend = v.FindViewById<Button>(Resource.Id.btnSend);

			// Prefills from the same settings keys the Send handler writes, with an empty default
			// when nothing is stored.
			txtName.Text = SettingsManager.localSettings.GetString(d.a(0x27f3), "");
			txtEmail.Text = SettingsManager.localSettings.GetString(d.a(0x2705), "");

			txtName.AfterTextChanged += (a, l) => CheckFields();
			// Turns the email text light red while Utils.IsEmailValid rejects it, then
			// re-evaluates the Send button.
			txtEmail.AfterTextChanged += (a, l) => {
				if(!Core.CoreUtils.Utils.IsEmailValid(txtEmail.Text))
					txtEmail.SetTextColor(Resources.GetColor(Resource.Color.light_red));
				else
					txtEmail.SetTextColor(Resources.GetColor(Resource.Color.standard_text));
				CheckFields();
			};
			txtMessage.AfterTextChanged += (a, l) => CheckFields();
			
			// Stores trimmed name and email only when they differ from the saved values and
			// commits at most once before awaiting the send.
			btnSend.Click += async (a, l) => {
				var name = txtName.Text.Trim();
				var email = txtEmail.Text.Trim();

				var hasChanges = false;
				if(name != SettingsManager.localSettings.GetString(d.a(0x27f3), "")) {
					SettingsManager.localSettings.PutValue(d.a(0x27f3), name);
					hasChanges = true;
				}
				if(email != SettingsManager.localSettings.GetString(d.a(0x2705), "")) {
					SettingsManager.localSettings.PutValue(d.a(0x2705), email);
					hasChanges = true;
				}
				if(hasChanges)
					SettingsManager.localSettings.Commit();

				await SendMessage();
			};

			// Runs once after the handlers are wired, so Send starts disabled when the prefilled
			// or empty fields fail validation.
			CheckFields();
			return v;
		}

		void CheckFields() {
			// All three checks must pass, e.g. a name of only spaces keeps Send disabled even with
			// a valid email and message.
			btnSend.Enabled = !string.IsNullOrWhiteSpace(txtName.Text) && Core.CoreUtils.Utils.IsEmailValid(txtEmail.Text) && !string.IsNullOrWhiteSpace(txtMessage.Text);
		}

		protected async Task SendMessage() {
			var activity = (Activity as SlidingMenuActivity);
			// When ClearAsyncOperations returns true, nothing is sent and the fields keep their
			// state.
			if(activity.ClearAsyncOperations())
				return;
			CancellationTokenSource cts = new System.Threading.CancellationTokenSource();
			activity.AddCts(cts);
			CancellationToken token = cts.Token;
			// Inputs stay locked for the whole request and are unlocked together at the end,
			// whatever the outcome.
			btnSend.Enabled = txtName.Enabled = txtEmail.Enabled = txtMessage.Enabled = false;
			activity.AdjustRefreshMenuItem();

			// Passes the account Id only when authorized, otherwise null.
			var r = await HelpdeskManager.SendMailTaskAsync(token,txtMessage.Text.Trim(),txtEmail.Text.Trim(),txtName.Text.Trim(),0,AuthorizationManager.IsAuthorized ? (long?)AuthorizationManager.accountInfo.Id : null,LanguageMapper.CurrentLanguage);
			// After cancellation the token source is not removed here and no result is shown.
			if(!token.IsCancellationRequested)
				activity.RemoveCts(cts);
			activity.AdjustRefreshMenuItem();
			if(!token.IsCancellationRequested) {
				if(r.Error != null)
					((Activity as SlidingMenuActivity)).ShowErrorDetails(Resource.String.ErrorOccured, r.Error);
				else if(r.IsSent) {
					// The message is cleared only on success; name and email stay for the next
					// message.
					txtMessage.Text = "";
					((Activity as IHelpdeskOfflineMessageListener)).MessageHasBeenSent();
				}
				else
					((Activity as SlidingMenuActivity)).ShowErrorDetails(Resource.String.ErrorOccured, r.SendError);
			}

			btnSend.Enabled = txtName.Enabled = txtEmail.Enabled = txtMessage.Enabled = true;
		}

		public override void OnAttach(Android.Content.Context context) {
			base.OnAttach(context);
			// Throws at attach time when the host lacks the listener interface, so SendMessage can
			// cast Activity to it.
			if(!(context is IHelpdeskOfflineMessageListener))
				throw new NotImplementedException(d.a(0x271a));
		}
	}

	public class OfflineMessageIsSentHelpdeskFragment:Android.Support.V4.App.Fragment {
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
			var v = inflater.Inflate(Resource.Layout.OfflineMessageIsSentHelpdesk, container, false);
			// Closes the whole activity rather than popping back to the form, using the slide
			// animations.
			v.FindViewById<Button>(Resource.Id.btnOk).Click += (a, l) => {
				Activity.Finish();
				Activity.OverridePendingTransition(Resource.Animation.slide_in, Resource.Animation.slide_out_back);
			};
			return v;
		}
	}

	[Activity(ConfigurationChanges=Android.Content.PM.ConfigChanges.KeyboardHidden|Android.Content.PM.ConfigChanges.Orientation|Android.Content.PM.ConfigChanges.ScreenSize, Label="")]
	public class StatisticsScreen : SlidingMenuActivity {
		string _guid;
		protected override void OnCreate(Bundle bundle) {
			base.OnCreate(bundle);
			// our layout
			SetContentView(Resource.Layout.StatisticsScreen);
			
			// funktionality screen layout
			SetSlidingMenuView(Resource.Layout.StatisticsScreenMenu);
			CreateSlidingMenu(Resource.String.Statistics);
			
			// A recreated activity reads the value from its saved state; a fresh one reads the
			// intent extra under the same key.
			if(bundle != null)
				_guid = bundle.GetString(d.a(0x2e8a));
			else
				_guid = this.Intent.GetStringExtra(d.a(0x2e8a));

			// The first screen is added without animation and as root, so no back-stack entry is
			// made.
			SwitchScreens(EventStatisticsFragment.NewInstance(_guid),false,true);
		}

		protected override void OnSaveInstanceState (Bundle outState) {
			base.OnSaveInstanceState(outState);
			outState.PutString(d.a(0x2e8a),_guid);
		}
		
		/// <summary>
		/// Returns the id from FragmentTransaction.Commit; non-root screens go on the back stack so
		/// Back returns to the previous one.
		/// </summary>
		public int SwitchScreens(Android.Support.V4.App.Fragment fragment,bool animated = true,bool isRoot = false) {
			var ft = SupportFragmentManager.BeginTransaction();
			if(animated) {
				int animForward, animBack;
				AnimationForScreen(fragment,out animForward,out animBack);
				ft.SetCustomAnimations(animForward,animBack);
			}

			ft.Replace(Resource.Id.sliding_content,fragment);
			if(!isRoot)
				ft.AddToBackStack(null);
			else
				PopBackstackIfOpen();
			return ft.Commit();
		}
		
		/// <summary>
		/// Pops one entry at a time synchronously and rereads the count until the stack is empty.
		/// </summary>
		void PopBackstackIfOpen() {
			int count = SupportFragmentManager.BackStackEntryCount;
			while(count > 0) {
				var res = SupportFragmentManager.PopBackStackImmediate();
				count = SupportFragmentManager.BackStackEntryCount;
			}
		}

		/// <summary>
		/// Every fragment gets the same slide pair; the fragment argument is not consulted.
		/// </summary>
		void AnimationForScreen(Android.Support.V4.App.Fragment fragment,out int animForward,out int animBack) {
			animForward = Resource.Animation.slide_in;
			animBack = Resource.Animation.slide_out_back;
		}

		protected override void OnPause() {
			base.OnPause();
		}

		public override bool OnCreateOptionsMenu(IMenu menu) {
			MenuInflater.Inflate(Resource.Menu.statistics_menu,menu);
			return base.OnCreateOptionsMenu(menu);
		}
	}
}
