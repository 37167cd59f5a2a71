/*
 * Shows the custom dock windows in a tree list and lets the user add them from a chosen DLL or
 * remove selected ones. OnInit fills the list from Global.CustomWindowManager. Add and remove
 * change only the list nodes and set OptionsChanged. OnCommitChanges then replaces the manager's
 * contents with every node's window and saves. Adding loads the DLL for reflection only, keeps
 * types whose direct base type is named like DockWindow, and skips any whose TypeName is already
 * listed. With no manager, loading and committing do nothing.
 */
#pragma warning disable CS0234

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using BrireTo.Controls;
using Veldevik.Editor;
using System.Windows.Forms;
using DevExpress.Utils;

namespace BrireTo.Shared.Options
{
    internal class CustomWindowOptionsPanel : OptionsPanel
    {
        private System.ComponentModel.IContainer components;
        private ImageList imgStreamers;
        private PanelControl panelControl1;
        private SimpleButton btnRemove;
        private SimpleButton btnAdd;
        /// <summary>
        /// Every node is a CustomWindowViewItem, and the tree is the working copy that is edited
        /// until commit.
        /// </summary>
        private TreeListBase ltvWindows;
        
        public CustomWindowOptionsPanel()
        {
            this.InitializeComponent();
        }


        protected override void OnInit()
        {
            // BeginUpdate and EndUpdate bracket the rebuild so the tree redraws once; EndUpdate
            // runs even when there is no manager.
            this.ltvWindows.BeginUpdate();
            if (Global.CustomWindowManager != null)
            {
                // Clearing first makes a repeated OnInit replace the nodes rather than append to
                // them.
                this.ltvWindows.Nodes.Clear();

                foreach (CustomWindow customWindow in Global.CustomWindowManager.CustomWindows)
                    this.ltvWindows.Nodes.Add(new CustomWindowViewItem(customWindow));
            }
            this.ltvWindows.EndUpdate();
        }

        protected override void OnCommitChanges()
        {
            if (Global.CustomWindowManager != null)
            {
                // The manager is emptied and rebuilt from the nodes, so removed windows drop out
                // by omission and the saved order follows the list order.
                Global.CustomWindowManager.Clear();

                foreach (CustomWindowViewItem node in this.ltvWindows.Nodes)
                {
                    Global.CustomWindowManager.Add(node.CustomWindow);
                }
                Global.CustomWindowManager.Save();
            }
        }


