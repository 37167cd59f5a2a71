/*
 * Passes user command strings to the framework's service pipe through one event queue, created on
 * the first command. That queue is opened with an OnQueueOpened event and added to the pipe; on
 * later commands, if the pipe is empty, the same queue is added again. Each command is then
 * enqueued as an OnUserCommand.
 */
using BrireTo;
using BrireTo.PCC;

namespace TorleTor
{
    class QuantControllerMonitor : QuantControllerMonitorBase
    {
        Framework framework;

        EventQueue commandQueue;

        public QuantControllerMonitor(Framework framework)
        {
            this.framework = framework;
            commandQueue = null;
        }

        public override void OnCommand(string command)
        {
            if (commandQueue == null)
            {
                commandQueue = new EventQueue(
                     4,
                     0,
                     2,
                     100000);
                commandQueue.Enqueue(new OnQueueOpened(commandQueue));
                framework.EventBus.ServicePipe.Add(commandQueue);
            }
            else if (framework.EventBus.ServicePipe.Count == 0)
            {
                framework.EventBus.ServicePipe.Add(commandQueue);
            }
            commandQueue.Enqueue(new OnUserCommand(command));
        }
    }
}
