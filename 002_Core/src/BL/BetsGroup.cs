using System;
using System.Collections.Generic;
using System.Linq;

namespace Core.BL
{
    [Serializable]
    public class BetsGroup
    {
        /// <summary>
        /// Идентификатор ставки
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// Локальное имя группы ставок
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Локальный порядок
        /// </summary>
        public long Order { get; set; }

        /// <summary>
        /// Ключ
        /// </summary> 
        public string Key { get; set; }

        /// <summary>
        /// Родительский класс
        /// </summary>
        public SportEvent.GroupsRow Parent { get; set; }

        /// <summary>
        /// Словарь ставок
        /// </summary>
        public Dictionary<string, BetCoefficient> Coefficients { get; set; }

        /// <summary>
        /// Returns true if all common coefficients in group are deleted
        /// </summary>
        public bool IsDeleted {
            // The group counts as deleted once it has no live Common coefficients, even if other
            // types remain. An empty group also counts as deleted.
            get
            {
                var coefs = Coefficients.Values.Count(a => a.CoefficientType == BetCoefficient.ValueType.Common && !a.IsDeleted);
                return coefs < 1;
            }
        }

        /// <summary>
        /// Идентификатор визуальной группы
        /// </summary>
        public long VisualGroupId { get; set; }

        /// <summary>
        /// What the merge of pushed coefficients orders a row's groups by: Order, the template's order they were made in.
        /// </summary>
        public long LongKey { get { return Order; } }

        /// <summary>
        /// The group does not add itself to the parent row's Groups. The caller has to insert it.
        /// </summary>
        public BetsGroup(long id, string name, string key, SportEvent.GroupsRow parent = null)
        {
            Id = id;
            Name = name;
            Key = key;
            Coefficients = new Dictionary<string, BetCoefficient>();
            Parent = parent;
        }
    }
}
