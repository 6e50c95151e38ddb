namespace MArcImportExport.BulkExport
{
    partial class SimpleSearch
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SimpleSearch));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.grpSimple = new System.Windows.Forms.GroupBox();
            this.lblStatus = new System.Windows.Forms.Label();
            this.pnlMailbox = new System.Windows.Forms.Panel();
            this.txtMailbox = new System.Windows.Forms.TextBox();
            this.btnMailboxBrowse = new System.Windows.Forms.Button();
            this.chkRestrictMailbox = new System.Windows.Forms.CheckBox();
            this.chkRestrictSearch = new System.Windows.Forms.CheckBox();
            this.chkAttachmentSearch = new System.Windows.Forms.CheckBox();
            this.btnFind = new System.Windows.Forms.Button();
            this.txtSearch = new System.Windows.Forms.TextBox();
            this.label34 = new System.Windows.Forms.Label();
            this.dgvResults = new System.Windows.Forms.DataGridView();
            this.bwSearch = new System.ComponentModel.BackgroundWorker();
            this.lblResult = new System.Windows.Forms.Label();
            this.pageNavResults = new PageNavigator();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.grpSimple.SuspendLayout();
            this.pnlMailbox.SuspendLayout();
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
            this.splitContainer1.Panel1.Controls.Add(this.grpSimple);
            // 
            // splitContainer1.Panel2
            // 
            resources.ApplyResources(this.splitContainer1.Panel2, "splitContainer1.Panel2");
            this.splitContainer1.Panel2.Controls.Add(this.dgvResults);
            // 
            // grpSimple
            // 
            resources.ApplyResources(this.grpSimple, "grpSimple");
            this.grpSimple.Controls.Add(this.lblStatus);
            this.grpSimple.Controls.Add(this.pnlMailbox);
            this.grpSimple.Controls.Add(this.chkRestrictMailbox);
            this.grpSimple.Controls.Add(this.chkRestrictSearch);
            this.grpSimple.Controls.Add(this.chkAttachmentSearch);
            this.grpSimple.Controls.Add(this.btnFind);
            this.grpSimple.Controls.Add(this.txtSearch);
            this.grpSimple.Controls.Add(this.label34);
            this.grpSimple.Name = "grpSimple";
            this.grpSimple.TabStop = false;
            // 
            // lblStatus
            // 
            resources.ApplyResources(this.lblStatus, "lblStatus");
            this.lblStatus.Name = "lblStatus";
            // 
            // pnlMailbox
            // 
            resources.ApplyResources(this.pnlMailbox, "pnlMailbox");
            this.pnlMailbox.Controls.Add(this.txtMailbox);
            this.pnlMailbox.Controls.Add(this.btnMailboxBrowse);
            this.pnlMailbox.Name = "pnlMailbox";
            // 
            // txtMailbox
            // 
            resources.ApplyResources(this.txtMailbox, "txtMailbox");
            this.txtMailbox.Name = "txtMailbox";
            this.txtMailbox.ReadOnly = true;
            this.txtMailbox.Click += new System.EventHandler(this.Event_txtMailbox_Click);
            this.txtMailbox.TextChanged += new System.EventHandler(this.txtMailbox_TextChanged);
            // 
            // btnMailboxBrowse
            // 
            resources.ApplyResources(this.btnMailboxBrowse, "btnMailboxBrowse");
            this.btnMailboxBrowse.Name = "btnMailboxBrowse";
            this.btnMailboxBrowse.UseVisualStyleBackColor = true;
            this.btnMailboxBrowse.Click += new System.EventHandler(this.Event_btnMailboxBrowse_Click);
            // 
            // chkRestrictMailbox
            // 
            resources.ApplyResources(this.chkRestrictMailbox, "chkRestrictMailbox");
            this.chkRestrictMailbox.Name = "chkRestrictMailbox";
            this.chkRestrictMailbox.UseVisualStyleBackColor = true;
            this.chkRestrictMailbox.CheckedChanged += new System.EventHandler(this.Event_chkRestrictMailbox_CheckedChanged);
            // 
            // chkRestrictSearch
            // 
            resources.ApplyResources(this.chkRestrictSearch, "chkRestrictSearch");
            this.chkRestrictSearch.Name = "chkRestrictSearch";
            this.chkRestrictSearch.UseVisualStyleBackColor = true;
            this.chkRestrictSearch.CheckedChanged += new System.EventHandler(this.chkRestrictSearch_CheckedChanged);
            // 
            // chkAttachmentSearch
            // 
            resources.ApplyResources(this.chkAttachmentSearch, "chkAttachmentSearch");
            this.chkAttachmentSearch.Name = "chkAttachmentSearch";
            this.chkAttachmentSearch.UseVisualStyleBackColor = true;
            this.chkAttachmentSearch.CheckedChanged += new System.EventHandler(this.chkAttachmentSearch_CheckedChanged);
            // 
            // btnFind
            // 
            resources.ApplyResources(this.btnFind, "btnFind");
            this.btnFind.Name = "btnFind";
            this.btnFind.UseVisualStyleBackColor = true;
            this.btnFind.Click += new System.EventHandler(this.Event_btnFind_Click);
            // 
            // txtSearch
            // 
            resources.ApplyResources(this.txtSearch, "txtSearch");
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.TextChanged += new System.EventHandler(this.Event_txtSearch_TextChanged);
            this.txtSearch.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Event_txtSearch_KeyDown);
            // 
            // label34
            // 
            resources.ApplyResources(this.label34, "label34");
            this.label34.Name = "label34";
            // 
            // dgvResults
            // 
            resources.ApplyResources(this.dgvResults, "dgvResults");
            this.dgvResults.AllowUserToAddRows = false;
            this.dgvResults.AllowUserToDeleteRows = false;
            this.dgvResults.AllowUserToResizeRows = false;
            this.dgvResults.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvResults.Name = "dgvResults";
            this.dgvResults.ReadOnly = true;
            this.dgvResults.RowHeadersVisible = false;
            this.dgvResults.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvResults.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.Event_dgvResults_CellDoubleClick);
            this.dgvResults.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.Event_dgvResults_ColumnHeaderMouseClick);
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
            resources.ApplyResources(this.pageNavResults, "pageNavResults");
            this.pageNavResults.Justification = PageNavigator.JustificationEnum.Center;
            this.pageNavResults.Name = "pageNavResults";
            this.pageNavResults.Pages = 1;
            this.pageNavResults.PageFlipped += new PageNavigator.PageFlippedEventHandler(this.Event_pageNavSimpleSearch_PageFlipped);
            // 
            // SimpleSearch
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblResult);
            this.Controls.Add(this.pageNavResults);
            this.Controls.Add(this.splitContainer1);
            this.Name = "SimpleSearch";
            this.Load += new System.EventHandler(this.Event_SimpleSearch_Load);
            this.VisibleChanged += new System.EventHandler(this.Event_SimpleSearch_VisibleChanged);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.grpSimple.ResumeLayout(false);
            this.grpSimple.PerformLayout();
            this.pnlMailbox.ResumeLayout(false);
            this.pnlMailbox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvResults)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.GroupBox grpSimple;
        private System.Windows.Forms.CheckBox chkRestrictSearch;
        private System.Windows.Forms.CheckBox chkAttachmentSearch;
        private System.Windows.Forms.Button btnFind;
        private System.Windows.Forms.TextBox txtSearch;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.Button btnMailboxBrowse;
        private System.Windows.Forms.TextBox txtMailbox;
        private System.Windows.Forms.CheckBox chkRestrictMailbox;
        private System.Windows.Forms.Panel pnlMailbox;
        private System.Windows.Forms.DataGridView dgvResults;
        private System.Windows.Forms.Label lblStatus;
        private PageNavigator pageNavResults;
        private System.ComponentModel.BackgroundWorker bwSearch;
        private System.Windows.Forms.Label lblResult;
    }
}
