/*
 * Runs the advanced search page of an export wizard. The user builds rows of include and exclude
 * criteria, picks archive stores and mailboxes, and this control turns those choices into one
 * search options object that a background worker sends through the shared export object. When the
 * control loads, a loader worker reads the clause definitions for the saved UI culture. Only after
 * that worker completes is the first criteria row added and the add buttons enabled. Find checks
 * each row, collects fields, range fields, tags and folders, resolves folder names to ids, applies
 * paging and sorting, and starts the search worker; when it completes, the grid is filled, the
 * page count is set and the wizard buttons are switched. Page flips and column-header clicks both
 * re-run the search through Find, and searchCriteriaChanged decides whether paging starts again at
 * page 1.
 */
namespace MArcImportExport.BulkExport
{
    #region Namespace Imports

    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Threading;
    using System.Web;
    using System.Windows.Forms;

    using LANDETRO.Common.Win.Localization;

    using MArcImportExport.Properties;

    using MessageBox = LANDETRO.Common.Win.Localization.MessageBox;

    #endregion

    /// <summary>
    /// Advanced Search
    /// </summary>
    public partial class Advanced : UserControl
    {
        #region Data Members

        /// <summary>
        /// Format for the ArgumentException message that PopulateListView throws when a required
        /// hidden column is missing. The column name fills {0}, so a missing MessageID column gives
        /// the text dgvResults.Columns["MessageID"].
        /// </summary>
        private const string DgvResultsParamFormat = @"dgvResults.Columns[""{0}""]";
        /// <summary>
        /// Names of the results-table columns that PopulateListView requires and then hides. They
        /// stay in the bound data, so each row keeps its identifiers even though the user never
        /// sees these columns.
        /// </summary>
        private const string MessageIdColumnName = "MessageID";
        private const string DatabaseIdColumnName = "DatabaseID";
        private const string ItemTypeColumnName = "ItemType";
        /// <summary>
        /// Mailboxes chosen in FrmUsers. ResetUI replaces this with an empty list, and Find turns
        /// it into user ids only while chkMailbox is ticked.
        /// </summary>
        private List<MarcSearch.User> users;
        /// <summary>
        /// Archive stores chosen in FrmArchiveStores. This list is used only while the
        /// selective-stores option is on; a null or empty list then keeps Find disabled and also
        /// fails validation.
        /// </summary>
        private List<MarcStore.ConnectionName> stores;
        /// <summary>
        /// Wizard page that hosts this control; every change to the Back, Next and Cancel buttons
        /// goes through its OnWizardButtonChangeEvent.
        /// </summary>
        private UCMasterWizardPage parent;
        /// <summary>
        /// Shared export object that owns the search service, the results table, the hit count, the
        /// cookie and the connection details. Both the UI thread and the search worker call into
        /// it.
        /// </summary>
        private BulkExport bulkExport;
        /// <summary>
        /// Clause definitions that the loader worker reads and that each new SearchControl
        /// receives. They are not available until that worker finishes, which is why ResetUI keeps
        /// the add buttons disabled until its completion handler runs.
        /// </summary>
        private Clauses searchClauses;
        /// <summary>
        /// UI culture name taken on the UI thread in the constructor. The worker threads use it to
        /// load clauses, to pass to Find, and to restore the culture before they read a localized
        /// error message.
        /// </summary>
        private string cultureName;
        /// <summary>
        /// Category tag passed to the Trace.WriteLine calls in this control, so their trace lines
        /// can be filtered together.
        /// </summary>
        private const string CATEGORY = "BET_AdvancedSearch";

        /// <summary>
        /// This is the hits per page sent to the server and the page size of the pager.
        /// </summary>
        private const int PAGESIZE = 100;
        /// <summary>
        /// One-based number of the page currently shown. Find turns it into a hit offset and resets
        /// it to 1 whenever the criteria have changed; the page navigator sets it before it re-runs
        /// the search.
        /// </summary>
        private int pageNo = 1;
        /// <summary>
        /// Height of the criteria panel saved when the panel is collapsed, and restored the next
        /// time it is shown.
        /// </summary>
        private int tempSearchCriteriaHeight;
        /// <summary>
        /// Set when a criterion, store or mailbox option changes. It makes the next Find start at
        /// page 1 and makes the completed search send the navigator back to its first page. Every
        /// completed search clears it.
        /// </summary>
        private bool searchCriteriaChanged;
        /// <summary>
        /// The change handlers set searchCriteriaChanged to the inverse of this flag, so while it
        /// is false every change marks the criteria as changed.
        /// </summary>
        private bool firstTimeLoading;
        /// <summary>
        /// False until the first column-header click. While it is false, each search sorts newest
        /// first by sent date; once it is true, the field and direction below are sent instead.
        /// </summary>
        private bool sortMode;
        private bool sortAscending;
        /// <summary>
        /// Server-side sort field name, chosen from the index of the clicked column rather than
        /// from the header text.
        /// </summary>
        private string sortField = string.Empty;
        /// <summary>
        /// Index of the last clicked sort column, -1 before any click. A second click on the same
        /// index reverses the direction, and a click on a different index sorts ascending.
        /// </summary>
        private int sortFieldIndex = -1;
        
        // This is to hold the display name details for one or more users in the text box
        private Dictionary<TextBoxRange, MarcSearch.User> positions;
        /// <summary>
        /// Tooltip for the names in txtMailbox. It stays null until the first click on a name and
        /// is created by ShowDisplayNameToolTip.
        /// </summary>
        private ToolTip mailboxToolTip;
        #endregion

        /// <summary>
        /// Initializes a new instance of the Advanced class
        /// </summary>
        /// <param name="parent">The parent</param>
        /// <param name="exporter">The exporter</param>
        public Advanced(UCMasterWizardPage parent, BulkExport exporter)
        {
            // InitializeComponent has to run first, because the designer controls must exist
            // before any field assignment or event handler touches them.
            this.InitializeComponent();
            this.parent = parent;
            this.bulkExport = exporter;
            this.searchCriteriaChanged = false;
            // With firstTimeLoading false, each change handler that reads it sets
            // searchCriteriaChanged to true.
            this.firstTimeLoading = false;
            // The culture is read here, on the UI thread, because worker threads need not share
            // it. Clauses.Load, Find and the WebException handler all use this saved name instead
            // of their own thread's culture.
            this.cultureName = Thread.CurrentThread.CurrentUICulture.ToString();
        }

        /// <summary>
        /// Search error types
        /// </summary>
        private enum SearchErrorType
        {
            /// <summary>
            /// Results of validation in Find. Only None lets the search start. Each check writes
            /// the same variable and nothing sets it back to None, so the problem reported is the
            /// last one found.
            /// </summary>
            None = 0,
            InvalidSearchCriteria = 1,
            InvalidFolderSearchNoOrMultipleMailboxes = 2,
            InvalidFolderName = 3,
            CannotSearchWithMoreThanOneFolder = 4,
        }

        /// <summary>
        /// This function gets the folder Ids.
        /// </summary>
        /// <param name="folderOpt"> An array of folder(s) to be searched.</param>
        /// <returns>An array of Ids.</returns>
        public string[] GetFolderIds(MarcSearch.FolderOpt[] folderOpt)
        {
            // Stays null if the service call throws. Find then treats the null list as folder
            // names that do not exist.
            string[] folderIds = null;
            try
            {
                Trace.WriteLine("Get Folder Ids >>", CATEGORY);
                // Resolves the folder options without naming a user. Find calls this only when
                // mailbox restriction is ticked but the user list is empty.
                folderIds = this.bulkExport.SearchService.GetFolderIds(folderOpt);
                Trace.WriteLine("Get Folder Ids >> Successful ", CATEGORY);
            }
            catch (Exception ex)
            {
                // The exception is traced and not rethrown, so a service failure reaches the user
                // as the invalid-folder-name message from Find.
                Trace.WriteLine("Error: Getting Folder Ids. " + ex.ToString(), CATEGORY);
            }

            return folderIds;
        }

        /// <summary>
        /// This function gets the folder Ids for one user.
        /// </summary>
        /// <param name="folderOpt"> An array of folder(s) to be searched.</param>
        /// <param name="userGuid">User guid to to get folder ids from.</param>
        /// <returns>An array of Ids.</returns>
        public string[] GetFolderIds(MarcSearch.FolderOpt[] folderOpt, string userGuid)
        {
            // Same contract as the overload above: null if the service call fails.
            string[] folderIds = null;
            try
            {
                Trace.WriteLine("Get Folder Ids >>", CATEGORY);
                // Resolves folder options inside one mailbox. Find calls this when exactly one
                // mailbox is selected and passes that user's UserId as userGuid.
                folderIds = this.bulkExport.SearchService.GetFolderIdsForUser(folderOpt, userGuid);
                Trace.WriteLine("Get Folder Ids >> Successful ", CATEGORY);
            }
            catch (Exception ex)
            {
                // The exception is swallowed here as well, so the caller sees only a null result.
                Trace.WriteLine("Error: Getting Folder Ids. " + ex.ToString(), CATEGORY);
            }

            return folderIds;
        }

