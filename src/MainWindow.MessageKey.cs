/*
 * Turns a MAPI message into comparison data, driven by the form's option checkboxes.
 * BuildMessageKey joins the selected fields into one string and hashes it with ComputeMd5Hash. The
 * fields are body, subject, sender name, delivery time, To and Cc addresses, and attachment names
 * and contents. So two messages get equal keys when those fields match exactly. ExtractAddresses
 * collects sender, To, Cc, Bcc and body addresses, drops ones ending in any of four resource
 * suffixes, and skips ones already in the shared seenAddresses list, which it also extends. Its
 * result therefore depends on every earlier call, and a field that throws is simply left out.
 */
using Microsoft.Identity.Client;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Linq;
using System.Security.Cryptography;
using System.Windows.Forms;
using Aspose.Email;
using Aspose.Email.Mapi;
using Aspose.Email.Clients;
using Aspose.Email.Clients.Exchange;
using Aspose.Email.Clients.Exchange.WebService;
using Aspose.Email.Clients.Imap;
using Aspose.Email.Storage.Pst;
using Resources;

namespace MSGDuplicatesRemover
{
    public partial class MainWindow : Form
    {
        /// <summary>
        /// Returns the newly found addresses from the selected fields, each followed by the
        /// resource separator. For example, two new addresses a and b give a, separator, b,
        /// separator. It returns empty when nothing new is found or every section throws. The
        /// sender and body are read from mapiMessage, but To, Cc and Bcc come from mailMessage, so
        /// both arguments must describe the same message.
        /// </summary>
        private string ExtractAddresses(MapiMessage mapiMessage, MailMessage mailMessage, string context)
        {
            string addresses = string.Empty;
            try
            {
                // Master switch: when it is unchecked, no section runs and the method returns
                // empty without touching seenAddresses.
                if (this.EmailAddressesCheckBox.Checked)
                {
                    // Appended after every accepted address, including the last, so a non-empty
                    // result always ends with the separator.
                    string separator = ResourceStrings.GetString(31166);
                    try
                    {
                        // Each section has its own try/catch, so an exception in one field drops
                        // only that field and the later sections still run. One example is calling
                        // Replace on a null value.
                        if (this.SenderCheckBox.Checked)
                        {
                            string item = mapiMessage.SenderEmailAddress;
                            // Removes every occurrence of a resource-defined substring before any
                            // test; every section applies this same cleanup first.
                            item = item.Replace(ResourceStrings.GetString(29030), "");
                            // Only non-empty items that end with none of the four resource-defined
                            // suffixes, compared ignoring case, go on. An item matching any suffix
                            // is dropped and never reaches seenAddresses.
                            if ((item.Length > 0) && !((item.EndsWith(ResourceStrings.GetString(31171), StringComparison.OrdinalIgnoreCase) || item.EndsWith(ResourceStrings.GetString(31180), StringComparison.OrdinalIgnoreCase)) || (item.EndsWith(ResourceStrings.GetString(31189), StringComparison.OrdinalIgnoreCase) || item.EndsWith(ResourceStrings.GetString(31198), StringComparison.OrdinalIgnoreCase))))
                            {
                                // firstWord is the text before the first space. It stays empty
                                // when there is no space or when the item starts with a space, and
                                // an empty firstWord is never used in the matching below.
                                string firstWord = string.Empty;
                                int index = item.IndexOf(' ');
                                if (index != -1)
                                {
                                    firstWord = item.Substring(0, index);
                                    // If the item contains the first word wrapped between the two
                                    // resource strings, every such wrapped copy is removed before
                                    // matching and storing.
                                    string wrappedFirstWord = ResourceStrings.GetString(31209) + firstWord + ResourceStrings.GetString(29502);
                                    if (item.IndexOf(wrappedFirstWord, 0, StringComparison.OrdinalIgnoreCase) != -1)
                                    {
                                        item = item.Replace(wrappedFirstWord, "");
                                    }
                                }
                                bool alreadySeen = false;
                                for (int i = 0; i < this.seenAddresses.Count; i++)
                                {
                                    string seenAddress = this.seenAddresses[i];
                                    if (seenAddress.IndexOf(item, 0, StringComparison.OrdinalIgnoreCase) != -1)
                                    {
                                        alreadySeen = true;
                                        break;
                                    }
                                    if ((firstWord.Length > 0) && (seenAddress.IndexOf(firstWord, 0, StringComparison.OrdinalIgnoreCase) != -1))
                                    {
                                        alreadySeen = true;
                                        break;
                                    }
                                }
                                // Only unseen items are both recorded and returned, so later
                                // occurrences in this call or any later call are suppressed; the
                                // cleaned form is what gets stored.
                                if (!alreadySeen)
                                {
                                    this.seenAddresses.Add(item);
                                    addresses = addresses + item + separator;
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                    try
                    {
                        // Same cleanup, suffix filter, first-word handling and duplicate test as
                        // the sender section, applied to each To entry of mailMessage through its
                        // ToString text.
                        if (this.ToCheckBox.Checked)
                        {
                            string item = "";
                            for (int j = 0; j < mailMessage.To.Count; j++)
                            {
                                // A try for each recipient: one failing entry is skipped and the
                                // loop moves on to the next.
                                try
                                {
                                    item = mailMessage.To[j].ToString();
                                    item = item.Replace(ResourceStrings.GetString(29030), "");
                                    if ((item.Length > 0) && !((item.EndsWith(ResourceStrings.GetString(31171), StringComparison.OrdinalIgnoreCase) || item.EndsWith(ResourceStrings.GetString(31180), StringComparison.OrdinalIgnoreCase)) || (item.EndsWith(ResourceStrings.GetString(31189), StringComparison.OrdinalIgnoreCase) || item.EndsWith(ResourceStrings.GetString(31198), StringComparison.OrdinalIgnoreCase))))
                                    {
                                        string firstWord = string.Empty;
                                        int spaceIndex = item.IndexOf(' ');
                                        if (spaceIndex != -1)
                                        {
                                            firstWord = item.Substring(0, spaceIndex);
                                            string wrappedFirstWord = ResourceStrings.GetString(31209) + firstWord + ResourceStrings.GetString(29502);
                                            if (item.IndexOf(wrappedFirstWord, 0, StringComparison.OrdinalIgnoreCase) != -1)
                                            {
                                                item = item.Replace(wrappedFirstWord, "");
                                            }
                                        }
                                        bool alreadySeen = false;
                                        for (int k = 0; k < this.seenAddresses.Count; k++)
                                        {
                                            string seenAddress = this.seenAddresses[k];
                                            if (seenAddress.IndexOf(item, 0, StringComparison.OrdinalIgnoreCase) != -1)
                                            {
                                                alreadySeen = true;
                                                break;
                                            }
                                            if ((firstWord.Length > 0) && (seenAddress.IndexOf(firstWord, 0, StringComparison.OrdinalIgnoreCase) != -1))
                                            {
                                                alreadySeen = true;
                                                break;
                                            }
                                        }
                                        if (!alreadySeen)
                                        {
                                            this.seenAddresses.Add(item);
                                            addresses = addresses + item + separator;
                                        }
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                    try
                    {
                        // Cc entries of mailMessage, handled exactly like the To entries above.
                        if (this.CcCheckBox.Checked)
                        {
                            string item = "";
                            for (int m = 0; m < mailMessage.CC.Count; m++)
                            {
                                try
                                {
                                    item = mailMessage.CC[m].ToString();
                                    item = item.Replace(ResourceStrings.GetString(29030), "");
                                    if ((item.Length > 0) && !((item.EndsWith(ResourceStrings.GetString(31171), StringComparison.OrdinalIgnoreCase) || item.EndsWith(ResourceStrings.GetString(31180), StringComparison.OrdinalIgnoreCase)) || (item.EndsWith(ResourceStrings.GetString(31189), StringComparison.OrdinalIgnoreCase) || item.EndsWith(ResourceStrings.GetString(31198), StringComparison.OrdinalIgnoreCase))))
                                    {
                                        string firstWord = string.Empty;
                                        int spaceIndex = item.IndexOf(' ');
                                        if (spaceIndex != -1)
                                        {
                                            firstWord = item.Substring(0, spaceIndex);
                                            string wrappedFirstWord = ResourceStrings.GetString(31209) + firstWord + ResourceStrings.GetString(29502);
                                            if (item.IndexOf(wrappedFirstWord, 0, StringComparison.OrdinalIgnoreCase) != -1)
                                            {
                                                item = item.Replace(wrappedFirstWord, "");
                                            }
                                        }
                                        bool alreadySeen = false;
                                        for (int n = 0; n < this.seenAddresses.Count; n++)
                                        {
                                            string seenAddress = this.seenAddresses[n];
                                            if (seenAddress.IndexOf(item, 0, StringComparison.OrdinalIgnoreCase) != -1)
                                            {
                                                alreadySeen = true;
                                                break;
                                            }
                                            if ((firstWord.Length > 0) && (seenAddress.IndexOf(firstWord, 0, StringComparison.OrdinalIgnoreCase) != -1))
                                            {
                                                alreadySeen = true;
                                                break;
                                            }
                                        }
                                        if (!alreadySeen)
                                        {
                                            this.seenAddresses.Add(item);
                                            addresses = addresses + item + separator;
                                        }
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                    try
                    {
                        // This section is gated by SubjectCheckBox and reads the Bcc entries of
                        // mailMessage; each entry is handled the same way as in the To section.
                        if (this.SubjectCheckBox.Checked)
                        {
                            string item = "";
                            for (int num14 = 0; num14 < mailMessage.Bcc.Count; num14++)
                            {
                                try
                                {
                                    item = mailMessage.Bcc[num14].ToString();
                                    item = item.Replace(ResourceStrings.GetString(29030), "");
                                    if ((item.Length > 0) && !((item.EndsWith(ResourceStrings.GetString(31171), StringComparison.OrdinalIgnoreCase) || item.EndsWith(ResourceStrings.GetString(31180), StringComparison.OrdinalIgnoreCase)) || (item.EndsWith(ResourceStrings.GetString(31189), StringComparison.OrdinalIgnoreCase) || item.EndsWith(ResourceStrings.GetString(31198), StringComparison.OrdinalIgnoreCase))))
                                    {
                                        string firstWord = string.Empty;
                                        int spaceIndex = item.IndexOf(' ');
                                        if (spaceIndex != -1)
                                        {
                                            firstWord = item.Substring(0, spaceIndex);
                                            string wrappedFirstWord = ResourceStrings.GetString(31209) + firstWord + ResourceStrings.GetString(29502);
                                            if (item.IndexOf(wrappedFirstWord, 0, StringComparison.OrdinalIgnoreCase) != -1)
                                            {
                                                item = item.Replace(wrappedFirstWord, "");
                                            }
                                        }
                                        bool alreadySeen = false;
                                        for (int num18 = 0; num18 < this.seenAddresses.Count; num18++)
                                        {
                                            string seenAddress = this.seenAddresses[num18];
                                            if (seenAddress.IndexOf(item, 0, StringComparison.OrdinalIgnoreCase) != -1)
                                            {
                                                alreadySeen = true;
                                                break;
                                            }
                                            if ((firstWord.Length > 0) && (seenAddress.IndexOf(firstWord, 0, StringComparison.OrdinalIgnoreCase) != -1))
                                            {
                                                alreadySeen = true;
                                                break;
                                            }
                                        }
                                        if (!alreadySeen)
                                        {
                                            this.seenAddresses.Add(item);
                                            addresses = addresses + item + separator;
                                        }
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                    try
                    {
                        if (this.BodyCheckBox.Checked)
                        {
                            // The body text gets the resource cleanup once, then ExtractEmails
                            // pulls candidate strings from it. Each candidate is cleaned again,
                            // then filtered and checked like a recipient.
                            string item = mapiMessage.Body;
                            item = item.Replace(ResourceStrings.GetString(29030), "");
                            try
                            {
                                // If ExtractEmails throws, the body section yields nothing; a
                                // failure on a single candidate skips only that candidate.
                                List<string> list2 = ExtractEmails(item);
                                for (int num19 = 0; num19 < list2.Count; num19++)
                                {
                                    try
                                    {
                                        // The list entries are already strings, so ToString hands
                                        // back the same text.
                                        item = list2[num19].ToString();
                                        item = item.Replace(ResourceStrings.GetString(29030), "");
                                        if ((item.Length > 0) && !((item.EndsWith(ResourceStrings.GetString(31171), StringComparison.OrdinalIgnoreCase) || item.EndsWith(ResourceStrings.GetString(31180), StringComparison.OrdinalIgnoreCase)) || (item.EndsWith(ResourceStrings.GetString(31189), StringComparison.OrdinalIgnoreCase) || item.EndsWith(ResourceStrings.GetString(31198), StringComparison.OrdinalIgnoreCase))))
                                        {
                                            string firstWord = string.Empty;
                                            int spaceIndex = item.IndexOf(' ');
                                            if (spaceIndex != -1)
                                            {
                                                firstWord = item.Substring(0, spaceIndex);
                                                string wrappedFirstWord = ResourceStrings.GetString(31209) + firstWord + ResourceStrings.GetString(29502);
                                                if (item.IndexOf(wrappedFirstWord, 0, StringComparison.OrdinalIgnoreCase) != -1)
                                                {
                                                    item = item.Replace(wrappedFirstWord, "");
                                                }
                                            }
                                            bool alreadySeen = false;
                                            for (int num21 = 0; num21 < this.seenAddresses.Count; num21++)
                                            {
                                                string seenAddress = this.seenAddresses[num21];
                                                if (seenAddress.IndexOf(item, 0, StringComparison.OrdinalIgnoreCase) != -1)
                                                {
                                                    alreadySeen = true;
                                                    break;
                                                }
                                                if ((firstWord.Length > 0) && (seenAddress.IndexOf(firstWord, 0, StringComparison.OrdinalIgnoreCase) != -1))
                                                {
                                                    alreadySeen = true;
                                                    break;
                                                }
                                            }
                                            if (!alreadySeen)
                                            {
                                                this.seenAddresses.Add(item);
                                                addresses = addresses + item + separator;
                                            }
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
            // Reached on every path, since all exceptions above are caught.
            return addresses;
        }
        /// <summary>
        /// Builds a fingerprint of the message from the checked options and returns it as MD5 hex
        /// text, so messages with identical selected fields get identical keys. If anything outside
        /// the inner catches throws, it returns the empty string. With every option unchecked the
        /// key text is empty, so all messages hash to one value.
        /// </summary>
        private string BuildMessageKey(MapiMessage message)
        {
            try
            {
                // keyBuilder holds the scalar fields in their final order. Recipients and
                // attachments are gathered in their own builders and appended after the scalar
                // fields.
                StringBuilder keyBuilder = new StringBuilder();
                StringBuilder attachmentsBuilder = new StringBuilder();
                // For each attachment, the trimmed file name and then the Base64 of its content
                // are appended, each in its own try, so a missing name still lets the content
                // count. Including the content means two attachments with the same name but
                // different bytes give different keys.
                if (this.AttachmentsCheckBox.Checked)
                {
                    MapiAttachmentCollection attachments = message.Attachments;
                    foreach (MapiAttachment attachment in attachments)
                    {
                        try
                        {
                            string str = attachment.FileName.ToString().Trim();
                            if (str != string.Empty)
                            {
                                attachmentsBuilder.Append(str.Trim());
                            }
                        }
                        catch
                        {
                        }
                        try
                        {
                            // Base64 turns the raw bytes into text so they can join the key
                            // string; a large attachment makes the key text large before hashing.
                            string str2 = Convert.ToBase64String(attachment.Content);
                            if (str2 != string.Empty)
                            {
                                attachmentsBuilder.Append(str2.Trim());
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                // To and Cc addresses share one builder, To first, with nothing between addresses.
                StringBuilder recipientsBuilder = new StringBuilder();
                if (this.ToCheckBox.Checked)
                {
                    try
                    {
                        // Uses DisplayTo and appends only each entry's Address, so display names
                        // do not affect the key.
                        MailAddressCollection displayTo = message.DisplayTo;
                        try
                        {
                            foreach (MailAddress address in displayTo)
                            {
                                try
                                {
                                    recipientsBuilder.Append(address.Address.Trim());
                                }
                                catch
                                {
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                    catch
                    {
                    }
                }
                // Cc is read the same way from DisplayCc, and its addresses follow the To
                // addresses.
                if (this.CcCheckBox.Checked)
                {
                    try
                    {
                        MailAddressCollection displayCc = message.DisplayCc;
                        foreach (MailAddress address in displayCc)
                        {
                            try
                            {
                                recipientsBuilder.Append(address.Address.Trim());
                            }
                            catch
                            {
                            }
                        }
                    }
                    catch
                    {
                    }
                }
                // Body, subject and sender name are each trimmed and appended only when non-empty,
                // with no separator between them. For example, body "Hi" and subject "Re" add
                // "HiRe".
                if (this.BodyCheckBox.Checked)
                {
                    try
                    {
                        if (message.Body.Trim() != string.Empty)
                        {
                            keyBuilder.Append(message.Body.Trim());
                        }
                    }
                    catch
                    {
                    }
                }
                if (this.SubjectCheckBox.Checked)
                {
                    try
                    {
                        if (message.Subject.Trim() != string.Empty)
                        {
                            keyBuilder.Append(message.Subject.Trim());
                        }
                    }
                    catch
                    {
                    }
                }
                // Only SenderName is used, not the sender address, so two senders with the same
                // name but different addresses contribute the same text.
                if (this.SenderCheckBox.Checked)
                {
                    try
                    {

                        if (message.SenderName.Trim() != string.Empty)
                        {
                            keyBuilder.Append(message.SenderName.Trim());
                        }

                    }
                    catch
                    {
                    }
                }
                // DateTime.ToString() with no format uses the current culture, so the same message
                // can yield a different key under other regional settings. The default format
                // stops at seconds, so sub-second differences do not change the key.
                if (this.DeliveryTimeCheckBox.Checked)
                {
                    try
                    {
                        DateTime deliveryTime = message.DeliveryTime;
                        keyBuilder.Append(deliveryTime.ToString().Trim());
                    }
                    catch
                    {
                    }
                }
                // Recipients come after the scalar fields and before attachments; changing this
                // order changes the key of every message.
                try
                {
                    if (recipientsBuilder.ToString().Trim() != string.Empty)
                    {
                        keyBuilder.Append(recipientsBuilder.ToString().Trim());
                    }
                }
                catch
                {
                }
                // Attachments close the key text, after all other parts.
                try
                {
                    if (attachmentsBuilder.ToString().Trim() != string.Empty)
                    {
                        keyBuilder.Append(attachmentsBuilder.ToString().Trim());
                    }
                }
                catch
                {
                }
                // Hashing gives a fixed-length key however long the joined text is, so keys stay
                // short to compare and store.
                return ComputeMd5Hash(keyBuilder.ToString());
            }
            catch
            {
                // Any failure not caught above yields the empty string in place of a hash.
                return "";
            }
        }
        /// <summary>
        /// Hashes the UTF-8 bytes of input with MD5 and returns the 16-byte digest as lowercase
        /// text.
        /// </summary>
        private static string ComputeMd5Hash(string input)
        {
            string str;
            // UTF-8 encoding makes the hash depend on the exact characters, including case and
            // whitespace inside the text.
            MemoryStream inputStream = new MemoryStream(Encoding.UTF8.GetBytes(input));
            // The MD5 instance is disposed by the using block after its single hash.
            using (MD5 md = MD5.Create())
            {
                byte[] buffer = md.ComputeHash((Stream) inputStream);
                // BitConverter.ToString writes each byte as two uppercase hex digits joined by
                // hyphens. The text named by the resource id is removed from that string, and
                // ToLowerInvariant lowers the result regardless of culture.
                str = BitConverter.ToString(buffer).Replace(ResourceStrings.GetString(13791), "").ToLowerInvariant();
            }
            return str;
        }
    }
}
