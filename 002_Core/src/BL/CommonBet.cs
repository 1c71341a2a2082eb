/*
 * Describes a placed bet: its stake, bonus, payout, type, status and the events it covers. It
 * exposes net amounts derived from those figures and a Russian one-line summary. Both enums give
 * several names to one value, so different spellings compare equal. The constructor ensures Events
 * is never null at start, but the public setters let callers replace any part.
 */
using Core.BL.Managers;
using System;
using System.Collections.Generic;

namespace Core.BL
{
    [Serializable]
    public class CommonBet
    {
        #region BetStatus
        /// <summary>
        /// Won and Winner equal Win (2), Lost and Loser equal Loss (3), and CashedOut is 5, the
        /// value after MoneyBack (4), so Cashout is 5 as well.
        /// </summary>
        public enum BetStatus
        {
            None,
            Current,
            Win,
            Loss,
            MoneyBack,
            // The names the app uses; a bet sold back before its end has its own value.
            Won = Win,
            Winner = Win,
            Lost = Loss,
            Loser = Loss,
            CashedOut = 5,
            Cashout = CashedOut
        }
        #endregion

        #region BetTypes
        /// <summary>
        /// AccumulatorBet equals Express (2), so it prints and compares as Express. Chain through
        /// ValueBet take 6 to 10, after ComplexSystem (5).
        /// </summary>
        public enum BetTypes
        {
            None,
            Ordinar,
            Express,
            System,
            Toto,
            ComplexSystem,//Общая
            // The names the app uses; a kind with no counterpart above has its own value.
            AccumulatorBet = Express,
            Chain = 6,
            AmericanAccumulatorBet = 7,
            OrdinarAccumulatorBet = 8,
            TextDescriptionBet = 9,
            ValueBet = 10
        }
        #endregion

        private DateTime date;

        public long Id { get; set; }

        public string Name { get; set; }

        public long Order { get; set; }

        public DateTime Date
        {
            get { return date; }
            set { date = value; }
        }

        public BetStatus Status { get; set; }

        public double Sum { get; set; }

        public double Bonus { get; set; }

        /// <summary>
        /// Stake net of bonus, e.g. Sum 100 and Bonus 20 give 80; nothing stops a negative result.
        /// </summary>
        public double SumWithoutBonus
        {
            get
            {
                return Sum - Bonus;
            }
        }

        public double Coefficient { get; set; }

        public double? BonusPercent { get; set; }

        public bool IsLive { get; set; }

        public long IdBetLine { get; set; }

        public long Number { get; set; }

        public BetTypes BetType { get; set; }

        public string Comment { get; set; }

        public double PotentialWin { get; set; }

        public double BonusWin { get; set; }

        /// <summary>
        /// For example, PotentialWin 250 and BonusWin 50 give 200.
        /// </summary>
        public double WinSumWithoutBonus //Общая потенциальная выплата без учета бонуса
        {
            get
            {
                return PotentialWin - BonusWin;
            }
        }

        public string Hash { get; set; }

        /// <summary>
        /// One event within the bet, with its own odds, status and results; its status uses the
        /// same BetStatus values as the bet.
        /// </summary>
        [Serializable]
        public class EventItem
        {
            private DateTime date;

            public long Id { get; set; }

            public long Order { get; set; }

            public DateTime Date
            {
                get { return date; }
                set { date = value; }
            }
           
            public string Name { get; set; }

            public string ChampionshipName { get; set; }

            public string Symbol { get; set; }

            public double Coefficient { get; set; }

            public BetStatus Status { get; set; }

            public string Result { get; set; }

            public string IntermediateResult { get; set; }

            public EventItem(long id)
            {
                Id = id;
            }
        }

        public List<EventItem> Events { get; set; }

        public bool IsVip { get; set; }

        public bool IsVipCanceled { get; set; }

        public CommonBet(long id)
        {
            this.Id = id;
            // Starts empty so events can be added at once, though the setter can still replace the
            // list with null.
            Events = new List<EventItem>();
        }

        public override string ToString()
        {
            var Types = string.Empty;

            // Only five types get a label; None and values 6 to 10 leave Types empty.
            switch (BetType)
            {
                case BetTypes.Ordinar:
                    Types = "(ординар)";
                    break;
                case BetTypes.Express:
                    Types = "(экспресс)";
                    break;
                case BetTypes.System:
                    Types = "(система)";
                    break;
                case BetTypes.Toto:
                    Types = "(тото)";
                    break;
                case BetTypes.ComplexSystem:
                    Types = "(общая система)";
                    break;
            }

            // The live marker is added only when a type label exists, so a live bet of an
            // unlabelled type shows no marker.
            if (IsLive && Types != string.Empty) Types += "(Лайв)";

            // Date and the amounts use the current culture's formatting, and the number slot shows
            // Id.
            return string.Format("Дата: {0} Номер: {1} Тип: {2} Сумма ставки: {3} Потенциальный выигрыш: {4}",
                Date.ToString(), Id.ToString(), Types, Sum.ToString(), PotentialWin.ToString());
        }
    }
}
