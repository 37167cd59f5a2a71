/*
 * Shows one export task as a list view row with symbol and data type, output file, state and
 * message. The constructor fills the fixed columns, and UpdateState refreshes state, text and icon
 * and must be called again to show later changes.
 */
using System;
using System.Text;
using System.Windows.Forms;
using BrireTo.Controls.Data;

namespace BrireTo.Shared.Data.Export.CSV
{
    class ExportTaskViewItem : ListViewItem
    {
        private ExportTask task;

        /// <summary>
        /// Four empty strings create the four sub items that the index assignments below rely on.
        /// </summary>
        public ExportTaskViewItem(ExportTask task) : base(new string[4])
        {
            this.task = task;
            Task = task;

            SubItems[0].Text = string.Format("{0} {1}", DataSeriesNameHelper.GetInstrument(task.DataSeries, Global.Framework).Symbol,
                DataTypeConverter.Convert(task.DataSeries));

            SubItems[1].Text = task.OutputFileName;

	   UpdateState();
        }
        
        public ExportTask Task { get; private set; }

        public void UpdateState()
        {
            SubItems[2].Text = task.State.ToString();
            SubItems[3].Text = task.Text;

		// Icon indices 0 to 3 follow the state order, and any other state throws.
		switch (task.State)
		{
			case ExportTaskState.Waiting:
				ImageIndex = 0;
				break;
			case ExportTaskState.Exporting:
				ImageIndex = 1;
				break;
			case ExportTaskState.Done:
				ImageIndex = 2;
				break;
			case ExportTaskState.Error:
				ImageIndex = 3;
				break;
			default:
				throw new ArgumentException(string.Format("Unknown task state - {0}", task.State));
		}
        }
    }
}
