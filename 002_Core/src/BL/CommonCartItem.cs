/*
 * Models one bet entry in a cart as an observable object: it holds stake, bonus, coefficient and
 * limit values, derives the bonus cap and potential winnings from them, and records whether the
 * coefficient, symbol and maximum stake went up or down since they were last taken as a baseline.
 * Setters store a value only when it differs, set the matching change direction, then raise
 * PropertyChanged for the property and for the values computed from it. Notification depends on
 * the shared static flag CommonCart.IsRaiseItemChangesEnabled: while it is false, each setter
 * notifies at once; while it is true, setters stay silent and RaiseChanges sends a batch instead.
 * ResetChanges turns the current coefficient and linked values into the new baseline and clears
 * every direction flag.
 */
using System;
using System.ComponentModel;

namespace Core.BL
{
    /// <summary>
    /// Marked serializable and implements INotifyPropertyChanged, so the public properties serve as
    /// bindable state. Stake and bonus start at 0.0 rather than null.
    /// </summary>
    [Serializable]
    public class CommonCartItem : INotifyPropertyChanged
    {
        #region Поля
        /// <summary>
        /// Состояние оформления ставки
        /// </summary> 
        protected CheckoutState checkoutInfo;
        /// <summary>
        /// Значение коэфициента для связанных ставок
        /// </summary>
        private double? linkedValue;
        /// <summary>
        /// линия + таймлайн
        /// </summary>
        private long? numPer;

        /// <summary>
        /// Активна ли ставка
        /// </summary>
        protected bool isActive;
        /// <summary>
        /// имя ставки
        /// </summary>
        protected string name;
        /// <summary>
        /// Символ ставки
        /// </summary>
        protected string symbol;
        /// <summary>
        /// значение суммы
        /// </summary>
        protected double? sum = 0.0;
        /// <summary>
        /// Бонусная сумма
        /// </summary>
        protected double? bonus = 0.0;
        /// <summary>
        /// Текущая максимальная сумма
        /// </summary>
        protected double maximumBet;
        /// <summary>
        /// бонус включен\выключен
        /// </summary>
        protected bool isBonusEnabled;
        /// <summary>
        /// Начальное значение кэфициента
        /// </summary>
        protected double firstCoefficientValue;
        /// <summary>
        /// Текущее значение коэфициента
        /// </summary>
        protected double coefficientValue;
        /// <summary>
        /// Поле для ошибки связанное с CheckoutInfo
        /// </summary>
        protected int checkoutError;

        /// <summary>
        /// Изменение коэфициента
        /// </summary>
        protected ChangeDirection coefficientChange;
        /// <summary>
        /// Состояние symbol
        /// </summary>
        protected ChangeDirection symbolChange;

        /// <summary>
        /// Состояние максимальный суммы
        /// </summary>
        protected ChangeDirection maxChange;
        /// <summary>
        /// флаг последняя ли ставка
        /// </summary>
        protected bool isLast;

        #endregion

        public CommonCartItem()
        {
            // Goes through the property setter rather than the field. No handler can be attached
            // yet inside the constructor, so no event reaches anyone.
            CheckoutInfo = CheckoutState.NA;
        }

        #region Интерфейс

        public long Id { get; set; }

        public DateTime BeginDate { get; set; }

        /// <summary>
        /// идентификатор турнира
        /// </summary>
        public long ChampId { get; set; }
        /// <summary>
        /// идентификатор события
        /// </summary>
        public long EventId { get; set; }

