/*
 * Runs the sign-in screen. The button is enabled only while both the phone-or-email and password
 * fields hold non-blank text. SignIn locks the controls, shows a spinner with a Cancel button and
 * awaits AuthorizationManager.GetTokenTaskAsync with a token registered in the inherited ctsList.
 * On success it saves the checkbox states and entered values to SettingsManager.localSettings,
 * sends three actions to PeriodicTasksService and backs out of the screen. On failure it shows the
 * error through the host ErrorDialogActivity. OnAttach requires the host activity to implement
 * IPasswordRecovering and IRegistration, which the link handlers rely on.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Core.BL.Managers;
using Core.DL;
using GUIAndroidService;

namespace GUIAndroid.Screens
{
    [Activity(Label = "", LaunchMode = LaunchMode.SingleTask, WindowSoftInputMode = SoftInput.AdjustResize, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden)]
    public class AuthorizationFragment : RefreshableFragment
    {
        public const string TAG = "AuthorizationFragment";

        private Button btnGo;
        private EditText edtPhoneOrMail;

        private EditText edtPassword;

        private CheckBox cbLocalStorage;
        private CheckBox cbSessionOnly;

        /// <summary>
        /// Builds the fragment with an empty argument Bundle; no arguments are read back anywhere
        /// in this class.
        /// </summary>
        public static AuthorizationFragment NewInstance()
        {
            var args = new Bundle();

            var screen = new AuthorizationFragment
            {
                Arguments = args
            };
            return screen;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Without this flag Android would not call OnCreateOptionsMenu for this fragment.
            HasOptionsMenu = true;
        }

        /// <summary>
        /// The sign-in button stays disabled on unlock unless CanSignIn also passes, so unlocking
        /// never enables it for blank fields.
        /// </summary>
        private void SetControlsLocked(bool locked)
        {
            edtPhoneOrMail.Enabled = !locked;
            edtPassword.Enabled = !locked;
            btnGo.Enabled = !locked && CanSignIn();
            cbLocalStorage.Enabled = !locked;
            cbSessionOnly.Enabled = !locked;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.AuthorizationFragmentLayout, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            edtPhoneOrMail = view.FindViewById<EditText>(Resource.Id.edtEmailOrPhone);
            edtPassword = view.FindViewById<EditText>(Resource.Id.edtPassword);
            btnGo = view.FindViewById<Button>(Resource.Id.btnGo);
            cbLocalStorage = view.FindViewById<CheckBox>(Resource.Id.cbMemorySettings);
            cbSessionOnly = view.FindViewById<CheckBox>(Resource.Id.cbSessionOnly);

            btnGo.Click += SignIn_Click;
            view.FindViewById<TextView>(Resource.Id.tvAuth_ForgotPassword).Click += RecoverPassword_Click;
            view.FindViewById<TextView>(Resource.Id.tvAuth_Registration).Click += GoToRegistration_Click;
            (edtPhoneOrMail as TextView).AfterTextChanged += edtPhoneOrMail_AfterTextChanged;
            (edtPassword as TextView).AfterTextChanged += edtPassword_AfterTextChanged;

            // CheckedChange is subscribed only after the saved state is restored, so restoring it
            // does not run OnSessionStateChange.
            cbLocalStorage.Checked = SettingsManager.localSettings.GetBool(GUIConstants.MemorySettingsSaveStatePref_, false);
            cbLocalStorage.CheckedChange += OnSessionStateChange;
            cbSessionOnly.Checked = SettingsManager.localSettings.GetBool(GUIConstants.MemorySettingsSessionStatePref_, false);
            // The saved email is pre-filled only when session-only was saved as checked; because
            // the text-change handlers are already attached, this also updates the button.
            if (cbSessionOnly.Checked)
                edtPhoneOrMail.Text = SettingsManager.localSettings.GetString(GUIConstants.MemorySettingsEmail_, "");

            // Applies the same rule as OnSessionStateChange to the restored state: local storage
            // checked means session-only cannot be changed.
            cbSessionOnly.Enabled = !cbLocalStorage.Checked;

            // Sets the initial button state for the case where no text was pre-filled and no
            // text-change event has fired.
            btnGo.Enabled = CanSignIn();
            (edtPassword as TextView).EditorAction += EdtPassword_EditorAction;
        }

        public override void OnResume()
        {
            base.OnResume();
            SetAnalyticsScreen(GUIConstants.AuthorizationScreen);
        }

        public override void OnPause()
        {
            base.OnPause();
        }

        private async Task SignIn()
        {
            AuthorizationManager.GetTokenCompletedEventArgs result = null;

            SetControlsLocked(true);

            // The field values are read before the await, so the request uses what was typed when
            // sign-in began.
            String email = edtPhoneOrMail.Text;
            String pass = edtPassword.Text;

            var cts = new CancellationTokenSource();
            // The source is added to ctsList, which the base class owns; ClearAsyncOperations,
            // called from the dialog's Cancel button, is the only cancel path shown here.
            ctsList.Add(cts);

            var loadingDialog = new ProgressDialog(Activity);
            loadingDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
            loadingDialog.SetTitle(Resource.String.captionLoading);
            loadingDialog.SetMessage(GetString(Resource.String.MessageLoadingCaption));
            // Back presses and outside taps cannot close the dialog, so the request can be stopped
            // only through its Cancel button.
            loadingDialog.SetCancelable(false);
            loadingDialog.SetButton(GetString(Resource.String.captionCancel), (a, m) =>
            {
                ClearAsyncOperations();

                AuthorizationManager.Logout();
            });
            loadingDialog.Show();

            var token = cts.Token;

            result =
                await AuthorizationManager.GetTokenTaskAsync(token, email, pass,
                    (Activity.Application as GuiApp).GetDeviceId(Activity), 0);

            // If the token reports cancellation after the await, the result is ignored and the
            // controls are unlocked without saving anything or showing an error.
            if (token.IsCancellationRequested)
            {
                SetControlsLocked(false);
                return;
            }

            loadingDialog.Dismiss();

            // Retrying goes through SignIn_Click, so it reads the fields again rather than reusing
            // the captured email and password.
            Action retryAction = () =>
            {
                SignIn_Click(null, null);
            };

            if (result.Error == null)
            {
                // Written only on success: both checkbox states plus the entered email and
                // password, committed together.
                SettingsManager.localSettings.PutValue(GUIConstants.MemorySettingsSaveStatePref_, cbLocalStorage.Checked)
                .PutValue(GUIConstants.MemorySettingsSessionStatePref_, cbSessionOnly.Checked)
                .PutValue(GUIConstants.MemorySettingsEmail_, edtPhoneOrMail.Text)
                .PutValue(GUIConstants.MemorySettingsPassword_, edtPassword.Text)
                .Commit();

                // Three separate intents go to PeriodicTasksService in this order: register the
                // client with email, password and the new token value, then check pings, then set
                // the auth token.
                var registerClient = new Intent(Activity.ApplicationContext, typeof(PeriodicTasksService));
                registerClient.SetAction(GUIConstants.RegisterClientAction);
                registerClient.PutExtra(GUIConstants.EmailHashParameter_, edtPhoneOrMail.Text);
                registerClient.PutExtra(GUIConstants.PassHashParameter_, edtPassword.Text);
                registerClient.PutExtra(GUIConstants.TokenValue_, AuthorizationManager.authToken.Value);
                Activity.StartService(registerClient);

                var checkPings = new Intent(Activity.ApplicationContext, typeof(PeriodicTasksService));
                checkPings.SetAction(GUIConstants.CheckPingsAction);
                Activity.StartService(checkPings);

                var setAuthToken = new Intent(Activity.ApplicationContext, typeof(PeriodicTasksService));
                setAuthToken.SetAction(GUIConstants.SetAuthTokenAction);
                Activity.StartService(setAuthToken);

                // Leaves the sign-in screen after a successful login.
                Activity.OnBackPressed();
            }
            else if (result.Error.ErrorType == CallError.ErrorTypes.Server)
            {
                // Server errors 2, 3 and 700 clear the password and show ErrorAccountNotConfirmed,
                // ErrorLoginFailed or ErrorFloodLogin. Any other server code shows the error
                // object itself and keeps the password.
                switch (result.Error.Code)
                {
                    case 2:
                    {
                        edtPassword.Text = "";
                        (Activity as ErrorDialogActivity).ShowErrorDetails(Resource.String.ErrorCaption, GetString(Resource.String.ErrorAccountNotConfirmed), null);
                        break;
                    }
                    case 3:
                    {
                        edtPassword.Text = "";
                        (Activity as ErrorDialogActivity).ShowErrorDetails(Resource.String.ErrorCaption, GetString(Resource.String.ErrorLoginFailed), null);
                        break;
                    }
                    case 700:
                    {
                        edtPassword.Text = "";
                        (Activity as ErrorDialogActivity).ShowErrorDetails(Resource.String.ErrorCaption, GetString(Resource.String.ErrorFloodLogin), null);
                        break;
                    }
                    default:
                    {
                        (Activity as ErrorDialogActivity).ShowErrorDetails(Resource.String.ErrorCaption, result.Error, null);
                        break;
                    }
                }
            }
            else
            {
                (Activity as ErrorDialogActivity).ShowErrorDetails(Resource.String.ErrorCaption, result.Error, retryAction);
            }

            // Reached after success and after every error branch, so the controls are unlocked
            // even after OnBackPressed has been called.
            SetControlsLocked(false);
        }

        #region Event Handlers

        /// <summary>
        /// This is an async void event handler, so nothing awaits it; the retry action also calls
        /// it with null arguments.
        /// </summary>
        private async void SignIn_Click(object sender, EventArgs e)
        {
            await SignIn();
        }

        private void RecoverPassword_Click(object sender, EventArgs e)
        {
            // OnAttach has already checked that the host implements this interface, so the cast is
            // not expected to be null.
            IPasswordRecovering activityRecover = Activity as IPasswordRecovering;
            activityRecover.OnRecoverNeeded();
        }

        private void GoToRegistration_Click(object sender, EventArgs e)
        {
            var activity = Activity as IRegistration;
            activity.OnRegistrationNeeded();
        }

        private void edtPhoneOrMail_AfterTextChanged(object sender, Android.Text.AfterTextChangedEventArgs e)
        {
            btnGo.Enabled = CanSignIn();
        }

        /// <summary>
        /// Whitespace counts as empty; for example, a password of "   " keeps the button disabled.
        /// </summary>
        private bool CanSignIn()
        {
            return !string.IsNullOrWhiteSpace(edtPhoneOrMail.Text) && !string.IsNullOrWhiteSpace(edtPassword.Text);
        }

        private void edtPassword_AfterTextChanged(object sender, Android.Text.AfterTextChangedEventArgs e)
        {
            btnGo.Enabled = CanSignIn();
        }

        /// <summary>
        /// Checking local storage also forces session-only on and locks it. Unchecking local
        /// storage only unlocks session-only and leaves it checked.
        /// </summary>
        private void OnSessionStateChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (e.IsChecked)
            {
                cbSessionOnly.Checked = true;
            }
            cbSessionOnly.Enabled = !e.IsChecked;
        }

        /// <summary>
        /// Only the Done action is handled here; for other actions Handled stays false so the
        /// default editor behavior runs.
        /// </summary>
        private async void EdtPassword_EditorAction(object sender, TextView.EditorActionEventArgs e)
        {
            e.Handled = false;

            if (e.ActionId == ImeAction.Done)
            {
                // This repeats the button's enabled check, so pressing Done with blank fields does
                // nothing. Done is still marked handled.
                if (btnGo.Enabled)
                    await SignIn();
                e.Handled = true;
            }
        }
        #endregion

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            // The shared MainMenu resource is inflated into this screen's options menu.
            inflater.Inflate(Resource.Menu.MainMenu, menu);

            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);

            // Fails at attach time so a host that lacks either interface is found before a link is
            // tapped.
            if (!(context is IPasswordRecovering))
                throw new NotImplementedException(nameof(IPasswordRecovering) + " interface should be implemented in activity");

            if (!(context is IRegistration))
                throw new NotImplementedException(nameof(IRegistration) + " interface should be implemented in activity");
        }
    }
}
