/*
 * Shows a form for contacting the helpdesk before authorization: a name, a message and, when
 * groups are loaded, a group picker. Sending saves the name to local settings, then calls
 * HelpdeskManager.AuthorizeTaskAsync with the name, message, group, language and, if logged in,
 * the account id. On return it either shows the error through the host SlidingMenuActivity or
 * tells the host, as IHelpdeskAuthorizationListener, that authorization completed. Each async call
 * first checks the inherited ClearAsyncOperations and registers a CancellationTokenSource in the
 * shared ctsList. OnAttach requires the host to implement the listener.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Core.BL;
using Core.BL.Managers;
using Core.DL;
using Java.Lang;

namespace GUIAndroid.Screens
{
    public class OnlineAuthorizationHelpdeskFragment :  CommonHelpdeskFragment
    {
        private EditText etName, etSubj;
        private Spinner spinner;
        /// <summary>
        /// Group sent with the authorization request; stays 0 unless the spinner reports a
        /// selection.
        /// </summary>
        private long groupId;

        public override void OnResume()
        {
            base.OnResume();
            this.SetAnalyticsScreen(Tr.ONLINE_HELPDESK);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            view = inflater.Inflate(Resource.Layout.ADD_MESSAGE, container, false);
            etName = view.FindViewById<EditText>(Resource.Id.EdName);
            etSubj = view.FindViewById<EditText>(Resource.Id.EdMessage);
            btnSend = view.FindViewById<Button>(Resource.Id.BtnSend);
            spinner = view.FindViewById<Spinner>(Resource.Id.spinner);

            View layoutGroup = view.FindViewById(Resource.Id.spinnerLayout);
            // The group row is shown only when at least one group is loaded; otherwise it is
            // hidden and groupId keeps its current value.
            if (HelpdeskManager.Groups != null && HelpdeskManager.Groups.Count > 0) {
                layoutGroup.Visibility = ViewStates.Visible;
                var adapter = new ArrayAdapter<string>(
                    Application.Context,
                    Resource.Layout.Helpdesk_group_spinner_item,
                    HelpdeskManager.Groups.Select(a => a.Name).ToArray());
                spinner.Adapter = adapter;
                adapter.SetDropDownViewResource(Resource.Layout.Helpdesk_spinner_dropdown_item);
                spinner.ItemSelected += (_, e) =>
                {
                    // ArrayAdapter item ids equal positions, so choosing the third name (id 2)
                    // stores Groups[2].Id.
                    groupId = HelpdeskManager.Groups[(int)e.Id].Id;
                };
            } else {
                layoutGroup.Visibility = ViewStates.Gone;
            }

            // Prefills the name saved by a previous send, or an empty string the first time.
            etName.Text = SettingsManager.localSettings.GetString(Tr.ONLINE_HD_NAME, "");

            // Both fields re-run the check after every edit, so the button tracks their current
            // contents.
            etSubj.AfterTextChanged += delegate { AdjustSendButton(); };
            etName.AfterTextChanged += delegate { AdjustSendButton(); };

            btnSend.Click += delegate { BtnSend_Click(); };

            return view;
        }

        void AdjustSendButton()
        {
            // Whitespace-only text counts as empty, so a name of "  " keeps the button disabled.
            btnSend.Enabled = !string.IsNullOrWhiteSpace(etName.Text) && !string.IsNullOrWhiteSpace(etSubj.Text);
        }

        async void BtnSend_Click()
        {
            // Writes and commits the setting only when the name differs from the stored one.
            if (Core.BL.Managers.SettingsManager.localSettings.GetString(Tr.ONLINE_HD_NAME, "") != etName.Text)
                Core.BL.Managers.SettingsManager.localSettings.PutValue(Tr.ONLINE_HD_NAME, etName.Text).Commit();
            await SendMessage();
        }

        async Task<HelpdeskManager.AuthorizeCompletedEventArgs> AuthorizeTask()
        {
            // When ClearAsyncOperations returns true, no request is made and null is returned.
            if (ClearAsyncOperations())
                return null;
            this.AdjustRefreshMenuItem();

            CancellationTokenSource cts = new CancellationTokenSource();
            // The source is removed from the shared list afterwards only if it was not cancelled.
            ctsList.Add(cts);
            var cancellationToken = cts.Token;
            HelpdeskManager.AuthorizeCompletedEventArgs ret;
            // The account id is passed only when authorized; otherwise null.
            ret = await HelpdeskManager.AuthorizeTaskAsync(cancellationToken, etName.Text, (AuthorizationManager.IsAuthorized ? AuthorizationManager.accountInfo.Id : (long?)null), groupId, etSubj.Text, LanguageMapper.CurrentLanguage);
            if (!cancellationToken.IsCancellationRequested)
                ctsList.Remove(cts);
            this.AdjustRefreshMenuItem();
            return ret;
        }

        /// <summary>
        /// Follows the same ClearAsyncOperations check and ctsList registration as AuthorizeTask,
        /// but sends only the message text and language.
        /// </summary>
        async Task<HelpdeskManager.AddMessageCompletedEventArgs> AddMessageTask()
        {
            if (ClearAsyncOperations())
                return null;
            this.AdjustRefreshMenuItem();

            CancellationTokenSource cts = new CancellationTokenSource();
            ctsList.Add(cts);
            var cancellationToken = cts.Token;
            HelpdeskManager.AddMessageCompletedEventArgs ret;
            ret = await HelpdeskManager.AddMessageTaskAsync(CancellationToken.None, etSubj.Text, LanguageMapper.CurrentLanguage);
            if (!cancellationToken.IsCancellationRequested)
                ctsList.Remove(cts);
            this.AdjustRefreshMenuItem();
            return ret;
        }

        protected async Task SendMessage()
        {
            // Controls stay locked for the whole request so the form cannot be edited or sent
            // twice.
            btnSend.Enabled = false;
            etName.Enabled = false;
            etSubj.Enabled = false;
            HelpdeskManager.AuthorizeCompletedEventArgs res = await AuthorizeTask();
            // A result without an error counts as success here and notifies the listener; a null
            // result notifies nothing.
            if (res != null && res.Error != null)
				((this.Activity as SlidingMenuActivity)).ShowErrorDetails(Resource.String.unable_to_send_message, res.Error);
            else if (res != null)
                (this.Activity as IHelpdeskAuthorizationListener).AuthorizationCompleted();
            // Controls are re-enabled in every case, including errors and a null result.
            etSubj.Enabled = true;
            etName.Enabled = true;
            btnSend.Enabled = true;
        }

        public override void OnAttach(Android.Content.Context context)
        {
            base.OnAttach(context);
            // SendMessage casts Activity to this listener, so an unsupported host is rejected when
            // the fragment attaches.
            if (!(context is IHelpdeskAuthorizationListener))
                throw new System.NotImplementedException("Activity do not support IHelpdeskAuthorizationListener");
        }        
    }
}
