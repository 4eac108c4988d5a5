/*
 * Runs the Next button of a multi-step wizard for converting mail folders. Moving into step 4
 * turns the folders ticked in folderTree into two lists read by the same index, srcMboxFiles and
 * srcFoldersList, plus a list of top-level names in accountAddresses. From step 5 on, the same
 * button either starts a job or, while one runs, asks whether to stop it. Starting a job checks
 * the filter and path options, writes a header to a log file and computes outputRoot on the
 * Desktop. It then starts connectWorker or a new WorkerThread, chosen by ProviderType and
 * statusText. The state set here, such as stopRequested, hasWarnings, sourceRoot and outputRoot,
 * is written before any worker is started.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Security.Principal;
using Codec;


namespace WLMConverter
{
    public partial class MainWindow : System.Windows.Forms.Form
    {
        #region Event handlers
        /// <summary>
        /// Advances the wizard by one step, and currentStep + 1 is the page being moved to. Steps 3
        /// and 4 validate or prepare, then fall through to the increment at the end. Step 5 and
        /// beyond never advance; they return after starting or stopping a job. Any validation
        /// failure returns before currentStep changes, so the user stays on the same page.
        /// </summary>
        private void HandleNextClick(object sender, System.EventArgs e)
        {
            // Leaving step 2 needs a source folder path. With an empty path box, the caption of
            // the current tab is changed and a warning is shown instead of advancing.
            if (currentStep + 1 == 3 && folderPathBox.Text.Length == 0)
            {
                mainTabs.SelectedTab.Text = StringDecoder.DecodeString(2687);
                MessageBox.Show(StringDecoder.DecodeString(2823), MessageCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            else if (currentStep + 1 == 4)
            {
                List<string> dspPath = new List<string>();
                List<string> zspPath = new List<string>();
                // GetSelectedPaths returns one entry per selected node and fills dspPath through
                // the ref argument. Both lists are read with the same index i below, so they are
                // expected to have the same length.
                zspPath = GetSelectedPaths(folderTree.Nodes, ref dspPath);

                if (zspPath.Count == 0)
                {
                    // No folder is selected.

                    MessageBox.Show(StringDecoder.DecodeString(2924), MessageCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }

                #region Create a list of Source MBOX Files & Folders           

                // The convert button stays disabled while the lists are rebuilt and is enabled
                // again at the end of this branch. Clearing the three lists keeps entries from an
                // earlier selection out when the user goes back and forward again.
                ConvertButton.Enabled = false;
                accountAddresses.Clear();
                srcMboxFiles.Clear();
                srcFoldersList.Clear();
                strSourceDirectory = folderPathBox.Text;
                ListSelectedPath = zspPath;

                int i = 0;

                for (i = 0; i < zspPath.Count; i++)
                {
                    #region If All SubFolder for an Mail is Searlected

                    // With subfolder conversion on and fileSelected set, the node is taken as is:
                    // its path goes to srcMboxFiles, its display text goes to srcFoldersList, and
                    // no account name is collected.
                    if (chkConvertSubfolders.Checked && fileSelected)  // Both are selected
                    {
                        srcMboxFiles.Add(zspPath[i].ToString());
                        srcFoldersList.Add(dspPath[i].ToString());
                        continue;
                    }

                    string tmp = string.Empty;
                    string replace = dspPath[i].ToString(); //Get Folder Text Here...

                    // Rebuilds a path from the display text. Every backslash-separated segment
                    // except the last is kept, cut before the last occurrence of decoded string
                    // 3092 if it has one, and followed by decoded string 3097. For A\B\C, segments
                    // A and B are used and C is dropped. A text with no backslash leaves tmp
                    // empty.
                    while (true)
                    {
                        int j = replace.IndexOf('\\');
                        if (j != -1)
                        {
                            string m = replace.Substring(0, j);

                            try
                            {
                                // When the segment lacks that string, LastIndexOf returns -1 and
                                // Substring throws ArgumentOutOfRangeException, so the empty catch
                                // keeps the whole segment.
                                m = m.Substring(0, m.LastIndexOf(StringDecoder.DecodeString(3092)));
                            }
                            catch
                            {
                            }

                            tmp += m + StringDecoder.DecodeString(3097);

                            // Removing up to and including the backslash moves on to the next
                            // segment; the loop ends once no backslash is left.
                            replace = replace.Remove(0, j + 1);
                        }

                        else
                        {
                            break;
                        }

                    }

                    // A rebuilt path equal to the source root plus string 3097 is skipped, as is
                    // every path when the source directory is empty. Such selections reach the
                    // lists only through the single-selection fallback below.
                    if ((tmp != (strSourceDirectory + StringDecoder.DecodeString(3097))) && strSourceDirectory.Length > 0)
                    {
                        srcMboxFiles.Add(tmp);

                        // In this branch the rebuilt path goes to srcMboxFiles and the path from
                        // GetSelectedPaths goes to srcFoldersList, the opposite of what the
                        // subfolder branch above stores.
                        srcFoldersList.Add(zspPath[i].ToString());
                        try
                        {
                            string fname = tmp;
                            // Drops the source root plus one more character, then cuts at the
                            // first backslash, keeping the first component below the root. With a
                            // 7-character root, fname starts at index 8 of tmp; if the text there
                            // is acct\Inbox..., fname becomes acct. A tmp no longer than that
                            // makes Substring throw, and the outer catch skips the account step
                            // for this entry.
                            fname = fname.Substring(strSourceDirectory.Length + 1);
                            int sub_end = fname.IndexOf('\\');
                            if (sub_end != -1)
                            {
                                fname = fname.Substring(0, sub_end);
                            }
                            bool found = false;
                            // A name counts as known when fname starts with a stored entry,
                            // ignoring case; IndexOf(...) == 0 means a match at the very start.
                            // With acct already stored, acct2 matches at index 0 and is not added,
                            // while xacct is added.
                            for (int idx = 0; idx < accountAddresses.Count; idx++)
                            {
                                try
                                {
                                    if (fname.IndexOf(accountAddresses[idx], 0, fname.Length, StringComparison.OrdinalIgnoreCase) == 0)
                                    {
                                        found = true;
                                        break;
                                    }
                                }
                                catch
                                {
                                }
                            }
                            // Empty names are never stored; an empty entry would match at index 0
                            // in the test above and mark every later fname as known.
                            if (!found && fname.Length > 0)      //Just to get the Folder list not subfolders.
                                accountAddresses.Add(fname);
                        }
                        catch
                        {
                        }
                    }
                    #endregion
                }
                // Fallback for a single selection that produced nothing above, such as the source
                // root itself or an empty source directory. The same rebuild runs on its display
                // text, and both lists get an entry without further checks; the node path gets
                // string 3097 appended.
                if (srcMboxFiles.Count == 0 && zspPath.Count == 1)
                {
                    string tmp = string.Empty;
                    string replace = dspPath[0].ToString(); //Get Folder Text Here...

                    while (true)
                    {
                        int j = replace.IndexOf('\\');
                        if (j != -1)
                        {
                            string m = replace.Substring(0, j);

                            try
                            {
                                m = m.Substring(0, m.LastIndexOf(StringDecoder.DecodeString(3092)));
                            }
                            catch
                            {
                            }

                            tmp += m + StringDecoder.DecodeString(3097);
                            replace = replace.Remove(0, j + 1);
                        }
                        else
                        {
                            break;
                        }
                    }
                    srcMboxFiles.Add(tmp);
                    srcFoldersList.Add(zspPath[0].ToString() + StringDecoder.DecodeString(3097));
                }

                // DoEvents lets pending window messages run before the button is enabled again.
                // This branch does not return, so it goes on to the step increment below.
                Application.DoEvents();
                ConvertButton.Enabled = true;
                #endregion
            }                        
            else if (currentStep + 1 >= 5)
            {
                try
                {
                    // The button shows decoded string 3100 only after a job has been started
                    // further down. A click while it reads that way is handled as a stop question
                    // rather than a new start.
                    if (ConvertButton.Text == StringDecoder.DecodeString(3100))
                    {
                        // The worker is held at its next message while the question is open and
                        // resumed afterwards. stopRequested is left for the worker to read.
                        if (WorkerThread != null)
                            workerResumed.Reset();
                        DialogResult answer = MessageBox.Show(StringDecoder.DecodeString(3109), MessageCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (answer == DialogResult.Yes)
                            stopRequested = true;
                        else
                            stopRequested = false;
                        if (WorkerThread != null)
                            workerResumed.Set();
                    }
                    else
                    {
                        stopRequested = false;
                        // Each job reports only its own warnings.
                        hasWarnings = false;
                        // progressBar.Maximum gets one unit per source entry; with three entries
                        // the bar runs from 0 to 3. It is set even when the count is zero, just
                        // before the empty check returns.
                        sourceRoot = strSourceDirectory;
                        progressBar.Maximum = srcMboxFiles.Count;
                        if (srcMboxFiles.Count == 0)
                        {
                            MessageBox.Show(StringDecoder.DecodeString(3172), MessageCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return;
                        }

                        // basePath starts as the default name and is replaced only by a custom
                        // path. The outputRoot step below tells the two cases apart by comparing
                        // with the same default string.
                        basePath = StringDecoder.DecodeString(3235);
                        // Each ticked filter needs text in its box, checked in this order, and the
                        // first empty one stops the start with its own message. The custom output
                        // path is checked only when useDefaultCheck is ticked, because that test
                        // is nested inside it.
                        if (useDefaultCheck.Checked)
                        {
                            if (subjectCheck.Checked && subjectFilter.Text.Length == 0)
                            {
                                MessageBox.Show(StringDecoder.DecodeString(3252), MessageCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                return;
                            }
                            if (nameCheck.Checked && nameFilter.Text.Length == 0)
                            {
                                MessageBox.Show(StringDecoder.DecodeString(3327), MessageCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                return;
                            }
                            if (toCheck.Checked && toFilter.Text.Length == 0)
                            {
                                MessageBox.Show(StringDecoder.DecodeString(3396), MessageCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                return;
                            }
                            if (extraFilterCheck.Checked && extraFilterBox.Text.Length == 0)
                            {
                                MessageBox.Show(StringDecoder.DecodeString(3461), MessageCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                return;
                            }
                            if (otherFilterCheck.Checked && otherFilterBox.Text.Length == 0)
                            {
                                MessageBox.Show(StringDecoder.DecodeString(3552), MessageCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                return;
                            }
                            if (useCustomCheck.Checked)
                            {
                                if (customPathBox.Text.Length == 0)
                                {
                                    MessageBox.Show(StringDecoder.DecodeString(3641), MessageCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                    return;
                                }
                                basePath = customPathBox.Text;
                            }
                        }

                        // The log header is written inside a try with an empty catch, so a failure
                        // while writing it does not stop the job from starting.
                        try
                        {
                            // When a log from an earlier run exists, two blank lines separate the
                            // new header from it.
                            string logFile = outputFolder + StringDecoder.DecodeString(3734);
                            if (File.Exists(logFile))
                            {
                                AppendLineToFile("");
                                AppendLineToFile("");
                            }
                            string startTime = DateTime.Now.ToString(StringDecoder.DecodeString(3763));
                            string startLine = StringDecoder.DecodeString(3796) + startTime;
                            AppendLineToFile(StringDecoder.DecodeString(3837));
                            AppendLineToFile(startLine);
                            AppendLineToFile(StringDecoder.DecodeString(3837));
                            // Writes one line for the provider type. A ProviderType outside 0 to
                            // 37 matches no case and writes nothing.
                            switch (ProviderType)
                            {
                                case 0: AppendLineToFile(StringDecoder.DecodeString(3995)); break;
                                case 1: AppendLineToFile(StringDecoder.DecodeString(4030)); break;
                                case 2: AppendLineToFile(StringDecoder.DecodeString(4065)); break;
                                case 3: AppendLineToFile(StringDecoder.DecodeString(4100)); break;
                                case 4: AppendLineToFile(StringDecoder.DecodeString(4137)); break;
                                case 5: AppendLineToFile(StringDecoder.DecodeString(4172)); break;
                                case 6: AppendLineToFile(StringDecoder.DecodeString(4209)); break;
                                case 7: AppendLineToFile(StringDecoder.DecodeString(4246)); break;
                                case 8: AppendLineToFile(StringDecoder.DecodeString(4281)); break;
                                case 9: AppendLineToFile(StringDecoder.DecodeString(4316)); break;
                                case 10: AppendLineToFile(StringDecoder.DecodeString(4351)); break;
                                case 11: AppendLineToFile(StringDecoder.DecodeString(4386)); break;
                                case 12: AppendLineToFile(StringDecoder.DecodeString(4449)); break;
                                case 13: AppendLineToFile(StringDecoder.DecodeString(4484)); break;
                                case 14: AppendLineToFile(StringDecoder.DecodeString(4523)); break;
                                case 15: AppendLineToFile(StringDecoder.DecodeString(4558)); break;
                                case 16: AppendLineToFile(StringDecoder.DecodeString(4597)); break;
                                case 17: AppendLineToFile(StringDecoder.DecodeString(4636)); break;
                                case 18: AppendLineToFile(StringDecoder.DecodeString(4673)); break;
                                case 19: AppendLineToFile(StringDecoder.DecodeString(4708)); break;
                                case 20: AppendLineToFile(StringDecoder.DecodeString(4743)); break;
                                case 21: AppendLineToFile(StringDecoder.DecodeString(4780)); break;
                                case 22: AppendLineToFile(StringDecoder.DecodeString(4815)); break;
                                case 23: AppendLineToFile(StringDecoder.DecodeString(4850)); break;
                                case 24: AppendLineToFile(StringDecoder.DecodeString(4901)); break;
                                case 25: AppendLineToFile(StringDecoder.DecodeString(4942)); break;
                                case 26: AppendLineToFile(StringDecoder.DecodeString(4985)); break;
                                case 27: AppendLineToFile(StringDecoder.DecodeString(5036)); break;
                                case 28: AppendLineToFile(StringDecoder.DecodeString(5123)); break;
                                case 29: AppendLineToFile(StringDecoder.DecodeString(5182)); break;
                                case 30: AppendLineToFile(StringDecoder.DecodeString(5253)); break;
                                case 31: AppendLineToFile(StringDecoder.DecodeString(5304)); break;
                                case 32: AppendLineToFile(StringDecoder.DecodeString(5353)); break;
                                case 33: AppendLineToFile(StringDecoder.DecodeString(5412)); break;
                                case 34: AppendLineToFile(StringDecoder.DecodeString(5485)); break;
                                case 35: AppendLineToFile(StringDecoder.DecodeString(5528)); break;
                                case 36: AppendLineToFile(StringDecoder.DecodeString(5575)); break;
                                case 37: AppendLineToFile(StringDecoder.DecodeString(5634)); break;
                            }
                        }
                        catch
                        {
                        }

                        ShowProgressStatus(-1);
                        string runTime = DateTime.Now.ToString(StringDecoder.DecodeString(3763));
                        // outputRoot lies under the user's Desktop. A custom basePath is appended
                        // as given. The default name also gets decoded string 5671 and runTime, so
                        // runs at different formatted times get separate folder names.
                        outputRoot = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                        if (basePath != StringDecoder.DecodeString(3235))
                            outputRoot += StringDecoder.DecodeString(3097) + basePath;
                        else
                            outputRoot += StringDecoder.DecodeString(3097) + basePath + StringDecoder.DecodeString(5671) + runTime;

                        // Types 15, 16 and 30 to 37 take the connection path. The output box is
                        // set to the current time, the credentials are trimmed and locked, Client
                        // is reset and connectWorker is started. RunWorkerAsync throws
                        // InvalidOperationException while that worker is busy, which the outer
                        // catch shows in a message box.
                        if (ProviderType == 15 || ProviderType == 16 || (ProviderType >= 30 && ProviderType <= 37))
                        {
                            FolderNameBox.Text = DateTime.Now.ToString(StringDecoder.DecodeString(3763));
                            // Setting the stop text here sends the next click to the stop branch
                            // above.
                            ConvertButton.Text = StringDecoder.DecodeString(3100);
                            UserNameBox.Enabled = false;
                            PasswordBox.Enabled = false;
                            Client = null;
                            try
                            {
                                UserNameBox.Text = UserNameBox.Text.Trim();
                                PasswordBox.Text = PasswordBox.Text.Trim();
                            }
                            catch
                            {
                            }
                            connectWorker.RunWorkerAsync();
                        }
                        else if (FolderNameBox.Text.Trim() != string.Empty)
                        {
                            // statusText picks the run mode. Value 5674 starts ConvertMailboxes
                            // for the listed types, and value 5764 starts a conversion for type 0
                            // or 23. Any other statusText starts nothing and leaves the button
                            // unchanged.
                            if (statusText == StringDecoder.DecodeString(5674))
                            {
                                // Type 26 is left out here because it builds its own target folder
                                // below and replaces the box text with it.
                                if (!Directory.Exists(FolderNameBox.Text) && ProviderType != 26)
                                    Directory.CreateDirectory(FolderNameBox.Text);
                                WorkerThread = null;
                                // Every type in this chain maps to ConvertMailboxes. Types 15, 16,
                                // 23 and any value outside 1 to 29 leave WorkerThread null.
                                if (ProviderType == 2 || ProviderType == 3)
                                    WorkerThread = new Thread(new ThreadStart(ConvertMailboxes));
                                if (ProviderType == 1)
                                    WorkerThread = new Thread(new ThreadStart(ConvertMailboxes));
                                if (ProviderType == 4)
                                    WorkerThread = new Thread(new ThreadStart(ConvertMailboxes));
                                if (ProviderType == 5)
                                    WorkerThread = new Thread(new ThreadStart(ConvertMailboxes));
                                if (ProviderType == 6 || ProviderType == 7)
                                    WorkerThread = new Thread(new ThreadStart(ConvertMailboxes));
                                if (ProviderType == 8)
                                    WorkerThread = new Thread(new ThreadStart(ConvertMailboxes));
                                if (ProviderType == 9)
                                    WorkerThread = new Thread(new ThreadStart(ConvertMailboxes));
                                if (ProviderType == 10)
                                    WorkerThread = new Thread(new ThreadStart(ConvertMailboxes));
                                if (ProviderType == 11)
                                    WorkerThread = new Thread(new ThreadStart(ConvertMailboxes));
                                if (ProviderType == 12)
                                    WorkerThread = new Thread(new ThreadStart(ConvertMailboxes));
                                if (ProviderType == 13)
                                    WorkerThread = new Thread(new ThreadStart(ConvertMailboxes));
                                if (ProviderType == 14)
                                    WorkerThread = new Thread(new ThreadStart(ConvertMailboxes));
                                if (ProviderType == 17 || ProviderType == 18 || ProviderType == 19 || ProviderType == 20 || ProviderType == 21)
                                    WorkerThread = new Thread(new ThreadStart(ConvertMailboxes));
                                if (ProviderType == 22)
                                    WorkerThread = new Thread(new ThreadStart(ConvertMailboxes));
                                if (ProviderType == 24)
                                {
                                    // Type 24 derives two paths from the same box. m_StorePathName
                                    // joins the box text, a time in format 5691 and decoded string
                                    // 5712; it is built before the box text changes. The box then
                                    // gets 5721 appended, and that folder is created.
                                    string time24 = DateTime.Now.ToString(StringDecoder.DecodeString(5691));
                                    m_StorePathName = FolderNameBox.Text;
                                    m_StorePathName = m_StorePathName + StringDecoder.DecodeString(3097) + time24 + StringDecoder.DecodeString(5712);
                                    FolderNameBox.Text = FolderNameBox.Text + StringDecoder.DecodeString(5721);
                                    Directory.CreateDirectory(FolderNameBox.Text);
                                    WorkerThread = new Thread(new ThreadStart(ConvertMailboxes));
                                }
                                if (ProviderType == 25)
                                {
                                    WorkerThread = new Thread(new ThreadStart(ConvertMailboxes));
                                }
                                if (ProviderType == 26 || ProviderType == 27)
                                {
                                    accountSelector.Enabled = false;
                                    // A failure to create finalPath is ignored here. If the folder
                                    // is still missing, File.Create below throws and the outer
                                    // catch reports it.
                                    if (!Directory.Exists(finalPath))
                                    {
                                        try
                                        { Directory.CreateDirectory(finalPath); }
                                        catch
                                        { }
                                    }
                                    string time = DateTime.Now.ToString(StringDecoder.DecodeString(3763));
                                    // One base name is used twice: first an empty file named with
                                    // 5736 plus the time, then a folder with 5755 added to that
                                    // name, which becomes the output box text. Dispose closes the
                                    // FileStream returned by File.Create so the file is not held
                                    // open.
                                    targetPath = finalPath + StringDecoder.DecodeString(3097) + StringDecoder.DecodeString(5736) + time;
                                    File.Create(targetPath).Dispose();
                                    targetPath = finalPath + StringDecoder.DecodeString(3097) + StringDecoder.DecodeString(5736) + time + StringDecoder.DecodeString(5755);
                                    Directory.CreateDirectory(targetPath);
                                    FolderNameBox.Text = targetPath;
                                    WorkerThread = new Thread(new ThreadStart(ConvertMailboxes));
                                }
                                if (ProviderType == 28)
                                    WorkerThread = new Thread(new ThreadStart(ConvertMailboxes));
                                if (ProviderType == 29)
                                    WorkerThread = new Thread(new ThreadStart(ConvertMailboxes));

                                // Controls are locked only when a thread was made. The new button
                                // text routes later clicks to the stop branch, and CancelButton is
                                // disabled here but not on the 5764 path.
                                if (WorkerThread != null)
                                {
                                    ConvertButton.Text = StringDecoder.DecodeString(3100);
                                    CancelButton.Enabled = false;
                                    accountSelector.Enabled = false;
                                    optionCombo.Enabled = false;
                                }

                                // The thread is kept in WorkerThread so the stop branch above can
                                // hold and resume it. A type that matched nothing starts nothing.
                                WorkerThread?.Start();
                            }
                            else if (statusText == StringDecoder.DecodeString(5764))
                            {
                                WorkerThread = null;
                                // Type 0 runs ConvertFoldersToStore and type 23 runs
                                // StartConversion; every other type starts nothing on this path.
                                if (ProviderType == 0)
                                    WorkerThread = new Thread(new ThreadStart(ConvertFoldersToStore));
                                else if (ProviderType == 23)
                                    WorkerThread = new Thread(new ThreadStart(StartConversion));

                                if (WorkerThread != null)
                                {
                                    ConvertButton.Text = StringDecoder.DecodeString(3100);
                                    accountSelector.Enabled = false;
                                    optionCombo.Enabled = false;
                                }
                                WorkerThread?.Start();
                            }
                        }
                        else
                        {
                            // A blank output folder box stops the start: the case is logged, a
                            // warning is shown and the step is not advanced.
                            LogMissingOutputPath();
                            MessageBox.Show(StringDecoder.DecodeString(5777), MessageCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from the stop prompt, validation, folder creation or thread
                    // start is shown as its full text instead of leaving the click handler.
                    MessageBox.Show(ex.ToString());
                }
                // Step 5 and beyond return here, so this handler never moves currentStep past the
                // last page.
                return;
            }            

            // Reached only when the next step is below 5 and no check above returned. ShowPageNo
            // then shows the page for the new step.
            currentStep++;
            ShowPageNo(currentStep);

            if (currentStep == 3)
            {
                // Entering step 3 reloads the source tree. The stop flag, both trees and the
                // account list are cleared first, so results from an earlier load do not mix with
                // the new one. folderLoadWorker is then started in the background with the loading
                // indicator visible.
                stopRequested = false;
                if (lstMB2Sel != null)
                    lstMB2Sel.Nodes.Clear();

                if (folderTree != null)
                    folderTree.Nodes.Clear();

                accountAddresses.Clear();
                sourceGroupBox.Visible = true;
                loadingIndicator.Visible = true;

                folderLoadWorker.RunWorkerAsync();
            }
        }
        #endregion
    }
}
