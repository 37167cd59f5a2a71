/*
 * Drives the Git Explorer window as a user would, on a new temporary folder for each test. The
 * constructor docks the window in a shown host form and points it at that folder. Each test then
 * creates a repository through the toolbar, writes files, rescans, stages, commits and works with
 * branches and remotes. Private controls are reached by their field names. Each modal dialog is
 * answered by a handler queued before the click that opens it. Results are read back from the
 * window's lists and bar captions, and directly through LibGit2Sharp on the folder.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BrireTo.Controls;
using BrireTo.Docking.WinForms;
using DevExpress.XtraBars;
using LibGit2Sharp;
using TorleTor.Git.UI;
using Xunit;
using static BrireTo.Tests.Shell.ShellTestSupport;

namespace BrireTo.Tests.Program
{
    using Global = TorleTor.Global;

    /// <summary>
    /// The Git Explorer (View > Git Explorer) on a folder of its own: LibGit2Sharp and its native
    /// library under Mono, the window's bars, lists and dialogs answered as a user would.
    /// </summary>
    [Collection("Shell")]
    public class GitTests : IDisposable
    {
        /// <summary>
        /// Shown in the constructor before the dock manager is built on it, so the Git window opens
        /// inside a visible form.
        /// </summary>
        private readonly Form host = new Form { Size = new Size(1000, 800) };
        /// <summary>
        /// Each test instance gets its own empty folder, so no repository, branch or file carries
        /// over from another test.
        /// </summary>
        private readonly DirectoryInfo folder = NewTempFolder();
        private readonly GitExplorerWindow window;

        public GitTests()
        {
            // The globals are shared by every test in the Shell collection. They are set afresh
            // here, with MainForm and DockManager in place before the window is opened through
            // them.
            Global.Setup = new TorleTor.SetupInfo();
            host.Show();
            Global.MainForm = host;
            Global.DockManager = new DockManager(host);
            // The cast throws at once if the dock manager returns a control of another type.
            window = (GitExplorerWindow)Global.DockManager.Open(typeof(GitExplorerWindow));
            // The folder starts empty, so the window comes up with only the init bar visible, as
            // the first test checks.
            OpenFolder(folder);
        }

        public void Dispose()
        {
            // Docked windows close first, then the host, then the globals are cleared, so the next
            // test in the collection finds no window or form left over.
            Global.DockManager.CloseAll(true);
            host.Dispose();
            Global.MainForm = null;
            Global.DockManager = null;
        }

        /// <summary>
        /// All control access goes through here, so the tests depend on the window's private field
        /// names.
        /// </summary>
        private T Field<T>(string name) => GetField<T>(window, name);

        /// <summary>
        /// Paths of the entries in one status list (ltvFilesUnstaged or ltvFilesStaged), relative
        /// to the repository folder and in list order.
        /// </summary>
        private string[] Files(string list) => Field<TreeListBase>(list).Nodes.Cast<StatusEntryViewItem>().Select(p => p.Entry.FilePath).ToArray();

        /// <summary>
        /// Commit messages as the history list shows them, newest first, as the second test's
        /// assertion on "Second", "First" shows.
        /// </summary>
        private string[] History => Field<TreeListBase>("ltvCommits").Nodes.Cast<CommitViewItem>().Select(p => p.Message).ToArray();

        private void Press(string button) => Field<Button>(button).PerformClick();

        /// <summary>
        /// Single throws when the menu has no item, or more than one, with that caption, so a
        /// duplicated branch entry fails the test.
        /// </summary>
        private void Click(BarSubItem menu, string caption) => menu.ItemLinks.Single(p => p.Caption == caption).Item.PerformClick();

        /// <summary>
        /// The default user name is the one the author assertion checks. Passing a blank name makes
        /// the repository have no usable user.
        /// </summary>
        private void Init(string userName = "Tester")
        {
            Field<BarButtonItem>("tsbCreateRepo").PerformClick();
            // Queued before the config button below, whose dialog it fills. Creating the
            // repository on its own opens no config dialog.
            Answer<RepositoryConfigForm>(form => { form.UserName = userName; form.UserEmail = "tester@example.org"; form.DialogResult = DialogResult.OK; });
            Field<BarButtonItem>("tsbConfig").PerformClick();
        }

        /// <summary>
        /// The file is written, then a rescan lists it as unstaged, its node is focused and it is
        /// staged. Passing new text is how a later edit gets staged.
        /// </summary>
        private void Stage(string file, string text)
        {
            File.WriteAllText(Path.Combine(folder.FullName, file), text);
            Press("btnRescan");
            var unstaged = Field<TreeListBase>("ltvFilesUnstaged");
            // Single fails unless exactly one unstaged entry has this path. Staging acts on the
            // focused node.
            unstaged.FocusedNode = unstaged.Nodes.Cast<StatusEntryViewItem>().Single(p => p.Entry.FilePath == file);
            Press("btnStageSelected");
        }

        private void Commit(string message)
        {
            // The message is typed into the dialog's text box as given, with no trimming here. The
            // answer is queued before the Commit press that shows the dialog.
            Answer<CommitMessageForm>(form => { GetField<TextBox>(form, "tbxMessage").Text = message; form.DialogResult = DialogResult.OK; });
            Press("btnCommit");
        }

        [Fact]
        public void InitStageCommitAndBranches()
        {
            // With no repository yet, only the init bar shows. Init swaps it for the repository
            // bar.
            Assert.True(Field<DevExpress.XtraBars.Bar>("barInit").Visible);
            Assert.False(Field<DevExpress.XtraBars.Bar>("barRepo").Visible);
            Init();
            Assert.True(Repository.IsValid(folder.FullName));
            Assert.True(Field<DevExpress.XtraBars.Bar>("barRepo").Visible);
            Assert.False(Field<DevExpress.XtraBars.Bar>("barInit").Visible);

            // A new untracked file reaches the unstaged list only after a rescan.
            File.WriteAllText(Path.Combine(folder.FullName, "strategy.cs"), "class A {}\n");
            Press("btnRescan");
            Assert.Equal(new[] { "strategy.cs" }, Files("ltvFilesUnstaged"));
            // Stage writes the same content again, so only the file's staged state changes.
            Stage("strategy.cs", "class A {}\n");
            Assert.Empty(Files("ltvFilesUnstaged"));
            Assert.Equal(new[] { "strategy.cs" }, Files("ltvFilesStaged"));
            var staged = Field<TreeListBase>("ltvFilesStaged");
            // Unstaging acts on the focused node, so the one staged entry is focused first.
            staged.FocusedNode = staged.Nodes[0];
            Press("btnUnstageSelected");
            Assert.Equal(new[] { "strategy.cs" }, Files("ltvFilesUnstaged"));
            Stage("strategy.cs", "class A {}\n");

            // Committing empties the staged list and adds one history entry carrying the user name
            // Init set.
            Commit("First");
            Assert.Empty(Files("ltvFilesStaged"));
            Assert.Equal(new[] { "First" }, History);
            Assert.Equal("Tester", Field<TreeListBase>("ltvCommits").Nodes.Cast<CommitViewItem>().Single().Author);

            var branches = Field<BarSubItem>("cbxBranches");
            Assert.Equal("master", branches.Caption);
            // Create... adds the branch but leaves HEAD on master, as the caption check shows.
            // Picking the branch's caption then checks it out, and LibGit2Sharp confirms the new
            // HEAD.
            Answer<NewBranchForm>(form => { GetField<TextBox>(form, "tbxName").Text = "feature"; form.DialogResult = DialogResult.OK; });
            Click(branches, "Create...");
            Assert.Equal("master", branches.Caption);
            Click(branches, "feature");
            Assert.Equal("feature", branches.Caption);
            using (var repository = new Repository(folder.FullName))
                Assert.Equal("feature", repository.Head.FriendlyName);

            // This commit lands on feature only. Switching back to master shows master's one
            // commit again and restores the file's master text.
            Stage("strategy.cs", "class B {}\n");
            Commit("Second");
            Assert.Equal(new[] { "Second", "First" }, History);
            Click(branches, "master");
            Assert.Equal(new[] { "First" }, History);
            Assert.Equal("class A {}\n", File.ReadAllText(Path.Combine(folder.FullName, "strategy.cs")));

            // staged, then edited again: both lists hold it
            Stage("strategy.cs", "class C {}\n");
            // This second write is not staged, so the working file differs from the index entry
            // Stage just wrote.
            File.WriteAllText(Path.Combine(folder.FullName, "strategy.cs"), "class D {}\n");
            Press("btnRescan");
            Assert.Equal(new[] { "strategy.cs" }, Files("ltvFilesStaged"));
            Assert.Equal(new[] { "strategy.cs" }, Files("ltvFilesUnstaged"));
        }

        /// <summary>
        /// What the Change button's folder dialog does with the folder chosen.
        /// </summary>
        private void OpenFolder(DirectoryInfo path)
        {
            // The saved path is set and the private change handler is called directly, reloading
            // the window for the folder without showing a folder dialog. If the handler is
            // renamed, GetMethod returns null and the Invoke call throws.
            window.Settings.SetValue("RepoPath", path.FullName);
            typeof(GitExplorerWindow).GetMethod("OnRepoPathChanged", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, null);
        }

        [Fact]
        public void TheBranchMergeAndRemoteDialogsAndAClone()
        {
            // feature ends one commit ahead of master, with master still at First.
            Init();
            Stage("a.txt", "a\n");
            Commit("First");
            var branches = Field<BarSubItem>("cbxBranches");
            Answer<NewBranchForm>(form => { GetField<TextBox>(form, "tbxName").Text = "feature"; form.DialogResult = DialogResult.OK; });
            Click(branches, "Create...");
            Click(branches, "feature");
            Stage("a.txt", "b\n");
            Commit("Second");
            Click(branches, "master");

            // Because master is an ancestor of feature, the merge is a fast-forward. The message
            // box reports it and master's history gains Second.
            Answer<MergeForm>(form => form.DialogResult = DialogResult.OK);
            Assert.Equal("FastForward", AnswerMessageBox(() => Field<BarButtonItem>("menuMerge_Local").PerformClick()));
            Assert.Equal(new[] { "Second", "First" }, History);

            // The rename dialog takes the new name and the branch picked in its combo box, turning
            // feature into topic.
            Answer<RenameBranchForm>(form => { GetField<TextBox>(form, "tbxName").Text = "topic"; GetField<ComboBox>(form, "cbxBranch").SelectedItem = "feature"; form.DialogResult = DialogResult.OK; });
            Click(branches, "Rename...");
            Assert.Contains(branches.ItemLinks, p => p.Caption == "topic");
            // The delete dialog is accepted without changing its selection. Afterwards neither the
            // old nor the new name is listed.
            Answer<DeleteBranchForm>(form => form.DialogResult = DialogResult.OK);
            Click(branches, "Delete...");
            Assert.DoesNotContain(branches.ItemLinks, p => p.Caption == "topic" || p.Caption == "feature");

            // A bare repository in another temporary folder serves as the remote, added by its
            // path. After the push, its master tip must be Second.
            DirectoryInfo bare = NewTempFolder();
            Repository.Init(bare.FullName, true);
            Answer<AddRemoteForm>(form => { GetField<TextBox>(form, "tbxURL").Text = bare.FullName; form.DialogResult = DialogResult.OK; });
            Field<BarButtonItem>("menuRemote_Add").PerformClick();
            Answer<PushForm>(form => form.DialogResult = DialogResult.OK);
            Assert.Equal("OK", AnswerMessageBox(() => Field<BarButtonItem>("menuRemote_Push").PerformClick()));
            using (var repository = new Repository(bare.FullName))
                Assert.Equal("Second", repository.Branches["master"].Tip.MessageShort);
            // The remote menu's popup handler is called directly so that the fetch and remove
            // submenus list the remote just added, named origin.
            typeof(GitExplorerWindow).GetMethod("menuRemote_Popup", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, new object[] { null, EventArgs.Empty });
            Assert.Equal("OK", AnswerMessageBox(() => Click(Field<BarSubItem>("menuRemote_Fetch"), "origin")));
            Click(Field<BarSubItem>("menuRemote_Remove"), "origin");
            using (var repository = new Repository(folder.FullName))
                Assert.Empty(repository.Network.Remotes);

            // A new empty folder brings the init bar back. The bare repository is then cloned into
            // it, with both commits.
            OpenFolder(NewTempFolder());
            Answer<CloneRepositoryForm>(form => { GetField<TextBox>(form, "tbxURL").Text = bare.FullName; form.DialogResult = DialogResult.OK; });
            Field<BarButtonItem>("tsbCloneRepo").PerformClick();
            Assert.True(Field<DevExpress.XtraBars.Bar>("barRepo").Visible);
            Assert.Equal(new[] { "Second", "First" }, History);
        }

        [Fact]
        public void ACommitWithAnEmptyMessageIsMadeWithAnEmptyMessage()
        {
            Init();
            Stage("a.txt", "a\n");
            // A message of spaces only is accepted and committed with an empty message, both in
            // the history list and in the commit LibGit2Sharp reads.
            Commit("   ");
            Assert.Equal(new[] { string.Empty }, History);
            using (var repository = new Repository(folder.FullName))
                Assert.Equal(string.Empty, repository.Head.Tip.Message);
        }

        [Fact]
        public void NothingSelectedNothingStagedOrNoUserIsToldAndNothingIsCommitted()
        {
            // A user name of one space counts as no user. Staging still works, but commits are
            // refused.
            Init(userName: " ");
            File.WriteAllText(Path.Combine(folder.FullName, "a.txt"), "a\n");
            Press("btnRescan");
            // Nothing in the unstaged list is focused, so staging reports it instead of staging
            // anything.
            Assert.Equal("No files selected", AnswerMessageBox(() => Press("btnStageSelected")));
            Assert.Equal("No staged changes", AnswerMessageBox(() => Press("btnCommit")));
            Stage("a.txt", "a\n");
            Assert.Equal("You should setup UserName and Email in the repository config", AnswerMessageBox(() => Press("btnCommit")));
            // None of the three refusals commits anything, and the staged file stays staged.
            Assert.Empty(History);
            Assert.Equal(new[] { "a.txt" }, Files("ltvFilesStaged"));
        }
    }
}
