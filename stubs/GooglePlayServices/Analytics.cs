// Stand-in for Google Play Services Analytics: trackers build hits (screen views, events, exceptions) as the SDK does
// and keep them in the GoogleAnalytics instance instead of sending them to the analytics service.
using System.Collections.Generic;
using Android.Content;

namespace Android.Gms.Analytics
{
	public class GoogleAnalytics : Java.Lang.Object
	{
		static GoogleAnalytics instance;

		/// <summary>Every hit sent by a tracker of this instance, oldest first.</summary>
		public List<IDictionary<string, string>> Hits { get; } = new List<IDictionary<string, string>>();
		public int LocalDispatchPeriod { get; private set; } = 1800;

		public static GoogleAnalytics GetInstance(Context context)
		{
			lock (typeof(GoogleAnalytics))
				return instance ??= new GoogleAnalytics();
		}

		public void SetLocalDispatchPeriod(int dispatchPeriodInSeconds) => LocalDispatchPeriod = dispatchPeriodInSeconds;

		public Tracker NewTracker(string trackingId) => new Tracker(this, trackingId);
	}

	public class Tracker : Java.Lang.Object
	{
		readonly GoogleAnalytics analytics;
		readonly string trackingId;
		string screenName;

		internal Tracker(GoogleAnalytics analytics, string trackingId)
		{
			this.analytics = analytics;
			this.trackingId = trackingId;
		}

		public void SetScreenName(string screenName) => this.screenName = screenName;

		/// <summary>The hit goes out with the tracking id and the current screen name.</summary>
		public void Send(IDictionary<string, string> @params)
		{
			var hit = new Dictionary<string, string>(@params) { ["&tid"] = trackingId };
			if (screenName != null)
				hit["&cd"] = screenName;
			lock (analytics.Hits)
				analytics.Hits.Add(hit);
		}
	}

	public class HitBuilders : Java.Lang.Object
	{
		public class HitBuilder : Java.Lang.Object
		{
			protected readonly Dictionary<string, string> Params = new Dictionary<string, string>();

			protected HitBuilder(string type) { Params["&t"] = type; }

			public IDictionary<string, string> Build() => new Dictionary<string, string>(Params);
		}

		public class ScreenViewBuilder : HitBuilder
		{
			public ScreenViewBuilder() : base("screenview") { }
		}

		public class EventBuilder : HitBuilder
		{
			public EventBuilder() : base("event") { }
			public EventBuilder SetCategory(string category) { Params["&ec"] = category; return this; }
			public EventBuilder SetAction(string action) { Params["&ea"] = action; return this; }
			public EventBuilder SetLabel(string label) { Params["&el"] = label; return this; }
		}

		public class ExceptionBuilder : HitBuilder
		{
			public ExceptionBuilder() : base("exception") { }
			public ExceptionBuilder SetDescription(string description) { Params["&exd"] = description; return this; }
			public ExceptionBuilder SetFatal(bool isFatal) { Params["&exf"] = isFatal ? "1" : "0"; return this; }
		}
	}
}
