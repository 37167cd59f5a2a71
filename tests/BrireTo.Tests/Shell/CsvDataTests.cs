/*
 * Checks CSV import of bars, quotes and trades into a framework's data series, and export of
 * stored data back to CSV. Each import builds a Template of columns in file order with one header
 * line. Engine.Create(template).Import then returns the count of rows stored for the instrument.
 * The second test points the configuration folder at a temp folder and gives the framework a
 * unique server name, so its database is new. It disposes that framework and opens another on the
 * same name to show that imported bars and a saved snapshot persist.
 */
using System.Collections.Generic;
using System.IO;
using BrireTo.Data;
using BrireTo.Shared.Data.Export.CSV;
using BrireTo.Shared.Data.Import.CSV;
using Xunit;

namespace BrireTo.Tests.Shell
{
    [Collection("Shell")]
    public class CsvDataTests
    {
        /// <summary>
        /// Every template skips one header line, and its columns are read in the order given.
        /// </summary>
        private static Template NewTemplate(byte dataType, params Column[] columns)
        {
            var template = new Template("test");
            template.Options.HeaderLineCount = 1;
            template.DataOptions.DataType = dataType;
            template.Columns.AddRange(columns);
            return template;
        }

        /// <summary>
        /// Each call uses a new temp folder, so the fixed name "data.csv" never clashes between
        /// imports.
        /// </summary>
        private static FileInfo WriteFile(params string[] lines)
        {
            var file = new FileInfo(Path.Combine(ShellTestSupport.NewTempFolder().FullName, "data.csv"));
            File.WriteAllLines(file.FullName, lines);
            return file;
        }

        [Fact]
        public void ImportsBarsQuotesAndTradesAndExportsStoredData()
        {
            var framework = new Framework();
            var instrument = new Instrument(InstrumentType.Stock, "MSFT");
            framework.InstrumentManager.Add(instrument, false);

            // bars stamped at their end move back one bar
            Template bars = NewTemplate(DataType.Bar, new Column(ColumnType.Date, "yyyyMMdd"), new Column(ColumnType.Time, "HHmm"),
                new Column(ColumnType.Open), new Column(ColumnType.High), new Column(ColumnType.Low), new Column(ColumnType.Close), new Column(ColumnType.Volume));
            // Worked: rows stamped 10:01 and 10:02, read as 60-second bars, give a first bar
            // opening at 10:00 and closing at 10:01.
            bars.DataOptions.BarDateTime = BarDateTime.EndTime;
            Assert.Equal(2, Engine.Create(bars).Import(WriteFile("Date,Time,O,H,L,C,V", "20240102,1001,10,12,9,11,500", "20240102,1002,11,13,10,12,600"), instrument, framework));
            var bar = (Bar)framework.DataManager.GetDataSeries(instrument, DataType.Bar, BarType.Time, 60)[0];
            Assert.Equal(new System.DateTime(2024, 1, 2, 10, 0, 0), bar.OpenDateTime);
            Assert.Equal(new System.DateTime(2024, 1, 2, 10, 1, 0), bar.CloseDateTime);
            // The trailing 11.0 makes the expected array double, to match the bar's prices.
            Assert.Equal(new[] { 10, 12, 9, 11.0 }, new[] { bar.Open, bar.High, bar.Low, bar.Close });

            Template quotes = NewTemplate(DataType.Quote, new Column(ColumnType.DateTime), new Column(ColumnType.Bid), new Column(ColumnType.BidSize), new Column(ColumnType.Ask), new Column(ColumnType.AskSize));
            // With a semicolon separator and no format, the DateTime column must parse "2024-01-02
            // 10:00:00".
            quotes.Options.Separator = Separator.Semicolon;
            Assert.Equal(1, Engine.Create(quotes).Import(WriteFile("t;b;bs;a;as", "2024-01-02 10:00:00;99.5;100;100.5;200"), instrument, framework));
            var quote = (Quote)framework.DataManager.GetDataSeries(instrument, DataType.Quote)[0];
            Assert.Equal(100.5, quote.Ask.Price);
            Assert.Equal(instrument.Id, quote.InstrumentId);

            // a row that cannot be read is reported and skipped
            Template trades = NewTemplate(DataType.Trade, new Column(ColumnType.DateTime, "yyyy-MM-dd HH:mm:ss.fff"), new Column(ColumnType.Provider), new Column(ColumnType.Price), new Column(ColumnType.Size), new Column(ColumnType.Direction));
            Engine engine = Engine.Create(trades);
            var errors = new List<BrireTo.Shared.Data.Import.CSV.ErrorEventArgs>();
            engine.Error += (s, e) => errors.Add(e);
            // Of three data rows the second has "abc" as price, so 2 are stored. The error gives
            // row 3, counting the header as row 1, and column 3, the Price column.
            Assert.Equal(2, engine.Import(WriteFile("h", "2024-01-02 10:00:00.250,4,100.25,10,1", "2024-01-02 10:00:01.000,4,abc,10,1", "2024-01-02 10:00:02.000,4,100.5,20,Buy"), instrument, framework));
            Assert.Equal(3, errors[0].Row);
            Assert.Equal(3, errors[0].Column);
            DataSeries series = framework.DataManager.GetDataSeries(instrument, DataType.Trade);
            // series[1] is the third data row, whose Direction column reads "Buy" and is stored as
            // -1.
            Assert.Equal(-1, ((Trade)series[1]).Direction);

            // the stored trades go out to CSV and read back the same
            string exported = Path.Combine(ShellTestSupport.NewTempFolder().FullName, "trades.csv");
            // Export writes a header of column names and each trade in the template's formats,
            // including the -1 direction.
            var task = new ExportTask(series, exported);
            task.Run();
            Assert.Equal(ExportTaskState.Done, task.State);
            Assert.Equal(new[] { "DateTime,Provider,Price,Size,Direction", "2024-01-02 10:00:00.250,4,100.25,10,1", "2024-01-02 10:00:02.000,4,100.5,20,-1" }, File.ReadAllLines(exported));

            var other = new Instrument(InstrumentType.Stock, "AAPL");
            framework.InstrumentManager.Add(other, false);
            // The exported file goes back through the same trade template, its header skipped,
            // into another instrument, showing the round trip keeps the values.
            Assert.Equal(2, Engine.Create(trades).Import(new FileInfo(exported), other, framework));
            Assert.Equal(100.25, ((Trade)framework.DataManager.GetDataSeries(other, DataType.Trade)[0]).Price);

            // Exporting the bar series to the same path ends in the Error state instead of Done.
            var barTask = new ExportTask(framework.DataManager.GetDataSeries(instrument, DataType.Bar, BarType.Time, 60), exported);
            barTask.Run();
            Assert.Equal(ExportTaskState.Error, barTask.State);
        }

