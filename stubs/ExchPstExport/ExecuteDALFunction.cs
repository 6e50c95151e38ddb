// Part of the ExchPstExport stand-in (see StandIn.cs).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using MimeKit;

namespace ExchPstExport
{
    public static class ExecuteDALFunction
    {
        private const string PausedMessage = "The import is paused.";

        public static EEWizDAL CreatePSTMAPIDal(string pstPath)
        {
            return new EEWizDAL(new ZipStore(pstPath));
        }

        /// <summary>
        /// The current user's mailbox needs no password; with exchange2013 the mailbox's own
        /// password is checked.
        /// </summary>
        public static EEWizDAL CreateExchangeMAPIDal(string email, string serverName, string userGuid, bool publicFolders, bool exchange2013, string password)
        {
            if (exchange2013)
            {
                ExchangeFolder.LogOn(email, password);
            }
            return new EEWizDAL(ExchangeFolder.Open(email, publicFolders));
        }

        public static EEWizDAL CreateExchangeWebDAVDal(string userName, string password, string email, string userGuid, string serverUrl, string mailNickname, bool secondAttempt, bool publicFolders)
        {
            ExchangeFolder.LogOn(userName, password);
            return new EEWizDAL(ExchangeFolder.Open(email, publicFolders));
        }

        public static EEWizDAL CreateExchangeEWSDal(string userName, string password, string email, string userGuid, bool publicFolders)
        {
            ExchangeFolder.LogOn(userName, password);
            return new EEWizDAL(ExchangeFolder.Open(email, publicFolders));
        }

        public static EEWizDAL CreateExchangeEWSDal(string userName, string password, string email, string userGuid, bool publicFolders, string serverUrl)
        {
            return CreateExchangeEWSDal(userName, password, email, userGuid, publicFolders);
        }

        /// <summary>
        /// One node a folder, tagged with its Tree; calendar folders are greyed when excluded.
        /// </summary>
        public static TreeNode BuildTree(Tree root, bool excludeCalendar)
        {
            TreeNode node = new TreeNode(root.Name);
            node.Tag = root;
            if (excludeCalendar && root.ID.StartsWith("C_"))
            {
                node.ForeColor = Color.Gray;
            }
            foreach (Tree child in root.nodes)
            {
                node.Nodes.Add(BuildTree(child, excludeCalendar));
            }
            return node;
        }

        /// <summary>
        /// Lets the user pick mailboxes of the directory; throws ApplicationException on Cancel.
        /// </summary>
        public static void AddMailbox(Form owner, out ExchangeData[] list)
        {
            ExchangeData[] users = ADHelper.GetAllMailUsers();
            using (Form picker = new Form())
            using (ListBox mailboxes = new ListBox())
            {
                picker.Text = "Select mailboxes";
                picker.StartPosition = FormStartPosition.CenterParent;
                picker.ClientSize = new Size(320, 260);
                picker.MinimizeBox = picker.MaximizeBox = false;
                mailboxes.SelectionMode = SelectionMode.MultiExtended;
                mailboxes.SetBounds(10, 10, 300, 205);
                mailboxes.Items.AddRange(users.Select(user => user.email).ToArray());
                picker.Controls.Add(mailboxes);
                picker.AcceptButton = AddButton(picker, "OK", 150, DialogResult.OK);
                picker.CancelButton = AddButton(picker, "Cancel", 235, DialogResult.Cancel);
                if (picker.ShowDialog(owner) != DialogResult.OK)
                {
                    throw new ApplicationException("No mailbox was selected.");
                }
                list = mailboxes.SelectedIndices.Cast<int>().Select(index => users[index]).ToArray();
            }
        }

        internal static Button AddButton(Form form, string text, int left, DialogResult result)
        {
            Button button = new Button();
            button.Text = text;
            button.DialogResult = result;
            button.SetBounds(left, form.ClientSize.Height - 35, 75, 25);
            form.Controls.Add(button);
            return button;
        }

