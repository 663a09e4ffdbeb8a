/*
 * Uploads every file in srcMboxFiles to an Exchange mailbox, one destination folder per source
 * directory. It builds a root folder name from the destination text box and the last segment of
 * strSourceDirectory. In the per-mailbox mode (SkipFolderCreationCheckBox), it matches each file's
 * top-level source folder against AccountNames, impersonates the matching KeywordMailboxes entry
 * and refreshes mailboxInfo. For each file it derives the relative folder path, resolves or
 * creates the Exchange folder, stores progress state in shared fields and passes the file to
 * ReadFolderStructure. stopRequested is checked before each file; afterwards a summary is logged
 * and shown, and the log file is opened.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics;
using System.Text.RegularExpressions;
using MailBee.ImapMail;
using Microsoft.Identity.Client;
using Aspose.Email.Clients.Exchange.WebService;
using Aspose.Email.Clients.Exchange;
using Aspose.Email.Clients.Imap;
using Resources;

namespace MSGDuplicatesRemover
{
    public partial class MainWindow : Form
    {


        /// <summary>
        /// Runs the whole upload on the calling thread. It depends on Client, mailboxInfo,
        /// strSourceDirectory and srcMboxFiles being set up already, and it overwrites
        /// strSourceDirectory, mailboxInfo, exchangeFolder and several progress fields as it goes.
        /// </summary>
        private void UploadToOffice365()
        {
            // Any exception not caught by an inner handler ends the upload here. The message is
            // shown in a plain MessageBox and the controls are reset, but nothing is written to
            // the log and no summary appears.
            try
            {
                // All locals are declared up front and reused across loop iterations. Several of
                // them (strkeylabel, strPreviousSrcDir, LoopCount) carry state from one file to
                // the next.
                string strDestDirectory;
                string strSrcLastFolder;
                int intPos;
                string strLastKeyLabel;
                string strkeylabel;
                int SrcFldrLen;
                string strPreviousSrcDir;
                string strCurrentSrcDir;
                int LoopCount;
                int j;
                string strMailbox;
                string strSourceshortname;
                string strPickedSrcDir;
                string tempMailBox;
                string variableText;
                string strThisArgument;
                string strNotesPath;
                string strFolderPath;
                string Path1Str;
                int Pos1;
                int Pos2;
                ExchangeFolderInfo folderDest;
                string folderPath;
                string folderName;
                string strVersionPath;
                string strVerEMLFilePath;
                string deletedItemsName;
                string inboxName;
                string outboxName;
                string draftsName;
                string sentItemsName;
                string calendarName;
                string contactsName;
                string ProgressMessage;
                string strDestFolder;
                string strLogFilePath;

                // Root folder name: destination text plus the last part of the source directory
                strDestDirectory = destinationTextBox.Text;
                // Stays empty when the source path has no backslash; otherwise it is the text
                // after the last one, e.g. "D:\Data\Mail" gives "Mail".
                strSrcLastFolder = string.Empty;
                intPos = strSourceDirectory.LastIndexOf('\\');
                if (intPos != -1)
                    strSrcLastFolder = strSourceDirectory.Substring(intPos + 1);
                // The combined name is kept in rootFolderName because the non-single-folder branch
                // near the end of the loop nests every per-file folder under it.
                strDestDirectory = strDestDirectory + ResourceStrings.GetString(22073) + strSrcLastFolder;
                rootFolderName = strDestDirectory;
                // Creates the folder only in the current mailboxInfo's root. In per-mailbox mode
                // this is skipped because the target mailbox is only known per file, and the
                // folder is created inside the loop instead.
                if (!SkipFolderCreationCheckBox.Checked)
                    exchangeFolder = Client.CreateFolder(mailboxInfo.RootUri, strDestDirectory);

                // strkeylabel holds the mailbox that was last logged and strLastKeyLabel holds the
                // source short name that went with it. Both start empty, so the first mailbox
                // found is always logged.
                strLastKeyLabel = string.Empty;
                strkeylabel = string.Empty;
                SrcFldrLen = strSourceDirectory.Length;
                // Keeps the directory as the user picked it. When ExtensionFilter is empty,
                // strSourceDirectory is overwritten per file further down, but the mailbox lookup
                // must still cut paths relative to the original.
                strPickedSrcDir = strSourceDirectory;
                // An empty previous directory makes the first file count as LoopCount 1 instead of
                // resetting.
                strPreviousSrcDir = string.Empty;
                LoopCount = 0;

                for (j = 0; j < srcMboxFiles.Count; j++)
                {
                    // Per-mailbox mode. Failures anywhere in this block are swallowed, and the
                    // file then continues with whatever mailboxInfo and exchangeFolder were set
                    // before.
                    if (SkipFolderCreationCheckBox.Checked)
                    {
                        try
                        {
                            strMailbox = string.Empty;
                            // Takes the first path segment below the picked directory. For
                            // example, "D:\Src\alice\Inbox\a.eml" with picked "D:\Src" gives
                            // "alice\Inbox\a.eml" and then "alice". A file lying directly in the
                            // picked directory keeps its whole file name.
                            strSourceshortname = srcMboxFiles[j].ToString().Substring(strPickedSrcDir.Length + 1);
                            Pos1 = strSourceshortname.IndexOf('\\');
                            if (Pos1 != -1)
                                strSourceshortname = strSourceshortname.Substring(0, Pos1);
                            if (strSourceshortname == "")
                                continue;

                            // Find the mailbox that belongs to this source folder
                            for (intPos = 0; intPos < AccountNames.Count; intPos++)
                            {
                                try
                                {
                                    // A match requires the short name to start with the account
                                    // name, ignoring case. The first matching index wins and picks
                                    // the mailbox at the same index in KeywordMailboxes. If
                                    // nothing matches, strMailbox stays empty.
                                    if (strSourceshortname.IndexOf(AccountNames[intPos], 0, strSourceshortname.Length, StringComparison.OrdinalIgnoreCase) == 0)
                                    {
                                        strMailbox = KeywordMailboxes[intPos];
                                        break;
                                    }
                                }
                                catch
                                {
                                }
                            }
                            // Files whose mapped mailbox equals resource string 6165 are skipped
                            // entirely.
                            if (strMailbox == ResourceStrings.GetString(6165))
                                continue;

                            try
                            {
                                try
                                {
                                    // Impersonation is retried once. On the first failure, the
                                    // connection is rebuilt with ConnectToExchange when the
                                    // message contains resource 25728, or contains 25807 while
                                    // operationMode is 30. Otherwise it waits 5 seconds. If the
                                    // retry also fails, the outer catch skips this file.
                                    Client.ImpersonateUser(ItemChoice.SmtpAddress, strMailbox);
                                    impersonatedUser = strMailbox;
                                }
                                catch (Exception ex)
                                {
                                    if (ex.Message.IndexOf(ResourceStrings.GetString(25728), 0) != -1 || (ex.Message.IndexOf(ResourceStrings.GetString(25807), 0) != -1 && operationMode == 30))
                                        ConnectToExchange();
                                    else
                                        Thread.Sleep(5000);
                                    Client.ImpersonateUser(ItemChoice.SmtpAddress, strMailbox);
                                    impersonatedUser = strMailbox;
                                }
                                // Get User mailbox information.
                                mailboxInfo = Client.GetMailboxInfo(strMailbox);
                                tempMailBox = strMailbox;
                                // Logging happens only when the mailbox changes. A run of
                                // consecutive files for the same mailbox therefore writes the
                                // source and mailbox lines once.
                                if (tempMailBox != strkeylabel)
                                {
                                    if (tempMailBox.Length > 0)
                                    {
                                        try
                                        {
                                            variableText = string.Empty;
                                            variableText = ResourceStrings.GetString(25814) + ResourceStrings.GetString(18379) + strSourceshortname;
                                            AppendLogLine(variableText);
                                            variableText = ResourceStrings.GetString(25855) + ResourceStrings.GetString(18379) + tempMailBox;
                                            AppendLogLine(variableText);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    strLastKeyLabel = strSourceshortname;
                                    strkeylabel = tempMailBox;
                                }
                            }
                            catch
                            {
                                continue;
                            }

                            // In single-folder mode the upload targets the mailbox root itself.
                            // Otherwise strDestDirectory is looked up under the root and created
                            // when FolderExists returns null through its out parameter.
                            if (SingleFolderCheckBox.Checked)
                                exchangeFolder = Client.GetFolderInfo(mailboxInfo.RootUri);
                            else
                            {
                                Client.FolderExists(mailboxInfo.RootUri, strDestDirectory, out exchangeFolder);
                                if (exchangeFolder == null)
                                    exchangeFolder = Client.CreateFolder(mailboxInfo.RootUri, strDestDirectory);
                            }
                        }
                        catch
                        {
                        }
                    }

                    // Errors from this point are logged as the file path, resource 18379 and the
                    // exception message, and the loop moves on to the next file.
                    try
                    {
                        // Stopping ends the loop but still falls through to the summary, which
                        // then uses the stopped message.
                        if (stopRequested)
                            break;

                        //Get source directory for getting Structure
                        try
                        {
                            // With no extension filter, the source directory is recomputed for
                            // each file. It becomes the text before the first resource 5627
                            // occurrence, searched from index 3; if there is none, it is the first
                            // three characters. SrcFldrLen follows it, so all later substrings use
                            // the per-file base.
                            if (ExtensionFilter.Length == 0)
                            {
                                Pos2 = srcMboxFiles[j].ToString().IndexOf(ResourceStrings.GetString(5627), 3);
                                if (Pos2 != -1)
                                {
                                    strSourceDirectory = srcMboxFiles[j].ToString().Substring(0, Pos2);
                                    SrcFldrLen = strSourceDirectory.Length;
                                }
                                else
                                {
                                    strSourceDirectory = srcMboxFiles[j].ToString().Substring(0, 3);
                                    SrcFldrLen = strSourceDirectory.Length;
                                }
                            }
                        }
                        catch
                        {
                        }

                        // currentSubfolder is first set to the text between the base directory and
                        // the last resource 5627 occurrence. It is replaced later in the loop by
                        // the segment-built strFolderPath.
                        currentSubfolder = string.Empty;
                        if (SrcFldrLen + 1 < srcMboxFiles[j].ToString().Length)
                        {
                            strThisArgument = srcMboxFiles[j].ToString().Substring(SrcFldrLen + 1);
                            Pos1 = strThisArgument.LastIndexOf(ResourceStrings.GetString(5627));
                            if (Pos1 != -1)
                            {
                                strThisArgument = strThisArgument.Substring(0, Pos1);
                                currentSubfolder = strThisArgument;
                                Pos2 = srcMboxFiles[j].ToString().LastIndexOf('\\');
                                // ShortFolderPath is the file's directory, shortened for display.
                                // A directory longer than 40 characters keeps only its last 40,
                                // prefixed with resource 6165. For example, 55 characters lose the
                                // first 15. This branch updates it only when resource 5627 is
                                // found in the remainder.
                                ShortFolderPath = srcMboxFiles[j].ToString().Substring(0, Pos2);
                                Path1Str = ShortFolderPath;
                                if (Path1Str.Length > 40)
                                {
                                    // Get the last 40 characters of the string
                                    Path1Str = Path1Str.Remove(0, (Path1Str.Length - 40));
                                    Path1Str = ResourceStrings.GetString(6165) + Path1Str;
                                }
                                ShortFolderPath = Path1Str;
                            }
                        }
                        else
                        {
                            // When the file path is no longer than the base directory plus a
                            // separator, the display path is taken straight from the file's own
                            // directory, with the same 40-character cut.
                            Pos2 = srcMboxFiles[j].ToString().LastIndexOf('\\');
                            ShortFolderPath = srcMboxFiles[j].ToString().Substring(0, Pos2);
                            Path1Str = ShortFolderPath;
                            if (Path1Str.Length > 40)
                            {
                                // Get the last 40 characters of the string
                                Path1Str = Path1Str.Remove(0, (Path1Str.Length - 40));
                                Path1Str = ResourceStrings.GetString(6165) + Path1Str;
                            }
                            ShortFolderPath = Path1Str;
                        }

                        // LoopCount counts files in the same directory and restarts at 1 when the
                        // directory changes. For example, two files in D1 and then one in D2 give
                        // 1, 2, 1. A path without a backslash uses the zero-based index j instead.
                        intPos = srcMboxFiles[j].ToString().LastIndexOf('\\');
                        if (intPos != -1)
                        {
                            strCurrentSrcDir = srcMboxFiles[j].ToString().Substring(0, intPos);
                            if (strCurrentSrcDir == strPreviousSrcDir || strPreviousSrcDir.Length == 0)
                                LoopCount++;
                            else
                                LoopCount = 1;
                            strPreviousSrcDir = strCurrentSrcDir;
                        }
                        else
                            LoopCount = j;

                        // Relative folder path of the file below the source directory
                        strFolderPath = string.Empty;
                        // Builds the directory part of the path below the base by joining each
                        // backslash-separated segment except the last. For example,
                        // "Inbox\Sub\a.eml" gives "Inbox\Sub". A file directly in the base
                        // directory gives an empty path. intPos is reused as the loop variable, so
                        // the loop runs only while the remainder still contains a backslash.
                        try
                        {
                            strThisArgument = string.Empty;
                            strThisArgument = srcMboxFiles[j].ToString().Substring(SrcFldrLen + 1);
                            intPos = strSourceDirectory.LastIndexOf('\\');
                            if (intPos != -1)
                            {
                                while (intPos != -1)
                                {
                                    intPos = strThisArgument.IndexOf('\\');
                                    if (intPos != -1)
                                    {
                                        strNotesPath = strThisArgument.Substring(0, intPos);
                                        if (strFolderPath.Length == 0)
                                            strFolderPath += strNotesPath;
                                        else
                                            strFolderPath = strFolderPath + @"\" + strNotesPath;
                                        strThisArgument = strThisArgument.Remove(0, intPos + 1);
                                    }
                                    else
                                        break;
                                }
                            }
                        }
                        catch
                        {
                        }
                        currentSubfolder = strFolderPath;

                        // folderDest starts as a blank folder object. It is replaced by whichever
                        // lookup or creation below assigns it, and it is handed to
                        // ReadFolderStructure even if resolution failed and was only logged.
                        folderDest = new ExchangeFolderInfo();
                        // These fields are set before ReadFolderStructure runs, so the current
                        // folder path and the source short name of the last logged mailbox are in
                        // place for the upload of this file.
                        currentFolderPath = strFolderPath;
                        previousMailbox = strLastKeyLabel;
                        try
                        {
                            folderPath = strFolderPath;
                            // Single-folder mode places items into the mailbox's standard folders
                            // instead of under rootFolderName. The seven names start as resource
                            // strings, and LoadCaptions may replace them through ref when
                            // localized names are requested.
                            if (SingleFolderCheckBox.Checked)
                            {
                                deletedItemsName = ResourceStrings.GetString(25896);
                                inboxName = ResourceStrings.GetString(23534);
                                outboxName = ResourceStrings.GetString(25923);
                                draftsName = ResourceStrings.GetString(25936);
                                sentItemsName = ResourceStrings.GetString(25949);
                                calendarName = ResourceStrings.GetString(25970);
                                contactsName = ResourceStrings.GetString(25987);
                                if (LocalizedFolderNamesCheckBox.Checked)
                                    LoadCaptions(ref deletedItemsName, ref inboxName, ref outboxName, ref draftsName, ref sentItemsName, ref calendarName, ref contactsName);

                                // Map well-known folders to the mailbox's standard folders
                                try
                                {
                                    folderName = strFolderPath;
                                    // First check: a path that ends with one of these resource
                                    // names goes straight into the matching standard folder, with
                                    // no subfolder created. These comparisons use the resource
                                    // strings directly, not the names that LoadCaptions may have
                                    // changed.
                                    if (folderName.ToLower().EndsWith(ResourceStrings.GetString(26004)))
                                        folderDest = Client.GetFolderInfo(mailboxInfo.NotesUri);
                                    else if (folderName.ToLower().EndsWith(ResourceStrings.GetString(26015)))
                                        folderDest = Client.GetFolderInfo(mailboxInfo.TasksUri);
                                    else if (folderName.ToLower().EndsWith(ResourceStrings.GetString(23534)))
                                        folderDest = Client.GetFolderInfo(mailboxInfo.InboxUri);
                                    else if (folderName.ToLower().EndsWith(ResourceStrings.GetString(25896)))
                                        folderDest = Client.GetFolderInfo(mailboxInfo.DeletedItemsUri);
                                    else if (folderName.ToLower().EndsWith(ResourceStrings.GetString(25936)))
                                        folderDest = Client.GetFolderInfo(mailboxInfo.DraftsUri);
                                    else if (folderName.ToLower().EndsWith(ResourceStrings.GetString(25949)) || folderName.ToLower().EndsWith(ResourceStrings.GetString(26026)))
                                        folderDest = Client.GetFolderInfo(mailboxInfo.SentItemsUri);
                                    else if (folderName.ToLower().EndsWith(ResourceStrings.GetString(25923)))
                                        folderDest = Client.GetFolderInfo(mailboxInfo.OutboxUri);
                                    else if (folderName.ToLower().EndsWith(ResourceStrings.GetString(26035)))
                                        folderDest = Client.GetFolderInfo(mailboxInfo.JournalUri);
                                    else
                                    {
                                        // Otherwise the first branch whose marker occurs anywhere
                                        // in the path wins, so the order of the branches decides
                                        // the target. Each branch strips its prefix literally
                                        // (Regex.Escape, ignoring case) and turns resource 5627
                                        // into 22073 to form the subfolder path. It then finds or
                                        // creates that subfolder under the matching standard
                                        // folder.
                                        if (folderPath.IndexOf(ResourceStrings.GetString(26050), StringComparison.OrdinalIgnoreCase) != -1)
                                        {
                                            folderPath = Regex.Replace(folderPath, Regex.Escape(ResourceStrings.GetString(26063)), "", RegexOptions.IgnoreCase);
                                            strVersionPath = folderPath.Replace(ResourceStrings.GetString(5627), ResourceStrings.GetString(22073));
                                            Client.FolderExists(mailboxInfo.NotesUri, strVersionPath, out folderDest);
                                            if (folderDest == null)
                                                folderDest = Client.CreateFolder(mailboxInfo.NotesUri, strVersionPath);
                                        }
                                        else if (folderPath.IndexOf(ResourceStrings.GetString(26076), StringComparison.OrdinalIgnoreCase) != -1)
                                        {
                                            folderPath = Regex.Replace(folderPath, Regex.Escape(ResourceStrings.GetString(26089)), "", RegexOptions.IgnoreCase);
                                            strVersionPath = folderPath.Replace(ResourceStrings.GetString(5627), ResourceStrings.GetString(22073));
                                            Client.FolderExists(mailboxInfo.TasksUri, strVersionPath, out folderDest);
                                            if (folderDest == null)
                                                folderDest = Client.CreateFolder(mailboxInfo.TasksUri, strVersionPath);
                                        }
                                        else if (folderPath.IndexOf(ResourceStrings.GetString(26102), StringComparison.OrdinalIgnoreCase) != -1 || folderPath.IndexOf(inboxName + ResourceStrings.GetString(5627), StringComparison.OrdinalIgnoreCase) != -1)
                                        {
                                            // The Inbox branch also accepts the possibly localized
                                            // inboxName followed by resource 5627. That prefix is
                                            // removed first, and then resource 26115 is removed.
                                            if (folderPath.IndexOf(inboxName + ResourceStrings.GetString(5627), StringComparison.OrdinalIgnoreCase) != -1)
                                            {
                                                folderPath = Regex.Replace(folderPath, Regex.Escape(inboxName + ResourceStrings.GetString(5627)), "", RegexOptions.IgnoreCase);
                                            }

                                            folderPath = Regex.Replace(folderPath, Regex.Escape(ResourceStrings.GetString(26115)), "", RegexOptions.IgnoreCase);
                                            strVersionPath = folderPath.Replace(ResourceStrings.GetString(5627), ResourceStrings.GetString(22073));
                                            Client.FolderExists(mailboxInfo.InboxUri, strVersionPath, out folderDest);
                                            if (folderDest == null)
                                                folderDest = Client.CreateFolder(mailboxInfo.InboxUri, strVersionPath);
                                        }
                                        else if (folderPath.IndexOf(ResourceStrings.GetString(26128), StringComparison.OrdinalIgnoreCase) != -1 || folderPath.IndexOf(deletedItemsName + ResourceStrings.GetString(5627), StringComparison.OrdinalIgnoreCase) != -1)
                                        {
                                            if (folderPath.IndexOf(deletedItemsName + ResourceStrings.GetString(5627), StringComparison.OrdinalIgnoreCase) != -1)
                                            {
                                                folderPath = Regex.Replace(folderPath, Regex.Escape(deletedItemsName + ResourceStrings.GetString(5627)), "", RegexOptions.IgnoreCase);
                                            }

                                            folderPath = Regex.Replace(folderPath, Regex.Escape(ResourceStrings.GetString(26157)), "", RegexOptions.IgnoreCase);
                                            strVersionPath = folderPath.Replace(ResourceStrings.GetString(5627), ResourceStrings.GetString(22073));
                                            Client.FolderExists(mailboxInfo.DeletedItemsUri, strVersionPath, out folderDest);
                                            if (folderDest == null)
                                                folderDest = Client.CreateFolder(mailboxInfo.DeletedItemsUri, strVersionPath);
                                        }
                                        else if (folderPath.IndexOf(ResourceStrings.GetString(26186), StringComparison.OrdinalIgnoreCase) != -1 || folderPath.IndexOf(draftsName + ResourceStrings.GetString(5627), StringComparison.OrdinalIgnoreCase) != -1)
                                        {
                                            if (folderPath.IndexOf(draftsName + ResourceStrings.GetString(5627), StringComparison.OrdinalIgnoreCase) != -1)
                                            {
                                                folderPath = Regex.Replace(folderPath, Regex.Escape(draftsName + ResourceStrings.GetString(5627)), "", RegexOptions.IgnoreCase);
                                            }

                                            folderPath = Regex.Replace(folderPath, Regex.Escape(ResourceStrings.GetString(26201)), "", RegexOptions.IgnoreCase);
                                            strVersionPath = folderPath.Replace(ResourceStrings.GetString(5627), ResourceStrings.GetString(22073));
                                            Client.FolderExists(mailboxInfo.DraftsUri, strVersionPath, out folderDest);
                                            if (folderDest == null)
                                                folderDest = Client.CreateFolder(mailboxInfo.DraftsUri, strVersionPath);
                                        }
                                        else if (folderPath.IndexOf(ResourceStrings.GetString(26216), StringComparison.OrdinalIgnoreCase) != -1 || folderPath.IndexOf(ResourceStrings.GetString(26239), StringComparison.OrdinalIgnoreCase) != -1 || folderPath.IndexOf(sentItemsName + ResourceStrings.GetString(5627), StringComparison.OrdinalIgnoreCase) != -1)
                                        {
                                            if (folderPath.IndexOf(sentItemsName + ResourceStrings.GetString(5627), StringComparison.OrdinalIgnoreCase) != -1)
                                            {
                                                folderPath = Regex.Replace(folderPath, Regex.Escape(sentItemsName + ResourceStrings.GetString(5627)), "", RegexOptions.IgnoreCase);
                                            }
                                            folderPath = Regex.Replace(folderPath, Regex.Escape(ResourceStrings.GetString(26250)), "", RegexOptions.IgnoreCase);
                                            folderPath = Regex.Replace(folderPath, Regex.Escape(ResourceStrings.GetString(26239)), "", RegexOptions.IgnoreCase);
                                            strVersionPath = folderPath.Replace(ResourceStrings.GetString(5627), ResourceStrings.GetString(22073));
                                            Client.FolderExists(mailboxInfo.SentItemsUri, strVersionPath, out folderDest);
                                            if (folderDest == null)
                                                folderDest = Client.CreateFolder(mailboxInfo.SentItemsUri, strVersionPath);
                                        }
                                        else if (folderPath.IndexOf(ResourceStrings.GetString(26273), StringComparison.OrdinalIgnoreCase) != -1)
                                        {
                                            folderPath = Regex.Replace(folderPath, Regex.Escape(ResourceStrings.GetString(26288)), "", RegexOptions.IgnoreCase);
                                            strVersionPath = folderPath.Replace(ResourceStrings.GetString(5627), ResourceStrings.GetString(22073));
                                            Client.FolderExists(mailboxInfo.OutboxUri, strVersionPath, out folderDest);
                                            if (folderDest == null)
                                                folderDest = Client.CreateFolder(mailboxInfo.OutboxUri, strVersionPath);
                                        }
                                        else if (folderPath.IndexOf(ResourceStrings.GetString(26303), StringComparison.OrdinalIgnoreCase) != -1)
                                        {
                                            folderPath = Regex.Replace(folderPath, Regex.Escape(ResourceStrings.GetString(26320)), "", RegexOptions.IgnoreCase);
                                            strVersionPath = folderPath.Replace(ResourceStrings.GetString(5627), ResourceStrings.GetString(22073));
                                            Client.FolderExists(mailboxInfo.JournalUri, strVersionPath, out folderDest);
                                            if (folderDest == null)
                                                folderDest = Client.CreateFolder(mailboxInfo.JournalUri, strVersionPath);
                                        }
                                        else
                                        {
                                            // A path with no standard-folder marker is recreated
                                            // under the mailbox root. It has its own try, so a
                                            // failed creation is logged and the file still reaches
                                            // ReadFolderStructure.
                                            strVersionPath = folderPath.Replace(ResourceStrings.GetString(5627), ResourceStrings.GetString(22073));
                                            try
                                            {
                                                Client.FolderExists(mailboxInfo.RootUri, strVersionPath, out folderDest);
                                                if (folderDest == null)
                                                    folderDest = Client.CreateFolder(mailboxInfo.RootUri, strVersionPath);
                                            }
                                            catch (Exception ex)
                                            {
                                                AppendLogLine(srcMboxFiles[j].ToString() + ResourceStrings.GetString(18379) + ex.Message);
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    AppendLogLine(srcMboxFiles[j].ToString() + ResourceStrings.GetString(18379) + ex.Message);
                                }
                            }
                            else
                            {
                                // Outside single-folder mode every file's folder is nested under
                                // rootFolderName. For example, with rootFolderName "Upload" +
                                // 22073 + "Mail" and folder path "Inbox\Sub", the folder becomes
                                // rootFolderName + 22073 + the converted "Inbox\Sub".
                                strVersionPath = folderPath.Replace(ResourceStrings.GetString(5627), ResourceStrings.GetString(22073));
                                strVerEMLFilePath = rootFolderName + ResourceStrings.GetString(22073) + strVersionPath;
                                Client.FolderExists(mailboxInfo.RootUri, strVerEMLFilePath, out folderDest);
                                if (folderDest == null)
                                    folderDest = Client.CreateFolder(mailboxInfo.RootUri, strVerEMLFilePath);
                            }
                        }
                        catch (Exception ex)
                        {
                            AppendLogLine(srcMboxFiles[j].ToString() + ResourceStrings.GetString(18379) + ex.Message);
                        }
                        // Called once per file that gets this far, with the per-directory
                        // LoopCount, the fixed value 11, the file path and the resolved folder.
                        // All other arguments are null or empty.
                        ReadFolderStructure(LoopCount, 11, null, "", srcMboxFiles[j].ToString(), "", folderDest, null, null);
                    }
                    catch (Exception ex)
                    {
                        AppendLogLine(srcMboxFiles[j].ToString() + ResourceStrings.GetString(18379) + ex.Message);
                    }
                }

                // The summary starts with resource 25059 after a stop or 25098 after a full run,
                // followed by resource 26337 and the destination text.
                ProgressMessage = string.Empty;

                if (stopRequested)
                    ProgressMessage = ResourceStrings.GetString(25059);
                else
                    ProgressMessage = ResourceStrings.GetString(25098);

                strDestFolder = destinationTextBox.Text.Trim();
                // In single-folder mode the destination text is left out of the summary and the
                // log line, since items went into the mailbox's own folders.
                if (SingleFolderCheckBox.Checked)
                    strDestFolder = string.Empty;

                ProgressMessage += ResourceStrings.GetString(26337) + strDestFolder;
                // Log writes for the summary are wrapped so that a logging failure cannot block
                // the reset and the message boxes below.
                try
                {
                    variableText = ResourceStrings.GetString(26479) + strDestFolder;
                    AppendLogLine(variableText);

                    if (stopRequested)
                    {
                        AppendLogLine(ResourceStrings.GetString(25273));
                    }
                    else
                    {
                        AppendLogLine(ResourceStrings.GetString(25328));
                    }
                }
                catch
                {
                }

                // Controls are reset before the modal boxes appear, so the form is already usable
                // when the user dismisses them.
                ResetControls();
                TopMostMessageBox.Show(ProgressMessage, messageCaption);
                if (ShowFinalDialog)
                {
                    ProgressMessage = ResourceStrings.GetString(26544);
                    TopMostMessageBox.Show(ProgressMessage, messageCaption);
                }
                // The log file is opened only if it exists, by starting the program named by
                // resource 25703 with the log path as its argument.
                strLogFilePath = outputFolder + ResourceStrings.GetString(3691);
                if (File.Exists(strLogFilePath))
                {
                    Process.Start(ResourceStrings.GetString(25703), strLogFilePath);
                }
            }
            catch (Exception e)
            {
                // Top-level failures are reported only through this box; no summary or log line is
                // written.
                MessageBox.Show(e.Message);
                ResetControls();
            }
        }

    }
}
