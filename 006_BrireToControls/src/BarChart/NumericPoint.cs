/*
 * An integer X and a double Y, set through the constructor and read-only from outside.
 */
namespace BrireTo.Controls.BarChart
{
    public class NumericPoint
    {
        public int X { get; private set; }
        public double Y { get; private set; }

        public NumericPoint(int x, double y)
        {
            this.X = x; this.Y = y;
        }
    }
}
