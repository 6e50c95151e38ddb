using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Xml.Linq;
using ExchPstExport;
using MArcImportExport.MarcSearch;
using MArcImportExport.MarcStore;
using MArcImportExport.Properties;

namespace MArcImportExport.BulkExport
{
    /// <summary>
    /// The bulk export engine, shared by all pages of the wizard: it logs on to the archive server,
    /// searches it, and exports all hits of the last search to disk, to e-mail or to a PST file.
    /// </summary>
    public class BulkExport
    {
        public enum EmailType
        {
            EML,
            MSG
        }

        public enum DownloadToDiskState
        {
            Idle,
            Running,
            Paused,
            Stopped,
            Complete
        }

        public enum ErrorType
        {
            None,
            DownloadEmailFail,
            ConvertEMLtoMSGFail,
            RestoreEmailFail,
            DownloadToPSTOutlookFail
        }

        private const string CATEGORY = "BET_BulkExport";
        /// <summary>Hits fetched per request while exporting.</summary>
        private const int ExportPageSize = 100;
        /// <summary>Failed messages tolerated before a run ends.</summary>
        internal const int MaxFailedEmails = 10;
        /// <summary>Messages per Folder_N sub-folder of a download to disk.</summary>
        internal const int ItemsPerFolder = 500;

        public CookieContainer cookieContainer;

        private Hit[] hits = new Hit[0];
        private SearchOptions lastOptions;
        private string[] lastUserIds;
        private string lastCulture;
        private volatile bool stop;
        private readonly ManualResetEvent running = new ManualResetEvent(true);
        private int total;
        private int downloaded;
        private int failed;

        public event DownloadCountChangedEventHandler DownloadCountChanged;

        public ServiceConnectionDetails ConnectionDetails { get; set; }

        /// <summary>
        /// The session cookies of the archive server (.ASPXAUTH and aticket after the log-on).
        /// </summary>
        public CookieContainer Cookie
        {
            get
            {
                if (cookieContainer == null)
                {
                    cookieContainer = new CookieContainer();
                }
                return cookieContainer;
            }
        }

        /// <summary>
        /// The audit GUID of the last search.
        /// </summary>
        public Guid AuditGuid { get; private set; }

        public DataTable ResultsDataTable { get; private set; }

        /// <summary>
        /// The total number of hits of the last search.
        /// </summary>
        public long HitCount { get; set; }

        /// <summary>
        /// Whether the server tells each message's folder; known after the log-on.
        /// </summary>
        public bool CanExtractFolderStructure { get; private set; }

        public string DownloadPath { get; set; }
        public EmailType TypeOfEmail { get; set; }
        public string EmailAddress { get; set; }
        public bool SendAsOriginalEmail { get; set; }
        public string PSTFullPath { get; set; }
        public bool PSTFolderStructureRetention { get; set; }
        public DownloadToDiskState DownloadState { get; private set; }
        public ErrorType DownloadErrorType { get; private set; }

        public Search SearchService
        {
            get
            {
                Search search = new Search();
                Connect(search, "/Search.asmx");
                return search;
            }
        }

        private Store StoreService
        {
            get
            {
                Store store = new Store();
                Connect(store, "/Store.asmx");
                return store;
            }
        }

        private void Connect(System.Web.Services.Protocols.SoapHttpClientProtocol service, string page)
        {
            service.Url = ConnectionDetails.ArchiverUrl.TrimEnd('/') + page;
            service.CookieContainer = Cookie;
            service.UseDefaultCredentials = ConnectionDetails.LogOnUsingCurrentUser;
        }

        public static bool IsNullOrWhiteSpace(string s)
        {
            return string.IsNullOrWhiteSpace(s);
        }

        #region Connection and search

