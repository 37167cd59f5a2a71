/*
 * Tree node for a data simulator that replaces out-of-range DateTime1 and DateTime2 values with
 * fixed dates, writing them back to the simulator before snapshotting its properties into
 * DataSimulatorSettings, so the snapshot holds the adjusted dates.
 */
using System;

namespace BrireTo.Controls
{
    // *************************************************************************//
    //                             DataSimulatorNode
    // *************************************************************************//
    class DataSimulatorNode : ObjectNode
    {
        public DataSimulatorNode(IDataSimulator dataSimulator)
            : base("Data Simulator", 6)
        {
            // Year 1 or lower means an unset start date; year 9999 means an unset end date.
            if (dataSimulator.DateTime1.Year <= 1)
                dataSimulator.DateTime1 = new DateTime(1990, 1, 1);

            if (dataSimulator.DateTime2.Year >= 9999)
                dataSimulator.DateTime2 = new DateTime(2020, 12, 31);

            DataSimulatorSettings = new DataSimulatorSettings(dataSimulator);
        }

        public DataSimulatorSettings DataSimulatorSettings { get; private set; }
    }
}
