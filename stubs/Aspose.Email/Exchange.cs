// Replaces Aspose.Email.Clients.Exchange (ExchangeMailboxInfo, ExchangeFolderInfo, ItemChoice), Aspose.Email.Clients
// (OAuthNetworkCredential), Aspose.Email.Clients.Exchange.WebService (IEWSClient, EWSClient) and
// Aspose.Email.PersonalInfo (Contact) for this program. No Exchange server can be had, so this is a small working replacement that keeps mailboxes on disk:
// - the root directory is the environment variable MSGDR_EXCHANGE_ROOT, else "ExchangeMailboxes" in the user's
//   profile folder; GetEWSClient fails when it does not exist (the "server" is unreachable);
// - each subdirectory of the root is a mailbox, named by the user's SMTP address or user name (matched ignoring case);
//   GetMailboxInfo, ImpersonateUser fail when there is no such directory; GetMailboxes lists them as Contacts;
// - folders are directories; a folder Uri is "<mailbox>/<folder>/<subfolder>..." (the mailbox's RootUri is
//   "<mailbox>"); the standard folders Inbox, Sent Items, Drafts, Deleted Items, Outbox, Journal, Notes and Tasks
//   sit at the top of each mailbox and are made by GetMailboxInfo when missing;
// - AppendMessage writes the message as "<n>.eml" (n = 1, 2, ...) into the folder and returns "<folder Uri>/<n>.eml";
//   SetReadFlag(id, true) adds "<n>.eml" as a line of the file "read.txt" in that folder, (id, false) takes it out;
// - credentials: a NetworkCredential needs a user name (its password is not checked), an OAuthNetworkCredential a
//   non-empty access token; anything else is refused.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Aspose.Email.Clients;
using Aspose.Email.Clients.Exchange;
using Aspose.Email.PersonalInfo;

namespace Aspose.Email.PersonalInfo
{
    public class Contact
    {
        internal Contact(string displayName, MailAddressCollection emailAddresses)
        {
            DisplayName = displayName;
            EmailAddresses = emailAddresses;
        }

        public string DisplayName { get; }

        public MailAddressCollection EmailAddresses { get; }
    }
}

namespace Aspose.Email.Clients
{
    public class OAuthNetworkCredential : NetworkCredential
    {
        public OAuthNetworkCredential(string accessToken)
        {
            AccessToken = accessToken ?? string.Empty;
        }

        internal string AccessToken { get; }
    }
}

namespace Aspose.Email.Clients.Exchange
{
    public enum ItemChoice
    {
        SmtpAddress
    }

    public class ExchangeMailboxInfo
    {
        internal ExchangeMailboxInfo(string mailbox)
        {
            RootUri = mailbox;
        }

        public string RootUri { get; }

        public string InboxUri => RootUri + "/Inbox";

        public string SentItemsUri => RootUri + "/Sent Items";

        public string DraftsUri => RootUri + "/Drafts";

        public string DeletedItemsUri => RootUri + "/Deleted Items";

        public string OutboxUri => RootUri + "/Outbox";

        public string JournalUri => RootUri + "/Journal";

        public string NotesUri => RootUri + "/Notes";

        public string TasksUri => RootUri + "/Tasks";

        internal string[] StandardFolderUris => new[] { InboxUri, SentItemsUri, DraftsUri, DeletedItemsUri, OutboxUri, JournalUri, NotesUri, TasksUri };
    }

    public class ExchangeFolderInfo
    {
        public ExchangeFolderInfo()
        {
        }

        internal ExchangeFolderInfo(string uri)
        {
            Uri = uri;
        }

        public string Uri { get; }
    }
}

namespace Aspose.Email.Clients.Exchange.WebService
{
    public interface IEWSClient : IDisposable
    {
        // True: '/' as well as '\' separates levels in folder names given to FolderExists and CreateFolder; false: only '\'.
        bool UseSlashAsFolderSeparator { get; set; }

        ExchangeMailboxInfo GetMailboxInfo();

        ExchangeMailboxInfo GetMailboxInfo(string mailbox);

        ExchangeFolderInfo GetFolderInfo(string folderUri);

        bool FolderExists(string parentFolderUri, string folderName, out ExchangeFolderInfo folder);

        ExchangeFolderInfo CreateFolder(string parentFolderUri, string folderName);

        string AppendMessage(string folderUri, MailMessage message);

        void SetReadFlag(string messageUri, bool isRead);

        Contact[] GetMailboxes();

        void ImpersonateUser(ItemChoice idType, string address);
    }

    public static class EWSClient
    {
        public static IEWSClient GetEWSClient(string url, ICredentials credentials)
        {
            string userName;
            if (credentials is OAuthNetworkCredential oauth)
            {
                if (oauth.AccessToken.Length == 0)
                {
                    throw new UnauthorizedAccessException("The access token is empty.");
                }
                userName = null;
            }
            else if (credentials is NetworkCredential network && !string.IsNullOrEmpty(network.UserName))
            {
                userName = network.UserName.Trim();
            }
            else
            {
                throw new UnauthorizedAccessException("A user name or an access token is needed to sign in.");
            }
            string root = Environment.GetEnvironmentVariable("MSGDR_EXCHANGE_ROOT");
            if (string.IsNullOrEmpty(root))
            {
                root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "ExchangeMailboxes");
            }
            if (!Directory.Exists(root))
            {
                throw new WebException("No mailbox store at " + root + " (set MSGDR_EXCHANGE_ROOT).");
            }
            return new DirectoryEwsClient(root, userName);
        }

        public static IEWSClient GetEWSClient(string url, string userName, string password)
        {
            return GetEWSClient(url, new NetworkCredential(userName, password));
        }

