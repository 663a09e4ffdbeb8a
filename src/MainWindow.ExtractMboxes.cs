/*
 * Walks the list srcMboxFiles in order, rebuilds each file's folder path under the folder typed in
 * destinationTextBox, and passes each file, its target folder and a running per-folder counter to
 * ReadFolderStructure. The four methods differ in the mode value they pass to ReadFolderStructure
 * (7, 8, 20 or 12). ExtractMboxesToStorage also adds a resource-string suffix to new folders and
 * points the shared mboxWriter field at an MboxrdStorageWriter for the current output file. Each
 * run reads and writes form fields shared with the rest of MainWindow (strSourceDirectory,
 * ShortFolderPath, CurrentOutputFile) and checks stopRequested before each file. After the loop
 * each method logs, resets the controls, shows a completion dialog and opens the debug report and
 * the destination folder in Explorer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Data;
using Microsoft.Win32;
using System.Security.Cryptography;
using System.Resources;
using Aspose.Email.Storage.Mbox;

namespace MSGDuplicatesRemover
{
    public partial class MainWindow : Form
    {
        /// <summary>
        /// Runs the whole batch with mode value 7. An error in one file is logged and that file is
        /// skipped. An error outside the per-file block ends the run with a plain message box, and
        /// ResetControls is then never reached.
        /// </summary>
        private void ExtractMboxesPlain() {
            try {
                // strlength is the length of the source root, used to cut each file's path down to
                // its part below that root. It starts from the current strSourceDirectory, so a
                // null root throws here and lands in the outer catch.
                int strlength = strSourceDirectory.Length;
                // dirName holds the previous file's folder so the counter can tell when the loop
                // moves to a new folder. Empty means no file has been seen yet.
                string dirName = string.Empty;
                int iSubfolderIndex = 0;
                // Files are handled strictly in list order. The per-folder counter only restarts
                // correctly if files from one folder sit next to each other in srcMboxFiles.
                for (int srcMboxIndex = 0; srcMboxIndex < srcMboxFiles.Count; srcMboxIndex++) {
                    try {
                        // stopRequested is checked once per file, so a stop takes effect before
                        // the next file starts, not partway through one. The else branch leaves
                        // the loop.
                        if (!stopRequested) {
                            try {
                                // With no extension filter, the root comes from each file's own
                                // path. IndexOf starts at position 3, past the leading drive spec,
                                // and looks for a second ":\". If one is found, everything before
                                // it becomes the root. Otherwise the first three characters become
                                // the root, e.g. "C:\" from "C:\Mail\a.mbox".
                                if (ExtensionFilter.Length == 0) {
                                    // A path shorter than three characters makes IndexOf or
                                    // Substring throw. The empty catch below swallows that, and
                                    // the root from the previous file stays in place.
                                    int val = srcMboxFiles[srcMboxIndex].ToString().IndexOf(":\\", 3);
                                    if (val != -1) {
                                        string temp = srcMboxFiles[srcMboxIndex].ToString().Substring(0, val);
                                        strSourceDirectory = temp;
                                        strlength = strSourceDirectory.Length;
                                    }
                                    else {
                                        strSourceDirectory = srcMboxFiles[srcMboxIndex].ToString().Substring(0, 3);
                                        strlength = strSourceDirectory.Length;
                                    }
                                }
                            }
                            catch { }
                            string acc_name = string.Empty;
                            // acc_name becomes the file name without its last extension, e.g.
                            // "Inbox" from "C:\Mail\Inbox.mbox". ShortFolderPath gets the folder
                            // that contains the file.
                            int index = srcMboxFiles[srcMboxIndex].ToString().LastIndexOf('\\');
                            if (index != -1) {
                                acc_name = srcMboxFiles[srcMboxIndex].ToString().Substring(index + 1);
                                ShortFolderPath = srcMboxFiles[srcMboxIndex].ToString().Substring(0, index);
                                string temp = ShortFolderPath;
                                // A folder path longer than 40 characters keeps only its last 40,
                                // with "..." in front. A 52-character path therefore becomes 43
                                // characters.
                                if (temp.Length > 40) {
                                    temp = temp.Remove(0, temp.Length - 40);
                                    temp = "..." + temp;
                                }
                                ShortFolderPath = temp;
                                // Only the last dot is cut, so "a.b.mbox" yields "a.b". A name
                                // without a dot stays whole.
                                index = acc_name.ToString().LastIndexOf('.');
                                if (index != -1)
                                    acc_name = acc_name.ToString().Substring(0, index);
                            }
                            string tempDestDir = string.Empty;
                            string subFolderName = string.Empty;
                            // The base target is the last segment of the source root, placed under
                            // destinationTextBox.Text. For a drive root like "C:\" that segment is
                            // empty, so the path ends in a separator and points at the destination
                            // folder itself.
                            index = strSourceDirectory.ToString().LastIndexOf('\\');
                            if (index != -1) {
                                subFolderName = strSourceDirectory.ToString().Substring(index + 1);
                                tempDestDir = subFolderName;
                                try {
                                    tempDestDir = destinationTextBox.Text.ToString() + '\\' + tempDestDir;
                                    // CreateDirectory also creates any missing parent folders. A
                                    // failure here is only logged, and the file still goes on with
                                    // the path as built.
                                    if (!Directory.Exists(tempDestDir)) {
                                        DirectoryInfo di = Directory.CreateDirectory(tempDestDir);
                                    }
                                }
                                catch (System.Exception ex) { AppendLogLine(tempDestDir + ": " + ex.Message); }
                            }
                            else {
                                // A root with no separator sends every file straight into the
                                // destination folder.
                                tempDestDir = destinationTextBox.Text.ToString();
                            }

                            // A three-character root such as "C:\" already ends with its
                            // separator. Dropping strlength to 2 makes the +1 below start right
                            // after "C:\" rather than one character later.
                            if (strlength == 3)
                                strlength = 2;
                            // Skips the folder walk when nothing follows the root in the file's
                            // path.
                            if ((strlength + 1) < srcMboxFiles[srcMboxIndex].ToString().Length) {
                                // garb is the file's path below the root. Example: root "C:\Mail"
                                // (length 7) and file "C:\Mail\Inbox\Sub\a.mbox" give
                                // Substring(8), which is "Inbox\Sub\a.mbox".
                                string garb = srcMboxFiles[srcMboxIndex].ToString().Substring(strlength + 1);
                                index = strSourceDirectory.ToString().LastIndexOf('\\');
                                // The walk only runs when the root contains a separator. From here
                                // on, index serves as the loop variable.
                                if (index != -1) {
                                    // Each pass takes the first folder name off garb, appends it
                                    // to tempDestDir and creates that folder if it is missing.
                                    // "Inbox\Sub\a.mbox" creates Inbox and then Inbox\Sub, and the
                                    // loop ends once only "a.mbox", with no separator, is left.
                                    while (index != -1) {
                                        index = garb.IndexOf('\\');
                                        if (index != -1) {
                                            string dirname = garb.Substring(0, index);
                                            if (!Directory.Exists(tempDestDir + '\\' + dirname)) {
                                                tempDestDir = tempDestDir + '\\' + dirname;
                                                DirectoryInfo di = Directory.CreateDirectory(tempDestDir);
                                            }
                                            else
                                                tempDestDir = tempDestDir + '\\' + dirname;

                                            // Removing the name together with its separator moves
                                            // on to the next segment. Without this step IndexOf
                                            // would keep finding the same separator.
                                            garb = garb.Remove(0, index + 1);
                                        }
                                    }
                                }
                            }
                            string responseStr = string.Empty;
                            index = srcMboxFiles[srcMboxIndex].ToString().LastIndexOf('\\');
                            // The counter restarts at 1 when this file's folder differs from the
                            // previous file's, and otherwise goes up by one. The first file gets 1
                            // because dirName is still empty. Example: A\x, A\y, B\z get 1, 2, 1.
                            // A path with no separator uses the 0-based loop index instead.
                            if (index != -1) {
                                responseStr = srcMboxFiles[srcMboxIndex].ToString().Substring(0, index);
                                if (responseStr != dirName && dirName.Length != 0)
                                    iSubfolderIndex = 1;
                                else
                                    iSubfolderIndex++;
                                dirName = responseStr;
                            }
                            else
                                iSubfolderIndex = srcMboxIndex;
                            // Hands over the counter, mode value 7, the built target folder and
                            // the full source path, with null or empty values for the other
                            // parameters. What happens to the file itself is decided inside
                            // ReadFolderStructure.
                            ReadFolderStructure(iSubfolderIndex, 7, null, tempDestDir, srcMboxFiles[srcMboxIndex].ToString(), "", null, null, null);
                        }
                        else
                            break;
                    }
                    catch (System.Exception ex) { AppendLogLine(srcMboxFiles[srcMboxIndex] + ": " + ex.Message); }
                }
                // The summary is built whether the loop ended normally or through a stop.
                // stopRequested chooses both the dialog wording and the log wording.
                string status = string.Empty;
                if (stopRequested)
                    status = "Data file has no duplicates to remove!" + Environment.NewLine;
                else
                    status = "Remove Duplicates successfully Completed!" + Environment.NewLine;
                // Uses the trimmed destination text. The Explorer step below uses the untrimmed
                // text kept in savepath.
                status += "   The Duplicates Removed Data file can be found at: " + destinationTextBox.Text.Trim();
                // Logging errors are swallowed so that the completion dialogs still appear.
                try {
                    string msg = "File Path  : " + destinationTextBox.Text.Trim();
                    AppendLogLine(msg);
                    if (stopRequested) {
                        string finishLogMsg = "Files exists in destination location.";
                        AppendLogLine(finishLogMsg);
                    }
                    else {
                        string finishLogMsg = "Remove Duplicates successfully Completed!";
                        AppendLogLine(finishLogMsg);
                    }
                }
                catch { }
                // The destination text is read before ResetControls runs, so the Explorer step
                // uses the path as it stood during the run.
                string savepath = destinationTextBox.Text;
                ResetControls();
                // The status dialog comes first. The options dialog follows only when
                // ShowFinalDialog is set.
                MainWindow.TopMostMessageBox.Show(status, messageCaption);
                if (ShowFinalDialog) {
                    status = "More Options:" + Environment.NewLine + Environment.NewLine;
                    status += "   To copy merged file into the Application only, Yes" + Environment.NewLine;
                    status += "   To copy merged file in both the Application as well as the User desired location, No" + Environment.NewLine;
                    status += "   To exit this sub-Menu and return back to the Main menu Cancel ";
                    DialogResult result = MainWindow.TopMostMessageBox.Show(status, messageCaption);
                }
                // Debug_Report.txt in outputFolder is opened in Explorer only if the file exists.
                // The destination folder is opened next, only if it exists, as a separate process.
                string Full_exeDir = outputFolder + "\\Debug_Report.txt";
                if (File.Exists(Full_exeDir))
                    System.Diagnostics.Process.Start("explorer.exe", Full_exeDir);
                if (Directory.Exists(savepath))
                    System.Diagnostics.Process.Start("explorer.exe", savepath);

            }
            catch (System.Exception ex) {
                // Covers errors outside the per-file try, such as a null root at the start or a
                // failure while building the summary.
                DialogResult dialog = MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Same flow as ExtractMboxesPlain, but passes mode value 8 to ReadFolderStructure and
        /// keeps the first dialog's result in res.
        /// </summary>
        private void ExtractMboxesAlt() {
            try {
                int strlength = strSourceDirectory.Length;
                string dirName = string.Empty;
                int iSubfolderIndex = 0;
                // As in ExtractMboxesPlain, the per-folder counter assumes that files from one
                // folder sit next to each other in srcMboxFiles.
                for (int srcMboxIndex = 0; srcMboxIndex < srcMboxFiles.Count; srcMboxIndex++) {
                    try {
                        if (!stopRequested) {
                            try {
                                // The root is taken again from each file's path only when
                                // ExtensionFilter is empty. Otherwise strSourceDirectory stays as
                                // it was when the method started.
                                if (ExtensionFilter.Length == 0) {
                                    int val = srcMboxFiles[srcMboxIndex].ToString().IndexOf(":\\", 3);
                                    if (val != -1) {
                                        string temp = srcMboxFiles[srcMboxIndex].ToString().Substring(0, val);
                                        strSourceDirectory = temp;
                                        strlength = strSourceDirectory.Length;
                                    }
                                    else {
                                        strSourceDirectory = srcMboxFiles[srcMboxIndex].ToString().Substring(0, 3);
                                        strlength = strSourceDirectory.Length;
                                    }
                                }
                            }
                            catch { }
                            string acc_name = string.Empty;
                            int index = srcMboxFiles[srcMboxIndex].ToString().LastIndexOf('\\');
                            if (index != -1) {
                                acc_name = srcMboxFiles[srcMboxIndex].ToString().Substring(index + 1);
                                ShortFolderPath = srcMboxFiles[srcMboxIndex].ToString().Substring(0, index);
                                string temp = ShortFolderPath;
                                // Truncates the folder shown in ShortFolderPath to its last 40
                                // characters, with "..." in front.
                                if (temp.Length > 40) {
                                    temp = temp.Remove(0, temp.Length - 40);
                                    temp = "..." + temp;
                                }
                                ShortFolderPath = temp;
                                index = acc_name.ToString().LastIndexOf('.');
                                if (index != -1)
                                    acc_name = acc_name.ToString().Substring(0, index);
                            }
                            string tempDestDir = string.Empty;
                            string subFolderName = string.Empty;
                            // The target base is the root's last segment under the destination, or
                            // the destination itself when the root has no separator.
                            index = strSourceDirectory.ToString().LastIndexOf('\\');
                            if (index != -1) {
                                subFolderName = strSourceDirectory.ToString().Substring(index + 1);
                                tempDestDir = subFolderName;
                                try {
                                    tempDestDir = destinationTextBox.Text.ToString() + '\\' + tempDestDir;
                                    if (!Directory.Exists(tempDestDir)) {
                                        DirectoryInfo di = Directory.CreateDirectory(tempDestDir);
                                    }
                                }
                                catch (System.Exception ex) { AppendLogLine(tempDestDir + ": " + ex.Message); }
                            }
                            else {
                                tempDestDir = destinationTextBox.Text.ToString();
                            }
                            // The 3-to-2 adjustment keeps the cut right after the separator of a
                            // drive root such as "C:\".
                            if (strlength == 3)
                                strlength = 2;
                            if ((strlength + 1) < srcMboxFiles[srcMboxIndex].ToString().Length) {
                                string garb = srcMboxFiles[srcMboxIndex].ToString().Substring(strlength + 1);
                                index = strSourceDirectory.ToString().LastIndexOf('\\');
                                if (index != -1) {
                                    // Builds one target folder per source subfolder until only the
                                    // file name is left in garb.
                                    while (index != -1) {
                                        index = garb.IndexOf('\\');
                                        if (index != -1) {
                                            string dirname = garb.Substring(0, index);
                                            if (!Directory.Exists(tempDestDir + '\\' + dirname)) {
                                                tempDestDir = tempDestDir + '\\' + dirname;
                                                DirectoryInfo di = Directory.CreateDirectory(tempDestDir);
                                            }
                                            else
                                                tempDestDir = tempDestDir + '\\' + dirname;

                                            garb = garb.Remove(0, index + 1);
                                        }
                                    }
                                }
                            }
                            string responseStr = string.Empty;
                            index = srcMboxFiles[srcMboxIndex].ToString().LastIndexOf('\\');
                            if (index != -1) {
                                responseStr = srcMboxFiles[srcMboxIndex].ToString().Substring(0, index);
                                // The counter resets to 1 when the folder changes and increments
                                // within a folder.
                                if (responseStr != dirName && dirName.Length != 0)
                                    iSubfolderIndex = 1;
                                else
                                    iSubfolderIndex++;
                                dirName = responseStr;
                            }
                            else
                                iSubfolderIndex = srcMboxIndex;
                            // Mode value 8 is the only difference from ExtractMboxesPlain in the
                            // work done for each file.
                            ReadFolderStructure(iSubfolderIndex, 8, null, tempDestDir, srcMboxFiles[srcMboxIndex].ToString(), "", null, null, null);
                        }
                        else
                            break;
                    }
                    catch (System.Exception ex) { AppendLogLine(srcMboxFiles[srcMboxIndex] + ": " + ex.Message); }
                }
                string status = string.Empty;
                // The summary reflects only stopRequested. Per-file errors caught in the loop do
                // not change it.
                if (stopRequested)
                    status = "Data file has no duplicates to remove!" + Environment.NewLine;
                else
                    status = "Remove Duplicates successfully Completed!" + Environment.NewLine;
                status += "   The Duplicates Removed Data file can be found at: " + destinationTextBox.Text.Trim();
                try {
                    string msg = "File Path  : " + destinationTextBox.Text.Trim();
                    AppendLogLine(msg);
                    if (stopRequested) {
                        string finishLogMsg = "Files exists in destination location.";
                        AppendLogLine(finishLogMsg);
                    }
                    else {
                        string finishLogMsg = "Remove Duplicates successfully Completed!";
                        AppendLogLine(finishLogMsg);
                    }
                }
                catch { }
                // Captured before ResetControls, as in ExtractMboxesPlain.
                string savepath = destinationTextBox.Text;
                ResetControls();
                DialogResult res = MainWindow.TopMostMessageBox.Show(status, messageCaption);
                if (ShowFinalDialog) {
                    status = "More Options:" + Environment.NewLine + Environment.NewLine;
                    status += "   To copy merged file into the Application only, Yes" + Environment.NewLine;
                    status += "   To copy merged file in both the Application as well as the User desired location, No" + Environment.NewLine;
                    status += "   To exit this sub-Menu and return back to the Main menu Cancel ";
                    DialogResult result = MainWindow.TopMostMessageBox.Show(status, messageCaption);
                }
                // Opens the debug report and then the destination folder, each only if it exists.
                string Full_exeDir = outputFolder + "\\Debug_Report.txt";
                if (File.Exists(Full_exeDir))
                    System.Diagnostics.Process.Start("explorer.exe", Full_exeDir);
                if (Directory.Exists(savepath))
                    System.Diagnostics.Process.Start("explorer.exe", savepath);

            }
            catch (System.Exception ex) {
                // Errors outside the per-file try end the run here without the completion dialogs.
                DialogResult dialog = MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Same flow as ExtractMboxesPlain, with mode value 20 passed to ReadFolderStructure.
        /// </summary>
        private void ExtractMboxesWithNotice() {
            try {
                int strlength = strSourceDirectory.Length;
                string dirName = string.Empty;
                int iSubfolderIndex = 0;
                // stopRequested is read before each file; setting it leaves the current file to
                // finish.
                for (int srcMboxIndex = 0; srcMboxIndex < srcMboxFiles.Count; srcMboxIndex++) {
                    try {
                        if (!stopRequested) {
                            try {
                                // Per-file root detection runs only with an empty ExtensionFilter,
                                // and its errors are swallowed by the empty catch.
                                if (ExtensionFilter.Length == 0) {
                                    int val = srcMboxFiles[srcMboxIndex].ToString().IndexOf(":\\", 3);
                                    if (val != -1) {
                                        string temp = srcMboxFiles[srcMboxIndex].ToString().Substring(0, val);
                                        strSourceDirectory = temp;
                                        strlength = strSourceDirectory.Length;
                                    }
                                    else {
                                        strSourceDirectory = srcMboxFiles[srcMboxIndex].ToString().Substring(0, 3);
                                        strlength = strSourceDirectory.Length;
                                    }
                                }
                            }
                            catch { }
                            string acc_name = string.Empty;
                            // A file path with no separator leaves acc_name empty and
                            // ShortFolderPath unchanged from the previous file.
                            int index = srcMboxFiles[srcMboxIndex].ToString().LastIndexOf('\\');
                            if (index != -1) {
                                acc_name = srcMboxFiles[srcMboxIndex].ToString().Substring(index + 1);
                                ShortFolderPath = srcMboxFiles[srcMboxIndex].ToString().Substring(0, index);
                                string temp = ShortFolderPath;
                                if (temp.Length > 40) {
                                    temp = temp.Remove(0, temp.Length - 40);
                                    temp = "..." + temp;
                                }
                                ShortFolderPath = temp;
                                index = acc_name.ToString().LastIndexOf('.');
                                if (index != -1)
                                    acc_name = acc_name.ToString().Substring(0, index);
                            }
                            string tempDestDir = string.Empty;
                            string subFolderName = string.Empty;
                            // A root's last segment becomes the first folder under the
                            // destination, e.g. "Mail" from "C:\Mail" gives destination\Mail.
                            index = strSourceDirectory.ToString().LastIndexOf('\\');
                            if (index != -1) {
                                subFolderName = strSourceDirectory.ToString().Substring(index + 1);
                                tempDestDir = subFolderName;
                                try {
                                    tempDestDir = destinationTextBox.Text.ToString() + '\\' + tempDestDir;
                                    if (!Directory.Exists(tempDestDir)) {
                                        DirectoryInfo di = Directory.CreateDirectory(tempDestDir);
                                    }
                                }
                                catch (System.Exception ex) { AppendLogLine(tempDestDir + ": " + ex.Message); }
                            }
                            else {
                                tempDestDir = destinationTextBox.Text.ToString();
                            }
                            if (strlength == 3)
                                strlength = 2;
                            // Only the part of the path below the root is mirrored. The file name
                            // itself never becomes a folder.
                            if ((strlength + 1) < srcMboxFiles[srcMboxIndex].ToString().Length) {
                                string garb = srcMboxFiles[srcMboxIndex].ToString().Substring(strlength + 1);
                                index = strSourceDirectory.ToString().LastIndexOf('\\');
                                if (index != -1) {
                                    while (index != -1) {
                                        index = garb.IndexOf('\\');
                                        if (index != -1) {
                                            string dirname = garb.Substring(0, index);
                                            // An existing folder is reused, and tempDestDir goes
                                            // one level deeper either way.
                                            if (!Directory.Exists(tempDestDir + '\\' + dirname)) {
                                                tempDestDir = tempDestDir + '\\' + dirname;
                                                DirectoryInfo di = Directory.CreateDirectory(tempDestDir);
                                            }
                                            else
                                                tempDestDir = tempDestDir + '\\' + dirname;

                                            garb = garb.Remove(0, index + 1);
                                        }
                                    }
                                }
                            }
                            string responseStr = string.Empty;
                            index = srcMboxFiles[srcMboxIndex].ToString().LastIndexOf('\\');
                            if (index != -1) {
                                responseStr = srcMboxFiles[srcMboxIndex].ToString().Substring(0, index);
                                // dirName holds the full folder path, so two same-named folders on
                                // different paths still count as a change.
                                if (responseStr != dirName && dirName.Length != 0)
                                    iSubfolderIndex = 1;
                                else
                                    iSubfolderIndex++;
                                dirName = responseStr;
                            }
                            else
                                iSubfolderIndex = srcMboxIndex;
                            // Passes mode value 20 with the built target folder and the source
                            // path.
                            ReadFolderStructure(iSubfolderIndex, 20, null, tempDestDir, srcMboxFiles[srcMboxIndex].ToString(), "", null, null, null);
                        }
                        else
                            break;
                    }
                    catch (System.Exception ex) { AppendLogLine(srcMboxFiles[srcMboxIndex] + ": " + ex.Message); }
                }
                string status = string.Empty;
                if (stopRequested)
                    status = "Data file has no duplicates to remove!" + Environment.NewLine;
                else
                    status = "Remove Duplicates successfully Completed!" + Environment.NewLine;
                // The destination path is added to the dialog text whatever the outcome.
                status += "   The Duplicates Removed Data file can be found at: " + destinationTextBox.Text.Trim();
                try {
                    string msg = "File Path  : " + destinationTextBox.Text.Trim();
                    AppendLogLine(msg);
                    if (stopRequested) {
                        string finishLogMsg = "Files exists in destination location.";
                        AppendLogLine(finishLogMsg);
                    }
                    else {
                        string finishLogMsg = "Remove Duplicates successfully Completed!";
                        AppendLogLine(finishLogMsg);
                    }
                }
                catch { }
                // Read before ResetControls, so the Explorer launch uses the run's destination.
                string savepath = destinationTextBox.Text;
                ResetControls();
                MainWindow.TopMostMessageBox.Show(status, messageCaption);
                if (ShowFinalDialog) {
                    status = "More Options:" + Environment.NewLine + Environment.NewLine;
                    status += "   To copy merged file into the Application only, Yes" + Environment.NewLine;
                    status += "   To copy merged file in both the Application as well as the User desired location, No" + Environment.NewLine;
                    status += "   To exit this sub-Menu and return back to the Main menu Cancel ";
                    DialogResult result = MainWindow.TopMostMessageBox.Show(status, messageCaption);
                }
                // Opens the debug report only if it exists.
                string Full_exeDir = outputFolder + "\\Debug_Report.txt";
                if (File.Exists(Full_exeDir))
                    System.Diagnostics.Process.Start("explorer.exe", Full_exeDir);
                if (Directory.Exists(savepath))
                    System.Diagnostics.Process.Start("explorer.exe", savepath);

            }
            catch (System.Exception ex) {
                // Errors outside the per-file try are shown in a plain message box.
                DialogResult dialog = MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Like ExtractMboxesPlain with mode value 12, but also manages the shared mboxWriter. A
        /// new MboxrdStorageWriter is opened for each newly created target folder whose output file
        /// is not already on disk, and the previous writer is disposed first. The last writer is
        /// disposed after the loop.
        /// </summary>
        private void ExtractMboxesToStorage() {
            try {
                int strlength = strSourceDirectory.Length;
                string dirName = string.Empty;
                int iSubfolderIndex = 0;
                for (int srcMboxIndex = 0; srcMboxIndex < srcMboxFiles.Count; srcMboxIndex++) {
                    try {
                        if (!stopRequested) {
                            try {
                                // Same per-file root detection as in the other methods.
                                if (ExtensionFilter.Length == 0) {
                                    int val = srcMboxFiles[srcMboxIndex].ToString().IndexOf(":\\", 3);
                                    if (val != -1) {
                                        string temp = srcMboxFiles[srcMboxIndex].ToString().Substring(0, val);
                                        strSourceDirectory = temp;
                                        strlength = strSourceDirectory.Length;
                                    }
                                    else {
                                        strSourceDirectory = srcMboxFiles[srcMboxIndex].ToString().Substring(0, 3);
                                        strlength = strSourceDirectory.Length;
                                    }
                                }
                            }
                            catch { }
                            string acc_name = string.Empty;
                            int index = srcMboxFiles[srcMboxIndex].ToString().LastIndexOf('\\');
                            if (index != -1) {
                                acc_name = srcMboxFiles[srcMboxIndex].ToString().Substring(index + 1);
                                ShortFolderPath = srcMboxFiles[srcMboxIndex].ToString().Substring(0, index);
                                string temp = ShortFolderPath;
                                if (temp.Length > 40) {
                                    temp = temp.Remove(0, temp.Length - 40);
                                    temp = "..." + temp;
                                }
                                ShortFolderPath = temp;
                                index = acc_name.ToString().LastIndexOf('.');
                                if (index != -1)
                                    acc_name = acc_name.ToString().Substring(0, index);
                            }
                            string tempDestDir = string.Empty;
                            string subFolderName = string.Empty;
                            index = strSourceDirectory.ToString().LastIndexOf('\\');
                            if (index != -1) {
                                subFolderName = strSourceDirectory.ToString().Substring(index + 1);
                                tempDestDir = subFolderName;
                                try {
                                    // New folders get the resource string 5714 appended to their
                                    // name. The output file path, in contrast, is built without
                                    // that suffix.
                                    tempDestDir = destinationTextBox.Text.ToString() + '\\' + tempDestDir + Resources.ResourceStrings.GetString(5714);
                                    if (!Directory.Exists(tempDestDir)) {
                                        DirectoryInfo di = Directory.CreateDirectory(tempDestDir);
                                        // CurrentOutputFile is set only when the suffixed folder
                                        // did not exist yet. An existing folder keeps the writer
                                        // from an earlier file.
                                        CurrentOutputFile = destinationTextBox.Text.ToString() + '\\' + subFolderName;
                                        // An output file that already exists on disk gets no new
                                        // writer, so whatever writer mboxWriter already holds
                                        // stays in place.
                                        if (!File.Exists(CurrentOutputFile)) {
                                            // Only one writer is open at a time. The old one is
                                            // disposed before the field is replaced, so its file
                                            // handle is released.
                                            if (mboxWriter != null) {
                                                mboxWriter.Dispose();
                                                mboxWriter = null;
                                            }
                                            // The writer is stored in a field rather than a local,
                                            // presumably so ReadFolderStructure can use it for
                                            // this file. It stays open until the next switch or
                                            // the end of the loop.
                                            mboxWriter = new MboxrdStorageWriter(CurrentOutputFile, false);
                                        }
                                    }
                                }
                                catch (System.Exception ex) { AppendLogLine(tempDestDir + ": " + ex.Message); }
                            }
                            else {
                                tempDestDir = destinationTextBox.Text.ToString();
                            }
                            if (strlength == 3)
                                strlength = 2;
                            if ((strlength + 1) < srcMboxFiles[srcMboxIndex].ToString().Length) {
                                string garb = srcMboxFiles[srcMboxIndex].ToString().Substring(strlength + 1);
                                index = strSourceDirectory.ToString().LastIndexOf('\\');
                                if (index != -1) {
                                    while (index != -1) {
                                        index = garb.IndexOf('\\');
                                        if (index != -1) {
                                            string dirname = garb.Substring(0, index);
                                            if (!Directory.Exists(tempDestDir + '\\' + dirname)) {
                                                // mboxPath is the target path without the suffix and
                                                // names the output file. tempDestDir, which carries
                                                // the suffix, continues as the folder path.
                                                string mboxPath = tempDestDir + '\\' + dirname;
                                                tempDestDir = tempDestDir + '\\' + dirname + Resources.ResourceStrings.GetString(5714);
                                                DirectoryInfo di = Directory.CreateDirectory(tempDestDir);
                                                // Each newly created subfolder switches
                                                // CurrentOutputFile and the writer to that
                                                // subfolder's output file.
                                                CurrentOutputFile = mboxPath;
                                                if (!File.Exists(CurrentOutputFile)) {
                                                    if (mboxWriter != null) {
                                                        mboxWriter.Dispose();
                                                        mboxWriter = null;
                                                    }
                                                    mboxWriter = new MboxrdStorageWriter(CurrentOutputFile, false);
                                                }
                                            }
                                            else
                                                tempDestDir = tempDestDir + '\\' + dirname;

                                            garb = garb.Remove(0, index + 1);
                                        }
                                    }
                                }
                            }
                            string responseStr = string.Empty;
                            index = srcMboxFiles[srcMboxIndex].ToString().LastIndexOf('\\');
                            if (index != -1) {
                                responseStr = srcMboxFiles[srcMboxIndex].ToString().Substring(0, index);
                                if (responseStr != dirName && dirName.Length != 0)
                                    iSubfolderIndex = 1;
                                else
                                    iSubfolderIndex++;
                                dirName = responseStr;
                            }
                            else
                                iSubfolderIndex = srcMboxIndex;
                            // Passes mode value 12 with the built target folder and the source
                            // path.
                            ReadFolderStructure(iSubfolderIndex, 12, null, tempDestDir, srcMboxFiles[srcMboxIndex].ToString(), "", null, null, null);
                        }
                        else
                            break;
                    }
                    catch (System.Exception ex) { AppendLogLine(srcMboxFiles[srcMboxIndex] + ": " + ex.Message); }
                }
                // Disposes the last open writer after the loop, both on a normal end and on a
                // stop. An exception outside the per-file try jumps to the outer catch, which
                // skips this step.
                if (mboxWriter != null) {
                    mboxWriter.Dispose();
                    mboxWriter = null;
                }
                string status = string.Empty;
                if (stopRequested)
                    status = "Data file has no duplicates to remove!" + Environment.NewLine;
                else
                    status = "Remove Duplicates successfully Completed!" + Environment.NewLine;
                string destPath = destinationTextBox.Text.Trim();
                // operationMode chooses between two resource strings for the text placed before
                // the destination path. Any value other than 25 gets the second one.
                if (operationMode == 25)
                    status += Resources.ResourceStrings.GetString(33591) + destPath;
                else
                    status += Resources.ResourceStrings.GetString(33716) + destPath;
                try {
                    string msg = "File Path  : " + destinationTextBox.Text.Trim();
                    AppendLogLine(msg);
                    if (stopRequested) {
                        string finishLogMsg = "Files exists in destination location.";
                        AppendLogLine(finishLogMsg);
                    }
                    else {
                        string finishLogMsg = "Remove Duplicates successfully Completed!";
                        AppendLogLine(finishLogMsg);
                    }
                }
                catch { }
                // Captured before ResetControls so the Explorer step uses the run's destination.
                string savepath = destinationTextBox.Text;
                ResetControls();
                MainWindow.TopMostMessageBox.Show(status, messageCaption);
                if (ShowFinalDialog) {
                    status = "More Options:" + Environment.NewLine + Environment.NewLine;
                    status += "   To copy merged file into the Application only, Yes" + Environment.NewLine;
                    status += "   To copy merged file in both the Application as well as the User desired location, No" + Environment.NewLine;
                    status += "   To exit this sub-Menu and return back to the Main menu Cancel ";
                    DialogResult result = MainWindow.TopMostMessageBox.Show(status, messageCaption);
                }
                // Opens the debug report, then the destination folder, each only if it exists.
                string Full_exeDir = outputFolder + "\\Debug_Report.txt";
                if (File.Exists(Full_exeDir))
                    System.Diagnostics.Process.Start("explorer.exe", Full_exeDir);
                if (Directory.Exists(savepath))
                    System.Diagnostics.Process.Start("explorer.exe", savepath);

            }
            catch (System.Exception ex) {
                // Shows any error from outside the per-file try; in that case mboxWriter is not
                // disposed here.
                DialogResult dialog = MessageBox.Show(ex.Message);
            }
        }
    }
}
