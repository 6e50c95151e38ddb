/*
 * Drives a four-page import wizard: connection details, mailbox selection, import options and
 * progress. The four page controls are created once and stacked at the same spot. SetPage runs the
 * current page's setup and then shows only that page. NextPage and PreviousPage move the page
 * index and update three shared button fields, which each call returns to the host as a
 * WizardButtons value. Close runs from Cancel, or from Next on the last page; it tells a running
 * import to stop and releases the connections the mailbox page holds.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;
using ExchPstExport;
using LANDETRO.Common.Win.Localization;
using MArcImportExport.PSTImport;
using MArcImportExport.Properties;
using MessageBox = LANDETRO.Common.Win.Localization.MessageBox;

namespace MArcImportExport.ExchangeImport
{
    public sealed partial class ExchangeImportMasterControl : UCMasterWizardPage
    {
        /// <summary>
        /// Index of the visible page, 0 to 3, which also indexes userControls and titles. SetPage
        /// reads this field rather than its parameter for the per-page setup, so NextPage and
        /// PreviousPage assign it before calling.
        /// </summary>
        private int pageNumber;
        private string[] titles;
        private Control[] userControls;
        private ConnectForm connectForm;
        private ImportOptions importOptions;
        private MailboxSelection mailboxSelection;
        private Progress progress;
        private State wizardState;
        /// <summary>
        /// Back, Next and Cancel states, in the order Start sets them. They persist between calls
        /// and are sent to the host after every navigation call.
        /// </summary>
        public WizardButton button1;
        public WizardButton button2;
        public WizardButton button3;
        
        #region Constructors
        public ExchangeImportMasterControl()
        {
            InitializeComponent();

            // Pages are built in dependency order: the mailbox page takes the connect form, and
            // the progress page takes the mailbox and options pages.
            connectForm = new ConnectForm(this);
            mailboxSelection = new MailboxSelection(this, connectForm);
            importOptions = new ImportOptions(this);
            if (!Program.ShowOwner)
            {
                importOptions.SkipOwner = true;
            }
            progress = new Progress(this, mailboxSelection, importOptions);
            // Each page's position in this array is its page number, and titles below is listed in
            // the same order.
            userControls = new Control[] { connectForm, mailboxSelection, importOptions, progress };

            this.Controls.AddRange(userControls);
            titles = new string[] { Resources.Caption_ExchangeConnection, Resources.Caption_ExchangeMailboxSelection,
                                    Resources.Caption_ExchangeImportOptions, Resources.Caption_ImportProgress };

            // Every page sits at the same point below the title label, so visibility alone decides
            // which page is seen.
            foreach (Control control in userControls)
                control.Location = new Point(10, 50);

            Start();
        }
        #endregion

        #region UCMasterWizardPage Members
        public override WizardButtons Start()
        {
            ExportDebugOut.Debug("Start...");
            this.wizardState = State.StartPage;
            this.button1 = WizardButton.BackDisabled;
            this.button2 = WizardButton.NextEnabled;
            this.button3 = WizardButton.CancelEnabled;
            this.SetPage(0);

            return new WizardButtons(button1, button2, button3);
        }

        public override void Cancel()
        {
            this.Close();
            base.Cancel();
        }

        private void Close()
        {
            ExportDebugOut.Debug("Close...");
            // The stop flag is set only when an import worker exists. Each connection is then
            // stopped and uninitialised in turn. An exception ends that loop silently and Close
            // carries on.
            if (progress != null)
            {
                if (progress.processEmails != null)
                {
                    progress.processEmails.wps.Stop = true;
                }
                try
                {
                    if (mailboxSelection.dals != null)
                    {
                        foreach (EEWizDAL dal in mailboxSelection.dals.Values)
                        {
                            dal.StopProcessing();
                            dal.UnInit();
                        }
                    }
                }
                catch
                {
                }
                mailboxSelection.dals.Clear();
            }
            this.Controls.Clear();
            GC.Collect();
            ExportDebugOut.Debug("Close...OK");
        }
        #endregion

        #region Local Methods
        private void SetPage(int pageNumber)
        {
            ExportDebugOut.Debug("SetPage..." + pageNumber);
            for (int index = 0; index < userControls.Length; index++)
                userControls[index].Visible = false;

            // Page 1 setup. With public folders ticked on the connect page, the all-mailboxes
            // option is switched off and Next disabled. Otherwise all-mailboxes is re-enabled and
            // selected, which also happens on returning to page 1 from page 2.
            if (this.pageNumber == 1)
            {
                if (connectForm.chkPublicFolders.Checked)
                {
                    mailboxSelection.rdbSelected.Checked = true;
                    mailboxSelection.rdbAll.Enabled = false;
                    mailboxSelection.lbAll.Enabled = false;
                    button2 = WizardButton.NextDisabled;
                }
                else
                {
                    button2 = WizardButton.NextEnabled;
                    mailboxSelection.rdbAll.Enabled = true;
                    mailboxSelection.lbAll.Enabled = true;
                    mailboxSelection.rdbAll.Checked = true;
                }
            }
            else if (this.pageNumber == 3)
            {
                // Entering the last page starts the import itself.
                progress.StartProgress();
            }
            else if (this.pageNumber == 0)
            {
                // On page 0, an enabled password box disables Next, overriding whatever state the
                // caller left.
                if (connectForm.txtPassword.Enabled)
                {
                    button2 = WizardButton.NextDisabled;
                }
            }

            userControls[pageNumber].Visible = true;
            this.lblTitle.Text = titles[pageNumber];
        }
        #endregion

        #region UCMasterWizardPage Members
        public override State WizardState
        {
            get { return this.wizardState; }
            set { this.wizardState = value; }
        }

        public override WizardButtons NextPage()
        {
            ExportDebugOut.Debug("NextPage...");
            // Pages 0 to 2 advance; on the last page Next ends the wizard through Close instead.
            if (pageNumber < userControls.Length - 1)
            {
                switch (pageNumber)
                {
                    // If the credentials dialog is cancelled, the page number stays 0 and SetPage
                    // only redisplays the connect page.
                    case 0:
                        // Check if GFIDS is enabled
                        if (connectForm.isOffice365 && mailboxSelection.GFIDSEnabled)
                        {
                            // We need to grab credentials to identify this request
                            using (DSCredentials credentialsDialog = new DSCredentials())
                            {
                                if (credentialsDialog.ShowDialog() == DialogResult.OK)
                                {
                                    mailboxSelection.usernameDS = credentialsDialog.UserName;
                                    mailboxSelection.passwordDS = credentialsDialog.Password;

                                    pageNumber = 1;
                                    button1 = WizardButton.BackEnabled;
                                    wizardState = State.MidPage;
                                }
                            }
                        }
                        else
                        {
                            pageNumber = 1;
                            button1 = WizardButton.BackEnabled;
                            wizardState = State.MidPage;
                        }
                        break;
                    case 1:
                        // Choosing all mailboxes with an empty tree runs the listing dialog first.
                        // If the listing fails, break keeps page 1, and SetPage re-runs its setup,
                        // which selects all-mailboxes again.
                        if (mailboxSelection.rdbAll.Checked && mailboxSelection.TreeViewCount <= 0)
                        {
                            if (GetAllMailboxes.GetDALs(mailboxSelection))
                            {
                                MessageBox.Show(this, Resources.Error_ExchangeMailboxesRetrieved, Resources.Caption_ExchangeMailboxSelection,
                                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                            else
                            {
                                MessageBox.Show(this, Resources.Error_ExchangeMailboxesFailed, Resources.Caption_ExchangeMailboxSelection,
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                break;
                            }
                        }
                        pageNumber = 2;
                        button1 = WizardButton.BackEnabled;
                        // Next on the options page is enabled only when the current options
                        // validate.
                        if (importOptions.ValidateControl())
                        {
                            button2 = WizardButton.NextEnabled;
                        }
                        else
                        {
                            button2 = WizardButton.NextDisabled;
                        }
                        wizardState = State.MidPage;
                        break;
                    case 2:
                        // Moving to the progress page disables both Back and Next, leaving Cancel
                        // as set before.
                        pageNumber = 3;
                        button1 = WizardButton.BackDisabled;
                        button2 = WizardButton.NextDisabled;
                        wizardState = State.LastPage;
                        break;
                    default:
                        pageNumber++;
                        break;
                }

                SetPage(pageNumber);
            }
            else
            {
                this.Close();
            }
            return new WizardButtons(button1, button2, button3);
        }

        public override WizardButtons PreviousPage()
        {
            ExportDebugOut.Debug("PreviousPage...");
            // Back never goes below page 0. Above page 0 the button fields stay as they were,
            // except where SetPage changes Next.
            if (pageNumber > 0)
            {
                pageNumber--;
                SetPage(pageNumber);
            }
            ExportDebugOut.Debug("PreviousPage..." + pageNumber);
            if (pageNumber == 0)
            {
                button1 = WizardButton.BackDisabled;
                // Coming back to page 0, Next is enabled only when the connection details validate.
                if (connectForm.ValidateExchangeDetails())
                {
                    button2 = WizardButton.NextEnabled;
                }
                else
                {
                    button2 = WizardButton.NextDisabled;
                }
                return new WizardButtons(button1, button2, button3);
            }
            else
            {
                return new WizardButtons(button1, button2, button3);
            }
        }

        public override WizardButtons Pause()
        {
            ExportDebugOut.Debug("Pause...");
            // Pause and Resume only flip the worker's pause flag, do nothing before an import has
            // begun, and return the button states unchanged.
            if (progress.processEmails != null)
            {
                progress.processEmails.wps.Pause = true;
            }

            return new WizardButtons(button1, button2, button3);
        }

        public override WizardButtons Resume()
        {
            ExportDebugOut.Debug("Resume...");
            if (progress.processEmails != null)
            {
                progress.processEmails.wps.Pause = false;
            }

            return new WizardButtons(button1, button2, button3);
        }
        #endregion
    }
}
