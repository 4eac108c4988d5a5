using System.Windows.Forms;
using MailKit;
using MailKit.Net.Imap;
using MailKit.Security;
using Xunit;

namespace WLMConverter.Tests
{
    /// <summary>Option 37 uploads to the local dovecot started by tests/run.sh (127.0.0.1:1143).</summary>
    public class ImapTests
    {
        private const string Folder = "3763";

        private static int CountOnServer()
        {
            using (ImapClient client = new ImapClient())
            {
                client.Connect("127.0.0.1", 1143, SecureSocketOptions.None);
                client.Authenticate("tester", "secret");
                try
                {
                    IMailFolder folder = client.GetFolder(Folder);
                    folder.Open(FolderAccess.ReadOnly);
                    return folder.Count;
                }
                catch (FolderNotFoundException)
                {
                    return 0;
                }
            }
        }

        private static void Upload(string user, string password, bool otherClient = false)
        {
            using (Wizard wizard = new Wizard(37))
            {
                wizard.LoadTree(MailTree.Create());
                wizard.Tick("Inbox", "Sent");
                wizard.Next();
                wizard.Do(w =>
                {
                    Ui.Get<TextBox>(w, "UserNameBox").Text = user;
                    Ui.Get<TextBox>(w, "PasswordBox").Text = password;
                    Ui.Get<TextBox>(w, "ServerBox").Text = "127.0.0.1";
                    Ui.Get<TextBox>(w, "PortBox").Text = "1143";
                    Ui.Get<CheckBox>(w, "GmailCheckBox").Checked = otherClient;
                });
                wizard.Convert();
            }
        }

        [Fact]
        public void UploadsEveryMessageOfTheTickedFolders()
        {
            int before = CountOnServer();
            Upload("tester", "secret");

            // The folder is named by the time format, a hidden string.
            Assert.Equal(before + 4, CountOnServer());
            Assert.Contains(Ui.Messages, m => m.StartsWith("37992"));
        }

        [Fact]
        public void BlankCredentialsShowTheProvidersMessage()
        {
            Upload("", "");

            Assert.Contains("21515", Ui.Messages);
        }

        [Fact]
        public void AWrongPasswordShowsTheErrorAndUploadsNothing()
        {
            int before = CountOnServer();
            Upload("tester", "wrong");

            Assert.Contains("23176", Ui.Messages);
            Assert.Equal(before, CountOnServer());
        }
    
        [Fact]
        public void TheOtherClientThatCannotConnectShowsTheErrorInsteadOfTheCompletion()
        {
            // The other client's licence stays in force, so it never connects.
            int before = CountOnServer();
            Upload("tester", "secret", otherClient: true);

            Assert.Contains("The connection to the IMAP server or the sign-in failed.", Ui.Messages);
            Assert.DoesNotContain(Ui.Messages, m => m.StartsWith("37992"));
            Assert.Equal(before, CountOnServer());
        }
    }
}
