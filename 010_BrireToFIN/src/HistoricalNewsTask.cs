/*
 * Base for news tasks. They add no query parameters and expose a link, a headline and a text for
 * each record.
 */
using System.Collections.Specialized;

namespace BrireTo.FIN
{
    abstract class HistoricalNewsTask : HistoricalDataTask
    {
        public abstract string GetUrl(object obj);

        public abstract string GetHeadline(object obj);

        public abstract string GetText(object obj);

        protected override void OnAddRequestParameters(NameValueCollection parameters)
        {
        }
    }
}
