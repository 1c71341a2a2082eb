/*
 * Parses a dictionary of market groups for one sport event into GroupsContainer objects, then
 * sorts them and numbers their local order. The public method a copies its inputs into a private
 * aq instance and runs ParseGroups through the task factory, awaiting until parsing ends. Each
 * group entry is checked, built and added to the shared groups dictionary. Its item data is then
 * handed to the manager's v method, once per item for tabular groups or once for the whole group.
 * A failure in one entry is reported and the loop moves on to the next entry.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Core.BL;
using Core.DL;
using System.Collections.Generic;

namespace Core.DAL
{
    public partial class BetsManager
	{
		private sealed partial class aq {
			/// <summary>
			/// Walks every entry of ug, whose key must parse as the group id; errors are caught per
			/// entry, so one bad group does not stop the rest.
			/// </summary>
			internal async Task ParseGroups()
			{
                string context = null;
                Core.BL.SportEvent.GroupsContainer group = null;
                long tabularId = 0L;
                using (Dictionary<string, object>.Enumerator groupEnumerator = this.ug.GetEnumerator()){
                    while (groupEnumerator.MoveNext()) {
                        KeyValuePair<string, object> current = groupEnumerator.Current;
                        try {
                            // The context string labels this entry in validation messages and is
                            // built from the path b and the entry key.
                            context = string.Format(global::f.a(32461), this.b, current.Key);
                            BaseParser.CheckAttribute(current.Value, global::f.a(19122), typeof(string), context);
                            // extraId stays 0 when the optional attribute is absent.
                            long extraId = 0L;
                            if (BaseParser.HasOptionalAttribute(current.Value, global::f.a(30501), typeof(long), context)) {
                                extraId = (long)((current.Value as Dictionary<string, object>)[global::f.a(30501)]);
                            }
                            long groupId = long.Parse(current.Key);
                            group = new Core.BL.SportEvent.GroupsContainer(groupId, Convert.ToString((current.Value as Dictionary<string, object>)[global::f.a(19122)]), extraId, this.c);
                            if (BaseParser.HasOptionalAttribute(current.Value, global::f.a(32469), typeof(long), context))
                            {
                                group.SubEvId = (long)(current.Value as Dictionary<string, object>)[global::f.a(32469)];
                            }
                            // The group is added before its items are parsed, so it stays in d
                            // even if a later item fails; a duplicate id throws here and the entry
                            // is skipped.
                            this.d.Add(group.Id, group);
                            // For tabular groups, each item is passed separately with the
                            // tabularId read from the group, and the continue skips the
                            // whole-group call below.
                            if(BaseParser.HasOptionalAttribute(current.Value, global::f.a(29746), typeof(Dictionary<string, object>), context))
                            {
                                BaseParser.CheckAttribute(current.Value, global::f.a(32428), typeof(long), context);
                                tabularId = (long)(current.Value as Dictionary<string, object>)[global::f.a(32428)];
                                group.IsTabular = true;
                                Dictionary<string, object>.Enumerator itemEnumerator = ((current.Value as Dictionary<string, object>)[global::f.a(29746)] as Dictionary<string, object>).GetEnumerator();
                                while (itemEnumerator.MoveNext())
                                {
                                    KeyValuePair<string, object> item = itemEnumerator.Current;
                                    string itemContext = string.Format(global::f.a(32274), context, item.Key);
                                    BaseParser.CheckAttribute(item.Value, global::f.a(19223), typeof(Dictionary<string, object>), itemContext);
                                    string itemTitle = null;
                                    if(BaseParser.HasOptionalAttribute(item.Value, global::f.a(19122), typeof(string), context))
                                    {
                                        itemTitle = Convert.ToString((item.Value as Dictionary<string, object>)[global::f.a(19122)]);
                                    }
                                    // optionalId stays null when absent; otherwise its string must
                                    // parse as a long, or the group's remaining items are
                                    // abandoned through the outer catch.
                                    long? optionalId = null;
                                    if (BaseParser.HasOptionalAttribute(item.Value, global::f.a(32481), typeof(string), context))
                                    {
                                        optionalId = new long?(long.Parse(Convert.ToString((item.Value as Dictionary<string, object>)[global::f.a(32481)])));
                                    }
                                    await this.f.v(group, tabularId, item.Key, itemTitle, optionalId, (item.Value as Dictionary<string, object>)[global::f.a(19223)] as Dictionary<string, object>, context);
                                }
                                continue;
                            }
                            BaseParser.CheckAttribute(current.Value, global::f.a(19223), typeof(Dictionary<string, object>), context);
                            // Non-tabular groups pass the group's own id where tabular ones pass
                            // tabularId, and null for the item key, title and id.
                            await this.f.v(group, group.Id, null, null, null, (current.Value as Dictionary<string, object>)[global::f.a(19223)] as Dictionary<string, object>, context);
                        }
                        catch (Exception ex) {
                            // Reports the error with the request URL, and the loop continues with
                            // the next entry.
                            CallError.ProcessNotification(this.e.Url, ex.Message);
                        }
                    }
                }
				// Rebuilds d ordered by Order, then Name; this replaces only the parser's field,
				// not the dictionary the caller passed in, but both hold the same group objects.
				this.d = (from x in this.d.Values
				orderby x.Order, x.Name
				select x).ToDictionary((Core.BL.SportEvent.GroupsContainer k) => k.Id);
                // Numbers the sorted groups from 0; for example, groups with Order 1 "B", 1 "A"
                // and 0 "C" get LocalOrder C=0, A=1, B=2.
                int num = 0;
                using (Dictionary<long, Core.BL.SportEvent.GroupsContainer>.ValueCollection.Enumerator orderEnumerator = this.d.Values.GetEnumerator()){
                    while (orderEnumerator.MoveNext()) {
                        orderEnumerator.Current.LocalOrder = num;
                        num++;
                    }
                }
			}
		}

		/// <summary>
		/// Loads sports through GetSports and wraps its Reply together with the error carried in
		/// args.
		/// </summary>
		public async Task<Core.BL.Managers.BetsManager.GetFutureLiveEventsCompletedEventArgs> d (
		ApiCallCompletedEventArgs args)
		{
			Dictionary<long, SportType> sports = (await this.GetSports (args)).Reply;
			return new Core.BL.Managers.BetsManager.GetFutureLiveEventsCompletedEventArgs (sports, args.Error);
		}

		/// <summary>
		/// Fills groups with the parsed groups of sportEvent; data is the raw group map, and path
		/// is used when building validation messages.
		/// </summary>
		public async Task a (
		Dictionary<string, object> data, 
		string path, 
		SportEvent sportEvent, 
		Dictionary<long, Core.BL.SportEvent.GroupsContainer> groups, 
		BaseApiCallCompletedEventArgs args)
		{
			BetsManager.aq parser = new BetsManager.aq ();
			parser.f = this;
			parser.ug = data;
			parser.b = path;
			parser.c = sportEvent;
			parser.d = groups;
			parser.e = args;
			// StartNew returns a Task<Task>, so the first await yields the inner task and the
			// second waits for ParseGroups itself to finish.
			await await Task.Factory.StartNew (new Func<Task> (parser.ParseGroups));
		}
	}
}
