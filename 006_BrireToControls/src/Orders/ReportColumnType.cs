namespace BrireTo.Controls.Orders
{
    /// <summary>ReportColumnType is the executionReport's grid control enum values.</summary>
    public enum ReportColumnType
    {
        /// <summary>DateTime column type.</summary>
        TransactTime = 0,
        /// <summary>Command column type.</summary>
        Command = 1,
        /// <summary>ExecType column type.</summary>
        ExecType = 2,
        /// <summary>Status column type.</summary>
        Status = 3,
        /// <summary>Side column type.</summary>
        Side = 4,
        /// <summary>SubSide column type.</summary>
        SubSide = 5,
        /// <summary>Type column type.</summary>
        Type = 6,
        /// <summary>Price column type.</summary>
        Price = 7,
        /// <summary>StopPx column type.</summary>
        StopPx = 8,
        /// <summary>Qty column type.</summary>
        Qty = 9,
        /// <summary>CumQty column type.</summary>
        CumQty = 10,
        /// <summary>LeavesQty column type.</summary>
        LeavesQty = 11,
        /// <summary>LastQty column type.</summary>
        LastQty = 12,
        /// <summary>LastPx column type.</summary>
        LastPx = 13,
        /// <summary>ResponseTime column type.</summary>
        ResponseTime = 14,
        /// <summary>Text column type.</summary>
        Text = 15
    }
}
