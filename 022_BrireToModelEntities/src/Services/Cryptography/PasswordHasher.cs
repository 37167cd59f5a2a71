/*
 * Turns a password into one Base64 string that holds everything needed to check it later, and
 * checks a candidate against such a string. HashPassword draws a random salt, derives the subkey
 * through DeriveKey and packs header, salt and subkey with WriteNetworkByteOrder.
 * VerifyHashedPassword reverses this with ReadNetworkByteOrder, derives again with the stored
 * salt, count and length, and compares. The class holds no state between calls.
 */
using System;
using System.Security.Cryptography;
using Microsoft.AspNetCore.Cryptography.KeyDerivation;

namespace BrireTo.Model.Services.Cryptography
{
    /// <summary>
    /// Hashes passwords as the web back end's user store does (PBKDF2 with HMAC-SHA256, 10000
    /// iterations, 128-bit salt, 256-bit subkey; marker byte 1, then prf, iteration count and salt
    /// length as big-endian integers, the salt and the subkey, all in Base64).
    /// </summary>
    public class PasswordHasher
    {
        private const int Iterations = 10000;
        private const int SaltSize = 16;
        private const int SubkeySize = 32;
        /// <summary>
        /// One marker byte plus three 4-byte integers: 1 + 3 * 4 = 13.
        /// </summary>
        private const int HeaderSize = 13;

        public string HashPassword(string password)
        {
            if (password == null)
                throw new ArgumentNullException(nameof(password));

            var salt = new byte[SaltSize];
            using (var rng = RandomNumberGenerator.Create())
                rng.GetBytes(salt);

            var subkey = DeriveKey(password, salt, Iterations);
            // The buffer is 13 + 16 + 32 = 61 bytes, which Base64 turns into 84 characters.
            var output = new byte[HeaderSize + SaltSize + SubkeySize];
            output[0] = 0x01;
            WriteNetworkByteOrder(output, 1, 1);
            // 10000 is written as the bytes 00 00 27 10 at offsets 5 to 8.
            WriteNetworkByteOrder(output, 5, Iterations);
            WriteNetworkByteOrder(output, 9, SaltSize);
            Buffer.BlockCopy(salt, 0, output, HeaderSize, SaltSize);
            Buffer.BlockCopy(subkey, 0, output, HeaderSize + SaltSize, SubkeySize);
            return Convert.ToBase64String(output);
        }

        public bool VerifyHashedPassword(string hashedPassword, string providedPassword)
        {
            // An empty stored hash or a null candidate returns false instead of throwing; an empty
            // candidate password is still checked.
            if (string.IsNullOrEmpty(hashedPassword) || providedPassword == null)
                return false;

            byte[] decoded;
            try
            {
                decoded = Convert.FromBase64String(hashedPassword);
            }
            catch (FormatException)
            {
                return false;
            }

            // Input too short for the header, or with another marker byte or prf value, is
            // rejected before any further field is read.
            if (decoded.Length < HeaderSize || decoded[0] != 0x01 || ReadNetworkByteOrder(decoded, 1) != 1)
                return false;

            // The iteration count and salt length come from the stored hash, not from the
            // constants, so hashes made with other values still verify.
            var iterations = (int)ReadNetworkByteOrder(decoded, 5);
            var saltLength = (int)ReadNetworkByteOrder(decoded, 9);
            // The subkey is whatever follows the salt: for a 61-byte hash with salt length 16 that
            // is 61 - 13 - 16 = 32. A salt length larger than the data makes this negative, which
            // the next check rejects.
            var subkeyLength = decoded.Length - HeaderSize - saltLength;
            if (saltLength < SaltSize || subkeyLength < SaltSize)
                return false;

            var salt = new byte[saltLength];
            Buffer.BlockCopy(decoded, HeaderSize, salt, 0, saltLength);
            var expected = new byte[subkeyLength];
            Buffer.BlockCopy(decoded, HeaderSize + saltLength, expected, 0, subkeyLength);

            // Deriving with the stored length makes actual exactly as long as expected, so the
            // loop below never runs past either array.
            var actual = DeriveKey(providedPassword, salt, iterations, subkeyLength);
            // Every byte pair is XORed into diff without stopping at the first difference, so any
            // mismatch anywhere leaves diff non-zero.
            var diff = 0;
            for (var i = 0; i < expected.Length; i++)
                diff |= expected[i] ^ actual[i];
            return diff == 0;
        }

        private static byte[] DeriveKey(string password, byte[] salt, int iterations, int length = SubkeySize)
        {
            return KeyDerivation.Pbkdf2(password, salt, KeyDerivationPrf.HMACSHA256, iterations, length);
        }

        private static uint ReadNetworkByteOrder(byte[] buffer, int offset)
        {
            // Reads four bytes with the most significant first, so 00 00 27 10 comes back as
            // 10000.
            return (uint)buffer[offset] << 24 | (uint)buffer[offset + 1] << 16 | (uint)buffer[offset + 2] << 8 | buffer[offset + 3];
        }

        private static void WriteNetworkByteOrder(byte[] buffer, int offset, uint value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }
    }
}
