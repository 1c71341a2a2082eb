/*
 * Shows the outcome of a withdrawal request: the requested amount with its currency symbol and the
 * transaction status. On first launch the values come from the starting Intent; when the activity
 * is recreated they come from the saved Bundle, which OnSaveInstanceState fills under the same
 * keys. The OK button returns Result.Ok to the caller and closes the screen.
 */
using System;
using Android.App;
using Android.OS;
using Core.BL.Managers;
using Core.CoreUtils;
using Core.DL;
using Android.Widget;
using Core;
using Core.BL;
using static Core.CoreUtils.Utils;
using Android.Views;
using Android.Support.V7.Widget;

namespace GUIAndroid.Screens
{
    /// <summary>
    /// Keyboard, orientation and screen-size changes are declared as handled here, so they do not
    /// recreate the activity and do not go through the saved-state path.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation)]
    public class WithdrawRequestCreated : AuthorizationRequiredActivity
    {
        Button btnOk;
        double withdrawAmount;
        string status;
        string statusMessage;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.WithdrawRequestCreated);

            SetSlidingMenuView(Resource.Layout.SlidingMenu);
            CreateSlidingMenu(Resource.String.WidthdrawRequestCreated_Heading);

            if (bundle != null)
            {
                Core.Logging.Log("WithdrawRequestCreated OnCreate savedInstanceState != null");
                // The status is restored from the Status key, while a fresh start reads it from
                // TransactionStatus at 217.
                status = bundle.GetString(Core.Data.Constants.Status);
                statusMessage = bundle.GetString(Core.Data.Constants.StatusMessage);
                withdrawAmount = bundle.GetDouble(Core.Data.Constants.WithdrawAmount);
            }
            else
            {
                // If the extra is missing, the amount is 0 and is shown as "0".
                withdrawAmount = Intent.GetDoubleExtra(Core.Data.Constants.WithdrawAmount, 0);

                status = Intent.GetStringExtra(Core.Data.Constants.TransactionStatus);
                statusMessage = Intent.GetStringExtra(Core.Data.Constants.StatusMessage);

                // The default message applies only on a fresh start; on recreation the saved value
                // is kept as it is.
                if (string.IsNullOrEmpty(statusMessage))
                    statusMessage = GetString(Resource.String.ussd_pay_succed_notification);
            }

            btnOk = FindViewById<Button>(Resource.Id.btn_end);

            btnOk.Click += (a, e) =>
            {
                SetResult(Result.Ok);
                Finish();
            };

            string currencySymbol;

            Utils.TryGetCurrencySymbolByCode(LanguageMapper.CurrentLanguage, AuthorizationManager.accountInfo.IdType, out currencySymbol);

            // The amount uses default double formatting, so 150.5 shows as "prefix 150.5 symbol".
            FindViewById<TextView>(Resource.Id.txtMessage).Text = string.Format("{0} {1} {2}", GetString(Resource.String.withdraw_schedule_message_prefix), withdrawAmount, currencySymbol);
            FindViewById<TextView>(Resource.Id.txt_act_transaction_information_result).Text = status;
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            Core.Logging.Log("WithdrawRequestCreated OnSaveInstanceState");

            // These keys must match the ones read back at 209-211.
            outState.PutDouble(Core.Data.Constants.WithdrawAmount, withdrawAmount);
            outState.PutString(Core.Data.Constants.Status, status);
            outState.PutString(Core.Data.Constants.StatusMessage, statusMessage);

            base.OnSaveInstanceState(outState);
        }

        protected override void OnResume()
        {
            base.OnResume();
            SetAnalyticsScreen("/Payment/Withdraw/WithdrawSuccess");
        }
    }
}
