using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using LANDETRO.Common.Win.Localization;
using MArcImportExport;
using MArcImportExport.MarcSearch;
using MArcImportExport.Properties;

namespace MArcImportExport.BulkExport
{
    public partial class FrmUsers : Form
    {
        #region Members
        #region Instance
        private const string CATEGORY = "BET_FrmUsers";
        
        //member: to store marcsearch session obj
        private BulkExport bulkExport;

        //string used to filter users
        private string query;

        //String containing culture language
        private string cultureName;

        //value of config parm:ReadAllusers : true or false. default value is false,
        private bool readAllUsers = false;

        //beginning of 1.5 changes: 
        //list of users whcih are currently added to users in textbox (before clicking Ok or update button)
        private List<User> currentUsers = null;
        
        //beginning of 1.5 changes: add to support highlighting user toolitip
        //the ranges are not to be editable and cannot be selected.
        private Dictionary<TextBoxRange, User> currentUserPositions;
        private ToolTip usersToolTip;
        //beginning of 1.5 changes:

        //list of users which is displayed in the gridview
        private List<User> users = null;

        //beginning of 1.5 changes: add to implement cancel button and save across sessions
        //list of users which were added
        private List<User> lastAddedUsers = null;
        //list of users which were deleted
        private List<User> lastDeletedUsers = null;
        //ending of 1.5 changes:

        /// <summary>
        /// Gets or sets the SelectedUsers.
        /// </summary>
        public List<User> SelectedUsers
        {
            get { return currentUsers; }
            // The setter keeps the caller's list itself rather than a copy, so edits made in this
            // dialog land in that list; this is why Cancel has to undo them.
            set { currentUsers = value; }
        }

        /// <summary>
        /// Sets the Query.
        /// </summary>
        /// <value>The Query.</value>
        public string Query
        {
            set { query = value; }
        }

        //class objects
        /// <summary>
        /// Gets the SelectedDisplayNames.
        /// </summary>
        public string SelectedDisplayNames
        {
            get
            {
                // Calling ParseUsers also rebuilds currentUserPositions and sets btnOk, so reading
                // this property changes form state.
                return this.ParseUsers(this.SelectedUsers);
            }
        }
        #endregion

        #endregion

        #region Constructor
        /// <summary>
        /// Constructor 
        /// </summary>
        /// <param name="bulkExport"></param>
        public FrmUsers(BulkExport bulkExport)
        {
            InitializeComponent();
            this.bulkExport = bulkExport;
            
            Trace.WriteLine("FrmUsers ctor: start", CATEGORY);

            //initialise
            users = new List<User>();
            currentUsers = new List<User>();

            //beginning of 1.5 changes: to implement cancel and save across sessions
            lastAddedUsers = new List<User>();
            lastDeletedUsers = new List<User>();
            currentUserPositions = new Dictionary<TextBoxRange, User>();
            //ending of 1.5 changes:

            //beginning of 1.5 changes: to verify if HTML tags are filtered or not
            this.cultureName = Thread.CurrentThread.CurrentUICulture.ToString();
            //ending of 1.5 changes:

            //beginning of 1.5 changes: to support cancelling of background worker
            this.bwAllUsers.WorkerSupportsCancellation = true;
            this.bwFilter.WorkerSupportsCancellation = true;
            //ending of 1.5 changes:

            //beginning of 1.5 changes: read config parm 'ReadAllUsers' to see if the background worker
            //should read all users or only a few users
            //button click to search users is disabled it is false;
            Settings settings = new Settings();
            try
            {
                // A value that will not convert is caught below and leaves readAllUsers false, and
                // then the all-users worker loads nothing.
                this.readAllUsers = Convert.ToBoolean(settings["ReadAllUsers"]);
                Trace.WriteLine(string.Format("ReadAllUsers: {0}",this.readAllUsers.ToString()), CATEGORY);
            }
            catch(Exception ex)
            {
                this.readAllUsers = false;
                Trace.WriteLine(string.Format("Failed to read ReadAllUsers.Settings as default FALSE: {0}",ex), CATEGORY);
            }
            //ending of 1.5 changes:

            this.localizationProvider1.ApplyCulture(FrmImportExport.PRODUCTCODE, FrmImportExport.CULTURE);

            Trace.WriteLine("FrmUsers ctor: end", CATEGORY);

        }
        #endregion

