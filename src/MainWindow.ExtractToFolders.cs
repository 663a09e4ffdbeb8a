/*
 * Exports each selected mailbox file into a destination folder tree that mirrors the file's source
 * sub-folders, then shows a summary and opens the output. The same code also handles form closing,
 * the destination check box, the source browse dialog, cancel prompts and the folder tree. The two
 * extract methods walk srcMboxFiles in order. For each file they work out a source root and a
 * destination folder, keep a counter of files in the same parent folder, and pass the file to
 * ReadFolderStructure with a mode number; both stop early once stopRequested is set.
 * ScanFolderTree recurses through folders and adds each one it finds through resultTree.Invoke and
 * AddTreeNode, which leaves the new node in rootNode for the caller to tag; cancelRequested, set
 * by PromptCancelRequest, ends that scan.
 */
using System.Collections.Generic;
using System;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Resources;
using System.Security.Cryptography.X509Certificates;
using Microsoft.Win32;
using MailBee;
using MailBee.Mime;
using MailBee.ImapMail;
using System.Diagnostics;
using Aspose.Email.Storage;
using Aspose.Email.Storage.Mbox;
using Aspose.Email;
using Aspose.Email.Mapi;
using Resources;

namespace MSGDuplicatesRemover
{
    #region MAIN WINDOW

