/*
 * Turns decoded JSON replies (string-to-object dictionaries) from API calls into the result
 * objects of the business-layer authorization manager: an auth token, account details with
 * currency and document-type lookups, translation availability, translation process status, and
 * the outcome of sending account details. Each Parse*Completed method reads the reply only when
 * the call arrived without an error. It checks each field with CheckAttribute (required) or
 * HasOptionalAttribute (optional) before casting it. On any exception it logs the message and
 * records a parse CallError, so callers receive a result together with an error.
 * ParseAuthTokenDictionary has no catch, so its check failures reach its caller.
 */
using System;
using System.Collections.Generic;
using Core.BL;
using Core.BL.Managers;
using Core.DL;
using System.Globalization;
using fastJSON;
using static Core.DAL.BaseParser;

namespace Core.DAL
{
    public partial class AuthorizationManager
    {
        #region Parsers

        /// <summary>
        /// Both keys are required and checked before use, and any failure propagates to the caller
        /// instead of becoming a CallError.
        /// </summary>
        private Core.BL.Managers.AuthorizationManager.AuthToken ParseAuthTokenDictionary(object data)
        {
            CheckAttribute(data, "used_token_string", typeof(string), "response_root");
            CheckAttribute(data, "expires_unpacked_in_second", typeof(double), "response_root");
            // The expiry is relative to the local clock at parse time: a reply of 3600 gives an
            // expiry one hour after this line runs, so a delay between receiving and parsing the
            // reply shortens the token's real lifetime.
            DateTime expires = DateTime.Now.AddSeconds(Convert.ToDouble((data as Dictionary<string, object>)["expires_unpacked_in_second"]));
            string usedTokenString = Convert.ToString((data as Dictionary<string, object>)["used_token_string"]);
            // The third token argument is always null on this path.
            string usedToken = null;

            return new Core.BL.Managers.AuthorizationManager.AuthToken(usedTokenString, expires, usedToken);
        }

