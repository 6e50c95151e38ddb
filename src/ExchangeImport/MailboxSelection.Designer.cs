namespace MArcImportExport.ExchangeImport
{
    partial class MailboxSelection {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
                System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MailboxSelection));
                this.groupBox2 = new System.Windows.Forms.GroupBox();
                this.lnkCalItems = new System.Windows.Forms.LinkLabel();
                this.cbCalendarItems = new System.Windows.Forms.CheckBox();
                this.linkMailboxAccessHlp = new System.Windows.Forms.LinkLabel();
                this.cboxExportAllFolders = new System.Windows.Forms.CheckBox();
                this.lbAll = new System.Windows.Forms.Label();
                this.btnSelectMailbox = new System.Windows.Forms.Button();
                this.rdbSelected = new System.Windows.Forms.RadioButton();
                this.rdbAll = new System.Windows.Forms.RadioButton();
                this.txtAddress = new System.Windows.Forms.TextBox();
                this.label11 = new System.Windows.Forms.Label();
                this.treeView1 = new System.Windows.Forms.TreeView();
                this.label10 = new System.Windows.Forms.Label();
                this.groupBox2.SuspendLayout();
                this.SuspendLayout();
                // 
                // groupBox2
                // 
                this.groupBox2.Controls.Add(this.lnkCalItems);
                this.groupBox2.Controls.Add(this.cbCalendarItems);
                this.groupBox2.Controls.Add(this.linkMailboxAccessHlp);
                this.groupBox2.Controls.Add(this.cboxExportAllFolders);
                this.groupBox2.Controls.Add(this.lbAll);
                this.groupBox2.Controls.Add(this.btnSelectMailbox);
                this.groupBox2.Controls.Add(this.rdbSelected);
                this.groupBox2.Controls.Add(this.rdbAll);
                this.groupBox2.Controls.Add(this.txtAddress);
                this.groupBox2.Controls.Add(this.label11);
                this.groupBox2.Controls.Add(this.treeView1);
                this.groupBox2.Controls.Add(this.label10);
                resources.ApplyResources(this.groupBox2, "groupBox2");
                this.groupBox2.Name = "groupBox2";
                this.groupBox2.TabStop = false;
                // 
                // lnkCalItems
                // 
                resources.ApplyResources(this.lnkCalItems, "lnkCalItems");
                this.lnkCalItems.Name = "lnkCalItems";
                this.lnkCalItems.TabStop = true;
                this.lnkCalItems.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkCalItems_LinkClicked);
                // 
                // cbCalendarItems
                // 
                resources.ApplyResources(this.cbCalendarItems, "cbCalendarItems");
                this.cbCalendarItems.Name = "cbCalendarItems";
                this.cbCalendarItems.UseVisualStyleBackColor = true;
                this.cbCalendarItems.CheckedChanged += new System.EventHandler(this.cbCalendarItems_CheckedChanged);
                // 
                // linkMailboxAccessHlp
                // 
                resources.ApplyResources(this.linkMailboxAccessHlp, "linkMailboxAccessHlp");
                this.linkMailboxAccessHlp.Name = "linkMailboxAccessHlp";
                this.linkMailboxAccessHlp.TabStop = true;
                this.linkMailboxAccessHlp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.Event_linkMailboxAccessHlp_LinkClicked);
                // 
                // cboxExportAllFolders
                // 
                resources.ApplyResources(this.cboxExportAllFolders, "cboxExportAllFolders");
                this.cboxExportAllFolders.Name = "cboxExportAllFolders";
                this.cboxExportAllFolders.UseVisualStyleBackColor = true;
                this.cboxExportAllFolders.CheckedChanged += new System.EventHandler(this.cboxExportAllFolders_CheckedChanged);
                // 
                // lbAll
                // 
                resources.ApplyResources(this.lbAll, "lbAll");
                this.lbAll.Name = "lbAll";
                // 
                // btnSelectMailbox
                // 
                resources.ApplyResources(this.btnSelectMailbox, "btnSelectMailbox");
                this.btnSelectMailbox.Name = "btnSelectMailbox";
                this.btnSelectMailbox.UseVisualStyleBackColor = true;
                this.btnSelectMailbox.Click += new System.EventHandler(this.btnSelectMailbox_Click);
                // 
                // rdbSelected
                // 
                resources.ApplyResources(this.rdbSelected, "rdbSelected");
                this.rdbSelected.Name = "rdbSelected";
                this.rdbSelected.TabStop = true;
                this.rdbSelected.UseVisualStyleBackColor = true;
                this.rdbSelected.CheckedChanged += new System.EventHandler(this.rdb_CheckedChanged);
                // 
                // rdbAll
                // 
                resources.ApplyResources(this.rdbAll, "rdbAll");
                this.rdbAll.Name = "rdbAll";
                this.rdbAll.TabStop = true;
                this.rdbAll.UseVisualStyleBackColor = true;
                this.rdbAll.CheckedChanged += new System.EventHandler(this.rdb_CheckedChanged);
                // 
                // txtAddress
                // 
                resources.ApplyResources(this.txtAddress, "txtAddress");
                this.txtAddress.Name = "txtAddress";
                this.txtAddress.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtAddress_KeyPress);
                // 
                // label11
                // 
                resources.ApplyResources(this.label11, "label11");
                this.label11.Name = "label11";
                // 
                // treeView1
                // 
                this.treeView1.CheckBoxes = true;
                resources.ApplyResources(this.treeView1, "treeView1");
                this.treeView1.Name = "treeView1";
                this.treeView1.BeforeCheck += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeCheck);
                this.treeView1.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterCheck);
                this.treeView1.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeSelect);
                // 
                // label10
                // 
                resources.ApplyResources(this.label10, "label10");
                this.label10.Name = "label10";
                // 
                // MailboxSelection
                // 
                resources.ApplyResources(this, "$this");
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
                this.CausesValidation = false;
                this.Controls.Add(this.groupBox2);
                this.Name = "MailboxSelection";
                this.VisibleChanged += new System.EventHandler(this.MailboxSelection_VisibleChanged);
                this.groupBox2.ResumeLayout(false);
                this.groupBox2.PerformLayout();
                this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox txtAddress;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TreeView treeView1;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Button btnSelectMailbox;
        private System.Windows.Forms.CheckBox cboxExportAllFolders;
        internal System.Windows.Forms.RadioButton rdbSelected;
        internal System.Windows.Forms.RadioButton rdbAll;
        internal System.Windows.Forms.Label lbAll;
        private System.Windows.Forms.LinkLabel linkMailboxAccessHlp;
        private System.Windows.Forms.CheckBox cbCalendarItems;
        private System.Windows.Forms.LinkLabel lnkCalItems;
    }
}
