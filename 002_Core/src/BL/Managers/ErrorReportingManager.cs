/*
 * Sends error reports to one server endpoint, as text fields or as files, through the shared
 * BaseSource instance's POST request task. Both methods build the address from BaseSource.BaseUrl
 * plus the same relative path, and return true when the completed call reports no error.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Core.DL;

namespace Core.BL.Managers
{
    public static class ErrorReportingManager
    {
        const string API_SEND_ERROR_REPORT = "/live/report";

        /// <summary>
        /// SendErrorReport
        /// </summary>
        /// <param name="token">CancellationToken</param>
        /// <param name="sReport">string[] sReport</param>
        /// <returns>bool</returns>
        public static async Task<bool> SendErrorReport(CancellationToken token, params string[] sReport)
        {
            List<KeyValuePair<string, string>> data = new List<KeyValuePair<string, string>>();
            // Each report string becomes a form field keyed by its position, so two strings give
            // report[0] and report[1]; an empty array posts no fields.
            for (int i = 0; i < sReport.Length; i++)
                data.Add(new KeyValuePair<string, string>("report[" + i.ToString() + "]", sReport[i]));

            ApiCallCompletedEventArgs res = await BaseSource.GetInstance().PostApiRequestTask(BaseSource.BaseUrl + API_SEND_ERROR_REPORT, data, token);

            return res.Error == null;
        }

        /// <summary>
        /// SendErrorReportFiles
        /// </summary>
        /// <param name="token">CancellationToken</param>
        /// <param name="files">string[] files</param>
        /// <returns>bool</returns>
        public static async Task<bool> SendErrorReportFiles(CancellationToken token, params string[] files)
        {
            // Form data is null and the file paths go as a list, so the request carries only the
            // files.
            ApiCallCompletedEventArgs res = await BaseSource.GetInstance().PostApiRequestTask(BaseSource.BaseUrl + API_SEND_ERROR_REPORT, null, token,
                                                                                              files.ToList());

            return res.Error == null;
        }
    }
}
