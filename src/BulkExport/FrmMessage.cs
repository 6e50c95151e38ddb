/*
 * Shows the page at LocationUrl in an embedded browser and carries over the authentication held in
 * Cookie. On Load, the .ASPXAUTH cookie for that address is written to the WinINet cookie store
 * that the browser uses, and the aticket cookie is sent as an extra request header. LocationUrl
 * and Cookie must be set before the form loads; if reading them fails, the error is traced and the
 * page loads without that header.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Net;

using MArcImportExport.MarcStore;
using MArcImportExport;
using MArcImportExport.BulkExport;

using LANDETRO.Common.Win.Localization;

using System.Runtime.InteropServices;
using System.Runtime.Remoting;
using System.DirectoryServices;
using System.Xml.Serialization;

namespace MArcImportExport.BulkExport
{
	public class FrmMessage : System.Windows.Forms.Form
	{

        #region DLLImports

        /// <summary>
        /// Writes a cookie for a URL into the WinINet store; the caller does not check the return
        /// value.
        /// </summary>
        [DllImport("wininet.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern bool InternetSetCookie(string lpszUrlName, string lbszCookieName, string lpszCookieData);

        #endregion

        #region Variables

        /// <summary>
        /// Trace category for errors raised in this form.
        /// </summary>
        private const string CATEGORY = "FrmMessage";
        System.Uri locationUrl;
        CookieContainer cookie;
        Guid sequenceGuid;
        private string cultureName;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.WebBrowser webBrowser1;
        private LANDETRO.Common.Win.Localization.LocalizationProvider localizationProvider1;

        #endregion

        #region Properities

        public System.Uri LocationUrl
        {
            set
            {
                locationUrl = value;
            }
        }

        public CookieContainer Cookie
        {
            set
            {
                cookie = value;
            }
        }

        public Guid SeqGuid
        {
            set
            {
                sequenceGuid = value;
            }
        }
        #endregion

        #region constructors

        public FrmMessage()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            //
            // Localization
            //
            cultureName = System.Threading.Thread.CurrentThread.CurrentUICulture.ToString();
            localizationProvider1.ApplyCulture(FrmImportExport.PRODUCTCODE, FrmImportExport.CULTURE);
        }
        #endregion

        #region private void FrmMessage_Load(object sender, System.EventArgs e)
        private void FrmMessage_Load(object sender, System.EventArgs e)
        {
            string cookieString = string.Empty;
            // Create IE cookie.
            try
            {
                // The header is split on ';', so every cookie after the first keeps a leading
                // space; Contains still finds the name, and the aticket branch trims the space
                // off.
                foreach (string strCookie in cookie.GetCookieHeader(locationUrl).Split(';'))
                {
                    if (strCookie.Contains(".ASPXAUTH"))
                    {
                        // For example, ".ASPXAUTH=ABC" gives "ABC" as the value stored for
                        // LocationUrl; an '=' in the value is kept.
                        string[] split = strCookie.Split(new char[] { '=' }, 2);
                        InternetSetCookie(locationUrl.ToString(), ".ASPXAUTH", split[1]);
                    }
                    // aticket travels as an extra request header instead. For example,
                    // "aticket=XY==" becomes "aticket: XY==" plus a newline: only the first '='
                    // is replaced. Only the last match is kept.
                    if (strCookie.Contains("aticket"))
                    {
                        string[] ticket = strCookie.Trim().Split(new char[] { '=' }, 2);
                        cookieString = string.Format("{0}: {1}{2}", ticket[0], ticket[1], System.Environment.NewLine);
                    }
                }                
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(string.Format("{0}: Error {1}", "FrmMessage_Load", ex), CATEGORY);
            }

            // Navigates with no target frame and no post data; cookieString is passed as
            // additional headers, so an empty string adds none.
            webBrowser1.Navigate(locationUrl, null, null, cookieString);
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMessage));
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            this.localizationProvider1 = new LANDETRO.Common.Win.Localization.LocalizationProvider(this.components);
            this.SuspendLayout();
            // 
            // webBrowser1
            // 
            resources.ApplyResources(this.webBrowser1, "webBrowser1");
            this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            // 
            // localizationProvider1
            // 
            this.localizationProvider1.ApplyRightToLeft = true;
            this.localizationProvider1.ApplyRightToLeftLayout = true;
            this.localizationProvider1.AddForm(this);
            // 
            // FrmMessage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.webBrowser1);
            this.Name = "FrmMessage";
            this.ShowIcon = false;
            this.Load += new System.EventHandler(this.FrmMessage_Load);
            this.ResumeLayout(false);
        }

        #endregion

    }
}
