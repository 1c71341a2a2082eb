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

		/// <summary>
		/// The invariant culture keeps "." as the decimal point on any device culture. If the
		/// drawer shows no balance, the parse throws.
		/// </summary>
		static double Balance(string drawer)
		{
			return double.Parse(Regex.Match(drawer, "Balance: ([0-9.]+)").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
		}

		[Fact]
		public void LineCartCheckoutOfSinglesExpressAndSystemShowsTheResultAndLowersTheBalance()
		{
			var phone = fixture.Phone;
			try
			{
				string dashboard = fixture.LogIn("linecart@test.example", "linecart-pass");
				// The seed fills this user's line cart with three selections. The cart is not
				// cleared by the checkouts below, so each one starts from these three.
				Assert.Contains("cart_line_counter \"3\"", dashboard);
				double before = Balance(phone.Run("menu home"));
				phone.Run("back");

				fixture.Opens("tap layout_cart_line", "CartListItems", "listViewCart [3 items]", "SelectionName_TextView \"Arsenal - Chelsea\"", "Symbol_TextView \"SKA\"");
				fixture.Opens("tap buttonAddSlip", "CartEditCheckout", "TextView \"SINGLES\" [selected]", "tvAcceptanceMode \"1 - 500 €\"", "chbxClearCartAfterCheckout");
				phone.Run("type etSum 10");
				fixture.Opens("tap btnCheckout", "CartCheckoutCompleted", "tv_item_counter_verified \"1\"", "lv_cart_checkouted_items [1 items]", "SelectionName_TextView \"Arsenal - Chelsea\"",
					"SelectionAmountLabel_TextView \"10 €\"");

				fixture.Opens("tap btn_cart", "MainScreen");
				phone.Run("tap layout_cart_line");
				phone.Run("tap buttonAddSlip");
				// The express: the product of the three coefficients, up to the least maximum stake.
				Assert.Contains("tv_single_amount_value \"Stake from 1 to 250 €\"", phone.Run("item pager 1"));
				phone.Run("type et_single_sum 5");
				// The 9.324 total is the product of the three coefficients.
				fixture.Opens("tap btn_checkout", "CartCheckoutCompleted", "tv_checkouted_total_coefficient \"9.324\"", "tv_checkouted_total_sum \"5 €\"", "lv_cart_checkouted_items [3 items]");

				phone.Run("tap btn_cart");
				phone.Run("tap layout_cart_line");
				phone.Run("tap buttonAddSlip");
				// Page 2 is the system, whose combined coefficient is shown before any stake is
				// entered.
				Assert.Contains("tvSystemCoef \"4.455\"", phone.Run("item pager 2"));
				phone.Run("type etSum 6");
				fixture.Opens("tap btnCheckout", "CartCheckoutCompleted", "tv_checkouted_type_sum \"System 2/3\"", "tv_checkouted_total_sum \"6 €\"");

				phone.Run("tap btn_cart");
				string drawer = phone.Run("menu home");
				// The stakes add up to 21: 10 for the single, 5 for the express and 6 for the
				// system.
				Assert.Equal(before - 21, Balance(drawer));
				Assert.Contains("Open bets: 21.00 €", drawer);
				fixture.Opens("item listViewMenu 0.0", "CurrentBets", "current_bets_list [3 items]");

				// A checkout that ends while no cart screen is open (the user left it) is told by a notification.
				phone.Run("tap layout_cart_line");
				// The service is started only after the user has returned to the dashboard, so no
				// cart screen is open and the result can only arrive as a notification.
				fixture.Home();
				var activity = phone.CurrentActivity;
				// StartService runs on the UI thread of the current activity, with the arguments
				// serialized the same way the app serializes them.
				activity.RunOnUiThread(() => activity.StartService(new Intent(activity, typeof(CheckoutService)).SetAction(CheckoutService.ACTION_CHECKOUT_OFFLINE_CART)
					.PutExtra(CheckoutService.EXTRA_CHECKOUT_PARAMS, Core.Serializer.BinarySerializeObject(new CheckoutOfflineArgs { checkoutMode = CheckoutMode.Express, complexSum = 4 }))));
				// The wait gives the service time to post its notification before the list is
				// read.
				phone.Run("wait 100");
				// The id of the "Bets placed" notification is read from the list, so that this
				// very notification can be opened.
				string placed = Regex.Match(phone.Run("notes"), @"\[(\d+)\] ""Bets placed""").Groups[1].Value;
				fixture.Opens("open " + placed, "CartCheckoutCompleted", "tv_checkouted_total_sum \"4 €\"", "lv_cart_checkouted_items [3 items]");

				phone.Run("tap btn_cart");
				phone.Run("tap layout_cart_line");
				phone.Run("tap buttonAddSlip");
				phone.Run("type etSum 490");
				string refused = phone.Run("tap btnCheckout");
				// A refused checkout stays on the edit screen with an error dialog and no progress
				// dialog left open.
				Assert.StartsWith("== CartEditCheckout ", refused);
				Assert.Contains("Checkout error\\nNot enough money on your account", refused);
				Assert.DoesNotContain("ProgressDialog", refused);
				phone.Run("tap \"OK\"");
				// The total is 25, the 21 from before plus the 4 of the notified express. The
				// refused 490 took nothing.
				Assert.Equal(before - 25, Balance(phone.Run("menu home")));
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

				// The seed fills this user's live cart with one selection.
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
				// The first drawer item expands to list the open bets.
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
				// The slip on the receipt has three picked outcomes.
				Assert.Equal(3, Regex.Matches(receipt, "toto_descr_checked_bets \"[1X2]\"").Count);
				fixture.Opens("tap toto_receipt_more", "CurrentTotoSelect");

				fixture.Opens("tap completed_coupons_button", "CompletedTotoSelect", "totoTextViewName \"11\"");
				fixture.Opens("item recycler 0", "CompletedTotoDistribution", "toolbar_title \"Prize distribution\"", "cbt_prize_fund \"4000.00│", "cbt_coupon_name \"Leeds - Wolves\"", "ctb_event_result \"2:0\"",
					"ctb_distribution_earnings \"40\"");
				// The prize fund opens the distribution dialog, which "OK" closes.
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
				// The coefficient is moved after the stake has been typed but before checkout, so
				// the app still sends the old one.
				carts.SetCoefficient(52012, 1.65);

				string refused = phone.Run("tap btnCheckout");

				Assert.StartsWith("== LiveCartEditCheckout ", refused);
				Assert.Contains("Checkout error\\nThe odds have changed", refused);
				phone.Run("tap \"OK\"");
				// A refusal leaves the balance untouched.
				Assert.Equal(before, Balance(phone.Run("menu home")));
				phone.Run("back");
			}
			finally
			{
				// This is the seeded coefficient that the other live cart tests expect.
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
				// All three outcomes of the first event and none of the other two: as many picks as events, but two
				// events have none, so the slip counts no selection (3 lines, least stake 30) and can't be paid.
				phone.Run("tap first_checkbox");
				phone.Run("tap draw_checkbox");
				phone.Run("tap second_checkbox");
				// The minimum stake follows the three lines: 3 × 10 € gives the 30 € shown.
				Assert.Contains("toto_min_bet_value \"30 €\"", phone.Run("type fragment_checkout_bottom__edit_text 30"));

				// The button refuses the tap itself, so no checkout request is made.
				Assert.Contains(" is disabled", phone.Run("tap activity_current_toto_items__btn_checkout"));
			}
			finally
			{
				Done();
			}
		}
	}
}
