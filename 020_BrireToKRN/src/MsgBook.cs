/*
 * Reads book updates laid out as [channelID, data, channelName, pair], where data is an object
 * holding price-level arrays under the keys as, bs, a and b.
 */
using System.Linq;
using Newtonsoft.Json.Linq;

namespace BrireTo.KRN
{
    class MsgBook : MsgPublic // [ channelID, data, channelName, pair ]
    {
        public BookEntry[] GetAS()
        {
            return GetBookEntries("as");
        }

        public BookEntry[] GetBS()
        {
            return GetBookEntries("bs");
        }

        public BookEntry[] GetA()
        {
            return GetBookEntries("a");
        }

        public BookEntry[] GetB()
        {
            return GetBookEntries("b");
        }

        BookEntry[] GetBookEntries(string entryType)
        {
            // Each level is read as price, volume, timestamp by position; a missing key gives a
            // null JArray, so the result is null rather than an empty array.
            JArray arr = container.Value<JObject>(1).Value<JArray>(entryType);
            return arr?.Select(p => new BookEntry
            {
                Price = p.Value<decimal>(0),
                Volume = p.Value<decimal>(1),
                Timestamp = p.Value<decimal>(2),
            }).ToArray();
        }
    }
}
