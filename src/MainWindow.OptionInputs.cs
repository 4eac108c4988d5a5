/*
 * Reconfigures the converter form whenever a source option is picked in optionCombo, showing only
 * the inputs that option needs. The handler first hides a common set of controls and resets text,
 * then branches on the selected index, which it also keeps in the shared ProviderType field. Some
 * options set up a save-to-file target. Some show user name, password, server and port inputs. Two
 * of them search the user's profile folders for an existing data directory and record it in
 * finalPath and pathFound. The rest propose a dated folder on the desktop. Each branch also sets
 * statusText, which the rest of the class reads.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using Codec;

namespace WLMConverter
{
    public partial class MainWindow : Form
    {
        /// <summary>
        /// Runs on every change of optionCombo. Because it starts by hiding shared controls, each
        /// branch only has to turn on what its option needs, so the result does not depend on what
        /// was selected before.
        /// </summary>
        private void ShowOptionInputs(object sender, EventArgs e)
        {
            // Restores the default button text on every call. Only the mailbox case further down
            // replaces it.
            ConvertButton.Text = StringDecoder.DecodeString(2745);
            serverLabel.Visible = false;
            ServerBox.Visible = false;
            portLabel.Visible = false;
            PortBox.Visible = false;
            mailboxLabel.Visible = false;
            mailboxCheckBox.Visible = false;
            FolderNameBox.Text = "";
            CancelButton.Enabled = true;
            GmailCheckBox.Visible = false;
            sourceLabel.Visible = false;
            sourceCheckBox.Visible = false;
            sourceCombo.Visible = false;
            sourceCheckBox.Enabled = false;
            sourceCombo.Enabled = false;
            typeLabel.Visible = false;
            typeCombo.Visible = false;
            // The results tab is removed from mainTabs on each selection change, and nothing in
            // this handler puts it back.
            mainTabs.TabPages.Remove(resultsTab);

            // SelectedIndex is -1 when nothing is selected. That value matches none of the listed
            // cases, so it ends in the last branch with the account selector shown and a desktop
            // target path.
            ProviderType = optionCombo.SelectedIndex;
            if (ProviderType == 0)
            {
                folderLabel.Visible = true;
                FolderNameBox.Visible = true;
                CancelButton.Visible = true;
                userNameLabel.Visible = false;
                UserNameBox.Visible = false;
                passwordLabel.Visible = false;
                PasswordBox.Visible = false;
                serverLabel.Visible = false;
                portLabel.Visible = false;
                ServerBox.Visible = false;
                PortBox.Visible = false;
                optionCheckBox.Checked = false;
                optionCheckBox.Enabled = true;
                optionCheckBox.Visible = true;
                optionCheckBox.Text = StringDecoder.DecodeString(7073);
                accountSelector.Enabled = false;
                accountSelector.Visible = false;
                secondaryLabel.Visible = false;
                FolderNameBox.Text = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                saveDialog.InitialDirectory = FolderNameBox.Text;
                statusText = StringDecoder.DecodeString(5764);
                DateTime thisDay = DateTime.Now;
                // The same decoded format string turns the current time into a date stamp in every
                // branch. Names built from it therefore change with each selection.
                string thisDayString = thisDay.ToString(StringDecoder.DecodeString(3763));
                string combinedText = basePath + StringDecoder.DecodeString(5671) + thisDayString;
                // The proposed file name is basePath plus a decoded joiner plus the date stamp.
                // FolderNameBox then shows the desktop folder joined to that same name and a
                // closing suffix.
                saveDialog.FileName = combinedText;
                try { saveDialog.Filter = StringDecoder.DecodeString(15110); } catch (ArgumentException) { } // not a pattern while the strings are hidden
                FolderNameBox.Text = FolderNameBox.Text + StringDecoder.DecodeString(3097) + combinedText + StringDecoder.DecodeString(15549);
                optionCheckBox.Enabled = true;
            }
            else
            {
                optionCheckBox.Enabled = false;
                optionCheckBox.Visible = false;
                sourceCheckBox.Visible = false;
                sourceCombo.Visible = false;
                sourceCheckBox.Enabled = false;
                sourceCombo.Enabled = false;

                // Options 15, 16 and 30 to 37 ask for account details instead of a folder.
                if ((ProviderType == 15) || (ProviderType == 16) || (ProviderType == 30) || (ProviderType == 31) || (ProviderType == 32) || (ProviderType == 33) || (ProviderType == 34) || (ProviderType == 35) || (ProviderType == 36) || (ProviderType == 37))
                {
                    // Only options 31, 32 and 33 count as mail accounts. They get the mailbox
                    // controls and a retitled results tab, even though the tab was just removed.
                    bool mailAccount = (ProviderType == 31) || (ProviderType == 32) || (ProviderType == 33);
                    if (mailAccount)
                    {
                        resultsTab.Text = StringDecoder.DecodeString(15652);
                        resultsHeaderLabel.Text = StringDecoder.DecodeString(15683);
                    }

                    // Each account option gets its own user name label text. Option 37 falls
                    // through to the last else.
                    if (ProviderType == 15)
                        userNameLabel.Text = StringDecoder.DecodeString(15558);
                    else if (ProviderType == 16)
                        userNameLabel.Text = StringDecoder.DecodeString(15607);
                    else if (ProviderType == 30)
                        userNameLabel.Text = StringDecoder.DecodeString(8753);
                    else if (ProviderType == 31)
                        userNameLabel.Text = StringDecoder.DecodeString(15732);
                    else if (ProviderType == 32)
                        userNameLabel.Text = StringDecoder.DecodeString(15911);
                    else if (ProviderType == 33)
                        userNameLabel.Text = StringDecoder.DecodeString(15948);
                    else if (ProviderType == 34)
                        userNameLabel.Text = StringDecoder.DecodeString(15995);
                    else if (ProviderType == 35)
                        userNameLabel.Text = StringDecoder.DecodeString(16048);
                    else if (ProviderType == 36)
                        userNameLabel.Text = StringDecoder.DecodeString(16093);
                    else
                        userNameLabel.Text = StringDecoder.DecodeString(16130);

                    sourceLabel.Visible = true;
                    sourceCheckBox.Visible = true;
                    sourceCombo.Visible = true;
                    sourceCheckBox.Enabled = true;
                    // The combo follows the checkbox's current state, so a checkbox left ticked
                    // from an earlier selection makes the combo usable right away.
                    sourceCombo.Enabled = sourceCheckBox.Checked;

                    if (mailAccount)
                    {
                        mailboxCheckBox.Visible = true;
                        mailboxLabel.Visible = true;
                        if (ProviderType == 31)
                            mailboxLabel.Text = StringDecoder.DecodeString(15777);
                        else
                            mailboxLabel.Text = StringDecoder.DecodeString(7258);
                        if (mailboxCheckBox.Checked)
                            ConvertButton.Text = StringDecoder.DecodeString(2806);
                    }

                    statusText = StringDecoder.DecodeString(5674);
                    accountSelector.Enabled = false;
                    accountSelector.Visible = false;
                    secondaryLabel.Visible = false;
                    // The checkbox shows for 15, 16 and 34 to 37 and stays hidden for 30 to 33.
                    // For example, 37 shows it and 31 does not.
                    GmailCheckBox.Visible = (ProviderType != 30) && (ProviderType != 31) && (ProviderType != 32) && (ProviderType != 33);
                    folderLabel.Visible = false;
                    FolderNameBox.Visible = false;
                    CancelButton.Visible = false;
                    userNameLabel.Visible = true;
                    UserNameBox.Visible = true;
                    // Option 31 asks for a user name only. Its password label and box stay hidden.
                    passwordLabel.Visible = ProviderType != 31;
                    PasswordBox.Visible = ProviderType != 31;

                    DateTime thisDay = DateTime.Now;
                    string thisDayString = thisDay.ToString(StringDecoder.DecodeString(3763));
                    // The hidden FolderNameBox gets just the date stamp, not a path, for account
                    // options.
                    FolderNameBox.Text = thisDayString;

                    // Server and port inputs per option: 31 shows neither but enables the mailbox
                    // checkbox. 32 and 33 show the server field without a port. 37 shows both but
                    // leaves the mailbox checkbox as it was. The other account options hide both.
                    if (ProviderType == 31)
                    {
                        mailboxCheckBox.Enabled = true;
                    }
                    else if ((ProviderType == 32) || (ProviderType == 33))
                    {
                        serverLabel.Visible = true;
                        serverLabel.Text = StringDecoder.DecodeString(16173);
                        ServerBox.Visible = true;
                        portLabel.Visible = false;
                        PortBox.Visible = false;
                        mailboxCheckBox.Enabled = true;
                    }
                    else if (ProviderType == 37)
                    {
                        serverLabel.Visible = true;
                        serverLabel.Text = StringDecoder.DecodeString(16200);
                        portLabel.Visible = true;
                        ServerBox.Visible = true;
                        PortBox.Visible = true;
                    }
                    else
                    {
                        serverLabel.Visible = false;
                        portLabel.Visible = false;
                        ServerBox.Visible = false;
                        PortBox.Visible = false;
                    }
                }
                else if (ProviderType == 23)
                {
                    folderLabel.Visible = true;
                    FolderNameBox.Visible = true;
                    CancelButton.Visible = true;
                    userNameLabel.Visible = false;
                    UserNameBox.Visible = false;
                    passwordLabel.Visible = false;
                    PasswordBox.Visible = false;
                    serverLabel.Visible = false;
                    portLabel.Visible = false;
                    ServerBox.Visible = false;
                    PortBox.Visible = false;
                    accountSelector.Enabled = false;
                    accountSelector.Visible = false;
                    secondaryLabel.Visible = false;
                    FolderNameBox.Text = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                    saveDialog.InitialDirectory = FolderNameBox.Text;
                    statusText = StringDecoder.DecodeString(5764);
                    DateTime thisDay = DateTime.Now;
                    string thisDayString = thisDay.ToString(StringDecoder.DecodeString(3763));
                    string combinedText = basePath + StringDecoder.DecodeString(5671) + thisDayString;
                    saveDialog.FileName = combinedText;
                    try { saveDialog.Filter = StringDecoder.DecodeString(16231); } catch (ArgumentException) { } // not a pattern while the strings are hidden
                    FolderNameBox.Text = FolderNameBox.Text + StringDecoder.DecodeString(3097) + combinedText + StringDecoder.DecodeString(16262);
                }
                else
                {
                    accountSelector.Enabled = true;
                    accountSelector.Visible = true;
                    secondaryLabel.Visible = true;
                    folderLabel.Visible = true;
                    FolderNameBox.Visible = true;
                    CancelButton.Visible = true;
                    userNameLabel.Visible = false;
                    UserNameBox.Visible = false;
                    passwordLabel.Visible = false;
                    PasswordBox.Visible = false;
                    serverLabel.Visible = false;
                    portLabel.Visible = false;
                    ServerBox.Visible = false;
                    PortBox.Visible = false;

                    if (ProviderType == 26)
                    {
                        // pathFound is cleared first, so any early exit or failed search leaves it
                        // false.
                        pathFound = false;
                        accountSelector.Enabled = false;
                        accountSelector.Visible = false;
                        secondaryLabel.Visible = false;
                        string profilesPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                        profilesPath += StringDecoder.DecodeString(16271);
                        if (!Directory.Exists(profilesPath))
                        {
                            MessageBox.Show(StringDecoder.DecodeString(16314), MessageCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            // An early return skips the statusText assignment, so statusText keeps
                            // whatever value it had before this selection.
                            return;
                        }

                        string profileName = string.Empty;
                        try
                        {
                            string iniPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                            iniPath += StringDecoder.DecodeString(16454);
                            // The file's first line is skipped and the second is taken as the
                            // profile name, with a decoded substring stripped out. A missing file
                            // or any read error is swallowed by the empty catch and leaves the
                            // name empty.
                            using (StreamReader reader = new StreamReader(iniPath))
                            {
                                reader.ReadLine();
                                profileName = reader.ReadLine() ?? string.Empty;
                                profileName = profileName.Replace(StringDecoder.DecodeString(16505), "");
                            }
                        }
                        catch
                        {
                        }

                        statusText = StringDecoder.DecodeString(5674);
                        DirectoryInfo profilesDir = new DirectoryInfo(profilesPath);
                        string profileDir = string.Empty;
                        // Both conditions must hold. An empty name always falls through to the
                        // directory scan, even when the combined path exists.
                        if (Directory.Exists(profilesPath + StringDecoder.DecodeString(3097) + profileName) && profileName.Length > 0)
                        {
                            profileDir = profilesPath + StringDecoder.DecodeString(3097) + profileName;
                        }
                        else
                        {
                            // The fallback takes the first subfolder whose name ends with the
                            // decoded suffix. The order comes from the file system, so when
                            // several folders match, the one chosen is not fixed.
                            foreach (DirectoryInfo dir in profilesDir.EnumerateDirectories())
                            {
                                if (dir.Name.EndsWith(StringDecoder.DecodeString(16540)))
                                {
                                    profileDir = dir.FullName;
                                    break;
                                }
                            }
                        }

                        if (profileDir.Length > 0)
                        {
                            pathFound = true;
                            // The found profile folder is extended with a decoded subpath before
                            // it becomes finalPath. The subpath itself is not checked for
                            // existence here.
                            profileDir += StringDecoder.DecodeString(16557);
                            finalPath = profileDir;
                            FolderNameBox.Text = finalPath;
                        }
                        else
                        {
                            MessageBox.Show(StringDecoder.DecodeString(16596), MessageCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                    }
                    else if (ProviderType == 27)
                    {
                        pathFound = false;
                        accountSelector.Enabled = false;
                        accountSelector.Visible = false;
                        secondaryLabel.Visible = false;
                        // Both the base folder and the extended folder must exist before pathFound
                        // is set. On either failure there is no message and FolderNameBox stays
                        // empty. If only the inner check fails, statusText has already been
                        // updated.
                        string storePath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                        storePath += StringDecoder.DecodeString(16764);
                        if (Directory.Exists(storePath))
                        {
                            statusText = StringDecoder.DecodeString(5674);
                            storePath += StringDecoder.DecodeString(16557);
                            if (Directory.Exists(storePath))
                            {
                                pathFound = true;
                                finalPath = storePath;
                                FolderNameBox.Text = finalPath;
                            }
                        }
                    }
                    else
                    {
                        // Options in this list (5, 12, 13, 14, 24) get a desktop target without
                        // the account selector. Any other index shows the selector.
                        if ((ProviderType == 5) || (ProviderType == 12) || (ProviderType == 13) || (ProviderType == 14) || (ProviderType == 24) || (ProviderType == 26) || (ProviderType == 27))
                        {
                            // Option 13 additionally shows the type inputs and reuses
                            // optionCheckBox with its own text.
                            if (ProviderType == 13)
                            {
                                typeLabel.Visible = true;
                                typeCombo.Visible = true;
                                optionCheckBox.Enabled = true;
                                optionCheckBox.Visible = true;
                                optionCheckBox.Text = StringDecoder.DecodeString(16773);
                            }
                            accountSelector.Enabled = false;
                            accountSelector.Visible = false;
                            secondaryLabel.Visible = false;
                        }
                        else
                        {
                            accountSelector.Enabled = true;
                            accountSelector.Visible = true;
                            secondaryLabel.Visible = true;
                        }

                        DateTime thisDay = DateTime.Now;
                        string thisDayString = thisDay.ToString(StringDecoder.DecodeString(3763));
                        string targetPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                        // Option 28 gets an extra decoded joiner and trailing suffix around the
                        // date stamp. Every other option uses the same joiner as the save dialog
                        // names above.
                        if (ProviderType == 28)
                        {
                            targetPath = targetPath + StringDecoder.DecodeString(3097) + basePath + StringDecoder.DecodeString(16812) + thisDayString + StringDecoder.DecodeString(16817);
                        }
                        else
                        {
                            targetPath += StringDecoder.DecodeString(3097) + basePath + StringDecoder.DecodeString(5671) + thisDayString;
                        }
                        // The proposed target is always placed under the current user's desktop.
                        // The path is only shown here; no folder is created.
                        FolderNameBox.Text = targetPath;
                        statusText = StringDecoder.DecodeString(5674);
                    }
                }
            }
        }

    }
}
