/*
 * A wizard-page control that lets the user pick one of three bulk export targets: sending emails
 * to an address, saving them as EML or MSG files in a folder, or writing a PST file. It copies the
 * chosen values into the shared BulkExport object. Choices are read from the parent page's
 * Settings by LoadSettings, in the constructor and each time the control becomes visible, and
 * written back by SaveSettings when it is hidden. Each radio, text or checkbox change goes through
 * Event_Control_Changed, which enables the matching panels, pushes parameters into the exporter
 * and tells the parent whether Next may be enabled. The PST controls are enabled only while
 * ExchPstExport.Util reports Outlook as installed.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using ExchPstExport;
using LANDETRO.Common.Win.Localization;
using MArcImportExport.Properties;

namespace MArcImportExport.BulkExport
{
    /// <summary>
    /// This control has the options to send the emails to an address, download them to a path or to a PST file
    /// </summary>
    public class ExportOptions : UserControl
    {
        /// <summary>
        /// The export target chosen on this page; the same type is stored in the parent's
        /// Settings.BETExportOption.
        /// </summary>
        public enum SelectedOption
        {
            RestoreToEmail,
            DownloadToPath,
            DownloadToPST
        }

        #region Private Variables
        /// <summary>
        /// Trace category used for the diagnostic lines this control writes.
        /// </summary>
        const string CATEGORY = "BET_ExportOptions";
        /// <summary>
        /// Current target; starts as DownloadToPath, then takes the saved value in LoadSettings,
        /// and is updated by Event_Control_Changed only when the checked option's inputs are
        /// complete.
        /// </summary>
        private SelectedOption selectedOption;
        private FolderBrowserDialog fbDialog;
        /// <summary>
        /// Owning wizard page; supplies Settings and receives the wizard button state changes.
        /// </summary>
        private UCMasterWizardPage parent;
        /// <summary>
        /// Exporter that Event_Control_Changed fills with destination parameters; the Load and
        /// VisibleChanged handlers dereference it, so it must be set before the control loads or is
        /// shown.
        /// </summary>
        private BulkExport bulkExport;
        private string cultureName;
        /// <summary>
        /// Copy of the exporter's CanExtractFolderStructure, taken when the control loads.
        /// </summary>
        private bool extractFolderStructure;
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets the export option
        /// </summary>
        public SelectedOption ExportOption
        {
            get { return selectedOption; }
        }

        /// <summary>
        /// Replacing the exporter does not re-run Event_Control_Changed, so the new object receives
        /// values only on the next control change.
        /// </summary>
        public BulkExport Exporter
        {
            get { return bulkExport; }
            set { bulkExport = value; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// InitializeComponent must run first because LoadSettings writes to the controls it
        /// creates; the DownloadToPath default survives only if reading the saved option throws.
        /// </summary>
        public ExportOptions(UCMasterWizardPage parent, BulkExport exporter)
            : base()
        {
            InitializeComponent();
            this.parent = parent;
            this.bulkExport = exporter;
            this.selectedOption = SelectedOption.DownloadToPath;
            this.cultureName = Thread.CurrentThread.CurrentUICulture.ToString();
            Trace.WriteLine(String.Format("Retain folder structure checkbox (CTOR): {0}", this.chkRetainStructure.Enabled), CATEGORY);
            LoadSettings();
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Copies saved settings into selectedOption and the controls; each Checked or Text
        /// assignment that changes a value fires Event_Control_Changed, so loading can already push
        /// values into the exporter and update the wizard buttons. An exception is only traced,
        /// which can leave the controls partly filled.
        /// </summary>
        private void LoadSettings()
        {
            try
            {
                #region Load From Settings
                // selectedOption takes the saved value before the radio assignments below, whose
                // change events may overwrite it.
                this.selectedOption = this.parent.Settings.BETExportOption;

                // A saved value matching no case leaves the radios as they were, while
                // selectedOption still holds that value.
                switch (parent.Settings.BETExportOption)
                {
                    case SelectedOption.DownloadToPath:
                        this.rdbDownloadPath.Checked = true;
                        this.rdbDownloadPST.Checked = false;
                        this.rdbRestoreToEmail.Checked = false;
                        break;

                    case SelectedOption.RestoreToEmail:
                        this.rdbDownloadPath.Checked = false;
                        this.rdbDownloadPST.Checked = false;
                        this.rdbRestoreToEmail.Checked = true;
                        break;

                    case SelectedOption.DownloadToPST:
                        this.rdbDownloadPath.Checked = false;
                        this.rdbDownloadPST.Checked = true;
                        this.rdbRestoreToEmail.Checked = false;
                        break;
                }


                this.txtEmailAddress.Text = this.parent.Settings.BETExportEmailAddress;
                // The two send-as radios are set as complements of one saved boolean.
                this.rdbSendAttachment.Checked = !this.parent.Settings.BETExportSendAsOriginal;
                this.rdbSendOriginal.Checked = parent.Settings.BETExportSendAsOriginal;

                this.txtDownloadPath.Text = parent.Settings.BETExportEmailsPath;
                // If the saved type is neither EML nor MSG, both radios are set unchecked.
                this.rdbEML.Checked = parent.Settings.BETExportEmailType == BulkExport.EmailType.EML;
                this.rdbMSG.Checked = parent.Settings.BETExportEmailType == BulkExport.EmailType.MSG;

                this.txtPSTPath.Text = parent.Settings.BETExportPSTPath;
                #endregion
            }
            catch (Exception ex)
            {
                Trace.WriteLine(String.Format("ERROR: Failed to load from settings file {0}", ex), CATEGORY);
            }
        }

        /// <summary>
        /// Reads the controls back into the parent's Settings and persists them with
        /// ImportExportSettings.Save. selectedOption is saved as it stands, so it can differ from
        /// the checked radio when that radio's inputs were incomplete. Failures are traced and
        /// otherwise ignored.
        /// </summary>
        private void SaveSettings()
        {
            try
            {
                #region Save To Settings
                parent.Settings.BETExportOption = selectedOption;
                parent.Settings.BETExportEmailAddress = this.txtEmailAddress.Text;
                parent.Settings.BETExportSendAsOriginal = !this.rdbSendAttachment.Checked;
                parent.Settings.BETExportSendAsOriginal = this.rdbSendOriginal.Checked; ;

                parent.Settings.BETExportEmailsPath = this.txtDownloadPath.Text;
                // Any state other than EML checked is saved as MSG.
                parent.Settings.BETExportEmailType = this.rdbEML.Checked ? BulkExport.EmailType.EML : BulkExport.EmailType.MSG;

                parent.Settings.BETExportPSTPath = this.txtPSTPath.Text;
                ImportExportSettings.Save(parent.Settings);
                #endregion
            }
            catch (Exception ex)
            {
                Trace.WriteLine(String.Format("ERROR: Failed save settings to settings file {0}", ex), CATEGORY);
            }
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Opens a folder picker that starts at the current download path when that trimmed text
        /// names an existing directory; the text box changes only on OK, and that change fires
        /// Event_Control_Changed.
        /// </summary>
        private void Event_btnBrowsePath_Click(object sender, EventArgs e)
        {
            this.fbDialog = new FolderBrowserDialog();
            this.fbDialog.Description = Resources.SelectADirectoryDesc;
            if (!string.IsNullOrEmpty(this.txtDownloadPath.Text.Trim()) && Directory.Exists(this.txtDownloadPath.Text.Trim()))
            {
                this.fbDialog.SelectedPath = this.txtDownloadPath.Text.Trim();
            }
            if (this.fbDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                this.txtDownloadPath.Text = this.fbDialog.SelectedPath;
            }
        }

        /// <summary>
        /// InitialDirectory is set only when the current text is itself an existing directory, so a
        /// full file path such as C:\Mail\archive.pst in the box does not seed the dialog.
        /// </summary>
        private void Event_btnBrowsePathPST_Click(object sender, EventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = Resources.PSTFileExtensionFilter;
            if (!string.IsNullOrEmpty(this.txtPSTPath.Text.Trim()) && Directory.Exists(this.txtPSTPath.Text.Trim()))
            {
                dlg.InitialDirectory = this.txtPSTPath.Text.Trim();
            }
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                this.txtPSTPath.Text = dlg.FileNames[0];
            }
        }

        /// <summary>
        /// Central handler for every input change. It enables the sections belonging to the checked
        /// radio, and if the checked option has its required input, copies that option's values
        /// into the exporter and records it in selectedOption. The parent is always notified, with
        /// Next enabled only in that case; an incomplete entry disables Next but leaves earlier
        /// exporter values in place.
        /// </summary>
        private void Event_Control_Changed(object sender, EventArgs e)
        {
            // Enable or disable email section
            this.txtEmailAddress.Enabled = this.rdbRestoreToEmail.Checked;
            this.pnlSendAs.Enabled = this.rdbRestoreToEmail.Checked;

            // Enable or disable download path section
            this.pnlDownloadPath.Enabled = this.rdbDownloadPath.Checked;
            this.pnlDownloadAs.Enabled = this.rdbDownloadPath.Checked;

            // Both PST controls follow Outlook availability, queried again on each change,
            // whichever radio is checked.
            this.pnlPSTDownloadPath.Enabled = ExchPstExport.Util.IsOutlookInstalled();
            this.rdbDownloadPST.Enabled = ExchPstExport.Util.IsOutlookInstalled();

            WizardButton btn = WizardButton.NextDisabled;
            // The email address must be non-blank after trimming; the download path must be
            // non-empty and exist as a directory, checked untrimmed; the PST path only needs to be
            // non-empty, so a single space passes the PST check but would fail the email check.
            if (
                (rdbRestoreToEmail.Checked && (!string.IsNullOrEmpty(txtEmailAddress.Text.Trim()))) ||
                (rdbDownloadPath.Checked && (!string.IsNullOrEmpty(txtDownloadPath.Text)) && Directory.Exists(txtDownloadPath.Text)) ||
                (rdbDownloadPST.Checked && (!string.IsNullOrEmpty(txtPSTPath.Text)))
                )
            {
                //Enable "Next" button
                btn = WizardButton.NextEnabled;

                //Copy the parameters
                if (rdbRestoreToEmail.Checked)
                {
                    this.bulkExport.SendAsOriginalEmail = this.rdbSendOriginal.Checked;
                    this.bulkExport.EmailAddress = this.txtEmailAddress.Text;
                    selectedOption = SelectedOption.RestoreToEmail;
                }
                if (rdbDownloadPath.Checked)
                {
                    // A bare name such as Exports has no directory part and is resolved under
                    // Application.StartupPath, while C:\Mail has the directory part C:\ and is
                    // used as typed.
                    if (string.IsNullOrEmpty(Path.GetDirectoryName(txtDownloadPath.Text)))
                    {
                        this.bulkExport.DownloadPath = Path.Combine(Application.StartupPath, txtDownloadPath.Text);
                    }
                    else
                    {
                        this.bulkExport.DownloadPath = txtDownloadPath.Text;
                    }
                    this.bulkExport.TypeOfEmail = this.rdbEML.Checked ? BulkExport.EmailType.EML : BulkExport.EmailType.MSG;
                    selectedOption = SelectedOption.DownloadToPath;
                }
                if (rdbDownloadPST.Checked)
                {
                    // Same rule for the PST file: archive.pst becomes a file under
                    // Application.StartupPath.
                    if (string.IsNullOrEmpty(Path.GetDirectoryName(txtPSTPath.Text)))
                    {
                        this.bulkExport.PSTFullPath = Path.Combine(Application.StartupPath, txtPSTPath.Text);
                    }
                    else
                    {
                        this.bulkExport.PSTFullPath = txtPSTPath.Text;
                    }
                    selectedOption = SelectedOption.DownloadToPST;
                    // The retain-structure checkbox is copied only on this branch; its
                    // CheckedChanged also routes here, so toggling it updates the exporter.
                    this.bulkExport.PSTFolderStructureRetention = this.chkRetainStructure.Checked;
                }
            }
            // Back and Cancel stay enabled; only Next depends on the checks above.
            this.parent.OnWizardButtonChangeEvent(this,
                new WizardButtonChangeEventArgs(new WizardButtons(WizardButton.BackEnabled, btn, WizardButton.CancelEnabled)));
        }
        #endregion

        /// <summary>
        /// Checking the email radio fires Event_Control_Changed; the exporter's folder-structure
        /// capability is cached here.
        /// </summary>
        private void Event_ExportOptions_Load(object sender, EventArgs e)
        {
            this.rdbRestoreToEmail.Checked = true;
            this.extractFolderStructure = this.bulkExport.CanExtractFolderStructure;
        }

        /// <summary>
        /// When user comes back to this page then reload from settings file incase them change the
        /// settings as the user may not know that this page reads from the settings file
        /// </summary>
        private void Event_ExportOptions_VisibleChanged(object sender, EventArgs e)
        {
            Trace.WriteLine(">> Visible Changed", CATEGORY);
            // Showing the control reloads settings and re-applies Outlook-dependent enabling;
            // hiding it saves, so leaving the page in either direction persists its state.
            if (this.Visible)
            {
                LoadSettings();

                bool outlookInstalled = ExchPstExport.Util.IsOutlookInstalled();
                if (outlookInstalled) Console.WriteLine("Outlook is installed. PST Option Enabled.", CATEGORY);
                else Console.WriteLine("Outlook is installed. PST Option Disabled.", CATEGORY);
                this.rdbDownloadPST.Enabled = outlookInstalled;
                this.pnlPSTDownloadPath.Enabled = outlookInstalled;
                // The explanatory link is shown only when the PST option is disabled.
                this.linkPSTDisabled.Visible = !outlookInstalled;

                // Retain-structure is enabled only when Outlook is installed and the exporter
                // reports that it can extract folder structure.
                this.chkRetainStructure.Enabled = (ExchPstExport.Util.IsOutlookInstalled() && bulkExport.CanExtractFolderStructure);
                Trace.WriteLine(String.Format("Retain folder structure checkbox (Event_Control_Changed): {0}", this.chkRetainStructure.Enabled), CATEGORY);

                // If the pst option is currently selected but outlook is not installed then play safe and set download path option.
                if (this.rdbDownloadPST.Checked && !outlookInstalled)
                {
                    this.rdbDownloadPath.Checked = true;
                    // Checking the path radio fires Event_Control_Changed, which changes
                    // selectedOption only when the path is complete; this assignment makes it
                    // DownloadToPath in either case.
                    this.selectedOption = SelectedOption.DownloadToPath;
                }
            }
            else
            {
                SaveSettings();
            }
            Trace.WriteLine("<< Visible Changed", CATEGORY);
        }

        /// <summary>
        /// Shows a localized error box explaining why the PST option is unavailable.
        /// </summary>
        private void Event_linkPSTDisabled_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            LANDETRO.Common.Win.Localization.MessageBox.Show(this, Resources.Error_OutlookNotInstalled, Resources.Caption_ExchangeImportOptions, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Verifies whether the "Next" button state should be set according to currently selected options in the form.
        /// </summary>
        public WizardButton VerifyButtonState()
        {
            // Check download options
            if (rdbDownloadPST.Checked && !String.IsNullOrWhiteSpace(txtPSTPath.Text) ||
                rdbDownloadPath.Checked && !String.IsNullOrWhiteSpace(txtDownloadPath.Text) ||
                rdbRestoreToEmail.Checked && !String.IsNullOrWhiteSpace(txtEmailAddress.Text))
            {
                // These checks differ from Event_Control_Changed: whitespace-only text fails here,
                // and the download path need not exist, so this can return NextEnabled where that
                // handler would disable Next.
                return WizardButton.NextEnabled;
            }
            else
            {
                return WizardButton.NextDisabled;
            }
        }

        #region Dispose

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(ExportOptions));this.groupBox1 = new System.Windows.Forms.GroupBox();this.linkPSTDisabled = new System.Windows.Forms.LinkLabel();this.pnlPSTDownloadPath = new System.Windows.Forms.Panel();this.btnBrowsePathPST = new System.Windows.Forms.Button();this.txtPSTPath = new System.Windows.Forms.TextBox();this.pnlDownloadPath = new System.Windows.Forms.Panel();this.btnBrowsePath = new System.Windows.Forms.Button();this.txtDownloadPath = new System.Windows.Forms.TextBox();this.chkRetainStructure = new System.Windows.Forms.CheckBox();this.rdbDownloadPST = new System.Windows.Forms.RadioButton();this.pnlDownloadAs = new System.Windows.Forms.Panel();this.rdbMSG = new System.Windows.Forms.RadioButton();this.rdbEML = new System.Windows.Forms.RadioButton();this.rdbDownloadPath = new System.Windows.Forms.RadioButton();this.pnlSendAs = new System.Windows.Forms.Panel();this.rdbSendOriginal = new System.Windows.Forms.RadioButton();this.rdbSendAttachment = new System.Windows.Forms.RadioButton();this.txtEmailAddress = new System.Windows.Forms.TextBox();this.label15 = new System.Windows.Forms.Label();this.rdbRestoreToEmail = new System.Windows.Forms.RadioButton();this.groupBox1.SuspendLayout();this.pnlPSTDownloadPath.SuspendLayout();this.pnlDownloadPath.SuspendLayout();this.pnlDownloadAs.SuspendLayout();this.pnlSendAs.SuspendLayout();this.SuspendLayout();
            // 
            // groupBox1
            // 
            componentResourceManager.ApplyResources(this.groupBox1, "groupBox1");this.groupBox1.Controls.Add(this.linkPSTDisabled);this.groupBox1.Controls.Add(this.pnlPSTDownloadPath);this.groupBox1.Controls.Add(this.pnlDownloadPath);this.groupBox1.Controls.Add(this.chkRetainStructure);this.groupBox1.Controls.Add(this.rdbDownloadPST);this.groupBox1.Controls.Add(this.pnlDownloadAs);this.groupBox1.Controls.Add(this.rdbDownloadPath);this.groupBox1.Controls.Add(this.pnlSendAs);this.groupBox1.Controls.Add(this.txtEmailAddress);this.groupBox1.Controls.Add(this.label15);this.groupBox1.Controls.Add(this.rdbRestoreToEmail);this.groupBox1.Name = "groupBox1";this.groupBox1.TabStop = false;
            // 
            // linkPSTDisabled
            // 
            componentResourceManager.ApplyResources(this.linkPSTDisabled, "linkPSTDisabled");this.linkPSTDisabled.Name = "linkPSTDisabled";this.linkPSTDisabled.TabStop = true;this.linkPSTDisabled.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(Event_linkPSTDisabled_LinkClicked);
            // 
            // pnlPSTDownloadPath
            // 
            componentResourceManager.ApplyResources(this.pnlPSTDownloadPath, "pnlPSTDownloadPath");this.pnlPSTDownloadPath.Controls.Add(this.btnBrowsePathPST);this.pnlPSTDownloadPath.Controls.Add(this.txtPSTPath);this.pnlPSTDownloadPath.Name = "pnlPSTDownloadPath";
            // 
            // btnBrowsePathPST
            // 
            componentResourceManager.ApplyResources(this.btnBrowsePathPST, "btnBrowsePathPST");this.btnBrowsePathPST.Name = "btnBrowsePathPST";this.btnBrowsePathPST.UseVisualStyleBackColor = true;this.btnBrowsePathPST.Click += new System.EventHandler(Event_btnBrowsePathPST_Click);
            // 
            // txtPSTPath
            // 
            componentResourceManager.ApplyResources(this.txtPSTPath, "txtPSTPath");this.txtPSTPath.Name = "txtPSTPath";this.txtPSTPath.TextChanged += new System.EventHandler(this.Event_Control_Changed);
            // 
            // pnlDownloadPath
            // 
            componentResourceManager.ApplyResources(this.pnlDownloadPath, "pnlDownloadPath");this.pnlDownloadPath.Controls.Add(this.btnBrowsePath);this.pnlDownloadPath.Controls.Add(this.txtDownloadPath);this.pnlDownloadPath.Name = "pnlDownloadPath";
            // 
            // btnBrowsePath
            // 
            componentResourceManager.ApplyResources(this.btnBrowsePath, "btnBrowsePath");this.btnBrowsePath.Name = "btnBrowsePath";this.btnBrowsePath.UseVisualStyleBackColor = true;this.btnBrowsePath.Click += new System.EventHandler(this.Event_btnBrowsePath_Click);
            // 
            // txtDownloadPath
            // 
            componentResourceManager.ApplyResources(this.txtDownloadPath, "txtDownloadPath");this.txtDownloadPath.Name = "txtDownloadPath";this.txtDownloadPath.TextChanged += new System.EventHandler(this.Event_Control_Changed);
            // 
            // chkRetainStructure
            // 
            componentResourceManager.ApplyResources(this.chkRetainStructure, "chkRetainStructure");this.chkRetainStructure.Name = "chkRetainStructure";this.chkRetainStructure.UseVisualStyleBackColor = true;
            this.chkRetainStructure.CheckedChanged += new System.EventHandler(this.Event_Control_Changed);
            // 
            // rdbDownloadPST
            // 
            componentResourceManager.ApplyResources(this.rdbDownloadPST, "rdbDownloadPST");this.rdbDownloadPST.Name = "rdbDownloadPST";this.rdbDownloadPST.TabStop = true;this.rdbDownloadPST.UseVisualStyleBackColor = true;this.rdbDownloadPST.CheckedChanged += new System.EventHandler(this.Event_Control_Changed);
            // 
            // pnlDownloadAs
            // 
            componentResourceManager.ApplyResources(this.pnlDownloadAs, "pnlDownloadAs");this.pnlDownloadAs.Controls.Add(this.rdbMSG);this.pnlDownloadAs.Controls.Add(this.rdbEML);this.pnlDownloadAs.Name = "pnlDownloadAs";
            // 
            // rdbMSG
            // 
            componentResourceManager.ApplyResources(this.rdbMSG, "rdbMSG");this.rdbMSG.Name = "rdbMSG";this.rdbMSG.UseVisualStyleBackColor = true;this.rdbMSG.CheckedChanged += new System.EventHandler(this.Event_Control_Changed);
            // 
            // rdbEML
            // 
            componentResourceManager.ApplyResources(this.rdbEML, "rdbEML");this.rdbEML.Checked = true;this.rdbEML.Name = "rdbEML";this.rdbEML.TabStop = true;this.rdbEML.UseVisualStyleBackColor = true;this.rdbEML.CheckedChanged += new System.EventHandler(this.Event_Control_Changed);
            // 
            // rdbDownloadPath
            // 
            componentResourceManager.ApplyResources(this.rdbDownloadPath, "rdbDownloadPath");this.rdbDownloadPath.Name = "rdbDownloadPath";this.rdbDownloadPath.TabStop = true;this.rdbDownloadPath.UseVisualStyleBackColor = true;this.rdbDownloadPath.CheckedChanged += new System.EventHandler(this.Event_Control_Changed);
            // 
            // pnlSendAs
            // 
            componentResourceManager.ApplyResources(this.pnlSendAs, "pnlSendAs");this.pnlSendAs.Controls.Add(this.rdbSendOriginal);this.pnlSendAs.Controls.Add(this.rdbSendAttachment);this.pnlSendAs.Name = "pnlSendAs";
            // 
            // rdbSendOriginal
            // 
            componentResourceManager.ApplyResources(this.rdbSendOriginal, "rdbSendOriginal");this.rdbSendOriginal.Name = "rdbSendOriginal";this.rdbSendOriginal.UseVisualStyleBackColor = true;this.rdbSendOriginal.CheckedChanged += new System.EventHandler(this.Event_Control_Changed);
            // 
            // rdbSendAttachment
            // 
            componentResourceManager.ApplyResources(this.rdbSendAttachment, "rdbSendAttachment");this.rdbSendAttachment.Checked = true;this.rdbSendAttachment.Name = "rdbSendAttachment";this.rdbSendAttachment.TabStop = true;this.rdbSendAttachment.UseVisualStyleBackColor = true;this.rdbSendAttachment.CheckedChanged += new System.EventHandler(this.Event_Control_Changed);
            // 
            // txtEmailAddress
            // 
            componentResourceManager.ApplyResources(this.txtEmailAddress, "txtEmailAddress");this.txtEmailAddress.Name = "txtEmailAddress";this.txtEmailAddress.TextChanged += new System.EventHandler(this.Event_Control_Changed);
            // 
            // label15
            // 
            componentResourceManager.ApplyResources(this.label15, "label15");this.label15.Name = "label15";
            // 
            // rdbRestoreToEmail
            // 
            componentResourceManager.ApplyResources(this.rdbRestoreToEmail, "rdbRestoreToEmail");this.rdbRestoreToEmail.Name = "rdbRestoreToEmail";this.rdbRestoreToEmail.TabStop = true;this.rdbRestoreToEmail.UseVisualStyleBackColor = true;this.rdbRestoreToEmail.CheckedChanged += new System.EventHandler(this.Event_Control_Changed);
            // 
            // $this
            // 
            componentResourceManager.ApplyResources(this, "$this");this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;this.Controls.Add(this.groupBox1);this.Name = "ExportOptions";this.Load += new System.EventHandler(this.Event_ExportOptions_Load);this.VisibleChanged += new System.EventHandler(this.Event_ExportOptions_VisibleChanged);this.groupBox1.ResumeLayout(false);this.groupBox1.PerformLayout();this.pnlPSTDownloadPath.ResumeLayout(false);this.pnlPSTDownloadPath.PerformLayout();this.pnlDownloadPath.ResumeLayout(false);this.pnlDownloadPath.PerformLayout();this.pnlDownloadAs.ResumeLayout(false);this.pnlDownloadAs.PerformLayout();this.pnlSendAs.ResumeLayout(false);this.pnlSendAs.PerformLayout();this.ResumeLayout(false);
        }

        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Panel pnlPSTDownloadPath;
        private System.Windows.Forms.Button btnBrowsePathPST;
        private System.Windows.Forms.TextBox txtPSTPath;
        private System.Windows.Forms.Panel pnlDownloadPath;
        private System.Windows.Forms.Button btnBrowsePath;
        private System.Windows.Forms.TextBox txtDownloadPath;
        private System.Windows.Forms.CheckBox chkRetainStructure;
        private System.Windows.Forms.RadioButton rdbDownloadPST;
        private System.Windows.Forms.Panel pnlDownloadAs;
        private System.Windows.Forms.RadioButton rdbMSG;
        private System.Windows.Forms.RadioButton rdbEML;
        private System.Windows.Forms.RadioButton rdbDownloadPath;
        private System.Windows.Forms.Panel pnlSendAs;
        private System.Windows.Forms.RadioButton rdbSendOriginal;
        private System.Windows.Forms.RadioButton rdbSendAttachment;
        private System.Windows.Forms.TextBox txtEmailAddress;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.RadioButton rdbRestoreToEmail;
        private LinkLabel linkPSTDisabled;

        
    }
}
