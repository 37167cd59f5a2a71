/*
 * Decodes the server's text wire format, in which each field is a run of bytes ended by a zero
 * byte, and numbers and booleans travel as text. It reads the stream one byte at a time with no
 * buffering, so several readers can share one stream without losing data. An empty field maps to
 * null, 0 or false, or to MaxValue for the Max variants.
 */
using System;
using System.IO;
using System.Text;
using System.Globalization;

namespace BrireTo.IB
{
    internal class SocketStreamReader
    {
        private Stream stream;

        public SocketStreamReader(Stream stream)
        {
            this.stream = stream;
        }

        /// <summary>
        /// Each byte becomes one char, so only single-byte characters round-trip. The end of the
        /// stream ends the field just as a zero byte does.
        /// </summary>
        public string ReadString()
        {
            StringBuilder value = new StringBuilder();

            while (true)
            {
                int v = stream.ReadByte();
                if (v == 0)
                    break;
                if (v == -1)
                    break;

                value.Append((char)v);
            }

            if (value.Length == 0)
                return null;

            return value.ToString();
        }

        public int ReadInt32()
        {
            string v = ReadString();
            if (v == null)
                return 0;

            return int.Parse(v);
        }

        /// <summary>
        /// An empty field yields int.MaxValue, matching what SocketStreamWriter.WriteMax sends for
        /// int.MaxValue.
        /// </summary>
        public int ReadInt32Max()
        {
            string v = ReadString();
            if (v == null)
                return int.MaxValue;

            return int.Parse(v);
        }

        public double ReadDouble()
        {
            string v = ReadString();
            if (v == null)
                return 0;

            // Both separators are mapped to the current culture's separator before parsing.
            // Example: "1.5" under a comma culture becomes "1,5" and parses to 1.5.
            v = v.Replace(".", NumberFormatInfo.CurrentInfo.NumberDecimalSeparator);
            v = v.Replace(",", NumberFormatInfo.CurrentInfo.NumberDecimalSeparator);
            return double.Parse(v);
        }

        public double ReadDoubleMax()
        {
            string v = ReadString();
            if (v == null)
                return double.MaxValue;

            v = v.Replace(".", NumberFormatInfo.CurrentInfo.NumberDecimalSeparator);
            v = v.Replace(",", NumberFormatInfo.CurrentInfo.NumberDecimalSeparator);
            return double.Parse(v);
        }

        public bool ReadBoolean()
        {
            return ReadInt32() != 0;
        }

        public long ReadInt64()
        {
            string v = ReadString();
            if (v == null)
                return 0;

            return long.Parse(v);
        }
    }
}
