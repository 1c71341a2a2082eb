using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Android.Graphics;
using Android.Util;
using Android.Runtime;
using Android.Widget;
using Android.Views;
using Android.OS;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Core;
using CoreUtils = Core.CoreUtils;
using Core.BL;
using Core.DL;
using Core.Utils;
using Serializer = Core.Serializer;
using Core.BL.Managers;
using Uri = Android.Net.Uri;
using GUIAndroid.Screens;

namespace GUIAndroid.Screens
{
    /// <summary>
    /// Activity that shows a deposit form for one payment system. It declares that it handles
    /// keyboard, orientation and screen-size changes itself, so Android does not recreate it on
    /// rotation, and the built form and any pending load survive. AdjustResize shrinks the layout
    /// when the soft keyboard opens.
    /// </summary>
    [Activity(Label ="", ConfigurationChanges = ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize, WindowSoftInputMode = SoftInput.AdjustResize)]
    public class CommonDepositForm : AuthorizationRequiredActivity
    {
        /// <summary>
        /// Built from the server's form once CreateForm succeeds and null until then. OnResume and
        /// the click handler both treat null as "no form yet".
        /// </summary>
        PaymentFormBuilder paymentFormBuilder;
        Button proceedButton;
        /// <summary>
        /// Read in OnCreate from the saved state or the launching intent, and written back in
        /// OnSaveInstanceState, so it survives recreation of the activity.
        /// </summary>
        CommonPaymentSystem paymentSystem;

        protected override void OnCreate (Bundle bundle)
        {
            base.OnCreate (bundle);

            SetContentView(Resource.Layout.CommonDepositForm);

            // A non-null bundle means the activity is being recreated, so the copy saved by
            // OnSaveInstanceState is used instead of the intent extra. Both are stored under the
            // same "paymentSystem" key.
            if(bundle != null)
            {
                paymentSystem = Serializer.BinaryDeserializeObject<CommonPaymentSystem>(bundle.GetByteArray("paymentSystem"));
            }
            else
            {
                paymentSystem = Serializer.BinaryDeserializeObject<CommonPaymentSystem>(Intent.GetByteArrayExtra("paymentSystem"));
            }

            FindViewById<TextView>(Resource.Id.uiPaymentSystemName).Text = paymentSystem.Name;
            string currencySymbol;
            // The boolean result is not checked, so the balance is shown with whatever symbol the
            // call writes to the out parameter.
            CoreUtils.Utils.TryGetCurrencySymbolByCode(LanguageMapper.CurrentLanguage, AuthorizationManager.accountInfo.IdType, out currencySymbol);

            var oldBalance = FindViewById<TextView>(Resource.Id.uiLastBalance);
            var balance = AuthorizationManager.accountInfo.Balance.Available.ToString(GlobalConstants.numbersFormat) + " " + currencySymbol;
            oldBalance.Text = balance;

            var clientId = FindViewById<TextView>(Resource.Id.uiClientID);
            clientId.Text = AuthorizationManager.accountInfo.Id.ToString();

            proceedButton = FindViewById<Button>(Resource.Id.uiProceedButton);

            CreateSlidingMenu(Resource.String.financesDeposit);
            SetSlidingMenuView(Resource.Layout.CommonDepositForm);
            FindViewById<TextView>(Resource.Id.headerText).SetText(Resource.String.financesDeposit);

            // The button stays usable until CreateForm disables it; a click before the form exists
            // is ignored by the click handler.
            proceedButton.Click += proceedButton_Click;
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // Uses the key OnCreate reads back when the bundle is non-null.
            outState.PutByteArray("paymentSystem", Serializer.BinarySerializeObject(paymentSystem));
        }

        /// <summary>
        /// The only activity this class starts for a result is DepositRequestCreated. When it
        /// returns, this form closes whatever the request or result code.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            Finish();
        }

