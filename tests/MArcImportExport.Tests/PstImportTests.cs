/*
 * Drives the .pst import wizard end to end on the single Windows Forms thread that Ui.Run
 * provides. Each test checks the folder tree, the button states, the exported/skipped/failed
 * counts or the files written. Each test builds its source with Mail.Pst in a fresh folder, opens
 * the wizard through OpenWithPst, advances with host.Next and fills the options page through
 * SetOptions. RunImport bundles that whole path for tests that only need the result. Answers to
 * modal forms, given through Ui.ChooseFile, Ui.WhenShown or Ui.ClickWhenShown, must be armed
 * before the click that opens the form, because those calls only start a timer that polls for it.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MArcImportExport.PSTImport;
using MArcImportExport.Properties;
using Xunit;

namespace MArcImportExport.Tests
{
    public class PstImportTests
    {
        /// <summary>
        /// Two days back, so messages dated with it fall inside the range SetOptions sets, which
        /// starts a year before today, while a message dated 2001 falls outside it.
        /// </summary>
        private static readonly DateTime Recent = DateTime.Now.AddDays(-2);

        /// <summary>
        /// Mail.Pst takes a name and then alternating path and content strings. With the default
        /// options a.eml and b.eml count as exported and old.eml as skipped, giving the recurring
        /// "2/1/0"; the calendar item is counted only when calendar items are included.
        /// </summary>
        private static string SamplePst(string folder)
        {
            return Mail.Pst(folder, "mail",
                "Inbox/a.eml", Mail.Eml("First", Recent),
                "Inbox/old.eml", Mail.Eml("Old", new DateTime(2001, 1, 1)),
                "Inbox/Projects/b.eml", Mail.Eml("Second", Recent),
                "Calendar/meeting.ics", Mail.Ics("Meeting", Recent));
        }

        private static UCMasterWizardPage OpenWithPst(Host host, string pst)
        {
            UCMasterWizardPage wizard = host.Open(Resources.Tool_PSTImport);
            // ChooseFile only arms a timer that fills the next file dialog, so it must run before
            // the Add click that shows that dialog modally.
            Ui.ChooseFile(pst);
            Ui.Click(wizard, "btnAdd");
            return wizard;
        }

        /// <summary>
        /// Fills the options page: owner, destination folder, folder structure, and a date range
        /// from a year ago to now.
        /// </summary>
        private static ImportOptions SetOptions(UCMasterWizardPage wizard, string dest)
        {
            // Single throws unless exactly one ImportOptions is a direct child control of the
            // wizard.
            ImportOptions options = wizard.Controls.OfType<ImportOptions>().Single();
            options.txtOwner.Text = "owner@example.com";
            options.rbtnImportPath.Checked = true;
            options.txtPath.Text = dest;
            options.cboxFolderStructure.Checked = true;
            // The end is the picker's largest allowed value, so only the start filters: Recent
            // passes and the 2001 message does not.
            SetRange(options, DateTime.Today.AddYears(-1), options.dateTo.MaxDate);
            return options;
        }

        /// <summary>
        /// Sets each date picker and its separate time picker to the same value, so a range whose
        /// ends fall at times of day such as 10:00 reaches the wizard.
        /// </summary>
        private static void SetRange(ImportOptions options, DateTime from, DateTime to)
        {
            options.dateFrom.Value = from;
            Ui.Get<DateTimePicker>(options, "timeFrom").Value = from;
            options.dateTo.Value = to;
            Ui.Get<DateTimePicker>(options, "timeTo").Value = to;
        }

        private static string Counts(Control wizard)
        {
            // Reads the three labels in this order and joins them, so label texts 2, 1 and 0 give
            // "2/1/0".
            return string.Join("/", new[] { "lbExported", "lbSkipped", "lbFailed" }.Select(name => Ui.Get<Label>(wizard, name).Text));
        }

        /// <summary>
        /// Runs the whole wizard on a .pst and returns the counts it shows: exported/skipped/failed.
        /// </summary>
        private static string RunImport(string pst, string dest, Action<ImportOptions> configure = null)
        {
            Host host = new Host();
            UCMasterWizardPage wizard = OpenWithPst(host, pst);
            host.Next();
            ImportOptions options = SetOptions(wizard, dest);
            // configure runs after SetOptions, so it can override any choice made there, such as
            // the range or the folder-structure box.
            if (configure != null)
            {
                configure(options);
            }
            host.Next();
            // The counts are read only after the run finishes, so they are final.
            host.WaitForFinish();
            string counts = Counts(wizard);
            // Button 2 is the third host button, shown as Finish once a run ends; the window is
            // then closed.
            host.Click(2);
            host.Window.Close();
            return counts;
        }

        private static void SetFlags(ImportOptions options, bool noMark, bool ignore, bool clear)
        {
            // The answer is armed before the link is clicked, since the click opens the flag
            // dialog modally. The boxes are taken by position in the order Find walks the dialog's
            // controls, mapped in turn to noMark, ignore and clear.
            Ui.WhenShown(form => form.Text == "Advanced e-mail flag options", form =>
            {
                CheckBox[] boxes = Ui.Find<CheckBox>(form).ToArray();
                boxes[0].Checked = noMark;
                boxes[1].Checked = ignore;
                boxes[2].Checked = clear;
                Ui.Find<Button>(form).First(button => button.Text == "OK").PerformClick();
            });
            Ui.ClickLink(options, "linkLabel1");
        }

        [Fact]
        public void ImportsTheCheckedFoldersOfAPstIntoAChosenFolder()
        {
            Ui.Run(() =>
            {
                string folder = Host.NewFolder();
                string dest = Directory.CreateDirectory(Path.Combine(folder, "out")).FullName;
                Host host = new Host();
                UCMasterWizardPage wizard = OpenWithPst(host, SamplePst(folder));

                TreeView tree = Ui.Get<TreeView>(wizard, "treeViewPST");
                Assert.Equal("mail", tree.Nodes[0].Text);
                // Calendar comes before Inbox, so Nodes[0] is Calendar and Nodes[1] is Inbox, the
                // indexes the other tests rely on.
                Assert.Equal(new[] { "Calendar", "Inbox" }, tree.Nodes[0].Nodes.Cast<TreeNode>().Select(node => node.Text));
                Assert.Equal("Projects", tree.Nodes[0].Nodes[1].Nodes[0].Text);
                Assert.True(tree.Nodes[0].Nodes[1].Nodes[0].Checked);
                Assert.Equal(Color.Gray, tree.Nodes[0].Nodes[0].ForeColor);
                // Host.Buttons lists the three buttons, with "(off)" after each disabled one: Back
                // is off on this first page.
                Assert.Equal("< Back(off) Next > Cancel", host.Buttons);

                host.Next();
                SetOptions(wizard, dest);
                Assert.Equal("< Back Next > Cancel", host.Buttons);
                host.Next();
                host.WaitForFinish();

                // The greyed calendar folder stays unchecked; the old message is out of range.
                Assert.Equal("2/1/0", Counts(wizard));
                Assert.Equal("< Back(off) Next >(off) Finish", host.Buttons);
                string first = File.ReadAllText(Path.Combine(dest, "mail", "Inbox", "a.eml"));
                Assert.Contains("X-Archive-Owner: owner@example.com", first);
                Assert.Contains("Subject: First", first);
                Assert.True(File.Exists(Path.Combine(dest, "mail", "Inbox", "Projects", "b.eml")));
                // Exactly two files are written: neither old.eml nor the unchecked calendar item
                // produced one.
                Assert.Equal(2, Directory.GetFiles(dest, "*", SearchOption.AllDirectories).Length);

                // It opens the folder through the shell, which Mono can't do for folders.
                Button viewFiles = Ui.Get<Button>(wizard, "btnViewFiles");
                Assert.True(viewFiles.Visible && viewFiles.Enabled);

                // Clicking Finish ends the wizard, which leaves the window's wizard field null.
                host.Click(2);
                Assert.Null(host.Window.wizard);
            });
        }

        [Fact]
        public void AFailingPstIsReportedAndTheNextOneStillImports()
        {
            Ui.Run(() =>
            {
                string folder = Host.NewFolder();
                string dest = Directory.CreateDirectory(Path.Combine(folder, "out")).FullName;
                // This .pst is added first and deleted just before the run, so it cannot be read
                // when its turn comes.
                string gone = Mail.Pst(folder, "gone", "Inbox/x.eml", Mail.Eml("Gone", Recent));
                Host host = new Host();
                UCMasterWizardPage wizard = OpenWithPst(host, gone);
                Ui.ChooseFile(SamplePst(folder));
                Ui.Click(wizard, "btnAdd");
                File.Delete(gone);
                host.Next();
                SetOptions(wizard, dest);
                // Armed before Next because the error box appears during the run; shown() returns
                // the texts the box held.
                Func<string> shown = Ui.ClickWhenShown("OK");
                host.Next();
                host.WaitForFinish();

                // The counts are those of the sample alone, with 0 failed, so the missing file is
                // reported only through the message box.
                Assert.Equal("2/1/0", Counts(wizard));
                Assert.Contains("gone.pst", shown());
            });
        }

        [Fact]
        public void RemovingTheOnlyPstDisablesNextAndReleasesTheFile()
        {
            Ui.Run(() =>
            {
                string pst = SamplePst(Host.NewFolder());
                Host host = new Host();
                UCMasterWizardPage wizard = OpenWithPst(host, pst);
                TreeView tree = Ui.Get<TreeView>(wizard, "treeViewPST");
                // The .pst's root node is selected before Remove is clicked.
                tree.SelectedNode = tree.Nodes[0];
                Ui.Click(wizard, "btnRemove");

                Assert.Empty(tree.Nodes);
                Assert.Equal("< Back(off) Next >(off) Cancel", host.Buttons);
                File.Delete(pst);
            });
        }

        [Fact]
        public void ACheckChangeMadeWithCtrlSpreadsToTheSubFolders()
        {
            Ui.Run(() =>
            {
                Host host = new Host();
                UCMasterWizardPage wizard = OpenWithPst(host, SamplePst(Host.NewFolder()));
                TreeNode inbox = Ui.Get<TreeView>(wizard, "treeViewPST").Nodes[0].Nodes[1];
                TreeNode projects = inbox.Nodes[0];

                // A plain uncheck leaves Projects checked; only a change made while Ctrl is held
                // spreads to the sub-folders, in both directions.
                inbox.Checked = false;
                Assert.True(projects.Checked);
                inbox.Checked = true;
                // HoldCtrl presses Ctrl through xdotool and waits until Control.ModifierKeys
                // reports it before the change runs.
                Ui.HoldCtrl(host.Window, () => inbox.Checked = false);
                Assert.False(projects.Checked);
                Ui.HoldCtrl(host.Window, () => inbox.Checked = true);
                Assert.True(projects.Checked);
            });
        }

        [Fact]
        public void IncludingCalendarItemsChecksTheirFoldersAndImportsThem()
        {
            Ui.Run(() =>
            {
                string folder = Host.NewFolder();
                string dest = Directory.CreateDirectory(Path.Combine(folder, "out")).FullName;
                string counts = RunImport(SamplePst(folder), dest, options =>
                {
                    // options.Parent is the wizard, whose controls also hold the PSTSelection
                    // page, so its calendar box can be changed from the options step.
                    PSTSelection selection = options.Parent.Controls.OfType<PSTSelection>().Single();
                    TreeNode calendar = Ui.Get<TreeView>(selection, "treeViewPST").Nodes[0].Nodes[0];
                    selection.chkExportCalItems.Checked = true;
                    // Checking the box turns the calendar node from Gray to Black and checks it.
                    Assert.Equal(Color.Black, calendar.ForeColor);
                    Assert.True(calendar.Checked);
                });

                // The meeting now exports too: 3 exported, with old.eml still skipped.
                Assert.Equal("3/1/0", counts);
                // The .ics item is written under an .eml name.
                Assert.Contains("Subject: Meeting", File.ReadAllText(Path.Combine(dest, "mail", "Calendar", "meeting.eml")));
            });
        }

        [Fact]
        public void ImportsIntoThePickupFolderWhenTheServiceHasOne()
        {
            Ui.Run(() =>
            {
                string folder = Host.NewFolder();
                // The folder configured under that key; the files must land there rather than in
                // the path passed as dest.
                string pickup = Host.ConfiguredFolder("MAISPickupFolder");
                string counts = RunImport(SamplePst(folder), folder, options =>
                {
                    Assert.True(options.rbtnImportArchiver.Enabled);
                    options.rbtnImportArchiver.Checked = true;
                });

                Assert.Equal("2/1/0", counts);
                Assert.True(File.Exists(Path.Combine(pickup, "mail", "Inbox", "a.eml")));
            });
        }

        [Fact]
        public void TheDateRangeIncludesBothEnds()
        {
            Ui.Run(() =>
            {
                string folder = Host.NewFolder();
                // before.eml and after.eml lie one second outside the range, first.eml and
                // last.eml exactly on its ends.
                DateTime from = new DateTime(2024, 3, 1, 10, 0, 0);
                DateTime to = new DateTime(2024, 3, 2, 18, 0, 0);
                string pst = Mail.Pst(folder, "range",
                    "before.eml", Mail.Eml("Before", from.AddSeconds(-1)),
                    "first.eml", Mail.Eml("First", from),
                    "last.eml", Mail.Eml("Last", to),
                    "after.eml", Mail.Eml("After", to.AddSeconds(1)));

                string counts = RunImport(pst, folder, options => SetRange(options, from, to));

                // Both boundary messages export and the two outside are skipped: 2/2/0.
                Assert.Equal("2/2/0", counts);
                // Items given without a folder path land directly under the .pst's own folder,
                // here "range".
                Assert.Equal(new[] { "first.eml", "last.eml" }, Directory.GetFiles(Path.Combine(folder, "range")).Select(Path.GetFileName).OrderBy(name => name));
            });
        }

        [Fact]
        public void ProcessedMarksSkipLaterImportsUnlessTheFlagOptionsSayOtherwise()
        {
            Ui.Run(() =>
            {
                string folder = Host.NewFolder();
                string pst = SamplePst(folder);
                // Each run writes into a new folder, so files written by an earlier run cannot
                // affect a later one.
                Func<string> dest = () => Directory.CreateDirectory(Path.Combine(folder, Guid.NewGuid().ToString("N"))).FullName;

                // The first run exports two; the second then skips all three, the two exported
                // before plus old.eml.
                Assert.Equal("2/1/0", RunImport(pst, dest()));
                // Marked: skipped now.
                Assert.Equal("0/3/0", RunImport(pst, dest()));
                // Ignore the marks, and leave no new ones.
                Assert.Equal("2/1/0", RunImport(pst, dest(), options => SetFlags(options, true, true, false)));
                // Clear the marks first, and mark again.
                Assert.Equal("2/1/0", RunImport(pst, dest(), options => SetFlags(options, false, false, true)));
                // The clearing run marked the messages again, so default flags skip all three once
                // more.
                Assert.Equal("0/3/0", RunImport(pst, dest(), options => SetFlags(options, false, false, false)));
            });
        }

        [Fact]
        public void WithoutFolderStructureTheMessagesLandFlat()
        {
            Ui.Run(() =>
            {
                string folder = Host.NewFolder();
                string dest = Directory.CreateDirectory(Path.Combine(folder, "out")).FullName;

                // With the box cleared, a.eml and b.eml sit directly in dest, with no mail or
                // Inbox folders between.
                RunImport(SamplePst(folder), dest, options => options.cboxFolderStructure.Checked = false);

                Assert.Equal(new[] { "a.eml", "b.eml" }, Directory.GetFiles(dest).Select(Path.GetFileName).OrderBy(name => name));
            });
        }

        [Fact]
        public void SwitchingBetweenThePickupAndAnEmptyFolderOptionRevalidates()
        {
            Ui.Run(() =>
            {
                Host host = new Host();
                UCMasterWizardPage wizard = OpenWithPst(host, SamplePst(Host.NewFolder()));
                host.Next();
                // An empty path with the path option chosen leaves Next disabled.
                ImportOptions options = SetOptions(wizard, "");
                Assert.Equal("< Back Next >(off) Cancel", host.Buttons);

                // Choosing the pickup option enables Next without a path, and choosing the path
                // option again disables it.
                options.rbtnImportArchiver.Checked = true;
                Assert.Equal("< Back Next > Cancel", host.Buttons);
                options.rbtnImportPath.Checked = true;
                Assert.Equal("< Back Next >(off) Cancel", host.Buttons);
            });
        }

        /// <summary>
        /// Each index yields a path and a content string, so 0 gives "Inbox/m0.eml" holding
        /// "Message 0", for count messages in all.
        /// </summary>
        private static string ManyMessages(string folder, int count)
        {
            return Mail.Pst(folder, "many", Enumerable.Range(0, count)
                .SelectMany(i => new[] { "Inbox/m" + i + ".eml", Mail.Eml("Message " + i, Recent) }).ToArray());
        }

        [Fact]
        public void CancelPausesTheRunWhileItAsksAndResumesOnNo()
        {
            Ui.Run(() =>
            {
                string folder = Host.NewFolder();
                Host host = new Host();
                UCMasterWizardPage wizard = OpenWithPst(host, ManyMessages(folder, 300));
                host.Next();
                SetOptions(wizard, folder);
                host.Next();

                Label paused = Ui.Get<Label>(wizard, "lbPause");
                // Cancel can pause only a run that has begun.
                Ui.WaitFor(() => Ui.Get<Label>(wizard, "lbExported").Text != "0");
                bool sawPause = false;
                // The No answer records whether the pause label was visible while the question was
                // up, then clicks No.
                Ui.ClickWhenShown("No", () => sawPause = paused.Visible);
                // During a run the third button is Cancel.
                host.Click(2);
                Assert.True(sawPause);
                Ui.WaitFor(() => !paused.Visible);

                host.WaitForFinish();
                // Answering No resumes the run with nothing lost: all 300 messages export.
                Assert.Equal("300/0/0", Counts(wizard));
            });
        }

        [Fact]
        public void CancellingStopsTheRunAndEndsTheWizard()
        {
            Ui.Run(() =>
            {
                string folder = Host.NewFolder();
                string dest = Directory.CreateDirectory(Path.Combine(folder, "out")).FullName;
                Host host = new Host();
                UCMasterWizardPage wizard = OpenWithPst(host, ManyMessages(folder, 300));
                host.Next();
                SetOptions(wizard, dest);
                host.Next();

                // Yes is armed before Cancel so the confirmation is answered and the run stops.
                Ui.ClickWhenShown("Yes");
                host.Click(2);
                Assert.Null(host.Window.wizard);
                // The file count taken right after cancelling must still hold after 500 ms of
                // pumping, so no files are written once the wizard has ended.
                int written = Directory.GetFiles(dest, "*", SearchOption.AllDirectories).Length;
                Ui.Pump(500);

                // Fewer than all 300 messages were written.
                Assert.InRange(written, 0, 299);
                Assert.Equal(written, Directory.GetFiles(dest, "*", SearchOption.AllDirectories).Length);
            });
        }
    }
}
