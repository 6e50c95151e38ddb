// Client proxy for the archive server's store service (Store.asmx), written by hand in the
// form that wsdl.exe generates: SOAP 1.1, document/literal, wrapped.
namespace MArcImportExport.MarcStore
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
    [WebServiceBinding(Name = "StoreSoap", Namespace = "http://archive.local/store/")]
    public partial class Store : SoapHttpClientProtocol
    {
        /// <summary>
        /// Sets no Url, so the caller must set it before calling. It shares no cookies with the
        /// Search proxy unless both are given the same CookieContainer.
        /// </summary>
        public Store()
        {
        }

        /// <summary>
        /// No-argument call whose wrapped response carries one array of ConnectionName items.
        /// </summary>
        [SoapDocumentMethod("http://archive.local/store/GetArchiveStores", RequestNamespace = "http://archive.local/store/", ResponseNamespace = "http://archive.local/store/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public ConnectionName[] GetArchiveStores()
        {
            // Empty argument array because the web method takes no parameters.
            object[] results = this.Invoke("GetArchiveStores", new object[0]);
            // The first result item is the whole deserialized array.
            return (ConnectionName[])results[0];
        }

        /// <summary>Returns the labels the logged-on user can use.</summary>
        [SoapDocumentMethod("http://archive.local/store/GetTags", RequestNamespace = "http://archive.local/store/", ResponseNamespace = "http://archive.local/store/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public Tag[] GetTags()
        {
            // Sent with no arguments, so the label list depends only on the session of the caller.
            object[] results = this.Invoke("GetTags", new object[0]);
            return (Tag[])results[0];
        }
    }

    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://archive.local/store/")]
    public partial class ConnectionName
    {
        /// <summary>
        /// Fields written in declaration order for the store schema's sequence.
        /// </summary>
        private string databaseNameField;
        private string databaseIdField;
        private DatabaseType databaseTypeField;

        public string DatabaseName { get { return this.databaseNameField; } set { this.databaseNameField = value; } }

        public string DatabaseId { get { return this.databaseIdField; } set { this.databaseIdField = value; } }

        public DatabaseType DatabaseType { get { return this.databaseTypeField; } set { this.databaseTypeField = value; } }
    }

    /// <summary>
    /// Only one member is declared, so a response with any other database type name makes
    /// XmlSerializer throw.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://archive.local/store/")]
    public enum DatabaseType
    {
        Archive,
    }

    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://archive.local/store/")]
    public partial class Tag
    {
        /// <summary>
        /// A different type from MarcSearch.Tag, which also has a Type. The two are not
        /// interchangeable, so passing these labels to a search needs a conversion.
        /// </summary>
        private string nameField;
        private string valueField;

        public string Name { get { return this.nameField; } set { this.nameField = value; } }

        public string Value { get { return this.valueField; } set { this.valueField = value; } }
    }
}
