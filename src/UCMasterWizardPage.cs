using System;
using System.Configuration;
using System.IO;
using System.Windows.Forms;

namespace MArcImportExport
{
    /// <summary>
    /// What a wizard asks of one host button: its action and whether it is enabled. None leaves the
    /// host button as it is.
    /// </summary>
    public enum WizardButton
    {
        None = 0,
        BackEnabled,
        BackDisabled,
        NextEnabled,
        NextDisabled,
        CancelEnabled,
        CancelDisabled,
        PauseEnabled,
        PauseDisabled,
        ResumeEnabled,
        ResumeDisabled,
        FinishEnabled,
        FinishDisabled
    }

    /// <summary>
    /// The three host buttons, in slot order: slot i is physical button i.
    /// </summary>
    public struct WizardButtons
    {
        private readonly WizardButton button1;
        private readonly WizardButton button2;
        private readonly WizardButton button3;

        public WizardButtons(WizardButton button1, WizardButton button2, WizardButton button3)
        {
            this.button1 = button1;
            this.button2 = button2;
            this.button3 = button3;
        }

        public WizardButton[] ToArray()
        {
            return new WizardButton[] { button1, button2, button3 };
        }
    }

    /// <summary>
    /// The physical host buttons, left to right.
    /// </summary>
    public enum WizardButtonLocation
    {
        BackButton,
        NextButton,
        CancelButton
    }

    public enum State
    {
        None = 0,
        StartPage,
        MidPage,
        LastPage,
        Paused,
        Resumed
    }

    public class WizardButtonChangeEventArgs : EventArgs
    {
        public WizardButtonChangeEventArgs(WizardButtons buttons)
        {
            Buttons = buttons;
        }

        public WizardButtons Buttons { get; private set; }
    }

    /// <summary>
    /// Changes only the host button at Location.
    /// </summary>
    public class WizardSingleButtonArgs : EventArgs
    {
        public WizardButtonLocation Location { get; set; }

        public WizardButton Button { get; set; }
    }

    public delegate void WizardButtonChangeEventHandler(object sender, WizardButtonChangeEventArgs e);

    public delegate void WizardSingleButtonEventHandler(object sender, WizardSingleButtonArgs e);

    /// <summary>
    /// Base of the three wizards the main window hosts. The host calls the navigation members when
    /// its buttons are clicked; the pages raise the button events to change those buttons.
    /// </summary>
    public abstract class UCMasterWizardPage : UserControl
    {
        private readonly ImportExportSettings settings = ImportExportSettings.Load();

        public event WizardButtonChangeEventHandler WizardButtonChange;

        public event WizardSingleButtonEventHandler WizardSingleButton;

        public abstract State WizardState { get; set; }

        /// <summary>
        /// Settings shared by all pages of this wizard, loaded when the wizard is built.
        /// </summary>
        public ImportExportSettings Settings
        {
            get { return settings; }
        }

        /// <summary>
        /// The import service's pickup folder, from the application setting of that name (a
        /// relative path is taken from the program's folder); empty when none is set. The setting
        /// is read from the file: under Mono, ConfigurationManager.AppSettings turns empty once a
        /// web-service proxy has been made.
        /// </summary>
        public string MAISPickupFolder
        {
            get
            {
                KeyValueConfigurationElement folder = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).AppSettings.Settings["MAISPickupFolder"];
                return folder == null || folder.Value.Length == 0 ? string.Empty : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, folder.Value);
            }
        }

        public abstract WizardButtons Start();

        public abstract WizardButtons NextPage();

        public abstract WizardButtons PreviousPage();

        public abstract WizardButtons Pause();

        public abstract WizardButtons Resume();

        public virtual void Cancel()
        {
            WizardState = State.None;
        }

        public void OnWizardButtonChangeEvent(object sender, WizardButtonChangeEventArgs e)
        {
            WizardButtonChangeEventHandler handler = WizardButtonChange;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        public void OnWizardSingleButtonEvent(object sender, WizardSingleButtonArgs e)
        {
            WizardSingleButtonEventHandler handler = WizardSingleButton;
            if (handler != null)
            {
                handler(sender, e);
            }
        }
    }
}
