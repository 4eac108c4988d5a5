/*
 * Handles events for the main window's controls. Picking a source folder stores its path in
 * folderPathBox, strSourceDirectory and fileSelected for the rest of the form to use. Selecting a
 * tree node copies its check state down to its children, and drawing hides the check box on root
 * nodes. Clicking a link starts a process from a string that Codec.StringDecoder returns for a
 * fixed number.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using Chilkat;

using Microsoft.Win32;

namespace WLMConverter
{
	public partial class MainWindow : System.Windows.Forms.Form
	{
        private void OnFirstLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
        }

        private void OnSecondLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
        }

        private void OnThirdLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
        }

        /// <summary>
        /// Shows the folder dialog with this window's handle as owner, so the dialog belongs to the
        /// main window.
        /// </summary>
        private void BrowseSourceDirectory(object sender, EventArgs e)
        {
            try
            {
                FolderSelect.FolderSelectDialog fsd = new FolderSelect.FolderSelectDialog();

                // The text box, the stored directory and the flag change only when ShowDialog
                // returns true; otherwise the earlier choice stays.
                if (fsd.ShowDialog(this.Handle))
                {
                    folderPathBox.Text = fsd.FileName;
                    // Clearing fileSelected here keeps the flag in step with strSourceDirectory
                    // whenever a folder is chosen.
                    fileSelected = false;
                    strSourceDirectory = fsd.FileName;
                }
            }
            catch (Exception)
            {
                // Any exception from creating or showing the dialog hides the whole source group
                // box, and the stored directory keeps its old value.
                sourceGroupBox.Visible = false;
            }
        }

        private void OnFormShown(object sender, EventArgs e)
        {

        }


        /// <summary>
        /// Expands every descendant of the selected node, then pushes its Checked state down one
        /// level. Both branches copy the parent's state: a checked parent with three children
        /// leaves all three checked, while grandchildren keep their own state.
        /// </summary>
        private void OnTreeNodeSelected(object sender, TreeViewEventArgs e)
        {
            e.Node.ExpandAll();
            if (e.Node.Nodes.Count > 0)
            {
                if (e.Node.Checked)
                {
                    SetChildNodesChecked(e.Node);
                }
                else
                {
                    ClearChildNodesChecked(e.Node);
                }
            }
        }

        /// <summary>
        /// Copies the parent's Checked value to each direct child. Setting Checked raises the
        /// tree's check events for every child changed.
        /// </summary>
        private void SetChildNodesChecked(TreeNode treeNode)
        {
            foreach (TreeNode node in treeNode.Nodes)
            {
                node.Checked = treeNode.Checked;
            }
        }
        /// <summary>
        /// Does the same copy as SetChildNodesChecked, so children end up unchecked because it is
        /// called when the parent is unchecked.
        /// </summary>
        private void ClearChildNodesChecked(TreeNode treeNode)
        {
            foreach (TreeNode node in treeNode.Nodes)
            {
                node.Checked = treeNode.Checked;
            }
        }

        private void OnTreeNodeBeforeExpand(object sender, TreeViewEventArgs e)
        {
        }

        /// <summary>
        /// Calls HideCheckBox on every level 0 node each time it is drawn, then sets DrawDefault so
        /// the system still renders the node.
        /// </summary>
        private void OnDrawTreeNode(object sender, DrawTreeNodeEventArgs e)
        {
            if (e.Node.Level == 0)
            {
                e.Node.HideCheckBox();
            }
            e.DrawDefault = true;
        }

        private void OnSourceTextChanged(object sender, EventArgs e)
        {
        }

        private void OnDestinationChanged(object sender, EventArgs e)
        {
        }

        private void OnStartButtonClick(object sender, EventArgs e)
        {
        }

        private void OnCancelButtonClick(object sender, EventArgs e)
        {
        }

        private void OnHelpButtonClick(object sender, EventArgs e)
        {
        }

        private void OnFormResize(object sender, EventArgs e)
        {
        }

        private void OnGroupBoxPaint(object sender, PaintEventArgs e)
        {

        }

        private void OnFormActivated(object sender, EventArgs e)
        {
        }

        private void OnFormDeactivated(object sender, EventArgs e)
        {
        }

        private void OnPanelPaint(object sender, PaintEventArgs e)
        {

        }

        private void OnFormEnter(object sender, EventArgs e)
        {
        }

        private void OnHeaderPaint(object sender, PaintEventArgs e)
        {

        }

        private void OnFooterPaint(object sender, PaintEventArgs e)
        {

        }

        private void OnStatusBarPaint(object sender, PaintEventArgs e)
        {

        }

        private void OnFormLeave(object sender, EventArgs e)
        {
        }

        private void OnTreeViewPaint(object sender, PaintEventArgs e)
        {

        }

        private void OnFormClosing(object sender, CancelEventArgs e)
        {

        }

        private void OnFormClosed(object sender, EventArgs e)
        {
        }

        private void OnValidatingInput(object sender, EventArgs e)
        {
        }

        private void OnValidatedInput(object sender, EventArgs e)
        {
        }

        private void OnEnabledChanged(object sender, EventArgs e)
        {
        }

        private void OnVisibleChanged(object sender, EventArgs e)
        {
        }

        private void OnToolbarPaint(object sender, PaintEventArgs e)
        {

        }

        private void OnTextBoxChanged(object sender, EventArgs e)
        {
        }

        private void OnSizeChanged(object sender, EventArgs e)
        {
        }

        private void OnLocationChanged(object sender, EventArgs e)
        {
        }

        private void OnDockChanged(object sender, EventArgs e)
        {
        }

        private void OnPaddingChanged(object sender, EventArgs e)
        {
        }

        private void OnMarginChanged(object sender, EventArgs e)
        {
        }

        private void OnBackColorChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Process.Start gets the string decoded for this number, and any exception it throws is
        /// not caught here.
        /// </summary>
        private void OpenFirstWebLink(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start(new ProcessStartInfo(Codec.StringDecoder.DecodeString(14118)));
        }

        /// <summary>
        /// Works the same way as OpenFirstWebLink, with a different number passed to the decoder.
        /// </summary>
        private void OpenSecondWebLink(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start(new ProcessStartInfo(Codec.StringDecoder.DecodeString(15492)));
        }

        /// <summary>
        /// Same pattern as the other two link handlers, using its own decoder number.
        /// </summary>
        private void OpenThirdWebLink(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start(new ProcessStartInfo(Codec.StringDecoder.DecodeString(6107)));
        }

        private void OnFormDisposed(object sender, EventArgs e)
        {
        }


    }
}
