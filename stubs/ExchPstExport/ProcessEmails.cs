// Part of the ExchPstExport stand-in (see StandIn.cs).
namespace ExchPstExport
{
    public delegate void EmailUpdateDelegate(string subject);

    /// <summary>
    /// Counters of an import run: items written, skipped and failed, and the items done in the
    /// current folder.
    /// </summary>
    public class Status
    {
        public int Processed;
        public int Skipped;
        public int Failed;
        public int FolderProgress;
    }

    /// <summary>
    /// The pause and stop flags of a run, set by the wizard and read by the run between items.
    /// </summary>
    public class WizardProcessState
    {
        public volatile bool Pause;
        public volatile bool Stop;
    }

    /// <summary>
    /// One import run: its options, the callbacks that show its progress, its flags and counters.
    /// </summary>
    public class ProcessEmails
    {
        public delegate void UpdateProcessStartFolderDelegate(Tree folder);
        public delegate void UpdateProcessStopMessageDelegate(string msg);
        public delegate void UpdateProgressClearFlagDelegate();
        public delegate void UpdateProgressCompleteDelegate();

        public UpdateProcessStartFolderDelegate UpdateProcessStartFolder;
        public UpdateProcessStopMessageDelegate UpdateProcessStopMessage;
        public UpdateProgressClearFlagDelegate UpdateProgressClearFlag;
        public UpdateProgressCompleteDelegate UpdateProgressComplete;
        public EmailUpdateDelegate UpdateProgressEmail;

        /// <summary>Import items already marked as processed.</summary>
        public bool EmailFlagIgnore;
        /// <summary>Do not mark the imported items as processed.</summary>
        public bool EmailFlagNoMark;
        public bool ExportCalendarItems;

        public WizardProcessState wps = new WizardProcessState();
        public Status status_counter = new Status();
    }
}
