/*
 * Runs the system-bet page of the cart. It lists the cart items, offers a spinner of bet systems,
 * takes a stake, checks the stake against the selected system's limits and starts a system
 * checkout. OnAttach creates the list adapter, OnCreateView binds the views and wires the
 * handlers, and UpdateData refills the list and the spinner. The selected system lives on the host
 * activity, which is cast to CommonCartEditCheckout on every use. The spinner, text and click
 * handlers and AdjustCheckoutButtonAvailability all read the selected system from there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Core.BL;
using Core.BL.Managers;
using Core.DL;
using Core.Utils;

namespace GUIAndroid.Screens
{
	public class SystemsFragment : CommonCartFragment
	{
		#region Properties

		#region Adapter

		/// <summary>
		/// Created in OnAttach with an empty dictionary, so it already exists when OnCreateView
		/// assigns it to lv.
		/// </summary>
		public CartExpressItemsAdapter adapter;
		#endregion

		#region ListView

		public ListView lv;
		#endregion

		#region SpinnerView

		Spinner spinner;
		#endregion

		#region TextView

		TextView tvCoef;
		public EditText etSystemSum;
		TextView tvVariants;
		TextView tvRange;
		TextView tvWarning;
		TextView tvMessage;

		LinearLayout containerMessage;
		#endregion

		/// <summary>
		/// Backs the spinner: a spinner position is used directly as an index here, so both are
		/// rebuilt together in UpdateData.
		/// </summary>
		List<CommonBetSystem> systems;

		public bool IsVip;
		#endregion

		#region Methods

		/// <summary>
		/// Subscribes to the not-enough-money and reset events.
		/// </summary>
		public override System.Collections.Generic.List<string> GetReceiverActions()
		{
			List<string> tmp = new List<string>();
			tmp.Add(MyApp.CustomEvents.NotEnoughMoney);
			tmp.Add(MyApp.CustomEvents.ActionReset);
			return tmp;
		}

		protected override Dictionary<long, CommonCartItem> GetCartItems()
		{
			return CartManager.cart.Items;
		}

		protected override void UpdateData()
		{
			base.UpdateData();

			// The hint appears while the cart offers fewer than two systems, and
			// AdjustCheckoutButtonAvailability keeps checkout disabled in the same case.
			if (CartManager.cart.Systems.Count < 2)
				ShowHint(GetString(Resource.String.cart_must_add_items));
			else
				HideHint();

			adapter.SetData(CartManager.cart.Items);
			adapter.NotifyDataSetChanged();

			// The system whose Id is 2 is left out, and the rest are sorted by name. For example,
			// systems named B and A give spinner entries A, B, so position 0 selects A.
			systems = CartManager.cart.Systems.Values.Where(z => z.Id != 2).OrderBy(z => z.Name).ToList();

			spinner.Adapter = new ArrayAdapter<string>(Context, Resource.Layout.centered_spinner_text, systems.Select(z => z.Name).ToArray());
			((ArrayAdapter)spinner.Adapter).SetDropDownViewResource(Android.Resource.Layout.SimpleDropDownItem1Line);            

			AdjustCheckoutButtonAvailability();
		}

		public override void OnAttach(Android.Content.Context context)
		{
			base.OnAttach(context);

			// Deletion is handed to the host activity, and the list is refilled on a later
			// UpdateData.
			adapter = new CartExpressItemsAdapter(Activity, new Dictionary<long, CommonCartItem>());
			adapter.ItemDeleteRequested += async delegate(object sender, long id) {
				await (Activity as CommonCartEditCheckout).DeleteCartItem(id);
			};
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			base.OnCreateView(inflater, container, savedInstanceState);

			View view = inflater.Inflate(Resource.Layout.cart_single_content, container, false);

			lv = view.FindViewById<ListView>(Resource.Id.lvSingle);
			lv.Adapter = adapter;

			tvError = view.FindViewById<TextView>(Resource.Id.tvRangeError);
			tvHint = view.FindViewById<TextView>(Resource.Id.hint);
			btnCheckout = view.FindViewById<Button>(Resource.Id.btnCheckout);
			spinner = view.FindViewById<Spinner>(Resource.Id.spinnerBetSystem);
			tvCoef = view.FindViewById<TextView>(Resource.Id.tvSystemCoef);
			etSystemSum = view.FindViewById<EditText>(Resource.Id.etSum);
			tvVariants = view.FindViewById<TextView>(Resource.Id.tvSystemVariants);
			tvRange = view.FindViewById<TextView>(Resource.Id.tvRange);
			tvWarning = view.FindViewById<TextView>(Resource.Id.tvBetRangeVip);
			tvMessage = view.FindViewById<TextView>(Resource.Id.tvWarning);
			containerMessage = view.FindViewById<LinearLayout>(Resource.Id.messageContainer);

			// Only VIP users get the VIP warning text and the alternate checkout caption.
			if (IsVip)
			{
				tvWarning.Text = Activity.GetString(Resource.String.cart_warning_vip);
				btnCheckout.Text = Activity.GetString(Resource.String.cart_checkout);
			}

			// Rejects an unparsable sum. Both branches then reject a sum above the selected
			// system's MaximumBet and differ only in the error message. A passing sum is sent as a
			// System-mode checkout.
			btnCheckout.Click += delegate(object sender, EventArgs e) {
				double sum;
				if (!Utils.CurrencyStringToDouble(etSystemSum.Text, out sum))
				{
					AdjustErrorMessage(GetString(Resource.String.err_invalid_sum));
					return;
				}

				if (IsVip)
				{
					if (sum > (Activity as CommonCartEditCheckout).SelectedBetSystem.MaximumBet)
					{
						AdjustErrorMessage(GetString(Resource.String.error_sum_exceeds_user_maximum));
						return;
					}
				}
				else
				{
					if (sum > (Activity as CommonCartEditCheckout).SelectedBetSystem.MaximumBet)
					{
						AdjustErrorMessage(GetString(Resource.String.err_not_vip_sum_exceeds_max));
						return;
					}
				}
				(Activity as CommonCartEditCheckout).DoCartCheckout(new GUIAndroidService.CheckoutOfflineArgs(){ checkoutMode = CheckoutMode.System, complexSum = sum});
			};

			#region Listeners

			// Stores the chosen system on the activity, where the other handlers read it, and
			// shows its coefficient, variant count and stake range.
			spinner.ItemSelected += (object sender, AdapterView.ItemSelectedEventArgs e) => 
			{
				(Activity as CommonCartEditCheckout).SelectedBetSystem = systems[e.Position];

				tvCoef.Text = (Activity as CommonCartEditCheckout).SelectedBetSystem.OverallCoefficientValue.ToString();
				tvVariants.Text = (Activity as CommonCartEditCheckout).SelectedBetSystem.VariantsCount.ToString();

				string currencySymbol = null;
				Core.CoreUtils.Utils.TryGetCurrencySymbolByCode(LanguageMapper.CurrentLanguage, AuthorizationManager.accountInfo.IdType, out currencySymbol);

				// VIP users see the maximum, a dash and the symbol. Other users see the formatted
				// range from the account's MinBetLine to the system's MaximumBet.
				if (IsVip)
					tvRange.Text = String.Concat((Activity as CommonCartEditCheckout).SelectedBetSystem.MaximumBet.ToString(), "-", currencySymbol);
				else
				{
					tvRange.Text = String.Format(GetString(Resource.String.cart_bet_range_non_vip),
						AuthorizationManager.accountInfo.MinBetLine, 
						(Activity as CommonCartEditCheckout).SelectedBetSystem.MaximumBet,
						currencySymbol);
				}
			};

			// Does nothing until a system is selected. A parsable sum is stored on the system.
			// Non-VIP: highlighted when 0 < x < MaximumBet, so with a maximum of 100, x=50 is
			// highlighted and x=100 is not. VIP: highlighted when x is above MaximumBet or
			// positive and below MinBetLine, so with min 10 and max 100, x=5 is highlighted.
			etSystemSum.AfterTextChanged += (object sender, AfterTextChangedEventArgs e) => {
				var system = (Activity as CommonCartEditCheckout).SelectedBetSystem;
				if (system != null)
				{
					double x;
					if (Utils.CurrencyStringToDouble(etSystemSum.Text, out x))
					{
						(Activity as CommonCartEditCheckout).SelectedBetSystem.Sum = x;

						if (!IsVip)
						{
							tvRange.Selected = x < (Activity as CommonCartEditCheckout).SelectedBetSystem.MaximumBet && x > 0;
							tvWarning.Selected = tvRange.Selected;
						}
						else
						{
							tvRange.Selected = x > (Activity as CommonCartEditCheckout).SelectedBetSystem.MaximumBet || (x > 0 && AuthorizationManager.accountInfo.MinBetLine > x);
							tvWarning.Selected = tvRange.Selected;
						}
					}
					else
					{
						tvRange.Selected = false;
						tvWarning.Selected = false;
					}

					AdjustCheckoutButtonAvailability();
				}
			};

			#endregion

			AdjustCheckoutButtonAvailability();

			return view;
		}

		public override void AdjustCheckoutButtonAvailability()
		{
			double sum = 0;
			// True when at least one cart item is marked IsOnlyOrdinar.
			bool hasOnlyOrdinars = CartManager.cart.Items.Where(z => z.Value.IsOnlyOrdinar).Count() > 0;
			CommonBetSystem selectedBetSystem = (Activity as CommonCartEditCheckout).SelectedBetSystem;
			// Non-VIP needs a selected system, more than one cart system and a parsed sum in (0,
			// MaximumBet]. VIP needs the sum in [MinBetLine, MaximumBet]. Short-circuiting means
			// the text is parsed only after the earlier checks pass.
			if (!IsVip)
				btnCheckout.Enabled = selectedBetSystem != null &&
				CartManager.cart.Systems.Count > 1 && 
				Utils.CurrencyStringToDouble(etSystemSum.Text, out sum) && sum > 0 &&
				sum <= selectedBetSystem.MaximumBet;
			else
			{
				btnCheckout.Enabled = selectedBetSystem != null &&
				CartManager.cart.Systems.Count > 1 &&
				Utils.CurrencyStringToDouble(etSystemSum.Text, out sum) &&
				sum >= AuthorizationManager.accountInfo.MinBetLine &&
				sum <= selectedBetSystem.MaximumBet;
			}

			// The message and its container toggle in opposite directions: an only-ordinar item
			// shows tvMessage and hides containerMessage.
			if (tvMessage != null)
				tvMessage.Visibility = hasOnlyOrdinars ? ViewStates.Visible : ViewStates.Gone;

			if (containerMessage != null)
				containerMessage.Visibility = hasOnlyOrdinars ? ViewStates.Gone : ViewStates.Visible;
		}
		#endregion
	}
}
