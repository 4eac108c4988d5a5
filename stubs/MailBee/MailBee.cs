// Stand-in for MailBee.NET's IMAP component (MailBee.Global, MailBee.ImapMail.Imap).
// The real library is served only with a paid licence. The licence check stays in force and no key
// is valid here, so constructing Imap always throws; its members still hand the work on to MailKit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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

        /// <summary>Always false: this stand-in holds no key to accept.</summary>
        internal static bool IsLicenseKeyValid(string key)
        {
            return false;
        }
    }

    /// <summary>
    /// A session log that can be switched on after the session has started: while Enabled with a
    /// Filename, MailKit's ProtocolLogger writes the traffic to that file, which is started anew
    /// once it grows past MaxSize (0 = no limit).
    /// </summary>
    public class Logger : IProtocolLogger
    {
        private ProtocolLogger writer;
        private string writerFile;

        public bool Enabled { get; set; }
        public string Filename { get; set; }
        public long MaxSize { get; set; }

        IAuthenticationSecretDetector IProtocolLogger.AuthenticationSecretDetector { get; set; }

        void IProtocolLogger.LogConnect(Uri uri)
        {
            Writer()?.LogConnect(uri);
        }

        void IProtocolLogger.LogClient(byte[] buffer, int offset, int count)
        {
            Writer()?.LogClient(buffer, offset, count);
        }

        void IProtocolLogger.LogServer(byte[] buffer, int offset, int count)
        {
            Writer()?.LogServer(buffer, offset, count);
        }

        void IDisposable.Dispose()
        {
            Close();
        }

        private ProtocolLogger Writer()
        {
            if (!Enabled || string.IsNullOrEmpty(Filename))
            {
                Close();
                return null;
            }

            if (writer != null && writerFile != Filename)
                Close();
            if (writer != null && MaxSize > 0 && new FileInfo(Filename).Length > MaxSize)
            {
                Close();
                File.Delete(Filename);
            }
            if (writer == null)
            {
                writer = new ProtocolLogger(Filename, true);
                writerFile = Filename;
                writer.AuthenticationSecretDetector = ((IProtocolLogger)this).AuthenticationSecretDetector;
            }
            return writer;
        }

        private void Close()
        {
            writer?.Dispose();
            writer = null;
            writerFile = null;
        }
    }
}

namespace MailBee.ImapMail
{
    /// <summary>Folders listed by Imap.DownloadFolders.</summary>
    public class FolderCollection
    {
        private readonly List<string> names;

        internal FolderCollection(IEnumerable<string> names)
        {
            this.names = names.ToList();
        }

        public int Count => names.Count;
    }

    /// <summary>
    /// An IMAP session. Its constructor refuses to run without a valid licence key, and no key is
    /// valid here, so it always throws MailBeeLicenseException.
    /// </summary>
    public class Imap
    {
        private readonly MailKit.Net.Imap.ImapClient client;

        public Imap()
        {
            if (!Global.IsLicenseKeyValid(Global.LicenseKey))
                throw new MailBeeLicenseException("MailBee.ImapMail.Imap needs a valid licence key in MailBee.Global.LicenseKey.");

            Log = new Logger();
            client = new MailKit.Net.Imap.ImapClient(Log);
            client.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => true;
            client.CheckCertificateRevocation = false;
        }

        public Logger Log { get; }

        /// <summary>Connects; port 993 is SSL on connect, any other port plain with STARTTLS when offered.</summary>
        public bool Connect(string host, int port)
        {
            var options = port == 993 ? SecureSocketOptions.SslOnConnect : SecureSocketOptions.StartTlsWhenAvailable;
            client.Connect(host, port, options);
            return client.IsConnected;
        }

        public bool Login(string user, string password)
        {
            try
            {
                client.Authenticate(user, password);
            }
            catch (AuthenticationException)
            {
                return false;
            }
            return client.IsAuthenticated;
        }

        public bool SelectFolder(string name)
        {
            var folder = MailKitFolders.Find(client, name);
            if (folder == null)
                return false;
            folder.Open(FolderAccess.ReadWrite);
            return folder.IsOpen;
        }

        /// <summary>
        /// The folders (all, or only subscribed ones) whose full name matches the IMAP pattern,
        /// taken below parent when one is given. '\' and '/' in parent and pattern separate levels.
        /// </summary>
        public FolderCollection DownloadFolders(bool subscribedOnly, string parent, string pattern)
        {
            var ns = MailKitFolders.Personal(client);
            var separator = ns.DirectorySeparator;
            var levels = MailKitFolders.Levels(pattern);
            if (levels.Length == 0)
                return new FolderCollection(Enumerable.Empty<string>());
            var full = MailKitFolders.Levels(parent).Length == 0
                ? MailKitFolders.ServerPath(client, pattern)
                : MailKitFolders.ServerPath(client, parent) + separator + string.Join(separator.ToString(), levels);

            var names = client.GetFolders(ns, subscribedOnly).Select(f => f.FullName);
            return new FolderCollection(names.Where(n => MailKitFolders.MatchesPattern(n, full, separator)
                || (n.Equals("INBOX", StringComparison.OrdinalIgnoreCase) && full.Equals("INBOX", StringComparison.OrdinalIgnoreCase))));
        }

        /// <summary>Creates the folder and any missing parents.</summary>
        public bool CreateFolder(string name)
        {
            return MailKitFolders.Create(client, name) != null;
        }

        public bool DeleteFolder(string name)
        {
            var folder = MailKitFolders.Find(client, name);
            if (folder == null)
                return false;
            folder.Delete();
            return true;
        }

        public bool Disconnect()
        {
            if (client.IsConnected)
                client.Disconnect(true);
            return !client.IsConnected;
        }

        /// <summary>Appends the message to the folder.</summary>
        public bool UploadMessage(Aspose.Email.MailMessage message, string folderName)
        {
            if (message == null)
                throw new ArgumentNullException(nameof(message));
            var folder = MailKitFolders.Get(client, folderName);
            folder.Append(new AppendRequest(message.Mime, MessageFlags.None));
            return true;
        }
    }
}
