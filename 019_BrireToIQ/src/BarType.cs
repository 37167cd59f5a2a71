namespace BrireTo.IQ
{
    /// <summary>
    /// The kind of interval bar a request asks for, from its interval type letter.
    /// </summary>
    public enum BarType
    {
        SECOND,
        MINUTE,
        TICKBAR,
        TREND
    }
}
