/*
 * Shows one live sport event on a fragment: the event is serialized into the fragment arguments,
 * restored in OnCreateView (saved state first), and written back on save so it survives
 * recreation. OnCreateView builds the scoreboard header, the coefficient list with its adapter, a
 * one-second clock timer and the score blink animators. A quick bet builds checkout arguments,
 * shows a progress dialog and starts the checkout service. The service reports back through the
 * checkout receiver, whose handlers dismiss that dialog and open either the completed-checkout
 * screen or the error screen.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Views;
using Android.OS;
using Android.Views.Animations;
using Android.Widget;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Graphics;
using Android.Content;
using Android.Animation;
using Android.Views.InputMethods;
using Android.Support.Design.Widget;

using System.Threading;

using Core.BL;
using Core.BL.Managers;
using Core.DL;
using Core.Utils;

using Timer = System.Timers.Timer;

using XamDroid.ExpandableRecyclerView;
using Android.Util;
using Android.Support.V7.App;
using Java.Lang;

namespace GUIAndroid.Screens
{
    public partial class LanleZaEventValuesFragment : LiveFragment
    {
        /// <summary>
        /// Set in OnCreateView from saved state or arguments and used by the stats button, the
        /// quick bet and OnSaveInstanceState.
        /// </summary>
        SportEvent sportEvent;

        CancellationTokenSource betsCancellationTokenSource;

        // Ресивер событий чекаута.
        protected CheckoutResultReceiver checkoutResultReceiver;

        /// <summary>
        /// Unlike checkoutProgress, which quickBet creates, this dialog is never assigned here.
        /// </summary>
        protected Android.Support.V7.App.AlertDialog quickBetConfirmation;

        // Прогрессс диалог чекаута.
        ProgressDialog checkoutProgress;

        //Список Event и RecyclerView
        private List<IParentObject> expandableEventsList;
        /// <summary>
        /// The adapter is built over expandableEventsList itself, so whatever that list holds is
        /// what the adapter shows.
        /// </summary>
        private RecyclerView expandableEventsListView;
        private RecyclerView.LayoutManager layoutManagerEvents;
        private CoefficientsExpandableAdapter adapterEvents;

        //Кнопки "Назад", "Вперед" и "В список событий"
        private FloatingActionButton backButton;
        private FloatingActionButton nextButton;
        private FloatingActionButton betListButton;
        private View separator;

        /// <summary>
        /// These ids are copied in OnCreateView: the event's own id, its parent's id (the league)
        /// and its grandparent's id (the championship). The championship id picks the sport icon
        /// and header colour.
        /// </summary>
        private long tempGameID;
        private long tempLeagueId;
        private long tempChampId;

        private IMenuItem itemAll;
        private IMenuItem itemCoefficients;
        private IMenuItem itemResults;
        
        /// <summary>
        /// The timer.
        /// </summary>
        Timer timer;
        RelativeLayout scoreboard;
        TextView TimeTV;
        ImageButton buttonStats;
        /// <summary>
        /// Read from the local setting "SHOW_SIXTY_SIXTY" and false when the setting is absent.
        /// </summary>
        bool show_sixty_sixty;

        /// <summary>
        /// Quick bet stake from the local setting "QUICK_BET_SUM", rounded to two decimals, so a
        /// stored 10.256 becomes 10.26. The default is 0.
        /// </summary>
        double lastKNumber;

        SportTypePayloadCompletedEventArgs sportEventPayload;

        bool ShouldLoadFirstBetsState = false;
        /// <summary>
        /// Created in OnCreateView with one slot, so at most one holder at a time.
        /// </summary>
        SemaphoreSlim animatorsSyncRoot;

        /// <summary>
        /// These stay null on devices below Honeycomb, because they are only created behind the SDK
        /// check.
        /// </summary>
        protected ValueAnimator betsEventScoreAnimator;
        protected ValueAnimator betsEventIntermediateScoreAnimator;
        protected ValueAnimator eventAdditionalScoreAnimator;

        public static LanleZaEventValuesFragment NewInstance(SportEvent sportEvent) 
        {
            var eventValuesFragment = new LanleZaEventValuesFragment { Arguments = new Bundle() };

            // The event goes in as a byte array under the same key that OnCreateView and
            // OnSaveInstanceState use.
            eventValuesFragment.Arguments.PutByteArray(BundleConstants.sportEvent, Serializer.BinarySerializeObject(sportEvent));

            return eventValuesFragment;
        }

        public override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            //установка ресивера на результаты чекаута
            checkoutResultReceiver = new CheckoutResultReceiver();
            // These handlers are attached in OnCreate, before any view exists, so replies from the
            // checkout service always reach this fragment's handlers.
            checkoutResultReceiver.Error += OnCheckoutError;
            checkoutResultReceiver.CheckoutProgressChanged += OnCheckoutProgressChanged;
            checkoutResultReceiver.CheckoutCompleted += OnCheckoutCompleted;

            HasOptionsMenu = true;
        }

        public void OnCheckoutCompleted(bool result, string message, CommonCheckoutedItems items)
        {
            // On failure, no screen opens and only the dialog is closed.
            if(result)
            {
                StartActivity(new Intent(Activity, typeof(LiveCartCheckoutCompleted)).PutExtra(BundleConstants.CheckoutedItems, Serializer.BinarySerializeObject(items))); 
                ((Android.App.Activity)Activity).OverridePendingTransition(Resource.Animation.pull_in_right, Resource.Animation.push_out_right);
            }

            // Relies on checkoutProgress having been created by quickBet before the service
            // replies.
            checkoutProgress.Dismiss();
        }

        public void OnCheckoutProgressChanged(CommonCheckoutedItems checkoutedItems, CartManager.CheckoutProgress progress)
        {
            // The progress value is not checked: any progress report opens the completed-checkout
            // screen with the items so far.
            StartActivity(new Intent(Activity, typeof(LiveCartCheckoutCompleted)).PutExtra(BundleConstants.CheckoutedItems, Serializer.BinarySerializeObject(checkoutedItems)));

            ((Android.App.Activity)Activity).OverridePendingTransition(Resource.Animation.pull_in_right, Resource.Animation.push_out_right);
            checkoutProgress.Dismiss();
        }

        /// <summary>
        /// Обработка ошибки чекаута. Типичные ошибки - те, при которых купить ставку невозможно.
        /// </summary>
        /// <param name="title">Текст заголовка экрана ошибки.</param>
        /// <param name="details">Детали.</param>
        /// <param name="error">Ошибка вызова (может отсутствовать).</param>
        public void OnCheckoutError(string title, string details, CallError error)
        {
            checkoutProgress.Dismiss();
            // The error report is passed only when a call error exists. Both branches need the
            // host activity to be an ErrorDialogActivity.
            if (error != null)
                ((ErrorDialogActivity)Activity).ShowErrorDetails(title, details, error.ErrorReport);
            else
                ((ErrorDialogActivity)Activity).ShowErrorDetails(title, details);
        }
        
        protected override void OnAutorefresh(object sender, System.Timers.ElapsedEventArgs args)
        {
            // The timer fires on a worker thread, so the refresh is posted to the UI thread and
            // skipped once the fragment has no activity.
            if (this.Activity != null)
            {
                this.Activity.RunOnUiThread(() =>
                {
                    RefreshData();
                });
            }
        }
        

        /**
         * Этот метод инициализирует заполнения окна данными
         */
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.lanleza_event_values_fragment_screen, container, false);
            //
            //Получение чемпионата, лиги, игры и сплывающего окна и кнопок
            //
            if (savedInstanceState != null)
            {
                // A saved event takes precedence over the creation arguments, and the ?? below
                // falls back to the arguments only when no saved event was found.
                var savedEvent = savedInstanceState.GetByteArray(BundleConstants.sportEvent);
                if (savedEvent != null)
                    sportEvent = Serializer.BinaryDeserializeObject<SportEvent>(savedEvent);
            }
            sportEvent = sportEvent ?? Serializer.BinaryDeserializeObject<SportEvent>(Arguments.GetByteArray(BundleConstants.sportEvent));

            animatorsSyncRoot = new SemaphoreSlim(1);

            TimeTV = view.FindViewById<TextView>(Resource.Id.textTime);
            buttonStats = view.FindViewById<ImageButton>(Resource.Id.ButtonStat);
            // Hidden when there is no event or no stats link, which matches the check in
            // OnStatsClick.
            buttonStats.Visibility = sportEvent == null || string.IsNullOrEmpty(sportEvent.StatLink) ? ViewStates.Gone : ViewStates.Visible;
            buttonStats.Click += OnStatsClick;
            tempLeagueId = ((SportEntity)sportEvent).Parent.Id;
            tempGameID = ((SportEntity)sportEvent).Id;
            tempChampId = ((SportEntity)sportEvent).Parent.Parent.Id;
            var titleSport = view.FindViewById<TextView>(Resource.Id.titleNameSportGames);
            titleSport.Text = ((SportEntity)sportEvent).Parent.Name;
            scoreboard = view.FindViewById<RelativeLayout>(Resource.Id.scorebordBG);
            var imS = view.FindViewById<ImageView>(Resource.Id.imageSportOnEventScreen);
            // Looks up a drawable named after the championship, for example "sport_5" for id 5.
            // GetIdentifier returns 0 when there is no such drawable, so the default image is
            // used.
            var resId = Resources.GetIdentifier(string.Format("sport_{0}", tempChampId), "drawable", Activity.PackageName);
            if (resId > 0)
                imS.SetImageResource(resId);
            else
                imS.SetImageResource(Resource.Drawable.cake_default);
            var lay_gone = view.FindViewById<LinearLayout>(Resource.Id.linear_layout_gone);
            if(SportTypeColors.Color.ContainsKey(tempChampId)){
                // The stored colour is formatted as hex and prefixed with '#', so a value of
                // 0xFF336699 becomes "#FF336699" and is parsed as ARGB. Championships without an
                // entry keep the layout's own background.
                lay_gone.SetBackgroundColor (Color.ParseColor("#" + SportTypeColors.Color[tempChampId].ToString("X")));
            }
            // Ticks every 1000 ms to update the clock. It is only configured here; nothing in this
            // code starts it.
            timer = new Timer();
            timer.Interval = 1000;
            timer.Elapsed += OnEventTimerElapsed;
            
            expandableEventsList = new List<IParentObject>();
            adapterEvents = new CoefficientsExpandableAdapter(Context, expandableEventsList);
            expandableEventsListView = view.FindViewById<RecyclerView>(Resource.Id.BetItemListView1);
            layoutManagerEvents = new LinearLayoutManager(Context);
            expandableEventsListView.SetLayoutManager(layoutManagerEvents);
            expandableEventsListView.SetAdapter(adapterEvents);

            // A tap on a coefficient in the list is routed to OnCoefficientClicked.
            adapterEvents.CoefficientClicked += OnCoefficientClicked;

            show_sixty_sixty = SettingsManager.localSettings.GetBool("SHOW_SIXTY_SIXTY", false);
            lastKNumber = System.Math.Round(SettingsManager.localSettings.GetDouble("QUICK_BET_SUM", 0d), 2);
            // Flags that the first bets state still has to be loaded for this new view.
            ShouldLoadFirstBetsState = true;

            if (Build.VERSION.SdkInt >= BuildVersionCodes.Honeycomb)
            {
                // Each animator fades its score text from full to quarter opacity.
                // AdjustScoreAnimator then makes it blink.
                betsEventScoreAnimator = ObjectAnimator.OfFloat(view.FindViewById<TextView>(Resource.Id.textScore), "alpha", 1f, 0.25f);
                AdjustScoreAnimator(betsEventScoreAnimator);
                betsEventIntermediateScoreAnimator = ObjectAnimator.OfFloat(view.FindViewById<TextView>(Resource.Id.textIntermediateScore), "alpha", 1f, 0.25f);
                AdjustScoreAnimator(betsEventIntermediateScoreAnimator);
                eventAdditionalScoreAnimator = ObjectAnimator.OfFloat(view.FindViewById<TextView>(Resource.Id.textAdditionalScore), "alpha", 1f, 0.25f);
                AdjustScoreAnimator(eventAdditionalScoreAnimator);
            }
            
            backButton = view.FindViewById<FloatingActionButton>(Resource.Id.floatingActionButtonPrev);
            // Back and next start hidden, and the separator copies the back button's visibility so
            // it is hidden too.
            backButton.Visibility = ViewStates.Gone;
            separator = view.FindViewById<View>(Resource.Id.teeeeeeeeeeeeeeest);
            separator.Visibility = backButton.Visibility;
            nextButton = view.FindViewById<FloatingActionButton>(Resource.Id.floatingActionButtonNext);
            nextButton.Visibility = ViewStates.Gone;

            return view;
        }

        protected void OnEventTimerElapsed (object sender, System.Timers.ElapsedEventArgs a){
            if (Activity != null)
            {
                Activity.RunOnUiThread(() => {
                    // Posted to the UI thread because System.Timers raises Elapsed on a pool
                    // thread, and skipped when detached.
                    updateDateTime();
                });
            }
        }


        protected void OnStatsClick(object sender, EventArgs e) {

            if (this.sportEvent != null && !string.IsNullOrEmpty(this.sportEvent.StatLink))
            {
                var intent = new Intent(Activity, typeof(StatisticsScreen));
                intent.PutExtra(BundleConstants.statLink, this.sportEvent.StatLink);
                StartActivity(intent);
                ((Android.App.Activity)Activity).OverridePendingTransition(Resource.Animation.pull_in_right, Resource.Animation.push_out_right);
            }
        }

        /// <summary>
        /// Adjust animator for TextView
        /// </summary>
        /// <param name="animator">ValueAnimator которому необходимо добавить поведения.</param>
        protected void AdjustScoreAnimator(ValueAnimator animator)
        {
            // Each pass takes 500 ms. With 5 repeats in reverse mode there are 6 passes (3000 ms),
            // alternating 1→0.25 and 0.25→1, so the text ends fully opaque.
            animator.SetDuration(500);
            animator.RepeatCount = 5;
            animator.RepeatMode = ValueAnimatorRepeatMode.Reverse;
        }

        private void quickBet (CancellationToken cancellationToken, BetCoefficient cof){

            Intent intent = null;

            var qargs = new GUIAndroidService.CheckoutQuickArgs();

            if (sportEvent != null && ((SportEntity)sportEvent).Parent != null)
                qargs.champName = ((SportEntity)sportEvent).Parent.Name;
            // The stake is the rounded quick bet sum read in OnCreateView.
            qargs.sum = lastKNumber;
            // The coefficient's own bet id is used when present; otherwise the id of its parent is
            // used.
            qargs.idBet = cof.IdBet == null ? cof.Parent.Id : (long)cof.IdBet;
            qargs.value = cof.Value;
            qargs.position = cof.Position;
            qargs.linkedValue = cof.LinkedValue;

            intent = new Intent(Activity, typeof(GUIAndroidService.CheckoutService));
            intent.SetAction(CartManager.ActionCheckOut);
            // The arguments travel serialized in the intent, keyed by the service's
            // CheckoutQuickArgs constant.
            intent.PutExtra(GUIAndroidService.CheckoutService.CheckoutQuickArgs, Serializer.BinarySerializeObject(qargs));

            // The indeterminate progress dialog is stored in a field so that the receiver handlers
            // can dismiss it when the service replies.
            checkoutProgress = ProgressDialog.Show(Activity,
                GetString(Resource.String.checkout_processing_title),
                GetString(Resource.String.checkout_processing_message), true);
            Activity.StartService(intent);
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // Nothing is written when there is no event, and OnCreateView then falls back to the
            // arguments.
            if (this.sportEvent != null)
            {
                byte[] bytes = Serializer.BinarySerializeObject(this.sportEvent);
                outState.PutByteArray(BundleConstants.sportEvent, bytes);
            }
        }
    }
}
