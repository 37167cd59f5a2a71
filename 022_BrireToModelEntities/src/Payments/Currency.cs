/*
 * Defines the fixed catalogue of currencies as static readonly instances of a sealed class. Each
 * instance pairs a name with a string value, both handed to a string-based smart enum base, and
 * adds read-only metadata. Fiat entries use only name and value, so every metadata property keeps
 * its default. Cryptocurrency entries pass all eight constructor arguments positionally. Several
 * crypto entries point through MappedTo at ETH, which works only because ETH is initialized
 * earlier in textual order. Nothing changes after type initialization, since every property is
 * get-only and set once in the constructor.
 */
using BrireTo.Model.Utils.SmartEnums;

namespace BrireTo.Model.Entities.Payments
{
    /// <summary>
    /// Sealed and with only a private constructor, so the static fields below are the only Currency
    /// instances this class creates, and callers pick one by field rather than constructing their
    /// own. The class passes itself as the base's type argument.
    /// </summary>
    public sealed class Currency : StringSmartEnumBase<Currency>
    {
        /// <summary>
        /// With no access modifier this constructor is private by C# default. name and value go
        /// straight to the base constructor, and the other six parameters only fill the get-only
        /// properties. Any omitted argument takes the default shown: false, false, null, null,
        /// null, false. For example AED passes just "AED" twice, so IsCrypto is false, MappedTo
        /// null and Title null. The calls here pass arguments by position, so swapping the two
        /// bools or the two strings compiles without error. Keep the order isCrypto, needMemo,
        /// mappedTo, title, protocol, usingTokenBalance.
        /// </summary>
        Currency(string name, string value, bool isCrypto = false, bool needMemo = false, Currency mappedTo = null, string title = null, string protocol = null, bool usingTokenBalance = false) : base(name, value)
        {
            // Nothing is checked here. A null mappedTo, title or protocol is stored as given, and
            // no rule ties mappedTo to protocol or to isCrypto.
            IsCrypto = isCrypto;
            NeedMemo = needMemo;
            MappedTo = mappedTo;
            Title = title;
            Protocol = protocol;
            UsingTokenBalance = usingTokenBalance;
        }
        /// <summary>
        /// True for every entry from BTC onward and false for every fiat entry, which leave the
        /// parameter at its default. It is the only runtime flag that separates the two groups; the
        /// section comments in the field list carry no meaning at runtime.
        /// </summary>
        public bool IsCrypto { get; }
        /// <summary>
        /// Set true for five entries: BNB, XRP, XLM, EOS and TRX. Every other entry, fiat or
        /// crypto, has false.
        /// </summary>
        public bool NeedMemo { get; }
        /// <summary>
        /// Holds a reference to another Currency instance, not a copy, since Currency is a class.
        /// Only USDT, USDC, APE, CRO and CRV set it, each to ETH; it is null elsewhere. That
        /// includes GRT, whose Protocol is "ERC20", so code cannot derive MappedTo from Protocol.
        /// The value is read during static initialization, so the target must be declared above the
        /// entry that names it.
        /// </summary>
        public Currency MappedTo { get; }
        /// <summary>
        /// Null for every fiat entry and for every crypto entry from SSP to the end, so readers
        /// must handle null. It is not unique: BNB and BNC both carry "Binance Coin".
        /// </summary>
        public string Title { get; }
        /// <summary>
        /// Plain text rather than a separate type, so any comparison must match the exact spelling
        /// and spacing. The same strings recur: "ERC20" on ETH, USDT, USDC, APE, CRO, CRV and GRT,
        /// and "BEP20 (Binance Smart Chain)" on BNC and EGLD. Null for all fiat entries and for
        /// most crypto entries.
        /// </summary>
        public string Protocol { get; }
        /// <summary>
        /// True only for USDT and USDC. APE, CRO and CRV share their ETH mapping and "ERC20"
        /// protocol but pass false, so this flag is chosen per entry rather than derived from the
        /// others.
        /// </summary>
        public bool UsingTokenBalance { get; }

