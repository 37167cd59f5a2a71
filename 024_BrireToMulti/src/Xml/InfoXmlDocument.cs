/*
 * XML document rooted at "info" that holds a single property-list child.
 */
namespace BrireTo.Multi.Xml
{
	internal class InfoXmlDocument : BrireTo.Xml.XmlDocumentBase
	{
		public InfoXmlDocument() : base("info")
		{}

		public BrireTo.Xml.PropertyListXmlNode Properties
		{
			get { return GetChildNode<BrireTo.Xml.PropertyListXmlNode>(); }
		}
	}
}
