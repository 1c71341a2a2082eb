using System;
using System.Linq;
using System.Threading.Tasks;

namespace Core.BL
{
    /// <summary>
    /// The ApplyChanges override, moved here from SportTypePayloadCompletedEventArgs.cs: it takes the cart (CommonCart), so
    /// it waits for the cart area with BasePayloadCompletedEventArgs.Cart.cs and is left out until that is built.
    /// </summary>
    public partial class SportTypePayloadCompletedEventArgs
    {
        public override async Task ApplyChanges(BasePayloadCompletedEventArgs<SportType> modifyInfo, CommonCart Cart = null,
			bool GcCollect = false)
        {
            // The merge runs on a background task, and callers awaiting it resume only after the
            // base merge has finished.
            await Task.Factory.StartNew(() =>
            {
                var TempExceptionItemaction = new ExceptionItemaction(Content: "ApplyChanges");

                try
                {
                    if (NewOrModifiedItems.Any())
                    {
                        // Only the count of distinct start dates is compared, so a change that
                        // swaps one date for another while keeping the count leaves
                        // EventDatesCollection unchanged.
                        if (NewOrModifiedItems.SelectMany(item => item.Value.Championships.Values).SelectMany(
                            championship => championship.Events.Values)
                            .Select(item => item.BeginTime)
                            .Distinct()
                            .OrderBy(item => item)
                            .ToList().Count != EventDatesCollection?.Count)
                            UpdateEventDateCollection();
                    }

                    // The merge of the sports (MergeSports) runs after the date check, so the dates are
                    // computed from NewOrModifiedItems as they stood before this merge.
                    MergeSports(modifyInfo.NewOrModifiedItems, false);
                }
                catch (Exception ex)
                {
                    TempExceptionItemaction.AddInformation(Content: "SportTypePayloadCompletedEventArgs.ApplyChanges",
                        exception: ex);
                }

                // Failures are logged as a warning and never rethrown, so the returned task
                // completes normally even when the merge failed.
                if (TempExceptionItemaction.Exceptions?.Any() ?? false) Logger.Warn(TempExceptionItemaction);
            });
        }

    }
}
