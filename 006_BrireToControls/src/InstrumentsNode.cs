/*
 * Tree node listing instrument child nodes. When it is built with a strategy that is an
 * InstrumentStrategy, it also keeps a default InstrumentStrategySettings plus one set per
 * instrument symbol, and registers each with a shared InstrumentStrategySettingsManager. Add and
 * Remove keep the child list, this node's settings dictionary, the manager's registry and the base
 * node's Nodes in step. The node's dictionary and the manager's hold the same settings objects
 * under the same symbols. With any other strategy, or none, the settings fields and Manager stay
 * null and only node bookkeeping happens.
 */
using DevExpress.XtraTreeList.Nodes;
using System.Collections.Generic;

namespace BrireTo.Controls
{
    // *************************************************************************//
    //                             InstrumentsNode
    // *************************************************************************//
    class InstrumentsNode : ObjectNode
    {
        private Strategy strategy;
        private List<InstrumentNode> instrumentNodes;

        private InstrumentStrategySettings insSettingsDefault;
        private Dictionary<string, InstrumentStrategySettings> insSettings;

        private InstrumentStrategySettingsManager manager;

        /// <summary>
        /// strategy is optional; without an InstrumentStrategy, no settings are built.
        /// </summary>
        public InstrumentsNode(Strategy strategy = null)
            : base("Instruments", 3)
        {
            this.strategy = strategy;
            instrumentNodes = new List<InstrumentNode>();

            if (this.strategy != null && this.strategy is InstrumentStrategy)
            {
                insSettingsDefault = new InstrumentStrategySettings((InstrumentStrategy)this.strategy, isDefault: true);
                insSettings = new Dictionary<string, InstrumentStrategySettings>();

                manager = new InstrumentStrategySettingsManager();
                // Registers the default row; the manager ignores the empty symbol passed with it.
                manager.Add(string.Empty, insSettingsDefault);
            }
        }

        public IList<InstrumentNode> InstrumentNodes { get { return this.instrumentNodes.AsReadOnly(); } }

        public InstrumentStrategySettings InsSettingsDefault { get { return this.insSettingsDefault; } }

        public Dictionary<string, InstrumentStrategySettings> InsSettings { get { return this.insSettings; } }

        public InstrumentStrategySettingsManager Manager { get { return this.manager; } }

        /// <summary>
        /// Matches by Instrument.Id rather than by node identity; returns null if none matches.
        /// </summary>
        public InstrumentNode this[Instrument instrument]
        {
            get
            {
                foreach (InstrumentNode instrumentNode in this.instrumentNodes)
                {
                    if (instrumentNode.Instrument.Id == instrument.Id)
                        return instrumentNode;
                }

                return null;
            }
        }

        public void Add(InstrumentNode instrumentNode)
        {
            this.instrumentNodes.Add(instrumentNode);
            if (strategy != null && strategy is InstrumentStrategy)
            {
                // Each instrument's settings are read from the strategy's current field values
                // when it is added, not from edits made in the default row.
                var insSettings = new InstrumentStrategySettings((InstrumentStrategy)strategy, symbol: instrumentNode.Instrument.Symbol);
                // A second instrument with the same symbol makes Dictionary.Add throw here, after
                // the node is already in instrumentNodes.
                this.insSettings.Add(instrumentNode.Instrument.Symbol, insSettings);
                manager.Add(instrumentNode.Instrument.Symbol, insSettings);
            }
            Nodes.Add(instrumentNode);
            Expand();
        }

        public void Remove(InstrumentNode instrumentNode)
        {
            this.instrumentNodes.Remove(instrumentNode);
            if (strategy != null && strategy is InstrumentStrategy)
            {
                // Settings are dropped by symbol from both dictionaries before the tree node is
                // removed.
                this.insSettings.Remove(instrumentNode.Instrument.Symbol);
                manager.Remove(instrumentNode.Instrument.Symbol);
            }

            Nodes.Remove(instrumentNode);
            // Collapse once the last instrument is gone.
            if (this.instrumentNodes.Count == 0)
                Collapse();
        }

        /// <summary>
        /// Returns the settings stored under exactly that symbol, or null when none match or when
        /// no strategy settings exist.
        /// </summary>
        public InstrumentStrategySettings GetSettings(string symbol)
        {
            if (this.insSettings != null)
            {
                foreach (string key in this.insSettings.Keys)
                {
                    if (key == symbol)
                        return this.insSettings[key];
                }
            }

            return null;
        }
    }
}
