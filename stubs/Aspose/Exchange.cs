// Stand-in for Aspose.Email's Exchange Web Services client (EWSClient, IEWSClient, ExchangeMailboxInfo).
// It is not an Exchange server and speaks no EWS: each mailbox is a folder under $WLM_EWS_ROOT
// (default: <temp>/wlm-ews), each sub-folder a mail folder and each .eml file a message.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Authentication;

namespace Aspose.Email.Clients
{
    /// <summary>A credential that carries an OAuth access token (as its password) and no user name.</summary>
    public class OAuthNetworkCredential : NetworkCredential
    {
        public OAuthNetworkCredential(string accessToken)
            : base(string.Empty, accessToken)
        {
        }
    }
}

namespace Aspose.Email.PersonalInfo
{
    public class Contact
    {
        public string DisplayName { get; set; } = string.Empty;
        public List<MailAddress> EmailAddresses { get; set; } = new List<MailAddress>();
    }
}

namespace Aspose.Email.Clients.Exchange
{
    public enum ExchangeFolderType
    {
        Appointment,
        Appointments,
        Contact,
        Contacts
    }

    /// <summary>The folder URIs of one mailbox; here each URI is the folder's directory path.</summary>
    public class ExchangeMailboxInfo
    {
        public string RootUri { get; internal set; }
        public string InboxUri { get; internal set; }
        public string DeletedItemsUri { get; internal set; }
        public string DraftsUri { get; internal set; }
        public string SentItemsUri { get; internal set; }
        public string OutboxUri { get; internal set; }
        public string CalendarUri { get; internal set; }
        public string ContactsUri { get; internal set; }
        public string TasksUri { get; internal set; }
        public string NotesUri { get; internal set; }
        public string JournalUri { get; internal set; }
        public string JunkeMailsUri { get; internal set; }
    }

    public class ExchangeFolderInfo
    {
        public string Uri { get; set; }
    }
}

namespace Aspose.Email.Clients.Exchange.WebService
{
    using Aspose.Email.PersonalInfo;

    public enum ItemChoice
    {
        SmtpAddress
    }

    public interface IEWSClient : IDisposable
    {
        bool UseSlashAsFolderSeparator { get; set; }
        ExchangeMailboxInfo GetMailboxInfo(string mailbox);
        ExchangeFolderInfo GetFolderInfo(string folderUri);
        bool FolderExists(string parentFolderUri, string folderName, out ExchangeFolderInfo folderInfo);
        ExchangeFolderInfo CreateFolder(string parentFolderUri, string folderName);
        ExchangeFolderInfo CreateFolder(string parentFolderUri, string folderName, ExchangeFolderType folderType);
        void ImpersonateUser(ItemChoice choice, string mailbox);
        Contact[] GetMailboxes();
        void AppendMessage(string folderUri, MailMessage message);
    }

    public static class EWSClient
    {
        /// <summary>
        /// Signs in with a user name, or with an OAuth token, whose mailbox is then the one that
        /// GetMailboxInfo names. Any URL is accepted; the mailboxes live on the local disk.
        /// </summary>
        public static IEWSClient GetEWSClient(string url, ICredentials credentials)
        {
            NetworkCredential credential = credentials as NetworkCredential;
            if (credential is OAuthNetworkCredential ? string.IsNullOrEmpty(credential.Password) : string.IsNullOrEmpty(credential?.UserName))
                throw new AuthenticationException("The credentials give no user name or access token.");
            return new LocalEWSClient(LocalEWSClient.ServerRoot(), credential.UserName);
        }

        public static IEWSClient GetEWSClient(string url, string user, string password)
        {
            return GetEWSClient(url, new NetworkCredential(user, password));
        }
    }

    /// <summary>The client over the local folder tree.</summary>
    internal sealed class LocalEWSClient : IEWSClient
    {
        internal const string Inbox = "Inbox";
        internal const string DeletedItems = "Deleted Items";
        internal const string Drafts = "Drafts";
        internal const string SentItems = "Sent Items";
        internal const string Outbox = "Outbox";
        internal const string Calendar = "Calendar";
        internal const string Contacts = "Contacts";
        internal const string Tasks = "Tasks";
        internal const string Notes = "Notes";
        internal const string Journal = "Journal";
        internal const string JunkEmail = "Junk E-mail";

        private static readonly string[] WellKnownFolders =
        {
            Inbox, DeletedItems, Drafts, SentItems, Outbox, Calendar, Contacts, Tasks, Notes, Journal, JunkEmail
        };

        // Stands for '/' in a folder name that is to stay one folder.
        private const char SlashReplacement = '\u2215';

        private static readonly StringComparison PathComparison =
            Path.DirectorySeparatorChar == '\\' ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;

        private readonly string root;

        internal LocalEWSClient(string root, string user)
        {
            this.root = Path.GetFullPath(root).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            Directory.CreateDirectory(this.root);
            // The signed-in user's own mailbox always exists; an OAuth token names none.
            if (user.Length > 0)
                Directory.CreateDirectory(Path.Combine(this.root, MailboxName(user)));
        }

        internal static string ServerRoot()
        {
            string root = Environment.GetEnvironmentVariable("WLM_EWS_ROOT");
            return string.IsNullOrEmpty(root) ? Path.Combine(Path.GetTempPath(), "wlm-ews") : root;
        }

        public bool UseSlashAsFolderSeparator { get; set; }

