/*
 * Turns two kinds of broadcast intent into C# events, with the action names and extra keys looked
 * up through EncodedStrings.a. One action carries a state code and a message for StateChanged, and
 * the other carries two long values for DownloadProgressChanged.
 */
using System;
using Android.App;
using Android.Content;
using EncodedStrings = CI.F.a;
namespace GUIAndroid.Screens
{
    [BroadcastReceiver]
    public class PeriodicTasksServiceReceiver : BroadcastReceiver
    {
        public delegate void StateChangedEventHandler(Core.BL.Managers.UpdateManager.UpdateDownloader.StateEnum state, string Message);
        public event StateChangedEventHandler StateChanged;

        public delegate void DownloadProgressChangedEventHandler(long total, long completed);
        public event DownloadProgressChangedEventHandler DownloadProgressChanged;

        public PeriodicTasksServiceReceiver()
        {
            // The empty handlers keep both events non-null, so the Invoke calls in OnReceive work
            // even when nothing has subscribed.
            this.StateChanged += (state, Message) => {};
            this.DownloadProgressChanged += (total, completed) => {};
        }

        public override void OnReceive(Context context, Intent intent)
        {
            // An intent whose action matches neither name is ignored.
            if (intent.Action == EncodedStrings.a(15368))
            {
                // A missing int extra reads as 0, and that value is then cast to StateEnum.
                var state = (Core.BL.Managers.UpdateManager.UpdateDownloader.StateEnum) intent.GetIntExtra(EncodedStrings.a(15437), 0);
                var message = intent.GetStringExtra(EncodedStrings.a(15435));
                this.StateChanged.Invoke(state, message);
            }
            else if (intent.Action == EncodedStrings.a(15601))
            {
                // A missing long extra reads as 0.
                var progress = intent.GetLongExtra(EncodedStrings.a(15410), 0);
                var max = intent.GetLongExtra(EncodedStrings.a(15416), 0);
                this.DownloadProgressChanged.Invoke(progress, max);
            }
        }
    }
}
