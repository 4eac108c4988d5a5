/*
 * Round-trips mail through a personal storage file. WriteStore runs option 0 on a sample tree with
 * Inbox and Sent ticked and returns the file's path, and ExportStore runs option 23 to turn such a
 * file back into .eml files. The store is opened with Aspose.Email's PersonalStorage to check its
 * folder layout. The export is checked on disk and through the boxes Ui collected, and a file that
 * is not a store exercises the error path.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Aspose.Email.Storage.Pst;
using Xunit;

namespace WLMConverter.Tests
{
    /// <summary>Option 0 writes the ticked folders into one store; option 23 exports a store to .eml files.</summary>
    public class StoreTests
    {
        private static string WriteStore(string source)
        {
            // For option 0 the output box takes the full path of the store file, not a folder.
            string store = Path.Combine(MailTree.Output(), "mail.pst");
            using (Wizard wizard = new Wizard(0))
            {
                wizard.LoadTree(source);
                wizard.Tick("Inbox", "Sent");
                wizard.Next();
                wizard.Do(w => Ui.Get<TextBox>(w, "FolderNameBox").Text = store);
                wizard.Convert();
            }
            return store;
        }

        [Fact]
        public void OptionZeroWritesOneStoreFolderPerSourceFolder()
        {
            string store = WriteStore(MailTree.Create());

            using (PersonalStorage storage = PersonalStorage.FromFile(store))
            {
                // Directly under the root sits one folder for the account, and it holds one
                // subfolder per ticked source folder, in the order asserted.
                FolderInfo account = Assert.Single(storage.RootFolder.GetSubFolders());
                FolderInfo[] folders = account.GetSubFolders();
                Assert.Equal(new[] { "Inbox", "Sent" }, folders.Select(f => f.DisplayName));
                Assert.Equal(3, folders[0].GetContents().Length);
                Assert.Equal("Sent one", folders[1].ExtractMessage(Assert.Single(folders[1].GetContents())).Subject);
            }
        }

        private static void ExportStore(string source, string store, string output, Action<Wizard> afterwards = null)
        {
            using (Wizard wizard = new Wizard(23))
            {
                wizard.LoadTree(source);
                // Only Sent is ticked, yet the export test also finds Inbox's three messages, so
                // the ticks do not limit what is exported from the store.
                wizard.Tick("Sent");
                wizard.Next();
                wizard.Do(w =>
                {
                    Ui.Get<TextBox>(w, "txtPSTPath").Text = store;
                    Ui.Get<TextBox>(w, "FolderNameBox").Text = output;
                });
                wizard.Convert();
                // afterwards runs before the window is disposed, so it can still read the
                // controls.
                afterwards?.Invoke(wizard);
            }
        }

        [Fact]
        public void OptionTwentyThreeExportsTheStoreToEmlFiles()
        {
            string source = MailTree.Create();
            string store = WriteStore(source);
            string output = MailTree.Output();
            ExportStore(source, store, output);

            // The export is written under ExportPST in the output folder, with the account's
            // folders below it.
            string export = Path.Combine(output, "ExportPST", "Acc");
            Assert.Equal(3, Directory.GetFiles(Path.Combine(export, "Inbox"), "*.eml").Length);
            string sent = Assert.Single(Directory.GetFiles(Path.Combine(export, "Sent"), "*.eml"));
            Assert.Contains("Subject: Sent one", File.ReadAllText(sent));
            Assert.Contains("23596", Ui.Messages);
        }

        [Fact]
        public void OptionTwentyThreeWithAFileThatIsNotAStoreShowsTheErrorAndLeavesTheWindowReady()
        {
            string notAStore = Path.Combine(MailTree.Output(), "mail.pst");
            File.WriteAllText(notAStore, "not a store");
            ExportStore(MailTree.Create(), notAStore, MailTree.Output(), wizard =>
            {
                // Checked while the window is still open: the button text, the enabled option
                // combo and the error box naming the file.
                Assert.Equal("2789", wizard.Get<Button>("ConvertButton").Text);
                Assert.True(wizard.Get<ComboBox>("optionCombo").Enabled);
                Assert.DoesNotContain("23596", Ui.Messages);
                Assert.Contains("'" + notAStore + "' is not a message store.", Ui.Messages);
            });
        }
    }
}
