/*
 * omUserItem is one name/value pair of an account, with no checks on either value.
 */
using System;

namespace BrireTo.Model.Entities.Users
{
    public class omUserItem
    {

        #region Properties

        public Int32 Id { get; private set; }

        public Int32 UserId { get; private set; }

        public String Name { get; set; }
        public String Value { get; set; }

        #endregion

    }
}