        /// <summary>
        /// Logs on to the archive server; returns the user's name, or "" when the server gives none.
        /// Throws ImportToolsException when the credentials are missing or refused.
        /// </summary>
        public string VerifyConnectionToSearch()
        {
            ServiceConnectionDetails details = ConnectionDetails;
            if (!details.LogOnUsingCurrentUser && IsNullOrWhiteSpace(details.Username))
            {
                throw new ImportToolsException(Resources.CredentialsRequired, null);
            }
            try
            {
                string user = SearchService.Logon(details.LogOnUsingCurrentUser, details.Domain, details.Username, details.Password);
                // Every hit of this server carries its folder.
                CanExtractFolderStructure = true;
                return user ?? string.Empty;
            }
            catch (WebException ex)
            {
                HttpWebResponse response = ex.Response as HttpWebResponse;
                if (response != null && response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    throw new ImportToolsException(Resources.CredentialsRequired, ex);
                }
                throw;
            }
        }

        public ConnectionName[] GetArchiveStoresList()
        {
            return StoreService.GetArchiveStores() ?? new ConnectionName[0];
        }

        public User[] GetUsers()
        {
            return SearchService.GetUsers() ?? new User[0];
        }

        public User[] GetUsers(string query)
        {
            return SearchService.FindUsers(query) ?? new User[0];
        }

        /// <summary>
        /// The labels of the logged-on user; empty when the server can't be asked.
        /// </summary>
        public List<MarcStore.Tag> GetTags()
        {
            try
            {
                return new List<MarcStore.Tag>(StoreService.GetTags() ?? new MarcStore.Tag[0]);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Failed to get the labels: " + ex.Message, CATEGORY);
                return new List<MarcStore.Tag>();
            }
        }

        /// <summary>
        /// Runs a search and returns its page of hits. Unless forExport, the search becomes the last
        /// search: its hits fill the results table, and the export acts on it.
        /// </summary>
        public Hit[] Find(SearchOptions options, string[] userIds, string culture, out Guid seqGuid, bool forExport)
        {
            SearchResult result = SearchService.Find(options, userIds, culture);
            seqGuid = new Guid(result.AuditGuid);
            Hit[] found = result.Hits ?? new Hit[0];
            if (!forExport)
            {
                lastOptions = options;
                lastUserIds = userIds;
                lastCulture = culture;
                hits = found;
                HitCount = result.HitCount;
                AuditGuid = seqGuid;
            }
            return found;
        }

        /// <summary>
        /// Makes a new, empty results table. Runs on the UI thread: the column names are read in
        /// its culture.
        /// </summary>
        public void CreateResultsDataTable()
        {
            DataTable table = new DataTable();
            table.Columns.Add("MessageID", typeof(string));
            table.Columns.Add("DatabaseID", typeof(string));
            table.Columns.Add(Resources.BET_Subject, typeof(string));
            table.Columns.Add(Resources.BET_Sender, typeof(string));
            table.Columns.Add(Resources.BET_Recipients, typeof(string));
            table.Columns.Add(Resources.BET_Date, typeof(DateTime));
            table.Columns.Add(Resources.BET_Size, typeof(long));
            table.Columns.Add("ItemType", typeof(ItemType));
            ResultsDataTable = table;
        }

        public void PopulateResultsDataTable()
        {
            foreach (Hit hit in hits)
            {
                ResultsDataTable.Rows.Add(hit.MessageID, hit.DatabaseID, hit.Subject, hit.XmlSender ?? string.Empty,
                    hit.XmlTo ?? string.Empty, hit.SentDate, hit.Size, hit.ItemType);
            }
        }

        /// <summary>
        /// Reads the server's address list (&lt;addresses&gt;&lt;address name="" email="" /&gt;...):
        /// the names for the cell, names and addresses for its tooltip.
        /// </summary>
        public UserDetails GetDisplayName(string raw)
        {
            try
            {
                List<XElement> addresses = XElement.Parse(raw).Elements("address").ToList();
                return new UserDetails(
                    string.Join("; ", addresses.Select(a => IsNullOrWhiteSpace((string)a.Attribute("name")) ? (string)a.Attribute("email") : (string)a.Attribute("name"))),
                    string.Join("; ", addresses.Select(a => string.Format("{0} <{1}>", (string)a.Attribute("name"), (string)a.Attribute("email")).Trim())));
            }
            catch (System.Xml.XmlException)
            {
                return new UserDetails(raw, raw);
            }
        }

