// Stand-in for XamDroid.ExpandableRecyclerView's generated Resource class: the members GUIAndroid's Resource.UpdateIdValues() assigns.
#pragma warning disable 1591

namespace XamDroid.ExpandableRecyclerView
{
	/// <summary>The library's resource ids; the app's Resource.UpdateIdValues() overwrites them with the app's own.</summary>
	public partial class Resource
	{
		static Resource()
		{
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}

		public partial class Attribute
		{
			public static int layoutManager = 2130771968;
			public static int reverseLayout = 2130771969;
			public static int spanCount = 2130771970;
			public static int stackFromEnd = 2130771971;

			static Attribute()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
		}

		public partial class Dimension
		{
			public static int item_touch_helper_max_drag_scroll_per_frame = 2131165184;
			public static int item_touch_helper_swipe_escape_max_velocity = 2131165185;
			public static int item_touch_helper_swipe_escape_velocity = 2131165186;

			static Dimension()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
		}

		public partial class Id
		{
			public static int item_touch_helper_previous_elevation = 2131427328;

			static Id()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
		}

		public partial class String
		{
			public static int library_name = 2131230720;

			static String()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
		}

		public partial class Styleable
		{
			public static int[] RecyclerView = new int[0];
			public static int RecyclerView_android_orientation;
			public static int RecyclerView_layoutManager;
			public static int RecyclerView_reverseLayout;
			public static int RecyclerView_spanCount;
			public static int RecyclerView_stackFromEnd;

			static Styleable()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
		}
	}
}
