// Stand-in for Aspose.Email's personal storage (PersonalStorage, FolderInfo, MessageInfo).
// It is not Outlook's PST format: the store is a plain zip file of folders (directory entries)
// holding numbered .eml files, with a marker entry that says what the file is.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using MimeKit;

namespace Aspose.Email.Storage.Pst
{
    public class PersonalStorage : IDisposable
    {
        internal const string MarkerName = ".wlm-store";
        private const string MarkerText =
            "WLM plain message store: a zip of folders of .eml files. This is not an Outlook PST file.\n";

        private readonly string path;
        private FileStream file;
        private ZipArchive archive;
        private ZipArchiveMode mode;
        private bool disposed;

        private PersonalStorage(string path)
        {
            this.path = path;
        }

        public FolderInfo RootFolder { get; private set; }

        /// <summary>A new, empty store at the path; any file already there is replaced.</summary>
        public static PersonalStorage Create(string path)
        {
            if (string.IsNullOrEmpty(path))
                throw new ArgumentException("No store path was given.", nameof(path));
            string fullPath = Path.GetFullPath(path);
            var store = new PersonalStorage(fullPath);
            store.file = new FileStream(fullPath, FileMode.Create, FileAccess.ReadWrite, FileShare.None);
            store.archive = new ZipArchive(store.file, ZipArchiveMode.Create, true, Encoding.UTF8);
            store.mode = ZipArchiveMode.Create;
            ZipArchiveEntry marker = store.archive.CreateEntry(MarkerName);
            using (var writer = new StreamWriter(marker.Open(), new UTF8Encoding(false)))
                writer.Write(MarkerText);
            store.RootFolder = new FolderInfo(store, null, string.Empty, string.Empty);
            return store;
        }

        /// <summary>Opens a store written by Create; any other file throws.</summary>
        public static PersonalStorage FromFile(string path)
        {
            if (string.IsNullOrEmpty(path))
                throw new ArgumentException("No store path was given.", nameof(path));
            string fullPath = Path.GetFullPath(path);
            var store = new PersonalStorage(fullPath);
            store.file = new FileStream(fullPath, FileMode.Open, FileAccess.Read, FileShare.Read);
            try
            {
                try
                {
                    store.archive = new ZipArchive(store.file, ZipArchiveMode.Read, true, Encoding.UTF8);
                }
                catch (InvalidDataException e)
                {
                    throw new InvalidDataException("'" + path + "' is not a message store.", e);
                }
                store.mode = ZipArchiveMode.Read;
                if (store.archive.GetEntry(MarkerName) == null)
                    throw new InvalidDataException("'" + path + "' is not a message store.");
                store.RootFolder = new FolderInfo(store, null, string.Empty, string.Empty);
                store.LoadTree();
                return store;
            }
            catch
            {
                store.Close();
                throw;
            }
        }

        /// <summary>Builds the folder tree from the archive's entries.</summary>
        private void LoadTree()
        {
            var messages = new List<KeyValuePair<FolderInfo, ZipArchiveEntry>>();
            foreach (ZipArchiveEntry entry in archive.Entries)
            {
                string name = entry.FullName.Replace('\\', '/');
                if (name == MarkerName)
                    continue;
                bool isFolder = name.EndsWith("/", StringComparison.Ordinal);
                string[] parts = name.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                int folderLevels = isFolder ? parts.Length : parts.Length - 1;
                FolderInfo folder = RootFolder;
                for (int i = 0; i < folderLevels; i++)
                    folder = folder.Child(Unescape(parts[i]), true);
                if (!isFolder && parts.Length > 0 && name.EndsWith(".eml", StringComparison.OrdinalIgnoreCase))
                    messages.Add(new KeyValuePair<FolderInfo, ZipArchiveEntry>(folder, entry));
            }
            // Messages are numbered in the order they were added.
            foreach (var pair in messages.OrderBy(p => Number(p.Value.Name)).ThenBy(p => p.Value.Name, StringComparer.Ordinal))
                pair.Key.Load(pair.Value.FullName, Number(pair.Value.Name));
        }

        private static long Number(string fileName)
        {
            return long.TryParse(Path.GetFileNameWithoutExtension(fileName), out long number) ? number : long.MaxValue;
        }

        /// <summary>A folder name made into one zip path segment ('%', '/' and '\' escaped).</summary>
        internal static string Escape(string name)
        {
            return name.Replace("%", "%25").Replace("/", "%2F").Replace("\\", "%5C");
        }

        private static string Unescape(string segment)
        {
            return Uri.UnescapeDataString(segment);
        }

        /// <summary>The archive, reopened if need be so that it can be written to.</summary>
        internal ZipArchive ForWriting()
        {
            CheckOpen();
            if (mode == ZipArchiveMode.Read)
                Reopen(ZipArchiveMode.Update);
            return archive;
        }

        /// <summary>The archive, reopened if need be so that it can be read from.</summary>
        internal ZipArchive ForReading()
        {
            CheckOpen();
            if (mode == ZipArchiveMode.Create)
                Reopen(ZipArchiveMode.Update);
            return archive;
        }

