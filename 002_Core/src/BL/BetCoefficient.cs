using System;

namespace Core.BL
{
    // member of the betsgroup is actual bet
    [Serializable]
    public class BetCoefficient 
    {
        string key;
        public string Key
        {
            get
            {
                return key;
            }
            // For a key containing a colon, ColName becomes everything after the first colon. For
            // example, "5:X2" gives "X2". Without a colon, ColName keeps whatever value it had
            // before.
            set
            {
                key = value;
                if (!string.IsNullOrEmpty(value) && value.Contains(":"))
                {
                    int ploc = value.IndexOf(":") + 1;
                    ColName = value.Substring(ploc, value.Length - ploc);
                }
            }
        }
        public string ColName { get; set; }
        public long Position { get; set; }
        public long? IdBet { get; set; }
        public string Name { get; set; }
        public double Value { get; set; }
        public double? LabelValue { get; set; }
        public ValueType CoefficientType { get; set; }
        public ChangeDirection IsChanged { get; set; }
        public BetsGroup Parent { get; set; }
        public double? LinkedValue1 { get; set; }
        public double? LinkedValue2 { get; set; }
        public double? LinkedValue { get; set; }
        public long ModifyDate { get; set; }
        public bool IsDeleted { get; set; }
        public long? NumPer { get; set; }

        public DateTime HighlightTimestamp { get; set; }
        public int Order { get; set; }

        /// <summary>
        /// The key the merge of pushed coefficients (SportTypePayloadCompletedEventArgs.MergeGroupsContainers) keys a
        /// group's coefficients by: Key, as the parsers key them.
        /// </summary>
        public string BetKey { get { return Key; } }

        /// <summary>
        /// The odd type that merge drops Decimal ones by; no reply parsed here gives one.
        /// </summary>
        public BetCoefficientOddTypeEnum OddType { get; set; }

        /// <summary>
        /// Odd types; 0, none given, is none of them.
        /// </summary>
        public enum BetCoefficientOddTypeEnum
        {
            Decimal = 1
        }

        /// <summary>
        /// Only Common coefficients count toward a group's deleted state. The other types carry
        /// values such as handicap or total lines.
        /// </summary>
        public enum ValueType
        {
            Common = -1,
            Fora = 0,
            Total = 1,
            Team = 2,
            // The names the app uses.
            OutCome = Common,
            HandicapValues = Fora,
            UnderOver = Total,
            InPercent = 3
        }

        public enum ChangeDirection
        {
            Down = -1,
            None = 0,
            Up = 1,
            Unchanged = None,
        }

        /// <summary>
        /// Each new coefficient starts as Common, unchanged, with no label value and order zero.
        /// Callers set the type and change direction afterwards.
        /// </summary>
        public BetCoefficient(string key, string name, long pos, double value, long modifyDate)
        {
            Key = key;
            Name = name;
            Position = pos;
            Value = value;
            LabelValue = null;
            CoefficientType = ValueType.Common;
            IsChanged = ChangeDirection.None;
            ModifyDate = modifyDate;
            Order = 0;
        }
    }
}
