using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Net;
using System.Threading;
using System.Windows.Forms;

using MArcImportExport.MarcSearch;
using MArcImportExport.MarcStore;
using MArcImportExport.Properties;
using LANDETRO.Common.Win.Localization;
using MessageBox = LANDETRO.Common.Win.Localization.MessageBox;

namespace MArcImportExport.BulkExport
{
    #region MailBox UserControl

    /// <summary>
    /// Page where the user selects the mailboxes and views the search results of the archive
    /// </summary>
    public class MailBox : UserControl
    {
        #region Constants

        private const string MessageIdColumnName = "MessageID";
        private const string DatabaseIdColumnName = "DatabaseID";
        private const string ItemTypeColumnName = "ItemType";
        private const string CATEGORY = "BET_MailboxSearch";
        /// <summary>
        /// One page of search hits.
        /// </summary>
        private const int PAGESIZE = 100;

        #endregion

        #region Member Variables

        private List<User> users;
        private UCMasterWizardPage parent;
        private BulkExport bulkExport;
        private FrmUsers frmUsers;
        private bool searchCriteriaChanged;
        private bool sortMode;
        private bool sortAscending;
        private Dictionary<TextBoxRange, User> positions;
        private ToolTip mailboxToolTip;
        private string cultureName;
        private int pageNo = 1;
        private bool firstTimeLoading = true;
        private string sortField = string.Empty;
        private int sortFieldIndex = -1;

        #endregion

        #region Constructors

