/*
 * Binds betting-coefficient data into an expandable RecyclerView: each parent is a named group
 * container, and each child is a GroupsRow whose cells are rebuilt from scratch on every bind.
 * Child binding clears the row's LinearLayout and adds an optional title. It then lays out each
 * group's coefficients in rows of at most four cells, folding a handicap cell into the header of a
 * following under/over cell. Values that changed within the last five seconds flash blue or red
 * and fade to their normal color. Under/over cells raise CoefficientClicked with their
 * coefficient.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using XamDroid.ExpandableRecyclerView;
using System.Collections.Generic;
using Core.BL;
using Android.Support.V7.Widget;
using Android.Graphics;
using Android.Animation;
using Android.Support.V4.Content;
using Android.Views.Animations;
using Android.OS;

namespace GUIAndroid.Screens
{
		
	public class CoefficientsExpandableAdapter : ExpandableRecyclerAdapter<CoefficientsExpandableAdapter.ContainerViewHolder, CoefficientsExpandableAdapter.CoefficientsViewHolder>
	{

		/// <summary>
		/// Raised only from under/over value cells, carrying the coefficient of the tapped cell.
		/// </summary>
		public event EventHandler<BetCoefficient> CoefficientClicked;


		private LayoutInflater _inflater;

		public CoefficientsExpandableAdapter (Context context, List<IParentObject> itemList) 
			: base(context, itemList)
		{
			_inflater = LayoutInflater.From (context);
		}
			
		public override ContainerViewHolder OnCreateParentViewHolder (ViewGroup parentViewGroup)
		{
			View v = _inflater.Inflate (Resource.Layout.EventNoSetsContainerView, parentViewGroup, false);
			ContainerViewHolder cvh = new ContainerViewHolder (v);
			return cvh;
		}

		public override CoefficientsViewHolder OnCreateChildViewHolder (ViewGroup childViewGroup)
		{
			View v = _inflater.Inflate (Resource.Layout.EventCoefficientItem, childViewGroup, false);
			CoefficientsViewHolder cvh = new CoefficientsViewHolder (v);
			return cvh;
		}

		public override void OnBindParentViewHolder (ContainerViewHolder parentViewHolder, int position, object parentObject)
		{
			// Parent objects are bound as GroupsContainerWrapper, and the wrapped container
			// supplies the title text.
			SportEvent.GroupsContainer container = (parentObject as CommonBetsEventValuesWrapper.GroupsContainerWrapper).obj;

			parentViewHolder.Name.Text = container.Name;

			// Stripes by index in the base-class parent list: indexes 0, 2, 4 get groupCell1 and
			// odd indexes get groupCell2.
			if (_parentItemList.IndexOf (parentObject as IParentObject) % 2 == 0) 
				parentViewHolder.ItemView.SetBackgroundResource (Resource.Drawable.coefficientsTable_groupCell1);
			else
				parentViewHolder.ItemView.SetBackgroundResource (Resource.Drawable.coefficientsTable_groupCell2);

		}

		public override void OnBindChildViewHolder (CoefficientsViewHolder childViewHolder, int position, object childObject)
		{
			SportEvent.GroupsRow row = (SportEvent.GroupsRow)childObject;

			DateTime now = DateTime.Now;
			// A change whose HighlightTimestamp is older than this cutoff is drawn in its normal
			// color without animation.
			DateTime highlightThreshold = now.AddSeconds(-5);

			View viewstart = childViewHolder.ItemView;
			LinearLayout view = (LinearLayout)viewstart;
			View[] children = new View[(view as LinearLayout).ChildCount];

			// Recycled holders still carry the cells of a previous row, so they are rebuilt on
			// each bind. Children are copied out before RemoveAllViews so each can be disposed
			// afterwards.
			for (int childIndex = 0; childIndex < children.Length; childIndex++)
				children [childIndex] = (view as LinearLayout).GetChildAt (childIndex);
			(view as LinearLayout).RemoveAllViews ();

			foreach (View child in children)
				child.Dispose ();

			if (!String.IsNullOrWhiteSpace (row.Name)) {
				TextView headerView = new TextView (view.Context);
				headerView.Gravity = GravityFlags.CenterHorizontal;
				headerView.Text = row.Name;
				((LinearLayout)view).AddView (headerView);
				// -1 and -2 are MatchParent and WrapContent, so the title spans the full width at
				// content height, with weight 1.
				headerView.LayoutParameters = new LinearLayout.LayoutParams(-1, -2, 1f);
			}

			foreach (KeyValuePair<string, BetsGroup> grp in row.Groups) {

				// counter is the number of cells in the current row, and headerText and
				// hasSubHeader carry a handicap label forward to the next cell.
				int counter = 0;

				string headerText = "";
				bool hasSubHeader = false;

				LinearLayout linearLayoutOuter = (LinearLayout)_inflater.Inflate(Resource.Layout.SubLinearLayout, null);
				((LinearLayout)view).AddView (linearLayoutOuter);
				linearLayoutOuter.LayoutParameters = new LinearLayout.LayoutParams(-1, -1, 1f);

				LinearLayout headerLayout = null;
				foreach (KeyValuePair<string, BetCoefficient> coef in grp.Value.Coefficients) {
					counter++;

					// A fifth cell starts a new row, so six coefficients give a row of four
					// followed by a row of two.
					if (counter > 4) {
						counter = 1;
						linearLayoutOuter = (LinearLayout)_inflater.Inflate(Resource.Layout.SubLinearLayout, null);
						linearLayoutOuter.LayoutParameters = new LinearLayout.LayoutParams(-1, -1, 1f);
						((LinearLayout)view).AddView (linearLayoutOuter);

					}

					LinearLayout innerLayout;

					// Percent coefficients use the larger cell layout, and all other types use the
					// standard one.
					if (coef.Value.CoefficientType == BetCoefficient.ValueType.InPercent)
						innerLayout = (LinearLayout)_inflater.Inflate(Resource.Layout.CoefficientCommonHeaderItemBig, null);
					else
						innerLayout = (LinearLayout)_inflater.Inflate(Resource.Layout.CoefficientCommonHeaderItem, null);

					(innerLayout as LinearLayout).LayoutParameters = new LinearLayout.LayoutParams (-1, -1, 1f);
					linearLayoutOuter.AddView (innerLayout);

					TextView header = innerLayout.FindViewById <TextView> (Resource.Id.coefficientHeaderCell);
					// A handicap cell followed by an under/over cell is merged into one header. A
					// handicap named "H" with value 1.5 is hidden, and the next cell's header
					// reads "H +1.5".
					if (!hasSubHeader || coef.Value.CoefficientType != BetCoefficient.ValueType.UnderOver) {
						header.Text = coef.Value.Name;
					} else {
						header.Text = headerText;
						headerLayout.Visibility = ViewStates.Gone;
					}
					header = innerLayout.FindViewById <TextView> (Resource.Id.coefficientCell);

					// hasSubHeader is reset only here, so a cell without a value view leaves the
					// pending handicap label in place.
					if (header != null) {

						hasSubHeader = false;

						switch (coef.Value.CoefficientType) {
						case BetCoefficient.ValueType.OutCome:
							header.Text = coef.Value.Value.ToString();
							break;
						case BetCoefficient.ValueType.HandicapValues:
							// Positive handicaps get an explicit plus sign, and zero and negative
							// values print as ToString formats them.
							header.Text = (coef.Value.Value > 0 ? "+" : "") + coef.Value.Value.ToString();
							hasSubHeader = true;
							headerText = string.Format("{0} {1}", coef.Value.Name, header.Text);
							headerLayout = innerLayout;
							break;
						case BetCoefficient.ValueType.UnderOver:
							header.Text = coef.Value.Value.ToString();
							// The lambda captures this iteration's coef, so each cell reports its
							// own coefficient.
							header.Click += (a, l) => {
								if (CoefficientClicked != null) {
									CoefficientClicked (this, coef.Value);
								}
							};
							break;
						}
							
						// A stale change only gets its normal background, and continue skips the
						// animation code for this coefficient.
						if (coef.Value.IsChanged != BetCoefficient.ChangeDirection.Unchanged && coef.Value.HighlightTimestamp < highlightThreshold) {
							switch (coef.Value.CoefficientType) {
							case BetCoefficient.ValueType.HandicapValues:
							case BetCoefficient.ValueType.InPercent:
							case BetCoefficient.ValueType.OutCome:
								header.SetBackgroundColor (new Color (ContextCompat.GetColor (Android.App.Application.Context, Resource.Color.coefficients_normal)));
								break;
							default:	
								header.SetBackgroundColor (new Color (ContextCompat.GetColor (Android.App.Application.Context, Resource.Color.coefficients_normalBig)));
								break;
							}
							continue;
						}
						
						// Handicap, percent and outcome cells use coefficients_normal, and every
						// other type, here under/over, uses coefficients_normalBig.
						Color norm;
						switch (coef.Value.CoefficientType) {
						case BetCoefficient.ValueType.HandicapValues:
						case BetCoefficient.ValueType.InPercent:
						case BetCoefficient.ValueType.OutCome:
							norm = new Color (ContextCompat.GetColor (Android.App.Application.Context, Resource.Color.coefficients_normal));
							break;
						default:
							norm = new Color (ContextCompat.GetColor (Android.App.Application.Context, Resource.Color.coefficients_normalBig));
							break;
						}

						switch (coef.Value.IsChanged) {
						case BetCoefficient.ChangeDirection.Up:

							// On a rise, the background animates from blue back to the normal
							// color over four seconds. AccelerateInterpolator(7) keeps it near
							// blue most of that time and fades it late. Older platforms just show
							// solid blue.
							if (Build.VERSION.SdkInt >= BuildVersionCodes.Honeycomb) {

								ObjectAnimator backgroundColorAnimator = ObjectAnimator.OfInt(header, "backgroundColor", 
									ContextCompat.GetColor (Android.App.Application.Context, Resource.Color.coefficients_blue), norm.ToArgb());
								backgroundColorAnimator.SetEvaluator(new ArgbEvaluator());
								backgroundColorAnimator.SetInterpolator(new AccelerateInterpolator(7));
								backgroundColorAnimator.SetDuration(4000);
								backgroundColorAnimator.Start();
							} else {
								header.SetBackgroundColor (new Color (ContextCompat.GetColor (Android.App.Application.Context, Resource.Color.coefficients_blue)));
							}
							break;

						case BetCoefficient.ChangeDirection.Down:

							// On a fall, the same four-second fade runs from red, and older
							// platforms show solid red.
							if (Build.VERSION.SdkInt >= BuildVersionCodes.Honeycomb) {
								ObjectAnimator backgroundColorAnimator = ObjectAnimator.OfInt(header, "backgroundColor", 
									ContextCompat.GetColor (Android.App.Application.Context, Resource.Color.coefficients_red), norm.ToArgb());
								backgroundColorAnimator.SetEvaluator(new ArgbEvaluator());
								backgroundColorAnimator.SetInterpolator(new AccelerateInterpolator(7));
								backgroundColorAnimator.SetDuration(4000);
								backgroundColorAnimator.Start();
							} else {
								header.SetBackgroundColor (new Color (ContextCompat.GetColor (Android.App.Application.Context, Resource.Color.coefficients_red)));
							}
							break;

						default:

							// An unchanged coefficient gets its normal color directly.
							header.SetBackgroundColor (norm);
							break;

						}
			
					}
				}
			}
		}

		public class ContainerViewHolder : ParentViewHolder
		{
			public TextView Name { get; private set; }

			public ContainerViewHolder (View itemView) :
			base(itemView)
			{
				Name = (TextView)itemView.FindViewById(Resource.Id.containerName);

			}
		}

		public class CoefficientsViewHolder : ChildViewHolder
		{

			/// <summary>
			/// Holds no view references, because binding rebuilds and reaches the cells through
			/// ItemView.
			/// </summary>
			public CoefficientsViewHolder (View itemView) :
			base(itemView)
			{
			}
		}
	}
}
