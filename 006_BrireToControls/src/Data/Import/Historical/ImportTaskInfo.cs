using System;

namespace BrireTo.Controls.Data.Import.Historical
{
    /// <summary>
    /// The import of one instrument's historical data: its state, how many objects came in so
    /// far and how many are expected (0 or less: unknown), and the last message.
    /// </summary>
    internal class ImportTask
    {
        public ImportTask(Instrument instrument, RequestType requestType = RequestType.SingleInstrument)
        {
            Instrument = instrument;
            RequestType = requestType;
            State = ImportTaskState.Pending;
        }

        public Instrument Instrument { get; private set; }
        public RequestType RequestType { get; private set; }
        public ImportTaskState State { get; private set; }
        public long Count { get; private set; }
        public long TotalNum { get; set; }
        public string Message { get; private set; }

        public void OnData(int count)
        {
            State = ImportTaskState.Processing;
            Count += count;
        }

        public void OnCompleted(string message = null)
        {
            State = ImportTaskState.Completed;
            Message = message;
        }

        public void OnCancelled()
        {
            State = ImportTaskState.Cancelled;
            Message = "Cancelled";
        }

        public void OnError(string message)
        {
            State = ImportTaskState.Error;
            Message = message;
        }
    }
}
