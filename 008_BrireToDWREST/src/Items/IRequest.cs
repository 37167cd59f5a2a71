/*
 * Contract for one REST call: its kind, HTTP method, headers, path and body, with GetResponse
 * turning the returned text into an IResponse.
 */
using System;
using System.Net;
using System.Net.Http;
using BrireTo.DW.REST.API.Enums;

namespace BrireTo.DW.REST.Items
{
    internal interface IRequest
    {
        ApiMessageType Type { get; }

        HttpMethod Method { get; }

        WebHeaderCollection Headers { get; }

        WebHeaderCollection ContentHeaders { get; }

        string Path { get; }

        byte[] Content { get; }

        string ContentStr { get; }

        object ApiTag { get; }

        IResponse GetResponse(string data);
    }
}
