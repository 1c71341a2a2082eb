/*
 * Displays the helpdesk message list, lets the user send a message, and keeps the list fresh by
 * polling while the fragment is resumed. A one-second System.Timers.Timer ticks on a pool thread,
 * and Timer_Elapsed forwards each tick to the UI thread. There, TimerTick counts it, draws
 * progress, and calls ListMessages when the count exceeds TimerTotalValue. ListMessages and
 * SendMessage share one pattern: stop the counter, track a CancellationTokenSource in the
 * inherited ctsList, await HelpdeskManager, then notify the adapter or show an error. OnResume
 * swaps the background helpdesk service for this polling; OnPause swaps back if the user is
 * authorized.
 */
using System;
using Android.Support.V4.App;
using Android.Widget;
using Core.BL.Managers;
using Core;
using Core.DL;
using System.Threading;
using Android.Support.V7.Widget;
using System.Threading.Tasks;
using Android.OS;
using System.Timers;

using Android.Content;
using Android.Views;
using Android.Text;

namespace GUIAndroid
{
	namespace Screens
	{
		public class OnlineMessagesHelpdeskFragment : CommonHelpdeskFragment
		{
			private EditText txtMessage;
			private TextView txtUsername;
			private RecyclerView recyclerView;
			private RecyclerView.LayoutManager layoutManager;
			private IMenuItem cancelMenuItem;
			private HelpdeskMessagesAdapter adapter;

			private System.Timers.Timer counterTimer; // periodically refreshes the messages
			/// <summary>
			/// Tick count toward the next reload. It is reset to 0 on start and on reload, and set
			/// to TimerTotalValue on stop.
			/// </summary>
			private int counterTimerValue;
			/// <summary>
			/// Ticks between reloads; 10 until OnResume sets it to 5.
			/// </summary>
			private int TimerTotalValue = 10;
			/// <summary>
			/// Set only while resumed. When it is false, TimerTick neither draws progress nor
			/// reloads.
			/// </summary>
			private bool locked;

			public OnlineMessagesHelpdeskFragment()
			{
				counterTimer = new System.Timers.Timer();
				// Tell it to run Timer_Elapsed when it goes off:
				counterTimer.Elapsed += Timer_Elapsed;
				// interval of 1 sec
				counterTimer.Interval = 1000;
				this.locked = false;
			}

			protected override async void HandleRefresh(Object sender, EventArgs e)
			{
				// Reloads only when the refresher is not clickable; the spinner is cleared either
				// way.
				if (!refresher.Clickable)
				{
					await ListMessages();
				}
				refresher.Refreshing = false;
			}

			public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
			{
				inflater.Inflate(Resource.Menu.onlinemessages_menu, menu);

				base.OnCreateOptionsMenu(menu, inflater);

				this.refreshMenuItem = menu.FindItem(Resource.Id.action_refresh);

				cancelMenuItem = menu.FindItem(Resource.Id.action_cancel);
			}


