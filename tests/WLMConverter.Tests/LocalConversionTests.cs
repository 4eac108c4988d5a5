/*
 * Runs the local conversion options end to end on the real window and checks what they leave in a
 * fresh output folder. Run walks the wizard in order: it picks the option, loads the sample mail
 * tree, ticks folders and advances. It then fills the output box and any option-specific controls
 * in one UI-thread call, converts and waits for the job thread to end before returning the output
 * path. Each test then reads the written files or the message-box texts that Ui collected.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace WLMConverter.Tests
{
    /// <summary>The local conversions (options 1 to 14, 17 to 22, 24 to 29) from Convert.</summary>
    public class LocalConversionTests
    {
        /// <summary>
        /// setUp runs after the output box is filled and inside the same UI-thread call, so it may
        /// also change that box. With no folder names given, only Inbox is ticked, and its mbox
        /// holds the sample's three messages.
        /// </summary>
        private static string Run(int option, Action<MainWindow> setUp = null, params string[] folders)
        {
            string output = MailTree.Output();
            using (Wizard wizard = new Wizard(option))
            {
                wizard.LoadTree(MailTree.Create());
                wizard.Tick(folders.Length > 0 ? folders : new[] { "Inbox" });
                wizard.Next();
                wizard.Do(w =>
                {
                    Ui.Get<TextBox>(w, "FolderNameBox").Text = output;
                    setUp?.Invoke(w);
                });
                // Convert returns only once the job thread has ended, so the files are complete
                // when the test reads them; leaving the using block then disposes the window.
                wizard.Convert();
            }
            return output;
        }

        [Fact]
        public void WritesEachMessageAsAnEmlFileNamedByThePattern()
        {
            // The selector index chosen here gives each file a numbered name, so the three Inbox
            // messages become 1.eml to 3.eml, and the second of them is the one with attachments.
            string output = Run(1, w => Ui.Get<ComboBox>(w, "accountSelector").SelectedIndex = 11);

            Assert.Equal(new[] { "1.eml", "2.eml", "3.eml" }, Directory.GetFiles(output).Select(Path.GetFileName).OrderBy(n => n));
            Assert.Contains("Subject: With attachment", File.ReadAllText(Path.Combine(output, "2.eml")));
        }

        [Fact]
        public void TheSubjectFilterLeavesOutTheOtherMessages()
        {
            string output = Run(1, w =>
            {
                Ui.Get<CheckBox>(w, "useDefaultCheck").Checked = true;
                Ui.Get<CheckBox>(w, "subjectCheck").Checked = true;
                // Only the third message's subject contains this text once case is ignored, so
                // exactly one file is expected.
                Ui.Get<TextBox>(w, "subjectFilter").Text = "third";
            });

            string file = Assert.Single(Directory.GetFiles(output));
            Assert.Contains("Subject: Third", File.ReadAllText(file));
        }

        [Fact]
        public void CsvOptionsWriteOneRowPerMessageContactAndCalendar()
        {
            string output = Run(6);

            // Rows are split on a comma followed by a newline rather than on every comma, because
            // quoted fields may hold commas. The five rows are the three messages, the contact and
            // the calendar.
            string[] rows = File.ReadAllText(Path.Combine(output, "Inbox.csv")).Split(new[] { ",\n" }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(5, rows.Length);
            Assert.Contains(rows, r => r.Contains(",\"Hello one\","));
            Assert.Contains(rows, r => r.Contains("\"Ann\"") && r.Contains("ann@example.com"));
            Assert.Contains(rows, r => r.StartsWith("\"Team meeting\""));
            // The attachments are saved beside the output; folder and file names are joined with hidden strings.
            Assert.Equal("attached text", File.ReadAllText(output + "30442" + "3097" + "notes.txt").Trim());
            Assert.Equal("second text", File.ReadAllText(output + "30442" + "3097" + "notes (2).txt").Trim());
        }

        [Fact]
        public void ContactsOptionWritesTheChosenLayout()
        {
            string output = Run(13, w => Ui.Get<ComboBox>(w, "typeCombo").SelectedIndex = 3);

            // Inbox holds a single contact, so the file has one line: given name, an empty field,
            // family name, another empty field, then the address.
            string row = Assert.Single(File.ReadAllLines(Path.Combine(output, "Inbox.csv")));
            Assert.StartsWith("\"Ann\",\"\",\"Smith\",\"\",\"ann@example.com\",", row);
        }

        [Fact]
        public void MessagesThatFailAreReportedAfterTheCompletion()
        {
            // Option 4 writes through a template that is a hidden resource and is not shipped.
            string output = Run(4);

            // No file is written, yet the completion box still appears, followed by a second box
            // that points to the log.
            Assert.Empty(Directory.GetFiles(output));
            Assert.Contains(Ui.Messages, m => m.StartsWith("Conversion complete!"));
            Assert.Contains("Some items could not be converted; the log file names them.", Ui.Messages);
        }

        [Fact]
        public void ThunderbirdOptionWritesOneMboxPerFolderIntoTheProfile()
        {
            string appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            // The job writes into a profile folder under the application data folder, so that
            // folder must exist before the job starts.
            Directory.CreateDirectory(appData + "16271" + Path.DirectorySeparatorChar + "test16540");
            string output = MailTree.Output();
            using (Wizard wizard = new Wizard(26))
            {
                wizard.LoadTree(MailTree.Create());
                wizard.Tick("Inbox", "Sent");
                wizard.Next();
                wizard.Convert();
                // The job puts the folder it wrote to into the output box, so the path is read
                // back before the window is disposed.
                output = wizard.Get<TextBox>("FolderNameBox").Text;
            }

            Assert.Equal(new[] { "Inbox", "Sent" }, Directory.GetFiles(output).Select(Path.GetFileName).OrderBy(n => n));
            string inbox = File.ReadAllText(Path.Combine(output, "Inbox"));
            // In an mbox every message starts with a line beginning with "From ". Three such lines
            // therefore mean every Inbox message was written.
            Assert.Equal(3, inbox.Split('\n').Count(l => l.StartsWith("From ")));
        }
    }
}
