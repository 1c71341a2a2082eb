/*
 * Shows a dialog that asks for an amount and raises QuickBetModeEnabled with the parsed value when
 * the user confirms. NewInstance stores the title and starting amount in the arguments, and after
 * the fragment is recreated OnCreateDialog reads them back from the saved state instead.
 * OnCreateDialog builds the views and hooks the text and checkbox handlers. OnResume then takes
 * the positive button from the built dialog. SetBtnOkEnable keeps that button enabled only while
 * the withdraw box is unchecked and the text parses to at least MinBetLive.
 */
using System;
using System.Text;
using Android.App;
using Android.OS;
using Android.Support.V4.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Android.Net;
using Android.Text.Method;
using Java.Lang;
using Core;
using Core.BL.Managers;
using Core.DL;
using Core.CoreUtils;
using CoreUtils = Core.CoreUtils;

namespace GUIAndroid.Screens
{
	public class QuickBetDialogFragment : Android.Support.V4.App.DialogFragment
	{
		Button btnOk;
		CheckBox cbWithdraw;
		EditText etMoney;
        TextView tvFrequentlyOperationsTerms;
		TextView tvCurrencySymbol;
		TextView tvMinBet;
		string mTitle;
		double mSum;
		AlertDialog mDialog;
		/// <summary>
		/// Starts with an empty delegate, so raising the event with no subscribers does not throw.
		/// </summary>
		public event EventHandler<double> QuickBetModeEnabled = delegate { };

		public static QuickBetDialogFragment NewInstance(string title, double sum)
		{
			var f = new QuickBetDialogFragment()
			{
				Arguments = new Bundle(),
			};
			f.Arguments.PutString(QuickBetBetInformationFragment.TITLE, title);
			f.Arguments.PutDouble(RegistrationFragment.SUM, sum);
			return f;
		}

		public override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);
			outState.PutString(QuickBetBetInformationFragment.TITLE, mTitle);
			outState.PutDouble(RegistrationFragment.SUM, mSum);
		}

		void SetBtnOkEnable()
		{
			// The handlers can fire before OnResume has fetched the button, so this call does
			// nothing until then.
			if (btnOk == null)
				return;
			var sum = 0d;
			// For example, with MinBetLive at 10, an unchecked box and text "5", the button is
			// disabled, while "10" enables it. A checked box always disables it.
			btnOk.Enabled = !cbWithdraw.Checked
				&& Core.Utils.Utils.CurrencyStringToDouble(etMoney.Text, out sum)
				&& sum >= AuthorizationManager.accountInfo.MinBetLive;
		}

		public override Dialog OnCreateDialog(Bundle savedInstanceState)
		{ 
			View mainView;
	
			// Saved state takes precedence so that values kept through recreation are not replaced
			// by the original arguments.
			if (savedInstanceState != null)
			{
			    mTitle = savedInstanceState.GetString(QuickBetBetInformationFragment.TITLE);
				mSum = savedInstanceState.GetDouble(RegistrationFragment.SUM);
			}
			else
			{
			    mTitle = Arguments.GetString(QuickBetBetInformationFragment.TITLE);
			    mSum = Arguments.GetDouble(RegistrationFragment.SUM);	
			}
			var builder = new AlertDialog.Builder(Activity)
				.SetTitle(mTitle)
				.SetPositiveButton(GetString(Resource.String.bet_accept_buttonOne), new EventHandler<DialogClickEventArgs>(OK))
				.SetNegativeButton(GetString(Resource.String.bet_dismiss_button), new EventHandler<DialogClickEventArgs>(Cancel));

			mainView = Activity.LayoutInflater.Inflate(Resource.Layout.quickBetBetSumView, null);
			tvMinBet = mainView.FindViewById<TextView>(Resource.Id.quick_bet_min_bet);			
            tvFrequentlyOperationsTerms = mainView.FindViewById<TextView>(Resource.Id.quick_bet_info);
			var terms = GetString(Resource.String.frequently_operations_terms1);
			// Inserts the language-specific main URL plus the operations path in place of the
			// macro. The result is rendered as HTML below, and LinkMovementMethod makes its links
			// clickable.
			terms = terms.Replace(Constants.DOMAIN_MACRO,
				(CoreUtils.Utils.GetMainUrlFormatted(Constants.LINK_HOME_PAGE, LanguageMapper.CurrentLanguage)) + Constants.FREQUENTLY_OPERATIONS_URL);
            tvFrequentlyOperationsTerms.MovementMethod = LinkMovementMethod.Instance;
			cbWithdraw = mainView.FindViewById<CheckBox>(Resource.Id.quick_bet_enable_withdrawn_from_account);
			etMoney = mainView.FindViewById<EditText>(Resource.Id.quick_bet_bid);
			tvCurrencySymbol = mainView.FindViewById<TextView>(Resource.Id.quick_bet_currency_symbol);
			string currencySymbol = null;
			// The Try result is ignored, so currencySymbol can stay null here and in the
			// minimum-bet text.
			CoreUtils.Utils.TryGetCurrencySymbolByCode(LanguageMapper.CurrentLanguage, AuthorizationManager.accountInfo.IdType, out currencySymbol);
			tvCurrencySymbol.Text = currencySymbol;
			tvMinBet.Text = string.Format(GetString(Resource.String.in_left_format),
				GetString(Resource.String.summary_minimum_bid),
				AuthorizationManager.accountInfo.MinBetLive, currencySymbol);
			tvFrequentlyOperationsTerms.TextFormatted = Android.Text.Html.FromHtml(terms);
			// A zero or negative amount leaves the field empty.
			if (mSum > 0)
				etMoney.Text = mSum.ToString();
			etMoney.AfterTextChanged += delegate
			{ SetBtnOkEnable();};
			cbWithdraw.CheckedChange += delegate
			{
				SetBtnOkEnable();
			};
			builder.SetView(mainView);
			mDialog = builder.Create();
			return mDialog;
		}

		public override void OnResume()
		{
			base.OnResume();
			// GetButton needs the dialog built in OnCreateDialog. The button is cached, so later
			// resumes reuse it.
			if(btnOk==null)
				btnOk = mDialog.GetButton((int)DialogButtonType.Positive);
			// Starts disabled and then applies the real rule. The rule cannot run earlier because
			// btnOk was null until now.
			btnOk.Enabled = false;
			SetBtnOkEnable();
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		void OK(object sender, DialogClickEventArgs e)
		{
			var sum = 0d;
			// If the text fails to parse, nothing is raised, but the dialog still closes.
			if (Core.Utils.Utils.CurrencyStringToDouble(etMoney.Text, out sum))
				QuickBetModeEnabled(this, sum);
			Dismiss();
		}

		void Cancel(object sender, DialogClickEventArgs e)
		{
			Dismiss();
		}

	}
}
