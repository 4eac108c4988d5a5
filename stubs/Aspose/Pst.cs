// Stand-in for Aspose.Email's personal storage (PersonalStorage, FolderInfo, MessageInfo).
// It is not Outlook's PST format: the store is a plain zip file of folders (directory entries)
// holding numbered .eml files, with a marker entry that says what the file is.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace Aspose.Email.Storage.Pst
{
    public class PersonalStorage : IDisposable
    {
        internal const string MarkerName = ".wlm-store";
        private const string MarkerText =
            "WLM plain message store: a zip of folders of .eml files. This is not an Outlook PST file.\n";

        private FileStream file;
        private ZipArchive archive;

        public FolderInfo RootFolder { get; private set; }

        /// <summary>The archive: open for writing after Create, for reading after FromFile.</summary>
        internal ZipArchive Archive => archive;

        /// <summary>A new, empty store at the path; any file already there is replaced.</summary>
        public static PersonalStorage Create(string path)
        {
            var store = new PersonalStorage();
            store.file = new FileStream(path, FileMode.Create, FileAccess.ReadWrite, FileShare.None);
            store.archive = new ZipArchive(store.file, ZipArchiveMode.Create, true, Encoding.UTF8);
            ZipArchiveEntry marker = store.archive.CreateEntry(MarkerName);
            using (var writer = new StreamWriter(marker.Open(), new UTF8Encoding(false)))
                writer.Write(MarkerText);
            store.RootFolder = new FolderInfo(store, string.Empty, string.Empty);
            return store;
        }

        /// <summary>Opens a store written by Create; any other file throws.</summary>
        public static PersonalStorage FromFile(string path)
        {
            var store = new PersonalStorage();
            store.file = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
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
                if (store.archive.GetEntry(MarkerName) == null)
                    throw new InvalidDataException("'" + path + "' is not a message store.");
                store.RootFolder = new FolderInfo(store, string.Empty, string.Empty);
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
            Close();
        }
    }

    public class FolderInfo
    {
        private readonly PersonalStorage store;
        private readonly List<FolderInfo> subFolders = new List<FolderInfo>();
        private readonly List<MessageInfo> messages = new List<MessageInfo>();
        private long lastNumber;

        internal FolderInfo(PersonalStorage store, string displayName, string entryPath)
        {
            this.store = store;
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
            FolderInfo existing = Child(name, false);
            if (existing != null)
                return existing;
            FolderInfo folder = Child(name, true);
            // A directory entry keeps the folder even while it holds no messages. No entry lies under
            // this path yet, or the folder would have been found above.
            store.Archive.CreateEntry(folder.EntryPath);
            return folder;
        }

        public void AddMessage(MailMessage message)
        {
            long number = lastNumber + 1;
            string entryName = EntryPath + number.ToString("D8") + ".eml";
            ZipArchiveEntry entry = store.Archive.CreateEntry(entryName, CompressionLevel.Optimal);
            using (Stream stream = entry.Open())
                message.Save(stream);
            lastNumber = number;
            messages.Add(new MessageInfo(entryName));
        }

        /// <summary>The folder's messages, in the order they were added.</summary>
        public MessageInfo[] GetContents()
        {
            return messages.ToArray();
        }

        public MailMessage ExtractMessage(MessageInfo info)
        {
            ZipArchiveEntry entry = store.Archive.GetEntry(info.EntryName);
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
                folder = new FolderInfo(store, name, EntryPath + PersonalStorage.Escape(name) + "/");
                subFolders.Add(folder);
            }
            return folder;
        }

        /// <summary>Records a message read from the archive.</summary>
        internal void Load(string entryName, long number)
        {
            messages.Add(new MessageInfo(entryName));
            if (number != long.MaxValue && number > lastNumber)
                lastNumber = number;
        }
    }

    public class MessageInfo
    {
        internal MessageInfo(string entryName)
        {
            EntryName = entryName;
        }

        internal string EntryName { get; }
    }
}
