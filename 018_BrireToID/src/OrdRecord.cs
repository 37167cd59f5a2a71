/*
 * Stores an execution command's order together with an execution instruction string.
 */
namespace BrireTo.ID
{
    internal class OrdRecord : BrireTo.Providers.OrderRecord
    {
        public OrdRecord(ExecutionCommand command, string execInst)
            : base(command.Order)
        {
            ExecInst = execInst;
        }

        public string ExecInst { get; private set; }
    }
}
