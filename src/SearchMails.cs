/*
 * A mailbox picker dialog: it fills a checkable list with one row per distinct name and address
 * pair, then hands the checked pairs back to the caller through public lists. The rows come from a
 * Contact array given to the constructor, or from a comma-separated text file the user opens with
 * the Browse button. Every path that adds a row also appends to two private lists in the same
 * order, and buttonOK_Click depends on that by indexing those lists with the row position. When
 * the list is empty, both SearchMails_Shown and buttonBrowse_Click show a notice and start a
 * process named by a resource string.
 */
namespace MSGDuplicatesRemover
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Windows.Forms;
    using MSGDuplicatesRemover;
    using Resources;
    using Aspose.Email.PersonalInfo;
    using Aspose.Email.Mapi;
    using Aspose.Email;

    /// <summary>
    /// The caller reads iButtonPressed, strUserName and strAccountsSelected after the form closes.
    /// </summary>
    public class SearchMails : System.Windows.Forms.Form
    {


        /// <summary>
        /// Set by the constructor. The values 31 and 32 change the tab caption, the label, the
        /// empty-list prompt and the warning text.
        /// </summary>
        public int iListViewSelectedIndex = -1;
        /// <summary>
        /// Stays -1 unless Cancel is confirmed (1) or OK is pressed with at least one row checked
        /// (2).
        /// </summary>
        public int iButtonPressed = -1;
        public string strMessageBoxCaption;
        /// <summary>
        /// Filled only by buttonOK_Click, in step with strAccountsSelected, with one entry per
        /// checked row in row order.
        /// </summary>
        public List<string> strUserName = new List<string>();
        public List<string> strAccountsSelected = new List<string>();

        /// <summary>
        /// Parallel to the rows of listViewMailboxes: index i holds the address of row i, and
        /// lstMyUserNames[i] holds its name.
        /// </summary>
        List<string> lstAccountNames = new List<string>();
        List<string> lstMyUserNames = new List<string>();
        /// <summary>
        /// Each BuildList call appends to this list, and nothing here clears it.
        /// </summary>
        List<MapiMessage> lstReceivedMails = new List<MapiMessage>();

        int iFlag;
        List<string> lstConstant = new List<string>();
        private Thread workerThread;
        private ContextMenuStrip contextMenuMailboxes;
        private ImageList imageListIcons;
        private SaveFileDialog saveFileDialog;
        private ListView listViewMailboxes;
        private Label labelSearchCriteria;
        private TextBox textBoxFilePath;
        private Button buttonBrowse;
        private ColumnHeader columnName;
        private ColumnHeader columnEmailAddress;
        private Button buttonCancel;
        private Button buttonOK;
        private CheckBox checkBoxSelectAll;
        private Label labelBuyNow;
        private TabControl tabControlSearch;
        private TabPage tabPageMailboxes;
        private TabPage tabPageUserList;
        private OpenFileDialog openFileDialog;

        // Required designer variable.
        private System.ComponentModel.IContainer components = null;

        public SearchMails(Contact[] MailboxesAdmin, int iListViewIndex)
        {
            // InitializeComponent must run first, because the code below writes to controls it
            // creates.
            InitializeComponent();

            try
            {
                iListViewSelectedIndex = iListViewIndex;

                // Failures here are swallowed, so the designer captions stay in place.
                if ((iListViewSelectedIndex == 31) || (iListViewSelectedIndex == 32))
                {
                    this.tabPageMailboxes.Text = ResourceStrings.GetString(39531);
                    this.labelSearchCriteria.Text = ResourceStrings.GetString(39580);
                }
            }
            catch
            { }

            try
            {
                // A null or empty array leaves the list empty, and SearchMails_Shown then handles
                // the empty case.
                if ((MailboxesAdmin != null) && (MailboxesAdmin.Length > 0))
                {

                    this.listViewMailboxes.Items.Clear();

                    lstAccountNames.Clear();
                    lstMyUserNames.Clear();

                    for (int mailboxIndex = 0; mailboxIndex < MailboxesAdmin.Length; mailboxIndex++)
                    {
                        // Each contact has its own try block, so a contact with no addresses
                        // throws on EmailAddresses[0] and only that contact is skipped.
                        try
                        {
                            // When the first address starts with the resource prefix (case
                            // ignored) and a second address exists, the second one is used. A
                            // contact with only the prefixed address keeps it.
                            string strMailAdress = MailboxesAdmin[mailboxIndex].EmailAddresses[0].Address;
                            if (strMailAdress.StartsWith(ResourceStrings.GetString(18175), StringComparison.OrdinalIgnoreCase))
                            {
                                if (MailboxesAdmin[mailboxIndex].EmailAddresses.Count > 1)
                                {
                                    strMailAdress = MailboxesAdmin[mailboxIndex].EmailAddresses[1].Address;
                                }
                            }

                            ListViewItem mailboxItem = new ListViewItem();
                            string[] strNameSplit = strMailAdress.Split(',');

                            mailboxItem.Text = MailboxesAdmin[mailboxIndex].DisplayName;

                            ListViewItem.ListViewSubItem addressSubItem = mailboxItem.SubItems.Add(strNameSplit[0]);

                            // A row is skipped only when both its name and its address match an
                            // existing row. The same name with a different address is added. The
                            // check scans every existing row.
                            if (!listViewMailboxes.Items.Cast<ListViewItem>().Any(i => i.Text == mailboxItem.Text && i.SubItems[1].Text == addressSubItem.Text))
                            {
                                lstAccountNames.Add(strNameSplit[0]);
                                lstMyUserNames.Add(MailboxesAdmin[mailboxIndex].DisplayName);

                                var listitem = listViewMailboxes.Items.Add(mailboxItem);
                                // Index 2 is the third image loaded into imageListIcons.
                                listitem.ImageIndex = 2;
                            }
                        }
                        catch
                        { }

                    }
                }
            }
            catch
            { }
        }

        private void CancelDialog_Click(object sender, EventArgs e)
        {
            // On a form shown with ShowDialog, setting DialogResult closes it without changing
            // iButtonPressed.
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// The mail is stored before the try block, so it stays in lstReceivedMails even if
        /// building the row fails. The icon is 1 when there are no attachments and 0 otherwise.
        /// Text is left empty, so date, sender, recipients and subject fill subitems 1 to 4.
        /// </summary>
        public ListViewItem BuildList(MapiMessage mail)
        {
            this.lstReceivedMails.Add(mail);

            ListViewItem listItem = new ListViewItem();
            try
            {
                if (mail.Attachments.Count < 1)
                    listItem.ImageIndex = 1;
                else
                    listItem.ImageIndex = 0;

                // Long date, a space, then long time, both formatted in the current culture.
                listItem.SubItems.Add(mail.DeliveryTime.ToLongDateString() + " " + mail.DeliveryTime.ToLongTimeString());
                listItem.SubItems.Add(mail.SenderName);
                listItem.SubItems.Add(mail.DisplayTo);
                listItem.SubItems.Add(mail.Subject);

            }
            catch (Exception ex)
            {

            }
            // If a property throws, the item is returned with only the subitems added before the
            // failure.
            return listItem;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SearchMails));
            this.contextMenuMailboxes = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.imageListIcons = new System.Windows.Forms.ImageList(this.components);
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.listViewMailboxes = new System.Windows.Forms.ListView();
            this.columnName = new System.Windows.Forms.ColumnHeader();
            this.columnEmailAddress = new System.Windows.Forms.ColumnHeader();
            this.labelSearchCriteria = new System.Windows.Forms.Label();
            this.textBoxFilePath = new System.Windows.Forms.TextBox();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.checkBoxSelectAll = new System.Windows.Forms.CheckBox();
            this.labelBuyNow = new System.Windows.Forms.Label();
            this.tabControlSearch = new System.Windows.Forms.TabControl();
            this.tabPageMailboxes = new System.Windows.Forms.TabPage();
            this.tabPageUserList = new System.Windows.Forms.TabPage();
            this.tabControlSearch.SuspendLayout();
            this.tabPageMailboxes.SuspendLayout();
            this.tabPageUserList.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuMailboxes
            // 
            this.contextMenuMailboxes.Name = "contextMenuMailboxes";
            this.contextMenuMailboxes.Size = new System.Drawing.Size(61, 4);
            // 
            // imageListIcons
            // 
            this.imageListIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject(ResourceStrings.GetString(36616))));
            this.imageListIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListIcons.Images.SetKeyName(0, "Messages.ico");
            this.imageListIcons.Images.SetKeyName(1, "ico_mail1.gif");
            this.imageListIcons.Images.SetKeyName(2, "Email Search HD2.ico");
            // 
            // listViewMailboxes
            // 
            this.listViewMailboxes.AllowColumnReorder = true;
            this.listViewMailboxes.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewMailboxes.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.listViewMailboxes.CheckBoxes = true;
            this.listViewMailboxes.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnName,
            this.columnEmailAddress});
            this.listViewMailboxes.ContextMenuStrip = this.contextMenuMailboxes;
            this.listViewMailboxes.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.listViewMailboxes.FullRowSelect = true;
            this.listViewMailboxes.GridLines = true;
            this.listViewMailboxes.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.listViewMailboxes.Location = new System.Drawing.Point(20, 41);
            this.listViewMailboxes.Margin = new System.Windows.Forms.Padding(4);
            this.listViewMailboxes.MultiSelect = false;
            this.listViewMailboxes.Name = "listViewMailboxes";
            this.listViewMailboxes.ShowItemToolTips = true;
            this.listViewMailboxes.Size = new System.Drawing.Size(843, 464);
            this.listViewMailboxes.SmallImageList = this.imageListIcons;
            this.listViewMailboxes.TabIndex = 20;
            this.listViewMailboxes.UseCompatibleStateImageBehavior = false;
            this.listViewMailboxes.View = System.Windows.Forms.View.Details;
            this.listViewMailboxes.ItemActivate += new System.EventHandler(this.listViewMailboxes_ItemActivate);
            // 
            // columnName
            // 
            this.columnName.Text = "Name ";
            this.columnName.Width = 360;
            // 
            // columnEmailAddress
            // 
            this.columnEmailAddress.Text = "Email Address                   ";
            this.columnEmailAddress.Width = 460;
            // 
            // labelSearchCriteria
            // 
            this.labelSearchCriteria.AutoSize = true;
            this.labelSearchCriteria.BackColor = System.Drawing.Color.Transparent;
            this.labelSearchCriteria.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSearchCriteria.ForeColor = System.Drawing.Color.Navy;
            this.labelSearchCriteria.Location = new System.Drawing.Point(16, 35);
            this.labelSearchCriteria.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelSearchCriteria.Name = "labelSearchCriteria";
            this.labelSearchCriteria.Size = new System.Drawing.Size(610, 23);
            this.labelSearchCriteria.TabIndex = 23;
            this.labelSearchCriteria.Text = "Specify search criteria and select Mailboxes(s) to merge email items";
            // 
            // textBoxFilePath
            // 
            this.textBoxFilePath.BackColor = System.Drawing.Color.White;
            this.textBoxFilePath.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxFilePath.Location = new System.Drawing.Point(20, 68);
            this.textBoxFilePath.Margin = new System.Windows.Forms.Padding(4);
            this.textBoxFilePath.Multiline = true;
            this.textBoxFilePath.Name = "textBoxFilePath";
            this.textBoxFilePath.Size = new System.Drawing.Size(738, 44);
            this.textBoxFilePath.TabIndex = 133;
            // 
            // buttonBrowse
            // 
            this.buttonBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonBrowse.BackColor = System.Drawing.Color.Azure;
            this.buttonBrowse.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.buttonBrowse.FlatAppearance.BorderSize = 0;
            this.buttonBrowse.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonBrowse.ForeColor = System.Drawing.Color.Black;
            this.buttonBrowse.Image = ((System.Drawing.Image)(resources.GetObject(ResourceStrings.GetString(36916))));
            this.buttonBrowse.Location = new System.Drawing.Point(767, 66);
            this.buttonBrowse.Margin = new System.Windows.Forms.Padding(4);
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Size = new System.Drawing.Size(76, 48);
            this.buttonBrowse.TabIndex = 135;
            this.buttonBrowse.UseVisualStyleBackColor = false;
            this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
            // 
            // openFileDialog
            // 
            this.openFileDialog.Filter = "*.txt |*.txt";
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.BackColor = System.Drawing.Color.SteelBlue;
            this.buttonCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 13.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonCancel.ForeColor = System.Drawing.Color.White;
            this.buttonCancel.ImageKey = "Button.png";
            this.buttonCancel.Location = new System.Drawing.Point(557, 599);
            this.buttonCancel.Margin = new System.Windows.Forms.Padding(4);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(170, 53);
            this.buttonCancel.TabIndex = 141;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonCancel.UseVisualStyleBackColor = false;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.BackColor = System.Drawing.Color.SteelBlue;
            this.buttonOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 13.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonOK.ForeColor = System.Drawing.Color.Gold;
            this.buttonOK.ImageKey = "Button.png";
            this.buttonOK.Location = new System.Drawing.Point(746, 599);
            this.buttonOK.Margin = new System.Windows.Forms.Padding(4);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(170, 53);
            this.buttonOK.TabIndex = 140;
            this.buttonOK.Text = "OK";
            this.buttonOK.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonOK.UseVisualStyleBackColor = false;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // checkBoxSelectAll
            // 
            this.checkBoxSelectAll.AutoSize = true;
            this.checkBoxSelectAll.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxSelectAll.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.2F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkBoxSelectAll.Location = new System.Drawing.Point(20, 13);
            this.checkBoxSelectAll.Name = "checkBoxSelectAll";
            this.checkBoxSelectAll.Size = new System.Drawing.Size(179, 24);
            this.checkBoxSelectAll.TabIndex = 142;
            this.checkBoxSelectAll.Text = "Check/Uncheck All";
            this.checkBoxSelectAll.UseVisualStyleBackColor = false;
            this.checkBoxSelectAll.CheckedChanged += new System.EventHandler(this.checkBoxSelectAll_CheckedChanged);
            // 
            // labelBuyNow
            // 
            this.labelBuyNow.Cursor = System.Windows.Forms.Cursors.Hand;
            this.labelBuyNow.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelBuyNow.ForeColor = System.Drawing.Color.Blue;
            this.labelBuyNow.Location = new System.Drawing.Point(16, 130);
            this.labelBuyNow.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelBuyNow.Name = "labelBuyNow";
            this.labelBuyNow.Size = new System.Drawing.Size(315, 27);
            this.labelBuyNow.TabIndex = 143;
            this.labelBuyNow.Text = "Click here to Buy Now... ";
            this.labelBuyNow.Click += new System.EventHandler(this.labelBuyNow_Click);
            // 
            // tabControlSearch
            // 
            this.tabControlSearch.Controls.Add(this.tabPageMailboxes);
            this.tabControlSearch.Controls.Add(this.tabPageUserList);
            this.tabControlSearch.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabControlSearch.Location = new System.Drawing.Point(24, 24);
            this.tabControlSearch.Name = "tabControlSearch";
            this.tabControlSearch.SelectedIndex = 0;
            this.tabControlSearch.Size = new System.Drawing.Size(892, 554);
            this.tabControlSearch.TabIndex = 144;
            // 
            // tabPageMailboxes
            // 
            this.tabPageMailboxes.BackColor = System.Drawing.Color.LightCyan;
            this.tabPageMailboxes.Controls.Add(this.checkBoxSelectAll);
            this.tabPageMailboxes.Controls.Add(this.listViewMailboxes);
            this.tabPageMailboxes.Location = new System.Drawing.Point(4, 31);
            this.tabPageMailboxes.Name = "tabPageMailboxes";
            this.tabPageMailboxes.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageMailboxes.Size = new System.Drawing.Size(884, 519);
            this.tabPageMailboxes.TabIndex = 0;
            this.tabPageMailboxes.Text = "Recursively Search Mailboxes";
            // 
            // tabPageUserList
            // 
            this.tabPageUserList.BackColor = System.Drawing.Color.LightCyan;
            this.tabPageUserList.Controls.Add(this.labelBuyNow);
            this.tabPageUserList.Controls.Add(this.labelSearchCriteria);
            this.tabPageUserList.Controls.Add(this.textBoxFilePath);
            this.tabPageUserList.Controls.Add(this.buttonBrowse);
            this.tabPageUserList.ForeColor = System.Drawing.Color.Navy;
            this.tabPageUserList.Location = new System.Drawing.Point(4, 31);
            this.tabPageUserList.Name = "tabPageUserList";
            this.tabPageUserList.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageUserList.Size = new System.Drawing.Size(884, 519);
            this.tabPageUserList.TabIndex = 1;
            this.tabPageUserList.Text = "For Specific Users (List)";
            // 
            // SearchMails
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.AliceBlue;
            this.ClientSize = new System.Drawing.Size(947, 671);
            this.Controls.Add(this.tabControlSearch);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(859, 718);
            this.Name = "SearchMails";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "List of Mailboxes";
            this.Load += new System.EventHandler(this.SearchMails_Load);
            this.Shown += new System.EventHandler(this.SearchMails_Shown);
            this.tabControlSearch.ResumeLayout(false);
            this.tabPageMailboxes.ResumeLayout(false);
            this.tabPageMailboxes.PerformLayout();
            this.tabPageUserList.ResumeLayout(false);
            this.tabPageUserList.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                DialogResult openResult = this.openFileDialog.ShowDialog();

                // Any result other than Cancel is treated as a chosen file.
                if (openResult != DialogResult.Cancel)
                {
                    this.textBoxFilePath.Text = this.openFileDialog.FileName;

                    try
                    {

                        // The file is read before the list is cleared, so a failed read shows its
                        // message and leaves the existing rows in place.
                        string[] fileLines = System.IO.File.ReadAllLines(textBoxFilePath.Text);

                        listViewMailboxes.Items.Clear();
                        this.lstAccountNames.Clear();
                        this.lstMyUserNames.Clear();

                        foreach (string line in fileLines)
                        {
                            ListViewItem mailboxItem = new ListViewItem();
                            string[] strNameSplit = line.Split(',');

                            if (strNameSplit.Length == 2)
                            {
                                mailboxItem.Text = strNameSplit[0];
                                mailboxItem.SubItems.Add(strNameSplit[1]);

                                // Same duplicate rule as the constructor. Lines repeated in the
                                // file add only one row.
                                if (!listViewMailboxes.Items.Cast<ListViewItem>().Any(i => i.Text == mailboxItem.Text && i.SubItems[1].Text == strNameSplit[1]))
                                {
                                    lstMyUserNames.Add(strNameSplit[0]);
                                    lstAccountNames.Add(strNameSplit[1]);

                                    var listitem = listViewMailboxes.Items.Add(mailboxItem);
                                    listitem.ImageIndex = 2;
                                }

                            }
                        }
                    }

                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, this.strMessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }

            }
            catch
            { }

            // This also runs after the open dialog is cancelled or the read fails, so an empty
            // list prompts again. With index 31 or 32, answering No returns. Otherwise, and after
            // Yes, the process is started.
            if (listViewMailboxes.Items.Count == 0)
            {
                if ((iListViewSelectedIndex == 31) || (iListViewSelectedIndex == 32))
                {
                    DialogResult result = MessageBox.Show("No Mailboxes found. \n" + "Do you want to proceed and download an excel sheet containing all the Office365 Mailboxes", ResourceStrings.GetString(37665), MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
                    if (result != DialogResult.Yes)
                        return;
                }
                else
                {
                    MessageBox.Show(ResourceStrings.GetString(37708), ResourceStrings.GetString(37665), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                Process.Start(new ProcessStartInfo(ResourceStrings.GetString(37958)));
            }
            else
            {
                // Switches to the first tab, where the list is shown.
                tabControlSearch.SelectedIndex = 0;
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            string PromptText = ResourceStrings.GetString(5971);
            MessageBoxButtons buttons = MessageBoxButtons.YesNo;
            DialogResult result = MessageBox.Show(PromptText, this.strMessageBoxCaption, buttons, MessageBoxIcon.Question);

            if (result == System.Windows.Forms.DialogResult.Yes)
            {
                // Close does not stop this handler, so iButtonPressed is still set to 1.
                this.Close();
                this.iButtonPressed = 1;
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Cleared first, so pressing OK again after the warning does not add entries twice.
            this.strAccountsSelected.Clear();
            this.strUserName.Clear();
            for (int i = 0; i < this.listViewMailboxes.Items.Count; i++)
            {

                // Row i is paired with the list entries at index i. For example, checking rows 0
                // and 2 adds lstMyUserNames[0] and [2] with their addresses.
                if (listViewMailboxes.Items[i].Checked == true)
                {
                    this.strUserName.Add(this.lstMyUserNames[i]);
                    this.strAccountsSelected.Add(this.lstAccountNames[i]);

                }
            }

            // The form closes only when something is checked. Otherwise the warning text depends
            // on the index.
            if (strAccountsSelected.Count > 0)
            {
                iButtonPressed = 2;
                this.Close();
            }
            else
            {
                string warningText = string.Empty;
                if ((iListViewSelectedIndex == 31) || (iListViewSelectedIndex == 32))
                    warningText = ResourceStrings.GetString(38075);
                else
                    warningText = ResourceStrings.GetString(38211);

                MessageBox.Show(warningText, this.strMessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        private void checkBoxSelectAll_CheckedChanged(object sender, EventArgs e)
        {
            // Every row is set to match the box, so unchecking it also clears checks the user made
            // by hand.
            if (this.checkBoxSelectAll.Checked == true)
            {
                for (int i = 0; i < this.listViewMailboxes.Items.Count; i++)
                {
                    this.listViewMailboxes.Items[i].Checked = true;
                }
            }
            else
            {
                for (int i = 0; i < this.listViewMailboxes.Items.Count; i++)
                {
                    this.listViewMailboxes.Items[i].Checked = false;
                }
            }
        }

        private void labelBuyNow_Click(object sender, EventArgs e)
        {
            // Starts the resource-string target through the shell.
            var pcExplorer = Process.Start(new ProcessStartInfo(ResourceStrings.GetString(38336)));
        }

        private void SearchMails_Load(object sender, EventArgs e)
        {
        }

        private void listViewMailboxes_ItemActivate(object sender, EventArgs e)
        {
        }

        private void SearchMails_Shown(object sender, EventArgs e)
        {
            // Runs once, when the form first appears. It catches the case where the constructor
            // added no rows, for example a null array or only failing contacts. It uses the same
            // Yes/No or notice pattern as buttonBrowse_Click and the same process target, but
            // different resource strings for the message and caption.
            if (listViewMailboxes.Items.Count == 0)
            {
                if ((iListViewSelectedIndex == 31) || (iListViewSelectedIndex == 32))
                {
                    if (MessageBox.Show("No mailboxes found. \n"
                        + "Do you want to proceed and download an excel sheet containing all the Office365 mailboxes", ResourceStrings.GetString(38917), MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) != DialogResult.Yes)
                        return;
                }
                else
                {
                    MessageBox.Show(ResourceStrings.GetString(38996), ResourceStrings.GetString(39462), MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);
                }
                Process.Start(new ProcessStartInfo(ResourceStrings.GetString(37958)));
            }
        }
    }
}
