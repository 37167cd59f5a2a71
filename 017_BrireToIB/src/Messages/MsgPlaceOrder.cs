/*
 * Serializes an order placement: the base writes the message id and header version 38, then
 * OnWriteData emits the order id, the contract and the order's fields as one flat sequence. Each
 * field is guarded by the lowest server version that takes it, and the stream carries no field
 * names, so the write order must stay exactly as it is. Some branches write placeholder values
 * instead of skipping a slot, which keeps later fields aligned for a given server version.
 * Contract and Order are created in the constructor and have private setters, so callers fill in
 * their properties rather than replace them.
 */
namespace BrireTo.IB.Messages
{
    [System.Reflection.Obfuscation(Exclude = true)]
    class MsgPlaceOrder : OutgoingMessage
    {
        public MsgPlaceOrder()
            : base((int)OutgoingMessageId.PlaceOrder, 38)
        {
            Contract = new Contract();
            Order = new Order();
        }

        public int Id { get; set; }

        [MessageField(IsGroup = true)]
        public Contract Contract { get; private set; }

        [MessageField(IsGroup = true)]
        public Order Order { get; private set; }

        protected override void OnWriteData(SocketStreamWriter writer, int serverVersion)
        {
            writer.Write(this.Id);

            // From server version 46 the contract id goes right after the order id, ahead of the
            // symbol; older servers get the contract starting at the symbol.
            if (serverVersion >= 46)
            {
                writer.Write(Contract.ConId);
            }

            // --- Write contract ---
            writer.Write(Contract.Symbol);
            writer.Write(Contract.SecType);
            writer.Write(Contract.Expiry);
            writer.Write(Contract.Strike);
            writer.Write(Contract.Right);

            if (serverVersion >= 15)
            {
                writer.Write(Contract.Multiplier);
            }
            writer.Write(Contract.Exchange);

            if (serverVersion >= 14)
            {
                writer.Write(Contract.PrimaryExch);
            }
            writer.Write(Contract.Currency);

            if (serverVersion >= 2)
            {
                writer.Write(Contract.LocalSymbol);
            }

            if (serverVersion >= 45)
            {
                writer.Write(Contract.SecIdType);
                writer.Write(Contract.SecId);
            }
            // --- End of writing contract ---

            // --- Write main order ---
            writer.Write(Order.Action);

            writer.Write(Order.TotalQuantity);
            writer.Write(Order.OrderType);

            // The limit price switches from Write to WriteMax at version 61, but the aux price
            // below switches at 62, so a version-61 server gets the two written differently.
            if (serverVersion < 61)
            {
                writer.Write(Order.LmtPrice);
            }
            else
            {
                writer.WriteMax(Order.LmtPrice);
            }

            if (serverVersion < 62)
            {
                writer.Write(Order.AuxPrice);
            }
            else
            {
                writer.WriteMax(Order.AuxPrice);
            }

            writer.Write(Order.Tif);
            writer.Write(Order.OcaGroup);
            writer.Write(Order.Account);
            writer.Write(Order.OpenClose);
            writer.Write(Order.Origin);
            writer.Write(Order.OrderRef);
            writer.Write(Order.Transmit);

            if (serverVersion >= 4)
            {
                writer.Write(Order.ParentId);
            }
            if (serverVersion >= 5)
            {
                writer.Write(Order.BlockOrder);
                writer.Write(Order.SweepToFill);
                writer.Write(Order.DisplaySize);
                writer.Write(Order.TriggerMethod);

                // Servers from 5 to 37 get a literal false in the slot that holds OutsideRth from
                // 38 on, so the field count is the same either way and later fields stay aligned.
                if (serverVersion < 38)
                {
                    writer.Write(false);
                }
                else
                {
                    writer.Write(Order.OutsideRth);
                }
            }
            if (serverVersion >= 7)
            {
                writer.Write(Order.Hidden);
            }

            // --- combo legs on bag only
            if (serverVersion >= 8 && Contract.SecType == "BAG")
            {
                // Combo legs go out only when SecType is exactly "BAG" (a case-sensitive compare):
                // a count, then five values per leg, seven from version 35 and eight from 51. For
                // example, at version 40 with two legs this writes 1 + 2×7 = 15 values.
                writer.Write(Contract.ComboLegs.Count);
                foreach (ComboLeg comboLeg in Contract.ComboLegs)
                {
                    writer.Write(comboLeg.ConId);
                    writer.Write(comboLeg.Ratio);
                    writer.Write(comboLeg.Action);
                    writer.Write(comboLeg.Exchange);
                    writer.Write(comboLeg.OpenClose);
                    if (serverVersion >= 35)
                    {
                        writer.Write(comboLeg.ShortSaleSlot);
                        writer.Write(comboLeg.DesignatedLocation);
                    }
                    if (serverVersion >= 51)
                    {
                        writer.Write(comboLeg.ExemptCode);
                    }
                }
            }
            if (serverVersion >= 61 && Contract.SecType == "BAG")
            {
                // Per-leg order prices follow from version 61; the count comes from
                // Order.OrderComboLegs, not from the contract's legs, and this block is written
                // before the version-57 block below, so stream position follows code order, not
                // version number.
                writer.Write(Order.OrderComboLegs.Count);
                foreach (OrderComboLeg orderComboLeg in Order.OrderComboLegs)
                {
                    writer.WriteMax(orderComboLeg.Price);
                }
            }
            if (serverVersion >= 57 && Contract.SecType == "BAG")
            {
                writer.Write(Order.SmartComboRoutingParams.Count);
                foreach (TagValue tagValue in Order.SmartComboRoutingParams)
                {
                    writer.Write(tagValue.Tag);
                    writer.Write(tagValue.Value);
                }
            }

            if (serverVersion >= 9)
            { // deprecated
                // This literal empty string fills a slot kept for servers from 9 on; removing it
                // would shift every later field.
                writer.Write("");
            }

            if (serverVersion >= 10)
            {
                writer.Write(Order.DiscretionaryAmt);
            }

            if (serverVersion >= 11)
            {
                writer.Write(Order.GoodAfterTime);
            }
            if (serverVersion >= 12)
            {
                writer.Write(Order.GoodTillDate);
            }

            if (serverVersion >= 13)
            {
                writer.Write(Order.FaGroup);
                writer.Write(Order.FaMethod);
                writer.Write(Order.FaPercentage);
                writer.Write(Order.FaProfile);
            }

            if (serverVersion >= 18)
            { // institutional short sale slot fields.
                writer.Write(Order.ShortSaleSlot);      // 0 only for retail, 1 or 2 only for institution.
                writer.Write(Order.DesignatedLocation); // only populate when order.shortSaleSlot = 2.
            }
            if (serverVersion >= 51)
            {
                // ExemptCode (version 51) sits between the version-18 and version-19 fields;
                // moving it into version order would put it in the wrong position.
                writer.Write(Order.ExemptCode);
            }
            if (serverVersion >= 19)
            {
                writer.Write(Order.OcaType);
                if (serverVersion < 38)
                {
                    // Servers 19 through 37 get an extra false right after OcaType.
                    writer.Write(false);
                }
                writer.Write(Order.Rule80A);
                writer.Write(Order.SettlingFirm);
                writer.Write(Order.AllOrNone);
                writer.WriteMax(Order.MinQty);
                writer.WriteMax(Order.PercentOffset);
                writer.Write(Order.ETradeOnly);
                writer.Write(Order.FirmQuoteOnly);
                writer.WriteMax(Order.NbboPriceCap);
                writer.WriteMax(Order.AuctionStrategy);
                writer.WriteMax(Order.StartingPrice);
                writer.WriteMax(Order.StockRefPrice);
                writer.WriteMax(Order.Delta);
                // Volatility orders had specific watermark price attribs in server version 26
                double lower = (serverVersion == 26 && Order.OrderType == OrderType.VOL) ? double.MaxValue : Order.StockRangeLower;
                double upper = (serverVersion == 26 && Order.OrderType == OrderType.VOL) ? double.MaxValue : Order.StockRangeUpper;
                writer.WriteMax(lower);
                writer.WriteMax(upper);
            }
            if (serverVersion >= 22)
            {
                writer.Write(Order.OverridePercentageConstraints);
            }
            if (serverVersion >= 26)
            { // Volatility orders
                writer.WriteMax(Order.Volatility);
                writer.WriteMax(Order.VolatilityType);
                if (serverVersion < 28)
                {
                    // Below version 28 the delta-neutral order type shrinks to one flag telling
                    // whether it equals "MKT"; from 28 the string itself and its aux price are
                    // sent.
                    writer.Write(Order.DeltaNeutralOrderType == OrderType.MARKET);
                }
                else
                {
                    writer.Write(Order.DeltaNeutralOrderType);
                    writer.WriteMax(Order.DeltaNeutralAuxPrice);

                    // The four delta-neutral contract and clearing fields follow only from version
                    // 58 and only when a delta-neutral type is set, so null and empty both omit
                    // them.
                    if (serverVersion >= 58 && !string.IsNullOrEmpty(Order.DeltaNeutralOrderType))
                    {
                        writer.Write(Order.DeltaNeutralConId);
                        writer.Write(Order.DeltaNeutralSettlingFirm);
                        writer.Write(Order.DeltaNeutralClearingAccount);
                        writer.Write(Order.DeltaNeutralClearingIntent);
                    }
                }
                writer.Write(Order.ContinuousUpdate);
                if (serverVersion == 26)
                {
                    // Volatility orders had specific watermark price attribs in server version 26
                    double lower = Order.OrderType == OrderType.VOL ? Order.StockRangeLower : double.MaxValue;
                    double upper = Order.OrderType == OrderType.VOL ? Order.StockRangeUpper : double.MaxValue;
                    writer.WriteMax(lower);
                    writer.WriteMax(upper);
                }
                writer.WriteMax(Order.ReferencePriceType);
            }

            if (serverVersion >= 30)
            {
                writer.WriteMax(Order.TrailStopPrice);
            }
            if (serverVersion >= 62)
            {
                writer.WriteMax(Order.TrailingPercent);
            }

            if (serverVersion >= 35)
            {
                // Versions 35 to 39 get an empty string before the initial level size, while from
                // 40 both the initial and subsequent sizes are sent, so two values precede
                // ScalePriceIncrement either way.
                if (serverVersion >= 40)
                {
                    // send same parameters as going to be used for initial order.
                    writer.WriteMax(Order.ScaleInitLevelSize);
                    writer.WriteMax(Order.ScaleSubsLevelSize);
                }
                else
                {
                    writer.Write("");
                    writer.WriteMax(Order.ScaleInitLevelSize);
                }
                writer.WriteMax(Order.ScalePriceIncrement);
            }

            // The condition treats double.MaxValue as unset: an increment of 0.05 at version 60
            // adds seven values, while 0 or double.MaxValue adds none.
            if (serverVersion >= 60 && Order.ScalePriceIncrement > 0.0 && Order.ScalePriceIncrement != double.MaxValue)
            {
                writer.WriteMax(Order.ScalePriceAdjustValue);
                writer.WriteMax(Order.ScalePriceAdjustInterval);
                writer.WriteMax(Order.ScaleProfitOffset);
                writer.Write(Order.ScaleAutoReset);
                writer.WriteMax(Order.ScaleInitPosition);
                writer.WriteMax(Order.ScaleInitFillQty);
                writer.Write(Order.ScaleRandomPercent);
            }

            if (serverVersion >= 54)
            {
                writer.Write(Order.HedgeType);
                // HedgeParam follows only when HedgeType is non-empty, so a null or empty type
                // sends the type alone.
                if (!string.IsNullOrEmpty(Order.HedgeType))
                    writer.Write(Order.HedgeParam);
            }
            if (serverVersion >= 56)
            {
                writer.Write(Order.OptOutSmartRouting);
            }
            if (serverVersion >= 39)
            {
                writer.Write(Order.ClearingAccount);
                writer.Write(Order.ClearingIntent);
            }
            if (serverVersion >= 44)
            {
                writer.Write(Order.NotHeld);
            }
            if (serverVersion >= 40)
            {
                // A boolean presence flag comes first; when UnderComp is null only false is
                // written and its three fields are left out.
                if (Contract.UnderComp != null)
                {
                    writer.Write(true);
                    writer.Write(Contract.UnderComp.ConId);
                    writer.Write(Contract.UnderComp.Delta);
                    writer.Write(Contract.UnderComp.Price);
                }
                else
                {
                    writer.Write(false);
                }
            }
            if (serverVersion >= 41)
            {
                writer.Write(Order.AlgoStrategy);
                // Algo parameters, a count then tag/value pairs, follow only when a strategy name
                // is set.
                if (!string.IsNullOrEmpty(Order.AlgoStrategy))
                {
                    writer.Write(Order.AlgoParams.Count);
                    foreach (TagValue algoParams in Order.AlgoParams)
                    {
                        writer.Write(algoParams.Tag);
                        writer.Write(algoParams.Value);
                    }
                }
            }
            if (serverVersion >= 36)
            {
                // WhatIf is the last field for servers from 36 on.
                writer.Write(Order.WhatIf);
            }
        }
    }
}
