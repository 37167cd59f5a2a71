/*
 * Forms the common shape of an API call: a subclass supplies the message type, path segments,
 * query values and response type T. The base class builds the relative path and the JSON body, and
 * holds header collections that SendMessage copies into the HTTP message. GetResponse turns reply
 * text into a response of type T through Response.Get.
 */
using BrireTo.DW.REST.API.Enums;
using BrireTo.DW.REST.API.Responses;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.Serialization;
using System.Text;

namespace BrireTo.DW.REST.Items
{
    [DataContract]
    abstract class Request<T> : IRequest
        where T: Response, new()
    {
        public abstract API.Enums.ApiMessageType Type { get; }
        protected abstract string[] PathParameters { get; }

        public HttpMethod Method { get;  }
        public WebHeaderCollection Headers { get;  }
        public WebHeaderCollection ContentHeaders { get;  }

        /// <summary>
        /// Segments {"a","b"} with query {x:"1"} give "a/b?x=1"; with no leading slash the path
        /// stays relative to the client's base address, and values are inserted as given.
        /// </summary>
        public string Path => string.Join(
            System.IO.Path.AltDirectorySeparatorChar.ToString(),
            PathParameters?.ToArray() ?? new string[0])
            + (QueryParameters?.Count > 0 ? "?" + string.Join("&", QueryParameters.Select(pair => pair.Key + "=" + pair.Value)) : string.Empty);

        public byte[] Content
        {
            get
            {
                // Every read serializes the whole object again and refreshes ContentStr.
                ContentStr = JsonSerializer.SerializeToString(this);
                return Encoding.UTF8.GetBytes(ContentStr);
            }
        }

        public string ContentStr { get; private set; }

        public object ApiTag { get; set; }

        protected virtual Dictionary<string, string> QueryParameters { get; }

        protected Request(HttpMethod method)
        {
            Method = method;
            Headers = new WebHeaderCollection();
            ContentHeaders = new WebHeaderCollection();
            // The base collection starts empty, so Path adds no '?' unless values are present.
            QueryParameters = new Dictionary<string, string>();
        }

        public IResponse GetResponse(string data) => Response.Get<T>(this, data);
    }
}
