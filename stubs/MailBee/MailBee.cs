// Stand-in for MailBee.NET's IMAP component (MailBee.Global, MailBee.ImapMail.Imap).
// The real library is served only with a paid licence. The licence check stays in force and no key
// is valid here, so constructing Imap always throws; its members still hand the work on to MailKit.
using System;
using Aspose.Email.Clients.Imap;
using MailKit;
using MailKit.Security;

namespace MailBee
{
    /// <summary>Thrown when a component is used without a valid licence key.</summary>
    public class MailBeeLicenseException : Exception
    {
        public MailBeeLicenseException(string message)
            : base(message)
        {
        }
    }

    public static class Global
    {
        /// <summary>The licence key the components check. No key is valid in this stand-in.</summary>
        public static string LicenseKey { get; set; }
    }

    /// <summary>The session log's settings.</summary>
    public class Logger
    {
        public bool Enabled { get; set; }
        public string Filename { get; set; }
        public long MaxSize { get; set; }
    }
}

namespace MailBee.ImapMail
{
    /// <summary>Folders listed by Imap.DownloadFolders.</summary>
    public class FolderCollection
    {
        public int Count { get; internal set; }
    }

    /// <summary>
    /// An IMAP session. Its constructor refuses to run without a valid licence key, and no key is
    /// valid here, so it always throws MailBeeLicenseException.
    /// </summary>
    public class Imap
    {
        private readonly MailKit.Net.Imap.ImapClient client = new MailKit.Net.Imap.ImapClient();

        public Imap()
        {
            throw new MailBeeLicenseException("MailBee.ImapMail.Imap needs a valid licence key in MailBee.Global.LicenseKey.");
        }

        public Logger Log { get; } = new Logger();

        public bool Connect(string host, int port)
        {
            client.Connect(host, port, SecureSocketOptions.Auto);
            return client.IsConnected;
        }

        public bool Login(string user, string password)
        {
            client.Authenticate(user, password);
            return client.IsAuthenticated;
        }

        public bool SelectFolder(string name)
        {
            MailKitFolders.Get(client, name).Open(FolderAccess.ReadWrite);
            return true;
        }

        /// <summary>The folder named by pattern, taken as a plain name: a count of 1 or 0.</summary>
        public FolderCollection DownloadFolders(bool subscribedOnly, string parent, string pattern)
        {
            return new FolderCollection { Count = MailKitFolders.Find(client, pattern) == null ? 0 : 1 };
        }

        public bool CreateFolder(string name)
        {
            return MailKitFolders.Create(client, name) != null;
        }

        public bool DeleteFolder(string name)
        {
            MailKitFolders.Get(client, name).Delete();
            return true;
        }

        public bool Disconnect()
        {
            client.Disconnect(true);
            return true;
        }

        public bool UploadMessage(Aspose.Email.MailMessage message, string folderName)
        {
            MailKitFolders.Get(client, folderName).Append(new AppendRequest(message.Mime, MessageFlags.None));
            return true;
        }
    }
}
