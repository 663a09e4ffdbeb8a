// Replaces MailBee.NET's licence holder and log settings for this program.
// No licence is needed: the key is only stored, and setting it unlocks nothing.

namespace MailBee
{
    public static class Global
    {
        public static string LicenseKey { get; set; }
    }

    // The log settings of an Imap session. They are only stored: nothing is written to the file.
    public class Logger
    {
        public bool Enabled { get; set; }

        public string Filename { get; set; }

        public long MaxSize { get; set; }
    }
}
