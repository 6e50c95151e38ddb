/*
 * Provides the wizard page where the user picks an Exchange server version and a way to sign in,
 * and turns those choices into a protocol string and, for some versions, a server URL. Selecting a
 * version or a sign-in radio button runs SetFormControls, which enables the fitting fields, resets
 * some of them, and then calls ValidateExchangeDetails. That method sets connectformat and enables
 * or disables the parent wizard's Next button. Text edits rebuild txtServerURL through
 * BuildServerUrl and validate again, while credential checks run on a separate thread and report
 * back through Invoke. Settings are read from parentWizard.Settings when the page is shown and
 * written back when it is hidden.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using ExchPstExport;
using System.Threading;
using LANDETRO.Common.Win;

namespace MArcImportExport.ExchangeImport
{
   /// <summary>
   /// A control for connecting to an Exchange server.
   /// You can specify the server version, server and credentials.
   /// Can either connect using Outlook's current credentials or
   /// as a specific user (with credentials).
   /// </summary>
   public partial class ConnectForm : UserControl
   {
      /// <summary>
      /// Signature of UpdateControls, so that method can be passed to Control.Invoke from the
      /// verification thread; element is the control to change and args carries its new values.
      /// </summary>
      public delegate void UpdateUI(object element, params object[] args);

      /// <summary>
      /// Server name filled in when Exchange Online is chosen; BuildServerUrl turns it into the
      /// online EWS URL.
      /// </summary>
      private const string DefaultOffice365ServerName = "outlook.office365.com";
      /// <summary>
      /// Hint shown under the user name for Exchange Online; DownLevelStyle below is shown for
      /// every other version.
      /// </summary>
      private const string UPNStyle = "e.g. user@mydomain.com";
      private const string DownLevelStyle = "e.g. mydomain\\user";
      /// <summary>
      /// True only after the Exchange Online branch runs; the other version branches set it back to
      /// false. BuildServerUrl reads it to pick the URL path.
      /// </summary>
      public bool isOffice365 = false;

      /// <summary>
      /// Category passed to Trace.WriteLine when loading or saving settings fails.
      /// </summary>
      private const string CAT = "Exchange_Connect";

      /// <summary>
      /// Values 0 to 3 double as the combo box keys (as strings) and as its indexes; NA stands for
      /// no selection.
      /// </summary>
      private enum ExchangeVersionType
      {
          NA = -1,
          Exch2003Or2007 = 0,
          Exch2007SP1Or2010 = 1,
          Exch2013 = 2,
          ExchOnline = 3,
      }

      /// <summary>
      /// Receives Back/Next/Cancel state changes and holds the Settings object this page reads and
      /// writes.
      /// </summary>
      private ExchangeImportMasterControl parentWizard;
      UpdateUI updateUI;
      /// <summary>
      /// Holds the most recently started verification thread; each click replaces it.
      /// </summary>
      private Thread connectThread;
      /// <summary>
      /// Stays true unless CheckMAPIInstalled finds neither MAPI nor Outlook; SetFormControls
      /// copies it to rdbCurrentUser.Enabled on every call.
      /// </summary>
      private bool enableMapiOption = true;
      /// <summary>
      /// Keys are the enum values as strings, for example "2" for Exch2013; GetSelectedVersion
      /// parses the selected key back into the enum.
      /// </summary>
      Dictionary<string, string> exchangeVersionList = new Dictionary<string, string>()
      {
          {((int) ExchangeVersionType.Exch2003Or2007).ToString(), "Microsoft® Exchange Server 2003 or 2007"},
          {((int) ExchangeVersionType.Exch2007SP1Or2010).ToString(), "Microsoft® Exchange Server 2007 or 2010 or 2013 or 2016"},
          {((int) ExchangeVersionType.Exch2013).ToString(), "Microsoft® Exchange Server 2013 or 2016 (MAPI/Outlook)"},
          {((int) ExchangeVersionType.ExchOnline).ToString(), "Microsoft® Exchange Online (Exchange/Office 365)"}
      };
      /// <summary>
      /// Protocol chosen by ValidateExchangeDetails: "mapi", "webdav", "ews", "mapi2013",
      /// "ewsOnline", or empty when the details are incomplete.
      /// </summary>
      internal string connectformat = string.Empty;

      /// <summary>
      /// Creates a new instance of the <see cref="ConnectForm"/>.
      /// </summary>
      /// <param name="parent">Pointer to the parent wizard pages.</param>
      public ConnectForm(ExchangeImportMasterControl parent) : base()
      {
         InitializeComponent();
         updateUI = new UpdateUI(UpdateControls);

         // Assigned before the lines below because checking a radio button raises
         // rdb_CheckedChanged, and the validation it runs can call parentWizard.
         parentWizard = parent;
         // Raises rdb_CheckedChanged while the combo box is still unbound, so the version is NA;
         // with the current user chosen the details count as valid and connectformat becomes
         // "mapi".
         rdbCurrentUser.Checked = true;
         txtPassword.UseSystemPasswordChar = true;
         // Binding comes first, then LoadSettings picks the saved version and restores the fields;
         // CheckMAPIInstalled runs last so it can override a saved current-user choice when MAPI
         // is missing.
         PopulateExchangeVersionControl();
         LoadSettings();
         enableMapiOption = CheckMAPIInstalled();
      }

      private void PopulateExchangeVersionControl()
      {
          // Binding only once keeps the SelectedIndexChanged handler from being attached twice.
          if (cmbExchangeVersion.Items.Count == 0)
          {
              // A BindingSource over the dictionary lists its key/value pairs, which is why
              // "Value" is shown and "Key" is the selected value.
              cmbExchangeVersion.DataSource = new BindingSource(exchangeVersionList, null);
              cmbExchangeVersion.DisplayMember = "Value";
              cmbExchangeVersion.ValueMember = "Key";
              // Attached after the binding, so the change raised by setting DataSource is not
              // handled; the selection on the next line is.
              cmbExchangeVersion.SelectedIndexChanged += this.cmbExchangeVersion_SelectedIndexChanged;
              // Moving to index 1 raises the handler, which sets the protocol label and lays out
              // the controls for 2007 SP1/2010.
              cmbExchangeVersion.SelectedIndex = (int)ExchangeVersionType.Exch2007SP1Or2010;
          }
      }

      private void UpdateControls(Object uiControl, params Object[] args)
      {
          // Uses an exact type test, so a subclass of Label or of the wizard falls through without
          // change.
          if (uiControl.GetType() == typeof(Label))
          {
              Label label = uiControl as Label;
              if (label != null)
              {
                  label.Text = args[0].ToString();
              }
          }

          if (uiControl.GetType() == typeof(ExchangeImportMasterControl))
          {
              ExchangeImportMasterControl wizard = uiControl as ExchangeImportMasterControl;
              if (wizard != null)
              {
                  // args holds the Back, Next and Cancel states in that order, then the sender at
                  // index 3; for example VerifyExchangeCredentials passes BackDisabled,
                  // NextEnabled, CancelEnabled, this.
                  wizard.OnWizardButtonChangeEvent(args[3], new WizardButtonChangeEventArgs(new WizardButtons((WizardButton)args[0], (WizardButton)args[1], (WizardButton)args[2])));
              }
          }
      }

      /// <summary>
      /// Runs method on the UI thread through Control.Invoke and returns its result, or null when
      /// the control is already disposed. Only an InvalidOperationException raised while disposing
      /// or after disposal is swallowed; any other error reaches the caller.
      /// </summary>
      private object InvokeUnlessDisposed(Delegate method, params object[] args)
      {
          if (IsDisposed)
          {
              return null;
          }
          try
          {
              return Invoke(method, args);
          }
          catch (InvalidOperationException) when (IsDisposed || Disposing)
          {
              // The page closed after the check above.
              return null;
          }
      }

      /// <summary>
      /// Runs on the thread started by btnVerifyCredentials_Click, so each change to a control goes
      /// through InvokeUnlessDisposed. The label shows progress and then OK or Failed; Next is
      /// enabled only when ADHelper accepts the user name and password.
      /// </summary>
      private void VerifyExchangeCredentials()
      {
         // The string array becomes UpdateControls' args, so args[0] is the text shown.
         InvokeUnlessDisposed(updateUI, new Object[] { lblVerify, new[] {MArcImportExport.Properties.Resources.Verifying} });

         if (ADHelper.VerifyCredentials(txtUsername.Text, txtPassword.Text))
         {
             InvokeUnlessDisposed(updateUI, new Object[] {lblVerify, new[] {MArcImportExport.Properties.Resources.OK}});
            InvokeUnlessDisposed(updateUI, new Object[] { parentWizard, new Object[] { WizardButton.BackDisabled, WizardButton.NextEnabled, WizardButton.CancelEnabled, this } });
         }
         else
         {
             InvokeUnlessDisposed(updateUI, new Object[] {lblVerify, new[] {MArcImportExport.Properties.Resources.Failed}});
            InvokeUnlessDisposed(updateUI, new Object[] { parentWizard, new Object[] { WizardButton.BackDisabled, WizardButton.NextDisabled, WizardButton.CancelEnabled, this } });
         }
      }

      private void btnVerifyCredentials_Click(object sender, EventArgs e)
      {
          // The check runs off the UI thread so the form keeps responding while the credentials
          // are verified.
          connectThread = new Thread(new ThreadStart(this.VerifyExchangeCredentials));
          // Copies the UI culture so resource strings read on the new thread (Verifying, OK,
          // Failed) come in the same language as the form.
          connectThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
          connectThread.Start();
      }

      private void txt_TextChanged(object sender, EventArgs e)
      {
          // Rebuilds txtServerURL from the edited text before validation, which for Exchange
          // Online requires that URL.
          chkSSL_CheckedChanged(sender, e);
          // Edited credentials must be verified again; Exchange Online has no verification.
          if (sender != txtServer && rdbCred.Checked && GetSelectedVersion() != ExchangeVersionType.ExchOnline)
          {
              lblVerify.Text = string.Empty;
              parentWizard.OnWizardButtonChangeEvent(this, new WizardButtonChangeEventArgs(new WizardButtons(WizardButton.BackDisabled, WizardButton.NextDisabled, WizardButton.CancelEnabled)));
          }
          // For a valid non-online entry this leaves the buttons as set above, so Next stays
          // disabled until Verify succeeds.
          ValidateExchangeDetails();
      }

       /// <summary>
       /// Decides whether the current inputs are complete and sets connectformat to match.
       /// Current-user sign-in is valid for every version except Exch2013 and ExchOnline;
       /// credential sign-in needs a non-empty user name and password after trimming, and
       /// ExchOnline also needs a server URL. With neither radio button checked the result is
       /// false. Example: ExchOnline with user "u" and password "p" but an empty server gives no
       /// URL, so the result is false and Next is disabled.
       /// </summary>
       public bool ValidateExchangeDetails()
       {
           // Reset first so an earlier protocol never survives a failed check.
           connectformat = string.Empty;
           bool isValidDetails = false;

           string username = txtUsername.Text.Trim();
           string password = txtPassword.Text.Trim();
           string server = txtServer.Text.Trim();

           ExchangeVersionType exversion = GetSelectedVersion();
           if (rdbCurrentUser.Checked)
           {
               if (exversion == ExchangeVersionType.Exch2013 || exversion == ExchangeVersionType.ExchOnline)
               {
                   isValidDetails = false;
               }
               else
               {
                   isValidDetails = true;
               }
           }
           else if (rdbCred.Checked)
           {
               // Trimmed, so a password made only of spaces counts as empty.
               if (username != string.Empty && password != string.Empty)
               {
                   isValidDetails = true;
               }
               if (exversion == ExchangeVersionType.ExchOnline && string.IsNullOrEmpty(txtServerURL.Text))
               {
                   isValidDetails = false;
               }
           }

           if (isValidDetails)
           {
               if (rdbCurrentUser.Checked)
               {
                   // Current-user sign-in uses "mapi" whatever the version, including NA.
                   connectformat = "mapi";
               }
               else
               {
                   // With NA selected no case matches, so connectformat stays empty while the
                   // method still returns true.
                   switch (exversion)
                   {
                       case ExchangeVersionType.Exch2003Or2007:
                           connectformat = "webdav";
                           break;
                       case ExchangeVersionType.Exch2007SP1Or2010:
                           connectformat = "ews";
                           break;
                       case ExchangeVersionType.Exch2013:
                           connectformat = "mapi2013";
                           break;
                       case ExchangeVersionType.ExchOnline:
                           // Only the online case enables Next here; for other versions Next waits
                           // for a successful Verify.
                           parentWizard.OnWizardButtonChangeEvent(this, new WizardButtonChangeEventArgs(new WizardButtons(WizardButton.BackDisabled, WizardButton.NextEnabled, WizardButton.CancelEnabled)));
                           connectformat = "ewsOnline";
                           break;
                   }
               }
               return true;
           }

           // Every invalid case disables Next.
           parentWizard.OnWizardButtonChangeEvent(this, new WizardButtonChangeEventArgs(new WizardButtons(WizardButton.BackDisabled, WizardButton.NextDisabled, WizardButton.CancelEnabled)));

           if (exversion.Equals(ExchangeVersionType.Exch2013))
           {
               // Exch2013 keeps its protocol even when the check fails, so connectformat is
               // "mapi2013" alongside a false result.
               connectformat = "mapi2013";
           }
           return false;
       }

       private ExchangeVersionType GetSelectedVersion(ComboBox cmb)
       {
           // SelectedValue is null before the list is bound; otherwise a key string such as "3"
           // parses to ExchOnline.
           return (cmb.SelectedValue == null) ? ExchangeVersionType.NA : (ExchangeVersionType)int.Parse(cmb.SelectedValue.ToString());
       }

      private ExchangeVersionType GetSelectedVersion()
      {
          return GetSelectedVersion(cmbExchangeVersion);
      }

       /// <summary>
       /// NA leaves the protocol label unchanged and only reaches the common steps of
       /// SetFormControls.
       /// </summary>
       private void cmbExchangeVersion_SelectedIndexChanged(object sender, EventArgs e)
       {
           ExchangeVersionType selectedExVersionType = GetSelectedVersion((ComboBox)sender);
          if (selectedExVersionType == ExchangeVersionType.Exch2003Or2007)
          {
              lblProtocolValue.Text = "WebDav or MAPI";
          }
          else if (selectedExVersionType == ExchangeVersionType.Exch2007SP1Or2010)
          {
              lblProtocolValue.Text = "Exchange Web Service (EWS)";
          }
          else if (selectedExVersionType == ExchangeVersionType.Exch2013)
          {
              lblProtocolValue.Text = "MAPI 2013";
          }
          else if (selectedExVersionType == ExchangeVersionType.ExchOnline)
          {
              lblProtocolValue.Text = "Exchange Web Service (EWS) O365";
          }
          SetFormControls(selectedExVersionType);
       }


      internal void rdb_CheckedChanged(object sender, EventArgs e)
       {
          SetFormControls(GetSelectedVersion());
      }
      
      /// <summary>
      /// Enables the current-user option from enableMapiOption first, because the Exch2013 and
      /// ExchOnline branches disable it and other versions must get it back; then applies the
      /// version's layout and validates.
      /// </summary>
      private void SetFormControls(ExchangeVersionType verType)
      {
          rdbCurrentUser.Enabled = enableMapiOption;
          switch (verType)
          {
              case ExchangeVersionType.Exch2003Or2007:
                  SetFormControlsExch2003Or2007();
                  break;
              case ExchangeVersionType.Exch2007SP1Or2010:
                  SetFormControlsExch2007SP1Or2010();
                  break;
              case ExchangeVersionType.Exch2013:
                  SetFormControlsExch2013();
                  break;
              case ExchangeVersionType.ExchOnline:
                  SetFormControlsExchOnline();
                  break;
          }
          ValidateExchangeDetails();
      }

      private void SetFormControlsExch2003Or2007()
      {
          lblUsernameExample.Text = DownLevelStyle;
          isOffice365 = false;
          // Changing the server text raises txt_TextChanged, which rebuilds the URL and validates
          // again.
          txtServer.Text = string.Empty;

          if (rdbCurrentUser.Checked)
          {
              SetFormControlsExch2003Or2007CurrentUser();
          }
          else if (rdbCred.Checked)
          {
              SetFormControlsExch2003Or2007Cred();
          }
      }

      private void SetFormControlsExch2003Or2007CurrentUser()
      {
          txtUsername.Enabled = false;
          // Clearing the password raises txt_TextChanged when the box held text.
          txtPassword.Text = string.Empty;
          txtPassword.Enabled = false;
          chkSSL.Enabled = false;
          chkSSL.Checked = false;
          txtServer.Enabled = false;
          txtServer.Text = string.Empty;
          txtServerURL.Text = string.Empty;
          txtServerURL.BackColor = this.BackColor;
          btnVerifyCredentials.Enabled = false;
          // Next is enabled because current-user sign-in needs no input.
          parentWizard.OnWizardButtonChangeEvent(this, new WizardButtonChangeEventArgs(new WizardButtons(WizardButton.BackDisabled, WizardButton.NextEnabled, WizardButton.CancelEnabled)));
      }

      private void SetFormControlsExch2007SP1Or2010()
      {
          lblUsernameExample.Text = DownLevelStyle;
          isOffice365 = false;
          txtServer.Text = string.Empty;
          if (rdbCurrentUser.Checked)
          {
              SetFormControlsExch2007SP1Or2010CurrentUser();
          }
          else if (rdbCred.Checked)
          {
              SetFormControlsExch2007SP1Or2010Cred();
          }
      }

      /// <summary>
      /// Server and SSL stay disabled since this version builds no URL (see BuildServerUrl); the
      /// credentials must be verified before Next is enabled.
      /// </summary>
      private void SetFormControlsExch2007SP1Or2010Cred()
      {
          txtServer.Text = string.Empty;
          txtServer.Enabled = false;
          txtServerURL.BackColor = this.BackColor;
          txtUsername.Enabled = true;
          txtPassword.Text = string.Empty;
          txtPassword.Enabled = true;
          btnVerifyCredentials.Enabled = true;
          chkSSL.Checked = false;
          chkSSL.Enabled = false;
          parentWizard.OnWizardButtonChangeEvent(this, new WizardButtonChangeEventArgs(new WizardButtons(WizardButton.BackDisabled, WizardButton.NextDisabled, WizardButton.CancelEnabled)));
      }

      private void SetFormControlsExch2007SP1Or2010CurrentUser()
      {
          txtServer.Enabled = false;
          txtServerURL.BackColor = this.BackColor;
          txtUsername.Enabled = false;
          txtPassword.Text = string.Empty;
          txtPassword.Enabled = false;
          btnVerifyCredentials.Enabled = false;
          chkSSL.Checked = false;
          chkSSL.Enabled = false;
          parentWizard.OnWizardButtonChangeEvent(this, new WizardButtonChangeEventArgs(new WizardButtons(WizardButton.BackDisabled, WizardButton.NextEnabled, WizardButton.CancelEnabled)));
      }

      /// <summary>
      /// The only credential layout where the user types the server name, so the server box and SSL
      /// are enabled and the URL box is shown white.
      /// </summary>
      private void SetFormControlsExch2003Or2007Cred()
      {
          txtServer.Enabled = true;
          txtServerURL.BackColor = Color.White;
          txtUsername.Enabled = true;
          txtPassword.Text = string.Empty;
          txtPassword.Enabled = true;
          btnVerifyCredentials.Enabled = true;
          chkSSL.Enabled = true;
          parentWizard.OnWizardButtonChangeEvent(this, new WizardButtonChangeEventArgs(new WizardButtons(WizardButton.BackDisabled, WizardButton.NextDisabled, WizardButton.CancelEnabled)));
      }

      /// <summary>
      /// This version allows only credential sign-in.
      /// </summary>
      private void SetFormControlsExch2013()
      {
          txtServer.Text = string.Empty;
          txtServer.Enabled = false;
          txtServerURL.BackColor = this.BackColor;
          txtUsername.Enabled = true;
          txtPassword.Text = string.Empty;
          txtPassword.Enabled = true;
          btnVerifyCredentials.Enabled = true;
          chkSSL.Checked = false;
          chkSSL.Enabled = false;
          // Checking rdbCred can raise rdb_CheckedChanged and run SetFormControls again before
          // this method finishes; the nested run finds rdbCred already checked, and the lines
          // below still apply last, including disabling the current-user option.
          rdbCred.Checked = true;
          rdbCurrentUser.Enabled = false;
          parentWizard.OnWizardButtonChangeEvent(this, new WizardButtonChangeEventArgs(new WizardButtons(WizardButton.BackDisabled, WizardButton.NextDisabled, WizardButton.CancelEnabled)));
          lblUsernameExample.Text = DownLevelStyle;
          isOffice365 = false;
      }

      private void SetFormControlsExchOnline()
      {
          btnVerifyCredentials.Enabled = false;
          // Raises txt_TextChanged before isOffice365 is set on the next line, so the URL built
          // then ends in "/exchange"; the BuildServerUrl call at the end replaces it.
          txtServer.Text = DefaultOffice365ServerName;
          isOffice365 = true;
          lblUsernameExample.Text = UPNStyle;
          txtServer.Enabled = true;
          txtServerURL.BackColor = Color.White;
          txtUsername.Enabled = true;
          txtPassword.Text = string.Empty;
          txtPassword.Enabled = true;
          btnVerifyCredentials.Enabled = false;
          chkSSL.Enabled = true;
          chkSSL.Checked = true;
          rdbCred.Checked = true;
          rdbCurrentUser.Enabled = false;
          parentWizard.OnWizardButtonChangeEvent(this, new WizardButtonChangeEventArgs(new WizardButtons(WizardButton.BackDisabled, WizardButton.NextEnabled, WizardButton.CancelEnabled)));
          BuildServerUrl();
      }

      private void chkSSL_CheckedChanged(object sender, EventArgs e)
      {
           BuildServerUrl();
      }

      private void BuildServerUrl()
      {
          ExchangeVersionType selectedVersionType = GetSelectedVersion();
          txtServerURL.Clear();
          if (rdbCurrentUser.Checked)
          {
              return;
          }
          else if (selectedVersionType.Equals(ExchangeVersionType.Exch2007SP1Or2010))
          {
              return;
          }

          if (chkSSL.Checked)
          {
              txtServerURL.Text = "https://" + txtServer.Text;
          }
          else
          {
              txtServerURL.Text = "http://" + txtServer.Text;
          }

          if (isOffice365)
          {
              txtServerURL.AppendText("/ews/exchange.asmx");
          }
          else if (chkPublicFolders.Checked)
          {
              txtServerURL.AppendText("/public");
          }
          else
          {
              txtServerURL.AppendText("/exchange");
          }

          if (txtServer.Text == string.Empty)
          {
              txtServerURL.Clear();
          }
      }

      private void chkPublicFolders_CheckedChanged(object sender, EventArgs e)
      {
         // Copies the choice to Tree.IsPublicFolder, then rebuilds the URL so its path switches
         // between "/public" and "/exchange".
         Tree.IsPublicFolder = chkPublicFolders.Checked;
         chkSSL_CheckedChanged(sender, e);
      }

      /// <summary>
      /// Loads saved setting from file.
      /// </summary>
      private void LoadSettings()
      {
         // Load form values from settings file.
         try
         {
             // Skipped when the combo box has no items, such as before it is bound.
             if (cmbExchangeVersion.Items.Count != 0)
             {
                 if (parentWizard.Settings.ExchangeConnect2003Server)
                 {
                     // The indexes equal the enum values. When no flag is set, the 2007 SP1/2010
                     // entry is chosen.
                     cmbExchangeVersion.SelectedIndex = (int)ExchangeVersionType.Exch2003Or2007;
                 }
                 else if (parentWizard.Settings.ExchangeConnect2013Server)
                 {
                     cmbExchangeVersion.SelectedIndex = (int)ExchangeVersionType.Exch2013;
                 }
                 else if (parentWizard.Settings.ExchangeConnectOnline)
                 {
                     cmbExchangeVersion.SelectedIndex = (int)ExchangeVersionType.ExchOnline;
                 }
                 else
                 {
                     cmbExchangeVersion.SelectedIndex = (int)ExchangeVersionType.Exch2007SP1Or2010;
                 }
             }
            // Restored after the version, because selecting a version runs SetFormControls, which
            // clears the server and password and may force rdbCred; this order keeps the saved
            // values. The password is neither loaded nor saved.
            rdbCurrentUser.Checked = parentWizard.Settings.ExchangeConnectAsCurrent;
            rdbCred.Checked = !parentWizard.Settings.ExchangeConnectAsCurrent;
            txtUsername.Text = parentWizard.Settings.ExchangeConnectUsername;
            txtServer.Text = parentWizard.Settings.ExchangeConnectServerURL;
            chkSSL.Checked = parentWizard.Settings.ExchangeConnectUseSSL;
            chkPublicFolders.Checked = parentWizard.Settings.ExchangeConnectExtractFrmPubFolders;
         }
         catch (Exception ex)
         {
            // A failure is only traced; fields set before the exception keep their new values.
            Trace.WriteLine(String.Format("ERROR: Failed to load values to file {0}", ex), CAT);
         }
      }

      /// <summary>
      /// Save relevant values to settings file.
      /// </summary>
      private void SaveSettings()
      {
         try
         {
             ExchangeVersionType exVersion = GetSelectedVersion();
             // Three flags encode the version; with all false LoadSettings picks 2007 SP1/2010,
             // which is also what NA saves as.
             parentWizard.Settings.ExchangeConnect2003Server = exVersion.Equals(ExchangeVersionType.Exch2003Or2007);
             parentWizard.Settings.ExchangeConnect2013Server = exVersion.Equals(ExchangeVersionType.Exch2013);
             parentWizard.Settings.ExchangeConnectOnline = exVersion.Equals(ExchangeVersionType.ExchOnline);
             parentWizard.Settings.ExchangeConnectAsCurrent = rdbCurrentUser.Checked;
            parentWizard.Settings.ExchangeConnectUsername = txtUsername.Text;
            parentWizard.Settings.ExchangeConnectServerURL = txtServer.Text;
            parentWizard.Settings.ExchangeConnectUseSSL = chkSSL.Checked;
            parentWizard.Settings.ExchangeConnectExtractFrmPubFolders = chkPublicFolders.Checked;

            // Save data.
            ImportExportSettings.Save(parentWizard.Settings);
         }
         catch (Exception ex)
         {
            // Save failures are traced, not shown to the user.
            Trace.WriteLine(String.Format("ERROR: Failed to save values to file {0}", ex), CAT);
         }
      }

      /// <summary>
      /// Each time the page is shown its fields are reloaded from Settings and the last
      /// verification result is cleared; hiding the page writes them back.
      /// </summary>
      private void ConnectForm_VisibleChanged(object sender, EventArgs e)
      {
         if (Visible)
         {
            LoadSettings();
            lblVerify.Text = string.Empty;
         }
         else
         {
            SaveSettings();
         }
      }
       


       private bool CheckMAPIInstalled()
       {
           // Either MAPI or an installed Outlook counts as available.
           bool isMapiInstalled = ExchPstExport.Util.IsMAPIInstalled();
           bool isOutlookInstalled = ExchPstExport.Util.IsOutlookInstalled();
           if (isMapiInstalled || isOutlookInstalled){
               ExportDebugOut.Debug("MAPI Available");
               return true;
           }
           else
           {
               ExportDebugOut.Debug("MAPI Not Found");
               // Disabled directly as well, since SetFormControls only copies enableMapiOption
               // when it next runs.
               rdbCurrentUser.Enabled = false;
               // Cleared before the line below, which raises rdb_CheckedChanged, so SetFormControls
               // does not enable the option again.
               enableMapiOption = false;
               rdbCred.Checked = true;
               return false;
           }
       }
   }
}
