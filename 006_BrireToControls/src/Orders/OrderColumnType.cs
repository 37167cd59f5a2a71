namespace BrireTo.Controls.Orders
{
    /// <summary><c>OrderColumnType is the orders grid column enum values.</c></summary>
    public enum OrderColumnType
    {
        /// <summary><c>DateTime column type. This column is used to display the arrival time of the order to the gateway and when the modified.</c></summary>
        DateTime = 0,
        /// <summary><c>Provider column type</c></summary>
        Provider = 1,
        /// <summary><c>Symbol column type. this column displays the instrument that the order targeted.</c></summary>
        Symbol = 2,
        /// <summary><c>Side column type. This column displays the trading direction (buy/sell) of the order.</c></summary>
        Side = 3,
        /// <summary><c>SubSide column type</c></summary>
        SubSide = 4,
        /// <summary><c>Type column type</c></summary>
        Type = 5,
        /// <summary><c>Qty column type</c></summary>
        Qty = 6,
        /// <summary><c>AvgPrice column type</c></summary>
        AvgPrice = 7,
        /// <summary><c>Price column type</c></summary>
        Price = 8,
        /// <summary><c>StopPrice column type</c></summary>
        StopPrice = 9,
        /// <summary><c>Status column type</c></summary>
        Status = 10,
        /// <summary><c>FillRate column type</c></summary>
        FillRate = 11,
        /// <summary><c>Text column type</c></summary>
        Text = 12
    }
}
