using System;
using System.Windows.Forms;
using Xunit;

namespace WLMConverter.Tests
{
    /// <summary>The handlers of the joined pieces, started from their controls.</summary>
    public class HandlerTests
    {
        [Fact]
        public void TheOutputTabAndTheMailboxOptionSetTheButtonsText()
        {
            using (Wizard wizard = new Wizard(33))
            {
                wizard.Do(w => Ui.Get<TabControl>(w, "mainTabs").SelectedIndex = 3);
                Assert.Equal("2789", wizard.Get<Button>("ConvertButton").Text);

                wizard.Do(w => Ui.Get<CheckBox>(w, "mailboxCheckBox").Checked = true);
                Assert.Equal("2806", wizard.Get<Button>("ConvertButton").Text);
                wizard.Do(w => Ui.Get<TabControl>(w, "mainTabs").SelectedIndex = 0);
                wizard.Do(w => Ui.Get<TabControl>(w, "mainTabs").SelectedIndex = 3);
                Assert.Equal("2806", wizard.Get<Button>("ConvertButton").Text);
            }
        }

        [Fact]
        public void TheFilterSwitchShowsTheFiltersAndTheNamingSwitchThePatterns()
        {
            using (Wizard wizard = new Wizard(1))
            {
                wizard.Do(w => Ui.Get<TabControl>(w, "mainTabs").SelectedIndex = 3);
                Assert.False(wizard.Get<TextBox>("subjectFilter").Visible);
                wizard.Do(w => Ui.Get<CheckBox>(w, "useDefaultCheck").Checked = true);
                Assert.True(wizard.Get<TextBox>("subjectFilter").Visible);
                Assert.True(wizard.Get<DateTimePicker>("toDatePicker").Visible);

                wizard.Do(w => Ui.Get<CheckBox>(w, "chkNameFormat").Checked = false);
                Assert.False(wizard.Get<ComboBox>("accountSelector").Enabled);
            }
        }

        [Fact]
        public void TheOwnNameSwitchRebuildsTheStorePath()
        {
            using (Wizard wizard = new Wizard(0))
            {
                string desktop = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                wizard.Do(w => Ui.Get<CheckBox>(w, "useCustomCheck").Checked = true);
                string withOwnName = wizard.Get<TextBox>("FolderNameBox").Text;
                Assert.StartsWith(desktop + "\\3235" + "5671", withOwnName);
                Assert.False(withOwnName.EndsWith("15549"));

                wizard.Do(w => Ui.Get<CheckBox>(w, "useCustomCheck").Checked = false);
                Assert.EndsWith("15549", wizard.Get<TextBox>("FolderNameBox").Text);
            }
        }

        [Fact]
        public void AStopAnsweredWithNoJobRunningLeavesTheNextJobWhole()
        {
            string output = MailTree.Output();
            using (Wizard wizard = new Wizard(1))
            {
                wizard.LoadTree(MailTree.Create());
                wizard.Tick("Inbox");
                wizard.Next();
                Ui.Answer = DialogResult.Yes;
                try
                {
                    wizard.Do(w => Ui.Get<Button>(w, "btnStop").PerformClick());
                }
                finally
                {
                    Ui.Answer = DialogResult.No;
                }
                Assert.Contains("3109", Ui.Messages);
                Assert.True(wizard.Get<bool>("stopRequested"));

                wizard.Do(w => Ui.Get<TextBox>(w, "FolderNameBox").Text = output);
                wizard.Convert();

                // Convert asks too while a sign-in runs on connectWorker, the last job's thread
                // having ended.
                wizard.Do(w => Ui.Get<Button>(w, "ConvertButton").Text = "3100");
                Ui.Answer = DialogResult.Yes;
                try
                {
                    wizard.Next();
                }
                finally
                {
                    Ui.Answer = DialogResult.No;
                }
                Assert.True(wizard.Get<bool>("stopRequested"));
            }
            Assert.Equal(3, System.IO.Directory.GetFiles(output).Length);
        }
    }
}
