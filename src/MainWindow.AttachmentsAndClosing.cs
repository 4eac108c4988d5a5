/*
 * Saves the attachments of MAPI messages into folders under outputRoot, copies source files into
 * the same tree and handles closing the window and several button clicks. SaveAttachments builds
 * each target directory from outputRoot, a folder path and a cleaned label, then keeps each saved
 * file inside that directory with IsInsideDirectory. HandleFormClosing works with the running job
 * through WorkerThread and workerResumed: it holds the job while its warning is open and then
 * releases it. Other handlers open the manual, a web page or the file picker, or ask whether the
 * job should stop.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Aspose.Email.Mapi;
using Codec;

namespace WLMConverter
{
    public partial class MainWindow : Form
    {
        private TreeNode currentNode;
        /// <summary>
        /// HandleFormClosing refuses to close while this thread is alive.
        /// </summary>
        private Thread WorkerThread;
        // Reset while a question about the running job is open; the job waits on it before
        // each message.
        private readonly ManualResetEvent workerResumed = new ManualResetEvent(true);

        private TextBox folderPathBox;
        private TreeView folderTree;
        private GroupBox sourceGroupBox;
        private Label loadingFolderLabel;
        private OpenFileDialog sourceFileDialog;

        /// <summary>
        /// Deleted with all its contents when the user confirms closing.
        /// </summary>
        private string tempFolderPath;
        private bool fileSelected;
        /// <summary>
        /// Set once any attachment is written; nothing in this class clears it again.
        /// </summary>
        private bool attachmentsSaved = false;
        /// <summary>
        /// Base of every directory that SaveAttachments and CopyFileToFolder build, joined to the
        /// rest with strings from StringDecoder.
        /// </summary>
        private string outputRoot;
        private bool stopRequested = false;
        /// <summary>
        /// Passed to Process.Start as the arguments when the manual is opened.
        /// </summary>
        private string processArguments = "";
        private string MessageCaption;

        /// <summary>
        /// One failing attachment doesn't stop the others, because each has its own try; any error
        /// is swallowed, so the caller gets no sign of a failure apart from attachmentsSaved
        /// staying false.
        /// </summary>
        private void SaveAttachments(MapiMessage message, string label, string folderPath)
        {
            try
            {
                try
                {
                    // An empty label is left as it is. Otherwise it is trimmed first and then each
                    // character that Windows forbids in names, plus tab and newline, becomes an
                    // underscore, so " Re: a/b? " becomes "Re_ a_b_".
                    if (label.Length > 0)
                    {
                        label = label.Trim();

                        label = label.Replace(':', '_');
                        label = label.Replace('*', '_');
                        label = label.Replace('?', '_');
                        label = label.Replace('>', '_');
                        label = label.Replace('<', '_');
                        label = label.Replace('|', '_');
                        label = label.Replace('"', '_');
                        label = label.Replace('\\', '_');
                        label = label.Replace('/', '_');
                        label = label.Replace('\t', '_');
                        label = label.Replace('\n', '_');
                    }
                }
                catch
                {
                }

                // Each attachment has its own try, so a bad attachment is skipped and the loop
                // goes on to the next one.
                foreach (MapiAttachment attachment in message.Attachments)
                {
                    try
                    {
                        // The name is taken from LongFileName, then DisplayName, then FileName. If
                        // all three are null it stays empty, and both the base name and the
                        // extension used below are empty too.
                        string fileName = string.Empty;

                        if (attachment.LongFileName != null)
                        {
                            fileName = attachment.LongFileName;
                        }
                        else if (attachment.DisplayName != null)
                        {
                            fileName = attachment.DisplayName;
                        }
                        else if (attachment.FileName != null)
                        {
                            fileName = attachment.FileName;
                        }

                        // Every attachment of a message goes into the same directory, made from
                        // the output root, the folder path and the cleaned label.
                        string directory = outputRoot + StringDecoder.DecodeString(3097) + folderPath + StringDecoder.DecodeString(31065) + label;

                        // If the labelled directory can't be created, for instance because the
                        // name is still not valid, the attachments go into a fixed subfolder of
                        // folderPath instead.
                        try
                        {
                            if (!Directory.Exists(directory))
                            {
                                Directory.CreateDirectory(directory);
                            }
                        }
                        catch
                        {
                            directory = outputRoot + StringDecoder.DecodeString(3097) + folderPath + StringDecoder.DecodeString(3097) + StringDecoder.DecodeString(31092);

                            if (!Directory.Exists(directory))
                            {
                                Directory.CreateDirectory(directory);
                            }
                        }

                        // The chosen name is split into base and extension, so "report.final.pdf"
                        // gives "report.final" and ".pdf".
                        string filePath = UniqueFileName(string.Empty, directory + StringDecoder.DecodeString(3097) + Path.GetFileNameWithoutExtension(fileName), Path.GetExtension(fileName));

                        // Attachment names come from the message, so a name with ".." or a rooted
                        // part could resolve outside the directory. Such an attachment is skipped
                        // without notice.
                        if (!IsInsideDirectory(directory, filePath))
                        {
                            continue;
                        }

                        // An existing file is never overwritten: a later attachment with the
                        // same name in the same directory gets a number.
                        if (!File.Exists(filePath))
                        {
                            attachment.Save(filePath);
                            attachmentsSaved = true;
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

        /// <summary>
        /// Both paths are made full first. The directory then gets exactly one trailing separator,
        /// so "C:\out\a" matches "C:\out\a\x.txt" but not "C:\out\ab\x.txt". The comparison ignores
        /// case.
        /// </summary>
        private static bool IsInsideDirectory(string directory, string filePath)
        {
            string fullDirectory = Path.GetFullPath(directory).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullFile = Path.GetFullPath(filePath);

            return fullFile.StartsWith(fullDirectory, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Copies sourceFile into outputRoot plus folderPath, creating the folder when needed and
        /// overwriting a file of the same name. Errors are swallowed.
        /// </summary>
        private void CopyFileToFolder(string folderPath, string sourceFile)
        {
            try
            {
                string targetPath = outputRoot + StringDecoder.DecodeString(3097) + folderPath;

                if (!Directory.Exists(targetPath))
                {
                    Directory.CreateDirectory(targetPath);
                }

                if (Directory.Exists(targetPath))
                {
                    string fileName = string.Empty;

                    // The file name is the text after the last backslash, so "C:\in\a.eml" is
                    // copied as "a.eml"; with no backslash the name stays empty.
                    int index = sourceFile.LastIndexOf('\\');

                    if (index != -1)
                    {
                        fileName = sourceFile.Substring(index + 1);
                    }

                    targetPath = targetPath + StringDecoder.DecodeString(3097) + fileName;

                    File.Copy(sourceFile, targetPath, true);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Cuts the path at the last place where the separator string from StringDecoder appears; a
        /// path without it comes back unchanged.
        /// </summary>
        private string TrimLastPathSegment(string path)
        {
            int index = path.LastIndexOf(StringDecoder.DecodeString(3097));

            return index != -1 ? path.Substring(0, index) : path;
        }

        /// <summary>
        /// While the worker thread is alive, closing is refused. The job is held at its next
        /// message while the warning shows, then resumed. Otherwise the user is asked to confirm:
        /// Yes removes the temporary folder and ends the process, No cancels the close.
        /// </summary>
        private void HandleFormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                try
                {
                    if (WorkerThread != null)
                    {
                        if (WorkerThread.IsAlive)
                        {
                            if (WorkerThread != null)
                            {
                                // Holds the job at its next message until the warning below is
                                // dismissed.
                                workerResumed.Reset();
                            }

                            string strContent = StringDecoder.DecodeString(31115);

                            MessageBoxButtons buttons = MessageBoxButtons.OK;
                            DialogResult result;
                            result = MessageBox.Show(strContent, MessageCaption, buttons, MessageBoxIcon.Warning);

                            // Lets the job go on once the warning is closed; without this the job
                            // would stay blocked.
                            if (WorkerThread != null) workerResumed.Set();

                            // Keeps the window open, so the job can finish.
                            e.Cancel = true;

                            return;
                        }
                    }
                }
                catch (Exception exc)
                {
                }

                string strContent_ = "Do you want to close this application?";
                MessageBoxButtons buttons_ = MessageBoxButtons.YesNo;
                DialogResult result_;
                result_ = MessageBox.Show(strContent_, MessageCaption, buttons_, MessageBoxIcon.Question);

                if (result_ == System.Windows.Forms.DialogResult.Yes)
                {

                    try
                    {
                        // Deletes recursively; a failure such as a missing or locked folder is
                        // ignored, so exiting still goes ahead.
                        System.IO.Directory.Delete(tempFolderPath, true);
                    }
                    catch (Exception exc)
                    {
                    }

                    // Kill ends the process at once, so no further closing handlers run and no
                    // thread is waited for.
                    System.Diagnostics.Process.GetCurrentProcess().Kill();
                }
                else
                {
                    e.Cancel = true;
                }
            }
            catch
            {
            }
        }

        private void HandleFormShown(object sender, EventArgs e)
        {
        }

        private void HandleReservedClick(object sender, EventArgs e)
        {
        }

        private void HandleReservedChange(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The relative path resolves against the current working directory. WaitForExit blocks the
        /// calling thread, so CloseOtherDialogs and InitializeOptions run only after the viewer
        /// closes.
        /// </summary>
        private void OpenManualAndWait(object sender, EventArgs e)
        {
            try
            {
                if (File.Exists(@".\Manual\Hardware_Download_Instruction v1.1.pdf"))
                {
                    Process viewManual = Process.Start(@".\Manual\Hardware_Download_Instruction v1.1.pdf", processArguments);
                    // A viewer that is already running gives no process to wait for.
                    viewManual?.WaitForExit();

                    CloseOtherDialogs();

                    InitializeOptions();
                }
            }
            catch
            {
            }
        }

        private void OpenHelpLink(object sender, EventArgs e)
        {
            // The address is handed to Process.Start as is, with no check and no error handling.
            Process.Start(new ProcessStartInfo(@"https://vendor.example/why-this-converter-is-powerful/"));
        }

        private void BrowseSourceFiles(object sender, EventArgs e)
        {
            try
            {
                DialogResult result = sourceFileDialog.ShowDialog(); // Show the dialog.

                // Any result other than Cancel counts as a choice and sets fileSelected.
                if (result != System.Windows.Forms.DialogResult.Cancel)
                {
                    fileSelected = true;

                    string[] sFiles = sourceFileDialog.FileNames;

                    int iLength = sFiles.Length;

                    if (iLength > 0)
                    {
                        // Only the first chosen file sets the folder box, to its directory:
                        // "C:\mail\a.eml" gives "C:\mail".
                        int index = sFiles[0].ToString().LastIndexOf(Path.DirectorySeparatorChar);

                        if (index != -1)
                        {
                            string path = sFiles[0].Substring(0, index);

                            folderPathBox.Text = path;
                        }
                    }
                }

            }
            catch (Exception exc)
            {
                // If reading the selection throws, the source group box is hidden.
                sourceGroupBox.Visible = false;
            }
        }

        /// <summary>
        /// Yes sets stopRequested; No clears it, so the last answer always wins.
        /// </summary>
        private void AskToStop(object sender, EventArgs e)
        {
            string strContent = StringDecoder.DecodeString(3109);
            MessageBoxButtons buttons = MessageBoxButtons.YesNo;
            DialogResult result = MessageBox.Show(strContent, MessageCaption, buttons, MessageBoxIcon.Question);

            if (result == System.Windows.Forms.DialogResult.Yes)
            {
                stopRequested = true;
            }
            else
            {
                stopRequested = false;
            }
        }
    }
}
