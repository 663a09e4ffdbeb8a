// Replaces Aspose.Email.Storage.Pst (PersonalStorage, FolderInfo, MessageStore, FileFormatVersion, StandardIpmFolder)
// for this program. No package here writes Outlook PST files, so this is a plain stand-in: the "PST" at the chosen
// path is a ZIP archive (System.IO.Compression) written as folders and messages are added and closed on Dispose.
// Layout: each folder is a directory entry "<folder path>/" (names below the root joined by '/'), each message
// an entry "<folder path>/<n>.eml" (n = 1, 2, ... per folder; messages of the root folder are "<n>.eml") holding
// the message as MIME, and "store.txt" holds the display name given to Store.ChangeDisplayName.
// A test can read it back with new ZipArchive(File.OpenRead(path)).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using Aspose.Email.Mapi;

namespace Aspose.Email.Storage.Pst
{
    public enum FileFormatVersion
    {
        Unicode
    }

    public enum StandardIpmFolder
    {
        Unspecified
    }

    public class MessageStore
    {
        internal MessageStore()
        {
        }

        internal string DisplayName { get; private set; }

        public void ChangeDisplayName(string displayName)
        {
            DisplayName = displayName;
        }
    }

    public sealed class PersonalStorage : IDisposable
    {
        private readonly ZipArchive archive;
        private readonly Dictionary<StandardIpmFolder, FolderInfo> predefined = new Dictionary<StandardIpmFolder, FolderInfo>();
        private bool disposed;

        private PersonalStorage(string path)
        {
            archive = new ZipArchive(new FileStream(path, FileMode.Create, FileAccess.ReadWrite), ZipArchiveMode.Create);
            RootFolder = new FolderInfo(this, string.Empty);
        }

        public static PersonalStorage Create(string path, FileFormatVersion version)
        {
            return new PersonalStorage(path);
        }

        public FolderInfo RootFolder { get; }

        public MessageStore Store { get; } = new MessageStore();

        // A folder under the root; the first folder made for a kind is the one GetPredefinedFolder returns for it.
        public FolderInfo CreatePredefinedFolder(string name, StandardIpmFolder kind)
        {
            FolderInfo folder = RootFolder.AddSubFolder(name);
            if (!predefined.ContainsKey(kind))
            {
                predefined.Add(kind, folder);
            }
            return folder;
        }

        public FolderInfo GetPredefinedFolder(StandardIpmFolder kind)
        {
            FolderInfo folder;
            return predefined.TryGetValue(kind, out folder) ? folder : null;
        }

        internal void WriteEntry(string name, byte[] content)
        {
            using (Stream stream = archive.CreateEntry(name).Open())
            {
                stream.Write(content, 0, content.Length);
            }
        }

        public void Dispose()
        {
            if (disposed)
            {
                return;
            }
            disposed = true;
            if (!string.IsNullOrEmpty(Store.DisplayName))
            {
                WriteEntry("store.txt", Encoding.UTF8.GetBytes(Store.DisplayName));
            }
            archive.Dispose();
        }
    }

    public class FolderInfo
    {
        private readonly PersonalStorage storage;
        private readonly string path;
        private readonly Dictionary<string, FolderInfo> subFolders = new Dictionary<string, FolderInfo>(StringComparer.OrdinalIgnoreCase);
        private int messageCount;

        internal FolderInfo(PersonalStorage storage, string path)
        {
            this.storage = storage;
            this.path = path;
        }

        // Returns the subfolder of that name, made (and written as a directory entry) if it is not there yet.
        public FolderInfo AddSubFolder(string name)
        {
            string cleanName = name.Replace('/', '_').Replace('\\', '_');
            FolderInfo folder = GetSubFolder(cleanName);
            if (folder == null)
            {
                folder = new FolderInfo(storage, path + cleanName + "/");
                storage.WriteEntry(folder.path, new byte[0]);
                subFolders.Add(cleanName, folder);
            }
            return folder;
        }

        public FolderInfo GetSubFolder(string name)
        {
            FolderInfo folder;
            return subFolders.TryGetValue(name, out folder) ? folder : null;
        }

        // Writes the message as "<folder path>/<n>.eml" and returns that entry name.
        public string AddMessage(MapiMessage message)
        {
            messageCount++;
            string entryName = path + messageCount + ".eml";
            using (var stream = new MemoryStream())
            {
                message.ToMailMessage(null).Mime.WriteTo(stream);
                storage.WriteEntry(entryName, stream.ToArray());
            }
            return entryName;
        }
    }
}
