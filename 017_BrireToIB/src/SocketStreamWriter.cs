/*
 * Encodes fields in the zero-terminated text format that SocketStreamReader decodes: each value
 * becomes text, one byte per character, followed by a zero byte. A null string and the MaxValue
 * sentinels are written as an empty field, which the reader turns back into null or MaxValue.
 */
using System;
using System.IO;

namespace BrireTo.IB
{
    internal class SocketStreamWriter
    {
        private const byte EOL = 0;

        private Stream stream;

        public SocketStreamWriter(Stream stream)
        {
            this.stream = stream;
        }

        public void Write(string value)
        {
            if (value != null)
            {
                foreach (char ch in value)
                {
                    stream.WriteByte((byte)ch);
                }
            }

            stream.WriteByte(EOL);
        }

        public void Write(int value)
        {
            Write(value.ToString());
        }

        public void WriteMax(int value)
        {
            if (value == int.MaxValue)
            {
                Write((string)null);
                return;
            }

            Write(value);
        }

        public void Write(bool value)
        {
            Write(value ? (int)1 : 0);
        }

        /// <summary>
        /// Example: 1.5 formatted as "1,5" under a comma culture is sent as "1.5".
        /// </summary>
        public void Write(double value)
        {
            Write(value.ToString().Replace(',', '.'));
        }

        public void WriteMax(double value)
        {
            if (value == double.MaxValue)
            {
                Write((string)null);
                return;
            }

            Write(value);
        }
    }
}
