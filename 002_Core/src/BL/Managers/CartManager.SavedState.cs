/*
 * Snapshots the Sum, Bonus and bonus flag of each regular-cart and live-cart entry by key, and
 * later writes them back. initializeCarts builds both carts and the four maps the other methods
 * share. Each save method overwrites its own pair of maps, and the matching restore copies values
 * onto entries that are still present. The two carts use separate pairs of maps, so saving one
 * never touches the other's snapshot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core.DL;
using System.Threading.Tasks;
using System.Threading;

namespace Core.BL.Managers
{
    public static partial class CartManager
    {
        /// <summary>
        /// Replaces both carts and drops any earlier snapshot by creating new empty maps, so a
        /// restore right after this changes nothing.
        /// </summary>
        private static void initializeCarts()
        {
            liveCart = new LiveCart();
            cart = new Cart();

            // firstStateMap and secondStateMap hold regular cart items and systems. thirdStateMap and fourthStateMap hold the live cart's
            // items and systems.
            firstStateMap = new Dictionary<long, CartItemState>();
            secondStateMap = new Dictionary<long, CartItemState>();
            thirdStateMap = new Dictionary<long, CartItemState>();
            fourthStateMap = new Dictionary<long, CartItemState>();
        }

        private static void saveCartState()
        {
            // Clearing first is needed because Add below throws on a key that is already present;
            // it also drops entries removed from the cart since the last save.
            firstStateMap.Clear();
            secondStateMap.Clear();

            foreach (var item in cart.Items)
                firstStateMap.Add(item.Key, new CartItemState(item.Value.Sum, item.Value.Bonus, item.Value.IsBonusEnabled));
            foreach (var item in cart.Systems)
                secondStateMap.Add(item.Key, new CartItemState(item.Value.Sum, item.Value.Bonus, item.Value.IsBonusEnabled));
        }
        /// <summary>
        /// Only entries whose key was saved are reset; entries added after the save keep their
        /// values, and removed ones are not re-created. The snapshot is kept, so a second restore
        /// applies the same values again.
        /// </summary>
        private static void restoreCartState()
        {
            foreach (var item in cart.Items)
                if (firstStateMap.ContainsKey(item.Key))
                {
                    item.Value.Sum = firstStateMap[item.Key].Sum;
                    item.Value.Bonus = firstStateMap[item.Key].Bonus;
                    item.Value.IsBonusEnabled = firstStateMap[item.Key].BonusEnabled;
                }
            foreach (var item in cart.Systems)
                if (secondStateMap.ContainsKey(item.Key))
                {
                    item.Value.Sum = secondStateMap[item.Key].Sum;
                    item.Value.Bonus = secondStateMap[item.Key].Bonus;
                    item.Value.IsBonusEnabled = secondStateMap[item.Key].BonusEnabled;
                }
        }
        /// <summary>
        /// Same snapshot as saveCartState, taken over the live cart into the third and fourth maps.
        /// </summary>
        private static void saveLiveCartState()
        {
            thirdStateMap.Clear();
            fourthStateMap.Clear();

            foreach (var item in liveCart.Items)
                thirdStateMap.Add(item.Key, new CartItemState(item.Value.Sum, item.Value.Bonus, item.Value.IsBonusEnabled));
            foreach (var item in liveCart.Systems)
                fourthStateMap.Add(item.Key, new CartItemState(item.Value.Sum, item.Value.Bonus, item.Value.IsBonusEnabled));
        }
        /// <summary>
        /// Mirror of restoreCartState for the live cart, reading the third and fourth maps.
        /// </summary>
        private static void restoreLiveCartState()
        {
            foreach (var item in liveCart.Items)
                if (thirdStateMap.ContainsKey(item.Key))
                {
                    item.Value.Sum = thirdStateMap[item.Key].Sum;
                    item.Value.Bonus = thirdStateMap[item.Key].Bonus;
                    item.Value.IsBonusEnabled = thirdStateMap[item.Key].BonusEnabled;
                }
            foreach (var item in liveCart.Systems)
                if (fourthStateMap.ContainsKey(item.Key))
                {
                    item.Value.Sum = fourthStateMap[item.Key].Sum;
                    item.Value.Bonus = fourthStateMap[item.Key].Bonus;
                    item.Value.IsBonusEnabled = fourthStateMap[item.Key].BonusEnabled;
                }
        }

    }

}
