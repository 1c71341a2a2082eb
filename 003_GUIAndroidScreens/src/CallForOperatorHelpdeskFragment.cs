/*
 * Checks whether helpdesk operators are available and passes the answer to the hosting activity. A
 * check starts each time the fragment resumes and each time the refresh menu item is tapped. Each
 * request gets its own cancellation source, which is added to ctsList so that a later tap can
 * cancel it. The activity must implement IOperatorsCheckListener; OnAttach enforces this.
 */
using Android.App;
using Android.OS;
using System;
using System.Collections.Generic;
using Android.Views;
using System.Threading.Tasks;
using System.Threading;
using Core.BL.Managers;
using Core.BL;
using Android.Widget;
using Android.Text.Style;
using Android.Text;
using Android.Graphics;
using Android.Support.V7.Widget;
using Core.DL;
using System.Threading.Tasks;
using GUIAndroid.Screens;
using Android.Support.V4.View;
using GUIAndroid.Screens;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Util;
using Android.Content;

namespace GUIAndroid.Screens
{
    public class CallForOperatorHelpdeskFragment : CommonHelpdeskFragment
    {
        #region Methods
        #region lifecycle methods
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // A retained instance survives activity recreation, so a request that is still pending
            // can finish and report to the new activity.
            RetainInstance = true;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            HasOptionsMenu = true;
            var root = inflater.Inflate(Resource.Layout.FilterSelectFragment, container, false);
            return root;
        }

        protected async Task CallOperators()
        {
            // A true result from ClearAsyncOperations means a request was running and is now
            // cancelled, so this tap only stops it and no new request starts.
            if (ClearAsyncOperations())
                return;

            var refreshTokenSource = new CancellationTokenSource();
            // Registering the source in ctsList is what lets the next call to ClearAsyncOperations
            // find and cancel this request.
            ctsList.Add(refreshTokenSource);
            ShowLoading();
            // The menu item is adjusted after ctsList gains the source and again after the request
            // ends.
            AdjustRefreshMenuItem();
            HelpdeskManager.CallOperatorsCompletedEventArgs taskResult = await HelpdeskManager.CallOperatorsTaskAsync(refreshTokenSource.Token, LanguageMapper.CurrentLanguage);
            HideLoading();
            if (!refreshTokenSource.IsCancellationRequested)
                ctsList.Remove(refreshTokenSource);
            AdjustRefreshMenuItem();
            // The result is passed on even when the request was cancelled.
            OnCallOperatorsCompleted(taskResult);

        }

        protected void OnCallOperatorsCompleted(HelpdeskManager.CallOperatorsCompletedEventArgs args)
        {
            // After the await the fragment may already be detached; in that case Activity is null
            // and the result is dropped.
            if (Activity == null)
                return;

            if (args.Error != null)
                (Activity as SlidingMenuActivity).ShowErrorDetails(Resource.String.operators_errorMessage, args.Error);
            else
                (Activity as IOperatorsCheckListener).CallForOperatorsCompleted(args.IsOperatorsAvailable);
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.RefreshableMenu, menu);
            // The item is kept in refreshMenuItem for AdjustRefreshMenuItem to update later.
            refreshMenuItem = menu.FindItem(Resource.Id.Refresh_Button);
            base.OnCreateOptionsMenu(menu, inflater);
        }
        #endregion

        #region action handlers

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.Refresh_Button:
                    // The same tap either starts a check or cancels the one that is running.
                    Activity.RunOnUiThread(async () => { await CallOperators(); });
                    return true;
            }
            return base.OnOptionsItemSelected(item);
        }
        #endregion

        #region connection handlers
        async public override void OnResume()
        {
            base.OnResume();
            // Every resume, including a return from the background, runs a fresh check.
            await CallOperators();
        }
        #endregion

        #region helpers
        public override void OnAttach(Context context)
        {
            base.OnAttach(context);

            // Failing here, at attach time, ensures the listener cast in OnCallOperatorsCompleted
            // has a target.
            if (!(context is IOperatorsCheckListener))
                throw new NotImplementedException("context of CallForOperatorHelpdeskFragment should be IOperatorsCheckListener");
        }

        #endregion
        #endregion
    }
}
