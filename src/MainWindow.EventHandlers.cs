/*
 * Handles the main form's UI events. Browsing for a folder stores the chosen path in the path box
 * and in strSourceDirectory, and clears filesSelected. Tree check events copy a node's checked
 * state to its direct children, and drawing hides checkboxes on root nodes. Three link handlers
 * look up a string by number and pass it to Process.Start. Most handlers have empty bodies and
 * take no action when raised.
 */
using FolderSelect;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

namespace MSGDuplicatesRemover
{
	public partial class MainWindow : Form
	{
		private void OnAboutLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
		}

		private void OnLicenseLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
		}

		private void OnContactLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
		}

		/// <summary>
		/// Shows the folder picker, owned by this form's window handle. Only a confirmed choice
		/// changes state; a cancelled dialog leaves everything as it was.
		/// </summary>
		private void BrowseFolder_Click(object sender, EventArgs e)
		{
			try
			{
				FolderSelectDialog folderSelectDialog = new FolderSelectDialog();
				if (folderSelectDialog.ShowDialog(base.Handle))
				{
					this.pathBox.Text = folderSelectDialog.FileName;
					// Clears filesSelected so an earlier file selection does not carry over to the
					// newly chosen folder.
					this.filesSelected = false;
					this.strSourceDirectory = folderSelectDialog.FileName;
				}
			}
			catch
			{
				// Any exception from creating or showing the dialog is swallowed, and the files
				// group is hidden instead.
				this.filesGroup.Visible = false;
			}
		}

		private void OnSourceTextChanged(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Expands the whole subtree of the node whose event fired. Both branches give every direct
		/// child the node's own Checked value. A checked node with children checks them. Any other
		/// case takes the second branch, and on a leaf that branch loops over nothing.
		/// </summary>
		private void ExpandAndPropagateCheck(object sender, TreeViewEventArgs e)
		{
			e.Node.ExpandAll();
			if (e.Node.Nodes.Count != 0 && e.Node.Checked)
			{
				this.CheckChildNodes(e.Node);
			}
			else
			{
				this.UncheckChildNodes(e.Node);
			}
		}

		/// <summary>
		/// Copies the parent's Checked value onto each immediate child; this loop does not visit
		/// grandchildren.
		/// </summary>
		private void CheckChildNodes(TreeNode treeNode)
		{
			foreach (object obj in treeNode.Nodes)
			{
				TreeNode childNode = (TreeNode)obj;
				childNode.Checked = treeNode.Checked;
			}
		}

		/// <summary>
		/// Sets each direct child to the parent's Checked value, so an unchecked parent leaves its
		/// children unchecked.
		/// </summary>
		private void UncheckChildNodes(TreeNode treeNode)
		{
			foreach (object obj in treeNode.Nodes)
			{
				TreeNode childNode = (TreeNode)obj;
				childNode.Checked = treeNode.Checked;
			}
		}

		private void OnTreeNodeSelected(object sender, TreeViewEventArgs e)
		{
		}

		/// <summary>
		/// Level 0 is a root node, so top-level entries are drawn without a checkbox; every node
		/// then uses default drawing.
		/// </summary>
		private void TreeViewDrawNode(object sender, DrawTreeNodeEventArgs e)
		{
			if (e.Node.Level == 0)
			{
				TreeViewExtensions.HideCheckBox(e.Node);
			}
			e.DrawDefault = true;
		}

		private void OnFormShown(object sender, EventArgs e)
		{
		}

		private void OnRemoveButtonClick(object sender, EventArgs e)
		{
		}

		private void OnSelectAllClick(object sender, EventArgs e)
		{
		}

		private void OnDeleteButtonClick(object sender, EventArgs e)
		{
		}

		private void OnClearButtonClick(object sender, EventArgs e)
		{
		}

		private void OnStartButtonClick(object sender, EventArgs e)
		{
		}

		private void OnPanelPaint(object sender, PaintEventArgs e)
		{
		}

		private void OnOptionsChanged(object sender, EventArgs e)
		{
		}

		private void OnFormClosed(object sender, EventArgs e)
		{
		}

		private void OnHeaderPaint(object sender, PaintEventArgs e)
		{
		}

		private void OnSearchTextChanged(object sender, EventArgs e)
		{
		}

		private void OnStatusBarPaint(object sender, PaintEventArgs e)
		{
		}

		private void OnProgressBarPaint(object sender, PaintEventArgs e)
		{
		}

		private void OnListViewPaint(object sender, PaintEventArgs e)
		{
		}

		private void OnPreviewClick(object sender, EventArgs e)
		{
		}

		private void OnFooterPaint(object sender, PaintEventArgs e)
		{
		}

		private void OnFormClosing(object sender, CancelEventArgs e)
		{
		}

		private void OnCheckAllClick(object sender, EventArgs e)
		{
		}

		private void OnUncheckAllClick(object sender, EventArgs e)
		{
		}

		private void OnFilterChanged(object sender, EventArgs e)
		{
		}

		private void OnExportClick(object sender, EventArgs e)
		{
		}

		private void OnHelpClick(object sender, EventArgs e)
		{
		}

		private void OnTreePaint(object sender, PaintEventArgs e)
		{
		}

		private void OnResetClick(object sender, EventArgs e)
		{
		}

		private void OnCancelClick(object sender, EventArgs e)
		{
		}

		private void OnSettingsClick(object sender, EventArgs e)
		{
		}

		private void OnAboutClick(object sender, EventArgs e)
		{
		}

		private void OnRefreshClick(object sender, EventArgs e)
		{
		}

		private void OnOkClick(object sender, EventArgs e)
		{
		}

		private void OnMenuOpening(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Passes the string found under this numeric id to Process.Start as the file name; this
		/// handler does not catch any exception from the call.
		/// </summary>
		private void OpenWebsiteLink(object sender, LinkLabelLinkClickedEventArgs e)
		{
			Process.Start(new ProcessStartInfo(global::Resources.ResourceStrings.GetString(14733)));
		}

		private void OpenSupportLink(object sender, LinkLabelLinkClickedEventArgs e)
		{
			Process.Start(new ProcessStartInfo(global::Resources.ResourceStrings.GetString(15987)));
		}

		private void OpenDonateLink(object sender, LinkLabelLinkClickedEventArgs e)
		{
			Process.Start(new ProcessStartInfo(global::Resources.ResourceStrings.GetString(6066)));
		}

		/// <summary>
		/// Has an empty body, so raising this event causes no action.
		/// </summary>
		private void OnMainWindowShown(object sender, EventArgs e)
		{
		}
	}
}
