/*
 * Builds one row of the advanced search: the user picks a clause type, then an operator or label
 * from a second combo box, a date or free text, as the clause's control type requires. Clauses and
 * operators come from the Clauses object passed in. Tags are fetched from BulkExport on a
 * thread-pool thread when the control loads, and a clause change made before they arrive is
 * deferred through a volatile flag and replayed on the UI thread. Callers read whichever result
 * property is non-null for the current control type, and every edit is reported through
 * ControlChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using MArcImportExport.MarcSearch;

namespace MArcImportExport.BulkExport
{
    /// <summary>
    /// SearchControl is a user control and will be used on the advanced search page of the 
    /// BET screen.
    /// </summary>
    public class SearchControl : UserControl
    {
        #region Variables
        /// <summary>
        /// Source of the tag list, read once by the background work started in SearchControl_Load.
        /// </summary>
        private BulkExport bulkExport;
        /// <summary>
        /// Supplies both the clause list bound to cmbClauseType and the full operator table that
        /// ClauseTypeSelectionChanged filters by OperatorType.
        /// </summary>
        private Clauses searchClauses;
        /// <summary>
        /// Operators matching the current clause's OperatorType; rebuilt on each clause change and
        /// bound to cmbClauseOperator.
        /// </summary>
        private List<SupportedOperator> operators;

        /// <summary>
        /// The panel that holds this control; the page itself is advancedSearch.
        /// </summary>
        object host = null;

        /// <summary>
        /// Trace category used for logging
        /// </summary>
        private const string CATEGORY = "Advanced_SearchControl";

        /// <summary>
        /// Page that is told the loading status; null when the two-argument constructor is used,
        /// and every use checks for that.
        /// </summary>
        private Advanced advancedSearch;

        /// <summary>
        /// Null until the background load in SearchControl_Load finishes; while it is null, clause
        /// changes are deferred rather than handled, since label clauses filter this list.
        /// </summary>
        private List<MArcImportExport.MarcStore.Tag> allTags;
        #endregion

        #region Properties
        /// <summary>
        /// True when the second combo box holds no items, for example when a label clause found no
        /// matching tags; the label properties then return null.
        /// </summary>
        public bool LabelComboEmpty
        {
            get
            {
                if (cmbClauseOperator.Items.Count == 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Raw text of the box, returned whatever control type is selected and whether or not the
        /// box is shown.
        /// </summary>
        public string QueryTextBoxText
        {
            get { return txtClauseParam.Text; }
        }

        public object Host
        {
            get { return host; }
            set { host = value; }
        }

        /// <summary>
        /// Indicates if the remove button is enabled for this control
        /// </summary>
        public bool EnableRemove
        {
            get
            {
                return btnDelete.Enabled;
            }
            set 
            {
                btnDelete.Enabled = value;
            }
        }

        /// <summary>
        /// Each clause will have a controlType signifying the type of user input required by this
        /// field
        /// </summary>
        public string ControlType
        {
            get
            {
                // Empty rather than null when nothing is selected, so the string comparisons in
                // the result properties simply fail to match.
                if (cmbClauseType.SelectedItem == null)
                {
                    return string.Empty;
                }
                return ((SupportedClause)cmbClauseType.SelectedItem).ControlType;
            }
        }

        /// <summary>
        /// Get the SQL for the selected clause
        /// </summary>
        public string ClauseSQL
        {
            get
            {
                // Requires a selected clause: with none, the cast yields null and reading
                // SearchClause throws.
                return ((SupportedClause)cmbClauseType.SelectedItem).SearchClause;
            }
        }

        /// <summary>
        /// Get the SQL for the selected operator
        /// </summary>
        private string Operator
        {
            get
            {
                // Same precondition on cmbClauseOperator; RangeField reads it for date and integer
                // clauses, whose operators are bound in ClauseTypeSelectionChanged.
                return ((SupportedOperator)cmbClauseOperator.SelectedItem).Sql;
            }
        }

        /// <summary>
        /// Returns a text term for 'generic text' clauses or an empty-query term for 'Has
        /// Attachments'; any other control type gives null. The clause's SearchClause becomes the
        /// field name and every term is joined with AND.
        /// </summary>
        public FieldOpt Field
        {
            get
            {
                FieldOpt fieldOption = null;

                if (string.Equals(ControlType, "generic text", StringComparison.CurrentCultureIgnoreCase))
                {
                    // With empty text no term is built and null is returned.
                    if (!string.IsNullOrEmpty(txtClauseParam.Text))
                    {
                        fieldOption = new FieldOpt();
                        fieldOption.boolop = booleanflag_t.AND;
                        fieldOption.fieldname = ClauseSQL;
                        fieldOption.query = txtClauseParam.Text;
                    }
                }

                else if (string.Equals(ControlType, "Has Attachments", StringComparison.CurrentCultureIgnoreCase))
                {
                    fieldOption = new FieldOpt();
                    // This clause type takes no user input, so the query is left empty.
                    fieldOption.query = string.Empty;
                    fieldOption.boolop = booleanflag_t.AND;
                    fieldOption.fieldname = ClauseSQL;
                }
                return fieldOption;
            }
        }

        /// <summary>
        /// Returns a folder term for 'generic folder' clauses with non-empty text, otherwise null.
        /// </summary>
        public FolderOpt FolderField
        {
            get
            {
                FolderOpt folderField = null;
                
                if (string.Equals(ControlType, "generic folder", StringComparison.CurrentCultureIgnoreCase))
                {
                    if (!string.IsNullOrEmpty(txtClauseParam.Text))
                    {
                        folderField = new FolderOpt();
                        // Subfolders are included only when the clause's SearchClause is
                        // 'foldersubfolder', compared ignoring case; any other folder clause uses
                        // the given path alone.
                        folderField.boolSearchSubFolders = ClauseSQL.Equals("foldersubfolder",  StringComparison.InvariantCultureIgnoreCase);
                        folderField.strFolderPath = txtClauseParam.Text;
                    }
                }

                return folderField;
            }
        }

        /// <summary>
        /// The label properties share one pattern: each returns a tag only when its control type is
        /// selected and the combo box has items, taking the tag value from the selected item.
        /// </summary>
        public Tag PersonalLabel
        {
            get
            {
                Tag labelTag = null;
                if (string.Equals(ControlType, "personal label", StringComparison.CurrentCultureIgnoreCase)
                   && !LabelComboEmpty)
                {
                    labelTag = new Tag();
                    labelTag.Name = "LABEL";
                    labelTag.Type = TagType.User;
                    // SelectedValue is the tag's Value, because ValueMember is set to 'Value' for
                    // label clauses in ClauseTypeSelectionChanged.
                    labelTag.Value = cmbClauseOperator.SelectedValue.ToString();
                    
                }
                return labelTag;
            }
        }

        /// <summary>
        /// Same as PersonalLabel, but builds a RETENTION tag of system type.
        /// </summary>
        public Tag RetentionLabel
        {
            get
            {
                Tag labelTag = null;
                if (string.Equals(ControlType, "retention label", StringComparison.CurrentCultureIgnoreCase)
                   && !LabelComboEmpty)
                {
                    labelTag = new Tag();
                    labelTag.Name = "RETENTION";
                    labelTag.Type = TagType.System;
                    labelTag.Value = cmbClauseOperator.SelectedValue.ToString();

                }
                return labelTag;
            }
        }

        /// <summary>
        /// Same as PersonalLabel, but the tag is named LABEL_GLOBAL while still of user type.
        /// </summary>
        public Tag GlobalLabel
        {
            get
            {
                Tag labelTag = null;
                if (string.Equals(ControlType, "global label", StringComparison.CurrentCultureIgnoreCase)
                    && !LabelComboEmpty)
                {
                    labelTag = new Tag();
                    labelTag.Name = "LABEL_GLOBAL";
                    labelTag.Type = TagType.User;
                    labelTag.Value = cmbClauseOperator.SelectedValue.ToString();
                }
                return labelTag;
            }
        }

        /// <summary>
        /// Spam clauses have no input; the tag is fixed and returned whenever that control type is
        /// selected.
        /// </summary>
        public Tag SpamTag
        {
            get
            {
                Tag spamFieldOption = null;
                if (string.Equals(ControlType, "spam tag", StringComparison.CurrentCultureIgnoreCase)) // SYSTEM TAG
                {
                    spamFieldOption = new Tag();
                    spamFieldOption.Name = "SPAM";
                    spamFieldOption.Type = TagType.System;
                    spamFieldOption.Value = "SPAM";
                }
                return spamFieldOption;
            }
        }

        /// <summary>
        /// Converts the date or integer input into a start/end range joined with AND; returns null
        /// for other control types. Date bounds are DateTime ticks; integer bounds are the entered
        /// number scaled by 1024.
        /// </summary>
        public RangeFieldOpt RangeField
        {
            get
            {
                RangeFieldOpt rangeField = null;
                if (ControlType.Equals("generic datetime", StringComparison.CurrentCultureIgnoreCase))
                {
                    if (dtClauseParam != null)
                    {
                        DateTime tempdate = dtClauseParam.Value;
                        // Moves the picker and the range below up to the same day in 1980.
                        // Setting Text can raise ValueChanged, so reading this property may fire
                        // ControlChanged.
                        if (tempdate.Year < 1980)
                        {
                            tempdate = tempdate.AddYears(1980 - tempdate.Year);
                            dtClauseParam.Text = tempdate.ToString();
                        }
                        rangeField = new RangeFieldOpt();
                        rangeField.fieldname = ClauseSQL;
                        rangeField.boolop = booleanflag_t.AND;

                        // '=' spans the whole picked day: for a pick at 14:30 on day D, start is D
                        // at 00:00:00 and end is D at 23:59:59.
                        if (Operator.Equals("=", StringComparison.InvariantCultureIgnoreCase))
                        {
                            Trace.WriteLine("IS EQUAL date condition selected", CATEGORY);
                            DateTime dayStart = new DateTime(tempdate.Year, tempdate.Month, tempdate.Day, 0, 0, 0);
                            DateTime dayEnd = new DateTime(tempdate.Year, tempdate.Month, tempdate.Day, 23, 59, 59);
                            rangeField.start = dayStart.Ticks;
                            rangeField.end = dayEnd.Ticks;
                        }
                        else if (Operator.Equals("<", StringComparison.InvariantCultureIgnoreCase))
                        {
                            // The '<' operator yields everything from the start of the following
                            // day up to the fixed 2035 bound, which is also the picker's MaxDate.
                            Trace.WriteLine("IS AFTER date condition selected", CATEGORY);
                            rangeField.end = new DateTime(2035, 1, 1).Ticks;
                            // Adding a day and then subtracting the picked hour, minute and second
                            // lands on midnight of the next day; for 14:30:20 on D, start is D+1
                            // at 00:00:00, with any milliseconds of the picked value kept.
                            DateTime temporary = tempdate.AddDays(1);
                            temporary = temporary.AddHours(-tempdate.Hour);
                            temporary = temporary.AddMinutes(-tempdate.Minute);
                            temporary = temporary.AddSeconds(-tempdate.Second);
                            rangeField.start = temporary.Ticks;
                        }
                        else
                        {
                            // Any other operator yields everything from the start of 1980, the
                            // same floor applied above, up to the last second of the previous day.
                            Trace.WriteLine("IS BEFORE date condition selected", CATEGORY);
                            DateTime temporary = tempdate.AddDays(-1);
                            // For a pick on D, end is D-1 at 23:59:59, so the picked day itself is
                            // excluded.
                            DateTime dayBeforeEnd = new DateTime(temporary.Year, temporary.Month,
                                                              temporary.Day, 23, 59, 59);
                            rangeField.end = dayBeforeEnd.Ticks;
                            rangeField.start = new DateTime(1980,1,1).Ticks;
                        }
                    }
                }
                else if (ControlType.Equals("generic integer", StringComparison.CurrentCultureIgnoreCase))
                {
                    // A range is built when the box is shown or still holds text, so a hidden box
                    // with leftover text is still used.
                    if (txtClauseParam.Visible || txtClauseParam.Text != "")
                    {
                        rangeField = new RangeFieldOpt();
                        rangeField.fieldname = ClauseSQL;
                        rangeField.boolop = booleanflag_t.AND;
                        int txtValue;
                        // A failed parse leaves txtValue at 0, so non-numeric text is treated as
                        // 0.
                        int.TryParse(txtClauseParam.Text, out txtValue);
                        // The entered number is scaled by 1024 and widened by 512 either side: for
                        // 10, start is 10240 - 512 = 9728 and end is 10240 + 512 - 1 = 10751. The
                        // operands are whole numbers, so the rounding leaves them unchanged.
                        int txtStartRange = (int)Math.Round(txtValue * 1024.0 - 512, MidpointRounding.AwayFromZero);
                        int txtEndRange = (int)Math.Round(txtValue * 1024.0 + 512 - 1, MidpointRounding.AwayFromZero);

                        if (Operator.Equals("=", StringComparison.InvariantCultureIgnoreCase))
                        {
                            Trace.WriteLine("IS EQUAL operator selected", CATEGORY);
                            //Range has to be converted into KB's
                            rangeField.start = txtStartRange;
                            rangeField.end = txtEndRange;
                        }
                        else if (Operator.Equals(">", StringComparison.InvariantCultureIgnoreCase))
                        {
                            Trace.WriteLine("IS GREATER THAN operator selected", CATEGORY);
                            //Range has to be converted into KB's
                            rangeField.start = txtEndRange+1;
                            rangeField.end = int.MaxValue;
                        }
                        else
                        {
                            Trace.WriteLine("IS LESS THAN operator selected", CATEGORY);
                            //Range has to be converted into KB's
                            rangeField.start = 0;
                            rangeField.end = txtStartRange-1;
                        }
                    }
                }
                return rangeField;
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// Handler for the ControlChanged event
        /// </summary>
        public delegate void ControlChangedEventHandler(object sender, SearchControlEventsArgs e);

        /// <summary>
        /// Standard C# event handler
        /// </summary>
        public event ControlChangedEventHandler ControlChanged;

        /// <summary>
        /// Cliens can use this method to register for ControlChanged events
        /// </summary>
        /// <param name="handler">Event handler</param>
        public void AddOnControlChanged(ControlChangedEventHandler handler)
        {
            ControlChanged += handler;
        }

        /// <summary>
        /// Clients can use this method to de-register from ControlChanged events
        /// </summary>
        /// <param name="handler">Event handler</param>
        public void RemoveOnControlChanged(ControlChangedEventHandler handler)
        {
            ControlChanged -= handler;
        }
        #endregion

        /// <summary>
        /// Per-instance identity: Equals compares it, and both constructors copy it into Name so
        /// every row has a distinct control name.
        /// </summary>
        System.Guid id = System.Guid.NewGuid();

        /// <summary>
        /// Only for IDE
        /// </summary>
        public SearchControl()
        {
            // Load is not hooked in this constructor, so no tag load runs and bulkExport and
            // searchClauses stay null.
            InitializeComponent();
            // Runs after InitializeComponent, which sets Name to 'SearchControl', so the unique id
            // replaces it.
            this.Name = id.ToString();
        }

        /// <summary>
        /// Parameterized Constructor
        /// </summary>
        public SearchControl(Advanced host, BulkExport exporter, Clauses clauses)
            : this (exporter, clauses)
        {
            // Runs after the chained constructor has bound the clauses and hooked Load, so the
            // host is set before any load-time status update.
            advancedSearch = host;
        }

        public SearchControl(BulkExport exporter, Clauses clauses)
        {
            InitializeComponent();

            bulkExport = exporter;

            // Replaces the fixed value set by InitializeComponent with the current moment, which
            // RangeField later reads.
            dtClauseParam.Value = DateTime.Now;
            searchClauses = clauses;

            // Load clauses 
            cmbClauseType.DataSource = searchClauses.Clause;
            // These name SupportedClause members: the stored value is searchClause and the shown
            // text is clauseType.
            cmbClauseType.ValueMember = "searchClause";
            cmbClauseType.DisplayMember = "clauseType";
            // set default to attachment and body
            cmbClauseType.SelectedValue = "attachmentandbody";
            this.Name = id.ToString();

            // The tag load and the clause-change handler wait for Load, which runs before the
            // control is first shown.
            Load += new EventHandler(SearchControl_Load);
        }

        private void SearchControl_Load(object sender, EventArgs e)
        {
            // Attached only now, so selections made in the constructor never reach
            // ClauseTypeSelectionChanged.
            cmbClauseType.SelectedIndexChanged += new EventHandler(Event_cmbClauseType_SelectedIndexChanged);
            
            // Forces the clause at index 7. If it is already selected no event is raised and no
            // deferred call is queued; otherwise the handler runs while allTags is still null, so
            // it only sets the flag.
            if (cmbClauseType.SelectedIndex != 7)
            {
                cmbClauseType.SelectedIndex = 7;
            }

            // run time intensive operation now shifted to a background thread
            ThreadPool.QueueUserWorkItem(o => {
                // Invoke blocks this pool thread until the UI thread has shown the loading status.
                Invoke((MethodInvoker)(() => { if (advancedSearch != null) advancedSearch.UpdateLoadingStatusTo(true); }));
                // Fetched off the UI thread; once assigned, later clause changes are handled at
                // once instead of deferred.
                allTags = bulkExport.GetTags();
                // Runs a selection change that arrived before the tags were loaded. The flag is
                // read on the UI thread, which sets it, so a change made while the tags arrive is
                // either seen here or handled directly with the tags.
                Invoke((MethodInvoker)(() =>
                {
                    if (callClauseTypeSelectionChanged)
                    {
                        // Cleared before the call so the replay runs once.
                        callClauseTypeSelectionChanged = false;
                        ClauseTypeSelectionChanged();
                    }
                }));
            });
        }

        private void Invoke(MethodInvoker methodInvoker)
        {
            // Passes the lambdas to Control.Invoke as MethodInvoker; the call is synchronous and
            // runs them on the UI thread.
            base.Invoke(methodInvoker);
        }

        /// <summary>
        /// Raises the ControlChanged event
        /// </summary>
        /// <param name="e"></param>
        protected void OnControlChanged(SearchControlEventsArgs e)
        {
            // With no handler registered the change is not reported.
            if (ControlChanged != null)
                this.ControlChanged(this, e);
        }

        #region overrides
        /// <summary>
        /// Compares this SearchControl with obj
        /// </summary>
        /// <param name="obj"></param>
        /// <returns> TRUE if equal and FALSE if not equal</returns>
        public override bool Equals(object obj)
        {
            SearchControl schCont = obj as SearchControl;
            if (schCont == null)
                return false;
            else
                return id.Equals(schCont.id);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }


        /// <summary>
        /// Works just as the standard Equals. Again: provided just for consistency
        /// </summary>
        /// <param name="obj">SearchControl to compare</param>
        /// <returns></returns>
        public bool Equals(SearchControl sc) 
        {
            // Two controls are equal only when they share the id, which each instance generates
            // for itself.
            return sc != null && id.Equals(sc.id);
        }

        #endregion

        #region API

        /* Set when the clause selection changes while the tags for this user
         * are still being loaded on the background thread. The selection change
         * is then handled once the tags are available.
         * */

        private volatile bool callClauseTypeSelectionChanged = false;
        
        /// <summary>
        /// Handles the selection of a new item in the cmbClauseType dropdown
        /// </summary>
        /// <param name="sender">Object receiveing the event</param>
        /// <param name="e">Arguments</param>
        private void Event_cmbClauseType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Label clauses need allTags, so any change made before the background load finishes
            // is recorded and replayed from SearchControl_Load instead of handled now.
            if (allTags == null)
            {
                callClauseTypeSelectionChanged = true;
            }
            else
            {
                ClauseTypeSelectionChanged();
            }
        }

        private void ClauseTypeSelectionChanged()
        {
            // Clears the loading status that SearchControl_Load set before fetching tags.
            if (advancedSearch != null) advancedSearch.UpdateLoadingStatusTo(false);

            // With no selection nothing changes and no event is raised.
            if (cmbClauseType.SelectedItem == null) return;
            SupportedClause selectedClause = (SupportedClause)cmbClauseType.SelectedItem;

            if (null != selectedClause)
            {
                // Fresh lists are built on each call and bound as the new DataSource.
                List<MArcImportExport.MarcStore.Tag> tags = new List<MArcImportExport.MarcStore.Tag>();
                operators = new List<SupportedOperator>();

                // OperatorType decides what fills the second combo box: 1 to 3 select operators
                // whose Id equals it, while 4, 5 and 6 select tags named LABEL, LABEL_GLOBAL and
                // RETENTION, ignoring case. Any other value leaves the previous list bound.
                switch (selectedClause.OperatorType)
                {
                    case 1:
                    case 2:
                    case 3:
                        for (int i = 0; i < searchClauses.Operators.Length; i++)
                        {
                            if (searchClauses.Operators[i].Id == selectedClause.OperatorType)
                            {
                                operators.Add(searchClauses.Operators[i]);
                            }
                        }
                        // The combo shows each operator's Type, with Sql as its value.
                        cmbClauseOperator.DataSource = operators;
                        cmbClauseOperator.ValueMember = "Sql";
                        cmbClauseOperator.DisplayMember = "Type";
                        break;

                    case 4:
                        for (int i = 0; i < allTags.Count; i++)
                        {
                            if (string.Equals(allTags[i].Name, "LABEL", StringComparison.InvariantCultureIgnoreCase))
                            {
                                tags.Add(allTags[i]);
                            }
                        }
                        // Tags are shown and valued by their Value; an empty list leaves the combo
                        // empty, which LabelComboEmpty reports.
                        cmbClauseOperator.DataSource = tags;
                        cmbClauseOperator.ValueMember = "Value";
                        cmbClauseOperator.DisplayMember = "Value";
                        break;

                    case 5:
                        for (int i = 0; i < allTags.Count; i++)
                        {
                            if (string.Equals(allTags[i].Name, "LABEL_GLOBAL", StringComparison.InvariantCultureIgnoreCase))
                            {
                                tags.Add(allTags[i]);
                            }
                        }
                        cmbClauseOperator.DataSource = tags;
                        cmbClauseOperator.ValueMember = "Value";
                        cmbClauseOperator.DisplayMember = "Value";
                        break;

                    case 6:
                        for (int i = 0; i < allTags.Count; i++)
                        {
                            if (string.Equals(allTags[i].Name, "RETENTION", StringComparison.InvariantCultureIgnoreCase))
                            {
                                tags.Add(allTags[i]);
                            }
                        }
                        cmbClauseOperator.DataSource = tags;
                        cmbClauseOperator.ValueMember = "Value";
                        cmbClauseOperator.DisplayMember = "Value";
                        break;
                }

                // The lower-cased ControlType decides which inputs are visible: none for spam and
                // attachments, the combo for labels, the text box for folder and text, combo plus
                // text box for integers, and combo plus date picker for dates. Unknown types leave
                // visibility as it was.
                switch (selectedClause.ControlType.ToLowerInvariant())
                {
                    case "spam tag":
                        cmbClauseOperator.Visible = false;
                        dtClauseParam.Visible = false;
                        txtClauseParam.Visible = false;
                        break;
                    
                    case "has attachments":
                        cmbClauseOperator.Visible = false;
                        dtClauseParam.Visible = false;
                        txtClauseParam.Visible = false;
                        break;
                    
                    case "personal label":
                        //drop down
                    case "global label":
                        //drop down
                    case "retention label":
                        //drop down
                        cmbClauseOperator.Visible = true;
                        dtClauseParam.Visible = false;
                        txtClauseParam.Visible = false;
                        break;

                    case "generic folder":
                        //textbox
                    case "generic text":
                        //textbox
                        cmbClauseOperator.Visible = false;
                        dtClauseParam.Visible = false;
                        txtClauseParam.Visible = true;
                        // Text-only clauses place the box at x 175 with width 305, while integer
                        // clauses below use x 310 and width 147; both keep the current vertical
                        // position and height.
                        txtClauseParam.Location = new System.Drawing.Point(175, txtClauseParam.Location.Y);
                        txtClauseParam.Size = new System.Drawing.Size(305, txtClauseParam.Size.Height);
                        break;
                    
                    case "generic integer":
                        //number
                        cmbClauseOperator.Visible = true;
                        dtClauseParam.Visible = false;
                        txtClauseParam.Visible = true;
                        txtClauseParam.Location = new System.Drawing.Point(310, txtClauseParam.Location.Y);
                        txtClauseParam.Size = new System.Drawing.Size(147, txtClauseParam.Size.Height);
                        break;
                    
                    case "generic datetime":
                        //datepicker
                        cmbClauseOperator.Visible = true;
                        dtClauseParam.Visible = true;
                        txtClauseParam.Visible = false;
                        break;
                }

                // Raised after both combos and the visibility are settled, so handlers read the
                // new state.
                OnControlChanged(new SearchControlEventsArgs(SearchControlAction.Change));
            }
        }

        /// <summary>
        /// Handles the Add button click event
        /// </summary>
        /// <param name="sender">Object receiveing the event</param>
        /// <param name="e">Arguments</param>
        private void Event_btnAdd_Click(object sender, EventArgs e)
        {
            // Only the action is sent; the row itself is the sender.
            OnControlChanged(new SearchControlEventsArgs(SearchControlAction.Add));
        }

        /// <summary>
        /// Handles the Delete button click event
        /// </summary>
        /// <param name="sender">Object receiveing the event</param>
        /// <param name="e">Arguments</param>
        private void Event_btnDelete_Click(object sender, EventArgs e)
        {
            OnControlChanged(new SearchControlEventsArgs(SearchControlAction.Remove));
        }

        /// <summary>
        /// Handles  the Value changed event of the cmbClauseOperator combo box
        /// </summary>
        /// <param name="sender">Object receiveing the event</param>
        /// <param name="e">Arguments</param>
        private void Event_cmbClauseOperator_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Any operator or label pick is reported as Change.
            OnControlChanged(new SearchControlEventsArgs(SearchControlAction.Change));
        }

        /// <summary>
        /// Handles the ValueChanged event of the dtpClauseParam control
        /// </summary>
        /// <param name="sender">Object receiveing the event</param>
        /// <param name="e">Arguments</param>
        private void Event_dtClauseParam_ValueChanged(object sender, EventArgs e)
        {
            OnControlChanged(new SearchControlEventsArgs(SearchControlAction.Change));
        }

        /// <summary>
        /// Handles the TextChanged event of the txtClauseParm control
        /// </summary>
        /// <param name="sender">Object receiveing the event</param>
        /// <param name="e">Arguments</param>         
        private void Event_txtClauseParam_TextChanged(object sender, EventArgs e)
        {
            OnControlChanged(new SearchControlEventsArgs(SearchControlAction.Change));
        }

        #endregion

        private void Event_txtClauseParam_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter in any of the three inputs raises KeyDown instead of Change; other keys are
            // ignored here.
            if (e.KeyCode == Keys.Return)
            {
                OnControlChanged(new SearchControlEventsArgs(SearchControlAction.KeyDown));
            }
        }

        private void Event_dtClauseParam_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                OnControlChanged(new SearchControlEventsArgs(SearchControlAction.KeyDown));
            }
        }

        private void cmbClauseOperator_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                OnControlChanged(new SearchControlEventsArgs(SearchControlAction.KeyDown));
            }
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.DateTimePicker dtClauseParam;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ComboBox cmbClauseType;
        private System.Windows.Forms.TextBox txtClauseParam;
        private System.Windows.Forms.ComboBox cmbClauseOperator;
        private System.Windows.Forms.Button btnDelete;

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
        /// Creates the five child controls inside panel1, applies their resources and wires their
        /// events; cmbClauseType's selection event is left unwired here and attached in
        /// SearchControl_Load.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SearchControl));
            this.dtClauseParam = new System.Windows.Forms.DateTimePicker();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnDelete = new System.Windows.Forms.Button();
            this.cmbClauseType = new System.Windows.Forms.ComboBox();
            this.txtClauseParam = new System.Windows.Forms.TextBox();
            this.cmbClauseOperator = new System.Windows.Forms.ComboBox();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // dtClauseParam
            // 
            this.dtClauseParam.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            resources.ApplyResources(this.dtClauseParam, "dtClauseParam");
            this.dtClauseParam.MaxDate = new System.DateTime(2035, 1, 1, 0, 0, 0, 0);
            this.dtClauseParam.Name = "dtClauseParam";
            this.dtClauseParam.Value = new System.DateTime(2005, 11, 17, 15, 51, 46, 248);
            this.dtClauseParam.ValueChanged += new System.EventHandler(this.Event_dtClauseParam_ValueChanged);
            this.dtClauseParam.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Event_dtClauseParam_KeyDown);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnDelete);
            this.panel1.Controls.Add(this.cmbClauseType);
            this.panel1.Controls.Add(this.dtClauseParam);
            this.panel1.Controls.Add(this.txtClauseParam);
            this.panel1.Controls.Add(this.cmbClauseOperator);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // btnDelete
            // 
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.Event_btnDelete_Click);
            // 
            // cmbClauseType
            // 
            this.cmbClauseType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbClauseType.FormattingEnabled = true;
            resources.ApplyResources(this.cmbClauseType, "cmbClauseType");
            this.cmbClauseType.Name = "cmbClauseType";
            // 
            // txtClauseParam
            // 
            resources.ApplyResources(this.txtClauseParam, "txtClauseParam");
            this.txtClauseParam.Name = "txtClauseParam";
            this.txtClauseParam.TextChanged += new System.EventHandler(this.Event_txtClauseParam_TextChanged);
            this.txtClauseParam.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Event_txtClauseParam_KeyDown);
            // 
            // cmbClauseOperator
            // 
            this.cmbClauseOperator.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmbClauseOperator, "cmbClauseOperator");
            this.cmbClauseOperator.Name = "cmbClauseOperator";
            this.cmbClauseOperator.SelectedIndexChanged += new System.EventHandler(this.Event_cmbClauseOperator_SelectedIndexChanged);
            this.cmbClauseOperator.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cmbClauseOperator_KeyDown);
            // 
            // SearchControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Name = "SearchControl";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