        /// <summary>
        /// Builds AccountDetails from the optional currency and doc-type lookups plus the required
        /// details object, returning null details together with e.Error whenever the call failed or
        /// any check below throws.
        /// </summary>
        private Core.BL.Managers.AuthorizationManager.GetAccountDetailsCompletedEventArgs ParseGetAccountDetailsCompleted(ApiCallCompletedEventArgs e)
        {
            AccountDetails result = null;

            try
            {
                if (e.Error == null)
                {
                    // The invariant culture keeps string-to-number conversion of the id fields
                    // independent of the device's regional number format.
                    CultureInfo culture = System.Globalization.CultureInfo.InvariantCulture;

                    Dictionary<long, String> currencies = new Dictionary<long, String>();
                    Dictionary<long, String> docTypes = new Dictionary<long, String>();

                    // A missing currencies object leaves an empty lookup rather than failing the
                    // call.
                    if (HasOptionalAttribute(e.Reply, "currencies", typeof(Dictionary<string, object>), "get_currencies_and_doc_types_root"))
                    {
                        foreach (KeyValuePair<string, object> pair in (e.Reply["currencies"] as Dictionary<string, object>))
                        {
                            long id;
                            // JSON object keys are always strings, so ids must parse as long:
                            // "978" gives 978, while "EUR" throws and fails the whole parse.
                            if (!long.TryParse(pair.Key, out id))
                                throw new Exception(String.Format("get_currencies_and_doc_types_root_currencies_id_must_be_numeric: {0}", (object)(pair.Key)));
                            // Id 0 is skipped before the value check, so even a non-string value
                            // under "0" is accepted silently; doc types below have no such skip.
                            if (id == 0)
                                continue;

                            if (!(pair.Value is string))
                                throw new Exception(String.Format("get_currencies_and_doc_types_root_currencies_value_must_be_string: {0}", pair.Value));
                            // Decoded keys are already unique strings, so this only trips when
                            // different strings parse to the same number, for example "7" and
                            // "07".
                            if (currencies.ContainsKey(id))
                                throw new Exception(String.Format("get_currencies_and_doc_types_root_currencies_id_already_exists: {0}", pair.Key));

                            currencies.Add(id, Convert.ToString(pair.Value));
                        }
                    }

                    // Doc types follow the currency rules, except that id 0 is kept.
                    if (HasOptionalAttribute(e.Reply, "doc_types", typeof(Dictionary<string, object>), "get_currencies_and_doc_types_root"))
                        foreach (KeyValuePair<string, object> pair in (e.Reply["doc_types"] as Dictionary<string, object>))
                        {
                            long id;
                            if (!long.TryParse(pair.Key, out id))
                                throw new Exception(String.Format("get_currencies_and_doc_types_root_doc_types_id_must_be_numeric: {0}", (object)(pair.Key)));

                            if (!(pair.Value is string))
                                throw new Exception(String.Format("get_currencies_and_doc_types_root_doc_types_value_must_be_string: {0}", pair.Value));
                            if (docTypes.ContainsKey(id))
                                throw new Exception(String.Format("get_currencies_and_doc_types_root_doc_types_id_already_exists: {0}", pair.Key));

                            docTypes.Add(id, Convert.ToString(pair.Value));
                        }

                    // The result is created before the details are read, but a later throw sets it
                    // back to null in the catch, so valid lookups are lost if the details are bad.
                    result = new AccountDetails(currencies, docTypes);

                    object data;

                    // Unlike everything else here, details is mandatory; its absence turns the
                    // whole reply into a parse error.
                    CheckAttribute(e.Reply, "details", typeof(Dictionary<string, object>), "get_account_details_root");
                    data = e.Reply["details"];

                    if (HasOptionalAttribute(data, "login", typeof(string), "get_account_details_root_details"))
                        result.Login = Convert.ToString((data as Dictionary<string, object>)["login"]);
                    if (HasOptionalAttribute(data, "first_name", typeof(string), "get_account_details_root_details"))
                        result.FirstName = Convert.ToString((data as Dictionary<string, object>)["first_name"]);
                    if (HasOptionalAttribute(data, "second_name", typeof(string), "get_account_details_root_details"))
                        result.SecondName = Convert.ToString((data as Dictionary<string, object>)["second_name"]);
                    if (HasOptionalAttribute(data, "last_name", typeof(string), "get_account_details_root_details"))
                        result.LastName = Convert.ToString((data as Dictionary<string, object>)["last_name"]);
                    // This id arrives as a string and is converted with the invariant culture; a
                    // non-numeric string throws a FormatException that the catch below turns into
                    // a parse error.
                    if (HasOptionalAttribute(data, "id_сurrency", typeof(string), "get_account_details_root_details"))
                        result.IdCurrency = Convert.ToInt64((data as Dictionary<string, object>)["id_сurrency"], culture);
                    if (HasOptionalAttribute(data, "email", typeof(string), "get_account_details_root_details"))
                        result.Email = Convert.ToString((data as Dictionary<string, object>)["email"]);
                    // The direct unboxing cast relies on the check having confirmed a boxed long,
                    // because unboxing fails on any other boxed type such as int or double.
                    if (HasOptionalAttribute(data, "id_country", typeof(long), "get_account_details_root_details"))
                        result.IdCountry = (long)(data as Dictionary<string, object>)["id_country"];
                    if (HasOptionalAttribute(data, "city", typeof(string), "get_account_details_root_details"))
                        result.City = Convert.ToString((data as Dictionary<string, object>)["city"]);
                    if (HasOptionalAttribute(data, "adress", typeof(string), "get_account_details_root_details"))
                        result.Adress = Convert.ToString((data as Dictionary<string, object>)["adress"]);
                    if (HasOptionalAttribute(data, "gender", typeof(long), "get_account_details_root_details"))
                        result.Gender = (AccountDetails.GenderEnum)(int)(long)(data as Dictionary<string, object>)["gender"];
                    if (HasOptionalAttribute(data, "subscribed_to_news", typeof(long), "get_account_details_root_details"))
                        result.SubscribedToNews = ((long)(data as Dictionary<string, object>)["subscribed_to_news"] == 1);
                    if (HasOptionalAttribute(data, "id_lang", typeof(string), "get_account_details_root_details"))
                        result.IdLang = Convert.ToInt64((data as Dictionary<string, object>)["id_lang"], culture);
                    if (HasOptionalAttribute(data, "phone_pass", typeof(string), "get_account_details_root_details"))
                        result.PhonePass = Convert.ToString((data as Dictionary<string, object>)["phone_pass"]);
                    if (HasOptionalAttribute(data, "phone", typeof(string), "get_account_details_root_details"))
                        result.Phone = Convert.ToString((data as Dictionary<string, object>)["phone"]);
                    if (HasOptionalAttribute(data, "id_doc_type", typeof(long), "get_account_details_root_details"))
                        result.IdDocType = (long)(data as Dictionary<string, object>)["id_doc_type"];
                    if (HasOptionalAttribute(data, "second_doc_number", typeof(string), "get_account_details_root_details"))
                        result.SecondDocNumber = Convert.ToString((data as Dictionary<string, object>)["second_doc_number"]);
                }
            }
            catch (Exception ex)
            {
                Logging.Error(ex.Message);

                result = null;
                // The error is written back onto the incoming args, so the caller's copy also
                // reports the parse failure.
                e.Error = new CallError(CallError.ErrorTypes.Parse, 2, e.Url, ex.Message);
            }
            return new Core.BL.Managers.AuthorizationManager.GetAccountDetailsCompletedEventArgs(result, e.Error);
        }

