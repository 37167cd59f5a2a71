/*
 * A docked panel for working with one Git repository through LibGit2Sharp: choosing its folder,
 * creating or cloning it, staging and committing files, and managing branches, merges and remotes.
 * The only state shared between methods is the repository path, kept in Settings under
 * KEY_REPO_PATH. Each method that works on an existing repository opens its own Repository on that
 * path and disposes it when done, so no handle lives between calls. OnInit seeds the path and
 * calls OnRepoPathChanged, which picks the toolbar and tabs to show and, for a valid repository,
 * reloads branches, file status and commits through UpdateRepoData.
 */
namespace TorleTor.Git.UI
{
    using System;
    using System.IO;
    using System.Linq;
    using DevExpress.XtraBars;
    using DevExpress.XtraEditors;
    using DevExpress.XtraTreeList;
    using DevExpress.XtraTreeList.Columns;
    using DevExpress.XtraTreeList.Nodes;
    using LibGit2Sharp;
    using BrireTo.Docking.WinForms;
    using BrireTo.Controls;

    internal partial class GitExplorerWindow : DockControl
    {
        /// <summary>
        /// Settings key that holds the selected repository folder; RepoPath reads and writes
        /// through it.
        /// </summary>
        private const string KEY_REPO_PATH = "RepoPath";

        public GitExplorerWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// An empty stored path falls back to the solutions folder from the global setup, so the
        /// first run shows that folder. OnRepoPathChanged then decides whether the panel offers
        /// Create and Clone or the full repository view.
        /// </summary>
        protected override void OnInit()
        {
            if (string.IsNullOrEmpty(RepoPath))
                RepoPath = Global.Setup.Folders.Solutions.FullName;

            OnRepoPathChanged();
        }        

        /// <summary>
        /// Not cached. Each get reads Settings again and yields an empty string when the key is
        /// missing, and each set writes straight through, so every method sees the latest choice.
        /// </summary>
        private string RepoPath
        {
            get { return Settings.GetStringValue(KEY_REPO_PATH, string.Empty); }
            set { Settings.SetValue(KEY_REPO_PATH, value); }
        }

        /// <summary>
        /// Shows the path in the main bar and switches the panel between two modes. Only when the
        /// folder exists and holds a valid repository are the init bar hidden, the repository bar
        /// and tabs shown, and all data reloaded. In every other case only Create and Clone stay
        /// reachable.
        /// </summary>
        private void OnRepoPathChanged()
        {
            string path = RepoPath;
            this.tsiRepoPath.Caption = path;

            // The && short-circuits, so Repository.IsValid is never called for a folder that does
            // not exist.
            if (System.IO.Directory.Exists(path) && Repository.IsValid(path))
            {
                this.barInit.Visible = false;
                this.barRepo.Visible = true;
                this.tabRepo.Visible = true;
                // Moves the Fill-docked tab pane to the front of the z-order. WinForms docks front
                // controls last, so the pane takes only the space left over by the bar dock
                // controls.
                this.tabRepo.BringToFront();

                UpdateRepoData();
            }
            else
            {
                this.barInit.Visible = true;
                this.barRepo.Visible = false;
                this.tabRepo.Visible = false;
            }
        }

        private void tsbChangeRepoPath_ItemClick(object sender, ItemClickEventArgs e)
        {
            // change repository path
            RepoChangePath();
        }

        private void tsbCreateRepo_ItemClick(object sender, ItemClickEventArgs e)
        {
            RepoCreate();
        }

        private void tsbCloneRepo_ItemClick(object sender, ItemClickEventArgs e)
        {
            RepoClone();
        }

        /// <summary>
        /// The folder dialog starts at the current path. Only OK stores the new folder and
        /// refreshes the panel; Cancel leaves the path and the view as they were.
        /// </summary>
        private void RepoChangePath()
        {
            dlgSelectRepoPath.SelectedPath = RepoPath;
            var result = dlgSelectRepoPath.ShowDialog(this);

            if (result == System.Windows.Forms.DialogResult.OK)
            {
                RepoPath = dlgSelectRepoPath.SelectedPath;
                OnRepoPathChanged();
            }
        }

