/*
 * Encodes bytes to Base32 by shifting them into an int eight bits at a time and emitting one
 * letter for each full five bits, most significant first.
 */
using System.Text;

namespace BrireTo.Model.Utils
{
    /// <summary>
    /// RFC 4648 Base32 (alphabet A-Z, 2-7, no padding), as authenticator keys are written.
    /// </summary>
    public static class Base32
    {
        private const string Alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ234567";

        public static string ToBase32(byte[] bytes)
        {
            var result = new StringBuilder((bytes.Length * 8 + 4) / 5);
            int buffer = 0, bits = 0;
            foreach (var b in bytes)
            {
                buffer = (buffer << 8) | b;
                bits += 8;
                while (bits >= 5)
                {
                    result.Append(Alphabet[(buffer >> (bits - 5)) & 31]);
                    bits -= 5;
                }
            }
            // The remaining bits are zero-filled on the right. For example, the single byte 0xFF
            // gives 31 ('7'), then 11100, which is 28 ('4').
            if (bits > 0)
                result.Append(Alphabet[(buffer << (5 - bits)) & 31]);
            return result.ToString();
        }
    }
}
