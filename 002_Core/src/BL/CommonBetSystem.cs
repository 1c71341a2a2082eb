/*
 * Holds one bet system's stake, bonus, coefficient and maximum-bet state for data binding, and
 * records which way the coefficient and maximum bet moved. Setters store a value only when it
 * really changes, then raise PropertyChanged for it and for the derived values that depend on it.
 * Most of these events fire only while CommonCart.IsRaiseItemChangesEnabled is true. Sum and Bonus
 * feed TotalSum, SumWithoutBonus and PotentialWin. The first nonzero OverallCoefficientValue
 * becomes the FirstCoefficientValue baseline that later values are compared against; ResetChanges
 * makes the current value the new baseline.
 */
namespace Core.BL
{
	using System;
	using System.ComponentModel;
	using static Core.BL.Managers.CartManager;
	using fastJSON;

	[Serializable]
	public class CommonBetSystem : INotifyPropertyChanged
	{
		public long Id { get; set; }

		public string Name { get; set; }

		public long VariantsCount { get; set; }

		public long ExpressSize { get; set; }

		public long BetsCount { get; set; }

		public long RequestInfo { get; set; }

		protected CheckoutState checkoutInfo;
		protected double firstCoefficientValue;
		protected bool isBonusEnabled;
		protected double maximumBet;
		protected double overallCoefficientValue;
		protected ChangeDirection coefficientChange;
		protected ChangeDirection maxChange;
		/// <summary>
		/// Sum and Bonus start at zero rather than null, so derived totals read 0 until set.
		/// </summary>
		protected double? sum = 0;
		protected double? bonus = 0;

		public CommonBetSystem()
			: base()
		{
			this.CheckoutInfo = CheckoutState.NA;
		}

		public CheckoutState CheckoutInfo
		{
			get
			{
				return this.checkoutInfo;
			}

			set
			{
				if (this.checkoutInfo != value)
				{
					this.checkoutInfo = value;
					// Raised by name so bound views see the new checkout state.
					this.OnPropertyChanged("CheckoutInfo");
				}
			}
		}

		public double? BonusMax
		{
			get
			{
				// Null BonusPercent gives null and null Sum gives 0; otherwise Sum * p / (100 -
				// p), e.g. Sum 100 at 20 percent gives 100 * 20 / 80 = 25.
				return CommonCart.BonusPercent == null ? (double?)null : this.Sum == null ? 0.0 : this.Sum.Value * CommonCart.BonusPercent.Value / (100 - CommonCart.BonusPercent.Value);
			}
		}

		public double FirstCoefficientValue
		{
			get
			{
				return this.firstCoefficientValue;
			}

			set
			{
				if (this.firstCoefficientValue != value)
				{
					this.firstCoefficientValue = value;

					// A zero overall value means no coefficient has been received yet, so no
					// direction is shown; otherwise Down when the baseline is above the current
					// value, e.g. first 2.0 and overall 1.8.
					if (this.OverallCoefficientValue == value || this.OverallCoefficientValue == 0)
					{ 
						this.CoefficientChange = ChangeDirection.None;
					}
					else
					{
						this.CoefficientChange = this.FirstCoefficientValue > this.OverallCoefficientValue ? ChangeDirection.Down : ChangeDirection.Up;
					}

					if (CommonCart.IsRaiseItemChangesEnabled)
					{
						this.OnPropertyChanged("FirstCoefficientValue");
					}

					if (CommonCart.IsRaiseItemChangesEnabled)
					{
						this.OnPropertyChanged("IsCurrentValueEqualsToFirst");
                    }
				}
			}
		}

		public bool IsCurrentValueEqualsToFirst
		{
			get { return this.OverallCoefficientValue == this.FirstCoefficientValue; }
		}

		public void ResetChanges()
		{
			// Setting the baseline to the current value already yields None; the explicit
			// assignments also cover the case where the values were equal and the setter skipped.
			this.FirstCoefficientValue = this.OverallCoefficientValue;
			this.CoefficientChange = ChangeDirection.None;
			this.MaxChange = ChangeDirection.None;
		}

		public double? Sum
		{
			get
			{
				return this.sum;
			}

			set
			{
				if (this.sum != value)
				{
					this.sum = value;
					// Unlike the other setters, these events are raised even when
					// CommonCart.IsRaiseItemChangesEnabled is false, so stake edits always reach
					// bound views.
					if (this.PropertyChanged != null)
					{
						this.PropertyChanged(this, new PropertyChangedEventArgs("PotentialWin"));
                        this.PropertyChanged(this, new PropertyChangedEventArgs("SumWithoutBonus"));
                        this.PropertyChanged(this, new PropertyChangedEventArgs("TotalSum"));
						this.PropertyChanged(this, new PropertyChangedEventArgs("Sum"));
					}
				}
			}
		}

		public double? Bonus
		{
			get
			{
				return this.bonus;
			}

			set
			{
				if (this.bonus != value)
				{
					this.bonus = value;
					if (CommonCart.IsRaiseItemChangesEnabled && this.PropertyChanged != null)
					{
						this.PropertyChanged(this, new PropertyChangedEventArgs("PotentialWin"));
                        this.PropertyChanged(this, new PropertyChangedEventArgs("SumWithoutBonus"));
                        this.PropertyChanged(this, new PropertyChangedEventArgs("TotalSum"));
					}
				}
			}
		}