        /// <summary>
        /// Edits touch only the tree nodes until OnCommitChanges, so the manager is left as it was.
        /// </summary>
        protected override void OnCancelChanges()
        {
        }
        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomWindowOptionsPanel));
            this.imgStreamers = new System.Windows.Forms.ImageList(this.components);
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.btnRemove = new DevExpress.XtraEditors.SimpleButton();
            this.btnAdd = new DevExpress.XtraEditors.SimpleButton();
            this.ltvWindows = new BrireTo.Controls.TreeListBase();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ltvWindows)).BeginInit();
            this.SuspendLayout();
            // imgStreamers
            this.imgStreamers.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgStreamers.ImageStream")));
            this.imgStreamers.TransparentColor = System.Drawing.Color.Empty;
            this.imgStreamers.Images.SetKeyName(0, "options_streamer.png");
            // panelControl1
            this.panelControl1.Controls.Add(this.btnRemove);
            this.panelControl1.Controls.Add(this.btnAdd);
            this.panelControl1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelControl1.Location = new System.Drawing.Point(0, 851);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new System.Drawing.Size(1347, 58);
            this.panelControl1.TabIndex = 2;
            // btnRemove
            this.btnRemove.Location = new System.Drawing.Point(115, 14);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(85, 29);
            this.btnRemove.TabIndex = 1;
            this.btnRemove.Text = "Remove";
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // btnAdd
            this.btnAdd.Location = new System.Drawing.Point(21, 14);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(85, 29);
            this.btnAdd.TabIndex = 0;
            this.btnAdd.Text = "Add...";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // ltvWindows
            this.ltvWindows.DefaultColumnCaption = "TypeName";
            this.ltvWindows.DefaultColumnVisible = true;
            this.ltvWindows.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ltvWindows.Location = new System.Drawing.Point(0, 0);
            this.ltvWindows.Name = "ltvWindows";
            this.ltvWindows.OptionsBehavior.Editable = false;
            this.ltvWindows.OptionsMenu.ShowExpandCollapseItems = false;
            this.ltvWindows.OptionsSelection.MultiSelect = true;
            this.ltvWindows.OptionsSelection.SelectNodesOnRightClick = true;
            this.ltvWindows.OptionsView.ShowIndicator = false;
            this.ltvWindows.SelectedNode = null;
            this.ltvWindows.Size = new System.Drawing.Size(1347, 851);
            this.ltvWindows.TabIndex = 3;
            // CustomWindowOptionsPanel
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 19F);
            this.Controls.Add(this.ltvWindows);
            this.Controls.Add(this.panelControl1);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "CustomWindowOptionsPanel";
            this.Size = new System.Drawing.Size(1347, 909);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ltvWindows)).EndInit();
            this.ResumeLayout(false);

        }


        #endregion
        #endregion

        private void btnAdd_Click(object sender, EventArgs e)
        {
            AddCustomWindow();
        }


        private void btnRemove_Click(object sender, EventArgs e)
        {
            // The selection count picks the branch: one node names its window in the prompt,
            // several give a count, and none shows a warning.
            if (this.ltvWindows.Selection.Count == 1)
            {
                CustomWindowViewItem node = (CustomWindowViewItem)this.ltvWindows.SelectedNode;
                CustomWindow customWindow = node.CustomWindow;
                if (XtraMessageBox.Show(this, string.Format("Are you sure to remove {0} ?", customWindow.TypeName),
                        "Remove", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    node.Remove();
                    OptionsChanged = true;
                }
            }
            else if (this.ltvWindows.Selection.Count > 1)
            {
                if (XtraMessageBox.Show(this, string.Format("Are you sure to remove {0} items?",
                        this.ltvWindows.Selection.Count),
                        "Remove", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // The selection is copied with ToList before removing, because removing nodes
                    // changes the Selection collection being enumerated.
                    foreach (TreeListNode node in this.ltvWindows.Selection.Cast<TreeListNode>().ToList())
                    {
                        ((CustomWindowViewItem)node).Remove();
                    }
                    OptionsChanged = true;
                }
            }
            else
                XtraMessageBox.Show(this, "No window selected.", "Remove", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }


        private void AddCustomWindow()
        {
            // Options must be a CustomWindowOptions, or the cast throws. Its BaseDirectory is
            // shown in the warning and is the dialog's start folder, and Cancel stops before the
            // dialog opens.
            string startPath = ((CustomWindowOptions)this.Options).BaseDirectory.FullName;
            if (XtraMessageBox.Show(this, string.Format("Warning! You should copy the dll to the folder: {1}{0}{1} and load the dll from this folder.",
                startPath, Environment.NewLine),
                    "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
                return;
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.InitialDirectory = startPath;
            dialog.Filter = "Assemblies|*.dll";
            dialog.Title = "Select custom window assembly";
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                // An empty array comes back both when nothing matches and after
                // ExtractCustomWindows has reported an error, so an error is followed by "No
                // windows found." as well.
                CustomWindow[] customWindows = this.ExtractCustomWindows(dialog.FileName);
                if (customWindows.Length == 0)
                {
                    XtraMessageBox.Show(this, "No windows found.", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                int added = 0, exists = 0;

                foreach (CustomWindow customWindow1 in customWindows)
                {
                    bool exist = false;
                    // The check runs against the nodes as they grow, so a second type with the
                    // same TypeName in one DLL counts as existing. For example, 3 windows with 1
                    // already listed gives total 3, added 2, already exists 1.
                    foreach (CustomWindowViewItem customWindow2 in this.ltvWindows.Nodes)
                    {
                        if (this.Equals(customWindow1, customWindow2.CustomWindow))
                        {
                            exist = true;
                            break;
                        }
                    }
                    if (exist)
                    {
                        exists++;
                        continue;
                    }
                    this.ltvWindows.Nodes.Add(new CustomWindowViewItem(customWindow1));
                    added++;
                }
                // Re-adding an already loaded DLL adds nothing and leaves OptionsChanged
                // untouched.
                if (added > 0)
                    OptionsChanged = true;
                XtraMessageBox.Show(this, string.Format("Total windows: {0}, added: {1}, already exists: {2}",
                    customWindows.Length, added, exists), "Done", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private CustomWindow[] ExtractCustomWindows(string filename)
        {
            List<CustomWindow> result = new List<CustomWindow>();

            Type baseType = typeof(DockWindow);

            try
            {
                // The resolver is attached before loading so dependencies can load in the
                // reflection-only context; the finally block always detaches it.
                AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve += CurrentDomain_ReflectionOnlyAssemblyResolve;

                // The assembly is loaded by the display name read from the file, not by its path.
                Assembly dllAssembly = Assembly.ReflectionOnlyLoad(AssemblyName.GetAssemblyName(filename).FullName);

                foreach (Type type in dllAssembly.GetTypes())
                {
                    // Names are compared as strings because reflection-only types are not the
                    // runtime typeof(DockWindow). Only direct subclasses match; a class deriving
                    // from such a subclass is skipped.
                    if (type.BaseType != null && type.BaseType.FullName == baseType.FullName)
                    {
                        // For type Ns.MyWindow in assembly MyLib, the arguments are "MyWindow" and
                        // "Ns.MyWindow, MyLib".
                        CustomWindow customWindow = new CustomWindow(type.Name,
                            string.Format("{0}, {1}", type.FullName, type.Assembly.GetName().Name));
                        result.Add(customWindow);
                    }
                }
            }
            catch (Exception exc)
            {
                string msg = exc.ToString();
                // GetTypes throws ReflectionTypeLoadException when some types fail to load. A
                // blank line then separates the loader messages, one per line, from the exception
                // text.
                if (exc is ReflectionTypeLoadException)
                {
                    ReflectionTypeLoadException typeLoadException = (ReflectionTypeLoadException)exc;
                    if (typeLoadException.LoaderExceptions.Length > 0)
                    {
                        msg += Environment.NewLine;
                        foreach (Exception loaderException in typeLoadException.LoaderExceptions)
                        {
                            msg += Environment.NewLine;
                            msg += loaderException.Message;
                        }
                    }
                }

                XtraMessageBox.Show(this, msg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Any windows found before the failure are discarded, so the caller sees an empty
                // array.
                result.Clear();
            }
            finally
            {
                AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve -= CurrentDomain_ReflectionOnlyAssemblyResolve;
            }

            return result.ToArray();
        }

        private Assembly CurrentDomain_ReflectionOnlyAssemblyResolve(object sender, ResolveEventArgs args)
        {
            // Returns the dependency loaded by the name the runtime asks for, in the
            // reflection-only context.
            return Assembly.ReflectionOnlyLoad(args.Name);
        }

        private bool Equals(CustomWindow customWindow1, CustomWindow customWindow2)
        {
            // Only TypeName is compared, so two windows that differ in anything else count as the
            // same.
            return customWindow1.TypeName == customWindow2.TypeName;
        }
    }
}
