/*
 * Stores DataSeries in the database through BrireToDbContext. Load finds or creates the data file
 * record, keeps its id in fileId, and rebuilds every series under it by deserializing the stored
 * objects in Id order. Save and Delete find a series row by that fileId and the series name, so
 * Load has to run before them; until it does, fileId is 0. Each call opens and disposes its own
 * context and commits with SaveChanges.
 */
using Microsoft.EntityFrameworkCore;
using BrireTo.Model.DataAccess.DbContexts;
using BrireTo.Model.Entities.Data;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace BrireTo
{
    /// <summary>
    /// Keeps the data manager's series in the database of the other servers: one series row a
    /// series, under the data file record, and one object row a data object, written with the
    /// framework's streamers.
    /// </summary>
    public class DatabaseDataServer
    {
        private readonly Framework framework;
        private readonly string connectionString;
        /// <summary>
        /// Set only by Load. Save and Delete filter series rows on it.
        /// </summary>
        private int fileId;

        public DatabaseDataServer(Framework framework, string connectionString)
        {
            this.framework = framework;
            this.connectionString = connectionString;
        }

        /// <summary>
        /// Finds or makes the data file record and reads every series it holds.
        /// </summary>
        public List<DataSeries> Load()
        {
            using (var context = new BrireToDbContext(connectionString))
            {
                // SingleOrDefault throws if more than one data file record has this name.
                var dataFile = context.omDataFiles.SingleOrDefault(p => p.Name == DataFileName.Data.Value);
                if (dataFile == null)
                {
                    dataFile = new omDataFile(DataFileName.Data.Value);
                    context.omDataFiles.Add(dataFile);
                    // Saving at once gives the new record its Id, which is read on the next line.
                    context.SaveChanges();
                }
                fileId = dataFile.Id;

                var list = new List<DataSeries>();
                // ToList reads all series rows before the inner object query runs on the same
                // context, so only one query reader is open at a time.
                foreach (var row in context.omDataSeries.AsNoTracking().Where(p => p.FileId == fileId).ToList())
                {
                    var series = new DataSeries(row.Name);
                    // Ordering by Id gives the objects back in the order Save added them, which is
                    // the series' own order.
                    foreach (var data in context.omDataObjects.AsNoTracking().Where(p => p.SeriesId == row.Id).OrderBy(p => p.Id).Select(p => p.Data))
                    {
                        using (var stream = new MemoryStream(data))
                            series.Add((DataObject)framework.StreamerManager.Deserialize(new BinaryReader(stream)));
                    }
                    list.Add(series);
                }
                return list;
            }
        }

        /// <summary>
        /// Writes the series anew: the objects stored for it are replaced by those it holds.
        /// </summary>
        public void Save(DataSeries series)
        {
            using (var context = new BrireToDbContext(connectionString))
            {
                var row = context.omDataSeries.SingleOrDefault(p => p.FileId == fileId && p.Name == series.Name);
                if (row == null)
                {
                    row = new omDataSeries(fileId, series.Name);
                    context.omDataSeries.Add(row);
                    // Saved at once so the row has an Id before the object rows below reference
                    // it.
                    context.SaveChanges();
                }
                else
                    context.omDataObjects.RemoveRange(context.omDataObjects.Where(p => p.SeriesId == row.Id));
                for (long i = 0; i < series.Count; i++)
                {
                    var data = series[i];
                    using (var stream = new MemoryStream())
                    {
                        framework.StreamerManager.Serialize(new BinaryWriter(stream), data);
                        // Each row keeps the object's time, type id and its streamer's version
                        // beside the serialized bytes.
                        context.omDataObjects.Add(new omDataObject(row.Id, data.DateTime, data.TypeId, framework.StreamerManager.GetStreamer(data.GetType()).GetVersion(null), stream.ToArray()));
                    }
                }
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Removes a series' objects and then its row in one SaveChanges. An unknown name does
        /// nothing.
        /// </summary>
        public void Delete(string seriesName)
        {
            using (var context = new BrireToDbContext(connectionString))
            {
                var row = context.omDataSeries.SingleOrDefault(p => p.FileId == fileId && p.Name == seriesName);
                if (row == null)
                    return;
                context.omDataObjects.RemoveRange(context.omDataObjects.Where(p => p.SeriesId == row.Id));
                context.omDataSeries.Remove(row);
                context.SaveChanges();
            }
        }
    }
}