        #region Members to parse users and store positions of display names
        /// <summary>
        /// Builds the textbox text as "'name'; " per user and records each entry's range for
        /// tooltips and deletes. For "Ann" and "Bob" the text is "'Ann'; 'Bob'; " with ranges (0,7)
        /// and (8,14). An empty or null list gives an empty string and disables btnOk.
        /// </summary>
        public string ParseUsers(List<User> users)
        {
            string result = string.Empty;
            string temp = string.Empty;
            string singlequote = string.Empty;

            TextBoxRange pos = new TextBoxRange();
            //beginning of 1.5 changes: repopulate dict
            this.currentUserPositions = new Dictionary<TextBoxRange, User>();

            
            if (users != null && users.Count > 0)
            {
                Trace.WriteLine(string.Format("ParseUsers: Total users: {0}",users.Count), CATEGORY);
                this.btnOk.Enabled = true;
                for (int i = 0; i < users.Count; i++)
                {
                    // Every entry after the first starts one past the current length. The KeyDown
                    // and Click handlers apply the same +1 to a selection start, so the ranges
                    // they build match these keys.
                    pos.StartPosition = (result.Length == 0) ? 0 : result.Length + 1;
                    // Apostrophes in names become backticks so that a single quote only ever marks
                    // the edge of an entry, which the Click handler relies on when it searches for
                    // quotes.
                    singlequote = users[i].DisplayName.Replace("'", "`");
                    temp = string.Format("'{0}'; ", singlequote);
                    result += temp;
                    pos.EndPosition = result.Length;

                    //beginning of 1.5 changes: store the position of display name in a list since the textbox is not
                    //readonly and some users might try to change the names. add range (not edittable, just for tooltip)
                    if (!this.currentUserPositions.ContainsKey(pos))
                    {
                        this.currentUserPositions.Add(pos, users[i]);
                    }
                    pos = new TextBoxRange();
                    //ending of 1.5 changes:
                }
            }
            else
            {
                this.btnOk.Enabled = false;
            }

            Trace.WriteLine(string.Format("ParseUsers: String returned: {0}",result), CATEGORY);
            return result;
        }

        /// <summary>
        /// Overload method of ParseUsers (above)
        /// </summary>
        /// <param name="users"></param>
        /// <returns></returns>
        public static string ParseUsers(List<User> users, out Dictionary<TextBoxRange, User> positions)
        {
            // Produces the same text and ranges as the instance overload, but leaves the form's
            // fields and buttons alone.
            positions = new Dictionary<TextBoxRange, User>();
            string result = string.Empty;
            string temp = string.Empty;
            string singlequote = string.Empty;

            TextBoxRange pos = new TextBoxRange();
                      
            if (users != null && users.Count > 0)
            {
                Trace.WriteLine(string.Format("ParseUsers: Total users: {0}", users.Count), CATEGORY);
                for (int i = 0; i < users.Count; i++)
                {
                    pos.StartPosition = (result.Length == 0) ? 0 : result.Length + 1;
                    singlequote = users[i].DisplayName.Replace("'", "`");
                    temp = string.Format("'{0}'; ", singlequote);
                    result += temp;
                    pos.EndPosition = result.Length;

                    //beginning of 1.5 changes: store the position of display name in a list since the textbox is not
                    //readonly and some users might try to change the names. add range (not edittable, just for tooltip)
                    if (!positions.ContainsKey(pos))
                    {
                        positions.Add(pos, users[i]);
                    }
                    pos = new TextBoxRange();
                }
            }

            Trace.WriteLine(string.Format("ParseUsers: String returned: {0}", result), CATEGORY);
            return result;
        }

