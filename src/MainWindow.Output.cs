/*
 * Lets the user choose where converted mail goes, prepares the options form, and builds a
 * per-message output name. InitializeOptions resets the form and sets basePath, ProviderType and
 * comboSelectedIndex, which the other two methods read. OnBrowseClick uses ProviderType to choose
 * between a save-file dialog and a folder dialog, then writes the chosen target into FolderNameBox
 * and, for some providers, into targetPath and finalPath. BuildFileName combines a message's
 * subject, sender, first recipient and date in the layout picked by comboSelectedIndex. Every
 * literal fragment and format comes from StringDecoder.DecodeString.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Aspose.Email.Mapi;
using Codec;
using MailMessage = Aspose.Email.MailMessage;

namespace WLMConverter
{
    public partial class MainWindow : System.Windows.Forms.Form
    {
        /// <summary>
        /// Handles the browse button. A cancelled dialog leaves FolderNameBox, statusText and the
        /// path fields as they were.
        /// </summary>
        private void OnBrowseClick(
           object  sender
           , EventArgs e)
        {
            // Providers 0 and 23 write a single output file, so they get the save dialog. Every
            // other provider picks a folder, and a subfolder is built inside it.
            if (ProviderType == 0 || ProviderType == 23)
            {
                if (ProviderType == 0)
                {
                    // The suggested name is basePath, decoded string 5671, then the current time
                    // formatted with decoded format 3763. The time is taken on each click, so
                    // every click suggests a new name.
                    string d_str = DateTime.Now.ToString(StringDecoder.DecodeString(3763));
                    string exportFile = basePath + StringDecoder.DecodeString(5671) + d_str;
                    saveDialog.FileName = exportFile;
                    if (saveDialog.ShowDialog() == DialogResult.OK)
                    {
                        FolderNameBox.Text = saveDialog.FileName;
                        statusText = StringDecoder.DecodeString(5764);
                        // Puts the generated name back into the dialog after FolderNameBox has
                        // taken the user's choice. The next time the dialog opens, it starts from
                        // the generated name and not from the user's last pick.
                        saveDialog.FileName = exportFile;
                    }
                }
                else
                {
                    // Uses the same base name pattern as provider 0, but with date format 23554,
                    // and it also sets the dialog filter. Unlike the provider 0 branch, this
                    // branch does not put the generated name back afterwards.
                    string d_str = DateTime.Now.ToString(StringDecoder.DecodeString(23554));
                    string exportFile = basePath + StringDecoder.DecodeString(5671) + d_str;
                    saveDialog.FileName = exportFile;
                    try { saveDialog.Filter = StringDecoder.DecodeString(16231); } catch (ArgumentException) { } // not a pattern while the strings are hidden
                    if (saveDialog.ShowDialog() == DialogResult.OK)
                    {
                        FolderNameBox.Text = saveDialog.FileName;
                        statusText = StringDecoder.DecodeString(5764);
                    }
                }
            }
            else
            {
                if (folderDialog.ShowDialog() == DialogResult.OK)
                {
                    string d_str = DateTime.Now.ToString(StringDecoder.DecodeString(3763));
                    string folderPath = folderDialog.SelectedPath;
                    // The selected folder is extended with decoded string 3097, basePath, decoded
                    // string 5671 and the timestamp, so each export gets its own freshly named
                    // location.
                    folderPath += StringDecoder.DecodeString(3097) + basePath + StringDecoder.DecodeString(5671) + d_str;
                    if (ProviderType == 26 || ProviderType == 27)
                    {
                        targetPath = folderPath;
                        // For providers 26 and 27, an empty file is created at the composed path.
                        // The stream is disposed at once, so no open handle is left on it.
                        System.IO.FileStream mboxFile = System.IO.File.Create(targetPath);
                        mboxFile.Dispose();
                        // The visible target becomes a directory whose path is the file's path
                        // plus decoded string 5755. The user sees the directory, not the file.
                        targetPath = folderPath + StringDecoder.DecodeString(5755);
                        System.IO.Directory.CreateDirectory(targetPath);

                        FolderNameBox.Text = targetPath;
                    }
                    else
                    {
                        // CreateDirectory does nothing if the folder already exists, so choosing
                        // the same name twice does not throw here.
                        Directory.CreateDirectory(folderPath);
                        FolderNameBox.Text = folderPath;
                        statusText = StringDecoder.DecodeString(5674);
                    }
                    // Only providers 26 and 27 store finalPath, and it holds the directory path
                    // shown in the box. The other providers leave finalPath unchanged.
                    if (ProviderType == 26 || ProviderType == 27)
                    {
                        finalPath = FolderNameBox.Text;
                    }
                }
            }
        }

        /// <summary>
        /// Resets the form to its starting state. Any exception is swallowed, so the steps after
        /// the failing one are simply skipped and the method returns true in every case.
        /// </summary>
        private bool InitializeOptions()
        {
            try
            {
                // Starts from a decoded default name. The custom text replaces it only when both
                // check boxes are ticked and the text is not empty.
                basePath = StringDecoder.DecodeString(3235);

                if (useDefaultCheck.Checked == true)
                {
                    if (useCustomCheck.Checked == true)
                    {
                        if (customPathBox.Text.Length > 0)
                        {
                            basePath = customPathBox.Text;
                        }
                    }
                }

                // Initialize comboBoxes.
                typeCombo.SelectedIndex = 0;
                sourceCombo.SelectedIndex = 0;
                comboSelectedIndex = 0;
                accountSelector.SelectedIndex = 0;
                optionCombo.SelectedIndex = 0;
                // Provider 0 means OnBrowseClick takes the save-file branch until ProviderType is
                // changed elsewhere. Index 0 makes BuildFileName name outputs after the source
                // file.
                ProviderType = 0;

                // The account selector and its label start hidden and disabled.
                accountSelector.Enabled = false;
                accountSelector.Visible = false;
                secondaryLabel.Visible = false;

                // Initialize output folder.
                FolderNameBox.Text = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
                // The dialog's starting folder is taken while the box still holds only the Desktop
                // path, before the file name is added to it.
                saveDialog.InitialDirectory = FolderNameBox.Text;
                statusText = StringDecoder.DecodeString(5764);
                // Initialize output filename.
                string d_str = System.DateTime.Now.ToString(StringDecoder.DecodeString(3763));
                string exportFile = basePath + StringDecoder.DecodeString(5671) + d_str;
                saveDialog.FileName = exportFile;
                // The box ends up showing the Desktop path, decoded string 3097, the generated
                // name and decoded string 15549, which is the default output target before any
                // browsing.
                FolderNameBox.Text = FolderNameBox.Text + StringDecoder.DecodeString(3097) + exportFile + StringDecoder.DecodeString(15549);

                // When limitedOptions is true, items are removed only if forceFullList is false.
                // When limitedOptions is true and forceFullList is also true, neither branch runs
                // and the list keeps every item.
                if (true == limitedOptions
                        && false == forceFullList)
                {
                    // Each removal shifts the later items down by one, so seven removals at index
                    // 31 delete the items that were at 31 through 37. If the list has fewer items,
                    // the out-of-range exception ends the method through the empty catch.
                    optionCombo.Items.RemoveAt(31);
                    optionCombo.Items.RemoveAt(31);
                    optionCombo.Items.RemoveAt(31);
                    optionCombo.Items.RemoveAt(31);
                    optionCombo.Items.RemoveAt(31);
                    optionCombo.Items.RemoveAt(31);
                    optionCombo.Items.RemoveAt(31);
                }
                else if (false == limitedOptions)
                {
                    // Sixteen removals at index 22 delete the items that were at 22 through 37,
                    // the same way. The list must have at least 38 items for all sixteen removals
                    // to succeed.
                    optionCombo.Items.RemoveAt(22);
                    optionCombo.Items.RemoveAt(22);
                    optionCombo.Items.RemoveAt(22);
                    optionCombo.Items.RemoveAt(22);
                    optionCombo.Items.RemoveAt(22);
                    optionCombo.Items.RemoveAt(22);
                    optionCombo.Items.RemoveAt(22);
                    optionCombo.Items.RemoveAt(22);
                    optionCombo.Items.RemoveAt(22);
                    optionCombo.Items.RemoveAt(22);
                    optionCombo.Items.RemoveAt(22);
                    optionCombo.Items.RemoveAt(22);
                    optionCombo.Items.RemoveAt(22);
                    optionCombo.Items.RemoveAt(22);
                    optionCombo.Items.RemoveAt(22);
                    optionCombo.Items.RemoveAt(22);
                }
            }
            catch
            {
            }

            return true;
        }

        /// <summary>
        /// Returns a name with no folder part, chosen by comboSelectedIndex. Each part is filled
        /// separately, and a part that fails to read stays an empty string, so a faulty field
        /// shortens the name instead of stopping the export.
        /// </summary>
        private string BuildFileName(MapiMessage mapiMessage, MailMessage mailMessage, int messageIndex, string filePath)
        {
            string clocalSubjectFolderName = string.Empty;
            string csubject = string.Empty;
            string cfrom = string.Empty;
            string cday = string.Empty;
            string cmonth = string.Empty;
            string cyear = string.Empty;
            string chour = string.Empty;
            string cminute = string.Empty;
            string csecond = string.Empty;
            string cto = string.Empty;

            // Prepare subject value.
            try
            {
                // A null Subject throws on ToString. The catch then leaves csubject empty.
                // Characters that Windows does not allow in file names, plus tab and line breaks,
                // are turned into underscores after trimming.
                if (mailMessage.Subject.ToString().Length > 0)
                {
                    csubject = mailMessage.Subject.ToString();

                    // Trim!
                    csubject = csubject.Trim();

                    // Invalid - \/:*?"<>|.
                    // Replace it to underbar.
                    csubject = csubject.Replace(':', '_');
                    csubject = csubject.Replace('*', '_');
                    csubject = csubject.Replace('?', '_');
                    csubject = csubject.Replace('>', '_');
                    csubject = csubject.Replace('<', '_');
                    csubject = csubject.Replace('|', '_');
                    csubject = csubject.Replace('"', '_');
                    csubject = csubject.Replace('\\', '_');
                    csubject = csubject.Replace('/', '_');
                    csubject = csubject.Replace('\t', '_');
                    csubject = csubject.Replace('\n', '_');
                    csubject = csubject.Replace('\r', '_');
                }
            }
            catch
            {
            }

            // Prepare from value.
            try
            {
                // The sender string goes through the same trimming and replacements. If anything
                // fails while reading it, cfrom stays empty.
                if (mailMessage.From.ToString().Length > 0)
                {
                    cfrom = mailMessage.From.ToString();

                    // Trim!
                    cfrom = cfrom.Trim();

                    // Invalid - \/:*?"<>|.
                    // Replace it to underbar.
                    cfrom = cfrom.Replace(':', '_');
                    cfrom = cfrom.Replace('*', '_');
                    cfrom = cfrom.Replace('?', '_');
                    cfrom = cfrom.Replace('>', '_');
                    cfrom = cfrom.Replace('<', '_');
                    cfrom = cfrom.Replace('|', '_');
                    cfrom = cfrom.Replace('"', '_');
                    cfrom = cfrom.Replace('\\', '_');
                    cfrom = cfrom.Replace('/', '_');
                    cfrom = cfrom.Replace('\t', '_');
                    cfrom = cfrom.Replace('\n', '_');

                }
            }
            catch
            {
            }

            // Prepare to(To) value.
            try
            {
                // Only the first recipient is used. Its address is preferred, and the display name
                // is used only when the address is empty. If there is no recipient or the read
                // fails, cto stays empty.
                cto = mailMessage.To[0].Address;
                if (cto.Length == 0)
                    cto = mailMessage.To[0].DisplayName;

                // Trim!
                cto = cto.Trim();

                // Invalid - \/:*?"<>|.
                // Replace it to underbar.
                cto = cto.Replace(':', '_');
                cto = cto.Replace('*', '_');
                cto = cto.Replace('?', '_');
                cto = cto.Replace('>', '_');
                cto = cto.Replace('<', '_');
                cto = cto.Replace('|', '_');
                cto = cto.Replace('"', '_');
                cto = cto.Replace('\\', '_');
                cto = cto.Replace('/', '_');
                cto = cto.Replace('\t', '_');
                cto = cto.Replace('\n', '_');
            }
            catch
            {
            }

            try
            {
                // The MAPI delivery time is tried first. Any exception, for example from a null
                // mapiMessage, switches to the mail message's Date. The year uses no format
                // string, while the other parts all use decoded format 23587.
                cday = mapiMessage.DeliveryTime.Day.ToString(StringDecoder.DecodeString(23587));
                cmonth = mapiMessage.DeliveryTime.Month.ToString(StringDecoder.DecodeString(23587));
                cyear = mapiMessage.DeliveryTime.Year.ToString();
                chour = mapiMessage.DeliveryTime.Hour.ToString(StringDecoder.DecodeString(23587));
                cminute = mapiMessage.DeliveryTime.Minute.ToString(StringDecoder.DecodeString(23587));
                csecond = mapiMessage.DeliveryTime.Second.ToString(StringDecoder.DecodeString(23587));
            }
            catch
            {
                // This fallback has no handler of its own, so an exception here leaves
                // BuildFileName and goes to the caller.
                cday = mailMessage.Date.Day.ToString(StringDecoder.DecodeString(23587));
                cmonth = mailMessage.Date.Month.ToString(StringDecoder.DecodeString(23587));
                cyear = mailMessage.Date.Year.ToString();
                chour = mailMessage.Date.Hour.ToString(StringDecoder.DecodeString(23587));
                cminute = mailMessage.Date.Minute.ToString(StringDecoder.DecodeString(23587));
                csecond = mailMessage.Date.Second.ToString(StringDecoder.DecodeString(23587));
            }

            // Index 0 ignores the message fields and uses the source file name without its
            // extension.
            if (comboSelectedIndex == 0)
            {
                string cfileNameWithoutExtension = string.Empty;
                // Only text after the last backslash is kept. For example, C:\mail\inbox.eml gives
                // inbox.eml and then inbox. A path with no backslash gives an empty name, and a
                // name with no dot is kept whole.
                int pos = filePath.LastIndexOf('\\');
                if (pos != -1)
                {
                    cfileNameWithoutExtension = filePath.Substring(pos + 1);
                    pos = cfileNameWithoutExtension.ToString().LastIndexOf('.');
                    if (pos != -1)
                        cfileNameWithoutExtension = cfileNameWithoutExtension.ToString().Substring(0, pos);
                }
                clocalSubjectFolderName = cfileNameWithoutExtension;
            }
            else if (comboSelectedIndex == 1) clocalSubjectFolderName = csubject + StringDecoder.DecodeString(5671) + cday + StringDecoder.DecodeString(13216) + cmonth + StringDecoder.DecodeString(13216) + cyear;
            else if (comboSelectedIndex == 2) clocalSubjectFolderName = cfrom + StringDecoder.DecodeString(5671) + csubject + StringDecoder.DecodeString(5671) + cyear + StringDecoder.DecodeString(13216) + cmonth + StringDecoder.DecodeString(13216) + cday;
            else if (comboSelectedIndex == 3) clocalSubjectFolderName = cfrom + StringDecoder.DecodeString(5671) + csubject + StringDecoder.DecodeString(5671) + cday + StringDecoder.DecodeString(13216) + cmonth + StringDecoder.DecodeString(13216) + cyear;
            else if (comboSelectedIndex == 4) clocalSubjectFolderName = cday + StringDecoder.DecodeString(13216) + cmonth + StringDecoder.DecodeString(13216) + cyear + StringDecoder.DecodeString(5671) + cfrom + StringDecoder.DecodeString(5671) + csubject;
            else if (comboSelectedIndex == 5) clocalSubjectFolderName = cyear + StringDecoder.DecodeString(13216) + cmonth + StringDecoder.DecodeString(13216) + cday + StringDecoder.DecodeString(23592) + chour + StringDecoder.DecodeString(5671) + cminute + StringDecoder.DecodeString(5671) + csecond + StringDecoder.DecodeString(5671) + cfrom + StringDecoder.DecodeString(5671) + csubject;
            else if (comboSelectedIndex == 6) clocalSubjectFolderName = cyear + StringDecoder.DecodeString(13216) + cmonth + StringDecoder.DecodeString(13216) + cday + StringDecoder.DecodeString(13216) + chour + cminute;
            else if (comboSelectedIndex == 7) clocalSubjectFolderName = cfrom + StringDecoder.DecodeString(5671) + cyear + StringDecoder.DecodeString(13216) + cmonth + StringDecoder.DecodeString(13216) + cday + StringDecoder.DecodeString(13216) + chour + cminute;
            else if (comboSelectedIndex == 8) clocalSubjectFolderName = cmonth + StringDecoder.DecodeString(13216) + cday + StringDecoder.DecodeString(13216) + cyear + StringDecoder.DecodeString(5671) + csubject + StringDecoder.DecodeString(5671) + cfrom;
            else if (comboSelectedIndex == 9) clocalSubjectFolderName = cyear + StringDecoder.DecodeString(13216) + cmonth + StringDecoder.DecodeString(13216) + cday + StringDecoder.DecodeString(5671) + cfrom + StringDecoder.DecodeString(5671) + csubject;
            else if (comboSelectedIndex == 10) clocalSubjectFolderName = cto + StringDecoder.DecodeString(5671) + csubject + StringDecoder.DecodeString(5671) + cday + StringDecoder.DecodeString(13216) + cmonth + StringDecoder.DecodeString(13216) + cyear;
            else if (comboSelectedIndex == 11) clocalSubjectFolderName = messageIndex.ToString();

            // Indexes 1 to 10 put the date parts in different orders, joined with decoded strings
            // 5671, 13216 or 23592, and index 11 is the message number. Any other index returns an
            // empty string.
            return clocalSubjectFolderName;
        }
    }
}