        /// <summary>
        /// Идентификатор родительского события
        /// </summary>
        public long ParentEventId { get; set; }
        /// <summary>
        /// название турнира
        /// </summary>
        public string ChampName { get; set; }
        /// <summary>
        /// идентификатор исхода события
        /// </summary>
        public long Position { get; set; }
        /// <summary>
        /// Maps Position to a paired value through a fixed table. The pairs map both ways: 4 and 8,
        /// 5 and 10, 6 and 471, 7 and 472. For example, Position 6 gives 471 and Position 471 gives
        /// 6. Any other Position, 0 included, falls through the switch and returns 0.
        /// </summary>
        public long GetAdditionalPossition
        {
            get
            {
                long pos = 0;
                switch (this.Position)
                {
                    case 4:
                        pos = 8;
                        break;
                    case 8:
                        pos = 4;
                        break;
                    case 5:
                        pos = 10;
                        break;
                    case 6:
                        pos = 471;
                        break;
                    case 7:
                        pos = 472;
                        break;
                    case 10:
                        pos = 5;
                        break;
                    case 471:
                        pos = 6;
                        break;
                    case 472:
                        pos = 7;
                        break;
                }
                return pos;
            }
        }


        /// <summary>
        /// Состояние запроса
        /// </summary>
        public long RequestInfo { get; set; }

        /// <summary>
        /// Состояние оформления ставки
        /// </summary> 
        public CheckoutState CheckoutInfo
        {
            // Unlike most setters here, this one notifies whenever the value changes, whatever
            // CommonCart.IsRaiseItemChangesEnabled holds.
            get { return checkoutInfo; }
            set
            {
                if (checkoutInfo != value)
                {
                    checkoutInfo = value;
                    RaisePropertyChanged("CheckoutInfo");
                }
            }
        }

        public double? LinkedValue1 { get; set; }
        public double? LinkedValue2 { get; set; }

        /// <summary>
        /// Значение коэфициента для связанных ставок
        /// </summary>
        public double? LinkedValue
        {
            get { return linkedValue; }
            set
            {
                // The baseline is captured only while the stored value is still null. Setting 1.5
                // and then 1.7 leaves FirstLinkedValue at 1.5. Setting null and then 1.7 makes it
                // 1.7, because the null assignment also passes this test.
                if (linkedValue == null)
                {
                    FirstLinkedValue = value;
                }

                linkedValue = value;
            }
        }
        /// <summary>
        /// Изначальное значение LinkedValue
        /// </summary>
        public Nullable<double> FirstLinkedValue { get; set; }
        /// <summary>
        /// дата старта последнего запроса
        /// </summary>
        public long ModifyDate { get; set; }
        public long LocalOrder { get; set; }
        public bool IsOnlyOrdinar { get; set; }
        /// <summary>
        /// Группа к которой принадлежит ставка
        /// </summary>
        public string Group { get; set; }
        public string ColName { get; set; }

        /// <summary>
        /// линия + таймлайн
        /// </summary>
        public long? NumPer
        {
            get { return numPer; }
            // Zero is stored as null, so callers never see NumPer equal to 0. Setting 0 and then
            // reading gives null.
            set { numPer = value == null || value == 0 ? null : value; }
        }


        public long IdTemplate { get; set; }

        /// <summary>
        /// Активна ли ставка
        /// </summary>
        public bool IsActive
        {
            get { return isActive; }
            set
            {
                if (isActive != value)
                {
                    isActive = value;
                    // Notifies only while the shared cart flag is false. While it is true, the
                    // change stays silent until a batch refresh is raised.
                    if (!CommonCart.IsRaiseItemChangesEnabled)
                        RaisePropertyChanged("IsActive");
                }
            }
        }
        public double? BonusMax
        {
            get
            {
                // Returns null when the cart has no bonus percent, and 0 when there is no stake.
                if (CommonCart.BonusPercent == null)
                    return null;
                if (Sum == null)
                    return 0;

                // Solves for the bonus that makes up the given percent of stake plus bonus. With
                // Sum 90 and a percent of 10: 90*10/(100-10) = 10, and 10 is 10% of 90+10.
                return (Sum.Value * CommonCart.BonusPercent.Value) / (100 - CommonCart.BonusPercent.Value);
            }
        }

        /// <summary>
        /// проверяет можно ли сделать ставку
        /// </summary>
        public virtual bool CanItemCheckout()
        {
            // The base rule is only the active flag. The method is virtual, so derived items can
            // add their own conditions.
            return IsActive;
        }
        
