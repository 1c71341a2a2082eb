/*
 * Models a pool-betting draw. TotoItem holds its matches grouped by championship: BetChampsList
 * maps ids to TotoChampItem, and each of those maps ids to TotoBetItem. Each match has three pick
 * flags. A change to a flag raises PropertyChanged and, when Parent is set, calls
 * Parent.CalculateMinBet. That method multiplies the pick counts into a number of combinations and
 * then sets SelectedVariantsCount and MinBet. A change to BaseMinBet starts the same
 * recalculation. Both Date getters shift the stored time by the current zone offset minus 180
 * minutes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using Core.BL.Managers;

namespace Core.BL
{
    [Serializable]
    public class TotoItem : SportEntity, INotifyPropertyChanged
    {
        #region Элементы реализации INotifyPropertyChanged
        /// <summary>
        /// The event's backing field is excluded from serialization, so subscribers are not written
        /// out with the item.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        /// <summary>
        /// The name PropertyChanged gives a change of MinBet.
        /// </summary>
        public const string PROPNAME_MIN_BET = "MinBet";

        [Serializable]
        public class WinList
        {
            public long EventsCount { get; set; }
            public double Sum { get; set; }
            public long BetsCount { get; set; }
            public double BetSum { get; set; }
            public double PayPerRub { get; set; }
        }

        public enum TotoStatus : int
        {
            Current = 1,
            Archive = 2
        }

        public enum TotoType : int
        {
            Common = 1,
            Super = 2
        }

        /// <summary>
        /// Pool and Guaranteed have the same values as Calculated and NonCalculated, so comparisons
        /// treat each pair as one value.
        /// </summary>
        public enum JackpotTypeEnum : int
        {
            Calculated = 0,
            NonCalculated = 1,
            Intermediate = 2,
            // The names the app uses.
            Pool = Calculated,
            Guaranteed = NonCalculated
        }

        private DateTime date;
        private double minBet;
        private double betSum;
        private int selectedVariantsCount;
        private double baseMinBet;

        public DateTime Date
        {
            // Example: with ZoneTotalMinutes 180 the stored time is returned unchanged. With 120
            // it is returned 60 minutes earlier.
            get { return date.AddMinutes(TimeZoneManager.CurrentTimeZone.ZoneTotalMinutes - 180); }//мск/europe/moscow
            set { date = value; }
        }
        public double Pool { get; set; }
        public double Jackpot { get; set; }
        public JackpotTypeEnum JackpotType { get; set; }
        public long BetsCount { get; set; }
        public long VariantsCount { get; set; }
        public TotoStatus Status { get; set; }
        public TotoType Type { get; set; }
        public string Hash { get; set; }
        public long VjStatus { get; set; }

        public double MinBet
        {
            get { return minBet; }
            // PropertyChanged is raised only when the value actually changes. Writing the same
            // value again raises nothing.
            set { if (minBet != value) { minBet = value; if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("MinBet")); } }
        }

        public double BetSum
        {
            get { return betSum; }
            set { if (betSum != value) { betSum = value; if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("BetSum")); } }
        }

        public int SelectedVariantsCount
        {
            get { return selectedVariantsCount; }
            set { if (selectedVariantsCount != value) { selectedVariantsCount = value; if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("SelectedVariantsCount")); } }
        }

        public double BaseMinBet
        {
            get { return baseMinBet; }
            // The event is raised first, and then MinBet is recomputed from the new base and the
            // current picks.
            set { if (baseMinBet != value) { baseMinBet = value; if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("BaseMinBet")); CalculateMinBet(); } }
        }

        public Dictionary<long, TotoChampItem> BetChampsList { get; set; }
        public List<TotoItem.WinList> TotoWinList { get; set; }
        /// <summary>
        /// Both collections start empty, so CalculateMinBet takes its null branch only if a
        /// collection is later set to null.
        /// </summary>
        public TotoItem(long Id) : base(Id, null)
        {
            BetChampsList = new Dictionary<long, TotoChampItem>();
            TotoWinList = new List<TotoItem.WinList>();
        }

        /// <summary>
        /// Two draws are equal when their Ids match. No other field is compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is TotoItem))
                return false;

            return (obj as TotoItem).Id == this.Id;
        }
		
        /// <summary>
        /// The hash is derived from the Id, like Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        /// <summary>
        /// Every match ends with exactly one pick, because Next(0, 3) returns 0, 1 or 2. The flags
        /// are cleared first, and each setter that changes a value recalculates the parent when
        /// Parent is set.
        /// </summary>
        public void RandomChoice()
        {
            Random Rand = new Random();
            foreach (TotoChampItem Champ in BetChampsList.Values)
                foreach (TotoBetItem Bet in Champ.BetsList.Values)
                {
                    Bet.IsFirstChecked = false;
                    Bet.IsDrawChecked = false;
                    Bet.IsSecondChecked = false;

                    switch (Rand.Next(0, 3))
                    {
                        case 0:
                            Bet.IsFirstChecked = true;
                            break;
                        case 1:
                            Bet.IsDrawChecked = true;
                            break;
                        case 2:
                            Bet.IsSecondChecked = true;
                            break;
                    }
                }
        }

        /// <summary>
        /// Once every flag is false, CalculateMinBet gives Count 1, so SelectedVariantsCount
        /// becomes 0 and MinBet becomes BaseMinBet rounded up to cents.
        /// </summary>
        public void ClearChoice()
        {
            foreach (TotoChampItem Champ in BetChampsList.Values)
                foreach (TotoBetItem Bet in Champ.BetsList.Values)
                {
                    Bet.IsFirstChecked = false;
                    Bet.IsDrawChecked = false;
                    Bet.IsSecondChecked = false;
                }
        }

        /// <summary>
        /// Example: three matches with 1, 2 and 3 picks give Count 6 and SelectedVariantsCount 6.
        /// With BaseMinBet 0.1234, MinBet is Ceiling(74.04) / 100 = 0.75.
        /// </summary>
        public void CalculateMinBet()
        {
            if (BetChampsList == null)
            {
                MinBet = BaseMinBet;
                return;
            }

            long Count = 1;

            // A match with no pick is skipped and adds a factor of 1. MinBet is still computed for
            // an incomplete selection, while SelectedVariantsCount falls to 0.
            List<TotoBetItem> currentBetList = BetChampsList.Values.SelectMany(c => c.BetsList.Values).ToList();
            int CheckedBets = 0;
            foreach (TotoBetItem Bet in currentBetList)
            {
                int CheckedVariants = (Bet.IsFirstChecked ? 1 : 0) + (Bet.IsDrawChecked ? 1 : 0) + (Bet.IsSecondChecked ? 1 : 0);
                {
                    if (CheckedVariants > 0)
                        Count *= CheckedVariants;
                    else
                        continue;

                    CheckedBets++;
                }
            }

            // CheckedBets counts matches that have at least one pick, so this test passes only
            // when every match has a pick.
            if (CheckedBets > 0 && CheckedBets >= BetChampsList.Values.SelectMany(c => c.BetsList.Values).ToList().Count)
                SelectedVariantsCount = (int)Count;
            else
                SelectedVariantsCount = 0;

            // The result is rounded up, never down, to two decimal places. Setting MinBet raises
            // PropertyChanged under the name in PROPNAME_MIN_BET.
            MinBet = Math.Ceiling(BaseMinBet * Count * 100) / 100;
        }
    }

    [Serializable]
    public class TotoChampItem : SportEntity
    {
        public long IdSport { get; set; }

        public TotoChampItem(long Id) : base(Id, null)
        {
            BetsList = new Dictionary<long, TotoBetItem>();
        }

        public Dictionary<long, TotoBetItem> BetsList { get; set; }
    }

    [Serializable]
    public class TotoBetItem : INotifyPropertyChanged
    {
        #region Элементы реализации INotifyPropertyChanged
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        public long Id { get; set; }

        private DateTime date;
        public DateTime Date
        {
            get { return date.AddMinutes(TimeZoneManager.CurrentTimeZone.ZoneTotalMinutes - 180); }//мск/europe/moscow
            set { date = value; }
        }
        public string EventTitle { get; set; }
        public string ChampName { get; set; }
        public double PWinFirst { get; set; }
        public double PWinDraw { get; set; }
        public double PWinSecond { get; set; }
        public double PFirst { get; set; }
        public double PDraw { get; set; }
        public double PSecond { get; set; }
        public long Win { get; set; }
        public long IdSport { get; set; }
        public long IdChamp { get; set; }
        public long IdBetLine { get; set; }
        public long IdFirstTeam { get; set; }
        public long IdSecondTeam { get; set; }
        public long Order { get; set; }
        public string Score { get; set; }
        /// <summary>
        /// Example: IdChamp 5, teams 7 and 9 and Id 11 give
        /// Documents/statistics.xhtml?sid=5&amp;a=7&amp;b=9&amp;eventid=11.
        /// </summary>
        public string StatLink { get { return string.Format("Documents/statistics.xhtml?sid={0}&a={1}&b={2}&eventid={3}", IdChamp, IdFirstTeam, IdSecondTeam, Id); } }

        /// <summary>
        /// When Parent is null, pick changes raise only PropertyChanged and do not recalculate the
        /// draw.
        /// </summary>
        public TotoItem Parent { get; set; }

        private bool isFirstChecked;
        public bool IsFirstChecked
        {
            get { return isFirstChecked; }
            // Every pick setter recalculates the whole draw on each change, so setting all three
            // flags runs CalculateMinBet up to three times.
            set { if (isFirstChecked != value) { isFirstChecked = value; if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("IsFirstChecked")); if (Parent != null) Parent.CalculateMinBet(); } }
        }

        private bool isSecondChecked;
        public bool IsSecondChecked
        {
            get { return isSecondChecked; }
            set { if (isSecondChecked != value) { isSecondChecked = value; if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("IsSecondChecked")); if (Parent != null) Parent.CalculateMinBet(); } }
        }

        private bool isDrawChecked;
        public bool IsDrawChecked
        {
            get { return isDrawChecked; }
            set { if (isDrawChecked != value) { isDrawChecked = value; if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("IsDrawChecked")); if (Parent != null) Parent.CalculateMinBet(); } }
        }

        /// <summary>
        /// The constructor only stores Parent. It does not add this match to the parent's
        /// BetChampsList.
        /// </summary>
        public TotoBetItem(long Id, TotoItem Parent)
        {
            this.Id = Id;
            this.Parent = Parent;
        }        
    }
}
