/*
 * Defines the result objects returned by AuthorizationManager's asynchronous paypass, token,
 * account, card, menu and translation calls, the AuthToken type, and three BL wrappers over the
 * data-layer Core.DAL.AuthorizationManager. Each result class derives from
 * BaseApiCallCompletedEventArgs, directly or through CommonPaypassCompletedEventArgs, and passes a
 * CallError to the base constructor, so one object carries both the error and the reply data of
 * its call. Each wrapper first checks local state: IsAuthorized, a cancelled token, or the cached
 * AuthToken. When that check fails, it returns a result with a BL-type CallError of code 0 and
 * makes no data-layer call. Otherwise it forwards to the data layer. ResetPaypassTaskAsync and
 * SendAccountDocsDetailsTaskAsync pass any returned error to CheckAuthorizationError and, on
 * success, write reply data back into the cached accountInfo or the supplied documents.
 */
using Core.DL;

namespace Core.BL.Managers
{
    using Core.DAL;
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using System.Threading;

    public static partial class AuthorizationManager
    {
        /// <summary>
        /// Shared base of the three paypass results. It holds the PaypassStatus, and because the
        /// setter is private, only the constructor can set it, so the status cannot change after
        /// the result is built.
        /// </summary>
        public class CommonPaypassCompletedEventArgs : BaseApiCallCompletedEventArgs
        {
            private AuthorizationManager.PaypassStatus status;

            public AuthorizationManager.PaypassStatus Status
            {
                get
                {
                    return this.status;
                }
                private set
                {
                    this.status = value;
                }
            }

            public CommonPaypassCompletedEventArgs(AuthorizationManager.PaypassStatus status, CallError error) : base(error)
            {
                this.Status = status;
            }
        }
        /// <summary>
        /// Result of a paypass reset. On success, ResetPaypassTaskAsync below copies Message into
        /// the cached accountInfo.Paypass.Message; when nobody is signed in, it builds this with
        /// status NA and a null Message.
        /// </summary>
        public class ResetPaypassCompletedEventArgs : AuthorizationManager.CommonPaypassCompletedEventArgs
        {
            private string message;

            public string Message
            {
                get
                {
                    return this.message;
                }
                private set
                {
                    this.message = value;
                }
            }

            public ResetPaypassCompletedEventArgs(AuthorizationManager.PaypassStatus status, string message, CallError error) : base(status, error)
            {
                this.Message = message;
            }
        }
        /// <summary>
        /// Adds the ResetDate reported with the paypass status; like the status, it is fixed once
        /// the constructor has run.
        /// </summary>
        public class CheckPaypassStatusCompletedEventArgs : AuthorizationManager.CommonPaypassCompletedEventArgs
        {
            private DateTime resetDate;

            public DateTime ResetDate
            {
                get
                {
                    return this.resetDate;
                }
                private set
                {
                    this.resetDate = value;
                }
            }

            public CheckPaypassStatusCompletedEventArgs(AuthorizationManager.PaypassStatus status, DateTime resetDate, CallError error) : base(status, error)
            {
                this.ResetDate = resetDate;
            }
        }
        /// <summary>
        /// Same fields as ResetPaypassCompletedEventArgs (status plus a reply message), kept as a
        /// separate type for the fetch call.
        /// </summary>
        public class GetPaypassCompletedEventArgs : AuthorizationManager.CommonPaypassCompletedEventArgs
        {
            private string message;

            public string Message
            {
                get
                {
                    return this.message;
                }
                private set
                {
                    this.message = value;
                }
            }

            public GetPaypassCompletedEventArgs(AuthorizationManager.PaypassStatus status, string message, CallError error) : base(status, error)
            {
                this.Message = message;
            }
        }

        /// <summary>
        /// Результат запроса на получение токена для клиента
        /// содержит токен, инфо и ошибку
        /// </summary>
        public class GetTokenCompletedEventArgs : BaseApiCallCompletedEventArgs
        {
            /// <summary>
            /// Авторизационный токен
            /// </summary>
            public AuthorizationManager.AuthToken Reply;
            /// <summary>
            /// Информация о карте, если карта не зарегистрирована, то будет null
            /// </summary>
            public AccountInfo Info;
            /// <summary>
            /// Stores the token and the account info as given, with no checks, so whatever the data
            /// layer supplies, including null, ends up in the public fields.
            /// </summary>
            public GetTokenCompletedEventArgs(AuthorizationManager.AuthToken token, AccountInfo info, CallError error) : base(error)
            {
                this.Reply = token;
                this.Info = info;
            }
        }
        /// <summary>
        /// Result of asking whether a translation can be started. Unlike the paypass results, all
        /// its properties have public setters, so code holding the result can change them after
        /// construction.
        /// </summary>
        public class CheckTranslationAvailableCompletedEventArgs : BaseApiCallCompletedEventArgs
        {
            /// <summary>
            /// Code of the BL error given without a call when nobody is signed in.
            /// </summary>
            public enum ErrorCodes
            {
                /// <summary>
                /// NotAuthorized is the only member and has the value 0.
                /// </summary>
                NotAuthorized
            }