        /// <summary>
        /// имя ставки
        /// </summary>
        public string Name
        {
            get { return name; }
            set
            {
                if (name != value)
                {
                    name = value;
                    if (!CommonCart.IsRaiseItemChangesEnabled)
                        RaisePropertyChanged("Name");
                }
            }
        }
        /// <summary>
        /// Символ ставки
        /// </summary>
        public string Symbol
        {
            get { return symbol; }
            set
            {
                if (symbol != value)
                {
                    // The direction is set only when a non-empty symbol is being replaced. The
                    // first assignment leaves SymbolChange as it was. Any later change marks it
                    // Up; this setter never marks Down.
                    if (!string.IsNullOrEmpty(symbol))
                        SymbolChange = ChangeDirection.Up;

                    symbol = value;
                    if (!CommonCart.IsRaiseItemChangesEnabled)
                        RaisePropertyChanged("Symbol");
                }
            }
        }
        /// <summary>
        /// Текущая максимальная сумма
        /// </summary>
        public double MaximumBet
        {
            get { return maximumBet; }
            set
            {
                if (maximumBet != value)
                {
                    // A limit going to or from zero counts as no direction. For example, 0 to 300
                    // gives None, 500 to 300 gives Down, and 300 to 500 gives Up. The direction is
                    // computed before the field is overwritten, because it compares the old value
                    // with the new one.
                    if (maximumBet == 0 || value == 0)
                        MaxChange = ChangeDirection.None;
                    else if (maximumBet > value)
                        MaxChange = ChangeDirection.Down;
                    else
                        MaxChange = ChangeDirection.Up;
                    maximumBet = value;
                    if (!CommonCart.IsRaiseItemChangesEnabled)
                        RaisePropertyChanged("MaximumBet");
                }
            }
        }
        /// <summary>
        /// значение суммы
        /// </summary>
        public Nullable<double> Sum
        {
            get { return sum; }
            set
            {
                // Nullable comparison: going from null to 0.0, or the reverse, counts as a change.
                if (sum != value)
                {
                    sum = value;
                    if (!CommonCart.IsRaiseItemChangesEnabled)
                    {
                        // SumWithoutBonus and PotentialWin are computed from Sum, so bound views
                        // of them are notified together with Sum.
                        RaisePropertyChanged("Sum");
                        RaisePropertyChanged("SumWithoutBonus");
                        RaisePropertyChanged("PotentialWin");
                    }
                }
            }
        }

        /// <summary>
        /// Бонусная сумма
        /// </summary>
        public Nullable<double> Bonus
        {
            get { return bonus; }
            set
            {
                if (bonus != value)
                {
                    bonus = value;
                    if (!CommonCart.IsRaiseItemChangesEnabled)
                    {
                        // Bonus feeds both derived values, so those are announced here as well.
                        RaisePropertyChanged("Bonus");
                        RaisePropertyChanged("SumWithoutBonus");
                        RaisePropertyChanged("PotentialWin");
                    }
                }
            }
        }

        /// <summary>
        /// сумма без учета бонуса
        /// </summary>
        public double SumWithoutBonus
        {
            get
            {
                // The bonus is subtracted whether or not IsBonusEnabled is set. With Sum 100 and
                // Bonus 20 the result is 80.
                if (Sum == null)
                    return 0;
                if (Bonus == null)
                    return Sum.Value;

                // A null Sum yields 0; a null Bonus counts as no bonus.
                return Sum.Value - Bonus.Value;
            }
        }
        /// <summary>
        /// сумма с учетом бонуса
        /// </summary>
        public double TotalSum
        {
            get
            {
                // Each null part counts as zero. With Sum 100 and Bonus 20 the total is 120 when
                // the bonus is enabled and 100 when it is not.
                double ret = 0;
                if (Sum != null)
                    ret += Sum.Value;

                if (IsBonusEnabled && Bonus != null)
                    ret += Bonus.Value;

                return ret;
            }
        }

