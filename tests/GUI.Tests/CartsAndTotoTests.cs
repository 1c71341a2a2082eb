using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Android.Content;
using Core.BL;
using GUIAndroid.Screens;
using GUIAndroidService;
using Server.Areas;
using Xunit;

namespace GUI.Tests
{
	/// <summary>
	/// The line cart, the live cart and the toto, as a user does them on the device (seed users linecart@, livecart@ and
	/// toto@test.example, whose carts the server's seed fills).
	/// </summary>
	[Collection("phone")]
	public class CartsAndTotoTests
	{
		readonly PhoneFixture fixture;

		public CartsAndTotoTests(PhoneFixture fixture)
		{
			this.fixture = fixture;
		}

		void Done()
		{
			fixture.LogOut();
		}

		static double Balance(string drawer)
		{
			return double.Parse(Regex.Match(drawer, "Balance: ([0-9.]+)").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
		}

		[Fact]
		public void LineCartListsTheSeedItemsAndTakesStakesUpToTheBlockedCheckout()
		{
			var phone = fixture.Phone;
			try
			{
				string dashboard = fixture.LogIn("linecart@test.example", "linecart-pass");
				Assert.Contains("cart_line_counter \"3\"", dashboard);

				fixture.Opens("tap layout_cart_line", "CartListItems", "listViewCart [3 items]", "SelectionName_TextView \"Arsenal - Chelsea\"", "Symbol_TextView \"SKA\"");
				string singles = fixture.Opens("tap buttonAddSlip", "CartEditCheckout", "TextView \"SINGLES\" [selected]", "tvAcceptanceMode \"1 - 500 €\"", "btnCheckout", "chbxClearCartAfterCheckout");
				Assert.Contains("[disabled]", singles.Split('\n').Single(l => l.Contains("btnCheckout")));
				string staked = phone.Run("type etSum 10");
				Assert.DoesNotContain("[disabled]", staked.Split('\n').Single(l => l.Contains("btnCheckout")));
				Assert.Contains("tv_single_amount_value", phone.Run("item pager 1"));
				string systems = phone.Run("item pager 2");
				Assert.Contains("items: [0] System 2/3", systems);
				Assert.Contains("tvSystemCoef \"4.455\"", systems);
				// Placing the bets is where the line checkout stops: its request to CheckoutService is named by a hidden
				// string (d.a(15114)), which the service's actions don't match.
			}
			finally
			{
				Done();
			}
		}

		[Fact]
		public void LiveCartCheckoutPlacesTheBetAndShowsTheResult()
		{
			var phone = fixture.Phone;
			try
			{
				fixture.LogIn("livecart@test.example", "livecart-pass");
				double before = Balance(phone.Run("menu home"));
				phone.Run("back");

				fixture.Opens("tap layout_cart_live", "LiveCartEditCheckout", "tvTitle \"Leeds - Wolves\"", "tvAcceptanceMode \"2.00-200€\"", "TextView \"EXPRESS\"");
				phone.Run("type etSum 10");
				string result = fixture.Opens("tap btnCheckout", "LiveCartCheckoutCompleted", "toolbar_title \"Checkout completed\"", "tv_checkout_completed_status \"Your bets have been processed\"",
					"tv_item_counter_verified \"1\"", "lv_cart_checkouted_items [1 items]");
				Assert.Contains("SelectionName_TextView \"Leeds - Wolves\"", result);
				Assert.Contains("SelectionAmountLabel_TextView \"10 €\"", result);
				Assert.Contains("Event_Label_TextView \"Premier League\"", result);

				fixture.Opens("tap btn_cart", "LiveCartEditCheckout");
				string drawer = phone.Run("menu home");
				Assert.Equal(before - 10, Balance(drawer));
				Assert.Contains("Open bets: 10.00 €", drawer);
				phone.Run("item listViewMenu 0");
				fixture.Opens("item listViewMenu 0.0", "CurrentBets", "CoefficientShowing \"2.6\"", "BetSumShowing \"10, €\"");
			}
			finally
			{
				Done();
			}
		}

		[Fact]
		public void TotoDrawsPickAndPayFinishedDrawPrizesWinningBetsAndRules()
		{
			var phone = fixture.Phone;
			try
			{
				fixture.LogIn("toto@test.example", "toto-pass");
				fixture.Opens("tap layout_menu_toto", "CurrentTotoSelect", "toto_types_list [1 items]", "totoTextViewName \"12\"");
				fixture.Opens("tap take_with_coupon_button", "CommonWebScreen", "webView \"Toto rules\\nToto rules\\n\\nPick the outcome of every event of the draw");
				phone.Run("back");

				fixture.Opens("item toto_types_list 0", "CurrentTotoItems", "toolbar_title \"Toto\"", "name \"Premier League\"", "event_name \"Arsenal - Chelsea\"", "event_name \"Sevilla - Valencia\"",
					"activity_current_toto_items__toto_min_bet_value \"10 €\"");
				Assert.Contains("Place bet (1 selections)", phone.Run("menu menu_bets_activity_show_drawer"));
				phone.Run("type fragment_checkout_bottom__edit_text 10");
				string receipt = fixture.Opens("tap activity_current_toto_items__btn_checkout", "TotoCheckoutCompleted", "toolbar_title \"Checkout completed\"", "toto_receipt_sum \"10 €\"", "toto_listview [5 items]",
					"toto_descr_event \"Everton - Fulham\"");
				Assert.Equal(3, Regex.Matches(receipt, "toto_descr_checked_bets \"[1X2]\"").Count);
				fixture.Opens("tap toto_receipt_more", "CurrentTotoSelect");

				fixture.Opens("tap completed_coupons_button", "CompletedTotoSelect", "totoTextViewName \"11\"");
				fixture.Opens("item recycler 0", "CompletedTotoDistribution", "toolbar_title \"Prize distribution\"", "cbt_prize_fund \"4000.00│", "cbt_coupon_name \"Leeds - Wolves\"", "ctb_event_result \"2:0\"",
					"ctb_distribution_earnings \"40\"");
				string prizes = phone.Run("tap cbt_prize_fund");
				Assert.Contains("ListViewPrizeDistribution [4 items]", prizes);
				Assert.Contains("prizeDistributionTextCountSuccess \"3\"", prizes);
				phone.Run("tap \"OK\"");
				fixture.Opens("tap bti_coupon_info_repeat", "CompletedTotoWonBets", "tvName \"11\"", "lvWonBets [1 items]", "toto_champname \"11/1\"", "sum_to_pay \"4000\"");
			}
			finally
			{
				Done();
			}
		}

		/// <summary>
		/// The line checkout's result screen: only the line checkout opens it (blocked by a hidden string), so it is
		/// started here as CheckoutService's notification starts it, with the checked-out items under their extra.
		/// </summary>
		[Fact]
		public void TheLineCheckoutResultScreenOpensWithTheItemsItIsGiven()
		{
			var phone = fixture.Phone;
			try
			{
				fixture.LogIn("linecart@test.example", "linecart-pass");
				var item = new Cart.CartItem { Id = 50101, Name = "Arsenal - Chelsea", Symbol = "Arsenal", CoefficientValue = 1.85, Sum = 5, CheckoutInfo = CheckoutState.Accepted };
				var items = new CommonCheckoutedItems { CheckoutMode = CheckoutMode.Odinar, SuccessCart = new CommonCart() };
				items.SuccessCart.Items.Add(item.Id, item);
				items.SingleItems.Add(item.Id, item);
				var activity = phone.CurrentActivity;
				activity.RunOnUiThread(() => activity.StartActivity(new Intent(activity, typeof(CartCheckoutCompleted))
					.PutExtra(CheckoutService.EXTRA_CHECKOUT_RESULT_ITEMS, Core.Serializer.BinarySerializeObject(items))));
				fixture.Opens("wait 100", "CartCheckoutCompleted", "tv_item_counter_verified \"1\"", "SelectionName_TextView \"Arsenal - Chelsea\"", "btn_cart");
			}
			finally
			{
				Done();
			}
		}

		[Fact]
		public void LiveCheckoutRefusedForAMovedOddKeepsTheCartAndTheBalance()
		{
			var phone = fixture.Phone;
			Carts carts = fixture.Server.Api.Areas.OfType<Carts>().Single();
			try
			{
				fixture.LogIn("livecart@test.example", "livecart-pass");
				double before = Balance(phone.Run("menu home"));
				phone.Run("back");
				phone.Run("tap layout_cart_live");
				phone.Run("item pager 1");
				phone.Run("type etExpressSum 10");
				carts.SetCoefficient(52012, 1.65);

				string refused = phone.Run("tap btnCheckout");

				Assert.StartsWith("== LiveCartEditCheckout ", refused);
				Assert.Contains("Checkout error\\nThe odds have changed", refused);
				phone.Run("tap \"OK\"");
				Assert.Equal(before, Balance(phone.Run("menu home")));
				phone.Run("back");
			}
			finally
			{
				carts.SetCoefficient(52012, 1.7);
				Done();
			}
		}

		[Fact]
		public void TotoSlipWithAnEventLeftUnpickedIsRefusedBeforeAnyRequest()
		{
			var phone = fixture.Phone;
			try
			{
				fixture.LogIn("toto@test.example", "toto-pass");
				phone.Run("tap layout_menu_toto");
				phone.Run("item toto_types_list 0");
				// All three outcomes of the first event and none of the other two: as many picks as events, so the
				// button lets the slip through (3 lines, least stake 30) and the screen itself must refuse it.
				phone.Run("tap first_checkbox");
				phone.Run("tap draw_checkbox");
				phone.Run("tap second_checkbox");
				Assert.Contains("toto_min_bet_value \"30 €\"", phone.Run("type fragment_checkout_bottom__edit_text 30"));

				string refused = phone.Run("tap activity_current_toto_items__btn_checkout");

				Assert.StartsWith("== CurrentTotoItems ", refused);
				Assert.Contains("The bet was not placed", refused);
				phone.Run("tap \"OK\"");
			}
			finally
			{
				Done();
			}
		}
	}
}
