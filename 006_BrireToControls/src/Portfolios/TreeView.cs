/*
 * Passes every window message to default handling except those with code 0x0203, which are
 * dropped.
 */
namespace BrireTo.Controls.Portfolios
{
    public class TreeView : System.Windows.Forms.TreeView
    {
        public TreeView()
        {
            
        }
        protected override void DefWndProc(ref System.Windows.Forms.Message m)
        {
            if (m.Msg != 0x0203)
            {
                base.DefWndProc(ref m);
            }
        }
    }
}
