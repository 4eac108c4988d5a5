// Stand-in for Aspose.Email's IMAP client (ImapClient, ImapFolderInfo).
// The real library is served only with a paid licence; this one hands the work on to MailKit.
using System;
using System.Collections.Generic;
using System.Linq;
using MailKit;
using MailKit.Net.Imap;
using MailKit.Security;

namespace Aspose.Email.Clients.Imap
{
    /// <summary>A folder looked up by GetFolderInfo; the callers read none of its properties.</summary>
    public class ImapFolderInfo
    {
    }

    /// <summary>
    /// An IMAP session that connects and logs in on first use, so that Timeout set after the
    /// constructor applies. Port 993 is SSL on connect; any other port is plain with STARTTLS when
    /// the server offers it. The server's certificate is always accepted.
    /// </summary>
    public class ImapClient : IDisposable
    {
        private readonly string host;
        private readonly int port;
        private readonly string username;
        private readonly string password;
        private readonly MailKit.Net.Imap.ImapClient client = new MailKit.Net.Imap.ImapClient();
        private bool disposed;

        public ImapClient(string host, int port, string username, string password)
        {
            this.host = host ?? string.Empty;
            this.port = port;
            this.username = username ?? string.Empty;
            this.password = password ?? string.Empty;
            client.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => true;
            client.CheckCertificateRevocation = false;
        }

        /// <summary>Time-out of each network operation in milliseconds.</summary>
        public int Timeout
        {
            get { return client.Timeout; }
            set { client.Timeout = value; }
        }

        /// <summary>Connects and logs in if not yet done, and looks the folder up.</summary>
        public ImapFolderInfo GetFolderInfo(string folderName)
        {
            MailKitFolders.Find(Session(), folderName);
            return new ImapFolderInfo();
        }

        public bool ExistFolder(string folderName)
        {
            return MailKitFolders.Find(Session(), folderName) != null;
        }

        /// <summary>Creates the folder and any missing parents; an existing folder is left as it is.</summary>
        public void CreateFolder(string folderName)
        {
            MailKitFolders.Create(Session(), folderName);
        }

        public void DeleteFolder(string folderName)
        {
            MailKitFolders.Get(Session(), folderName).Delete();
        }

        public void AppendMessage(string folderName, MailMessage message)
        {
            MailKitFolders.Get(Session(), folderName).Append(new AppendRequest(message.Mime, MessageFlags.None));
        }

        public void Dispose()
        {
            if (disposed)
                return;
            disposed = true;
            try
            {
                if (client.IsConnected)
                    client.Disconnect(true);
            }
            catch (Exception)
            {
                // The connection is going away anyway.
            }
            client.Dispose();
        }

        private MailKit.Net.Imap.ImapClient Session()
        {
            if (disposed)
                throw new ObjectDisposedException(nameof(ImapClient));
            if (!client.IsConnected)
            {
                var options = port == 993 ? SecureSocketOptions.SslOnConnect : SecureSocketOptions.StartTlsWhenAvailable;
                client.Connect(host, port, options);
            }
            if (!client.IsAuthenticated)
                client.Authenticate(username, password);
            return client;
        }
    }

    /// <summary>
    /// Folder paths as the callers write them ('\' or '/' between levels) mapped onto a MailKit
    /// session: levels are joined with the personal namespace's own directory separator.
    /// Shared by the IMAP stand-ins.
    /// </summary>
    internal static class MailKitFolders
    {
        private static readonly char[] CallerSeparators = { '\\', '/' };

        /// <summary>The levels of a caller's folder path, without empty ones.</summary>
        private static string[] Levels(string folderName)
        {
            return (folderName ?? string.Empty).Split(CallerSeparators, StringSplitOptions.RemoveEmptyEntries);
        }

        private static FolderNamespace Personal(IMailStore store)
        {
            return store.PersonalNamespaces.Count > 0 ? store.PersonalNamespaces[0] : new FolderNamespace('/', string.Empty);
        }

        /// <summary>The server's full name for a caller's folder path.</summary>
        internal static string ServerPath(IMailStore store, string folderName)
        {
            var levels = Levels(folderName);
            if (levels.Length == 0)
                throw new ArgumentException("A folder name is needed.", nameof(folderName));
            if (levels.Length == 1 && levels[0].Equals("INBOX", StringComparison.OrdinalIgnoreCase))
                return "INBOX";

            var ns = Personal(store);
            var path = string.Join(ns.DirectorySeparator.ToString(), levels);
            var prefix = ns.Path ?? string.Empty;
            if (prefix.Length > 0 && !path.StartsWith(prefix, StringComparison.Ordinal)
                && !levels[0].Equals("INBOX", StringComparison.OrdinalIgnoreCase))
                path = prefix.TrimEnd(ns.DirectorySeparator) + ns.DirectorySeparator + path;
            return path;
        }

        /// <summary>The folder, or null when it is not on the server.</summary>
        internal static IMailFolder Find(IMailStore store, string folderName)
        {
            return Lookup(store, ServerPath(store, folderName));
        }

        /// <summary>
        /// The folder by its server name, or null. MailKit keeps the folders it has seen, a deleted
        /// one among them with Exists false, so that is checked as well.
        /// </summary>
        private static IMailFolder Lookup(IMailStore store, string fullName)
        {
            if (fullName.Equals("INBOX", StringComparison.OrdinalIgnoreCase))
                return store.Inbox;
            try
            {
                var folder = store.GetFolder(fullName);
                return folder.Exists ? folder : null;
            }
            catch (FolderNotFoundException)
            {
                return null;
            }
        }

        /// <summary>The folder; throws FolderNotFoundException when it is not on the server.</summary>
        internal static IMailFolder Get(IMailStore store, string folderName)
        {
            var folder = Find(store, folderName);
            if (folder == null)
                throw new FolderNotFoundException(ServerPath(store, folderName));
            return folder;
        }

        /// <summary>Creates the folder level by level, from the namespace root; returns the last one.</summary>
        internal static IMailFolder Create(IMailStore store, string folderName)
        {
            var ns = Personal(store);
            var separator = ns.DirectorySeparator.ToString();
            var levels = ServerPath(store, folderName).Split(ns.DirectorySeparator).Where(l => l.Length > 0).ToArray();
            var parent = store.GetFolder(ns);
            var path = new List<string>();

            foreach (var level in levels)
            {
                path.Add(level);
                var fullName = string.Join(separator, path);
                parent = Lookup(store, fullName) ?? parent.Create(level, true);
            }
            return parent;
        }
    }
}