        #endregion

        #region Export

        public void Reset()
        {
            stop = false;
            running.Set();
            total = downloaded = failed = 0;
            DownloadState = DownloadToDiskState.Idle;
            DownloadErrorType = ErrorType.None;
        }

        public void StartDownloadToDisk(EmailType type)
        {
            TypeOfEmail = type;
            Index index = new Index(DownloadPath, ItemsPerFolder);
            Start(ErrorType.DownloadEmailFail, hit => DownloadToDisk(index, hit));
        }

        public void StartRestoreToEmail(string emailAddress, bool sendAsOriginal)
        {
            EmailAddress = emailAddress;
            SendAsOriginalEmail = sendAsOriginal;
            Start(ErrorType.RestoreEmailFail, RestoreToEmail);
        }

        /// <summary>
        /// Writes the hits into a PST file: pstPath, or PSTFullPath when it is empty.
        /// </summary>
        public void StartDownloadToPST(string pstPath, bool retainFolderStructure)
        {
            if (!IsNullOrWhiteSpace(pstPath))
            {
                PSTFullPath = pstPath;
            }
            PSTFolderStructureRetention = retainFolderStructure;
            EEWizDAL pst = ExecuteDALFunction.CreatePSTMAPIDal(PSTFullPath);
            Start(ErrorType.DownloadEmailFail, hit => DownloadToPST(pst, hit));
        }

        /// <summary>
        /// Lets the run wait at its next message.
        /// </summary>
        public void Pause()
        {
            running.Reset();
            if (DownloadState == DownloadToDiskState.Running)
            {
                DownloadState = DownloadToDiskState.Paused;
            }
        }

        public void Resume()
        {
            if (DownloadState == DownloadToDiskState.Paused)
            {
                DownloadState = DownloadToDiskState.Running;
            }
            running.Set();
        }

        /// <summary>
        /// Ends the run at its next message; does not wait for it.
        /// </summary>
        public void Stop()
        {
            stop = true;
            running.Set();
        }

        private void Start(ErrorType failure, Action<Hit> export)
        {
            DownloadState = DownloadToDiskState.Running;
            Thread worker = new Thread(() => Run(failure, export));
            worker.IsBackground = true;
            worker.Start();
        }

        /// <summary>
        /// Exports every hit of the last search, page by page. A failed message is counted; past
        /// MaxFailedEmails of them the run ends with the given failure. An ExportException ends it
        /// with its own error at once.
        /// </summary>
        private void Run(ErrorType failure, Action<Hit> export)
        {
            total = (int)HitCount;
            RaiseDownloadCountChanged();
            try
            {
                for (int offset = 0; offset < total && !stop; offset += ExportPageSize)
                {
                    Guid seqGuid;
                    foreach (Hit hit in Find(PageOf(lastOptions, offset), lastUserIds, lastCulture, out seqGuid, true))
                    {
                        running.WaitOne();
                        if (stop)
                        {
                            break;
                        }
                        try
                        {
                            export(hit);
                            downloaded++;
                        }
                        catch (ExportException)
                        {
                            throw;
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine(string.Format("Failed to export {0}: {1}", hit.MessageID, ex.Message), CATEGORY);
                            failed++;
                            if (failed > MaxFailedEmails)
                            {
                                throw new ExportException(failure, ex);
                            }
                        }
                        RaiseDownloadCountChanged();
                    }
                }
            }
            catch (ExportException ex)
            {
                Trace.WriteLine("The export failed: " + ex.InnerException, CATEGORY);
                DownloadErrorType = ex.Error;
                DownloadState = DownloadToDiskState.Stopped;
                RaiseDownloadCountChanged();
                return;
            }
            catch (Exception ex)
            {
                // The search itself failed: the rest of the hits count as failed.
                Trace.WriteLine("The export search failed: " + ex, CATEGORY);
                failed = total - downloaded;
                DownloadErrorType = failure;
                DownloadState = DownloadToDiskState.Stopped;
                RaiseDownloadCountChanged();
                return;
            }
            DownloadState = stop ? DownloadToDiskState.Stopped : DownloadToDiskState.Complete;
            RaiseDownloadCountChanged();
        }