			public override bool OnOptionsItemSelected(IMenuItem item)
			{
				switch (item.ItemId)
				{
				case Resource.Id.action_refresh:
					((Android.App.Activity)this.Activity).RunOnUiThread (HandleRefreshDuration);
					return true;
				case Resource.Id.action_cancel:
					var builder = new Android.App.AlertDialog.Builder (this.Activity);
					builder.SetTitle(GetString(Resource.String.dialog_confirm_onlinechat_close));
					// The dialog cannot be dismissed by tapping outside. Only Yes, which runs
					// CloseDialog, or No ends it.
					var dialog = builder.SetCancelable(false)
						.SetPositiveButton(GetString(Resource.String.generic_yes),
							delegate{
								this.CloseDialog();
							})
						.SetNegativeButton(GetString(Resource.String.generic_no), delegate{})
						.Create(); 
					dialog.Show();
					return true;
				case Resource.Id.action_newmessage:
					var inputTemplate = new EditText(this.Activity);
					// Starts with the address stored under localEmail, or empty on first use.
					inputTemplate.Text = SettingsManager.localSettings.GetString("localEmail", "");
					inputTemplate.TextAlignment = Android.Views.TextAlignment.Center;
					inputTemplate.InputType = InputTypes.TextVariationEmailAddress;
					var dialog2 = new Android.App.AlertDialog.Builder (this.Activity).SetTitle(Resource.String.dialog_newmessage_title);
						
					dialog2.SetMessage (Resource.String.dialog_newmessage_message).SetPositiveButton (GetString (Resource.String.generic_continue), async delegate {
						// Trimmed and checked again. An invalid address closes the dialog with
						// nothing saved or requested.
						var email = inputTemplate.Text.Trim();
						if (Core.CoreUtils.Utils.IsEmailValid(email)) {
							SettingsManager.localSettings.PutValue("localEmail", email).Commit();
							var res = await HelpdeskManager.HistoryRequestTaskAsync(CancellationToken.None, email, LanguageMapper.CurrentLanguage);
							// The toast is skipped if the fragment detached while the history
							// request was running.
							if (this.Activity != null) {
								int messageId = res.Error == null ? Resource.String.helpdesk_historyrequest_sent : Resource.String.helpdesk_historyrequest_error;
								Toast.MakeText(this.Activity, messageId, ToastLength.Short).Show();
							}
						}
					});
					dialog2.SetNegativeButton (GetString (Android.Resource.String.Cancel), delegate {				
					});


					var confirm = dialog2.Create();
					confirm.SetView(inputTemplate);
					confirm.Show();
					// AlertDialog buttons exist only after Show, so the lookup comes after it.
					// Continue is enabled only if the prefilled text is a valid address.
					var positiveButton = confirm.GetButton((int)Android.Content.DialogButtonType.Positive);
					positiveButton.Enabled = Core.CoreUtils.Utils.IsEmailValid(inputTemplate.Text);


					// Each edit revalidates the address, switching the text between primary colour
					// with Continue enabled and red with Continue disabled.
					inputTemplate.AfterTextChanged += delegate(object sender, AfterTextChangedEventArgs e) {
						if(Core.CoreUtils.Utils.IsEmailValid(inputTemplate.Text)){
							inputTemplate.SetTextColor(Resources.GetColor(Resource.Color.TextPrimary));
							positiveButton.Enabled = true;

						}else{
							inputTemplate.SetTextColor(Resources.GetColor(Resource.Color.Red));
							positiveButton.Enabled = false;
							
						}
					};

					return true;
				}


				return base.OnOptionsItemSelected(item);
			}

			private void StopRefreshCounter(){
				// Skipped when detached. Otherwise it hides the bar, stops the timer, and fills
				// progress to 10000 with the counter at TimerTotalValue.
				if(this.Activity != null){
					(this.Activity as SlidingMenuActivity).SetSupportProgressBarVisibility (false);
					this.counterTimerValue = TimerTotalValue;
					this.counterTimer.Enabled = false;
					(this.Activity as SlidingMenuActivity).SetSupportProgress (10000);
				}
			}


			private void StartRefreshCounter(){
				if (this.Activity != null) {
					(this.Activity as SlidingMenuActivity).SetSupportProgressBarVisibility (true);
					// Restarting from 0 means the next reload comes on tick TimerTotalValue+1.
					this.counterTimerValue = 0;
					this.counterTimer.Enabled = true;
					(this.Activity as SlidingMenuActivity).SetSupportProgress (this.counterTimerValue);
				}
			}

