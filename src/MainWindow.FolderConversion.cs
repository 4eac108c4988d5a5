/*
 * Converts folders that hold mbox, .eml, .vcf and .ics files into a personal store, an IMAP or
 * Exchange folder, or files under an output folder. ReadFolderStructure first prepares the target
 * folder. It then walks the folder's files in ordinal name order and hands each message to
 * WriteMessage, which chooses the target by store folder, conversion type and ProviderType.
 * ConvertFoldersToStore builds one store and calls ReadFolderStructure for each ticked folder,
 * with a store folder nested as in the source. ExportFolder goes the other way, from a store to
 * .eml files. A file that fails is logged and sets hasWarnings, and stopRequested is checked
 * between items.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Aspose.Email;
using Aspose.Email.Clients.Exchange;
using Aspose.Email.Clients.Imap;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Mbox;
using Aspose.Email.Storage.Pst;

namespace WLMConverter
{
    public partial class MainWindow : Form
    {
        /// <summary>
        /// Converts one source folder: its mbox files (.box, .mbox), .eml messages, .vcf contacts
        /// and .ics calendars, each item that passes the filters written by the job. A store folder
        /// (pstFolder) takes the messages for option 0; conversionType 21 appends them to the IMAP
        /// folder targetPath under the root named by parent; 11 and 24 append them to the Exchange
        /// folder given as parent; 19 writes them under targetPath as ProviderType asks. Returns
        /// the number of items written.
        /// </summary>
        private async Task<int> ReadFolderStructure(int folderIndex, int conversionType, FolderInfo pstFolder, string targetPath, string sourceFolder, string label, object parent, ImapClient asImap, Chilkat.Imap chIMAP, MailBee.ImapMail.Imap msIMAP, string sourceFile)
        {
            // Counts only items actually written; it is returned and also logged against the
            // folder at the end.
            int written = 0;
            // Trimming the trailing separator lets GetFileName return the last folder name, so
            // "C:\Mail\Inbox\" gives "Inbox" rather than an empty name.
            string folder = sourceFolder.TrimEnd('\\', '/');
            string folderName = Path.GetFileName(folder);
            // For type 21 this gets the root name in front, joined by a backslash: root "Backup"
            // with targetPath "Inbox" gives "Backup\Inbox".
            string imapFolder = targetPath;
            // Null when parent is a string or null, and then the Exchange folder is found or
            // created below.
            ExchangeFolderInfo exchangeFolder = parent as ExchangeFolderInfo;
            try
            {
                // The target folder is prepared before any file is read. If that fails, the error
                // is logged and 0 is returned, so none of the folder's files are read.
                if (conversionType == 21)
                {
                    if (parent is string root && root.Length > 0)
                        imapFolder = root + "\\" + targetPath;
                    // The Aspose client creates the folder only when it is missing. The MailBee
                    // client is used only when there is no Aspose client, and an empty folder list
                    // counts as missing. With Chilkat, nothing is created here.
                    if (asImap != null && !asImap.ExistFolder(imapFolder))
                        asImap.CreateFolder(imapFolder);
                    else if (msIMAP != null && msIMAP.DownloadFolders(false, null, imapFolder).Count == 0)
                        msIMAP.CreateFolder(imapFolder);
                }
                else if ((conversionType == 11 || conversionType == 24) && exchangeFolder == null)
                {
                    // exchangeFolder is passed by ref, so the call can set the folder that
                    // WriteMessage then appends to.
                    FindOrCreateExchangeFolder(conversionType, ImpersonatedUser, ref exchangeFolder, folder, targetRootFolderName, true, false, false, false, false, false);
                }
            }
            catch (Exception ex)
            {
                hasWarnings = true;
                AppendLineToFile(folder + ": " + ex.Message);
                return 0;
            }

            // Only files directly in this folder are read; subfolders get their own call. The
            // ordinal sort does not depend on culture and puts upper case first, so "B.eml" comes
            // before "a.eml".
            string[] files = Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal).ToArray();
            foreach (string file in files)
            {
                // Checked between files and again between the messages of an mbox file, so a stop
                // still finishes the current message.
                if (stopRequested)
                    break;
                // Lowered so that ".EML" or ".MBOX" also match.
                string extension = Path.GetExtension(file).ToLowerInvariant();
                // The naming patterns cut the file name at the last backslash.
                string windowsPath = file.Replace(Path.DirectorySeparatorChar, '\\');
                try
                {
                    ShowDetailText(file, false);
                    if (extension == ".box" || extension == ".mbox")
                    {
                        // If a message throws, the rest of that mbox file is skipped: the using
                        // closes the reader, the catch logs the file, and the loop moves on to the
                        // next file.
                        using (MboxStorageReader reader = new MboxStorageReader(file))
                        {
                            MailMessage message;
                            // written is passed as the index, so file numbering counts only
                            // written items, and messages the filters leave out take no number.
                            while (!stopRequested && (message = reader.ReadNextMessage()) != null)
                                written += WriteMessage(message, windowsPath, written, conversionType, pstFolder, targetPath, folderName, imapFolder, exchangeFolder, asImap, chIMAP, msIMAP);
                        }
                    }
                    else if (extension == ".eml")
                    {
                        written += WriteMessage(MailMessage.Load(file), windowsPath, written, conversionType, pstFolder, targetPath, folderName, imapFolder, exchangeFolder, asImap, chIMAP, msIMAP);
                    }
                    else if (conversionType == 19 && extension == ".vcf" && (ProviderType == 6 || ProviderType == 7 || ProviderType == 13))
                    {
                        // Contacts become rows of the folder's .csv in targetPath, built by
                        // BuildContactText for ProviderType 13 and by SerializeContact otherwise.
                        MapiContact contact = MapiContact.FromVCard(file);
                        string row = ProviderType == 13 ? BuildContactText(contact, typeCombo.SelectedIndex + 1) : SerializeContact(contact);
                        File.AppendAllText(Path.Combine(targetPath, folderName + ".csv"), row + Environment.NewLine);
                        written++;
                    }
                    else if (conversionType == 19 && extension == ".ics" && (ProviderType == 6 || ProviderType == 7))
                    {
                        // Calendar rows go into the same .csv as that folder's messages and
                        // contacts.
                        File.AppendAllText(Path.Combine(targetPath, folderName + ".csv"), SerializeCalendar(MapiCalendar.FromIcs(file)) + Environment.NewLine);
                        written++;
                    }
                }
                catch (Exception ex)
                {
                    // One failing file does not end the loop; the remaining files are still
                    // converted.
                    hasWarnings = true;
                    AppendLineToFile(file + ": " + ex.Message);
                }
            }

            // Progress is the folder's position in srcFoldersList plus one, so a folder missing
            // from the list reports 0.
            if (conversionType == 11 || conversionType == 24)
                ShowImportStatus(srcFoldersList.IndexOf(sourceFolder) + 1);
            else
                ShowProgressStatus(srcFoldersList.IndexOf(sourceFolder) + 1);
            AppendLineToFile(folder + ": " + written);
            return written;
        }

        /// <summary>
        /// Writes one message as the job asks; 1 when it was written, 0 when a filter left it out
        /// or the job writes nothing for it.
        /// </summary>
        private int WriteMessage(MailMessage message, string file, int index, int conversionType, FolderInfo pstFolder, string targetPath, string folderName, string imapFolder, ExchangeFolderInfo exchangeFolder, ImapClient asImap, Chilkat.Imap chIMAP, MailBee.ImapMail.Imap msIMAP)
        {
            // Waits on workerResumed before every message, so while that handle is unset the job
            // halts between messages.
            workerResumed.WaitOne();
            MapiMessage mapiMessage = MapiMessage.FromMailMessage(message);
            // Filters apply only while useDefaultCheck is ticked; the message Date goes in as the
            // date, and MatchesFilters falls back to the delivery day when it is the default.
            if (useDefaultCheck.Checked && !MatchesFilters(mapiMessage, message.From.ToString(), message.Date))
                return 0;

            // A store folder takes precedence over the conversion type and ProviderType.
            if (pstFolder != null)
            {
                pstFolder.AddMessage(message);
            }
            else if (conversionType == 21)
            {
                // The Aspose client is tried first, then MailBee, then Chilkat, which receives the
                // saved MIME as UTF-8 text.
                if (asImap != null)
                    asImap.AppendMessage(imapFolder, message);
                else if (msIMAP != null)
                    msIMAP.UploadMessage(message, imapFolder);
                else
                {
                    using (MemoryStream mime = new MemoryStream())
                    {
                        message.Save(mime);
                        chIMAP.AppendMime(imapFolder, System.Text.Encoding.UTF8.GetString(mime.ToArray()));
                    }
                }
            }
            else if (conversionType == 11 || conversionType == 24)
            {
                Client.AppendMessage(exchangeFolder.Uri, message);
            }
            else if (ProviderType == 4)
            {
                // UniqueFileName keeps earlier files from being overwritten, and the message
                // counts only if the template conversion left a file at that path.
                string target = UniqueFileName(targetPath, BuildFileName(mapiMessage, message, index + 1, file), ".html");
                ConvertMessageFromTemplate(message, mapiMessage, target, targetPath);
                return File.Exists(target) ? 1 : 0;
            }
            else if (ProviderType == 6 || ProviderType == 7)
            {
                // One row per message is appended to the folder's .csv, so rows from earlier runs
                // stay in the file.
                File.AppendAllText(Path.Combine(targetPath, folderName + ".csv"), SerializeMessage(mapiMessage, message, targetPath) + Environment.NewLine);
            }
            else if (ProviderType == 9)
            {
                SaveAttachments(mapiMessage, mapiMessage.Subject, folderName);
                // Counts 1 only for a message that has attachments.
                return mapiMessage.Attachments.Count > 0 ? 1 : 0;
            }
            else if (ProviderType == 13)
            {
                // This type writes contacts only, so messages are read but never counted.
                return 0;
            }
            else if (ProviderType == 26 || ProviderType == 27)
            {
                // The mbox path is targetPath joined with the folder name, with no extension
                // added.
                using (MboxStorageWriter writer = new MboxStorageWriter(Path.Combine(targetPath, folderName)))
                    writer.WriteMessage(message);
            }
            else
            {
                message.Save(UniqueFileName(targetPath, BuildFileName(mapiMessage, message, index + 1, file), ".eml"));
            }
            return 1;
        }

        /// <summary>
        /// A path for name plus extension in folder that does not exist yet: a number is added
        /// when the name is taken.
        /// </summary>
        private static string UniqueFileName(string folder, string name, string extension)
        {
            // Numbering starts at 2: if "Note.eml" is taken, "Note (2).eml" is tried next, then
            // "Note (3).eml".
            string path = Path.Combine(folder, name + extension);
            for (int n = 2; File.Exists(path); n++)
                path = Path.Combine(folder, name + " (" + n + ")" + extension);
            return path;
        }

        /// <summary>
        /// Option 0: writes every ticked folder into one store at FolderNameBox, one store folder
        /// per source folder, nested as below the source directory.
        /// </summary>
        private async void ConvertFoldersToStore()
        {
            int total = 0;
            try
            {
                using (PersonalStorage store = PersonalStorage.Create(FolderNameBox.Text))
                {
                    for (int i = 0; i < srcFoldersList.Count && !stopRequested; i++)
                    {
                        string folder = srcFoldersList[i].TrimEnd('\\', '/');
                        // A folder below strSourceDirectory keeps its path below it, so
                        // "C:\Src\A\B" with "C:\Src" gives "\A\B" and then the store folders A and
                        // B. Any other folder uses just its own name.
                        string relative = folder.StartsWith(strSourceDirectory) ? folder.Substring(strSourceDirectory.Length) : Path.GetFileName(folder);
                        FolderInfo storeFolder = store.RootFolder;
                        // Each ticked folder builds its chain of store folders again, starting
                        // from the root.
                        foreach (string name in relative.Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries))
                            storeFolder = storeFolder.AddSubFolder(name);
                        // Index i reads srcMboxFiles as well, so that list must have an entry for
                        // every ticked folder.
                        total += await ReadFolderStructure(i, 0, storeFolder, FolderNameBox.Text, srcFoldersList[i], string.Empty, null, null, null, null, srcMboxFiles[i]);
                    }
                }
                AppendLineToFile(FolderNameBox.Text + ": " + total);
                hideLoading();
                PlayNotificationSound();
                TopMostMessageBox.Show("Conversion complete!\n\n" + langTXT[3] + ":\n" + FolderNameBox.Text, MessageCaption);
            }
            catch (Exception ex)
            {
                // The using has already disposed the store by the time this runs; the error is
                // both logged and shown.
                AppendLineToFile(ex.Message);
                hideLoading();
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Option 23: writes each store folder as a folder of .eml files under exportFolder, and
        /// moves the progress one step per folder of the store's root.
        /// </summary>
        private Task<bool> ExportFolderAsync(FolderInfo folder, string exportFolder)
        {
            // ExportFolder runs synchronously here, so the task is already complete when it is
            // returned.
            return Task.FromResult(ExportFolder(folder, exportFolder, true));
        }

        private bool ExportFolder(FolderInfo folder, string exportFolder, bool isRoot)
        {
            // Nothing fails when the folder already exists, so a repeated export writes into it,
            // and UniqueFileName numbers any clashing names.
            Directory.CreateDirectory(exportFolder);
            MessageInfo[] contents = folder.GetContents();
            for (int i = 0; i < contents.Length && !stopRequested; i++)
            {
                MailMessage message = folder.ExtractMessage(contents[i]);
                // The name index is the message's position in the folder plus one.
                message.Save(UniqueFileName(exportFolder, BuildFileName(MapiMessage.FromMailMessage(message), message, i + 1), ".eml"));
            }
            FolderInfo[] subFolders = folder.GetSubFolders();
            for (int i = 0; i < subFolders.Length && !stopRequested; i++)
            {
                ExportFolder(subFolders[i], Path.Combine(exportFolder, subFolders[i].DisplayName), false);
                // Only root-level subfolders move the progress, so the number of steps is the
                // count of the store's top folders.
                if (isRoot)
                    ShowProgressStatus(i + 1);
            }
            // False when the export stopped early, true when it finished.
            return !stopRequested;
        }
    }
}
