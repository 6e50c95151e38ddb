/*
 * Wraps a shown FrmImportExport so tests can click through it as a user would. Open presses a tool
 * button found by its text and returns the hosted wizard, Click presses one of the three host
 * buttons by slot after checking that it is enabled, and Buttons renders the button texts with an
 * "(off)" mark for disabled ones. The static helpers give each test an emptied configured folder
 * or a new temporary folder.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace MArcImportExport.Tests
{
    /// <summary>
    /// The main window as a user drives it: pick a tool, click the three wizard buttons.
    /// </summary>
    internal class Host
    {
        public readonly FrmImportExport Window = new FrmImportExport();

        public Host()
        {
            Window.Show();
        }

        /// <summary>
        /// A folder of the tests' App.config, emptied.
        /// </summary>
        public static string ConfiguredFolder(string key)
        {
            // The setting holds a path relative to the test binaries; a missing key makes
            // Settings[key] null, and reading Value then throws.
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).AppSettings.Settings[key].Value);
            if (Directory.Exists(folder))
            {
                // The folder is deleted recursively so that leftovers from an earlier run cannot
                // change the counts.
                Directory.Delete(folder, true);
            }
            return Directory.CreateDirectory(folder).FullName;
        }

        public static string NewFolder()
        {
            // A new GUID per call keeps the output of each test apart.
            string folder = Path.Combine(Path.GetTempPath(), "marc-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        public UCMasterWizardPage Open(string toolText)
        {
            Ui.Find<Button>(Window).First(button => button.Text == toolText).PerformClick();
            return Window.wizard;
        }

        public string Buttons
        {
            get { return string.Join(" ", Window.hostButtons.Select(button => button.Text + (button.Enabled ? "" : "(off)"))); }
        }

        /// <summary>
        /// Slot 0 shows Back, Pause or Resume, slot 1 Next, and slot 2 Cancel or Finish, as the
        /// tests' button strings show.
        /// </summary>
        public void Click(int slot)
        {
            // Fails loudly with the current button string, because PerformClick on a disabled
            // button does nothing.
            Assert(Window.hostButtons[slot].Enabled, "button " + slot + " is disabled: " + Buttons);
            Window.hostButtons[slot].PerformClick();
        }

        public void Next()
        {
            Click(1);
        }

        public void WaitForFinish()
        {
            Ui.WaitFor(() => Window.hostButtons[2].Text == "Finish" && Window.hostButtons[2].Enabled, 60000);
        }

        private static void Assert(bool condition, string message)
        {
            if (!condition)
            {
                throw new InvalidOperationException(message);
            }
        }
    }
}