            /// <summary>
            /// UNKNOWN is the first member (0), so a default or never-set ResponseType reads as
            /// UNKNOWN rather than UNAS.
            /// </summary>
            public enum ResponseType
            {
                UNKNOWN,
                UNAS,   // Ожидание трансляции
                PERFORM // Трансляция
            }

            private string key;
            private string hash;
            private AuthorizationManager.CheckTranslationAvailableCompletedEventArgs.ResponseType type;

            public string Key
            {
                get
                {
                    return this.key;
                }
                set
                {
                    this.key = value;
                }
            }

            public string Hash
            {
                get
                {
                    return this.hash;
                }
                set
                {
                    this.hash = value;
                }
            }

            public AuthorizationManager.CheckTranslationAvailableCompletedEventArgs.ResponseType Type
            {
                get
                {
                    return this.type;
                }
                set
                {
                    this.type = value;
                }
            }
            
            /// <summary>
            /// Copies the reply values as given, without validation; since the setters only store
            /// values, the assignment order has no effect.
            /// </summary>
            public CheckTranslationAvailableCompletedEventArgs(string Url, string Key, string Hash, AuthorizationManager.CheckTranslationAvailableCompletedEventArgs.ResponseType Type, CallError error) : base(error)
            {
                this.Url = Url;
                this.Key = Key;
                this.Type = Type;
                this.Hash = Hash;
            }
        }

        public class CheckTranslationProcessCompletedEventArgs : BaseApiCallCompletedEventArgs
        {
            /// <summary>
            /// Values are explicit. Only AVAILABLE (1) is positive, so Status &gt; 0 is equivalent
            /// to Status == AVAILABLE. Note that default(ResponseStatus) is 0, which is
            /// NOT_AVAILABLE rather than UNKNOWN, because UNKNOWN is -3.
            /// </summary>
            public enum ResponseStatus
            {
                /// <summary>
                /// Неопознанный статус
                /// </summary>
                UNKNOWN = -3,
                /// <summary>
                /// Закрыта (ошибка авторизации по AccountId)
                /// </summary>
                CLOSED_FOR_ACCOUNT = -2,
                /// <summary>
                /// Неверный ключ
                /// </summary>
                WRONG_KEY = -1,
                /// <summary>
                /// Закрыта
                /// </summary>
                NOT_AVAILABLE = 0,
                /// <summary>
                /// Доступна
                /// </summary>
                AVAILABLE = 1
            }
            /// <summary>
            /// Members take 0 to 3 in declaration order, so a default value is UNKNOWN, not
            /// WATCHING.
            /// </summary>
            public enum TranslationWatchStatus
            {
                UNKNOWN,
                WATCHING,                                           // СМОТРИТ (по умолчанию)
                STOPPED_BY_USER,                                    // ОСТАНОВЛЕНО ПОЛЬЗОВАТЕЛЕМ
                STOPPED_BY_UNACTIVITY                               // ОСТАНОВЛЕНО ЧЕРЕЗ ПОЛЧАСА НЕАКТИВНОСТИ
            }

            private AuthorizationManager.CheckTranslationProcessCompletedEventArgs.ResponseStatus status;
            
            public AuthorizationManager.CheckTranslationProcessCompletedEventArgs.ResponseStatus Status
            {
                get
                {
                    return this.status;
                }
                set
                {
                    this.status = value;
                }
            }

            /// <summary>
            /// The parameter shares the property's name, so the this. prefix is what makes the
            /// assignment reach the property instead of the parameter itself.
            /// </summary>
            public CheckTranslationProcessCompletedEventArgs(AuthorizationManager.CheckTranslationProcessCompletedEventArgs.ResponseStatus Status, CallError error) : base(error)
            {
                this.Status = Status;
            }
        }