        /// <summary>
        /// Imports the items of the checked folders that belong to this DAL into destFolder as .eml
        /// files, honouring the date range, the processed marks, the calendar option and the pause
        /// and stop flags of the run.
        /// </summary>
        public static void ProcessEmails(List<Tree> trees, string destFolder, DateTime fromUtc, DateTime toUtc, string owner, bool skipOwnership,
            string organization, EEWizDAL dal, bool clearEmailFlag, bool createFolder, Form mainForm, ProcessEmails processEmails)
        {
            Status status = processEmails.status_counter;
            List<Tree> folders = dal.Root == null ? new List<Tree>() : dal.Root.All().Where(trees.Contains).ToList();
            List<string> paths = dal.Store.List();
            HashSet<string> marks = dal.Store.ReadMarks(paths);
            int markCount = marks.Count;
            try
            {
                if (clearEmailFlag)
                {
                    OnUIThread(mainForm, () => processEmails.UpdateProgressClearFlag());
                    marks.RemoveWhere(item => folders.Any(folder => ItemStore.FolderOf(item) == folder.Path));
                    dal.Store.WriteMarks(marks);
                    markCount = marks.Count;
                }
                foreach (Tree folder in folders)
                {
                    OnUIThread(mainForm, () => processEmails.UpdateProcessStartFolder(folder));
                    status.FolderProgress = 0;
                    foreach (string item in paths.Where(path => ItemStore.IsItem(path) && ItemStore.FolderOf(path) == folder.Path))
                    {
                        if (!WaitWhilePaused(processEmails, dal, mainForm))
                        {
                            return;
                        }
                        string subject = string.Empty;
                        try
                        {
                            bool calendar = ItemStore.IsCalendarItem(item);
                            MimeMessage message = ReadItem(dal.Store.Read(item), calendar);
                            subject = message.Subject;
                            DateTime date = message.Date.UtcDateTime;
                            if ((calendar && !processEmails.ExportCalendarItems) || (marks.Contains(item) && !processEmails.EmailFlagIgnore) ||
                                date < fromUtc || date > toUtc)
                            {
                                status.Skipped++;
                            }
                            else
                            {
                                if (skipOwnership)
                                {
                                    message.Headers.Insert(0, "X-Archive-Owner", owner ?? string.Empty);
                                    if (!string.IsNullOrEmpty(organization))
                                    {
                                        message.Headers.Insert(1, "X-Archive-Organization", organization);
                                    }
                                }
                                string target = destFolder;
                                if (createFolder)
                                {
                                    target = Path.Combine(new[] { destFolder, SafeName(dal.Store.Name) }
                                        .Concat(folder.Path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).Select(SafeName)).ToArray());
                                }
                                Directory.CreateDirectory(target);
                                message.WriteTo(UniqueFile(target, Path.GetFileNameWithoutExtension(item)));
                                status.Processed++;
                                if (!processEmails.EmailFlagNoMark)
                                {
                                    marks.Add(item);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            ExportDebugOut.Error("Failed to import " + item + ": " + ex.Message);
                            status.Failed++;
                        }
                        status.FolderProgress++;
                        processEmails.UpdateProgressEmail(subject);
                    }
                }
            }
            finally
            {
                if (marks.Count != markCount)
                {
                    dal.Store.WriteMarks(marks);
                }
                OnUIThread(mainForm, () => processEmails.UpdateProgressComplete());
            }
        }

        /// <summary>
        /// Returns false when the run is to stop; while it is paused, shows so and waits.
        /// </summary>
        private static bool WaitWhilePaused(ProcessEmails processEmails, EEWizDAL dal, Form mainForm)
        {
            bool paused = false;
            while (processEmails.wps.Pause && !processEmails.wps.Stop && !dal.Stopped)
            {
                if (!paused)
                {
                    paused = true;
                    OnUIThread(mainForm, () => processEmails.UpdateProcessStopMessage(PausedMessage));
                }
                Thread.Sleep(100);
            }
            if (paused)
            {
                OnUIThread(mainForm, () => processEmails.UpdateProcessStopMessage(string.Empty));
            }
            return !processEmails.wps.Stop && !dal.Stopped;
        }

        private static void OnUIThread(Form mainForm, Action callback)
        {
            if (mainForm != null && mainForm.InvokeRequired)
            {
                mainForm.Invoke(callback);
            }
            else
            {
                callback();
            }
        }

        /// <summary>
        /// An .eml item as it is; a calendar item as a message that carries it.
        /// </summary>
        private static MimeMessage ReadItem(byte[] data, bool calendar)
        {
            if (!calendar)
            {
                return MimeMessage.Load(new MemoryStream(data));
            }
            string text = Encoding.UTF8.GetString(data);
            MimeMessage message = new MimeMessage();
            message.Subject = CalendarValue(text, "SUMMARY") ?? string.Empty;
            message.Date = ParseCalendarDate(CalendarValue(text, "DTSTART"));
            message.Body = new TextPart("calendar") { Text = text };
            return message;
        }

        private static string CalendarValue(string text, string name)
        {
            foreach (string line in text.Split('\n'))
            {
                if (line.StartsWith(name + ":", StringComparison.OrdinalIgnoreCase) || line.StartsWith(name + ";", StringComparison.OrdinalIgnoreCase))
                {
                    return line.Substring(line.IndexOf(':') + 1).Trim();
                }
            }
            return null;
        }

        private static DateTimeOffset ParseCalendarDate(string value)
        {
            DateTime date;
            if (value != null && DateTime.TryParseExact(value.TrimEnd('Z'), new[] { "yyyyMMdd'T'HHmmss", "yyyyMMdd" }, CultureInfo.InvariantCulture,
                value.EndsWith("Z") ? DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal : DateTimeStyles.AssumeLocal, out date))
            {
                return new DateTimeOffset(date.ToUniversalTime());
            }
            return DateTimeOffset.MinValue;
        }

        private static string SafeName(string name)
        {
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                name = name.Replace(c, '_');
            }
            return name;
        }

        private static string UniqueFile(string folder, string name)
        {
            string file = Path.Combine(folder, name + ".eml");
            for (int n = 2; File.Exists(file); n++)
            {
                file = Path.Combine(folder, name + "_" + n + ".eml");
            }
            return file;
        }
    }
}
