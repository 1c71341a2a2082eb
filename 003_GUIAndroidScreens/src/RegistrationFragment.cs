/*
 * Shows a registration form that is fetched from the server and submitted from a fragment. On
 * first resume GetForm loads the form definition, and CreateForm builds it into the layout through
 * a CommonFormBuilder. DoRegistration submits it, then either builds a follow-up form, tells the
 * hosting IRegistration activity that registration is done, or shows general and per-field errors
 * and reloads captchas. The register button follows the builder's IsValid through its ParamChanged
 * event.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Widget;
using Core.BL;
using Core.BL.Managers;
using System.Collections.Generic;

namespace GUIAndroid.Screens
{
	[Activity(
		Label = "",
		WindowSoftInputMode = SoftInput.AdjustResize,
		ConfigurationChanges = Android.Content.PM.ConfigChanges.Keyboard | Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize,
		LaunchMode = Android.Content.PM.LaunchMode.SingleTask)]
	public class RegistrationFragment : RefreshableFragment
	{
	    public const string TAG = "RegistrationFragment";
	    // Bundle key of a stake, as the quick bet dialog keeps it.
	    public const string SUM = "SUM";

	    private Button registerButton;

	    private TextView welcomeLabel;

	    /// <summary>
	    /// Null until the first form is fetched, and replaced by CreateForm for each follow-up
	    /// form; OnResume uses it being set to skip refetching.
	    /// </summary>
	    private CommonFormBuilder formBuilder;

	    private NestedScrollView scrollView;

	    public static RegistrationFragment NewInstance()
		{
			return new RegistrationFragment
			{
				Arguments = new Bundle()
			};
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			// Needed so that OnCreateOptionsMenu is called and the refresh menu is inflated.
			HasOptionsMenu = true;
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			return inflater.Inflate(Resource.Layout.RegistrationLayout, container, false);
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);
			scrollView = view.FindViewById<NestedScrollView>(Resource.Id.registrationScrollView);
			welcomeLabel = view.FindViewById<TextView>(Resource.Id.lblWelcome);
			registerButton = view.FindViewById<Button>(Resource.Id.btnLogin);
			registerButton.Click += DoRegistration;
		}

		protected async void DoRegistration(object sender, EventArgs e)
		{
		    // Disabled for the whole submit so a second tap cannot start another submit while the
		    // await is pending.
		    registerButton.Enabled = false;

		    try
		    {
                ProgressDialog loadingDialog = ProgressDialog.Show(Context, GetString(Resource.String.Loading), GetString(Resource.String.TimeFrameAllSecs), true);

                var result = await formBuilder.SubmitForm(CancellationToken.None);

                // The fragment may have been detached while awaiting; after that, Activity and
                // resources are not touched.
                if (IsAdded)
                {
                    loadingDialog.Dismiss();

                    if (result.Error == null)
                    {
                        if (result.Succeeded)
                        {
                            if (result.NextForm != null)
                            {
                                // Success with a NextForm means another step follows, so a new
                                // builder replaces the current one.
                                CreateForm(result.NextForm.PaymentForm);
                            }
                            else
                            {
                                (Activity as IRegistration).RegistrationDone();
                            }
                        }
                        else
                        {
                            // A failed submit can also carry a replacement form, which is built
                            // before errors are shown so FirstInvalidRow refers to the new rows.
                            if (result.NextForm != null)
                            {
                                CreateForm(result.NextForm.PaymentForm);
                            }

                            // The "generalErrors" entry holds a form-wide message; without it, any
                            // message left from an earlier attempt is hidden.
                            if (result.ErrorMessages.ContainsKey("generalErrors"))
                            {
                                ShowGeneralError(result.ErrorMessages["generalErrors"]);
                            }
                            else
                            {
                                this.HideGeneralError();
                            }

                            View firstInvalidRow = formBuilder.FirstInvalidRow;

                            if (firstInvalidRow != null)
                            {
                                firstInvalidRow.RequestFocus();
                                // An empty rectangle in the row's own coordinates brings the row's
                                // top-left corner on screen, and true makes the scroll immediate
                                // rather than animated.
                                scrollView.RequestChildRectangleOnScreen(firstInvalidRow, new Android.Graphics.Rect(), true);
                            }
                        }
                    }
                    else
                    {
                        (Activity as ErrorDialogActivity).ShowErrorDetails(Resource.String.InternetConnectionError, result.Error);
                    }

                    // Runs for every unsuccessful outcome, including a network error, so the next
                    // submit uses freshly loaded captchas.
                    if (!result.Succeeded)
                    {
                        await formBuilder.ReloadAllChaptchas();
                    }
                } 
            }
            finally
		    {
                // Runs even if the submit throws, and reads the current builder, which may be a
                // newly created one.
                registerButton.Enabled = formBuilder.IsValid;
            }
		}

		protected void CreateForm(CommonForm form)
		{
		    welcomeLabel.Text = "";

            welcomeLabel.Visibility = string.IsNullOrWhiteSpace(welcomeLabel.Text) ? ViewStates.Gone : ViewStates.Visible;

            // Each change reported by the builder re-evaluates validity; the lambda reads the
            // field, so it always checks whichever builder is current.
            formBuilder = new CommonFormBuilder(form, "", Context,
                View.FindViewById<LinearLayout>(Resource.Id.ff));
            formBuilder.ParamChanged += (sender, name) => registerButton.Enabled = formBuilder.IsValid;
		    formBuilder.CreateForm();
		}

        public override async void OnResume()
        {
            base.OnResume();
            SetAnalyticsScreen("Registration Form");
            // The form is fetched only once, so returning to the screen keeps what the user
            // entered.
            if (formBuilder != null)
            {
                return;
            }

            await GetForm();
        }

		public override void OnPause()
		{
			base.OnPause();
		}

		protected async Task<bool> GetForm(bool addDelay = false)
		{
		    ShowLoading();

		    CancellationTokenSource cts = new CancellationTokenSource();
		    // The source stays in the inherited ctsList only while the request runs.
		    ctsList.Add(cts);

		    View.FindViewById<TextView>(Resource.Id.generalError).Visibility = ViewStates.Gone;
		    AdjustRefreshMenuItem();

		    var result = await Core.BL.Managers.AuthorizationManager.GetRegistrationFormTaskAsync(cts.Token);

		    ctsList.Remove(cts);

		    // A null View means the view was destroyed during the await, so the method returns
		    // false without touching the UI.
		    if (View == null)
		    {
		        return false;
		    }

		    AdjustRefreshMenuItem();
		    HideLoading();
		    HideGeneralError();
		    // Stays disabled until the new builder reports a change through ParamChanged.
		    registerButton.Enabled = false;

		    if (result.Error == null)
		    {
		        if (result.PaymentForm != null)
		        {
		            CreateForm(result.PaymentForm);
		        }
		        else
		        {
		            ShowGeneralError(Resource.String.InvalidResult);
		        }
		    }
		    else
		    {
		        (Activity as ErrorDialogActivity).ShowErrorDetails(Resource.String.InternetConnectionError, result.Error);
		    }

		    // When requested, the refresh item stays locked for 3000 ms after loading; cancelling
		    // the token ends the wait early without an error, and true is still returned.
		    if (addDelay)
		    {
		        LockRefreshItem(true);
		        cts = new CancellationTokenSource();
		        ctsList.Add(cts);

		        try
		        {
		            await Task.Delay(3000, cts.Token);
		        }
		        catch (OperationCanceledException)
		        {
		        }

		        ctsList.Remove(cts);
		        LockRefreshItem(false);
		    }

		    return true;
		}

        protected void ShowGeneralError(int errorId)
        {
            // An empty resource string shows nothing and leaves the error view as it was.
            string s = GetString(errorId);

            if (!string.IsNullOrEmpty(s))
            {
                ShowGeneralError(s);
            }
        }

        protected void ShowGeneralError(string error)
		{
			TextView generalError = View.FindViewById<TextView>(Resource.Id.generalError);

			// Guards against a layout that has no generalError view.
			if (generalError != null)
			{
				generalError.Text = error;
				generalError.Visibility = ViewStates.Visible;
			}
		}

		protected void HideGeneralError()
		{
			TextView generalError = View.FindViewById<TextView>(Resource.Id.generalError);

			if (generalError != null)
			{
				generalError.Visibility = ViewStates.Gone;
			}
		}

		public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
		{
			inflater.Inflate(Resource.Menu.RefreshMenu, menu);
			base.OnCreateOptionsMenu(menu, inflater);
		}

		public override void OnAttach(Context context)
		{
			// Failing here at attach time means the cast to IRegistration in DoRegistration finds
			// the interface.
			if (!(context is IRegistration))
			{
				throw new NotImplementedException($"{context.GetType().FullName} must implement {typeof(IRegistration).FullName}");
			}

			base.OnAttach(context);
		}
	}
}
