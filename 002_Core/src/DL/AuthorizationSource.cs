/*
 * Builds the request URLs and form bodies for the account, token, paypass, video translation and
 * extra menu calls, and hands each one to the GET or POST helper it inherits from BaseSource. Each
 * method joins SERVER_ADDRESS with an endpoint constant, fills any placeholders with
 * string.Format, usually adds a language parameter, and returns the helper's task without awaiting
 * it. The class holds no state of its own. The two document methods read the upl value from
 * AuthorizationManager.accountInfo, so that account info has to be loaded before they are called.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using System;
using Core.BL;
using Core.BL.Managers;

namespace Core.DL
{
    public class AuthorizationSource : BaseSource
    {

        /// <summary>
        /// The session token goes through Uri.EscapeDataString before it is put in the query, so a
        /// null token throws before any request task is created. The same pattern is used by the
        /// other token-based calls below.
        /// </summary>
        public Task<ApiCallCompletedEventArgs> ResetPaypassTask(CancellationToken token, string sToken, string LangIso3)
        {
            string uri = SERVER_ADDRESS + API_METHOD_RESET_PAYPASS + "sToken={0}";

            uri = string.Format(uri, Uri.EscapeDataString(sToken));

            uri += GetLangUrlParam(LangIso3);


            return GetApiRequestTask(uri, token);
        }

        public Task<ApiCallCompletedEventArgs> GetPaypassTask(CancellationToken token, string sToken, string LangIso3)
        {
            string uri = SERVER_ADDRESS + API_METHOD_GET_PAYPASS + "sToken={0}";

            uri = string.Format(uri, Uri.EscapeDataString(sToken));

            uri += GetLangUrlParam(LangIso3);

            return GetApiRequestTask(uri, token);
        }

        public Task<ApiCallCompletedEventArgs> CheckPaypassStatusTask(CancellationToken token, string sToken, string LangIso3)
        {
            string uri = SERVER_ADDRESS + API_METHOD_CHECK_PAYPASS_STATUS + "sToken={0}";

            uri = string.Format(uri, Uri.EscapeDataString(sToken));

            uri += GetLangUrlParam(LangIso3);

            return GetApiRequestTask(uri, token);
        }

        /// <summary>
        /// Only the username is escaped into the URL here. The login and password also travel as
        /// form fields in the POST body, and the language always comes from
        /// LanguageMapper.CurrentLanguage, not from a parameter.
        /// </summary>
        public Task<ApiCallCompletedEventArgs> GetTokenTask(CancellationToken token, string sLogin, string sPassword, string sDeviceId, int lastShowAuthFrameCode = 0)
        {
            string uri = SERVER_ADDRESS + API_METHOD_GET_TOKEN;

            var args = new List<KeyValuePair<string, string>>();

            uri += "&Username={0}&Password={1}";

            uri = string.Format(uri, Uri.EscapeDataString(sLogin), Uri.EscapeDataString(sDeviceId));

            args.Add(new KeyValuePair<string, string>("Username", sLogin));
            args.Add(new KeyValuePair<string, string>("Password", sPassword));

            uri += GetLangUrlParam(LanguageMapper.CurrentLanguage);

            return PostApiRequestTask(uri, args, token);

        }


        /// <summary>
        /// The endpoint constant must hold a {0} placeholder for the escaped token. If the constant
        /// has no placeholder, string.Format leaves the URL unchanged and the token is not sent.
        /// </summary>
        public Task<ApiCallCompletedEventArgs> RenewTokenTask(CancellationToken token, string sToken)
        {
            string uri = SERVER_ADDRESS + API_METHOD_RENEW_TOKEN;

            // No language parameter is added here. RenewTokenWithInfoTaskAsync builds the same URL
            // and then appends the language.
            uri = string.Format(uri, Uri.EscapeDataString(sToken));

            return GetApiRequestTask(uri, token);
        }


        public Task<ApiCallCompletedEventArgs> GetRegistrationFormTask(CancellationToken token)
        {
            string uri = SERVER_ADDRESS + API_METHOD_GET_REGISTRATION_FORM;

            uri += GetLangUrlParam(LanguageMapper.CurrentLanguage, true);

            return GetApiRequestTask(uri, token);
        }


        /// <summary>
        /// The token is formatted into the endpoint constant. The integer code is then cast to
        /// AuthorizationModeEnum to decide which username prefix comes before the card number.
        /// </summary>
        public Task<ApiCallCompletedEventArgs> GetChangePinFormTask(CancellationToken token, int lastShowAuthFrameCode, string cardNumber, string sToken)
        {
            string uri = string.Format(SERVER_ADDRESS + API_METHOD_GET_CHANGE_PIN_FORM, sToken);
            var authorizationMode = (AuthorizationManager.AuthorizationModeEnum)lastShowAuthFrameCode;

            // CARD adds "&username=", and LOGIN adds "&Login=1&username=". For any other code
            // nothing is added, so the card number is appended straight after the formatted
            // endpoint URL.
            if (authorizationMode == AuthorizationManager.AuthorizationModeEnum.CARD)
            {
                uri += "&username=";
            }
            else if(authorizationMode == AuthorizationManager.AuthorizationModeEnum.LOGIN)
            {
                uri += "&Login=" + 1 + "&username=";
            }

            // The card number is appended without escaping.
            uri += cardNumber;//установка номера карты

            uri += GetLangUrlParam(LanguageMapper.CurrentLanguage, true);
            return GetApiRequestTask(uri, token);
        }

        public Task<ApiCallCompletedEventArgs> CheckTranslationAvailable(CancellationToken token, string sToken, long idTranslation, long idEvent, string LangIso3)
        {
            string uri = SERVER_ADDRESS + API_METHOD_CHECK_VIDEO_TRANSLATION_AVAILABILITY + "sToken={0}&idTranslation={1}&idEvent={2}";

            uri = string.Format(uri, Uri.EscapeDataString(sToken), idTranslation, idEvent);

            uri += GetLangUrlParam(LangIso3);

            return GetApiRequestTask(uri, token);
        }

        /// <summary>
        /// The parameter order and the placeholder order differ: watchStatus fills {4} and
        /// idTranslation fills {5}. Keep the Format arguments in step with the query string when
        /// editing either one.
        /// </summary>
        public Task<ApiCallCompletedEventArgs> CheckTranslationProcess(CancellationToken token, string sToken, long idEvent, long idTranslation, long watchStatus, string key, string hash, string LangIso3)
        {
            string uri = SERVER_ADDRESS + API_METHOD_CHECK_VIDEO_TRANSLATION_STATE + "sToken={0}&id_event={1}&key={2}&hash={3}&watch_status={4}&translation_id={5}";

            // Only the token is escaped. The key and hash are inserted as given, and the ids are
            // written with their default numeric formatting.
            uri = string.Format(uri, Uri.EscapeDataString(sToken), idEvent, key, hash, watchStatus, idTranslation);

            uri += GetLangUrlParam(LangIso3);

            return GetApiRequestTask(uri, token);
        }

        public Task<ApiCallCompletedEventArgs> RenewTokenWithInfoTaskAsync(CancellationToken token, string sToken, string langIso3)
        {
            string uri = SERVER_ADDRESS + API_METHOD_RENEW_TOKEN;

            uri = string.Format(uri, Uri.EscapeDataString(sToken));

            uri += GetLangUrlParam(langIso3);

            return GetApiRequestTask(uri, token);
        }

        /// <summary>
        /// When forced is true, "&amp;forced=1" is added before the language parameter. Otherwise
        /// the flag is left out of the query entirely.
        /// </summary>
        public Task<ApiCallCompletedEventArgs> GetAccountInfoTask(CancellationToken token, string sToken, string langIso3, bool forced = false)
        {
            string uri = SERVER_ADDRESS + API_METHOD_GET_ACCOUNT_INFO + "sToken={0}";

            uri = string.Format(uri, Uri.EscapeDataString(sToken));

            if (forced)
                uri += "&forced=1";
            uri += GetLangUrlParam(langIso3);

            return GetApiRequestTask(uri, token);
        }


        public Task<ApiCallCompletedEventArgs> GetAccountDetailsTask(CancellationToken token, string sToken, string langIso3)
        {
            string uri = SERVER_ADDRESS + API_METHOD_GET_ACCOUNT_DETAILS;

            uri = string.Format(uri, Uri.EscapeDataString(sToken));

            uri += GetLangUrlParam(langIso3);

            return GetApiRequestTask(uri, token);
        }


        /// <summary>
        /// This endpoint constant takes two placeholders, {0} for the token and {1} for the escaped
        /// upl value from AuthorizationManager.accountInfo. A null accountInfo or null upl fails
        /// here, before any request is made.
        /// </summary>
        public Task<ApiCallCompletedEventArgs> GetAccountDocsDetailsTask(CancellationToken token, string sToken, string langIso3)
        {
            string uri = SERVER_ADDRESS + API_METHOD_GET_ACCOUNT_DOC_DETAILS;

            uri = string.Format(uri, Uri.EscapeDataString(sToken), Uri.EscapeDataString(AuthorizationManager.accountInfo.upl));

            uri += GetLangUrlParam(langIso3);

            return GetApiRequestTask(uri, token);
        }


        /// <summary>
        /// Sends the profile fields as a form POST, with the current password as confirm_Password.
        /// The server field "Address" is filled from the Adress property. SubscribedToNews is sent
        /// as the literal strings "True" or "False".
        /// </summary>
        public Task<ApiCallCompletedEventArgs> SendAccountDetailsTask(CancellationToken token, string sToken, AccountDetails accountDetails, string psw, string langIso3)
        {
            string uri = SERVER_ADDRESS + API_METHOD_SET_ACCOUNT_DETAILS;

            uri = string.Format(uri, Uri.EscapeDataString(sToken));

            var args = new List<KeyValuePair<string, string>>();

            args.Add(new KeyValuePair<string, string>("Email", accountDetails.Email));
            args.Add(new KeyValuePair<string, string>("IdCountry", accountDetails.IdCountry.ToString()));
            args.Add(new KeyValuePair<string, string>("City", accountDetails.City));
            args.Add(new KeyValuePair<string, string>("Address", accountDetails.Adress));
            args.Add(new KeyValuePair<string, string>("Phone", accountDetails.Phone));
            args.Add(new KeyValuePair<string, string>("phonePass", accountDetails.PhonePass));
            args.Add(new KeyValuePair<string, string>("idDocType", accountDetails.IdDocType.ToString()));
            args.Add(new KeyValuePair<string, string>("DocTitle", accountDetails.SecondDocTitle));
            args.Add(new KeyValuePair<string, string>("newsSubscribe", accountDetails.SubscribedToNews ? "True" : "False"));
            args.Add(new KeyValuePair<string, string>("confirm_Password", psw));

            return PostApiRequestTask(uri, args, token);
        }


        /// <summary>
        /// Each date is split into separate year, month and day fields using plain integer text.
        /// For example, 5 March 1990 is sent as "1990", "3" and "5", with no zero padding. The list
        /// lst is passed to PostApiRequestTask as its fourth argument, together with the form
        /// fields.
        /// </summary>
        public Task<ApiCallCompletedEventArgs> SendAccountDocsDetailsTask(CancellationToken token, string sToken, AccountDocsDetails accountDocsDetails, List<string> lst, string psw, string langIso3)
        {
            string uri = SERVER_ADDRESS + API_METHOD_UPLOAD_ACCOUNT_DOC_DETAILS;

            // Uses the same two-placeholder URL as GetAccountDocsDetailsTask, so accountInfo.upl
            // must be available here as well.
            uri = string.Format(uri, Uri.EscapeDataString(sToken), Uri.EscapeDataString(AuthorizationManager.accountInfo.upl));


            var args = new List<KeyValuePair<string, string>>();

            args.Add(new KeyValuePair<string, string>("passportDateYear", accountDocsDetails.PassportDate.Year.ToString()));
            args.Add(new KeyValuePair<string, string>("passportDateMonth", accountDocsDetails.PassportDate.Month.ToString()));
            args.Add(new KeyValuePair<string, string>("passportDateDay", accountDocsDetails.PassportDate.Day.ToString()));
            args.Add(new KeyValuePair<string, string>("BirthYear", accountDocsDetails.BirthDate.Year.ToString()));
            args.Add(new KeyValuePair<string, string>("BirthMonth", accountDocsDetails.BirthDate.Month.ToString()));
            args.Add(new KeyValuePair<string, string>("BirthDay", accountDocsDetails.BirthDate.Day.ToString()));
            args.Add(new KeyValuePair<string, string>("firstName", accountDocsDetails.FirstName));
            args.Add(new KeyValuePair<string, string>("secondName", accountDocsDetails.SecondName));
            args.Add(new KeyValuePair<string, string>("lastName", accountDocsDetails.LastName));
            args.Add(new KeyValuePair<string, string>("idDocType",accountDocsDetails.IdDocType.ToString()));
            args.Add(new KeyValuePair<string, string>("passportSeries", accountDocsDetails.PassportSeries));
            args.Add(new KeyValuePair<string, string>("passportNumber", accountDocsDetails.PassportNumber));
            args.Add(new KeyValuePair<string, string>("passportIssuedBy", accountDocsDetails.PassportIssued));
            args.Add(new KeyValuePair<string, string>("uid", accountDocsDetails.uid.ToString()));
            args.Add(new KeyValuePair<string, string>("confirm_Password", psw));

            return PostApiRequestTask(uri, args, token, lst);
        }

        /// <summary>
        /// Sends the same profile fields as the other overload, plus a password change. The current
        /// password goes in confirm_Password, and the new password fills both passwordNew and
        /// confirmPasswordNew, so the two confirmation fields always match.
        /// </summary>
        public Task<ApiCallCompletedEventArgs> SendAccountDetailsTask(CancellationToken token, string sToken, string CurrentPassword, string NewPassword, AccountDetails accountDetails, string langIso3)
        {
            string uri = SERVER_ADDRESS + API_METHOD_SET_ACCOUNT_DETAILS;

            uri = string.Format(uri, Uri.EscapeDataString(sToken));

            var args = new List<KeyValuePair<string, string>>();

            args.Add(new KeyValuePair<string, string>("Email", accountDetails.Email));
            args.Add(new KeyValuePair<string, string>("IdCountry", accountDetails.IdCountry.ToString()));
            args.Add(new KeyValuePair<string, string>("City", accountDetails.City));
            args.Add(new KeyValuePair<string, string>("Address", accountDetails.Adress));
            args.Add(new KeyValuePair<string, string>("Phone", accountDetails.Phone));
            args.Add(new KeyValuePair<string, string>("phonePass", accountDetails.PhonePass));
            args.Add(new KeyValuePair<string, string>("idDocType", accountDetails.IdDocType.ToString()));
            args.Add(new KeyValuePair<string, string>("DocTitle", accountDetails.SecondDocTitle));
            args.Add(new KeyValuePair<string, string>("newsSubscribe", accountDetails.SubscribedToNews ? "True" : "False"));
            args.Add(new KeyValuePair<string, string>("confirm_Password", CurrentPassword));
            args.Add(new KeyValuePair<string, string>("passwordNew", NewPassword));
            args.Add(new KeyValuePair<string, string>("confirmPasswordNew", NewPassword));

            return PostApiRequestTask(uri, args, token);
        }

        /// <summary>
        /// The language parameter is requested with the second argument set to true, just as in the
        /// registration form and change-PIN calls.
        /// </summary>
        public Task<ApiCallCompletedEventArgs> GetAdditionalMenuContentTask(CancellationToken token, string langIso3)
        {
            string uri = SERVER_ADDRESS + API_METHOD_GET_ADDITIONAL_MENU_CONTENT;

            uri += GetLangUrlParam(langIso3, true);

            return GetApiRequestTask(uri, token);
        }

        /// <summary>
        /// The param value is appended to the query without escaping, so any reserved characters in
        /// it reach the server exactly as given.
        /// </summary>
        public Task<ApiCallCompletedEventArgs> GetAdditionaMenuPageTask(CancellationToken token, string param, string langIso3)
        {
            string uri = SERVER_ADDRESS + API_METHOD_GET_ADDITIONAL_MENU_PAGE + "param=" + param;

            uri += GetLangUrlParam(langIso3, true);

            return GetApiRequestTask(uri, token);
        }
    }
}