    public partial class MainWindow : Form
    {
        /// <summary>
        /// Walks srcMboxFiles in list order and exports each file through ReadFolderStructure, with
        /// mode 22 when operationMode is 22 and mode 4 otherwise. The destination for each file
        /// mirrors the folders between the source root and the file. A failure on one file is
        /// logged and the loop goes on. After the loop it releases mboxWriter, logs and shows a
        /// summary, resets the controls and opens the output folders.
        /// </summary>
        private void ExtractMboxToFoldersDeep()
        {
            try
            {
                // iSourceLen follows strSourceDirectory's length and sets where the file's
                // relative path starts; it is refreshed whenever strSourceDirectory is recomputed
                // below.
                int iSourceLen = strSourceDirectory.Length;
                // strPerviousPath and iSimilarityCounter persist across iterations so the counter
                // can number consecutive files that share a parent folder.
                String strPerviousPath = String.Empty;
                int iSimilarityCounter = 0;

                for (int i = 0; i < srcMboxFiles.Count; i++)
                {
                    try
                    {
                        // Checked once per file, so a stop takes effect between files rather than
                        // during one; the summary after the loop still runs.
                        if (stopRequested == true)
                            break;

                        try
                        {
                            // The source root is recomputed per file only when there is no
                            // extension filter. It becomes the path up to the first occurrence of
                            // resource string 5627 found from index 3 on, or the first three
                            // characters when there is none. With a filter, the existing
                            // strSourceDirectory is kept for every file; any exception here is
                            // ignored and the previous root stays.
                            if (ExtensionFilter.Length == 0)
                            {
                                int iPathSeparator_Reverser = srcMboxFiles[i].ToString().IndexOf(ResourceStrings.GetString(5627), 3);
                                if (iPathSeparator_Reverser != (-1))
                                {
                                    String strBuffer = srcMboxFiles[i].ToString().Substring(0, iPathSeparator_Reverser);
                                    strSourceDirectory = strBuffer;
                                    iSourceLen = strSourceDirectory.Length;
                                }
                                else
                                {
                                    strSourceDirectory = srcMboxFiles[i].ToString().Substring(0, 3);
                                    iSourceLen = strSourceDirectory.Length;
                                }
                            }

                        }
                        catch { }

                       
                        //GET Mailbox name
                        String strMailBoxName = String.Empty;
                        // The file name after the last backslash, without its extension, becomes
                        // strMailBoxName, and the parent folder becomes ShortFolderPath.
                        int pos = srcMboxFiles[i].ToString().LastIndexOf("\\");
                        if (pos != -1)
                        {
                            strMailBoxName = srcMboxFiles[i].ToString().Substring(pos + 1);

                            ShortFolderPath = srcMboxFiles[i].ToString().Substring(0, pos);
                            string tempstring = ShortFolderPath;

                            // A parent longer than 40 characters keeps only its last 40, prefixed
                            // with resource string 6165; e.g. a 52-character path loses its first
                            // 12 characters.
                            if (tempstring.Length > 40)
                            {
                                tempstring = tempstring.Remove(0, tempstring.Length - 40);
                                tempstring = ResourceStrings.GetString(6165) + tempstring;
                            }
                            ShortFolderPath = tempstring;

                            pos = strMailBoxName.ToString().LastIndexOf(".");
                            if (pos != -1)
                                strMailBoxName = strMailBoxName.ToString().Substring(0, pos);

                        }

                        //CREATE Export Bucket 
                        string strExportDestinationPath = String.Empty;
                        string strTemp = String.Empty;
                        // The last segment of the source root names a folder under the destination
                        // text box path, created if missing; e.g. root C:\Mail with destination
                        // D:\Out gives D:\Out\Mail. A creation failure is logged and the path is
                        // still used. A root with no backslash exports straight into the
                        // destination.
                        pos = strSourceDirectory.ToString().LastIndexOf("\\");
                        if (pos != -1)
                        {
                            strTemp = strSourceDirectory.ToString().Substring(pos + 1);
                            strExportDestinationPath = strTemp;
                            try
                            {
                                strExportDestinationPath = destinationTextBox.Text + "\\" + strExportDestinationPath;
                                if (!Directory.Exists(strExportDestinationPath))
                                {
                                    DirectoryInfo info = Directory.CreateDirectory(strExportDestinationPath);
                                }
                            }
                            catch (Exception ex)
                            {
                                AppendLogLine(strExportDestinationPath + ": " + ex.Message);
                            }
                        }
                        else
                            strExportDestinationPath = destinationTextBox.Text;

                        // A three-character root such as C:\ already ends in a backslash, so the
                        // length drops to 2 and the Substring below still starts at index 3, right
                        // after it.
                        if (iSourceLen == 3)
                            iSourceLen = 2;

                        //TRY TO INHERIT source sub-folders structure
                        //Also CREATE sub-folders structure within destination folder
                        if ((iSourceLen + 1) < srcMboxFiles[i].ToString().Length)
                        {
                            // The relative path after the root is split at each backslash; each
                            // folder segment is appended to the destination and created when
                            // absent. Example: root C:\Mail and file C:\Mail\Work\2020\inbox.mbox
                            // give Work\2020\inbox.mbox and the destination D:\Out\Mail\Work\2020.
                            String strRemainingPath = srcMboxFiles[i].ToString().Substring(iSourceLen + 1);
                            // pos is seeded from the root, so the loop runs only when the root
                            // contains a backslash. Inside, pos is reassigned to the next
                            // backslash in the remaining path, and the leftover file name ends the
                            // loop.
                            pos = strSourceDirectory.ToString().LastIndexOf("\\");
                            if (pos != -1)
                            {

                                while (pos != -1)
                                {
                                    pos = strRemainingPath.IndexOf("\\");
                                    if (pos != (-1))
                                    {
                                        string buckname = strRemainingPath.Substring(0, pos);
                                        if (Directory.Exists(strExportDestinationPath + "\\" + buckname))
                                            strExportDestinationPath = strExportDestinationPath + "\\" + buckname;
                                        else
                                        {
                                            strExportDestinationPath = strExportDestinationPath + "\\" + buckname;
                                            DirectoryInfo info = Directory.CreateDirectory(strExportDestinationPath);
                                        }
                                        strRemainingPath = strRemainingPath.Remove(0, pos + 1);
                                    }
                                }
                            }
                        }

                        String strPath = String.Empty;
                        // iSimilarityCounter numbers the files in a run that share one parent
                        // folder. The first file gets 1 because the previous path is empty,
                        // further files in the same folder get 2, 3 and so on, and a file in a
                        // different folder restarts at 1. A path without a backslash uses the loop
                        // index instead.
                        int lastSeparator = srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if (lastSeparator != -1)
                        {
                            strPath = srcMboxFiles[i].ToString().Substring(0, lastSeparator);
                            if ((strPath == strPerviousPath) || strPerviousPath.Length == 0)
                                iSimilarityCounter++;
                            else
                                iSimilarityCounter = 1;

                            strPerviousPath = strPath;
                        }
                        else
                        {
                            iSimilarityCounter = i;
                        }

                        // Hands the counter, the destination folder and the file path to
                        // ReadFolderStructure; mode 22 is passed through and any other
                        // operationMode becomes 4.
                        ReadFolderStructure(iSimilarityCounter, operationMode == 22 ? 22 : 4, null, strExportDestinationPath, srcMboxFiles[i].ToString(), "", null, null, null);

                    }
                    catch (Exception ex)
                    {
                        // Errors from one file are logged under that file's path, and the next
                        // file is processed.
                        AppendLogLine(srcMboxFiles[i] + ": " + ex.Message);
                    }
                }
                // mboxWriter is disposed and cleared once all files are processed, so a later run
                // starts without it.
                if (mboxWriter != null)
                {
                    mboxWriter.Dispose();
                    mboxWriter = null;
                }

                string strLogfileTextBox;

                // The message text depends on whether stopRequested is set and is then followed by
                // resource string 25167 and the trimmed destination path. The log gets a matching
                // pair of lines, and logging errors are ignored.
                if (stopRequested == true)
                    strLogfileTextBox = ResourceStrings.GetString(25059);
                else
                    strLogfileTextBox = ResourceStrings.GetString(25098);

                strLogfileTextBox = strLogfileTextBox + ResourceStrings.GetString(25167) + destinationTextBox.Text.Trim();

                try
                {
                    String strLogLine = ResourceStrings.GetString(25234) + destinationTextBox.Text.Trim();
                    AppendLogLine(strLogLine);

                    if (stopRequested == true)
                        AppendLogLine(ResourceStrings.GetString(25273));
                    else
                        AppendLogLine(ResourceStrings.GetString(25328));
                }
                catch
                {
                }

               

                // The destination is copied before ResetControls is called; the Directory.Exists
                // check and the folder opening below use this copy.
                String strExportDestination = destinationTextBox.Text;

                //clear all settings
                ResetControls();

               // The summary box comes first; a second box follows only when ShowFinalDialog is
               // set.
               DialogResult dlgh = TopMostMessageBox.Show(strLogfileTextBox, messageCaption);
                
                if (ShowFinalDialog == true)
                {
                    strLogfileTextBox = ResourceStrings.GetString(26544);
                    DialogResult dlg2 =  TopMostMessageBox.Show(strLogfileTextBox, messageCaption);
                }

                // If a file named by outputFolder plus resource string 3691 exists, it is opened
                // with the program named by resource string 25703; the destination folder is
                // opened the same way when it exists.
                String PSTPath = outputFolder + ResourceStrings.GetString(3691);

                if (File.Exists(PSTPath))
                {
                    System.Diagnostics.Process pstProcess = System.Diagnostics.Process.Start(ResourceStrings.GetString(25703), PSTPath);
                }
                if (Directory.Exists(strExportDestination))
                {
                    Process process = Process.Start(ResourceStrings.GetString(25703), strExportDestination);
                }

            }
            catch (Exception ex)
            {
                // Any error outside the per-file handling ends the method with a plain message box
                // showing the exception text.
                System.Windows.Forms.DialogResult dlgr = MessageBox.Show(ex.Message);
            }

        }


