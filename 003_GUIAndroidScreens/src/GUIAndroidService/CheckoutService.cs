/*
 * Runs bet checkouts on the worker thread of an Android IntentService. A caller sends an intent
 * with serialized arguments, and OnHandleIntent picks the live cart, offline cart or quick bet
 * path by its action. Each path checks the cart held in CartManager, awaits the matching
 * CartManager task and turns the returned status into a localized message. Progress and final
 * results go back as local broadcasts. If no receiver is registered, a success is also written to
 * a file in the personal folder and posted as a notification that opens a result activity. Each
 * path clears its section file at the start, and again once a success broadcast reaches a
 * receiver.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Preferences;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Util;
using Core;
using Core.BL;
using Core.BL.Managers;
using Core.DL;
using Core.Utils;
using GUIAndroid;
using GUIAndroid.Screens;
using Boolean = System.Boolean;
using Serializer = Core.Serializer;

namespace GUIAndroidService
{
    /// <summary>
    /// Exported is false, so apps other than this one cannot start the service. The intent filter
    /// lets callers in this app start it by action string instead of by class.
    /// </summary>
    [Service(Exported = false)]
    [IntentFilter(new[] { "com.beltetra.full.checkout" })]
    public class CheckoutService : IntentService
    {
        // Request actions. OnHandleIntent compares intent.Action against these three exactly, so
        // any other action is ignored silently. The line cart's is the one CartEditCheckout sends.
        public const string ACTION_CHECKOUT_LIVE_CART = "com.beltetra.full.checkout.LIVE";
        // This one is read during static initialization instead of being a compile-time constant.
        // It can still be compared with == in OnHandleIntent, but it cannot be used as a switch
        // case label or an attribute argument.
        public static readonly string ACTION_CHECKOUT_OFFLINE_CART = d.a(15114);
        // A quick bet places a single bet straight away, with no validation of the cart first. Its
        // arguments arrive as CheckoutQuickArgs under EXTRA_CHECKOUT_PARAMS.
        public const string ACTION_CHECKOUT_QUICK_BET = "com.beltetra.full.checkout.QUICK";

        // Sent by ReportProgress from the live cart progress handler while the server call is
        // still running. It carries a serialized CheckoutProgress and the items gathered so far.
        public const string ACTION_CHECKOUT_LIVE_CART_PROGRESS =
            "com.beltetra.full.checkout.LIVE_PROGRESS";

        // The offline cart counterpart of the live progress action. It carries the same extras and
        // falls back to the same notification logic when no receiver is registered.
        public const string ACTION_CHECKOUT_OFFLINE_CART_PROGRESS =
            "com.beltetra.full.checkout.OFFLINE_PROGRESS";

        // Sent while a quick bet is in progress. The payload uses CheckoutMode.QuickBet, so the
        // notification counts the single items.
        public const string ACTION_CHECKOUT_QUICK_BET_PROGRESS =
            "com.beltetra.full.checkout.QUICK_PROGRESS";

        public const string ACTION_CHECKOUT_LIVE_CART_COMPLETED =
            "com.beltetra.full.checkout.LIVE_COMPLETED";

        public const string ACTION_CHECKOUT_OFFLINE_CART_COMPLETED =
            "com.beltetra.full.checkout.OFFLINE_COMPLETED";

        public const string ACTION_CHECKOUT_QUICK_BET_COMPLETED =
            "com.beltetra.full.checkout.QUICK_COMPLETED";

        // Has no extras. Receivers should reload the cart, because the server may have changed or
        // removed items.
        public const string ACTION_CART_REPAINT_NEEDED = "com.beltetra.full.checkout.CART_REPAINT_NEEDED";
        // Carries a title, details and sometimes a serialized CallError. It is the only channel
        // here for showing a dialog, and it is separate from the result broadcast.
        public const string ACTION_SHOW_ERROR_MESSAGE = "com.beltetra.full.checkout.SHOW_ERROR_MESSAGE";

        // The request payload. It holds bytes produced by Serializer.BinarySerializeObject from
        // CheckoutLiveArgs, CheckoutOfflineArgs or CheckoutQuickArgs, matching the action. It and
        // the result items are named as CartEditCheckout names them.
        public static readonly string EXTRA_CHECKOUT_PARAMS = d.a(13463);
        // The name the quick bet request uses for it.
        public static readonly string CheckoutQuickArgs = EXTRA_CHECKOUT_PARAMS;
        // A boolean: true only on a confirmed successful checkout. Every error and exception path
        // puts false.
        public const string EXTRA_CHECKOUT_RESULT = "CHECKOUT_RESULT";
        // Holds a serialized CommonCheckoutedItems, both in progress broadcasts and in success
        // results, and in the matching notification intents.
        public static readonly string EXTRA_CHECKOUT_RESULT_ITEMS = d.a(14899);
        // Holds the serialized CheckoutProgress object exactly as the CartManager task reported
        // it.
        public const string EXTRA_CHECKOUT_PROGRESS = "CHECKOUT_PROGRESS";
        // Filled only by ReportCheckoutError. A success broadcast has no message extra.
        public const string EXTRA_CHECKOUT_RESULT_MESSAGE = "CHECKOUT_RESULT_MESSAGE";
        // Receivers must match the key text exactly as written here, so they should read it
        // through this constant.
        public const string EXTRA_CHECKOUT_RESULT_ERROR_TITLE = "CHECKOUT_RESULT_ERROR_TILTE";
        public const string EXTRA_CHECKOUT_RESULT_ERROR_DETAILS = "CHECKOUT_RESULT_ERROR_DETAILS";

        // Present only when ShowErrorDetails is given a non-null CallError.
        public const string EXTRA_CHECKOUT_RESULT_ERROR_CALL =
            "CHECKOUT_RESULT_ERROR_CALL";

        // Lets the activity opened from a notification know which notification started it.
        public const string EXTRA_NOTIFICATION_ID = "NOTIFICATION_ID";

        // The live completed and live progress notifications share id 1. Notify with the same id
        // replaces the earlier notification, so a completion notice replaces a pending progress
        // notice. The quick bet result also uses the literal 1.
        public const int LIVE_CHECKOUTED_NOTIFICATION_ID = 1;
        public const int LIVE_PROGRESS_NOTIFICATION_ID = 1;

        // Both offline ids are 2. The offline progress handler passes the CHECKOUTED constant,
        // which has the same value.
        public const int OFFLINE_CHECKOUTED_NOTIFICATION_ID = 2;
        public const int OFFLINE_PROGRESS_NOTIFICATION_ID = 2;

        // Picks which result file SaveResult, LoadResult and ClearResult work on. Quick bet
        // results are stored under LiveCart.
        public enum ResultSection
        {
            LiveCart,
            OfflineCart
        }

        // Plain file names. They are joined with the Personal special folder every time a file is
        // touched.
        public const string SECTION_LIVE_CHECKOUT_RESULT = "LIVE_CHECKOUT_RESULT";
        public const string SECTION_OFFLINE_CHECKOUT_RESULT = "OFFLINE_CHECKOUT_RESULT";

        // Local broadcasts stay inside this process. SendBroadcast's boolean result tells the
        // caller whether any receiver was registered, and every delivery-or-notify choice below
        // depends on it.
        protected LocalBroadcastManager lbm;

        // The name given to the base constructor is the one IntentService gives its worker thread.
        public CheckoutService()
            : base("CheckoutService")
        {
            // Taken from the application context, not from this service, so the shared broadcast
            // manager is not tied to the service's lifetime.
            this.lbm = LocalBroadcastManager.GetInstance(Application.Context);
        }

        // The record persisted to a section file. The checkout paths here set only result = true
        // and items, so message and error stay at their defaults.
        [Serializable]
        public class CommonCheckoutResult
        {
            public bool result;
            public string message;

            public CommonCheckoutedItems items;

            public CallError error;
        }

        // Maps a section to its file name. An undefined enum value returns null, which makes
        // Path.Combine throw; the three callers swallow that in their own catch blocks.
        static string GetResultSectionFile(ResultSection section)
        {
            switch(section)
            {
                case ResultSection.LiveCart:
                    return SECTION_LIVE_CHECKOUT_RESULT;
                case ResultSection.OfflineCart:
                    return SECTION_OFFLINE_CHECKOUT_RESULT;
            }
            return null;
        }

        // Returns the result saved by an unheard success. A missing file, a read failure or a
        // deserialization failure all give null, so null also covers "nothing pending".
        static public CheckoutService.CommonCheckoutResult LoadResult(CheckoutService.ResultSection section)
        {
            try
            {
                return Core.Serializer.BinaryDeserializeObject<CommonCheckoutResult>(File.ReadAllBytes(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal),
                                                                                                                     GetResultSectionFile(section))));
            }
            catch(Exception)
            {
                return null;
            }
        }

        // Overwrites any file already there. Any failure is swallowed, so a caller cannot tell
        // whether the result was written.
        static public void SaveResult(CheckoutService.ResultSection section, CheckoutService.CommonCheckoutResult result)
        {
            try
            {
                File.WriteAllBytes(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal),
                                                GetResultSectionFile(section)), Serializer.BinarySerializeObject(result));
            }
            catch(Exception)
            {
            }
        }

        // File.Delete does not throw when the file is missing, so clearing an already empty
        // section does nothing. Other failures are swallowed.
        static public void ClearResult(CheckoutService.ResultSection section)
        {
            try
            {
                File.Delete(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal),
                                         GetResultSectionFile(section)));
            }
            catch(Exception)
            {
            }
        }

        // Everything is caught here; an unknown action or any thrown exception ends with no
        // broadcast. The method waits for the checkout to finish, so IntentService handles the
        // intents one after another and stops only once the last checkout is done.
        protected override void OnHandleIntent(Android.Content.Intent intent)
        {
            try
            {
                // Each path is awaited with Wait. The worker thread stays blocked, so the next
                // queued intent starts only after this checkout has broadcast its result.
                if(intent.Action == ACTION_CHECKOUT_LIVE_CART)
                    CheckoutLiveCart(intent).Wait();
                else if(intent.Action == ACTION_CHECKOUT_OFFLINE_CART)
                    CheckoutOfflineCart(intent).Wait();
                else if(intent.Action == ACTION_CHECKOUT_QUICK_BET)
                    CheckoutQuickBet(intent).Wait();
            }
            catch(Exception)
            {
            }
        }

        // Called on failure paths, before the error result is sent, so the cart screen can rebuild
        // from the server's current state.
        protected void RepaintCart()
        {
            var repaintIntent = new Intent(ACTION_CART_REPAINT_NEEDED);

            lbm.SendBroadcast(repaintIntent);
        }

        // Broadcasts one progress step. Only when no local receiver exists does it fall back to a
        // notification that opens the given activity type with the same data.
        protected void ReportProgress(string action, Type activity, CartManager.CheckoutProgress e, CommonCheckoutedItems i, int notificationId)
        {
            // Both payloads are serialized once here. The broadcast and the notification intent
            // then carry identical bytes.
            var data = Serializer.BinarySerializeObject(e);
            var cData = Serializer.BinarySerializeObject(i);

            var getCartIntent = new Intent();
            getCartIntent.SetAction(action);

            getCartIntent.PutExtra(
                EXTRA_CHECKOUT_PROGRESS,
                data
                );

            getCartIntent.PutExtra(
                EXTRA_CHECKOUT_RESULT_ITEMS,
                cData
                );

            getCartIntent.PutExtra(EXTRA_NOTIFICATION_ID, notificationId);

            // SendBroadcast returns false when no receiver is registered for the action. That
            // usually means the cart screen is not listening, and only then is a notification
            // built.
            if(!this.lbm.SendBroadcast(getCartIntent))
            {
                // An explicit intent for the activity type. ClearTop brings an existing instance
                // to the front instead of stacking a new one.
                var notifyIntent = new Intent(this, activity);
                notifyIntent.AddFlags(ActivityFlags.ClearTop);

                notifyIntent.PutExtra(
                    EXTRA_CHECKOUT_PROGRESS,
                    data
                    );

                notifyIntent.PutExtra(
                    EXTRA_CHECKOUT_RESULT_ITEMS,
                    cData
                    );

                // PendingIntent matching ignores extras, and request code 0 is used throughout. If
                // a matching PendingIntent already exists, for example from an earlier progress
                // step, nothing new is posted and the old notification is left as it is.
                if(PendingIntent.GetActivity(this.ApplicationContext, 0, notifyIntent, PendingIntentFlags.NoCreate) != null)
                    return;

                // UpdateCurrent keeps the one PendingIntent for this activity but replaces its
                // extras with the latest progress data.
                var notifyPendingIntent = PendingIntent.GetActivity(
                                                                    this.ApplicationContext, 0,
                                                                    notifyIntent,
                                                                    PendingIntentFlags.UpdateCurrent);

                // The message count is the number of single items for Odinar and QuickBet modes,
                // and 1 for the other modes, which place one combined bet. Example: three singles
                // format the message with 3; an express of five events formats it with 1.
                var builder = new Android.Support.V7.App.NotificationCompat.Builder(this)
                              .SetContentIntent(notifyPendingIntent)
                              .SetSmallIcon(Resource.Drawable.notify)
                              .SetContentTitle(GetString(Resource.String.checkoutServicePendingTitle))
                              .SetContentText(String.Format(GetString(Resource.String.checkoutServicePendingMessage),
                                                              i.CheckoutMode == CheckoutMode.Odinar || i.CheckoutMode == CheckoutMode.QuickBet ? i.SingleItems.Count : 1))
                              .SetAutoCancel(true);

                // Posting under notificationId replaces any notification already shown with that
                // id, including a finished-checkout notice from the same section.
                var notification = builder.Build();
                ((NotificationManager)GetSystemService(Context.NotificationService)).Notify(notificationId, notification);
            }
        }

        // Reports failure on the given result action with a user-facing message. There is no
        // notification fallback, so if no receiver is registered the message is not shown
        // anywhere.
        protected void ReportCheckoutError(string action, string message)
        {
            var getCartIntent = new Intent(action);

            getCartIntent.PutExtra(
                EXTRA_CHECKOUT_RESULT,
                false
                );

            getCartIntent.PutExtra(
                EXTRA_CHECKOUT_RESULT_MESSAGE,
                message
                );

            lbm.SendBroadcast(getCartIntent);
        }

        // Resolves both string resource ids and forwards them with no CallError attached.
        protected void ShowErrorDetails(int title, int details)
        {
            ShowErrorDetails(GetString(title), GetString(details));
        }

        // Receivers get the error object itself only when one is passed. The title and details are
        // always sent, even when details is an empty string.
        protected void ShowErrorDetails(string title, string details, CallError error = null)
        {
            var intent = new Intent(ACTION_SHOW_ERROR_MESSAGE);

            intent
                .PutExtra(EXTRA_CHECKOUT_RESULT_ERROR_TITLE, title)
                .PutExtra(EXTRA_CHECKOUT_RESULT_ERROR_DETAILS, details);

            if(error != null)
            {
                intent.PutExtra(EXTRA_CHECKOUT_RESULT_ERROR_CALL, Serializer.BinarySerializeObject(error));
            }

            lbm.SendBroadcast(intent);
        }

        // Live cart checkout. It deserializes CheckoutLiveArgs, builds the item and system sets
        // from CartManager.liveCart according to the mode, and rejects stakes above the limits. It
        // then awaits LiveCartCheckoutTaskAsync and maps its status to a message. Success is
        // broadcast with serialized items, or saved and notified when unheard. Failure repaints
        // the cart and reports an error.
        protected async Task CheckoutLiveCart(Intent intent)
        {
            try
            {
                #region Result Action

                // Every outcome of this method is broadcast on this action, carrying
                // EXTRA_CHECKOUT_RESULT true or false. Receivers register for this literal.
                var cartCheckoutResultAction = "com.beltetra.full.LIVE_CART_CHECKOUTED";

                #endregion

                #region Parameters

                // If the extra cannot be deserialized, the exception reaches the outermost catch
                // and the method ends with no broadcast at all.
                CheckoutLiveArgs checkoutParams = Core.Utils.Serializer.BinaryDeserializeObject<CheckoutLiveArgs>(intent.GetByteArrayExtra(EXTRA_CHECKOUT_PARAMS));

                // Collects what is reported back to the screen: mode, bet type name, single items,
                // complex sum and coefficient. The progress handler and the success path both
                // write into it.
                var checkoutResult = new CommonCheckoutedItems();

                checkoutResult.CheckoutMode = checkoutParams.checkoutMode;

                Dictionary<long, CommonBetSystem> checkoutSystems = new Dictionary<long, CommonBetSystem>();

                Dictionary<long, CommonCartItem> checkoutItems = new Dictionary<long, CommonCartItem>();

                // Removes any result saved by an earlier unheard live checkout before this one
                // starts.
                ClearResult(ResultSection.LiveCart);
                #endregion

                #region Validate Parameters

                // Odinar places each item as its own bet. One item staked above its MaximumBet
                // fails the whole request before any server call. Example: stakes 50 and 150 with
                // a maximum of 100 are rejected outright.
                if(checkoutParams.checkoutMode == CheckoutMode.Odinar)
                {
                    if(Core.BL.Managers.CartManager.liveCart.Items.Values.Count(i => i.Sum > i.MaximumBet) > 0)
                    {
                        ReportCheckoutError(cartCheckoutResultAction, GetString(Resource.String.checkoutServiceMessageMaximumBet));
                        return;
                    }

                    // Only items with a positive stake are counted as checked out. ToDictionary
                    // throws on a repeated Id, which the outer catch swallows.
                    checkoutItems = Core.BL.Managers.CartManager.liveCart.Items.Values.Where(i => i.Sum > 0).ToList().ToDictionary(si => si.Id);
                    checkoutResult.SingleItems = checkoutItems;

                    checkoutResult.BetTypeName = GetString(Resource.String.betTypeOdinar);
                }
                else if(checkoutParams.checkoutMode == CheckoutMode.Express)
                {
                    // Express keeps a reference to the live cart's own items dictionary, not a
                    // copy, as the reported single items.
                    checkoutResult.SingleItems = Core.BL.Managers.CartManager.liveCart.Items;

                    // The combined bet is the cart system with Id 2. First throws if the cart has
                    // no such system, and that ends the method silently through the outer catch.
                    if(checkoutParams.complexSum > Core.BL.Managers.CartManager.liveCart.Systems.First(y => y.Value.Id == 2).Value.MaximumBet)
                    {
                        ReportCheckoutError(cartCheckoutResultAction, GetString(Resource.String.checkoutServiceMessageMaximumBet));
                        return;
                    }

                    // A zero or negative complex sum adds no system, so the emptiness check below
                    // then rejects the request.
                    if(checkoutParams.complexSum > 0)
                    {
                        // A new system object is built instead of editing the cart's own. Only the
                        // sum and the coefficient copied from the cart's system with Id 2 go to
                        // the server.
                        var complexSystem = new CommonBetSystem()
                        {
                            Id = 2,
                            Name = GetString(Resource.String.betTypeSystem),
                            Sum = checkoutParams.complexSum,
                            OverallCoefficientValue = Core.BL.Managers.CartManager.liveCart.Systems.First(y => y.Value.Id == 2).Value.OverallCoefficientValue
                        };

                        checkoutResult.ComplexSum = checkoutParams.complexSum;
                        checkoutResult.ComplexOveralCoefficient = complexSystem.OverallCoefficientValue;
                        checkoutResult.BetTypeName = GetString(Resource.String.betTypeSystem);
                        checkoutSystems.Add(complexSystem.Id, complexSystem);

                        // Fills checkoutItems only so the count check below passes. The server
                        // call still receives the full live cart item array.
                        checkoutItems = Core.BL.Managers.CartManager.liveCart.Items.Values.ToDictionary(si => si.Id);
                    }
                }

                // Trace: Odinar with every stake at 0 gives 0 items and 0 systems; Express with
                // complexSum 0 gives the same. Modes other than Odinar and Express never fill
                // either set, so they also end here with a repaint and the events-changed message.
                if(checkoutItems.Values.Count + checkoutSystems.Values.Count < 1)
                {
                    RepaintCart();
                    ReportCheckoutError(cartCheckoutResultAction, GetString(Resource.String.checkoutServiceMessageEventsChanged));
                    return;
                }

                #endregion

                #region Sportbook (default) or Betslip tree

                // The stored "betting_odds" preference becomes the value 2 when set and 0
                // otherwise. It is passed to the server call as bitsFlag.
                long bitsFlag = PreferenceManager.GetDefaultSharedPreferences(this).GetBoolean("betting_odds", false) ? 2L : 0L;

                #endregion

                try
                {
                    #region Checkout progress callbacks

                    // Progress<T> raises ProgressChanged through the synchronization context
                    // captured when it is created, or on the thread pool when none is captured.
                    var checkoutProgress = new Progress<CartManager.CheckoutProgress>();

                    // Expects each progress step to carry a LiveCartCheckoutCompletedEventArgs in
                    // InitialStageStatus. The as cast gives null for any other type, and the
                    // member access that follows throws inside the handler.
                    checkoutProgress.ProgressChanged += (a, l) =>
                    {
                        checkoutResult.SuccessCart = (l.InitialStageStatus as CartManager.LiveCartCheckoutCompletedEventArgs).SuccessCart;
                        // Champ names are copied first, from the pre-checkout items into the
                        // server's success items, which are matched by Position and EventId.
                        FillCartChampNames(checkoutResult.SingleItems, (l.InitialStageStatus as CartManager.LiveCartCheckoutCompletedEventArgs).SuccessCart.Items);
                        // Stakes are copied into both the submitted cart echo and the success
                        // cart. Progress receivers then see the amounts the user entered, whatever
                        // the server returned.
                        FillCartSums(checkoutResult.SingleItems, (l.InitialStageStatus as CartManager.LiveCartCheckoutCompletedEventArgs).Cart.Items);
                        FillCartSums(checkoutResult.SingleItems, (l.InitialStageStatus as CartManager.LiveCartCheckoutCompletedEventArgs).SuccessCart.Items);
                        // Shares notification id 1 with the completed notice, so a later
                        // completion replaces this progress notification.
                        ReportProgress(ACTION_CHECKOUT_LIVE_CART_PROGRESS, typeof(LiveCartCheckoutCompleted), l, checkoutResult, LIVE_PROGRESS_NOTIFICATION_ID);
                    };

                    #endregion

                    // Sends every live cart item, including zero-stake items in Odinar mode. The
                    // systems array is null unless a complex system was built. clearAfterCheckout
                    // goes as 1 or 0.
                    var result = await CartManager.LiveCartCheckoutTaskAsync(CancellationToken.None,
                                                                             Core.BL.Managers.CartManager.liveCart.Items.Values.ToArray(),
                                                                             checkoutSystems.Values.Count > 0 ? checkoutSystems.Values.ToArray() : null,
                                                                             checkoutParams.clearAfterCheckout ? (byte)1 : (byte)0,
                                                                             LanguageMapper.CurrentLanguage,
                                                                             bitsFlag,
                                                                             checkoutProgress);

                    #region Filling checkedout items Sums

                    string cartCheckoutMessage = null;

                    bool success = false;

                    // A call error takes priority over Status. The status switch is skipped, a
                    // dialog is shown and the result is reported as failed.
                    if(result.Error != null)
                    {
                        // An HTTP 409 is shown as a rules violation from string resources. Any
                        // other call error is shown with an empty details text and the CallError
                        // attached for the receiver to show.
                        if(result.Error.ErrorType == CallError.ErrorTypes.Http && result.Error.Code == 409)
                        {
                            this.ShowErrorDetails(Resource.String.cartCheckoutErrorTitle, Resource.String.cartCheckoutErrorRulesViolated);
                        }
                        else
                        {
                            this.ShowErrorDetails(GetString(Resource.String.cartCheckoutErrorTitle),
                                                  "",
                                                  result.Error);
                        }

                        // The dialog and the result broadcast are separate. This false result
                        // still goes out so the screen waiting on the result action gets an
                        // answer.
                        ReportCheckoutError(cartCheckoutResultAction, GetString(Resource.String.cartCheckoutErrorTitle));
                        return;
                    }

                    // Only Success sets success. Every other status picks a localized message and
                    // leads to the failure branch below.
                    switch(result.Status)
                    {
                        case CartManager.LiveCartCheckoutCompletedEventArgs.ActionStatus.Success:
                            success = true;
                            break;
                        case CartManager.LiveCartCheckoutCompletedEventArgs.ActionStatus.ValidationError:
                            cartCheckoutMessage = GetString(Resource.String.checkoutServiceMessageRulesViolated);
                            break;
                        case CartManager.LiveCartCheckoutCompletedEventArgs.ActionStatus.EventChange:
                            cartCheckoutMessage = GetString(Resource.String.checkoutServiceMessageEventsChanged);
                            break;
                        case CartManager.LiveCartCheckoutCompletedEventArgs.ActionStatus.PriceChange:
                            cartCheckoutMessage = GetString(Resource.String.checkoutServiceMessageCoefficentsChanged);
                            break;
                        case CartManager.LiveCartCheckoutCompletedEventArgs.ActionStatus.MinimumBet:
                            cartCheckoutMessage = GetString(Resource.String.checkoutServiceMessageMinimumBet);
                            break;
                        case CartManager.LiveCartCheckoutCompletedEventArgs.ActionStatus.NotAuthorized:
                            cartCheckoutMessage = GetString(Resource.String.checkoutServiceMessageNotAuthorized);
                            break;
                        case CartManager.LiveCartCheckoutCompletedEventArgs.ActionStatus.WrongParameter:
                        case CartManager.LiveCartCheckoutCompletedEventArgs.ActionStatus.ServerError:
                            cartCheckoutMessage = GetString(Resource.String.checkoutServiceMessageServerError);
                            break;
                        case CartManager.LiveCartCheckoutCompletedEventArgs.ActionStatus.InsufficientFunds:
                        // Both spellings of the insufficient-funds status get the same message.
                        case CartManager.LiveCartCheckoutCompletedEventArgs.ActionStatus.InsufficientFunction:
                            cartCheckoutMessage = GetString(Resource.String.checkoutServiceMessageInsufficientFunds);
                            break;
                        case CartManager.LiveCartCheckoutCompletedEventArgs.ActionStatus.SendByBettingFund:
                            cartCheckoutMessage = GetString(Resource.String.checkoutServiceMessageSentByBettingFund);
                            break;
                        case CartManager.LiveCartCheckoutCompletedEventArgs.ActionStatus.MinimumStake:
                        // Both the minimum and the maximum stake status show the maximum-bet
                        // message.
                        case CartManager.LiveCartCheckoutCompletedEventArgs.ActionStatus.MaximumStake:
                            cartCheckoutMessage = GetString(Resource.String.checkoutServiceMessageMaximumBet);
                            break;
                        default:
                            // An unlisted status shows its number. Example: status value 17 gives
                            // the unknown-status text followed by ": 17".
                            cartCheckoutMessage = GetString(Resource.String.checkoutServiceMessageUnknown) + ": " + (int)result.Status;
                            break;
                    }

                    #region Report checkout completed action

                    if(success)
                    {
                        // When the server reports success with an empty success cart, the cart is
                        // rebuilt from the locally reported single items. Odinar copies each
                        // stake; Express leaves Sum unset, because the stake belongs to the
                        // combined system. A null success cart skips this rebuild.
                        if(result.SuccessCart != null && result.SuccessCart.Items.Count < 1)
                        {
                            result.SuccessCart = new Core.BL.CommonCart();

                            if(checkoutParams.checkoutMode == CheckoutMode.Odinar)
                            {
                                // Keyed by each item's Id. Duplicate Ids would make Add throw, and
                                // the inner catch would then broadcast a false result.
                                result.SuccessCart.Items = new Dictionary<long, CommonCartItem>();

                                foreach(var i in checkoutResult.SingleItems.Values.ToList())
                                {
                                    CommonCartItem ci = new CommonCartItem()
                                                        {
                                                            Name = i.Name,
                                                            Symbol = i.Symbol,
                                                            Id = i.Id,
                                                            ChampName = i.ChampName,
                                                            Sum = i.Sum,
                                                            CoefficientValue = i.CoefficientValue
                                                        };

                                    result.SuccessCart.Items.Add(ci.Id, ci);
                                }
                            }
                            else if(checkoutParams.checkoutMode == CheckoutMode.Express)
                            {
                                result.SuccessCart.Items = new Dictionary<long, CommonCartItem>();

                                foreach(var i in checkoutResult.SingleItems.Values.ToList())
                                {
                                    CommonCartItem ci = new CommonCartItem()
                                                        {
                                                            Id = i.Id,
                                                            Name = i.Name,
                                                            ChampName = i.ChampName,
                                                            Symbol = i.Symbol,
                                                            CoefficientValue = i.CoefficientValue
                                                        };

                                    result.SuccessCart.Items.Add(ci.Id, ci);
                                }
                            }
                        }

                        // Copies the user's stakes into the server's echo of the submitted cart,
                        // matched by Position and EventId.
                        FillCartSums(checkoutResult.SingleItems, result.Cart.Items);

                        var getCartIntent = new Intent();
                        getCartIntent.SetAction(cartCheckoutResultAction);

                        // The success cart, either from the server or rebuilt above, is what the
                        // result screen receives.
                        checkoutResult.SuccessCart = result.SuccessCart;

                        getCartIntent.PutExtra(
                            EXTRA_CHECKOUT_RESULT,
                            true
                            );

                        // Stakes and champ names are filled in after the success cart is attached,
                        // so the serialized bytes below already contain them.
                        FillCartSums(checkoutResult.SingleItems, result.SuccessCart.Items);

                        FillCartChampNames(checkoutResult.SingleItems, result.SuccessCart.Items);

                        // Serialized once. The same bytes go into the broadcast and, when it is
                        // unheard, into the notification intent.
                        byte[] resultData = Serializer.BinarySerializeObject(checkoutResult);

                        getCartIntent.PutExtra(
                            EXTRA_CHECKOUT_RESULT_ITEMS,
                            resultData
                            );

                        getCartIntent.PutExtra(EXTRA_NOTIFICATION_ID, LIVE_CHECKOUTED_NOTIFICATION_ID);

                        // No receiver means no screen is listening. The result is then saved to
                        // the LiveCart file and a completion notification opens
                        // LiveCartCheckoutCompleted with the same data.
                        if(!lbm.SendBroadcast(getCartIntent))
                        {
                            var notifyIntent = new Intent(this, typeof(LiveCartCheckoutCompleted));

                            // Written before the notification is posted, so the section file holds
                            // this result when the activity is opened from the notification.
                            CheckoutService.SaveResult(CheckoutService.ResultSection.LiveCart,
                                                       new CheckoutService.CommonCheckoutResult()
                                                       {
                                                           items = checkoutResult,
                                                           result = true
                                                       });
                            notifyIntent.PutExtra(
                                EXTRA_CHECKOUT_RESULT_ITEMS,
                                resultData
                                );

                            notifyIntent.PutExtra(
                                EXTRA_CHECKOUT_RESULT,
                                true
                                );

                            CreateCheckoutNotification(notifyIntent, GetString(Resource.String.checkoutServiceCompletedTitle),
                                                       GetString(Resource.String.checkoutServiceCompletedMessage),
                                                       LIVE_CHECKOUTED_NOTIFICATION_ID);
                        }
                        else
                        {
                            // A receiver got the result directly, so any copy saved earlier in the
                            // file is deleted.
                            CheckoutService.ClearResult(CheckoutService.ResultSection.LiveCart);
                        }
                    }
                    else
                    {
                        // Failure after the server call. The cart is repainted first. A dialog
                        // appears only when the live cart has no items left, and the false result
                        // with the message is always broadcast.
                        RepaintCart();
                        if(Core.BL.Managers.CartManager.liveCart.Items.Count < 1)
                            this.ShowErrorDetails(GetString(Resource.String.cartCheckoutErrorTitle),
                                                          cartCheckoutMessage);

                        ReportCheckoutError(cartCheckoutResultAction, cartCheckoutMessage);
                    }

                    #endregion

                    #endregion

                }
                catch(Exception e)
                {
                    // Any exception after the parameters were read, including one from the
                    // progress handler or from the server task, ends with a plain false result and
                    // no message.
                    var closeIntent = new Intent(cartCheckoutResultAction)
                                      .PutExtra(EXTRA_CHECKOUT_RESULT, false);

                    lbm.SendBroadcast(closeIntent);
                }
            }
            catch(Exception e)
            {
            }
        }

        // Adds the notification id and ClearTop to the caller's intent, which changes that intent
        // too. Request code 0 with UpdateCurrent means a matching PendingIntent that already
        // exists gets these new extras.
        protected void CreateCheckoutNotification(Intent intent, string title, string message, int notification_id)
        {
            intent.PutExtra(
                EXTRA_NOTIFICATION_ID,
                notification_id
                );

            intent.AddFlags(ActivityFlags.ClearTop);

            var notifyPendingIntent = PendingIntent.GetActivity(
                                                                this.ApplicationContext, 0,
                                                                intent,
                                                                PendingIntentFlags.UpdateCurrent);
            // AutoCancel removes the notification once the user taps it. Notify with
            // notification_id replaces any earlier progress notice for the same section.
            var notifyBuilder = new Android.Support.V7.App.NotificationCompat.Builder(this)
                                .SetContentIntent(notifyPendingIntent)
                                .SetSmallIcon(Resource.Drawable.notify)
                                .SetContentTitle(title)
                                .SetContentText(message)
                                .SetAutoCancel(true);

            var notification = notifyBuilder.Build();
            ((NotificationManager)GetSystemService(Context.NotificationService)).Notify(notification_id, notification);
        }

        // Quick bet checkout. It places one bet from CheckoutQuickArgs via
        // LiveCartMakeQuickBetTaskAsync with no local validation. Success is broadcast, or saved
        // and notified. Every other outcome shows a dialog and then broadcasts a false result,
        // except an empty success cart, which returns after its dialog.
        protected async Task CheckoutQuickBet(Intent intent)
        {
            try
            {
                #region Result Action

                // The result of the quick bet is broadcast on this action, success or failure.
                var quickBetCheckoutResultAction = "com.beltetra.full.QUICK_BET_COMPLETED";

                #endregion

                #region Parameters

                CheckoutQuickArgs checkoutParams = Core.Utils.Serializer.BinaryDeserializeObject<CheckoutQuickArgs>(intent.GetByteArrayExtra(EXTRA_CHECKOUT_PARAMS));

                // Quick bet results are saved under the LiveCart section, so that file is cleared
                // here and not an own quick bet file.
                ClearResult(ResultSection.LiveCart);

                #endregion

                #region Sportbook (default) or Betslip tree

                long bitsFlag = PreferenceManager.GetDefaultSharedPreferences(this).GetBoolean("betting_odds", false) ? 2L : 0L;

                #endregion

                try
                {
                    #region Checkout progress callbacks

                    var checkoutProgress = new Progress<CartManager.CheckoutProgress>();

                    checkoutProgress.ProgressChanged += (a, l) =>
                    {
                        // Each progress step builds a new result object. Nothing is shared with
                        // later steps or with the final result.
                        CommonCheckoutedItems progressResult = new CommonCheckoutedItems();

                        progressResult.SuccessCart = (l.InitialStageStatus as CartManager.LiveCartMakeQuickBetCompletedEventArgs).SuccessCart;

                        // SingleItems is the success cart's own dictionary, so setting Sum and
                        // ChampName on the first item also changes the success cart.
                        progressResult.SingleItems = progressResult.SuccessCart.Items;

                        CommonCartItem ci = progressResult.SingleItems.Values.FirstOrDefault();

                        // An empty success cart at a progress step reports nothing. The request's
                        // stake and champ name replace the server's values only on the first item.
                        if(ci != null)
                        {
                            ci.Sum = checkoutParams.sum;
                            ci.ChampName = checkoutParams.champName;

                            progressResult.CheckoutMode = CheckoutMode.QuickBet;

                            // Uses the live progress notification id and
                            // LiveCartCheckoutCompleted, the same ones the live cart path uses.
                            ReportProgress(ACTION_CHECKOUT_QUICK_BET_PROGRESS, typeof(LiveCartCheckoutCompleted), l, progressResult, LIVE_PROGRESS_NOTIFICATION_ID);
                        }
                    };

                    #endregion

                    // The bet id, position, value and linked value go to the server as given in
                    // the request. The stake is checkoutParams.sum.
                    CartManager.LiveCartMakeQuickBetCompletedEventArgs result = await CartManager.LiveCartMakeQuickBetTaskAsync(CancellationToken.None,
                                                                                                          checkoutParams.idBet,
                                                                                                          checkoutParams.position,
                                                                                                          checkoutParams.value,
                                                                                                          checkoutParams.linkedValue,
                                                                                                          checkoutParams.sum,
                                                                                                          LanguageMapper.CurrentLanguage,
                                                                                                          bitsFlag,
                                                                                                          checkoutProgress);
                    
                    if(result.Error == null)
                    {
                        switch(result.Status)
                        {
                            case CartManager.LiveCartMakeQuickBetCompletedEventArgs.ActionStatus.Success:
                                var cart = result.SuccessCart;

                                // A success status with no cart items shows the empty-cart dialog.
                                // Both branches end at the return below, so the false result
                                // broadcast after the switch is not sent in this case.
                                if(cart == null || cart.Items.Count < 1)
                                {
                                    this.ShowErrorDetails(GetString(Resource.String.checkoutServiceMessageEmptyCart),
                                                          "");
                                }
                                else
                                {
                                    var quickBetResult = new CommonCheckoutedItems();

                                    quickBetResult.SuccessCart = cart;
                                    quickBetResult.SingleItems = cart.Items;

                                    // As in progress reporting, the user's stake and champ name
                                    // overwrite the first item returned by the server.
                                    var cartItem = quickBetResult.SingleItems.Values.FirstOrDefault();
                                    if(cartItem != null)
                                    {
                                        cartItem.Sum = checkoutParams.sum;
                                        cartItem.ChampName = checkoutParams.champName;
                                    }

                                    quickBetResult.CheckoutMode = CheckoutMode.QuickBet;

                                    var quickBetResultIntent = new Intent(quickBetCheckoutResultAction);
                                    byte[] resultData = Serializer.BinarySerializeObject(quickBetResult);

                                    quickBetResultIntent.PutExtra(
                                        EXTRA_CHECKOUT_RESULT_ITEMS,
                                        resultData
                                        );

                                    quickBetResultIntent.PutExtra(
                                        EXTRA_CHECKOUT_RESULT,
                                        true
                                        );

                                    // The literal 1 is the same value as
                                    // LIVE_CHECKOUTED_NOTIFICATION_ID used for the notification
                                    // below.
                                    quickBetResultIntent.PutExtra(EXTRA_NOTIFICATION_ID, 1);

                                    if(!lbm.SendBroadcast(quickBetResultIntent))
                                    {
                                        var notifyIntent = new Intent(this, typeof(LiveCartCheckoutCompleted));

                                        // Saved under the LiveCart section, the same file the live
                                        // cart path uses.
                                        CheckoutService.SaveResult(CheckoutService.ResultSection.LiveCart, new CheckoutService.CommonCheckoutResult()
                                                                                                           {
                                                                                                               result = true,
                                                                                                               items = quickBetResult
                                                                                                           });
                                        // The notification intent carries the quick bet result
                                        // action, unlike the live cart notification intent, which
                                        // has none.
                                        notifyIntent.SetAction(quickBetCheckoutResultAction);

                                        notifyIntent.PutExtra(
                                            EXTRA_CHECKOUT_RESULT_ITEMS,
                                            resultData
                                            );

                                        notifyIntent.PutExtra(
                                            EXTRA_CHECKOUT_RESULT,
                                            true
                                            );

                                        CreateCheckoutNotification(notifyIntent, GetString(Resource.String.checkoutServiceCompletedTitle),
                                                                   GetString(Resource.String.checkoutServiceCompletedMessage),
                                                                   LIVE_CHECKOUTED_NOTIFICATION_ID);
                                    }
                                    else
                                    {
                                        CheckoutService.ClearResult(CheckoutService.ResultSection.LiveCart);
                                    }
                                }

                                return;
                            // Each failing status shows a dialog with the quick bet title and
                            // breaks to the shared false result broadcast after the switch.
                            case CartManager.LiveCartMakeQuickBetCompletedEventArgs.ActionStatus.PriceChange:
                                this.ShowErrorDetails(GetString(Resource.String.quickBetInternalErrorTitle),
                                                      GetString(Resource.String.checkoutServiceMessageCoefficentsChanged));
                                break;
                            case CartManager.LiveCartMakeQuickBetCompletedEventArgs.ActionStatus.MinimumBet:
                                this.ShowErrorDetails(GetString(Resource.String.quickBetInternalErrorTitle),
                                                      GetString(Resource.String.checkoutServiceMessageMinimumBet));
                                break;
                            case CartManager.LiveCartMakeQuickBetCompletedEventArgs.ActionStatus.InsufficientFunds:
                            case CartManager.LiveCartMakeQuickBetCompletedEventArgs.ActionStatus.InsufficientFunction:
                                this.ShowErrorDetails(GetString(Resource.String.quickBetInternalErrorTitle),
                                                      GetString(Resource.String.checkoutServiceMessageInsufficientFunds));
                                break;
                            case CartManager.LiveCartMakeQuickBetCompletedEventArgs.ActionStatus.MinimumStake:
                            case CartManager.LiveCartMakeQuickBetCompletedEventArgs.ActionStatus.MaximumStake:
                                this.ShowErrorDetails(GetString(Resource.String.quickBetInternalErrorTitle),
                                                      GetString(Resource.String.checkoutServiceMessageMaximumBet));
                                break;
                            case CartManager.LiveCartMakeQuickBetCompletedEventArgs.ActionStatus.EventLimitOver:
                                this.ShowErrorDetails(GetString(Resource.String.quickBetInternalErrorTitle),
                                                      GetString(Resource.String.quickBetMaximumEventsUsed));
                                break;
                            case CartManager.LiveCartMakeQuickBetCompletedEventArgs.ActionStatus.LimitationsOver:
                                this.ShowErrorDetails(GetString(Resource.String.quickBetInternalErrorTitle),
                                                      GetString(Resource.String.quickBetLimitationsOverMessage));
                                break;
                            case CartManager.LiveCartMakeQuickBetCompletedEventArgs.ActionStatus.ServerError:
                                this.ShowErrorDetails(GetString(Resource.String.quickBetInternalErrorTitle),
                                                      GetString(Resource.String.quickBetInternalErrorMesage));
                                break;
                            case CartManager.LiveCartMakeQuickBetCompletedEventArgs.ActionStatus.MaintenanceMode:
                            // Both enum spellings of maintenance mode get the same message.
                            case CartManager.LiveCartMakeQuickBetCompletedEventArgs.ActionStatus.MaintanceMode:
                                this.ShowErrorDetails(GetString(Resource.String.quickBetInternalErrorTitle),
                                                      GetString(Resource.String.quickBetMaintanceMode));
                                break;
                            case CartManager.LiveCartMakeQuickBetCompletedEventArgs.ActionStatus.BetClosed:        
                                this.ShowErrorDetails(GetString(Resource.String.quickBetInternalErrorTitle),
                                                      GetString(Resource.String.quickBetClosedMessage));
                                break;
                            case CartManager.LiveCartMakeQuickBetCompletedEventArgs.ActionStatus.ValidationError:
                                string errorMessage;
                                // For a validation error, the reason comes from the CheckoutError
                                // of the first item in the success cart, cast to CartItemStatus. A
                                // single-item bet therefore reports that item's own status.
                                if(result.SuccessCart.Items.Count > 0)
                                {
                                    var unsuccessItem = result.SuccessCart.Items.First();
                                    switch((CartManager.LiveCartMakeQuickBetCompletedEventArgs.CartItemStatus)unsuccessItem.Value.CheckoutError)
                                    {
                                        case CartManager.LiveCartMakeQuickBetCompletedEventArgs.CartItemStatus.EventChange:
                                            errorMessage = GetString(Resource.String.checkoutServiceMessageEventsChanged);
                                            break;
                                        case CartManager.LiveCartMakeQuickBetCompletedEventArgs.CartItemStatus.PriceChange:
                                            errorMessage = GetString(Resource.String.checkoutServiceMessageCoefficentsChanged);
                                            break;
                                        case CartManager.LiveCartMakeQuickBetCompletedEventArgs.CartItemStatus.MinimumBet:
                                            errorMessage = GetString(Resource.String.checkoutServiceMessageMinimumBet);
                                            break;
                                        case CartManager.LiveCartMakeQuickBetCompletedEventArgs.CartItemStatus.InsufficientFunds:
                                        case CartManager.LiveCartMakeQuickBetCompletedEventArgs.CartItemStatus.InsufficientFunction:
                                            errorMessage = GetString(Resource.String.checkoutServiceMessageInsufficientFunds);
                                            break;
                                        case CartManager.LiveCartMakeQuickBetCompletedEventArgs.CartItemStatus.MaximumStake:
                                        case CartManager.LiveCartMakeQuickBetCompletedEventArgs.CartItemStatus.MinimumStake:
                                            errorMessage = GetString(Resource.String.checkoutServiceMessageMaximumBet);
                                            break;
                                        case CartManager.LiveCartMakeQuickBetCompletedEventArgs.CartItemStatus.MaintanceMode:
                                            errorMessage = GetString(Resource.String.quickBetMaintanceMode);
                                            break;
                                        case CartManager.LiveCartMakeQuickBetCompletedEventArgs.CartItemStatus.EventLimitationOver:
                                            errorMessage = GetString(Resource.String.quickBetMaximumEventsUsed);
                                            break;
                                        case CartManager.LiveCartMakeQuickBetCompletedEventArgs.CartItemStatus.LimitationsOver:
                                            errorMessage = GetString(Resource.String.quickBetLimitationsOverMessage);
                                            break;
                                        default:
                                            // An unmapped item status is shown as the raw
                                            // CheckoutError value converted to text.
                                            var status = result.SuccessCart.Items.First().Value.CheckoutError;
                                            errorMessage = status.ToString();
                                            break;
                                    }
                                }
                                else
                                {
                                    // With no items, the message is the no-items text followed by
                                    // ": ValidationError", because concatenating an enum gives its
                                    // name.
                                    errorMessage = GetString(Resource.String.checkoutServiceMessageNoItems) + ": " + CartManager.LiveCartMakeQuickBetCompletedEventArgs.ActionStatus.ValidationError;
                                }
                                this.ShowErrorDetails(GetString(Resource.String.quickBetInternalErrorTitle),
                                                      errorMessage);
                                break;
                            default:
                                this.ShowErrorDetails(GetString(Resource.String.quickBetInternalErrorTitle),
                                                      GetString(Resource.String.checkoutServiceMessageUnknown) + ": " + (int)result.Status);
                                break;
                        }
                    }
                    else
                    {
                        // A call error bypasses the status switch and shows a dialog with empty
                        // details and the CallError attached.
                        this.ShowErrorDetails(GetString(Resource.String.quickBetInternalErrorTitle),
                                              "",
                                              result.Error);
                    }

                    #region Report checkout completed action

                    // Reached by every outcome except the success-status return, so the waiting
                    // screen always gets a false result here.
                    var getCartIntent = new Intent(quickBetCheckoutResultAction);

                    getCartIntent.PutExtra(
                        EXTRA_CHECKOUT_RESULT,
                        false
                        );

                    lbm.SendBroadcast(getCartIntent);

                    #endregion
                }
                catch(Exception e)
                {
                    // Covers exceptions from the server task or from the progress handler. The
                    // same false result goes out with no dialog.
                    var closeIntent = new Intent(quickBetCheckoutResultAction)
                                      .PutExtra(EXTRA_CHECKOUT_RESULT, false);

                    lbm.SendBroadcast(closeIntent);
                }
            }
            catch(Exception e)
            {
            }
        }

        // Offline cart checkout from CartManager.cart. It supports Odinar, Express and System
        // modes, and VIP requests skip the maximum-stake checks for Odinar and Express. It awaits
        // CartCheckoutTaskAsync, treats a success status with any per-item or per-system error as
        // a failure, and reports through the same broadcast-or-notify path under the OfflineCart
        // section.
        protected async Task CheckoutOfflineCart(Intent intent)
        {
            try
            {
                #region Result Action

                // All results of this method are broadcast on this action. The message is filled
                // in by the status switch further down.
                var cartCheckoutResultAction = "com.beltetra.full.OFFLINE_CART_CHECKOUTED";
                string cartCheckoutMessage = null;
                #endregion

                #region Parameters

                // A bad payload throws into the outermost catch, and the method ends without any
                // broadcast.
                CheckoutOfflineArgs checkoutParams = Core.Utils.Serializer.BinaryDeserializeObject<CheckoutOfflineArgs>(intent.GetByteArrayExtra(EXTRA_CHECKOUT_PARAMS));

                var checkoutResult = new CommonCheckoutedItems();

                checkoutResult.CheckoutMode = checkoutParams.checkoutMode;

                Dictionary<long, CommonBetSystem> checkoutSystems = new Dictionary<long, CommonBetSystem>();

                Dictionary<long, CommonCartItem> checkoutItems = new Dictionary<long, CommonCartItem>();

                // Deletes a result saved by an earlier unheard offline checkout.
                ClearResult(ResultSection.OfflineCart);
                #endregion

                #region Validate Parameters

                if (checkoutParams.checkoutMode == CheckoutMode.Odinar)
                {
                    // VIP requests skip the per-item maximum stake check.
                    if (!checkoutParams.isVip)
                    {
                        if (Core.BL.Managers.CartManager.cart.Items.Values.Count(i => i.Sum > i.MaximumBet) > 0)
                        {
                            ReportCheckoutError(cartCheckoutResultAction, GetString(Resource.String.checkoutServiceMessageMaximumBet));
                            return;
                        }
                    }

                    // Only positively staked items are reported as checked out, but the server
                    // call below still receives every item in the cart.
                    checkoutItems = Core.BL.Managers.CartManager.cart.Items.Values.Where(i => i.Sum > 0).ToList().ToDictionary(si => si.Id);

                    checkoutResult.SingleItems = checkoutItems;

                    checkoutResult.BetTypeName = GetString(Resource.String.betTypeOdinar);
                }
                else if (checkoutParams.checkoutMode == CheckoutMode.Express)
                {
                    // Express reports the cart's own items dictionary as the single items, without
                    // copying it.
                    checkoutItems = Core.BL.Managers.CartManager.cart.Items;

                    checkoutResult.SingleItems = Core.BL.Managers.CartManager.cart.Items;

                    if (!checkoutParams.isVip)
                    {
                        // The limit is the MaximumBet of the cart system with Id 2. First throws
                        // if no such system exists, which the outer catch swallows.
                        if (checkoutParams.complexSum > Core.BL.Managers.CartManager.cart.Systems.First(y => y.Value.Id == 2).Value.MaximumBet)
                        {
                            ReportCheckoutError(cartCheckoutResultAction, GetString(Resource.String.checkoutServiceMessageMaximumBet));
                            return;
                        }
                    }

                    if (checkoutParams.complexSum > 0)
                    {
                        // Unlike the live path, the cart's own system with Id 2 is taken and its
                        // Sum is set to the requested complex sum before it is sent.
                        var expressSystem = Core.BL.Managers.CartManager.cart.Systems.First(y => y.Value.Id == 2).Value;

                        // Replaces the empty dictionary created earlier. It gets exactly one
                        // system, keyed by its Id.
                        checkoutSystems = new Dictionary<long, CommonBetSystem>();

                        expressSystem.Sum = checkoutParams.complexSum;
                        checkoutResult.ComplexSum = checkoutParams.complexSum;
                        checkoutResult.ComplexOveralCoefficient = expressSystem.OverallCoefficientValue;
                        checkoutResult.BetTypeName = GetString(Resource.String.betTypeSystem);
                        checkoutSystems.Add(expressSystem.Id, expressSystem);

                        checkoutItems = Core.BL.Managers.CartManager.cart.Items.Values.ToDictionary(si => si.Id);
                    }
                }
                else if (checkoutParams.checkoutMode == CheckoutMode.System)
                {
                    // System mode uses the bet system chosen on the screen, which arrives
                    // deserialized in the request, together with every cart item.
                    checkoutItems = Core.BL.Managers.CartManager.cart.Items;

                    checkoutResult.SingleItems = Core.BL.Managers.CartManager.cart.Items;

                    if (checkoutParams.isVip)
                    {
                        if(checkoutParams.complexSum <= checkoutParams.selectedBetSystem.MaximumBet)
                        {
                            ReportCheckoutError(cartCheckoutResultAction, GetString(Resource.String.checkoutServiceMessageMinimumBet));
                            return;
                        }
                    }
                    else
                    {
                        // Non-VIP trace: MaximumBet 100 with a complex sum of 120 is rejected with
                        // the maximum-bet message; a sum of 80 goes on.
                        if (checkoutParams.complexSum > checkoutParams.selectedBetSystem.MaximumBet)
                        {
                            ReportCheckoutError(cartCheckoutResultAction, GetString(Resource.String.checkoutServiceMessageMaximumBet));
                            return;
                        }
                    }

                    if (checkoutParams.complexSum > 0)
                    {
                        // The stake is set on the deserialized system from the request, and that
                        // object is the one added to checkoutSystems and sent.
                        checkoutParams.selectedBetSystem.Sum = checkoutParams.complexSum;

                        checkoutResult.ComplexSum = checkoutParams.complexSum;
                        checkoutResult.ComplexOveralCoefficient = checkoutParams.selectedBetSystem.OverallCoefficientValue;
                        checkoutResult.BetTypeName = checkoutParams.selectedBetSystem.Name;
                        checkoutSystems.Add(checkoutParams.selectedBetSystem.Id, checkoutParams.selectedBetSystem);

                        checkoutItems = Core.BL.Managers.CartManager.cart.Items.Values.ToDictionary(si => si.Id);
                    }
                }
                #endregion

                #region Sportbook (default) or Betslip tree

                // Same preference lookup as the live path. The stored "betting_odds" value becomes
                // 2 or 0.
                long bitsFlag = PreferenceManager.GetDefaultSharedPreferences(this).GetBoolean("betting_odds", false) ? 2L : 0L;

                #endregion

                try
                {
                    #region Checkout progress callbacks

                    var checkoutProgress = new Progress<CartManager.CheckoutProgress>();

                    // Expects CartCheckoutCompletedEventArgs in InitialStageStatus. Stakes are
                    // copied back only in Odinar mode, because express and system stakes sit on
                    // the system. Champ names are copied in every mode.
                    checkoutProgress.ProgressChanged += (a, l) =>
                                                        {
                                                            checkoutResult.SuccessCart = (l.InitialStageStatus as CartManager.CartCheckoutCompletedEventArgs).SuccessCart;
                                                            if (checkoutParams.checkoutMode == CheckoutMode.Odinar)
                                                            {
                                                                FillCartSums(checkoutResult.SingleItems, (l.InitialStageStatus as CartManager.CartCheckoutCompletedEventArgs).cart.Items);
                                                                FillCartSums(checkoutResult.SingleItems, (l.InitialStageStatus as CartManager.CartCheckoutCompletedEventArgs).SuccessCart.Items);
                                                            }
                                                            FillCartChampNames(checkoutResult.SingleItems, (l.InitialStageStatus as CartManager.CartCheckoutCompletedEventArgs).SuccessCart.Items);
                                                            // Passes the checked-out id constant, which equals
                                                            // the offline progress id of 2.
                                                            ReportProgress(ACTION_CHECKOUT_OFFLINE_CART_PROGRESS, typeof(CartCheckoutCompleted), l, checkoutResult, OFFLINE_CHECKOUTED_NOTIFICATION_ID);

                                                        };

                    #endregion

                    // Besides the live arguments, the offline call takes the VIP flag as 1 or 0
                    // ahead of the clear-after-checkout flag. The systems array is null when no
                    // system was added.
                    var result = await CartManager.CartCheckoutTaskAsync(CancellationToken.None,
                                                                         Core.BL.Managers.CartManager.cart.Items.Values.ToArray(),
                                                                         checkoutSystems.Values.Count > 0 ? checkoutSystems.Values.ToArray() : null,
                                                                         checkoutParams.isVip ? (byte)1 : (byte)0,
                                                                         checkoutParams.clearAfterCheckout ? (byte)1 : (byte)0,
                                                                         LanguageMapper.CurrentLanguage,
                                                                         bitsFlag,
                                                                         checkoutProgress);

                    #region Filling checkedout items Sums

                    bool success = false;

                    // With a call error the switch is skipped, success stays false and the error
                    // is handled in the failure branch.
                    if(result.Error == null)
                    {
                        switch(result.Status)
                        {
                            case CartManager.CartCheckoutCompletedEventArgs.ActionStatus.Success:
                                if (checkoutParams.checkoutMode == CheckoutMode.Odinar)
                                {
                                    // On success, Odinar stakes are written back into the server's
                                    // echo and into its success cart, matched by Position and
                                    // EventId.
                                    FillCartSums(checkoutResult.SingleItems, result.cart.Items);
                                    FillCartSums(checkoutResult.SingleItems, result.SuccessCart.Items);
                                }

                                FillCartChampNames(checkoutResult.SingleItems, result.SuccessCart.Items);

                                // A success status is not enough. If any returned item or system
                                // has a non-zero CheckoutError, the checkout counts as failed.
                                // Example: three items with one flagged gives 1 + 0 > 0 and the
                                // no-items message.
                                if (result.cart.Items.Values.Count(i => i.CheckoutError != 0) +
                                    result.cart.Systems.Values.Count(i => i.CheckoutError != 0) > 0)
                                {
                                    success = false;

                                    cartCheckoutMessage = GetString(Resource.String.checkoutServiceMessageNoItems);
                                }
                                else
                                {
                                    cartCheckoutMessage = GetString(Resource.String.checkoutServiceMessageEmptyCart);

                                    success = true;
                                }
                                break;
                            // Every non-success status only picks a message. The screen gets it
                            // through ReportCheckoutError in the failure branch.
                            case CartManager.CartCheckoutCompletedEventArgs.ActionStatus.PriceChange:
                                cartCheckoutMessage = GetString(Resource.String.checkoutServiceMessageCoefficentsChanged);
                                break;
                            case CartManager.CartCheckoutCompletedEventArgs.ActionStatus.ValidationError:
                                cartCheckoutMessage = GetString(Resource.String.cartCheckoutErrorValidation);
                                break;
                            case CartManager.CartCheckoutCompletedEventArgs.ActionStatus.InsufficientFunds:
                                cartCheckoutMessage = GetString(Resource.String.checkoutServiceMessageInsufficientFunds);
                                break;
                            case CartManager.CartCheckoutCompletedEventArgs.ActionStatus.MaximumStake:
                                cartCheckoutMessage = GetString(Resource.String.checkoutServiceMessageMaximumBet);
                                break;
                            case CartManager.CartCheckoutCompletedEventArgs.ActionStatus.SendByBettingFund:
                                cartCheckoutMessage = GetString(Resource.String.cartCheckoutErrorBettingFund);
                                break;
                            case CartManager.CartCheckoutCompletedEventArgs.ActionStatus.WrongParameter:
                            case CartManager.CartCheckoutCompletedEventArgs.ActionStatus.ServerError:
                                cartCheckoutMessage = GetString(Resource.String.cartCheckoutErrorServer);
                                break;
                            case CartManager.CartCheckoutCompletedEventArgs.ActionStatus.MinimumStake:
                                cartCheckoutMessage = GetString(Resource.String.cartCheckoutErrorMinimumStake);
                                break;
                            case CartManager.CartCheckoutCompletedEventArgs.ActionStatus.MaintenanceMode:
                                cartCheckoutMessage = GetString(Resource.String.cartCheckoutErrorMaintenance);
                                break;
                            case CartManager.CartCheckoutCompletedEventArgs.ActionStatus.EventLimitOver:
                                cartCheckoutMessage = GetString(Resource.String.quickBetMaximumEventsUsed);
                                break;
                            case CartManager.CartCheckoutCompletedEventArgs.ActionStatus.NotAuthorized:
                                cartCheckoutMessage = GetString(Resource.String.checkoutServiceMessageNotAuthorized);
                                break;
                            default:
                                // Unlisted statuses show their number after the unknown-status
                                // text, as in the live path.
                                cartCheckoutMessage = GetString(Resource.String.checkoutServiceMessageUnknown) + ": " + (int)result.Status;
                                break;
                        }
                    }

                    #region Report checkout completed action

                    // Reached only when the status was Success and no item or system carried a
                    // CheckoutError.
                    if(success)
                    {
                        var getCartIntent = new Intent();
                        getCartIntent.SetAction(cartCheckoutResultAction);

                        // The server's success cart is attached as it came back. No rebuild is
                        // done for an empty success cart here.
                        checkoutResult.SuccessCart = result.SuccessCart;

                        getCartIntent.PutExtra(
                            EXTRA_CHECKOUT_RESULT,
                            true
                            );

                        getCartIntent.PutExtra(EXTRA_NOTIFICATION_ID, OFFLINE_CHECKOUTED_NOTIFICATION_ID);

                        // Serialized after the stakes and champ names were filled in above.
                        byte[] resultData = Serializer.BinarySerializeObject(checkoutResult);

                        getCartIntent.PutExtra(
                            EXTRA_CHECKOUT_RESULT_ITEMS,
                            resultData
                            );

                        // No receiver: the result is saved to the OfflineCart file and a
                        // notification opens CartCheckoutCompleted.
                        if(!lbm.SendBroadcast(getCartIntent))
                        {
                            var notifyIntent = new Intent(this, typeof(CartCheckoutCompleted));

                            CheckoutService.SaveResult(CheckoutService.ResultSection.OfflineCart, new CheckoutService.CommonCheckoutResult()
                                                                                                           {
                                                                                                               result = true,
                                                                                                               items = checkoutResult
                                                                                                           });
                            // The notification intent carries the offline result action as well as
                            // its extras.
                            notifyIntent.SetAction(cartCheckoutResultAction);

                            notifyIntent.PutExtra(
                                EXTRA_CHECKOUT_RESULT,
                                true
                                );

                            notifyIntent.PutExtra(
                                EXTRA_CHECKOUT_RESULT_ITEMS,
                                resultData
                                );

                            // The notification takes the intent as it stands, so its extras go in first.
                            CreateCheckoutNotification(notifyIntent, GetString(Resource.String.checkoutServiceCompletedTitle),
                                                       GetString(Resource.String.checkoutServiceCompletedMessage),
                                                       OFFLINE_CHECKOUTED_NOTIFICATION_ID);
                        }
                        else
                        {
                            // A receiver got the result, so any stale saved copy is removed.
                            CheckoutService.ClearResult(CheckoutService.ResultSection.OfflineCart);
                        }

                    }
                    else
                    {
                        // Failure: the cart is always repainted. With a call error only the dialog
                        // is shown, and no false result broadcast is sent on that path.
                        RepaintCart();
                        if(result.Error != null)
                        {
                            
                            // An HTTP 409 is shown as a rules violation from resources. Other call
                            // errors go to the receiver with the CallError attached.
                            if(result.Error.ErrorType == CallError.ErrorTypes.Http && result.Error.Code == 409)
                            {
                                this.ShowErrorDetails(Resource.String.cartCheckoutErrorTitle, Resource.String.cartCheckoutErrorRulesViolated);
                            }
                            else
                            {
                                this.ShowErrorDetails(GetString(Resource.String.cartCheckoutErrorTitle),
                                "",
                                result.Error);
                            }
                        }
                        else
                        {

                            // Without a call error, a dialog appears only when the offline cart is
                            // now empty. The false result with the message is always broadcast.
                            if(Core.BL.Managers.CartManager.cart.Items.Count < 1)
                                this.ShowErrorDetails(GetString(Resource.String.cartCheckoutErrorTitle),
                                                         cartCheckoutMessage);

                            ReportCheckoutError(cartCheckoutResultAction, cartCheckoutMessage);
                        }
                    }

                    #endregion

                    #endregion
                }
                catch(Exception e)
                {
                    // Any exception from the server task, the progress handler or result building
                    // ends with a false result and no message.
                    var closeIntent = new Intent(cartCheckoutResultAction);
                    closeIntent.PutExtra(EXTRA_CHECKOUT_RESULT, false);
                    lbm.SendBroadcast(closeIntent);
                }
            }
            catch(Exception e)
            {
            }
        }

        // Copies stakes from the user's items into the server's returned items. Items are matched
        // by Position and EventId, not by dictionary key, so returned items pair up even when
        // their Ids differ. The first match wins, and returned items with no match keep their own
        // Sum. Example: a returned item at position 3 of event 77 gets the stake of the local item
        // with those same values.
        protected void FillCartSums(Dictionary<long, CommonCartItem> preCheckoutCartItems, Dictionary<long, CommonCartItem> afterCheckoutCartItems)
        { 
            foreach(var item in afterCheckoutCartItems.Values)
            {
                // A linear search over the local items for each returned item. Cost grows with the
                // product of the two cart sizes.
                var preCheckoutItem = preCheckoutCartItems.Values.Where(i => i.Position == item.Position && i.EventId == item.EventId).FirstOrDefault();

                if(preCheckoutItem != null)
                {
                    item.Sum = preCheckoutItem.Sum;
                }
            }
        }

        // Same matching as FillCartSums, but it copies ChampName. Returned items with no local
        // match keep whatever name the server sent.
        protected void FillCartChampNames(Dictionary<long, CommonCartItem> preCheckoutCartItems, Dictionary<long, CommonCartItem> afterCheckoutCartItems)
        {
            foreach(var item in afterCheckoutCartItems.Values)
            {
                var preCheckoutItem = preCheckoutCartItems.Values.Where(i => i.Position == item.Position && i.EventId == item.EventId).FirstOrDefault();

                if(preCheckoutItem != null)
                {
                    item.ChampName = preCheckoutItem.ChampName;
                }
            }
        }
    }
}
