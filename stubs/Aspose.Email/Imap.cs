// Replaces Aspose.Email.Clients.Imap (ImapClient, ImapFolderInfo) and
// Aspose.Email.Clients.SecurityOptions for this program; hands on to MailKit's ImapClient. It connects on first use
// (SecureSocketOptions.Auto, any server certificate accepted) and logs in; folder names may use '/', '\' or the
// server's own separator between levels; appended messages are marked \Seen and keep their Date as internal date.
using System;
using System.Linq;
using MailKit;
using MailKit.Security;

namespace Aspose.Email.Clients
{
    public enum SecurityOptions
    {
        Auto
    }
}

namespace Aspose.Email.Clients.Imap
{
    public class ImapFolderInfo
    {
        internal ImapFolderInfo(string name, int totalMessageCount)
        {
            Name = name;
            TotalMessageCount = totalMessageCount;
        }

        public string Name { get; }

        public int TotalMessageCount { get; }
    }

    public sealed class ImapClient : IDisposable
    {
        private readonly string host;
        private readonly int port;
        private readonly string userName;
        private readonly string password;
        private MailKit.Net.Imap.ImapClient client;

        public ImapClient(string host, int port, string userName, string password)
        {
            this.host = host;
            this.port = port;
            this.userName = userName;
            this.password = password;
        }

        // Milliseconds allowed for each server operation.
        public int Timeout { get; set; } = 100000;

        public SecurityOptions SecurityOptions { get; set; } = SecurityOptions.Auto;

        public ImapFolderInfo GetFolderInfo(string folderName)
        {
            IMailFolder folder = Folder(folderName, false);
            folder.Status(StatusItems.Count);
            return new ImapFolderInfo(folder.FullName, folder.Count);
        }

        public bool ExistFolder(string folderName)
        {
            try
            {
                Folder(folderName, false);
                return true;
            }
            catch (FolderNotFoundException)
            {
                return false;
            }
        }

        // Makes the folder and any missing folder above it.
        public void CreateFolder(string folderName)
        {
            Folder(folderName, true);
        }

        public void SelectFolder(string folderName)
        {
            Folder(folderName, false).Open(FolderAccess.ReadWrite);
        }

        // Returns the new message's UID on the server, or "" when the server does not report it.
        public string AppendMessage(string folderName, MailMessage message)
        {
            var request = new AppendRequest(message.Mime, MessageFlags.Seen);
            if (message.Date != DateTime.MinValue)
            {
                request.InternalDate = message.Date;
            }
            UniqueId? uid = Folder(folderName, false).Append(request);
            return uid.HasValue ? uid.Value.ToString() : string.Empty;
        }

        // Walks down from the personal namespace (or INBOX) one level at a time, making missing levels when asked to.
        private IMailFolder Folder(string folderName, bool create)
        {
            MailKit.Net.Imap.ImapClient imap = Connected();
            FolderNamespace space = imap.PersonalNamespaces[0];
            string[] names = folderName.Split(new[] { '/', '\\', space.DirectorySeparator }, StringSplitOptions.RemoveEmptyEntries);
            IMailFolder folder = imap.GetFolder(space);
            if (names.Length > 0 && string.Equals(names[0], "INBOX", StringComparison.OrdinalIgnoreCase))
            {
                folder = imap.Inbox;
                names = names.Skip(1).ToArray();
            }
            foreach (string name in names)
            {
                try
                {
                    folder = folder.GetSubfolder(name);
                }
                catch (FolderNotFoundException)
                {
                    if (!create)
                    {
                        throw;
                    }
                    folder = folder.Create(name, true);
                }
            }
            return folder;
        }

        private MailKit.Net.Imap.ImapClient Connected()
        {
            if (client != null && client.IsConnected && client.IsAuthenticated)
            {
                return client;
            }
            client?.Dispose();
            client = new MailKit.Net.Imap.ImapClient
            {
                Timeout = Timeout,
                ServerCertificateValidationCallback = (sender, certificate, chain, errors) => true
            };
            client.Connect(host, port, SecureSocketOptions.Auto);
            client.Authenticate(userName, password);
            return client;
        }

        public void Dispose()
        {
            if (client == null)
            {
                return;
            }
            try
            {
                if (client.IsConnected)
                {
                    client.Disconnect(true);
                }
            }
            catch (Exception)
            {
                // The connection is going away anyway.
            }
            client.Dispose();
            client = null;
        }
    }
}
