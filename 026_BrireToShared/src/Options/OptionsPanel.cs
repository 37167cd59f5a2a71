using DevExpress.XtraEditors;

namespace BrireTo.Shared.Options
{
    /// <summary>
    /// A page of the options dialog: filled from the current settings when shown (Init), written
    /// back on OK (CommitChanges), dropped on Cancel (CancelChanges).
    /// </summary>
    public class OptionsPanel : XtraUserControl
    {
        public void Init()
        {
            OnInit();
        }

        public void CommitChanges()
        {
            OnCommitChanges();
        }

        public void CancelChanges()
        {
            OnCancelChanges();
        }

        protected virtual void OnInit()
        {
        }

        protected virtual void OnCommitChanges()
        {
        }

        protected virtual void OnCancelChanges()
        {
        }
    }
}
