// Client proxy for the archive server's search service (Search.asmx), written by hand in the
// form that wsdl.exe generates: SOAP 1.1, document/literal, wrapped.
namespace MArcImportExport.MarcSearch
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Web.Services;
    using System.Web.Services.Description;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [WebServiceBinding(Name = "SearchSoap", Namespace = "http://archive.local/search/")]
    public partial class Search : SoapHttpClientProtocol
    {
        /// <summary>
        /// Sets no Url. The caller must set Url before any call. It must also assign
        /// CookieContainer, or the session cookies set by Logon are not sent on later calls.
        /// </summary>
        public Search()
        {
        }

        /// <summary>Logs on and returns the user's display name; the server sets the session cookies.</summary>
        [SoapDocumentMethod("http://archive.local/search/Logon", RequestNamespace = "http://archive.local/search/", ResponseNamespace = "http://archive.local/search/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string Logon(bool currentUser, string domain, string userName, string password)
        {
            // Invoke matches the array items to Logon's parameters by position, and each one
            // becomes a child element of the Logon wrapper element. A server fault comes back as a
            // SoapException.
            object[] results = this.Invoke("Logon", new object[] { currentUser, domain, userName, password });
            // The wrapped response holds one result element, and it arrives as the first array
            // item.
            return (string)results[0];
        }

        /// <summary>
        /// The attribute sets the SOAPAction header and the wrapper namespaces. Literal and wrapped
        /// mean each parameter is sent as an element inside an element named after the method.
        /// </summary>
        [SoapDocumentMethod("http://archive.local/search/GetUsers", RequestNamespace = "http://archive.local/search/", ResponseNamespace = "http://archive.local/search/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public User[] GetUsers()
        {
            // No parameters, so an empty argument array is sent and the request wrapper is empty.
            object[] results = this.Invoke("GetUsers", new object[0]);
            // The cast is to the array type XmlSerializer built from the response's repeated User
            // elements.
            return (User[])results[0];
        }

        [SoapDocumentMethod("http://archive.local/search/FindUsers", RequestNamespace = "http://archive.local/search/", ResponseNamespace = "http://archive.local/search/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public User[] FindUsers(string query)
        {
            // The query string is passed through unchanged; the server decides how it matches
            // users.
            object[] results = this.Invoke("FindUsers", new object[] { query });
            return (User[])results[0];
        }

        /// <summary>
        /// Returns one SearchResult, whose HitCount is a separate value from the length of its Hits
        /// array.
        /// </summary>
        [SoapDocumentMethod("http://archive.local/search/Find", RequestNamespace = "http://archive.local/search/", ResponseNamespace = "http://archive.local/search/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public SearchResult Find(SearchOptions options, string[] userIds, string culture)
        {
            // The order options, userIds, culture must stay the same as the method's parameter
            // list, because Invoke pairs them by position.
            object[] results = this.Invoke("Find", new object[] { options, userIds, culture });
            return (SearchResult)results[0];
        }

        [SoapDocumentMethod("http://archive.local/search/GetFolderIds", RequestNamespace = "http://archive.local/search/", ResponseNamespace = "http://archive.local/search/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string[] GetFolderIds(FolderOpt[] folderOpt)
        {
            // Takes folder paths with a subfolder flag each and returns folder ids as strings.
            object[] results = this.Invoke("GetFolderIds", new object[] { folderOpt });
            return (string[])results[0];
        }

        [SoapDocumentMethod("http://archive.local/search/GetFolderIdsForUser", RequestNamespace = "http://archive.local/search/", ResponseNamespace = "http://archive.local/search/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string[] GetFolderIdsForUser(FolderOpt[] folderOpt, string userGuid)
        {
            // Same as GetFolderIds, with a userGuid as a second argument sent after the folder
            // options.
            object[] results = this.Invoke("GetFolderIdsForUser", new object[] { folderOpt, userGuid });
            return (string[])results[0];
        }

        /// <summary>
        /// The return element is declared base64Binary, so XmlSerializer decodes its base64 text
        /// into the byte array returned below.
        /// </summary>
        [SoapDocumentMethod("http://archive.local/search/GetMessage", RequestNamespace = "http://archive.local/search/", ResponseNamespace = "http://archive.local/search/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement(DataType = "base64Binary")]
        public byte[] GetMessage(string databaseId, string messageId, string seqGuid)
        {
            // Three string identifiers select the message; DatabaseID and MessageID match the
            // fields of Hit of the same names.
            object[] results = this.Invoke("GetMessage", new object[] { databaseId, messageId, seqGuid });
            return (byte[])results[0];
        }

        [SoapDocumentMethod("http://archive.local/search/RestoreMessage", RequestNamespace = "http://archive.local/search/", ResponseNamespace = "http://archive.local/search/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool RestoreMessage(string databaseId, string messageId, string emailAddress, bool sendAsOriginal, string seqGuid)
        {
            // The result is the server's bool answer; a SOAP fault throws instead of returning
            // false.
            object[] results = this.Invoke("RestoreMessage", new object[] { databaseId, messageId, emailAddress, sendAsOriginal, seqGuid });
            return (bool)results[0];
        }
    }

    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://archive.local/search/")]
    public partial class SearchOptions
    {
        /// <summary>
        /// Backing fields for the properties below. XmlSerializer writes public properties in
        /// declaration order, and a literal binding expects the schema's element sequence, so
        /// reordering the properties changes the request.
        /// </summary>
        private int hitOffsetField;
        private int hitsPerPageField;
        private FieldOpt[] fieldsField;
        private RangeFieldOpt[] rangeFieldsField;
        private bool restrictSearchField;
        private bool sortField;
        private bool ascendingField;
        private string sortFieldField;
        private string[] dBIdsField;
        private SearchQuery searchQueryField;

        /// <summary>
        /// Value types such as these ints and bools are always serialized, even at 0 or false,
        /// since there is no Specified companion.
        /// </summary>
        public int HitOffset { get { return this.hitOffsetField; } set { this.hitOffsetField = value; } }

        public int HitsPerPage { get { return this.hitsPerPageField; } set { this.hitsPerPageField = value; } }

        /// <summary>
        /// Array properties serialize as a wrapper element holding one child per item; a null array
        /// writes no element.
        /// </summary>
        public FieldOpt[] Fields { get { return this.fieldsField; } set { this.fieldsField = value; } }

        public RangeFieldOpt[] RangeFields { get { return this.rangeFieldsField; } set { this.rangeFieldsField = value; } }

        public bool RestrictSearch { get { return this.restrictSearchField; } set { this.restrictSearchField = value; } }

        public bool Sort { get { return this.sortField; } set { this.sortField = value; } }

        public bool Ascending { get { return this.ascendingField; } set { this.ascendingField = value; } }

        public string SortField { get { return this.sortFieldField; } set { this.sortFieldField = value; } }

        public string[] DBIds { get { return this.dBIdsField; } set { this.dBIdsField = value; } }

        public SearchQuery SearchQuery { get { return this.searchQueryField; } set { this.searchQueryField = value; } }
    }

    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://archive.local/search/")]
    public partial class FieldOpt
    {
        private string fieldnameField;
        private string queryField;
        private booleanflag_t boolopField;

        public string fieldname { get { return this.fieldnameField; } set { this.fieldnameField = value; } }

        public string query { get { return this.queryField; } set { this.queryField = value; } }

        public booleanflag_t boolop { get { return this.boolopField; } set { this.boolopField = value; } }
    }

    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://archive.local/search/")]
    public partial class RangeFieldOpt
    {
        private string fieldnameField;
        /// <summary>
        /// Range bounds are long values, sent as xs:long.
        /// </summary>
        private long startField;
        private long endField;
        private booleanflag_t boolopField;

        public string fieldname { get { return this.fieldnameField; } set { this.fieldnameField = value; } }

        public long start { get { return this.startField; } set { this.startField = value; } }

        public long end { get { return this.endField; } set { this.endField = value; } }

        public booleanflag_t boolop { get { return this.boolopField; } set { this.boolopField = value; } }
    }

    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://archive.local/search/")]
    public partial class FolderOpt
    {
        private string strFolderPathField;
        private bool boolSearchSubFoldersField;

        public string strFolderPath { get { return this.strFolderPathField; } set { this.strFolderPathField = value; } }

        public bool boolSearchSubFolders { get { return this.boolSearchSubFoldersField; } set { this.boolSearchSubFoldersField = value; } }
    }

    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://archive.local/search/")]
    public partial class SearchQuery
    {
        /// <summary>
        /// Bool serialized as true or false text, always present in the request.
        /// </summary>
        private bool orField;
        private Tag[] tagsField;
        private Tag[] notTagsField;
        private string[] foldersField;
        private string[] notFoldersField;

        public bool Or { get { return this.orField; } set { this.orField = value; } }

        public Tag[] Tags { get { return this.tagsField; } set { this.tagsField = value; } }

        public Tag[] NotTags { get { return this.notTagsField; } set { this.notTagsField = value; } }

        public string[] Folders { get { return this.foldersField; } set { this.foldersField = value; } }

        public string[] NotFolders { get { return this.notFoldersField; } set { this.notFoldersField = value; } }
    }

    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://archive.local/search/")]
    public partial class Tag
    {
        private string nameField;
        private TagType typeField;
        private string valueField;

        public string Name { get { return this.nameField; } set { this.nameField = value; } }

        public TagType Type { get { return this.typeField; } set { this.typeField = value; } }

        public string Value { get { return this.valueField; } set { this.valueField = value; } }
    }

    /// <summary>
    /// XmlSerializer writes enum members by name, so every name here must match the server schema's
    /// spelling exactly.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://archive.local/search/")]
    public enum TagType
    {
        /// <summary>
        /// Declaration order here only sets the numeric values in .NET; the wire carries the names.
        /// </summary>
        User,
        System,
    }

    /// <summary>
    /// Sent as AND, OR or ANDNOT text; a response value not in this list makes deserialization
    /// throw.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://archive.local/search/")]
    public enum booleanflag_t
    {
        AND,
        OR,
        ANDNOT,
    }

    /// <summary>
    /// Parsed from the response by name; an item type the server adds beyond these three fails
    /// deserialization.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://archive.local/search/")]
    public enum ItemType
    {
        Mail,
        CalendarItem,
        CalendarRequest,
    }

    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://archive.local/search/")]
    public partial class User
    {
        private string displayNameField;
        private string userIdField;
        private string nameField;

        public string DisplayName { get { return this.displayNameField; } set { this.displayNameField = value; } }

        public string UserId { get { return this.userIdField; } set { this.userIdField = value; } }

        public string Name { get { return this.nameField; } set { this.nameField = value; } }
    }

    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://archive.local/search/")]
    public partial class SearchResult
    {
        /// <summary>
        /// HitCount is a long, so totals beyond int range are kept.
        /// </summary>
        private long hitCountField;
        private string auditGuidField;
        private Hit[] hitsField;

        public long HitCount { get { return this.hitCountField; } set { this.hitCountField = value; } }

        public string AuditGuid { get { return this.auditGuidField; } set { this.auditGuidField = value; } }

        public Hit[] Hits { get { return this.hitsField; } set { this.hitsField = value; } }
    }

    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://archive.local/search/")]
    public partial class Hit
    {
        /// <summary>
        /// Every field is filled only from the response and is never sent.
        /// </summary>
        private string messageIDField;
        private string databaseIDField;
        private string subjectField;
        private string xmlSenderField;
        private string xmlToField;
        /// <summary>
        /// Parsed from xs:dateTime text by XmlSerializer.
        /// </summary>
        private DateTime sentDateField;
        /// <summary>
        /// Size is a long value from the response.
        /// </summary>
        private long sizeField;
        private ItemType itemTypeField;
        private string folderPathField;

        public string MessageID { get { return this.messageIDField; } set { this.messageIDField = value; } }

        public string DatabaseID { get { return this.databaseIDField; } set { this.databaseIDField = value; } }

        public string Subject { get { return this.subjectField; } set { this.subjectField = value; } }

        public string XmlSender { get { return this.xmlSenderField; } set { this.xmlSenderField = value; } }

        public string XmlTo { get { return this.xmlToField; } set { this.xmlToField = value; } }

        public DateTime SentDate { get { return this.sentDateField; } set { this.sentDateField = value; } }

        public long Size { get { return this.sizeField; } set { this.sizeField = value; } }

        public ItemType ItemType { get { return this.itemTypeField; } set { this.itemTypeField = value; } }

        public string FolderPath { get { return this.folderPathField; } set { this.folderPathField = value; } }
    }
}
