/*
 * Maps a template file for XmlSerializer: metadata fields bind to child elements of the same name,
 * and a missing SortOrder stays null.
 */
using System.Xml.Serialization;

namespace TorleTor.Projects
{
    public struct VSTemplate
    {
        [XmlElement("TemplateData")]
        public TemplateData Data;
        [XmlElement("TemplateContent")]
        public TemplateContent Content;
    }

    public struct TemplateData
    {
        public string Name;
        public string Description;
        public string Icon;
        public string DefaultName;
        public int? SortOrder;
    }
}
