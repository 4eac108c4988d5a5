// Stand-in for Aspose.Email's message model (MailMessage, Attachment, MailAddress, License).
// The real library is served only with a paid licence; this one hands the work on to MimeKit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MimeKit;

namespace Aspose.Email
{
    /// <summary>The licence is never granted here: SetLicense always refuses.</summary>
    public class License
    {
        public void SetLicense(Stream stream)
        {
            throw new InvalidOperationException("No licence can be applied to this stand-in.");
        }
    }

    public class MailAddress
    {
        public MailAddress(string address, string displayName = "")
        {
            Address = address ?? string.Empty;
            DisplayName = displayName ?? string.Empty;
        }

        public string Address { get; }
        public string DisplayName { get; }

        /// <summary>The part of the address before '@'.</summary>
        public string User
        {
            get
            {
                int at = Address.IndexOf('@');
                return at == -1 ? Address : Address.Substring(0, at);
            }
        }

        public override string ToString()
        {
            return DisplayName.Length > 0 ? "\"" + DisplayName + "\" <" + Address + ">" : Address;
        }
    }

    public class MailAddressCollection : List<MailAddress>
    {
        internal static MailAddressCollection From(InternetAddressList list)
        {
            var result = new MailAddressCollection();
            foreach (var mailbox in list.Mailboxes)
                result.Add(new MailAddress(mailbox.Address, mailbox.Name));
            return result;
        }

        public override string ToString()
        {
            return string.Join(", ", this.Select(a => a.ToString()));
        }
    }

    public class Attachment
    {
        private readonly MimePart part;

        internal Attachment(MimePart part)
        {
            this.part = part;
            ContentType = new System.Net.Mime.ContentType(part.ContentType.MimeType);
        }

        public string Name => part.FileName ?? part.ContentType.Name ?? string.Empty;
        public System.Net.Mime.ContentType ContentType { get; }
        internal string ContentId => part.ContentId;

        public void Save(string fileName)
        {
            using (var stream = File.Create(fileName))
                part.Content.DecodeTo(stream);
        }
    }

    public class AttachmentCollection : List<Attachment>
    {
    }

    public class MailMessage
    {
        internal MailMessage(MimeMessage message)
        {
            Mime = message;
        }

        /// <summary>The MIME message behind this one, for the other stand-ins.</summary>
        internal MimeMessage Mime { get; }

        public static MailMessage Load(string fileName)
        {
            return new MailMessage(MimeMessage.Load(fileName));
        }

        public static MailMessage Load(Stream stream)
        {
            return new MailMessage(MimeMessage.Load(stream));
        }

        public void Save(string fileName)
        {
            Mime.WriteTo(fileName);
        }

        public void Save(Stream stream)
        {
            Mime.WriteTo(stream);
        }

        public string Subject => Mime.Subject ?? string.Empty;
        public MailAddressCollection From => MailAddressCollection.From(Mime.From);
        public MailAddressCollection To => MailAddressCollection.From(Mime.To);
        public MailAddressCollection CC => MailAddressCollection.From(Mime.Cc);
        public DateTime Date => Mime.Date.LocalDateTime;

        public AttachmentCollection Attachments
        {
            get
            {
                var result = new AttachmentCollection();
                foreach (var part in Mime.Attachments.OfType<MimePart>())
                    result.Add(new Attachment(part));
                return result;
            }
        }
    }
}
