/*
 * Two news tasks map provider news items to the text, timestamp, headline and URL that
 * HistoricalNewsTask asks for. Stock news uses a fixed URN and sends the symbol as a "tickers"
 * query parameter. Press releases put the symbol in the path.
 */
using System;

namespace BrireTo.FIN
{
    internal class TaskStockNews : HistoricalNewsTask
    {
        public override string Title => "StockNews";
        public override string APIVersion => "v3";
        public override string RequestUrn => "stock_news";
        public override Type ResponseType => typeof(RspStockNews[]);
        /// <summary>
        /// Each accessor casts obj, so obj must be one element of the ResponseType array.
        /// </summary>
        public override string GetText(object obj) => ((RspStockNews)obj).text;
        public override DateTime? GetTimestamp(object obj) => ((RspStockNews)obj).publishedDate;
        public override string GetHeadline(object obj) => ((RspStockNews)obj).title;
        public override string GetUrl(object obj) => ((RspStockNews)obj).url;
        protected override void OnAddRequestParameters(System.Collections.Specialized.NameValueCollection parameters)
        {
            parameters.Add("tickers", Parameters.Symbol);
        }
    }

    internal class TaskStockPressReleases : HistoricalNewsTask
    {
        public override string Title => "StockPressReleases";
        public override string APIVersion => "v3";
        public override string RequestUrn => "press-releases/" + Parameters.Symbol;
        public override Type ResponseType => typeof(RspStockPressRelease[]);
        public override string GetText(object obj) => ((RspStockPressRelease)obj).text;
        public override DateTime? GetTimestamp(object obj) => ((RspStockPressRelease)obj).date;
        public override string GetHeadline(object obj) => ((RspStockPressRelease)obj).title;
        /// <summary>
        /// Press release items have no URL field, so an empty string is returned.
        /// </summary>
        public override string GetUrl(object obj) => String.Empty;
    }
}
