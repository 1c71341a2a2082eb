/*
 * An Android screen that shows a withdrawal form for one chosen payment system and submits it. On
 * a fresh start the payment system is deserialized from the intent extra "SelectedPayForm". After
 * recreation it comes from the saved bundle, which OnSaveInstanceState fills under the same key.
 * OnResume asks PaymentSystemsManager for the form while no form builder exists, and the refresh
 * menu item reloads it on demand. PaymentFormBuilder draws the fields and raises ParamChanged,
 * which turns the submit button on only for a valid form; a successful submit opens a confirmation
 * screen, and its return closes this one.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Core;
using Core.BL;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Core.DL;
using Core.BL.Managers;
using Core.Utils;
using Serializer = Core.Serializer;
using Core.CoreUtils;
using GUIAndroid.Screens;

namespace GUIAndroid.Screens
{
    /// <summary>
    /// The activity handles keyboard, orientation and screen-size changes itself, so it is not
    /// recreated on rotation and formBuilder with its rendered fields survives; AdjustResize
    /// shrinks the layout when the soft keyboard appears.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize, WindowSoftInputMode = SoftInput.AdjustResize)]
    public class CommonWithdrawForm : AuthorizationRequiredActivity
    {
        /// <summary>
        /// Null until CreateForm gets a form from the server; while it is null, SubmitForm ignores
        /// clicks and OnResume loads the form again.
        /// </summary>
        private PaymentFormBuilder formBuilder;
        private Button submitButton;
        /// <summary>
        /// Deserialized in OnCreate and serialized back in OnSaveInstanceState, both under the key
        /// "SelectedPayForm".
        /// </summary>
        private CommonPaymentSystem paySystem;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.CommonWithdrawForm_RT);

            // A null bundle means a first start, so the payment system is read from the launching
            // intent rather than from saved state.
            if (bundle == null)
            {
                paySystem = Serializer.BinaryDeserializeObject<CommonPaymentSystem>(this.Intent.GetByteArrayExtra("SelectedPayForm"));
            }
            else
            {
                paySystem = Serializer.BinaryDeserializeObject<CommonPaymentSystem>(bundle.GetByteArray("SelectedPayForm"));
            }
            FindViewById<TextView>(Resource.Id.CommonWithdrawFormTextView).Text = paySystem.Name;

            CreateSlidingMenu(Resource.String.actionBarView_Withdraw);

            SetSlidingMenuView(Resource.Layout.SlidingMenuRightSideBar);
            FindViewById<TextView>(Resource.Id.SlidingMenuTitleText).SetText(Resource.String.sliding_menu_label_withdraw);

            String cur;
            Core.CoreUtils.Utils.TryGetCurrencySymbolByCode(Core.DL.LanguageMapper.CurrentLanguage, AuthorizationManager.accountInfo.IdType, out cur);
            // The leading space separates amount and symbol: an Available balance of 12.5 with
            // symbol "$" is shown as "12.50 $", since F2 always prints two decimals.
            cur = ' ' + cur;

            FindViewById<TextView>(Resource.Id.SlidingMenuBalanceSum).Text = AuthorizationManager.accountInfo.Balance.Available.ToString("F2") + cur;
            FindViewById<TextView>(Resource.Id.SlidingMenuClientLogin).Text = AuthorizationManager.accountInfo.Id.ToString();

            submitButton = FindViewById<Button>(Resource.Id.CommonAddAccAndContinue);

            submitButton.Click += SubmitForm;
        }

        /// <summary>
        /// Neither requestCode nor resultCode is checked, so any activity returning a result here
        /// closes the withdrawal screen, including the confirmation screen started with request
        /// code 0.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            Finish();
        }

        #region FormInteractions

        /// <summary>
        /// The token source stays in ctsList only while the request runs, and AdjustRefreshMenuItem
        /// is called after it is added and again after it is removed.
        /// </summary>
        protected async Task<bool> CreateForm()
        {
            this.ShowLoading();
            var ts = new System.Threading.CancellationTokenSource();
            ctsList.Add(ts);
            FindViewById<TextView>(Resource.Id.CommonErrorLabel).Visibility = ViewStates.Gone;
            AdjustRefreshMenuItem();
            var result = await PaymentSystemsManager.GetPaymentFormTaskAsync(ts.Token, LanguageMapper.CurrentLanguage, paySystem, PaymentSystemsManager.OperationTypeEnum.Output);
            ctsList.Remove(ts);
            AdjustRefreshMenuItem();
            HideLoading();
            HideGeneralError();
            // The button stays disabled after every load outcome until ParamChanged reports a
            // valid form.
            submitButton.Enabled = false;
            if (result.Error == null)
            {
                if (result.PaymentForm == null)
                {
                    ShowGeneralError(Resource.String.unknown_error);
                }
                else
                {
                    String cur;
                    Core.CoreUtils.Utils.TryGetCurrencySymbolByCode(Core.DL.LanguageMapper.CurrentLanguage, AuthorizationManager.accountInfo.IdType, out cur);

                    // The builder gets the bare currency symbol, without the leading space used in
                    // the sliding menu.
                    formBuilder = new PaymentFormBuilder(paySystem, cur, result.PaymentForm, PaymentSystemsManager.OperationTypeEnum.Output, this, FindViewById<TableLayout>(Resource.Id.CommonWithdrawFormContainer));
                    // The handler is attached before CreateForm, so change events raised while the
                    // fields are built already reach ParamChanged.
                    formBuilder.ParamChanged += ParamChanged;
                    formBuilder.CreateForm();
                }
            }
            else
            {
                ShowErrorDetails(Resource.String.error_sms_code_string, result.Error);
            }
            // Returns true on every path, errors included, so the result tells the caller nothing
            // about success.
            return true;
        }

        private async void SubmitForm(object a, EventArgs e)
        {
            if (formBuilder == null)
                return;

            // Disabling the button before the await keeps a second tap from submitting twice; the
            // finally block turns it back on for every outcome, including an exception.
            submitButton.Enabled = false;
            ProgressDialog waitDialog = null;
            try
            {
                waitDialog = ProgressDialog.Show(this, GetString(Resource.String.scanner_loading_wait), GetString(Resource.String.wait), true);

                // The submission uses CancellationToken.None and is not added to ctsList, unlike
                // the form load in CreateForm.
                var result = await formBuilder.SubmitForm(System.Threading.CancellationToken.None);
                waitDialog.Dismiss();

                if (result.Error == null)
                {
                    if (result.Succeeded)
                    {
                        var confirmationIntent = new Intent(this, typeof(WithdrawRequestCreated));
                        confirmationIntent.PutExtra("Amount", formBuilder.GetAmount());
                        confirmationIntent.PutExtra("PaymentSystem", paySystem.Name);
                        StartActivityForResult(confirmationIntent, 0);
                    }
                    else
                    {
                        // When submission fails without a call error, only the "InputBus" message
                        // is shown; other entries in ErrorMessages are not displayed here, and the
                        // label is hidden.
                        if (result.ErrorMessages.ContainsKey("InputBus"))
                        {
                            ShowGeneralError(result.ErrorMessages["InputBus"]);
                        }
                        else
                        {
                            HideGeneralError();
                        }
                    }
                }
                else if (result.Error.ErrorType == Core.DL.CallError.ErrorTypes.ApiError && result.Error.Code == 3)
                {
                    // The remaining wait is WithdrawalOpsLimit minus the local time now; a limit
                    // 90 minutes ahead gives a TimeSpan of 1:30:00, which is formatted with the
                    // localized pattern and added to the message.
                    ShowErrorDetails(Resource.String.error_withdrawal_restricted_title, GetString(Resource.String.error_withdrawal_restricted_message) + ' ' + string.Format(GetString(Resource.String.error_withdrawal_restricted_message2), Core.Utils.Utils.TimeSpanToString(PaymentSystemsManager.WithdrawalOpsLimit - DateTime.Now, GetString(Resource.String.error_withdrawal_restricted_time_format))));
                }
                else
                {
                    ShowErrorDetails(Resource.String.error_sms_code_string, result.Error);
                }
                waitDialog = null;
            }
            finally
            {
                submitButton.Enabled = true;
            }
        }

        // Called when form selector content changed
        private void ParamChanged(object o, string a)
        {
            // Validity is checked again on each field change, so the button follows the current
            // state of the form.
            submitButton.Enabled = formBuilder.IsValid;
        }
        #endregion

        #region UIStateSaving
        protected void ShowGeneralError(int errorId)
        {
            // An empty resource string leaves the error label unchanged instead of showing a blank
            // error.
            var str = GetString(errorId);
            if (!string.IsNullOrEmpty(str))
            {
                this.ShowGeneralError(str);
            }
        }

        protected void ShowGeneralError(string error)
        {
            // The label lookup is null-checked, so these helpers do nothing when the layout has no
            // CommonErrorLabel.
            var tv = FindViewById<TextView>(Resource.Id.CommonErrorLabel);
            if (tv != null)
            {
                tv.Text = error;
                tv.Visibility = ViewStates.Visible;
            }
        }

        protected void HideGeneralError()
        {
            var tv = FindViewById<TextView>(Resource.Id.CommonErrorLabel);
            if (tv != null)
            {
                tv.Visibility = ViewStates.Gone;
            }
        }
        #endregion

        #region MenuAndOptions

        // OptionsMenu
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case (Resource.Id.refreshButton):
                    // The reload is posted to the UI thread because CreateForm touches views both
                    // before and after its await.
                    RunOnUiThread(async () => await CreateForm());
                    return true;

                default:
                    return base.OnOptionsItemSelected(item);
            }
        }

        // This method is called when OptionMenu needed
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.RefreshMenu, menu);
            // The item is kept for the drawer handlers below, which call it directly, so the menu
            // must be created before a drawer opens or closes.
            this.refreshMenuItem = menu.FindItem(Resource.Id.refreshButton);
            this.AdjustRefreshMenuItem();
            return base.OnCreateOptionsMenu(menu);
        }

        protected override void OnStop()
        {
            Core.Logging.Log("Activity Leaves stage");
            base.OnStop();
        }

        protected override async void OnResume()
        {
            base.OnResume();
            // The form loads only while none exists, so returning to the screen keeps the
            // filled-in fields; after a failed load, the next resume tries again.
            if (formBuilder == null)
            {
                await CreateForm();
            }
        }

        protected override void OnDrawerOpened(object sender, ActionBarDrawerEventArgs e)
        {
            base.OnDrawerOpened(sender, e);
            // The refresh item is hidden while the sliding menu is open and shown again when it
            // closes.
            refreshMenuItem.SetVisible(false);
        }

        protected override void OnDrawerClosed(object sender, ActionBarDrawerEventArgs e)
        {
            base.OnDrawerClosed(sender, e);
            refreshMenuItem.SetVisible(true);
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // The key must match the one read in OnCreate, or a recreated activity would not find
            // its payment system.
            outState.PutByteArray("SelectedPayForm", Serializer.BinarySerializeObject(paySystem));
        }
        #endregion
    }
}
