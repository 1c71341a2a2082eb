/*
 * Refreshes a betting cart (live or prelive) from a fresh snapshot of sport types, championships
 * and events, keyed by long. UpdateCart collects every coefficient of the events the cart's items
 * refer to and copies current values and betting status into each item. For bets whose LinkedValue
 * changed, it asks CartItemSymbolsTaskAsync for new symbols and copies the linked values onto the
 * items. It then recomputes express and system coefficients from the items, stores the cart back
 * into liveCart or cart and raises the matching change event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Core.DL;
using fastJSON;

namespace Core.BL.Managers
{
    /// <summary> Провайдер для корзины </summary>
    public static partial class CartManager
    {
        #region Обновление айтемов в корзине

        /// <summary>Обновление информации об айтемах в корзине</summary>
        public static async Task UpdateCart(CommonCart c, Dictionary<long, SportType> d)
        {
            // The update runs for liveCart only while the CARTS_FREEZE setting is on, and for cart
            // only while PRELIVE_CARTS_FREEZE is on; any other cart object skips both checks.
            if (!SettingsManager.IsSettingEnabled("CARTS_FREEZE") && c == liveCart)
            {
                return;
            }

            if (!SettingsManager.IsSettingEnabled("PRELIVE_CARTS_FREEZE") && c == cart)
            {
                return;
            }

            if (c == null || d == null || d.Count < 1 || c.Items == null || c.Items.Count < 0) return;

            #region устаревшие состояния ставок

            var betIds = (from ci in c.Items.Values select ci.EventId).ToList();

            // This query is deferred and is enumerated again by each of the two bet lists below.
            var events = from st in d.Values from ch in st.Championships.Values from ev in ch.Events.Values where betIds.Contains(ev.Id) select ev;

            //ставки от линии
            var lbets = (from ev in events from ct in ev.MainCoefficients.Values from r in ct.Rows.Values from bg in r.Groups.Values from b in bg.Coefficients.Values select b).ToList();
            //ставки из лайва
            var cbets = (from ev in events from ct in ev.ExtraCoefficients.Values from r in ct.Rows.Values from bg in r.Groups.Values from b in bg.Coefficients.Values select b).ToList();

            // Union removes a bet that appears in both the main and extra tables, so each
            // coefficient is matched at most once.
            var allbets = lbets.Union(cbets).ToList();

            #endregion устаревшие состояния ставок

            // Holds bets whose LinkedValue changed, mapped to the item they belong to; Add throws
            // if two items resolve to the same bet object.
            var cachedBetCoefficients = new Dictionary<BetCoefficient, CommonCartItem>();

            foreach (var item in c.Items.Values)
            {

                #region коэффициенты и заблочки

                var curBet = GetActualBet(item, allbets);

                if (curBet != null)
                {
                    // An item edited after the bet's last change keeps its own value, unless the
                    // linked value differs.
                    if (item.ModifyDate > curBet.ModifyDate && curBet.LinkedValue == item.LinkedValue)
                    {
                        continue;
                    }

                    item.CoefficientValue = curBet.Value;

                    // A new linked value marks the item as changed upward and resets its starting
                    // coefficient to the current one, so the symbol must be fetched again.
                    if (curBet.LinkedValue != item.LinkedValue)
                    {
                        item.SymbolChange = ChangeDirection.Up;
                        item.FirstCoefficientValue = item.CoefficientValue;
                        cachedBetCoefficients.Add(curBet, item);
                    }

                    // Four Parent links climb from the bet through group, row and coefficient
                    // table back to the event it was drawn from.
                    UpdateCartItemBettingStatusByEvent(curBet.Parent.Parent.Parent.Parent, item, true, c);
                }
                else
                {

                    //обновление ставок без коэффициентов

                    var evt = (from st in d.Values from ch in st.Championships.Values from ev in ch.Events.Values select ev).ToList().Where(x => x.Id == item.EventId).FirstOrDefault();
                    // evt is null when no event in the snapshot has this EventId; it is still
                    // passed, with false marking that no coefficient was found.
                    UpdateCartItemBettingStatusByEvent(evt, item, false, c);

                }

                #endregion
            }


            #region запрос обозначений (символов)

            if (cachedBetCoefficients.Count > 0)
            {
                var v = await CartItemSymbolsTaskAsync(CancellationToken.None, cachedBetCoefficients.Keys.ToList(),
                    c is LiveCart, LanguageMapper.CurrentLanguage);

                if (v.Error == null)
                {
                    //если полученные обозначения относятся к нашим ставкам, то присвоить их айтемам корзины 
                    foreach (var cts in v.SymbolElements)
                    {
                        string betId;

                        try
                        {
                            // The symbol key's text before the first underscore is taken as the
                            // bet id, e.g. "123_x" gives "123".
                            betId = cts.Key.Split(new[] { '_' }).FirstOrDefault();
                        }
                        catch (Exception)
                        {
                            betId = null;
                        }

                        var curCachedBetCoefficient = cachedBetCoefficients.Where(a => Convert.ToString(a.Key.IdBet) == betId).FirstOrDefault();

                        // With no matching bet, FirstOrDefault returns a default pair whose Value
                        // is null, so that symbol is ignored.
                        if (curCachedBetCoefficient.Value != null)
                        {
                            curCachedBetCoefficient.Value.LinkedValue = curCachedBetCoefficient.Key.LinkedValue;
                            curCachedBetCoefficient.Value.LinkedValue1 = curCachedBetCoefficient.Key.LinkedValue1;
                            curCachedBetCoefficient.Value.LinkedValue2 = curCachedBetCoefficient.Key.LinkedValue2;                            
                            curCachedBetCoefficient.Value.Symbol = cts.Value;

                            // If the new linked value equals the item's first one, the change
                            // marker is cleared.
                            if (curCachedBetCoefficient.Value.LinkedValue == curCachedBetCoefficient.Value.FirstLinkedValue)
                            {
                                curCachedBetCoefficient.Value.SymbolChange = ChangeDirection.None;
                            }
                        }
                    }
                }
            }

            #endregion


            #region обновить коэффициенты системы

            //для экспресса 
            foreach (CommonBetSystem bs2 in c.Systems.Values)
            {
                // A system with Id 2 is priced as an express from all items; any other Id uses its
                // ExpressSize and VariantsCount.
                if (bs2.Id == 2)
                {
                    var isLive = c is LiveCart;

                    bs2.FirstCoefficientValue = Convert.ToDouble(CoeffCalculator.CalculateExpressCoeff(c.Items.Values.Select(x => Convert.ToDecimal(x.FirstCoefficientValue)), isLive));

                    bs2.OverallCoefficientValue = Convert.ToDouble(CoeffCalculator.CalculateExpressCoeff(c.Items.Values.Select(x => Convert.ToDecimal(x.CoefficientValue)), isLive));

                }
                //для системы 
                else
                {
                    bs2.FirstCoefficientValue = Convert.ToDouble(CoeffCalculator.CalculateSystemCoeff(bs2.ExpressSize, bs2.VariantsCount, c.Items.Values.Select(x => Convert.ToDecimal(x.FirstCoefficientValue))));

                    bs2.OverallCoefficientValue = Convert.ToDouble(CoeffCalculator.CalculateSystemCoeff(bs2.ExpressSize, bs2.VariantsCount, c.Items.Values.Select(x => Convert.ToDecimal(x.CoefficientValue))));                    
                }
            }

            #endregion

            // The refreshed cart is stored back and only the event for its own kind is raised.
            if (c is LiveCart)
            {
                liveCart = c as LiveCart;
                LiveCartChanged?.Invoke();
            }
            else
            {
                if (c is Cart)
                {
                    cart = c as Cart;
                    CartChanged?.Invoke();
                }
            }

        }

        #endregion


    }
}
