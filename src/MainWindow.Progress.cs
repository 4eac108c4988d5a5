/*
 * Shows the progress and results of work that may run on another thread: the progress bar, the
 * status and detail labels, the results grid and the accounts menu. The update methods check
 * InvokeRequired on a control. When it is true, each one calls itself again through this.Invoke
 * with a matching delegate, so the real work runs on the UI thread and the calling thread waits
 * for it. Integer codes do two jobs: a positive value sets the progress bar, and 0, 1 and negative
 * values select a state text. ApplySearchState fills the shared displayEntries list from contacts
 * and matches it against accountAddresses in resultsGrid. Every method swallows its own exceptions
 * in empty catch blocks.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using Aspose.Email;
using Aspose.Email.PersonalInfo;
using Codec;

namespace WLMConverter
{
    public partial class MainWindow : Form
    {
        /// <summary>
        /// Copies accountSelector's current SelectedIndex into comboSelectedIndex each time the
        /// event fires, and does nothing else.
        /// </summary>
        private void OnNameFormatChanged(object sender, EventArgs e)
        {
            comboSelectedIndex = accountSelector.SelectedIndex;
        }

        /// <summary>
        /// Handles three codes. Code 0 clears the grid, menu and entries and sets the column 1
        /// header for the provider. Code 1 builds displayEntries, fills the grid and menu, and
        /// matches each account to an entry. Code -1 shows a failure text. Since 1 is positive,
        /// code 1 also sets progressBar.Value to 1 before the results work begins.
        /// </summary>
        private void ApplySearchState(int iProgressValue)
        {
            try
            {
                if (!OwnerPanel.InvokeRequired)
                {
                    progressBar.Visible = true;
                    statusLabel.Visible = true;

                    // Zero and negative codes leave the bar's value as it is. A value outside the
                    // bar's Minimum..Maximum throws, and the catch below then skips the rest of
                    // this update.
                    if (iProgressValue > 0)
                    {
                        progressBar.Value = iProgressValue;
                    }
                    try
                    {
                        if (iProgressValue == 0)
                        {
                            statusLabel.Visible = true;
                            statusLabel.Text = StringDecoder.DecodeString(16826);
                            importButton.Enabled = false;
                            // Clearing all three here lets a repeated search start from empty
                            // lists. The code 1 branch relies on displayEntries being empty when
                            // it checks its Count.
                            resultsGrid.Rows.Clear();
                            displayEntries.Clear();
                            accountsMenu.Items.Clear();

                            // Only ProviderType 31, 32 and 33 change the header; any other type
                            // keeps the header already in place.
                            if (ProviderType == 31)
                            {
                                resultsGrid.Columns[1].HeaderText = StringDecoder.DecodeString(16881);
                            }
                            else if ((ProviderType == 32) || (ProviderType == 33))
                            {
                                resultsGrid.Columns[1].HeaderText = StringDecoder.DecodeString(15327);
                            }
                        }
                        else if (iProgressValue == 1)
                        {
                            List<string> lstrAccountEmailAddress = new List<string>();

                            List<string> lstrAccountDisplayName = new List<string>();

                            // Only lists of 100 or more contacts open the selection dialog. With
                            // fewer contacts, or when the dialog gives no selection,
                            // displayEntries stays as code 0 left it, and the loop below fills it
                            // from every contact.
                            if (contacts.Length >= 100)
                            {
                                // The dialog gets the contacts and ProviderType through its
                                // constructor. The caption and type are also assigned as fields,
                                // and any failure there is ignored.
                                SearchMails fmrm = new SearchMails(contacts, ProviderType);
                                try
                                {
                                    fmrm.strMessageBoxCaption = MessageCaption;
                                    fmrm.iProviderType = ProviderType;
                                }
                                catch
                                {
                                }
                                // ApplySearchState runs on the UI thread, and a worker that
                                // calls it waits in Invoke until this modal dialog closes.
                                DialogResult dlgRes = fmrm.ShowDialog();
                                // Only iButtonPressed equal to 2 takes the selection. The name and
                                // address lists are paired by index. If the address list is
                                // shorter, the index throws and the catch drops that one pair.
                                if (fmrm.iButtonPressed == 2)
                                {
                                    lstrAccountDisplayName = fmrm.selectedNames;

                                    lstrAccountEmailAddress = fmrm.selectedAddresses;

                                    for (int iIndex = 0; iIndex < lstrAccountDisplayName.Count; iIndex++)
                                    {
                                        try
                                        {
                                            string sAddress = lstrAccountEmailAddress[iIndex];
                                            string sDisplayName = lstrAccountDisplayName[iIndex];
                                            // The entry is the display name, a separator string,
                                            // the address and a suffix string. The fallback loop
                                            // below builds entries in the same way, so the
                                            // matching later sees one format.
                                            string sTemp = sDisplayName + StringDecoder.DecodeString(3092) + sAddress + StringDecoder.DecodeString(16914);
                                            displayEntries.Add(sTemp);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                            }

                            if (displayEntries.Count == 0)
                            {
                                for (int iIndex = 0; iIndex < contacts.Length; iIndex++)
                                {
                                    try
                                    {
                                        // Uses the first address, unless it starts with a fixed
                                        // prefix (checked at index 0, ignoring case) and a second
                                        // address exists. A contact with no addresses throws on
                                        // [0], so the catch skips it.
                                        string sPrimaryAddress = contacts[iIndex].EmailAddresses[0].Address;
                                        if (sPrimaryAddress.IndexOf(StringDecoder.DecodeString(16917), 0, StringComparison.OrdinalIgnoreCase) == 0)
                                        {
                                            if (contacts[iIndex].EmailAddresses.Count > 1)
                                            {
                                                sPrimaryAddress = contacts[iIndex].EmailAddresses[1].Address;
                                            }
                                        }

                                        string[] strs = sPrimaryAddress.Split(new char[] { ',' });
                                        string sTemp = contacts[iIndex].DisplayName + StringDecoder.DecodeString(3092) + strs[0] + StringDecoder.DecodeString(16914);
                                        displayEntries.Add(sTemp);
                                    }
                                    catch
                                    {
                                    }
                                }
                            }

                            // Removing the tab and inserting it again puts the results tab at
                            // index 2, whether or not it was already shown. SelectedIndex 2 below
                            // then brings it forward.
                            mainTabs.TabPages.Remove(resultsTab);
                            mainTabs.TabPages.Insert(2, resultsTab);
                            statusLabel.Visible = false;
                            statusLabel.Text = "";
                            progressBar.Visible = false;
                            mainTabs.SelectedIndex = 2;

                            importButton.Enabled = true;
                            // Adds one grid row per account address, with fixed placeholder texts
                            // in columns 1 and 2. Cells are written through Rows[iIndex] rather
                            // than iRowIndex. The two match only while the grid starts empty, as
                            // code 0 leaves it.
                            for (int iIndex = 0; iIndex < accountAddresses.Count; iIndex++)
                            {
                                try
                                {
                                    int iRowIndex = resultsGrid.Rows.Add();
                                    resultsGrid.Rows[iIndex].Cells[0].Value = accountAddresses[iIndex];
                                    resultsGrid.Rows[iIndex].Cells[1].Value = StringDecoder.DecodeString(6214);
                                    resultsGrid.Rows[iIndex].Cells[2].Value = StringDecoder.DecodeString(15379);
                                }
                                catch
                                {

                                }
                            }

                            ToolStripMenuItem newMenuItem = null;
                            for (int iIndex = 0; iIndex < displayEntries.Count; iIndex++)
                            {
                                try
                                {
                                    // Each entry becomes a menu item in the order of
                                    // displayEntries. Clicking it goes to OnAccountsMenuItemClick.
                                    newMenuItem = (ToolStripMenuItem)accountsMenu.Items.Add(displayEntries[iIndex]);


                                    newMenuItem.Click += new System.EventHandler(this.OnAccountsMenuItemClick);
                                }
                                catch
                                {
                                }
                            }


                            for (int iIndex = 0; iIndex < accountAddresses.Count; iIndex++)
                            {
                                try
                                {
                                    string sToMenuItem = accountAddresses[iIndex];

                                    for (int Index = 0; Index < displayEntries.Count; Index++)
                                    {
                                        try
                                        {
                                            string sFromMenuItem = displayEntries[Index];

                                            if (sFromMenuItem.Contains(sToMenuItem))
                                            {
                                                resultsGrid.Rows[iIndex].Cells[1].Value = sFromMenuItem;
                                            }
                                            else
                                            {
                                                if (sFromMenuItem.IndexOf(sToMenuItem, 0, StringComparison.OrdinalIgnoreCase) != -1)
                                                {
                                                    resultsGrid.Rows[iIndex].Cells[1].Value = sFromMenuItem;
                                                }
                                                else
                                                {
                                                    // iDotIndex is the position of '@', or of the first
                                                    // '.' when there is no '@'. If neither appears, the
                                                    // prefix test is skipped. If an address starts with
                                                    // '@', sToName is empty, and every entry contains
                                                    // it.
                                                    int iDotIndex = sToMenuItem.IndexOf('@');
                                                    if (iDotIndex == -1)
                                                    {
                                                        iDotIndex = sToMenuItem.IndexOf('.');
                                                    }
                                                    if (iDotIndex != -1)
                                                    {
                                                        // Cut apart, so each entry is tried with the whole address first.
                                                        string sToName = sToMenuItem.Substring(0, iDotIndex);
                                                        if (sFromMenuItem.Contains(sToName))
                                                        {
                                                            resultsGrid.Rows[iIndex].Cells[1].Value = sFromMenuItem;
                                                        }
                                                        else
                                                        {
                                                            if (sFromMenuItem.IndexOf(sToName, 0, StringComparison.OrdinalIgnoreCase) != -1)
                                                            {
                                                                resultsGrid.Rows[iIndex].Cells[1].Value = sFromMenuItem;
                                                            }
                                                        }
                                                    }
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
                        }
                        else if (iProgressValue == -1)
                        {
                            // A failed search shows its text. The progress bar made visible above
                            // stays on screen.
                            statusLabel.Visible = true;
                            statusLabel.Text = StringDecoder.DecodeString(16924);
                        }
                    }
                    catch
                    {
                    }
                }
                else
                {
                    // The call comes from another thread, so the same code is passed to this
                    // method on the UI thread. Invoke blocks until that run, and any modal dialog
                    // it opens, has finished.
                    ProgressHandler updtlst = new ProgressHandler(this.ApplySearchState);

                    object[] arrObjList = new object[] { iProgressValue };

                    object objInvoke = this.Invoke(updtlst, arrObjList);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Either hides the detail label (bReset) or shows the given path in it. There are two
        /// blocks, and each one marshals on its own. A call from a worker thread first runs the
        /// whole method through the first Invoke, then goes through the second block's Invoke and
        /// runs it again, setting the same values a second time.
        /// </summary>
        private void ShowDetailText(string sImportedFile, bool bReset)
        {
            try
            {
                if (!OwnerPanel.InvokeRequired)
                {
                    progressBar.Visible = true;

                    detailLabel.Visible = true;
                }
                else
                {
                    DataHandler updtSourceText = new DataHandler(this.ShowDetailText);
                    object[] arrObjList = new object[] { sImportedFile, bReset };
                    this.Invoke(updtSourceText, arrObjList);
                }
            }
            catch
            {
            }

            try
            {
                if (!detailLabel.InvokeRequired)
                {
                    if (bReset)
                    {
                        detailLabel.Visible = false;
                    }
                    else
                    {
                        detailLabel.Visible = true;
                        string sFileNameLast = sImportedFile;
                        // Long paths keep only their last 80 characters, with a fixed prefix
                        // string added in front. For example, a path of 100 characters loses its
                        // first 20. Paths of 80 characters or fewer are shown whole.
                        if (sFileNameLast.Length > 80)
                        {
                            sFileNameLast = sFileNameLast.Remove(0, sFileNameLast.Length - 80);
                            sFileNameLast = StringDecoder.DecodeString(6214) + sFileNameLast;
                        }

                        detailLabel.Text = sFileNameLast;
                    }
                }
                else
                {
                    DataHandler updtSourceText = new DataHandler(this.ShowDetailText);

                    object[] arrObjList = new object[] { sImportedFile, bReset };

                    object objInvoke = this.Invoke(updtSourceText, arrObjList);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sets the bar for positive values, then picks a status text. Code -1 and code 0 each have
        /// their own fixed text, and code -2 leaves the text unchanged. Any other value is shown as
        /// errorDetail, then a separator string, then the number, then a suffix.
        /// </summary>
        private void ShowProgressStatus(int iProgressValue)
        {
            try
            {
                if (!OwnerPanel.InvokeRequired)
                {
                    progressBar.Visible = true;

                    statusLabel.Visible = true;

                    if (iProgressValue > 0)
                    {
                        progressBar.Value = iProgressValue;
                    }
                }
                else
                {
                    TotalHandler updtFolderSize = new TotalHandler(this.ShowProgressStatus);

                    object[] arrObjList = new object[] { iProgressValue };

                    object objInvoke = this.Invoke(updtFolderSize, arrObjList);
                }
            }
            catch
            {
            }

            try
            {
                if (!statusLabel.InvokeRequired)
                {
                    if (iProgressValue == -1)
                    {
                        statusLabel.Visible = true;
                        statusLabel.Text = StringDecoder.DecodeString(17013);
                    }
                    else if (iProgressValue == 0)
                    {
                        statusLabel.Visible = true;
                        statusLabel.Text = StringDecoder.DecodeString(17072);
                    }
                    else if (iProgressValue == 1)
                    {
                        statusLabel.Visible = true;
                        string sStatus = string.Empty;

                        // Code 1 uses its own suffix string. For example, the text is errorDetail,
                        // the separator, "1", then that suffix.
                        sStatus = sStatus + errorDetail + StringDecoder.DecodeString(17121) + iProgressValue.ToString() + StringDecoder.DecodeString(17128);

                        statusLabel.Text = sStatus;
                    }
                    else if (iProgressValue != -2)
                    {
                        statusLabel.Visible = true;
                        string sStatus = string.Empty;

                        sStatus = sStatus + errorDetail + StringDecoder.DecodeString(17121) + iProgressValue.ToString() + StringDecoder.DecodeString(17165);

                        statusLabel.Text = sStatus;
                    }
                }
                else
                {
                    TotalHandler updtFolderSize = new TotalHandler(this.ShowProgressStatus);

                    object[] arrObjList = new object[] { iProgressValue };

                    this.Invoke(updtFolderSize, arrObjList);
                }
            }
            catch
            {
            }


        }

        /// <summary>
        /// The first block handles codes -1, -2 and -3 and sets the bar. The second block repeats
        /// those three cases and adds the texts for 0, 1 and values above 1. On the UI thread both
        /// blocks run one after the other, so a negative code sets the same label and bar state
        /// twice.
        /// </summary>
        private void ShowImportStatus(int iProgressValue)
        {
            try
            {
                if (!OwnerPanel.InvokeRequired)
                {
                    if (iProgressValue == -1)
                    {
                        statusLabel.Visible = true;
                        // ProviderType 28 has its own failure text; every other type shares one
                        // text. The bar is hidden, because this code ends the work.
                        if (ProviderType == 28) statusLabel.Text = StringDecoder.DecodeString(17204); else statusLabel.Text = StringDecoder.DecodeString(17289);
                        progressBar.Visible = false;
                    }
                    else if (iProgressValue == -2)
                    {
                        statusLabel.Visible = true;
                        if (ProviderType == 28) statusLabel.Text = StringDecoder.DecodeString(17368); else
                        {
                            // Code -2 has three texts: one for type 28, one for type 29 and one
                            // for all other types.
                            if (ProviderType == 29) statusLabel.Text = StringDecoder.DecodeString(17449); else statusLabel.Text = StringDecoder.DecodeString(17510);
                        }
                        progressBar.Visible = false;
                    }
                    else if (iProgressValue == -3)
                    {
                        statusLabel.Visible = true;
                        statusLabel.Text = StringDecoder.DecodeString(17585);
                    }
                    else
                    {
                        // Zero and positive codes show the bar. Only positive codes move it, and a
                        // value beyond the bar's range throws into the catch.
                        progressBar.Visible = true;
                        statusLabel.Visible = true;
                        if (iProgressValue > 0)
                        {
                            progressBar.Value = iProgressValue;
                        }
                    }
                }
                else
                {
                    CountHandler updateList = new CountHandler(this.ShowImportStatus);

                    object[] arrObjList = new object[] { iProgressValue };

                    object objInvoke = this.Invoke(updateList, arrObjList);
                }
            }
            catch
            {
            }

            try
            {
                if (!statusLabel.InvokeRequired)
                {
                    if (iProgressValue == -1)
                    {
                        statusLabel.Visible = true;
                        if (ProviderType == 28) statusLabel.Text = StringDecoder.DecodeString(17204); else statusLabel.Text = StringDecoder.DecodeString(17289);
                        progressBar.Visible = false;
                    }
                    else if (iProgressValue == -2)
                    {
                        statusLabel.Visible = true;
                        if (ProviderType == 28) statusLabel.Text = StringDecoder.DecodeString(17368); else
                        {
                            if (ProviderType == 29) statusLabel.Text = StringDecoder.DecodeString(17449); else statusLabel.Text = StringDecoder.DecodeString(17510);
                        }
                        progressBar.Visible = false;
                    }
                    else if (iProgressValue == -3)
                    {
                        statusLabel.Visible = true;
                        statusLabel.Text = StringDecoder.DecodeString(17585);
                    }
                    else if (iProgressValue == 0)
                    {
                        statusLabel.Visible = true;
                        statusLabel.Text = StringDecoder.DecodeString(17072);
                    }
                    else if (iProgressValue == 1)
                    {
                        statusLabel.Visible = true;

                        string sStatus = string.Empty;

                        // Code 1 shows a fixed two-part text with no number in it.
                        sStatus = sStatus + StringDecoder.DecodeString(17650) + StringDecoder.DecodeString(17697);


                        statusLabel.Text = sStatus;
                    }
                    else if (iProgressValue > 1)
                    {
                        statusLabel.Visible = true;
                        string sStatus = string.Empty;

                        // Counts above 1 put the number between two strings. For example, code 7
                        // gives the first string, "7", then the closing string.
                        sStatus = sStatus + StringDecoder.DecodeString(17712) + iProgressValue.ToString() + StringDecoder.DecodeString(17761);


                        statusLabel.Text = sStatus;
                    }
                }
                else
                {
                    CountHandler updtText = new CountHandler(this.ShowImportStatus);

                    object[] arrObjList = new object[] { iProgressValue };

                    object objInvoke = this.Invoke(updtText, arrObjList);
                }
            }
            catch
            {
            }


        }

        /// <summary>
        /// Sets the licenses of several libraries from encoded strings. The same decoded string is
        /// Base64-decoded into UTF-8 bytes three times. Each time the bytes go through a new
        /// MemoryStream into the License.SetLicense of Aspose.Email, Aspose.Html and Aspose.Words
        /// in turn. MailBee gets its key straight from a separate decoded string. Each step has its
        /// own try, so one failure does not stop the others.
        /// </summary>
        private void ApplyLicenses()
        {

            try
            {
                string xmlTxt = StringDecoder.DecodeString(17774);
                byte[] bytesToDecode = System.Convert.FromBase64String(xmlTxt);
                string xmlStrNew = System.Text.Encoding.UTF8.GetString(bytesToDecode);
                // The bytes are turned into a string and back with UTF-8 before a stream is built.
                // Each block makes its own stream, so no stream position is shared between the
                // SetLicense calls.
                byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(xmlStrNew);
                MemoryStream stream = new MemoryStream(byteArray);

                Aspose.Email.License wrdlic = new Aspose.Email.License();

                wrdlic.SetLicense(stream);
            }
            catch
            {
            }

            try
            {
                MailBee.Global.LicenseKey = StringDecoder.DecodeString(20456);
            }
            catch
            {
            }

            try
            {
                string xmlTxt = StringDecoder.DecodeString(17774);
                byte[] bytesToDecode = System.Convert.FromBase64String(xmlTxt);
                string xmlStrNew = System.Text.Encoding.UTF8.GetString(bytesToDecode);
                byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(xmlStrNew);
                MemoryStream stream = new MemoryStream(byteArray);

                Aspose.Html.License wrdlic = new Aspose.Html.License();

                wrdlic.SetLicense(stream);
            }
            catch
            {
            }

            try
            {
                string xmlTxt = StringDecoder.DecodeString(17774);
                byte[] bytesToDecode = System.Convert.FromBase64String(xmlTxt);
                string xmlStrNew = System.Text.Encoding.UTF8.GetString(bytesToDecode);
                byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(xmlStrNew);
                MemoryStream stream = new MemoryStream(byteArray);

                Aspose.Words.License wrdlic = new Aspose.Words.License();
                wrdlic.SetLicense(stream);
            }
            catch (Exception )
            {
            }

            // licenseNote is set after all four attempts, whether or not any of them failed.
            licenseNote = StringDecoder.DecodeString(20535);

        }

        /// <summary>
        /// Writes the given text into FolderNameBox on the UI thread. A call from another thread is
        /// passed to this method through Invoke and waits until the text is set.
        /// </summary>
        private void SetMessageText(string sProgress)
        {
            try
            {
                if (!OwnerPanel.InvokeRequired)
                {

                    FolderNameBox.Text = sProgress;
                }
                else
                {
                    PathHandler updtText = new PathHandler(this.SetMessageText);

                    object[] arrObjList = new object[] { sProgress };

                    object objInvoke = this.Invoke(updtText, arrObjList);
                }
            }
            catch
            {
            }
        }
    }
}
