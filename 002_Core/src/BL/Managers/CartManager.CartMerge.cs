/*
 * Merges a newer cart into the one already held, keeping the held item and system objects and
 * their order by modification date. MergeCartElements reads the IsFastBetEnabled setting and the
 * shared liveCart and cart fields. When the setting is off and the held cart is one of those
 * fields, the field is replaced instead of merged. After merging items, it recalculates each
 * system's coefficients with CoeffCalculator. GetActualBet finds the line bet that matches a cart
 * item, using the aed, aee and aef groups filled by the static constructor.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Core.BL.Managers
{
    public static partial class CartManager
    {
        /// <summary>
        /// Runs once before CartManager is first used. It fills the three name groups read by
        /// GetActualBet, then calls initializeCarts and subscribes a handler to
        /// AuthorizationManager.AuthorizationChanged.
        /// </summary>
        static CartManager()
        {
            aed = new List<string>
            {
                "Ф1(гол.)",
                "Ф2(гол.)",
                "Ф1(шайбы)",
                "Ф2(шайбы)",
                "Ф1",
                "Ф2"
            };

            aee = new List<string>
            {
                "Т(игр.)2",
                "Т(игр.)1",
                "ИТ1(н)",
                "ИТ1(гол.)",
                "ИТ2(н)",
                "ИТ2(гол.)"
            };

            aef = new List<string>
            {
                "ОТ(буллиты)",
                "ОТ(игр.время)",
                "Доп.время (Хозяева)",
                "Доп.время (Гости)",
                "Бол./мен. по времени"
            };

            initializeCarts();

            AuthorizationManager.AuthorizationChanged += authorized => { };
        }


        #region events

        /// <summary>
        /// Merges NewCart into OldCart in place, so existing objects stay the same. The order of
        /// steps matters: system filtering and coefficients read OldCart's item count and item
        /// values after the items have been merged.
        /// </summary>
        public static void MergeCartElements(CommonCart OldCart, CommonCart NewCart, bool IsCheckout = false)
        {
            // With IsFastBetEnabled off, the shared liveCart or cart field points to NewCart and
            // no merge happens. The cast throws if NewCart is not of the matching cart type.
            if (!SettingsManager.IsSettingEnabled("IsFastBetEnabled") && OldCart == liveCart)
            {
                liveCart = (LiveCart)NewCart;
                return;
            }

            if (!SettingsManager.IsSettingEnabled("IsFastBetEnabled") && OldCart == cart)
            {
                cart = (Cart)NewCart;
                return;
            }

                //Coppy List of elements , which is exist in new cart but not exist in old cart
                List<CommonCartItem> missingItems = NewCart.Items.Values.Where(x => !OldCart.Items.ContainsKey(x.Id)).ToList();

                //Remove previously absent odds
                var itemsToRemove = OldCart.Items.Values.Where(x => !NewCart.Items.ContainsKey(x.Id)).Select(x => x.Id).ToList();
                // Ids are collected into a list first, because removing from OldCart.Items while
                // enumerating it would throw.
                foreach (var itemToRemove in itemsToRemove)
                {
                    OldCart.Items.Remove(itemToRemove);
                }

                foreach (var item in OldCart.Items.Values)
                {
                    //Copy Old Value Which is Present in new cart
                    var newCartItem = NewCart.Items.Values.FirstOrDefault(x => x.Id == item.Id);

                    // Fields are copied only when the incoming item is at least as recent. If the
                    // held item's ModifyDate is later, it keeps all its values. Coefficient values
                    // are not part of this copy.
                    if (newCartItem != null && item.ModifyDate <= newCartItem.ModifyDate)
                    {
                        item.BeginDate = newCartItem.BeginDate;
                        item.ChampId = newCartItem.ChampId;
                        item.ChampName = newCartItem.ChampName;
                        item.CheckoutError = newCartItem.CheckoutError;
                        item.Id = newCartItem.Id;
                        item.IsActive = newCartItem.IsActive;
                        item.Name = newCartItem.Name;
                        item.ModifyDate = newCartItem.ModifyDate;
                        item.MaximumBet = newCartItem.MaximumBet;
                    }
                }

                //Copy new value to the old dictionary of items
                foreach (var item in missingItems)
                {
                    // Guards against a duplicate key, since Add throws if the id is already
                    // present.
                    if (!OldCart.Items.ContainsKey(item.Id))
                    {
                        OldCart.Items.Add(item.Id, item);
                    }
                }


                //Update old Cart's  Coefficient
                if (IsCheckout)
                   UpdateCartItemsAfterCheckout(OldCart, NewCart);


                //Take the not empty systems
                List<CommonBetSystem> missingSystems = NewCart.Systems.Values.Where(x => !OldCart.Systems.ContainsKey(x.Id) && x.ExpressSize <= OldCart.Items.Count).ToList();



                //Remove previously absent systems
                if (OldCart is LiveCart || !IsCheckout)
                {
                    // Drops systems that need more items than the cart now holds. For example, a
                    // system with ExpressSize 4 is dropped once only 3 items remain. On a checkout
                    // merge of a non-live cart these systems are kept. Incoming systems pass the
                    // same size check against the merged item count before being added.
                    var systemsToRemove = OldCart.Systems.Values.Where(x=>x.ExpressSize > OldCart.Items.Count).Select(x =>x.Id).ToList();
                    foreach (var systemToRemove in systemsToRemove)
                    {
                        OldCart.Systems.Remove(systemToRemove);
                    }
                }



                //Update old Cart Systems
                foreach (var item in OldCart.Systems.Values)
                {
                    //Copy Old Value Which is Present in new cart
                    var newCartItem = NewCart.Systems.Values.FirstOrDefault(x => x.Id == item.Id);

                    // Only MaximumBet is taken from the incoming system. The coefficients are
                    // recomputed below from the merged items.
                    if (newCartItem != null)
                    {
                        item.MaximumBet = newCartItem.MaximumBet;
                    }

                    //Calculate express coefficient
                    if (item.Id == (long)BetSystemType.Express)
                    {
                        // The express coefficient combines every item in the cart twice: once from
                        // the first coefficients and once from the current ones. The live flag is
                        // passed on to the calculator.
                        bool isLive = OldCart is LiveCart;
                        item.FirstCoefficientValue = Convert.ToDouble(CoeffCalculator.CalculateExpressCoeff(OldCart.Items.Values.Select(x => Convert.ToDecimal(x.FirstCoefficientValue)), isLive));
                        item.OverallCoefficientValue =
                            Convert.ToDouble(CoeffCalculator.CalculateExpressCoeff(OldCart.Items.Values.Select(x => Convert.ToDecimal(x.CoefficientValue)), isLive));
                    }
                    else
                    {
                        // Other systems are computed from their ExpressSize and VariantsCount over
                        // all item coefficients, in the same first-and-current pair as express.
                        item.FirstCoefficientValue =
                        Convert.ToDouble(CoeffCalculator.CalculateSystemCoeff(item.ExpressSize, item.VariantsCount,
                        OldCart.Items.Values.Select(x => Convert.ToDecimal(x.FirstCoefficientValue))));

                        item.OverallCoefficientValue =
                        Convert.ToDouble(CoeffCalculator.CalculateSystemCoeff(item.ExpressSize, item.VariantsCount,
                        OldCart.Items.Values.Select(x => Convert.ToDecimal(x.CoefficientValue))));
                    }
                }




                // Systems added here were not in the coefficient loop above, so they keep the
                // values they carried in NewCart.
                foreach (var system in missingSystems)
                {
                    if (!OldCart.Systems.ContainsKey(system.Id))
                    {
                        OldCart.Systems.Add(system.Id, system);
                    }
                }


                // After the timestamp, Items is rebuilt as a new dictionary filled in descending
                // ModifyDate order. This replaces the dictionary reference held by OldCart.
                OldCart.TimeStamp = NewCart.TimeStamp;
            

            //sort elements by modification date
            OldCart.Items = OldCart.Items.Values.OrderByDescending(x => x.ModifyDate).ToDictionary(e => e.Id, e => e);

            
        }

        /// <summary>
        /// Sets a cart item's betting status from the event it belongs to. A missing event means
        /// Ended, and a non-active event means Suspended. When the event is active, the status is
        /// Ok and Exists decides IsActive.
        /// </summary>
        public static void UpdateCartItemBettingStatusByEvent(SportEvent Event, CommonCartItem CartItem, bool Exists, CommonCart CurrentCart)
        {
            if (!SettingsManager.IsSettingEnabled("IsFastBetEnabled") && CurrentCart == liveCart)
                return;

            if (!SettingsManager.IsSettingEnabled("IsFastBetEnabled") && CurrentCart == cart)
                return;



            // Only live cart items carry a betting status; any other item type returns unchanged.
            var item = CartItem as LiveCart.CartItem;

            if (item == null)
                return;

            if (Event == null)
            {
                item.BettingStatus = LiveCart.CartItem.EventBettingStatus.Ended;
                return;
            }

            // In the Ended and Suspended cases IsActive is left as it was; it is set only in the
            // active case below.
            if (Event.BettingStatus != SportEvent.EventBettingStatus.Active)
            {
                item.BettingStatus = LiveCart.CartItem.EventBettingStatus.Suspended;
                return;
            }

            item.BettingStatus = LiveCart.CartItem.EventBettingStatus.Ok;

            item.IsActive = Exists;


        }

        #endregion

        #region private methods

        /// <summary>
        /// With no group list, this returns the first line bet whose name equals the item's name.
        /// With a group list, it returns the first bet whose name is anywhere in that group. It
        /// returns null when nothing matches.
        /// </summary>
        private static BetCoefficient SelectBetByResultType(CommonCartItem cartItem, List<BetCoefficient> betsFromLine,
            double? valueToCompare, List<string> pGroupsIfNeed)
        {
            BetCoefficient candidate = null;


            if (pGroupsIfNeed == null)
                candidate = betsFromLine.FirstOrDefault(x => x.Name == cartItem.Name);
            else
                candidate = betsFromLine.FirstOrDefault(x => pGroupsIfNeed.Contains(x.Name));



            return candidate;
        }

        private static BetCoefficient GetActualBet(CommonCartItem cartItem, List<BetCoefficient> betsFromLine)
        {
            List<string> pGroupsIfNeed = null;
            double? val = null;


            // True when the item has no Group. In that case no group list is chosen, and matching
            // falls back to the item's own name.
            bool canBeChangedGroup = string.IsNullOrEmpty(cartItem.Group);



            //Прежде всего проверяем может ли поменяться ставка в принципе
            if (!string.IsNullOrEmpty(cartItem.ColName) && !canBeChangedGroup)
            {


                // A group list is chosen only when both ColName and Group are set. The lists are
                // checked in the order aed, aee, aef, and the first one containing Group is used.
                if (aed.Contains(cartItem.Group))
                {
                    pGroupsIfNeed = aed;
                }
                else if (aee.Contains(cartItem.Group))
                {
                    pGroupsIfNeed = aee;
                }
                else if (aef.Contains(cartItem.Group))
                {
                    pGroupsIfNeed = aef;
                }
            }

            //728: корректируем коэфф, если он поменялся.
            BetCoefficient candidate = null;

            // Items with a linked value try the lookup first. It is tried with FirstLinkedValue
            // when that value differs from LinkedValue, then with LinkedValue if no bet was found.
            if (cartItem.LinkedValue.HasValue)
            {
                val = cartItem.FirstLinkedValue;

                bool changed = val != cartItem.LinkedValue;


                if (changed)
                    candidate = SelectBetByResultType(cartItem, betsFromLine, cartItem.FirstLinkedValue, pGroupsIfNeed);


                if (candidate == null)
                    candidate = SelectBetByResultType(cartItem, betsFromLine, cartItem.LinkedValue, pGroupsIfNeed);
            }

            if (candidate != null)
                return candidate;

            List<BetCoefficient> candidates;

            if (pGroupsIfNeed != null)
                candidates = betsFromLine.Where(x => pGroupsIfNeed.Contains(x.Name)).ToList();
            else
                candidates = betsFromLine.Where(x => x.Name == cartItem.Name).ToList();

            // No bet with a matching name or group means the item has no counterpart in the line,
            // and null is returned.
            if (candidates == null || candidates.Count <= 0)
                return null;

            // Among several matches, a bet named like the item's ColName is preferred. For
            // example, with two group bets in the line where only the second has the ColName, the
            // second is returned; if neither has it, the first one is returned.
            if (candidates.Count > 1)
                candidate = candidates.FirstOrDefault(x => x.Name == cartItem.ColName);

            if (candidate == null)
                candidate = candidates.FirstOrDefault();

            return candidate;
        }
        #endregion



        public async static Task ApplyChangesToTheCart(CommonCart Cart, Dictionary<long, SportType> Data)
        {
        }
    }
}
