/*
 * Lets the user pick which Exchange mailboxes and folders to export on a wizard page, either every
 * mailbox (rdbAll) or chosen ones (rdbSelected). Chosen addresses typed in txtAddress are resolved
 * to ExchangeData by GFIDSHelper (when GFIDSEnabled and the connection is Office 365) or by
 * ADHelper. If none resolves, an owner dialog is used instead. Each mailbox is then connected by
 * ConnectDALGetTree using the protocol and credentials on the shared ConnectForm, its folder tree
 * is added to treeView1, and its DAL is stored in dals keyed by that tree. ValidateControl
 * re-evaluates the wizard's Next button after each change, and folders whose ID starts with "C_"
 * are grayed out and locked while calendar export is off.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using ExchPstExport;
using MArcImportExport.PSTImport;

namespace MArcImportExport.ExchangeImport
{
    public partial class MailboxSelection : ExportSelection
    {
        /// <summary>
        /// Category passed to Trace.WriteLine for errors in settings load/save and the help link.
        /// </summary>
        private const string CAT = "Exchange_MailboxSelection";
        /// <summary>
        /// Read on every ConnectDALGetTree call, so edits made on the connect form after
        /// construction still apply to mailboxes loaded later.
        /// </summary>
        private ConnectForm connect;
        private ExchangeImportMasterControl parentWizard;
        /// <summary>
        /// Set once in the constructor; together with connect.isOffice365 it selects the
        /// GFIDSHelper lookup and suppresses the owner-dialog fallback.
        /// </summary>
        public bool GFIDSEnabled;

        /// <summary>
        /// True only when the box is both enabled and checked; LoadSettings enables it from
        /// ExchangeConnectAsCurrent, so a checked box with that setting off yields false.
        /// </summary>
        public bool ExportCalendarItems
        {
            get
            {
                if (cbCalendarItems.Enabled && cbCalendarItems.Checked)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Credentials passed only to GFIDSHelper; they stay empty unless other code assigns them.
        /// </summary>
        public string usernameDS = string.Empty;
        public string passwordDS = string.Empty;

        /// <summary>
        /// parentWizard must be assigned before rdbAll.Checked is set, because a change there
        /// raises rdb_CheckedChanged, which calls ValidateControl on the wizard. LoadSettings runs
        /// afterwards and overrides the all-folders box that the radio handler forces on.
        /// </summary>
        public MailboxSelection(ExchangeImportMasterControl parent, ConnectForm connectForm)
        {
            InitializeComponent();
            connect = connectForm;
            parentWizard = parent;
            rdbAll.Checked = true;
            SetTreeView(treeView1);
            ValidateControl();
            LoadSettings();
            GFIDSEnabled = IsGFIDSEnabled();
        }

        /// <summary>
        /// A missing key leaves enabled at 0, giving false. Convert.ToBoolean accepts an integer
        /// value (1 gives true) or the strings "True"/"False"; a string like "1" throws and, like
        /// any other failure, yields false.
        /// </summary>
        private bool IsGFIDSEnabled()
        {
            try
            {
                object enabled = 0;
                string keyPath = string.Format("SOFTWARE\\LANDETRO\\{0}\\GFIDS", Properties.Settings.Default.Product);
                using (Microsoft.Win32.RegistryKey baseKey = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64))
                {
                    using (Microsoft.Win32.RegistryKey subKey = baseKey.OpenSubKey(keyPath))
                    {
                        if (subKey != null)
                        {
                            enabled = subKey.GetValue("Enabled");
                        }
                    }
                }
                return Convert.ToBoolean(enabled);
            }
            catch (Exception)
            {
                return false;
            }
        }

        private void btnSelectMailbox_Click(object sender, EventArgs e)
        {
            ExchangeData[] exchDataArray = null;

            if ((txtAddress.Text.IndexOf(';') > 0) ||
                (txtAddress.Text.IndexOf(',') > 0))
            {
                // RemoveEmptyEntries drops the empty piece in "a;;b", but a whitespace-only piece
                // such as the tail of "a; " survives and is resolved after trimming to an empty
                // string.
                string[] enteredAddresses = txtAddress.Text.Split(new char[] { ';', ',' },
                    StringSplitOptions.RemoveEmptyEntries);

                List<ExchangeData> exchDataList = new List<ExchangeData>();
                foreach (string address in enteredAddresses)
                {
                    ExportDebugOut.Debug("SelectMailbox..." + address);
                    ExchangeData exchData = null;

                    if (GFIDSEnabled && (connect.isOffice365 == true))
                    {
                        GFIDSHelper.EmailAddressToExchangeData(address.Trim(), usernameDS, passwordDS, ref exchData);  // from UI TextBox
                    }
                    else 
                    {
                        ADHelper.EmailAddressToExchangeData(address.Trim(), out exchData);     // from UI TextBox
                    }

                    // Null results are kept; LoadMailbox skips them. Because the array is non-null
                    // here, the dialog fallback is skipped even if every lookup failed.
                    exchDataList.Add(exchData);
                }

                exchDataArray = exchDataList.ToArray();
                exchDataList.Clear();
            }
            else
            {
                string address = txtAddress.Text.Trim();
                if (!string.IsNullOrEmpty(address))
                {
                    ExportDebugOut.Debug("SelectMailbox..." + address);
                    ExchangeData exchData = null;

                    if (GFIDSEnabled && (connect.isOffice365 == true))
                    {
                        GFIDSHelper.EmailAddressToExchangeData(address, usernameDS, passwordDS, ref exchData);  // from UI TextBox
                    }
                    else 
                    {
                        ADHelper.EmailAddressToExchangeData(address, out exchData);     // from UI TextBox
                    }

                    // Only a resolved address fills the array; otherwise it stays null and the
                    // dialog fallback below runs.
                    if (exchData != null)
                        exchDataArray = new ExchangeData[] { exchData };
                }
            }

            // Reached when nothing was typed or the single lookup failed. In GFIDS/Office 365 mode
            // the click simply ends with nothing loaded.
            if (exchDataArray == null)
            {
                if (GFIDSEnabled && (connect.isOffice365 == true))
                {
                    return;
                }
                ExportDebugOut.Debug("SelectMailbox using Owner DLG...");
                var owner = Util._getMainForm(this.Parent);
                try
                {
                    // An ApplicationException from the dialog is handled as a cancel: the user is
                    // warned and nothing is loaded.
                    ExecuteDALFunction.AddMailbox(owner, out exchDataArray);
                }
                catch (ApplicationException)
                {
                    // this usually means the user hit cancel on the dialog...
                    LANDETRO.Common.Win.Localization.MessageBox.Show(this, Properties.Resources.NoEmailAddress,
                        Properties.Resources.Caption_ExchangeMailboxSelection, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                string addresses = string.Empty;
                if (exchDataArray != null)
                {
                    foreach (ExchangeData exchDataSingle in exchDataArray)
                    {
                        addresses += exchDataSingle.email + "; ";
                    }
                }
                txtAddress.Text = addresses;
            }

            // Each mailbox is loaded separately, so one failure shows its own message and the rest
            // still load.
            if ((exchDataArray == null) || (exchDataArray.Length == 0)) return;
            foreach (ExchangeData exchData in exchDataArray)
            {
                try
                {
                    this.Cursor = Cursors.WaitCursor;
                    // Pumps pending messages so the wait cursor shows before the blocking connect.
                    Application.DoEvents();
                    ExportDebugOut.Debug("LoadMailbox...");
                    LoadMailbox(exchData);
                    ExportDebugOut.Debug("LoadMailbox...OK");
                }
                catch (Exception ex)
                {
                      // Errors whose message contains "Unauthorized" get a permissions message;
                      // any other error names the failing address.
                      if (ex.Message.Contains("Unauthorized"))
                      {
                            LANDETRO.Common.Win.Localization.MessageBox.Show(this, Properties.Resources.ErrorUnauthorized,
                                            Properties.Resources.Caption_ExchangeMailboxSelection, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            ExportDebugOut.Error("LoadMailbox Failed... " + ex.ToString());
                      }
                      else
                      {
                            LANDETRO.Common.Win.Localization.MessageBox.Show(this, Properties.Resources.Error_Mailbox + "\r\n [" + exchData.email + "]", Properties.Resources.Caption_ExchangeMailboxSelection, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            ExportDebugOut.Error("LoadMailbox Failed... " + ex.ToString());
                      }
                }
                finally
                {
                    this.Cursor = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// A null entry or a null tree adds nothing, but ValidateControl still runs to refresh the
        /// Next button.
        /// </summary>
        private void LoadMailbox(ExchangeData exchData)
        {
            if (exchData != null)
            {
                EEWizDAL dal;
                ExchPstExport.Tree tree;
                ConnectDALGetTree(exchData, out dal, out tree);

                if (tree != null)
                {
                    txtAddress.Text = string.Empty;

                    if (tree != null)
                    {
                        TreeNode node;
                        // The second BuildTree argument is false only when connecting as the
                        // current user with the calendar box checked.
                        if (parentWizard.Settings.ExchangeConnectAsCurrent && cbCalendarItems.Checked)
                            node = ExecuteDALFunction.BuildTree(tree, false);
                        else
                            node = ExecuteDALFunction.BuildTree(tree, true);

                        // A duplicate root (same text) is not added to the view, yet the steps
                        // below still run and the DAL is still stored in dals.
                        AddTreeNode(node);
                        node.Expand();
                        node.EnsureVisible();

                        if (cboxExportAllFolders.Checked)
                        {
                            // With "all folders" on, every node of the new mailbox is checked at
                            // once, matching nodes already present.
                            Util._traverseAndCheck(node);
                        }

                        dals.Add(tree, dal);

                    }
                }
            }
            ValidateControl();
        }

        /// <summary>
        /// Duplicates are detected by exact, case-sensitive comparison of root node text only.
        /// </summary>
        internal void AddTreeNode(TreeNode tn)
        {
            bool found = false;
            foreach (TreeNode oldTn in treeView1.Nodes)
            {
                if (tn.Text.Equals(oldTn.Text))
                {
                    found = true;
                }
            }
            if ( ! found )
            {
                treeView1.Nodes.Add(tn);
            }
        }

        public int TreeViewCount
        {
            get { return treeView1.Nodes.Count; }
        }


        /// <summary>
        /// Failures are traced, not thrown. Setting cboxExportAllFolders here raises its handler,
        /// which checks the existing trees when true.
        /// </summary>
        private void LoadSettings()
        {
            try
            {
                cboxExportAllFolders.Checked = parentWizard.Settings.ExchangeMBSelectionAllFoldersExport;
                cbCalendarItems.Enabled = parentWizard.Settings.ExchangeConnectAsCurrent;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format("ERROR: Failed to load values to file {0}", ex), CAT);
            }
        }

        /// <summary>
        /// Only the all-folders flag is written back before the settings are saved.
        /// </summary>
        private void SaveSettings()
        {
            try
            {
                parentWizard.Settings.ExchangeMBSelectionAllFoldersExport = cboxExportAllFolders.Checked;

                ImportExportSettings.Save(parentWizard.Settings);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format("ERROR: Failed to save values to file {0}", ex), CAT);
            }
        }

        /// <summary>
        /// Chooses the DAL by connect.connectformat; an unrecognised format leaves dal and tree
        /// null, so LoadMailbox adds nothing. Exceptions propagate to btnSelectMailbox_Click. The
        /// one exception is WebDAV, whose first failure is retried once.
        /// </summary>
        internal void ConnectDALGetTree(ExchangeData exchData, out EEWizDAL dal, out ExchPstExport.Tree tree)
        {
            dal = null;
            tree = null;

            // Values are read from the connect form at call time rather than cached.
            bool pubFolders = connect.chkPublicFolders.Checked;
            string userName = connect.txtUsername.Text;
            string password = connect.txtPassword.Text;
            string serverUrl = connect.txtServerURL.Text;

            if (connect.connectformat == "mapi")
            {
                ExportDebugOut.Debug("MAPI Selected");
                dal = ExecuteDALFunction.CreateExchangeMAPIDal(exchData.email, exchData.servername, exchData.userGuid, pubFolders, false, string.Empty);
                tree = dal.GetFolders();
                ExportDebugOut.Debug("MAPI...OK");
            }
            else if (connect.connectformat == "mapi2013")
            {
                ExportDebugOut.Debug("MAPI 2013");
                // Same call as the "mapi" branch but with the flag true and the typed password
                // supplied.
                dal = ExecuteDALFunction.CreateExchangeMAPIDal(exchData.email, exchData.servername, exchData.userGuid, pubFolders, true, password);
                tree = dal.GetFolders();
                ExportDebugOut.Debug("MAPI...OK 2013");
            }
            else if (connect.connectformat == "webdav")
            {
                try
                {
                    ExportDebugOut.Debug("WebDAV Selected");
                    dal = ExecuteDALFunction.CreateExchangeWebDAVDal(userName, password, exchData.email, exchData.userGuid, serverUrl, exchData.mailNickname, false, pubFolders);
                    tree = dal.GetFolders();
                    ExportDebugOut.Debug("WebDAV...OK");
                }
                catch (Exception)
                {
                    // Second attempt differs only in the seventh argument being true; a failure
                    // here propagates.
                    ExportDebugOut.Debug("WebDAV Selected - Try 2");
                    dal = ExecuteDALFunction.CreateExchangeWebDAVDal(userName, password, exchData.email, exchData.userGuid, serverUrl, exchData.mailNickname, true, pubFolders);
                    tree = dal.GetFolders();
                    ExportDebugOut.Debug("WebDAV...OK");
                }
            }
            else if (connect.connectformat == "ews")
            {
                ExportDebugOut.Debug("EWS Selected");
                dal = ExecuteDALFunction.CreateExchangeEWSDal(userName, password, exchData.email, exchData.userGuid, pubFolders);
                tree = dal.GetFolders();
                ExportDebugOut.Debug("EWS...OK");
            }
            else if (connect.connectformat == "ewsOnline")
            {
                ExportDebugOut.Debug("EWS Online Selected");
                dal = ExecuteDALFunction.CreateExchangeEWSDal(userName, password, exchData.email, exchData.userGuid, pubFolders, serverUrl);
                tree = dal.GetFolders();
                ExportDebugOut.Debug("EWS...OK");
            }

        }

        /// <summary>
        /// Both radio buttons share this handler, so it runs for the one being unchecked and again
        /// for the one being checked. Switching to "all" clears the tree view, but leaves dals
        /// untouched here.
        /// </summary>
        private void rdb_CheckedChanged(object sender, EventArgs e)
        {
            if (rdbSelected.Checked)
            {
                txtAddress.Enabled = true;
                btnSelectMailbox.Enabled = true;
            }
            else
            {
                txtAddress.Enabled = false;
                btnSelectMailbox.Enabled = false;
                cboxExportAllFolders.Checked = true;
                treeView1.Nodes.Clear();
            }
            ValidateControl();
        }

        /// <summary>
        /// Next is enabled in "all mailboxes" mode, or in selected mode once at least one mailbox
        /// root is in the tree; Back and Cancel always stay enabled.
        /// </summary>
        public void ValidateControl()
        {
            bool enableNext = false;
            if (rdbAll.Checked)
            {
                enableNext = true;
            }
            else if ( treeView1.Nodes.Count > 0 )
            {
                enableNext = true;
            }

            if (enableNext)
            {
                parentWizard.OnWizardButtonChangeEvent(this, new WizardButtonChangeEventArgs(
                    new WizardButtons(WizardButton.BackEnabled,
                                      WizardButton.NextEnabled,
                                      WizardButton.CancelEnabled)));
            }
            else
            {
                parentWizard.OnWizardButtonChangeEvent(this, new WizardButtonChangeEventArgs(
                    new WizardButtons(WizardButton.BackEnabled,
                                      WizardButton.NextDisabled,
                                      WizardButton.CancelEnabled)));
            }

        }

        /// <summary>
        /// Only checking has an effect; clearing the box leaves node check states as they are.
        /// </summary>
        private void cboxExportAllFolders_CheckedChanged(object sender, EventArgs e)
        {
            if (cboxExportAllFolders.Checked)
            {
                foreach (TreeNode tn in treeView1.Nodes)
                {
                    Util._traverseAndCheck(tn);
                }
            }
        }

        /// <summary>
        /// Enter in the address box runs the same lookup as the button, with null sender and args.
        /// </summary>
        private void txtAddress_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                btnSelectMailbox_Click(null, null);
            }
        }
        private void Event_linkMailboxAccessHlp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // An empty or whitespace help ID shows a plain message and opens nothing.
                string HelpID = HelpLinkHelper.MailboxPermissionsHelpID;

                if (string.IsNullOrWhiteSpace(HelpID))
                {
                    MessageBox.Show(this, "LANDETRO Archiver Import Export Tool: Help Not Found");
                    return;
                }

                //try to read the language code from the config
                string languageCode = FrmImportExport.CULTURE;

                // Language comes from the configured culture, then the registry "Language" value,
                // then "en". A culture such as "de-DE" is cut to "de", while a registry value is
                // used unchanged.
                if (string.IsNullOrEmpty(languageCode))
                {
                    //try to detect language from Registry: .. [HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\LANDETRO\MAR12\Config]
                    string language = Utilities.GetRegistryData(Microsoft.Win32.RegistryHive.LocalMachine, @"Software\LANDETRO\MAR12\Config", "Language");
                    if (!string.IsNullOrEmpty(language))
                    {
                        languageCode = language;
                    }
                }
                else if (languageCode.IndexOf('-') > 0)
                {
                    // Requires the dash after the first character, so "de-DE" becomes "de" but
                    // "-x" is kept whole.
                    languageCode = languageCode.Substring(0, languageCode.IndexOf('-'));
                }

                if (string.IsNullOrEmpty(languageCode))
                    languageCode = "en";

                string sURLTemplate = Properties.Settings.Default.OnlineHelpURL;
                if (sURLTemplate.Length > 0)
                {
                    // Fills the {language} and {section} placeholders and hands the URL to the
                    // shell to open.
                    System.Diagnostics.Process.Start(sURLTemplate.Replace("{language}", languageCode).Replace("{section}", HelpID));
                }
                else
                {
                    Trace.WriteLine("error: Could not find online Help template! ", CAT);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("error: Could not get help: " + ex.ToString(), CAT);
            }
        }
        /// <summary>
        /// Settings are reloaded each time the page is shown and saved each time it is hidden.
        /// </summary>
        private void MailboxSelection_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible)
               LoadSettings();
            else
            {
               SaveSettings();
            }
        }

        /// <summary>
        /// Unchecking any node turns off the all-folders box, which does not uncheck other nodes.
        /// Holding Ctrl applies the change to the node's children.
        /// </summary>
        private void treeView1_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (!e.Node.Checked)
            {
                cboxExportAllFolders.Checked = false;
            }
            if (Control.ModifierKeys == Keys.Control)
            {
                ManageTreeChecked(e.Node);
            }
        }

        /// <summary>
        /// Setting a child's Checked raises AfterCheck for it, so while Ctrl is still held an
        /// uncheck cascades down the whole subtree. Gray children refuse the change through
        /// BeforeCheck.
        /// </summary>
        private void ManageTreeChecked(TreeNode node)
        {
            foreach (TreeNode tn in node.Nodes)
            {
                if (node.Checked)
                {
                    Util._traverseAndCheck(tn);
                }
                else
                {
                    tn.Checked = node.Checked;
                }
            }
        }

        /// <summary>
        /// Gray fore color marks a locked calendar folder; this cancels both user and programmatic
        /// check changes on it.
        /// </summary>
        private void treeView1_BeforeCheck(object sender, TreeViewCancelEventArgs e)
        {
            if (Color.Gray == e.Node.ForeColor)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Only children of each root are inspected here, and their descendants through
        /// TraverseFullList. Every child's Tag must hold an ExchPstExport.Tree. Recursion follows
        /// that Tree's nodes count, not the TreeNode's children.
        /// </summary>
        private void cbCalendarItems_CheckedChanged(object sender, EventArgs e)
        {
            if (!cbCalendarItems.Checked)
            {
                foreach (TreeNode rootNode in treeView1.Nodes)
                {
                    foreach (TreeNode childNode in rootNode.Nodes)
                    {
                        // Turning calendar export off only grays "C_" folders; their check state
                        // is left as it was.
                        ExchPstExport.Tree nodeTree = (ExchPstExport.Tree)childNode.Tag;
                        if (nodeTree.ID.StartsWith("C_"))
                            childNode.ForeColor = Color.Gray;
                        if (nodeTree.nodes.Count > 0)
                        {
                            TraverseFullList(childNode, Color.Gray);
                        }
                    }
                }
            }
            else
            {
                foreach (TreeNode rootNode in treeView1.Nodes)
                {
                    foreach (TreeNode childNode in rootNode.Nodes)
                    {
                        ExchPstExport.Tree nodeTree = (ExchPstExport.Tree)childNode.Tag;
                        if (nodeTree.ID.StartsWith("C_"))
                        {
                            // Color is set to black before Checked, because BeforeCheck would
                            // cancel the check while the node is still gray.
                            childNode.ForeColor = Color.Black;
                            childNode.Checked = true;
                        }
                        if (nodeTree.nodes.Count > 0)
                        {
                            TraverseFullList(childNode, Color.Black);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies the same "C_" rule recursively below the given node: gray locks the node, and
        /// black unlocks and checks it.
        /// </summary>
        private void TraverseFullList(TreeNode item, Color col)
        {
            foreach (TreeNode node in item.Nodes)
            {
                ExchPstExport.Tree nodeTree = (ExchPstExport.Tree)node.Tag;
                if (nodeTree.ID.StartsWith("C_"))
                {
                    node.ForeColor = col;
                    if (col == Color.Black)
                    {
                        node.Checked = true;
                    }
                }

                if (nodeTree.nodes.Count > 0)
                {
                    TraverseFullList(node, col);
                }
            }
        }

        /// <summary>
        /// Gray (locked calendar) nodes also cannot be selected.
        /// </summary>
        private void treeView1_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            if (Color.Gray == e.Node.ForeColor)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Shows an informational message explaining calendar item export.
        /// </summary>
        private void lnkCalItems_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            LANDETRO.Common.Win.Localization.MessageBox.Show(this, Properties.Resources.Message_CalendarItems,
                    Properties.Resources.Message_ExportingCalendarItems, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
