using System;
using System.Windows.Forms;
using System.Threading;
using ExchPstExport;
using LANDETRO.Common.Win.Localization;
using System.Drawing;
using System.Globalization;
using MArcImportExport.Properties;
using System.DirectoryServices;
using System.Security;

namespace MArcImportExport.ExchangeImport
{
    public partial class GetAllMailboxes : Form
    {
        /// <summary>
        /// Written on the UI thread and read on the worker thread, so it is volatile.
        /// </summary>
        private volatile bool _stop = false;
        delegate void AddTreeDelegate(EEWizDAL dal, Tree tree);
        delegate void UpdateNoticeDelegate(String msg);
        private MailboxSelection mailboxSelection;
        private CultureInfo culture;

        #region Constructor
        public GetAllMailboxes()
        {
            InitializeComponent();

            localizationProvider1.ApplyCulture(FrmImportExport.PRODUCTCODE, FrmImportExport.CULTURE);
            this.culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
        }
        #endregion

        /// <summary>
        /// Stop btn
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            _stop = true;
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        #region BackgroundWorker tasks
        private void backgroundWorker1_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // The worker thread starts with its own culture; copying the UI culture keeps the
            // Resources strings localised.
            Thread.CurrentThread.CurrentUICulture = this.culture;

            // Controls may only be touched on the UI thread, so every update goes through Invoke.
            this.Invoke(new UpdateNoticeDelegate(UpdateNotice), Resources.EnumMailboxes);

            // get all ExchangeData (raw exchange mail account)
            ExchangeData[] allUsers = null;

            //Get users from Exchange
            if (mailboxSelection.GFIDSEnabled)
            {
                allUsers = GFIDSHelper.GetAllMailUsers(mailboxSelection.usernameDS, mailboxSelection.passwordDS);
            }
            else
            {
                allUsers = ADHelper.GetAllMailUsers();
            }
            
            try
            {
                foreach(ExchangeData data in allUsers)
                {
                    // Checked before and after each connection, because one connection can take long.
                    if (_stop) // user clicks Cancel
                        break;

                    EEWizDAL dal = null;
                    Tree tree = null;
                    try
                    {
                        this.Invoke(new UpdateNoticeDelegate(UpdateNotice), string.Format(Resources.ConnectingTo, data.email));
                        mailboxSelection.ConnectDALGetTree(data, out dal, out tree);
                    }
                    catch (Exception)
                    {
                        if (!_stop)
                        {
                            // ConnectingTo fills {0} with the email; " {1}" is appended for
                            // Resources.Failed.
                            this.Invoke(new UpdateNoticeDelegate(UpdateNotice), String.Format(Resources.ConnectingTo + " {1}", data.email, Resources.Failed));
                            // Keeps the failure text visible for a second before the next notice
                            // replaces it.
                            Thread.Sleep(1000);
                        }
                    }

                    if (_stop) // user clicks Cancel
                    {
                        // A connection made while Cancel was clicked belongs to no one yet.
                        if (dal != null)
                            dal.UnInit();
                        break;
                    }

                    // Only mailboxes that produced both a dal and a tree are added; failed ones are
                    // skipped.
                    if (dal != null && tree != null)
                        this.Invoke(new AddTreeDelegate(AddTree), dal, tree);

                }

                if (!_stop)
                    this.Invoke(new UpdateNoticeDelegate(UpdateNotice), string.Empty);
            }
            finally
            {
                // 0nce we are done getting the Tree for each mailbox listed, we need to dispose the ExchangeDatas,
                // which hold the delegate credentials; otherwise, the box will stay associated and the process will be locked down for a long time.
                foreach (ExchangeData data in allUsers)
                {
                    data.Dispose();
                }
                allUsers = null;
            }
        }

        private void backgroundWorker1_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // A failure in the worker makes the listing fail, whatever was added before it.
            this.DialogResult = e.Error == null ? DialogResult.OK : DialogResult.Abort;
            Close();
        }

        /**
         * Add to MailboxSelection stuffs
         * */
        private void AddTree(EEWizDAL dal, Tree tree)
        {
            // From here mailboxSelection.dals owns the dal; the master control's Close stops and
            // uninitialises it.
            TreeNode treenode = ExecuteDALFunction.BuildTree(tree, false);
            mailboxSelection.AddTreeNode(treenode);
            treenode.Expand();
            treenode.EnsureVisible();
            ExchPstExport.Util._traverseAndCheck(treenode);
            mailboxSelection.dals.Add(tree, dal);
        }

        private void UpdateNotice(String msg)
        {
            this.lbNotice.Text = msg;
        }
        #endregion

        public static bool GetDALs(MailboxSelection selection)
        {
            GetAllMailboxes dialog = new GetAllMailboxes();
            dialog.mailboxSelection = selection;
            DialogResult result = dialog.ShowDialog();
            dialog.Dispose();
            // No mailbox listed counts as failure, whatever the dialog result.
            if (dialog.mailboxSelection.TreeViewCount <= 0)
                return false;
            else if (result == DialogResult.OK)
                return true;
            return false;
        }

        /// <summary>
        /// Starter for the background worker when we open this dialog
        /// </summary>
        private void GetAllMailboxes_Shown(object sender, EventArgs e)
        {
            this.progressBar1.Style = ProgressBarStyle.Marquee;
            this.progressBar1.MarqueeAnimationSpeed = 30;

            // The worker starts on Shown so the window handle exists before the first Invoke.
            backgroundWorker1.RunWorkerAsync();
        }

        /// <summary>
        /// Draw a dark gray line around the dialog borders
        /// </summary>
        private void GetAllMailboxes_Paint(object sender, PaintEventArgs e)
        {
            // The form has no border style, so its edge is drawn here.
            ControlPaint.DrawBorder(e.Graphics, this.ClientRectangle, Color.DarkGray, ButtonBorderStyle.Solid);
        }
    }

}
