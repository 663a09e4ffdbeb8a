// Replaces Aspose.Email.Mapi (MapiMessage, MapiAttachment, their collections, MapiPropertyTag, MapiConversionOptions,
// BodyContentType) for this program. A MapiMessage is the Outlook view of a MailMessage (read through MimeKit);
// Save writes it as a Unicode .msg file through MsgKit, ToMailMessage turns it back into MIME.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MimeKit;
using MimeKit.Utils;
using MsgKit.Enums;

namespace Aspose.Email.Mapi
{
    public enum BodyContentType
    {
        PlainText,
        Html
    }

    public class MapiConversionOptions
    {
        private MapiConversionOptions()
        {
        }

        /// <summary>
        /// Only this one options object exists in the stub, and the conversion methods take it
        /// without reading it, whereas the library's options choose between Unicode and ANSI
        /// handling.
        /// </summary>
        public static MapiConversionOptions UnicodeFormat { get; } = new MapiConversionOptions();
    }

    public static class MapiPropertyTag
    {
        // The attachment's Content-Id, as an 8-bit string and as a Unicode string (MAPI property 0x3712).
        public const long PR_ATTACH_CONTENT_ID = 0x3712001E;
        public const long PR_ATTACH_CONTENT_ID_W = 0x3712001F;
    }

    public class MapiProperty
    {
        private readonly string value;

        internal MapiProperty(string value)
        {
            this.value = value;
        }

        public string GetString()
        {
            return value;
        }
    }

    public class MapiPropertyCollection : Dictionary<long, MapiProperty>
    {
        internal MapiPropertyCollection()
        {
        }
    }

    public class MapiMessage
    {
        private readonly List<MailAddress> to = new List<MailAddress>();
        private readonly List<MailAddress> cc = new List<MailAddress>();
        private readonly List<MailAddress> bcc = new List<MailAddress>();
        private string messageId;

        private MapiMessage()
        {
        }

        public string Subject { get; private set; }

        public string Body { get; private set; }

        public string BodyHtml { get; private set; }

        /// <summary>
        /// Only plain text or HTML is ever reported; the library's BodyContentType also has an RTF
        /// kind, which neither this enum nor this property gives.
        /// </summary>
        public BodyContentType BodyType => BodyHtml == null ? BodyContentType.PlainText : BodyContentType.Html;

        public string SenderName { get; private set; }

        public string SenderEmailAddress { get; private set; }

        // Display names (or addresses where there is no name) separated by "; ".
        public string DisplayTo => Display(to);

        public string DisplayCc => Display(cc);

        // When the message arrived (the newest Received header), else its Date.
        public DateTime DeliveryTime { get; set; }

        // The message's Date.
        public DateTime ClientSubmitTime { get; private set; }

        /// <summary>
        /// Always IPM.Note here, whatever the source message was, while the library reports the
        /// message class stored in the message.
        /// </summary>
        public string MessageClass => "IPM.Note";

        public MapiAttachmentCollection Attachments { get; } = new MapiAttachmentCollection();

        public static MapiMessage FromMailMessage(MailMessage message, MapiConversionOptions options)
        {
            MimeMessage mime = message.Mime;
            MailboxAddress sender = mime.From.Mailboxes.FirstOrDefault() ?? mime.Sender;
            TextPart textPart = message.FindBodyPart(false);
            TextPart htmlPart = message.FindBodyPart(true);
            var result = new MapiMessage
            {
                Subject = message.Subject,
                Body = message.PlainText,
                BodyHtml = htmlPart?.Text,
                SenderName = string.IsNullOrEmpty(sender?.Name) ? sender?.Address ?? string.Empty : sender.Name,
                SenderEmailAddress = sender?.Address ?? string.Empty,
                ClientSubmitTime = message.Date,
                DeliveryTime = message.Date,
                messageId = mime.MessageId
            };
            result.to.AddRange(message.To);
            result.cc.AddRange(message.CC);
            result.bcc.AddRange(message.Bcc);
            string received = mime.Headers[HeaderId.Received] ?? string.Empty;
            DateTimeOffset receivedAt;
            if (received.Contains(";") && DateUtils.TryParse(received.Substring(received.LastIndexOf(';') + 1), out receivedAt))
            {
                result.DeliveryTime = receivedAt.LocalDateTime;
            }
            foreach (MimeEntity part in mime.BodyParts.Where(p => !(p is Multipart) && p != textPart && p != htmlPart))
            {
                result.Attachments.Add(new MapiAttachment(MessageParts.NameOf(part), part.ContentType.MimeType, MessageParts.Content(part), part.ContentId));
            }
            return result;
        }

