/*
 * Builds and drives the folder tree and the surrounding conversion screen of the main form.
 * LoadDirectoryNodes walks a source directory recursively, marshals each node creation onto the UI
 * thread through folderTree.Invoke, and reads the shared currentNode field to learn which node was
 * just created. ExpandTree then sorts, selects and expands the finished tree on the UI thread, or
 * hands off to metadata file generation instead. The remaining handlers react to grid clicks, tab
 * and option changes, and the start and reset buttons, mostly toggling control visibility and
 * storing values in shared fields such as strSourceDirectory, iTargetFormat and
 * comboSelectedIndex.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using Clipboard = System.Windows.Forms.Clipboard;
using System.Net.Mail;
using MailMessage = Aspose.Email.MailMessage;
using Attachment = Aspose.Email.Attachment;
using Aspose.Email.Storage.Pst;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using Codec;
namespace WLMConverter
{
    public partial class MainWindow : System.Windows.Forms.Form
    {
        /// <summary>
        /// Recurses only into subfolders whose subtree holds at least one .nsf, .box or .eml file;
        /// folders without such files are neither added nor descended into. cancelStep1 is checked
        /// before each folder and each file, so setting it stops the walk at the next check and
        /// leaves nodes already added in place. Every failure, including access errors from
        /// GetDirectories, is swallowed and skips the folder or the whole level.
        /// </summary>
        private void LoadDirectoryNodes(string strDirectoryPath, System.Windows.Forms.TreeNode parentNode)
        {
            try
            {
                string strFolder = string.Empty;
                string[] items = Directory.GetDirectories(strDirectoryPath, "*", SearchOption.TopDirectoryOnly);
                for (int j = 0; (j < items.Length) && (cancelStep1 == false); j++)
                {
                    strFolder = items[j];
                    try
                    {
                        // The test runs on the full path rather than the last segment, so any
                        // folder whose path contains .metadata at any position is skipped together
                        // with everything below it.
                        if (!(strFolder.IndexOf(".metadata", 0) == -1))
                        {
                            continue;
                        }
                    }
                    catch
                    {
                    }

                    string foldername = string.Empty;
                    // foldername is the last path segment and feeds both the label and the icon
                    // choice below.
                    int index = strFolder.ToString().LastIndexOf(Path.DirectorySeparatorChar);
                    if (!(index == -1))
                    {
                        foldername = strFolder.ToString().Substring(index + 1);
                    }

                    string subscriptionTitle = string.Empty;
                    try
                    {
                        string[] config = Directory.GetFiles(strFolder, "subscriptions.ncf", SearchOption.TopDirectoryOnly);
                        if (!(config.Length <= 0))
                        {
                            string configFile = config[0];
                            string[] readText = File.ReadAllLines(configFile);
                            // Only the first line containing <title> is used, and the loop stops
                            // there even when that line lacks a closing tag, in which case
                            // subscriptionTitle stays empty. Example: the line "  <title>Team
                            // news</title>" gives titleStart 2 and titleEnd 18, so the substring
                            // is "<title>Team news", which becomes "Team news" once the tag is
                            // removed.
                            foreach (string s in readText)
                            {
                                string str2 = s;
                                int titleStart = str2.IndexOf("<title>", 0);
                                if (!(titleStart == -1))
                                {
                                    int titleEnd = str2.IndexOf("</title>", titleStart);
                                    if (!(titleEnd == -1))
                                    {
                                        str2 = str2.Substring(titleStart, titleEnd - titleStart);
                                        str2 = str2.Replace("<title>", "");
                                        subscriptionTitle = str2;
                                    }
                                    break;
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                    //Scanning existing NSF files inside the folders
                    try
                    {
                        // The search covers all subdirectories, so a folder qualifies when mail
                        // files exist anywhere below it, even if it holds none itself. The loop
                        // stops at the first match, and strfilePath then holds that file, which
                        // decides the .eml test below.
                        string[] FilePaths = Directory.GetFiles(strFolder, "*", SearchOption.AllDirectories);
                        if (!(FilePaths.Length <= 0))
                        {
                            string strfilePath = string.Empty;
                            bool mailFileFound = false;
                            for (int k = 0; (k < FilePaths.Length) && !cancelStep1; k++)
                            {
                                strfilePath = FilePaths[k];
                                if ((strfilePath.ToLower().EndsWith(".nsf") || strfilePath.ToLower().EndsWith(".box")) || strfilePath.ToLower().EndsWith(".eml"))
                                {
                                    mailFileFound = true;
                                    break;
                                }
                            }
                            System.Windows.Forms.TreeNode node = null;
                            if (mailFileFound)
                            {
                                // When the first matching file is .eml no node is created here and
                                // node stays null, but the recursion below still runs with that
                                // null parent.
                                if (!strfilePath.ToLower().EndsWith(".eml"))
                                {
                                    // The count in the label comes only from .nsf files directly
                                    // in this folder, so a folder whose mail files all sit deeper
                                    // shows 0. Example: folder "archive" holding three .nsf files
                                    // and no subscription title gets the label
                                    // "archive=3=folders".
                                    FilePaths = Directory.GetFiles(strFolder, "*.nsf", SearchOption.TopDirectoryOnly);
                                    string strFolderPath = string.Empty;
                                    if (subscriptionTitle.Length > 0)
                                    {
                                        strFolderPath = subscriptionTitle;
                                    }
                                    else
                                    {
                                        strFolderPath = foldername + "=" + FilePaths.Length + "=folders";
                                    }
                                    int ImageIndex = 6;
                                    // The first matching rule sets the icon, so the order of these
                                    // tests matters: "admin_forms" matches "forms" in this first
                                    // rule and gets 3 before "admin" is ever tested. Names
                                    // matching no rule keep image 6.
                                    if (foldername.ToLower().Trim().Contains("chats") || foldername.ToLower().Trim().Contains("homepages") || foldername.ToLower().Trim().Contains("forms") || foldername.ToLower().Trim().Contains("home_pages") || foldername.ToLower().Trim().Contains("templates") || foldername.ToLower().Trim().Contains(StringDecoder.DecodeString(31760)) || foldername.ToLower().Trim().Contains(StringDecoder.DecodeString(31779)))
                                    {
                                        ImageIndex = 3;
                                    }
                                    else if ((foldername.ToLower().Trim().Contains("names") || foldername.ToLower().Trim().Contains(StringDecoder.DecodeString(31796)) || foldername.ToLower().EndsWith("email.nsf")))
                                    {
                                        ImageIndex = 2;
                                    }
                                    else if (foldername.ToLower().Trim().Contains("domcfg"))
                                    {
                                        ImageIndex = 4;
                                    }
                                    else if (foldername.ToLower().Trim().Contains("admin"))
                                    {
                                        ImageIndex = 5;
                                    }
                                    else if (foldername.ToLower().Trim().Contains("box"))
                                    {
                                        ImageIndex = 8;
                                    }
                                    else if ((foldername.ToLower().Trim().Contains("diary") || foldername.ToLower().Trim().Contains("kalender")))
                                    {
                                        ImageIndex = 17;
                                    }
                                    else if (foldername.ToLower().Trim().Contains("discuss"))
                                    {
                                        ImageIndex = 13;
                                    }
                                    else if (foldername.ToLower().Trim().Contains("tasks"))
                                    {
                                        ImageIndex = 18;
                                    }
                                    // A folder with a subscription title always gets image 22,
                                    // ignoring the ImageIndex computed above.
                                    if (subscriptionTitle.Length > 0)
                                    {
                                        folderTree.Invoke(new AddNodeHandler(AddFolderNode), new object[] { parentNode, strFolderPath, 22, 22 });
                                    }
                                    else
                                    {
                                        folderTree.Invoke(new AddNodeHandler(AddFolderNode), new object[] { parentNode, strFolderPath, ImageIndex, ImageIndex });
                                    }
                                    // Control.Invoke is synchronous, so AddFolderNode has finished
                                    // and set currentNode by the time this line reads it. An
                                    // asynchronous call such as BeginInvoke would break this
                                    // hand-off.
                                    node = currentNode;
                                    node.Tag = strFolder + "\\"; // This is for getting the folder path from right directory
                                }
                                // The node just created becomes the parent for this folder's
                                // subfolders, so the tree mirrors the directory nesting of
                                // qualifying folders.
                                LoadDirectoryNodes(strFolder, node);
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
        }

        private void ExpandTree()
        {
            try
            {
                System.Windows.Forms.TreeNode MainNode;
                if (!folderTree.InvokeRequired)
                {
                    // Uses non-short-circuit & on bool operands, so all three are read. In
                    // individual-file mode with metadata loaded and no folder change, each call
                    // consumes one unit of FillCount and passes the new value to MakeMetaFiles
                    // instead of finishing the tree. Example: FillCount 3 becomes 2, then
                    // MakeMetaFiles(2) runs.
                    if ((!IsChangeFolder & rbtnIndFile.Checked & IsMetaFileLoaded))
                    {
                        FillCount = FillCount - 1;
                        MakeMetaFiles(FillCount);
                        return;
                    }
                    lblDataStatus.Visible = false;
                    // LoadDirectoryNodes stops whenever cancelStep1 is true, so it is cleared here
                    // before any later scan.
                    cancelStep1 = false;
                    btnCancelStep1.Visible = false;
                    // The first node is chosen after sorting, so the selection is the first root
                    // node in the sorted order, not the first one added.
                    folderTree.Sort();
                    if (folderTree.Nodes.Count > 0)
                    {
                        strSelectedNodeName = folderTree.Nodes[0].FullPath;
                        folderTree.SelectedNode = folderTree.Nodes[0];
                        folderTree.Focus();
                        if (rbtnIndFile.Checked)
                        {
                            // Expands only the root and its first child. If the root has no
                            // children FirstNode is null, the resulting exception is swallowed,
                            // and only the root stays expanded.
                            try
                            {
                                folderTree.SelectedNode.Expand();
                                MainNode = folderTree.SelectedNode.FirstNode;
                                MainNode.Expand();
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            folderTree.ExpandAll();
                        }
                    }
                    else
                    {
                        // With no nodes in the tree, the source directory itself is recorded as
                        // the selected name.
                        strSelectedNodeName = strSourceDirectory;
                        folderTree.ExpandAll();
                        folderTree.Focus();
                    }
                }
                else
                {
                    // Called from another thread, the method re-invokes itself on the UI thread
                    // and does all of its work in that call.
                    this.Invoke(new ResetHandler(ExpandTree), new object[0]);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// BackgroundWorker DoWork handler: FillTree runs on the worker thread, and because
        /// exceptions are swallowed here the completion event receives no error.
        /// </summary>
        private void OnFillTreeWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                FillTree();
            }
            catch
            {
            }
        }

        private void OnGridCellClick(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            // Reacts only to column 2 of data rows; a header click has RowIndex -1 and is ignored.
            // The row index is stored in accountsMenu.Tag before the menu opens at the cursor.
            if (!(((e.RowIndex < 0) || !(e.ColumnIndex == 2))))
            {
                accountsMenu.Tag = e.RowIndex;
                accountsMenu.Show(Cursor.Position);
            }
        }

        private void OnStartClick(System.Object sender, System.EventArgs e)
        {
            // SelectedNSFFiles is rebuilt from the grid on every click. A row whose second cell
            // value is null throws at ToString and is skipped by the outer catch.
            bool namesFileListed = false;
            SelectedNSFFiles.Clear();
            foreach (System.Windows.Forms.DataGridViewRow row in resultsGrid.Rows)
            {
                try
                {
                    string strFilePath = row.Cells[1].Value.ToString();
                    try
                    {
                        // Values containing "=" are cut after the first "=" and stripped of
                        // "=folders". Example: "archive=3=folders" becomes "3=folders" and then
                        // "3", apart from whatever the decoded string removes.
                        int index = strFilePath.IndexOf("=", 0);
                        if (!(index == -1))
                        {
                            strFilePath = strFilePath.Remove(0, index + 1);
                            strFilePath = strFilePath.Replace(StringDecoder.DecodeString(31838), "");
                            strFilePath = strFilePath.Replace("=folders", "");
                        }
                    }
                    catch
                    {
                    }
                    //Adding NSF file path inside the array list
                    SelectedNSFFiles.Add(strFilePath);
                    //Checking for whether Name and Adress Book path is already exists
                    if ((strFilePath == "names.nsf"))
                    {
                        // Set only on an exact, case-sensitive match, so "Names.nsf" or a full
                        // path ending in names.nsf does not count.
                        namesFileListed = true;
                    }
                }
                catch
                {
                }
            }

            // A listed names.nsf blocks the start entirely with a warning, although
            // SelectedNSFFiles stays filled with the rows already read.
            if (namesFileListed)
            {
                string strMessage = "Names.nsf file is already added, please select different folder without Names.nsf file.";
                MessageBoxButtons buttons = MessageBoxButtons.OK;
                MessageBox.Show(strMessage, MessageCaption, buttons, MessageBoxIcon.Warning);
                return;
            }
            else
            {
                PleasewaitToolStripMenuItem.Enabled = false;
                mainTabs.SelectedIndex = 0;
                // Only provider types 31, 32 and 33 lead to a completion message; for any other
                // value the method just disables the menu item and switches to the first tab.
                if (ProviderType == 31)
                {
                    ShowCompletedMessage();
                }
                else if ((ProviderType == 32 | ProviderType == 33))
                {
                    ShowCompletedMessageMac();
                }
            }
        }

        private void OnResetClick(System.Object sender, System.EventArgs e)
        {
            mainTabs.SelectedIndex = 0;
            tbtnCopyOutput.Visible = false;
            lblPstPath.Visible = false;
            lblPstPath.Text = "";
            statusText = StringDecoder.DecodeString(5674);
            btnSelectOutputPath.Enabled = false;
            btnSelectOutputPath.Visible = false;
            lblInfo.Visible = false;
            lblSplitPSTValue.Visible = false;
            FolderNameBox.Visible = false;
            btnStop.Visible = false;
            pl_DestPath.Visible = true;
            lblPSTPath.Visible = true;
            // Provider 31 hides chkExisting and rdoContentIndexSubfolder; every other provider
            // shows them.
            if (ProviderType == 31)
            {
                chkExisting.Visible = false;
                rdoContentIndexSubfolder.Visible = false;
            }
            else
            {
                chkExisting.Visible = true;
                rdoContentIndexSubfolder.Visible = true;
            }
            lblPSTPath.Enabled = true;
            rdoContentIndexSubfolder.Enabled = true;
            btnMoreOptions.Enabled = true;
            btnBack.Enabled = true;
            ConvertButton.Text = StringDecoder.DecodeString(2806);
        }

        private void OnTabSelected(System.Object sender, System.EventArgs e)
        {
            string strTabText = mainTabs.SelectedTab.Text.Trim();
            // The tab is matched by its trimmed caption against a decoded string, so changing the
            // tab's caption changes whether this handler does anything.
            if (strTabText == StringDecoder.DecodeString(2760))
            {
                ConvertButton.Text = StringDecoder.DecodeString(2789);
                // For providers 31 to 33 a checked mailboxCheckBox overrides the text just set,
                // giving the same text OnMailboxCheckChanged uses for the checked state.
                if ((ProviderType == 31 | ProviderType == 32 | ProviderType == 33))
                {
                    if (mailboxCheckBox.Checked)
                    {
                        ConvertButton.Text = StringDecoder.DecodeString(2806);
                    }
                }
            }
        }

        private void OnMailboxCheckChanged(System.Object sender, System.EventArgs e)
        {
            if (mailboxCheckBox.Checked)
            {
                ConvertButton.Text = StringDecoder.DecodeString(2806);
            }
            else
            {
                ConvertButton.Text = StringDecoder.DecodeString(2745);
            }
        }

        private void OnNameFormatToggled(System.Object sender, System.EventArgs e)
        {
            if (chkNameFormat.Checked)
            {
                accountSelector.Enabled = true;
            }
            else
            {
                accountSelector.Enabled = false;
            }
        }

        private void OnFormatSelectionChanged(System.Object sender, System.EventArgs e)
        {
            comboSelectedIndex = accountSelector.SelectedIndex;
        }

        private void OnSourceSelected(System.Object sender, System.EventArgs e)
        {
            btnBrowseFolder.Enabled = false;
            btnBrowseFile.Enabled = false;
            folderPathBox.Text = cbxSourceLocation.Text;
            IsChangeFolder = false;
            strSourceDirectory = cbxSourceLocation.Text;
        }

        private void OnSourceCleared(System.Object sender, System.EventArgs e)
        {
            btnBrowseFolder.Enabled = true;
            btnBrowseFile.Enabled = true;
            folderPathBox.Text = string.Empty;
            strSourceDirectory = string.Empty;
        }

        private void OnOutputPathChanged(System.Object sender, System.EventArgs e)
        {
            string strDate;
            string strFileName;
            string strPath;
            // Only provider type 0 builds a default output path; for other providers the box is
            // left unchanged.
            if (ProviderType == 0)
            {
                System.DateTime dtNow;
                if (useCustomCheck.Checked)
                {
                    FolderNameBox.Text = string.Empty;
                    folderDialog.SelectedPath = string.Empty;
                    dtNow = System.DateTime.Now;
                    // The name is basePath, a decoded string and the current time formatted with a
                    // decoded pattern, so each call produces a fresh timestamped name.
                    strDate = dtNow.ToString(StringDecoder.DecodeString(23554));
                    strFileName = basePath + StringDecoder.DecodeString(5671) + strDate;
                    saveDialog.FileName = strFileName;
                    strPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                    // In custom mode the Desktop path gets no suffix appended, unlike the default
                    // branch below.
                    strPath += string.Concat("\\", basePath, StringDecoder.DecodeString(5671), strDate);
                    FolderNameBox.Text = strPath;
                    statusText = StringDecoder.DecodeString(5764);
                }
                else
                {
                    statusText = StringDecoder.DecodeString(5764);
                    dtNow = System.DateTime.Now;
                    strDate = dtNow.ToString(StringDecoder.DecodeString(23554));
                    strFileName = basePath + StringDecoder.DecodeString(5671) + strDate;
                    saveDialog.FileName = strFileName;
                    FolderNameBox.Text = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                    // Default mode appends a decoded suffix after the file name on the Desktop
                    // path.
                    FolderNameBox.Text = FolderNameBox.Text + "\\" + strFileName + StringDecoder.DecodeString(15549);
                }
            }
        }

        private void OnFiltersToggled(System.Object sender, System.EventArgs e)
        {
            // All sixteen filter controls share one visibility state driven by useDefaultCheck, so
            // a new filter control must be added to both branches to stay in step.
            if (useDefaultCheck.Checked)
            {
                dateCheck.Visible = true;
                fromDatePicker.Visible = true;
                lblDateTo.Visible = true;
                toDatePicker.Visible = true;
                nameCheck.Visible = true;
                nameFilter.Visible = true;
                toCheck.Visible = true;
                toFilter.Visible = true;
                subjectCheck.Visible = true;
                subjectFilter.Visible = true;
                extraFilterCheck.Visible = true;
                extraFilterBox.Visible = true;
                otherFilterCheck.Visible = true;
                otherFilterBox.Visible = true;
                lblFolderFilter.Visible = true;
                txtFolderFilter.Visible = true;
            }
            else
            {
                dateCheck.Visible = false;
                fromDatePicker.Visible = false;
                lblDateTo.Visible = false;
                toDatePicker.Visible = false;
                nameCheck.Visible = false;
                nameFilter.Visible = false;
                toCheck.Visible = false;
                toFilter.Visible = false;
                subjectCheck.Visible = false;
                subjectFilter.Visible = false;
                extraFilterCheck.Visible = false;
                extraFilterBox.Visible = false;
                otherFilterCheck.Visible = false;
                otherFilterBox.Visible = false;
                lblFolderFilter.Visible = false;
                txtFolderFilter.Visible = false;
            }
        }

        private void OnTargetFormatChanged(System.Object sender, System.EventArgs e)
        {
            iTargetFormat = typeCombo.SelectedIndex;
            // iTargetFormat keeps the raw combo index; the custom option is shown only for index
            // 0, so no selection (-1) hides it.
            if (iTargetFormat == 0)
            {
                useCustomCheck.Visible = true;
            }
            else
            {
                useCustomCheck.Visible = false;
            }
        }

        private void AddRootNode()
        {
            // Expects tnRoot to have at least one child, since Nodes[0].Nodes[0] throws
            // ArgumentOutOfRangeException otherwise. Nodes[0] is the tree's first node, so it is
            // tnRoot only when the tree was empty beforehand.
            folderTree.Nodes.Add(tnRoot);
            folderTree.Nodes[0].Expand();
            folderTree.Nodes[0].Nodes[0].Expand();
        }

        private static bool ValidateServerCertificate(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            // Matches the RemoteCertificateValidationCallback signature and accepts a server
            // certificate only when the policy check reported no errors.
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }

        private partial class FileRecord
        {
            /// <summary>
            /// Plain data holder with public fields; nothing checks that EndTime follows StartTime.
            /// </summary>
            public string Label;
            public System.DateTime StartTime;
            public System.DateTime EndTime;
        }

    }
}