        /// <summary>
        /// Fetches the payment form for this payment system and builds its fields into uiFormTable.
        /// The request's token is kept in ctsList only while the request runs. Every path returns
        /// true, including a cancelled delay.
        /// </summary>
        protected async Task<bool> CreateForm(bool addDelay = false)
        {
            ShowLoading();
            ((Activity)this).FindViewById<TextView>(Resource.Id.uiGeneralErrorID).Visibility = ViewStates.Gone;
            var cts = new CancellationTokenSource();
            // The request starts before its token is added to ctsList and before the refresh item
            // is adjusted. It is awaited only after both steps.
            var getFormTask = PaymentSystemsManager.GetPaymentFormTaskAsync(cts.Token, LanguageMapper.CurrentLanguage, paymentSystem, PaymentSystemsManager.OperationTypeEnum.Payment);

            ctsList.Add(cts);

            AdjustRefreshMenuItem();

            await getFormTask;

            ctsList.Remove(cts);

            HideLoading();

            // The button is disabled after every load, success or failure. FormParamChanged
            // enables it again once the builder reports the form valid.
            proceedButton.Enabled = false;

            // Reading Result does not block here because the task has already been awaited.
            var result = getFormTask.Result;

            AdjustRefreshMenuItem();

            // There are three outcomes. A returned error shows details, success without a form
            // shows the generic error text, and success with a form replaces paymentFormBuilder
            // with a new builder.
            if (result.Error == null)
            {
                HideGeneralError();

                if (result.PaymentForm != null)
                {
                    string currencySymbol;
                    CoreUtils.Utils.TryGetCurrencySymbolByCode(LanguageMapper.CurrentLanguage, AuthorizationManager.accountInfo.IdType, out currencySymbol);

                    paymentFormBuilder = new PaymentFormBuilder(paymentSystem, currencySymbol, result.PaymentForm, PaymentSystemsManager.OperationTypeEnum.Payment, this, FindViewById<TableLayout>(Resource.Id.uiFormTable));
                    // Subscribed before the builder's CreateForm runs, so any ParamChanged raised
                    // while the fields are built already reaches FormParamChanged.
                    paymentFormBuilder.ParamChanged += FormParamChanged;
                    paymentFormBuilder.CreateForm();
                }
                else
                {
                    ShowGeneralError(Resource.String.commonErrorText);
                }
            }
            else
            {
                ShowErrorDetails(Resource.String.detailess, result.Error);
            }

            // Only the refresh menu passes addDelay. After the load, the refresh item stays locked
            // for 3000 ms, which spaces out repeated refreshes. Cancelling the token ends the wait
            // early.
            if (addDelay)
            {
                LockRefreshItem(true);
                var withoutCancelCts = new CancellationTokenSource();
                ctsList.Add(withoutCancelCts);
                try
                {
                    await Task.Delay(3000, withoutCancelCts.Token);
                }
                catch (OperationCanceledException)
                {
                    // A cancelled delay is not treated as an error. The finally block still
                    // removes the token and unlocks the refresh item.
                    return true;
                }
                finally
                {
                    ctsList.Remove(withoutCancelCts);

                    LockRefreshItem(false);
                }
            }

            return true;
        }

        /// <summary>
        /// The form is fetched only while no builder exists, so returning to this screen does not
        /// reload a form that is already built.
        /// </summary>
        protected override async void OnResume()
        {
            base.OnResume();

            if(paymentFormBuilder == null)
                await CreateForm();
        }

