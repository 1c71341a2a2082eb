using System;
using System.Runtime.Serialization;

namespace Core.BL {
    /// <summary>
    /// Информация о спортивной игре
    /// </summary> 
    public partial class SportTypePayloadCompletedEventArgs : BasePayloadCompletedEventArgs<SportType> {
        void TryRequestSnapshotIfNecessary() {
            if (yg == null) return;
            try {
                // With no earlier request the gap is TimeSpan.MaxValue, so the first call always
                // passes the three-second check; later calls fire only when more than three
                // seconds have passed since the last one.
                TimeSpan td = (!LastSnapshotRequested.HasValue) ? TimeSpan.MaxValue : DateTime.Now - LastSnapshotRequested.Value;
                // Math.Abs also lets a request through when the clock has moved back by more than
                // three seconds.
                if (Math.Abs(td.TotalSeconds) > 3) {
                    // The timestamp is set before the callback runs, so a throwing callback still
                    // blocks retries for the next three seconds.
                    LastSnapshotRequested = DateTime.Now;
                    yg(this.HttpModifyDate);
                }
            } catch (Exception ex) {
                Logging.Error(ex.Message);
            }
        }

        public override async System.Threading.Tasks.Task ApplyWebSocketChanges(Managers.BetsManager.WebSocketMessageReceivedEventArgs WebSocketMessage) {

            try {
                // The whole payload is applied under the base lock, so readers never see a
                // half-applied batch.
                lock (base.InnerLockObject) {
                    try {
                        foreach (DataMember item in WebSocketMessage.Payload) {
                            try {
                                switch (item.Type) {
                                    case IXROTIA.IXROTIA_Protocols.ChangeTypeValues.Insert: {
                                            // The first Insert only sets SelfID when it is unset
                                            // or zero; later inserts leave it unchanged.
                                            if (!SelfID.HasValue || SelfID == 0) SelfID = (int)item.GetProp("Id", null);
                                            break;
                                        }
                                    case IXROTIA.IXROTIA_Protocols.ChangeTypeValues.Full: {
                                            this.currentTemaplate = item;
                                            break;
                                        }
                                    default: {
                                            Logging.Error("unknown changed operation name : " + item.Type);
                                            break;
                                        }
                                }
                            } catch (Exception ex) {
                                throw new ArgumentException("" + ex.Message, ex);
                            }
                        }
                        // Unknown event ids are cleared after every applied message, even one that
                        // brought no Full template.
                        UnknownEventsIds.Clear();

                    } catch (Exception ex1) {
                        throw new ArgumentException("" + ex1.Message, ex1);
                    }
                }
            } catch (Exception ex2) {
                throw new ArgumentException("" + ex2.Message, ex2);
            } finally {
            }
        }

        bool d_ {
            get {
                // A lookup is due only when unknown ids exist and no lookup task is pending; a
                // task created but not yet started reports WaitingForActivation and counts as
                // pending.
                if (UnknownEventsIds.Count > 0) {
                    if (UnknownEventNamesProccessTask == null || UnknownEventNamesProccessTask.IsCompleted) {
                        return true;
                    }
                    if (UnknownEventNamesProccessTask.Status == System.Threading.Tasks.TaskStatus.Running ||
                        UnknownEventNamesProccessTask.Status == System.Threading.Tasks.TaskStatus.WaitingToRun) {
                        return false;
                    }
                    return UnknownEventNamesProccessTask.Status != System.Threading.Tasks.TaskStatus.WaitingForActivation;
                }
                return false;
            }
        }
    }
}