        /// <summary>
        /// Initialise a new instance of the MailBox class
        /// </summary>
        /// <param name="parent">UserControl for the wizard</param>
        /// <param name="exporter">Instance of the BulkExport class</param>
        public MailBox(UCMasterWizardPage parent, BulkExport exporter)
        {
            InitializeComponent();
            chkRestrictSearch.Checked = true;
            users = new List<User>();
            this.parent = parent;
            this.bulkExport = exporter;

            pageNavResults.Enabled = false;
            btnFind.Enabled = false;
            searchCriteriaChanged = false;
            firstTimeLoading = false;
            cultureName = System.Threading.Thread.CurrentThread.CurrentUICulture.ToString();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Private instance of a message dialog for user mailboxes
        /// </summary>
        private FrmUsers UsersDialog
        {
            // Created on first use and reused for Enter presses in the mailbox box. It is disposed
            // in DestroyHandle.
            get
            {
                if (frmUsers == null)
                {
                    frmUsers = new FrmUsers(bulkExport);
                }
                return frmUsers;
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Click event for the Find button. This will invoke background process to perform search
        /// against Archiver Server. This will also take care how the page displays when 
        /// working in sort mode
        /// </summary>
        private void Event_btnFind_Click(object sender, EventArgs e)
        {
            if (users != null && users.Count > 0)
            {
                // Assign the search criteria
                SearchOptions searchOpt = new SearchOptions();
                FieldOpt[] fields = new FieldOpt[1];
                FieldOpt field = new FieldOpt();
                field.fieldname = "attachmentandbody";
                field.query = "raw:xfirstword";

                // If search criteria changed, then reset
                if (searchCriteriaChanged)
                {
                    pageNo = 1;
                }

                //Instantiate the fields
                searchOpt.HitOffset = (pageNo - 1) * PAGESIZE;
                // The offset above is (pageNo - 1) * PAGESIZE. Page 3 therefore asks for hits 200
                // to 299, and page 1 starts at 0.
                searchOpt.HitsPerPage = PAGESIZE;
                fields[0] = field;
                searchOpt.Fields = fields;
                searchOpt.RestrictSearch = chkRestrictSearch.Checked;
                Cursor = Cursors.WaitCursor;
                dgvResults.Cursor = Cursors.WaitCursor;
                lblResult.Text = Resources.Searching;
                // After find, don't allow to navigate away from mailboxes page
                parent.OnWizardButtonChangeEvent(
                    this,
                    new WizardButtonChangeEventArgs(
                        new WizardButtons(
                            WizardButton.BackDisabled,
                            WizardButton.NextDisabled,
                            WizardButton.CancelEnabled)));
                // Find, paging and the mailbox choice stay disabled until RunWorkerCompleted
                // re-enables them. This keeps a second RunWorkerAsync from being called while the
                // worker is busy, which would throw, and the worker's mailbox list unchanged.
                pageNavResults.Enabled = false;
                btnFind.Enabled = false;
                grpMailbox.Enabled = false;
                // The table is recreated before the worker fills it. PopulateListView binds
                // whatever ResultsDataTable holds once the worker completes.
                bulkExport.CreateResultsDataTable();

                // Check if sort mode is turned on and sort the result accordingly
                if (true == sortMode)
                {
                    searchOpt.Sort = true;
                    searchOpt.Ascending = sortAscending;
                    searchOpt.SortField = sortField;
                }
                else
                {
                    //Set the default value to sentdate
                    searchOpt.Sort = true;
                    searchOpt.Ascending = false;
                    searchOpt.SortField = "sentdate";
                }
                // starting the background process of searching archiver
                bwSearch.RunWorkerAsync(searchOpt);
            }
            else
            {
                // Diagnostics:
                Trace.WriteLine("One of the criteria is invalid or empty. Aborting search.", CATEGORY);

                // Do not accept empty criteria so show message and abort
                MessageBox.Show(
                    this,
                    Resources.Error_InvalidEmptySearchConditions,
                    Resources.Caption_BET_AdvancedSearch,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Click event for the Mailbox button. 
        /// This will invoke the mailbox dialog and add the selection to a search criteria
        /// </summary>
        private void Event_btnMailbox_Click(object sender, EventArgs e)
        {
            // Each click gets its own dialog, not the cached one, disposed at the end of the using
            // block.
            using (FrmUsers dialog = new FrmUsers(bulkExport))
            {
                dialog.SelectedUsers = users;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    users = dialog.SelectedUsers;
                    tbMailbox.Text = FrmUsers.ParseUsers(users, out positions);
                }
            }
            btnMailbox.Enabled = true;
            btnFind.Focus();
        }

        /// <summary>
        /// PageFlipped event handler for the page navigation control
        /// </summary>
        private void Event_pageNavResults_PageFlipped(object sender, PageNavigationArgs e)
        {
            pageNo = e.CurrentPage;
            // PerformClick does nothing while btnFind is disabled. A page flip during a running
            // search, or with no mailbox chosen, starts no new search.
            btnFind.PerformClick();
        }

        /// <summary>
        /// Displays the search results
        /// </summary>
        private void PopulateListView()
        {
            dgvResults.DataSource = bulkExport.ResultsDataTable;

            // These hidden key columns are needed later by the double-click handler. A result
            // table without them throws here instead of showing a grid.
            if (dgvResults.Columns[MessageIdColumnName] == null)
            {
                throw new ArgumentException(string.Format(@"dgvResults.Columns[""{0}""]", MessageIdColumnName));
            }
            dgvResults.Columns[MessageIdColumnName].Visible = false;

            if (dgvResults.Columns[DatabaseIdColumnName] == null)
            {
                throw new ArgumentException(string.Format(@"dgvResults.Columns[""{0}""]", DatabaseIdColumnName));
            }
            dgvResults.Columns[DatabaseIdColumnName].Visible = false;

            if (dgvResults.Columns[ItemTypeColumnName] == null)
            {
                throw new ArgumentException(string.Format(@"dgvResults.Columns[""{0}""]", ItemTypeColumnName));
            }
            dgvResults.Columns[ItemTypeColumnName].Visible = false;

            UserDetails userDetails = null;
            if (dgvResults.Rows.Count != 0)
            {
                // Sender and recipient cells hold raw values from the search. They are replaced
                // with display names, and the alternative text goes into the tooltip.
                for (int i = 0; i < dgvResults.Rows.Count; i++)
                {
                    //Parse the display name for From and To columns
                    userDetails = bulkExport.GetDisplayName(dgvResults.Rows[i].Cells[Resources.BET_Sender].Value.ToString());
                    dgvResults.Rows[i].Cells[Resources.BET_Sender].Value = userDetails.DisplayName;
                    dgvResults.Rows[i].Cells[Resources.BET_Sender].ToolTipText = userDetails.AltText;
                    userDetails = bulkExport.GetDisplayName(dgvResults.Rows[i].Cells[Resources.BET_Recipients].Value.ToString());
                    dgvResults.Rows[i].Cells[Resources.BET_Recipients].Value = userDetails.DisplayName;
                    dgvResults.Rows[i].Cells[Resources.BET_Recipients].ToolTipText = userDetails.AltText;
                }
            }
        }

        /// <summary>
        /// TextChanged event for the mailbox textbox. Enables/disables the Find button 
        /// based on whether any mailbox has been selected
        /// </summary>
        private void Event_tbMailbox_TextChanged(object sender, EventArgs e)
        {
            btnFind.Enabled = !string.IsNullOrEmpty(tbMailbox.Text);
            // firstTimeLoading is cleared in the constructor, so every text change after
            // construction counts as new criteria. The next completed search then jumps the
            // navigator back to page 1.
            searchCriteriaChanged = !firstTimeLoading;
        }

        /// <summary>
        /// Performs the search in the background thread
        /// </summary>
        private void Event_bwSearch_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                Guid seqGuid;

                SearchOptions searchOpt = e.Argument as SearchOptions;
                ConnectionName[] archiveStores = bulkExport.GetArchiveStoresList();
                List<string> lstDBIDs = new List<string>();
                for (int i = 0; i < archiveStores.Length; i++)
                {
                    lstDBIDs.Add(archiveStores[i].DatabaseId);
                }
                searchOpt.DBIds = lstDBIDs.ToArray();
                // Mailbox ids are read here on the worker thread. The mailbox choice is disabled
                // while the search runs, so the list does not change meanwhile.
                string[] userIDs = new string[users.Count];

                for (int i = 0; i < users.Count; i++)
                {
                    userIDs[i] = users[i].UserId;
                }
                bulkExport.Find(searchOpt, userIDs, cultureName, out seqGuid, false);
                bulkExport.PopulateResultsDataTable();

                // An empty result means no error. The completed handler only shows a message box
                // for a non-empty result, and only when there are no hits.
                e.Result = string.Empty;
            }
            catch (WebException)
            {
                // The worker thread does not share the UI thread's culture. It is set from the
                // name captured in the constructor so the error text comes from the same localized
                // resources.
                System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(cultureName);
                e.Result = string.Format(Resources.Error_URLConnectionFailed, bulkExport.ConnectionDetails.ArchiverUrl);
                // Zero hits sends the completed handler down the no-results path, which shows the
                // error held in e.Result.
                bulkExport.HitCount = 0;
            }
            catch (Exception ex)
            {
                //Diagnostics:
                Trace.WriteLine(string.Format("Error while searching and populating results: {0}", ex), CATEGORY);
                // Other errors show their own message on the same no-results path.
                e.Result = ex.Message;
                bulkExport.HitCount = 0;
            }
        }

        /// <summary>
        /// Event handler when the search and populate results is complete
        /// </summary>
        private void Event_bwSearch_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The cursor, criteria flag, Find button and mailbox choice below are restored even
            // when the search was cancelled.
            if (false == e.Cancelled)
            {
                // Reset grid
                dgvResults.DataSource = null;

                // Reset the page navigator to 1 only if its the actual search click being invoked and not the page navigator click event
                if (searchCriteriaChanged)
                {
                    pageNavResults.GotoFirstPage();
                }

                if (bulkExport.HitCount > 0)
                {
                    // Populate search results            
                    PopulateListView();

                    // Check if the result set is less than the gridview page size
                    if (bulkExport.HitCount < PAGESIZE)
                    {
                        pageNavResults.Pages = 1;
                    }
                    else
                    {
                        // Number of pages is the hit count divided by PAGESIZE, rounded up. For
                        // example, 250 hits give 3 pages and 200 hits give 2.
                        pageNavResults.Pages = bulkExport.HitCount % PAGESIZE == 0 ? (int)(bulkExport.HitCount / PAGESIZE) : ((int)(bulkExport.HitCount / PAGESIZE) + 1);
                    }

                    // Enable page navigator
                    pageNavResults.Enabled = true;
                    // Configure wizard buttons to enable navigation
                    lblResult.Text = string.Format(Resources.Result, bulkExport.HitCount);
                    parent.OnWizardButtonChangeEvent(
                        this,
                        new WizardButtonChangeEventArgs(
                            new WizardButtons(
                                WizardButton.BackEnabled,
                                WizardButton.NextEnabled,
                                WizardButton.CancelEnabled)));
                }
                else
                {
                    // Configure wizard buttons to disable navigation
                    lblResult.Text = string.Format(Resources.NoResult, bulkExport.HitCount);
                    parent.OnWizardButtonChangeEvent(
                        this,
                        new WizardButtonChangeEventArgs(
                            new WizardButtons(
                                WizardButton.BackEnabled,
                                WizardButton.NextDisabled,
                                WizardButton.CancelEnabled)));

                    // Disable page navigator
                    pageNavResults.Enabled = false;
                    pageNavResults.Pages = 1;

                    //show any error message 
                    if (e.Result != null && !string.IsNullOrEmpty(e.Result.ToString()))
                    {
                        MessageBox.Show(
                            this,
                            e.Result.ToString(),
                            Resources.FrmImportExport,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                    }
                }
            }
            Cursor = Cursors.Default;
            dgvResults.Cursor = Cursors.Default;

            // Reset the search criteria changed variable after the search request is completed
            searchCriteriaChanged = false;
            btnFind.Enabled = true;
            grpMailbox.Enabled = true;
        }

        /// <summary>
        /// Load event for the MailBox UserControl
        /// </summary>
        private void Event_MailBox_Load(object sender, EventArgs e)
        {
            ResetUI();
        }

        /// <summary>
        /// Method to reset the UI
        /// </summary>
        private void ResetUI()
        {
            lblResult.Text = string.Empty;
            tbMailbox.Text = string.Empty;
            users = new List<User>();
            chkRestrictSearch.Checked = true;
            btnFind.Enabled = false;
        }

        /// <summary>
        /// Click event for the mailbox textbox. Selects the user segment that was clicked on
        /// </summary>
        private void Event_tbMailbox_Click(object sender, EventArgs e)
        {
            // Finds the quote after the caret and the last quote before it, so the click is
            // widened to one quoted mailbox entry.
            int eol_pos = tbMailbox.Text.Substring(tbMailbox.SelectionStart).IndexOf("'");
            int start_pos = tbMailbox.Text.Substring(0, tbMailbox.SelectionStart).LastIndexOf("'");

            // IndexOf ran on the substring starting at the caret, so the caret position is added
            // back to make it a position in the whole text. With no quote found, the selection
            // runs to the end of the text.
            eol_pos = (eol_pos == -1) ? tbMailbox.Text.Length : (eol_pos + tbMailbox.SelectionStart);
            start_pos = (start_pos == -1) ? 0 : start_pos;
            tbMailbox.SelectionStart = start_pos;
            // The +1 includes the closing quote in the selection.
            tbMailbox.SelectionLength = eol_pos - start_pos + 1;
            // A selection containing ';' spans two entries, meaning the click landed between them.
            // Under two characters, there is no name inside the quotes. Either way nothing is
            // selected.
            if (tbMailbox.SelectedText.Contains(";") || tbMailbox.SelectedText.Length < 2)
            {
                tbMailbox.SelectionLength = 0;
                return;
            }
            // This range must equal a key that ParseUsers put in positions, or no tooltip is
            // shown. Keep these offsets in step with how ParseUsers builds its ranges.
            TextBoxRange selectedRange = new TextBoxRange(
                (tbMailbox.SelectionStart == 0) ? 0 : (tbMailbox.SelectionStart + 1),
                (tbMailbox.SelectionStart + tbMailbox.SelectionLength + 2)
                );
            Cursor = Cursors.Default;
            ShowDisplayNameToolTip(selectedRange);
        }

        /// <summary>
        /// KeyDown event for the mailbox textbox. Invokes the mailbox dialog if the Enter button is pressed
        /// while the user is the mailbox textbox
        /// </summary>
        private void Event_tbMailbox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                tbMailbox.ReadOnly = true;
                UsersDialog.Query = tbMailbox.Text;
                if (UsersDialog.ShowDialog(this) == DialogResult.OK)
                {
                    users = UsersDialog.SelectedUsers;
                    tbMailbox.Text = FrmUsers.ParseUsers(users, out positions);
                }
                btnMailbox.Enabled = true;
            }
        }

        /// <summary>
        /// Override DestroyHandle to dispose the users dialog instance
        /// </summary>
        protected override void DestroyHandle()
        {
            // Only the cached dialog needs disposing here. Dialogs from the Mailbox button are
            // disposed where they are created.
            if (frmUsers != null)
            {
                frmUsers.Dispose();
            }
            base.DestroyHandle();
        }

        /// <summary>
        /// Event to handle the mailbox page being showed. 
        /// We need this in order to make the page being reset based on the criteria if 
        /// the page has been showed before.
        /// </summary>
        private void Event_MailBox_VisibleChanged(object sender, EventArgs e)
        {
            // Only need to reset UI when it is showed
            if (Visible == true)
            {
                // Reset UI only if grid was populated
                if (dgvResults.Rows != null &&
                    dgvResults.Rows.Count > 0)
                {
                    ResetUI();
                    dgvResults.DataSource = null;
                }
                pageNavResults.Enabled = false;
                parent.OnWizardButtonChangeEvent(
                        this,
                        new WizardButtonChangeEventArgs(
                            new WizardButtons(
                                WizardButton.BackEnabled,
                                WizardButton.NextDisabled,
                                WizardButton.CancelEnabled)));
            }
        }

        /// <summary>
        /// Event handler to listen for header click events 
        /// </summary>
        private void Event_dgvResults_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // On the first header click, the direction comes from the grid's current sort order.
            // After that, clicking the same column toggles the direction, and clicking a new
            // column starts ascending.
            if (false == sortMode)
            {
                sortMode = true;
                // Reset the sortAscending flag depending on the sortorder
                if (dgvResults.Columns[e.ColumnIndex].DataGridView.SortOrder == SortOrder.Ascending)
                {
                    sortAscending = true;
                }
                else
                {
                    sortAscending = false;
                }
            }
            else
            {
                if(e.ColumnIndex == sortFieldIndex)
                    sortAscending = !sortAscending;   // Toggle the sort of a column
                else
                    sortAscending = true;
            }

            sortFieldIndex = e.ColumnIndex;

            // Set the sortField based on the clicked header column
            switch(e.ColumnIndex)
            {
                case 2:
                    sortField = "subject";
                    break;
                case 3:
                    sortField = "xmlsender";
                    break;                    
                case 4:
                    sortField = "xmlto";
                    break;
                case 5:
                    sortField = "sentdate";
                    break;
                case 6:
                    sortField = "msgsize"; 
                    break;
                default :
                    sortField = "subject"; 
                    break;
            }

            Trace.WriteLine(string.Format("Sort mode enabled with the following search criteria: {0} {1}", dgvResults.Columns[e.ColumnIndex].DataGridView.SortOrder, sortField), CATEGORY);
            // As with page flips, this is ignored while a search is running. The sort state set
            // above is still kept for the next search.
            btnFind.PerformClick();
        }

