/*
 * Builds the result tree of message files and keeps the form's option controls in step with the
 * user's choices. FillTree is run from the background worker in RunFillTreeWork. It either scans
 * the source directory or lists the files picked in the file dialog, and it adds every node
 * through Invoke. It calls RefreshTreeView once nodes are added or an exception occurs, and that
 * method sorts, expands and selects on the UI thread. The other handlers follow check boxes, the
 * selected tab and operationMode, collect grid entries into KeywordMailboxes before a scan, and
 * load filter settings from a Base64 file.
 */
using Microsoft.Identity.Client;
using Resources;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace MSGDuplicatesRemover
{
	public partial class MainWindow : Form
	{
		// <b>FillTree()</b>
		//
		//Fills the tree with the message files of the selected directory, or with
		//the files picked in the file dialog.
		//</summary>
		public void FillTree()
		{
			// Any exception from either branch is caught below and still leads to RefreshTreeView,
			// so the cancel button and file group are hidden again.
			try
			{
				TreeNode treenodeParent;
				string strText = string.Empty;
				string strFilePath = string.Empty;
				int iFile, j;
				int iSlashIndex;
				string szText;
				int iLastIndex;
				TreeNode treenodeChild;
				// filesSelected picks the source: when false the whole source directory is shown,
				// and when true the dialog's FileNames are listed.
				if (!filesSelected)
				{
					// Nodes are added through resultTree.Invoke because FillTree is run from the
					// background worker, and after each call the parent for the next level is read
					// from rootNode.
					this.resultTree.Invoke(new Add(AddTreeNode), new object[] { null, System.Environment.MachineName, 0, 0 });
					treenodeParent = this.rootNode;

					strText = string.Empty;

					try
					{
						int iNumberContentonly = 0;

						// Counts only top-level entries that match the search pattern and whose
						// lower-cased path ends with the second resource text. A cancel stops the
						// count early, so the label then shows the files seen so far.
						string[] filePathsI = Directory.GetFiles(this.strSourceDirectory, ResourceStrings.GetString(6172),
										 SearchOption.TopDirectoryOnly);
						for (int iPath = 0; iPath < filePathsI.Length; iPath++)
						{
							if (cancelRequested)
							{
								break;
							}
							string strPath = filePathsI[iPath];
							if (strPath.ToLower().EndsWith(ResourceStrings.GetString(31244)))
							{
								iNumberContentonly += 1;
							}
						}


						// The directory node label is the directory, a text, the count and a
						// closing text. If GetFiles throws, for example on a missing or unreadable
						// directory, the label falls back to the bare directory.
						strText = this.strSourceDirectory + ResourceStrings.GetString(18167) + iNumberContentonly.ToString() + ResourceStrings.GetString(18172);
					}

					catch
					{
						strText = this.strSourceDirectory;
					}

					this.resultTree.Invoke(new Add(AddTreeNode), new object[] { treenodeParent, strText, 2, 2 });
					treenodeParent = this.rootNode;

					// The node's Tag keeps strSourceDirectory, while ScanFolderTree is given the
					// text of pathBox.
					treenodeParent.Tag = this.strSourceDirectory;
					ScanFolderTree(this.pathBox.Text, treenodeParent);
					RefreshTreeView();
				}
				else
				{
					strFilePath = string.Empty;
					// Separators are mapped to backslashes so the LastIndexOf('\\') searches below
					// split off the file name.
					string[] strFileNames = Array.ConvertAll(fileDialog.FileNames, f => f.Replace(Path.DirectorySeparatorChar, '\\'));
					j = strFileNames.Length;



					if (strFileNames.Length > 0)
					{
						// The folder of the first picked file becomes strSourceDirectory and the
						// directory node's label. If the first name has no backslash, no nodes are
						// added at all.
						iLastIndex = strFileNames[0].ToString().LastIndexOf('\\');
						if (iLastIndex != -1)
						{
							this.strSourceDirectory = strFileNames[0].ToString().Substring(0, iLastIndex);
							this.resultTree.Invoke(new Add(AddTreeNode), new object[] { null, System.Environment.MachineName, 0, 0 });
							treenodeParent = this.rootNode;

							this.resultTree.Invoke(new Add(AddTreeNode), new object[] { treenodeParent, this.strSourceDirectory, 2, 2 });
							treenodeParent = this.rootNode;

							treenodeParent.Tag = this.strSourceDirectory;
							// With ShowFinalDialog set, at most the first 25 picked files are
							// listed, so 40 picked files give 25 child nodes and 10 give 10.
							if (ShowFinalDialog && j >= 25)
							{
								j = 25;
							}
							for (iFile = 0; iFile < j; iFile++)
							{
								strFilePath = strFileNames[iFile];
								szText = string.Empty;
								iSlashIndex = strFilePath.ToString().LastIndexOf('\\');
								if (iSlashIndex != -1)
								{
									szText = strFilePath.ToString().Substring(iSlashIndex + 1);
								}
								// A name longer than five characters whose last five match the
								// resource text has them cut off, so a 12-character name becomes a
								// 7-character label. Shorter names are kept whole.
								if (szText.Length > 5)
								{
									string szExtension = szText.Substring(szText.Length - 5, 5);
									if (szExtension == ResourceStrings.GetString(34116))
										szText = szText.Remove(szText.Length - 5);
								}
								this.resultTree.Invoke(new Add(AddTreeNode), new object[] { treenodeParent, szText, 23, 23 });
								treenodeChild = this.rootNode;
								// Each child node's Tag holds the full path, while its label holds
								// only the short name.
								treenodeChild.Tag = strFilePath;
							}
						}
						// The first picked file is written back to the dialog and kept as
						// lastSearchText, though RefreshTreeView replaces lastSearchText in both
						// of its branches.
						this.fileDialog.FileName = strFileNames[0];
						this.lastSearchText = this.fileDialog.FileName;

						RefreshTreeView();
					}

				}
			}
			catch (System.Exception)
			{
				RefreshTreeView();
			}
		}

		/// <summary>
		/// Restores the idle state after a fill: it hides the cancel button and file group, clears
		/// cancelRequested so the next counting loop is not stopped at once, then sorts, expands
		/// and focuses the tree. When called off the UI thread it re-enters itself through Invoke
		/// and returns, and any exception is swallowed.
		/// </summary>
		private void RefreshTreeView()
		{
			try
			{
				if (this.resultTree.InvokeRequired)
				{
					this.Invoke(new RefreshTreeViewDelegate(this.RefreshTreeView));
					return;
				}
				this.cancelButton.Visible = false;
				cancelRequested = false;
				this.filesGroup.Visible = false;
				this.resultTree.Sort();
				//show list here
				if (this.resultTree.Nodes.Count > 0)
				{
					// lastSearchText becomes the first root node's FullPath, or the source
					// directory when the tree is empty.
					this.lastSearchText = this.resultTree.Nodes[0].FullPath;
					this.resultTree.ExpandAll();
					this.resultTree.SelectedNode = this.resultTree.Nodes[0];
					this.resultTree.Focus();
				}
				else
				{
					this.lastSearchText = this.strSourceDirectory;
					this.resultTree.ExpandAll();
					this.resultTree.Focus();
				}
			}
			catch
			{
				;
			}
		}

		//  <summary> <b>RunFillTreeWork(object sender, DoWorkEventArgs e)</b>
		//
		//	Background worker fills tree of all msg files in a given directory
		//  </summary>
		private void RunFillTreeWork(object sender, DoWorkEventArgs e)
		{
			try
			{
				// Exceptions that FillTree lets through are swallowed here instead of being passed
				// on to the worker.
				FillTree();
			}
			catch
			{
				;
			}
		}

		// <b>ShowRowContextMenu(object sender, DataGridViewCellEventArgs e)</b>
		//
		// shows the context menu for a click in the third column of the grid.
		private void ShowRowContextMenu(object sender, DataGridViewCellEventArgs e)
		{
			// RowIndex -1, the header row, is excluded, and the clicked row index is kept in the
			// menu's Tag.
			if (e.RowIndex >= 0 && e.ColumnIndex == 2) //0-based
			{
				gridContextMenu.Tag = e.RowIndex;
				gridContextMenu.Show(Cursor.Position);
			}
		}

		//  <summary> <b>ValidateRowsAndStart(object sender, EventArgs e)</b>
		//
		// collects the mailbox entries from the grid and starts the scan.
		//  </summary>
		private void ValidateRowsAndStart(object sender, EventArgs e)
		{
			// Stays true only while no readable row yields a value other than resource 6165. A row
			// whose second cell is null throws and is skipped without touching the flag, so an
			// empty grid shows the warning instead of starting a scan.
			bool bShowRemoval = true;
			KeywordMailboxes.Clear();
			foreach (System.Windows.Forms.DataGridViewRow row in ResultsGrid.Rows)
			{
				try
				{
					string strAddCell = row.Cells[1].Value.ToString();

					try
					{
						int InStrRetVal;
						// When the first marker text is found at index n, characters 0 to n are
						// removed, so n = 10 drops 11 characters. Two more texts are then removed
						// everywhere, and a failure here keeps the cell as it was read.
						InStrRetVal = strAddCell.IndexOf(ResourceStrings.GetString(18167), 0);
						if ((InStrRetVal != -1))
						{
							strAddCell = strAddCell.Remove(0, (InStrRetVal + 1));
							strAddCell = strAddCell.Replace(ResourceStrings.GetString(34127), "");
							strAddCell = strAddCell.Replace(ResourceStrings.GetString(18172), "");
						}
					}

					catch
					{
					}

					// Every row read without error is added, including those equal to resource
					// 6165, which only the flag ignores.
					KeywordMailboxes.Add(strAddCell);
					if (strAddCell != ResourceStrings.GetString(6165))
					{
						bShowRemoval = false;

					}

				}
				catch
				{

				}
			}
			if (bShowRemoval)
			{
				string strMsg = ResourceStrings.GetString(34130);
				MessageBoxButtons messageBoxButtons = MessageBoxButtons.OK;
				System.Windows.Forms.MessageBox.Show(strMsg, messageCaption, messageBoxButtons, MessageBoxIcon.Exclamation);
			}
			else
			{
				// The start button is disabled in every mode. Mode 30 starts the mailbox scan,
				// modes 31 and 32 start the IMAP scan, and any other mode starts nothing.
				StartButton.Enabled = false;
				mainTabs.SelectedIndex = 0;
				if ((operationMode == 30))
				{
					StartMailboxScan();
				}
				else if (operationMode == 31 || operationMode == 32)
				{
					StartImapScan();
				}

			}
		}

		//  <summary> <b>PrepareInputControls(object sender, EventArgs e)</b>
		//
		// resets the input controls for entering the account data.
		//  </summary>
		private void PrepareInputControls(object sender, EventArgs e)
		{
			// Mode 30 hides the password fields, while every other mode shows them, and all
			// account fields are enabled in every mode.
			mainTabs.SelectedIndex = 0;
			progressBar.Visible = false;
			MessageLabel.Visible = false;
			MessageLabel.Text = "";
			destinationKind = ResourceStrings.GetString(5633);
			FileNamePatternComboBox.Enabled = false;
			FileNamePatternComboBox.Visible = false;
			fileNamePatternLabel.Visible = false;
			filterLabel.Visible = false;
			destinationTextBox.Visible = false;
			browseButton.Visible = false;
			dateFilterLabel.Visible = true;
			userNameTextBox.Visible = true;
			if (operationMode == 30)
			{
				passwordLabel.Visible = false;
				passwordTextBox.Visible = false;
			}
			else
			{
				passwordLabel.Visible = true;
				passwordTextBox.Visible = true;
			}
			userNameTextBox.Enabled = true;
			passwordTextBox.Enabled = true;
			serverTextBox.Enabled = true;
			portTextBox.Enabled = true;
			actionButton.Text = ResourceStrings.GetString(2823);
		}

		//  <summary> <b>OnTabChanged(object sender, EventArgs e)</b>
		//
		// sets the action button text for the selected tab.
		//  </summary>
		private void OnTabChanged(object sender, EventArgs e)
		{
			// The tab is matched on its trimmed caption text, not on its index.
			string strTabText = mainTabs.SelectedTab.Text.Trim();
			if ((strTabText == ResourceStrings.GetString(2777)))
			{
				// When advanced and custom suffix are both checked, InitializeDefaults runs before
				// the button text is set.
				if ((advancedCheck.Checked == true && customSuffixCheckBox.Checked == true))
				{
					InitializeDefaults();
				}
				actionButton.Text = ResourceStrings.GetString(34424);
				// In modes 30 to 32, a checked SkipFolderCreationCheckBox replaces the text with
				// the same one OnOverwriteCheckChanged uses for that state.
				if ((operationMode == 30 || operationMode == 31 || operationMode == 32))
				{
					if (SkipFolderCreationCheckBox.Checked)
					{
						actionButton.Text = ResourceStrings.GetString(2823);

					}
				}
			}

		}

		private void OnOverwriteCheckChanged(object sender, EventArgs e)
		{

			if (SkipFolderCreationCheckBox.Checked)
				actionButton.Text = ResourceStrings.GetString(2823);
			else
				actionButton.Text = ResourceStrings.GetString(2762);

		}

		private void OnSortCheckChanged(object sender, EventArgs e)
		{
			if (LocalizedFolderNamesCheckBox.Checked)
				folderLanguageCombo.Enabled = true;
			else
				folderLanguageCombo.Enabled = false;
		}

		private void OnSortComboChanged(object sender, EventArgs e)
		{
			// SelectedIndex is stored as it is, so it is -1 when nothing is selected.
			folderLanguage = folderLanguageCombo.SelectedIndex;
		}

		//  <summary> <b>OnAdvancedCheckChanged(object sender, EventArgs e)</b>
		//
		// shows/hides the advanced filter controls.
		//  </summary>
		private void OnAdvancedCheckChanged(object sender, EventArgs e)
		{
			// The Visible state of each listed advanced control mirrors the check box.
			if (advancedCheck.Checked)
			{
				advancedPanel.Visible = true;
				dateCheckBox.Visible = true;
				fromFilterCheck.Visible = true;
				subjectFilterCheck.Visible = true;
				toFilterCheck.Visible = true;
				excludeSenderDomainCheck.Visible = true;
				customSuffixCheckBox.Visible = true;
				fromDatePicker.Visible = true;
				toDatePicker.Visible = true;
				advancedLabel.Visible = true;
				fromFilterTextBox.Visible = true;
				toFilterTextBox.Visible = true;
				subjectFilterTextBox.Visible = true;
				excludeSenderDomainTextBox.Visible = true;
				customNameTextBox.Visible = true;
			}
			else
			{
				advancedPanel.Visible = false;
				dateCheckBox.Visible = false;
				fromFilterCheck.Visible = false;
				subjectFilterCheck.Visible = false;
				toFilterCheck.Visible = false;
				excludeSenderDomainCheck.Visible = false;
				customSuffixCheckBox.Visible = false;
				fromDatePicker.Visible = false;
				toDatePicker.Visible = false;
				advancedLabel.Visible = false;
				fromFilterTextBox.Visible = false;
				toFilterTextBox.Visible = false;
				subjectFilterTextBox.Visible = false;
				excludeSenderDomainTextBox.Visible = false;
				customNameTextBox.Visible = false;
			}
		}

		//  <summary> <b>OnLoadSettingsClick(object sender, EventArgs e)</b>
		//
		//import a filter settings file previously exported.
		//  </summary>
		private void OnLoadSettingsClick(object sender, EventArgs e)
		{
			// Only Cancel is rejected, and any other result goes on to read the file.
			DialogResult result = loadDialog.ShowDialog(); // Show the dialog.
			if (result != DialogResult.Cancel)
			{
				try
				{
					string filePath = loadDialog.FileName;
					// The file is UTF-8 text holding Base64, and the decoded bytes are again UTF-8
					// text. That text must contain the marker resource 34441, or the load stops
					// with an error before any control changes.
					byte[] b = System.IO.File.ReadAllBytes(filePath);
					string v = UTF8Encoding.UTF8.GetString(b);
					byte[] b2 = Convert.FromBase64String(v);
					string v2 = UTF8Encoding.UTF8.GetString(b2);
					int iv = 1;
					if ((v2.IndexOf(ResourceStrings.GetString(34441), 0) == -1))
					{
						string strMsg = ResourceStrings.GetString(34470);
						System.Windows.Forms.DialogResult messageBoxButtons = System.Windows.Forms.MessageBox.Show(strMsg, messageCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
						return;
					}

					// Fields are split on any character of resource 31166, with empty pieces
					// dropped. Index 0 is skipped, and each field begins with a flag token that,
					// when equal to resource 34525, is followed by its value tokens.
					string[] strarr = v2.Split(ResourceStrings.GetString(31166).ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
					iv = 1;
					// A set date flag takes two more tokens, the from and to dates, parsed by
					// Convert.ToDateTime in the current culture, so iv goes from 1 to 4. A cleared
					// flag moves iv only to 2.
					if ((strarr[iv] == ResourceStrings.GetString(34525)))
					{

						iv += 1;
						dateCheckBox.Checked = true;
						DateTime setdate;
						setdate = Convert.ToDateTime(strarr[iv]);
						iv += 1;
						DateTime setdate2 = setdate;
						setdate = Convert.ToDateTime(strarr[iv]);
						iv += 1;
						DateTime setdate3 = setdate;
						fromDatePicker.Value = setdate2;
						toDatePicker.Value = setdate3;
					}
					else
					{
						iv += 1;
						dateCheckBox.Checked = false;
					};
					string v3;
					// The from, to, subject, excluded address, excluded domain and custom name
					// fields each take a flag and, when set, one text token. A cleared field
					// unchecks its box but leaves its text unchanged.
					if ((strarr[iv] == ResourceStrings.GetString(34525)))
					{

						iv += 1;
						fromFilterCheck.Checked = true;
						v3 = strarr[iv];
						iv += 1;
						fromFilterTextBox.Text = v3;
					}
					else
					{

						iv += 1;
						fromFilterCheck.Checked = false;
					};


					if ((strarr[iv] == ResourceStrings.GetString(34525)))
					{

						iv += 1;
						toFilterCheck.Checked = true;
						v3 = strarr[iv];
						iv += 1;
						toFilterTextBox.Text = v3;
					}
					else
					{

						iv += 1;
						toFilterCheck.Checked = false;
					};


					if ((strarr[iv] == ResourceStrings.GetString(34525)))
					{

						iv += 1;
						subjectFilterCheck.Checked = true;
						v3 = strarr[iv];
						iv += 1;
						subjectFilterTextBox.Text = v3;
					}
					else
					{

						iv += 1;
						subjectFilterCheck.Checked = false;
					};


					if ((strarr[iv] == ResourceStrings.GetString(34525)))
					{

						iv += 1;
						excludeSenderAddressCheck.Checked = true;
						v3 = strarr[iv];
						iv += 1;
						excludeSenderAddressTextBox.Text = v3;

					}
					else
					{

						iv += 1;
						excludeSenderAddressCheck.Checked = false;

					};


					if ((strarr[iv] == ResourceStrings.GetString(34525)))
					{

						iv += 1;
						excludeSenderDomainCheck.Checked = true;
						v3 = strarr[iv];
						iv += 1;
						excludeSenderDomainTextBox.Text = v3;

					}
					else
					{

						iv += 1;
						excludeSenderDomainCheck.Checked = false;

					};

					if ((strarr[iv] == ResourceStrings.GetString(34525)))
					{

						iv += 1;
						customSuffixCheckBox.Checked = true;
						v3 = strarr[iv];
						iv += 1;
						customNameTextBox.Text = v3;

					}
					else
					{

						iv += 1;
						customSuffixCheckBox.Checked = false;

					};

					// The header comparison field is a flag only, with no value token.
					if ((strarr[iv] == ResourceStrings.GetString(34525)))
					{

						iv += 1;
						compareHeadersCheck.Checked = true;

					}
					else
					{

						iv += 1;
						compareHeadersCheck.Checked = false;

					};

					// The success message appears only after every field has been read.
					string strMsg0 = ResourceStrings.GetString(34534);
					System.Windows.Forms.DialogResult messageBoxButtons0 = System.Windows.Forms.MessageBox.Show(strMsg0, messageCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				catch
				{
					// A Base64 error, an unparsable date or too few tokens all end here with the
					// same message as a missing marker. Controls set before the failure keep their
					// new values.
					string strMsg = ResourceStrings.GetString(34470);
					DialogResult result2 = System.Windows.Forms.MessageBox.Show(strMsg, messageCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}
	}
}
