/*
 * Keeps terms-and-conditions text for one area, with an enabled flag and UTC timestamps. Unlike
 * BankAccount, the constructor generates its own Guid id instead of taking one from the caller.
 */
using System;
using BrireTo.Model.Utils.SmartEnums;

namespace BrireTo.Model.Entities.Settings.TermsAndConditions
{
    public class TermsAndConditions
    {
        protected TermsAndConditions()
        {
        }

        public TermsAndConditions(TermsAndConditionsArea area, bool isEnabled, string content)
        {
            Id = Guid.NewGuid();
            CreatedAt = DateTime.UtcNow;
            ModifiedAt = DateTime.UtcNow;
            IsEnabled = isEnabled;
            Area = area;
            Content = content;
        }

        public Guid Id { get; private set; }
        public DateTime CreatedAt { get; private set; }
        public DateTime ModifiedAt { get; private set; }
        public bool IsEnabled { get; private set; }
        public TermsAndConditionsArea Area { get; private set; }
        public string Content { get; private set; }

        /// <summary>
        /// Id, Area and CreatedAt stay fixed. Only the flag and content change, and ModifiedAt
        /// moves to the current UTC time.
        /// </summary>
        public void Update(bool isEnabled, string content)
        {
            ModifiedAt = DateTime.UtcNow;
            IsEnabled = isEnabled;
            Content = content;
        }
    }
}
