/*
 * Base for a user's payment contacts. It validates and stores the name, company flag and currency,
 * and assigns a new Guid and UTC timestamps. It lets callers soft-delete a contact or enable and
 * disable it; Delete and SetEnabled change ModifiedAt only when the state actually changes.
 * GetName picks the legal name for a company, and first name plus last name for a person.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using EnsureThat;

namespace BrireTo.Model.Entities.Payments.Contacts
{
    public abstract class PaymentContact
    {
        public PaymentContact(string userId, string firstName, string lastName, string legalName,
                bool isCompany, Currency currency)
        {
            // A company needs only a legal name, and a person needs only first and last names; the
            // other name fields are stored as given, possibly null.
            if (isCompany)
            {
                EnsureArg.IsNotNullOrWhiteSpace(legalName, nameof(legalName));
            }
            else
            {
                EnsureArg.IsNotNullOrWhiteSpace(firstName, nameof(firstName));
                EnsureArg.IsNotNullOrWhiteSpace(lastName, nameof(lastName));
            }

            EnsureArg.IsNotNull(currency, nameof(currency));

            Id = Guid.NewGuid();
            // A single UTC reading is assigned to both, so a new contact has CreatedAt equal to
            // ModifiedAt.
            CreatedAt = ModifiedAt = DateTime.UtcNow;

            UserId = userId;
            FirstName = firstName;
            LastName = lastName;
            LegalName = legalName;
            IsCompany = isCompany;
            Currency = currency;
        }

        protected PaymentContact()
        {
            // Required by EntityFramework
        }

        public Guid Id { get; private set; }
        public DateTime CreatedAt { get; private set; }
        public DateTime ModifiedAt { get; private set; }
        public string UserId { get; private set; }

        public string FirstName { get; private set; }
        public string LastName { get; private set; }
        public string LegalName { get; private set; }
        public bool IsCompany { get; private set; }
        public Currency Currency { get; private set; }

        public bool IsDeleted { get; private set; }
        public bool IsEnabled { get; private set; }
        public string Group { get; set; }

        public void Delete()
        {
            if (IsDeleted) return;
            IsDeleted = true;
            ModifiedAt = DateTime.UtcNow;
        }

        public void SetEnabled(bool enabled)
        {
            if (IsEnabled == enabled) return;
            IsEnabled = enabled;
            ModifiedAt = DateTime.UtcNow;
        }

        /// <summary>
        /// For a person with first name A and last name B this returns "A B"; for a company only
        /// LegalName is used.
        /// </summary>
        public string GetName() => IsCompany ? LegalName : $"{FirstName} {LastName}";

        public virtual ICollection<PaymentContactUsage> Usage { get; private set; }
    }
}
