/*
 * Grid row shapes for the book: each row has a price and nullable bid and ask sizes, and a ladder
 * row fills only one of the two sides.
 */
namespace BrireTo.Controls.TradingTools
{
    class OrderBookRowData
    {
        public OrderBookRowData(double price, decimal? bidSize, decimal? askSize)
        {
            Price = price;
            BidSize = bidSize;
            AskSize = askSize;
        }

        public double Price { get; set; }
        public decimal? BidSize { get; set; }
        public decimal? AskSize { get; set; }
    }

    public class NewOrderViewRow
    {
        public double Price { get; set; }
        public decimal? BidSize { get; set; }
        public decimal? AskSize { get; set; }
    }
}