			public override async void OnResume(){
				base.OnResume ();
				this.SetAnalyticsScreen ("Helpdesk History");

				this.locked = true;

				// The background helpdesk service is stopped and notification 1 cancelled while
				// this screen polls; OnPause restarts the service when authorized.
				this.Activity.StopService(new Intent(this.Activity, typeof(GUIAndroidService.Helpdesk)).AddCategory("helpdesk"));
				((Android.App.NotificationManager)((Android.Content.Context)this.Activity).GetSystemService(Android.App.Service.NotificationService)).Cancel(1);

				// Example: with 5, a reload comes six ticks after StartRefreshCounter, and
				// ListMessages reaches that call only after its 3-second delay.
				this.TimerTotalValue = 5;
				await this.ListMessages ();
			}

			public override void OnPause()
			{
				base.OnPause ();
				// Cleared first, so a tick already queued on the UI thread does not start a
				// reload.
				this.locked = false;
				this.StopRefreshCounter ();
				if (Core.BL.Managers.HelpdeskManager.IsAuthorized())
				{
					Activity.StartService(new Intent(Activity, typeof(GUIAndroidService.Helpdesk)).AddCategory("helpdesk"));

				}
			}

			public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
			{
				base.OnCreateView(inflater, container, savedInstanceState);
				View v = inflater.Inflate(Resource.Layout.OnlineMessagesHelpdeskFragmentLayout, container, false);

				txtMessage = v.FindViewById<EditText> (Resource.Id.txtMessage);
				btnSend = v.FindViewById<Android.Widget.Button> (Resource.Id.btnSend);
				txtUsername = v.FindViewById<TextView> (Resource.Id.txtUsername);

				txtUsername.Text = HelpdeskManager.UserInfo.Username;
				// Gets the recyclerView
				recyclerView = v.FindViewById<RecyclerView> (Resource.Id.myRecyclerView);
				// Recyclerview config to use a Linear layout
				layoutManager = new LinearLayoutManager (Context);
				recyclerView.SetLayoutManager (layoutManager);
				// Sets the datasource with the helpdesk messages.
				adapter = new HelpdeskMessagesAdapter(HelpdeskManager.Messages);
				// Sets the adapter
				recyclerView.SetAdapter (adapter);

				// Polling is stopped for the length of the send and restarted from 0 afterwards.
				btnSend.Click += async (sender, e) => 
				{
					Core.Logging.Log("btnSend.Click");
					this.StopRefreshCounter();
					await SendMessage();
					this.StartRefreshCounter();
				};


				HasOptionsMenu = true;

				txtMessage.AfterTextChanged += (object sender, AfterTextChangedEventArgs e) => 
				{
					this.SetButtonStatusAfterInput ();
				};

				this.SetButtonStatusAfterInput ();

				return v;
			}

			void SetButtonStatusAfterInput ()
			{
				// The send button is enabled only while the box holds non-whitespace text.
				this.btnSend.Enabled = !String.IsNullOrWhiteSpace (txtMessage.Text);	
			}

			public async Task ListMessages()
			{
				try
				{					
					// A true result from the inherited ClearAsyncOperations ends the call with no
					// load and no counter change.
					if(this.ClearAsyncOperations())
					{						
						return;
					}
					this.StopRefreshCounter();
					var cts = new CancellationTokenSource();					
					// Tracked in ctsList during the request; removed afterwards only if it was not
					// cancelled.
					this.ctsList.Add(cts);
					this.AdjustRefreshMenuItem();
					var res = await HelpdeskManager.ListMessagesTaskAsync(cts.Token, LanguageMapper.CurrentLanguage);		
					try
					{
						if (!cts.Token.IsCancellationRequested)
						{
							this.ctsList.Remove(cts);
						}
						this.AdjustRefreshMenuItem();
						// On cancellation the list and error handling are skipped, but the counter
						// is still restarted below.
						if (!cts.Token.IsCancellationRequested)
						{
							if (res.Error == null)
							{
								this.adapter.NotifyDataSetChanged ();
							}
							else
							{
								(this.Activity as SlidingMenuActivity).ShowErrorDetails(Resource.String.radar_error,res.Error, null);						
							}							
							
							this.refresher.Refreshing = false;
							// The refresh item is locked for the 3-second pause, and the finally
							// block always unlocks it.
							this.LockRefreshItem(true);
							await Task.Delay(3000);
						}
						
						this.StartRefreshCounter();
					}
					finally
					{
						this.LockRefreshItem(false);
					}
				}
				catch (Exception ex)
				{
					// Any exception is logged rather than rethrown, since async void handlers such
					// as TimerTick await this method.
					this.LogAnalyticsException(ex);
				}
			}