        /// <summary>
        /// Follows the same per-file steps as ExtractMboxToFoldersDeep, including the root,
        /// destination and counter logic. It differs in two ways: it calls ReadFolderStructure with
        /// mode 3 whatever operationMode holds, and it does not touch mboxWriter afterwards.
        /// </summary>
        private void ExtractMboxToFoldersShallow()
        {
            try
            {
                int iSourceLen = strSourceDirectory.Length;
                String strPerviousPath = String.Empty;
                int iSimilarityCounter = 0;

                for (int i = 0; i < srcMboxFiles.Count; i++)
                {
                    try
                    {
                        if (stopRequested == true)
                            break;

                        try
                        {
                            // Same root rule as the deep export: the root is recomputed per file
                            // only when ExtensionFilter is empty.
                            if (ExtensionFilter.Length == 0)
                            {
                                int iPathSeparator_Reverser = srcMboxFiles[i].ToString().IndexOf(ResourceStrings.GetString(5627), 3);
                                if (iPathSeparator_Reverser != (-1))
                                {
                                    String strBuffer = srcMboxFiles[i].ToString().Substring(0, iPathSeparator_Reverser);
                                    strSourceDirectory = strBuffer;
                                    iSourceLen = strSourceDirectory.Length;
                                }
                                else
                                {
                                    strSourceDirectory = srcMboxFiles[i].ToString().Substring(0, 3);
                                    iSourceLen = strSourceDirectory.Length;
                                }
                            }

                        }
                        catch { }


                        //GET Mailbox name
                        String strMailBoxName = String.Empty;
                        int pos = srcMboxFiles[i].ToString().LastIndexOf("\\");
                        if (pos != -1)
                        {
                            strMailBoxName = srcMboxFiles[i].ToString().Substring(pos + 1);

                            ShortFolderPath = srcMboxFiles[i].ToString().Substring(0, pos);
                            string tempstring = ShortFolderPath;

                            if (tempstring.Length > 40)
                            {
                                tempstring = tempstring.Remove(0, tempstring.Length - 40);
                                tempstring = ResourceStrings.GetString(6165) + tempstring;
                            }
                            ShortFolderPath = tempstring;

                            pos = strMailBoxName.ToString().LastIndexOf(".");
                            if (pos != -1)
                                strMailBoxName = strMailBoxName.ToString().Substring(0, pos);

                        }

                        //CREATE Export Bucket 
                        string strExportDestinationPath = String.Empty;
                        string strTemp = String.Empty;
                        pos = strSourceDirectory.ToString().LastIndexOf("\\");
                        if (pos != -1)
                        {
                            strTemp = strSourceDirectory.ToString().Substring(pos + 1);
                            strExportDestinationPath = strTemp;
                            try
                            {
                                strExportDestinationPath = destinationTextBox.Text + "\\" + strExportDestinationPath;
                                if (!Directory.Exists(strExportDestinationPath))
                                {
                                    DirectoryInfo info = Directory.CreateDirectory(strExportDestinationPath);
                                }
                            }
                            catch (Exception ex)
                            {
                                AppendLogLine(strExportDestinationPath + ": " + ex.Message);
                            }
                        }
                        else
                            strExportDestinationPath = destinationTextBox.Text;

                        // A length of 3 becomes 2, so the relative path below still starts at
                        // index 3.
                        if (iSourceLen == 3)
                            iSourceLen = 2;

                        //TRY TO INHERIT source sub-folders structure
                        //Also CREATE sub-folders structure within destination folder
                        if ((iSourceLen + 1) < srcMboxFiles[i].ToString().Length)
                        {
                            String strRemainingPath = srcMboxFiles[i].ToString().Substring(iSourceLen + 1);
                            pos = strSourceDirectory.ToString().LastIndexOf("\\");
                            if (pos != -1)
                            {

                                while (pos != -1)
                                {
                                    pos = strRemainingPath.IndexOf("\\");
                                    if (pos != (-1))
                                    {
                                        string buckname = strRemainingPath.Substring(0, pos);
                                        if (Directory.Exists(strExportDestinationPath + "\\" + buckname))
                                            strExportDestinationPath = strExportDestinationPath + "\\" + buckname;
                                        else
                                        {
                                            strExportDestinationPath = strExportDestinationPath + "\\" + buckname;
                                            DirectoryInfo info = Directory.CreateDirectory(strExportDestinationPath);
                                        }
                                        strRemainingPath = strRemainingPath.Remove(0, pos + 1);
                                    }
                                }
                            }
                        }

                        String strPath = String.Empty;
                        int lastSeparator = srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if (lastSeparator != -1)
                        {
                            strPath = srcMboxFiles[i].ToString().Substring(0, lastSeparator);
                            // The first file and each further file in the same parent folder raise
                            // the counter; a new folder resets it to 1.
                            if ((strPath == strPerviousPath) || strPerviousPath.Length == 0)
                                iSimilarityCounter++;
                            else
                                iSimilarityCounter = 1;

                            strPerviousPath = strPath;
                        }
                        else
                        {
                            iSimilarityCounter = i;
                        }
                        // Mode 3 is fixed here, unlike the deep export.
                        ReadFolderStructure(iSimilarityCounter, 3, null, strExportDestinationPath, srcMboxFiles[i].ToString(), "", null, null,null);

                    }
                    catch (Exception ex)
                    {
                        AppendLogLine(srcMboxFiles[i] + ": " + ex.Message);
                    }
                }


                string strLogfileTextBox;

                if (stopRequested == true)
                    strLogfileTextBox = ResourceStrings.GetString(25059);
                else
                    strLogfileTextBox = ResourceStrings.GetString(25098);

                strLogfileTextBox = strLogfileTextBox + ResourceStrings.GetString(25167) + destinationTextBox.Text.Trim();

                try
                {
                    String strLogLine = ResourceStrings.GetString(25234) + destinationTextBox.Text.Trim();
                    AppendLogLine(strLogLine);

                    if (stopRequested == true)
                        AppendLogLine(ResourceStrings.GetString(25273));
                    else
                        AppendLogLine(ResourceStrings.GetString(25328));
                }
                catch
                {
                }

                // Copied before ResetControls, as in the deep export, for the folder check and
                // opening below.
                String strExportDestination = destinationTextBox.Text;

                //clear all settings
                ResetControls();

                DialogResult dlg1 = TopMostMessageBox.Show(strLogfileTextBox, messageCaption);

                if (ShowFinalDialog == true)
                {
                    strLogfileTextBox = ResourceStrings.GetString(26544);
                   DialogResult dlg2 = TopMostMessageBox.Show(strLogfileTextBox, messageCaption);
                }

                String PSTPath = outputFolder + ResourceStrings.GetString(3691);

                if (File.Exists(PSTPath))
                {
                    System.Diagnostics.Process pstProcess = System.Diagnostics.Process.Start(ResourceStrings.GetString(25703), PSTPath);
                }
                if (Directory.Exists(strExportDestination))
                    System.Diagnostics.Process.Start(ResourceStrings.GetString(25703), strExportDestination);

            }
            catch (Exception ex)
            {
                System.Windows.Forms.DialogResult dlgr = MessageBox.Show(ex.Message);
            }

        }