        /// <summary>
        /// бонус включен\выключен
        /// </summary>
        public bool IsBonusEnabled
        {
            get { return isBonusEnabled; }
            set
            {
                if (isBonusEnabled != value)
                {
                    isBonusEnabled = value;
                    if (!CommonCart.IsRaiseItemChangesEnabled)
                    {
                        RaisePropertyChanged("IsBonusEnabled");
                        // PotentialWin depends on TotalSum, which reads this flag.
                        RaisePropertyChanged("PotentialWin");
                    }
                }
            }
        }

        /// <summary>
        /// Сбрасывает признаки изменений, текущие значения становятся начальными
        /// </summary>
        public void ResetChanges()
        {
            // The FirstCoefficientValue setter already recomputes CoefficientChange, and here the
            // new baseline equals the current value, so that yields None. The explicit reset below
            // also covers the case where the baseline was already equal and the setter did
            // nothing. FirstLinkedValue is assigned directly, because the LinkedValue setter only
            // captures a baseline while it is null.
            FirstCoefficientValue = CoefficientValue;
            FirstLinkedValue = LinkedValue;

            CoefficientChange = ChangeDirection.None;
            SymbolChange = ChangeDirection.None;
            MaxChange = ChangeDirection.None;
        }

        /// <summary>
        /// Начальное значение кэфициента
        /// </summary>
        public double FirstCoefficientValue
        {
            get { return firstCoefficientValue; }
            set
            {
                if (firstCoefficientValue != value)
                {
                    firstCoefficientValue = value;

                    // The direction compares the new baseline with the current value. With
                    // baseline 2.0 and current 1.8 it gives Down. A current value of 0, or one
                    // equal to the baseline, gives None.
                    if (CoefficientValue != 0 &&
                        CoefficientValue != value)
                        CoefficientChange = (FirstCoefficientValue > CoefficientValue) ? ChangeDirection.Down : ChangeDirection.Up;
                    else
                        CoefficientChange = ChangeDirection.None;

                    if (!CommonCart.IsRaiseItemChangesEnabled)
                        RaisePropertyChanged("FirstCoefficientValue");
                    if (!CommonCart.IsRaiseItemChangesEnabled)
                        RaisePropertyChanged("IsCurrentValueEqualsToFirst");
                }
            }
        }

        public bool IsCurrentValueEqualsToFirst
        {
            get
            {
                // Exact double comparison, raised by both coefficient setters so that views stay
                // in step.
                return CoefficientValue == FirstCoefficientValue;
            }
        }
        /// <summary>
        /// Текущее значение коэфициента
        /// </summary>
        public double CoefficientValue
        {
            get { return coefficientValue; }
            set
            {
                // The first non-zero value becomes the baseline before it is stored. At that
                // moment CoefficientValue still reads 0, so the baseline setter yields None.
                // Example: 0 to 1.9 sets baseline 1.9, then 1.9 equals the baseline, so None.
                // Later, 1.9 to 2.1 gives Up and 2.1 to 1.7 gives Down. Setting 0 keeps the old
                // baseline, but the next non-zero value replaces it again.
                if (coefficientValue == 0 && value != 0)
                    FirstCoefficientValue = value;

                if (coefficientValue != value)
                {
                    coefficientValue = value;
                    // Zero or negative values get no direction.
                    if (coefficientValue > 0)
                    {
                        if (value != FirstCoefficientValue)
                            CoefficientChange = (FirstCoefficientValue > CoefficientValue) ? ChangeDirection.Down : ChangeDirection.Up;
                        else
                            CoefficientChange = ChangeDirection.None;
                    }
                    else
                    {
                        CoefficientChange = ChangeDirection.None;
                    }
                   
                    if (!CommonCart.IsRaiseItemChangesEnabled) RaisePropertyChanged("CoefficientValue");
                    if (!CommonCart.IsRaiseItemChangesEnabled) RaisePropertyChanged("IsCurrentValueEqualsToFirst");
                    // Winnings are the total stake times this coefficient, so they are announced
                    // with it.
                    if (!CommonCart.IsRaiseItemChangesEnabled) RaisePropertyChanged("PotentialWin");
                }
            }
        }
        /// <summary>
        /// сумма выигрыша
        /// </summary>
        public double PotentialWin
        {
            // Winnings use the total with the enabled bonus, so toggling IsBonusEnabled changes
            // this value and announces PotentialWin too.
            get { return TotalSum * CoefficientValue; }
        }

