using System;

namespace MArcImportExport
{
    /// <summary>
    /// The counts of an export run; PercentageComplete is exactly 100 when the run has finished.
    /// </summary>
    public class DownloadCountChangedEventArgs : EventArgs
    {
        public DownloadCountChangedEventArgs(int total, int downloaded, int failed, int percentageComplete, string message)
        {
            Total = total;
            Downloaded = downloaded;
            Failed = failed;
            PercentageComplete = percentageComplete;
            Message = message;
        }

        public int Total { get; private set; }

        public int Downloaded { get; private set; }

        public int Failed { get; private set; }

        public int PercentageComplete { get; private set; }

        /// <summary>
        /// A status line; null keeps the one shown.
        /// </summary>
        public string Message { get; private set; }
    }
}
