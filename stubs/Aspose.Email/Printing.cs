// Replaces Aspose.Email.Printing (MailPrinter, PrintFormat) and Aspose.Email.MessageFormattingFlags for this program.
// Aspose renders the message as it would look; this plain stand-in draws the message's headers (From, To, Cc, Date,
// Subject) and its text (HTML reduced to text) on a white page with System.Drawing and saves it as a TIFF image.
// The page is 816 pixels wide (8.5 in at 96 dpi) and at least 1056 high, taller when the text needs it.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;

namespace Aspose.Email
{
    public enum MessageFormattingFlags
    {
        None
    }
}

namespace Aspose.Email.Printing
{
    public enum PrintFormat
    {
        Tiff
    }

    public class MailPrinter
    {
        private const int PageWidth = 816;
        private const int PageHeight = 1056;
        private const int MaxHeight = 30000;
        private const int Margin = 48;

        // Recorded only: the stand-in has one layout.
        public MessageFormattingFlags FormattingFlags { get; set; }

        public void Print(MailMessage message, string path, PrintFormat format)
        {
            // libgdiplus draws text through pango, which is not safe on two threads at once: draw on the window's thread.
            System.Windows.Forms.Form window = System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().FirstOrDefault(f => f.Visible);
            if (window != null && window.InvokeRequired)
            {
                window.Invoke((Action)(() => Print(message, path, format)));
                return;
            }
            string headers = string.Join("\n", message.HeaderBlock().Select(h => h.Key + ": " + h.Value));
            string body = message.PlainText;
            const int width = PageWidth - 2 * Margin;

            using (var headerFont = new Font(FontFamily.GenericSansSerif, 10f, FontStyle.Bold))
            using (var bodyFont = new Font(FontFamily.GenericSansSerif, 10f))
            {
                SizeF headerSize;
                SizeF bodySize;
                using (var probe = new Bitmap(1, 1))
                using (Graphics graphics = Graphics.FromImage(probe))
                {
                    headerSize = graphics.MeasureString(headers, headerFont, width);
                    bodySize = graphics.MeasureString(body, bodyFont, width);
                }
                float bodyTop = Margin + headerSize.Height + 12;
                int height = (int)Math.Min(MaxHeight, Math.Max(PageHeight, bodyTop + bodySize.Height + Margin));
                using (var page = new Bitmap(PageWidth, height, PixelFormat.Format24bppRgb))
                {
                    page.SetResolution(96, 96);
                    using (Graphics graphics = Graphics.FromImage(page))
                    {
                        graphics.Clear(Color.White);
                        graphics.DrawString(headers, headerFont, Brushes.Black, new RectangleF(Margin, Margin, width, headerSize.Height));
                        graphics.DrawLine(Pens.Gray, Margin, bodyTop - 6, Margin + width, bodyTop - 6);
                        graphics.DrawString(body, bodyFont, Brushes.Black, new RectangleF(Margin, bodyTop, width, height - bodyTop - Margin));
                    }
                    using (var stream = System.IO.File.Create(path)) page.Save(stream, ImageFormat.Tiff);
                }
            }
        }
    }
}
