/*
 * Serves a fixed set of fragments to a view pager, and gives each page an upper-cased title taken
 * from the titles array at the same position.
 */
using System.Linq;
using Android.Runtime;
using Android.Support.V4.App;
using Java.Lang;

namespace GUIAndroid.Screens
{
	public class CartPagerAdapter : FragmentPagerAdapter
	{
		private string[] _titles;
		private Fragment[] _pages;
		private int _count;

		public CartPagerAdapter(string[] titles, Fragment[] pages, FragmentManager fm) : base(fm)
		{
			_titles = titles;
			_pages = pages;
			// The count comes from the pages alone, so the titles array must be at least as long,
			// or GetPageTitleFormatted throws for later positions.
			_count = _pages.Count();
		}

		public override Fragment GetItem(int position)
		{
			return _pages[position];
		}

		public override int Count
		{
			get { return _count; }
		}

		public override ICharSequence GetPageTitleFormatted(int position)
		{
			return new String(_titles[position].ToUpper());
		}
	}
}
