/*
 * Turns raw web-socket messages and sports-list replies into typed results for the bets manager. A
 * message without an error is routed by its type: event messages go to GetSportsAndStuff, and
 * coefficient messages fetch the sports list when the reply carries the data token. The outcome is
 * raised through WebSocketMessageReceivedEvent, while an errored message is raised with only its
 * error. ProcessGetSportsReply parses a reply's data list on a background task into SportType
 * objects keyed by id, then sorts them.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Threading.Tasks;
using Core.BL;
using Core.DL;
using System.Globalization;
using Core.BL.Managers;
namespace Core.DAL
{
    public partial class BetsManager
    {
        /// <summary>
        /// Raises WebSocketMessageReceivedEvent once per call; for a message type other than the
        /// two handled, result stays null and null is what gets raised.
        /// </summary>
        private static async void ProcessWebSocketMessageRawData(WebSocketMessageRawDataReceivedEventArgs pParams)
        {
            Core.BL.Managers.BetsManager.WebSocketMessageReceivedEventArgs result = null;
            if (pParams.Error == null)
            {
                switch (pParams.MessageType)
                {
                    case WebSocketMessageRawDataReceivedEventArgs.WebSocketMessageType.Events:
                        result = await BetsManager._me.GetSportsAndStuff(pParams);
                        break;
                    case WebSocketMessageRawDataReceivedEventArgs.WebSocketMessageType.Coeffs:
                        result = await ProcessWebSocketMessageRawDataCoeffs(pParams);
                        break;
                }
                WebSocketMessageReceivedEvent(result);
            }
            else
            {
                WebSocketMessageReceivedEvent(new Core.BL.Managers.BetsManager.WebSocketMessageReceivedEventArgs(null, null, pParams.Error));
            }
        }

        private static async Task<Core.BL.Managers.BetsManager.WebSocketMessageReceivedEventArgs> ProcessWebSocketMessageRawDataCoeffs(WebSocketMessageRawDataReceivedEventArgs pParams)
        {
            Dictionary<long, SportType> toReply = null;
            try
            {
                // Only a reply whose data token holds a dictionary triggers the sports fetch;
                // otherwise the returned args carry a null reply.
                if (BaseParser.HasOptionalAttribute(pParams.Reply, ReplyDataTokenName, typeof(Dictionary<string, object>), ".Csvr"))
                {
                    toReply = (await BetsManager._me.GetSports(pParams)).Reply;
                }
            }
            catch (Exception ex)
            {
                // Failures are reported against the message URL, not rethrown, so the caller still
                // gets args with a null error and possibly a null reply.
                CallError.ProcessNotification(pParams.Url, ex.Message);
            }
            return new Core.BL.Managers.BetsManager.WebSocketMessageReceivedEventArgs(toReply, pParams, null);
        }

        private static async Task<Dictionary<long, SportType>> ProcessGetSportsReply(ApiCallCompletedEventArgs pParams)
        {
            Dictionary<long, SportType> aSportsList = null;
            // If the call already failed, parsing is skipped, null is returned and the error stays
            // on pParams.
            if (pParams.Error == null)
            {
                // Parsing runs on a pool task and is awaited, so aSportsList is fully assigned
                // before it is returned.
                await  System.Threading.Tasks.Task.Factory.StartNew(() =>
                        {
                            try
                            {
                                string vStrFormat = ReplyDataTokenName;
                                // Created before the data check, so a reply without a data list
                                // yields an empty sorted dictionary rather than null.
                                aSportsList = new Dictionary<long, SportType>();
                                if(BaseParser.HasOptionalAttribute(pParams.Reply, ReplyDataTokenName, typeof(List<object>), vStrFormat))
                                {
                                    foreach (object vEventObject in pParams.Reply[ReplyDataTokenName] as List<object>)
                                    {
                                        // Each entry has its own try: a bad entry is reported and
                                        // skipped while the rest are kept; a repeated id makes Add
                                        // throw, so the first sport with that id stays.
                                        try
                                        {
                                            BaseParser.CheckAttribute(vEventObject, ReplyDataParamName, typeof(long), "Id");
                                            // From here on, checks name the entry by its id, e.g.
                                            // an Id of 5 gives the context text "Idn = 5".
                                            vStrFormat = string.Format("Idn = {0}", (long)(vEventObject as Dictionary<string, object>)[ReplyDataParamName]);
                                            BaseParser.CheckAttribute(vEventObject, ".UID", typeof(string), vStrFormat);
                                            BaseParser.CheckAttribute(vEventObject, ".DC", typeof(long), vStrFormat);
                                            // Example: Id 5, .UID "x" and .DC 12 give SportType(5,
                                            // "x") with EventsCount 12, stored under key 5.
                                            SportType vTmpSport = new SportType((long)(vEventObject as Dictionary<string, object>)[ReplyDataParamName], Convert.ToString((vEventObject as Dictionary<string, object>)[".UID"]));
                                            vTmpSport.EventsCount = (long)(vEventObject as Dictionary<string, object>)[".DC"];
                                            // .MIT is optional, but when present it must match the
                                            // exact pattern in the invariant culture; any other
                                            // text throws and drops the whole sport.
                                            if (BaseParser.HasOptionalAttribute(vEventObject, ".MIT", typeof(string), vStrFormat))
                                            {
                                                //YYYY-MM-DDTHH:mm:ss.sss[Z]
                                                vTmpSport.ClosestEvent = DateTime.ParseExact(Convert.ToString((vEventObject as Dictionary<string, object>)[".MIT"]), "yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture);
                                            }
                                            if (BaseParser.HasOptionalAttribute(vEventObject, ".VC", typeof(Dictionary<string,object>), vStrFormat))
                                            {
                                                foreach(KeyValuePair<string, object> vCurStatByPeriod in ((vEventObject as Dictionary<string, object>)[".VC"] as Dictionary<string, object>))
                                                {
                                                    // The unboxing cast needs each count to be boxed as
                                                    // a long; any other boxed type throws and the sport
                                                    // is skipped.
                                                    vTmpSport.EventsCountByPeriod.Add(vCurStatByPeriod.Key, (long)vCurStatByPeriod.Value);
                                                }
                                            }
                                            aSportsList.Add(vTmpSport.Id, vTmpSport);
                                        }
                                        catch (Exception ex)
                                        {
                                            CallError.ProcessNotification(pParams.Url, ex.Message);
                                        }
                                    }
                                }
                                // Sorting runs once, after every entry has been parsed.
                                aSportsList = SportType.SortSports(aSportsList);
                            }
                            catch (Exception ex)
                            {
                                Logging.Error(ex.Message);
                                aSportsList = null;
                                // An outer failure discards the partial list and records a Parse
                                // error with code 2 on pParams, so the caller sees null together
                                // with that error.
                                pParams.Error = new CallError(CallError.ErrorTypes.Parse, 2, pParams.Url, ex.Message, null, null);
                            }
                        });
            }
            return aSportsList;
        }
    }
}