        private Core.BL.Managers.AuthorizationManager.CheckTranslationAvailableCompletedEventArgs ParseCheckTranslationAvailableCompleted(ApiCallCompletedEventArgs e)
        {
            // The result is created up front with UNKNOWN and the incoming error, so a failed call
            // is returned unchanged with null fields.
            Core.BL.Managers.AuthorizationManager.CheckTranslationAvailableCompletedEventArgs result = new Core.BL.Managers.AuthorizationManager.CheckTranslationAvailableCompletedEventArgs(null, null, null, Core.BL.Managers.AuthorizationManager.CheckTranslationAvailableCompletedEventArgs.ResponseType.UNKNOWN, e.Error);
            try
            {
                if (e.Error == null)
                {
                    // Fields are checked and assigned one at a time, so a failure partway leaves
                    // earlier fields filled in the returned result alongside the parse error.
                    CheckAttribute(e.Reply, "url", typeof(string), "response_root");
                    result.Url = Convert.ToString(e.Reply["url"]);
                    CheckAttribute(e.Reply, "hash", typeof(string), "response_root");
                    result.Hash = Convert.ToString(e.Reply["hash"]);
                    CheckAttribute(e.Reply, "key", typeof(string), "response_root");
                    result.Key = Convert.ToString(e.Reply["key"]);
                    CheckAttribute(e.Reply, "type", typeof(long), "response_root");
                    // The numeric type goes straight to the enum without a range check.
                    result.Type = (Core.BL.Managers.AuthorizationManager.CheckTranslationAvailableCompletedEventArgs.ResponseType)(long)e.Reply["type"];
                }
            }
            catch (Exception ex)
            {

                Logging.Error(ex.Message);
                // Here the parse error is stored on the result rather than on e, so e.Error stays
                // as it was.
                result.Error = new CallError(CallError.ErrorTypes.Parse, 2, e.Url, ex.Message);
            }
            return result;
        }

        private Core.BL.Managers.AuthorizationManager.CheckTranslationProcessCompletedEventArgs ParseCheckTranslationProcessCompleted(ApiCallCompletedEventArgs e)
        {
            // The default of UNKNOWN is what the caller sees when the call failed or the status is
            // missing or mistyped.
            Core.BL.Managers.AuthorizationManager.CheckTranslationProcessCompletedEventArgs result = new Core.BL.Managers.AuthorizationManager.CheckTranslationProcessCompletedEventArgs(Core.BL.Managers.AuthorizationManager.CheckTranslationProcessCompletedEventArgs.ResponseStatus.UNKNOWN, e.Error);
            try
            {
                if (e.Error == null)
                {
                    CheckAttribute(e.Reply, "status", typeof(long), "response_root");
                    // Any number is accepted as a status; values outside the enum pass through
                    // unchanged.
                    result.Status = (Core.BL.Managers.AuthorizationManager.CheckTranslationProcessCompletedEventArgs.ResponseStatus)(long)e.Reply["status"];
                }
            }
            catch (Exception ex)
            {

                Logging.Error(ex.Message);
                result.Error = new CallError(CallError.ErrorTypes.Parse, 2, e.Url, ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Status and errors are collected separately and combined only at the end, so whatever was
        /// parsed before a failure is still returned.
        /// </summary>
        public Core.BL.Managers.AuthorizationManager.SendAccountDetailsCompletedEventArgs ParseSendAccountDetailsCompleted(ApiCallCompletedEventArgs args)
        {
            // The status stays Unknown when result_code is absent or the call had failed.
            Core.BL.Managers.AuthorizationManager.SendAccountDetailsCompletedEventArgs.StatusEnum status = Core.BL.Managers.AuthorizationManager.SendAccountDetailsCompletedEventArgs.StatusEnum.Unknown;
            Dictionary<string, string> errors = null;

            try
            {
                if (args.Error == null)
                {
                    if (HasOptionalAttribute(args.Reply, "result_code", typeof(long), "response_root"))
                        status = (Core.BL.Managers.AuthorizationManager.SendAccountDetailsCompletedEventArgs.StatusEnum)(int)(long)args.Reply["result_code"];
                    // Errors stay null when data is absent but become an empty dictionary when
                    // data is an empty object, so callers can tell the two apart.
                    if (HasOptionalAttribute(args.Reply, "data", typeof(Dictionary<string, object>), "response_root"))
                    {
                        errors = new Dictionary<string, string>();
                        foreach (KeyValuePair<string, object> pair in (args.Reply["data"] as Dictionary<string, object>))
                        {
                            // Field names map to messages, so an empty name is rejected rather
                            // than stored.
                            if (String.IsNullOrEmpty(pair.Key))
                                throw new Exception(String.Format("send_account_details_root_errors_key_must_be_non_empty: {0}", (object)(pair.Key)));
                            if (!(pair.Value is string))
                                throw new Exception(String.Format("send_account_details_root_errors_value_must_be_string: {0}", pair.Value));
                            // Decoded JSON keys are already unique, so in practice this check does
                            // not trip.
                            if (errors.ContainsKey(pair.Key))
                                throw new Exception(String.Format("send_account_details_root_errors_key_already_exists: {0}", pair.Key));

                            errors.Add(pair.Key, Convert.ToString(pair.Value));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.Error(ex.Message);
                // Errors collected before the throw are not cleared, so the returned args may hold
                // a partial error map together with the parse error.
                args.Error = new CallError(CallError.ErrorTypes.Parse, 2, args.Url, ex.Message);
            }
            return new Core.BL.Managers.AuthorizationManager.SendAccountDetailsCompletedEventArgs(status, errors, args.Error);
        }
        #endregion
    }
}
