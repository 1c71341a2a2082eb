/*
 * Fetches an HTML content item by id through the data layer, filling in the current language from
 * LanguageMapper, and defines the result type that carries the returned title and HTML together
 * with the call error.
 */
using System;

using Core.DAL;

using System.Threading.Tasks;
using System.Threading;

using Core.DL;

namespace Core.BL.Managers
{
    public static class HtmlContentManager
    {
        #region static HtmlContentManager
        public async static Task<GetHtmlContentCompletedEventArgs> GetHtmlContentTaskAsync(CancellationToken token, string contentId)
        {
            // The language is read at call time, so a language change applies from the next
            // request on.
            return await Core.DAL.HtmlContentManager.GetContentAsync(token, contentId, LanguageMapper.CurrentLanguage);
        }
        #endregion

        public class GetHtmlContentCompletedEventArgs : BaseApiCallCompletedEventArgs
        {
            public string Html { get; set; }

            public string Title { get; set; }

            /// <summary>
            /// Used for failed calls: Html and Title stay null.
            /// </summary>
            public GetHtmlContentCompletedEventArgs(CallError error) : base(error)
            {
                
            }

            public GetHtmlContentCompletedEventArgs(string Title, string Html, CallError error) : base(error)
            {
                this.Html = Html;
                this.Title = Title;
            }
        }
    }
}