        /// <summary>
        /// Результат запроса на проверку токена
        /// </summary>
        public class CheckTokenCompletedEventArgs : BaseApiCallCompletedEventArgs
        {
            /// <summary>
            /// Обновленнный токен
            /// </summary>
            public AuthorizationManager.AuthToken Reply;
            /// <summary>
            /// Stores the reply token unchanged; when it is not null, CheckTokenTaskAsync below
            /// then overwrites its AuthId with the cached one.
            /// </summary>
            public CheckTokenCompletedEventArgs(AuthorizationManager.AuthToken token, CallError error) : base(error)
            {
                Reply = token;
            }
        }

        /// <summary>
        /// Результат запроса на обновление токена
        /// </summary>
        public class RenewTokenCompletedEventArgs : BaseApiCallCompletedEventArgs
        {
            /// <summary>
            /// Codes of the BL errors given without a call: no token (0), an expired one (1).
            /// </summary>
            public enum ErrorCodes
            {
                NotAuthorized,
                Other
            }

            /// <summary>
            /// Обновленный токен
            /// </summary>
            public AuthorizationManager.AuthToken Reply;
            /// <summary>
            /// The token is stored without any expiration check, so whether the renewed token is
            /// usable is left to Reply.IsAuthorized.
            /// </summary>
            public RenewTokenCompletedEventArgs(AuthorizationManager.AuthToken token, CallError error) : base(error)
            {
                this.Reply = token;
            }
        }

        /// <summary>
        /// Результат запроса на обновление токена
        /// </summary>
        public class RenewTokenWithInfoCompletedEventArgs : BaseApiCallCompletedEventArgs
        {
            /// <summary>
            /// Обновленный токен
            /// </summary>
            public AuthorizationManager.AuthToken Token;
            /// <summary>
            /// Account info returned together with the renewed token, exposed as a public field
            /// next to Token.
            /// </summary>
            public AccountInfo Info;
            public RenewTokenWithInfoCompletedEventArgs(AuthorizationManager.AuthToken token, AccountInfo info, CallError error) : base(error)
            {
                Token = token;
                Info = info;
            }
        }

        /// <summary>
        /// Результат запроса на получение информации по картам аккаунта
        /// </summary>
        public class GetAccountInfoCompletedEventArgs : BaseApiCallCompletedEventArgs
        {
            /// <summary>
            /// Обновленный Информация об аккаунте
            /// </summary>
            public AccountInfo Reply;
            /// <summary>
            /// Stores the account info reference as given, null included.
            /// </summary>
            public GetAccountInfoCompletedEventArgs(AccountInfo reply, CallError error) : base(error)
            {
                Reply = reply;
            }
        }

        /// <summary>
        /// Результат запроса на получение подробных данных по аккаунту
        /// </summary>
        public class GetAccountDetailsCompletedEventArgs : BaseApiCallCompletedEventArgs
        {
            /// <summary>
            /// Обновленный Информация об аккаунте
            /// </summary>
            public AccountDetails Reply;
            public GetAccountDetailsCompletedEventArgs(AccountDetails reply, CallError error) : base(error)
            {
                Reply = reply;
            }
        }
        
        public class GetAccountDocsDetailsCompletedEventArgs : BaseApiCallCompletedEventArgs
        {
            /// <summary>
            /// Code of the BL error given without a call when nobody is signed in.
            /// </summary>
            public enum ErrorCodes
            {
                /// <summary>
                /// K00 is the only member, with the value 0.
                /// </summary>
                K00
            }

            /// <summary>
            /// Обновленный Информация об аккаунте
            /// </summary>
            public AccountDocsDetails Reply;
            public GetAccountDocsDetailsCompletedEventArgs(AccountDocsDetails reply, CallError error) : base(error)
            {
                Reply = reply;
            }
        }
        
        /// <summary>
        /// Result of sending account details: a status plus a map of server error messages. The
        /// protected setter lets only this class and its subclasses replace the Errors reference,
        /// though any holder can still change the dictionary it points to.
        /// </summary>
        public class SendAccountDetailsCompletedEventArgs : BaseApiCallCompletedEventArgs
        {
            Dictionary<string, string> _errors;
            StatusEnum _status;

            /// <summary>
            /// Список ошибок сервера, индентифицированных по ключам
            /// </summary>
            public Dictionary<string, string> Errors
            {
                get { return _errors; }
                protected set { _errors = value; }
            }
            public StatusEnum Status
            {
                get
                {
                    return this._status;
                }
                set
                {
                    this._status = value;
                }
            }
            /// <summary>
            /// Fail is first, so default(StatusEnum) is Fail (0), not Unknown. Ok is 1 and Unknown
            /// is 2.
            /// </summary>
            public enum StatusEnum
            {
                /// <summary>
                /// Ошибка запроса
                /// </summary>
                Fail,
                /// <summary>
                /// Успешный результат
                /// </summary>
                Ok,
                /// <summary>
                /// The reply carried no result code.
                /// </summary>
                Unknown
            }
            
