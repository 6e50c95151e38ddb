/*
 * Lets the user pick a remote machine for the bulk export wizard and sets up .NET Remoting client
 * types that point at it. Clicking the combo box starts a worker thread that searches the
 * directory for computer objects. That thread posts the names back to the UI thread through the
 * UpdateUI delegate, and UpdateControls applies them according to the control type.
 * populateMNamesFlag is written by both threads and read by the event handlers; while it is set, a
 * second search cannot start and Verify stays disabled. Verify registers the client types for the
 * chosen machine once, then tells the parent wizard to enable Next and disable Back.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.IO;
using System.Runtime.Remoting;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;

using MArcImportExport;

namespace MArcImportExport.BulkExport
{
    public class ConnectRemoteForm : System.Windows.Forms.UserControl
    {
        #region Delegates

        /// <summary>
        /// Used to marshal control updates from machineThread: element selects the control or the
        /// "MessageBox" marker, and args carries the values for it.
        /// </summary>
        public delegate void UpdateUI(object element, params object[] args);

        #endregion

        #region Variables

        private ServiceConnectionDetails serviceConnect;
        private UCMasterWizardPage parentWizard;
        private BulkExport bulkExport;
        private UpdateUI updateUI;
        /// <summary>
        /// True while a machine search is pending or running; set and cleared on both the UI thread
        /// and machineThread.
        /// </summary>
        private bool populateMNamesFlag;
        private Thread machineThread;
        /// <summary>
        /// Machine whose client types were last registered. It stays null until the first
        /// successful Verify, which is also how that handler knows the application config has not
        /// been applied yet.
        /// </summary>
        private string registeredMachineName;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label lblVerify;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblUrl;
        private System.Windows.Forms.Button btnVerify;
        private System.Windows.Forms.ComboBox cmbMachineNames;

        #endregion

        #region Constructors

        /// <summary>
        /// Keeps the wizard page that receives the button-state event, and binds updateUI to
        /// UpdateControls so the worker thread can pass it to Invoke.
        /// </summary>
        public ConnectRemoteForm(UCMasterWizardPage parent, BulkExport exporter)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            parentWizard = parent;
            bulkExport = exporter;
            updateUI = new UpdateUI(UpdateControls);
            serviceConnect = new ServiceConnectionDetails(string.Empty);
        }

        #endregion

        #region UI helpers

        /// <summary>
        /// Runs on the UI thread and picks a branch by the exact runtime type of uiControl, so a
        /// subclass of ComboBox, Label or GroupBox matches none of them. A ComboBox is emptied,
        /// refilled from a List&lt;string&gt; in args[0], sorted and its text cleared; if args[0]
        /// is not such a list (it is null on the "No machines found" path), the box is only
        /// emptied. A Label takes args[0] as its text, a GroupBox is enabled from args[0] parsed as
        /// "True" or "False", and the string "MessageBox" shows text, caption, buttons and icon
        /// from args[0] to args[3].
        /// </summary>
        private void UpdateControls(object uiControl, params object[] args)
        {
            if (uiControl.GetType() == typeof(ComboBox))
            {
                ComboBox comboBox = uiControl as ComboBox;
                if (comboBox != null)
                {
                    comboBox.Items.Clear();
                    List<string> names = args[0] as List<string>;
                    if (names != null)
                    {
                        for (int i = 0; i < names.Count; i++)
                        {
                            comboBox.Items.Add(names[i]);
                        }
                        comboBox.Sorted = true;
                    }
                    comboBox.Text = string.Empty;
                }
            }

            if (uiControl.GetType() == typeof(Label))
            {
                Label label = uiControl as Label;
                if (label != null)
                {
                    label.Text = args[0].ToString();
                }
            }

            if (uiControl.GetType() == typeof(GroupBox))
            {
                GroupBox groupBox = uiControl as GroupBox;
                if (groupBox != null)
                {
                    groupBox.Enabled = bool.Parse(args[0].ToString());
                }
            }

            if (uiControl.GetType() == typeof(string) && string.Equals(uiControl as string, "MessageBox"))
            {
                LANDETRO.Common.Win.Localization.MessageBox.Show(this, args[0].ToString(), args[1].ToString(), (MessageBoxButtons)args[2], (MessageBoxIcon)args[3]);
            }
        }

        /// <summary>
        /// Returns null without calling anything when the control is already disposed, so a search
        /// that ends after the form is gone does not Invoke on it. Otherwise it blocks until the UI
        /// thread has run method with args, and returns the result.
        /// </summary>
        private object InvokeUnlessDisposed(Delegate method, params object[] args)
        {
            if (this.IsDisposed)
            {
                return null;
            }
            return this.Invoke(method, args);
        }

        #endregion

        #region Machine list

        /// <summary>
        /// Runs on machineThread, so every control change goes through InvokeUnlessDisposed.
        /// </summary>
        private void GetMachineNameList()
        {
            try
            {
                // While set, the click, selection and text handlers neither start another search
                // nor enable Verify.
                populateMNamesFlag = true;
                List<string> machineNames = new List<string>();
                object[] machineArgs = new object[1];

                // A null search root searches from the root of the current domain.
                DirectorySearcher searcher = new DirectorySearcher((DirectoryEntry)null);
                searcher.Filter = "(objectCategory=computer)";

                string machineName;
                foreach (SearchResult result in searcher.FindAll())
                {
                    // Directory entry names have the form "CN=PC01"; dropping the first three
                    // characters gives "PC01". The local machine is left out by an exact,
                    // case-sensitive comparison with the DNS host name.
                    machineName = result.GetDirectoryEntry().Name;
                    machineName = machineName.Remove(0, 3);
                    if (machineName != System.Net.Dns.GetHostName())
                    {
                        machineNames.Add(machineName);
                    }
                }

                // An empty result still goes through UpdateControls with a null list, which clears
                // the "Loading" text from the box; the label then reports that no machines were
                // found.
                if (machineNames.Count > 0)
                {
                    machineArgs[0] = machineNames;
                    InvokeUnlessDisposed(updateUI, new object[] { cmbMachineNames, machineArgs });
                    populateMNamesFlag = false;
                }
                else
                {
                    object[] verifyArgs = new object[1];
                    verifyArgs[0] = "No machines found.";
                    InvokeUnlessDisposed(updateUI, new object[] { lblVerify, verifyArgs });
                    InvokeUnlessDisposed(updateUI, new object[] { cmbMachineNames, machineArgs });
                }
                populateMNamesFlag = false;
            }
            catch (Exception ex)
            {
                populateMNamesFlag = false;
                // The error and its cause go to the UI thread as one "MessageBox" element.
                object[] messageArgs = new object[4];
                messageArgs[0] = string.Format("{0}{1}Error {2}", MArcImportExport.Properties.Resources.Error_MachineListFailed, Environment.NewLine, ex.Message);
                messageArgs[1] = MArcImportExport.Properties.Resources.Caption_BET_MAInstallationSelect;
                messageArgs[2] = MessageBoxButtons.OK;
                messageArgs[3] = MessageBoxIcon.Hand;
                InvokeUnlessDisposed(updateUI, new object[] { "MessageBox", messageArgs });
            }
        }

        #endregion

        #region Control Events

        /// <summary>
        /// Verify starts disabled and stays so until a name is chosen or typed.
        /// </summary>
        private void Event_ConnectRemoteForm_Load(object sender, EventArgs e)
        {
            btnVerify.Enabled = false;
        }

        private void Event_cmbMachineNames_Click(object sender, EventArgs e)
        {
            if (!populateMNamesFlag)
            {
                // Set before the "Loading" text below, which the text handler would otherwise take
                // as a typed name.
                populateMNamesFlag = true;
                btnVerify.Enabled = false;
                cmbMachineNames.Items.Clear();
                cmbMachineNames.Text = MArcImportExport.Properties.Resources.ComboBox_Loading;
                // The directory query runs on its own thread so it does not block the UI. The
                // thread gets the UI culture so the resource strings it reads, such as the error
                // text, come out in the same language.
                machineThread = new Thread(new ThreadStart(GetMachineNameList));
                machineThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
                machineThread.Start();
            }
        }

        private void Event_btnVerify_Click(object sender, EventArgs e)
        {
            // A selected item takes precedence over typed text; when both are empty, Verify does
            // nothing.
            if (!string.IsNullOrEmpty(cmbMachineNames.Text) || cmbMachineNames.SelectedItem != null)
            {
                string machineName = cmbMachineNames.SelectedItem != null ? cmbMachineNames.SelectedItem.ToString() : cmbMachineNames.Text;
                // The application config is applied once, before the per-machine client types from
                // the data file. A machine's types are registered once; the types of another machine
                // cannot be registered over them in this process, and that error is shown.
                if (!string.Equals(machineName, registeredMachineName))
                {
                    try
                    {
                        if (registeredMachineName == null)
                        {
                            RemotingConfiguration.Configure(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile, true);
                        }
                        // The data file is taken from the program's folder.
                        LoadRemotingWellKnownClientTypeEntries(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data\\Remoting.config"), machineName);
                        registeredMachineName = machineName;
                    }
                    catch (RemotingException ex)
                    {
                        LANDETRO.Common.Win.Localization.MessageBox.Show(this, ex.Message, MArcImportExport.Properties.Resources.Caption_BET_MAInstallationSelect, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;
                    }
                }
                // Reached only once registration for this machine has succeeded, now or on an
                // earlier click. A RemotingException returns above and leaves the wizard buttons
                // unchanged.
                parentWizard.OnWizardButtonChangeEvent(this, new WizardButtonChangeEventArgs(new WizardButtons(WizardButton.BackDisabled, WizardButton.NextEnabled, WizardButton.CancelEnabled)));
            }
        }

        private void LoadRemotingWellKnownClientTypeEntries(string filename, string remoteMachineName)
        {
            List<RuntimeRemoting.RemotingWellKnownClientTypes> clientTypes = new List<RuntimeRemoting.RemotingWellKnownClientTypes>();
            XmlSerializer serializer = new XmlSerializer(clientTypes.GetType());
            using (StreamReader reader = new StreamReader(filename))
            {
                clientTypes = (List<RuntimeRemoting.RemotingWellKnownClientTypes>)serializer.Deserialize(reader);
            }

            for (int i = 0; i < clientTypes.Count; i++)
            {
                RemotingConfiguration.RegisterWellKnownClientType(new WellKnownClientTypeEntry(clientTypes[i].TypeName, clientTypes[i].AssemblyName, string.Format(clientTypes[i].ObjectURL, remoteMachineName)));
            }
        }

        private void Event_cmbMachineNames_SelectedValueChanged(object sender, EventArgs e)
        {
            // Also handles typed text. Ignored during loading so the "Loading" text cannot enable
            // Verify.
            if (!populateMNamesFlag)
            {
                // Verify is enabled exactly when the box holds text; choosing an item sets the
                // text, so a selection enables it too.
                btnVerify.Enabled = !string.IsNullOrEmpty(cmbMachineNames.Text);
            }
        }

        private void Event_ConnectRemoteForm_VisibleChanged(object sender, EventArgs e)
        {
            // Clears any earlier status, such as "No machines found.", each time the page is
            // shown.
            if (this.Visible)
            {
                lblVerify.Text = string.Empty;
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
        /// The combo box sends both TextChanged and SelectedValueChanged to one handler, and its
        /// Click event starts the machine search.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectRemoteForm));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cmbMachineNames = new System.Windows.Forms.ComboBox();
            this.lblVerify = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lblUrl = new System.Windows.Forms.Label();
            this.btnVerify = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.cmbMachineNames);
            this.groupBox1.Controls.Add(this.lblVerify);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.lblUrl);
            this.groupBox1.Controls.Add(this.btnVerify);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // cmbMachineNames
            // 
            resources.ApplyResources(this.cmbMachineNames, "cmbMachineNames");
            this.cmbMachineNames.FormattingEnabled = true;
            this.cmbMachineNames.Name = "cmbMachineNames";
            this.cmbMachineNames.SelectedValueChanged += new System.EventHandler(this.Event_cmbMachineNames_SelectedValueChanged);
            this.cmbMachineNames.TextChanged += new System.EventHandler(this.Event_cmbMachineNames_SelectedValueChanged);
            this.cmbMachineNames.Click += new System.EventHandler(this.Event_cmbMachineNames_Click);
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
            // lblUrl
            // 
            resources.ApplyResources(this.lblUrl, "lblUrl");
            this.lblUrl.Name = "lblUrl";
            // 
            // btnVerify
            // 
            resources.ApplyResources(this.btnVerify, "btnVerify");
            this.btnVerify.Name = "btnVerify";
            this.btnVerify.UseVisualStyleBackColor = true;
            this.btnVerify.Click += new System.EventHandler(this.Event_btnVerify_Click);
            // 
            // ConnectRemoteForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Name = "ConnectRemoteForm";
            this.Load += new System.EventHandler(this.Event_ConnectRemoteForm_Load);
            this.VisibleChanged += new System.EventHandler(this.Event_ConnectRemoteForm_VisibleChanged);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
