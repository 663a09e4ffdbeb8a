// Replaces MailBee.NET's IMAP classes for this program; hands on to MailKit.
// Like MailBee with its default settings, each method returns true on success and throws on failure.

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using MailKit;
using MailKit.Security;
using MailBee.Mime;

namespace MailBee.ImapMail
{
    public class Imap
    {
        private readonly MailKit.Net.Imap.ImapClient client = new MailKit.Net.Imap.ImapClient();
        private readonly Logger log = new Logger();

        private static readonly Dictionary<string, MessageFlags> SystemFlags = new Dictionary<string, MessageFlags>(StringComparer.OrdinalIgnoreCase)
        {
            { "\\Answered", MessageFlags.Answered },
            { "\\Flagged", MessageFlags.Flagged },
            { "\\Deleted", MessageFlags.Deleted },
            { "\\Seen", MessageFlags.Seen },
            { "\\Draft", MessageFlags.Draft }
        };

        public Imap()
        {
            // Accept the server's certificate, whoever issued it.
            client.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => true;
        }

        public Logger Log
        {
            get { return log; }
        }

        public bool IsConnected
        {
            get { return client.IsConnected; }
        }

        // Port 993 starts with SSL; other ports upgrade with STARTTLS when the server offers it.
        public bool Connect(string host, int port = 143)
        {
            client.Connect(host, port, SecureSocketOptions.Auto);
            return true;
        }

        public bool Login(string userName, string password)
        {
            client.Authenticate(userName, password);
            return true;
        }

        public bool Disconnect()
        {
            client.Disconnect(true);
            return true;
        }

        public bool SelectFolder(string folderName)
        {
            client.GetFolder(folderName).Open(FolderAccess.ReadWrite);
            return true;
        }

        // Creates a folder by its full name; a parent named in it must already exist.
        public bool CreateFolder(string folderName)
        {
            IMailFolder root = client.GetFolder(client.PersonalNamespaces[0]);
            int last = folderName.LastIndexOf(root.DirectorySeparator);
            if (last < 0)
            {
                root.Create(folderName, true);
            }
            else
            {
                client.GetFolder(folderName.Substring(0, last)).Create(folderName.Substring(last + 1), true);
            }
            return true;
        }

        // Lists the folders whose full names match the IMAP LIST pattern ('*' matches anything,
        // '%' anything but the separator), under parentFolderName when one is given.
        public FolderCollection DownloadFolders(bool subscribedOnly, string parentFolderName, string pattern)
        {
            FolderNamespace personal = client.PersonalNamespaces[0];
            string separator = personal.DirectorySeparator.ToString();
            string fullPattern = string.IsNullOrEmpty(parentFolderName) ? pattern : parentFolderName + separator + pattern;
            string regex = "^" + Regex.Escape(fullPattern).Replace(@"\*", ".*").Replace("%", "[^" + Regex.Escape(separator) + "]*") + "$";
            List<string> names = client.GetFolders(personal, subscribedOnly)
                .Select(folder => folder.FullName)
                .Where(name => Regex.IsMatch(name, regex))
                .ToList();
            return new FolderCollection(names);
        }

        // Appends the message to the folder with the given flags (as SystemFlagsToString writes them)
        // and date (DateTime.MinValue leaves the date to the server).
        public bool UploadMessage(MailMessage message, string folderName, string flags, DateTime dateTimeForMessage)
        {
            MessageFlags systemFlags = MessageFlags.None;
            List<string> keywords = new List<string>();
            foreach (string flag in (flags ?? string.Empty).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                MessageFlags systemFlag;
                if (SystemFlags.TryGetValue(flag, out systemFlag))
                {
                    systemFlags |= systemFlag;
                }
                else
                {
                    keywords.Add(flag);
                }
            }
            AppendRequest request = new AppendRequest(message.Message, systemFlags, keywords);
            if (dateTimeForMessage != DateTime.MinValue)
            {
                request.InternalDate = new DateTimeOffset(dateTimeForMessage);
            }
            client.GetFolder(folderName).Append(request);
            return true;
        }
    }

    // The full names of the folders DownloadFolders found.
    public class FolderCollection : ReadOnlyCollection<string>
    {
        public FolderCollection(IList<string> names)
            : base(names)
        {
        }
    }

    [Flags]
    public enum SystemMessageFlags
    {
        None = 0,
        Answered = 1,
        Flagged = 2,
        Deleted = 4,
        Seen = 8,
        Draft = 16
    }

    public static class MessageFlagSet
    {
        // Writes the flags as IMAP does, e.g. "\Seen \Flagged".
        public static string SystemFlagsToString(SystemMessageFlags flags)
        {
            return string.Join(" ", Enum.GetValues(typeof(SystemMessageFlags))
                .Cast<SystemMessageFlags>()
                .Where(flag => flag != SystemMessageFlags.None && (flags & flag) == flag)
                .Select(flag => "\\" + flag));
        }
    }
}
