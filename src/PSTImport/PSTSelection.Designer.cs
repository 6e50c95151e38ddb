namespace MArcImportExport.PSTImport
{
    partial class PSTSelection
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PSTSelection));
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.lnkCalHelp = new System.Windows.Forms.LinkLabel();
            this.chkExportCalItems = new System.Windows.Forms.CheckBox();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.treeViewPST = new System.Windows.Forms.TreeView();
            this.label16 = new System.Windows.Forms.Label();
            this.openPSTDialog = new System.Windows.Forms.OpenFileDialog();
            this.groupBox4.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.lnkCalHelp);
            this.groupBox4.Controls.Add(this.chkExportCalItems);
            this.groupBox4.Controls.Add(this.btnRemove);
            this.groupBox4.Controls.Add(this.btnAdd);
            this.groupBox4.Controls.Add(this.treeViewPST);
            this.groupBox4.Controls.Add(this.label16);
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // lnkCalHelp
            // 
            resources.ApplyResources(this.lnkCalHelp, "lnkCalHelp");
            this.lnkCalHelp.Name = "lnkCalHelp";
            this.lnkCalHelp.TabStop = true;
            this.lnkCalHelp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkCalHelp_LinkClicked);
            // 
            // chkExportCalItems
            // 
            resources.ApplyResources(this.chkExportCalItems, "chkExportCalItems");
            this.chkExportCalItems.Name = "chkExportCalItems";
            this.chkExportCalItems.UseVisualStyleBackColor = true;
            this.chkExportCalItems.CheckedChanged += new System.EventHandler(this.chkExportCalItems_CheckedChanged);
            // 
            // btnRemove
            // 
            resources.ApplyResources(this.btnRemove, "btnRemove");
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnAdd
            // 
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // treeViewPST
            // 
            this.treeViewPST.CheckBoxes = true;
            resources.ApplyResources(this.treeViewPST, "treeViewPST");
            this.treeViewPST.Name = "treeViewPST";
            this.treeViewPST.BeforeCheck += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeViewPST_BeforeCheck);
            this.treeViewPST.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.treeViewPST_AfterCheck);
            this.treeViewPST.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeViewPST_BeforeSelect);
            this.treeViewPST.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewPST_AfterSelect);
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // openPSTDialog
            // 
            resources.ApplyResources(this.openPSTDialog, "openPSTDialog");
            // 
            // PSTSelection
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox4);
            this.Name = "PSTSelection";
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.TreeView treeViewPST;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.OpenFileDialog openPSTDialog;
        internal System.Windows.Forms.CheckBox chkExportCalItems;
        private System.Windows.Forms.LinkLabel lnkCalHelp;
    }
}
