using System;
using System.Windows.Forms;
using ExchPstExport;
using LANDETRO.Common.Win.Localization;

namespace MArcImportExport.PSTImport
{
    public sealed partial class PSTImportMasterControl : UCMasterWizardPage
    {
        State wizardState;
        int pageNumber;
        string[] titles;
        Control[] userControls;

        PSTSelection pstSelection;
        ImportOptions importOptions;
        Progress progress;

        public WizardButton button1;
        public WizardButton button2;
        public WizardButton button3;

        #region Properties
        public override State WizardState
        {
            get { return wizardState; }
            set { wizardState = value; }
        }
        #endregion

        /// <summary>
        /// Constructor for the PSTImportMasterControl.
        /// </summary>
        public PSTImportMasterControl()
        {
            InitializeComponent();
            pstSelection = new PSTSelection(this);
            importOptions = new ImportOptions(this);
            // Progress receives the same page instances the user edits, so it reads their current
            // state.
            progress = new Progress(this, pstSelection, importOptions);

            //Adds each usercontrol to the wizard and stacks them on top of one another for faster loading of the next page, 
            //allowing us to only change the visibility of the control instead of removing/adding them from the controls
            userControls = new Control[] { pstSelection, importOptions, progress };

            this.Controls.AddRange(userControls);
            titles = new string[] { Properties.Resources.Caption_PSTFileSelection, Properties.Resources.Caption_ExchangeImportOptions, Properties.Resources.Caption_ImportProgress};

            for (int i = 0; i < userControls.Length; i++)
            {
                // All pages share one location and stay in Controls. Switching pages only changes
                // visibility.
                userControls[i].Location = new System.Drawing.Point(20, 50);
            }

            // The buttons returned by Start are not used here.
            Start();
        }

        /// <summary>
        /// Starts at the first page, needed in the start method to change the buttons available to the user.
        /// </summary>
        public override WizardButtons Start()
        {
            ExportDebugOut.Debug("Start...");
            wizardState = State.StartPage;
            SetPage(0);

            this.button1 = WizardButton.BackDisabled;
            this.button2 = WizardButton.NextDisabled;
            this.button3 = WizardButton.CancelEnabled;

            return new WizardButtons(button1, button2, button3);
        }

        /// <summary>
        /// Shows the requested page, starts the export when the progress page is reached and sets the page title.
        /// </summary>
        /// <param name="pageNumber"></param>
        private void SetPage(int pageNumber)
        {
            ExportDebugOut.Debug("SetPage..." + pageNumber);

            for (int i = 0; i < userControls.Length; i++)
            {
                userControls[i].Visible = false;
            }
            // The start check below reads the field, not the parameter. NextPage sets the field to
            // 2 before calling, so moving from options to progress starts the export.
            userControls[pageNumber].Visible = true;

            //if its the last page start the progress and begin the export.
            if (this.pageNumber == 2)
                progress.StartProgress();
            lblTitle.Text = titles[pageNumber];
        }
        #region Wizard Controls
        public override void Cancel()
        {
            ExportDebugOut.Debug("Cancel...");
            // Close runs first so a running export is told to stop and the DALs are released
            // before the base cancel.
            Close();
            base.Cancel();
        }

        /// <summary>
        /// Stops a running export, releases the DAL objects and removes the pages.
        /// </summary>
        private void Close()
        {
            ExportDebugOut.Debug("Close...");
            if (progress != null)
            {
                // The stop flag is set before the DALs are uninitialised, so the worker can notice
                // it between items.
                if (progress.processEmails != null)
                    progress.processEmails.wps.Stop = true;

                try
                {
                    if (pstSelection.dals != null)
                    {
                        foreach (EEWizDAL dal in pstSelection.dals.Values)
                        {
                            dal.StopProcessing();
                            dal.UnInit();
                        }
                    }
                    pstSelection.dals.Clear();
                }
                catch
                { }
            }

            // After this the pages are gone and disposed, so the wizard cannot be navigated again.
            this.Controls.Clear();
            foreach (Control page in userControls)
                page.Dispose();
            GC.Collect();
            ExportDebugOut.Debug("Close...OK");
        }

        /// <summary>
        /// Gets the next page, changes the buttons depending on which page the wizard is set to
        /// </summary>
        /// <returns></returns>
        public override WizardButtons NextPage()
        {
            ExportDebugOut.Debug("NextPage...");
            // Next on the last page closes the wizard instead of advancing.
            if (pageNumber < userControls.Length - 1)
            {
                switch (pageNumber)
                {
                    case 0: // FileSelection-->Options
                        this.wizardState = State.MidPage;
                        pageNumber = 1;
                        button1 = WizardButton.BackEnabled;
                        // Next is enabled only when the options already validate.
                        if (importOptions.ValidateControl())
                        {
                            button2 = WizardButton.NextEnabled;
                        }
                        else
                        {
                            button2 = WizardButton.NextDisabled;
                        }
                        break;
                    case 1: // Options-->Progress
                        // Buttons are left unchanged here because StartProgress sends its own
                        // Back/Next disabled, Cancel enabled state.
                        this.wizardState = State.LastPage;
                        pageNumber = 2;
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
            return new WizardButtons(this.button1, this.button2, this.button3);
        }

        /// <summary>
        /// Gets the previous page, changes the buttons depending on the page that the user has switched back to.
        /// </summary>
        /// <returns></returns>
        public override WizardButtons PreviousPage()
        {
            ExportDebugOut.Debug("PreviousPage...");
            if (pageNumber > 0)
            {
                pageNumber--;
                SetPage(pageNumber);
            }

            ExportDebugOut.Debug("PreviousPage..." + pageNumber);
            if (pageNumber == 0)
            {
                button1 = WizardButton.BackDisabled;
                // Next is offered again only when at least one file remains loaded.
                if (pstSelection.NodesAvailable())
                {
                    button2 = WizardButton.NextEnabled;
                }
                else
                {
                    button2 = WizardButton.NextDisabled;
                }
                return new WizardButtons(button1, button2, button3);
            }
            return new WizardButtons(button1, button2, button3);
        }

        /// <summary>
        /// Allows the user to pause the Export Process by setting the Wizard Pause Flag Variable, the program will show paused when the pause flag is checked every item.
        /// </summary>
        /// <returns>Returns the current buttons that are to be set on the UI.</returns>
        public override WizardButtons Pause()
        {
            ExportDebugOut.Debug("Pause...");
            if (progress.processEmails != null)
                progress.processEmails.wps.Pause = true;
            return new WizardButtons(button1, button2, button3);
        }

        /// <summary>
        /// Allows the user to resume the Export Process by setting the Wizard Pause Flag Variable, the program will resume when it reaches an item.
        /// </summary>
        /// <returns>Returns the Buttons </returns>
        public override WizardButtons Resume()
        {
            ExportDebugOut.Debug("Resume...");
            if (progress.processEmails != null)
                progress.processEmails.wps.Pause = false;
            return new WizardButtons(button1, button2, button3);
        }
        #endregion
    }
}
