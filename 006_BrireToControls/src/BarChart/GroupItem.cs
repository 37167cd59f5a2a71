/*
 * Per-group chart settings: the pad that chooses its pane, the axis format (defaulting to "F2"),
 * and the series view built from its events.
 */
using BrireTo.Groups;

namespace BrireTo.Controls.BarChart
{
    public class GroupItem
    {
        public const string DefaultAxisFormat = "F2";

        public int PadNumber { get; set; }
        public string AxisFormat { get; set; }

        public SeriesView SeriesView { get; set; }

        public GroupItem()
        {
            AxisFormat = DefaultAxisFormat;
        }

        public GroupItem(Group group)
        {
            // Throws if the group has no Pad field; a missing AxisFormat falls back to the
            // default.
            PadNumber = (int)group.Fields["Pad"].Value;
            if (group.Fields.ContainsKey("AxisFormat"))
                AxisFormat = (string)group.Fields["AxisFormat"].Value;
            else
                AxisFormat = DefaultAxisFormat;
        }
    }
}