        /// <summary>
        /// Removes the user stored at this range, then rebuilds the text and ranges from
        /// currentUsers. Every later entry shifts left, so old ranges are not valid after this
        /// call.
        /// </summary>
        private void DeleteUser(TextBoxRange deletedUserPos)
        {
            TextBoxRange pos = new TextBoxRange();
            Trace.WriteLine(string.Format("Deleting user at range {0}",deletedUserPos.ToString()), CATEGORY);
            if (this.currentUserPositions.ContainsKey(deletedUserPos))
            {
                // Matches on Name, ignoring case, so all entries sharing that Name go at once.
                // Each removed user is kept in lastDeletedUsers so Cancel can restore it.
                this.currentUsers.RemoveAll((u) =>
                {
                    if (string.Equals(u.Name, this.currentUserPositions[deletedUserPos].Name, StringComparison.InvariantCultureIgnoreCase))
                    {
                        Trace.WriteLine(string.Format("Found user [{0}]in list of current users. Adding to list of last deleted users.",u.Name), CATEGORY);
                        lastDeletedUsers.Add(u);
                        return true;
                    }
                    return false;
                });
            }
            //parse the users again and re-populate the positions
            string[] users = this.txtUsers.Text.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            this.txtUsers.Text = string.Empty;
            this.currentUserPositions.Clear();
            Trace.WriteLine("Clearing positions, repopulating textbox", CATEGORY);
            // The list, not the text, is what the new text is built from.
            this.txtUsers.Text = this.ParseUsers(currentUsers);
        }
        #endregion

        #region Localized strings for MarcSearch functionality

        /// <summary>
        /// Checks each quoted entry in the textbox against the display names of users in
        /// currentUsers and traces those not found. With an empty list it checks nothing. The form
        /// is disabled during the scan.
        /// </summary>
        private bool Verify()
        {
            bool verified = false;
            string[] usernames;
            string userName = string.Empty;

            if (this.currentUsers != null && this.currentUsers.Count != 0)
            {
                Trace.WriteLine("Current users list NOT empty", CATEGORY);
                this.Enabled = false;

                //right click to use help gives wait cursor
                this.Cursor = Cursors.WaitCursor;

                usernames = this.txtUsers.Text.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                int userCount = usernames.Length;

                userName = string.Empty;
                verified = true;

                for (int i = 0; i < usernames.Length; i++)
                {
                    if (!BulkExport.IsNullOrWhiteSpace(usernames[i]))
                    {
                        //user name contains single quotes
                        userName = usernames[i].Trim().Trim(new char[] { '\'' });

                        if (this.currentUsers.FindIndex(u => string.Equals(userName, u.DisplayName.Replace("'", "`"), StringComparison.InvariantCultureIgnoreCase)) == -1)
                        {
                            verified = false;
                            Trace.WriteLine(string.Format("Username: {0} is not within the list of users", userName), CATEGORY);
                        }
                    }
                }
                this.Enabled = true;
                //get cursor back
                this.Cursor = Cursors.Default;
            }

            Trace.WriteLine(string.Format("Verified OK: {0}", verified.ToString()), CATEGORY);
            return verified;
        }

        /// <summary>
        /// Adds the selected grid rows to currentUsers as new User objects built from the
        /// DisplayName, UserId and Name cells.
        /// </summary>
        private void AddUsersFromGridView()
        {
            Trace.WriteLine(string.Format("Total number of selected rows to add: {0}", this.dgvUsers.SelectedRows.Count), CATEGORY);
            for (int i = 0; i < dgvUsers.SelectedRows.Count; i++)
            {
                User u = new User();
                u.DisplayName = dgvUsers.SelectedRows[i].Cells["DisplayName"].Value.ToString();
                u.UserId = dgvUsers.SelectedRows[i].Cells["UserId"].Value.ToString();
                u.Name = dgvUsers.SelectedRows[i].Cells["Name"].Value.ToString();

                if (this.currentUsers != null && this.currentUsers.Count != 0)
                {
                    // Duplicates are detected by UserId, ignoring case, so selecting a row that is
                    // already listed adds nothing.
                    if (this.currentUsers.FindIndex(v => String.Equals(v.UserId, u.UserId, StringComparison.InvariantCultureIgnoreCase)) == -1)
                    {
                        Trace.WriteLine(string.Format("User not found in list, adding: Display: {0}, Name: {1}, userid: {2}",u.DisplayName,u.Name,u.UserId), CATEGORY);
                        this.currentUsers.Add(u);
                        // The same instance goes into both lists, which lets Cancel remove it
                        // again by reference.
                        lastAddedUsers.Add(u);
                    }
                }
                else
                {
                    Trace.WriteLine(string.Format("List is empty, adding: Display: {0}, Name: {1}, userid: {2}",u.DisplayName,u.Name,u.UserId), CATEGORY);
                    currentUsers = new List<User>();
                    this.currentUsers = new List<User>();
                    this.currentUsers.Add(u);
                    //beginning of 1.5 changes: to track users which are added or removed in this session
                    lastAddedUsers.Add(u);
                }
            }
            // The text is rebuilt only when rows were selected, so pressing Enter with no
            // selection leaves it as it is.
            if (dgvUsers.SelectedRows.Count != 0)
            {
                Trace.WriteLine(string.Format("Repopulating textbox with {0} users",currentUsers.Count), CATEGORY);
                this.txtUsers.Text = ParseUsers(currentUsers);
            }
        }

