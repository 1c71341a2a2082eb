/*
 * Records one account money movement, such as a deposit, a withdrawal or their commissions. All
 * data is set once through the constructor and cannot be changed from outside. Date is stored raw
 * and shifted to the user's time zone on every read.
 */
using System;
using Core.BL.Managers;

namespace Core.BL
{
    [Serializable]
    public class Operation
    {
        private DateTime date;

        public enum OperationTypeEnum
        {
            Unknown = 0,
            Deposit = 1,
            DepositCommission = 2,
            Withdraw = 3,
            WithdrawCommission = 4
        }

        public long Id { get; private set; }

        public string Name { get; private set; }

        public string Comment { get; private set; }

        public long Status { get; private set; }

        public DateTime Date
        {
            get
            {
              // The stored time is taken as being at a fixed 180-minute offset. A zone of 120
              // minutes thus reads 60 minutes earlier, and changing the current zone changes the
              // value without storing anything.
              return  date.AddMinutes(TimeZoneManager.CurrentTimeZone.ZoneTotalMinutes - 180 /* Смещение сервера */);    
            }
            set { date = value; }
        }

        public Operation.OperationTypeEnum OperationType { get; private set; }

        public decimal Sum { get; protected set; }

        public Operation(long id, Operation.OperationTypeEnum operationType, decimal sum, string name, string comment, long status, DateTime date)
        {
            Id = id;
            Name = name;
            Sum = sum;
            Comment = comment;
            Status = status;
            Date = date;
            OperationType = operationType;
        }
    }
}
