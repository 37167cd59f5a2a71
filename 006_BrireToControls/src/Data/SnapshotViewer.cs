/*
 * Shows snapshot records in the data-object list viewer: it adds time, type and values columns,
 * fills each row's cells from the matching dataSeries entry, and supplies a snapshot editor. The
 * type-name lookup is built once in the constructor and reused for every row.
 */
using System;
using System.Collections.Generic;
using BrireTo.Controls;
using System.Windows.Forms;

namespace BrireTo.Controls.Data
{
    class SnapshotViewer : DataObjectViewer
    {
        private IDictionary<byte, string> typeNames;

        public SnapshotViewer()
        {
            typeNames = SnapshotType.GetTypeNames();
        }

        protected override ColumnHeader[] GetCustomColumnHeaders()
        {
            return new ColumnHeader[] {        
                            CreateColumnHeader("DateTime", 172, HorizontalAlignment.Left),
                            CreateColumnHeader("SnapshotType", 120, HorizontalAlignment.Left),
                            CreateColumnHeader("Values", 500, HorizontalAlignment.Left)};
        }

        protected override string[] GetCustomSubItems(int index)
        {
            // Entries that are not snapshots still get three dashes, so each row has one cell per
            // custom header.
            if (dataSeries[index] is Snapshot snap)
            {
                // The type cell shows the raw byte, such as "7", when no name is registered for
                // it.
                return new string[] {
                                    string.Format("{0}", snap.DateTime),
                                    ((typeNames.TryGetValue(snap.SnapshotType, out string typeName)) ? typeName : string.Format("{0}", snap.SnapshotType)) ?? "",
                                    string.Format("{0}", snap)};
            }
            else
                return new string[] { "-", "-", "-" };
        }

        public override DataObjectEditor GetEditor()
        {
            return new SnapshotEditor();
        }
    }
}
