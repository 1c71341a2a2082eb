/*
 * Shows the helpdesk conversation in a recycler list, sends new messages, and polls for new ones
 * while the screen is in the foreground. A one-second System.Timers.Timer fires on a pool thread.
 * Timer_Elapsed hands each tick to the UI thread, where TimerTick advances a counter, shows it as
 * progress, and calls ListMessages once the counter passes TimerTotalValue. ListMessages and
 * SendMessage each stop the counter, register a CancellationTokenSource in the inherited ctsList,
 * await the HelpdeskManager call, and then refresh the adapter or show an error. OnResume stops
 * the background helpdesk service and starts polling; OnPause stops polling and restarts that
 * service when the user is authorized.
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
			/// Ticks since the last reload. StopRefreshCounter sets it to TimerTotalValue;
			/// StartRefreshCounter and each reload set it back to 0.
			/// </summary>
			private int counterTimerValue;
			/// <summary>
			/// Number of ticks before a reload. OnResume lowers it from 10 to 5.
			/// </summary>
			private int TimerTotalValue = 10;
			/// <summary>
			/// True only between OnResume and OnPause. While it is false, TimerTick only increments
			/// the counter.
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
				// The list is reloaded only when the refresher is not clickable, but its spinner
				// is cleared in either case.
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
					// Not cancelable, so the user must pick Yes, which runs CloseDialog, or No,
					// which does nothing.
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
					// Prefilled with the address last saved under localEmail, or empty if none was
					// saved.
					inputTemplate.Text = SettingsManager.localSettings.GetString("localEmail", "");
					inputTemplate.TextAlignment = Android.Views.TextAlignment.Center;
					inputTemplate.InputType = InputTypes.TextVariationEmailAddress;
					var dialog2 = new Android.App.AlertDialog.Builder (this.Activity).SetTitle(Resource.String.dialog_newmessage_title);
						
					dialog2.SetMessage (Resource.String.dialog_newmessage_message).SetPositiveButton (GetString (Resource.String.generic_continue), async delegate {
						// The trimmed address is checked again; if it is invalid, the dialog
						// closes without saving or sending anything.
						var email = inputTemplate.Text.Trim();
						if (Core.CoreUtils.Utils.IsEmailValid(email)) {
							SettingsManager.localSettings.PutValue("localEmail", email).Commit();
							var res = await HelpdeskManager.HistoryRequestTaskAsync(CancellationToken.None, email, LanguageMapper.CurrentLanguage);
							// The fragment may have detached while the request ran, so the toast
							// is shown only if an Activity is still attached.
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
					// AlertDialog creates its buttons only when shown, so this lookup must follow
					// Show. Continue starts enabled only if the prefilled address is valid.
					var positiveButton = confirm.GetButton((int)Android.Content.DialogButtonType.Positive);
					positiveButton.Enabled = Core.CoreUtils.Utils.IsEmailValid(inputTemplate.Text);


					// Revalidates on every edit: a valid address shows in the primary colour and
					// enables Continue; anything else shows in red and disables it.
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
				// Does nothing once detached. Otherwise it hides the bar, parks the counter at its
				// full value, stops the timer, and sets progress to 10000, the value TimerTick
				// reaches when the counter equals TimerTotalValue.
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
					// Counting restarts from 0, so the next reload fires on tick
					// TimerTotalValue+1.
					this.counterTimerValue = 0;
					this.counterTimer.Enabled = true;
					(this.Activity as SlidingMenuActivity).SetSupportProgress (this.counterTimerValue);
				}
			}

			public override async void OnResume(){
				base.OnResume ();
				this.SetAnalyticsScreen ("Helpdesk History");

				this.locked = true;

				// While visible, the fragment's own polling replaces the background helpdesk
				// service, and notification 1 is removed. OnPause reverses this.
				this.Activity.StopService(new Intent(this.Activity, typeof(GUIAndroidService.Helpdesk)).AddCategory("helpdesk"));
				((Android.App.NotificationManager)((Android.Content.Context)this.Activity).GetSystemService(Android.App.Service.NotificationService)).Cancel(1);

				// With 5, a reload fires on the sixth tick after StartRefreshCounter, which
				// ListMessages calls only after its 3-second delay.
				this.TimerTotalValue = 5;
				await this.ListMessages ();
			}

			public override void OnPause()
			{
				base.OnPause ();
				// Cleared before the counter stops, so a tick already posted to the UI thread
				// skips its reload.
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

				// The timer is stopped while the send runs so it cannot trigger a reload
				// meanwhile, then restarted from 0.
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
				// Enabled only for text with some non-whitespace character.
				this.btnSend.Enabled = !String.IsNullOrWhiteSpace (txtMessage.Text);	
			}

			public async Task ListMessages()
			{
				try
				{					
					// When the inherited ClearAsyncOperations returns true, nothing is loaded and
					// the counter is left unchanged.
					if(this.ClearAsyncOperations())
					{						
						return;
					}
					this.StopRefreshCounter();
					var cts = new CancellationTokenSource();					
					// The source stays in ctsList while the request runs and is removed only if it
					// was not cancelled.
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
						// A cancelled request skips the list update and the error display but
						// still reaches StartRefreshCounter below.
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
							// The refresh item stays locked during the 3-second pause; the finally
							// block unlocks it even if something throws.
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
					// Exceptions are logged to analytics instead of rethrown, because callers
					// include async void handlers.
					this.LogAnalyticsException(ex);
				}
			}


			protected async Task SendMessage()
			{
				if(this.ClearAsyncOperations()){
					return;
				}
				// Input and button are disabled during the send so the text cannot change or be
				// sent twice.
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
				
				// If the fragment detached during the send, no view is updated and the controls
				// stay disabled.
				if(this.Activity != null)
				{
					this.AdjustRefreshMenuItem();
					if (!token.IsCancellationRequested)
					{
						if (res.Error == null)
						{
							// Clearing the text fires AfterTextChanged, which disables the send
							// button.
							txtMessage.Text = "";
							adapter.NotifyDataSetChanged ();
						}
						else
						{
							(Activity as SlidingMenuActivity).ShowErrorDetails(Resource.String.helpdesk_error_sendmessage,res.Error, null);
						}
						
					}

					// Re-enabled after success or failure. After a failure, the unsent text
					// remains and the button allows a retry.
					this.txtMessage.Enabled = true;
					this.SetButtonStatusAfterInput ();
				}

			}

			public override void OnAttach (Android.Content.Context context)
			{
				base.OnAttach (context);
				// CloseDialog casts the Activity to IOnlineChatListener, so attaching to any other
				// host fails here.
				if (!(context is IOnlineChatListener))
				{
					throw new InvalidCastException(context + " must implement IOnlineChatListener");
				}
			}

// this is the method executed via the Elapsed event delegate
	
			void Timer_Elapsed (Object sender, ElapsedEventArgs e)
			{
				// Elapsed runs on a pool thread, so the tick is posted to the UI thread. Ticks
				// that arrive after detaching are dropped.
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
				// With TimerTotalValue 5, ticks 1 to 5 set progress from 2000 to 10000. Tick 6
				// sets 12000, passes this check, resets the counter, and reloads.
				if (this.counterTimerValue > this.TimerTotalValue)
				{
					this.counterTimerValue = 0;
					// ListMessages stops the timer at once, so no further ticks arrive until it
					// restarts the counter.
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
				// The close request is started without being awaited, so the listener is notified
				// immediately and the result is never checked.
				Core.BL.Managers.HelpdeskManager.CloseDialogTaskAsync(CancellationToken.None, LanguageMapper.CurrentLanguage);
				(this.Activity as IOnlineChatListener).CloseDialogRequested();
			}
		}
		

	}
}