        /// <summary>
        /// Binds the grid to the users list that the worker last produced. A cancelled run leaves
        /// the grid as it was, and errors are only traced.
        /// </summary>
        private void UpdateGridView(RunWorkerCompletedEventArgs e)
        {
            //if the user canceled the operation, remain as is
            if (!e.Cancelled)
            {
                try
                {
                    //populate grid view with the result of operation
                    this.dgvUsers.DataSource = users;
                    this.dgvUsers.Columns["UserId"].Visible = false;

                    //clear the selection:
                    for (int i = 0; i < this.dgvUsers.Rows.Count; i++)
                    {
                        this.dgvUsers.Rows[i].Selected = false;
                    }

                    //beginning of 1.5 changes: to reselect users who were active previously
                    if (currentUsers != null)
                    {
                        for(int i=0;i<currentUsers.Count;i++)
                        {
                            int result = users.FindIndex(u => String.Equals(currentUsers[i].UserId, u.UserId, StringComparison.InvariantCultureIgnoreCase));
                            if (result >= 0)
                            {
                                // Row indexes match indexes in users because the grid was just
                                // bound to that list.
                                this.dgvUsers.Rows[result].Selected = true;
                            }
                        }
                    }
                    //ending of 1.5 changes:


                    //as filter is cleared after background worker is done, if the txt is still loading..clear it
                    if (string.Equals(Resources.ComboBox_Loading, txtFilter.Text, StringComparison.CurrentCultureIgnoreCase))
                    {
                        txtFilter.Text = string.Empty;
                    }
                    //revert the cursor
                    this.Cursor = Cursors.Default;
                    dgvUsers.Cursor = Cursors.Default;
                }
                catch (Exception exc)
                {
                   Trace.WriteLine(string.Format("ERROR while UpdateGridView {0}",exc), CATEGORY); 
                }
            }
        }
        #endregion

        #region Control event handlers

        #region Textbox events

        /// <summary>
        /// Only Delete or Backspace gets through, and only when the selection is a whole quoted
        /// entry whose range is stored. Every other key, typing included, is swallowed. Clicking an
        /// entry selects it first.
        /// </summary>
        private void Event_txtUsers_KeyDown(object sender, KeyEventArgs e)
        {
            //beginning of 1.5 changes: to limit users by deleting / backspacing using keyboard
            //if deleting a user - callmethod to delete user
            //else dont allow editing any where else in the textbox
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                //beginning of 1.5 changes: there are only 2 ways to use the textbox:
                //1 - take to the textbox - when user deleting using keys
                //2 - when clicking the remove button
                if (!string.IsNullOrEmpty(txtUsers.SelectedText))
                {
                    if (txtUsers.SelectedText.StartsWith("'") && txtUsers.SelectedText.EndsWith("'"))
                    {
                        // Selecting "'Bob'" at 7 with length 5 gives (8,14): +1 matches
                        // ParseUsers' start shift, and +2 covers the "; " after the closing quote.
                        TextBoxRange range = new TextBoxRange((txtUsers.SelectionStart == 0) ? 0 : txtUsers.SelectionStart + 1,
                            txtUsers.SelectionStart + txtUsers.SelectionLength + 2);
                        if (this.currentUserPositions.ContainsKey(range))
                        {
                            Trace.WriteLine(string.Format("Deleted user range {0} found in list of ranges",range), CATEGORY);
                            this.DeleteUser(range);
                        }
                        else
                        {
                            Trace.WriteLine(string.Format("Deleted user range {0} NOT FOUND",range), CATEGORY);
                            e.Handled = true;
                            e.SuppressKeyPress = true;
                        }
                    }
                    else
                    {
                        e.Handled = true;
                        e.SuppressKeyPress = true;
                    }
                }
                else
                {
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                }
            }
            else
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
        }
        #endregion

