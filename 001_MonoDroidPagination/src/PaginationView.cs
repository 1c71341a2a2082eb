/*
 * Renders a compact pager control. Init inflates the pagination layout into this view, wires five
 * page buttons, previous/next buttons and a spinner, and labels them for a 1-based active page. A
 * click is reported through PageClicked with the target page number, which is read from the
 * clicked button's Tag. With up to five pages each page gets its own button. With more pages, the
 * buttons show the first two and last two pages, and a spinner in the middle slot lists the pages
 * in between. Init must be called before use, and again whenever the page count or active page
 * changes.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MonoDroid.Pagination
{
    public class PaginationView : LinearLayout
    {
        /// <summary>
        /// Number of page buttons in the layout, and also the page count above which the spinner
        /// replaces the middle button.
        /// </summary>
        private const int BUTTONS_COUNT = 5;
        private TextView btnPrev;
        private TextView btnNext;
        private List<TextView> btnPages;
        private List<View> vDelimiters;
        private Spinner spPages;
        private int activePageIndex;
        private int pagesCount;
        public event EventHandler<int> PageClicked;
        /// <summary>
        /// Both values are written only after Init passes validation, so a call with fewer than two
        /// pages leaves them unchanged.
        /// </summary>
        public long ActivePageIndex { get { return activePageIndex; } }
        public long PagesCount { get { return pagesCount; } }
        private readonly Context _context;

        public PaginationView(IntPtr handle, JniHandleOwnership transfer)
            : base(handle, transfer)
        {

        }

        public PaginationView(Context context) : base(context)
        {
            _context = context;
        }

        public PaginationView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            _context = context;
        }

        public PaginationView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            _context = context;
        }

        /// <summary>
        /// Inflates without attaching to parent, so the caller decides where the returned layout
        /// goes; Init adds it to this view itself.
        /// </summary>
        public static LinearLayout Create(ViewGroup parent, LayoutInflater inflater)
        {
            return (LinearLayout)inflater.Inflate(Resource.Layout.pagination, parent, false);
        }

        private void OnPageClicked(object sender, EventArgs e)
        {
            if (PageClicked != null)
            {
                TextView tv = sender as TextView;
                // Each button's Tag holds the 1-based target page, and -1 marks a placeholder that
                // must not raise the event.
                int pageIndex = (int)tv.Tag;
                if (pageIndex > -1)
                    PageClicked(this, pageIndex);
            }
        }
        
        /// <summary>
        /// Counts ItemSelected events on the current spinner so the first one, raised while the
        /// spinner loads rather than by the user, is ignored; reset on every Init.
        /// </summary>
        int _spinnerSelectedCounterFix = 0;
        public void Init(int pagesCount, int activePageIndex)
        {
            _spinnerSelectedCounterFix = 0;

            // Discards the previously inflated layout so repeated Init calls do not stack copies
            // of the pager.
            RemoveAllViews();
            var inflater = LayoutInflater.From(Context);
            AddView(Create(this, inflater));

            btnPages = new List<TextView>();
            TextView btn = FindViewById<TextView>(Resource.Id.btn1);
            btn.Click += OnPageClicked;
            btnPages.Add(btn);
            btn = FindViewById<TextView>(Resource.Id.btn2);
            btn.Click += OnPageClicked;
            btnPages.Add(btn);
            btn = FindViewById<TextView>(Resource.Id.btn3);
            btn.Click += OnPageClicked;
            btnPages.Add(btn);
            btn = FindViewById<TextView>(Resource.Id.btn4);
            btn.Click += OnPageClicked;
            btnPages.Add(btn);
            btn = FindViewById<TextView>(Resource.Id.btn5);
            btn.Click += OnPageClicked;
            btnPages.Add(btn);
            vDelimiters = new List<View>();
            vDelimiters.Add(FindViewById<View>(Resource.Id.view1));
            vDelimiters.Add(FindViewById<View>(Resource.Id.view2));
            vDelimiters.Add(FindViewById<View>(Resource.Id.view3));
            vDelimiters.Add(FindViewById<View>(Resource.Id.view4));
            btnPrev = FindViewById<TextView>(Resource.Id.btnPrev);
            btnNext = FindViewById<TextView>(Resource.Id.btnNext);
            btnNext.Click += OnPageClicked;
            btnPrev.Click += OnPageClicked;
            spPages = FindViewById<Spinner>(Resource.Id.spPages);
            
            if (pagesCount < 0)
                throw new InvalidDataException("Negative pages count specified");
            // A pager with zero or one page has nothing to navigate, so the whole control is
            // hidden before the index checks run.
            if (pagesCount < 2)
            {
                Visibility = ViewStates.Gone;
                return;
            }
            else
                Visibility = ViewStates.Visible;
            if (activePageIndex < 1)
                throw new InvalidDataException(string.Format("Invalid active page index specified {0}", activePageIndex));
            if (pagesCount < activePageIndex)
                throw new InvalidDataException(string.Format("Wrong active page index specified {0} (greater than pages count {1})", activePageIndex, pagesCount));

            this.pagesCount = pagesCount;
            this.activePageIndex = activePageIndex;
            btnNext.Enabled = activePageIndex < pagesCount && pagesCount > 1;
            btnPrev.Enabled = activePageIndex > 1 && pagesCount > 1;
            // Prev and Next report the neighbouring page; when that page falls outside
            // 1..pagesCount, the button was disabled just above.
            btnPrev.Tag = this.activePageIndex - 1;
            btnNext.Tag = this.activePageIndex + 1;
            
            int pageNumber;
            if (pagesCount <= BUTTONS_COUNT)
            {
                for (int i = 0; i < BUTTONS_COUNT; i++)
                {
                    pageNumber = i + 1;
                    btn = btnPages[i];
                    if (pageNumber == activePageIndex)
                        btn.Selected = true;
                    btn.Tag = pageNumber;
                    btn.Text = pageNumber.ToString();
                    btn.Visibility = pageNumber > pagesCount ? ViewStates.Gone : ViewStates.Visible;
                    // A button beyond pagesCount is hidden together with the delimiter at the same
                    // index; the fifth button has no delimiter of its own.
                    if (pageNumber > pagesCount && i < BUTTONS_COUNT - 1)
                        vDelimiters[i].Visibility = ViewStates.Gone;
                }
                spPages.Visibility = ViewStates.Gone;
            }
            else
            {
                int pageIndex;
                for (int i = 0; i < BUTTONS_COUNT; i++)
                {
                    btn = btnPages[i];
                    // The slots map to pages 1, 2, 3, pagesCount-1 and pagesCount; for example, 8
                    // pages give 1, 2, 3, 7, 8.
                    if (i == 4)
                        pageIndex = pagesCount;
                    else if (i == 3)
                        pageIndex = pagesCount - 1;
                    else
                        pageIndex = i + 1;
                    // The third slot becomes a non-clickable placeholder with Tag -1.
                    if (pageIndex == 3)
                    {
                        btn.Text = "...";
                        btn.Tag = -1;
                    }
                    else
                    {
                        btn.Text = pageIndex.ToString();
                        btn.Tag = pageIndex;
                    }
                    btn.Visibility = ViewStates.Visible;
                    // The placeholder is also selected when the active page lies in the range
                    // covered by the spinner, 3 through pagesCount-2.
                    if (pageIndex == activePageIndex || (activePageIndex > 2 && activePageIndex < (pagesCount - 1) && pageIndex == 3))
                        btn.Selected = true;
                }
                spPages.Visibility = ViewStates.Visible;
                List<string> pages = new List<string>();
                pages.Add("...");
                // Position 0 is a placeholder and positions 1 onward hold pages 3 to pagesCount-2,
                // so position p means page p+2; with 8 pages the list is ..., 3, 4, 5, 6.
                pages.AddRange(Enumerable.Range(3, pagesCount - 4).Select(x => x.ToString()));
                ArrayAdapter<string> adapter = new ArrayAdapter<string>(_context, Resource.Layout.page_spinner, pages.ToArray());
                spPages.Adapter = adapter;
                if (activePageIndex > 2 && activePageIndex < (pagesCount - 1))
                {
                    // Active page 5 of 8 selects position 3, which is the entry 5.
                    spPages.SetSelection(activePageIndex - 2);
                    spPages.Selected = true;
                }
                spPages.ItemSelected += (sender, e) =>
                {
                    // For an ArrayAdapter the item id equals the position, so id 0 (the
                    // placeholder) is ignored and id 3 reports page 5.
                    if (e.Id > 0 && _spinnerSelectedCounterFix > 0)
                    {/*spinner loading fix*/
                        if (PageClicked != null)
                        {
                            PageClicked(this, (int)e.Id + 2);
                        }
                    }
                    _spinnerSelectedCounterFix++;
                };
                // Hides the third button so the spinner takes its place in the row.
                btnPages[BUTTONS_COUNT - 3].Visibility = ViewStates.Gone;
            }
        }
    }
}
