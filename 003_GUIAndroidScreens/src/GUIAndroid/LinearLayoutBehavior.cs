/*
 * Hides or shows a LinearLayout child of a CoordinatorLayout as a nested vertical scroll moves its
 * content, by changing only the child's visibility.
 */
using Android.Content;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Support.V4.View.Animation;

namespace GUIAndroid
{
    [Register("GUIAndroid.LinearLayoutBehavior")]
    public class LinearLayoutBehavior : CoordinatorLayout.Behavior
    {
        static LookupTableInterpolator INTERPOLATOR = new FastOutSlowInInterpolator();

        bool hideNow;
        public LinearLayoutBehavior(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public override bool OnStartNestedScroll(CoordinatorLayout coordinatorLayout, Java.Lang.Object child, View directTargetChild, View target, int nestedScrollAxes)
        {
            // Accepting every vertical nested scroll is what makes the layout call OnNestedScroll
            // for it; other axes are left to the base behavior.
            return nestedScrollAxes == ViewCompat.ScrollAxisVertical || base.OnStartNestedScroll(coordinatorLayout, child, directTargetChild, target, nestedScrollAxes);
        }

        public override void OnNestedScroll(CoordinatorLayout coordinatorLayout, Java.Lang.Object child, View target, int dxConsumed, int dyConsumed, int dxUnconsumed, int dyUnconsumed)
        {
            base.OnNestedScroll(coordinatorLayout, child, target, dxConsumed, dyConsumed, dxUnconsumed, dyUnconsumed);

            if (hideNow)
                return;

            // A positive dyConsumed means the scrolling view moved its content downward, e.g.
            // dyConsumed 12 with a visible child hides it.
            if (dyConsumed > 0 && (child as View).Visibility == ViewStates.Visible)
            {
                HideView(child as LinearLayout);
                return;
            }
            // A negative dyConsumed, e.g. -8, brings the child back only if it is not already
            // visible.
            if (dyConsumed < 0 && (child as View).Visibility != ViewStates.Visible)
            {
                ShowView(child as LinearLayout);
            }
        }

        private void HideView(LinearLayout view)
        {
            view.Visibility = ViewStates.Gone;
        }

        private void ShowView(LinearLayout view)
        {
            view.Visibility = ViewStates.Visible;
        }
    }
}
