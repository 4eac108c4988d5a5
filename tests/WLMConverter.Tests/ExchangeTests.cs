using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace WLMConverter.Tests
{
    /// <summary>Options 32 and 33 against the stand-in Exchange server (mailboxes are folders).</summary>
    public class ExchangeTests
    {
        private static string NewServer(params string[] mailboxes)
        {
            string root = Path.Combine(Path.GetTempPath(), "wlm-ews-" + Path.GetRandomFileName());
            foreach (string mailbox in mailboxes)
                Directory.CreateDirectory(Path.Combine(root, mailbox));
            Environment.SetEnvironmentVariable("WLM_EWS_ROOT", root);
            return root;
        }

        private static Wizard SignIn(int option, string source, string password, bool listMailboxes, params string[] folders)
        {
            Wizard wizard = new Wizard(option);
            wizard.LoadTree(source);
            wizard.Tick(folders);
            wizard.Next();
            wizard.Do(w =>
            {
                Ui.Get<CheckBox>(w, "mailboxCheckBox").Checked = listMailboxes;
                Ui.Get<TextBox>(w, "UserNameBox").Text = "admin";
                Ui.Get<TextBox>(w, "PasswordBox").Text = password;
                Ui.Get<TextBox>(w, "ServerBox").Text = "exchange.local";
            });
            wizard.Convert();
            return wizard;
        }

        [Fact]
        public void OptionThirtyTwoUploadsTheFoldersUnderTheRootFolder()
        {
            string root = NewServer();
            using (SignIn(32, MailTree.Create(), "secret", false, "Inbox", "Sent"))
            {
            }

            // The root folder is named by the time format and a separator, both hidden strings.
            string[] messages = Directory.GetFiles(Path.Combine(root, "admin"), "*.eml", SearchOption.AllDirectories);
            Assert.Equal(4, messages.Length);
            Assert.All(messages, m => Assert.StartsWith(Path.Combine(root, "admin", "3763"), m));
            Assert.Contains(Ui.Messages, m => m.StartsWith("37992"));
        }

        [Fact]
        public void ImportWritesEachAccountIntoTheMailboxMappedToIt()
        {
            string root = NewServer("alice", "bob");
            string source = MailTree.Create();
            Directory.Move(Path.Combine(source, "Acc"), Path.Combine(source, "Acc1"));
            Directory.CreateDirectory(Path.Combine(source, "Acc2", "Inbox"));
            File.Copy(Path.Combine(source, "Acc1", "Sent", "mail.box"), Path.Combine(source, "Acc2", "Inbox", "mail.box"));

            using (Wizard wizard = SignIn(33, source, "secret", true, "Acc1" + Path.DirectorySeparatorChar + "Inbox", "Acc2" + Path.DirectorySeparatorChar + "Inbox"))
            {
                Assert.Equal(2, wizard.Get<TabControl>("mainTabs").SelectedIndex);
                Assert.Equal(2, wizard.Get<DataGridView>("resultsGrid").Rows.Count);
                Assert.True(wizard.Get<TextBox>("UserNameBox").Enabled);
                wizard.Do(w =>
                {
                    DataGridView grid = Ui.Get<DataGridView>(w, "resultsGrid");
                    ContextMenuStrip menu = Ui.Get<ContextMenuStrip>(w, "accountsMenu");
                    for (int row = 0; row < 2; row++)
                    {
                        Ui.Call(w, "OnGridCellClick", grid, new DataGridViewCellEventArgs(2, row));
                        menu.Items.Cast<ToolStripItem>().First(i => i.Text.StartsWith(row == 0 ? "alice" : "bob")).PerformClick();
                        menu.Close();
                    }
                });
                Ui.Post(() => Ui.Get<Button>(wizard.Window, "importButton").PerformClick());
                Ui.WaitForMessage("Information Store");
                Assert.Equal("2745", wizard.Get<Button>("ConvertButton").Text);
                Assert.False(wizard.Get<bool>("stopRequested"));
            }

            Assert.Equal(3, Directory.GetFiles(Path.Combine(root, "alice"), "*.eml", SearchOption.AllDirectories).Length);
            Assert.Single(Directory.GetFiles(Path.Combine(root, "bob"), "*.eml", SearchOption.AllDirectories));
        }

        [Fact]
        public void ABlankPasswordShowsTheMessage()
        {
            NewServer();
            using (SignIn(32, MailTree.Create(), "", false, "Inbox"))
            {
            }

            Assert.Contains("37280", Ui.Messages);
        }
    }
}