            /// <summary>
            /// Stores the dictionary reference passed in, without copying it, so a null Errors
            /// stays null.
            /// </summary>
            public SendAccountDetailsCompletedEventArgs(StatusEnum Status, Dictionary<string, string> Errors, CallError error) : base(error)
            {
                this.Status = Status;
                this.Errors = Errors;
            }
        }
        public class GetCardValidStatusCompletedEventArgs : BaseApiCallCompletedEventArgs
        {
            StatusEnum _status;

            public StatusEnum Status {
                get { return _status; }
                set { _status = value; }
            }
            /// <summary>
            /// Unknown (0) is the default; the others are 1 to 7 in declaration order, e.g. Blocked
            /// is 1, UserCard is 5 and EmptyPhoneNumber is 7.
            /// </summary>
            public enum StatusEnum
            {
                Unknown,
                Blocked,
                Replaced,
                NotFound,
                AdminCard,
                UserCard,
                NotActivated,
                EmptyPhoneNumber
            }
            public GetCardValidStatusCompletedEventArgs(StatusEnum Status, CallError error) : base(error)
            {
                this.Status = Status;
            }
        }
        /// <summary>
        /// Result listing extra menu entries, each with a display name, a key and a numeric Order.
        /// </summary>
        public class GetAdditionalMenuContentCompletedEventArgs : BaseApiCallCompletedEventArgs
        {
            public class AdditionalMenuItem
            {
                private string name;
                private string key;
                /// <summary>
                /// Nothing in this class sorts AdditionalMenuItems by Order; the list keeps the
                /// order it was built in.
                /// </summary>
                private long order;

                public string Name
                {
                    get
                    {
                        return this.name;
                    }
                    set
                    {
                        this.name = value;
                    }
                }

                public string Key
                {
                    get
                    {
                        return this.key;
                    }
                    set
                    {
                        this.key = value;
                    }
                }

                public long Order
                {
                    get
                    {
                        return this.order;
                    }
                    set
                    {
                        this.order = value;
                    }
                }
            }

            private List<AuthorizationManager.GetAdditionalMenuContentCompletedEventArgs.AdditionalMenuItem> additionalMenuItems;


            public List<AuthorizationManager.GetAdditionalMenuContentCompletedEventArgs.AdditionalMenuItem> AdditionalMenuItems
            {
                get
                {
                    return this.additionalMenuItems;
                }
                set
                {
                    this.additionalMenuItems = value;
                }
            }


            /// <summary>
            /// Keeps the caller's list reference, so a null list stays null and later changes to
            /// the list show through.
            /// </summary>
            public GetAdditionalMenuContentCompletedEventArgs(List<AuthorizationManager.GetAdditionalMenuContentCompletedEventArgs.AdditionalMenuItem> AdditionalMenuItems, CallError Error) : base(Error)
            {
                this.AdditionalMenuItems = AdditionalMenuItems;
            }
        }
        public class GetAdditionalMenuPageCompletedEventArgs : BaseApiCallCompletedEventArgs
        {
            private string text;

            private string title;

            public string Text
            {
                get
                {
                    return this.text;
                }
                set
                {
                    this.text = value;
                }
            }

            public string Title
            {
                get
                {
                    return this.title;
                }
                set
                {
                    this.title = value;
                }
            }

            /// <summary>
            /// The parameters come as Text then Title, while the body assigns Title first, so
            /// callers must pass the page body before the title.
            /// </summary>
            public GetAdditionalMenuPageCompletedEventArgs(string Text, string Title, CallError Error) : base(Error)
            {
                this.Title = Title;
                this.Text = Text;
            }
        }

        public class RegisterUserCardCompletedEventArgs : BaseApiCallCompletedEventArgs
        {
            /// <summary>
            /// Unknown is set to -1, so Error and Registered follow as 0 and 1. As a result
            /// default(StatusEnum) is Error, not Unknown.
            /// </summary>
            public enum StatusEnum
            {
                Unknown = -1,
                Error,
                Registered
            }

           private StatusEnum _status;

            public StatusEnum Status {
                get { return _status; }
                set { _status = value; }
            }

