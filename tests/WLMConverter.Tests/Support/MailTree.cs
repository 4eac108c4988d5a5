/*
 * Builds the sample mail tree that the conversion tests read, in a new randomly named folder under
 * the temp path, and hands out empty output folders the same way. The mbox texts are joined by
 * hand. Each message opens with an envelope line starting with "From ", which is what separates
 * messages within one file.
 */
using System.IO;
using System.Text;

namespace WLMConverter.Tests
{
    /// <summary>
    /// A small mail store: Acc/Inbox holds an mbox with three messages (the second with two
    /// attachments of one name), a contact and a calendar; Acc/Sent an mbox with one message.
    /// </summary>
    public static class MailTree
    {
        public static string Create()
        {
            string root = Path.Combine(Path.GetTempPath(), "wlm-src-" + Path.GetRandomFileName());
            string inbox = Directory.CreateDirectory(Path.Combine(root, "Acc", "Inbox")).FullName;
            string sent = Directory.CreateDirectory(Path.Combine(root, "Acc", "Sent")).FullName;
            // The middle message is written inline because it is multipart. Its two attachments
            // share the name notes.txt and the second has no content type, so the handling of
            // duplicate names can be checked.
            File.WriteAllText(Path.Combine(inbox, "mail.box"),
                Message("alice@example.com", "bob@example.com", "Hello one", "Fri, 01 Mar 2024 10:00:00 +0000", "First body") +
                "From alice@example.com Sat Mar  2 10:00:00 2024\n" +
                "From: Alice <alice@example.com>\nTo: bob@example.com\nSubject: With attachment\nDate: Sat, 02 Mar 2024 10:00:00 +0000\n" +
                "MIME-Version: 1.0\nContent-Type: multipart/mixed; boundary=\"b1\"\n\n--b1\nContent-Type: text/plain\n\nSee the file.\n" +
                "--b1\nContent-Type: text/plain; name=\"notes.txt\"\nContent-Disposition: attachment; filename=\"notes.txt\"\n\nattached text\n" +
                "--b1\nContent-Disposition: attachment; filename=\"notes.txt\"\n\nsecond text\n--b1--\n\n" +
                Message("carol@example.com", "bob@example.com", "Third", "Sun, 03 Mar 2024 10:00:00 +0000", "Third body"));
            File.WriteAllText(Path.Combine(sent, "mail.box"), Message("bob@example.com", "alice@example.com", "Sent one", "Mon, 04 Mar 2024 10:00:00 +0000", "Reply"));
            File.WriteAllText(Path.Combine(inbox, "ann.vcf"), "BEGIN:VCARD\nVERSION:3.0\nN:Smith;Ann;;;\nFN:Ann Smith\nEMAIL:ann@example.com\nTEL;TYPE=HOME:555 0100\nEND:VCARD\n");
            File.WriteAllText(Path.Combine(inbox, "meeting.ics"), "BEGIN:VCALENDAR\nVERSION:2.0\nBEGIN:VEVENT\nSUMMARY:Team meeting\nDTSTART:20240305T090000Z\nDTEND:20240305T100000Z\nLOCATION:Room 1\nEND:VEVENT\nEND:VCALENDAR\n");
            return root;
        }

        private static string Message(string from, string to, string subject, string date, string body)
        {
            // The Message-ID is the subject with spaces turned into dots, so each sample message
            // gets its own ID. The trailing blank line ends the message before the next envelope
            // line.
            return "From " + from + " Fri Mar  1 10:00:00 2024\nFrom: " + from + "\nTo: " + to + "\nSubject: " + subject +
                "\nDate: " + date + "\nMessage-ID: <" + subject.Replace(" ", ".") + "@example.com>\n\n" + body + "\n\n";
        }

        public static string Output()
        {
            // Each call makes a distinct folder, so tests never share output; nothing here removes
            // the folders.
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "wlm-out-" + Path.GetRandomFileName())).FullName;
        }
    }
}
