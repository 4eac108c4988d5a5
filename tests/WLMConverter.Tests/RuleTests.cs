/*
 * Checks the window's private rules directly: message filters, file-name patterns, file-type
 * suffixes, the check that a path lies inside a folder, and the column counts of CSV rows.
 * Messages are built from short header texts loaded through Aspose.Email. Each private method is
 * reached by reflection through Ui.Call, mostly on the UI thread, after the test has set controls
 * or fields on the same window. The Wizard here only supplies a shown window with an option
 * picked; no folders are loaded.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Aspose.Email;
using Aspose.Email.Mapi;
using Xunit;

namespace WLMConverter.Tests
{
    /// <summary>The rules the jobs rest on, called on the real window.</summary>
    public class RuleTests
    {
        /// <summary>
        /// Builds a message with a fixed sender and body; only the subject, the date header and the
        /// recipient vary, which is what the tests change.
        /// </summary>
        private static MailMessage Message(string subject, string date, string to = "bob@example.com")
        {
            string text = "From: Alice <alice@example.com>\r\nTo: " + to + "\r\nSubject: " + subject + "\r\nDate: " + date + "\r\n\r\nBody\r\n";
            return MailMessage.Load(new MemoryStream(Encoding.ASCII.GetBytes(text)));
        }

        private static bool Matches(Wizard wizard, MailMessage message)
        {
            // MatchesFilters gets the MAPI form of the message, the sender text and the parsed
            // date. The call goes through Ui.Run because the method reads the window's controls.
            return Ui.Run(() => (bool)Ui.Call(wizard.Window, "MatchesFilters", MapiMessage.FromMailMessage(message), message.From.ToString(), message.Date));
        }

        [Fact]
        public void EveryFilterSwitchedOnMustMatch()
        {
            using (Wizard wizard = new Wizard(1))
            {
                Assert.True(Matches(wizard, Message("Hello one", "Fri, 01 Mar 2024 10:00:00 +0000")));
                wizard.Do(w =>
                {
                    Ui.Get<CheckBox>(w, "subjectCheck").Checked = true;
                    Ui.Get<TextBox>(w, "subjectFilter").Text = "hello";
                    Ui.Get<CheckBox>(w, "toCheck").Checked = true;
                    Ui.Get<TextBox>(w, "toFilter").Text = "bob";
                });
                // Both filters are on and both match, with "hello" found in "Hello one" regardless
                // of case. Changing only the recipient on the next line makes the match fail, so
                // every active filter must hold.
                Assert.True(Matches(wizard, Message("Hello one", "Fri, 01 Mar 2024 10:00:00 +0000")));
                Assert.False(Matches(wizard, Message("Hello one", "Fri, 01 Mar 2024 10:00:00 +0000", "carol@example.com")));
                // A filter text holding a character that the subject has replaced still matches.
                wizard.Do(w => Ui.Get<TextBox>(w, "subjectFilter").Text = "re: hello");
                Assert.True(Matches(wizard, Message("Re: Hello one", "Fri, 01 Mar 2024 10:00:00 +0000")));
            }
        }

        [Fact]
        public void TheDateFilterTakesTheFirstAndTheLastDay()
        {
            using (Wizard wizard = new Wizard(1))
            {
                wizard.Do(w =>
                {
                    Ui.Get<CheckBox>(w, "dateCheck").Checked = true;
                    Ui.Get<DateTimePicker>(w, "fromDatePicker").Value = new DateTime(2024, 3, 1);
                    Ui.Get<DateTimePicker>(w, "toDatePicker").Value = new DateTime(2024, 3, 3);
                });
                // Both ends of the range are inclusive. The last day counts in full even though
                // its picker holds midnight, while the day before the start is refused.
                Assert.True(Matches(wizard, Message("a", "Fri, 01 Mar 2024 10:00:00 +0000")));
                Assert.True(Matches(wizard, Message("a", "Sun, 03 Mar 2024 10:00:00 +0000")));
                Assert.False(Matches(wizard, Message("a", "Thu, 29 Feb 2024 10:00:00 +0000")));
                // With no date given, the delivery day counts, whatever the culture prints.
                MailMessage undated = Message("a", "Sat, 02 Mar 2024 10:00:00 +0000");
                Assert.True(Ui.Run(() =>
                {
                    // The culture is switched only for this one call and restored in finally, so
                    // later calls on the shared UI thread see the original culture.
                    CultureInfo culture = CultureInfo.CurrentCulture;
                    CultureInfo.CurrentCulture = new CultureInfo("en-US");
                    try
                    {
                        return (bool)Ui.Call(wizard.Window, "MatchesFilters", MapiMessage.FromMailMessage(undated), undated.From.ToString(), DateTime.MinValue);
                    }
                    finally
                    {
                        CultureInfo.CurrentCulture = culture;
                    }
                }));
            }
        }

        [Fact]
        public void FileNamePatternsOfTheConversions()
        {
            MailMessage message = Message("Re: plan", "Tue, 05 Mar 2024 09:07:00 +0000");
            MapiMessage mapi = MapiMessage.FromMailMessage(message);
            using (Wizard wizard = new Wizard(1))
            {
                // Sets the pattern index field, then calls BuildFileName with the message pair
                // plus the extra arguments. Ui.Call picks the overload by argument count: two
                // extras reach the local conversions' version and one reaches the store export's.
                string Name(int pattern, params object[] rest)
                {
                    return Ui.Run(() =>
                    {
                        Ui.Set(wizard.Window, "comboSelectedIndex", pattern);
                        return (string)Ui.Call(wizard.Window, "BuildFileName", new object[] { mapi, message }.Concat(rest).ToArray());
                    });
                }

                // The local conversions' patterns (hidden separators show as digits).
                Assert.Equal("inbox", Name(0, 7, "C:\\mail\\inbox.eml"));
                // Day and month use a hidden format, so they show as its digits too.
                Assert.Equal("Re_ plan5671" + "23587" + "13216" + "23587" + "13216" + "2024", Name(1, 7, "x"));
                // Pattern 11 returns the numeric argument alone and pattern 12 an empty name,
                // while pattern 0 above keeps only the path's file name without its extension.
                Assert.Equal("7", Name(11, 7, "x"));
                Assert.Equal("", Name(12, 7, "x"));
                // The store export's patterns.
                DateTime local = message.Date;
                // The expected text is built from the message date as parsed, so it follows the
                // machine's time zone rather than the offset written in the header.
                Assert.Equal("Re_ plan " + local.ToString("dd.MM.yyyy"), Name(0, 3));
                Assert.Equal(local.ToString("yyyy.MM.dd.HHmm"), Name(5, 3));
                // Pattern 10 of the store export likewise returns the numeric argument as the
                // name.
                Assert.Equal("3", Name(10, 3));
            }
        }

        [Fact]
        public void FileTypeSuffixFollowsTheStage()
        {
            using (Wizard wizard = new Wizard(1))
            {
                // GetFileTypeSuffix takes its name by reference. Reflection writes the changed
                // value back into the args array, not into the local, so the value is copied back
                // from args[0] after the call.
                string Suffix(int stage, ref string name)
                {
                    object[] args = { name };
                    string result = Ui.Run(() =>
                    {
                        // sourceCombo's index decides which set of names the method recognises.
                        Ui.Get<ComboBox>(wizard.Window, "sourceCombo").SelectedIndex = stage;
                        return (string)Ui.Call(wizard.Window, "GetFileTypeSuffix", args);
                    });
                    name = (string)args[0];
                    return result;
                }

                string localized = "Mail26553";
                // Index 0 returns the suffix matched at the end of the name and also rewrites the
                // name; under index 2 an unknown name gives an empty suffix and stays unchanged.
                Assert.Equal("26553", Suffix(0, ref localized));
                Assert.Equal("Mail23543", localized);
                string alternate = "x27659";
                Assert.Equal("27668", Suffix(1, ref alternate));
                string unknown = "Other";
                Assert.Equal("", Suffix(2, ref unknown));
                Assert.Equal("Other", unknown);
            }
        }

        [Fact]
        public void OnlyPathsInsideTheFolderCount()
        {
            using (Wizard wizard = new Wizard(1))
            {
                // Called directly rather than through Ui.Run. A folder name that merely shares a
                // prefix does not count, and a ".." segment that leaves the folder is refused, so
                // the path is resolved before it is compared.
                bool Inside(string folder, string file) => (bool)Ui.Call(wizard.Window, "IsInsideDirectory", folder, file);
                Assert.True(Inside("/out", "/out/a.txt"));
                Assert.False(Inside("/out", "/out2/a.txt"));
                Assert.False(Inside("/out", "/out/../a.txt"));
            }
        }

        /// <summary>
        /// Counts the commas outside double quotes, so a row of n fields gives n - 1. An escaped
        /// quote pair flips the state twice and leaves it unchanged. For example, "a,b",c gives 1.
        /// </summary>
        private static int Columns(string row)
        {
            int count = 0;
            bool quoted = false;
            foreach (char c in row)
            {
                if (c == '"')
                    quoted = !quoted;
                else if (c == ',' && !quoted)
                    count++;
            }
            return count;
        }

        [Fact]
        public void CsvRowsKeepTheirColumnsWhenPartsAreMissing()
        {
            string card = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".vcf");
            // The card fills every part a layout might use, including a note with quotes and a
            // comma. Getting the same count as for an empty contact therefore shows that no column
            // shifts.
            File.WriteAllText(card, "BEGIN:VCARD\nVERSION:3.0\nN:Smith;Ann;Q;Dr;Jr\nFN:Ann Smith\nNICKNAME:Annie\nEMAIL:ann@example.com\nEMAIL:a2@example.com\n" +
                "TEL;TYPE=HOME:1\nTEL;TYPE=WORK:2\nTEL;TYPE=CELL:3\nTEL;TYPE=WORK,FAX:4\nADR;TYPE=HOME:;;1 Road;Town;ST;123;Land\n" +
                "ADR;TYPE=WORK:;;2 Road;City;ST;456;Land\nORG:Acme;Lab\nTITLE:Boss\nNOTE:Says \"hi, there\"\nEND:VCARD\n");
            MapiContact contact = MapiContact.FromVCard(card);
            using (Wizard wizard = new Wizard(13))
            {
                for (int layout = 1; layout <= 4; layout++)
                {
                    string full = (string)Ui.Call(wizard.Window, "BuildContactText", contact, layout);
                    // A null contact yields the row of empty fields that the filled row is
                    // measured against.
                    string empty = (string)Ui.Call(wizard.Window, "BuildContactText", null, layout);
                    Assert.Equal(Columns(empty), Columns(full));
                }
                Assert.Equal(Columns((string)Ui.Call(wizard.Window, "SerializeContact", new object[] { null })), Columns((string)Ui.Call(wizard.Window, "SerializeContact", contact)));
                // A null calendar yields 12 separators, that is 13 columns.
                Assert.Equal(12, Columns((string)Ui.Call(wizard.Window, "SerializeCalendar", new object[] { null })));
                MailMessage message = Message("a \"b, c\"", "Fri, 01 Mar 2024 10:00:00 +0000");
                // The subject holds quotes and a comma. Eight separators outside quotes means it
                // was escaped into one field.
                Assert.Equal(8, Columns((string)Ui.Call(wizard.Window, "SerializeMessage", MapiMessage.FromMailMessage(message), message, Path.GetTempPath())));
            }
        }
    }
}