        /// <summary>
        /// Cancel additions
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_btnCancel_Click(object sender, EventArgs e)
        {
            Trace.WriteLine("Cancelling...", CATEGORY);
            //cancel users only related to this session. not the ones sent while loading the form
            //deleted users come back first, so a user added and then deleted in this session is removed again
            Trace.WriteLine("Add users which were deleted in the last session from list of current users", CATEGORY);
            if (this.lastDeletedUsers != null && this.lastDeletedUsers.Count != 0)
            {
                for (int i = 0; i < this.lastDeletedUsers.Count; i++)
                {
                    // Restored users are appended, so they may end up in a different order than
                    // before.
                    this.currentUsers.Add(this.lastDeletedUsers[i]);
                }
            }

            Trace.WriteLine("Remove users which were added in the last session from list of current users...", CATEGORY);
            if (this.lastAddedUsers != null && this.lastAddedUsers.Count != 0)
            {
                for (int i = 0; i < this.lastAddedUsers.Count; i++)
                {
                    // Each element here is the same instance that AddUsersFromGridView put in
                    // currentUsers, so Remove finds it.
                    this.currentUsers.Remove(lastAddedUsers[i]);
                }
            }
            //close
            this.Close();
        }

        /// <summary>
        /// Event Handler for Event_FrmUsers_Load
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_FrmUsers_Load(object sender, EventArgs e)
        {
            dgvUsers.ClearSelection();
            dgvUsers.DataSource = new List<User>();
            this.txtFilter.Enabled = false;
            this.txtFilter.Text = Resources.ComboBox_Loading;

            this.btnOk.Enabled = false;
            this.btnFilter.Enabled = false;
            this.txtFilter.Text = string.Empty;
            this.txtUsers.Text = string.Empty;

            if (currentUsers != null && currentUsers.Count > 0)
            {
                txtUsers.Text = ParseUsers(currentUsers);
                this.btnOk.Enabled = true;
            }

            //beginning of 1.5 changes: to clear existing users if not all users are selected
            lastAddedUsers = new List<User>();
            // Both tracking lists are reset on every Load, so Cancel undoes only changes made
            // while the dialog was shown this time.
            lastDeletedUsers = new List<User>();
            //ending of 1.5 changes:

            this.Cursor = Cursors.WaitCursor;

            // With no query, all users are loaded (when ReadAllUsers is on); otherwise the query
            // is passed to the filter worker.
            if (string.IsNullOrEmpty(this.query))
            {
                bwAllUsers.RunWorkerAsync();
            }
            else
            {
                dgvUsers.Cursor = Cursors.WaitCursor;
                this.Cursor = Cursors.WaitCursor;
                //beginning of 1.5 changes: to search users based on the query entered and returned in run time
                bwFilter.RunWorkerAsync(query);
            }

            //beginning of 1.5 changes: to allow the user to start typing the filter text for users while the form is populated
            this.txtFilter.TabIndex = 0;

            txtFilter.Focus();
            txtFilter.SelectionStart = txtFilter.Text.Length;     
        }

