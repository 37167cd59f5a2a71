/*
 * Pairs a route name with a numeric id; ToString returns only the name, so list controls display
 * it.
 */
namespace BrireTo.Controls.TradingTools
{
    internal class RouteItem
    {
        public RouteItem(string name, int id)
        {
            Name = name;
            ID = id;
        }

        public string Name { get; private set; }

        public int ID { get; private set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
