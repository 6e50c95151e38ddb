// Stand-in for the e-mail archive server, which can't be had here.
// Reads the archive folder: users.txt, labels.txt and stores/<store>/<account>/<folders>/*.eml|*.ics.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using MimeKit;

namespace ArchiveServer
{
    public class UserEntry
    {
        public string DisplayName;
        public string UserId;
        public string Account;
        public string Password;
    }

    public class LabelEntry
    {
        public string Name;
        public string Value;
        public HashSet<string> MessageRefs = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
    }

    /// <summary>What the server knows about one archived message or calendar item.</summary>
    public class ArchivedItem
    {
        public string Store;
        public string Account;
        public string FolderPath;
        public string FileName;
        public string FullPath;
        public string Subject;
        public List<MailboxAddress> Senders;
        public List<MailboxAddress> Recipients;
        public DateTime SentDate;
        public long Size;
        public string BodyText;
        public string AttachmentText;
        public bool HasAttachments;
        public ItemType ItemType;

        public string MessageId => FolderPath.Length == 0 ? Account + "/" + FileName : Account + "/" + FolderPath + "/" + FileName;

        public string FolderId => Archive.FolderId(Store, Account, FolderPath);

        public string MessageRef => Store + "/" + MessageId;
    }

    public class Archive
    {
        private readonly ConcurrentDictionary<string, Tuple<DateTime, long, ArchivedItem>> cache =
            new ConcurrentDictionary<string, Tuple<DateTime, long, ArchivedItem>>(StringComparer.Ordinal);

        public Archive(string root)
        {
            Root = Path.GetFullPath(root);
        }

        public string Root { get; }

        public string StoresDir => Path.Combine(Root, "stores");

        public static string FolderId(string store, string account, string folderPath)
        {
            return folderPath.Length == 0 ? store + "/" + account : store + "/" + account + "/" + folderPath;
        }

        /// <summary>Forward slashes, no leading or trailing separator.</summary>
        public static string NormalizePath(string path)
        {
            return (path ?? string.Empty).Replace('\\', '/').Trim().Trim('/');
        }

        public List<UserEntry> LoadUsers()
        {
            var users = new List<UserEntry>();
            foreach (string[] parts in ReadLines("users.txt"))
            {
                if (parts.Length < 4)
                {
                    continue;
                }

                users.Add(new UserEntry
                {
                    DisplayName = parts[0].Trim(),
                    UserId = parts[1].Trim(),
                    Account = parts[2].Trim(),
                    Password = string.Join(";", parts.Skip(3)),
                });
            }

            return users;
        }

        public List<LabelEntry> LoadLabels()
        {
            var labels = new List<LabelEntry>();
            foreach (string[] parts in ReadLines("labels.txt"))
            {
                if (parts.Length < 2)
                {
                    continue;
                }

                var label = new LabelEntry { Name = parts[0].Trim(), Value = parts[1].Trim() };
                if (parts.Length > 2)
                {
                    foreach (string msgRef in string.Join(";", parts.Skip(2)).Split(','))
                    {
                        string normalized = NormalizePath(msgRef);
                        if (normalized.Length > 0)
                        {
                            label.MessageRefs.Add(normalized);
                        }
                    }
                }

                labels.Add(label);
            }

            return labels;
        }

        public List<string> StoreNames()
        {
            if (!Directory.Exists(StoresDir))
            {
                return new List<string>();
            }

            return Directory.GetDirectories(StoresDir).Select(Path.GetFileName).OrderBy(s => s, StringComparer.OrdinalIgnoreCase).ToList();
        }

        /// <summary>The mailbox folders (store, account, directory) of the given stores, all when null.</summary>
        public IEnumerable<Tuple<string, string, string>> Mailboxes(IEnumerable<string> stores)
        {
            foreach (string store in StoreNames())
            {
                if (stores != null && !stores.Contains(store, StringComparer.OrdinalIgnoreCase))
                {
                    continue;
                }

                foreach (string dir in Directory.GetDirectories(Path.Combine(StoresDir, store)))
                {
                    yield return Tuple.Create(store, Path.GetFileName(dir), dir);
                }
            }
        }