        /// <summary>
        /// UpdateLoadingStatusTo
        /// </summary>
        /// <param name="loading">If set to true </param>
        public void UpdateLoadingStatusTo(bool loading)
        {
            this.Cursor = loading ? Cursors.WaitCursor : Cursors.Default;
        }
        #region Events

        /// <summary>
        /// Add Search Control
        /// </summary>
        /// <param name="panel">A panel</param>
        private void AddSearchControl(Panel panel)
        {
            // Each new row gets this page, the shared export object and the loaded clause
            // definitions. Host records which panel (include or exclude) the row sits in, and
            // Event_sc_ControlChanged relies on it to act on the right list.
            SearchControl sc = new SearchControl(this, this.bulkExport, this.searchClauses);
            sc.Host = panel;
            // Rows stack vertically. The first sits at the top, and each later row goes one row
            // height below the current last control. With rows 30 pixels high, the second row
            // lands at 0 + 30 = 30 and the third at 30 + 30 = 60.
            if (panel.Controls.Count == 0)
            {
                sc.Top = 0;
            }
            else
            {
                sc.Top = panel.Controls[panel.Controls.Count - 1].Top + sc.Height;
            }

            // The page subscribes to each row, so the Add, Remove, Change and KeyDown actions of
            // that row reach Event_sc_ControlChanged. Both row removal and Reset unsubscribe
            // again.
            sc.ControlChanged += new SearchControl.ControlChangedEventHandler(this.Event_sc_ControlChanged);
            // After the row is added, the first row of the panel gets EnableRemove set, even when
            // it is the only row.
            panel.Controls.Add(sc);
            ((SearchControl)panel.Controls[0]).EnableRemove = true;
        }

        /// <summary>
        /// This function populates the datagridview
        /// </summary>
        private void PopulateListView()
        {
            // Binds the grid to the table that the search worker filled. The columns checked below
            // come from that table, so the checks must follow the binding.
            this.dgvResults.DataSource = this.bulkExport.ResultsDataTable;

            // Each required column must exist. If one is missing, an ArgumentException naming it
            // is thrown, and any column after it in this sequence stays visible.
            if (this.dgvResults.Columns[MessageIdColumnName] == null)
            {
                throw new ArgumentException(string.Format(DgvResultsParamFormat, MessageIdColumnName));
            }
            
            this.dgvResults.Columns[MessageIdColumnName].Visible = false;

            if (this.dgvResults.Columns[DatabaseIdColumnName] == null)
            {
                throw new ArgumentException(string.Format(DgvResultsParamFormat, DatabaseIdColumnName));
            }
            
            this.dgvResults.Columns[DatabaseIdColumnName].Visible = false;

            if (this.dgvResults.Columns[ItemTypeColumnName] == null)
            {
                throw new ArgumentException(string.Format(DgvResultsParamFormat, ItemTypeColumnName));
            }
            
            this.dgvResults.Columns[ItemTypeColumnName].Visible = false;

            // Each row's sender and recipient cells hold a stored value that GetDisplayName turns
            // into a display name, and its alternative text becomes the cell tooltip. Cells are
            // found by the localized column names from Resources. A grid with no rows skips the
            // loop.
            UserDetails userDetails = null;
            if (this.dgvResults.Rows.Count != 0)
            {
                // Loop through rows and get the display name
                for (int i = 0; i < this.dgvResults.Rows.Count; i++)
                {
                    userDetails = this.bulkExport.GetDisplayName(this.dgvResults.Rows[i].Cells[Resources.BET_Sender].Value.ToString());
                    this.dgvResults.Rows[i].Cells[Resources.BET_Sender].Value = userDetails.DisplayName;
                    this.dgvResults.Rows[i].Cells[Resources.BET_Sender].ToolTipText = userDetails.AltText;

                    userDetails = this.bulkExport.GetDisplayName(this.dgvResults.Rows[i].Cells[Resources.BET_Recipients].Value.ToString());
                    this.dgvResults.Rows[i].Cells[Resources.BET_Recipients].Value = userDetails.DisplayName;
                    this.dgvResults.Rows[i].Cells[Resources.BET_Recipients].ToolTipText = userDetails.AltText;
                }
            }
        }

        /// <summary>
        /// Update Find button if there are any stores
        /// </summary>
        private void UpdateFindButton()
        {
            // Find is enabled when all stores are chosen, or when selective stores are chosen and
            // at least one is picked. For example, selecting the selective option while no stores
            // are picked leaves Find disabled until the store dialog returns a choice.
            this.btnFind.Enabled = this.rbAllArchiveStores.Checked ||
                         (this.rbSelectiveArchiveStores.Checked && this.stores != null && this.stores.Count > 0);
        }

        /// <summary>
        /// Display the tool tip for Name
        /// </summary>
        /// <param name="selectedRange">Selected Range</param>
        private void ShowDisplayNameToolTip(TextBoxRange selectedRange)
        {
            // One tooltip serves every click, so each click replaces the text it shows.
            ToolTip toolTip = this.mailboxToolTip ?? (this.mailboxToolTip = new ToolTip());
            // Placeholder replaced by the user stored for the clicked range. A range with no entry
            // in positions leaves the tooltip as it was.
            MarcSearch.User currentUser = new MarcSearch.User();
        
            // positions is filled by FrmUsers.ParseUsers when mailboxes are chosen, so the range
            // built in Event_txtMailbox_Click has to match the keys stored there.
            if (this.positions.ContainsKey(selectedRange))
            {
                currentUser = this.positions[selectedRange];
            
                // The tip appears after 150 ms. Its title is the user's display name and its text
                // is the user's Name, and it is attached to the whole txtMailbox rather than to
                // the clicked name.
                toolTip.AutomaticDelay = 150;
                toolTip.ReshowDelay = 5000;
                toolTip.ToolTipIcon = ToolTipIcon.Info;
                toolTip.ToolTipTitle = currentUser.DisplayName;
                toolTip.SetToolTip(this.txtMailbox, currentUser.Name);
            }
        }

        /// <summary>
        /// Event_sc_ControlChanged
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event args</param>
        private void Event_sc_ControlChanged(object sender, SearchControlEventsArgs e)
        {
            // Host gives the panel of the row that raised the event, so add and remove act on the
            // same include or exclude list.
            Panel panel = (Panel)((SearchControl)sender).Host;
            switch (e.Action)
            {
                // Add puts the new row at the end of the same panel, not next to the row that
                // asked for it.
                case SearchControlAction.Add:
                    this.AddSearchControl(panel);
                    break;
                // Remove unsubscribes the row first so it raises nothing more, takes it out of the
                // panel, and then restacks the rows that remain.
                case SearchControlAction.Remove:
                    int newIndex = panel.Controls.IndexOfKey(((SearchControl)sender).Name) - 1;
                    if (newIndex < 0)
                    {
                        newIndex = 0;
                    }

                    ((SearchControl)sender).ControlChanged -= new SearchControl.ControlChangedEventHandler(this.Event_sc_ControlChanged);
                    // RemoveByKey matches on Name, so each row in a panel needs a distinct Name
                    // for the right one to be removed.
                    panel.Controls.RemoveByKey(((SearchControl)sender).Name);
                    for (int i = 0; i < panel.Controls.Count; i++)
                    {
                        // Restacks the rows with no gaps: each row's Top becomes its index times
                        // its height. Removing the middle of three 30-pixel rows moves the last
                        // one from 60 to 30.
                        panel.Controls[i].Top = i * panel.Controls[i].Height;
                    }

                    break;
                // A change only marks the criteria as changed, so the next search starts again at
                // page 1.
                case SearchControlAction.Change:
                    this.searchCriteriaChanged = true;
                    break;
                // Pressing the key in a row runs a search through Find, just as a click on the
                // button would.
                case SearchControlAction.KeyDown:
                    this.btnFind.PerformClick();
                    break;
                // Load needs no action on this page.
                case SearchControlAction.Load:
                    break;
            }
        }

        /// <summary>
        /// Event_btnSearchCollapse_Click
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event args</param>
        private void Event_btnSearchCollapse_Click(object sender, EventArgs e)
        {
            // The button text holds the current state, so the handler compares it with both
            // resource strings. Text that matches neither string does nothing.
            if (string.Equals(this.btnSearchCollapse.Text, Resources.BET_ShowSearch))
            {
                this.btnSearchCollapse.Text = Resources.BET_HideSearch;
                // Showing restores the height saved at the last hide.
                this.scSearch.SplitterDistance = this.tempSearchCriteriaHeight;
            }
            else if (string.Equals(this.btnSearchCollapse.Text, Resources.BET_HideSearch))
            {
                this.btnSearchCollapse.Text = Resources.BET_ShowSearch;
                // The panel height is saved before collapsing so that showing can bring back the
                // same split; the splitter then moves to 25 pixels.
                this.tempSearchCriteriaHeight = this.scSearch.Panel1.Height;
                this.scSearch.SplitterDistance = 25;
            }
        }

