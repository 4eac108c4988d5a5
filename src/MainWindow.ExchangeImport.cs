/*
 * Imports source files, listed in srcMboxFiles, into Exchange folders through the IEWSClient held
 * in Client. OnImportClick walks the list in order. When mailboxCheckBox is checked, it takes each
 * file's top folder, picks a target mailbox from accountAddresses, impersonates it and reloads
 * mailboxInfo. For every file it then works out the relative folder path, maps it to a well-known
 * mailbox folder or to a dashed folder name, finds or creates that folder, and awaits
 * ReadFolderStructure with it. Per-file values also go into fields of the partial class. After the
 * loop it writes summary lines through AppendLineToFile and shows the result.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;
using System.Threading;
using System.Timers;
using System.Diagnostics;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Net.Mail;
using System.Net.Mime;
using Microsoft.Identity.Client;
using Aspose.Email.Clients.Exchange;
using Aspose.Email.Clients.Exchange.WebService;
using Aspose.Email.Clients;
using Chilkat;
using Microsoft.Win32;
using MailBee;
using System.Web;
using Aspose.Words;
using System.Security;
using System.Security.Cryptography;
using System.Linq;

namespace WLMConverter
{
    public partial class MainWindow : System.Windows.Forms.Form
    {
        /// <summary>
        /// Handles the import button. Being async void, it gives control back to its caller at the
        /// first await that does not finish at once, and nothing outside can await it. Every
        /// exception is caught inside it. Errors for one file are caught per file and the loop goes
        /// on. Any other error ends the run in the last catch, which shows the message.
        /// </summary>
        private async void OnImportClick(object sender, System.EventArgs e)
        {
            try
            {
                // Reset before any file is read, so a true value left over from an earlier run
                // does not carry into this one.
                this.stopRequested = false;
                string strTargetRoot = this.FolderNameBox.Text;
                string strTargetFolderMigrated = string.Empty;
                // The target root name is the text box value, a dash, and the last segment of
                // strSourceDirectory. For example, Import with C:\Mail\Archive gives
                // Import-Archive. If strSourceDirectory has no backslash, the segment is empty and
                // the name ends with the dash.
                int num = this.strSourceDirectory.ToString().LastIndexOf('\\');
                bool flag = num != -1;
                if (flag)
                {
                    strTargetFolderMigrated = this.strSourceDirectory.ToString().Substring(num + 1);
                }
                string text = strTargetRoot + "-" + strTargetFolderMigrated;
                strTargetRoot = text;
                // Kept in a field because the branch without folder mapping later builds every
                // target folder name from it, whichever mailbox is in use.
                this.targetRootFolderName = strTargetRoot;
                // Without per-mailbox mode, one root folder of that name is found or created once,
                // in the mailbox that mailboxInfo describes at this point. Its info is kept in
                // exchangeFolderInfo. The out value of FolderExists is tested for null to decide
                // whether to create the folder.
                flag = !this.mailboxCheckBox.Checked;
                if (flag)
                {
                    IEWSClient client = this.Client;
                    string rootUri = this.mailboxInfo.RootUri;
                    client.FolderExists(rootUri, strTargetRoot, out this.exchangeFolderInfo);
                    if (this.exchangeFolderInfo == null)
                        this.exchangeFolderInfo = client.CreateFolder(rootUri, strTargetRoot);
                }
                // Loop state carried from file to file: the last user name and receiver seen, the
                // folder of the previous file, and a running index of files within one folder.
                string previousUsername = string.Empty;
                string previousReceiverName = string.Empty;
                bool first = true;
                // num2 is the length of strSourceDirectory. Position num2 + 1 is the first
                // character after the directory and its separator in each file path. num2 is
                // updated whenever strSourceDirectory changes below.
                int num2 = this.strSourceDirectory.Length;
                string precFolder = string.Empty;
                int currentFileIndex = 0;
                int num3 = 0;
                // Files are handled strictly in list order. currentFileIndex and precFolder depend
                // on that order, because each file is compared with the one before it.
                for (int num4 = 0; num4 < this.srcMboxFiles.Count; num4++)
                {
                    // Per-mailbox mode: the first path segment below strSourceDirectory names the
                    // account whose files these are.
                    flag = !this.mailboxCheckBox.Checked;
                    if (!flag)
                    {
                        try
                        {
                            string receiverName = string.Empty;
                            string username = this.srcMboxFiles[num4].ToString();
                            username = username.Substring(this.strSourceDirectory.Length + 1);
                            int num6 = username.IndexOf('\\');
                            flag = num6 != -1;
                            if (flag)
                            {
                                username = username.Substring(0, num6);
                            }
                            // A file with no user segment is skipped whole, import included, not
                            // only the mailbox step.
                            flag = !(username == "");
                            if (!flag)
                            {
                                continue;
                            }
                            // The first entry of accountAddresses that the user name starts with,
                            // ignoring case, picks the target through GetTargetMailbox. An entry
                            // longer than the name gives -1 and does not match. A failing entry is
                            // ignored and the search goes on. With no match, receiverName stays
                            // empty.
                            for (int i = 0; i < this.accountAddresses.Count; i++)
                            {
                                try
                                {
                                    flag = username.IndexOf(this.accountAddresses[i], 0, username.Length, StringComparison.OrdinalIgnoreCase) == 0;
                                    if (flag)
                                    {
                                        receiverName = this.GetTargetMailbox(i);
                                        break;
                                    }
                                }
                                catch
                                {
                                }
                            }
                            // A receiver of .\ from GetTargetMailbox skips this file entirely,
                            // import included.
                            flag = receiverName != ".\\";
                            if (!flag)
                            {
                                continue;
                            }
                            try
                            {
                                // Impersonation is tried once more after a failure. A
                                // connection-limit message first reconnects through
                                // ConnectToExchange: the English text does so for any provider,
                                // the Italian text only when ProviderType is 31. Any other failure
                                // waits five seconds instead. A second failure reaches the catch
                                // below, and the file is skipped.
                                try
                                {
                                    this.Client.ImpersonateUser(ItemChoice.SmtpAddress, receiverName);
                                    this.ImpersonatedUser = receiverName;
                                }
                                catch (Exception ex)
                                {
                                    flag = ex.Message.IndexOf("has reached the maximum number of connections that are allowed from a single IP", 0) != -1 || (ex.Message.IndexOf("ha raggiunto il numero massimo di connessioni consentite", 0) != -1 && this.ProviderType == 31);
                                    if (flag)
                                    {
                                        this.ConnectToExchange();
                                    }
                                    else
                                    {
                                        Thread.Sleep(5000);
                                    }
                                    this.Client.ImpersonateUser(ItemChoice.SmtpAddress, receiverName);
                                    this.ImpersonatedUser = receiverName;
                                }
                                // This must follow impersonation. mailboxInfo is replaced with the
                                // receiver's mailbox, and every folder URI used later in this
                                // iteration, RootUri included, comes from it.
                                this.mailboxInfo = this.Client.GetMailboxInfo(receiverName);
                                string text2 = receiverName;
                                // Log lines are written only when the receiver changes, so a run
                                // of files for one mailbox logs its name pair once.
                                // previousUsername is updated only here, so it holds the user name
                                // from the file where the current receiver first appeared. An
                                // empty receiver still updates both values but writes no lines.
                                flag = text2 != previousReceiverName;
                                if (flag)
                                {
                                    flag = text2.Length > 0;
                                    if (flag)
                                    {
                                        try
                                        {
                                            string str = string.Empty;
                                            // Each pair records the source user name and the
                                            // mailbox it was sent to, both after the same store
                                            // prefix.
                                            str = "ReceiverName;" + "\\\\Information Store\\" + username;
                                            this.AppendLineToFile(str);
                                            str = "ConvertedName;" + "\\\\Information Store\\" + text2;
                                            this.AppendLineToFile(str);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    previousUsername = username;
                                    previousReceiverName = text2;
                                }
                            }
                            catch
                            {
                                // Any failure from impersonation through the mailbox lookup skips
                                // the file, so no folder is made in a mailbox that could not be
                                // reached.
                                continue;
                            }
                            // Read after impersonation and any reconnect, so client and rootUri2
                            // refer to the receiver's mailbox.
                            IEWSClient client = this.Client;
                            string rootUri2 = this.mailboxInfo.RootUri;
                            // In mapped mode the mailbox root itself becomes exchangeFolderInfo.
                            // Otherwise a folder named strTargetRoot is found or created under
                            // this mailbox's root, so each receiver gets its own copy of the root
                            // folder.
                            flag = this.MapToDefaultFoldersCheck.Checked;
                            if (flag)
                            {
                                try
                                {
                                    string text3 = string.Empty;
                                    string b = string.Empty;
                                    // Compares the first segment below strSourceDirectory of every
                                    // source file with that of the first file. first is cleared at
                                    // the first file whose path below the directory does not start
                                    // with that segment, and the scan stops there.
                                    for (int num7 = 0; num7 < this.srcMboxFiles.Count; num7++)
                                    {
                                        // IndexOf from num2 finds the separator that follows the
                                        // directory. The text after it is the file's path below
                                        // the directory.
                                        num3 = this.srcMboxFiles[num7].ToString().IndexOf('\\', num2);
                                        num = num3;
                                        flag = num != -1;
                                        if (flag)
                                        {
                                            text3 = this.srcMboxFiles[num7].ToString().Substring(num + 1);
                                            flag = num7 > 0;
                                            if (flag)
                                            {
                                                flag = text3.IndexOf(b, 0) != 0;
                                                if (flag)
                                                {
                                                    first = false;
                                                    break;
                                                }
                                            }
                                            else
                                            {
                                                b = text3;
                                                int num9 = b.IndexOf("\\", 0);
                                                num = num9;
                                                flag = num != -1;
                                                if (flag)
                                                {
                                                    b = b.Substring(0, num);
                                                }
                                            }
                                        }
                                    }
                                }
                                catch
                                {
                                }
                                this.exchangeFolderInfo = client.GetFolderInfo(rootUri2);
                            }
                            else
                            {
                                client.FolderExists(rootUri2, strTargetRoot, out this.exchangeFolderInfo);
                                flag = this.exchangeFolderInfo == null;
                                if (flag)
                                {
                                    this.exchangeFolderInfo = client.CreateFolder(rootUri2, strTargetRoot);
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                    try
                    {
                        // In PST-only mode the loop ends at the first file that reaches this
                        // point, before any folder lookup or import, so no file is imported. The
                        // mailbox step above may already have run for the files before it.
                        flag = this.export2PstOnly;
                        if (flag)
                        {
                            break;
                        }
                        try
                        {
                            // With no sourceRoot, strSourceDirectory is taken from each file: the
                            // text before the first backslash at or after index 3, or else the
                            // first three characters. C:\Mail\Inbox\a.eml gives C:\Mail. This runs
                            // after the mailbox step, so that step used the value left by the
                            // previous file.
                            flag = this.sourceRoot.Length == 0;
                            if (flag)
                            {
                                num = this.srcMboxFiles[num4].ToString().IndexOf('\\', 3);
                                flag = num != -1;
                                if (flag)
                                {
                                    string text4 = this.srcMboxFiles[num4].ToString().Substring(0, num);
                                    this.strSourceDirectory = text4;
                                    num2 = this.strSourceDirectory.Length;
                                }
                                else
                                {
                                    this.strSourceDirectory = this.srcMboxFiles[num4].ToString().Substring(0, 3);
                                    num2 = this.strSourceDirectory.Length;
                                }
                            }
                        }
                        catch
                        {
                        }
                        // strTargetFolderMigrated is worked out again from the possibly new
                        // strSourceDirectory, in the same way as at the start.
                        strTargetFolderMigrated = string.Empty;
                        int num10 = this.strSourceDirectory.ToString().LastIndexOf('\\');
                        num = num10;
                        flag = num != -1;
                        if (flag)
                        {
                            string text5 = this.strSourceDirectory.ToString().Substring(num + 1);
                            strTargetFolderMigrated = text5;
                        }
                        this.athPrecFolder = string.Empty;
                        // When the path runs past strSourceDirectory, athPrecFolder gets the
                        // relative folder part and tgtPrecFolder the full folder of the file. If
                        // the relative path has no backslash, athPrecFolder stays empty and
                        // tgtPrecFolder keeps its value from the previous file.
                        flag = num2 + 1 < this.srcMboxFiles[num4].ToString().Length;
                        if (flag)
                        {
                            string[] array = new string[]
                            {
                                this.srcMboxFiles[num4].ToString().Substring(num2 + 1)
                            };
                            text = array[0];
                            int num11 = text.LastIndexOf("\\");
                            num = num11;
                            flag = num != -1;
                            if (flag)
                            {
                                text = text.Substring(0, num);
                                this.athPrecFolder = text;
                                int num12 = this.srcMboxFiles[num4].ToString().LastIndexOf('\\');
                                this.tgtPrecFolder = this.srcMboxFiles[num4].ToString().Substring(0, num12);
                                text = this.tgtPrecFolder;
                                // Folder text longer than 40 characters keeps only its last 40,
                                // led by .\, so a 55-character folder becomes 42 characters. Text
                                // of 40 characters or fewer is kept whole.
                                flag = text.Length > 40;
                                if (flag)
                                {
                                    text = text.Remove(0, text.Length - 40);
                                    text = ".\\" + text;
                                }
                                this.tgtPrecFolder = text;
                            }
                        }
                        else
                        {
                            // Here the full path is no longer than the directory and its
                            // separator. A path with no backslash makes Substring throw on -1, and
                            // the catch around the loop body skips the file.
                            int num13 = this.srcMboxFiles[num4].ToString().LastIndexOf('\\');
                            this.tgtPrecFolder = this.srcMboxFiles[num4].ToString().Substring(0, num13);
                            text = this.tgtPrecFolder;
                            flag = text.Length > 40;
                            if (flag)
                            {
                                text = text.Remove(0, text.Length - 40);
                                text = ".\\" + text;
                            }
                            this.tgtPrecFolder = text;
                        }
                        string currentTargetPath = string.Empty;
                        // currentFileIndex counts files within one folder, starting at 1 and
                        // starting again when the folder changes. Files A\1.eml, A\2.eml and
                        // B\1.eml get 1, 2 and 1. The first file also gets 1, because precFolder
                        // is still empty and 0 is incremented.
                        num3 = this.srcMboxFiles[num4].ToString().LastIndexOf('\\');
                        flag = num3 != -1;
                        if (flag)
                        {
                            currentTargetPath = this.srcMboxFiles[num4].ToString().Substring(0, num3);
                            flag = currentTargetPath != precFolder && precFolder.Length != 0;
                            if (flag)
                            {
                                currentFileIndex = 1;
                            }
                            else
                            {
                                currentFileIndex++;
                            }
                            precFolder = currentTargetPath;
                        }
                        else
                        {
                            // Without any backslash, the loop position is used as the index
                            // instead.
                            currentFileIndex = num4;
                        }
                        // folderPath is the relative path without the file name. Each segment
                        // before a backslash is appended, and the last segment is dropped once no
                        // backslash is left, so user1\Inbox\Sub\a.eml gives user1\Inbox\Sub. The
                        // walk runs only when strSourceDirectory holds a backslash. Otherwise, or
                        // if Substring throws, folderPath stays empty.
                        string folderPath = string.Empty;
                        try
                        {
                            text = string.Empty;
                            text = this.srcMboxFiles[num4].ToString().Substring(num2 + 1);
                            int num14 = this.strSourceDirectory.ToString().LastIndexOf('\\');
                            num = num14;
                            flag = num != -1;
                            if (flag)
                            {
                                while (true)
                                {
                                    num = text.IndexOf('\\');
                                    if (num == -1)
                                    {
                                        break;
                                    }
                                    string part = text.Substring(0, num);
                                    flag = folderPath.Length == 0;
                                    if (flag)
                                    {
                                        folderPath = folderPath + part;
                                    }
                                    else
                                    {
                                        folderPath = folderPath + '\\' + part;
                                    }
                                    text = text.Remove(0, num + 1);
                                }
                            }
                        }
                        catch
                        {
                        }
                        // Calendar and contacts are told apart by text anywhere in the path, not
                        // just at its end. A lowercase \inviti marks a calendar, and only failing
                        // that, \contacts marks contacts. Because of the leading backslash, a
                        // match needs a segment before it: Inviti\Work does not match, but
                        // user1\Inviti\Work does.
                        bool blCalendar = false;
                        bool blContacts = false;
                        flag = folderPath.ToLower().Contains("\\inviti");
                        if (flag)
                        {
                            blCalendar = true;
                        }
                        else
                        {
                            flag = folderPath.ToLower().Contains("\\contacts");
                            if (flag)
                            {
                                blContacts = true;
                            }
                        }
                        // folderPath is passed by reference, so CleanFolderName may change it. The
                        // two flags above were set from the value before that call.
                        this.CleanFolderName(ref folderPath);
                        this.athPrecFolder = folderPath;
                        // parentFolderInfo starts as a new, empty folder info and is replaced by
                        // whichever branch below looks up or makes the target.
                        ExchangeFolderInfo parentFolderInfo = new ExchangeFolderInfo();
                        // These fields are set before the awaited read below, so any member that
                        // reads them during that read sees this file's values.
                        this.currentFolderPath = folderPath;
                        this.currentPrecFolder = previousUsername;
                        this.BlCalendar = blCalendar;
                        this.BlContacts = blContacts;
                        try
                        {
                            text = folderPath;
                            flag = this.MapToDefaultFoldersCheck.Checked;
                            if (flag)
                            {
                                // In mapped mode the user segment is removed wherever it appears
                                // with its trailing backslash, so user1\Archive\Inbox becomes
                                // Archive\Inbox. folderPath takes the shortened value too, and the
                                // ending checks below test it.
                                flag = previousUsername.Length > 0;
                                if (flag)
                                {
                                    text = text.Replace(previousUsername + "\\", "");
                                    folderPath = text;
                                }
                                // Default folder markers, each with a leading backslash. When
                                // sourceCheckBox is checked, LoadStageTexts can replace them. Only
                                // the subfolder branches further down use these variables; the
                                // ending checks use fixed text.
                                string text6 = "\\trash";
                                string text7 = "\\inbox";
                                string text8 = "\\outbox";
                                string text9 = "\\posta indesiderata";
                                string text10 = "\\elementi inviati";
                                string text11 = "\\inviti";
                                string text12 = "\\contacts";
                                flag = this.sourceCheckBox.Checked;
                                if (flag)
                                {
                                    this.LoadStageTexts(ref text6, ref text7, ref text8, ref text9, ref text10, ref text11, ref text12);
                                }
                                try
                                {
                                    // A path ending in a well-known folder name goes straight into
                                    // that mailbox folder. The endings are tested in this order:
                                    // notes, tasks, inbox, trash to deleted items, posta
                                    // indesiderata to junk, elementi inviati or postausgang to
                                    // sent items, outbox, then journal. The first match wins, so
                                    // Archive\Inbox ends with \inbox and goes to the inbox itself.
                                    string a = folderPath;
                                    flag = a.ToLower().EndsWith("\\notes");
                                    if (flag)
                                    {
                                        parentFolderInfo = this.Client.GetFolderInfo(this.mailboxInfo.NotesUri);
                                    }
                                    else
                                    {
                                        flag = a.ToLower().EndsWith("\\tasks");
                                        if (flag)
                                        {
                                            parentFolderInfo = this.Client.GetFolderInfo(this.mailboxInfo.TasksUri);
                                        }
                                        else
                                        {
                                            flag = a.ToLower().EndsWith("\\inbox");
                                            if (flag)
                                            {
                                                parentFolderInfo = this.Client.GetFolderInfo(this.mailboxInfo.InboxUri);
                                            }
                                            else
                                            {
                                                flag = a.ToLower().EndsWith("\\trash");
                                                if (flag)
                                                {
                                                    parentFolderInfo = this.Client.GetFolderInfo(this.mailboxInfo.DeletedItemsUri);
                                                }
                                                else
                                                {
                                                    flag = a.ToLower().EndsWith("\\posta indesiderata");
                                                    if (flag)
                                                    {
                                                        IEWSClient client2 = this.Client;
                                                        parentFolderInfo = client2.GetFolderInfo(this.mailboxInfo.JunkeMailsUri);
                                                    }
                                                    else
                                                    {
                                                        flag = a.ToLower().EndsWith("\\elementi inviati") || a.ToLower().EndsWith("\\postausgang");
                                                        if (flag)
                                                        {
                                                            parentFolderInfo = this.Client.GetFolderInfo(this.mailboxInfo.SentItemsUri);
                                                        }
                                                        else
                                                        {
                                                            flag = a.ToLower().EndsWith("\\outbox");
                                                            if (flag)
                                                            {
                                                                parentFolderInfo = this.Client.GetFolderInfo(this.mailboxInfo.OutboxUri);
                                                            }
                                                            else
                                                            {
                                                                flag = a.ToLower().EndsWith("\\journal");
                                                                if (flag)
                                                                {
                                                                    parentFolderInfo = this.Client.GetFolderInfo(this.mailboxInfo.JournalUri);
                                                                }
                                                                else
                                                                {
                                                                    // The path goes to the calendar folder itself if it
                                                                    // ends with \inviti or \termine, or if blCalendar
                                                                    // was set earlier. flag3 is false in each of these
                                                                    // cases.
                                                                    bool flag3;
                                                                    if (!a.ToLower().EndsWith("\\inviti") && !a.ToLower().EndsWith("\\termine"))
                                                                    {
                                                                        flag3 = !blCalendar;
                                                                    }
                                                                    else
                                                                    {
                                                                        flag3 = false;
                                                                    }
                                                                    flag = flag3;
                                                                    if (!flag)
                                                                    {
                                                                        parentFolderInfo = this.Client.GetFolderInfo(this.mailboxInfo.CalendarUri);
                                                                    }
                                                                    else
                                                                    {
                                                                        // The same test for contacts: an ending of \contacts
                                                                        // or \kontakte, or blContacts, sends the file to the
                                                                        // contacts folder itself.
                                                                        bool flag4;
                                                                        if (!a.ToLower().EndsWith("\\contacts") && !a.ToLower().EndsWith("\\kontakte"))
                                                                        {
                                                                            flag4 = !blContacts;
                                                                        }
                                                                        else
                                                                        {
                                                                            flag4 = false;
                                                                        }
                                                                        flag = flag4;
                                                                        if (!flag)
                                                                        {
                                                                            parentFolderInfo = this.Client.GetFolderInfo(this.mailboxInfo.ContactsUri);
                                                                        }
                                                                        else
                                                                        {
                                                                            // Each branch from here handles a subfolder of one
                                                                            // well-known folder. Its markers are removed, the
                                                                            // rest is joined with dashes, and the result is
                                                                            // found or created under that folder. For
                                                                            // recicladoNotes\Work\Old, removing the marker
                                                                            // leaves Work\Old, which gives Work-Old under notes.
                                                                            flag = text.IndexOf("recicladoNotes", StringComparison.OrdinalIgnoreCase) != -1;
                                                                            if (flag)
                                                                            {
                                                                                num = text.IndexOf("recicladoNotes\\", StringComparison.OrdinalIgnoreCase);
                                                                                flag = num != -1;
                                                                                if (flag)
                                                                                {
                                                                                    // IndexOf ignores case, so Remove takes out the
                                                                                    // first marker whatever its case. The Replace after
                                                                                    // it takes out further copies only where the case
                                                                                    // matches exactly.
                                                                                    text = text.Remove(num, "recicladoNotes\\".Length);
                                                                                }
                                                                                text = text.Replace("recicladoNotes\\", "");
                                                                                // The subfolder name is flat: any remaining
                                                                                // backslashes become dashes, so a nested source path
                                                                                // becomes a single folder under the parent rather
                                                                                // than a tree.
                                                                                string folderName = text.Replace("\\", "-");
                                                                                // The folder is looked up first and created only
                                                                                // when FolderExists gives back null, so later files
                                                                                // from the same source folder land in the folder
                                                                                // made for the first one.
                                                                                this.Client.FolderExists(this.mailboxInfo.NotesUri, folderName, out parentFolderInfo);
                                                                                flag = parentFolderInfo == null;
                                                                                if (flag)
                                                                                {
                                                                                    parentFolderInfo = this.Client.CreateFolder(this.mailboxInfo.NotesUri, folderName);
                                                                                }
                                                                            }
                                                                            else
                                                                            {
                                                                                // The test ignores case, so the capital letter makes
                                                                                // no difference. The removal uses the lowercase
                                                                                // spelling, also ignoring case.
                                                                                flag = text.IndexOf("RecicladoTasks", StringComparison.OrdinalIgnoreCase) != -1;
                                                                                if (flag)
                                                                                {
                                                                                    num = text.IndexOf("recicladoTasks\\", StringComparison.OrdinalIgnoreCase);
                                                                                    flag = num != -1;
                                                                                    if (flag)
                                                                                    {
                                                                                        text = text.Remove(num, "recicladoTasks\\".Length);
                                                                                    }
                                                                                    text = text.Replace("recicladoTasks\\", "");
                                                                                    string folderName2 = text.Replace("\\", "-");
                                                                                    this.Client.FolderExists(this.mailboxInfo.TasksUri, folderName2, out parentFolderInfo);
                                                                                    flag = parentFolderInfo == null;
                                                                                    if (flag)
                                                                                    {
                                                                                        parentFolderInfo = this.Client.CreateFolder(this.mailboxInfo.TasksUri, folderName2);
                                                                                    }
                                                                                }
                                                                                else
                                                                                {
                                                                                    // Inbox subfolders are found by recicladoInbox, or
                                                                                    // by the inbox marker followed by a backslash, which
                                                                                    // needs a segment on each side. The marker is
                                                                                    // removed at its first place together with its
                                                                                    // backslash, text7.Length plus one characters. For
                                                                                    // Archive\Inbox\Clients, the 7 characters of \Inbox\
                                                                                    // at index 7 are removed, leaving ArchiveClients.
                                                                                    flag = text.IndexOf("recicladoInbox", StringComparison.OrdinalIgnoreCase) != -1 || text.IndexOf(text7 + "\\", StringComparison.OrdinalIgnoreCase) != -1;
                                                                                    if (flag)
                                                                                    {
                                                                                        num = text.IndexOf(text7 + "\\", StringComparison.OrdinalIgnoreCase);
                                                                                        flag = num != -1;
                                                                                        if (flag)
                                                                                        {
                                                                                            text = text.Remove(num, text7.Length + 1);
                                                                                        }
                                                                                        num = text.IndexOf("recicladoInbox\\", StringComparison.OrdinalIgnoreCase);
                                                                                        flag = num != -1;
                                                                                        if (flag)
                                                                                        {
                                                                                            text = text.Remove(num, "recicladoInbox\\".Length);
                                                                                        }
                                                                                        text = text.Replace("recicladoInbox\\", "");
                                                                                        string folderName3 = text.Replace("\\", "-");
                                                                                        this.Client.FolderExists(this.mailboxInfo.InboxUri, folderName3, out parentFolderInfo);
                                                                                        flag = parentFolderInfo == null;
                                                                                        if (flag)
                                                                                        {
                                                                                            parentFolderInfo = this.Client.CreateFolder(this.mailboxInfo.InboxUri, folderName3);
                                                                                        }
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        // Deleted-item subfolders, matched by
                                                                                        // recicladoDeletedItems or by the trash marker with
                                                                                        // a backslash, are handled the same way as inbox
                                                                                        // subfolders.
                                                                                        flag = text.IndexOf("recicladoDeletedItems", StringComparison.OrdinalIgnoreCase) != -1 || text.IndexOf(text6 + "\\", StringComparison.OrdinalIgnoreCase) != -1;
                                                                                        if (flag)
                                                                                        {
                                                                                            num = text.IndexOf(text6 + "\\", StringComparison.OrdinalIgnoreCase);
                                                                                            flag = num != -1;
                                                                                            if (flag)
                                                                                            {
                                                                                                text = text.Remove(num, text6.Length + 1);
                                                                                            }
                                                                                            num = text.IndexOf("recicladoDeletedItems\\", StringComparison.OrdinalIgnoreCase);
                                                                                            flag = num != -1;
                                                                                            if (flag)
                                                                                            {
                                                                                                text = text.Remove(num, "recicladoDeletedItems\\".Length);
                                                                                            }
                                                                                            text = text.Replace("recicladoDeletedItems\\", "");
                                                                                            string folderName4 = text.Replace("\\", "-");
                                                                                            this.Client.FolderExists(this.mailboxInfo.DeletedItemsUri, folderName4, out parentFolderInfo);
                                                                                            flag = parentFolderInfo == null;
                                                                                            if (flag)
                                                                                            {
                                                                                                parentFolderInfo = this.Client.CreateFolder(this.mailboxInfo.DeletedItemsUri, folderName4);
                                                                                            }
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            // Drafts subfolders follow the same pattern. They
                                                                                            // are matched by recicladoDrafts or by text9 with a
                                                                                            // backslash, and are found or created under the
                                                                                            // drafts folder.
                                                                                            flag = text.IndexOf("recicladoDrafts", StringComparison.OrdinalIgnoreCase) != -1 || text.IndexOf(text9 + "\\", StringComparison.OrdinalIgnoreCase) != -1;
                                                                                            if (flag)
                                                                                            {
                                                                                                num = text.IndexOf(text9 + "\\", StringComparison.OrdinalIgnoreCase);
                                                                                                flag = num != -1;
                                                                                                if (flag)
                                                                                                {
                                                                                                    text = text.Remove(num, text9.Length + 1);
                                                                                                }
                                                                                                num = text.IndexOf("recicladoDrafts\\", StringComparison.OrdinalIgnoreCase);
                                                                                                flag = num != -1;
                                                                                                if (flag)
                                                                                                {
                                                                                                    text = text.Remove(num, "recicladoDrafts\\".Length);
                                                                                                }
                                                                                                text = text.Replace("recicladoDrafts\\", "");
                                                                                                string folderName5 = text.Replace("\\", "-");
                                                                                                this.Client.FolderExists(this.mailboxInfo.DraftsUri, folderName5, out parentFolderInfo);
                                                                                                flag = parentFolderInfo == null;
                                                                                                if (flag)
                                                                                                {
                                                                                                    parentFolderInfo = this.Client.CreateFolder(this.mailboxInfo.DraftsUri, folderName5);
                                                                                                }
                                                                                            }
                                                                                            else
                                                                                            {
                                                                                                // Sent-item subfolders match recicladoSentItems,
                                                                                                // recicladoElementiInviati, or the marker in text10
                                                                                                // followed by a backslash. flag11 is false when any
                                                                                                // of these is present. Each marker is removed once
                                                                                                // at its first place before the name is built.
                                                                                                bool flag11;
                                                                                                if (text.IndexOf("recicladoSentItems", StringComparison.OrdinalIgnoreCase) == -1 && text.IndexOf("recicladoElementiInviati", StringComparison.OrdinalIgnoreCase) == -1)
                                                                                                {
                                                                                                    flag11 = text.IndexOf(text10 + "\\", StringComparison.OrdinalIgnoreCase) == -1;
                                                                                                }
                                                                                                else
                                                                                                {
                                                                                                    flag11 = false;
                                                                                                }
                                                                                                flag = flag11;
                                                                                                if (!flag)
                                                                                                {
                                                                                                    num = text.IndexOf(text10 + "\\", StringComparison.OrdinalIgnoreCase);
                                                                                                    flag = num != -1;
                                                                                                    if (flag)
                                                                                                    {
                                                                                                        text = text.Remove(num, text10.Length + 1);
                                                                                                    }
                                                                                                    num = text.IndexOf("recicladoSentItems\\", StringComparison.OrdinalIgnoreCase);
                                                                                                    flag = num != -1;
                                                                                                    if (flag)
                                                                                                    {
                                                                                                        text = text.Remove(num, "recicladoSentItems\\".Length);
                                                                                                    }
                                                                                                    num = text.IndexOf("recicladoElementiInviati\\", StringComparison.OrdinalIgnoreCase);
                                                                                                    flag = num != -1;
                                                                                                    if (flag)
                                                                                                    {
                                                                                                        text = text.Remove(num, "recicladoElementiInviati\\".Length);
                                                                                                    }
                                                                                                    text = text.Replace("recicladoSentItems\\", "");
                                                                                                    string folderName6 = text.Replace("\\", "-");
                                                                                                    this.Client.FolderExists(this.mailboxInfo.SentItemsUri, folderName6, out parentFolderInfo);
                                                                                                    flag = parentFolderInfo == null;
                                                                                                    if (flag)
                                                                                                    {
                                                                                                        parentFolderInfo = this.Client.CreateFolder(this.mailboxInfo.SentItemsUri, folderName6);
                                                                                                    }
                                                                                                }
                                                                                                else
                                                                                                {
                                                                                                    // Outbox, journal and junk subfolders are matched
                                                                                                    // only by their reciclado marker. They have no
                                                                                                    // default marker variable.
                                                                                                    flag = text.IndexOf("recicladoOutbox", StringComparison.OrdinalIgnoreCase) != -1;
                                                                                                    if (flag)
                                                                                                    {
                                                                                                        num = text.IndexOf("recicladoOutbox\\", StringComparison.OrdinalIgnoreCase);
                                                                                                        flag = num != -1;
                                                                                                        if (flag)
                                                                                                        {
                                                                                                            text = text.Remove(num, "recicladoOutbox\\".Length);
                                                                                                        }
                                                                                                        text = text.Replace("recicladoOutbox\\", "");
                                                                                                        string folderName7 = text.Replace("\\", "-");
                                                                                                        this.Client.FolderExists(this.mailboxInfo.OutboxUri, folderName7, out parentFolderInfo);
                                                                                                        flag = parentFolderInfo == null;
                                                                                                        if (flag)
                                                                                                        {
                                                                                                            parentFolderInfo = this.Client.CreateFolder(this.mailboxInfo.OutboxUri, folderName7);
                                                                                                        }
                                                                                                    }
                                                                                                    else
                                                                                                    {
                                                                                                        flag = text.IndexOf("recicladoJournal", StringComparison.OrdinalIgnoreCase) != -1;
                                                                                                        if (flag)
                                                                                                        {
                                                                                                            num = text.IndexOf("recicladoJournal\\", StringComparison.OrdinalIgnoreCase);
                                                                                                            flag = num != -1;
                                                                                                            if (flag)
                                                                                                            {
                                                                                                                text = text.Remove(num, "recicladoJournal\\".Length);
                                                                                                            }
                                                                                                            text = text.Replace("recicladoJournal\\", "");
                                                                                                            string folderName8 = text.Replace("\\", "-");
                                                                                                            this.Client.FolderExists(this.mailboxInfo.JournalUri, folderName8, out parentFolderInfo);
                                                                                                            flag = parentFolderInfo == null;
                                                                                                            if (flag)
                                                                                                            {
                                                                                                                parentFolderInfo = this.Client.CreateFolder(this.mailboxInfo.JournalUri, folderName8);
                                                                                                            }
                                                                                                        }
                                                                                                        else
                                                                                                        {
                                                                                                            flag = text.IndexOf("recicladoJunkE-Mail", StringComparison.OrdinalIgnoreCase) != -1;
                                                                                                            if (flag)
                                                                                                            {
                                                                                                                num = text.IndexOf("recicladoJunkE-Mail\\", StringComparison.OrdinalIgnoreCase);
                                                                                                                flag = num != -1;
                                                                                                                if (flag)
                                                                                                                {
                                                                                                                    text = text.Remove(num, "recicladoJunkE-Mail\\".Length);
                                                                                                                }
                                                                                                                text = text.Replace("recicladoJunkE-Mail\\", "");
                                                                                                                string folderName9 = text.Replace("\\", "-");
                                                                                                                this.Client.FolderExists(this.mailboxInfo.JunkeMailsUri, folderName9, out parentFolderInfo);
                                                                                                                flag = parentFolderInfo == null;
                                                                                                                if (flag)
                                                                                                                {
                                                                                                                    parentFolderInfo = this.Client.CreateFolder(this.mailboxInfo.JunkeMailsUri, folderName9);
                                                                                                                }
                                                                                                            }
                                                                                                            else
                                                                                                            {
                                                                                                                // Reached only when blCalendar is false and no
                                                                                                                // earlier test matched. The folder is created as an
                                                                                                                // appointments folder, the type meant for calendar
                                                                                                                // items.
                                                                                                                flag = text.IndexOf("recicladoCalendars", StringComparison.OrdinalIgnoreCase) != -1 || text.IndexOf(text11 + "\\", StringComparison.OrdinalIgnoreCase) != -1;
                                                                                                                if (flag)
                                                                                                                {
                                                                                                                    num = text.IndexOf(text11 + "\\", StringComparison.OrdinalIgnoreCase);
                                                                                                                    flag = num != -1;
                                                                                                                    if (flag)
                                                                                                                    {
                                                                                                                        text = text.Remove(num, text11.Length + 1);
                                                                                                                    }
                                                                                                                    num = text.IndexOf("recicladoCalendars\\", StringComparison.OrdinalIgnoreCase);
                                                                                                                    flag = num != -1;
                                                                                                                    if (flag)
                                                                                                                    {
                                                                                                                        text = text.Remove(num, "recicladoCalendars\\".Length);
                                                                                                                    }
                                                                                                                    text = text.Replace("recicladoCalendars\\", "");
                                                                                                                    string folderName10 = text.Replace("\\", "-");
                                                                                                                    this.Client.FolderExists(this.mailboxInfo.CalendarUri, folderName10, out parentFolderInfo);
                                                                                                                    flag = parentFolderInfo == null;
                                                                                                                    if (flag)
                                                                                                                    {
                                                                                                                        // The client's slash-separator setting is false only
                                                                                                                        // while this typed folder is created. Afterwards it
                                                                                                                        // is set to true, whatever it was before.
                                                                                                                        this.Client.UseSlashAsFolderSeparator = false;
                                                                                                                        parentFolderInfo = this.Client.CreateFolder(this.mailboxInfo.CalendarUri, folderName10, ExchangeFolderType.Appointments);
                                                                                                                        this.Client.UseSlashAsFolderSeparator = true;
                                                                                                                    }
                                                                                                                }
                                                                                                                else
                                                                                                                {
                                                                                                                    // The same pattern under the contacts folder. A new
                                                                                                                    // folder is created as a contacts folder, with the
                                                                                                                    // same separator handling around the call.
                                                                                                                    flag = text.IndexOf("recicladoContacts", StringComparison.OrdinalIgnoreCase) != -1 || text.IndexOf(text12 + "\\", StringComparison.OrdinalIgnoreCase) != -1;
                                                                                                                    if (flag)
                                                                                                                    {
                                                                                                                        num = text.IndexOf(text12 + "\\", StringComparison.OrdinalIgnoreCase);
                                                                                                                        flag = num != -1;
                                                                                                                        if (flag)
                                                                                                                        {
                                                                                                                            text = text.Remove(num, text12.Length + 1);
                                                                                                                        }
                                                                                                                        num = text.IndexOf("recicladoContacts\\", StringComparison.OrdinalIgnoreCase);
                                                                                                                        flag = num != -1;
                                                                                                                        if (flag)
                                                                                                                        {
                                                                                                                            text = text.Remove(num, "recicladoContacts\\".Length);
                                                                                                                        }
                                                                                                                        text = text.Replace("recicladoContacts\\", "");
                                                                                                                        string folderName11 = text.Replace("\\", "-");
                                                                                                                        this.Client.FolderExists(this.mailboxInfo.ContactsUri, folderName11, out parentFolderInfo);
                                                                                                                        flag = parentFolderInfo == null;
                                                                                                                        if (flag)
                                                                                                                        {
                                                                                                                            this.Client.UseSlashAsFolderSeparator = false;
                                                                                                                            parentFolderInfo = this.Client.CreateFolder(this.mailboxInfo.ContactsUri, folderName11, ExchangeFolderType.Contacts);
                                                                                                                            this.Client.UseSlashAsFolderSeparator = true;
                                                                                                                        }
                                                                                                                    }
                                                                                                                    else
                                                                                                                    {
                                                                                                                        // Any other path becomes one dashed folder directly
                                                                                                                        // under the mailbox root, so Archive\Projects gives
                                                                                                                        // Archive-Projects. A failure here is swallowed, and
                                                                                                                        // the read below still runs with whatever
                                                                                                                        // parentFolderInfo then holds.
                                                                                                                        string folderName = text.Replace("\\", "-");
                                                                                                                        try
                                                                                                                        {
                                                                                                                            this.Client.FolderExists(this.mailboxInfo.RootUri, folderName, out parentFolderInfo);
                                                                                                                            flag = parentFolderInfo == null;
                                                                                                                            if (flag)
                                                                                                                            {
                                                                                                                                parentFolderInfo = this.Client.CreateFolder(this.mailboxInfo.RootUri, folderName);
                                                                                                                            }
                                                                                                                        }
                                                                                                                        catch
                                                                                                                        {
                                                                                                                        }
                                                                                                                    }
                                                                                                                }
                                                                                                            }
                                                                                                        }
                                                                                                    }
                                                                                                }
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                catch
                                {
                                    // Rethrown to the catch at the end of the loop body, which
                                    // skips this file and goes on with the next.
                                    throw;
                                }
                            }
                            else
                            {
                                // Without mapping, every target folder name begins with
                                // targetRootFolderName and a dash, and the path's backslashes
                                // become dashes. With Import-Archive and user1\Inbox, the name is
                                // Import-Archive-user1-Inbox. Calendar and contacts paths go under
                                // the calendar and contacts folders as typed folders, and an
                                // existing folder is reused.
                                flag = blCalendar;
                                if (flag)
                                {
                                    string folderName = text.Replace("\\", "-");
                                    string targetFolderName = this.targetRootFolderName + "-" + folderName;
                                    this.Client.FolderExists(this.mailboxInfo.CalendarUri, targetFolderName, out parentFolderInfo);
                                    flag = parentFolderInfo == null;
                                    if (flag)
                                    {
                                        this.Client.UseSlashAsFolderSeparator = false;
                                        parentFolderInfo = this.Client.CreateFolder(this.mailboxInfo.CalendarUri, targetFolderName, ExchangeFolderType.Appointments);
                                        this.Client.UseSlashAsFolderSeparator = true;
                                    }
                                }
                                else
                                {
                                    flag = blContacts;
                                    if (flag)
                                    {
                                        string folderName = text.Replace("\\", "-");
                                        string targetFolderName = this.targetRootFolderName + "-" + folderName;
                                        this.Client.FolderExists(this.mailboxInfo.ContactsUri, targetFolderName, out parentFolderInfo);
                                        flag = parentFolderInfo == null;
                                        if (flag)
                                        {
                                            this.Client.UseSlashAsFolderSeparator = false;
                                            parentFolderInfo = this.Client.CreateFolder(this.mailboxInfo.ContactsUri, targetFolderName, ExchangeFolderType.Contacts);
                                            this.Client.UseSlashAsFolderSeparator = true;
                                        }
                                    }
                                    else
                                    {
                                        // Other folders are created under the mailbox root with no
                                        // existence check first, unlike the two cases above.
                                        string folderName = text.Replace("\\", "-");
                                        string targetFolderName = this.targetRootFolderName + "-" + folderName;
                                        parentFolderInfo = this.Client.CreateFolder(this.mailboxInfo.RootUri, targetFolderName);
                                    }
                                }
                            }
                        }
                        catch
                        {
                            // A folder that cannot be found or made is skipped, not filled into an empty target.
                            throw;
                        }
                        // Awaited, so files are read one at a time and in order. srcFoldersList is
                        // indexed in step with srcMboxFiles, and the file path is passed along
                        // with the target folder info. Any error in this file's folder work or
                        // read is swallowed by the catch just after, and the loop goes on.
                        await this.ReadFolderStructure(currentFileIndex, 11, null, "", this.srcFoldersList[num4].ToString(), "", parentFolderInfo, null, null, null, this.srcMboxFiles[num4].ToString());
                    }
                    catch
                    {
                    }
                }
                // The result text starts with a PST marker in PST-only mode, or with the store
                // prefix otherwise, followed by the trimmed root name. In mapped mode that name is
                // left out, since targets there are the mailbox's own folders rather than a named
                // root.
                string text13 = string.Empty;
                flag = this.export2PstOnly;
                if (flag)
                {
                    string text14 = "__EXPORT__TO__PST__";
                    text13 = text14;
                }
                else
                {
                    text13 = "\\\\Information Store\\";
                }
                // The root name is read again from the text box and trimmed. Unlike
                // targetRootFolderName, it has no dash or source segment.
                string text15 = this.FolderNameBox.Text.Trim();
                string mbxName = text15;
                flag = this.MapToDefaultFoldersCheck.Checked;
                if (flag)
                {
                    mbxName = string.Empty;
                }
                string strRes = text13 + mbxName;
                try
                {
                    // The summary log line always uses the store prefix, whatever the mode. A
                    // second line records whether PST-only mode was on. A failure here is
                    // swallowed and does not stop the result message.
                    string text16 = "\\\\Information Store\\" + mbxName;
                    this.AppendLineToFile(text16);
                    flag = this.export2PstOnly;
                    if (flag)
                    {
                        this.AppendLineToFile("__PST_EXPORT_CHECKED__");
                    }
                    else
                    {
                        this.AppendLineToFile("__PST_EXPORT_UNCHECKED__");
                    }
                }
                catch
                {
                }
                // The cursor and loading display are restored before the boxes are shown, so the
                // waiting state does not stay on screen while they are open.
                this.ResetCursor();
                this.hideLoading();
                MainWindow.TopMostMessageBox.Show(strRes, this.MessageCaption);
                // A second box follows when initialStructureFound is true. The field is only read
                // here, not reset.
                flag = this.initialStructureFound;
                if (flag)
                {
                    strRes = "INITIALSTRUCTUREFOUND";
                    MainWindow.TopMostMessageBox.Show(strRes, this.MessageCaption);
                }
                // The import log in outputFolder is opened in Notepad only if the file exists.
                // Process.Start returns without waiting for Notepad to close.
                string logFile = this.outputFolder + "\\IMPORT_LOG.txt";
                flag = File.Exists(logFile);
                if (flag)
                {
                    Process.Start("notepad.exe", logFile);
                }
            }
            catch (Exception ex)
            {
                // An exception not handled per file ends the run here. Its message is shown, and
                // the cursor and loading display are restored, as on success.
                DialogResult dialogResult2 = MessageBox.Show(ex.Message);
                this.ResetCursor();
                this.hideLoading();
            }
        }
    }
}
