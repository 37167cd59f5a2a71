/*
 * omUser models an account tied to an identity user through AspNetUserId, with name/value items,
 * configuration records, settings and data file permission records, and raises an AccountCreated
 * event through its base class. A default account is built from the id alone, while a named
 * account also stores a "Base Currency" item. The extension methods read that currency from the
 * account's own items or from its group's items. Copy clones a template account for another user
 * id, copying its child rows before raising the creation event.
 */
using EnsureThat;
using BrireTo.Model.Entities.Payments;
using BrireTo.Model.Entities.Users.Events;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrireTo.Model.Entities.Users
{
    public class omUser : EntityWithEvents
    {
        /// <summary>
        /// The protected constructor only fills the four collections, so both public constructors
        /// chain to it before setting fields or adding items.
        /// </summary>
        protected omUser() {
            Items = new HashSet<omUserItem>();
            ConfigurationRecords = new HashSet<omConfigurationRecord>();
            ConfigurationSettings = new HashSet<omConfigurationSetting>();
            DataFilePermissionRecords = new HashSet<omDataFilePermissionRecord>();
        }

        /// <summary>
        /// Builds the default account with the fixed name "Main Account", IsDefault true, UserType
        /// 1 and no currency item.
        /// </summary>
        public omUser(String aspNetUserId) : this()
        {
            EnsureArg.IsNotNullOrEmpty(aspNetUserId, nameof(aspNetUserId));

            AspNetUserId = aspNetUserId;
            Account = "Main Account";
            IsDefault = true;
            UserType = 1;
        }

        /// <summary>
        /// Builds a non-default account whose base currency is kept as a "Base Currency" item, the
        /// exact name the GetCurrency methods look up.
        /// </summary>
        public omUser(String aspNetUserId, String account, String baseCurrency) : this()
        {
            EnsureArg.IsNotNullOrEmpty(aspNetUserId,nameof(aspNetUserId));
            EnsureArg.IsNotNullOrEmpty(account, nameof(account));
            EnsureArg.IsNotNullOrEmpty(baseCurrency, nameof(baseCurrency));

            AspNetUserId = aspNetUserId;
            Account = account;
            IsDefault = false;
            UserType = 1;
            Items.Add(new omUserItem() { Name = "Base Currency", Value = baseCurrency });
        }

        #region Properties

        public Int32 Id { get; private set; }

        public String AspNetUserId { get; private set; }
        public String Account { get; set; }
        public Boolean IsDefault { get; set; }
        public String DepositAddress { get; set; }


        public Byte UserType { get; set; }


        public Int32? GroupId { get; set; }


        #endregion

        #region Navigation Properties

        public virtual User AspNetUser { get; private set; }
        public virtual omUserGroup Group { get; private set; }
        public virtual ICollection<omUserItem> Items { get; private set; }
        public virtual ICollection<omConfigurationRecord> ConfigurationRecords { get; private set; }
        public virtual ICollection<omConfigurationSetting> ConfigurationSettings { get; private set; }
        public virtual ICollection<omDataFilePermissionRecord> DataFilePermissionRecords { get; private set; }

        #endregion
        public void RaiseAccountCreatedEvent() { 
            RaiseEvent(new AccountCreated(AspNetUserId, Account, DateTime.UtcNow));
        }


        public override string ToString() => Account; 
        public override String GetIdAsString() => Id.ToString();

    }



    public static class omUserExtensions {


        /// <summary>
        /// Reads the account's own "Base Currency" item and falls back to defaultCurrency.Value
        /// when no item has that name; the group is not consulted here.
        /// </summary>
        public static String GetCurrency(this omUser user, Currency defaultCurrency) {
            EnsureArg.IsNotNull(user, nameof(user));
            EnsureArg.IsNotNull(defaultCurrency, nameof(defaultCurrency));

            return user.Items.FirstOrDefault(item => item.Name == "Base Currency")?.Value ?? defaultCurrency.Value;
        }

        /// <summary>
        /// This overload has no fallback. When the account has a group, only the group's items are
        /// searched, so a currency stored on the account itself is ignored; a missing item on the
        /// searched side ends in an exception.
        /// </summary>
        public static Currency GetCurrency(this omUser user) {
            EnsureArg.IsNotNull(user, nameof(user));

            String value = null;

            if (user.Group == null)
            { //group is null if there is default user
                value = user.Items.FirstOrDefault(item => item.Name == "Base Currency")?.Value;
            }
            else
            {
                value = user.Group.Items.FirstOrDefault(item => item.Name == "Base Currency")?.Value;
            }

            if (value is null) throw new Exceptions.BrireToException($"Currency for account {user.Id} is not set.");

            return Currency.FromValue(value);
        }


        /// <summary>
        /// Copy carries over only the configuration records whose Key is one of these names; all
        /// other records stay with the template.
        /// </summary>
        private static readonly IReadOnlyCollection<String> ConfigurationRecordNames = new HashSet<String>
        {
            "BrireTo.Configurations.Configuration",
            "BrireTo.XmlProviderManagerSettings",
        };



        /// <summary>
        /// With isDefault true, the copy is a new default account ("Main Account", UserType 1)
        /// whatever the template's name and type. With false, it takes the template's Account and
        /// UserType. The user id is checked by the omUser constructor.
        /// </summary>
        public static omUser Copy(this omUser template, String userId, Boolean isDefault = true) {
            EnsureArg.IsNotNull(template, nameof(template));

            omUser copiedUser;

            if (isDefault == false) { 
                copiedUser = new omUser(userId) { Account = template.Account, IsDefault = false, UserType = template.UserType };
            }
            else {
                copiedUser = new omUser(userId);
            }

            // Only a non-default copy of a UserType 4 template gets a suffix. For example,
            // "Trading" becomes "Trading [<local time>]", using local time rather than UTC.
            if (copiedUser.IsDefault == false && copiedUser.UserType == 4)
            {
                copiedUser.Account = template.Account + " [" + DateTime.Now.ToString() +"]";
            }

            foreach (var record in template.ConfigurationRecords.Where(record => ConfigurationRecordNames.Contains(record.Key))) { 
                copiedUser.ConfigurationRecords.Add(new omConfigurationRecord() { Key = record.Key, Value = record.Value, ReadOnly = record.ReadOnly });
            }

            foreach (var setting in template.ConfigurationSettings) { 
                copiedUser.ConfigurationSettings.Add(new omConfigurationSetting() { Placeholder = setting.Placeholder, Value = setting.Value });
            }

            foreach (var dataFilePermissionRecord in template.DataFilePermissionRecords) { 
                copiedUser.DataFilePermissionRecords.Add(new omDataFilePermissionRecord() { ServerId = dataFilePermissionRecord.ServerId, Permission = dataFilePermissionRecord.Permission});
            }

            // Items are copied as new objects, so a template's "Base Currency" item gives the copy
            // the same currency.
            foreach (var item in template.Items)
            {
                copiedUser.Items.Add(new omUserItem() { Name = item.Name, Value = item.Value });
            }


            // The event is raised last, so it carries the final Account name, including any
            // suffix.
            copiedUser.RaiseAccountCreatedEvent();


            return copiedUser;
        }



    }
}
