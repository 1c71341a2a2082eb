/*
 * Builds GroupsRow objects inside a GroupsContainer from a raw dictionary of market rows, then
 * sorts the container's rows and renumbers them. GroupsRowsFiller holds its inputs in public
 * fields, and Fill reads them without checks, so every field must be set before Fill runs. The ap
 * state machine copies its own fields into a new filler and runs Fill on a task. It completes its
 * builder when that task ends, or fails the builder with the exception Fill threw. Fill uses the
 * shared BetsManager._me.Templates to turn each row's data into bets groups.
 */
#pragma warning disable 1591

using System.Collections.Generic;
using System.Linq;

namespace Core.DAL
{
	public partial class BetsManager
	{
		private sealed class GroupsRowsFiller
		{
			public global::System.Collections.Generic.Dictionary<string, object> rows;
			public string path;
			public string name;
			public long? orderPriority;
			public string parentKey;
			public long groupTypeId;
			public global::Core.BL.SportEvent.GroupsContainer container;
			
			public GroupsRowsFiller ()
			{
			}
			
			/// <summary>
			/// Handles rows one at a time and adds a row to the container only if its template
			/// produced at least one group. The first row that throws ends the loop, so the sorting
			/// and renumbering below are skipped.
			/// </summary>
			internal void Fill ()
			{
				int localOrder;
				foreach (var pair in rows) {
					// rowPath names the row in the exceptions thrown below, which makes failures
					// traceable to one entry.
					string rowPath = global::System.String.Format (global::f.a(32274), new object[] {
						path,
						pair.Key
					});
					try {
						// The row's group data must be a string-keyed dictionary; it is read again
						// below when the template's FillByData is called.
						BaseParser.CheckAttribute (pair.Value, global::f.a(32486), typeof(global::System.Collections.Generic.Dictionary<string, object>), rowPath);
						long order = 0L;
						// Order stays 0 when the row has no such long attribute.
						if (BaseParser.HasOptionalAttribute (pair.Value, global::f.a(30501), typeof(long), rowPath))
							order = (long)((pair.Value as global::System.Collections.Generic.Dictionary<string, object>) [global::f.a(30501)]);
						// Each row starts from the name and orderPriority passed in, so a value read
						// from one row does not carry over to later rows that omit the attribute.
						string rowName = name;
						long? rowOrderPriority = orderPriority;
						if (BaseParser.HasOptionalAttribute (pair.Value, global::f.a(19122), typeof(string), rowPath))
							rowName = global::System.Convert.ToString ((pair.Value as global::System.Collections.Generic.Dictionary<string, object>) [global::f.a(19122)]);
						if (BaseParser.HasOptionalAttribute (pair.Value, global::f.a(32481), typeof(string), rowPath))
							rowOrderPriority = new long? (global::System.Int64.Parse (global::System.Convert.ToString ((pair.Value as global::System.Collections.Generic.Dictionary<string, object>) [global::f.a(32481)])));
						long key;
						// Row keys must be numeric; a key such as "abc" fails here and is reported
						// through the catch below together with rowPath.
						if (!global::System.Int64.TryParse (pair.Key, out key))
							throw new global::System.Exception (global::f.a(32505));
						long parentId = 0L;
						// Chooses the parent id. An empty parentKey with groupTypeId 5 and key 12
						// gives 5. A parentKey of "3" gives 3. An empty parentKey with groupTypeId
						// -1 gives the row's own key, 12.
						if (global::System.String.IsNullOrEmpty (parentKey) && groupTypeId != -1L) {
							parentId = groupTypeId;
						} else {
							if (!global::System.String.IsNullOrEmpty (parentKey))
								parentId = global::System.Int64.Parse (parentKey);
							else
								parentId = key;
						}
						global::Core.BL.SportEvent.GroupsRow row;
						// With a parentKey, the row id joins parentKey, a separator and key;
						// otherwise it is key alone.
						row = new global::Core.BL.SportEvent.GroupsRow ((!global::System.String.IsNullOrEmpty (parentKey)) ? global::System.String.Concat (new string[] {
							parentKey,
							global::f.a(22492),
							key.ToString ()
						}) : key.ToString (), rowName, order, parentId, rowOrderPriority, null);
						// Without a template for groupTypeId the row gets no groups and is left
						// out of the container.
						if (BetsManager._me.Templates.ContainsKey (groupTypeId)) {
							List<global::Core.BL.BetsGroup> groups = BetsManager._me.Templates[groupTypeId].FillByData (key, (pair.Value as global::System.Collections.Generic.Dictionary<string, object>) [global::f.a(32486)] as global::System.Collections.Generic.Dictionary<string, object>);
							try {
								// Uses the visual group list stored under the container's
								// great-grandparent id when that list is non-empty, and otherwise
								// the list stored under 0. Any exception here, such as a null
								// parent or a missing key, falls back to the one-item list below.
								if (BetsManager._me.Templates[container.Id].VisualGroupsDictionary.ContainsKey (container.Parent.Parent.Parent.Id) && BetsManager._me.Templates[container.Id].VisualGroupsDictionary[container.Parent.Parent.Parent.Id].Count > 0) {
									container.VisualGroupIdsList = BetsManager._me.Templates[container.Id].VisualGroupsDictionary[container.Parent.Parent.Parent.Id];
								} else {
									container.VisualGroupIdsList = BetsManager._me.Templates[container.Id].VisualGroupsDictionary[0L];
								}
							} catch (global::System.Exception) {
								System.Collections.Generic.List<long> defaultVisualGroups = new System.Collections.Generic.List<long> ();
								defaultVisualGroups.Add (8L);
								container.VisualGroupIdsList = defaultVisualGroups;
							}
							foreach (var betsGroup in groups) {
								// For this group type the group name renames the whole container.
								// For other types it names the row, but only when the row has no
								// name of its own.
								if (groupTypeId == 69L) {
									if (!global::System.String.IsNullOrEmpty (betsGroup.Name))
										container.Name = betsGroup.Name;
								} else if (global::System.String.IsNullOrWhiteSpace (rowName) && !global::System.String.IsNullOrEmpty (betsGroup.Name)) {
									row.Name = betsGroup.Name;
								}
								betsGroup.Parent = row;
								row.Groups.Add (betsGroup.Key, betsGroup);
							}
						}
						if (row.Groups.Count > 0) {
							row.Parent = container;
							container.Rows.Add (row.Id, row);
						}
					} catch (global::System.Exception ex) {
						// Combines rowPath with the original message; only the message text of the
						// original exception is kept.
						throw new global::System.Exception (global::System.String.Format (global::f.a(20905), new object[] {
							rowPath,
							ex.Message
						}));
					}
				}
				// Sorts by Order, then NumPer, then LocalOrder only when no row has a negative
				// LocalOrder or Order. If any does, it sorts by LocalOrder and then Name.
				if (container.Rows.Values.Count ((global::Core.BL.SportEvent.GroupsRow r) => r.LocalOrder < 0) + container.Rows.Values.Count ((global::Core.BL.SportEvent.GroupsRow r) => r.Order < 0) < 1) {
					container.Rows = container.Rows.Values.OrderBy ((global::Core.BL.SportEvent.GroupsRow r) => r.Order).ThenBy ((global::Core.BL.SportEvent.GroupsRow r) => r.NumPer).ThenBy ((global::Core.BL.SportEvent.GroupsRow r) => r.LocalOrder).ToDictionary ((global::Core.BL.SportEvent.GroupsRow r) => r.Id);
				} else {
					container.Rows = container.Rows.Values.OrderBy ((global::Core.BL.SportEvent.GroupsRow r) => r.LocalOrder).ThenBy ((global::Core.BL.SportEvent.GroupsRow r) => r.Name).ToDictionary ((global::Core.BL.SportEvent.GroupsRow r) => r.Id);
				}
				// Gives LocalOrder the values 0, 1, 2… in the order the rebuilt dictionary
				// enumerates its rows, replacing the earlier values.
				localOrder = 0;
				using (var enumerator = container.Rows.Values.GetEnumerator ()) {
					while (enumerator.MoveNext ()) {
						enumerator.Current.LocalOrder = localOrder;
						localOrder++;
					}
				}
			}
		}

