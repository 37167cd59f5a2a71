/*
 * Small modal dialogs built on one base form, which lays out an optional list, an optional name
 * box and OK and Cancel, and keeps OK's Enabled state in step with the input. Subclasses fill the
 * list from their source: the solution manager's templates, the global assembly cache or an
 * instrument array. They expose the choice as properties that map list indices back into their own
 * arrays, so list order must match array order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using BrireTo;
using BrireTo.Shared.Gac;

namespace TorleTor.Projects.UI
{
    /// <summary>
    /// Base of the small dialogs of the Solution Explorer: a list and/or a name box, OK and Cancel.
    /// OK is enabled only while the input is complete.
    /// </summary>
    internal class ListNameForm : XtraForm
    {
        protected ListBox lbxItems;
        protected TextBox tbxName;
        protected Button btnOK;
        private Button btnCancel;

        protected ListNameForm(string title, bool showList, bool showName, bool multiSelect = false)
        {
            lbxItems = new ListBox { Location = new Point(12, 12), Size = new Size(400, 240), Visible = showList, SelectionMode = multiSelect ? SelectionMode.MultiExtended : SelectionMode.One };
            // With the list shown, the name box sits under it at 262; otherwise it takes the
            // list's place at the top.
            tbxName = new TextBox { Location = new Point(12, showList ? 262 : 12), Size = new Size(400, 22), Visible = showName };
            // The buttons follow the lowest visible control. For the folder dialog, which shows
            // only the name box, they sit at 12 + 22 + 12 = 46, and ClientSize below gives a
            // height of 46 + 37 = 83.
            int buttonsTop = showName ? tbxName.Bottom + 12 : (showList ? lbxItems.Bottom + 12 : 12);
            btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(256, buttonsTop), Size = new Size(75, 25) };
            btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(337, buttonsTop), Size = new Size(75, 25) };
            lbxItems.SelectedIndexChanged += (sender, e) => OnInputChanged();
            // Typing only refreshes OK and skips OnInputChanged, so subclasses that fill in the
            // name on a new selection don't overwrite what the user is typing.
            tbxName.TextChanged += (sender, e) => UpdateOKButtonStatus();
            Controls.AddRange(new Control[] { lbxItems, tbxName, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(424, buttonsTop + 37);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = title;
        }

        protected virtual void OnInputChanged()
        {
            UpdateOKButtonStatus();
        }

        protected void UpdateOKButtonStatus()
        {
            // OK needs a selected item when the list is visible and a name that is not blank after
            // trimming when the box is visible; a hidden control adds no condition.
            btnOK.Enabled = (!lbxItems.Visible || lbxItems.SelectedItem != null) && (!tbxName.Visible || tbxName.Text.Trim().Length > 0);
        }
    }

    /// <summary>
    /// Add > New Project: a project template and the new project's name.
    /// </summary>
    internal class NewProjectForm : ListNameForm
    {
        private readonly ProjectTemplate[] templates;

        public NewProjectForm() : base("New Project", true, true)
        {
            templates = Global.SolutionManager.GetProjectTemplates();
            // Each template's display name is listed, falling back to its file name, so a list
            // index is also an index into templates.
            foreach (var template in templates)
                lbxItems.Items.Add(template.VSTemplate.Data.Name ?? template.File.Name);
            // Selecting the first template fires OnInputChanged, which fills in the default name.
            if (templates.Length > 0)
                lbxItems.SelectedIndex = 0;
            UpdateOKButtonStatus();
        }

        public ProjectTemplate ProjectTemplate => lbxItems.SelectedIndex < 0 ? null : templates[lbxItems.SelectedIndex];
        public string ProjectName => tbxName.Text.Trim();

        protected override void OnInputChanged()
        {
            // Every new selection replaces the name with the template's default plus "1", e.g.
            // DefaultName "Strategy" gives "Strategy1"; with no default the name is "Project1".
            if (ProjectTemplate != null)
                tbxName.Text = (ProjectTemplate.VSTemplate.Data.DefaultName ?? "Project") + "1";
            base.OnInputChanged();
        }
    }

    /// <summary>
    /// Add > Class: an item template and the new item's file name.
    /// </summary>
    internal class NewProjectItemForm : ListNameForm
    {
        private readonly ProjectItemTemplate[] templates;

        public NewProjectItemForm() : base("New Item", true, true)
        {
            templates = Global.SolutionManager.GetProjectItemTemplates();
            foreach (var template in templates)
                lbxItems.Items.Add(template.VSTemplate.Data.Name ?? template.File.Name);
            if (templates.Length > 0)
                lbxItems.SelectedIndex = 0;
            UpdateOKButtonStatus();
        }

        public ProjectItemTemplate ItemTemplate => lbxItems.SelectedIndex < 0 ? null : templates[lbxItems.SelectedIndex];
        public string ItemName => tbxName.Text.Trim();

        protected override void OnInputChanged()
        {
            // Unlike a project name, no number is appended; with no default the name is
            // "Class1.cs".
            if (ItemTemplate != null)
                tbxName.Text = ItemTemplate.VSTemplate.Data.DefaultName ?? "Class1.cs";
            base.OnInputChanged();
        }
    }

    /// <summary>
    /// Add > New Folder: the folder's name.
    /// </summary>
    internal class NewProjectFolderForm : ListNameForm
    {
        public NewProjectFolderForm() : base("New Folder", false, true)
        {
            tbxName.Text = "NewFolder";
        }

        public string FolderName => tbxName.Text.Trim();
    }

    /// <summary>
    /// Add Reference > Assembly Cache: the assemblies of the global assembly cache to reference.
    /// </summary>
    internal class BrowseAssemblyCacheForm : ListNameForm
    {
        private readonly AssemblyInfo[] assemblies;

        public BrowseAssemblyCacheForm() : base("Add Reference", true, false, true)
        {
            try
            {
                // The assemblies are sorted before the list is filled, so a list index is also an
                // index into assemblies.
                assemblies = AssemblyCache.GetAssemblies().OrderBy(p => p.Name).ToArray();
            }
            catch (DllNotFoundException)
            {
                // Off Mono the cache is read through Windows' fusion.dll: where that is missing the
                // list stays empty, and Browse adds an assembly by its file.
                assemblies = new AssemblyInfo[0];
                Text = "Add Reference: the assembly cache cannot be read here";
            }
            foreach (var assembly in assemblies)
                lbxItems.Items.Add(assembly.DisplayName);
            UpdateOKButtonStatus();
        }

        /// <summary>
        /// MultiExtended selection allows several assemblies; an empty selection gives an empty
        /// array.
        /// </summary>
        public AssemblyInfo[] SelectedAssemblies => lbxItems.SelectedIndices.Cast<int>().Select(i => assemblies[i]).ToArray();
    }

    /// <summary>
    /// Instruments > Add/Remove: picks instruments of the framework's instrument list.
    /// </summary>
    internal class InstrumentSelectorDialog : ListNameForm
    {
        private Instrument[] instruments = new Instrument[0];

        public InstrumentSelectorDialog() : base("Select Instruments", true, false, true)
        {
        }

        public Instrument[] Instruments
        {
            get { return instruments; }
            set
            {
                // Replacing the array clears the list and, with it, any selection.
                instruments = value;
                lbxItems.Items.Clear();
                foreach (var instrument in instruments)
                    lbxItems.Items.Add(instrument.Symbol);
            }
        }

        /// <summary>
        /// Set Instruments first: the setter finds each given instrument in the current array with
        /// Array.IndexOf, which compares by Equals, and skips any it doesn't find.
        /// </summary>
        public Instrument[] SelectedInstruments
        {
            get { return lbxItems.SelectedIndices.Cast<int>().Select(i => instruments[i]).ToArray(); }
            set
            {
                // The selection is replaced, not extended.
                lbxItems.ClearSelected();
                foreach (var instrument in value)
                {
                    int index = Array.IndexOf(instruments, instrument);
                    if (index >= 0)
                        lbxItems.SetSelected(index, true);
                }
            }
        }
    }
}
