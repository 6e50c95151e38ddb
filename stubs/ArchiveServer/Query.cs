// Stand-in for the e-mail archive server, which can't be had here.
// Turns SearchOptions into a predicate over archived items.
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArchiveServer
{
    public class Query
    {
        private readonly List<Func<ArchivedItem, bool>> and = new List<Func<ArchivedItem, bool>>();
        private readonly List<Func<ArchivedItem, bool>> or = new List<Func<ArchivedItem, bool>>();
        private readonly List<Func<ArchivedItem, bool>> not = new List<Func<ArchivedItem, bool>>();
        private readonly bool joinWithOr;

        public Query(SearchOptions options, List<LabelEntry> labels)
        {
            foreach (FieldOpt field in options.Fields ?? new FieldOpt[0])
            {
                string fieldName = field.fieldname, text = field.query;
                Add(field.boolop, item => FieldMatches(item, fieldName, text));
            }

            foreach (RangeFieldOpt range in options.RangeFields ?? new RangeFieldOpt[0])
            {
                string fieldName = range.fieldname;
                long start = range.start, end = range.end;
                Add(range.boolop, item => RangeMatches(item, fieldName, start, end));
            }

            SearchQuery query = options.SearchQuery;
            if (query != null)
            {
                joinWithOr = query.Or;
                foreach (Tag tag in query.Tags ?? new Tag[0])
                {
                    HashSet<string> refs = Labelled(labels, tag);
                    and.Add(item => refs.Contains(item.MessageRef));
                }

                foreach (Tag tag in query.NotTags ?? new Tag[0])
                {
                    HashSet<string> refs = Labelled(labels, tag);
                    not.Add(item => refs.Contains(item.MessageRef));
                }

                // The folder ids come from GetFolderIds (a folder and its sub-folders), so they
                // make one predicate: the item lies in any of them.
                if (query.Folders != null && query.Folders.Length > 0)
                {
                    HashSet<string> folders = FolderSet(query.Folders);
                    and.Add(item => folders.Contains(item.FolderId));
                }

                if (query.NotFolders != null && query.NotFolders.Length > 0)
                {
                    HashSet<string> folders = FolderSet(query.NotFolders);
                    not.Add(item => folders.Contains(item.FolderId));
                }
            }
        }

        public bool Matches(ArchivedItem item)
        {
            if (not.Any(p => p(item)))
            {
                return false;
            }

            if (and.Count == 0 && or.Count == 0)
            {
                return true;
            }

            if (joinWithOr)
            {
                return and.Concat(or).Any(p => p(item));
            }

            return and.All(p => p(item)) && (or.Count == 0 || or.Any(p => p(item)));
        }

        /// <summary>True when every word of the query occurs in the text (case-insensitive); raw:xfirstword matches all.</summary>
        public static bool TextMatches(string text, string query)
        {
            query = (query ?? string.Empty).Trim();
            if (query.Equals("raw:xfirstword", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            foreach (string word in query.Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
            {
                string w = word.Trim('"');
                if (w.Length > 0 && (text ?? string.Empty).IndexOf(w, StringComparison.OrdinalIgnoreCase) < 0)
                {
                    return false;
                }
            }

            return true;
        }

        private static bool FieldMatches(ArchivedItem item, string fieldName, string query)
        {
            switch ((fieldName ?? string.Empty).ToLowerInvariant())
            {
                case "attachmentandbody":
                    return TextMatches(item.BodyText + "\n" + item.AttachmentText, query);
                case "subject":
                    return TextMatches(item.Subject, query);
                case "xmlsender":
                    return TextMatches(AddressSearchText(item.Senders), query);
                case "xmlto":
                    return TextMatches(AddressSearchText(item.Recipients), query);
                case "body":
                    return TextMatches(item.BodyText, query);
                case "hasattachments":
                    return item.HasAttachments;
                default:
                    return false;
            }
        }

        private static bool RangeMatches(ArchivedItem item, string fieldName, long start, long end)
        {
            long value;
            switch ((fieldName ?? string.Empty).ToLowerInvariant())
            {
                case "sentdate":
                    // The client sends ticks of local date and time.
                    value = item.SentDate.ToLocalTime().Ticks;
                    break;
                case "msgsize":
                    value = item.Size;
                    break;
                default:
                    return false;
            }

            return value >= start && value <= end;
        }

        private static string AddressSearchText(IEnumerable<MimeKit.MailboxAddress> addresses)
        {
            return string.Join("\n", addresses.Select(a => a.Name + " " + a.Address));
        }

        private static HashSet<string> Labelled(List<LabelEntry> labels, Tag tag)
        {
            var refs = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (LabelEntry label in labels)
            {
                if (string.Equals(label.Name, tag.Name, StringComparison.OrdinalIgnoreCase) &&
                    string.Equals(label.Value, tag.Value, StringComparison.OrdinalIgnoreCase))
                {
                    refs.UnionWith(label.MessageRefs);
                }
            }

            return refs;
        }

        private static HashSet<string> FolderSet(IEnumerable<string> folderIds)
        {
            return new HashSet<string>(folderIds.Select(Archive.NormalizePath), StringComparer.OrdinalIgnoreCase);
        }

        private void Add(booleanflag_t boolop, Func<ArchivedItem, bool> predicate)
        {
            switch (boolop)
            {
                case booleanflag_t.OR:
                    or.Add(predicate);
                    break;
                case booleanflag_t.ANDNOT:
                    not.Add(predicate);
                    break;
                default:
                    and.Add(predicate);
                    break;
            }
        }
    }
}
