/*
 * Holds a championship's column header data: a string id and name, a dictionary of HeadItem
 * entries that pair a header name with a BetCoefficient.ValueType, and a string-to-string
 * dictionary of group names.
 */
using System.Collections.Generic;


namespace Core.BL
{
    public class ChampionshipHeadsGroup
    {
        private string id;
        private string name;
        private Dictionary<string, HeadItem> items;
        private Dictionary<string, string> groupNames;

        public string Id
        {
            get { return id; }
            set { id = value; }
        }
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public Dictionary<string, HeadItem> Items
        {
            get { return items; }
            set { items = value; }
        }
        public Dictionary<string, string> GroupNames
        {
            get { return groupNames; }
            set { groupNames = value; }
        }
        /// <summary>
        /// Both dictionaries start empty, so Items and GroupNames are non-null unless a caller
        /// assigns null through their public setters.
        /// </summary>
        public ChampionshipHeadsGroup(string id, string name)
        {
            Id = id;
            Name = name;
            Items = new Dictionary<string, HeadItem>();
            GroupNames = new Dictionary<string, string>();
        }

        /// <summary>
        /// Member used for columns header information
        /// </summary>
        public class HeadItem
        {
            private string name;
            private BetCoefficient.ValueType itemType;

            public string Name
            {
                get { return name; }
                set { name = value; }
            }

            public BetCoefficient.ValueType ItemType
            {
                get { return itemType; }
                set { itemType = value; }
            }

            /// <summary>
            /// ItemType takes BetCoefficient.ValueType, where OutCome, HandicapValues and UnderOver
            /// alias Common, Fora and Total, so each pair compares equal.
            /// </summary>
            public HeadItem(string name, BetCoefficient.ValueType itemType)
            {
                Name = name;
                ItemType = itemType;
            }
        }
    }
}
