/*
 * A borderless startup form that runs a queue of tasks on a background worker while showing
 * product text and a progress bar. Subclasses queue work with AddTask. When the form is shown, the
 * worker runs the tasks in order, reporting progress before and after each one. When the worker
 * finishes, any exception is kept in Error and the form closes itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using BrireTo.Shared.Properties;

namespace BrireTo.Shared.Startup
{
    public class SplashScreen : DevExpress.XtraEditors.XtraForm
    {
        private List<Task> tasks;

        #region Constructors

        public SplashScreen()
        {
            InitializeComponent();

            // Initialize
            Error = null;
            this.tasks = new List<Task>();


            // Failures while reading product details or the icon are ignored, and the designer
            // defaults such as "Loading..." stay in place.
            try
            {
                // Set default title and icon
                this.Text = Application.ProductName;
                Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);

                // Set copyright text
                this.labelCopyright.Text = Global.Setup.Product.Copyright;

                // Set product name and version
                this.lblText.Text = $"{Global.Setup.Product.Name} {Global.Setup.Product.Version.ToString()} {Global.Setup.Product.Platform}";
            }
            catch
            {
            }
        }

        #endregion

        #region Properties

        public Exception Error { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Tasks must be queued before the form is shown, because the worker walks this list on its
        /// own thread once started.
        /// </summary>
        protected void AddTask(string text, Action action)
        {
            this.tasks.Add(new Task(text, action));
        }

        protected void InstallFiles(DirectoryInfo srcDirectory, DirectoryInfo dstDirectory)
        {
            DataInstaller dataInstaller = new DataInstaller();
            dataInstaller.Install(srcDirectory, dstDirectory);
        }

        protected void InstallFiles(FileInfo[] srcFiles, DirectoryInfo dstDirectory, bool overwrite)
        {
            new DataInstaller().Install(srcFiles, dstDirectory, overwrite);
        }

        /// <summary>
        /// Task actions run on the worker thread. Any change to controls has to go through here so
        /// it runs on the thread that owns the form.
        /// </summary>
        protected void InvokeUIAction(Action action)
        {
            if (InvokeRequired)
                Invoke((Delegate)action);
            else
                action();
        }

        /// <summary>
        /// Starting the worker here, rather than in the constructor, lets subclass constructors
        /// queue their tasks first.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            this.worker.RunWorkerAsync();

            base.OnShown(e);
        }

        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Progress moves halfway into a task's slot before it runs and to the end of the slot
            // after it. With 4 tasks: 0+12, 25, 25+12, 50, and so on up to 100, using integer
            // division. With no tasks the loop never runs. An exception from a task ends the loop
            // and reaches RunWorkerCompleted as e.Error.
            for (int i = 0; i < this.tasks.Count; i++)
            {
                // Get task
                Task task = this.tasks[i];

                // Advance progress
                this.worker.ReportProgress(i * 100 / this.tasks.Count + 50 / this.tasks.Count, task.Text);

                // Do Task
                task.Action();

                // Sleep 1/5 seconds
                Thread.Sleep(200);

                // Advance progress
                this.worker.ReportProgress((i + 1) * 100 / this.tasks.Count, String.Empty);
            }
        }

        private void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            this.progress.Position = e.ProgressPercentage;
        }

        /// <summary>
        /// Error stays null when every task succeeded. Callers read it after the form has closed.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.Error = e.Error;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region InitializeComponent

        private System.ComponentModel.IContainer components;
        private BackgroundWorker worker;
        private LabelControl labelCopyright;
        private LabelControl lblText;
        private ProgressBarControl progress;
        protected PictureEdit picture;

        /// <summary>
        /// Designer layout. WorkerReportsProgress must stay true, or ReportProgress in
        /// worker_DoWork throws. The three worker events connect the task loop, the progress bar
        /// and the final close.
        /// </summary>
        private void InitializeComponent()
        {
            this.worker = new System.ComponentModel.BackgroundWorker();
            this.labelCopyright = new DevExpress.XtraEditors.LabelControl();
            this.lblText = new DevExpress.XtraEditors.LabelControl();
            this.progress = new DevExpress.XtraEditors.ProgressBarControl();
            this.picture = new DevExpress.XtraEditors.PictureEdit();
            ((System.ComponentModel.ISupportInitialize)(this.progress.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // worker
            // 
            this.worker.WorkerReportsProgress = true;
            this.worker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.worker_DoWork);
            this.worker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.worker_ProgressChanged);
            this.worker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.worker_RunWorkerCompleted);
            // 
            // labelCopyright
            // 
            this.labelCopyright.Appearance.Options.UseTextOptions = true;
            this.labelCopyright.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelCopyright.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelCopyright.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.labelCopyright.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelCopyright.Location = new System.Drawing.Point(0, 0);
            this.labelCopyright.Name = "labelCopyright";
            this.labelCopyright.Padding = new System.Windows.Forms.Padding(0, 0, 20, 0);
            this.labelCopyright.Size = new System.Drawing.Size(550, 28);
            this.labelCopyright.TabIndex = 4;
            this.labelCopyright.Text = "Copyright text here...";
            // 
            // lblText
            // 
            this.lblText.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.lblText.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblText.Location = new System.Drawing.Point(0, 350);
            this.lblText.Name = "lblText";
            this.lblText.Padding = new System.Windows.Forms.Padding(20, 0, 0, 0);
            this.lblText.Size = new System.Drawing.Size(550, 32);
            this.lblText.TabIndex = 5;
            this.lblText.Text = "Loading...";
            // 
            // progress
            // 
            this.progress.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.progress.Location = new System.Drawing.Point(0, 382);
            this.progress.Name = "progress";
            this.progress.Size = new System.Drawing.Size(550, 18);
            this.progress.TabIndex = 6;
            // 
            // picture
            // 
            this.picture.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picture.EditValue = global::BrireTo.Shared.Properties.Resources.Brireto_Splash3;
            this.picture.Location = new System.Drawing.Point(0, 28);
            this.picture.Name = "picture";
            this.picture.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.picture.Properties.Appearance.Options.UseBackColor = true;
            this.picture.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.picture.Properties.ShowCameraMenuItem = DevExpress.XtraEditors.Controls.CameraMenuItemVisibility.Auto;
            this.picture.Properties.ShowMenu = false;
            this.picture.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Zoom;
            this.picture.Properties.ZoomPercent = 60D;
            this.picture.Size = new System.Drawing.Size(550, 322);
            this.picture.TabIndex = 7;
            // 
            // SplashScreen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(550, 400);
            this.Controls.Add(this.picture);
            this.Controls.Add(this.lblText);
            this.Controls.Add(this.labelCopyright);
            this.Controls.Add(this.progress);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.IconOptions.SvgImage = global::BrireTo.Shared.Properties.Resources.brireto;
            this.Name = "SplashScreen";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SplashScreen";
            ((System.ComponentModel.ISupportInitialize)(this.progress.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picture.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
