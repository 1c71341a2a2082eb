/*
 * Builds and refreshes the betting-value list for one event from sport-type payloads and detailed
 * live data. Payloads are stored in or merged into the snapshot `yc`, and then
 * `FindEventDataInSnapshot` runs. `FillDataWithNewEventInfo` compares the new event's coefficients
 * with the previous `xf`, then rebuilds `xi` and hands it, filtered, to `xl`. When betting is not
 * available, it shows a status text instead.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using Android.OS;
using Android.Widget;
using Android.Views;
using Android.Support.V7.Widget;
using Core.BL;
using Core.BL.Managers;
using Core.DL;
using GUIAndroid.Commands;
using GUIAndroid.CommonViews;
using GUIAndroid.Utils;
using Com.Google.Android.Gms.Analytics;

namespace GUIAndroid.Screens
{
	public partial class LanleZaEventValuesFragment : LiveFragment
	{
		public override async Task ReactOnSportTypePayloadCompletedEvent(SportTypePayloadCompletedEventArgs args)
		{
			// On error, the retry action in the error details calls `RefreshCart`.
			if (args.Error != null)
			{
				(Activity as SlidingMenuActivity).ShowErrorDetails(Resource.String.errorRetrieveEvents, args.Error, () =>
					{
						RefreshCart();
					});
			}
			else
			{
				// The first successful payload becomes the snapshot, and later ones are merged
				// into it, so `OnSnapshotNeeded` is subscribed only once.
				if (yc == null)
				{
					yc = args;
					yc.GetChangesNeededEvent += OnSnapshotNeeded;
				}
				else
				{
					await yc.ApplyChanges(args, null, false);
				}

				await FindEventDataInSnapshot();
			}
		}

		public override async void RefreshDetailedInfo(long langId)
		{
			try
			{
				var execResult = await BetsManager.GetLiveEventsDetailedTaskAsync(CancellationToken.None, langId, new[] {
					xr
				}, LanguageMapper.CurrentLanguage);
				// Results are dropped when the request failed or no snapshot exists yet, since
				// there is nothing to merge into.
				if (execResult.Error == null && yc != null)
				{
					await yc.ApplyChanges(execResult, null, false);
					await FindEventDataInSnapshot();
				}
			}
			catch (Exception ex)
			{
				// Exceptions are logged and not rethrown; as an async void method, callers cannot
				// await or catch them.
				LogAnalyticsException(ex);
			}
		}

		private async Task FillDataWithNewEventInfo(SportEvent sportEvent)
		{
			try
			{
				// Skipped for the first event or the same instance; the main and extra comparisons
				// run in parallel on the thread pool.
				if (xf != null && xf != sportEvent)
				{
					List<Task> tasks = new List<Task>
					{
						Task.Run(() =>
						{
							BetsManager.DetermineChanges(xf.MainCoefficients, sportEvent.MainCoefficients);
						}),
						Task.Run(() =>
						{
							BetsManager.DetermineChanges(xf.ExtraCoefficients, sportEvent.ExtraCoefficients);
						})
					};
					await Task.WhenAll(tasks);
				}
				SetProgressVisibility(sportEvent);
				View view = new View(Activity);
				view.SetMinimumHeight(xx.Height);
				view.SetBackgroundResource(Resource.Drawable.white_background);
				// `xi` is cleared and rebuilt from scratch on every call.
				xi.Clear();
				if (sportEvent.BettingStatus == SportEvent.EventBettingStatus.Available)
				{
					if (sportEvent.MainCoefficients.Count > 0)
					{
						CommonBetsEventValuesWrapper.GenerateList(xi, sportEvent.MainCoefficients, true);
					}

					if (sportEvent.ExtraCoefficients.Count > 0)
					{
						// The flag is true only when there are no main coefficients. For example,
						// 0 main and 3 extra gives true.
						CommonBetsEventValuesWrapper.GenerateList(xi, sportEvent.ExtraCoefficients, sportEvent.MainCoefficients.Count < 1);
					}
					TextView emptyListImageAndText = View.FindViewById<TextView>(Resource.Id.emptyText);
					emptyListImageAndText.Visibility = ViewStates.Gone;
				}
				else
				{
					TextView emptyListImageAndText = View.FindViewById<TextView>(Resource.Id.emptyText);
					emptyListImageAndText.Visibility = ViewStates.Visible;
					switch (sportEvent.BettingStatus)
					{
						case SportEvent.EventBettingStatus.PreMatch:
							emptyListImageAndText.Text = GetString(Resource.String.eventIsInPreMatchText);
							break;
						case SportEvent.EventBettingStatus.Ended:
							emptyListImageAndText.Text = GetString(Resource.String.eventIsFinishedText);
							break;
						case SportEvent.EventBettingStatus.Paused:
							emptyListImageAndText.Text = GetString(Resource.String.eventIsPaused);
							break;
						default:
							emptyListImageAndText.Visibility = ViewStates.Gone;
							break;
					}

					// Marks that `xl` should expand all parents the next time it has items.
					yd = true;
				}
				xl.SetData(FilterVisualGroups(xi));
				xl.NotifyDataSetChanged();

				if (yd && xl.ItemCount > 0)
				{
					xl.ExpandAllParents();
					yd = false;
				}

				// Saved so the next call can compare against it.
				xf = sportEvent;
				dataTimestamp = DateTime.UtcNow;
			}
			catch (Exception ex)
			{
				LogAnalyticsException(ex);
			}
		}
	}
}
