/*
 * Turns parsed API replies, which are nested string-keyed dictionaries and object lists, into cart
 * data and checkout results. ParseCartChecked fills a caller-supplied Cart. Each Common element
 * becomes a cart item keyed by its Id, and each Systems element becomes a bet system keyed by its
 * SumTypeId. Values missing from the reply are filled from other fields or from the cart's
 * TimeStamp. Unless a setting is enabled, it also reads the static Managers.CartManager.cart to
 * carry each item's first coefficient across refreshes. GetCheckoutStatusParser maps a completed
 * call's reply to checkout states per request id. Any parse failure becomes a call error in the
 * returned event args.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core.BL;
using ModernHttpClient;
using Core.BL.Managers;
using DL = Core.DL;
using System.Linq.Expressions;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Core.DAL
{
    using Managers = Core.BL.Managers;

    public partial class CartManager
    {
        /// <summary>
        /// Reads the optional Common and Systems lists from dataObj into cart.Items and
        /// cart.Systems. Inside each element, the required attributes go through
        /// BaseParser.CheckAttribute, and the optional ones are read only when HasOptionalAttribute
        /// reports them. When isFull is true, every item must carry MaximumBet. The cart's
        /// TimeStamp should be set before the call, because items without their own timestamp take
        /// it.
        /// </summary>
        private static void ParseCartChecked(object dataObj, Cart cart, bool isFull = false)
        {
            // Context label passed to the checks on the top-level Common and Systems lists.
            const string name = "GetCartChecked";

            CultureInfo CurCulture = CultureInfo.InvariantCulture;
            // Begin dates are exact eight-digit year-month-day strings, read with the invariant
            // culture so the device locale does not change the result.
            string DateFormat = "yyyyMMdd";

            bool containsCommon = BaseParser.HasOptionalAttribute(dataObj, ApiKeys.Common, typeof(List<object>), name);
            if (containsCommon)
            {
                // Position within Common. It goes into every error message so a bad element can be
                // located.
                int idx = 0;
                foreach (object oelem in (dataObj as Dictionary<string, object>)[ApiKeys.Common] as List<object>)
                {
                    Dictionary<string, object> elem = oelem as Dictionary<string, object>;
                    Cart.CartItem item = new Cart.CartItem();
                    string errorMsg = string.Format("Common. Element index = {0}.", idx);

                    BaseParser.CheckAttribute(oelem, ApiKeys.Id, typeof(long), errorMsg);
                    item.Id = (long)elem[ApiKeys.Id];

                    BaseParser.CheckAttribute(oelem, ApiKeys.Position, typeof(long), errorMsg);
                    item.Position = (long)elem[ApiKeys.Position];

                    if (BaseParser.HasOptionalAttribute(oelem, ApiKeys.EventBL_BeginDate, typeof(string), errorMsg))
                    {
                        try
                        {
                            // A string that does not match the format is rethrown as a plain
                            // exception carrying only the element label.
                            item.BeginDate = DateTime.ParseExact(Convert.ToString(elem[ApiKeys.EventBL_BeginDate]), DateFormat, CurCulture);
                        }
                        catch (Exception ex)
                        {
                            throw new Exception(string.Format("{0}\r\n", errorMsg));
                        }
                    }

                    if (BaseParser.HasOptionalAttribute(oelem, ApiKeys.Name, typeof(string), errorMsg))
                    {
                        item.Name = Convert.ToString(elem[ApiKeys.Name]);
                    }
                    else
                    {
                        // A missing name is stored as an empty string rather than left unset;
                        // ChampName below follows the same rule.
                        item.Name = "";
                    }

                    if (BaseParser.HasOptionalAttribute(oelem, ApiKeys.IsOnlyOrdinar, typeof(long), errorMsg))
                    {
                        // Any non-zero number reads as true, and zero reads as false.
                        item.IsOnlyOrdinar = (((long)elem[ApiKeys.IsOnlyOrdinar])) != 0;
                    }

                    if (BaseParser.HasOptionalAttribute(oelem, ApiKeys.ChampName, typeof(string), errorMsg))
                    {
                        item.ChampName = Convert.ToString(elem[ApiKeys.ChampName]);
                    }
                    else
                    {
                        item.ChampName = "";
                    }

                    BaseParser.CheckAttribute(oelem, ApiKeys.EventCV, typeof(double), errorMsg);
                    item.CoefficientValue = Convert.ToDouble(elem[ApiKeys.EventCV]);

                    BaseParser.CheckAttribute(oelem, ApiKeys.Symbol, typeof(string), errorMsg);
                    item.Symbol = Convert.ToString(elem[ApiKeys.Symbol]);


                    // A full parse requires MaximumBet. A partial parse leaves it at its default
                    // when absent.
                    if (isFull)
                    {
                        BaseParser.CheckAttribute(oelem, ApiKeys.MaximumBet, typeof(double), errorMsg);
                        item.MaximumBet = Convert.ToDouble(elem[ApiKeys.MaximumBet]);
                    }
                    else
                    {
                        if (BaseParser.HasOptionalAttribute(oelem, ApiKeys.MaximumBet, typeof(double), errorMsg))
                        {
                            item.MaximumBet = Convert.ToDouble(elem[ApiKeys.MaximumBet]);
                        }
                    }

                    BaseParser.CheckAttribute(oelem, ApiKeys.EventActive, typeof(long), errorMsg);
                    item.IsActive = (((long)elem[ApiKeys.EventActive])) == 0;

                    BaseParser.CheckAttribute(oelem, ApiKeys.EventId, typeof(long), errorMsg);
                    item.EventId = ((long)elem[ApiKeys.EventId]);
                    
                    //assigh parentId or if it's null assigh it with eventId
                    if (BaseParser.HasOptionalAttribute(oelem, ApiKeys.EventParentId, typeof(long), errorMsg))
                    {
                        item.ParentEventId = (long)(elem[ApiKeys.EventParentId]);
                    }
                    else
                    {
                        // Items without a parent id are treated as their own parent, so
                        // ParentEventId is always set.
                        item.ParentEventId = item.EventId;
                    }

                    if (BaseParser.HasOptionalAttribute(oelem, ApiKeys.BettingStatus, typeof(long), errorMsg))
                    {
                        try
                        {
                            // The long is narrowed to int and then to the enum, so the item keeps
                            // the server's numeric status value.
                            item.BettingStatus = (Cart.CartItem.EventBettingStatus)((int)(long)elem[ApiKeys.BettingStatus]);
                        }
                        catch (Exception ex)
                        {
                            throw new Exception(string.Format("{0}\r\n", errorMsg));
                        }
                    }

                    #region Поля для сбора в систему
                    
                    if (BaseParser.HasOptionalAttribute(oelem, ApiKeys.Group, typeof(string), errorMsg))
                    {
                        item.Group = Convert.ToString(elem[ApiKeys.Group]);
                    }

                    if (BaseParser.HasOptionalAttribute(oelem, ApiKeys.ColName, typeof(string), errorMsg))
                    {
                        item.ColName = Convert.ToString(elem[ApiKeys.ColName]);
                    }
                    
                    if (BaseParser.HasOptionalAttribute(oelem, ApiKeys.ExpressValue, typeof(double), errorMsg))
                    {
                        item.LinkedValue = Convert.ToDouble(elem[ApiKeys.ExpressValue]);
                    }
                    
                    if (BaseParser.HasOptionalAttribute(oelem, ApiKeys.HalfTimeExpressValue, typeof(double), errorMsg))
                    {
                        item.LinkedValue1 = Convert.ToDouble(elem[ApiKeys.HalfTimeExpressValue]);
                    }
                    
                    if (BaseParser.HasOptionalAttribute(oelem, ApiKeys.UAExpressValue, typeof(double), errorMsg))
                    {
                        item.LinkedValue2 = Convert.ToDouble(elem[ApiKeys.UAExpressValue]);
                    }
                    
                    // A missing TimeStamp falls back to the cart-level TimeStamp, so every item
                    // ends up with a modify date.
                    if (BaseParser.HasOptionalAttribute(oelem, ApiKeys.TimeStamp, typeof(long), errorMsg))
                    {
                        item.ModifyDate = (long)(elem[ApiKeys.TimeStamp]);
                    }
                    else
                    {
                        item.ModifyDate = cart.TimeStamp;
                    }
                    #endregion

                    //пометка для просмотра чужих ставок, где коэффициент может измениться
                    if (!Managers.SettingsManager.IsSettingEnabled(Constants.ViewBetSettingName))
                    {
                        // The previously stored cart is searched by Id. A matching old item passes
                        // on its FirstCoefficientValue, so the first-seen coefficient survives a
                        // refresh.
                        if (Managers.CartManager.cart != null && Managers.CartManager.cart.Items.Count > 0)
                        {
                            CommonCartItem flistitem = Managers.CartManager.cart.Items.Values.Where(x => x.Id == item.Id).FirstOrDefault();
                            if (flistitem != null)
                            {
                                item.FirstCoefficientValue = flistitem.FirstCoefficientValue;
                                // This comparison relies on LinkedValue having been parsed above.
                                // SymbolChange becomes Yes only when the old and new express
                                // values differ, for example 1.5 against 2.0.
                                item.SymbolChange = flistitem.LinkedValue == item.LinkedValue ? ChangeDirection.No : ChangeDirection.Yes;
                            }
                        }
                    }
                    
                    // Items are stored under their Id, which is also the key the carry-over lookup
                    // above matches on.
                    cart.Items.Add(item.Id, item);
                    ++idx;
                }
            }

            // System options are read after the entries and go into their own dictionary keyed by
            // SumTypeId; the express (2), which every cart starts with, is the one the reply sends.
            bool containsSystems = BaseParser.HasOptionalAttribute(dataObj, ApiKeys.Systems, typeof(List<object>), name);
            if (containsSystems)
            {
                int idx = 0;
                foreach (object selem in (dataObj as Dictionary<string, object>)[ApiKeys.Systems] as List<object>)
                {
                    Dictionary<string, object> sdict = selem as Dictionary<string, object>;
                    CommonBetSystem sysItem = new CommonBetSystem();

                    string errorMsg = string.Format("Systems. Element index = {0}.", idx);

                    BaseParser.CheckAttribute(selem, ApiKeys.SumTypeId, typeof(long), errorMsg);
                    sysItem.Id = (long)(sdict[ApiKeys.SumTypeId]);

                    BaseParser.CheckAttribute(selem, ApiKeys.M2StavOneFormat, typeof(string), errorMsg);
                    sysItem.Name = Convert.ToString(sdict[ApiKeys.M2StavOneFormat]);
                    // First<char>() throws InvalidOperationException on an empty name, which
                    // aborts the whole parse.
                    char firstChar = sysItem.Name.First<char>();
                    // Upper-cases only the first character, so "system 2/3" becomes "System 2/3"
                    // and the rest stays as sent.
                    sysItem.Name = firstChar.ToString().ToUpper() + sysItem.Name.Substring(1);

                    BaseParser.CheckAttribute(selem, ApiKeys.MaximumBet, typeof(double), errorMsg);
                    sysItem.MaximumBet = Convert.ToDouble(sdict[ApiKeys.MaximumBet]);

                    BaseParser.CheckAttribute(selem, ApiKeys.EventCV, typeof(double), errorMsg);
                    sysItem.OverallCoefficientValue = Convert.ToDouble(sdict[ApiKeys.EventCV]);

                    BaseParser.CheckAttribute(selem, ApiKeys.VariantsCount, typeof(long), errorMsg);
                    sysItem.VariantsCount = (long)(sdict[ApiKeys.VariantsCount]);

                    // ExpressSize and BetsCount are optional and keep their defaults when the
                    // reply omits them.
                    if (BaseParser.HasOptionalAttribute(selem, ApiKeys.MultCount, typeof(long), errorMsg))
                    {
                        sysItem.ExpressSize = (long)(sdict[ApiKeys.MultCount]);
                    }

                    if (BaseParser.HasOptionalAttribute(selem, ApiKeys.StavsCount, typeof(long), errorMsg))
                    {
                        sysItem.BetsCount = (long)(sdict[ApiKeys.StavsCount]);
                    }

                    // idx advances only after the system is stored, so it always equals the position
                    // of the element being parsed.
                    cart.Systems[sysItem.Id] = sysItem;
                    ++idx;
                }
            }
        }

        /// <summary>
        /// Builds the completion args for a checkout-status call from the raw reply. The result
        /// holds CheckoutStates, which map each RequestId to a CheckoutState, together with
        /// whatever error the call ends with.
        /// </summary>
        Managers.CartManager.GetCheckoutStatusCompletedEventArgs GetCheckoutStatusParser(DL.ApiCallCompletedEventArgs args)
        {
            Managers.CartManager.GetCheckoutStatusCompletedEventArgs.CheckoutStates ret = null;
            // If the call already failed, no parsing happens; the states stay null and the
            // original error is passed through.
            if (args.Error == null)
            {
                try
                {
                    ret = new Managers.CartManager.GetCheckoutStatusCompletedEventArgs.CheckoutStates();
                    // The literal "GetStavType3FullInfo" is only the context label that goes into
                    // check failures.
                    BaseParser.CheckAttribute(args.Reply, "Stavs", typeof(List<object>), "GetStavType3FullInfo");

                    foreach (object selem in args.Reply["Stavs"] as List<object>)
                    {
                        Dictionary<string, object> sitem = (Dictionary<string, object>)selem;
                        string errorMsg = "GetStavType3FullInfo";
                        BaseParser.CheckAttribute(sitem, ApiKeys.RequestId, typeof(long), errorMsg);
                        BaseParser.CheckAttribute(sitem, ApiKeys.OrdId, typeof(long), errorMsg);
                        // OrdId is turned into its decimal string, and Enum.Parse reads that
                        // string as the enum's numeric value, so 3 becomes the state whose value
                        // is 3.
                        ret.Add((long)sitem[ApiKeys.RequestId], (CheckoutState)Enum.Parse(typeof(CheckoutState), Convert.ToString(sitem[ApiKeys.OrdId])));
                    }
                }
                catch (Exception ex)
                {
                    Logging.Error(ex.Message);
                    ret = null;
                    // Every exception, whether from a failed check or from Add or Enum.Parse, is
                    // logged and replaced by a Parse-type error with code 2. Any states parsed so
                    // far are discarded.
                    args.Error = new DL.CallError(DL.CallError.ErrorTypes.Parse, 2, args.Url, ex.Message, null, null);
                }
            }
            // The args are always built this way: states are non-null only when the reply parsed
            // fully and no earlier error existed.
            return new Managers.CartManager.GetCheckoutStatusCompletedEventArgs(ret, args.Error);
        }
    }
}
