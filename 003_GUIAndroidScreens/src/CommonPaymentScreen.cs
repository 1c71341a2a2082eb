/*
 * Base activity for payment screens, holding the shared view fields, payment system, error mapping
 * and currency symbol; none of the views or the error mapping are assigned here. OnCreate looks up
 * the symbol for the account's currency type. AdjustGeneralInfo then writes the currency,
 * available balance and commission into whichever of those views exist. HighlightErrors shows or
 * hides the per-field error views. The payment system is saved with the instance state, and any
 * result from a started activity closes the screen.
 */
using System.Collections.Generic;

using Android.OS;
using Android.Widget;
using Android.Util;
using Android.Content;
using Android.Views;

using Core.BL;
using Core.BL.Managers;
using Core.CoreUtils;
using Android.Text;
using Java.Lang;
using Core.DL;
using Core.Utils;
using Serializer = Core.Serializer;
using Utils = Core.CoreUtils.Utils;
using Android.Support.V7.Widget;
using Android.Graphics;
using Core;

namespace GUIAndroid.Screens
{
	public class CommonPaymentScreen : AuthorizationRequiredActivity
	{
		protected TextView tvAvailableBalance;
		protected TextView tvSumCurrency;
		protected TextView tvGeneralError;
		protected TextView tvAmountError;
		protected TextView tvCommission;
		protected TextView tvMinimum;
		protected ImageView ivLogo;
        protected int logoRes;
        protected Button btnMakeOperation;

		protected CommonPaymentSystem paymentSystem;
		protected Dictionary<string, TextView> errorsMapping;
		protected string currencySymbol;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			// currencySymbol is null when no symbol is found for the account's currency type.
			Utils.TryGetCurrencySymbolByCode(LanguageMapper.CurrentLanguage, AuthorizationManager.accountInfo.IdType, out this.currencySymbol);
		}

		/// <summary>
		/// Each mapped view shows the message for its key or is hidden when there is none; keys in
		/// errors that have no mapped view are ignored, and a null dictionary on either side
		/// changes nothing.
		/// </summary>
		protected void HighlightErrors(Dictionary<string, string> errors)
		{
			if (errors != null && this.errorsMapping != null)
			foreach (var error in this.errorsMapping)
			{
				if (errors.ContainsKey(error.Key))
				{
					error.Value.Text = errors[error.Key];
					error.Value.Visibility = ViewStates.Visible;
				}
				else
					error.Value.Visibility = ViewStates.Gone;
			}
		}

		protected override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);
			// Binary-serialized and stored under the key "paymentSystem".
			outState.PutByteArray("paymentSystem", Serializer.BinarySerializeObject(this.paymentSystem));
		}

		protected string ReplacePhoneChars(string phone)
		{
			// Strips formatting characters, e.g. "+7 (123) 456-78 90" becomes "71234567890".
			return phone.Replace("(", "").Replace(")", "").Replace("-", "").Replace("+", "").Replace(" ", "");
		}

		protected override void OnActivityResult(int requestCode, Android.App.Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);
			// The screen closes on any returned result, whatever the request or result code.
			this.Finish();
		}

		protected ISpanned FormatComission()
		{
			// Puts the localized label before the commission value, which is shown in a green font
			// tag.
			return Html.FromHtml(string.Format("{0}: <font color=#00FF66>{1}</font>", GetString(Resource.String.balanceCommissionAtr), this.paymentSystem.Commission));
		}

		protected void AdjustGeneralInfo()
		{
			if (this.tvSumCurrency != null)
				this.tvSumCurrency.Text = this.currencySymbol;
			if (this.tvAvailableBalance != null)
				this.tvAvailableBalance.Text = AuthorizationManager.accountInfo.Balance.Available.ToString() + " " + this.currencySymbol;
			if (this.tvCommission != null)
			{
				// Without a commission value the view is hidden instead of cleared.
				if (this.paymentSystem.Commission.HasValue)
					this.tvCommission.TextFormatted = FormatComission();
				else this.tvCommission.Visibility = ViewStates.Gone;
			}
		}


	}
}
