namespace MArcImportExport.BulkExport
{
    public partial class Advanced
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.SplitContainer scSearch;
        private System.Windows.Forms.GroupBox grpAdvanced;
        private System.Windows.Forms.Button btnSearchCollapse;
        private System.Windows.Forms.Button btnReset;
        private System.Windows.Forms.Button btnFind;
        private System.Windows.Forms.GroupBox grpQueryCriteria;
        private System.Windows.Forms.Panel pnlSearchInclude;
        private System.Windows.Forms.CheckBox chkMailbox;
        private System.Windows.Forms.CheckBox chkRestrictSearch;
        private System.Windows.Forms.Button btnMailboxes;
        private System.Windows.Forms.TextBox txtMailbox;
        private System.Windows.Forms.LinkLabel lblArchiveStores;
        private System.Windows.Forms.RadioButton rbSelectiveArchiveStores;
        private System.Windows.Forms.RadioButton rbAllArchiveStores;
        private System.Windows.Forms.DataGridView dgvResults;
        private PageNavigator pageNavResults;
        private System.ComponentModel.BackgroundWorker bwLoad;
        private System.ComponentModel.BackgroundWorker bwSearch;
        private System.Windows.Forms.Label lblResult;
        private System.Windows.Forms.TabControl tabControlQueryCriteria;
        private System.Windows.Forms.TabPage tabPageInclude;
        private System.Windows.Forms.TabPage tabPageExclude;
        private System.Windows.Forms.Panel pnlSearchExclude;
        private System.Windows.Forms.ToolStrip tbrInclude;
        private System.Windows.Forms.ToolStripComboBox cmbInclude;
        private System.Windows.Forms.ToolStripButton btnAddInclude;
        private System.Windows.Forms.ToolStrip tbrExclude;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripButton btnAddExclude;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Advanced));
            this.scSearch = new System.Windows.Forms.SplitContainer();
            this.grpAdvanced = new System.Windows.Forms.GroupBox();
            this.lblArchiveStores = new System.Windows.Forms.LinkLabel();
            this.rbSelectiveArchiveStores = new System.Windows.Forms.RadioButton();
            this.rbAllArchiveStores = new System.Windows.Forms.RadioButton();
            this.btnMailboxes = new System.Windows.Forms.Button();
            this.txtMailbox = new System.Windows.Forms.TextBox();
            this.chkRestrictSearch = new System.Windows.Forms.CheckBox();
            this.btnSearchCollapse = new System.Windows.Forms.Button();
            this.grpQueryCriteria = new System.Windows.Forms.GroupBox();
            this.tabControlQueryCriteria = new System.Windows.Forms.TabControl();
            this.tabPageInclude = new System.Windows.Forms.TabPage();
            this.tbrInclude = new System.Windows.Forms.ToolStrip();
            this.cmbInclude = new System.Windows.Forms.ToolStripComboBox();
            this.btnAddInclude = new System.Windows.Forms.ToolStripButton();
            this.pnlSearchInclude = new System.Windows.Forms.Panel();
            this.tabPageExclude = new System.Windows.Forms.TabPage();
            this.tbrExclude = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.btnAddExclude = new System.Windows.Forms.ToolStripButton();
            this.pnlSearchExclude = new System.Windows.Forms.Panel();
            this.btnReset = new System.Windows.Forms.Button();
            this.btnFind = new System.Windows.Forms.Button();
            this.chkMailbox = new System.Windows.Forms.CheckBox();
            this.dgvResults = new System.Windows.Forms.DataGridView();
            this.bwLoad = new System.ComponentModel.BackgroundWorker();
            this.bwSearch = new System.ComponentModel.BackgroundWorker();
            this.lblResult = new System.Windows.Forms.Label();
            this.pageNavResults = new PageNavigator();
            ((System.ComponentModel.ISupportInitialize)this.scSearch).BeginInit();
            this.scSearch.Panel1.SuspendLayout();
            this.scSearch.Panel2.SuspendLayout();
            this.scSearch.SuspendLayout();
            this.grpAdvanced.SuspendLayout();
            this.grpQueryCriteria.SuspendLayout();
            this.tabControlQueryCriteria.SuspendLayout();
            this.tabPageInclude.SuspendLayout();
            this.tbrInclude.SuspendLayout();
            this.tabPageExclude.SuspendLayout();
            this.tbrExclude.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.dgvResults).BeginInit();
            this.SuspendLayout();
            // 
            // scSearch
            // 
            resources.ApplyResources(this.scSearch, "scSearch");
            this.scSearch.Name = "scSearch";
            // 
            // scSearch.Panel1
            // 
            this.scSearch.Panel1.Controls.Add(this.grpAdvanced);
            // 
            // scSearch.Panel2
            // 
            this.scSearch.Panel2.Controls.Add(this.dgvResults);
            // 
            // grpAdvanced
            // 
            this.grpAdvanced.Controls.Add(this.lblArchiveStores);
            this.grpAdvanced.Controls.Add(this.rbSelectiveArchiveStores);
            this.grpAdvanced.Controls.Add(this.rbAllArchiveStores);
            this.grpAdvanced.Controls.Add(this.btnMailboxes);
            this.grpAdvanced.Controls.Add(this.txtMailbox);
            this.grpAdvanced.Controls.Add(this.chkRestrictSearch);
            this.grpAdvanced.Controls.Add(this.btnSearchCollapse);
            this.grpAdvanced.Controls.Add(this.grpQueryCriteria);
            this.grpAdvanced.Controls.Add(this.chkMailbox);
            resources.ApplyResources(this.grpAdvanced, "grpAdvanced");
            this.grpAdvanced.Name = "grpAdvanced";
            this.grpAdvanced.TabStop = false;
            // 
            // lblArchiveStores
            // 
            resources.ApplyResources(this.lblArchiveStores, "lblArchiveStores");
            this.lblArchiveStores.Name = "lblArchiveStores";
            this.lblArchiveStores.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.Event_lblArchiveStores_LinkClicked);
            // 
            // rbSelectiveArchiveStores
            // 
            resources.ApplyResources(this.rbSelectiveArchiveStores, "rbSelectiveArchiveStores");
            this.rbSelectiveArchiveStores.Name = "rbSelectiveArchiveStores";
            this.rbSelectiveArchiveStores.TabStop = true;
            this.rbSelectiveArchiveStores.UseVisualStyleBackColor = true;
            this.rbSelectiveArchiveStores.CheckedChanged += new System.EventHandler(this.Event_rbSelectiveArchiveStores_CheckedChanged);
            // 
            // rbAllArchiveStores
            // 
            resources.ApplyResources(this.rbAllArchiveStores, "rbAllArchiveStores");
            this.rbAllArchiveStores.Name = "rbAllArchiveStores";
            this.rbAllArchiveStores.TabStop = true;
            this.rbAllArchiveStores.UseVisualStyleBackColor = true;
            this.rbAllArchiveStores.CheckedChanged += new System.EventHandler(this.Event_rbAllArchiveStores_CheckedChanged);
            // 
            // btnMailboxes
            // 
            resources.ApplyResources(this.btnMailboxes, "btnMailboxes");
            this.btnMailboxes.Name = "btnMailboxes";
            this.btnMailboxes.UseVisualStyleBackColor = true;
            this.btnMailboxes.Click += new System.EventHandler(this.Event_btnMailboxes_Click);
            // 
            // txtMailbox
            // 
            resources.ApplyResources(this.txtMailbox, "txtMailbox");
            this.txtMailbox.Name = "txtMailbox";
            this.txtMailbox.ReadOnly = true;
            this.txtMailbox.Click += new System.EventHandler(this.Event_txtMailbox_Click);
            // 
            // chkRestrictSearch
            // 
            resources.ApplyResources(this.chkRestrictSearch, "chkRestrictSearch");
            this.chkRestrictSearch.Name = "chkRestrictSearch";
            this.chkRestrictSearch.UseVisualStyleBackColor = true;
            this.chkRestrictSearch.CheckedChanged += new System.EventHandler(this.Event_chkRestrictSearch_CheckedChanged);
            // 
            // btnSearchCollapse
            // 
            resources.ApplyResources(this.btnSearchCollapse, "btnSearchCollapse");
            this.btnSearchCollapse.Name = "btnSearchCollapse";
            this.btnSearchCollapse.UseVisualStyleBackColor = true;
            this.btnSearchCollapse.Click += new System.EventHandler(this.Event_btnSearchCollapse_Click);
            // 
            // grpQueryCriteria
            // 
            this.grpQueryCriteria.Controls.Add(this.tabControlQueryCriteria);
            this.grpQueryCriteria.Controls.Add(this.btnReset);
            this.grpQueryCriteria.Controls.Add(this.btnFind);
            resources.ApplyResources(this.grpQueryCriteria, "grpQueryCriteria");
            this.grpQueryCriteria.Name = "grpQueryCriteria";
            this.grpQueryCriteria.TabStop = false;
            // 
            // tabControlQueryCriteria
            // 
            this.tabControlQueryCriteria.Controls.Add(this.tabPageInclude);
            this.tabControlQueryCriteria.Controls.Add(this.tabPageExclude);
            resources.ApplyResources(this.tabControlQueryCriteria, "tabControlQueryCriteria");
            this.tabControlQueryCriteria.Multiline = true;
            this.tabControlQueryCriteria.Name = "tabControlQueryCriteria";
            this.tabControlQueryCriteria.SelectedIndex = 0;
            // 
            // tabPageInclude
            // 
            this.tabPageInclude.Controls.Add(this.tbrInclude);
            this.tabPageInclude.Controls.Add(this.pnlSearchInclude);
            resources.ApplyResources(this.tabPageInclude, "tabPageInclude");
            this.tabPageInclude.Name = "tabPageInclude";
            this.tabPageInclude.UseVisualStyleBackColor = true;
            // 
            // tbrInclude
            // 
            this.tbrInclude.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmbInclude,
            this.btnAddInclude});
            resources.ApplyResources(this.tbrInclude, "tbrInclude");
            this.tbrInclude.Name = "tbrInclude";
            // 
            // cmbInclude
            // 
            resources.ApplyResources(this.cmbInclude, "cmbInclude");
            this.cmbInclude.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbInclude.DropDownWidth = 250;
            this.cmbInclude.Items.AddRange(new object[] {
            resources.GetString("cmbInclude.Items"),
            resources.GetString("cmbInclude.Items1")});
            this.cmbInclude.Name = "cmbInclude";
            // 
            // btnAddInclude
            // 
            this.btnAddInclude.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnAddInclude, "btnAddInclude");
            this.btnAddInclude.Name = "btnAddInclude";
            this.btnAddInclude.Click += new System.EventHandler(this.Event_btnAdd_Click);
            // 
            // pnlSearchInclude
            // 
            resources.ApplyResources(this.pnlSearchInclude, "pnlSearchInclude");
            this.pnlSearchInclude.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlSearchInclude.Name = "pnlSearchInclude";
            // 
            // tabPageExclude
            // 
            this.tabPageExclude.Controls.Add(this.tbrExclude);
            this.tabPageExclude.Controls.Add(this.pnlSearchExclude);
            resources.ApplyResources(this.tabPageExclude, "tabPageExclude");
            this.tabPageExclude.Name = "tabPageExclude";
            this.tabPageExclude.UseVisualStyleBackColor = true;
            // 
            // tbrExclude
            // 
            this.tbrExclude.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.btnAddExclude});
            resources.ApplyResources(this.tbrExclude, "tbrExclude");
            this.tbrExclude.Name = "tbrExclude";
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            resources.ApplyResources(this.toolStripLabel1, "toolStripLabel1");
            // 
            // btnAddExclude
            // 
            this.btnAddExclude.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnAddExclude, "btnAddExclude");
            this.btnAddExclude.Name = "btnAddExclude";
            this.btnAddExclude.Click += new System.EventHandler(this.Event_btnAdd_Click);
            // 
            // pnlSearchExclude
            // 
            resources.ApplyResources(this.pnlSearchExclude, "pnlSearchExclude");
            this.pnlSearchExclude.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlSearchExclude.Name = "pnlSearchExclude";
            // 
            // btnReset
            // 
            resources.ApplyResources(this.btnReset, "btnReset");
            this.btnReset.Name = "btnReset";
            this.btnReset.UseVisualStyleBackColor = true;
            this.btnReset.Click += new System.EventHandler(this.Event_btnReset_Click);
            // 
            // btnFind
            // 
            resources.ApplyResources(this.btnFind, "btnFind");
            this.btnFind.Name = "btnFind";
            this.btnFind.UseVisualStyleBackColor = true;
            this.btnFind.Click += new System.EventHandler(this.Event_btnFind_Click);
            // 
            // chkMailbox
            // 
            resources.ApplyResources(this.chkMailbox, "chkMailbox");
            this.chkMailbox.Name = "chkMailbox";
            this.chkMailbox.UseVisualStyleBackColor = true;
            this.chkMailbox.CheckedChanged += new System.EventHandler(this.Event_chkMailbox_CheckedChanged);
            // 
            // dgvResults
            // 
            this.dgvResults.AllowUserToAddRows = false;
            this.dgvResults.AllowUserToDeleteRows = false;
            this.dgvResults.AllowUserToOrderColumns = true;
            this.dgvResults.AllowUserToResizeRows = false;
            this.dgvResults.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgvResults.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.dgvResults, "dgvResults");
            this.dgvResults.Name = "dgvResults";
            this.dgvResults.ReadOnly = true;
            this.dgvResults.RowHeadersVisible = false;
            this.dgvResults.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvResults.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.Event_dgvResults_CellDoubleClick);
            this.dgvResults.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.Event_dgvResults_ColumnHeaderMouseClick);
            // 
            // bwLoad
            // 
            this.bwLoad.DoWork += new System.ComponentModel.DoWorkEventHandler(this.Event_bwLoad_DoWork);
            this.bwLoad.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.Event_bwLoad_RunWorkerCompleted);
            // 
            // bwSearch
            // 
            this.bwSearch.DoWork += new System.ComponentModel.DoWorkEventHandler(this.Event_bwSearch_DoWork);
            this.bwSearch.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.Event_bwSearch_RunWorkerCompleted);
            // 
            // lblResult
            // 
            resources.ApplyResources(this.lblResult, "lblResult");
            this.lblResult.Name = "lblResult";
            // 
            // pageNavResults
            // 
            this.pageNavResults.Justification = PageNavigator.JustificationEnum.Left;
            resources.ApplyResources(this.pageNavResults, "pageNavResults");
            this.pageNavResults.Name = "pageNavResults";
            this.pageNavResults.Pages = 1;
            this.pageNavResults.PageFlipped += new PageNavigator.PageFlippedEventHandler(this.Event_pageNavResults_PageFlipped);
            // 
            // Advanced
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblResult);
            this.Controls.Add(this.pageNavResults);
            this.Controls.Add(this.scSearch);
            this.Name = "Advanced";
            this.Load += new System.EventHandler(this.Event_Advanced_Load);
            this.VisibleChanged += new System.EventHandler(this.Event_Advanced_VisibleChanged);
            this.scSearch.Panel1.ResumeLayout(false);
            this.scSearch.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)this.scSearch).EndInit();
            this.scSearch.ResumeLayout(false);
            this.grpAdvanced.ResumeLayout(false);
            this.grpAdvanced.PerformLayout();
            this.grpQueryCriteria.ResumeLayout(false);
            this.tabControlQueryCriteria.ResumeLayout(false);
            this.tabPageInclude.ResumeLayout(false);
            this.tabPageInclude.PerformLayout();
            this.tbrInclude.ResumeLayout(false);
            this.tbrInclude.PerformLayout();
            this.tabPageExclude.ResumeLayout(false);
            this.tabPageExclude.PerformLayout();
            this.tbrExclude.ResumeLayout(false);
            this.tbrExclude.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this.dgvResults).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