        /// <summary>
        /// The framework the program starts (the splash's) keeps imported bars in its database:
        /// the next framework on it reads them back; a provider's snapshot comes back as its text.
        /// </summary>
        [Fact]
        public void ImportedBarsAndSnapshotsAreThereAfterARestart()
        {
            // The previous value is kept so finally can restore it, whatever the test does.
            string configHome = System.Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            System.Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", ShellTestSupport.NewTempFolder().FullName);
            // A unique server name keeps this test's database apart from any other run; finally
            // deletes its .db file in the common data folder.
            string server = "DataTest" + System.Guid.NewGuid().ToString("N") + ".exe";
            try
            {
                var framework = new Framework("BrireTo", FrameworkMode.Normal, true, server, true);
                var instrument = new Instrument(InstrumentType.Stock, "MSFT");
                framework.InstrumentManager.Add(instrument);
                Template bars = NewTemplate(DataType.Bar, new Column(ColumnType.DateTime), new Column(ColumnType.Open), new Column(ColumnType.High), new Column(ColumnType.Low), new Column(ColumnType.Close), new Column(ColumnType.Volume));
                // A daily bar size lets the later query for 86400-second bars find these two rows.
                bars.DataOptions.BarSize = 86400;
                Assert.Equal(2, Engine.Create(bars).Import(WriteFile("t,o,h,l,c,v", "2024-01-02 00:00:00,10,12,9,11,500", "2024-01-03 00:00:00,11,13,10,12,600"), instrument, framework));
                // The snapshot is saved directly to the data manager, next to the imported bars,
                // before the framework is disposed.
                framework.DataManager.Save(instrument, new Snapshot(System.DateTime.Now, 68, instrument.Id, 21, new Dictionary<string, object> { { "symbol", "MSFT" }, { "price", 410.5 } }));
                framework.Dispose();

                // A second framework with the same arguments must read back both bars, with the
                // last closing at 12. The snapshot must come back with its type and its fields
                // rendered as text.
                framework = new Framework("BrireTo", FrameworkMode.Normal, true, server, true);
                var series = framework.DataManager.GetDataSeries(framework.InstrumentManager.Get("MSFT"), DataType.Bar, BarType.Time, 86400);
                Assert.Equal(2, series.Count);
                Assert.Equal(12.0, ((Bar)series[1]).Close);
                var snapshot = (Snapshot)framework.DataManager.GetDataSeries(framework.InstrumentManager.Get("MSFT"), EventTypeId.Snapshot)[0];
                Assert.Equal(((byte)21, "symbol=MSFT price=410.5"), (snapshot.SnapshotType, snapshot.ToString()));
                framework.Dispose();
            }
            finally
            {
                System.Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", configHome);
                File.Delete(Path.Combine(BrireTo.Installation.CommonAppDataFolders.Data.FullName, Path.ChangeExtension(server, ".db")));
            }
        }
    }
}
