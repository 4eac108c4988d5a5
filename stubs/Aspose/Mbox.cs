// Stand-in for Aspose.Email's mbox reader and writer, handing on to MimeKit's mbox parser.
using System;
using System.IO;
using System.Text;
using MimeKit;

namespace Aspose.Email.Storage.Mbox
{
    /// <summary>Reads the messages of an mbox file one after the other.</summary>
    public class MboxStorageReader : IDisposable
    {
        private readonly Stream stream;
        private readonly MimeParser parser;

        public MboxStorageReader(string path)
        {
            stream = File.OpenRead(path);
            parser = new MimeParser(stream, MimeFormat.Mbox);
        }

        /// <summary>The next message, or null at the end of the file.</summary>
        public MailMessage ReadNextMessage()
        {
            if (parser.IsEndOfStream)
                return null;
            return new MailMessage(parser.ParseMessage());
        }

        public void Dispose()
        {
            stream.Dispose();
        }
    }

    /// <summary>Appends messages to an mbox file, quoting body lines that start with "From ".</summary>
    public class MboxStorageWriter : IDisposable
    {
        private readonly Stream stream;

        public MboxStorageWriter(string path)
        {
            stream = new FileStream(path, FileMode.Append, FileAccess.Write);
        }

        public void WriteMessage(MailMessage message)
        {
            string sender = "MAILER-DAEMON";
            foreach (var mailbox in message.Mime.From.Mailboxes)
            {
                sender = mailbox.Address;
                break;
            }
            string date = message.Mime.Date.UtcDateTime.ToString("ddd MMM d HH:mm:ss yyyy", System.Globalization.CultureInfo.InvariantCulture);
            byte[] header = Encoding.ASCII.GetBytes("From " + sender + " " + date + "\n");
            stream.Write(header, 0, header.Length);
            using (var body = new MemoryStream())
            {
                var options = FormatOptions.Default.Clone();
                options.NewLineFormat = NewLineFormat.Unix;
                message.Mime.WriteTo(options, body);
                byte[] bytes = body.ToArray();
                int start = 0;
                while (start < bytes.Length)
                {
                    int end = Array.IndexOf(bytes, (byte)'\n', start);
                    int length = (end == -1 ? bytes.Length : end + 1) - start;
                    int quotes = start;
                    while (quotes < start + length && bytes[quotes] == (byte)'>')
                        quotes++;
                    if (length - (quotes - start) >= 5 && Encoding.ASCII.GetString(bytes, quotes, 5) == "From ")
                        stream.WriteByte((byte)'>');
                    stream.Write(bytes, start, length);
                    start += length;
                }
                if (bytes.Length > 0 && bytes[bytes.Length - 1] != (byte)'\n')
                    stream.WriteByte((byte)'\n');
            }
            stream.WriteByte((byte)'\n');
        }

        public void Dispose()
        {
            stream.Dispose();
        }
    }
}
