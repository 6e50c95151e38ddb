/*
 * Hosts a wizard page where the user picks the owner mailbox, the destination (the parent's pickup
 * folder or a folder path), a from/to date-and-time range, folder-structure export and three
 * email-flag options. Every edit runs ValidateControl, which enables or disables only the wizard's
 * Next button through the parent wizard. Values are loaded from the parent's Settings when the
 * control becomes visible and saved when it is hidden. Whether the Exchange-prefixed or the
 * PST-prefixed settings are used depends on whether the parent is an ExchangeImportMasterControl.
 * The constructor sets defaults, then LoadSettings overrides them, then a registry and domain
 * probe decides how the owner is checked.
 */
#region Using statements

#define TRACE

using System;
using System.Data;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using ExchPstExport;
using System.Resources;
using System.DirectoryServices.ActiveDirectory;
using Microsoft.Win32;

using System.DirectoryServices;

using DirectoryServices = System.DirectoryServices;
#endregion

namespace MArcImportExport.PSTImport
{
	public class ImportOptions : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// Category string passed to every Trace.WriteLine in this class.
        /// </summary>
        private const string CAT = "ExchangePST_ImportOptions";

        private UCMasterWizardPage parentWizard = null;
        /// <summary>
        /// These three flags are changed only by the advanced options dialog, which receives them
        /// by ref, and they are persisted by SaveSettings and LoadSettings; they play no part in
        /// validation.
        /// </summary>
        internal bool EmailFlagIgnore = false;
        internal bool EmailFlagNoMark = false;
        internal bool ClearEmailFlag = false;
        private bool skipOwner;
        /// <summary>
        /// When true, the owner group box is disabled and ValidateControl skips every owner check;
        /// the setter does not re-run validation itself.
        /// </summary>
        public bool SkipOwner
        {
            get { return this.skipOwner; }
            set
            {
                this.skipOwner = value;
                this.gBoxOwner.Enabled = !this.skipOwner;
            }
        }

        public ImportOptions(UCMasterWizardPage parent)
		{
			try
			{
				// This call is required by the Windows.Forms Designer.
				InitializeComponent();
				this.parentWizard = parent;

                // Hidden until the probe at the end of the constructor decides whether the
                // checkbox is shown.
                cbLANDETRODirectory.Visible = false;

				this.dateFrom.Format = DateTimePickerFormat.Short;
				this.dateTo.Format = DateTimePickerFormat.Short;
				DateTime now = System.DateTime.Now;
				// Default range runs from five years back to today, with the times covering the
				// whole day from 00:00:00 to 23:59:59.
				this.dateFrom.Value = now.AddYears(-5);
				this.dateTo.Value = now;
				this.timeFrom.Value = new System.DateTime(now.Year, now.Month, now.Day, 0, 0, 0);
				this.timeTo.Value = new System.DateTime(now.Year, now.Month, now.Day, 23, 59, 59);

				this.rbtnImportArchiver.Checked = true;
                // Without a pickup folder the archiver option is disabled and the folder path
                // option is selected instead.
                if (string.IsNullOrEmpty(this.parentWizard.MAISPickupFolder ))
				{
					ExportDebugOut.Debug("MAIS PickupFolder EMPTY");
					this.rbtnImportArchiver.Enabled = false;
					this.rbtnImportArchiver.Checked = false;
					this.rbtnImportPath.Checked = true;
				}
				else
				{
					this.rbtnImportArchiver.Checked = true;
                    ExportDebugOut.Debug("MAIS PickupFolder: " + this.parentWizard.MAISPickupFolder);
				}
				// This first validation uses the defaults; LoadSettings then overwrites the
				// controls, and each change fires a handler that validates again.
				ValidateControl();
				LoadSettings();

				// Upper limits are set after loading, so no picker can be moved past the moment
				// the control was built.
				this.dateTo.MaxDate = System.DateTime.Now;
				this.timeTo.MaxDate = System.DateTime.Now;
				this.dateFrom.MaxDate = System.DateTime.Now;
				this.timeFrom.MaxDate = System.DateTime.Now;

                try
                {
                    bool isLANDETRODirectoryEnabled = IsGFIDSEnabled();
                    ExportDebugOut.Debug(string.Format("LANDETRO Directory is enabled: {0}", isLANDETRODirectoryEnabled));
                    UpdateLANDETRODirectoryEnabled(isLANDETRODirectoryEnabled);
                    // GetComputerDomain throws when the machine is not in a domain, which lands in
                    // the catch below and leaves the checkbox hidden.
                    Domain domain = System.DirectoryServices.ActiveDirectory.Domain.GetComputerDomain();
                    ExportDebugOut.Debug(string.Format("Domain {0}, detected", domain.Name));
                    this.cbLANDETRODirectory.Visible = isLANDETRODirectoryEnabled && (domain != null);
                }
                catch (Exception)
                {
                    // On any failure the owner picker is disabled and the checkbox is forced on,
                    // so ValidateControl skips the owner-resolution block.
                    this.btnOwner.Enabled = false;
                    UpdateLANDETRODirectoryEnabled(true);
                }
			}
			catch (Exception ex)
			{
                ExportDebugOut.Debug(String.Format("Failed to initalize user control: {0}", ex));
			}
		}