        /// <summary>
        /// Event arg
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arg</param>
        private void Event_chkMailbox_CheckedChanged(object sender, EventArgs e)
        {
            // The mailbox text box and picker button follow the checkbox. Unticking it greys both,
            // and Find then ignores the selected users.
            this.txtMailbox.Enabled = this.chkMailbox.Checked;
            this.btnMailboxes.Enabled = this.txtMailbox.Enabled;

            // Mark as searchcriteriachanged only if the form is not loaded.
            // This will disable the reset to the first page whenever we search after the first time
            this.searchCriteriaChanged = !this.firstTimeLoading;
        }

        /// <summary>
        /// lblArchiveStores_LickClicked
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arg</param>
        private void Event_lblArchiveStores_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The using block disposes the dialog when it closes. Passing the current stores lets
            // the dialog start from the previous selection.
            using (FrmArchiveStores frmStore = new FrmArchiveStores(this.bulkExport))
            {
                if (this.stores != null)
                {
                    frmStore.SelectedArchiveStores = this.stores;
                }
                
                // Only OK replaces the selection. Cancelling keeps the old list, and the label
                // then shows the count of the new list.
                if (frmStore.ShowDialog(this) == DialogResult.OK)
                {
                    this.stores = frmStore.SelectedArchiveStores;

                    this.lblArchiveStores.Text = string.Format(Resources.BET_SelectedStores, this.stores.Count);
                }
            }

            // The criteria are marked as changed whatever the dialog returned, and Find is
            // re-evaluated because the number of stores may have changed.
            this.searchCriteriaChanged = !this.firstTimeLoading;
            this.UpdateFindButton();
        }

        /// <summary>
        /// rbSelectiveArchiveStroes_CheckedChange
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event args</param>
        private void Event_rbSelectiveArchiveStores_CheckedChanged(object sender, EventArgs e)
        {
            // The store link works only while the selective option is on, and Find is re-checked
            // because an empty selection must disable it.
            this.lblArchiveStores.Enabled = this.rbSelectiveArchiveStores.Checked;
            this.UpdateFindButton();
        }

        /// <summary>
        /// Event_btnMailboxes_Click
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event args</param>
        private void Event_btnMailboxes_Click(object sender, EventArgs e)
        {
            // The dialog opens with the current user list and is disposed by the using block.
            using (FrmUsers frmUsers = new FrmUsers(this.bulkExport))
            {
                frmUsers.SelectedUsers = this.users;

                if (frmUsers.ShowDialog(this) == DialogResult.OK)
                {
                    // With at least one user chosen, the list is kept and ParseUsers builds both
                    // the text box text and the positions map that the name tooltips look up.
                    if ((frmUsers.SelectedUsers != null) && (frmUsers.SelectedUsers.Count > 0))
                    {
                        this.btnFind.Enabled = true;
                        this.users = frmUsers.SelectedUsers;
                        this.txtMailbox.Text = FrmUsers.ParseUsers(this.users, out this.positions);
                    }
                    else
                    {
                        // OK with no users clears the text, disables the picker and unticks
                        // chkMailbox. Unticking raises Event_chkMailbox_CheckedChanged, which
                        // disables the text box too. users keeps its earlier list, but Find
                        // ignores it while the box is unticked.
                        this.btnFind.Enabled = true;
                        this.txtMailbox.Text = string.Empty;
                        this.btnMailboxes.Enabled = false;
                        this.chkMailbox.Checked = false;
                    }

                    // After OK, focus goes to Find so the user can start the search straight away.
                    this.btnFind.Focus();
                }
            }
        }

