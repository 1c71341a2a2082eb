/*
 * Turns reply dictionaries from cart API calls into cart event-argument objects. Each parser works
 * only when the call carried no error. It builds a Cart, reads the timestamp and bonus percent
 * through ParseCartError, then passes the reply to ParseCartChecked; the checkout parser also
 * fills a CommonCart and maps per-key error codes. An exception during parsing is logged, the cart
 * is dropped and the call's error becomes a parse error, so callers get a null cart plus that
 * error.
 */
using System;
using System.Collections.Generic;
using Core.BL;
using Core.BL.Managers;
using Core.DL;

namespace Core.DAL
{
	public partial class CartManager
	{
		private BL.Managers.CartManager.CartCheckoutCompletedEventArgs CartCalculateCompleted(ApiCallCompletedEventArgs a)
		{
			Cart cart = null;
			CommonCart count = null;
			// Starts as GeneralError so a call that failed or could not be parsed still reports a
			// status.
			BL.Managers.CartManager.CartCheckoutCompletedEventArgs.ActionStatus lastCheckoutCompletedStatus = BL.Managers.CartManager.CartCheckoutCompletedEventArgs.ActionStatus.GeneralError;
			BL.Managers.CartManager.CommonCheckoutCompletedEventArgs.RequestInfo requestInfo = null;
			if (a.Error == null)
			{
				try
				{
					BaseParser.CheckAttribute(a.Reply, "success", typeof(long), "data");
					// The success value is read as a long and narrowed to int before the enum
					// cast, so a reply success of 2 becomes ActionStatus value 2.
					lastCheckoutCompletedStatus = (BL.Managers.CartManager.CartCheckoutCompletedEventArgs.ActionStatus)(int)((long)a.Reply["success"]);
					cart = new Cart();
					cart.LastCheckoutCompletedStatus = lastCheckoutCompletedStatus;
					count = new CommonCart();
					ParseCartError(a.Reply, cart);
					ParseCartChecked(a.Reply, cart, false);
					if (lastCheckoutCompletedStatus == BL.Managers.CartManager.CartCheckoutCompletedEventArgs.ActionStatus.LineChanged)
					{
						// Sorting happens only for LineChanged and only after ParseCartChecked has
						// filled the items.
						SortCartItemsByChanges(cart);
					}
					ParseSuccessItems(a.Reply, count);
					ParseCommonCartSystems(a.Reply, count, out requestInfo);
					// Each key in the optional errors map is parsed as a number and looked up
					// first among items, then among systems. For example, {"17": 3} with item 17
					// present sets that item's CheckoutError to 3. Keys that are not numbers or
					// not found are only logged.
					if (BaseParser.HasOptionalAttribute(a.Reply, "errors", typeof(Dictionary<string, object>), "data"))
					{
						var enumerator = (a.Reply["errors"] as Dictionary<string, object>).GetEnumerator();
						try
						{
							while (enumerator.MoveNext())
							{
								var current = enumerator.Current;
								long num1 = 0L;
								if (!long.TryParse(current.Key, out num1))
								{
									Logging.Warning("[Cart] Cart error item not number: {0}", new object[] { current.Key });
								}
								else
								{
									// A value that cannot be converted throws here, and the catch
									// below turns it into a parse error.
									var num2 = Convert.ToInt32(current.Value);
									if (cart.Items.ContainsKey(num1))
									{
										cart.Items[num1].CheckoutError = num2;
									}
									else if (!cart.Systems.ContainsKey(num1))
									{
										Logging.Warning("[Cart][WARN]Checkout key not found, key={0}", new object[] { current.Key });
									}
									else
									{
										cart.Systems[num1].CheckoutError = (BL.Managers.CartManager.CartCheckoutCompletedEventArgs.CartSystemStatus)num2;
									}
								}
							}
						}
						finally
						{
							enumerator.Dispose();
						}
					}
				}
				catch (Exception exception3)
				{
					// The cart is set to null, but count and requestInfo keep whatever was parsed
					// before the failure.
					Logging.Error(exception3.Message);
					cart = null;
					a.Error = new CallError(CallError.ErrorTypes.Parse, CallError.ErrorCodes.Parsing, a.Url, exception3.Message, null, null);
				}
			}
			// Request stays null if parsing stopped before ParseCommonCartSystems ran.
			return new BL.Managers.CartManager.CartCheckoutCompletedEventArgs(cart, count, lastCheckoutCompletedStatus, a.Error)
			{
				Request = requestInfo
			};
		}

		public static BL.Managers.CartManager.CartListItemsCompletedEventArgs ParseCartListItemsCompleted(ApiCallCompletedEventArgs args)
		{
			Cart cart = null;
			if (args.Error == null)
			{
				try
				{
					cart = new Cart();
					BaseParser.CheckAttribute(args.Reply, "timestamp", typeof(long), "data");
					ParseCartError(args.Reply, cart);
					ParseCartChecked(args.Reply, cart, false);
				}
				catch (Exception exception3)
				{
					Logging.Error(exception3.Message);
					cart = null;
					args.Error = new CallError(CallError.ErrorTypes.Parse, CallError.ErrorCodes.Parsing, args.Url, exception3.Message, null, null);
				}
			}
			return new BL.Managers.CartManager.CartListItemsCompletedEventArgs(cart, args.Error);
		}

		private BL.Managers.CartManager.CartCheckListCompletedEventArgs CartCheckListCompleted(ApiCallCompletedEventArgs a)
		{
			Cart cart = null;
			if (a.Error == null)
			{
				try
				{
					cart = new Cart();
					ParseCartError(a.Reply, cart);
					// Unlike the other two parsers, this one passes true to ParseCartChecked.
					ParseCartChecked(a.Reply, cart, true);
				}
				catch (Exception exception3)
				{
					Logging.Error(exception3.Message);
					cart = null;
					a.Error = new CallError(CallError.ErrorTypes.Parse, CallError.ErrorCodes.Parsing, a.Url, exception3.Message, null, null);
				}
			}
			return new BL.Managers.CartManager.CartCheckListCompletedEventArgs(cart, a.Error);
		}

		private static void ParseCartError(Dictionary<string, object> reply, Cart czrt)
		{
			BaseParser.CheckAttribute(reply, "timestamp", typeof(long), "data");
			czrt.TimeStamp = (long)reply["timestamp"];
			// This writes a static member, so every CommonCart sees the latest reply's value. A
			// missing bonusPercent resets it to 0.
			CommonCart.BonusPercent = BaseParser.HasOptionalAttribute(reply, "bonusPercent", typeof(double), "data") ? Convert.ToDouble(reply["bonusPercent"]) : 0;
		}
	}
}