        //Fiat
        public static readonly Currency AED = new Currency(nameof(Currency.AED), "AED");
        /// <summary>
        /// Like AED above, each fiat field uses the two-argument form, with the value literal equal
        /// to the field name. nameof follows a field rename but the literal does not, so renaming
        /// one of these fields changes the name given to the base while the value stays the old
        /// text.
        /// </summary>
        public static readonly Currency AFN = new Currency(nameof(Currency.AFN), "AFN");
        public static readonly Currency ALL = new Currency(nameof(Currency.ALL), "ALL");
        public static readonly Currency AMD = new Currency(nameof(Currency.AMD), "AMD");
        public static readonly Currency ANG = new Currency(nameof(Currency.ANG), "ANG");
        public static readonly Currency AOA = new Currency(nameof(Currency.AOA), "AOA");
        public static readonly Currency ARS = new Currency(nameof(Currency.ARS), "ARS");
        public static readonly Currency AUD = new Currency(nameof(Currency.AUD), "AUD");
        public static readonly Currency AWG = new Currency(nameof(Currency.AWG), "AWG");
        public static readonly Currency AZN = new Currency(nameof(Currency.AZN), "AZN");
        public static readonly Currency BAM = new Currency(nameof(Currency.BAM), "BAM");
        public static readonly Currency BBD = new Currency(nameof(Currency.BBD), "BBD");
        public static readonly Currency BDT = new Currency(nameof(Currency.BDT), "BDT");
        public static readonly Currency BGN = new Currency(nameof(Currency.BGN), "BGN");
        public static readonly Currency BHD = new Currency(nameof(Currency.BHD), "BHD");
        public static readonly Currency BIF = new Currency(nameof(Currency.BIF), "BIF");
        public static readonly Currency BMD = new Currency(nameof(Currency.BMD), "BMD");
        public static readonly Currency BND = new Currency(nameof(Currency.BND), "BND");
        public static readonly Currency BOB = new Currency(nameof(Currency.BOB), "BOB");
        public static readonly Currency BRL = new Currency(nameof(Currency.BRL), "BRL");
        public static readonly Currency BSD = new Currency(nameof(Currency.BSD), "BSD");
        public static readonly Currency BTN = new Currency(nameof(Currency.BTN), "BTN");
        public static readonly Currency BWP = new Currency(nameof(Currency.BWP), "BWP");
        public static readonly Currency BYR = new Currency(nameof(Currency.BYR), "BYR");
        public static readonly Currency BZD = new Currency(nameof(Currency.BZD), "BZD");
        public static readonly Currency CAD = new Currency(nameof(Currency.CAD), "CAD");
        public static readonly Currency CDF = new Currency(nameof(Currency.CDF), "CDF");
        public static readonly Currency CHF = new Currency(nameof(Currency.CHF), "CHF");
        public static readonly Currency CLP = new Currency(nameof(Currency.CLP), "CLP");
        public static readonly Currency CNY = new Currency(nameof(Currency.CNY), "CNY");
        public static readonly Currency COP = new Currency(nameof(Currency.COP), "COP");
        public static readonly Currency CRC = new Currency(nameof(Currency.CRC), "CRC");
        public static readonly Currency CUC = new Currency(nameof(Currency.CUC), "CUC");
        public static readonly Currency CUP = new Currency(nameof(Currency.CUP), "CUP");
        public static readonly Currency CVE = new Currency(nameof(Currency.CVE), "CVE");
        public static readonly Currency CZK = new Currency(nameof(Currency.CZK), "CZK");
        public static readonly Currency DJF = new Currency(nameof(Currency.DJF), "DJF");
        public static readonly Currency DKK = new Currency(nameof(Currency.DKK), "DKK");
        public static readonly Currency DOP = new Currency(nameof(Currency.DOP), "DOP");
        public static readonly Currency DZD = new Currency(nameof(Currency.DZD), "DZD");
        public static readonly Currency EGP = new Currency(nameof(Currency.EGP), "EGP");
        public static readonly Currency ERN = new Currency(nameof(Currency.ERN), "ERN");
        public static readonly Currency ETB = new Currency(nameof(Currency.ETB), "ETB");
        public static readonly Currency EUR = new Currency(nameof(Currency.EUR), "EUR");
        public static readonly Currency FJD = new Currency(nameof(Currency.FJD), "FJD");
        public static readonly Currency FKP = new Currency(nameof(Currency.FKP), "FKP");
        public static readonly Currency GBP = new Currency(nameof(Currency.GBP), "GBP");
        public static readonly Currency GEL = new Currency(nameof(Currency.GEL), "GEL");
        public static readonly Currency GGP = new Currency(nameof(Currency.GGP), "GGP");
        public static readonly Currency GHS = new Currency(nameof(Currency.GHS), "GHS");
        public static readonly Currency GIP = new Currency(nameof(Currency.GIP), "GIP");
        public static readonly Currency GMD = new Currency(nameof(Currency.GMD), "GMD");
        public static readonly Currency GNF = new Currency(nameof(Currency.GNF), "GNF");
        public static readonly Currency GTQ = new Currency(nameof(Currency.GTQ), "GTQ");
        public static readonly Currency GYD = new Currency(nameof(Currency.GYD), "GYD");
        public static readonly Currency HKD = new Currency(nameof(Currency.HKD), "HKD");
        public static readonly Currency HNL = new Currency(nameof(Currency.HNL), "HNL");
        public static readonly Currency HRK = new Currency(nameof(Currency.HRK), "HRK");
        public static readonly Currency HTG = new Currency(nameof(Currency.HTG), "HTG");
        public static readonly Currency HUF = new Currency(nameof(Currency.HUF), "HUF");
        public static readonly Currency IDR = new Currency(nameof(Currency.IDR), "IDR");
        public static readonly Currency ILS = new Currency(nameof(Currency.ILS), "ILS");
        public static readonly Currency IMP = new Currency(nameof(Currency.IMP), "IMP");
        public static readonly Currency INR = new Currency(nameof(Currency.INR), "INR");
        public static readonly Currency IQD = new Currency(nameof(Currency.IQD), "IQD");
        public static readonly Currency IRR = new Currency(nameof(Currency.IRR), "IRR");
        public static readonly Currency ISK = new Currency(nameof(Currency.ISK), "ISK");
        public static readonly Currency JEP = new Currency(nameof(Currency.JEP), "JEP");
        public static readonly Currency JMD = new Currency(nameof(Currency.JMD), "JMD");
        public static readonly Currency JOD = new Currency(nameof(Currency.JOD), "JOD");
        public static readonly Currency JPY = new Currency(nameof(Currency.JPY), "JPY");
        public static readonly Currency KES = new Currency(nameof(Currency.KES), "KES");
        public static readonly Currency KGS = new Currency(nameof(Currency.KGS), "KGS");
        public static readonly Currency KHR = new Currency(nameof(Currency.KHR), "KHR");
        public static readonly Currency KMF = new Currency(nameof(Currency.KMF), "KMF");
        public static readonly Currency KPW = new Currency(nameof(Currency.KPW), "KPW");
        public static readonly Currency KRW = new Currency(nameof(Currency.KRW), "KRW");
        public static readonly Currency KWD = new Currency(nameof(Currency.KWD), "KWD");
        public static readonly Currency KYD = new Currency(nameof(Currency.KYD), "KYD");
        public static readonly Currency KZT = new Currency(nameof(Currency.KZT), "KZT");
        public static readonly Currency LAK = new Currency(nameof(Currency.LAK), "LAK");
        public static readonly Currency LBP = new Currency(nameof(Currency.LBP), "LBP");
        public static readonly Currency LKR = new Currency(nameof(Currency.LKR), "LKR");
        public static readonly Currency LRD = new Currency(nameof(Currency.LRD), "LRD");
        public static readonly Currency LSL = new Currency(nameof(Currency.LSL), "LSL");
        public static readonly Currency LTL = new Currency(nameof(Currency.LTL), "LTL");
        public static readonly Currency LYD = new Currency(nameof(Currency.LYD), "LYD");
        public static readonly Currency MAD = new Currency(nameof(Currency.MAD), "MAD");
        public static readonly Currency MDL = new Currency(nameof(Currency.MDL), "MDL");
        public static readonly Currency MGA = new Currency(nameof(Currency.MGA), "MGA");
        public static readonly Currency MKD = new Currency(nameof(Currency.MKD), "MKD");
        public static readonly Currency MMK = new Currency(nameof(Currency.MMK), "MMK");
        public static readonly Currency MNT = new Currency(nameof(Currency.MNT), "MNT");
        public static readonly Currency MOP = new Currency(nameof(Currency.MOP), "MOP");
        public static readonly Currency MRO = new Currency(nameof(Currency.MRO), "MRO");
        public static readonly Currency MUR = new Currency(nameof(Currency.MUR), "MUR");
        public static readonly Currency MVR = new Currency(nameof(Currency.MVR), "MVR");
        public static readonly Currency MWK = new Currency(nameof(Currency.MWK), "MWK");
        public static readonly Currency MXN = new Currency(nameof(Currency.MXN), "MXN");
        public static readonly Currency MYR = new Currency(nameof(Currency.MYR), "MYR");
        public static readonly Currency MZN = new Currency(nameof(Currency.MZN), "MZN");
        public static readonly Currency NAD = new Currency(nameof(Currency.NAD), "NAD");
        public static readonly Currency NGN = new Currency(nameof(Currency.NGN), "NGN");
        public static readonly Currency NIO = new Currency(nameof(Currency.NIO), "NIO");
        public static readonly Currency NOK = new Currency(nameof(Currency.NOK), "NOK");
        public static readonly Currency NPR = new Currency(nameof(Currency.NPR), "NPR");
        public static readonly Currency NZD = new Currency(nameof(Currency.NZD), "NZD");
        public static readonly Currency OMR = new Currency(nameof(Currency.OMR), "OMR");
        public static readonly Currency PAB = new Currency(nameof(Currency.PAB), "PAB");
        public static readonly Currency PEN = new Currency(nameof(Currency.PEN), "PEN");
        public static readonly Currency PGK = new Currency(nameof(Currency.PGK), "PGK");
        public static readonly Currency PHP = new Currency(nameof(Currency.PHP), "PHP");
        public static readonly Currency PKR = new Currency(nameof(Currency.PKR), "PKR");
        public static readonly Currency PLN = new Currency(nameof(Currency.PLN), "PLN");
        public static readonly Currency PYG = new Currency(nameof(Currency.PYG), "PYG");
        public static readonly Currency QAR = new Currency(nameof(Currency.QAR), "QAR");
        public static readonly Currency RON = new Currency(nameof(Currency.RON), "RON");
        public static readonly Currency RSD = new Currency(nameof(Currency.RSD), "RSD");
        public static readonly Currency RUB = new Currency(nameof(Currency.RUB), "RUB");
        public static readonly Currency RWF = new Currency(nameof(Currency.RWF), "RWF");
        public static readonly Currency SAR = new Currency(nameof(Currency.SAR), "SAR");
        public static readonly Currency SBD = new Currency(nameof(Currency.SBD), "SBD");
        public static readonly Currency SCR = new Currency(nameof(Currency.SCR), "SCR");
        public static readonly Currency SDG = new Currency(nameof(Currency.SDG), "SDG");
        public static readonly Currency SEK = new Currency(nameof(Currency.SEK), "SEK");
        public static readonly Currency SGD = new Currency(nameof(Currency.SGD), "SGD");
        public static readonly Currency SHP = new Currency(nameof(Currency.SHP), "SHP");
        public static readonly Currency SLL = new Currency(nameof(Currency.SLL), "SLL");
        public static readonly Currency SOS = new Currency(nameof(Currency.SOS), "SOS");
        public static readonly Currency SPL = new Currency(nameof(Currency.SPL), "SPL");
        public static readonly Currency SRD = new Currency(nameof(Currency.SRD), "SRD");
        public static readonly Currency STD = new Currency(nameof(Currency.STD), "STD");
        public static readonly Currency SVC = new Currency(nameof(Currency.SVC), "SVC");
        public static readonly Currency SYP = new Currency(nameof(Currency.SYP), "SYP");
        public static readonly Currency SZL = new Currency(nameof(Currency.SZL), "SZL");
        public static readonly Currency THB = new Currency(nameof(Currency.THB), "THB");
        public static readonly Currency TJS = new Currency(nameof(Currency.TJS), "TJS");
        public static readonly Currency TMT = new Currency(nameof(Currency.TMT), "TMT");
        public static readonly Currency TND = new Currency(nameof(Currency.TND), "TND");
        public static readonly Currency TOP = new Currency(nameof(Currency.TOP), "TOP");
        public static readonly Currency TRY = new Currency(nameof(Currency.TRY), "TRY");
        public static readonly Currency TTD = new Currency(nameof(Currency.TTD), "TTD");
        public static readonly Currency TVD = new Currency(nameof(Currency.TVD), "TVD");
        public static readonly Currency TWD = new Currency(nameof(Currency.TWD), "TWD");
        public static readonly Currency TZS = new Currency(nameof(Currency.TZS), "TZS");
        public static readonly Currency UAH = new Currency(nameof(Currency.UAH), "UAH");
        public static readonly Currency UGX = new Currency(nameof(Currency.UGX), "UGX");
        public static readonly Currency USD = new Currency(nameof(Currency.USD), "USD");
        public static readonly Currency UYU = new Currency(nameof(Currency.UYU), "UYU");
        public static readonly Currency UZS = new Currency(nameof(Currency.UZS), "UZS");
        public static readonly Currency VEF = new Currency(nameof(Currency.VEF), "VEF");
        public static readonly Currency VND = new Currency(nameof(Currency.VND), "VND");
        public static readonly Currency VUV = new Currency(nameof(Currency.VUV), "VUV");
        public static readonly Currency WST = new Currency(nameof(Currency.WST), "WST");
        public static readonly Currency XAF = new Currency(nameof(Currency.XAF), "XAF");
        public static readonly Currency XCD = new Currency(nameof(Currency.XCD), "XCD");
        public static readonly Currency XDR = new Currency(nameof(Currency.XDR), "XDR");
        public static readonly Currency XOF = new Currency(nameof(Currency.XOF), "XOF");
        public static readonly Currency XPF = new Currency(nameof(Currency.XPF), "XPF");
        public static readonly Currency YER = new Currency(nameof(Currency.YER), "YER");
        public static readonly Currency ZAR = new Currency(nameof(Currency.ZAR), "ZAR");
        public static readonly Currency ZMW = new Currency(nameof(Currency.ZMW), "ZMW");
        public static readonly Currency ZWD = new Currency(nameof(Currency.ZWD), "ZWD");
        /// <summary>
        /// CNH, XAU and XAG sit after the alphabetical run but are built the same way. They
        /// therefore read as non-crypto, with no Title, Protocol or MappedTo.
        /// </summary>
        public static readonly Currency CNH = new Currency(nameof(Currency.CNH), "CNH");
        public static readonly Currency XAU = new Currency(nameof(Currency.XAU), "XAU");
        public static readonly Currency XAG = new Currency(nameof(Currency.XAG), "XAG");

