namespace MArcImportExport.PSTImport
{
    partial class Progress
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Progress));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lbFailed = new System.Windows.Forms.Label();
            this.lbSkipped = new System.Windows.Forms.Label();
            this.lbExported = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.progressBar2 = new System.Windows.Forms.ProgressBar();
            this.lbSubject = new System.Windows.Forms.Label();
            this.lbPause = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.lbProcFolder = new System.Windows.Forms.Label();
            this.btnViewFiles = new System.Windows.Forms.Button();
            this.lbNotice = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lbFailed);
            this.groupBox1.Controls.Add(this.lbSkipped);
            this.groupBox1.Controls.Add(this.lbExported);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.label4);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // lbFailed
            // 
            resources.ApplyResources(this.lbFailed, "lbFailed");
            this.lbFailed.Name = "lbFailed";
            // 
            // lbSkipped
            // 
            resources.ApplyResources(this.lbSkipped, "lbSkipped");
            this.lbSkipped.Name = "lbSkipped";
            // 
            // lbExported
            // 
            resources.ApplyResources(this.lbExported, "lbExported");
            this.lbExported.Name = "lbExported";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // progressBar1
            // 
            resources.ApplyResources(this.progressBar1, "progressBar1");
            this.progressBar1.Name = "progressBar1";
            // 
            // progressBar2
            // 
            resources.ApplyResources(this.progressBar2, "progressBar2");
            this.progressBar2.Name = "progressBar2";
            // 
            // lbSubject
            // 
            resources.ApplyResources(this.lbSubject, "lbSubject");
            this.lbSubject.Name = "lbSubject";
            // 
            // lbPause
            // 
            resources.ApplyResources(this.lbPause, "lbPause");
            this.lbPause.Name = "lbPause";
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            // 
            // lbProcFolder
            // 
            resources.ApplyResources(this.lbProcFolder, "lbProcFolder");
            this.lbProcFolder.Name = "lbProcFolder";
            // 
            // btnViewFiles
            // 
            resources.ApplyResources(this.btnViewFiles, "btnViewFiles");
            this.btnViewFiles.Name = "btnViewFiles";
            this.btnViewFiles.UseVisualStyleBackColor = true;
            this.btnViewFiles.Click += new System.EventHandler(this.btnViewFiles_Click);
            // 
            // lbNotice
            // 
            resources.ApplyResources(this.lbNotice, "lbNotice");
            this.lbNotice.Name = "lbNotice";
            // 
            // Progress
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lbNotice);
            this.Controls.Add(this.lbPause);
            this.Controls.Add(this.btnViewFiles);
            this.Controls.Add(this.lbProcFolder);
            this.Controls.Add(this.label17);
            this.Controls.Add(this.lbSubject);
            this.Controls.Add(this.progressBar2);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.groupBox1);
            this.Name = "Progress";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ProgressBar progressBar2;
        private System.Windows.Forms.Label lbSkipped;
        private System.Windows.Forms.Label lbExported;
        private System.Windows.Forms.Label lbSubject;
        private System.Windows.Forms.Label lbPause;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label lbProcFolder;
        private System.Windows.Forms.Button btnViewFiles;
        private System.Windows.Forms.Label lbNotice;
        private System.Windows.Forms.Label lbFailed;
    }
}
