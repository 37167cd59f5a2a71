/*
 * Editors that let order-book and fundamental objects be edited as plain text. Each OnInit writes
 * the object into the memo in a line format and keeps its provider id. GetDataObject reads the
 * memo back through Lines and builds a new object stamped with the editor's date and time and
 * instrument id. Numbers use the invariant culture both ways, so a written value reads back the
 * same. Malformed text is not caught here: a short line or a bad number throws from GetDataObject.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using BrireTo;
using BrireTo.Controls.Data;
using DevExpress.XtraEditors;

namespace Terminal.Data
{
    using DataObject = BrireTo.DataObject;

    /// <summary>
    /// Base of the order-book editors: the entries are edited as text, one per line, fields
    /// separated by blanks, prices and sizes in the invariant culture.
    /// </summary>
    internal abstract class Level2TextEditor : DataObjectEditor
    {
        protected readonly MemoEdit tbxEntries;

        protected Level2TextEditor()
        {
            // Brought to front so that, docked Fill, the memo takes only the space left by other
            // docked controls.
            tbxEntries = new MemoEdit { Dock = DockStyle.Fill };
            Controls.Add(tbxEntries);
            tbxEntries.BringToFront();
            ClientSize = new System.Drawing.Size(381, 260);
        }

        protected static string Format(double value) => value.ToString(CultureInfo.InvariantCulture);
        protected static string Format(decimal value) => value.ToString(CultureInfo.InvariantCulture);

        /// <summary>
        /// Splitting on both CR and LF with empty entries removed means Windows line ends and blank
        /// lines give no rows. Runs of blanks or tabs count as one separator, so "Bid  New
        /// 10.5\t100" gives four fields, and a line of only blanks gives none and is filtered out.
        /// </summary>
        protected IEnumerable<string[]> Lines()
        {
            return tbxEntries.Text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(line => line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
                .Where(fields => fields.Length > 0);
        }

        protected static double Price(string text) => double.Parse(text, CultureInfo.InvariantCulture);
        protected static decimal Size(string text) => decimal.Parse(text, CultureInfo.InvariantCulture);
    }

    /// <summary>One level: "side action price size position", e.g. "Bid New 10.5 100 0".</summary>
    internal class Level2Editor : Level2TextEditor
    {
        protected override string ObjectName => "Level2";

        protected override void OnInit(DataObject dataObject, int decimalPlaces)
        {
            if (dataObject is Level2 level)
            {
                providerId = level.ProviderId;
                // Side and action are written by their enum names, which GetDataObject parses back
                // ignoring case.
                tbxEntries.Text = string.Join(" ", level.Side, level.Action, Format(level.Price), Format(level.Size), level.Position);
            }
        }

        public override DataObject GetDataObject()
        {
            // Only the first non-blank line counts, and an empty memo makes First throw. The fifth
            // field, the position, is optional and defaults to 0.
            var f = Lines().First();
            return new Level2(dtpDateTime.DateTime, providerId, instrumentId, Price(f[2]), Size(f[3]),
                (Level2Side)Enum.Parse(typeof(Level2Side), f[0], true), (Level2UpdateAction)Enum.Parse(typeof(Level2UpdateAction), f[1], true),
                f.Length > 4 ? int.Parse(f[4]) : 0);
        }
    }

    /// <summary>The changes of an update, one per line: "side action price size".</summary>
    internal class Level2UpdateEditor : Level2TextEditor
    {
        protected override string ObjectName => "Level2Update";

        protected override void OnInit(DataObject dataObject, int decimalPlaces)
        {
            if (dataObject is Level2Update update)
            {
                providerId = update.ProviderId;
                tbxEntries.Text = string.Join(Environment.NewLine, update.Entries.Select(e => string.Join(" ", e.Side, e.Action, Format(e.Price), Format(e.Size))));
            }
        }

        public override DataObject GetDataObject()
        {
            // Each entry's position is its index among the non-blank lines, so the first line
            // always gets 0 whatever position it had before.
            var entries = Lines().Select((f, i) => new Level2(dtpDateTime.DateTime, providerId, instrumentId, Price(f[2]), Size(f[3]),
                (Level2Side)Enum.Parse(typeof(Level2Side), f[0], true), (Level2UpdateAction)Enum.Parse(typeof(Level2UpdateAction), f[1], true), i)).ToArray();
            return new Level2Update(dtpDateTime.DateTime, providerId, instrumentId, entries);
        }
    }

    /// <summary>The whole book, one level per line: "Bid price size" or "Ask price size".</summary>
    internal class Level2SnapshotEditor : Level2TextEditor
    {
        protected override string ObjectName => "Level2Snapshot";

        protected override void OnInit(DataObject dataObject, int decimalPlaces)
        {
            if (dataObject is Level2Snapshot snapshot)
            {
                providerId = snapshot.ProviderId;
                tbxEntries.Text = string.Join(Environment.NewLine,
                    snapshot.Bids.Select(b => "Bid " + Format(b.Price) + " " + Format(b.Size))
                    .Concat(snapshot.Asks.Select(a => "Ask " + Format(a.Price) + " " + Format(a.Size))));
            }
        }

        public override DataObject GetDataObject()
        {
            var lines = Lines().ToList();
            // Lines that start with anything other than Bid or Ask, in any case, are ignored. Bids
            // and asks keep their line order.
            var bids = lines.Where(f => f[0].Equals("Bid", StringComparison.OrdinalIgnoreCase))
                .Select(f => new Bid(dtpDateTime.DateTime, providerId, instrumentId, Price(f[1]), Size(f[2]))).ToArray();
            var asks = lines.Where(f => f[0].Equals("Ask", StringComparison.OrdinalIgnoreCase))
                .Select(f => new Ask(dtpDateTime.DateTime, providerId, instrumentId, Price(f[1]), Size(f[2]))).ToArray();
            return new Level2Snapshot(dtpDateTime.DateTime, providerId, instrumentId, bids, asks);
        }
    }
}

namespace BrireTo.Controls.Data
{
    /// <summary>A fundamental: its type number, then one "field value" pair per line.</summary>
    internal class FundamentalEditor : Terminal.Data.Level2TextEditor
    {
        protected override string ObjectName => "Fundamental";

        private byte fundamentalType;

        protected override void OnInit(DataObject dataObject, int decimalPlaces)
        {
            if (dataObject is Fundamental fundamental)
            {
                providerId = fundamental.ProviderId;
                fundamentalType = fundamental.FundamentalType;
                var lines = new List<string> { fundamentalType.ToString() };
                // Field numbers 0 to 254 are checked and null fields are left out. For example,
                // type 3 with field 5 set to 1.25 writes "3" and then "5 1.25".
                for (int field = 0; field < byte.MaxValue; field++)
                    if (fundamental[field] != null)
                        lines.Add(field + " " + Convert.ToString(fundamental[field], CultureInfo.InvariantCulture));
                tbxEntries.Text = string.Join(Environment.NewLine, lines);
            }
        }

        public override DataObject GetDataObject()
        {
            var lines = Lines().ToList();
            // The first line's first field is the type; an empty memo keeps the type last loaded.
            var fundamental = new Fundamental(dtpDateTime.DateTime, providerId, instrumentId, lines.Count > 0 ? byte.Parse(lines[0][0]) : fundamentalType);
            foreach (var f in lines.Skip(1))
                fundamental[int.Parse(f[0])] = double.TryParse(f[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double value) ? (object)value : f[1];
            return fundamental;
        }
    }
}
