/*
 * Connects to an Exchange mailbox over EWS and resolves or creates the folder that exported items
 * go into, then handles local files: saving message attachments, copying files into per-folder
 * directories and pulling e-mail addresses out of text. ConnectAndCreateFolders replaces the
 * shared Client, oauthCredential and mailboxInfo fields and returns its result through the ref
 * folderInfo argument. SaveAttachments and CopyFileToDirectory both build target directories under
 * lastOpenedFolder and join path parts with the same resource separator string. Errors are logged
 * through AppendLogLine or swallowed, never rethrown, so callers see failure only as an unchanged
 * or null result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.Win32;
using Microsoft.Identity.Client;
using System.Runtime.InteropServices;
using Aspose.Email.Clients;
using Aspose.Email.Clients.Exchange;
using Aspose.Email.Clients.Exchange.WebService;
using Aspose.Email.Mapi;
using Resources;


namespace MSGDuplicatesRemover
{
    partial class MainWindow
    {
        /// <summary>
        /// Refreshes the connection, picks the mailbox, then maps folderPath onto a folder under a
        /// well-known mailbox folder or the root, and stores it in folderInfo. Every exception is
        /// caught by the nested handlers and logged with folderPath, so folderInfo may be left as
        /// passed in.
        /// </summary>
        private void ConnectAndCreateFolders(int exportType, string targetMailbox, ref ExchangeFolderInfo folderInfo, string folderPath, string fileName, bool option1, bool option2, bool option3, bool option4, bool option5, bool option6)
        {
            try
            {
                // Releases the previous client before a new one replaces it. Any exception is
                // swallowed, including the NullReferenceException raised when Client is still null
                // on the first call.
                try
                {
                    ((IDisposable)Client).Dispose();
                }
                catch
                {
                }

                string[] scopes = new string[] { ResourceStrings.GetString(30994) };
                // .Result blocks the UI thread until MSAL answers. The first cached account is
                // used, or null when the cache holds none. A failure here goes to the outermost
                // catch, so no new client is built and the method returns after logging.
                IEnumerable<IAccount> accounts = authClient.GetAccountsAsync().Result;
                // WithForceRefresh(true) skips the cached access token and asks for a new one on
                // every connection.
                AuthenticationResult authResult = authClient.AcquireTokenSilent(scopes, accounts.FirstOrDefault())
                    .WithForceRefresh(true)
                    .ExecuteAsync().Result;
                string accessToken = authResult.AccessToken;
                oauthCredential = new OAuthNetworkCredential(accessToken);

                // Uses the token-based credential when one exists. Otherwise it builds the client
                // from the user name and password text boxes.
                if (oauthCredential != null)
                    Client = EWSClient.GetEWSClient(exchangeServiceUrl, (ICredentials)oauthCredential);
                else
                    Client = EWSClient.GetEWSClient(exchangeServiceUrl, userNameTextBox.Text, passwordTextBox.Text);

                // Makes the client treat slashes as separators in the folder paths built below
                // with folderSeparator.
                Client.UseSlashAsFolderSeparator = true;
                // The mailbox info of the signed-in user supplies the well-known folder URIs that
                // every lookup below starts from, unless the impersonation step replaces it.
                mailboxInfo = Client.GetMailboxInfo(userNameTextBox.Text);

                // Impersonation is tried only when the skip checkbox is set and exportType is one
                // of the two values tested here.
                if (SkipFolderCreationCheckBox.Checked && (exportType == 11 || exportType == 23))
                {
                    if (targetMailbox != ResourceStrings.GetString(6165))
                    {
                        try
                        {
                            try
                            {
                                // An impersonation failure is ignored on purpose. The following
                                // GetMailboxInfo call for the target mailbox still decides whether
                                // the method continues.
                                Client.ImpersonateUser(ItemChoice.SmtpAddress, targetMailbox);
                            }
                            catch (Exception)
                            {
                            }
                            mailboxInfo = Client.GetMailboxInfo(targetMailbox);
                        }
                        catch (Exception ex)
                        {
                            // Returns before any folder work, so folderInfo keeps the value the
                            // caller passed.
                            AppendLogLine(targetMailbox + ResourceStrings.GetString(18379) + ex.Message);
                            return;
                        }
                    }
                }

                try
                {
                    string separator = ResourceStrings.GetString(5627);
                    string folderSeparator = ResourceStrings.GetString(22073);
                    string path = folderPath;
                    string subPath;

                    // In single-folder mode the path is resolved against a well-known folder and
                    // created when missing. Otherwise it is only looked up beneath rootFolderName
                    // and never created.
                    if (SingleFolderCheckBox.Checked)
                    {
                        string deletedItemsName = ResourceStrings.GetString(25896);
                        string inboxName = ResourceStrings.GetString(23534);
                        string outboxName = ResourceStrings.GetString(25923);
                        string draftsName = ResourceStrings.GetString(25936);
                        string sentItemsName = ResourceStrings.GetString(25949);
                        string otherName1 = ResourceStrings.GetString(25970);
                        string otherName2 = ResourceStrings.GetString(25987);

                        // LoadCaptions may overwrite these names by ref. The inbox, deleted-items,
                        // drafts and sent names are then matched with a trailing separator to
                        // detect and strip that leading segment.
                        if (LocalizedFolderNamesCheckBox.Checked)
                        {
                            LoadCaptions(ref deletedItemsName, ref inboxName, ref outboxName, ref draftsName, ref sentItemsName, ref otherName1, ref otherName2);
                        }

                        try
                        {
                            string originalPath = folderPath;

                            // These suffix checks run before the "contains" checks below. A path
                            // that ends with a well-known folder name resolves to that folder
                            // itself and nothing is created. The comparison runs on the
                            // lower-cased path.
                            if (originalPath.ToLower().EndsWith(ResourceStrings.GetString(26004)))
                                folderInfo = Client.GetFolderInfo(mailboxInfo.NotesUri);
                            else if (originalPath.ToLower().EndsWith(ResourceStrings.GetString(26015)))
                                folderInfo = Client.GetFolderInfo(mailboxInfo.TasksUri);
                            else if (originalPath.ToLower().EndsWith(ResourceStrings.GetString(23534)))
                                folderInfo = Client.GetFolderInfo(mailboxInfo.InboxUri);
                            else if (originalPath.ToLower().EndsWith(ResourceStrings.GetString(25896)))
                                folderInfo = Client.GetFolderInfo(mailboxInfo.DeletedItemsUri);
                            else if (originalPath.ToLower().EndsWith(ResourceStrings.GetString(25936)))
                                folderInfo = Client.GetFolderInfo(mailboxInfo.DraftsUri);
                            else if (originalPath.ToLower().EndsWith(ResourceStrings.GetString(25949)) || originalPath.ToLower().EndsWith(ResourceStrings.GetString(26026)))
                                folderInfo = Client.GetFolderInfo(mailboxInfo.SentItemsUri);
                            else if (originalPath.ToLower().EndsWith(ResourceStrings.GetString(25923)))
                                folderInfo = Client.GetFolderInfo(mailboxInfo.OutboxUri);
                            else if (originalPath.ToLower().EndsWith(ResourceStrings.GetString(26035)))
                                folderInfo = Client.GetFolderInfo(mailboxInfo.JournalUri);
                            else if (path.IndexOf(ResourceStrings.GetString(26050), StringComparison.OrdinalIgnoreCase) != -1)
                            {
                                // Regex.Escape makes the resource text match literally, and
                                // Replace removes every case-insensitive occurrence anywhere in
                                // the path, not only a leading one. What remains is treated as
                                // relative to the Notes folder.
                                path = Regex.Replace(path, Regex.Escape(ResourceStrings.GetString(26063)), "", RegexOptions.IgnoreCase);
                                // Converts the local separator into the client's folder separator.
                                // For example, a path A + separator + B becomes A +
                                // folderSeparator + B.
                                subPath = path.Replace(separator, folderSeparator);
                                // FolderExists reports the match through its out argument. A null
                                // result means the subfolder chain is created under the same base
                                // URI.
                                Client.FolderExists(mailboxInfo.NotesUri, subPath, out folderInfo);
                                if (folderInfo == null)
                                    folderInfo = Client.CreateFolder(mailboxInfo.NotesUri, subPath);
                            }
                            else if (path.IndexOf(ResourceStrings.GetString(26076), StringComparison.OrdinalIgnoreCase) != -1)
                            {
                                path = Regex.Replace(path, Regex.Escape(ResourceStrings.GetString(26089)), "", RegexOptions.IgnoreCase);
                                subPath = path.Replace(separator, folderSeparator);
                                Client.FolderExists(mailboxInfo.TasksUri, subPath, out folderInfo);
                                if (folderInfo == null)
                                    folderInfo = Client.CreateFolder(mailboxInfo.TasksUri, subPath);
                            }
                            else if (path.IndexOf(ResourceStrings.GetString(26102), StringComparison.OrdinalIgnoreCase) != -1 || path.IndexOf(inboxName + separator, StringComparison.OrdinalIgnoreCase) != -1)
                            {
                                // This branch is chosen either by the resource marker or by the
                                // localized inbox name followed by the separator. The localized
                                // prefix is removed first, then the marker. For example, inboxName
                                // + separator + A + separator + B ends up as A + folderSeparator +
                                // B under InboxUri.
                                if (path.IndexOf(inboxName + separator, StringComparison.OrdinalIgnoreCase) != -1)
                                {
                                    path = Regex.Replace(path, Regex.Escape(inboxName + separator), "", RegexOptions.IgnoreCase);
                                }
                                path = Regex.Replace(path, Regex.Escape(ResourceStrings.GetString(26115)), "", RegexOptions.IgnoreCase);
                                subPath = path.Replace(separator, folderSeparator);
                                Client.FolderExists(mailboxInfo.InboxUri, subPath, out folderInfo);
                                if (folderInfo == null)
                                    folderInfo = Client.CreateFolder(mailboxInfo.InboxUri, subPath);
                            }
                            else if (path.IndexOf(ResourceStrings.GetString(26128), StringComparison.OrdinalIgnoreCase) != -1 || path.IndexOf(deletedItemsName + separator, StringComparison.OrdinalIgnoreCase) != -1)
                            {
                                // Same as the inbox branch, but using the deleted-items name and
                                // DeletedItemsUri.
                                if (path.IndexOf(deletedItemsName + separator, StringComparison.OrdinalIgnoreCase) != -1)
                                {
                                    path = Regex.Replace(path, Regex.Escape(deletedItemsName + separator), "", RegexOptions.IgnoreCase);
                                }
                                path = Regex.Replace(path, Regex.Escape(ResourceStrings.GetString(26157)), "", RegexOptions.IgnoreCase);
                                subPath = path.Replace(separator, folderSeparator);
                                Client.FolderExists(mailboxInfo.DeletedItemsUri, subPath, out folderInfo);
                                if (folderInfo == null)
                                    folderInfo = Client.CreateFolder(mailboxInfo.DeletedItemsUri, subPath);
                            }
                            else if (path.IndexOf(ResourceStrings.GetString(26186), StringComparison.OrdinalIgnoreCase) != -1 || path.IndexOf(draftsName + separator, StringComparison.OrdinalIgnoreCase) != -1)
                            {
                                // Same pattern for drafts. Because the branches are tested in
                                // order, a path that names both the inbox and drafts resolves
                                // under the inbox.
                                if (path.IndexOf(draftsName + separator, StringComparison.OrdinalIgnoreCase) != -1)
                                {
                                    path = Regex.Replace(path, Regex.Escape(draftsName + separator), "", RegexOptions.IgnoreCase);
                                }
                                path = Regex.Replace(path, Regex.Escape(ResourceStrings.GetString(26201)), "", RegexOptions.IgnoreCase);
                                subPath = path.Replace(separator, folderSeparator);
                                Client.FolderExists(mailboxInfo.DraftsUri, subPath, out folderInfo);
                                if (folderInfo == null)
                                    folderInfo = Client.CreateFolder(mailboxInfo.DraftsUri, subPath);
                            }
                            else if (path.IndexOf(ResourceStrings.GetString(26216), StringComparison.OrdinalIgnoreCase) != -1 || path.IndexOf(ResourceStrings.GetString(26239), StringComparison.OrdinalIgnoreCase) != -1 || path.IndexOf(sentItemsName + separator, StringComparison.OrdinalIgnoreCase) != -1)
                            {
                                // Sent items are recognized by two resource markers as well as by
                                // the localized name. Both markers are stripped below, so either
                                // spelling leaves only the relative subpath.
                                if (path.IndexOf(sentItemsName + separator, StringComparison.OrdinalIgnoreCase) != -1)
                                {
                                    path = Regex.Replace(path, Regex.Escape(sentItemsName + separator), "", RegexOptions.IgnoreCase);
                                }
                                path = Regex.Replace(path, Regex.Escape(ResourceStrings.GetString(26250)), "", RegexOptions.IgnoreCase);
                                path = Regex.Replace(path, Regex.Escape(ResourceStrings.GetString(26239)), "", RegexOptions.IgnoreCase);
                                subPath = path.Replace(separator, folderSeparator);
                                Client.FolderExists(mailboxInfo.SentItemsUri, subPath, out folderInfo);
                                if (folderInfo == null)
                                    folderInfo = Client.CreateFolder(mailboxInfo.SentItemsUri, subPath);
                            }
                            else if (path.IndexOf(ResourceStrings.GetString(26273), StringComparison.OrdinalIgnoreCase) != -1)
                            {
                                // Outbox paths have no localized-name check, only the resource
                                // marker.
                                path = Regex.Replace(path, Regex.Escape(ResourceStrings.GetString(26288)), "", RegexOptions.IgnoreCase);
                                subPath = path.Replace(separator, folderSeparator);
                                Client.FolderExists(mailboxInfo.OutboxUri, subPath, out folderInfo);
                                if (folderInfo == null)
                                    folderInfo = Client.CreateFolder(mailboxInfo.OutboxUri, subPath);
                            }
                            else if (path.IndexOf(ResourceStrings.GetString(26303), StringComparison.OrdinalIgnoreCase) != -1)
                            {
                                // Journal paths are handled like outbox paths, resolved against
                                // JournalUri.
                                path = Regex.Replace(path, Regex.Escape(ResourceStrings.GetString(26320)), "", RegexOptions.IgnoreCase);
                                subPath = path.Replace(separator, folderSeparator);
                                Client.FolderExists(mailboxInfo.JournalUri, subPath, out folderInfo);
                                if (folderInfo == null)
                                    folderInfo = Client.CreateFolder(mailboxInfo.JournalUri, subPath);
                            }
                            else
                            {
                                // Any path that matched no well-known folder is taken as relative
                                // to the mailbox root.
                                subPath = path.Replace(separator, folderSeparator);
                                try
                                {
                                    // This inner try logs a lookup or create failure without
                                    // reaching the outer handlers, so the error is written once.
                                    Client.FolderExists(mailboxInfo.RootUri, subPath, out folderInfo);
                                    if (folderInfo == null)
                                        folderInfo = Client.CreateFolder(mailboxInfo.RootUri, subPath);
                                }
                                catch (Exception ex)
                                {
                                    AppendLogLine(folderPath + ResourceStrings.GetString(18379) + ex.Message);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            AppendLogLine(folderPath + ResourceStrings.GetString(18379) + ex.Message);
                        }
                    }
                    else
                    {
                        // Non-single mode prefixes rootFolderName and only checks for the folder.
                        // The method calls no CreateFolder here, so a missing folder is not
                        // created.
                        subPath = path.Replace(separator, folderSeparator);
                        string fullPath = rootFolderName + folderSeparator + subPath;
                        Client.FolderExists(mailboxInfo.RootUri, fullPath, out folderInfo);
                    }
                }
                catch (Exception ex)
                {
                    AppendLogLine(folderPath + ResourceStrings.GetString(18379) + ex.Message);
                }
            }
            catch (Exception ex)
            {
                AppendLogLine(folderPath + ResourceStrings.GetString(18379) + ex.Message);
            }
        }

        /// <summary>
        /// Writes each attachment of message into a directory named after folderName under
        /// lastOpenedFolder. Existing files are kept, and failures are logged per attachment.
        /// </summary>
        private void SaveAttachments(MapiMessage message, string folderName)
        {
            try
            {
                try
                {
                    // An empty folderName skips sanitizing, and the directory path then ends with
                    // the separator string.
                    if (folderName.Length > 0)
                    {
                        // Replaces characters that Windows forbids in file names, plus both slash
                        // kinds, tab and newline, with underscores. This keeps folderName as a
                        // single directory level.
                        folderName = folderName.Trim();
                        folderName = folderName.Replace(':', '_');
                        folderName = folderName.Replace('*', '_');
                        folderName = folderName.Replace('?', '_');
                        folderName = folderName.Replace('>', '_');
                        folderName = folderName.Replace('<', '_');
                        folderName = folderName.Replace('|', '_');
                        folderName = folderName.Replace('"', '_');
                        folderName = folderName.Replace('\\', '_');
                        folderName = folderName.Replace('/', '_');
                        folderName = folderName.Replace('\t', '_');
                        folderName = folderName.Replace('\n', '_');
                    }
                }
                catch
                {
                }

                foreach (MapiAttachment attachment in message.Attachments)
                {
                    // The name is taken from LongFileName, then DisplayName, then FileName. It
                    // stays empty when all three are null.
                    string attachmentName = string.Empty;
                    if (attachment.LongFileName != null)
                        attachmentName = attachment.LongFileName;
                    else if (attachment.DisplayName != null)
                        attachmentName = attachment.DisplayName;
                    else if (attachment.FileName != null)
                        attachmentName = attachment.FileName;

                    // The directory is the same on every pass. It is rebuilt and checked for each
                    // attachment.
                    string directory = lastOpenedFolder + ResourceStrings.GetString(5627) + folderName;
                    try
                    {
                        if (!Directory.Exists(directory))
                            Directory.CreateDirectory(directory);
                    }
                    catch
                    {
                        // If creating the named directory throws, a resource-named fallback
                        // directory is used. An exception while creating that fallback escapes to
                        // the outermost catch, which silently stops the remaining attachments.
                        directory = lastOpenedFolder + ResourceStrings.GetString(5627) + ResourceStrings.GetString(12160);
                        if (!Directory.Exists(directory))
                            Directory.CreateDirectory(directory);
                    }

                    string filePath = directory + ResourceStrings.GetString(5627) + attachmentName;
                    try
                    {
                        // The directory is normalized and given exactly one trailing separator.
                        // Without it, a directory "C:\out\a" would also accept "C:\out\ab\x".
                        string fullDirectory = Path.GetFullPath(directory).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                        string fullFilePath = Path.GetFullPath(filePath);
                        // Names such as "..\x" or rooted paths resolve outside the directory and
                        // are skipped without a log entry.
                        if (!fullFilePath.StartsWith(fullDirectory, StringComparison.OrdinalIgnoreCase))
                            continue;
                        filePath = fullFilePath;
                        // An attachment whose target file already exists is not written. When two
                        // attachments share a name, the first one saved wins.
                        if (!File.Exists(filePath))
                        {
                            attachment.Save(filePath);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A save failure is logged with the target path, and the loop continues
                        // with the next attachment.
                        AppendLogLine(filePath + ResourceStrings.GetString(18379) + ex.Message);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Copies sourcePath into lastOpenedFolder + separator + folderName, creating that
        /// directory when needed. Every exception is swallowed.
        /// </summary>
        private void CopyFileToDirectory(string folderName, string sourcePath)
        {
            try
            {
                string targetPath = lastOpenedFolder + ResourceStrings.GetString(5627) + folderName;
                if (!Directory.Exists(targetPath))
                {
                    Directory.CreateDirectory(targetPath);
                }

                // Checked again so the copy runs only if the directory now exists.
                if (Directory.Exists(targetPath))
                {
                    string fileName = string.Empty;
                    // The file name is the text after the last backslash. If sourcePath has no
                    // backslash, fileName stays empty and the target is the directory path itself.
                    int index = sourcePath.LastIndexOf('\\');
                    if (index != -1)
                    {
                        fileName = sourcePath.Substring(index + 1);
                    }
                    targetPath = targetPath + ResourceStrings.GetString(5627) + fileName;
                    // Overwrites any file of the same name already in the target directory.
                    File.Copy(sourcePath, targetPath, true);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns each regex match once, in the order first found. The pattern is compiled on
        /// every call. A null textToScrape makes Match throw.
        /// </summary>
        public List<string> ExtractEmails(string textToScrape)
        {
            Regex emailRegex = new Regex(ResourceStrings.GetString(31089), RegexOptions.IgnoreCase);
            List<string> emails = new List<string>();
            Match match = emailRegex.Match(textToScrape);
            while (match.Success)
            {
                // Contains compares case-sensitively while the regex ignores case, so matches that
                // differ only in letter case are all kept.
                if (!emails.Contains(match.Value))
                    emails.Add(match.Value);
                match = match.NextMatch();
            }
            return emails;
        }
    }
}
