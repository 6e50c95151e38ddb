/*
 * Drives the bulk export wizard's advanced search page against the shared archive server and
 * checks which subjects each set of criteria returns. Each test calls Open, which reuses
 * OpenSearch from BulkExportSearchTests to connect and reach the page, then waits for the first
 * include row. Set fills a criterion row, and Subjects runs Find and returns the subject column in
 * sorted order. Rows are child controls of the include and exclude panels, and Add appends one by
 * clicking the last item of a toolbar. The tests cover joining rows, store and mailbox limits,
 * date, size and attachment operators, label clauses, a row built outside the page, and folder
 * clause errors.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MArcImportExport.BulkExport;
using MArcImportExport.Properties;
using Xunit;
using static MArcImportExport.Tests.BulkExportSearchTests;

namespace MArcImportExport.Tests
{
    /// <summary>
    /// xUnit runs every class in the "archive server" collection one after another and passes each
    /// of them the ArchiveServer through the constructor.
    /// </summary>
    [Collection("archive server")]
    public class BulkExportAdvancedTests
    {
        /// <summary>
        /// The fixture whose Url every Open call connects to.
        /// </summary>
        private readonly ArchiveServer server;

        public BulkExportAdvancedTests(ArchiveServer server)
        {
            this.server = server;
        }

        private Advanced Open()
        {
            Advanced page = OpenSearch<Advanced>(new Host(), server.Url, "rdbAdvSearch");
            // Waits until the include panel holds its first row, so callers can pass Row(page,
            // "pnlSearchInclude", 0) straight to Set without getting null.
            Ui.WaitFor(() => Row(page, "pnlSearchInclude", 0) != null);
            return page;
        }

        private static SearchControl Row(Advanced page, string panel, int index)
        {
            Control.ControlCollection rows = Ui.Get<Panel>(page, panel).Controls;
            // Returns null instead of throwing when index is past the panel's controls, which lets
            // Open poll for the first row; the cast requires every panel child to be a
            // SearchControl.
            return index < rows.Count ? (SearchControl)rows[index] : null;
        }

        /// <summary>
        /// Sets a criterion row: its clause (by server field name), its operator or label, and
        /// its text or date.
        /// </summary>
        private static void Set(SearchControl row, string clause, string choice = null, string text = null, DateTime? date = null)
        {
            ComboBox type = Ui.Get<ComboBox>(row, "cmbClauseType");
            ComboBox operators = Ui.Get<ComboBox>(row, "cmbClauseOperator");
            // The clause is matched by server field name, not by display text; if no
            // SupportedClause matches, FindIndex gives -1 and the selection is cleared rather than
            // failing.
            type.SelectedIndex = type.Items.Cast<SupportedClause>().ToList().FindIndex(item => item.SearchClause == clause);
            if (choice != null)
            {
                // The operator combo may fill or show only after the clause changes, so this polls
                // until the wanted entry exists before selecting it.
                Ui.WaitFor(() => operators.Visible && operators.Items.Cast<object>().Any(item => Name(item) == choice));
                operators.SelectedIndex = operators.Items.Cast<object>().ToList().FindIndex(item => Name(item) == choice);
            }
            if (text != null)
            {
                Ui.Get<TextBox>(row, "txtClauseParam").Text = text;
            }
            if (date != null)
            {
                Ui.Get<DateTimePicker>(row, "dtClauseParam").Value = date.Value;
            }
        }

        private static string Name(object item)
        {
            // The operator list holds SupportedOperator items for text, date and size clauses, and
            // MarcStore.Tag items for label clauses, so "Important" or "Keep" match on the tag's
            // Value; any other item type throws InvalidCastException.
            return item is SupportedOperator ? ((SupportedOperator)item).Type : ((MarcStore.Tag)item).Value;
        }

        private static string[] Subjects(Advanced page)
        {
            Find(page);
            // Column 2 is the subject; sorting makes the assertions independent of the server's
            // result order, e.g. "Budget review" before "Project plan".
            return Column(page, 2).OrderBy(subject => subject).ToArray();
        }

        private static void Add(Advanced page, string toolbar)
        {
            ToolStrip strip = Ui.Get<ToolStrip>(page, toolbar);
            // The add-row button is taken to be the last toolbar item; in tbrInclude the join
            // combo cmbInclude comes before it.
            strip.Items[strip.Items.Count - 1].PerformClick();
        }

        [Fact]
        public void IncludeAndExcludeCriteriaJoinWithAndOrOr()
        {
            Ui.Run(() =>
            {
                Advanced page = Open();
                Set(Row(page, "pnlSearchInclude", 0), "subject", text: "plan");
                Assert.Equal(new[] { "Project plan" }, Subjects(page));

                Add(page, "tbrInclude");
                Set(Row(page, "pnlSearchInclude", 1), "attachmentandbody", text: "forecast");
                // With the default join, no hit has "plan" in its subject and also "forecast" in
                // its attachment or body, so the result is empty.
                Assert.Empty(Subjects(page));

                ToolStripComboBox join = (ToolStripComboBox)Ui.Get<ToolStrip>(page, "tbrInclude").Items["cmbInclude"];
                // Join index 1 makes a hit match either include row, which adds Budget review.
                join.SelectedIndex = 1;
                Assert.Equal(new[] { "Budget review", "Project plan" }, Subjects(page));

                Add(page, "tbrExclude");
                Set(Row(page, "pnlSearchExclude", 0), "xmlsender", text: "bob@example.com");
                Assert.Equal(new[] { "Project plan" }, Subjects(page));
            });
        }

        [Fact]
        public void StoresAndMailboxesNarrowTheSearch()
        {
            Ui.Run(() =>
            {
                Advanced page = Open();
                Set(Row(page, "pnlSearchInclude", 0), "xmlsender", text: "alice");
                Assert.Equal(new[] { "Lunch", "Old report", "Project plan" }, Subjects(page));

                Ui.Get<RadioButton>(page, "rbSelectiveArchiveStores").Checked = true;
                // The handler is registered before the link click that opens the store picker, and
                // the third argument holds it back until the grid has rows; only the store named
                // "Old" ends selected.
                Ui.WhenShown(form => form is FrmArchiveStores, form =>
                {
                    DataGridView stores = Ui.Get<DataGridView>(form, "dgvArchiveStores");
                    foreach (DataGridViewRow row in stores.Rows)
                    {
                        row.Selected = Convert.ToString(row.Cells["DatabaseName"].Value) == "Old";
                    }
                    Ui.Click(form, "btnOK");
                }, () => Application.OpenForms.OfType<FrmArchiveStores>().Any(form => Ui.Get<DataGridView>(form, "dgvArchiveStores").Rows.Count > 0));
                Ui.ClickLink(page, "lblArchiveStores");
                // The link text becomes the formatted count of chosen stores, here 1.
                Assert.Equal(string.Format(Resources.BET_SelectedStores, 1), Ui.Get<LinkLabel>(page, "lblArchiveStores").Text);
                Assert.Equal(new[] { "Old report" }, Subjects(page));

                Ui.Get<RadioButton>(page, "rbAllArchiveStores").Checked = true;
                Ui.Get<CheckBox>(page, "chkMailbox").Checked = true;
                // With all stores again, mailbox Bob Jones narrows alice's sent items to Lunch.
                PickUsers(page, "btnMailboxes", "Bob Jones");
                Assert.Equal(new[] { "Lunch" }, Subjects(page));
            });
        }

        [Fact]
        public void DateSizeAndAttachmentClausesBecomeRanges()
        {
            Ui.Run(() =>
            {
                Advanced page = Open();
                SearchControl row = Row(page, "pnlSearchInclude", 0);
                // Restricting to Alice's mailbox first means every date, size and attachment case
                // below is judged on her items only.
                Ui.Get<CheckBox>(page, "chkMailbox").Checked = true;
                PickUsers(page, "btnMailboxes", "Alice Smith");

                // Reusing one row, each Set replaces the clause, operator and value; "on" 15 Oct
                // 2026 matches just Project plan.
                Set(row, "sentdate", "on", date: new DateTime(2026, 10, 15));
                Assert.Equal(new[] { "Project plan" }, Subjects(page));
                Set(row, "sentdate", "after", date: new DateTime(2026, 11, 10));
                Assert.Equal(new[] { "Team meeting" }, Subjects(page));
                Set(row, "sentdate", "before", date: new DateTime(2020, 1, 1));
                Assert.Equal(new[] { "Old report" }, Subjects(page));

                // The size is passed as text: "greater than 2" and "about 3" both match only
                // Budget review, and "less than 2" matches the other three.
                Set(row, "msgsize", "greater than", "2");
                Assert.Equal(new[] { "Budget review" }, Subjects(page));
                Set(row, "msgsize", "about", "3");
                Assert.Equal(new[] { "Budget review" }, Subjects(page));
                Set(row, "msgsize", "less than", "2");
                Assert.Equal(new[] { "Old report", "Project plan", "Team meeting" }, Subjects(page));

                // hasattachments takes no operator or value.
                Set(row, "hasattachments");
                Assert.Equal(new[] { "Budget review" }, Subjects(page));
            });
        }

        [Fact]
        public void LabelClausesSearchTheTags()
        {
            Ui.Run(() =>
            {
                Advanced page = Open();
                SearchControl row = Row(page, "pnlSearchInclude", 0);
                // For label clauses the operator combo holds tag names, so the choice names the
                // tag to match.
                Set(row, "label", "Important");
                Assert.Equal(new[] { "Budget review" }, Subjects(page));
                Set(row, "retention", "Keep");
                Assert.Equal(new[] { "Old report" }, Subjects(page));
                Set(row, "spam");
                Assert.Equal(new[] { "Lunch" }, Subjects(page));
                Set(row, "globallabel", "Company");
                // The global label "Company" is on none of the messages.
                Assert.Empty(Subjects(page));
            });
        }

        [Fact]
        public void ARowBuiltWithoutThePageStillLoadsItsOperators()
        {
            Ui.Run(() =>
            {
                Advanced page = Open();
                // Reads the page's private bulkExport and searchClauses fields by reflection; if a
                // field is renamed, GetField returns null and the call throws.
                Func<string, object> field = name => typeof(Advanced).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page);
                SearchControl row = new SearchControl((BulkExport.BulkExport)field("bulkExport"), (Clauses)field("searchClauses"));
                Form form = new Form();
                // The row is put on a separate shown form, so it has a parent outside the Advanced
                // page.
                form.Controls.Add(row);
                form.Show();
                ComboBox operators = Ui.Get<ComboBox>(row, "cmbClauseOperator");
                Ui.Get<ComboBox>(row, "cmbClauseType").SelectedIndex = 0;
                // Polls because operators arrive after the clause changes; for clause 0 the first
                // one is "contains".
                Ui.WaitFor(() => operators.Items.Count > 0);
                Assert.Equal("contains", Name(operators.Items[0]));
            });
        }

        [Fact]
        public void FolderClausesNeedOneMailboxAndAKnownFolder()
        {
            Ui.Run(() =>
            {
                Advanced page = Open();
                SearchControl row = Row(page, "pnlSearchInclude", 0);
                Set(row, "folder", text: "Inbox");
                // ClickWhenShown is armed before the click and returns a function that yields the
                // message text once the box was answered.
                Func<string> noMailbox = Ui.ClickWhenShown("OK");
                Ui.Click(page, "btnFind");
                // A folder clause with no mailbox chosen is refused with the multiple-mailboxes
                // error.
                Assert.Contains(Resources.Error_FolderSearchMultipleMailboxes, noMailbox());

                Ui.Get<CheckBox>(page, "chkMailbox").Checked = true;
                PickUsers(page, "btnMailboxes", "Alice Smith");
                // Alice has an Inbox in both stores.
                Assert.Equal(new[] { "Budget review", "Old report" }, Subjects(page));
                // foldersubfolder also searches below Inbox, adding Project plan, which sits in
                // Inbox/Projects.
                Set(row, "foldersubfolder", text: "Inbox");
                Assert.Equal(new[] { "Budget review", "Old report", "Project plan" }, Subjects(page));

                Set(row, "folder", text: "Nowhere");
                Func<string> unknown = Ui.ClickWhenShown("OK");
                Ui.Click(page, "btnFind");
                // A folder name unknown in the chosen mailbox gives the does-not-exist error
                // instead of an empty result.
                Assert.Contains(Resources.Error_FolderNameDoesNotExist, unknown());
            });
        }
    }
}
