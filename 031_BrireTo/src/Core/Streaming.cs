/*
 * Serialises objects to and from a binary stream by looking up a registered streamer for each
 * type. StreamerManager keeps two maps, one from type id and one from runtime type, both filled by
 * Add. Serialize writes a one-byte type id and a one-byte version, then hands the body to the
 * streamer. Deserialize reads those two bytes back, picks the streamer by id and lets it build the
 * object. Streamers for nested values call back into the same manager, so a body can hold further
 * framed objects, nulls and arrays. Each reader must consume fields in exactly the order its
 * writer emitted them.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace BrireTo
{
    /// <summary>
    /// Reads and writes the body of one type. StreamerManager writes the type id and version in
    /// front of it.
    /// </summary>
    public abstract class ObjectStreamer
    {
        /// <summary>
        /// The byte written ahead of each body and the key of the id map. 0 is taken by NullTypeId,
        /// so a streamer registered under 0 is never reached on read, because Deserialize returns
        /// null first.
        /// </summary>
        protected internal byte typeId;
        /// <summary>
        /// Runtime type this streamer handles. When null, Add registers the streamer by id only, so
        /// it can still be read but Serialize never picks it.
        /// </summary>
        protected internal Type type;
        /// <summary>
        /// The value returned by the base GetVersion. None of the streamers shown here set it, so
        /// they all write version 0.
        /// </summary>
        protected internal byte version;
        /// <summary>
        /// Set by StreamerManager.Add. Read and Write use it to frame nested values, so a streamer
        /// used before it has been added has no manager to call back into.
        /// </summary>
        protected internal StreamerManager streamerManager;

        public byte TypeId => typeId;
        public Type Type => type;

        /// <summary>
        /// The version written with an object; the same for every object of a streamer.
        /// </summary>
        public virtual byte GetVersion(object obj)
        {
            return version;
        }

        /// <summary>
        /// Called by Deserialize after the id and version bytes have been consumed. The version
        /// passed is the byte that was written, so an override can tell layouts apart. The base
        /// throws, which lets a streamer override only one direction.
        /// </summary>
        public virtual object Read(BinaryReader reader, byte version)
        {
            throw new NotSupportedException(GetType().Name + " does not read");
        }

        /// <summary>
        /// Called by Serialize only after the header has been written. obj is never null here,
        /// because Serialize frames a null as the single NullTypeId byte and returns.
        /// </summary>
        public virtual void Write(BinaryWriter writer, object obj)
        {
            throw new NotSupportedException(GetType().Name + " does not write");
        }
    }

    /// <summary>
    /// Binary serialisation by type id: each object is written as its streamer's type id (a
    /// byte), the streamer's version (a byte), then the streamer's body. A null is the single
    /// byte 0. Enums travel as their underlying value.
    /// </summary>
    public class StreamerManager
    {
        /// <summary>
        /// The reserved id for null. A null costs one byte and has no version byte after it.
        /// </summary>
        public const byte NullTypeId = 0;

        /// <summary>
        /// byId drives Deserialize and byType drives Serialize. Add puts the same streamer instance
        /// in both maps.
        /// </summary>
        private readonly Dictionary<byte, ObjectStreamer> byId = new Dictionary<byte, ObjectStreamer>();
        private readonly Dictionary<Type, ObjectStreamer> byType = new Dictionary<Type, ObjectStreamer>();

        /// <summary>
        /// The parameterless form registers the default streamers.
        /// </summary>
        public StreamerManager() : this(true)
        {
        }

        /// <param name="addDefaultStreamers">adds the streamers of the primitive types and of the
        /// framework's events</param>
        public StreamerManager(bool addDefaultStreamers)
        {
            // Defaults are added inside the constructor, so any later Add with the same id or type
            // replaces them.
            if (addDefaultStreamers)
                DefaultStreamers.AddTo(this);
        }

        public void Add(ObjectStreamer streamer)
        {
            // The manager is attached before registration so that the streamer's nested reads and
            // writes go through this manager.
            streamer.streamerManager = this;
            // The indexer replaces an earlier streamer with the same id instead of throwing. For
            // example, adding a second streamer with id 64 takes over reading for that id, while
            // the earlier streamer's type entry stays in byType if the two types differ.
            byId[streamer.typeId] = streamer;
            if (streamer.type != null)
                byType[streamer.type] = streamer;
        }

        public void Remove(ObjectStreamer streamer)
        {
            // Removal is by key, so whatever streamer is currently registered under this id or
            // type is dropped, even if it is a different instance.
            byId.Remove(streamer.typeId);
            if (streamer.type != null)
                byType.Remove(streamer.type);
        }

        public ObjectStreamer GetStreamer(int typeId)
        {
            // The range check comes before the cast, so an int such as 300 is refused instead of
            // wrapping to a byte. Unknown or out-of-range ids give null.
            return typeId >= 0 && typeId <= byte.MaxValue && byId.TryGetValue((byte)typeId, out ObjectStreamer streamer) ? streamer : null;
        }

        /// <summary>
        /// The streamer of a type, else of its nearest base type that has one.
        /// </summary>
        public ObjectStreamer GetStreamer(Type type)
        {
            // Walks up BaseType, so a class with no streamer of its own is written with its
            // nearest base's id. It then comes back as whatever that base streamer builds.
            // Interfaces are not on this chain and are never searched.
            for (var t = type; t != null; t = t.BaseType)
            {
                if (byType.TryGetValue(t, out ObjectStreamer streamer))
                    return streamer;
            }
            return null;
        }

        public bool Contains(Type type)
        {
            // True also when only a base type has a streamer, because of the walk in GetStreamer.
            return GetStreamer(type) != null;
        }

        public void Serialize(BinaryWriter writer, object obj)
        {
            if (obj == null)
            {
                writer.Write(NullTypeId);
                return;
            }
            var type = obj.GetType();
            // An enum is converted to its underlying numeric type first. For example, an int-based
            // enum value is written under the Int32 id 64 and reads back as a plain int. A reader
            // that needs the enum, as MessageStreamer does, must restore it itself.
            if (type.IsEnum)
            {
                obj = Convert.ChangeType(obj, Enum.GetUnderlyingType(type));
                type = obj.GetType();
            }
            // The lookup uses the object's runtime type, not any declared type, and includes the
            // base-type walk.
            var streamer = GetStreamer(type);
            if (streamer == null)
                throw new NotSupportedException("StreamerManager: no streamer for type " + type.FullName);
            // The header order is type id, then version, then body, and Deserialize reads them in
            // that same order.
            writer.Write(streamer.typeId);
            writer.Write(streamer.GetVersion(obj));
            streamer.Write(writer, obj);
        }

        public object Deserialize(BinaryReader reader)
        {
            byte typeId = reader.ReadByte();
            if (typeId == NullTypeId)
                return null;
            // The version byte is read before the lookup, so an unknown id throws only after two
            // bytes have been consumed.
            byte version = reader.ReadByte();
            var streamer = GetStreamer(typeId);
            if (streamer == null)
                throw new InvalidDataException("StreamerManager: no streamer for type id " + typeId);
            // The streamer reads its body from the same reader, which leaves the reader positioned
            // just after this object.
            return streamer.Read(reader, version);
        }

        public byte[] Serialize(object obj)
        {
            // Disposing the writer before ToArray flushes it. ToArray still works on the closed
            // MemoryStream.
            using (var stream = new MemoryStream())
            {
                using (var writer = new BinaryWriter(stream))
                    Serialize(writer, obj);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// An empty array makes the first ReadByte throw EndOfStreamException.
        /// </summary>
        public object Deserialize(byte[] data)
        {
            using (var stream = new MemoryStream(data))
                return Deserialize(new BinaryReader(stream));
        }
    }

    /// <summary>
    /// A streamer built from two delegates.
    /// </summary>
    internal class DelegateStreamer<T> : ObjectStreamer
    {
        /// <summary>
        /// The reader receives the manager and the version byte. None of the default readers use
        /// the version.
        /// </summary>
        private readonly Func<BinaryReader, StreamerManager, byte, T> read;
        private readonly Action<BinaryWriter, StreamerManager, T> write;

        /// <summary>
        /// The type is fixed to typeof(T). Once added, Serialize picks this streamer for T, and
        /// through the base-type walk also for subclasses of T that have no streamer of their own.
        /// </summary>
        public DelegateStreamer(byte typeId, Func<BinaryReader, StreamerManager, byte, T> read, Action<BinaryWriter, StreamerManager, T> write)
        {
            this.typeId = typeId;
            this.type = typeof(T);
            this.read = read;
            this.write = write;
        }

        public override object Read(BinaryReader reader, byte version)
        {
            // The manager is passed at call time rather than captured, so the delegates always use
            // the manager the streamer was last added to.
            return read(reader, streamerManager, version);
        }

        public override void Write(BinaryWriter writer, object obj)
        {
            // A subclass of T that reaches here through the base-type walk is written with T's
            // layout, so only what the T writer emits survives.
            write(writer, streamerManager, (T)obj);
        }
    }

    /// <summary>
    /// Type ids of the primitive values that travel inside events.
    /// </summary>
    public static class PrimitiveTypeId
    {
        /// <summary>
        /// These ids share the one-byte space with the event and record ids registered alongside
        /// them. An id used twice leaves only the later streamer in byId.
        /// </summary>
        public const byte Boolean = 60;
        public const byte Byte = 61;
        public const byte Char = 62;
        public const byte Int16 = 63;
        public const byte Int32 = 64;
        public const byte Int64 = 65;
        public const byte Single = 66;
        public const byte Double = 67;
        public const byte Decimal = 68;
        public const byte String = 69;
        public const byte DateTime = 70;
        public const byte TimeSpan = 71;
        public const byte Guid = 72;
        public const byte ObjectArray = 73;
        public const byte ByteArray = 74;
        public const byte Int32Array = 75;
        public const byte DoubleArray = 76;
        public const byte StringArray = 77;
        public const byte SByte = 78;
        public const byte UInt16 = 79;
        public const byte UInt32 = 80;
        public const byte UInt64 = 81;
        public const byte Instrument = 82;
        public const byte Portfolio = 83;
        public const byte Subscription = 84;
    }

    internal static class DefaultStreamers
    {
        /// <summary>
        /// Every reader below must call its reads in the same order as its writer. This holds
        /// because C# evaluates constructor arguments and then object-initializer assignments from
        /// left to right, in text order.
        /// </summary>
        public static void AddTo(StreamerManager m)
        {
            // primitives
            m.Add(new DelegateStreamer<bool>(PrimitiveTypeId.Boolean, (r, s, v) => r.ReadBoolean(), (w, s, o) => w.Write(o)));
            m.Add(new DelegateStreamer<byte>(PrimitiveTypeId.Byte, (r, s, v) => r.ReadByte(), (w, s, o) => w.Write(o)));
            m.Add(new DelegateStreamer<sbyte>(PrimitiveTypeId.SByte, (r, s, v) => r.ReadSByte(), (w, s, o) => w.Write(o)));
            m.Add(new DelegateStreamer<char>(PrimitiveTypeId.Char, (r, s, v) => r.ReadChar(), (w, s, o) => w.Write(o)));
            m.Add(new DelegateStreamer<short>(PrimitiveTypeId.Int16, (r, s, v) => r.ReadInt16(), (w, s, o) => w.Write(o)));
            m.Add(new DelegateStreamer<ushort>(PrimitiveTypeId.UInt16, (r, s, v) => r.ReadUInt16(), (w, s, o) => w.Write(o)));
            m.Add(new DelegateStreamer<int>(PrimitiveTypeId.Int32, (r, s, v) => r.ReadInt32(), (w, s, o) => w.Write(o)));
            m.Add(new DelegateStreamer<uint>(PrimitiveTypeId.UInt32, (r, s, v) => r.ReadUInt32(), (w, s, o) => w.Write(o)));
            m.Add(new DelegateStreamer<long>(PrimitiveTypeId.Int64, (r, s, v) => r.ReadInt64(), (w, s, o) => w.Write(o)));
            m.Add(new DelegateStreamer<ulong>(PrimitiveTypeId.UInt64, (r, s, v) => r.ReadUInt64(), (w, s, o) => w.Write(o)));
            m.Add(new DelegateStreamer<float>(PrimitiveTypeId.Single, (r, s, v) => r.ReadSingle(), (w, s, o) => w.Write(o)));
            m.Add(new DelegateStreamer<double>(PrimitiveTypeId.Double, (r, s, v) => r.ReadDouble(), (w, s, o) => w.Write(o)));
            m.Add(new DelegateStreamer<decimal>(PrimitiveTypeId.Decimal, (r, s, v) => r.ReadDecimal(), (w, s, o) => w.Write(o)));
            // Serialize never passes a null string here, because null is framed as NullTypeId
            // first. Strings nested inside bodies use WriteString instead, which allows null.
            m.Add(new DelegateStreamer<string>(PrimitiveTypeId.String, (r, s, v) => r.ReadString(), (w, s, o) => w.Write(o)));
            // A DateTime travels as the 64-bit value from ToBinary, which also carries its Kind.
            m.Add(new DelegateStreamer<DateTime>(PrimitiveTypeId.DateTime, (r, s, v) => DateTime.FromBinary(r.ReadInt64()), (w, s, o) => w.Write(o.ToBinary())));
            m.Add(new DelegateStreamer<TimeSpan>(PrimitiveTypeId.TimeSpan, (r, s, v) => new TimeSpan(r.ReadInt64()), (w, s, o) => w.Write(o.Ticks)));
            // A Guid travels as the 16 bytes from ToByteArray.
            m.Add(new DelegateStreamer<Guid>(PrimitiveTypeId.Guid, (r, s, v) => new Guid(r.ReadBytes(16)), (w, s, o) => w.Write(o.ToByteArray())));
            // The body is a 32-bit length followed by the raw bytes. Unlike WriteArray, there is
            // no -1 case, since a null array never reaches a body writer.
            m.Add(new DelegateStreamer<byte[]>(PrimitiveTypeId.ByteArray, (r, s, v) => r.ReadBytes(r.ReadInt32()), (w, s, o) => { w.Write(o.Length); w.Write(o); }));
            // Each element is a fully framed value, so an object[] can mix types and hold nulls.
            // For example, {1, null} becomes count 2, then id 64, version 0 and four bytes, then a
            // single 0 byte.
            m.Add(new DelegateStreamer<object[]>(PrimitiveTypeId.ObjectArray, (r, s, v) => ReadArray(r, () => s.Deserialize(r)), (w, s, o) => WriteArray(w, o, p => s.Serialize(w, p))));
            // Unlike object[], the elements are written bare, with no header per item, through the
            // writer's overload for the element type.
            m.Add(new DelegateStreamer<int[]>(PrimitiveTypeId.Int32Array, (r, s, v) => ReadArray(r, r.ReadInt32), (w, s, o) => WriteArray(w, o, w.Write)));
            m.Add(new DelegateStreamer<double[]>(PrimitiveTypeId.DoubleArray, (r, s, v) => ReadArray(r, r.ReadDouble), (w, s, o) => WriteArray(w, o, w.Write)));
            // Each string item carries its own presence flag, so null entries survive the round
            // trip.
            m.Add(new DelegateStreamer<string[]>(PrimitiveTypeId.StringArray, (r, s, v) => ReadArray(r, () => ReadString(r)), (w, s, o) => WriteArray(w, o, p => WriteString(w, p))));

            // market data
            m.Add(new DelegateStreamer<Tick>(EventTypeId.Tick, (r, s, v) => ReadTick(r, new Tick()), (w, s, o) => WriteTick(w, o)));
            // The reader passes a fresh Bid to ReadTick, so the object that comes back is a Bid
            // rather than a plain Tick.
            m.Add(new DelegateStreamer<Bid>(EventTypeId.Bid, (r, s, v) => ReadTick(r, new Bid()), (w, s, o) => WriteTick(w, o)));
            m.Add(new DelegateStreamer<Ask>(EventTypeId.Ask, (r, s, v) => ReadTick(r, new Ask()), (w, s, o) => WriteTick(w, o)));
            m.Add(new DelegateStreamer<Trade>(EventTypeId.Trade, (r, s, v) => ReadTick(r, new Trade()), (w, s, o) => WriteTick(w, o)));
            // Bid and Ask are nested as framed values with their own headers, so either may be
            // null. The reader casts each result back.
            m.Add(new DelegateStreamer<Quote>(EventTypeId.Quote,
                (r, s, v) => new Quote((Bid)s.Deserialize(r), (Ask)s.Deserialize(r)),
                (w, s, o) => { s.Serialize(w, o.Bid); s.Serialize(w, o.Ask); }));
            // The reader feeds values straight into the Bar constructor in read order, so the
            // writer must emit the fields in the constructor's parameter order.
            m.Add(new DelegateStreamer<Bar>(EventTypeId.Bar,
                (r, s, v) => new Bar(DateTime.FromBinary(r.ReadInt64()), DateTime.FromBinary(r.ReadInt64()), r.ReadInt32(), r.ReadInt32(), (BarType)r.ReadByte(), r.ReadInt64(),
                    r.ReadDouble(), r.ReadDouble(), r.ReadDouble(), r.ReadDouble(), r.ReadDouble(), r.ReadInt64()),
                (w, s, o) =>
                {
                    w.Write(o.OpenDateTime.ToBinary()); w.Write(o.CloseDateTime.ToBinary()); w.Write(o.ProviderId); w.Write(o.InstrumentId);
                    w.Write((byte)o.Type); w.Write(o.Size); w.Write(o.Open); w.Write(o.High); w.Write(o.Low); w.Write(o.Close);
                    w.Write(o.Volume); w.Write(o.OpenInt);
                }));
            // A Level2 body is a tick body followed by the side byte, the action byte and the
            // 32-bit position.
            m.Add(new DelegateStreamer<Level2>(EventTypeId.Level2,
                (r, s, v) => { var l2 = ReadTick(r, new Level2()); l2.Side = (Level2Side)r.ReadByte(); l2.Action = (Level2UpdateAction)r.ReadByte(); l2.Position = r.ReadInt32(); return l2; },
                (w, s, o) => { WriteTick(w, o); w.Write((byte)o.Side); w.Write((byte)o.Action); w.Write(o.Position); }));
            // Bids and Asks are written bare with WriteTick, with no header per entry. A null
            // array travels as count -1.
            m.Add(new DelegateStreamer<Level2Snapshot>(EventTypeId.Level2Snapshot,
                (r, s, v) => new Level2Snapshot(DateTime.FromBinary(r.ReadInt64()), DateTime.FromBinary(r.ReadInt64()), r.ReadInt32(), r.ReadInt32(),
                    ReadArray(r, () => ReadTick(r, new Bid())), ReadArray(r, () => ReadTick(r, new Ask()))),
                (w, s, o) =>
                {
                    w.Write(o.DateTime.ToBinary()); w.Write(o.ExchangeDateTime.ToBinary()); w.Write(o.ProviderId); w.Write(o.InstrumentId);
                    WriteArray(w, o.Bids, p => WriteTick(w, p)); WriteArray(w, o.Asks, p => WriteTick(w, p));
                }));
            // Unlike the snapshot's entries, each Level2 entry here is framed through the manager,
            // so the entries carry their own headers.
            m.Add(new DelegateStreamer<Level2Update>(EventTypeId.Level2Update,
                (r, s, v) => new Level2Update(DateTime.FromBinary(r.ReadInt64()), r.ReadInt32(), r.ReadInt32(), ReadArray(r, () => (Level2)s.Deserialize(r))),
                (w, s, o) => { w.Write(o.DateTime.ToBinary()); w.Write(o.ProviderId); w.Write(o.InstrumentId); WriteArray(w, o.Entries, p => s.Serialize(w, p)); }));
            m.Add(new DelegateStreamer<News>(EventTypeId.News,
                (r, s, v) => new News(DateTime.FromBinary(r.ReadInt64()), r.ReadInt32(), r.ReadInt32(), r.ReadByte(), ReadString(r), ReadString(r), ReadString(r)),
                (w, s, o) => { w.Write(o.DateTime.ToBinary()); w.Write(o.ProviderId); w.Write(o.InstrumentId); w.Write(o.Urgency); WriteString(w, o.Url); WriteString(w, o.Headline); WriteString(w, o.Text); }));
            // After the fixed header, the numbered Fields travel as a table of framed values.
            m.Add(new DelegateStreamer<Fundamental>(EventTypeId.Fundamental,
                (r, s, v) => { var f = new Fundamental(DateTime.FromBinary(r.ReadInt64()), r.ReadInt32(), r.ReadInt32(), r.ReadByte()); f.Fields = ReadTable(r, s); return f; },
                (w, s, o) => { w.Write(o.DateTime.ToBinary()); w.Write(o.ProviderId); w.Write(o.InstrumentId); w.Write(o.FundamentalType); WriteTable(w, s, o.Fields); }));
            // a snapshot's data is kept as its text
            m.Add(new DelegateStreamer<Snapshot>(EventTypeId.Snapshot,
                (r, s, v) => new Snapshot(DateTime.FromBinary(r.ReadInt64()), r.ReadInt32(), r.ReadInt32(), r.ReadByte(), ReadString(r)),
                (w, s, o) => { w.Write(o.DateTime.ToBinary()); w.Write(o.ProviderId); w.Write(o.InstrumentId); w.Write(o.SnapshotType); WriteString(w, o.ToString()); }));
            // The writer puts the error type byte before the provider id, matching the
            // constructor's parameter order.
            m.Add(new DelegateStreamer<ProviderError>(EventTypeId.ProviderError,
                (r, s, v) => new ProviderError(DateTime.FromBinary(r.ReadInt64()), (ProviderErrorType)r.ReadByte(), r.ReadInt32(), r.ReadInt32(), r.ReadInt32(), ReadString(r)),
                (w, s, o) => { w.Write(o.DateTime.ToBinary()); w.Write((byte)o.Type); w.Write(o.ProviderId); w.Write(o.Id); w.Write(o.Code); WriteString(w, o.Text); }));
            // LastPrice carries no provider id, only a time, an instrument id and three prices.
            m.Add(new DelegateStreamer<BrireTo.LastPrices.LastPrice>(EventTypeId.LastPrice,
                (r, s, v) => new BrireTo.LastPrices.LastPrice { DateTime = DateTime.FromBinary(r.ReadInt64()), InstrumentId = r.ReadInt32(), Bid = r.ReadDouble(), Ask = r.ReadDouble(), Trade = r.ReadDouble() },
                (w, s, o) => { w.Write(o.DateTime.ToBinary()); w.Write(o.InstrumentId); w.Write(o.Bid); w.Write(o.Ask); w.Write(o.Trade); }));

            // execution
            m.Add(new MessageStreamer<ExecutionCommand>(EventTypeId.ExecutionCommand));
            m.Add(new MessageStreamer<ExecutionReport>(EventTypeId.ExecutionReport));
            m.Add(new MessageStreamer<AccountReport>(EventTypeId.AccountReport));
            m.Add(new DelegateStreamer<AccountData>(EventTypeId.AccountData,
                (r, s, v) =>
                {
                    var data = new AccountData(DateTime.FromBinary(r.ReadInt64()), (AccountDataType)r.ReadByte(), ReadString(r), r.ReadInt32(), r.ReadInt32());
                    // A field count comes first, then a name, currency and value for each field.
                    // Each value is framed, so it may be any registered type or null.
                    int count = r.ReadInt32();
                    for (int i = 0; i < count; i++)
                        data.Fields.Add(ReadString(r), ReadString(r), s.Deserialize(r));
                    return data;
                },
                (w, s, o) =>
                {
                    w.Write(o.DateTime.ToBinary()); w.Write((byte)o.Type); WriteString(w, o.Account); w.Write(o.ProviderId); w.Write(o.Route);
                    w.Write(o.Fields.Count);
                    foreach (var field in o.Fields)
                    {
                        WriteString(w, field.Name); WriteString(w, field.Currency); s.Serialize(w, field.Value);
                    }
                }));

            // session
            m.Add(new DelegateStreamer<OnLogin>(EventTypeId.OnLogin,
                (r, s, v) => new OnLogin(DateTime.FromBinary(r.ReadInt64())) { Id = r.ReadInt32(), GUID = ReadString(r), ProductName = ReadString(r), UserName = ReadString(r), Password = ReadString(r), Account = ReadString(r) },
                (w, s, o) => { w.Write(o.DateTime.ToBinary()); w.Write(o.Id); WriteString(w, o.GUID); WriteString(w, o.ProductName); WriteString(w, o.UserName); WriteString(w, o.Password); WriteString(w, o.Account); }));
            // DateTime is read first as the constructor argument. The initializer then reads the
            // three strings in the order they were written.
            m.Add(new DelegateStreamer<OnLogout>(EventTypeId.OnLogout,
                (r, s, v) => new OnLogout(DateTime.FromBinary(r.ReadInt64())) { ProductName = ReadString(r), UserName = ReadString(r), Reason = ReadString(r) },
                (w, s, o) => { w.Write(o.DateTime.ToBinary()); WriteString(w, o.ProductName); WriteString(w, o.UserName); WriteString(w, o.Reason); }));
            // OnLoggedIn carries only a time and a table of framed values.
            m.Add(new DelegateStreamer<OnLoggedIn>(EventTypeId.OnLoggedIn,
                (r, s, v) => new OnLoggedIn(DateTime.FromBinary(r.ReadInt64())) { Values = ReadTable(r, s) },
                (w, s, o) => { w.Write(o.DateTime.ToBinary()); WriteTable(w, s, o.Values); }));
            m.Add(new DelegateStreamer<OnLoggedOut>(EventTypeId.OnLoggedOut,
                (r, s, v) => new OnLoggedOut(DateTime.FromBinary(r.ReadInt64())) { Reason = ReadString(r), Values = ReadTable(r, s) },
                (w, s, o) => { w.Write(o.DateTime.ToBinary()); WriteString(w, o.Reason); WriteTable(w, s, o.Values); }));
            // A heartbeat has an empty body, so the two header bytes are all that travel.
            m.Add(new DelegateStreamer<OnHeartbeat>(EventTypeId.OnHeartbeat, (r, s, v) => new OnHeartbeat(), (w, s, o) => { }));
            // The 32-bit Type is read first, as the constructor argument, and the table follows.
            m.Add(new DelegateStreamer<Command_>(EventTypeId.Command_,
                (r, s, v) => new Command_(r.ReadInt32()) { Values = ReadTable(r, s) },
                (w, s, o) => { w.Write(o.Type); WriteTable(w, s, o.Values); }));
            m.Add(new DelegateStreamer<Response_>(EventTypeId.Response_,
                (r, s, v) => new Response_(r.ReadInt32()) { Values = ReadTable(r, s) },
                (w, s, o) => { w.Write(o.Type); WriteTable(w, s, o.Values); }));
            // OnSubscribe and OnUnsubscribe nest a framed Subscription, so they need this id to be
            // registered when they run. A null subscription travels as a single 0 byte.
            m.Add(new DelegateStreamer<Subscription>(PrimitiveTypeId.Subscription,
                (r, s, v) => new Subscription { RequestId = r.ReadInt32(), ProviderId = r.ReadInt32(), RouteId = r.ReadInt32(), Symbol = ReadString(r) },
                (w, s, o) => { w.Write(o.RequestId); w.Write(o.ProviderId); w.Write(o.RouteId); WriteString(w, o.Symbol); }));
            m.Add(new DelegateStreamer<OnSubscribe>(EventTypeId.OnSubscribe,
                (r, s, v) => new OnSubscribe((Subscription)s.Deserialize(r)),
                (w, s, o) => s.Serialize(w, o.Subscription)));
            m.Add(new DelegateStreamer<OnUnsubscribe>(EventTypeId.OnUnsubscribe,
                (r, s, v) => new OnUnsubscribe((Subscription)s.Deserialize(r)),
                (w, s, o) => s.Serialize(w, o.Subscription)));

            // records inside admin and stream responses
            RecordTypeId.AddStreamers(m);

            // objects kept by the servers
            m.Add(new InstrumentStreamer());
            // Name is read first because the constructor takes it. The initializer then reads Id,
            // Description, Account and CurrencyId in written order.
            m.Add(new DelegateStreamer<Portfolio>(PrimitiveTypeId.Portfolio,
                (r, s, v) => new Portfolio(ReadString(r)) { Id = r.ReadInt32(), Description = ReadString(r), Account = ReadString(r), CurrencyId = r.ReadByte() },
                (w, s, o) => { WriteString(w, o.Name); w.Write(o.Id); WriteString(w, o.Description); WriteString(w, o.Account); w.Write(o.CurrencyId); }));
        }

        /// <summary>
        /// Strings may be null: a presence flag comes first.
        /// </summary>
        internal static string ReadString(BinaryReader reader)
        {
            // For example, null is written as a single false byte, while "ab" is written as a true
            // byte followed by BinaryWriter's length-prefixed string.
            return reader.ReadBoolean() ? reader.ReadString() : null;
        }

        internal static void WriteString(BinaryWriter writer, string value)
        {
            writer.Write(value != null);
            if (value != null)
                writer.Write(value);
        }

        /// <summary>
        /// Any negative count gives null, which matches WriteArray's -1. A count of zero gives an
        /// empty array.
        /// </summary>
        internal static T[] ReadArray<T>(BinaryReader reader, Func<T> readItem)
        {
            int count = reader.ReadInt32();
            if (count < 0)
                return null;
            var items = new T[count];
            for (int i = 0; i < count; i++)
                items[i] = readItem();
            return items;
        }

        internal static void WriteArray<T>(BinaryWriter writer, T[] items, Action<T> writeItem)
        {
            // A null array is marked by the count -1, with no items after it.
            if (items == null)
            {
                writer.Write(-1);
                return;
            }
            writer.Write(items.Length);
            foreach (var item in items)
                writeItem(item);
        }

        /// <summary>
        /// The table is written as a size followed by that many framed values. A null value is not
        /// assigned, so that slot stays as the fresh table has it.
        /// </summary>
        internal static ObjectTable ReadTable(BinaryReader reader, StreamerManager manager)
        {
            var table = new ObjectTable();
            int size = reader.ReadInt32();
            for (int i = 0; i < size; i++)
            {
                var value = manager.Deserialize(reader);
                if (value != null)
                    table[i] = value;
            }
            return table;
        }

        internal static void WriteTable(BinaryWriter writer, StreamerManager manager, ObjectTable table)
        {
            // Every index from 0 to Size-1 is written, with null slots as the single NullTypeId
            // byte, so ReadTable restores each value to its position.
            writer.Write(table.Size);
            for (int i = 0; i < table.Size; i++)
                manager.Serialize(writer, table[i]);
        }

        /// <summary>
        /// Fills an instance the caller supplies, so each tick subclass keeps its runtime type. It
        /// returns that instance typed as T for direct use.
        /// </summary>
        internal static T ReadTick<T>(BinaryReader reader, T tick) where T : Tick
        {
            tick.DateTime = DateTime.FromBinary(reader.ReadInt64());
            tick.ExchangeDateTime = DateTime.FromBinary(reader.ReadInt64());
            tick.ProviderId = reader.ReadInt32();
            tick.InstrumentId = reader.ReadInt32();
            tick.Price = reader.ReadDouble();
            // Size is a 16-byte decimal, while Price is an 8-byte double.
            tick.Size = reader.ReadDecimal();
            return tick;
        }

        internal static void WriteTick(BinaryWriter writer, Tick tick)
        {
            // The field order here must match ReadTick exactly, because bare tick arrays depend on
            // it without any header.
            writer.Write(tick.DateTime.ToBinary());
            writer.Write(tick.ExchangeDateTime.ToBinary());
            writer.Write(tick.ProviderId);
            writer.Write(tick.InstrumentId);
            writer.Write(tick.Price);
            writer.Write(tick.Size);
        }
    }

    /// <summary>
    /// Writes the [DataMember] fields of an execution message, in field name order, each through
    /// the streamer manager, plus its numbered Fields.
    /// </summary>
    internal class MessageStreamer<T> : ObjectStreamer where T : ExecutionMessage, new()
    {
        /// <summary>
        /// Computed once per streamer instance. Sorting by ordinal name makes the write order
        /// independent of the order in which reflection returns fields.
        /// </summary>
        private readonly System.Reflection.FieldInfo[] fields;

        public MessageStreamer(byte typeId)
        {
            this.typeId = typeId;
            this.type = typeof(T);
            // Takes public and non-public instance fields marked with DataMember. GetFields does
            // not return private fields declared in base classes, so those are not streamed.
            fields = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.OrderBy(
                System.Linq.Enumerable.Where(typeof(T).GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic),
                    p => p.IsDefined(typeof(System.Runtime.Serialization.DataMemberAttribute), false)),
                p => p.Name, StringComparer.Ordinal));
        }

        /// <summary>
        /// Reads name and value pairs and matches each by name, so the stored order does not need
        /// to match this type's field order.
        /// </summary>
        public override object Read(BinaryReader reader, byte version)
        {
            var message = new T();
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                string name = reader.ReadString();
                object value = streamerManager.Deserialize(reader);
                // An unknown name is skipped only after its value has been consumed, which keeps
                // the stream aligned. A null value leaves the field at its default from new T().
                var field = Array.Find(fields, p => p.Name == name);
                if (field == null || value == null)
                    continue;
                // Enum fields arrive as their underlying number, because Serialize unwraps enums.
                // For example, a field of a byte-based enum arrives as a byte, and Enum.ToObject
                // turns it back into the enum.
                if (field.FieldType.IsEnum)
                    value = Enum.ToObject(field.FieldType, value);
                else if (field.FieldType != value.GetType())
                    value = Convert.ChangeType(value, field.FieldType);
                field.SetValue(message, value);
            }
            // The numbered Fields table follows the named fields.
            message.Fields = DefaultStreamers.ReadTable(reader, streamerManager);
            return message;
        }

        public override void Write(BinaryWriter writer, object obj)
        {
            // The body is the field count, then a name and a framed value for each field, then the
            // Fields table.
            writer.Write(fields.Length);
            foreach (var field in fields)
            {
                writer.Write(field.Name);
                // Each value goes through the manager, so enum fields are written as their
                // underlying number and null fields as a single 0 byte.
                streamerManager.Serialize(writer, field.GetValue(obj));
            }
            DefaultStreamers.WriteTable(writer, streamerManager, ((ExecutionMessage)obj).Fields);
        }
    }

    internal class InstrumentStreamer : ObjectStreamer
    {
        public InstrumentStreamer()
        {
            // Registered by DefaultStreamers under the Instrument id with typeof(Instrument), so
            // Add puts it in both maps.
            typeId = PrimitiveTypeId.Instrument;
            type = typeof(Instrument);
        }

        public override object Read(BinaryReader reader, byte version)
        {
            // The instrument type byte and the symbol are constructor arguments, so they are read
            // first. The initializer then reads the remaining values in written order.
            var instrument = new Instrument((InstrumentType)reader.ReadByte(), DefaultStreamers.ReadString(reader))
            {
                Id = reader.ReadInt32(),
                Description = DefaultStreamers.ReadString(reader),
                Exchange = DefaultStreamers.ReadString(reader),
                CurrencyId = reader.ReadByte(),
                CCY1 = reader.ReadByte(),
                CCY2 = reader.ReadByte(),
                Factor = reader.ReadDouble(),
                TickSize = reader.ReadDouble(),
                PriceFormat = DefaultStreamers.ReadString(reader),
                Maturity = DateTime.FromBinary(reader.ReadInt64()),
                Strike = reader.ReadDouble(),
                PutCall = (PutCall)reader.ReadByte(),
                Formula = DefaultStreamers.ReadString(reader),
            };
            // An AltId count comes first. Each entry then holds a provider id, symbol, exchange,
            // currency byte and factor.
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                instrument.AltId.Add(new AltId(reader.ReadInt32(), DefaultStreamers.ReadString(reader), DefaultStreamers.ReadString(reader), reader.ReadByte())
                {
                    Factor = reader.ReadDouble(),
                });
            }
            // The values are read into a separate table and then copied slot by slot into the
            // instrument's own Fields.
            var fields = DefaultStreamers.ReadTable(reader, streamerManager);
            for (int i = 0; i < fields.Size; i++)
                instrument.Fields[i] = fields[i];
            return instrument;
        }

        public override void Write(BinaryWriter writer, object obj)
        {
            var instrument = (Instrument)obj;
            // The write order must mirror Read exactly. A field added here needs a matching read
            // at the same position.
            writer.Write((byte)instrument.Type);
            DefaultStreamers.WriteString(writer, instrument.Symbol);
            writer.Write(instrument.Id);
            DefaultStreamers.WriteString(writer, instrument.Description);
            DefaultStreamers.WriteString(writer, instrument.Exchange);
            writer.Write(instrument.CurrencyId);
            writer.Write(instrument.CCY1);
            writer.Write(instrument.CCY2);
            writer.Write(instrument.Factor);
            writer.Write(instrument.TickSize);
            DefaultStreamers.WriteString(writer, instrument.PriceFormat);
            writer.Write(instrument.Maturity.ToBinary());
            writer.Write(instrument.Strike);
            writer.Write((byte)instrument.PutCall);
            DefaultStreamers.WriteString(writer, instrument.Formula);
            // The count comes before the entries so that Read knows how many AltId records to
            // consume.
            writer.Write(instrument.AltId.Count);
            foreach (var altId in instrument.AltId)
            {
                writer.Write(altId.ProviderId);
                DefaultStreamers.WriteString(writer, altId.Symbol);
                DefaultStreamers.WriteString(writer, altId.Exchange);
                writer.Write(altId.CurrencyId);
                writer.Write(altId.Factor);
            }
            // The Fields table is last, after the AltId entries, which is the same position Read
            // expects it in.
            DefaultStreamers.WriteTable(writer, streamerManager, instrument.Fields);
        }
    }
}