			protected async Task SendMessage()
			{
				if(this.ClearAsyncOperations()){
					return;
				}
				// Both controls are disabled so the message cannot be edited or sent again
				// mid-request.
				this.txtMessage.Enabled = false;
				this.btnSend.Enabled = false;
				
				var cts = new CancellationTokenSource();
				var token = cts.Token;
				this.ctsList.Add(cts);
				this.AdjustRefreshMenuItem();
				var res = await HelpdeskManager.AddMessageTaskAsync(token, txtMessage.Text, LanguageMapper.CurrentLanguage);

				if (!token.IsCancellationRequested)
				{
					this.ctsList.Remove(cts);
				}
				
				// A detached fragment leaves the controls disabled and updates no views.
				if(this.Activity != null)
				{
					this.AdjustRefreshMenuItem();
					if (!token.IsCancellationRequested)
					{
						if (res.Error == null)
						{
							// Emptying the box fires AfterTextChanged, which disables the send
							// button.
							txtMessage.Text = "";
							adapter.NotifyDataSetChanged ();
						}
						else
						{
							(Activity as SlidingMenuActivity).ShowErrorDetails(Resource.String.helpdesk_error_sendmessage,res.Error, null);
						}
						
					}

					// Runs after both success and failure. A failed message stays in the box and
					// can be resent.
					this.txtMessage.Enabled = true;
					this.SetButtonStatusAfterInput ();
				}

			}

			public override void OnAttach (Android.Content.Context context)
			{
				base.OnAttach (context);
				// Hosts that do not implement IOnlineChatListener are rejected, since CloseDialog
				// casts the Activity to it.
				if (!(context is IOnlineChatListener))
				{
					throw new InvalidCastException(context + " must implement IOnlineChatListener");
				}
			}

// this is the method executed via the Elapsed event delegate
	
			void Timer_Elapsed (Object sender, ElapsedEventArgs e)
			{
				// The timer raises Elapsed off the UI thread, so the tick is posted to it. Once
				// detached, ticks are ignored.
				if (this.Activity != null) {
					((Android.App.Activity)(this.Activity as SlidingMenuActivity)).RunOnUiThread (TimerTick);
				}
			}

// timer go off and refresh the messages
		async void TimerTick ()
		{
			this.counterTimerValue = this.counterTimerValue+1;

			if (this.locked)
			{
				(this.Activity as SlidingMenuActivity).SetSupportProgress (10000 * this.counterTimerValue / this.TimerTotalValue);
				// Example with TimerTotalValue 5: progress goes 2000, 4000, up to 10000 over ticks
				// 1 to 5. Tick 6 sets 12000, resets the counter to 0, and reloads.
				if (this.counterTimerValue > this.TimerTotalValue)
				{
					this.counterTimerValue = 0;
					// ListMessages disables the timer first, so ticks pause until it calls
					// StartRefreshCounter.
					await this.ListMessages ();
				}
				
			}
		}

		async void HandleRefreshDuration(){
				await this.ListMessages ();
			}
		// requests closing chat, task is executed asynchronously
			void CloseDialog()
			{
				// Not awaited: the listener hears about the close at once, and the request's
				// result is ignored.
				Core.BL.Managers.HelpdeskManager.CloseDialogTaskAsync(CancellationToken.None, LanguageMapper.CurrentLanguage);
				(this.Activity as IOnlineChatListener).CloseDialogRequested();
			}
		}
		

	}
}
