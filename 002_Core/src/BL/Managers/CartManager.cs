/*
 * Holds the app's live cart and regular cart as shared static state, and reconciles their items
 * with a newer cart from the server. UpdateCartItemsAfterCheckout either replaces a stored cart
 * reference with NewCart or copies NewCart values onto OldCart items that have the same EventId.
 * MergeAddCartItem records the coefficient seen when an item was added, marks whether its linked
 * value moved, and then copies NewCart's values onto the matching OldCart item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using fastJSON;
using WebSocket4Net;
using Core.DL;
using System.Linq.Expressions;
using ModernHttpClient;
namespace Core.BL.Managers
{
	public static partial class CartManager
	{
		public static event LiveCartChangedHandler LiveCartChanged;
		public static event CartChangedHandler CartChanged;
		public static event CheckoutCompletedHandler CheckoutCompleted;


		const long LiveCartSpanTime = 30;

		const int LiveCartCheckCount = 1000;

		static List<string> oldRecommended = null;

		static List<string> newRecommended = null;

		static List<string> countCommodityExpired=null;

		/// <summary>
		/// Both methods compare their OldCart argument with liveCart and cart by reference to
		/// decide whether to swap or merge.
		/// </summary>
		public static LiveCart liveCart;

		public static Cart cart;

		static Dictionary<long, CartItemState> firstStateMap;

		static Dictionary<long, CartItemState> secondStateMap;

		static Dictionary<long, CartItemState> thirdStateMap;

		static Dictionary<long, CartItemState> fourthStateMap;

		public static void UpdateCartItemsAfterCheckout(CommonCart OldCart, CommonCart NewCart)
		{
			// When this setting is off and OldCart is the live cart, the stored reference is
			// replaced and nothing is merged. When it is on, the same live cart object is kept and
			// updated below. The next check does the same for the regular cart.
			if (!SettingsManager.IsSettingEnabled("EXPERIMENTAL_StaySameCartLivecart"))
			{
				if (OldCart == liveCart)
				{
					liveCart = (LiveCart)NewCart;
					return;
				}
			}

			if (!SettingsManager.IsSettingEnabled("OneCartUseAlways"))
			{
				if (OldCart == cart)
				{
					cart = (Cart)NewCart;
					return;
				}
			}

			if (OldCart == null || NewCart == null)
				return;

			if (OldCart.Items.Count <= 0)
				return;

			foreach (var item1 in NewCart.Items.Values)
			{
				// Items are matched by EventId; new items with no match are not added, and old
				// items missing from NewCart are kept.
				var item = item1;

				var oldItem = OldCart.Items.Where(x => x.Value.EventId == item.EventId).Select(x => x.Value).FirstOrDefault();
				if (oldItem != null)
				{
					// An equal ModifyDate still copies. For example, old 10 and new 12 copies, but
					// old 12 and new 10 keeps the old values.
					if (oldItem.ModifyDate <= item.ModifyDate)
					{
						oldItem.CoefficientValue = item.CoefficientValue;
						oldItem.LinkedValue = item.LinkedValue;
						oldItem.LinkedValue2 = item.LinkedValue2;
						oldItem.Symbol = item.Symbol;
						oldItem.ModifyDate = item.ModifyDate;
						oldItem.Group = item.Group;
						oldItem.LinkedValue1 = item.LinkedValue1;
						oldItem.ColName = item.ColName;
						oldItem.IsActive = item.IsActive;
					}
				}

			}
		}

		public static void MergeAddCartItem(CommonCart OldCart, CommonCart NewCart, long EventId, long Possition, 
		                                    double CoeffValue, double? LinkedValue)
		{
			// In the same-cart modes the NewCart item is marked first, because NewCart itself may
			// be the object the caller goes on to use.
			if ((SettingsManager.IsSettingEnabled("EXPERIMENTAL_StaySameCartLivecart") && OldCart == liveCart)
			    || (SettingsManager.IsSettingEnabled("OneCartUseAlways") && OldCart == cart))
			{
				if (NewCart != null && NewCart.Items.Count > 0)
				{
					var curNewItem = NewCart.Items.Values.Where(v => v.EventId == EventId).FirstOrDefault();
					if (curNewItem != null)
					{
						//Если значения одинаковые, то при хзменении коэфа он не будет подсвечиватьс яв другую сторону!
						if (LinkedValue == curNewItem.LinkedValue)
						{
							curNewItem.FirstCoefficientValue = CoeffValue;
						}
						// Any difference gives Up, whichever way the value moved and including
						// null against a value.
						curNewItem.SymbolChange =  curNewItem.LinkedValue != LinkedValue ? ChangeDirection.Up : ChangeDirection.Equals;
					}
				}
			}


			if (OldCart == null || NewCart == null)
				return;

			// An empty NewCart, or an EventId or Possition of zero or less, ends the merge here.
			if (OldCart == null || NewCart == null || NewCart.Items.Count <= 0 || EventId <= 0 || Possition <= 0)
				return;

			var existingItem = OldCart.Items.Values.Where(x => x.EventId == EventId).FirstOrDefault();
			var newItem = NewCart.Items.Values.Where(x=>x.EventId == EventId).FirstOrDefault();

			// If only the new item exists, it gets the marks, but OldCart gains no new item.
			if (existingItem == null || newItem == null)
			{
				if (newItem != null)
				{
					newItem.FirstCoefficientValue = CoeffValue;
					newItem.SymbolChange = newItem.LinkedValue != LinkedValue ? ChangeDirection.Up : ChangeDirection.Equals;
				}
				return;
			}

			existingItem.CoefficientValue = newItem.CoefficientValue;
			// This takes the caller's CoeffValue, not newItem's. SymbolChange is worked out before
			// existingItem.LinkedValue is overwritten.
			existingItem.FirstCoefficientValue = CoeffValue;
			existingItem.Symbol = newItem.Symbol;
			existingItem.SymbolChange =  newItem.LinkedValue != LinkedValue ? ChangeDirection.Up : ChangeDirection.Equals;
			existingItem.LinkedValue = newItem.LinkedValue;
			existingItem.LinkedValue2 = newItem.LinkedValue2;
			existingItem.IsActive = newItem.IsActive;
			existingItem.ColName = newItem.ColName;
			existingItem.LinkedValue1 = newItem.LinkedValue1;
			existingItem.Group = newItem.Group;
		}
	}
}
