/*
 * Turns a sports-list API reply into a dictionary of sport types keyed by id, each sport carrying
 * its parsed championships. GetSports awaits ParseGetSports and wraps the resulting dictionary
 * together with the reply's error. Parsing runs on a background task, and only when the reply has
 * no error. Each sport and each category is checked and built inside its own try block, so a
 * malformed entry is reported through CallError.ProcessNotification and skipped while the rest
 * still load. A failure outside those blocks logs the message, returns null and puts a parse error
 * on the reply.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Core.BL;
using Core.DL;
using GetSportsCompletedEventArgs = Core.BL.Managers.BetsManager.GetSportsCompletedEventArgs;

namespace Core.DAL
{
    public partial class BetsManager
    {
        public async Task<GetSportsCompletedEventArgs> GetSports(ApiCallCompletedEventArgs r)
        {
            // The arguments are evaluated left to right, so r.Error is read only after the parse
            // finishes, and an error set during parsing reaches the caller.
            return new GetSportsCompletedEventArgs(await ParseGetSports(r), r.Error);
        }

        private async Task<Dictionary<long, SportType>> ParseGetSports(ApiCallCompletedEventArgs e)
        {
            // Stays null when the reply already carries an error, so the caller gets a null
            // dictionary along with that original error.
            Dictionary<long, SportType> result = null;
            if (e.Error == null)
            {
                // The lambda is synchronous, so awaiting the task waits for the whole parse;
                // result is shared with the lambda through the closure.
                await Task.Factory.StartNew(
                    () =>
                        {
                            try
                            {
                                // Created before the "sports" check, so a reply without that
                                // attribute yields an empty dictionary rather than null.
                                result = new Dictionary<long, SportType>();

                                if (BaseParser.HasOptionalAttribute(e.Reply, "sports", typeof(Dictionary<string, object>), ResponseFormat.ResponseAttributesValidationMask))
                                {
                                    var culture = CultureInfo.InvariantCulture;
                                    // ParseExact needs seven fractional-second digits followed by
                                    // the fixed "+00:00" suffix; any other shape throws, which
                                    // drops only the category being parsed.
                                    string format = "yyyy-MM-ddTHH:mm:ss.fffffff+00:00";
                                    foreach (KeyValuePair<string, object> pair in e.Reply["sports"] as Dictionary<string, object>)
                                    {
                                        try
                                        {
                                            // Used in validation messages; the doubled braces
                                            // become literal ones, so key "5" gives
                                            // "reply.sports.items.sport{id:5}".
                                            var path = string.Format("reply.sports.items.sport{{id:{0}}}", pair.Key);
                                            BaseParser.CheckAttribute(pair.Value, "id", typeof(long), path);
                                            BaseParser.CheckAttribute(pair.Value, "name", typeof(string), path);
                                            BaseParser.CheckAttribute(pair.Value, "eventsCount", typeof(long), path);
                                            BaseParser.CheckAttribute(pair.Value, "categories", typeof(Dictionary<string, object>), path);

                                            // The sport's id comes from its "id" attribute, not
                                            // from the dictionary key used in the path.
                                            var type = new SportType((long)(pair.Value as Dictionary<string, object>)["id"], System.Convert.ToString((pair.Value as Dictionary<string, object>)["name"]));
                                            if (BaseParser.HasOptionalAttribute(pair.Value, "position", typeof(long), path))
                                            {
                                                type.Order = (long)(pair.Value as Dictionary<string, object>)["position"];
                                            }
                                            type.EventsCount = (long)(pair.Value as Dictionary<string, object>)["eventsCount"];
                                            
                                            // Added before its categories are parsed, so the sport
                                            // stays in the result even if every category fails. A
                                            // duplicate id throws here, and the per-sport catch
                                            // reports it and skips that sport.
                                            result.Add(type.Id, type);

                                            foreach (KeyValuePair<string, object> cPair in (pair.Value as Dictionary<string, object>)["categories"] as Dictionary<string, object>)
                                            {
                                                try
                                                {
                                                    // For sport key "5" and category key "12" this gives
                                                    // "reply.sports.items.sport{id:5}.category{id:12}".
                                                    var cPath = string.Format("{0}.category{{id:{1}}}", path, cPair.Key);
                                                    BaseParser.CheckAttribute(cPair.Value, "id", typeof(long), cPath);
                                                    BaseParser.CheckAttribute(cPair.Value, "name", typeof(string), cPath);
                                                    BaseParser.CheckAttribute(cPair.Value, "eventsCount", typeof(long), cPath);

                                                    var championship = new Championship((long)(cPair.Value as Dictionary<string, object>)["id"], System.Convert.ToString((cPair.Value as Dictionary<string, object>)["name"]), type);
                                                    if (BaseParser.HasOptionalAttribute(cPair.Value, "isChampionshipsCount", typeof(long), cPath))
                                                    {
                                                        championship.IsLongTerm = (long)(cPair.Value as Dictionary<string, object>)["isChampionshipsCount"] > 0;
                                                    }
                                                    // Checked after isChampionshipsCount, so when both
                                                    // are present isLongTerm decides. Either value
                                                    // counts as true only when it is greater than zero.
                                                    if (BaseParser.HasOptionalAttribute(cPair.Value, "isLongTerm", typeof(long), cPath))
                                                    {
                                                        championship.IsLongTerm = (long)(cPair.Value as Dictionary<string, object>)["isLongTerm"] > 0;
                                                    }
                                                    championship.EventsCount = (long)(cPair.Value as Dictionary<string, object>)["eventsCount"];
                                                    if (BaseParser.HasOptionalAttribute(cPair.Value, "closestEventDate", typeof(string), cPath))
                                                    {
                                                        championship.ClosestEvent = DateTime.ParseExact(System.Convert.ToString((cPair.Value as Dictionary<string, object>)["closestEventDate"]), format, culture);
                                                    }
                                                    if (BaseParser.HasOptionalAttribute(cPair.Value, "eventsCountByPeriods", typeof(Dictionary<string, object>), cPath))
                                                    {
                                                        foreach (KeyValuePair<string, object> dPair in (cPair.Value as Dictionary<string, object>)["eventsCountByPeriods"] as Dictionary<string, object>)
                                                        {
                                                            // The cast throws unless the boxed value is a long,
                                                            // which sends this category to the catch below.
                                                            championship.EventsCountByPeriod.Add(dPair.Key, (long)dPair.Value);
                                                        }
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    // Reports against the reply's URL, then moves on to
                                                    // the next category.
                                                    CallError.ProcessNotification(e.Url, ex.Message);
                                                }
                                            }
                                            // Runs after the category loop even when some
                                            // categories failed.
                                            type.SortChampionships();
                                        }
                                        catch (Exception ex)
                                        {
                                            CallError.ProcessNotification(e.Url, ex.Message);
                                        }
                                    }

                                    // The result becomes whatever SortSports returns. This happens
                                    // only when a "sports" attribute was found.
                                    result = SportType.SortSports(result);
                                }
                            }
                            catch (Exception ex)
                            {
                                Logging.Error(ex.Message);
                                result = null;
                                // Replacing e.Error lets GetSports hand back a Parse-type error,
                                // code 2, alongside the null result.
                                e.Error = new CallError(CallError.ErrorTypes.Parse, 2, e.Url, ex.Message, null, null);
                            }
                        });
            }

            return result;
        }
    }
}