        public static IEWSClient GetEWSClient(string url, string userName, string password, string domain)
        {
            return GetEWSClient(url, new NetworkCredential(userName, password, domain));
        }
    }

    internal sealed class DirectoryEwsClient : IEWSClient
    {
        private const string ReadListName = "read.txt";
        private readonly string root;
        private string mailbox;

        internal DirectoryEwsClient(string root, string userName)
        {
            this.root = root;
            mailbox = userName;
        }

        public bool UseSlashAsFolderSeparator { get; set; }

        // The signed-in (or impersonated) user's mailbox.
        public ExchangeMailboxInfo GetMailboxInfo()
        {
            if (mailbox == null)
            {
                throw new InvalidOperationException("No user is known: name the mailbox or impersonate a user.");
            }
            return GetMailboxInfo(mailbox);
        }

        public ExchangeMailboxInfo GetMailboxInfo(string mailboxName)
        {
            var info = new ExchangeMailboxInfo(MailboxDirectory(mailboxName));
            foreach (string uri in info.StandardFolderUris)
            {
                Directory.CreateDirectory(Path.Combine(root, uri));
            }
            return info;
        }

        public ExchangeFolderInfo GetFolderInfo(string folderUri)
        {
            ExistingFolderPath(folderUri);
            return new ExchangeFolderInfo(folderUri.TrimEnd('/'));
        }

        public bool FolderExists(string parentFolderUri, string folderName, out ExchangeFolderInfo folder)
        {
            folder = Walk(parentFolderUri, folderName, false);
            return folder != null;
        }

        public ExchangeFolderInfo CreateFolder(string parentFolderUri, string folderName)
        {
            return Walk(parentFolderUri, folderName, true);
        }

        public string AppendMessage(string folderUri, MailMessage message)
        {
            string path = ExistingFolderPath(folderUri);
            int n = Directory.GetFiles(path, "*.eml").Length + 1;
            while (File.Exists(Path.Combine(path, n + ".eml")))
            {
                n++;
            }
            message.Save(Path.Combine(path, n + ".eml"), SaveOptions.DefaultEml);
            return folderUri.TrimEnd('/') + "/" + n + ".eml";
        }

        public void SetReadFlag(string messageUri, bool isRead)
        {
            int slash = messageUri.LastIndexOf('/');
            string path = FolderPath(messageUri.Substring(0, Math.Max(slash, 0)));
            string name = CleanName(messageUri.Substring(slash + 1));
            if (!File.Exists(Path.Combine(path, name)))
            {
                throw new FileNotFoundException("No message " + messageUri);
            }
            string listPath = Path.Combine(path, ReadListName);
            List<string> read = File.Exists(listPath) ? File.ReadAllLines(listPath).ToList() : new List<string>();
            read.Remove(name);
            if (isRead)
            {
                read.Add(name);
            }
            File.WriteAllLines(listPath, read);
        }

        public Contact[] GetMailboxes()
        {
            return Directory.GetDirectories(root).Select(Path.GetFileName).OrderBy(n => n, StringComparer.OrdinalIgnoreCase)
                .Select(n => new Contact(n.Split('@')[0], new MailAddressCollection { new MailAddress(n, null) }))
                .ToArray();
        }

        public void ImpersonateUser(ItemChoice idType, string address)
        {
            mailbox = MailboxDirectory(address);
        }

        public void Dispose()
        {
            // Nothing is held open between calls.
        }

        // The name of the mailbox's directory, matched ignoring case.
        private string MailboxDirectory(string mailboxName)
        {
            string name = ExistingChild(root, (mailboxName ?? string.Empty).Trim());
            if (name == null)
            {
                throw new DirectoryNotFoundException("No mailbox " + mailboxName);
            }
            return name;
        }

        // The directory of a folder Uri; levels are matched ignoring case.
        private string FolderPath(string folderUri)
        {
            string[] levels = folderUri.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            string path = Path.Combine(root, MailboxDirectory(levels.FirstOrDefault()));
            foreach (string level in levels.Skip(1).Select(CleanName))
            {
                path = Path.Combine(path, ExistingChild(path, level) ?? level);
            }
            return path;
        }

        private string ExistingFolderPath(string folderUri)
        {
            string path = FolderPath(folderUri);
            if (!Directory.Exists(path))
            {
                throw new DirectoryNotFoundException("No folder " + folderUri);
            }
            return path;
        }

        // Goes down from the parent folder through the levels of folderName; missing levels are made when create is set,
        // else the answer is null.
        private ExchangeFolderInfo Walk(string parentFolderUri, string folderName, bool create)
        {
            string path = ExistingFolderPath(parentFolderUri);
            string uri = parentFolderUri.TrimEnd('/');
            char[] separators = UseSlashAsFolderSeparator ? new[] { '/', '\\' } : new[] { '\\' };
            foreach (string level in folderName.Split(separators, StringSplitOptions.RemoveEmptyEntries).Select(CleanName).Where(l => l.Length > 0))
            {
                string name = ExistingChild(path, level) ?? level;
                path = Path.Combine(path, name);
                uri += "/" + name;
                if (!Directory.Exists(path))
                {
                    if (!create)
                    {
                        return null;
                    }
                    Directory.CreateDirectory(path);
                }
            }
            return new ExchangeFolderInfo(uri);
        }

        private static string ExistingChild(string path, string name)
        {
            return Directory.Exists(path)
                ? Directory.GetDirectories(path).Select(Path.GetFileName).FirstOrDefault(d => string.Equals(d, name, StringComparison.OrdinalIgnoreCase))
                : null;
        }

        // A folder name that is safe as one directory name.
        private static string CleanName(string name)
        {
            name = MessageParts.SafeFileName(name).Trim();
            return name == "." || name == ".." ? "_" : name;
        }
    }
}
