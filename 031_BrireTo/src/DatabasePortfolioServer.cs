/*
 * Persists portfolios as serialized blobs in the same file, series and object layout used for
 * instruments, with each series keyed by portfolio name. Open resolves or creates the portfolios
 * file and caches its Id; every other method filters on that Id and throws if Open has not run.
 * Loading by name deserializes the portfolio and registers it with the base server, while loading
 * everything deserializes without registering.
 */
using Microsoft.EntityFrameworkCore;
using BrireTo.Model.DataAccess.DbContexts;
using BrireTo.Model.Entities.Data;
using System;
using System.IO;
using System.Linq;

namespace BrireTo
{
	public class DatabasePortfolioServer : PortfolioServer
	{
		private string connectionString;
		private int? fileId;

		public DatabasePortfolioServer(Framework framework, string connectionString)
			: base(framework)
		{
			this.connectionString = connectionString;
		}

		public override void Open()
		{
			if (!isOpen)
			{
				// VErify that the file exists. If not, create it.
				using (var context = new BrireToDbContext(connectionString))
				{
					var dataFile = context.omDataFiles.SingleOrDefault(p => p.Name == DataFileName.Portfolios.Value);
					if (dataFile == null)
					{
						dataFile = new omDataFile(DataFileName.Portfolios.Value);
						context.omDataFiles.Add(dataFile);
						context.SaveChanges();
					}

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

		public override Portfolio[] LoadAllUninitialized()
		{
			using (var context = new BrireToDbContext(connectionString))
			{
				// The first ToArray ends the database query, so deserialization runs in memory on
				// the fetched rows rather than being translated into SQL.
				return context.omDataObjects
					.AsNoTracking()
					.Where(p => p.Series.FileId == fileId.Value)
					.ToArray()
					.Select(p => DeserializePortfolio(p.Data, false))
					.ToArray();
			}
		}

		public override Portfolio Load(string name)
		{
			using (var context = new BrireToDbContext(connectionString))
			{
				var series = context.omDataSeries
					.AsNoTracking()
					.SingleOrDefault(p => p.FileId == fileId.Value && p.Name == name);
				// A missing series and a missing object both return null rather than throwing.
				if (series == null)
					return null;

				var @object = context.omDataObjects
					.AsNoTracking()
					.SingleOrDefault(p => p.SeriesId == series.Id);
				if (@object == null)
					return null;

				return DeserializePortfolio(@object.Data, true);
			}
		}

		private Portfolio DeserializePortfolio(byte [] data, bool register)
		{
			using (var stream = new MemoryStream(data))
			{
				// The cast expects the stream to hold a Portfolio; any other type stored in this
				// file fails here with an InvalidCastException.
				var portfolio = (Portfolio)framework.StreamerManager.Deserialize(new BinaryReader(stream));

				if (register)
					base.Register(portfolio);

				return portfolio;
			}
		}

		public override void Save(Portfolio portfolio)
		{
			// Get the streamer 
			var streamer = framework.StreamerManager.GetStreamer(typeof(Portfolio));

			using (var context = new BrireToDbContext(connectionString))
			{
				// Get or create the series
				var series = context.omDataSeries.SingleOrDefault(p => p.FileId == fileId.Value &&
																		p.Name == portfolio.Name);
				if (series == null)
				{
					series = new omDataSeries(fileId.Value, portfolio.Name);
					context.omDataSeries.Add(series);
					// Saved at once so the new series has its Id before the data object refers to
					// it; the later save writes the object.
					context.SaveChanges();
				}
				
				// Get or create the object
				var @object = context.omDataObjects.SingleOrDefault(p => p.SeriesId == series.Id);
				if (@object == null)
				{
					@object = new omDataObject(series.Id, DateTime.MinValue, streamer.typeId, 0, new byte[0]);
					context.omDataObjects.Add(@object);
				}

				// Update date and version
				@object.SetDateTime(DateTime.Now);
				// The version comes from the streamer registered for Portfolio and is stored next
				// to the bytes that streamer writes.
				@object.SetVersion(streamer.GetVersion(null));

				// Serialize the portfolio
				using (var stream = new MemoryStream())
				{
					framework.StreamerManager.Serialize(new BinaryWriter(stream), portfolio);
					@object.SetData(stream.ToArray());
				}

				context.SaveChanges();
			}
		}

	}
}
