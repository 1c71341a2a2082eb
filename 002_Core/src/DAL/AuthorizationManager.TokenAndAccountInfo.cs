/*
 * Turns API replies for token issuance, token renewal and account-info requests into the
 * completed-event-args types of the business-layer authorization manager. Static Task-returning
 * wrappers forward their arguments to instance async methods. The private Parse methods read
 * e.Reply only when e.Error is null. ParseAccountInfo is shared by several of them. Any exception
 * during parsing is logged and stored on e as a Parse CallError, so callers get null data plus an
 * error instead of an exception.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using Core.CoreUtils;
using Core.BL;
using Core.BL.Managers;
using Core.DL;
#endregion

namespace Core.DAL
{
    using Managers = Core.BL.Managers;

    public partial class AuthorizationManager
    {

        /// <summary>
        /// Required keys are checked with BaseParser.CheckAttribute before being read, and optional
        /// keys are read only when HasOptionalAttribute returns true. Nothing here catches
        /// exceptions, so a failed check or conversion propagates to the calling Parse method,
        /// which turns it into a CallError.
        /// </summary>
        private AccountInfo ParseAccountInfo(Dictionary<string, object> reply, string section)
        {
            AccountInfo ai = new AccountInfo();

            BaseParser.CheckAttribute(reply, "Login", typeof(string), section);
            ai.Login = Convert.ToString(reply["Login"]);

            if (BaseParser.HasOptionalAttribute(reply, "upl", typeof(string), section))
            {
                ai.upl = Convert.ToString(reply["upl"]);
            }

            BaseParser.CheckAttribute(reply, "ID", typeof(System.Int64), section);
            ai.Id = (System.Int64)reply["ID"];
            BaseParser.CheckAttribute(reply, "IdType", typeof(Int64), section);
            ai.IdType = (Int64)reply["IdType"];
            BaseParser.CheckAttribute(reply, "MinBetLine", typeof(double), section);
            ai.MinBetLine = Convert.ToDouble(reply["MinBetLine"]);
            BaseParser.CheckAttribute(reply, "MinBetLive", typeof(double), section);
            ai.MinBetLive = Convert.ToDouble(reply["MinBetLive"]);
            BaseParser.CheckAttribute(reply, "BlockStatus", typeof(Int64), section);
            ai.BlockStatus = (Int64)reply["BlockStatus"];
            BaseParser.CheckAttribute(reply, "VipRestrict", typeof(Int64), section);
            ai.VipRestrict = (Int64)reply["VipRestrict"];
            BaseParser.CheckAttribute(reply, "OnePos", typeof(Int64), section);
            ai.OnePos = (Int64)reply["OnePos"];

            // Balance
            BaseParser.CheckAttribute(reply, "Balance", typeof(Dictionary<string, object>), section);
            // The Balance dictionary itself is checked under the caller's section, and only its
            // inner fields are reported under "Balance".
            section = "Balance";
            var balanceSection = reply["Balance"] as Dictionary<string, object>;
            BaseParser.CheckAttribute(balanceSection, "Credit", typeof(double), section);
            ai.Balance.Credit = (double)Convert.ToDouble(balanceSection["Credit"]);
            BaseParser.CheckAttribute(balanceSection, "Available", typeof(double), section);
            ai.Balance.Available = (double)Convert.ToDouble(balanceSection["Available"]);
            BaseParser.CheckAttribute(balanceSection, "CurrentBets", typeof(double), section);
            ai.Balance.CurrentBets = (double)Convert.ToDouble(balanceSection["CurrentBets"]);
            BaseParser.CheckAttribute(balanceSection, "Total", typeof(double), section);
            ai.Balance.Total = Convert.ToDouble(balanceSection["Total"]);
            BaseParser.CheckAttribute(balanceSection, "Currency", typeof(string), section);
            ai.Balance.Currency = (string)Convert.ToString(balanceSection["Currency"]);
            BaseParser.CheckAttribute(balanceSection, "Requested", typeof(double), section);
            ai.Balance.Requested = (double)Convert.ToDouble(balanceSection["Requested"]);
            BaseParser.CheckAttribute(balanceSection, "Bonus", typeof(double), section);
            ai.Balance.Bonus = (double)Convert.ToDouble(balanceSection["Bonus"]);

            // Here the section name changes before the Paypass dictionary is checked, so that
            // check reports under "Paypass" rather than the caller's section.
            section = "Paypass";
            BaseParser.CheckAttribute(reply, "Paypass", typeof(Dictionary<string, object>), section);
            var paypassSection = reply["Paypass"] as Dictionary<string, object>;
            // Status gets no CheckAttribute call. Enum.Parse accepts a case-sensitive member name
            // or a numeric string. An unknown name throws ArgumentException, and an absent key
            // throws KeyNotFoundException.
            ai.Paypass.Status = (Managers.AuthorizationManager.PaypassStatus)Enum.Parse(typeof(Managers.AuthorizationManager.PaypassStatus), Convert.ToString(paypassSection["Status"]));
            if (BaseParser.HasOptionalAttribute(paypassSection, "Message", typeof(string), section))
            {
                ai.Paypass.Message = Convert.ToString(paypassSection["Message"]);
            }
            if (BaseParser.HasOptionalAttribute(paypassSection, "ResetDate", typeof(string), section))
            {
                // ResetDate is declared as a string and is parsed with Int64.Parse before the
                // timestamp conversion. A non-numeric value throws FormatException.
                ai.Paypass.ResetDate = Core.CoreUtils.Utils.ConvertFromUnixTimestamp(Int64.Parse(Convert.ToString(paypassSection["ResetDate"])));
            }

            return ai;
        }


        /// <summary>
        /// The result carries either the token and details or a CallError; callers check the error instead of
        /// catching exceptions.
        /// </summary>
        public static async Task<Managers.AuthorizationManager.GetTokenCompletedEventArgs> GetTokenTaskAsync(CancellationToken token, string sLogin, string sPassword, string sDeviceId, int lastShowAuthFrameCode = 0)
        {
            // lastShowAuthFrameCode defaults to 0 when the caller omits it.
            return await _me.GetTokenAsync(token, sLogin, sPassword, sDeviceId, lastShowAuthFrameCode);
        }

        /// <summary>
        /// The token is parsed first. Details is optional; without it, accountInfo stays null and
        /// the shared static accountInfo is left untouched. User settings are applied for every
        /// error-free reply, whether or not Details is present.
        /// </summary>
        private Managers.AuthorizationManager.GetTokenCompletedEventArgs ParseGetToken(ApiCallCompletedEventArgs e)
        {
            Managers.AuthorizationManager.AuthToken authToken = null;
            AccountInfo accountInfo = null;

            try
            {
                if (e.Error == null)
                {
                    // token and balance
                    authToken = ParseAuthTokenDictionary(e.Reply);

                    // details
                    if (BaseParser.HasOptionalAttribute(e.Reply, "Details", typeof(Dictionary<string, object>), "GetToken"))
                    {
                        var detailsSection = e.Reply["Details"] as Dictionary<string, object>;

                        accountInfo = ParseAccountInfo(detailsSection, "Details");

                        // This updates shared static state before cart init and settings run. If
                        // either of those later throws, the static value stays updated. The
                        // returned args also still carry the token and account info parsed before
                        // the failure, together with the error.
                        Managers.AuthorizationManager.accountInfo = accountInfo;

                        // Cart init reads from the Details sub-dictionary, not from the top-level
                        // reply.
                        ParseCartInit(detailsSection, e);
                    }

                    // general settings
                    var userSettings = SettingsManager.ParseUserSettings(e.Reply);

                    Managers.SettingsManager.UpdateGeneralSettings(userSettings);
                }

            }
            catch (Exception ex)
            {
                Logging.Error(ex.Message);
                // Parsing runs only when e.Error was null, so this never replaces a transport or
                // API error. It records a Parse error with code 2, the request URL and the
                // exception message.
                e.Error = new CallError(CallError.ErrorTypes.Parse, 2, e.Url, ex.Message, null);
            }

            return new Managers.AuthorizationManager.GetTokenCompletedEventArgs(authToken, accountInfo, e.Error);
        }

        public static async Task<Managers.AuthorizationManager.RenewTokenCompletedEventArgs> RenewTokenTaskAsync(CancellationToken token, string sOldToken)
        {
            return await _me.RenewTokenAsync(token, sOldToken);
        }

        public static async Task<Managers.AuthorizationManager.RenewTokenWithInfoCompletedEventArgs> RenewTokenWithInfoTaskAsync(CancellationToken token, string sOldToken, string LangIso3)
        {
            return await _me.RenewTokenWithInfoAsync(token, sOldToken, LangIso3);
        }

        public static async Task<Managers.AuthorizationManager.GetAccountInfoCompletedEventArgs> GetAccountInfoTaskAsync(CancellationToken token, string sOldToken, string LangIso3, bool forced = false)
        {
            return await _me.GetAccountInfoAsync(token, sOldToken, LangIso3, forced);
        }

        /// <summary>
        /// Only the token is read from a renewal reply. No account info, cart or settings are
        /// parsed.
        /// </summary>
        private Managers.AuthorizationManager.RenewTokenCompletedEventArgs ParseRenewToken(ApiCallCompletedEventArgs e)
        {
            Managers.AuthorizationManager.AuthToken authToken = null;

            try
            {
                if (e.Error == null)
                {
                    // new token and balance
                    authToken = ParseAuthTokenDictionary(e.Reply);
                }
            }
            catch (Exception ex)
            {
                Logging.Error(ex.Message);
                e.Error = new CallError(CallError.ErrorTypes.Parse, 2, e.Url, ex.Message, null);
            }

            return new Managers.AuthorizationManager.RenewTokenCompletedEventArgs(authToken, e.Error);
        }

        /// <summary>
        /// Unlike ParseGetToken, the account fields and cart init are read from the top-level
        /// reply, with "Details" used only as the section name. The static accountInfo is not
        /// updated here.
        /// </summary>
        private Managers.AuthorizationManager.RenewTokenWithInfoCompletedEventArgs ParseRenewTokenWithInfo(ApiCallCompletedEventArgs e)
        {
            Managers.AuthorizationManager.AuthToken authToken = null;
            AccountInfo accountInfo = null;

            try
            {
                if (e.Error == null)
                {
                    // new token and balance
                    authToken = ParseAuthTokenDictionary(e.Reply);
                    // A reply that carries a token but lacks any required account field fails the
                    // whole call. The token parsed just before it is still returned alongside the
                    // error.
                    accountInfo = ParseAccountInfo(e.Reply, "Details");
                    ParseCartInit(e.Reply, e);
                }
            }
            catch (Exception ex)
            {
                Logging.Error(ex.Message);
                e.Error = new CallError(CallError.ErrorTypes.Parse, 2, e.Url, ex.Message, null);
            }

            return new Managers.AuthorizationManager.RenewTokenWithInfoCompletedEventArgs(authToken, accountInfo, e.Error);
        }

        /// <summary>
        /// Only account info is parsed. No token, cart or settings work is done, and no shared
        /// state is written.
        /// </summary>
        private Managers.AuthorizationManager.GetAccountInfoCompletedEventArgs ParseGetAccountInfo(ApiCallCompletedEventArgs e)
        {
            AccountInfo accountInfo = null;

            try
            {
                if (e.Error == null)
                {
                    accountInfo = ParseAccountInfo(e.Reply, "Details");
                }
            }
            catch (Exception ex)
            {
                Logging.Error(ex.Message);
                // ParseAccountInfo is the only call that can throw, and it would fail before
                // assigning, so this keeps accountInfo null on every error path.
                accountInfo = null;
                e.Error = new CallError(CallError.ErrorTypes.Parse, 2, e.Url, ex.Message, null);
            }

            // The result holds either non-null account info with a null error, or null account
            // info with the original or parse error.
            return new Managers.AuthorizationManager.GetAccountInfoCompletedEventArgs(accountInfo, e.Error);
        }

    }
}
