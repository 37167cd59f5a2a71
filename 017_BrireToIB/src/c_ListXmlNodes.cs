/*
 * Maps the XML documents for account aliases, groups and allocation profiles onto typed node
 * classes. Each document class is built with its root name. Once loaded, it enumerates its child
 * nodes as one node type. Each node class names its element through NodeName and reads named
 * children as typed values through XmlNodeBase helpers. AccountManager loads these documents and
 * walks them to build its account, group and profile lists.
 */
using System.Collections;
using BrireTo.Xml;

namespace BrireTo.IB
{
    internal class AccountAliasXmlNode : XmlNodeBase
    {
        public AccountAliasXmlNode() : base() { }

        public override string NodeName
        {
            get { return "AccountAlias"; }
        }

        public StringValueXmlNode Account
        {
            // Reads the child named "account". LoadAliases uses its value as the lookup name,
            // which must already exist in the account list.
            get { return this.GetStringValueNode("account"); }
        }

        public StringValueXmlNode Alias
        {
            get { return this.GetStringValueNode("alias"); }
        }
    }

    internal class AccountGroupXmlNode : XmlNodeBase
    {
        public AccountGroupXmlNode() : base() { }

        public override string NodeName
        {
            get { return "Group"; }
        }

        public StringValueXmlNode Name
        {
            get { return this.GetStringValueNode("name"); }
        }

        public EnumValueXmlNode<FaMethod> DefaultMethod
        {
            // Read through the generic enum node as an FaMethod. AccountManager passes its Value
            // straight to the AccountGroup constructor.
            get { return this.GetChildNode<EnumValueXmlNode<FaMethod>>("defaultMethod"); }
        }

        public ListOfAccts Accounts
        {
            // Fetched by type with no element name, unlike the named children above. Its String
            // entries give the member account names.
            get { return this.GetChildNode<ListOfAccts>(); }
        }
    }

    internal class AllocationProfileXmlNode : XmlNodeBase
    {
        public AllocationProfileXmlNode() : base() { }

        public override string NodeName
        {
            get { return "AllocationProfile"; }
        }

        public StringValueXmlNode Name
        {
            get { return this.GetStringValueNode("name"); }
        }

        public Int32ValueXmlNode Type
        {
            // An integer that LoadProfiles wraps in an AllocationProfileType.
            get { return this.GetInt32ValueNode("type"); }
        }

        public ListOfAllocations Allocations
        {
            get { return this.GetChildNode<ListOfAllocations>(); }
        }
    }

    internal class AllocationXmlNode : XmlNodeBase
    {
        public AllocationXmlNode() : base() { }

        public override string NodeName
        {
            get { return "Allocation"; }
        }

        public StringValueXmlNode Account
        {
            // The element is named "acct" here, not "account" as in the alias node.
            get { return this.GetStringValueNode("acct"); }
        }

        public DoubleValueXmlNode Amount
        {
            get { return this.GetDoubleValueNode("amount"); }
        }
    }

    internal class ListOfAccountAliases : XmlDocumentBase, IEnumerable
    {
        public ListOfAccountAliases() : base("aliases") { }

        /// <summary>
        /// Declared new to hide the base GetEnumerator, so a foreach over this type yields
        /// AccountAliasXmlNode items.
        /// </summary>
        public new IEnumerator GetEnumerator()
        {
            return this.GetChildNodes<AccountAliasXmlNode>().GetEnumerator();
        }
    }
    
    /// <summary>
    /// A list node whose String entries each give one account name.
    /// </summary>
    internal class ListOfAccts : ListXmlNode<StringXmlNode>
    {
        public ListOfAccts() : base() { }
        
        public override string NodeName
        {
            get { return "ListOfAccts"; }
        }
    }

    internal class ListOfAllocationProfiles : XmlDocumentBase, IEnumerable
    {
        public ListOfAllocationProfiles() : base("profiles") { }

        public new IEnumerator GetEnumerator()
        {
            return this.GetChildNodes<AllocationProfileXmlNode>().GetEnumerator();
        }
    }

    internal class ListOfAllocations : ListXmlNode<AllocationXmlNode>
    {
        public ListOfAllocations() : base() { }
        
        public override string NodeName
        {
            get { return "ListOfAllocations"; }
        }
    }

    internal class ListOfGroups : XmlDocumentBase, IEnumerable
    {
        public ListOfGroups() : base("groups") { }

        public new IEnumerator GetEnumerator()
        {
            return this.GetChildNodes<AccountGroupXmlNode>().GetEnumerator();
        }
    }

    internal class StringXmlNode : XmlNodeBase
    {
        public StringXmlNode() : base() { }

        public override string NodeName
        {
            get { return "String"; }
        }

        public string Value
        {
            // Returns the node's own text through GetStringValue. LoadGroups matches it against
            // the account names.
            get { return this.GetStringValue(); }
        }
    }
}
