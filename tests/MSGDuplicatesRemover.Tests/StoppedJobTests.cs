/*
 * Runs the window's numbered jobs from start to finish through AppDriver against a sample mailbox
 * under a temporary root, then checks the files, text and messages each job leaves. Most tests
 * build the driver with Open and then call RunJob with a mode, an optional setup action run before
 * the job starts, and an optional destination. The profile tests point an environment variable at
 * a scratch folder and restore it afterwards. The PDF tests set the defaultFolder setting to the
 * program's install folder so that its template is found.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace MSGDuplicatesRemover.Tests
{
    // Modes 15-19, 22, 23, 25-28. The source is given as "<root>\source", as a Windows folder path, so the
    // jobs' folder logic (which splits at '\') finds the source folder's name as it does on Windows.
    public class StoppedJobTests
    {
        /// <summary>
        /// Shared setup. The sample mailbox must exist before the options page opens, because the
        /// wizard tests show that page loading the source's mailbox files. The source path is built
        /// with a backslash, as the class comment explains.
        /// </summary>
        private static AppDriver Open()
        {
            AppDriver app = new AppDriver();
            app.WriteSampleMailbox();
            app.OpenOptionsPage(app.Root + "\\source");
            return app;
        }

        [Fact]
        public void ProcessSourceFilesSavesEmlNamedByThePattern()
        {
            using (AppDriver app = Open())
            {
                app.RunJob(15);
                // Files under Archive are dropped so that only the Inbox's own messages are
                // compared. The ordinal sort fixes the expected order: "a-copy.eml" comes before
                // "a.eml" because '-' (0x2D) sorts before '.' (0x2E).
                string[] inbox = app.Files(Path.Combine(app.Destination, "source", "Inbox"), "*.eml")
                    .Where(f => !f.Contains("Archive")).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal).ToArray();
                Assert.Equal(new[] { "a-copy.eml", "a.eml", "b.eml" }, inbox);
                // The message named c is not in the filtered Inbox list, so it is searched for
                // under the whole destination, and Single requires exactly one match.
                Assert.Contains("Subject: Old news", File.ReadAllText(app.Files(app.Destination, "c.eml").Single()));
            }
        }

        [Fact]
        public void SubjectPatternNamesFilesAndNumbersACollision()
        {
            using (AppDriver app = Open())
            {
                // Pattern index 1 is chosen in the setup action, so the selection is in place
                // before the job reads it.
                app.RunJob(17, () => app.Get<ComboBox>("FileNamePatternComboBox").SelectedIndex = 1);
                string[] names = app.Files(Path.Combine(app.Destination, "source", "Inbox"), "*.eml")
                    .Where(f => !f.Contains("Archive")).Select(Path.GetFileNameWithoutExtension).OrderBy(n => n).ToArray();
                // Two messages share a subject. One keeps the plain name and the other gets an
                // extra '_' suffix. The StartsWith check can only match the numbered one, because
                // the plain name has no trailing underscore.
                Assert.Equal(3, names.Length);
                Assert.Contains("Quarterly report_7_12_2026", names);
                Assert.Contains(names, n => n.StartsWith("Quarterly report_7_12_2026_"));
                Assert.Contains("Holiday photos_7_12_2026", names);
            }
        }

        [Fact]
        public void MboxTextJobWritesEachFolderItsTextFile()
        {
            using (AppDriver app = Open())
            {
                // The destination is a name ending in .txt, yet the job treats it as a folder and
                // writes source\Inbox\Inbox.txt beneath it.
                string package = app.Root + "\\mail.txt";
                app.RunJob(22, null, package);
                string text = File.ReadAllText(Path.Combine(app.Root, "mail.txt", "source", "Inbox", "Inbox.txt"));
                // Each message in an mbox text begins with a line starting "From ", so three such
                // lines means all three Inbox messages were written.
                Assert.Equal(3, text.Split('\n').Count(line => line.StartsWith("From ")));
                Assert.Contains("Subject: Holiday photos", text);
            }
        }

        [Fact]
        public void PstViaTempFolderLeavesThePstAndNoTempFolder()
        {
            using (AppDriver app = Open())
            {
                app.RunJob(23);
                Assert.Single(app.Files(app.Destination, "*.pst"));
                // The job stages its files in tempBoxfiles under the destination, so the folder's
                // absence shows that it was removed once the .pst was built.
                Assert.False(Directory.Exists(Path.Combine(app.Destination, "tempBoxfiles")));
                Assert.Contains(app.Messages, m => m.Contains(".pst"));
            }
        }

        [Theory]
        [InlineData(25, "XDG_CONFIG_HOME", "Thunderbird/Profiles/x1.default/Mail/Local Folders")]
        [InlineData(26, "XDG_DATA_HOME", "Mail/Local Folders")]
        public void ProfileExportWritesMboxrdFoldersIntoLocalFolders(int mode, string variable, string localFolders)
        {
            // Each run gets its own scratch folder with the Local Folders directory already
            // created. The mode's variable then points there, so the job writes into it.
            string home = Path.Combine(Path.GetTempPath(), "msgdr-profile-" + Guid.NewGuid().ToString("N"));
            string folder = Path.Combine(home, localFolders);
            Directory.CreateDirectory(folder);
            // The old value is kept so that the finally block can restore it, or clear it again if
            // it was null. Otherwise later tests would see the scratch path.
            string before = Environment.GetEnvironmentVariable(variable);
            Environment.SetEnvironmentVariable(variable, home);
            try
            {
                using (AppDriver app = Open())
                {
                    app.Get<ComboBox>("operationModeCombo").SelectedIndex = mode;
                    // The destination passed in is whatever the destination text box holds once
                    // the mode has been selected.
                    app.RunJob(mode, null, app.Get<TextBox>("destinationTextBox").Text);
                    // The job must leave exactly one Imported_*.sbd folder and a file of the same
                    // name without ".sbd". Substring cuts off those last four characters.
                    string imported = Directory.GetDirectories(folder, "Imported_*.sbd").Single();
                    Assert.True(File.Exists(imported.Substring(0, imported.Length - 4)));
                    // Subfolders nest as name.sbd, so the source folder's Inbox mbox lies inside
                    // source.sbd.
                    string inbox = File.ReadAllText(Path.Combine(imported, "source.sbd", "Inbox"));
                    Assert.Equal(3, inbox.Split('\n').Count(line => line.StartsWith("From ")));
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable(variable, before);
                Directory.Delete(home, true);
            }
        }

        [Fact]
        public void AddressListJobWritesEachFolderTheTickedFieldsAddressesOnce()
        {
            using (AppDriver app = Open())
            {
                // With To unticked, only the other ticked fields contribute. The expected CSV is a
                // header followed by each address once, each line ending in CRLF.
                app.RunJob(27, () => app.Get<CheckBox>("ToCheckBox").Checked = false);
                string list = File.ReadAllText(Path.Combine(app.Destination, "source", "Inbox", "Messages.csv"));
                Assert.Equal("Email Address\r\nann@example.com\r\ncarl@example.org\r\n", list);
                // AppDriver.S fetches table strings by number. The button text and one status
                // message are compared against those entries.
                Assert.Equal(AppDriver.S(2806), app.Get<Button>("actionButton").Text);
                Assert.Contains(AppDriver.S(25413), app.Messages);
            }
        }

        [Fact]
        public void PdfJobFillsTheShippedTemplateAndZipsTheFolder()
        {
            using (AppDriver app = Open())
            {
                // The installed program's folder (the tests load a shadow copy of the .exe without its files).
                string install = Path.GetDirectoryName(new Uri(typeof(MainWindow).Assembly.CodeBase).LocalPath);
                // This fails early if the template is not beside the assembly, before any job
                // output is checked.
                Assert.True(File.Exists(Path.Combine(install, "Template.htm")));
                // Pointing defaultFolder at the install folder is what lets the job find
                // Template.htm.
                app.Set("defaultFolder", install);
                app.RunJob(28);
                // The .pdf outputs hold the filled HTML template as text, which is why they are
                // read with ReadAllText and matched for markers and table markup.
                string item = File.ReadAllText(app.Files(app.Destination, "Item-*.pdf").Single(f => f.Contains("Archive")));
                Assert.Contains("<!--SUBJECT-->\nOld news<!--/SUBJECT-->", item);
                Assert.Contains("<tr><th>From:</th><td><span class=\"address\"><span class=\"email\">\"dora@example.net\"", item);
                Assert.Contains("Hello there.", item);
                string photos = app.Files(app.Destination, "Item-*.pdf").Select(File.ReadAllText).Single(t => t.Contains("Holiday photos"));
                // Attachment links are relative paths inside the zipped folder and use '/'
                // separators.
                Assert.Contains(" href=\"The System Converter_source/Inbox/Attachments/photo.jpg\">Attachment</a>", photos);
                byte[] zip = File.ReadAllBytes(app.Files(app.Destination, "*.zip").Single());
                // The whole archive is decoded as UTF-8 only to search its bytes. It must start
                // with the local file header signature, and the entry name and message text must
                // appear as readable bytes.
                string content = Encoding.UTF8.GetString(zip);
                Assert.StartsWith("PK\u0003\u0004", content);
                Assert.Contains("The System Converter_source/Inbox/Archive/Item-1.pdf", content);
                Assert.Contains("Old news", content);
            }
        }

        // The archive reads back entry by entry: a folder name with accents (UTF-8 name length) and a folder with more
        // attributes than Directory (a leading '.' makes it Hidden here) are entries like the others.
        [Fact]
        public void PdfJobZipReadsBackWithAccentedAndHiddenFolders()
        {
            using (AppDriver app = new AppDriver())
            {
                // One folder name contains an accented character and the other starts with '.',
                // which the class comment says makes it Hidden.
                app.WriteEml("Boîte/a.eml", "Accents");
                app.WriteEml(".Sent/b.eml", "Hidden");
                app.OpenOptionsPage(app.Root + "\\source");
                app.Set("defaultFolder", Path.GetDirectoryName(new Uri(typeof(MainWindow).Assembly.CodeBase).LocalPath));
                app.RunJob(28);
                // The copy on disk under the destination is the reference that each zip entry's
                // text is compared with.
                string folder = Path.Combine(app.Destination, "The System Converter_source");
                using (ZipArchive zip = new ZipArchive(File.OpenRead(app.Files(app.Destination, "*.zip").Single())))
                {
                    foreach (string name in new[] { "Boîte/Item-1.pdf", ".Sent/Item-1.pdf" })
                    {
                        ZipArchiveEntry entry = zip.GetEntry("The System Converter_source/" + name);
                        Assert.NotNull(entry);
                        using (StreamReader reader = new StreamReader(entry.Open()))
                        {
                            Assert.Equal(File.ReadAllText(Path.Combine(folder, name)), reader.ReadToEnd());
                        }
                    }
                    // The hidden folder must also have its own directory entry, whose name ends in
                    // '/'.
                    Assert.NotNull(zip.GetEntry("The System Converter_source/.Sent/"));
                }
            }
        }
    }
}
