/*
 * Covers the app's remaining paths through AppDriver: the trial limit, picking files into the
 * result tree, a typed source path, the advanced filters and their validation, the custom output
 * name, loading saved filter settings, and stopping or closing during a job. AnswerFileDialog
 * answers modal file dialogs with a Windows Forms timer whose ticks run on the UI thread while the
 * dialog's modal loop is pumping. WriteFolders makes eighty distinct messages, enough that a job
 * is still running when a test clicks Stop or closes the window.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;
using Xunit;

namespace MSGDuplicatesRemover.Tests
{
    public class RemainingJobTests
    {
        [Fact]
        public void TheTrialWritesAtMost25MessagesOfAFolderAndSaysSo()
        {
            using (AppDriver app = new AppDriver())
            {
                // Thirty messages with distinct subjects and bodies, so none is a duplicate; 25
                // written files show the trial limit.
                for (int i = 0; i < 30; i++)
                {
                    app.WriteEml("Inbox/m" + i.ToString("00") + ".eml", "Message " + i, body: "Text number " + i);
                }
                app.OpenOptionsPage(app.Source);
                app.RunJob(20);

                Assert.Equal(25, app.Files(app.Destination, "*.eml").Length);
                Assert.Contains(AppDriver.S(33295), app.Messages);
                // The window title must read S(2255) after the job.
                Assert.Equal(AppDriver.S(2255), app.Window.Text);
            }
        }

        [Fact]
        public void SelectedFilesReachTheTreeAndTheDefaultJobLeavesOutTheDuplicateAndTheTrialKeeps25()
        {
            using (AppDriver app = new AppDriver())
            {
                app.WriteSampleMailbox();
                string inbox = Path.Combine(app.Source, "Inbox");
                // With a, a-copy and b, 26 files are picked in all.
                for (int i = 0; i < 23; i++)
                {
                    app.WriteEml("Inbox/m" + i.ToString("00") + ".eml", "Message " + i, body: "Text number " + i);
                }
                // Each path is quoted and the paths are joined by spaces, as a multi-select file
                // name box takes them.
                string picked = string.Join(" ", new[] { "a", "a-copy", "b" }.Concat(Enumerable.Range(0, 23).Select(i => "m" + i.ToString("00")))
                    .Select(n => "\"" + Path.Combine(inbox, n + ".eml") + "\""));
                app.Click("actionButton");
                AnswerFileDialog(app, picked, () => app.Click("selectFilesButton"));
                // pathBox shows the picked files' folder with '\' separators; the Replace makes
                // the expected text match on a system that uses '/'.
                Assert.Equal(inbox.Replace('/', '\\'), app.Get<TextBox>("pathBox").Text);

                app.Click("actionButton");
                // Waits until the worker is done and the tree has nodes; Pump then handles the UI
                // messages still queued.
                app.WaitUntil(() => !app.Get<System.ComponentModel.BackgroundWorker>("exportWorker").IsBusy && app.Get<TreeView>("resultTree").Nodes.Count > 0);
                app.Pump();
                TreeNode folder = app.Get<TreeView>("resultTree").Nodes[0].Nodes[0];
                Assert.Equal(inbox.Replace('/', '\\'), folder.Text);
                // The tree lists 25 of the 26 picked files, and a-copy is among them: the list
                // keeps duplicates.
                Assert.Equal(25, folder.Nodes.Count);
                Assert.Contains(folder.Nodes.Cast<TreeNode>(), n => n.Text == "a-copy.eml");
                foreach (TreeNode file in folder.Nodes)
                {
                    // Every listed file is ticked, so the job gets all of them.
                    file.Checked = true;
                }
                app.Click("actionButton");
                app.RunJob(20);

                string[] copied = app.Files(app.Destination, "*.eml").Select(Path.GetFileName).ToArray();
                Assert.Contains("a.eml", copied);
                // a-copy is left out as a duplicate of a, while a and b are copied.
                Assert.DoesNotContain("a-copy.eml", copied);
                Assert.Contains("b.eml", copied);
            }
        }

        [Fact]
        public void ASourceFolderTypedInThisSystemsFormKeepsItsFoldersUnderItsNameInTheOutput()
        {
            using (AppDriver app = new AppDriver())
            {
                app.WriteSampleMailbox();
                app.WriteEml("Sent/d.eml", "Report draft");
                // typed: true enters the source path in this system's own form.
                app.OpenOptionsPage(app.Source, typed: true);
                app.RunJob(20);

                string output = Path.Combine(app.Destination, "source");
                // Two Inbox files outside Archive: one of a and a-copy, plus b.
                Assert.Equal(2, app.Files(Path.Combine(output, "Inbox"), "*.eml").Count(f => !f.Contains("Archive")));
                // The Sent folder keeps its name under the source folder's name in the output.
                Assert.Single(app.Files(Path.Combine(output, "Sent"), "d.eml"));
            }
        }

        // Four messages: a (ann -> bob, "Quarterly report", 7 Dec), b (carl -> team, "Holiday photos", 2 Dec),
        // c (dora -> bob, "Old news", 20 Nov), d (ann -> team, "Report draft", 3 Dec).
        [Theory]
        [InlineData("date", "b,d")]
        [InlineData("from", "b")]
        [InlineData("to", "b,d")]
        [InlineData("subject", "a,d")]
        public void EachAdvancedFilterLimitsWhatTheDuplicateRemoverWrites(string filter, string kept)
        {
            // Expected results: the date range holds only b and d, "CARL" matches only b's sender
            // regardless of case, "team@" matches the recipients of b and d, and "report" matches
            // the subjects of a and d regardless of case.
            using (AppDriver app = new AppDriver())
            {
                app.WriteEml("Inbox/a.eml", "Quarterly report", date: "Mon, 07 Dec 2026 12:00:00 +0000");
                app.WriteEml("Inbox/b.eml", "Holiday photos", from: "Carl <carl@example.org>", to: "team@example.com", date: "Wed, 02 Dec 2026 12:00:00 +0000");
                app.WriteEml("Inbox/c.eml", "Old news", from: "Dora <dora@example.net>", date: "Fri, 20 Nov 2026 12:00:00 +0000");
                app.WriteEml("Inbox/d.eml", "Report draft", to: "team@example.com", date: "Thu, 03 Dec 2026 12:00:00 +0000");
                app.OpenOptionsPage(app.Source);
                app.RunJob(20, () =>
                {
                    app.Get<CheckBox>("advancedCheck").Checked = true;
                    switch (filter)
                    {
                        case "date":
                            app.Get<CheckBox>("dateCheckBox").Checked = true;
                            app.Get<DateTimePicker>("fromDatePicker").Value = new DateTime(2026, 12, 1);
                            app.Get<DateTimePicker>("toDatePicker").Value = new DateTime(2026, 12, 5);
                            break;
                        case "from":
                            app.Get<CheckBox>("fromFilterCheck").Checked = true;
                            app.Get<TextBox>("fromFilterTextBox").Text = "CARL";
                            break;
                        case "to":
                            app.Get<CheckBox>("toFilterCheck").Checked = true;
                            app.Get<TextBox>("toFilterTextBox").Text = "team@";
                            break;
                        case "subject":
                            app.Get<CheckBox>("subjectFilterCheck").Checked = true;
                            app.Get<TextBox>("subjectFilterTextBox").Text = "report";
                            break;
                    }
                });

                // Names are sorted so the joined list compares with kept exactly.
                string[] written = app.Files(app.Destination, "*.eml").Select(Path.GetFileNameWithoutExtension).OrderBy(n => n).ToArray();
                Assert.Equal(kept, string.Join(",", written));
            }
        }

        [Fact]
        public void AnEmptyFilterFieldIsRefusedAndNoJobStarts()
        {
            using (AppDriver app = new AppDriver())
            {
                app.WriteSampleMailbox();
                app.OpenOptionsPage(app.Source);
                app.Get<CheckBox>("advancedCheck").Checked = true;
                // Each entry holds a filter's checkbox, its text box and the exact message
                // expected when the box is ticked and the text left empty.
                string[][] pairs =
                {
                    new[] { "subjectFilterCheck", "subjectFilterTextBox", "Enter the exclude TO email address." },
                    new[] { "fromFilterCheck", "fromFilterTextBox", "Enter the exclude TO domain names." },
                    new[] { "toFilterCheck", "toFilterTextBox", "Enter the exclude Cc email address." },
                    new[] { "excludeSenderAddressCheck", "excludeSenderAddressTextBox", "Enter the exclude sender email address." },
                    new[] { "excludeSenderDomainCheck", "excludeSenderDomainTextBox", "Enter the exclude sender domain name." },
                    new[] { "customSuffixCheckBox", "customNameTextBox", "Enter the exclude Subject." },
                };
                foreach (string[] pair in pairs)
                {
                    // Cleared each round, so only this round's message is compared.
                    app.Messages.Clear();
                    app.Get<CheckBox>(pair[0]).Checked = true;
                    app.Get<TextBox>(pair[1]).Text = "";
                    app.RunJob(20);
                    Assert.Equal(new[] { pair[2] }, app.Messages.ToArray());
                    // No destination folder means no job started.
                    Assert.False(Directory.Exists(app.Destination));
                    // Unticked again, so the next round is refused only for its own field.
                    app.Get<CheckBox>(pair[0]).Checked = false;
                }
            }
        }

        [Fact]
        public void TheCustomNameNamesTheOutputFolder()
        {
            using (AppDriver app = new AppDriver())
            {
                app.WriteSampleMailbox();
                app.OpenOptionsPage(app.Source);
                // A name unique to this run, so the Desktop search below finds only this test's
                // folder.
                string name = "msgdr-test-" + Guid.NewGuid().ToString("N");
                string desktop = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                try
                {
                    app.RunJob(20, () =>
                    {
                        TabControl tabs = app.Get<TabControl>("mainTabs");
                        tabs.SelectedTab = app.Get<TabPage>("settingsTab");
                        app.Get<CheckBox>("advancedCheck").Checked = true;
                        app.Get<CheckBox>("customSuffixCheckBox").Checked = true;
                        app.Get<TextBox>("customNameTextBox").Text = name;
                        tabs.SelectedIndex = 0;
                        // Pump lets the tab change handlers run before the job, and destination:
                        // null keeps the path they set.
                        app.Pump();
                    }, destination: null);
                    // Back on the options tab the destination became Desktop\<name>_<time>; the job wrote there.
                    string output = Directory.GetDirectories(desktop, name + "*").Single();
                    // All three files the job writes from the sample are under that folder.
                    Assert.Equal(3, app.Files(output, "*.eml").Length);
                }
                finally
                {
                    // Runs even when an assertion fails, removing every matching Desktop folder;
                    // the Exists check avoids an error when there is no Desktop folder.
                    foreach (string dir in Directory.Exists(desktop) ? Directory.GetDirectories(desktop, name + "*") : new string[0])
                    {
                        Directory.Delete(dir, true);
                    }
                }
            }
        }

        [Fact]
        public void LoadSettingsRestoresTheFilterControls()
        {
            using (AppDriver app = new AppDriver())
            {
                string file = Path.Combine(app.Root, "filters.txt");
                // The mark line comes first, then the values in the fixed order the loader reads
                // them; the file holds the base64 of this UTF-8 text.
                string text = string.Join("\r\n", "FilterSettings", "True", "2026-12-01", "2026-12-05", "True", "carl",
                    "False", "True", "report", "False", "True", "example.net", "True", "Cleaned", "True");
                File.WriteAllText(file, Convert.ToBase64String(Encoding.UTF8.GetBytes(text)));
                app.Get<TabControl>("mainTabs").SelectedTab = app.Get<TabPage>("settingsTab");
                app.Get<CheckBox>("advancedCheck").Checked = true;
                app.Pump();
                // resetButton opens the file dialog, which the timer answers with the settings
                // file.
                AnswerFileDialog(app, file, () => app.Click("resetButton"));

                // A successful load shows only the S(34534) message.
                Assert.Equal(new[] { AppDriver.S(34534) }, app.Messages.ToArray());
                Assert.True(app.Get<CheckBox>("dateCheckBox").Checked);
                Assert.Equal(new DateTime(2026, 12, 1), app.Get<DateTimePicker>("fromDatePicker").Value.Date);
                Assert.Equal(new DateTime(2026, 12, 5), app.Get<DateTimePicker>("toDatePicker").Value.Date);
                Assert.Equal("carl", app.Get<TextBox>("fromFilterTextBox").Text);
                Assert.True(app.Get<CheckBox>("fromFilterCheck").Checked);
                Assert.False(app.Get<CheckBox>("toFilterCheck").Checked);
                Assert.True(app.Get<CheckBox>("subjectFilterCheck").Checked);
                Assert.Equal("report", app.Get<TextBox>("subjectFilterTextBox").Text);
                Assert.False(app.Get<CheckBox>("excludeSenderAddressCheck").Checked);
                Assert.Equal("example.net", app.Get<TextBox>("excludeSenderDomainTextBox").Text);
                Assert.Equal("Cleaned", app.Get<TextBox>("customNameTextBox").Text);
                Assert.True(app.Get<CheckBox>("compareHeadersCheck").Checked);

                // A file without the FilterSettings mark is refused.
                app.Messages.Clear();
                // A first line other than "FilterSettings" makes the load show S(34470) alone.
                File.WriteAllText(file, Convert.ToBase64String(Encoding.UTF8.GetBytes("Something\r\nTrue")));
                AnswerFileDialog(app, file, () => app.Click("resetButton"));
                Assert.Equal(new[] { AppDriver.S(34470) }, app.Messages.ToArray());
            }
        }

        [Fact]
        public void StopAsksAndYesStopsTheJob()
        {
            using (AppDriver app = new AppDriver())
            {
                // Four folders of twenty messages, eighty files in all.
                WriteFolders(app, 4, 20);
                app.OpenOptionsPage(app.Source);
                // Yes goes only to the stop question; any other message gets OK.
                app.Answer = text => text.StartsWith("Are you sure") ? DialogResult.Yes : DialogResult.OK;
                app.RunJob(20, () =>
                {
                    app.Get<Button>("actionButton").PerformClick();
                    // While the job runs, the button shows S(3083).
                    Assert.Equal(AppDriver.S(3083), app.Get<Button>("actionButton").Text);
                });

                Assert.Equal("Are you sure you want to stop the process?", app.Messages[0]);
                Assert.StartsWith(AppDriver.S(32862), app.Messages[1]);
                // Fewer than 80 files show the job stopped before it finished.
                Assert.True(app.Files(app.Destination, "*.eml").Length < 80);
            }
        }

        [Fact]
        public void ClosingIsRefusedWhileAJobRunsAndAskedOtherwise()
        {
            using (AppDriver app = new AppDriver())
            {
                WriteFolders(app, 4, 20);
                app.OpenOptionsPage(app.Source);
                app.RunJob(20, () =>
                {
                    app.Get<Button>("actionButton").PerformClick();
                    // Closing while the job runs is refused with S(33829), and the job still
                    // writes all 80 files.
                    app.Window.Close();
                });
                Assert.Equal(AppDriver.S(33829), app.Messages[0]);
                Assert.Equal(80, app.Files(app.Destination, "*.eml").Length);

                app.Messages.Clear();
                // Once no job runs, closing asks S(34005) first, and with that answer the window
                // stays open.
                app.Window.Close();
                app.Pump();
                Assert.Equal(new[] { AppDriver.S(34005) }, app.Messages.ToArray());
                Assert.True(app.Window.Visible);
            }
        }

        private static void WriteFolders(AppDriver app, int folders, int messages)
        {
            for (int f = 0; f < folders; f++)
            {
                for (int i = 0; i < messages; i++)
                {
                    // Names such as F0/f0m0.eml, with a distinct subject and body each, so none is
                    // a duplicate.
                    app.WriteEml("F" + f + "/f" + f + "m" + i + ".eml", "Message " + f + "-" + i, body: "Text " + f + "-" + i);
                }
            }
        }

        // Answers the modal file dialog that action opens as a user does: types the file's path and presses Open.
        private static void AnswerFileDialog(AppDriver app, string file, Action action)
        {
            // A Windows Forms timer ticks on the UI thread, so it still fires while the modal
            // dialog runs its own message loop.
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                // The dialog is found by its type name, "DialogForm".
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "DialogForm");
                if (dialog != null)
                {
                    // Stopped first, so a later tick doesn't type into the dialog again.
                    timer.Stop();
                    Control[] controls = dialog.Controls.Cast<Control>().ToArray();
                    // The file name field is the control whose type is exactly ComboBox and whose
                    // style is DropDown; Single fails if none or several match.
                    controls.OfType<ComboBox>().Single(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
                    controls.OfType<Button>().Single(b => b.Text == "Open").PerformClick();
                }
            };
            timer.Start();
            // The action returns only once the dialog is closed; Pump then handles what the
            // dialog's answer queued.
            action();
            timer.Stop();
            app.Pump();
        }
    }
}
