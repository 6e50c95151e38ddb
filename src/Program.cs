/*
 * Starts the Windows Forms program: it turns on visual styles and reads the Culture and ShowOwner
 * application settings. It applies the culture to the UI thread before the main window is built,
 * so resources load in that language. It then sends exceptions raised on the message loop to an
 * error dialog and runs FrmImportExport until it closes.
 */
using System;
using System.Configuration;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

namespace MArcImportExport
{
    public static class Program
    {
        /// <summary>
        /// Whether the Exchange import asks for an owner; the ShowOwner application setting.
        /// </summary>
        public static bool ShowOwner;

        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            FrmImportExport.CULTURE = ConfigurationManager.AppSettings["Culture"];
            if (!string.IsNullOrEmpty(FrmImportExport.CULTURE))
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(FrmImportExport.CULTURE);
            }
            // TryParse leaves ShowOwner false when the setting is missing or is not a bool.
            bool.TryParse(ConfigurationManager.AppSettings["ShowOwner"], out ShowOwner);
            // Attached before Run, so an exception in any event handler shows FrmError rather than
            // the default dialog.
            Application.ThreadException += (sender, e) => ShowError(e.Exception);
            Application.Run(new FrmImportExport());
        }

        /// <summary>
        /// Shows an exception that reached the message loop.
        /// </summary>
        internal static void ShowError(Exception ex)
        {
            using (BulkExport.FrmError error = new BulkExport.FrmError(Properties.Resources.FrmError))
            {
                error.Description = ex.Message;
                error.Details = ex.ToString();
                error.ShowDialog();
            }
        }
    }
}
