/*
 * Sets up a scratch environment for one test and drives the real window in it. It creates a folder
 * under the temp path, writes the program's registry values, shows a MainWindow, and reaches the
 * window's private fields and buttons by reflection. Message boxes are found among the open forms,
 * recorded in Messages and closed with the result of Answer. A 50 ms timer, Pump and WaitUntil all
 * do this, so no box can hold a test up. WriteEml builds the .eml input under Source, and Dispose
 * closes the window and deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Resources;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace MSGDuplicatesRemover.Tests
{
    /// <summary>
    /// Drives the real MainWindow on the test's thread as a user does: the settings the installer writes,
    /// then the controls and buttons. Every message box is answered (OK, or what Answer says) and its text kept.
    /// </summary>
    public sealed class AppDriver : IDisposable
    {
        /// <summary>
        /// A new GUID without dashes per driver, so a run never reuses files left by another; every
        /// other path of the driver lies below it.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), "msgdr-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Kept in the order the boxes were answered; tests compare it with resource texts, and
        /// WaitUntil prints it when it times out.
        /// </summary>
        public readonly List<string> Messages = new List<string>();
        /// <summary>
        /// Gets the text of each box and returns the result that closes it; tests may replace it,
        /// and Dispose switches it to Yes.
        /// </summary>
        public Func<string, DialogResult> Answer = text => DialogResult.OK;
        public readonly MainWindow Window;
        /// <summary>
        /// A WinForms timer ticks on this thread inside any message loop, including a modal box's
        /// own loop, so it can close a box that PerformClick is blocked on.
        /// </summary>
        private readonly System.Windows.Forms.Timer dialogTimer = new System.Windows.Forms.Timer();

        public AppDriver()
        {
            Directory.CreateDirectory(Root);
            // Written before MainWindow is constructed, so the values are in place whenever the
            // window reads them; the log goes under Root and is deleted with it.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\MSGRemover"))
            {
                key.SetValue("InstPath", Path.GetDirectoryName(typeof(MainWindow).Assembly.Location));
                key.SetValue("OutPath", Path.Combine(Root, "log"));
            }
            Window = new MainWindow();
            Window.Show();
            dialogTimer.Interval = 50;
            // Each tick is another chance to answer boxes between the driver's own calls.
            dialogTimer.Tick += (sender, e) => AnswerDialogs();
            dialogTimer.Start();
            Pump();
        }

        public string Source => Path.Combine(Root, "source");
        public string Destination => Path.Combine(Root, "out");
        /// <summary>
        /// The log path is OutPath plus the resource suffix S(3691); File.ReadAllText throws if the
        /// program has not written it yet.
        /// </summary>
        public string Log => File.ReadAllText(Path.Combine(Root, "log") + S(3691));

        /// <summary>
        /// GetField returns null for an unknown name, so a mistyped field name fails here with a
        /// NullReferenceException.
        /// </summary>
        public T Get<T>(string name) => (T)Field(name).GetValue(Window);
        public void Set(string name, object value) => Field(name).SetValue(Window, value);

        private static FieldInfo Field(string name) =>
            typeof(MainWindow).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);

        /// <summary>
        /// Lets tests compare with the program's own resource texts instead of copies of them.
        /// </summary>
        public static string S(int offset) => ResourceStrings.GetString(offset);

        /// <summary>
        /// Page 1 -> 2 -> 3 (the folder picked as BrowseFolder_Click does, in the dialog's Windows form, or typed into
        /// the path box as given) -> tree checked -> page 4.
        /// </summary>
        public void OpenOptionsPage(string source, bool typed = false)
        {
            // The first click moves from page 1 to page 2.
            Click("actionButton");
            if (!typed)
            {
                // Unless the path counts as typed, '/' becomes '\' and strSourceDirectory is set
                // as the browse handler would, e.g. "/tmp/r/source" becomes "\tmp\r\source"; a
                // typed path reaches the box unchanged.
                source = source.Replace('/', '\\');
                Set("strSourceDirectory", source);
            }
            Get<TextBox>("pathBox").Text = source;
            Click("actionButton");
            // The second click starts exportWorker; the wait needs both the worker idle and nodes
            // in resultTree, and Pump then runs the updates it posted.
            WaitUntil(() => !Get<System.ComponentModel.BackgroundWorker>("exportWorker").IsBusy && Get<TreeView>("resultTree").Nodes.Count > 0);
            Pump();
            // Only the top-level nodes are checked here.
            foreach (TreeNode node in Get<TreeView>("resultTree").Nodes)
            {
                node.Checked = true;
            }
            Click("actionButton");
        }

        /// <summary>Chooses the job, points the destination at Destination (or the given path) and presses Start; waits for the end.</summary>
        public void RunJob(int mode, Action prepare = null, string destination = null)
        {
            Get<ComboBox>("operationModeCombo").SelectedIndex = mode;
            Get<TextBox>("destinationTextBox").Text = destination ?? Destination;
            prepare?.Invoke();
            Click("actionButton");
            WaitForJob();
        }

        public void WaitForJob()
        {
            // Read once; null when Start created no thread, which counts as finished.
            Thread worker = Get<Thread>("workerThread");
            // Done when the thread has ended, scanWorker is idle and the action button no longer
            // shows S(3083); the wait allows up to two minutes.
            WaitUntil(() => (worker == null || !worker.IsAlive)
                && !Get<System.ComponentModel.BackgroundWorker>("scanWorker").IsBusy
                && Get<Button>("actionButton").Text != S(3083), 120000);
            Pump();
        }

        public void Click(string button)
        {
            Get<Button>(button).PerformClick();
            Pump();
        }

        /// <summary>
        /// Lets this thread handle its messages, except while a worker's message box is open: Mono's drawing is not
        /// safe on two threads at once, so this thread then only answers the box.
        /// </summary>
        public void Pump()
        {
            // Five rounds of about 10 ms each; DoEvents is skipped in any round where a worker
            // thread's box is open.
            for (int i = 0; i < 5; i++)
            {
                if (!AnswerDialogs())
                {
                    Application.DoEvents();
                }
                Thread.Sleep(10);
            }
        }

        public void WaitUntil(Func<bool> condition, int milliseconds = 60000)
        {
            // Wall-clock deadline; the default is one minute.
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!condition())
            {
                if (DateTime.Now > end)
                {
                    throw new TimeoutException("Messages so far: " + string.Join(" | ", Messages));
                }
                if (!AnswerDialogs())
                {
                    Application.DoEvents();
                }
                Thread.Sleep(20);
            }
        }

        /// <summary>Answers each message box once; true while a box of another thread is open.</summary>
        private bool AnswerDialogs()
        {
            bool workerDialog = false;
            // Walks backwards and skips an index that has gone out of range, since a box closing
            // on a worker thread can shrink OpenForms during the loop.
            for (int i = Application.OpenForms.Count - 1; i >= 0; i--)
            {
                Form form;
                try
                {
                    form = Application.OpenForms[i];
                }
                catch (ArgumentOutOfRangeException)
                {
                    continue;
                }
                if (form.GetType().Name != "MessageBoxForm")
                {
                    continue;
                }
                // Counted even after the box was answered, so callers keep off DoEvents until the
                // box is really gone.
                workerDialog |= form.InvokeRequired;
                // Tag marks an answered box, so a box whose close is still pending is neither
                // answered nor recorded a second time.
                if (form.Tag != null)
                {
                    continue;
                }
                form.Tag = this;
                FieldInfo textField = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                string text = (string)textField.GetValue(form);
                lock (Messages)
                {
                    Messages.Add(text);
                }
                DialogResult result = Answer(text);
                // Setting DialogResult ends a modal form's loop; a form owned by a worker thread
                // gets the change through BeginInvoke on its own thread.
                MethodInvoker close = () => form.DialogResult = result;
                if (form.InvokeRequired)
                {
                    form.BeginInvoke(close);
                }
                else
                {
                    close();
                }
            }
            return workerDialog;
        }

        /// <summary>Writes a message file under Source (relative path), plain text or with one attachment.</summary>
        public string WriteEml(string relativePath, string subject, string from = "Ann Sender <ann@example.com>",
            string to = "bob@example.com", string body = "Hello there.", string date = "Mon, 07 Dec 2026 10:00:00 +0000",
            string attachmentName = null)
        {
            string path = Path.Combine(Source, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // Lines end in CRLF, and each call gets a fresh Message-ID, so two calls with the same
            // arguments give files that differ only in that header.
            string head = "From: " + from + "\r\nTo: " + to + "\r\nSubject: " + subject + "\r\nDate: " + date
                + "\r\nMessage-ID: <" + Guid.NewGuid().ToString("N") + "@example.com>\r\nMIME-Version: 1.0\r\n";
            // Without attachmentName this is one text/plain part; with one, it is multipart/mixed
            // (boundary b1) with the text and a base64 attachment of four fixed bytes.
            string text = attachmentName == null
                ? head + "Content-Type: text/plain; charset=utf-8\r\n\r\n" + body + "\r\n"
                : head + "Content-Type: multipart/mixed; boundary=\"b1\"\r\n\r\n--b1\r\nContent-Type: text/plain; charset=utf-8\r\n\r\n"
                    + body + "\r\n--b1\r\nContent-Type: application/octet-stream; name=\"" + attachmentName
                    + "\"\r\nContent-Disposition: attachment; filename=\"" + attachmentName
                    + "\"\r\nContent-Transfer-Encoding: base64\r\n\r\n" + Convert.ToBase64String(new byte[] { 1, 2, 3, 4 }) + "\r\n--b1--\r\n";
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>Two folders: Inbox with a duplicate pair and a message with an attachment, Inbox\Archive with one more.</summary>
        public void WriteSampleMailbox()
        {
            // These two files differ only in Message-ID, which makes them the duplicate pair.
            WriteEml(@"Inbox/a.eml", "Quarterly report", body: "Numbers attached.");
            WriteEml(@"Inbox/a-copy.eml", "Quarterly report", body: "Numbers attached.");
            WriteEml(@"Inbox/b.eml", "Holiday photos", from: "Carl <carl@example.org>", attachmentName: "photo.jpg");
            WriteEml(@"Inbox/Archive/c.eml", "Old news", from: "Dora <dora@example.net>", date: "Tue, 01 Dec 2026 08:30:00 +0000");
        }

        /// <summary>
        /// Searches subfolders too; a missing folder gives an empty array instead of an exception.
        /// </summary>
        public string[] Files(string folder, string pattern = "*") =>
            Directory.Exists(folder) ? Directory.GetFiles(folder, pattern, SearchOption.AllDirectories) : new string[0];

        public void Dispose()
        {
            dialogTimer.Stop();
            // Stops the timer, then answers Yes to any box raised while the window closes, and
            // Pump lets those boxes be handled.
            Answer = text => DialogResult.Yes;
            Window.Dispose();
            Pump();
            try
            {
                // Any failure to delete is ignored, for example a file still open.
                Directory.Delete(Root, true);
            }
            catch
            {
            }
        }
    }
}
