/*
 * Runs the export of one data series to one file and records how it ended. Run moves the state
 * from Waiting through Exporting to Done or Error. Every change goes through SetState, which sets
 * State and Text together and then raises StateChanged.
 */
using System;

namespace BrireTo.Shared.Data.Export.CSV
{
    enum ExportTaskState
    {
        Waiting,
        Exporting,
        Done,
        Error
    }

    /// <summary>
    /// The export of one data series to one file; Text tells how it went.
    /// </summary>
    class ExportTask
    {
        public ExportTask(DataSeries dataSeries, string outputFileName)
        {
            DataSeries = dataSeries;
            OutputFileName = outputFileName;
            State = ExportTaskState.Waiting;
            Text = string.Empty;
        }

        public DataSeries DataSeries { get; private set; }
        public string OutputFileName { get; private set; }
        public ExportTaskState State { get; private set; }
        public string Text { get; private set; }

        public event EventHandler StateChanged;

        public void Run()
        {
            SetState(ExportTaskState.Exporting, string.Empty);
            try
            {
                // Picks an exporter by the series' data type; a null result means that type has no
                // exporter.
                DataExporter exporter = DataExporter.Create(DataSeriesNameHelper.GetDataType(DataSeries));
                if (exporter == null)
                {
                    SetState(ExportTaskState.Error, "This data type cannot be exported");
                    return;
                }
                // The count the exporter returns becomes the Done message, for example "120
                // objects exported".
                int count = exporter.Export(DataSeries, OutputFileName);
                SetState(ExportTaskState.Done, string.Format("{0} objects exported", count));
            }
            catch (Exception ex)
            {
                // Any failure in the exporter ends as Error with its message, so one failing
                // series does not break the caller's loop over the rest.
                SetState(ExportTaskState.Error, ex.Message);
            }
        }

        private void SetState(ExportTaskState state, string text)
        {
            State = state;
            Text = text;
            // Handlers see State and Text already updated.
            StateChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
