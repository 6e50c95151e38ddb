// Stand-in for the e-mail archive server, which can't be had here.
// The Search.asmx and Store.asmx operations, and the in-memory log-on sessions.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Microsoft.AspNetCore.Http;
using MimeKit;

namespace ArchiveServer
{
    public class Session
    {
        public string Ticket;
        public string ATicket;
        public string Account;
        public string DisplayName;
    }

    public class Sessions
    {
        public const string AuthCookie = ".ASPXAUTH";
        public const string TicketName = "aticket";

        /// <summary>Set by Logon on a refused log-on; the middleware then answers 401.</summary>
        public const string RefusedKey = "LogonRefused";

        private readonly ConcurrentDictionary<string, Session> byTicket = new ConcurrentDictionary<string, Session>(StringComparer.Ordinal);
        private readonly ConcurrentDictionary<string, Session> byATicket = new ConcurrentDictionary<string, Session>(StringComparer.Ordinal);

        public Session Create(string account, string displayName)
        {
            var session = new Session { Ticket = NewValue(), ATicket = NewValue(), Account = account, DisplayName = displayName };
            byTicket[session.Ticket] = session;
            byATicket[session.ATicket] = session;
            return session;
        }

        /// <summary>The session of a request: its .ASPXAUTH cookie, or an aticket header or cookie.</summary>
        public Session Find(HttpContext context)
        {
            Session session;
            string ticket = context.Request.Cookies[AuthCookie];
            if (ticket != null && byTicket.TryGetValue(ticket, out session))
            {
                return session;
            }

            string aticket = context.Request.Headers[TicketName].FirstOrDefault() ?? context.Request.Cookies[TicketName];
            if (aticket != null && byATicket.TryGetValue(aticket, out session))
            {
                return session;
            }

            return null;
        }

        private static string NewValue()
        {
            return Convert.ToHexString(RandomNumberGenerator.GetBytes(32));
        }
    }

    public class SearchService : ISearchService
    {
        private static readonly MailboxAddress ServerAddress = new MailboxAddress("Archive Server", "archive@localhost");

        private readonly Archive archive;
        private readonly Sessions sessions;
        private readonly IHttpContextAccessor http;
        private readonly string runAs;

        public SearchService(Archive archive, Sessions sessions, IHttpContextAccessor http, ServerOptions options)
        {
            this.archive = archive;
            this.sessions = sessions;
            this.http = http;
            this.runAs = options.RunAs;
        }

        public string Logon(bool currentUser, string domain, string userName, string password)
        {
            List<UserEntry> users = archive.LoadUsers();
            string account;
            string displayName;
            if (currentUser)
            {
                account = StripDomain(runAs) ?? users.Select(u => u.Account).FirstOrDefault();
                UserEntry user = users.FirstOrDefault(u => string.Equals(u.Account, account, StringComparison.OrdinalIgnoreCase));
                displayName = user != null ? user.DisplayName : account;
            }
            else
            {
                string name = StripDomain(userName);
                UserEntry user = users.FirstOrDefault(u => string.Equals(u.Account, name, StringComparison.OrdinalIgnoreCase) && u.Password == (password ?? string.Empty));
                account = user?.Account;
                displayName = user?.DisplayName;
            }

            HttpContext context = http.HttpContext;
            if (account == null)
            {
                context.Items[Sessions.RefusedKey] = true;
                return null;
            }

            Session session = sessions.Create(account, displayName);
            var cookie = new CookieOptions { Path = "/", HttpOnly = true };
            context.Response.Cookies.Append(Sessions.AuthCookie, session.Ticket, cookie);
            context.Response.Cookies.Append(Sessions.TicketName, session.ATicket, cookie);
            return displayName;
        }

        public User[] GetUsers()
        {
            return archive.LoadUsers().Select(ToUser).ToArray();
        }

        public User[] FindUsers(string query)
        {
            string[] tokens = (query ?? string.Empty).Split(';')
                .Select(t => t.Trim(' ', '\'', '\t'))
                .Where(t => t.Length > 0)
                .ToArray();
            return archive.LoadUsers()
                .Where(u => tokens.Length == 0 || tokens.Any(t => Contains(u.DisplayName, t) || Contains(u.Account, t)))
                .Select(ToUser)
                .ToArray();
        }

