/*
 * Identifies a position by the values of tags 48 and 207 read from a QuickFix message, joined as
 * "securityId:securityExchange". Hashing and equality use that string alone, so the key can index
 * the AccountInfo position map.
 */
using System;
using QuickFix;

namespace BrireTo.TT.FIX
{
    class PositionKey : IEquatable<PositionKey>
    {
        private readonly string _key;

        public PositionKey(Message message)
        {
            var securityId = message.GetString(48);
            var securityExchange = message.GetString(207);
            _key = $"{securityId}:{securityExchange}";
        }

        public override int GetHashCode()
        {
            return _key.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return obj is PositionKey && _key == ((PositionKey)obj)._key;
        }

        public bool Equals(PositionKey other)
        {
            return _key == other._key;
        }

        public override string ToString()
        {
            return _key;
        }
    }
}
