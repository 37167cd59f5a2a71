/*
 * An XML-serializable layout of one named grid, holding a list of its column states.
 */
using System.Xml.Serialization;
using System.Collections.Generic;


namespace BrireTo.Controls
{
    public class GridViewInfo
    {
        [XmlElement]
        public string Name;
        [XmlArray, XmlArrayItem]
        public List<GridViewColumnInfo> Columns = new List<GridViewColumnInfo>();
    }
}
