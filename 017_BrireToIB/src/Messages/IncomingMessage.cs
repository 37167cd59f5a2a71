/*
 * Parses messages that arrive from the server. A caller reads a numeric id from the stream, passes
 * it to CreateInstance to get an empty object of the matching subclass, then calls ReadData, which
 * reads the message version and hands a reader to the subclass's OnReadData. Each subclass reads
 * its fields in the exact order they appear on the wire and uses Version to decide which optional
 * fields are present. Fields that an older version omits keep their defaults, such as 0 for ReqId
 * or null for strings. A new object is created for each message, so parsed values are never shared
 * between messages.
 */
using System;
using System.IO;
using System.Reflection;

namespace BrireTo.IB.Messages
{
    internal abstract class IncomingMessage : Message
    {
        /// <summary>
        /// Fixes the direction to In and passes the subclass's wire id to Message.
        /// </summary>
        protected IncomingMessage(int id)
            : base(MessageDirection.In, id)
        {
        }

        #region Methods

		/// <summary>
		/// Version is read before anything else because every subclass branches on it. Creating a
		/// fresh SocketStreamReader costs nothing here: it reads the stream one byte at a time and
		/// keeps no buffer, so no bytes are lost between readers.
		/// </summary>
		public void ReadData(Stream stream, int serverVersion)
		{
			SocketStreamReader reader = new SocketStreamReader(stream);

			this.Version = reader.ReadInt32();

			OnReadData(reader, serverVersion);
		}

		/// <summary>
		/// An implementation must consume exactly the fields the server sent for this version;
		/// reading one field too few or too many shifts every later field and every later message
		/// out of alignment.
		/// </summary>
		protected abstract void OnReadData(SocketStreamReader reader, int serverVersion);

		#endregion

		#region Factory

		/// <summary>
		/// Maps a wire id to a new, unfilled message object. Ids that are not listed, including the
		/// gaps from 22 to 44 and 48, return null, and the caller must check for that; Socket turns
		/// it into an exception that ends the connection.
		/// </summary>
		public static IncomingMessage CreateInstance(int id)
		{
			switch (id)
			{
				case 1: return new MsgTickPrice();
				case 2: return new MsgTickSize();
				case 3: return new MsgOrderStatus();
				case 4: return new MsgError();
				case 5: return new MsgOpenOrder();
				case 6: return new MsgAccountValue();
				case 7: return new MsgPortfolioValue();
				case 8: return new MsgAccountUpdateTime();
				case 9: return new MsgNextValidId();
				case 10: return new MsgContractData();
				case 11: return new MsgExecutionData();
				case 12: return new MsgMarketDepth();
				case 13: return new MsgMarketDepthL2();
				case 14: return new MsgNewsBulletins();
				case 15: return new MsgManagedAccounts();
				case 16: return new MsgReceiveFA();
				case 17: return new MsgHistoricalData();
				case 18: return new MsgBondContractData();
				case 19: return new MsgScannerParameters();
				case 20: return new MsgScannerData();
				case 21: return new MsgTickOptionComputation();
				case 45: return new MsgTickGeneric();
				case 46: return new MsgTickString();
				case 47: return new MsgTickEFP();
				case 49: return new MsgCurrentTime();
				case 50: return new MsgRealTimeBars();
				case 51: return new MsgFundamentalData();
				case 52: return new MsgContractDataEnd();
				case 53: return new MsgOpenOrderEnd();
				case 54: return new MsgAccountDownloadEnd();
				case 55: return new MsgExecutionDataEnd();
				case 56: return new MsgDeltaNeutralValidation();
				case 57: return new MsgTickSnapshotEnd();
				case 58: return new MsgMarketDataType();
				case 59: return new MsgCommissionReport();
				default: return null;
			}
		}

        #endregion
    }

    [Obfuscation(Exclude = true)]
    internal class MsgAccountDownloadEnd : IncomingMessage
    {
        public MsgAccountDownloadEnd()
            : base(54)
        {
        }

        #region Message Fields

        public string AccountName { get; private set; }

        /// <summary>
        /// The message body is a single string field with the account name.
        /// </summary>
        protected override void OnReadData(SocketStreamReader reader, int serverVersion)
        {
            this.AccountName = reader.ReadString();
        }

        #endregion
    }

    [Obfuscation(Exclude = true)]
    internal class MsgAccountUpdateTime : IncomingMessage
    {
        public MsgAccountUpdateTime()
            : base(8)
        {
        }

        #region Message Fields

        public string TimeStamp { get; private set; }

        /// <summary>
        /// The timestamp is kept as the raw string; it is not parsed into a date here.
        /// </summary>
        protected override void OnReadData(SocketStreamReader reader, int serverVersion)
        {
            this.TimeStamp = reader.ReadString();
        }

