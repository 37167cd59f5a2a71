/*
 * Parses an open order message into three objects created by the constructor: the Contract, the
 * Order and the OrderState. OnReadData walks the stream in one fixed sequence, gating each field
 * on the message Version and, in a few places, on the server version or on values already read.
 * Because every read consumes the next field, a gate that is off by one or a read out of place
 * shifts every later field. Some fields are read and discarded only to keep that position.
 */
using System.Reflection;

namespace BrireTo.IB.Messages
{
	[Obfuscation(Exclude = true)]
	class MsgOpenOrder
		: IncomingMessage
	{
		public MsgOpenOrder()
			: base((int)IB.IncomingMessageType.OpenOrder)
		{
			this.Contract = new Contract();
			this.Order = new Order();
			this.OrderState = new OrderState();
		}


		[MessageField(IsGroup = true)]
		public Contract Contract
		{
			get;
			private set;
		}

		[MessageField(IsGroup = true)]
		public Order Order
		{
			get;
			private set;
		}

		[MessageField(IsGroup = true)]
		public OrderState OrderState
		{
			get;
			private set;
		}


		protected override void OnReadData(SocketStreamReader reader, int serverVersion)
		{
			this.Order.OrderId = reader.ReadInt32();

			// ConId precedes Symbol only from version 17.
			if (this.Version >= 17)
			{
				this.Contract.ConId = reader.ReadInt32();
			}

			this.Contract.Symbol = reader.ReadString();
			this.Contract.SecType = reader.ReadString();
			this.Contract.Expiry = reader.ReadString();
			this.Contract.Strike = reader.ReadDouble();
			this.Contract.Right = reader.ReadString();
			this.Contract.Exchange = reader.ReadString();
			this.Contract.Currency = reader.ReadString();
			// LocalSymbol exists from version 2; in version 1, Currency is followed directly by
			// the order action.
			if (this.Version >= 2)
			{
				this.Contract.LocalSymbol = reader.ReadString();
			}

			this.Order.Action = reader.ReadString();
			this.Order.TotalQuantity = reader.ReadInt32();
			this.Order.OrderType = reader.ReadString();
			// From version 29 the limit price, and from version 30 the aux price, are read with
			// ReadDoubleMax; below those versions plain ReadDouble is used.
			this.Order.LmtPrice = (this.Version < 29) ? reader.ReadDouble() : reader.ReadDoubleMax();
			this.Order.AuxPrice = (this.Version < 30) ? reader.ReadDouble() : reader.ReadDoubleMax();
			this.Order.Tif = reader.ReadString();
			this.Order.OcaGroup = reader.ReadString();
			this.Order.Account = reader.ReadString();
			this.Order.OpenClose = reader.ReadString();
			this.Order.Origin = reader.ReadInt32();
			this.Order.OrderRef = reader.ReadString();
			if (this.Version >= 3)
			{
				this.Order.ClientId = reader.ReadInt32();
			}
			if (this.Version >= 4)
			{
				this.Order.PermId = reader.ReadInt32();

				// Below version 18 this boolean is read and discarded so the stream stays aligned;
				// from 18 it fills OutsideRth.
				if (this.Version < 18)
				{
					reader.ReadBoolean();
				}
				else
				{
					this.Order.OutsideRth = reader.ReadBoolean();
				}

				// Hidden is sent as an integer and is true only when it equals 1.
				this.Order.Hidden = reader.ReadInt32() == 1;
				this.Order.DiscretionaryAmt = reader.ReadDouble();
			}
			if (this.Version >= 5)
			{
				this.Order.GoodAfterTime = reader.ReadString();
			}
			if (this.Version >= 6)
			{
				// skip deprecated sharesAllocation field
				reader.ReadString();
			}
			if (this.Version >= 7)
			{
				this.Order.FaGroup = reader.ReadString();
				this.Order.FaMethod = reader.ReadString();
				this.Order.FaPercentage = reader.ReadString();
				this.Order.FaProfile = reader.ReadString();
			}
			if (this.Version >= 8)
			{
				this.Order.GoodTillDate = reader.ReadString();
			}
			if (this.Version >= 9)
			{
				this.Order.Rule80A = reader.ReadString();
				this.Order.PercentOffset = reader.ReadDoubleMax();
				this.Order.SettlingFirm = reader.ReadString();
				this.Order.ShortSaleSlot = reader.ReadInt32();
				this.Order.DesignatedLocation = reader.ReadString();
				// When the server version is exactly 51 this integer is read and dropped;
				// otherwise it is ExemptCode, present only from version 23.
				if (serverVersion == 51)
				{
					reader.ReadInt32();
				}
				else
				{
					if (this.Version >= 23)
					{
						this.Order.ExemptCode = reader.ReadInt32();
					}
				}
				this.Order.AuctionStrategy = reader.ReadInt32();
				this.Order.StartingPrice = reader.ReadDoubleMax();
				this.Order.StockRefPrice = reader.ReadDoubleMax();
				this.Order.Delta = reader.ReadDoubleMax();
				this.Order.StockRangeLower = reader.ReadDoubleMax();
				this.Order.StockRangeUpper = reader.ReadDoubleMax();
				this.Order.DisplaySize = reader.ReadInt32();

				// Another discarded boolean keeps alignment for versions 9 to 17.
				if (this.Version < 18)
				{
					reader.ReadBoolean();
				}

				this.Order.BlockOrder = reader.ReadBoolean();
				this.Order.SweepToFill = reader.ReadBoolean();
				this.Order.AllOrNone = reader.ReadBoolean();
				this.Order.MinQty = reader.ReadInt32Max();
				this.Order.OcaType = reader.ReadInt32();
				this.Order.ETradeOnly = reader.ReadBoolean();
				this.Order.FirmQuoteOnly = reader.ReadBoolean();
				this.Order.NbboPriceCap = reader.ReadDoubleMax();
			}
			if (this.Version >= 10)
			{
				this.Order.ParentId = reader.ReadInt32();
				this.Order.TriggerMethod = reader.ReadInt32();
			}
			if (this.Version >= 11)
			{
				this.Order.Volatility = reader.ReadDoubleMax();
				this.Order.VolatilityType = reader.ReadInt32();
				// Version 11 sends the delta-neutral order type as an integer: 0 becomes "NONE"
				// and any other value "MKT".
				if (this.Version == 11)
				{
					var receivedInt = reader.ReadInt32();
					this.Order.DeltaNeutralOrderType = (receivedInt == 0) ? "NONE" : "MKT";
				}
				else    // version 12 and up
				{
					this.Order.DeltaNeutralOrderType = reader.ReadString();
					this.Order.DeltaNeutralAuxPrice = reader.ReadDoubleMax();

					// The four delta-neutral routing fields follow only from version 27 and only
					// when the type string just read is non-empty; an empty type means they are
					// absent from the stream.
					if (this.Version >= 27 && !string.IsNullOrEmpty(this.Order.DeltaNeutralOrderType))
					{
						this.Order.DeltaNeutralConId = reader.ReadInt32();
						this.Order.DeltaNeutralSettlingFirm = reader.ReadString();
						this.Order.DeltaNeutralClearingAccount = reader.ReadString();
						this.Order.DeltaNeutralClearingIntent = reader.ReadString();
					}
				}

				this.Order.ContinuousUpdate = reader.ReadInt32();
				// Server version 26 sends a second copy of the stock range here, which overwrites
				// the values read in the version-9 block.
				if (serverVersion == 26)
				{
					this.Order.StockRangeLower = reader.ReadDouble();
					this.Order.StockRangeUpper = reader.ReadDouble();
				}
				this.Order.ReferencePriceType = reader.ReadInt32();
			}
			if (this.Version >= 13)
			{
				this.Order.TrailStopPrice = reader.ReadDoubleMax();
			}

			// TrailingPercent comes from version 30 but is read before the version-14 fields, so
			// the gates are not in numeric order; keep them as written.
			if (this.Version >= 30)
			{
				this.Order.TrailingPercent = reader.ReadDoubleMax();
			}

			if (this.Version >= 14)
			{
				this.Order.BasisPoints = reader.ReadDoubleMax();
				this.Order.BasisPointsType = reader.ReadInt32Max();
				this.Contract.ComboLegsDescrip = reader.ReadString();
			}
			// Each combo leg carries eight fields in fixed order; the order combo leg list follows
			// with its own count and one price per entry. A count of zero or less adds nothing.
			if (this.Version >= 29)
			{
				var comboLegsCount = reader.ReadInt32();
				for (var ix = 0; ix < comboLegsCount; ++ix)
				{
					var comboLeg = new ComboLeg();
					comboLeg.ConId = reader.ReadInt32();
					comboLeg.Ratio = reader.ReadInt32();
					comboLeg.Action = reader.ReadString();
					comboLeg.Exchange = reader.ReadString();
					comboLeg.OpenClose = reader.ReadInt32();
					comboLeg.ShortSaleSlot = reader.ReadInt32();
					comboLeg.DesignatedLocation = reader.ReadString();
					comboLeg.ExemptCode = reader.ReadInt32();
					this.Contract.ComboLegs.Add(comboLeg);
				}

				var orderComboLegsCount = reader.ReadInt32();
				for (var ix = 0; ix < orderComboLegsCount; ++ix)
				{
					var orderComboLeg = new OrderComboLeg();
					orderComboLeg.Price = reader.ReadDoubleMax();
					this.Order.OrderComboLegs.Add(orderComboLeg);
				}
			}
			if (this.Version >= 26)
			{
				var smartComboRoutingParamsCount = reader.ReadInt32();
				for (int ix = 0; ix < smartComboRoutingParamsCount; ++ix)
				{
					var tagValue = new TagValue();
					tagValue.Tag = reader.ReadString();
					tagValue.Value = reader.ReadString();
					this.Order.SmartComboRoutingParams.Add(tagValue);
				}
			}
			if (this.Version >= 15)
			{
				// From version 20 both level sizes are read; versions 15 to 19 send a dropped
				// value first and then the initial level size, leaving ScaleSubsLevelSize unset.
				if (this.Version >= 20)
				{
					this.Order.ScaleInitLevelSize = reader.ReadInt32Max();
					this.Order.ScaleSubsLevelSize = reader.ReadInt32Max();
				}
				else
				{
					reader.ReadInt32Max();
					this.Order.ScaleInitLevelSize = reader.ReadInt32Max();
				}
				this.Order.ScalePriceIncrement = reader.ReadDoubleMax();
			}

			// The scale adjustment block is present only from version 28 and only when the
			// increment just read is positive and not double.MaxValue; an increment of 0 skips all
			// seven reads.
			if (this.Version >= 28 && this.Order.ScalePriceIncrement > 0.0 && this.Order.ScalePriceIncrement != double.MaxValue)
			{
				this.Order.ScalePriceAdjustValue = reader.ReadDoubleMax();
				this.Order.ScalePriceAdjustInterval = reader.ReadInt32Max();
				this.Order.ScaleProfitOffset = reader.ReadDoubleMax();
				this.Order.ScaleAutoReset = reader.ReadBoolean();
				this.Order.ScaleInitPosition = reader.ReadInt32Max();
				this.Order.ScaleInitFillQty = reader.ReadInt32Max();
				this.Order.ScaleRandomPercent = reader.ReadBoolean();
			}

			if (this.Version >= 24)
			{
				this.Order.HedgeType = reader.ReadString();
				// HedgeParam follows only when HedgeType is non-empty.
				if (!string.IsNullOrEmpty(this.Order.HedgeType))
				{
					this.Order.HedgeParam = reader.ReadString();
				}
			}

			if (this.Version >= 25)
			{
				this.Order.OptOutSmartRouting = reader.ReadBoolean();
			}

			// The version-19 clearing fields come after the version 24 and 25 fields in the
			// stream.
			if (this.Version >= 19)
			{
				this.Order.ClearingAccount = reader.ReadString();
				this.Order.ClearingIntent = reader.ReadString();
			}

			if (this.Version >= 22)
			{
				this.Order.NotHeld = reader.ReadBoolean();
			}

			if (this.Version >= 20)
			{
				// A boolean flag says whether an UnderComp follows; only when it is true is a new
				// UnderComp assigned and its three fields read.
				var hasUnderComp = reader.ReadBoolean();
				if (hasUnderComp)
				{
					this.Contract.UnderComp = new UnderComp();
					this.Contract.UnderComp.ConId = reader.ReadInt32();
					this.Contract.UnderComp.Delta = reader.ReadDouble();
					this.Contract.UnderComp.Price = reader.ReadDouble();
				}
			}
			if (this.Version >= 21)
			{
				this.Order.AlgoStrategy = reader.ReadString();
				// Algo parameters, a count then tag-value pairs, follow only when the strategy
				// string is non-empty.
				if (!string.IsNullOrEmpty(this.Order.AlgoStrategy))
				{
					var algoParamsCount = reader.ReadInt32();
					for (var ix = 0; ix < algoParamsCount; ++ix)
					{
						var tagValue = new TagValue();
						tagValue.Tag = reader.ReadString();
						tagValue.Value = reader.ReadString();
						this.Order.AlgoParams.Add(tagValue);
					}
				}
			}
			// The version-16 block comes last: WhatIf and the order state, with margin values kept
			// as strings and commissions read with ReadDoubleMax.
			if (this.Version >= 16)
			{
				this.Order.WhatIf = reader.ReadBoolean();
				this.OrderState.Status = reader.ReadString();
				this.OrderState.InitMargin = reader.ReadString();
				this.OrderState.MaintMargin = reader.ReadString();
				this.OrderState.EquityWithLoan = reader.ReadString();
				this.OrderState.Commission = reader.ReadDoubleMax();
				this.OrderState.MinCommission = reader.ReadDoubleMax();
				this.OrderState.MaxCommission = reader.ReadDoubleMax();
				this.OrderState.CommissionCurrency = reader.ReadString();
				this.OrderState.WarningText = reader.ReadString();
			}
		}
	}
}
