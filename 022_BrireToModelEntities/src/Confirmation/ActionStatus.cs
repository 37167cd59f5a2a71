/*
 * Lifecycle states of an ActionToConfirm as an integer SmartEnum with spaced values: 1, 100, 150,
 * 200, 500 and 600. ActionToConfirm starts every action at Created and treats Confirmed, Failed
 * and Expired as complete.
 */
using Ardalis.SmartEnum;

namespace BrireTo.Model.Entities.Confirmation
{
    public sealed class ActionStatus : SmartEnum<ActionStatus>
    {
        private ActionStatus(string name, int value)
            : base(name, value)
        {
        }

        public static readonly ActionStatus Created = new ActionStatus("Created", 1);
        public static readonly ActionStatus WaitingConfirmation = new ActionStatus("WaitingConfirmation", 100);
        public static readonly ActionStatus Executing = new ActionStatus("Executing", 150);
        public static readonly ActionStatus Confirmed = new ActionStatus("Confirmed", 200);
        public static readonly ActionStatus Failed = new ActionStatus("Failed", 500);
        public static readonly ActionStatus Expired = new ActionStatus("Expired", 600);
    }
}