        private void RaiseDownloadCountChanged()
        {
            int percentage = DownloadState == DownloadToDiskState.Complete ? 100 :
                total == 0 ? 0 : Math.Min(99, (downloaded + failed) * 100 / total);
            DownloadCountChangedEventHandler handler = DownloadCountChanged;
            if (handler != null)
            {
                handler(this, new DownloadCountChangedEventArgs(total, downloaded, failed, percentage, null));
            }
        }

        private static SearchOptions PageOf(SearchOptions options, int offset)
        {
            SearchOptions page = new SearchOptions();
            page.Fields = options.Fields;
            page.RangeFields = options.RangeFields;
            page.RestrictSearch = options.RestrictSearch;
            page.Sort = options.Sort;
            page.Ascending = options.Ascending;
            page.SortField = options.SortField;
            page.DBIds = options.DBIds;
            page.SearchQuery = options.SearchQuery;
            page.HitOffset = offset;
            page.HitsPerPage = ExportPageSize;
            return page;
        }

        private byte[] GetMessage(Hit hit)
        {
            return SearchService.GetMessage(hit.DatabaseID, hit.MessageID, AuditGuid.ToString());
        }

        private void DownloadToDisk(Index index, Hit hit)
        {
            byte[] mime = GetMessage(hit);
            Index.IndexData position = index.Increment();
            Directory.CreateDirectory(position.FolderName);
            string file = Path.Combine(position.FolderName, string.Format("{0}_{1}", position.Position + 1, SafeName(hit.Subject)));
            File.WriteAllBytes(file + ".eml", mime);
            if (TypeOfEmail == EmailType.MSG)
            {
                try
                {
                    MsgKit.Converter.ConvertEmlToMsg(file + ".eml", file + ".msg");
                }
                catch (Exception ex)
                {
                    throw new ExportException(ErrorType.ConvertEMLtoMSGFail, ex);
                }
                finally
                {
                    File.Delete(file + ".eml");
                }
            }
        }

        private void RestoreToEmail(Hit hit)
        {
            if (!SearchService.RestoreMessage(hit.DatabaseID, hit.MessageID, EmailAddress, SendAsOriginalEmail, AuditGuid.ToString()))
            {
                throw new InvalidOperationException("The server did not restore the message.");
            }
        }

        private void DownloadToPST(EEWizDAL pst, Hit hit)
        {
            byte[] mime = GetMessage(hit);
            string folder = PSTFolderStructureRetention && CanExtractFolderStructure ? hit.FolderPath : string.Empty;
            try
            {
                pst.AddItem(folder, Guid.NewGuid().ToString("N") + ".eml", mime);
            }
            catch (Exception ex)
            {
                throw new ExportException(ErrorType.DownloadToPSTOutlookFail, ex);
            }
        }

        private static string SafeName(string name)
        {
            string safe = new string((name ?? string.Empty).Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c).ToArray());
            return safe.Length > 50 ? safe.Substring(0, 50) : safe;
        }

        /// <summary>
        /// A failure that ends an export run with its own error type.
        /// </summary>
        private class ExportException : Exception
        {
            public ExportException(ErrorType error, Exception innerException)
                : base(error.ToString(), innerException)
            {
                Error = error;
            }

            public ErrorType Error { get; private set; }
        }

        #endregion
    }
}
