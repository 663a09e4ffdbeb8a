/*
 * Builds output file names from a message's subject, sender and delivery time, and runs the
 * per-file loops that turn the entries of srcMboxFiles into saved output or IMAP folders.
 * ProcessSourceFiles takes each source path and recomputes the source root when no extension
 * filter is set. It mirrors the path's folders under the destination, numbers files per folder and
 * hands each one to ReadFolderStructure in mode 9. When the loop ends it reports, opens the error
 * log and opens the destination. ConvertToDatedPst switches the destination to exportFolder before
 * running ConvertMboxFiles. UploadToImapServer creates one IMAP folder per source path and calls
 * ReadFolderStructure in mode 21.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using MSGDuplicatesRemover.Properties;
using System.Text;
using Microsoft.Win32;
using System.Security.Principal;
using System.Resources;
using MSGDuplicatesRemover;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;
using Aspose.Email;
using Microsoft.Identity.Client;

namespace MSGDuplicatesRemover
{
	public partial class MainWindow : System.Windows.Forms.Form
	{
		/// <summary>
		/// Returns a base name without extension, chosen by SelectedFileNamePattern. Pattern 0 uses
		/// the source file's own name, pattern 10 uses iCounter, and any value outside 0–10 yields
		/// an empty string.
		/// </summary>
		private string BuildFileName(MapiMessage mapiMessage, Aspose.Email.MailMessage msg, int iCounter, string fileName)
		{
			string finalFilename = string.Empty;
			string msgSubject = string.Empty;
			string msgSenderName = string.Empty;
			string msgDay = string.Empty;
			string msgMonth = string.Empty;
			string msgYear = string.Empty;
			string msgHours = string.Empty;
			string msgMinutes = string.Empty;
			string msgSeconds = string.Empty;
			try
			{
				// A null Subject throws here, and the empty catch leaves msgSubject empty.
				// Characters that Windows forbids in file names, plus tab and line breaks, become
				// underscores.
				if (msg.Subject.ToString().Length > 0)
				{
					msgSubject = msg.Subject.ToString();
					msgSubject = msgSubject.Replace(':', '_');
					msgSubject = msgSubject.Replace('*', '_');
					msgSubject = msgSubject.Replace('?', '_');
					msgSubject = msgSubject.Replace('>', '_');
					msgSubject = msgSubject.Replace('<', '_');
					msgSubject = msgSubject.Replace('|', '_');
					msgSubject = msgSubject.Replace('"', '_');
					msgSubject = msgSubject.Replace('\\', '_');
					msgSubject = msgSubject.Replace('/', '_');
					msgSubject = msgSubject.Replace('\t', '_');
					msgSubject = msgSubject.Replace('\n', '_');
					msgSubject = msgSubject.Replace('\r', '_');
				}
			}
			catch { }
			try
			{
				// Same handling for the sender: if From is null, msgSenderName stays empty.
				if (msg.From.ToString().Length > 0)
				{
					msgSenderName = msg.From.ToString();
					msgSenderName = msgSenderName.Replace(':', '_');
					msgSenderName = msgSenderName.Replace('*', '_');
					msgSenderName = msgSenderName.Replace('?', '_');
					msgSenderName = msgSenderName.Replace('>', '_');
					msgSenderName = msgSenderName.Replace('<', '_');
					msgSenderName = msgSenderName.Replace('|', '_');
					msgSenderName = msgSenderName.Replace('"', '_');
					msgSenderName = msgSenderName.Replace('\\', '_');
					msgSenderName = msgSenderName.Replace('/', '_');
					msgSenderName = msgSenderName.Replace('\t', '_');
					msgSenderName = msgSenderName.Replace('\n', '_');
				}
			}
			catch { }
			// DeliveryTime is tried first, and msg.Date is used only if reading it throws. Parts
			// are not zero-padded, so 5 March 2021 09:07 gives "5", "3", "2021", "9", "7", and
			// pattern 6 produces "2021_3_5_97".
			try
			{
				msgDay = mapiMessage.DeliveryTime.Day.ToString();
				msgMonth = mapiMessage.DeliveryTime.Month.ToString();
				msgYear = mapiMessage.DeliveryTime.Year.ToString();
				msgHours = mapiMessage.DeliveryTime.Hour.ToString();
				msgMinutes = mapiMessage.DeliveryTime.Minute.ToString();
				msgSeconds = mapiMessage.DeliveryTime.Second.ToString();
			}
			catch
			{
				msgDay = msg.Date.Day.ToString();
				msgMonth = msg.Date.Month.ToString();
				msgYear = msg.Date.Year.ToString();
				msgHours = msg.Date.Hour.ToString();
				msgMinutes = msg.Date.Minute.ToString();
				msgSeconds = msg.Date.Second.ToString();
			}
			if (SelectedFileNamePattern == 0)
			{
				string noExtFileName = "";
				// Pattern 0 strips the folder and then the last extension:
				// "C:\mail\archive.2020.mbox" gives "archive.2020". A path with no backslash
				// leaves the name empty.
				int dotPos = fileName.LastIndexOf('\\');
				if (dotPos != -1)
				{
					noExtFileName = fileName.Substring(dotPos + 1);
					dotPos = noExtFileName.LastIndexOf('.');
					if (dotPos != -1)
						noExtFileName = noExtFileName.Substring(0, dotPos);
				}
				finalFilename = noExtFileName;
			}
			else if (SelectedFileNamePattern == 1)
				finalFilename = msgSubject + "_" + msgDay + "_" + msgMonth + "_" + msgYear;
			else if (SelectedFileNamePattern == 2)
				finalFilename = msgSenderName + "_" + msgSubject + "_" + msgYear + "_" + msgMonth + "_" + msgDay;
			else if (SelectedFileNamePattern == 3)
				finalFilename = msgSenderName + "_" + msgSubject + "_" + msgDay + "_" + msgMonth + "_" + msgYear;
			else if (SelectedFileNamePattern == 4)
				finalFilename = msgDay + "_" + msgMonth + "_" + msgYear + "_" + msgSenderName + "_" + msgSubject;
			else if (SelectedFileNamePattern == 5)
				finalFilename = msgYear + "_" + msgMonth + "_" + msgDay + "_" + msgHours + "_" + msgMinutes + "_" + msgSeconds + "_" + msgSenderName + "_" + msgSubject;
			else if (SelectedFileNamePattern == 6)
				finalFilename = msgYear + "_" + msgMonth + "_" + msgDay + "_" + msgHours + msgMinutes;
			else if (SelectedFileNamePattern == 7)
				finalFilename = msgSenderName + "_" + msgYear + "_" + msgMonth + "_" + msgDay + "_" + msgHours + msgMinutes;
			else if (SelectedFileNamePattern == 8)
				finalFilename = msgMonth + "_" + msgDay + "_" + msgYear + "_" + msgSubject + "_" + msgSenderName;
			else if (SelectedFileNamePattern == 9)
				finalFilename = msgYear + "_" + msgMonth + "_" + msgDay + "_" + msgSenderName + "_" + msgSubject;
			else if (SelectedFileNamePattern == 10)
				finalFilename = iCounter.ToString();
			return finalFilename;
		}

		/// <summary>
		/// A failure on one file is logged and the loop moves on to the next. stopRequested is
		/// checked at the start of every iteration.
		/// </summary>
		private void ProcessSourceFiles()
		{
			try
			{
				// sourceLength is the number of leading characters of each path that belong to the
				// source root; those characters are not copied into the destination tree.
				int sourceLength = strSourceDirectory.Length;
				string prevDirSource = string.Empty;
				int fileNumberInFolder = 0;
				int i = 0;
				while (i < srcMboxFiles.Count)
				{
					try
					{
						if (stopRequested)
							break;
						try
						{
							// With no extension filter, the root is worked out again for each
							// file. It becomes the text before a second ":\" found at or after
							// index 3, or otherwise the first three characters, so "D:\a\b.mbox"
							// gives "D:\".
							if (ExtensionFilter.Length == 0)
							{
								// If there are mbox files in multi directories, then keep the path from ROOT of the drive:
								int doubleBackSlash = srcMboxFiles[i].ToString().IndexOf(":\\", 3);
								if (doubleBackSlash != -1)
								{
									strSourceDirectory = srcMboxFiles[i].ToString().Substring(0, doubleBackSlash);
									sourceLength = strSourceDirectory.Length;
								}
								else
								{
									strSourceDirectory = srcMboxFiles[i].ToString().Substring(0, 3);
									sourceLength = strSourceDirectory.Length;
								}
							}
						}
						catch { }
						// Keep the folder of the mbox file, shortened to its last 40 characters:
						int dotPos = srcMboxFiles[i].ToString().LastIndexOf('\\');
						if (dotPos != -1)
						{
							ShortFolderPath = srcMboxFiles[i].ToString().Substring(0, dotPos);
							string tmpDirName = ShortFolderPath;
							// For example, a 50-character folder is cut to its last 40 characters
							// and prefixed with six dots.
							if (tmpDirName.Length > 40)
							{
								tmpDirName = tmpDirName.Remove(0, tmpDirName.Length - 40);
								tmpDirName = "......" + tmpDirName;
							}
							ShortFolderPath = tmpDirName;
						}

						// Create the directory where the files will be saved:
						string dirName = string.Empty;
						string tmpOrigSliceName = string.Empty;
						// The root's last segment becomes the top folder in the destination. For a
						// drive root like "D:\" that segment is empty, so dirName is the
						// destination plus a trailing backslash.
						dotPos = strSourceDirectory.LastIndexOf('\\');
						if (dotPos != -1)
						{
							tmpOrigSliceName = strSourceDirectory.Substring(dotPos + 1);
							dirName = tmpOrigSliceName;
							try
							{
								dirName = destinationTextBox.Text + '\\' + dirName;
								if (System.IO.Directory.Exists(dirName) == false)
								{
									System.IO.Directory.CreateDirectory(dirName);
								}
							}
							catch (Exception ex) { AppendLogLine(dirName + ": " + ex.Message); }
						}
						else
						{
							dirName = destinationTextBox.Text;
						}

						// A three-character drive root is reduced to 2 so that
						// Substring(sourceLength + 1) starts right after "D:\". For "D:\a\b.mbox"
						// the remainder is "a\b.mbox".
						if (sourceLength == 3)
							sourceLength = 2;

						if ((sourceLength + 1) < srcMboxFiles[i].ToString().Length)
						{
							string tmpFullPathMboxNoDrive = srcMboxFiles[i].ToString().Substring(sourceLength + 1);
							dotPos = strSourceDirectory.LastIndexOf('\\');
							if (dotPos != -1)
							{ // We have to work the directory structure of the original file:
								// Each leading folder segment of the remainder is appended to
								// dirName and created if it is missing, until no backslash is
								// left. For "a\b.mbox", dest\a is created and "b.mbox" ends the
								// loop. This runs only when strSourceDirectory contains a
								// backslash.
								while (dotPos != -1)
								{
									dotPos = tmpFullPathMboxNoDrive.IndexOf('\\');
									if (dotPos != -1)
									{
										tmpOrigSliceName = tmpFullPathMboxNoDrive.Substring(0, dotPos);
										if (System.IO.Directory.Exists(dirName + '\\' + tmpOrigSliceName) == false)
										{
											dirName = dirName + '\\' + tmpOrigSliceName;
											System.IO.Directory.CreateDirectory(dirName);
										}
										else
											dirName = dirName + '\\' + tmpOrigSliceName;
										tmpFullPathMboxNoDrive = tmpFullPathMboxNoDrive.Remove(0, dotPos + 1);
									}
								}
							}
						}

						string fileFolder = string.Empty;
						dotPos = srcMboxFiles[i].ToString().LastIndexOf('\\');
						if (dotPos != -1)
						{
							fileFolder = srcMboxFiles[i].ToString().Substring(0, dotPos);
							// Only consecutive files in the same folder share a running count,
							// which resets to 1 when the folder changes. Paths in folders A, A, B
							// get 1, 2 and 1.
							if (fileFolder == prevDirSource || prevDirSource.Length == 0)
								fileNumberInFolder++;
							else
								fileNumberInFolder = 1;
							prevDirSource = fileFolder;
						}
						else
							fileNumberInFolder = i;
						// dirName is the mirrored output folder for this file.
						ReadFolderStructure(fileNumberInFolder, 9, null, dirName, srcMboxFiles[i].ToString(), "", null, null, null);
					}
					catch (Exception ex) { AppendLogLine(srcMboxFiles[i] + ": " + ex.Message); }
					i++;
				}
				string finalMessage;
				// Which finishing text is shown depends only on whether a stop was requested.
				if (stopRequested == true)
					finalMessage = Properties.Resources.ProcessFinishedSaveText;
				else
					finalMessage = Properties.Resources.ProcessFinishedNoSaveText;

				finalMessage += "\n\n\n" + Properties.Resources.ReExtractAllTextInfo + destinationTextBox.Text.Trim();

				try
				{
					string logLine = Resources.ResourceStrings.GetString(25234) + destinationTextBox.Text.Trim();
					AppendLogLine(logLine);
					if (stopRequested == true)
					{
						AppendLogLine(Properties.Resources.ReExtractAllTextInfo2);
					}
					else
					{
						AppendLogLine(Properties.Resources.ReExtractAllTextInfo3);
					}
				}
				catch { }
				// The destination is kept in a local before ResetControls, so the Explorer launch
				// below uses the folder from this run.
				string tmpSavingDirectory = destinationTextBox.Text;
				ResetControls();
				TopMostMessageBox.Show(finalMessage, messageCaption);
				if (ShowFinalDialog == true)
				{
					finalMessage = Resources.ResourceStrings.GetString(25413);
					TopMostMessageBox.Show(finalMessage, messageCaption);
				}

				// Show the logfile
				string errorFileName = outputFolder + Properties.Resources.ErrorsFileName;
				// Notepad opens only if a run wrote an error file under outputFolder.
				if (System.IO.File.Exists(errorFileName) == true)
				{
					Process.Start("notepad.exe", errorFileName);
				}

				// Open the destination directory:
				if (System.IO.Directory.Exists(tmpSavingDirectory) == true)
					Process.Start("explorer.exe", tmpSavingDirectory);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		/// <summary>
		/// The recursive delete uses the old destination before the text box is switched to
		/// exportFolder. Invoke sets the text on the control's own thread.
		/// </summary>
		private void ConvertToDatedPst()
		{
			// Mode 23: the messages go into the PST prepared at exportFolder (dest\<date>.pst); the temporary box folder goes
			Directory.Delete(destinationTextBox.Text, true);
			Invoke((MethodInvoker)delegate { destinationTextBox.Text = exportFolder; });
			ConvertMboxFiles();
		}

		private void UploadToImapServer()
		{
			try
			{
				// Each checked folder goes into the IMAP folder of its relative path under the target folder GmailOption/IMAPOption made
				// (ImapClient makes it, any missing level too); ReadFolderStructure appends through MailBee's Imap when retryCount is 1:
				string targetFolder = destinationTextBox.Text;
				imapScratchFolder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName; // its scratch files; deleted on close
				// The Aspose client is created for every run; the MailBee client only when
				// retryCount is 1, as the comment above says.
				Aspose.Email.Clients.Imap.ImapClient clientImap = new Aspose.Email.Clients.Imap.ImapClient(host, port, userName, password);
				MailBee.ImapMail.Imap clientImapX = null;
				if (retryCount == 1)
				{
					clientImapX = new MailBee.ImapMail.Imap();
					clientImapX.Connect(host, port);
					clientImapX.Login(userName, password);
				}
				for (int i = 0; i < srcMboxFiles.Count; i++)
				{
					if (stopRequested)
						break;
					// No separator is inserted, so the remainder's leading backslash becomes the
					// slash. With target "Backup", root "C:\mail" and file "C:\mail\Work\Inbox",
					// the name is "Backup/Work/Inbox".
					string folderName = targetFolder + srcMboxFiles[i].ToString().Substring(strSourceDirectory.Length).Replace('\\', '/').TrimEnd('/');
					clientImap.CreateFolder(folderName);
					ReadFolderStructure(i, 21, null, folderName, srcMboxFiles[i].ToString(), "", null, clientImap, clientImapX);
				}
				// The clients are closed once the loop ends, whether it finished or was stopped.
				clientImap.Dispose();
				if (clientImapX != null)
					clientImapX.Disconnect();

				// The summary and log lines pick their resource strings according to whether the
				// upload was stopped.
				string finalMessage = Resources.ResourceStrings.GetString(stopRequested ? 25059 : 25098) + Resources.ResourceStrings.GetString(26337) + targetFolder;
				AppendLogLine(Resources.ResourceStrings.GetString(26479) + targetFolder);
				AppendLogLine(Resources.ResourceStrings.GetString(stopRequested ? 25273 : 25328));
				ResetControls();
				TopMostMessageBox.Show(finalMessage, messageCaption);
				if (ShowFinalDialog == true)
					TopMostMessageBox.Show(Resources.ResourceStrings.GetString(26544), messageCaption);
			}
			catch (Exception ex)
			{
				// Any failure shows its message and resets the controls so the window can be used
				// again.
				MessageBox.Show(ex.Message);
				ResetControls();
			}
		}
	}
}
