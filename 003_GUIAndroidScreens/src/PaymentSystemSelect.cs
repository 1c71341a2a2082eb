using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Widget;
using Core.BL;
using Core.BL.Managers;
using Core.DL;
using Serializer = Core.Serializer;

namespace GUIAndroid.Screens
{
	/// <summary>
	/// Lists the payment systems of one operation; a tap opens the form of the chosen system.
	/// </summary>
	public abstract class CommonPaymentSystemSelect : AuthorizationRequiredActivity
	{
		PaymentSystemsAdapter adapter;
		RecyclerView recycler;

		protected abstract PaymentSystemsManager.OperationTypeEnum Operation { get; }
		protected abstract int TitleId { get; }
		protected abstract MenuItemId MenuItem { get; }
		/// <summary>Opens the form of the chosen payment system.</summary>
		protected abstract void OpenForm(CommonPaymentSystem paymentSystem);

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView(Resource.Layout.payment_system_select);
			SetSlidingMenuView(Resource.Layout.LeftMenu);
			CreateSlidingMenu(TitleId);

			// Starts with an empty dictionary, so the list is valid before the first refresh
			// completes.
			adapter = new PaymentSystemsAdapter(new Dictionary<string, CommonPaymentSystem>());
			adapter.ItemClick += (sender, paymentSystem) => OpenForm(paymentSystem);
			recycler = FindViewById<RecyclerView>(Resource.Id.recycler);
			recycler.SetLayoutManager(new LinearLayoutManager(this));
			recycler.SetAdapter(adapter);
			FindViewById<TextView>(Resource.Id.tvTransactionRules).Click += (sender, e) => StartActivity(new Intent(this, typeof(TransactionRules)));
		}

		protected override async void OnResume()
		{
			base.OnResume();
			HighlightItem(MenuItem);
			// Nothing is loaded unless the user is authorized; the list keeps whatever it held
			// before.
			if (AuthorizationManager.IsAuthorized)
				await RefreshPaymentSystems();
		}

		protected override async void HandleRefresh(object sender, EventArgs e)
		{
			if (!refresher.Clickable)
				await RefreshPaymentSystems();
			// The pull-to-refresh spinner is stopped whether or not a refresh ran.
			refresher.Refreshing = false;
		}

		public override bool OnCreateOptionsMenu(Android.Views.IMenu menu)
		{
			MenuInflater.Inflate(Resource.Menu.refresh_menu, menu);
			refreshMenuItem = menu.FindItem(Resource.Id.refresh_menu_item);
			AdjustRefreshMenuItem();
			return base.OnCreateOptionsMenu(menu);
		}

		public override bool OnOptionsItemSelected(Android.Views.IMenuItem item)
		{
			if (item.ItemId == Resource.Id.refresh_menu_item)
			{
				RunOnUiThread(async () => await RefreshPaymentSystems());
				return true;
			}
			return base.OnOptionsItemSelected(item);
		}

		async Task RefreshPaymentSystems()
		{
			// Every exception is logged and swallowed here. The callers are async void handlers,
			// where an exception that escaped would crash the process.
			try
			{
				if (ClearAsyncOperations())
					return;

				var cts = new CancellationTokenSource();
				ctsList.Add(cts);
				var token = cts.Token;
				AdjustRefreshMenuItem();
				ShowLoading();
				var result = await PaymentSystemsManager.GetAvailablePaymentSystemsTaskAsync(token, Operation, LanguageMapper.CurrentLanguage);
				HideLoading();
				// Only a request that finished without cancellation removes its own source from
				// ctsList; a cancelled source is left in the list.
				if (!token.IsCancellationRequested)
					ctsList.Remove(cts);
				AdjustRefreshMenuItem();
				// A reply that arrives after the screen is hidden, or after its request was
				// cancelled, is dropped. This keeps it from overwriting the list of a newer load.
				if (!isVisible || token.IsCancellationRequested)
					return;

				if (result.Error != null)
				{
					// The retry action reruns this same method.
					ShowErrorDetails(Resource.String.refreshing_data_fail, result.Error, async () => await RefreshPaymentSystems());
					return;
				}
				HideHint();
				// A null or empty reply shows the hint and still replaces the adapter data with an
				// empty dictionary, so an earlier list does not linger.
				if (result.Reply == null || result.Reply.Count < 1)
					ShowHint(Resource.String.payment_systems_empty);
				adapter.SetData(result.Reply ?? new Dictionary<string, CommonPaymentSystem>());
				adapter.NotifyDataSetChanged();
			}
			catch (Exception exception)
			{
				LogAnalyticsException(exception);
			}
		}
	}

	/// <summary>
	/// Because rotation and keyboard changes are declared here, Android does not recreate the
	/// activity, and the loaded list survives them.
	/// </summary>
	[Activity(Label = "", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize)]
	public class DepositSystemSelect : CommonPaymentSystemSelect
	{
		protected override PaymentSystemsManager.OperationTypeEnum Operation => PaymentSystemsManager.OperationTypeEnum.Deposit;
		protected override int TitleId => Resource.String.financesDeposit;
		protected override MenuItemId MenuItem => MenuItemId.Deposit;

		protected override void OpenForm(CommonPaymentSystem paymentSystem)
		{
			var intent = new Intent(this, typeof(CommonDepositForm));
			// CommonDepositForm reads the serialized system under this key.
			intent.PutExtra("paymentSystem", Serializer.BinarySerializeObject(paymentSystem));
			StartActivity(intent);
			OverridePendingTransition(Resource.Animation.slide_in_right, Resource.Animation.slide_out_left);
		}
	}

	[Activity(Label = "", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize)]
	public class WithdrawSystemSelect : CommonPaymentSystemSelect
	{
		protected override PaymentSystemsManager.OperationTypeEnum Operation => PaymentSystemsManager.OperationTypeEnum.Withdraw;
		protected override int TitleId => Resource.String.actionBarView_Withdraw;
		protected override MenuItemId MenuItem => MenuItemId.Withdraw;

		protected override void OpenForm(CommonPaymentSystem paymentSystem)
		{
			var intent = new Intent(this, typeof(CommonWithdrawForm));
			// CommonWithdrawForm reads the serialized system under this key.
			intent.PutExtra("SelectedPayForm", Serializer.BinarySerializeObject(paymentSystem));
			StartActivity(intent);
			OverridePendingTransition(Resource.Animation.slide_in_right, Resource.Animation.slide_out_left);
		}
	}
}
