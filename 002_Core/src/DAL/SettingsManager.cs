/*
 * Fetches and updates the user's settings through a remote source and turns the server replies
 * into the settings objects of Core.BL.Managers.SettingsManager. One instance, created in the
 * static constructor, holds the UserSettingsSource, and both public async methods go through it:
 * each awaits a call on the source and then hands the reply to a private parser. ParseUserSettings
 * writes the reply into the object returned by CurrentUserSettings and hands back that object, so
 * keys missing from a reply leave earlier values as they were. Exceptions thrown while parsing are
 * caught, logged and recorded on the call's args.Error as a parse error; they are not rethrown.
 */
using Core.BL;
using Core.BL.Managers;
using Core.DL;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Core.DAL
{
    /// <summary>
    /// Класс менеджер для реализации клиентского хранения настроек
    /// </summary>
    public class SettingsManager
    {
        /// <summary>
        /// Экземпляр обращающийся к сервисам
        /// </summary>
        private UserSettingsSource _api;

        /// <summary>
        /// Ссылка на текущий экземпляр
        /// </summary>
        protected static SettingsManager _me;

        /// <summary>
        /// Статический конструктор
        /// </summary>
        static SettingsManager()
        {
            // Runs once, before the first use of the class, so every static call shares this one
            // instance and its single _api source.
            _me = new SettingsManager();
        }

        /// <summary>
        /// Конструктор устанавливающий значения по умолчанию
        /// </summary>
        protected SettingsManager()
        {
            // Each instance builds its own source, but the static methods only ever reach the one
            // belonging to _me.
            _api = new UserSettingsSource();
        }

        /// <summary>
        /// Парсит полученные с сервера настройки в объект
        /// </summary>
        /// <param name="json">Ответ сервера</param>
        /// <returns>Объект хранящий настройки</returns>
        public static Core.BL.Managers.SettingsManager.GeneralSettings ParseUserSettings(Dictionary<string, object> json)
        {
            // Starting from the current settings instead of a new object means this is a merge:
            // any value the reply lacks keeps its earlier value.
            Core.BL.Managers.SettingsManager.GeneralSettings generalSettings = Core.BL.Managers.SettingsManager.CurrentUserSettings;
            // ModifyDate changes only if the key passes the check and its text parses as a long.
            // For example, 42 sets ModifyDate to 42, while text that is not a number leaves it
            // unchanged without throwing.
            if (BaseParser.HasOptionalAttribute(json, "modify_date", typeof (long)) &&
                (long.TryParse(json["modify_date"].ToString(), out var result)))
                generalSettings.ModifyDate = result;
            // Reply keys "1", "2" and "3" fill FavoritesSum1, FavoritesSum2 and FavoritesSum3 in
            // that order. A key that is absent leaves its sum untouched rather than clearing it to
            // null.
            if (BaseParser.HasOptionalAttribute(json, "favorites_sums", typeof (Dictionary<string, object>)))
            {
                Dictionary<string, object> dictionary = json["favorites_sums"] as Dictionary<string, object>;
                if (BaseParser.HasOptionalAttribute(dictionary, "1", typeof (double)))
                    generalSettings.FavoritesSum1 = new double?(Convert.ToDouble(dictionary["1"]));
                if (BaseParser.HasOptionalAttribute(dictionary, "2", typeof (double)))
                    generalSettings.FavoritesSum2 = new double?(Convert.ToDouble(dictionary["2"]));
                if (BaseParser.HasOptionalAttribute(dictionary, "3", typeof (double)))
                    generalSettings.FavoritesSum3 = new double?(Convert.ToDouble(dictionary["3"]));
            }
            // Every entry below, except the two host addresses, is written only when the reply has
            // it and CurrentAppSettings already contains the key. The server therefore cannot add
            // new keys, and keys it sends that the client does not know are ignored.
            if (BaseParser.HasOptionalAttribute(json, "settings", typeof (Dictionary<string, object>)))
            {
                Dictionary<string, object> dictionary = json["settings"] as Dictionary<string, object>;
                // Flag settings are stored as bool, and only the value 1 gives true. For example,
                // use_three_ds = 1 gives true, while 0 or 2 gives false.
                if (BaseParser.HasOptionalAttribute(dictionary, "use_three_ds", typeof (long), "use_three_ds") &&
                    generalSettings.CurrentAppSettings.ContainsKey("use_three_ds"))
                    generalSettings.CurrentAppSettings["use_three_ds"] = ((long) dictionary["use_three_ds"] == 1L);
                if (BaseParser.HasOptionalAttribute(dictionary, "autopayment_notify", typeof (long), "autopayment_notify") &&
                    generalSettings.CurrentAppSettings.ContainsKey("autopayment_notify"))
                    generalSettings.CurrentAppSettings["autopayment_notify"] = ((long) dictionary["autopayment_notify"] == 1L);
                // Needs both the server's 1 and BaseSource.CanUseWebSocket. With use_websocket = 1
                // and CanUseWebSocket false, the stored value is false.
                if (BaseParser.HasOptionalAttribute(dictionary, "use_websocket", typeof (long), "use_websocket") &&
                    generalSettings.CurrentAppSettings.ContainsKey("use_websocket"))
                    generalSettings.CurrentAppSettings["use_websocket"] = ((long) dictionary["use_websocket"] == 1L && BaseSource.CanUseWebSocket);
                if (BaseParser.HasOptionalAttribute(dictionary, "use_page_avatars", typeof (long), "use_page_avatars") &&
                    generalSettings.CurrentAppSettings.ContainsKey("use_page_avatars"))
                    generalSettings.CurrentAppSettings["use_page_avatars"] = ((long) dictionary["use_page_avatars"] == 1L);
                if (BaseParser.HasOptionalAttribute(dictionary, "use_show_currency", typeof (long), "use_show_currency") &&
                    generalSettings.CurrentAppSettings.ContainsKey("use_show_currency"))
                    generalSettings.CurrentAppSettings["use_show_currency"] = ((long) dictionary["use_show_currency"] == 1L);
                if (BaseParser.HasOptionalAttribute(dictionary, "use_magnetic_control", typeof (long), "use_magnetic_control") &&
                    generalSettings.CurrentAppSettings.ContainsKey("use_magnetic_control"))
                    generalSettings.CurrentAppSettings["use_magnetic_control"] = ((long) dictionary["use_magnetic_control"] == 1L);
                if (BaseParser.HasOptionalAttribute(dictionary, "hide_balance", typeof (long), "hide_balance") &&
                    generalSettings.CurrentAppSettings.ContainsKey("hide_balance"))
                    generalSettings.CurrentAppSettings["hide_balance"] = ((long) dictionary["hide_balance"] == 1L);
                // Unlike the flags, this and the other numeric settings are stored as the raw
                // long. So do_not_call = 2 stays 2, and code reading CurrentAppSettings must cast
                // each key to the type written here, bool or long.
                if (BaseParser.HasOptionalAttribute(dictionary, "do_not_call", typeof (long), "do_not_call") &&
                    generalSettings.CurrentAppSettings.ContainsKey("do_not_call"))
                    generalSettings.CurrentAppSettings["do_not_call"] = (long) dictionary["do_not_call"];
                if (BaseParser.HasOptionalAttribute(dictionary, "pm_number", typeof (long), "pm_number") &&
                    generalSettings.CurrentAppSettings.ContainsKey("pm_number"))
                    generalSettings.CurrentAppSettings["pm_number"] = (long) dictionary["pm_number"];
                if (BaseParser.HasOptionalAttribute(dictionary, "advertice_way", typeof (long), "advertice_way") &&
                    generalSettings.CurrentAppSettings.ContainsKey("advertice_way"))
                    generalSettings.CurrentAppSettings["advertice_way"] = (long) dictionary["advertice_way"];
                if (BaseParser.HasOptionalAttribute(dictionary, "policy_privacy", typeof (long), "policy_privacy") &&
                    generalSettings.CurrentAppSettings.ContainsKey("policy_privacy"))
                    generalSettings.CurrentAppSettings["policy_privacy"] = (long) dictionary["policy_privacy"];
                if (BaseParser.HasOptionalAttribute(dictionary, "show_payment_autocorrect", typeof (long), "show_payment_autocorrect") &&
                    generalSettings.CurrentAppSettings.ContainsKey("show_payment_autocorrect"))
                    generalSettings.CurrentAppSettings["show_payment_autocorrect"] = ((long) dictionary["show_payment_autocorrect"] == 1L);
                if (BaseParser.HasOptionalAttribute(dictionary, "sms_notice", typeof (long), "sms_notice") &&
                    generalSettings.CurrentAppSettings.ContainsKey("sms_notice"))
                    generalSettings.CurrentAppSettings["sms_notice"] = ((long) dictionary["sms_notice"] == 1L);
                if (BaseParser.HasOptionalAttribute(dictionary, "subscription_mobi", typeof (long), "subscription_mobi") &&
                    generalSettings.CurrentAppSettings.ContainsKey("subscription_mobi"))
                    generalSettings.CurrentAppSettings["subscription_mobi"] = (long) dictionary["subscription_mobi"];
                if (BaseParser.HasOptionalAttribute(dictionary, "subscription_ios", typeof (long), "subscription_ios") &&
                    generalSettings.CurrentAppSettings.ContainsKey("subscription_ios"))
                    generalSettings.CurrentAppSettings["subscription_ios"] = (long) dictionary["subscription_ios"];
                // Uses the same websocket gate as use_websocket, so a client that cannot use
                // websockets always gets false here.
                if (BaseParser.HasOptionalAttribute(dictionary, "use_websocket_events", typeof (long), "use_websocket_events") &&
                    generalSettings.CurrentAppSettings.ContainsKey("use_websocket_events"))
                    generalSettings.CurrentAppSettings["use_websocket_events"] = ((long) dictionary["use_websocket_events"] == 1L && BaseSource.CanUseWebSocket);
                // Also gated by BaseSource.CanUseWebSocket. A server value of 1 becomes true only
                // when the client can use websockets.
                if (BaseParser.HasOptionalAttribute(dictionary, "use_websocket_balance", typeof (long), "use_websocket_balance") &&
                    generalSettings.CurrentAppSettings.ContainsKey("use_websocket_balance"))
                    generalSettings.CurrentAppSettings["use_websocket_balance"] = ((long) dictionary["use_websocket_balance"] == 1L && BaseSource.CanUseWebSocket);
                if (BaseParser.HasOptionalAttribute(dictionary, "subscription_web", typeof (long), "subscription_web") &&
                    generalSettings.CurrentAppSettings.ContainsKey("subscription_web"))
                    generalSettings.CurrentAppSettings["subscription_web"] = (long) dictionary["subscription_web"];
                if (BaseParser.HasOptionalAttribute(dictionary, "avatar", typeof (long), "avatar") &&
                    generalSettings.CurrentAppSettings.ContainsKey("avatar"))
                    generalSettings.CurrentAppSettings["avatar"] = (long) dictionary["avatar"];
                if (BaseParser.HasOptionalAttribute(dictionary, "subscription_email", typeof (long), "subscription_email") &&
                    generalSettings.CurrentAppSettings.ContainsKey("subscription_email"))
                    generalSettings.CurrentAppSettings["subscription_email"] = (long) dictionary["subscription_email"];
                if (BaseParser.HasOptionalAttribute(dictionary, "subscription_push", typeof (long), "subscription_push") &&
                    generalSettings.CurrentAppSettings.ContainsKey("subscription_push"))
                    generalSettings.CurrentAppSettings["subscription_push"] = (long) dictionary["subscription_push"];
                // The two addresses go into HostMain and HostHelpdesk rather than
                // CurrentAppSettings, so they are not limited to keys the client already knows.
                if (BaseParser.HasOptionalAttribute(dictionary, "address", typeof (string), "address"))
                    generalSettings.HostMain =
                        Convert.ToString(dictionary["address"]);
                if (BaseParser.HasOptionalAttribute(dictionary, "stu_address", typeof (string), "stu_address"))
                    generalSettings.HostHelpdesk = Convert.ToString(dictionary["stu_address"]);
                // Stored as a long number, like the other numeric settings above.
                if (BaseParser.HasOptionalAttribute(dictionary, "default_payment_system", typeof (long), "default_payment_system") &&
                    generalSettings.CurrentAppSettings.ContainsKey("default_payment_system"))
                    generalSettings.CurrentAppSettings["default_payment_system"] = (long) dictionary["default_payment_system"];
            }
            // Hands back the same settings object that was read at the start, now holding the
            // merged values.
            return generalSettings;
        }

        /// <summary>
        /// Парсит полученный ответ сервера об обновлении настроек
        /// </summary>
        /// <param name="args">Аргумент содержащий ответ от сервера</param>
        /// <returns>Объект содержащий результат обновления настроек пользователя</returns>
        private Core.BL.Managers.SettingsManager.UpdateUserSettingEventArgs ParseUpdateResult(
            ApiCallCompletedEventArgs args)
        {
            // Starts pessimistic: status Error, no message, and the call's own error. A failed
            // call with args.Error set is returned in this form unchanged.
            Core.BL.Managers.SettingsManager.UpdateUserSettingEventArgs userSettingEventArgs = new Core.BL.Managers.SettingsManager.UpdateUserSettingEventArgs(Core.BL.Managers.SettingsManager.UpdateUserSettingEventArgs.UpdateStatus.Error, (string) null, args.Error);
            try
            {
                if (args.Error == null)
                {
                    // If this check or the casts below throw, control jumps to the catch. Status
                    // then keeps whatever value it held at that point, which is Error if it was
                    // never assigned.
                    BaseParser.CheckAttribute(args.Reply, "status", typeof (long));
                    // The reply number is narrowed from long to int and then cast to UpdateStatus
                    // without range checking. For example, a status of 1 becomes the enum member
                    // whose value is 1, and an undefined number still yields an enum value.
                    userSettingEventArgs.Status = (Core.BL.Managers.SettingsManager.UpdateUserSettingEventArgs.UpdateStatus) (int) (long) args.Reply["status"];
                    // The message is optional, so a reply without it leaves Message null.
                    if (BaseParser.HasOptionalAttribute(args.Reply, "message", typeof (string)))
                        userSettingEventArgs.Message = Convert.ToString(args.Reply["message"]);
                }
            }
            catch (Exception ex)
            {
                // The parse failure is logged and also recorded on args.Error.
                Logging.Error(ex.Message);
                // The recorded error is a Parse-type CallError with code 2, carrying the request
                // URL and the exception text.
                args.Error = new CallError(CallError.ErrorTypes.Parse, 2L, args.Url, ex.Message);
            }
            return userSettingEventArgs;
        }

        /// <summary>
        /// Парсит полученный ответ сервера о настройках пользователя
        /// </summary>
        /// <param name="args">Аргумент содержащий ответ от сервера</param>
        /// <returns>Объект содержащий настройки пользователя</returns>
        private Core.BL.Managers.SettingsManager.GeneralSettings ParseGeneralSettingsResult(ApiCallCompletedEventArgs args)
        {
            // Null is the result both when the call reported an error and when parsing threw, so
            // callers must check for null before use.
            Core.BL.Managers.SettingsManager.GeneralSettings generalSettings = (Core.BL.Managers.SettingsManager.GeneralSettings)null;
            try
            {
                // Parsing runs only on a successful call, so a failed call never touches the
                // current settings.
                if (args.Error == null)
                    generalSettings = SettingsManager.ParseUserSettings(args.Reply);
            }
            catch (Exception ex)
            {
                Logging.Error(ex.Message);
                // A parse failure is recorded the same way as in ParseUpdateResult: a Parse-type
                // error with code 2 and the request URL.
                args.Error = new CallError(CallError.ErrorTypes.Parse, 2L, args.Url, ex.Message);
            }
            return generalSettings;
        }

        /// <summary>
        /// Обновляет пользовательские настройки асинхронно
        /// </summary>
        /// <param name="token">Токен отмены</param>
        /// <param name="accessToken">Токен полььзователя</param>
        /// <param name="json">Обновляемые параметры</param>
        /// <returns>Объект содержащий результат обновления настроек пользователя</returns>
        public static async Task<Core.BL.Managers.SettingsManager.UpdateUserSettingEventArgs> UpdateUserSettingsTaskAsync(
            CancellationToken token,
            string accessToken,
            string json)
        {
            // Sends the JSON of changed parameters through the shared source and awaits its
            // completion args, then parses the update status on the same shared instance.
            ApiCallCompletedEventArgs args = await SettingsManager._me._api.UpdateUserSettingsTask(token, accessToken, json);
            return SettingsManager._me.ParseUpdateResult(args);
        }

        /// <summary>
        /// Получает с сервера настройки пользователя асинхронно
        /// </summary>
        /// <param name="token">Токен отмены</param>
        /// <param name="md">Дата последнего обновления</param>
        /// <param name="accessToken">Токен полььзователя</param>
        /// <returns>Объект содержащий настройки пользователя</returns>
        public static async Task<Core.BL.Managers.SettingsManager.GeneralSettings> GetUserSettingsTaskAsync(
            CancellationToken token,
            long md,
            string accessToken = null)
        {
            // Requests the settings from the shared source, passing md and the optional access
            // token, which may be null. The returned settings object is null if the call failed or
            // its reply could not be parsed.
            ApiCallCompletedEventArgs args = await SettingsManager._me._api.GetUserSettingsTask(token, md, accessToken);
            return SettingsManager._me.ParseGeneralSettingsResult(args);
        }
    }
}
