using System;

namespace BrireTo.Controls.Data
{
    /// <summary>
    /// The stored series a data control asks its host to work on (compress, export).
    /// </summary>
    public class DataSeriesListEventArgs : EventArgs
    {
        public DataSeriesListEventArgs(DataSeries[] seriesList)
        {
            SeriesList = seriesList;
        }

        public DataSeries[] SeriesList { get; private set; }
    }
}