		[global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Auto)]
		private struct ap : global::System.Runtime.CompilerServices.IAsyncStateMachine {
			public int a;
			public global::System.Runtime.CompilerServices.AsyncTaskMethodBuilder b;
			public global::System.Collections.Generic.Dictionary<string, object> c;
			public string d;
			public string e;
			public long? f;
			public string g;
			public long h;
			public global::Core.BL.SportEvent.GroupsContainer i;
			private global::System.Runtime.CompilerServices.TaskAwaiter j;
			
			void global::System.Runtime.CompilerServices.IAsyncStateMachine.MoveNext() {
				try {
					global::System.Runtime.CompilerServices.TaskAwaiter awaiter;
					if (a != 0) {
						GroupsRowsFiller filler = new GroupsRowsFiller ();
						filler.rows = c;
						filler.path = d;
						filler.name = e;
						filler.orderPriority = f;
						filler.parentKey = g;
						filler.groupTypeId = h;
						filler.container = i;
						// Each entry that is not a resume creates a new filler, so nothing carries
						// over from earlier runs.
						awaiter = global::System.Threading.Tasks.Task.Factory.StartNew (new global::System.Action (filler.Fill)).GetAwaiter ();
						// If the task is still running, the awaiter is kept in j, and MoveNext is
						// called again with a set to 0 when the task completes.
						if (!awaiter.IsCompleted) {
							a = 0;
							j = awaiter;
							b.AwaitUnsafeOnCompleted (ref awaiter, ref this);
							return;
						}
					} else {
						awaiter = j;
						j = default(global::System.Runtime.CompilerServices.TaskAwaiter);
						a = -1;
					}
					// GetResult rethrows any exception from Fill, and the catch passes it to the
					// builder.
					awaiter.GetResult ();
					awaiter = default(global::System.Runtime.CompilerServices.TaskAwaiter);
				} catch (global::System.Exception exception) {
					a = -2;
					b.SetException (exception);
					return;
				}
				a = -2;
				b.SetResult ();
			}
			[global::System.Diagnostics.DebuggerHiddenAttribute]
			void global::System.Runtime.CompilerServices.IAsyncStateMachine.SetStateMachine(global::System.Runtime.CompilerServices.IAsyncStateMachine stateMachine) {
				b.SetStateMachine (stateMachine);
			}
		}

		private sealed partial class aq
		{
			/// <summary>
			/// Public fields holding a raw dictionary, a string, a sport event, containers keyed by
			/// id, API completion arguments and a BetsManager.
			/// </summary>
			public global::System.Collections.Generic.Dictionary<string, object> ug;
			public string b;
			public global::Core.BL.SportEvent c;
			public global::System.Collections.Generic.Dictionary<long, global::Core.BL.SportEvent.GroupsContainer> d;
			public global::Core.BL.BaseApiCallCompletedEventArgs e;
			public BetsManager f;
			
			public aq ()
			{
			}
			
		}
	}
}