        /// <summary>
        /// Returns the text before the last occurrence of resource string 5627, dropping that
        /// string and what follows it, or the input unchanged when it does not occur.
        /// </summary>
        private string TrimLastSegment(string strMessageStoreName)
        {
            string strResult;
            int iPos = strMessageStoreName.LastIndexOf(ResourceStrings.GetString(5627));
            if (iPos != (-1))
                strResult = strMessageStoreName.Substring(0, iPos);
            else
                strResult = strMessageStoreName;
            return strResult;
        }



        /// <summary>
        /// Handles form closing. While workerThread is alive, the close is cancelled after a
        /// warning. Otherwise the user is asked to confirm: Yes removes the scratch folder and
        /// kills the process, and No cancels the close. Errors at either stage are ignored.
        /// </summary>
        private void ConfirmClose(object sender, FormClosingEventArgs e)
        {
            try
            {

                try
                {
                    if (workerThread != null)
                    {
                        if (workerThread.IsAlive)
                        {
                            string strMessageText = ResourceStrings.GetString(33829);
                            MessageBoxButtons btns = MessageBoxButtons.OK;
                            // The worker is suspended while the warning box is open and resumed
                            // right after it, then the close is cancelled.
                            if (workerThread != null)
                                workerThread.Suspend();
                            DialogResult dr = MessageBox.Show(strMessageText, messageCaption, btns, MessageBoxIcon.Warning);
                            if (workerThread != null)
                                workerThread.Resume();
                            e.Cancel = true;
                            return;

                        }
                    }
                }
                catch
                {

                }
                string strMessageNote = ResourceStrings.GetString(34005);
                MessageBoxButtons buttons = MessageBoxButtons.YesNo;
                DialogResult result = MessageBox.Show(strMessageNote, messageCaption, buttons, MessageBoxIcon.Question);

                if (result == DialogResult.Yes)
                {
                    try
                    {
                        // The IMAP scratch folder is deleted with all its contents; a failure such
                        // as a missing folder is ignored, so the exit still happens.
                        Directory.Delete(imapScratchFolder, true);
                    }
                    catch { }

                    // Killing the current process ends it at once, so the closing sequence does
                    // not return to the form.
                    System.Diagnostics.Process.GetCurrentProcess().Kill();
                }
                else
                {
                    e.Cancel = true;
                }




            }
            catch
            {

            }


        }

