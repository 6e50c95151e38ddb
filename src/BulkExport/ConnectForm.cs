/*
 * Collects the archive service URL and the account to connect with, fills a
 * ServiceConnectionDetails, hands it to the shared BulkExport, and checks the connection on a
 * BackgroundWorker so the page stays responsive. Verify first disables Next (and Back for a local
 * install), then runs VerifyConnectionToSearch on the worker. On success the URL is saved in the
 * URL history and Next is enabled through the parent wizard. Editing the URL, user name, password
 * or account choice disables Next again, so the check must be repeated. Showing the page reloads
 * the URLs and account from parentWizard.Settings, and hiding it saves those settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.Net;
using System.Globalization;
using System.Threading;
using MArcImportExport.Properties;
using LANDETRO.Common.Win.Localization;

namespace MArcImportExport.BulkExport
{
    public partial class ConnectForm : UserControl
    {
        /// <summary>
        /// Trace category for the messages this page writes.
        /// </summary>
        private const string CATEGORY = "BET_Connection";

        ServiceConnectionDetails serviceConnect;
        UCMasterWizardPage parentWizard;
        /// <summary>
        /// URL history. It is replaced from settings each time the page is shown and written back
        /// to settings after a successful check.
        /// </summary>
        private MArcURLs urlList = new MArcURLs();
        BulkExport bulkExport;
        WizardButtonChangeEventArgs buttonEventArg = new WizardButtonChangeEventArgs(new WizardButtons(WizardButton.BackDisabled, WizardButton.NextDisabled, WizardButton.CancelDisabled));
        /// <summary>
        /// A single instance reused for every Next-disabled event; its fields are overwritten on
        /// each call.
        /// </summary>
        WizardSingleButtonArgs singleButtonArg = new WizardSingleButtonArgs();

        /// <summary>
        /// To store the current culture name.
        /// </summary>
        string cultureName;

        private delegate void DefaultUpdateUI();
        public delegate void UpdateUI(object element, params object[] args);

        public BulkExport BulkExporter
        {
            get
            {
                return bulkExport;
            }
            set
            {
                bulkExport = value;
            }
        }
        public ServiceConnectionDetails ConnectionDetails
        {
            get
            {
                return serviceConnect;
            }
            set
            {
                serviceConnect = value;
            }
        }

        /// <summary>
        /// Starts with empty connection details; the URL and account are filled in only when Verify
        /// is pressed. The UI culture name is captured here so the completion handler can set it
        /// again before showing errors.
        /// </summary>
        public ConnectForm(UCMasterWizardPage parent, BulkExport exporter)
        {
            InitializeComponent();
            parentWizard = parent;
            bulkExport = exporter;
            serviceConnect = new ServiceConnectionDetails(string.Empty);
            cultureName = System.Threading.Thread.CurrentThread.CurrentUICulture.ToString();
        }

        /// <summary>
        /// The credentials panel is enabled only for another account. The choice goes into settings
        /// at once, and Next is disabled because the earlier check may have used the other account.
        /// </summary>
        private void Event_rdbAnotherUserAccount_CheckedChanged(object sender, EventArgs e)
        {
            pnlConnectBulkCredentials.Enabled = rdbAnotherUserAccount.Checked;
            parentWizard.Settings.BETConnectFormCurrentLoggedInUser = !rdbAnotherUserAccount.Checked;
            DisableNextButton(sender);
        }

        /// <summary>
        /// Needs URL text or a selected item. Typed text wins over the selection.
        /// </summary>
        private void Event_btnVerify_Click(object sender, EventArgs e)
        {
            if ((!string.IsNullOrEmpty(cmbURL.Text)) || (cmbURL.SelectedItem!=null))
            {
                if (!string.IsNullOrEmpty(cmbURL.Text))
                {
                    serviceConnect.ArchiverUrl = cmbURL.Text;
                }
                else
                {
                    serviceConnect.ArchiverUrl = cmbURL.SelectedItem.ToString();
                }
                if (rdbAnotherUserAccount.Checked)
                {
                    parentWizard.Settings.BETConnectFormCurrentLoggedInUser = false;
                    serviceConnect.LogOnUsingCurrentUser = false;
                    parentWizard.Settings.BETConnectFormUserName = txtUsername.Text;
                    // A name such as corp\jsmith is split at the first backslash into Domain corp
                    // and Username jsmith; a name without one clears the domain of an earlier
                    // check. Only the user name is written to settings here; the password is not.
                    if (txtUsername.Text.Contains("\\"))
                    {
                        int sIndex = txtUsername.Text.IndexOf("\\");
                        string domainname = txtUsername.Text.Substring(0, sIndex);
                        string uname = txtUsername.Text.Substring(sIndex + 1);
                        serviceConnect.Domain = domainname;
                        serviceConnect.Username = uname;
                    }
                    else
                    {
                        serviceConnect.Domain = string.Empty;
                        serviceConnect.Username = txtUsername.Text;
                    }
                    serviceConnect.Password = txtPassword.Text;
                }
                else
                {
                    // For the current user, the user name, domain and password on serviceConnect
                    // are not touched here.
                    parentWizard.Settings.BETConnectFormCurrentLoggedInUser = true;
                    serviceConnect.LogOnUsingCurrentUser = true;
                }
                // The details are put on the exporter before the worker starts, because DoWork
                // calls the exporter.
                bulkExport.ConnectionDetails = serviceConnect;
                lblVerify.Text = Properties.Resources.Verifying;
                BulkExportMasterControl bulkExportMasterControl = parentWizard as BulkExportMasterControl;
                if (bulkExportMasterControl != null)
                {                    
                    // So that when 'Verify' button is pressed and MA installation is local then nothing can be clicked until this gets executed.... 
                    // so that when 'Verify' button is pressed and MA installation is remote then back can be clicked and nothing else until this executes...
                    //...to avoid user from entering the incomplete credentials 
                    if (bulkExportMasterControl.IsMARLocal)
                    {
                        parentWizard.OnWizardButtonChangeEvent(this, new WizardButtonChangeEventArgs(new WizardButtons(WizardButton.BackDisabled, WizardButton.NextDisabled, WizardButton.CancelEnabled)));
                    }
                    else
                    {
                        parentWizard.OnWizardButtonChangeEvent(this, new WizardButtonChangeEventArgs(new WizardButtons(WizardButton.BackEnabled, WizardButton.NextDisabled, WizardButton.CancelEnabled)));
                    }
                    this.Cursor = Cursors.WaitCursor;
                    btnVerify.Enabled = false;
                    // Verify stays disabled until the finally block of RunWorkerCompleted enables
                    // it again. This keeps RunWorkerAsync from being called while the worker is
                    // busy, which would throw InvalidOperationException.
                    bwConnectionCheck.RunWorkerAsync();
                }
            }
        }

        /// <summary>
        /// Any edit to the URL requires a new check. Verify needs non-empty text and no check
        /// running, and Back and Next are disabled.
        /// </summary>
        private void Event_cmbURL_TextChanged(object sender, EventArgs e)
        {
            btnVerify.Enabled = (!string.IsNullOrEmpty(cmbURL.Text)) && !bwConnectionCheck.IsBusy;
            parentWizard.OnWizardButtonChangeEvent(this, new WizardButtonChangeEventArgs(new WizardButtons(WizardButton.BackDisabled, WizardButton.NextDisabled, WizardButton.CancelEnabled)));
        }

        /// <summary>
        /// While the user name box is disabled and empty, it shows Resources.Credentials as
        /// placeholder text. Enabling the box clears the text only if it still equals the
        /// placeholder, so a real name is kept. Either change raises TextChanged, which clears the
        /// password.
        /// </summary>
        private void Event_txtUsername_EnabledChanged(object sender, EventArgs e)
        {
            //FB892-When Username text behave like waterMarket
            if (txtUsername.Enabled)
            {
                if (string.Equals(txtUsername.Text, Resources.Credentials))
                {
                    txtUsername.Text = string.Empty;
                }
            }
            else
            {
                if (string.IsNullOrEmpty(txtUsername.Text))
                {
                    txtUsername.Text = Resources.Credentials;
                }
            }
        }

        /// <summary>
        /// Defaults to the current user with the credentials panel disabled. The handler for the
        /// page becoming visible may replace this from settings.
        /// </summary>
        private void Event_ConnectForm_Load(object sender, EventArgs e)
        {
            rdbCurrentUserAccount.Checked = true;
            pnlConnectBulkCredentials.Enabled = false;
            lblVerify.Text = string.Empty;
        }

        private void Event_ConnectForm_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible)
            {
                lblVerify.Text = string.Empty;
                LoadComboBox();
                // Setting the radio buttons raises CheckedChanged, which updates the panel and
                // settings and disables Next. Writing txtUsername raises TextChanged, which clears
                // the password, so the password is never restored from settings.
                rdbCurrentUserAccount.Checked = parentWizard.Settings.BETConnectFormCurrentLoggedInUser;
                rdbAnotherUserAccount.Checked = !(parentWizard.Settings.BETConnectFormCurrentLoggedInUser);
                txtUsername.Text = parentWizard.Settings.BETConnectFormUserName;
            }
            else
            {
                // Hiding the page saves all settings, including the URL list and account choice
                // stored while it was shown.
                ImportExportSettings.Save(parentWizard.Settings);
            }
        }

        /// <summary>
        /// If the saved list is empty, the items set by the designer are kept. Otherwise they are
        /// replaced by the saved URLs and LatestURL is selected. Failures are only traced.
        /// </summary>
        private void LoadComboBox()
        {
            try
            {
                urlList = parentWizard.Settings.BETConnectFormURLList ?? new MArcURLs();
                if (urlList.ListOfUrls.Count != 0)
                {
                    cmbURL.Items.Clear();
                    cmbURL.Items.AddRange(urlList.ListOfUrls.ToArray());
                    cmbURL.SelectedItem = urlList.LatestURL;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(
                    string.Format("ERROR: Failed to load MArc URL settings from settings file {0}", ex),
                    CATEGORY
                    );
            }
        }

        /// <summary>
        /// Runs on the worker thread. The exporter's cookieContainer is cleared first, so the check
        /// does not start with cookies from an earlier connection. The return value becomes
        /// e.Result.
        /// </summary>
        private void Event_bwConnectionCheck_DoWork(object sender, DoWorkEventArgs e)
        {
            bulkExport.cookieContainer = null;
            e.Result = bulkExport.VerifyConnectionToSearch();
        }

        /// <summary>
        /// Runs on the UI thread. An error shows a message chosen by the exception type, a
        /// non-empty result marks the URL as verified and enables Next, and an empty string marks
        /// the check as failed.
        /// </summary>
        private void Event_bwConnectionCheck_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (e.Error != null)
                {
                    lblVerify.Text = Properties.Resources.Failed;
                    WebException webExc = e.Error as WebException;
                    ImportToolsException importException = e.Error as ImportToolsException;
                    // The UI culture is set to the name captured at construction before any
                    // message box is shown.
                    System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(cultureName);                  
                    if (webExc != null)
                    {
                        string errorMessage = webExc.Message;
                        // A name resolution failure gets a message that names the entered URL; any
                        // other web error shows its own text.
                        if (webExc.Status == WebExceptionStatus.NameResolutionFailure)
                        {
                            errorMessage = string.Format(Resources.Error_URLConnectionFailed, cmbURL.Text);
                        }
                        LANDETRO.Common.Win.Localization.MessageBox.Show(this, errorMessage, Resources.FrmImportExport, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else if (importException != null)
                    {
                        // An ImportToolsException is reported as missing credentials, whatever its
                        // own message says.
                        LANDETRO.Common.Win.Localization.MessageBox.Show(this, Resources.CredentialsRequired, Resources.FrmImportExport, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {                        
                        LANDETRO.Common.Win.Localization.MessageBox.Show(this, e.Error.Message, Resources.FrmImportExport, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    Trace.WriteLine("error: Connection failed - " + e.Error.ToString(), CATEGORY);
                }
                else if (!(e.Cancelled))
                {
                    if (e.Result as string != string.Empty)
                    {
                        lblVerify.Text = Properties.Resources.OK;
                        //Add it to the Url list if connection verify is successful
                        if (!urlList.ListOfUrls.Exists(url => url == serviceConnect.ArchiverUrl))
                        {
                            urlList.ListOfUrls.Add(serviceConnect.ArchiverUrl);
                        }
                        urlList.LatestURL = serviceConnect.ArchiverUrl;
                        parentWizard.Settings.BETConnectFormURLList = urlList;                       
                        BulkExportMasterControl bulkExportMasterControl = parentWizard as BulkExportMasterControl;
                        if(bulkExportMasterControl!=null)
                        {
                        // As on the Verify click, Back stays disabled for a local install.
                        if (bulkExportMasterControl.IsMARLocal)
                        {
                            bulkExportMasterControl.OnWizardButtonChangeEvent(this, new WizardButtonChangeEventArgs(new WizardButtons(WizardButton.BackDisabled, WizardButton.NextEnabled, WizardButton.CancelEnabled)));
                        }
                        else
                        {
                            bulkExportMasterControl.OnWizardButtonChangeEvent(this, new WizardButtonChangeEventArgs(new WizardButtons(WizardButton.BackEnabled, WizardButton.NextEnabled, WizardButton.CancelEnabled)));
                        }
                        }

                    }
                    else if (e.Result as string == string.Empty)
                    {
                        lblVerify.Text = Properties.Resources.Failed;
                    }
                }
                else if (e.Result != null && !string.IsNullOrEmpty(e.Result.ToString()))
                {
                    LANDETRO.Common.Win.Localization.MessageBox.Show(this, e.Result.ToString(), Resources.FrmImportExport, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            finally
            {
                // Restores the cursor and the Verify button whatever the outcome, including an
                // exception thrown by a message box.
                this.Cursor = Cursors.Default;
                btnVerify.Enabled = true;
            }
        }
        /// <summary>
        /// A changed user name clears the password, so a password typed for one name is not sent
        /// with another. It also disables Next.
        /// </summary>
        private void txtUsername_TextChanged(object sender, EventArgs e)
        {
            txtPassword.Text = string.Empty;
            DisableNextButton(sender);
        }

        /// <summary>
        /// Changes only the Next button through the shared singleButtonArg, leaving Back and Cancel
        /// as they are.
        /// </summary>
        private void DisableNextButton(object sender)
        {
            singleButtonArg.Location = WizardButtonLocation.NextButton;
            singleButtonArg.Button = WizardButton.NextDisabled;
            parentWizard.OnWizardSingleButtonEvent(sender, singleButtonArg);
        }

        private void txtPassword_TextChanged(object sender, EventArgs e)
        {
            DisableNextButton(sender);
        }

        private void rdbCurrentUserAccount_CheckedChanged(object sender, EventArgs e)
        {
            DisableNextButton(sender);
        }
    }
}