        private void Reopen(ZipArchiveMode newMode)
        {
            Close();
            file = new FileStream(path, FileMode.Open,
                newMode == ZipArchiveMode.Read ? FileAccess.Read : FileAccess.ReadWrite,
                newMode == ZipArchiveMode.Read ? FileShare.Read : FileShare.None);
            archive = new ZipArchive(file, newMode, true, Encoding.UTF8);
            mode = newMode;
        }

        private void CheckOpen()
        {
            if (disposed)
                throw new ObjectDisposedException(nameof(PersonalStorage));
        }

        private void Close()
        {
            try
            {
                archive?.Dispose();
            }
            finally
            {
                archive = null;
                file?.Dispose();
                file = null;
            }
        }

        /// <summary>Writes out everything added and closes the file.</summary>
        public void Dispose()
        {
            if (disposed)
                return;
            disposed = true;
            Close();
        }
    }

    public class FolderInfo
    {
        private readonly PersonalStorage store;
        private readonly FolderInfo parent;
        private readonly List<FolderInfo> subFolders = new List<FolderInfo>();
        private readonly List<MessageInfo> messages = new List<MessageInfo>();
        private long lastNumber;

        internal FolderInfo(PersonalStorage store, FolderInfo parent, string displayName, string entryPath)
        {
            this.store = store;
            this.parent = parent;
            DisplayName = displayName;
            EntryPath = entryPath;
        }

        public string DisplayName { get; }

        /// <summary>The folder's path in the archive: empty for the root, else ending in '/'.</summary>
        internal string EntryPath { get; }

        public FolderInfo[] GetSubFolders()
        {
            return subFolders.ToArray();
        }

        /// <summary>A new sub-folder, or the one of that name (any case) if it is already there.</summary>
        public FolderInfo AddSubFolder(string name)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentException("The folder name is empty.", nameof(name));
            FolderInfo existing = Child(name, false);
            if (existing != null)
                return existing;
            ZipArchive archive = store.ForWriting();
            FolderInfo folder = Child(name, true);
            // A directory entry keeps the folder even while it holds no messages. No entry lies under
            // this path yet, or the folder would have been found above.
            archive.CreateEntry(folder.EntryPath);
            return folder;
        }

        public void AddMessage(MailMessage message)
        {
            if (message == null)
                throw new ArgumentNullException(nameof(message));
            ZipArchive archive = store.ForWriting();
            long number = lastNumber + 1;
            string entryName = EntryPath + number.ToString("D8") + ".eml";
            ZipArchiveEntry entry = archive.CreateEntry(entryName, CompressionLevel.Optimal);
            using (Stream stream = entry.Open())
                message.Save(stream);
            lastNumber = number;
            messages.Add(new MessageInfo(entryName, message.Subject));
        }

        /// <summary>The folder's messages, in the order they were added.</summary>
        public MessageInfo[] GetContents()
        {
            foreach (MessageInfo info in messages.Where(m => m.Subject == null))
            {
                ZipArchiveEntry entry = store.ForReading().GetEntry(info.EntryName);
                if (entry == null)
                    throw new InvalidDataException("The message '" + info.EntryName + "' is missing from the store.");
                using (Stream stream = entry.Open())
                    info.Subject = HeaderList.Load(stream)["Subject"] ?? string.Empty;
            }
            return messages.ToArray();
        }

        public MailMessage ExtractMessage(MessageInfo info)
        {
            if (info == null)
                throw new ArgumentNullException(nameof(info));
            if (!messages.Contains(info))
                throw new ArgumentException("The message is not in the folder '" + DisplayName + "'.", nameof(info));
            ZipArchiveEntry entry = store.ForReading().GetEntry(info.EntryName);
            if (entry == null)
                throw new InvalidDataException("The message '" + info.EntryName + "' is missing from the store.");
            // The entry's stream is copied out so the message does not depend on the archive staying open.
            var buffer = new MemoryStream();
            using (Stream stream = entry.Open())
                stream.CopyTo(buffer);
            buffer.Position = 0;
            return MailMessage.Load(buffer);
        }

        /// <summary>The sub-folder of that name (any case); made in memory only if create is set.</summary>
        internal FolderInfo Child(string name, bool create)
        {
            FolderInfo folder = subFolders.FirstOrDefault(f => string.Equals(f.DisplayName, name, StringComparison.OrdinalIgnoreCase));
            if (folder == null && create)
            {
                folder = new FolderInfo(store, this, name, EntryPath + PersonalStorage.Escape(name) + "/");
                subFolders.Add(folder);
            }
            return folder;
        }

        /// <summary>Records a message read from the archive; its subject is read when first asked for.</summary>
        internal void Load(string entryName, long number)
        {
            messages.Add(new MessageInfo(entryName, null));
            if (number != long.MaxValue && number > lastNumber)
                lastNumber = number;
        }
    }

    public class MessageInfo
    {
        internal MessageInfo(string entryName, string subject)
        {
            EntryName = entryName;
            Subject = subject;
        }

        public string Subject { get; internal set; }

        internal string EntryName { get; }
    }
}
