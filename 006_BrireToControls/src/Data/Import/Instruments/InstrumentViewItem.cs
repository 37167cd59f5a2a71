/*
 * Wraps an Instrument as a tree list node that returns a text value for each known column name and
 * lets only the Symbol column be edited in place. The symbol is copied into the node's own
 * property at construction, so an edit changes the node's Symbol without touching the Instrument.
 */
using System;
using System.Windows.Forms.VisualStyles;

namespace BrireTo.Controls.Data.Import.Instruments
{
    class InstrumentViewItem : TreeNodeBase
    {
        public const string SymbolFieldName = "Symbol";
        public const string InstrumentTypeFieldName = "Instrument Type";
        public const string ExchangeFieldName = "Exchange";
        public const string CurrencyFieldName = "Currency";
        public const string MaturityFieldName = "Maturity";

        public string Symbol { get; set; }


        public InstrumentViewItem(Instrument instrument)
        {
            Instrument = instrument;
            Symbol = instrument.Symbol;
        }

        public Instrument Instrument { get; private set; }

        /// <summary>
        /// Unknown column IDs give null, while a maturity equal to DateTime.MinValue, treated as
        /// unset, breaks out of the switch and yields an empty string.
        /// </summary>
        protected override object GetValueByColumn(string columnId)
        {
            switch (columnId)
            {
                case SymbolFieldName:
                    return Symbol;
                case InstrumentTypeFieldName:
                    return Instrument.Type.ToString();
                case ExchangeFieldName:
                    return Instrument.Exchange;
                case CurrencyFieldName:
                    return CurrencyId.GetName(Instrument.CurrencyId);
                case MaturityFieldName:
                    if (Instrument.Maturity != DateTime.MinValue)
                        return Instrument.Maturity.ToShortDateString();
                    break;
                default:
                    return null;
            }

            return string.Empty;
        }

        public override void SetValue(object columnID, object val)
        {
            // Only a TreeListColumn whose FieldName is Symbol is stored here; any other column, or
            // a column ID of another type, goes to the base implementation.
            if ((columnID is DevExpress.XtraTreeList.Columns.TreeListColumn) && ((DevExpress.XtraTreeList.Columns.TreeListColumn)columnID).FieldName == SymbolFieldName)
            {
                Symbol = (string)val;
                return;
            }

            base.SetValue(columnID, val);
        }
    }
}
