/*
 * Stores order execution messages in a database through Entity Framework Core, using a fresh
 * BrireToDbContext for each operation. Open finds or creates the Orders data file row and then the
 * default series row, keeping both ids; Get, Save and Load depend on them, so Open must run first.
 * Save serializes each message with the framework's StreamerManager into an omDataObject row
 * tagged with its series id. Load reads a series back in insertion order and deserializes each row
 * into a message flagged as loaded.
 */
using Microsoft.EntityFrameworkCore;
using BrireTo.Model.DataAccess.DbContexts;
using BrireTo.Model.Entities.Data;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace BrireTo
{
    public class DatabaseOrderServer : OrderServer
    {
        /// <summary>
        /// Database connection string used to build a new context for every query and save.
        /// </summary>
        string connectionString;

        /// <summary>
        /// Id of the Orders data file row; set by Open and cleared by Close, and Get reads its
        /// Value, which throws while it is null.
        /// </summary>
        int? fileId;

        SyncQueue_<SeriesIdMessagePair> saveQueue;

        /// <summary>
        /// When true, Save hands pairs to saveQueue, whose handler is SaveSync; while false, Save
        /// writes on the calling thread.
        /// </summary>
        bool ASYNC_SAVE;

        public DatabaseOrderServer(Framework framework, string connectionString) : base(framework)
        {
            this.connectionString = connectionString;

            this.fileId = null;

            saveQueue = new SyncQueue_<SeriesIdMessagePair>((Action<SeriesIdMessagePair>)SaveSync);
        }

        public override void Open()
        {
            if (!this.isOpen)
            {
                using (BrireToDbContext context = new BrireToDbContext(this.connectionString))
                {
                    // SingleOrDefault throws if more than one file row has this name.
                    omDataFile dataFile = context.omDataFiles.SingleOrDefault(p => p.Name == DataFileName.Orders.Value);

                    if (dataFile == null)
                    {
                        dataFile = new omDataFile(DataFileName.Orders.Value);

                        context.omDataFiles.Add(dataFile);

                        context.SaveChanges();
                    }

                    // fileId must be set before the Get call below, since Get filters and creates
                    // series under this file.
                    this.fileId = dataFile.Id;
                }

                // The default series ("messages") is a row like any other, as omDataObject needs
                // a series id of 1 or more.
                this.seriesId = Get(this.seriesName);

                this.isOpen = true;
            }
        }

        public override void Close()
        {
            if (this.isOpen)
            {
                this.fileId = null;

                this.isOpen = false;
            }
        }

        public override int Get(string seriesName)
        {
            using (BrireToDbContext context = new BrireToDbContext(this.connectionString))
            {
                // A missing series is created on first lookup, so Get never returns a "not found"
                // value.
                var dataSeries = context.omDataSeries.SingleOrDefault(p => p.FileId == this.fileId.Value && p.Name == seriesName);

                if (dataSeries == null)
                {
                    dataSeries = new omDataSeries(this.fileId.Value, seriesName);

                    context.omDataSeries.Add(dataSeries);

                    context.SaveChanges();
                }

                return dataSeries.Id;
            }
        }

        public override void Save(ExecutionMessage message, int id = -1)
        {
            // An id of -1 means the default series opened in Open, e.g. Save(m) stores under
            // seriesId, while Save(m, 5) stores under series 5.
            var pair = new SeriesIdMessagePair() { SeriesId = id == -1 ? seriesId : id, Message = message };

            if (ASYNC_SAVE)
            {
                SaveAsync(pair);
            }
            else
            {
                SaveSync(pair);
            }
        }

        void SaveSync(SeriesIdMessagePair pair)
        {
            using (BrireToDbContext context = new BrireToDbContext(this.connectionString))
            {
                using (MemoryStream memoryStream = new MemoryStream())
                {

                    // The message body is stored as the bytes the streamer writes, and the row
                    // also records the streamer's version for that type id.
                    framework.StreamerManager.Serialize(new BinaryWriter(memoryStream), pair.Message);

                    omDataObject dataObject = new omDataObject(pair.SeriesId, pair.Message.DateTime, pair.Message.TypeId, framework.StreamerManager.GetStreamer((int)pair.Message.TypeId).GetVersion(null), memoryStream.ToArray());

                    context.omDataObjects.Add(dataObject);
                }
                // Each message is committed on its own, with one SaveChanges per call.
                context.SaveChanges();
            }
        }

        void SaveAsync(SeriesIdMessagePair pair)
        {
            this.saveQueue.Enqueue(pair);
        }


        public override List<ExecutionMessage> Load(string seriesName = null)
        {
            if (seriesName == null)
            {
                seriesName = this.seriesName;
            }

            // Get creates an unknown series, so loading a new name returns an empty list and
            // leaves an empty series row behind.
            int seriesId = Get(seriesName);

            using (BrireToDbContext context = new BrireToDbContext(this.connectionString))
            {
                // Ordering by Id first yields insertion order, and AsEnumerable moves
                // deserialization into memory; ToList runs it all before the context is disposed.
                return context.omDataObjects.AsNoTracking().Where(p => p.SeriesId == seriesId).OrderBy(p => p.Id).ThenBy(p => p.DateTime).AsEnumerable().Select(p =>
                {
                    using (MemoryStream memoryStream = new MemoryStream(p.Data))
                    {
                        ExecutionMessage senderEventMessage = (ExecutionMessage)framework.StreamerManager.Deserialize(new BinaryReader(memoryStream));

                        // Marks the message as read back from storage rather than newly produced.
                        senderEventMessage.IsLoaded = true;

                        return senderEventMessage;
                    }
                }).ToList();
            }
        }

        struct SeriesIdMessagePair
        {
            public int SeriesId { get; set; }

            public ExecutionMessage Message { get; set; }
        }
    }
}
