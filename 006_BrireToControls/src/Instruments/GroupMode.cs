
namespace BrireTo.Controls.Instruments
{
    /// <summary><c>GroupMode is a custom enum used by the GroupBox</c></summary>
    public enum GroupMode
    {
        Alphabet,
        Currency,
        Exchange,
        InstrumentType,
        Maturity,
        /// <summary>
        /// No grouping; listed last after the real grouping modes.
        /// </summary>
        None
    }
}
