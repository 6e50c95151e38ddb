/*
 * Error dialog that shows a description with optional details. The caller sets Description,
 * Details and Cancel before showing it, and Load copies them into the controls and decides which
 * buttons appear. The Details button toggles the form between a collapsed height that fits only
 * the top panel and a taller one that also shows the details panel.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Threading;

using MArcImportExport.MarcStore;
using MArcImportExport;

using MArcImportExport.BulkExport;

using System.Runtime.Remoting;
using System.DirectoryServices;
using System.Xml.Serialization;

using LANDETRO.Common.Win.Localization;

namespace MArcImportExport.BulkExport
{
	public class FrmError : System.Windows.Forms.Form
    {

        #region Variables

        private string details;
        private bool cancel;

        private string description;
        private string cultureName;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.RichTextBox m_tbDetails;
        private System.Windows.Forms.Button m_btnCancel;
        private System.Windows.Forms.Button m_btnOK;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label m_lbDescription;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button m_btnDetails;
        private LANDETRO.Common.Win.Localization.LocalizationProvider localizationProvider1;

        #endregion

        #region properties

        public string Details
        {
            get
            {
                return details;
            }
            set
            {
                details = value;
            }
        }

        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
            }
        }

        /// <summary>
        /// When true, the dialog offers a Cancel button in place of the Details button.
        /// </summary>
        public bool Cancel
        {
            get
            {
                return cancel;
            }
            set
            {
                cancel = value;
            }
        }

        #endregion

        #region constructors

        public FrmError()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            //
            // Localization
            //
            this.Text = MArcImportExport.Properties.Resources.FrmError;
            Init();

            localizationProvider1.ApplyCulture(FrmImportExport.PRODUCTCODE, FrmImportExport.CULTURE);
        }

        /// <summary>
        /// Uses the given title and starts collapsed, at the top panel's height plus 35. The
        /// parameterless constructor takes its title from resources and keeps the designer height.
        /// </summary>
        public FrmError(string Title)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            //
            // Localization
            //
            this.Text = Title;
            this.Height = panel1.Height + 35;
            Init();

            localizationProvider1.ApplyCulture(FrmImportExport.PRODUCTCODE, FrmImportExport.CULTURE);
        }

        #endregion

        #region private void Init()
        private void Init()
        {
            cultureName = System.Threading.Thread.CurrentThread.CurrentUICulture.ToString();
        }
        #endregion

        #region private void FrmError_Load(object sender, System.EventArgs e)
        private void FrmError_Load(object sender, System.EventArgs e)
        {
            m_lbDescription.Text = description;
            m_tbDetails.Text = details;

            // With Cancel set, the Details button is hidden whatever the details text is;
            // otherwise it stays visible but is disabled when the details are empty.
            if (cancel)
            {
                m_btnDetails.Visible = false;
                m_btnCancel.Visible = true;
            }
            else
            {
                if (m_tbDetails.Text.CompareTo(string.Empty) == 0)
                {
                    m_btnDetails.Enabled = false;
                }
            }
        }
        #endregion

        #region private void m_btnOK_Click(object sender, System.EventArgs e)
        /// <summary>
        /// m_btnOK also carries DialogResult OK, so a modal ShowDialog returns OK after this Close.
        /// </summary>
        private void m_btnOK_Click(object sender, System.EventArgs e)
        {
            Close();
        }
        #endregion

        #region private void m_btnDetails_Click(object sender, System.EventArgs e)
        /// <summary>
        /// The current state is read from the caption. Only the exact text ShowDetails + "
        /// &gt;&gt;" expands the form to a height of 227 and shows panel3; any other caption
        /// collapses it to panel1's height plus 35.
        /// </summary>
        private void m_btnDetails_Click(object sender, System.EventArgs e)
        {
            if (m_btnDetails.Text.CompareTo(MArcImportExport.Properties.Resources.ShowDetails + " >>") == 0)
            {
                this.Height = 227;
                m_btnDetails.Text = MArcImportExport.Properties.Resources.HideDetails + " <<";
                panel3.Visible = true;
            }
            else
            {
                this.Height = panel1.Height + 35;
                m_btnDetails.Text = MArcImportExport.Properties.Resources.ShowDetails + " >>";
                panel3.Visible = false;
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
        /// panel1 holds the icon, the description and the buttons; panel3 holds the read-only
        /// details box.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmError));
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.m_tbDetails = new System.Windows.Forms.RichTextBox();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.m_btnOK = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.m_lbDescription = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.m_btnDetails = new System.Windows.Forms.Button();
            this.localizationProvider1 = new LANDETRO.Common.Win.Localization.LocalizationProvider(this.components);
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.panel4);
            this.panel3.Controls.Add(this.m_tbDetails);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.SystemColors.ControlDark;
            this.panel4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // m_tbDetails
            // 
            this.m_tbDetails.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.m_tbDetails, "m_tbDetails");
            this.m_tbDetails.Name = "m_tbDetails";
            this.m_tbDetails.ReadOnly = true;
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.m_btnCancel, "m_btnCancel");
            this.m_btnCancel.Name = "m_btnCancel";
            // 
            // m_btnOK
            // 
            this.m_btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.m_btnOK, "m_btnOK");
            this.m_btnOK.Name = "m_btnOK";
            this.m_btnOK.Click += new System.EventHandler(this.m_btnOK_Click);
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // m_lbDescription
            // 
            resources.ApplyResources(this.m_lbDescription, "m_lbDescription");
            this.m_lbDescription.Name = "m_lbDescription";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.m_btnCancel);
            this.panel1.Controls.Add(this.m_btnDetails);
            this.panel1.Controls.Add(this.m_btnOK);
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Controls.Add(this.m_lbDescription);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // m_btnDetails
            // 
            resources.ApplyResources(this.m_btnDetails, "m_btnDetails");
            this.m_btnDetails.Name = "m_btnDetails";
            this.m_btnDetails.Click += new System.EventHandler(this.m_btnDetails_Click);
            // 
            // localizationProvider1
            // 
            this.localizationProvider1.ApplyRightToLeft = true;
            this.localizationProvider1.ApplyRightToLeftLayout = true;
            this.localizationProvider1.AddForm(this);
            // 
            // FrmError
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "FrmError";
            this.Load += new System.EventHandler(this.FrmError_Load);
            this.panel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

    }
}
