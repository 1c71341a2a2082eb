#pragma warning disable 1591

namespace MonoDroid.Pagination
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public class Resource
	{
		static Resource()
		{
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public class Attribute
		{
			
			static Attribute()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute()
			{
			}
		}
		
		public class Color
		{
			public static int pagination_active_page_text;
			public static int pagination_available_page_text;
			public static int pagination_text_selector;
			public static int pagination_unavailable_page_text;
			
			static Color()
			{
				pagination_active_page_text = 2130968576;
				pagination_available_page_text = 2130968577;
				pagination_text_selector = 2130968579;
				pagination_unavailable_page_text = 2130968578;
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Color()
			{
			}
		}
		
		public class Drawable
		{
			
			// aapt resource value: 0x7f020000
			public static int buttons;
			
			// aapt resource value: 0x7f020001
			public static int container;
			
			// aapt resource value: 0x7f020002
			public static int page_buttons;
			
			static Drawable()
			{
				buttons = 2130837504;
				container = 2130837505;
				page_buttons = 2130837506;
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable()
			{
			}
		}
		
		public class Id
		{
			
			public static int btn1;
			
			public static int btn2;
			
			public static int btn3;
			
			public static int btn4;
			
			public static int btn5;
			
			public static int btnNext;
			
			public static int btnPrev;
			
			public static int spPages;
			
			public static int spinnerTarget;
			
			public static int view1;
			
			public static int view2;
			
			public static int view3;
			
			public static int view4;
			
			static Id()
			{
				btn1 = 2131099650;
				btn2 = 2131099652;
				btn3 = 2131099654;
				btn4 = 2131099657;
				btn5 = 2131099659;
				btnNext = 2131099660;
				btnPrev = 2131099649;
				spPages = 2131099655;
				spinnerTarget = 2131099648;
				view1 = 2131099651;
				view2 = 2131099653;
				view3 = 2131099656;
				view4 = 2131099658;
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id()
			{
			}
		}
		
		public class Layout
		{
			
			// aapt resource value: 0x7f030000
			public static int page_spinner;
			
			// aapt resource value: 0x7f030001
			public static int pagination;
			
			static Layout()
			{
				page_spinner = 2130903040;
				pagination = 2130903041;
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout()
			{
			}
		}
		
		public class String
		{
			
			public static int app_name;
			
			static String()
			{
				app_name = 2131034112;
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String()
			{
			}
		}
	}
}
#pragma warning restore 1591