        /// <summary>
        /// Initializes a new repository in the current folder. Any file or subfolder at the top
        /// level counts as not empty and needs a Yes first. Any exception is shown with its full
        /// text. One example is Directory.EnumerateFileSystemEntries throwing because the folder
        /// does not exist.
        /// </summary>
        private void RepoCreate()
        {
            try
            {
                if (Directory.EnumerateFileSystemEntries(RepoPath).Count() > 0)
                {
                    var result = XtraMessageBox.Show(this, "The repository folder is not empty. Do you want to continue?", "Warning", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning);
                    if (result != System.Windows.Forms.DialogResult.Yes)
                        return;
                }

                // OnRepoPathChanged runs only after Init succeeds, and it now finds a valid
                // repository and switches to the repository view.
                Repository.Init(RepoPath);
                OnRepoPathChanged();
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(this, $"{ex}", "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Uses the same not-empty confirmation as RepoCreate, then asks CloneRepositoryForm for a
        /// URL and clones into the current folder. The view is refreshed only after a clone that
        /// finishes without an exception. Cancelling either prompt changes nothing.
        /// </summary>
        private void RepoClone()
        {
            try
            {
                if (Directory.EnumerateFileSystemEntries(RepoPath).Count() > 0)
                {
                    var result = XtraMessageBox.Show(this, "The repository folder is not empty. Do you want to continue?", "Warning", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning);
                    if (result != System.Windows.Forms.DialogResult.Yes)
                        return;
                }

                using (CloneRepositoryForm dlg = new CloneRepositoryForm())
                {
                    if (dlg.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                    {
                        // Clones into RepoPath itself, not into a subfolder named after the URL,
                        // so the folder chosen earlier becomes the repository root.
                        Repository.Clone(dlg.URL, RepoPath);
                        OnRepoPathChanged();
                    }
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(this, $"{ex}", "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        private void tsbConfig_ItemClick(object sender, ItemClickEventArgs e)
        {
            UpdateRepoConfig();
        }

        /// <summary>
        /// Prefills RepositoryConfigForm with the user name and email from the repository config
        /// and writes both back only on OK. The same Repository stays open while the dialog is
        /// shown, so the read and the write go through one instance.
        /// </summary>
        private void UpdateRepoConfig()
        {
            using (var repository = new Repository(RepoPath))
            using (RepositoryConfigForm dlg = new RepositoryConfigForm()
            {
                UserName = repository.Config.GetUserName(),
                UserEmail = repository.Config.GetUserEmail()
            })
            {
                var result = dlg.ShowDialog(this);
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    repository.Config.SetUserName(dlg.UserName);
                    repository.Config.SetUserEmail(dlg.UserEmail);
                }
            }
        }

        /// <summary>
        /// Full reload in a fixed order: branch menu, then file trees, then commit list. Each step
        /// opens its own Repository. Use this after any change that can move HEAD or the history.
        /// </summary>
        private void UpdateRepoData()
        {
            UpdateBranchList();
            UpdateFiles();
            UpdateCommits();
        }

        /// <summary>
        /// Rebuilds the branch submenu from scratch and skips remote-tracking branches. Each local
        /// branch becomes a check item that is checked when it is the current head, and the submenu
        /// caption shows that branch's name. The caption stays empty if no local branch is the
        /// head. Only branches other than the current one get a checkout handler.
        /// </summary>
        private void UpdateBranchList()
        {
            using (var repository = new Repository(RepoPath))
            {
                this.cbxBranches.ItemLinks.Clear();
                this.cbxBranches.Caption = string.Empty;

                foreach (var branch in repository.Branches)
                {
                    if (branch.IsRemote)
                        continue;

                    var itm = new BarCheckItem();
                    itm.Caption = branch.FriendlyName;
                    itm.Checked = branch.IsCurrentRepositoryHead;
                    itm.Tag = branch.CanonicalName;

                    if (branch.IsCurrentRepositoryHead)
                        this.cbxBranches.Caption = branch.FriendlyName;
                    else
                    {
                        // The handler reads the branch name from the clicked item's Tag, so it
                        // gets the canonical name. For a branch shown as "feature", BranchCheckout
                        // receives "refs/heads/feature".
                        itm.ItemClick += (sender, args) =>
                        {
                            string branchName = (string)args.Item.Tag;
                            BranchCheckout(branchName);
                        };
                    }
                    this.cbxBranches.ItemLinks.Add(itm);
                }

                // Create, Rename and Delete are added only when at least one local branch is
                // listed. With no local branches the submenu stays empty.
                if (this.cbxBranches.ItemLinks.Count > 0)
                {
                    var local = new BarButtonItem();
                    local.Caption = "Create...";
                    local.ItemClick += (sender, args) =>
                    {
                        BranchCreate();
                    };
                    // The second argument starts a new group, which draws a separator between the
                    // branch list and the commands.
                    this.cbxBranches.ItemLinks.Add(local, true);

                    var rename = new BarButtonItem();
                    rename.Caption = "Rename...";
                    rename.ItemClick += (sender, args) =>
                    {
                        BranchRename();
                    };
                    this.cbxBranches.ItemLinks.Add(rename);

                    var remove = new BarButtonItem();
                    remove.Caption = "Delete...";
                    remove.ItemClick += (sender, args) =>
                    {
                        BranchDelete();
                    };
                    this.cbxBranches.ItemLinks.Add(remove);
                }
            }
        }

        /// <summary>
        /// Reads the repository status and refills both trees. BeginUpdate and EndUpdate wrap the
        /// work so each tree redraws once. Nonexistent, Unaltered and Ignored entries appear in
        /// neither tree, index-only states go to Staged and working-directory-only states go to
        /// Unstaged.
        /// </summary>
        private void UpdateFiles()
        {
            using (Repository repository = new Repository(RepoPath))
            {
                var state = repository.RetrieveStatus();

                ltvFilesUnstaged.BeginUpdate();
                ltvFilesStaged.BeginUpdate();

                ltvFilesUnstaged.Nodes.Clear();
                ltvFilesStaged.Nodes.Clear();

                // FileStatus is a flags value and the switch matches only single values. An entry
                // combining flags, such as a file staged and then edited again, is sorted by its
                // flags in the default case and can appear in both trees.
                foreach (var entry in state)
                {
                    // Names the one tree that the add after the switch fills. It stays null for
                    // entries shown nowhere, and for combined entries that the default case adds
                    // only to Staged.
                    TreeListBase ltv = null;
                    switch (entry.State)
                    {
                        case FileStatus.Nonexistent:
                        case FileStatus.Unaltered:
                        case FileStatus.Ignored:
                            break;
                        case FileStatus.NewInIndex:
                        case FileStatus.ModifiedInIndex:
                        case FileStatus.DeletedFromIndex:
                            ltv = ltvFilesStaged;
                            break;
                        case FileStatus.NewInWorkdir:
                        case FileStatus.ModifiedInWorkdir:
                        case FileStatus.DeletedFromWorkdir:
                            ltv = ltvFilesUnstaged;
                            break;
                        default:
                            // Example: a file added to the index and then edited has NewInIndex |
                            // ModifiedInWorkdir. It matches no single case, so this test adds it
                            // to Staged and the next test sets ltv to Unstaged. Renames, type
                            // changes and conflicts reach the trees only through these tests.
                            if ((entry.State & (FileStatus.NewInIndex | FileStatus.ModifiedInIndex | FileStatus.DeletedFromIndex | FileStatus.RenamedInIndex | FileStatus.TypeChangeInIndex)) != 0)
                                ltvFilesStaged.Nodes.Add(new StatusEntryViewItem(entry));
                            if ((entry.State & (FileStatus.NewInWorkdir | FileStatus.ModifiedInWorkdir | FileStatus.DeletedFromWorkdir | FileStatus.RenamedInWorkdir | FileStatus.TypeChangeInWorkdir | FileStatus.Conflicted)) != 0)
                                ltv = ltvFilesUnstaged;
                            break;
                    }
                    if (ltv != null)
                        ltv.Nodes.Add(new StatusEntryViewItem(entry));
                }

                ltvFilesUnstaged.EndUpdate();
                ltvFilesStaged.EndUpdate();
            }
        }

        /// <summary>
        /// Lists every commit reachable from the current branch, in the order LibGit2Sharp
        /// enumerates them. If no branch is the current head, the list stays empty. ToArray builds
        /// all view items before any node is added.
        /// </summary>
        private void UpdateCommits()
        {
            using (Repository repository = new Repository(RepoPath))
            {
                ltvCommits.BeginUpdate();

                ltvCommits.Nodes.Clear();

                Branch currentBranch = repository.Branches.SingleOrDefault(p => p.IsCurrentRepositoryHead);
                if (currentBranch != null)
                {
                    foreach (var commit in currentBranch.Commits.Select(p => new CommitViewItem(p)).ToArray())
                        ltvCommits.Nodes.Add(commit);
                }

                ltvCommits.EndUpdate();
            }
        }

        /// <summary>
        /// Rescan reloads only the two file trees; branches and commits are left as they are.
        /// </summary>
        private void btnRescan1_Click(object sender, EventArgs e)
        {
            UpdateFiles();
        }

        /// <summary>
        /// Stages the files selected in the Unstaged tree.
        /// </summary>
        private void btnStageSelected_Click(object sender, EventArgs e)
        {
            StageUnstageSelected(ltvFilesUnstaged, (repository, paths) =>
            {
                Commands.Stage(repository, paths);
            });
        }

        /// <summary>
        /// Unstages the files selected in the Staged tree.
        /// </summary>
        private void btnUnstageSelected_Click(object sender, EventArgs e)
        {
            StageUnstageSelected(ltvFilesStaged, (repository, paths) =>
            {
                Commands.Unstage(repository, paths);
            });
        }

        /// <summary>
        /// Shared flow for staging and unstaging. It collects file paths from the selected nodes of
        /// the given tree that are StatusEntryViewItem; other node types are skipped. The
        /// repository is disposed before UpdateFiles opens its own. An empty selection shows a
        /// warning and touches nothing. Only the file trees are refreshed, because staging changes
        /// the index but not branches or history.
        /// </summary>
        private void StageUnstageSelected(TreeListBase ltvFiles, Action<Repository, string[]> action)
        {
            var paths = ltvFiles.Selection.OfType<StatusEntryViewItem>().Select(p => p.Entry.FilePath).ToArray();
            if (paths.Length > 0)
            {
                using (Repository repository = new Repository(RepoPath))
                {
                    action(repository, paths);
                }
                UpdateFiles();
            }
            else
            {
                XtraMessageBox.Show(this, "No files selected", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Commits the current index. The staged check looks at the displayed tree, so it reflects
        /// the last refresh. The user name and email are read and the repository is closed before
        /// the message dialog opens. After a commit the whole view reloads, because the history
        /// changed.
        /// </summary>
        private void btnCommit1_Click(object sender, EventArgs e)
        {
            if (this.ltvFilesStaged.Nodes.Count == 0)
            {
                XtraMessageBox.Show(this, "No staged changes", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return;
            }

            string userName, userEmail;

            using (Repository repository = new Repository(RepoPath))
            {
                userName = repository.Config.GetUserName();
                userEmail = repository.Config.GetUserEmail();
            }

            // Here a name or email made only of spaces is also rejected. MergeLocal checks with
            // IsNullOrEmpty instead.
            if (string.IsNullOrWhiteSpace(userName) || string.IsNullOrWhiteSpace(userEmail))
            {
                XtraMessageBox.Show(this, "You should setup UserName and Email in the repository config", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return;
            }

            using (CommitMessageForm dlg = new CommitMessageForm())
            {
                var result = dlg.ShowDialog(this);
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    using (Repository repository = new Repository(RepoPath))
                    {
                        // One signature serves as both author and committer. Its time is taken
                        // after the message dialog closes, as the local time with its offset.
                        var author = new Signature(userName, userEmail, DateTimeOffset.Now);
                        repository.Commit(dlg.CommitMessage, author, author);
                    }

                    UpdateRepoData();
                }
            }
        }

        /// <summary>
        /// Checks out the branch named by the canonical name from the menu item. Any failure is
        /// shown instead of propagated. Success reloads everything, because the working tree, the
        /// head and the history shown all change.
        /// </summary>
        private void BranchCheckout(string branchName)
        {
            using (Repository repository = new Repository(RepoPath))
            {
                try
                {
                    Commands.Checkout(repository, repository.Branches[branchName]);
                    UpdateRepoData();
                }
                catch (Exception ex)
                {
                    XtraMessageBox.Show(this, $"{ex}", "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// NewBranchForm gets the open repository through Init and supplies a name and a target.
        /// Creating a branch does not move HEAD, so only the branch menu is rebuilt. An invalid
        /// name or an existing branch ends in the error box.
        /// </summary>
        private void BranchCreate()
        {
            using (Repository repository = new Repository(RepoPath))
            using (NewBranchForm dlg = new NewBranchForm())
            {
                dlg.Init(repository);
                var result = dlg.ShowDialog(this);

                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    try
                    {
                        repository.CreateBranch(dlg.BranchName, dlg.Target);
                        UpdateBranchList();
                    }
                    catch (Exception ex)
                    {
                        XtraMessageBox.Show(this, $"{ex}", "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Renames the branch chosen in RenameBranchForm. Only the branch menu is rebuilt, since
        /// files and commits are unaffected.
        /// </summary>
        private void BranchRename()
        {
            using (Repository repository = new Repository(RepoPath))
            using (RenameBranchForm dlg = new RenameBranchForm())
            {
                dlg.Init(repository);
                var result = dlg.ShowDialog(this);

                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    try
                    {
                        repository.Branches.Rename(dlg.Branch, dlg.NewName);

                        UpdateBranchList();
                    }
                    catch (Exception ex)
                    {
                        XtraMessageBox.Show(this, $"{ex}", "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the branch chosen in DeleteBranchForm, then rebuilds only the branch menu.
        /// Errors from Remove are shown in the error box.
        /// </summary>
        private void BranchDelete()
        {
            using (Repository repository = new Repository(RepoPath))
            using (DeleteBranchForm dlg = new DeleteBranchForm())
            {
                dlg.Init(repository);
                var result = dlg.ShowDialog(this);

                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    try
                    {
                        repository.Branches.Remove(dlg.Branch);

                        UpdateBranchList();
                    }
                    catch (Exception ex)
                    {
                        XtraMessageBox.Show(this, $"{ex}", "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    }
                }
            }
        }

        private void menuMerge_Local_ItemClick(object sender, ItemClickEventArgs e)
        {
            MergeLocal();
        }

        /// <summary>
        /// Merges the branch chosen in MergeForm into the current head, using the configured
        /// identity as the merger's signature. The identity check happens before the dialog opens.
        /// The resulting MergeStatus is shown as text, for example FastForward or Conflicts. The
        /// whole view then reloads whatever that status is.
        /// </summary>
        private void MergeLocal()
        {
            using (Repository repository = new Repository(RepoPath))
            {
                var userName = repository.Config.GetUserName();
                var userEmail = repository.Config.GetUserEmail();

                if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(userEmail))
                {
                    XtraMessageBox.Show(this, "You should setup UserName and Email in the repository config", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    return;
                }

                using (MergeForm dlg = new MergeForm())
                {
                    dlg.Init(repository);

                    var result = dlg.ShowDialog(this);
                    if (result != System.Windows.Forms.DialogResult.OK)
                        return;

                    try
                    {
                        var committer = new Signature(userName, userEmail, DateTimeOffset.Now);
                        var mergeResult = repository.Merge(dlg.Branch, committer);
                        XtraMessageBox.Show(this, $"{mergeResult.Status}", "Merge Result", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                        
                        UpdateRepoData();
                    }
                    catch (Exception ex)
                    {
                        XtraMessageBox.Show(this, $"{ex}", "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Runs each time the Remote menu opens and rebuilds the Fetch From and Remove submenus
        /// from the current remotes. Because of this, adding or removing a remote needs no separate
        /// refresh. Each remote gets two separate items, one for each submenu, both tagged with its
        /// name. With no remotes, each submenu gets a disabled "none" item so it never opens empty.
        /// </summary>
        private void menuRemote_Popup(object sender, EventArgs e)
        {
            this.menuRemote_Fetch.ItemLinks.Clear();
            this.menuRemote_Remove.ItemLinks.Clear();
            using (Repository repository = new Repository(RepoPath))
            {
                var remotes = repository.GetRemotes();
                if (remotes.Length > 0)
                {
                    foreach (var remote in remotes)
                    {
                        var itm = new BarButtonItem();
                        itm.Caption = remote.Name;
                        itm.Tag = remote.Name;
                        itm.ItemClick += (sender_, args) =>
                        {
                            string remoteName = (string)args.Item.Tag;
                            RemoteFetch(remoteName);
                        };
                        this.menuRemote_Fetch.ItemLinks.Add(itm);

                        // A second item with its own handler, so that Fetch and Remove never share
                        // one BarItem.
                        itm = new BarButtonItem();
                        itm.Caption = remote.Name;
                        itm.Tag = remote.Name;
                        itm.ItemClick += (sender_, args) =>
                        {
                            string remoteName = (string)args.Item.Tag;
                            RemoteRemove(remoteName);
                        };
                        this.menuRemote_Remove.ItemLinks.Add(itm);
                    }
                }
                else
                {
                    this.menuRemote_Fetch.ItemLinks.Add(new BarButtonItem() { Caption = "none", Enabled = false });
                    this.menuRemote_Remove.ItemLinks.Add(new BarButtonItem() { Caption = "none", Enabled = false });
                }
            }
        }

        private void menuRemote_Push_ItemClick(object sender, ItemClickEventArgs e)
        {
            RemotePush();
        }

        private void menuRemote_Add_ItemClick(object sender, ItemClickEventArgs e)
        {
            RemoteAdd();
        }

        /// <summary>
        /// Fetches from the named remote using the fetch refspecs configured for it. A plain "OK"
        /// box reports success. No part of the view is refreshed, since the branch list skips
        /// remote-tracking branches.
        /// </summary>
        private void RemoteFetch(string remoteName)
        {
            using (Repository repository = new Repository(RepoPath))
            {
                var remote = repository.Network.Remotes[remoteName];

                try
                {
                    repository.Network.Fetch(remote.Name, remote.FetchRefSpecs.Select(p => p.Specification));
                    XtraMessageBox.Show(this, "OK", "Fetch Result", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                }
                catch (Exception ex)
                {
                    XtraMessageBox.Show(this, $"{ex}", "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Pushes the branch chosen in PushForm to the chosen remote by its canonical name. The
        /// repository stays open across the dialog because the form gets it through Init. Any
        /// failure is shown in full, and the view is not refreshed.
        /// </summary>
        private void RemotePush()
        {
            using (Repository repository = new Repository(RepoPath))
            using (PushForm dlg = new PushForm())
            {
                dlg.Init(repository);

                var result = dlg.ShowDialog(this);
                if (result != System.Windows.Forms.DialogResult.OK)
                    return;

                try
                {
                    repository.Network.Push(dlg.Remote, dlg.Branch.CanonicalName);
                    XtraMessageBox.Show(this, "OK", "Push Result", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                }
                catch (Exception ex)
                {
                    XtraMessageBox.Show(this, $"{ex}", "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }
            }
        }


        /// <summary>
        /// The dialog comes first, and the repository is opened only after OK. The new remote
        /// becomes visible the next time the Remote menu opens.
        /// </summary>
        private void RemoteAdd()
        {
            using (AddRemoteForm dlg = new AddRemoteForm())
            {
                var result = dlg.ShowDialog(this);
                if (result != System.Windows.Forms.DialogResult.OK)
                    return;

                using (Repository repository = new Repository(RepoPath))
                {
                    try
                    {
                        repository.Network.Remotes.Add(dlg.RemoteName, dlg.RemoteURL);
                    }
                    catch (Exception ex)
                    {
                        XtraMessageBox.Show(this, $"{ex}", "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Removes the remote by the name stored in the clicked item. The Remote menu rebuilds its
        /// lists on the next popup, so nothing else is updated here.
        /// </summary>
        private void RemoteRemove(string remoteName)
        {
            using (Repository repository = new Repository(RepoPath))
            {
                try
                {
                    repository.Network.Remotes.Remove(remoteName);
                }
                catch (Exception ex)
                {
                    XtraMessageBox.Show(this, $"{ex}", "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }
            }
        }
    }
}