        public MailMessage ToMailMessage(MailConversionOptions options)
        {
            var mime = new MimeMessage();
            AddMailbox(mime.From, new MailAddress(SenderEmailAddress, SenderName));
            to.ForEach(a => AddMailbox(mime.To, a));
            cc.ForEach(a => AddMailbox(mime.Cc, a));
            bcc.ForEach(a => AddMailbox(mime.Bcc, a));
            mime.Subject = Subject;
            if (ClientSubmitTime != DateTime.MinValue)
            {
                mime.Date = new DateTimeOffset(ClientSubmitTime);
            }
            if (messageId != null)
            {
                mime.MessageId = messageId;
            }
            var builder = new BodyBuilder { TextBody = Body, HtmlBody = BodyHtml };
            foreach (MapiAttachment attachment in Attachments)
            {
                ContentType type;
                if (!ContentType.TryParse(attachment.MimeTag, out type))
                {
                    type = new ContentType("application", "octet-stream");
                }
                bool linked = attachment.ContentId != null && BodyHtml != null;
                MimeEntity entity = (linked ? builder.LinkedResources : builder.Attachments).Add(attachment.LongFileName, attachment.Content, type);
                entity.ContentId = attachment.ContentId;
            }
            mime.Body = builder.ToMessageBody();
            return new MailMessage(mime);
        }

        public void Save(string path)
        {
            Save(path, true);
        }

        internal void Save(string path, bool preserveDates)
        {
            var sender = new MsgKit.Sender(SenderEmailAddress, SenderName, AddressType.Smtp, MessageFormat.TextAndHtml, false, true);
            var representing = new MsgKit.Representing(SenderEmailAddress, SenderName, AddressType.Smtp);
            using (var email = new MsgKit.Email(sender, representing, Subject, false, false, false))
            {
                to.ForEach(a => email.Recipients.AddTo(a.Address, a.DisplayName, AddressType.Smtp, MapiObjectType.MAPI_MAILUSER, RecipientRowDisplayType.MessagingUser));
                cc.ForEach(a => email.Recipients.AddCc(a.Address, a.DisplayName, AddressType.Smtp, MapiObjectType.MAPI_MAILUSER, RecipientRowDisplayType.MessagingUser));
                bcc.ForEach(a => email.Recipients.AddBcc(a.Address, a.DisplayName, AddressType.Smtp, MapiObjectType.MAPI_MAILUSER, RecipientRowDisplayType.MessagingUser));
                email.BodyText = Body;
                email.BodyHtml = BodyHtml;
                if (messageId != null)
                {
                    email.InternetMessageId = "<" + messageId + ">";
                }
                DateTime now = DateTime.UtcNow;
                email.SentOn = preserveDates && ClientSubmitTime != DateTime.MinValue ? ClientSubmitTime.ToUniversalTime() : now;
                email.ReceivedOn = preserveDates && DeliveryTime != DateTime.MinValue ? DeliveryTime.ToUniversalTime() : now;
                var names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                foreach (MapiAttachment attachment in Attachments)
                {
                    string name = attachment.LongFileName;
                    for (int n = 2; !names.Add(name); n++)
                    {
                        name = n + "_" + attachment.LongFileName;
                    }
                    email.Attachments.Add(new MemoryStream(attachment.Content), name, -1, attachment.ContentId != null, attachment.ContentId);
                }
                email.Save(path);
            }
        }

        private static string Display(List<MailAddress> addresses)
        {
            return string.Join("; ", addresses.Select(a => a.DisplayName.Length > 0 ? a.DisplayName : a.Address));
        }

        private static void AddMailbox(InternetAddressList list, MailAddress address)
        {
            MailboxAddress mailbox;
            if (address.Address.Length > 0 && MailboxAddress.TryParse(address.Address, out mailbox))
            {
                mailbox.Name = address.DisplayName;
                list.Add(mailbox);
            }
        }
    }

    public class MapiAttachment
    {
        internal MapiAttachment(string name, string mimeTag, byte[] content, string contentId)
        {
            LongFileName = name;
            MimeTag = mimeTag;
            Content = content;
            ContentId = contentId;
            if (contentId != null)
            {
                Properties.Add(MapiPropertyTag.PR_ATTACH_CONTENT_ID_W, new MapiProperty(contentId));
            }
        }

        public string LongFileName { get; }

        public string FileName => LongFileName;

        public string DisplayName => LongFileName;

        // The file name's extension with its dot, null when it has none.
        public string Extension
        {
            get
            {
                int dot = LongFileName.LastIndexOf('.');
                return dot > 0 ? LongFileName.Substring(dot) : null;
            }
        }

        public string MimeTag { get; }

        public byte[] Content { get; }

        internal string ContentId { get; }

        public MapiPropertyCollection Properties { get; } = new MapiPropertyCollection();

        public void Save(string path)
        {
            File.WriteAllBytes(path, Content);
        }
    }

    public class MapiAttachmentCollection : List<MapiAttachment>
    {
        internal MapiAttachmentCollection()
        {
        }
    }
}
