/*
 * Feeds an Android expandable list from a dictionary of bets keyed by id. Each bet becomes a group
 * row, and each of its events becomes a child row. Rows are found by position through ElementAt
 * over the dictionary, so row order follows the dictionary's enumeration order. Group rows show a
 * bet's date, VIP state, type, coefficient, stake and payoff, using a currency symbol resolved
 * once in the constructor. Child rows show an event's details and take their text and background
 * colors from the event's status; recycled views are reused and inflated only when null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Core.BL;
using Core.CoreUtils;

namespace GUIAndroid.Screens
{
    public class CommonBetsAdapter : BaseExpandableListAdapter
    {
        /// <summary>
        /// Bets keyed by id; the key doubles as the group id. Every lookup by position goes through
        /// ElementAt, which walks the enumeration, so its cost grows with the group position.
        /// </summary>
        protected Dictionary<long, CommonBet> items;
        /// <summary>
        /// Used to inflate row layouts and to resolve strings, colors and text appearances.
        /// </summary>
        protected Activity context;
        /// <summary>
        /// Currency symbol appended after the stake and the potential win in each group row.
        /// </summary>
        protected string currency;

        /// <summary>
        /// Only replaces the dictionary reference; the list itself is not notified here.
        /// </summary>
        public void SetData(Dictionary<long, CommonBet> items)
        {
            this.items = items;
        }

        /// <summary>
        /// Child rows are an event's name, looked up by the group's position in the dictionary and
        /// the event's index in its Events list.
        /// </summary>
        public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
        {
            return items.ElementAt(groupPosition).Value.Events[childPosition].Name;
        }

        /// <summary>
        /// Event ids are reported as child ids; together with HasStableIds these let the list keep
        /// its state across refreshes.
        /// </summary>
        public override long GetChildId(int groupPosition, int childPosition)
        {
            return items.ElementAt(groupPosition).Value.Events[childPosition].Id;
        }

        public override int GetChildrenCount(int groupPosition)
        {
            return items.ElementAt(groupPosition).Value.Events.Count;
        }

        public override Java.Lang.Object GetGroup(int groupPosition)
        {
            return items.ElementAt(groupPosition).Value.Number;
        }

        /// <summary>
        /// The dictionary key, not the position, identifies the group.
        /// </summary>
        public override long GetGroupId(int groupPosition)
        {
            return items.ElementAt(groupPosition).Key;
        }

        public override bool IsChildSelectable(int groupPosition, int childPosition)
        {
            return true;
        }

        public override int GroupCount
        {
            get { return items.Count; }
        }

        /// <summary>
        /// True because group ids come from dictionary keys and child ids come from event ids, not
        /// from positions.
        /// </summary>
        public override bool HasStableIds
        {
            get { return true; }
        }

        public CommonBetsAdapter(Activity context, Dictionary<long, CommonBet> items)
        {
            // Resolves the symbol from the current language and the account's IdType, so
            // AuthorizationManager.accountInfo must be set before the adapter is built.
            Utils.TryGetCurrencySymbolByCode(Core.DL.LanguageMapper.CurrentLanguage, Core.BL.Managers.AuthorizationManager.accountInfo.IdType, out currency);
            this.items = items;
            this.context = context;
        }

        public override View GetGroupView(int groupPosition, bool isExpanded, View view, ViewGroup parent)
        {
            var pair = items.ElementAt(groupPosition);
            var item = pair.Value;

            // A recycled row already has this layout, so inflation is needed only when the list
            // has none to reuse.
            if (view == null)
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.SingleBetAdditionalListRowLayout, null);
            }

            var titleView = view.FindViewById<TextView>(Resource.Id.Header);
            // Day and month are zero-padded, so 5 March at 14:07 shows "05/03" here and "14:07"
            // below.
            titleView.Text = string.Format("{0}/{1}", item.Date.Day.ToString("00"), item.Date.Month.ToString("00"));

            titleView = view.FindViewById<TextView>(Resource.Id.HourMinuteText);
            titleView.Text = string.Format("{0}:{1}", item.Date.Hour.ToString("00"), item.Date.Minute.ToString("00"));

            titleView = view.FindViewById<TextView>(Resource.Id.NumberText);
            // The bet number shows, in parentheses, only for VIP bets; otherwise the view is
            // removed from the layout.
            if (!item.IsVip)
            {
                titleView.Visibility = ViewStates.Gone;
            }
            else
            {
                titleView.Visibility = ViewStates.Visible;
                titleView.Text = string.Format("({0})", item.Number);
            }

            titleView = view.FindViewById<TextView>(Resource.Id.VipTag);
            titleView.Visibility = (item.IsVip ? ViewStates.Visible : ViewStates.Gone);

            titleView = view.FindViewById<TextView>(Resource.Id.VipTag2);
            titleView.Visibility = (item.IsVip ? ViewStates.Visible : ViewStates.Gone);
            // For VIP bets the second tag reads Cancelled in red bold or Placed in black bold,
            // depending on IsVipCanceled.
            titleView.SetText(item.IsVipCanceled ? Resource.String.Cancelled : Resource.String.Placed);
            titleView.SetTextAppearance(context, item.IsVipCanceled ? Resource.Style.textStyleRedBoldSuperSmall : Resource.Style.textStyleBlackBoldSuperSmall);

            var type = item.BetType;
            // Single bets show a localized label. Express, System and Chain show the bet's own
            // name with its first letter uppercased. Any other type clears the text, so a recycled
            // row keeps no stale title.
            switch (type)
            {
                case CommonBet.BetTypes.Ordinar:
                    titleView = view.FindViewById<TextView>(Resource.Id.BetTypeShowing);
                    titleView.Text = string.Format("{0}", context.GetString(Resource.String.SingleBetType).UppercaseFirst());
                    break;
                case CommonBet.BetTypes.Express:
                    titleView = view.FindViewById<TextView>(Resource.Id.BetTypeShowing);
                    titleView.Text = string.Format("{0}", item.Name.UppercaseFirst());
                    break;
                case CommonBet.BetTypes.System:
                    titleView = view.FindViewById<TextView>(Resource.Id.BetTypeShowing);
                    titleView.Text = string.Format("{0}", item.Name.UppercaseFirst());
                    break;
                case CommonBet.BetTypes.Chain:
                    titleView = view.FindViewById<TextView>(Resource.Id.BetTypeShowing);
                    titleView.Text = string.Format("{0}", item.Name.UppercaseFirst());
                    break;
                default:
                    titleView = view.FindViewById<TextView>(Resource.Id.BetTypeShowing);
                    titleView.Text = string.Format("{0}", "");
                    break;
            }

            titleView = view.FindViewById<TextView>(Resource.Id.CoefficientShowing);
            // A coefficient of zero is shown as blank rather than "0".
            if (item.Coefficient != 0)
            {
                titleView.Text = string.Format(item.Coefficient.ToString());
            } else
            {
                titleView.Text = "";
            }

            // This tag is visible only for live bets.
            titleView = view.FindViewById<TextView>(Resource.Id.ExpressB);
            titleView.Visibility = (item.IsLive ? ViewStates.Visible : ViewStates.Gone);

            titleView = view.FindViewById<TextView>(Resource.Id.BetSumShowing);
            // The stake is followed by a comma and the currency, e.g. Sum 100 with symbol "$"
            // gives "100, $".
            titleView.Text = string.Format(item.Sum + ", " + currency);

            titleView = view.FindViewById<TextView>(Resource.Id.BetPayoffShowing);
            var resultView = view.FindViewById<TextView>(Resource.Id.BetResultShowing);
            // Chain bets show no potential win and hide the result view; every other type shows
            // both, which resets rows recycled from a chain bet.
            if (item.BetType == CommonBet.BetTypes.Chain)
            {
                titleView.Text = "";
                resultView.Visibility = ViewStates.Gone;
            }
            else
            {
                titleView.Text = string.Format(item.PotentialWin + ", " + currency);
                resultView.Visibility = ViewStates.Visible;
            }

            titleView = view.FindViewById<TextView>(Resource.Id.PromoStateShowing);
            // Text and visibility both follow the nullable BonusPercent: null hides the promo
            // line, and a value is put into the localized format string.
            titleView.Text = item.BonusPercent != null ? string.Format(context.Resources.GetString(Resource.String.PromoStateShowingFormat), item.BonusPercent.Value) : "";
            titleView.Visibility = item.BonusPercent != null ? ViewStates.Visible : ViewStates.Gone;

            // Every group row gets the same gray background, whatever the bet's state.
            view.SetBackgroundColor(context.Resources.GetColor(Resource.Color.backGrayEven));

            return view;
        }

        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View view, ViewGroup parent)
        {
            var container = items.ElementAt(groupPosition);
            var item = container.Value.Events[childPosition];
            // The status color is picked before the view is touched and is applied to both result
            // texts below: red for a loser, dark green for a winner, dark yellow for a cashout,
            // black otherwise.
            Color color;
            switch (item.Status)
            {
                case CommonBet.BetStatus.Loser:
                    color = context.Resources.GetColor(Resource.Color.red);
                    break;
                case CommonBet.BetStatus.Winner:
                    color = context.Resources.GetColor(Resource.Color.colorGreenDark);
                    break;
                case CommonBet.BetStatus.Cashout:
                    color = context.Resources.GetColor(Resource.Color.darkYellow);
                    break;
                default:
                    color = Color.Black;
                    break;
            }

            // Child rows use their own layout, inflated only when no recycled view is passed in.
            if (view == null)
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.SingleBetListRowExpandableLayout, null);
            }

            var titleView = view.FindViewById<TextView>(Resource.Id.Header);
            titleView.Text = string.Format("{0}/{1}", item.Date.Day.ToString("00"), item.Date.Month.ToString("00"));

            titleView = view.FindViewById<TextView>(Resource.Id.Subheader);
            titleView.Text = item.ChampionshipName;

            titleView = view.FindViewById<TextView>(Resource.Id.MatchNameText);
            titleView.Text = item.Name;

            titleView = view.FindViewById<TextView>(Resource.Id.TimeText);
            titleView.Text = string.Format("{0}:{1}", item.Date.Hour.ToString("00"), item.Date.Minute.ToString("00"));

            titleView = view.FindViewById<TextView>(Resource.Id.TTText);
            titleView.Text = item.Symbol;

            titleView = view.FindViewById<TextView>(Resource.Id.CoefficientShowing);
            if (item.Coefficient != 0)
            {
                titleView.Text = item.Coefficient.ToString();
            } else
            {
                titleView.Text = "";
            }

            var resultLayout = view.FindViewById<LinearLayout>(Resource.Id.ResultLayout);
            titleView = view.FindViewById<TextView>(Resource.Id.ResultValueText);
            titleView.SetTextColor(color);
            // A blank or whitespace Result hides the whole result layout and leaves the old text
            // in place, where it is not visible.
            if (string.IsNullOrWhiteSpace(item.Result))
            {
                resultLayout.Visibility = ViewStates.Gone;
            }
            else
            {
                resultLayout.Visibility = ViewStates.Visible;
                titleView.Text = item.Result;
            }

            titleView = view.FindViewById<TextView>(Resource.Id.ResultText);
            titleView.SetTextColor(color);

            // The intermediate result is trimmed before display and hidden when blank.
            if (string.IsNullOrWhiteSpace(item.IntermediateResult))
            {
                titleView.Visibility = ViewStates.Gone;
            }
            else
            {
                titleView.Visibility = ViewStates.Visible;
                titleView.Text = item.IntermediateResult.Trim();
            }

            // Each status sets a background, with white as the default, so a recycled row never
            // keeps a color from a different event.
            switch (item.Status)
            {
                case CommonBet.BetStatus.Loser:
                    view.SetBackgroundResource(Resource.Drawable.rowred);
                    break;
                case CommonBet.BetStatus.Winner:
                    view.SetBackgroundResource(Resource.Drawable.rowgreen);
                    break;
                case CommonBet.BetStatus.Cashout:
                    view.SetBackgroundResource(Resource.Drawable.rowyellow);
                    break;
                default:
                    view.SetBackgroundColor(Color.White);
                    break;
            }

            return view;
        }
    }
}
