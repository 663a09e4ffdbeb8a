// Replaces MailBee.NET's MIME message class for this program; hands on to MimeKit.

using System;
using MimeKit;

namespace MailBee.Mime
{
    public class MailMessage
    {
        private MimeMessage message = new MimeMessage();

        // The message as MimeKit holds it, for Imap.UploadMessage.
        internal MimeMessage Message
        {
            get { return message; }
        }

        // The Date header in local time, or DateTime.MinValue when the message has none (or none MimeKit can read).
        public DateTime Date
        {
            get { return message.Date == DateTimeOffset.MinValue ? DateTime.MinValue : message.Date.LocalDateTime; }
        }

        // Reads an .eml file; returns true, or throws when the file can't be read or parsed.
        public bool LoadMessage(string path)
        {
            message = MimeMessage.Load(path);
            return true;
        }
    }
}
