/*
 * Envelopes pairing an error string array with a typed result: account balance, asset pairs keyed
 * by string, or a socket token.
 */
using System.Collections.Generic;

namespace BrireTo.KRN
{
    internal struct RspAccountBalance
    {
        public string[] error;
        public AccountBalance result;
    }

    internal struct RspAssetPairs
    {
        public string[] error;
        public IDictionary<string, AssetPair> result;
    }

    internal struct RspWebSocketsToken
    {
        public string[] error;
        public WebSocketsToken result;
    }
}
