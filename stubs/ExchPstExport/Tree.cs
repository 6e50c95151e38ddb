// Part of the ExchPstExport stand-in (see StandIn.cs).
using System.Collections.Generic;

namespace ExchPstExport
{
    /// <summary>
    /// One folder of a store, with its sub-folders in display order.
    /// </summary>
    public class Tree
    {
        public string ID;
        public string Name;
        /// <summary>The number of items in the folder itself.</summary>
        public int Count;
        public List<Tree> nodes = new List<Tree>();
        /// <summary>The folder's path in its store, "" for the root.</summary>
        internal string Path;

        /// <summary>
        /// Whether the connection page reads public folders; the DALs get it as their publicFolders
        /// argument.
        /// </summary>
        public static bool IsPublicFolder { get; set; }

        internal IEnumerable<Tree> All()
        {
            yield return this;
            foreach (Tree child in nodes)
            {
                foreach (Tree tree in child.All())
                {
                    yield return tree;
                }
            }
        }
    }
}
