/*
 * Fetches a page of HTML through a single shared HtmlContentSource and turns the raw API reply
 * into GetHtmlContentCompletedEventArgs holding the title and HTML. The static constructor creates
 * the one instance, and GetContentAsync awaits the source before ParseContent reads the reply.
 * When a base href comes back, a base tag is spliced into the head so relative links in the HTML
 * resolve against it.
 */
namespace Core.DAL
{
    using Core.BL.Managers;
    using Core.DL;
    using System;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Threading.Tasks;

    public class HtmlContentManager
    {
        protected static HtmlContentManager _me;
        private HtmlContentSource contentSource;

        static HtmlContentManager()
        {
            _me = new HtmlContentManager();
        }

        protected HtmlContentManager()
        {
            this.contentSource = new HtmlContentSource();
        }

        /// <summary>
        /// Inserts before the first "&lt;/head&gt;", matched case-sensitively; with no such tag or
        /// with a blank baseHref the HTML is returned as is. Example: "&lt;head&gt;&lt;/head&gt;"
        /// with "a/" becomes "&lt;head&gt;&lt;base href="a/"/&gt;&lt;/head&gt;".
        /// </summary>
        private string InsertBaseHref(string html, string baseHref)
        {
            int index = html.IndexOf("</head>");
            if (index > -1)
            {
                if (!string.IsNullOrWhiteSpace(baseHref))
                {
                    return html.Insert(index, "<base href=\"" + baseHref + "\"/>");
                }
            }
            return html;
        }

        private Core.BL.Managers.HtmlContentManager.GetHtmlContentCompletedEventArgs ParseContent(ApiCallCompletedEventArgs reply)
        {
            Core.BL.Managers.HtmlContentManager.GetHtmlContentCompletedEventArgs args = new Core.BL.Managers.HtmlContentManager.GetHtmlContentCompletedEventArgs(reply.Error);
            // A transport error returns at once, with Html and Title left unset.
            if (reply.Error != null)
            {
                return args;
            }
            try
            {
                // The empty default means no base tag is inserted when BaseHref is absent.
                string baseHref = "";
                if (BaseParser.HasOptionalAttribute(reply.Reply, "BaseHref", typeof(string)))
                {
                    baseHref = Convert.ToString(reply.Reply["BaseHref"]);
                }
                if (BaseParser.HasOptionalAttribute(reply.Reply, "Title", typeof(string)))
                {
                    args.Title = Convert.ToString(reply.Reply["Title"]);
                }
                BaseParser.CheckAttribute(reply.Reply, "Html", typeof(string));
                args.Html = this.InsertBaseHref(Convert.ToString(reply.Reply["Html"]), baseHref);
            }
            catch (Exception exception)
            {
                // Any failure while reading the attributes clears Html and becomes a Parse error
                // for the reply URL.
                Logging.Error(exception.Message);
                args.Html = "";
                args.Error = new CallError(CallError.ErrorTypes.Parse, 2L, reply.Url, exception.Message, null, null);
            }
            return args;
        }

        internal static async Task<Core.BL.Managers.HtmlContentManager.GetHtmlContentCompletedEventArgs> GetContentAsync(CancellationToken cancellationToken, string url, string segmentIso3)
        {
            HtmlContentManager manager = _me;
            ApiCallCompletedEventArgs reply = await _me.contentSource.GetContent(cancellationToken, url, segmentIso3);
            return manager.ParseContent(reply);
        }
    }
}
