/*
 * Places fragments into the MainFrame container of a sliding-menu activity and relays drawer open
 * and close events to assignable callbacks. SwitchScreens either pushes the new fragment onto the
 * back stack or, for a root screen, first empties the stack so Back cannot return to earlier
 * screens.
 */
using System;
using Android.OS;
using Core;
using Android.Support.V7.Widget;
using Android.Support.V4.Widget;
using Android.Runtime;
using Android.Net;
using Android.Support.V7.App;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Views.Animations;
using Android.Views;
using Android.Text;
using Android.Support.V4.App;

namespace GUIAndroid.Screens
{
	[Activity (Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.KeyboardHidden)]			
	public class CommonFragmentScreen : SlidingMenuActivity
	{
		/// <summary>
		/// Returns the value of Commit, which is the back stack entry id when the transaction was
		/// added to the back stack and a negative number otherwise, so root switches return a
		/// negative result.
		/// </summary>
		protected int SwitchScreens(Android.Support.V4.App.Fragment fragment, bool animated = true, bool isRoot = false, string tag = null)
		{
			var transaction = SupportFragmentManager.BeginTransaction ();
			if (animated)
			{
				int inAnimation, outAnimation, inAnimationPop, outAnimationPop;
				getAnimationsFor (fragment, out inAnimation, out outAnimation, out inAnimationPop, out outAnimationPop);
				transaction.SetCustomAnimations (inAnimation, outAnimation, inAnimationPop, outAnimationPop);
			}

			if (tag != null)
				transaction.Replace (Resource.Id.MainFrame, fragment, tag);
			else
				transaction.Replace (Resource.Id.MainFrame, fragment);

			// The stack is emptied before this transaction is committed, so the new root fragment
			// is never added to the back stack.
			if (isRoot)
				cleanStackUI ();
			else
				transaction.AddToBackStack (null);

			return transaction.Commit ();
		}


		void cleanStackUI()
		{
			var count = SupportFragmentManager.BackStackEntryCount;
			// Re-reads the count after each synchronous pop and loops until no entries remain.
			while (count > 0)
			{
				var res = SupportFragmentManager.PopBackStackImmediate ();
				count = SupportFragmentManager.BackStackEntryCount;
			}
		}

		void getAnimationsFor(Android.Support.V4.App.Fragment fragment, out int inAnimation, out int outAnimation, out int inAnimationPop,out int outAnimationPop)
		{
			// Only the default branch exists, so every fragment type slides in from the right when
			// pushed and from the left when popped.
			switch (fragment.GetType ().Name) 
			{
				default:
					inAnimation = Resource.Animation.CommonAnimationSlideInRight;
					outAnimation = Resource.Animation.CommonAnimationSlideOutLeft;
					inAnimationPop = Resource.Animation.CommonAnimationSlideInLeft; 
					outAnimationPop = Resource.Animation.CommonAnimationSlideOutRight;
					break;
			}
		}

		/// <summary>
		/// These start as empty delegates, so the drawer overrides can invoke them with no handler
		/// attached.
		/// </summary>
		public Action DrawerOpened = delegate { };
		public Action DrawerClosed = delegate { };

		protected override void OnDrawerOpened (object sender, ActionBarDrawerEventArgs e)
		{
			base.OnDrawerOpened (sender, e);
			DrawerOpened ();
		}
		protected override void OnDrawerClosed (object sender, ActionBarDrawerEventArgs e)
		{
			base.OnDrawerClosed (sender, e);
			DrawerClosed ();
		}
	}
}
