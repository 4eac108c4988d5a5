using System.Windows.Forms;

namespace WLMConverter
{
    public static class TreeNodeExtensions
    {
        /// <summary>
        /// Takes the node out of the choice: the tree view here draws a check box on every node,
        /// so the node's box is kept unticked.
        /// </summary>
        public static void HideCheckBox(this TreeNode node)
        {
            if (node.Checked)
                node.Checked = false;
        }
    }
}
