/*
 * Indexes each OrderRecord four ways, by order Id, correlation ID, order reference ID and optional
 * sequence number, so a record can be looked up by any of these keys. Add and Remove update every
 * index together, keeping all four maps pointing at the same record objects.
 */
using Bloomberglp.Blpapi;
using System;
using System.Collections.Generic;

namespace BrireTo.BBG.API
{
    /// <summary>
    /// Keeps track of orders with dictionaries for easy lookup by different IDs.
    /// </summary>
    class OrderRecordSet
    {
        Dictionary<Int32, OrderRecord> recordsByOrderId;
        Dictionary<CorrelationID, OrderRecord> recordsByCorrelationID;
        Dictionary<String, OrderRecord> recordsByOrdRefID;
        /// <summary>
        /// Only records with a sequence value appear here; the others are reachable through the
        /// other three maps.
        /// </summary>
        Dictionary<Int32, OrderRecord> recordsBySequence;

        public OrderRecordSet()
        {
            this.recordsByOrderId = new Dictionary<int, OrderRecord>();
            this.recordsByCorrelationID = new Dictionary<CorrelationID, OrderRecord>();
            this.recordsByOrdRefID = new Dictionary<string, OrderRecord>();
            this.recordsBySequence = new Dictionary<int, OrderRecord>();
        }

        /// <summary>
        /// Dictionary.Add throws on a null or already present key, and maps filled before that
        /// point keep the record, so each identifier must be unique across the set.
        /// </summary>
        public void Add(OrderRecord record)
        {
            this.recordsByOrderId.Add(record.Order.Id, record);
            this.recordsByCorrelationID.Add(record.CorrelationID, record);
            this.recordsByOrdRefID.Add(record.OrdRefID, record);
            if (record.Sequence.HasValue)
                this.recordsBySequence.Add(record.Sequence.Value, record);
        }

        /// <summary>
        /// Keys are read from the record's current properties, so they must still match the values
        /// it had when added. Dictionary.Remove ignores absent keys, so removing an unknown record
        /// does nothing.
        /// </summary>
        public void Remove(OrderRecord record)
        {
            this.recordsByOrderId.Remove(record.Order.Id);
            this.recordsByCorrelationID.Remove(record.CorrelationID);
            this.recordsByOrdRefID.Remove(record.OrdRefID);
            if (record.Sequence.HasValue)
                this.recordsBySequence.Remove(record.Sequence.Value);
        }

        /// <summary>
        /// Each lookup returns false with a default record when the key is absent.
        /// </summary>
        public Boolean TryGetByOrderId(Int32 orderId, out OrderRecord record)
        {
            return this.recordsByOrderId.TryGetValue(orderId, out record);
        }

        public Boolean TryGetByCorrelationID(CorrelationID correlationID, out OrderRecord record)
        {
            return this.recordsByCorrelationID.TryGetValue(correlationID, out record);
        }

        public Boolean TryGetByOrdRefID(String ordRefID, out OrderRecord record)
        {
            return this.recordsByOrdRefID.TryGetValue(ordRefID, out record);
        }

        public Boolean TryGetBySequence(Int32 sequence, out OrderRecord record)
        {
            return this.recordsBySequence.TryGetValue(sequence, out record);
        }
    }
}
