/*
 * Renders a history of settled bets as a two-level expandable list, with one group row per bet and
 * one child row per event inside that bet. Both view methods look up the bet by its position in
 * the enumeration order of the inherited items dictionary, so a group position and its child
 * positions must refer to the same ordering. Each method inflates a row layout only when no view
 * is passed in, then rewrites every shown field, colour and visibility so that a reused row does
 * not keep values from an earlier bet or event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Core.BL;

namespace GUIAndroid.Screens
{
	public class CalcualtedBetsAdapter : CommonBetsAdapter
	{
		public CalcualtedBetsAdapter(Activity context, Dictionary<long,CommonBet> items)
			: base(context, items)
		{

		}

		/// <summary>
		/// Shorthand for the activity's resources, used to load the format strings for times, dates
		/// and bet numbers.
		/// </summary>
		Android.Content.Res.Resources resources { get { return context.Resources; } }

		public override View GetGroupView(int groupPosition, bool isExpanded, View view, ViewGroup parent)
		{
			// ElementAt walks the dictionary from its start on every call, so finding a row's bet
			// costs time in proportion to its position.
			var element = items.ElementAt(groupPosition);
			CommonBet item = element.Value;

			// A non-null view is a reused row that is filled in again below, so inflating only on
			// null saves work without leaving stale content.
			if (view == null)
			{
				view = context.LayoutInflater.Inflate(Resource.Layout.CalculatedBetHistoryRowItem, null);
			}

			TextView tvTime = view.FindViewById<TextView>(Resource.Id.tvTime);
			// Hours and minutes are zero-padded before being put into the localized format, so
			// 9:05 becomes "09" and "05".
			tvTime.Text = string.Format(resources.GetString(Resource.String.common_hour_minute),
				item.Date.Hour.ToString("00"), item.Date.Minute.ToString("00"));
			TextView tvDate = view.FindViewById<TextView>(Resource.Id.tvDate);
			tvDate.Text = string.Format(resources.GetString(Resource.String.common_day_month), item.Date.Day.ToString("00"), item.Date.Month.ToString("00"));
			TextView tvNumber = view.FindViewById<TextView>(Resource.Id.tvBetNumber);
			tvNumber.Text = string.Format(resources.GetString(Resource.String.calculated_bets_bet_number_format), item.Number);

			TextView tvName = view.FindViewById<TextView>(Resource.Id.tvBetType);

			var betTypes = item.BetType;

			// Only plain accumulators get a localized label. American, ordinary and value bets
			// show the bet's own Name, while text-description and unknown types clear the label.
			switch (betTypes)
			{
				case CommonBet.BetTypes.AccumulatorBet:
					tvName.Text = context.GetString( Resource.String.calculated_bets_accumulator_bet_type_text);
					break;
				case CommonBet.BetTypes.AmericanAccumulatorBet:
					tvName.Text = item.Name;
					break;
				case CommonBet.BetTypes.OrdinarAccumulatorBet:
					tvName.Text = item.Name;
					break;
				case CommonBet.BetTypes.TextDescriptionBet:
					tvName.Text = "";
					break;
				case CommonBet.BetTypes.ValueBet:
					tvName.Text = item.Name;
					break;
				default:
					tvName.Text = "";
					break;
			}

			tvName = view.FindViewById<TextView>(Resource.Id.tvEvents);
			// The events label has no text set here; only its visibility changes, and it is shown
			// just for live bets.
			tvName.Visibility = item.IsLive ?  ViewStates.Visible : ViewStates.Gone;

			tvName = view.FindViewById<TextView>(Resource.Id.tvSum);
			tvName.Text = item.Sum.ToString() + " " + currency;

			tvName = view.FindViewById<TextView>(Resource.Id.tvEventOutcomeCoefficient);

			// A coefficient of zero is shown as a blank field rather than as "0".
			if (item.Coefficient == 0)
			{
				tvName.Text = "";
			}
			else
			{
				tvName.Text = item.Coefficient.ToString();
			}
			tvName = view.FindViewById<TextView>(Resource.Id.tvEventName);
			tvName.Text = item.PotentialWin.ToString() + " " + currency;

			var status = item.Status;

			// Each branch sets both the row background and the potential-win colour, and the
			// default branch resets them to transparent and black, so a reused row never keeps the
			// status styling of a previous bet.
			switch (status)
			{
				case CommonBet.BetStatus.Lost:
					view.SetBackgroundResource(Resource.Drawable.bet_status_lost);
					tvName.SetTextColor(context.Resources.GetColor(Resource.Color.bet_story_bet_status_bet_lost_color));
					break;
				case CommonBet.BetStatus.Won:
					view.SetBackgroundResource(Resource.Drawable.bet_status_won);
					tvName.SetTextColor(context.Resources.GetColor(Resource.Color.bet_story_bet_status_bet_won_color));
					break;
				case CommonBet.BetStatus.CashedOut:
					view.SetBackgroundResource(Resource.Drawable.cached_out_icon);
					tvName.SetTextColor(context.Resources.GetColor(Resource.Color.bet_story_bet_status_bet_cashed_out_color));
					break;
				default:
					view.SetBackgroundColor(Color.Transparent);
					tvName.SetTextColor(Color.Black);
					break;
			}

			tvName = view.FindViewById<TextView>(Resource.Id.tvEventResult);

			var bonusPercent = item.BonusPercent;

			// With a bonus percent the value is put into the express-bet message and shown.
			// Without one, the field is cleared and collapsed.
			if (bonusPercent.HasValue)
			{
				tvName.Text = string.Format(context.Resources.GetString(Resource.String.this_bet_included_in_a_express_bet_with_event_samples),
					bonusPercent.Value);
				tvName.Visibility = ViewStates.Visible;
			}
			else
			{
				tvName.Text = "";
				tvName.Visibility = ViewStates.Gone;
			}

			return view;
		}
		public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View view, ViewGroup parent)
		{
			var element = items.ElementAt(groupPosition);
			// childPosition indexes the Events list of the same bet that GetGroupView found for
			// this groupPosition.
			CommonBet.EventItem item = element.Value.Events[childPosition];

			var status = item.Status;

			Color color;

			// The colour is picked from the event's own status, not the bet's. It is chosen once
			// here and used for both the final and the intermediate result.
			switch (status)
			{
				case CommonBet.BetStatus.Lost:
					color = context.Resources.GetColor(Resource.Color.bet_story_bet_status_bet_lost_color);
					break;
				case CommonBet.BetStatus.Won:
					color = context.Resources.GetColor(Resource.Color.bet_story_bet_status_bet_won_color);
					break;
				case CommonBet.BetStatus.CashedOut:
					color = context.Resources.GetColor(Resource.Color.bet_story_bet_status_bet_cashed_out_color);
					break;
				default:
					color = Color.Black;
					break;
			}

			if (view == null)
			{
				view = context.LayoutInflater.Inflate(Resource.Layout.TicketEventRowItem, null);
			}

			TextView tvName = view.FindViewById<TextView>(Resource.Id.tvEventTime);
			tvName.Text = string.Format(resources.GetString(Resource.String.common_hour_minute),
				item.Date.Hour.ToString("00"), item.Date.Minute.ToString("00"));
			tvName = view.FindViewById<TextView>(Resource.Id.tvEventStatus);
			tvName.Text = item.Symbol;
			tvName = view.FindViewById<TextView>(Resource.Id.tvEventChampionship);
			tvName.Text = item.ChampionshipName;
			tvName = view.FindViewById<TextView>(Resource.Id.tvEventCommandsName);
			tvName.Text = item.Name;
			tvName = view.FindViewById<TextView>(Resource.Id.tvEventOutcomeCoefficient);
			if (item.Coefficient == 0)
			{
				tvName.Text = "";
			}
			else
			{
				tvName.Text = item.Coefficient.ToString();
			}
			tvName = view.FindViewById<TextView>(Resource.Id.tvEventCommandsNumber1);
			tvName.Text = string.Format(resources.GetString(Resource.String.common_day_month), item.Date.Day.ToString("00"), item.Date.Month.ToString("00"));
			tvName = view.FindViewById<TextView>(Resource.Id.tvEventFinish);
			tvName.SetTextColor(color);

			// An empty or whitespace-only result hides the field instead of showing a blank line.
			if (string.IsNullOrWhiteSpace(item.Result))
			{
				tvName.Visibility = ViewStates.Gone;
			}
			else
			{
				tvName.Visibility = ViewStates.Visible;
				tvName.Text = item.Result;
			}

			tvName = view.FindViewById<TextView>(Resource.Id.tvEventIntermediateResult);
			tvName.SetTextColor(color);

			if (string.IsNullOrWhiteSpace(item.IntermediateResult))
			{
				tvName.Visibility = ViewStates.Gone;
			}
			else
			{
				tvName.Visibility = ViewStates.Visible;
				// The intermediate result is trimmed before display, so surrounding spaces do not
				// shift the text.
				tvName.Text = item.IntermediateResult.Trim();
			}

			// Every event row gets the same grey background whatever its status, so status shows
			// only through the colour of the result text.
			view.SetBackgroundResource(Resource.Drawable.bet_event_background_grey);
			return view;
		}
	}
}
