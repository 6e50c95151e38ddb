/*
 * Hosts one wizard at a time in a window that first shows a button for each of three tools; a
 * click creates that tool's wizard, and ShowWizard puts it above a row of three shared buttons.
 * The wizard sets those buttons through the values returned by Start and its navigation calls, and
 * through its WizardButtonChange and WizardSingleButton events. Apply turns each WizardButton
 * value into a button kind, caption and enabled state. A click calls the wizard method for the
 * kind stored in the button's Tag, and Finish or a confirmed Cancel disposes the wizard and shows
 * the start view again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MArcImportExport.Properties;

namespace MArcImportExport
{
    /// <summary>
    /// The main window: a start view to pick one of the tools, then the chosen wizard above the
    /// three wizard buttons.
    /// </summary>
    public class FrmImportExport : Form
    {
        /// <summary>
        /// Product code handed to the localisation of the dialogs.
        /// </summary>
        public static readonly string PRODUCTCODE = Settings.Default.Product;

        /// <summary>
        /// Culture name from the application's config; null or empty means the system's.
        /// </summary>
        public static string CULTURE;

        /// <summary>
        /// The kind of action of each WizardButton, in the order of their Enabled/Disabled pairs.
        /// </summary>
        private static readonly ButtonType[] ButtonKinds = { ButtonType.Back, ButtonType.Next, ButtonType.Cancel,
                                                             ButtonType.Pause, ButtonType.Resume, ButtonType.Finish };

        private readonly Panel startPanel = new Panel();
        private readonly Panel wizardPanel = new Panel();
        private readonly FlowLayoutPanel buttonPanel = new FlowLayoutPanel();
        /// <summary>
        /// Slot i of every WizardButton array drives hostButtons[i]; the constructor adds them in
        /// reverse to a right-to-left flow, so they appear from left to right as 0, 1, 2.
        /// </summary>
        internal readonly Button[] hostButtons = { new Button(), new Button(), new Button() };
        internal UCMasterWizardPage wizard;
        /// <summary>
        /// True only while Navigate runs a wizard call; OnWizardButtons copies it into
        /// eventDuringNavigation, which tells Navigate that the wizard has already set the buttons
        /// itself.
        /// </summary>
        private bool navigating;
        private bool eventDuringNavigation;

        public FrmImportExport()
        {
            Text = Resources.FrmImportExport;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(520, 300);

            Label title = new Label();
            title.Text = Resources.Caption_SelectTool;
            title.Font = new Font(Font.FontFamily, 12f, FontStyle.Bold);
            title.Location = new Point(30, 25);
            title.AutoSize = true;
            startPanel.Controls.Add(title);
            AddTool(Resources.Tool_BulkExport, 70, () => new BulkExport.BulkExportMasterControl());
            AddTool(Resources.Tool_ExchangeImport, 130, () => new ExchangeImport.ExchangeImportMasterControl());
            AddTool(Resources.Tool_PSTImport, 190, () => new PSTImport.PSTImportMasterControl());
            startPanel.Dock = DockStyle.Fill;

            buttonPanel.Dock = DockStyle.Bottom;
            buttonPanel.Height = 45;
            buttonPanel.FlowDirection = FlowDirection.RightToLeft;
            buttonPanel.Padding = new Padding(10, 8, 10, 0);
            for (int i = hostButtons.Length - 1; i >= 0; i--)
            {
                hostButtons[i].Size = new Size(90, 25);
                hostButtons[i].Click += HostButton_Click;
                buttonPanel.Controls.Add(hostButtons[i]);
            }
            hostButtons[1].Margin = new Padding(3, 3, 15, 3);
            wizardPanel.Dock = DockStyle.Fill;
            wizardPanel.Visible = false;
            buttonPanel.Visible = false;
            Controls.Add(wizardPanel);
            Controls.Add(buttonPanel);
            Controls.Add(startPanel);
        }

        private void AddTool(string text, int top, Func<UCMasterWizardPage> createWizard)
        {
            Button tool = new Button();
            tool.Text = text;
            tool.Location = new Point(30, top);
            tool.Size = new Size(460, 45);
            tool.Click += (sender, e) => ShowWizard(createWizard());
            startPanel.Controls.Add(tool);
        }

        /// <summary>
        /// Hosts a wizard: it is subscribed to before it starts, and Start's buttons are applied.
        /// </summary>
        internal void ShowWizard(UCMasterWizardPage newWizard)
        {
            wizard = newWizard;
            // The handlers capture newWizard, so OnWizardButtons can drop events from a wizard
            // that has since been replaced or ended.
            newWizard.WizardButtonChange += (sender, e) => OnWizardButtons(newWizard, e.Buttons.ToArray());
            newWizard.WizardSingleButton += (sender, e) => OnWizardButtons(newWizard, SingleButton(e));
            newWizard.Location = new Point(0, 0);
            ClientSize = new Size(newWizard.Width, newWizard.Height + buttonPanel.Height);
            CenterToScreen();
            wizardPanel.Controls.Add(newWizard);
            startPanel.Visible = false;
            wizardPanel.Visible = true;
            buttonPanel.Visible = true;
            // Events raised during Start are applied at once, and Start's return value then
            // overwrites every slot it doesn't leave as None.
            Apply(newWizard.Start().ToArray());
        }

        private static WizardButton[] SingleButton(WizardSingleButtonArgs e)
        {
            WizardButton[] buttons = new WizardButton[3];
            // e.Location is used as the slot index, so it must be 0, 1 or 2.
            buttons[(int)e.Location] = e.Button;
            return buttons;
        }

        /// <summary>
        /// Button events may come from worker threads and from wizards that have ended.
        /// </summary>
        private void OnWizardButtons(UCMasterWizardPage source, WizardButton[] buttons)
        {
            if (InvokeRequired)
            {
                // BeginInvoke queues the call on the UI thread and returns at once, so a worker
                // thread never waits for the buttons to change.
                BeginInvoke(new Action(() => OnWizardButtons(source, buttons)));
                return;
            }
            if (source != wizard)
            {
                // After EndWizard, wizard is null, so no event gets past this check until
                // ShowWizard hosts a new wizard.
                return;
            }
            eventDuringNavigation = navigating;
            Apply(buttons);
        }

        private void Apply(WizardButton[] buttons)
        {
            for (int i = 0; i < hostButtons.Length; i++)
            {
                // None leaves that button's kind, caption and enabled state as they were.
                if (buttons[i] == WizardButton.None)
                {
                    continue;
                }
                // Kinds come as Enabled and Disabled values side by side from 1: value 3 gives
                // index 2, kind ButtonKinds[1] = Next, enabled because 2 is even; value 4 gives
                // index 3, Next again, disabled. The caption resource is Button_ plus the kind's
                // name.
                int index = (int)buttons[i] - 1;
                ButtonType kind = ButtonKinds[index / 2];
                hostButtons[i].Tag = kind;
                hostButtons[i].Text = Resources.ResourceManager.GetString("Button_" + kind);
                hostButtons[i].Enabled = index % 2 == 0;
            }
        }

        /// <summary>
        /// Runs a navigation call; a button event raised while it runs wins over its return value.
        /// </summary>
        private void Navigate(Func<WizardButtons> call)
        {
            navigating = true;
            eventDuringNavigation = false;
            WizardButtons result;
            try
            {
                result = call();
            }
            finally
            {
                // Cleared in finally, so a call that throws doesn't leave later events counted as
                // part of it; the exception then skips Apply.
                navigating = false;
            }
            if (!eventDuringNavigation)
            {
                Apply(result.ToArray());
            }
        }

        private void HostButton_Click(object sender, EventArgs e)
        {
            UCMasterWizardPage current = wizard;
            switch ((ButtonType)((Button)sender).Tag)
            {
                case ButtonType.Back:
                    Navigate(current.PreviousPage);
                    break;
                case ButtonType.Next:
                    Navigate(current.NextPage);
                    break;
                case ButtonType.Pause:
                    Navigate(current.Pause);
                    break;
                case ButtonType.Resume:
                    Navigate(current.Resume);
                    break;
                case ButtonType.Finish:
                    // NextPage's returned buttons are not applied, because the wizard is removed
                    // right after.
                    current.NextPage();
                    EndWizard();
                    break;
                case ButtonType.Cancel:
                    State state = current.WizardState;
                    // Holds the run while the question is open; the state read just before lets a
                    // No answer put things back.
                    current.Pause();
                    if (System.Windows.Forms.MessageBox.Show(this, Resources.Confirm_CancelWizard, Resources.FrmImportExport,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        current.Cancel();
                        EndWizard();
                    }
                    else
                    {
                        // A run that was already paused stays paused; any other run is resumed,
                        // and in both cases the saved WizardState is written back.
                        if (state != State.Paused)
                        {
                            current.Resume();
                        }
                        current.WizardState = state;
                    }
                    break;
            }
        }

        /// <summary>
        /// Removes the wizard and goes back to the start view.
        /// </summary>
        private void EndWizard()
        {
            UCMasterWizardPage ended = wizard;
            // Cleared before Dispose, so events the wizard raises while it ends fail the source
            // check in OnWizardButtons.
            wizard = null;
            wizardPanel.Controls.Remove(ended);
            ended.Dispose();
            wizardPanel.Visible = false;
            buttonPanel.Visible = false;
            startPanel.Visible = true;
            ClientSize = new Size(520, 300);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (wizard != null)
            {
                // Cancel runs before base.OnFormClosing raises FormClosing, so the wizard is
                // cancelled even if a handler then keeps the form open.
                wizard.Cancel();
            }
            base.OnFormClosing(e);
        }
    }
}