            public RegisterUserCardCompletedEventArgs(StatusEnum Status, CallError error) : base(error)
            {
                this.Status = Status;
            }
        }

        /// <summary>
        /// Same shape as SendAccountDetailsCompletedEventArgs, but its StatusEnum has only Fail (0)
        /// and Ok (1) and no Unknown member, so a default status reads as Fail.
        /// </summary>
        public class SendAccountDocsDetailsCompletedEventArgs : BaseApiCallCompletedEventArgs
        {
            Dictionary<string, string> _errors;
            StatusEnum _status;

            /// <summary>
            /// Список ошибок сервера, индентифицированных по ключам
            /// </summary>
            public Dictionary<string, string> Errors
            {
                get { return _errors; }
                protected set { _errors = value; }
            }
            public StatusEnum Status
            {
                get
                {
                    return this._status;
                }
                set
                {
                    this._status = value;
                }
            }
            public enum StatusEnum
            {
                /// <summary>
                /// Ошибка запроса
                /// </summary>
                Fail,
                /// <summary>
                /// Успешный результат
                /// </summary>
                Ok
            }

            /// <summary>
            /// Status and error are stored independently. SendAccountDocsDetailsTaskAsync below
            /// builds a result with status Ok and a BL error when cancellation is already
            /// requested.
            /// </summary>
            public SendAccountDocsDetailsCompletedEventArgs(StatusEnum Status, Dictionary<string, string> Errors, CallError error) : base(error)
            {
                this.Status = Status;
                this.Errors = Errors;
            }
        }

        /// <summary>
        /// Авторизационный токен
        /// </summary>
        public class AuthToken
        {
            /// <summary>
            /// Identifier stored with the token. CheckTokenTaskAsync copies it from the cached
            /// token onto the checked one, and Clear leaves it untouched.
            /// </summary>
            private string authId;
            /// <summary>
            /// Токен
            /// </summary>
            public string Value;
            /// <summary>
            /// Дата истечения токена
            /// </summary>
            public DateTime Expiration;

            public string AuthId
            {
                get
                {
                    return this.authId;
                }
                set
                {
                    this.authId = value;
                }
            }

            /// <summary>
            /// True only while Expiration is later than the local DateTime.Now and Value is
            /// non-empty. For example, Value "abc" expiring an hour ahead gives true; the same
            /// value a second past expiration gives false; a null or empty Value gives false at any
            /// time. DateTime comparison ignores Kind, so an Expiration held in UTC would be off by
            /// the local offset.
            /// </summary>
            public bool IsAuthorized
            {
                get
                {
                    return this.Expiration > DateTime.Now && !string.IsNullOrEmpty(this.Value);
                }
            }
            /// <summary>
            /// AuthId is optional and defaults to null. Nothing is validated, so a token built with
            /// a null value or a past date is simply unauthorized.
            /// </summary>
            public AuthToken(string value, DateTime expiration, string AuthId = null)
            {
                this.Value = value;
                this.Expiration = expiration;
                this.AuthId = AuthId;
            }
            /// <summary>
            /// Invalidates the token in place: an empty Value and an Expiration of the current time
            /// each make IsAuthorized false immediately, since Expiration can no longer be later
            /// than DateTime.Now. AuthId is kept.
            /// </summary>
            public void Clear()
            {
                this.Value = "";
                this.Expiration = DateTime.Now;
            }
        }

        /// <summary>
        /// Calls the data layer only when IsAuthorized holds. Otherwise it returns status NA, a
        /// null message and a BL CallError with code 0, the same value as the NotAuthorized members
        /// declared in this file, without any network call.
        /// </summary>
        public async static Task<AuthorizationManager.ResetPaypassCompletedEventArgs> ResetPaypassTaskAsync(CancellationToken token)
        {
            AuthorizationManager.ResetPaypassCompletedEventArgs resetPaypassCompletedEventArg;
            if (AuthorizationManager.IsAuthorized)
            {
                // Sends the stored AuthorizationToken and LanguageMapper.CurrentLanguage, and
                // hands the cancellation token straight to the data layer.
                AuthorizationManager.ResetPaypassCompletedEventArgs resetResult = await Core.DAL.AuthorizationManager.ResetPaypassTaskAsync(token, AuthorizationManager.AuthorizationToken, LanguageMapper.CurrentLanguage);
                if (resetResult.Error != null)
                {
                    // The failed result is still returned unchanged after CheckAuthorizationError
                    // has been given its error.
                    AuthorizationManager.CheckAuthorizationError(resetResult.Error);
                }
                else
                {
                    // On success the cached accountInfo and its Paypass must be non-null here,
                    // otherwise this assignment throws a NullReferenceException.
                    AuthorizationManager.accountInfo.Paypass.Message = resetResult.Message;
                }
                resetPaypassCompletedEventArg = resetResult;
            }
            else
            {
                resetPaypassCompletedEventArg = new AuthorizationManager.ResetPaypassCompletedEventArgs(AuthorizationManager.PaypassStatus.NA, null, new CallError(CallError.ErrorTypes.BL, 0L, null, null, null, null));
            }
            return resetPaypassCompletedEventArg;
        }

