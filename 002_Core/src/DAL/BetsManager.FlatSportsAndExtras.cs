/*
 * Turns an already-received server reply into sport collections. GetSports reads the reply's
 * "sport" map into SportType entries keyed by their "sportid". GetExtras walks the sport →
 * category → event nesting and, for each event that has "extras", hands that map with an empty
 * dictionary to a, then stores the result by event id. Both methods skip parsing when tv.Error is
 * already set and return completed-event args carrying the collection and tv.Error. GetSports
 * discards everything on any entry failure, while GetExtras reports a failure at each level and
 * keeps the other entries.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Core.BL;
using Core.BL.Managers;
using Core.DL;
using GetExtrasCompletedEventArgs = Core.BL.Managers.BetsManager.GetExtrasCompletedEventArgs;
using GetSportsCompletedEventArgs = Core.BL.Managers.BetsManager.GetSportsCompletedEventArgs;
using GroupsContainer = Core.BL.SportEvent.GroupsContainer;

#endregion

namespace Core.DAL
{
    /// <summary>
    ///     Менеджер, ответственный за списки ставок
    /// </summary>
    public partial class BetsManager
    {
        /// <summary>
        ///     Получить список видов спорта
        /// </summary>
        public async Task<GetSportsCompletedEventArgs> GetSports(bool flag, BaseApiCallCompletedEventArgs tv)
        {
            // Stays null when tv.Error is already set, so the caller gets no collection alongside
            // the existing error.
            Dictionary<long, SportType> sports = null;

            await await Task.Factory.StartNew(async () =>
            {
                if (tv.Error != null)
                {
                    return;
                }

                sports = new Dictionary<long, SportType>();

                try
                {
                    if (BaseParser.HasOptionalAttribute(tv.Reply, "sport", typeof (Dictionary<string, object>)))
                    {
                        foreach (var y in tv.Reply["sport"] as Dictionary<string, object>)
                        {
                            try
                            {
                                // A non-numeric key throws here and is handled by the per-entry
                                // catch.
                                var ae = new SportType(long.Parse(y.Key));

                                var to = string.Format("sports.sport.{0}", y.Key);
                                BaseParser.CheckOptionalAttribute(y.Value, "name", typeof (string), to, false);
                                // Reads "name" straight from the map; if the key is absent, the
                                // dictionary indexer throws and the per-entry catch handles it.
                                ae.Name = (string) (y.Value as Dictionary<string, object>)["name"];

                                BaseParser.CheckAttribute(y.Value, "sportid", typeof (long), to);
                                // The entry is later keyed by this parsed "sportid", not by y.Key.
                                // A repeated sportid makes Add throw, which discards the whole
                                // result.
                                ae.Id = long.Parse((string) (y.Value as Dictionary<string, object>)["sportid"]);

                                ae.GroupsCount = (int?) Parse.ParseLongStringWithDefaultValue(null,
                                    y.Value as Dictionary<string, object>,
                                    "gamescount", string.Format("{0}.gamescount", to));

                                await Task.Factory.StartNew(() => sports.Add(ae.Id, ae));

                                Logging.ReceiveMessageFromServer(ae, tv.Url);
                            }
                            catch (Exception ex)
                            {
                                Logging.Error(ex.Message);
                                // Code 2 marks a failure inside one entry; the return then stops
                                // the loop, so later entries are never parsed.
                                tv.Error = new CallError(CallError.ErrorTypes.Parse,
                                    2, tv.Url, ex.Message, null, null);
                                sports = null; // to prevent use of ununderstandable collection (second part of stuff is not parsed)
                                return;
                            }
                        }
                    }
                    else
                    {
                        Logging.Warn(BaseParser.NoAttrMessage("sport", "sports", typeof (Dictionary<string, object>)));
                    }
                }
                catch (Exception ex)
                {
                    Logging.Error(ex.Message);
                    // Code 3 covers failures outside the per-entry handler, such as reading
                    // tv.Reply itself.
                    tv.Error = new CallError(CallError.ErrorTypes.Parse,
                        3, tv.Url, ex.Message, null, null);
                    sports = null; // to prevent use of ununderstandable collection (first part of stuff is not enough)
                }
            });

            return new GetSportsCompletedEventArgs(sports, tv.Error);
        }

        /// <summary>
        ///     Получить список ставок
        /// </summary>
        public async Task<GetExtrasCompletedEventArgs> GetExtras(ApiCallCompletedEventArgs tv)
        {
            // Stays null when tv.Error is already set, matching GetSports.
            Dictionary<long, Dictionary<long, GroupsContainer>> extras = null;

            await await Task.Factory.StartNew(async () =>
            {
                if (tv.Error != null)
                {
                    return;
                }

                extras = new Dictionary<long, Dictionary<long, GroupsContainer>>();

                try
                {
                    // Unlike GetSports, a missing "sport" map leaves an empty dictionary without
                    // logging a warning.
                    if (BaseParser.HasOptionalAttribute(tv.Reply, "sport", typeof (Dictionary<string, object>),
                        "GetExtras"))
                    {
                        foreach (var y in tv.Reply["sport"] as Dictionary<string, object>)
                        {
                            try
                            {
                                // p, t and ad form a parent chain: each Championship gets its
                                // sport and each SportEvent gets its championship.
                                var p = new SportType(long.Parse(y.Key), null);

                                // Doubled braces escape literal braces. Keys 5, 12 and 7 build
                                // "sport{5}", then "sport{5}.category{12}", then
                                // "sport{5}.category{12}.event{7}", giving the checks an exact
                                // location.
                                var s = string.Format("sport{{{0}}}", y.Key);
                                BaseParser.CheckAttribute(y.Value, "category", typeof (Dictionary<string, object>), s);

                                foreach (var ab in (y.Value as Dictionary<string, object>)["category"] as
                                    Dictionary<string, object>)
                                {
                                    try
                                    {
                                        var t = new Championship(long.Parse(ab.Key), null, p);

                                        var o = string.Format("{0}.category{{{1}}}", s, ab.Key);
                                        BaseParser.CheckAttribute(ab.Value, "event", typeof (Dictionary<string, object>),
                                            o);

                                        foreach (var w in (ab.Value as Dictionary<string, object>)["event"] as
                                            Dictionary<string, object>)
                                        {
                                            try
                                            {
                                                var ad = new SportEvent(long.Parse(w.Key), null, null, t);

                                                var onloc = string.Format("{0}.event{{{1}}}", o, w.Key);

                                                // An event without "extras" is skipped and gets no
                                                // entry in the result.
                                                if (!BaseParser.HasOptionalAttribute(w.Value, "extras",
                                                    typeof (Dictionary<string, object>), onloc)) continue;

                                                BaseParser.CheckAttribute(w.Value, "id", typeof (long), onloc);

                                                var fe = new Dictionary<long, GroupsContainer>();
                                                await
                                                    a((w.Value as Dictionary<string, object>)["extras"] as
                                                            Dictionary<string, object>, onloc, ad, fe, tv);

                                                // Rebuilds fe keyed by each container's Id, inserted
                                                // in ascending Order. If two containers share an Id,
                                                // ToDictionary throws and this event is dropped.
                                                fe = fe.Values.OrderBy(wl => wl.Order)
                                                    .ToDictionary(sch => sch.Id);

                                                // The outer key comes from the event's "id" value
                                                // unboxed as long, not from w.Key. A duplicate id
                                                // throws and drops only this event.
                                                extras.Add((long) (w.Value as Dictionary<string, object>)["id"], fe);
                                            }
                                            catch (Exception eventx)
                                            {
                                                // Failures at event, category and sport level are
                                                // reported and the loop moves on. tv.Error stays
                                                // unset, so partial results are returned as a
                                                // success.
                                                CallError.ProcessNotification(tv.Url,
                                                    eventx.Message);
                                            }
                                        }
                                    }
                                    catch (Exception categoryx)
                                    {
                                        CallError.ProcessNotification(tv.Url,
                                                categoryx.Message);
                                    }
                                }
                            }
                            catch (Exception sportx)
                            {
                                CallError.ProcessNotification(tv.Url,
                                        sportx.Message);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logging.Error(ex.Message);
                    // Only failures outside the nested handlers discard the whole collection.
                    tv.Error = new CallError(CallError.ErrorTypes.Parse,
                        2, tv.Url, ex.Message, null, null);
                    extras = null;
                }
            });

            return new GetExtrasCompletedEventArgs(extras, tv.Error);
        }
    }
}
