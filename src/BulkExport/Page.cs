/*
 * Holds a page number and its address, which XmlSerializer reads and writes as the elements PageNo
 * and Url.
 */
using System.Xml;
using System.Xml.Serialization;
using System.Web.Services;

using MArcImportExport.MarcStore;
using MArcImportExport;

namespace MArcImportExport.BulkExport
{
    //Common class used for deserialising URL Xml file 
    public class Page
    {
        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to create instances.
        /// </summary>
        public Page()
        {

        }

        public Page(string URL, int PageNum)
        {
            url = URL;
            pageNum = PageNum;
        }

        int pageNum;
        [XmlElement("PageNo")]
        public int	PageNum
        {
            get
            {
                return pageNum;
            }
            set
            {
                pageNum = value;
            }
        }

        string url;
        /// <summary>
        /// The EmailUrl property is stored in the element named Url.
        /// </summary>
        [XmlElement("Url")]
        public string	EmailUrl
        {
            get
            {
                return url;
            }
            set
            {
                url = value;
            }
        }
    }
}