        /// <summary>
        /// Поле для ошибки связанное с CheckoutInfo
        /// </summary>
        public int CheckoutError
        {
            get { return checkoutError; }
            // A plain field with no change notification, unlike the surrounding properties.
            set { checkoutError = value; }
        }

        /// <summary>
        /// Изменение коэфициента
        /// </summary>
        public ChangeDirection CoefficientChange
        {
            get { return coefficientChange; }
            set
            {
                if (coefficientChange != value)
                {
                    coefficientChange = value;
                    if (!CommonCart.IsRaiseItemChangesEnabled)
                        RaisePropertyChanged("CoefficientChange");
                }
            }
        }
        /// <summary>
        /// Состояние symbol
        /// </summary>
        public ChangeDirection SymbolChange
        {
            get { return symbolChange; }
            set
            {
                if (symbolChange != value)
                {
                    symbolChange = value;
                    if (!CommonCart.IsRaiseItemChangesEnabled)
                        RaisePropertyChanged("SymbolChange");
                }
            }
        }
        /// <summary>
        /// Состояние максимальный суммы
        /// </summary>
        public ChangeDirection MaxChange
        {
            get { return maxChange; }
            // The setter is protected, so outside code cannot set MaxChange directly; it is
            // changed only through the MaximumBet setter, ResetChanges, or derived classes.
            protected set
            {
                if (maxChange != value)
                {
                    maxChange = value;
                    if (!CommonCart.IsRaiseItemChangesEnabled)
                        RaisePropertyChanged("MaxChange");
                }
            }
        }

        /// <summary>
        /// флаг последняя ли ставка
        /// </summary>
        public bool IsLast
        {
            get { return isLast; }
            set
            {
                if (isLast != value)
                {
                    // Notifies on the same terms as the other item setters: only while the shared
                    // cart flag is false.
                    isLast = value;
                    if (!CommonCart.IsRaiseItemChangesEnabled)
                        RaisePropertyChanged("IsLast");
                }
            }
        }

        #endregion

        #region Интерфейс INotifyPropertyChanged

        /// <summary>
        /// изменяем и передаем флаги изменения
        /// </summary>
        public void RaiseChanges()
        {
            // Works in the opposite mode to the setters: it sends notifications only while the
            // shared flag is true, which is exactly when the setters stay silent. This lets a
            // caller change many values and then refresh bound views once.
            if (!CommonCart.IsRaiseItemChangesEnabled)
                return;

            // IsActive, IsLast and IsBonusEnabled do not appear in this batch.
            RaisePropertyChanged("Name");
            RaisePropertyChanged("Sum");
            RaisePropertyChanged("PotentialWin");
            RaisePropertyChanged("FirstCoefficientValue");
            RaisePropertyChanged("IsCurrentValueEqualsToFirst");
            RaisePropertyChanged("CoefficientValue");
            RaisePropertyChanged("SumWithoutBonus");
            RaisePropertyChanged("Symbol");
            RaisePropertyChanged("MaximumBet");
            RaisePropertyChanged("Bonus");
            RaisePropertyChanged("CheckoutInfo");
            RaisePropertyChanged("CoefficientChange");
            RaisePropertyChanged("SymbolChange");
            RaisePropertyChanged("MaxChange");
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// уведомляем, что что-то изменилось
        /// </summary>
        public void RaisePropertyChanged(string PropertyName)
        {
            // The event is raised with this item as sender, and only when at least one handler is
            // attached.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
        }
        #endregion
    }
}
