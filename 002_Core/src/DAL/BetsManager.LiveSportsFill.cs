/*
 * Builds the in-memory catalogue of sports, championships and events from the reply of a server
 * call that has already completed, replacing the Sports dictionary. FillSportsAsync walks three
 * nested levels of the reply (sports, then each sport's championships, then each championship's
 * events), creating a SportType, Championship or SportEvent at each level. For each event it reads
 * a large set of optional fields and hands its coefficient blocks to ParseCommonExtrasLine. Each
 * level has its own catch, so one malformed entry is reported through
 * CallError.ProcessNotification and skipped while its siblings continue. Cart.LinesOnly decides
 * whether titles are mandatory and whether championships are sorted.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Core.BL;
using Core.BL.Managers;
using Core.DL;

namespace Core.DAL
{
    public partial class BetsManager
    {
        /// <summary>
        /// Needs ServerCall to hold a finished reply before it is called. On success Sports holds
        /// the sorted result. Only a failure outside the per-entry catches sets Sports to null and
        /// records a parse error on ServerCall.Error.
        /// </summary>
        public async Task FillSportsAsync()
        {
            // The mode is read once, so the whole pass uses the same value even if Cart.LinesOnly
            // changes while the awaits below are pending.
            var linesOnly = Cart.LinesOnly;
            // A call that already failed returns here before Sports is reassigned, so the previous
            // catalogue is left in place.
            if (ServerCall.Error != null)
            {
                return;
            }
            // Invariant culture and fixed formats make parsing independent of the device locale.
            // The precise format expects exactly six fractional digits.
            var culture = CultureInfo.InvariantCulture;
            var dateFormat = "yyyy-MM-dd HH:mm:ss";
            var preciseDateFormat = "yyyy-MM-dd HH:mm:ss.ffffff";
            try
            {
                // The dictionary is replaced before the "sports" check, so a reply without that
                // attribute leaves an empty catalogue rather than the old one.
                Sports = new Dictionary<long, SportType>();

                if (!ServerCall.Reply.HasOptionalAttribute("sports", typeof(Dictionary<string, object>), "reply"))
                {
                    return;
                }

                // TimeShift is the local clock minus the server clock, in seconds. If the device
                // runs 5 seconds ahead of the server it becomes 5.0; if it runs behind, the value
                // is negative. When serverTime is absent, the previous TimeShift is kept.
                if (ServerCall.Reply.HasOptionalAttribute("serverTime", typeof(string), "reply"))
                {
                    TimeShift = (DateTime.Now - DateTime.ParseExact(
                        Convert.ToString(ServerCall.Reply["serverTime"]),
                        preciseDateFormat,
                        culture
                    )).TotalSeconds;
                }

                string sportPath;
                string championshipPath;
                string eventPath;
                SportType sport;
                Championship championship;
                SportEvent sportEvent;
                // The sport's identity comes from its "id" field, not from the dictionary key
                // pp.Key. Any exception inside one sport is caught below and skips only that
                // sport.
                foreach (var pp in ServerCall.Reply["sports"] as Dictionary<string, object>)
                {
                    try
                    {
                        pp.Value.CheckAttribute("id", typeof(long), "sports");
                        // A direct (long) unbox succeeds only when the stored object is a boxed
                        // long. Any other boxed type throws InvalidCastException, which the
                        // per-sport catch handles.
                        var sportId = (long)(pp.Value as Dictionary<string, object>)["id"];
                        // Sport id 7 gives the path "sports[7]". It prefixes every nested path
                        // used in notifications.
                        sportPath = string.Format("sports[{0}]", sportId);
                        sport = null;

                        // In lines-only mode a missing or mistyped title makes CheckAttribute the
                        // gate for the sport. In full mode the title is optional and falls back to
                        // an empty string.
                        if (linesOnly)
                        {
                            pp.Value.CheckAttribute("title", typeof(string), sportPath);
                            sport = new SportType(
                                sportId,
                                Convert.ToString((pp.Value as Dictionary<string, object>)["title"])
                            );
                        }
                        else if (pp.Value.HasOptionalAttribute("title", typeof(string), sportPath))
                        {
                            sport = new SportType(
                                sportId,
                                Convert.ToString((pp.Value as Dictionary<string, object>)["title"])
                            );
                        }
                        else
                        {
                            sport = new SportType(sportId, "");
                        }

                        if (pp.Value.HasOptionalAttribute("Order", typeof(long), sportPath))
                        {
                            sport.Order = (long)(pp.Value as Dictionary<string, object>)["Order"];
                        }

                        // Add throws on a duplicate sport id. The per-sport catch then reports it,
                        // and the sport already stored is kept. Because the sport is added before
                        // its championships are parsed, a later failure inside this sport still
                        // leaves it in Sports.
                        Sports.Add(sport.Id, sport);

                        pp.Value.CheckAttribute("championships", typeof(Dictionary<string, object>), sportPath);
                        // Unlike the sport level, the championship path uses the reply key kbp.Key
                        // rather than the id field. With key "12" under sport 7 it becomes
                        // "sports[7]/championships[12]".
                        foreach (var kbp in (pp.Value as Dictionary<string, object>)["championships"] as Dictionary<string, object>)
                        {
                            try
                            {
                                championshipPath = string.Concat(
                                    sportPath,
                                    string.Format("/championships[{0}]", kbp.Key)
                                );
                                // The explicit type check gives a readable message naming the key
                                // and runtime type. A null value instead throws from GetType, and
                                // that exception is handled by the same catch.
                                if (!(kbp.Value is Dictionary<string, object>))
                                {
                                    throw new Exception(
                                        string.Format(
                                            "Чемпионат {0} имеет неправильный тип {1}",
                                            kbp.Key,
                                            kbp.Value.GetType()
                                        )
                                    );
                                }
                                kbp.Value.CheckAttribute("id", typeof(long), championshipPath);
                                var championshipId = (long)(kbp.Value as Dictionary<string, object>)["id"];
                                championship = null;
                                // Title handling mirrors the sport level: mandatory in lines-only
                                // mode, optional with an empty fallback otherwise. The new
                                // championship is given its sport through the constructor.
                                if (linesOnly)
                                {
                                    kbp.Value.CheckAttribute("title", typeof(string), championshipPath);
                                    championship = new Championship(
                                        championshipId,
                                        Convert.ToString((kbp.Value as Dictionary<string, object>)["title"]),
                                        sport
                                    );
                                }
                                else if (kbp.Value.HasOptionalAttribute("title", typeof(string), championshipPath))
                                {
                                    championship = new Championship(
                                        championshipId,
                                        Convert.ToString((kbp.Value as Dictionary<string, object>)["title"]),
                                        sport
                                    );
                                }
                                else
                                {
                                    championship = new Championship(championshipId, "", sport);
                                }
                                // The otherViews list, when present, is passed whole to
                                // SetOrderingRules.
                                if (kbp.Value.HasOptionalAttribute("otherViews", typeof(List<object>), championshipPath))
                                {
                                    championship.SetOrderingRules(
                                        (kbp.Value as Dictionary<string, object>)["otherViews"] as List<object>
                                    );
                                }
                                if (kbp.Value.HasOptionalAttribute("Order", typeof(long), championshipPath))
                                {
                                    championship.Order = (long)(kbp.Value as Dictionary<string, object>)["Order"];
                                }
                                // A championship without an "events" dictionary fails here. Its
                                // catch skips the rest of it, including SortEvents.
                                kbp.Value.CheckAttribute("events", typeof(Dictionary<string, object>), championshipPath);
                                foreach (var kbp2 in (kbp.Value as Dictionary<string, object>)["events"] as Dictionary<string, object>)
                                {
                                    try
                                    {
                                        // Event key "345" extends the example path to
                                        // "sports[7]/championships[12]/events[345]".
                                        eventPath = string.Concat(
                                            championshipPath,
                                            string.Format("/events[{0}]", kbp2.Key)
                                        );
                                        kbp2.Value.CheckAttribute("id", typeof(long), eventPath);
                                        var eventId = (long)(kbp2.Value as Dictionary<string, object>)["id"];
                                        // A missing p1 becomes an empty string, while a missing p2
                                        // is passed as null, so the two participant values differ
                                        // when absent.
                                        var p1 = "";
                                        if (kbp2.Value.HasOptionalAttribute("p1", typeof(string), eventPath))
                                        {
                                            p1 = Convert.ToString((kbp2.Value as Dictionary<string, object>)["p1"]);
                                        }
                                        if (kbp2.Value.HasOptionalAttribute("p2", typeof(string), eventPath))
                                        {
                                            sportEvent = new SportEvent(
                                                eventId,
                                                p1,
                                                Convert.ToString((kbp2.Value as Dictionary<string, object>)["p2"]),
                                                null
                                            );
                                        }
                                        else
                                        {
                                            sportEvent = new SportEvent(
                                                eventId,
                                                p1,
                                                null,
                                                null
                                            );
                                        }
                                        // Any nonzero isTest marks a test event: 2 gives true, 0
                                        // gives false. When the field is absent, IsTest keeps
                                        // whatever SportEvent starts with.
                                        if (kbp2.Value.HasOptionalAttribute("isTest", typeof(long), eventPath))
                                        {
                                            sportEvent.IsTest = !(((long)(kbp2.Value as Dictionary<string, object>)["isTest"]).Equals(0L));
                                        }
                                        // Test events are dropped before any further parsing, so
                                        // they never reach championship.Events.
                                        if (sportEvent.IsTest)
                                        {
                                            continue;
                                        }
                                        if (kbp2.Value.HasOptionalAttribute("num", typeof(long), eventPath))
                                        {
                                            sportEvent.Number = (long)(kbp2.Value as Dictionary<string, object>)["num"];
                                        }
                                        if (kbp2.Value.HasOptionalAttribute("timeName", typeof(string), eventPath))
                                        {
                                            // Only the first character is upper-cased, using the
                                            // current culture: "first half" becomes "First half".
                                            // Blank or whitespace-only values leave TimeName
                                            // unchanged.
                                            var tn = Convert.ToString((kbp2.Value as Dictionary<string, object>)["timeName"]);
                                            if (!string.IsNullOrWhiteSpace(tn))
                                            {
                                                sportEvent.TimeName = char.ToUpper(tn.First()) + tn.Substring(1);
                                            }
                                        }
                                        if (kbp2.Value.HasOptionalAttribute("stat", typeof(string), eventPath))
                                        {
                                            sportEvent.StatLink = Convert.ToString((kbp2.Value as Dictionary<string, object>)["stat"]);
                                        }
                                        // A nonzero "deleted" flag sets IsDeleted, but the event
                                        // is still parsed and added.
                                        if (kbp2.Value.HasOptionalAttribute("deleted", typeof(long), eventPath))
                                        {
                                            sportEvent.IsDeleted = !(((long)(kbp2.Value as Dictionary<string, object>)["deleted"]).Equals(0L));
                                        }
                                        if (kbp2.Value.HasOptionalAttribute("video", typeof(long), eventPath))
                                        {
                                            sportEvent.ShowVideo = (long)(kbp2.Value as Dictionary<string, object>)["video"];
                                        }
                                        if (kbp2.Value.HasOptionalAttribute("timeBegin", typeof(long), eventPath))
                                        {
                                            sportEvent.BeginTimeUnixtimestamp = (long)(kbp2.Value as Dictionary<string, object>)["timeBegin"];
                                        }
                                        // timeBeginNoTZ is mandatory and must match "yyyy-MM-dd
                                        // HH:mm:ss" exactly. A parse failure is rethrown with the
                                        // event path in the message, so the notification
                                        // identifies the event.
                                        kbp2.Value.CheckAttribute("timeBeginNoTZ", typeof(string), eventPath);
                                        try
                                        {
                                            sportEvent.BeginTime = DateTime.ParseExact(
                                                Convert.ToString((kbp2.Value as Dictionary<string, object>)["timeBeginNoTZ"]),
                                                dateFormat,
                                                culture
                                            );
                                        }
                                        catch (Exception ex)
                                        {
                                            throw new Exception(
                                                string.Format("Ошибка даты события {0} : {1}", eventPath, ex.Message)
                                            );
                                        }
                                        // A nonzero lastChangeTime is what marks the event as
                                        // online.
                                        if (kbp2.Value.HasOptionalAttribute("lastChangeTime", typeof(long), eventPath))
                                        {
                                            sportEvent.IsOnline = !(((long)(kbp2.Value as Dictionary<string, object>)["lastChangeTime"]).Equals(0L));
                                        }
                                        // score ignores whitespace-only text, whereas
                                        // additionalScore and currentText below use IsNullOrEmpty.
                                        // A string of spaces is therefore kept for those two
                                        // fields but not for score.
                                        if (kbp2.Value.HasOptionalAttribute("score", typeof(string), eventPath))
                                        {
                                            var scr = Convert.ToString((kbp2.Value as Dictionary<string, object>)["score"]);
                                            if (!string.IsNullOrWhiteSpace(scr))
                                            {
                                                sportEvent.Score = scr;
                                            }
                                        }
                                        if (kbp2.Value.HasOptionalAttribute("additionalScore", typeof(string), eventPath))
                                        {
                                            var ads = Convert.ToString((kbp2.Value as Dictionary<string, object>)["additionalScore"]);
                                            if (!string.IsNullOrEmpty(ads))
                                            {
                                                sportEvent.AdditionalScore = ads;
                                            }
                                        }
                                        if (kbp2.Value.HasOptionalAttribute("currentText", typeof(string), eventPath))
                                        {
                                            var ins = Convert.ToString(
                                                (kbp2.Value as Dictionary<string, object>)["currentText"]
                                            );
                                            if (!string.IsNullOrEmpty(ins))
                                            {
                                                sportEvent.IntermediateScores = ins;
                                            }
                                        }

                                        if (kbp2.Value.HasOptionalAttribute("Order", typeof(long), eventPath))
                                        {
                                            sportEvent.Order = (long)(kbp2.Value as Dictionary<string, object>)["Order"];
                                        }
                                        if (kbp2.Value.HasOptionalAttribute("comment", typeof(string), eventPath))
                                        {
                                            var cmt = Convert.ToString(
                                                (kbp2.Value as Dictionary<string, object>)["comment"]
                                            );
                                            if (!string.IsNullOrWhiteSpace(cmt))
                                            {
                                                sportEvent.Comment = cmt;
                                            }
                                        }
                                        if (kbp2.Value.HasOptionalAttribute("tvChannel", typeof(string), eventPath))
                                        {
                                            var tv = Convert.ToString(
                                                (kbp2.Value as Dictionary<string, object>)["tvChannel"]
                                            );
                                            if (!string.IsNullOrWhiteSpace(tv))
                                            {
                                                sportEvent.TvChannel = tv;
                                            }
                                        }
                                        if (kbp2.Value.HasOptionalAttribute("color", typeof(long), eventPath))
                                        {
                                            // The long is narrowed to int without a range check
                                            // and then cast to the enum. The cast does not
                                            // validate, so a value with no named member is stored
                                            // as it is.
                                            sportEvent.CurrentGivesStatus = (SportEvent.CurrentGivesStatusEnum)(int)(long)(kbp2.Value as Dictionary<string, object>)["color"];
                                        }
                                        // The key "período" is used exactly as written. The reply
                                        // must use the same spelling for CurrentMinute to be set.
                                        if (kbp2.Value.HasOptionalAttribute("período", typeof(long), eventPath))
                                        {
                                            sportEvent.CurrentMinute = (long)(kbp2.Value as Dictionary<string, object>)["período"];
                                        }
                                        if (kbp2.Value.HasOptionalAttribute("addTime", typeof(long), eventPath))
                                        {
                                            sportEvent.AdditionalTime = (long)(kbp2.Value as Dictionary<string, object>)["addTime"];
                                        }
                                        if (kbp2.Value.HasOptionalAttribute("periodType", typeof(long), eventPath))
                                        {
                                            sportEvent.TimeType = (SportEvent.TimeTypesEnum)(int)(long)(kbp2.Value as Dictionary<string, object>)["periodType"];
                                        }
                                        // syTimeStamp uses the six-digit precise format. It has no
                                        // wrapping try, so a bad value drops the event with the
                                        // runtime's own parse message.
                                        if (kbp2.Value.HasOptionalAttribute("syTimeStamp", typeof(string), eventPath))
                                        {
                                            sportEvent.StartTimeStamp = DateTime.ParseExact(
                                                Convert.ToString(
                                                    (kbp2.Value as Dictionary<string, object>)["syTimeStamp"]
                                                ),
                                                preciseDateFormat,
                                                culture
                                            );
                                        }
                                        if (kbp2.Value.HasOptionalAttribute("extrasCount", typeof(long), eventPath))
                                        {
                                            var ec = (long)(kbp2.Value as Dictionary<string, object>)["extrasCount"];
                                            sportEvent.ExtrasCount = ec;
                                        }
                                        // "q" is mandatory. Any unboxing failure in the try below
                                        // is replaced by a message naming the event path.
                                        kbp2.Value.CheckAttribute("q", typeof(long), eventPath);
                                        try
                                        {
                                            sportEvent.BettingStatus = (SportEvent.EventBettingStatus)(int)(long)(kbp2.Value as Dictionary<string, object>)["q"];
                                        }
                                        catch (Exception)
                                        {
                                            throw new Exception(
                                                string.Format("В состоянии {0} ошибка статуса события", eventPath)
                                            );
                                        }
                                        // Parent is set before the coefficient blocks are parsed,
                                        // so ParseCommonExtrasLine already receives an event
                                        // linked to its championship.
                                        sportEvent.Parent = championship;

                                        if (kbp2.Value.HasOptionalAttribute("main", typeof(Dictionary<string, object>), eventPath))
                                        {
                                            // The main block is passed with the event's
                                            // MainCoefficients dictionary, the event path, the
                                            // event itself and ServerCall. Blocks are awaited one
                                            // after another, not in parallel.
                                            await ParseCommonExtrasLine(
                                                sportEvent.MainCoefficients,
                                                (kbp2.Value as Dictionary<string, object>)["main"] as Dictionary<string, object>,
                                                eventPath,
                                                sportEvent,
                                                ServerCall
                                            );
                                        }
                                        // The dictionary is rebuilt by inserting groups in
                                        // ascending Order, keyed by Id. For example, groups with
                                        // Order 3 and 1 are inserted as 1 then 3. ToDictionary
                                        // throws if two groups share an Id, and that drops the
                                        // event through the catch below.
                                        sportEvent.MainCoefficients = sportEvent.MainCoefficients.Values.OrderBy(
                                            (coefGroup) => coefGroup.Order
                                        ).ToDictionary(
                                            (coefGroup) => coefGroup.Id
                                        );

                                        if (kbp2.Value.HasOptionalAttribute("extras", typeof(Dictionary<string, object>), eventPath))
                                        {
                                            await ParseCommonExtrasLine(
                                                sportEvent.ExtraCoefficients,
                                                (kbp2.Value as Dictionary<string, object>)["extras"] as Dictionary<string, object>,
                                                eventPath,
                                                sportEvent,
                                                ServerCall
                                            );
                                        }
                                        // The extras dictionary is rebuilt the same way as the
                                        // main one, and the rebuild runs even when no "extras"
                                        // block was present.
                                        sportEvent.ExtraCoefficients = sportEvent.ExtraCoefficients.Values.OrderBy(
                                            (coefGroup) => coefGroup.Order
                                        ).ToDictionary(
                                            (coefGroup) => coefGroup.Id
                                        );

                                        // The event is only added after every mandatory field and
                                        // both coefficient blocks have been processed. An
                                        // exception at any earlier step leaves the championship
                                        // without it.
                                        championship.Events.Add(sportEvent.Id, sportEvent);
                                        eventPath = null;
                                        sportEvent = null;
                                    }
                                    catch (Exception ex)
                                    {
                                        // An event-level failure is reported with the call URL and
                                        // the message, and the loop moves on to the next event.
                                        CallError.ProcessNotification(ServerCall.Url, ex.Message);
                                    }
                                }

                                // Sorting runs after all events, including when some of them
                                // failed, so the championship keeps the events that did parse.
                                championship.SortEvents();

                                championshipPath = null;
                                championship = null;
                            }
                            catch (Exception ex)
                            {
                                // A championship-level failure skips its remaining events and its
                                // SortEvents call. Parsing continues with the next championship of
                                // the same sport.
                                CallError.ProcessNotification(ServerCall.Url, ex.Message);
                            }
                        }

                        // Championships are only sorted in full mode. In lines-only mode they keep
                        // whatever order the sport holds them in.
                        if (!linesOnly)
                        {
                            sport.SortChampionships();
                        }
                        sportPath = null;
                        sport = null;
                    }
                    catch (Exception ex)
                    {
                        // A sport-level failure skips that sport's remaining work. Because of the
                        // earlier Add, the sport itself stays in Sports.
                        CallError.ProcessNotification(ServerCall.Url, ex.Message);
                    }
                }

                // SortSports returns the collection that replaces Sports. This is reached only
                // when no exception escaped the per-sport catches.
                Sports = SportType.SortSports(Sports);
            }
            catch (Exception ex)
            {
                // Only failures outside the per-entry catches reach this point, such as the
                // "sports" value itself being unusable. The catalogue is then cleared to null and
                // a Parse error with code 2 is recorded, so callers see ServerCall.Error set.
                Sports = null;
                ServerCall.Error = new CallError(CallError.ErrorTypes.Parse, 2L, ServerCall.Url, ex.Message);
            }
        }
    }
}
