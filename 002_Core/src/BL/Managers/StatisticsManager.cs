/*
 * Forwards statistics requests to the data-access StatisticsManager and returns its results
 * unchanged. Each of the three async methods passes its token, request argument and language code
 * straight through and awaits one data-access call. Results come back as
 * GetStatisticCompletedEventArgs, which carry the page HTML, event name, tooltip text and a call
 * error.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Core.BL.Managers
{
    public static class StatisticsManager
    {
        public class GetStatisticCompletedEventArgs : BaseApiCallCompletedEventArgs
        {
            /// <summary>
            /// Error-only form: Html, EventName and ToolTip stay null.
            /// </summary>
            public GetStatisticCompletedEventArgs(DL.CallError error) : base(error)
            {
            }

            public GetStatisticCompletedEventArgs(String Html, String EventName, String ToolTip, DL.CallError error)
                : base(error)
            {
                this.Html = Html;
                this.EventName = EventName;
                this.ToolTip = ToolTip;
            }

            /// <summary>
            /// Html-page
            /// </summary>
            public String Html { get; set; }

            /// <summary>
            /// Имя графика
            /// </summary>
            public String EventName { get; set; }

            /// <summary>
            /// Быстрая статистика
            /// </summary>
            public String ToolTip { get; set; }
        }
        
        public static async Task<GetStatisticCompletedEventArgs> GetEventStatisticTaskAsync(CancellationToken token, String StatLink, String LangIso3)
        {
            // Nothing is caught here, so any exception or cancellation from the data-access call
            // reaches the caller.
            var result = await DAL.StatisticsManager.GetEventStatistic(token, StatLink, LangIso3);
           

            return result;
        }

        public static async Task<GetStatisticCompletedEventArgs> GetPageStatisticTaskAsync(CancellationToken token, Dictionary<String, String> urlParams, String LangIso3)
        {
            // The dictionary goes to GetTournamentState3 as given; nothing is added or checked.
            var result = await DAL.StatisticsManager.GetTournamentState3(token, urlParams, LangIso3);
            return result;
        }

        public static async Task<GetStatisticCompletedEventArgs> GetTournamentGridTaskAsync(CancellationToken token, String gridId, String LangIso3)
        {
            // gridId is passed on without a null or empty check.
            var result = await DAL.StatisticsManager.GetTournamentGrid(token, gridId, LangIso3);
            return result;
        }
    }
}