        /// <summary>
        /// Reads the "Enabled" value from the 64-bit HKLM view under a key built from the Product
        /// setting. A missing key leaves the int 0, which gives false. A nonzero DWORD gives true.
        /// Any conversion or access error also returns false.
        /// </summary>
        private bool IsGFIDSEnabled()
        {
            try
            {
                object enabled = 0;
                string subKey = string.Format(@"SOFTWARE\LANDETRO\{0}\GFIDS", Properties.Settings.Default.Product);
                using (RegistryKey hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                {
                    using (RegistryKey rk = hklm.OpenSubKey(subKey))
                    {
                        if (rk != null)
                        {
                            enabled = rk.GetValue("Enabled");
                        }
                    }
                }

                return Convert.ToBoolean(enabled);
            }
            catch (Exception)
            {
                return false;
            }
        }


		/// <summary>
		/// Only the first mailbox returned by AddMailbox is used. Setting txtOwner.Text already
		/// runs ValidateControl through TextChanged. Tag then receives the user GUID, and the final
		/// ValidateControl call can replace it with a resolved address. The returned objects are
		/// disposed only when the list is non-empty.
		/// </summary>
		private void btnOwner_Click(object sender, System.EventArgs e)
		{
			ExportDebugOut.Debug("Select Owner...");
            Form form = Util._getMainForm(this.Parent);
            ExchangeData exchangeData = null;
            ExchangeData[] list;
            ExchPstExport.ExecuteDALFunction.AddMailbox(form, out list);
            if (list != null && list.Length > 0)
            {
                exchangeData = list[0];
            }
            if (exchangeData != null)
            {
                ExportDebugOut.Debug("Select Owner..." + exchangeData.email);
                this.txtOwner.Text = exchangeData.email;
                this.txtOwner.Tag = exchangeData.userGuid;
                // Email and GUID are copied before the data objects are disposed.
                foreach (ExchangeData data in list)
                {
                    data.Dispose();
                }
            }
			ValidateControl();
		}
		/// <summary>
		/// Checks run in order: owner text (unless skipOwner), folder path (only when the path
		/// option is selected), date range, then owner address resolution. Any failure clears valid
		/// and writes a trace line. The result also toggles the wizard's Next button.
		/// </summary>
		public bool ValidateControl()
		{
			bool valid = true;
            if (!this.skipOwner)
            {
                string strOwner = this.txtOwner.Text.Trim();
                if (string.IsNullOrEmpty(strOwner))
                {
                    valid = false;
                }
                if (!valid)
                {
                    Trace.WriteLine(string.Format("ValidateControl: txtOwner is not validated: '{0}'", strOwner), CAT);
                }
            }
            // The path counts only when the path option is selected, and it must name an existing
            // directory, not just be non-blank.
            string strImportPath = this.txtPath.Text.Trim();
			if (this.rbtnImportPath.Checked)
			{
				if (string.IsNullOrEmpty(strImportPath))
				{
					valid = false;
				}
				else if (!System.IO.Directory.Exists(strImportPath))
				{
					valid = false;
				}
				if (!valid)
                {
				    Trace.WriteLine(string.Format("ValidateControl: rbtnImportPath is not validated: '{0}'", strImportPath), CAT);
				}
			}
			if (!ValidateDate())
			{
				valid = false;
                Trace.WriteLine("ValidateControl: Date range is not valid", CAT);
			}
			if (valid && !this.IsLANDETRODirectory)
			{
                Trace.WriteLine("ValidateControl: AD is detected", CAT);
                if (!this.skipOwner)
                {
                    if (!(this.txtOwner.Text.Length > 5)) {
                        valid = false;
                    } else {
                        string ldapAddress = string.Empty;
                        if (!IsLANDETRODirectory) {
                            ldapAddress = ADHelper.ResolveEmailAddress(txtOwner.Text);
                        } else {
                            if ((txtOwner.Text == null) || (string.IsNullOrWhiteSpace(txtOwner.Text)) || (!txtOwner.Text.Contains("@")) || (!txtOwner.Text.Contains("."))) {
                                ldapAddress = null;
                            }
                        }
                        // An empty result from ADHelper.ResolveEmailAddress makes the page
                        // invalid; otherwise the resolved address is kept in txtOwner.Tag.
                        if (string.IsNullOrEmpty(ldapAddress)) {
                            valid = false;
                        } else {
                            this.txtOwner.Tag = ldapAddress;
                        }
                        if (!valid)
                        {
                            Trace.WriteLine(string.Format("ValidateControl: Address resolved is: '{0}' ", ldapAddress), CAT);
                        }
                    }
                }
			}
			// Back and Cancel stay enabled in both cases; only Next follows the validation result.
			if (valid)
			{
				this.parentWizard.OnWizardButtonChangeEvent(this, new WizardButtonChangeEventArgs(new WizardButtons(WizardButton.BackEnabled, WizardButton.NextEnabled, WizardButton.CancelEnabled)));
			}
			else
			{
				this.parentWizard.OnWizardButtonChangeEvent(this, new WizardButtonChangeEventArgs(new WizardButtons(WizardButton.BackEnabled, WizardButton.NextDisabled, WizardButton.CancelEnabled)));
			}
			return valid;
		}
		/// <summary>
		/// On the same calendar day, the time pickers decide, and the check is strict: 10:00 to
		/// 10:00 fails while 10:00 to 10:01 passes. On different days only the date pickers' full
		/// values are compared, and the time pickers are ignored.
		/// </summary>
		private bool ValidateDate()
		{
			bool result = true;
			DateTime dateValueFrom = this.dateFrom.Value;
			DateTime dateValueTo = this.dateTo.Value;
			if (dateValueFrom.Year == dateValueTo.Year && dateValueFrom.Month == dateValueTo.Month && dateValueFrom.Day == dateValueTo.Day)
			{
				TimeSpan timeValueFrom = this.timeFrom.Value.TimeOfDay;
				TimeSpan timeValueTo = this.timeTo.Value.TimeOfDay;
				result = (timeValueFrom < timeValueTo);
			}
			else
			{
				result = (this.dateFrom.Value < this.dateTo.Value);
			}
			return result;
		}

		private void btnBrowse_Click(object sender, System.EventArgs e)
		{
			// Checking the path option unchecks the archiver option in the same group box, which
			// fires rbtnImport_CheckedChanged.
			if (this.folderBrowserDialog1.ShowDialog() == DialogResult.OK) {
				ExportDebugOut.Debug("Browse: " + this.folderBrowserDialog1.SelectedPath);
				this.rbtnImportPath.Checked = true;
				this.txtPath.Text = this.folderBrowserDialog1.SelectedPath;
				if (!System.IO.Directory.Exists(this.txtPath.Text)) {
					ExportDebugOut.Error("Path does not exist");
					// Raising here leaves the ValidateControl call below unreached.
					throw new System.ApplicationException("Path Does not Exist");
				}
				this.ValidateControl();
			}
		}

		private void txtPath_TextChanged(object sender, System.EventArgs e)
		{
			ValidateControl();
		}

		private void txtOwner_TextChanged(object sender, System.EventArgs e)
		{
			ValidateControl();
		}

		/// <summary>
		/// Only the archiver button's CheckedChanged is wired, but the two radio buttons share
		/// gBoxImport, so toggling either one fires it. panel1 holds the path box and the Browse
		/// button, so it is usable only for the path option.
		/// </summary>
		private void rbtnImport_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.rbtnImportArchiver.Checked)
			{
				this.panel1.Enabled = false;
			}
			else
			{
				this.panel1.Enabled = true;
			}
			ValidateControl();
		}

		/// <summary>
		/// The dialog may change the three flags by ref; nothing is revalidated, and the values are
		/// stored only when the control is next hidden.
		/// </summary>
		private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			AdvancedOptions.ShowAdvancedOptions(ref EmailFlagNoMark, ref EmailFlagIgnore, ref ClearEmailFlag);
			ExportDebugOut.Debug("EmailFlagNoMark " + EmailFlagNoMark.ToString());
			ExportDebugOut.Debug("EmailFlagIgnore " + EmailFlagIgnore.ToString());
			ExportDebugOut.Debug("ClearEmailFlag " + ClearEmailFlag.ToString());
		}

		/// <summary>
		/// Showing the page reloads the stored values and hiding it saves them, so moving between
		/// wizard pages keeps the choices.
		/// </summary>
		private void ImportOptions_VisibleChanged(object sender, EventArgs e)
		{
			lblImportMARNote.Text = string.Empty;
			if (Visible)
            {
				LoadSettings();
			}
            else
            {
				SaveSettings();
			}
		}

		/// <summary>
		/// Combines the calendar day of the date picker with the hour, minute and second of the
		/// matching time picker, dropping milliseconds. For example, the chosen day plus a time
		/// picker reading 14:30:15 gives that day at 14:30:15.
		/// </summary>
		public DateTime GetDate(bool fromDate)
		{
			DateTime result;
			if (fromDate)
			{
				result = new System.DateTime(this.dateFrom.Value.Year, this.dateFrom.Value.Month, dateFrom.Value.Day, timeFrom.Value.Hour, timeFrom.Value.Minute, timeFrom.Value.Second);
			}
			else
			{
				result = new System.DateTime(this.dateTo.Value.Year, this.dateTo.Value.Month, dateTo.Value.Day, timeTo.Value.Hour, timeTo.Value.Minute, timeTo.Value.Second);
			}
			return result;
		}

		/// <summary>
		/// The parent's type picks the Exchange or the PST set of fields, and
		/// ImportExportSettings.Save then persists the whole Settings object. Failures are only
		/// traced, so the page keeps working with unsaved values.
		/// </summary>
		private void SaveSettings()
		{
			try
			{
                if (this.parentWizard != null)
                {
                    if (this.parentWizard is MArcImportExport.ExchangeImport.ExchangeImportMasterControl)
                    {
                        this.parentWizard.Settings.ExchangeExportOptionsImportToMAR = this.rbtnImportArchiver.Checked;
                        this.parentWizard.Settings.ExchangeExportOptionsExporthPath = this.txtPath.Text;
                        this.parentWizard.Settings.ExchangeExportOptionsDateFROM = GetDate(true);
                        this.parentWizard.Settings.ExchangeExportOptionsDateTO = GetDate(false);
                        this.parentWizard.Settings.ExchangeExportOptionsFolderStructureExport = this.cboxFolderStructure.Checked;

                        this.parentWizard.Settings.ExchangeExportOptionsIgnoreAlreadyProcessed = EmailFlagIgnore;
                        this.parentWizard.Settings.ExchangeExportOptionsDoNotMarkEmails = EmailFlagNoMark;
                        this.parentWizard.Settings.ExchangeExportOptionsClearEmailFlag = ClearEmailFlag;
                    }
                    else
                    {
                        this.parentWizard.Settings.PSTExportOptionsImportToMAR = this.rbtnImportArchiver.Checked;
                        this.parentWizard.Settings.PSTExportOptionsExporthPath = this.txtPath.Text;
                        this.parentWizard.Settings.PSTExportOptionsDateFROM = GetDate(true);
                        this.parentWizard.Settings.PSTExportOptionsDateTO = GetDate(false);
                        this.parentWizard.Settings.PSTExportOptionsFolderStructureExport = this.cboxFolderStructure.Checked;

                        this.parentWizard.Settings.PSTExportOptionsIgnoreAlreadyProcessed = EmailFlagIgnore;
                        this.parentWizard.Settings.PSTExportOptionsDoNotMarkEmails = EmailFlagNoMark;
                        this.parentWizard.Settings.PSTExportOptionsClearEmailFlag = ClearEmailFlag;
                    }
                    ImportExportSettings.Save(this.parentWizard.Settings);
                }
			}
			catch (Exception ex)
			{
				Trace.WriteLine(String.Format("ERROR: Failed to save values to file {0}", ex), CAT);
			}
		}

		/// <summary>
		/// Each stored DateTime feeds both its date picker and its time picker, and GetDate puts
		/// them back together. Every assignment fires a ValueChanged or TextChanged handler, so
		/// validation runs several times; the Next state after the last one is the one that counts.
		/// </summary>
		private void LoadSettings()
		{
			try
			{
                if (this.parentWizard != null)
                {
                    if (this.parentWizard is MArcImportExport.ExchangeImport.ExchangeImportMasterControl)
                    {
                        // If the archiver option is disabled, the Exchange branch forces the path
                        // option. The PST branch below leaves the radio buttons as they are.
                        if (this.rbtnImportArchiver.Enabled)
                        {
                            this.rbtnImportArchiver.Checked = this.parentWizard.Settings.ExchangeExportOptionsImportToMAR;
                            this.rbtnImportPath.Checked = !this.parentWizard.Settings.ExchangeExportOptionsImportToMAR;
                        }
                        else
                        {
                            this.rbtnImportPath.Checked = true;
                        }
                        this.txtPath.Text = this.parentWizard.Settings.ExchangeExportOptionsExporthPath;
                        this.dateFrom.Value = this.parentWizard.Settings.ExchangeExportOptionsDateFROM;
                        this.dateTo.Value = this.parentWizard.Settings.ExchangeExportOptionsDateTO;
                        this.timeFrom.Value = this.parentWizard.Settings.ExchangeExportOptionsDateFROM;
                        this.timeTo.Value = this.parentWizard.Settings.ExchangeExportOptionsDateTO;
                        this.cboxFolderStructure.Checked = this.parentWizard.Settings.ExchangeExportOptionsFolderStructureExport;

                        this.EmailFlagIgnore = this.parentWizard.Settings.ExchangeExportOptionsIgnoreAlreadyProcessed;
                        this.EmailFlagNoMark = this.parentWizard.Settings.ExchangeExportOptionsDoNotMarkEmails;
                        this.ClearEmailFlag = this.parentWizard.Settings.ExchangeExportOptionsClearEmailFlag;
                    }
                    else
                    {
                        if (this.rbtnImportArchiver.Enabled)
                        {
                            this.rbtnImportArchiver.Checked = this.parentWizard.Settings.PSTExportOptionsImportToMAR;
                            this.rbtnImportPath.Checked = !this.parentWizard.Settings.PSTExportOptionsImportToMAR;
                        }
                        this.txtPath.Text = this.parentWizard.Settings.PSTExportOptionsExporthPath;
                        this.dateFrom.Value = this.parentWizard.Settings.PSTExportOptionsDateFROM;
                        this.dateTo.Value = this.parentWizard.Settings.PSTExportOptionsDateTO;
                        this.timeFrom.Value = this.parentWizard.Settings.PSTExportOptionsDateFROM;
                        this.timeTo.Value = this.parentWizard.Settings.PSTExportOptionsDateTO;
                        this.cboxFolderStructure.Checked = this.parentWizard.Settings.PSTExportOptionsFolderStructureExport;

                        this.EmailFlagIgnore = this.parentWizard.Settings.PSTExportOptionsIgnoreAlreadyProcessed;
                        this.EmailFlagNoMark = this.parentWizard.Settings.PSTExportOptionsDoNotMarkEmails;
                        this.ClearEmailFlag = this.parentWizard.Settings.PSTExportOptionsClearEmailFlag;
                    }
                }
			}
			catch (Exception ex)
			{
                Trace.WriteLine(String.Format("ERROR: Failed to load values to file {0}", ex), CAT);
			}
		}

        /// <summary>
        /// Returns false while the checkbox does not exist yet; otherwise returns its Checked
        /// state, which turns off the owner-resolution block in ValidateControl.
        /// </summary>
        private bool IsLANDETRODirectory
        {
            get
            {
                bool result = false;
                if (this.cbLANDETRODirectory != null)
                {
                    result = this.cbLANDETRODirectory.Checked;
                }
                return result;
            }//get
        }

        /// <summary>
        /// Setting Checked fires cbLANDETRODirectory_CheckedChanged, and so ValidateControl, only
        /// when the value changes.
        /// </summary>
        private void UpdateLANDETRODirectoryEnabled(bool enabled)
        {
            this.cbLANDETRODirectory.Checked = enabled;
        }//UpdateLANDETRODirectoryEnabled

        /// <summary>
        /// Shared by all four date and time pickers, so any change to the range revalidates the
        /// page.
        /// </summary>
        private void DateTime_ValueChanged(object sender, EventArgs e)
        {
            ValidateControl();
        }//DateTime_ValueChanged

        private void cbLANDETRODirectory_CheckedChanged(object sender, EventArgs e)
        {
            ValidateControl();
        }

