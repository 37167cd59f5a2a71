/*
 * Wraps an import task as a tree-view row: Update rebuilds a cached count string from the task's
 * state, and GetValueByColumn serves it and other task fields by column id.
 */
using System;

namespace BrireTo.Controls.Data.Import.Historical
{
	internal class ImportTaskViewItem : TreeNodeBase
	{
		public const string InstrumentFieldName = "Instrument";
		public const string StateFieldName = "State";
		public const string CountFieldName = "Count";
		public const string MessageFieldName = "Message";

		public ImportTaskViewItem(ImportTask task) : base()
		{
			Task = task;
			// Fills countText at construction; later task changes appear only after Update runs
			// again.
			Update();
		}
		public ImportTask Task { get; private set; }
		private string countText;
		public void Update()
		{
			// States not listed below leave the count column empty.
			countText = string.Empty;
			switch (Task.State)
			{
				case ImportTaskState.Processing:
					if (Task.TotalNum > 0)
					{
						// For example, Count 1500 and TotalNum 20000 give "1,500 of 20,000".
						countText = string.Format("{0:n0} of {1:n0}", Task.Count, Task.TotalNum);
					}
					else
					{
						countText = string.Format("{0:n0}", Task.Count);
					}
					break;
				case ImportTaskState.Completed:
				case ImportTaskState.Cancelled:
				case ImportTaskState.Error:
					countText = string.Format("{0:n0}", Task.Count);
					break;
			}

		}

		protected override object GetValueByColumn(string columnId)
		{
			switch (columnId)
			{
				case InstrumentFieldName:
					return Task.Instrument.Symbol;
				case StateFieldName:
					return Task.State.ToString();
				case CountFieldName:
					return countText;
				case MessageFieldName:
					return Task.Message;
			}
			// Unknown column ids yield null.
			return null;
		}
	}
}
