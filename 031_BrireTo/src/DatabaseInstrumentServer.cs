/*
 * Stores instruments in the database as serialized blobs: one data file for all instruments, one
 * series per instrument symbol, and one data object per series holding the bytes written by the
 * framework's streamer manager. Open finds or creates that file and caches its Id, and
 * LoadInstruments, Save and Delete all filter on it, so Open must run first. After Close the
 * cached Id is null, and reading its Value then throws.
 */
using Microsoft.EntityFrameworkCore;
using BrireTo.Model.DataAccess.DbContexts;
using BrireTo.Model.Entities.Data;
using System;
using System.IO;
using System.Linq;

namespace BrireTo
{
	public class DatabaseInstrumentServer : InstrumentServer
	{
		private string connectionString;
		private int? fileId;

		public DatabaseInstrumentServer(Framework framework, string connectionString)
			: base(framework)
		{
			this.connectionString = connectionString;
			fileId = null;
		}

		public override void Open()
		{
			if (!isOpen)
			{
				using (var context = new BrireToDbContext(connectionString))
				{
					var dataFile = context.omDataFiles.SingleOrDefault(p => p.Name == DataFileName.Instruments.Value);

					if (dataFile == null)
					{
						dataFile = new omDataFile(DataFileName.Instruments.Value);
						context.omDataFiles.Add(dataFile);
						context.SaveChanges();
					}

					// Runs after SaveChanges for a new file, so the database-generated Id is
					// already set.
					fileId = dataFile.Id;
				}

				isOpen = true;
			}
		}

		public override void Close()
		{
			if (isOpen)
			{
				fileId = null;
				isOpen = false;
			}
		}

		public override InstrumentList LoadInstruments()
		{
			// The inherited list is cleared and refilled, so callers that hold it see only what
			// the database now contains.
			instruments.Clear();

			using (var context = new BrireToDbContext(connectionString))
			{
				Array.ForEach(context.omDataObjects
					.AsNoTracking()
					.Where(p => p.Series.FileId == fileId.Value)
					.ToArray(),
					
					delegate(omDataObject @object)
					{
						using (var stream = new MemoryStream(@object.Data))
						{
							var instrument = (Instrument) framework.StreamerManager.Deserialize(new BinaryReader(stream));
							instruments.Add(instrument);
						}
					});
			}

			return instruments;
		}

		public override void Save(Instrument instrument)
		{
			// Get the streamer 
			var streamer = framework.StreamerManager.GetStreamer(typeof(Instrument));

			using (var context = new BrireToDbContext(connectionString))
			{
				// Get or create the series
				var series = context.omDataSeries.SingleOrDefault(p => p.FileId == fileId.Value &&
																		p.Name == instrument.Symbol);
				if (series == null)
				{
					series = new omDataSeries(fileId.Value, instrument.Symbol);
					context.omDataSeries.Add(series);
					// Saved at once so the series gets its Id before the data object below refers
					// to it.
					context.SaveChanges();
				}

				// Get or create the object
				var @object = context.omDataObjects.SingleOrDefault(p => p.SeriesId == series.Id);
				if (@object == null)
				{
					// A new object starts with no data; its date, version and bytes are all set
					// below before the final save.
					@object = new omDataObject(series.Id, DateTime.MinValue, streamer.typeId, 0, new byte[0]); 
					context.omDataObjects.Add(@object);
				}

				// Update date and version
				@object.SetDateTime(DateTime.Now);
				@object.SetVersion(streamer.GetVersion(null));

				// Serialize the instrument
				using (var stream = new MemoryStream())
				{
					framework.StreamerManager.Serialize(new BinaryWriter(stream), instrument);
					@object.SetData(stream.ToArray());
				}

				context.SaveChanges();
			}
		}

		public override void Delete(Instrument instrument)
		{
			using (var context = new BrireToDbContext(connectionString))
			{
				// Include loads the series together with the object so the series can be removed;
				// if the symbol has no stored object, nothing is deleted.
				var @object = context.omDataObjects
					.Include(p => p.Series)
					.SingleOrDefault(p => p.Series.FileId == fileId.Value && p.Series.Name == instrument.Symbol);

				if (@object != null)
				{
					context.omDataSeries.Remove(@object.Series);
					context.SaveChanges();
				}
			}
		}
	}
}
