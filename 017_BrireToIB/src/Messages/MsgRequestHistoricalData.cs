/*
 * Serializes a historical data request: after the base header with version 4, it writes the ticker
 * id, the contract, the query parameters and, for BAG contracts, the combo legs. Unlike the other
 * contract writers here, it sends Multiplier and PrimaryExch without a version check.
 */
using System;

namespace BrireTo.IB.Messages
{
    [System.Reflection.Obfuscation(Exclude = true)]
    class MsgRequestHistoricalData : OutgoingMessage
    {
        public MsgRequestHistoricalData()
            : base((int)OutgoingMessageId.ReqHistoricalData, 4)
        {
            Contract = new Contract();
        }

        public int TickerId { get; set; }

        [MessageField(IsGroup = true)]
        public Contract Contract { get; private set; }

        public string EndDateTime { get; set; }

        public string DurationStr { get; set; }

        public string BarSize { get; set; }

        public string WhatToShow { get; set; }

        public bool UseRTH { get; set; }

        public int FormatDate { get; set; }

        protected override void OnWriteData(SocketStreamWriter writer, int serverVersion)
        {
            writer.Write(this.TickerId);

            // --- Write contract ---
            writer.Write(this.Contract.Symbol);
            writer.Write(this.Contract.SecType);
            writer.Write(this.Contract.Expiry);
            writer.Write(this.Contract.Strike);
            writer.Write(this.Contract.Right);
            writer.Write(this.Contract.Multiplier);
            writer.Write(this.Contract.Exchange);
            writer.Write(this.Contract.PrimaryExch);
            writer.Write(this.Contract.Currency);
            writer.Write(this.Contract.LocalSymbol);
            if (serverVersion >= 31)
            {
                writer.Write(this.Contract.IncludeExpired);
            }
            // --- End of writing contract ---   

            if (serverVersion >= 20)
            {
                // End time and bar size appear only from version 20 and come before DurationStr;
                // older servers get the duration right after the contract.
                writer.Write(EndDateTime);
                writer.Write(BarSize);
            }
            writer.Write(DurationStr);

            writer.Write(this.UseRTH);
            writer.Write(this.WhatToShow);

            // The test is strictly greater than 16, so FormatDate starts at version 17.
            if (serverVersion > 16)
            {
                writer.Write(FormatDate);
            }

            // Write combo legs if combo
            if (this.Contract.SecType == "BAG")
            {
                // Combo legs here have no version check and carry four values each, so three legs
                // write 1 + 3×4 = 13 values; the SecType compare is case-sensitive.
                writer.Write(Contract.ComboLegs.Count);
                foreach (ComboLeg comboLeg in Contract.ComboLegs)
                {
                    writer.Write(comboLeg.ConId);
                    writer.Write(comboLeg.Ratio);
                    writer.Write(comboLeg.Action);
                    writer.Write(comboLeg.Exchange);
                }
            }
        }
    }
}
