/*
 * States of a whole statements generation task: InProgress, Finished or Canceled. New tasks begin
 * InProgress, and each member's name equals its value.
 */
using BrireTo.Model.Utils.SmartEnums;

namespace BrireTo.Model.Entities.Statements
{
    public class StatementsGenerationTaskStatus : StringSmartEnumBase<StatementsGenerationTaskStatus>
    {
        public static readonly StatementsGenerationTaskStatus InProgress = new(nameof(InProgress), nameof(InProgress));
        public static readonly StatementsGenerationTaskStatus Finished = new(nameof(Finished), nameof(Finished));
        public static readonly StatementsGenerationTaskStatus Canceled = new(nameof(Canceled), nameof(Canceled));

        private StatementsGenerationTaskStatus(string name, string value) : base(name, value)
        {
        }
    }
}