        /// <summary>
        /// Event handler to view the message when clicked from the results page
        /// </summary>
        private void Event_dgvResults_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            //Handle empty grid
            if (e.RowIndex > -1)
            {
                // This message view URL is the default. It is replaced below only for calendar
                // items and calendar requests. Cell 0 of the clicked row holds the item id and
                // cell 1 holds the connection id.
                string messageUrl = string.Format("{0}/mailview.aspx?id={1}&connectionId={2}&seqGuid={3}", bulkExport.ConnectionDetails.ArchiverUrl, dgvResults.Rows[e.RowIndex].Cells[0].Value, dgvResults.Rows[e.RowIndex].Cells[1].Value, bulkExport.AuditGuid);
                string userId = string.Empty;
                //use try/catch to eat the error and popup the message view dialog
                try
                {
                    if (users != null && users.Count > 0)
                    {
                        // Calendar views are opened as the first selected mailbox. With no
                        // mailbox, an empty id is sent.
                        userId = users[0].UserId;
                    }
                    // Any failure while reading the item type is swallowed, so the message view
                    // URL above is used instead.
                    if (dgvResults.Rows[e.RowIndex].Cells[7].Value != null)
                    {
                        ItemType itemType = (ItemType)dgvResults.Rows[e.RowIndex].Cells[7].Value;
                        if (itemType == ItemType.CalendarItem)
                        {
                            messageUrl = string.Format("{0}/calendarview.aspx?connectionId={1}&ID={2}&selectedUser={3}&seqGuid={4}", bulkExport.ConnectionDetails.ArchiverUrl, dgvResults.Rows[e.RowIndex].Cells[1].Value, dgvResults.Rows[e.RowIndex].Cells[0].Value, userId, bulkExport.AuditGuid);
                        }
                        else if (itemType == ItemType.CalendarRequest)
                        {
                            messageUrl = string.Format("{0}/calendarview.aspx?connectionId={1}&ID={2}&selectedUser={3}&seqGuid={4}&calreq=true", bulkExport.ConnectionDetails.ArchiverUrl, dgvResults.Rows[e.RowIndex].Cells[1].Value, dgvResults.Rows[e.RowIndex].Cells[0].Value, userId, bulkExport.AuditGuid);
                        }
                    }
                }
                catch
                {
                }

                // Display the selected message in a popup window.
                FrmMessage frmMessage = new FrmMessage()
                {
                    Text = Resources.FrmMessage,
                    LocationUrl = new Uri(messageUrl),
                    Cookie = bulkExport.Cookie,
                    SeqGuid = bulkExport.AuditGuid
                };

                frmMessage.ShowDialog(this);
                frmMessage.Dispose();
            }
        }

