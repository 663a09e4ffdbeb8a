/*
 * Runs the IMAP upload job, mode 36, against a local IMAP server and checks the result on the
 * server itself with MailKit. Every test first calls EmptyMailbox, then drives the app through
 * AppDriver, entering the connection fields with Fill inside the job's callback, and finally reads
 * ServerCounts. Connect opens an unencrypted connection with the configured account; each helper
 * opens and closes its own client. All tests share one account, so each one relies on starting
 * from a mailbox holding only an empty INBOX.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MailKit;
using MailKit.Security;
using Xunit;

namespace MSGDuplicatesRemover.Tests
{
    /// <summary>
    /// The IMAP uploads (modes 13, 14, 33-36) against the local Dovecot that tests/imap/start-dovecot.sh starts
    /// (port, user and password from MSGDR_IMAP_PORT/USER/PASSWORD, defaults as in that script); only mode 36,
    /// whose server is typed in, is run here: the other modes' fixed hosts are on the Internet.
    /// </summary>
    public class ImapUploadTests
    {
        /// <summary>
        /// Each setting falls back to a fixed default when its environment variable is unset.
        /// </summary>
        private static readonly string Port = Environment.GetEnvironmentVariable("MSGDR_IMAP_PORT") ?? "10143";
        private static readonly string User = Environment.GetEnvironmentVariable("MSGDR_IMAP_USER") ?? "tester";
        private static readonly string Password = Environment.GetEnvironmentVariable("MSGDR_IMAP_PASSWORD") ?? "secret";

        [Fact]
        public void Mode36UploadsEveryCheckedFolderUnderTheTargetFolder()
        {
            EmptyMailbox();
            using (AppDriver app = new AppDriver())
            {
                app.WriteSampleMailbox();
                app.OpenOptionsPage(app.Source);
                // The last argument false leaves plainImapCheckBox unticked.
                app.RunJob(36, () => Fill(app, User, Password, "127.0.0.1", Port, false));

                // Exactly one message may start with S(25098); Single fails on none or several.
                string done = app.Messages.Single(text => text.StartsWith(AppDriver.S(25098)));
                // The target folder's name is whatever follows the S(25098) + S(26337) prefix in
                // that message.
                string target = done.Substring((AppDriver.S(25098) + AppDriver.S(26337)).Length);
                Assert.StartsWith(AppDriver.S(3192) + " ", target);
                Dictionary<string, int> counts = ServerCounts();
                // The target itself holds no messages; its subfolders mirror the sample, three
                // messages in Inbox and one in Archive.
                Assert.Equal(0, counts[target]);
                Assert.Equal(3, counts[target + "/Inbox"]);
                Assert.Equal(1, counts[target + "/Inbox/Archive"]);
                Assert.Contains(AppDriver.S(26544), app.Messages);
                // The action button shows S(2806) again once the job is over.
                Assert.Equal(AppDriver.S(2806), app.Get<Button>("actionButton").Text);
            }
        }

        // Empty fields are refused before any connection (by GmailOption, or IMAPOption with plainImapCheckBox ticked);
        // a refused login is reported; either way nothing reaches the server and Start is back.
        [Theory]
        [InlineData("", "PASSWORD", "127.0.0.1", "PORT", false, 22773)]
        [InlineData("USER", "", "127.0.0.1", "PORT", true, 22773)]
        [InlineData("USER", "PASSWORD", "", "PORT", false, 23098)]
        [InlineData("USER", "PASSWORD", "127.0.0.1", "", true, 23155)]
        [InlineData("USER", "wrong", "127.0.0.1", "PORT", false, 24737)]
        [InlineData("USER", "wrong", "127.0.0.1", "PORT", true, 24737)]
        public void Mode36RefusesMissingFieldsAndAFailedLogin(string user, string password, string server, string port, bool plainImap, int message)
        {
            EmptyMailbox();
            using (AppDriver app = new AppDriver())
            {
                app.WriteSampleMailbox();
                app.OpenOptionsPage(app.Source);
                // InlineData takes only constants, so "USER", "PASSWORD" and "PORT" mark where the
                // configured values go, while empty strings stay empty.
                app.RunJob(36, () => Fill(app, user.Replace("USER", User), password.Replace("PASSWORD", Password), server, port.Replace("PORT", Port), plainImap));

                Assert.Contains(AppDriver.S(message), app.Messages);
                Assert.DoesNotContain(app.Messages, text => text.StartsWith(AppDriver.S(25098)));
                // Only INBOX exists and it is empty: no folder or message reached the server.
                Assert.Equal(new[] { "INBOX" }, ServerCounts().Keys);
                Assert.Equal(0, ServerCounts()["INBOX"]);
                Assert.Equal(AppDriver.S(2806), app.Get<Button>("actionButton").Text);
            }
        }

        private static void Fill(AppDriver app, string user, string password, string server, string port, bool plainImap)
        {
            app.Get<TextBox>("userNameTextBox").Text = user;
            app.Get<TextBox>("passwordTextBox").Text = password;
            app.Get<TextBox>("serverTextBox").Text = server;
            app.Get<TextBox>("portTextBox").Text = port;
            app.Get<CheckBox>("plainImapCheckBox").Checked = plainImap;
        }

        private static MailKit.Net.Imap.ImapClient Connect()
        {
            MailKit.Net.Imap.ImapClient client = new MailKit.Net.Imap.ImapClient();
            // SecureSocketOptions.None connects without TLS.
            client.Connect("127.0.0.1", int.Parse(Port), SecureSocketOptions.None);
            client.Authenticate(User, Password);
            return client;
        }

        // Deletes every folder but INBOX and empties INBOX.
        private static void EmptyMailbox()
        {
            using (MailKit.Net.Imap.ImapClient client = Connect())
            {
                // Deleting longer names first removes child folders before their parents, so
                // Inbox/Archive goes before Inbox.
                foreach (IMailFolder folder in client.GetFolders(client.PersonalNamespaces[0]).Where(f => f != client.Inbox).OrderByDescending(f => f.FullName.Length))
                {
                    folder.Delete();
                }
                // INBOX is emptied rather than deleted, and flagging its messages needs it open
                // read-write.
                client.Inbox.Open(FolderAccess.ReadWrite);
                if (client.Inbox.Count > 0)
                {
                    // Marks every UID from MinValue to MaxValue as deleted without asking for
                    // changed flags back; Expunge then removes them.
                    client.Inbox.AddFlags(new UniqueIdRange(UniqueId.MinValue, UniqueId.MaxValue), MessageFlags.Deleted, true);
                    client.Inbox.Expunge();
                }
                // Disconnect(true) logs out cleanly before closing the connection.
                client.Disconnect(true);
            }
        }

        // Every folder on the server with its message count.
        private static Dictionary<string, int> ServerCounts()
        {
            using (MailKit.Net.Imap.ImapClient client = Connect())
            {
                // Keys are the folders' full names, which the tests look up with '/' between
                // levels.
                return client.GetFolders(client.PersonalNamespaces[0]).ToDictionary(folder => folder.FullName, folder =>
                {
                    // Status fetches the message count without opening the folder, and Count then
                    // returns it.
                    folder.Status(StatusItems.Count);
                    return folder.Count;
                });
            }
        }
    }
}
