/*
 * Four near-identical batch passes run over srcMboxFiles. For each source file they rebuild that
 * file's folder chain under the folder typed in destinationTextBox, then call ReadFolderStructure
 * with the file, that target folder and a running per-folder counter. The second argument is fixed
 * per pass: 1, 27, 26 or 6. The fields strSourceDirectory and ShortFolderPath are rewritten for
 * each file, so they carry per-file state to ReadFolderStructure and to any other code of the form
 * that reads them. The stopRequested flag is polled once at the top of each iteration, so a stop
 * takes effect between files. After the loop each pass builds a summary from resource strings,
 * writes log lines, calls ResetControls, shows one or two message boxes and starts resource 25703
 * on a log path and on the destination folder when they exist.
 */
namespace MSGDuplicatesRemover
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;

    public partial class MainWindow : Form
    {
        /// <summary>
        /// Runs the pass with 1 as the second argument to ReadFolderStructure and resource strings
        /// 25059/25098 for the summary. An exception inside a file's iteration is logged and the
        /// loop moves on. Any other exception ends the method with a plain MessageBox.
        /// </summary>
        private void RemoveDuplicates()
        {
            try
            {
                // length is the character count of the source root and decides where each file's
                // relative path begins. It is refreshed per file only when ExtensionFilter is
                // empty; otherwise it stays at the value computed here.
                int length = this.strSourceDirectory.Length;
                // previousFolder and num2 together number the files within each run of consecutive
                // entries that share a parent folder. For example, A\1, A\2, B\3 are given 1, 2
                // and 1.
                string previousFolder = string.Empty;
                int num2 = 0;
                for (int i = 0; i < this.srcMboxFiles.Count; i++)
                {
                    try
                    {
                        // Checked before any work on the file, so a stop leaves the current file
                        // untouched. Control falls through to the summary, which then picks the
                        // stopped-variant strings.
                        if (this.stopRequested)
                        {
                            break;
                        }
                        try
                        {
                            // With no extension filter the source root is recomputed per file. It
                            // is the text before the first occurrence of resource string 5627 at
                            // or after index 3, or else the first three characters, which for a
                            // path like C:\x is C:\.
                            if (this.ExtensionFilter.Length == 0)
                            {
                                // The search starts at index 3 so the first three characters are
                                // never matched. IndexOf throws when the path is shorter than
                                // that, and the empty catch below then leaves strSourceDirectory
                                // and length at the previous file's values.
                                int index = this.srcMboxFiles[i].ToString().IndexOf(Resources.ResourceStrings.GetString(5627), 3);
                                if (index != -1)
                                {
                                    this.strSourceDirectory = this.srcMboxFiles[i].ToString().Substring(0, index);
                                    length = this.strSourceDirectory.Length;
                                }
                                else
                                {
                                    this.strSourceDirectory = this.srcMboxFiles[i].ToString().Substring(0, 3);
                                    length = this.strSourceDirectory.Length;
                                }
                            }
                        }
                        catch
                        {
                        }
                        // ShortFolderPath gets the file's parent folder. A path with no backslash
                        // leaves it at the previous file's value.
                        int slashIndex = this.srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if (slashIndex != -1)
                        {
                            this.ShortFolderPath = this.srcMboxFiles[i].ToString().Substring(0, slashIndex);
                            string shortFolderPath = this.ShortFolderPath;
                            // Longer than 40 characters, the folder keeps only its last 40
                            // characters behind the resource 6165 prefix; a 55-character folder
                            // loses its first 15.
                            if (shortFolderPath.Length > 40)
                            {
                                shortFolderPath = shortFolderPath.Remove(0, shortFolderPath.Length - 40);
                                shortFolderPath = Resources.ResourceStrings.GetString(6165) + shortFolderPath;
                            }
                            this.ShortFolderPath = shortFolderPath;
                        }
                        string text = string.Empty;
                        // The target root is the destination plus the last segment of
                        // strSourceDirectory. Source root D:\Mail with destination E:\Out gives
                        // E:\Out\Mail. For a root like C:\ the segment is empty, and the result is
                        // the destination followed by a backslash.
                        slashIndex = this.strSourceDirectory.ToString().LastIndexOf('\\');
                        if (slashIndex != -1)
                        {
                            text = this.strSourceDirectory.ToString().Substring(slashIndex + 1);
                            // A failed Directory.Exists or CreateDirectory is swallowed here. text
                            // already holds the combined path, so the file still goes on with that
                            // target.
                            try
                            {
                                text = this.destinationTextBox.Text + @"\" + text;
                                if (!Directory.Exists(text))
                                {
                                    DirectoryInfo info2 = Directory.CreateDirectory(text);
                                }
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            // Without a backslash in strSourceDirectory, the target is the
                            // destination folder itself with no extra level.
                            text = this.destinationTextBox.Text;
                        }
                        // A three-character root such as C:\ already ends in its separator, so
                        // length drops to 2 and Substring(length + 1) below starts at index 3. A
                        // root such as D:\Mail (length 7) starts at index 8, just past its own
                        // separator.
                        if (length == 3)
                        {
                            length = 2;
                        }
                        // Guards the Substring call: a path no longer than the root plus one
                        // separator has no relative part to rebuild.
                        if ((length + 1) < this.srcMboxFiles[i].ToString().Length)
                        {
                            // Example: root D:\Mail and file D:\Mail\Inbox\Old\a.msg give
                            // Inbox\Old\a.msg. The loop appends Inbox, then Old, to text, creating
                            // each missing level, and stops at a.msg because no backslash follows
                            // it.
                            string remainingPath = this.srcMboxFiles[i].ToString().Substring(length + 1);
                            // Same test as when text was built: a root without a backslash gets no
                            // subfolders rebuilt, so every file targets the destination directly.
                            slashIndex = this.strSourceDirectory.ToString().LastIndexOf('\\');
                            if (slashIndex != -1)
                            {
                                slashIndex = remainingPath.IndexOf('\\');
                                while (slashIndex != -1)
                                {
                                    string folderName = remainingPath.Substring(0, slashIndex);
                                    // Both branches extend text by the same segment; only a
                                    // missing folder is created. A failure here reaches the
                                    // per-file handler, which logs and skips the file.
                                    if (!Directory.Exists(text + @"\" + folderName))
                                    {
                                        text = text + @"\" + folderName;
                                        DirectoryInfo info3 = Directory.CreateDirectory(text);
                                    }
                                    else
                                    {
                                        text = text + @"\" + folderName;
                                    }
                                    // Drops the consumed segment and its backslash so the next
                                    // IndexOf finds the following level.
                                    remainingPath = remainingPath.Remove(0, slashIndex + 1);
                                    slashIndex = remainingPath.IndexOf('\\');
                                }
                            }
                        }
                        string fileFolder = string.Empty;
                        // Folder comparison is exact, case-sensitive string equality on the full
                        // parent path. The counter therefore continues only while consecutive
                        // entries share that exact text.
                        int lastSlashIndex = this.srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if (lastSlashIndex != -1)
                        {
                            fileFolder = this.srcMboxFiles[i].ToString().Substring(0, lastSlashIndex);
                            // An empty previousFolder marks the first file that has a folder,
                            // which takes num2 from 0 to 1. Any change of folder restarts the
                            // count at 1.
                            if ((fileFolder == previousFolder) || (previousFolder.Length == 0))
                            {
                                num2++;
                            }
                            else
                            {
                                num2 = 1;
                            }
                            previousFolder = fileFolder;
                        }
                        else
                        {
                            // A path with no backslash takes its zero-based list index instead.
                            // previousFolder is left as it was, so the next file with a folder
                            // compares against the older value.
                            num2 = i;
                        }
                        // Passes the counter, the fixed value 1, the target folder built above and
                        // the full source path. The remaining arguments are an empty string or
                        // null.
                        this.ReadFolderStructure(num2, 1, null, text, this.srcMboxFiles[i].ToString(), string.Empty, null, null, null);
                    }
                    catch (Exception exception)
                    {
                        // Logs the list entry and the exception message, then continues with the
                        // next file. num2 and previousFolder are not advanced for a file that
                        // failed before reaching them.
                        this.AppendLogLine(this.srcMboxFiles[i] + ": " + exception.Message);
                    }
                }
                string str8;
                // The first part of the summary depends on whether the loop ended through
                // stopRequested. Resource 25167 and the trimmed destination path are then
                // appended.
                if (this.stopRequested)
                {
                    str8 = Resources.ResourceStrings.GetString(25059);
                }
                else
                {
                    str8 = Resources.ResourceStrings.GetString(25098);
                }
                str8 = str8 + Resources.ResourceStrings.GetString(25167) + this.destinationTextBox.Text.Trim();
                // Log writes are wrapped so that a failure there does not prevent the reset, the
                // message boxes or the launches below.
                try
                {
                    string strLogCaptureFileName = Resources.ResourceStrings.GetString(25234) + this.destinationTextBox.Text.Trim();
                    this.AppendLogLine(strLogCaptureFileName);
                    if (this.stopRequested)
                    {
                        this.AppendLogLine(Resources.ResourceStrings.GetString(25273));
                    }
                    else
                    {
                        this.AppendLogLine(Resources.ResourceStrings.GetString(25328));
                    }
                }
                catch
                {
                }
                // The destination is read before ResetControls runs, so the later Directory.Exists
                // check uses the value the run worked with. Unlike the summary text, it is not
                // trimmed.
                string destinationFolder = this.destinationTextBox.Text;
                this.ResetControls();
                // Both message boxes come after ResetControls, so the controls are reset before
                // the outcome is shown.
                TopMostMessageBox.Show(str8, this.messageCaption);
                // When ShowFinalDialog is set, a second message box shows resource 26544.
                if (this.ShowFinalDialog)
                {
                    str8 = Resources.ResourceStrings.GetString(26544);
                    TopMostMessageBox.Show(str8, this.messageCaption);
                }
                // The path is outputFolder joined directly with resource 3691, with no separator
                // added here. If that file exists, it is passed as the argument to Process.Start
                // with resource 25703 as the file name. The destination folder is then handled the
                // same way.
                string path = this.outputFolder + Resources.ResourceStrings.GetString(3691);
                if (File.Exists(path))
                {
                    Process process = Process.Start(Resources.ResourceStrings.GetString(25703), path);
                }
                if (Directory.Exists(destinationFolder))
                {
                    Process.Start(Resources.ResourceStrings.GetString(25703), destinationFolder);
                }
            }
            catch (Exception exception)
            {
                // Catches failures outside the per-file handler, for example from ResetControls or
                // Process.Start, and shows only the message. Every step after the failing one is
                // skipped.
                MessageBox.Show(exception.Message);
            }
        }

        /// <summary>
        /// Same pass as RemoveDuplicates, but with 27 as the second argument to
        /// ReadFolderStructure. It uses summary strings 32862/32947 and log strings 33062/33163,
        /// and it manages the collectedPaths list.
        /// </summary>
        private void RemoveDuplicatesKeepingList()
        {
            try
            {
                // Clearing collectedPaths here means each run starts with an empty list, whatever
                // an earlier run left in it.
                this.collectedPaths.Clear();
                int length = this.strSourceDirectory.Length;
                string previousFolder = string.Empty;
                int num2 = 0;
                for (int i = 0; i < this.srcMboxFiles.Count; i++)
                {
                    try
                    {
                        if (this.stopRequested)
                        {
                            break;
                        }
                        // When filesSelected is false and radioAll is checked, collectedPaths is
                        // emptied again before each file, so it holds no entries from earlier
                        // files. In the other cases nothing in this loop clears it between files.
                        if (!this.filesSelected)
                        {
                            if (this.radioAll.Checked)
                            {
                                this.collectedPaths.Clear();
                            }
                        }
                        try
                        {
                            // Recomputes the source root the same way as RemoveDuplicates; an
                            // exception here leaves the previous root and length in place.
                            if (this.ExtensionFilter.Length == 0)
                            {
                                int index = this.srcMboxFiles[i].ToString().IndexOf(Resources.ResourceStrings.GetString(5627), 3);
                                if (index != -1)
                                {
                                    this.strSourceDirectory = this.srcMboxFiles[i].ToString().Substring(0, index);
                                    length = this.strSourceDirectory.Length;
                                }
                                else
                                {
                                    this.strSourceDirectory = this.srcMboxFiles[i].ToString().Substring(0, 3);
                                    length = this.strSourceDirectory.Length;
                                }
                            }
                        }
                        catch
                        {
                        }
                        int slashIndex = this.srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if (slashIndex != -1)
                        {
                            this.ShortFolderPath = this.srcMboxFiles[i].ToString().Substring(0, slashIndex);
                            string shortFolderPath = this.ShortFolderPath;
                            if (shortFolderPath.Length > 40)
                            {
                                shortFolderPath = shortFolderPath.Remove(0, shortFolderPath.Length - 40);
                                shortFolderPath = Resources.ResourceStrings.GetString(6165) + shortFolderPath;
                            }
                            this.ShortFolderPath = shortFolderPath;
                        }
                        string text = string.Empty;
                        // Only the last segment of the root is used, so root F:\Data\Mail with
                        // destination E:\Out targets E:\Out\Mail, not E:\Out\Data\Mail.
                        slashIndex = this.strSourceDirectory.ToString().LastIndexOf('\\');
                        if (slashIndex != -1)
                        {
                            text = this.strSourceDirectory.ToString().Substring(slashIndex + 1);
                            try
                            {
                                text = this.destinationTextBox.Text + @"\" + text;
                                if (!Directory.Exists(text))
                                {
                                    DirectoryInfo info2 = Directory.CreateDirectory(text);
                                }
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            text = this.destinationTextBox.Text;
                        }
                        // Same adjustment for a three-character root: with C:\ and file
                        // C:\Inbox\a.msg, Substring(3) gives Inbox\a.msg and the loop rebuilds
                        // Inbox under the target.
                        if (length == 3)
                        {
                            length = 2;
                        }
                        if ((length + 1) < this.srcMboxFiles[i].ToString().Length)
                        {
                            string remainingPath = this.srcMboxFiles[i].ToString().Substring(length + 1);
                            slashIndex = this.strSourceDirectory.ToString().LastIndexOf('\\');
                            if (slashIndex != -1)
                            {
                                slashIndex = remainingPath.IndexOf('\\');
                                while (slashIndex != -1)
                                {
                                    string folderName = remainingPath.Substring(0, slashIndex);
                                    if (!Directory.Exists(text + @"\" + folderName))
                                    {
                                        text = text + @"\" + folderName;
                                        DirectoryInfo info3 = Directory.CreateDirectory(text);
                                    }
                                    else
                                    {
                                        text = text + @"\" + folderName;
                                    }
                                    remainingPath = remainingPath.Remove(0, slashIndex + 1);
                                    slashIndex = remainingPath.IndexOf('\\');
                                }
                            }
                        }
                        // Same per-folder counter as in RemoveDuplicates, restarting at 1 at each
                        // new parent folder.
                        string fileFolder = string.Empty;
                        int lastSlashIndex = this.srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if (lastSlashIndex != -1)
                        {
                            fileFolder = this.srcMboxFiles[i].ToString().Substring(0, lastSlashIndex);
                            if ((fileFolder == previousFolder) || (previousFolder.Length == 0))
                            {
                                num2++;
                            }
                            else
                            {
                                num2 = 1;
                            }
                            previousFolder = fileFolder;
                        }
                        else
                        {
                            num2 = i;
                        }
                        // Passes 27 where RemoveDuplicates passes 1; the other arguments are the
                        // same.
                        this.ReadFolderStructure(num2, 27, null, text, this.srcMboxFiles[i].ToString(), string.Empty, null, null, null);
                    }
                    catch (Exception exception)
                    {
                        this.AppendLogLine(this.srcMboxFiles[i] + ": " + exception.Message);
                    }
                }
                // This pass uses its own summary and log resource ids, but makes the same
                // stopped-or-finished choice and adds the same destination suffix.
                string str8;
                if (this.stopRequested)
                {
                    str8 = Resources.ResourceStrings.GetString(32862);
                }
                else
                {
                    str8 = Resources.ResourceStrings.GetString(32947);
                }
                str8 = str8 + Resources.ResourceStrings.GetString(25167) + this.destinationTextBox.Text.Trim();
                try
                {
                    string strLogCaptureFileName = Resources.ResourceStrings.GetString(25234) + this.destinationTextBox.Text.Trim();
                    this.AppendLogLine(strLogCaptureFileName);
                    if (this.stopRequested)
                    {
                        this.AppendLogLine(Resources.ResourceStrings.GetString(33062));
                    }
                    else
                    {
                        this.AppendLogLine(Resources.ResourceStrings.GetString(33163));
                    }
                }
                catch
                {
                }
                // Read before ResetControls for the same reason as in RemoveDuplicates, and
                // likewise untrimmed.
                string destinationFolder = this.destinationTextBox.Text;
                this.ResetControls();
                TopMostMessageBox.Show(str8, this.messageCaption);
                if (this.ShowFinalDialog)
                {
                    // Here the optional second message uses resource 33295.
                    str8 = Resources.ResourceStrings.GetString(33295);
                    TopMostMessageBox.Show(str8, this.messageCaption);
                }
                // Same two conditional launches as the other passes; an exception from either one
                // goes to the outer handler.
                string path = this.outputFolder + Resources.ResourceStrings.GetString(3691);
                if (File.Exists(path))
                {
                    Process process = Process.Start(Resources.ResourceStrings.GetString(25703), path);
                }
                if (Directory.Exists(destinationFolder))
                {
                    Process.Start(Resources.ResourceStrings.GetString(25703), destinationFolder);
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message);
            }
        }

        /// <summary>
        /// Same pass with 26 as the second argument to ReadFolderStructure. Its summary and log
        /// strings match RemoveDuplicates; only the optional final message differs, using resource
        /// 25413.
        /// </summary>
        private void RemoveDuplicatesOpenFolder()
        {
            try
            {
                int length = this.strSourceDirectory.Length;
                string previousFolder = string.Empty;
                int num2 = 0;
                for (int i = 0; i < this.srcMboxFiles.Count; i++)
                {
                    try
                    {
                        if (this.stopRequested)
                        {
                            break;
                        }
                        try
                        {
                            // Source-root recomputation identical to the other passes, applied
                            // only when ExtensionFilter is empty.
                            if (this.ExtensionFilter.Length == 0)
                            {
                                int index = this.srcMboxFiles[i].ToString().IndexOf(Resources.ResourceStrings.GetString(5627), 3);
                                if (index != -1)
                                {
                                    this.strSourceDirectory = this.srcMboxFiles[i].ToString().Substring(0, index);
                                    length = this.strSourceDirectory.Length;
                                }
                                else
                                {
                                    this.strSourceDirectory = this.srcMboxFiles[i].ToString().Substring(0, 3);
                                    length = this.strSourceDirectory.Length;
                                }
                            }
                        }
                        catch
                        {
                        }
                        int slashIndex = this.srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if (slashIndex != -1)
                        {
                            this.ShortFolderPath = this.srcMboxFiles[i].ToString().Substring(0, slashIndex);
                            string shortFolderPath = this.ShortFolderPath;
                            // Truncation example: a 46-character folder loses its first 6
                            // characters before the resource 6165 prefix is added.
                            if (shortFolderPath.Length > 40)
                            {
                                shortFolderPath = shortFolderPath.Remove(0, shortFolderPath.Length - 40);
                                shortFolderPath = Resources.ResourceStrings.GetString(6165) + shortFolderPath;
                            }
                            this.ShortFolderPath = shortFolderPath;
                        }
                        string text = string.Empty;
                        slashIndex = this.strSourceDirectory.ToString().LastIndexOf('\\');
                        if (slashIndex != -1)
                        {
                            text = this.strSourceDirectory.ToString().Substring(slashIndex + 1);
                            try
                            {
                                text = this.destinationTextBox.Text + @"\" + text;
                                if (!Directory.Exists(text))
                                {
                                    DirectoryInfo info2 = Directory.CreateDirectory(text);
                                }
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            text = this.destinationTextBox.Text;
                        }
                        // A three-character root is shortened to 2 so the relative path starts at
                        // index 3, right after the root's own backslash.
                        if (length == 3)
                        {
                            length = 2;
                        }
                        // Example: root D:\Mail\Work (length 12) and file
                        // D:\Mail\Work\Sent\Old\b.msg give Sent\Old\b.msg from index 13. The
                        // target E:\Out\Work then gains Sent and Old.
                        if ((length + 1) < this.srcMboxFiles[i].ToString().Length)
                        {
                            string remainingPath = this.srcMboxFiles[i].ToString().Substring(length + 1);
                            slashIndex = this.strSourceDirectory.ToString().LastIndexOf('\\');
                            if (slashIndex != -1)
                            {
                                slashIndex = remainingPath.IndexOf('\\');
                                while (slashIndex != -1)
                                {
                                    string folderName = remainingPath.Substring(0, slashIndex);
                                    if (!Directory.Exists(text + @"\" + folderName))
                                    {
                                        text = text + @"\" + folderName;
                                        DirectoryInfo info3 = Directory.CreateDirectory(text);
                                    }
                                    else
                                    {
                                        text = text + @"\" + folderName;
                                    }
                                    remainingPath = remainingPath.Remove(0, slashIndex + 1);
                                    slashIndex = remainingPath.IndexOf('\\');
                                }
                            }
                        }
                        // Same consecutive-folder counter; a file without a backslash gets its
                        // list index instead.
                        string fileFolder = string.Empty;
                        int lastSlashIndex = this.srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if (lastSlashIndex != -1)
                        {
                            fileFolder = this.srcMboxFiles[i].ToString().Substring(0, lastSlashIndex);
                            if ((fileFolder == previousFolder) || (previousFolder.Length == 0))
                            {
                                num2++;
                            }
                            else
                            {
                                num2 = 1;
                            }
                            previousFolder = fileFolder;
                        }
                        else
                        {
                            num2 = i;
                        }
                        // Passes 26 where RemoveDuplicates passes 1.
                        this.ReadFolderStructure(num2, 26, null, text, this.srcMboxFiles[i].ToString(), string.Empty, null, null, null);
                    }
                    catch (Exception exception)
                    {
                        this.AppendLogLine(this.srcMboxFiles[i] + ": " + exception.Message);
                    }
                }
                string str8;
                if (this.stopRequested)
                {
                    str8 = Resources.ResourceStrings.GetString(25059);
                }
                else
                {
                    str8 = Resources.ResourceStrings.GetString(25098);
                }
                str8 = str8 + Resources.ResourceStrings.GetString(25167) + this.destinationTextBox.Text.Trim();
                try
                {
                    string strLogCaptureFileName = Resources.ResourceStrings.GetString(25234) + this.destinationTextBox.Text.Trim();
                    this.AppendLogLine(strLogCaptureFileName);
                    if (this.stopRequested)
                    {
                        this.AppendLogLine(Resources.ResourceStrings.GetString(25273));
                    }
                    else
                    {
                        this.AppendLogLine(Resources.ResourceStrings.GetString(25328));
                    }
                }
                catch
                {
                }
                // Captured before ResetControls and used for the final Directory.Exists check and
                // launch.
                string strSpecifiedEMLEmailFiles = this.destinationTextBox.Text;
                this.ResetControls();
                TopMostMessageBox.Show(str8, this.messageCaption);
                if (this.ShowFinalDialog)
                {
                    // ShowFinalDialog adds resource 25413 as a second message.
                    str8 = Resources.ResourceStrings.GetString(25413);
                    TopMostMessageBox.Show(str8, this.messageCaption);
                }
                // Same log-file launch as the other passes: outputFolder joined with resource
                // 3691, started only if the file exists.
                string path = this.outputFolder + Resources.ResourceStrings.GetString(3691);
                if (File.Exists(path))
                {
                    Process process = Process.Start(Resources.ResourceStrings.GetString(25703), path);
                }
                if (Directory.Exists(strSpecifiedEMLEmailFiles))
                {
                    Process process2 = Process.Start(Resources.ResourceStrings.GetString(25703), strSpecifiedEMLEmailFiles);
                }
            }
            catch (Exception exception)
            {
                // Any failure outside the per-file handler ends the method with a plain
                // MessageBox.
                MessageBox.Show(exception.Message);
            }
        }

        /// <summary>
        /// Same pass with 6 as the second argument to ReadFolderStructure. Its summary, log and
        /// final-message strings are all the same as in RemoveDuplicates, so that argument is the
        /// only difference in behavior between the two.
        /// </summary>
        private void RemoveDuplicatesWithReport()
        {
            try
            {
                int length = this.strSourceDirectory.Length;
                string previousFolder = string.Empty;
                int num2 = 0;
                for (int i = 0; i < this.srcMboxFiles.Count; i++)
                {
                    try
                    {
                        if (this.stopRequested)
                        {
                            break;
                        }
                        try
                        {
                            if (this.ExtensionFilter.Length == 0)
                            {
                                // Searches from index 3 as in the other passes; a path shorter
                                // than that throws, and the empty catch keeps the previous root.
                                int index = this.srcMboxFiles[i].ToString().IndexOf(Resources.ResourceStrings.GetString(5627), 3);
                                if (index != -1)
                                {
                                    this.strSourceDirectory = this.srcMboxFiles[i].ToString().Substring(0, index);
                                    length = this.strSourceDirectory.Length;
                                }
                                else
                                {
                                    this.strSourceDirectory = this.srcMboxFiles[i].ToString().Substring(0, 3);
                                    length = this.strSourceDirectory.Length;
                                }
                            }
                        }
                        catch
                        {
                        }
                        int slashIndex = this.srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if (slashIndex != -1)
                        {
                            this.ShortFolderPath = this.srcMboxFiles[i].ToString().Substring(0, slashIndex);
                            string shortFolderPath = this.ShortFolderPath;
                            // A 41-character folder loses just its first character before the
                            // prefix is added.
                            if (shortFolderPath.Length > 40)
                            {
                                shortFolderPath = shortFolderPath.Remove(0, shortFolderPath.Length - 40);
                                shortFolderPath = Resources.ResourceStrings.GetString(6165) + shortFolderPath;
                            }
                            this.ShortFolderPath = shortFolderPath;
                        }
                        string text = string.Empty;
                        slashIndex = this.strSourceDirectory.ToString().LastIndexOf('\\');
                        if (slashIndex != -1)
                        {
                            text = this.strSourceDirectory.ToString().Substring(slashIndex + 1);
                            try
                            {
                                // Combines the destination with the root's last segment; a failure
                                // to create it is swallowed and the path is still used.
                                text = this.destinationTextBox.Text + @"\" + text;
                                if (!Directory.Exists(text))
                                {
                                    DirectoryInfo info2 = Directory.CreateDirectory(text);
                                }
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            text = this.destinationTextBox.Text;
                        }
                        // Shortening a three-character root keeps the relative-path start at index
                        // 3 for both drive roots and deeper roots.
                        if (length == 3)
                        {
                            length = 2;
                        }
                        if ((length + 1) < this.srcMboxFiles[i].ToString().Length)
                        {
                            string remainingPath = this.srcMboxFiles[i].ToString().Substring(length + 1);
                            slashIndex = this.strSourceDirectory.ToString().LastIndexOf('\\');
                            if (slashIndex != -1)
                            {
                                slashIndex = remainingPath.IndexOf('\\');
                                // Each pass of this loop consumes one folder segment. The file
                                // name, which has no backslash after it, is never turned into a
                                // directory.
                                while (slashIndex != -1)
                                {
                                    string folderName = remainingPath.Substring(0, slashIndex);
                                    if (!Directory.Exists(text + @"\" + folderName))
                                    {
                                        text = text + @"\" + folderName;
                                        DirectoryInfo info3 = Directory.CreateDirectory(text);
                                    }
                                    else
                                    {
                                        text = text + @"\" + folderName;
                                    }
                                    remainingPath = remainingPath.Remove(0, slashIndex + 1);
                                    slashIndex = remainingPath.IndexOf('\\');
                                }
                            }
                        }
                        string fileFolder = string.Empty;
                        int lastSlashIndex = this.srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if (lastSlashIndex != -1)
                        {
                            fileFolder = this.srcMboxFiles[i].ToString().Substring(0, lastSlashIndex);
                            // An empty previousFolder marks the first file that has a folder,
                            // which starts num2 at 1.
                            if ((fileFolder == previousFolder) || (previousFolder.Length == 0))
                            {
                                num2++;
                            }
                            else
                            {
                                num2 = 1;
                            }
                            previousFolder = fileFolder;
                        }
                        else
                        {
                            num2 = i;
                        }
                        // Passes 6 where RemoveDuplicates passes 1.
                        this.ReadFolderStructure(num2, 6, null, text, this.srcMboxFiles[i].ToString(), string.Empty, null, null, null);
                    }
                    catch (Exception exception)
                    {
                        // Logs the failing entry and moves to the next file, so one bad file does
                        // not end the batch.
                        this.AppendLogLine(this.srcMboxFiles[i] + ": " + exception.Message);
                    }
                }
                string mstrOpenDestinationDirectory;
                if (this.stopRequested)
                {
                    mstrOpenDestinationDirectory = Resources.ResourceStrings.GetString(25059);
                }
                else
                {
                    mstrOpenDestinationDirectory = Resources.ResourceStrings.GetString(25098);
                }
                // Holds the summary text shown in the message boxes: a stopped-or-finished prefix,
                // resource 25167 and the trimmed destination.
                mstrOpenDestinationDirectory = mstrOpenDestinationDirectory + Resources.ResourceStrings.GetString(25167) + this.destinationTextBox.Text.Trim();
                try
                {
                    string strLogCaptureFileName = Resources.ResourceStrings.GetString(25234) + this.destinationTextBox.Text.Trim();
                    this.AppendLogLine(strLogCaptureFileName);
                    if (this.stopRequested)
                    {
                        this.AppendLogLine(Resources.ResourceStrings.GetString(25273));
                    }
                    else
                    {
                        this.AppendLogLine(Resources.ResourceStrings.GetString(25328));
                    }
                }
                catch
                {
                }
                // Captured before ResetControls, untrimmed, for the final folder check and launch.
                string strSpecifiedEMLEmailFiles = this.destinationTextBox.Text;
                this.ResetControls();
                TopMostMessageBox.Show(mstrOpenDestinationDirectory, this.messageCaption);
                if (this.ShowFinalDialog)
                {
                    // Uses the same final message, resource 26544, as RemoveDuplicates.
                    mstrOpenDestinationDirectory = Resources.ResourceStrings.GetString(26544);
                    TopMostMessageBox.Show(mstrOpenDestinationDirectory, this.messageCaption);
                }
                string path = this.outputFolder + Resources.ResourceStrings.GetString(3691);
                if (File.Exists(path))
                {
                    Process process = Process.Start(Resources.ResourceStrings.GetString(25703), path);
                }
                // The folder is started through resource 25703 only if it still exists at this
                // point.
                if (Directory.Exists(strSpecifiedEMLEmailFiles))
                {
                    Process process2 = Process.Start(Resources.ResourceStrings.GetString(25703), strSpecifiedEMLEmailFiles);
                }
            }
            catch (Exception exception)
            {
                // Shows only the exception message; the steps after the failure are skipped.
                MessageBox.Show(exception.Message);
            }
        }
    }
}
