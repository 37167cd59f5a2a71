/*
 * Holds a default order allocation in one of three forms (single account, manual profile, or
 * automatic group with a method) and converts it to and from text. AllocationType decides which of
 * the other fields mean anything. ToString builds a readable summary. ToDataStr and
 * LoadFromDataStr write and read a pipe-separated record whose field order depends on that type.
 * Reset sets the defaults and is run by the constructor and before every load, so fields the
 * record does not carry always come back at their defaults.
 */
using System;
using System.Collections.Generic;

namespace BrireTo.IB
{
    class DefaultAllocation
    {
        /// <summary>
        /// Fields are joined and split on this character. A name that contains it would shift the
        /// following fields when the record is read back.
        /// </summary>
        const string DATA_STRING_SEPARATOR = "|";

        AllocationType allocationType;
        string accountName, profileName, groupName;
        FaMethod method;
        double percentage;

        public DefaultAllocation()
        {
            Reset();
        }

        public AllocationType AllocationType
        {
            get
            {
                return allocationType;
            }
            set
            {
                allocationType = value;
            }
        }

        public string AccountName
        {
            get
            {
                return accountName;
            }
            set
            {
                accountName = value;
            }
        }

        public string ProfileName
        {
            get
            {
                return profileName;
            }
            set
            {
                profileName = value;
            }
        }

        public string GroupName
        {
            get
            {
                return groupName;
            }
            set
            {
                groupName = value;
            }
        }

        public FaMethod Method
        {
            get
            {
                return method;
            }
            set
            {
                method = value;
            }
        }

        public double Percentage
        {
            get
            {
                return percentage;
            }
            set
            {
                percentage = value;
            }
        }

        /// <summary>
        /// Only the fields relevant to the current type are listed, joined with "; ". For example,
        /// Automatic with group "G1", PctChange and 50 gives "Group=G1; Method=PctChange;
        /// Percentage=50". A type matched by no case gives an empty string.
        /// </summary>
        public override string ToString()
        {
            List<string> list = new List<string>();

            switch (allocationType)
            {
                case AllocationType.SingleAccount:
                    list.Add(string.Format("Account={0}", accountName));
                    break;
                case AllocationType.Manual:
                    list.Add(string.Format("Allocation Profile={0}", profileName));
                    break;
                case AllocationType.Automatic:
                    list.Add(string.Format("Group={0}", groupName));
                    list.Add(string.Format("Method={0}", method));
                    if (method == FaMethod.PctChange)
                    {
                        list.Add(string.Format("Percentage={0}", percentage));
                    }
                    break;
            }

            return string.Join("; ", list.ToArray());
        }

        /// <summary>
        /// The first field is the enum name, followed by the same fields ToString shows, in the
        /// same order. The example above gives "Automatic|G1|PctChange|50". The percentage is
        /// written with the current culture's number format.
        /// </summary>
        public string ToDataStr()
        {
            List<string> sl = new List<string>();
            sl.Add(allocationType.ToString());
            switch (allocationType)
            {
                case AllocationType.SingleAccount:
                    sl.Add(accountName);
                    break;
                case AllocationType.Manual:
                    sl.Add(profileName);
                    break;
                case AllocationType.Automatic:
                    sl.Add(groupName);
                    sl.Add(method.ToString());
                    if (method == FaMethod.PctChange)
                    {
                        sl.Add(percentage.ToString());
                    }
                    break;
            }

            return string.Join(DATA_STRING_SEPARATOR, sl.ToArray());
        }

        /// <summary>
        /// This reverses ToDataStr by position: the enum name in field 0, then fields 1 to 3
        /// according to the type. The percentage is parsed with the current culture, matching how
        /// it was written.
        /// </summary>
        public void LoadFromDataStr(string data)
        {
            Reset();
            // Any failure is swallowed, for example null data, too few fields, an unknown enum
            // name or a bad number. Fields assigned before the failure keep their new values, and
            // the rest stay at the defaults Reset set.
            try
            {
                // StringSplitOptions.None keeps empty fields, so an empty account or group name
                // still holds its position.
                string[] dat = data.Split(new string[] { DATA_STRING_SEPARATOR }, StringSplitOptions.None);
                allocationType = (AllocationType)Enum.Parse(typeof(AllocationType), dat[0]);
                switch (allocationType)
                {
                    case AllocationType.SingleAccount:
                        accountName = dat[1];
                        break;
                    case AllocationType.Manual:
                        profileName = dat[1];
                        break;
                    case AllocationType.Automatic:
                        groupName = dat[1];
                        method = (FaMethod)Enum.Parse(typeof(FaMethod), dat[2]);
                        if (method == FaMethod.PctChange)
                        {
                            percentage = double.Parse(dat[3]);
                        }
                        break;
                }
            }
            catch { }
        }

        /// <summary>
        /// Sets the defaults: a single account, empty names, an Undefined method and a zero
        /// percentage.
        /// </summary>
        public void Reset()
        {
            allocationType = AllocationType.SingleAccount;
            accountName = "";
            profileName = "";
            groupName = "";
            method = FaMethod.Undefined;
            percentage = 0.0;
        }
    }
}
