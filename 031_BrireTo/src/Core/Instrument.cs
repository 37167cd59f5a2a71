/*
 * Describes tradable instruments and keeps them in one registry. An Instrument holds its own
 * symbol, exchange, currency and factor. Its AltIdList holds per-provider overrides, which the
 * Get* methods use only when set (non-empty text, non-zero number). CurrencyId maps currency codes
 * to byte ids, read once by reflection from its own constants. InstrumentManager indexes
 * instruments by id and by symbol under one lock and gives an id to any instrument without a free
 * one. It then saves through the optional InstrumentServer and tells the event dispatcher, both
 * outside the lock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace BrireTo
{
    /// <summary>
    /// An instrument's symbol, exchange and currency at one provider.
    /// </summary>
    public class AltId
    {
        public AltId()
        {
        }

        /// <summary>
        /// Leaves the currency at 0, which GetCurrencyId treats as no override, so the instrument's
        /// own currency is used.
        /// </summary>
        public AltId(int providerId, string symbol, string exchange)
            : this(providerId, symbol, exchange, 0)
        {
        }

        /// <summary>
        /// The cast keeps only the low 8 bits of currencyId in this unchecked context, so a value
        /// above 255 wraps (256 becomes 0).
        /// </summary>
        public AltId(int providerId, string symbol, string exchange, int currencyId)
        {
            ProviderId = providerId;
            Symbol = symbol;
            Exchange = exchange;
            CurrencyId = (byte)currencyId;
        }

        public int ProviderId { get; set; }
        public string Symbol { get; set; }
        public string Exchange { get; set; }
        public byte CurrencyId { get; set; }
        public double Factor { get; set; }

        public override string ToString()
        {
            return string.Format("[{0}] {1}@{2}", ProviderId, Symbol, Exchange);
        }
    }

    public class AltIdList : List<AltId>
    {
        /// <summary>
        /// The alternative id of a provider, or null.
        /// </summary>
        public AltId Get(int providerId)
        {
            // Find returns the first match in list order, so when a provider is listed twice the
            // earlier entry wins.
            return Find(p => p.ProviderId == providerId);
        }
    }

    public class Instrument
    {
        /// <summary>
        /// The rest of the code leans on these defaults: empty strings rather than null for text, a
        /// factor of 1 so that value is price times quantity, and USD as currency. Id starts at -1,
        /// which InstrumentManager.Add treats as not yet assigned.
        /// </summary>
        public Instrument()
        {
            AltId = new AltIdList();
            Fields = new ObjectTable();
            Description = string.Empty;
            Exchange = string.Empty;
            Formula = string.Empty;
            Factor = 1;
            TickSize = 0;
            PriceFormat = "F2";
            CurrencyId = BrireTo.CurrencyId.USD;
        }

        public Instrument(InstrumentType type, string symbol) : this()
        {
            Type = type;
            Symbol = symbol;
        }

        public Instrument(InstrumentType type, string symbol, string description, int currencyId) : this(type, symbol)
        {
            // A null description is stored as an empty string, and the currency goes through the
            // same byte cast as in AltId.
            Description = description ?? string.Empty;
            CurrencyId = (byte)currencyId;
        }

        public int Id { get; set; } = -1;
        public InstrumentType Type { get; set; }
        public string Symbol { get; set; }
        public string Description { get; set; }
        public string Exchange { get; set; }
        public byte CurrencyId { get; set; }
        public byte CCY1 { get; set; }
        public byte CCY2 { get; set; }
        public double Factor { get; set; }
        public double TickSize { get; set; }
        public string PriceFormat { get; set; }
        public DateTime Maturity { get; set; }
        public double Strike { get; set; }
        public PutCall PutCall { get; set; }
        public string Formula { get; set; }

        /// <summary>
        /// Order size limits of the venue (0: none): the smallest and largest order and the step
        /// an order size goes in.
        /// </summary>
        public decimal MinimumOrderSize { get; set; }
        public decimal MaximumOrderSize { get; set; }
        public decimal MinimumStepSize { get; set; }

        public AltIdList AltId { get; private set; }
        public ObjectTable Fields { get; private set; }

        /// <summary>
        /// Decimal digits of PriceFormat ("F5" gives 5).
        /// </summary>
        public int PriceDecimalDigits
        {
            get
            {
                // Only the text after the first character is parsed, so "F5" and "N5" both give 5.
                // Null, one-character or unparsable formats such as "G" or "Fx" fall back to 2.
                if (!string.IsNullOrEmpty(PriceFormat) && PriceFormat.Length > 1 && int.TryParse(PriceFormat.Substring(1), out int digits))
                    return digits;
                return 2;
            }
        }

        public string GetSymbol(int providerId)
        {
            var altId = AltId.Get(providerId);
            // Falls back to the instrument's own symbol when the provider has no entry or its
            // entry has an empty symbol; GetExchange does the same for the exchange.
            return !string.IsNullOrEmpty(altId?.Symbol) ? altId.Symbol : Symbol;
        }

        public string GetExchange(int providerId)
        {
            var altId = AltId.Get(providerId);
            return !string.IsNullOrEmpty(altId?.Exchange) ? altId.Exchange : Exchange;
        }

        public byte GetCurrencyId(int providerId)
        {
            var altId = AltId.Get(providerId);
            // An entry with CurrencyId 0 counts as no override, which matches the default left by
            // the three-argument AltId constructor.
            return altId != null && altId.CurrencyId != 0 ? altId.CurrencyId : CurrencyId;
        }

        public double GetFactor(int providerId)
        {
            var altId = AltId.Get(providerId);
            // A Factor of 0, the default of a new AltId, falls back to the instrument's Factor.
            return altId != null && altId.Factor != 0 ? altId.Factor : Factor;
        }

        public override string ToString()
        {
            return Symbol;
        }
    }

    /// <summary>
    /// Currency ids (USD is 148, as the providers use it).
    /// </summary>
    public static class CurrencyId
    {
        public const byte USD = 148;
        public const byte EUR = 46;
        public const byte GBP = 50;
        public const byte JPY = 73;
        public const byte CHF = 26;
        public const byte CAD = 22;
        public const byte AUD = 8;
        public const byte NZD = 110;
        public const byte SEK = 125;
        public const byte NOK = 107;
        public const byte DKK = 39;
        public const byte HKD = 58;
        public const byte SGD = 126;
        public const byte CNY = 29;
        public const byte RUB = 120;
        public const byte PLN = 114;
        public const byte CZK = 37;
        public const byte HUF = 61;
        public const byte TRY = 140;
        public const byte ZAR = 160;
        public const byte MXN = 99;
        public const byte INR = 66;
        public const byte BTC = 200;
        public const byte ETH = 201;
        public const byte LTC = 202;
        public const byte XRP = 203;
        public const byte BCH = 204;
        public const byte USDT = 205;
        public const byte USDC = 206;
        public const byte ADA = 207;
        public const byte DOT = 208;
        public const byte SOL = 209;
        public const byte DOGE = 210;
        public const byte XLM = 211;
        public const byte EOS = 212;

        private static readonly Dictionary<string, byte> idByName;
        private static readonly Dictionary<byte, string> nameById;

        static CurrencyId()
        {
            idByName = new Dictionary<string, byte>(StringComparer.OrdinalIgnoreCase);
            nameById = new Dictionary<byte, string>();
            // Only public static literal byte fields are read, so the two dictionaries hold
            // exactly the constants above. Names are matched case-insensitively, so GetId("usd")
            // finds USD.
            foreach (var field in typeof(CurrencyId).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static))
            {
                if (field.IsLiteral && field.FieldType == typeof(byte))
                {
                    var id = (byte)field.GetRawConstantValue();
                    idByName[field.Name] = id;
                    nameById[id] = field.Name;
                }
            }
        }

        /// <summary>
        /// The id of a currency code, 0 when unknown.
        /// </summary>
        public static byte GetId(string name)
        {
            // The name is trimmed first, so " EUR " finds EUR; null and unknown names give 0,
            // which no constant uses.
            if (name != null && idByName.TryGetValue(name.Trim(), out byte id))
                return id;
            return 0;
        }

        public static string GetName(int id)
        {
            // Ids outside 0..255 are rejected before the cast so they cannot wrap onto a known id;
            // unknown ids give an empty string.
            return id >= 0 && id <= byte.MaxValue && nameById.TryGetValue((byte)id, out string name) ? name : string.Empty;
        }

        public static bool IsCrypto(int id)
        {
            // A currency counts as crypto when its id is at least BTC's and is one of the
            // constants, so 200 to 212 qualify and an unlisted 250 does not.
            return id >= BTC && nameById.ContainsKey((byte)id);
        }

        public static bool IsCrypto(string name)
        {
            return IsCrypto(GetId(name));
        }
    }

    public class InstrumentManager : IEnumerable<Instrument>
    {
        private readonly Framework framework;
        /// <summary>
        /// The list keeps insertion order for enumeration, and the two dictionaries index the same
        /// instruments. All three, and nextId, are guarded by locking this list.
        /// </summary>
        private readonly List<Instrument> instruments = new List<Instrument>();
        private readonly Dictionary<int, Instrument> byId = new Dictionary<int, Instrument>();
        private readonly Dictionary<string, Instrument> bySymbol = new Dictionary<string, Instrument>();
        /// <summary>
        /// One more than the largest id ever added, so no listed instrument holds it; Delete leaves
        /// it unchanged and only Clear resets it to 0.
        /// </summary>
        private int nextId;

        public InstrumentManager(Framework framework)
        {
            this.framework = framework;
        }

        public InstrumentServer Server { get; set; }

        public InstrumentList Instruments
        {
            get
            {
                // Returns a copy made under the lock, so callers and enumerators can iterate while
                // other threads add or delete.
                var list = new InstrumentList();
                lock (instruments) list.AddRange(instruments);
                return list;
            }
        }

        public int Count
        {
            get { lock (instruments) return instruments.Count; }
        }

        public Instrument this[string symbol] => Get(symbol);

        /// <summary>
        /// Adds an instrument (an id is given when it has none or another instrument holds its id,
        /// as a provider's own id may) and saves it when asked to.
        /// </summary>
        public void Add(Instrument instrument, bool save = true)
        {
            lock (instruments)
            {
                // Symbols are compared case-sensitively and must be unique; a duplicate throws
                // before any state changes, and a null symbol makes the dictionary throw.
                if (bySymbol.ContainsKey(instrument.Symbol))
                    throw new ArgumentException("Instrument with the same symbol already exists: " + instrument.Symbol);
                // Example: with ids 0 and 5 listed, nextId is 6, so an instrument arriving with id
                // 5 or -1 gets 6 and nextId becomes 7. A free id such as 3 is kept as given.
                if (instrument.Id < 0 || byId.ContainsKey(instrument.Id))
                    instrument.Id = nextId;
                nextId = Math.Max(nextId, instrument.Id + 1);
                instruments.Add(instrument);
                byId[instrument.Id] = instrument;
                bySymbol[instrument.Symbol] = instrument;
            }
            // Saving and the added event run outside the lock, so a slow server or handler does
            // not hold up lookups. Load passes false because its instruments come from the server.
            if (save)
                Server?.Save(instrument);
            framework?.EventManager?.Dispatcher?.OnInstrumentAdded(instrument);
        }

        /// <summary>
        /// Saves a changed instrument to the instrument server.
        /// </summary>
        public void Save(Instrument instrument)
        {
            Server?.Save(instrument);
        }

        public void Delete(Instrument instrument)
        {
            lock (instruments)
            {
                // Removal from the list goes by reference, and from the indexes by the
                // instrument's current Id and Symbol. Both must still be what they were at Add for
                // the index entries to go.
                instruments.Remove(instrument);
                byId.Remove(instrument.Id);
                bySymbol.Remove(instrument.Symbol);
            }
            Server?.Delete(instrument);
            framework?.EventManager?.Dispatcher?.OnInstrumentDeleted(instrument);
        }

        public bool Contains(string symbol)
        {
            lock (instruments) return bySymbol.ContainsKey(symbol);
        }

        public Instrument Get(string symbol)
        {
            lock (instruments) return symbol != null && bySymbol.TryGetValue(symbol, out Instrument instrument) ? instrument : null;
        }

        public Instrument GetBySymbol(string symbol)
        {
            return Get(symbol);
        }

        public Instrument GetById(int id)
        {
            lock (instruments) return byId.TryGetValue(id, out Instrument instrument) ? instrument : null;
        }

        /// <summary>
        /// Loads the instruments of the instrument server.
        /// </summary>
        public void Load()
        {
            if (Server == null)
                return;
            // Instruments whose symbol is already listed are skipped instead of throwing, so
            // loading after earlier loads or manual adds does not fail.
            foreach (var instrument in Server.LoadInstruments())
            {
                if (!Contains(instrument.Symbol))
                    Add(instrument, false);
            }
        }

        public void Clear()
        {
            // Clear only empties memory: nothing is deleted on the server and no deleted events
            // are sent.
            lock (instruments)
            {
                instruments.Clear();
                byId.Clear();
                bySymbol.Clear();
                nextId = 0;
            }
        }

        public IEnumerator<Instrument> GetEnumerator()
        {
            return Instruments.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
