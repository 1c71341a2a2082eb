/*
 * Defines the result type for a checkout status call: event arguments that pair a dictionary of
 * checkout states, keyed by long, with the call error, which goes to the base class. A private
 * holder keeps two optional coefficients and a flag. The dictionary type keeps the serialization
 * constructor so that serialized data can rebuild it.
 */
using System;
using System.Collections.Generic;
using WebSocket4Net;
using fastJSON;
using Core.DL;

namespace Core.BL.Managers
{
	public static partial class CartManager
	{
		#region Transactions

      public partial class GetCheckoutStatusCompletedEventArgs : BaseApiCallCompletedEventArgs
      {
        /// <summary>
        /// Hands the error to the base constructor and stores the status dictionary as it was
        /// passed.
        /// </summary>
        public GetCheckoutStatusCompletedEventArgs (CheckoutStates status, CallError error) : base(error)
        {
          Status = status;
        }

        [Serializable]
        public class CheckoutStates : Dictionary<long, CheckoutState>
        {
          public CheckoutStates()
            : base() { }

          /// <summary>
          /// A Serializable dictionary needs this constructor, because deserialization through
          /// SerializationInfo rebuilds the entries with it.
          /// </summary>
          public CheckoutStates(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }
        }
      }

		#endregion

        private class CoefficientValues
        {
            private double? first;
            private double? second;
            private bool flag;
            public double? First
            {
                get
                {
                    return first;
                }
                set
                {
                    first = value;
                }
            }
            public double? Second
            {
                get
                {
                    return second;
                }
                set
                {
                    second = value;
                }
            }
            public bool Flag
            {
                get
                {
                    return flag;
                }
                set
                {
                    flag = value;
                }
            }
            /// <summary>
            /// Either coefficient may be null, and the setters store every value unchecked.
            /// </summary>
            public CoefficientValues(double? first, double? second, bool flag)
            {
                First = first;
                Second = second;
                Flag = flag;
            }
        }
    }
}