        /// <summary>
        /// Empty handler: the event it receives has no effect, as with the two handlers below.
        /// </summary>
        private void HandleIgnoredEvent(Object sender, EventArgs e)
        {

        }

        private void HandleNoopLoad(object sender, EventArgs e)
        {

        }

        private void HandleNoopShown(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Acts only while desktopCheckBox is visible. When checked, the destination becomes the
        /// parent of strSourceDirectory, e.g. D:\Mail\Archive gives D:\Mail, and browsing is
        /// disabled. When unchecked, the destination becomes a folder named after defaultTitle on
        /// the desktop and browsing is enabled. Both branches set destinationKind to resource
        /// string 5633.
        /// </summary>
        private void UpdateDestinationFromCheckBox(object sender, EventArgs e)
        {
            if (desktopCheckBox.Visible == true)
            {
                if (desktopCheckBox.Checked == true)
                {
                    int LastDirSlash = strSourceDirectory.ToString().LastIndexOf('\\');
                    if (LastDirSlash != (-1))
                    {
                        destinationTextBox.Text = strSourceDirectory.Substring(0, LastDirSlash);

                    }
                    else
                        destinationTextBox.Text = strSourceDirectory;

                    destinationKind = ResourceStrings.GetString(5633);
                    browseButton.Enabled = false;
                }
                else
                {
                    string processStartTime = DateTime.Now.ToString(ResourceStrings.GetString(3720));
                    //get desktop folder path
                    String strDesktopFolder = Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);

                    // When defaultTitle equals resource string 3192, resource string 5630 and the
                    // current time, formatted with resource string 3720, are appended to the
                    // folder name.
                    if (defaultTitle != ResourceStrings.GetString(3192))
                        strDesktopFolder = strDesktopFolder + ResourceStrings.GetString(5627) + defaultTitle;
                    else
                        strDesktopFolder = strDesktopFolder + ResourceStrings.GetString(5627) + defaultTitle + ResourceStrings.GetString(5630) + processStartTime;

                    //set Export path to use as MBOX store
                    destinationTextBox.Text = strDesktopFolder;


                    destinationKind = ResourceStrings.GetString(5633);
                    browseButton.Enabled = true;


                }
            }
        }

