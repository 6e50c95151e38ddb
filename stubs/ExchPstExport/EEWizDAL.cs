// Part of the ExchPstExport stand-in (see StandIn.cs).
using System.Collections.Generic;
using System.Linq;

namespace ExchPstExport
{
    /// <summary>
    /// Access to one store: a .pst file or a mailbox.
    /// </summary>
    public class EEWizDAL
    {
        internal readonly ItemStore Store;
        internal Tree Root;
        private volatile bool stopped;

        internal EEWizDAL(ItemStore store)
        {
            Store = store;
        }

        internal bool Stopped
        {
            get { return stopped; }
        }

        /// <summary>
        /// Reads the folder tree of the store, with each folder's item count.
        /// </summary>
        public Tree GetFolders()
        {
            List<string> paths = Store.List();
            SortedSet<string> folders = new SortedSet<string>(System.StringComparer.OrdinalIgnoreCase) { string.Empty };
            foreach (string path in paths.Where(path => !path.StartsWith(".")))
            {
                string folder = path.EndsWith("/") ? path : ItemStore.FolderOf(path);
                for (int slash = folder.IndexOf('/'); slash >= 0; slash = folder.IndexOf('/', slash + 1))
                {
                    folders.Add(folder.Substring(0, slash + 1));
                }
            }
            Dictionary<string, Tree> trees = new Dictionary<string, Tree>(System.StringComparer.OrdinalIgnoreCase);
            foreach (string folder in folders)
            {
                List<string> items = paths.Where(path => ItemStore.IsItem(path) &&
                    string.Equals(ItemStore.FolderOf(path), folder, System.StringComparison.OrdinalIgnoreCase)).ToList();
                Tree tree = new Tree();
                tree.Path = folder;
                tree.Name = folder.Length == 0 ? Store.Name : folder.TrimEnd('/').Split('/').Last();
                tree.Count = items.Count;
                tree.ID = (items.Any(ItemStore.IsCalendarItem) ? "C_" : "F_") + folder;
                trees[folder] = tree;
                if (folder.Length > 0)
                {
                    trees[ItemStore.FolderOf(folder.TrimEnd('/'))].nodes.Add(tree);
                }
            }
            Root = trees[string.Empty];
            return Root;
        }

        /// <summary>
        /// Writes an item into a folder of the store, creating both as needed.
        /// </summary>
        public void AddItem(string folderPath, string fileName, byte[] content)
        {
            string folder = string.IsNullOrEmpty(folderPath) ? string.Empty : folderPath.Replace('\\', '/').Trim('/') + "/";
            Store.Write(folder + fileName, content);
        }

        /// <summary>
        /// Makes a running ProcessEmails for this store return at its next item.
        /// </summary>
        public void StopProcessing()
        {
            stopped = true;
        }

        public void UnInit()
        {
            stopped = true;
            Root = null;
        }
    }
}
