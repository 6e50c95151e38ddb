/*
 * Checks how FrmImportExport drives a hosted UCMasterWizardPage without any import code involved.
 * TestWizard appends each navigation call to Calls and answers with whatever Answer holds, and it
 * can raise a button-change event from inside NextPage. The first test follows the host buttons
 * through returned values, worker-thread events, single-button events and Finish; the second
 * covers the Cancel prompt and closing the window. Describe formats the buttons the same way
 * Host.Buttons does.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace MArcImportExport.Tests
{
    public class HostTests
    {
        /// <summary>
        /// A wizard that answers each navigation call with the buttons it is given.
        /// </summary>
        private class TestWizard : UCMasterWizardPage
        {
            /// <summary>
            /// The default answer matches the host's opening state: Back off, Next on and Cancel
            /// on.
            /// </summary>
            public WizardButtons Answer = new WizardButtons(WizardButton.BackDisabled, WizardButton.NextEnabled, WizardButton.CancelEnabled);
            public string Calls = string.Empty;
            /// <summary>
            /// When set, NextPage raises this change before it returns Answer, so the test can see
            /// which of the two the host applies last.
            /// </summary>
            public WizardButtons? RaiseDuringNext;

            /// <summary>
            /// A plain property, so the cancel test can set the state it then expects to find
            /// again.
            /// </summary>
            public override State WizardState { get; set; }

            public override WizardButtons Start() { Calls += "Start;"; return Answer; }

            public override WizardButtons NextPage()
            {
                Calls += "Next;";
                if (RaiseDuringNext.HasValue)
                {
                    OnWizardButtonChangeEvent(this, new WizardButtonChangeEventArgs(RaiseDuringNext.Value));
                }
                return Answer;
            }

            public override WizardButtons PreviousPage() { Calls += "Back;"; return Answer; }

            public override WizardButtons Pause() { Calls += "Pause;"; return Answer; }

            public override WizardButtons Resume() { Calls += "Resume;"; return Answer; }

            /// <summary>
            /// Logs the call, then still runs the base implementation.
            /// </summary>
            public override void Cancel() { Calls += "Cancel;"; base.Cancel(); }
        }

        private static string Describe(FrmImportExport host)
        {
            return string.Join(" ", host.hostButtons.Select(button => button.Text + (button.Enabled ? "" : "(off)")));
        }

        [Fact]
        public void HostedWizardButtonsFollowReturnedButtonsAndEvents()
        {
            Ui.Run(() =>
            {
                FrmImportExport host = new FrmImportExport();
                host.Show();
                TestWizard wizard = new TestWizard();
                host.ShowWizard(wizard);
                Assert.Equal("Start;", wizard.Calls);
                Assert.Equal("< Back(off) Next > Cancel", Describe(host));

                // A returned value changes the buttons; None leaves a button as it is.
                wizard.Answer = new WizardButtons(WizardButton.PauseEnabled, WizardButton.FinishDisabled, WizardButton.None);
                // Slot 1 calls NextPage, and the Cancel slot keeps its text because the answer
                // gives None for it.
                host.hostButtons[1].PerformClick();
                Assert.Equal("Start;Next;", wizard.Calls);
                Assert.Equal("Pause Finish(off) Cancel", Describe(host));
                // Slot 0 now shows Pause, so this click calls Pause.
                host.hostButtons[0].PerformClick();
                Assert.Equal("Start;Next;Pause;", wizard.Calls);

                // Events from a worker thread reach the buttons on the UI thread.
                System.Threading.Tasks.Task.Run(() => wizard.OnWizardButtonChangeEvent(wizard, new WizardButtonChangeEventArgs(
                    new WizardButtons(WizardButton.ResumeEnabled, WizardButton.NextDisabled, WizardButton.FinishEnabled))));
                // Polls because the event raised on the worker thread is applied to the buttons
                // later, so an assert straight away could run before the update.
                Ui.WaitFor(() => Describe(host) == "Resume Next >(off) Finish");
                // A single-button event changes only the named slot, here enabling Next, and takes
                // effect at once when raised on the UI thread.
                wizard.OnWizardSingleButtonEvent(wizard, new WizardSingleButtonArgs { Location = WizardButtonLocation.NextButton, Button = WizardButton.NextEnabled });
                Assert.Equal("Resume Next > Finish", Describe(host));

                // An event raised during a navigation call wins over its return value.
                wizard.Answer = new WizardButtons(WizardButton.BackEnabled, WizardButton.NextEnabled, WizardButton.CancelEnabled);
                wizard.RaiseDuringNext = new WizardButtons(WizardButton.BackDisabled, WizardButton.NextDisabled, WizardButton.CancelEnabled);
                host.hostButtons[1].PerformClick();
                Assert.Equal("< Back(off) Next >(off) Cancel", Describe(host));

                // Finish runs NextPage and goes back to the start view.
                wizard.OnWizardButtonChangeEvent(wizard, new WizardButtonChangeEventArgs(
                    new WizardButtons(WizardButton.None, WizardButton.None, WizardButton.FinishEnabled)));
                host.hostButtons[2].PerformClick();
                Assert.EndsWith("Next;", wizard.Calls);
                // A null wizard and a disposed page show that the host returned to its start view.
                Assert.Null(host.wizard);
                Assert.True(wizard.IsDisposed);
            });
        }

        [Fact]
        public void CancelAsksPausesAndResumesOnNoCancelsOnYesAndClosingCancels()
        {
            Ui.Run(() =>
            {
                FrmImportExport host = new FrmImportExport();
                host.Show();
                TestWizard wizard = new TestWizard();
                host.ShowWizard(wizard);
                // Resumed is set so the test can show that answering No restores it after the
                // pause.
                wizard.WizardState = State.Resumed;

                // Armed before the click, because the prompt opens during the click.
                Ui.ClickWhenShown("No");
                host.hostButtons[2].PerformClick();
                // Cancel pauses before asking and resumes on No, and the wizard stays hosted.
                Assert.Equal("Start;Pause;Resume;", wizard.Calls);
                Assert.Equal(State.Resumed, wizard.WizardState);
                Assert.Same(wizard, host.wizard);

                Ui.ClickWhenShown("Yes");
                host.hostButtons[2].PerformClick();
                // On Yes, Cancel follows the pause and the host drops the wizard.
                Assert.Equal("Start;Pause;Resume;Pause;Cancel;", wizard.Calls);
                Assert.Null(host.wizard);

                // Closing the window cancels a hosted wizard.
                wizard = new TestWizard();
                host.ShowWizard(wizard);
                // Closing the window calls Cancel directly, with no Pause and no prompt.
                host.Close();
                Assert.Equal("Start;Cancel;", wizard.Calls);
            });
        }
    }
}
