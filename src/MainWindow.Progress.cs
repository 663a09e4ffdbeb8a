/*
 * Progress, status and mapping updates for the main window, which worker threads can call. Each
 * handler checks InvokeRequired and, off the UI thread, re-invokes itself through a matching
 * delegate so every control change runs on the UI thread. FillMailboxMapping is called in order: 0
 * resets the grid, the KeywordMailboxes list and the context menu, then 1 builds the mailbox
 * strings and fills the grid. Those strings come from a selection dialog or from Contacts, and
 * each one is matched against AccountNames. UpdateProgress and UpdateStatusMessage turn integer
 * codes into progress-bar values and label text, and ApplyLicense configures the two mail
 * libraries.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Identity.Client;
using Resources;

namespace MSGDuplicatesRemover
{
	public partial class MainWindow : Form
	{
		private void OnFileNamePatternChanged(object sender, EventArgs e)
		{
			// Stores the combo's index as is, so it is -1 when nothing is selected.
			SelectedFileNamePattern = FileNamePatternComboBox.SelectedIndex;
		}

		/// <summary>
		/// iValue is a code: 0 resets, 1 builds and shows the mapping, -1 shows a message, and any
		/// positive value also moves the progress bar.
		/// </summary>
		private void FillMailboxMapping(int iValue)
		{
			try
			{
				if (mainPanel.InvokeRequired == false)
				{
					progressBar.Visible = true;
					MessageLabel.Visible = true;

					if (iValue > 0)
					{
						// Only positive values reach the bar; a value outside its Minimum and
						// Maximum throws and is swallowed by the catch below.
						progressBar.Value = iValue;
					}

					try
					{
						if(iValue == 0)
						{
							MessageLabel.Visible = true;
							MessageLabel.Text = ResourceStrings.GetString(18079);
							StartButton.Enabled = false;
							// Clearing the rows here matters because the code for value 1 fills
							// rows by index j after Rows.Add, which assumes the grid starts empty.
							ResultsGrid.Rows.Clear();
							KeywordMailboxes.Clear();
							gridContextMenu.Items.Clear();

							if(operationMode == 30)
							{
								ResultsGrid.Columns[1].HeaderText = ResourceStrings.GetString(18134);
							}
							else if(operationMode == 31 || operationMode == 32)
							{
								ResultsGrid.Columns[1].HeaderText = ResourceStrings.GetString(15750);
							}

						}
						else if (iValue == 1)
						{
							List<string> arrHostNameList = new List<string>();
							List<string> arrDomainNameList = new List<string>();

							// The selection dialog is used only when there are at least 100
							// contacts; with fewer, the mapping comes from the fallback below.
							if (Contacts.Length >= 100)
							{
								SearchMails objSearchMails = new SearchMails(Contacts, operationMode);
								try
								{
									objSearchMails.strMessageBoxCaption = messageCaption;
									objSearchMails.iListViewSelectedIndex = operationMode;
								}
								catch { }
								objSearchMails.ShowDialog();

								// Button code 2 accepts the selection; the two returned lists are
								// paired by index, and a pair missing on the host side throws and
								// is skipped.
								if (objSearchMails.iButtonPressed == 2)
								{
									arrDomainNameList = objSearchMails.strUserName;
									arrHostNameList = objSearchMails.strAccountsSelected;

									for (int i = 0; i < arrDomainNameList.Count; i++)
									{
										try
										{
											string strHostName = arrHostNameList[i];
											string strDomainName = arrDomainNameList[i];

											string emailID = strDomainName + ResourceStrings.GetString(18167) + strHostName + ResourceStrings.GetString(18172);
											KeywordMailboxes.Add(emailID);
										}
										catch { }
									}
								}
								objSearchMails.Dispose();
							}

							// This fallback also runs when the dialog was cancelled or produced
							// nothing, so the list is never left empty while contacts have
							// addresses.
							if (KeywordMailboxes.Count == 0)
							{
								try
								{
									for (int j = 0; j < Contacts.Length; j++)
									{
										try
										{
											string text = ((Aspose.Email.MailAddress)Contacts[j].EmailAddresses[0]).Address;

											// When the first address starts with the resource
											// prefix and a second address exists, the second one
											// is used instead.
											if (text.StartsWith(ResourceStrings.GetString(18175), StringComparison.OrdinalIgnoreCase))
											{
												if (Contacts[j].EmailAddresses.Count > 1)
												{
													text = ((Aspose.Email.MailAddress)Contacts[j].EmailAddresses[1]).Address;
												}
											}

											string strEmail = text;
											ListViewItem objItem = new ListViewItem();

											// Only the text before the first comma is kept as the
											// address part.
											string[] emailID = strEmail.Split(new char[] { ',' });

											// A contact with no addresses throws at the index
											// above and is skipped without stopping the loop.
											string strDomainName = (Contacts[j].DisplayName) + ResourceStrings.GetString(18167) + emailID[0] + ResourceStrings.GetString(18172);
											KeywordMailboxes.Add(strDomainName);

										}
										catch { }
									}
								}
								catch { }
							}
						

							// Removing the results tab and inserting it again places it at index
							// 1, which is the tab selected just below.
							mainTabs.TabPages.Remove(ResultsTabPage);
							mainTabs.TabPages.Insert(1, ResultsTabPage);
							MessageLabel.Visible = false;
							MessageLabel.Text = "";
							progressBar.Visible = false;
							mainTabs.SelectedIndex = 1;
							StartButton.Enabled = true;

							try
							{
								for (int j = 0; j < AccountNames.Count; j++)
								{
									try
									{
										ResultsGrid.Rows.Add();
										ResultsGrid.Rows[j].Cells[0].Value = AccountNames[j];
										// Every row starts with the same placeholder in column 1;
										// only a match in the loop further down replaces it.
										ResultsGrid.Rows[j].Cells[1].Value = ResourceStrings.GetString(6165);
										ResultsGrid.Rows[j].Cells[2].Value = ResourceStrings.GetString(15802);
									}
									catch { }
								}

								ToolStripMenuItem objMenuItem = null;

								for (int j = 0; j < KeywordMailboxes.Count; j++)
								{
									try
									{

										objMenuItem = (ToolStripMenuItem)gridContextMenu.Items.Add(KeywordMailboxes[j]);
										// Every mailbox string also becomes a context-menu entry
										// sharing the same click handler.
										objMenuItem.Click += new System.EventHandler(this.OnContextMenuItemClick);
									}
									catch { }
								}

								// Each account is compared with every mailbox string and nothing
								// stops the inner loop, so the last match found sets the cell.
								for (int j = 0; j < AccountNames.Count; j++)
								{
									try
									{
										string strRowElement = AccountNames[j];

										for (int i = 0; i < KeywordMailboxes.Count; i++)
										{
											try
											{
												string strCellValue = KeywordMailboxes[i];

												if (strCellValue.Contains(strRowElement))
												{
													ResultsGrid.Rows[j].Cells[1].Value = strCellValue;
												}
												else if (strCellValue.IndexOf(strRowElement, 0, StringComparison.OrdinalIgnoreCase) != -1)
												{
													ResultsGrid.Rows[j].Cells[1].Value = strCellValue;
												}
												else
												{
													// When no direct match exists, the account is cut
													// before its first '@', or before its first '.' if
													// it has no '@'. For example, "team.archive" gives
													// "team", which is then searched case-sensitively
													// and then case-insensitively; with neither
													// character, there is no further match.
													int index = strRowElement.IndexOf('@');

													if (index == -1)
													{
														index = strRowElement.IndexOf('.');
													}

													if (index != -1)
													{
														string strShortElement = strRowElement.Substring(0, index);

														if (strCellValue.Contains(strShortElement))
														{
															ResultsGrid.Rows[j].Cells[1].Value = strCellValue;
														}
														else if (strCellValue.IndexOf(strShortElement, 0, StringComparison.OrdinalIgnoreCase) != -1)
														{
															ResultsGrid.Rows[j].Cells[1].Value = strCellValue;
														}
													}
												}
											}
											catch { }
										}
									}
									catch { }
								}
							}
							catch { }

						}
						else if (iValue == -1)
						{
							MessageLabel.Visible = true;
							MessageLabel.Text = ResourceStrings.GetString(18182);
						}
					}
					catch { }
				}
				else
				{
					ScanProgressCallback callback = new ScanProgressCallback(FillMailboxMapping);
					this.Invoke(callback, new object[] { iValue });
				}
			}
			catch
			{
			}

		}

		/// <summary>
		/// Shows the given path in PathLabel, or hides the label when bShowFinal is true.
		/// </summary>
		private void SetPathStatus(string strDataSetLabel, bool bShowFinal)
		{
			try
			{
				if (mainPanel.InvokeRequired == false)
				{
					progressBar.Visible = true;
					PathLabel.Visible = true;
				}
				else
				{
					DisplayDataHandler callback = new DisplayDataHandler(SetPathStatus);
					this.Invoke(callback, new object[] { strDataSetLabel, bShowFinal });
				}
			}
			catch
			{
			}

			try
			{
				// This block makes its own InvokeRequired check on PathLabel, so on a worker
				// thread it marshals again, separately from the first block.
				if (PathLabel.InvokeRequired == true)
				{
					DisplayDataHandler callback = new DisplayDataHandler(SetPathStatus);
					this.Invoke(callback, new object[] { strDataSetLabel, bShowFinal });
				}
				else
				{
					if (bShowFinal)
					{
						PathLabel.Visible = false;
					}
					else
					{
						PathLabel.Visible = true;

						string strInfo = string.Empty;

						strInfo = strDataSetLabel;

						string stringToUse = strInfo;

						// Long text keeps only its last 80 characters behind a resource prefix.
						// For example, a 100-character path loses its first 20 characters.
						if (stringToUse.Length > 80)
						{
							stringToUse = stringToUse.Remove(0, stringToUse.Length - 80);
							stringToUse = ResourceStrings.GetString(6165) + stringToUse;
						}
						PathLabel.Text = stringToUse;
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Positive values move the progress bar; the label shows fixed messages for -1 and 0.
		/// Value 1 uses a folder-and-count message, and other values except -2 use the same message
		/// with a different ending.
		/// </summary>
		private void UpdateProgress(int iValue)
		{
			try
			{
				if (mainPanel.InvokeRequired == false)
				{
					progressBar.Visible = true;
					MessageLabel.Visible = true;

					if (iValue > 0)
					{
						progressBar.Value = iValue;
					}
				}
				else
				{
					ProgressValueCallback callback = new ProgressValueCallback(UpdateProgress);
					this.Invoke(callback, new object[] { iValue });
				}
			}
			catch
			{
			}

			try
			{
				// The first block only sets visibility and the bar value; label text is chosen
				// here, and -2 leaves the current text untouched.
				if (MessageLabel.InvokeRequired == true)
				{
					ProgressValueCallback callback = new ProgressValueCallback(UpdateProgress);
					this.Invoke(callback, new object[] { iValue });
				}
				else
				{
					if (iValue == -1)
					{
						MessageLabel.Visible = true;
						MessageLabel.Text = ResourceStrings.GetString(18271);
					}
					else if (iValue == 0)
					{
						MessageLabel.Visible = true;
						MessageLabel.Text = ResourceStrings.GetString(18330);
					}
					else if (iValue == 1)
					{
						MessageLabel.Visible = true;

						string strInfo = string.Empty;

						// ShortFolderPath is read as is when the message is built.
						strInfo = ShortFolderPath + ResourceStrings.GetString(18379) + iValue.ToString() + ResourceStrings.GetString(18386);

						MessageLabel.Text = strInfo;

					}
					else if (iValue != -2)
					{
						MessageLabel.Visible = true;

						string strInfo = string.Empty;

						strInfo = ShortFolderPath + ResourceStrings.GetString(18379) + iValue.ToString() + ResourceStrings.GetString(18423);

						MessageLabel.Text = strInfo;
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Negative codes -1 to -3 pick messages, with the text also depending on operationMode.
		/// Other values show the bar, and positive ones also set its value.
		/// </summary>
		private void UpdateStatusMessage(int iValue)
		{
			try
			{
				if (mainPanel.InvokeRequired == false)
				{
					if (iValue == -1)
					{
						MessageLabel.Visible = true;

						if(operationMode == 27)
							MessageLabel.Text = ResourceStrings.GetString(18462);
						else
							MessageLabel.Text = ResourceStrings.GetString(18547);

						// Codes -1 and -2 hide the bar, and -3 leaves it as it was.
						progressBar.Visible = false;
					}
					else if (iValue == -2)
					{
						MessageLabel.Visible = true;

						if (operationMode == 27)
							MessageLabel.Text = ResourceStrings.GetString(18626);
						else if (operationMode == 28)
							MessageLabel.Text = ResourceStrings.GetString(18707);
						else
							MessageLabel.Text = ResourceStrings.GetString(18768);
						
						progressBar.Visible = false;
					}
					else if (iValue == -3)
					{
						MessageLabel.Visible = true;
						MessageLabel.Text = ResourceStrings.GetString(18843);
					}
					else
					{
						progressBar.Visible = true;
						MessageLabel.Visible = true;
						// Values below -3 only make the bar and label visible without changing
						// text.
						if (iValue > 0)
						{
							progressBar.Value = iValue;
						}
					}
				}
				else
				{
					StatusMessageCallback callback = new StatusMessageCallback(UpdateStatusMessage);
					this.Invoke(callback, new object[] { iValue });
				}
			}
			catch
			{
			}

			try
			{
				// On the UI thread both blocks run, so codes -1 to -3 set the same text twice;
				// this block alone covers 0, 1 and counts above 1.
				if (MessageLabel.InvokeRequired == true)
				{
					StatusMessageCallback callback = new StatusMessageCallback(UpdateStatusMessage);
					this.Invoke(callback, new object[] { iValue });
				}
				else
				{
					if (iValue == -1)
					{
						MessageLabel.Visible = true;

						if (operationMode == 27)
							MessageLabel.Text = ResourceStrings.GetString(18462);
						else
							MessageLabel.Text = ResourceStrings.GetString(18547);

						progressBar.Visible = false;
					}
					else if (iValue == -2)
					{
						MessageLabel.Visible = true;

						if (operationMode == 27)
							MessageLabel.Text = ResourceStrings.GetString(18626);
						else if (operationMode == 28)
							MessageLabel.Text = ResourceStrings.GetString(18707);
						else
							MessageLabel.Text = ResourceStrings.GetString(18768);

						progressBar.Visible = false;
					}
					else if (iValue == -3)
					{
						MessageLabel.Visible = true;
						MessageLabel.Text = ResourceStrings.GetString(18843);
					}
					else if (iValue == 0)
					{
						MessageLabel.Visible = true;
						MessageLabel.Text = ResourceStrings.GetString(18330);
					}
					else if (iValue == 1)
					{
						MessageLabel.Visible = true;

						string strInfo = string.Empty;

						strInfo = strInfo + ResourceStrings.GetString(18908) + ResourceStrings.GetString(18955);

						MessageLabel.Text = strInfo;
					}
					else if (iValue > 1)
					{
						MessageLabel.Visible = true;

						string strInfo = string.Empty;

						// For example, iValue 5 gives the text of resource 18970, then "5", then
						// the text of resource 19019.
						strInfo = strInfo + ResourceStrings.GetString(18970) + iValue.ToString() + ResourceStrings.GetString(19019);

						MessageLabel.Text = strInfo;
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Each library is configured in its own try, so a failure in one neither stops the other
		/// nor skips setting LicenseState.
		/// </summary>
		private void ApplyLicense()
		{
			try
			{
				string base64 = ResourceStrings.GetString(19032);
				// The resource is Base64 text; its decoded bytes, after a UTF-8 round trip, are
				// passed to the library as a stream.
				byte[] bytes1 = Convert.FromBase64String(base64);
				string asposeLicenseFile = Encoding.UTF8.GetString(bytes1);
				byte[] bytes2 = Encoding.UTF8.GetBytes(asposeLicenseFile);
				MemoryStream stream = new MemoryStream(bytes2);
				Aspose.Email.License objLicense = new Aspose.Email.License();
				objLicense.SetLicense(stream);
			}
			catch { }

			try
			{
				MailBee.Global.LicenseKey = ResourceStrings.GetString(21714);
			}
			catch { }

			// Set unconditionally, whether or not either license call succeeded.
			LicenseState = ResourceStrings.GetString(21793);
		}

		/// <summary>
		/// Replaces the whole text of destinationTextBox rather than appending, marshalling to the
		/// UI thread when needed.
		/// </summary>
		private void SetLogText(string strText)
		{
			try
			{
				if (this.mainPanel.InvokeRequired == false)
				{
					this.destinationTextBox.Text = strText;
				}
				else
				{
					LogTextCallback callback = new LogTextCallback(SetLogText);
					this.Invoke(callback, new object[] { strText });
				}
			}
			catch
			{
			}
		}
	}
}
