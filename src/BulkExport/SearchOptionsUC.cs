/*
 * Lets the user choose Simple, Mailbox or Advanced search with three radio buttons and keeps that
 * choice in the wizard's settings. Showing the control restores the saved choice, checking a
 * button while visible writes it to parentWizard.Settings, and hiding the control saves those
 * settings through ImportExportSettings. Choice is read straight from the buttons.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace MArcImportExport.BulkExport
{
    public class SearchOptionsUC : UserControl
    {
        #region enums

        /// <summary>
        /// Options available for the search
        /// </summary>
        public enum Option
        {
            Simple,
            Mailbox,
            Advanced
        };
        #endregion

        #region Properties
        /// <summary>
        /// Get the currently selected option
        /// </summary>
        public Option Choice
        {
            // Buttons are tested Advanced first, then Mailbox, so Simple is also the result when
            // none is checked.
            get
            {
                if (rdbAdvSearch.Checked)
                {
                    return Option.Advanced;
                }
                else if (rdbMailboxSearch.Checked)
                {
                    return Option.Mailbox;
                }
                else
                {
                    return Option.Simple;
                }
            }
        }
        #endregion Properties

        private const string CAT = "BET_SearchOptions";
        /// <summary>
        /// Owner of the Settings object that LoadChoice reads and SaveChoice writes.
        /// </summary>
        private UCMasterWizardPage parentWizard;

        #region Constructors
        /// <summary>
        /// Constructor for SearchOptions.
        /// The first call to properties:"Choice" always returns Simple
        /// </summary>
        /// <param name="parent"></param>
        public SearchOptionsUC(UCMasterWizardPage parent)
        {
            InitializeComponent();

            this.parentWizard = parent;

            // This runs before the control is visible, so the CheckedChanged handlers save
            // nothing.
            rdbAdvSearch.Checked = false;
            rdbMailboxSearch.Checked = false;
            rdbSimpleSearch.Checked = false;
        }
        #endregion Constructors

        #region methods

        /// <summary>
        /// Reads the last saved selection from the settings and
        /// selects the appropriate radiobutton
        /// </summary>
        private void LoadChoice()
        {
            try
            {
                // The stored option is compared by its enum name, ignoring case; a name matching
                // none of the three leaves the buttons as they were.
                string savedOption = parentWizard.Settings.BETSearchOption.ToString();

                if (!string.IsNullOrEmpty(savedOption))
                {
                    if (string.Equals(savedOption, Option.Simple.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        rdbSimpleSearch.Checked = true;
                        rdbMailboxSearch.Checked = false;
                        rdbAdvSearch.Checked = false;
                    }
                    else if (string.Equals(savedOption, Option.Mailbox.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        rdbSimpleSearch.Checked = false;
                        rdbMailboxSearch.Checked = true;
                        rdbAdvSearch.Checked = false;
                    }
                    else if (string.Equals(savedOption, Option.Advanced.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        rdbSimpleSearch.Checked = false;
                        rdbMailboxSearch.Checked = false;
                        rdbAdvSearch.Checked = true;
                    }
                }
                else
                {
                    // An empty stored value falls back to Simple.
                    rdbSimpleSearch.Checked = true;
                    rdbMailboxSearch.Checked = false;
                    rdbAdvSearch.Checked = false;
                }
            }
            catch(Exception ex)
            {
                // Failures are traced and swallowed, so the page still shows with whatever buttons
                // were set before the exception.
                Trace.WriteLine(string.Format("ERROR: Failed to load values from settings file {0}", ex), CAT);
            }
        }

        /// <summary>
        /// Save the last used option to the settings
        /// </summary>
        /// <param name="choice">Latest option chosen by the user</param>
        private void SaveChoice(Option choice)
        {
            try
            {
                // Changes only the in-memory settings; they are written out when the control is
                // hidden.
                switch (choice)
                {
                    case Option.Simple:
                        this.parentWizard.Settings.BETSearchOption = Option.Simple;
                        break;
                    case Option.Mailbox:
                        this.parentWizard.Settings.BETSearchOption = Option.Mailbox;
                        break;
                    case Option.Advanced:
                        this.parentWizard.Settings.BETSearchOption = Option.Advanced;
                        break;
                }
            }
            catch(Exception ex)
            {
                Trace.WriteLine(string.Format("ERROR: Failed to save values to file {0}", ex), CAT);
            }
        }
        #endregion

        private void SearchOptionsUC_VisibleChanged(object sender, EventArgs e)
        {
            // Becoming visible restores the choice; the checks made by LoadChoice raise
            // CheckedChanged while visible, so the loaded value is written straight back.
            if (this.Visible)
            {
                LoadChoice();
            }
            else
            {
                // Hiding saves the whole settings object, including any choice stored since it was
                // shown.
                ImportExportSettings.Save(this.parentWizard.Settings);
            }
        }

        private void rdbMailboxSearch_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged also fires for the button being unchecked, so only the newly checked
            // one saves, and the Visible test ignores changes made while hidden.
            if (rdbMailboxSearch.Checked && Visible)
            {
                SaveChoice(Option.Mailbox);
            }
        }

        private void rdbSimpleSearch_CheckedChanged(object sender, EventArgs e)
        {
            if (rdbSimpleSearch.Checked && Visible)
            {
                SaveChoice(Option.Simple);
            }  
        }

        private void rdbAdvSearch_CheckedChanged(object sender, EventArgs e)
        {
            if (rdbAdvSearch.Checked && Visible)
            {
                SaveChoice(Option.Advanced);
            }
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox grpSearchOptions;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.RadioButton rdbMailboxSearch;
        private System.Windows.Forms.RadioButton rdbSimpleSearch;
        private System.Windows.Forms.RadioButton rdbAdvSearch;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the three buttons and their label inside grpSearchOptions and wires each
        /// CheckedChanged plus this control's VisibleChanged.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SearchOptionsUC));
            this.grpSearchOptions = new System.Windows.Forms.GroupBox();
            this.label31 = new System.Windows.Forms.Label();
            this.rdbMailboxSearch = new System.Windows.Forms.RadioButton();
            this.rdbSimpleSearch = new System.Windows.Forms.RadioButton();
            this.rdbAdvSearch = new System.Windows.Forms.RadioButton();
            this.grpSearchOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpSearchOptions
            // 
            resources.ApplyResources(this.grpSearchOptions, "grpSearchOptions");
            this.grpSearchOptions.Controls.Add(this.label31);
            this.grpSearchOptions.Controls.Add(this.rdbMailboxSearch);
            this.grpSearchOptions.Controls.Add(this.rdbSimpleSearch);
            this.grpSearchOptions.Controls.Add(this.rdbAdvSearch);
            this.grpSearchOptions.Name = "grpSearchOptions";
            this.grpSearchOptions.TabStop = false;
            // 
            // label31
            // 
            resources.ApplyResources(this.label31, "label31");
            this.label31.Name = "label31";
            // 
            // rdbMailboxSearch
            // 
            resources.ApplyResources(this.rdbMailboxSearch, "rdbMailboxSearch");
            this.rdbMailboxSearch.Name = "rdbMailboxSearch";
            this.rdbMailboxSearch.UseVisualStyleBackColor = true;
            this.rdbMailboxSearch.CheckedChanged += new System.EventHandler(this.rdbMailboxSearch_CheckedChanged);
            // 
            // rdbSimpleSearch
            // 
            resources.ApplyResources(this.rdbSimpleSearch, "rdbSimpleSearch");
            this.rdbSimpleSearch.Name = "rdbSimpleSearch";
            this.rdbSimpleSearch.UseVisualStyleBackColor = true;
            this.rdbSimpleSearch.CheckedChanged += new System.EventHandler(this.rdbSimpleSearch_CheckedChanged);
            // 
            // rdbAdvSearch
            // 
            resources.ApplyResources(this.rdbAdvSearch, "rdbAdvSearch");
            this.rdbAdvSearch.Name = "rdbAdvSearch";
            this.rdbAdvSearch.UseVisualStyleBackColor = true;
            this.rdbAdvSearch.CheckedChanged += new System.EventHandler(this.rdbAdvSearch_CheckedChanged);
            // 
            // SearchOptionsUC
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpSearchOptions);
            this.Name = "SearchOptionsUC";
            this.VisibleChanged += new System.EventHandler(this.SearchOptionsUC_VisibleChanged);
            this.grpSearchOptions.ResumeLayout(false);
            this.grpSearchOptions.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