        #endregion
    }

    [Obfuscation(Exclude = true)]
    internal class MsgAccountValue : IncomingMessage
    {
        public MsgAccountValue()
            : base(6)
        {
        }

        #region Message Fields

        public string Key { get; private set; }
        public string Value { get; private set; }
        public string Currency { get; private set; }
        public string AccountName { get; private set; }

        /// <summary>
        /// Key, Value and Currency are kept as strings exactly as sent, with no numeric conversion.
        /// </summary>
        protected override void OnReadData(SocketStreamReader reader, int serverVersion)
        {
            this.Key = reader.ReadString();
            this.Value = reader.ReadString();
            this.Currency = reader.ReadString();
            // The account name is sent only from version 2; with an older version AccountName
            // stays null.
            if (Version >= 2)
                this.AccountName = reader.ReadString();
        }

        #endregion
    }

    [Obfuscation(Exclude = true)]
    internal class MsgBondContractData : IncomingMessage
    {
        public MsgBondContractData()
            : base(18)
        {
            // Created up front so OnReadData can assign into it directly without testing for null.
            this.ContractDetails = new ContractDetails();
        }

        #region Message Fields

        public int ReqId { get; private set; }
        public ContractDetails ContractDetails { get; private set; }

        protected override void OnReadData(SocketStreamReader reader, int serverVersion)
        {
            // Below version 3 the message carries no request id, and ReqId stays 0.
            if (this.Version >= 3)
                this.ReqId = reader.ReadInt32();

            // Fields are read strictly in wire order, mixing Summary and detail properties; this
            // order is the protocol, and regrouping the assignments would put values into the
            // wrong properties.
            this.ContractDetails.Summary.Symbol = reader.ReadString();
            this.ContractDetails.Summary.SecType = reader.ReadString();
            this.ContractDetails.Cusip = reader.ReadString();
            this.ContractDetails.Coupon = reader.ReadDouble();
            this.ContractDetails.Maturity = reader.ReadString();
            this.ContractDetails.IssueDate = reader.ReadString();
            this.ContractDetails.Ratings = reader.ReadString();
            this.ContractDetails.BondType = reader.ReadString();
            this.ContractDetails.CouponType = reader.ReadString();
            // Booleans arrive as integer text: any nonzero value is true, and an empty field reads
            // as 0, so it is false.
            this.ContractDetails.Convertible = reader.ReadBoolean();
            this.ContractDetails.Callable = reader.ReadBoolean();
            this.ContractDetails.Putable = reader.ReadBoolean();
            this.ContractDetails.DescAppend = reader.ReadString();
            this.ContractDetails.Summary.Exchange = reader.ReadString();
            this.ContractDetails.Summary.Currency = reader.ReadString();
            this.ContractDetails.MarketName = reader.ReadString();
            this.ContractDetails.TradingClass = reader.ReadString();
            this.ContractDetails.Summary.ConId = reader.ReadInt32();
            this.ContractDetails.MinTick = reader.ReadDouble();
            this.ContractDetails.OrderTypes = reader.ReadString();
            this.ContractDetails.ValidExchanges = reader.ReadString();
            if (this.Version >= 2)
            {
                this.ContractDetails.NextOptionDate = reader.ReadString();
                this.ContractDetails.NextOptionType = reader.ReadString();
                this.ContractDetails.NextOptionPartial = reader.ReadBoolean();
                this.ContractDetails.Notes = reader.ReadString();
            }
            if (this.Version >= 4)
            {
                this.ContractDetails.LongName = reader.ReadString();
            }
            // The version 6 block is read before the version 5 block because that is their order
            // on the wire; sorting these checks by version number would mis-assign the fields.
            if (this.Version >= 6)
            {
                this.ContractDetails.EvRule = reader.ReadString();
                this.ContractDetails.EvMultiplier = reader.ReadDouble();
            }
            if (this.Version >= 5)
            {
                // The list arrives as a count followed by that many tag and value string pairs. An
                // empty count field reads as 0, so no entries are added.
                int secIdListCount = reader.ReadInt32();
                for (int i = 0; i < secIdListCount; i++)
                {
                    TagValue item = new TagValue();
                    item.Tag = reader.ReadString();
                    item.Value = reader.ReadString();
                    this.ContractDetails.SecIds.Add(item);
                }
            }
        }

        #endregion
    }

    [Obfuscation(Exclude = true)]
    internal class MsgCommissionReport : IncomingMessage
    {
        public MsgCommissionReport()
            : base(59)
        {
            // Allocated here so OnReadData can fill its properties in place.
            this.Report = new CommissionReport();
        }

        #region Message Fields

        [MessageField(IsGroup = true)]
        public CommissionReport Report { get; private set; }

