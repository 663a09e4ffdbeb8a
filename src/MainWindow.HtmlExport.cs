/*
 * Fills an HTML template with one mail message, writes the result to the given path, and saves the
 * message's attachments to a folder beside it. It reads two views of the same message. The
 * MailMessage supplies regular attachments and the From, To and CC recipients. The MapiMessage
 * supplies inline attachments, the body, the body type, the subject and the delivery time. The
 * template is copied to the target path and read into a string, then edited section by section:
 * each section finds its marker strings with IndexOf and cuts or inserts text at that position.
 * Each section has its own try block, so a failing section is skipped while edits already applied
 * stay in the string, and the string is written back once as UTF-8.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;

using Aspose.Email.Mapi;
using Aspose.Email;
using Aspose.Email.Storage.Pst;

using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace MSGDuplicatesRemover
{
    //---------------------------------------------------------------------------------------
    /// <class>MainWindow</class>
    /// <summary>Main Window Form</summary>
    //---------------------------------------------------------------------------------------
    public partial class MainWindow : Form
    {
        // Export MSG to HTML format
        private void ExportMessageWithAttachments
        (MailMessage oMsg,
        MapiMessage oMAPIMsg,
        string htmlFilePath,
        String outputFolder)
        {
            // The outer handler catches failures of the template copy, the read and the final
            // write. These end the export and are logged as the output path followed by the
            // exception message. Failures inside the sections are swallowed by their own handlers
            // and never reach this log.
            try
            {
                #region Base Export Logic

                // Builds the template path from defaultFolder and two resource strings. Resource
                // 5627 is also the joining string for the attachment folder and file paths below.
                String templatePath =
                    defaultFolder
                    + Resources.ResourceStrings.GetString(5627)
                    + Resources.ResourceStrings.GetString(28640);
                // Overwrite is true, so any existing file at htmlFilePath is replaced by a fresh
                // template copy. All editing then works on this copy, and the source template
                // itself is only read.
                System.IO.File.Copy(templatePath,
                    htmlFilePath, true);

                byte[] fileBytes
                    = System.IO.File.ReadAllBytes(htmlFilePath);

                // Decoding as UTF-8 matches the UTF-8 encoding used in the final write, so text
                // the template already holds keeps its characters through the round trip.
                String htmlContent
                    = System.Text.Encoding.UTF8.GetString(fileBytes);
                #endregion

                // These locals are shared by every section below. Each section assigns the markers
                // and indices it needs before using them, so values from an earlier section are
                // not relied on later.
                String startMarker = String.Empty;
                String endMarker = String.Empty;
                String entryHtml = String.Empty;
                int startIndex = 0;
                int endIndex = 0;

                #region Export attachment in directory and insert its information

                // Attachment handling has its own catch, so a failure here, including folder
                // creation, still lets the body, recipient, subject and date sections run.
                try
                {
                    // Collects the whole attachment block: an opening header, one entry per saved
                    // file, and a closing string appended only after both loops finish.
                    String attachmentsHtml = String.Empty;

                    // Attachments are saved into a subfolder of outputFolder named by resource
                    // 28665. The HTML later refers to them through a path relative to the
                    // destination folder.
                    String attachmentsFolder =
                        outputFolder + Resources.ResourceStrings.GetString(5627)
                        + Resources.ResourceStrings.GetString(28665);

                    #region Take attachment from Mapi Message

                    // The folder and header are set up when either message view has any
                    // attachment, so the block is emitted even if no entry ends up saved. With no
                    // attachments in both views, nothing is created or inserted.
                    if(oMsg.Attachments.Count > 0 || oMAPIMsg.Attachments.Count > 0)
                    {
                        if (!System.IO.Directory.Exists(attachmentsFolder))
                        {
                            System.IO.Directory.CreateDirectory(attachmentsFolder);
                        }

                        // If reading a resource fails here, attachmentsHtml stays empty and the
                        // entries below are still appended, without a header.
                        try
                        {
                            startMarker
                                = Resources.ResourceStrings.GetString(28720);

                            endMarker
                                = Resources.ResourceStrings.GetString(28779);

                            attachmentsHtml
                                = startMarker + Resources.ResourceStrings.GetString(28842);
                        }
                        catch { }
                    }

                    // An item is processed only when the HTML body and the display name are both
                    // non-null and the body text contains that display name. Items that fail this
                    // test get no entry from this loop.
                    foreach (MapiAttachment mapiAttachment in oMAPIMsg.Attachments)
                    {
                        // Take only those which aren't actual attachments of the message
                        if (oMAPIMsg.BodyHtml != null && mapiAttachment.DisplayName != null && oMAPIMsg.BodyHtml.Contains(mapiAttachment.DisplayName))
                        {
                            // A failure in saving or describing one attachment drops only that
                            // attachment's entry, and the loop goes on with the next one.
                            try
                            {
                                // Stays empty when neither content-ID property is present or
                                // reading it throws. The entry then has no content-ID row.
                                String contentId = String.Empty;
                                try
                                {
                                    if (mapiAttachment.Properties.ContainsKey(MapiPropertyTag.PR_ATTACH_CONTENT_ID) ||
                                        mapiAttachment.Properties.ContainsKey(MapiPropertyTag.PR_ATTACH_CONTENT_ID_W))
                                    {
                                        // When both properties exist, PR_ATTACH_CONTENT_ID is read
                                        // in preference to PR_ATTACH_CONTENT_ID_W.
                                        contentId = mapiAttachment.Properties.ContainsKey(MapiPropertyTag.PR_ATTACH_CONTENT_ID)
                                            ? mapiAttachment.Properties[MapiPropertyTag.PR_ATTACH_CONTENT_ID].GetString()
                                            : mapiAttachment.Properties[MapiPropertyTag.PR_ATTACH_CONTENT_ID_W].GetString();
                                    }
                                }
                                catch { }

                                // The file name falls back from LongFileName to DisplayName to
                                // FileName, taking the first non-null one. If all three are null
                                // it stays empty.
                                String attachmentFileName = String.Empty;
                                if (mapiAttachment.LongFileName != null) attachmentFileName = mapiAttachment.LongFileName;
                                else if (mapiAttachment.DisplayName != null) attachmentFileName = mapiAttachment.DisplayName;
                                else if (mapiAttachment.FileName != null) attachmentFileName = mapiAttachment.FileName;

                                // Backslashes become forward slashes before Path.GetFileName, so a
                                // directory part in either style is stripped and only the last
                                // segment is kept. For example, a\b\report.pdf becomes report.pdf,
                                // so every saved file lands directly in the attachments folder.
                                String attachmentPath = attachmentsFolder + Resources.ResourceStrings.GetString(5627) + Path.GetFileName(attachmentFileName.Replace('\\', '/'));
                                mapiAttachment.Save(attachmentPath);

                                // An entry is built only if a file exists at the path after Save.
                                // Otherwise the attachment is left out of the HTML without any log
                                // line.
                                if(System.IO.File.Exists(attachmentPath))
                                {
                                    // The size is read from the saved file on disk, not from the
                                    // attachment object, so it is the byte count actually written.
                                    Int64 fileSize = new FileInfo(attachmentPath).Length;

                                    // Every entry follows one pattern: an opening string, then one
                                    // row per field. Each row is a label resource, the value
                                    // wrapped in resource 29030 on both sides, and the row
                                    // terminator 25056; the last row ends with 29267 instead.
                                    entryHtml = Resources.ResourceStrings.GetString(28887) + Resources.ResourceStrings.GetString(25056);

                                    String extension = String.Empty;
                                    // Uses the Extension property when it is set. Otherwise the
                                    // extension is the text after the last occurrence of resource
                                    // 28966 in the chosen file name, or empty if that string never
                                    // occurs.
                                    if (mapiAttachment.Extension != null)
                                    {
                                        extension = mapiAttachment.Extension;
                                    }
                                    else
                                    {
                                        int dotIndex = attachmentFileName.LastIndexOf(Resources.ResourceStrings.GetString(28966));
                                        if (dotIndex != -1)
                                        {
                                            extension = attachmentFileName.Substring(dotIndex + 1);
                                        }
                                    }

                                    entryHtml = entryHtml + Resources.ResourceStrings.GetString(28969)
                                        + Resources.ResourceStrings.GetString(29030) + extension
                                        + Resources.ResourceStrings.GetString(29030) + Resources.ResourceStrings.GetString(25056);

                                    // The byte count is formatted with a format string taken from
                                    // resources, so its look is controlled by that resource.
                                    String sizeFormat = Resources.ResourceStrings.GetString(29033);
                                    String sizeText = fileSize.ToString(sizeFormat);

                                    entryHtml = entryHtml + Resources.ResourceStrings.GetString(29038)
                                        + Resources.ResourceStrings.GetString(29030) + sizeText
                                        + Resources.ResourceStrings.GetString(29030) + Resources.ResourceStrings.GetString(25056);

                                    // The content-ID row is the only optional row in an entry and
                                    // is written only for a non-empty ID.
                                    if (contentId.Length > 0)
                                    {
                                        entryHtml = entryHtml + Resources.ResourceStrings.GetString(29097)
                                            + Resources.ResourceStrings.GetString(29030) + contentId
                                            + Resources.ResourceStrings.GetString(29030) + Resources.ResourceStrings.GetString(25056);
                                    }

                                    // Calls ToString on MimeTag; if that property is null, the
                                    // call throws and the catch below drops the whole entry.
                                    entryHtml = entryHtml + Resources.ResourceStrings.GetString(29144)
                                        + Resources.ResourceStrings.GetString(29030) + mapiAttachment.MimeTag.ToString()
                                        + Resources.ResourceStrings.GetString(29030) + Resources.ResourceStrings.GetString(25056);
                                    // The name row shows the chosen name as it was, including any
                                    // directory part that was stripped from the saved path.
                                    entryHtml = entryHtml + Resources.ResourceStrings.GetString(29195)
                                        + Resources.ResourceStrings.GetString(29030) + attachmentFileName
                                        + Resources.ResourceStrings.GetString(29030) + Resources.ResourceStrings.GetString(25056);

                                    String relativePath = String.Empty;
                                    String sourcePath = attachmentPath;
                                    // Drops the first (destinationTextBox.Text length + 1)
                                    // characters of the saved path, as if it began with the
                                    // destination folder and one separator. For a 10-character
                                    // destination, 11 characters are removed.
                                    relativePath = sourcePath.Remove(0, destinationTextBox.Text.ToString().Length + 1);
                                    // Replaces every occurrence of the joining string (resource
                                    // 5627) with resource 22073, so the relative path has that
                                    // resource between its segments.
                                    relativePath = relativePath.Replace(Resources.ResourceStrings.GetString(5627), Resources.ResourceStrings.GetString(22073));

                                    // The relative-path row ends the entry, using 29267 instead of
                                    // the usual row terminator.
                                    entryHtml = entryHtml + Resources.ResourceStrings.GetString(29232)
                                        + Resources.ResourceStrings.GetString(29030) + relativePath
                                        + Resources.ResourceStrings.GetString(29030) + Resources.ResourceStrings.GetString(29267);
                                    // Only entries that passed the file-existence check reach this
                                    // line. entryHtml is reassigned at the start of each entry, so
                                    // no text carries over from the previous attachment.
                                    attachmentsHtml += entryHtml;
                                }
                            }catch { }
                        }
                    }
                    #endregion

                    // Second pass, over the MailMessage view. Unlike the MAPI loop, it has no
                    // body-name filter and no content-ID row, and it takes the name and extension
                    // only from Attachment.Name.
                    foreach(Aspose.Email.Attachment mapiAttachment in oMsg.Attachments)
                    {
                        try
                        {
                            // Strips directory parts the same way as above. A null Name throws
                            // here, and only this attachment is skipped.
                            String attachmentPath = attachmentsFolder + Resources.ResourceStrings.GetString(5627) + Path.GetFileName(mapiAttachment.Name.Replace('\\', '/'));
                            mapiAttachment.Save(attachmentPath);

                            if (System.IO.File.Exists(attachmentPath))
                            {
                                Int64 fileSize = new FileInfo(attachmentPath).Length;

                                entryHtml = Resources.ResourceStrings.GetString(28887) + Resources.ResourceStrings.GetString(25056);

                                String extension = String.Empty;
                                // The extension always comes from the name, as the text after the
                                // last resource-28966 string, or empty if there is none.
                                int dotIndex = mapiAttachment.Name.LastIndexOf(Resources.ResourceStrings.GetString(28966));
                                if (dotIndex != -1)
                                {
                                    extension = mapiAttachment.Name.Substring(dotIndex + 1);
                                }

                                entryHtml = entryHtml + Resources.ResourceStrings.GetString(28969)
                                    + Resources.ResourceStrings.GetString(29030) + extension
                                    + Resources.ResourceStrings.GetString(29030) + Resources.ResourceStrings.GetString(25056);

                                String sizeFormat = Resources.ResourceStrings.GetString(29033);
                                String sizeText = fileSize.ToString(sizeFormat);

                                entryHtml = entryHtml + Resources.ResourceStrings.GetString(29038)
                                    + Resources.ResourceStrings.GetString(29030) + sizeText
                                    + Resources.ResourceStrings.GetString(29030) + Resources.ResourceStrings.GetString(25056);

                                // The media-type row uses the attachment's ContentType instead of
                                // a MAPI tag.
                                entryHtml = entryHtml + Resources.ResourceStrings.GetString(29144)
                                    + Resources.ResourceStrings.GetString(29030) + mapiAttachment.ContentType.MediaType.ToString()
                                    + Resources.ResourceStrings.GetString(29030) + Resources.ResourceStrings.GetString(25056);
                                entryHtml = entryHtml + Resources.ResourceStrings.GetString(29195)
                                    + Resources.ResourceStrings.GetString(29030) + mapiAttachment.Name
                                    + Resources.ResourceStrings.GetString(29030) + Resources.ResourceStrings.GetString(25056);

                                // Same relative-path rule as the MAPI loop: destination length
                                // plus one characters are removed and the joining string is
                                // replaced.
                                String relativePath = String.Empty;
                                String sourcePath = attachmentPath;
                                relativePath = sourcePath.Remove(0, destinationTextBox.Text.ToString().Length + 1);
                                relativePath = relativePath.Replace(Resources.ResourceStrings.GetString(5627), Resources.ResourceStrings.GetString(22073));

                                entryHtml = entryHtml + Resources.ResourceStrings.GetString(29232)
                                    + Resources.ResourceStrings.GetString(29030) + relativePath
                                    + Resources.ResourceStrings.GetString(29030) + Resources.ResourceStrings.GetString(29267);
                                attachmentsHtml += entryHtml;
                            }
                        }
                        catch { }
                    }

                    // Closes and inserts the block under the same condition that opened it, so the
                    // closing string pairs with the header added above.
                    if (oMsg.Attachments.Count > 0 || oMAPIMsg.Attachments.Count > 0)
                    {
                        attachmentsHtml += Resources.ResourceStrings.GetString(28779);

                        // The block goes in front of the first occurrence of resource 29310, which
                        // the text-body section also uses as its start marker. Inserting in front
                        // leaves that marker in place for the later section.
                        startMarker
                            = Resources.ResourceStrings.GetString(29310);

                        // If the marker is missing, IndexOf returns -1 and Insert throws. The
                        // whole attachment block is then left out of the HTML, while the saved
                        // files stay on disk.
                        startIndex = htmlContent.IndexOf(startMarker, 0);
                        htmlContent = htmlContent.Insert(startIndex, attachmentsHtml);
                    }
                }
                catch { }
                #endregion

                #region Body Content

                #region HTML/TEXT Body to HTML

                // Cuts out the template region between the chosen start and end markers and
                // rebuilds it around the message body.
                try
                {
                    startMarker = String.Empty;
                    endMarker = String.Empty;
                    // HTML bodies use the 29349/29396 marker pair and BodyHtml. Any other body
                    // type uses 29310/29447 and the plain Body text.
                    if(oMAPIMsg.BodyType == BodyContentType.Html)
                    {
                        startMarker
                            = Resources.ResourceStrings.GetString(29349);
                        endMarker = Resources.ResourceStrings.GetString(29396);
                    }
                    else
                    {
                        startMarker
                            = Resources.ResourceStrings.GetString(29310);
                        endMarker = Resources.ResourceStrings.GetString(29447);
                    }
                    
                    // If the start marker is absent, IndexOf with a start of -1 throws, so the
                    // section ends before anything is changed.
                    startIndex = htmlContent.IndexOf(startMarker, 0);
                    // The end marker is searched for from the start marker onward, so a copy of
                    // the end string earlier in the template cannot match.
                    endIndex = htmlContent.IndexOf(endMarker, startIndex);
                    // The removal includes the end marker itself. With the start at 100 and a
                    // six-character end marker found at 150, endIndex becomes 156 and 56
                    // characters are removed from index 100.
                    endIndex = endIndex + endMarker.Length;
                    htmlContent = htmlContent.Remove(startIndex, endIndex - startIndex);

                    entryHtml = String.Empty;
                    String bodyText = String.Empty;
                    if(oMAPIMsg.BodyType == BodyContentType.Html) bodyText = oMAPIMsg.BodyHtml;
                    else bodyText = oMAPIMsg.Body;

                    // Two substitutions taken from resources are applied to the body in order. If
                    // the body is null, Replace throws after the region has already been cut, and
                    // the section ends there.
                    bodyText = bodyText.Replace(Resources.ResourceStrings.GetString(29490), Resources.ResourceStrings.GetString(29493));
                    bodyText = bodyText.Replace(Resources.ResourceStrings.GetString(29502), Resources.ResourceStrings.GetString(29505));

                    // The rebuilt region puts the same start and end markers back around the body,
                    // so both markers remain in the output.
                    entryHtml = startMarker
                        + Resources.ResourceStrings.GetString(28842) + bodyText
                        + endMarker;
                    // Inserting at the original start index keeps the region at its place in the
                    // template.
                    htmlContent = htmlContent.Insert(startIndex, entryHtml);
                }
                catch { }
                #endregion
                #region Export CC
                // The CC block is built only when the MailMessage has CC recipients. It is
                // inserted in front of resource 29948, the start marker of the To region.
                try
                {
                    entryHtml = String.Empty;
                    // With zero recipients, entryHtml stays empty and nothing is inserted.
                    if (0 < oMsg.CC.Count) entryHtml = Resources.ResourceStrings.GetString(29514);

                    // Each recipient adds an opening 29611, an address row, a display-name row
                    // taken from User, and a closing 29798. The From and To sections build each
                    // recipient the same way.
                    for (int i = 0; i < oMsg.CC.Count; i++)
                    {
                        String displayName = oMsg.CC[i].User;
                        String address = oMsg.CC[i].Address;

                        entryHtml += Resources.ResourceStrings.GetString(29611);
                        entryHtml = entryHtml + Resources.ResourceStrings.GetString(29682)
                            + Resources.ResourceStrings.GetString(29030) + address
                            + Resources.ResourceStrings.GetString(29030) + Resources.ResourceStrings.GetString(25056);
                        entryHtml = entryHtml + Resources.ResourceStrings.GetString(29743)
                            + Resources.ResourceStrings.GetString(29030) + displayName
                            + Resources.ResourceStrings.GetString(29030) + Resources.ResourceStrings.GetString(25056);
                        entryHtml += Resources.ResourceStrings.GetString(29798);
                    }
                    if(0 < oMsg.CC.Count) entryHtml += Resources.ResourceStrings.GetString(29891);

                    // We don't want to insert empty email-address data
                    if(0 < oMsg.CC.Count && 0 < entryHtml.Length)
                    {
                        // This must run before the To section, which removes the text that starts
                        // at this marker and rebuilds it with resource 30277 as its opening.
                        String ccMarker
                            = Resources.ResourceStrings.GetString(29948);

                        // If the marker is missing, Insert at -1 throws and the CC block is left
                        // out.
                        int ccIndex = htmlContent.IndexOf(ccMarker, 0);
                        htmlContent = htmlContent.Insert(ccIndex, entryHtml);
                    }
                }
                catch { }
                #endregion
                #region Export From

                // Replaces the template text from 30001 through 30058 with 30119, one item per
                // sender, and the 30058 end marker again.
                try
                {
                    startMarker
                        = Resources.ResourceStrings.GetString(30001);
                    endMarker
                        = Resources.ResourceStrings.GetString(30058);

                    startIndex = htmlContent.IndexOf(startMarker, 0);
                    endIndex = htmlContent.IndexOf(endMarker, startIndex);
                    endIndex = endIndex + endMarker.Length;
                    htmlContent = htmlContent.Remove(startIndex, endIndex - startIndex);

                    // With an empty From collection, the region becomes just the opening string
                    // and the end marker.
                    entryHtml = Resources.ResourceStrings.GetString(30119);
                    for (int i = 0; i < oMsg.From.Count; i++)
                    {
                        String displayName = oMsg.From[i].User;
                        String address = oMsg.From[i].Address;

                        entryHtml += Resources.ResourceStrings.GetString(29611);
                        entryHtml = entryHtml + Resources.ResourceStrings.GetString(29682)
                            + Resources.ResourceStrings.GetString(29030) + address
                            + Resources.ResourceStrings.GetString(29030) + Resources.ResourceStrings.GetString(25056);
                        entryHtml = entryHtml + Resources.ResourceStrings.GetString(29743)
                            + Resources.ResourceStrings.GetString(29030) + displayName
                            + Resources.ResourceStrings.GetString(29030) + Resources.ResourceStrings.GetString(25056);
                        entryHtml += Resources.ResourceStrings.GetString(29798);
                    }

                    entryHtml = entryHtml + Resources.ResourceStrings.GetString(30058);
                    htmlContent = htmlContent.Insert(startIndex, entryHtml);
                }
                catch { }
                #endregion
                #region Export To
                // Replaces the text from 29948 through 30220 with 30277, one item per recipient,
                // and 30220. The CC block inserted earlier sits just before this region.
                try
                {
                    startMarker
                        = Resources.ResourceStrings.GetString(29948);
                    endMarker
                        = Resources.ResourceStrings.GetString(30220);

                    startIndex = htmlContent.IndexOf(startMarker, 0);
                    endIndex = htmlContent.IndexOf(endMarker, startIndex);
                    endIndex = endIndex + endMarker.Length;
                    htmlContent = htmlContent.Remove(startIndex, endIndex - startIndex);

                    entryHtml = Resources.ResourceStrings.GetString(30277);
                    for (int i = 0; i < oMsg.To.Count; i++)
                    {
                        String displayName = oMsg.To[i].User;
                        String address = oMsg.To[i].Address;

                        entryHtml += Resources.ResourceStrings.GetString(29611);
                        entryHtml = entryHtml + Resources.ResourceStrings.GetString(29682)
                            + Resources.ResourceStrings.GetString(29030) + address
                            + Resources.ResourceStrings.GetString(29030) + Resources.ResourceStrings.GetString(25056);
                        entryHtml = entryHtml + Resources.ResourceStrings.GetString(29743)
                            + Resources.ResourceStrings.GetString(29030) + displayName
                            + Resources.ResourceStrings.GetString(29030) + Resources.ResourceStrings.GetString(25056);
                        entryHtml += Resources.ResourceStrings.GetString(29798);
                    }
                    entryHtml = entryHtml + Resources.ResourceStrings.GetString(30220);
                    htmlContent = htmlContent.Insert(startIndex, entryHtml);
                }
                catch { }
                #endregion
                #region Export Subject
                // The subject region keeps its markers and gets resource 28842 and the MAPI
                // subject between them. A null subject concatenates as an empty string.
                try
                {
                    startMarker
                        = Resources.ResourceStrings.GetString(30374);
                    endMarker
                        = Resources.ResourceStrings.GetString(30419);

                    startIndex = htmlContent.IndexOf(startMarker, 0);
                    endIndex = htmlContent.IndexOf(endMarker, startIndex);
                    endIndex = endIndex + endMarker.Length;
                    htmlContent = htmlContent.Remove(startIndex, endIndex - startIndex);

                    entryHtml = String.Empty;
                    entryHtml = startMarker + Resources.ResourceStrings.GetString(28842) + oMAPIMsg.Subject + endMarker;
                    htmlContent = htmlContent.Insert(startIndex, entryHtml);
                }
                catch { }
                #endregion
                #region Export Received date & time
                // Three regions with different marker pairs each receive the same DeliveryTime
                // text, built the same way.
                try
                {
                    startMarker
                        = Resources.ResourceStrings.GetString(30468);
                    endMarker
                        = Resources.ResourceStrings.GetString(30513);

                    startIndex = htmlContent.IndexOf(startMarker, 0);
                    endIndex = htmlContent.IndexOf(endMarker, startIndex);
                    endIndex = endIndex + endMarker.Length;
                    htmlContent = htmlContent.Remove(startIndex, endIndex - startIndex);

                    // Each part is written with ToString and no padding, so month 3 and minute 5
                    // appear as 3 and 5. Year, month and day are joined by resource 13791, date
                    // and time by 30562, and hour, minute and second by 30565.
                    String dateText = oMAPIMsg.DeliveryTime.Year.ToString() + Resources.ResourceStrings.GetString(13791)
                        + oMAPIMsg.DeliveryTime.Month.ToString() + Resources.ResourceStrings.GetString(13791)
                        + oMAPIMsg.DeliveryTime.Day.ToString() + Resources.ResourceStrings.GetString(30562)
                        + oMAPIMsg.DeliveryTime.Hour.ToString() + Resources.ResourceStrings.GetString(30565)
                        + oMAPIMsg.DeliveryTime.Minute.ToString() + Resources.ResourceStrings.GetString(30565)
                        + oMAPIMsg.DeliveryTime.Second.ToString();
                    entryHtml = String.Empty;
                    entryHtml = startMarker + Resources.ResourceStrings.GetString(28842) + dateText + endMarker;
                    htmlContent = htmlContent.Insert(startIndex, entryHtml);
                }
                catch { }
                // Second delivery-time region, marked by 30568 and 30623.
                try
                {
                    startMarker
                        = Resources.ResourceStrings.GetString(30568);
                    endMarker
                        = Resources.ResourceStrings.GetString(30623);

                    startIndex = htmlContent.IndexOf(startMarker, 0);
                    endIndex = htmlContent.IndexOf(endMarker, startIndex);
                    endIndex = endIndex + endMarker.Length;
                    htmlContent = htmlContent.Remove(startIndex, endIndex - startIndex);

                    String dateText = oMAPIMsg.DeliveryTime.Year.ToString() + Resources.ResourceStrings.GetString(13791)
                        + oMAPIMsg.DeliveryTime.Month.ToString() + Resources.ResourceStrings.GetString(13791)
                        + oMAPIMsg.DeliveryTime.Day.ToString() + Resources.ResourceStrings.GetString(30562)
                        + oMAPIMsg.DeliveryTime.Hour.ToString() + Resources.ResourceStrings.GetString(30565)
                        + oMAPIMsg.DeliveryTime.Minute.ToString() + Resources.ResourceStrings.GetString(30565)
                        + oMAPIMsg.DeliveryTime.Second.ToString();
                    entryHtml = String.Empty;
                    entryHtml = startMarker + Resources.ResourceStrings.GetString(28842) + dateText + endMarker;
                    htmlContent = htmlContent.Insert(startIndex, entryHtml);
                }
                catch { }
                // Third delivery-time region, marked by 30682 and 30729.
                try
                {
                    startMarker
                        = Resources.ResourceStrings.GetString(30682);
                    endMarker
                        = Resources.ResourceStrings.GetString(30729);

                    startIndex = htmlContent.IndexOf(startMarker, 0);
                    endIndex = htmlContent.IndexOf(endMarker, startIndex);
                    endIndex = endIndex + endMarker.Length;
                    htmlContent = htmlContent.Remove(startIndex, endIndex - startIndex);

                    String dateText = oMAPIMsg.DeliveryTime.Year.ToString() + Resources.ResourceStrings.GetString(13791)
                        + oMAPIMsg.DeliveryTime.Month.ToString() + Resources.ResourceStrings.GetString(13791)
                        + oMAPIMsg.DeliveryTime.Day.ToString() + Resources.ResourceStrings.GetString(30562)
                        + oMAPIMsg.DeliveryTime.Hour.ToString() + Resources.ResourceStrings.GetString(30565)
                        + oMAPIMsg.DeliveryTime.Minute.ToString() + Resources.ResourceStrings.GetString(30565)
                        + oMAPIMsg.DeliveryTime.Second.ToString();
                    entryHtml = String.Empty;
                    entryHtml = startMarker + Resources.ResourceStrings.GetString(28842) + dateText + endMarker;
                    htmlContent = htmlContent.Insert(startIndex, entryHtml);
                }
                catch { }
                #endregion
                #region Body Type
                // Only HTML bodies change this region. For other body types, the template's own
                // text between 30780 and 30823 is kept.
                if (oMAPIMsg.BodyType == BodyContentType.Html)
                {
                    try
                    {
                        startMarker
                            = Resources.ResourceStrings.GetString(30780);
                        endMarker
                            = Resources.ResourceStrings.GetString(30823);

                        startIndex = htmlContent.IndexOf(startMarker, 0);
                        endIndex = htmlContent.IndexOf(endMarker, startIndex);
                        endIndex = endIndex + endMarker.Length;
                        htmlContent = htmlContent.Remove(startIndex, endIndex - startIndex);
                        // The region's contents become resource 30870, between the retained
                        // markers.
                        entryHtml = startMarker + Resources.ResourceStrings.GetString(30870) + endMarker;

                        htmlContent = htmlContent.Insert(startIndex, entryHtml);
                    }
                    catch { }
                }
                #endregion
                #endregion

                // The only write. Every edit before this happened in memory, so if the export
                // stops earlier, the file holds the unedited template copy.
                File.WriteAllBytes(htmlFilePath,
                    Encoding.UTF8.GetBytes(htmlContent));
            }
            catch (Exception ex) { AppendLogLine(htmlFilePath + ": " + ex.Message); }
        }
    }
}
