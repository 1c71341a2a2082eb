/*
 * Builds the HTTP requests for two carts, a live one and a regular one, on top of BaseSource. Each
 * method concatenates BaseUrl, an API method constant and format constants, then fills the
 * placeholders with string.Format, escaping the access token and any string timestamp with
 * Uri.EscapeDataString. It appends optional parts and the language parameter, and returns the task
 * from GetApiRequestTask or PostApiRequestTask, passing the caller's cancellation token through.
 * Symbol lookup and both checkouts send form pairs by POST, and the checkouts add one JSON "data"
 * pair. The class declares no instance fields, and its only write to shared state is IsAvailable
 * in LockAvailable.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;

using Core.DL;
using Core;
using Core.BL;

using System.Net.Http;
using System.Threading.Tasks;
using System.Threading;




using fastJSON;
#endregion


namespace Core.DL
{
	/// <summary>
	/// Every public call here is independent and stateless, so calls may be issued in any order;
	/// ordering between add, list, checkout and status polling is left to the caller.
	/// </summary>
	public class CartSource: BaseSource
	{
        public override void LockAvailable(int RequsetType)
        {
            // The request type argument is not read, so any value marks the whole source
            // unavailable.
            IsAvailable = false;
        }

        /// <summary>
        /// Деллиметр реквизитов
        /// </summary>
        public const string IDS_DELIMITER = ",";

        /// <summary>
        /// На ходу: Произвести быструю ставку
        /// </summary>
        /// <param name="accessToken">токен доступа</param>
        /// <param name="id">идентификатор коэффициента</param>
        /// <param name="pos">позиция</param>
        /// <param name="coeff">значение коэффициента</param>
        /// <param name="linkedValue">значение параметра/высоты исхода</param>
        /// <param name="sum">сумма ставки</param>
        public Task<ApiCallCompletedEventArgs> LiveCartMakeQuickBet(
            CancellationToken token,
            string accessToken,
            long id,
            long pos,
            double coeff,
            double? linkedValue,
            double sum,
            string ts,
            string LangIso3,
            long? CheckoutType = null)
        {
            // string.Format fills placeholders by index, so the argument order below (token, id,
            // pos, coeff, sum, ts) is tied to the placeholder numbers inside the concatenated
            // constants. Reordering either side silently mismatches the query values.
            string url = $"{BaseUrl}{API_METHOD_MAKE_QUICK_BET}{CREDENTIALS_FORMAT_CART}{LANGUAGE_FORMAT_PART}{GZIP_FORMAT_PART}";
            string param = string.Format(url,
                                         Uri.EscapeDataString(accessToken),
                                         id,
                                         pos,
                                         coeff.ToString(DOUBLE_FORMAT),
                                         sum.ToString(DOUBLE_FORMAT),
                                         Uri.EscapeDataString(ts));

            // Optional parts are appended after the main format, so each is formatted on its own;
            // a null value omits the part entirely rather than sending an empty parameter.
            if (linkedValue != null)
                param += String.Format(LINKED_VALUE_PART, linkedValue.Value.ToString(DOUBLE_FORMAT));
            if (CheckoutType != null)
                param += String.Format(CHECKOUT_TYPE_PART, CheckoutType.Value);
            // The language parameter is always appended last, after all optional parts, with false
            // as the second argument, matching every other call in this class.
            param += GetLangUrlParam(LangIso3, false);
            return GetApiRequestTask(param, token);
        }



        public Task<ApiCallCompletedEventArgs> LiveCartAddItem(
            CancellationToken token, 
            string accessToken, 
            long id, 
            long pos,
            double k,
            double? linkedValue,
            string LangIso3)
        {
            // добавить событие в корзину
            string url = $"{BaseUrl}{API_METHOD_ADD_LIVECART_ITEM}{CREDENTIALS_FORMAT}{LANGUAGE_FORMAT_PART}";
            // Same positional rule as the quick bet, but with only four arguments: token, id, pos
            // and the coefficient k formatted with DOUBLE_FORMAT; there is no sum or timestamp
            // here.
            string param = string.Format(url, 
                                         Uri.EscapeDataString(accessToken),
                                         id, 
                                         pos,
                                         k.ToString(DOUBLE_FORMAT));
            if (linkedValue != null)
                param += String.Format(LINKED_VALUE_PART, linkedValue.Value.ToString(DOUBLE_FORMAT));
            param += GetLangUrlParam(LangIso3, false);
            return GetApiRequestTask(param, token);
        }



        public Task<ApiCallCompletedEventArgs> LiveCartClearItems(
                CancellationToken token, 
                string accessToken, 
                string LangIso3)
        {
            // очистка корзины
            string url = $"{BaseUrl}{API_METHOD_CLEAR_LIVECART}{CREDENTIALS_FORMAT2}";
            // Only the token is formatted in, so the constant combined here must carry a single
            // placeholder.
            string param = string.Format(url, Uri.EscapeDataString(accessToken));
            param += GetLangUrlParam(LangIso3, false);
            return GetApiRequestTask(param, token);
        }

        public Task<ApiCallCompletedEventArgs> LiveCartRemoveItem(
            CancellationToken token,
            string accessToken,
            long id,
            string LangIso3)
        {
            // удалить событие из корзины
            string url = $"{BaseUrl}{API_METHOD_REMOVE_LIVECART_ITEM}{CREDENTIALS_FORMAT}{LANGUAGE_FORMAT_PART}";
            // The id is formatted as a plain long, unescaped, after the escaped token.
            string param = string.Format(url, Uri.EscapeDataString(accessToken), id);
            param += GetLangUrlParam(LangIso3, false);
            return GetApiRequestTask(param, token);
        }

        public Task<ApiCallCompletedEventArgs> CartItemSymbols(
            CancellationToken token,
            string accessToken, 
            List<BetCoefficient> Data,
            bool IsLive,
            string LangIso3)
        {
            // IsLive only picks which method constant goes into the URL; the payload built below
            // is identical for both carts.
            var param = $"{BaseUrl}{(IsLive ? API_METHOD_GET_LIVECART_ITEM_SYMBOLS : API_METHOD_GET_CART_ITEM_SYMBOLS)}{CREDENTIALS_FORMAT2}";

            param = string.Format(param, Uri.EscapeDataString(accessToken));

            param += GetLangUrlParam(LangIso3, false);

            // добавим параметры
            List<KeyValuePair<string, string>> payload = new List<KeyValuePair<string, string>>();
            // A null list is not an error: the POST goes out with an empty payload.
            if (Data != null)
            {
                foreach (var item in Data)
                {
                    // подготовка описания события
                    string json;
                    // The coupon key falls back to the parent's Id when IdBet is null. For
                    // example, IdBet null with Parent.Id 42 gives key "Coupons[42]", and IdBet 7
                    // gives "Coupons[7]". A null Parent in that case throws a
                    // NullReferenceException.
                    var ide = item.IdBet;
                    if (ide == null)
                        json = item.Parent.Id.ToString();
                    else
                        json = item.IdBet.Value.ToString();
                    
                    // Each coupon value is a small JSON object serialized by fastJSON, so the
                    // server receives one form field per coupon rather than one combined document.
                    var info = new Dictionary<string, object> {
                         { "Position", item.Position },
                         { "CoefficientValue", item.Value }
                    };

                    // LinkedValue1 is sent under the name "LinkedValue" and LinkedValue2 under
                    // "Param"; each is added only when non-null, so absent keys mean no value.
                    var val = item.LinkedValue1;
                    if (val != null)
                        info.Add("LinkedValue", item.LinkedValue1);
                    val = item.LinkedValue2;
                    if (val != null)
                        info.Add("Param", item.LinkedValue2);
                    // The payload is a list, not a dictionary, so two items resolving to the same
                    // id produce two pairs with the same key, and both are posted.
                    payload.Add(new KeyValuePair<string, string>("Coupons[" + json + "]", fastJSON.JSON.ToJSON(info)));
                }
            }
            return PostApiRequestTask(param, payload, token);
        }

        public Task<ApiCallCompletedEventArgs> LiveCartCheckout(
            CancellationToken token, 
            string accessToken, 
            CommonCartItem[] cartItems,
            CommonBetSystem[] systemItems,
            int clearCart,
            long ts,
            string LangIso3,
            long? CheckoutType = null)
        {
            // подготовка параметров
            var param = BaseUrl + API_METHOD_CHECKOUT_LIVECART + CHECKOUT_CART_FORMAT_PART;
            // ts is a long here, unlike the quick bet's string, so it is formatted directly
            // without escaping; clearCart is sent as its integer text.
            var url = string.Format(param,
                              Uri.EscapeDataString(accessToken),
                              clearCart.ToString(),
                              ts);
            url += GetLangUrlParam(LangIso3, false);

            // postData only ever holds "Coupons"; it is serialized once at the end into the "data"
            // pair.
            var postData = new Dictionary<string, object>();
            var payload = new List<KeyValuePair<string, string>>();
            // CheckoutType goes into the form body here, whereas the quick bet puts it in the URL.
            if (CheckoutType != null)
                payload.Add(new KeyValuePair<string, string>("CheckoutType", CheckoutType.Value.ToString()));


            // данные о купонах
            var couponsData = new Dictionary<string, object>();
            if (cartItems != null)
            {
                foreach (var item in cartItems)
                {
                    var couponInternalData = new Dictionary<string, object> {
                        { "EventId",    item.EventId },
                        { "Position",   item.Position },
                        { "Coefficient", item.CoefficientValue }
                    };
                    if (item.LinkedValue != null)
                        couponInternalData.Add("LinkedValue", item.LinkedValue);
                    
                    // Dictionary.Add throws ArgumentException if two cart items share the same Id,
                    // so duplicate ids abort the checkout before any request is made.
                    couponsData.Add(item.Id.ToString(), couponInternalData);

                    // сумма если мы ставим одинарный
                    if (item.TotalSum > 0)
                    {
                        // Single-bet sums are sent only when systemItems is null; any non-null
                        // array, even an empty one, suppresses them. For example, an item with Id
                        // 3 and TotalSum 10 yields the pair "CastBet[3, Sum]" with 10 formatted by
                        // DOUBLE_FORMAT.
                        if (systemItems == null)
                        {
                            payload.Add(new KeyValuePair<string, string>("CastBet[" + item.Id + ", Sum]", item.TotalSum.ToString(DOUBLE_FORMAT)));
                        }
                    }

                    if (item.IsBonusEnabled)
                    {
                        // The lifted comparison on the nullable Bonus is false for null, so .Value
                        // below is reached only with a value greater than zero.
                        if (item.Bonus > 0)
                        {
                            if (systemItems == null)
                            {
                                payload.Add(new KeyValuePair<string, string>("CastBet[" + item.Id + ", Bonus]", item.Bonus.Value.ToString(DOUBLE_FORMAT)));
                            }     
                        }
                    }
                }
                // Coupons is added only for a non-null cartItems; otherwise "data" carries the
                // serialized empty dictionary.
                postData.Add("Coupons", couponsData);
            }

            // данные о системах
            if (systemItems != null)
            {
                foreach (var item in systemItems)
                {
                    // Systems with zero TotalSum are skipped completely, including their
                    // coefficient. Any non-zero sum, negative included, is sent.
                    if (item.TotalSum != 0)
                    {
                        payload.Add(new KeyValuePair<string, string>("CastBet[" + item.Id + ", Sum]", item.TotalSum.ToString(DOUBLE_FORMAT)));
                        if (item.IsBonusEnabled)
                        {
                            // Here null is checked explicitly before comparing, with the same
                            // effect as the lifted comparison used for single bets.
                            if (item.Bonus != null && item.Bonus > 0.0)
                            {
                                payload.Add(new KeyValuePair<string, string>("CastBet[" + item.Id + ", Bonus]", item.Bonus.Value.ToString(DOUBLE_FORMAT)));
                            }
                        }
                        // The coefficient pair always follows the Sum and optional Bonus pairs of
                        // the same system, keyed by the system's Id.
                        payload.Add(new KeyValuePair<string, string>("CastBet[" + item.Id + ", Coefficient]", item.OverallCoefficientValue.ToString(DOUBLE_FORMAT)));
                    }
                }
            }

            // "data" is always the last pair, after VIP, CheckoutType, single and system pairs,
            // and is sent even when no coupons were added.
            payload.Add(new KeyValuePair<string, string>("data", JSON.ToJSON(postData)));

            return PostApiRequestTask(url, 
                payload,
                token);
        }

        /// <summary>
        /// Mirrors LiveCartCheckout in URL format and payload rules, differing only in the method
        /// constant and the extra VIP pair; changes to one usually need the same change in the
        /// other.
        /// </summary>
        public Task<ApiCallCompletedEventArgs> CartCheckout(
            CancellationToken token,
            string accessToken,
            CommonCartItem[] cartItems,
            CommonBetSystem[] systemItems,
            int vip,
            int clearCart,
            long ts,
            string LangIso3,
            long? CheckoutType = null)
        {
            // подготовка параметров
            var param = BaseUrl + API_METHOD_CHECKOUT_CART + CHECKOUT_CART_FORMAT_PART;
            
            var url = string.Format(param,
                              Uri.EscapeDataString(accessToken),
                              clearCart.ToString(),
                              ts);
            url += GetLangUrlParam(LangIso3, false);

            var postData = new Dictionary<string, object>();
            var payload = new List<KeyValuePair<string, string>>( );

            // VIP is always the first form pair and is sent as its integer text regardless of its
            // value.
            payload.Add(new KeyValuePair<string, string>("VIP", vip.ToString()));

            if (CheckoutType != null)
                payload.Add(new KeyValuePair<string, string>("CheckoutType", CheckoutType.Value.ToString()));

            // данные о купонах
            var couponsData = new Dictionary<string, object>();
            if (cartItems != null)
            {
                foreach (var item in cartItems)
                {
                    var couponInternalData = new Dictionary<string, object>
                    {
                        { "EventId",    item.EventId },
                        { "Position",   item.Position },
                        { "Coefficient", item.CoefficientValue }
                    };
                    if (item.LinkedValue != null)
                        couponInternalData.Add("LinkedValue", item.LinkedValue);

                    // As in the live checkout, a repeated Id throws here before any request is
                    // sent.
                    couponsData.Add(item.Id.ToString(), couponInternalData);

                    // сумма если мы ставим одинарный
                    if (item.TotalSum > 0)
                    {
                        // Singles sums are again sent only with a null systemItems.
                        if (systemItems == null)
                        {
                            payload.Add(new KeyValuePair<string, string>("CastBet[" + item.Id + ", Sum]", item.TotalSum.ToString(DOUBLE_FORMAT)));
                        }
                    }

                    if (item.IsBonusEnabled)
                    {
                        // A null Bonus makes this comparison false, so .Value is safe below.
                        if (item.Bonus > 0)
                        {
                            if (systemItems == null)
                            {
                                payload.Add(new KeyValuePair<string, string>("CastBet[" + item.Id + ", Bonus]", item.Bonus.Value.ToString(DOUBLE_FORMAT)));
                            }
                        }
                    }
                }
                // Without cart items, "data" serializes an empty dictionary.
                postData.Add("Coupons", couponsData);
            }

            // данные о системах
            if (systemItems != null)
            {
                foreach (var item in systemItems)
                {
                    // Zero-sum systems send nothing, including their coefficient.
                    if (item.TotalSum != 0)
                    {
                        payload.Add(new KeyValuePair<string, string>("CastBet[" + item.Id + ", Sum]", item.TotalSum.ToString(DOUBLE_FORMAT)));
                        if (item.IsBonusEnabled)
                        {
                            if (item.Bonus != null && item.Bonus > 0.0)
                            {
                                payload.Add(new KeyValuePair<string, string>("CastBet[" + item.Id + ", Bonus]", item.Bonus.Value.ToString(DOUBLE_FORMAT)));
                            }
                        }

                        // The coefficient is the system's overall value, not any single coupon's.
                        payload.Add(new KeyValuePair<string, string>("CastBet[" + item.Id + ", Coefficient]", item.OverallCoefficientValue.ToString(DOUBLE_FORMAT)));
                    }
                }
            }

            payload.Add(new KeyValuePair<string, string>("data", JSON.ToJSON(postData)));

            return PostApiRequestTask(url,
                payload,
                token);
        }

        //-------------------------------------------------------------------

		public Task<ApiCallCompletedEventArgs> LiveCartListItems(
                        CancellationToken token, 
                        string accessToken, 
                        string LangIso3)
		{
			// список покупок
			String url = $"{BaseUrl}{API_METHOD_LIST_LIVECART}{CREDENTIALS_FORMAT2}";
			// The live cart list takes only the token, formatted into the single placeholder.
			string param = string.Format(url, Uri.EscapeDataString(accessToken));
            param += GetLangUrlParam(LangIso3, false);
			return GetApiRequestTask (param, token);
		}

        public Task<ApiCallCompletedEventArgs> CartAddItem(
            CancellationToken token,
            string accessToken, 
            long id, 
            long pos,
            double? linkedValue,
            string LangIso3)
        {
            // Unlike LiveCartAddItem, no coefficient is passed: the format receives only the
            // token, id and pos.
            string url = $"{BaseUrl}{API_METHOD_ADD_CART_ITEM}{CREDENTIALS_FORMAT}";
            string param = string.Format(
                url,
                Uri.EscapeDataString(accessToken),
                id,
                pos);
            // The linked value uses the same format as the live calls.
            if (linkedValue != null)
                param += String.Format(LINKED_VALUE_PART, linkedValue.Value.ToString(DOUBLE_FORMAT));
            // The language parameter is appended after the optional linked value, as in the live
            // calls.
            param += GetLangUrlParam(LangIso3, false);
            return GetApiRequestTask(param, token);
        }

        public Task<ApiCallCompletedEventArgs> CartClearItems(
            CancellationToken token,
            string accessToken,
            string LangIso3)
        {
            // очистка корзины
            string url = $"{BaseUrl}{API_METHOD_CLEAR_CART}{CREDENTIALS_FORMAT2}";
            // Same single-placeholder shape as the other token-only calls.
            string param = string.Format(
                            url,
                            Uri.EscapeDataString(accessToken));
            param += GetLangUrlParam(LangIso3, false);
            return GetApiRequestTask(param, token);
        }

        public Task<ApiCallCompletedEventArgs> CartRemoveItem(
            CancellationToken token,
            string accessToken,
            long id,
            string LangIso3)
        {
            // удалить событие из корзины
            string url = $"{BaseUrl}{API_METHOD_REMOVE_CART_ITEM}{CREDENTIALS_FORMAT}";
            // The id is passed unescaped as a long after the token.
            string param = string.Format(
                url,
                Uri.EscapeDataString(accessToken),
                id);
            param += GetLangUrlParam(LangIso3, false);
            return GetApiRequestTask(param, token);
        }

        public Task<ApiCallCompletedEventArgs> CartListItems(
            CancellationToken token,
            string accessToken,
            string LangIso3)
        {
            // список покупок
            string url = $"{BaseUrl}{API_METHOD_LIST_CART_ITEMS}{CREDENTIALS_FORMAT2}";
            // Lists the regular cart; the live cart has its own call with a different method
            // constant.
            string param = string.Format(
                            url,
                            Uri.EscapeDataString(accessToken));
            param += GetLangUrlParam(LangIso3, false);
            return GetApiRequestTask(param, token);
        }

        public Task<ApiCallCompletedEventArgs> CartCheckList(
            CancellationToken token,
            string accessToken,
            string LangIso3)
        {
            // проверка на дубли
            string url = $"{BaseUrl}{API_METHOD_CHECKLIST_CART}{CREDENTIALS_FORMAT2}";
            // Token-only GET; the response is returned unparsed inside the task result.
            string param = string.Format(
                url,
                Uri.EscapeDataString(accessToken));
            param += GetLangUrlParam(LangIso3, false);
            return GetApiRequestTask(param, token);
        }

        public Task<ApiCallCompletedEventArgs> GetCheckoutStatus(
            CancellationToken token,
            string accessToken,
            bool isLiveCheckout,
            long[] idReq,
            string LangIso3)
        {
            // проверка статуса запроса
            string urlPart = isLiveCheckout ? API_METHOD_GET_LIVE_CHECKOUT_STATUS : API_METHOD_GET_OFFLINE_CHECKOUT_STATUS;
            string url = $"{BaseUrl}{urlPart}{GET_CHECKOUT_STATUS_FORMAT}";
            // The request ids are joined with IDS_DELIMITER into one argument; for example, [5, 7]
            // becomes "5,7". An empty array gives an empty string, and a null array makes
            // string.Join throw ArgumentNullException before any request is built.
            string param = string.Format(
                url,
                Uri.EscapeDataString(accessToken),
                string.Join(IDS_DELIMITER, idReq));
            param += GetLangUrlParam(LangIso3, false);
            return GetApiRequestTask(param, token);
        }
    }
}
