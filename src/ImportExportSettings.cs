/*
 * Keeps the wizards' remembered choices as public properties and stores them as XML in a fixed
 * file under the user's roaming application-data folder. The constructor fills in the defaults.
 * Load then lets XmlSerializer overwrite only the elements found in the file, so a property
 * missing from an older file keeps its constructor default. Load and Save each build their own
 * serializer and share only the file path. Any failure in either one is written to the trace under
 * the CAT category and goes no further, so callers never see an exception from them.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Xml.Serialization;

namespace MArcImportExport
{
    /// <summary>
    /// The wizards' remembered choices, kept as XML in the user's application-data folder.
    /// </summary>
    public class ImportExportSettings
    {
        /// <summary>
        /// Category argument of the Trace.WriteLine calls, so this class's messages can be told
        /// apart in the trace output.
        /// </summary>
        private const string CAT = "ImportExportSettings";

        public ImportExportSettings()
        {
            // Read once so that the FROM and TO dates come from the same instant: FROM is exactly
            // five calendar years before TO, at the same time of day.
            DateTime now = DateTime.Now;
            BETConnectFormCurrentLoggedInUser = true;
            BETConnectFormUserName = string.Empty;
            // Starts as a new instance rather than null, so code reading the URL list needs no
            // null check on a fresh settings object.
            BETConnectFormURLList = new BulkExport.MArcURLs();
            BETExportEmailAddress = string.Empty;
            BETExportEmailsPath = string.Empty;
            BETExportOption = BulkExport.ExportOptions.SelectedOption.DownloadToPath;
            BETExportPSTPath = string.Empty;
            ExchangeConnectAsCurrent = true;
            ExchangeMBSelectionAllFoldersExport = true;
            ExchangeConnectServerURL = string.Empty;
            ExchangeConnectUsername = string.Empty;
            ExchangeExportOptionsImportToMAR = true;
            ExchangeExportOptionsExporthPath = string.Empty;
            // The default export window covers the last five years up to the moment the settings
            // were created.
            ExchangeExportOptionsDateFROM = now.AddYears(-5);
            ExchangeExportOptionsDateTO = now;
            ExchangeExportOptionsFolderStructureExport = true;
            PSTExportOptionsImportToMAR = true;
            PSTExportOptionsExporthPath = string.Empty;
            PSTExportOptionsDateFROM = now.AddYears(-5);
            PSTExportOptionsDateTO = now;
            PSTExportOptionsFolderStructureExport = true;
        }

        public bool BETConnectFormCurrentLoggedInUser { get; set; }
        public string BETConnectFormUserName { get; set; }
        public BulkExport.MArcURLs BETConnectFormURLList { get; set; }
        public string BETExportEmailAddress { get; set; }
        /// <summary>
        /// Not set in the constructor, so it starts at the enum's default value, as do
        /// BETExportSendAsOriginal and BETSearchOption.
        /// </summary>
        public BulkExport.BulkExport.EmailType BETExportEmailType { get; set; }
        public string BETExportEmailsPath { get; set; }
        public BulkExport.ExportOptions.SelectedOption BETExportOption { get; set; }
        public string BETExportPSTPath { get; set; }
        public bool BETExportSendAsOriginal { get; set; }
        public BulkExport.SearchOptionsUC.Option BETSearchOption { get; set; }

        /// <summary>
        /// The bool flags that the constructor does not set start false.
        /// </summary>
        public bool ExchangeConnect2003Server { get; set; }
        public bool ExchangeConnect2013Server { get; set; }
        public bool ExchangeConnectOnline { get; set; }
        public bool ExchangeConnectAsCurrent { get; set; }
        public bool ExchangeConnectExtractFrmPubFolders { get; set; }
        public string ExchangeConnectServerURL { get; set; }
        public bool ExchangeConnectUseSSL { get; set; }
        public string ExchangeConnectUsername { get; set; }
        public bool ExchangeMBSelectionAllFoldersExport { get; set; }

        public bool ExchangeExportOptionsImportToMAR { get; set; }
        public string ExchangeExportOptionsExporthPath { get; set; }
        public DateTime ExchangeExportOptionsDateFROM { get; set; }
        public DateTime ExchangeExportOptionsDateTO { get; set; }
        public bool ExchangeExportOptionsFolderStructureExport { get; set; }
        public bool ExchangeExportOptionsIgnoreAlreadyProcessed { get; set; }
        public bool ExchangeExportOptionsDoNotMarkEmails { get; set; }
        public bool ExchangeExportOptionsClearEmailFlag { get; set; }

        public bool PSTExportOptionsImportToMAR { get; set; }
        public string PSTExportOptionsExporthPath { get; set; }
        public DateTime PSTExportOptionsDateFROM { get; set; }
        public DateTime PSTExportOptionsDateTO { get; set; }
        public bool PSTExportOptionsFolderStructureExport { get; set; }
        public bool PSTExportOptionsIgnoreAlreadyProcessed { get; set; }
        public bool PSTExportOptionsDoNotMarkEmails { get; set; }
        public bool PSTExportOptionsClearEmailFlag { get; set; }

        /// <summary>
        /// Rebuilt on each access from the per-user roaming ApplicationData folder plus a fixed
        /// subfolder and file name.
        /// </summary>
        private static string FilePath
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                    "MArcImportExport", "ImportExportSettings.xml");
            }
        }

        /// <summary>
        /// Reads the saved settings; a missing or unreadable file gives the defaults.
        /// </summary>
        public static ImportExportSettings Load()
        {
            try
            {
                // A missing file skips the trace and goes straight to the defaults below.
                if (File.Exists(FilePath))
                {
                    using (FileStream stream = File.OpenRead(FilePath))
                    {
                        // Deserialize throws InvalidOperationException on malformed XML or a wrong
                        // root element; the catch turns that into the defaults.
                        return (ImportExportSettings)new XmlSerializer(typeof(ImportExportSettings)).Deserialize(stream);
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message is traced, not the stack.
                Trace.WriteLine(string.Format("Failed to load the settings: {0}", ex.Message), CAT);
            }
            // Reached when the file is missing or reading it failed.
            return new ImportExportSettings();
        }

        /// <summary>
        /// Writes the settings; a failure is only traced, since pages save from event handlers.
        /// </summary>
        public static void Save(ImportExportSettings settings)
        {
            try
            {
                // Does nothing if the folder exists; needed before the first save, when it does
                // not.
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                // File.Create truncates an existing file, so a serializer failure midway leaves a
                // partial file that the next Load fails on and replaces with defaults.
                using (FileStream stream = File.Create(FilePath))
                {
                    new XmlSerializer(typeof(ImportExportSettings)).Serialize(stream, settings);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format("Failed to save the settings: {0}", ex.Message), CAT);
            }
        }
    }
}
