
namespace BrireTo.Controls.Data.Import.Historical
{
    /// <summary>ImportTaskState</summary>
    internal enum ImportTaskState
    {
        Pending,
        Processing,
        Completed,
        Cancelled,
        Error
    }

    /// <summary>RequestType. MultiInstrument : Download several instruments using the Live connection. SingleInstrument : Download 1 instrument using a RequestHistoric connection</summary>
    internal enum RequestType
    {
        /// <summary>
        /// SingleInstrument gets one instrument over a RequestHistoric connection; MultiInstrument
        /// gets several over the live connection.
        /// </summary>
        SingleInstrument,
        MultiInstrument
    }
}