/// <summary>
/// Designer container, released in Dispose when disposing is true.
/// </summary>
private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportOptions));
			this.gBoxOwner = new System.Windows.Forms.GroupBox();
			this.cbLANDETRODirectory = new System.Windows.Forms.CheckBox();
			this.btnOwner = new System.Windows.Forms.Button();
			this.label19 = new System.Windows.Forms.Label();
			this.txtOwner = new System.Windows.Forms.TextBox();
			this.label18 = new System.Windows.Forms.Label();
			this.gBoxImport = new System.Windows.Forms.GroupBox();
			this.lblImportMARNote = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.txtPath = new System.Windows.Forms.TextBox();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.rbtnImportPath = new System.Windows.Forms.RadioButton();
			this.rbtnImportArchiver = new System.Windows.Forms.RadioButton();
			this.gBoxCutoff = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.timeTo = new System.Windows.Forms.DateTimePicker();
			this.timeFrom = new System.Windows.Forms.DateTimePicker();
			this.lblTo = new System.Windows.Forms.Label();
			this.lblFrom = new System.Windows.Forms.Label();
			this.dateFrom = new System.Windows.Forms.DateTimePicker();
			this.label17 = new System.Windows.Forms.Label();
			this.dateTo = new System.Windows.Forms.DateTimePicker();
			this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
			this.cboxFolderStructure = new System.Windows.Forms.CheckBox();
			this.linkLabel1 = new System.Windows.Forms.LinkLabel();
			this.gBoxOwner.SuspendLayout();
			this.gBoxImport.SuspendLayout();
			this.panel1.SuspendLayout();
			this.gBoxCutoff.SuspendLayout();
			this.SuspendLayout();
			// 
			// gBoxOwner
			// 
			this.gBoxOwner.Controls.Add(this.cbLANDETRODirectory);
			this.gBoxOwner.Controls.Add(this.btnOwner);
			this.gBoxOwner.Controls.Add(this.label19);
			this.gBoxOwner.Controls.Add(this.txtOwner);
			this.gBoxOwner.Controls.Add(this.label18);
			resources.ApplyResources(this.gBoxOwner, "gBoxOwner");
			this.gBoxOwner.Name = "gBoxOwner";
			this.gBoxOwner.TabStop = false;
			// 
			// cbLANDETRODirectory
			// 
			resources.ApplyResources(this.cbLANDETRODirectory, "cbLANDETRODirectory");
			this.cbLANDETRODirectory.Name = "cbLANDETRODirectory";
			this.cbLANDETRODirectory.UseVisualStyleBackColor = true;
			this.cbLANDETRODirectory.CheckedChanged += new System.EventHandler(this.cbLANDETRODirectory_CheckedChanged);
			// 
			// btnOwner
			// 
			resources.ApplyResources(this.btnOwner, "btnOwner");
			this.btnOwner.Name = "btnOwner";
			this.btnOwner.UseVisualStyleBackColor = true;
			this.btnOwner.Click += new System.EventHandler(this.btnOwner_Click);
			// 
			// label19
			// 
			resources.ApplyResources(this.label19, "label19");
			this.label19.Name = "label19";
			// 
			// txtOwner
			// 
			resources.ApplyResources(this.txtOwner, "txtOwner");
			this.txtOwner.Name = "txtOwner";
			this.txtOwner.TextChanged += new System.EventHandler(this.txtOwner_TextChanged);
			// 
			// label18
			// 
			resources.ApplyResources(this.label18, "label18");
			this.label18.Name = "label18";
			// 
			// gBoxImport
			// 
			this.gBoxImport.Controls.Add(this.lblImportMARNote);
			this.gBoxImport.Controls.Add(this.panel1);
			this.gBoxImport.Controls.Add(this.rbtnImportPath);
			this.gBoxImport.Controls.Add(this.rbtnImportArchiver);
			resources.ApplyResources(this.gBoxImport, "gBoxImport");
			this.gBoxImport.Name = "gBoxImport";
			this.gBoxImport.TabStop = false;
			// 
			// lblImportMARNote
			// 
			resources.ApplyResources(this.lblImportMARNote, "lblImportMARNote");
			this.lblImportMARNote.Name = "lblImportMARNote";
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.txtPath);
			this.panel1.Controls.Add(this.btnBrowse);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// txtPath
			// 
			resources.ApplyResources(this.txtPath, "txtPath");
			this.txtPath.Name = "txtPath";
			this.txtPath.TextChanged += new System.EventHandler(this.txtPath_TextChanged);
			// 
			// btnBrowse
			// 
			resources.ApplyResources(this.btnBrowse, "btnBrowse");
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.UseVisualStyleBackColor = true;
			this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
			// 
			// rbtnImportPath
			// 
			resources.ApplyResources(this.rbtnImportPath, "rbtnImportPath");
			this.rbtnImportPath.Name = "rbtnImportPath";
			this.rbtnImportPath.TabStop = true;
			this.rbtnImportPath.UseVisualStyleBackColor = true;
			// 
			// rbtnImportArchiver
			// 
			resources.ApplyResources(this.rbtnImportArchiver, "rbtnImportArchiver");
			this.rbtnImportArchiver.Name = "rbtnImportArchiver";
			this.rbtnImportArchiver.TabStop = true;
			this.rbtnImportArchiver.UseVisualStyleBackColor = true;
			this.rbtnImportArchiver.CheckedChanged += new System.EventHandler(this.rbtnImport_CheckedChanged);
			// 
			// gBoxCutoff
			// 
			this.gBoxCutoff.Controls.Add(this.label1);
			this.gBoxCutoff.Controls.Add(this.timeTo);
			this.gBoxCutoff.Controls.Add(this.timeFrom);
			this.gBoxCutoff.Controls.Add(this.lblTo);
			this.gBoxCutoff.Controls.Add(this.lblFrom);
			this.gBoxCutoff.Controls.Add(this.dateFrom);
			this.gBoxCutoff.Controls.Add(this.label17);
			this.gBoxCutoff.Controls.Add(this.dateTo);
			resources.ApplyResources(this.gBoxCutoff, "gBoxCutoff");
			this.gBoxCutoff.Name = "gBoxCutoff";
			this.gBoxCutoff.TabStop = false;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// timeTo
			// 
			this.timeTo.Format = System.Windows.Forms.DateTimePickerFormat.Time;
			resources.ApplyResources(this.timeTo, "timeTo");
			this.timeTo.Name = "timeTo";
			this.timeTo.ShowUpDown = true;
			this.timeTo.ValueChanged += new System.EventHandler(this.DateTime_ValueChanged);
			// 
			// timeFrom
			// 
			this.timeFrom.Format = System.Windows.Forms.DateTimePickerFormat.Time;
			resources.ApplyResources(this.timeFrom, "timeFrom");
			this.timeFrom.Name = "timeFrom";
			this.timeFrom.ShowUpDown = true;
			this.timeFrom.ValueChanged += new System.EventHandler(this.DateTime_ValueChanged);
			// 
			// lblTo
			// 
			resources.ApplyResources(this.lblTo, "lblTo");
			this.lblTo.Name = "lblTo";
			// 
			// lblFrom
			// 
			resources.ApplyResources(this.lblFrom, "lblFrom");
			this.lblFrom.Name = "lblFrom";
			// 
			// dateFrom
			// 
			resources.ApplyResources(this.dateFrom, "dateFrom");
			this.dateFrom.MaxDate = new System.DateTime(2050, 12, 31, 0, 0, 0, 0);
			this.dateFrom.MinDate = new System.DateTime(1950, 1, 1, 0, 0, 0, 0);
			this.dateFrom.Name = "dateFrom";
			this.dateFrom.ValueChanged += new System.EventHandler(this.DateTime_ValueChanged);
			// 
			// label17
			// 
			resources.ApplyResources(this.label17, "label17");
			this.label17.Name = "label17";
			// 
			// dateTo
			// 
			resources.ApplyResources(this.dateTo, "dateTo");
			this.dateTo.MaxDate = new System.DateTime(2050, 12, 31, 0, 0, 0, 0);
			this.dateTo.MinDate = new System.DateTime(1950, 1, 1, 0, 0, 0, 0);
			this.dateTo.Name = "dateTo";
			this.dateTo.ValueChanged += new System.EventHandler(this.DateTime_ValueChanged);
			// 
			// cboxFolderStructure
			// 
			resources.ApplyResources(this.cboxFolderStructure, "cboxFolderStructure");
			this.cboxFolderStructure.Checked = true;
			this.cboxFolderStructure.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cboxFolderStructure.Name = "cboxFolderStructure";
			this.cboxFolderStructure.UseVisualStyleBackColor = true;
			// 
			// linkLabel1
			// 
			resources.ApplyResources(this.linkLabel1, "linkLabel1");
			this.linkLabel1.Name = "linkLabel1";
			this.linkLabel1.TabStop = true;
			this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
			// 
			// ImportOptions
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.linkLabel1);
			this.Controls.Add(this.cboxFolderStructure);
			this.Controls.Add(this.gBoxOwner);
			this.Controls.Add(this.gBoxImport);
			this.Controls.Add(this.gBoxCutoff);
			this.Name = "ImportOptions";
			this.VisibleChanged += new System.EventHandler(this.ImportOptions_VisibleChanged);
			this.gBoxOwner.ResumeLayout(false);
			this.gBoxOwner.PerformLayout();
			this.gBoxImport.ResumeLayout(false);
			this.gBoxImport.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.gBoxCutoff.ResumeLayout(false);
			this.gBoxCutoff.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Its Tag holds either the GUID from the mailbox picker or the address from
		/// ValidateControl, whichever was written last.
		/// </summary>
		internal System.Windows.Forms.TextBox txtOwner;
		internal System.Windows.Forms.TextBox txtPath;
		internal System.Windows.Forms.DateTimePicker dateTo;
		internal System.Windows.Forms.CheckBox cboxFolderStructure;
		private System.Windows.Forms.LinkLabel linkLabel1;
		public System.Windows.Forms.RadioButton rbtnImportPath;
		public System.Windows.Forms.RadioButton rbtnImportArchiver;
		private System.Windows.Forms.Label lblImportMARNote;
		private System.Windows.Forms.Label lblTo;
		private System.Windows.Forms.Label lblFrom;
		internal System.Windows.Forms.DateTimePicker dateFrom;
		private System.Windows.Forms.GroupBox gBoxOwner;
		private System.Windows.Forms.Button btnOwner;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.Label label18;
		private System.Windows.Forms.GroupBox gBoxImport;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button btnBrowse;
		private System.Windows.Forms.GroupBox gBoxCutoff;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
		private System.Windows.Forms.DateTimePicker timeTo;
		private System.Windows.Forms.DateTimePicker timeFrom;
		private System.Windows.Forms.Label label1;
        /// <summary>
        /// Hidden unless the registry flag is on and a computer domain was found; its Checked state
        /// selects whether ValidateControl resolves the owner address.
        /// </summary>
        private System.Windows.Forms.CheckBox cbLANDETRODirectory;
	}
}
