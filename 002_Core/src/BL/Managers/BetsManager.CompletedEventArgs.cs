/*
 * Part of a static partial class that holds two things: a method that compares an old and a new
 * snapshot of nested bet groups and marks each coefficient in the new snapshot that went up or
 * down, and a set of result classes that carry replies of API calls for toto lists, toto bets,
 * toto win bets, toto checkout, web socket messages, sports and extras. Every result class passes
 * its CallError to BaseApiCallCompletedEventArgs and keeps its reply in public fields or plain
 * get/set properties. DetermineChanges is the only code here with logic; the rest are data holders
 * whose unset members keep their type's default value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

using Core.DL;
using Core.BL;


namespace Core.BL.Managers
{
    public static partial class BetsManager {
        /// <summary>
        /// Walks newValues down four levels (container by long key, row, group and coefficient by
        /// string key) and at each level goes deeper only where oldValues has the same key. Only
        /// the objects in newValues are changed; entries found only in oldValues are ignored. A
        /// coefficient whose value is equal in both snapshots keeps whatever IsChanged and
        /// HighlightTimestamp it already had, because neither branch touches it.
        /// </summary>
        public static void DetermineChanges(Dictionary<long, SportEvent.GroupsContainer> oldValues, Dictionary<long, SportEvent.GroupsContainer> newValues)
        {
            foreach (KeyValuePair<long, SportEvent.GroupsContainer> groupContainerPair in newValues)
            {
                // A container, row or group that exists only in the new snapshot is skipped as a
                // whole, so its coefficients get no mark at all, unlike a single new coefficient
                // inside a known group, which is marked Up below.
                if (oldValues.ContainsKey(groupContainerPair.Key))
                {
                    SportEvent.GroupsContainer oldGroupContainer = oldValues[groupContainerPair.Key];

                    foreach (KeyValuePair<string, SportEvent.GroupsRow> groupRowPair in groupContainerPair.Value.Rows)
                        if (oldGroupContainer.Rows.ContainsKey(groupRowPair.Key))
                        {
                            SportEvent.GroupsRow oldGroupRow = oldGroupContainer.Rows[groupRowPair.Key];

                            foreach (KeyValuePair<string, BetsGroup> groupPair in groupRowPair.Value.Groups)
                                if (oldGroupRow.Groups.ContainsKey(groupPair.Key))
                                {
                                    BetsGroup oldGroup = oldGroupRow.Groups[groupPair.Key];

                                    foreach (KeyValuePair<string, BetCoefficient> coefPair in groupPair.Value.Coefficients)
                                    {
                                        if (oldGroup.Coefficients.ContainsKey(coefPair.Key))
                                        {
                                            BetCoefficient oldCoef = oldGroup.Coefficients[coefPair.Key];
                                            // A falling value is Down: old 1.85 and new 1.70 gives
                                            // Down, while old 1.70 and new 1.85 gives Up in the
                                            // next branch.
                                            if (oldCoef.Value > coefPair.Value.Value)
                                            {
                                                coefPair.Value.IsChanged = BetCoefficient.ChangeDirection.Down;
                                                // DateTime.Now is local time, read separately for
                                                // each marked coefficient, so coefficients marked in
                                                // one call can carry slightly different timestamps.
                                                coefPair.Value.HighlightTimestamp = DateTime.Now;
                                            }
                                            else if (oldCoef.Value < coefPair.Value.Value)
                                            {
                                                coefPair.Value.IsChanged = BetCoefficient.ChangeDirection.Up;
                                                coefPair.Value.HighlightTimestamp = DateTime.Now;
                                            }
                                        }
                                        else
                                        {
                                            // A coefficient key that the old group lacks counts as
                                            // a rise, so newly appearing coefficients are marked
                                            // the same way as ones whose value went up.
                                            coefPair.Value.IsChanged = BetCoefficient.ChangeDirection.Up;
                                            coefPair.Value.HighlightTimestamp = DateTime.Now;
                                        }
                                    }
                                }
                        }
                }
            }
        }

        #region GetTotoList

        /// <summary>
        /// Result of a toto list call; Reply maps a long key to each TotoItem.
        /// </summary>
        public class GetTotoListCompletedEventArgs : BaseApiCallCompletedEventArgs
        {
            public Dictionary<long, TotoItem> Reply;
            /// <summary>
            /// Only the second constructor sets MinBet; after the first one it stays 0.
            /// </summary>
            public double MinBet;
            public long TotalItemsCount;

            /// <summary>
            /// Leaves MinBet at its default of 0.
            /// </summary>
            public GetTotoListCompletedEventArgs(Dictionary<long, TotoItem> Reply, long TotalItemsCount, CallError error)
                : base(error)
            {
                this.Reply = Reply;
                this.TotalItemsCount = TotalItemsCount;
            }

            /// <summary>
            /// TotalItemsCount comes in here as an int and is widened to the long field, so the two
            /// constructors differ in both MinBet and the type of the count.
            /// </summary>
            public GetTotoListCompletedEventArgs(Dictionary<long, TotoItem> Reply, double MinBet, int TotalItemsCount, CallError error)
                : base(error)
            {
                this.MinBet = MinBet;
                this.Reply = Reply;
                this.TotalItemsCount = TotalItemsCount;
            }
        }

        #endregion


        #region GetTotoBets

        /// <summary>
        /// Result of a toto bets call: the bets in BetsList with page and bet counts, and nested
        /// types that describe one bet down to its single symbols.
        /// </summary>
        public class GetTotoBetsCompletedEventArgs : BaseApiCallCompletedEventArgs
        {
            #region properties

            long pagesCount;
            public long PagesCount
            {
                get { return pagesCount; }
                set { pagesCount = value; }
            }

            long betsCount;
            public long BetsCount
            {
                get { return betsCount; }
                set { betsCount = value; }
            }
            
            /// <summary>
            /// No constructor sets WinCount, so it is 0 until a caller assigns it.
            /// </summary>
            long winCount;
            public long WinCount
            {
                get { return winCount; }
                set { winCount = value; }
            }

            List<TotoBet> betsList;
            public List<TotoBet> BetsList
            {
                get { return betsList; }
                set { betsList = value; }
            }

            #endregion

            /// <summary>
            /// Sets BetsCount, PagesCount and BetsList through their properties; WinCount keeps its
            /// default.
            /// </summary>
            public GetTotoBetsCompletedEventArgs(long BetsCount, long PagesCount, List<TotoBet> BetsList, CallError error)
                : base(error)
            {
                this.BetsCount = BetsCount;
                this.PagesCount = PagesCount;
                this.BetsList = BetsList;
            }


            #region class BetItemElement

            /// <summary>
            /// One selection inside a bet: the symbol shown and a nullable flag, where null is a
            /// third state apart from true and false.
            /// </summary>
            public class BetItemElement
            {
                #region properties

                string symbol;
                public string Symbol
                {
                    get { return symbol; }
                    set { symbol = value; }
                }

                bool? isRight;
                public bool? IsRight
                {
                    get { return isRight; }
                    set { isRight = value; }
                }

                #endregion


                #region methods
                public BetItemElement(string Symbol, bool? IsRight)
                {
                    this.Symbol = Symbol;
                    this.IsRight = IsRight;
                }
                #endregion
            }

            #endregion


            #region class BetItemData

            /// <summary>
            /// An ordered list of elements whose symbols ToString joins into one string.
            /// </summary>
            public class BetItemData
            {
                #region properties

                List<BetItemElement> betData;

                public List<BetItemElement> BetData
                {
                    get { return betData; }
                    set { betData = value; }
                }

                #endregion


                #region methods
                public BetItemData(List<BetItemElement> BetData)
                {
                    this.BetData = BetData;
                }


                public override string ToString()
                {
                    // A null or empty list gives null, not an empty string, so callers that show
                    // this text must handle null.
                    if (BetData == null || BetData.Count < 1)
                        return null;
                    // Builds the text by repeated concatenation in list order; the order of
                    // BetData is the order of symbols in the result.
                    string value = "";
                    // Only the final element gets no separator, so with symbols "1", "X", "1" the
                    // result is "1" + Separator + "X" + Separator + "1".
                    int lastIndex = BetData.Count - 1;
                    for (int i = 0; i < BetData.Count; i++)
                        value += i == lastIndex ? BetData[i].Symbol : BetData[i].Symbol + Settings.Separator;
                    return value;
                }
                #endregion
            }

            #endregion


            #region class TotoBet

            /// <summary>
            /// A single toto bet: its list of BetItemData rows, a mark, currency id, date, toto id
            /// and sum, all set through properties.
            /// </summary>
            public class TotoBet
            {
                #region properties

                List<BetItemData> bet;

                public List<BetItemData> Bet
                {
                    get { return bet; }
                    set { bet = value; }
                }

                string mark;

                public string Mark
                {
                    get { return mark; }
                    set { mark = value; }
                }

                long idCurrency;

                public long IdCurrency
                {
                    get { return idCurrency; }
                    set { idCurrency = value; }
                }

                DateTime date;

                public DateTime Date
                {
                    get { return date; }
                    set { date = value; }
                }

                long idToto;

                public long IdToto
                {
                    get { return idToto; }
                    set { idToto = value; }
                }

                double sum;

                public double Sum
                {
                    get { return sum; }
                    set { sum = value; }
                }

                #endregion


                #region methods

                /// <summary>
                /// Leaves every member at its default: Bet and Mark null, the numbers 0 and Date at
                /// DateTime.MinValue, until the parser fills them.
                /// </summary>
                public TotoBet() { }

                #endregion
            }
            #endregion
        }
        #endregion


        #region GetTotoWinBets

        /// <summary>
        /// Result of a toto win bets call: a count and the list of TotoWinBet entries.
        /// </summary>
        public class GetTotoWinBetsCompletedEventArgs : BaseApiCallCompletedEventArgs
        {
            #region properties

            long itemsCount;
            public long ItemsCount
            {
                get { return itemsCount; }
                set { itemsCount = value; }
            }




            /// <summary>
            /// Starts as null and stays so unless the constructor or a caller sets it.
            /// </summary>
            List<TotoWinBet> winBetsList = null;

            public List<TotoWinBet> WinBetsList
            {
                get { return winBetsList; }
                set { winBetsList = value; }
            }
            #endregion
            #region methods
            /// <summary>
            /// The RowsCount parameter is stored in ItemsCount; the names differ but it is the same
            /// value.
            /// </summary>
            public GetTotoWinBetsCompletedEventArgs(long RowsCount, List<TotoWinBet> WinBetsList, CallError error)
                : base(error)
            {
                this.ItemsCount = RowsCount;
                this.WinBetsList = WinBetsList;
            }
            #endregion

            #region class TotoWinBet
            /// <summary>
            /// A plain data holder with one long and one double member for each of the suffixes 9
            /// to 14 and J, plus Mark, Sum, BetsCount and ToPay.
            /// </summary>
            public class TotoWinBet
            {
                #region properties
                string mark;
                public string Mark
                {
                    get { return mark; }
                    set { mark = value; }
                }

                double sum;
                public double Sum
                {
                    get { return sum; }
                    set { sum = value; }
                }

                long betsCount;
                public long BetsCount
                {
                    get { return betsCount; }
                    set { betsCount = value; }
                }

                long win9;
                public long Win9
                {
                    get { return win9; }
                    set { win9 = value; }
                }

                long win10;
                public long Win10
                {
                    get { return win10; }
                    set { win10 = value; }
                }

                long win11;
                public long Win11
                {
                    get { return win11; }
                    set { win11 = value; }
                }

                long win12;
                public long Win12
                {
                    get { return win12; }
                    set { win12 = value; }
                }

                long win13;
                public long Win13
                {
                    get { return win13; }
                    set { win13 = value; }
                }

                long win14;
                public long Win14
                {
                    get { return win14; }
                    set { win14 = value; }
                }

                long winJ;
                public long WinJ
                {
                    get { return winJ; }
                    set { winJ = value; }
                }

                double percent9;
                public double Percent9
                {
                    get { return percent9; }
                    set { percent9 = value; }
                }

                double percent10;
                public double Percent10
                {
                    get { return percent10; }
                    set { percent10 = value; }
                }

                double percent11;
                public double Percent11
                {
                    get { return percent11; }
                    set { percent11 = value; }
                }

                double percent12;
                public double Percent12
                {
                    get { return percent12; }
                    set { percent12 = value; }
                }

                double percent13;
                public double Percent13
                {
                    get { return percent13; }
                    set { percent13 = value; }
                }

                double percent14;
                public double Percent14
                {
                    get { return percent14; }
                    set { percent14 = value; }
                }

                double percentJ;
                public double PercentJ
                {
                    get { return percentJ; }
                    set { percentJ = value; }
                }

                double toPay;
                public double ToPay
                {
                    get { return toPay; }
                    set { toPay = value; }
                }

                #endregion

                #region methods
                /// <summary>
                /// Leaves Mark null and every numeric member at 0 until the caller sets them.
                /// </summary>
                public TotoWinBet()
                { }
                #endregion
            }
            #endregion
        }
        #endregion


        #region TotoCheckout

        /// <summary>
        /// Result of a toto checkout call: the status code of the checkout and a hash string, both
        /// taken as they are from the constructor.
        /// </summary>
        public class TotoCheckoutCompletedEventArgs : BaseApiCallCompletedEventArgs
        {
            #region properties
            Status status;
            public Status TotoStatus
            {
                get { return status; }
                set { status = value; }
            }

            string hash;
            public string Hash
            {
                get { return hash; }
                set { hash = value; }
            }
            #endregion
            #region methods
            /// <summary>
            /// The Status parameter is stored in the TotoStatus property; the field behind it is
            /// named status.
            /// </summary>
            public TotoCheckoutCompletedEventArgs(Status Status, string Hash, CallError error)
                : base(error)
            {
                this.TotoStatus = Status;
                this.Hash = Hash;
            }
            #endregion

            #region enum Status
            /// <summary>
            /// Codes from -1 to 10 and 21 have names; any other integer cast to this enum is still
            /// a valid value but matches no name, so switch statements need a default branch.
            /// </summary>
            public enum Status
            {
                GeneralError = -1,
                OK = 0,
                TechnicalError = 1,
                BalanceExeeded = 2,
                BettingStoped = 3,
                BetsCountLessThan14 = 4,
                SumUnderflow = 5,
                GuestAccount = 6,
                BelCurrencyIsNotAvailable = 7,
                BetsAreUnawailable = 21,
                // The names the app uses.
                Success = OK,
                NotEnoughPayment = BalanceExeeded,
                TotoIsFinished = BettingStoped,
                BetsCountError = BetsCountLessThan14,
                SetMinMaxSumError = SumUnderflow,
                /// <summary>
                /// Codes 8, 9 and 10 exist only under these names and have no counterpart in the
                /// list above.
                /// </summary>
                SelectTypesError = 8,
                SetSelectionsError = 9,
                TotoAlreadyHaveThisBet = 10

            }
            #endregion
        }
        #endregion


        #region SocketConnection
        /// <summary>
        /// Result of a web socket message: the raw message args plus the sports or the main and
        /// extra group data built from it.
        /// </summary>
        public class WebSocketMessageReceivedEventArgs : BaseApiCallCompletedEventArgs
        {
            #region properties

            WebSocketMessageRawDataReceivedEventArgs webSocketMessageArgs;

            public WebSocketMessageRawDataReceivedEventArgs WebSocketMessageArgs
            {
                get { return webSocketMessageArgs; }
                set { webSocketMessageArgs = value; }
            }


            /// <summary>
            /// Keyed by two long levels down to each GroupsContainer, the same shape as the
            /// dictionaries DetermineChanges compares at its inner level.
            /// </summary>
            Dictionary<long, Dictionary<long, SportEvent.GroupsContainer>> mains;
            public Dictionary<long, Dictionary<long, SportEvent.GroupsContainer>> Mains
            {
                get { return mains; }
                set { mains = value; }
            }

            Dictionary<long, Dictionary<long, SportEvent.GroupsContainer>> extras;
            public Dictionary<long, Dictionary<long, SportEvent.GroupsContainer>> Extras
            {
                get { return extras; }
                set { extras = value; }
            }

            Dictionary<long, SportType> sports;
            public Dictionary<long, SportType> Sports
            {
                get { return sports; }
                set { sports = value; }
            }

            #endregion

            #region methods
            /// <summary>
            /// Sets only Sports and the raw args; Mains and Extras stay null, so a consumer must
            /// check which data a message carries.
            /// </summary>
            public WebSocketMessageReceivedEventArgs(Dictionary<long, SportType> Sports, WebSocketMessageRawDataReceivedEventArgs WebSocketMessageArgs, CallError error)
                : base(error)
            {
                this.Sports = Sports;
                this.WebSocketMessageArgs = WebSocketMessageArgs;
            }


            /// <summary>
            /// Sets Mains, Extras and the raw args; Sports stays null.
            /// </summary>
            public WebSocketMessageReceivedEventArgs(Dictionary<long, Dictionary<long, SportEvent.GroupsContainer>> Mains, Dictionary<long, Dictionary<long, SportEvent.GroupsContainer>> Extras, WebSocketMessageRawDataReceivedEventArgs WebSocketMessageArgs, CallError error)
                : base(error)
            {
                this.Mains = Mains;
                this.Extras = Extras;
                this.WebSocketMessageArgs = WebSocketMessageArgs;
            }

            /// <summary>
            /// Sets all four members; Sports comes last in the parameter list, after the error.
            /// </summary>
            public WebSocketMessageReceivedEventArgs(Dictionary<long, Dictionary<long, SportEvent.GroupsContainer>> Mains, Dictionary<long, Dictionary<long, SportEvent.GroupsContainer>> Extras, WebSocketMessageRawDataReceivedEventArgs WebSocketMessageArgs, CallError error, Dictionary<long, SportType> Sports)
                : base(error)
            {
                this.Mains = Mains;
                this.Extras = Extras;
                this.WebSocketMessageArgs = WebSocketMessageArgs;
                this.Sports = Sports;
            }

            #endregion
        }


        /// <summary>
        /// Result of a sports list call; Reply maps a long key to each SportType.
        /// </summary>
        public class GetSportsCompletedEventArgs : BaseApiCallCompletedEventArgs
        {
            public Dictionary<long, SportType> Reply;



            /// <summary>
            /// Leaves both timing properties at TimeSpan.Zero, so zero times do not mean the call
            /// took no time.
            /// </summary>
            public GetSportsCompletedEventArgs(Dictionary<long, SportType> reply, CallError error)
                : base(error)
            {
                this.Reply = reply;
            }

            /// <summary>
            /// Time spent on the web call, set only by the second constructor or by a caller.
            /// </summary>
            public TimeSpan ElapsedWebCallTime { get; set; }

            /// <summary>
            /// Time spent parsing the reply, set the same way as ElapsedWebCallTime.
            /// </summary>
            public TimeSpan ElapsedParsingTime { get; set; }

            /// <summary>
            /// The result of a DAL list call (BetsParseResult): its sports, timings and exception, whose error becomes
            /// the result's error.
            /// </summary>
            public GetSportsCompletedEventArgs(Dictionary<long, SportType> reply, TimeSpan elapsedWebCallTime, TimeSpan elapsedParsingTime, Exception exception = null)
                : base(Core.DAL.BetsParseException.ErrorOf(exception))
            {
                // Reply is stored as given, even when the exception is not null.
                this.Reply = reply;
                this.ElapsedWebCallTime = elapsedWebCallTime;
                this.ElapsedParsingTime = elapsedParsingTime;
            }
        }


        /// <summary>
        /// Result of an extras call; Reply has the same two-level shape as Mains and Extras in
        /// WebSocketMessageReceivedEventArgs.
        /// </summary>
        public class GetExtrasCompletedEventArgs : BaseApiCallCompletedEventArgs
        {
            public Dictionary<long, Dictionary<long, SportEvent.GroupsContainer>> Reply;


            /// <summary>
            /// As with GetSportsCompletedEventArgs, this constructor leaves both timings at
            /// TimeSpan.Zero.
            /// </summary>
            public GetExtrasCompletedEventArgs(Dictionary<long, Dictionary<long, SportEvent.GroupsContainer>> reply, CallError error)
                : base(error)
            {
                this.Reply = reply;
            }

            public TimeSpan ElapsedWebCallTime { get; set; }

            public TimeSpan ElapsedParsingTime { get; set; }

            /// <summary>
            /// The result of a DAL list call (BetsParseResult), as for GetSportsCompletedEventArgs.
            /// </summary>
            public GetExtrasCompletedEventArgs(Dictionary<long, Dictionary<long, SportEvent.GroupsContainer>> reply, TimeSpan elapsedWebCallTime, TimeSpan elapsedParsingTime, Exception exception = null)
                : base(Core.DAL.BetsParseException.ErrorOf(exception))
            {
                // Reply and both timings are kept as given whatever the exception was.
                this.Reply = reply;
                this.ElapsedWebCallTime = elapsedWebCallTime;
                this.ElapsedParsingTime = elapsedParsingTime;
            }
        }

        #endregion
    }

}