        /// <summary>
        /// Submits the built form and routes on the outcome. A gateway URL is opened in another app
        /// and this form closes. Success without a URL opens DepositRequestCreated. A failure shows
        /// the server's General message.
        /// </summary>
        async void proceedButton_Click(object sender, EventArgs e)
        {
            if (paymentFormBuilder == null)
                return;

            var progressDialog = ProgressDialog.Show(this, this.GetString (Resource.String.pleaseWait), GetString (Resource.String.sendingCommonDepositRequest), true);


            // Disabled while the submit runs so a second tap cannot send a second request. The
            // finally block re-enables it whether the submit succeeded or failed.
            proceedButton.Enabled = false;
            try
            {
                var makeDeposit = paymentFormBuilder.SubmitForm(CancellationToken.None);

                var result = await makeDeposit;

                progressDialog.Dismiss ();
                if (result.Error == null)
                {
                    if (result.Succeeded)
                    {
                        if(!string.IsNullOrWhiteSpace(result.GatewayUrl))
                        {
                            // An ActionView intent lets the system choose the app that handles the
                            // URL. The form finishes at once because payment continues there.
                            var uri = Android.Net.Uri.Parse(result.GatewayUrl);
                            var intent = new Intent(Intent.ActionView, uri);
                            StartActivity(intent);
                            Finish ();
                        }
                        else
                        {
                            var depositRequestCreated = new Intent(this, typeof(DepositRequestCreated));
                            // The amount and the payment system's name, under the extras DepositRequestCreated reads.
                            depositRequestCreated.PutExtra(d.a(10290), paymentFormBuilder.GetAmount());
                            depositRequestCreated.PutExtra(d.a(10899), paymentSystem.Name);
                            // Started for a result so that OnActivityResult closes this form once
                            // the confirmation screen returns.
                            StartActivityForResult(depositRequestCreated, 0);
                        }
                    }
                    else
                    {
                        // Only the "General" entry of ErrorMessages is shown. If it is absent, any
                        // earlier general error is hidden, and all other keys are ignored here.
                        if (result.ErrorMessages.ContainsKey("General"))
                            ShowGeneralError(result.ErrorMessages["General"]);
                        else
                            HideGeneralError();
                    }
                }
                else
                {
                    ShowErrorDetails(Resource.String.detailess, result.Error);
                }
            }
            finally
            {
                proceedButton.Enabled = true;
            }
        }
        void FormParamChanged (object sender, string changedExternalParamName)
        {
            // Re-evaluated on every field change, whichever parameter changed. The parameter name
            // argument is not used.
            proceedButton.Enabled = paymentFormBuilder.IsValid;
        }

        /// <summary>
        /// Resolves a string resource and shows it. An empty resource string leaves the label as it
        /// was.
        /// </summary>
        protected void ShowGeneralError(int errorId)
        {
            var errText = GetString(errorId);

            if (!String.IsNullOrEmpty(errText))
            {
                ShowGeneralError(errText);
            }
        }

        protected void ShowGeneralError(string error)
        {
            var lblError = FindViewById<TextView>(Resource.Id.uiGeneralErrorID);
            // The null check lets these helpers run on a layout that lacks the error label without
            // failing.
            if (lblError != null)
            {
                lblError.Text = error;
                lblError.Visibility = ViewStates.Visible;
            }
        }

        protected void HideGeneralError()
        {
            var lblError = FindViewById<TextView>(Resource.Id.uiGeneralErrorID);
            if (lblError != null)
            {
                lblError.Visibility = ViewStates.Gone;
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            var id = item.ItemId;
            if (id == Resource.Id.action_refresh)
            {
                // Passes addDelay, so the refresh item locks for three seconds after the reload. A
                // refresh rebuilds the form even when one already exists.
                RunOnUiThread(async () => await CreateForm(true));
                return true;
            }
            return base.OnOptionsItemSelected(item);
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.common_actions, menu);
            // Kept so that AdjustRefreshMenuItem and the drawer handlers can reach it. The drawer
            // handlers hide it while the drawer is open and show it again on close.
            refreshMenuItem = menu.FindItem(Resource.Id.action_refresh);

            AdjustRefreshMenuItem();

            return base.OnCreateOptionsMenu(menu);
        }

        protected override void OnStop()
        {
            Logging.Log("DepositForm.OnStop");

            base.OnStop();
        }

        protected override void OnDrawerOpened(object sender, ActionBarDrawerEventArgs e)
        {
            base.OnDrawerOpened(sender, e);
            refreshMenuItem.SetVisible(false);
        }

        protected override void OnDrawerClosed(object sender, ActionBarDrawerEventArgs e)
        {
            base.OnDrawerClosed(sender, e);
            refreshMenuItem.SetVisible(true);
        }
    }
}
