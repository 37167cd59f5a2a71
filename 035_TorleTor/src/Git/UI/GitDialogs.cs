/*
 * Small fixed dialogs for the Git Explorer, plus the tree-list rows for status entries and
 * commits. Every dialog derives from GitDialog: its constructor places OK and Cancel, and AddField
 * stacks each labelled control below the last, moving the buttons and resizing the form each time.
 * The branch and remote dialogs need Init with a repository before they are read. Init builds
 * their lists and keeps a Branch or Remote array behind each one. The selected index is then
 * mapped back into that array, so the list order and the array order must stay the same.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using LibGit2Sharp;
using BrireTo.Controls;

namespace TorleTor.Git.UI
{
    /// <summary>
    /// A file of the working tree or index in the Git Explorer's file lists.
    /// </summary>
    internal class StatusEntryViewItem : TreeNodeBase
    {
        /// <summary>
        /// The node is built from the file path; Entry keeps the status entry for the code that
        /// acts on it.
        /// </summary>
        public StatusEntryViewItem(StatusEntry entry)
            : base(entry.FilePath)
        {
            Entry = entry;
        }

        public StatusEntry Entry { get; private set; }
    }

    /// <summary>
    /// A commit of the current branch: its time, author and first message line.
    /// </summary>
    internal class CommitViewItem : TreeNodeBase
    {
        public CommitViewItem(Commit commit)
            : base(commit.MessageShort)
        {
            Commit = commit;
            // The author's timestamp is converted to the local time zone for the DateTime column.
            DateTime = commit.Author.When.LocalDateTime;
            Author = commit.Author.Name;
            Message = commit.MessageShort;
        }

        public Commit Commit { get; private set; }
        public DateTime DateTime { get; private set; }
        public string Author { get; private set; }
        public string Message { get; private set; }

        /// <summary>
        /// Maps the column ids DateTime, Author and Message to the stored values; any other id
        /// yields null.
        /// </summary>
        protected override object GetValueByColumn(string columnId)
        {
            switch (columnId)
            {
                case "DateTime": return DateTime;
                case "Author": return Author;
                case "Message": return Message;
                default: return null;
            }
        }
    }

    /// <summary>
    /// Base of the Git dialogs: labelled text boxes and lists, OK and Cancel.
    /// </summary>
    internal class GitDialog : XtraForm
    {
        /// <summary>
        /// The y position of the next field; each AddField moves it down, and Layout places the
        /// buttons below it.
        /// </summary>
        private int top = 12;
        private readonly Button btnOK;
        private readonly Button btnCancel;

        protected GitDialog(string title)
        {
            Text = title;
            btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Size = new Size(75, 25) };
            btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Size = new Size(75, 25) };
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            // Runs once before any field exists, so the buttons and size are already set for a
            // dialog that adds its fields later in Init.
            Layout();
        }

        /// <summary>
        /// Each field takes its height plus 10 pixels. For example, from top 12 a default 22-pixel
        /// field moves top to 44; Layout then puts the buttons at 50 and sets the client height to
        /// 87.
        /// </summary>
        protected T AddField<T>(string label, T control, int height = 22) where T : Control
        {
            Controls.Add(new Label { Text = label, Location = new Point(12, top + 3), Size = new Size(110, 20) });
            control.Location = new Point(130, top);
            control.Size = new Size(300, height);
            Controls.Add(control);
            top += height + 10;
            Layout();
            return control;
        }

        protected ComboBox AddList(string label, object[] items)
        {
            var combo = AddField(label, new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList });
            combo.Items.AddRange(items);
            // On a non-empty list the first item is selected, so the selection properties return
            // an item right after Init; an empty list leaves SelectedIndex at -1.
            if (items.Length > 0)
                combo.SelectedIndex = 0;
            return combo;
        }

        /// <summary>
        /// Declared new because Control already has a member named Layout; calls inside this class
        /// reach this method.
        /// </summary>
        private new void Layout()
        {
            btnOK.Location = new Point(274, top + 6);
            btnCancel.Location = new Point(355, top + 6);
            // The height leaves 43 pixels below top: 6 above the 25-pixel buttons and 12 under
            // them.
            ClientSize = new Size(442, top + 43);
        }
    }

    internal class CloneRepositoryForm : GitDialog
    {
        private readonly TextBox tbxURL;

        public CloneRepositoryForm() : base("Clone Repository")
        {
            tbxURL = AddField("URL", new TextBox());
        }

        public string URL => tbxURL.Text.Trim();
    }

    internal class RepositoryConfigForm : GitDialog
    {
        private readonly TextBox tbxUserName;
        private readonly TextBox tbxUserEmail;

        public RepositoryConfigForm() : base("Repository Settings")
        {
            tbxUserName = AddField("User name", new TextBox());
            tbxUserEmail = AddField("User email", new TextBox());
        }

        public string UserName { get { return tbxUserName.Text.Trim(); } set { tbxUserName.Text = value; } }
        public string UserEmail { get { return tbxUserEmail.Text.Trim(); } set { tbxUserEmail.Text = value; } }
    }

    internal class CommitMessageForm : GitDialog
    {
        private readonly TextBox tbxMessage;

        public CommitMessageForm() : base("Commit")
        {
            // A 100-pixel multiline box, so AddField moves the next row down by 110.
            tbxMessage = AddField("Message", new TextBox { Multiline = true }, 100);
        }

        public string CommitMessage => tbxMessage.Text.Trim();
    }

    internal class NewBranchForm : GitDialog
    {
        private readonly TextBox tbxName;
        private ComboBox cbxTarget;

        public NewBranchForm() : base("New Branch")
        {
            tbxName = AddField("Name", new TextBox());
        }

        /// <summary>
        /// Lists the names of all branches, local and remote; Init must run before Target is read,
        /// and Target is null when nothing is selected.
        /// </summary>
        public void Init(Repository repository)
        {
            cbxTarget = AddList("From", repository.Branches.Select(p => p.FriendlyName).ToArray());
        }

        public string BranchName => tbxName.Text.Trim();

        /// <summary>
        /// The branch the new one starts from.
        /// </summary>
        public string Target => (string)cbxTarget.SelectedItem;
    }

    internal class RenameBranchForm : GitDialog
    {
        private readonly TextBox tbxName;
        private ComboBox cbxBranch;
        private Branch[] branches;

        public RenameBranchForm() : base("Rename Branch")
        {
            tbxName = AddField("New name", new TextBox());
        }

        public void Init(Repository repository)
        {
            // Only local branches are offered; the array keeps the list's order, so SelectedIndex
            // indexes it directly.
            branches = repository.Branches.Where(p => !p.IsRemote).ToArray();
            cbxBranch = AddList("Branch", branches.Select(p => p.FriendlyName).ToArray());
        }

        /// <summary>
        /// Null when the list is empty.
        /// </summary>
        public Branch Branch => cbxBranch.SelectedIndex < 0 ? null : branches[cbxBranch.SelectedIndex];
        public string NewName => tbxName.Text.Trim();
    }

    internal class DeleteBranchForm : GitDialog
    {
        private ComboBox cbxBranch;
        private Branch[] branches;

        public DeleteBranchForm() : base("Delete Branch")
        {
        }

        public void Init(Repository repository)
        {
            // Both remote branches and the branch at head are left out.
            branches = repository.Branches.Where(p => !p.IsRemote && !p.IsCurrentRepositoryHead).ToArray();
            cbxBranch = AddList("Branch", branches.Select(p => p.FriendlyName).ToArray());
        }

        public Branch Branch => cbxBranch.SelectedIndex < 0 ? null : branches[cbxBranch.SelectedIndex];
    }

    internal class MergeForm : GitDialog
    {
        private ComboBox cbxBranch;
        private Branch[] branches;

        public MergeForm() : base("Merge")
        {
        }

        public void Init(Repository repository)
        {
            // Remote branches stay in the list; only the branch at head is left out.
            branches = repository.Branches.Where(p => !p.IsCurrentRepositoryHead).ToArray();
            cbxBranch = AddList("Merge from", branches.Select(p => p.FriendlyName).ToArray());
        }

        public Branch Branch => cbxBranch.SelectedIndex < 0 ? null : branches[cbxBranch.SelectedIndex];
    }

    internal class PushForm : GitDialog
    {
        private ComboBox cbxRemote;
        private ComboBox cbxBranch;
        private Remote[] remotes;
        private Branch[] branches;

        public PushForm() : base("Push")
        {
        }

        public void Init(Repository repository)
        {
            remotes = repository.GetRemotes();
            branches = repository.Branches.Where(p => !p.IsRemote).ToArray();
            cbxRemote = AddList("Remote", remotes.Select(p => p.Name).ToArray());
            cbxBranch = AddList("Branch", branches.Select(p => p.FriendlyName).ToArray());
            // Preselects the local branch that is head; when no local branch is head, FindIndex
            // gives -1 and the first branch stays selected.
            int head = Array.FindIndex(branches, p => p.IsCurrentRepositoryHead);
            if (head >= 0)
                cbxBranch.SelectedIndex = head;
        }

        public Remote Remote => cbxRemote.SelectedIndex < 0 ? null : remotes[cbxRemote.SelectedIndex];
        public Branch Branch => cbxBranch.SelectedIndex < 0 ? null : branches[cbxBranch.SelectedIndex];
    }

    internal class AddRemoteForm : GitDialog
    {
        private readonly TextBox tbxName;
        private readonly TextBox tbxURL;

        public AddRemoteForm() : base("Add Remote")
        {
            // The name starts as origin, and the URL starts empty.
            tbxName = AddField("Name", new TextBox { Text = "origin" });
            tbxURL = AddField("URL", new TextBox());
        }

        public string RemoteName => tbxName.Text.Trim();
        public string RemoteURL => tbxURL.Text.Trim();
    }
}
