/*
 * Maps the update feed's XML onto typed nodes: a "data" root holding "releases", each "release"
 * with version, date and url86/url64 attributes, and a "notes" list of "note" text elements.
 * UpdateManager reads these nodes to build ReleaseInfo objects.
 */
using System;
using BrireTo.Xml;

namespace BrireTo.Shared
{
    #region DataXmlDocument

    class DataXmlDocument : XmlDocumentBase
    {
        #region Constructors

        public DataXmlDocument() : base("data")
        {
        }

        #endregion

        #region Properties

        public ReleaseListXmlNode Releases
        {
            get { return GetChildNode<ReleaseListXmlNode>(); }
        }

        #endregion
    }

    #endregion

    #region NoteListXmlNode

    class NoteListXmlNode : ListXmlNode<NoteXmlNode>
    {
        #region Properties

        public override string NodeName
        {
            get { return "notes"; }
        }

        #endregion
    }

    #endregion

    #region NoteXmlNode

    class NoteXmlNode : XmlNodeBase
    {
        #region Properties

        public override string NodeName
        {
            get { return "note"; }
        }

        public string Text
        {
            get { return GetStringValue(); }
        }

        #endregion
    }

    #endregion

    #region ReleaseListXmlNode

    class ReleaseListXmlNode : ListXmlNode<ReleaseXmlNode>
    {
        #region Properties

        public override string NodeName
        {
            get { return "releases"; }
        }

        #endregion
    }

    #endregion

    #region ReleaseXmlNode

    class ReleaseXmlNode : XmlNodeBase
    {
        #region Properties

        public override string NodeName
        {
            get { return "release"; }
        }

        public Version Version
        {
            // Parsed again on every access. A missing or malformed version attribute makes the
            // Version constructor throw, which fails the whole feed read.
            get { return new Version(GetStringAttribute("version")); }
        }

        public DateTime Date
        {
            get { return GetDateTimeAttribute("date"); }
        }

        /// <summary>
        /// Each access builds a new Uri. A null attribute value gives null, and a malformed address
        /// throws UriFormatException.
        /// </summary>
        public Uri Url86
        {
            get
            {
                // Url64 below follows the same null-or-Uri rule, using the "url64" attribute.
                string uri = GetStringAttribute("url86");

                if (uri != null)
                    return new Uri(uri);
                else
                    return null;
            }
        }

        public Uri Url64
        {
            get
            {
                string uri = GetStringAttribute("url64");

                if (uri != null)
                    return new Uri(uri);
                else
                    return null;
            }
        }

        public NoteListXmlNode Notes
        {
            get { return GetChildNode<NoteListXmlNode>(); }
        }

        #endregion
    }

    #endregion
}
