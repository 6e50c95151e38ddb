/*
 * Tests the bulk export wizard's connect step and its simple and mailbox search pages, and
 * provides the helpers the other bulk export test classes import through using static. Connect
 * opens the tool, fills the URL and account, clicks Verify and polls until the status reads OK or
 * Failed. OpenSearch builds on it to reach a chosen search page, and Find, Column, PickUsers,
 * SortBy and TurnToSecondPage then drive that page. Modal pickers are handled by registering a
 * WhenShown callback before the click that opens them. Where WinForms has no public way to fire an
 * event or read a value, Raise and reflection call protected On… methods or read private fields.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using MArcImportExport.BulkExport;
using MArcImportExport.Properties;
using Xunit;

namespace MArcImportExport.Tests
{
    /// <summary>
    /// Shares the collection's ArchiveServer fixture with the other bulk export test classes, which
    /// run one after another.
    /// </summary>
    [Collection("archive server")]
    public class BulkExportSearchTests
    {
        private readonly ArchiveServer server;

        public BulkExportSearchTests(ArchiveServer server)
        {
            this.server = server;
        }

        /// <summary>
        /// Opens the bulk export wizard and verifies the connection, as the current account or
        /// another one; returns the verify status text.
        /// </summary>
        internal static string Connect(Host host, string url, string user = null, string password = null)
        {
            // Single requires the opened tool to hold exactly one ConnectForm.
            ConnectForm wizard = host.Open(Resources.Tool_BulkExport).Controls.OfType<ConnectForm>().Single();
            Ui.Get<ComboBox>(wizard, "cmbURL").Text = url;
            // A null user picks the current account and leaves the credential boxes untouched;
            // otherwise both are typed in.
            Ui.Get<RadioButton>(wizard, user == null ? "rdbCurrentUserAccount" : "rdbAnotherUserAccount").Checked = true;
            if (user != null)
            {
                Ui.Get<TextBox>(wizard, "txtUsername").Text = user;
                Ui.Get<TextBox>(wizard, "txtPassword").Text = password;
            }
            Label status = Ui.Get<Label>(wizard, "lblVerify");
            Ui.Click(wizard, "btnVerify");
            // Verify works in the background, so the status is polled until it settles on OK or
            // Failed.
            Ui.WaitFor(() => status.Text == Resources.OK || status.Text == Resources.Failed);
            return status.Text;
        }

        /// <summary>
        /// Connects as the current account and goes to the page of the chosen search type.
        /// </summary>
        internal static T OpenSearch<T>(Host host, string url, string searchRadio) where T : Control
        {
            // Asserting OK here stops any caller at a failed connection instead of on a later
            // page.
            Assert.Equal(Resources.OK, Connect(host, url));
            host.Next();
            Ui.Get<RadioButton>(host.Window.wizard, searchRadio).Checked = true;
            // Two Next clicks: from connect to the choice of search type, then, after the radio is
            // set, to the search page itself.
            host.Next();
            return host.Window.wizard.Controls.OfType<T>().Single();
        }

        internal static void Find(Control page)
        {
            Button find = Ui.Get<Button>(page, "btnFind");
            Label result = Ui.Get<Label>(page, "lblResult");
            find.PerformClick();
            // Searching runs in the background; it counts as finished once Find is enabled again
            // and the result label no longer shows the searching text.
            Ui.WaitFor(() => find.Enabled && result.Text != Resources.Searching);
        }

        internal static string[] Column(Control page, int index)
        {
            // Convert.ToString turns null cell values into empty strings; index 2 is the subject
            // column, after the MessageID and DatabaseID columns.
            return Ui.Get<DataGridView>(page, "dgvResults").Rows.Cast<DataGridViewRow>().Select(row => Convert.ToString(row.Cells[index].Value)).ToArray();
        }

        /// <summary>
        /// Picks users in the user picker the button opens.
        /// </summary>
        internal static void PickUsers(Control page, string button, params string[] names)
        {
            // Every grid row's selection is set, so only the named users are added and names
            // missing from the grid are silently skipped; the condition waits for the grid to load
            // before that.
            Ui.WhenShown(form => form is FrmUsers, form =>
            {
                DataGridView users = Ui.Get<DataGridView>(form, "dgvUsers");
                users.ClearSelection();
                foreach (DataGridViewRow row in users.Rows)
                {
                    row.Selected = names.Contains(Convert.ToString(row.Cells["DisplayName"].Value));
                }
                Ui.Click(form, "btnAdd");
                Ui.Click(form, "btnOk");
            }, () => Application.OpenForms.OfType<FrmUsers>().Any(form => Ui.Get<DataGridView>(form, "dgvUsers").Rows.Count > 0));
            Ui.Click(page, button);
        }

        private static void Raise(Control control, string method, EventArgs e)
        {
            // Looks up the non-public instance method whose single parameter is e's runtime type;
            // a missing match gives null and a NullReferenceException, and errors inside it come
            // out as TargetInvocationException.
            control.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { e.GetType() }, null).Invoke(control, new object[] { e });
        }

        internal static void SortBy(Control page, int column)
        {
            // Row index -1 marks a header click; a left single click on the header sorts by that
            // column.
            Raise(Ui.Get<DataGridView>(page, "dgvResults"), "OnColumnHeaderMouseClick",
                new DataGridViewCellMouseEventArgs(column, -1, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)));
            Button find = Ui.Get<Button>(page, "btnFind");
            // Sorting asks the server again, so this waits for the same end-of-search signal that
            // Find uses.
            Ui.WaitFor(() => find.Enabled && Ui.Get<Label>(page, "lblResult").Text != Resources.Searching);
        }

        private static void TurnToSecondPage(Control page)
        {
            // First throws if the navigator shows no link labelled "2".
            LinkLabel second = Ui.Find<LinkLabel>(Ui.Get<PageNavigator>(page, "pageNavResults")).First(link => link.Text == "2");
            // OnLinkClicked is protected, so it is invoked by reflection with the link's first
            // Link.
            typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(second, new object[] { new LinkLabelLinkClickedEventArgs(second.Links[0]) });
        }

        [Fact]
        public void ConnectsAsTheCurrentAccountAndKeepsTheUrl()
        {
            Ui.Run(() =>
            {
                Host host = new Host();
                Assert.Equal(Resources.OK, Connect(host, server.Url));
                Assert.Equal("< Back(off) Next > Cancel", host.Buttons);
                // A verified URL is saved both to the URL list and as the latest URL.
                Assert.Contains(server.Url, host.Window.wizard.Settings.BETConnectFormURLList.ListOfUrls);
                Assert.Equal(server.Url, host.Window.wizard.Settings.BETConnectFormURLList.LatestURL);

                // An edit of the URL while a check runs leaves Verify off until the check ends.
                ConnectForm page = host.Window.wizard.Controls.OfType<ConnectForm>().Single();
                Button verify = Ui.Get<Button>(page, "btnVerify");
                verify.PerformClick();
                // The URL is edited while the check started above is still running.
                Ui.Get<ComboBox>(page, "cmbURL").Text = server.Url + "/";
                Assert.False(verify.Enabled);
                Ui.WaitFor(() => verify.Enabled);
            });
        }

        [Fact]
        public void AnotherAccountIsCheckedByTheServer()
        {
            Ui.Run(() =>
            {
                // A domain-qualified account with its right password is accepted.
                Assert.Equal(Resources.OK, Connect(new Host(), server.Url, @"EXAMPLE\bob", "secretB"));

                Func<string> refused = Ui.ClickWhenShown("OK");
                Assert.Equal(Resources.Failed, Connect(new Host(), server.Url, @"EXAMPLE\bob", "wrong"));
                // A wrong password gives Failed and a message asking for credentials.
                Assert.Contains(Resources.CredentialsRequired, refused());

                Func<string> unreachable = Ui.ClickWhenShown("OK");
                // Nothing listens on port 1, so the check fails; only the presence of a message is
                // asserted, not its text.
                Assert.Equal(Resources.Failed, Connect(new Host(), "http://127.0.0.1:1"));
                Assert.NotNull(unreachable());

                // A plain name checked after a domain-qualified one is sent without that domain.
                Host host = new Host();
                Assert.Equal(Resources.OK, Connect(host, server.Url, @"EXAMPLE\bob", "secretB"));
                ConnectForm page = host.Window.wizard.Controls.OfType<ConnectForm>().Single();
                Ui.Get<TextBox>(page, "txtUsername").Text = "carol";
                Ui.Get<TextBox>(page, "txtPassword").Text = "secretC";
                Ui.Click(page, "btnVerify");
                // Domain is read right after the click, before the check ends, then the test waits
                // so no check is left running.
                Assert.Equal(string.Empty, page.BulkExporter.ConnectionDetails.Domain);
                Ui.WaitFor(() => Ui.Get<Button>(page, "btnVerify").Enabled);
            });
        }

        [Fact]
        public void AStoreListTheServerCannotGiveIsReported()
        {
            Ui.Run(() =>
            {
                Advanced page;
                // The server is disposed before the store picker is opened, so the request for the
                // store list fails.
                using (ArchiveServer stopped = new ArchiveServer())
                {
                    page = OpenSearch<Advanced>(new Host(), stopped.Url, "rdbAdvSearch");
                }
                string caption = null;
                // The first handler catches any form other than the store picker, keeps its
                // caption and closes it; the second types a filter and cancels once the filter box
                // is enabled.
                Ui.WhenShown(form => !(form is FrmArchiveStores), form => { caption = form.Text; form.Close(); });
                Ui.WhenShown(form => form is FrmArchiveStores, form =>
                {
                    Ui.Get<TextBox>(form, "txtFilter").Text = "Main";
                    Ui.Click(form, "btnCancel");
                }, () => Application.OpenForms.OfType<FrmArchiveStores>().Any(form => Ui.Get<TextBox>(form, "txtFilter").Enabled));
                Ui.Get<RadioButton>(page, "rbSelectiveArchiveStores").Checked = true;
                Ui.ClickLink(page, "lblArchiveStores");
                // The error box is captioned with the application's own title.
                Assert.Equal(Resources.FrmImportExport, caption);
            });
        }

        [Fact]
        public void SimpleSearchFindsAttachmentTextAndShowsDisplayNames()
        {
            Ui.Run(() =>
            {
                Host host = new Host();
                SimpleSearch page = OpenSearch<SimpleSearch>(host, server.Url, "rdbSimpleSearch");
                Ui.Get<TextBox>(page, "txtSearch").Text = "forecast";
                Find(page);

                Assert.Equal(string.Format(Resources.Result, 1), Ui.Get<Label>(page, "lblResult").Text);
                DataGridView grid = Ui.Get<DataGridView>(page, "dgvResults");
                // Column names in order; only the subject, sender, recipients, date and size
                // columns use localized names.
                Assert.Equal(new[] { "MessageID", "DatabaseID", Resources.BET_Subject, Resources.BET_Sender, Resources.BET_Recipients, Resources.BET_Date, Resources.BET_Size, "ItemType" },
                    grid.Columns.Cast<DataGridViewColumn>().Select(column => column.Name));
                Assert.Equal(new[] { "alice/Inbox/a1.eml", "Main", "Budget review", "Bob Jones", "Alice Smith" },
                    grid.Rows[0].Cells.Cast<DataGridViewCell>().Take(5).Select(cell => Convert.ToString(cell.Value)));
                // The sender cell shows the display name, and its tooltip adds the address.
                Assert.Equal("Bob Jones <bob@example.com>", grid.Rows[0].Cells[3].ToolTipText);
                Assert.False(grid.Columns["MessageID"].Visible);
                Assert.Equal("< Back Next > Cancel", host.Buttons);
            });
        }

        [Fact]
        public void SimpleSearchCanBeRestrictedToMailboxesPickedByName()
        {
            Ui.Run(() =>
            {
                SimpleSearch page = OpenSearch<SimpleSearch>(new Host(), server.Url, "rdbSimpleSearch");
                Ui.Get<TextBox>(page, "txtSearch").Text = "pizza";
                Ui.Get<CheckBox>(page, "chkRestrictMailbox").Checked = true;
                PickUsers(page, "btnMailboxBrowse", "Alice Smith");
                // Picked mailboxes show as quoted names each followed by "; ".
                Assert.Equal("'Alice Smith'; ", Ui.Get<TextBox>(page, "txtMailbox").Text);
                Find(page);
                // Alice's mailbox holds no "pizza" message.
                Assert.Equal(Resources.NoResult, Ui.Get<Label>(page, "lblResult").Text);

                PickUsers(page, "btnMailboxBrowse", "Bob Jones");
                Find(page);
                Assert.Equal(new[] { "Lunch" }, Column(page, 2));
            });
        }

        [Fact]
        public void ANewSearchMadeOnPageTwoStartsAtItsFirstHit()
        {
            Ui.Run(() =>
            {
                SimpleSearch page = OpenSearch<SimpleSearch>(new Host(), server.Url, "rdbSimpleSearch");
                Ui.Get<TextBox>(page, "txtSearch").Text = "short";
                Find(page);
                TurnToSecondPage(page);
                // "short" needs more than one page, and its second page holds five rows.
                Ui.WaitFor(() => Column(page, 2).Length == 5);

                Ui.Get<TextBox>(page, "txtSearch").Text = "pizza";
                Find(page);
                // The new search shows Lunch on its first page instead of asking for page two of
                // the new results.
                Assert.Equal(new[] { "Lunch" }, Column(page, 2));
            });
        }

        [Fact]
        public void MailboxSearchPagesAndSortsAllItemsOfTheMailbox()
        {
            Ui.Run(() =>
            {
                Control page = OpenSearch<MailBox>(new Host(), server.Url, "rdbMailboxSearch");
                PickUsers(page, "btnMailbox", "Carol White");
                Find(page);

                Assert.Equal(string.Format(Resources.Result, 105), Ui.Get<Label>(page, "lblResult").Text);
                // Newest first: the notes were sent an hour apart.
                Assert.Equal(100, Column(page, 2).Length);
                Assert.Equal("Note 105", Column(page, 2)[0]);
                PageNavigator pages = Ui.Get<PageNavigator>(page, "pageNavResults");
                // 105 hits at 100 rows a page give two pages.
                Assert.Equal(2, pages.Pages);

                // Sorting asks the server, over all pages: by subject ascending, then descending.
                SortBy(page, 2);
                // Subjects sort as text: ascending puts "Note 1" first, and descending puts "Note
                // 99" first since "9" sorts after "1".
                Assert.Equal("Note 1", Column(page, 2)[0]);
                SortBy(page, 2);
                Assert.Equal("Note 99", Column(page, 2)[0]);

                TurnToSecondPage(page);
                Ui.WaitFor(() => Column(page, 2).Length == 5);
                // The last five of the descending text order, with "Note 10" before "Note 1".
                Assert.Equal(new[] { "Note 102", "Note 101", "Note 100", "Note 10", "Note 1" }, Column(page, 2));

                // Other mailboxes chosen on page 2: the new search starts at its first page.
                PickUsers(page, "btnMailbox", "Carol White", "Alice Smith");
                Find(page);
                // Page one of the two-mailbox search is full again.
                Assert.Equal(100, Column(page, 2).Length);
            });
        }

        [Fact]
        public void CancelInTheUserPickerUndoesOnlyThatVisit()
        {
            Ui.Run(() =>
            {
                Control page = OpenSearch<MailBox>(new Host(), server.Url, "rdbMailboxSearch");
                PickUsers(page, "btnMailbox", "Bob Jones");
                string afterDelete = null;
                Ui.WhenShown(form => form is FrmUsers, form =>
                {
                    DataGridView users = Ui.Get<DataGridView>(form, "dgvUsers");
                    users.ClearSelection();

                    // Alice is added, then deleted from the text box, then the visit is cancelled.
                    users.Rows.Cast<DataGridViewRow>().First(row => Convert.ToString(row.Cells["DisplayName"].Value) == "Alice Smith").Selected = true;
                    Ui.Click(form, "btnAdd");
                    TextBoxBase chosen = Ui.Get<TextBoxBase>(form, "txtUsers");
                    // The whole quoted entry is selected so Delete removes Alice from the chosen
                    // text.
                    chosen.Select(chosen.Text.IndexOf("'Alice"), "'Alice Smith'".Length);
                    Raise(chosen, "OnKeyDown", new KeyEventArgs(Keys.Delete));
                    afterDelete = chosen.Text;
                    Ui.Click(form, "btnCancel");
                }, () => Application.OpenForms.OfType<FrmUsers>().Any(form => Ui.Get<DataGridView>(form, "dgvUsers").Rows.Count > 0));
                Ui.Click(page, "btnMailbox");

                // Only Bob, who was kept from the earlier visit, remains after Delete, and Cancel
                // leaves him chosen.
                Assert.Equal("'Bob Jones'; ", afterDelete);
                Find(page);
                Assert.Equal(new[] { "Lunch" }, Column(page, 2));
            });
        }

        /// <summary>
        /// The title and text of the tooltip a page set on a control.
        /// </summary>
        private static string ToolTipOf(Control control)
        {
            // Gets the key of the MouseEnter event and the control's private event list; ToolTip
            // objects among that event's handlers are the tooltips set on the control, and Last
            // takes the most recently hooked one.
            object key = typeof(Control).GetField("MouseEnterEvent", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            EventHandlerList events = (EventHandlerList)typeof(Component).GetProperty("Events", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(control);
            ToolTip tip = events[key].GetInvocationList().Select(handler => handler.Target).OfType<ToolTip>().Last();
            return tip.ToolTipTitle + ": " + tip.GetToolTip(control);
        }

        [Fact]
        public void ClickingAChosenMailboxShowsItsAccount()
        {
            Ui.Run(() =>
            {
                Control page = OpenSearch<MailBox>(new Host(), server.Url, "rdbMailboxSearch");
                PickUsers(page, "btnMailbox", "Alice Smith", "Bob Jones");
                TextBox mailboxes = Ui.Get<TextBox>(page, "tbMailbox");
                Assert.Contains("'Bob Jones'; ", mailboxes.Text);

                mailboxes.SelectionStart = mailboxes.Text.IndexOf("Jones");
                // With the caret inside "Jones", a click selects the whole quoted entry, without
                // the separator.
                Raise(mailboxes, "OnClick", EventArgs.Empty);
                Assert.Equal("'Bob Jones'", mailboxes.SelectedText);
                // The tooltip's title is the display name and its text the account, here "bob".
                Assert.Equal("Bob Jones: bob", ToolTipOf(mailboxes));
            });
        }

        [Fact]
        public void DoubleClickingAHitOpensTheArchivedMessagePage()
        {
            Ui.Run(() =>
            {
                SimpleSearch page = OpenSearch<SimpleSearch>(new Host(), server.Url, "rdbSimpleSearch");
                Ui.Get<TextBox>(page, "txtSearch").Text = "the";
                Find(page);
                DataGridView grid = Ui.Get<DataGridView>(page, "dgvResults");
                Assert.Equal(new[] { "Budget review", "Project plan" }, Column(page, 2));
                // The second row is double-clicked while both are selected.
                grid.Rows[0].Selected = true;
                grid.Rows[1].Selected = true;

                // Mono has no browser engine: the viewer can't show the page, so the page it
                // navigates to is fetched here.
                FrmMessage viewer = null;
                Ui.WhenShown(form => form is FrmMessage, form => (viewer = (FrmMessage)form).Close());
                try
                {
                    // Column 2 of row 1 is double-clicked; an exception from the handler arrives
                    // wrapped and is ignored, since only the URL given to the viewer is checked.
                    Raise(grid, "OnCellDoubleClick", new DataGridViewCellEventArgs(2, 1));
                }
                catch (TargetInvocationException)
                {
                }
                // If the viewer was not closed by the handler, it is the one FrmMessage still
                // open.
                viewer = viewer ?? Application.OpenForms.OfType<FrmMessage>().Single();
                Uri url = (Uri)typeof(FrmMessage).GetField("locationUrl", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(viewer);
                // The id and store come from row 1, the clicked row; seqGuid differs each time, so
                // only the prefix is compared.
                Assert.StartsWith(server.Url + "/mailview.aspx?id=alice/Inbox/Projects/a2.eml&connectionId=Main&seqGuid=", url.ToString());

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                // The viewer's own cookie container is reused so the request carries the same
                // session as the viewer.
                request.CookieContainer = (CookieContainer)typeof(FrmMessage).GetField("cookie", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(viewer);
                using (StreamReader reader = new StreamReader(request.GetResponse().GetResponseStream()))
                {
                    Assert.Contains("Project plan", reader.ReadToEnd());
                }
            });
        }
    }
}
