using System.Timers;
using Android.App;
using Android.OS;

namespace GUIAndroid.Screens
{
	/// <summary>
	/// Базовый класс для фрагментов, данные которых могут обновляться автоматически.
	/// </summary>
	public class AutoRefreshableFragment : RefreshableFragment
	{
		/// <summary>
		/// The tick interval is set to one second in OnCreate, so autorefreshProgress counts
		/// seconds and dataAutorefreshInterval (10) is the number of ticks in one refresh cycle.
		/// </summary>
		// Made with the fragment, so that the live fragments' constructors can attach to it.
		protected System.Timers.Timer autorefreshTimer = new System.Timers.Timer();
		protected System.Timers.Timer websocketToggleTimer;
		protected int autorefreshProgress;
		protected int dataAutorefreshInterval = 10;

		public override void OnCreate (Android.OS.Bundle bundle)
		{
			base.OnCreate (bundle);

			this.autorefreshTimer.Interval = 1000;
		}

		public override void OnPause ()
		{
			base.OnPause ();
			this.StopAutorefreshCountdown ();
		}

		protected virtual void OnAutorefresh (object sender, System.Timers.ElapsedEventArgs args)
		{
		}
			
		protected void StopAutorefreshCountdown ()
		{
			if (this.Activity != null)
			{
				(this.Activity as SlidingMenuActivity).SetSupportProgressBarVisibility (false);
			}
			// The handler is detached on stop and attached again on start, so each start must be
			// matched by a stop or OnAutorefresh runs more than once per tick.
			this.autorefreshTimer.Elapsed -= new System.Timers.ElapsedEventHandler (this.OnAutorefresh);

			this.autorefreshTimer.Enabled = false;
			// Setting progress to the full interval makes the countdown read as finished while it
			// is stopped; 10000 is the maximum value of the support progress bar.
			this.autorefreshProgress = this.dataAutorefreshInterval;
			if (this.Activity != null)
			{
				(this.Activity as SlidingMenuActivity).SetSupportProgress (10000);
			}
		}
			
		protected void StartAutorefreshCountdown ()
		{
			if (this.Activity != null)
			{
				(this.Activity as SlidingMenuActivity).SetSupportProgressBarVisibility (true);
				(this.Activity as SlidingMenuActivity).SetSupportProgressBarIndeterminate (false);
			}
			// This must stay paired with the removal in StopAutorefreshCountdown, because OnPause
			// always stops the countdown.
			this.autorefreshTimer.Elapsed += new System.Timers.ElapsedEventHandler (this.OnAutorefresh);

			this.autorefreshTimer.Enabled = true;
			this.autorefreshProgress = 0;
			if (this.Activity != null)
			{
				(this.Activity as SlidingMenuActivity).SetSupportProgress (autorefreshProgress);
			}
		}
	}
}
