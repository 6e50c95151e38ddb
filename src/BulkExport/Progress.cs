/*
 * Shows and drives the progress page of a bulk export inside a wizard. StartProgress resets the
 * exporter, subscribes DownloadCountChanged to its count event and starts the chosen export. Each
 * event is passed through Invoke to UpdateUI, which refreshes the bar and counters and, at 100%,
 * switches the wizard buttons to Back and Finish and marks the last page. After each update, a
 * finished to-disk state or any recorded error leads to StopProgress, which reports failures,
 * stops the exporter and removes the subscription. Pause and Resume forward to the exporter and
 * set the status text, and the View button opens the output folder.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using LANDETRO.Common.Win.Localization;
using System.IO;
using MessageBox = LANDETRO.Common.Win.Localization.MessageBox;

namespace MArcImportExport.BulkExport
{
    public class Progress : UserControl
    {
        /// <summary>
        /// Category passed to every Trace.WriteLine here except the "Unsubscribing" lines, so this
        /// control's trace output can be filtered.
        /// </summary>
        private const string CATEGORY = "BET_Progress";
        private System.Windows.Forms.Label lblProgress;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Exporter whose events and state drive this page; PauseProgress, ResumeProgress and
        /// StopProgress replace it with their argument before using it.
        /// </summary>
        private BulkExport bulkExport;
        /// <summary>
        /// Set only in StartProgress. Until then it holds the enum's default value, which UpdateUI
        /// and btnView_Click branch on.
        /// </summary>
        private ExportOptions.SelectedOption currentOption;

        private UCMasterWizardPage parentWizard;
        private Label lblTotal;
        private Label lblDownloaded;
        private Label label3;
        private Label label2;
        private GroupBox groupBox1;
        private Label lblFailed;
        private Label lblExported;
        private Label label5;
        private Label label4;
        private Label label1;
        private ProgressBar progressBar1;
        private Button btnView;
        private Label label6;
        private Label lblStatus;

        /// <summary>
        /// Delegate created once in the constructor and handed to Invoke, so UpdateUI runs on the
        /// control's thread.
        /// </summary>
        private DownloadCountChangedEventHandler updateHandler;

        /// <summary>
        /// Sets neutral display values and builds the delegate only. Nothing subscribes to the
        /// exporter until StartProgress is called.
        /// </summary>
        public Progress(UCMasterWizardPage parent, BulkExport exporter)
        {
            Trace.WriteLine("Progress ctor - Start", CATEGORY);
            InitializeComponent();
            bulkExport = exporter;

            // Hidden until UpdateUI sees completion for a to-disk or PST export, so the user
            // cannot open a folder that is not yet written.
            btnView.Visible = false;

            // UpdateUI writes PercentageComplete straight into Value, so this range must stay 0 to
            // 100 to match its guard.
            progressBar1.Minimum = 0;
            progressBar1.Maximum = 100;
            parentWizard = parent;

            // Initial progress values
            lblDownloaded.Text = "-";
            lblExported.Text = "-";
            lblFailed.Text = "-";
            lblProgress.Text = "-";
            lblTotal.Text = "-";
            lblStatus.Text = string.Empty;

            // Built here rather than per event so every DownloadCountChanged call reuses the same
            // delegate.
            updateHandler = new DownloadCountChangedEventHandler(UpdateUI);

            Trace.WriteLine("Progress ctor - End", CATEGORY);
        }

        /// <summary>
        /// Runs on the UI thread through Invoke. It refreshes the bar and counters, then checks for
        /// completion. To-disk exports also need the exporter's state to be Complete, while
        /// RestoreToEmail and PST finish on 100% alone.
        /// </summary>
        private void UpdateUI(object o, DownloadCountChangedEventArgs downloadCountEventArgs)
        {
            Trace.WriteLine("UpdateUI()", CATEGORY);

            int progressValue = downloadCountEventArgs.PercentageComplete;

            // ProgressBar.Value throws when set above Maximum (100), so a larger percentage leaves
            // the bar where it was while the counters below still update.
            if (progressValue <= 100)
            {
                progressBar1.Value = progressValue;
                lblProgress.Text = string.Format("{0}%", downloadCountEventArgs.PercentageComplete.ToString());
            }
            // Update progress values
            lblDownloaded.Text = downloadCountEventArgs.Downloaded.ToString();
            lblTotal.Text = downloadCountEventArgs.Total.ToString();
            lblExported.Text = downloadCountEventArgs.Downloaded.ToString();
            lblFailed.Text = downloadCountEventArgs.Failed.ToString();
            lblProgress.Text = string.Format("{0}%", downloadCountEventArgs.PercentageComplete.ToString());


            // A null message keeps the previous status text, so a status stays visible across
            // updates that carry none.
            if (downloadCountEventArgs.Message != null)
            {
                lblStatus.Text = downloadCountEventArgs.Message;
            }

            //trap for 100% completion
            if (currentOption == ExportOptions.SelectedOption.DownloadToPath)
            {
                // Example: an event at 100% while DownloadState is not yet Complete leaves the
                // buttons unchanged. A later event that sees Complete enables Finish and shows
                // View.
                if (downloadCountEventArgs.PercentageComplete == 100 && bulkExport.DownloadState == BulkExport.DownloadToDiskState.Complete)
                {
                    Trace.WriteLine("UpdateUI() - Reached 100% progress for download to disk", CATEGORY);
                    // Enables Back and Finish and disables Pause, so the user cannot pause a
                    // finished export.
                    parentWizard.OnWizardButtonChangeEvent(this, new WizardButtonChangeEventArgs(new WizardButtons(WizardButton.BackEnabled, WizardButton.PauseDisabled, WizardButton.FinishEnabled)));
                    parentWizard.WizardState = State.LastPage;

                    //enabled view button
                    btnView.Visible = true;
                }
            }
            else
            {
                if (downloadCountEventArgs.PercentageComplete == 100)
                {
                    Trace.WriteLine("UpdateUI() - Reached 100% progress for download to PST / Restore to email", CATEGORY);
                    parentWizard.OnWizardButtonChangeEvent(this, new WizardButtonChangeEventArgs(new WizardButtons(WizardButton.BackEnabled, WizardButton.PauseDisabled, WizardButton.FinishEnabled)));
                    // Clears any pause or progress message once the email or PST export reaches
                    // 100%.
                    lblStatus.Text = string.Empty;

                    // View is offered only for PST here, since RestoreToEmail produces no local
                    // folder for btnView_Click to open.
                    if (currentOption == ExportOptions.SelectedOption.DownloadToPST)
                    {
                        //enabled view button
                        btnView.Visible = true;
                    }

                    parentWizard.WizardState = State.LastPage;
                }
            }
        }

        /// <summary>
        /// Starts the exporting process from the exporter
        /// </summary>
        /// <param name="exporter">The instance of BulkExport</param>
        /// <param name="option">Export Option</param>
        public void StartProgress(BulkExport exporter, ExportOptions.SelectedOption option)
        {
            Trace.WriteLine(string.Format("StartProgress() - Start - Selected option: {0}", option), CATEGORY);

            //reset before starting
            bulkExport.Reset();              
            btnView.Visible = false;

            //listen to downloadcountchanged event
            bulkExport.DownloadCountChanged += new DownloadCountChangedEventHandler(DownloadCountChanged);

            // Export Options
            switch (option)
            {
                case ExportOptions.SelectedOption.DownloadToPath:

                    //export the mail to the path
                    exporter.StartDownloadToDisk(bulkExport.TypeOfEmail);
                    currentOption = ExportOptions.SelectedOption.DownloadToPath;
                    break;

                // Passes the stored address and the original-sender flag from bulkExport to the
                // restore.
                case ExportOptions.SelectedOption.RestoreToEmail:

                    //start exporting to email
                    exporter.StartRestoreToEmail(bulkExport.EmailAddress, bulkExport.SendAsOriginalEmail);
                    currentOption = ExportOptions.SelectedOption.RestoreToEmail;
                    break;

                case ExportOptions.SelectedOption.DownloadToPST:

                    // export to PST
                    exporter.StartDownloadToPST(string.Empty, bulkExport.PSTFolderStructureRetention);
                    currentOption = ExportOptions.SelectedOption.DownloadToPST;
                    break;
            }

            Trace.WriteLine(string.Format("StartProgress() - Stop - Selected option: {0}", option), CATEGORY);
        }

        /// <summary>
        /// Resumes the progress from the exporter
        /// </summary>
        /// <param name="exporter">The instance of BulkExport</param>
        public void ResumeProgress(BulkExport exporter)
        {
            Trace.WriteLine("ResumeProgress() - Start", CATEGORY);

            bulkExport = exporter;

            // Invoke marshals to the control's thread and blocks until done, so this method can be
            // called from any thread.
            this.Invoke(((MethodInvoker)(() =>
            {
                lblStatus.Text = string.Empty;
            })));

            // Clears the status first, then resumes, so the pause message is gone before new
            // progress arrives.
            bulkExport.Resume();

            Trace.WriteLine("ResumeProgress() - End", CATEGORY);
        }

        /// <summary>
        /// Pauses the progress from the exporter
        /// </summary>
        /// <param name="exporter">The instance of BulkExport</param>
        public void PauseProgress(BulkExport exporter)
        {
            Trace.WriteLine("PauseProgress() - Start", CATEGORY);

            bulkExport = exporter;
            // Pauses before setting the status, so the pause message appears only once Pause has
            // returned.
            bulkExport.Pause();

            this.Invoke(((MethodInvoker)(() =>
            {
                lblStatus.Text = Properties.Resources.Download_Status_Pause;
            })));

            Trace.WriteLine("PauseProgress() - End", CATEGORY);
        }

        /// <summary>
        /// Stops the progress from the exporter
        /// </summary>
        /// <param name="exporter">The instance of BulkExport</param>
        public void StopProgress(BulkExport exporter)
        {
            Trace.WriteLine("StopProgress() - Start", CATEGORY);

            bulkExport = exporter;

            // Runs entirely on the UI thread, because it shows message boxes and changes labels
            // and wizard buttons.
            this.Invoke(((MethodInvoker)(() =>
            {
                // Every failure type shows its message, sets the stop status, stops the exporter,
                // disables Back and Pause while enabling Finish, and unsubscribes. None (success)
                // only clears the status and unsubscribes, without calling Stop.
                switch (bulkExport.DownloadErrorType)
                {
                    case BulkExport.ErrorType.DownloadEmailFail:
                        // The message box is modal, so Stop and the button change happen only
                        // after the user closes it.
                        MessageBox.Show(this, Properties.Resources.Error_MaxFailedEmails, Properties.Resources.Caption_ExportProgress, MessageBoxButtons.OK, MessageBoxIcon.Error);

                        Trace.WriteLine("Error message shown DownloadEmailFail. Stopping...", CATEGORY);
                        lblStatus.Text = Properties.Resources.Download_Status_Stop;
                        bulkExport.Stop();
                        parentWizard.OnWizardButtonChangeEvent(this, new WizardButtonChangeEventArgs(new WizardButtons(WizardButton.BackDisabled, WizardButton.PauseDisabled, WizardButton.FinishEnabled)));
                        // unsubscribe   
                        Trace.WriteLine("Unsubscribing to event..");
                        bulkExport.DownloadCountChanged -= DownloadCountChanged;
                        break;
                    case BulkExport.ErrorType.ConvertEMLtoMSGFail:
                        MessageBox.Show(this, Properties.Resources.Error_ConvertMSGtoEML, Properties.Resources.Caption_ExportProgress, MessageBoxButtons.OK, MessageBoxIcon.Error);

                        Trace.WriteLine("Error message shown ConvertEMLtoMSGFail. Stopping...", CATEGORY);
                        lblStatus.Text = Properties.Resources.Download_Status_Stop;
                        bulkExport.Stop();
                        parentWizard.OnWizardButtonChangeEvent(this, new WizardButtonChangeEventArgs(new WizardButtons(WizardButton.BackDisabled, WizardButton.PauseDisabled, WizardButton.FinishEnabled)));
                        // unsubscribe   
                        Trace.WriteLine("Unsubscribing to event..");
                        bulkExport.DownloadCountChanged -= DownloadCountChanged;
                        break;
                    case BulkExport.ErrorType.RestoreEmailFail:
                        MessageBox.Show(this, Properties.Resources.Error_MaxFailedEmails, Properties.Resources.Caption_ExportProgress, MessageBoxButtons.OK, MessageBoxIcon.Error);

                        Trace.WriteLine("Error message shown RestoreEmailFail. Stopping...", CATEGORY);
                        lblStatus.Text = Properties.Resources.Download_Status_Stop;
                        bulkExport.Stop();
                        parentWizard.OnWizardButtonChangeEvent(this, new WizardButtonChangeEventArgs(new WizardButtons(WizardButton.BackDisabled, WizardButton.PauseDisabled, WizardButton.FinishEnabled)));
                        // unsubscribe   
                        Trace.WriteLine("Unsubscribing to event..");
                        bulkExport.DownloadCountChanged -= DownloadCountChanged;
                        break;
                    case BulkExport.ErrorType.DownloadToPSTOutlookFail:
                        MessageBox.Show(this, Properties.Resources.Error_DownloadToPSTOutlookFail, Properties.Resources.Caption_ExportProgress, MessageBoxButtons.OK, MessageBoxIcon.Error);

                        Trace.WriteLine("Error message shown RestoreEmailFail. Stopping...", CATEGORY);
                        lblStatus.Text = Properties.Resources.Download_Status_Stop;
                        bulkExport.Stop();
                        parentWizard.OnWizardButtonChangeEvent(this, new WizardButtonChangeEventArgs(new WizardButtons(WizardButton.BackDisabled, WizardButton.PauseDisabled, WizardButton.FinishEnabled)));
                        // unsubscribe   
                        Trace.WriteLine("Unsubscribing to event..");
                        bulkExport.DownloadCountChanged -= DownloadCountChanged;
                        break;
                    // Reached on a normal finish through DownloadCountChanged. The exporter is not
                    // stopped, and only the subscription and the status text are cleared.
                    case BulkExport.ErrorType.None: //success
                        Trace.WriteLine("Unsubscribing to event..");
                        lblStatus.Text = string.Empty;
                        bulkExport.DownloadCountChanged -= DownloadCountChanged;
                        break;
                }
            })));

            Trace.WriteLine("StopProgress() - End", CATEGORY);
        }

        /// <summary>
        /// Changes in the no of downloaded emails are updated to this event.
        /// </summary>
        /// <param name="sender">Object which triggered the event</param>
        /// <param name="downloadCountEventArgs">Download count event args</param>
        public void DownloadCountChanged(object sender, DownloadCountChangedEventArgs downloadCountEventArgs)
        {
            Trace.WriteLine("DownloadCountChanged() - Start", CATEGORY);
            // With no parent form, this does no UI update and no stop check, so the subscription
            // stays in place.
            if (ParentForm != null)
            {
                try
                {
                    // Any exception from the invoke or from UpdateUI is traced and swallowed, so
                    // the stop check below still runs.
                    Invoke(updateHandler, new object[] { sender, downloadCountEventArgs });
                }
                catch (Exception e)
                {
                    Trace.WriteLine(e.ToString(), CATEGORY);
                }

                // Example: a to-disk run whose state becomes Complete, or any run that records an
                // error type, triggers StopProgress. StopProgress unsubscribes, so this branch
                // runs once per run.
                if (bulkExport.DownloadState == BulkExport.DownloadToDiskState.Complete || bulkExport.DownloadErrorType != BulkExport.ErrorType.None)
                {
                    Trace.WriteLine("Accessing Stop Progress", CATEGORY);
                    StopProgress(bulkExport);
                }
            }

            Trace.WriteLine("DownloadCountChanged() - End", CATEGORY);
        }
        /// <summary>
        /// Opens the output folder in the shell. The button is shown only after a to-disk or PST
        /// export completes.
        /// </summary>
        private void btnView_Click(object sender, EventArgs e)
        {
            Trace.WriteLine("btnView_Click() - Start", CATEGORY);

            if (currentOption == ExportOptions.SelectedOption.DownloadToPath)
            {
                // Process.Start on a directory path opens it in the file browser.
                System.Diagnostics.Process.Start(bulkExport.DownloadPath);
            }
            else
            {
                // The PST file itself is not opened; only the folder that contains it is.
                System.Diagnostics.Process.Start(Path.GetDirectoryName(bulkExport.PSTFullPath));
            }

            Trace.WriteLine("btnView_Click() - End", CATEGORY);
        }

        #region ... Code generated by Wizard ...

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container only when called from Dispose(true), not
            // during finalization.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Progress));
            this.lblProgress = new System.Windows.Forms.Label();
            this.lblTotal = new System.Windows.Forms.Label();
            this.lblDownloaded = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lblFailed = new System.Windows.Forms.Label();
            this.lblExported = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.btnView = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.lblStatus = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblProgress
            // 
            resources.ApplyResources(this.lblProgress, "lblProgress");
            this.lblProgress.BackColor = System.Drawing.Color.Transparent;
            this.lblProgress.Name = "lblProgress";
            // 
            // lblTotal
            // 
            resources.ApplyResources(this.lblTotal, "lblTotal");
            this.lblTotal.Name = "lblTotal";
            // 
            // lblDownloaded
            // 
            resources.ApplyResources(this.lblDownloaded, "lblDownloaded");
            this.lblDownloaded.Name = "lblDownloaded";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.lblFailed);
            this.groupBox1.Controls.Add(this.lblExported);
            this.groupBox1.Controls.Add(this.lblTotal);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.lblDownloaded);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // lblFailed
            // 
            resources.ApplyResources(this.lblFailed, "lblFailed");
            this.lblFailed.Name = "lblFailed";
            // 
            // lblExported
            // 
            resources.ApplyResources(this.lblExported, "lblExported");
            this.lblExported.Name = "lblExported";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // progressBar1
            // 
            resources.ApplyResources(this.progressBar1, "progressBar1");
            this.progressBar1.Name = "progressBar1";
            // 
            // btnView
            // 
            resources.ApplyResources(this.btnView, "btnView");
            this.btnView.Name = "btnView";
            this.btnView.UseVisualStyleBackColor = true;
            this.btnView.Click += new System.EventHandler(this.btnView_Click);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // lblStatus
            // 
            resources.ApplyResources(this.lblStatus, "lblStatus");
            this.lblStatus.Name = "lblStatus";
            // 
            // Progress
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.btnView);
            this.Controls.Add(this.lblProgress);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.progressBar1);
            this.Name = "Progress";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #endregion
    }
}
