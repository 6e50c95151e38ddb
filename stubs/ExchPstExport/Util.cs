// Part of the ExchPstExport stand-in (see StandIn.cs).
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;

namespace ExchPstExport
{
    public static class ExportDebugOut
    {
        public static void Debug(string msg)
        {
            Trace.WriteLine(msg, "Debug");
        }

        public static void Error(string msg)
        {
            Trace.WriteLine(msg, "Error");
        }
    }

    public static class Util
    {
        /// <summary>
        /// Adds the Tree of every checked node under node, node included, depth first.
        /// </summary>
        public static void GetCheckedTreeNodes(TreeNode node, ref List<Tree> list)
        {
            if (node.Checked)
            {
                list.Add((Tree)node.Tag);
            }
            foreach (TreeNode child in node.Nodes)
            {
                GetCheckedTreeNodes(child, ref list);
            }
        }

        /// <summary>
        /// Checks node and all its descendants (greyed nodes refuse through BeforeCheck).
        /// </summary>
        public static void _traverseAndCheck(TreeNode node)
        {
            node.Checked = true;
            foreach (TreeNode child in node.Nodes)
            {
                _traverseAndCheck(child);
            }
        }

        public static Form _getMainForm(Control c)
        {
            return c == null ? null : c.FindForm();
        }

        /// <summary>This replacement stands for MAPI.</summary>
        public static bool IsMAPIInstalled()
        {
            return true;
        }

        /// <summary>This replacement stands for Outlook's PST store.</summary>
        public static bool IsOutlookInstalled()
        {
            return true;
        }
    }
}