        /// <summary>
        /// Resets the search By deleting all the form
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event args</param>
        private void Event_btnReset_Click(object sender, EventArgs e)
        {
            // Reset leaves one fresh include row and no exclude rows; the cursor is restored at
            // the end.
            this.Cursor = Cursors.WaitCursor;

            // Remove events for include search controls and then remove the search controls
            for (int i = 0; i < this.pnlSearchInclude.Controls.Count; i++)
            {
                ((SearchControl)this.pnlSearchInclude.Controls[i]).RemoveOnControlChanged(new SearchControl.ControlChangedEventHandler(this.Event_sc_ControlChanged));
            }

            // Handlers are removed before Clear so the discarded rows stop calling back into this
            // page.
            this.pnlSearchInclude.Controls.Clear();
            // A single new include row replaces the cleared ones, so the include list is never
            // left empty.
            this.AddSearchControl(this.pnlSearchInclude);

            // Remove events for exclude search controls and then remove the search controls
            for (int i = 0; i < this.pnlSearchExclude.Controls.Count; i++)
            {
                ((SearchControl)this.pnlSearchExclude.Controls[i]).RemoveOnControlChanged(new SearchControl.ControlChangedEventHandler(this.Event_sc_ControlChanged));
            }

            // The exclude panel is left with no rows at all.
            this.pnlSearchExclude.Controls.Clear();

            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Find Button
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arg</param>
        private void Event_btnFind_Click(object sender, EventArgs e)
        {
            try
            {
                // Holds only the last validation problem found; the search starts only if it is
                // still None at the end.
                SearchErrorType error = SearchErrorType.None;
                // Receives the output of the integer checks; its value is never read.
                double parsedNumber = 0;
                // Counts include folder rows that gave a folder option, for the rule that AND mode
                // allows only one folder.
                int folderSearchNumber = 0;
                // Both cursors go to waiting here. Every error branch below restores them, and the
                // search completion restores them after a search.
                this.Cursor = Cursors.WaitCursor;
                this.dgvResults.Cursor = Cursors.WaitCursor;

                MarcSearch.SearchOptions searchOptions = new MarcSearch.SearchOptions();

                // Checks if we should restrict search to any of the mailboxes. If not checked, is disabled, or less than one
                // mailbox selected, will not restrict the search
                Trace.WriteLine("Setting Restrict Search..", CATEGORY);
                
                #region Restrict Search Checkbox Settings (searchOptions.RestrictSearch)
              
                // The restriction flag is copied straight from the checkbox.
                searchOptions.RestrictSearch = this.chkRestrictSearch.Checked;
              
                #endregion

                #region Search Archive Stores

                Trace.WriteLine("Setting Archive Stores..", CATEGORY);

                // Null means every archive store; the search worker then asks the export object
                // for the full list.
                MarcStore.ConnectionName[] archiveStores = null;

                // With selective stores, a missing or empty list is treated as invalid criteria.
                if (this.rbSelectiveArchiveStores.Checked)
                {
                    if (this.stores != null && this.stores.Count != 0)
                    {
                        archiveStores = this.stores.ToArray();
                    }                        
                    else
                    {
                        error = SearchErrorType.InvalidSearchCriteria;
                    }
                }
                #endregion

                #region Page hits

                Trace.WriteLine("Setting paging...", CATEGORY);

                // Get hits per page
                searchOptions.HitsPerPage = PAGESIZE;
                
                // If search criteria changed, then reset
                if (this.searchCriteriaChanged)
                {
                    // A changed query goes back to page 1, even if the navigator showed a later
                    // page.
                    this.pageNo = 1;
                }

                // Converts the one-based page to the number of hits to skip. Page 3 gives (3 - 1)
                // * 100 = 200, so the server skips the first 200 hits.
                searchOptions.HitOffset = (this.pageNo - 1) * PAGESIZE;

                #endregion

                // All folder lists
                List<MarcSearch.FolderOpt> folderSearch = new List<MarcSearch.FolderOpt>();
                // Include folders go to folderSearch and exclude folders to folderSearchNot; their
                // names are resolved to ids later.
                List<MarcSearch.FolderOpt> folderSearchNot = new List<MarcSearch.FolderOpt>();

                // Field Options
                List<MarcSearch.FieldOpt> searchResultList = new List<MarcSearch.FieldOpt>();

                // Range Field Options
                List<MarcSearch.RangeFieldOpt> rangeSearchResultList = new List<MarcSearch.RangeFieldOpt>();

                // Search Query include and not include tags
                List<MarcSearch.Tag> tagSearch = new List<MarcSearch.Tag>();
                // Include tags and exclude tags are kept apart, because they end up in the Tags
                // and NotTags of the query.
                List<MarcSearch.Tag> tagSearchNot = new List<MarcSearch.Tag>();

                Trace.WriteLine("Check if we shall AND or OR the include criteria...", CATEGORY);
                // The first entry of cmbInclude (index 0) joins include criteria with AND, and any
                // other selection joins them with OR. Exclude criteria always use ANDNOT instead.
                MarcSearch.booleanflag_t toggleBoolFlag =
                    this.cmbInclude.SelectedIndex == 0 ?
                    MarcSearch.booleanflag_t.AND
                    : MarcSearch.booleanflag_t.OR;

                // Only one spam tag is allowed in the include list and one in the exclude list; a
                // second spam tag with a value fails validation.
                bool singleSpamTag = false, singleSpamTagNot = false;
                Trace.WriteLine("Building query..", CATEGORY);
                Trace.WriteLine("Setting include conditions", CATEGORY);

                #region Include conditions
                // Each include row is handled by its lower-cased ControlType. Rows with an empty
                // type are skipped, and a type that no case names adds nothing.
                for (int i = 0; i < this.pnlSearchInclude.Controls.Count; i++)
                {
                    SearchControl currSearchControl = (SearchControl)this.pnlSearchInclude.Controls[i];
                    if (!string.IsNullOrEmpty(currSearchControl.ControlType))
                    {
                        switch (currSearchControl.ControlType.ToLowerInvariant())
                        {
                            case "generic text":
                                // Text criteria must not be blank. A row that returns no field
                                // option is skipped without an error.
                                if (!string.IsNullOrWhiteSpace(currSearchControl.QueryTextBoxText))
                                {
                                    MarcSearch.FieldOpt tempFieldOpt = currSearchControl.Field;
                                    if (tempFieldOpt != null)
                                    {
                                        tempFieldOpt.boolop = toggleBoolFlag;

                                        searchResultList.Add(tempFieldOpt);
                                    }
                                }
                                else
                                {
                                    error = SearchErrorType.InvalidSearchCriteria;
                                }

                                break;
                            case "generic integer":
                            case "generic datetime":
                                // Check if string is empty or have a valid interger if this is an integer
                                if (string.Equals(currSearchControl.ControlType.ToLowerInvariant(), "generic integer"))
                                {
                                    // Integer criteria must be non-blank and parse as a double in
                                    // the current culture. The parsed value in parsedNumber is
                                    // discarded, so this check only validates. Date criteria are
                                    // not checked here.
                                    if (string.IsNullOrWhiteSpace(currSearchControl.QueryTextBoxText))
                                    {
                                        error = SearchErrorType.InvalidSearchCriteria;
                                    }
                                    else if (!double.TryParse(currSearchControl.QueryTextBoxText, out parsedNumber))
                                    {
                                        error = SearchErrorType.InvalidSearchCriteria;
                                    }
                                }

                                // Integer and date rows both add their range option when the row
                                // provides one, even after an integer check failed, because the
                                // error only stops the search later.
                                MarcSearch.RangeFieldOpt tempRangeFieldOpt = currSearchControl.RangeField;
                                if (tempRangeFieldOpt != null)
                                {
                                    tempRangeFieldOpt.boolop = toggleBoolFlag;

                                    rangeSearchResultList.Add(tempRangeFieldOpt);
                                }

                                break;
                            case "generic folder":
                                // A folder row needs text. Its folder option is added here, and
                                // the name is turned into an id only after all rows are read.
                                if (!string.IsNullOrWhiteSpace(currSearchControl.QueryTextBoxText))
                                {
                                    MarcSearch.FolderOpt tempFolderOpt = currSearchControl.FolderField;
                                    if (tempFolderOpt != null)
                                    {
                                        folderSearch.Add(tempFolderOpt);

                                        // checking validity of and/or search for folders
                                        folderSearchNumber++;
                                        // AND mode allows only one folder. For example, two folder
                                        // rows under AND bring the count to 2 and set the error;
                                        // under OR any number of folders is accepted.
                                        if (folderSearchNumber > 1 && toggleBoolFlag == MarcSearch.booleanflag_t.AND)
                                        {
                                            error = SearchErrorType.CannotSearchWithMoreThanOneFolder;
                                        }
                                    }
                                }
                                else
                                {
                                    error = SearchErrorType.InvalidSearchCriteria;
                                }

                                break;
                            case "personal label":
                                // Label rows need a selection in their combo; an empty one is
                                // invalid, and a row that returns no tag is skipped.
                                if (!currSearchControl.LabelComboEmpty)
                                {
                                    MarcSearch.Tag tempPersonalLabel = currSearchControl.PersonalLabel;
                                    if (tempPersonalLabel != null)
                                    {
                                        tagSearch.Add(tempPersonalLabel);
                                    }
                                }
                                else
                                {
                                    error = SearchErrorType.InvalidSearchCriteria;
                                }

                                break;
                            case "global label":
                                // Global labels follow the same rule as personal labels and go
                                // into the same include tag list.
                                if (!currSearchControl.LabelComboEmpty)
                                {
                                    MarcSearch.Tag tempGlobalLabel = currSearchControl.GlobalLabel;
                                    if (tempGlobalLabel != null)
                                    {                                        
                                        tagSearch.Add(tempGlobalLabel);
                                    }
                                }
                                else
                                {
                                    error = SearchErrorType.InvalidSearchCriteria;
                                }

                                break;
                            case "spam tag":
                                // Spam tag rows have no emptiness check; a row with no tag is
                                // skipped, and only the one-tag limit can fail.
                                MarcSearch.Tag tempSpamTag = currSearchControl.SpamTag;
                                if (tempSpamTag != null)
                                {
                                    if (!singleSpamTag)
                                    {
                                        tagSearch.Add(tempSpamTag);
                                        singleSpamTag = true;
                                    }
                                    else
                                    {
                                        error = SearchErrorType.InvalidSearchCriteria;
                                        Trace.WriteLine("WARNING: Cannot search with more than one spam tag", CATEGORY);
                                    }
                                }

                                break;
                            case "retention label":
                                // Retention labels follow the label rule and join the include
                                // tags.
                                if (!currSearchControl.LabelComboEmpty)
                                {
                                    MarcSearch.Tag tempRetentionLabel = currSearchControl.RetentionLabel;
                                    if (tempRetentionLabel != null)
                                    {
                                        tagSearch.Add(tempRetentionLabel);
                                    }
                                }
                                else
                                {
                                    error = SearchErrorType.InvalidSearchCriteria;
                                }

                                break;
                            case "has attachments":
                                // Unlike label rows, an empty selection here adds nothing and sets
                                // no error. A selected value becomes a field option joined like
                                // the text criteria.
                                if (!currSearchControl.LabelComboEmpty)
                                {
                                    MarcSearch.FieldOpt tempFieldOpt = currSearchControl.Field;
                                    if (tempFieldOpt != null)
                                    {
                                        tempFieldOpt.boolop = toggleBoolFlag;

                                        searchResultList.Add(tempFieldOpt);
                                    }
                                }

                                break;
                        }
                    }
                }
                #endregion

                Trace.WriteLine("Setting Exclude conditions..", CATEGORY);

                #region Exclude conditions
                // Exclude rows mirror the include loop with three differences: every field uses
                // ANDNOT, folders go to folderSearchNot with no one-folder limit, and tags go to
                // tagSearchNot.
                for (int i = 0; i < this.pnlSearchExclude.Controls.Count; i++)
                {
                    SearchControl currSearchControl =
                        (SearchControl)this.pnlSearchExclude.Controls[i];

                    if (!string.IsNullOrEmpty(currSearchControl.ControlType))
                    {
                        switch (currSearchControl.ControlType.ToLowerInvariant())
                        {
                            case "generic text":
                                if (!string.IsNullOrWhiteSpace(currSearchControl.QueryTextBoxText))
                                {
                                    MarcSearch.FieldOpt tempFieldOpt = currSearchControl.Field;
                                    if (tempFieldOpt != null)
                                    {
                                        // Exclude criteria are always ANDNOT, whatever cmbInclude
                                        // shows.
                                        tempFieldOpt.boolop = MarcSearch.booleanflag_t.ANDNOT;
                                        searchResultList.Add(tempFieldOpt);
                                    }
                                }
                                else
                                {
                                    error = SearchErrorType.InvalidSearchCriteria;
                                }

                                break;
                            case "generic integer":
                            case "generic datetime":
                                // Check if string is empty or have a valid interger if this is an integer
                                if (string.Equals(currSearchControl.ControlType.ToLowerInvariant(), "generic integer"))
                                {
                                    if (string.IsNullOrWhiteSpace(currSearchControl.QueryTextBoxText))
                                    {
                                        error = SearchErrorType.InvalidSearchCriteria;
                                    }
                                    else if (!double.TryParse(currSearchControl.QueryTextBoxText, out parsedNumber))
                                    {
                                        error = SearchErrorType.InvalidSearchCriteria;
                                    }
                                }

                                // As with include rows, the range option is added whether or not
                                // the integer check passed.
                                MarcSearch.RangeFieldOpt tempRangeFieldOpt = currSearchControl.RangeField;
                                if (tempRangeFieldOpt != null)
                                {
                                    tempRangeFieldOpt.boolop = MarcSearch.booleanflag_t.ANDNOT;
                                    rangeSearchResultList.Add(tempRangeFieldOpt);
                                }

                                break;
                            case "generic folder":
                                if (!string.IsNullOrWhiteSpace(currSearchControl.QueryTextBoxText))
                                {
                                    MarcSearch.FolderOpt tempFolderOpt = currSearchControl.FolderField;
                                    if (tempFolderOpt != null)
                                    {
                                        // Any number of exclude folders is accepted, in both AND
                                        // and OR mode.
                                        folderSearchNot.Add(tempFolderOpt);
                                    }
                                }
                                else
                                {
                                    error = SearchErrorType.InvalidSearchCriteria;
                                }

                                break;
                            case "personal label":
                                if (!currSearchControl.LabelComboEmpty)
                                {
                                    MarcSearch.Tag tempPersonalLabel = currSearchControl.PersonalLabel;
                                    if (tempPersonalLabel != null)
                                    {
                                        tagSearchNot.Add(tempPersonalLabel);
                                    }
                                }
                                else
                                {
                                    error = SearchErrorType.InvalidSearchCriteria;
                                }

                                break;
                            case "global label":
                                if (!currSearchControl.LabelComboEmpty)
                                {
                                    MarcSearch.Tag tempGlobalLabel = currSearchControl.GlobalLabel;
                                    if (tempGlobalLabel != null)
                                    {
                                        tagSearchNot.Add(tempGlobalLabel);
                                    }
                                }
                                else
                                {
                                    error = SearchErrorType.InvalidSearchCriteria;
                                }

                                break;
                            case "spam tag":
                                MarcSearch.Tag tempSpamTag = currSearchControl.SpamTag;
                                if (tempSpamTag != null)
                                {
                                    // A separate flag applies the one-spam-tag limit to the
                                    // exclude list.
                                    if (!singleSpamTagNot)
                                    {
                                        tagSearchNot.Add(tempSpamTag);
                                        singleSpamTagNot = true;
                                    }
                                    else
                                    {
                                        error = SearchErrorType.InvalidSearchCriteria;
                                        Trace.WriteLine("WARNING: Cannot search with more than one spam tag", CATEGORY);
                                    }
                                }

                                break;
                            case "retention label":
                                if (!currSearchControl.LabelComboEmpty)
                                {
                                    MarcSearch.Tag tempRetentionLabel = currSearchControl.RetentionLabel;
                                    if (tempRetentionLabel != null)
                                    {
                                        tagSearchNot.Add(tempRetentionLabel);
                                    }
                                }
                                else
                                {
                                    error = SearchErrorType.InvalidSearchCriteria;
                                }

                                break;
                            case "has attachments":
                                if (!currSearchControl.LabelComboEmpty)
                                {
                                    MarcSearch.FieldOpt tempFieldOpt = currSearchControl.Field;
                                    if (tempFieldOpt != null)
                                    {
                                        // Attachment exclusions use ANDNOT, and an empty selection
                                        // is skipped without an error, as it is for include rows.
                                        tempFieldOpt.boolop = MarcSearch.booleanflag_t.ANDNOT;

                                        searchResultList.Add(tempFieldOpt);
                                    }
                                }

                                break;
                        }
                    }
                }
            #endregion

                // Fields and RangeFields are set only when at least one entry exists; otherwise
                // SearchOptions keeps their default values.
                if (searchResultList.Count > 0)
                {
                    searchOptions.Fields = searchResultList.ToArray();
                }

                if (rangeSearchResultList.Count > 0)
                {
                    searchOptions.RangeFields = rangeSearchResultList.ToArray();
                }

                Trace.WriteLine("Adding folders and tags..", CATEGORY);
                // A query object is created as soon as there are include tags; Or is true only for
                // the second entry of cmbInclude.
                if (tagSearch.Count > 0)
                {
                    searchOptions.SearchQuery = new MarcSearch.SearchQuery();
                    searchOptions.SearchQuery.Or = this.cmbInclude.SelectedIndex == 1;
                    searchOptions.SearchQuery.Tags = tagSearch.ToArray();
                }

                if (tagSearchNot.Count > 0)
                {
                    // When there are only exclude tags, the query object is created here instead.
                    if (searchOptions.SearchQuery == null)
                    {
                        searchOptions.SearchQuery = new MarcSearch.SearchQuery();
                        searchOptions.SearchQuery.Or = this.cmbInclude.SelectedIndex == 1;
                    }

                    searchOptions.SearchQuery.NotTags = tagSearchNot.ToArray();
                }

                #region Mailboxes
                string[] mailboxes = null;
                // Mailbox ids are built only while the box is ticked and a list exists. An empty
                // list gives a zero-length array rather than null, and that difference matters to
                // the folder checks below.
                if ((this.chkMailbox.Checked) && (this.users != null))
                {
                    Trace.WriteLine(string.Format("Checking mailboxes...Number of users: {0}", this.users.Count), CATEGORY);

                    mailboxes = new string[this.users.Count];

                    for (int i = 0; i < this.users.Count; i++)
                    {
                        mailboxes[i] = this.users[i].UserId;
                    }

                    Trace.WriteLine(string.Format("Mailboxes count: {0}", mailboxes.Length), CATEGORY);
                }
                #endregion

                Trace.WriteLine("Settings folder options include", CATEGORY);
                #region Folder Options

                // Folder names must be resolved for one mailbox at a time. Null mailboxes (box
                // unticked) fail, one mailbox uses the per-user lookup, a zero-length array uses
                // the lookup without a user, and more than one mailbox fails.
                if (folderSearch.Count > 0)
                {
                    // Starts as an array of nulls sized to the folder count. If no lookup replaces
                    // it, it passes the length check below, but in those cases error is already
                    // set and nothing sets it back to None.
                    string[] folderList = new string[folderSearch.Count];
                    
                    #region Get folder ID For mailbox
                    if (mailboxes != null)
                    {
                        if (this.chkMailbox.Checked)
                        {
                            if (mailboxes.Length == 1)
                            {
                                folderList = this.GetFolderIds(folderSearch.ToArray(), mailboxes[0]);
                            }

                            if (mailboxes.Length == 0)
                            {
                                folderList = this.GetFolderIds(folderSearch.ToArray());
                            }

                            if (mailboxes.Length > 1)
                            {
                                error = SearchErrorType.InvalidFolderSearchNoOrMultipleMailboxes;
                            }
                        }
                        else
                        {
                            error = SearchErrorType.InvalidFolderSearchNoOrMultipleMailboxes;
                        }
                    }
                    else
                    {
                        error = SearchErrorType.InvalidFolderSearchNoOrMultipleMailboxes;
                    }
                    #endregion

                    // A folders-only search still needs a query object to carry the folder ids.
                    if (searchOptions.SearchQuery == null)
                    {
                        searchOptions.SearchQuery = new MarcSearch.SearchQuery();
                    }

                    // A null result (the service call failed) or an empty result means the folder
                    // names were not found. This overrides any earlier error.
                    if (folderList != null && folderList.Length > 0)
                    {
                        searchOptions.SearchQuery.Folders = folderList;
                    }
                    else
                    {
                        error = SearchErrorType.InvalidFolderName;
                    }
                }

                Trace.WriteLine("Settings folder options exclude", CATEGORY);
                // Exclude folders follow the same mailbox rules, and their ids go to NotFolders.
                if (folderSearchNot.Count > 0)
                {
                    string[] folderListNot = new string[folderSearchNot.Count];

                    #region Get Folder ID For mailbox
                    if (mailboxes != null)
                    {
                        if (this.chkMailbox.Checked)
                        {
                            if (mailboxes.Length == 1)
                            {
                                folderListNot = this.GetFolderIds(folderSearchNot.ToArray(), mailboxes[0]);
                            }

                            if (mailboxes.Length == 0)
                            {
                                folderListNot = this.GetFolderIds(folderSearchNot.ToArray());
                            }

                            if (mailboxes.Length > 1)
                            {
                                error = SearchErrorType.InvalidFolderSearchNoOrMultipleMailboxes;
                            }
                        }
                        else
                        {
                            error = SearchErrorType.InvalidFolderSearchNoOrMultipleMailboxes;
                        }
                    }
                    else
                    {
                        error = SearchErrorType.InvalidFolderSearchNoOrMultipleMailboxes;
                    }
                    #endregion

                    if (searchOptions.SearchQuery == null)
                    {
                        searchOptions.SearchQuery = new MarcSearch.SearchQuery();
                    }

                    if (folderListNot != null && folderListNot.Length > 0)
                    {
                        searchOptions.SearchQuery.NotFolders = folderListNot;
                    }
                    else
                    {
                        error = SearchErrorType.InvalidFolderName;
                    }
                }
                #endregion

                #region Search Options
                // The query object is always present when the search is sent, even when no tags or
                // folders were given.
                if (searchOptions.SearchQuery == null)
                {
                    searchOptions.SearchQuery = new MarcSearch.SearchQuery();
                }
              
                // Or is set again so that a query created only for folders, or created just above,
                // also carries the include mode.
                searchOptions.SearchQuery.Or = this.cmbInclude.SelectedIndex == 1;
              
                #endregion

                Trace.WriteLine("Checking if ok to proceed to search", CATEGORY);

                #region Validation of search parameters

                // Only None starts the worker. Each other case shows its localized message,
                // restores both cursors and leaves the wizard buttons alone.
                switch (error)
                {
                    case SearchErrorType.None:
                        Trace.WriteLine("Proceeding to search..", CATEGORY);
                        #region Settings for sorting
                        this.lblResult.Text = Resources.Searching;
                        
                        // After a header click, the chosen field and direction are sent; otherwise
                        // results come newest first by sent date.
                        if (this.sortMode)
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

                        Trace.WriteLine("Sort mode set..", CATEGORY);
                        #endregion

                        #region Setting for background worker
                        Trace.WriteLine("Setting UI", CATEGORY);
                        // Back and Next are disabled while the search runs, and Cancel stays
                        // enabled; the completion handler sets them again.
                        this.parent.OnWizardButtonChangeEvent(
                            this,
                            new WizardButtonChangeEventArgs(new WizardButtons(WizardButton.BackDisabled, WizardButton.NextDisabled, WizardButton.CancelEnabled)));

                        // The navigator and Find are disabled during the search, and the
                        // completion handler re-enables Find.
                        this.pageNavResults.Enabled = false;
                        this.btnFind.Enabled = false;
                       
                        // The export object creates its results table before the worker fills it,
                        // and PopulateListView later binds the grid to that table.
                        this.bulkExport.CreateResultsDataTable();
                        
                        Trace.WriteLine("Settings saved.", CATEGORY);

                        // The worker gets the options, the chosen stores (null for all) and the
                        // mailbox ids in one object.
                        this.bwSearch.RunWorkerAsync(new SearchParameters(searchOptions, archiveStores, mailboxes));
                        Trace.WriteLine("Search running...", CATEGORY);
                        #endregion

                        break;
                    // Folder searches need exactly one mailbox, or a ticked mailbox box with an
                    // empty list.
                    case SearchErrorType.InvalidFolderSearchNoOrMultipleMailboxes:
                        Trace.WriteLine("You cannot search for emails in folders for multiple or no mailboxes. Aborting search.", CATEGORY);
                        MessageBox.Show(
                            this,
                            Resources.Error_FolderSearchMultipleMailboxes,
                            Resources.Caption_BET_AdvancedSearch,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                        this.Cursor = Cursors.Default;
                        this.dgvResults.Cursor = Cursors.Default;
                        break;
                    // Reached when the folder lookup returned nothing, including when the service
                    // call failed.
                    case SearchErrorType.InvalidFolderName:
                        Trace.WriteLine("Specified folder name(s) do not exist. Aborting search.", CATEGORY);
                        MessageBox.Show(
                            this,
                            Resources.Error_FolderNameDoesNotExist,
                            Resources.Caption_BET_AdvancedSearch,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                        this.Cursor = Cursors.Default;
                        this.dgvResults.Cursor = Cursors.Default;
                        break;
                    case SearchErrorType.InvalidSearchCriteria:
                        Trace.WriteLine("One of the criteria is invalid or empty. Aborting search.", CATEGORY);
                        MessageBox.Show(
                            this,
                            Resources.Error_InvalidEmptySearchConditions,
                            Resources.Caption_BET_AdvancedSearch,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                        this.Cursor = Cursors.Default;
                        this.dgvResults.Cursor = Cursors.Default;
                        break;
                    case SearchErrorType.CannotSearchWithMoreThanOneFolder:
                        Trace.WriteLine("More than one Folder / Folder/Subfolder criteria. Aborting search.", CATEGORY);
                        MessageBox.Show(
                            this,
                            Resources.Error_CannotSearchWithMoreThanOneFolder,
                            Resources.Caption_BET_AdvancedSearch,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                        this.Cursor = Cursors.Default;
                        this.dgvResults.Cursor = Cursors.Default;
                        break;
                }
                #endregion
            }
            catch(Exception ex)
            {
                // The error is traced with this control's category and rethrown to the caller of
                // the handler.
                Trace.WriteLine(string.Format("Error: {0}", ex), CATEGORY);
                throw;
            }
        }

        /// <summary>
        /// Event_bwLoad_DoWork
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event args</param>
        private void Event_bwLoad_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            Trace.WriteLine("Event_bwLoad_DoWork - Start", CATEGORY);

            #region try
            try
            {
                // Runs on the worker thread and loads the clause definitions for the culture saved
                // at construction.
                this.searchClauses = new Clauses();
                this.searchClauses.Load(this.cultureName);
            }
            #region catch
            catch (Exception ex)
            {
                // A failure is only traced. The completion handler still runs and adds the first
                // row with whatever searchClauses holds.
                Trace.WriteLine(string.Format("Error: {0}", ex.ToString()), CATEGORY);
            }
            #endregion
            #endregion

            Trace.WriteLine("Event_bwLoad_DoWork - End", CATEGORY);
        }

        /// <summary>
        /// Event_bwLoad_RunWorkerCompleted
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event args</param>
        private void Event_bwLoad_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // Runs after the loader finishes: it adds the first include row and re-enables Find,
            // the mailbox picker and both add buttons that ResetUI disabled.
            this.AddSearchControl(this.pnlSearchInclude);
            this.btnFind.Enabled = true;
            //// All controls are now loaded. Proceed to search button to search any active archive stores
            this.Cursor = Cursors.Default;
            this.btnMailboxes.Enabled = true;
            // Toolbar items are found by their Name keys set in the designer.
            this.tbrInclude.Items["btnAddInclude"].Enabled = true;
            this.tbrExclude.Items["btnAddExclude"].Enabled = true;
        }

        /// <summary>
        /// Event_bwSearch_DoWork
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event args</param>
        private void Event_bwSearch_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            if (!e.Cancel)
            {
                // The argument is the object built by Find; any other value makes the worker do
                // nothing and leaves e.Result null.
                SearchParameters param = e.Argument as SearchParameters;

                if (param != null)
                {
                    Guid seqGuid;

                    #region Start the search
                    try
                    {
                        // Get Database IDs from the selected Archive Stores
                        if (param.ArchiveStores == null)
                        {
                            // Null stores mean all stores, so the full list is fetched here on the
                            // worker thread.
                            param.ArchiveStores = this.bulkExport.GetArchiveStoresList();
                        }

                        List<string> databaseIdList = new List<string>();

                        // The search is sent with the database id of each store; for example, two
                        // stores give a two-entry DBIds array.
                        for (int i = 0; i < param.ArchiveStores.Length; i++)
                        {
                            databaseIdList.Add(param.ArchiveStores[i].DatabaseId);
                        }

                        param.SOptions.DBIds = databaseIdList.ToArray();
                        
                        // Find runs with the options, the mailbox ids and the saved culture, and
                        // PopulateResultsDataTable then fills the table that the grid binds to.
                        this.bulkExport.Find(param.SOptions, param.Mailboxes, this.cultureName, out seqGuid, false);
                        this.bulkExport.PopulateResultsDataTable();
                        // An empty string marks success. A WebException stores a localized message
                        // instead, and any other exception its own message.
                        e.Result = string.Empty;
                    }
                    #region catch WebException
                    catch (System.Net.WebException)
                    {
                        // The worker thread's UI culture is set to the saved one before the
                        // resource is read, so the message uses the user's language and names the
                        // archiver URL.
                        Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(this.cultureName);
                        e.Result = string.Format(Resources.Error_URLConnectionFailed, this.bulkExport.ConnectionDetails.ArchiverUrl);
                        // A zero hit count sends the completion handler down the no-results path,
                        // where it shows this message.
                        this.bulkExport.HitCount = 0;
                    }
                    #endregion

                    #region catch Exception
                    catch (Exception ex)
                    {
                        Trace.WriteLine(string.Format("Error while searching and populating results: {0}", ex.ToString()), CATEGORY);
                        // Other errors pass their own message through e.Result and also zero the
                        // hit count.
                        e.Result = ex.Message;
                        this.bulkExport.HitCount = 0;
                    }
                    #endregion
                    #endregion
                }
            }
        }

        /// <summary>
        /// Event_bwSearch_RunWorkerCompleted
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event args</param>
        private void Event_bwSearch_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // The grid is unbound before it is refilled, so the old rows disappear whatever the
            // outcome.
            if (!e.Cancelled)
            {
                this.dgvResults.DataSource = null;
                
                // Results and the Next button appear only with at least one hit.
                if (this.bulkExport.HitCount > 0)
                {
                    // Searching for emails is successful with atleast 1 result
                    // If searchCriteria changed, then reset to page 1
                    if (this.searchCriteriaChanged)
                    {
                        // The navigator returns to the first page only when the criteria changed;
                        // a page flip or a sort keeps the current page.
                        this.pageNavResults.SetStartPage();
                        this.pageNavResults.GotoFirstPage();
                    }

                    this.PopulateListView();

                    // Set number of pages based on hit count
                    if (this.bulkExport.HitCount < PAGESIZE)
                    {
                        // Fewer than 100 hits fit on one page.
                        this.pageNavResults.Pages = 1;
                    }
                    else
                    {
                        // Page count is the ceiling of HitCount / PAGESIZE. For example, 250 hits
                        // give 3 pages, 300 give exactly 3, and 100 give 1.
                        this.pageNavResults.Pages = (this.bulkExport.HitCount % PAGESIZE) == 0 ? (int)(this.bulkExport.HitCount / PAGESIZE) : (int)(this.bulkExport.HitCount / PAGESIZE) + 1;
                    }

                    // Enable the controls
                    this.pageNavResults.Enabled = true;
                    // The result label shows the total hit count, not just the rows on this page.
                    this.lblResult.Text = string.Format(Resources.Result, this.bulkExport.HitCount);

                    // Enable Back and Next buttons in Wizard
                    this.parent.OnWizardButtonChangeEvent(
                        this,
                        new WizardButtonChangeEventArgs(new WizardButtons(WizardButton.BackEnabled, WizardButton.NextEnabled, WizardButton.CancelEnabled)));
                }
                else
                {
                    // No results so show a message
                    this.lblResult.Text = Resources.NoResult;
                    // Let's disable the Next button on the wizard
                    this.parent.OnWizardButtonChangeEvent(
                    this,
                    new WizardButtonChangeEventArgs(new WizardButtons(WizardButton.BackEnabled, WizardButton.NextDisabled, WizardButton.CancelEnabled)));

                    // With no hits the navigator is disabled and reset to a single page.
                    this.pageNavResults.Enabled = false;
                    this.pageNavResults.Pages = 1;

                    // We need to display a message to the user what the error is about
                    // Instead of just displaying no results, 
                    // we should tell what the error is. E.g. Cannot find archive store or Cannot connect to web service
                    if (e.Result != null)
                    {
                        // Only a non-empty message is shown. A plain empty result shows just the
                        // no-result text.
                        if (!string.IsNullOrEmpty(e.Result.ToString()))
                        {
                            // The error is shown in a dialog under the FrmImportExport caption.
                            MessageBox.Show(this, e.Result.ToString(), Resources.FrmImportExport, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }
            }
        
            // Runs after every outcome, a cancelled one included: both cursors are restored, the
            // changed flag is cleared and Find is enabled again.
            this.Cursor = Cursors.Default;
            this.dgvResults.Cursor = Cursors.Default;
            this.searchCriteriaChanged = false;
            this.btnFind.Enabled = true;
        }

        /// <summary>
        /// Event_Advanced_Load
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event args</param>
        private void Event_Advanced_Load(object sender, EventArgs e)
        {
            // Each load resets the page and starts the clause loader.
            this.ResetUI();
        }
        
        /// <summary>
        /// Resets all controls to default value
        /// </summary>
        private void ResetUI()
        {
            // The wait cursor stays until the loader's completion handler restores it.
            this.Cursor = Cursors.WaitCursor;
            // Setting these checkboxes and radio buttons raises their change handlers, which mark
            // the criteria as changed and re-check Find.
            this.chkRestrictSearch.Checked = true;
            this.chkMailbox.Checked = false;
            this.rbAllArchiveStores.Checked = true;
            this.btnFind.Focus();

            // Reset Mailboxes
            this.txtMailbox.Text = string.Empty;
            // A fresh empty list replaces the chosen users; positions keeps whatever it held.
            this.users = new List<MarcSearch.User>();
            this.btnMailboxes.Enabled = false;
            this.chkMailbox.Checked = false;

            // Update whether search controls are visible or not
            this.btnSearchCollapse.Text = Resources.BET_HideSearch;

            // Reset Archive Stores
            this.rbAllArchiveStores.Checked = true;
            // The store link is disabled because the all-stores option is on, and its text shows
            // zero selected stores.
            this.lblArchiveStores.Enabled = false;
            this.lblArchiveStores.Text = string.Format(
                                            Resources.BET_SelectedStores,
                                            "0");

            // Blank result text for search results
            this.lblResult.Text = string.Empty;

            // Reset pagenav
            this.pageNavResults.ResetText();
            // The navigator text comes from Resources after ResetText clears it.
            this.pageNavResults.PageText = Resources.PageNavString;

            // Disable the add search buttons first before we load our control. Once loaded, the buttons are re-enabled
            this.tbrInclude.Items["btnAddInclude"].Enabled = false;
            // Both add buttons stay disabled until the loader's completion handler re-enables
            // them, so no row is created before the clauses exist.
            this.tbrExclude.Items["btnAddExclude"].Enabled = false;

            // Run the BackgroundWorker
            this.bwLoad.RunWorkerAsync();
        }

        /// <summary>
        /// Event_Advanced_VisibleChanged
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event args</param>
        private void Event_Advanced_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                // Runs each time the control becomes visible; an empty include combo defaults to
                // its first entry, which is AND.
                if (this.Visible)
                {
                    if (this.cmbInclude.SelectedItem == null)
                    {
                        this.cmbInclude.SelectedIndex = 0;
                    }
                
                    // If earlier results exist, all rows are cleared and the UI reset, which
                    // reloads clauses and adds one fresh include row; the grid is then unbound.
                    if (this.dgvResults.Rows != null && this.dgvResults.Rows.Count > 0)
                    {
                        this.pnlSearchInclude.Controls.Clear();
                        this.pnlSearchExclude.Controls.Clear();
                        this.ResetUI();
                        this.dgvResults.DataSource = null;
                    }

                    // Next stays disabled until a new search returns hits.
                    this.pageNavResults.Enabled = false;
                    this.parent.OnWizardButtonChangeEvent(
                        this,
                        new WizardButtonChangeEventArgs(new WizardButtons(WizardButton.BackEnabled, WizardButton.NextDisabled, WizardButton.CancelEnabled)));
                }
            }
            #region catch
            catch (Exception ex)
            {
                // Errors are traced without this control's category.
                Trace.WriteLine(ex.ToString());
            }
            #endregion
        }
        
        /// <summary>
        /// Event_pageNavResults_PageFlipped
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event args</param>
        private void Event_pageNavResults_PageFlipped(object sender, PageNavigationArgs e)
        {
            // The new page is stored and Find re-runs. The criteria flag is untouched, so Find
            // keeps this page rather than resetting to 1.
            this.pageNo = e.CurrentPage;
            this.btnFind.PerformClick();
        }

        /// <summary>
        /// Event_rbAllArchiveStores_CheckedChanged
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event args</param>
        private void Event_rbAllArchiveStores_CheckedChanged(object sender, System.EventArgs e)
        {
            // Mark as searchcriteriachanged only if the form is not loaded.
            // This will disable the reset to the first page whenever we search after the first time
            this.searchCriteriaChanged = !this.firstTimeLoading;
        }

        /// <summary>
        /// Event_chkRestrictSearch_CheckedChanged
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event args</param>
        private void Event_chkRestrictSearch_CheckedChanged(object sender, EventArgs e)
        {
            // Mark as searchcriteriachanged only if the form is not loaded.
            // This will disable the reset to the first page whenever we search after the first time
            this.searchCriteriaChanged = !this.firstTimeLoading;
        }

        /// <summary>
        /// Event_pnlSearchControls_ControlAdded
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event args</param>
        private void Event_pnlSearchControls_ControlAdded(object sender, ControlEventArgs e)
        {
            // Mark as searchcriteriachanged only if the form is not loaded.
            // This will disable the reset to the first page whenever we search after the first time
            this.searchCriteriaChanged = !this.firstTimeLoading;
        }
  
        /// <summary>
        /// Triggers search when header column is clicked
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arg</param>
        private void Event_dgvResults_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Check first status
            if (!this.sortMode)
            {
                // On the first header click, the direction comes from the grid's current
                // SortOrder; Columns[i].DataGridView is the grid itself, so this reads the sort
                // order of the whole grid.
                this.sortMode = true;

                // Check what was the previous sort order
                if (this.dgvResults.Columns[e.ColumnIndex].DataGridView.SortOrder
                        == System.Windows.Forms.SortOrder.Ascending)
                {
                    this.sortAscending = true;
                }
                else
                {
                    this.sortAscending = false;
                }               
            }
            else
            {
                // Later clicks reverse the direction on the same column and sort ascending on a
                // new one. For example, clicking column 5 twice gives ascending and then
                // descending.
                if (e.ColumnIndex == this.sortFieldIndex)
                {
                    this.sortAscending = !this.sortAscending;
                }
                else
                {
                    this.sortAscending = true;
                }
            }

            // Change sorting field
            this.sortFieldIndex = e.ColumnIndex;

            // Change sorting field
            switch (e.ColumnIndex)
            {
                // Column indexes map to server field names, so this depends on the column order of
                // the results table. For example, index 5 selects sentdate and index 6 selects
                // msgsize.
                case 2: // subject
                    this.sortField = "subject";
                    break;
                case 3: // from
                    // this is to make it compatible with the new STWS code
                    this.sortField = "xmlsender";
                    break;
                case 4: // to
                    // this is to make it compatible with the new STWS code
                    this.sortField = "xmlto";
                    break;
                case 5: // date
                    this.sortField = "sentdate";
                    break;
                case 6: // size
                    this.sortField = "msgsize";
                    break;
                // Any other index, such as 0, 1 or 7, sorts by subject.
                default:
                    this.sortField = "subject"; // made subject the default one
                    break;
            }

            // After tracing, Find re-runs with the new sort. The criteria flag is untouched, so
            // the current page is kept.
            Trace.WriteLine(
                string.Format("Sort mode enabled with the following search criteria: {0} {1}",
                this.dgvResults.Columns[e.ColumnIndex].DataGridView.SortOrder, this.sortField), CATEGORY);

            // Do the search again
            this.btnFind.PerformClick();
        }

        /// <summary>
        /// Opens the message
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event args</param>
        private void Event_dgvResults_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A row index of -1 is the header row and opens nothing.
            if (e.RowIndex > -1)
            {
                // The message ID and connection ID are read from the first two cells of the clicked
                // row, so this depends on the results column order.
                string locationURL = string.Format(
                                        "{0}/mailview.aspx?id={1}&connectionId={2}&seqGuid={3}",
                                        this.bulkExport.ConnectionDetails.ArchiverUrl,
                                        this.dgvResults.Rows[e.RowIndex].Cells[0].Value,
                                        this.dgvResults.Rows[e.RowIndex].Cells[1].Value,
                                        this.bulkExport.AuditGuid);

                // The calendar views get the first chosen mailbox, or an empty string when none is
                // chosen.
                string user = string.Empty;
                //// Check users, if only one user, passed that user..else an empty string will
                //// tell message to use the default user
                if (this.users != null && this.users.Count > 0)
                {
                    user = this.users[0].UserId;
                }

                // The item type is read from the row's eighth cell. Only calendar items and
                // requests switch to calendarview, and every other type keeps mailview.
                if (this.dgvResults.Rows[e.RowIndex].Cells[7].Value != null)
                {
                    MarcSearch.ItemType itemType = (MarcSearch.ItemType)this.dgvResults.Rows[e.RowIndex].Cells[7].Value;

                    // Calendar items use calendarview with the connection id first and the message
                    // ID second, in the reverse order of mailview.
                    if (itemType == MarcSearch.ItemType.CalendarItem)
                    {
                        locationURL = string.Format(
                                        "{0}/calendarview.aspx?connectionId={1}&ID={2}&selectedUser={3}&seqGuid={4}",
                                        this.bulkExport.ConnectionDetails.ArchiverUrl,
                                        this.dgvResults.Rows[e.RowIndex].Cells[1].Value,
                                        this.dgvResults.Rows[e.RowIndex].Cells[0].Value,
                                        user,
                                        this.bulkExport.AuditGuid);
                    }
                    else if (itemType == MarcSearch.ItemType.CalendarRequest)
                    {
                        // Calendar requests use the same view and add calreq=true.
                        locationURL = string.Format(
                                        "{0}/calendarview.aspx?connectionId={1}&ID={2}&selectedUser={3}&seqGuid={4}&calreq=true",
                                        this.bulkExport.ConnectionDetails.ArchiverUrl,
                                        this.dgvResults.Rows[e.RowIndex].Cells[1].Value,
                                        this.dgvResults.Rows[e.RowIndex].Cells[0].Value,
                                        user,
                                        this.bulkExport.AuditGuid);
                    }
                }

                // The viewer opens modally with the export object's cookie and audit guid and is
                // disposed once it closes.
                FrmMessage frmMessage = new FrmMessage();
                frmMessage.Text = Resources.FrmMessage;

                // The built string is parsed as an absolute Uri before the viewer gets it.
                frmMessage.LocationUrl = new Uri(locationURL);
                frmMessage.Cookie = this.bulkExport.Cookie;
                frmMessage.SeqGuid = this.bulkExport.AuditGuid;

                frmMessage.ShowDialog(this);
                frmMessage.Dispose();
            }
        }

