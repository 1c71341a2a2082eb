/*
 * Stores a cart's items and bet systems keyed by id, along with static confirmation settings that
 * every cart shares. AgreeConfirmNeeded reads those settings against the items that can currently
 * check out, to decide whether incoming symbol or coefficient changes need the user's approval.
 * Assigning AgreeConfirmNeeded clears the recorded changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core.BL.Managers;

namespace Core.BL
{
	[Serializable]
	public class CommonCart
	{
		/// <summary>
		/// Static, so one switch covers every cart; when it is false, item setters store a new
		/// BettingStatus without raising PropertyChanged.
		/// </summary>
		public static bool IsRaiseItemChangesEnabled = true;

		/// <summary>
		/// Local broadcasts on which the cart tabs redraw when an item's event or its status changes: the app's cart
		/// repaint (CheckoutService.ACTION_CART_REPAINT_NEEDED), which covers both.
		/// </summary>
		public const string CartEventChanged = "com.beltetra.full.checkout.CART_REPAINT_NEEDED";
		public const string CartEventStatusChanged = CartEventChanged;

		public long TimeStamp { get; set; }
		public Dictionary<long, CommonCartItem> Items { get; set; }
		public Dictionary<long, CommonBetSystem> Systems { get; set; }

		public CommonCart()
		{
			TimeStamp = 0;
			Items = new Dictionary<long, CommonCartItem>();
			// A new cart always starts with one system, id 2, with a single variant.
			Systems = new Dictionary<long, CommonBetSystem>
			{
				{2, new CommonBetSystem {Id = 2, Name = "Ординар", VariantsCount = 1}}
			};
		}

		#region Настройки подтверждения корзины

		/// <summary>
		/// Static, so these choices apply to every cart at once.
		/// </summary>
		public static bool AgreeCoeffIncrease;
		public static bool AgreeCoeffChanges;
		public static bool AgreeSymbolChanges;
		static double? bonusPercent;

		public static double? BonusPercent
		{
			get { return bonusPercent; }
			// Values are clamped to 0..100, so 150 is stored as 100 and -5 as 0; null is stored as
			// null because both comparisons are false for it.
			set
			{
				if (bonusPercent == value)
					return;

				if (value > 100)
				{
					bonusPercent = 100;
					return;
				}

				if (value < 0)
				{
					bonusPercent = 0;
					return;
				}
				bonusPercent = value;
			}
		}

		/// <summary>
		/// Получить необходимость подтверждать принятие изменений
		/// </summary>
		/// <returns>True - необходимо подтверждать, False - нет необходимости</returns>
		public bool AgreeConfirmNeeded
		{
			get
			{
				// A disabled setting for the cart's own type means no confirmation, whatever has
				// changed.
				if (this is LiveCart && !SettingsManager.IsSettingEnabled(Settings.ttlIncomingChangesLive))
					return false;
				if (this is Cart && !SettingsManager.IsSettingEnabled(Settings.ttlIncomingChanges))
					return false;

				var isRequiredConfirmation = false;

				// Only items that pass CanItemCheckout are checked. For example, with
				// AgreeCoeffIncrease set and one item's coefficient going up, nothing returns true
				// and the result is false.
				var itemsChanges = Items.Values.Where(a => a.CanItemCheckout()).ToList();
				if (itemsChanges != null && itemsChanges.Count > 0)
				{
					if (!AgreeSymbolChanges && itemsChanges.Count(a => a.SymbolChange != ChangeDirection.None) > 0)
						return true;
					if (AgreeCoeffChanges)
						return false;

					if (AgreeCoeffIncrease)
					{
						if (itemsChanges.Count(a => a.CoefficientChange == ChangeDirection.Down) > 0)
							return true;
					}
					else if (itemsChanges.Count(a => a.CoefficientChange != ChangeDirection.None) > 0)
						return true;
				}

				return isRequiredConfirmation;
			}
			// Whatever value is assigned, this resets changes on each item and then on each
			// system; it returns early if Items is null.
			set
			{
				if (Items == null)
					return;

				foreach (var ci in Items.Values)
					ci.ResetChanges();
				foreach (var bs in Systems.Values)
					bs.ResetChanges();
			}
		}

		#endregion
	}
}
