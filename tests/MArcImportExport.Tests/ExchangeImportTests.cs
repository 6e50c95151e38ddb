/*
 * Drives the Exchange import wizard end to end through the main window, against a folder tree that
 * MakeExchange writes under the ExchangeFolder setting: a semicolon-separated directory file plus
 * mail, calendar and public-folder items. Each test runs its steps inside Ui.Run, logs on with
 * Connect, moves between pages with Host.Next, picks mailboxes with SelectAddresses and reads the
 * loaded mailbox tree through Tree and Roots. Import fills the options page, runs the export into
 * a fresh temporary folder and returns the exported/skipped/failed label texts, and Files then
 * lists what was written. Connect rebuilds the Exchange folder, so each test that calls it starts
 * from the same six items.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MArcImportExport.PSTImport;
using MArcImportExport.Properties;
using Microsoft.Win32;
using Xunit;

namespace MArcImportExport.Tests
{
    public class ExchangeImportTests
    {
        /// <summary>
        /// Two days before the run, so every generated item falls inside the range from one year
        /// back that Import sets.
        /// </summary>
        private static readonly DateTime Recent = DateTime.Now.AddDays(-2);

        /// <summary>
        /// The Exchange stand-in folder: a directory of two users, their mailboxes (Alice's with a
        /// calendar) and one public folder.
        /// </summary>
        private static void MakeExchange()
        {
            // ConfiguredFolder deletes and recreates the folder, so only the items written below
            // are present.
            string root = Host.ConfiguredFolder("ExchangeFolder");
            // Each directory line has five semicolon-separated fields, and the tests log on with
            // either the first or the fourth field together with the fifth as the password.
            File.WriteAllLines(Path.Combine(root, "directory.txt"), new[]
            {
                "alice@example.com;1b8f0c7e-0000-4000-8000-000000000001;EXCH01;alice;secretA",
                "bob@example.com;1b8f0c7e-0000-4000-8000-000000000002;EXCH01;bob;secretB"
            });
            Write(root, "alice@example.com/Inbox/a1.eml", Mail.Eml("Alice one", Recent));
            Write(root, "alice@example.com/Inbox/a2.eml", Mail.Eml("Alice two", Recent));
            // The only calendar item: a credentials log-on lists it greyed and unchecked, while
            // the current-user log-on with calendar items checked exports it.
            Write(root, "alice@example.com/Calendar/c1.ics", Mail.Ics("Alice meeting", Recent));
            Write(root, "bob@example.com/Inbox/b1.eml", Mail.Eml("Bob one", Recent));
            Write(root, "bob@example.com/Sent Items/b2.eml", Mail.Eml("Bob two", Recent));
            // Lies outside every mailbox, and the tests expect it to be listed only when public
            // folders are turned on.
            Write(root, "Public Folders/Announcements/p1.eml", Mail.Eml("Announcement", Recent));
        }

        private static void Write(string root, string path, string content)
        {
            string file = Path.Combine(root, path);
            // Creates the mailbox and folder directories named in the relative path; folder names
            // may contain spaces, as Sent Items does.
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, content);
        }

        /// <summary>
        /// Opens the wizard and logs on with credentials to the given Exchange version entry.
        /// </summary>
        private static UCMasterWizardPage Connect(Host host, int version, string user, string password, bool verify = true)
        {
            MakeExchange();
            UCMasterWizardPage wizard = host.Open(Resources.Tool_ExchangeImport);
            // version is an index into the version combo: the tests use 1 for the path that
            // verifies credentials and 3 for the path that goes on without verifying.
            Ui.Get<ComboBox>(wizard, "cmbExchangeVersion").SelectedIndex = version;
            Ui.Get<RadioButton>(wizard, "rdbCred").Checked = true;
            // Public folders are turned off here, and the public-folder test turns them back on
            // after connecting.
            Ui.Get<CheckBox>(wizard, "chkPublicFolders").Checked = false;
            Ui.Get<TextBox>(wizard, "txtUsername").Text = user;
            Ui.Get<TextBox>(wizard, "txtPassword").Text = password;
            // With verify false nothing is checked yet, and the caller decides when to press Next.
            if (verify)
            {
                Ui.Click(wizard, "btnVerifyCredentials");
                // Verification finishes later than the click, so this waits until the label shows
                // either result and leaves the assert to the caller.
                Ui.WaitFor(() => Ui.Get<Label>(wizard, "lblVerify").Text == Resources.OK || Ui.Get<Label>(wizard, "lblVerify").Text == Resources.Failed);
            }
            return wizard;
        }

        /// <summary>
        /// Switches to explicit selection and loads the tree from a semicolon-separated address
        /// list; an unknown address opens a picker and a refused log-on shows a message box, so
        /// callers arm Ui.WhenShown or Ui.ClickWhenShown before calling.
        /// </summary>
        private static void SelectAddresses(UCMasterWizardPage wizard, string addresses)
        {
            Ui.Get<RadioButton>(wizard, "rdbSelected").Checked = true;
            Ui.Get<TextBox>(wizard, "txtAddress").Text = addresses;
            Ui.Click(wizard, "btnSelectMailbox");
        }

        private static TreeView Tree(UCMasterWizardPage wizard)
        {
            return Ui.Get<TreeView>(wizard, "treeView1");
        }

        private static string Roots(UCMasterWizardPage wizard)
        {
            // Comma-joined texts of the top-level nodes: two mailbox roots give "first,second",
            // and an empty tree gives an empty string.
            return string.Join(",", Tree(wizard).Nodes.Cast<TreeNode>().Select(node => node.Text));
        }

        /// <summary>
        /// From the mailbox page on: options (into dest, with the folder structure), run, and the
        /// counts exported/skipped/failed.
        /// </summary>
        private static string Import(Host host, UCMasterWizardPage wizard, string dest)
        {
            // Moves from the mailbox page to the options page; Single throws unless exactly one
            // ImportOptions control is hosted.
            host.Next();
            ImportOptions options = wizard.Controls.OfType<ImportOptions>().Single();
            options.rbtnImportPath.Checked = true;
            options.txtPath.Text = dest;
            options.cboxFolderStructure.Checked = true;
            // One year back up to the picker maximum covers the items dated two days ago.
            options.dateFrom.Value = DateTime.Today.AddYears(-1);
            options.dateTo.Value = options.dateTo.MaxDate;
            Ui.Get<DateTimePicker>(options, "timeTo").Value = options.dateTo.MaxDate;
            host.Next();
            // Blocks until the third button reads Finish and is enabled, for at most a minute.
            host.WaitForFinish();
            // Joins the three label texts with slashes, so four exported, none skipped and none
            // failed read "4/0/0".
            return string.Join("/", new[] { "lbExported", "lbSkipped", "lbFailed" }.Select(name => Ui.Get<Label>(wizard, name).Text));
        }

        private static string[] Files(string dest)
        {
            // Gives paths relative to dest with forward slashes, sorted so they can be compared
            // with a fixed array; dest.Length + 1 also drops the separator that follows dest.
            return Directory.GetFiles(dest, "*", SearchOption.AllDirectories).Select(file => file.Substring(dest.Length + 1).Replace('\\', '/')).OrderBy(file => file).ToArray();
        }

        [Fact]
        public void ImportsTwoMailboxesChosenByAddressAfterVerifyingTheCredentials()
        {
            Ui.Run(() =>
            {
                string dest = Host.NewFolder();
                Host host = new Host();
                UCMasterWizardPage wizard = Connect(host, 1, "alice@example.com", "secretA");
                Assert.Equal(Resources.OK, Ui.Get<Label>(wizard, "lblVerify").Text);
                // A successful verification leaves Next enabled and Back disabled.
                Assert.Equal("< Back(off) Next > Cancel", host.Buttons);
                host.Next();

                // A space after the semicolon is accepted, and both mailboxes become roots in the
                // order given.
                SelectAddresses(wizard, "alice@example.com; bob@example.com");
                Assert.Equal("alice@example.com,bob@example.com", Roots(wizard));
                // The first mailbox's first child is its calendar folder, which this credentials
                // log-on shows greyed and unchecked.
                TreeNode calendar = Tree(wizard).Nodes[0].Nodes[0];
                Assert.Equal(Color.Gray, calendar.ForeColor);
                Assert.False(calendar.Checked);

                // Four items: the first mailbox's two inbox items plus the second mailbox's inbox
                // and Sent Items items; the unchecked calendar is not counted as skipped.
                Assert.Equal("4/0/0", Import(host, wizard, dest));
                Assert.Equal(new[]
                {
                    "alice@example.com/Inbox/a1.eml", "alice@example.com/Inbox/a2.eml",
                    "bob@example.com/Inbox/b1.eml", "bob@example.com/Sent Items/b2.eml"
                }, Files(dest));
                // Slot 2 now reads Finish, and clicking it removes the wizard from the host.
                host.Click(2);
                Assert.Null(host.Window.wizard);
            });
        }

        [Fact]
        public void TheCurrentUserLogOnOffersCalendarItems()
        {
            Ui.Run(() =>
            {
                MakeExchange();
                string dest = Host.NewFolder();
                Host host = new Host();
                UCMasterWizardPage wizard = host.Open(Resources.Tool_ExchangeImport);
                Ui.Get<ComboBox>(wizard, "cmbExchangeVersion").SelectedIndex = 0;
                Ui.Get<CheckBox>(wizard, "chkPublicFolders").Checked = false;
                // The current-user log-on needs no user name or password, so the test goes on
                // without verifying and Next is already enabled.
                Ui.Get<RadioButton>(wizard, "rdbCurrentUser").Checked = true;
                Assert.Equal("< Back(off) Next > Cancel", host.Buttons);
                host.Next();

                CheckBox calendarItems = Ui.Get<CheckBox>(wizard, "cbCalendarItems");
                Assert.True(calendarItems.Enabled);
                calendarItems.Checked = true;
                SelectAddresses(wizard, "alice@example.com");

                // Three items: the two inbox items plus the calendar item, which is written with
                // an .eml extension inside the folder structure.
                Assert.Equal("3/0/0", Import(host, wizard, dest));
                Assert.Contains("alice@example.com/Calendar/c1.eml", Files(dest));
            });
        }

        [Fact]
        public void RefusedCredentialsFailTheVerificationAndTheMailboxLogOn()
        {
            Ui.Run(() =>
            {
                Host host = new Host();
                UCMasterWizardPage wizard = Connect(host, 1, "alice@example.com", "wrong");
                Assert.Equal(Resources.Failed, Ui.Get<Label>(wizard, "lblVerify").Text);
                // A failed verification disables Next.
                Assert.Equal("< Back(off) Next >(off) Cancel", host.Buttons);
                host.Window.Close();

                // Exchange Online goes on without verifying; the mailbox log-on then refuses.
                host = new Host();
                wizard = Connect(host, 3, "alice@example.com", "wrong", false);
                host.Next();
                // Arms a click on the OK of the next message box; the returned function gives that
                // box's text once it has been shown.
                Func<string> message = Ui.ClickWhenShown("OK");
                SelectAddresses(wizard, "bob@example.com");

                Assert.Contains(Resources.ErrorUnauthorized, message());
                // The refused mailbox log-on leaves the tree empty.
                Assert.Empty(Tree(wizard).Nodes);
            });
        }

        [Fact]
        public void AnUnknownAddressOpensThePicker()
        {
            Ui.Run(() =>
            {
                Host host = new Host();
                // Logs on with the short user name from the fourth directory field.
                UCMasterWizardPage wizard = Connect(host, 1, "bob", "secretB");
                host.Next();

                // Armed before SelectAddresses, because the picker opens during the button click.
                Ui.WhenShown(form => form.Text == "Select mailboxes", form =>
                {
                    ListBox list = Ui.Find<ListBox>(form).Single();
                    list.SelectedItem = "bob@example.com";
                    Ui.Find<Button>(form).First(button => button.Text == "OK").PerformClick();
                });
                SelectAddresses(wizard, "nobody@example.com");
                Assert.Equal("bob@example.com", Roots(wizard));

                // Cancelling the picker loads nothing and says so.
                Func<string> message = null;
                Ui.WhenShown(form => form.Text == "Select mailboxes", form =>
                {
                    // The message box only appears after Cancel, so its handler is armed from
                    // inside the picker handler.
                    message = Ui.ClickWhenShown("OK");
                    Ui.Find<Button>(form).First(button => button.Text == "Cancel").PerformClick();
                });
                SelectAddresses(wizard, "nobody@example.com");
                Assert.Contains(Resources.NoEmailAddress, message());
                // The mailbox loaded earlier stays in the tree.
                Assert.Equal("bob@example.com", Roots(wizard));
            });
        }

        [Fact]
        public void AllMailboxesAreListedWhenNoneIsChosen()
        {
            Ui.Run(() =>
            {
                string dest = Host.NewFolder();
                Host host = new Host();
                UCMasterWizardPage wizard = Connect(host, 1, "alice@example.com", "secretA");
                host.Next();
                // All mailboxes is the preselected choice on this page.
                Assert.True(Ui.Get<RadioButton>(wizard, "rdbAll").Checked);

                // With All chosen, Next loads every directory mailbox and reports this in a
                // message box.
                Func<string> message = Ui.ClickWhenShown("OK");
                host.Next();
                Assert.Contains(Resources.Error_ExchangeMailboxesRetrieved, message());
                Assert.Equal("alice@example.com,bob@example.com", Roots(wizard));

                // Back and Next again keep the list; the listed calendar is checked but left out.
                host.Click(0);
                // The same four mail items, and this time the checked calendar is counted as
                // skipped.
                Assert.Equal("4/1/0", Import(host, wizard, dest));
            });
        }

        [Fact]
        public void UncheckingAFolderClearsExportAllAndTickingItChecksAllAgain()
        {
            Ui.Run(() =>
            {
                Host host = new Host();
                UCMasterWizardPage wizard = Connect(host, 1, "alice@example.com", "secretA");
                host.Next();
                CheckBox exportAll = Ui.Get<CheckBox>(wizard, "cboxExportAllFolders");
                // Checking export-all before loading makes every newly listed folder node checked.
                exportAll.Checked = true;
                SelectAddresses(wizard, "bob@example.com");
                TreeNode inbox = Tree(wizard).Nodes[0].Nodes[0];
                Assert.True(inbox.Checked);

                // The folder check and the export-all box stay in step both ways.
                inbox.Checked = false;
                Assert.False(exportAll.Checked);
                exportAll.Checked = true;
                Assert.True(inbox.Checked);
            });
        }

        [Fact]
        public void PublicFoldersAreReadInsteadOfTheMailbox()
        {
            Ui.Run(() =>
            {
                string dest = Host.NewFolder();
                Host host = new Host();
                UCMasterWizardPage wizard = Connect(host, 1, "alice@example.com", "secretA");
                // Turning public folders on after verifying forces Selected and disables All.
                Ui.Get<CheckBox>(wizard, "chkPublicFolders").Checked = true;
                host.Next();
                Assert.True(Ui.Get<RadioButton>(wizard, "rdbSelected").Checked);
                Assert.False(Ui.Get<RadioButton>(wizard, "rdbAll").Enabled);

                SelectAddresses(wizard, "alice@example.com");
                // The single root is the public folder tree instead of the mailbox, and only its
                // one item is exported.
                Assert.Equal("Public Folders", Roots(wizard));
                Assert.Equal("1/0/0", Import(host, wizard, dest));
                Assert.Equal(new[] { "Public Folders/Announcements/p1.eml" }, Files(dest));
            });
        }

        [Fact]
        public void TheDirectoryServiceAsksForItsOwnCredentials()
        {
            Ui.Run(() =>
            {
                // Sets a DWORD flag under HKEY_LOCAL_MACHINE for the configured product, which
                // needs rights to write that hive; finally deletes the key again so later tests
                // run without the flag.
                string key = string.Format(@"SOFTWARE\LANDETRO\{0}\GFIDS", Settings.Default.Product);
                using (RegistryKey flag = Registry.LocalMachine.CreateSubKey(key))
                {
                    flag.SetValue("Enabled", 1, RegistryValueKind.DWord);
                }
                try
                {
                    Host host = new Host();
                    UCMasterWizardPage wizard = Connect(host, 3, "alice@example.com", "secretA", false);
                    // The dialog's first text box takes a user name and the second a password,
                    // separate from the mailbox credentials typed in Connect.
                    Ui.WhenShown(form => form.Text == Resources.DSCredentials_Title, form =>
                    {
                        TextBox[] boxes = Ui.Find<TextBox>(form).ToArray();
                        boxes[0].Text = "bob";
                        boxes[1].Text = "secretB";
                        Ui.Find<Button>(form).First(button => button.Text == Resources.OK).PerformClick();
                    });
                    host.Next();
                    // The title shows that Next reached the mailbox selection page after the
                    // directory credentials were given.
                    Assert.Equal(Resources.Caption_ExchangeMailboxSelection, Ui.Get<Label>(wizard, "lblTitle").Text);

                    SelectAddresses(wizard, "alice@example.com");
                    Assert.Equal("alice@example.com", Roots(wizard));
                }
                finally
                {
                    Registry.LocalMachine.DeleteSubKeyTree(key);
                }
            });
        }

        [Fact]
        public void CancellingReleasesTheMailboxesAndEndsTheWizard()
        {
            Ui.Run(() =>
            {
                Host host = new Host();
                UCMasterWizardPage wizard = Connect(host, 1, "alice@example.com", "secretA");
                host.Next();
                SelectAddresses(wizard, "alice@example.com");

                // Answers Yes to the cancel prompt that the click below opens.
                Ui.ClickWhenShown("Yes");
                host.Click(2);
                Assert.Null(host.Window.wizard);
                // After cancelling, the host drops the wizard and the page's controls are emptied.
                Assert.Empty(wizard.Controls);
            });
        }
    }
}
