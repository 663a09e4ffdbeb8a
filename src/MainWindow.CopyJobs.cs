/*
 * Walks the source files in srcMboxFiles and, for each one, rebuilds its folder path under the
 * folder named in destinationTextBox, then passes the file and that folder to ReadFolderStructure.
 * The four RemoveDuplicates methods run the same per-file loop and differ mainly in the integer
 * mode they pass to ReadFolderStructure. The clean-up variant also prefixes the top destination
 * folder and, after the loop, zips the destination and deletes a fixed subfolder. Every variant
 * reads the shared fields strSourceDirectory, ExtensionFilter and stopRequested, and writes
 * strSourceDirectory and ShortFolderPath. Per-file failures go to AppendLogLine, so one bad file
 * does not end the run. After the loop each variant logs a summary, calls ResetControls, shows
 * top-most message boxes and opens the report page and the destination in Explorer.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;

namespace MSGDuplicatesRemover {   
    public partial class MainWindow : System.Windows.Forms.Form {

        /// <summary>
        /// Runs the per-file loop with mode 2 and, unlike the other variants, finishes the summary
        /// message before logging. An exception outside the per-file handler lands in the outer
        /// catch, which shows its text in a plain MessageBox and skips every later step, including
        /// the Explorer windows. One such case is strSourceDirectory being null at the first line.
        /// </summary>
        private void RemoveDuplicatesPlain() {
            try {
                // i is the length of the source root, and only the part of each file path after it
                // is mirrored. It starts from the field's current value and changes only when
                // ExtensionFilter is empty.
                int i = strSourceDirectory.Length;
                string strPrevFldr = string.Empty;
                // A running count kept per parent folder and passed as the first argument to
                // ReadFolderStructure. It is updated just before that call.
                int iMacFldr = 0;

                for (int iFiles = 0; iFiles < srcMboxFiles.Count; iFiles++) {
                    try {
                        
                        // The flag is checked only at the top of each pass, so a stop takes effect
                        // between files. The file being handled is finished first, and the summary
                        // then uses the word "deleted".
                        if (stopRequested == true) {
                            break;
                        }
                        try
                        {
                            // With no extension filter, the source root is recomputed from each
                            // file and ends at the first backslash at or after index 3. For
                            // C:\Mail\Box\a.mbox that backslash is at 7, so the root becomes
                            // C:\Mail and i becomes 7. A path with no later backslash, such as
                            // C:\a.mbox, gives the drive root C:\ and i of 3.
                            if (ExtensionFilter.Length == 0)
                            {
                                int iIndex = srcMboxFiles[iFiles].ToString().IndexOf("\\", 3);
                                if (iIndex != -1)
                                {
                                    string srcFilePath = srcMboxFiles[iFiles].ToString().Substring(0, iIndex);
                                    strSourceDirectory = srcFilePath;
                                    i = strSourceDirectory.Length;
                                }
                                else
                                {
                                    // Substring(0, 3) throws on a path shorter than three
                                    // characters. The empty catch then leaves strSourceDirectory
                                    // and i as they were for the previous file.
                                    strSourceDirectory = srcMboxFiles[iFiles].ToString().Substring(0, 3);
                                    i = strSourceDirectory.Length;
                                }
                            }
                        }
                        catch
                        {
                        }
                        
                        string srcFilename = string.Empty;
                        // Splits the file path at its last backslash into the file name and its
                        // parent folder.
                        int iPos = srcMboxFiles[iFiles].ToString().LastIndexOf('\\');
                        
                        if (iPos != -1)
                        {
                            srcFilename = srcMboxFiles[iFiles].ToString().Substring(iPos + 1);
                            ShortFolderPath = srcMboxFiles[iFiles].ToString().Substring(0, iPos);
                            string stTT = ShortFolderPath;
                            // A parent folder longer than 40 characters keeps only its last 40
                            // characters and gets four dots in front. A 50-character path loses
                            // its first 10 characters and ends up 44 long. The result is stored in
                            // the ShortFolderPath field.
                            if (stTT.Length > 40) {
                                stTT = stTT.Remove(0, stTT.Length - 40);
                                stTT = "...." + stTT;
                            }
                            ShortFolderPath = stTT;


                            // The name is then cut at its last dot, so a.mbox becomes a.
                            iPos = srcFilename.ToString().LastIndexOf('.');
                            if (iPos != -1)
                                srcFilename = srcFilename.ToString().Substring(0, iPos);
                        }

                        string strPath = string.Empty;                        
                        string strSrcDirLastFldr = string.Empty;                        
                        
                        
                        // The last folder name of the source root becomes the first level under
                        // the destination, so root C:\Mail gives destination\Mail. For the drive
                        // root C:\ the name after the backslash is empty, so strPath is the
                        // destination with a trailing backslash.
                        iPos = strSourceDirectory.ToString().LastIndexOf('\\');
                        if (iPos != -1) {
                            strSrcDirLastFldr = strSourceDirectory.ToString().Substring(iPos + 1);
                            strPath = strSrcDirLastFldr;
                            try {
                                strPath = destinationTextBox.Text + '\\' + strPath;
                              
                                if (!Directory.Exists(strPath)) {
                                    DirectoryInfo dd = Directory.CreateDirectory(strPath);
                                }
                            } catch (Exception ex) {
                                // A failure to create this top folder is logged, and the file is
                                // still processed with strPath as built.
                                AppendLogLine(strPath + ": " + ex.Message);
							}
                        } else {
                            // A root with no backslash maps straight onto the destination. iPos
                            // stays -1 here, which also skips the subfolder loop below.
                            strPath = destinationTextBox.Text;
                        }
                        
                        // For a three-character drive root, i drops to 2. Substring(i + 1) then
                        // starts right after C:\ and does not skip the first character of the
                        // first folder.
                        if (i == 3)
                            i = 2;
                        
                        // The remainder after the root is walked one backslash at a time, and each
                        // segment before a backslash becomes a nested folder under strPath. The
                        // final segment, the file name, is never created as a folder. With root
                        // C:\Mail, the remainder Box\a.mbox yields destination\Mail\Box.
                        if (i + 1 < srcMboxFiles[iFiles].ToString().Length) {
                            string strFlrLeft = srcMboxFiles[iFiles].ToString().Substring(i + 1);
                            
                            if (iPos != -1) {
                                // The loop uses iPos from the source-root search as its entry
                                // condition. It stops once IndexOf finds no further backslash in
                                // what is left.
                                while (iPos != -1) {
                                    iPos = strFlrLeft.IndexOf('\\');
                                    if (iPos != -1) {
                                        string strFlr = strFlrLeft.Substring(0, iPos);
                                        
                                        // Both branches extend strPath by the segment, so strPath
                                        // ends as the full mirrored folder for this file whether
                                        // or not the folders already existed.
                                        if (!Directory.Exists(strPath + '\\' + strFlr)) {
                                            strPath = strPath + '\\' + strFlr;
                                            DirectoryInfo dd = Directory.CreateDirectory(strPath);
                                        } else { 														
                                            strPath = strPath + '\\' + strFlr;
                                        }	
                                                
                                        // Drops the segment just handled and its backslash, so the
                                        // next IndexOf finds the following level.
                                        strFlrLeft = strFlrLeft.Remove(0, iPos + 1);
                                    }
                                }
                            } 
                        }
                        
                        string strTemp = string.Empty;
                        int iCheck = srcMboxFiles[iFiles].ToString().LastIndexOf('\\');
                        
                        // iMacFldr counts files in a run of consecutive files that share one
                        // parent folder. The first file, and each file whose parent matches the
                        // previous one, adds one; a new parent resets it to 1. For A\x, A\y, B\z
                        // the values are 1, 2, 1, and a later return to A starts again at 1. A
                        // path with no backslash uses the zero-based loop index instead.
                        if (iCheck != -1) {
                            strTemp = srcMboxFiles[iFiles].ToString().Substring(0, iCheck);
                            if (strTemp == strPrevFldr || strPrevFldr.Length == 0) {
                                iMacFldr++;
                            } else {
                                iMacFldr = 1;
                            }
                            strPrevFldr = strTemp;
                        } else {
                            iMacFldr = iFiles;
                        }
                        // Passes the running count, mode 2, the mirrored folder and the full
                        // source path to ReadFolderStructure. The null and empty arguments are the
                        // same in every variant.
                        ReadFolderStructure(iMacFldr, 2, null, strPath, srcMboxFiles[iFiles].ToString(), "", null, null, null);
                    } catch (Exception ex) {
                        // A failure for one file is logged with its path, and the loop moves on to
                        // the next file.
                        AppendLogLine(srcMboxFiles[iFiles] + ": " + ex.Message);
					}
                }
			string strMessage;

                // The summary word depends only on whether a stop was requested, not on how many
                // files succeeded.
                if (stopRequested == false) {
                    strMessage = "created";
                } else {
                    strMessage = "deleted";
                }

                strMessage += Environment.NewLine +  "Destination:   " + destinationTextBox.Text.Trim();

                try {
                    // Logs the trimmed destination joined to a fixed temp folder, then a summary
                    // line. Errors here are swallowed so the dialogs still appear.
                    String sSourceFilePath = "c:\\temp\\" + destinationTextBox.Text.Trim();
                    AppendLogLine(sSourceFilePath);
                    if (stopRequested == false) {
                        AppendLogLine("Folder structures for the selected files are created.");
                    } else {
                        AppendLogLine("Folder structures for the selected files are deleted.");
                    }

                } catch {
                }


                // The destination text is captured before ResetControls runs. That captured value
                // decides whether Explorer opens the folder at the end.
                string txtDesDir = destinationTextBox.Text;
                ResetControls();

                System.Windows.Forms.DialogResult okToInfo = TopMostMessageBox.Show(strMessage, messageCaption);
                
                // When ShowFinalDialog is set, a second notice follows the summary dialog.
                if (ShowFinalDialog == true) {
                    strMessage = "Folders in destination folder are converted to pst/zip/rar files. Delete them as/if necessary.";
                    System.Windows.Forms.DialogResult okToInfo_new = TopMostMessageBox.Show(strMessage, messageCaption);
                }

                // Explorer opens the report page in outputFolder only if the file exists, and then
                // the destination folder only if it exists. Each path is wrapped in quotes so
                // spaces do not split it into several arguments.
                String sReportFile = outputFolder + "\\The System Converter.htm";
                if(File.Exists(sReportFile))
                {
                    System.Diagnostics.Process p33 = System.Diagnostics.Process.Start("explorer.exe", "\"" + sReportFile + "\"");
                }

                if (Directory.Exists(txtDesDir))
                {
                    System.Diagnostics.Process p = System.Diagnostics.Process.Start("explorer.exe", "\"" + txtDesDir + "\"");
                }
            } catch(Exception excp) {
                System.Windows.Forms.DialogResult okToX1 = System.Windows.Forms.MessageBox.Show(excp.Message);
            }
        }

        

        private void ClearResults() {
            
        }

        /// <summary>
        /// Same flow as RemoveDuplicatesPlain but passes mode 16. In the wrap-up, the destination
        /// is captured and the log written before the destination line is added to the message.
        /// </summary>
        private void RemoveDuplicatesDetailed() {
            try {
                

                int i = strSourceDirectory.Length;
                string strPrevFldr = string.Empty;
                int iMacFldr = 0;

                // The loop body matches the plain variant step for step; only the mode argument
                // differs.
                for (int iFiles = 0; iFiles < srcMboxFiles.Count; iFiles++) {
                    try {
                        
                        if (stopRequested == true) {
                            break;
                        }
                        try {
                            if (ExtensionFilter.Length == 0) {
                                // Starting the search at index 3 passes over a drive prefix such
                                // as C:\, so for a drive path the root includes the first folder
                                // when there is one.
                                int iIndex = srcMboxFiles[iFiles].ToString().IndexOf("\\", 3);
                                if (iIndex != -1) {
                                    string srcFilePath = srcMboxFiles[iFiles].ToString().Substring(0, iIndex);
                                    strSourceDirectory = srcFilePath;
                                    i = strSourceDirectory.Length;
                                } else {
                                    strSourceDirectory = srcMboxFiles[iFiles].ToString().Substring(0, 3);
                                    i = strSourceDirectory.Length;
                                }
                            }
                        } catch {
                        }
                        
                        string srcFilename = string.Empty;
                        int iPos = srcMboxFiles[iFiles].ToString().LastIndexOf('\\');
                        if (iPos != -1) {
                            srcFilename = srcMboxFiles[iFiles].ToString().Substring(iPos + 1);
                            ShortFolderPath = srcMboxFiles[iFiles].ToString().Substring(0, iPos);
                            string stTT = ShortFolderPath;
                            // The 40-character limit counts the folder path only, not the file
                            // name that was split off above.
                            if (stTT.Length > 40) {
                                stTT = stTT.Remove(0, stTT.Length - 40);
                                stTT = "...." + stTT;
                            }
                           
                            ShortFolderPath = stTT;


                            iPos = srcFilename.ToString().LastIndexOf('.');
                            if (iPos != -1)
                                srcFilename = srcFilename.ToString().Substring(0, iPos);
                        }

                        string strPath = string.Empty;
                        
                        string strSrcDirLastFldr = string.Empty;
                        
                        
                        
                        iPos = strSourceDirectory.ToString().LastIndexOf('\\');
                        if (iPos != -1) {
                            strSrcDirLastFldr = strSourceDirectory.ToString().Substring(iPos + 1);
                            strPath = strSrcDirLastFldr;
                            try {
                                strPath = destinationTextBox.Text + '\\' + strPath;
                                
                                if (!Directory.Exists(strPath)) {
                                    DirectoryInfo dd = Directory.CreateDirectory(strPath);
                                }
                            } catch (Exception ex) {
                                AppendLogLine(strPath + ": " + ex.Message);
							}
                        } else {
                            strPath = destinationTextBox.Text;
                        }
                        
                        if (i == 3)
                            i = 2;
                        
                        // Because i comes from the recomputed root, the file C:\Mail\a.mbox leaves
                        // only a.mbox after root C:\Mail. That has no backslash, so no subfolder
                        // is made and strPath stays destination\Mail.
                        if (i + 1 < srcMboxFiles[iFiles].ToString().Length) {
                            string strFlrLeft = srcMboxFiles[iFiles].ToString().Substring(i + 1);
                            
                            if (iPos != -1) {
                                while (iPos != -1) {
                                    iPos = strFlrLeft.IndexOf('\\');
                                    if (iPos != -1) {
                                        string strFlr = strFlrLeft.Substring(0, iPos);
                                        
                                        if (!Directory.Exists(strPath + '\\' + strFlr)) {
                                            strPath = strPath + '\\' + strFlr;
                                            DirectoryInfo dd = Directory.CreateDirectory(strPath);
                                        } else { 														
                                            strPath = strPath + '\\' + strFlr;
                                        }	
                                                
                                        strFlrLeft = strFlrLeft.Remove(0, iPos + 1);
                                    }
                                }
                            } 
                        }
                        
                        string strTemp = string.Empty;
                        int iCheck = srcMboxFiles[iFiles].ToString().LastIndexOf('\\');
                        
                        if (iCheck != -1) {
                            strTemp = srcMboxFiles[iFiles].ToString().Substring(0, iCheck);
                            // strPrevFldr is local, so each call starts counting from an empty
                            // previous folder and its first file always gets 1.
                            if (strTemp == strPrevFldr || strPrevFldr.Length == 0) {
                                iMacFldr++;
                            } else {
                                iMacFldr = 1;
                            }
                            strPrevFldr = strTemp;
                        } else {
                            iMacFldr = iFiles;
                        }
                        // Same call as the other variants, with mode 16.
                        ReadFolderStructure(iMacFldr, 16, null, strPath, srcMboxFiles[iFiles].ToString(), "", null, null, null);

                    } catch (Exception ex) {
                        AppendLogLine(srcMboxFiles[iFiles] + ": " + ex.Message);
					}
                }
			string strMessage;
				

                if (stopRequested == false) {
                    strMessage = "created";
                } else {
                    strMessage = "deleted";
                }
               
                // Captured here, before both the logging and ResetControls.
                string txtDesDir = destinationTextBox.Text;

				try {
					String sSourceFilePath = "c:\\temp\\" + destinationTextBox.Text.Trim();
					AppendLogLine(sSourceFilePath);
					if (stopRequested == false) {
						AppendLogLine("Folder structures for the selected files are created.");
					} else {
						AppendLogLine("Folder structures for the selected files are deleted.");
					}

				} catch {
				}

				// The destination line is appended only after the log step, and then the controls
				// are reset.
				strMessage += Environment.NewLine + "Destination:   " + destinationTextBox.Text.Trim();
				ResetControls();

				System.Windows.Forms.DialogResult okToInfo = TopMostMessageBox.Show(strMessage, messageCaption);
				
					// The second notice still appears after a stop request whenever
					// ShowFinalDialog is set.
					if (ShowFinalDialog == true) {
						strMessage = "Folders in destination folder are converted to pst/zip/rar files. Delete them as/if necessary.";
						System.Windows.Forms.DialogResult okToInfo_new = TopMostMessageBox.Show(strMessage, messageCaption);
					}
				

                String sReportFile = outputFolder + "\\The System Converter.htm";
                if (File.Exists(sReportFile)) {
                    System.Diagnostics.Process p33 = System.Diagnostics.Process.Start("explorer.exe", "\"" + sReportFile + "\"");
                }

                // The folder is opened only if the captured destination path exists on disk.
                if (Directory.Exists(txtDesDir)) {
                    System.Diagnostics.Process p = System.Diagnostics.Process.Start("explorer.exe", "\"" + txtDesDir + "\"");
                }
            } catch(Exception excp) {
                System.Windows.Forms.DialogResult okToX1 = System.Windows.Forms.MessageBox.Show(excp.Message);
            }
        }

         /// <summary>
         /// Same per-file loop again, passing mode 19; its wrap-up follows the order of the
         /// detailed variant.
         /// </summary>
         private void RemoveDuplicatesCompact() {
            try {
                
                int i = strSourceDirectory.Length;
                string strPrevFldr = string.Empty;
                int iMacFldr = 0;

                for (int iFiles = 0; iFiles < srcMboxFiles.Count; iFiles++) {
                    try {
                       
                        if (stopRequested == true) {
                            break;
                        }
                        try {
                            // When ExtensionFilter is not empty this block is skipped. Every file
                            // is then measured against the strSourceDirectory value the method
                            // started with, and i keeps its initial length.
                            if (ExtensionFilter.Length == 0) {
                                int iIndex = srcMboxFiles[iFiles].ToString().IndexOf("\\", 3);
                                if (iIndex != -1) {
                                    string srcFilePath = srcMboxFiles[iFiles].ToString().Substring(0, iIndex);
                                    strSourceDirectory = srcFilePath;
                                    i = strSourceDirectory.Length;
                                } else {
                                    strSourceDirectory = srcMboxFiles[iFiles].ToString().Substring(0, 3);
                                    i = strSourceDirectory.Length;
                                }
                            }
                        } catch {
                        }
                        
                        string srcFilename = string.Empty;
                        int iPos = srcMboxFiles[iFiles].ToString().LastIndexOf('\\');
                        if (iPos != -1) {
                            srcFilename = srcMboxFiles[iFiles].ToString().Substring(iPos + 1);
                            ShortFolderPath = srcMboxFiles[iFiles].ToString().Substring(0, iPos);

                            string stTT = ShortFolderPath;
                            if (stTT.Length > 40) {
                                stTT = stTT.Remove(0, stTT.Length - 40);
                                stTT = "...." + stTT;
                            }
                            ShortFolderPath = stTT;

                            iPos = srcFilename.ToString().LastIndexOf('.');
                            if (iPos != -1)
                                srcFilename = srcFilename.ToString().Substring(0, iPos);
                        }

                        string strPath = string.Empty;
                        
                        string strSrcDirLastFldr = string.Empty;                  
                        
                        // strPath is rebuilt from scratch for every file, so one file's nested
                        // folders never carry over into the next file's path.
                        iPos = strSourceDirectory.ToString().LastIndexOf('\\');
                        if (iPos != -1) {
                            strSrcDirLastFldr = strSourceDirectory.ToString().Substring(iPos + 1);
                            strPath = strSrcDirLastFldr;
                            try {
                                strPath = destinationTextBox.Text + '\\' + strPath;                                
                                if (!Directory.Exists(strPath)) {
                                    DirectoryInfo dd = Directory.CreateDirectory(strPath);
                                }
                            } catch (Exception ex) {
                                AppendLogLine(strPath + ": " + ex.Message);
							}
                        } else {
                            strPath = destinationTextBox.Text;
                        }                    
                        
                        if (i == 3)
                            i = 2;                    
                        
                        // If the file path is no longer than the root plus one character, nothing
                        // is mirrored and ReadFolderStructure gets the top folder.
                        if (i + 1 < srcMboxFiles[iFiles].ToString().Length) {
                            string strFlrLeft = srcMboxFiles[iFiles].ToString().Substring(i + 1);

                            if (iPos != -1) {
                                while (iPos != -1) {
                                    iPos = strFlrLeft.IndexOf('\\');
                                    if (iPos != -1) {
                                        string strFlr = strFlrLeft.Substring(0, iPos);
                                
                                        if (!Directory.Exists(strPath + '\\' + strFlr)) {
                                            strPath = strPath + '\\' + strFlr;
                                            DirectoryInfo dd = Directory.CreateDirectory(strPath);
                                        } else { 														
                                            strPath = strPath + '\\' + strFlr;
                                        }	
                                        
                                        strFlrLeft = strFlrLeft.Remove(0, iPos + 1);
                                    }
                                }
                            }           
                        }
                        
                        string strTemp = string.Empty;
                        int iCheck = srcMboxFiles[iFiles].ToString().LastIndexOf('\\');
                        
                        if (iCheck != -1) {
                            strTemp = srcMboxFiles[iFiles].ToString().Substring(0, iCheck);
                            if (strTemp == strPrevFldr || strPrevFldr.Length == 0) {
                                iMacFldr++;
                            } else {
                                iMacFldr = 1;
                            }
                            strPrevFldr = strTemp;
                        } else {
                            iMacFldr = iFiles;
                        }
                        // Same call as the other variants, with mode 19.
                        ReadFolderStructure(iMacFldr, 19, null, strPath, srcMboxFiles[iFiles].ToString(), "", null, null, null);

                        
                    } catch (Exception ex) {
                        AppendLogLine(srcMboxFiles[iFiles] + ": " + ex.Message);
					}
                }
			string strMessage;
				

                if (stopRequested == false) {
                    strMessage = "created";
                } else {
                    strMessage = "deleted";
                }
                                
                string txtDesDir = destinationTextBox.Text;

				// The log step has its own try, so a logging failure cannot stop the message boxes
				// or Explorer.
				try {
					String sSourceFilePath = "c:\\temp\\" + destinationTextBox.Text.Trim();
					AppendLogLine(sSourceFilePath);
					if (stopRequested == false) {
						AppendLogLine("Folder structures for the selected files are created.");
					} else {
						AppendLogLine("Folder structures for the selected files are deleted.");
					}

				} catch {
				}

				strMessage += Environment.NewLine + "Destination:   " + destinationTextBox.Text.Trim();
				ResetControls();

				System.Windows.Forms.DialogResult okToInfo = TopMostMessageBox.Show(strMessage, messageCaption);
				
					if (ShowFinalDialog == true) {
						strMessage = "Folders in destination folder are converted to pst/zip/rar files. Delete them as/if necessary.";
						System.Windows.Forms.DialogResult okToInfo_new = TopMostMessageBox.Show(strMessage, messageCaption);
					}
				

                String sReportFile = outputFolder + "\\The System Converter.htm";
                if (File.Exists(sReportFile)) {
                    System.Diagnostics.Process p33 = System.Diagnostics.Process.Start("explorer.exe", "\"" + sReportFile + "\"");
                }

                if (Directory.Exists(txtDesDir)) {
                    System.Diagnostics.Process p = System.Diagnostics.Process.Start("explorer.exe", "\"" + txtDesDir + "\"");
                }
            } catch(Exception excp) {
                System.Windows.Forms.DialogResult okToX1 = System.Windows.Forms.MessageBox.Show(excp.Message);
            }
        }

         /// <summary>
         /// Runs the per-file loop with mode 13 under a prefixed top folder. After the loop it zips
         /// the whole destination into a timestamped archive and removes a fixed subfolder, then
         /// finishes like the other variants.
         /// </summary>
         private void RemoveDuplicatesAndCleanUp() {
            try {
                
                int i = strSourceDirectory.Length;
                string strPrevFldr = string.Empty;
                int iMacFldr = 0;

                for (int iFiles = 0; iFiles < srcMboxFiles.Count; iFiles++) {
                    try {
                       
                        if (stopRequested == true) {
                            break;
                        }
                        try {
                            // Root detection is unchanged here; only the naming of the top
                            // destination folder differs in this variant.
                            if (ExtensionFilter.Length == 0) {
                                int iIndex = srcMboxFiles[iFiles].ToString().IndexOf("\\", 3);
                                if (iIndex != -1) {
                                    string srcFilePath = srcMboxFiles[iFiles].ToString().Substring(0, iIndex);
                                    strSourceDirectory = srcFilePath;
                                    i = strSourceDirectory.Length;
                                } else {
                                    strSourceDirectory = srcMboxFiles[iFiles].ToString().Substring(0, 3);
                                    i = strSourceDirectory.Length;
                                }
                            }
                        } catch {
                        }
                        
                        string srcFilename = string.Empty;
                        int iPos = srcMboxFiles[iFiles].ToString().LastIndexOf('\\');
                        if (iPos != -1) {
                            srcFilename = srcMboxFiles[iFiles].ToString().Substring(iPos + 1);
                            ShortFolderPath = srcMboxFiles[iFiles].ToString().Substring(0, iPos);

                            string stTT = ShortFolderPath;
                            if (stTT.Length > 40) {
                                stTT = stTT.Remove(0, stTT.Length - 40);
                                stTT = "...." + stTT;
                            }
                            ShortFolderPath = stTT;

                           
                            iPos = srcFilename.ToString().LastIndexOf('.');
                            if (iPos != -1)
                                srcFilename = srcFilename.ToString().Substring(0, iPos);
                        }

                        string strPath = string.Empty;
                        
                        string strSrcDirLastFldr = string.Empty;
                        
                        
                        iPos = strSourceDirectory.ToString().LastIndexOf('\\');
                        if (iPos != -1) {
                            strSrcDirLastFldr = strSourceDirectory.ToString().Substring(iPos + 1);
                            strPath = strSrcDirLastFldr;
                            try {
                                // A fixed prefix ending in an underscore goes before the root's
                                // last folder name, so root C:\Mail gives destination\ followed by
                                // the prefix and Mail. The subfolder loop then nests beneath that
                                // folder.
                                strPath = destinationTextBox.Text + '\\' + "The System Converter_" + strPath;
                                
                                if (!Directory.Exists(strPath)) {
                                    DirectoryInfo dd = Directory.CreateDirectory(strPath);
                                }
                            } catch (Exception ex) {
                                AppendLogLine(strPath + ": " + ex.Message);
							}
                        } else {
                            strPath = destinationTextBox.Text;
                        }
                        
                        if (i == 3)
                            i = 2;
                    
                        // Subfolders are created under the prefixed folder by the same segment
                        // walk as in the other variants.
                        if (i + 1 < srcMboxFiles[iFiles].ToString().Length) {
                            string strFlrLeft = srcMboxFiles[iFiles].ToString().Substring(i + 1);
                    
                            if (iPos != -1) {
                                while (iPos != -1) {
                                    iPos = strFlrLeft.IndexOf('\\');
                                    if (iPos != -1) {
                                        string strFlr = strFlrLeft.Substring(0, iPos);
                                        
                                        if (!Directory.Exists(strPath + '\\' + strFlr)) {
                                            strPath = strPath + '\\' + strFlr;
                                            DirectoryInfo dd = Directory.CreateDirectory(strPath);
                                        } else { 														
                                            strPath = strPath + '\\' + strFlr;
                                        }	
                                        
                                        strFlrLeft = strFlrLeft.Remove(0, iPos + 1);
                                    }
                                }
                            }
                        }
                                                
                        string strTemp = string.Empty;
                        int iCheck = srcMboxFiles[iFiles].ToString().LastIndexOf('\\');
                        
                        if (iCheck != -1) {
                            strTemp = srcMboxFiles[iFiles].ToString().Substring(0, iCheck);
                            if (strTemp == strPrevFldr || strPrevFldr.Length == 0) {
                                iMacFldr++;
                            } else {
                                iMacFldr = 1;
                            }
                            strPrevFldr = strTemp;
                        } else {
                            iMacFldr = iFiles;
                        }
                        // Same call as the other variants, with mode 13 and strPath pointing
                        // inside the prefixed folder.
                        ReadFolderStructure(iMacFldr, 13, null, strPath, srcMboxFiles[iFiles].ToString(), "", null, null, null);
                        
                    } catch (Exception ex) {
                        // A logged per-file failure does not prevent the archive step after the
                        // loop.
                        AppendLogLine(srcMboxFiles[iFiles] + ": " + ex.Message);
					}
                }

			string strMessage;
            try {
                // The archive name carries a timestamp in yyyy_MM_dd-HH_mm_ss-fff form, down to
                // milliseconds, so repeated runs produce different zip names.
                DateTime dt1 = DateTime.Now;
                string dtUnique = dt1.ToString("yyyy_MM_dd-HH_mm_ss-fff");
                // The leading .\ segment makes the full path destination\.\name.zip, which
                // resolves to a file directly inside the destination folder.
                string spath_ok = ".\\The System Converter_Files_CSV_" + dtUnique + ".zip";

                string sDest_OkPath = destinationTextBox.Text.ToString() + "\\" + spath_ok;
                // CreateZipArchive takes the whole destination folder as its source. A failure is
                // logged against the destination, and the delete step below still runs.
                CreateZipArchive(destinationTextBox.Text.ToString(), sDest_OkPath);
            }
            catch (Exception ex) {
                AppendLogLine(destinationTextBox.Text + ": " + ex.Message);
            }


            try {
                // The folder removed is the destination plus a fixed name, deleted recursively
                // with all its contents. UpdateStatusMessage(-2) runs first, and any error is
                // ignored, including a DirectoryNotFoundException when that folder is absent.
                string spp_unZip = destinationTextBox.Text.ToString() + "\\" + "The System Converter_Files_CSV_";
                UpdateStatusMessage(-2);
                Directory.Delete(spp_unZip, true);
            }
            catch { 
            }

            // The zip and delete steps run even after a stop request; only the summary word
            // depends on stopRequested.
            if (stopRequested == false) {
                    strMessage = "created";
                } else {
                    strMessage = "deleted";
                }

				strMessage += Environment.NewLine +"Destination:   " + destinationTextBox.Text.Trim();

				try {
					String sSourceFilePath = "c:\\temp\\" + destinationTextBox.Text.Trim();
					AppendLogLine(sSourceFilePath);
					if (stopRequested == false) {
						AppendLogLine("Folder structures for the selected files are created.");
					} else {
						AppendLogLine("Folder structures for the selected files are deleted.");
					}

				} catch {
				}

                // Captured before ResetControls, as in the other variants, and used for the final
                // Explorer check.
                string txtDesDir = destinationTextBox.Text;
				ResetControls();

				System.Windows.Forms.DialogResult okToInfo = TopMostMessageBox.Show(strMessage, messageCaption);
				
					if (ShowFinalDialog == true) {
						strMessage = "Folders in destination folder are converted to pst/zip/rar files. Delete them as/if necessary.";
						System.Windows.Forms.DialogResult okToInfo_new = TopMostMessageBox.Show(strMessage, messageCaption);
					}
				

                // Explorer is started without keeping the returned Process. The report page opens
                // only if the file exists, then the destination only if it exists.
                String sReportFile = outputFolder + "\\The System Converter.htm";
                if (File.Exists(sReportFile)) {
                    System.Diagnostics.Process.Start("explorer.exe", "\"" + sReportFile + "\"");
                }

                if (Directory.Exists(txtDesDir)) {
                    System.Diagnostics.Process.Start("explorer.exe", "\"" + txtDesDir + "\"");
                }

            } catch(Exception excp) {
                System.Windows.Forms.DialogResult okToX1 = System.Windows.Forms.MessageBox.Show(excp.Message);
            }
        }

    }
}
