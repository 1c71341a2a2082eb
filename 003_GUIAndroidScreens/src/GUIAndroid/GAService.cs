/*
 * Wraps Google Analytics behind one lazily created instance that sends screen views, events and
 * non-fatal exceptions through a shared static tracker. Initialize must run first, since it builds
 * the tracker from TrackingId; changing TrackingId later has no effect until Initialize runs
 * again. Each tracking method swallows any exception, so calls made before Initialize send nothing
 * and raise nothing.
 */
using System;
using Android.Gms.Analytics;
using static Android.Gms.Analytics.HitBuilders;
using Android.Content;

namespace GUIAndroid
{
	public class GAService
	{
		static GAService _GASInstance;
		static GoogleAnalytics _GAInstance;
		static Tracker _GATracker;
		public string TrackingId = "UA-00000000-0"; 

		private GAService ()
		{
		}

		public static GAService GetGASInstance()
		{
			// The first call creates the instance; later calls return the same object.
			if (_GASInstance == null)
				_GASInstance = new GAService ();
			
			return _GASInstance;
		}

		public void Initialize(Context AppContext)
		{
			_GAInstance = GoogleAnalytics.GetInstance (AppContext.ApplicationContext);
			// Queued hits are dispatched every 10 seconds.
			_GAInstance.SetLocalDispatchPeriod (10);
			_GATracker = _GAInstance.NewTracker (TrackingId);
		}

		public void Track_App_Page(string PageNameToTrack)
		{
			try {
				_GATracker.SetScreenName (PageNameToTrack);
				_GATracker.Send (new ScreenViewBuilder ().Build ());
			} catch (Exception) {
			}
		}

		public void Track_App_Event(string GAEventCategory, string EventToTrack)
		{
			try {
				var eventBuilder = new EventBuilder ();
				eventBuilder.SetCategory (GAEventCategory);
				// The label is always "Android", and the caller's event name becomes the action.
				eventBuilder.SetLabel ("Android");
				eventBuilder.SetAction (EventToTrack);
				_GATracker.Send (eventBuilder.Build());
			} catch (Exception) {
			}
		}

		public void Track_App_Exception(Exception ex)
		{
			try {
				var exBuilder = new ExceptionBuilder ();
				exBuilder.SetFatal (false);
				// The message and stack trace are joined by a space and a newline.
				exBuilder.SetDescription (ex.Message + " \n" + ex.StackTrace);
				_GATracker.Send (exBuilder.Build());
			} catch (Exception) {
			}
		}

		/// <summary>
		/// Sentence case, two words maximum (Nouns)
		/// </summary>
		public struct GAEventCategory
		{
			/// <summary>
			/// The setters are empty, so assignments are ignored and each getter keeps returning
			/// its fixed text.
			/// </summary>
			public static string NetworkFailure { get { return "Network failure"; } set { } }
			public static string ErrorMessage { get { return "Error message"; } set { } }
			public static string QuickBetDialog { get { return "Quick bet"; } set { } }
			public static string DataFiltering { get { return "Data filtering"; } set { } }
		}

		/// <summary>
		/// Sentence case (Verbs)
		/// </summary>
		public struct GAEventAction
		{
			public static string FilterEvents { get { return "Filter events"; } set { } }
		}
	}
}
