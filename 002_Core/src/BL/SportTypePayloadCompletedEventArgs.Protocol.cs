using System;

namespace Core.BL {
    /// <summary>
    /// ApplyWebSocketChanges, moved here from SportTypePayloadCompletedEventArgs.SnapshotAndLookupChecks.cs: it reads messages as the IXROTIA
    /// protocol's DataMember items (with SelfID, currentTemaplate and the base's InnerLockObject), none of which exists,
    /// so this piece is left out; WebSocketMessageReceived (Entities.cs) applies the socket messages.
    /// </summary>
    public partial class SportTypePayloadCompletedEventArgs {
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

    }
}
