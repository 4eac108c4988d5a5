/*
 * Uploads each mailbox file in srcMboxFiles to an IMAP server through one of three client
 * libraries: Chilkat when GmailCheckBox is checked, Aspose when ConnectionResult is 0, and MailBee
 * otherwise. It connects and signs in once, then for every file builds a target folder path from
 * FolderNameBox, the last folder name of the source root and the file's subfolders below
 * strSourceDirectory. It passes that path and the live client to ReadFolderStructure in mode 21.
 * When the loop ends or stopRequested halts it, the client is closed, and a status chosen by
 * ProviderType is shown and written through AppendLineToFile.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace WLMConverter
{
    public partial class MainWindow : System.Windows.Forms.Form
    {
        /// <summary>
        /// Exceptions from this async void handler cannot reach the caller, so the whole body sits
        /// in one try whose catch shows the message and calls hideLoading.
        /// </summary>
        private async void UploadToImap(object sender, EventArgs e)
        {
            try
            {
                // Substring(cnt + 1) later cuts the root and the separator after it from each file
                // path; e.g. root C:\Mail (7 characters) and file C:\Mail\Inbox\a.mbx give
                // Inbox\a.mbx.
                int cnt = strSourceDirectory.Length;

                // Only the client for the chosen branch is created; the other two stay null and
                // are passed to ReadFolderStructure as null.
                Chilkat.Imap chIMAP = null;
                Aspose.Email.Clients.Imap.ImapClient asImap = null;
                MailBee.ImapMail.Imap msIMAP = null;

                // bSuccess starts true because the Aspose branch never sets it and must pass the
                // check below; an exception from the Aspose constructor goes to the outer catch
                // instead.
                bool bSuccess = true;

                if (GmailCheckBox.Checked)
                {
                    try
                    {
                        chIMAP = new Chilkat.Imap();
                        // A failure while creating or unlocking the Chilkat object shows an error
                        // and returns before any connection is tried.
                        bool unlocked = chIMAP.UnlockComponent(Codec.StringDecoder.DecodeString(21610));
                    }
                    catch
                    {
                        MessageBoxButtons buttons = MessageBoxButtons.OK;
                        DialogResult result;
                        result = MessageBox.Show(Codec.StringDecoder.DecodeString(21665), MessageCaption, buttons, MessageBoxIcon.Error);
                        return;
                    }

                    // Chilkat connects with SSL on ServerPort, and Login runs only if Connect
                    // succeeded, so bSuccess ends false if either step fails.
                    chIMAP.Ssl = true;
                    chIMAP.Port = ServerPort;
                    bSuccess = chIMAP.Connect(ServerHost);

                    if (bSuccess == true)
                    {
                        bSuccess = chIMAP.Login(UserName, Password);
                    }
                }
                else if (ConnectionResult == 0)
                {
                    asImap = new Aspose.Email.Clients.Imap.ImapClient(ServerHost, ServerPort, UserName, Password);
                    asImap.Timeout = 400000;
                }
                else
                {
                    try
                    {
                        msIMAP = new MailBee.ImapMail.Imap();
                        // bSuccess is cleared first so that it becomes true only when both Connect
                        // and Login succeed; an exception also leaves it false.
                        bSuccess = false;
                        if (msIMAP.Connect(ServerHost, ServerPort) == true)
                        {
                            if (msIMAP.Login(UserName, Password) == true)
                            {
                                bSuccess = true;
                                try
                                {
                                    // The MailBee log is switched on only after a successful login
                                    // and when bEnableImapLog is set. It is written into
                                    // outputFolder with a cap of 5 * 1024 * 1024 = 5,242,880
                                    // bytes, and errors while setting it up are swallowed.
                                    if (bEnableImapLog == true)
                                    {
                                        msIMAP.Log.Enabled = true;
                                        msIMAP.Log.Filename = outputFolder + Codec.StringDecoder.DecodeString(38979);
                                        msIMAP.Log.MaxSize = 5 * 1024 * 1024;
                                    }
                                }
                                catch
                                {

                                }
                            }
                        }
                    }
                    catch
                    {
                        bSuccess = false;
                    }
                }

                // A client that could not connect or sign in uploads nothing, so the job stops here.
                if (bSuccess == false)
                {
                    MessageBox.Show("The connection to the IMAP server or the sign-in failed.", MessageCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    hideLoading();
                    return;
                }

                // srcFoldersList is read with the same index jj, so it needs at least as many
                // entries as srcMboxFiles. An exception in any iteration shows its message, hides
                // the loading display and ends the handler at once, skipping the disconnect code
                // below.
                for (int jj = 0; jj < srcMboxFiles.Count; jj++)
                {
                    try
                    {
                        string folderFullPathOnImap = "";
                        string folderFullPathOnDevice;
                        string srcFileName = "";
                        string s;
                        int pos;

                        // With the hierarchy ignored, the IMAP path starts empty and only the
                        // subfolder loop below builds it. cfDirName becomes the file's directory,
                        // cut to its last 40 characters with a decoded prefix when longer; a
                        // 50-character directory has its first 10 characters removed. A file path
                        // without a backslash makes Substring throw into the per-file catch.
                        if (cbIgnoreDirHierarchy.Checked == true)
                        {
                            folderFullPathOnImap = "";
                            pos = srcMboxFiles[jj].LastIndexOf('\\');
                            cfDirName = srcMboxFiles[jj].Substring(0, pos);

                            string foldName = cfDirName;
                            if (foldName.Length > 40)
                            {
                                foldName = foldName.Remove(0, foldName.Length - 40);
                                foldName = Codec.StringDecoder.DecodeString(6214) + foldName;
                            }
                            cfDirName = foldName;
                        }
                        else
                        {
                            // Get last folder from root as the source filename (this is going to be used as the root folder on the the destination/target server)
                            int lastFolder = strSourceDirectory.ToString().LastIndexOf('\\');

                            // A root with no backslash makes the path just FolderNameBox.Text.
                            // Otherwise it becomes FolderNameBox.Text, a backslash and the root's
                            // last folder name, e.g. box Archive and root D:\Export\Outlook give
                            // Archive\Outlook.
                            if (lastFolder != -1)
                            {
                                srcFileName = strSourceDirectory.ToString().Substring(lastFolder + 1);

                                pos = srcMboxFiles[jj].LastIndexOf('\\');
                                cfDirName = srcMboxFiles[jj].Substring(0, pos);

                                string foldName = cfDirName;
                                if (foldName.Length > 40)
                                {
                                    foldName = foldName.Remove(0, foldName.Length - 40);
                                    foldName = Codec.StringDecoder.DecodeString(6214) + foldName;
                                }
                                cfDirName = foldName;

                                folderFullPathOnImap = srcFileName;

                                try
                                {
                                    folderFullPathOnImap = FolderNameBox.Text + '\\' + folderFullPathOnImap;
                                    // When the path is longer than five characters and ends in a
                                    // decoded five-character suffix, Replace removes every
                                    // occurrence of that suffix in the path, not only the trailing
                                    // one.
                                    if (folderFullPathOnImap.Length > 5)
                                    {
                                        s = folderFullPathOnImap.Substring(folderFullPathOnImap.Length - 5, 5);
                                        if (s == Codec.StringDecoder.DecodeString(38996))
                                        {
                                            folderFullPathOnImap = folderFullPathOnImap.Replace(Codec.StringDecoder.DecodeString(38996), "");
                                        }
                                    }
                                }
                                catch { }
                            }
                            else
                            {
                                folderFullPathOnImap = FolderNameBox.Text;
                            }
                        }

                        // Strip the folder name from the directory
                        folderFullPathOnDevice = "";
                        try
                        {
                            string str = srcMboxFiles[jj];
                            // If the file path has fewer than cnt + 1 characters, Substring throws
                            // and the relative path becomes empty, so no subfolders are appended.
                            folderFullPathOnDevice = str.Substring(cnt + 1);

                            // With exactly one selected path and the hierarchy ignored, the first
                            // level under the root is dropped too, e.g. Inbox\Sub\a.mbx becomes
                            // Sub\a.mbx.
                            if ((ListSelectedPath.Count == 1) && (cbIgnoreDirHierarchy.Checked == true))
                            {
                                pos = folderFullPathOnDevice.IndexOf('\\');
                                if (pos != -1)
                                {
                                    folderFullPathOnDevice = folderFullPathOnDevice.Substring(pos + 1);
                                }
                            }
                        }
                        catch
                        {
                            folderFullPathOnDevice = "";
                        }

                        // Build a full path string.
                        pos = strSourceDirectory.ToString().LastIndexOf('\\');
                        // Runs only when the source root contains a backslash. Each
                        // backslash-terminated segment is cleaned by CleanFolderName and appended
                        // with a backslash. The final segment, the file name, has none, so IndexOf
                        // returns -1 and the loop breaks; e.g. Archive\Outlook plus
                        // Inbox\Sub\a.mbx gives Archive\Outlook\Inbox\Sub.
                        if (pos != -1)
                        {
                            while (folderFullPathOnDevice.Length > 0)
                            {
                                pos = folderFullPathOnDevice.IndexOf('\\');
                                if (pos != -1)
                                {
                                    string folderName = folderFullPathOnDevice.Substring(0, pos);

                                    CleanFolderName(ref folderName);

                                    if (folderFullPathOnImap.Length == 0)
                                    {
                                        folderFullPathOnImap = folderName;
                                    }
                                    else
                                    {
                                        folderFullPathOnImap = folderFullPathOnImap + '\\' + folderName;
                                    }

                                    string fl = folderFullPathOnDevice.Remove(0, pos + 1);
                                    folderFullPathOnDevice = fl;
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }

                        if (GmailCheckBox.Checked)
                        {
                            if (bSuccess == true)
                            {
                                // stopRequested is read before each upload, so a stop takes effect
                                // between files; the break skips the rest of the list but still
                                // reaches the disconnect and status code.
                                if (stopRequested)
                                    break;

                                // chilkatImap keeps the shared client in a field, and the decoded
                                // suffix is removed again from the full path, which now includes
                                // the appended subfolders.
                                chilkatImap = chIMAP;
                                folderFullPathOnImap = folderFullPathOnImap.Replace(Codec.StringDecoder.DecodeString(38996), "");

                                await ReadFolderStructure(jj, 21, null, folderFullPathOnImap, srcFoldersList[jj], "", targetRootFolderName, null, chIMAP, null, srcMboxFiles[jj]);
                            }
                        }
                        else
                        {
                            if (stopRequested)
                                break;

                            // The top-level folder named in FolderNameBox is handled again before
                            // every file. It is created if missing when the hierarchy is kept and
                            // deleted when it is ignored; any error there is swallowed and the
                            // upload goes on.
                            if (ConnectionResult == 0)
                            {
                                try
                                {
                                    if (cbIgnoreDirHierarchy.Checked == false)
                                    {
                                        if (asImap.ExistFolder(FolderNameBox.Text) == false)
                                        {
                                            asImap.CreateFolder(FolderNameBox.Text);
                                        }
                                    }
                                    else
                                    {
                                        asImap.DeleteFolder(FolderNameBox.Text);
                                    }
                                }
                                catch
                                {

                                }
                            }
                            else
                            {
                                try
                                {
                                    if (cbIgnoreDirHierarchy.Checked == false)
                                    {
                                        // An empty collection from DownloadFolders for that name
                                        // is taken to mean the folder is absent, so it is created.
                                        MailBee.ImapMail.FolderCollection folders = msIMAP.DownloadFolders(false, null, FolderNameBox.Text);

                                        if (folders.Count == 0)
                                        {
                                            msIMAP.CreateFolder(FolderNameBox.Text);
                                        }
                                    }
                                    else
                                    {
                                        msIMAP.DeleteFolder(FolderNameBox.Text);
                                    }
                                }
                                catch
                                {

                                }
                            }
                            // asposeImap stores the Aspose client in a field; on the MailBee path
                            // it receives null.
                            asposeImap = asImap;

                            await ReadFolderStructure(jj, 21, null, folderFullPathOnImap, srcFoldersList[jj], "", targetRootFolderName, asImap, null, msIMAP, srcMboxFiles[jj]);
                        }
                    }
                    catch (Exception err)
                    {
                        MessageBox.Show(err.Message);
                        hideLoading();
                        return;
                    }
                }

                // The client is closed whether the loop finished or was stopped, and errors while
                // closing are ignored.
                if (GmailCheckBox.Checked)
                {
                    try
                    {
                        bool bGracefullyCloseConnection = chIMAP.Disconnect();
                    }
                    catch
                    {

                    }
                }
                else
                {
                    try
                    {
                        if (ConnectionResult == 0)
                            asImap.Dispose();
                        else
                            msIMAP.Disconnect();
                    }
                    catch
                    {

                    }
                }

                string status;

                // The status starts with a stop or completion text, then gets a part chosen by
                // ProviderType plus the target folder; values other than 15, 16 and 34 to 37 add
                // nothing.
                if (stopRequested)
                    status = Codec.StringDecoder.DecodeString(37953);
                else
                    status = Codec.StringDecoder.DecodeString(37992);

                string outdir = FolderNameBox.Text.Trim();

                if (cbIgnoreDirHierarchy.Checked == true)
                {
                    // With the hierarchy ignored, outdir is emptied, so the appended folder adds
                    // no text and a separate set of decoded messages is used.
                    outdir = "";
                    if (ProviderType == 15)
                    {
                        status = status + Codec.StringDecoder.DecodeString(39007) + outdir;
                    }
                    else if (ProviderType == 16)
                    {
                        status = status + Codec.StringDecoder.DecodeString(39171) + outdir;
                    }
                    else if (ProviderType == 34)
                    {
                        status = status + Codec.StringDecoder.DecodeString(39335) + outdir;
                    }
                    else if (ProviderType == 35)
                    {
                        status = status + Codec.StringDecoder.DecodeString(39503) + outdir;
                    }
                    else if (ProviderType == 36)
                    {
                        status = status + Codec.StringDecoder.DecodeString(39675) + outdir;
                    }
                    else if (ProviderType == 37)
                    {
                        status = status + Codec.StringDecoder.DecodeString(39859) + outdir;
                    }
                }
                else
                {
                    if (ProviderType == 15)
                    {
                        status += Codec.StringDecoder.DecodeString(40011) + outdir;
                    }
                    else if (ProviderType == 16)
                    {
                        status += Codec.StringDecoder.DecodeString(40143) + outdir;
                    }
                    else if (ProviderType == 34)
                    {
                        status += Codec.StringDecoder.DecodeString(40275) + outdir;
                    }
                    else if (ProviderType == 35)
                    {
                        status += Codec.StringDecoder.DecodeString(40411) + outdir;
                    }
                    else if (ProviderType == 36)
                    {
                        status += Codec.StringDecoder.DecodeString(40551) + outdir;
                    }
                    else if (ProviderType == 37)
                    {
                        status += Codec.StringDecoder.DecodeString(40703) + outdir;
                    }
                }

                try
                {
                    // The log line follows the same ProviderType choice, then a stop or completion
                    // line; logging errors are ignored so the dialogs below still appear.
                    string logText = "";
                    if (ProviderType == 15)
                        logText = Codec.StringDecoder.DecodeString(40822) + outdir;
                    else if (ProviderType == 16)
                        logText = Codec.StringDecoder.DecodeString(40853) + outdir;
                    else if (ProviderType == 34)
                        logText = Codec.StringDecoder.DecodeString(40884) + outdir;
                    else if (ProviderType == 35)
                        logText = Codec.StringDecoder.DecodeString(40919) + outdir;
                    else if (ProviderType == 36)
                        logText = Codec.StringDecoder.DecodeString(40958) + outdir;
                    else if (ProviderType == 37)
                        logText = Codec.StringDecoder.DecodeString(41009) + outdir;

                    AppendLineToFile(logText);

                    if (stopRequested)
                        AppendLineToFile(Codec.StringDecoder.DecodeString(38167));
                    else
                        AppendLineToFile(Codec.StringDecoder.DecodeString(38222));
                }
                catch
                {

                }

                // The loading display is hidden before the topmost dialogs; the second dialog
                // appears only when hasWarnings was set during the run.
                hideLoading();

                TopMostMessageBox.Show(status, MessageCaption);

                if (hasWarnings)
                {
                    status = Codec.StringDecoder.DecodeString(41038);
                    TopMostMessageBox.Show(status, MessageCaption);
                }

                // When a file with a decoded name exists in outputFolder, a decoded program is
                // started with that file's path as its argument.
                string tempFile = outputFolder + Codec.StringDecoder.DecodeString(3734);

                if (System.IO.File.Exists(tempFile))
                {
                    Process process = Process.Start(Codec.StringDecoder.DecodeString(38559), tempFile);
                }
            }
            catch (Exception ee)
            {
                // Errors from connecting, closing or the summary land here; the message is shown
                // and the loading display hidden.
                MessageBox.Show(ee.Message);
                hideLoading();
            }
        }
    }
}
