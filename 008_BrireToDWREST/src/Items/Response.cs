/*
 * Base of every typed reply: Get creates the concrete response, stores the raw body and the
 * request, then fills the time, the parsed object and the error through overridable hooks.
 */
using BrireTo.DW.REST.API.Enums;

namespace BrireTo.DW.REST.Items
{
    using System;

    internal abstract class Response : IResponse
    {
        protected virtual DateTime GetDateTime() => DateTime.Now;
        
        /// <summary>
        /// Raw has to be set before the hooks run, since the overrides read it; all three hooks run
        /// on every body, so ApiError is filled even when the object parsed.
        /// </summary>
        public static T Get<T>(IRequest request, string data) where T : Response, new()
        {
            T result = new T
                       {
                           Raw = data,
                           Request = request
                       };

            result.DateTime = result.GetDateTime();
            result.ApiObject = result.GetApiObject();
            result.ApiError = result.GetApiError();
            
            return result;
        }
        
        public abstract ApiMessageType Type { get; }
        
        protected abstract object GetApiObject();
        protected abstract API.Items.Error GetApiError();
        
        public DateTime DateTime { get; private set; }
        public string Raw { get; private set; }
        public IRequest Request { get; private set; }
        IRequest IResponse.Request => Request;

        public object ApiObject { get; private set; }
        public API.Items.Error ApiError { get; private set; }
        object IResponse.ApiObject => ApiObject;
    }
}
