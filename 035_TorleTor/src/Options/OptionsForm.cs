/*
 * Hosts the option pages in one panel and shows only the page picked in the list. Each page is
 * initialised once, when the form is built. OK commits every page and then saves and applies
 * Global.Options; Cancel asks every page to drop its edits.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using BrireTo.Shared.Options;

namespace TorleTor.Options
{
    /// <summary>
    /// Tools > Options: a list of option pages (the program's own and the shell's in
    /// BrireTo.Shared.Options). OK commits every page, then saves and applies the program's
    /// options; Cancel drops the changes.
    /// </summary>
    class OptionsForm : XtraForm
    {
        private ListBox lbxPages;
        private Panel pnlPage;
        private Button btnOK;
        private Button btnCancel;
        private readonly OptionsPanel[] panels;

        public OptionsForm()
        {
            InitializeComponent();
            panels = new OptionsPanel[]
            {
                new GeneralOptionsPanel(),
                new ConfigurationOptionsPanel(),
                new CustomWindowOptionsPanel { Options = new CustomWindowOptions() },
            };
            // Titles pair with panels by index, so both arrays need the same length and order.
            string[] names = { "General", "Configuration", "Custom Windows" };
            for (int i = 0; i < panels.Length; i++)
            {
                panels[i].Dock = DockStyle.Fill;
                panels[i].Visible = false;
                pnlPage.Controls.Add(panels[i]);
                panels[i].Init();
                lbxPages.Items.Add(names[i]);
            }
            // The handler is already attached by InitializeComponent, so selecting index 0 here
            // shows the first page.
            lbxPages.SelectedIndex = 0;
        }

        private void lbxPages_SelectedIndexChanged(object sender, EventArgs e)
        {
            for (int i = 0; i < panels.Length; i++)
                panels[i].Visible = i == lbxPages.SelectedIndex;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Pages write into the options first, so Save and Apply below see the committed
            // values; the button's DialogResult then closes the form.
            foreach (OptionsPanel panel in panels)
                panel.CommitChanges();
            Global.Options.Save();
            Global.Options.Apply();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            foreach (OptionsPanel panel in panels)
                panel.CancelChanges();
        }

        private void InitializeComponent()
        {
            this.lbxPages = new ListBox { Name = "lbxPages", Location = new Point(12, 12), Size = new Size(150, 300) };
            this.pnlPage = new Panel { Name = "pnlPage", Location = new Point(172, 12), Size = new Size(400, 300) };
            this.btnOK = new Button { Name = "btnOK", Text = "OK", DialogResult = DialogResult.OK, Location = new Point(416, 324), Size = new Size(75, 25) };
            this.btnCancel = new Button { Name = "btnCancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(497, 324), Size = new Size(75, 25) };
            this.SuspendLayout();
            this.lbxPages.SelectedIndexChanged += new EventHandler(this.lbxPages_SelectedIndexChanged);
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            this.Controls.Add(this.lbxPages);
            this.Controls.Add(this.pnlPage);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(584, 361);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OptionsForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Options";
            this.ResumeLayout(false);
        }
    }
}
