/*
 * Shows a list of prize entries in a modal alert dialog that has a title and an OK button that
 * closes it. The title and list are passed to the constructor and kept in fields. OnCreateDialog
 * inflates a layout, binds the list to its ListView through PrizeDistributionAdapter, and builds
 * the dialog from them.
 */
using static Core.BL.TotoItem;
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Support.V4.App;
using Android.Widget;
using Android.Views;
using Android.Content;

namespace GUIAndroid.Screens
{
    public class PrizeDistributionDialogFragment : Android.Support.V4.App.DialogFragment
    {
        ListView listView;
        private string mTitle;
        private AlertDialog alertDialog;
        private List<WinList> mPrizeList;

        /// <summary>
        /// Android calls this constructor when it recreates the fragment, so mTitle and mPrizeList
        /// are both left null in that case.
        /// </summary>
        public PrizeDistributionDialogFragment()
        {
        }

        public PrizeDistributionDialogFragment(String title, List<WinList> items)
        {
            mTitle = title;
            mPrizeList = items;
        }
        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            AlertDialog.Builder builder = new AlertDialog.Builder((Activity)this.Activity)
                    .SetTitle(mTitle)
                    .SetPositiveButton(GetString(Resource.String.alert_dialog_ok), (a, l) => Dismiss());
            
            // The root is null because builder.SetView below attaches the inflated view to the
            // dialog.
            View v = ((Activity)this.Activity).LayoutInflater.Inflate(Resource.Layout.PrizeDistributionDialog, null);
            listView = v.FindViewById<ListView>(Resource.Id.ListViewPrizeDistribution);
            // A fragment recreated by Android has no list (it is kept only in a field), so it shows an empty one.
            listView.Adapter = new PrizeDistributionAdapter(this.Activity, mPrizeList ?? new List<WinList>());
            
            builder.SetView(v);

            alertDialog = builder.Create();
            return alertDialog;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

        }
    }
}
