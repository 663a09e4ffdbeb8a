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
        private string ExtractAddresses(MapiMessage mapiMessage, MailMessage mailMessage, string context)
        {
            string str = string.Empty;
            try
            {
                if (this.EmailAddressesCheckBox.Checked)
                {
                    string str2 = ResourceStrings.GetString(31166);
                    try
                    {
                        if (this.SenderCheckBox.Checked)
                        {
                            string item = mapiMessage.SenderEmailAddress;
                            item = item.Replace(ResourceStrings.GetString(29030), "");
                            if ((item.Length > 0) && !((item.EndsWith(ResourceStrings.GetString(31171), StringComparison.OrdinalIgnoreCase) || item.EndsWith(ResourceStrings.GetString(31180), StringComparison.OrdinalIgnoreCase)) || (item.EndsWith(ResourceStrings.GetString(31189), StringComparison.OrdinalIgnoreCase) || item.EndsWith(ResourceStrings.GetString(31198), StringComparison.OrdinalIgnoreCase))))
                            {
                                string str4 = string.Empty;
                                int index = item.IndexOf(' ');
                                if (index != -1)
                                {
                                    str4 = item.Substring(0, index);
                                    string str5 = ResourceStrings.GetString(31209) + str4 + ResourceStrings.GetString(29502);
                                    if (item.IndexOf(str5, 0, StringComparison.OrdinalIgnoreCase) != -1)
                                    {
                                        item = item.Replace(str5, "");
                                    }
                                }
                                bool flag = false;
                                for (int i = 0; i < this.seenAddresses.Count; i++)
                                {
                                    string str6 = this.seenAddresses[i];
                                    if (str6.IndexOf(item, 0, StringComparison.OrdinalIgnoreCase) != -1)
                                    {
                                        flag = true;
                                        break;
                                    }
                                    if ((str4.Length > 0) && (str6.IndexOf(str4, 0, StringComparison.OrdinalIgnoreCase) != -1))
                                    {
                                        flag = true;
                                        break;
                                    }
                                }
                                if (!flag)
                                {
                                    this.seenAddresses.Add(item);
                                    str = str + item + str2;
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                    try
                    {
                        if (this.ToCheckBox.Checked)
                        {
                            string item = "";
                            for (int j = 0; j < mailMessage.To.Count; j++)
                            {
                                try
                                {
                                    item = mailMessage.To[j].ToString();
                                    item = item.Replace(ResourceStrings.GetString(29030), "");
                                    if ((item.Length > 0) && !((item.EndsWith(ResourceStrings.GetString(31171), StringComparison.OrdinalIgnoreCase) || item.EndsWith(ResourceStrings.GetString(31180), StringComparison.OrdinalIgnoreCase)) || (item.EndsWith(ResourceStrings.GetString(31189), StringComparison.OrdinalIgnoreCase) || item.EndsWith(ResourceStrings.GetString(31198), StringComparison.OrdinalIgnoreCase))))
                                    {
                                        string str7 = string.Empty;
                                        int num3 = item.IndexOf(' ');
                                        if (num3 != -1)
                                        {
                                            str7 = item.Substring(0, num3);
                                            string str8 = ResourceStrings.GetString(31209) + str7 + ResourceStrings.GetString(29502);
                                            if (item.IndexOf(str8, 0, StringComparison.OrdinalIgnoreCase) != -1)
                                            {
                                                item = item.Replace(str8, "");
                                            }
                                        }
                                        bool flag2 = false;
                                        for (int k = 0; k < this.seenAddresses.Count; k++)
                                        {
                                            string str9 = this.seenAddresses[k];
                                            if (str9.IndexOf(item, 0, StringComparison.OrdinalIgnoreCase) != -1)
                                            {
                                                flag2 = true;
                                                break;
                                            }
                                            if ((str7.Length > 0) && (str9.IndexOf(str7, 0, StringComparison.OrdinalIgnoreCase) != -1))
                                            {
                                                flag2 = true;
                                                break;
                                            }
                                        }
                                        if (!flag2)
                                        {
                                            this.seenAddresses.Add(item);
                                            str = str + item + str2;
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
                                        string str10 = string.Empty;
                                        int num11 = item.IndexOf(' ');
                                        if (num11 != -1)
                                        {
                                            str10 = item.Substring(0, num11);
                                            string str11 = ResourceStrings.GetString(31209) + str10 + ResourceStrings.GetString(29502);
                                            if (item.IndexOf(str11, 0, StringComparison.OrdinalIgnoreCase) != -1)
                                            {
                                                item = item.Replace(str11, "");
                                            }
                                        }
                                        bool flag3 = false;
                                        for (int n = 0; n < this.seenAddresses.Count; n++)
                                        {
                                            string str12 = this.seenAddresses[n];
                                            if (str12.IndexOf(item, 0, StringComparison.OrdinalIgnoreCase) != -1)
                                            {
                                                flag3 = true;
                                                break;
                                            }
                                            if ((str10.Length > 0) && (str12.IndexOf(str10, 0, StringComparison.OrdinalIgnoreCase) != -1))
                                            {
                                                flag3 = true;
                                                break;
                                            }
                                        }
                                        if (!flag3)
                                        {
                                            this.seenAddresses.Add(item);
                                            str = str + item + str2;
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
                                        string str13 = string.Empty;
                                        int num16 = item.IndexOf(' ');
                                        if (num16 != -1)
                                        {
                                            str13 = item.Substring(0, num16);
                                            string str14 = ResourceStrings.GetString(31209) + str13 + ResourceStrings.GetString(29502);
                                            if (item.IndexOf(str14, 0, StringComparison.OrdinalIgnoreCase) != -1)
                                            {
                                                item = item.Replace(str14, "");
                                            }
                                        }
                                        bool flag4 = false;
                                        for (int num18 = 0; num18 < this.seenAddresses.Count; num18++)
                                        {
                                            string str15 = this.seenAddresses[num18];
                                            if (str15.IndexOf(item, 0, StringComparison.OrdinalIgnoreCase) != -1)
                                            {
                                                flag4 = true;
                                                break;
                                            }
                                            if ((str13.Length > 0) && (str15.IndexOf(str13, 0, StringComparison.OrdinalIgnoreCase) != -1))
                                            {
                                                flag4 = true;
                                                break;
                                            }
                                        }
                                        if (!flag4)
                                        {
                                            this.seenAddresses.Add(item);
                                            str = str + item + str2;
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
                            string item = mapiMessage.Body;
                            item = item.Replace(ResourceStrings.GetString(29030), "");
                            try
                            {
                                List<string> list2 = ExtractEmails(item);
                                for (int num19 = 0; num19 < list2.Count; num19++)
                                {
                                    try
                                    {
                                        item = list2[num19].ToString();
                                        item = item.Replace(ResourceStrings.GetString(29030), "");
                                        if ((item.Length > 0) && !((item.EndsWith(ResourceStrings.GetString(31171), StringComparison.OrdinalIgnoreCase) || item.EndsWith(ResourceStrings.GetString(31180), StringComparison.OrdinalIgnoreCase)) || (item.EndsWith(ResourceStrings.GetString(31189), StringComparison.OrdinalIgnoreCase) || item.EndsWith(ResourceStrings.GetString(31198), StringComparison.OrdinalIgnoreCase))))
                                        {
                                            string str16 = string.Empty;
                                            int num20 = item.IndexOf(' ');
                                            if (num20 != -1)
                                            {
                                                str16 = item.Substring(0, num20);
                                                string str17 = ResourceStrings.GetString(31209) + str16 + ResourceStrings.GetString(29502);
                                                if (item.IndexOf(str17, 0, StringComparison.OrdinalIgnoreCase) != -1)
                                                {
                                                    item = item.Replace(str17, "");
                                                }
                                            }
                                            bool flag5 = false;
                                            for (int num21 = 0; num21 < this.seenAddresses.Count; num21++)
                                            {
                                                string str18 = this.seenAddresses[num21];
                                                if (str18.IndexOf(item, 0, StringComparison.OrdinalIgnoreCase) != -1)
                                                {
                                                    flag5 = true;
                                                    break;
                                                }
                                                if ((str16.Length > 0) && (str18.IndexOf(str16, 0, StringComparison.OrdinalIgnoreCase) != -1))
                                                {
                                                    flag5 = true;
                                                    break;
                                                }
                                            }
                                            if (!flag5)
                                            {
                                                this.seenAddresses.Add(item);
                                                str = str + item + str2;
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
            return str;
        }
        private string BuildMessageKey(MapiMessage message)
        {
            try
            {
                StringBuilder builder = new StringBuilder();
                StringBuilder builder2 = new StringBuilder();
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
                                builder2.Append(str.Trim());
                            }
                        }
                        catch
                        {
                        }
                        try
                        {
                            string str2 = Convert.ToBase64String(attachment.Content);
                            if (str2 != string.Empty)
                            {
                                builder2.Append(str2.Trim());
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                StringBuilder builder3 = new StringBuilder();
                if (this.ToCheckBox.Checked)
                {
                    try
                    {
                        MailAddressCollection displayTo = message.DisplayTo;
                        try
                        {
                            foreach (MailAddress address in displayTo)
                            {
                                try
                                {
                                    builder3.Append(address.Address.Trim());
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
                if (this.CcCheckBox.Checked)
                {
                    try
                    {
                        MailAddressCollection displayCc = message.DisplayCc;
                        foreach (MailAddress address2 in displayCc)
                        {
                            try
                            {
                                builder3.Append(address2.Address.Trim());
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
                if (this.BodyCheckBox.Checked)
                {
                    try
                    {
                        if (message.Body.Trim() != string.Empty)
                        {
                            builder.Append(message.Body.Trim());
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
                            builder.Append(message.Subject.Trim());
                        }
                    }
                    catch
                    {
                    }
                }
                if (this.SenderCheckBox.Checked)
                {
                    try
                    {

                        if (message.SenderName.Trim() != string.Empty)
                        {
                            builder.Append(message.SenderName.Trim());
                        }

                    }
                    catch
                    {
                    }
                }
                if (this.DeliveryTimeCheckBox.Checked)
                {
                    try
                    {
                        DateTime deliveryTime = message.DeliveryTime;
                        builder.Append(deliveryTime.ToString().Trim());
                    }
                    catch
                    {
                    }
                }
                try
                {
                    if (builder3.ToString().Trim() != string.Empty)
                    {
                        builder.Append(builder3.ToString().Trim());
                    }
                }
                catch
                {
                }
                try
                {
                    if (builder2.ToString().Trim() != string.Empty)
                    {
                        builder.Append(builder2.ToString().Trim());
                    }
                }
                catch
                {
                }
                return ComputeMd5Hash(builder.ToString());
            }
            catch
            {
                return "";
            }
        }
        private static string ComputeMd5Hash(string input)
        {
            string str;
            MemoryStream inputStream = new MemoryStream(Encoding.UTF8.GetBytes(input));
            using (MD5 md = MD5.Create())
            {
                byte[] buffer = md.ComputeHash((Stream) inputStream);
                str = BitConverter.ToString(buffer).Replace(ResourceStrings.GetString(13791), "").ToLowerInvariant();
            }
            return str;
        }
    }
}
