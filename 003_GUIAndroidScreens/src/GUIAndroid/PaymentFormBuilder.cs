using System;
using System.Threading.Tasks;
using System.Threading;

using Android.Content;
using Android.Widget;

using Core.BL;
using Core.BL.Managers;

using Android.Content.Res;

namespace GUIAndroid
{
    /// <summary>
    /// Builds a payment form for one payment system and operation (the deposit and withdrawal
    /// forms) and submits it; a quick purchase is not submitted here and gives null.
    /// </summary>
    public class PaymentFormBuilder : CommonFormBuilder
	{
       
        protected CommonPaymentSystem _paymentSystem;
        PaymentSystemsManager.OperationTypeEnum _operation;

        public PaymentFormBuilder(CommonPaymentSystem paymentSystem, string accountCurrency,CommonForm commonForm, PaymentSystemsManager.OperationTypeEnum operation, Context context, LinearLayout root)
            :base(commonForm, accountCurrency, context, root)
        {
            _paymentSystem = paymentSystem;
            _operation = operation;
        }
        public async override Task<PaymentSystemsManager.CommonMakeOperationEventArgs> SubmitForm(CancellationToken token)
        {
            // Errors from an earlier submit are removed first, so only this response's errors stay
            // on the form.
            ClearAllErrors();

            PaymentSystemsManager.CommonMakeOperationEventArgs mo;


            if(_operation != PaymentSystemsManager.OperationTypeEnum.QuickPurchase)
            {
                // The request carries the current language; the result may be null, which is
                // passed on to the caller as is.
                mo = await PaymentSystemsManager.SubmitFormTaskAsync(token, Core.DL.LanguageMapper.CurrentLanguage,
                                                                                                               _commonForm,
                                                                                                                true, _operation);


                if(mo != null && mo.ErrorMessages.Count > 0)
                {
                    // Each error is keyed by field, so it is shown next to the matching field.
                    foreach (var message in mo.ErrorMessages)
                        ShowError(message.Key, message.Value);
                }

                
            }
            else
            {
                // A quick purchase sends no request and gives the caller null.
                mo = null;
            }

            return mo;
        }
    }
}
