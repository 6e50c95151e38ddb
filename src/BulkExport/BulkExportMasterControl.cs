/*
 * Runs an eight-page export wizard inside one control. Every page is built once, shares a single
 * BulkExport instance and sits at the same position, and SetPage shows only the page at the
 * current index with its title. NextPage and PreviousPage move that index along a fixed route:
 * connection pages 0 and 1, the search choice at 2, one of three search pages (3 to 5) picked by
 * searchOptions.Choice, export options at 6 and progress at 7. Each returns the Back, Next and
 * Cancel states the host should show. On page 7 the Back slot toggles between Pause and Resume
 * through wizardState, and Cancel stops the exporter.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

namespace MArcImportExport.BulkExport
{
    public sealed partial class BulkExportMasterControl : UCMasterWizardPage
    {
        /// <summary>
        /// Run state reported to the host. Start sets StartPage, entering the progress page sets
        /// Resumed, Pause and Resume swap Paused and Resumed, and Cancel on the progress page sets
        /// None.
        /// </summary>
        State wizardState;
        /// <summary>
        /// Index of the visible page into both userControls and titles, from 0 to 7.
        /// </summary>
        int pageNumber;
        /// <summary>
        /// Captions in the same order as userControls, because SetPage indexes both arrays with one
        /// number; the two arrays must keep the same length and order.
        /// </summary>
        string[] titles;
        /// <summary>
        /// Pages in route order. NextPage and PreviousPage hard-code these positions, so inserting
        /// or reordering a page shifts every case number.
        /// </summary>
        Control[] userControls;

        ConnectRemoteForm connectRemoteForm;
        ConnectForm connectForm;
        SearchOptionsUC searchOptions;
        SimpleSearch simpleSearch;
        MailBox mailboxSearch;
        Advanced advancedSearch;
        ExportOptions exportOptions;
        Progress progress;
        BulkExport exporter;
        /// <summary>
        /// Last chosen button states. They are kept as fields because some branches leave them
        /// untouched and return them as they were, such as Back on page 1 of a local install, or
        /// Pause away from page 7.
        /// </summary>
        WizardButton button1, button2, button3;

        /// <summary>
        /// to store the config value of whether MA is installed locally or remote.
        /// </summary>
        bool isLocalInstallation;

        /// <summary>
        /// To store the current culture name.
        /// </summary>
        string cultureName;

        public override State WizardState
        {
            get { return wizardState; }
            set { wizardState = value; }
        }

        /// <summary>
        /// Is MA installed locally or remote.
        /// </summary>
        public bool IsMARLocal
        {
            get { return isLocalInstallation; }
        }
        public BulkExportMasterControl()
        {
            InitializeComponent();
            cultureName = System.Threading.Thread.CurrentThread.CurrentUICulture.ToString();
            // One exporter is handed to every page that takes it. ConnectForm stores the
            // connection details on it, and the progress page is started with it, so all pages act
            // on the same export.
            exporter = new BulkExport();
            connectRemoteForm = new ConnectRemoteForm(this, exporter);
            connectForm = new ConnectForm(this, exporter);
            searchOptions = new SearchOptionsUC(this);
            simpleSearch = new SimpleSearch(this, exporter);
            mailboxSearch = new MailBox(this, exporter);
            advancedSearch = new Advanced(this, exporter);
            exportOptions = new ExportOptions(this, exporter);
            progress = new Progress(this, exporter);
            // This order fixes the page indices: 0 remote connection, 1 connection, 2 search
            // options, 3 simple, 4 mailbox, 5 advanced, 6 export options, 7 progress.
            userControls = new Control[] { connectRemoteForm, connectForm, searchOptions,
                simpleSearch, mailboxSearch, advancedSearch, exportOptions, progress };
            Controls.AddRange(userControls);
            titles = new string[] { Properties.Resources.Caption_BET_MAInstallationSelect, Properties.Resources.Caption_BET_MAInstallationConnect, 
                Properties.Resources.Caption_BET_SearchOptions, Properties.Resources.Caption_BET_SimpleSearch, Properties.Resources.Caption_BET_MailboxSearch, 
                Properties.Resources.Caption_BET_AdvancedSearch, Properties.Resources.Caption_BET_ExportOptions, Properties.Resources.Caption_ExportProgress };
            // All pages occupy the same spot under the title at (5, 30), so only their visibility
            // tells them apart.
            for (int j = 0; j < userControls.Length; j++)
            {
                userControls[j].Location = new System.Drawing.Point(5, 30);
            }
            // The first page is chosen here, before the host makes any call.
            Start();
        }

        /// <summary>
        /// Puts the wizard back on index 1, not 0, because isLocalInstallation is forced true and
        /// the remote page is only reached from page 1 when it is false. Back is off because there
        /// is no earlier page on the local route. Next stays off until the connection page enables
        /// it after a successful check.
        /// </summary>
        public override WizardButtons Start()
        {
            isLocalInstallation = true;
            wizardState = State.StartPage;
            pageNumber = 1;
            SetPage(pageNumber);
            button1 = WizardButton.BackDisabled;
            button2 = WizardButton.NextDisabled;
            button3 = WizardButton.CancelEnabled;
            return new WizardButtons(button1, button2, button3);
        }

        /// <summary>
        /// Hides every page and then shows one, so exactly one page is visible afterward. An index
        /// outside 0 to 7 throws IndexOutOfRangeException at the array access.
        /// </summary>
        void SetPage(int pageNumber)
        {
            for (int i = 0; i < userControls.Length; i++)
                userControls[i].Visible = false;
            userControls[pageNumber].Visible = true;
            lblTitle.Text = titles[pageNumber];
        }

        /// <summary>
        /// On the last page (index 7) the guard skips everything and a default WizardButtons is
        /// returned, so Next does nothing during progress. Example: on page 2 with the Mailbox
        /// choice, pageNumber becomes 4, Back is enabled and Next is disabled until that page
        /// enables it.
        /// </summary>
        public override WizardButtons NextPage()
        {
            WizardButtons returnVal = new WizardButtons();
            if (pageNumber < userControls.Length - 1)
            {
                switch (pageNumber)
                {
                    case 0:
                        pageNumber = 1;
                        button1 = WizardButton.BackEnabled;
                        button2 = WizardButton.NextEnabled;
                        button3 = WizardButton.CancelEnabled;
                        SetPage(pageNumber);
                        break;
                    case 1:
                        pageNumber = 2;
                        button1 = WizardButton.BackEnabled;
                        button2 = WizardButton.NextEnabled;
                        button3 = WizardButton.CancelEnabled;
                        SetPage(pageNumber);
                        break;
                    case 2:
                        // If Choice matches none of the three options, pageNumber stays 2. Page 2
                        // is then shown again with Next disabled.
                        switch (searchOptions.Choice)
                        {
                            case SearchOptionsUC.Option.Simple:
                                pageNumber = 3;
                                break;
                            case SearchOptionsUC.Option.Mailbox:
                                pageNumber = 4;
                                break;
                            case SearchOptionsUC.Option.Advanced:
                                pageNumber = 5;
                                break;
                        }
                        button1 = WizardButton.BackEnabled;
                        button2 = WizardButton.NextDisabled;
                        button3 = WizardButton.CancelEnabled;
                        SetPage(pageNumber);
                        break;
                    // The simple search page goes straight to export options with Next disabled.
                    // Pages 4 and 5 instead ask exportOptions for the Next state.
                    case 3:
                        pageNumber = 6;
                        button1 = WizardButton.BackEnabled;
                        button2 = WizardButton.NextDisabled;
                        button3 = WizardButton.CancelEnabled;
                        SetPage(pageNumber);
                        break;
                    case 4:
                        pageNumber = 6;
                        button1 = WizardButton.BackEnabled;
                        //FB1906-Next option has to be enabled based on Mailbox is selected or not
                        button2 = exportOptions.VerifyButtonState();
                        button3 = WizardButton.CancelEnabled;
                        SetPage(pageNumber);
                        break;
                    case 5:
                        button1 = WizardButton.BackEnabled;
                        //FB1906 - Next option will be enabled only when criteria is added in advanced seacrhing
                        button2 = exportOptions.VerifyButtonState();
                        button3 = WizardButton.CancelEnabled;
                        pageNumber = 6;
                        SetPage(pageNumber);
                        break;
                    // Leaving export options starts the run. The state becomes Resumed, so a later
                    // PreviousPage on page 7 routes the Back slot to Pause.
                    case 6:
                        wizardState = State.Resumed;
                        button1 = WizardButton.PauseEnabled;
                        button2 = WizardButton.FinishDisabled;
                        button3 = WizardButton.CancelEnabled;
                        pageNumber = 7;
                        SetPage(pageNumber);
                        // Runs after the switch to the progress page, passing the option chosen on
                        // the export options page.
                        progress.StartProgress(exporter, exportOptions.ExportOption);
                        break;
                    default:
                        pageNumber++;
                        break; 
                }
                returnVal = new WizardButtons(button1, button2, button3);
            }
            return returnVal;
        }

        /// <summary>
        /// Mirrors NextPage. Search pages 3 to 5 return to 2, export options returns to the search
        /// page chosen by searchOptions.Choice, and page 1 returns to page 0 only when the install
        /// is not local. On page 7 the Back slot means Pause or Resume, and those branches return
        /// early without calling SetPage.
        /// </summary>
        public override WizardButtons PreviousPage()
        {
            if (pageNumber > 0)
            {
                switch (pageNumber)
                {
                    // For a local install page 1 is the first page, so the index does not change.
                    // SetPage redraws the page and the stored buttons are returned.
                    case 1:
                        if (!isLocalInstallation)
                        {
                            pageNumber = 0;
                            button1 = WizardButton.BackDisabled;
                            button2 = WizardButton.NextEnabled;
                            button3 = WizardButton.CancelEnabled;
                        }
                        break;
                    case 2:
                        pageNumber = 1;
                        // Back stays disabled on page 1 for a local install, since page 0 is not
                        // on that route.
                        button1 = isLocalInstallation ? WizardButton.BackDisabled : WizardButton.BackEnabled;
                        button2 = WizardButton.NextDisabled;
                        button3 = WizardButton.CancelEnabled;
                        break;
                    case 3:
                        pageNumber = 2;
                        button1 = WizardButton.BackEnabled;
                        button2 = WizardButton.NextEnabled;
                        button3 = WizardButton.CancelEnabled;
                        break;
                    case 4:
                        pageNumber = 2;
                        button1 = WizardButton.BackEnabled;
                        button2 = WizardButton.NextEnabled;
                        button3 = WizardButton.CancelEnabled;
                        break;
                    case 5:
                        pageNumber = 2;
                        button1 = WizardButton.BackEnabled;
                        button2 = WizardButton.NextEnabled;
                        button3 = WizardButton.CancelEnabled;
                        break;
                    case 6:
                        switch (searchOptions.Choice)
                        {
                            case SearchOptionsUC.Option.Simple:
                                pageNumber = 3;
                                button1 = WizardButton.BackEnabled;
                                button2 = WizardButton.NextDisabled;
                                button3 = WizardButton.CancelEnabled;
                                break;
                            case SearchOptionsUC.Option.Mailbox:
                                pageNumber = 4;
                                button1 = WizardButton.BackEnabled;
                                button2 = WizardButton.NextDisabled;
                                button3 = WizardButton.CancelEnabled;
                                break;
                            case SearchOptionsUC.Option.Advanced:
                                pageNumber = 5;
                                button1 = WizardButton.BackEnabled;
                                button2 = WizardButton.NextDisabled;
                                button3 = WizardButton.CancelEnabled;
                                break;
                            // Reached only when Choice is none of the three options; it falls back
                            // to the simple search page with Next enabled.
                            default:                        
                                pageNumber = 3;
                                button1 = WizardButton.BackEnabled;
                                button2 = WizardButton.NextEnabled;
                                button3 = WizardButton.CancelEnabled;
                                break;
                        }
                        break;
                    case 7:
                        switch (wizardState)
                        {
                            case State.Paused:
                                return Resume();
                            case State.Resumed:
                                return Pause();
                            // Any other state, such as None after Cancel, steps back to export
                            // options instead of pausing.
                            default:
                                pageNumber--;
                                button1 = WizardButton.BackEnabled;
                                button2 = WizardButton.NextEnabled;
                                button3 = WizardButton.CancelEnabled;
                                break;
                        }
                        break;
                    default:
                        pageNumber--;
                        button1 = WizardButton.BackEnabled;
                        button2 = WizardButton.NextEnabled;
                        button3 = WizardButton.CancelEnabled;
                        break;
                }
                SetPage(pageNumber);
            }
            // When pageNumber is 0 nothing moves, and the last stored buttons are returned.
            return new WizardButtons(button1, button2, button3);
        }

        /// <summary>
        /// Acts only on the progress page; anywhere else it returns the stored buttons unchanged.
        /// While paused, the Back slot becomes Resume and Finish stays disabled.
        /// </summary>
        public override WizardButtons Pause()
        {
            if (pageNumber == 7)
            {
                button1 = WizardButton.ResumeEnabled;
                button2 = WizardButton.FinishDisabled;
                button3 = WizardButton.CancelEnabled;
                wizardState = State.Paused;
                progress.PauseProgress(exporter);
            }
            return new WizardButtons(button1, button2, button3);
        }

        /// <summary>
        /// The reverse of Pause, and also limited to page 7. The Back slot goes back to Pause and
        /// the exporter continues.
        /// </summary>
        public override WizardButtons Resume()
        {
            if (pageNumber == 7)
            {
                button1 = WizardButton.PauseEnabled;
                button2 = WizardButton.FinishDisabled;
                button3 = WizardButton.CancelEnabled;
                wizardState = State.Resumed;
				progress.ResumeProgress(exporter);
            }
            return new WizardButtons(button1, button2, button3);
        }

        /// <summary>
        /// Only on the progress page does this stop the exporter. Setting None also means a later
        /// Back on page 7 steps to page 6 instead of toggling pause.
        /// </summary>
        public override void Cancel()
        {
            if (pageNumber == 7)
            {
                wizardState = State.None;
                exporter.Stop();
            }
        }
    }
}
