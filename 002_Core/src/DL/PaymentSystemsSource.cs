/*
 * Builds payment requests on BaseUrl. The deposit and withdraw list calls both route through
 * GetAvailablePaymentSystemsTask, which picks the endpoint by operation type. Form retrieval,
 * captcha refresh and form submission each build their own URL. Every call adds the language
 * parameter, none adds the TEST suffix, and only SubmitCommonForm posts a body.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Core.BL.Managers;

namespace Core.DL
{
	public class PaymentSystemsSource : BaseSource
	{
		public Task<ApiCallCompletedEventArgs> GetAvailableDepositSystemsTask(CancellationToken token, string langIso3, string accessToken)
		{
			return GetAvailablePaymentSystemsTask(token, langIso3, PaymentSystemsManager.OperationTypeEnum.Deposit, accessToken);
		}

		public Task<ApiCallCompletedEventArgs> GetAvailableWithdrawSystemsTask(CancellationToken token, string langIso3, string accessToken)
		{
			return GetAvailablePaymentSystemsTask(token, langIso3, PaymentSystemsManager.OperationTypeEnum.Withdraw, accessToken);
		}

		protected Task<ApiCallCompletedEventArgs> GetAvailablePaymentSystemsTask(CancellationToken token, string langIso3, PaymentSystemsManager.OperationTypeEnum operation, string accessToken)
		{
			// Any operation value other than Deposit selects the withdraw endpoint.
			var url = BaseUrl + (operation == PaymentSystemsManager.OperationTypeEnum.Deposit ? API_METHOD_GET_AVAILABLE_DEPOSIT_SYSTEMS : API_METHOD_GET_AVAILABLE_WITHDRAW_SYSTEMS);
			url += string.Format("?auth={0}", System.Uri.EscapeDataString(accessToken));
			url += GetLangUrlParam(langIso3);
			return GetApiRequestTask(url, token);
		}

		public Task<ApiCallCompletedEventArgs> GetPaymentFormTaskAsync(CancellationToken token, string langIso3, string paymentSystemId, PaymentSystemsManager.OperationTypeEnum operation, string accessToken)
		{
            // Both the token and the payment system id go through EscapeDataString, so reserved
            // characters in either stay inside their own query value.
            string url = BaseUrl + (operation == PaymentSystemsManager.OperationTypeEnum.Deposit ? API_METHOD_GET_DEPOSIT_PAYMENT_FORM : API_METHOD_GET_WITHDRAW_PAYMENT_FORM) + "?auth={0}&psp={1}";
			url = string.Format(url, System.Uri.EscapeDataString(accessToken), System.Uri.EscapeDataString(paymentSystemId));
			url += GetLangUrlParam(langIso3);
			return GetApiRequestTask(url, token);
		}
		public Task<ApiCallCompletedEventArgs> RefreshCaptchaTaskAsync(CancellationToken token, string langIso3)
		{
			var url = BaseUrl + API_METHOD_REFRESH_CAPTURE;
			url += GetLangUrlParam(langIso3);
			return GetApiRequestTask(url, token);
		}

		public Task<ApiCallCompletedEventArgs> SubmitCommonForm(CancellationToken token, string langIso3, BL.CommonForm form, string accessToken)
		{
			var url = BaseUrl + form.SubmitUrl;
			// Without a token, the language parameter is built with its second argument set to
			// true and no auth parameter is added. With a token, auth is appended after the
			// language parameter.
			if (string.IsNullOrEmpty(accessToken))
				url += GetLangUrlParam(langIso3, true);
			else
			{
				url += GetLangUrlParam(langIso3);
				url = string.Format(url + "&auth={0}", System.Uri.EscapeDataString(accessToken));
			}
			var list = form.Values.ToList();
			var values = new List<KeyValuePair<string, string>>();
			foreach (var item in list)
			{
				// With a prefix, each key is wrapped in bracket notation: Prefix "deposit" and key
				// "amount" give the field name "deposit[amount]". Without a prefix, the key is
				// sent as is.
				values.Add(new KeyValuePair<string, string>(
						string.IsNullOrEmpty(form.Prefix)
							? item.Key
							: string.Format("{0}[{1}]", form.Prefix, item.Key),
							item.Value));
			}
			return PostApiRequestTask(url, values, token);
		}
	}
}
