/*
 * XML-serializable root for a bulk export download footer that holds an initial URL and an ordered
 * list of Page objects. Pages are kept in an ArrayList; the Pages property exposes them as an
 * array copy for XmlSerializer and rebuilds the list when set.
 */
using System;
using System.Collections;
using System.Xml.Serialization;

namespace MArcImportExport.BulkExport
{
	[XmlRoot("MArcBulkExportDownloadFooter")]
	public class Footer
	{
		public Footer()
		{
			listPages = new ArrayList();
		}

		public int AddPage(Page page)
		{
			// Returns the zero-based index at which the page was appended.
			return listPages.Add(page);
		}

		#region Properties
		
		/// <summary>
		/// Represents the InitURL
		/// </summary>
		[XmlElement("InitUrl")]
		public string InitUrl
		{
			get
			{
				return initUrl;
			}
			set
			{
				initUrl = value;
			}
		}
		
		/// <summary>
		/// Represents the list of pages
		/// </summary>
		[XmlArray("PageList")]
		public Page[] Pages
		{
			get
			{
				// Each read returns a new array, so replacing its slots does not change the stored
				// list.
				Page[] newPages = new Page[listPages.Count];
				listPages.CopyTo(newPages);
				return newPages;
			}
			set
			{
				// Assigning null keeps the current pages instead of clearing them.
				if (value == null) return;
				listPages.Clear();
				foreach (Page page in value)
					listPages.Add(page);
			}
		}
		#endregion

		#region Private Variables
		private ArrayList listPages;
		private string initUrl;
		#endregion

	}
}
