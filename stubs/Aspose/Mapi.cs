// Stand-in for Aspose.Email.Mapi's message view (MapiMessage, MapiAttachment, MapiPropertyTag).
// It reads the same MimeKit message that the MailMessage stand-in holds.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MimeKit;

namespace Aspose.Email.Mapi
{
    public enum BodyContentType
    {
        PlainText,
        Html
    }

    public static class MapiPropertyTag
    {
        // MAPI property tags of the attachment's content id (string 8 and unicode forms).
        public const long PR_ATTACH_CONTENT_ID = 0x3712001E;
        public const long PR_ATTACH_CONTENT_ID_W = 0x3712001F;
    }

    public class MapiProperty
    {
        private readonly string value;

        internal MapiProperty(string value)
        {
            this.value = value;
        }

        public string GetString()
        {
            return value;
        }
    }

    public class MapiAttachment
    {
        private readonly Attachment attachment;

        internal MapiAttachment(Attachment attachment)
        {
            this.attachment = attachment;
            Properties = new Dictionary<long, MapiProperty>();
            if (!string.IsNullOrEmpty(attachment.ContentId))
                Properties[MapiPropertyTag.PR_ATTACH_CONTENT_ID_W] = new MapiProperty(attachment.ContentId);
        }

        public string LongFileName => attachment.Name.Length > 0 ? attachment.Name : null;
        public string DisplayName => attachment.Name;
        public string FileName => attachment.Name;
        public string Extension => Path.GetExtension(attachment.Name);
        public string MimeTag => attachment.ContentType.MediaType;
        public Dictionary<long, MapiProperty> Properties { get; }

        public void Save(string fileName)
        {
            attachment.Save(fileName);
        }
    }

    public class MapiMessage
    {
        private readonly MimeMessage mime;

        private MapiMessage(MailMessage message)
        {
            mime = message.Mime;
            Attachments = message.Attachments.Select(a => new MapiAttachment(a)).ToList();
        }

        public static MapiMessage FromMailMessage(MailMessage message)
        {
            return new MapiMessage(message);
        }

        public string Subject => mime.Subject ?? string.Empty;
        public string Body => mime.TextBody ?? string.Empty;
        public string BodyHtml => mime.HtmlBody ?? string.Empty;
        public BodyContentType BodyType => mime.HtmlBody != null ? BodyContentType.Html : BodyContentType.PlainText;
        public DateTime ClientSubmitTime => mime.Date.LocalDateTime;
        public DateTime DeliveryTime => mime.Date.LocalDateTime;
        public string DisplayTo => Display(mime.To);
        public string DisplayCc => Display(mime.Cc);
        public string SenderEmailAddress => mime.From.Mailboxes.Select(m => m.Address).FirstOrDefault() ?? string.Empty;
        public List<MapiAttachment> Attachments { get; }

        private static string Display(InternetAddressList list)
        {
            return string.Join("; ", list.Mailboxes.Select(m => string.IsNullOrEmpty(m.Name) ? m.Address : m.Name));
        }
    }
}
