/*
 * Tree node for a strategy that always starts with an InstrumentsNode child and can also hold
 * child project nodes. Add and Remove change both the private list and the tree's Nodes
 * collection, so the two stay in step.
 */
using DevExpress.XtraTreeList.Nodes;
using System.Collections.Generic;

namespace BrireTo.Controls {
    class ProjectNode : ObjectNode {
        List<ProjectNode> projectNodes;

        public ProjectNode(Strategy strategy)
            : base(strategy.Name, 1) {
            Strategy = strategy;
            InstrumentsNode = new InstrumentsNode(strategy);
            Nodes.Add(InstrumentsNode);

            this.projectNodes = new List<ProjectNode>();
        }

        public Strategy Strategy { get; private set; }

        public InstrumentsNode InstrumentsNode { get; private set; }

        public IList<ProjectNode> ProjectNodes {
            // Callers get a read-only view, so child project nodes must be changed through Add and
            // Remove.
            get => projectNodes.AsReadOnly();
        }

        public void Add(ProjectNode projectNode) {
            projectNodes.Add(projectNode);
            Nodes.Add(projectNode);
        }

        public void Remove(ProjectNode projectNode) {
            projectNodes.Remove(projectNode);
            Nodes.Remove(projectNode);
        }
    }
}
