using Core.BL.Helpers;
using Core.BL.Managers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;


namespace Core.BL
{
    /// <summary>
    /// An event in the sports tree, holding scores, timing, betting status and odds split into main
    /// and extra containers keyed by container id.
    /// </summary>
    [Serializable]
    public class SportEvent : SportEntity, ICloneable
    {
        #region Enums

        public enum TimeTypesEnum
        {
            Hidden = 0,
            Calculatable = 1,
            Fixed = 2,
            // The names the app uses.
            None = Hidden,
            Clock = Calculatable,
            Minutes = Fixed,
            Counting = 3,
            NoCounting = 4
        }

        public enum CurrentGivesStatusEnum
        {
            None = 0,
            Ht = 1,
            At = 2,
            // The names the app uses.
            Home = Ht,
            Away = At
        }

        public enum EventBettingStatus
        {
            Active = 0,
            Suspended = 1,
            WaitingForEventPause = 2,
            Finished = 3,
            // The names the app uses.
            Available = Active,
            Paused = Suspended,
            Ended = Finished,
            Closed = 4,
            Disabled = 5,
            OnlyAsTipsAvailable = 6,
            PreMatch = 7
        }

        /// <summary>
        /// The numeric values are not consecutive, so map them by value and never by position.
        /// </summary>
        public enum EventStatus
        {
            Running = 0,
            BetsPaused = 11,
            Finished = 10,
            Paused = 12
        }

        #endregion

        #region Extra propertis for compatible ``

        public long BeginTimeUnixtimestamp { get; set; }

        public long Number { get; set; }

        public string TimeName { get; set; }

        public string Home { get; set; }

        public string Away { get; set; }

        public string Score { get; set; }

        public DateTime ScoreModifyDate { get; set; }

        /// <summary>
        /// This is the latest of the score, additional score and intermediate score modify dates.
        /// It lets one comparison tell whether any score text changed. ExtraScoresModifyDate is not
        /// included.
        /// </summary>
        public DateTime FullScoresModifyDate 
        { 
            get
            {
                return new DateTime(Math.Max(ScoreModifyDate.Ticks, 
                                    Math.Max(AdditionalScoreModifyDate.Ticks, IntermediateScoresModifyDate.Ticks)));
            }
       }

        public bool IsTest { get; set; }

        public long ExtrasCount { get; set; }

        public CurrentGivesStatusEnum CurrentGivesStatus { get; set; }

        public TimeTypesEnum TimeType { get; set; }

        public long CurrentMinute { get; set; }

        public DateTime StartTimeStamp { get; set; }

        public bool IsOnline { get; set; }

        public string Comment { get; set; }

        public string TvChannel { get; set; }

        public string IntermediateScores { get; set; }

        public DateTime IntermediateScoresModifyDate { get; set; }

        public long? ShowVideo { get; set; }

        public bool IsExistsInOfflineEvents { get; set; }

        /// <summary>
        /// Marks an event that a merge drops from its championship.
        /// </summary>
        public bool IsOutdated { get; set; }

        public string IntermediateScoresFormated
        {
            get
            {
                // This is null when there are no intermediate scores, so callers can hide the
                // line. Otherwise the scores go into the locale template as its first argument.
                return !string.IsNullOrWhiteSpace(IntermediateScores) ? string.Format(CoreLocalization.CurrentLocale.ParticularScoreTemplate, IntermediateScores) : null;
            }
        }

        public string AdditionalScore { get; set; }

        public DateTime AdditionalScoreModifyDate { get; set; }

        public List<ExtraScore> ExtraScores { get; set; }

        public DateTime ExtraScoresModifyDate { get; set; }

        public DateTime BeginTime
        {
            // The stored time is shifted by the current zone offset less 180 minutes. With a zone
            // offset of 120, a stored 18:00 reads as 17:00. Reading the value and writing it back
            // shifts it again.
            get { return beginTime.AddMinutes(TimeZoneManager.CurrentTimeZone.ZoneTotalMinutes - 180); }
            set { beginTime = value; }
        }