        //Cryptocurrencies
        public static readonly Currency BTC = new Currency(nameof(Currency.BTC), "BTC", true, false, null, "Bitcoin", "SegWit", false);
        /// <summary>
        /// ETH must stay above every entry that passes it as mappedTo: USDT, USDC, APE, CRO and
        /// CRV. C# runs static field initializers in textual order. If ETH moved below USDT, USDT's
        /// MappedTo would be captured as null and stay null, because the field is readonly and the
        /// property get-only.
        /// </summary>
        public static readonly Currency ETH = new Currency(nameof(Currency.ETH), "ETH", true, false, null, "Ethereum", "ERC20", false);
        /// <summary>
        /// ADA starts a run of entries that give a Title but leave Protocol null, so code reading
        /// Protocol must expect null for crypto as well as fiat.
        /// </summary>
        public static readonly Currency ADA = new Currency(nameof(Currency.ADA), "ADA", true, false, null, "Cardano", null, false);
        /// <summary>
        /// First of the five entries with needMemo true. Its Protocol is "BEP2 (Binance Chain)",
        /// while BNC has the same Title with "BEP20 (Binance Smart Chain)" and needMemo false.
        /// </summary>
        public static readonly Currency BNB = new Currency(nameof(Currency.BNB), "BNB", true, true, null, "Binance Coin", "BEP2 (Binance Chain)", false);
        /// <summary>
        /// Traces to IsCrypto true, NeedMemo false, MappedTo set to the ETH instance created above,
        /// Title "Tether", Protocol "ERC20" and UsingTokenBalance true. The mappedTo argument is a
        /// field reference, so USDT.MappedTo and ETH are the same object.
        /// </summary>
        public static readonly Currency USDT = new Currency(nameof(Currency.USDT), "USDT", true, false, ETH, "Tether", "ERC20", true);
        public static readonly Currency XRP = new Currency(nameof(Currency.XRP), "XRP", true, true, null, "Ripple", null, false);
        public static readonly Currency DOGE = new Currency(nameof(Currency.DOGE), "DOGE", true, false, null, "Dogecoin", null, false);
        /// <summary>
        /// Same argument shape as USDT apart from name, value and Title. These two are the only
        /// entries that pass usingTokenBalance true.
        /// </summary>
        public static readonly Currency USDC = new Currency(nameof(Currency.USDC), "USDC", true, false, ETH, "USD Coin", "ERC20", true);
        public static readonly Currency DOT = new Currency(nameof(Currency.DOT), "DOT", true, false, null, "Polkadot", null, false);
        public static readonly Currency SOL = new Currency(nameof(Currency.SOL), "SOL", true, false, null, "Solana", null, false);
        public static readonly Currency UNI = new Currency(nameof(Currency.UNI), "UNI", true, false, null, "Uniswap", null, false);
        public static readonly Currency BUSD = new Currency(nameof(Currency.BUSD), "BUSD", true, false, null, "Binance USD", null, false);
        public static readonly Currency BCH = new Currency(nameof(Currency.BCH), "BCH", true, false, null, "Bitcoin Cash", null, false);
        public static readonly Currency LTC = new Currency(nameof(Currency.LTC), "LTC", true, false, null, "Litecoin", null, false);
        public static readonly Currency LINK = new Currency(nameof(Currency.LINK), "LINK", true, false, null, "Chainlink", null, false);
        public static readonly Currency WBTC = new Currency(nameof(Currency.WBTC), "WBTC", true, false, null, "Wrapped Bitcoin", null, false);
        public static readonly Currency MATIC = new Currency(nameof(Currency.MATIC), "MATIC", true, false, null, "Polygon", null, false);
        public static readonly Currency ETC = new Currency(nameof(Currency.ETC), "ETC", true, false, null, "Ethereum Classic", null, false);
        public static readonly Currency THETA = new Currency(nameof(Currency.THETA), "THETA", true, false, null, "THETA", null, false);
        public static readonly Currency DAI = new Currency(nameof(Currency.DAI), "DAI", true, false, null, "Dai", null, false);
        public static readonly Currency XMR = new Currency(nameof(Currency.XMR), "XMR", true, false, null, "Monero", null, false);
        public static readonly Currency AAVE = new Currency(nameof(Currency.AAVE), "AAVE", true, false, null, "Aave", null, false);
        public static readonly Currency DASH = new Currency(nameof(Currency.DASH), "DASH", true, false, null, "Dash", null, false);
        public static readonly Currency XLM = new Currency(nameof(Currency.XLM), "XLM", true, true, null, "Stellar", null, false);
        public static readonly Currency EOS = new Currency(nameof(Currency.EOS), "EOS", true, true, null, "EOS", null, false);
        public static readonly Currency TRX = new Currency(nameof(Currency.TRX), "TRX", true, true, null, "TRON", null, false);
        public static readonly Currency BSV = new Currency(nameof(Currency.BSV), "BSV", true, false, null, "Bitcoin SV", null, false);
        public static readonly Currency FIL = new Currency(nameof(Currency.FIL), "FIL", true, false, null, "Filecoin", null, false);
        public static readonly Currency AVAX = new Currency(nameof(Currency.AVAX), "AVAX", true, false, null, "Avalanche", null, false);
        /// <summary>
        /// Field and value are "BNC", yet its Title repeats BNB's. A lookup by Title therefore
        /// cannot tell the two apart, while Value or Protocol can.
        /// </summary>
        public static readonly Currency BNC = new Currency(nameof(Currency.BNC), "BNC", true, false, null, "Binance Coin", "BEP20 (Binance Smart Chain)", false);
        /// <summary>
        /// APE, CRO and CRV map to ETH and name "ERC20" like USDT and USDC, but leave
        /// usingTokenBalance false.
        /// </summary>
        public static readonly Currency APE = new Currency(nameof(Currency.APE), "APE", true, false, ETH, "ApeCoin", "ERC20", false);
        public static readonly Currency CRO = new Currency(nameof(Currency.CRO), "CRO", true, false, ETH, "Cronos", "ERC20", false);
        public static readonly Currency CRV = new Currency(nameof(Currency.CRV), "CRV", true, false, ETH, "Curve DAO Token", "ERC20", false);
        /// <summary>
        /// MappedTo is null while Protocol is set, as with GRT below. The two properties are filled
        /// independently.
        /// </summary>
        public static readonly Currency EGLD = new Currency(nameof(Currency.EGLD), "EGLD", true, false, null, "Elrond", "BEP20 (Binance Smart Chain)", false);
        public static readonly Currency GRT = new Currency(nameof(Currency.GRT), "GRT", true, false, null, "The Graph", "ERC20", false);
        /// <summary>
        /// From here to the end every entry passes true, false, null, null, null, false, so only
        /// IsCrypto differs from the fiat defaults. Title and Protocol are null for all of these.
        /// </summary>
        public static readonly Currency SSP = new Currency(nameof(Currency.SSP), "SSP", true, false, null, null, null, false);
        /// <summary>
        /// The value string keeps exactly the field's spelling, "x1INCH", so any match by value
        /// must use that exact text.
        /// </summary>
        public static readonly Currency x1INCH = new Currency(nameof(Currency.x1INCH), "x1INCH", true, false, null, null, null, false);
        public static readonly Currency ALGO = new Currency(nameof(Currency.ALGO), "ALGO", true, false, null, null, null, false);
        public static readonly Currency ANKR = new Currency(nameof(Currency.ANKR), "ANKR", true, false, null, null, null, false);
        public static readonly Currency ANT = new Currency(nameof(Currency.ANT), "ANT", true, false, null, null, null, false);
        public static readonly Currency ATOM = new Currency(nameof(Currency.ATOM), "ATOM", true, false, null, null, null, false);
        public static readonly Currency AXS = new Currency(nameof(Currency.AXS), "AXS", true, false, null, null, null, false);
        public static readonly Currency BADGER = new Currency(nameof(Currency.BADGER), "BADGER", true, false, null, null, null, false);
        public static readonly Currency BAL = new Currency(nameof(Currency.BAL), "BAL", true, false, null, null, null, false);
        public static readonly Currency BAND = new Currency(nameof(Currency.BAND), "BAND", true, false, null, null, null, false);
        public static readonly Currency BAT = new Currency(nameof(Currency.BAT), "BAT", true, false, null, null, null, false);
        public static readonly Currency BNT = new Currency(nameof(Currency.BNT), "BNT", true, false, null, null, null, false);
        public static readonly Currency CHZ = new Currency(nameof(Currency.CHZ), "CHZ", true, false, null, null, null, false);
        public static readonly Currency COMP = new Currency(nameof(Currency.COMP), "COMP", true, false, null, null, null, false);
        public static readonly Currency CQT = new Currency(nameof(Currency.CQT), "CQT", true, false, null, null, null, false);
        public static readonly Currency CTSI = new Currency(nameof(Currency.CTSI), "CTSI", true, false, null, null, null, false);
        public static readonly Currency DYDX = new Currency(nameof(Currency.DYDX), "DYDX", true, false, null, null, null, false);
        public static readonly Currency ENJ = new Currency(nameof(Currency.ENJ), "ENJ", true, false, null, null, null, false);
        public static readonly Currency EWT = new Currency(nameof(Currency.EWT), "EWT", true, false, null, null, null, false);
        /// <summary>
        /// ETH3 is its own instance with its own value and no MappedTo; nothing in this class links
        /// it to ETH.
        /// </summary>
        public static readonly Currency ETH3 = new Currency(nameof(Currency.ETH3), "ETH3", true, false, null, null, null, false);
        public static readonly Currency FLOW = new Currency(nameof(Currency.FLOW), "FLOW", true, false, null, null, null, false);
        public static readonly Currency GHST = new Currency(nameof(Currency.GHST), "GHST", true, false, null, null, null, false);
        public static readonly Currency GNO = new Currency(nameof(Currency.GNO), "GNO", true, false, null, null, null, false);
        public static readonly Currency ICX = new Currency(nameof(Currency.ICX), "ICX", true, false, null, null, null, false);
        public static readonly Currency INJ = new Currency(nameof(Currency.INJ), "INJ", true, false, null, null, null, false);
        public static readonly Currency KAR = new Currency(nameof(Currency.KAR), "KAR", true, false, null, null, null, false);
        public static readonly Currency KAVA = new Currency(nameof(Currency.KAVA), "KAVA", true, false, null, null, null, false);
        public static readonly Currency KEEP = new Currency(nameof(Currency.KEEP), "KEEP", true, false, null, null, null, false);
        public static readonly Currency KNC = new Currency(nameof(Currency.KNC), "KNC", true, false, null, null, null, false);
        public static readonly Currency KSM = new Currency(nameof(Currency.KSM), "KSM", true, false, null, null, null, false);
        public static readonly Currency LPT = new Currency(nameof(Currency.LPT), "LPT", true, false, null, null, null, false);
        public static readonly Currency LRC = new Currency(nameof(Currency.LRC), "LRC", true, false, null, null, null, false);
        public static readonly Currency LSK = new Currency(nameof(Currency.LSK), "LSK", true, false, null, null, null, false);
        public static readonly Currency MANA = new Currency(nameof(Currency.MANA), "MANA", true, false, null, null, null, false);
        public static readonly Currency MINA = new Currency(nameof(Currency.MINA), "MINA", true, false, null, null, null, false);
        public static readonly Currency MIR = new Currency(nameof(Currency.MIR), "MIR", true, false, null, null, null, false);
        public static readonly Currency MKR = new Currency(nameof(Currency.MKR), "MKR", true, false, null, null, null, false);
        public static readonly Currency MOVR = new Currency(nameof(Currency.MOVR), "MOVR", true, false, null, null, null, false);
        public static readonly Currency NANO = new Currency(nameof(Currency.NANO), "NANO", true, false, null, null, null, false);
        public static readonly Currency OCEAN = new Currency(nameof(Currency.OCEAN), "OCEAN", true, false, null, null, null, false);
        public static readonly Currency OGN = new Currency(nameof(Currency.OGN), "OGN", true, false, null, null, null, false);
        public static readonly Currency OMG = new Currency(nameof(Currency.OMG), "OMG", true, false, null, null, null, false);
        public static readonly Currency OXT = new Currency(nameof(Currency.OXT), "OXT", true, false, null, null, null, false);
        public static readonly Currency OXY = new Currency(nameof(Currency.OXY), "OXY", true, false, null, null, null, false);
        public static readonly Currency PAXG = new Currency(nameof(Currency.PAXG), "PAXG", true, false, null, null, null, false);
        public static readonly Currency PERP = new Currency(nameof(Currency.PERP), "PERP", true, false, null, null, null, false);
        public static readonly Currency PHA = new Currency(nameof(Currency.PHA), "PHA", true, false, null, null, null, false);
        public static readonly Currency QTUM = new Currency(nameof(Currency.QTUM), "QTUM", true, false, null, null, null, false);
        public static readonly Currency RARI = new Currency(nameof(Currency.RARI), "RARI", true, false, null, null, null, false);
        public static readonly Currency RAY = new Currency(nameof(Currency.RAY), "RAY", true, false, null, null, null, false);
        public static readonly Currency REN = new Currency(nameof(Currency.REN), "REN", true, false, null, null, null, false);
        public static readonly Currency SAND = new Currency(nameof(Currency.SAND), "SAND", true, false, null, null, null, false);
        public static readonly Currency SC = new Currency(nameof(Currency.SC), "SC", true, false, null, null, null, false);
        public static readonly Currency SDN = new Currency(nameof(Currency.SDN), "SDN", true, false, null, null, null, false);
        public static readonly Currency SNX = new Currency(nameof(Currency.SNX), "SNX", true, false, null, null, null, false);
        public static readonly Currency SRM = new Currency(nameof(Currency.SRM), "SRM", true, false, null, null, null, false);
        public static readonly Currency STORJ = new Currency(nameof(Currency.STORJ), "STORJ", true, false, null, null, null, false);
        public static readonly Currency SUSHI = new Currency(nameof(Currency.SUSHI), "SUSHI", true, false, null, null, null, false);
        public static readonly Currency TBTC = new Currency(nameof(Currency.TBTC), "TBTC", true, false, null, null, null, false);
        public static readonly Currency WAVES = new Currency(nameof(Currency.WAVES), "WAVES", true, false, null, null, null, false);
        public static readonly Currency DAO = new Currency(nameof(Currency.DAO), "DAO", true, false, null, null, null, false);
        public static readonly Currency MLN = new Currency(nameof(Currency.MLN), "MLN", true, false, null, null, null, false);
        public static readonly Currency REP = new Currency(nameof(Currency.REP), "REP", true, false, null, null, null, false);
        /// <summary>
        /// REP and REPV2 are two distinct instances with different values, and no property here
        /// relates one to the other.
        /// </summary>
        public static readonly Currency REPV2 = new Currency(nameof(Currency.REPV2), "REPV2", true, false, null, null, null, false);
        public static readonly Currency XTZ = new Currency(nameof(Currency.XTZ), "XTZ", true, false, null, null, null, false);
        public static readonly Currency ZEC = new Currency(nameof(Currency.ZEC), "ZEC", true, false, null, null, null, false);
        public static readonly Currency YFI = new Currency(nameof(Currency.YFI), "YFI", true, false, null, null, null, false);
        public static readonly Currency ZRX = new Currency(nameof(Currency.ZRX), "ZRX", true, false, null, null, null, false);
        public static readonly Currency KFEE = new Currency(nameof(Currency.KFEE), "KFEE", true, false, null, null, null, false);
        public static readonly Currency FTM = new Currency(nameof(Currency.FTM), "FTM", true, false, null, null, null, false);
        public static readonly Currency GALA = new Currency(nameof(Currency.GALA), "GALA", true, false, null, null, null, false);
        /// <summary>
        /// Last field, so it is initialized last. A new entry added below it may name any earlier
        /// field as mappedTo, while an entry placed above its target would capture null.
        /// </summary>
        public static readonly Currency MIOTA = new Currency(nameof(Currency.MIOTA), "MIOTA", true, false, null, null, null, false);
    }
}
