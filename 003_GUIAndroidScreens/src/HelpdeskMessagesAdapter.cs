/*
 * Binds an observable list of helpdesk messages to a RecyclerView, inflating one row layout per
 * holder and filling its time and message text views by position. The adapter holds a reference to
 * the collection it was given, so ItemCount and binding read that collection's current contents.
 */
using Android.Support.V7.Widget;
using Core.BL;
using System.Linq;
using Android.Views;
using Android.Widget;
using System.Collections.ObjectModel;
using Android.Graphics;
using Android.Support.V7.App;
using Android.Text.Style;
using Android.Text;

namespace GUIAndroid.Screens
{
	public class HelpdeskMessagesAdapter : RecyclerView.Adapter
	{
		private ObservableCollection<HelpdeskMessage> mItems;
		public HelpdeskMessagesAdapter (ObservableCollection<HelpdeskMessage> items)
		{
			this.mItems = items;
		}

		public override int ItemCount
		{
            get 
            { 
                return this.mItems.Count; 
            }
		}

        public override RecyclerView.ViewHolder OnCreateViewHolder (ViewGroup parent, int viewType)
		{
            var v = LayoutInflater.From (parent.Context).Inflate (Resource.Layout.Helpdesk_OnlineMessage, parent, false);
			return new ViewHolder (v);
		}

        public override void OnBindViewHolder (RecyclerView.ViewHolder holder, int position)
        {
            var vh = holder as ViewHolder;
            var m = this.mItems.ElementAt(position);
            // The parts are not zero-padded, so 9:05:03 shows as 9:5:3.
            vh.txtTime.Text =   m.Timestamp.Hour + ":" + m.Timestamp.Minute + ":" + m.Timestamp.Second;
            if (!string.IsNullOrEmpty(m.Username))
            {
                SpannableString s = new SpannableString(m.Username + ": " + m.Message);
                // The bold range ends at Username.Length + 1, covering the name and its colon; for
                // user Ann sending "hi" the text is "Ann: hi", and indices 0 to 4 span "Ann:".
                s.SetSpan(new StyleSpan(TypefaceStyle.Bold), 0, m.Username.Length + 1, SpanTypes.ExclusiveExclusive);
                var Status = m.Status;
                // Only Failed and NotSent colour the name, blue and black respectively; Unknown,
                // Sending, Sent and other values leave the name colour unchanged.
                switch (Status)
                {
                    case HelpdeskMessage.StatusEnum.Unknown:
                        break;
                    case HelpdeskMessage.StatusEnum.Sending:
                        break;
                    case HelpdeskMessage.StatusEnum.Sent:
                        break;
                    case HelpdeskMessage.StatusEnum.Failed:
                        s.SetSpan(new ForegroundColorSpan(Color.Blue), 0, m.Username.Length + 1, default(SpanTypes));
                        break;
                    case HelpdeskMessage.StatusEnum.NotSent:
                        s.SetSpan(new ForegroundColorSpan(Color.Black), 0, m.Username.Length + 1, default(SpanTypes));
                        break;
                    default:
                        break;
                }
                vh.txtMessage.TextFormatted = s;
            }
            else
            {
                // Messages without a username show only the message text, without the name prefix
                // or any bold span.
                vh.txtMessage.Text = m.Message;
                vh.txtMessage.SetTextColor(Color.DarkGray);
            }
        }

        /// <summary>
        /// Looks up the two text views once per inflated row, so binding only assigns text.
        /// </summary>
        private class ViewHolder : RecyclerView.ViewHolder
		{
            public TextView txtTime {
				get;
				private set;
			}

            public TextView txtMessage
            {
                get;
                private set;
            }

            public ViewHolder (View v) : base (v)
			{
                this.txtTime = v.FindViewById<TextView> (Resource.Id.Helpdesk_OnlineMessage_Time);
                this.txtMessage = v.FindViewById<TextView> (Resource.Id.Helpdesk_OnlineMessage_Message);
			}
		}
	}
}
