/*
 * Turns Outlook messages into quoted CSV rows, saves their attachments, tests them against the
 * window's filter controls and opens an Exchange Web Services connection. BuildMessageRow reads a
 * MapiMessage field by field and writes attachments under the given output folder. MatchesFilters
 * reads the subject, To, From and date controls and decides whether a message passes.
 * ConnectToExchange replaces the shared Client and mailboxInfo fields. Failures from all three go
 * through AppendLogLine into a log file under outputFolder, so outputFolder must be set before
 * anything is logged.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using Microsoft.Identity.Client;
using Aspose.Email;
using Aspose.Email.Clients;
using Aspose.Email.Clients.Exchange;
using Aspose.Email.Clients.Exchange.WebService;
using Aspose.Email.Mapi;

namespace MSGDuplicatesRemover
{
    public partial class MainWindow : System.Windows.Forms.Form
    {
        #region Methods

        /// <summary>
        /// Returns eight quoted CSV fields, each followed by a comma, including the last: delivery
        /// time, subject, body, sender, To, Cc, attachment names and attachment folder. Every field
        /// has its own try/catch, so a property that throws still yields an empty "" field and the
        /// column count stays fixed. An outer failure returns whatever was built so far.
        /// </summary>
        private string BuildMessageRow(MapiMessage mapiMessage, MailMessage eml, string outDir)
        {
            string s = string.Empty;
            try
            {
                char Q = '"';
                char C = ',';
                try
                {
                    DateTime date = mapiMessage.DeliveryTime;
                    s += Q + date.ToString() + Q + C;
                }
                catch { s += Q.ToString() + Q.ToString() + C; }

                // Embedded quotes are doubled following CSV quoting, so a subject of Say "hi"
                // becomes "Say ""hi""".
                try { s += Q + mapiMessage.Subject.Replace("\"", "\"\"") + Q + C; } catch { s += Q.ToString() + Q.ToString() + C; }

                try 
                {
                    string body = mapiMessage.Body;
                    // Only CRLF pairs are removed, which keeps a multi-line body in one CSV row.
                    // The body is then cut to its first 32500 characters.
                    body = body.Replace("\r\n", "");

                    if (body.Length > 32500)
                    {
                        body = body.Remove(32500);
                    }

                    s += Q + body.Replace("\"", "\"\"") + Q + C;
                }
                catch { s += Q.ToString() + Q.ToString() + C; }

                try
                {
                    string from = mapiMessage.SenderEmailAddress;
                    from = from.Replace("\r\n", "");
                    // Tabs become commas, but the whole value is quoted, so they stay inside one
                    // field rather than adding columns.
                    from = from.Replace("\t", ",");

                    s += Q + from.Replace("\"", "\"\"") + Q + C;
                }
                catch { s += Q.ToString() + Q.ToString() + C; }

                try
                {
                    string to = mapiMessage.DisplayTo;
                    to = to.Replace("\r\n", "");
                    to = to.Replace("\t", ",");

                    s += Q + to.Replace("\"", "\"\"") + Q + C;
                }
                catch { s += Q.ToString() + Q.ToString() + C; }

                try
                {
                    string cc = mapiMessage.DisplayCc;
                    cc = cc.Replace("\r\n", "");
                    cc = cc.Replace("\t", ",");

                    s += Q + cc.Replace("\"", "\"\"") + Q + C;
                }
                catch { s += Q.ToString() + Q.ToString() + C; }

                try
                {
                    String Attachments = String.Empty;
                    // Each attachment's name is taken from LongFileName, then DisplayName, then
                    // FileName. Names that end up empty are left out, and the list keeps a
                    // trailing comma, for example a.pdf,b.doc,.
                    foreach (MapiAttachment Attachment in mapiMessage.Attachments)
                    {
                        String name = String.Empty;
                        if (Attachment.LongFileName != null) name = Attachment.LongFileName;
                        else
                            if (Attachment.DisplayName != null) name = Attachment.DisplayName;
                            else
                                if (Attachment.FileName != null) name = Attachment.FileName;

                        if (name.Length > 0)
                        {
                            Attachments += name;
                            Attachments += ",";
                        }
                    }

                    s += Q + Attachments.Replace("\"", "\"\"") + Q + C;
                }
                catch { s += Q.ToString() + Q.ToString() + C; }

                // A second pass over the same attachments writes them to disk. The column holds
                // the Attachments folder path once any attachment has been processed, and stays
                // empty when there are none.
                try
                {
                    string Attachments = string.Empty;
                    foreach (MapiAttachment Attachment in mapiMessage.Attachments)
                    {
                        String name = String.Empty;
                        if (Attachment.LongFileName != null) name = Attachment.LongFileName;
                        else
                            if (Attachment.DisplayName != null) name = Attachment.DisplayName;
                            else
                                if (Attachment.FileName != null) name = Attachment.FileName;

                        try
                        {
                            // name starts as an empty string and only takes non-null values, so
                            // this block runs for every attachment. The folder is created and the
                            // column set even when the name is empty, although no file is saved in
                            // that case.
                            if (name != null)
                            {
                                String attachmentsDirName = outDir + "\\Attachments";
                                if (!Directory.Exists(attachmentsDirName))
                                {
                                    Directory.CreateDirectory(attachmentsDirName);
                                }

                                // Backslashes are turned into slashes first, so GetFileName strips
                                // a directory part written with either separator and only the bare
                                // file name is kept.
                                string fileName = Path.GetFileName(name.Replace('\\', '/'));
                                string basePath = Path.GetFullPath(attachmentsDirName).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                                string targetPath = Path.GetFullPath(Path.Combine(attachmentsDirName, fileName));
                                // An existing file is never overwritten. If a.pdf exists, the loop
                                // tries 1_a.pdf, then 2_a.pdf, and so on until a free name is
                                // found.
                                for (int n = 1; File.Exists(targetPath); n++)
                                    targetPath = Path.GetFullPath(Path.Combine(attachmentsDirName, n + "_" + fileName));

                                // The file is saved only when the name is non-empty and the
                                // resolved path still lies under the Attachments folder, compared
                                // case-insensitively.
                                if (fileName.Length > 0 && targetPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                                {
                                    Attachment.Save(targetPath);
                                }

                                Attachments = attachmentsDirName;
                            }
                        }
                        catch (Exception ex) { AppendLogLine(name + ": " + ex.Message); }
                    }

                    s += Q + Attachments + Q + C;
                }
                catch { s += Q.ToString() + Q.ToString() + C; }
            }
            catch { }

            return s;
        }

        /// <summary>
        /// Appends one line to a log file whose path is outputFolder plus a resource string. The
        /// file is created if missing and otherwise opened in append mode. Any I/O error is
        /// swallowed, so logging never interrupts the caller.
        /// </summary>
        private void AppendLogLine(String message)
        {
            try
            {
                FileStream fil = null;

                String fileName = outputFolder + Resources.ResourceStrings.GetString(3691);
                FileInfo fi = new FileInfo(fileName);
                if (!fi.Exists)
                {
                    fil = fi.Create();
                }
                else
                {
                    fil = new System.IO.FileStream(fileName, System.IO.FileMode.Append);
                }

                StreamWriter sw = new StreamWriter(fil);
                sw.WriteLine(message);
                // Closing the writer also closes the underlying FileStream, which releases the
                // file handle for the next call.
                sw.Close();
            }
            catch { }
        }

        /// <summary>
        /// Each checked filter adds one to totalCount, and a passing filter adds one to checkCount.
        /// The message passes when no filter is checked or when every checked filter passes. For
        /// example, with subject and date checked, a subject match but an out-of-range date gives 2
        /// against 1, so the result is false.
        /// </summary>
        private bool MatchesFilters(MapiMessage message, String sender, DateTime deliveryTime)
        {
            string subject = message.Subject;
            string from = string.Empty;
            try { from = sender; }
            catch { }

            string to = string.Empty;
            try { to = message.DisplayTo; }
            catch { }

            DateTime deliveryDate = deliveryTime;
            // A caller-supplied deliveryTime is used unless it equals DateTime.MinValue; only then
            // does the method fall back to the message's own delivery date.
            if (deliveryTime != DateTime.MinValue) deliveryDate = deliveryTime;
            else deliveryDate = message.DeliveryTime.Date;

            int totalCount = 0;
            int checkCount = 0;

            try
            {
                // If anything in this block throws after totalCount is incremented, such as a null
                // subject, the filter counts as checked but not matched, and the message is
                // rejected.
                if (subjectFilterCheck.Checked == true)
                {
                    totalCount++;
                    if (subject.Length > 0)
                    {
                        subject.Trim();
                        // Characters that are not allowed in file names become underscores before
                        // matching, while the filter text is left unchanged. A filter such as Re:
                        // therefore cannot match the subject Re: hello, which becomes Re_ hello.
                        subject = subject.Replace(':', '_');
                        subject = subject.Replace('*', '_');
                        subject = subject.Replace('?', '_');
                        subject = subject.Replace('>', '_');
                        subject = subject.Replace('<', '_');
                        subject = subject.Replace('|', '_');
                        subject = subject.Replace('"', '_');
                        subject = subject.Replace('\\', '_');
                        subject = subject.Replace('/', '_');
                        subject = subject.Replace('\t', '_');
                        subject = subject.Replace('\n', '_');
                    }

                    string s = subjectFilterTextBox.Text.ToString();

                    if ((subject.Length > 0) && (s.Length > 0))
                    {
                        // Matching is a case-insensitive substring search. An empty filter text or
                        // an empty field never counts as a match.
                        int r = subject.ToLower().IndexOf(s.ToLower(), 0);
                        if (r != -1)
                        {
                            checkCount++;
                        }
                    }
                }
            }
            catch { }

            try
            {
                if (toFilterCheck.Checked == true)
                {
                    totalCount++;
                    if (to.Length > 0)
                    {
                        to.Trim();
                        to = to.Replace(':', '_');
                        to = to.Replace('*', '_');
                        to = to.Replace('?', '_');
                        to = to.Replace('>', '_');
                        to = to.Replace('<', '_');
                        to = to.Replace('|', '_');
                        to = to.Replace('"', '_');
                        to = to.Replace('\\', '_');
                        to = to.Replace('/', '_');
                        to = to.Replace('\t', '_');
                        to = to.Replace('\n', '_');
                    }

                    string s = toFilterTextBox.Text.ToString();

                    // The To filter follows the same rules as the subject filter, applied to the
                    // message's DisplayTo text.
                    if ((to.Length > 0) && (s.Length > 0))
                    {
                        int r = to.ToLower().IndexOf(s.ToLower(), 0);
                        if (r != -1)
                        {
                            checkCount++;
                        }
                    }
                }
            }
            catch { }

            try
            {
                if (fromFilterCheck.Checked == true)
                {
                    totalCount++;
                    if (from.Length > 0)
                    {
                        from.Trim();
                        from = from.Replace(':', '_');
                        from = from.Replace('*', '_');
                        from = from.Replace('?', '_');
                        from = from.Replace('>', '_');
                        from = from.Replace('<', '_');
                        from = from.Replace('|', '_');
                        from = from.Replace('"', '_');
                        from = from.Replace('\\', '_');
                        from = from.Replace('/', '_');
                        from = from.Replace('\t', '_');
                        from = from.Replace('\n', '_');
                    }

                    string s = fromFilterTextBox.Text.ToString();

                    // The From filter works on the sender string passed in by the caller, not on a
                    // property of the message.
                    if ((from.Length > 0) && (s.Length > 0))
                    {
                        int r = from.ToLower().IndexOf(s.ToLower(), 0);
                        if (r != -1)
                        {
                            checkCount++;
                        }
                    }
                }
            }
            catch { }

            try
            {
                if (dateCheckBox.Checked == true)
                {
                    totalCount++;
                    DateTime dateFrom = fromDatePicker.Value;
                    DateTime dateTo = toDatePicker.Value;

                    // Only the calendar day is compared, and both ends are inclusive. With a range
                    // of 1 to 3 March, a message delivered at 23:59 on 3 March passes.
                    DateTime fromDay = new DateTime(dateFrom.Year, dateFrom.Month, dateFrom.Day);
                    DateTime deliveryDay = new DateTime(deliveryDate.Year, deliveryDate.Month, deliveryDate.Day);

                    int dateCompare = DateTime.Compare(deliveryDay, fromDay);

                    if (dateCompare >= 0)
                    {
                        DateTime toDay = new DateTime(dateTo.Year, dateTo.Month, dateTo.Day);
                        dateCompare = DateTime.Compare(deliveryDay, toDay);
                        if (dateCompare <= 0)
                        {
                            checkCount++;
                        }
                    }
                }
            }
            catch { }

            if (totalCount == 0) return true;

            if (checkCount > 0)
            {
                if (totalCount == checkCount) return true;
            }

            return false;
        }

        private void ConnectToExchange()
        {
            try
            {
                // Any previous client is disposed first, so that only one EWS connection is held
                // in Client.
                if (Client != null)
                {
                    Client.Dispose();
                }
            }
            catch { }

            try
            {
                String[] scopes = new string[] { "https://outlook.office.com/EWS.AccessAsUser.All" };

                // Blocking on .Result holds the calling thread until MSAL answers. The token is
                // requested silently for the first cached account with a forced refresh. If no
                // account is cached, the request fails and the error is logged under the user
                // name.
                var accounts = authClient.GetAccountsAsync().Result;
                var result = authClient.AcquireTokenSilent(scopes, accounts.FirstOrDefault()).WithForceRefresh(true).ExecuteAsync().Result;

                String accessToken = result.AccessToken;
                oauthCredential = new OAuthNetworkCredential(accessToken);

                if (oauthCredential != null)
                    Client = EWSClient.GetEWSClient(exchangeServiceUrl, oauthCredential);
                else
                    Client = EWSClient.GetEWSClient(exchangeServiceUrl, userNameTextBox.Text, passwordTextBox.Text);

                // With this setting, folder paths passed to Client use forward slashes as
                // separators.
                Client.UseSlashAsFolderSeparator = true;

                // Mailbox information is fetched for the user name typed in the window, and the
                // result is stored in mailboxInfo for later calls.
                mailboxInfo = Client.GetMailboxInfo(userNameTextBox.Text);
            }
            catch (Exception ex) { AppendLogLine(userNameTextBox.Text + ": " + ex.Message); }
        }
        #endregion
    }
}
