namespace BrireTo.Controls
{
    // *************************************************************************//
    //                             BarFactoryNode
    // *************************************************************************//
    /// <summary>
    /// A bar request (bar type and size) under the Bars node; its instruments node holds the
    /// instruments the bars are built for.
    /// </summary>
    class BarFactoryNode : ObjectNode
    {
        public BarFactoryNode(BarType barType, long barSize)
            : base(barType + " " + barSize, 5)
        {
            BarType = barType;
            BarSize = barSize;
            InstrumentsNode = new InstrumentsNode();
            Nodes.Add(InstrumentsNode);
        }

        public BarType BarType { get; private set; }

        public long BarSize { get; private set; }

        public InstrumentsNode InstrumentsNode { get; private set; }
    }
}
