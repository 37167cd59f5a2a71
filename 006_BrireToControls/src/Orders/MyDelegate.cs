
namespace BrireTo.Controls.Orders
{
    /// <summary>Delegate to manage the ExecutionReports.</summary>
    public delegate void MyDelegate(ExecutionReport report);
}