        /// <summary>
        /// If the program at the path in resource string 34046 exists, it is started with
        /// registryKeyPath as its argument. The calling thread waits until that program exits; then
        /// the settings are reloaded and InitializeDefaults runs. Any exception is ignored.
        /// </summary>
        private void RunExternalToolAndRefresh(object sender, EventArgs e)
        {
            try
            {
                Process process = null;

                if (File.Exists(ResourceStrings.GetString(34046)))
                {
                    process = System.Diagnostics.Process.Start(ResourceStrings.GetString(34046), registryKeyPath);
                    process.WaitForExit();
                    LoadSettings();

                    bool blnRes = InitializeDefaults();
                }
            }
            catch
            {
            }


        }

        /// <summary>
        /// Starts the target named by resource string 6066 through a ProcessStartInfo that holds
        /// only that name.
        /// </summary>
        private void OpenHelpLink(object sender, EventArgs e)
        {
            System.Diagnostics.ProcessStartInfo proc = new ProcessStartInfo(ResourceStrings.GetString(6066));
            Process proc1 = System.Diagnostics.Process.Start(proc);

        }

        /// <summary>
        /// Shows fileDialog, and Cancel changes nothing. Otherwise filesSelected is set, and
        /// pathBox receives the folder of the first chosen file after platform separators are
        /// mapped to backslashes. Any exception hides filesGroup.
        /// </summary>
        private void BrowseSourceFiles(object sender, EventArgs e)
        {
            try
            {
                DialogResult res = fileDialog.ShowDialog();

                if ((res == DialogResult.Cancel))
                {
                }
                else
                {
                    filesSelected = true;
                    String[] strArray = Array.ConvertAll(fileDialog.FileNames, f => f.Replace(Path.DirectorySeparatorChar, '\\'));
                    int iCount = strArray.Length;
                    if (iCount > 0)
                    {
                        int iPos = strArray[0].ToString().LastIndexOf("\\");
                        if (iPos != (-1))
                        {
                            String strNewVal = strArray[0].Substring(0, iPos);
                            pathBox.Text = strNewVal;
                        }
                    }

                }

            }
            catch
            {
                filesGroup.Visible = false;
            }
        }





        /// <summary>
        /// Sets cancelRequested from a Yes/No prompt: Yes sets it and No clears it. ScanFolderTree
        /// checks the flag before each folder and file.
        /// </summary>
        private void PromptCancelRequest(object sender, EventArgs e)
        {
            String strMessage = ResourceStrings.GetString(3092);
            MessageBoxButtons btns = MessageBoxButtons.YesNo;
            DialogResult res = MessageBox.Show(strMessage, messageCaption, btns, MessageBoxIcon.Question);
            if (res == DialogResult.Yes)
                cancelRequested = true;
            else
                cancelRequested = false;
        }