        /// <summary>
        /// Six fields in fixed order with no version checks, so every version of this message is
        /// parsed the same way.
        /// </summary>
        protected override void OnReadData(SocketStreamReader reader, int serverVersion)
        {
            this.Report.ExecId = reader.ReadString();
            this.Report.Commission = reader.ReadDouble();
            this.Report.Currency = reader.ReadString();
            this.Report.RealizedPNL = reader.ReadDouble();
            this.Report.Yield = reader.ReadDouble();
            // Read as an integer, so the date is held as a number rather than a DateTime.
            this.Report.YieldRedemptionDate = reader.ReadInt32();
        }

        #endregion
    }

    [Obfuscation(Exclude = true)]
    internal class MsgContractData : IncomingMessage
    {
        public MsgContractData()
            : base(10)
        {
            // Created up front so OnReadData can fill it without a null check.
            this.ContractDetails = new ContractDetails();
        }

        #region Message Fields

        public int ReqId { get; private set; }

        [MessageField(IsGroup = true)]
        public ContractDetails ContractDetails { get; private set; }

        #endregion

        #region Lifecycle

        protected override void OnReadData(SocketStreamReader reader, int serverVersion)
        {
            // Below version 3 no request id is sent, and ReqId stays 0.
            if (this.Version >= 3)
                this.ReqId = reader.ReadInt32();

            // Unlike the bond message, this layout includes expiry, strike, right, local symbol
            // and multiplier. The reads follow the wire order exactly.
            this.ContractDetails.Summary.Symbol = reader.ReadString();
            this.ContractDetails.Summary.SecType = reader.ReadString();
            this.ContractDetails.Summary.Expiry = reader.ReadString();
            this.ContractDetails.Summary.Strike = reader.ReadDouble();
            this.ContractDetails.Summary.Right = reader.ReadString();
            this.ContractDetails.Summary.Exchange = reader.ReadString();
            this.ContractDetails.Summary.Currency = reader.ReadString();
            this.ContractDetails.Summary.LocalSymbol = reader.ReadString();
            this.ContractDetails.MarketName = reader.ReadString();
            this.ContractDetails.TradingClass = reader.ReadString();
            this.ContractDetails.Summary.ConId = reader.ReadInt32();
            this.ContractDetails.MinTick = reader.ReadDouble();
            this.ContractDetails.Summary.Multiplier = reader.ReadString();
            this.ContractDetails.OrderTypes = reader.ReadString();
            this.ContractDetails.ValidExchanges = reader.ReadString();

            // PriceMagnifier is present only from version 2; for older messages it keeps whatever
            // default ContractDetails gives it.
            if (this.Version >= 2)
            {
                this.ContractDetails.PriceMagnifier = reader.ReadInt32();
            }

            if (this.Version >= 4)
            {
                this.ContractDetails.UnderConId = reader.ReadInt32();
            }
            if (this.Version >= 5)
            {
                this.ContractDetails.LongName = reader.ReadString();
                this.ContractDetails.Summary.PrimaryExch = reader.ReadString();
            }
            if (this.Version >= 6)
            {
                this.ContractDetails.ContractMonth = reader.ReadString();
                this.ContractDetails.Industry = reader.ReadString();
                this.ContractDetails.Category = reader.ReadString();
                this.ContractDetails.Subcategory = reader.ReadString();
                this.ContractDetails.TimeZoneId = reader.ReadString();
                this.ContractDetails.TradingHours = reader.ReadString();
                this.ContractDetails.LiquidHours = reader.ReadString();
            }
            // The version 8 fields come before the version 7 security id list on the wire, so
            // these two checks must stay in this order.
            if (this.Version >= 8)
            {
                this.ContractDetails.EvRule = reader.ReadString();
                this.ContractDetails.EvMultiplier = reader.ReadDouble();
            }
            if (this.Version >= 7)
            {
                // A count followed by that many tag and value pairs; an empty count reads as 0 and
                // adds nothing.
                int secIdListCount = reader.ReadInt32();
                for (int i = 0; i < secIdListCount; i++)
                {
                    TagValue item = new TagValue();
                    item.Tag = reader.ReadString();
                    item.Value = reader.ReadString();
                    this.ContractDetails.SecIds.Add(item);
                }
            }
        }

        #endregion
    }

    [Obfuscation(Exclude = true)]
    internal class MsgContractDataEnd : IncomingMessage
    {
        public MsgContractDataEnd()
            : base(52)
        {
        }

        #region Message Fields

        public int ReqId { get; private set; }

        /// <summary>
        /// The request id is read with no version check, whereas the contract data message reads it
        /// only from version 3.
        /// </summary>
        protected override void OnReadData(SocketStreamReader reader, int serverVersion)
        {
            this.ReqId = reader.ReadInt32();
        }

        #endregion
    }
}
