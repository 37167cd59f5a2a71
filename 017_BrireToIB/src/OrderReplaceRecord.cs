/*
 * Pairs an existing order with an ExecutionCommand. The base constructor resets AvgPx, CumQty and
 * LeavesQty rather than copying them.
 */
namespace BrireTo.IB
{
    internal class OrderReplaceRecord : OrderRecord
    {
        public OrderReplaceRecord(OrderRecord record, ExecutionCommand command)
            : base(record.OrderId, record.Contract, record.Order)
        {
            this.Command = command;
        }

        public ExecutionCommand Command { get; private set; }
    }
}
