/*
 * An About box laid out in code. The constructor builds the controls, then fills in the title and
 * labels from Global.Setup.Product. The single OK button closes it through DialogResult, and both
 * Enter and Escape trigger it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace TorleTor
{
    /// <summary>
    /// Help > About: the product's name, version, platform and copyright.
    /// </summary>
    class AboutDialog : XtraForm
    {
        private Label lblProduct;
        private Label lblCopyright;
        private Button btnOK;

        public AboutDialog()
        {
            // Must run first, because the labels set below are null until InitializeComponent
            // creates them.
            InitializeComponent();
            var product = Global.Setup.Product;
            this.Text = "About " + product.Name;
            lblProduct.Text = $"{product.Name} {product.Version} {product.Platform}";
            lblCopyright.Text = $"{product.Copyright}{Environment.NewLine}{product.Company}";
        }

        private void InitializeComponent()
        {
            this.lblProduct = new Label { Name = "lblProduct", Location = new Point(12, 16), Size = new Size(360, 24), Font = new Font(SystemFonts.DefaultFont.FontFamily, 11F, FontStyle.Bold) };
            this.lblCopyright = new Label { Name = "lblCopyright", Location = new Point(12, 48), Size = new Size(360, 40) };
            this.btnOK = new Button { Name = "btnOK", Text = "OK", DialogResult = DialogResult.OK, Location = new Point(297, 96), Size = new Size(75, 25) };
            this.SuspendLayout();
            this.Controls.Add(this.lblProduct);
            this.Controls.Add(this.lblCopyright);
            this.Controls.Add(this.btnOK);
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnOK;
            this.ClientSize = new Size(384, 133);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutDialog";
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}
