/*
 * Turns raw API replies for paypass reset, retrieval and status checks, and for the additional
 * menu and its pages, into typed completion arguments from BL.Managers.AuthorizationManager. Each
 * public static task method reaches the request object through the shared instance _me and awaits
 * the matching AuthorizationSource call. A reply that is unsuccessful, carries an error or was
 * cancelled is turned into a thrown exception; otherwise the reply goes to a private parse method.
 * Parse methods read the reply attributes through BaseParser and store any parse failure in
 * args.Error instead of rethrowing. As a result, callers get a result object with a CallError
 * rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Core.DL;

namespace Core.DAL
{
    /// <summary>
    /// Менеджер авторизации
    /// </summary>
    public partial class AuthorizationManager
    {
        /// <summary>
        /// Объект для осуществления запросов к API
        /// </summary>
        readonly AuthorizationSource _source;

        /// <summary>
        /// Конструктор класса
        /// </summary>
        protected AuthorizationManager()
        {
            // Every static task method reaches this source through _me, so all requests share one
            // AuthorizationSource.
            _source=new AuthorizationSource();
        }

        /// <summary>
        /// Static field initialised with the type, so the constructor has run before any static
        /// task method can use _me.
        /// </summary>
        protected static AuthorizationManager _me = new AuthorizationManager();

        #region Asynchronous tasks for versions >= 4.5

        /// <summary>
        /// Выполняет создание или обновление пароля
        /// </summary>
        /// <param name="token">Токен отмены операции</param>
        /// <param name="authToken">Токен для авторизации запроса</param>
        /// <param name="langIso3">ISO3-код языка интерфейса</param>
        public static async Task<BL.Managers.AuthorizationManager.ResetPaypassCompletedEventArgs> ResetPaypassTaskAsync(System.Threading.CancellationToken token,string authToken, string langIso3)
        {
            try
            {
                var reply = await _me._source.ResetPaypassTask(token,authToken, langIso3);
                // Any one of the three conditions rejects the reply. The reply's own exception
                // becomes the inner exception only when Error is set. Since a non-null Error
                // always throws here, the parse method called next always sees args.Error as null.
                if (!reply.Success || reply.Error != null || reply.IsCanceled)
                    throw new Exception("Error while executing task", (reply.Error == null) ? null : reply.Error.Exception);
                return _me.ParseResetPaypassReply(reply);
            }
            catch (Exception e)
            {
                // This catch also receives any exception from the awaited call itself, not only
                // the throw above. Every such failure is reported with the Parse error type, an
                // empty URL and the exception message, together with status unknown and a null
                // debug string.
                return new BL.Managers.AuthorizationManager.ResetPaypassCompletedEventArgs(BL.Managers.AuthorizationManager.PaypassStatus.unknown, null, new CallError(CallError.ErrorTypes.Parse, _me.GetHashCode(), "", e.Message, null, null));
            }
        }

        /// <summary>
        /// Выполняет Запрос PayPass
        /// </summary>
        /// <param name="token">Токен состояния запроса</param>
        /// <param name="authToken">Токен для авторизации запроса</param>
        /// <param name="langIso3">ISO3-код языка интерфейса</param>
        public static async Task<BL.Managers.AuthorizationManager.GetPaypassCompletedEventArgs> GetPaypassTaskAsync(System.Threading.CancellationToken token,string authToken, string langIso3)
        {
            try
            {
                var reply = await _me._source.GetPaypassTask(token,authToken, langIso3);
                if (!reply.Success || reply.Error != null || reply.IsCanceled)
                    throw new Exception("Error while executing task", (reply.Error == null) ? null : reply.Error.Exception);
                return _me.ParseGetPaypassReply(reply);
            }
            catch (Exception e)
            {
                // Same fallback as the reset call: unknown status, null debug text and a
                // Parse-type error.
                return new BL.Managers.AuthorizationManager.GetPaypassCompletedEventArgs(BL.Managers.AuthorizationManager.PaypassStatus.unknown, null, new CallError(CallError.ErrorTypes.Parse, _me.GetHashCode(), "", e.Message, null, null));
            }
        }

        /// <summary>
        /// Выполняет Запрос статуса PayPass
        /// </summary>
        /// <param name="token">Токен состояния запроса</param>
        /// <param name="authToken">Токен для авторизации запроса</param>
        /// <param name="langIso3">ISO3-код языка интерфейса</param>
        public static async Task<BL.Managers.AuthorizationManager.CheckPaypassStatusCompletedEventArgs> CheckPaypassStatusTaskAsync(System.Threading.CancellationToken token,string authToken, string langIso3)
        {
            try
            {
                var reply = await _me._source.CheckPaypassStatusTask(token,authToken, langIso3);
                if (!reply.Success || reply.Error != null || reply.IsCanceled)
                    throw new Exception("Error while executing task", (reply.Error == null) ? null : reply.Error.Exception);
                return _me.ParseCheckPaypassStatusReply(reply);
            }
            catch (Exception e)
            {
                // On failure the expiry date is DateTime.MinValue, the same default the parse
                // method starts from.
                return new BL.Managers.AuthorizationManager.CheckPaypassStatusCompletedEventArgs(BL.Managers.AuthorizationManager.PaypassStatus.unknown, DateTime.MinValue, new CallError(CallError.ErrorTypes.Parse, _me.GetHashCode(), "", e.Message, null, null));
            }
        }


        /// <summary>
        /// Выполняет Запрос на получение содержания дополнительного меню
        /// </summary>
        /// <param name="token">Токен состояния запроса</param>
        /// <param name="langIso3">ISO3-код языка интерфейса</param>
        public static async Task<BL.Managers.AuthorizationManager.GetAdditionalMenuContentCompletedEventArgs> GetAdditionalMenuContentTaskAsync(System.Threading.CancellationToken token,string langIso3)
        {
            try
            {
                var reply=await _me._source.GetAdditionalMenuContentTask(token,langIso3);
                if(!reply.Success||reply.Error!=null||reply.IsCanceled)
                    throw new Exception("Error while executing task", (reply.Error == null) ? null : reply.Error.Exception);
                return _me.ParseAdditionalMenuContentReply(reply);
            }
            catch (Exception e)
            {
                // On failure the menu comes back as an empty list rather than null, so callers can
                // enumerate it without a null check.
                return new BL.Managers.AuthorizationManager.GetAdditionalMenuContentCompletedEventArgs(new List<BL.Managers.AuthorizationManager.GetAdditionalMenuContentCompletedEventArgs.AdditionalMenuItem>(), new CallError(CallError.ErrorTypes.Parse, _me.GetHashCode(), "", e.Message, null, null));
            }
        }

        /// <summary>
        /// Выполняет запрос на получение содержания страницы дополнительного меню
        /// </summary>
        /// <param name="token">Токен запроса</param>
        /// <param name="param">Параметр</param>
        /// <param name="langIso3">ISO3-код языка интерфейса</param>
        public static async Task<BL.Managers.AuthorizationManager.GetAdditionalMenuPageCompletedEventArgs> GetAdditionaMenuPageTaskAsync(System.Threading.CancellationToken token,string param,string langIso3)
        {
            try
            {
                // The param string goes to the source unchanged. Here only the interface language
                // is added beside it.
                var reply = await _me._source.GetAdditionaMenuPageTask(token,param, langIso3);
                if (!reply.Success || reply.Error != null || reply.IsCanceled)
                    throw new Exception("Error while executing task", (reply.Error == null) ? null : reply.Error.Exception);
                return _me.ParseAdditionalMenuPageReply(reply);
            }
            catch (Exception e)
            {
                // On failure the type is an empty string and param is null. A successful parse
                // with a missing type would instead leave type null.
                return new BL.Managers.AuthorizationManager.GetAdditionalMenuPageCompletedEventArgs("",null, new CallError(CallError.ErrorTypes.Parse, _me.GetHashCode(), "", e.Message, null, null));
            }
        }


        #endregion

        #region Parsing methods

        /// <summary>
        /// Выполняет парсинг данных аргументов события для запроса ResetPaypass
        /// </summary>
        /// <param name="args">Аргументы события</param>
        /// <returns>Аргументы события с результатом</returns>
        private BL.Managers.AuthorizationManager.ResetPaypassCompletedEventArgs ParseResetPaypassReply(ApiCallCompletedEventArgs args)
        {
            // Defaults returned for any field that is not reached before a failure.
            var status = BL.Managers.AuthorizationManager.PaypassStatus.unknown;
            string debug = string.Empty;
            try
            {
                if (args.Error == null)
                {
                    // If CheckAttribute throws, control jumps to the catch below with status and
                    // debug still holding their defaults.
                    BaseParser.CheckAttribute(args.Reply, "redirectStatus", typeof (long), "ResetPaypassReply");
                    // The value is checked as a long and then parsed from its string form. For
                    // example, a redirectStatus of 2 becomes the PaypassStatus member whose value
                    // is 2. The TryParse result is not inspected.
                    Enum.TryParse(Convert.ToString(args.Reply["redirectStatus"]),out status);
                    BaseParser.CheckAttribute(args.Reply, "debug", typeof (string), "ResetPaypassReply");
                    debug =Convert.ToString(args.Reply["debug"]);
                }
            }
            catch (Exception e)
            {
                Logging.Error(e.Message);
                // Overwrites the error on the passed-in reply object, with code 2 and the request
                // URL. Fields parsed before the failure are kept. For example, if redirectStatus
                // parses but debug is missing, the result carries the parsed status, an empty
                // debug string and this error.
                args.Error = new CallError(CallError.ErrorTypes.Parse,2,args.Url, e.Message, null, null);
            }
            return new BL.Managers.AuthorizationManager.ResetPaypassCompletedEventArgs(status, debug, args.Error);
        }

        /// <summary>
        /// Выполняет парсинг данных аргументов события для запроса GetPaypass
        /// </summary>
        /// <param name="args">Аргументы события</param>
        /// <returns>Аргументы события с результатом</returns>
        private BL.Managers.AuthorizationManager.GetPaypassCompletedEventArgs ParseGetPaypassReply(ApiCallCompletedEventArgs args)
        {
            var status = BL.Managers.AuthorizationManager.PaypassStatus.unknown;
            string debug = string.Empty;
            try
            {
                if (args.Error == null)
                {
                    BaseParser.CheckAttribute(args.Reply, "redirectStatus", typeof (long), "GetPaypassReply");
                    // Same conversion as the reset reply: the numeric redirectStatus goes through
                    // its string form into PaypassStatus.
                    Enum.TryParse(Convert.ToString(args.Reply["redirectStatus"]), out status);
                    BaseParser.CheckAttribute(args.Reply, "debug", typeof (string), "GetPaypassReply");
                    debug = Convert.ToString(args.Reply["debug"]);
                }
            }
            catch (Exception e)
            {
                Logging.Error(e.Message);
                // As in the reset parser, the parse failure replaces args.Error and a partly
                // filled result is still returned.
                args.Error = new CallError(CallError.ErrorTypes.Parse, 2, args.Url, e.Message, null, null);
            }
            return new BL.Managers.AuthorizationManager.GetPaypassCompletedEventArgs(status, debug, args.Error);
        }

        /// <summary>
        /// Выполняет парсинг данных аргументов события для запроса CheckPaypassStatus
        /// </summary>
        /// <param name="args">Аргументы события</param>
        /// <returns>Аргументы события с результатом</returns>
        private BL.Managers.AuthorizationManager.CheckPaypassStatusCompletedEventArgs ParseCheckPaypassStatusReply(ApiCallCompletedEventArgs args)
        {
            var status = BL.Managers.AuthorizationManager.PaypassStatus.unknown;
            DateTime expdate=DateTime.MinValue;
            try
            {
                if (args.Error == null)
                {
                    BaseParser.CheckAttribute(args.Reply, "redirectStatus", typeof (long), "CheckPaypassStatusReply");
                    Enum.TryParse(Convert.ToString(args.Reply["redirectStatus"]), out status);
                    BaseParser.CheckAttribute(args.Reply, "expdate", typeof (string), "CheckPaypassStatusReply");
                    var culture = CultureInfo.InvariantCulture;
                    // The format expects the date as yyyyMMdd followed directly by HH, a colon,
                    // minutes, and then a literal ":00", so seconds are always zero. A string with
                    // any other seconds value, or with separators inside the date, makes
                    // ParseExact throw. The catch then leaves expdate at MinValue while status
                    // keeps its parsed value. The invariant culture keeps parsing independent of
                    // the thread's culture.
                    var format="yyyyMMddHH:mm:00";
                    expdate = DateTime.ParseExact(Convert.ToString(args.Reply["expdate"]), format, culture);
                }
            }
            catch (Exception e)
            {
                Logging.Error(e.Message);
                args.Error = new CallError(CallError.ErrorTypes.Parse, 2, args.Url, e.Message, null, null);
            }
            return new BL.Managers.AuthorizationManager.CheckPaypassStatusCompletedEventArgs(status, expdate, args.Error);
        }


        /// <summary>
        /// Выполняет парсинг данных аргументов события для запроса на получение содержания дополнительного меню
        /// </summary>
        /// <param name="args">Аргументы события</param>
        /// <returns>Аргументы события с результатом</returns>
        private BL.Managers.AuthorizationManager.GetAdditionalMenuContentCompletedEventArgs ParseAdditionalMenuContentReply(ApiCallCompletedEventArgs args)
        {
            // Built up item by item, so items added before a later failure remain in the returned
            // list.
            var menu = new List<BL.Managers.AuthorizationManager.GetAdditionalMenuContentCompletedEventArgs.AdditionalMenuItem>();

            try
            {
                if (args.Error == null)
                {
                    var count = 0;
                    foreach (var i in args.Reply)
                    {
                        // Labels follow enumeration order, "#0", "#1" and so on. They serve only
                        // as context for CheckAttribute. The counter advances before validation,
                        // so skipped entries still use up a number.
                        var label = string.Format("#{0}", count);
                        count++;
                        try
                        {
                            BaseParser.CheckAttribute(i.Value, "Name", typeof (string), label);
                            BaseParser.CheckAttribute(i.Value, "Order", typeof (long), label);
                        }
                        catch (Exception)
                        {
                            // Entries missing Name or Order, or holding them with the wrong type,
                            // are dropped without logging, and the loop moves on to the next
                            // entry.
                            continue;
                        }

                        var item = new BL.Managers.AuthorizationManager.GetAdditionalMenuContentCompletedEventArgs.AdditionalMenuItem();

                        item.Key = i.Key;
                        // The entry value is read as a string-keyed dictionary. If it is not one,
                        // the as cast yields null and indexing throws. That exception reaches the
                        // outer catch, which ends the loop.
                        item.Name = Convert.ToString((i.Value as Dictionary<string,object>)["Name"]);
                        // An unboxing cast: it succeeds only when the stored object is a boxed
                        // long, which the Order check above is meant to ensure.
                        item.Order = (long)(i.Value as Dictionary<string,object>)["Order"];

                        // Items keep the reply's enumeration order. Order is stored as given and
                        // is not used for sorting here.
                        menu.Add(item);
                    }
                }
            }
            catch (Exception e)
            {
                Logging.Error(e.Message);
                args.Error = new CallError(CallError.ErrorTypes.Parse, 2, args.Url, e.Message, null, null);
            }

            // The list is returned even when args.Error was set during parsing, so a result may be
            // partial and still carry an error.
            return new BL.Managers.AuthorizationManager.GetAdditionalMenuContentCompletedEventArgs(menu,args.Error);
        }



        /// <summary>
        /// Выполняет парсинг данных аргументов события для запроса на получение содержания страницы дополнительного меню
        /// </summary>
        /// <param name="args">Аргументы события</param>
        /// <returns>Аргументы события с результатом</returns>
        private BL.Managers.AuthorizationManager.GetAdditionalMenuPageCompletedEventArgs ParseAdditionalMenuPageReply(ApiCallCompletedEventArgs args)
        {
            string param = null;
            string type = null;
            try
            {
                
                if (args.Error == null)
                {
                    // type is required. If the check throws, both type and param stay null.
                    BaseParser.CheckAttribute(args.Reply,"type",typeof(string), "Get_icon_menuReply");
                    type=Convert.ToString(args.Reply["type"]);
                    // param is optional. When the attribute is absent, param stays null with no
                    // error recorded.
                    if (
                        BaseParser.HasOptionalAttribute(args.Reply, "param", typeof (string), "Get_icon_menuReply"))
                    {
                        param = Convert.ToString(args.Reply["param"]);

                    }
                }
            }
            catch (Exception e)
            {
                Logging.Error(e.Message);
                // Logged and recorded like the other parsers, with code 2 and the request URL.
                args.Error = new CallError(CallError.ErrorTypes.Parse, 2, args.Url, e.Message, null, null);
            }

            // type is returned as parsed. A null here means parsing failed before type was read.
            return new BL.Managers.AuthorizationManager.GetAdditionalMenuPageCompletedEventArgs(type,param, args.Error);
        }

        #endregion
    }
}