        /// <summary>
        /// Event Handler for Event_dgvUsers_KeyPress
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_dgvUsers_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == Convert.ToChar(Keys.Enter))
            {
                this.AddUsersFromGridView();
            }
        }

        /// <summary>
        /// Event Handler for Event_txtFilter_KeyDown
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_txtFilter_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                this.Event_btnFilter_Click(sender, e);
            }
        }

        /// <summary>
        /// Click event on display names
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_txtUsers_Click(object sender, EventArgs e)
        {
            //beginning of 1.5 changes: changes for usability:
            //select the user which is clicked and show tooltip displaying the username
            int forwardSingleQuote = txtUsers.Text.Substring(txtUsers.SelectionStart).IndexOf("'");
            // Finds the nearest quote before the caret and the next quote at or after it, then
            // selects everything between them. With the caret inside "Bob" in "'Ann'; 'Bob'; "
            // that is 7 to 11, and the range built below is (8,14).
            int backwardSingleQuote = txtUsers.Text.Substring(0, txtUsers.SelectionStart).LastIndexOf("'");

            forwardSingleQuote = (forwardSingleQuote == -1) ? txtUsers.Text.Length : forwardSingleQuote + txtUsers.SelectionStart;
            backwardSingleQuote = (backwardSingleQuote == -1) ? 0 : backwardSingleQuote;
            
            txtUsers.SelectionStart = backwardSingleQuote;
            txtUsers.SelectionLength = (forwardSingleQuote - backwardSingleQuote) + 1;

            //check if that range is highlighted
            if (txtUsers.SelectedText.Contains(";") || txtUsers.SelectedText.Length < 2)
            {
                // With the caret between two entries the selection is, for example, "'; '" from 4.
                // The ';' shows that this is not a single entry, so nothing stays selected.
                txtUsers.SelectionLength = 0;
                return;  
            }

            //show tooltip - find the ranges
            TextBoxRange selectedRange = new TextBoxRange((txtUsers.SelectionStart == 0) ? 0 : txtUsers.SelectionStart + 1, txtUsers.SelectionStart + txtUsers.SelectionLength + 2);
            this.Cursor = Cursors.Default;
            ShowDisplayNameToolTip(selectedRange);
        }

        #endregion

        #region Background worker events
        /// <summary>
        /// Event Handler for Event_bwAllUsers_DoWork
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <remarks>config parm: readAllUsers to verify if all users are read by bw</remarks>
        private void Event_bwAllUsers_DoWork(object sender, DoWorkEventArgs e)
        {
            // When this is off, users keeps whatever list it already held, which is empty on first
            // load.
            if (this.readAllUsers) //ReadAllUsers if = true, read all users
            {
                users = new List<User>(bulkExport.GetUsers());
            }
        }

        /// <summary>
        /// Event Handler for Event_bwAllUsers_RunWorkerCompleted
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_bwAllUsers_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.txtFilter.Text = string.Empty;
            this.txtFilter.Enabled = true;

            // The grid is bound only when something was loaded, so an empty result keeps the empty
            // list set in Load.
            if (users != null && users.Count > 0)
            {
                UpdateGridView(e);
            }

            //revert cursors
            this.Cursor = Cursors.Default;
            dgvUsers.Cursor = Cursors.Default;
            //beginning of 1.5 changes: focus and cursor positioning
            this.txtFilter.TabIndex = 0;
            txtFilter.Focus();
            txtFilter.SelectionStart = txtFilter.Text.Length;
            //ending of 1.5 changes:
        }

        /// <summary>
        /// Event Handler for Event_FrmUsers_FormClosing
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_FrmUsers_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.bwAllUsers.IsBusy)
            {
                this.bwAllUsers.CancelAsync();
            }
            if (this.bwFilter.IsBusy)
            {
                this.bwFilter.CancelAsync();
            }
        }

        /// <summary>
        /// Event Handler for Event_dgvUsers_SelectionChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_dgvUsers_SelectionChanged(object sender, EventArgs e)
        {
            this.btnOk.Enabled = (dgvUsers.SelectedRows.Count > 0) || (currentUsers != null && currentUsers.Count > 0);
        }

        /// <summary>
        /// Event Handler for Event_btnFilter_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_btnFilter_Click(object sender, EventArgs e)
        {
            btnFilter.Enabled = false;
            btnOk.Enabled = false;

            this.Cursor = Cursors.WaitCursor;
            txtFilter.Enabled = false;
            // RunWorkerAsync throws if bwFilter is still busy. The button stays disabled until the
            // completion handler enables it again.
            bwFilter.RunWorkerAsync(txtFilter.Text);
        }
        /// <summary>
        /// Event Handler for Event_bwFilter_DoWork
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_bwFilter_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs off the UI thread and replaces the users reference. The grid stays bound to the
            // old list until UpdateGridView rebinds it.
            users = new List<User>(bulkExport.GetUsers(e.Argument as string));
        }

        /// <summary>
        /// Event Handler for Event_bwFilter_RunWorkerCompleted
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_bwFilter_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            UpdateGridView(e);

            //beginning of 1.5 changes: focus after iteration over grid completes
            this.Cursor = Cursors.Default;
            dgvUsers.Cursor = Cursors.Default;

            //beginning of 1.5 changes: to allow the user to start typing the filter text for users while the form is populated
            this.txtFilter.TabIndex = 0;

            txtFilter.Focus();
            txtFilter.Enabled = true;
            btnFilter.Enabled = true;

            txtFilter.SelectionStart = txtFilter.Text.Length; 
            btnFilter.Focus();
            //ending of 1.5 changes:
        }
        #endregion

        #region Button events

        /// <summary>
        /// Event Handler for Event_btnOK_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_btnOk_Click(object sender, EventArgs e)
        {
            this.Verify();
            this.Close();
        }

        private void Event_txtFilter_TextChanged(object sender, EventArgs e)
        {
            // Filter is offered only for non-blank text and while no search is running.
            btnFilter.Enabled = (!string.IsNullOrEmpty(txtFilter.Text.Trim()) && !this.bwFilter.IsBusy);

            if (users != null && users.Count > 0)
            {
                int result = users.FindIndex(u => u.DisplayName.StartsWith(txtFilter.Text, StringComparison.CurrentCultureIgnoreCase));
                // users may already be a new list from a worker while the grid still shows the old
                // one, so the index is checked against the grid's row count.
                if (result >= 0 && result < this.dgvUsers.Rows.Count)
                {
                    this.dgvUsers.Rows[result].Selected = true;
                }
            }
        }

        /// <summary>
        /// Event Handler for Event_txtUsers_TextChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_txtUsers_TextChanged(object sender, EventArgs e)
        {
            // Any edit is overwritten by the text rebuilt from currentUsers, which keeps the text
            // and the stored ranges in step.
            if (!String.IsNullOrEmpty(txtUsers.Text))
            {
                //repopulate the textbox depending on whether any user is added or removed - for auto delete if needed
                txtUsers.Text = this.ParseUsers(currentUsers);
            }
            this.btnOk.Enabled = true;
        }

        /// <summary>
        /// Event Handler for Event_dgvUsers_CellDoubleClick
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_dgvUsers_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            this.AddUsersFromGridView();
        }

        private void ShowDisplayNameToolTip(TextBoxRange selectedRange)
        {
            // One tooltip, disposed with the form, serves every click.
            ToolTip currentTooltip = this.usersToolTip ?? (this.usersToolTip = new ToolTip(this.components));
            User user = new User();

            //if the ranges of this selected string and the stored positions match, it is a tooltip. else nothing to do
            if (this.currentUserPositions.ContainsKey(selectedRange))
            {
                // A tooltip appears only when the clicked range is exactly a stored entry. Its
                // title shows DisplayName and its body shows Name.
                user = currentUserPositions[selectedRange];

                //initialise tooltip
                currentTooltip.AutomaticDelay = 150;
                currentTooltip.ReshowDelay = 5000;
                currentTooltip.ToolTipIcon = ToolTipIcon.Info;
                currentTooltip.ToolTipTitle = user.DisplayName;

                currentTooltip.SetToolTip(this.txtUsers, user.Name);
            }
        }

        /// <summary>
        /// Event Handler for Event_btnAdd_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_btnAdd_Click(object sender, EventArgs e)
        {
            this.AddUsersFromGridView();
        }

        private void Event_btnClear_Click(object sender, EventArgs e)
        {
            //beginning of 1.5 changes: delete usrs after verifying the user has some users to delete
            if (currentUsers != null && currentUsers.Count != 0)
            {
                // All users are moved to lastDeletedUsers first, so Cancel can bring them back.
                this.lastDeletedUsers.AddRange(this.currentUsers);
                this.currentUsers.Clear();
                this.currentUserPositions.Clear();
                this.txtUsers.Text = string.Empty;
            }
        }

        #endregion
    }
}
