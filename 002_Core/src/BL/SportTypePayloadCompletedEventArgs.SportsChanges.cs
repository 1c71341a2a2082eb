/*
 * Merges an incoming batch of sports, keyed by id, into the accumulated NewOrModifiedItems tree of
 * sports, championships and events, then prunes and sorts that tree. New sports and championships
 * are inserted whole. Known ones are merged level by level, and each known event is replaced by
 * the incoming instance after selected local values are carried over. Ids of events that lack
 * names are queued in UnknownEventsIds under a lock on that list, and SynchroniseUnknownEventNames
 * may then be started as a task. Coefficients waiting in UnknownCoeffsBufferDictionary are applied
 * to matching events, and any exception resets socket state and calls
 * TryRequestSnapshotIfNecessary.
 */
using System;
using System.Timers;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;

namespace Core.BL
{
    public partial class SportTypePayloadCompletedEventArgs : BasePayloadCompletedEventArgs<SportType>
    {
        /// <summary>
        /// When extrasOnly is true, a known event keeps its previous MainCoefficients,
        /// ExtraCoefficients and ExtrasCount even though the event object itself is swapped for the
        /// incoming one.
        /// </summary>
        private void ProcessSportsDictionary(Dictionary<long, SportType> args, bool extrasOnly)
        {
            // Every failure inside the merge falls through to the catch at the end, which starts a
            // resynchronisation instead of letting the exception escape.
            try
            {
                // The merge writes into NewOrModifiedItems through this reference, so additions
                // and removals below change the shared dictionary.
                var items = NewOrModifiedItems;
                //считаем и обрабатываем присланные изменения
                foreach (KeyValuePair<long, SportType> sport in args.ToDictionary(k => k.Key, v => v.Value))
                {
                    // A sport not yet known is stored as received, with its championships and
                    // events, and none of the merging below applies to it.
                    if (!items.ContainsKey(sport.Key))
                    {
                        items.Add(sport.Key, sport.Value);
                        // UnknownEventsIds is always read and written under a lock on the list
                        // itself, the same object the task-start check below locks.
                        lock (UnknownEventsIds)
                        {
                            // Every non-null event id of the new sport is queued, so its events
                            // can have their names looked up later.
                            UnknownEventsIds.AddRange(
                                    sport.Value.Championships.Values.SelectMany(item => item.Events.Values)
                                    .Where(t => t.Id != null)
                                    .Select(c => c.Id));
                            // For a sport with no name, the id of its first event is also queued
                            // if absent, as long as the sport has at least one championship with
                            // at least one event.
                            if (string.IsNullOrEmpty(sport.Value.Name))
                            {
                                if ((sport.Value.Championships != null) && (sport.Value.Championships.Count > 0))
                                {
                                    var chmpShip = sport.Value.Championships.First();
                                    if ((chmpShip.Value.Events != null) && (chmpShip.Value.Events.Count > 0))
                                    {
                                        chmpShip = sport.Value.Championships.First();
                                        if (chmpShip.Value.Events.Count > 0)
                                        {
                                            var evnt = sport.Value.Championships.First().Value.Events.First();
                                            var eventId = evnt.Value.Id;
                                            if (!UnknownEventsIds.Contains(eventId))
                                            {
                                                UnknownEventsIds.Add(eventId);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // The new sport has been stored whole, so processing moves on to the next
                        // incoming sport.
                        continue;
                    }
                    var localSport = items[sport.Key];

                    // An empty incoming name never overwrites a stored one; the same rule applies
                    // to championship names below.
                    if (!String.IsNullOrEmpty(sport.Value.Name))
                        localSport.Name = sport.Value.Name;
                    foreach (KeyValuePair<long, Championship> chmp in sport.Value.Championships.ToDictionary(k => k.Key, v => v.Value))
                    {
                        // A new championship is attached to the stored sport and re-parented so
                        // that its Parent points into the stored tree rather than the incoming
                        // one.
                        if (!localSport.Championships.ContainsKey(chmp.Key))
                        {
                            localSport.Championships.Add(chmp.Key, chmp.Value);
                            chmp.Value.Parent = localSport;
                            lock (UnknownEventsIds)
                            {
                                // All non-null event ids of the new championship are queued, and
                                // if the championship has no name its first event id is added when
                                // not already listed.
                                UnknownEventsIds.AddRange(chmp.Value.Events.Values.Where(ev => ev.Id != null).Select(ev => ev.Id));
                                if (String.IsNullOrEmpty(chmp.Value.Name))
                                {
                                    if (chmp.Value.Events != null && chmp.Value.Events.Count > 0)
                                    {
                                        var @event = chmp.Value.Events.Values.First();
                                        var eventId = @event.Id;
                                        if (!UnknownEventsIds.Contains(eventId))
                                        {
                                            UnknownEventsIds.Add(eventId);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            var localChampionship = localSport.Championships[chmp.Key];
                            if (!String.IsNullOrEmpty(chmp.Value.Name))
                                localChampionship.Name = chmp.Value.Name;

                            foreach (KeyValuePair<long, SportEvent> evt in chmp.Value.Events.ToDictionary(k => k.Key, v => v.Value))
                            {
                                if (localChampionship.Events.ContainsKey(evt.Key))
                                {
                                    var localEvent = localChampionship.Events[evt.Key];
                                    var newEvntSrc = evt.Value;
                                    // Home and Away keep the stored value unless it is empty; for
                                    // example, a stored Home "A" and incoming "B" keep "A", while
                                    // an empty stored Home takes "B".
                                    var home = String.IsNullOrEmpty(localEvent.Home) ? newEvntSrc.Home : localEvent.Home;
                                    var away = String.IsNullOrEmpty(localEvent.Away) ? newEvntSrc.Away : localEvent.Away;

                                    long extrasCount = localEvent.ExtrasCount;
                                    var mainCoeffs = localEvent.MainCoefficients;
                                    var extraCoeffs = localEvent.ExtraCoefficients;
                                    localEvent.Number = evt.Value.Number;
                                    localEvent.Comment = evt.Value.Comment;
                                    localEvent.Duration = evt.Value.Duration;
                                    localEvent.TvChannel = evt.Value.TvChannel;
                                    localEvent.TimeType = evt.Value.TimeType;
                                    localEvent.BeginTimeUnixtimestamp = evt.Value.BeginTimeUnixtimestamp;
                                    localEvent.BeginTime = evt.Value.BeginTime;
                                    localEvent.Order = evt.Value.Order;
                                    localEvent.AdditionalTime = evt.Value.AdditionalTime;
                                    localEvent.CurrentMinute = evt.Value.CurrentMinute;
                                    localEvent.StartTimeStamp = evt.Value.StartTimeStamp;
                                    localEvent.IsOnline = evt.Value.IsOnline;
                                    localEvent.IsOdinarsOnly = evt.Value.IsOdinarsOnly;
                                    localEvent.Status = evt.Value.Status;
                                    localEvent.BettingStatus = evt.Value.BettingStatus;
                                    localEvent.ShowVideo = evt.Value.ShowVideo;
                                    // The stored StatLink is saved so it can be restored when the
                                    // incoming event has none.
                                    var link = localEvent.StatLink;
                                    evt.Value.Parent = localChampionship;
                                    // Each score's modify date moves to DateTime.Now only when the
                                    // value differs; for example, a stored "1:0" and incoming
                                    // "2:0" stamp the time, while two "1:0" keep the old date.
                                    if (localEvent.Score != evt.Value.Score)
                                    {
                                        evt.Value.ScoreModifyDate = DateTime.Now;
                                        localEvent.Score = evt.Value.Score;
                                    }
                                    else
                                        evt.Value.ScoreModifyDate = localEvent.ScoreModifyDate;

                                    if (localEvent.AdditionalScore != evt.Value.AdditionalScore)
                                    {
                                        evt.Value.AdditionalScoreModifyDate = DateTime.Now;
                                        localEvent.AdditionalScore = evt.Value.AdditionalScore;
                                    }
                                    else
                                        evt.Value.AdditionalScoreModifyDate = localEvent.AdditionalScoreModifyDate;

                                    if (localEvent.IntermediateScores != evt.Value.IntermediateScores)
                                    {
                                        evt.Value.IntermediateScoresModifyDate = DateTime.Now;
                                        localEvent.IntermediateScores = evt.Value.IntermediateScores;
                                    }
                                    else
                                        evt.Value.IntermediateScoresModifyDate = localEvent.IntermediateScoresModifyDate;

                                    // From here on, the incoming object becomes the stored event,
                                    // so the carried-over values are written onto it.
                                    localEvent = evt.Value;
                                    if (String.IsNullOrEmpty(evt.Value.StatLink))
                                        localEvent.StatLink = link;
                                    if (extrasOnly)
                                    {
                                        localEvent.MainCoefficients = mainCoeffs;
                                        localEvent.ExtraCoefficients = extraCoeffs;
                                        localEvent.ExtrasCount = extrasCount;
                                    }

                                    localEvent.Home = home;
                                    localEvent.Away = away;
                                    // The dictionary slot is overwritten with the incoming
                                    // instance, which is what other code sees afterwards.
                                    localChampionship.Events[evt.Key] = localEvent;
                                    
                                }
                                else
                                {
                                    // An unseen event is attached under the stored championship,
                                    // and its key is queued for a name lookup only if it arrives
                                    // without a name.
                                    evt.Value.Parent = localChampionship;
                                    localChampionship.Events.Add(evt.Key, evt.Value);
                                    if (string.IsNullOrEmpty(evt.Value.Name))
                                    {
                                        lock (UnknownEventsIds)
                                        {
                                            if (!UnknownEventsIds.Contains(evt.Key))
                                                UnknownEventsIds.Add(evt.Key);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // The test is repeated inside the lock, so the task is created and started only
                // while this thread holds the list's lock.
                if (d_)
                {
                    lock (UnknownEventsIds)
                    {
                        if (d_)
                        {
                            UnknownEventNamesProccessTask = new Task(SynchroniseUnknownEventNames);
                            UnknownEventNamesProccessTask.Start();
                        }
                    }
                }
                //удаляем устаревшие записи из spp
                foreach (SportType spp in items.Values.ToList())
                {
                    // Outdated events are dropped from their championship and from the coefficient
                    // buffer at the same time, and the remaining events are re-sorted.
                    foreach (Championship chmp in spp.Championships.Values.ToList())
                    {
                        if (chmp.Events.Count > 0)
                        {
                            foreach (long evt in chmp.Events.Values.Where(e => e.IsOutdated).Select(e => e.Id).ToList())
                            {
                                chmp.Events.Remove(evt);
                                UnknownCoeffsBufferDictionary.Remove(evt);
                            }
                            chmp.SortEvents();
                        }
                    }
                    if (spp.Championships.Count > 0)
                    {
                        // Outdated championships are removed only after their events have been
                        // pruned, and the sport's championships are then re-sorted.
                        foreach (long chmp in spp.Championships.Values.Where(chmp => chmp.IsOutdated).Select(chmp => chmp.Id).ToList())
                        {
                            spp.Championships.Remove(chmp);
                        }
                        spp.SortChampionships();
                    }
                }
                // Outdated sports are removed last, after the inner levels of every sport have
                // been cleaned.
                foreach (long spp in items.Values.Where(spp => spp.IsOutdated).Select(spp => spp.Id).ToList())
                {
                    items.Remove(spp);
                }

                SportType.SortSports(items);
                // A new dictionary ordered by Id and then Name is built and assigned to the local
                // variable, and the coefficient replay below walks it.
                items = items.Values.OrderBy(s => s.Id).ThenBy(s => s.Name).ToDictionary(s => s.Id);
                // With nothing buffered there is nothing to replay, so the method ends here.
                if (!(UnknownCoeffsBufferDictionary.Count > 0)) return;
                var unsprocessedEvents = items.Values.SelectMany(item => item.Championships.Values)
                    .SelectMany(cship => cship.Events.Values).Where(cship => cship.Id != null).ToList();
                foreach (var ue in unsprocessedEvents)
                {
                    // Only events with a buffer entry get coefficients; the rest are skipped.
                    if (!UnknownCoeffsBufferDictionary.ContainsKey(ue.Id)) continue;
                    FillCoeffsBuffer(ue.MainCoefficients, UnknownCoeffsBufferDictionary[ue.Id].Mains);
                    FillCoeffsBuffer(ue.ExtraCoefficients, UnknownCoeffsBufferDictionary[ue.Id].Extras);
                    // ExtrasCount takes the number of buffered extras, or zero when the Extras
                    // buffer is null.
                    ue.ExtrasCount = UnknownCoeffsBufferDictionary[ue.Id].Extras != null
                                         ? UnknownCoeffsBufferDictionary[ue.Id].Extras.Count
                                         : default(long);
                    // Each entry is removed once applied, so a later call cannot apply it again.
                    UnknownCoeffsBufferDictionary.Remove(ue.Id);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.StackTrace);
                // The steps run in this order: the socket state is reset, HttpModifyDate is
                // zeroed, and only then is TryRequestSnapshotIfNecessary called.
                ResetSocketState();
                HttpModifyDate = 0;
                TryRequestSnapshotIfNecessary();
            }
        }

    }
}