        public long AdditionalTime { get; set; }

        public string Duration { get; set; }

        private DateTime beginTime;

        #endregion

        #region Properties

        public EventStatus Status { get; set; }

        public EventBettingStatus BettingStatus { get; set; }

        public string StatLink { get; set; }

        public Dictionary<long, GroupsContainer> MainCoefficients { get; set; }

        public Dictionary<long, GroupsContainer> ExtraCoefficients { get; set; }

        public bool IsOdinarsOnly { get; set; }

        #endregion

        /// <summary>
        /// This always creates fresh odds and score collections. With a parent, it also registers
        /// the event in the parent's Events under a lock on that dictionary. A duplicate Id makes
        /// Add throw, and the lock is still released.
        /// </summary>
        private void Init(Championship parent)
        {
            IsOdinarsOnly = false;
            MainCoefficients = new Dictionary<long, GroupsContainer>();
            ExtraCoefficients = new Dictionary<long, GroupsContainer>();
            ExtraScores = new List<ExtraScore>();
            if (parent != null)
            {
                Dictionary<long, SportEvent> tmp = parent.Events;
                bool lockTaken = false;
                try
                {
                    Monitor.Enter(tmp, ref lockTaken);
                    parent.Events.Add(Id, this);
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(tmp);
                }
            }
        }

        /// <summary>
        /// Нужна для десериализации
        /// </summary>
        public SportEvent() : base(0,null)
        {
        }

