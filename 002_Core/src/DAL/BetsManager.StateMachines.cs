#pragma warning disable 1591

namespace Core.DAL
{
	/// <summary>
	/// Two decompiled async state machines moved here from BetsManager.MarketRows.cs: "an" (the toto checkout parse, whose source
	/// form is TotoClientBetCheckoutAsync in BetsManager.TotoProgramAndCheckout.cs) lacks its fields and the closure class "am", and "aq.he"
	/// (with aq.a(), the state machine of aq.ParseGroups in BetsManager.MarketGroups.cs) lacks MoveNext; neither compiles, so this
	/// piece is left out.
	/// </summary>
	public partial class BetsManager
	{
		private partial struct an : global::System.Runtime.CompilerServices.IAsyncStateMachine {
			void global::System.Runtime.CompilerServices.IAsyncStateMachine.MoveNext() {
				global::Core.BL.Managers.BetsManager.TotoCheckoutCompletedEventArgs result;
				try {
					global::System.Runtime.CompilerServices.TaskAwaiter awaiter;
					if (a != 0) {
						d = new am ();
						d.ue = c;
						d.b = global::Core.BL.Managers.BetsManager.TotoCheckoutCompletedEventArgs.Status.GeneralError;
						d.c = "";
						// The status starts as GeneralError with an empty message, so the event
						// args report a failure unless d.a replaces them.
						awaiter = global::System.Threading.Tasks.Task.Factory.StartNew (new global::System.Action (d.a)).GetAwaiter ();
						if (!awaiter.IsCompleted) {
							a = 0;
							e = awaiter;
							b.AwaitUnsafeOnCompleted (ref awaiter, ref this);
							return;
						}
					} else {
						awaiter = e;
						e = default(global::System.Runtime.CompilerServices.TaskAwaiter);
						a = -1;
					}
					awaiter.GetResult ();
					awaiter = default(global::System.Runtime.CompilerServices.TaskAwaiter);
					// Built only after the background action has finished, so it reads the final
					// values of d.b and d.c.
					result = new global::Core.BL.Managers.BetsManager.TotoCheckoutCompletedEventArgs (d.b, d.c, d.ue.Error);
				} catch (global::System.Exception exception) {
					a = -2;
					b.SetException (exception);
					return;
				}
				a = -2;
				b.SetResult (result);
			}
			[global::System.Diagnostics.DebuggerHiddenAttribute]
			void global::System.Runtime.CompilerServices.IAsyncStateMachine.SetStateMachine(global::System.Runtime.CompilerServices.IAsyncStateMachine stateMachine) {
				b.SetStateMachine (stateMachine);
			}
		}

		private sealed partial class aq
		{
			[global::System.Runtime.CompilerServices.AsyncStateMachineAttribute (typeof(global::Core.DAL.BetsManager.aq.he))]
			internal global::System.Threading.Tasks.Task a()
			{
				// Standard async entry: the state starts at -1 and the builder runs the first
				// MoveNext synchronously before the Task is returned.
				global::Core.DAL.BetsManager.aq.he stateMachine = default(global::Core.DAL.BetsManager.aq.he);
				stateMachine.c = this;
				stateMachine.b = global::System.Runtime.CompilerServices.AsyncTaskMethodBuilder.Create ();
				stateMachine.a = -1;
				global::System.Runtime.CompilerServices.AsyncTaskMethodBuilder builder = stateMachine.b;
				builder.Start<global::Core.DAL.BetsManager.aq.he> (ref stateMachine);
				return stateMachine.b.Task;
			}
			
			[global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Auto)]
			private partial struct he : global::System.Runtime.CompilerServices.IAsyncStateMachine {
				public int a;
				public global::System.Runtime.CompilerServices.AsyncTaskMethodBuilder b;
				public global::Core.DAL.BetsManager.aq c;
				
				private string d;
				private global::Core.BL.SportEvent.GroupsContainer e;
				private long f;
				private global::System.Collections.Generic.KeyValuePair<string, object> g;
				private global::System.Collections.Generic.Dictionary<string, object>.Enumerator h;
				private global::System.Collections.Generic.Dictionary<string, object>.Enumerator i;
				private global::System.Runtime.CompilerServices.TaskAwaiter j;
			}
		}
	}
}
