/*
 * Keeps a tree node's bar-factory children in a private list alongside the base node's Nodes
 * collection, so lookups can scan that list directly. Add and Remove update both collections
 * together and also expand the node or collapse it when it empties. Both indexers match on the
 * BarType and BarSize pair rather than on identity.
 */
using DevExpress.XtraTreeList.Nodes;
using System.Collections.Generic;

namespace BrireTo.Controls
{
    // *************************************************************************//
    //                             BarsNode
    // *************************************************************************//
    class BarsNode : ObjectNode
    {
        /// <summary>
        /// Holds only children added through Add, in insertion order; the indexers search nothing
        /// else.
        /// </summary>
        private List<BarFactoryNode> barFactoryNodes;

        public BarsNode()
            : base("Bars", 3)
        {
            barFactoryNodes = new List<BarFactoryNode>();
        }

        public IList<BarFactoryNode> BarFactoryNodes { get { return this.barFactoryNodes.AsReadOnly(); } }

        /// <summary>
        /// Finds the stored node with the same BarType and BarSize as the probe, so a freshly built
        /// node can locate an existing one; returns the first match, or null if none matches.
        /// </summary>
        public BarFactoryNode this[BarFactoryNode barFactoryNode]
        {
            get
            {
                foreach (BarFactoryNode barFactoryNode2 in this.barFactoryNodes)
                {
                    if (barFactoryNode2.BarType == barFactoryNode.BarType &&
                        barFactoryNode2.BarSize == barFactoryNode.BarSize)
                        return barFactoryNode2;
                }

                return null;
            }
        }

        /// <summary>
        /// Same pair match as the node indexer, without needing a probe node.
        /// </summary>
        public BarFactoryNode this[BarType barType, long barSize]
        {
            get
            {
                foreach (BarFactoryNode barFactoryNode2 in this.barFactoryNodes)
                {
                    if (barFactoryNode2.BarType == barType &&
                        barFactoryNode2.BarSize == barSize)
                        return barFactoryNode2;
                }

                return null;
            }
        }

        public void Add(BarFactoryNode barFactoryNode)
        {
            // No duplicate check: adding a second node with the same pair makes the indexers
            // return only the earlier one.
            this.barFactoryNodes.Add(barFactoryNode);
            Nodes.Add(barFactoryNode);
            Expand();
        }

        public void Remove(BarFactoryNode barFactoryNode)
        {
            this.barFactoryNodes.Remove(barFactoryNode);
            Nodes.Remove(barFactoryNode);
            // Collapse only once the last tracked child is gone.
            if (this.barFactoryNodes.Count == 0)
                Collapse();
        }
    }
}