        /// <summary>Folder paths inside a mailbox directory, the root ("") first.</summary>
        public static IEnumerable<string> FolderPaths(string mailboxDir)
        {
            yield return string.Empty;
            foreach (string dir in Directory.EnumerateDirectories(mailboxDir, "*", SearchOption.AllDirectories))
            {
                yield return Path.GetRelativePath(mailboxDir, dir).Replace('\\', '/');
            }
        }

        /// <summary>All items of the given stores (null = all) and accounts (null = all).</summary>
        public List<ArchivedItem> LoadItems(IEnumerable<string> stores, ICollection<string> accounts)
        {
            var items = new List<ArchivedItem>();
            foreach (var mailbox in Mailboxes(stores))
            {
                if (accounts != null && !accounts.Contains(mailbox.Item2, StringComparer.OrdinalIgnoreCase))
                {
                    continue;
                }

                foreach (string file in Directory.EnumerateFiles(mailbox.Item3, "*", SearchOption.AllDirectories))
                {
                    ArchivedItem item = LoadItem(mailbox.Item1, mailbox.Item2, mailbox.Item3, file);
                    if (item != null)
                    {
                        items.Add(item);
                    }
                }
            }

            return items;
        }

        /// <summary>Finds a message by store and message id; null when unknown.</summary>
        public ArchivedItem FindItem(string store, string messageId)
        {
            string storeName = NormalizePath(store);
            string id = NormalizePath(messageId);
            if (storeName.Length == 0 || storeName.Contains('/') || storeName.StartsWith(".") ||
                id.Length == 0 || id.Split('/').Any(s => s == ".." || s == "." || s.Length == 0))
            {
                return null;
            }

            string storeDir = Path.Combine(StoresDir, storeName);
            string file = Path.Combine(storeDir, id.Replace('/', Path.DirectorySeparatorChar));
            int slash = id.IndexOf('/');
            if (slash <= 0 || !File.Exists(file))
            {
                return null;
            }

            string account = id.Substring(0, slash);
            return LoadItem(Path.GetFileName(storeDir), account, Path.Combine(storeDir, account), file);
        }

        /// <summary>The item as a MIME message: the .eml itself, or a message carrying the .ics as text/calendar.</summary>
        public byte[] MimeBytes(ArchivedItem item)
        {
            if (item.ItemType != ItemType.CalendarItem)
            {
                return File.ReadAllBytes(item.FullPath);
            }

            using (var stream = new MemoryStream())
            {
                ToMime(item).WriteTo(stream);
                return stream.ToArray();
            }
        }

        public MimeMessage ToMime(ArchivedItem item)
        {
            if (item.ItemType != ItemType.CalendarItem)
            {
                return MimeMessage.Load(item.FullPath);
            }

            string ics = File.ReadAllText(item.FullPath);
            var message = new MimeMessage();
            message.From.AddRange(item.Senders);
            message.To.AddRange(item.Recipients);
            message.Subject = item.Subject;
            message.Date = new DateTimeOffset(item.SentDate);
            var part = new TextPart("calendar");
            part.SetText(Encoding.UTF8, ics);
            string method = Calendar.Parse(ics).Method;
            if (!string.IsNullOrEmpty(method))
            {
                part.ContentType.Parameters.Add("method", method);
            }

            part.ContentDisposition = new ContentDisposition(ContentDisposition.Inline) { FileName = item.FileName };
            message.Body = part;
            return message;
        }

        public static string AddressXml(IEnumerable<MailboxAddress> addresses)
        {
            var root = new XElement("addresses");
            foreach (MailboxAddress address in addresses)
            {
                root.Add(new XElement("address", new XAttribute("name", address.Name ?? string.Empty), new XAttribute("email", address.Address ?? string.Empty)));
            }

            return root.ToString(SaveOptions.DisableFormatting);
        }

        public static string AddressText(IEnumerable<MailboxAddress> addresses)
        {
            return string.Join(", ", addresses.Select(a => string.IsNullOrEmpty(a.Name) ? a.Address : a.Name + " <" + a.Address + ">"));
        }

        private IEnumerable<string[]> ReadLines(string fileName)
        {
            string path = Path.Combine(Root, fileName);
            if (!File.Exists(path))
            {
                yield break;
            }

            foreach (string line in File.ReadAllLines(path))
            {
                string trimmed = line.Trim();
                if (trimmed.Length == 0 || trimmed.StartsWith("#"))
                {
                    continue;
                }

                yield return trimmed.Split(';');
            }
        }

