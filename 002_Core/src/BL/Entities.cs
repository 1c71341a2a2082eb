/*
 * Keeps a set of sport types, each with its championships and their events, in line with incoming
 * updates, and defines a serializable payment-system record. Name updates are copied onto entries
 * already held in NewOrModifiedItems. Web-socket messages are applied one at a time under _sl and
 * checked by their counter. A gap in the counter, an error, or a snapshot date that is not newer
 * than the socket's resets the socket state and calls TryRequestSnapshotIfNecessary. Only
 * otherwise are the event dates and carts updated.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Core.DL;
using Core.BL.Managers;

namespace Core.BL
{
    public partial class SportTypePayloadCompletedEventArgs : BasePayloadCompletedEventArgs<SportType>
    {
        public delegate void DateCollectionChangedEventHandler(object sender, DatesCollectionChangedEventArgs args);

        /// <summary>
        /// Runs on a background task and walks sport, championship and event by key. Entries
        /// missing from NewOrModifiedItems are skipped rather than added, and only names and the
        /// Home/Away fields are copied.
        /// </summary>
        public async Task ApplyNewValuesToTheCart(Dictionary<long, SportType> acc)
        {
            await Task.Factory.StartNew(
                () =>
                {
                    try
                    {
                        foreach (var sp in acc)
                        {
                            if (this.NewOrModifiedItems.ContainsKey(sp.Key))
                            {
                                var temp = this.NewOrModifiedItems[sp.Key];
                                temp.Name = sp.Value.Name;
                                foreach (var ch in sp.Value.Championships)
                                {
                                    if (temp.Championships.ContainsKey(ch.Key))
                                    {
                                        var cng = temp.Championships[ch.Key];
                                        cng.Name = ch.Value.Name;
                                        foreach (var ev in ch.Value.Events)
                                        {
                                            if (cng.Events.ContainsKey(ev.Key))
                                            {
                                                var enevt = cng.Events[ev.Key];
                                                enevt.Home = ev.Value.Home;
                                                enevt.Away = ev.Value.Away;
                                            }
                                        }
                                    }
                                }

                            }
                        }
                    }
                    catch(Exception _ex)
                    {
                        Console.WriteLine(_ex.StackTrace);
                        ResetSocketState();
                        // Zeroing HttpModifyDate makes the next message skip the cart update until
                        // a new snapshot sets it again.
                        HttpModifyDate = 0;
                        TryRequestSnapshotIfNecessary();
                    }
                }
                );
        }
        public async Task WebSocketMessageReceived(Managers.BetsManager.WebSocketMessageReceivedEventArgs acd)
        {
            // StartNew with an async lambda returns a task of a task, so the second await makes
            // the caller wait until the message is fully handled and _sl is released.
            await await Task.Factory.StartNew(
                async () =>
                {
                    // Messages are processed strictly one at a time, so the counter and
                    // modify-date checks never interleave.
                    _sl.Wait();
                    try
                    {
                        // A counter of 0 means none has been seen yet, so the first message is
                        // taken as is. With the counter at 10, a message numbered 12 shows a
                        // missing 11 and drops to a snapshot request, while 11 or a lower number
                        // is applied.
                        if (this.WebSocketCurrentMessageCounter > 0 && acd.WebSocketMessageArgs.Counter > this.WebSocketCurrentMessageCounter + 1)
                        { ResetSocketState(); TryRequestSnapshotIfNecessary(); return; }
                        ApplyWebSocketMessage(acd);
                        this.WebSocketCurrentMessageCounter = acd.WebSocketMessageArgs.Counter;
                        // A socket message has been applied but no snapshot date exists yet, so a
                        // snapshot is requested and the carts are left unchanged.
                        if (this.HttpModifyDate <= 0) { TryRequestSnapshotIfNecessary(); return; }
                        // Example: HttpModifyDate 500 and SocketModifyDate 600 mean the snapshot
                        // is not newer, so another snapshot is requested instead of touching the
                        // carts.
                        if (this.HttpModifyDate <= this.SocketModifyDate) { TryRequestSnapshotIfNecessary(); return; }
                        UpdateEventDateCollection();

                        ApplyChangesToTheCarts(acd);
                    }
                    catch (Exception _ex)
                    {
                        Console.WriteLine(_ex.StackTrace);
                        ResetSocketState();
                        HttpModifyDate = 0;
                        TryRequestSnapshotIfNecessary();
                    }
                    finally { _sl.Release(); }
                }
                );
        }

        /// <summary>
        /// Brings the carts in line with the coefficients of a message (Entities.Cart.cs).
        /// </summary>
        partial void ApplyChangesToTheCarts(Managers.BetsManager.WebSocketMessageReceivedEventArgs acd);

        public delegate void GetChangesNeededEventHandler(long ModifyDate);
        public delegate void NamesSynchronisedEventHandler(Dictionary<long, SportType> args, object sender);
    }

    [Serializable]
    public class CommonPaymentSystem
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public double? Commission { get; set; }
        public double MinDeposit { get; set; }
        public double MinWithdraw { get; set; }
        public long Order { get; set; }
        public bool IsPaypassRequired { get; set; }
        /// <summary>
        /// Only the id is required. MinDeposit, MinWithdraw and Order stay at 0 until they are set.
        /// </summary>
        public CommonPaymentSystem(string id, string name = null, double? commission = null)
        {
            Id = id;
            Name = name;
            Commission = commission;
            IsPaypassRequired = false;
        }
    }
}
