using System.Windows.Forms;
using BrireTo.Providers;

namespace BrireTo.Shared
{
	/// <summary>
	/// The specific class that represents a Record View Item.
	/// </summary>
  public class MDRecordViewItem : ListViewItem
  {
    /// <summary>
    /// Three empty sub-items are created first so indexes 0 to 2 exist; "+" marks trades or quotes.
    /// </summary>
    public MDRecordViewItem(MarketDataRecord record) : base(new string[] { null, null, null })
    {
      this.SubItems[0].Text = record.Instrument.Symbol;
      this.SubItems[1].Text = record.Trades ? "+" : "";
      this.SubItems[2].Text = record.Quotes ? "+" : "";
    }
  }
}
