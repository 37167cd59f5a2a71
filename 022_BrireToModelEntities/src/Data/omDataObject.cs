/*
 * One binary data point in a series: a timestamp, a type byte, a version byte and a raw byte
 * array. SeriesId links it to its omDataSeries. After creation only the timestamp, version and
 * data change, through the Set methods, while SeriesId and TypeId stay fixed.
 */
using System;
using EnsureThat;

namespace BrireTo.Model.Entities.Data
{
    public class omDataObject
    {
        protected omDataObject()
        {
        }

        public omDataObject(
            int seriesId,
            DateTime datetime,
            byte typeId,
            byte version,
            byte[] data
        )
        {
            // SeriesId must be 1 or more. The data array may be empty but not null.
            EnsureArg.IsGte(seriesId, 1);
            EnsureArg.IsNotNull(data);

            SeriesId = seriesId;
            DateTime = datetime;
            TypeId = typeId;
            Version = version;
            Data = data;
        }

        public long Id { get; private set; }
        public int SeriesId { get; private set; }
        public DateTime DateTime { get; private set; }
        public byte TypeId { get; private set; }
        public byte Version { get; private set; }
        public byte[] Data { get; private set; }

        public virtual omDataSeries Series { get; private set; }

        public void SetDateTime(DateTime datetime)
        {
            DateTime = datetime;
        }

        public void SetVersion(byte version)
        {
            Version = version;
        }

        /// <summary>
        /// Keeps the caller's array reference, so later changes to that array show through Data.
        /// </summary>
        public void SetData(byte[] data)
        {
            EnsureArg.IsNotNull(data);

            Data = data;
        }
    }
}
