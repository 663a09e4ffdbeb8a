/*
 * Runs the program's upload modes 29 to 32 from start to end through AppDriver, with mailboxes
 * kept as folders that Mailboxes creates. Each test writes .eml input under Source and steps
 * through the wizard. It then runs a whole job with RunJob, filling the sign-in boxes in its
 * prepare step, or uses Connect to reach the Results grid that maps source folders to mailboxes.
 * The results are read back from disk: NewFolder finds the one folder a job created in a mailbox,
 * and Subjects returns a folder's sorted subjects after checking them against its read.txt.
 * Message-box texts are compared with resource strings by their offset.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace MSGDuplicatesRemover.Tests
{
    /// <summary>
    /// Modes 29-32: uploads to Office 365 (29 password, 30 sign-in) and to an Exchange server (31, 32) on the
    /// Exchange replacement, whose mailboxes are folders under $MSGDR_EXCHANGE_ROOT. The program takes Windows paths,
    /// so the source is opened as Windows lists it (folder\subfolder); Mono's IOMAP finds the files.
    /// </summary>
    public class ExchangeUploadTests
    {
        /// <summary>
        /// One password-based Office 365 mode and one Exchange mode; the whole sample mailbox must
        /// land under the new folder, with "source" and then the original folder path below it.
        /// </summary>
        [Theory]
        [InlineData(29)]
        [InlineData(32)]
        public void UploadsTheFoldersUnderANewFolderOfTheSignedInMailbox(int mode)
        {
            using (AppDriver app = new AppDriver())
            {
                // Must run before the job starts: it sets the environment variable and creates the
                // mailbox folder the upload writes into.
                string ann = Mailboxes(app, "ann@example.com")[0];
                app.WriteSampleMailbox();
                app.OpenOptionsPage(app.Source);
                app.RunJob(mode, () => SignIn(app, "ann@example.com", "secret", "mail.example.com"));

                string root = NewFolder(ann);
                // The duplicate pair arrives twice, so these modes upload every message without
                // removing copies.
                Assert.Equal(new[] { "Holiday photos", "Quarterly report", "Quarterly report" }, Subjects(Path.Combine(root, "source", "Inbox")));
                Assert.Equal(new[] { "Old news" }, Subjects(Path.Combine(root, "source", "Inbox", "Archive")));
                // Mode 29 ends with resource text S(25098); the other mode's final box contains
                // "saved/imported".
                Assert.Contains(app.Messages, m => m.Contains(mode == 29 ? AppDriver.S(25098) : "saved/imported"));
            }
        }

        // SingleFolderCheckBox: well-known folders go into the mailbox's own ones; with LocalizedFolderNamesCheckBox and
        // Dutch in folderLanguageCombo, "Postvak IN\..." (Inbox) and "Verzonden items\..." (Sent Items) too.
        [Theory]
        [InlineData(30)]
        [InlineData(31)]
        public void SingleFolderPutsWellKnownFoldersIntoTheMailboxOwnFolders(int mode)
        {
            using (AppDriver app = new AppDriver())
            {
                string ann = Mailboxes(app, "ann@example.com")[0];
                app.WriteEml("Inbox/a.eml", "In inbox");
                app.WriteEml("Sent Items/b.eml", "Was sent");
                // A well-known name below another top folder still counts: the assertions expect
                // this message directly in the mailbox's Inbox.
                app.WriteEml("Old/Inbox/c.eml", "Old inbox");
                app.WriteEml("Postvak IN/Projekt/d.eml", "Dutch inbox");
                app.WriteEml("Verzonden items/2025/e.eml", "Dutch sent");
                app.OpenOptionsPage(app.Source);
                app.RunJob(mode, () =>
                {
                    SignIn(app, "ann@example.com", "secret", "mail.example.com");
                    app.Get<CheckBox>("SingleFolderCheckBox").Checked = true;
                    app.Get<CheckBox>("LocalizedFolderNamesCheckBox").Checked = true;
                    app.Get<ComboBox>("folderLanguageCombo").SelectedIndex = 1;
                });

                // The localized folders are mapped onto the mailbox's English folders and their
                // subfolders are kept, e.g. Postvak IN\Projekt becomes Inbox\Projekt.
                Assert.Equal(new[] { "In inbox", "Old inbox" }, Subjects(Path.Combine(ann, "Inbox")));
                Assert.Equal(new[] { "Dutch inbox" }, Subjects(Path.Combine(ann, "Inbox", "Projekt")));
                Assert.Equal(new[] { "Was sent" }, Subjects(Path.Combine(ann, "Sent Items")));
                Assert.Equal(new[] { "Dutch sent" }, Subjects(Path.Combine(ann, "Sent Items", "2025")));
            }
        }

        // SingleFolderCheckBox without localized names: a subfolder of a well-known folder goes below the mailbox's own
        // folder without that folder's name (case ignored; "Sent" as "Sent Items"); one of Calendar keeps its path.
        [Theory]
        [InlineData(30)]
        [InlineData(31)]
        public void SingleFolderPutsSubfoldersOfWellKnownFoldersBelowTheMailboxOwnFolders(int mode)
        {
            using (AppDriver app = new AppDriver())
            {
                string ann = Mailboxes(app, "ann@example.com")[0];
                app.WriteEml("Archive/Notes/Old/a.eml", "Old note");
                app.WriteEml("Archive/Sent/2025/b.eml", "Was sent");
                app.WriteEml("Archive/Calendar/2025/c.eml", "Meeting");
                app.OpenOptionsPage(app.Source);
                app.RunJob(mode, () =>
                {
                    SignIn(app, "ann@example.com", "secret", "mail.example.com");
                    app.Get<CheckBox>("SingleFolderCheckBox").Checked = true;
                });

                // Archive\Notes\Old becomes Notes\Archive\Old: the well-known folder moves to the
                // front and the rest keeps its order.
                Assert.Equal(new[] { "Old note" }, Subjects(Path.Combine(ann, "Notes", "Archive", "Old")));
                // "Sent" is handled as "Sent Items", so Archive\Sent\2025 becomes Sent
                // Items\Archive\2025.
                Assert.Equal(new[] { "Was sent" }, Subjects(Path.Combine(ann, "Sent Items", "Archive", "2025")));
                // Calendar is not moved, so its message keeps the source path.
                Assert.Equal(new[] { "Meeting" }, Subjects(Path.Combine(ann, "Archive", "Calendar", "2025")));
            }
        }

        // SkipFolderCreationCheckBox: the Results grid lists the source's top folders; a row whose name is in a mailbox's
        // is mapped to it, the row's button opens the menu of mailboxes, StartButton uploads each into its mailbox.
        [Theory]
        [InlineData(30)]
        [InlineData(31)]
        public void MappingUploadsEachSourceFolderIntoItsMailbox(int mode)
        {
            using (AppDriver app = new AppDriver())
            {
                // Three mailboxes but only two source folders; the third mailbox is the one picked
                // by hand below.
                string[] boxes = Mailboxes(app, "ann@example.com", "bob@example.com", "carl@example.com");
                app.WriteEml("ann/Inbox/a.eml", "For Ann");
                app.WriteEml("bob/Drafts/b.eml", "From Bob");
                app.OpenOptionsPage(app.Source);
                DataGridView grid = Connect(app, mode);
                // One row per top-level source folder, in this order, and each is mapped
                // automatically to the mailbox of the same name.
                Assert.Equal(new[] { "ann", "bob" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value));
                Assert.Equal("ann (ann@example.com)", grid.Rows[0].Cells[1].Value);
                Assert.Equal("bob (bob@example.com)", grid.Rows[1].Cells[1].Value);

                // Row 1 is moved to the third mailbox, so the second mailbox must end up with no
                // messages.
                PickMailbox(app, grid, 1, "carl (carl@example.com)");
                app.Click("StartButton");
                app.WaitForJob();

                // Each row is uploaded into a new folder of its own mailbox, under "source" and
                // the row's folder name.
                Assert.Equal(new[] { "For Ann" }, Subjects(Path.Combine(NewFolder(boxes[0]), "source", "ann", "Inbox")));
                Assert.Equal(new[] { "From Bob" }, Subjects(Path.Combine(NewFolder(boxes[2]), "source", "bob", "Drafts")));
                Assert.Empty(app.Files(boxes[1], "*.eml"));
            }
        }

        /// <summary>
        /// Each case gives a mode, the sign-in values (an empty string leaves the box blank) and
        /// the resource offset of the one box expected; missing values give 39767, 39714 or 21881,
        /// and an unknown user gives 40349 or 22076.
        /// </summary>
        [Theory]
        [InlineData(29, "ann@example.com", "", "", 39767)]
        [InlineData(30, "", "", "", 39714)]
        [InlineData(31, "ann@example.com", "secret", "", 21881)]
        [InlineData(32, "", "secret", "mail.example.com", 21881)]
        [InlineData(29, "nobody@example.com", "secret", "", 40349)]
        [InlineData(32, "nobody@example.com", "secret", "mail.example.com", 22076)]
        public void MissingOrUnknownSignInDetailsAreRefused(int mode, string user, string password, string server, int message)
        {
            using (AppDriver app = new AppDriver())
            {
                string ann = Mailboxes(app, "ann@example.com")[0];
                app.WriteSampleMailbox();
                app.OpenOptionsPage(app.Source);
                app.RunJob(mode, () => SignIn(app, user, password, server));

                // Exactly one box is shown and nothing reaches the mailbox, so the job never gets
                // as far as uploading.
                Assert.Equal(new[] { AppDriver.S(message) }, app.Messages);
                Assert.Empty(app.Files(ann, "*.eml"));
            }
        }

        // A row is matched against each mailbox by its whole name, then by the part before its '@' (or '.').
        [Fact]
        public void MappingMatchesEachMailboxByTheWholeRowName()
        {
            using (AppDriver app = new AppDriver())
            {
                // Other mailboxes are present whose names could match part of the row's name; the
                // whole-name match has to win.
                Mailboxes(app, "ann@example.com", "jo.doe@example.com", "john@example.com");
                app.WriteEml("jo.doe@example.com/Inbox/a.eml", "For Jo");
                app.OpenOptionsPage(app.Source);
                DataGridView grid = Connect(app, 31);
                // The cell shows the part of the address before '@', then the full address in
                // brackets.
                Assert.Equal("jo.doe (jo.doe@example.com)", grid.Rows[0].Cells[1].Value);
            }
        }

        [Fact]
        public void StartWithNoRowMappedAsksForAMailbox()
        {
            using (AppDriver app = new AppDriver())
            {
                Mailboxes(app, "ann@example.com");
                // A folder name that matches no mailbox, so the row stays unmapped.
                app.WriteEml("zed/Inbox/a.eml", "For nobody");
                app.OpenOptionsPage(app.Source);
                DataGridView grid = Connect(app, 31);
                // An unmapped row's cell holds resource text S(6165) instead of a mailbox.
                Assert.Equal(AppDriver.S(6165), grid.Rows[0].Cells[1].Value);

                app.Click("StartButton");

                // Start shows only box S(34130), and workerThread stays null because no job is
                // started.
                Assert.Equal(new[] { AppDriver.S(34130) }, app.Messages);
                Assert.Null(app.Get<System.Threading.Thread>("workerThread"));
            }
        }

        // With 100 or more mailboxes the SearchMails dialog picks the ones the menu offers.
        [Fact]
        public void SearchMailsPicksTheMailboxesOfTheMenu()
        {
            using (AppDriver app = new AppDriver())
            {
                // Generates user000 to user099 plus one more mailbox, 101 in all, which passes the
                // threshold of 100.
                Mailboxes(app, Enumerable.Range(0, 100).Select(i => "user" + i.ToString("D3") + "@example.com").Concat(new[] { "ann@example.com" }).ToArray());
                app.WriteEml("ann/Inbox/a.eml", "For Ann");
                app.OpenOptionsPage(app.Source);
                // The dialog opens while Connect is running, so a timer whose ticks run in that
                // message loop does the picking; it stops on first sight so that it acts only
                // once.
                Timer timer = new Timer { Interval = 50 };
                timer.Tick += (sender, e) =>
                {
                    Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Name == "SearchMails" && f.Visible);
                    if (dialog != null)
                    {
                        timer.Stop();
                        ListView list = (ListView)dialog.Controls.Find("listViewMailboxes", true)[0];
                        Assert.Equal(101, list.Items.Count);
                        // The two checked mailboxes become the only items of the menu, in the
                        // order asserted below.
                        list.Items.Cast<ListViewItem>().First(i => i.SubItems[1].Text == "ann@example.com").Checked = true;
                        list.Items.Cast<ListViewItem>().First(i => i.SubItems[1].Text == "user042@example.com").Checked = true;
                        ((Button)dialog.Controls.Find("buttonOK", true)[0]).PerformClick();
                    }
                };
                timer.Start();
                DataGridView grid = Connect(app, 30);
                timer.Dispose();

                Assert.Equal(new[] { "ann (ann@example.com)", "user042 (user042@example.com)" },
                    app.Get<ContextMenuStrip>("gridContextMenu").Items.Cast<ToolStripItem>().Select(i => i.Text));
                // The row is still mapped automatically, to a mailbox that was picked in the
                // dialog.
                Assert.Equal("ann (ann@example.com)", grid.Rows[0].Cells[1].Value);
            }
        }

        // Mailbox folders under a new $MSGDR_EXCHANGE_ROOT.
        private static string[] Mailboxes(AppDriver app, params string[] addresses)
        {
            // Kept under Root so Dispose deletes it; the environment variable is process-wide, and
            // each call points it at this test's store.
            string store = Path.Combine(app.Root, "exchange");
            Environment.SetEnvironmentVariable("MSGDR_EXCHANGE_ROOT", store);
            // Returns the full mailbox paths in the same order as the addresses.
            return addresses.Select(a => Directory.CreateDirectory(Path.Combine(store, a)).FullName).ToArray();
        }


        private static void SignIn(AppDriver app, string user, string password, string server)
        {
            app.Get<TextBox>("userNameTextBox").Text = user;
            app.Get<TextBox>("passwordTextBox").Text = password;
            app.Get<TextBox>("serverTextBox").Text = server;
        }

        // Start with SkipFolderCreationCheckBox: signs in and fills the Results grid.
        private static DataGridView Connect(AppDriver app, int mode)
        {
            // With SkipFolderCreationCheckBox checked, the click ends on the Results tab instead
            // of running a whole upload, as the assertion below checks.
            app.Get<ComboBox>("operationModeCombo").SelectedIndex = mode;
            SignIn(app, "ann@example.com", "secret", "mail.example.com");
            app.Get<CheckBox>("SkipFolderCreationCheckBox").Checked = true;
            app.Click("actionButton");
            app.WaitUntil(() => !app.Get<System.ComponentModel.BackgroundWorker>("scanWorker").IsBusy);
            app.Pump();
            Assert.Equal("ResultsTabPage", app.Get<TabControl>("mainTabs").SelectedTab.Name);
            return app.Get<DataGridView>("ResultsGrid");
        }

        // A click on the row's button (third column) opens the menu of mailboxes; the item is clicked.
        private static void PickMailbox(AppDriver app, DataGridView grid, int row, string mailbox)
        {
            // OnCellClick is protected, so reflection raises the click in column 2, the row's
            // button, as a user's click would.
            typeof(DataGridView).GetMethod("OnCellClick", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(grid, new object[] { new DataGridViewCellEventArgs(2, row) });
            app.Pump();
            ContextMenuStrip menu = app.Get<ContextMenuStrip>("gridContextMenu");
            Assert.True(menu.Visible);
            menu.Items.Cast<ToolStripItem>().First(i => i.Text == mailbox).PerformClick();
            // Closed by hand so the menu does not stay open after the item is clicked.
            menu.Close();
            Assert.Equal(mailbox, grid.Rows[row].Cells[1].Value);
        }

        // The folder the job made in the mailbox ("Unique Messages <date and time>").
        private static string NewFolder(string mailbox) =>
            Directory.GetDirectories(mailbox).Single(d => Path.GetFileName(d).StartsWith(AppDriver.S(3192) + " "));

        // Subjects of the messages in a mailbox folder, sorted; each is in the folder's read.txt list.
        private static string[] Subjects(string folder)
        {
            string[] files = Directory.GetFiles(folder, "*.eml");
            string[] read = File.ReadAllLines(Path.Combine(folder, "read.txt"));
            // The sorted file names must equal the sorted lines of read.txt, counts included, so a
            // file missing from either side fails the test.
            Assert.Equal(files.Select(Path.GetFileName).OrderBy(n => n), read.OrderBy(n => n));
            // Takes the first "Subject: " line of each file and cuts off those nine characters.
            return files.Select(f => File.ReadLines(f).First(l => l.StartsWith("Subject: ")).Substring(9)).OrderBy(s => s).ToArray();
        }
    }
}