        /// <summary>
        /// Adds a node labelled and keyed by strSource. When the tree is empty it becomes the
        /// top-level node and treeNodes is not used; otherwise it goes under treeNodes. Both
        /// branches store the new node in rootNode, which ScanFolderTree reads right after the
        /// call. The whole tree is expanded after each add.
        /// </summary>
        public void AddTreeNode(System.Windows.Forms.TreeNode treeNodes,string strSource, int iImage, int yImage)
        {
            loginLabel.Text = strSource + ResourceStrings.GetString(34071);

            // The first node is also selected, and the tree gets focus.
            if (resultTree.Nodes.Count == 0)
            {
                rootNode = resultTree.Nodes.Add(strSource, strSource, iImage, yImage);
                resultTree.SelectedNode = resultTree.Nodes[0];
                resultTree.Focus();
            }
            else
            {
                rootNode = treeNodes.Nodes.Add(strSource, strSource, iImage, yImage);
            }

            resultTree.ExpandAll();
        }

        /// <summary>
        /// Populate folders tree
        /// </summary>
        /// <param name="strPath">
        /// string that defines either a drive path or a hard disk partition path</param>
        /// <param name="node"></param>
        private void ScanFolderTree(string strPath, System.Windows.Forms.TreeNode node)
        {
            // Recursively lists under node each sub-folder of strPath whose tree holds at least
            // one file ending in resource string 31244, compared in lower case. The label shows
            // the folder name and the number of such files directly inside it, which is 0 when the
            // matches are only deeper. An error on one folder skips it, and an error listing
            // strPath ends the call.
            try
            {
                string dir = string.Empty;
                dir = string.Empty;

                // Only direct sub-folders matching the pattern in resource string 6172 are visited
                // here; deeper levels come from the recursion.
                string[] Dirs = Directory.GetDirectories(strPath, ResourceStrings.GetString(6172), SearchOption.TopDirectoryOnly);

                for (int i = 0; i < Dirs.Length; i++)
                {
                    if (cancelRequested == true)
                        break;

                    dir = Dirs[i].Replace(Path.DirectorySeparatorChar, '\\');

                    String subdir = string.Empty;
                    int iPos = dir.ToString().LastIndexOf("\\");
                    if (iPos != (-1))
                    {
                        subdir = dir.ToString().Substring(iPos + 1);
                    }

                    try
                    {
                        string[] buckets;
                        // A full-depth search decides whether the folder is listed at all, and the
                        // first match ends that search.
                        buckets = Directory.GetFiles(dir, ResourceStrings.GetString(6172), SearchOption.AllDirectories);
                        if (buckets.Length > 0)
                        {
                            bool blnFileFound = false;
                            for (int j = 0; j < buckets.Length; j++)
                            {
                                if (cancelRequested == true)
                                    break;
                                string strfileName = buckets[j];
                                if (strfileName.ToLower().EndsWith(ResourceStrings.GetString(31244)))
                                {
                                    blnFileFound = true;
                                    break;
                                }
                            }

                            if (blnFileFound == true)
                            {
                                int iCount=0;

                              
                                // A second, top-level-only search counts just the matching files
                                // that sit directly in this folder.
                                buckets = Directory.GetFiles(dir, ResourceStrings.GetString(6172), SearchOption.TopDirectoryOnly);
                               

                                for (int j = 0; j < buckets.Length; j++)
                                {
                                    if (cancelRequested == true)
                                        break;
                                    string strfileName = buckets[j];
                                    if (strfileName.ToLower().EndsWith(ResourceStrings.GetString(31244)))
                                    {
                                        iCount = iCount + 1;
                                    }
                                }

                                string strSource = subdir + ResourceStrings.GetString(18167) + iCount + ResourceStrings.GetString(18172);

                                // Invoke runs AddTreeNode on the tree's thread and waits for it to
                                // finish, so rootNode holds the new node when the next line reads
                                // it.
                                resultTree.Invoke(new Add(AddTreeNode), node, strSource,2,2);

                                TreeNode newNode;
                                newNode = rootNode;
                                // The node's Tag keeps the folder path with resource string 5627
                                // appended; the folder is then scanned the same way, with the new
                                // node as parent.
                                newNode.Tag = dir + ResourceStrings.GetString(5627);
                                ScanFolderTree(dir, newNode);


                            }
                        }


                    }
                    catch
                    {
                    }
                }
            }
            catch
            {

            }


        }

    }
    #endregion

}
