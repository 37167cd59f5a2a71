/*
 * Describes, for XmlSerializer, the XML layout of a template's content section: a project,
 * references, file items and a project collection, where each item carries its path as element
 * text and options as attributes.
 */
using System.Xml.Serialization;

namespace TorleTor.Projects
{
    public struct TemplateContent
    {
        [XmlElement("Project")]
        public ContentProject Project;
        [XmlElement("References")]
        public ContentProjectReferenceList References;
        /// <summary>
        /// XmlElement on an array maps each repeated ProjectItem child directly, with no wrapping
        /// element around them.
        /// </summary>
        [XmlElement("ProjectItem")]
        public ContentProjectItem[] Items;
        [XmlElement("ProjectCollection")]
        public ContentProjectCollection ProjectCollection;
    }

    public struct ContentProjectReferenceList
    {
        [XmlElement("ProjectItem")]
        public ContentProjectItem[] Items;
    }

    public struct ContentProjectReference
    {
        [XmlAttribute("ReplaceParameters")]
        public bool ReplaceParameters;
        [XmlAttribute("TargetFileName")]
        public string TargetFileName;
        [XmlText]
        public string Value;
    }

    public struct ContentProjectItem
    {
        /// <summary>
        /// When the attribute is absent, the field keeps its default of false.
        /// </summary>
        [XmlAttribute("ReplaceParameters")]
        public bool ReplaceParameters;
        [XmlAttribute("TargetFileName")]
        public string TargetFileName;
        /// <summary>
        /// Holds the element's inner text, e.g. &lt;ProjectItem
        /// TargetFileName="a.cs"&gt;src.cs&lt;/ProjectItem&gt; gives Value src.cs.
        /// </summary>
        [XmlText]
        public string Value;
    }

    public struct ContentProjectTemplateLink
    {
        [XmlText]
        public string Value;
        [XmlAttribute("ProjectName")]
        public string ProjectName;
    }
}
