using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Core.BL;
using Core.DL;

namespace Core.DAL
{
	/// <summary>
	/// Members that the other pieces of AuthorizationManager call and none of them declares: the state machines
	/// that the starters in piece .DocsParsersAndStarters create (ff, fg, fh, p, q, r) and the steps of et, the CartInit hook, and the
	/// static calls that BL makes (GetAccountDetailsTaskAsync, CheckTokenTaskAsync, GetRegistrationFormTaskAsync).
	/// </summary>
	public partial class AuthorizationManager
	{
		/// <summary>
		/// Implemented by the CartInit piece, which needs the cart area; without it the call does nothing.
		/// </summary>
		partial void ParseCartInit(Dictionary<string, object> detailsSection, ApiCallCompletedEventArgs e);

		/// <summary>
		/// Goes to the shared instance _me.
		/// </summary>
		public static Task<Core.BL.Managers.AuthorizationManager.GetAccountDetailsCompletedEventArgs> GetAccountDetailsTaskAsync(CancellationToken token, string sToken, string langIso3)
		{
			return _me.GetAccountDetailsAsync(token, sToken, langIso3);
		}

		/// <summary>
		/// The registration form; it needs no session.
		/// </summary>
		public static Task<Core.BL.Managers.PaymentSystemsManager.CommonGetFormCompletedEventArgs> GetRegistrationFormTaskAsync(CancellationToken token)
		{
			return _me.GetRegistrationForm(token, null);
		}

		/// <summary>
		/// The server has no call of its own for checking a token: the check is a renewal, and its reply
		/// (CheckTokenCompletedEventArgs.Reply) is the renewed token.
		/// </summary>
		public static async Task<Core.BL.Managers.AuthorizationManager.CheckTokenCompletedEventArgs> CheckTokenTaskAsync(CancellationToken token, string sToken)
		{
			// A failed renewal comes back in Error; an exception from the renewal task propagates
			// to the caller.
			var renewed = await _me.RenewTokenAsync(token, sToken);
			return new Core.BL.Managers.AuthorizationManager.CheckTokenCompletedEventArgs(renewed.Reply, renewed.Error);
		}

		/// <summary>
		/// One step of a state machine with a single await: the first step starts the call, the step after its
		/// completion sets the finished result (or the exception) on the builder.
		/// </summary>
		static void Step<TMachine, TAwaited, TResult>(ref TMachine machine, ref int state, ref AsyncTaskMethodBuilder<TResult> builder,
			ref TaskAwaiter<TAwaited> awaiter, Func<Task<TAwaited>> start, Func<TAwaited, TResult> finish) where TMachine : IAsyncStateMachine
		{
			TResult result;
			try
			{
				if (state != 0)
				{
					// An exception thrown synchronously by start() is caught below and faults the
					// task; it does not reach the caller of MoveNext.
					awaiter = start().GetAwaiter();
					if (!awaiter.IsCompleted)
					{
						state = 0;
						// With a struct machine, the builder copies it into a box here, so state
						// and awaiter must be written before this call or the resumed copy will
						// not see them.
						builder.AwaitUnsafeOnCompleted(ref awaiter, ref machine);
						return;
					}
				}
				// finish runs inside the try, so a parse failure also faults the task.
				result = finish(awaiter.GetResult());
			}
			catch (Exception ex)
			{
				state = -2;
				builder.SetException(ex);
				return;
			}
			// SetResult stays outside the try, so an exception it throws is never passed on to
			// SetException.
			state = -2;
			builder.SetResult(result);
		}

		private partial struct et
		{
			public void MoveNext()
			{
				// The manager is taken on the first step only; the resumed step reuses the same
				// instance.
				if (a != 0)
					f = _me;
				// A lambda in a struct cannot use members of this, so fields are copied into
				// locals first.
				AuthorizationManager manager = f;
				CancellationToken token = c;
				string sToken = d, langIso3 = e;
				Step(ref this, ref a, ref b, ref g, () => manager._source.ResetPaypassTask(token, sToken, langIso3), manager.ParseResetPaypassReply);
			}

			public void SetStateMachine(IAsyncStateMachine stateMachine)
			{
				b.SetStateMachine(stateMachine);
			}
		}

		private struct ff : IAsyncStateMachine
		{
			/// <summary>
			/// a is the state, b the builder, c the token; the other fields hold the call
			/// arguments.
			/// </summary>
			public int a;
			public AsyncTaskMethodBuilder<Core.BL.Managers.AuthorizationManager.CheckTranslationAvailableCompletedEventArgs> b;
			public CancellationToken c;
			public string d;
			public long e;
			public long f;
			public string g;
			private TaskAwaiter<ApiCallCompletedEventArgs> w;

			public void MoveNext()
			{
				CancellationToken token = c;
				string sToken = d, langIso3 = g;
				// Here e is the translation id and f the event id; fg holds them the other way
				// round.
				long idTranslation = e, idEvent = f;
				Step(ref this, ref a, ref b, ref w, () => _me._source.CheckTranslationAvailable(token, sToken, idTranslation, idEvent, langIso3), _me.ParseCheckTranslationAvailableCompleted);
			}

