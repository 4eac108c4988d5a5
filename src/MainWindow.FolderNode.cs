using System.Windows.Forms;

namespace WLMConverter
{
    public partial class MainWindow : Form
    {

        /// <summary>
        /// The first node goes at the root and is selected and focused; later nodes go under
        /// parentNode. currentNode always holds the newly added node.
        /// </summary>
        public void AddFolderNode(TreeNode parentNode, string nodeText, int imageIndex, int selectedImageIndex)
        {
            loadingFolderLabel.Text = nodeText + " - loading...";

            if (folderTree.Nodes.Count == 0)
            {
                currentNode = folderTree.Nodes.Add(nodeText, nodeText, imageIndex, selectedImageIndex);

                folderTree.SelectedNode = folderTree.Nodes[0];
                folderTree.Focus();
            }
            else
            {
                currentNode = parentNode.Nodes.Add(nodeText, nodeText, imageIndex, selectedImageIndex);
            }
        }

    }
}
