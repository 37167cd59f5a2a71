/*
 * Tree node for an execution simulator that snapshots the simulator's settable properties into
 * ExecutionSimulatorSettings once, at construction.
 */
namespace BrireTo.Controls
{
    // *************************************************************************//
    //                           ExecutionSimulatorNode
    // *************************************************************************//
    class ExecutionSimulatorNode : ObjectNode
    {
        public ExecutionSimulatorNode(IExecutionSimulator executionSimulator)
            : base("Execution Simulator", 6)
        {
            ExecutionSimulatorSettings = new ExecutionSimulatorSettings(executionSimulator);
        }

        public ExecutionSimulatorSettings ExecutionSimulatorSettings { get; private set; }
    }
}