        public SearchResult Find(SearchOptions options, string[] userIds, string culture)
        {
            options = options ?? new SearchOptions();
            string[] stores = options.DBIds != null && options.DBIds.Length > 0 ? options.DBIds : null;
            List<string> accounts = null;
            if (userIds != null && userIds.Length > 0)
            {
                accounts = archive.LoadUsers()
                    .Where(u => userIds.Contains(u.UserId, StringComparer.OrdinalIgnoreCase))
                    .Select(u => u.Account)
                    .ToList();
            }

            List<LabelEntry> labels = archive.LoadLabels();
            var query = new Query(options, labels);
            List<ArchivedItem> matches = archive.LoadItems(stores, accounts).Where(query.Matches).ToList();

            IEnumerable<ArchivedItem> page = Sort(matches, options);
            page = page.Skip(Math.Max(0, options.HitOffset));
            if (options.HitsPerPage > 0)
            {
                page = page.Take(options.HitsPerPage);
            }

            return new SearchResult
            {
                HitCount = matches.Count,
                AuditGuid = Guid.NewGuid().ToString(),
                Hits = page.Select(ToHit).ToArray(),
            };
        }

        public string[] GetFolderIds(FolderOpt[] folderOpt)
        {
            return FolderIds(folderOpt, null);
        }

        public string[] GetFolderIdsForUser(FolderOpt[] folderOpt, string userGuid)
        {
            UserEntry user = archive.LoadUsers().FirstOrDefault(u => string.Equals(u.UserId, userGuid, StringComparison.OrdinalIgnoreCase));
            return user == null ? new string[0] : FolderIds(folderOpt, user.Account);
        }

        public byte[] GetMessage(string databaseId, string messageId, string seqGuid)
        {
            ArchivedItem item = archive.FindItem(databaseId, messageId);
            return item == null ? null : archive.MimeBytes(item);
        }

        public bool RestoreMessage(string databaseId, string messageId, string emailAddress, bool sendAsOriginal, string seqGuid)
        {
            ArchivedItem item = archive.FindItem(databaseId, messageId);
            MailboxAddress to;
            if (item == null || !MailboxAddress.TryParse(emailAddress ?? string.Empty, out to))
            {
                return false;
            }

            MimeMessage original = archive.ToMime(item);
            MimeMessage outgoing;
            if (sendAsOriginal)
            {
                outgoing = original;
                outgoing.ResentDate = DateTimeOffset.Now;
                outgoing.ResentFrom.Add(ServerAddress);
                outgoing.ResentTo.Add(to);

                // The resent block goes on top of the header, the rest stays as it was.
                foreach (HeaderId id in new[] { HeaderId.ResentTo, HeaderId.ResentFrom, HeaderId.ResentDate })
                {
                    int index = outgoing.Headers.LastIndexOf(id);
                    Header header = outgoing.Headers[index];
                    outgoing.Headers.RemoveAt(index);
                    outgoing.Headers.Insert(0, header);
                }
            }
            else
            {
                outgoing = new MimeMessage();
                outgoing.From.Add(ServerAddress);
                outgoing.To.Add(to);
                outgoing.Subject = "Archived message: " + item.Subject;
                var body = new TextPart("plain")
                {
                    Text = "This message carries the archived message \"" + item.Subject + "\" as an attachment.",
                };
                var attached = new MessagePart { Message = original };
                attached.ContentDisposition = new ContentDisposition(ContentDisposition.Attachment);
                var multipart = new Multipart("mixed");
                multipart.Add(body);
                multipart.Add(attached);
                outgoing.Body = multipart;
            }

            string outbox = Path.Combine(archive.Root, "outbox");
            Directory.CreateDirectory(outbox);
            outgoing.WriteTo(Path.Combine(outbox, Guid.NewGuid().ToString() + ".eml"));
            return true;
        }