        /// <summary>
        /// An event with no away team, such as an outright, is named by Home alone.
        /// </summary>
        public string Name
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(Away))
                    return string.Format(CoreLocalization.CurrentLocale.EventNameTemplate, Home, Away);
                return Home;
            }
        }

        /// <summary>
        /// The event's id, by which the app loads it again.
        /// </summary>
        public long PrimaryId
        {
            get { return Id; }
        }

        public SportEvent(long id, string home, string away, Championship parent = null)
            : base(id, parent)
        {
            Init(parent);
            Home = home;
            Away = away;
        }

        /// <summary>
        /// The clone gets no parent, so it is not registered in any championship. It gets empty
        /// odds collections and copies only the listed fields. BeginTime is copied from the stored
        /// field, so the clone's BeginTime matches the source's.
        /// </summary>
        public object Clone()
        {
            return new SportEvent(Id, Home, Away)
            {
                Comment = Comment,
                Number = Number,
                Order = Order,
                Score = Score,
                IntermediateScores = IntermediateScores,
                AdditionalScore = AdditionalScore,
                AdditionalTime = AdditionalTime,
                BeginTime = beginTime,
                Status = Status,
                BettingStatus = BettingStatus,
                TvChannel = TvChannel
            };
        }

        /// <summary>
        /// Equality goes by Id only, so two instances with different data compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is SportEvent && (obj as SportEvent).Id == this.Id;
        }

        /// <summary>
        /// The hash is derived from the Id, like Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("{0}:({1}){2}", "SportEvent", Id, Name);
        }
        /// <summary>
        /// Класс представляющий строку в таблицах
        /// </summary>
        [Serializable]
        public class GroupsRow
        {
            private long? numPer;

            /// <summary>
            /// Идентификатор группы ставок
            /// </summary>
            public string Id { get; set; }

            /// <summary>
            /// Локальное имя группы ставок (заголовок в таблице)
            /// </summary>
            public string Name { get; set; }

            /// <summary>
            /// Локальный порядок
            /// </summary>
            public long Order { get; set; }

            /// <summary>
            /// Локальный порядок 2
            /// </summary>
            public long LocalOrder { get; set; }

            /// <summary>
            /// Stored as null when set to zero
            /// </summary>
            public long? NumPer {
                get { return numPer; }
                // Zero and null both mean no value, so consumers only need to test for null.
                set { numPer = value == 0 ? null : value; } 
            }

            /// <summary>
            /// Идентификатор шаблона в базе данных
            /// </summary>
            public long IdTemplate { get; set; }

            /// <summary>
            /// Словарь ставок
            /// </summary>
            public Dictionary<string, BetsGroup> Groups;

            public GroupsContainer Parent;

            /// <summary>
            /// The key the merge of pushed coefficients keys a container's rows by: Id, as the parsers key them.
            /// </summary>
            public string Key { get { return Id; } }

            /// <summary>
            /// What that merge orders rows by: Numeric and Simple rows (TypeValue) by Value, the others by RowOrder
            /// (tabular), Lng and Lat. No reply parsed here gives them, so a merge keeps the rows in their order.
            /// </summary>
            public TypeValueEnum TypeValue { get; set; }
            public double Value { get; set; }
            public long RowOrder { get; set; }
            public long Lng { get; set; }
            public long Lat { get; set; }

            /// <summary>
            /// Row types; 0, none given, is none of them.
            /// </summary>
            public enum TypeValueEnum
            {
                Numeric = 1,
                Simple = 2
            }

            /// <summary>
            /// Returns true if all groups in row is deleted
            /// </summary>
            public bool IsDeleted
            {
                // A row with no groups at all also counts as deleted.
                get
                {
                    var groups = Groups.Values.Count(a => !a.IsDeleted);
                    return groups < 1;
                }
            }

            public GroupsRow(string id, string name, long order, long idTemplate, long? numPer = null, GroupsContainer parent = null)
            {
                Id = id;
                Name = name;
                Order = order;
                IdTemplate = idTemplate;
                NumPer = numPer;
                Groups = new Dictionary<string, BetsGroup>();
                Parent = parent;
                // Adding to the parent's Rows throws if a row with this id already exists there.
                if (parent != null)
                {
                    parent.Rows.Add(id, this);
                }
            }
        }
        /// <summary>
        /// Класс представляющий контейнер строк в таблицах
        /// </summary>
        [Serializable]
        public class GroupsContainer
        {
            /// <summary>
            /// Локальное имя контейнера
            /// </summary>
            public string Name;

            /// <summary>
            /// Локальный порядок
            /// </summary>
            public long Order;

            /// <summary>
            /// Локальный порядок 2
            /// </summary>
            public long LocalOrder { get; set; }

            /// <summary>
            /// Список строк таблицы
            /// </summary>
            public Dictionary<string, GroupsRow> Rows;

            public long SubEvId { get; set; }

            public bool IsTabular { get; set; }

            /// <summary>
            /// Идентификатор
            /// </summary>
            public long Id;

            /// <summary>
            /// Returns true if all rows in container is deleted
            /// </summary>
            public bool IsDeleted
            {
                // A container with no rows also counts as deleted.
                get
                {
                    var groups = Rows.Values.Count(a => !a.IsDeleted);
                    return groups < 1;
                }
            }

            /// <summary>
            /// Список идентификаторов визуальных групп
            /// </summary>
            public List<long> VisualGroupIdsList { get; set; }

            /// <summary>
            /// VisualGroupIdsList under the name the app reads.
            /// </summary>
            public List<long> GroupIds { get { return VisualGroupIdsList; } }

            public SportEvent Parent;

            /// <summary>
            /// The sport of the container's event, by which GroupsRowsFiller reads its visual groups; 0 when not known
            /// (the merge of pushed coefficients drops such containers).
            /// </summary>
            public long SportId { get { return Parent?.Parent?.Parent?.Id ?? 0; } }

            /// <summary>
            /// Unlike rows and events, the container does not add itself to its parent. The caller
            /// must put it in MainCoefficients or ExtraCoefficients.
            /// </summary>
            public GroupsContainer(long id, string name, long order, SportEvent parent)
            {
                Id = id;
                Name = name;
                Order = order;
                Rows = new Dictionary<string, GroupsRow>();
                Parent = parent;
                IsTabular = false;
                VisualGroupIdsList = new List<long>();
            }

            public override string ToString()
            {
                return string.Format("{0}:({1}){2}", "GroupsRow", Id, Name);
            }
        }

    }
}
