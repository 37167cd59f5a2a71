using EnsureThat;

namespace BrireTo.Model.Entities.Users
{
    /// <summary>
    /// A named group of users sharing read-only configuration records.
    /// </summary>
    public class ConfigurationGroup
    {
        public int Id { get; private set; }
        public string Name { get; private set; }
        public string Description { get; private set; }
    }

    /// <summary>
    /// A configuration document (XML) of a group under a key; a group's record wins over a user's.
    /// </summary>
    public class ConfigurationGroupRecord
    {
        public int Id { get; private set; }
        public int GroupId { get; private set; }
        public string Key { get; private set; }
        public string Value { get; private set; }
    }

    /// <summary>
    /// A configuration document (XML) of one user under a key.
    /// </summary>
    public class ConfigurationRecord
    {
        public ConfigurationRecord(User user, string key, string value, bool readOnly)
        {
            EnsureArg.IsNotNull(user, nameof(user));
            EnsureArg.IsNotNullOrEmpty(key, nameof(key));
            EnsureArg.IsNotNull(value, nameof(value));

            UserId = user.Id;
            Key = key;
            Value = value;
            ReadOnly = readOnly;
        }

        protected ConfigurationRecord()
        {
            // For EF
        }

        public int Id { get; private set; }
        public string UserId { get; private set; }
        public string Key { get; private set; }
        public string Value { get; private set; }
        public bool ReadOnly { get; private set; }

        public void SetValue(string value)
        {
            EnsureArg.IsNotNull(value, nameof(value));

            Value = value;
        }
    }

    /// <summary>
    /// A placeholder replaced by its value in configuration documents; with no user it applies to all.
    /// </summary>
    public class ConfigurationSetting
    {
        public int Id { get; private set; }
        public string UserId { get; private set; }
        public string Placeholder { get; private set; }
        public string Value { get; private set; }
    }

    /// <summary>
    /// A configuration document of one account (omUser).
    /// </summary>
    public class omConfigurationRecord
    {
        public int Id { get; private set; }
        public int UserId { get; private set; }
        public string Key { get; set; }
        public string Value { get; set; }
        public bool ReadOnly { get; set; }
    }

    /// <summary>
    /// A placeholder and its value for one account (omUser).
    /// </summary>
    public class omConfigurationSetting
    {
        public int Id { get; private set; }
        public int UserId { get; private set; }
        public string Placeholder { get; set; }
        public string Value { get; set; }
    }

    /// <summary>
    /// The permission of one account (omUser) on a data server.
    /// </summary>
    public class omDataFilePermissionRecord
    {
        public int Id { get; private set; }
        public int UserId { get; private set; }
        public int ServerId { get; set; }
        public byte Permission { get; set; }
    }
}
