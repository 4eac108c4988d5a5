using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Codec;

namespace WLMConverter
{
    public partial class MainWindow : Form
    {
        public MainWindow()
        {
            InitializeComponent();
            ApplyLicenses();
            InitializeOptions();
            MessageCaption = "WLM Converter";
            outputFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "WLMConverter");
            tempFolderPath = Path.Combine(Path.GetTempPath(), "WLMConverter");
            templateFolderPath = Path.Combine(Application.StartupPath, "Templates");
            Directory.CreateDirectory(outputFolder);
            Directory.CreateDirectory(tempFolderPath);
            ServicePointManager.ServerCertificateValidationCallback = ValidateServerCertificate;
        }

        /// <summary>
        /// Shows the page of a wizard step (1 to 4). Step 5 has no page.
        /// </summary>
        private void ShowPageNo(int step)
        {
            TabPage[] pages = { optionPage, sourcePage, foldersPage, outputPage };
            if (step >= 1 && step <= pages.Length)
                mainTabs.SelectedTab = pages[step - 1];
        }

        /// <summary>
        /// Returns the Tag paths of the ticked nodes, depth first, and adds each one's display path
        /// to displayPaths in the same order.
        /// </summary>
        private List<string> GetSelectedPaths(TreeNodeCollection nodes, ref List<string> displayPaths)
        {
            List<string> paths = new List<string>();
            foreach (TreeNode node in nodes)
            {
                if (node.Checked && node.Tag != null)
                {
                    paths.Add(node.Tag.ToString());
                    displayPaths.Add(node.FullPath);
                }
                paths.AddRange(GetSelectedPaths(node.Nodes, ref displayPaths));
            }
            return paths;
        }

        /// <summary>
        /// Runs on folderLoadWorker: puts the source folder at the root of the tree, adds the
        /// folders below it that hold mail, then expands the tree on the UI thread.
        /// </summary>
        private void FillTree()
        {
            strSourceDirectory = folderPathBox.Text;
            tnRoot = new TreeNode(strSourceDirectory);
            try
            {
                // AddRootNode also expands the root's first child, which does not exist yet.
                this.Invoke(new ResetHandler(AddRootNode));
            }
            catch (Exception)
            {
            }
            LoadDirectoryNodes(strSourceDirectory, tnRoot);
            ExpandTree();
            this.Invoke(new ResetHandler(() => loadingIndicator.Visible = false));
        }

        /// <summary>
        /// Writes the tree's folder list to a metadata file in the temporary folder for each fill
        /// still pending; the last one lets ExpandTree finish the tree.
        /// </summary>
        private void MakeMetaFiles(int count)
        {
            try
            {
                Directory.CreateDirectory(tempFolderPath);
                File.WriteAllLines(Path.Combine(tempFolderPath, count + ".metadata"), folderTree.Nodes.Cast<TreeNode>().Select(n => n.FullPath));
            }
            catch
            {
            }
            if (count <= 0)
            {
                IsMetaFileLoaded = false;
                ExpandTree();
            }
        }

        /// <summary>
        /// Puts the buttons and the progress back as they are between jobs.
        /// </summary>
        private void hideLoading()
        {
            if (OwnerPanel.InvokeRequired)
            {
                this.Invoke(new ResetHandler(hideLoading));
                return;
            }
            ConvertButton.Enabled = true;
            ConvertButton.Text = StringDecoder.DecodeString(2745);
            OnTabSelected(mainTabs, EventArgs.Empty);
            CancelButton.Enabled = true;
            optionCombo.Enabled = true;
            accountSelector.Enabled = accountSelector.Visible;
            UserNameBox.Enabled = true;
            PasswordBox.Enabled = true;
            ServerBox.Enabled = true;
            PortBox.Enabled = true;
            progressBar.Visible = false;
            stopRequested = false;
        }

        /// <summary>
        /// Notes in the log that the job did not start for want of an output path.
        /// </summary>
        private void LogMissingOutputPath()
        {
            AppendLineToFile("No output path was given: the conversion did not start.");
            hideLoading();
        }

        /// <summary>
        /// Closes the dialogs that are still open besides this window; true when there were any.
        /// </summary>
        private bool CloseOtherDialogs()
        {
            List<Form> dialogs = Application.OpenForms.Cast<Form>().Where(f => f != this).ToList();
            foreach (Form dialog in dialogs)
                dialog.Close();
            return dialogs.Count > 0;
        }

        private void PlayNotificationSound()
        {
            System.Media.SystemSounds.Asterisk.Play();
        }

        /// <summary>
        /// IMAP upload through the other client: ValidateInput checks the fields and sets the
        /// connection; a login that fails there still lets the upload try.
        /// </summary>
        private void IMAPOption()
        {
            UserName = null;
            if (ValidateInput() || UserName != null)
            {
                ConnectionResult = 1;
                StartImapUpload();
            }
        }

        /// <summary>
        /// The mailbox chosen for a source account: the address inside the entry of the grid's
        /// second column.
        /// </summary>
        private string GetTargetMailbox(int row)
        {
            string entry = Convert.ToString(resultsGrid.Rows[row].Cells[1].Value);
            int start = entry.LastIndexOf(StringDecoder.DecodeString(3092));
            if (start == -1)
                return entry;
            entry = entry.Substring(start + StringDecoder.DecodeString(3092).Length);
            int end = entry.LastIndexOf(StringDecoder.DecodeString(16914));
            return end == -1 ? entry : entry.Substring(0, end);
        }

        /// <summary>
        /// Writes the mailbox picked in the menu into the target column of the clicked row.
        /// </summary>
        private void OnAccountsMenuItemClick(object sender, EventArgs e)
        {
            int row = (int)accountsMenu.Tag;
            resultsGrid.Rows[row].Cells[1].Value = ((ToolStripItem)sender).Text;
        }

        private void ShowCompletedMessage()
        {
            TopMostMessageBox.Show("The mailbox list is checked: " + SelectedNSFFiles.Count + " accounts are ready to import.", MessageCaption);
        }

        private void ShowCompletedMessageMac()
        {
            MessageBox.Show("The mailbox list is checked: " + SelectedNSFFiles.Count + " accounts are ready to import.", MessageCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void OnBrowseStoreClick(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                    txtPSTPath.Text = dialog.FileName;
            }
        }
    }
}
