/*
 * Modal dialog that collects a user name and a password and hands them back through UserName and
 * Password. OK closes it with DialogResult.OK, and Cancel or Escape closes it with
 * DialogResult.Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MArcImportExport.Properties;

namespace MArcImportExport.ExchangeImport
{
    /// <summary>
    /// Asks for the account that the directory service is queried with.
    /// </summary>
    public class DSCredentials : Form
    {
        private readonly TextBox txtUserName = new TextBox();
        private readonly TextBox txtPassword = new TextBox();
        private readonly Button btnOK = new Button();

        public DSCredentials()
        {
            Text = Resources.DSCredentials_Title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(360, 125);
            // Each label sits 3 pixels below the text box it names, which are at 15 and 47.
            AddLabel(Resources.DSCredentials_User, 18);
            AddLabel(Resources.DSCredentials_Password, 50);
            txtUserName.SetBounds(120, 15, 225, 20);
            txtPassword.SetBounds(120, 47, 225, 20);
            txtPassword.UseSystemPasswordChar = true;
            txtUserName.TextChanged += Event_Text_Changed;
            txtPassword.TextChanged += Event_Text_Changed;
            btnOK.Text = Resources.OK;
            btnOK.DialogResult = DialogResult.OK;
            // OK starts disabled, and only Event_Text_Changed enables it, so the dialog can't be
            // accepted until both boxes have text.
            btnOK.Enabled = false;
            btnOK.SetBounds(189, 88, 75, 25);
            Button btnCancel = new Button();
            btnCancel.Text = Resources.Button_Cancel;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.SetBounds(270, 88, 75, 25);
            Controls.AddRange(new Control[] { txtUserName, txtPassword, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        public string UserName
        {
            // Trimmed, so a name made only of spaces counts as empty; the password is returned
            // exactly as typed.
            get { return txtUserName.Text.Trim(); }
        }

        public string Password
        {
            get { return txtPassword.Text; }
        }

        private void AddLabel(string text, int top)
        {
            Label label = new Label();
            label.Text = text;
            label.SetBounds(12, top, 105, 20);
            Controls.Add(label);
        }

        private void Event_Text_Changed(object sender, EventArgs e)
        {
            // Runs on every edit in either box, so OK follows the current text.
            btnOK.Enabled = UserName.Length > 0 && Password.Length > 0;
        }
    }
}
