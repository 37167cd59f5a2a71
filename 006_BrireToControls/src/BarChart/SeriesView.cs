/*
 * Base for the chart series wrappers. It uses the group's pad number to resolve which pane and Y
 * axis a derived series draws on. It also holds the DataSource and custom axis label that a
 * derived class creates, and keeps a per-object list of named properties.
 */
using DevExpress.XtraCharts;
using System.Collections.Generic;

namespace BrireTo.Controls.BarChart
{
    public class SeriesView
    {
        protected string Name { get; private set; }

        protected XYDiagramPaneBase Pane { get; private set; }

        protected AxisYBase AxisY { get; private set; }

        public DataSource DataSource { get; protected set; } = null;

        /// <summary>
        /// Derived classes override this with a getter; the auto-property here stays null in the
        /// base.
        /// </summary>
        virtual public IEnumerable<Series> Series { get; }

        protected Dictionary<object, List<Property>> metadata { get; set; } = null;

        public CustomAxisLabel Label { get; protected set; } = null;

        public SeriesView(string name, XYDiagram xyDiagram, GroupItem groupItem)
        {
            Name = name;
            string nPane = "Pane " + groupItem.PadNumber.ToString();
            string nAxisY = "AxisY " + groupItem.PadNumber.ToString();
            // Pad 2, for example, looks up "Pane 2" and "AxisY 2"; a pad of 0 or below leaves both
            // null.
            Pane = groupItem.PadNumber > 0 ? xyDiagram.Panes[nPane] : null;
            AxisY = groupItem.PadNumber > 0 ? xyDiagram.SecondaryAxesY[nAxisY] : null;
            metadata = new Dictionary<object, List<Property>>();
        }

        public void Add(object obj, string name, object value)
        {
            // Metadata is keyed by obj using that object's own equality, and its list is created
            // on first use.
            if (!metadata.TryGetValue(obj, out List<Property> properties))
            {
                properties = new List<Property>();
                metadata[obj] = properties;
            }
            // Add never overwrites: a second Add with a name that already exists is ignored,
            // whereas Update replaces the value.
            if (!properties.Exists(x => x.Name == name))
                properties.Add(new Property(name, value));
        }

        public void Remove(object obj, string name)
        {
            if (metadata.TryGetValue(obj, out List<Property> properties))
            {
                // An object or a name that is not present is ignored.
                Property property = properties.Find(x => x.Name == name);
                if (property != null)
                    properties.Remove(property);
            }
        }

        public void Update(object obj, string name, object value)
        {
            if (!metadata.TryGetValue(obj, out List<Property> properties))
            {
                properties = new List<Property>();
                metadata[obj] = properties;
            }
            Property property = properties.Find(x => x.Name == name);
            if (property != null)
                property.Value = value;
            else
                properties.Add(new Property(name, value));

        }

        protected class Property
        {
            public string Name;
            public object Value;
            public Property(string name, object value)
            {
                Name = name;
                Value = value;
            }
        }
    }
}
