/*
 * Runs bulk exports to the end and checks the outcome: EML or MSG files in a folder, messages
 * resent by mail, a PST that the PST import reads back, and how errors, pause, cancel and the
 * failure limit end a run. SearchMailbox is the common start: it connects, searches one user's
 * mailbox, checks the hit count and moves to the ExportOptions page. A test then sets options and
 * calls host.Next to start the run and WaitForFinish to wait for it. Counts reads the total,
 * downloaded and failed labels as one "a/b/c" string, and host.Buttons lists the wizard buttons
 * with "(off)" on disabled ones; host.Click is called with a button's position in that list.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MArcImportExport.BulkExport;
using MArcImportExport.Properties;
using Xunit;
using static MArcImportExport.Tests.BulkExportSearchTests;

namespace MArcImportExport.Tests
{
    /// <summary>
    /// Shares the collection's ArchiveServer fixture and runs one after another with the other bulk
    /// export test classes.
    /// </summary>
    [Collection("archive server")]
    public class BulkExportExportTests
    {
        private readonly ArchiveServer server;

        public BulkExportExportTests(ArchiveServer server)
        {
            this.server = server;
        }

        /// <summary>
        /// Searches a mailbox and goes on to the export options.
        /// </summary>
        private ExportOptions SearchMailbox(Host host, string user, int hits)
        {
            Control page = OpenSearch<MailBox>(host, server.Url, "rdbMailboxSearch");
            PickUsers(page, "btnMailbox", user);
            Find(page);
            // Checking the hit count here makes a wrong fixture fail before the export starts;
            // Single then requires exactly one ExportOptions page on the wizard.
            Assert.Equal(string.Format(Resources.Result, hits), Ui.Get<Label>(page, "lblResult").Text);
            host.Next();
            return host.Window.wizard.Controls.OfType<ExportOptions>().Single();
        }

        private static void DownloadTo(ExportOptions options, string folder, string type = "rdbEML")
        {
            // Chooses download to a folder; type names the format radio button, EML unless given.
            Ui.Get<RadioButton>(options, "rdbDownloadPath").Checked = true;
            Ui.Get<TextBox>(options, "txtDownloadPath").Text = folder;
            Ui.Get<RadioButton>(options, type).Checked = true;
        }

        /// <summary>
        /// Runs the export, which is to end with that error: Back and Pause end disabled.
        /// </summary>
        private static void RunToError(Host host, string error)
        {
            // The OK handler is armed before Next so the error box the run shows is answered and
            // its text kept for the check.
            Func<string> message = Ui.ClickWhenShown("OK");
            host.Next();
            host.WaitForFinish();
            Assert.Contains(error, message());
            // After an error, Back and Pause are both disabled and only Finish is left, unlike a
            // successful run where Back stays enabled.
            Assert.Equal("< Back(off) Pause(off) Finish", host.Buttons);
        }

        private static string Counts(Host host)
        {
            // Joins the three progress labels with "/", e.g. "105/105/0" for 105 total, 105
            // downloaded and none failed.
            return string.Join("/", new[] { "lblTotal", "lblDownloaded", "lblFailed" }.Select(name => Ui.Get<Label>(host.Window.wizard, name).Text));
        }

        private static string[] Files(string folder)
        {
            // Cuts the folder plus one separator from each path and sorts them, e.g.
            // "Folder_1/1_Note 105.eml"; this requires folder to have no trailing separator.
            return Directory.GetFiles(folder, "*", SearchOption.AllDirectories).Select(file => file.Substring(folder.Length + 1)).OrderBy(file => file).ToArray();
        }

        [Fact]
        public void DownloadsAllHitsToAFolderAsEml()
        {
            Ui.Run(() =>
            {
                string dest = Host.NewFolder();
                Host host = new Host();
                ExportOptions options = SearchMailbox(host, "Carol White", 105);
                DownloadTo(options, dest);
                host.Next();
                host.WaitForFinish();

                Assert.Equal("105/105/0", Counts(host));
                // After success Back is enabled again, Pause stays off, and the View button is
                // shown.
                Assert.Equal("< Back Pause(off) Finish", host.Buttons);
                Assert.True(Ui.Get<Button>(host.Window.wizard, "btnView").Visible);
                string[] files = Files(dest);
                Assert.Equal(105, files.Length);
                // Every one of the 105 files is written under Folder_1.
                Assert.All(files, file => Assert.StartsWith("Folder_1" + Path.DirectorySeparatorChar, file));
                // The file numbered 1 is Note 105, the newest of Carol's notes.
                Assert.Contains("Subject: Note 105", File.ReadAllText(Path.Combine(dest, "Folder_1", "1_Note 105.eml")));
                // Finish, the third button, closes the wizard, so host.Window.wizard becomes null.
                host.Click(2);
                Assert.Null(host.Window.wizard);
            });
        }

        [Fact]
        public void DownloadsAsMsgAndEndsWhenAConversionFails()
        {
            Ui.Run(() =>
            {
                string dest = Host.NewFolder();
                Host host = new Host();
                ExportOptions options = SearchMailbox(host, "Bob Jones", 1);
                DownloadTo(options, dest, "rdbMSG");
                host.Next();
                host.WaitForFinish();

                Assert.Equal(new[] { Path.Combine("Folder_1", "1_Lunch.msg") }, Files(dest));
                byte[] header = File.ReadAllBytes(Path.Combine(dest, "Folder_1", "1_Lunch.msg")).Take(4).ToArray();
                // Checks the file's first four bytes against the fixed header expected of .msg
                // output.
                Assert.Equal(new byte[] { 0xD0, 0xCF, 0x11, 0xE0 }, header);

                // A .msg that can't be written: the run ends with the conversion error.
                string blocked = Host.NewFolder();
                // A directory with the exact name of the .msg file makes that file impossible to
                // write.
                Directory.CreateDirectory(Path.Combine(blocked, "Folder_1", "1_Lunch.msg"));
                // Back returns to the options page with MSG still chosen, so only the path
                // changes.
                host.Click(0);
                Ui.Get<TextBox>(options, "txtDownloadPath").Text = blocked;
                RunToError(host, Resources.Error_ConvertMSGtoEML);
                // After the failed run the View button stays hidden.
                Assert.False(Ui.Get<Button>(host.Window.wizard, "btnView").Visible);
            });
        }

        [Fact]
        public void RestoresEachHitToAnAddressAsOriginalOrAsAttachment()
        {
            Ui.Run(() =>
            {
                Host host = new Host();
                ExportOptions options = SearchMailbox(host, "Bob Jones", 1);
                Ui.Get<RadioButton>(options, "rdbRestoreToEmail").Checked = true;
                Ui.Get<TextBox>(options, "txtEmailAddress").Text = "restore@example.com";
                Ui.Get<RadioButton>(options, "rdbSendOriginal").Checked = true;
                // The outbox size before the run separates new mail from mail sent by earlier
                // tests.
                int before = server.Outbox.Length;
                host.Next();
                host.WaitForFinish();
                Assert.Equal("1/1/0", Counts(host));
                string original = server.Outbox.Except(server.Outbox.Take(before)).Single(mail => mail.Contains("restore@example.com"));
                Assert.Contains("Resent-To: restore@example.com", original);
                Assert.Contains("Subject: Lunch", original);

                host.Click(0);
                Ui.Get<RadioButton>(options, "rdbSendAttachment").Checked = true;
                host.Next();
                host.WaitForFinish();
                // The second run adds exactly one more mail, two counted from before.
                Assert.Equal(before + 2, server.Outbox.Length);
                // As an attachment the message is wrapped as message/rfc822 and keeps its own
                // Subject.
                Assert.Contains(server.Outbox, mail => mail.Contains("message/rfc822") && mail.Contains("Subject: Lunch"));
            });
        }

        [Fact]
        public void WritesAPstThatThePstImportReadsBack()
        {
            Ui.Run(() =>
            {
                string folder = Host.NewFolder();
                string pst = Path.Combine(folder, "export.pst");
                Host host = new Host();
                ExportOptions options = SearchMailbox(host, "Alice Smith", 4);
                Ui.Get<RadioButton>(options, "rdbDownloadPST").Checked = true;
                Ui.Get<TextBox>(options, "txtPSTPath").Text = pst;
                // Retain structure keeps Alice's folders, which the PST import tree shows further
                // down.
                Ui.Get<CheckBox>(options, "chkRetainStructure").Checked = true;
                host.Next();
                host.WaitForFinish();
                Assert.Equal("4/4/0", Counts(host));
                host.Click(2);

                // The PST import shows the original folders and imports the messages again.
                Ui.ChooseFile(pst);
                UCMasterWizardPage import = host.Open(Resources.Tool_PSTImport);
                Ui.Click(import, "btnAdd");
                TreeView tree = Ui.Get<TreeView>(import, "treeViewPST");
                // The PST keeps Calendar and Inbox at the top, and Projects as Inbox's first
                // subfolder.
                Assert.Equal(new[] { "Calendar", "Inbox" }, tree.Nodes[0].Nodes.Cast<TreeNode>().Select(node => node.Text));
                Assert.Equal("Projects", tree.Nodes[0].Nodes[1].Nodes[0].Text);
            });
        }

        [Fact]
        public void APstThatCantBeWrittenEndsTheRun()
        {
            Ui.Run(() =>
            {
                Host host = new Host();
                ExportOptions options = SearchMailbox(host, "Bob Jones", 1);
                Ui.Get<RadioButton>(options, "rdbDownloadPST").Checked = true;
                // The folder "missing" does not exist, so the PST can't be created there.
                Ui.Get<TextBox>(options, "txtPSTPath").Text = Path.Combine(Host.NewFolder(), "missing", "export.pst");
                RunToError(host, Resources.Error_DownloadToPSTOutlookFail);
            });
        }

        [Fact]
        public void PauseHoldsTheRunUntilResume()
        {
            Ui.Run(() =>
            {
                Host host = new Host();
                ExportOptions options = SearchMailbox(host, "Carol White", 105);
                DownloadTo(options, Host.NewFolder());
                host.Next();
                // While running, Pause is on, Finish is off, and Cancel is offered.
                Assert.Equal("Pause Finish(off) Cancel", host.Buttons);

                // Click(0) pauses, the first button becomes Resume, and the status label shows the
                // pause text.
                host.Click(0);
                Assert.Equal("Resume Finish(off) Cancel", host.Buttons);
                Assert.Equal(Resources.Download_Status_Pause, Ui.Get<Label>(host.Window.wizard.Controls.OfType<Progress>().Single(), "lblStatus").Text);
                // Cancel asks for confirmation; "No" keeps the run, which stays paused.
                Ui.ClickWhenShown("No");
                host.Click(2);
                Ui.Pump(500);
                string held = Counts(host);
                Ui.Pump(500);
                // Equal counts half a second apart, with the run not yet complete, show the paused
                // run makes no progress.
                Assert.Equal(held, Counts(host));
                Assert.NotEqual("105/105/0", held);

                // Resume brings Pause back, and the run then finishes all 105.
                host.Click(0);
                Assert.Equal("Pause Finish(off) Cancel", host.Buttons);
                host.WaitForFinish();
                Assert.Equal("105/105/0", Counts(host));
            });
        }

        [Fact]
        public void CancelStopsTheRun()
        {
            Ui.Run(() =>
            {
                string dest = Host.NewFolder();
                Host host = new Host();
                ExportOptions options = SearchMailbox(host, "Carol White", 105);
                DownloadTo(options, dest);
                host.Next();

                // "Yes" confirms the cancel, and the wizard closes at once.
                Ui.ClickWhenShown("Yes");
                host.Click(2);
                Assert.Null(host.Window.wizard);
                Ui.Pump(500);
                int written = Files(dest).Length;
                Ui.Pump(500);
                // Fewer than 105 files, and no change over the next half second, show the run
                // stopped before its end.
                Assert.InRange(written, 0, 104);
                Assert.Equal(written, Files(dest).Length);
            });
        }

        [Fact]
        public void TooManyFailedMessagesEndTheRun()
        {
            Ui.Run(() =>
            {
                Host host = new Host();
                ExportOptions options = SearchMailbox(host, "Carol White", 105);
                Ui.Get<RadioButton>(options, "rdbRestoreToEmail").Checked = true;
                // The server refuses to send to this address.
                Ui.Get<TextBox>(options, "txtEmailAddress").Text = "not an address";
                RunToError(host, Resources.Error_MaxFailedEmails);
                // The failed count is one past MaxFailedEmails, so the run stops at the first
                // failure over the limit; with a limit of 10 this reads "105/0/11".
                Assert.Equal("105/0/" + (BulkExport.BulkExport.MaxFailedEmails + 1), Counts(host));
                Assert.Equal(Resources.Download_Status_Stop, Ui.Get<Label>(host.Window.wizard.Controls.OfType<Progress>().Single(), "lblStatus").Text);
            });
        }

        [Fact]
        public void TheIndexNumbersTheDownloadFolders()
        {
            // With two messages per folder, the first two Increment calls land in Folder_1 and the
            // third in Folder_2.
            Index index = new Index("root", 2);
            Assert.Equal(new[] { "Folder_1", "Folder_1", "Folder_2" },
                Enumerable.Range(0, 3).Select(i => Path.GetFileName(index.Increment().FolderName)));
        }
    }
}
