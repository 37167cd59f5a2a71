/*
 * An XML-serializable snapshot of one grid column's name, display position, visibility and fill
 * weight. XmlSerializer uses the parameterless constructor; the other constructor copies the
 * values from a DataGridViewColumn.
 */
using System.Windows.Forms;
using System.Xml.Serialization;


namespace BrireTo.Controls
{
    public class GridViewColumnInfo
    {
        [XmlElement]
        public string Name;
        [XmlElement]
        public int DisplayIndex;
        [XmlElement]
        public bool Visible;
        [XmlElement]
        public float FillWidth;

        public GridViewColumnInfo()
        {
        }

        public GridViewColumnInfo(DataGridViewColumn column)
        {
            this.Name = column.Name;
            this.DisplayIndex = column.DisplayIndex;
            this.Visible = column.Visible;
            this.FillWidth = column.FillWeight;
        }
    }
}