		public double SumWithoutBonus
		{
			get
			{
				var b = this.Bonus;

				if (this.Sum == null)
				{
					return 0.0;
				}

				// A null Bonus counts as no bonus.
				return this.Sum.Value - (b ?? 0.0);
			}
		}

		public double TotalSum
		{
			get
			{
				var total = 0.0;

				if (this.Sum != null)
				{
					total += this.Sum == null ? 0 : this.Sum.Value;
				}

				// Bonus is added only while enabled, e.g. Sum 100 plus Bonus 25 gives 125, or 100
				// when disabled.
				if (this.IsBonusEnabled == true)
				{
					if (this.Bonus != null)
					{
						total += this.Bonus == null ? 0 : this.Bonus.Value;
					}
				}

				return total;
			}
		}

        public bool IsBonusEnabled
        {
			get
			{
				return this.isBonusEnabled;
			}

			set
			{
				if (this.isBonusEnabled != value)
				{
					this.isBonusEnabled = value;

					if (CommonCart.IsRaiseItemChangesEnabled)
					{
						this.OnPropertyChanged("IsBonusEnabled");
						this.OnPropertyChanged("PotentialWin");
					}
				}
			}
        }

        public double MaximumBet
        {
			get
			{
				return this.maximumBet;
			}

			set
			{
				if (this.maximumBet != value)
				{
					// No direction is recorded for the first nonzero value; after that, e.g. 500
					// to 400 gives Down.
					if (this.maximumBet != 0)
					{
						this.MaxChange = this.maximumBet > value ? ChangeDirection.Down : ChangeDirection.Up;
					}

					this.maximumBet = value;

					if (CommonCart.IsRaiseItemChangesEnabled)
					{
						this.OnPropertyChanged("MaximumBet");
					}
				}
			}
        }

        public double OverallCoefficientValue
        {
			get
			{
				return this.overallCoefficientValue;
			}

			set
			{
				// The first nonzero coefficient becomes the baseline before the comparison below,
				// so it yields None rather than a direction.
				if (this.overallCoefficientValue == 0 && value != 0)
				{
					this.FirstCoefficientValue = value;
				}

				if (this.overallCoefficientValue != value)
				{
					// Later values are compared to the baseline, not to the previous value, so
					// returning to the baseline resets the direction to None.
					if (this.overallCoefficientValue > 0)
					{
						if (value != this.FirstCoefficientValue)
						{
							this.CoefficientChange = this.FirstCoefficientValue > value ? ChangeDirection.Down : ChangeDirection.Up;
						}
						else
						{
							this.CoefficientChange = ChangeDirection.None;
						}
					}
					else
					{
						this.CoefficientChange = ChangeDirection.None;
					}

					this.overallCoefficientValue = value;

					if (CommonCart.IsRaiseItemChangesEnabled)
					{
						this.OnPropertyChanged("PotentialWin");
					}

					if (CommonCart.IsRaiseItemChangesEnabled)
					{
						this.OnPropertyChanged("OverallCoefficientValue");
					}

					if (CommonCart.IsRaiseItemChangesEnabled)
					{
						this.OnPropertyChanged("IsCurrentValueEqualsToFirst");
					}
				}
			}
        }

        public ChangeDirection CoefficientChange
        {
			get
			{
				return this.coefficientChange;
			}

			set
			{
				if (this.coefficientChange != value)
				{
					this.coefficientChange = value;

					if (CommonCart.IsRaiseItemChangesEnabled)
					{
						this.OnPropertyChanged("CoefficientChange");
					}
				}
			}
        }

        public ChangeDirection MaxChange
        {
			get
			{
				return this.maxChange;
			}

			protected set
			{
				if (this.maxChange != value)
				{
					this.maxChange = value;

					if (CommonCart.IsRaiseItemChangesEnabled)
					{
						this.OnPropertyChanged("MaxChange");
					}
				}
			}
        }

        public double PotentialWin
        {
			get
			{
				// With Sum 100, enabled Bonus 25 and coefficient 2.0 this gives 125 * 2.0 = 250.
				return this.TotalSum * this.OverallCoefficientValue;
			}
        }

        public CartCheckoutCompletedEventArgs.CartSystemStatus CheckoutError { get; set; }

        public override string ToString()
        {
            // Drops the first eight characters of Name; a null or empty Name gives null.
            return string.IsNullOrEmpty(this.Name) ? null : this.Name.Substring(8);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string p)
        {
            if (this.PropertyChanged != null)
            {
                // Blank property names are ignored, so no all-properties notification is ever
                // raised from here.
                if (!string.IsNullOrWhiteSpace(p))
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs(p));
                }
            }
        }

        /// <summary>
        /// Re-announces stored and derived properties so bound views refresh at once; does nothing
        /// while item change raising is disabled.
        /// </summary>
        public void RaiseChanges()
        {
            if (!CommonCart.IsRaiseItemChangesEnabled)
            {
                return;
            }

            this.OnPropertyChanged("CheckoutInfo");
            this.OnPropertyChanged("MaximumBet");
            this.OnPropertyChanged("FirstCoefficientValue");
            this.OnPropertyChanged("Bonus");
            this.OnPropertyChanged("IsCurrentValueEqualsToFirst");
            this.OnPropertyChanged("PotentialWin");
            this.OnPropertyChanged("CoefficientChange");
            this.OnPropertyChanged("MaxChange");
            this.OnPropertyChanged("BonusMax");
            this.OnPropertyChanged("Name");
            this.OnPropertyChanged("BetsCount");
        }
    }
}
