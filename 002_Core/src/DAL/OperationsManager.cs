/*
 * Turns the replies of account operation calls into business-layer result objects. Each public
 * static method asks the shared AccountOperationsSource for a reply and hands it to a private
 * handler on the single instance _me. Handlers parse the reply dictionary inside a thread-pool
 * task, reading required attributes through BaseParser.CheckAttribute and optional ones through
 * HasOptionalAttribute. Any exception raised while parsing is logged and turned into a Parse
 * CallError written back onto the reply, and that error then travels in the returned event args.
 * The current-bets and calculated-bets handlers share ParseCompletedOperations, and every paged
 * handler shares ParseExtractPaging.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Core.BL;
using Core.DL;
using BLOperationsManager = Core.BL.Managers.OperationsManager;

namespace Core.DAL
{
    /// <summary>
    /// Класс управления операциями пользователя
    /// </summary>
    public class OperationsManager
    {
        /// <summary>
        /// Источник данных для операций аккаунта
        /// </summary>
        AccountOperationsSource _source;

        #region Singleton Pattern

        /// <summary>
        /// Manager instance
        /// </summary>
        protected static OperationsManager _me = new OperationsManager();

        /// <summary>
        /// Конструктор синглтона
        /// </summary>
        protected OperationsManager()
        {
            // The source is created once, here, and every static call below reuses it through _me,
            // so all requests go through this one AccountOperationsSource.
            this._source = new AccountOperationsSource();
        }

        #endregion

        /// <summary>
        /// Формирует реквесты из ответов и передает их на обработку
        /// </summary>
        /// <param name="s">Call completion details</param>
        private async Task<BLOperationsManager.GetWithdrawalsCompletedEventArgs> HandleGetWithdrawalsCompletedEventArgs(ApiCallCompletedEventArgs s)
        {
            // These locals are captured by the lambda below, so values assigned on the worker
            // thread are visible here after the await. They keep their zero or null defaults when
            // the reply already carries an error or parsing fails.
            long requestedPageNumber = 0, amountPerPage = 0;
            Dictionary<long, Withdrawal> parsedWithdrawals = null;
            long lastWithdrawal = 0;

            // The parsing runs as a synchronous lambda on the thread pool, so awaiting the
            // returned task waits for the whole parse to finish before the result is built.
            await Task.Factory.StartNew(() =>
            {
                // A reply that already carries a transport or server error is not parsed at all,
                // so parsedWithdrawals stays null and the original error is passed on unchanged.
                if (s.Error == null)
                {
                    // Every exception thrown anywhere in the parsing, including the wrapped ones
                    // below, lands in the single catch at the end and turns the whole page into a
                    // parse error, so one bad item discards all items.
                    try
                    {
                        // Extract requested page and amount per page
                        this.ParseExtractPaging(s.Reply, out requestedPageNumber, out  amountPerPage);

                        // Initialize container of Withdrawals
                        parsedWithdrawals = new Dictionary<long, Withdrawal>();

                        #region ===Parsing===

                        // Processing of 'items' container stage
                        if (s.Reply.HasOptionalAttribute("items", typeof(List<object>)))
                        {
                            // The cast in the foreach below is explicit, so an item that is not a
                            // Dictionary<string, object> throws InvalidCastException and fails the
                            // whole parse.
                            var list = s.Reply["items"] as List<object>;

                            foreach (Dictionary<string, object> cont in list)
                            {
                                // Identifier
                                string context = "Id";
                                // context starts as the attribute name and switches to the
                                // identifier once it is known, so messages from later checks name
                                // the failing withdrawal.
                                BaseParser.CheckAttribute(cont, "Id", typeof(long), context);
                                long id = 0;
                                try
                                {
                                    // The value must be boxed as a long; any other boxed numeric
                                    // type makes the unboxing throw, which is reported with a
                                    // fixed message instead of the runtime one.
                                    id = (long)cont["Id"];
                                    context = string.Format("Id:'{0}'", id);
                                }
                                catch (Exception)
                                {
                                    throw new Exception("withdrawals parsing failed - incorrect identifier format");
                                }

                                // Account number
                                BaseParser.CheckAttribute(cont, "Account", typeof(string), context);
                                // The account is required, while the comment below is optional and
                                // stays null when absent.
                                string sAccount = Convert.ToString(cont["Account"]);

                                // Comment
                                string sComment = null;
                                if (cont.HasOptionalAttribute("Comment", typeof(string), context))
                                {
                                    sComment = Convert.ToString(cont["Comment"]);
                                }

                                // Amount
                                BaseParser.CheckAttribute(cont, "Amount", typeof(double), context);
                                double dAmount = Convert.ToDouble(cont["Amount"]);

                                // Currency
                                BaseParser.CheckAttribute(cont, "CurrencyIsoCode", typeof(string), context);
                                string sCurrency = Convert.ToString(cont["CurrencyIsoCode"]);

                                // Withdrawal status
                                BaseParser.CheckAttribute(cont, "State", typeof(long), context);
                                // The long is cast straight to the enum; a number with no matching
                                // named member is kept as is rather than rejected.
                                Withdrawal.WithdrawalStatus wStatus = (Withdrawal.WithdrawalStatus)((long)cont["State"]);

                                // Registration date
                                BaseParser.CheckAttribute(cont, "Date", typeof(string), context);

                                // Unlike the operation and bet dates elsewhere in this class, this
                                // date uses culture-dependent DateTime.Parse and never fails the
                                // item.
                                DateTime dtRegistrationDate;
                                try
                                {
                                    dtRegistrationDate = DateTime.Parse(Convert.ToString(cont["Date"]));
                                }
                                catch
                                {
                                    // An unparsable date becomes DateTime.MinValue, so the
                                    // withdrawal is still listed and consumers have to treat that
                                    // value as no date.
                                    dtRegistrationDate = default(DateTime);
                                }

                                // Creating a new Withdrawal
                                Withdrawal w = new Withdrawal(id, sAccount, dAmount, sCurrency, wStatus, dtRegistrationDate, sComment);
                                try
                                {
                                    // Dictionary.Add throws ArgumentException for a repeated Id;
                                    // the message is prefixed with the Id context so the log shows
                                    // which withdrawal was duplicated.
                                    parsedWithdrawals.Add(id, w);
                                }
                                catch (Exception ex)
                                {
                                    throw new Exception(string.Format(@"{0} - {1}", context, ex.Message));
                                }

                                // We process an optional IsCancelable marker
                                if (cont.HasOptionalAttribute("PaymentMethodId", typeof(long), context))
                                {
                                    // IsCancellable is assigned only when PaymentMethodId is
                                    // present. It becomes true only when that value equals 2 and
                                    // the status is Pending, for example PaymentMethodId 2 with a
                                    // Pending status gives true, and PaymentMethodId 2 with any
                                    // other status gives false; without the attribute the value
                                    // from the constructor is kept.
                                    w.IsCancellable = ((long)cont["PaymentMethodId"] == 2) && (wStatus == Withdrawal.WithdrawalStatus.Pending);
                                }
                            }
                        }

                        // Parse optional last processed Withdrawal
                        if (s.Reply.HasOptionalAttribute("itemId", typeof(long)))
                        {
                            // itemId is optional; when missing, lastWithdrawal stays 0.
                            lastWithdrawal = (long)s.Reply["itemId"];
                        }
                        #endregion
                    }
                    catch (Exception ex)
                    {
                        // The catch logs the message, replaces any error with a Parse error bound
                        // to the request URL, and drops everything parsed so far.
                        Logging.Error(ex.Message);
                        s.Error = new CallError(CallError.ErrorTypes.Parse, CallError.ErrorCodes.ParseFailed, s.Url, ex.Message);
                        // Setting the collection to null makes a failed parse distinguishable from
                        // a successful reply with no items, which yields an empty dictionary.
                        parsedWithdrawals = null;
                    }
                }
            });

            // s.Error is read after the await, so it includes a parse error set inside the task.
            var result = new BLOperationsManager.GetWithdrawalsCompletedEventArgs(parsedWithdrawals, lastWithdrawal, s.Error);
            // Paging values are copied onto the result only on success; on error they keep the
            // defaults of the event args.
            if (s.Error == null)
            {
                result.PagesCount = amountPerPage;
                result.TotalItemsCount = requestedPageNumber;
            }

            return result;
        }

        /// <summary>
        /// Формирует reply и передает дальше на обработку
        /// </summary>
        /// <param name="s">completion event args</param>
        private async Task<BLOperationsManager.GetOperationsCompletedEventArgs> HandleGetOperationsCompletedEventArgs(ApiCallCompletedEventArgs s)
        {
            // Same capture pattern as the withdrawals handler: the lambda writes these locals and
            // the code after the await reads them.
            long requestedPageNumber = 0, amountPerPage = 0;
            Dictionary<long, Operation> parsedOperations = null;
            long lastOperation = 0;

            await Task.Factory.StartNew(() =>
            {
                if (s.Error == null)
                {
                    // Dates here must match the fixed day-first pattern in the invariant culture
                    // exactly; any other layout fails the parse.
                    var ic = System.Globalization.CultureInfo.InvariantCulture;
                    string sFormat = "dd.MM.yyyy HH:mm:ss";

                    try
                    {
                        // Extract requested page and amount per page
                        this.ParseExtractPaging(s.Reply, out requestedPageNumber, out  amountPerPage);

                        // parse of operations
                        parsedOperations = new Dictionary<long, Operation>();

                        #region =User operations parse=

                        // operations list
                        const string param_name = "items";

                        // Without an items list the reply is still a success with an empty
                        // dictionary of operations.
                        if (s.Reply.HasOptionalAttribute(param_name, typeof(List<object>)))
                        {
                            var opers = s.Reply[param_name] as List<object>;

                            foreach (var o in opers)
                            {
                                // operationId
                                const string nparam_name = "Id";
                                // Until the Id is read, errors for Id, OperationType and Comment
                                // are reported under the plain context "Id"; only from Amount on
                                // does the context carry the operation number.
                                string context = nparam_name;
                                // Items here are taken as object and cast with as on each access,
                                // so an item that is not a dictionary makes the indexers throw and
                                // fails the whole page.
                                BaseParser.CheckAttribute(o, nparam_name, typeof(long), context);

                                long operationId = (long)(o as Dictionary<string, object>)[nparam_name];

                                // operationType
                                const string oparam_name = "OperationType";
                                BaseParser.CheckAttribute(o, oparam_name, typeof(long), context);

                                Operation.OperationTypeEnum operationType;
                                try
                                {
                                    // The number is unboxed as a long, then cast to the enum; a
                                    // value that is not a long makes the cast throw, and the type
                                    // falls back to Unknown.
                                    operationType = (Operation.OperationTypeEnum) (long) (o as Dictionary<string, object>)[oparam_name];
                                }
                                catch (Exception)
                                {
                                    // An unreadable type does not fail the item; the operation is
                                    // kept with the Unknown type.
                                    operationType = Operation.OperationTypeEnum.Unknown;
                                }

                                // comment
                                string comment;
                                const string pparam_name = "Comment";
                                // Comment is required for operations, unlike the optional comment
                                // on withdrawals.
                                BaseParser.CheckAttribute(o, pparam_name, typeof (string), context);
                                comment = Convert.ToString((o as Dictionary<string, object>)[pparam_name]);

                                context = string.Format(@"Id:[{0}]", operationId);

                                // amount
                                const string aparam_name = "Amount";
                                BaseParser.CheckAttribute(o, aparam_name, typeof(double), context);

                                // Amount is validated as a double but stored as a decimal through
                                // Convert.ToDecimal.
                                decimal amount = Convert.ToDecimal((o as Dictionary<string, object>)[aparam_name]);

                                // Currency
                                const string cparam_name = "CurrencyIsoCode";
                                BaseParser.CheckAttribute(o, cparam_name, typeof(string), context);

                                string currency = Convert.ToString((o as Dictionary<string, object>)[cparam_name]);

                                // Balance
                                const string bparam_name = "Balance";
                                BaseParser.CheckAttribute(o, bparam_name, typeof(long), context);

                                // Balance is required to be a boxed long, so a fractional balance
                                // fails the check and the whole page.
                                long balance = (long)(o as Dictionary<string, object>)[bparam_name];

                                // Date
                                const string dparam_name = "Date";

                                BaseParser.CheckAttribute(o, dparam_name, typeof(string), context);

                                DateTime date;
                                try
                                {
                                    // A date that does not match the pattern is rethrown with the
                                    // operation context and the original message, which the outer
                                    // catch then turns into a parse error.
                                    date = DateTime.ParseExact(Convert.ToString((o as Dictionary<string, object>)[dparam_name]), sFormat, ic);
                                }
                                catch (Exception ex)
                                {
                                    throw new Exception(string.Format(@"{0} 'Date'- {1}", context, ex.Message));
                                }

                                Operation op = new Operation(operationId, operationType, amount, comment, currency, balance, date);

                                try
                                {
                                    // A repeated operation Id throws here, with the Id context
                                    // added to the message.
                                    parsedOperations.Add(operationId, op);
                                }
                                catch (Exception ex)
                                {
                                    throw new Exception(string.Format(@"{0} - {1}", context, ex.Message));
                                }
                            }
                        }

                        // Parse optional last processed operation
                        if (s.Reply.HasOptionalAttribute("itemId", typeof(long)))
                        {
                            // itemId is optional; when missing, lastOperation stays 0.
                            lastOperation = (long)s.Reply["itemId"];
                        }
                        #endregion
                    }
                    catch (Exception ex)
                    {
                        // Any failure discards the whole page and records a Parse error bound to
                        // the request URL.
                        Logging.Error(ex.Message);
                        s.Error = new CallError(CallError.ErrorTypes.Parse, CallError.ErrorCodes.ParseFailed, s.Url, ex.Message);
                        parsedOperations = null;
                    }
                }
            });

            // The result is built after the await so that a parse error set inside the task is
            // reported.
            var result = new BLOperationsManager.GetOperationsCompletedEventArgs(parsedOperations, lastOperation, s.Error);
            if (s.Error == null)
            {
                result.PagesCount = amountPerPage;
                result.TotalItemsCount = requestedPageNumber;
            }

            return result;
        }

        /// <summary>
        /// Parses date of completion operations
        /// </summary>
        /// <param name="dict"></param>
        /// <returns></returns>
        private async Task<Dictionary<long, CommonBet>> ParseCompletedOperations(Dictionary<string, object> dict)
        {
            // result is captured by the lambda and reassigned at its end, so the method returns
            // the reordered dictionary built inside the task, not this empty instance.
            var result = new Dictionary<long, CommonBet>();

            await Task.Factory.StartNew(() =>
            {
                var ic = System.Globalization.CultureInfo.InvariantCulture;
                // Both the bet creation date and each event start date use this exact day-first
                // pattern in the invariant culture.
                string sFormat = "dd.MM.yyyy HH:mm:ss";

                // The keys of the incoming dictionary are ignored; every value must describe one
                // bet, and the bets are keyed by their own BetId instead.
                foreach (var date in dict.Values)
                {
                    string context = "CompletedStates";

                    const string bid_param_name = "BetId";
                    BaseParser.CheckAttribute(date, bid_param_name, typeof(long), context);

                    long betId = (long)(date as Dictionary<string, object>)[bid_param_name];

                    // From here on, errors for this bet name its BetId.
                    context = string.Format(@"BetId='{0}' date", betId);

                    CommonBet bet = new CommonBet(betId);
                    try
                    {
                        // The bet is added before its fields are filled, so a repeated BetId fails
                        // at once, with the context added to the exception message.
                        result.Add(bet.Id, bet);
                    }
                    catch (Exception ex)
                    {
                        throw new Exception(string.Format(@"{0} - {1}", context, ex.Message));
                    }

                    #region betName

                    if ((date as Dictionary<string, object>).HasOptionalAttribute("Name", typeof(string), context))
                    {
                        bet.Name = Convert.ToString((date as Dictionary<string, object>)["Name"]);
                    }
                    #endregion

                    #region IsVipCanceled

                    if ((date as Dictionary<string, object>).HasOptionalAttribute("PaymentMethodId", typeof(long), context))
                    {
                        // IsVipCanceled is set only when PaymentMethodId is present and is true
                        // only when it equals 3.
                        bet.IsVipCanceled = (long)(date as Dictionary<string, object>)["PaymentMethodId"] == (long)3;
                    }
                    #endregion

                    #region status
                    BaseParser.CheckAttribute(date, "State", typeof(long), context);
                    // The value is unboxed as a long and narrowed to int before the enum cast; a
                    // number with no named member is kept as is.
                    bet.Status = (CommonBet.BetStatus)(int)(long)(date as Dictionary<string, object>)["State"];
                    #endregion

                    #region orderNumber
                    BaseParser.CheckAttribute(date, "Order", typeof(long), context);
                    bet.Order = (long)(date as Dictionary<string, object>)["Order"];
                    #endregion

                    #region Amount

                    BaseParser.CheckAttribute(date, "Amount", typeof(double), context);
                    // Amount, Coef and MaxWinAmount are required doubles, while BonusAmount,
                    // BonusPercent and MaxWinAmountBonus are optional and leave their properties
                    // unchanged when absent.
                    bet.Sum = Convert.ToDouble((date as Dictionary<string, object>)["Amount"]);
                    #endregion

                    #region bonusSum

                    if ((date as Dictionary<string, object>).HasOptionalAttribute("BonusAmount", typeof(double), context))
                    {
                        bet.Bonus = Convert.ToDouble((date as Dictionary<string, object>)["BonusAmount"]);
                    }
                    #endregion

                    #region comment

                    if ((date as Dictionary<string, object>).HasOptionalAttribute("Comment", typeof(string), context))
                    {
                        bet.Comment = Convert.ToString((date as Dictionary<string, object>)["Comment"]);
                    }
                    #endregion

                    #region BonusPercent

                    if ((date as Dictionary<string, object>).HasOptionalAttribute("BonusPercent", typeof(double), context))
                    {
                        bet.BonusPercent = Convert.ToDouble((date as Dictionary<string, object>)["BonusPercent"]);
                        // A bonus percent of 0 is stored as null, so 0 and a missing percent look
                        // the same to consumers; any other value, such as 5.5, is kept.
                        if (bet.BonusPercent == (double?)0)
                        {
                            bet.BonusPercent = null;
                        }
                    }
                    #endregion

                    #region coefficient

                    BaseParser.CheckAttribute(date, "Coef", typeof(double), context);
                    bet.Coefficient = Convert.ToDouble((date as Dictionary<string, object>)["Coef"]);
                    #endregion

                    #region nbr

                    BaseParser.CheckAttribute(date, "Number", typeof(long), context);
                    bet.Number = (long)(date as Dictionary<string, object>)["Number"];
                    #endregion

                    #region dateCreated

                    BaseParser.CheckAttribute(date, "DateCreated", typeof(string), context);
                    try
                    {
                        // A creation date that does not match the pattern fails the whole bet
                        // list, with the BetId in the message.
                        bet.Date = DateTime.ParseExact(Convert.ToString((date as Dictionary<string, object>)["DateCreated"]), sFormat, ic);
                    }
                    catch (Exception ex)
                    {
                        throw new Exception(String.Format(@"{0} time failed! ({1})", context, ex.Message));
                    }
                    #endregion

                    #region betType

                    // PaymentMethodId was read above only when present; here it is required and
                    // becomes the bet type through a long to int to enum cast.
                    BaseParser.CheckAttribute(date, "PaymentMethodId", typeof(long), context);
                    try
                    {
                        bet.BetType = (CommonBet.BetTypes)(int)(long)(date as Dictionary<string, object>)["PaymentMethodId"];
                    }
                    catch (Exception ex)
                    {
                        throw new Exception(String.Format(@"{0} type failed! ({1})", context, ex.Message));
                    }
                    #endregion

                    #region possibleWin

                    BaseParser.CheckAttribute(date, "MaxWinAmount", typeof(double), context);

                    bet.PotentialWin = Convert.ToDouble((date as Dictionary<string, object>)["MaxWinAmount"]);

                    #endregion

                    #region PossibleTotalWin

                    if ((date as Dictionary<string, object>).HasOptionalAttribute("MaxWinAmountBonus", typeof(double), context))
                    {
                        bet.BonusWin = Convert.ToDouble((date as Dictionary<string, object>)["MaxWinAmountBonus"]);
                    }
                    #endregion

                    #region IsLive

                    BaseParser.CheckAttribute(date, "BetEvents", typeof(string), context);

                    // IsLive is true for any BetEvents text other than the exact string "None",
                    // including an empty string.
                    bet.IsLive = Convert.ToString((date as Dictionary<string, object>)["BetEvents"]) != "None";
                    #endregion

                    #region ==Events==

                    BaseParser.CheckAttribute(date, "Bets", typeof(Dictionary<string, object>), context);

                    // The keys of the Bets dictionary are ignored; each value must be a dictionary
                    // describing one event, and its BetItemId becomes the event Id.
                    foreach (var ev in ((date as Dictionary<string, object>)["Bets"] as Dictionary<string, object>))
                    {
                        const string eid_param_name = "BetItemId";
                        string eventContext = string.Concat(context, @" BetItemId");

                        BaseParser.CheckAttribute(ev.Value, eid_param_name, typeof(long), eventContext);
                        CommonBet.EventItem e = new CommonBet.EventItem((long)(ev.Value as Dictionary<string, object>)[eid_param_name]);
                        // The event context is rebuilt with the event Id, so later messages for
                        // this event carry both the bet and the event.
                        eventContext = string.Concat(context, string.Format(@"EID='{0}' ", e.Id));

                        #region Symbol

                        BaseParser.CheckAttribute(ev.Value, "Symbol", typeof(string), eventContext);
                        e.Symbol = Convert.ToString((ev.Value as Dictionary<string, object>)["Symbol"]);

                        #endregion

                        #region Coefficient

                        BaseParser.CheckAttribute(ev.Value, "Coef", typeof(double), eventContext);

                        e.Coefficient = Convert.ToDouble((ev.Value as Dictionary<string, object>)["Coef"]);
                        #endregion

                        #region status

                        BaseParser.CheckAttribute(ev.Value, "State", typeof(long), eventContext);

                        try
                        {
                            // A State that is not a boxed long fails the unboxing and is reported
                            // with a fixed message instead of the runtime one.
                            e.Status = (CommonBet.BetStatus)(int)(long)(ev.Value as Dictionary<string, object>)["State"];
                        }
                        catch (Exception)
                        {
                            throw new Exception(@"Unknown 'State' of sport bet event.");
                        }
                        #endregion

                        #region MarketName

                        BaseParser.CheckAttribute(ev.Value, "LineSportName", typeof(string), eventContext);
                        e.ChampionshipName = Convert.ToString((ev.Value as Dictionary<string, object>)["LineSportName"]);

                        #endregion

                        #region eventName
                        BaseParser.CheckAttribute(ev.Value, "Description", typeof(string), eventContext);
                        e.Name = Convert.ToString((ev.Value as Dictionary<string, object>)["Description"]);

                        #endregion

                        #region date

                        BaseParser.CheckAttribute(ev.Value, "StartDate", typeof(string), eventContext);
                        try
                        {
                            e.Date = DateTime.ParseExact(Convert.ToString((ev.Value as Dictionary<string, object>)["StartDate"]), sFormat, ic);
                        }
                        catch (Exception)
                        {
                            // The message names BetItemId although it is the StartDate text that
                            // failed to parse.
                            throw new Exception(@"Incorrectly formed value of BetItemId (OperationsManager.ParseCompletedOperations)");
                        }
                        #endregion

                        #region result

                        // Score and FinalScore are looked up with ContainsKey, without a type
                        // check, and any value is turned into text through Convert.ToString.
                        if ((ev.Value as Dictionary<string, object>).ContainsKey("Score"))
                        {
                            e.Result = Convert.ToString((ev.Value as Dictionary<string, object>)["Score"]);
                        }
                        #endregion

                        #region intermediateResult

                        if ((ev.Value as Dictionary<string, object>).ContainsKey("FinalScore"))
                        {
                            e.IntermediateResult = Convert.ToString((ev.Value as Dictionary<string, object>)["FinalScore"]);
                        }
                        #endregion

                        BaseParser.CheckAttribute(ev.Value, "Order", typeof(long), eventContext);
                        // Order is required for each event because the events are sorted by it
                        // below.
                        e.Order = (long)(ev.Value as Dictionary<string, object>)["Order"];

                        bet.Events.Add(e);
                    }
                    #endregion

                    // Events are ordered by Order, then by start date, then by name, so events
                    // with the same Order and date come out alphabetically.
                    bet.Events = bet.Events.OrderBy(x => x.Order).ThenBy(x => x.Date).ThenBy(x => x.Name).ToList();
                }

                // The bets are rebuilt into a new dictionary, inserted newest creation date first
                // and still keyed by Id; a repeated Id cannot occur here because Add above already
                // rejected it.
                result = result.Values.OrderByDescending(x => x.Date).ToDictionary(x => x.Id);
            });

            return result;
        }

        /// <summary>
        /// Extracts page number and amount per page values
        /// </summary>
        /// <param name="dict"></param>
        /// <param name="nPageNumber"></param>
        /// <param name="nPerPage"></param>
        private void ParseExtractPaging(Dictionary<string, object> dict, out long nPageNumber, out long nPerPage)
        {
            // Both values default to 0 and stay 0 when the attribute is missing or not a long.
            nPageNumber = 0;
            nPerPage = 0;

            // requested page number
            if (dict.HasOptionalAttribute("requestedPageNumber", typeof(long)))
            {
                nPageNumber = (long)dict["requestedPageNumber"];
            }

            // amountPerPage
            if (dict.HasOptionalAttribute("amountPerPage", typeof(long)))
            {
                nPerPage = (long)dict["amountPerPage"];
            }
        }

        /// <summary>
        /// Формирует reply и передает дальше на обработку
        /// </summary>
        /// <param name="s">completion event args</param>
        private async Task<BLOperationsManager.GetCurrentBetsCompletedEventArgs> HandleGetCurrentBetsCompletedEventArgs(ApiCallCompletedEventArgs s)
        {
            // Same capture pattern as the other handlers: the lambda fills these locals and the
            // code after the await reads them.
            long requestedPageNumber = 0, amountPerPage = 0;

            // Initialize collection of CurrentBets
            var currentBets = new Dictionary<long, CommonBet>();
            var commonBets = new Dictionary<long, CommonBet>();
            long lastBet = 0;

            // StartNew with an async lambda returns a Task<Task>; the first await only yields the
            // inner task, and awaiting parsing below waits for the parse itself to finish.
            var parsing = await Task.Factory.StartNew(async () =>
            {
                // When the reply already carries an error, nothing is parsed and both dictionaries
                // stay empty rather than null.
                if (s.Error == null)
                {
                    try
                    {
                        #region ===UserEvents===

                        // VIP bets
                        if (s.Reply.HasOptionalAttribute("VipBets", typeof(Dictionary<string, object>)))
                        {
                            // VIP bets come first, and every one of them is flagged IsVip after
                            // parsing.
                            currentBets = await this.ParseCompletedOperations(s.Reply["VipBets"] as Dictionary<string, object>);

                            foreach (var bet in currentBets)
                            {
                                bet.Value.IsVip = true;
                            }
                        }

                        // Ordinary bets
                        if (s.Reply.HasOptionalAttribute("CommonBets", typeof(Dictionary<string, object>)))
                        {
                            // Ordinary bets are parsed into their own dictionary and then appended
                            // after the VIP bets.
                            commonBets = await this.ParseCompletedOperations(s.Reply["CommonBets"] as Dictionary<string, object>);

                            var allBets = currentBets.Values.ToList();
                            allBets = allBets.Concat(commonBets.Values.ToList()).ToList();

                            // The merged dictionary is re-keyed by the position IndexOf finds for
                            // each bet, not by BetId; for example 2 VIP bets and 3 ordinary ones
                            // give keys 0 to 4, with the VIP bets at 0 and 1. Without CommonBets
                            // in the reply, the VIP dictionary keeps its BetId keys.
                            currentBets = allBets.ToDictionary(x => (long)allBets.IndexOf(x), x => x);
                        }
                        #endregion

                        // Extract requested page and amount per page
                        this.ParseExtractPaging(s.Reply, out requestedPageNumber, out  amountPerPage);

                        if (s.Reply.HasOptionalAttribute("itemId", typeof(long)))
                        {
                            lastBet = (long)s.Reply["itemId"];
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure logs the message and records a Parse error bound to the
                        // request URL.
                        Logging.Error(ex.Message);
                        s.Error = new CallError(CallError.ErrorTypes.Parse, CallError.ErrorCodes.ParseFailed, s.Url, ex.Message);
                        commonBets = null;
                    }
                }
            });
            // This await is what waits for the async parsing lambda; without it the result could
            // be built while parsing is still running.
            await parsing;

            // The result carries currentBets, which holds the merged list when CommonBets was
            // present and the VIP bets alone otherwise.
            var result = new BLOperationsManager.GetCurrentBetsCompletedEventArgs(currentBets, lastBet, s.Error);
            if (s.Error == null)
            {
                result.PagesCount = amountPerPage;
                result.TotalItemsCount = requestedPageNumber;
            }

            return result;
        }

        /// <summary>
        /// Формирует reply и передает дальше на обработку
        /// </summary>
        /// <param name="s">completion event args</param>
        private async Task<BLOperationsManager.GetCalcualtedBetsCompletedEventArgs> HandleGetCalcualtedBetsCompletedEventArgs(ApiCallCompletedEventArgs s)
        {
            long requestedPageNumber = 0, amountPerPage = 0;
            long lastBet = 0;

            // Format
            string sFormat = "dd.MM.yyyy HH:mm:ss";
            // The pattern and culture are used only for the BetTime values in DateTimePaging; the
            // bet dates are parsed inside ParseCompletedOperations.
            var ic = System.Globalization.CultureInfo.InvariantCulture;

            // DateTimePaging
            var dateTimePaging = new Dictionary<DateTime, long>();

            // Initialize collection of CalcualtedBets
            var calcualtedBets = new Dictionary<long, CommonBet>();

            // As with current bets, the async lambda yields a nested task, and awaiting parsing
            // below waits for the parse to finish.
            var parsing = await Task.Factory.StartNew(async () =>
            {
                if (s.Error == null)
                {
                    try
                    {
                        // Extract requested page and amount per page
                        this.ParseExtractPaging(s.Reply, out requestedPageNumber, out  amountPerPage);

                        if (s.Reply.HasOptionalAttribute("CommonBets", typeof(Dictionary<string, object>)))
                        {
                            // Only CommonBets is read here; no VipBets are handled for calculated
                            // bets.
                            calcualtedBets = await this.ParseCompletedOperations(s.Reply["CommonBets"] as Dictionary<string, object>);
                        }

                        #region DateTimePaging

                        const string param_name = "DateTimePaging";
                        if (s.Reply.HasOptionalAttribute(param_name, typeof(List<object>)))
                        {
                            string context = param_name;

                            try
                            {
                                // Each entry maps a bet time to a bet id; BetId must be a string
                                // and is parsed with long.Parse, so text such as "12a" throws
                                // FormatException.
                                var dates = s.Reply[param_name] as List<object>;

                                foreach (Dictionary<string, object> date in dates)
                                {
                                    const string bt_param_name = "BetTime";
                                    BaseParser.CheckAttribute(date, bt_param_name, typeof(string), context);

                                    const string id_param_name = "BetId";
                                    BaseParser.CheckAttribute(date, id_param_name, typeof(string), context);

                                    var iBetId = long.Parse(date[id_param_name].ToString());

                                    // The parsed time is the key, so two entries with the same
                                    // BetTime make Add throw and fail the whole reply.
                                    dateTimePaging.Add(DateTime.ParseExact(Convert.ToString(date[bt_param_name]), sFormat, ic), iBetId);
                                }
                            }
                            catch (Exception ex)
                            {
                                // Errors inside DateTimePaging are wrapped with its name and then
                                // caught by the outer catch, which turns them into a parse error.
                                throw new Exception(string.Format(@"{0} parsing failed - {1}", context, ex.Message));
                            }
                        }
                        #endregion

                        #region lastOperation

                        if (s.Reply.HasOptionalAttribute("itemId", typeof(long)))
                        {
                            // itemId is optional; when missing, lastBet stays 0.
                            lastBet = (long)s.Reply["itemId"];
                        }
                        #endregion
                    }
                    catch (Exception ex)
                    {
                        // A failure nulls both the bets and the paging map, so neither partial
                        // collection reaches the result.
                        Logging.Error(ex.Message);
                        s.Error = new CallError(CallError.ErrorTypes.Parse, CallError.ErrorCodes.ParseFailed, s.Url, ex.Message);
                        calcualtedBets = null;
                        dateTimePaging = null;
                    }
                }
            });
            await parsing;

            // The result is built after the awaited parse, so it sees any parse error set on s.
            var result = new BLOperationsManager.GetCalcualtedBetsCompletedEventArgs(calcualtedBets, dateTimePaging, lastBet, s.Error);
            if (s.Error == null)
            {
                result.PagesCount = amountPerPage;
                result.TotalItemsCount = requestedPageNumber;
            }

            return result;
        }

        /// <summary>
        /// Формирует reply и передает дальше на обработку
        /// </summary>
        /// <param name="s">completion event args</param>
        private BLOperationsManager.CancelWithdrawRequestCompletedEventArgs HandleCancelWithdrawRequestCompletedEventArgs(ApiCallCompletedEventArgs s)
        {
            // The reply carries nothing to parse here; success is true exactly when the call
            // returned no error, and the error is passed along unchanged.
            return new BLOperationsManager.CancelWithdrawRequestCompletedEventArgs((s.Error == null) ? new bool?(true) : new bool?(false), s.Error);
        }

        #region Static methods

        /// <summary>
        /// Возвращает список заявок пользователя на вывод средств
        /// </summary>
        /// <param name="token">Токен отмены</param>
        /// <param name="iPage">Запрошенная страница</param>
        /// <param name="iPerPage">Количество записей для отображения</param>
        /// <param name="md">Время обработки запрошенных данных</param>
        /// <param name="sLangIso3">Язык</param>
        /// <param name="sAccessToken">Токен доступа</param>
        /// <returns></returns>
        public static async Task<BLOperationsManager.GetWithdrawalsCompletedEventArgs> GetWithdrawals(CancellationToken token, long iPage, long iPerPage, long md, string sLangIso3, string sAccessToken)
        {
            // The reply is fetched first and then parsed on the single shared instance;
            // cancellation applies to the request only, not to the parsing that follows.
            var reply = await _me._source.GetWithdrawals(token, iPage, iPerPage, md, sLangIso3, sAccessToken);
            return await _me.HandleGetWithdrawalsCompletedEventArgs(reply);
        }

        /// <summary>
        /// Возвращает список операций пользователя
        /// </summary>
        /// <param name="token">Токен отмены</param>
        /// <param name="iPage">Запрошенная страница</param>
        /// <param name="iPerPage">Количество записей для отображения</param>
        /// <param name="md">Время обработки запрошенных данных</param>
        /// <param name="sLangIso3">Язык</param>
        /// <param name="sAccessToken">Токен доступа</param>
        /// <returns></returns>
        public static async Task<BLOperationsManager.GetOperationsCompletedEventArgs> GetOperations(CancellationToken token, long iPage, long iPerPage, long md, string sLangIso3, string sAccessToken)
        {
            // Same flow as GetWithdrawals: fetch through the shared source, then parse with the
            // operations handler.
            var reply = await _me._source.GetOperations(token, iPage, iPerPage, md, sLangIso3, sAccessToken);
            return await _me.HandleGetOperationsCompletedEventArgs(reply);
        }

        /// <summary>
        /// группа событий, котрые проводит пользователь
        /// </summary>
        /// <param name="token">Токен отмены</param>
        /// <param name="iPage">Запрошенная страница</param>
        /// <param name="iPerPage">Количество записей для отображения</param>
        /// <param name="md">Время обработки запрошенных данных</param>
        /// <param name="sLangIso3">Язык</param>
        /// <param name="sAccessToken">Токен доступа</param>
        /// <returns></returns>
        public static async Task<BLOperationsManager.GetCurrentBetsCompletedEventArgs> GetCurrentBets(CancellationToken token, long iPage, long iPerPage, long md, string sLangIso3, string sAccessToken)
        {
            // The reply can hold both VipBets and CommonBets; the handler merges them into one
            // dictionary.
            var reply = await _me._source.GetCurrentBets(token, iPage, iPerPage, md, sLangIso3, sAccessToken);
            return await _me.HandleGetCurrentBetsCompletedEventArgs(reply);
        }

        /// <summary>
        /// группа событий, завершенных со всеми расчетами
        /// </summary>
        /// <param name="token">Токен отмены</param>
        /// <param name="iPage">Запрошенная страница</param>
        /// <param name="iPerPage">Количество записей для отображения</param>
        /// <param name="date">Дата обработки запрошенных данных</param>
        /// <param name="TimeStamp">Время обработки запрошенных данных</param>
        /// <param name="sLangIso3">Язык</param>
        /// <param name="sAccessToken">Токен доступа</param>
        /// <returns></returns>
        public static async Task<BLOperationsManager.GetCalcualtedBetsCompletedEventArgs> GetCalcualtedBets(CancellationToken token, long iPage, long iPerPage, DateTime? date, long TimeStamp, string sLangIso3, string sAccessToken)
        {
            // Unlike the other calls, this one passes a nullable date and a timestamp instead of
            // md to the source.
            var reply = await _me._source.GetCalculatedBets(token, iPage, iPerPage, date, TimeStamp, sLangIso3, sAccessToken);
            return await _me.HandleGetCalcualtedBetsCompletedEventArgs(reply);
        }

        /// <summary>
        /// Метод отменяет запрос на вывод средств
        /// </summary>
        /// <param name="token"></param>
        /// <param name="id"></param>
        /// <param name="sLangIso3"></param>
        /// <param name="sAccessToken"></param>
        public static async Task<BLOperationsManager.CancelWithdrawRequestCompletedEventArgs> CancelWithdrawRequest(CancellationToken token, long id, string sLangIso3, string sAccessToken)
        {
            // The returned event args report success only through the absence of an error on the
            // reply; no reply content is read.
            var reply = await _me._source.CancelWithdrawRequest(token, id, sLangIso3, sAccessToken);
            return _me.HandleCancelWithdrawRequestCompletedEventArgs(reply);
        }

        #endregion
    }
}
