/*
 * omUserGroup is a named group with a description and a set of name/value items; both setters
 * check their input before storing it.
 */
using EnsureThat;
using System;
using System.Collections.Generic;

namespace BrireTo.Model.Entities.Users
{
    public class omUserGroup
    {

        public omUserGroup(String name, String description) : this()
        {
            SetName(name);
            SetDescription(description);
        }

        protected omUserGroup() => Items = new HashSet<omUserGroupItem>();

        public void SetName(String name) {
            EnsureArg.IsNotNullOrWhiteSpace(name, nameof(name));

            Name = name;
        }

        public void SetDescription(String description) {
            // Description may be empty or whitespace and only null is rejected, unlike Name, which
            // must contain non-whitespace text.
            EnsureArg.IsNotNull(description, nameof(description));

            Description = description;
        }
        #region Properties


        public Int32 Id { get; private set; }

        public String Name { get; private set; }
        public String Description { get; private set; }
        #endregion
        #region Navigation Properties
        public virtual ICollection<omUserGroupItem> Items { get; private set; }
        #endregion
    }
}
