/*
 * Turns JSON cart replies, already decoded into dictionaries and lists, into LiveCart and
 * CommonCart objects and wraps the outcome of a live-cart add-item call in its completed-event
 * arguments. The factory method parses the cart-wide system values first and then the item list,
 * because items with no ModifyDate take the cart TimeStamp set by that first step. While parsing
 * live items, when cart auto-recovery is switched off, each new item is matched by EventId against
 * the cart held by the business-layer CartManager to carry over its first coefficient and mark
 * symbol changes. BonusPercent is written to a static on CommonCart, so every cart shares the last
 * parsed value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core.DL;
using Core.DAL;
using Core.BL.Managers;

namespace Core.DAL
{
    public partial class CartManager
    {
        /// <summary>
        /// Data source created once by the protected constructor; the parsers here are static and
        /// do not use it.
        /// </summary>
        private CartSource ui;

        #region Singleton

        /// <summary>
        /// Single shared instance, created by the static constructor before any static member is
        /// used.
        /// </summary>
        static protected CartManager _me;
        static CartManager()
        {
            _me = new CartManager();
        }

        protected CartManager()
        {
            ui = new CartSource();
        }

        #endregion

        #region Parsers

        /// <summary>
        /// Fills cart.Items from the optional "items" list; a reply without that list leaves the
        /// cart unchanged. Call ParseLiveCartSystems first so cart.TimeStamp is set for the
        /// ModifyDate fallback.
        /// </summary>
        public static void ParseLiveCartItems(object jsonCartItems, Core.BL.LiveCart cart)
        {
            if (BaseParser.HasOptionalAttribute(jsonCartItems, "items", typeof(List<object>),
                "JsonCompletedEventArgsLiveCart"))
            {
                // Each list element is cast to a dictionary by the foreach, so an element of any
                // other type ends parsing with an exception.
                foreach (Dictionary<string, object> jsonItem in
                    (jsonCartItems as Dictionary<string, object>)["items"] as List<object>)
                {
                    Core.BL.LiveCart.CartItem cartItem = new BL.LiveCart.CartItem();
                    string errMsg = string.Format("JsonCompletedEventArgsLiveCart.{0}", cartItem.Id);
                    BaseParser.CheckAttribute(jsonItem, "Id", typeof(long), errMsg);
                    cartItem.Id = (long)jsonItem["Id"];
                    // Rebuilt once Id is read, so messages from the later checks name the real
                    // item Id instead of the unset default.
                    errMsg = string.Format("JsonCompletedEventArgsLiveCart.{0}", cartItem.Id);
                    if (BaseParser.HasOptionalAttribute(jsonItem, "Name", typeof(string), errMsg))
                        cartItem.Name = Convert.ToString(jsonItem["Name"]);
                    else
                        cartItem.Name = "";

                    BaseParser.CheckAttribute(jsonItem, "Position", typeof(long), errMsg);
                    cartItem.Position = (long)jsonItem["Position"];

                    BaseParser.CheckAttribute(jsonItem, "EventId", typeof(long), errMsg);
                    cartItem.EventId = (long)jsonItem["EventId"];

                    // With no ParentEventId the item counts as its own parent, e.g. EventId 501
                    // gives ParentEventId 501.
                    if (BaseParser.HasOptionalAttribute(jsonItem, "ParentEventId", typeof(long), errMsg))
                        cartItem.ParentEventId = (long)jsonItem["ParentEventId"];
                    else
                        cartItem.ParentEventId = cartItem.EventId;

                    // Any nonzero value means true; when the key is missing the property is left
                    // as constructed.
                    if (BaseParser.HasOptionalAttribute(jsonItem, "IsOnlyOrdinar", typeof(long), errMsg))
                        cartItem.IsOnlyOrdinar = (long)jsonItem["IsOnlyOrdinar"] != 0;

                    if (BaseParser.HasOptionalAttribute(jsonItem, "ChampName", typeof(string), errMsg))
                        cartItem.ChampName = Convert.ToString(jsonItem["ChampName"]);
                    else
                        cartItem.ChampName = "";

                    BaseParser.CheckAttribute(jsonItem, "Symbol", typeof(string), errMsg);
                    cartItem.Symbol = Convert.ToString(jsonItem["Symbol"]);

                    BaseParser.CheckAttribute(jsonItem, "CoefficientValue", typeof(double), errMsg);
                    cartItem.CoefficientValue = Convert.ToDouble(jsonItem["CoefficientValue"]);

                    BaseParser.CheckAttribute(jsonItem, "MaximumBet", typeof(double), errMsg);
                    cartItem.MaximumBet = Convert.ToDouble(jsonItem["MaximumBet"]);

                    BaseParser.CheckAttribute(jsonItem, "BettingStatus", typeof(long), errMsg);
                    // Any exception from the conversion is thrown again with the item Id added, so
                    // the failing item can be found.
                    try
                    {
                        cartItem.BettingStatus = (Core.BL.LiveCart.CartItem.EventBettingStatus)(int)(long)jsonItem["BettingStatus"];
                    }
                    catch (Exception e)
                    {
                        throw new Exception(string.Format("cartItem.BettingStatus Id:{0} Error:{1}", cartItem.Id, e.Message));
                    }
                    // IsActive is required only for items whose event has not ended; for ended
                    // items it keeps its constructed value.
                    if (cartItem.BettingStatus != BL.LiveCart.CartItem.EventBettingStatus.Ended)
                    {
                        BaseParser.CheckAttribute(jsonItem, "IsActive", typeof(long), errMsg);
                        // A value of 0 sets IsActive true and any other value sets it false.
                        cartItem.IsActive = (long)jsonItem["IsActive"] == 0;
                    }
                    if (BaseParser.HasOptionalAttribute(jsonItem, "Group", typeof(string), errMsg))
                        cartItem.Group = Convert.ToString(jsonItem["Group"]);
                    // The reply's KindName is stored in ColName.
                    if (BaseParser.HasOptionalAttribute(jsonItem, "KindName", typeof(string), errMsg))
                        cartItem.ColName = Convert.ToString(jsonItem["KindName"]);
                    if (BaseParser.HasOptionalAttribute(jsonItem, "NumPer", typeof(long), errMsg))
                        cartItem.NumPer = (long)jsonItem["NumPer"];

                    if (BaseParser.HasOptionalAttribute(jsonItem, "IdTemplate", typeof(long), errMsg))
                        cartItem.IdTemplate = (long)jsonItem["IdTemplate"];

                    if (BaseParser.HasOptionalAttribute(jsonItem, "LinkedValue", typeof(double), errMsg))
                        cartItem.LinkedValue = Convert.ToDouble(jsonItem["LinkedValue"]);

                    if (BaseParser.HasOptionalAttribute(jsonItem, "LinkedValue1", typeof(double), errMsg))
                        cartItem.LinkedValue1 = Convert.ToDouble(jsonItem["LinkedValue1"]);

                    if (BaseParser.HasOptionalAttribute(jsonItem, "LinkedValue2", typeof(double), errMsg))
                        cartItem.LinkedValue2 = Convert.ToDouble(jsonItem["LinkedValue2"]);

                    // Without its own ModifyDate an item takes the cart TimeStamp, e.g. TimeStamp
                    // 1200 gives ModifyDate 1200.
                    if (BaseParser.HasOptionalAttribute(jsonItem, "ModifyDate", typeof(long), errMsg))
                        cartItem.ModifyDate = (long)jsonItem["ModifyDate"];
                    else
                        cartItem.ModifyDate = cart.TimeStamp;

                    // With auto-recovery off, the new item inherits state from the item with the
                    // same EventId in the current live cart, if there is one.
                    if (!Core.BL.Managers.SettingsManager.IsSettingEnabled(Core.BL.Managers.SettingsManager.DefaultsSettings.IsCartAutoRecoveryOn))
                    {
                        if (BL.Managers.CartManager.liveCart != null && BL.Managers.CartManager.liveCart.Items.Count > 0)
                        {
                            var item = BL.Managers.CartManager.liveCart.Items.Values.Where(i => i.EventId == cartItem.EventId).FirstOrDefault();
                            if (item != null)
                            {
                                cartItem.FirstCoefficientValue = item.FirstCoefficientValue;
                                // Equal LinkedValue gives Zero and a changed one gives Conversely;
                                // e.g. old 2.5 and new 3.0 gives Conversely.
                                cartItem.SymbolChange = item.LinkedValue == cartItem.LinkedValue ? BL.ChangeDirection.Zero : BL.ChangeDirection.Conversely;
                            }
                        }
                    }

                    // Items are keyed by their server Id.
                    cart.Items.Add(cartItem.Id, cartItem);
                }
            }
        }

        /// <summary>
        /// Reads the smaller item set of a successful reply: only Id, Name, EventId, Position,
        /// Symbol, CoefficientValue, MaximumBet and an optional RequestInfo. LiveCart.CartItem
        /// objects are stored in a CommonCart, and there is no ModifyDate fallback or auto-recovery
        /// lookup.
        /// </summary>
        public static void ParseSuccessItems(object jsonCartItems, Core.BL.CommonCart cart)
        {
            if (BaseParser.HasOptionalAttribute(jsonCartItems, "items", typeof(List<object>),
                "JsonCompletedEventArgsLiveCart"))
            {
                foreach (Dictionary<string, object> jsonItem in
                    (jsonCartItems as Dictionary<string, object>)["items"] as List<object>)
                {
                    Core.BL.LiveCart.CartItem cartItem = new BL.LiveCart.CartItem();
                    string errMsg = string.Format("JsonCompletedEventArgsLiveCart.{0}", cartItem.Id);
                    BaseParser.CheckAttribute(jsonItem, "Id", typeof(long), errMsg);
                    cartItem.Id = (long)jsonItem["Id"];
                    errMsg = string.Format("JsonCompletedEventArgsLiveCart.{0}", cartItem.Id);
                    if (BaseParser.HasOptionalAttribute(jsonItem, "Name", typeof(string), errMsg))
                        cartItem.Name = Convert.ToString(jsonItem["Name"]);
                    else
                        cartItem.Name = "";

                    BaseParser.CheckAttribute(jsonItem, "EventId", typeof(long), errMsg);
                    cartItem.EventId = (long)jsonItem["EventId"];

                    BaseParser.CheckAttribute(jsonItem, "Position", typeof(long), errMsg);
                    cartItem.Position = (long)jsonItem["Position"];

                    BaseParser.CheckAttribute(jsonItem, "Symbol", typeof(string), errMsg);
                    cartItem.Symbol = Convert.ToString(jsonItem["Symbol"]);

                    BaseParser.CheckAttribute(jsonItem, "CoefficientValue", typeof(double), errMsg);
                    cartItem.CoefficientValue = Convert.ToDouble(jsonItem["CoefficientValue"]);

                    BaseParser.CheckAttribute(jsonItem, "MaximumBet", typeof(double), errMsg);
                    cartItem.MaximumBet = Convert.ToDouble(jsonItem["MaximumBet"]);

                    if (BaseParser.HasOptionalAttribute(jsonItem, "RequestInfo", typeof(long), errMsg))
                        cartItem.RequestInfo = (long)jsonItem["RequestInfo"];
                    cart.Items.Add(cartItem.Id, cartItem);
                }
            }
        }

        /// <summary>
        /// Reads the cart-wide fields of a live-cart reply. TimeStamp, MaximumBet and
        /// OverallCoefficientValue are required and fail the parse when missing or of the wrong
        /// type.
        /// </summary>
        static void ParseLiveCartSystems(Dictionary<string, object> jsonSystems, Core.BL.LiveCart cart)
        {
            BaseParser.CheckAttribute(jsonSystems, "TimeStamp", typeof(long), "JsonCompletedEventArgsLiveCart");
            cart.TimeStamp = (long)jsonSystems["TimeStamp"];

            BaseParser.CheckAttribute(jsonSystems, "MaximumBet", typeof(double), "JsonCompletedEventArgsLiveCart");
            // The values go into the first entry of cart.Systems, so the cart must already hold at
            // least one system or First throws.
            var first = cart.Systems.First();
            first.Value.MaximumBet = Convert.ToDouble(jsonSystems["MaximumBet"]);

            BaseParser.CheckAttribute(jsonSystems, "OverallCoefficientValue", typeof(double), "JsonCompletedEventArgsLiveCart");
            first = cart.Systems.First();
            first.Value.OverallCoefficientValue = Convert.ToDouble(jsonSystems["OverallCoefficientValue"]);

            // Written to a static, so it is reset to 0 when absent rather than kept from an
            // earlier reply.
            if (BaseParser.HasOptionalAttribute(jsonSystems, "BonusPercent", typeof(double), "JsonCompletedEventArgsLiveCart"))
                BL.CommonCart.BonusPercent = Convert.ToDouble(jsonSystems["BonusPercent"]);
            else
                BL.CommonCart.BonusPercent = 0d;
        }

        /// <summary>
        /// Sets the cart TimeStamp and merges system coefficients keyed by numeric strings. Systems
        /// must be parsed before RequestInfo, which only updates systems already in the cart.
        /// </summary>
        static void ParseCommonCartSystems(Dictionary<string, object> jsonSystems, Core.BL.CommonCart cart, out Core.BL.Managers.CartManager.CommonCheckoutCompletedEventArgs.RequestInfo requestInfo)
        {
            // Stays null unless the reply holds a RequestInfo dictionary; the values themselves go
            // onto the matching systems.
            requestInfo = null;
            BaseParser.CheckAttribute(jsonSystems, "TimeStamp", typeof(long), "JsonCompletedEventArgsLiveCart");
            cart.TimeStamp = (long)jsonSystems["TimeStamp"];
            if (BaseParser.HasOptionalAttribute(jsonSystems, "Systems", typeof(Dictionary<string, object>), "JsonCompletedEventArgsLiveCart"))
            {
                foreach (var item in ((Dictionary<string, object>)jsonSystems["Systems"]))
                {
                    long key = 0;
                    // A key that is not a number throws here and stops the parse, unlike the
                    // TryParse used for RequestInfo keys.
                    key = long.Parse(item.Key);
                    // Existing systems are updated and new keys added, e.g. {"2": 1.85, "3": 4.2}
                    // sets system 2 to 1.85 and system 3 to 4.2.
                    if (cart.Systems.ContainsKey(key))
                    {
                        cart.Systems[key].OverallCoefficientValue = Convert.ToDouble(item.Value);
                    }
                    else
                    {
                        cart.Systems.Add(key, new Core.BL.CommonBetSystem() { OverallCoefficientValue = Convert.ToDouble(item.Value) });
                    }
                }
            }
            if (BaseParser.HasOptionalAttribute(jsonSystems, "RequestInfo", typeof(Dictionary<string, object>), "JsonCompletedEventArgsLiveCart"))
            {
                requestInfo = new Core.BL.Managers.CartManager.CommonCheckoutCompletedEventArgs.RequestInfo();
                foreach (var item in (jsonSystems["RequestInfo"] as Dictionary<string, object>))
                {
                    long key = 0;
                    // Keys that are not numbers, or that name no known system, are skipped; e.g.
                    // {"2": 5, "x": 1} sets system 2's RequestInfo to 5 and ignores "x".
                    if (long.TryParse(item.Key, out key))
                    {
                        if (cart.Systems.ContainsKey(key))
                            cart.Systems[key].RequestInfo = (long)item.Value;
                    }
                }
            }
        }

        #endregion

        #region Factory

        /// <summary>
        /// Builds the event arguments for a live-cart add-item call. A transport error passes
        /// through with a null cart and GeneralError status.
        /// </summary>
        Core.BL.Managers.CartManager.LiveCartAddItemCompletedEventArgs CreateLiveCartAddItemCompletedEventArgs(ApiCallCompletedEventArgs args)
        {
            Core.BL.LiveCart cart = null;
            // Stays GeneralError unless parsing gets far enough to read ActionStatus.
            Core.BL.Managers.CartManager.LiveCartAddItemCompletedEventArgs.ActionStatus status = Core.BL.Managers.CartManager.LiveCartAddItemCompletedEventArgs.ActionStatus.GeneralError;

            if (args.Error == null)
            {
                try
                {
                    cart = new Core.BL.LiveCart();
                    // Systems are parsed before items so that the cart TimeStamp is set when items
                    // fall back to it for ModifyDate.
                    CartManager.ParseLiveCartSystems(args.Reply, cart);
                    ParseLiveCartItems(args.Reply, cart);
                    BaseParser.CheckAttribute(args.Reply, "ActionStatus", typeof(long), "JsonCompletedEventArgsLiveCart");
                    status = (Core.BL.Managers.CartManager.LiveCartAddItemCompletedEventArgs.ActionStatus)(long)args.Reply["ActionStatus"];
                }
                catch (Exception ex)
                {
                    // Any parse failure drops the partly filled cart, logs the message and turns
                    // the call into a Parse error with code 2, keeping the Url.
                    cart = null;
                    Logging.Error(ex.Message);
                    args.Error = new CallError(CallError.ErrorTypes.Parse, 2, args.Url, ex.Message);
                }
            }

            // Always returns arguments, so callers read the result from the cart, the status and
            // the error together.
            return new Core.BL.Managers.CartManager.LiveCartAddItemCompletedEventArgs(cart, status, args.Error);
        }

        #endregion
    }
}
