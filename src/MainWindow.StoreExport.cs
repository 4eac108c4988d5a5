/*
 * Builds export file names for mail items and runs the export of a PST store into a folder.
 * StartConversion opens the PST named in the path box, then clears and recreates an ExportPST
 * subfolder under the chosen folder. It sizes the progress bar from the root's subfolders and
 * awaits ExportFolderAsync on the root folder. BuildFileName turns a message's subject, sender,
 * first recipient and date into a name, using the pattern selected by comboSelectedIndex.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using Aspose.Email;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;
using System.Diagnostics;
using System.ComponentModel;
using Microsoft.Identity.Client;
using Microsoft.Win32;
namespace WLMConverter
{
    public partial class MainWindow : Form
    {
        /// <summary>
        /// Each part is cleaned separately, and any failure while reading a part leaves it empty,
        /// so a name is still built with blank pieces. A pattern index outside 0 to 10 returns an
        /// empty string.
        /// </summary>
        string BuildFileName(MapiMessage mapiMessage, MailMessage mailMessage, int index)
        {
            string result = string.Empty;
            string subject = string.Empty;
            string day = string.Empty;
            string month = string.Empty;
            string year = string.Empty;
            string hour = string.Empty;
            string minute = string.Empty;
            string second = string.Empty;
            string from = string.Empty;
            string to = string.Empty;
            // The pattern index is read once, so every branch below tests the same value.
            int caseNr = comboSelectedIndex;
            try
            {
                // Characters that Windows forbids in file names, plus tab and newline, become
                // underscores. A null subject throws into the empty catch and leaves subject
                // empty. For example, "Re: Hi?" becomes "Re_ Hi_".
                if (mailMessage.Subject.ToString().Length > 0)
                {
                    subject = mailMessage.Subject.ToString();
                    subject = subject.Trim();
                    subject = subject.Replace(':', '_');
                    subject = subject.Replace('*', '_');
                    subject = subject.Replace('?', '_');
                    subject = subject.Replace('>', '_');
                    subject = subject.Replace('<', '_');
                    subject = subject.Replace('|', '_');
                    subject = subject.Replace('"', '_');
                    subject = subject.Replace('\\', '_');
                    subject = subject.Replace('/', '_');
                    subject = subject.Replace('\t', '_');
                    subject = subject.Replace('\n', '_');
                }
            }
            catch
            {
            }
            try
            {
                // The sender is cleaned the same way as the subject, and a null sender likewise
                // leaves from empty.
                if (mailMessage.From.ToString().Length > 0)
                {
                    from = mailMessage.From.ToString();
                    from = from.Trim();
                    from = from.Replace(':', '_');
                    from = from.Replace('*', '_');
                    from = from.Replace('?', '_');
                    from = from.Replace('>', '_');
                    from = from.Replace('<', '_');
                    from = from.Replace('|', '_');
                    from = from.Replace('"', '_');
                    from = from.Replace('\\', '_');
                    from = from.Replace('/', '_');
                    from = from.Replace('\t', '_');
                    from = from.Replace('\n', '_');
                }
            }
            catch
            {
            }
            try
            {
                // Only the first recipient is used, and an empty To list throws and leaves to
                // empty. The display name is the fallback when the address is an empty string.
                to = mailMessage.To[0].Address;
                if (to.Length == 0) to = mailMessage.To[0].DisplayName;
                to = to.Trim();
                to = to.Replace(':', '_');
                to = to.Replace('*', '_');
                to = to.Replace('?', '_');
                to = to.Replace('>', '_');
                to = to.Replace('<', '_');
                to = to.Replace('|', '_');
                to = to.Replace('"', '_');
                to = to.Replace('\\', '_');
                to = to.Replace('/', '_');
                to = to.Replace('\t', '_');
                to = to.Replace('\n', '_');
            }
            catch
            {
            }
            // If reading the MAPI delivery time throws, the MIME Date value is used instead. Every
            // part except the year is zero-padded to two digits.
            try
            {
                day = mapiMessage.DeliveryTime.Day.ToString("00");
                month = mapiMessage.DeliveryTime.Month.ToString("00");
                year = mapiMessage.DeliveryTime.Year.ToString();
                hour = mapiMessage.DeliveryTime.Hour.ToString("00");
                minute = mapiMessage.DeliveryTime.Minute.ToString("00");
                second = mapiMessage.DeliveryTime.Second.ToString("00");
            }
            catch
            {
                day = mailMessage.Date.Day.ToString("00");
                month = mailMessage.Date.Month.ToString("00");
                year = mailMessage.Date.Year.ToString();
                hour = mailMessage.Date.Hour.ToString("00");
                minute = mailMessage.Date.Minute.ToString("00");
                second = mailMessage.Date.Second.ToString("00");
            }
            // Take 5 March 2021 14:07:09, subject Hi and sender S. Pattern 0 gives "Hi
            // 05.03.2021", pattern 4 gives "2021.03.05 14 07 09 S Hi", and pattern 5 gives
            // "2021.03.05.1407".
            if (caseNr == 0)
            {
                result = subject + " " + day + "." + month + "." + year;
            }
            else if (caseNr == 1)
            {
                result = from + " " + subject + " " + year + "." + month + "." + day;
            }
            else if (caseNr == 2)
            {
                result = from + " " + subject + " " + day + "." + month + "." + year;
            }
            else if (caseNr == 3)
            {
                result = day + "." + month + "." + year + " " + from + " " + subject;
            }
            else if (caseNr == 4)
            {
                result = year + "." + month + "." + day + " " + hour + " " + minute + " " + second + " " + from + " " + subject;
            }
            else if (caseNr == 5)
            {
                result = year + "." + month + "." + day + "." + hour + minute;
            }
            else if (caseNr == 6)
            {
                result = from + " " + year + "." + month + "." + day + "." + hour + minute;
            }
            else if (caseNr == 7)
            {
                result = month + "." + day + "." + year + " " + subject + " " + from;
            }
            else if (caseNr == 8)
            {
                result = year + "." + month + "." + day + " " + from + " " + subject;
            }
            else if (caseNr == 9)
            {
                result = to + " " + subject + " " + day + "." + month + "." + year;
            }
            else if (caseNr == 10)
            {
                // Pattern 10 ignores the message and uses only the index passed in by the caller.
                result = index.ToString();
            }
            return result;
        }
        /// <summary>
        /// The method is async void, and the try block wraps the awaited export, so exceptions
        /// raised after the await still reach the catch below.
        /// </summary>
        async private void StartConversion()
        {
            try
            {
                ConvertButton.Enabled = false;
                progressBar.Visible = true;
                string PST_FilePath = txtPSTPath.Text;
                string ExportFolder = FolderNameBox.Text;
                // A fixed ExportPST subfolder is appended to the folder chosen by the user.
                ExportFolder += @"\ExportPST\";
                // Any earlier ExportPST folder is deleted with all its contents before each run,
                // so output from a previous conversion is lost.
                if (Directory.Exists(ExportFolder)) Directory.Delete(ExportFolder, true);
                Directory.CreateDirectory(ExportFolder);
                // load the PST
                using PersonalStorage personalStorage = PersonalStorage.FromFile(PST_FilePath);
                // The maximum counts only the root's direct subfolders, so the bar can only track
                // progress per top-level folder.
                progressBar.Maximum = personalStorage.RootFolder.GetSubFolders().Length;
                progressBar.Value = 0;
                bool result = await ExportFolderAsync(personalStorage.RootFolder, ExportFolder);
                // The message box appears only when ExportFolderAsync returns true, while
                // hideLoading runs either way.
                if (result) MessageBox.Show(Codec.StringDecoder.DecodeString(23596));
                hideLoading();
            }
            catch (Exception ex)
            {
                // Errors are appended to a log file in the startup folder and shown.
                System.IO.File.AppendAllText(Application.StartupPath + @"\PST2EML_Error_Log.txt", ex.Message + ex.StackTrace + ex.Source);
                // The error is shown after it is logged, and hideLoading also runs here, so the
                // form leaves its loading state when the export fails.
                MessageBox.Show(ex.Message);
                hideLoading();
            }
        }
    }
}
