using System.Windows.Forms;

namespace WLMConverter
{
    public partial class MainWindow : Form
    {

        /// <summary>
        /// The first node goes at the root and is selected and focused; later nodes go under
        /// treeNodes. currentNode always holds the newly added node.
        /// </summary>
        public void Add1(TreeNode treeNodes, string strSource, int iImage, int yImage)
        {
            statusLabel2.Text = strSource + " - loading...";

            if (folderTree.Nodes.Count == 0)
            {
                currentNode = folderTree.Nodes.Add(strSource, strSource, iImage, yImage);

                folderTree.SelectedNode = folderTree.Nodes[0];
                folderTree.Focus();
            }
            else
            {
                currentNode = treeNodes.Nodes.Add(strSource, strSource, iImage, yImage);
            }
        }

    }
}
