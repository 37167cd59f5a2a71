/*
 * Locale strings that name a session language as a language and a country joined by an underscore,
 * such as en_US or ja_JP.
 */
using static BrireTo.DW.REST.API.Enums.SessionLoginState;

namespace BrireTo.DW.REST.API.Enums
{
    internal static class SessionLanguageId
    {
        public const string EnUs = "en_US";
        public const string ZhCn = "zh_CN";
        public const string EsEs = "es_ES";
        public const string PtBr = "pt_BR";
        public const string JaJp = "ja_JP";
    }
}
