/*
 * Merges incoming main and extra coefficient groups, keyed by event id, into the events of the
 * sport types held in NewOrModifiedItems. Coefficients for events not found there are re-keyed by
 * name and parked in UnknownCoeffsBufferDictionary. Later arrivals for an event already parked
 * there are merged into its existing buffer. If any step throws, the socket state is reset,
 * HttpModifyDate is zeroed and a snapshot request is attempted.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Core.BL
{
    public partial class SportTypePayloadCompletedEventArgs : BasePayloadCompletedEventArgs<SportType>
    {
        private void AddCoefficientsToMains(Dictionary<long, Dictionary<long, SportEvent.GroupsContainer>> mainsCoefficients)
        {
            try
            {
                // Flattens sport types into championships and then into events, so each incoming
                // event id can be found with one lookup.
                var events = from championship in from sportType in NewOrModifiedItems.Values
                                                  from championship in sportType.Championships.Values
                                                  select championship
                             from eventFromChampionship in championship.Events.Values
                             select eventFromChampionship;

                // ToDictionary throws on a repeated event Id, which lands in the catch block below
                // and starts the same reset and snapshot path as any other failure.
                var eventsDictionary = events.ToDictionary(t => t.Id, t => t);

                foreach (var el in mainsCoefficients)
                {
                    if (eventsDictionary.ContainsKey(el.Key))
                    {
                        var groupsContainers = eventsDictionary[el.Key].MainCoefficients;

                        MergeGroupsContainers(groupsContainers, el.Value);
                    }
                    else
                    {
                        // For an event that is not present, the coefficients are re-keyed by name
                        // first and then held with mains set and extras null until the event
                        // appears.
                        FillBetNameDictionaries(mainsCoefficients[el.Key]);

                        var uc = new UnknownCoeffsBuffer(mainsCoefficients[el.Key], null);
                        AddMainCoeffsToBuffer(el.Key, uc);
                    }
                }
            }
            catch (Exception)
            {
                // Nothing is rolled back, so events merged before the exception keep their
                // changes. Zeroing HttpModifyDate and requesting a snapshot lets the full state be
                // loaded again.
                ResetSocketState();
                HttpModifyDate = 0L;
                TryRequestSnapshotIfNecessary();

                return;
            }
        }

        private void AddCoefficientsToExtras(Dictionary<long, Dictionary<long, SportEvent.GroupsContainer>> extrasCoefficients)
        {
            try
            {
                var events = from championship in from sportType in NewOrModifiedItems.Values
                                                  from championship in sportType.Championships.Values
                                                  select championship
                             from eventFromChampionship in championship.Events.Values
                             select eventFromChampionship;

                var eventsDictionary = events.ToDictionary(t => t.Id, t => t);

                foreach (var el in extrasCoefficients)
                {
                    if (eventsDictionary.ContainsKey(el.Key))
                    {
                        var groupsContainers = eventsDictionary[el.Key].ExtraCoefficients;
                        MergeGroupsContainers(groupsContainers, el.Value);
                        // ExtrasCount is recomputed after the merge so it matches the number of
                        // extra containers now on the event.
                        eventsDictionary[el.Key].ExtrasCount = eventsDictionary[el.Key].ExtraCoefficients.Count;

                    }
                    else
                    {
                        FillBetNameDictionaries(extrasCoefficients[el.Key]);

                        var uc = new UnknownCoeffsBuffer(null, extrasCoefficients[el.Key]);
                        // The same buffering helper serves extras. Here the buffer carries only
                        // the extras side, and the mains side is null.
                        AddMainCoeffsToBuffer(el.Key, uc);
                    }
                }
            }
            catch (Exception exc)
            {
                Console.WriteLine(exc.StackTrace);
                ResetSocketState();
                HttpModifyDate = 0L;
                TryRequestSnapshotIfNecessary();

                return;
            }
        }

        /// <summary>
        /// Rebuilds each level of the container tree from the bottom up: coefficients per group,
        /// groups per row, then rows per container. Each level is keyed by Name, with null values
        /// dropped. A repeated Name makes ToDictionary throw, and the calling methods catch that.
        /// </summary>
        private void FillBetNameDictionaries(Dictionary<long, SportEvent.GroupsContainer> groupsContainers)
        {
            if (groupsContainers != null)
            {
                foreach (var groupsContainer in groupsContainers.Values)
                {
                    foreach (var groupsRow in groupsContainer.Rows.Values)
                    {
                        foreach (var groupsGroup in groupsRow.Groups.Values)
                        {
                            // For example, a coefficient stored under key 7 whose Name is W1 ends
                            // up stored under W1, and null entries are dropped.
                            groupsGroup.Coefficients = groupsGroup.Coefficients.Values.Where(t => t != null).ToDictionary(t => t.Name, t => t);
                        }

                        groupsRow.Groups = groupsRow.Groups.Values.Where(t => t != null).ToDictionary(t => t.Name, t => t);
                    }

                    groupsContainer.Rows = groupsContainer.Rows.Values.Where(t => t != null).ToDictionary(t => t.Name, t => t);
                }

                groupsContainers = groupsContainers.Values.Where(t => t != null).ToDictionary(t => t.Id, t => t);
            }
        }

        /// <summary>
        /// If the event already has a buffer, the new mains and extras are merged into it and the
        /// passed buffer is not kept. Otherwise the passed buffer itself is stored.
        /// </summary>
        private void AddMainCoeffsToBuffer(long eventId, UnknownCoeffsBuffer buffer)
        {
            if (UnknownCoeffsBufferDictionary.ContainsKey(eventId))
            {
                var bf = UnknownCoeffsBufferDictionary[eventId];

                MergeGroupsContainers(bf.Mains, buffer.Mains);
                MergeGroupsContainers(bf.Extras, buffer.Extras);

                return;
            }

            UnknownCoeffsBufferDictionary.Add(eventId, buffer);
        }
    }
}
