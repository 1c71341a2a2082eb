/*
 * Fetches three kinds of statistics pages through one shared data source and turns each reply into
 * a business-layer result whose HTML has name paragraphs added before the closing body tag. Each
 * static call reads the LineId from its own static request record, awaits the source, then passes
 * the reply and that same record to Parse. Parse writes Statistic, TournamentName and LineId back
 * into the record. The next call of the same kind therefore sends the id from the previous reply.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Core.BL;
using Core.BL.Managers;
using Core.DL;

namespace Core.DAL
{
    public class StatisticsManager
    {
        /// <summary>
        /// The single instance is created when the type initializes, and all static entry points
        /// reach the data source through it.
        /// </summary>
        protected static StatisticsManager _me = new StatisticsManager();

        private Core.DL.StatisticsSource ds;

        protected StatisticsManager()
        {
            ds = new Core.DL.StatisticsSource();
        }

        /// <summary>
        /// The paragraphs go right before the first "&lt;/body&gt;". For example,
        /// "&lt;body&gt;x&lt;/body&gt;" with names A and B becomes "&lt;body&gt;x&lt;p
        /// class='eventName'&gt;A&lt;/p&gt;&lt;p
        /// class='tournamentName'&gt;B&lt;/p&gt;\r\n&lt;/body&gt;". Without "&lt;/body&gt;" the
        /// method returns null, and the result's Html is null. The names are inserted as given.
        /// </summary>
        private string FormHtmlSceletonFor(string eventStatistics,
            string statObjectName, string statTournamentName)
        {
            int beginIndex = eventStatistics.IndexOf("</body>");
            if (beginIndex > -1)
            {
                return eventStatistics.Insert(beginIndex, "<p class='eventName'>" + statObjectName +
                    "</p>" + "<p class='tournamentName'>" + statTournamentName +
                    "</p>\r\n");
            }
            return null;
        }

        /// <summary>
        /// Carries per-kind state from one reply to the next request. LineId is 0 until a reply
        /// supplies StatObjectId.
        /// </summary>
        class statisticReqDatum
        {
            public long LineId { get; set; }
            public string Statistic { get; set; }
            public string TournamentName { get; set; }
        }
        static statisticReqDatum eventStatistReqData = new statisticReqDatum();

        static statisticReqDatum tournamentState3ReqData = new statisticReqDatum();

        static statisticReqDatum tournamentLotsReqData = new statisticReqDatum();

        /// <summary>
        /// statTournamentName goes only to the data source. The names put into the HTML come from
        /// the record that earlier replies filled in.
        /// </summary>
        internal static async Task<Core.BL.Managers.StatisticsManager.GetStatisticCompletedEventArgs> GetEventStatistic(CancellationToken cancellationToken, string language, string statTournamentName)
        {
            ApiCallCompletedEventArgs e = await _me.ds.GetEventStatistic(cancellationToken, language, eventStatistReqData.LineId, statTournamentName);
            return _me.Parse(e, eventStatistReqData);
        }

        /// <summary>
        /// Uses its own record, so its LineId is separate from the event and grid calls.
        /// </summary>
        internal static async Task<Core.BL.Managers.StatisticsManager.GetStatisticCompletedEventArgs> GetTournamentState3(CancellationToken cancellationToken, Dictionary<string, string> initParams, string statTournamentName)
        {
            ApiCallCompletedEventArgs e = await _me.ds.GetEventStatPage(cancellationToken, initParams, tournamentState3ReqData.LineId, statTournamentName);
            return _me.Parse(e, tournamentState3ReqData);
        }

        internal static async Task<Core.BL.Managers.StatisticsManager.GetStatisticCompletedEventArgs> GetTournamentGrid(CancellationToken cancellationToken, string language, string statTournamentName)
        {
            ApiCallCompletedEventArgs e = await _me.ds.GetTournamentGrid(cancellationToken, language, tournamentLotsReqData.LineId, statTournamentName);
            return _me.Parse(e, tournamentLotsReqData);
        }

        /// <summary>
        /// A null reply yields null. If the reply already has an error, the result carries only
        /// that error. Optional attributes overwrite the record only when present, so values from
        /// earlier replies stay otherwise.
        /// </summary>
        private Core.BL.Managers.StatisticsManager.GetStatisticCompletedEventArgs Parse(ApiCallCompletedEventArgs e, statisticReqDatum tournamentLotsReqData)
        {
            if (e == null)
                return null;
            Core.BL.Managers.StatisticsManager.GetStatisticCompletedEventArgs result = new Core.BL.Managers.StatisticsManager.GetStatisticCompletedEventArgs(e.Error);
            if (e.Error == null)
            {
                try
                {
                    // parse root attributes
                    string attributeName;
                    // The parameter shares its name with the grid record, but it is whichever
                    // record the calling method passed in.
                    if (BaseParser.HasOptionalAttribute(e.Reply, "Statistic", typeof(string), out attributeName))
                    {
                        tournamentLotsReqData.Statistic = Convert.ToString(e.Reply["Statistic"]);
                    }
                    if (BaseParser.HasOptionalAttribute(e.Reply, "StatObjectName", typeof(string), out attributeName))
                    {
                        tournamentLotsReqData.TournamentName = Convert.ToString(e.Reply["StatObjectName"]);
                    }
                    if (BaseParser.HasOptionalAttribute(e.Reply, "EventName", typeof(string), out attributeName))
                    {
                        result.EventName = Convert.ToString(e.Reply["EventName"]);
                    }
                    if (BaseParser.HasOptionalAttribute(e.Reply, "ToolTip", typeof(string), out attributeName))
                    {
                        result.ToolTip = Convert.ToString(e.Reply["ToolTip"]);
                    }
                    if (BaseParser.HasOptionalAttribute(e.Reply, "StatObjectId", typeof(long), out attributeName))
                    {
                        // Unlike the string fields, this is a direct unboxing cast rather than a
                        // Convert call.
                        tournamentLotsReqData.LineId = (long) e.Reply["StatObjectId"];
                    }
                    BaseParser.CheckAttribute(e.Reply, "Html", typeof(string), out attributeName);
                    // Statistic fills the eventName paragraph and TournamentName fills the
                    // tournamentName paragraph.
                    result.Html = FormHtmlSceletonFor(Convert.ToString(e.Reply["Html"]), tournamentLotsReqData.Statistic, tournamentLotsReqData.TournamentName);
                }
                catch (Exception ex)
                {
                    Logging.Error(ex.Message);
                    // The parse error is written onto the reply object, and the caller receives
                    // only null.
                    e.Error = new CallError(CallError.ErrorTypes.Parse, 2, e.Url, ex.Message, null, null);
                    result = null;
                }
            }
            return result;
        }
    }
}
