/*
 * Serializable holder that gathers a completed cart checkout's cart, request details, mode and
 * summary figures into one object.
 */
using System;
using Core.BL;
using Core.BL.Managers;
using System.Collections.Generic;
namespace GUIAndroid.Screens {


    [Serializable]
    public class CommonCheckoutedItems {
        public CommonCart SuccessCart;
        public CartManager.CommonCheckoutCompletedEventArgs.RequestInfo Request;
        public Dictionary<long, CommonCartItem> SingleItems;
        public CheckoutMode CheckoutMode;

        public double ComplexSum;

        public double ComplexOveralCoefficient;

        public string BetTypeName;
        /// <summary>
        /// Only the single-item dictionary is created here, so it starts empty rather than null;
        /// the other reference fields stay null until a caller sets them.
        /// </summary>
        public CommonCheckoutedItems () {
            SingleItems = new Dictionary<long, CommonCartItem> ();
        }
    }
}
