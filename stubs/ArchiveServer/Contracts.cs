// Stand-in for the e-mail archive server, which can't be had here.
// Service contracts and data types; element names and namespaces match the client proxies
// in src/MarcSearch/Reference.cs and src/MarcStore/Reference.cs.
using System;
using System.ServiceModel;
using System.Xml.Serialization;

namespace ArchiveServer
{
    public static class Ns
    {
        public const string Search = "http://archive.local/search/";
        public const string Store = "http://archive.local/store/";
    }

    [ServiceContract(Namespace = Ns.Search)]
    public interface ISearchService
    {
        [OperationContract(Action = Ns.Search + "Logon")]
        string Logon(bool currentUser, string domain, string userName, string password);

        [OperationContract(Action = Ns.Search + "GetUsers")]
        User[] GetUsers();

        [OperationContract(Action = Ns.Search + "FindUsers")]
        User[] FindUsers(string query);

        [OperationContract(Action = Ns.Search + "Find")]
        SearchResult Find(SearchOptions options, string[] userIds, string culture);

        [OperationContract(Action = Ns.Search + "GetFolderIds")]
        string[] GetFolderIds(FolderOpt[] folderOpt);

        [OperationContract(Action = Ns.Search + "GetFolderIdsForUser")]
        string[] GetFolderIdsForUser(FolderOpt[] folderOpt, string userGuid);

        [OperationContract(Action = Ns.Search + "GetMessage")]
        byte[] GetMessage(string databaseId, string messageId, string seqGuid);

        [OperationContract(Action = Ns.Search + "RestoreMessage")]
        bool RestoreMessage(string databaseId, string messageId, string emailAddress, bool sendAsOriginal, string seqGuid);
    }

    [ServiceContract(Namespace = Ns.Store)]
    public interface IStoreService
    {
        [OperationContract(Action = Ns.Store + "GetArchiveStores")]
        ConnectionName[] GetArchiveStores();

        [OperationContract(Action = Ns.Store + "GetTags")]
        StoreTag[] GetTags();
    }

    [XmlType(Namespace = Ns.Search)]
    public class SearchOptions
    {
        public int HitOffset { get; set; }
        public int HitsPerPage { get; set; }
        public FieldOpt[] Fields { get; set; }
        public RangeFieldOpt[] RangeFields { get; set; }
        public bool RestrictSearch { get; set; }
        public bool Sort { get; set; }
        public bool Ascending { get; set; }
        public string SortField { get; set; }
        public string[] DBIds { get; set; }
        public SearchQuery SearchQuery { get; set; }
    }

    [XmlType(Namespace = Ns.Search)]
    public class FieldOpt
    {
        public string fieldname { get; set; }
        public string query { get; set; }
        public booleanflag_t boolop { get; set; }
    }

    [XmlType(Namespace = Ns.Search)]
    public class RangeFieldOpt
    {
        public string fieldname { get; set; }
        public long start { get; set; }
        public long end { get; set; }
        public booleanflag_t boolop { get; set; }
    }

    [XmlType(Namespace = Ns.Search)]
    public class FolderOpt
    {
        public string strFolderPath { get; set; }
        public bool boolSearchSubFolders { get; set; }
    }

    [XmlType(Namespace = Ns.Search)]
    public class SearchQuery
    {
        public bool Or { get; set; }
        public Tag[] Tags { get; set; }
        public Tag[] NotTags { get; set; }
        public string[] Folders { get; set; }
        public string[] NotFolders { get; set; }
    }

    [XmlType(Namespace = Ns.Search)]
    public class Tag
    {
        public string Name { get; set; }
        public TagType Type { get; set; }
        public string Value { get; set; }
    }

    [XmlType(Namespace = Ns.Search)]
    public enum TagType
    {
        User,
        System,
    }

    [XmlType(Namespace = Ns.Search)]
    public enum booleanflag_t
    {
        AND,
        OR,
        ANDNOT,
    }

    [XmlType(Namespace = Ns.Search)]
    public enum ItemType
    {
        Mail,
        CalendarItem,
        CalendarRequest,
    }

    [XmlType(Namespace = Ns.Search)]
    public class User
    {
        public string DisplayName { get; set; }
        public string UserId { get; set; }
        public string Name { get; set; }
    }

    [XmlType(Namespace = Ns.Search)]
    public class SearchResult
    {
        public long HitCount { get; set; }
        public string AuditGuid { get; set; }
        public Hit[] Hits { get; set; }
    }

    [XmlType(Namespace = Ns.Search)]
    public class Hit
    {
        public string MessageID { get; set; }
        public string DatabaseID { get; set; }
        public string Subject { get; set; }
        public string XmlSender { get; set; }
        public string XmlTo { get; set; }
        public DateTime SentDate { get; set; }
        public long Size { get; set; }
        public ItemType ItemType { get; set; }
        public string FolderPath { get; set; }
    }

    [XmlType(Namespace = Ns.Store)]
    public class ConnectionName
    {
        public string DatabaseName { get; set; }
        public string DatabaseId { get; set; }
        public DatabaseType DatabaseType { get; set; }
    }

    [XmlType(Namespace = Ns.Store)]
    public enum DatabaseType
    {
        Archive,
    }

    /// <summary>The store service's Tag (named apart from the search service's Tag).</summary>
    [XmlType("Tag", Namespace = Ns.Store)]
    public class StoreTag
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
