using System.Collections.Generic;
using System.Windows.Forms;
using ExchPstExport;

namespace MArcImportExport.PSTImport
{
    public class ExportSelection : UserControl
    {
        /// <summary>
        /// Keyed by the root Tree of each added file. Removal and export both go through this map.
        /// </summary>
        public Dictionary<Tree, EEWizDAL> dals;
        TreeView treeView;

        public ExportSelection()
        {
            dals = new Dictionary<Tree, EEWizDAL>();
        }

        /// <summary>
        /// Grabs the tags from folders in the treeview that have been checked by the user for export.
        /// </summary>
        /// <param name="tags"></param>
        public void GetCheckedNodes(out List<Tree> tags)
        {
            // SetTreeView must be called first. Results follow the order of the top-level nodes.
            tags = new List<Tree>();
            foreach (TreeNode treeNode in treeView.Nodes)
            {
                Util.GetCheckedTreeNodes(treeNode, ref tags);
            }
        }

        /// <summary>
        /// Sets the the treeview of a mastercontrol so that the selected nodes can be selected in a child usercontrol.
        /// </summary>
        /// <param name="tv"></param>
        public void SetTreeView(TreeView tv)
        {
            treeView = tv;
        }
    }
}