        /// <summary>
        /// Determines the cursor position for the name IN the TextBox
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arg</param>
        private void Event_txtMailbox_Click(object sender, EventArgs e)
        {
            // A click in empty text does nothing.
            if (!string.IsNullOrEmpty(this.txtMailbox.Text))
            {
                int cursorEnd, cursorStart;

                // Looks forward from the caret for the next quote and back for the previous one.
                // For the text 'Ann' with the caret at 2, the forward search finds index 2 and the
                // backward search finds index 0.
                cursorEnd = this.txtMailbox.Text.Substring(this.txtMailbox.SelectionStart).IndexOf("'");
                cursorStart = this.txtMailbox.Text.Substring(0, this.txtMailbox.SelectionStart).LastIndexOf("'");

                // A missing quote stretches the range to the end or the start of the text;
                // otherwise the forward offset becomes absolute, 2 + 2 = 4 in the example.
                cursorEnd = cursorEnd == -1 ? this.txtMailbox.Text.Length : cursorEnd + this.txtMailbox.SelectionStart;
                cursorStart = cursorStart == -1 ? 0 : cursorStart;

                this.txtMailbox.SelectionStart = cursorStart;
                // The length includes the closing quote, 4 - 0 + 1 = 5, so the whole 'Ann' is
                // selected.
                this.txtMailbox.SelectionLength = cursorEnd - cursorStart + 1;

                // A selection that spans a semicolon crosses two names, and one shorter than 2
                // characters holds no name; both clear the selection. With the caret at 0 in
                // 'Ann', the length is 0 - 0 + 1 = 1, so nothing is shown.
                if (this.txtMailbox.SelectedText.Contains(";") || this.txtMailbox.SelectedText.Length < 2)
                {
                    this.txtMailbox.SelectionLength = 0;
                    return;
                }

                // The lookup key moves the start one past the quote unless it is 0 and puts the
                // end two past the selection. For 'Ann' this gives 0 and 0 + 5 + 2 = 7.
                TextBoxRange selectedRange = new TextBoxRange(this.txtMailbox.SelectionStart == 0 ? 0 : this.txtMailbox.SelectionStart + 1, this.txtMailbox.SelectionStart + this.txtMailbox.SelectionLength + 2);
                // The default cursor is set before the tooltip is shown.
                this.Cursor = Cursors.Default;
                this.ShowDisplayNameToolTip(selectedRange);
            }
        }

