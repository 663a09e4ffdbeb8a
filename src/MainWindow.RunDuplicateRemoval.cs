/*
 * Drives the form's action button through a multi-page wizard: a click either checks the current
 * page, collects the user's folder choices, or starts or stops a background run. Going to page 3
 * clears the folder tree and starts exportWorker. Going to page 4 turns the checked tree nodes
 * into srcMboxFiles and a case-insensitively de-duplicated AccountNames list. From page 5 on, a
 * click either pauses the running thread to confirm a stop, or validates the filter options,
 * writes a log header and launches scanWorker or a new workerThread chosen by operationMode and
 * destinationKind. Page 4 must run before a page-5 start, because only it fills the file list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace MSGDuplicatesRemover
{
    public partial class MainWindow : System.Windows.Forms.Form
    {
        /// <summary>
        /// Compares currentPage + 1, the page about to be shown, against fixed page numbers. Pages
        /// 3 and 4 do their work and then fall through to the page increment at the end. Pages 5
        /// and above always return early, so the wizard never moves past the page that starts the
        /// run.
        /// </summary>
        private void RunDuplicateRemoval(object sender, EventArgs e)
        {
            // Leaving for page 3 needs a source directory in pathBox. The check is on text length
            // only, so a path that does not exist still passes here.
            if (currentPage + 1 == 3 && pathBox.Text.Length == 0)
            {
                // Relabels the selected tab to "Files" before the warning, then returns without
                // changing currentPage.
                mainTabs.SelectedTab.Text = "Files"; string warningString = "Select a source directory.";
                MessageBoxButtons messageBoxButtons = MessageBoxButtons.OK;
                MessageBox.Show(warningString, messageCaption, messageBoxButtons, MessageBoxIcon.Exclamation);
                return;
            }
            if (currentPage + 1 == 4)
            {
                // Collects the Tag paths of every checked node in the whole tree, at any depth.
                List<string> listSelectedPath = GetCheckedPaths(resultTree.Nodes);
                // With nothing checked, the user stays on the current page, and the lists from any
                // earlier pass are left as they were.
                if (listSelectedPath.Count == 0)
                {
                string warningString = "Select a source directory for processing.";
                MessageBoxButtons messageBoxButtons = MessageBoxButtons.OK;
                MessageBox.Show(warningString, messageCaption, messageBoxButtons, MessageBoxIcon.Exclamation);
                return;
                }
                // Both lists are rebuilt on each pass through this page, so going back and
                // reselecting does not pile up stale entries.
                AccountNames.Clear();
                srcMboxFiles.Clear();
                // Puts the source path into backslash form, so that its length matches the prefix
                // of each selected path that the Substring below removes.
                strSourceDirectory = pathBox.Text.Replace(Path.DirectorySeparatorChar, '\\');
                // Keeps the full selection on the form for later stages. srcMboxFiles gets its own
                // copy of each entry in the loop.
                ListSelectedPath = listSelectedPath;
                for (int i = 0; i < listSelectedPath.Count; i++)
                {
                    srcMboxFiles.Add(listSelectedPath[i].ToString()); // This is for processing MBOX files
                    try
                    {
                        // Takes the first folder name under the source directory as the account
                        // name. For example, source "C:\Mail" and selection "C:\Mail\Acct\Inbox"
                        // give "Acct\Inbox" and then "Acct".
                        string sPath = listSelectedPath[i].ToString();
                        // The + 1 skips the separator after the source path. A selection shorter
                        // than that throws here, and the empty catch skips only the account step,
                        // because the path is already in srcMboxFiles.
                        sPath = sPath.Substring(strSourceDirectory.Length + 1);
                        int iSlashIndex = sPath.IndexOf('\\');
                        // A selection with no deeper folder, such as "C:\Mail\Acct", keeps the
                        // whole remainder as its account name.
                        if (iSlashIndex != -1)
                        {
                            sPath = sPath.Substring(0, iSlashIndex);
                        }
                        bool bEqualFound = false;
                        for (int k = 0; k < AccountNames.Count; k++)
                        {
                            try
                            {
                                // A match at index 0 together with equal lengths means the two
                                // strings are equal ignoring case, so "ACCT" and "acct" count as
                                // one account.
                                if (sPath.IndexOf(AccountNames[k], 0, sPath.Length,
                                    StringComparison.OrdinalIgnoreCase) == 0
                                    && AccountNames[k].Length == sPath.Length)
                                {
                                    bEqualFound = true;
                                    break;
                                }
                            }
                            catch { }
                        }
                        // An empty remainder, such as one left by a selection of "C:\Mail\"
                        // itself, is never added as an account.
                        if (bEqualFound == false && sPath.Length > 0)
                        {
                            AccountNames.Add(sPath);
                        }
                    }
                    catch { }
                }
            }
            else if (currentPage + 1 >= 5)
            {
                try
                {
                    // The action button carries resource string 3083 only after a run has been
                    // launched below. That text is what marks this click as a stop request rather
                    // than a start.
                    if (actionButton.Text == Resources.ResourceStrings.GetString(3083))
                    {
                        // Suspends the worker thread while the confirmation dialog is open, so it
                        // makes no progress until the user answers.
                        if (workerThread != null)
                            workerThread.Suspend();
                        string warningString = "Are you sure you want to stop the process?";
                        MessageBoxButtons messageBoxButtons = MessageBoxButtons.YesNo;
                        DialogResult result = MessageBox.Show(warningString, messageCaption, messageBoxButtons, MessageBoxIcon.Question);
                        // "No" clears stopRequested, which also withdraws any earlier stop request
                        // before the thread resumes.
                        if (result == DialogResult.Yes) stopRequested = true;
                        else stopRequested = false;
                        // Resumes the same thread after either answer. The run goes on, and it is
                        // up to the worker to read stopRequested.
                        if (workerThread != null) workerThread.Resume();
                    }
                    else
                    {
                        // Start the removal process.
                        ExtensionFilter = strSourceDirectory;
                        // The progress bar gets one step per selected path. This is set before the
                        // empty check, so an empty selection leaves Maximum at 0.
                        progressBar.Maximum = srcMboxFiles.Count;
                        // An empty srcMboxFiles means page 4 collected nothing for this run.
                        if (srcMboxFiles.Count == 0)
                        {
                            string warningString = "Unable to get the source type. Please select a valid source directory.";
                            MessageBoxButtons messageBoxButtons = MessageBoxButtons.OK;
                            MessageBox.Show(warningString, messageCaption, messageBoxButtons, MessageBoxIcon.Exclamation);
                            return;
                        }
                        // Resets the output title to the default resource string on each start, so
                        // a custom name from an earlier run does not carry over unless it is
                        // entered again.
                        defaultTitle = Resources.ResourceStrings.GetString(3192);
                        // Each enabled filter needs non-empty text. The first empty one shows its
                        // warning and stops the start before any logging or thread creation.
                        if (advancedCheck.Checked)
                        {
                            if (subjectFilterCheck.Checked)
                            {
                                if (subjectFilterTextBox.Text.Length == 0)
                                {
                                    string warningString = "Enter the exclude TO email address.";
                                    MessageBoxButtons messageBoxButtons = MessageBoxButtons.OK;
                                    MessageBox.Show(warningString, messageCaption, messageBoxButtons, MessageBoxIcon.Exclamation);
                                    return;
                                }
                            }
                            if (fromFilterCheck.Checked)
                            {
                                if (fromFilterTextBox.Text.Length == 0)
                                {
                                    string warningString = "Enter the exclude TO domain names.";
                                    MessageBoxButtons messageBoxButtons = MessageBoxButtons.OK;
                                    MessageBox.Show(warningString, messageCaption, messageBoxButtons, MessageBoxIcon.Exclamation);
                                    return;
                                }
                            }
                            if (toFilterCheck.Checked)
                            {
                                if (toFilterTextBox.Text.Length == 0)
                                {
                                    string warningString = "Enter the exclude Cc email address.";
                                    MessageBoxButtons messageBoxButtons = MessageBoxButtons.OK;
                                    MessageBox.Show(warningString, messageCaption, messageBoxButtons, MessageBoxIcon.Exclamation);
                                    return;
                                }
                            }
                            if (excludeSenderAddressCheck.Checked)
                            {
                                if (excludeSenderAddressTextBox.Text.Length == 0)
                                {
                                    string warningString = "Enter the exclude sender email address.";
                                    MessageBoxButtons messageBoxButtons = MessageBoxButtons.OK;
                                    MessageBox.Show(warningString, messageCaption, messageBoxButtons, MessageBoxIcon.Exclamation);
                                    return;
                                }
                            }
                            if (excludeSenderDomainCheck.Checked)
                            {
                                if (excludeSenderDomainTextBox.Text.Length == 0)
                                {
                                    string warningString = "Enter the exclude sender domain name.";
                                    MessageBoxButtons messageBoxButtons = MessageBoxButtons.OK;
                                    MessageBox.Show(warningString, messageCaption, messageBoxButtons, MessageBoxIcon.Exclamation);
                                    return;
                                }
                            }
                            // The custom-name option, once validated, replaces the default title.
                            // The default-versus-custom test further down depends on this.
                            if (customSuffixCheckBox.Checked)
                            {
                                if (customNameTextBox.Text.Length == 0)
                                {
                                    string warningString = "Enter the exclude Subject.";
                                    MessageBoxButtons messageBoxButtons = MessageBoxButtons.OK;
                                    MessageBox.Show(warningString, messageCaption, messageBoxButtons, MessageBoxIcon.Exclamation);
                                    return;
                                }
                                // When defaultTitle no longer equals the default resource string,
                                // later steps use it as the folder name as it stands, without a
                                // timestamp.
                                defaultTitle = customNameTextBox.Text;
                            }
                        }
                        try
                        {
                            // Checks whether settings.ini exists in outputFolder. Only then are
                            // two blank lines written, so the new header stands apart from earlier
                            // log text.
                            string fileName = outputFolder + @"\settings.ini";
                            if (File.Exists(fileName))
                            {
                                AppendLogLine("");
                                AppendLogLine("");
                            }
                            // Add the start date and time.
                            string currentDateTime = DateTime.Now.ToString("MM-dd-yyyy-hh-mm-tt");
                            // The format keeps only the 12-hour hour, the minutes and the AM/PM
                            // designator, with no seconds, so two starts within one minute share
                            // the same stamp. Modes 25 and 26 reuse runStartTime as part of their
                            // output file name.
                            runStartTime = currentDateTime;
                            string fileDateTitle = "Start Date: " + currentDateTime;
                            // The start stamp is logged between two copies of resource string
                            // 3794.
                            AppendLogLine(Resources.ResourceStrings.GetString(3794));
                            AppendLogLine(fileDateTitle);
                            AppendLogLine(Resources.ResourceStrings.GetString(3794));
                            // The operationMode index picks the label written to the log. Mode 0
                            // writes only the "Source Path:" prefix, and a mode with no branch
                            // writes no provider line at all.
                            if (operationMode == 0)
                                AppendLogLine("Source Path: ");
                            else if (operationMode == 1)
                                AppendLogLine("Service Provider: Microsoft Outlook");
                            else if (operationMode == 2)
                                AppendLogLine("Service Provider: Gmail");
                            else if (operationMode == 3)
                                AppendLogLine("Service Provider: Yahoo");
                            else if (operationMode == 4)
                                AppendLogLine("Service Provider: Other Exchange Server 2013 or Earlier");
                            else if (operationMode == 5)
                                AppendLogLine("Service Provider: Other Exchange Server 2016, 2019, or Office 365");
                            else if (operationMode == 6)
                                AppendLogLine("Service Provider: Lotus Notes");
                            else if (operationMode == 7)
                                AppendLogLine("Service Provider: Novell GroupWise");
                            else if (operationMode == 8)
                                AppendLogLine("Service Provider: Zoho Mail");
                            else if (operationMode == 9)
                                AppendLogLine("Service Provider: Zimbra");
                            else if (operationMode == 10)
                                AppendLogLine("Service Provider: Rediffmail");
                            else if (operationMode == 11)
                                AppendLogLine("Service Provider: FastMail");
                            else if (operationMode == 12)
                                AppendLogLine("Service Provider: IMAP");
                            else if (operationMode == 13)
                                AppendLogLine("Service Provider: Amazon Workmail");
                            else if (operationMode == 14)
                                AppendLogLine("Service Provider: Kerio");
                            else if (operationMode == 15)
                                AppendLogLine("Service Provider: AOL");
                            else if (operationMode == 16)
                                AppendLogLine("Service Provider: Thunderbird");
                            else if (operationMode == 17)
                                AppendLogLine("Service Provider: Mails");
                            else if (operationMode == 18)
                                AppendLogLine("Service Provider: eM Client");
                            else if (operationMode == 19)
                                AppendLogLine("Service Provider: Airmail");
                            else if (operationMode == 20)
                                AppendLogLine("Service Provider: Outlook.com (Hotmail/Live/MSN)");
                            else if (operationMode == 21)
                                AppendLogLine("Service Provider: iCloud");
                            else if (operationMode == 22)
                                AppendLogLine("Service Provider: yandex");
                            else if (operationMode == 23)
                                AppendLogLine("Service Provider: mail.ru");
                            else if (operationMode == 24)
                                AppendLogLine("Service Provider: GMX");
                            else if (operationMode == 25)
                                AppendLogLine("Service Provider: Tutanota");
                            else if (operationMode == 26)
                                AppendLogLine("Service Provider: ProtonMail");
                            else if (operationMode == 27)
                                AppendLogLine("Service Provider: MBOX");
                            else if (operationMode == 28)
                                AppendLogLine("Service Provider: EML Files");
                            else if (operationMode == 29)
                                AppendLogLine("Service Provider: Yandex Mail");
                            else if (operationMode == 30)
                                AppendLogLine("Service Provider: NetEase Mail");
                            else if (operationMode == 31)
                                AppendLogLine("Service Provider: AOL Mail");
                            else if (operationMode == 32)
                                AppendLogLine("Service Provider: Sina Mail");
                            else if (operationMode == 33)
                                AppendLogLine("Service Provider: Zoho Mail");
                            else if (operationMode == 34)
                                AppendLogLine("Service Provider: Rediffmail");
                            else if (operationMode == 35)
                                AppendLogLine("Service Provider: GMX Mail");
                            else if (operationMode == 36)
                                AppendLogLine("Service Provider: FastMail");
                        }
                        catch { }
                            // Progress is updated with -1 before any worker is launched.
                            UpdateProgress(-1);
                        // The completion timestamp is taken now, at launch, with the same
                        // minute-resolution format as the start stamp.
                        string completeDateTime = DateTime.Now.ToString("MM-dd-yyyy-hh-mm-tt");
                        // The output folder to open later is built on the Desktop. A custom title
                        // is used as it stands, and the default title gets the timestamp, for
                        // example "<default> 03-04-2021-02-15-PM".
                        lastOpenedFolder = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                        if (defaultTitle != Resources.ResourceStrings.GetString(3192))
                            lastOpenedFolder += "\\" + defaultTitle;
                        else
                            lastOpenedFolder += "\\" + defaultTitle + " " + completeDateTime;
                        // These ten modes run through scanWorker, not a new thread. For them the
                        // destination box holds a title rather than a path, and destinationKind is
                        // not checked.
                        if (operationMode == 13 || operationMode == 14
                            || operationMode == 29 || operationMode == 30
                            || operationMode == 31 || operationMode == 32
                            || operationMode == 33 || operationMode == 34
                            || operationMode == 35 || operationMode == 36)
                        {
                            // A separate stamp is taken here. When the minute changes between the
                            // two calls, it can differ from the one used in lastOpenedFolder.
                            string currentDateTime = DateTime.Now.ToString("MM-dd-yyyy-hh-mm-tt");
                            if (defaultTitle != Resources.ResourceStrings.GetString(3192))
                                destinationTextBox.Text = defaultTitle;
                            else
                                destinationTextBox.Text = defaultTitle + " " + currentDateTime;
                            // Putting the 3083 text on the button makes the next click take the
                            // stop-confirmation branch above.
                            actionButton.Text = Resources.ResourceStrings.GetString(3083);
                            userNameTextBox.Enabled = false;
                            passwordTextBox.Enabled = false;
                            // Client is cleared so the background run does not reuse a client from
                            // an earlier run.
                            Client = null;
                            try
                            {
                                // Trims the credentials in place before the background run reads
                                // them. Any failure here is ignored and the run still starts.
                                userNameTextBox.Text = userNameTextBox.Text.Trim();
                                passwordTextBox.Text = passwordTextBox.Text.Trim();
                            }
                            catch { }
                            // RunWorkerAsync throws if scanWorker is still busy, and the outer
                            // catch shows that exception.
                            scanWorker.RunWorkerAsync();
                        }
                        else
                        {
                            // Every other mode needs a destination path. A blank or
                            // whitespace-only entry resets the controls and warns.
                            if (destinationTextBox.Text.Trim() != String.Empty)
                            {
                                // destinationKind selects between two families of handlers,
                                // identified by resource strings 5633 and 5723. Each family
                                // supports its own set of modes.
                                if (destinationKind == Resources.ResourceStrings.GetString(5633))
                                {
                                    // The destination folder is created when it is missing, except
                                    // in mode 25, whose output goes under exportFileName instead.
                                    if (!Directory.Exists(destinationTextBox.Text) && operationMode != 25)
                                    {
                                        Directory.CreateDirectory(destinationTextBox.Text);
                                    }
                                    // Modes share handlers where they behave alike. For example,
                                    // 2, 3 and 11 all use RemoveDuplicatesPlain, and 15 to 19 all
                                    // use ProcessSourceFiles. A mode with no branch leaves
                                    // workerThread as it was before this click.
                                    if (operationMode == 2 || operationMode == 3)
                                    {
                                        workerThread = new Thread(new ThreadStart(RemoveDuplicatesPlain));
                                    }
                                    else if (operationMode == 1)
                                    {
                                        workerThread = new Thread(new ThreadStart(RemoveDuplicates));
                                    }
                                    else if (operationMode == 4)
                                    {
                                        workerThread = new Thread(new ThreadStart(ExtractMboxesWithNotice));
                                    }
                                    else if (operationMode == 5)
                                    {
                                        workerThread = new Thread(new ThreadStart(ExtractMboxToFoldersDeep));
                                    }
                                    else if (operationMode == 6 || operationMode == 7)
                                    {
                                        workerThread = new Thread(new ThreadStart(ExtractMboxToFoldersShallow));
                                    }
                                    else if (operationMode == 8)
                                    {
                                        workerThread = new Thread(new ThreadStart(RemoveDuplicatesWithReport));
                                    }
                                    else if (operationMode == 9)
                                    {
                                        workerThread = new Thread(new ThreadStart(ExtractMboxesPlain));
                                    }
                                    else if (operationMode == 10)
                                    {
                                        workerThread = new Thread(new ThreadStart(ExtractMboxesAlt));
                                    }
                                    else if (operationMode == 11)
                                    {
                                        workerThread = new Thread(new ThreadStart(RemoveDuplicatesPlain));
                                    }
                                    else if (operationMode == 12)
                                    {
                                        workerThread = new Thread(new ThreadStart(RemoveDuplicatesCompact));
                                    }
                                    else if (operationMode == 15 || operationMode == 16
                                        || operationMode == 17 || operationMode == 18
                                        || operationMode == 19)
                                    {
                                        workerThread = new Thread(new ThreadStart(ProcessSourceFiles));
                                    }
                                    else if (operationMode == 20)
                                    {
                                        workerThread = new Thread(new ThreadStart(RemoveDuplicatesKeepingList));
                                    }
                                    else if (operationMode == 23)
                                    {
                                        // For mode 23 the final .pst path is
                                        // destination\<stamp>.pst, using the date format held in
                                        // resource string 5650. The worker then writes its
                                        // intermediate files into a tempBoxfiles subfolder, which
                                        // becomes the new destination.
                                        completeDateTime = DateTime.Now.ToString(Resources.ResourceStrings.GetString(5650));
                                        exportFolder = destinationTextBox.Text;
                                        exportFolder = exportFolder + @"\" + completeDateTime + @".pst";
                                        destinationTextBox.Text = destinationTextBox.Text + @"\tempBoxfiles";
                                        Directory.CreateDirectory(destinationTextBox.Text);
                                        workerThread = new Thread(new ThreadStart(ConvertToDatedPst));
                                    }
                                    else if (operationMode == 24)
                                    {
                                        workerThread = new Thread(new ThreadStart(RemoveDuplicatesDetailed));
                                    }
                                    else if (operationMode == 25 || operationMode == 26)
                                    {
                                        // The file-name pattern box is locked here as well,
                                        // because the name for this mode is fixed below.
                                        FileNamePatternComboBox.Enabled = false;
                                        // Creates exportFileName when it is missing. A failure is
                                        // ignored, and File.Create below then throws into the
                                        // outer catch.
                                        if (Directory.Exists(exportFileName) == false)
                                        {
                                            try
                                            {
                                                Directory.CreateDirectory(exportFileName);
                                            }
                                            catch { }
                                        }
                                        string currentDateTime = runStartTime;
                                        // Creates an empty file named resource 5695 plus the start
                                        // stamp. Alongside it, a folder with the same base name
                                        // plus the resource 5714 suffix and a trailing backslash
                                        // becomes the destination for the worker.
                                        CurrentOutputFile = exportFileName + @"\" + Resources.ResourceStrings.GetString(5695) + currentDateTime;
                                        FileStream fs = File.Create(CurrentOutputFile);
                                        fs.Close();
                                        CurrentOutputFile = exportFileName + "\\" + Resources.ResourceStrings.GetString(5695) + currentDateTime + Resources.ResourceStrings.GetString(5714) + "\\";
                                        Directory.CreateDirectory(CurrentOutputFile);
                                        destinationTextBox.Text = CurrentOutputFile;
                                        workerThread = new Thread(new ThreadStart(ExtractMboxesToStorage));
                                    }
                                    else if (operationMode == 27)
                                    {
                                        workerThread = new Thread(new ThreadStart(RemoveDuplicatesOpenFolder));
                                    }
                                    else if (operationMode == 28)
                                    {
                                        workerThread = new Thread(new ThreadStart(RemoveDuplicatesAndCleanUp));
                                    }
                                    // The controls are locked, and the button switched to the stop
                                    // text, only when a thread is assigned.
                                    if (workerThread != null)
                                    {
                                        actionButton.Text = Resources.ResourceStrings.GetString(3083);
                                        browseButton.Enabled = false;
                                        FileNamePatternComboBox.Enabled = false;
                                        operationModeCombo.Enabled = false;
                                    }
                                    // Start runs outside the null check, so any exception it
                                    // raises goes to the outer catch.
                                    workerThread.Start();
                                }
                                else if (destinationKind == Resources.ResourceStrings.GetString(5723))
                                {
                                    // The second destination kind handles only mode 0, which uses
                                    // ConvertMboxFiles, and mode 22, which uses
                                    // ExtractMboxToFoldersDeep.
                                    if (operationMode == 0)
                                        workerThread = new Thread(new ThreadStart(ConvertMboxFiles));
                                    else if (operationMode == 22)
                                        workerThread = new Thread(new ThreadStart(ExtractMboxToFoldersDeep));
                                    // Unlike the first family, this path leaves browseButton
                                    // enabled while the run is in progress.
                                    if (workerThread != null)
                                    {
                                        actionButton.Text = Resources.ResourceStrings.GetString(3083);
                                        FileNamePatternComboBox.Enabled = false;
                                        operationModeCombo.Enabled = false;
                                    }
                                    workerThread.Start();
                                }
                            }
                            else
                            {
                                // The controls are reset before the warning, so the form is back
                                // in its idle state when the user corrects the path.
                                ResetControls();
                                string warningString = "Enter the destination directory path.";
                                MessageBoxButtons messageBoxButtons = MessageBoxButtons.OK;
                                MessageBox.Show(warningString, messageCaption, messageBoxButtons, MessageBoxIcon.Exclamation);
                                return;
                            }
                        }
                    }
                }
                catch (Exception ee)
                {
                         // Any exception from starting or stopping a run is shown in full,
                         // including its stack trace. The user stays on the same page.
                         System.Windows.Forms.MessageBox.Show(ee.ToString());
                }
                // Runs and stop requests never advance the wizard, because currentPage is left
                // unchanged.
                return;
            }
            // Advancing happens only after the checks above let the click through. ApplyState then
            // sets up the controls for the new page number.
            currentPage++;
            ApplyState(currentPage);
            if (currentPage == 3)
            {
                // Entering page 3 clears the cancel flag and every tree node and account name from
                // any earlier visit, so the new scan starts empty.
                cancelRequested = false;
                if (lastSelectedNode != null) lastSelectedNode.Nodes.Clear();
                if (resultTree != null) resultTree.Nodes.Clear();
                AccountNames.Clear();
                filesGroup.Visible = true;
                cancelButton.Visible = true;
                // RunWorkerAsync throws InvalidOperationException if exportWorker is still running
                // from an earlier visit.
                exportWorker.RunWorkerAsync();
            }
        }

        // Paths (Tag) of the checked folder nodes, as FillTree and ScanFolderTree store them.
        private List<string> GetCheckedPaths(TreeNodeCollection nodes)
        {
            // Walks the tree depth-first in pre-order, so a parent's path comes before the paths
            // of its checked descendants.
            List<string> paths = new List<string>();
            foreach (TreeNode node in nodes)
            {
                // A checked node without a Tag is skipped, but its children are still searched.
                if (node.Checked && node.Tag != null)
                {
                    paths.Add(node.Tag.ToString());
                }
                // Children are searched whatever the parent's check state, so a checked parent and
                // a checked child both appear in the list.
                paths.AddRange(GetCheckedPaths(node.Nodes));
            }
            return paths;
        }
    }
}