        public ExchangeMailboxInfo GetMailboxInfo(string mailbox)
        {
            string mailboxRoot = Path.Combine(root, MailboxName(mailbox));
            Directory.CreateDirectory(mailboxRoot);
            return new ExchangeMailboxInfo
            {
                RootUri = mailboxRoot,
                InboxUri = Path.Combine(mailboxRoot, Inbox),
                DeletedItemsUri = Path.Combine(mailboxRoot, DeletedItems),
                DraftsUri = Path.Combine(mailboxRoot, Drafts),
                SentItemsUri = Path.Combine(mailboxRoot, SentItems),
                OutboxUri = Path.Combine(mailboxRoot, Outbox),
                CalendarUri = Path.Combine(mailboxRoot, Calendar),
                ContactsUri = Path.Combine(mailboxRoot, Contacts),
                TasksUri = Path.Combine(mailboxRoot, Tasks),
                NotesUri = Path.Combine(mailboxRoot, Notes),
                JournalUri = Path.Combine(mailboxRoot, Journal),
                JunkeMailsUri = Path.Combine(mailboxRoot, JunkEmail)
            };
        }

        public ExchangeFolderInfo GetFolderInfo(string folderUri)
        {
            return Describe(OpenFolder(folderUri));
        }

        public bool FolderExists(string parentFolderUri, string folderName, out ExchangeFolderInfo folderInfo)
        {
            string path = OpenFolder(parentFolderUri);
            foreach (string level in Levels(folderName))
                path = Path.Combine(path, level);
            folderInfo = Directory.Exists(path) ? Describe(path) : null;
            return folderInfo != null;
        }

        public ExchangeFolderInfo CreateFolder(string parentFolderUri, string folderName)
        {
            string path = OpenFolder(parentFolderUri);
            foreach (string level in Levels(folderName))
            {
                path = Path.Combine(path, level);
                Directory.CreateDirectory(path);
            }
            return Describe(path);
        }

        /// <summary>Folders of every kind are plain directories here; the type changes nothing on disk.</summary>
        public ExchangeFolderInfo CreateFolder(string parentFolderUri, string folderName, ExchangeFolderType folderType)
        {
            return CreateFolder(parentFolderUri, folderName);
        }

        /// <summary>
        /// Acts for another mailbox, which must exist on this server. Folder URIs name their mailbox,
        /// so nothing else changes.
        /// </summary>
        public void ImpersonateUser(ItemChoice choice, string mailbox)
        {
            if (!Directory.Exists(Path.Combine(root, MailboxName(mailbox))))
                throw new InvalidOperationException("The mailbox '" + mailbox + "' does not exist on this server.");
        }

        public Contact[] GetMailboxes()
        {
            return Directory.GetDirectories(root)
                .Select(Path.GetFileName)
                .OrderBy(name => name, StringComparer.OrdinalIgnoreCase)
                .Select(name => new Contact
                {
                    DisplayName = name,
                    EmailAddresses = new List<MailAddress> { new MailAddress(name) }
                })
                .ToArray();
        }

        /// <summary>Saves the message as a new .eml file in the folder, named by the time and a GUID.</summary>
        public void AppendMessage(string folderUri, MailMessage message)
        {
            string name = DateTime.UtcNow.ToString("yyyyMMddHHmmssfff") + "-" + Guid.NewGuid().ToString("N") + ".eml";
            message.Save(Path.Combine(OpenFolder(folderUri), name));
        }

        /// <summary>Nothing is held open between calls, so there is nothing to release.</summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// The directory of a folder URI inside some mailbox. A missing well-known folder of an existing
        /// mailbox is created; any other missing folder, or a URI outside the mailboxes, throws.
        /// </summary>
        private string OpenFolder(string folderUri)
        {
            string path = Path.GetFullPath(folderUri).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            if (!path.StartsWith(root + Path.DirectorySeparatorChar, PathComparison))
                throw new ArgumentException("'" + folderUri + "' is outside this server's mailboxes.", nameof(folderUri));

            if (!Directory.Exists(path))
            {
                string parent = Path.GetDirectoryName(path);
                bool wellKnown = string.Equals(Path.GetDirectoryName(parent), root, PathComparison)
                    && Directory.Exists(parent)
                    && WellKnownFolders.Contains(Path.GetFileName(path), StringComparer.OrdinalIgnoreCase);
                if (!wellKnown)
                    throw new DirectoryNotFoundException("The folder '" + folderUri + "' does not exist.");
                Directory.CreateDirectory(path);
            }
            return path;
        }

        /// <summary>
        /// The folder name of a mailbox: an existing mailbox folder whose name differs only in case
        /// (addresses are not case-sensitive), else the address made safe as a directory name.
        /// </summary>
        private string MailboxName(string address)
        {
            string name = SafeName(address.Trim());
            string existing = Directory.GetDirectories(root)
                .Select(Path.GetFileName)
                .Where(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase))
                .OrderBy(n => string.Equals(n, name, StringComparison.Ordinal) ? 0 : 1)
                .FirstOrDefault();
            return existing ?? name;
        }

        /// <summary>The folder levels a name stands for, each made safe as a directory name.</summary>
        private IEnumerable<string> Levels(string folderName)
        {
            string[] levels = UseSlashAsFolderSeparator
                ? folderName.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries)
                : new[] { folderName };
            return levels.Select(SafeName).ToArray();
        }

        /// <summary>A name made legal as one directory name ('/' and other illegal characters replaced).</summary>
        private static string SafeName(string name)
        {
            char[] invalid = Path.GetInvalidFileNameChars();
            char[] chars = name.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                if (chars[i] == '/')
                    chars[i] = SlashReplacement;
                else if (chars[i] == '\\' || invalid.Contains(chars[i]))
                    chars[i] = '_';
            }
            string safe = new string(chars);
            if (safe.Trim().Length == 0 || safe.Trim('.').Length == 0)
                safe = safe.Replace('.', '_').Replace(' ', '_');
            return safe.Length == 0 ? "_" : safe;
        }

        private static ExchangeFolderInfo Describe(string path)
        {
            return new ExchangeFolderInfo { Uri = path };
        }
    }
}
