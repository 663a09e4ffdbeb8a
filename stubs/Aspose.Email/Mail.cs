// Replaces the core of Aspose.Email (MailMessage, MailAddress, MailAddressCollection, Attachment,
// AttachmentCollection, SaveOptions, MsgSaveOptions, MailMessageSaveType, MailConversionOptions, License)
// for this program. A MailMessage wraps a MimeKit.MimeMessage: EML is MimeKit's own output, HTML and MHTML
// (multipart/related) are written here from the message, MSG goes through MapiMessage (which hands on to MsgKit).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Aspose.Email.Mapi;
using MimeKit;
using MimeKit.Text;

namespace Aspose.Email
{
    public class MailMessage
    {
        private readonly MimeMessage mime;
        private Encoding bodyEncoding;
        private Encoding subjectEncoding;

        internal MailMessage(MimeMessage mime)
        {
            this.mime = mime;
            Attachments = new AttachmentCollection(mime);
        }

        public static MailMessage Load(string path)
        {
            return new MailMessage(MimeMessage.Load(path));
        }

        public static MailMessage Load(Stream stream)
        {
            return new MailMessage(MimeMessage.Load(stream));
        }

        // The address lists are read from the message each time; changing a returned list does not change the message.
        public MailAddressCollection From => MailAddressCollection.Of(mime.From);

        public MailAddressCollection To => MailAddressCollection.Of(mime.To);

        public MailAddressCollection CC => MailAddressCollection.Of(mime.Cc);

        public MailAddressCollection Bcc => MailAddressCollection.Of(mime.Bcc);

        public string Subject => mime.Subject ?? string.Empty;

        // Local time of the Date header; DateTime.MinValue when the message has none.
        public DateTime Date => mime.Date == DateTimeOffset.MinValue ? DateTime.MinValue : mime.Date.LocalDateTime;

        public AttachmentCollection Attachments { get; }

        internal MimeMessage Mime => mime;

        // The charset of the text parts (null: as loaded); setting it re-encodes them.
        public Encoding BodyEncoding
        {
            get
            {
                return bodyEncoding;
            }
            set
            {
                bodyEncoding = value;
                if (value != null)
                {
                    foreach (TextPart part in mime.BodyParts.OfType<TextPart>().Where(p => !p.IsAttachment))
                    {
                        SetText(part, value, part.Text);
                    }
                }
            }
        }

        // The charset of the Subject header (null: as loaded); setting it re-encodes the header.
        public Encoding SubjectEncoding
        {
            get
            {
                return subjectEncoding;
            }
            set
            {
                subjectEncoding = value;
                if (value != null && mime.Subject != null)
                {
                    mime.Headers.Replace(new Header(value, HeaderId.Subject, mime.Subject));
                }
            }
        }

        // The plain-text body, or the HTML body when the message has no plain text.
        public string Body
        {
            get
            {
                TextPart part = FindBodyPart(false) ?? FindBodyPart(true);
                return part == null ? string.Empty : part.Text;
            }
            set
            {
                TextPart part = FindBodyPart(false) ?? FindBodyPart(true);
                if (part == null)
                {
                    part = new TextPart(TextFormat.Plain);
                    mime.Body = mime.Body == null ? (MimeEntity)part : new Multipart("mixed") { part, mime.Body };
                }
                SetText(part, BodyEncoding ?? Encoding.UTF8, value ?? string.Empty);
            }
        }

        internal string HtmlBody => FindBodyPart(true)?.Text;

        // The body as plain text: the text part, else the HTML part with its markup removed.
        internal string PlainText => FindBodyPart(false)?.Text ?? MessageParts.HtmlToText(HtmlBody ?? string.Empty);

        public void Save(string path, SaveOptions options)
        {
            switch (options.Format)
            {
                case SaveOptions.SaveFormat.Eml:
                    mime.WriteTo(path);
                    break;
                case SaveOptions.SaveFormat.Html:
                    File.WriteAllText(path, ToHtml(), new UTF8Encoding(false));
                    break;
                case SaveOptions.SaveFormat.Mhtml:
                    ToMhtml().WriteTo(path);
                    break;
                default:
                    MsgSaveOptions msgOptions = options as MsgSaveOptions;
                    MapiMessage.FromMailMessage(this, MapiConversionOptions.UnicodeFormat)
                        .Save(path, msgOptions != null && msgOptions.PreserveOriginalDates);
                    break;
            }
        }

        internal TextPart FindBodyPart(bool html)
        {
            return mime.BodyParts.OfType<TextPart>().FirstOrDefault(p => !p.IsAttachment && (html ? p.IsHtml : p.IsPlain));
        }

        private static void SetText(TextPart part, Encoding encoding, string text)
        {
            part.SetText(encoding, text);
            part.ContentTransferEncoding = part.GetBestEncoding(EncodingConstraint.SevenBit);
        }

