namespace MArcImportExport.ExchangeImport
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
         this.groupBox1 = new System.Windows.Forms.GroupBox();
         this.lblVerify = new System.Windows.Forms.Label();
         this.txtServerURL = new System.Windows.Forms.TextBox();
         this.chkSSL = new System.Windows.Forms.CheckBox();
         this.label9 = new System.Windows.Forms.Label();
         this.lblUsernameExample = new System.Windows.Forms.Label();
         this.txtServer = new System.Windows.Forms.TextBox();
         this.label7 = new System.Windows.Forms.Label();
         this.panel1 = new System.Windows.Forms.Panel();
         this.txtUsername = new System.Windows.Forms.TextBox();
         this.label5 = new System.Windows.Forms.Label();
         this.label6 = new System.Windows.Forms.Label();
         this.txtPassword = new System.Windows.Forms.TextBox();
         this.rdbCred = new System.Windows.Forms.RadioButton();
         this.rdbCurrentUser = new System.Windows.Forms.RadioButton();
         this.btnVerifyCredentials = new System.Windows.Forms.Button();
         this.label4 = new System.Windows.Forms.Label();
         this.grpExchangeVersion = new System.Windows.Forms.GroupBox();
         this.lblProtocolValue = new System.Windows.Forms.Label();
         this.lblProtocol = new System.Windows.Forms.Label();
         this.cmbExchangeVersion = new System.Windows.Forms.ComboBox();
         this.label1 = new System.Windows.Forms.Label();
         this.chkPublicFolders = new System.Windows.Forms.CheckBox();
         this.groupBox1.SuspendLayout();
         this.panel1.SuspendLayout();
         this.grpExchangeVersion.SuspendLayout();
         this.SuspendLayout();
         // 
         // groupBox1
         // 
         resources.ApplyResources(this.groupBox1, "groupBox1");
         this.groupBox1.Controls.Add(this.lblVerify);
         this.groupBox1.Controls.Add(this.txtServerURL);
         this.groupBox1.Controls.Add(this.chkSSL);
         this.groupBox1.Controls.Add(this.label9);
         this.groupBox1.Controls.Add(this.lblUsernameExample);
         this.groupBox1.Controls.Add(this.txtServer);
         this.groupBox1.Controls.Add(this.label7);
         this.groupBox1.Controls.Add(this.panel1);
         this.groupBox1.Controls.Add(this.rdbCred);
         this.groupBox1.Controls.Add(this.rdbCurrentUser);
         this.groupBox1.Controls.Add(this.btnVerifyCredentials);
         this.groupBox1.Controls.Add(this.label4);
         this.groupBox1.Name = "groupBox1";
         this.groupBox1.TabStop = false;
         // 
         // lblVerify
         // 
         resources.ApplyResources(this.lblVerify, "lblVerify");
         this.lblVerify.Name = "lblVerify";
         // 
         // txtServerURL
         // 
         resources.ApplyResources(this.txtServerURL, "txtServerURL");
         this.txtServerURL.BackColor = System.Drawing.Color.White;
         this.txtServerURL.Name = "txtServerURL";
         this.txtServerURL.ReadOnly = true;
         // 
         // chkSSL
         // 
         resources.ApplyResources(this.chkSSL, "chkSSL");
         this.chkSSL.Name = "chkSSL";
         this.chkSSL.UseVisualStyleBackColor = true;
         this.chkSSL.CheckedChanged += new System.EventHandler(this.chkSSL_CheckedChanged);
         // 
         // label9
         // 
         resources.ApplyResources(this.label9, "label9");
         this.label9.Name = "label9";
         // 
         // lblUsernameExample
         // 
         resources.ApplyResources(this.lblUsernameExample, "lblUsernameExample");
         this.lblUsernameExample.Name = "lblUsernameExample";
         // 
         // txtServer
         // 
         resources.ApplyResources(this.txtServer, "txtServer");
         this.txtServer.Name = "txtServer";
         this.txtServer.TextChanged += new System.EventHandler(this.txt_TextChanged);
         // 
         // label7
         // 
         resources.ApplyResources(this.label7, "label7");
         this.label7.Name = "label7";
         // 
         // panel1
         // 
         resources.ApplyResources(this.panel1, "panel1");
         this.panel1.Controls.Add(this.txtUsername);
         this.panel1.Controls.Add(this.label5);
         this.panel1.Controls.Add(this.label6);
         this.panel1.Controls.Add(this.txtPassword);
         this.panel1.Name = "panel1";
         // 
         // txtUsername
         // 
         resources.ApplyResources(this.txtUsername, "txtUsername");
         this.txtUsername.Name = "txtUsername";
         this.txtUsername.TextChanged += new System.EventHandler(this.txt_TextChanged);
         // 
         // label5
         // 
         resources.ApplyResources(this.label5, "label5");
         this.label5.Name = "label5";
         // 
         // label6
         // 
         resources.ApplyResources(this.label6, "label6");
         this.label6.Name = "label6";
         // 
         // txtPassword
         // 
         resources.ApplyResources(this.txtPassword, "txtPassword");
         this.txtPassword.Name = "txtPassword";
         this.txtPassword.TextChanged += new System.EventHandler(this.txt_TextChanged);
         // 
         // rdbCred
         // 
         resources.ApplyResources(this.rdbCred, "rdbCred");
         this.rdbCred.Name = "rdbCred";
         this.rdbCred.TabStop = true;
         this.rdbCred.UseVisualStyleBackColor = true;
         this.rdbCred.CheckedChanged += new System.EventHandler(this.rdb_CheckedChanged);
         // 
         // rdbCurrentUser
         // 
         resources.ApplyResources(this.rdbCurrentUser, "rdbCurrentUser");
         this.rdbCurrentUser.Name = "rdbCurrentUser";
         this.rdbCurrentUser.TabStop = true;
         this.rdbCurrentUser.UseVisualStyleBackColor = true;
         this.rdbCurrentUser.CheckedChanged += new System.EventHandler(this.rdb_CheckedChanged);
         // 
         // btnVerifyCredentials
         // 
         resources.ApplyResources(this.btnVerifyCredentials, "btnVerifyCredentials");
         this.btnVerifyCredentials.Name = "btnVerifyCredentials";
         this.btnVerifyCredentials.UseVisualStyleBackColor = true;
         this.btnVerifyCredentials.Click += new System.EventHandler(this.btnVerifyCredentials_Click);
         // 
         // label4
         // 
         resources.ApplyResources(this.label4, "label4");
         this.label4.Name = "label4";
         // 
         // grpExchangeVersion
         // 
         resources.ApplyResources(this.grpExchangeVersion, "grpExchangeVersion");
         this.grpExchangeVersion.Controls.Add(this.lblProtocolValue);
         this.grpExchangeVersion.Controls.Add(this.lblProtocol);
         this.grpExchangeVersion.Controls.Add(this.cmbExchangeVersion);
         this.grpExchangeVersion.Controls.Add(this.label1);
         this.grpExchangeVersion.Name = "grpExchangeVersion";
         this.grpExchangeVersion.TabStop = false;
         // 
         // lblProtocolValue
         // 
         resources.ApplyResources(this.lblProtocolValue, "lblProtocolValue");
         this.lblProtocolValue.Name = "lblProtocolValue";
         // 
         // lblProtocol
         // 
         resources.ApplyResources(this.lblProtocol, "lblProtocol");
         this.lblProtocol.Name = "lblProtocol";
         // 
         // cmbExchangeVersion
         // 
         resources.ApplyResources(this.cmbExchangeVersion, "cmbExchangeVersion");
         this.cmbExchangeVersion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.cmbExchangeVersion.FormattingEnabled = true;
         this.cmbExchangeVersion.Name = "cmbExchangeVersion";
         // 
         // label1
         // 
         resources.ApplyResources(this.label1, "label1");
         this.label1.Name = "label1";
         // 
         // chkPublicFolders
         // 
         resources.ApplyResources(this.chkPublicFolders, "chkPublicFolders");
         this.chkPublicFolders.Name = "chkPublicFolders";
         this.chkPublicFolders.UseVisualStyleBackColor = true;
         this.chkPublicFolders.CheckedChanged += new System.EventHandler(this.chkPublicFolders_CheckedChanged);
         // 
         // ConnectForm
         // 
         resources.ApplyResources(this, "$this");
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add(this.chkPublicFolders);
         this.Controls.Add(this.groupBox1);
         this.Controls.Add(this.grpExchangeVersion);
         this.Name = "ConnectForm";
         this.VisibleChanged += new System.EventHandler(this.ConnectForm_VisibleChanged);
         this.groupBox1.ResumeLayout(false);
         this.groupBox1.PerformLayout();
         this.panel1.ResumeLayout(false);
         this.panel1.PerformLayout();
         this.grpExchangeVersion.ResumeLayout(false);
         this.grpExchangeVersion.PerformLayout();
         this.ResumeLayout(false);
         this.PerformLayout();
      }

      #endregion

      private System.Windows.Forms.GroupBox groupBox1;
      private System.Windows.Forms.Label label9;
      private System.Windows.Forms.Label label7;
      private System.Windows.Forms.Panel panel1;
      private System.Windows.Forms.Label label5;
      private System.Windows.Forms.Label lblUsernameExample;
      private System.Windows.Forms.Label label6;
      private System.Windows.Forms.Button btnVerifyCredentials;
      private System.Windows.Forms.Label label4;
      private System.Windows.Forms.GroupBox grpExchangeVersion;
      private System.Windows.Forms.Label label1;
      internal System.Windows.Forms.CheckBox chkSSL;
      internal System.Windows.Forms.TextBox txtUsername;
      internal System.Windows.Forms.TextBox txtPassword;
      private System.Windows.Forms.TextBox txtServer;
      internal System.Windows.Forms.TextBox txtServerURL;
      internal System.Windows.Forms.CheckBox chkPublicFolders;
      private System.Windows.Forms.Label lblVerify;
      private System.Windows.Forms.RadioButton rdbCred;
      private System.Windows.Forms.RadioButton rdbCurrentUser;
      private System.Windows.Forms.ComboBox cmbExchangeVersion;
      private System.Windows.Forms.Label lblProtocol;
      private System.Windows.Forms.Label lblProtocolValue;
   }
}
