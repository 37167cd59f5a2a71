/*
 * Result of a REST call: its kind, time, raw text, originating request, and either the parsed
 * object or the API error.
 */
using System;
using BrireTo.DW.REST.API.Enums;
using BrireTo.DW.REST.API.Items;

namespace BrireTo.DW.REST.Items
{
    internal interface IResponse
    {
        ApiMessageType Type { get; }

        DateTime DateTime { get; }

        string Raw { get; }

        IRequest Request { get; }

        object ApiObject { get; }

        Error ApiError { get; }
    }
}
