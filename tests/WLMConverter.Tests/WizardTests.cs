/*
 * Checks the first wizard pages on the real window. The tests cover which inputs each option
 * shows, how Next refuses a step that is not complete, how ticked folders become the job's source
 * lists, and that closing asks first. Each test opens its own Wizard and drives it part of the
 * way. It then reads private fields such as currentStep and the source lists, along with the box
 * texts Ui collected, to see where the wizard stopped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace WLMConverter.Tests
{
    /// <summary>The wizard's steps 1 to 4 through the real window.</summary>
    public class WizardTests
    {
        [Fact]
        public void OpensOnTheOptionPageWithEveryOptionAndShowsEachOptionsInputs()
        {
            using (Wizard wizard = new Wizard(0))
            {
                Assert.Equal(0, wizard.Get<TabControl>("mainTabs").SelectedIndex);
                // Option indexes run from 0 to 37. Option 37 shows the user name and port inputs
                // and option 13 the type combo, while option 0 hides both.
                Assert.Equal(38, wizard.Get<ComboBox>("optionCombo").Items.Count);
                Assert.False(wizard.Get<TextBox>("UserNameBox").Visible);
                Assert.False(wizard.Get<ComboBox>("typeCombo").Visible);

                wizard.Do(w => Ui.Get<ComboBox>(w, "optionCombo").SelectedIndex = 37);
                Assert.True(wizard.Get<TextBox>("UserNameBox").Visible);
                Assert.True(wizard.Get<TextBox>("PortBox").Visible);

                wizard.Do(w => Ui.Get<ComboBox>(w, "optionCombo").SelectedIndex = 13);
                Assert.True(wizard.Get<ComboBox>("typeCombo").Visible);
                Assert.False(wizard.Get<TextBox>("UserNameBox").Visible);
            }
        }

        [Fact]
        public void NextRefusesAnEmptySourcePath()
        {
            using (Wizard wizard = new Wizard(1))
            {
                // The first Next moves on to step 2 with the path box still empty. The second Next
                // is therefore refused with a box, and the step stays at 2.
                wizard.Next();
                wizard.Next();
                Assert.Contains("2823", Ui.Messages);
                Assert.Equal(2, wizard.Get<int>("currentStep"));
            }
        }

        [Fact]
        public void TickedFoldersBecomeTheSourcesOfTheJob()
        {
            string source = MailTree.Create();
            using (Wizard wizard = new Wizard(1))
            {
                wizard.LoadTree(source);
                TreeNode root = wizard.Get<TreeView>("folderTree").Nodes[0];
                // The root node shows the chosen source path itself.
                Assert.Equal(source, Ui.Run(() => root.Text));
                wizard.Tick("Inbox", "Sent");
                wizard.Next();

                Assert.Equal(4, wizard.Get<int>("currentStep"));
                List<string> folders = wizard.Get<List<string>>("srcFoldersList");
                Assert.Equal(new[] { "Inbox", "Sent" }, folders.Select(f => Path.GetFileName(f.TrimEnd('\\'))));
                // One mbox file is collected for each ticked folder.
                Assert.Equal(2, wizard.Get<List<string>>("srcMboxFiles").Count);
                // Both folders belong to one account, which is recorded once.
                Assert.Single(wizard.Get<List<string>>("accountAddresses"));
            }
        }

        [Fact]
        public void AnAccountFolderTickedWithItsFoldersIsLeftOut()
        {
            using (Wizard wizard = new Wizard(1))
            {
                wizard.LoadTree(MailTree.Create());
                // The account folder is ticked along with one of its folders, and only Inbox is
                // kept, so Sent is not added through the account.
                wizard.Tick("Acc", "Inbox");
                wizard.Next();

                string folder = Assert.Single(wizard.Get<List<string>>("srcFoldersList"));
                Assert.EndsWith("Inbox\\", folder);
            }
        }

        [Fact]
        public void NextWithNothingTickedShowsTheMessage()
        {
            using (Wizard wizard = new Wizard(1))
            {
                wizard.LoadTree(MailTree.Create());
                wizard.Next();
                Assert.Contains("2924", Ui.Messages);
                // With nothing ticked, the box appears and the step stays at 3, the tree page.
                Assert.Equal(3, wizard.Get<int>("currentStep"));
            }
        }
    
        [Fact]
        public void ConvertRefusesACheckedFilterWithoutText()
        {
            using (Wizard wizard = new Wizard(1))
            {
                wizard.LoadTree(MailTree.Create());
                wizard.Tick("Inbox");
                wizard.Next();
                wizard.Do(w =>
                {
                    Ui.Get<CheckBox>(w, "useDefaultCheck").Checked = true;
                    Ui.Get<CheckBox>(w, "subjectCheck").Checked = true;
                });
                // Subject filtering is on but its text is empty, so Convert is refused and no job
                // thread is created.
                wizard.Next();
                Assert.Contains("3252", Ui.Messages);
                Assert.Null(wizard.Get<System.Threading.Thread>("WorkerThread"));
            }
        }

        [Fact]
        public void ClosingAsksFirst()
        {
            using (Wizard wizard = new Wizard(1))
            {
                FormClosingEventArgs closing = new FormClosingEventArgs(CloseReason.UserClosing, false);
                // The handler runs on the UI thread and opens the confirmation box. The watcher
                // answers No by default, so the close is cancelled.
                wizard.Do(w => Ui.Call(w, "HandleFormClosing", w, closing));
                Assert.Contains("Do you want to close this application?", Ui.Messages);
                Assert.True(closing.Cancel);
            }
        }
    }
}
