/*
 * Holds an account's identity, restriction values, minimum bets, balance figures and
 * payment-password state as plain mutable properties over private fields, with no validation and
 * no derived values. The outer AccountInfo owns one BalanceInfo and one PaypassInfo, both created
 * in its constructor, so a fresh instance can be read through Balance and Paypass without null
 * checks. Every value comes from whatever code calls the setters, and no member reads or computes
 * from another. The Core.BL.Managers import supplies the PaypassStatus enum that PaypassInfo
 * stores.
 */
using Core.BL.Managers;
using System;

namespace Core.BL
{
    public class AccountInfo
    {
        /// <summary>
        /// Возвращает или задаёт тип конечного(возможно) аккаунта.
        /// </summary>        
        public Int64 IdType
        {
            get { return idType; }
            set { idType = value; }
        }
        private Int64 idType;

        /// <summary>
        /// Токен.
        /// </summary>        
        public String upl
        {
            get { return uplValue; }
            set { uplValue = value; }
        }
        /// <summary>
        /// The constructor does not set this field, so upl stays null until assigned, while Login
        /// starts as an empty string.
        /// </summary>
        private String uplValue;


        public String Login
        {
            get { return loginValue; }
            set { loginValue = value; }
        }
        private String loginValue;

        /// <summary>
        /// Id
        /// </summary>        
        public Int64 Id
        {
            get { return idValue; }
            set { idValue = value; }
        }
        private Int64 idValue;

        /// <summary>
        /// Restrict
        /// </summary>        
        public Int64 BlockStatus
        {
            get { return this.blockStatusValue; }
            set { this.blockStatusValue = value; }
        }
        /// <summary>
        /// BlockStatus, like VipRestrict and OnePos below, is a raw Int64 with no range check, so
        /// any assigned value is kept as it is.
        /// </summary>
        private Int64 blockStatusValue;

        /// <summary>
        /// VipRestrict
        /// </summary>        
        public Int64 VipRestrict
        {
            get { return this.vipRestrictValue; }
            set { this.vipRestrictValue = value; }
        }
        private Int64 vipRestrictValue;

        /// <summary>
        /// OnePos
        /// </summary>        
        public Int64 OnePos
        {
            get { return this.onePosValue; }
            set { this.onePosValue = value; }
        }
        private Int64 onePosValue;

        /// <summary>
        /// MinBet
        /// </summary>
        public Double MinBetLive
        {
            get { return this.minBetLiveValue; }
            set { this.minBetLiveValue = value; }
        }
        private Double minBetLiveValue;

        /// <summary>
        /// MinBet
        /// </summary>
        public Double MinBetLine
        {
            get { return this.minBetValue; }
            set { this.minBetValue = value; }
        }
        /// <summary>
        /// MinBetLine has its own field, separate from minBetLiveValue, so setting one minimum bet
        /// never changes the other.
        /// </summary>
        private Double minBetValue;

        /// <summary>
        /// Баланс аккаунта.
        /// </summary>
        public BalanceInfo Balance
        {
            get { return balanceValue; }
            set { balanceValue = value; }
        }

        private BalanceInfo balanceValue;

        public PaypassInfo Paypass
        {
            get { return this.paypassValue; }
            set { this.paypassValue = value; }
        }
        private PaypassInfo paypassValue;

        /// <summary>
        /// Конструктор.
        /// </summary>
        public AccountInfo()
        {
            // Id starts at zero and Login at an empty string, and IdType and the restriction
            // values keep their default of zero.
            Id = 0;
            Login = "";
            // Both nested objects are created here so callers can read Balance.Available or
            // Paypass.Status at once. The setters still accept null, so this holds only until a
            // caller replaces them.
            Balance = new BalanceInfo();
            Paypass = new PaypassInfo();
        }

        /// <summary>
        /// Each amount is an independent Double that starts at zero. Currency starts as null
        /// because no constructor sets it.
        /// </summary>
        public class BalanceInfo
        {
            /// <summary>
            /// Кредитный лимит аккаунта.
            /// </summary>
            public Double Credit
            {
                get { return credit; }
                set { credit = value; }
            }
            private Double credit;

            /// <summary>
            /// Свободный баланс.
            /// </summary>
            public Double Available
            {
                get { return available; }
                set { available = value; }
            }
            private Double available;

            /// <summary>
            /// Размещенные, но не принятые ставки.
            /// </summary>
            public Double CurrentBets
            {
                get { return currentBets; }
                set { currentBets = value; }
            }
            private Double currentBets;

            /// <summary>
            /// Таковой баланс аккаунта.
            /// </summary>
            public Double Total
            {
                // Total has its own field and is not computed from Available, CurrentBets, Credit
                // or Requested. It matches them only if the code that fills this object keeps them
                // in step.
                get { return total; }
                set { total = value; }
            }
            private Double total;

            /// <summary>
            /// Запрошенная для вывода сумма.
            /// </summary>
            public Double Requested
            {
                get { return this.requestedValue; }
                set { this.requestedValue = value; }
            }
            private Double requestedValue;

            /// <summary>
            /// Мотивационный бонус.
            /// </summary>
            public Double Bonus 
            {
                get { return this.bonusValue; }
                set { this.bonusValue = value; }
            }
            private Double bonusValue;

            /// <summary>
            /// Валюта аккаунта.
            /// </summary>
            public String Currency
            {
                get { return this.currencyValue; }
                set { this.currencyValue = value; }
            }
            private String currencyValue;
        }

        /// <summary>
        /// The constructor gives every member a known starting value, so a new account reports
        /// status NA and an empty message until real data is assigned.
        /// </summary>
        public class PaypassInfo
        {
            /// <summary>
            /// Статус платёжного пароля.
            /// </summary>            
            public AuthorizationManager.PaypassStatus Status
            {
                get { return this.statusValue; }
                set { this.statusValue = value; }
            }
            private AuthorizationManager.PaypassStatus statusValue;

            /// <summary>
            /// Сообщение.
            /// </summary>            
            public String Message
            {
                get { return this.messageValue; }
                set { this.messageValue = value; }
            }
            private String messageValue;

            /// <summary>
            /// Дата сброса счетчика попыток ввода.
            /// </summary>            
            public DateTime ResetDate
            {
                get { return this.resetDateValue; }
                set { this.resetDateValue = value; }
            }
            private DateTime resetDateValue;

            /// <summary>
            /// Конструктор.
            /// </summary>
            public PaypassInfo()
            {
                Status = AuthorizationManager.PaypassStatus.NA;
                Message = String.Empty;
                // DateTime.MinValue equals default(DateTime), so this keeps the value the field
                // would hold anyway and makes the starting state explicit.
                ResetDate = DateTime.MinValue;
            }
        }
    }    
}