        #endregion

        #region Utility Helpers
        /// <summary>
        /// Displays tooltip for the selected range of the email in the mailbox textbox
        /// </summary>
        private void ShowDisplayNameToolTip(TextBoxRange selectedRange)
        {
            // One tooltip serves every click, so each click replaces the text it shows.
            ToolTip toolTip = mailboxToolTip ?? (mailboxToolTip = new ToolTip());
            User user = new User();

            // No tooltip appears unless the clicked range is a key in positions. A null map, for
            // example before any selection through the Mailbox button, shows nothing.
            if (positions != null && positions.ContainsKey(selectedRange))
            {
                user = positions[selectedRange];
                toolTip.AutomaticDelay = 150;
                toolTip.ReshowDelay = 5000;
                toolTip.ToolTipIcon = ToolTipIcon.Info;
                toolTip.ToolTipTitle = user.DisplayName;
                toolTip.SetToolTip(this.tbMailbox, user.Name);
            }
        }
        #endregion

        #region Designer

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.GroupBox grpMailbox;
        private System.Windows.Forms.TextBox tbMailbox;
        private System.Windows.Forms.Button btnMailbox;
        private System.Windows.Forms.Button btnFind;
        private System.Windows.Forms.Label label35;
        private System.Windows.Forms.CheckBox chkRestrictSearch;
        private System.Windows.Forms.DataGridView dgvResults;
        private PageNavigator pageNavResults;
        private System.Windows.Forms.Label lblResult;
        private System.ComponentModel.BackgroundWorker bwSearch;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MailBox));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.grpMailbox = new System.Windows.Forms.GroupBox();
            this.tbMailbox = new System.Windows.Forms.TextBox();
            this.btnMailbox = new System.Windows.Forms.Button();
            this.btnFind = new System.Windows.Forms.Button();
            this.label35 = new System.Windows.Forms.Label();
            this.chkRestrictSearch = new System.Windows.Forms.CheckBox();
            this.dgvResults = new System.Windows.Forms.DataGridView();
            this.lblResult = new System.Windows.Forms.Label();
            this.bwSearch = new System.ComponentModel.BackgroundWorker();
            this.pageNavResults = new PageNavigator();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.grpMailbox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvResults)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            resources.ApplyResources(this.splitContainer1.Panel1, "splitContainer1.Panel1");
            this.splitContainer1.Panel1.Controls.Add(this.grpMailbox);
            // 
            // splitContainer1.Panel2
            // 
            resources.ApplyResources(this.splitContainer1.Panel2, "splitContainer1.Panel2");
            this.splitContainer1.Panel2.Controls.Add(this.dgvResults);
            // 
            // grpMailbox
            // 
            resources.ApplyResources(this.grpMailbox, "grpMailbox");
            this.grpMailbox.Controls.Add(this.tbMailbox);
            this.grpMailbox.Controls.Add(this.btnMailbox);
            this.grpMailbox.Controls.Add(this.btnFind);
            this.grpMailbox.Controls.Add(this.label35);
            this.grpMailbox.Controls.Add(this.chkRestrictSearch);
            this.grpMailbox.Name = "grpMailbox";
            this.grpMailbox.TabStop = false;
            // 
            // tbMailbox
            // 
            resources.ApplyResources(this.tbMailbox, "tbMailbox");
            this.tbMailbox.Name = "tbMailbox";
            this.tbMailbox.ReadOnly = true;
            this.tbMailbox.Click += new System.EventHandler(this.Event_tbMailbox_Click);
            this.tbMailbox.TextChanged += new System.EventHandler(this.Event_tbMailbox_TextChanged);
            this.tbMailbox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Event_tbMailbox_KeyDown);
            // 
            // btnMailbox
            // 
            resources.ApplyResources(this.btnMailbox, "btnMailbox");
            this.btnMailbox.Name = "btnMailbox";
            this.btnMailbox.UseVisualStyleBackColor = true;
            this.btnMailbox.Click += new System.EventHandler(this.Event_btnMailbox_Click);
            // 
            // btnFind
            // 
            resources.ApplyResources(this.btnFind, "btnFind");
            this.btnFind.Name = "btnFind";
            this.btnFind.UseVisualStyleBackColor = true;
            this.btnFind.Click += new System.EventHandler(this.Event_btnFind_Click);
            // 
            // label35
            // 
            resources.ApplyResources(this.label35, "label35");
            this.label35.Name = "label35";
            // 
            // chkRestrictSearch
            // 
            resources.ApplyResources(this.chkRestrictSearch, "chkRestrictSearch");
            this.chkRestrictSearch.Name = "chkRestrictSearch";
            this.chkRestrictSearch.UseVisualStyleBackColor = true;
            // 
            // dgvResults
            // 
            resources.ApplyResources(this.dgvResults, "dgvResults");
            this.dgvResults.AllowUserToAddRows = false;
            this.dgvResults.AllowUserToDeleteRows = false;
            this.dgvResults.AllowUserToOrderColumns = true;
            this.dgvResults.AllowUserToResizeRows = false;
            this.dgvResults.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvResults.GridColor = System.Drawing.SystemColors.Window;
            this.dgvResults.Name = "dgvResults";
            this.dgvResults.ReadOnly = true;
            this.dgvResults.RowHeadersVisible = false;
            this.dgvResults.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgvResults.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvResults.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.Event_dgvResults_CellDoubleClick);
            this.dgvResults.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.Event_dgvResults_ColumnHeaderMouseClick);
            // 
            // lblResult
            // 
            resources.ApplyResources(this.lblResult, "lblResult");
            this.lblResult.Name = "lblResult";
            // 
            // bwSearch
            // 
            this.bwSearch.DoWork += new System.ComponentModel.DoWorkEventHandler(this.Event_bwSearch_DoWork);
            this.bwSearch.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.Event_bwSearch_RunWorkerCompleted);
            // 
            // pageNavResults
            // 
            resources.ApplyResources(this.pageNavResults, "pageNavResults");
            this.pageNavResults.Justification = PageNavigator.JustificationEnum.Left;
            this.pageNavResults.Name = "pageNavResults";
            this.pageNavResults.Pages = 1;
            this.pageNavResults.PageFlipped += new PageNavigator.PageFlippedEventHandler(this.Event_pageNavResults_PageFlipped);
            // 
            // MailBox
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblResult);
            this.Controls.Add(this.pageNavResults);
            this.Controls.Add(this.splitContainer1);
            this.Name = "MailBox";
            this.Load += new System.EventHandler(this.Event_MailBox_Load);
            this.VisibleChanged += new System.EventHandler(this.Event_MailBox_VisibleChanged);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.grpMailbox.ResumeLayout(false);
            this.grpMailbox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvResults)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
    #endregion

    #region MArcURLs

    /// <summary>
    /// Serializable list of the MArC Search URLs
    /// </summary>
    [System.Xml.Serialization.XmlRoot("MArcURLs")]
    public class MArcURLs
    {
        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public MArcURLs()
        {
            // XmlSerializer needs this parameterless constructor. It starts with an empty list, so
            // a file without the list element still yields an empty list rather than null.
            this.urlList = new List<string>();
            this.latestURL = string.Empty;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="urls">List of URLs</param>
        /// <param name="urlInUse">Current URL which is submitted by the user for connection</param>
        public MArcURLs(List<string> urls, string urlInUse)
        {
            // The caller's list is stored as given, not copied, so later changes to it show up
            // here.
            this.urlList = urls;
            this.latestURL = urlInUse;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or Sets Arrary Off URL
        /// </summary>
        [System.Xml.Serialization.XmlArray("MArcURLList")]
        public List<string> ListOfUrls
        {
            get { return this.urlList; }
            set { this.urlList = value; }
        }

        /// <summary>
        /// Properties for Latest URL
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("LatestURL")]
        public string LatestURL
        {
            get { return this.latestURL; }
            set { this.latestURL = value; }
        }
        #endregion

        #region Member Variables
        List<string> urlList;
        string latestURL;
        const string CATEGORY = "URLList";
        #endregion
    }
    #endregion
}
