/*
 * Dialog for choosing archive stores from a list that is loaded in the background. Load disables
 * the grid and the filter box and starts bwLoad. When bwLoad completes, the list is bound to the
 * grid, the id and type columns are hidden, and the stores passed in through SelectedArchiveStores
 * are reselected by DatabaseId. Typing in the filter selects the first store whose name starts
 * with the text. Up or Down in the filter box moves the selection and copies the name back, and
 * ignoreTextChange stops that copy from running the search again. Reading SelectedArchiveStores
 * rebuilds the list from the selected rows.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using MArcImportExport.MarcStore;

using LANDETRO.Common.Win.Localization;

namespace MArcImportExport.BulkExport
{
    public class FrmArchiveStores : Form
    {
        #region Variables

        private BulkExport bulkExport;
        private List<ConnectionName> selectedArchiveStores;
        private List<ConnectionName> archiveStores;
        /// <summary>
        /// Set just before the filter text is changed from code; the next TextChanged skips the
        /// search and clears the flag.
        /// </summary>
        bool ignoreTextChange;
        private string cultureName;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtFilter;
        private System.Windows.Forms.DataGridView dgvArchiveStores;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.ComponentModel.BackgroundWorker bwLoad;
        private LANDETRO.Common.Win.Localization.LocalizationProvider localizationProvider1;

        #endregion

        #region Properties

        /// <summary>
        /// The setter only records which stores to preselect when loading finishes. The getter
        /// ignores that value: it builds a new list from the selected grid rows, reading the hidden
        /// DatabaseId and DatabaseType cells, and stores that list back in the field.
        /// </summary>
        public List<ConnectionName> SelectedArchiveStores
        {
            set 
            {
                selectedArchiveStores = value;
            }
            get
            {
                selectedArchiveStores = new List<ConnectionName>(dgvArchiveStores.SelectedRows.Count);
                for (int i = 0; i < dgvArchiveStores.SelectedRows.Count; i++)
                {
                    ConnectionName connectionName = new ConnectionName();
                    connectionName.DatabaseName = dgvArchiveStores.SelectedRows[i].Cells["DatabaseName"].Value.ToString();
                    connectionName.DatabaseId = dgvArchiveStores.SelectedRows[i].Cells["DatabaseId"].Value.ToString();
                    connectionName.DatabaseType = (DatabaseType)dgvArchiveStores.SelectedRows[i].Cells["DatabaseType"].Value;

                    selectedArchiveStores.Add(connectionName);
                }

                return selectedArchiveStores;
            }
        }

        #endregion

        #region Constructors

        public FrmArchiveStores(BulkExport bulkExport)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            this.bulkExport = bulkExport;

            //
            // Localization
            //
            cultureName = System.Threading.Thread.CurrentThread.CurrentUICulture.ToString();
            localizationProvider1.ApplyCulture(FrmImportExport.PRODUCTCODE, FrmImportExport.CULTURE);
        } 

        #endregion

        #region Form Events

        private void FrmArchiveStores_Load(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            dgvArchiveStores.Enabled = false;
            txtFilter.Enabled = false;
            // The grid and the filter stay disabled until bwLoad_RunWorkerCompleted, so the filter
            // cannot search before archiveStores is set.
            bwLoad.RunWorkerAsync();
        }

        private void Event_txtFilter_TextChanged(object sender, EventArgs e)
        {
            if (!ignoreTextChange)
            {
                dgvArchiveStores.ClearSelection();
                // The grid is bound to archiveStores itself, so a list index serves as the row
                // index. An empty filter matches the first store; if nothing matches, no row is
                // selected.
                int index = archiveStores.FindIndex
                (
                    delegate(ConnectionName u)
                    { return u.DatabaseName.StartsWith(txtFilter.Text, StringComparison.CurrentCultureIgnoreCase); }
                );
                if (index >= 0 && index < dgvArchiveStores.Rows.Count)
                {
                    dgvArchiveStores.Rows[index].Selected = true;
                }
            }
            ignoreTextChange = false;
        }

        private void bwLoad_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Runs on the worker thread and touches no controls; an exception thrown here reaches
            // the completed handler as e.Error.
            archiveStores = new List<ConnectionName>(bulkExport.GetArchiveStoresList());
        }

        private void bwLoad_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                // A failed load is reported and leaves the list empty.
                archiveStores = new List<ConnectionName>();
                LANDETRO.Common.Win.Localization.MessageBox.Show(this, e.Error.Message, MArcImportExport.Properties.Resources.FrmImportExport, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else if (!e.Cancelled)
            {
                // The columns are hidden rather than removed because the SelectedArchiveStores
                // getter reads their cells.
                dgvArchiveStores.DataSource = archiveStores;
                dgvArchiveStores.Columns["DatabaseId"].Visible = false;
                dgvArchiveStores.Columns["DatabaseType"].Visible = false;
                dgvArchiveStores.ClearSelection();
                if (selectedArchiveStores != null)
                {
                    for (int i = 0; i < selectedArchiveStores.Count; i++)
                    {
                        // Matching is by DatabaseId, ignoring case; stores that are no longer in
                        // the list are skipped.
                        int index = archiveStores.FindIndex
                        (
                            delegate(ConnectionName u)
                            { return string.Equals(u.DatabaseId, selectedArchiveStores[i].DatabaseId, StringComparison.CurrentCultureIgnoreCase); }
                        );
                        if (index >= 0 && index < dgvArchiveStores.Rows.Count)
                        {
                            dgvArchiveStores.Rows[index].Selected = true;
                        }
                    }
                }
            }
            // Controls are re-enabled whether the load succeeded, failed or was cancelled.
            Cursor = Cursors.Default;
            txtFilter.Enabled = true;
            dgvArchiveStores.Enabled = true;
        }

        private void Event_txtFilter_KeyDown(object sender, KeyEventArgs e)
        {
            // Only a single selection is moved. With five rows, Down at index 2 selects row 3,
            // while Down at index 4 or Up at index 0 changes nothing.
            if (dgvArchiveStores.SelectedRows.Count == 1)
            {
                int index = dgvArchiveStores.SelectedRows[0].Index;
                bool foundNewSelection = false;
                switch (e.KeyCode)
                {
                    case Keys.Up:
                        {
                            if (index > 0)
                            {
                                dgvArchiveStores.Rows[index].Selected = false;
                                dgvArchiveStores.Rows[index - 1].Selected = true;
                                foundNewSelection = true;
                            }
                        }
                        break;

                    case Keys.Down:
                        {
                            if (index < dgvArchiveStores.Rows.Count - 1)
                            {
                                dgvArchiveStores.Rows[index].Selected = false;
                                dgvArchiveStores.Rows[index + 1].Selected = true;
                                foundNewSelection = true;
                            }
                        }
                        break;
                }

                if (foundNewSelection)
                {
                    ConnectionName connectionName = dgvArchiveStores.SelectedRows[0].DataBoundItem as ConnectionName;
                    if (connectionName != null)
                    {
                        // Suppresses the search the next line would trigger, which could select an
                        // earlier row whose name starts with the same text; the caret is then
                        // moved to the end of the text.
                        ignoreTextChange = true;
                        txtFilter.Text = connectionName.DatabaseName;
                        txtFilter.Select(txtFilter.Text.Length, 0);
                    }
                }
            }
        }

        #endregion

        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// OK and Cancel close the dialog through their DialogResult values, and the Enter and Esc
        /// keys map to those two buttons.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmArchiveStores));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtFilter = new System.Windows.Forms.TextBox();
            this.dgvArchiveStores = new System.Windows.Forms.DataGridView();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.bwLoad = new System.ComponentModel.BackgroundWorker();
            this.localizationProvider1 = new LANDETRO.Common.Win.Localization.LocalizationProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.dgvArchiveStores)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // txtFilter
            // 
            resources.ApplyResources(this.txtFilter, "txtFilter");
            this.txtFilter.Name = "txtFilter";
            this.txtFilter.TextChanged += new System.EventHandler(this.Event_txtFilter_TextChanged);
            this.txtFilter.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Event_txtFilter_KeyDown);
            // 
            // dgvArchiveStores
            // 
            resources.ApplyResources(this.dgvArchiveStores, "dgvArchiveStores");
            this.dgvArchiveStores.AllowUserToAddRows = false;
            this.dgvArchiveStores.AllowUserToDeleteRows = false;
            this.dgvArchiveStores.AllowUserToOrderColumns = true;
            this.dgvArchiveStores.AllowUserToResizeRows = false;
            this.dgvArchiveStores.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvArchiveStores.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgvArchiveStores.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.dgvArchiveStores.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvArchiveStores.ColumnHeadersVisible = false;
            this.dgvArchiveStores.Name = "dgvArchiveStores";
            this.dgvArchiveStores.ReadOnly = true;
            this.dgvArchiveStores.RowHeadersVisible = false;
            this.dgvArchiveStores.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgvArchiveStores.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // bwLoad
            // 
            this.bwLoad.WorkerSupportsCancellation = true;
            this.bwLoad.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwLoad_DoWork);
            this.bwLoad.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwLoad_RunWorkerCompleted);
            // 
            // localizationProvider1
            // 
            this.localizationProvider1.ApplyRightToLeft = true;
            this.localizationProvider1.ApplyRightToLeftLayout = true;
            this.localizationProvider1.AddForm(this);
            // 
            // FrmArchiveStores
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.dgvArchiveStores);
            this.Controls.Add(this.txtFilter);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmArchiveStores";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.FrmArchiveStores_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgvArchiveStores)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

    }
}
