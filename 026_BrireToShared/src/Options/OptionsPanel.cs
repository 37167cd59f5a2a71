using DevExpress.XtraEditors;

namespace BrireTo.Shared.Options
{
    /// <summary>
    /// A page of the options dialog: filled from the current settings when shown (Init), written
    /// back on OK (CommitChanges), dropped on Cancel (CancelChanges).
    /// </summary>
    public class OptionsPanel : XtraUserControl
    {
        /// <summary>
        /// The options the page edits, set by the dialog that shows it.
        /// </summary>
        public object Options { get; set; }

        /// <summary>
        /// Whether the page changed its options since it was filled.
        /// </summary>
        public bool OptionsChanged { get; protected set; }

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
