/*
 * Turns a server reply into a tree of sports, championships and events: the optional sports map is
 * walked level by level, each level's required attributes are checked and read, and the optional
 * ones are copied only when present. Parsing runs on a background task, and each sport,
 * championship and event has its own try/catch, so one malformed entry is reported through
 * CallError.ProcessNotification and skipped while its siblings still load. Children are sorted
 * after their level is filled and sports are re-sorted last. BuildGetSportsCompletedAsync awaits
 * the parse and wraps the tree together with the original error for the business layer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Core.BL;
using Core.BL.Managers;
using Core.DL;

namespace Core.DAL
{
    public partial class BetsManager
    {
        /// <summary>
        /// Парсит ответ от сервера со списком видов спорта
        /// </summary>
        private async Task<Dictionary<long, SportType>> ParseSportsAsync(ApiCallCompletedEventArgs args)
        {
            // Stays null when the call failed or parsing broke at the outer level; the lambda
            // below assigns this captured variable, and the await makes that assignment complete
            // before the method returns it.
            Dictionary<long, SportType> sports = null;
            // A reply that already carries an error is not parsed at all, so the caller gets null
            // rather than an empty dictionary.
            if (args.Error == null)
            {
                // The lambda catches its own exceptions, so awaiting this task does not rethrow
                // parse errors; they end in the outer catch and turn into a null result.
                await Task.Factory.StartNew(() =>
                {
                    try
                    {
                        // Created before the optional-attribute check, so a reply without the
                        // sports map yields an empty dictionary, not null.
                        sports = new Dictionary<long, SportType>();
                        var culture = CultureInfo.InvariantCulture;
                        // The format is read once here and reused for every event's begin time
                        // below, together with the invariant culture.
                        var dateFormat = StringTable.Get(29404);

                        // The sports map is optional; when it is absent, the loop and the final
                        // sort are both skipped.
                        if (BaseParser.HasOptionalAttribute(args.Reply, "Sports", typeof(Dictionary<string, object>), ""))
                        {
                            foreach (var sportPair in (args.Reply["Sports"] as Dictionary<string, object>))
                            {
                                try
                                {
                                    // Each unboxing cast such as the next line's (long) only works
                                    // if the boxed value is exactly a long, so each read comes
                                    // right after a type check for that attribute.
                                    BaseParser.CheckAttribute(sportPair.Value, StringTable.Get(18818), typeof(long), StringTable.Get(29195));
                                    var sportId = (long)(sportPair.Value as Dictionary<string, object>)[StringTable.Get(18818)];
                                    // The context string names the current sport in error
                                    // messages; championship and event contexts are appended to
                                    // it, so a message points down the path to the failing entry.
                                    var sportContext = string.Format(StringTable.Get(18868), sportId);

                                    BaseParser.CheckAttribute(sportPair.Value, StringTable.Get(18826), typeof(string), sportContext);
                                    var sport = new SportType(sportId, Convert.ToString((sportPair.Value as Dictionary<string, object>)[StringTable.Get(18826)]));

                                    // Order is optional for sports and keeps the default when
                                    // missing; the same pattern is used for events further down.
                                    if (BaseParser.HasOptionalAttribute(sportPair.Value, StringTable.Get(30501), typeof(long), sportContext))
                                    {
                                        sport.Order = (long)(sportPair.Value as Dictionary<string, object>)[StringTable.Get(30501)];
                                    }

                                    // The sport is added before its championships are checked, so
                                    // a sport whose championship map is missing or wrong stays in
                                    // the result without championships. A repeated sport id makes
                                    // Add throw, which the per-sport catch reports, so the first
                                    // sport with that id wins.
                                    sports.Add(sport.Id, sport);

                                    // The championship map is required; if this check throws, the
                                    // sport catch reports it and SortChampionships is not called
                                    // for this sport.
                                    BaseParser.CheckAttribute(sportPair.Value, StringTable.Get(18844), typeof(Dictionary<string, object>), sportContext);

                                    foreach (var champPair in ((sportPair.Value as Dictionary<string, object>)[StringTable.Get(18844)] as Dictionary<string, object>))
                                    {
                                        try
                                        {
                                            // The championship key from the reply, not its parsed
                                            // id, goes into the context, so even an entry that
                                            // later fails the id check can be named.
                                            var champContext = string.Concat(sportContext, string.Format(StringTable.Get(29357), champPair.Key));
                                            // The value is tested as a dictionary up front so a
                                            // non-map entry gives a message naming its key and
                                            // actual type, instead of failing on a null from the
                                            // as-casts below.
                                            if (!(champPair.Value is Dictionary<string, object>))
                                            {
                                                throw new Exception(string.Format(StringTable.Get(29371), champPair.Key, champPair.Value.GetType()));
                                            }

                                            // Id and name are both required; the Championship is
                                            // built with its parent sport passed in.
                                            BaseParser.CheckAttribute(champPair.Value, StringTable.Get(18531), typeof(long), champContext);
                                            var champId = (long)(champPair.Value as Dictionary<string, object>)[StringTable.Get(18531)];
                                            BaseParser.CheckAttribute(champPair.Value, StringTable.Get(18550), typeof(string), champContext);
                                            var champ = new Championship(champId, Convert.ToString((champPair.Value as Dictionary<string, object>)[StringTable.Get(18550)]), sport);

                                            BaseParser.CheckAttribute(champPair.Value, StringTable.Get(18557), typeof(Dictionary<string, object>), champContext);

                                            // Events
                                            foreach (var eventPair in ((champPair.Value as Dictionary<string, object>)[StringTable.Get(18557)] as Dictionary<string, object>))
                                            {
                                                try
                                                {
                                                    // Same context chaining as above, extended by the
                                                    // event key, so an event message carries sport,
                                                    // championship and event.
                                                    var eventContext = string.Concat(champContext, string.Format(StringTable.Get(29050), eventPair.Key));
                                                    BaseParser.CheckAttribute(eventPair.Value, StringTable.Get(18512), typeof(long), eventContext);
                                                    var eventId = (long)(eventPair.Value as Dictionary<string, object>)[StringTable.Get(18512)];

                                                    // The event name is optional and defaults to an
                                                    // empty string rather than null.
                                                    var eventName = "";

                                                    if (BaseParser.HasOptionalAttribute(eventPair.Value, StringTable.Get(18496), typeof(string), eventContext))
                                                    {
                                                        eventName = Convert.ToString((eventPair.Value as Dictionary<string, object>)[StringTable.Get(18496)]);
                                                    }

                                                    SportEvent sportEvent;

                                                    // The third constructor argument is optional; when
                                                    // the attribute is missing, null is passed instead.
                                                    if (BaseParser.HasOptionalAttribute(eventPair.Value, StringTable.Get(18520), typeof(string), eventContext))
                                                    {
                                                        sportEvent = new SportEvent(eventId, eventName, Convert.ToString((eventPair.Value as Dictionary<string, object>)[StringTable.Get(18520)]), champ);
                                                    }
                                                    else
                                                    {
                                                        sportEvent = new SportEvent(eventId, eventName, null, champ);
                                                    }

                                                    if (BaseParser.HasOptionalAttribute(eventPair.Value, StringTable.Get(18561), typeof(string), eventContext))
                                                    {
                                                        sportEvent.StatLink = Convert.ToString((eventPair.Value as Dictionary<string, object>)[StringTable.Get(18561)]);
                                                    }

                                                    // Only the exact value 1 sets this flag; 0, 2 or any
                                                    // other number give false.
                                                    if (BaseParser.HasOptionalAttribute(eventPair.Value, StringTable.Get(29041), typeof(long), eventContext))
                                                    {
                                                        sportEvent.IsExistsInOfflineEvents = (long)(eventPair.Value as Dictionary<string, object>)[StringTable.Get(29041)] == 1;
                                                    }

                                                    if (BaseParser.HasOptionalAttribute(eventPair.Value, StringTable.Get(18438), typeof(long), eventContext))
                                                    {
                                                        sportEvent.BeginTimeUnixtimestamp = (long)(eventPair.Value as Dictionary<string, object>)[StringTable.Get(18438)];
                                                    }

                                                    // The begin-time string is required, and a missing
                                                    // attribute fails the whole event.
                                                    BaseParser.CheckAttribute(eventPair.Value, StringTable.Get(28996), typeof(string), eventContext);
                                                    try
                                                    {
                                                        // ParseExact needs the string to match the format
                                                        // read above exactly; any mismatch throws.
                                                        sportEvent.BeginTime = DateTime.ParseExact(Convert.ToString((eventPair.Value as Dictionary<string, object>)[StringTable.Get(28996)]), dateFormat, culture);
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        // The parse error is rethrown with the event context
                                                        // and the original message, and the event-level
                                                        // catch reports it; properties set earlier stay on
                                                        // the already-built object.
                                                        throw new Exception(string.Format(StringTable.Get(29016), eventContext, ex.Message));
                                                    }

                                                    if (BaseParser.HasOptionalAttribute(eventPair.Value, StringTable.Get(28967), typeof(long), eventContext))
                                                    {
                                                        // Unlike the 1-only flags, any nonzero value counts
                                                        // here, so 2 gives IsOnline true.
                                                        sportEvent.IsOnline = (((long)(eventPair.Value as Dictionary<string, object>)[StringTable.Get(28967)]) != 0);
                                                    }

                                                    if (BaseParser.HasOptionalAttribute(eventPair.Value, StringTable.Get(18474), typeof(string), eventContext))
                                                    {
                                                        var score = Convert.ToString((eventPair.Value as Dictionary<string, object>)[StringTable.Get(18474)]);
                                                        // Whitespace-only values are ignored here, so "  "
                                                        // leaves Score unchanged; Comment and TvChannel
                                                        // below follow the same rule.
                                                        if (!string.IsNullOrWhiteSpace(score))
                                                        {
                                                            sportEvent.Score = score;
                                                        }
                                                    }

                                                    if (BaseParser.HasOptionalAttribute(eventPair.Value, StringTable.Get(18468), typeof(string), eventContext))
                                                    {
                                                        var additionalScore = Convert.ToString((eventPair.Value as Dictionary<string, object>)[StringTable.Get(18468)]);
                                                        // Only an empty string is skipped here, so "  " is
                                                        // stored as AdditionalScore; IntermediateScores uses
                                                        // the same weaker test.
                                                        if (!string.IsNullOrEmpty(additionalScore))
                                                        {
                                                            sportEvent.AdditionalScore = additionalScore;
                                                        }
                                                    }

                                                    if (BaseParser.HasOptionalAttribute(eventPair.Value, StringTable.Get(28989), typeof(string), eventContext))
                                                    {
                                                        var intermediateScores = Convert.ToString((eventPair.Value as Dictionary<string, object>)[StringTable.Get(28989)]);
                                                        if (!string.IsNullOrEmpty(intermediateScores))
                                                        {
                                                            sportEvent.IntermediateScores = intermediateScores;
                                                        }
                                                    }

                                                    if (BaseParser.HasOptionalAttribute(eventPair.Value, StringTable.Get(28978), typeof(string), eventContext))
                                                    {
                                                        var comment = Convert.ToString((eventPair.Value as Dictionary<string, object>)[StringTable.Get(28978)]);
                                                        if (!string.IsNullOrWhiteSpace(comment))
                                                        {
                                                            sportEvent.Comment = comment;
                                                        }
                                                    }

                                                    if (BaseParser.HasOptionalAttribute(eventPair.Value, StringTable.Get(28937), typeof(string), eventContext))
                                                    {
                                                        var tvChannel = Convert.ToString((eventPair.Value as Dictionary<string, object>)[StringTable.Get(28937)]);
                                                        if (!string.IsNullOrWhiteSpace(tvChannel))
                                                        {
                                                            sportEvent.TvChannel = tvChannel;
                                                        }
                                                    }

                                                    // Extras count and order are copied as read, with no
                                                    // range check.
                                                    if (BaseParser.HasOptionalAttribute(eventPair.Value, StringTable.Get(28931), typeof(long), eventContext))
                                                    {
                                                        var extrasCount = (long)(eventPair.Value as Dictionary<string, object>)[StringTable.Get(28931)];
                                                        sportEvent.ExtrasCount = extrasCount;
                                                    }

                                                    if (BaseParser.HasOptionalAttribute(eventPair.Value, StringTable.Get(30501), typeof(long), eventContext))
                                                    {
                                                        sportEvent.Order = (long)(eventPair.Value as Dictionary<string, object>)[StringTable.Get(30501)];
                                                    }

                                                    // The betting status is required; the stored long
                                                    // goes through int before the enum conversion.
                                                    BaseParser.CheckAttribute(eventPair.Value, StringTable.Get(28951), typeof(long), eventContext);
                                                    try
                                                    {
                                                        // The catch turns any failure of this unboxing and
                                                        // conversion into a message that carries only the
                                                        // event context.
                                                        sportEvent.BettingStatus = (SportEvent.EventBettingStatus)(int)(long)(eventPair.Value as Dictionary<string, object>)[StringTable.Get(28951)];
                                                    }
                                                    catch (Exception)
                                                    {
                                                        throw new Exception(string.Format(StringTable.Get(29165), eventContext));
                                                    }

                                                    if (BaseParser.HasOptionalAttribute(eventPair.Value, StringTable.Get(29127), typeof(long), eventContext))
                                                    {
                                                        // As with the offline flag, only the exact value 1
                                                        // makes the event odinars-only.
                                                        sportEvent.IsOdinarsOnly = (long)(eventPair.Value as Dictionary<string, object>)[StringTable.Get(29127)] == 1;
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    // A failed event is reported with the request URL
                                                    // and the loop moves on to the next event of the
                                                    // same championship.
                                                    CallError.ProcessNotification(args.Url, ex.Message);
                                                }
                                            }

                                            // Runs after all events of the championship have been
                                            // processed, including when some of them failed.
                                            champ.SortEvents();
                                        }
                                        catch (Exception ex)
                                        {
                                            // A failed championship is reported and skipped; its
                                            // sport's other championships are still parsed.
                                            CallError.ProcessNotification(args.Url, ex.Message);
                                        }
                                    }

                                    // Runs only when every championship check for this sport
                                    // passed the sport-level code path without throwing.
                                    sport.SortChampionships();
                                }
                                catch (Exception ex)
                                {
                                    // A failed sport is reported; if it was already added to the
                                    // dictionary, it stays there.
                                    CallError.ProcessNotification(args.Url, ex.Message);
                                }
                            }

                            // SortSports returns a dictionary that replaces the one filled above;
                            // this happens only when the sports map was present.
                            sports = SportType.SortSports(sports);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Anything escaping the per-entry catches, such as a wrongly typed sports
                        // map, is logged and the whole result becomes null.
                        Logging.Error(ex.Message);
                        sports = null;
                    }
                });
            }
            // The result is null if the reply had an error or the outer parse failed, and a
            // possibly empty dictionary otherwise.
            return sports;
        }

        /// <summary>
        /// Builds the completion arguments for the business-layer manager; the full namespace is
        /// needed because inside this class the bare name BetsManager refers to this data-access
        /// class.
        /// </summary>
        private async Task<Core.BL.Managers.BetsManager.GetSportsCompletedEventArgs> BuildGetSportsCompletedAsync(ApiCallCompletedEventArgs args)
        {
            var sports = await ParseSportsAsync(args);
            // The original error goes along with the result, so a failed call gives null sports
            // plus the error, while a parse failure gives null sports with no error.
            return new Core.BL.Managers.BetsManager.GetSportsCompletedEventArgs(sports, args.Error);
        }
    }
}
