using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Aspose.Email.Clients;
using Aspose.Email.Clients.Exchange;
using Aspose.Email.Clients.Exchange.WebService;
using Aspose.Email.Mapi;

using MailBee.Mime;

namespace MSGDuplicatesRemover
{
    public partial class MainWindow : Form
    {
        /// <summary>
        /// Uploads every file in srcMboxFiles to Exchange through Client. For each file it picks a
        /// target folder, then hands the file to ReadFolderStructure. At the end it shows a summary
        /// and opens the log file in Notepad if that file exists. Errors for a single file are
        /// logged or swallowed, and the loop moves on to the next file.
        /// </summary>
        private void UploadToExchangeServer()
        {
            try
            {
                string strDestinationPath=this.destinationTextBox.Text.ToString();
                string srcRootName=string.Empty;
                int lastIndex=strSourceDirectory.ToString().LastIndexOf('\\');
                if(lastIndex!=-1)
                {
                    srcRootName=strSourceDirectory.ToString().Substring(lastIndex+1);
                }
                // The verbatim @"\\" adds two backslash characters, the same separator that path2
                // uses later. For example, destination "Import" and source "C:\Mail\Archive" give
                // "Import\\Archive". If the source has no backslash, srcRootName stays empty.
                strDestinationPath=strDestinationPath+@"\\"+srcRootName;

                // Kept so the per-file folders in the non-single-folder branch are nested under
                // this path.
                rootFolderName=strDestinationPath;
                if(!SkipFolderCreationCheckBox.Checked)
                {
                    exchangeFolder = Client.CreateFolder(mailboxInfo.RootUri, strDestinationPath);
                }
                string strPreviousMailbox=string.Empty;
                string strPreviousFolderExportPath=string.Empty;
                bool evaluateRootFolder=true;
                int snippetStart=strSourceDirectory.Length;
                // Captured before the loop because strSourceDirectory may be reassigned per file
                // further down. The mailbox matching must keep cutting paths against the original
                // source root.
                string strPickedSourceDir=strSourceDirectory;
                string strPrevSubFolderName=string.Empty;
                // Counts consecutive files that share a directory. It is reset to 1 when the
                // directory changes.
                int FolderLevel=0;
                for (int i=0;i<srcMboxFiles.Count;i++)
                {
                    // In this mode the target mailbox is chosen per file by matching the first
                    // folder under the source root against AccountNames. Anything thrown in this
                    // block is swallowed, and the file then goes on to the upload step with
                    // whatever mailboxInfo and exchangeFolder were left from earlier.
                    if(SkipFolderCreationCheckBox.Checked)
                    {
                        try
                        {
                            string importMailbox=string.Empty;
                            string folderName=srcMboxFiles[i].ToString();

                            // Each file path is assumed to start with the picked source directory
                            // plus one separator. For "C:\Src\jdoe\Inbox\a.msg" under "C:\Src",
                            // this leaves "jdoe\Inbox\a.msg", and the next step keeps "jdoe".
                            folderName=folderName.Substring(strPickedSourceDir.Length+1);

                            int index3=folderName.IndexOf('\\');
                            if(index3!=-1)
                            {
                                folderName=folderName.Substring(0,index3);
                            }
                            // An empty first segment, for example from a doubled separator, skips
                            // the file.
                            if(folderName=="")
                                continue;
                            // AccountNames and KeywordMailboxes are read as parallel lists. The
                            // first name that is a case-insensitive prefix of the folder name
                            // wins, so list order decides which mailbox gets the file when names
                            // overlap; "jo" matches both "jo" and "john".
                            for(int k=0;k<AccountNames.Count;k++)
                            {
                                try
                                {
                                    if (folderName.IndexOf(AccountNames[k],0,folderName.Length,StringComparison.OrdinalIgnoreCase)==0)
                                    {
                                        importMailbox=KeywordMailboxes[k];
                                        break;
                                    }
                                }
                                catch
                                {
                                    // An entry that throws is skipped, and matching continues with
                                    // the next one.
                                    continue;
                                }
                            }
                            // A folder that matches no account name is not uploaded at all.
                            if(importMailbox!="")
                            {
                                try
                                {
                                    try
                                    {
                                        // A failed impersonation is ignored, and mailbox info is
                                        // still requested for the same address.
                                        Client.ImpersonateUser(ItemChoice.SmtpAddress, importMailbox);
                                    }
                                    catch(Exception ex)
                                    {
                                        string msg=ex.Message;
                                    }
                                    mailboxInfo =Client.GetMailboxInfo(importMailbox);
                                    string mailbox=importMailbox;
                                    // Logging happens only when the mailbox differs from the
                                    // previous file's, so a run of files for one mailbox logs it
                                    // once.
                                    if(mailbox!=strPreviousMailbox)
                                    {
                                        if(mailbox.Length>0)
                                        {
                                            try
                                            {
                                                string logmsgfile=string.Empty;
                                                logmsgfile="Folder Information : "+folderName;
                                                AppendLogLine(logmsgfile);
                                                logmsgfile="Folder Information : "+mailbox;
                                                AppendLogLine(logmsgfile);
                                            }
                                            catch
                                            {
                                            }
                                        }
                                        strPreviousFolderExportPath=folderName;
                                        strPreviousMailbox=mailbox;
                                    }
                                }
                                catch
                                {
                                    // If the mailbox info cannot be read, the file is skipped.
                                    continue;
                                }
                            }

                            else
                            {
                                continue;
                            }
                            IEWSClient ws=Client;
                            string strbaseFolderName=mailboxInfo.RootUri;

                            if(SingleFolderCheckBox.Checked)
                            {
                                try
                                {
                                    int slashIndex=-1;
                                    int firstSlashIndex=-1;
                                    string rootpath=string.Empty;
                                    string trial=string.Empty;
                                    // Compares the first segment after the source root of every
                                    // file with that of the first file. The first mismatch clears
                                    // evaluateRootFolder and ends the scan. For example, "A\x.msg"
                                    // followed by "B\y.msg" clears it.
                                    for(int j2=0;j2<srcMboxFiles.Count;j2++)
                                    {
                                        slashIndex=srcMboxFiles[j2].ToString().IndexOf('\\',snippetStart);
                                        if(slashIndex!=-1)
                                        {
                                            rootpath=srcMboxFiles[j2].ToString().Substring(slashIndex+1);
                                            if(j2>0)
                                            {
                                                if(rootpath.IndexOf(trial,0)!=0)
                                                {
                                                    evaluateRootFolder=false;
                                                    break;
                                                }
                                            }
                                            else
                                            {
                                                trial=rootpath;
                                                firstSlashIndex=trial.IndexOf(@"\",0);
                                                if(firstSlashIndex!=-1)
                                                {
                                                    trial=trial.Substring(0,firstSlashIndex);
                                                }
                                            }

                                        }
                                    }
                                }
                                catch
                                {

                                }
                                // In single-folder mode the upload starts from the mailbox root
                                // itself.
                                exchangeFolder = ws.GetFolderInfo(strbaseFolderName);
                            }
                            else
                            {
                                // Find-or-create: the destination path is created only when
                                // FolderExists returns no folder.
                                ws.FolderExists(strbaseFolderName,strDestinationPath,out exchangeFolder);
                                if(exchangeFolder==null)
                                    exchangeFolder = ws.CreateFolder(strbaseFolderName,strDestinationPath);

                            }
                        }
                        catch
                        {
                        }
                    }
                    try
                    {
                        // A stop request is checked only here, so a file whose mailbox has just
                        // been selected is not uploaded.
                        if(stopRequested)
                            break;
                        try
                        {

                            // With no extension filter, the source root is recomputed per file as
                            // its drive plus first directory. Searching from index 3 skips "C:\",
                            // so "C:\Mail\Box\a.msg" gives "C:\Mail" and snippetStart 7. With no
                            // further backslash it becomes "C:\", length 3. A failure here keeps
                            // the previous root.
                            if(ExtensionFilter.Length==0)
                            {
                                int slashIndex=this.srcMboxFiles[i].ToString().IndexOf(@"\",3);
                                if(slashIndex!=-1)
                                {
                                    string rootpath=this.srcMboxFiles[i].ToString().Substring(0,slashIndex);
                                    strSourceDirectory=rootpath;
                                    snippetStart=strSourceDirectory.Length;

                                }
                                else
                                {
                                    strSourceDirectory=this.srcMboxFiles[i].ToString().Substring(0,3);
                                    snippetStart=strSourceDirectory.Length;
                                }
                            }

                        }
                        catch
                        {
                        }
                        string srcfoldName=string.Empty;
                        int separatorIndex=strSourceDirectory.ToString().LastIndexOf(@"\");
                        if(separatorIndex!=-1)
                        {
                            srcfoldName=strSourceDirectory.ToString().Substring(separatorIndex+1);
                        }
                        currentSubfolder=string.Empty;
                        // ShortFolderPath is the file's directory limited to its last 40
                        // characters with a "\" in front. A 50-character directory becomes "\"
                        // plus the final 40, which is 41 characters.
                        if((snippetStart+1) <this.srcMboxFiles[i].ToString().Length)
                        {
                            string trial=this.srcMboxFiles[i].ToString().Substring(snippetStart+1);

                            int subfolderEnd=trial.LastIndexOf(@"\");
                            if(subfolderEnd!=-1)
                            {
                                trial=trial.Substring(0,subfolderEnd);
                                currentSubfolder=trial;
                                int folderPathEnd=this.srcMboxFiles[i].ToString().LastIndexOf('\\');
                                ShortFolderPath=this.srcMboxFiles[i].ToString().Substring(0,folderPathEnd);
                                string foldnamec1=ShortFolderPath;

                                if(foldnamec1.Length>40)
                                {
                                    foldnamec1=foldnamec1.Remove(0,foldnamec1.Length-40);
                                    foldnamec1="\\"+foldnamec1;
                                }
                                ShortFolderPath=foldnamec1;
                            }
                        }
                        else
                        {
                            int folderPathEnd=this.srcMboxFiles[i].ToString().LastIndexOf('\\');
                            ShortFolderPath=this.srcMboxFiles[i].ToString().Substring(0,folderPathEnd);
                            string foldnamec1=ShortFolderPath;
                            if(foldnamec1.Length>40)
                            {
                                foldnamec1=foldnamec1.Remove(0,foldnamec1.Length-40);
                                foldnamec1="\\"+foldnamec1;
                            }
                            ShortFolderPath=foldnamec1;
                        }
                        string folderpattern=string.Empty;
                        int lastSlashIndex=this.srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if(lastSlashIndex!=-1)
                        {
                            folderpattern=this.srcMboxFiles[i].ToString().Substring(0,lastSlashIndex);
                            // The first file, or a file in the same directory as the previous one,
                            // increments the level. A new directory restarts it at 1, so files a
                            // and b in D1 followed by c in D2 get 1, 2, 1.
                            if(folderpattern==strPrevSubFolderName||strPrevSubFolderName.Length==0)
                                FolderLevel=FolderLevel+1;
                            else
                                FolderLevel=1;
                            strPrevSubFolderName=folderpattern;
                        }
                        else
                            FolderLevel=i;
                        // strFoldForPath collects every directory segment after the source root
                        // and drops the file name. "Inbox\Work\a.msg" gives "Inbox\Work", and a
                        // file directly in the root gives an empty string.
                        string strFoldForPath=string.Empty;
                        try
                        {
                            string tempstr1=string.Empty;
                            tempstr1=this.srcMboxFiles[i].ToString().Substring(snippetStart+1);
                            separatorIndex=strSourceDirectory.ToString().LastIndexOf(@"\");
                            // The relative path is split only when the source root contains a
                            // backslash. Otherwise strFoldForPath stays empty and the file goes to
                            // the mailbox root or rootFolderName.
                            if(separatorIndex!=-1)
                            {
                                string parfold=string.Empty;
                                while(true)
                                {
                                    separatorIndex=tempstr1.IndexOf(@"\");
                                    if(separatorIndex!=-1)
                                    {

                                        parfold=tempstr1.Substring(0,separatorIndex);
                                        if(strFoldForPath.Length==0)
                                        {
                                            strFoldForPath=strFoldForPath+parfold;
                                        }
                                        else
                                            strFoldForPath=strFoldForPath+@"\"+parfold;
                                        tempstr1=tempstr1.Remove(0,separatorIndex+1);
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }

                        }
                        catch
                        {
                        }
                        currentSubfolder=strFoldForPath;
                        // The default instance stays the target if every lookup below fails.
                        // ReadFolderStructure is still called with it.
                        ExchangeFolderInfo targetFolderInfo=new ExchangeFolderInfo();

                        try
                        {
                            string destinationFolderC1=strFoldForPath;
                            // Single-folder mode maps the relative path onto the mailbox's
                            // well-known folders instead of nesting it under the destination.
                            if(SingleFolderCheckBox.Checked)
                            {
                                string deletedItemsName=@"Deleted Items";
                                string inboxName=@"Inbox";
                                string outboxName=@"Outbox";
                                string draftsName=@"Drafts";
                                string sentItemsName=@"Sent Items";
                                string calendarName=@"Calendar";
                                string contactsName=@"Contacts";
                                if(LocalizedFolderNamesCheckBox.Checked)
                                {
                                    LoadCaptions(ref deletedItemsName,ref inboxName,ref outboxName,ref draftsName,ref sentItemsName,ref calendarName,ref contactsName);

                                }
                                try
                                {
                                    string tmpstr=destinationFolderC1;
                                    // Order matters. Paths that end in a well-known name go
                                    // straight to that folder; "\contacts" and "\calendar" go to
                                    // Inbox. These checks need a leading backslash, so a top-level
                                    // "Notes" with no parent falls through to the contains checks
                                    // and, failing those, to the root. Earlier branches win, so a
                                    // path holding both "\notes" and "\inbox" goes to Notes.
                                    if(tmpstr.ToLower().EndsWith(@"\notes"))
                                        targetFolderInfo=Client.GetFolderInfo(mailboxInfo.NotesUri);
                                    else if(tmpstr.ToLower().EndsWith(@"\tasks"))
                                        targetFolderInfo=Client.GetFolderInfo(mailboxInfo.TasksUri);
                                    else if(tmpstr.ToLower().EndsWith(@"\contacts"))
                                        targetFolderInfo=Client.GetFolderInfo(mailboxInfo.InboxUri);
                                    else if(tmpstr.ToLower().EndsWith(@"\deleted items"))
                                        targetFolderInfo=Client.GetFolderInfo(mailboxInfo.DeletedItemsUri);
                                    else if(tmpstr.ToLower().EndsWith(@"\drafts"))
                                        targetFolderInfo=Client.GetFolderInfo(mailboxInfo.DraftsUri);
                                    else if(tmpstr.ToLower().EndsWith(@"\inbox")||tmpstr.ToLower().EndsWith(@"\calendar"))
                                        targetFolderInfo=Client.GetFolderInfo(mailboxInfo.InboxUri);
                                    else if(tmpstr.ToLower().EndsWith(@"\outbox"))
                                        targetFolderInfo=Client.GetFolderInfo(mailboxInfo.OutboxUri);
                                    else if(tmpstr.ToLower().EndsWith(@"\journal"))
                                        targetFolderInfo=Client.GetFolderInfo(mailboxInfo.JournalUri);
                                    else if(destinationFolderC1.IndexOf(@"\notes",StringComparison.OrdinalIgnoreCase)!=-1)
                                    {
                                        // Every occurrence of the segment is removed. The
                                        // remaining separators are then doubled, and the rest is
                                        // found or created beneath the well-known folder.
                                        // "Archive\Notes\Work" becomes "Archive\\Work" under
                                        // Notes.
                                        destinationFolderC1=Regex.Replace(destinationFolderC1,Regex.Escape(@"\notes"),"",RegexOptions.IgnoreCase);
                                        string path2=destinationFolderC1.Replace(@"\",@"\\");

                                        Client.FolderExists(mailboxInfo.NotesUri,path2,out targetFolderInfo);
                                        if(targetFolderInfo==null)
                                            targetFolderInfo=Client.CreateFolder(mailboxInfo.NotesUri,path2);
                                    }
                                    else if(destinationFolderC1.IndexOf(@"\tasks",StringComparison.OrdinalIgnoreCase)!=-1)
                                    {
                                        destinationFolderC1=Regex.Replace(destinationFolderC1,Regex.Escape(@"\tasks"),"",RegexOptions.IgnoreCase);
                                        string path2=destinationFolderC1.Replace(@"\",@"\\");

                                        Client.FolderExists(mailboxInfo.TasksUri,path2,out targetFolderInfo);
                                        if(targetFolderInfo==null)
                                            targetFolderInfo=Client.CreateFolder(mailboxInfo.TasksUri,path2);
                                    }
                                    else if(destinationFolderC1.IndexOf(@"\inbox",StringComparison.OrdinalIgnoreCase)!=-1||destinationFolderC1.IndexOf(inboxName+@"\",StringComparison.OrdinalIgnoreCase)!=-1)
                                    {
                                        // The "\inbox" check needs a parent segment, so a
                                        // top-level Inbox is caught only by the inboxName + "\"
                                        // form. That form is removed first: "Inbox\Work" leaves
                                        // "Work".
                                        if(destinationFolderC1.IndexOf(inboxName+@"\",StringComparison.OrdinalIgnoreCase)!=-1)
                                        {
                                            destinationFolderC1=Regex.Replace(destinationFolderC1,Regex.Escape(inboxName+@"\"),"",RegexOptions.IgnoreCase);
                                        }
                                        destinationFolderC1=Regex.Replace(destinationFolderC1,Regex.Escape(@"\inbox"),"",RegexOptions.IgnoreCase);
                                        string path2=destinationFolderC1.Replace(@"\",@"\\");

                                        Client.FolderExists(mailboxInfo.InboxUri,path2,out targetFolderInfo);
                                        if(targetFolderInfo==null)
                                            targetFolderInfo=Client.CreateFolder(mailboxInfo.InboxUri,path2);
                                    }
                                    else if(destinationFolderC1.IndexOf(@"\deleted items",StringComparison.OrdinalIgnoreCase)!=-1||destinationFolderC1.IndexOf(deletedItemsName+@"\",StringComparison.OrdinalIgnoreCase)!=-1)
                                    {
                                        if(destinationFolderC1.IndexOf(deletedItemsName+@"\",StringComparison.OrdinalIgnoreCase)!=-1)
                                        {
                                            destinationFolderC1=Regex.Replace(destinationFolderC1,Regex.Escape(deletedItemsName+@"\"),"",RegexOptions.IgnoreCase);
                                        }
                                        destinationFolderC1=Regex.Replace(destinationFolderC1,Regex.Escape(@"\deleted items"),"",RegexOptions.IgnoreCase);
                                        string path2=destinationFolderC1.Replace(@"\",@"\\");

                                        Client.FolderExists(mailboxInfo.DeletedItemsUri,path2,out targetFolderInfo);
                                        if(targetFolderInfo==null)
                                            targetFolderInfo=Client.CreateFolder(mailboxInfo.DeletedItemsUri,path2);
                                    }
                                    else if(destinationFolderC1.IndexOf(@"\drafts",StringComparison.OrdinalIgnoreCase)!=-1||destinationFolderC1.IndexOf(draftsName+@"\",StringComparison.OrdinalIgnoreCase)!=-1)
                                    {
                                        if(destinationFolderC1.IndexOf(draftsName+@"\",StringComparison.OrdinalIgnoreCase)!=-1)
                                        {
                                            destinationFolderC1=Regex.Replace(destinationFolderC1,Regex.Escape(draftsName+@"\"),"",RegexOptions.IgnoreCase);
                                        }
                                        destinationFolderC1=Regex.Replace(destinationFolderC1,Regex.Escape(@"\drafts"),"",RegexOptions.IgnoreCase);
                                        string path2=destinationFolderC1.Replace(@"\",@"\\");

                                        Client.FolderExists(mailboxInfo.DraftsUri,path2,out targetFolderInfo);
                                        if(targetFolderInfo==null)
                                            targetFolderInfo=Client.CreateFolder(mailboxInfo.DraftsUri,path2);
                                    }
                                    else if(destinationFolderC1.IndexOf(@"\sent items",StringComparison.OrdinalIgnoreCase)!=-1||destinationFolderC1.IndexOf(@"\sent",StringComparison.OrdinalIgnoreCase)!=-1||destinationFolderC1.IndexOf(sentItemsName+@"\",StringComparison.OrdinalIgnoreCase)!=-1)
                                    {
                                        if(destinationFolderC1.IndexOf(sentItemsName+@"\",StringComparison.OrdinalIgnoreCase)!=-1)
                                        {
                                            destinationFolderC1=Regex.Replace(destinationFolderC1,Regex.Escape(sentItemsName+@"\"),"",RegexOptions.IgnoreCase);
                                        }
                                        // "\sent items" is removed before "\sent". Otherwise
                                        // "\sent" would match first and leave " items" behind.
                                        destinationFolderC1=Regex.Replace(destinationFolderC1,Regex.Escape(@"\sent items"),"",RegexOptions.IgnoreCase);
                                        destinationFolderC1=Regex.Replace(destinationFolderC1,Regex.Escape(@"\sent"),"",RegexOptions.IgnoreCase);
                                        string path2=destinationFolderC1.Replace(@"\",@"\\");

                                        Client.FolderExists(mailboxInfo.SentItemsUri,path2,out targetFolderInfo);
                                        if(targetFolderInfo==null)
                                            targetFolderInfo=Client.CreateFolder(mailboxInfo.SentItemsUri,path2);
                                    }
                                    else if(destinationFolderC1.IndexOf(@"\outbox",StringComparison.OrdinalIgnoreCase)!=-1)
                                    {
                                        destinationFolderC1=Regex.Replace(destinationFolderC1,Regex.Escape(@"\outbox"),"",RegexOptions.IgnoreCase);
                                        string path2=destinationFolderC1.Replace(@"\",@"\\");

                                        Client.FolderExists(mailboxInfo.OutboxUri,path2,out targetFolderInfo);
                                        if(targetFolderInfo==null)
                                            targetFolderInfo=Client.CreateFolder(mailboxInfo.OutboxUri,path2);
                                    }
                                    else if(destinationFolderC1.IndexOf(@"\journal",StringComparison.OrdinalIgnoreCase)!=-1)
                                    {
                                        destinationFolderC1=Regex.Replace(destinationFolderC1,Regex.Escape(@"\journal"),"",RegexOptions.IgnoreCase);
                                        string path2=destinationFolderC1.Replace(@"\",@"\\");

                                        Client.FolderExists(mailboxInfo.JournalUri,path2,out targetFolderInfo);
                                        if(targetFolderInfo==null)
                                            targetFolderInfo=Client.CreateFolder(mailboxInfo.JournalUri,path2);
                                    }
                                    else
                                    {

                                        // Anything that names no well-known folder is found or
                                        // created under the mailbox root. A failure here is logged
                                        // with the file path, and the default folder info is kept.
                                        string path2=destinationFolderC1.Replace(@"\",@"\\");
                                        try
                                        {
                                            Client.FolderExists(mailboxInfo.RootUri,path2,out targetFolderInfo);
                                            if(targetFolderInfo==null)
                                                targetFolderInfo=Client.CreateFolder(mailboxInfo.RootUri,path2);
                                        }
                                        catch(Exception ex)
                                        {
                                            AppendLogLine(srcMboxFiles[i].ToString()+": "+ex.Message);
                                        }


                                    }
                                }
                                catch(Exception ex)
                                {
                                    AppendLogLine(srcMboxFiles[i].ToString()+": "+ex.Message);
                                }
                            }
                            else
                            {
                                // Outside single-folder mode, the relative path is nested under
                                // rootFolderName. "Import\\Archive" with "Inbox\Work" gives
                                // "Import\\Archive\\Inbox\\Work".
                                string path2=destinationFolderC1.Replace(@"\",@"\\");
                                destinationFolderC1=rootFolderName+@"\\"+path2;
                                Client.FolderExists(mailboxInfo.RootUri,destinationFolderC1,out targetFolderInfo);
                                if(targetFolderInfo==null)
                                    targetFolderInfo=Client.CreateFolder(mailboxInfo.RootUri,destinationFolderC1);
                            }

                        }
                        catch(Exception ex)
                        {
                            AppendLogLine(srcMboxFiles[i].ToString()+": "+ex.Message);
                        }

                        // Called for every file that gets this far, even when the folder steps
                        // above failed.
                        ReadFolderStructure(FolderLevel,24,null,"",srcMboxFiles[i].ToString(),"",targetFolderInfo,null,null);

                    }
                    catch(Exception ex)
                    {
                        AppendLogLine(srcMboxFiles[i].ToString()+": "+ex.Message);
                    }
                }

                string strMessage=string.Empty;

                // The wording depends only on whether a stop was requested, not on how many files
                // failed.
                if(stopRequested)
                    strMessage=@"Duplicate emails have been removed from the PST.";
                else
                    strMessage=@"Duplicate emails have been removed from the PST and saved/imported under destination folder.";

                string strLogfolderName=this.destinationTextBox.Text.Trim();
                // In single-folder mode the message names no location, because the files were not
                // placed under the destination path.
                if(SingleFolderCheckBox.Checked)
                    strLogfolderName=string.Empty;


                strMessage+=@" . For more details on the process check log file located in Log_Files folder at "+ @strLogfolderName;
                try
                {
                    string logmsg=@" . For more details on the process check log file located in Log_Files folder at "+ strLogfolderName;
                    AppendLogLine(logmsg);

                    if(stopRequested)
                    {
                        AppendLogLine(@"Duplicate emails have been removed from the PST.");
                    }
                    else
                        AppendLogLine(@"Duplicate emails have been removed from the PST and saved/imported under destination folder.");

                }
                catch
                {
                }
                // Controls are reset before the first modal dialog, which blocks until the user
                // closes it.
                ResetControls();
                DialogResult result = TopMostMessageBox.Show(strMessage,messageCaption);
                // The second dialog appears only after the first one has been dismissed.
                if(ShowFinalDialog)
                {
                    strMessage=@"Attachments has been dropped off from the messages.";
                    TopMostMessageBox.Show(strMessage,messageCaption);
                }
                string FileName=outputFolder+Resources.ResourceStrings.GetString(3691);
                // Notepad is started without waiting for it and only when the file exists; a
                // missing file is silently skipped.
                if(File.Exists(FileName))
                {
                    Process oProcess = Process.Start("Notepad.exe",FileName);
                }

            }

            catch(Exception ex)
            {
                // Any failure outside the per-file handlers ends the whole run. The message is
                // shown first and the controls are reset afterwards, the reverse of the normal
                // finish.
                DialogResult result = MessageBox.Show(ex.Message);
                ResetControls();
            }

        }
    }
}
