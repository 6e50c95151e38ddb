using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;

using ExchPstExport;
using LANDETRO.Common.Win.Localization;
using System.Drawing;

namespace MArcImportExport.PSTImport
{
    public partial class PSTSelection : ExportSelection
    {
        PSTImportMasterControl parentWizard;

        public PSTSelection(PSTImportMasterControl parent)
        {
            InitializeComponent();
            // This must run so the base GetCheckedNodes reads this tree.
            SetTreeView(treeViewPST);
            parentWizard = parent;
            btnRemove.Enabled = false;
        }

        /// <summary>
        /// Open's the Windows File Dialog to allow the user to select a PST File that contains email, the PST is then enumerated and added to the list of applicable PSTs to be processed by MAIS.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            ExportDebugOut.Debug("Add PST...");
            openPSTDialog.FileName = string.Empty;
            if (openPSTDialog.ShowDialog() == DialogResult.OK)
            {
                string pstIdentifier = openPSTDialog.FileName;
                ExportDebugOut.Debug(pstIdentifier);

                try
                {
                    // An exclusive read/write open fails when another process holds the file. In
                    // that case the in-use message is shown and nothing is added.
                    using (FileStream f = File.Open(pstIdentifier, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                    {
                        f.Close();
                        f.Dispose();
                    }
                }
                catch (Exception)
                {
                    System.Windows.Forms.MessageBox.Show(this, Properties.Resources.Error_PSTInUse, Properties.Resources.Caption_PSTFileSelection, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                EEWizDAL dal = null;
                try
                {

                    dal = ExecuteDALFunction.CreatePSTMAPIDal(pstIdentifier);
                    ExportDebugOut.Debug("Traverse Folders in PST...");
                    Tree root = dal.GetFolders();
                    TreeNode parent;
                    // BuildTree gets true when calendar items are excluded.
                    if (chkExportCalItems.Checked)
                       parent = ExecuteDALFunction.BuildTree(root, false);
                    else
                        parent = ExecuteDALFunction.BuildTree(root, true);
                    treeViewPST.Nodes.Add(parent);
                    parent.Expand();
                    parent.EnsureVisible();
                    // Every folder of a newly added file starts checked.
                    Util._traverseAndCheck(parent);
                    // btnRemove looks the DAL up by the top node's Tag, so that Tag has to be this
                    // root object.
                    dals.Add(root, dal);

                    ExportDebugOut.Debug("Traverse Folders.");

                    // Back stays disabled because this is the first page.
                    parentWizard.OnWizardButtonChangeEvent(this, new WizardButtonChangeEventArgs(new WizardButtons(WizardButton.BackDisabled, WizardButton.NextEnabled, WizardButton.CancelEnabled)));
                }
                catch (Exception)
                {
                    // Any failure while reading the file surfaces as this ApplicationException,
                    // once a DAL that was created is uninitialised. The inner exception is not kept.
                    if (dal != null)
                        dal.UnInit();
                    throw new ApplicationException("PST Cannot be Read - Is Outlook Installed?");
                }
            }
            ExportDebugOut.Debug("Add PST...OK");
        }

        /// <summary>
        /// Returns if there has been a PST added/enumerated
        /// </summary>
        /// <returns></returns>
        public Boolean NodesAvailable()
        {
            return treeViewPST.Nodes.Count > 0;
        }

        /// <summary>
        /// Allows the user to select the PST node to remove the PST when they select "Remove"
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeViewPST_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Only a file's top node can be removed.
            if (e.Node.Level == 0)
            {
                btnRemove.Enabled = true;
            }
            else
            {
                btnRemove.Enabled = false;
            }
        }

        /// <summary>
        /// Allows the user to remove the PST by selecting remove, the tag on the PST is the root folder which is selected and then removed from the Dictionary of DALs and then from the treeview.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRemove_Click(object sender, EventArgs e)
        {
            if (treeViewPST.SelectedNode != null)
            {
                ExportDebugOut.Debug("Remove PST");
                TreeNode node = treeViewPST.SelectedNode;
                if (node.Level == 0)
                {
                    Tree root = (Tree)node.Tag;
                    // The DAL is uninitialised before its entry and node are dropped.
                    dals[root].UnInit();
                    dals.Remove(root);
                    treeViewPST.Nodes.Remove(node);
                    GC.Collect();
                    ExportDebugOut.Debug("Remove PST...OK");
                }

                // With no files left, Next is disabled.
                if (treeViewPST.Nodes.Count <= 0)
                {
                    //after removing all the nodes there is nothing available to process, so moving on is disabled.
                    parentWizard.OnWizardButtonChangeEvent(this, new WizardButtonChangeEventArgs(new WizardButtons(WizardButton.BackDisabled, WizardButton.NextDisabled, WizardButton.CancelEnabled)));
                    ExportDebugOut.Debug("Back Disabled - No PSTs Available.");
                }
                btnRemove.Enabled = false;
                treeViewPST.SelectedNode = null;
            }
        }

        /// <summary>
        /// If the CTRL Key is held down while selecting a folder, it will check every sub node folder as well as the root  folder that was initially selected
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeViewPST_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Only a check made while Ctrl is held spreads to the child folders.
            if (Control.ModifierKeys == Keys.Control)
            {
                ExportDebugOut.Debug("Ctrl Key press detected..");
                ManageTreeChecked(e.Node);
            }
        }

        /// <summary>
        /// Checks or unchecks, all folders within the PST as long as they are not grayed out (calendar items if toggle is off)
        /// </summary>
        /// <param name="node"></param>
        private void ManageTreeChecked(TreeNode node)
        {
            foreach (TreeNode child in node.Nodes)
            {
                // Unchecking sets each child directly. Each change raises AfterCheck again, so
                // with Ctrl still held it descends further.
                if (node.Checked)
                {
                    ExchPstExport.Util._traverseAndCheck(child);
                }
                else
                {
                    child.Checked = node.Checked;
                }
            }
        }

        private void chkExportCalItems_CheckedChanged(object sender, EventArgs e)
        {
            if (!chkExportCalItems.Checked)
            {
                foreach (TreeNode fileNode in treeViewPST.Nodes)
                {
                    foreach (TreeNode node in fileNode.Nodes)
                    {
                        Tree folder = (Tree)node.Tag;
                        // Folders whose ID starts with "C_" are greyed. BeforeCheck and
                        // BeforeSelect then refuse to check or select them. Top nodes are not
                        // examined.
                        if (folder.ID.StartsWith("C_"))
                        {
                            node.ForeColor = Color.Gray;
                        }
                        if (folder.nodes.Count > 0)
                        {
                            TraverseFullList(node, Color.Gray);
                        }
                    }
                }
            }
            else
            {
                foreach (TreeNode fileNode in treeViewPST.Nodes)
                {
                    foreach (TreeNode node in fileNode.Nodes)
                    {
                        Tree folder = (Tree)node.Tag;
                        if (folder.ID.StartsWith("C_"))
                        {
                            node.ForeColor = Color.Black;
                            // Re-enabled calendar folders are checked again. This happens only
                            // when the option is turned on.
                            node.Checked = true;
                        }
                        if (folder.nodes.Count > 0)
                        {
                            TraverseFullList(node, Color.Black);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Alters the color of the mailbox folders depending on if the user has selected to exclude calendar items
        /// </summary>
        /// <param name="item"></param>
        /// <param name="color"></param>
        private void TraverseFullList(TreeNode item, Color color)
        {
            foreach (TreeNode node in item.Nodes)
            {
                Tree folder = (Tree)node.Tag;
                if (folder.ID.StartsWith("C_"))
                {
                    node.ForeColor = color;
                    if (color == Color.Black)
                        node.Checked = true;
                }
                if (folder.nodes.Count > 0)
                {
                    TraverseFullList(node, color);
                }

            }
        }

        private void treeViewPST_BeforeCheck(object sender, TreeViewCancelEventArgs e)
        {
            // A greyed node is locked, so any change to its check state is cancelled.
            if (Color.Gray == e.Node.ForeColor)
            {
                e.Cancel = true;
            }

        }

        private void treeViewPST_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {

            if (Color.Gray == e.Node.ForeColor)
            {
                e.Cancel = true;
            }
        }

        private void lnkCalHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            LANDETRO.Common.Win.Localization.MessageBox.Show(this, Properties.Resources.Message_CalendarItemsPST, Properties.Resources.Message_ExportingCalendarItems, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
