/*
 * Merges an incoming set of bet-group containers into an existing one, then prunes and reorders
 * the result in place. The merge walks four nested dictionary levels (container, row, group,
 * coefficient), replacing coefficients that already exist and attaching any missing branch from
 * the incoming side whole. Cleanup then drops Decimal-type coefficients, empty groups, rows
 * without groups and containers with SportId zero. It re-sorts each level and numbers rows and
 * containers through LocalOrder. Any exception is written to the console and swallowed, leaving
 * whatever was merged so far.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core.BL.Managers;

namespace Core.BL
{
    public partial class SportTypePayloadCompletedEventArgs : BasePayloadCompletedEventArgs<SportType>
    {
        /// <summary>
        /// Both parameters are passed by value, so the reassignments of updateTo at the null check
        /// and after container sorting change only the local variable; the caller sees results
        /// through the dictionaries and objects this method mutates.
        /// </summary>
        private void MergeGroupsContainers(
          Dictionary<long, SportEvent.GroupsContainer> updateTo,
          Dictionary<long, SportEvent.GroupsContainer> updateFrom)
        {
            try
            {
                if (updateFrom == null)
                    return;
                // With no existing data, all later cleanup runs directly on updateFrom's
                // dictionary and its nested objects.
                if (updateTo == null)
                    updateTo = updateFrom;
                else
                {
                    // Each level iterates a ToDictionary snapshot. Above the coefficient level an
                    // existing entry keeps its own properties; only its children are merged, and a
                    // missing key gets the incoming object itself, not a copy.
                    foreach (KeyValuePair<long, SportEvent.GroupsContainer> t in updateFrom.ToDictionary(p => p.Key, p => p.Value))
                    {
                        if (updateTo.ContainsKey(t.Key))
                        {
                            foreach (KeyValuePair<string, SportEvent.GroupsRow> keyValuePair in t.Value.Rows.ToDictionary(p => p.Key, p => p.Value))
                            {
                                if (updateTo[t.Key].Rows.ContainsKey(keyValuePair.Key))
                                {
                                    foreach (KeyValuePair<string, BetsGroup> keyValuePair1 in keyValuePair.Value.Groups.ToDictionary(p => p.Key, p => p.Value))
                                    {
                                        if (updateTo[t.Key].Rows[keyValuePair.Key].Groups.ContainsKey(keyValuePair1.Key))
                                        {
                                            foreach (KeyValuePair<string, BetCoefficient> keyValuePair2 in keyValuePair1.Value.Coefficients.ToDictionary(p => p.Key, p => p.Value))
                                            {
                                                // At the leaf the incoming coefficient wins:
                                                // existing {"1": a, "2": b} merged with incoming
                                                // {"2": b2, "3": c} gives {"1": a, "2": b2, "3": c}.
                                                if (updateTo[t.Key].Rows[keyValuePair.Key].Groups[keyValuePair1.Key].Coefficients.ContainsKey(keyValuePair2.Key))
                                                    updateTo[t.Key].Rows[keyValuePair.Key].Groups[keyValuePair1.Key].Coefficients[keyValuePair2.Key] = keyValuePair2.Value;
                                                else
                                                    updateTo[t.Key].Rows[keyValuePair.Key].Groups[keyValuePair1.Key].Coefficients.Add(keyValuePair2.Key, keyValuePair2.Value);
                                            }
                                        }
                                        else
                                            updateTo[t.Key].Rows[keyValuePair.Key].Groups.Add(keyValuePair1.Key, keyValuePair1.Value);
                                    }
                                }
                                else
                                    updateTo[t.Key].Rows.Add(keyValuePair.Key, keyValuePair.Value);
                            }
                        }
                        else
                            updateTo.Add(t.Key, t.Value);
                    }
                }
                foreach (SportEvent.GroupsContainer groupsContainer in updateTo.Values.ToList())
                {
                    foreach (SportEvent.GroupsRow groupsRow in groupsContainer.Rows.Values.ToList())
                    {
                        foreach (BetsGroup betsGroup in groupsRow.Groups.Values.ToList())
                        {
                            if (betsGroup.Coefficients.Count > 0)
                            {
                                // Removal looks entries up by BetKey, so the ContainsKey guard
                                // skips any coefficient stored under a different dictionary key.
                                foreach (string index in betsGroup.Coefficients.Values.Where(t => t.OddType == BetCoefficient.BetCoefficientOddTypeEnum.Decimal).Select(t => t.BetKey).ToList())
                                {
                                    if (betsGroup.Coefficients.ContainsKey(index))
                                        betsGroup.Coefficients.Remove(index);
                                }
                                // The rebuilt dictionary is keyed by BetKey in Order sequence; two
                                // coefficients sharing a BetKey make ToDictionary throw, which
                                // ends the whole method in the catch block.
                                betsGroup.Coefficients = betsGroup.Coefficients.Values.OrderBy(t => t.Order).ToDictionary(t => t.BetKey);
                            }
                        }
                        if (groupsRow.Groups.Count > 0)
                        {
                            // This runs after the Decimal removal, so a group whose coefficients
                            // were all Decimal is dropped here as well.
                            var list = groupsRow.Groups.Values.Where(t => t.Coefficients.Count == 0).Select(t => t.Key).ToList();
                            foreach (string index in list)
                            {
                                if (groupsRow.Groups.ContainsKey(index))
                                    groupsRow.Groups.Remove(index);
                            }
                            groupsRow.Groups = groupsRow.Groups.Values.OrderBy(t => t.LongKey).ToDictionary(t => t.Key);
                        }
                    }
                    if (groupsContainer.Rows.Count > 0)
                    {
                        // Rows emptied by the previous step go here, but containers left with no
                        // rows are kept; only the SportId filter below removes containers.
                        List<string> list = groupsContainer.Rows.Values.Where(t => t.Groups.Count == 0).Select(t => t.Key).ToList();
                        foreach (string index in list)
                        {
                            if (groupsContainer.Rows.ContainsKey(index))
                                groupsContainer.Rows.Remove(index);
                        }
                    }
                    // The sum is below one only when no row is Numeric or Simple; a single such
                    // row switches the whole container to ordering by Value, then Key.
                    if (groupsContainer.Rows.Values.Count(t => t.TypeValue == SportEvent.GroupsRow.TypeValueEnum.Numeric) + groupsContainer.Rows.Values.Count(t => t.TypeValue == SportEvent.GroupsRow.TypeValueEnum.Simple) < 1)
                    {
                        if (groupsContainer.IsTabular)
                            groupsContainer.Rows = groupsContainer.Rows.Values.OrderBy(t => t.RowOrder).ThenBy(t => t.Lng).ThenBy(t => t.Lat).ToDictionary(t => t.Key);
                        else
                            groupsContainer.Rows = groupsContainer.Rows.Values.OrderBy(t => t.Lng).ThenBy(t => t.Lat).ToDictionary(t => t.Key);
                    }
                    else
                        groupsContainer.Rows = groupsContainer.Rows.Values.OrderBy(t => t.Value).ThenBy(t => t.Key).ToDictionary(t => t.Key);
                    // LocalOrder follows the order just built, so a container with three remaining
                    // rows numbers them 0, 1 and 2.
                    int num = 0;
                    foreach (SportEvent.GroupsRow groupsRow in groupsContainer.Rows.Values)
                    {
                        groupsRow.LocalOrder = num;
                        ++num;
                    }
                }
                if (updateTo.Count > 0)
                {
                    // Containers are removed by Id, so this relies on each dictionary key
                    // equalling its container's Id.
                    var list = updateTo.Values.Where(t => t.SportId == 0).Select(t => t.Id).ToList();
                    foreach (long index in list)
                    {
                        if (updateTo.ContainsKey(index))
                            updateTo.Remove(index);
                    }
                    updateTo = updateTo.Values.OrderBy(t => t.Id).ToDictionary(t => t.Id);
                }
                // When updateTo is empty this loop does nothing; otherwise containers are numbered
                // from 0 in ascending Id order.
                int num1 = 0;
                foreach (SportEvent.GroupsContainer groupsContainer in updateTo.Values)
                {
                    groupsContainer.LocalOrder = num1;
                    ++num1;
                }
            }
            catch (Exception ex)
            {
                // Only the stack trace is printed, not the exception message, and execution
                // returns normally to the caller.
                Console.WriteLine(ex.StackTrace);
            }
        }
    }
}
