/*
 * A DataRow with an extra settable Tag string, created from the table's DataRowBuilder.
 */
using System.Data;
using System.Data.Common;

namespace BrireTo.Controls.StrategyLogs
{
    public class StrategyMonitorControlRow : DataRow
    {
        public string Tag { get; set; }

        public StrategyMonitorControlRow(DataRowBuilder builder) : base(builder)
        {
        }
    }
}
