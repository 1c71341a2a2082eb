/*
 * Abstract cart fragment for an express bet. On each refresh it shows a hint while the cart holds
 * fewer than two items and rebinds the list adapter to the current items. When the subclass
 * supplies an express, it renders the express's overall coefficient and lets the subclass format
 * the bet limit, then rechecks checkout availability.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using GUIAndroidService;

using Core.BL.Managers;
using Core.BL;
using static Core.BL.LiveCart;
using GUIAndroid.Screens;


namespace GUIAndroid.Screens
{
    public abstract class CommonExpressCartFragment : CommonCartFragment
    {
        #region Fields

        public ListView lv;
        public CommonCartItemsAdapter<CommonCartItem> adapter;
        public EditText etExpressSum;

        protected TextView tvExpressOveralCoefficientValue, tvExpressMaxBetValue, tvExpressMaxBet, tvOdinarsDescription;
        protected LinearLayout llExpressSumContainer;

        #endregion

        #region Methods

        protected abstract CommonBetSystem GetExpress();

        protected override void UpdateData()
        {
            base.UpdateData();

            int count = GetCartItems().Count;
            if (count < 2)
            {
                ShowHint(GetString(Resource.String.cart__express_isnt_complete));
            }
            else
            {
                HideHint();
            }

            adapter.SetData(GetCartItems());
            adapter.NotifyDataSetChanged();

            // A null express skips both updates, so the limit and coefficient views keep whatever
            // they showed before.
            if (GetExpress() != null)
            {
                AdjustBetSumLimit(GetExpress(), tvExpressMaxBetValue);
                tvExpressOveralCoefficientValue.Text = GetExpress().OverallCoefficientValue.ToString();
            }

            AdjustCheckoutButtonAvailability();
        }

        protected abstract void AdjustBetSumLimit(CommonBetSystem item, TextView tvLimit);

        #endregion
    }
}
