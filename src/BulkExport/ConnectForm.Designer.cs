namespace MArcImportExport.BulkExport
{
    partial class ConnectForm
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectForm));
            this.btnVerify = new System.Windows.Forms.Button();
            this.pnlConnectBulkCredentials = new System.Windows.Forms.Panel();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.txtUsername = new System.Windows.Forms.TextBox();
            this.lblUser = new System.Windows.Forms.Label();
            this.lblPass = new System.Windows.Forms.Label();
            this.rdbAnotherUserAccount = new System.Windows.Forms.RadioButton();
            this.rdbCurrentUserAccount = new System.Windows.Forms.RadioButton();
            this.lblUrlExample = new System.Windows.Forms.Label();
            this.cmbURL = new System.Windows.Forms.ComboBox();
            this.lblUrl = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lblVerify = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.bwConnectionCheck = new System.ComponentModel.BackgroundWorker();
            this.pnlConnectBulkCredentials.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnVerify
            // 
            resources.ApplyResources(this.btnVerify, "btnVerify");
            this.btnVerify.Name = "btnVerify";
            this.btnVerify.UseVisualStyleBackColor = true;
            this.btnVerify.Click += new System.EventHandler(this.Event_btnVerify_Click);
            // 
            // pnlConnectBulkCredentials
            // 
            this.pnlConnectBulkCredentials.Controls.Add(this.txtPassword);
            this.pnlConnectBulkCredentials.Controls.Add(this.txtUsername);
            this.pnlConnectBulkCredentials.Controls.Add(this.lblUser);
            this.pnlConnectBulkCredentials.Controls.Add(this.lblPass);
            resources.ApplyResources(this.pnlConnectBulkCredentials, "pnlConnectBulkCredentials");
            this.pnlConnectBulkCredentials.Name = "pnlConnectBulkCredentials";
            // 
            // txtPassword
            // 
            resources.ApplyResources(this.txtPassword, "txtPassword");
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.TextChanged += new System.EventHandler(this.txtPassword_TextChanged);
            // 
            // txtUsername
            // 
            resources.ApplyResources(this.txtUsername, "txtUsername");
            this.txtUsername.Name = "txtUsername";
            this.txtUsername.EnabledChanged += new System.EventHandler(this.Event_txtUsername_EnabledChanged);
            this.txtUsername.TextChanged += new System.EventHandler(this.txtUsername_TextChanged);
            // 
            // lblUser
            // 
            resources.ApplyResources(this.lblUser, "lblUser");
            this.lblUser.Name = "lblUser";
            // 
            // lblPass
            // 
            resources.ApplyResources(this.lblPass, "lblPass");
            this.lblPass.Name = "lblPass";
            // 
            // rdbAnotherUserAccount
            // 
            resources.ApplyResources(this.rdbAnotherUserAccount, "rdbAnotherUserAccount");
            this.rdbAnotherUserAccount.Name = "rdbAnotherUserAccount";
            this.rdbAnotherUserAccount.TabStop = true;
            this.rdbAnotherUserAccount.UseVisualStyleBackColor = true;
            this.rdbAnotherUserAccount.CheckedChanged += new System.EventHandler(this.Event_rdbAnotherUserAccount_CheckedChanged);
            // 
            // rdbCurrentUserAccount
            // 
            resources.ApplyResources(this.rdbCurrentUserAccount, "rdbCurrentUserAccount");
            this.rdbCurrentUserAccount.Name = "rdbCurrentUserAccount";
            this.rdbCurrentUserAccount.TabStop = true;
            this.rdbCurrentUserAccount.UseVisualStyleBackColor = true;
            this.rdbCurrentUserAccount.CheckedChanged += new System.EventHandler(this.rdbCurrentUserAccount_CheckedChanged);
            // 
            // lblUrlExample
            // 
            resources.ApplyResources(this.lblUrlExample, "lblUrlExample");
            this.lblUrlExample.Name = "lblUrlExample";
            // 
            // cmbURL
            // 
            this.cmbURL.FormattingEnabled = true;
            this.cmbURL.Items.AddRange(new object[] {
            resources.GetString("cmbURL.Items")});
            resources.ApplyResources(this.cmbURL, "cmbURL");
            this.cmbURL.Name = "cmbURL";
            this.cmbURL.TextChanged += new System.EventHandler(this.Event_cmbURL_TextChanged);
            // 
            // lblUrl
            // 
            resources.ApplyResources(this.lblUrl, "lblUrl");
            this.lblUrl.Name = "lblUrl";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lblVerify);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.lblUrl);
            this.groupBox1.Controls.Add(this.btnVerify);
            this.groupBox1.Controls.Add(this.cmbURL);
            this.groupBox1.Controls.Add(this.pnlConnectBulkCredentials);
            this.groupBox1.Controls.Add(this.lblUrlExample);
            this.groupBox1.Controls.Add(this.rdbAnotherUserAccount);
            this.groupBox1.Controls.Add(this.rdbCurrentUserAccount);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // lblVerify
            // 
            resources.ApplyResources(this.lblVerify, "lblVerify");
            this.lblVerify.Name = "lblVerify";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // bwConnectionCheck
            // 
            this.bwConnectionCheck.DoWork += new System.ComponentModel.DoWorkEventHandler(this.Event_bwConnectionCheck_DoWork);
            this.bwConnectionCheck.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.Event_bwConnectionCheck_RunWorkerCompleted);
            // 
            // ConnectForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Name = "ConnectForm";
            this.Load += new System.EventHandler(this.Event_ConnectForm_Load);
            this.VisibleChanged += new System.EventHandler(this.Event_ConnectForm_VisibleChanged);
            this.pnlConnectBulkCredentials.ResumeLayout(false);
            this.pnlConnectBulkCredentials.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnVerify;
        private System.Windows.Forms.Panel pnlConnectBulkCredentials;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.TextBox txtUsername;
        private System.Windows.Forms.Label lblUser;
        private System.Windows.Forms.Label lblPass;
        private System.Windows.Forms.RadioButton rdbAnotherUserAccount;
        private System.Windows.Forms.RadioButton rdbCurrentUserAccount;
        private System.Windows.Forms.Label lblUrlExample;
        private System.Windows.Forms.ComboBox cmbURL;
        private System.Windows.Forms.Label lblUrl;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblVerify;
        private System.ComponentModel.BackgroundWorker bwConnectionCheck;
    }
}
