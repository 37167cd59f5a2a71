/*
 * Maps the BLPAPI messages this provider reads and sends to plain C# objects. NamesEx holds
 * prebuilt Name keys for message, element and field names, grouped by the message they belong to.
 * Extensions reads those fields from Message and Element instances. Its scalar getters return null
 * when a field is absent, and the response getters combine them into the data classes declared at
 * the end. NameTypeConverter and ToBoolValueDictionary support building and deserializing
 * BoolValueDictionary instances.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Bloomberglp.Blpapi;

namespace BrireTo.BBG.API
{
    /// <summary>
    /// Each Name is created once, at type initialization, and then reused, so reading a field never
    /// rebuilds the name from its string. In each nested class, NAME holds the message or element
    /// name itself and the other members name its fields.
    /// </summary>
    static class NamesEx
    {
        public static readonly Name ServiceName = Name.GetName("serviceName");

        /// <summary>
        /// The sub-element and its two fields, as read by GetReason.
        /// </summary>
        public static class Reason
        {
            public static readonly Name NAME = Name.GetName("reason");
            public static readonly Name ErrorCode = Name.GetName("errorCode");
            public static readonly Name Description = Name.GetName("description");
        }

        /// <summary>
        /// The sub-element and its two fields, as read by GetResponseError.
        /// </summary>
        public static class ResponseError
        {
            public static readonly Name NAME = Name.GetName("responseError");
            public static readonly Name Code = Name.GetName("code");
            public static readonly Name Message = Name.GetName("message");
        }

        /// <summary>
        /// Field names of MarketDataEvents updates: event type and subtype, last trade price and
        /// size, and bid and ask price, size and update stamp.
        /// </summary>
        public static class MarketDataEvents
        {
            public static readonly Name NAME = Name.GetName("MarketDataEvents");
            public static readonly Name MktDataEventType = Name.GetName("MKTDATA_EVENT_TYPE");
            public static readonly Name MktDataEventSubType = Name.GetName("MKTDATA_EVENT_SUBTYPE");
            public static readonly Name LastTrade = Name.GetName("LAST_TRADE");
            public static readonly Name SizeLastTrade = Name.GetName("SIZE_LAST_TRADE");
            public static readonly Name Bid = Name.GetName("BID");
            public static readonly Name BidSize = Name.GetName("BID_SIZE");
            public static readonly Name BidUpdateStampRt = Name.GetName("BID_UPDATE_STAMP_RT");
            public static readonly Name Ask = Name.GetName("ASK");
            public static readonly Name AskSize = Name.GetName("ASK_SIZE");
            public static readonly Name AskUpdateStampRt = Name.GetName("ASK_UPDATE_STAMP_RT");
        }

        /// <summary>
        /// Fields read by GetErrorInfo. Unlike Reason and ResponseError, they sit directly on the
        /// message rather than inside a sub-element.
        /// </summary>
        public static class ErrorInfo
        {
            public static readonly Name NAME = Name.GetName("ErrorInfo");
            public static readonly Name ErrorCode = Name.GetName("ERROR_CODE");
            public static readonly Name ErrorMessage = Name.GetName("ERROR_MESSAGE");
        }

        /// <summary>
        /// One name for each OrderRouteFields property, read by GetOrderRouteFields.
        /// EMSX_ORD_REF_ID here is a different string from the EMSX_ORDER_REF_ID name used on the
        /// create request.
        /// </summary>
        public static class OrderRouteFields
        {
            public static readonly Name NAME = Name.GetName("OrderRouteFields");
            public static readonly Name MsgSubType = Name.GetName("MSG_SUB_TYPE");
            public static readonly Name EventStatus = Name.GetName("EVENT_STATUS");
            public static readonly Name Sequence = Name.GetName("EMSX_SEQUENCE");
            public static readonly Name FillID = Name.GetName("EMSX_FILL_ID");
            public static readonly Name Side = Name.GetName("EMSX_SIDE");
            public static readonly Name Amount = Name.GetName("EMSX_AMOUNT");
            public static readonly Name Filled = Name.GetName("EMSX_FILLED");
            public static readonly Name Working = Name.GetName("EMSX_WORKING");
            public static readonly Name Ticker = Name.GetName("EMSX_TICKER");
            public static readonly Name Status = Name.GetName("EMSX_STATUS");
            public static readonly Name LimitPrice = Name.GetName("EMSX_LIMIT_PRICE");
            public static readonly Name StopPrice = Name.GetName("EMSX_STOP_PRICE");
            public static readonly Name OrdRefID = Name.GetName("EMSX_ORD_REF_ID");
            public static readonly Name OrderType = Name.GetName("EMSX_ORDER_TYPE");
            public static readonly Name LastPrice = Name.GetName("EMSX_LAST_PRICE");
            public static readonly Name LastShares = Name.GetName("EMSX_LAST_SHARES");
        }

        /// <summary>
        /// AssetClass names the request field, and Brokers names the array that GetBrokers flattens
        /// into strings.
        /// </summary>
        public static class GetBrokersWithAssetClass
        {
            public static readonly Name NAME = Name.GetName("GetBrokersWithAssetClass");
            public static readonly Name AssetClass = Name.GetName("EMSX_ASSET_CLASS");
            public static readonly Name Brokers = Name.GetName("EMSX_BROKERS");
        }

        /// <summary>
        /// The _Buy, _Sell, _Market, _Limit and _Day entries are values for the field named just
        /// before them, not field names.
        /// </summary>
        public static class CreateOrderAndRouteExRequest
        {
            public static readonly Name NAME = Name.GetName("CreateOrderAndRouteEx");
            public static readonly Name OrderRefID = Name.GetName("EMSX_ORDER_REF_ID");
            public static readonly Name Ticker = Name.GetName("EMSX_TICKER");
            public static readonly Name Side = Name.GetName("EMSX_SIDE");
            public static readonly Name Side_Buy = Name.GetName("BUY");
            public static readonly Name Side_Sell = Name.GetName("SELL");
            public static readonly Name OrderType = Name.GetName("EMSX_ORDER_TYPE");
            public static readonly Name OrderType_Market = Name.GetName("MKT");
            public static readonly Name OrderType_Limit = Name.GetName("LMT");
            public static readonly Name LimitPrice = Name.GetName("EMSX_LIMIT_PRICE");
            public static readonly Name Amount = Name.GetName("EMSX_AMOUNT");
            public static readonly Name Tif = Name.GetName("EMSX_TIF");
            public static readonly Name Tif_Day = Name.GetName("DAY");
            public static readonly Name Broker = Name.GetName("EMSX_BROKER");
            public static readonly Name HandInstruction = Name.GetName("EMSX_HAND_INSTRUCTION");

            /// <summary>
            /// The nested strategy-parameter element. StrategyName_None is a value for
            /// EMSX_STRATEGY_NAME, not a field.
            /// </summary>
            public static class StrategyParams
            {
                public static readonly Name NAME = Name.GetName("EMSX_STRATEGY_PARAMS");
                public static readonly Name StrategyName = Name.GetName("EMSX_STRATEGY_NAME");
                public static readonly Name StrategyName_None = Name.GetName("NONE");
            }
        }

        /// <summary>
        /// Uses the same NAME string as the request class. Keeping it separate groups the fields
        /// that GetCreateOrderAndRouteExResponse reads back.
        /// </summary>
        public static class CreateOrderAndRouteExResponse
        {
            public static readonly Name NAME = Name.GetName("CreateOrderAndRouteEx");
            public static readonly Name Sequence = Name.GetName("EMSX_SEQUENCE");
            public static readonly Name RouteID = Name.GetName("EMSX_ROUTE_ID");
            public static readonly Name Message = Name.GetName("MESSAGE");
        }

        public static class CancelRouteRequest
        {
            public static readonly Name NAME = Name.GetName("CancelRoute");
            /// <summary>
            /// ROUTES is a nested element that carries the sequence and route ID of the route named
            /// by the request.
            /// </summary>
            public static class Routes
            {
                public static readonly Name NAME = Name.GetName("ROUTES");
                public static readonly Name Sequence = Name.GetName("EMSX_SEQUENCE");
                public static readonly Name RouteID = Name.GetName("EMSX_ROUTE_ID");
            }
        }

        /// <summary>
        /// Uses the same NAME string as the request. Status and Message are read by
        /// GetCancelRouteResponse.
        /// </summary>
        public static class CancelRouteResponse
        {
            public static readonly Name NAME = Name.GetName("CancelRoute");
            public static readonly Name Status = Name.GetName("STATUS");
            public static readonly Name Message = Name.GetName("MESSAGE");
        }

        /// <summary>
        /// Security, StartDateTime and EndDateTime are shared by both request kinds. Bar and Tick
        /// each hold their own request name and the one extra field that request uses.
        /// </summary>
        public static class IntradayDataRequest
        {
            public static readonly Name Security = Name.GetName("security");
            public static readonly Name StartDateTime = Name.GetName("startDateTime");
            public static readonly Name EndDateTime = Name.GetName("endDateTime");

            public static class Bar
            {
                public static readonly Name NAME = Name.GetName("IntradayBarRequest");
                public static readonly Name Interval = Name.GetName("interval");
            }

            public static class Tick
            {
                public static readonly Name NAME = Name.GetName("IntradayTickRequest");
                public static readonly Name EventTypes = Name.GetName("eventTypes");

                /// <summary>
                /// Values for the eventTypes field, not field names.
                /// </summary>
                public static readonly Name EventTypes_Trade = Name.GetName("TRADE");
                public static readonly Name EventTypes_Bid = Name.GetName("BID");
                public static readonly Name EventTypes_Ask = Name.GetName("ASK");
            }
        }

        /// <summary>
        /// The path barData, then barTickData, leads to the array of bars. The leaf names are the
        /// fields of each bar, read by GetIntradayBarResponse.
        /// </summary>
        public static class IntradayBarResponse
        {
            public static readonly Name NAME = Name.GetName("IntradayBarResponse");

            public static class BarData
            {
                public static readonly Name NAME = Name.GetName("barData");

                public static class BarTickData
                {
                    public static readonly Name NAME = Name.GetName("barTickData");
                    public static readonly Name Time = Name.GetName("time");
                    public static readonly Name Open = Name.GetName("open");
                    public static readonly Name High = Name.GetName("high");
                    public static readonly Name Low = Name.GetName("low");
                    public static readonly Name Close = Name.GetName("close");
                    public static readonly Name Volume = Name.GetName("volume");
                }
            }
        }

        /// <summary>
        /// tickData is used at two levels. GetIntradayTickResponse reads tickData and then tickData
        /// inside it to reach the array of ticks, and the other names are fields of each tick.
        /// </summary>
        public static class IntradayTickResponse
        {
            public static readonly Name NAME = Name.GetName("IntradayTickResponse");

            public static class TickData
            {
                public static readonly Name NAME = Name.GetName("tickData");
                public static readonly Name Time = Name.GetName("time");
                public static readonly Name Type = Name.GetName("type");
                public static readonly Name Value = Name.GetName("value");
                public static readonly Name Size = Name.GetName("size");
            }
        }
    }

    /// <summary>
    /// The response getters build on the scalar getters' null-on-absent behavior. That lets them
    /// keep an omitted optional field as null, and apply .Value only to the fields they require.
    /// </summary>
    static class Extensions
    {
        #region Message Extensions

        /// <summary>
        /// The Message overloads read top-level fields. Each calls HasElement first and returns
        /// null when the field is absent; only when it is present does it call the typed SDK
        /// getter.
        /// </summary>
        public static string GetStringValue(this Message message, Name name) =>
            !message.HasElement(name) ? null : message.GetElementAsString(name);

        public static int? GetInt32Value(this Message message, Name name) =>
            !message.HasElement(name) ? (int?)null : message.GetElementAsInt32(name);

        public static long? GetInt64Value(this Message message, Name name) =>
            !message.HasElement(name) ? (long?)null : message.GetElementAsInt64(name);

        public static double? GetDoubleValue(this Message message, Name name) =>
            !message.HasElement(name) ? (double?)null : message.GetElementAsFloat64(name);

        /// <summary>
        /// Converts the SDK Datetime to System.DateTime through ToSystemDateTime, and returns null
        /// when the field is absent.
        /// </summary>
        public static DateTime? GetDateTimeValue(this Message message, Name name) =>
            !message.HasElement(name) ? (DateTime?)null : message.GetElementAsDatetime(name).ToSystemDateTime();

        #endregion

        #region Element Extensions

        /// <summary>
        /// The same null-on-absent pattern for fields nested inside an Element. It is used when
        /// walking sub-elements and array entries.
        /// </summary>
        public static string GetStringValue(this Element element, Name name) =>
            !element.HasElement(name) ? null : element.GetElementAsString(name);

        public static int? GetInt32Value(this Element element, Name name) =>
            !element.HasElement(name) ? (int?)null : element.GetElementAsInt32(name);

        public static long? GetInt64Value(this Element element, Name name) =>
            !element.HasElement(name) ? (long?)null : element.GetElementAsInt64(name);

        public static double? GetDoubleValue(this Element element, Name name) =>
            !element.HasElement(name) ? (double?)null : element.GetElementAsFloat64(name);

        public static DateTime? GetDateTimeValue(this Element element, Name name) =>
            !element.HasElement(name) ? (DateTime?)null : element.GetElementAsDatetime(name).ToSystemDateTime();

        #endregion

        #region Response Content Element Extensions

        /// <summary>
        /// Returns null only when the message has no reason element. Otherwise it returns an object
        /// whose ErrorCode or Description may each still be null, because both are read with the
        /// nullable getters.
        /// </summary>
        public static Reason GetReason(this Message message)
        {
            Element reasonElement = message.HasElement(NamesEx.Reason.NAME) ? message.GetElement(NamesEx.Reason.NAME) : null;

            return reasonElement == null ? null : new Reason
            {
                ErrorCode = reasonElement.GetInt32Value(NamesEx.Reason.ErrorCode),
                Description = reasonElement.GetStringValue(NamesEx.Reason.Description)
            };
        }

        /// <summary>
        /// Same shape as GetReason, for the responseError element: null when the element is absent,
        /// otherwise an object whose fields may each be null.
        /// </summary>
        public static ResponseError GetResponseError(this Message message)
        {
            Element responseErrorElement = message.HasElement(NamesEx.ResponseError.NAME) ? message.GetElement(NamesEx.ResponseError.NAME) : null;

            return responseErrorElement == null ? null : new ResponseError
            {
                Code = responseErrorElement.GetInt32Value(NamesEx.ResponseError.Code),
                Message = responseErrorElement.GetStringValue(NamesEx.ResponseError.Message)
            };
        }

        #endregion

        #region Response Fields Element Extensions

        /// <summary>
        /// Always returns an object, even when neither field is present. In that case the caller
        /// gets null Code and Message rather than a null ErrorInfo.
        /// </summary>
        public static ErrorInfo GetErrorInfo(this Message message) => new ErrorInfo
        {
            Code = message.GetInt32Value(NamesEx.ErrorInfo.ErrorCode),
            Message = message.GetStringValue(NamesEx.ErrorInfo.ErrorMessage)
        };

        /// <summary>
        /// Returns one string per value of EMSX_BROKERS, in array order, or an empty array when
        /// GetElement returns null.
        /// </summary>
        public static string[] GetBrokers(this Message message)
        {
            Element brokersElement = message.GetElement(NamesEx.GetBrokersWithAssetClass.Brokers);

            return brokersElement == null ? new string[0] : Enumerable.Range(0, brokersElement.NumValues).Select(p => brokersElement.GetValueAsString(p)).ToArray();
        }

        /// <summary>
        /// Reads sequence, route ID and message from the top level of the message. Each stays null
        /// if its field is absent.
        /// </summary>
        public static CreateOrderAndRouteExResponse GetCreateOrderAndRouteExResponse(this Message message) => new CreateOrderAndRouteExResponse
        {
            Sequence = message.GetInt32Value(NamesEx.CreateOrderAndRouteExResponse.Sequence),
            RouteID = message.GetInt32Value(NamesEx.CreateOrderAndRouteExResponse.RouteID),
            Message = message.GetStringValue(NamesEx.CreateOrderAndRouteExResponse.Message)
        };

        /// <summary>
        /// Status and Message each stay null when their field is absent.
        /// </summary>
        public static CancelRouteResponse GetCancelRouteResponse(this Message message) => new CancelRouteResponse
        {
            Status = message.GetInt32Value(NamesEx.CancelRouteResponse.Status),
            Message = message.GetStringValue(NamesEx.CancelRouteResponse.Message)
        };

        /// <summary>
        /// EventStatus is the one required field here: .Value throws InvalidOperationException if
        /// EVENT_STATUS is missing. Every other property maps to null when its field is absent.
        /// </summary>
        public static OrderRouteFields GetOrderRouteFields(this Message message) => new OrderRouteFields
        {
            MsgSubType = message.GetStringValue(NamesEx.OrderRouteFields.MsgSubType),
            EventStatus = message.GetInt32Value(NamesEx.OrderRouteFields.EventStatus).Value,
            Sequence = message.GetInt32Value(NamesEx.OrderRouteFields.Sequence),
            FillID = message.GetInt32Value(NamesEx.OrderRouteFields.FillID),
            Side = message.GetStringValue(NamesEx.OrderRouteFields.Side),
            Amount = message.GetInt32Value(NamesEx.OrderRouteFields.Amount),
            Filled = message.GetInt32Value(NamesEx.OrderRouteFields.Filled),
            Working = message.GetInt32Value(NamesEx.OrderRouteFields.Working),
            Ticker = message.GetStringValue(NamesEx.OrderRouteFields.Ticker),
            Status = message.GetStringValue(NamesEx.OrderRouteFields.Status),
            LimitPrice = message.GetDoubleValue(NamesEx.OrderRouteFields.LimitPrice),
            StopPrice = message.GetDoubleValue(NamesEx.OrderRouteFields.StopPrice),
            OrdRefID = message.GetStringValue(NamesEx.OrderRouteFields.OrdRefID),
            OrderType = message.GetStringValue(NamesEx.OrderRouteFields.OrderType),
            LastPrice = message.GetDoubleValue(NamesEx.OrderRouteFields.LastPrice),
            LastShares = message.GetInt32Value(NamesEx.OrderRouteFields.LastShares)
        };

        /// <summary>
        /// Walks barData to barTickData and turns each array entry into a BarTickData, keeping the
        /// order. Every bar field uses .Value, so a bar missing time, open, high, low, close or
        /// volume throws InvalidOperationException. A NumValues of 0 gives Enumerable.Range(0, 0),
        /// so Data is an empty array.
        /// </summary>
        public static IntradayBarResponse GetIntradayBarResponse(this Message message)
        {
            Element intradayBarDataElement = message.GetElement(NamesEx.IntradayBarResponse.BarData.NAME).GetElement(NamesEx.IntradayBarResponse.BarData.BarTickData.NAME);

            return new IntradayBarResponse
            {
                Data = Enumerable.Range(0, intradayBarDataElement.NumValues).Select(p =>
                {
                    Element intradayBarTickDataElement = intradayBarDataElement.GetValueAsElement(p);

                    return new BarTickData
                    {
                        Time = intradayBarTickDataElement.GetDateTimeValue(NamesEx.IntradayBarResponse.BarData.BarTickData.Time).Value,
                        Open = intradayBarTickDataElement.GetDoubleValue(NamesEx.IntradayBarResponse.BarData.BarTickData.Open).Value,
                        High = intradayBarTickDataElement.GetDoubleValue(NamesEx.IntradayBarResponse.BarData.BarTickData.High).Value,
                        Low = intradayBarTickDataElement.GetDoubleValue(NamesEx.IntradayBarResponse.BarData.BarTickData.Low).Value,
                        Close = intradayBarTickDataElement.GetDoubleValue(NamesEx.IntradayBarResponse.BarData.BarTickData.Close).Value,
                        Volume = intradayBarTickDataElement.GetInt64Value(NamesEx.IntradayBarResponse.BarData.BarTickData.Volume).Value,
                    };
                }).ToArray()
            };
        }

        /// <summary>
        /// Follows the bar pattern for ticks. Time, value and size are required through .Value,
        /// while type may be null. An empty tick array yields an empty Data.
        /// </summary>
        public static IntradayTickResponse GetIntradayTickResponse(this Message message)
        {
            Element intradayTickDataElement = message.GetElement(NamesEx.IntradayTickResponse.TickData.NAME).GetElement(NamesEx.IntradayTickResponse.TickData.NAME);

            return new IntradayTickResponse
            {
                Data = Enumerable.Range(0, intradayTickDataElement.NumValues).Select(p =>
                {
                    Element intradayTickTickDataElement = intradayTickDataElement.GetValueAsElement(p);

                    return new TickData
                    {
                        Time = intradayTickTickDataElement.GetDateTimeValue(NamesEx.IntradayTickResponse.TickData.Time).Value,
                        Type = intradayTickTickDataElement.GetStringValue(NamesEx.IntradayTickResponse.TickData.Type),
                        Value = intradayTickTickDataElement.GetDoubleValue(NamesEx.IntradayTickResponse.TickData.Value).Value,
                        Size = intradayTickTickDataElement.GetInt32Value(NamesEx.IntradayTickResponse.TickData.Size).Value,
                    };
                }).ToArray()
            };
        }

        #endregion

        #region Dictionary Extensions

        /// <summary>
        /// Fills the dictionary with Add, so a repeated key throws ArgumentException and a null key
        /// throws ArgumentNullException. Both selectors run once per element, in source order.
        /// </summary>
        public static BoolValueDictionary<TKey> ToBoolValueDictionary<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector, Func<TSource, bool> elementSelector)
        {
            var dictionary = new BoolValueDictionary<TKey>();

            foreach (var ele in source)
                dictionary.Add(keySelector(ele), elementSelector(ele));

            return dictionary;
        }

        #endregion
    }

    /// <summary>
    /// Converts a string to a Name through Name.GetName and hands any other source type to the base
    /// TypeConverter. It can be passed as keyTypeConverterType to BoolValueDictionary.FromJson, so
    /// that JSON property names become Name keys.
    /// </summary>
    class NameTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) => sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
            => !(value is string name) ? base.ConvertFrom(context, culture, value) : Name.GetName(name);
    }

    /// <summary>
    /// Both members are nullable because GetErrorInfo fills them even when the fields are absent.
    /// </summary>
    class ErrorInfo
    {
        public int? Code { get; set; }
        public string Message { get; set; }
    }

    /// <summary>
    /// All three members stay null when the response omits the matching field.
    /// </summary>
    class CreateOrderAndRouteExResponse
    {
        public int? Sequence { get; set; }
        public int? RouteID { get; set; }
        public string Message { get; set; }
    }

    /// <summary>
    /// EventStatus is non-nullable because GetOrderRouteFields requires it. All other members are
    /// nullable and null when the update omitted the field.
    /// </summary>
    class OrderRouteFields
    {
        public string MsgSubType { get; set; }
        public int EventStatus { get; set; }
        public int? Sequence { get; set; }
        public int? FillID { get; set; }
        public string Side { get; set; }
        public int? Amount { get; set; }
        public int? Filled { get; set; }
        public int? Working { get; set; }
        public string Ticker { get; set; }
        public string Status { get; set; }
        public double? LimitPrice { get; set; }
        public double? StopPrice { get; set; }
        public string OrdRefID { get; set; }
        public string OrderType { get; set; }
        public double? LastPrice { get; set; }
        public int? LastShares { get; set; }
    }

    /// <summary>
    /// Filled only when the message has a reason element, and either member may still be null.
    /// </summary>
    class Reason
    {
        public int? ErrorCode { get; set; }
        public string Description { get; set; }
    }

    /// <summary>
    /// Filled only when the message has a responseError element, and either member may still be
    /// null.
    /// </summary>
    class ResponseError
    {
        public int? Code { get; set; }
        public string Message { get; set; }
    }

    /// <summary>
    /// Status and Message are null when the response omits them.
    /// </summary>
    class CancelRouteResponse
    {
        public int? Status { get; set; }
        public string Message { get; set; }
    }

    /// <summary>
    /// Bars appear in the order the response lists them.
    /// </summary>
    class IntradayBarResponse
    {
        public BarTickData[] Data { get; set; }
    }

    /// <summary>
    /// No member is nullable, since GetIntradayBarResponse requires every field of each bar.
    /// </summary>
    class BarTickData
    {
        public DateTime Time { get; set; }
        public double Open { get; set; }
        public double High { get; set; }
        public double Low { get; set; }
        public double Close { get; set; }
        public long Volume { get; set; }
    }

    /// <summary>
    /// Ticks appear in the order the response lists them.
    /// </summary>
    class IntradayTickResponse
    {
        public TickData[] Data { get; set; }
    }

    /// <summary>
    /// Type is the only member that GetIntradayTickResponse allows to be null.
    /// </summary>
    class TickData
    {
        public DateTime Time { get; set; }
        public string Type { get; set; }
        public double Value { get; set; }
        public int Size { get; set; }
    }
}
