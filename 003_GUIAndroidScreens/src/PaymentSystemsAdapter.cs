/*
 * Shows a dictionary of payment systems as a striped RecyclerView list and raises ItemClick with
 * the tapped system. Positions map to entries through ElementAt in the dictionary's enumeration
 * order, both when binding and when clicking. SetData only replaces the reference, and no change
 * notification is raised here.
 */
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Java.Lang;
using Core.BL;

namespace GUIAndroid.Screens
{
	public class PaymentSystemsAdapter : RecyclerView.Adapter
	{

		public event EventHandler<CommonPaymentSystem> ItemClick;

		/// <summary>
		/// Keys are not displayed, and the position of a value comes only from the order in which
		/// entries are enumerated.
		/// </summary>
		Dictionary<string, CommonPaymentSystem> _items;

		public void SetData(Dictionary<string, CommonPaymentSystem> items)
		{
			_items = items;
		}
		public PaymentSystemsAdapter(Dictionary<string, CommonPaymentSystem> items)
		{
			_items = items;
		}

		void OnClick(int position)
		{
			if (ItemClick != null)
				ItemClick(this, _items.ElementAt(position).Value);
		}

		public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
		{
			View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.CoefficientItem, parent, false);

			// The holder receives a position callback into OnClick rather than a reference to the
			// adapter.
			PaymentSystemsAdapter.PaymentSystemViewHolder vh = new PaymentSystemsAdapter.PaymentSystemViewHolder(itemView, pos=> OnClick(pos));
			return vh;
		}
			
		public override int ItemCount => _items.Count();

		public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
		{
			PaymentSystemsAdapter.PaymentSystemViewHolder vh = holder as PaymentSystemsAdapter.PaymentSystemViewHolder;

			KeyValuePair<string, CommonPaymentSystem> kv = _items.ElementAt (position);

			CommonPaymentSystem item = kv.Value;

			vh.Name.Text = item.Name;

			// Even positions use groupCell1 and odd positions use groupCell2, the same striping as
			// the coefficient group rows.
			if (position % 2 == 0)
				vh.ItemView.SetBackgroundResource(Resource.Drawable.coefficientsTable_groupCell1);
			
			else
				vh.ItemView.SetBackgroundResource (Resource.Drawable.coefficientsTable_groupCell2);
		}


		public class PaymentSystemViewHolder : RecyclerView.ViewHolder
		{
			public TextView Name { get; private set; } 

			public PaymentSystemViewHolder (View itemView, Action<int> listener) : base (itemView)
			{
				Name = itemView.FindViewById<TextView> (Resource.Id.coefficientName);

				// Position is read when the click happens, so a recycled holder reports the item
				// it currently shows.
				itemView.Click += (sender, e) => listener (Position);
			}
		}
	}
}
