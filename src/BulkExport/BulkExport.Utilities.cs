using System;
using System.IO;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace MArcImportExport.BulkExport
{	
	public class TextBoxRange
	{
		private int startPosition;		
		private int endPosition;

		public int StartPosition
		{
			get { return startPosition; }
			set { startPosition = value; }
		}

		public int EndPosition
		{
			get { return endPosition; }
			set { endPosition = value; }
		}

		public TextBoxRange(){}

		public TextBoxRange(int start, int end)
		{
			this.startPosition = start;
			this.endPosition = end;
		}

		public override string ToString()
		{
			return string.Format("[start = {0}, end = {1}]",startPosition,endPosition);
		}
		public override bool Equals(object obj)
		{
			try
			{
				// Any object that is not a TextBoxRange, including null, is never equal.
				TextBoxRange t = obj as TextBoxRange;
				if(t == null)
					return false;
				if(t.startPosition == this.startPosition && t.endPosition == this.endPosition)
					return true;
				else
					return false;
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}

		public override int GetHashCode()
		{
			// Equal ranges give equal products. Different ranges can collide, for example (2,3)
			// and (3,2) both give 6.
			return this.startPosition * this.endPosition;
		}
	}	

	internal class Index
	{
		private int index;
		private int folderLimit;
		private int folderNumber;
		private string root;
		private string folder;
		private object lockObject;

		/// <summary>
		/// Gets the current position.
		/// </summary>
		/// <value>The index of the current position.</value>
		public int Position
		{
			get
			{
				// This is read without the lock, so it may lag behind a concurrent Increment.
				return index;
			}
		}

		/// <summary>
		/// Gets the current folder name.
		/// </summary>
		/// <value>The name of the folder.</value>
		public string Folder
		{
			get
			{
				// Before the first Increment, folder is empty, so this returns the root path.
				return Path.Combine(this.root,this.folder);
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Index"/> class.
		/// </summary>
		/// <param name="root">The root folder path.</param>
		/// <param name="itemsInFolder">The number of items to put in one folder.</param>
		public Index(string root,int itemsInFolder)
		{
			this.root = root;
			this.folderLimit = itemsInFolder;			
			this.index = -1;			
			this.folderNumber = 0;
			this.folder = string.Empty;
			this.lockObject = new object();
		}

		/// <summary>
		/// Increments the index by one.
		/// </summary>
		/// <returns><see cref="IndexData"/> type object.</returns>
		public IndexData Increment()
		{
			IndexData returnData = IndexData.Empty;
			lock(this.lockObject)
			{
				this.index++;				
				// The counter starts at -1, so the first call yields 0, which opens Folder_1. With
				// a limit of 100, positions 0–99 go to Folder_1 and 100 to Folder_2. A limit of
				// zero throws DivideByZeroException here, and the lock is still released.
				if(index % this.folderLimit == 0)					
					this.folderNumber++;											
				this.folder = string.Format("Folder_{0}",this.folderNumber);
				// The result is built inside the lock so that the position and folder always come
				// from the same step, even when threads race.
				returnData = new IndexData(this.index,Path.Combine(this.root,this.folder),folderNumber);
			}
			return returnData;
		}

		/// <summary>
		/// Resets all the position data. Doesn't reset the folders though.
		/// </summary>
		public void Reset()
		{
			// The folder name is not cleared, so Folder still points at the last folder until the
			// next Increment renumbers from Folder_1.
			lock(this.lockObject)
			{
				this.index = -1;			
				this.folderNumber = 0;
			}
		}

		/// <summary>
		/// Index Data that incapsulates current position, folder number and name.
		/// </summary>
		internal struct IndexData : ICloneable
		{
			/// <summary>
			/// This is never assigned, so Empty has a null folder and zeros. Its Position of 0 is
			/// the same as the first real item's.
			/// </summary>
			private static IndexData empty;
			private string _folder;
			private int _index;
			private int _folderNumber;

			/// <summary>
			/// Gets the name of the folder.
			/// </summary>
			/// <value>The name of the folder.</value>
			public string FolderName
			{
				get
				{
					return this._folder;
				}
			}

			/// <summary>
			/// Gets or sets the position.
			/// </summary>
			/// <value>The position.</value>
			public int Position
			{
				get
				{
					return this._index;
				}
				set
				{
					this._index = value;
				}
			}

			/// <summary>
			/// Gets the folder number.
			/// </summary>
			/// <value>The folder number.</value>
			public int FolderNumber
			{
				get
				{
					return this._folderNumber;
				}
			}

			public static IndexData Empty
			{
				get
				{
					return empty;
				}
			}

			/// <summary>
			/// Initializes a new instance of the <see cref="IndexData"/> struct.
			/// </summary>
			/// <param name="index">The index value.</param>
			/// <param name="folderName">The name of the folder.</param>
			/// <param name="folderNumber">The folder number.</param>
			public IndexData(int index,string folderName,int folderNumber)
			{
				this._index = index;
				this._folder = folderName;
				this._folderNumber = folderNumber;
			}


			#region ICloneable Members

			public object Clone()
			{
				return new IndexData(this._index,this._folder,this._folderNumber);
			}

			#endregion
		}

	}
}