			public void SetStateMachine(IAsyncStateMachine stateMachine)
			{
				b.SetStateMachine(stateMachine);
			}
		}

		private struct fg : IAsyncStateMachine
		{
			public int a;
			public AsyncTaskMethodBuilder<Core.BL.Managers.AuthorizationManager.CheckTranslationProcessCompletedEventArgs> b;
			public CancellationToken c;
			public string d;
			public long e;
			public long f;
			public Core.BL.Managers.AuthorizationManager.CheckTranslationProcessCompletedEventArgs.TranslationWatchStatus g;
			public string h;
			public string i;
			public string j;
			private TaskAwaiter<ApiCallCompletedEventArgs> w;

			public void MoveNext()
			{
				CancellationToken token = c;
				string sToken = d, key = h, hash = i, langIso3 = j;
				// The enum goes to the source as a long.
				long idEvent = e, idTranslation = f, watchStatus = (long)g;
				Step(ref this, ref a, ref b, ref w, () => _me._source.CheckTranslationProcess(token, sToken, idEvent, idTranslation, watchStatus, key, hash, langIso3), _me.ParseCheckTranslationProcessCompleted);
			}

			public void SetStateMachine(IAsyncStateMachine stateMachine)
			{
				b.SetStateMachine(stateMachine);
			}
		}

		private struct fh : IAsyncStateMachine
		{
			public int a;
			public AsyncTaskMethodBuilder<Core.BL.Managers.AuthorizationManager.GetAccountDocsDetailsCompletedEventArgs> b;
			public CancellationToken c;
			public string d;
			public string e;
			private TaskAwaiter<ApiCallCompletedEventArgs> w;

			public void MoveNext()
			{
				CancellationToken token = c;
				string sToken = d, langIso3 = e;
				Step(ref this, ref a, ref b, ref w, () => _me._source.GetAccountDocsDetailsTask(token, sToken, langIso3), _me.ParseGetAccountDocsDetailsCompleted);
			}

			public void SetStateMachine(IAsyncStateMachine stateMachine)
			{
				b.SetStateMachine(stateMachine);
			}
		}

		private struct p : IAsyncStateMachine
		{
			public int a;
			public AsyncTaskMethodBuilder<Core.BL.Managers.AuthorizationManager.SendAccountDetailsCompletedEventArgs> b;
			public CancellationToken c;
			public string d;
			public AccountDetails e;
			public string f;
			public string g;
			private TaskAwaiter<Core.BL.Managers.AuthorizationManager.SendAccountDetailsCompletedEventArgs> w;

			public void MoveNext()
			{
				CancellationToken token = c;
				string sToken = d, psw = f, langIso3 = g;
				AccountDetails accountDetails = e;
				// The awaited call already returns the final args, so finish passes them through
				// unchanged.
				Step(ref this, ref a, ref b, ref w, () => _me.SendAccountDetailsTask(token, sToken, accountDetails, psw, langIso3), result => result);
			}

			public void SetStateMachine(IAsyncStateMachine stateMachine)
			{
				b.SetStateMachine(stateMachine);
			}
		}

		private struct q : IAsyncStateMachine
		{
			public int a;
			public AsyncTaskMethodBuilder<Core.BL.Managers.AuthorizationManager.SendAccountDocsDetailsCompletedEventArgs> b;
			public CancellationToken c;
			public string d;
			public AccountDocsDetails e;
			public List<string> f;
			public string g;
			public string h;
			private TaskAwaiter<Core.BL.Managers.AuthorizationManager.SendAccountDocsDetailsCompletedEventArgs> w;

			public void MoveNext()
			{
				CancellationToken token = c;
				string sToken = d, psw = g, langIso3 = h;
				AccountDocsDetails accountDocsDetails = e;
				List<string> files = f;
				Step(ref this, ref a, ref b, ref w, () => _me.SendAccountDocsDetailsTask(token, sToken, accountDocsDetails, files, psw, langIso3), result => result);
			}

			public void SetStateMachine(IAsyncStateMachine stateMachine)
			{
				b.SetStateMachine(stateMachine);
			}
		}

		private struct r : IAsyncStateMachine
		{
			public int a;
			public AsyncTaskMethodBuilder<Core.BL.Managers.AuthorizationManager.SendAccountDetailsCompletedEventArgs> b;
			public CancellationToken c;
			public string d;
			public string e;
			public string f;
			public AccountDetails g;
			public string h;
			private TaskAwaiter<Core.BL.Managers.AuthorizationManager.SendAccountDetailsCompletedEventArgs> w;

			public void MoveNext()
			{
				CancellationToken token = c;
				string sToken = d, currentPassword = e, newPassword = f, langIso3 = h;
				AccountDetails accountDetails = g;
				// This is the overload that takes the current and new password.
				Step(ref this, ref a, ref b, ref w, () => _me.SendAccountDetailsTask(token, sToken, currentPassword, newPassword, accountDetails, langIso3), result => result);
			}

			public void SetStateMachine(IAsyncStateMachine stateMachine)
			{
				b.SetStateMachine(stateMachine);
			}
		}
	}
}
