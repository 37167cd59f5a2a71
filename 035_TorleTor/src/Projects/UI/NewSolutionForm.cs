/*
 * Collects what a new solution needs: a template from a tree list, a name, a folder and whether to
 * create a subfolder, all read by the caller through the public properties after the dialog
 * closes. Templates load only when the form is shown, and focusing the first one makes the focus
 * handler replace the name with that template's default name plus "1". Every change to the name
 * text, typed or set in code, re-evaluates whether OK is enabled.
 */
using System;
using System.IO;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using TorleTor.Properties;
using BrireTo.Controls;
using System.Drawing;

namespace TorleTor.Projects.UI
{
    /// <summary>
    /// Projektmappe erstellen
    /// </summary>
    internal partial class NewSolutionForm : DevExpress.XtraEditors.XtraForm
    {
        #region Instance Constructors

        public NewSolutionForm()
        {
            InitializeComponent();

            // Setting the name fires the TextChanged handler that InitializeComponent wires up, so
            // this has to follow that call.
            SolutionName = "New Solution";
            SolutionLocation = Global.Setup.Folders.Solutions.FullName;

            UpdateOKButtonStatus();
        }

        #endregion Instance Constructors

        #region Instance Properties

        /// <summary>
        /// Gets or sets the solution name.
        /// </summary>
        /// <value>The name of the solution.</value>
        public string SolutionName
        {
            // Trimmed, so a name made only of spaces reads as empty and keeps OK disabled.
            get { return tbxSolutionName.Text.Trim(); }
            set { tbxSolutionName.Text = value; }
        }

        public ProjectTemplate ProjectTemplate
        {
            get
            {
                // Null when no node is selected; otherwise the cast holds for nodes added by
                // AddProjectTemplate, which are all ProjectTemplateViewItem.
                if (ltvProjectTemplates1.SelectedNode != null)
                    return ((ProjectTemplateViewItem) ltvProjectTemplates1.SelectedNode).Template;
                else
                    return null;
            }
        }

        /// <summary>
        /// Gets or sets the solution location.
        /// </summary>
        /// <value>The solution location.</value>
        public string SolutionLocation
        {
            get { return tbxSolutionLocation.Text.Trim(); }
            set { tbxSolutionLocation.Text = value; }
        }

        public bool CreateSolutionDirectory
        {
            // Starts checked, since the designer sets EditValue to true.
            get { return chbxCreateDirectory.Checked; }
        }

        #endregion Instance Properties

        #region Instance Methods

        private void tbxSolutionName_TextChanged(object sender, EventArgs e)
        {
            UpdateOKButtonStatus();
        }

        private void ltvProjectTemplates1_AfterFocusNode(object sender, NodeEventArgs e)
        {
            var template = ProjectTemplate;
            var name = template == null ? "New Solution" : template.VSTemplate.Data.DefaultName;
            if (string.IsNullOrEmpty(name))
                name = "New Solution";

            // For example, a default name "Console" gives "Console1", and no template or an empty
            // default name gives "New Solution1"; any name typed earlier is overwritten.
            SolutionName = name + "1";

            UpdateOKButtonStatus();
        }

        #endregion Instance Methods

        #region Overridden Methods

        protected override void OnShown(EventArgs e)
        {
            // Templates are appended in the order returned; if there are none, no node is focused
            // and the name stays "New Solution".
            foreach (var template in Global.SolutionManager.GetSolutionTemplates())
                AddProjectTemplate(template);

            if (ltvProjectTemplates1.Nodes.Count > 0)
                ltvProjectTemplates1.FocusedNode = ltvProjectTemplates1.Nodes[0];

            base.OnShown(e);
        }

        #endregion Overridden Methods

        #region Event Handlers

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            // The location box is read-only, so this dialog is the only way to change it; it opens
            // at the current location, and Cancel leaves the location unchanged.
            dlgBrowseFolder.SelectedPath = SolutionLocation;

            if (dlgBrowseFolder.ShowDialog(this) == DialogResult.OK)
                SolutionLocation = dlgBrowseFolder.SelectedPath;
        }

        #endregion Event Handlers

        #region Auxiliary Methods

        private void UpdateOKButtonStatus()
        {
            // Only the name is checked, not the location or the template.
            btnOK.Enabled = !string.IsNullOrEmpty(SolutionName);
        }

        private void AddProjectTemplate(ProjectTemplate template)
        {
            var item = new ProjectTemplateViewItem(template);
            item.Text = GetTemplateName(template);
            ltvProjectTemplates1.Nodes.Add(item);
        }

        private string GetTemplateName(ProjectTemplate template)
        {
            // Falls back from Name to DefaultName to the fixed "Noname", so a node never gets an
            // empty caption.
            if (!string.IsNullOrEmpty(template.VSTemplate.Data.Name))
                return template.VSTemplate.Data.Name;
            if (!string.IsNullOrEmpty(template.VSTemplate.Data.DefaultName))
                return template.VSTemplate.Data.DefaultName;

            return "Noname";
        }

        private string GetTemplateDescription(ProjectTemplate template)
        {
            if (!string.IsNullOrEmpty(template.VSTemplate.Data.Description))
                return template.VSTemplate.Data.Description;

            return GetTemplateName(template);
        }

        private Icon GetTemplateIcon(ProjectTemplate template)
        {
            // The icon path is resolved against the template file's folder; a null folder becomes
            // empty, which leaves the icon value alone as the path.
            if (!string.IsNullOrEmpty(template.VSTemplate.Data.Icon))
                return new Icon(Path.Combine(template.File.DirectoryName ?? string.Empty, template.VSTemplate.Data.Icon));

            return Resources.UnknownProject;
        }

        #endregion Auxiliary Methods
    }
}