        private ArchivedItem LoadItem(string store, string account, string mailboxDir, string file)
        {
            string extension = Path.GetExtension(file).ToLowerInvariant();
            if (extension != ".eml" && extension != ".ics")
            {
                return null;
            }

            var info = new FileInfo(file);
            Tuple<DateTime, long, ArchivedItem> cached;
            if (cache.TryGetValue(file, out cached) && cached.Item1 == info.LastWriteTimeUtc && cached.Item2 == info.Length)
            {
                return cached.Item3;
            }

            string relative = Path.GetRelativePath(mailboxDir, Path.GetDirectoryName(file)).Replace('\\', '/');
            var item = new ArchivedItem
            {
                Store = store,
                Account = account,
                FolderPath = relative == "." ? string.Empty : relative,
                FileName = info.Name,
                FullPath = file,
                Size = info.Length,
            };

            try
            {
                if (extension == ".ics")
                {
                    FillFromCalendar(item, File.ReadAllText(file));
                }
                else
                {
                    FillFromMessage(item, MimeMessage.Load(file));
                }
            }
            catch (Exception ex) when (ex is FormatException || ex is IOException)
            {
                Console.Error.WriteLine("Skipping {0}: {1}", file, ex.Message);
                return null;
            }

            if (item.SentDate == default(DateTime))
            {
                item.SentDate = info.LastWriteTimeUtc;
            }

            cache[file] = Tuple.Create(info.LastWriteTimeUtc, info.Length, item);
            return item;
        }

        private static void FillFromMessage(ArchivedItem item, MimeMessage message)
        {
            item.Subject = message.Subject ?? string.Empty;
            item.Senders = message.From.Mailboxes.ToList();
            item.Recipients = message.To.Mailboxes.Concat(message.Cc.Mailboxes).Concat(message.Bcc.Mailboxes).ToList();
            if (message.Date != DateTimeOffset.MinValue)
            {
                item.SentDate = message.Date.UtcDateTime;
            }

            item.BodyText = message.TextBody ?? HtmlToText(message.HtmlBody) ?? string.Empty;

            var attachmentText = new StringBuilder();
            foreach (MimeEntity attachment in message.Attachments)
            {
                item.HasAttachments = true;
                string name = attachment.ContentDisposition?.FileName ?? attachment.ContentType.Name;
                if (!string.IsNullOrEmpty(name))
                {
                    attachmentText.AppendLine(name);
                }

                var text = attachment as TextPart;
                if (text != null)
                {
                    attachmentText.AppendLine(text.IsHtml ? HtmlToText(text.Text) : text.Text);
                }
            }

            item.AttachmentText = attachmentText.ToString();

            item.ItemType = ItemType.Mail;
            foreach (TextPart part in message.BodyParts.OfType<TextPart>())
            {
                if (part.ContentType.IsMimeType("text", "calendar"))
                {
                    string method = part.ContentType.Parameters["method"] ?? Calendar.Parse(part.Text).Method;
                    if (string.Equals(method, "REQUEST", StringComparison.OrdinalIgnoreCase))
                    {
                        item.ItemType = ItemType.CalendarRequest;
                    }
                }
            }
        }

        private static void FillFromCalendar(ArchivedItem item, string ics)
        {
            Calendar calendar = Calendar.Parse(ics);
            item.Subject = calendar.Summary ?? string.Empty;
            item.Senders = calendar.Organizer != null ? new List<MailboxAddress> { calendar.Organizer } : new List<MailboxAddress>();
            item.Recipients = calendar.Attendees;
            item.SentDate = calendar.Start ?? default(DateTime);
            item.BodyText = calendar.Description ?? string.Empty;
            item.AttachmentText = string.Empty;
            item.ItemType = ItemType.CalendarItem;
        }

        private static string HtmlToText(string html)
        {
            if (html == null)
            {
                return null;
            }

            string text = Regex.Replace(html, "<(script|style)[^>]*>.*?</\\1>", " ", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "<[^>]+>", " ");
            return WebUtility.HtmlDecode(text);
        }
    }

    /// <summary>The few iCalendar properties the server needs, from the first VEVENT.</summary>
    public class Calendar
    {
        public string Method;
        public string Summary;
        public string Description;
        public DateTime? Start;
        public MailboxAddress Organizer;
        public List<MailboxAddress> Attendees = new List<MailboxAddress>();