        /// <summary>
        /// Event_btnAdd_Click
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event args</param>
        private void Event_btnAdd_Click(object sender, EventArgs e)
        {
            // Both toolbar add buttons share this handler.
            ToolStripButton tsbtn = sender as ToolStripButton;

            if (tsbtn != null)
            {
                // The owning toolbar's Name decides the panel: tbrInclude adds an include row, and
                // any other toolbar adds an exclude row.
                if (tsbtn.Owner.Name == "tbrInclude")
                {
                    this.AddSearchControl(this.pnlSearchInclude);
                }
                else
                {
                    this.AddSearchControl(this.pnlSearchExclude);
                }
            }
        }

        /// <summary>
        /// SearchParameter
        /// </summary>
        private class SearchParameters
        {
            /// <summary>
            /// Initializes a new instance of the SearchParameters class
            /// </summary>
            /// <param name="so">SearchOptions</param>
            /// <param name="archiveStores">Archive Stores</param>
            /// <param name="mailboxes">Mailboxes</param>
            public SearchParameters(MarcSearch.SearchOptions so, MarcStore.ConnectionName[] archiveStores, string[] mailboxes)
            {
                // Find uses this overload, so Culture stays null.
                this.SOptions = so;
                this.Mailboxes = mailboxes;
                this.ArchiveStores = archiveStores;
            }
          
            /// <summary>
            /// Initializes a new instance of the SearchParameters class
            /// </summary>
            /// <param name="so">SearchOptions</param>
            /// <param name="archiveStores">Archive Stores</param>
            /// <param name="mailboxes">Mailboxes</param>
            /// <param name="culture">Culture Name</param>
            public SearchParameters(MarcSearch.SearchOptions so, MarcStore.ConnectionName[] archiveStores, string[] mailboxes, string culture)
            {
                // This overload also records a culture name.
                this.SOptions = so;
                this.Mailboxes = mailboxes;
                this.ArchiveStores = archiveStores;
                this.Culture = culture;
            }

            /// <summary>
            /// Gets or sets stores
            /// </summary>
            public MarcSearch.SearchOptions SOptions { get; set; }

            /// <summary>
            /// Gets or sets archive stores
            /// </summary>
            public MarcStore.ConnectionName[] ArchiveStores { get; set; }

            /// <summary>
            /// Gets or sets mailboxes
            /// </summary>
            public string[] Mailboxes { get; set; }

            /// <summary>
            /// Gets or sets culture
            /// </summary>
            public string Culture { get; set; }
        }

        #endregion
    }
}
