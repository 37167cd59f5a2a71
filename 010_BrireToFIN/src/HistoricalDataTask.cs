/*
 * Base for one historical data request. Subclasses supply the endpoint path, API version, query
 * parameters and the type the response is deserialized into. They then read a timestamp, and
 * optionally a symbol, from each record. Init must run before Parameters is read, because request
 * paths, query parameters and the default GetSymbol all depend on it.
 */
using System;
using System.Collections.Specialized;

namespace BrireTo.FIN
{
    abstract class HistoricalDataTask
    {
        public abstract string Title { get; }

        public abstract string APIVersion { get; }

        public abstract string RequestUrn { get; }
        protected abstract void OnAddRequestParameters(NameValueCollection parameters);

        protected HistoricalDataTaskParameters Parameters { get; private set; }
        
        public NameValueCollection RequestParameters
        {
            get
            {
                // A new collection is built and filled on each read, so changes made to a returned
                // collection are not kept.
                var p = new NameValueCollection();
                OnAddRequestParameters(p);
                return p;
            }
        }

        public abstract Type ResponseType { get; }

        /// <summary>
        /// Assumes the deserialized response already is the record array; a response that is not an
        /// array fails the cast.
        /// </summary>
        public virtual Array GetDataArrayFromResponse(object response)
        {
            return (Array)response;
        }

        public abstract DateTime? GetTimestamp(object obj);

        public virtual string GetSymbol(object obj)
        {
            return Parameters.Symbol;
        }
        
        public void Init(HistoricalDataTaskParameters parameters)
        {
            Parameters = parameters;
        }
    }
}
