/*
 * Switches the main window between numbered screen layouts by setting the first tab's caption from
 * the string resources and showing or hiding controls, and hands the call to the UI thread when it
 * comes from another thread. States 1 to 3 remove the results tab, state 4 brings back the main
 * panel and resets defaults, and other values change nothing. Any exception is swallowed, so a
 * failed switch can leave the layout partly applied.
 */
using System.Windows.Forms;

namespace MSGDuplicatesRemover
{
	public partial class MainWindow : Form
	{
		private void ApplyState(int state)
		{
			try
			{
				// When called off the UI thread, the else branch runs ApplyState again on the
				// control's thread through Invoke, which waits until the layout is applied.
				if (!mainTabs.InvokeRequired)
				{
					if (state != 1)
					{
						if (state != 2)
						{
							if (state != 3)
							{
								if (state != 4)
								{

								}
								else
								{
									mainTabs.TabPages[0].Text = Resources.ResourceStrings.GetString(2777);

									mainPanel.Visible = true;
									resultTree.Visible = false;


									actionButton.Text = Resources.ResourceStrings.GetString(2806);

									// In modes 30 to 32 with the skip-folder box checked, this
									// caption replaces the one just set.
									if ((operationMode == 30 || operationMode == 31 || operationMode == 32) && SkipFolderCreationCheckBox.Checked)
									{
										actionButton.Text = Resources.ResourceStrings.GetString(2823);
									}

									InitializeDefaults();
								}
							}
							else
							{
								mainTabs.TabPages[0].Text = Resources.ResourceStrings.GetString(2733);
								mainTabs.TabPages.Remove(ResultsTabPage);

								resultTree.Visible = true;
								helpButton.Visible = true;
								folderPanel.Visible = true;

								pathBox.Visible = false;
								browseFolderButton.Visible = false;
								selectFilesButton.Visible = false;
								sourceHintLabel.Visible = false;
								descriptionBox.Visible = false;

								sourceFolderLabel.Visible = false;
								// State 3 hides the source-selection controls that state 2 shows,
								// leaving the result tree, help button and folder panel visible.
								mainPanel.Visible = false;

								actionButton.Text = Resources.ResourceStrings.GetString(2762);
							}
						}
						else
						{
							mainTabs.TabPages[0].Text = Resources.ResourceStrings.GetString(2704);
							mainTabs.TabPages.Remove(ResultsTabPage);

							helpButton.Visible = true;
							folderPanel.Visible = true;
							pathBox.Visible = true;
							browseFolderButton.Visible = true;
							selectFilesButton.Visible = true;
							sourceHintLabel.Visible = true;
							sourceFolderLabel.Visible = true;

							descriptionBox.Visible = false;
							resultTree.Visible = false;
							mainPanel.Visible = false;

							// States 3 and 4 never set filesGroup or cancelButton, so those keep
							// whatever visibility an earlier state gave them.
							filesGroup.Visible = false;
							cancelButton.Visible = false;
						}
					}
					else
					{
						mainTabs.TabPages[0].Text = Resources.ResourceStrings.GetString(2689);
						mainTabs.TabPages.Remove(ResultsTabPage);

						descriptionBox.Visible = true;
						helpButton.Visible = false;
						sourceFolderLabel.Visible = false;
						pathBox.Visible = false;
						browseFolderButton.Visible = false;
						selectFilesButton.Visible = false;
						sourceHintLabel.Visible = false;
						folderPanel.Visible = false;
						resultTree.Visible = false;

						filesGroup.Visible = false;
						mainPanel.Visible = false;
						cancelButton.Visible = false;
					}
				}
				else
				{
					ApplyStateDelegate invoker = new ApplyStateDelegate(ApplyState);
					object[] args = {
										 state };
					this.Invoke(invoker, args);
				}
			}
			catch
			{
			}
		}
	}
}
