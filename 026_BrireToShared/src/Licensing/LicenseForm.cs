/*
 * Shows the framework licence in a small dialog. On load it asks the licence manager for the
 * licence and displays the text GetStatusText makes from it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace BrireTo.Shared.Licensing
{
    /// <summary>
    /// Shows the framework's licence: licensed or not, the evaluation days left, the expiry date.
    /// </summary>
    public class LicenseForm : XtraForm
    {
        private LabelControl lblStatus;
        private SimpleButton btnOK;

        public LicenseForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The text the form shows for a licence.
        /// </summary>
        public static string GetStatusText(ILicenseInfo license)
        {
            if (!license.Licensed)
            {
                // The +1 counts the current day: with EvaluationTime 30 and EvaluationTimeCurrent
                // 30, the text says 1 day remains.
                int daysRemaining = license.EvaluationTime - license.EvaluationTimeCurrent + 1;
                return string.Format("Unlicensed copy of {0}.{1}Demo will expire in {2} day(s).", Application.ProductName, Environment.NewLine, daysRemaining);
            }
            // The expiry date is shown only when the lock is on, formatted as the current
            // culture's short date.
            if (license.ExpirationDateLockEnabled)
                return string.Format("Licensed. The license expires on {0:d}.", license.ExpirationDate);
            return "Licensed.";
        }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                lblStatus.Text = GetStatusText(Global.Framework.LicenseManager.GetLicense());
            }
            catch (Exception ex)
            {
                // A failure to read the licence still lets the form open, showing the exception
                // message instead.
                lblStatus.Text = ex.Message;
            }
            base.OnLoad(e);
        }

        private void InitializeComponent()
        {
            this.lblStatus = new LabelControl();
            this.btnOK = new SimpleButton();
            this.SuspendLayout();
            this.lblStatus.AutoSizeMode = LabelAutoSizeMode.Vertical;
            this.lblStatus.Location = new Point(12, 12);
            this.lblStatus.Size = new Size(360, 60);
            this.lblStatus.Name = "lblStatus";
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(297, 80);
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.Name = "btnOK";
            this.btnOK.Text = "OK";
            this.AcceptButton = this.btnOK;
            this.ClientSize = new Size(384, 115);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LicenseForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "License Information";
            this.ResumeLayout(false);
        }
    }
}
