/*
 * Holds a SumSub callback payload and deserializes it with Newtonsoft.Json into
 * SumSubCallbackPayloadModel. Nothing is cached, so every read parses Payload again.
 */
using System;
using Newtonsoft.Json;
using BrireTo.Exceptions;

namespace BrireTo.Model.Entities.Registration.SumSub;

#nullable disable

public class SumSubCallback : IdentityVerificationCallback
{
    /// <summary>
    /// Parsed once only to validate, and the result is discarded. Invalid JSON surfaces as
    /// BrireToException; other exceptions pass through unchanged.
    /// </summary>
    public SumSubCallback(string userId, string payload) : base(userId, payload)
    {
        try
        {
            ParsePayloadModel();
        }
        catch (JsonException exception)
        {
            throw new BrireToException("Invalid callback payload", exception);
        }
    }

    /// <summary>
    /// Skips the payload check that the public constructor performs.
    /// </summary>
    protected SumSubCallback()
    {
    }

    /// <summary>
    /// Malformed JSON throws here rather than returning null.
    /// </summary>
    public SumSubCallbackPayloadModel ParsePayloadModel()
    {
        return JsonConvert.DeserializeObject<SumSubCallbackPayloadModel>(Payload);
    }

    /// <summary>
    /// Returns null instead of throwing when Payload is blank or when parsing fails with an
    /// exception that passes IsNotCritical; other exceptions still propagate.
    /// </summary>
    public SumSubCallbackPayloadModel TryParsePayloadModel()
    {
        if (string.IsNullOrWhiteSpace(Payload))
        {
            return null;
        }

        try
        {
            return ParsePayloadModel();
        }
        catch (Exception exception) when (exception.IsNotCritical())
        {
            return null;
        }
    }
}
