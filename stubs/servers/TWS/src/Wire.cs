// The TWS API socket's framing, written from provider 017's SocketStreamReader/Writer: every field
// is text ending in a NUL byte, an empty field means "unset", and a message has no length, so the
// reader must know each message's fields to find where it ends.
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace TwsServer
{
    public class FieldReader
    {
        private readonly Stream stream;

        public FieldReader(Stream stream)
        {
            this.stream = new BufferedStream(stream);
        }

        /// <summary>
        /// The next field; null when it is empty. Throws at the end of the stream.
        /// </summary>
        public string String()
        {
            var value = new StringBuilder();
            while (true)
            {
                int b = stream.ReadByte();
                if (b == -1)
                    throw new EndOfStreamException();
                if (b == 0)
                    return value.Length == 0 ? null : value.ToString();
                value.Append((char)b);
            }
        }

        public int Int()
        {
            string v = String();
            return v == null ? 0 : int.Parse(v, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// An integer sent with WriteMax: empty is int.MaxValue.
        /// </summary>
        public int IntMax()
        {
            string v = String();
            return v == null ? int.MaxValue : int.Parse(v, CultureInfo.InvariantCulture);
        }

        public double Double()
        {
            string v = String();
            return v == null ? 0 : double.Parse(v.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A number sent with WriteMax: empty is double.MaxValue.
        /// </summary>
        public double DoubleMax()
        {
            string v = String();
            return v == null ? double.MaxValue : double.Parse(v.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        public bool Bool()
        {
            return Int() != 0;
        }

        public void Skip(int count)
        {
            for (int i = 0; i < count; i++)
                String();
        }
    }

    /// <summary>
    /// One outgoing message: its id and version, then its fields, written in one piece.
    /// </summary>
    public class Message
    {
        private readonly MemoryStream data = new MemoryStream();

        /// <summary>
        /// A bare list of fields, as in the handshake.
        /// </summary>
        public Message()
        {
        }

        public Message(int id, int version)
        {
            Add(id).Add(version);
        }

        public Message Add(object value)
        {
            string text;
            switch (value)
            {
                case null: text = string.Empty; break;
                case bool b: text = b ? "1" : "0"; break;
                case double d: text = d == double.MaxValue ? string.Empty : d.ToString("R", CultureInfo.InvariantCulture); break;
                case IFormattable f: text = f.ToString(null, CultureInfo.InvariantCulture); break;
                default: text = value.ToString(); break;
            }
            foreach (char ch in text)
                data.WriteByte((byte)ch);
            data.WriteByte(0);
            return this;
        }

        public Message Add(params object[] values)
        {
            foreach (var value in values)
                Add(value);
            return this;
        }

        public void WriteTo(Stream stream)
        {
            data.WriteTo(stream);
        }
    }
}
