/*
 * An XML-serializable tree of control layouts: each node holds a name, an optional grid layout and
 * child nodes of the same shape.
 */
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Collections.Generic;


namespace BrireTo.Controls
{
    public class ControlInfo
    {
        [XmlElement]
        public string Name;
        [XmlElement]
        public GridViewInfo GridViewInfo;
        [XmlArray, XmlArrayItem]
        public List<ControlInfo> ControlInfoList = new List<ControlInfo>();
    }
}
