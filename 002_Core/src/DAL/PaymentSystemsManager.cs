/*
 * Turns raw payment-system API replies into the typed event-argument objects of
 * Core.BL.Managers.PaymentSystemsManager. Each public static async method awaits one call on the
 * shared _source through the single instance _me, then passes the ApiCallCompletedEventArgs reply
 * to a parser. The parser reads optional keys from args.Reply and fills the matching event args. A
 * parse exception is logged and replaced by a Parse CallError written back onto the reply's Error,
 * so later readers of that reply see it. Within a parse method, the data source call always
 * completes before parsing starts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Core.BL.Managers;
using Core.BL;
using Core.DL;


namespace Core.DAL
{
    public partial class PaymentSystemsManager
    {
        /// <summary>
        /// Data source used for every API call; it is reached only through _me, so all static
        /// methods share this one instance.
        /// </summary>
        PaymentSystemsSource _source = new PaymentSystemsSource();

        /// <summary>
        /// Single instance created when the type is initialised; the static async methods use it to
        /// reach _source and the private parsers.
        /// </summary>
        protected static PaymentSystemsManager _me = new PaymentSystemsManager();

        /// <summary>
        /// Node name of the payment replies in parse errors.
        /// </summary>
        const string ParserName = "PaymentSystemsManager";

        #region Common methods and properties

        /// <summary>
        /// Protected so outside code cannot create further instances, while a subclass still can.
        /// </summary>
        protected PaymentSystemsManager()
        {
        }

        #region Parse common form delegator

        /// <summary>
        /// Shared by GetPaymentFormTaskAsync and SubmitCommonFormParser. With no error on the
        /// reply, the whole reply goes to CommonForm.Parse. With an error, the form is null and the
        /// error is copied. Every path returns a non-null event args unless its constructor throws
        /// inside the catch.
        /// </summary>
        public static Core.BL.Managers.PaymentSystemsManager.CommonGetFormCompletedEventArgs ParseCommonFormCompleted(ApiCallCompletedEventArgs args)
        {
            Core.BL.Managers.PaymentSystemsManager.CommonGetFormCompletedEventArgs oEventArgs = null;

            try
            {
                if (args.Error == null)
                {
                    oEventArgs = new Core.BL.Managers.PaymentSystemsManager.CommonGetFormCompletedEventArgs(Core.BL.CommonForm.Parse(args.Reply), args.Error);
                }
                else
                {
                    // Copy the error to EventArgs
                    oEventArgs = new Core.BL.Managers.PaymentSystemsManager.CommonGetFormCompletedEventArgs(null, args.Error);
                }
            }
            catch (Exception e)
            {
                Logging.Error(e.Message);
                // The reply's own Error is overwritten with a Parse error (code 2, request URL,
                // exception message), so a caller that reads args.Error afterwards also sees the
                // failure.
                args.Error = new CallError(CallError.ErrorTypes.Parse, 2, args.Url, e.Message, null, null);
                oEventArgs = new Core.BL.Managers.PaymentSystemsManager.CommonGetFormCompletedEventArgs(null, args.Error);
            }

            return oEventArgs;
        }

        #endregion
        #endregion

        #region SubmitForm API method implementation

        /// <summary>
        /// Starts from vCommon true, an empty answer map and a delay of -60, and changes them only
        /// when "e" holds a dictionary. If "v" is 1, only vCommon is cleared. Otherwise every "e"
        /// entry is copied as a string, and "r" sets the delay. A missing or non-long "v" makes the
        /// cast throw, so the catch logs it and marks a parse error. Out values then keep whatever
        /// was filled before the throw.
        /// </summary>
        private void SubmitFormParser(ApiCallCompletedEventArgs args, out bool vCommon, out Dictionary<string, string> commonAnswer, out long nextOperationDelay)
        {
            vCommon = true;
            commonAnswer = new Dictionary<string, string>();
            nextOperationDelay = -60;
            try
            {
                if (BaseParser.HasOptionalAttribute(args.Reply, "e", typeof(Dictionary<string, object>), ParserName))
                {
                    if (args.Reply["e"] is Dictionary<string, object>)
                    {
                        #region Success parse

                        if (((long)args.Reply["v"]) == 1)
                        {
                            vCommon = false;
                        }
                        else
                        {
                            var eObjects = (args.Reply["e"] as Dictionary<string, object>).GetEnumerator();
                            while (eObjects.MoveNext())
                            {
                                // Keys come from a dictionary, so Add cannot meet a duplicate
                                // here.
                                commonAnswer.Add(eObjects.Current.Key, Convert.ToString(eObjects.Current.Value));
                            }

                            if (BaseParser.HasOptionalAttribute(args.Reply, "r", typeof(long), ParserName))
                            {
                                nextOperationDelay = (long)args.Reply["r"];
                            }
                        }

                        #endregion
                    }
                }
            }
            catch (Exception e)
            {
                Logging.Error(e.Message);
                args.Error = new CallError(CallError.ErrorTypes.Parse, 2, args.Url, e.Message, null, null);
            }

            return;
        }

        #endregion

        #region SubmitCommonForm API method implementation
        /// <summary>
        /// Out values start as false, null, an empty map and null, and stay that way when "v" is
        /// absent. If "v" is 1 only v is set. Otherwise "e" supplies the message, and then either a
        /// parsed form from "f" or the "r" answer map is used.
        /// </summary>
        private void SubmitCommonFormParser(ApiCallCompletedEventArgs args, out bool v, out string message, out Dictionary<string, string> answers, out Core.BL.Managers.PaymentSystemsManager.CommonGetFormCompletedEventArgs oEventArgs)
        {
            v = false;
            message = null;
            answers = new Dictionary<string, string>();
            oEventArgs = null;

            try
            {
                if (BaseParser.HasOptionalAttribute(args.Reply, "v", typeof(long), ParserName))
                {
                    if ((long)args.Reply["v"] == 1)
                    {
                        v = true;
                    }
                    else
                    {
                        if (BaseParser.HasOptionalAttribute(args.Reply, "e", typeof(string), ParserName))
                        {
                            message = Convert.ToString(args.Reply["e"]);
                        }

                        // The && short-circuits: when "f" is missing, ParseCommonFormCompleted is
                        // never called and oEventArgs stays null. When it is called, oEventArgs
                        // keeps its result even if PaymentForm is null. That happens after a parse
                        // failure, and the else branch then still runs.
                        if (BaseParser.HasOptionalAttribute(args.Reply, "f", typeof(List<object>), ParserName) && ((oEventArgs = PaymentSystemsManager.ParseCommonFormCompleted(args)) != null && oEventArgs.PaymentForm != null))
                        {
                            // Common form has been successfully set
                        }
                        else
                        {
                            // Reached when there is no "f", or when the form could not be
                            // produced. Each "r" entry is copied with its value turned into a
                            // string.
                            if (BaseParser.HasOptionalAttribute(args.Reply, "r", typeof(Dictionary<string, object>), ParserName))
                            {
                                if (args.Reply["r"] is Dictionary<string, object>)
                                {
                                    var eObjects = (args.Reply["r"] as Dictionary<string, object>).GetEnumerator();
                                    while (eObjects.MoveNext())
                                    {
                                        answers.Add(eObjects.Current.Key, Convert.ToString(eObjects.Current.Value));
                                    }
                                }
                            }						
                        }
                    }                    
                }
            }
            catch (Exception e)
            {
                Logging.Error(e.Message);
                args.Error = new CallError(CallError.ErrorTypes.Parse, 2, args.Url, e.Message, null, null);
            }
        }

        /// <summary>
        /// cr.Error is read after the parser runs, so a parse error the parser wrote onto cr is
        /// passed on with v, the answers, the form args and the message.
        /// </summary>
        public static async Task<Core.BL.Managers.PaymentSystemsManager.CommonMakeOperationEventArgs> SubmitFormTaskAsync(CancellationToken token, string sLangIso3, CommonForm form, string sAccessToken)
        {
            var cr = await _me._source.SubmitCommonForm(token, sLangIso3, form, sAccessToken);

            bool v;
            string message = null;
            Dictionary<string, string> answers = null;
            Core.BL.Managers.PaymentSystemsManager.CommonGetFormCompletedEventArgs oEvArgs = null;

            PaymentSystemsManager._me.SubmitCommonFormParser(cr, out v, out message, out answers, out oEvArgs);

            var oEventArgs = new Core.BL.Managers.PaymentSystemsManager.CommonMakeOperationEventArgs(v, answers, oEvArgs, message, cr.Error);

            return oEventArgs;
        }

        #endregion

        #region Parse Refresh Captcha

        /// <summary>
        /// The event args takes the reply's error up front, and the reply is read only when that
        /// error is null. "c" becomes the image text and "i" becomes Crypt. Either can be absent,
        /// which leaves that property unset.
        /// </summary>
        public static Core.BL.Managers.PaymentSystemsManager.RefreshCaptchaEventArgs ParseRefreshCaptcha(ApiCallCompletedEventArgs args)
        {
            Core.BL.Managers.PaymentSystemsManager.RefreshCaptchaEventArgs oEventArgs = new Core.BL.Managers.PaymentSystemsManager.RefreshCaptchaEventArgs(args.Error);

            try
            {
                if (oEventArgs.Error == null)
                {
                    if (BaseParser.HasOptionalAttribute(args.Reply, "c", typeof(string), ParserName))
                    {
                        var imageBase64 = Convert.ToString(args.Reply["c"]);
                        // A value with the PNG data-URI prefix is cut down to the part after it.
                        // For example, "data:image/png;base64,AAAA" splits into ["AAAA"] and
                        // LastOrDefault gives "AAAA". A value without the prefix is stored as it
                        // is.
                        if (imageBase64.Contains("data:image/png;base64,"))
                        {
                            oEventArgs.ImageBase64 = imageBase64.Split(new string[] { "data:image/png;base64," }, StringSplitOptions.RemoveEmptyEntries).LastOrDefault();
                        }
                        else
                        {
                            oEventArgs.ImageBase64 = imageBase64;
                        }
                    }

                    if (BaseParser.HasOptionalAttribute(args.Reply, "i", typeof(string), ParserName))
                    {
                        oEventArgs.Crypt = Convert.ToString(args.Reply["i"]);
                    }
                }
            }
            catch (Exception e)
            {
                Logging.Error(e.Message);
                args.Error = new CallError(CallError.ErrorTypes.Parse, 2, args.Url, e.Message, null, null);
            }

            return oEventArgs;
        }

        /// <summary>
        /// Awaits the captcha request, then hands the reply to ParseRefreshCaptcha unchanged.
        /// </summary>
        public static async Task<Core.BL.Managers.PaymentSystemsManager.RefreshCaptchaEventArgs> RefreshCaptchaTaskAsync(CancellationToken token, string sLangIso3)
        {
            var cr = await _me._source.RefreshCaptchaTaskAsync(token, sLangIso3);

            var oEventArgs = PaymentSystemsManager.ParseRefreshCaptcha(cr);

            return oEventArgs;
        }

        #endregion

        #region Parse GetAvailableWithdrawSystems

        /// <summary>
        /// On a failed call nothing is read: the result map is null, Message is null and
        /// NextOperationDelay is -60, returned with the call's error. On success the header keys
        /// "v", "e" and "r" are read first, then each entry of the "e" dictionary becomes one
        /// CommonPaymentSystem.
        /// </summary>
        private Core.BL.Managers.PaymentSystemsManager.GetAvailableWithdrawSystemsCompletedEventArgs GetAvailableWithdrawSystemsParser(ApiCallCompletedEventArgs a)
        {
            string _key = null;
            CommonPaymentSystem _oSystem = null;
            string _error = null;
            Dictionary<string, CommonPaymentSystem> _retVal = null;
            string _message = null;
            long _nextOperationDelay = -60;

            if (a.Error == null)
            {
                #region success call and parsing preparation
                bool _v = false;

                try
                {
                    _retVal = new Dictionary<string, CommonPaymentSystem>();

                    if (BaseParser.HasOptionalAttribute(a.Reply, "v", typeof(long), ParserName))
                    {
                        // _v is true only for "v" equal to 1; it is later copied to
                        // IsPaypassRequired on every system in this reply.
                        _v = ((long)a.Reply["v"]) == 1;
                        // Only a "v" of 10 makes a string "e" be taken as the message; other
                        // values leave _message null.
                        if (((long)a.Reply["v"]) == 10)
                        {
                            if (BaseParser.HasOptionalAttribute(a.Reply, "e", typeof(string), ParserName))
                            {
                                _message = Convert.ToString(a.Reply["e"]);
                            }
                        }
                        if (BaseParser.HasOptionalAttribute(a.Reply, "r", typeof(long), ParserName))
                        {
                            _nextOperationDelay = (long)a.Reply["r"];
                        }
                    }

                    // A reply without an "e" dictionary still returns an empty, non-null map,
                    // because _retVal was created before this check.
                    if (BaseParser.HasOptionalAttribute(a.Reply, "e", typeof(Dictionary<string, object>), ParserName))
                    {
                        #region Success parse

                        var eObjects = (a.Reply["e"] as Dictionary<string, object>).GetEnumerator();
                        while (eObjects.MoveNext())
                        {
                            _key = eObjects.Current.Key;
                            // Node name passed to the attribute checks, so a parse message names
                            // the entry key being read.
                            _error = string.Format(ParserName + " -> foreach(object{0}", _key);

                            _oSystem = new CommonPaymentSystem(_key, null, null);

                            // Each per-entry field is optional, and an absent one leaves the
                            // CommonPaymentSystem default. The value is cast to a dictionary for
                            // each read, so a non-dictionary entry ends in the catch below.
                            if (BaseParser.HasOptionalAttribute(eObjects.Current.Value, "h", typeof(double), _error))
                            {
                                _oSystem.MinWithdraw = Convert.ToDouble((eObjects.Current.Value as Dictionary<string,object>)["h"]);
                            }

                            if (BaseParser.HasOptionalAttribute(eObjects.Current.Value, "n", typeof(string), _error))
                            {
                                _oSystem.Name = Convert.ToString((eObjects.Current.Value as Dictionary<string, object>)["n"]);
                            }

                            if (BaseParser.HasOptionalAttribute(eObjects.Current.Value, "o", typeof(long), _error))
                            {
                                _oSystem.Order = (long)((eObjects.Current.Value as Dictionary<string, object>)["o"]);
                            }

                            if (BaseParser.HasOptionalAttribute(eObjects.Current.Value, "pc", typeof(double), _error))
                            {
                                _oSystem.Commission = Convert.ToDouble((eObjects.Current.Value as Dictionary<string, object>)["pc"]);
                            }

                            _oSystem.IsPaypassRequired = _v;

                            _retVal.Add(_key, _oSystem);
                        }

                        // Rebuilds the map, inserting systems in ascending Order and keyed by Id.
                        // OrderBy is stable, so entries with equal Order keep the order in which
                        // they were read. Example: Order values 3, 1, 2 are inserted as 1, 2, 3.
                        _retVal = _retVal.Values.OrderBy(x => x.Order).ToDictionary(x => x.Id);

                        #endregion
                    }
                }
                catch (System.Exception e)
                {
                    Logging.Error(e.Message);
                    a.Error = new CallError(CallError.ErrorTypes.Parse, 2, a.Url, e.Message, null, null);
                    // A parse failure drops any partly built map. Message and delay keep whatever
                    // was read before the failure.
                    _retVal = null;
                }
	            #endregion
            }

            // Message and NextOperationDelay are set alongside the map so callers get them on both
            // success and error.
            return new Core.BL.Managers.PaymentSystemsManager.GetAvailableWithdrawSystemsCompletedEventArgs(_retVal, a.Error) { Message = _message, NextOperationDelay = _nextOperationDelay };
        }

        /// <summary>
        /// Awaits the withdraw-system list, then parses it with the instance parser on _me.
        /// </summary>
        public static async Task<Core.BL.Managers.PaymentSystemsManager.GetAvailableWithdrawSystemsCompletedEventArgs> GetAvailableWithdrawSystemsTaskAsync(CancellationToken token, string sLangIso3, string sAccessToken)
        {
            var cr = await _me._source.GetAvailableWithdrawSystemsTask(token, sLangIso3, sAccessToken);

            var _oEvArgs = _me.GetAvailableWithdrawSystemsParser(cr);

            return _oEvArgs;
        }

        #endregion

        #region Parse method for GetPaymentForm operation

        /// <summary>
        /// The payment-form reply has the same shape as other form replies, so it goes through
        /// ParseCommonFormCompleted.
        /// </summary>
        public static async Task<Core.BL.Managers.PaymentSystemsManager.CommonGetFormCompletedEventArgs> GetPaymentFormTaskAsync(CancellationToken token, string sLangIso3, string paymentSystemId, Core.BL.Managers.PaymentSystemsManager.OperationTypeEnum operation, string sAccessToken)
        {
            var cr = await _me._source.GetPaymentFormTaskAsync(token, sLangIso3, paymentSystemId, operation, sAccessToken);

            var oEventArgs = PaymentSystemsManager.ParseCommonFormCompleted(cr);

            return oEventArgs;
        }

        #endregion

        #region Parse GetAvailableDepositSystems

        /// <summary>
        /// Works like the withdraw parser, but reads only the "e" dictionary. "h" goes to
        /// MinDeposit, and no header flag, message or delay is read. A failed call or a parse
        /// failure gives a null map. A successful reply without "e" gives an empty one.
        /// </summary>
        private Core.BL.Managers.PaymentSystemsManager.GetAvailableDepositSystemsCompletedEventArgs GetAvailableDepositSystemsParser(ApiCallCompletedEventArgs a)
        {
            string _key = null;
            CommonPaymentSystem _oSystem = null;
            string _error = null;
            Dictionary<string, CommonPaymentSystem> _retVal = null;

            if (a.Error == null)
            {
                #region success call and parsing preparation

                try
                {
                    _retVal = new Dictionary<string, CommonPaymentSystem>();

                    if (BaseParser.HasOptionalAttribute(a.Reply, "e", typeof(Dictionary<string, object>), ParserName))
                    {
                        #region Success parse

                        var eObjects = (a.Reply["e"] as Dictionary<string, object>).GetEnumerator();
                        while (eObjects.MoveNext())
                        {
                            _key = eObjects.Current.Key;
                            _error = string.Format(ParserName + " -> foreach(object{0}", _key);

                            _oSystem = new CommonPaymentSystem(_key, null, null);

                            if (BaseParser.HasOptionalAttribute(eObjects.Current.Value, "h", typeof(double), _error))
                            {
                                _oSystem.MinDeposit = Convert.ToDouble((eObjects.Current.Value as Dictionary<string, object>)["h"]);
                            }

                            if (BaseParser.HasOptionalAttribute(eObjects.Current.Value, "n", typeof(string), _error))
                            {
                                _oSystem.Name = Convert.ToString((eObjects.Current.Value as Dictionary<string, object>)["n"]);
                            }

                            if (BaseParser.HasOptionalAttribute(eObjects.Current.Value, "o", typeof(long), _error))
                            {
                                _oSystem.Order = (long)((eObjects.Current.Value as Dictionary<string, object>)["o"]);
                            }

                            if (BaseParser.HasOptionalAttribute(eObjects.Current.Value, "pc", typeof(double), _error))
                            {
                                _oSystem.Commission = Convert.ToDouble((eObjects.Current.Value as Dictionary<string, object>)["pc"]);
                            }


                            _retVal.Add(_key, _oSystem);
                        }

                        // Same reordering as for withdraw systems: inserted in ascending Order,
                        // keyed by Id, with equal Order values kept in reply order.
                        _retVal = _retVal.Values.OrderBy(x => x.Order).ToDictionary(x => x.Id);

                        #endregion
                    }
                }
                catch (Exception e)
                {
                    Logging.Error(e.Message);
                    a.Error = new CallError(CallError.ErrorTypes.Parse, 2, a.Url, e.Message, null, null);
                    _retVal = null;
                }

	            #endregion
            }

            // The parse error set in the catch is already on a.Error, so the returned args carry
            // it.
            var _oEvArgs = new Core.BL.Managers.PaymentSystemsManager.GetAvailableDepositSystemsCompletedEventArgs(_retVal, a.Error);

            return _oEvArgs;
        }

        /// <summary>
        /// Awaits the deposit-system list, then parses it with the instance parser on _me.
        /// </summary>
        public static async Task<Core.BL.Managers.PaymentSystemsManager.GetAvailableDepositSystemsCompletedEventArgs> GetAvailableDepositSystemsTaskAsync(CancellationToken token, string sLangIso3, string sAccessToken)
        {
            var cr = await _me._source.GetAvailableDepositSystemsTask(token, sLangIso3, sAccessToken);

            var _oEvArgs = PaymentSystemsManager._me.GetAvailableDepositSystemsParser(cr);

            return _oEvArgs;
        }

        #endregion
    }
}