        // A complete HTML page: a header block (From, To, Cc, Date, Subject) and then the body.
        internal string ToHtml()
        {
            var html = new StringBuilder();
            html.Append("<!DOCTYPE html>\r\n<html>\r\n<head>\r\n<meta charset=\"utf-8\">\r\n<title>")
                .Append(WebUtility.HtmlEncode(Subject)).Append("</title>\r\n</head>\r\n<body>\r\n<table>\r\n");
            foreach (KeyValuePair<string, string> header in HeaderBlock())
            {
                html.Append("<tr><th align=\"left\">").Append(header.Key).Append(":</th><td>")
                    .Append(WebUtility.HtmlEncode(header.Value)).Append("</td></tr>\r\n");
            }
            html.Append("</table>\r\n<hr>\r\n");
            string body = HtmlBody;
            if (body != null)
            {
                Match inner = Regex.Match(body, @"<body[^>]*>(.*)</body>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                html.Append(inner.Success ? inner.Groups[1].Value : body);
            }
            else
            {
                html.Append("<pre style=\"white-space: pre-wrap\">").Append(WebUtility.HtmlEncode(PlainText)).Append("</pre>");
            }
            return html.Append("\r\n</body>\r\n</html>\r\n").ToString();
        }

        // The header block of the HTML output and of the printed page: From, To, Cc, Date and Subject, empty ones left out.
        internal IEnumerable<KeyValuePair<string, string>> HeaderBlock()
        {
            var headers = new Dictionary<string, string>
            {
                { "From", From.ToString() },
                { "To", To.ToString() },
                { "Cc", CC.ToString() },
                { "Date", Date == DateTime.MinValue ? string.Empty : Date.ToString() },
                { "Subject", Subject }
            };
            return headers.Where(h => h.Value.Length > 0);
        }

        // MHTML: a MIME message whose body is multipart/related, the HTML page first, then the parts it refers to by Content-Id.
        private MimeMessage ToMhtml()
        {
            var result = new MimeMessage();
            result.From.AddRange(mime.From);
            result.To.AddRange(mime.To);
            result.Cc.AddRange(mime.Cc);
            result.Subject = Subject;
            if (mime.Date != DateTimeOffset.MinValue)
            {
                result.Date = mime.Date;
            }
            var page = new TextPart(TextFormat.Html);
            page.SetText(Encoding.UTF8, ToHtml());
            var related = new MultipartRelated { page };
            foreach (MimePart part in mime.BodyParts.OfType<MimePart>().Where(p => !(p is TextPart) && !string.IsNullOrEmpty(p.ContentId)))
            {
                related.Add(part);
            }
            result.Body = related;
            result.Prepare(EncodingConstraint.SevenBit);
            return result;
        }
    }

    public class MailAddress
    {
        internal MailAddress(string address, string displayName)
        {
            Address = address ?? string.Empty;
            DisplayName = displayName ?? string.Empty;
        }

        public string Address { get; }

        public string DisplayName { get; }

        // The part of the address before the '@'.
        public string User
        {
            get
            {
                int at = Address.IndexOf('@');
                return at < 0 ? Address : Address.Substring(0, at);
            }
        }

        public override string ToString()
        {
            return DisplayName.Length == 0 ? Address : "\"" + DisplayName + "\" <" + Address + ">";
        }
    }

    public class MailAddressCollection : List<MailAddress>
    {
        internal static MailAddressCollection Of(InternetAddressList list)
        {
            var result = new MailAddressCollection();
            result.AddRange(list.Mailboxes.Select(m => new MailAddress(m.Address, m.Name)));
            return result;
        }

        // Reads a list such as MapiMessage.DisplayTo: entries separated by ';', each an address or a display name.
        public static implicit operator MailAddressCollection(string text)
        {
            var result = new MailAddressCollection();
            foreach (string entry in (text ?? string.Empty).Split(';').Select(e => e.Trim()).Where(e => e.Length > 0))
            {
                MailboxAddress mailbox;
                result.Add(MailboxAddress.TryParse(entry, out mailbox)
                    ? new MailAddress(mailbox.Address, mailbox.Name)
                    : new MailAddress(entry, null));
            }
            return result;
        }

        public override string ToString()
        {
            return string.Join(", ", this.Select(a => a.ToString()));
        }
    }

    public class Attachment
    {
        internal Attachment(MimeEntity entity)
        {
            Entity = entity;
        }

        internal MimeEntity Entity { get; }

        public string Name => MessageParts.NameOf(Entity);

        public System.Net.Mime.ContentType ContentType => new System.Net.Mime.ContentType(Entity.ContentType.MimeType);

        public void Save(string path)
        {
            File.WriteAllBytes(path, MessageParts.Content(Entity));
        }
    }

