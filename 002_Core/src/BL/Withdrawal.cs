/*
 * Describes one withdrawal request: amount, payee name, optional address, status and a flag saying
 * whether it can still be cancelled. All fields except that flag are fixed by the constructor.
 * Date is shifted to the user's time zone on each read, in the same way as in Operation.
 */
using System;
using Core.BL.Managers;

namespace Core.BL
{
    [Serializable]
    public class Withdrawal
    {
        #region Withdrawal Status
        /// <summary>
        /// Verify equals Pending (0) and Ready equals Completed (3), while Error takes 4, the value
        /// after Completed.
        /// </summary>
        public enum WithdrawalStatus
        {
            Pending,
            Canceled,
            Expired,
            Completed,
            // The names the app uses: being checked, paid, failed.
            Verify = Pending,
            Ready = Completed,
            Error = 4
        }
        #endregion

        private DateTime date;
        
        public long Id
        {
            get;
            private set;
        }

        public string Comment { get; private set; }

        public double Amount { get; private set; }

        public string Name { get; private set; }

        public string Address { get; private set; }

        public DateTime Date
        {
            get
            {
                // The raw time is taken as being at a 180-minute offset; a 240-minute zone, for
                // example, shows it 60 minutes later.
                return date.AddMinutes(TimeZoneManager.CurrentTimeZone.ZoneTotalMinutes - 180 /* Смещение сервера */);    
            }
            set { date = value; }
        }

        public Withdrawal.WithdrawalStatus Status
        {
            get;
            private set;
        }

        /// <summary>
        /// This is the only member that can be changed after construction.
        /// </summary>
        public bool IsCancellable { get; set; }

        /// <summary>
        /// Address may be omitted and then stays null.
        /// </summary>
        public Withdrawal(long id, string comment, double amount, string name, WithdrawalStatus status, DateTime date, string address = null)
        {
            Id = id;
            Comment = comment;
            Amount = amount;
            Name = name;
            Status = status;
            Date = date;
            Address = address;
        }
    }
}
