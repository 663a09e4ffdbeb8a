/*
 * Puts each path in srcMboxFiles into a folder inside an Aspose.Email PST, then hands the file and
 * that folder to ReadFolderStructure. Separately, it packs a directory tree into an archive that
 * it writes byte by byte, storing each file's bytes unchanged. ConvertMboxFiles has two modes,
 * chosen by pstPerFolderCheck: either one PST at the destination path, or a new PST in the
 * destination directory each time a folder name taken from the source path changes. Both methods
 * use form state such as destinationTextBox, strSourceDirectory, stopRequested and
 * ShortFolderPath, and they log per-item failures through AppendLogLine instead of stopping.
 * CreateZipArchive makes two passes over one entry list, and the second pass points back to
 * offsets gathered in the first.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;
using System.Text;
using System.Security.Cryptography;

// Mbox & Pst Analyzer by Aspose
using Aspose.Email.Storage.Pst;
// Folder Structure for Pst
using Aspose.Email.Storage.Mbox;
// Folder Structure for MBox
using System.Dynamic;
using Microsoft.Identity.Client;
using System.Security.Authentication;
using Resources;

namespace MSGDuplicatesRemover
{
    public partial class MainWindow : Form
    {
        /// <summary>
        /// Runs the whole conversion and then reports the result. strSourceDirectory,
        /// strSearchFolderName, strLastSearchFolderName and nLastIndexOfSourceDirectory carry over
        /// from one file to the next, so files are handled strictly in list order. Moving a file in
        /// the list can change which PST and which folder it lands in. An error on one file is
        /// logged and the loop goes on. An error outside the loop shows a message box and resets
        /// the controls.
        /// </summary>
        private void ConvertMboxFiles()
        {

            try
            {
                // Index in the current path just before the part that becomes PST subfolders; the
                // subfolder text starts one character after it.
                int nLastIndexOfSourceDirectory = -1;

                // The folder name taken from the current path in per-folder mode;
                // strLastSearchFolderName is the name the open PST was created for, and a
                // difference between the two opens a new PST.
                string strSearchFolderName = String.Empty;
                string strLastSearchFolderName = String.Empty;

                // The store being written. It is disposed and replaced whenever per-folder mode
                // switches to a new name, so only one PST is open at a time.
                PersonalStorage outPst = null;
                // PST 

                System.IO.DirectoryInfo outMBox;

                // Create Single pst file if the folder option is not checked
                if (!pstPerFolderCheck.Checked)
                {
                    // Single-PST mode: every source file goes into this one store, which takes the
                    // save dialog's file name as its display name.
                    outPst = PersonalStorage.Create(destinationTextBox.Text.Trim(), FileFormatVersion.Unicode);
                    outPst.Store.ChangeDisplayName(saveDialog.FileName);

                    nLastIndexOfSourceDirectory = strSourceDirectory.Length;
                }
                else
                {
                    // Per-folder mode only makes sure the destination directory exists; PST files
                    // are created inside it later, one per folder name.
                    outMBox = System.IO.Directory.CreateDirectory(destinationTextBox.Text.Trim());
                }

                // Counts consecutive files from the same directory; it is passed as the first
                // argument of ReadFolderStructure.
                int nFlagNamedFolder = 0;

                bool blnIsSearchFolder = false;
                string oldFolderName = String.Empty;

                for (int i = 0; i < srcMboxFiles.Count; i++)
                {
                    try
                    {
                        // Checked before each file, so a stop takes effect between files, and the
                        // open PST is still disposed after the loop.
                        if (stopRequested)
                            break;

                        try
                        {
                            // if no extension filter is given, take the source directory from the file path
                            if (ExtensionFilter.Length == 0)
                            {
                                // The search starts at index 3, so the first three characters are
                                // skipped. If resource string 5627 is first found at, say, index
                                // 12, strSourceDirectory becomes the first 12 characters and the
                                // subfolder text later starts at index 13.
                                int nLetterIndex = srcMboxFiles[i].ToString().IndexOf(ResourceStrings.GetString(5627), 3);

                                if (nLetterIndex != -1)
                                {
                                    string strSearchText = srcMboxFiles[i].ToString().Substring(0, nLetterIndex);
                                    strSourceDirectory = strSearchText;

                                    nLastIndexOfSourceDirectory = strSourceDirectory.Length;
                                }
                                else
                                {
                                    // With no match after index 3, only the first three characters
                                    // count as the source directory. A path shorter than three
                                    // characters makes IndexOf or Substring throw, and the empty
                                    // catch keeps the previous strSourceDirectory.
                                    strSourceDirectory = srcMboxFiles[i].ToString().Substring(0, 3);
                                    nLastIndexOfSourceDirectory = strSourceDirectory.Length;
                                }
                            }
                        }
                        catch
                        {
                        }

                        // Reset for each file. In per-folder mode every branch of the block below
                        // sets it back to true, so files in that mode always go under the PST
                        // root, and the predefined-folder branch runs only in single-PST mode.
                        blnIsSearchFolder = false;
                        string strDisplayName = String.Empty;

                        // If the folder option is checked, a pst file is created for each named folder
                        if (pstPerFolderCheck.Checked == true && blnIsSearchFolder == false)
                        {
                            nLastIndexOfSourceDirectory = strSourceDirectory.Length;

                            bool blnIsNamedFolder = false;
                            int nNamedFolderIndex = -1;

                            // Looks for resource string 28577 anywhere in the path, ignoring case.
                            // The path counts as a named folder only if resource string 5627
                            // follows that match.
                            nNamedFolderIndex = srcMboxFiles[i].ToString().IndexOf(ResourceStrings.GetString(28577), 0, StringComparison.CurrentCultureIgnoreCase);

                            if (nNamedFolderIndex != -1)
                            {
                                nNamedFolderIndex = srcMboxFiles[i].ToString().IndexOf(ResourceStrings.GetString(5627), nNamedFolderIndex, StringComparison.CurrentCultureIgnoreCase);
                            }

                            // No usable 28577 match: try resource string 28600, and if that is
                            // absent too, the name starts at the first 5627 after
                            // strSourceDirectory.
                            if (nNamedFolderIndex == -1)
                            {
                                nNamedFolderIndex = srcMboxFiles[i].ToString().IndexOf(ResourceStrings.GetString(28600), 0, StringComparison.CurrentCultureIgnoreCase);
                                if (nNamedFolderIndex == -1)
                                {
                                    nNamedFolderIndex = srcMboxFiles[i].ToString().IndexOf(ResourceStrings.GetString(5627), strSourceDirectory.Length, StringComparison.CurrentCultureIgnoreCase);
                                }
                                else
                                {
                                    nNamedFolderIndex = srcMboxFiles[i].ToString().IndexOf(ResourceStrings.GetString(5627), nNamedFolderIndex, StringComparison.CurrentCultureIgnoreCase);

                                    if (nNamedFolderIndex != -1)
                                    {
                                        // A second 5627 after the one that follows the 28600 match
                                        // means the path goes deeper, so the file is rooted at
                                        // that second position and only the text after it becomes
                                        // subfolders.
                                        int nExcessForwardSlashIndex = srcMboxFiles[i].ToString().IndexOf(ResourceStrings.GetString(5627), nNamedFolderIndex + 1, StringComparison.CurrentCultureIgnoreCase);
                                        if (nExcessForwardSlashIndex != -1)
                                        {
                                            blnIsSearchFolder = true;
                                            nLastIndexOfSourceDirectory = nExcessForwardSlashIndex;
                                        }
                                    }
                                }

                                // Steps past the matched character so the name starts right after
                                // it.
                                if (nNamedFolderIndex != -1)
                                {
                                    nNamedFolderIndex++;
                                }
                                else
                                {
                                    // No folder name found, create the pst file named after the source directory
                                    string strPstName = String.Empty;
                                    // No folder name could be found, so the PST is named after the
                                    // last backslash-separated part of strSourceDirectory. Without
                                    // a backslash strPstName stays empty, and the path is the
                                    // destination plus resource strings 5627 and 16046 alone.
                                    // strSearchFolderName keeps its previous value in this case.
                                    int nSourceNameIndex = strSourceDirectory.ToString().LastIndexOf('\\');
                                    if (nSourceNameIndex != -1)
                                    {
                                        strPstName = strSourceDirectory.ToString().Substring(nSourceNameIndex + 1);
                                    }

                                    // The previous store is disposed before another is created,
                                    // since outPst holds only one at a time.
                                    if (outPst != null)
                                        outPst.Dispose();

                                    outPst = PersonalStorage.Create(destinationTextBox.Text.Trim() + ResourceStrings.GetString(5627) + strPstName + ResourceStrings.GetString(16046), FileFormatVersion.Unicode);
                                    outPst.Store.ChangeDisplayName(saveDialog.FileName);
                                    nLastIndexOfSourceDirectory = strSourceDirectory.Length;
                                }

                            }
                            else
                            {
                                // Both the 28577 match and a following 5627 were found, so the
                                // name is read from after the match below.
                                blnIsNamedFolder = true;
                            }

                            if (nNamedFolderIndex != -1)
                            {
                                if (!blnIsNamedFolder)
                                {
                                    // The name runs from nNamedFolderIndex to the next 5627, or to
                                    // the end of the path if there is none; starting at 20 with
                                    // the next 5627 at 27 gives a 7-character name.
                                    int nNextDotMailIndex = srcMboxFiles[i].ToString().IndexOf(ResourceStrings.GetString(5627), nNamedFolderIndex);

                                    if (nNextDotMailIndex != -1)
                                    {
                                        strSearchFolderName = srcMboxFiles[i].ToString().Substring(nNamedFolderIndex, nNextDotMailIndex - nNamedFolderIndex);
                                    }
                                    else
                                    {
                                        strSearchFolderName = srcMboxFiles[i].ToString().Substring(nNamedFolderIndex, srcMboxFiles[i].ToString().Length - nNamedFolderIndex);
                                    }
                                }
                                else // Folder name is given after the named folder marker
                                {
                                    // Moves 8 characters past the match before searching; the name
                                    // is the text between the next 5627 and the one after it.
                                    nNamedFolderIndex += 8;

                                    int nFolderStartIndex = srcMboxFiles[i].ToString().IndexOf(ResourceStrings.GetString(5627), nNamedFolderIndex);
                                    if (nFolderStartIndex != -1)
                                    {
                                        nFolderStartIndex++;

                                        int nFolderEndIndex = srcMboxFiles[i].ToString().IndexOf(ResourceStrings.GetString(5627), nFolderStartIndex);
                                        if (nFolderEndIndex != -1)
                                        {
                                            // More path follows the name, so the file goes under
                                            // the PST root and the subfolder text begins after
                                            // nFolderEndIndex.
                                            blnIsSearchFolder = true;
                                            strSearchFolderName = srcMboxFiles[i].ToString().Substring(nFolderStartIndex, nFolderEndIndex - nFolderStartIndex);
                                            nLastIndexOfSourceDirectory = nFolderEndIndex;
                                        }
                                        else
                                        {
                                            // Nothing follows, so the rest of the path is the name
                                            // and nLastIndexOfSourceDirectory keeps the
                                            // source-directory length.
                                            strSearchFolderName = srcMboxFiles[i].ToString().Substring(nFolderStartIndex, srcMboxFiles[i].ToString().Length - nFolderStartIndex);
                                        }
                                    }
                                }
                            }

                            // A new folder name starts a new pst file
                            if (strLastSearchFolderName != strSearchFolderName && strSearchFolderName.Length > 0)
                            {
                                // A name that differs from the open PST's name closes that PST and
                                // opens a new one in the destination directory. An empty name
                                // never triggers this, and a repeat of the same name on the next
                                // file keeps writing to the open PST.
                                blnIsSearchFolder = true;

                                if (outPst != null)
                                    outPst.Dispose();

                                // Takes the whole destination text; only the joined path is
                                // trimmed.
                                string strPstPath = destinationTextBox.Text.Substring(0, destinationTextBox.Text.Length);
                                strPstPath = strPstPath + ResourceStrings.GetString(5627) + strSearchFolderName + ResourceStrings.GetString(16046);

                                outPst = PersonalStorage.Create(strPstPath.Trim(), FileFormatVersion.Unicode);
                                // The display name joins the save dialog's file name, resource
                                // string 13791 and the folder name.
                                strDisplayName = saveDialog.FileName + ResourceStrings.GetString(13791) + strSearchFolderName;
                                outPst.Store.ChangeDisplayName(strDisplayName);

                                // Remembered so that later files with the same name reuse this
                                // PST, and so the name can be cut out of their subfolder text
                                // below.
                                strLastSearchFolderName = strSearchFolderName;
                            }
                            else
                            {
                                blnIsSearchFolder = true;
                            }
                        }
                        // Folder Named pst creation finished


                        FolderInfo outPstFolder = null;
                        int nLastSlashInsrcDir = -1;
                        string strRSubDirectory = String.Empty;

                        // In per-folder mode the file goes under the PST root. If no PST has been
                        // created yet, outPst is null and the empty catch leaves outPstFolder
                        // null.
                        if (blnIsSearchFolder)
                        {
                            try
                            {
                                outPstFolder = outPst.RootFolder;
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            // Single-PST mode: each file goes under a top-level folder named after
                            // the last part of strSourceDirectory.
                            nLastSlashInsrcDir = strSourceDirectory.ToString().LastIndexOf('\\');

                            if (nLastSlashInsrcDir != -1)
                            {
                                int nFileNameIndex = srcMboxFiles[i].ToString().LastIndexOf('\\');
                                if (nFileNameIndex != -1)
                                {
                                    string strMboxFileName = srcMboxFiles[i].ToString().Substring(nFileNameIndex + 1);
                                    ShortFolderPath = srcMboxFiles[i].ToString().Substring(0, nFileNameIndex);

                                    // Keep only the last 40 characters of a long folder path
                                    string strShortPath = ShortFolderPath;
                                    // Keeps only the last 40 characters and adds resource string
                                    // 6165 in front; a 55-character directory loses its first 15
                                    // characters.
                                    if (strShortPath.Length > 40)
                                    {
                                        strShortPath = strShortPath.Remove(0, strShortPath.Length - 40);
                                        strShortPath = ResourceStrings.GetString(6165) + strShortPath;
                                    }
                                    ShortFolderPath = strShortPath;
                                }

                                // Text after the last backslash. A directory that ends in a
                                // backslash gives an empty name, which is replaced by resource
                                // string 28611.
                                strRSubDirectory = strSourceDirectory.ToString().Substring(nLastSlashInsrcDir + 1);

                                if (strRSubDirectory == string.Empty)
                                    strRSubDirectory = ResourceStrings.GetString(28611);

                                try
                                {
                                    // If creating the folder throws, the code falls back to the
                                    // existing predefined folder of type Unspecified, so the file
                                    // still gets a target.
                                    outPstFolder = outPst.CreatePredefinedFolder(strRSubDirectory, StandardIpmFolder.Unspecified);
                                }
                                catch
                                {
                                    outPstFolder = outPst.GetPredefinedFolder(StandardIpmFolder.Unspecified);
                                }
                            }
                            else
                            {
                                // strSourceDirectory has no backslash, so a folder named by
                                // resource string 23220 is created instead.
                                outPstFolder = outPst.CreatePredefinedFolder(ResourceStrings.GetString(23220), StandardIpmFolder.Unspecified);
                            }
                        }
                        //
                        // Create the sub folders, go to the specified folder

                        if (nLastIndexOfSourceDirectory == 3)
                            nLastIndexOfSourceDirectory = 2;

                        //->14.07.2018 Added the condition "nLastIndexOfSourceDirectory+1 < srcMboxFiles[i].ToString().Length"

                        if (nLastIndexOfSourceDirectory + 1 < srcMboxFiles[i].ToString().Length)
                        {
                            // The subfolder text starts one past nLastIndexOfSourceDirectory. The
                            // value 3 is lowered to 2 just above, so with a three-character source
                            // directory the text starts right after those characters, at index 3.
                            // The length check keeps Substring in range when the path ends at or
                            // before that point.
                            string strSubChildFolder = srcMboxFiles[i].ToString().Substring(nLastIndexOfSourceDirectory + 1);
                            if (blnIsSearchFolder)
                            {
                                try
                                {
                                    // Removes every occurrence of the current folder name followed
                                    // by 5627, so that name does not also become a subfolder
                                    // inside its own PST.
                                    strSubChildFolder = strSubChildFolder.Replace(strLastSearchFolderName + ResourceStrings.GetString(5627), "");
                                }
                                catch
                                {
                                }
                            }

                            // To get the source directory name upto last slash 
                            nLastSlashInsrcDir = strSourceDirectory.ToString().LastIndexOf('\\');

                            if (nLastSlashInsrcDir != -1)
                            {
                                // Same shortening of ShortFolderPath as above, repeated here so it
                                // is also set when the root-folder branch was taken.
                                int nFileNameIndex = srcMboxFiles[i].ToString().LastIndexOf('\\');
                                if (nFileNameIndex != -1)
                                {
                                    string strMboxFileName = srcMboxFiles[i].ToString().Substring(nFileNameIndex + 1);
                                    ShortFolderPath = srcMboxFiles[i].ToString().Substring(0, nFileNameIndex);

                                    // Keep only the last 40 characters of a long folder path
                                    string strShortPath = ShortFolderPath;
                                    if (strShortPath.Length > 40)
                                    {
                                        strShortPath = strShortPath.Remove(0, strShortPath.Length - 40);
                                        strShortPath = ResourceStrings.GetString(6165) + strShortPath;
                                    }
                                    ShortFolderPath = strShortPath;
                                }

                                // Starts at a value other than -1 so the loop runs at least once;
                                // each pass handles one backslash-separated part.
                                int nNextForwardSlashIndex = nLastSlashInsrcDir;
                                while (nNextForwardSlashIndex != -1)
                                {
                                    nNextForwardSlashIndex = strSubChildFolder.IndexOf('\\');
                                    // A leading backslash is dropped without creating a folder
                                    // with an empty name.
                                    if (nNextForwardSlashIndex == 0)
                                    {
                                        strSubChildFolder = strSubChildFolder.Remove(0, nNextForwardSlashIndex + 1);
                                    }
                                    else if (nNextForwardSlashIndex != -1)
                                    {
                                        // Each part before a backslash becomes the new target
                                        // folder: it is reused when GetSubFolder finds it and
                                        // added when it does not. For a\b\x.mbox, folders a and b
                                        // are walked or created, and the loop ends when only
                                        // x.mbox remains, because the last part has no backslash
                                        // and never becomes a folder.
                                        string strChildFolderName = strSubChildFolder.Substring(0, nNextForwardSlashIndex);
                                        FolderInfo FindSubFolder;
                                        FindSubFolder = outPstFolder.GetSubFolder(strChildFolderName);


                                        if (FindSubFolder == null)
                                            outPstFolder = outPstFolder.AddSubFolder(strChildFolderName);
                                        else
                                            outPstFolder = FindSubFolder;

                                        strSubChildFolder = strSubChildFolder.Remove(0, nNextForwardSlashIndex + 1);
                                    }
                                }
                            }
                        }
                        // Sub Folders Created

                        //
                        // Get Folder Name on the basis of fileName
                        string fileName = String.Empty;
                        // The directory part of the path drives nFlagNamedFolder. The first file
                        // gets 1, each next file from the same directory adds 1, and a new
                        // directory starts again at 1; three files in D1 and then one in D2 give
                        // 1, 2, 3, 1. A path without a backslash uses the loop index instead.
                        int nFileIndex = srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if (nFileIndex != -1)
                        {
                            fileName = srcMboxFiles[i].ToString().Substring(0, nFileIndex);
                            if ((fileName == oldFolderName) || oldFolderName.Length == 0)
                                nFlagNamedFolder += 1;
                            else
                                nFlagNamedFolder = 1;

                            oldFolderName = fileName;
                        }
                        else
                            nFlagNamedFolder = i;
                        //

                        ReadFolderStructure(nFlagNamedFolder, 0, outPstFolder, "", srcMboxFiles[i].ToString(), "", null, null, null);


                    }
                    catch (Exception ex)
                    {
                        // Any failure for this file, including one from ReadFolderStructure, is
                        // logged with the file path, and the loop continues with the next file.
                        AppendLogLine(srcMboxFiles[i] + ": " + ex.Message);
                    }
                } // for loop to read all mbx files of directory complete

                // Closes the last open PST; earlier ones were disposed when they were replaced.
                if (outPst != null)
                    outPst.Dispose();


                //Display message of Message
                string strMsg;
                // Chooses between two resource messages, depending on whether the run was stopped.
                if (stopRequested)
                    strMsg = ResourceStrings.GetString(25059);
                else
                    strMsg = ResourceStrings.GetString(25098);

                string strOutputSource = destinationTextBox.Text.Trim();

                // In per-folder mode the message names the destination directory with resource
                // string 28620 appended, since there is no single output file.
                if (pstPerFolderCheck.Checked == true)
                {
                    strOutputSource = strOutputSource.Substring(0, strOutputSource.Length);
                    strOutputSource = strOutputSource + ResourceStrings.GetString(28620);
                }


                strMsg += string.Concat(ResourceStrings.GetString(25167), strOutputSource);

                //End: Display message of Message

                try
                {
                    // Logging is wrapped in an empty catch so that a logging failure does not
                    // block the final dialogs or the opening of the output.
                    string strLogLine = ResourceStrings.GetString(25234) + destinationTextBox.Text.Trim();
                    AppendLogLine(strLogLine);

                    if (stopRequested)
                        AppendLogLine(ResourceStrings.GetString(25273));
                    else
                        AppendLogLine(ResourceStrings.GetString(25328));
                }
                catch
                {
                }

                string strOpenRemdUpsPst;//Open the output pst
                string strOutputDirectory = String.Empty;
                // The directory to open afterwards is the whole destination in per-folder mode, or
                // else the destination cut after its last backslash, so C:\out\all.pst gives
                // C:\out\. With no backslash it stays empty, Directory.Exists returns false, and
                // nothing is opened.
                int nOutputLastSlash = destinationTextBox.Text.LastIndexOf('\\');

                if (nOutputLastSlash != -1)
                {
                    if (pstPerFolderCheck.Checked == true)
                    {
                        strOutputDirectory = destinationTextBox.Text.Substring(0);
                    }
                    else
                    {
                        strOutputDirectory = destinationTextBox.Text.Substring(0);
                        strOutputDirectory = strOutputDirectory.Remove(nOutputLastSlash + 1);
                    }
                }

                // The controls are reset before the modal message boxes appear.
                ResetControls();

                DialogResult dialogResult = TopMostMessageBox.Show(strMsg, messageCaption);

                if (ShowFinalDialog == true)
                {
                    strMsg = ResourceStrings.GetString(26544);
                    DialogResult dr = TopMostMessageBox.Show(strMsg, messageCaption);
                }

                // This path is built from outputFolder, a field separate from destinationTextBox,
                // and the file is opened only if it exists.
                strOpenRemdUpsPst = outputFolder + ResourceStrings.GetString(3691);

                // Quotes keep a path with spaces as one argument to the program named by resource
                // string 25703.
                if (File.Exists(strOpenRemdUpsPst))
                    Process.Start(ResourceStrings.GetString(25703), "\"" + strOpenRemdUpsPst + "\"");

                if (Directory.Exists(strOutputDirectory))
                {
                    Process SourceHandle = Process.Start(ResourceStrings.GetString(25703), "\"" + strOutputDirectory + "\"");
                }

            } // try Block ends 
            catch (Exception exp)
            {

                // Errors outside the per-file loop, such as a failure to create the first PST or
                // the destination directory, end the run with a plain message box.
                System.Windows.Forms.MessageBox.Show(exp.Message);

                ResetControls();

            }

        } // ConvertMboxFiles Ends 

        /// <summary>
        /// Writes every file and directory under DirPath into outputZipFile: a local header plus
        /// the raw bytes for each entry, then a central directory, then the end records. The first
        /// loop records each header offset in pos and each dropped path in skipped. The second loop
        /// walks the same files array, skips those paths, and pairs the remaining entries with pos
        /// in order. Both loops must therefore see the same order and the same filter.
        /// </summary>
        private void CreateZipArchive(string DirPath, string outputZipFile)
        {
            try
            {
                List<Int64> pos = new List<Int64>();
                List<string> skipped = new List<string>();
                string DIRname = "";

                // Collects entries recursively with the pattern from resource string 28637;
                // GetFileSystemEntries returns directories as well as files.
                string[] files = Directory.GetFileSystemEntries(DirPath, ResourceStrings.GetString(28637), SearchOption.AllDirectories);

                // File.Create overwrites any existing file at outputZipFile.
                FileStream ofs = File.Create(outputZipFile);

                // The same first 10 bytes begin every local header.
                byte[] ld_fileheader = { 0x50, 0x4b, 0x03, 0x04, 0x2D, 0x00,             //Local File Header
                0x00, 0x08, 0x00, 0x00       };

                int i = 0;

                // Local file headers followed by the file data
                foreach (string entryPath in files)
                {
                    // Start of this entry; on failure the stream is cut back to this point so no
                    // partial entry remains.
                    Int64 ld_start = ofs.Position;
                    try
                    {
                        FileInfo pFile = new System.IO.FileInfo(entryPath);
                        string name = entryPath;                                //Name | ie complete path with name

                        // Removes DirPath plus one separator character, so DirPath C:\data and
                        // entry C:\data\a\b.txt give a\b.txt. DirPath is expected without a
                        // trailing separator, or the first character of each name is lost.
                        name = name.Remove(0, DirPath.Length + 1);       //Removing the absolute path of the seed directory

                        // Each occurrence of resource string 5627 in the name is replaced by
                        // resource string 22073, and the same string is appended to directory
                        // names below.
                        name = name.Replace(ResourceStrings.GetString(5627), ResourceStrings.GetString(22073));

                        //add Slashes to the End of a Dir name in a Zip File
                        if ((pFile.Attributes & FileAttributes.Directory) == FileAttributes.Directory)
                        {
                            name = name + ResourceStrings.GetString(22073);
                        }

                        i++;

                        //create local file header and write it on the archive
                        Int64 ld_rOff = ofs.Position;                   // relative offset of the local file header
                        // Offset of this local header, used later by the central directory; pos
                        // stays in the same order as the entries that were written.
                        pos.Add(ld_rOff);
                        ofs.Write(ld_fileheader, 0, 10);                 // local file header : 10 bytes 

                        try
                        {
                            // The same four fixed bytes are written for every entry in both
                            // headers, not taken from the file.
                            byte[] ld_dostime = { 0x23, 0x3E, 0xA7, 0x4C };
                            ofs.Write(ld_dostime, 0, 4);
                        }
                        catch (Exception exp)
                        {
                            DialogResult dialo = MessageBox.Show(exp.Message);

                        }

                        //Converting File to Bytes
                        //Check File is a Dir or not
                        string str = "";
                        int crc = 0;
                        try
                        {
                            // A regular file gets the CRC of its content, and a directory gets
                            // four zero bytes. The whole file is read into memory, so memory use
                            // grows with the largest file.
                            if ((pFile.Attributes & FileAttributes.Directory) != FileAttributes.Directory)
                            {
                                // Convert File to byte 

                                byte[] art = File.ReadAllBytes(entryPath);

                                //crc32

                                uint crc2 = Crc32.Compute(art);
                                byte[] cr = new byte[4];
                                // The CRC bytes are written lowest first, so 0x12345678 goes out
                                // as 78 56 34 12.
                                cr[3] = (byte)((crc2 >> 24) & 255);
                                cr[2] = (byte)((crc2 >> 16) & 255);
                                cr[1] = (byte)((crc2 >> 8) & 255);
                                cr[0] = (byte)((crc2) & 255);

                                ofs.Write(cr, 0, 4);
                                // crc now holds the file length in bytes, not the checksum, and
                                // that is the value lengForZip carries below; for directories it
                                // stays 0.
                                crc = art.Length;
                                str = Encoding.UTF8.GetString(art);
                            }
                            else
                            {
                                byte[] bytes = new byte[4];
                                byte[] ld_crc32 = bytes;
                                ofs.Write(ld_crc32, 0, 4);
                            }

                        }
                        catch { }

                        // Eight fixed 0xFF bytes go here; the length computed above is written
                        // only in the extra field after the name.
                        byte[] ld_siz12 = { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };
                        ofs.Write(ld_siz12, 0, 8);

                        string str1 = name;
                        // The name length is the UTF-8 byte count, written low byte first, so a
                        // 300-byte name writes 44 then 1. The ushort cast keeps only the low 16
                        // bits of any longer count.
                        ushort length = (ushort)Encoding.UTF8.GetByteCount(str1);
                        byte nameLengthLow = (byte)length;
                        ofs.WriteByte(nameLengthLow);
                        byte nameLengthHigh = (byte)((uint)length >> 8);
                        ofs.WriteByte(nameLengthHigh);

                        // extra field length
                        byte[] ld_achives = new byte[2] { 20, 0 };
                        // The declared extra length of 20 matches what follows the name: the
                        // 4-byte header plus four 4-byte fields.
                        ofs.Write(ld_achives, 0, 2);

                        byte[] bytes1 = Encoding.UTF8.GetBytes(str1);
                        ofs.Write(bytes1, 0, bytes1.Length);

                        //Zip64 extra field header
                        byte[] genralPur = new byte[4] { 0x01, 0x00, 0x10, 0x00 };
                        ofs.Write(genralPur, 0, 4);


                        //length of the file
                        byte[] lengForZip = new byte[4] { 0x00, 0x00, 0x00, 0x00 };
                        // The length is split into four little-endian bytes, so a 1000-byte file
                        // gives E8 03 00 00.
                        lengForZip[3] = (byte)((crc >> 24) & 255);
                        lengForZip[2] = (byte)((crc >> 16) & 255);
                        lengForZip[1] = (byte)((crc >> 8) & 255);
                        lengForZip[0] = (byte)((crc) & 255);

                        ofs.Write(lengForZip, 0, 4);

                        // ext Data
                        byte[] esz_update = new byte[4];
                        byte[] ext_data = esz_update;
                        //Writing the Extra Data


                        ofs.Write(ext_data, 0, 4);

                        // The length block and the zero block are written twice, so each 8-byte
                        // value in the extra field is the 32-bit length followed by four zero
                        // bytes.
                        ofs.Write(lengForZip, 0, 4);

                        ofs.Write(ext_data, 0, 4);

                        // file data
                        if ((pFile.Attributes & FileAttributes.Directory) != FileAttributes.Directory)
                        {
                            // The file is read again for its data; directories have no data.
                            byte[] fileData = File.ReadAllBytes(entryPath);
                            ofs.Write(fileData, 0, fileData.Length);
                        }
                    }
                    catch (Exception ex)
                    {
                        // drop the partial entry; the central directory leaves the file out too
                        ofs.SetLength(ld_start);
                        // Removes the offset recorded for this entry, if it got that far, so pos
                        // keeps one offset per written entry; skipped makes the central pass leave
                        // out the same path.
                        pos.Remove(ld_start);
                        skipped.Add(entryPath);
                        AppendLogLine(entryPath + ": " + ex.Message);
                    }
                }

                // central directory
                Int64 CsOffset = ofs.Position;
                // The same first 12 bytes begin every central directory header.
                byte[] cd_fileheader = { 0x50, 0x4b, 0x01, 0x02, 0x2D, 0x00, 0x0A, 0x00, 0x00, 0x08, 0x00, 0x00 };
                int nEntryIndex = 0;
                i = 0;

                foreach (string entryPath in files)
                {
                    // Entries dropped in the first pass are skipped here, so nEntryIndex keeps
                    // pointing at the matching offset in pos.
                    if (skipped.Contains(entryPath))
                        continue;
                    try
                    {
                        FileInfo pFile = new System.IO.FileInfo(entryPath);
                        string name = entryPath;

                        // The name is rebuilt exactly as in the first pass, so both headers carry
                        // the same name bytes.
                        name = name.Remove(0, DirPath.Length + 1);

                        name = name.Replace(ResourceStrings.GetString(5627), ResourceStrings.GetString(22073));

                        if ((pFile.Attributes & FileAttributes.Directory) == FileAttributes.Directory)
                            name = name + ResourceStrings.GetString(22073);

                        i++;

                        ofs.Write(cd_fileheader, 0, 12);

                        try
                        {
                            byte[] ld_dostime = { 0x23, 0x3E, 0xA7, 0x4C };
                            ofs.Write(ld_dostime, 0, 4);
                        }
                        catch (Exception exp)
                        {
                            DialogResult dialo = MessageBox.Show(exp.Message);

                        }

                        string str = "";
                        int crc = 0;
                        try
                        {
                            if ((pFile.Attributes & FileAttributes.Directory) != FileAttributes.Directory)
                            {
                                // The content is read and checksummed again, not carried over from
                                // the first pass.
                                byte[] art = File.ReadAllBytes(entryPath);

                                //crc32

                                uint crc2 = Crc32.Compute(art);
                                byte[] cr = new byte[4];
                                cr[3] = (byte)((crc2 >> 24) & 255);
                                cr[2] = (byte)((crc2 >> 16) & 255);
                                cr[1] = (byte)((crc2 >> 8) & 255);
                                cr[0] = (byte)((crc2) & 255);

                                ofs.Write(cr, 0, 4);
                                crc = art.Length;
                                str = Encoding.UTF8.GetString(art);
                            }
                            else
                            {
                                byte[] ld_crc32 = new byte[4];
                                ofs.Write(ld_crc32, 0, 4);
                            }
                        }
                        catch { }

                        byte[] ld_siz12 = { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };
                        ofs.Write(ld_siz12, 0, 8);

                        string str1 = name;
                        ushort length = (ushort)Encoding.UTF8.GetByteCount(str1);
                        byte nameLengthLow = (byte)length;
                        ofs.WriteByte(nameLengthLow);
                        byte nameLengthHigh = (byte)((uint)length >> 8);
                        ofs.WriteByte(nameLengthHigh);

                        // extra field length
                        byte[] ld_achives = new byte[2] { 28, 0 };
                        // The declared extra length of 28 covers the 4-byte header, four 4-byte
                        // fields and the 8-byte offset written after the name.
                        ofs.Write(ld_achives, 0, 2);

                        // comment length, disk number, internal and external attributes
                        byte[] cd_attributes = new byte[8];
                        ofs.Write(cd_attributes, 0, 8);

                        // Six fixed bytes, the same for files and directories alike.
                        byte[] cd_extAttributes = { 0xED, 0x41, 0xFF, 0xFF, 0xFF, 0xFF };
                        ofs.Write(cd_extAttributes, 0, 6);

                        byte[] bytes1 = Encoding.UTF8.GetBytes(str1);
                        ofs.Write(bytes1, 0, bytes1.Length);

                        //Zip64 extra field header
                        byte[] genralPur = new byte[4] { 0x01, 0x00, 0x18, 0x00 };
                        // The third byte is 0x18 here and 0x10 in the local header, matching 24
                        // and 16 bytes of data after these four bytes; the extra 8 bytes are the
                        // offset.
                        ofs.Write(genralPur, 0, 4);

                        byte[] lengForZip = new byte[4] { 0x00, 0x00, 0x00, 0x00 };
                        lengForZip[3] = (byte)((crc >> 24) & 255);
                        lengForZip[2] = (byte)((crc >> 16) & 255);
                        lengForZip[1] = (byte)((crc >> 8) & 255);
                        lengForZip[0] = (byte)((crc) & 255);

                        ofs.Write(lengForZip, 0, 4);

                        byte[] ext_data = new byte[4];

                        ofs.Write(ext_data, 0, 4);

                        ofs.Write(lengForZip, 0, 4);

                        ofs.Write(ext_data, 0, 4);


                        // Add Offset of the local file header

                        byte[] centralDir = new byte[8];
                        // The offset of the matching local header, as 8 little-endian bytes;
                        // pos[nEntryIndex] matches only because both loops walk the entries in the
                        // same order and skip the same dropped ones.
                        centralDir[7] = (byte)((pos[nEntryIndex] >> 56) & 0xFF);
                        centralDir[6] = (byte)((pos[nEntryIndex] >> 48) & 0xFF);
                        centralDir[5] = (byte)((pos[nEntryIndex] >> 40) & 0xFF);
                        centralDir[4] = (byte)((pos[nEntryIndex] >> 32) & 0xFF);
                        centralDir[3] = (byte)((pos[nEntryIndex] >> 24) & 0xFF);
                        centralDir[2] = (byte)((pos[nEntryIndex] >> 16) & 0xFF);
                        centralDir[1] = (byte)((pos[nEntryIndex] >> 8) & 0xFF);
                        centralDir[0] = (byte)((pos[nEntryIndex]) & 0xFF);

                        //Write to the file
                        ofs.Write(centralDir, 0, 8);

                        nEntryIndex++;
                    }
                    catch { }
                }
                // eof central directory

                //Zip64 end of central directory record
                Int64 endBe = ofs.Position;
                // endBe, taken just before this record, marks the end of the central directory; it
                // is used both for the directory size and in the locator below.
                byte[] ld_endLocFileHedSig = { 0x50, 0x4b, 0x06, 0x06, 
                0x2C, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x2D, 0x00, 0x0A, 0x00 };
                try
                {
                    ofs.Write(ld_endLocFileHedSig, 0, ld_endLocFileHedSig.Length);
                }
                catch { }

                // A shared zero buffer; later writes take 8, 4 or 3 bytes of it.
                byte[] ld_lcfile = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
                ofs.Write(ld_lcfile, 0, 8);

                ///Count entries
                byte[] ld_lpFileEnt = new byte[4] { 0x00, 0x00, 0x00, 0x00 };
                // The entry count is pos.Count, written as 4 little-endian bytes plus 4 zero bytes
                // to make an 8-byte value, and it is written twice. Entries that failed in the
                // first pass are not counted.
                ld_lpFileEnt[3] = (byte)((pos.Count >> 24) & 0xFF);
                ld_lpFileEnt[2] = (byte)((pos.Count >> 16) & 0xFF);
                ld_lpFileEnt[1] = (byte)((pos.Count >> 8) & 0xFF);
                ld_lpFileEnt[0] = (byte)((pos.Count >> 0) & 0xFF);
                ofs.Write(ld_lpFileEnt, 0, 4);

                ofs.Write(ld_lcfile, 0, 4);

                ofs.Write(ld_lpFileEnt, 0, 4);

                ofs.Write(ld_lcfile, 0, 4);

                // Size of the central directory

                byte[] ld_Sz_central_dir = new byte[8];
                // The central directory size is endBe minus CsOffset, so a directory starting at
                // 5000 with this record at 5620 gives 620.
                long sz_cDir = endBe - CsOffset;

                ld_Sz_central_dir[7] = (byte)((sz_cDir >> 56) & 0xFF);
                ld_Sz_central_dir[6] = (byte)((sz_cDir >> 48) & 0xFF);
                ld_Sz_central_dir[5] = (byte)((sz_cDir >> 40) & 0xFF);
                ld_Sz_central_dir[4] = (byte)((sz_cDir >> 32) & 0xFF);
                ld_Sz_central_dir[3] = (byte)((sz_cDir >> 24) & 0xFF);
                ld_Sz_central_dir[2] = (byte)((sz_cDir >> 16) & 0xFF);
                ld_Sz_central_dir[1] = (byte)((sz_cDir >> 8) & 0xFF);
                ld_Sz_central_dir[0] = (byte)((sz_cDir) & 0xFF);

                ofs.Write(ld_Sz_central_dir, 0, 8);

                // Offset of the central directory
                byte[] ld_Adr_Current = new byte[8];
                // Offset where the central directory starts, as 8 little-endian bytes.
                ld_Adr_Current[7] = (byte)((CsOffset >> 56) & 0xFF);
                ld_Adr_Current[6] = (byte)((CsOffset >> 48) & 0xFF);
                ld_Adr_Current[5] = (byte)((CsOffset >> 40) & 0xFF);
                ld_Adr_Current[4] = (byte)((CsOffset >> 32) & 0xFF);
                ld_Adr_Current[3] = (byte)((CsOffset >> 24) & 0xFF);
                ld_Adr_Current[2] = (byte)((CsOffset >> 16) & 0xFF);
                ld_Adr_Current[1] = (byte)((CsOffset >> 8) & 0xFF);
                ld_Adr_Current[0] = (byte)((CsOffset) & 0xFF);

                ofs.Write(ld_Adr_Current, 0, 8);

                //Zip64 end of central directory locator
                byte[] ld_EndSigBy = { 0x50, 0x4b, 0x06, 0x07 };
                try
                {
                    ofs.Write(ld_EndSigBy, 0, ld_EndSigBy.Length);
                }
                catch { }

                // Four zero bytes come before the 8-byte position of the record above, followed by
                // the single byte 1 and three zero bytes.
                ofs.Write(ld_lcfile, 0, 4);

                byte[] ld_MonOfLoc = new byte[8];
                ld_MonOfLoc[7] = (byte)((endBe >> 56) & 0xFF);
                ld_MonOfLoc[6] = (byte)((endBe >> 48) & 0xFF);
                ld_MonOfLoc[5] = (byte)((endBe >> 40) & 0xFF);
                ld_MonOfLoc[4] = (byte)((endBe >> 32) & 0xFF);
                ld_MonOfLoc[3] = (byte)((endBe >> 24) & 0xFF);
                ld_MonOfLoc[2] = (byte)((endBe >> 16) & 0xFF);
                ld_MonOfLoc[1] = (byte)((endBe >> 8) & 0xFF);
                ld_MonOfLoc[0] = (byte)((endBe) & 0xFF);

                ofs.Write(ld_MonOfLoc, 0, 8);


                byte[] ld_NxDisNumb = new byte[1] { 0x01 };
                ofs.WriteByte(ld_NxDisNumb[0]);

                ofs.Write(ld_lcfile, 0, 3);


                // The final record is this signature plus 18 fixed bytes, the same for every
                // archive whatever its entry count.
                byte[] ld_EndSigBy2 = { 0x50, 0x4b, 0x05, 0x06 };
                try{ ofs.Write(ld_EndSigBy2, 0, ld_EndSigBy2.Length); } catch { }// write signature

                byte[] ld_ffff = new byte[18]
                         {
                        0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF,
                        0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0x00, 0x00
                         };
                try{ofs.Write(ld_ffff, 0, ld_ffff.Length); } catch { }
                // Closing flushes any buffered writes to outputZipFile.
                ofs.Close();
            }
            catch (Exception ex)
            {
                // Errors outside the per-entry catch, such as an unreadable DirPath or a failed
                // File.Create, are logged with the archive path, and the method returns.
                AppendLogLine(outputZipFile + ": " + ex.Message);
            }
        }//End of Func CreateZipArchive
    }
}
