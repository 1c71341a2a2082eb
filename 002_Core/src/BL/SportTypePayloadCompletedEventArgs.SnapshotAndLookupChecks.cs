/*
 * Throttles snapshot requests to one per three seconds and reports whether pending unknown event
 * ids need a new name lookup, judged by the state of the previous lookup task.
 */
using System;
using System.Runtime.Serialization;

namespace Core.BL {
    /// <summary>
    /// Информация о спортивной игре
    /// </summary> 
    public partial class SportTypePayloadCompletedEventArgs : BasePayloadCompletedEventArgs<SportType> {
        void TryRequestSnapshotIfNecessary() {
            if (GetChangesNeededEvent == null) return;
            try {
                // With no earlier request the gap is TimeSpan.MaxValue, so the first call always
                // fires.
                TimeSpan td = (!LastSnapshotRequested.HasValue) ? TimeSpan.MaxValue : DateTime.Now - LastSnapshotRequested.Value;
                if (Math.Abs(td.TotalSeconds) > 3) {
                    // The timestamp is set before the handler runs, so a handler that throws still
                    // starts a new three-second wait.
                    LastSnapshotRequested = DateTime.Now;
                    GetChangesNeededEvent(this.HttpModifyDate);
                }
            } catch (Exception ex) {
                Logging.Error(ex.Message);
            }
        }

        bool d_ {
            get {
                if (UnknownEventsIds.Count > 0) {
                    if (UnknownEventNamesProccessTask == null || UnknownEventNamesProccessTask.IsCompleted) {
                        return true;
                    }
                    if (UnknownEventNamesProccessTask.Status == System.Threading.Tasks.TaskStatus.Running ||
                        UnknownEventNamesProccessTask.Status == System.Threading.Tasks.TaskStatus.WaitingToRun) {
                        return false;
                    }
                    // Of the remaining task states, Created and WaitingForChildrenToComplete yield
                    // true and WaitingForActivation yields false.
                    return UnknownEventNamesProccessTask.Status != System.Threading.Tasks.TaskStatus.WaitingForActivation;
                }
                return false;
            }
        }
    }
}
