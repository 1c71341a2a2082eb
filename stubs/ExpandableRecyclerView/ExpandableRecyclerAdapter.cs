// Stand-in for XamDroid.ExpandableRecyclerView: a RecyclerView adapter over parent objects, each of which shows its
// child objects under it while expanded. A tap on a parent row expands or collapses it; the expanded parents can be
// saved to and restored from a Bundle.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;

namespace XamDroid.ExpandableRecyclerView
{
	public interface IParentObject
	{
		List<object> ChildObjectList { get; set; }
	}

	public class ParentViewHolder : RecyclerView.ViewHolder
	{
		internal Action<int> Clicked;

		public ParentViewHolder(View itemView) : base(itemView)
		{
			itemView.Click += (s, e) => Clicked?.Invoke(Position);
		}

		public bool IsExpanded { get; internal set; }
	}

	public class ChildViewHolder : RecyclerView.ViewHolder
	{
		public ChildViewHolder(View itemView) : base(itemView) { }
	}

	public abstract class ExpandableRecyclerAdapter<PVH, CVH> : RecyclerView.Adapter
		where PVH : ParentViewHolder
		where CVH : ChildViewHolder
	{
		const int TypeParent = 0, TypeChild = 1;
		const string ExpandedKey = "ExpandableRecyclerAdapter.ExpandedParents";

		protected Context _context;
		protected List<IParentObject> _parentItemList;
		readonly HashSet<IParentObject> expanded = new HashSet<IParentObject>();
		Func<IParentObject, IParentObject, int> compare;

		protected ExpandableRecyclerAdapter(Context context, List<IParentObject> parentItemList)
		{
			_context = context;
			_parentItemList = parentItemList ?? new List<IParentObject>();
		}

		public bool ParentAndIconExpandOnClick { get; set; }

		public abstract PVH OnCreateParentViewHolder(ViewGroup parentViewGroup);
		public abstract CVH OnCreateChildViewHolder(ViewGroup childViewGroup);
		public abstract void OnBindParentViewHolder(PVH parentViewHolder, int position, object parentObject);
		public abstract void OnBindChildViewHolder(CVH childViewHolder, int position, object childObject);

		/// <summary>The rows: each parent, followed by its children while it is expanded.</summary>
		List<object> Items()
		{
			var items = new List<object>();
			foreach (var p in _parentItemList)
			{
				items.Add(p);
				if (expanded.Contains(p) && p.ChildObjectList != null)
					items.AddRange(p.ChildObjectList);
			}
			return items;
		}

		public override int ItemCount => Items().Count;

		public override int GetItemViewType(int position) => Items()[position] is IParentObject ? TypeParent : TypeChild;

		public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
		{
			if (viewType != TypeParent)
				return OnCreateChildViewHolder(parent);
			var holder = OnCreateParentViewHolder(parent);
			holder.Clicked = OnParentItemClickListener;
			return holder;
		}

		public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
		{
			var item = Items()[position];
			if (item is IParentObject p)
			{
				((PVH)holder).IsExpanded = expanded.Contains(p);
				OnBindParentViewHolder((PVH)holder, position, p);
			}
			else
				OnBindChildViewHolder((CVH)holder, position, item);
		}

		/// <summary>The parent at this row expands (its children appear under it) or collapses.</summary>
		public void OnParentItemClickListener(int position)
		{
			var items = Items();
			if (position < 0 || position >= items.Count || !(items[position] is IParentObject p))
				return;
			if (!expanded.Remove(p))
				expanded.Add(p);
			NotifyDataSetChanged();
		}

		public int GetTopLevelCount() => _parentItemList.Count;

		public void CompareFunction(Func<IParentObject, IParentObject, int> comparison) => compare = comparison;

		public void SortTopLevelList()
		{
			if (compare != null)
				_parentItemList.Sort(new Comparison<IParentObject>(compare));
		}

		public void OnSaveInstanceState(Bundle savedInstanceStateBundle)
		{
			savedInstanceStateBundle?.PutIntArray(ExpandedKey,
				_parentItemList.Select((p, i) => (p, i)).Where(x => expanded.Contains(x.p)).Select(x => x.i).ToArray());
		}

		public void OnRestoreInstanceState(Bundle savedInstanceStateBundle)
		{
			var indexes = savedInstanceStateBundle?.GetIntArray(ExpandedKey);
			if (indexes == null)
				return;
			expanded.Clear();
			foreach (var i in indexes.Where(i => i >= 0 && i < _parentItemList.Count))
				expanded.Add(_parentItemList[i]);
			NotifyDataSetChanged();
		}
	}
}
