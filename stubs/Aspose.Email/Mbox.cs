// Replaces Aspose.Email.Storage.Mbox (MboxrdStorageWriter) for this program: writes an mboxrd file itself.
// Each message is a "From <sender> <asctime date, UTC>" line, the message as MIME (from MimeKit) with LF line ends
// and with '>' put before every line matching ^>*From , then one blank line.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Aspose.Email.Storage.Mbox
{
    public sealed class MboxrdStorageWriter : IDisposable
    {
        private readonly FileStream file;

        // append: add to the end of an existing file; otherwise the file is made anew.
        public MboxrdStorageWriter(string path, bool append)
        {
            file = new FileStream(path, append ? FileMode.Append : FileMode.Create, FileAccess.Write);
        }

        public void WriteMessage(MailMessage message)
        {
            MailAddress sender = message.From.FirstOrDefault();
            string address = sender == null || sender.Address.Length == 0 ? "MAILER-DAEMON" : sender.Address.Replace(' ', '_');
            DateTime date = message.Date == DateTime.MinValue ? DateTime.UtcNow : message.Date.ToUniversalTime();
            string asctime = date.ToString("ddd MMM ", CultureInfo.InvariantCulture) + date.Day.ToString(CultureInfo.InvariantCulture).PadLeft(2)
                + date.ToString(" HH:mm:ss yyyy", CultureInfo.InvariantCulture);
            byte[] separator = Encoding.UTF8.GetBytes("From " + address + " " + asctime + "\n");
            file.Write(separator, 0, separator.Length);

            byte[] data;
            using (var stream = new MemoryStream())
            {
                message.Mime.WriteTo(stream);
                data = stream.ToArray();
            }
            for (int start = 0; start < data.Length;)
            {
                int newline = Array.IndexOf(data, (byte)'\n', start);
                int end = newline < 0 ? data.Length : newline;
                int length = end > start && data[end - 1] == '\r' ? end - 1 - start : end - start;
                if (IsFromLine(data, start, length))
                {
                    file.WriteByte((byte)'>');
                }
                file.Write(data, start, length);
                file.WriteByte((byte)'\n');
                start = end + 1;
            }
            file.WriteByte((byte)'\n');
        }

        // True for a line matching ^>*From (any run of '>' then "From ").
        private static bool IsFromLine(byte[] data, int start, int length)
        {
            int i = start;
            while (i < start + length && data[i] == '>')
            {
                i++;
            }
            return start + length - i >= 5 && Encoding.ASCII.GetString(data, i, 5) == "From ";
        }

        public void Dispose()
        {
            file.Dispose();
        }
    }
}
