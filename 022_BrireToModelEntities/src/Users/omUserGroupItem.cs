/*
 * omUserGroupItem holds one name/value pair of a group; GetCurrency reads the pair named "Base
 * Currency" when an account belongs to a group.
 */
using EnsureThat;
using System;

namespace BrireTo.Model.Entities.Users
{
    public class omUserGroupItem
    {
        public omUserGroupItem(String name, String value) {
            SetName(name);
            SetValue(value);
        }
        protected omUserGroupItem() { }

        public void SetName(String name) {
            EnsureArg.IsNotNullOrWhiteSpace(name, nameof(name));

            Name = name;
        }

        public void SetValue(String value) {
            // An empty value passes and only null is refused, while the name must contain
            // non-whitespace text.
            EnsureArg.IsNotNull(value, nameof(value));

            Value = value;
        }

        #region Properties


        public Int32 Id { get; private set; }
        public Int32 GroupId { get; private set; }

        public String Name { get; private set; }
        public String Value { get; private set; }

        #endregion
    }
}