        private string[] FolderIds(FolderOpt[] folderOpt, string account)
        {
            var ids = new List<string>();
            foreach (var mailbox in archive.Mailboxes(null))
            {
                if (account != null && !string.Equals(mailbox.Item2, account, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                foreach (string folder in Archive.FolderPaths(mailbox.Item3))
                {
                    foreach (FolderOpt opt in folderOpt ?? new FolderOpt[0])
                    {
                        string wanted = Archive.NormalizePath(opt.strFolderPath);
                        bool match = string.Equals(folder, wanted, StringComparison.OrdinalIgnoreCase) ||
                            (opt.boolSearchSubFolders && (wanted.Length == 0 || folder.StartsWith(wanted + "/", StringComparison.OrdinalIgnoreCase)));
                        if (match)
                        {
                            ids.Add(Archive.FolderId(mailbox.Item1, mailbox.Item2, folder));
                            break;
                        }
                    }
                }
            }

            return ids.ToArray();
        }

        private static IEnumerable<ArchivedItem> Sort(List<ArchivedItem> items, SearchOptions options)
        {
            string field = options.Sort ? (options.SortField ?? string.Empty).ToLowerInvariant() : string.Empty;
            bool ascending = options.Ascending;
            IOrderedEnumerable<ArchivedItem> sorted;
            switch (field)
            {
                case "subject":
                    sorted = OrderBy(items, i => i.Subject, ascending);
                    break;
                case "xmlsender":
                    sorted = OrderBy(items, i => Archive.AddressText(i.Senders), ascending);
                    break;
                case "xmlto":
                    sorted = OrderBy(items, i => Archive.AddressText(i.Recipients), ascending);
                    break;
                case "msgsize":
                    sorted = ascending ? items.OrderBy(i => i.Size) : items.OrderByDescending(i => i.Size);
                    break;
                case "sentdate":
                    sorted = ascending ? items.OrderBy(i => i.SentDate) : items.OrderByDescending(i => i.SentDate);
                    break;
                default:
                    sorted = items.OrderByDescending(i => i.SentDate);
                    break;
            }

            return sorted.ThenBy(i => i.MessageRef, StringComparer.Ordinal);
        }

        private static IOrderedEnumerable<ArchivedItem> OrderBy(IEnumerable<ArchivedItem> items, Func<ArchivedItem, string> key, bool ascending)
        {
            return ascending
                ? items.OrderBy(key, StringComparer.CurrentCultureIgnoreCase)
                : items.OrderByDescending(key, StringComparer.CurrentCultureIgnoreCase);
        }

        private static Hit ToHit(ArchivedItem item)
        {
            return new Hit
            {
                MessageID = item.MessageId,
                DatabaseID = item.Store,
                Subject = item.Subject,
                XmlSender = Archive.AddressXml(item.Senders),
                XmlTo = Archive.AddressXml(item.Recipients),
                SentDate = item.SentDate,
                Size = item.Size,
                ItemType = item.ItemType,
                FolderPath = item.FolderPath,
            };
        }

        private static User ToUser(UserEntry user)
        {
            return new User { DisplayName = user.DisplayName, UserId = user.UserId, Name = user.Account };
        }

        private static string StripDomain(string account)
        {
            if (string.IsNullOrEmpty(account))
            {
                return null;
            }

            int backslash = account.LastIndexOf('\\');
            return backslash >= 0 ? account.Substring(backslash + 1) : account;
        }

        private static bool Contains(string text, string part)
        {
            return text != null && text.IndexOf(part, StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }

    public class StoreService : IStoreService
    {
        private readonly Archive archive;

        public StoreService(Archive archive)
        {
            this.archive = archive;
        }

        public ConnectionName[] GetArchiveStores()
        {
            return archive.StoreNames()
                .Select(s => new ConnectionName { DatabaseName = s, DatabaseId = s, DatabaseType = DatabaseType.Archive })
                .ToArray();
        }

        public StoreTag[] GetTags()
        {
            return archive.LoadLabels()
                .GroupBy(l => l.Name.ToUpperInvariant() + ";" + l.Value.ToUpperInvariant())
                .Select(g => new StoreTag { Name = g.First().Name, Value = g.First().Value })
                .ToArray();
        }
    }
}
