using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;

using ExchPstExport;
using System.Diagnostics;

namespace MArcImportExport.PSTImport
{
    public partial class Progress : UserControl
    {
        /// <summary>
        /// The options and selection pages are read live while the export starts, so they must
        /// still hold the user's choices when StartProgress runs.
        /// </summary>
        ImportOptions options;
        ExportSelection exportSelection;
        UCMasterWizardPage parentWizard;
        internal ProcessEmails processEmails;
        // The folder the run writes to, and the last error a DAL raised in it.
        string destFolder;
        Exception processError;

        public Progress(UCMasterWizardPage parentWizard, ExportSelection exportSelection, ImportOptions options)
        {
            InitializeComponent();
            this.parentWizard = parentWizard;
            this.options = options;
            this.exportSelection = exportSelection;
            btnViewFiles.Visible = false;

            lbPause.Visible = false;
        }

        /// <summary>
        /// Changes the buttons available to the user and gets the list of emails that will be migrated.
        /// The export process will be started once the emails are obtained.
        /// </summary>
        public void StartProgress()
        {
            ExportDebugOut.Debug("StartProgress...");
            List<Tree> tags = null;
            exportSelection.GetCheckedNodes(out tags);
            progressBar1.Minimum = 0;
            // Each folder start advances this bar by one, and UpdateProgressComplete fills the
            // extra step. For example, 3 checked folders give Maximum 4: three folder starts reach
            // 3, and completion sets 4.
            progressBar1.Maximum = tags.Count + 1;
            ExportDebugOut.Debug("DAL COUNT: " + exportSelection.dals.Count);
            progressBar1.Value = 0;

            //Begin Process and deny all buttons then update the progress accordingly once complete.
            parentWizard.OnWizardButtonChangeEvent(this, new WizardButtonChangeEventArgs(new WizardButtons(WizardButton.BackDisabled, WizardButton.NextDisabled, WizardButton.CancelEnabled)));
            UpdateProcessStopMessage("");
            lbExported.Text = "0";
            lbSkipped.Text = "0";
            lbFailed.Text = "0";
            btnViewFiles.Enabled = false;
            btnViewFiles.Visible = false;

            // StartProcess runs on a worker thread. The continuation is posted to the context
            // captured here, so StartProgress must be called on the UI thread.
            Task.Factory.StartNew(() => StartProcess(tags)).
                ContinueWith(t => UpdateProgressTask(), TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Gets the enabled folder from the tag of each tree item, only the enabled folders will be enumerated for export.
        /// </summary>
        /// <param name="mapiTrees"></param>
        private void StartProcess(List<Tree> mapiTrees)
        {
            ExportDebugOut.Debug("StartProcessing...");
            System.Windows.Forms.Form mainForm = ExchPstExport.Util._getMainForm(this.Parent);

            destFolder = options.txtPath.Text;
            // The archiver option always uses the pickup folder. The path option falls back to it
            // when the path box is empty.
            if (options.rbtnImportArchiver.Checked)
            {
                destFolder = parentWizard.MAISPickupFolder;
            }

            if (String.IsNullOrEmpty(destFolder))
            {
                destFolder = parentWizard.MAISPickupFolder;
            }

            ExportDebugOut.Debug("Destination: " + destFolder);
            // Both range ends are converted to UTC before they are handed to the DAL.
            DateTime fromDate = options.GetDate(true).ToUniversalTime();
            DateTime toDate = options.GetDate(false).ToUniversalTime();
            string owner = options.txtOwner.Text;
            // The organization is carried in the owner box's Tag, not in its text.
            string organization = (string)options.txtOwner.Tag;
            Boolean createFolder = options.cboxFolderStructure.Checked;

            processEmails = new ProcessEmails();
            processEmails.UpdateProcessStartFolder = new ProcessEmails.UpdateProcessStartFolderDelegate(this.UpdateProcessStartFolder);
            processEmails.UpdateProcessStopMessage = new ProcessEmails.UpdateProcessStopMessageDelegate(this.UpdateProcessStopMessage);
            processEmails.UpdateProgressClearFlag = new ProcessEmails.UpdateProgressClearFlagDelegate(this.UpdateProgressClearFlag);
            processEmails.UpdateProgressComplete = new ProcessEmails.UpdateProgressCompleteDelegate(this.UpdateProgressComplete);
            // UpdateProgressEmail is the one callback here that marshals itself to the UI thread
            // with Invoke.
            processEmails.UpdateProgressEmail = new EmailUpdateDelegate(this.UpdateProgressEmail);
            processEmails.EmailFlagIgnore = options.EmailFlagIgnore;
            processEmails.EmailFlagNoMark = options.EmailFlagNoMark;
            // The value passed as skipOwnership is the negation of options.SkipOwner.
            Boolean skipOwnership = !options.SkipOwner;

            // Other ExportSelection types leave ExportCalendarItems at its default.
            if (exportSelection is MArcImportExport.ExchangeImport.MailboxSelection)
            {
                processEmails.ExportCalendarItems = ((MArcImportExport.ExchangeImport.MailboxSelection)exportSelection).ExportCalendarItems;
            }
            else if (exportSelection is PSTSelection)
            {
                processEmails.ExportCalendarItems = ((PSTSelection)exportSelection).chkExportCalItems.Checked;
            }

            // Every DAL gets the same checked tree list. An exception from one DAL is kept for
            // UpdateProgressTask to show, and the remaining DALs still run. The outer catch ends
            // the loop when Close clears the DALs during a run.
            try
            {
                foreach (EEWizDAL dal in exportSelection.dals.Values)
                {
                    try
                    {
                        ExecuteDALFunction.ProcessEmails(mapiTrees, destFolder, fromDate, toDate, owner, skipOwnership, organization,
                            dal, options.ClearEmailFlag, createFolder, mainForm, processEmails);
                    }
                    catch (Exception ex)
                    {
                        processError = ex;
                    }
                }
            }
            catch
            { }
            ExportDebugOut.Debug("StartProcessing...Done");
        }
        #region Delegated methods
        /// <summary>
        /// Changes the UI Progress bar once, the enumeration is completed
        /// </summary>
        private void UpdateProgressTask()
        {
            try
            {
                // This must run before UpdateProgressComplete, which enables Finish only when no
                // DALs remain.
                exportSelection.dals.Clear();
                this.UpdateProgressComplete();
                if (processError != null)
                {
                    LANDETRO.Common.Win.Localization.MessageBox.Show(this, processError.Message, Properties.Resources.Caption_ImportProgress, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch
            {
            }

        }
        private void UpdateProcessStartFolder(Tree folder)
        {
            // ProgressBar throws when Value goes past Maximum. Folder starts across several DALs
            // could otherwise overrun the bar.
            if (progressBar1.Value < progressBar1.Maximum)
                progressBar1.Value++;
            progressBar2.Minimum = 0;
            // The inner bar is rescaled for each folder to that folder's item count.
            progressBar2.Maximum = folder.Count;
            progressBar2.Value = 0;
            lbProcFolder.Text = String.Format(Properties.Resources.ProcessingFolder, folder.Name);
        }

        private void UpdateProcessStopMessage(string msg)
        {
            // Null or empty hides the pause notice. StartProgress passes "" to reset it.
            if (string.IsNullOrEmpty(msg))
            {
                lbPause.Visible = false;
                lbNotice.Text = string.Empty;
            }
            else
            {
                lbPause.Visible = true;
                lbNotice.Text = msg;
            }
        }

        private void UpdateProgressClearFlag()
        {
            lbSubject.Text = Properties.Resources.ClearingEmailFlag;
        }

        /// <summary>
        /// Advances the Progress bar to the end of the export process once all folders and emails have been migrated, allowing the user to finish the wizard.
        /// </summary>
        private void UpdateProgressComplete()
        {
            // processEmails is null when StartProcess failed before creating it.
            if (processEmails != null)
                UpdateStatistics(processEmails.status_counter);
            if (options.rbtnImportPath.Checked)
            {
                btnViewFiles.Enabled = true;
                btnViewFiles.Visible = true;
            }
            // With DALs still present, the wizard buttons are left as they are.
            if (exportSelection.dals.Count == 0)
            {
                progressBar1.Value = progressBar1.Maximum;
                progressBar2.Value = progressBar2.Maximum;
                parentWizard.OnWizardButtonChangeEvent(this, new WizardButtonChangeEventArgs(new WizardButtons(WizardButton.BackDisabled, WizardButton.NextDisabled, WizardButton.FinishEnabled)));
            }
        }
        #region Cross-Thread Updates
        private delegate void UpdateProgressEmailOnUIThreadDelegate(string subject);
        UpdateProgressEmailOnUIThreadDelegate _updateSubject = null;

        /// <summary>
        /// Updates the UI with the latest subject on the email being processed
        /// </summary>
        /// <param name="subject"></param>
        private void UpdateProgressEmail(string subject)
        {
            // The delegate is created once and reused for every message.
            if (_updateSubject == null)
                _updateSubject = new UpdateProgressEmailOnUIThreadDelegate(UpdateProgressEmailOnUIThread);

            // Invoke is synchronous, so the processing thread waits until the labels are updated.
            Invoke(_updateSubject, subject);
        }

        private void UpdateProgressEmailOnUIThread(string subject)
        {
            // An empty subject keeps the previous subject on screen.
            if (subject != null && subject.Length > 0)
            { lbSubject.Text = subject; }
            Status status = processEmails.status_counter;
            // A count above the bar's Maximum is ignored instead of assigned, which would throw.
            if (status.FolderProgress <= progressBar2.Maximum)
                progressBar2.Value = status.FolderProgress;
            UpdateStatistics(status);
        }

        /// <summary>
        /// Updates the Statistics of Skipped and Exported Emails during the export process.
        /// </summary>
        /// <param name="status"></param>
        private void UpdateStatistics(Status status)
        {
            lbExported.Text = status.Processed.ToString();
            lbSkipped.Text = status.Skipped.ToString();
            lbFailed.Text = status.Failed.ToString();
        }

        private void btnViewFiles_Click(object sender, EventArgs e)
        {
            // The button is shown only for the path option; this opens the folder the run wrote
            // to through the shell.
            Process.Start(destFolder);
        }
        #endregion
        #endregion
    }
}
