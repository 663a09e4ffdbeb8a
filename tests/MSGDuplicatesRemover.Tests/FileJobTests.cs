/*
 * Drives the application's file-output jobs end to end through AppDriver and checks what each one
 * leaves under the destination folder and in its log. Run makes a driver, writes the sample
 * mailbox or the test's own input, opens the options page on Root\source and runs the mode,
 * applying any option changes inside the job's callback. Names, InInbox, Head, Log and Saved then
 * turn the output into comparable values: sorted relative paths, leading bytes of a file and the
 * log's text blocks. Each test disposes its driver through using once its assertions are done.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace MSGDuplicatesRemover.Tests
{
    /// <summary>The file-output jobs (modes 0-12, 20, 24), each run from Start on page 4, and the rules they rest on.</summary>
    public class FileJobTests
    {
        // The workers split paths on '\' as on Windows; a source ending in "\source" lets them rebuild the folders
        // under the destination (Mono, with MONO_IOMAP=all, maps the '\' to '/').
        private static AppDriver Run(int mode, Action<AppDriver> options = null, Action<AppDriver> input = null)
        {
            // The driver is not disposed here; the caller takes it over and wraps it in using.
            AppDriver app = new AppDriver();
            // A null input means the shared sample mailbox; a given delegate writes the whole
            // source, so the sample is not added on top of it.
            if (input == null)
            {
                app.WriteSampleMailbox();
            }
            else
            {
                input(app);
            }
            app.OpenOptionsPage(app.Root + "\\source");
            // With options null the page is run exactly as OpenOptionsPage left it.
            app.RunJob(mode, () => options?.Invoke(app));
            return app;
        }

        /// <summary>
        /// The workers rebuild the source folder's last name under Destination, so the sample's
        /// Inbox lands at Destination\source\Inbox.
        /// </summary>
        private static string Inbox(AppDriver app) => Path.Combine(app.Destination, "source", "Inbox");

        /// <summary>
        /// Strips Destination and the separator after it (the +1) from each matching path, then
        /// sorts ordinally so the comparison never depends on enumeration order;
        /// Destination/source/Inbox/b.msg becomes source/Inbox/b.msg.
        /// </summary>
        private static string[] Names(AppDriver app, string pattern = "*") =>
            app.Files(app.Destination, pattern).Select(f => f.Substring(app.Destination.Length + 1)).OrderBy(n => n, StringComparer.Ordinal).ToArray();

        /// <summary>
        /// Builds the expected list in the same relative form and ordinal order as Names; an empty
        /// extension lets a name carry its own, as "Attachments/photo.jpg" does.
        /// </summary>
        private static string[] InInbox(string extension, params string[] names) =>
            names.Select(n => Path.Combine("source", "Inbox", n + extension)).OrderBy(n => n, StringComparer.Ordinal).ToArray();

        /// <summary>
        /// One entry per message file of the sample mailbox, with c in the Archive subfolder;
        /// InInbox appends the extension and sorts, so the order here doesn't matter.
        /// </summary>
        private static readonly string[] Sample = { "Archive/c", "a-copy", "a", "b" };

        /// <summary>
        /// Reads the whole file and turns only its first count bytes into ASCII, for format checks
        /// such as the "II*\0" header of a little-endian TIFF.
        /// </summary>
        private static string Head(string path, int count) => Encoding.ASCII.GetString(File.ReadAllBytes(path).Take(count).ToArray());

        /// <summary>
        /// The log sits in the folder held by the form's outputFolder field after the job, under
        /// the name AppDriver.S(3691) gives.
        /// </summary>
        private static string Log(AppDriver app) =>
            File.ReadAllText(app.Get<string>("outputFolder") + AppDriver.S(3691));

        /// <summary>
        /// The log's saved/total block, where "3/3" reads as three saved of three counted.
        /// </summary>
        private static string Saved(string counts) => "Messages saved / total:" + Environment.NewLine + counts;

        [Fact]
        public void Mode0WritesOnePstAtTheSaveDialogPathOrOnePerFolderWithDryRun()
        {
            // Mode 0 gets its own driver because its third RunJob argument is the path the save
            // dialog answers with, not the default destination.
            using (AppDriver app = new AppDriver())
            {
                app.WriteSampleMailbox();
                // The folder must exist before the job, since the .pst path chosen in the save
                // dialog lies inside it.
                Directory.CreateDirectory(app.Destination);
                app.OpenOptionsPage(app.Root + "\\source");
                string pst = Path.Combine(app.Destination, "Mail.pst");
                app.RunJob(0, () => Assert.Equal(AppDriver.S(5723), app.Get<string>("destinationKind")), pst);

                // The job's output is checked only by its first two bytes.
                Assert.Equal("PK", Head(pst, 2));
                Assert.Contains(AppDriver.S(25098) + AppDriver.S(25167) + pst, app.Messages);
                Assert.Contains("Messages saved / total:" + Environment.NewLine + "3/3", Log(app));

                // The same driver runs mode 0 again, now with pstPerFolderCheck ticked and a
                // folder given in place of a file; at least one .pst must appear and each must
                // have the same header.
                string folder = Path.Combine(app.Root, "pst");
                app.RunJob(0, () => app.Get<CheckBox>("pstPerFolderCheck").Checked = true, folder);
                string[] psts = app.Files(folder, "*.pst");
                Assert.NotEmpty(psts);
                Assert.All(psts, p => Assert.Equal("PK", Head(p, 2)));
            }
        }

        [Fact]
        public void Mode1WritesOneMsgFilePerMessage()
        {
            using (AppDriver app = Run(1))
            {
                Assert.Equal(InInbox(".msg", Sample), Names(app));
                // D0 CF 11 E0 starts the OLE compound file signature that .msg files use.
                Assert.Equal(new byte[] { 0xD0, 0xCF, 0x11, 0xE0 }, File.ReadAllBytes(Path.Combine(Inbox(app), "b.msg")).Take(4));
                Assert.Contains(AppDriver.S(25098) + AppDriver.S(25167) + app.Destination, app.Messages);
                Assert.Contains(Saved("3/3"), Log(app));
            }
        }

        [Theory]
        [InlineData(2, ".eml")]
        [InlineData(3, ".emlx")]
        [InlineData(11, ".eml")]
        public void Modes2_3_11CopyEachMessageAsEml(int mode, string extension)
        {
            using (AppDriver app = Run(mode))
            {
                Assert.Equal(InInbox(extension, Sample), Names(app));
                Assert.Contains("Subject: Holiday photos", File.ReadAllText(Path.Combine(Inbox(app), "b" + extension)));
                // These modes report with their own wording, "created" and then a "Destination:"
                // line, not the completion text of mode 1.
                Assert.Contains("created" + Environment.NewLine + "Destination:   " + app.Destination, app.Messages);
            }
        }

        // A folder the job can't make (a file of that name is in the way) is written to the log, not skipped unseen.
        [Fact]
        public void Mode2WritesAFolderItCannotMakeIntoTheLog()
        {
            // A file named "source" in the destination takes the name of the folder the job would
            // rebuild, so every folder beneath it fails.
            Action<AppDriver> input = app =>
            {
                app.WriteSampleMailbox();
                Directory.CreateDirectory(app.Destination);
                File.WriteAllText(Path.Combine(app.Destination, "source"), "");
            };
            using (AppDriver app = Run(2, null, input))
            {
                // The log names the failed folder as a path ending in '\' followed by ": " and the
                // error.
                Assert.Contains("\\source\\Inbox\\: ", Log(app));
            }
        }

        [Theory]
        [InlineData(4)]
        [InlineData(10)]
        public void Modes4And10LeaveOnlyTheAttachments(int mode)
        {
            using (AppDriver app = Run(mode))
            {
                // Only the attachment is expected: no message file of any kind remains.
                Assert.Equal(InInbox("", "Attachments/photo.jpg"), Names(app));
                // The attachment is copied byte for byte from the sample.
                Assert.Equal(new byte[] { 1, 2, 3, 4 }, File.ReadAllBytes(Path.Combine(Inbox(app), "Attachments", "photo.jpg")));
                Assert.Contains("Remove Duplicates successfully Completed!", Log(app));
            }
        }

        [Fact]
        public void Mode5WritesOneMboxFilePerFolder()
        {
            using (AppDriver app = Run(5))
            {
                string[] lines = File.ReadAllLines(Path.Combine(Inbox(app), "Inbox.txt"));
                // Each message in an mbox file starts with a "From " line; Inbox holds three
                // messages, while Archive's message goes to a file of its own.
                Assert.Equal(3, lines.Count(l => l.StartsWith("From ")));
                Assert.Contains("Subject: Holiday photos", lines);
                Assert.Contains(Saved("3/3"), Log(app));
            }
        }

        [Theory]
        [InlineData(6, ".html")]
        [InlineData(7, ".mhtml")]
        public void Modes6And7WriteHtmlAndMhtml(int mode, string extension)
        {
            using (AppDriver app = Run(mode))
            {
                Assert.Equal(InInbox(extension, Sample), Names(app));
                string text = File.ReadAllText(Path.Combine(Inbox(app), "b" + extension));
                Assert.Contains("Holiday photos", text);
                // Only the HTML job writes the attachment line, with its angle brackets escaped as
                // entities.
                Assert.Equal(mode == 6, text.Contains("<b>Attachment:</b> &lt;&lt;photo.jpg, &gt;&gt;"));
            }
        }

        // A folder the job cannot make (a file has its name) is named in the log with the error.
        [Theory]
        [InlineData(5)]
        [InlineData(6)]
        public void Modes5And6LogAFolderTheyCannotWrite(int mode)
        {
            Action<AppDriver> input = app =>
            {
                app.WriteSampleMailbox();
                // The Inbox folder exists, but a file named Archive inside it blocks only that
                // subfolder, so the log entry must name Archive.
                Directory.CreateDirectory(Path.Combine(app.Destination, "source", "Inbox"));
                File.WriteAllText(Path.Combine(app.Destination, "source", "Inbox", "Archive"), "");
            };
            using (AppDriver app = Run(mode, null, input))
            {
                Assert.Contains(@"\source\Inbox\Archive\: ", Log(app));
            }
        }

        [Fact]
        public void Mode8PrintsEachMessageAsTiff()
        {
            using (AppDriver app = Run(8))
            {
                Assert.Equal(InInbox(".tif", Sample), Names(app));
                // Every written file, not only b's, must begin with the TIFF header.
                Assert.All(app.Files(app.Destination), f => Assert.Equal("II*\0", Head(f, 4)));
                Assert.Contains(Saved("3/3"), Log(app));
            }
        }

        // Type 7 builds the HTML, picks a .pdf name (S(31814)) and deletes the HTML: nothing in the code writes the .pdf.
        [Fact]
        public void Mode9RunsToItsEndAndLeavesNoFile()
        {
            using (AppDriver app = Run(9))
            {
                // No file is expected, yet the completion message and the 3/3 count are still
                // reported.
                Assert.Empty(Names(app));
                Assert.Contains("Remove Duplicates successfully Completed!" + Environment.NewLine
                    + "   The Duplicates Removed Data file can be found at: " + app.Destination, app.Messages);
                Assert.Contains(Saved("3/3"), Log(app));
            }
        }

        [Fact]
        public void Mode12WritesACsvPerFolderAndTheAttachments()
        {
            using (AppDriver app = Run(12))
            {
                // A row per message after the header; the stand-in's bodies end in "\n", which the row keeps (it drops "\r\n").
                string csv = File.ReadAllText(Path.Combine(Inbox(app), "Messages.csv"));
                // The file opens with the S(32166) header, a CRLF and the quote that opens the
                // first field of the first row.
                Assert.StartsWith(AppDriver.S(32166) + "\r\n\"", csv);
                // Splitting on the row's start gives one more piece than there are matches, so 2
                // here means the subject appears twice: both a and a-copy are written.
                Assert.Equal(2, csv.Split(new[] { "\"Quarterly report\",\"Numbers attached." }, StringSplitOptions.None).Length - 1);
                // In b's row the fields keep this order, with an empty field before the attachment
                // names, each name followed by a comma.
                Assert.Contains("\"Holiday photos\",\"Hello there.\",\"carl@example.org\",\"bob@example.com\",\"\",\"photo.jpg,\"", csv);
                // Archive gets its own Messages.csv inside its folder.
                Assert.Contains("\"Old news\"", File.ReadAllText(Path.Combine(Inbox(app), "Archive", "Messages.csv")));
                Assert.Equal(new byte[] { 1, 2, 3, 4 }, File.ReadAllBytes(Path.Combine(Inbox(app), "Attachments", "photo.jpg")));
            }
        }

        // A quote in a field is doubled inside the quoted CSV field; two attachments of the same name are both kept.
        [Fact]
        public void Mode12EscapesQuotesAndKeepsSameNamedAttachments()
        {
            Action<AppDriver> input = app =>
            {
                // The subject holds both quotes and a comma, the two cases CSV quoting must
                // handle.
                app.WriteEml("Inbox/q.eml", "Re: \"Plan\", draft", attachmentName: "photo.jpg");
                app.WriteEml("Inbox/r.eml", "Other", attachmentName: "photo.jpg");
            };
            using (AppDriver app = Run(12, null, input))
            {
                // Each quote is doubled and the whole field quoted, so the comma inside stays part
                // of the subject.
                Assert.Contains(",\"Re: \"\"Plan\"\", draft\",", File.ReadAllText(Path.Combine(Inbox(app), "Messages.csv")));
                // Only the count is checked: two files, whatever the second one is called.
                Assert.Equal(2, app.Files(Path.Combine(Inbox(app), "Attachments")).Length);
            }
        }

        [Fact]
        public void Mode20CopiesTheUniqueMessagesAndCountsThem()
        {
            using (AppDriver app = Run(20))
            {
                string[] names = Names(app);
                // Three of the four sample files are kept: a and a-copy are one message, and
                // Assert.Single accepts whichever of the two was written.
                Assert.Equal(3, names.Length);
                Assert.Single(names, n => n.EndsWith("a.eml") || n.EndsWith("a-copy.eml"));
                Assert.Contains(Path.Combine("source", "Inbox", "Archive", "c.eml"), names);
                string log = Log(app);
                // The counts block reads S(32629), a line with 2, then S(22073) and 3.
                Assert.Contains(AppDriver.S(32629) + Environment.NewLine + "2" + AppDriver.S(22073) + "3", log);
                Assert.Contains("Total duplicates found:" + Environment.NewLine + "1", log);
            }
        }

        [Fact]
        public void Mode24NamesEachCopyWithItsSize()
        {
            using (AppDriver app = Run(24))
            {
                string[] files = app.Files(app.Destination);
                Assert.Equal(4, files.Length);
                // All four files are written, each name ending in " - ", the written file's size
                // in bytes and ".eml".
                Assert.All(files, f => Assert.EndsWith(" - " + new FileInfo(f).Length + ".eml", f));
            }
        }

        // BuildMessageKey: the ticked fields make the key (To/Cc alone too; an attachment by its name and content; any text).
        [Theory]
        [InlineData("body", "Subject Body", 2)]
        [InlineData("body", "Subject", 1)]
        [InlineData("sender", "Subject Sender", 2)]
        [InlineData("to", "Subject To", 2)]
        [InlineData("to", "To", 2)]
        [InlineData("attachment", "Subject Attachments", 2)]
        [InlineData("attachment", "Subject", 1)]
        [InlineData("content", "Subject Attachments", 2)]
        [InlineData("accent", "Subject Body", 2)]
        public void DuplicateKeyFollowsTheCompareCheckboxes(string differing, string ticked, int copies)
        {
            // Two messages with the same subject that differ only in the field the differing
            // argument names.
            Action<AppDriver> input = app =>
            {
                // For "accent" the bodies differ only in a non-ASCII character, so the key must
                // keep that character to tell them apart.
                app.WriteEml(@"Inbox/one.eml", "Same subject", body: differing == "accent" ? "5 €" : "Hello there.",
                    attachmentName: differing == "content" ? "a.bin" : null);
                string two = app.WriteEml(@"Inbox/two.eml", "Same subject", body: differing == "body" ? "Other text." : differing == "accent" ? "5 £" : "Hello there.",
                    from: differing == "sender" ? "Carl <carl@example.org>" : "Ann Sender <ann@example.com>",
                    to: differing == "to" ? "eve@example.net" : "bob@example.com",
                    attachmentName: differing == "attachment" || differing == "content" ? "a.bin" : null);
                // For "content" both messages carry a.bin but the second one's base64 payload is
                // changed, so only the content differs; in every other case Replace writes the
                // text back unchanged.
                File.WriteAllText(two, File.ReadAllText(two).Replace("AQIDBA==", differing == "content" ? "AQIDBQ==" : "AQIDBA=="));
            };
            Action<AppDriver> options = app =>
            {
                // Every compare box is set, ticked or not, so none keeps the state it had before;
                // "Subject To" ticks two boxes and clears the other five.
                foreach (string box in new[] { "Sender", "To", "Cc", "Subject", "Body", "Attachments", "DeliveryTime" })
                {
                    app.Get<CheckBox>(box + "CheckBox").Checked = ticked.Split(' ').Contains(box);
                }
            };
            using (AppDriver app = Run(20, options, input))
            {
                // Two files means the key told the messages apart; one means they were taken as
                // duplicates, as with "body" and only Subject ticked, since the bodies are not
                // compared.
                Assert.Equal(copies, app.Files(app.Destination, "*.eml").Length);
            }
        }

        // BuildFileName: the FileNamePatternComboBox pattern names the files (mode 2).
        [Theory]
        [InlineData(0, "m.eml")]
        [InlineData(1, "Plan_ Q1_7_12_2026.eml")]
        [InlineData(4, "7_12_2026__Ann Sender_ _ann@example.com__Plan_ Q1.eml")]
        [InlineData(10, "1.eml")]
        public void FileNamePatternNamesTheCopies(int pattern, string name)
        {
            // One message, m.eml with subject "Plan: Q1": pattern 0 keeps the file name, 1 uses
            // the subject with ':' turned into '_', 4 joins the date, sender and subject, and 10
            // numbers the file.
            using (AppDriver app = Run(2, a => a.Get<ComboBox>("FileNamePatternComboBox").SelectedIndex = pattern, a => a.WriteEml(@"Inbox/m.eml", "Plan: Q1")))
            {
                Assert.Equal(InInbox("", name), Names(app));
            }
        }
    }
}
