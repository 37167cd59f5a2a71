// Stands in for the base of QuickFIX/n's typed FIX 4.2 and 4.3 messages (FIX43 defined: 4.3) and for their
// message factory, which QuickFIX/n's DefaultMessageFactory finds in this QuickFix.FIX4x assembly.
using System.Collections.Generic;
using QuickFix.Fields;

#if FIX43
namespace QuickFix.FIX43
#else
namespace QuickFix.FIX42
#endif
{
    public abstract class TypedMessage : Message
    {
#if FIX43
        internal const string Version = "FIX.4.3";
#else
        internal const string Version = "FIX.4.2";
#endif

        protected TypedMessage(string msgType)
        {
            Header.SetField(new BeginString(Version));
            Header.SetField(new MsgType(msgType));
        }
    }

    /// <summary>
    /// Reads a typed field of a message or group into the field given.
    /// </summary>
    internal static class FieldReader
    {
        public static T Str<T>(this FieldMap map, T field) where T : StringField { map.GetField(field); return field; }
        public static T Chr<T>(this FieldMap map, T field) where T : CharField { map.GetField(field); return field; }
        public static T Dec<T>(this FieldMap map, T field) where T : DecimalField { map.GetField(field); return field; }
        public static T Int<T>(this FieldMap map, T field) where T : IntField { map.GetField(field); return field; }
        public static T Bool<T>(this FieldMap map, T field) where T : BooleanField { map.GetField(field); return field; }
        public static T Time<T>(this FieldMap map, T field) where T : DateTimeField { map.GetField(field); return field; }
    }

    /// <summary>
    /// Makes the typed message of a message type, or a plain message for a type without a class (the venue's
    /// own types among them); groups are left to QuickFIX/n, which reads them into plain groups.
    /// </summary>
    public class MessageFactory : IMessageFactory
    {
        public ICollection<string> GetSupportedBeginStrings() => new[] { TypedMessage.Version };

        public Message Create(string beginString, ApplVerID applVerId, string msgType) => Create(beginString, msgType);

        public Message Create(string beginString, string msgType)
        {
            switch (msgType)
            {
                case "A": return new Logon();
                case "h": return new TradingSessionStatus();
                case "V": return new MarketDataRequest();
                case "Y": return new MarketDataRequestReject();
                case "W": return new MarketDataSnapshotFullRefresh();
                case "X": return new MarketDataIncrementalRefresh();
                case "D": return new NewOrderSingle();
                case "F": return new OrderCancelRequest();
                case "G": return new OrderCancelReplaceRequest();
                case "8": return new ExecutionReport();
                case "9": return new OrderCancelReject();
            }
            var message = new Message();
            message.Header.SetField(new MsgType(msgType));
            return message;
        }

        public Group Create(string beginString, string msgType, int groupCounterTag) => null;
    }
}
