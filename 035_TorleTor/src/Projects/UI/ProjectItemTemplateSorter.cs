using System.Collections;

namespace TorleTor.Projects.UI
{
    /// <summary>
    /// Sorts project templates based on their sort order/name.
    /// </summary>
    internal class ProjectItemTemplateSorter : IComparer
    {
        #region Instance Methods

        #region IComparer Implementation

        public int Compare(object x, object y)
        {
            // Both arguments must be ProjectItemTemplateViewItem, otherwise the cast throws.
            var templateX = (ProjectItemTemplateViewItem)x;
            var templateY = (ProjectItemTemplateViewItem)y;

            var nodeX = templateX.Template.VSTemplate.Data.SortOrder;
            var nodeY = templateY.Template.VSTemplate.Data.SortOrder;

            // Templates without a sort order go after all templates that have one.
            if (!nodeX.HasValue)
                nodeX = int.MaxValue;
            if (!nodeY.HasValue)
                nodeY = int.MaxValue;

            // If sort order is the same for both items, then sort by name...
            if (nodeX.Value == nodeY.Value)
                return (string.Compare(templateX.Text, templateY.Text));

            // Differing sort orders decide alone; names only break ties.
            return nodeX.Value.CompareTo(nodeY.Value);
        }

        #endregion

        #endregion Instance Methods
    }
}