    // The message's attachments (parts with Content-Disposition: attachment); Clear removes them from the message.
    public class AttachmentCollection : IEnumerable<Attachment>
    {
        private readonly MimeMessage message;
        private readonly List<Attachment> items;

        internal AttachmentCollection(MimeMessage message)
        {
            this.message = message;
            items = message.Attachments.Select(e => new Attachment(e)).ToList();
        }

        public int Count => items.Count;

        public Attachment this[int index] => items[index];

        public void Clear()
        {
            var removed = new HashSet<MimeEntity>(items.Select(a => a.Entity));
            if (removed.Contains(message.Body))
            {
                message.Body = new TextPart(TextFormat.Plain) { Text = string.Empty };
            }
            Remove(message.Body, removed);
            items.Clear();
        }

        private static void Remove(MimeEntity entity, HashSet<MimeEntity> removed)
        {
            if (entity is Multipart multipart)
            {
                for (int i = multipart.Count - 1; i >= 0; i--)
                {
                    if (removed.Contains(multipart[i]))
                    {
                        multipart.RemoveAt(i);
                    }
                    else
                    {
                        Remove(multipart[i], removed);
                    }
                }
            }
        }

        public IEnumerator<Attachment> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class SaveOptions
    {
        internal enum SaveFormat
        {
            Eml,
            Html,
            Mhtml,
            Msg
        }

        internal SaveOptions(SaveFormat format)
        {
            Format = format;
        }

        internal SaveFormat Format { get; }

        public static SaveOptions DefaultEml => new SaveOptions(SaveFormat.Eml);

        public static SaveOptions DefaultHtml => new SaveOptions(SaveFormat.Html);

        public static SaveOptions DefaultMhtml => new SaveOptions(SaveFormat.Mhtml);

        public static MsgSaveOptions DefaultMsgUnicode => new MsgSaveOptions(MailMessageSaveType.OutlookMessageFormatUnicode);
    }

    public enum MailMessageSaveType
    {
        OutlookMessageFormatUnicode
    }

    public class MsgSaveOptions : SaveOptions
    {
        public MsgSaveOptions(MailMessageSaveType saveType)
            : base(SaveFormat.Msg)
        {
        }

        // True: the .msg keeps the message's sent and received dates; false: it is dated now.
        public bool PreserveOriginalDates { get; set; }
    }

    public class MailConversionOptions
    {
        // Recorded only: MimeKit cannot write TNEF, so the converted message is always plain MIME.
        public bool ConvertAsTnef { get; set; }
    }

    public class License
    {
        // There is no Aspose licence to apply here: this always refuses, and the callers carry on without it.
        public void SetLicense(Stream stream)
        {
            throw new InvalidOperationException("No Aspose.Email licence applies: this program runs on a replacement of Aspose.Email.");
        }
    }

    internal static class MessageParts
    {
        // A file name for an attachment part: its own name, else the attached message's subject, else "attachment" with
        // the extension of its media type; without directories or characters a file name cannot hold.
        internal static string NameOf(MimeEntity entity)
        {
            string name = (entity as MimePart)?.FileName;
            MessagePart attached = entity as MessagePart;
            if (string.IsNullOrEmpty(name) && attached?.Message != null)
            {
                name = SafeFileName(attached.Message.Subject ?? "message") + ".eml";
            }
            string extension;
            if (string.IsNullOrEmpty(name))
            {
                name = "attachment" + (MimeTypes.TryGetExtension(entity.ContentType.MimeType, out extension) ? extension : string.Empty);
            }
            return SafeFileName(name.Substring(name.LastIndexOfAny(new[] { '/', '\\' }) + 1));
        }

        // The name with every character that cannot stand in a file name (on any system) replaced by '_'.
        internal static string SafeFileName(string name)
        {
            foreach (char c in Path.GetInvalidFileNameChars().Concat("/\\:*?\"<>|"))
            {
                name = name.Replace(c, '_');
            }
            return name;
        }

        internal static byte[] Content(MimeEntity entity)
        {
            using (var stream = new MemoryStream())
            {
                if (entity is MessagePart attached)
                {
                    attached.Message.WriteTo(stream);
                }
                else if (entity is MimePart part && part.Content != null)
                {
                    part.Content.DecodeTo(stream);
                }
                return stream.ToArray();
            }
        }

        internal static string HtmlToText(string html)
        {
            string text = Regex.Replace(html, @"<(script|style)\b.*?</\1\s*>", string.Empty, RegexOptions.IgnoreCase | RegexOptions.Singleline);
            text = Regex.Replace(text, @"<br\s*/?>|</(p|div|tr|li|h[1-6])\s*>", "\r\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"<[^>]*>", string.Empty);
            return WebUtility.HtmlDecode(text).Trim();
        }
    }
}
