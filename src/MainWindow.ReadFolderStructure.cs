/*
 * Reads one .eml file, or each .eml file at the top level of a folder, loads it as an Aspose
 * MailMessage plus a Unicode MapiMessage, optionally runs it through MatchesFilters, and writes it
 * to the target chosen by iSavingType. Targets include a PST folder, MSG, EML, MHTML, HTML, TIFF
 * and PNG-named files, mbox text, PDF, text reports, an Exchange or IMAP mailbox, or a plain copy
 * when the message key is new. Types 4 and 22 prepare their mbox text file before the loop, and
 * the shared mboxWriter field can carry a writer from one call to the next. An outer loop repeats
 * the file list up to seven times, and passes after the first visit only the files whose Exchange
 * upload in type 11 failed twice. The form fields num progress, stopRequested, cancelRequested,
 * seenAddresses and collectedPaths link this method to the form's other methods. At the end it
 * logs a Done line with a relative path and a processed-against-total summary, then clears the
 * path status.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using Aspose.Email;
using Aspose.Email.Clients;
using Aspose.Email.Clients.Imap;
using Aspose.Email.Clients.Exchange;
using Aspose.Email.Storage.Pst;
using Aspose.Email.Storage.Mbox;
using Aspose.Email.Mapi;
using Aspose.Email.Printing;

using MailBee.ImapMail;

using Thread = System.Threading.Thread;

namespace MSGDuplicatesRemover
{
    public partial class MainWindow : Form
    {
        /// <summary>
        /// folderPath is the output folder for the file-based types and is also passed as the IMAP
        /// folder name in type 21. folderInfo_Write is used only by type 0, parentOffice365Folder
        /// by types 11 and 24, clientImapTarget by type 21 when retryCount is zero, and
        /// clientImapTargetX by type 21 otherwise. num and both client parameters are passed by
        /// value, so a restarted count or a reconnected client stays inside this call and the
        /// caller keeps its own values.
        /// </summary>
        public void ReadFolderStructure(int num, int iSavingType, FolderInfo folderInfo_Write, string folderPath, string strTreePath, string strCurrentFolder,
        ExchangeFolderInfo parentOffice365Folder, ImapClient clientImapTarget, Imap clientImapTargetX)
        {
            // Catches anything thrown by the setup before the loop, for instance the type 12 path
            // split, and ends the call quietly. Failures from the loop onward are caught further
            // in, so the status reset at the end still runs in that case.
            try
            {
                // Counts type 27 messages whose key was already collected; it appears only in the
                // type 27 summary.
                int iNumberDuplicatesFound = 0;

                // Local copy of the Exchange target. On an upload error ConnectAndCreateFolders
                // may replace it through ref, and later appends in this call then use the
                // replacement while the caller's reference stays as it was.
                ExchangeFolderInfo destFolderObject = parentOffice365Folder;

                // Only the mbox-text types 22 and 4 prepare an output file before the loop; both
                // name it after the last segment of folderPath.
                if (iSavingType == 22 || iSavingType == 4)
                {
                    string strFolderName = string.Empty;
                    // Example: folderPath C:\Out\Inbox gives strFolderName Inbox and the target
                    // C:\Out\Inbox\Inbox.txt. Without a backslash the name stays empty and the
                    // target becomes folderPath followed by \.txt.
                    int iLastSep = folderPath.LastIndexOf('\\');
                    if (iLastSep != -1)
                    {
                        strFolderName = folderPath.Substring(iLastSep + 1);
                    }

                    if (iSavingType == 22)
                    {
                        // Type 22 only passes the target path to OpimLogger with the MBox kind.
                        // Its per-message branch opens and appends to this same path on its own,
                        // so no writer is set up here.
                        OpimLogger.WriteOPIM(folderPath + @"\" + strFolderName + ".txt", OPIMType.MBox);
                    }
                    else
                    {
                        string strOut = folderPath + @"\" + strFolderName + ".txt";
                        // The writer is replaced only when the target does not exist yet. If the
                        // file is already there, whatever mboxWriter holds from an earlier call is
                        // kept, and the type 4 branch writes through it.
                        if(File.Exists(strOut)==false)
                        {
                            // The old writer is disposed before the field is pointed at a new
                            // file, so its file is closed first.
                            if(mboxWriter!=null)
                            {
                                mboxWriter.Dispose();
                                mboxWriter = null;
                            }
                            // Opens the writer that the type 4 branch then uses for the messages
                            // of this call.
                            mboxWriter = new MboxrdStorageWriter(strOut, false);
                        }
                    }
                }
                else
                {
                    // Type 12 derives a cleaned folder name and the matching parent path here.
                    if (iSavingType == 12) // Mbox
                    {
                        string strFolderName = string.Empty;
                        int iLastSep = folderPath.LastIndexOf('\\');
                        if (iLastSep != -1)
                        {
                            strFolderName = folderPath.Substring(iLastSep + 1);
                            // Colons are removed from the last segment, so a segment C: becomes C.
                            strFolderName = strFolderName.Replace(@":", @"");
                        }

                        // This is the same index as iLastSep. If folderPath has no backslash it is
                        // -1, Substring(0, -1) throws, and the outer catch ends the call before
                        // any file is read and without resetting the path status.
                        int iParentEnd = folderPath.LastIndexOf('\\');

                        // Example: C:\Out\Inbox gives the parent C:\Out, and appending the cleaned
                        // name gives C:\Out\Inbox again.
                        string tempParentFolderPath = folderPath.Substring(0, iParentEnd);

                        tempParentFolderPath = tempParentFolderPath + @"\" + strFolderName;
                    }
                }

                try
                {
                    // Emptied at the start of each call, so the type 26 record total logged at the
                    // end starts from zero for this folder or file.
                    seenAddresses.Clear();

                    // Raised only when a branch completes its output. It is the first number of
                    // the summary.
                    int iNumberFilesProcessed = 0;
                    // Number of candidate files, the second number of the summary: the matching
                    // .eml files of a folder, or 1 for a single path whatever its extension.
                    int iTotNum = 0;
                    // Keeps the path as it was passed in, because strTreePath is overwritten with
                    // each file path inside the loop and names the last file handled afterwards.
                    string strFilePath = strTreePath.ToString();

                    FileAttributes fileAttributes;

                    // Throws when the path is missing or unreadable. The inner catch then skips
                    // straight to clearing the status, and nothing is logged.
                    fileAttributes = File.GetAttributes(strFilePath);

                    // True when a folder was scanned. The relative-path step at the end uses it to
                    // tell a folder run from a single file.
                    bool bFolder = false;

                    string[] arrFilePaths;

                    // The text test catches combined flags. For example, a read-only folder prints
                    // as ReadOnly, Directory, which the equality test alone would miss.
                    if (fileAttributes.ToString().IndexOf("Directory") != -1 || fileAttributes == FileAttributes.Directory)
                    {
                        // Only the top level is listed, so subfolders are not searched by this
                        // call.
                        arrFilePaths = Directory.GetFiles(strFilePath, "*.eml", SearchOption.TopDirectoryOnly);

                        // num restarts at 0 for each folder, so numbered names such as Item-3.pdf
                        // or Report_3.msg and the 25-item cap count from the start of this folder.
                        // A single file keeps the caller's value.
                        num = 0;
                        bFolder = true;

                        // This pass only counts. Stopping on cancelRequested leaves iTotNum below
                        // the real count, while the processing loop below still walks the whole
                        // array and checks stopRequested instead.
                        for (int fileIndex = 0; fileIndex < arrFilePaths.Length; fileIndex++)
                        {
                            // cancelRequested is read only in this counting pass.
                            if (cancelRequested) break;

                            string strCandidatePath = arrFilePaths[fileIndex];
                            // The pattern *.eml can also return longer extensions such as .emlx,
                            // because a three-character extension in a search pattern matches
                            // extensions that begin with it. This test keeps only names that
                            // really end in .eml, ignoring case.
                            if (strCandidatePath.ToLower().EndsWith(".eml") == true)
                            {
                                iTotNum++;
                            }
                        }
                    }
                    else
                    {
                        // A single file is wrapped in a one-item array so that the same loop
                        // handles both cases.
                        arrFilePaths = new string[1];
                        arrFilePaths[0] = strTreePath;
                        iTotNum++;
                    }

                    // False on the first pass and true on every later pass. It decides whether an
                    // Exchange result removes an entry from the retry list or adds one.
                    bool bRetryPass = false;
                    // Position of the current file inside retryFileIndices. The scan on retry
                    // passes sets it, and RemoveAt uses it after a successful upload.
                    int iRetryPos = -1;
                    // Array indexes of files whose Exchange upload in type 11 failed twice on the
                    // first pass. Later passes visit only these.
                    List<int> retryFileIndices = new List<int>();

                    // attempt is advanced inside the body, which allows at most seven passes.
                    // Example: the first pass handles all files; if two uploads failed, the second
                    // pass visits only those two, and the loop ends as soon as the list is empty.
                    for (int attempt = 0; attempt < 7; )
                    {
                        // The text is built before the increment, so the second pass reports
                        // Attempt: 1.
                        string strAttemptStatus = @"Attempt: " + attempt.ToString() + @" Processed so far:";

                        // Nothing is shown for the first pass. Later passes put the attempt text
                        // on the status line, with false as the second argument.
                        if (attempt > 0) SetPathStatus(strAttemptStatus, false);

                        // After this step attempt is 1 on the first pass, which is why the retry
                        // filter below tests attempt > 1.
                        attempt++;

                        for (int fileIndex = 0; fileIndex < arrFilePaths.Length; fileIndex++)
                        {
                            try
                            {
                                // Check duplicates also if needed
                                if (attempt > 1)
                                {
                                    // An empty list on a retry pass means nothing is left to do,
                                    // so the pass stops at once.
                                    if (retryFileIndices.Count == 0) break;

                                    bool bInRetryList = false;
                                    // Linear search of the retry list. A match records its
                                    // position so that a later success removes exactly this entry.
                                    for (int retryPos = 0; retryPos < retryFileIndices.Count; retryPos++)
                                    {
                                        if (fileIndex == retryFileIndices[retryPos])
                                        {
                                            iRetryPos = retryPos;
                                            bInRetryList = true;
                                            break;
                                        }
                                    }
                                    // Files that are not waiting for a retry are skipped on retry
                                    // passes.
                                    if (bInRetryList == false) continue;
                                }

                                // From here strTreePath is the current file. Output names, size
                                // checks, copies and the final log line all read it.
                                strTreePath = arrFilePaths[fileIndex];

                                // Names that do not end in .eml are passed over without being
                                // counted or numbered.
                                if (strTreePath.ToLower().EndsWith(".eml") == true)
                                {
                                    if (ShowFinalDialog == true)
                                    {
                                        // With ShowFinalDialog set, a pass ends once num reaches
                                        // 25. Because num also grows on retry passes, retried
                                        // files count toward the same limit.
                                        if (num >= 25) break;
                                    }

                                    // stopRequested is set, for example, by choosing Abort in the
                                    // type 21 dialogs. It ends this pass, and any later pass stops
                                    // at its first .eml file the same way.
                                    if (stopRequested == true) break;

                                    // Progress receives the value before the increment, and the
                                    // incremented num is used in output names, so the first file
                                    // of a folder is number 1.
                                    UpdateProgress(num); num++;

                                    // A file that cannot be loaded throws here. The per-file catch
                                    // skips it without counting it, and it is not put on the retry
                                    // list.
                                    MailMessage eml = MailMessage.Load(strTreePath);

                                    // The Unicode MAPI form is used by the filters, file naming,
                                    // PST writing and the Exchange branches.
                                    MapiMessage mapiMessage = MapiMessage.FromMailMessage(eml, MapiConversionOptions.UnicodeFormat);

                                    try
                                    {
                                        // Copies the submit time into the delivery time, so the
                                        // Date row of the HTML header blocks, which reads
                                        // DeliveryTime first, shows the submit time. A failure
                                        // leaves the delivery time as loaded.
                                        mapiMessage.DeliveryTime = mapiMessage.ClientSubmitTime;
                                    }
                                    catch { }

                                    // This is not a copy. Both names refer to the same object, so
                                    // changes made below to attachments, body text or body
                                    // encoding also change eml.
                                    MailMessage mailMsg_Copy = eml;

                                    bool bSaveItem = true;

                                    // Filters apply only when the advanced check box is ticked;
                                    // otherwise every loaded message goes on to be saved.
                                    if (advancedCheck.Checked == true)
                                    {
                                        try
                                        {
                                            // MatchesFilters gets the MAPI message, the sender
                                            // text and the date. A null From makes ToString throw,
                                            // and the catch then keeps the message, so a failed
                                            // check counts as a pass.
                                            bSaveItem = MatchesFilters(mapiMessage, mailMsg_Copy.From.ToString(), mailMsg_Copy.Date);
                                        }
                                        catch
                                        {
                                            bSaveItem = true;
                                        }
                                    }

                                    // Every saving branch below runs only for a message that
                                    // passed the filter or was not filtered.
                                    if (bSaveItem == true)
                                    {
                                        #region Save as PST
                                        // Type 0 appends the MAPI message to the PST folder
                                        // supplied by the caller.
                                        if (iSavingType == 0)
                                        {
                                            folderInfo_Write.AddMessage(mapiMessage);

                                            iNumberFilesProcessed++;
                                        }
                                        #endregion

                                        #region Save in MSG file
                                        else if (iSavingType == 1)
                                        {
                                            string strFileName = string.Empty;
                                            string strMSGFileName = string.Empty;

                                            // BuildFileName turns the message, its number and its
                                            // source path into a base name; the extension is added
                                            // here.
                                            strFileName = BuildFileName(mapiMessage, mailMsg_Copy, num, strTreePath);

                                            strMSGFileName = folderPath + @"\" + strFileName + ".msg";

                                            // On a clash the number is appended once. With num 7,
                                            // Report.msg becomes Report_7.msg.
                                            if (File.Exists(strMSGFileName) == true)
                                            {
                                                strMSGFileName = folderPath + @"\" + strFileName + "_" + num + ".msg";
                                            }

                                            // Check if path length is more than 260, then truncate down
                                            try
                                            {
                                                // Tests the name by creating the file. A name that
                                                // is too long or contains characters Windows refuses
                                                // makes File.Create throw, and the empty catch hides
                                                // the error.
                                                using (FileStream fsw = File.Create(strMSGFileName))
                                                {
                                                    File.Create(strMSGFileName).Close();
                                                }
                                            }
                                            catch { }

                                            // If the test file exists, it is removed so the save
                                            // starts fresh. Otherwise the name falls back to the
                                            // bare number, for example 7.msg.
                                            if (File.Exists(strMSGFileName) == true)
                                            {
                                                File.Delete(strMSGFileName);
                                            }
                                            else
                                            {
                                                strMSGFileName = folderPath + @"\" + num.ToString() + ".msg";
                                            }

                                            // Unicode MSG format that keeps the message's own
                                            // dates rather than the time of saving.
                                            MsgSaveOptions saveOp = new MsgSaveOptions(MailMessageSaveType.OutlookMessageFormatUnicode);
                                            saveOp.PreserveOriginalDates = true;

                                            // The MailMessage object, not the MAPI form, is what
                                            // gets saved here.
                                            mailMsg_Copy.Save(strMSGFileName, saveOp);

                                            iNumberFilesProcessed++;
                                        }
                                        #endregion

                                        #region Save as MHTML
                                        else if (iSavingType == 3)
                                        {
                                            // Type 3 has two outputs. Mode 7 writes an MHTML file
                                            // named like the MSG output; any other mode writes an
                                            // HTML file with a header block of message details in
                                            // front.
                                            if (operationMode == 7)
                                            {
                                                string strFileName = string.Empty;
                                                string strMSGFileName = string.Empty;

                                                // Same naming, clash and probe steps as the MSG
                                                // branch, with the .mhtml extension.
                                                strFileName = BuildFileName(mapiMessage, mailMsg_Copy, num, strTreePath);

                                                strMSGFileName = folderPath + @"\" + strFileName + ".mhtml";

                                                if (File.Exists(strMSGFileName) == true)
                                                {
                                                    strMSGFileName = folderPath + @"\" + strFileName + "_" + num + ".mhtml";
                                                }

                                                // Check if path length is more than 260, then truncate down
                                                try
                                                {
                                                    using (FileStream fsw = File.Create(strMSGFileName))
                                                    {
                                                        File.Create(strMSGFileName).Close();
                                                    }
                                                }
                                                catch { }

                                                if (File.Exists(strMSGFileName) == true)
                                                {
                                                    File.Delete(strMSGFileName);
                                                }
                                                else
                                                {
                                                    strMSGFileName = folderPath + @"\" + num.ToString() + ".mhtml";
                                                }

                                                // Saved with the default MHTML options. For num 7
                                                // the fallback name would be 7.mhtml.
                                                mailMsg_Copy.Save(strMSGFileName, SaveOptions.DefaultMhtml);

                                                iNumberFilesProcessed++;
                                            }
                                            else
                                            {
                                                // This html_N.msg path is not written here; it is
                                                // only deleted if a file of that name is already
                                                // present.
                                                string strResultPath = folderPath + @"\html_" + num.ToString() + ".msg";

                                                try
                                                {
                                                    // Sets UTF-8 as the body encoding before export,
                                                    // since the saved HTML is read back below as UTF-8.
                                                    // A failure is ignored.
                                                    mailMsg_Copy.BodyEncoding = System.Text.Encoding.UTF8;
                                                }
                                                catch { }

                                                try
                                                {
                                                    string strFileName = string.Empty;
                                                    string strBelmetixFileName = string.Empty;

                                                    // Same naming, clash and probe steps as the MSG
                                                    // branch, with the .html extension and a fallback
                                                    // such as 7.html.
                                                    strFileName = BuildFileName(mapiMessage, mailMsg_Copy, num, strTreePath);

                                                    strBelmetixFileName = folderPath + @"\" + strFileName + ".html";

                                                    if (File.Exists(strBelmetixFileName) == true)
                                                    {
                                                        strBelmetixFileName = folderPath + @"\" + strFileName + "_" + num + ".html";
                                                    }

                                                    // Check if path length is more than 260, then truncate down
                                                    try
                                                    {
                                                        using (FileStream fsw = File.Create(strBelmetixFileName))
                                                        {
                                                            File.Create(strBelmetixFileName).Close();
                                                        }
                                                    }
                                                    catch { }

                                                    if (File.Exists(strBelmetixFileName) == true)
                                                    {
                                                        File.Delete(strBelmetixFileName);
                                                    }
                                                    else
                                                    {
                                                        strBelmetixFileName = folderPath + @"\" + num.ToString() + ".html";
                                                    }

                                                    // The message's own HTML is written first. It is
                                                    // read back and placed after the header block once
                                                    // that block is built.
                                                    mailMsg_Copy.Save(strBelmetixFileName, SaveOptions.DefaultHtml);

                                                    if (File.Exists(strResultPath) == true)
                                                        File.Delete(strResultPath);

                                                    // Raw bytes of the HTML just saved; they are decoded
                                                    // as UTF-8 when appended.
                                                    byte[] arrData = File.ReadAllBytes(strBelmetixFileName);

                                                    // A second MAPI conversion of the same message, used
                                                    // only to list attachment names.
                                                    MapiMessage mapiForAttachments = MapiMessage.FromMailMessage(mailMsg_Copy, MapiConversionOptions.UnicodeFormat);

                                                    string strAttachment = string.Empty;

                                                    foreach (MapiAttachment attachment in mapiForAttachments.Attachments)
                                                    {
                                                        try
                                                        {
                                                            string strItemName = string.Empty;

                                                            // Each attachment's name is chosen in this order:
                                                            // LongFileName, then DisplayName, then FileName. If
                                                            // all three are null the name stays empty and the
                                                            // attachment is left out of the list.
                                                            if (attachment.LongFileName != null)
                                                                strItemName = attachment.LongFileName;
                                                            else if (attachment.DisplayName != null)
                                                                strItemName = attachment.DisplayName;
                                                            else if (attachment.FileName != null)
                                                                strItemName = attachment.FileName;

                                                            if (strItemName.Length > 0)
                                                            {
                                                                // Names are joined with a separator after each one.
                                                                // Two attachments a.pdf and b.jpg give a.pdf, b.jpg
                                                                // followed by one more comma and space.
                                                                strAttachment = strAttachment + strItemName;
                                                                strAttachment = strAttachment + ", ";
                                                            }
                                                        }
                                                        catch { }
                                                    }

                                                    string copyText = string.Empty;
                                                    string from = string.Empty;

                                                    try
                                                    {
                                                        // Resource text placed in front of the Date label.
                                                        // If the lookup fails, the label appears on its own.
                                                        copyText = Resources.ResourceStrings.GetString(31391);
                                                    }
                                                    catch
                                                    {

                                                    }

                                                    // Despite its name, from holds the whole HTML header
                                                    // block. It starts with this paragraph, then adds
                                                    // one paragraph per present field in this order:
                                                    // date, From, To, CC, BCC, Subject, Attachment.
                                                    from = "<p><span style='font-size:10.0pt;font-family:\"Calibri\",sans-serif;' lang='EN-US'>"
                                                        + copyText + "</span><b>&nbsp;Date:-&nbsp;</b><span style='font-size:10.0pt;font-family:\"Calibri\",sans-serif' lang='EN-US'>";

                                                    try
                                                    {
                                                        // DeliveryTime is used when its text is non-empty,
                                                        // otherwise the message Date. Each row wraps its
                                                        // value in &lt;&lt; and &gt;&gt;, which the browser
                                                        // shows as << and >>.
                                                        if (mapiMessage.DeliveryTime.ToString().Length > 0)
                                                            from = from + "</p><b></b>&nbsp;&nbsp;&lt;&lt;" + mapiMessage.DeliveryTime.ToString() + "&gt;&gt;</span></p>";
                                                        else if (mailMsg_Copy.Date.ToString().Length > 0)
                                                            from = from + "</p><b></b>&nbsp;&nbsp;&lt;&lt;" + mailMsg_Copy.Date.ToString() + "&gt;&gt;</span></p>";
                                                    }
                                                    catch
                                                    {

                                                    }

                                                    try
                                                    {
                                                        // Line breaks are removed so a folded address header
                                                        // stays on one row of the block. A null From throws,
                                                        // and the catch skips the row.
                                                        if (mailMsg_Copy.From.ToString().Length > 0)
                                                        {
                                                            string temp = mailMsg_Copy.From.ToString();
                                                            temp = temp.Replace("\r", "");
                                                            temp = temp.Replace("\n", "");

                                                            from = from + "<p><span style='font-size:10.0pt;font-family:\"Calibri\",sans-serif' lang='EN-US'><b>From:</b> &lt;&lt;" + temp + "&gt;&gt;</span></p>";
                                                        }
                                                    }
                                                    catch
                                                    {

                                                    }

                                                    try
                                                    {
                                                        // The To row follows the same rules as From: it is
                                                        // written only when its text is non-empty, with CR
                                                        // and LF removed.
                                                        if (mailMsg_Copy.To.ToString().Length > 0)
                                                        {
                                                            string temp = mailMsg_Copy.To.ToString();
                                                            temp = temp.Replace("\r", "");
                                                            temp = temp.Replace("\n", "");

                                                            from = from + "<p><span style='font-size:10.0pt;font-family:\"Calibri\",sans-serif' lang='EN-US'><b>To:</b> &lt;&lt;" + temp + "&gt;&gt;</span></p>";
                                                        }
                                                    }
                                                    catch
                                                    {

                                                    }

                                                    try
                                                    {
                                                        // CC and BCC rows are written only when the
                                                        // collection has entries, tested by Count rather
                                                        // than by text length.
                                                        if (mailMsg_Copy.CC.Count > 0)
                                                        {
                                                            string temp = mailMsg_Copy.CC.ToString();
                                                            temp = temp.Replace("\r", "");
                                                            temp = temp.Replace("\n", "");

                                                            from = from + "<p><span style='font-size:10.0pt;font-family:\"Calibri\",sans-serif' lang='EN-US'><b>CC:</b> &lt;&lt;" + temp + "&gt;&gt;</span></p>";
                                                        }
                                                    }
                                                    catch
                                                    {

                                                    }

                                                    try
                                                    {
                                                        if (mailMsg_Copy.Bcc.Count > 0)
                                                        {
                                                            string temp = mailMsg_Copy.Bcc.ToString();
                                                            temp = temp.Replace("\r", "");
                                                            temp = temp.Replace("\n", "");

                                                            from = from + "<p><span style='font-size:10.0pt;font-family:\"Calibri\",sans-serif' lang='EN-US'><b>BCC:</b> &lt;&lt;" + temp + "&gt;&gt;</span></p>";
                                                        }
                                                    }
                                                    catch
                                                    {

                                                    }

                                                    try
                                                    {
                                                        // The subject goes in as it stands, without the
                                                        // line-break removal used for the addresses.
                                                        if (mailMsg_Copy.Subject.ToString().Length > 0)
                                                        {
                                                            from = from + "<p><span style='font-size:10.0pt;font-family:\"Calibri\",sans-serif' lang='EN-US'><b>Subject:</b> &lt;&lt;" + mailMsg_Copy.Subject.ToString() + "&gt;&gt;</span></p>";
                                                        }
                                                    }
                                                    catch
                                                    {

                                                    }

                                                    // The attachment row appears only when at least one
                                                    // attachment had a name.
                                                    if (strAttachment.Length > 0)
                                                        from = from + "<p><span style='font-size:10.0pt;font-family:\"Calibri\",sans-serif' lang='EN-US'><b>Attachment:</b> &lt;&lt;" + strAttachment.ToString() + "&gt;&gt;</span></p>";

                                                    // A resource string separates the header block from
                                                    // the message body.
                                                    from += Resources.ResourceStrings.GetString(31166);
                                                    // The saved HTML follows as UTF-8 text, so the
                                                    // header markup comes before the HTML document's own
                                                    // markup; a <br/> closes the result.
                                                    from += System.Text.Encoding.UTF8.GetString(arrData);
                                                    from += "<br/>";

                                                    // The .html output is overwritten with header plus
                                                    // body, encoded as UTF-8.
                                                    File.WriteAllBytes(strBelmetixFileName, System.Text.Encoding.UTF8.GetBytes(from));

                                                    // Counted only after the final write. Any exception
                                                    // in this block is swallowed and leaves the message
                                                    // uncounted.
                                                    iNumberFilesProcessed++;
                                                }
                                                catch { }
                                            }
                                        }
                                        #endregion

                                        #region Save as EML file
                                        else if (iSavingType == 2)
                                        {
                                            string strFileName = string.Empty;
                                            string strMSGFileName = string.Empty;

                                            // Type 2 uses the same naming, clash and probe steps
                                            // as the MSG branch, with .eml and a fallback such as
                                            // 7.eml.
                                            strFileName = BuildFileName(mapiMessage, mailMsg_Copy, num, strTreePath);

                                            strMSGFileName = folderPath + @"\" + strFileName + ".eml";

                                            if (File.Exists(strMSGFileName) == true)
                                            {
                                                strMSGFileName = folderPath + @"\" + strFileName + @"_" + num + ".eml";
                                            }

                                            // Check if path length is more than 260, then truncate down
                                            try
                                            {
                                                using (FileStream fsw = File.Create(strMSGFileName))
                                                {
                                                    File.Create(strMSGFileName).Close();
                                                }
                                            }
                                            catch { }

                                            if (File.Exists(strMSGFileName) == true)
                                            {
                                                File.Delete(strMSGFileName);
                                            }
                                            else
                                            {
                                                strMSGFileName = folderPath + @"\" + num.ToString() + ".eml";
                                            }

                                            // In operationMode 3 a resource suffix is added after
                                            // the name chosen above. This happens after the probe,
                                            // so the probe tested the name without the suffix.
                                            if (operationMode == 3)
                                            {
                                                strMSGFileName = strMSGFileName + Resources.ResourceStrings.GetString(31793);
                                            }

                                            // Saved with the default EML options.
                                            mailMsg_Copy.Save(strMSGFileName, SaveOptions.DefaultEml);

                                            iNumberFilesProcessed++;
                                        }
                                        #endregion

                                        #region Mbox
                                        else if (iSavingType == 4)
                                        {
                                            // Type 4 writes through the shared writer set up
                                            // before the loop, or the one kept from an earlier
                                            // call when the target file already existed.
                                            mboxWriter.WriteMessage(mailMsg_Copy);
                                            iNumberFilesProcessed++;
                                        }
                                        #endregion

                                        else if (iSavingType == 6)
                                        {
                                            // Type 6 starts like the HTML export. This html_N.msg
                                            // path is only deleted if present, and a temporary
                                            // html_N.html holds the body with its header block.
                                            string strBelmetixFileName = folderPath + @"\html_" + num.ToString() + ".msg";

                                            try
                                            {
                                                mailMsg_Copy.BodyEncoding = System.Text.Encoding.UTF8;
                                            }
                                            catch { }

                                            try
                                            {
                                                // The temporary HTML sits in folderPath and is named
                                                // by number, for example html_7.html. It is removed
                                                // after printing.
                                                string strResultPath = folderPath + @"\html_" + num.ToString() + ".html";

                                                mailMsg_Copy.Save(strResultPath, SaveOptions.DefaultHtml);

                                                if (File.Exists(strBelmetixFileName) == true) File.Delete(strBelmetixFileName);

                                                // The exported HTML is read back so the header block
                                                // can be placed in front of it.
                                                byte[] arrData = File.ReadAllBytes(strResultPath);

                                                MapiMessage mapiForAttachments = MapiMessage.FromMailMessage(mailMsg_Copy, MapiConversionOptions.UnicodeFormat);

                                                string strAttachment = string.Empty;

                                                // Attachment names are gathered exactly as in the
                                                // type 3 HTML export.
                                                foreach (MapiAttachment attachment in mapiForAttachments.Attachments)
                                                {
                                                    try
                                                    {
                                                        string strItemName = string.Empty;

                                                        if (attachment.LongFileName != null)
                                                            strItemName = attachment.LongFileName;
                                                        else if (attachment.DisplayName != null)
                                                            strItemName = attachment.DisplayName;
                                                        else if (attachment.FileName != null)
                                                            strItemName = attachment.FileName;

                                                        if (strItemName.Length > 0)
                                                        {
                                                            strAttachment = strAttachment + strItemName;
                                                            strAttachment = strAttachment + ", ";
                                                        }
                                                    }
                                                    catch { }
                                                }

                                                string copyText = string.Empty;
                                                string from = string.Empty;

                                                try
                                                {
                                                    copyText = Resources.ResourceStrings.GetString(31391);
                                                }
                                                catch
                                                {

                                                }

                                                // The header block is built with the same rows and
                                                // rules as in the type 3 HTML export.
                                                from = "<p><span style='font-size:10.0pt;font-family:\"Calibri\",sans-serif;' lang='EN-US'>"
                                                    + copyText + "</span><b>&nbsp;Date:-&nbsp;</b><span style='font-size:10.0pt;font-family:\"Calibri\",sans-serif' lang='EN-US'>";

                                                try
                                                {
                                                    if (mapiMessage.DeliveryTime.ToString().Length > 0)
                                                        from = from + "</p><b></b>&nbsp;&nbsp;&lt;&lt;" + mapiMessage.DeliveryTime.ToString() + "&gt;&gt;</span></p>";
                                                    else if (mailMsg_Copy.Date.ToString().Length > 0)
                                                        from = from + "</p><b></b>&nbsp;&nbsp;&lt;&lt;" + mailMsg_Copy.Date.ToString() + "&gt;&gt;</span></p>";
                                                }
                                                catch
                                                {

                                                }

                                                try
                                                {
                                                    if (mailMsg_Copy.From.ToString().Length > 0)
                                                    {
                                                        string temp = mailMsg_Copy.From.ToString();
                                                        temp = temp.Replace("\r", "");
                                                        temp = temp.Replace("\n", "");

                                                        from = from + "<p><span style='font-size:10.0pt;font-family:\"Calibri\",sans-serif' lang='EN-US'><b>From:</b> &lt;&lt;" + temp + "&gt;&gt;</span></p>";
                                                    }
                                                }
                                                catch
                                                {

                                                }

                                                try
                                                {
                                                    if (mailMsg_Copy.To.ToString().Length > 0)
                                                    {
                                                        string temp = mailMsg_Copy.To.ToString();
                                                        temp = temp.Replace("\r", "");
                                                        temp = temp.Replace("\n", "");

                                                        from = from + "<p><span style='font-size:10.0pt;font-family:\"Calibri\",sans-serif' lang='EN-US'><b>To:</b> &lt;&lt;" + temp + "&gt;&gt;</span></p>";
                                                    }
                                                }
                                                catch
                                                {

                                                }

                                                try
                                                {
                                                    if (mailMsg_Copy.CC.Count > 0)
                                                    {
                                                        string temp = mailMsg_Copy.CC.ToString();
                                                        temp = temp.Replace("\r", "");
                                                        temp = temp.Replace("\n", "");

                                                        from = from + "<p><span style='font-size:10.0pt;font-family:\"Calibri\",sans-serif' lang='EN-US'><b>CC:</b> &lt;&lt;" + temp + "&gt;&gt;</span></p>";
                                                    }
                                                }
                                                catch
                                                {

                                                }

                                                try
                                                {
                                                    if (mailMsg_Copy.Bcc.Count > 0)
                                                    {
                                                        string temp = mailMsg_Copy.Bcc.ToString();
                                                        temp = temp.Replace("\r", "");
                                                        temp = temp.Replace("\n", "");

                                                        from = from + "<p><span style='font-size:10.0pt;font-family:\"Calibri\",sans-serif' lang='EN-US'><b>BCC:</b> &lt;&lt;" + temp + "&gt;&gt;</span></p>";
                                                    }
                                                }
                                                catch
                                                {

                                                }

                                                try
                                                {
                                                    if (mailMsg_Copy.Subject.ToString().Length > 0)
                                                    {
                                                        from = from + "<p><span style='font-size:10.0pt;font-family:\"Calibri\",sans-serif' lang='EN-US'><b>Subject:</b> &lt;&lt;" + mailMsg_Copy.Subject.ToString() + "&gt;&gt;</span></p>";
                                                    }
                                                }
                                                catch
                                                {

                                                }

                                                if (strAttachment.Length > 0)
                                                    from = from + "<p><span style='font-size:10.0pt;font-family:\"Calibri\",sans-serif' lang='EN-US'><b>Attachment:</b> &lt;&lt;" + strAttachment.ToString() + "&gt;&gt;</span></p>";

                                                from += Resources.ResourceStrings.GetString(31166);
                                                from += System.Text.Encoding.UTF8.GetString(arrData);
                                                from += "<br/>";

                                                // The temporary HTML is overwritten with header plus
                                                // body in UTF-8.
                                                File.WriteAllBytes(strResultPath, System.Text.Encoding.UTF8.GetBytes(from));

                                                string strFileName = string.Empty;
                                                string strMSGFileName = string.Empty;

                                                strFileName = BuildFileName(mapiMessage, mailMsg_Copy, num, strTreePath);

                                                // The printed file's base name comes from
                                                // BuildFileName plus a resource extension. It goes
                                                // through the same clash and probe steps as the MSG
                                                // branch.
                                                strMSGFileName = folderPath + @"\" + strFileName + Resources.ResourceStrings.GetString(31796);

                                                if (File.Exists(strMSGFileName) == true)
                                                {
                                                    strMSGFileName = folderPath + @"\" + strFileName + "_" + num + Resources.ResourceStrings.GetString(31796);
                                                }

                                                // Check if path length is more than 260, then truncate down
                                                try
                                                {
                                                    using (FileStream fsw = File.Create(strMSGFileName))
                                                    {
                                                        File.Create(strMSGFileName).Close();
                                                    }
                                                }
                                                catch { }

                                                if (File.Exists(strMSGFileName) == true)
                                                {
                                                    File.Delete(strMSGFileName);
                                                }
                                                else
                                                {
                                                    strMSGFileName = folderPath + @"\" + num.ToString() + Resources.ResourceStrings.GetString(31805);
                                                }

                                                // MailPrinter renders mailMsg_Copy with
                                                // FormattingFlags set to None and writes it in TIFF
                                                // format to the name chosen above.
                                                MailPrinter printer = new MailPrinter();
                                                printer.FormattingFlags = MessageFormattingFlags.None;
                                                printer.Print(mailMsg_Copy, strMSGFileName, PrintFormat.Tiff);

                                                // The temporary HTML is deleted once printing is
                                                // done, which leaves the printed file as the output.
                                                if (File.Exists(strResultPath) == true) File.Delete(strResultPath);

                                                // Counted only if every step from the HTML export to
                                                // the print ran without an exception.
                                                iNumberFilesProcessed++;
                                            }
                                            catch { }
                                        }

                                        else if (iSavingType == 7)
                                        {
                                            // Type 7 repeats the type 6 steps up to the temporary
                                            // HTML with its header, then settles a name with its
                                            // own resource extension.
                                            string strBelmetixFileName = folderPath + @"\html_" + num.ToString() + ".msg";

                                            try
                                            {
                                                mailMsg_Copy.BodyEncoding = System.Text.Encoding.UTF8;
                                            }
                                            catch { }

                                            try
                                            {
                                                string strResultPath = folderPath + @"\html_" + num.ToString() + ".html";

                                                // The same temporary html_N.html as in type 6, read
                                                // back below for the header block.
                                                mailMsg_Copy.Save(strResultPath, SaveOptions.DefaultHtml);

                                                if (File.Exists(strBelmetixFileName) == true) File.Delete(strBelmetixFileName);

                                                byte[] arrData = File.ReadAllBytes(strResultPath);

                                                MapiMessage mapiForAttachments = MapiMessage.FromMailMessage(mailMsg_Copy, MapiConversionOptions.UnicodeFormat);

                                                string strAttachment = string.Empty;

                                                foreach (MapiAttachment attachment in mapiForAttachments.Attachments)
                                                {
                                                    try
                                                    {
                                                        string strItemName = string.Empty;

                                                        if (attachment.LongFileName != null)
                                                            strItemName = attachment.LongFileName;
                                                        else if (attachment.DisplayName != null)
                                                            strItemName = attachment.DisplayName;
                                                        else if (attachment.FileName != null)
                                                            strItemName = attachment.FileName;

                                                        if (strItemName.Length > 0)
                                                        {
                                                            strAttachment = strAttachment + strItemName;
                                                            strAttachment = strAttachment + ", ";
                                                        }
                                                    }
                                                    catch { }
                                                }

                                                string copyText = string.Empty;
                                                string from = string.Empty;

                                                try
                                                {
                                                    copyText = Resources.ResourceStrings.GetString(31391);
                                                }
                                                catch
                                                {

                                                }

                                                from = "<p><span style='font-size:10.0pt;font-family:\"Calibri\",sans-serif;' lang='EN-US'>"
                                                    + copyText + "</span><b>&nbsp;Date:-&nbsp;</b><span style='font-size:10.0pt;font-family:\"Calibri\",sans-serif' lang='EN-US'>";

                                                try
                                                {
                                                    if (mapiMessage.DeliveryTime.ToString().Length > 0)
                                                        from = from + "</p><b></b>&nbsp;&nbsp;&lt;&lt;" + mapiMessage.DeliveryTime.ToString() + "&gt;&gt;</span></p>";
                                                    else if (mailMsg_Copy.Date.ToString().Length > 0)
                                                        from = from + "</p><b></b>&nbsp;&nbsp;&lt;&lt;" + mailMsg_Copy.Date.ToString() + "&gt;&gt;</span></p>";
                                                }
                                                catch
                                                {

                                                }

                                                try
                                                {
                                                    if (mailMsg_Copy.From.ToString().Length > 0)
                                                    {
                                                        string temp = mailMsg_Copy.From.ToString();
                                                        temp = temp.Replace("\r", "");
                                                        temp = temp.Replace("\n", "");

                                                        from = from + "<p><span style='font-size:10.0pt;font-family:\"Calibri\",sans-serif' lang='EN-US'><b>From:</b> &lt;&lt;" + temp + "&gt;&gt;</span></p>";
                                                    }
                                                }
                                                catch
                                                {

                                                }

                                                try
                                                {
                                                    if (mailMsg_Copy.To.ToString().Length > 0)
                                                    {
                                                        string temp = mailMsg_Copy.To.ToString();
                                                        temp = temp.Replace("\r", "");
                                                        temp = temp.Replace("\n", "");

                                                        from = from + "<p><span style='font-size:10.0pt;font-family:\"Calibri\",sans-serif' lang='EN-US'><b>To:</b> &lt;&lt;" + temp + "&gt;&gt;</span></p>";
                                                    }
                                                }
                                                catch
                                                {

                                                }

                                                try
                                                {
                                                    if (mailMsg_Copy.CC.Count > 0)
                                                    {
                                                        string temp = mailMsg_Copy.CC.ToString();
                                                        temp = temp.Replace("\r", "");
                                                        temp = temp.Replace("\n", "");

                                                        from = from + "<p><span style='font-size:10.0pt;font-family:\"Calibri\",sans-serif' lang='EN-US'><b>CC:</b> &lt;&lt;" + temp + "&gt;&gt;</span></p>";
                                                    }
                                                }
                                                catch
                                                {

                                                }

                                                try
                                                {
                                                    if (mailMsg_Copy.Bcc.Count > 0)
                                                    {
                                                        string temp = mailMsg_Copy.Bcc.ToString();
                                                        temp = temp.Replace("\r", "");
                                                        temp = temp.Replace("\n", "");

                                                        from = from + "<p><span style='font-size:10.0pt;font-family:\"Calibri\",sans-serif' lang='EN-US'><b>BCC:</b> &lt;&lt;" + temp + "&gt;&gt;</span></p>";
                                                    }
                                                }
                                                catch
                                                {

                                                }

                                                try
                                                {
                                                    if (mailMsg_Copy.Subject.ToString().Length > 0)
                                                    {
                                                        from = from + "<p><span style='font-size:10.0pt;font-family:\"Calibri\",sans-serif' lang='EN-US'><b>Subject:</b> &lt;&lt;" + mailMsg_Copy.Subject.ToString() + "&gt;&gt;</span></p>";
                                                    }
                                                }
                                                catch
                                                {

                                                }

                                                if (strAttachment.Length > 0)
                                                    from = from + "<p><span style='font-size:10.0pt;font-family:\"Calibri\",sans-serif' lang='EN-US'><b>Attachment:</b> &lt;&lt;" + strAttachment.ToString() + "&gt;&gt;</span></p>";

                                                from += Resources.ResourceStrings.GetString(31166);
                                                from += System.Text.Encoding.UTF8.GetString(arrData);
                                                from += "<br/>";

                                                // Overwrites the temporary HTML with header plus
                                                // body.
                                                File.WriteAllBytes(strResultPath, System.Text.Encoding.UTF8.GetBytes(from));

                                                string strFileName = string.Empty;
                                                string strMSGFileName = string.Empty;

                                                strFileName = BuildFileName(mapiMessage, mailMsg_Copy, num, strTreePath);

                                                // Base name from BuildFileName plus a resource
                                                // extension, through the usual clash and probe
                                                // steps. The fallback keeps the same extension.
                                                strMSGFileName = folderPath + @"\" + strFileName + Resources.ResourceStrings.GetString(31814);

                                                if (File.Exists(strMSGFileName) == true)
                                                {
                                                    strMSGFileName = folderPath + @"\" + strFileName + "_" + num + Resources.ResourceStrings.GetString(31814);
                                                }

                                                // Check if path length is more than 260, then truncate down
                                                try
                                                {
                                                    using (FileStream fsw = File.Create(strMSGFileName))
                                                    {
                                                        File.Create(strMSGFileName).Close();
                                                    }
                                                }
                                                catch { }

                                                if (File.Exists(strMSGFileName) == true)
                                                {
                                                    File.Delete(strMSGFileName);
                                                }
                                                else
                                                {
                                                    strMSGFileName = folderPath + @"\" + num.ToString() + Resources.ResourceStrings.GetString(31814);
                                                }

                                                // The temporary HTML is removed, and the message
                                                // counts if nothing above threw.
                                                if (File.Exists(strResultPath) == true) File.Delete(strResultPath);

                                                iNumberFilesProcessed++;
                                            }
                                            catch { }
                                        }

                                        else if (iSavingType == 8)
                                        {
                                            // Type 8 follows types 6 and 7, but also saves each
                                            // attachment into an Attachments subfolder of
                                            // folderPath and lists the saved names in the header.
                                            string strBelmetixFileName = folderPath + @"\html_" + num.ToString() + ".msg";

                                            try
                                            {
                                                mailMsg_Copy.BodyEncoding = System.Text.Encoding.UTF8;
                                            }
                                            catch { }

                                            try
                                            {
                                                string strResultPath = folderPath + @"\html_" + num.ToString() + ".html";

                                                mailMsg_Copy.Save(strResultPath, SaveOptions.DefaultHtml);

                                                if (File.Exists(strBelmetixFileName) == true) File.Delete(strBelmetixFileName);

                                                byte[] arrData = File.ReadAllBytes(strResultPath);

                                                MapiMessage mapiForAttachments = MapiMessage.FromMailMessage(mailMsg_Copy, MapiConversionOptions.UnicodeFormat);

                                                string strAttachment = string.Empty;

                                                foreach (MapiAttachment attachment in mapiForAttachments.Attachments)
                                                {
                                                    try
                                                    {
                                                        string strItemName = string.Empty;

                                                        if (attachment.LongFileName != null)
                                                            strItemName = attachment.LongFileName;
                                                        else if (attachment.DisplayName != null)
                                                            strItemName = attachment.DisplayName;
                                                        else if (attachment.FileName != null)
                                                            strItemName = attachment.FileName;
                                                        strItemName = Path.GetFileName(strItemName.Replace('\\', '/')); // its name alone: the file stays in the folder

                                                        // Check if directory exists... if not, create..
                                                        string folderPathAtt = folderPath + @"\Attachments";
                                                        // The subfolder is created by the first attachment
                                                        // that reaches this point.
                                                        if (Directory.Exists(folderPathAtt) == false)
                                                        {
                                                            Directory.CreateDirectory(folderPathAtt);
                                                        }

                                                        // An attachment with no name at all still reaches
                                                        // the save with a path ending in a backslash, but it
                                                        // is not added to the listed names.
                                                        string fileNameWithPath = folderPathAtt + @"\" + strItemName;

                                                        if (File.Exists(fileNameWithPath) == true)
                                                        {
                                                            // On a clash the message number is put in front
                                                            // once. With num 7, report.pdf becomes 7_report.pdf.
                                                            strItemName = num + "_" + strItemName;
                                                            fileNameWithPath = folderPathAtt + @"\" + strItemName;
                                                        }

                                                        // The attachment is saved before its name is listed,
                                                        // so a failing save leaves the name out of the
                                                        // header.
                                                        attachment.Save(fileNameWithPath);

                                                        if (strItemName.Length > 0)
                                                        {
                                                            strAttachment = strAttachment + strItemName;
                                                            strAttachment = strAttachment + ", ";
                                                        }
                                                    }
                                                    catch { }
                                                }

                                                string copyText = string.Empty;
                                                string from = string.Empty;

                                                try
                                                {
                                                    copyText = Resources.ResourceStrings.GetString(31391);
                                                }
                                                catch
                                                {

                                                }

                                                from = "<p><span style='font-size:10.0pt;font-family:\"Calibri\",sans-serif' lang='EN-US'>"
                                                    + copyText + "</span><b>&nbsp;Date:-&nbsp;</b><span style='font-size:10.0pt;font-family:\"Calibri\",sans-serif' lang='EN-US'>";

                                                try
                                                {
                                                    if (mapiMessage.DeliveryTime.ToString().Length > 0)
                                                        from = from + "</p><b></b>&nbsp;&nbsp;&lt;&lt;" + mapiMessage.DeliveryTime.ToString() + "&gt;&gt;</span></p>";
                                                    else if (mailMsg_Copy.Date.ToString().Length > 0)
                                                        from = from + "</p><b></b>&nbsp;&nbsp;&lt;&lt;" + mailMsg_Copy.Date.ToString() + "&gt;&gt;</span></p>";
                                                }
                                                catch
                                                {

                                                }

                                                try
                                                {
                                                    if (mailMsg_Copy.From.ToString().Length > 0)
                                                    {
                                                        string temp = mailMsg_Copy.From.ToString();
                                                        temp = temp.Replace("\r", "");
                                                        temp = temp.Replace("\n", "");

                                                        from = from + "<p><span style='font-size:10.0pt;font-family:\"Calibri\",sans-serif' lang='EN-US'><b>From:</b> &lt;&lt;" + temp + "&gt;&gt;</span></p>";
                                                    }
                                                }
                                                catch
                                                {

                                                }

                                                try
                                                {
                                                    if (mailMsg_Copy.To.ToString().Length > 0)
                                                    {
                                                        string temp = mailMsg_Copy.To.ToString();
                                                        temp = temp.Replace("\r", "");
                                                        temp = temp.Replace("\n", "");

                                                        from = from + "<p><span style='font-size:10.0pt;font-family:\"Calibri\",sans-serif' lang='EN-US'><b>To:</b> &lt;&lt;" + temp + "&gt;&gt;</span></p>";
                                                    }
                                                }
                                                catch
                                                {

                                                }

                                                try
                                                {
                                                    if (mailMsg_Copy.CC.Count > 0)
                                                    {
                                                        string temp = mailMsg_Copy.CC.ToString();
                                                        temp = temp.Replace("\r", "");
                                                        temp = temp.Replace("\n", "");

                                                        from = from + "<p><span style='font-size:10.0pt;font-family:\"Calibri\",sans-serif' lang='EN-US'><b>CC:</b> &lt;&lt;" + temp + "&gt;&gt;</span></p>";
                                                    }
                                                }
                                                catch
                                                {

                                                }

                                                try
                                                {
                                                    if (mailMsg_Copy.Bcc.Count > 0)
                                                    {
                                                        string temp = mailMsg_Copy.Bcc.ToString();
                                                        temp = temp.Replace("\r", "");
                                                        temp = temp.Replace("\n", "");

                                                        from = from + "<p><span style='font-size:10.0pt;font-family:\"Calibri\",sans-serif' lang='EN-US'><b>BCC:</b> &lt;&lt;" + temp + "&gt;&gt;</span></p>";
                                                    }
                                                }
                                                catch
                                                {

                                                }

                                                try
                                                {
                                                    if (mailMsg_Copy.Subject.ToString().Length > 0)
                                                    {
                                                        from = from + "<p><span style='font-size:10.0pt;font-family:\"Calibri\",sans-serif' lang='EN-US'><b>Subject:</b> &lt;&lt;" + mailMsg_Copy.Subject.ToString() + "&gt;&gt;</span></p>";
                                                    }
                                                }
                                                catch
                                                {

                                                }

                                                if (strAttachment.Length > 0)
                                                    from = from + "<p><span style='font-size:10.0pt;font-family:\"Calibri\",sans-serif' lang='EN-US'><b>Attachment:</b> &lt;&lt;" + strAttachment.ToString() + "&gt;&gt;</span></p>";

                                                from += Resources.ResourceStrings.GetString(31166);
                                                from += System.Text.Encoding.UTF8.GetString(arrData);
                                                from += "<br/>";

                                                // The temporary HTML gets the header block, whose
                                                // attachment row names the files saved in the
                                                // Attachments folder.
                                                File.WriteAllBytes(strResultPath, System.Text.Encoding.UTF8.GetBytes(from));

                                                string strFileName = string.Empty;
                                                string strMSGFileName = string.Empty;

                                                strFileName = BuildFileName(mapiMessage, mailMsg_Copy, num, strTreePath);

                                                // Base name plus a resource extension, through the
                                                // same clash and probe steps.
                                                strMSGFileName = folderPath + @"\" + strFileName + Resources.ResourceStrings.GetString(31990);

                                                if (File.Exists(strMSGFileName) == true)
                                                {
                                                    strMSGFileName = folderPath + @"\" + strFileName + "_" + num + Resources.ResourceStrings.GetString(31990);
                                                }

                                                // Check if path length is more than 260, then truncate down
                                                try
                                                {
                                                    using (FileStream fsw = File.Create(strMSGFileName))
                                                    {
                                                        File.Create(strMSGFileName).Close();
                                                    }
                                                }
                                                catch { }

                                                if (File.Exists(strMSGFileName) == true)
                                                {
                                                    File.Delete(strMSGFileName);
                                                }
                                                else
                                                {
                                                    strMSGFileName = folderPath + @"\" + num.ToString() + Resources.ResourceStrings.GetString(31814);
                                                }

                                                // The temporary HTML is removed, and the message
                                                // counts once every step above has run without an
                                                // exception.
                                                if (File.Exists(strResultPath) == true) File.Delete(strResultPath);

                                                iNumberFilesProcessed++;
                                            }
                                            catch { }
                                        }

                                        else if (iSavingType == 9)
                                        {
                                            // Type 9 writes an EML file like type 2, without the
                                            // operationMode suffix, and then sets the file's
                                            // timestamp.
                                            string strFileName = string.Empty;
                                            string strMSGFileName = string.Empty;

                                            strFileName = BuildFileName(mapiMessage, mailMsg_Copy, num, strTreePath);

                                            strMSGFileName = folderPath + @"\" + strFileName + ".eml";

                                            if (File.Exists(strMSGFileName) == true)
                                            {
                                                strMSGFileName = folderPath + @"\" + strFileName + @"_" + num + ".eml";
                                            }

                                            // Check if path length is more than 260, then truncate down
                                            try
                                            {
                                                using (FileStream fsw = File.Create(strMSGFileName))
                                                {
                                                    File.Create(strMSGFileName).Close();
                                                }
                                            }
                                            catch { }

                                            if (File.Exists(strMSGFileName) == true)
                                            {
                                                File.Delete(strMSGFileName);
                                            }
                                            else
                                            {
                                                strMSGFileName = folderPath + @"\" + num.ToString() + ".eml";
                                            }

                                            mailMsg_Copy.Save(strMSGFileName, SaveOptions.DefaultEml);

                                            // Need to set the date
                                            DateTime dateTime = mailMsg_Copy.Date;
                                            // The file's last-write time is set to the message
                                            // Date, so file listings show the mail's own date
                                            // rather than the export time.
                                            File.SetLastWriteTime(strMSGFileName, dateTime);

                                            iNumberFilesProcessed++;
                                        }

                                        else if (iSavingType == 11)
                                        {
                                            try
                                            {
                                                // Type 11 uploads to the Exchange folder held in
                                                // destFolderObject through the shared Client.
                                                FileInfo fi = new FileInfo(strTreePath);

                                                long size = fi.Length;

                                                // 31457280 bytes is 30 × 1024 × 1024, measured on
                                                // the source .eml file. At or above that size, the
                                                // attachments go to SaveAttachments with the subject
                                                // and are then cleared from both message objects, so
                                                // only the rest is uploaded.
                                                if (size >= 31457280)
                                                {
                                                    SaveAttachments(mapiMessage, mailMsg_Copy.Subject);

                                                    mailMsg_Copy.Attachments.Clear();
                                                    mapiMessage.Attachments.Clear();
                                                }
                                            }
                                            catch { }

                                            try
                                            {
                                                // && binds tighter than ||, so this reads: the class
                                                // starts with IPM.Post, or the class starts with
                                                // IPM.Note. Those messages are rebuilt from the MAPI
                                                // form with TNEF conversion. Any other class, or a
                                                // null class, is uploaded as loaded.
                                                if (mapiMessage.MessageClass != null && mapiMessage.MessageClass.IndexOf("IPM.Post", 0) == 0 || mapiMessage.MessageClass != null && mapiMessage.MessageClass.IndexOf("IPM.Note", 0) == 0)
                                                {
                                                    MailMessage postedNote = mapiMessage.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true });
                                                    try
                                                    {
                                                        // Sets UTF-8 body and subject encodings on the
                                                        // rebuilt message; failures are ignored.
                                                        postedNote.BodyEncoding = System.Text.Encoding.UTF8;
                                                        postedNote.SubjectEncoding = System.Text.Encoding.UTF8;
                                                    }
                                                    catch { }

                                                    // AppendMessage returns an identifier for the stored
                                                    // item, which is then marked read. A failed read
                                                    // flag does not prevent the message from being
                                                    // counted.
                                                    string strUID = Client.AppendMessage(destFolderObject.Uri, postedNote);

                                                    try
                                                    {
                                                        Client.SetReadFlag(strUID, true);
                                                    }
                                                    catch { }

                                                    iNumberFilesProcessed++;

                                                    // On a retry pass, a success removes this file's
                                                    // entry at the position found earlier.
                                                    if (bRetryPass == true)
                                                    {
                                                        retryFileIndices.RemoveAt(iRetryPos);
                                                    }
                                                }
                                                else
                                                {
                                                    // Messages of other classes are appended as loaded,
                                                    // possibly without their attachments after the size
                                                    // rule.
                                                    string strUID = Client.AppendMessage(destFolderObject.Uri, mailMsg_Copy);

                                                    try
                                                    {
                                                        Client.SetReadFlag(strUID, true);
                                                    }
                                                    catch { }

                                                    iNumberFilesProcessed++;

                                                    if (bRetryPass == true)
                                                    {
                                                        retryFileIndices.RemoveAt(iRetryPos);
                                                    }
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                // Every error leads to one more attempt. Only the
                                                // preparation before that attempt differs.
                                                bool bRetry = false;

                                                // Precedence again: either 413 in the message text,
                                                // or HttpRequestValidationException while
                                                // operationMode is 30. Example: a 413 in mode 12
                                                // reconnects, while the validation exception in mode
                                                // 12 falls to the else branch and waits.
                                                if (ex.Message.IndexOf("status code: 413", 0) != -1 || ex.Message.IndexOf("HttpRequestValidationException", 0) != -1 && operationMode == 30)
                                                {
                                                    bRetry = true;

                                                    // Reconnects and recreates folders from the form's
                                                    // state fields, and may replace destFolderObject
                                                    // through ref before the second attempt.
                                                    ConnectAndCreateFolders(iSavingType, impersonatedUser, ref destFolderObject, currentFolderPath, previousMailbox,
                                                             isLoaded, isBusy, isProcessing, isDirty, hasErrors, isFilterEnabled);
                                                }
                                                else
                                                {
                                                    bRetry = true;

                                                    // Any other error waits five seconds on the thread
                                                    // running this method, then tries again.
                                                    Thread.Sleep(5000);
                                                }

                                                if (bRetry == true)
                                                {
                                                    try
                                                    {
                                                        // The second attempt is made once, right away, with
                                                        // the same class rule as the first.
                                                        if (mapiMessage.MessageClass != null && mapiMessage.MessageClass.IndexOf("IPM.Post", 0) == 0 ||
                                                            mapiMessage.MessageClass != null && mapiMessage.MessageClass.IndexOf("IPM.Note", 0) == 0)
                                                        {
                                                            MailMessage postedNote = mapiMessage.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true });
                                                            try
                                                            {
                                                                postedNote.BodyEncoding = System.Text.Encoding.UTF8;
                                                                postedNote.SubjectEncoding = System.Text.Encoding.UTF8;
                                                            }
                                                            catch { }

                                                            string strUID = Client.AppendMessage(destFolderObject.Uri, postedNote);
                                                            // Cleared right after a successful append and before
                                                            // the read flag, so a read-flag failure is not
                                                            // treated as an upload failure.
                                                            bRetry = false;

                                                            try
                                                            {
                                                                Client.SetReadFlag(strUID, true);
                                                            }
                                                            catch { }

                                                            iNumberFilesProcessed++;
                                                        }
                                                        else
                                                        {
                                                            string strUID = Client.AppendMessage(destFolderObject.Uri, mailMsg_Copy);
                                                            bRetry = false;

                                                            try
                                                            {
                                                                Client.SetReadFlag(strUID, true);
                                                            }
                                                            catch { }

                                                            iNumberFilesProcessed++;
                                                        }
                                                    }
                                                    catch { }

                                                    // A second-attempt success on a retry pass takes the
                                                    // file off the list.
                                                    if (bRetry == false && bRetryPass == true)
                                                    {
                                                        retryFileIndices.RemoveAt(iRetryPos);
                                                    }

                                                    // If the second attempt also failed, the file index
                                                    // is queued on the first pass, and on a retry pass
                                                    // it stays queued. Entries still queued after seven
                                                    // passes are not uploaded by this call.
                                                    if (bRetry == true)
                                                    {
                                                        if (bRetryPass == false)
                                                        {
                                                            // Queued by array index, which the retry filter
                                                            // matches on later passes.
                                                            retryFileIndices.Add(fileIndex);
                                                            bRetry = false;
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        #region Mbox
                                        else if (iSavingType == 12)
                                        {
                                            // Type 12 writes through the shared mboxWriter after
                                            // editing the plain body.
                                            string strBody = mailMsg_Copy.Body;

                                            if (strBody.IndexOf("From:", 0) != -1)
                                            {
                                                // Every From: in the body becomes From : , so a
                                                // quoted line From: Ann becomes From : Ann. The
                                                // changed body stays on the object shared with eml.
                                                strBody = strBody.Replace("From:", "From :");
                                                mailMsg_Copy.Body = strBody;
                                            }

                                            mboxWriter.WriteMessage(mailMsg_Copy);
                                            iNumberFilesProcessed++;
                                        }
                                        #endregion

                                        #region PDF files
                                        else if (iSavingType == 13)
                                        {
                                            // Type 13 names the PDF by number, for example
                                            // Item-7.pdf.
                                            string strPdfPath = folderPath + @"\" + "Item-" + num + ".pdf";

                                            // Passes both message forms, the PDF path and
                                            // folderPath to ExportMessageWithAttachments.
                                            ExportMessageWithAttachments(eml, mapiMessage, strPdfPath, folderPath);

                                            iNumberFilesProcessed++;
                                        }
                                        #endregion

                                        else if (iSavingType == 16)
                                        {
                                            // Type 16 saves a temporary EML in imapScratchFolder,
                                            // then copies it to folderPath under a name that
                                            // carries its size.
                                            string strTempPath = imapScratchFolder;

                                            // The number is appended directly to
                                            // imapScratchFolder, so that value has to end with a
                                            // separator for the file to land inside the folder.
                                            // For num 7 the file name ends in
                                            // 7_image_exported.eml.
                                            strTempPath = strTempPath + num + @"_" + "image_exported.eml";

                                            // A leftover temporary file of the same name is
                                            // removed first.
                                            if (File.Exists(strTempPath) == true) File.Delete(strTempPath);

                                            mailMsg_Copy.Save(strTempPath, SaveOptions.DefaultEml);

                                            // If the save left no file, the message is neither
                                            // copied nor counted.
                                            if (File.Exists(strTempPath) == true)
                                            {
                                                // Size in bytes of the saved EML; it becomes part of
                                                // the final name.
                                                long length = new System.IO.FileInfo(strTempPath).Length;

                                                string strSourceName = string.Empty;

                                                // Find just name of source file
                                                int index = strTreePath.LastIndexOf('\\');
                                                // The source file name without its extension:
                                                // C:\in\a.b.eml gives a.b. A path with no backslash
                                                // leaves it empty.
                                                if (index != -1)
                                                {
                                                    strSourceName = strTreePath.Substring(index + 1);
                                                    index = strSourceName.LastIndexOf('.');
                                                    if(index != -1)
                                                        strSourceName = strSourceName.Substring(0, index);
                                                }

                                                string strFileName = BuildFileName(mapiMessage, mailMsg_Copy, num, strTreePath);

                                                // Name layout: number, dot, BuildFileName result,
                                                // dot, source name, a resource string, the byte
                                                // size, another resource string. Example: num 4,
                                                // base Hello, source a and size 2048 give 4.Hello.a,
                                                // then the first resource string, 2048 and the
                                                // second.
                                                string strFile = folderPath + @"\" + num + @".";
                                                strFile += strFileName + ".";
                                                strFile += strSourceName;
                                                strFile += Resources.ResourceStrings.GetString(32124);
                                                strFile += length.ToString();
                                                strFile += Resources.ResourceStrings.GetString(32131);

                                                // The usual probe. If it fails, the name is
                                                // shortened to number, resource string, size and
                                                // resource string.
                                                try
                                                {
                                                    using (FileStream fsw = File.Create(strFile))
                                                    {
                                                        File.Create(strFile).Close();
                                                    }
                                                }
                                                catch { }

                                                if (File.Exists(strFile) == true)
                                                {
                                                    File.Delete(strFile);
                                                }
                                                else
                                                {
                                                    strFile = folderPath + @"\" + num + Resources.ResourceStrings.GetString(32124) + length.ToString() + Resources.ResourceStrings.GetString(32131);
                                                }

                                                // Overwrites any file of that name, then removes the
                                                // temporary EML.
                                                System.IO.File.Copy(strTempPath, strFile, true);

                                                File.Delete(strTempPath);

                                                iNumberFilesProcessed++;
                                            }
                                        }

                                        #region txt
                                        else if (iSavingType == 19)
                                        {
                                            // Type 19 appends a row per message to one text file
                                            // in folderPath whose name comes from two resource
                                            // strings.
                                            try
                                            {
                                                string strTxtPath = folderPath + @"\" + Resources.ResourceStrings.GetString(32140) + Resources.ResourceStrings.GetString(32157);

                                                // The header text is written once as UTF-8 when the
                                                // file is first created; later messages only append.
                                                if (File.Exists(strTxtPath) == false)
                                                {
                                                    string strToSave = Resources.ResourceStrings.GetString(32166);
                                                    File.WriteAllText(strTxtPath, strToSave, Encoding.UTF8);
                                                }

                                                // BuildMessageRow formats the row from both message
                                                // forms and folderPath. A resource separator is
                                                // written before each row.
                                                string strInfo = BuildMessageRow(mapiMessage, mailMsg_Copy, folderPath);

                                                // AppendAllText without an encoding writes UTF-8,
                                                // which matches the header.
                                                File.AppendAllText(strTxtPath, Resources.ResourceStrings.GetString(31166));
                                                File.AppendAllText(strTxtPath, strInfo);

                                                iNumberFilesProcessed++;
                                            }
                                            catch { }
                                        }
                                        #endregion

                                        else if (iSavingType == 20)
                                        {
                                            // Type 20 repeats the type 8 steps, including the
                                            // Attachments folder. It uses html_N.eml as the
                                            // leftover file it deletes and a .png name for the
                                            // output.
                                            string strBelmetixFileName = folderPath + @"\html_" + num + ".eml";

                                            try
                                            {
                                                mailMsg_Copy.BodyEncoding = System.Text.Encoding.UTF8;
                                            }
                                            catch { }

                                            try
                                            {
                                                string strResultPath = folderPath + @"\html_" + num + ".html";

                                                // Exports the body as HTML to the temporary
                                                // html_N.html, which is read back for the header
                                                // block.
                                                mailMsg_Copy.Save(strResultPath, SaveOptions.DefaultHtml);

                                                if (File.Exists(strBelmetixFileName) == true) File.Delete(strBelmetixFileName);

                                                byte[] arrData = File.ReadAllBytes(strResultPath);

                                                MapiMessage mapiForAttachments = MapiMessage.FromMailMessage(mailMsg_Copy, MapiConversionOptions.UnicodeFormat);

                                                string strAttachment = string.Empty;

                                                foreach (MapiAttachment attachment in mapiForAttachments.Attachments)
                                                {
                                                    try
                                                    {
                                                        string strItemName = string.Empty;

                                                        if (attachment.LongFileName != null)
                                                            strItemName = attachment.LongFileName;
                                                        else if (attachment.DisplayName != null)
                                                            strItemName = attachment.DisplayName;
                                                        else if (attachment.FileName != null)
                                                            strItemName = attachment.FileName;
                                                        strItemName = Path.GetFileName(strItemName.Replace('\\', '/')); // its name alone: the file stays in the folder

                                                        // Check if directory exists... if not, create..
                                                        string folderPathAtt = folderPath + @"\Attachments";
                                                        if (Directory.Exists(folderPathAtt) == false)
                                                        {
                                                            Directory.CreateDirectory(folderPathAtt);
                                                        }

                                                        string fileNameWithPath = folderPathAtt + @"\" + strItemName;

                                                        if (File.Exists(fileNameWithPath) == true)
                                                        {
                                                            // Same clash rule as in type 8: the number goes in
                                                            // front, as in 7_report.pdf.
                                                            strItemName = num + "_" + strItemName;
                                                            fileNameWithPath = folderPathAtt + @"\" + strItemName;
                                                        }

                                                        attachment.Save(fileNameWithPath);

                                                        if (strItemName.Length > 0)
                                                        {
                                                            strAttachment = strAttachment + strItemName;
                                                            strAttachment = strAttachment + ", ";
                                                        }
                                                    }
                                                    catch { }
                                                }

                                                string copyText = string.Empty;
                                                string from = string.Empty;

                                                try
                                                {
                                                    copyText = Resources.ResourceStrings.GetString(31391);
                                                }
                                                catch
                                                {

                                                }

                                                from = "<p><span style='font-size:10.0pt;font-family:\"Calibri\",sans-serif' lang='EN-US'>"
                                                        + copyText + "</span><b>&nbsp;Date:-&nbsp;</b><span style='font-size:10.0pt;font-family:\"Calibri\",sans-serif' lang='EN-US'>";

                                                try
                                                {
                                                    if (mapiMessage.DeliveryTime.ToString().Length > 0)
                                                        from = from + "</p><b></b>&nbsp;&nbsp;&lt;&lt;" + mapiMessage.DeliveryTime.ToString() + "&gt;&gt;</span></p>";
                                                    else if (mailMsg_Copy.Date.ToString().Length > 0)
                                                        from = from + "</p><b></b>&nbsp;&nbsp;&lt;&lt;" + mailMsg_Copy.Date.ToString() + "&gt;&gt;</span></p>";
                                                }
                                                catch
                                                {

                                                }

                                                try
                                                {
                                                    if (mailMsg_Copy.From.ToString().Length > 0)
                                                    {
                                                        string temp = mailMsg_Copy.From.ToString();
                                                        temp = temp.Replace("\r", "");
                                                        temp = temp.Replace("\n", "");

                                                        from += "<p><span style='font-size:10.0pt;font-family:\"Calibri\",sans-serif' lang='EN-US'><b>From:</b> &lt;&lt;" + temp + "&gt;&gt;</span></p>";
                                                    }
                                                }
                                                catch
                                                {

                                                }

                                                try
                                                {
                                                    if (mailMsg_Copy.To.ToString().Length > 0)
                                                    {
                                                        string temp = mailMsg_Copy.To.ToString();
                                                        temp = temp.Replace("\r", "");
                                                        temp = temp.Replace("\n", "");

                                                        from = from + "<p><span style='font-size:10.0pt;font-family:\"Calibri\",sans-serif' lang='EN-US'><b>To:</b> &lt;&lt;" + temp + "&gt;&gt;</span></p>";
                                                    }
                                                }
                                                catch
                                                {

                                                }

                                                try
                                                {
                                                    if (mailMsg_Copy.CC.Count > 0)
                                                    {
                                                        string temp = mailMsg_Copy.CC.ToString();
                                                        temp = temp.Replace("\r", "");
                                                        temp = temp.Replace("\n", "");

                                                        from = from + "<p><span style='font-size:10.0pt;font-family:\"Calibri\",sans-serif' lang='EN-US'><b>CC:</b> &lt;&lt;" + temp + "&gt;&gt;</span></p>";
                                                    }
                                                }
                                                catch
                                                {

                                                }

                                                try
                                                {
                                                    if (mailMsg_Copy.Bcc.Count > 0)
                                                    {
                                                        string temp = mailMsg_Copy.Bcc.ToString();
                                                        temp = temp.Replace("\r", "");
                                                        temp = temp.Replace("\n", "");

                                                        from = from + "<p><span style='font-size:10.0pt;font-family:\"Calibri\",sans-serif' lang='EN-US'><b>BCC:</b> &lt;&lt;" + temp + "&gt;&gt;</span></p>";
                                                    }
                                                }
                                                catch
                                                {

                                                }

                                                try
                                                {
                                                    if (mailMsg_Copy.Subject.ToString().Length > 0)
                                                    {
                                                        from = from + "<p><span style='font-size:10.0pt;font-family:\"Calibri\",sans-serif' lang='EN-US'><b>Subject:</b> &lt;&lt;" + mailMsg_Copy.Subject.ToString() + "&gt;&gt;</span></p>";
                                                    }
                                                }
                                                catch
                                                {

                                                }

                                                if (strAttachment.Length > 0)
                                                    from = from + "<p><span style='font-size:10.0pt;font-family:\"Calibri\",sans-serif' lang='EN-US'><b>Attachment:</b> &lt;&lt;" + strAttachment.ToString() + "&gt;&gt;</span></p>";

                                                from += Resources.ResourceStrings.GetString(31166);
                                                from += System.Text.Encoding.UTF8.GetString(arrData);
                                                from += "<br/>";

                                                // The temporary HTML gets the header block with the
                                                // saved attachment names.
                                                File.WriteAllBytes(strResultPath, System.Text.Encoding.UTF8.GetBytes(from));

                                                string strFileName = string.Empty;
                                                string strMSGFileName = string.Empty;

                                                strFileName = BuildFileName(mapiMessage, mailMsg_Copy, num, strTreePath);

                                                // Base name plus .png, through the clash and probe
                                                // steps. The fallback name uses a resource extension
                                                // instead.
                                                strMSGFileName = folderPath + @"\" + strFileName + ".png";

                                                if (File.Exists(strMSGFileName) == true)
                                                {
                                                    strMSGFileName = folderPath + @"\" + strFileName + "_" + num + ".png";
                                                }

                                                // Check if path length is more than 260, then truncate down
                                                try
                                                {
                                                    using (FileStream fsw = File.Create(strMSGFileName))
                                                    {
                                                        File.Create(strMSGFileName).Close();
                                                    }
                                                }
                                                catch { }

                                                if (File.Exists(strMSGFileName) == true)
                                                {
                                                    File.Delete(strMSGFileName);
                                                }
                                                else
                                                {
                                                    strMSGFileName = folderPath + @"\" + num.ToString() + Resources.ResourceStrings.GetString(31814);
                                                }

                                                // The temporary HTML is removed, and the message
                                                // counts if nothing threw.
                                                if (File.Exists(strResultPath) == true) File.Delete(strResultPath);

                                                iNumberFilesProcessed++;
                                            }
                                            catch { }
                                        }

                                        else if (iSavingType == 21)
                                        {
                                            // Type 21 uploads over IMAP. With retryCount zero it
                                            // uses the Aspose client; otherwise it uses the
                                            // MailBee client.
                                            if (retryCount == 0)
                                            {
                                                bool bFoundSmall = false;
                                                try
                                                {
                                                    // Size test: the message is saved as a Unicode MSG
                                                    // in the scratch folder and measured.
                                                    string strResultPath = imapScratchFolder + @"\mmmmm_newTest_" + num.ToString() + ".msg";
                                                    eml.Save(strResultPath, SaveOptions.DefaultMsgUnicode);

                                                    FileInfo info = new FileInfo(strResultPath);
                                                    // 25 * 1024 * 1024 is 26,214,400 bytes, and only a
                                                    // smaller MSG sets bFoundSmall. A larger message, or
                                                    // a failed test save, skips the upload and is not
                                                    // counted.
                                                    if (info.Length < 25 * 1024 * 1024)
                                                    {
                                                        bFoundSmall = true;
                                                    }

                                                    // The test file is removed whatever its size. If the
                                                    // save failed, execution does not reach this call.
                                                    File.Delete(strResultPath);
                                                }
                                                catch { }

                                                // Loops until the upload succeeds or the user picks
                                                // Abort or Ignore.
                                                while (true)
                                                {
                                                    try
                                                    {
                                                        // Appends the loaded message to the IMAP folder
                                                        // named by folderPath, then leaves the loop.
                                                        if (bFoundSmall == true)
                                                        {
                                                            clientImapTarget.AppendMessage(folderPath, eml);

                                                            iNumberFilesProcessed++;
                                                        }

                                                        break;
                                                    }
                                                    catch
                                                    {
                                                        string strMsg = "Error: Cannot save message. Abort / Retry / Ignore";
                                                        // TopMostMessageBox asks with Abort, Retry and
                                                        // Ignore buttons, and the answer decides the next
                                                        // step.
                                                        DialogResult res = TopMostMessageBox.Show(strMsg, messageCaption, MessageBoxButtons.AbortRetryIgnore);

                                                        if (res == DialogResult.Abort)
                                                        {
                                                            // Abort stops the whole run, because the file loop
                                                            // ends at its next check of stopRequested.
                                                            stopRequested = true;

                                                            break;
                                                        }
                                                        else if (res == DialogResult.Retry)
                                                        {
                                                            // Retry disposes the old client and builds a new one
                                                            // from the host, port and credential fields, selects
                                                            // folderPath again and loops back. The new client is
                                                            // kept only in the parameter, so the caller's
                                                            // reference is unchanged.
                                                            try
                                                            {
                                                                clientImapTarget.Dispose();
                                                            }
                                                            catch { }

                                                            try
                                                            {
                                                                clientImapTarget = new ImapClient(host, port, userName, password);
                                                                clientImapTarget.SecurityOptions = SecurityOptions.Auto;
                                                                // The timeout is set to 400000, and the security
                                                                // mode is left for the library to choose.
                                                                clientImapTarget.Timeout = 400000;
                                                            }
                                                            catch { }

                                                            try
                                                            {
                                                                clientImapTarget.SelectFolder(folderPath);
                                                            }
                                                            catch { }
                                                        }
                                                        else break;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // MailBee path: the same 25 MB limit, but the
                                                // message is saved as EML and the file is kept for
                                                // the upload.
                                                bool bFoundSmall = false;
                                                string strResultPath = imapScratchFolder;
                                                try
                                                {
                                                    strResultPath = strResultPath + @"\mmmmm_newTest_" + num.ToString() + ".eml";
                                                    eml.Save(strResultPath, SaveOptions.DefaultEml);

                                                    FileInfo info = new FileInfo(strResultPath);
                                                    if (info.Length < 25 * 1024 * 1024)
                                                    {
                                                        bFoundSmall = true;
                                                    }
                                                }
                                                catch { }

                                                while (true)
                                                {
                                                    // bSuccess starts true. Only UploadMessage's return
                                                    // value or an exception turns it false.
                                                    bool bSuccess = true;
                                                    try
                                                    {
                                                        if (bFoundSmall == true)
                                                        {
                                                            MailBee.Mime.MailMessage mailBeeMessage = new MailBee.Mime.MailMessage();

                                                            // The EML saved above is parsed into a MailBee
                                                            // message and uploaded to folderPath with the Seen
                                                            // flag and the message's own date.
                                                            if (mailBeeMessage.LoadMessage(strResultPath))
                                                            {
                                                                bSuccess = clientImapTargetX.UploadMessage(mailBeeMessage, folderPath, MessageFlagSet.SystemFlagsToString(SystemMessageFlags.Seen), mailBeeMessage.Date);
                                                            }
                                                        }

                                                        if (bSuccess == true)
                                                        {
                                                            iNumberFilesProcessed++;

                                                            break;
                                                        }
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        bSuccess = false;

                                                        // A closed connection is recognised by this text in
                                                        // the exception message, ignoring case. A new client
                                                        // is built only if the old one reports that it is
                                                        // not connected.
                                                        if (ex.Message.IndexOf("connection was closed", 0, StringComparison.OrdinalIgnoreCase) != -1)
                                                        {
                                                            // Get new connection
                                                            try
                                                            {
                                                                if (!clientImapTargetX.IsConnected)
                                                                {
                                                                    clientImapTargetX = new Imap();

                                                                    if (clientImapTargetX.Connect(host, port))
                                                                    {
                                                                        if (clientImapTargetX.Login(userName, password))
                                                                        {
                                                                            clientImapTargetX.SelectFolder(folderPath);

                                                                            try
                                                                            {
                                                                                // With showWarnings set, the new client logs to an
                                                                                // XML file in outputFolder, with MaxSize 5242880,
                                                                                // which is 5 × 1024 × 1024.
                                                                                if (showWarnings == true)
                                                                                {
                                                                                    clientImapTargetX.Log.Enabled = true;
                                                                                    clientImapTargetX.Log.Filename = outputFolder + @"\MailEl_ImapClient_log.xml";
                                                                                    clientImapTargetX.Log.MaxSize = 5242880;
                                                                                }
                                                                            }
                                                                            catch { }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                            catch { }

                                                            // the message is not up yet: ask below, as for any other failure, whether to retry it
                                                        }
                                                    }

                                                    // Any failure, whether a false return or an
                                                    // exception, leads to the same dialog.
                                                    if (bSuccess == false)
                                                    {
                                                        string strMsg = "Error: Cannot save message. Abort / Retry / Ignore";
                                                        DialogResult res = TopMostMessageBox.Show(strMsg, messageCaption, MessageBoxButtons.AbortRetryIgnore);

                                                        if (res == DialogResult.Abort)
                                                        {
                                                            stopRequested = true;

                                                            break;
                                                        }
                                                        else if (res == DialogResult.Retry)
                                                        {
                                                            // Retry disconnects, then builds a new client that
                                                            // is connected, logged in and on folderPath before
                                                            // the loop tries the upload again.
                                                            try
                                                            {
                                                                clientImapTargetX.Disconnect();
                                                            }
                                                            catch { }

                                                            try
                                                            {
                                                                clientImapTargetX = new Imap();

                                                                if (clientImapTargetX.Connect(host, port))
                                                                {
                                                                    if (clientImapTargetX.Login(userName, password))
                                                                    {
                                                                        clientImapTargetX.SelectFolder(folderPath);

                                                                        try
                                                                        {
                                                                            if (showWarnings == true)
                                                                            {
                                                                                clientImapTargetX.Log.Enabled = true;
                                                                                clientImapTargetX.Log.Filename = outputFolder + @"\MailEl_ImapClient_log.xml";
                                                                                clientImapTargetX.Log.MaxSize = 5242880;
                                                                            }
                                                                        }
                                                                        catch { }
                                                                    }
                                                                }
                                                            }
                                                            catch { }
                                                        }
                                                        else
                                                        {
                                                            // Ignore gives up on this message but first
                                                            // reconnects if the client has dropped, so the next
                                                            // message starts with a live session.
                                                            try
                                                            {
                                                                if (!clientImapTargetX.IsConnected)
                                                                {
                                                                    clientImapTargetX = new Imap();

                                                                    if (clientImapTargetX.Connect(host, port))
                                                                    {
                                                                        if (clientImapTargetX.Login(userName, password))
                                                                        {
                                                                            clientImapTargetX.SelectFolder(folderPath);

                                                                            try
                                                                            {
                                                                                if (showWarnings == true)
                                                                                {
                                                                                    clientImapTargetX.Log.Enabled = true;
                                                                                    clientImapTargetX.Log.Filename = outputFolder + @"\MailEl_ImapClient_log.xml";
                                                                                    clientImapTargetX.Log.MaxSize = 5242880;
                                                                                }
                                                                            }
                                                                            catch { }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                            catch { }

                                                            break;
                                                        }
                                                    }
                                                }

                                                try
                                                {
                                                    // The scratch EML is deleted after the loop, whether
                                                    // or not the upload succeeded.
                                                    File.Delete(strResultPath);
                                                }
                                                catch { }
                                            }
                                        }

                                        else if (iSavingType == 22)
                                        {
                                            // Type 22 writes each message to its own scratch mbox
                                            // file, then copies that file's lines onto the end of
                                            // the folder's .txt file.
                                            try
                                            {
                                                string strFileName = string.Empty;
                                                int index = folderPath.LastIndexOf('\\');
                                                if (index != -1)
                                                {
                                                    strFileName = folderPath.Substring(index + 1);
                                                }

                                                string strSource = imapScratchFolder;
                                                // Scratch name: imapScratchFolder, a resource string
                                                // and the number, followed by .txt.
                                                strSource = strSource + Resources.ResourceStrings.GetString(32531) + num + ".txt";

                                                // Uses the shared mboxWriter field for the scratch
                                                // file, then disposes it and sets it to null right
                                                // away, so after this branch the field holds no
                                                // writer.
                                                mboxWriter = new MboxrdStorageWriter(strSource, false);
                                                mboxWriter.WriteMessage(mailMsg_Copy);
                                                mboxWriter.Dispose();
                                                mboxWriter = null;

                                                // Same target as the one prepared before the loop:
                                                // the last folderPath segment plus .txt inside
                                                // folderPath.
                                                string strTarget = folderPath + @"\" + strFileName + ".txt";

                                                FileStream fsTarget = null;
                                                StreamWriter writer = null;

                                                // Create for a new target and Append for an existing
                                                // one, so messages build up in the order they are
                                                // processed.
                                                if (File.Exists(strTarget) == false)
                                                {
                                                    fsTarget = new FileStream(strTarget, FileMode.Create);
                                                    writer = new StreamWriter(fsTarget);
                                                }
                                                else
                                                {
                                                    fsTarget = new FileStream(strTarget, FileMode.Append);
                                                    fsTarget.Seek(0, SeekOrigin.End);
                                                    writer = new StreamWriter(fsTarget);
                                                }

                                                StreamReader reader = new StreamReader(strSource);
                                                string strLine = string.Empty;

                                                // ReadLine strips \r\n, \n or \r, and each line is
                                                // written back with \n alone, so the target gets
                                                // Unix line endings: a\r\nb becomes a\nb\n.
                                                while ((strLine = reader.ReadLine()) != null)
                                                {
                                                    writer.Write(strLine);
                                                    writer.Write('\n');
                                                }

                                                reader.Close();
                                                writer.Close();

                                                // The scratch file is removed after both streams are
                                                // closed.
                                                File.Delete(strSource);

                                                iNumberFilesProcessed++;
                                            }
                                            catch { }
                                        }

                                        else if (iSavingType == 24)
                                        {
                                            try
                                            {
                                                // Type 24 shares the type 11 size rule, then uploads
                                                // the message as loaded, with no class check,
                                                // reconnect or retry. A failed upload is skipped and
                                                // not counted.
                                                FileInfo fi = new FileInfo(strTreePath);

                                                long size = fi.Length;

                                                if (size >= 31457280)
                                                {
                                                    SaveAttachments(mapiMessage, mailMsg_Copy.Subject);

                                                    mailMsg_Copy.Attachments.Clear();
                                                    mapiMessage.Attachments.Clear();
                                                }
                                            }
                                            catch { }

                                            try
                                            {
                                                string strUID = Client.AppendMessage(destFolderObject.Uri, mailMsg_Copy);

                                                try
                                                {
                                                    Client.SetReadFlag(strUID, true);
                                                }
                                                catch { }

                                                iNumberFilesProcessed++;
                                            }
                                            catch { }
                                        }

                                        else if (iSavingType == 26)
                                        {
                                            // Type 26 appends address records to a text file named
                                            // by the same two resource strings as type 19, with
                                            // its own header text.
                                            string strTxtPath = folderPath + @"\" + Resources.ResourceStrings.GetString(32140) + Resources.ResourceStrings.GetString(32157);

                                            if (File.Exists(strTxtPath) == false)
                                            {
                                                // On first creation the header text is written as
                                                // UTF-8, followed by a resource separator.
                                                string strToSave = Resources.ResourceStrings.GetString(32540);
                                                File.WriteAllText(strTxtPath, strToSave, Encoding.UTF8);
                                                File.AppendAllText(strTxtPath, Resources.ResourceStrings.GetString(31166));
                                            }

                                            // ExtractAddresses returns the text for this message.
                                            // This branch has no try, so a failure goes to the
                                            // per-file catch and the message is not counted.
                                            string strInfo = ExtractAddresses(mapiMessage, mailMsg_Copy, folderPath);

                                            File.AppendAllText(strTxtPath, strInfo);
                                            iNumberFilesProcessed++;
                                        }

                                        #region file-system / Save in source folders
                                        else if (iSavingType == 27)
                                        {
                                            // Type 27 copies each source file whose key from
                                            // BuildMessageKey is new. collectedPaths is not
                                            // cleared in this method, so keys from earlier calls
                                            // still count.
                                            string strUnique = BuildMessageKey(mapiMessage);

                                            if (collectedPaths.Contains(strUnique) == false)
                                            {
                                                collectedPaths.Add(strUnique);

                                                string strFileName = string.Empty;

                                                int index = strTreePath.LastIndexOf('\\');
                                                if (index != -1)
                                                {
                                                    strFileName = strTreePath.Substring(index + 1);
                                                }

                                                string strFilePathName = folderPath + @"\" + strFileName;

                                                // The source file is copied under its own name into
                                                // folderPath, replacing any file of that name.
                                                System.IO.File.Copy(strTreePath, strFilePathName, true);

                                                iNumberFilesProcessed++;
                                            }
                                            else
                                            {
                                                // A repeated key only raises the duplicate count;
                                                // the file is not copied.
                                                iNumberDuplicatesFound++;
                                            }
                                        }
                                        #endregion
                                    }
                                }
                            }
                            catch { }
                        }

                        // Ends the passes once nothing is waiting for a retry; otherwise the
                        // following passes are retry passes.
                        if (retryFileIndices.Count == 0) break;

                        bRetryPass = true;
                    }

                    try
                    {
                        // strSourceDirectory is the root of the run; its length marks where the
                        // part of strTreePath below the root begins.
                        int iRootLength = strSourceDirectory.Length;

                        string strRelativePath = string.Empty;

                        // For a folder run, strTreePath now holds the last file handled. Example:
                        // root C:\src and last file C:\src\A\B\x.eml give A\B\x.eml, which is cut
                        // at the last backslash to A\B.
                        if (iRootLength + 1 < strTreePath.Length && bFolder == true) // if this is single eml's and not root folder..
                        {
                            strRelativePath = strTreePath.ToString().Substring(iRootLength + 1);
                            int iLastSep = strRelativePath.LastIndexOf('\\');
                            if (iLastSep != -1)
                            {
                                strRelativePath = strRelativePath.Substring(0, iLastSep);
                            }
                            else
                            {
                                // A file directly in the root has no backslash left, so the root's
                                // own last segment is logged instead: C:\src gives src.
                                strRelativePath = strSourceDirectory;
                                iLastSep = strRelativePath.LastIndexOf('\\');
                                if (iLastSep != -1)
                                {
                                    strRelativePath = strRelativePath.Substring(iLastSep + 1);
                                }
                                else strRelativePath = "";
                            }
                        }
                        else
                        {
                            // Single-file runs, and paths no longer than the root, log strTreePath
                            // in full.
                            strRelativePath = strTreePath;
                        }

                        // The Done line goes to the log first, and the summary follows it.
                        string strResult = @"Done: " + strRelativePath;
                        AppendLogLine(strResult);

                        // The summary depends on the type. Type 26 reports how many entries
                        // seenAddresses holds, type 27 logs processed against total and then the
                        // duplicate count, and every other type logs processed against total
                        // between resource strings.
                        if (iSavingType == 26)
                        {
                            strResult = @"Total records:" + Environment.NewLine + seenAddresses.Count.ToString();
                        }
                        else if (iSavingType == 27) // File system duplicates removal check
                        {
                            // Type 27 writes two lines: this processed line now, and the duplicate
                            // line through the shared AppendLogLine call after the branches.
                            strResult = Resources.ResourceStrings.GetString(32629) + Environment.NewLine + iNumberFilesProcessed.ToString() + Resources.ResourceStrings.GetString(22073) + iTotNum.ToString();
                            AppendLogLine(strResult);

                            strResult = @"Total duplicates found:" + Environment.NewLine + iNumberDuplicatesFound;
                        }
                        else
                        {
                            strResult = Resources.ResourceStrings.GetString(32699) + Environment.NewLine + iNumberFilesProcessed.ToString() + Resources.ResourceStrings.GetString(22073) + iTotNum.ToString();
                        }

                        AppendLogLine(strResult);
                    }
                    catch { }
                }
                catch { }

                // Clears the path status. It is also reached after a failure inside the loop,
                // because the inner catch absorbs that failure.
                SetPathStatus("", true);
            }
            catch { }
        }
    }
}
