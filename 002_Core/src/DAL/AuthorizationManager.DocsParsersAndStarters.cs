/*
 * Turns API replies about account documents into typed completion results and provides static
 * Task-returning entry points that each start an asynchronous call. Both parsers work the same
 * way: they read entries from args.Reply under keys returned by f.a, check each entry's type, and
 * build the result. If anything is malformed they throw inside their own try block; the catch logs
 * the message, replaces args.Error with a Parse CallError of code 2, and still returns a result
 * object. Each starter copies its arguments into a new machine instance, sets up a builder and a
 * to -1, calls Start, and returns the builder's Task.
 */
namespace Core.DAL
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Threading.Tasks;

    using Core.BL;
    using Core.DL;

    public partial class AuthorizationManager
    {
        /// <summary>
        /// Builds a SendAccountDocsDetails result from a status number and an optional
        /// string-to-string map in the reply. If the call already failed, it returns the default
        /// status, a null map and the original error.
        /// </summary>
        public Core.BL.Managers.AuthorizationManager.SendAccountDocsDetailsCompletedEventArgs ParseSendAccountDocsDetailsCompleted(ApiCallCompletedEventArgs args)
        {
            // Stays at the enum's zero value unless the reply carries the status entry.
            Core.BL.Managers.AuthorizationManager.SendAccountDocsDetailsCompletedEventArgs.StatusEnum result = default(Core.BL.Managers.AuthorizationManager.SendAccountDocsDetailsCompletedEventArgs.StatusEnum);
            Dictionary<string, string> dictionary = null;
            try
            {
                if (args.Error == null)
                {
                    // The status is only read when the optional check passes. The stored long is
                    // unboxed and cast to the enum without any range check, so an undefined number
                    // such as 99 passes through as is.
                    if (BaseParser.HasOptionalAttribute(args.Reply, global::f.a(30161), typeof(long), global::f.a(30121)))
                    {
                        result = (Core.BL.Managers.AuthorizationManager.SendAccountDocsDetailsCompletedEventArgs.StatusEnum)((long)args.Reply[global::f.a(30161)]);
                    }
                    if (BaseParser.HasOptionalAttribute(args.Reply, global::f.a(20016), typeof(Dictionary<string, object>), global::f.a(30121)))
                    {
                        // Once the map attribute passes the first check, an empty map is returned
                        // rather than null, even if the second check below fails.
                        dictionary = new Dictionary<string, string>();
                        // The same entry is checked a second time with a different fourth
                        // argument. Entries are only copied when this check also passes.
                        if (BaseParser.HasOptionalAttribute(args.Reply, global::f.a(20016), typeof(Dictionary<string, object>), global::f.a(30093)))
                        {
                            foreach (KeyValuePair<string, object> keyValuePair in args.Reply[global::f.a(20016)] as Dictionary<string, object>)
                            {
                                // An empty key fails the whole parse, not just that entry.
                                if (string.IsNullOrEmpty(keyValuePair.Key))
                                {
                                    throw new Exception(string.Format(global::f.a(30081), keyValuePair.Key));
                                }
                                // Values must already be strings. A boxed number, for example 5,
                                // throws here rather than being converted.
                                if (!(keyValuePair.Value is string))
                                {
                                    throw new Exception(string.Format(global::f.a(29800), keyValuePair.Value));
                                }
                                if (dictionary.ContainsKey(keyValuePair.Key))
                                {
                                    throw new Exception(string.Format(global::f.a(29809), keyValuePair.Key));
                                }
                                // Convert.ToString only copies the value, since the check above
                                // has already guaranteed a string.
                                dictionary.Add(keyValuePair.Key, Convert.ToString(keyValuePair.Value));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including one thrown from a HasOptionalAttribute check, ends up
                // here. The status and map entries already set are kept and returned together with
                // the new error.
                Logging.Error(ex.Message);
                args.Error = new CallError(CallError.ErrorTypes.Parse, 2L, args.Url, ex.Message, null, null);
            }
            // Callers must check the error on the returned object, because a non-null status or
            // map does not mean the parse succeeded.
            return new Core.BL.Managers.AuthorizationManager.SendAccountDocsDetailsCompletedEventArgs(result, dictionary, args.Error);
        }

        /// <summary>
        /// Builds AccountDocsDetails from a numeric id and two maps whose keys are numeric strings
        /// and whose values are strings. The result is null whenever the call or the parse failed.
        /// </summary>
        private Core.BL.Managers.AuthorizationManager.GetAccountDocsDetailsCompletedEventArgs ParseGetAccountDocsDetailsCompleted(ApiCallCompletedEventArgs args)
        {
            Dictionary<long, string> dictionary = null;
            AccountDocsDetails result = null;
            long id = 0L;
            try
            {
                // An existing call error is passed straight through, and no reply fields are read.
                if (args.Error != null)
                {
                    return new Core.BL.Managers.AuthorizationManager.GetAccountDocsDetailsCompletedEventArgs(result, args.Error);
                }
                dictionary = new Dictionary<long, string>();
                Dictionary<long, string> dictionary2 = new Dictionary<long, string>();
                BaseParser.HasOptionalAttribute(args.Reply, global::f.a(19187), typeof(long), global::f.a(29785));
                // The id is unboxed directly as a long. Any value that is not a boxed long throws,
                // and the catch below turns that into a parse error.
                id = (long)args.Reply[global::f.a(19187)];
                if (BaseParser.HasOptionalAttribute(args.Reply, global::f.a(30267), typeof(Dictionary<string, object>), global::f.a(30261)))
                {
                    foreach (KeyValuePair<string, object> keyValuePair in args.Reply[global::f.a(30267)] as Dictionary<string, object>)
                    {
                        // Keys arrive as text and must parse as long, so a key such as "abc" fails
                        // the whole parse.
                        if (!long.TryParse(keyValuePair.Key, out var key))
                        {
                            throw new Exception(string.Format(global::f.a(30212), keyValuePair.Key));
                        }
                        // An entry whose key is 0 is skipped silently, and its value is not
                        // type-checked either.
                        if (key != 0L)
                        {
                            if (!(keyValuePair.Value is string))
                            {
                                throw new Exception(string.Format(global::f.a(30444), keyValuePair.Value));
                            }
                            // Different strings can parse to the same number. For example, "7" and
                            // "07" both give 7, so the second one throws here.
                            if (dictionary.ContainsKey(key))
                            {
                                throw new Exception(string.Format(global::f.a(30451), keyValuePair.Key));
                            }
                            dictionary.Add(key, Convert.ToString(keyValuePair.Value));
                        }
                    }
                }
                // The second map follows the same rules as the first, except that key 0 is kept.
                if (BaseParser.HasOptionalAttribute(args.Reply, global::f.a(29781), typeof(Dictionary<string, object>), global::f.a(30419)))
                {
                    foreach (KeyValuePair<string, object> keyValuePair2 in args.Reply[global::f.a(29781)] as Dictionary<string, object>)
                    {
                        if (!long.TryParse(keyValuePair2.Key, out var key2))
                        {
                            throw new Exception(string.Format(global::f.a(30370), keyValuePair2.Key));
                        }
                        if (!(keyValuePair2.Value is string))
                        {
                            throw new Exception(string.Format(global::f.a(30347), keyValuePair2.Value));
                        }
                        // Here too, "+3" and "3" collide as key 3 and fail the parse.
                        if (dictionary2.ContainsKey(key2))
                        {
                            throw new Exception(string.Format(global::f.a(30063), keyValuePair2.Key));
                        }
                        dictionary2.Add(key2, Convert.ToString(keyValuePair2.Value));
                    }
                }
                // The constructor takes the first map, then the id, then the second map. Swapping
                // the two maps would mix up their contents without any error.
                result = new AccountDocsDetails(dictionary, id, dictionary2);
            }
            catch (Exception ex)
            {
                Logging.Error(ex.Message);
                args.Error = new CallError(CallError.ErrorTypes.Parse, 2L, args.Url, ex.Message, null, null);
                // Clears the result so that a failed parse never returns a partly built
                // AccountDocsDetails. The error alone carries the outcome.
                result = null;
            }
            return new Core.BL.Managers.AuthorizationManager.GetAccountDocsDetailsCompletedEventArgs(result, args.Error);
        }

        /// <summary>
        /// Starts an ff machine for a translation-availability check. Here field e holds
        /// idTranslation and field f holds idEvent.
        /// </summary>
        [AsyncStateMachine(typeof(AuthorizationManager.ff))]
        public static Task<Core.BL.Managers.AuthorizationManager.CheckTranslationAvailableCompletedEventArgs> CheckTranslationAvailableTaskAsync(CancellationToken token, string sOldToken, long idTranslation, long idEvent, string LangIso3)
        {
            AuthorizationManager.ff stateMachine = new AuthorizationManager.ff();
            stateMachine.c = token;
            stateMachine.d = sOldToken;
            stateMachine.e = idTranslation;
            stateMachine.f = idEvent;
            stateMachine.g = LangIso3;
            stateMachine.b = AsyncTaskMethodBuilder<Core.BL.Managers.AuthorizationManager.CheckTranslationAvailableCompletedEventArgs>.Create();
            // Every starter in this file sets a to -1 before Start and uses the same field order
            // for token and old token (c, then d).
            stateMachine.a = -1;
            AsyncTaskMethodBuilder<Core.BL.Managers.AuthorizationManager.CheckTranslationAvailableCompletedEventArgs> builder = stateMachine.b;
            // AsyncTaskMethodBuilder.Start runs the machine's MoveNext on the calling thread until
            // its first suspension. Work before the first await therefore runs synchronously,
            // before the Task is returned.
            builder.Start<AuthorizationManager.ff>(ref stateMachine);
            // The Task comes from the machine's own builder field, not from the local copy used
            // for Start.
            return stateMachine.b.Task;
        }

        /// <summary>
        /// Unlike the availability starter, this one puts idEvent in e and idTranslation in f. Any
        /// change to either machine must keep its own mapping.
        /// </summary>
        [AsyncStateMachine(typeof(AuthorizationManager.fg))]
        public static Task<Core.BL.Managers.AuthorizationManager.CheckTranslationProcessCompletedEventArgs> CheckTranslationProcessTaskAsync(CancellationToken token, string sOldToken, long idEvent, long idTranslation, Core.BL.Managers.AuthorizationManager.CheckTranslationProcessCompletedEventArgs.TranslationWatchStatus watchStatus, string key, string hash, string LangIso3)
        {
            AuthorizationManager.fg stateMachine = new AuthorizationManager.fg();
            stateMachine.c = token;
            stateMachine.d = sOldToken;
            stateMachine.e = idEvent;
            stateMachine.f = idTranslation;
            stateMachine.g = watchStatus;
            stateMachine.h = key;
            stateMachine.i = hash;
            stateMachine.j = LangIso3;
            stateMachine.b = AsyncTaskMethodBuilder<Core.BL.Managers.AuthorizationManager.CheckTranslationProcessCompletedEventArgs>.Create();
            stateMachine.a = -1;
            AsyncTaskMethodBuilder<Core.BL.Managers.AuthorizationManager.CheckTranslationProcessCompletedEventArgs> builder = stateMachine.b;
            builder.Start<AuthorizationManager.fg>(ref stateMachine);
            return stateMachine.b.Task;
        }

        /// <summary>
        /// Needs only the token, the old token and the language code. Those fill c, d and e of an
        /// fh instance.
        /// </summary>
        [AsyncStateMachine(typeof(AuthorizationManager.fh))]
        public static Task<Core.BL.Managers.AuthorizationManager.GetAccountDocsDetailsCompletedEventArgs> GetAccountDocsDetailsTaskAsync(CancellationToken token, string sOldToken, string LangIso3)
        {
            AuthorizationManager.fh stateMachine = new AuthorizationManager.fh();
            stateMachine.c = token;
            stateMachine.d = sOldToken;
            stateMachine.e = LangIso3;
            stateMachine.b = AsyncTaskMethodBuilder<Core.BL.Managers.AuthorizationManager.GetAccountDocsDetailsCompletedEventArgs>.Create();
            stateMachine.a = -1;
            AsyncTaskMethodBuilder<Core.BL.Managers.AuthorizationManager.GetAccountDocsDetailsCompletedEventArgs> builder = stateMachine.b;
            builder.Start<AuthorizationManager.fh>(ref stateMachine);
            return stateMachine.b.Task;
        }

        /// <summary>
        /// Stores the AccountDetails object and psw in e and f of a p instance. The result type is
        /// the same as the one returned by SendAccountDetailseTaskAsync.
        /// </summary>
        [AsyncStateMachine(typeof(AuthorizationManager.p))]
        public static Task<Core.BL.Managers.AuthorizationManager.SendAccountDetailsCompletedEventArgs> SendAccountDetailsTaskAsync(CancellationToken token, string sOldToken, AccountDetails accountDetails, string psw, string LangIso3)
        {
            AuthorizationManager.p stateMachine = new AuthorizationManager.p();
            stateMachine.c = token;
            stateMachine.d = sOldToken;
            stateMachine.e = accountDetails;
            stateMachine.f = psw;
            stateMachine.g = LangIso3;
            stateMachine.b = AsyncTaskMethodBuilder<Core.BL.Managers.AuthorizationManager.SendAccountDetailsCompletedEventArgs>.Create();
            stateMachine.a = -1;
            AsyncTaskMethodBuilder<Core.BL.Managers.AuthorizationManager.SendAccountDetailsCompletedEventArgs> builder = stateMachine.b;
            builder.Start<AuthorizationManager.p>(ref stateMachine);
            return stateMachine.b.Task;
        }

        /// <summary>
        /// Passes the documents object, the string list, psw and the language code into fields e
        /// through h of a q instance.
        /// </summary>
        [AsyncStateMachine(typeof(AuthorizationManager.q))]
        public static Task<Core.BL.Managers.AuthorizationManager.SendAccountDocsDetailsCompletedEventArgs> SendAccountDocsDetailsTaskAsync(CancellationToken token, string sOldToken, AccountDocsDetails accountDocsDetails, List<string> lst, string psw, string LangIso3)
        {
            AuthorizationManager.q stateMachine = new AuthorizationManager.q();
            stateMachine.c = token;
            stateMachine.d = sOldToken;
            stateMachine.e = accountDocsDetails;
            stateMachine.f = lst;
            stateMachine.g = psw;
            stateMachine.h = LangIso3;
            stateMachine.b = AsyncTaskMethodBuilder<Core.BL.Managers.AuthorizationManager.SendAccountDocsDetailsCompletedEventArgs>.Create();
            stateMachine.a = -1;
            AsyncTaskMethodBuilder<Core.BL.Managers.AuthorizationManager.SendAccountDocsDetailsCompletedEventArgs> builder = stateMachine.b;
            builder.Start<AuthorizationManager.q>(ref stateMachine);
            return stateMachine.b.Task;
        }

        /// <summary>
        /// Takes the current and new password in e and f and the AccountDetails object in g. Unlike
        /// SendAccountDetailsTaskAsync, it has no single psw argument.
        /// </summary>
        [AsyncStateMachine(typeof(AuthorizationManager.r))]
        public static Task<Core.BL.Managers.AuthorizationManager.SendAccountDetailsCompletedEventArgs> SendAccountDetailseTaskAsync(CancellationToken token, string sOldToken, string CurrentPassword, string NewPassword, AccountDetails AccountDetails, string LangIso3)
        {
            AuthorizationManager.r stateMachine = new AuthorizationManager.r();
            stateMachine.c = token;
            stateMachine.d = sOldToken;
            stateMachine.e = CurrentPassword;
            stateMachine.f = NewPassword;
            stateMachine.g = AccountDetails;
            stateMachine.h = LangIso3;
            stateMachine.b = AsyncTaskMethodBuilder<Core.BL.Managers.AuthorizationManager.SendAccountDetailsCompletedEventArgs>.Create();
            stateMachine.a = -1;
            AsyncTaskMethodBuilder<Core.BL.Managers.AuthorizationManager.SendAccountDetailsCompletedEventArgs> builder = stateMachine.b;
            builder.Start<AuthorizationManager.r>(ref stateMachine);
            return stateMachine.b.Task;
        }

        [StructLayout(LayoutKind.Auto, CharSet = CharSet.Ansi)]
        private partial struct et : IAsyncStateMachine
        {
            public int a;
            /// <summary>
            /// Its builder produces a ResetPaypassCompletedEventArgs, which sets this type apart
            /// from the starters above.
            /// </summary>
            public AsyncTaskMethodBuilder<Core.BL.Managers.AuthorizationManager.ResetPaypassCompletedEventArgs> b;
            public CancellationToken c;
            public string d;
            public string e;
            private AuthorizationManager f;
            /// <summary>
            /// Holds an awaiter that yields ApiCallCompletedEventArgs, the same argument type that
            /// both parsers in this file take.
            /// </summary>
            private TaskAwaiter<ApiCallCompletedEventArgs> g;
        }
    }
}