        public static async Task<AuthorizationManager.SendAccountDocsDetailsCompletedEventArgs> SendAccountDocsDetailsTaskAsync(CancellationToken token, AccountDocsDetails accountDocsDetails, List<string> lst, string psw, string LangIso3)
        {
            AuthorizationManager.SendAccountDocsDetailsCompletedEventArgs e;
            // If cancellation is already requested, it returns at once without calling the data
            // layer. The result has status Ok, null Errors and a BL CallError with code 0, and no
            // documents are marked.
            if (token.IsCancellationRequested)
            {
                e = new AuthorizationManager.SendAccountDocsDetailsCompletedEventArgs(AuthorizationManager.SendAccountDocsDetailsCompletedEventArgs.StatusEnum.Ok, null, new CallError(CallError.ErrorTypes.BL, 0, null, null, null, null));
            }
            else
            {
                // The source takes the account's upl from the cached accountInfo rather than from the
                // arguments, so accountInfo must be loaded before this is called.
                AuthorizationManager.SendAccountDocsDetailsCompletedEventArgs sendAccountDetailsCompletedEventArg = await Core.DAL.AuthorizationManager.SendAccountDocsDetailsTaskAsync(token, AuthorizationManager.AuthorizationToken, accountDocsDetails, lst, psw, LangIso3);
                e = sendAccountDetailsCompletedEventArg;
                if (e.Error == null)
                {
                    // Each name in lst is used as a key into accountDocsDetails.Documents, and
                    // that entry's "Status" is set to "Uploaded". This only happens after a
                    // successful reply, and lst must be non-null for the foreach; a repeated name
                    // just sets the same value again.
                    foreach (string s in lst)
                    {
                        accountDocsDetails.Documents[s]["Status"] = "Uploaded";
                    }
                }
                else
                {
                    // On failure nothing is marked and the error goes to CheckAuthorizationError;
                    // the result is returned either way.
                    AuthorizationManager.CheckAuthorizationError(e.Error);
                }
            }
            return e;
        }

        /// <summary>
        /// Таск запроса на проверку токена
        /// </summary>
        /// <param name="token">Токен</param>
        /// <returns></returns>
        public async static Task<AuthorizationManager.CheckTokenCompletedEventArgs> CheckTokenTaskAsync(CancellationToken token)
        {
            AuthorizationManager.CheckTokenCompletedEventArgs checkTokenCompletedEventArg;
            // Reads the token restored from cache, not the AuthorizationToken property that
            // ResetPaypassTaskAsync uses. A null, expired or empty cached token skips the call
            // entirely.
            AuthorizationManager.AuthToken authToken = AuthorizationManager.RestoreAuthTokenFromCache();
            if (authToken != null && authToken.IsAuthorized)
            {
                checkTokenCompletedEventArg = await Core.DAL.AuthorizationManager.CheckTokenTaskAsync(token, authToken.Value);
                CheckTokenCompletedEventArgs checkTokenCompletedEventArg1 = checkTokenCompletedEventArg;
                AuthorizationManager.AuthToken reply = checkTokenCompletedEventArg1.Reply;
                if (reply != null)
                {
                    // The checked token takes the cached token's AuthId, so the id carries over to
                    // the refreshed token; a null reply is left as it is.
                    reply.AuthId = authToken.AuthId;
                }
                checkTokenCompletedEventArg = checkTokenCompletedEventArg1;
            }
            else
            {
                // The fallback token has a null Value and a zero-tick Expiration, so its
                // IsAuthorized is false; it is paired with a BL CallError of code 0.
                checkTokenCompletedEventArg = new AuthorizationManager.CheckTokenCompletedEventArgs(new AuthorizationManager.AuthToken(null, new DateTime(0L), null), new CallError(CallError.ErrorTypes.BL, 0, null, null, null, null));
            }
            return checkTokenCompletedEventArg;
        }
    }
}