        public static Calendar Parse(string ics)
        {
            var calendar = new Calendar();
            // Unfold: a line starting with a space or tab continues the previous one.
            string unfolded = Regex.Replace(ics ?? string.Empty, "\r?\n[ \t]", string.Empty);
            bool inEvent = false, eventDone = false;
            foreach (string rawLine in unfolded.Split('\n'))
            {
                string line = rawLine.TrimEnd('\r');
                int colon = IndexOfValue(line);
                if (colon < 0)
                {
                    continue;
                }

                string[] nameAndParams = SplitParams(line.Substring(0, colon));
                string name = nameAndParams[0].ToUpperInvariant();
                string value = line.Substring(colon + 1);

                if (name == "BEGIN" && value.Trim().Equals("VEVENT", StringComparison.OrdinalIgnoreCase) && !eventDone)
                {
                    inEvent = true;
                }
                else if (name == "END" && value.Trim().Equals("VEVENT", StringComparison.OrdinalIgnoreCase) && inEvent)
                {
                    inEvent = false;
                    eventDone = true;
                }
                else if (name == "METHOD" && !inEvent)
                {
                    calendar.Method = value.Trim();
                }
                else if (inEvent)
                {
                    switch (name)
                    {
                        case "SUMMARY":
                            calendar.Summary = Unescape(value);
                            break;
                        case "DESCRIPTION":
                            calendar.Description = Unescape(value);
                            break;
                        case "DTSTART":
                            calendar.Start = ParseDate(value.Trim(), Param(nameAndParams, "TZID"));
                            break;
                        case "ORGANIZER":
                            calendar.Organizer = ParseAddress(nameAndParams, value);
                            break;
                        case "ATTENDEE":
                            calendar.Attendees.Add(ParseAddress(nameAndParams, value));
                            break;
                    }
                }
            }

            return calendar;
        }

        /// <summary>Index of the colon that ends the property name and parameters (colons in quoted parameters skipped).</summary>
        private static int IndexOfValue(string line)
        {
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                if (line[i] == '"')
                {
                    quoted = !quoted;
                }
                else if (line[i] == ':' && !quoted)
                {
                    return i;
                }
            }

            return -1;
        }

        private static string[] SplitParams(string nameAndParams)
        {
            return Regex.Split(nameAndParams, ";(?=(?:[^\"]*\"[^\"]*\")*[^\"]*$)");
        }

        private static string Param(string[] nameAndParams, string param)
        {
            foreach (string p in nameAndParams.Skip(1))
            {
                int eq = p.IndexOf('=');
                if (eq > 0 && p.Substring(0, eq).Equals(param, StringComparison.OrdinalIgnoreCase))
                {
                    return p.Substring(eq + 1).Trim('"');
                }
            }

            return null;
        }

        private static MailboxAddress ParseAddress(string[] nameAndParams, string value)
        {
            string email = value.Trim();
            if (email.StartsWith("mailto:", StringComparison.OrdinalIgnoreCase))
            {
                email = email.Substring(7);
            }

            return new MailboxAddress(Param(nameAndParams, "CN") ?? string.Empty, email);
        }

        private static string Unescape(string value)
        {
            return Regex.Replace(value, @"\\([\\;,nN])", m => m.Groups[1].Value == "n" || m.Groups[1].Value == "N" ? "\n" : m.Groups[1].Value);
        }

        /// <summary>DTSTART as UTC: "...Z" is UTC, a TZID is looked up, anything else is server-local time.</summary>
        private static DateTime? ParseDate(string value, string tzid)
        {
            string[] formats = { "yyyyMMdd'T'HHmmss'Z'", "yyyyMMdd'T'HHmmss", "yyyyMMdd" };
            DateTime parsed;
            if (!DateTime.TryParseExact(value, formats, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out parsed))
            {
                return null;
            }

            if (value.EndsWith("Z", StringComparison.OrdinalIgnoreCase))
            {
                return DateTime.SpecifyKind(parsed, DateTimeKind.Utc);
            }

            if (tzid != null)
            {
                try
                {
                    return TimeZoneInfo.ConvertTimeToUtc(parsed, TimeZoneInfo.FindSystemTimeZoneById(tzid));
                }
                catch (TimeZoneNotFoundException)
                {
                }
            }

            return DateTime.SpecifyKind(parsed, DateTimeKind.Local).ToUniversalTime();
        }
    }
}
