/*
 * Runs a full-text search over archived items from a wizard page and shows the hits 100 at a time
 * in a grid. Find, Enter, a page flip and a column-header click all build SearchOptions from the
 * query text, the checkboxes, the optional mailbox list and the sort state, then hand the chosen
 * user ids to a BackgroundWorker. The worker collects the archive database ids, calls
 * BulkExport.Find and fills the results table. The completion handler, back on the UI thread,
 * binds that table, sets the page count and result label, and tells the parent wizard which
 * buttons to enable. The searchCriteriaChanged flag is set by criteria edits and cleared after
 * each completed search, and it decides whether the next search restarts at page 1.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using LANDETRO.Common.Win.Localization;
using MArcImportExport.MarcSearch;

namespace MArcImportExport.BulkExport
{
    public partial class SimpleSearch : UserControl
    {
        /// <summary>
        /// Mailboxes chosen in the user picker. The list is replaced whole when the picker returns
        /// OK and emptied by ResetUI. Their UserId values restrict the search only while the
        /// mailbox checkbox is ticked.
        /// </summary>
        private List<User> users;
        private UCMasterWizardPage parentWizard;
        private BulkExport bulkExport;
        private SearchOptions searchOptions;
        private Search searchService;
        /// <summary>
        /// Becomes true when a criteria control changes after construction. Find then resets to
        /// page 1 and the completion handler sends the navigator to its first page, after which the
        /// flag is cleared.
        /// </summary>
        private bool searchCriteriaChanged;
        /// <summary>
        /// One-based page number. Together with PAGESIZE it sets the hit offset; for example, page
        /// 3 starts at hit 200.
        /// </summary>
        private int pageNo = 1;
        private bool firstTimeLoading = true;   // used by searchCriteriaChanged to determine if the query has actually changed or not 
        private string sortField = string.Empty;    //used for sorting 
        /// <summary>
        /// Grid column index of the last header click, or -1 before any click. A repeated click on
        /// the same index reverses the direction.
        /// </summary>
        private int sortFieldIndex = -1;
        /// <summary>
        /// False until the first header click. While it is false, every search sorts by sentdate,
        /// newest first.
        /// </summary>
        private bool sortMode;
        private bool sortAscending;
        private string cultureName = string.Empty;  //Used when the search printer does not have the same culture as the filer, thus the labels aren't consistently localized
        private string bet_sender = string.Empty;
        private string bet_recipients = string.Empty;
        /// <summary>
        /// Maps the character range of each user in the txtMailbox text to that User.
        /// FrmUsers.ParseUsers fills it, and the click tooltip looks ranges up in it.
        /// </summary>
        private Dictionary<TextBoxRange, User> positions;
        /// <summary>
        /// Created on first use by the tooltip code and reused afterwards.
        /// </summary>
        private ToolTip mailboxToolTip;
        
        private const string MessageIdColumnName = "MessageID";
        private const string DatabaseIdColumnName = "DatabaseID";
        private const string ItemTypeColumnName = "ItemType";
        private const string CATEGORY = "BET_SimpleSearch";
        /// <summary>
        /// Hits requested per page from the search service; also the divisor for the page count.
        /// </summary>
        private const int PAGESIZE = 100;

        public Search SearchService
        {
            get { return searchService; }
            set { searchService = value; }
        }

        /// <summary>
        /// Returns the same list object the control holds, not a copy.
        /// </summary>
        public List<User> SelectedMailboxes { get { return users; } }

        /// <summary>
        /// Sets the checkbox defaults while firstTimeLoading is true, so any CheckedChanged
        /// handlers they raise leave searchCriteriaChanged false. It then clears firstTimeLoading
        /// so that later user edits count as changes. It also records the UI thread's two-letter
        /// language so the worker thread can produce its error text in that language.
        /// </summary>
        public SimpleSearch(UCMasterWizardPage parent, BulkExport exporter)
        {
            InitializeComponent();
            this.firstTimeLoading = true;
            this.chkAttachmentSearch.Checked = true;
            this.chkRestrictSearch.Checked = true;
            this.chkRestrictMailbox.Checked = false;
            this.pnlMailbox.Enabled = false;
            this.parentWizard = parent;
            this.bulkExport = exporter;
            this.searchOptions = new SearchOptions();
            this.users = new List<User>();
            this.pageNavResults.Enabled = false;
            this.searchCriteriaChanged = false;
            this.firstTimeLoading = false;
            this.cultureName = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;
        }

        public delegate void UpdateUI(object element, params Object[] args);
        /// <summary>
        /// Chooses by exact runtime type, so subclasses match no branch. A ComboBox gets its items
        /// replaced by args, a Label takes args[0] as text, and a BulkExportMasterControl gets
        /// args[0..2] as the back, next and cancel states with args[3] as the event sender.
        /// </summary>
        private void UpdateControls(object uiControl, params Object[] args)
        {
            if (uiControl.GetType() == typeof(ComboBox))
            {
                ComboBox comboBox = uiControl as ComboBox;

                if (comboBox != null)
                {
                    comboBox.Items.Clear();
                    comboBox.Items.AddRange(args);
                    comboBox.Text = string.Empty;
                }
            }
            else if (uiControl.GetType() == typeof(Label))
            {
                Label label = uiControl as Label;

                if (label != null)
                {
                    label.Text = args[0].ToString();
                }
            }
            else if (uiControl.GetType() == typeof(BulkExportMasterControl))
            {
                BulkExportMasterControl masterControl = uiControl as BulkExportMasterControl;

                if (masterControl != null)
                {
                    masterControl.OnWizardButtonChangeEvent(args[3], new WizardButtonChangeEventArgs(new WizardButtons((WizardButton)args[0], (WizardButton)args[1], (WizardButton)args[2])));
                }
            }
        }

        /// <summary>
        /// Returns null without calling anything once the control is disposed. Otherwise it runs
        /// the delegate synchronously on the UI thread through Control.Invoke and returns its
        /// result.
        /// </summary>
        private object InvokeUnlessDisposed(Delegate method, params Object[] args)
        {
            if (IsDisposed == true)
            {
                return null;
            }
            else
            {
                return this.Invoke(method, args);
            }
        }

        /// <summary>
        /// Binds the results table and hides the message id, database id and item type columns,
        /// throwing ArgumentException if any of them is missing. It then rewrites each row's sender
        /// and recipient cells with the display name from GetDisplayName and puts the alt text in
        /// the cell tooltip. Those cells are found by localized resource column names.
        /// </summary>
        private void PopulateListView()
        {
            this.dgvResults.DataSource = this.bulkExport.ResultsDataTable;

            if (!dgvResults.Columns.Contains(MessageIdColumnName))
            {
                throw new ArgumentException("dgvResults.Columns[\"" + MessageIdColumnName + "\"]");
            }
            dgvResults.Columns[MessageIdColumnName].Visible = false;

            if (!dgvResults.Columns.Contains(DatabaseIdColumnName))
            {
                throw new ArgumentException("dgvResults.Columns[\"" + DatabaseIdColumnName + "\"]");
            }
            dgvResults.Columns[DatabaseIdColumnName].Visible = false;

            if (!dgvResults.Columns.Contains(ItemTypeColumnName))
            {
                throw new ArgumentException("dgvResults.Columns[\"" + ItemTypeColumnName + "\"]");
            }
            dgvResults.Columns[ItemTypeColumnName].Visible = false;
            UserDetails userDetails = null;
            if (dgvResults.Rows.Count != 0)
            {
                for (int i = 0; i < dgvResults.Rows.Count; i++)
                {
                    userDetails = this.bulkExport.GetDisplayName(dgvResults.Rows[i].Cells[Properties.Resources.BET_Sender].Value.ToString());
                    this.dgvResults.Rows[i].Cells[Properties.Resources.BET_Sender].Value = userDetails.DisplayName;
                    this.dgvResults.Rows[i].Cells[Properties.Resources.BET_Sender].ToolTipText = userDetails.AltText;
                    userDetails = this.bulkExport.GetDisplayName(dgvResults.Rows[i].Cells[Properties.Resources.BET_Recipients].Value.ToString());
                    this.dgvResults.Rows[i].Cells[Properties.Resources.BET_Recipients].Value = userDetails.DisplayName;
                    this.dgvResults.Rows[i].Cells[Properties.Resources.BET_Recipients].ToolTipText = userDetails.AltText;
                }
            }
        }

        /// <summary>
        /// The mailbox panel is enabled to match the checkbox. While restricting, Find needs
        /// non-blank mailbox text; otherwise the button is enabled.
        /// </summary>
        private void Event_chkRestrictMailbox_CheckedChanged(object sender, EventArgs e)
        {
            this.pnlMailbox.Enabled = this.chkRestrictMailbox.Checked;
            this.searchCriteriaChanged = !this.firstTimeLoading;
            if (this.chkRestrictMailbox.Checked)
            {
                this.btnFind.Enabled = !BulkExport.IsNullOrWhiteSpace(this.txtMailbox.Text);
            }
            else
            {
                this.btnFind.Enabled = true;
            }
        }

        /// <summary>
        /// An empty query shows an error box instead of searching. Otherwise the search options are
        /// rebuilt on each call, so every path that clicks Find searches again with the current
        /// page and sort state.
        /// </summary>
        private void Event_btnFind_Click(object sender, EventArgs e)
        {
            if (txtSearch.Text != string.Empty)
            {
                FieldOpt[] fieldOpt = new FieldOpt[1];
                FieldOpt myFieldOpt = new FieldOpt();

                // A single field option searches attachments and body together with the query
                // text, joined with AND.
                myFieldOpt.fieldname = "attachmentandbody";
                myFieldOpt.query = txtSearch.Text;
                myFieldOpt.boolop = booleanflag_t.AND;

                // If search criteria changed, then reset
                if (this.searchCriteriaChanged)
                {
                    this.pageNo = 1;
                }

                // For example, pageNo 2 gives offset 100 with 100 hits per page.
                searchOptions.HitOffset = (pageNo - 1) * PAGESIZE;
                searchOptions.HitsPerPage = PAGESIZE;

                fieldOpt[0] = myFieldOpt;
                searchOptions.Fields = fieldOpt;
                searchOptions.RestrictSearch = this.chkRestrictSearch.Checked;
                string[] usersChecked = null;

                // usersChecked stays null when the mailbox restriction is off or no users are
                // chosen, and the worker receives that null.
                if (this.chkRestrictMailbox.Checked && users != null && users.Count > 0)
                {
                    usersChecked = new string[this.users.Count];
                    for (int i = 0; i < users.Count; i++)
                    {
                        usersChecked[i] = this.users[i].UserId;
                    }
                }

                this.Cursor = Cursors.WaitCursor;
                this.dgvResults.Cursor = Cursors.WaitCursor;
                this.lblResult.Text = Properties.Resources.Searching;
                // Back and Next stay disabled while the worker runs so the wizard cannot move on;
                // the completion handler enables them again.
                parentWizard.OnWizardButtonChangeEvent(this, new WizardButtonChangeEventArgs(new WizardButtons(WizardButton.BackDisabled, WizardButton.NextDisabled, WizardButton.CancelEnabled)));

                this.pageNavResults.Enabled = false;
                // Disabling Find and the navigator blocks a second RunWorkerAsync while the worker
                // is busy, which BackgroundWorker would reject with InvalidOperationException.
                this.btnFind.Enabled = false;

                bulkExport.CreateResultsDataTable();
                bet_recipients = Properties.Resources.BET_Sender;
                bet_sender = Properties.Resources.BET_Recipients;
                // Sorting is always on. Header-click state supplies the field and direction;
                // without it, results come newest sent date first.
                if (sortMode)
                {
                    searchOptions.Sort = true;
                    searchOptions.Ascending = this.sortAscending;
                    searchOptions.SortField = this.sortField;
                }
                else
                {
                    searchOptions.Sort = true;
                    searchOptions.Ascending = false;
                    searchOptions.SortField = "sentdate";
                }
                
                // usersChecked reaches DoWork as e.Argument.
                this.bwSearch.RunWorkerAsync(usersChecked);
            }
            else
            {
                Trace.WriteLine("One of the criteria is invalid or empty. Aborting search.",CATEGORY);
                LANDETRO.Common.Win.Localization.MessageBox.Show(this, Properties.Resources.Error_InvalidEmptySearchConditions, Properties.Resources.Caption_BET_AdvancedSearch, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The picker opens with the current selection. On OK, the list is replaced and the textbox
        /// and positions map are rebuilt. Afterwards, including after Cancel, Find is enabled only
        /// if the mailbox text is not blank.
        /// </summary>
        private void Event_btnMailboxBrowse_Click(object sender, EventArgs e)
        {
            using (FrmUsers form = new FrmUsers(this.bulkExport))
            {
                form.SelectedUsers = this.users;

                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    this.users = form.SelectedUsers;
                    this.txtMailbox.Text = FrmUsers.ParseUsers(this.users, out this.positions);
                } 
            }

            if (!BulkExport.IsNullOrWhiteSpace(this.txtMailbox.Text))
            {
                this.btnFind.Enabled = true;
                this.btnFind.Focus();
            }
            else
            {
                this.btnFind.Enabled = false;
            }
        }

        /// <summary>
        /// Stores the new page and searches again through Find, so the hit offset follows the page.
        /// searchCriteriaChanged is left alone, so the page is kept unless the criteria were edited
        /// since the last search.
        /// </summary>
        private void Event_pageNavSimpleSearch_PageFlipped(object sender, PageNavigationArgs e)
        {
            pageNo = e.CurrentPage;
            btnFind.PerformClick();
        }

        private void Event_txtSearch_TextChanged(object sender, EventArgs e)
        {
            // The text is trimmed first, so a whitespace-only query disables Find.
            btnFind.Enabled = !string.IsNullOrEmpty(txtSearch.Text.Trim());
            this.searchCriteriaChanged = !this.firstTimeLoading;
        }

        /// <summary>
        /// Runs on the worker thread and searches the database ids of every archive store. Errors
        /// are not rethrown: e.Result receives a message and HitCount is set to zero, so the
        /// completion handler takes the no-results path and shows that message. A successful search
        /// leaves e.Result null.
        /// </summary>
        private void Event_bwSearch_DoWork(object sender, DoWorkEventArgs e)
        {
            Trace.WriteLine("Event_bwSearch_DoWork - Start", CATEGORY);
            try
            {
                Guid queryIDGuid;

                string[] userIds = e.Argument as string[];

                Trace.WriteLine("Connect to store to btain DB Ids", CATEGORY);

                MarcStore.ConnectionName[] archiveStores = this.bulkExport.GetArchiveStoresList();

                List<string> databaseIds = new List<string>();

                for (int i = 0; i < archiveStores.Length; i++)
                {
                    databaseIds.Add(archiveStores[i].DatabaseId);
                }

                searchOptions.DBIds = databaseIds.ToArray();
                Trace.WriteLine(string.Format("Added {0} dbs to search options", databaseIds.Count), CATEGORY);

                Trace.WriteLine("Starting search..", CATEGORY);
                this.bulkExport.Find(searchOptions, userIds, this.cultureName, out queryIDGuid, false);
                this.bulkExport.PopulateResultsDataTable();
                Trace.WriteLine("Populated results data table", CATEGORY);

            }
            catch (WebException) // handle the service being offline
            {
                // Sets the worker thread's UI culture to the recorded language so the resource
                // string below is formatted in the same language as the UI.
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(this.cultureName);
                e.Result = string.Format(Properties.Resources.Error_URLConnectionFailed, bulkExport.ConnectionDetails.ArchiverUrl);
                this.bulkExport.HitCount = 0;
            }
            catch (Exception ex)
            {
                // Other failures show their own message in the same error box.
                Trace.WriteLine(string.Format("ERROR: {0}", ex),CATEGORY);
                e.Result = ex.Message;
                this.bulkExport.HitCount = 0;
            }
            Trace.WriteLine("Event_bwSearch_DoWork - End", CATEGORY);
        }

        /// <summary>
        /// Runs on the UI thread after DoWork. A cancelled run skips result handling but still
        /// restores the cursor, Find and the flag.
        /// </summary>
        private void Event_bwSearch_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Trace.WriteLine("Event_bwSearch_RunWorkerCompleted() - Start", CATEGORY);
            try
            {
                if (!e.Cancelled)   //operation was completed
                {
                    Trace.WriteLine("Set datagridview datasource to null", CATEGORY);
                    // Unbinds the grid before any rebinding, so a search with no hits leaves the
                    // grid empty.
                    this.dgvResults.DataSource = null;
                    if (this.bulkExport.HitCount > 0)
                    {
                        Trace.WriteLine("More than 0 results found. Populating listview..", CATEGORY);
                        //Only worry about reloading the listview if more than 0 results are returned
                        this.PopulateListView();

                        //If a new search is done, reset back to the first page
                        if (this.searchCriteriaChanged)
                        {
                            this.pageNavResults.GotoFirstPage();
                        }

                        Trace.WriteLine("Set number of pages..", CATEGORY);
                        // Page count is HitCount divided by PAGESIZE, rounded up. For example, 250
                        // hits leave a remainder of 50 and give 3 pages, 200 hits give 2 pages,
                        // and any count below 100 gives 1 page.
                        if (this.bulkExport.HitCount < PAGESIZE)
                        {
                            this.pageNavResults.Pages = 1;
                        }
                        else
                        {
                            this.pageNavResults.Pages = this.bulkExport.HitCount % PAGESIZE == 0 ? (int)(this.bulkExport.HitCount / PAGESIZE) : (int)(this.bulkExport.HitCount / PAGESIZE) + 1;
                        }
                        
                        Trace.WriteLine("Set result label..", CATEGORY);
                        this.pageNavResults.Enabled = true;
                        this.lblResult.Text = string.Format(Properties.Resources.Result, this.bulkExport.HitCount);
                        
                        Trace.WriteLine("Throw on wizardbuttonchangeevent..", CATEGORY);
                        // Next is enabled only on this branch, so the wizard can move on only when
                        // there are hits.
                        parentWizard.OnWizardButtonChangeEvent(this, new WizardButtonChangeEventArgs(new WizardButtons(WizardButton.BackEnabled, WizardButton.NextEnabled, WizardButton.CancelEnabled)));
                    }
                    else
                    {
                        Trace.WriteLine("No results found. Set label text.", CATEGORY);
                        this.lblResult.Text = Properties.Resources.NoResult;

                        Trace.WriteLine("Throw OnWizardButtonChangeEvent...", CATEGORY);
                        parentWizard.OnWizardButtonChangeEvent(this, new WizardButtonChangeEventArgs(new WizardButtons(WizardButton.BackEnabled, WizardButton.NextDisabled, WizardButton.CancelEnabled)));
                        this.pageNavResults.Enabled = false;
                        this.pageNavResults.Pages = 1;
                        // Only DoWork's catch blocks set e.Result, so the error box appears only
                        // after a failure, not for an ordinary empty result.
                        if (e.Result != null && !string.IsNullOrEmpty(e.Result.ToString()))
                        {
                            LANDETRO.Common.Win.Localization.MessageBox.Show(this, e.Result.ToString(), Properties.Resources.FrmImportExport, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }

                Trace.WriteLine("Set default cursor..", CATEGORY);
                this.Cursor = Cursors.Default;
                this.dgvResults.Cursor = Cursors.Default;
                
                Trace.WriteLine("Enable btnFind..", CATEGORY);
                this.btnFind.Enabled = true;

                // Cleared so that a later page flip or sort keeps its page instead of returning to
                // page 1.
                this.searchCriteriaChanged = false;
            }
            catch (Exception ex)
            {
                // A failure while binding or paging restores the cursor and Find and leaves Next
                // disabled.
                Trace.WriteLine(string.Format("ERROR: {0}", ex),CATEGORY);
                this.Cursor = Cursors.Default;
                this.dgvResults.Cursor = Cursors.Default;
                this.btnFind.Enabled = true;
                parentWizard.OnWizardButtonChangeEvent(this, new WizardButtonChangeEventArgs(new WizardButtons(WizardButton.BackEnabled, WizardButton.NextDisabled, WizardButton.CancelEnabled)));
            }
            Trace.WriteLine("Event_bwSearch_RunWorkerCompleted() - End", CATEGORY);
        }

        private void Event_SimpleSearch_Load(object sender, EventArgs e)
        {
            this.ResetUI();
        }

        private void Event_txtSearch_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
                btnFind.PerformClick();
        }

        /// <summary>
        /// Each time the page becomes visible while the grid holds rows, the inputs are reset and
        /// the grid is unbound. Next stays disabled until a new search finds hits.
        /// </summary>
        private void Event_SimpleSearch_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible == true)
            {
                if (this.dgvResults.Rows != null && this.dgvResults.Rows.Count > 0)
                {
                    ResetUI();
                    this.dgvResults.DataSource = null;
                }
                this.pageNavResults.Enabled = false;
                parentWizard.OnWizardButtonChangeEvent(this, new WizardButtonChangeEventArgs(new WizardButtons(WizardButton.BackEnabled, WizardButton.NextDisabled, WizardButton.CancelEnabled)));
            }
        }

        /// <summary>
        /// Restores the default inputs. Because firstTimeLoading is already false, the TextChanged
        /// and CheckedChanged handlers these assignments raise mark the criteria as changed.
        /// </summary>
        private void ResetUI()
        {
            this.lblResult.Text = string.Empty;
            this.txtSearch.Text = string.Empty;
            this.btnFind.Enabled = false;
            this.chkAttachmentSearch.Checked = true;
            this.chkRestrictSearch.Checked = true;
            this.chkRestrictMailbox.Checked = false;
            this.txtMailbox.Text = string.Empty;
            this.users = new List<User>();
        }

        private void chkAttachmentSearch_CheckedChanged(object sender, EventArgs e)
        {
            // Marks the criteria as changed unless the constructor is still setting defaults.
            this.searchCriteriaChanged = !this.firstTimeLoading;
        }

        private void chkRestrictSearch_CheckedChanged(object sender, EventArgs e)
        {
            this.searchCriteriaChanged = !this.firstTimeLoading;
        }

        private void txtMailbox_TextChanged(object sender, EventArgs e)
        {
            this.searchCriteriaChanged = !this.firstTimeLoading;
        }

        /// <summary>
        /// The first header click takes its direction from the grid's current SortOrder. Later
        /// clicks on the same column reverse the direction, and a click on another column starts
        /// ascending. For example, a second click on column 5 after it set descending gives
        /// sentdate ascending. Column indexes 2 to 6 map to service field names, and every other
        /// index falls back to subject. The search then runs again without marking the criteria
        /// changed, so the current page is kept.
        /// </summary>
        private void Event_dgvResults_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (!sortMode)
            {
                sortMode = true;               
                if (dgvResults.Columns[e.ColumnIndex].DataGridView.SortOrder == SortOrder.Ascending)
                    sortAscending = true;
                else
                    sortAscending = false;
            }
            else
            {
                if (e.ColumnIndex == sortFieldIndex)
                    sortAscending = !sortAscending;
                else
                    sortAscending = true;
            }

            sortFieldIndex = e.ColumnIndex;

            switch (e.ColumnIndex)
            {
                case 2: this.sortField = "subject"; break;
                case 3: this.sortField = "xmlsender"; break;
                case 4: this.sortField = "xmlto"; break;
                case 5: this.sortField = "sentdate"; break;
                case 6: this.sortField = "msgsize"; break;
                default: this.sortField = "subject"; break;
            }

            Trace.WriteLine(string.Format("Sort mode enabled with the following search criteria: {0} {1}", dgvResults.Columns[e.ColumnIndex].DataGridView.SortOrder, sortField), CATEGORY);
            btnFind.PerformClick();

        }

        /// <summary>
        /// Clicks on the header row (RowIndex -1) are ignored. The link defaults to the mail view;
        /// calendar items and requests switch to the calendar view and pass the first selected user
        /// id, or an empty string when none is chosen. Any exception while reading the type keeps
        /// the mail view link. The form opens modally with the cookie and audit guid.
        /// </summary>
        private void Event_dgvResults_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex > -1)
            {
                // Reads cells by position in the clicked row (0, 1 and 7), not by column name, so
                // the column order of the results table must stay fixed.
                string link = string.Format("{0}/mailview.aspx?id={1}&connectionId={2}&seqGuid={3}", bulkExport.ConnectionDetails.ArchiverUrl, this.dgvResults.Rows[e.RowIndex].Cells[0].Value, this.dgvResults.Rows[e.RowIndex].Cells[1].Value, this.bulkExport.AuditGuid);
                string selectedUser = string.Empty;

                try
                {
                    if (this.users != null && this.users.Count > 0)
                    {
                        selectedUser = this.users[0].UserId;
                    }

                    if (this.dgvResults.Rows[e.RowIndex].Cells[7].Value != null)
                    {
                        ItemType type = (ItemType)this.dgvResults.Rows[e.RowIndex].Cells[7].Value;

                        if (type == ItemType.CalendarItem)
                        {
                            link = string.Format("{0}/calendarview.aspx?connectionId={1}&ID={2}&selectedUser={3}&seqGuid={4}", bulkExport.ConnectionDetails.ArchiverUrl, this.dgvResults.Rows[e.RowIndex].Cells[1].Value, this.dgvResults.Rows[e.RowIndex].Cells[0].Value, selectedUser, this.bulkExport.AuditGuid);
                        }
                        else if (type == ItemType.CalendarRequest)
                        {
                            link = string.Format("{0}/calendarview.aspx?connectionId={1}&ID={2}&selectedUser={3}&seqGuid={4}&calreq=true", bulkExport.ConnectionDetails.ArchiverUrl, this.dgvResults.Rows[e.RowIndex].Cells[1].Value, this.dgvResults.Rows[e.RowIndex].Cells[0].Value, selectedUser, this.bulkExport.AuditGuid);
                        }
                        
                    }
                }
                catch
                {
                    //type is not found so link = mailview.aspx
                }

                FrmMessage form = new FrmMessage();
                form.Text = Properties.Resources.FrmMessage;
                form.LocationUrl = new Uri(link);
                form.Cookie = this.bulkExport.Cookie;
                form.SeqGuid = this.bulkExport.AuditGuid;
                                                
                form.ShowDialog(this);
                form.Dispose();

            }
        }

        /// <summary>
        /// Does nothing when the range is not a key in positions. Otherwise the shared tooltip on
        /// txtMailbox shows the user's DisplayName as its title and Name as its text.
        /// </summary>
        private void ShowDisplayNameToolTip(TextBoxRange selectedRange)
        {
            // One tooltip serves every click, so each click replaces the text it shows.
            ToolTip toolTip = this.mailboxToolTip ?? (this.mailboxToolTip = new ToolTip());
            User user = new User();
            
            if (positions.ContainsKey(selectedRange))
            {
                user = positions[selectedRange];

                toolTip.AutomaticDelay = 150;
                toolTip.ReshowDelay = 5000;
                toolTip.ToolTipIcon = ToolTipIcon.Info;
                toolTip.ToolTipTitle = user.DisplayName;
                toolTip.SetToolTip(this.txtMailbox, user.Name);
            }
        }

        /// <summary>
        /// Widens the selection from the caret to the quote-delimited name around it. toPos is the
        /// first quote at or after the caret, as an absolute index, or the text length if none;
        /// fromPos is the last quote before the caret, or 0. For example, with text 'Ann'; 'Bob'
        /// and the caret at 9, toPos is 11 and fromPos is 7. That selects 'Bob' (length 5), which
        /// has no ';', so the tooltip is looked up for range (8, 14). A selection containing ';' or
        /// shorter than 2 characters is collapsed instead.
        /// </summary>
        private void Event_txtMailbox_Click(object sender, EventArgs e)
        {
            int toPos = this.txtMailbox.Text.Substring(this.txtMailbox.SelectionStart).IndexOf("'");
            int fromPos = this.txtMailbox.Text.Substring(0, this.txtMailbox.SelectionStart).LastIndexOf("'");
            toPos = (toPos == -1 ? this.txtMailbox.Text.Length : toPos + this.txtMailbox.SelectionStart);
            fromPos = (fromPos == -1 ? 0 : fromPos);
            
            this.txtMailbox.SelectionStart = fromPos;
            this.txtMailbox.SelectionLength = toPos - fromPos + 1;

            if (this.txtMailbox.SelectedText.Contains(";") || this.txtMailbox.SelectedText.Length < 2)
            {
                this.txtMailbox.SelectionLength = 0;
            }
            else
            {
                TextBoxRange selectedRange = new TextBoxRange((this.txtMailbox.SelectionStart == 0 ? 0 : this.txtMailbox.SelectionStart + 1), this.txtMailbox.SelectionStart + this.txtMailbox.SelectionLength + 2);
                this.Cursor = Cursors.Default;
                ShowDisplayNameToolTip(selectedRange);
            }
        }
    }

    /// <summary>
    /// Pairs the display name with the alt text that GetDisplayName returns for a grid cell. The
    /// parameterless constructor gives two empty strings.
    /// </summary>
    public class UserDetails
    {
        private string displayName;
        private string altText;

        public UserDetails()
        {
            displayName = string.Empty;
            altText = string.Empty;
        }

        public UserDetails(string displayName, string altText)
        {
            this.displayName = displayName;
            this.altText = altText;
        }

        public string DisplayName { get { return displayName; } set { displayName = value; } }
        public string AltText { get { return altText; } set { altText = value; } }
    }
}
