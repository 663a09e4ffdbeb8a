namespace MSGDuplicatesRemover
{
    partial class MainWindow
    {
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            this.mainTabs = new System.Windows.Forms.TabControl();
            this.mainTab = new System.Windows.Forms.TabPage();
            this.helpButton = new System.Windows.Forms.Button();
            this.iconList = new System.Windows.Forms.ImageList(this.components);
            this.descriptionBox = new System.Windows.Forms.RichTextBox();
            this.startButton = new System.Windows.Forms.Button();
            this.sourcePanel = new System.Windows.Forms.Panel();
            this.sourceLabel = new System.Windows.Forms.Label();
            this.destinationPanel = new System.Windows.Forms.Panel();
            this.optionsPanel = new System.Windows.Forms.Panel();
            this.optionsLabel = new System.Windows.Forms.Label();
            this.progressPanel = new System.Windows.Forms.Panel();
            this.progressLabel = new System.Windows.Forms.Label();
            this.summaryPanel = new System.Windows.Forms.Panel();
            this.summaryLabel = new System.Windows.Forms.Label();
            this.actionButton = new System.Windows.Forms.Button();
            this.dateLabel = new System.Windows.Forms.Label();
            this.footerPanel = new System.Windows.Forms.Panel();
            this.fileMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fileMenuSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.openMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openMenuSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.saveMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitMenuSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.helpMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.treeContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.resultsTab = new System.Windows.Forms.TabPage();
            this.resultsLabel = new System.Windows.Forms.Label();
            this.websiteLink = new System.Windows.Forms.LinkLabel();
            this.versionLabel = new System.Windows.Forms.Label();
            this.supportLink = new System.Windows.Forms.LinkLabel();
            this.countLabel2 = new System.Windows.Forms.Label();
            this.elapsedLabel = new System.Windows.Forms.Label();
            this.statusLabel2 = new System.Windows.Forms.Label();
            this.pathLabel = new System.Windows.Forms.Label();
            this.helpLink = new System.Windows.Forms.LinkLabel();
            this.folderDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.saveDialog = new System.Windows.Forms.SaveFileDialog();
            this.openDialog = new System.Windows.Forms.OpenFileDialog();
            this.scanWorker = new System.ComponentModel.BackgroundWorker();
            this.mainPanel = new System.Windows.Forms.Panel();
            this.FileNamePatternComboBox = new System.Windows.Forms.ComboBox();
            this.fileNamePatternLabel = new System.Windows.Forms.Label();
            this.dateFilterLabel = new System.Windows.Forms.Label();
            this.userNameTextBox = new System.Windows.Forms.TextBox();
            this.passwordLabel = new System.Windows.Forms.Label();
            this.passwordTextBox = new System.Windows.Forms.TextBox();
            this.browseButton = new System.Windows.Forms.Button();
            this.filterLabel = new System.Windows.Forms.Label();
            this.toLabel = new System.Windows.Forms.Label();
            this.operationModeCombo = new System.Windows.Forms.ComboBox();
            this.destinationTextBox = new System.Windows.Forms.TextBox();
            this.MessageLabel = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.mailboxPanel = new System.Windows.Forms.Panel();
            this.folderPanel = new System.Windows.Forms.Panel();
            this.pathBox = new System.Windows.Forms.TextBox();
            this.resultTree = new System.Windows.Forms.TreeView();
            this.sourceFolderLabel = new System.Windows.Forms.Label();
            this.hintLabel = new System.Windows.Forms.Label();
            this.errorLabel = new System.Windows.Forms.Label();
            this.logoBox = new System.Windows.Forms.PictureBox();
            this.desktopCheckBox = new System.Windows.Forms.CheckBox();
            this.pauseButton = new System.Windows.Forms.Button();
            this.resumeButton = new System.Windows.Forms.Button();
            this.browseFolderButton = new System.Windows.Forms.Button();
            this.selectFilesButton = new System.Windows.Forms.Button();
            this.sourceHintLabel = new System.Windows.Forms.Label();
            this.filesGroup = new System.Windows.Forms.GroupBox();
            this.cancelButton = new System.Windows.Forms.Button();
            this.loginLabel = new System.Windows.Forms.Label();
            this.exportProgressBar = new System.Windows.Forms.ProgressBar();
            this.fileDialog = new System.Windows.Forms.OpenFileDialog();
            this.exportWorker = new System.ComponentModel.BackgroundWorker();
            this.treeIconList = new System.Windows.Forms.ImageList(this.components);
            this.portTextBox = new System.Windows.Forms.TextBox();
            this.userNameLabel = new System.Windows.Forms.Label();
            this.serverTextBox = new System.Windows.Forms.TextBox();
            this.serverLabel = new System.Windows.Forms.Label();
            this.plainImapCheckBox = new System.Windows.Forms.CheckBox();
            this.ResultsTabPage = new System.Windows.Forms.TabPage();
            this.subjectColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dateColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.removeColumn = new System.Windows.Forms.DataGridViewButtonColumn();
            this.gridContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.reportPanel = new System.Windows.Forms.Panel();
            this.actionPanel = new System.Windows.Forms.Panel();
            this.StartButton = new System.Windows.Forms.Button();
            this.previewButton = new System.Windows.Forms.Button();
            this.gridGroup = new System.Windows.Forms.GroupBox();
            this.ResultsGrid = new System.Windows.Forms.DataGridView();
            this.SingleFolderCheckBox = new System.Windows.Forms.CheckBox();
            this.gridLabel = new System.Windows.Forms.Label();
            this.SkipFolderCreationCheckBox = new System.Windows.Forms.CheckBox();
            this.folderLanguageCombo = new System.Windows.Forms.ComboBox();
            this.LocalizedFolderNamesCheckBox = new System.Windows.Forms.CheckBox();
            this.settingsTab = new System.Windows.Forms.TabPage();
            this.advancedCheck = new System.Windows.Forms.CheckBox();
            this.advancedPanel = new System.Windows.Forms.Panel();
            this.autoStartCheck = new System.Windows.Forms.CheckBox();
            this.compareBodyCheck = new System.Windows.Forms.CheckBox();
            this.compareAttachmentsCheck = new System.Windows.Forms.CheckBox();
            this.compareHeadersCheck = new System.Windows.Forms.CheckBox();
            this.browseSourceButton = new System.Windows.Forms.Button();
            this.browseTargetButton = new System.Windows.Forms.Button();
            this.customNameTextBox = new System.Windows.Forms.TextBox();
            this.customSuffixCheckBox = new System.Windows.Forms.CheckBox();
            this.targetLabel = new System.Windows.Forms.Label();
            this.excludeSenderDomainTextBox = new System.Windows.Forms.TextBox();
            this.excludeSenderDomainCheck = new System.Windows.Forms.CheckBox();
            this.retentionLabel = new System.Windows.Forms.Label();
            this.resetButton = new System.Windows.Forms.Button();
            this.excludeSenderAddressTextBox = new System.Windows.Forms.TextBox();
            this.excludeSenderAddressCheck = new System.Windows.Forms.CheckBox();
            this.proxyLabel = new System.Windows.Forms.Label();
            this.fromFilterCheck = new System.Windows.Forms.CheckBox();
            this.advancedLabel = new System.Windows.Forms.Label();
            this.fromFilterTextBox = new System.Windows.Forms.TextBox();
            this.dateCheckBox = new System.Windows.Forms.CheckBox();
            this.toFilterTextBox = new System.Windows.Forms.TextBox();
            this.toDatePicker = new System.Windows.Forms.DateTimePicker();
            this.subjectFilterTextBox = new System.Windows.Forms.TextBox();
            this.fromDatePicker = new System.Windows.Forms.DateTimePicker();
            this.subjectFilterCheck = new System.Windows.Forms.CheckBox();
            this.toFilterCheck = new System.Windows.Forms.CheckBox();
            this.logSaveDialog = new System.Windows.Forms.SaveFileDialog();
            this.loadDialog = new System.Windows.Forms.OpenFileDialog();
            this.pstPerFolderCheck = new System.Windows.Forms.CheckBox();
            this.PathLabel = new System.Windows.Forms.Label();
            this.batchLabel = new System.Windows.Forms.Label();
            this.maxSizeLabel = new System.Windows.Forms.Label();
            this.BodyCheckBox = new System.Windows.Forms.CheckBox();
            this.SubjectCheckBox = new System.Windows.Forms.CheckBox();
            this.CcCheckBox = new System.Windows.Forms.CheckBox();
            this.ToCheckBox = new System.Windows.Forms.CheckBox();
            this.SenderCheckBox = new System.Windows.Forms.CheckBox();
            this.EmailAddressesCheckBox = new System.Windows.Forms.CheckBox();
            this.radioAll = new System.Windows.Forms.RadioButton();
            this.radioDuplicatesOnly = new System.Windows.Forms.RadioButton();
            this.DeliveryTimeCheckBox = new System.Windows.Forms.CheckBox();
            this.AttachmentsCheckBox = new System.Windows.Forms.CheckBox();
            this.mainTabs.SuspendLayout();
            this.mainTab.SuspendLayout();
            this.folderPanel.SuspendLayout();
            this.filesGroup.SuspendLayout();
            this.mainPanel.SuspendLayout();
            this.ResultsTabPage.SuspendLayout();
            this.gridGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ResultsGrid)).BeginInit();
            this.actionPanel.SuspendLayout();
            this.settingsTab.SuspendLayout();
            this.advancedPanel.SuspendLayout();
            this.footerPanel.SuspendLayout();
            this.treeContextMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.logoBox)).BeginInit();
            this.SuspendLayout();
            //
            // mainTabs
            //
            this.mainTabs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mainTabs.Controls.Add(this.mainTab);
            this.mainTabs.Controls.Add(this.ResultsTabPage);
            this.mainTabs.Controls.Add(this.settingsTab);
            this.mainTabs.Location = new System.Drawing.Point(12, 12);
            this.mainTabs.Name = "mainTabs";
            this.mainTabs.SelectedIndex = 0;
            this.mainTabs.Size = new System.Drawing.Size(760, 492);
            this.mainTabs.TabIndex = 0;
            //
            // mainTab
            //
            this.mainTab.Controls.Add(this.mainPanel);
            this.mainTab.Controls.Add(this.folderPanel);
            this.mainTab.Controls.Add(this.descriptionBox);
            this.mainTab.Location = new System.Drawing.Point(4, 22);
            this.mainTab.Name = "mainTab";
            this.mainTab.Padding = new System.Windows.Forms.Padding(3);
            this.mainTab.Size = new System.Drawing.Size(752, 466);
            this.mainTab.TabIndex = 0;
            this.mainTab.Text = "Welcome";
            this.mainTab.UseVisualStyleBackColor = true;
            //
            // descriptionBox  (page 1)
            //
            this.descriptionBox.BackColor = System.Drawing.SystemColors.Window;
            this.descriptionBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.descriptionBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.descriptionBox.Location = new System.Drawing.Point(3, 3);
            this.descriptionBox.Name = "descriptionBox";
            this.descriptionBox.ReadOnly = true;
            this.descriptionBox.Size = new System.Drawing.Size(746, 460);
            this.descriptionBox.TabIndex = 0;
            this.descriptionBox.Text = "";
            //
            // folderPanel  (pages 2 and 3)
            //
            this.folderPanel.Controls.Add(this.filesGroup);
            this.folderPanel.Controls.Add(this.sourceFolderLabel);
            this.folderPanel.Controls.Add(this.pathBox);
            this.folderPanel.Controls.Add(this.browseFolderButton);
            this.folderPanel.Controls.Add(this.selectFilesButton);
            this.folderPanel.Controls.Add(this.sourceHintLabel);
            this.folderPanel.Controls.Add(this.resultTree);
            this.folderPanel.Controls.Add(this.helpButton);
            this.folderPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.folderPanel.Location = new System.Drawing.Point(3, 3);
            this.folderPanel.Name = "folderPanel";
            this.folderPanel.Size = new System.Drawing.Size(746, 460);
            this.folderPanel.TabIndex = 1;
            this.folderPanel.Visible = false;
            //
            // sourceFolderLabel
            //
            this.sourceFolderLabel.AutoSize = true;
            this.sourceFolderLabel.Location = new System.Drawing.Point(12, 15);
            this.sourceFolderLabel.Name = "sourceFolderLabel";
            this.sourceFolderLabel.Size = new System.Drawing.Size(380, 13);
            this.sourceFolderLabel.TabIndex = 0;
            this.sourceFolderLabel.Text = "Source folder: select the folder that holds the EML files, or select the files.";
            //
            // pathBox
            //
            this.pathBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pathBox.Location = new System.Drawing.Point(12, 40);
            this.pathBox.Name = "pathBox";
            this.pathBox.Size = new System.Drawing.Size(464, 20);
            this.pathBox.TabIndex = 1;
            //
            // browseFolderButton
            //
            this.browseFolderButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.browseFolderButton.Location = new System.Drawing.Point(486, 37);
            this.browseFolderButton.Name = "browseFolderButton";
            this.browseFolderButton.Size = new System.Drawing.Size(120, 25);
            this.browseFolderButton.TabIndex = 2;
            this.browseFolderButton.Text = "Browse folder...";
            this.browseFolderButton.UseVisualStyleBackColor = true;
            //
            // selectFilesButton  (picks single files)
            //
            this.selectFilesButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.selectFilesButton.Location = new System.Drawing.Point(614, 37);
            this.selectFilesButton.Name = "selectFilesButton";
            this.selectFilesButton.Size = new System.Drawing.Size(120, 25);
            this.selectFilesButton.TabIndex = 3;
            this.selectFilesButton.Text = "Select files...";
            this.selectFilesButton.UseVisualStyleBackColor = true;
            //
            // sourceHintLabel
            //
            this.sourceHintLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.sourceHintLabel.Location = new System.Drawing.Point(12, 75);
            this.sourceHintLabel.Name = "sourceHintLabel";
            this.sourceHintLabel.Size = new System.Drawing.Size(722, 40);
            this.sourceHintLabel.TabIndex = 4;
            this.sourceHintLabel.Text = "Subfolders are searched too. Press Next to list the folders that contain EML files.";
            //
            // resultTree  (page 3)
            //
            this.resultTree.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.resultTree.CheckBoxes = true;
            this.resultTree.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawText;
            this.resultTree.HideSelection = false;
            this.resultTree.ImageIndex = 0;
            this.resultTree.ImageList = this.treeIconList;
            this.resultTree.Location = new System.Drawing.Point(12, 12);
            this.resultTree.Name = "resultTree";
            this.resultTree.SelectedImageIndex = 0;
            this.resultTree.Size = new System.Drawing.Size(722, 400);
            this.resultTree.TabIndex = 5;
            this.resultTree.Visible = false;
            //
            // helpButton
            //
            this.helpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.helpButton.Location = new System.Drawing.Point(12, 422);
            this.helpButton.Name = "helpButton";
            this.helpButton.Size = new System.Drawing.Size(100, 28);
            this.helpButton.TabIndex = 6;
            this.helpButton.Text = "Help";
            this.helpButton.UseVisualStyleBackColor = true;
            //
            // filesGroup  (scanning overlay on page 3)
            //
            this.filesGroup.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.filesGroup.Controls.Add(this.loginLabel);
            this.filesGroup.Controls.Add(this.exportProgressBar);
            this.filesGroup.Controls.Add(this.cancelButton);
            this.filesGroup.Location = new System.Drawing.Point(173, 150);
            this.filesGroup.Name = "filesGroup";
            this.filesGroup.Size = new System.Drawing.Size(400, 130);
            this.filesGroup.TabIndex = 7;
            this.filesGroup.TabStop = false;
            this.filesGroup.Text = "Scanning folders";
            this.filesGroup.Visible = false;
            //
            // loginLabel
            //
            this.loginLabel.AutoEllipsis = true;
            this.loginLabel.Location = new System.Drawing.Point(15, 25);
            this.loginLabel.Name = "loginLabel";
            this.loginLabel.Size = new System.Drawing.Size(370, 20);
            this.loginLabel.TabIndex = 0;
            this.loginLabel.Text = "Scanning...";
            //
            // exportProgressBar
            //
            this.exportProgressBar.Location = new System.Drawing.Point(15, 52);
            this.exportProgressBar.Name = "exportProgressBar";
            this.exportProgressBar.Size = new System.Drawing.Size(370, 20);
            this.exportProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.exportProgressBar.TabIndex = 1;
            //
            // cancelButton
            //
            this.cancelButton.Location = new System.Drawing.Point(150, 88);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(100, 28);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Visible = false;
            //
            // treeIconList  (placeholder icons: the tree uses indexes 0, 2 and 23)
            //
            this.treeIconList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.treeIconList.ImageSize = new System.Drawing.Size(16, 16);
            this.treeIconList.TransparentColor = System.Drawing.Color.Transparent;
            for (int i = 0; i < 24; i++)
            {
                this.treeIconList.Images.Add(new System.Drawing.Bitmap(16, 16));
            }
            //
            // iconList
            //
            this.iconList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.iconList.ImageSize = new System.Drawing.Size(16, 16);
            this.iconList.TransparentColor = System.Drawing.Color.Transparent;
            //
            // mainPanel  (page 4: job and options; covers folderPanel)
            //
            this.mainPanel.Controls.Add(this.optionsLabel);
            this.mainPanel.Controls.Add(this.operationModeCombo);
            this.mainPanel.Controls.Add(this.filterLabel);
            this.mainPanel.Controls.Add(this.destinationTextBox);
            this.mainPanel.Controls.Add(this.browseButton);
            this.mainPanel.Controls.Add(this.desktopCheckBox);
            this.mainPanel.Controls.Add(this.pstPerFolderCheck);
            this.mainPanel.Controls.Add(this.fileNamePatternLabel);
            this.mainPanel.Controls.Add(this.FileNamePatternComboBox);
            this.mainPanel.Controls.Add(this.EmailAddressesCheckBox);
            this.mainPanel.Controls.Add(this.SenderCheckBox);
            this.mainPanel.Controls.Add(this.ToCheckBox);
            this.mainPanel.Controls.Add(this.CcCheckBox);
            this.mainPanel.Controls.Add(this.SubjectCheckBox);
            this.mainPanel.Controls.Add(this.BodyCheckBox);
            this.mainPanel.Controls.Add(this.AttachmentsCheckBox);
            this.mainPanel.Controls.Add(this.DeliveryTimeCheckBox);
            this.mainPanel.Controls.Add(this.dateFilterLabel);
            this.mainPanel.Controls.Add(this.userNameTextBox);
            this.mainPanel.Controls.Add(this.passwordLabel);
            this.mainPanel.Controls.Add(this.passwordTextBox);
            this.mainPanel.Controls.Add(this.serverLabel);
            this.mainPanel.Controls.Add(this.serverTextBox);
            this.mainPanel.Controls.Add(this.userNameLabel);
            this.mainPanel.Controls.Add(this.portTextBox);
            this.mainPanel.Controls.Add(this.plainImapCheckBox);
            this.mainPanel.Controls.Add(this.SingleFolderCheckBox);
            this.mainPanel.Controls.Add(this.LocalizedFolderNamesCheckBox);
            this.mainPanel.Controls.Add(this.folderLanguageCombo);
            this.mainPanel.Controls.Add(this.SkipFolderCreationCheckBox);
            this.mainPanel.Controls.Add(this.gridLabel);
            this.mainPanel.Controls.Add(this.batchLabel);
            this.mainPanel.Controls.Add(this.maxSizeLabel);
            this.mainPanel.Controls.Add(this.radioDuplicatesOnly);
            this.mainPanel.Controls.Add(this.radioAll);
            this.mainPanel.Controls.Add(this.MessageLabel);
            this.mainPanel.Controls.Add(this.PathLabel);
            this.mainPanel.Controls.Add(this.progressBar);
            this.mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainPanel.Location = new System.Drawing.Point(3, 3);
            this.mainPanel.Name = "mainPanel";
            this.mainPanel.Size = new System.Drawing.Size(746, 460);
            this.mainPanel.TabIndex = 2;
            this.mainPanel.Visible = false;
            //
            // optionsLabel
            //
            this.optionsLabel.AutoSize = true;
            this.optionsLabel.Location = new System.Drawing.Point(12, 18);
            this.optionsLabel.Name = "optionsLabel";
            this.optionsLabel.Size = new System.Drawing.Size(40, 13);
            this.optionsLabel.TabIndex = 0;
            this.optionsLabel.Text = "Action:";
            //
            // operationModeCombo  (job = operationMode; SelectedIndex is set by InitializeDefaults)
            //
            this.operationModeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.operationModeCombo.FormattingEnabled = true;
            this.operationModeCombo.Items.AddRange(new object[] {
            "Save as PST file",
            "Save as MSG files",
            "Save as EML files",
            "Save as EML files (with suffix)",
            "Extract attachments",
            "Save as MBOX files (one per folder)",
            "Save as HTML files",
            "Save as MHTML files",
            "Save as TIFF images",
            "Save as documents (HTML based, format 1)",
            "Save as documents (HTML based, format 2)",
            "Save as EML files (copy)",
            "Export to CSV files (with attachments)",
            "Upload to Gmail (IMAP)",
            "Upload to Yahoo (IMAP)",
            "Process source files (variant 1)",
            "Process source files (variant 2)",
            "Process source files (variant 3)",
            "Process source files (variant 4)",
            "Process source files (variant 5)",
            "Remove duplicates (EML)",
            "(not available: job 21)",
            "Save as single MBOX file",
            "Save as PST file (via temporary folder)",
            "Save as EML files (named with size)",
            "Export to Thunderbird profile",
            "Export to mail client profile (Local AppData)",
            "Extract email addresses (list per folder)",
            "Save as PDF files (ZIP archive)",
            "Upload to Office 365",
            "Upload to Office 365 (modern sign-in)",
            "Upload to Exchange Server",
            "Upload to Exchange Server (alternative)",
            "Upload to Gmail (IMAP, alternative)",
            "Upload to IMAP provider 3",
            "Upload to IMAP provider 4",
            "Upload to IMAP server (custom)"});
            this.operationModeCombo.Location = new System.Drawing.Point(150, 15);
            this.operationModeCombo.MaxDropDownItems = 20;
            this.operationModeCombo.Name = "operationModeCombo";
            this.operationModeCombo.Size = new System.Drawing.Size(440, 21);
            this.operationModeCombo.TabIndex = 1;
            //
            // filterLabel
            //
            this.filterLabel.AutoSize = true;
            this.filterLabel.Location = new System.Drawing.Point(12, 53);
            this.filterLabel.Name = "filterLabel";
            this.filterLabel.Size = new System.Drawing.Size(90, 13);
            this.filterLabel.TabIndex = 2;
            this.filterLabel.Text = "Destination path:";
            //
            // destinationTextBox
            //
            this.destinationTextBox.Location = new System.Drawing.Point(150, 50);
            this.destinationTextBox.Name = "destinationTextBox";
            this.destinationTextBox.Size = new System.Drawing.Size(470, 20);
            this.destinationTextBox.TabIndex = 3;
            //
            // browseButton
            //
            this.browseButton.Location = new System.Drawing.Point(630, 48);
            this.browseButton.Name = "browseButton";
            this.browseButton.Size = new System.Drawing.Size(100, 25);
            this.browseButton.TabIndex = 4;
            this.browseButton.Text = "Browse...";
            this.browseButton.UseVisualStyleBackColor = true;
            //
            // desktopCheckBox
            //
            this.desktopCheckBox.AutoSize = true;
            this.desktopCheckBox.Location = new System.Drawing.Point(150, 80);
            this.desktopCheckBox.Name = "desktopCheckBox";
            this.desktopCheckBox.Size = new System.Drawing.Size(260, 17);
            this.desktopCheckBox.TabIndex = 5;
            this.desktopCheckBox.Text = "Save next to the source folder";
            this.desktopCheckBox.UseVisualStyleBackColor = true;
            //
            // pstPerFolderCheck  (PST job: one PST file per folder)
            //
            this.pstPerFolderCheck.AutoSize = true;
            this.pstPerFolderCheck.Location = new System.Drawing.Point(150, 80);
            this.pstPerFolderCheck.Name = "pstPerFolderCheck";
            this.pstPerFolderCheck.Size = new System.Drawing.Size(260, 17);
            this.pstPerFolderCheck.TabIndex = 6;
            this.pstPerFolderCheck.Text = "Create a separate PST file for each folder";
            this.pstPerFolderCheck.UseVisualStyleBackColor = true;
            this.pstPerFolderCheck.Visible = false;
            //
            // fileNamePatternLabel
            //
            this.fileNamePatternLabel.AutoSize = true;
            this.fileNamePatternLabel.Location = new System.Drawing.Point(12, 113);
            this.fileNamePatternLabel.Name = "fileNamePatternLabel";
            this.fileNamePatternLabel.Size = new System.Drawing.Size(95, 13);
            this.fileNamePatternLabel.TabIndex = 7;
            this.fileNamePatternLabel.Text = "File name pattern:";
            //
            // FileNamePatternComboBox  (file-name pattern, see BuildFileName)
            //
            this.FileNamePatternComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.FileNamePatternComboBox.FormattingEnabled = true;
            this.FileNamePatternComboBox.Items.AddRange(new object[] {
            "Original file name",
            "Subject_DD_MM_YYYY",
            "From_Subject_YYYY_MM_DD",
            "From_Subject_DD_MM_YYYY",
            "DD_MM_YYYY_From_Subject",
            "YYYY_MM_DD_HH_MM_SS_From_Subject",
            "YYYY_MM_DD_HHMM",
            "From_YYYY_MM_DD_HHMM",
            "MM_DD_YYYY_Subject_From",
            "YYYY_MM_DD_From_Subject",
            "Counter (1, 2, 3, ...)"});
            this.FileNamePatternComboBox.Location = new System.Drawing.Point(150, 110);
            this.FileNamePatternComboBox.Name = "FileNamePatternComboBox";
            this.FileNamePatternComboBox.Size = new System.Drawing.Size(440, 21);
            this.FileNamePatternComboBox.TabIndex = 8;
            //
            // EmailAddressesCheckBox .. DeliveryTimeCheckBox  (duplicate key, "Remove duplicates" job)
            //
            this.EmailAddressesCheckBox.AutoSize = true;
            this.EmailAddressesCheckBox.Location = new System.Drawing.Point(150, 150);
            this.EmailAddressesCheckBox.Name = "EmailAddressesCheckBox";
            this.EmailAddressesCheckBox.Size = new System.Drawing.Size(140, 17);
            this.EmailAddressesCheckBox.TabIndex = 9;
            this.EmailAddressesCheckBox.Text = "Email addresses";
            this.EmailAddressesCheckBox.UseVisualStyleBackColor = true;
            //
            // SenderCheckBox
            //
            this.SenderCheckBox.AutoSize = true;
            this.SenderCheckBox.Location = new System.Drawing.Point(300, 150);
            this.SenderCheckBox.Name = "SenderCheckBox";
            this.SenderCheckBox.Size = new System.Drawing.Size(140, 17);
            this.SenderCheckBox.TabIndex = 10;
            this.SenderCheckBox.Text = "Sender";
            this.SenderCheckBox.UseVisualStyleBackColor = true;
            //
            // ToCheckBox
            //
            this.ToCheckBox.AutoSize = true;
            this.ToCheckBox.Location = new System.Drawing.Point(450, 150);
            this.ToCheckBox.Name = "ToCheckBox";
            this.ToCheckBox.Size = new System.Drawing.Size(140, 17);
            this.ToCheckBox.TabIndex = 11;
            this.ToCheckBox.Text = "To";
            this.ToCheckBox.UseVisualStyleBackColor = true;
            //
            // CcCheckBox
            //
            this.CcCheckBox.AutoSize = true;
            this.CcCheckBox.Location = new System.Drawing.Point(600, 150);
            this.CcCheckBox.Name = "CcCheckBox";
            this.CcCheckBox.Size = new System.Drawing.Size(130, 17);
            this.CcCheckBox.TabIndex = 12;
            this.CcCheckBox.Text = "Cc";
            this.CcCheckBox.UseVisualStyleBackColor = true;
            //
            // SubjectCheckBox
            //
            this.SubjectCheckBox.AutoSize = true;
            this.SubjectCheckBox.Location = new System.Drawing.Point(150, 175);
            this.SubjectCheckBox.Name = "SubjectCheckBox";
            this.SubjectCheckBox.Size = new System.Drawing.Size(140, 17);
            this.SubjectCheckBox.TabIndex = 13;
            this.SubjectCheckBox.Text = "Subject";
            this.SubjectCheckBox.UseVisualStyleBackColor = true;
            //
            // BodyCheckBox
            //
            this.BodyCheckBox.AutoSize = true;
            this.BodyCheckBox.Location = new System.Drawing.Point(300, 175);
            this.BodyCheckBox.Name = "BodyCheckBox";
            this.BodyCheckBox.Size = new System.Drawing.Size(140, 17);
            this.BodyCheckBox.TabIndex = 14;
            this.BodyCheckBox.Text = "Body";
            this.BodyCheckBox.UseVisualStyleBackColor = true;
            //
            // AttachmentsCheckBox
            //
            this.AttachmentsCheckBox.AutoSize = true;
            this.AttachmentsCheckBox.Location = new System.Drawing.Point(450, 175);
            this.AttachmentsCheckBox.Name = "AttachmentsCheckBox";
            this.AttachmentsCheckBox.Size = new System.Drawing.Size(140, 17);
            this.AttachmentsCheckBox.TabIndex = 15;
            this.AttachmentsCheckBox.Text = "Attachments";
            this.AttachmentsCheckBox.UseVisualStyleBackColor = true;
            //
            // DeliveryTimeCheckBox
            //
            this.DeliveryTimeCheckBox.AutoSize = true;
            this.DeliveryTimeCheckBox.Location = new System.Drawing.Point(600, 175);
            this.DeliveryTimeCheckBox.Name = "DeliveryTimeCheckBox";
            this.DeliveryTimeCheckBox.Size = new System.Drawing.Size(130, 17);
            this.DeliveryTimeCheckBox.TabIndex = 16;
            this.DeliveryTimeCheckBox.Text = "Delivery time";
            this.DeliveryTimeCheckBox.UseVisualStyleBackColor = true;
            //
            // dateFilterLabel  (account label; text set per job)
            //
            this.dateFilterLabel.AutoSize = true;
            this.dateFilterLabel.Location = new System.Drawing.Point(12, 53);
            this.dateFilterLabel.Name = "dateFilterLabel";
            this.dateFilterLabel.Size = new System.Drawing.Size(76, 13);
            this.dateFilterLabel.TabIndex = 17;
            this.dateFilterLabel.Text = "Email address:";
            this.dateFilterLabel.Visible = false;
            //
            // userNameTextBox
            //
            this.userNameTextBox.Location = new System.Drawing.Point(150, 50);
            this.userNameTextBox.Name = "userNameTextBox";
            this.userNameTextBox.Size = new System.Drawing.Size(300, 20);
            this.userNameTextBox.TabIndex = 18;
            this.userNameTextBox.Visible = false;
            //
            // passwordLabel
            //
            this.passwordLabel.AutoSize = true;
            this.passwordLabel.Location = new System.Drawing.Point(12, 83);
            this.passwordLabel.Name = "passwordLabel";
            this.passwordLabel.Size = new System.Drawing.Size(56, 13);
            this.passwordLabel.TabIndex = 19;
            this.passwordLabel.Text = "Password:";
            this.passwordLabel.Visible = false;
            //
            // passwordTextBox
            //
            this.passwordTextBox.Location = new System.Drawing.Point(150, 80);
            this.passwordTextBox.Name = "passwordTextBox";
            this.passwordTextBox.PasswordChar = '*';
            this.passwordTextBox.Size = new System.Drawing.Size(300, 20);
            this.passwordTextBox.TabIndex = 20;
            this.passwordTextBox.Visible = false;
            //
            // serverLabel  (server label; text set per job)
            //
            this.serverLabel.AutoSize = true;
            this.serverLabel.Location = new System.Drawing.Point(12, 113);
            this.serverLabel.Name = "serverLabel";
            this.serverLabel.Size = new System.Drawing.Size(41, 13);
            this.serverLabel.TabIndex = 21;
            this.serverLabel.Text = "Server:";
            this.serverLabel.Visible = false;
            //
            // serverTextBox  (server host / EWS URL)
            //
            this.serverTextBox.Location = new System.Drawing.Point(150, 110);
            this.serverTextBox.Name = "serverTextBox";
            this.serverTextBox.Size = new System.Drawing.Size(300, 20);
            this.serverTextBox.TabIndex = 22;
            this.serverTextBox.Visible = false;
            //
            // userNameLabel  (port label)
            //
            this.userNameLabel.AutoSize = true;
            this.userNameLabel.Location = new System.Drawing.Point(470, 113);
            this.userNameLabel.Name = "userNameLabel";
            this.userNameLabel.Size = new System.Drawing.Size(29, 13);
            this.userNameLabel.TabIndex = 23;
            this.userNameLabel.Text = "Port:";
            this.userNameLabel.Visible = false;
            //
            // portTextBox
            //
            this.portTextBox.Location = new System.Drawing.Point(520, 110);
            this.portTextBox.Name = "portTextBox";
            this.portTextBox.Size = new System.Drawing.Size(70, 20);
            this.portTextBox.TabIndex = 24;
            this.portTextBox.Text = "993";
            this.portTextBox.Visible = false;
            //
            // plainImapCheckBox
            //
            this.plainImapCheckBox.AutoSize = true;
            this.plainImapCheckBox.Location = new System.Drawing.Point(150, 140);
            this.plainImapCheckBox.Name = "plainImapCheckBox";
            this.plainImapCheckBox.Size = new System.Drawing.Size(200, 17);
            this.plainImapCheckBox.TabIndex = 25;
            this.plainImapCheckBox.Text = "Use plain IMAP upload";
            this.plainImapCheckBox.UseVisualStyleBackColor = true;
            this.plainImapCheckBox.Visible = false;
            //
            // SingleFolderCheckBox
            //
            this.SingleFolderCheckBox.AutoSize = true;
            this.SingleFolderCheckBox.Location = new System.Drawing.Point(150, 165);
            this.SingleFolderCheckBox.Name = "SingleFolderCheckBox";
            this.SingleFolderCheckBox.Size = new System.Drawing.Size(420, 17);
            this.SingleFolderCheckBox.TabIndex = 26;
            this.SingleFolderCheckBox.Text = "Put Inbox, Sent Items, Drafts... into the mailbox\'s own folders";
            this.SingleFolderCheckBox.UseVisualStyleBackColor = true;
            this.SingleFolderCheckBox.Visible = false;
            //
            // LocalizedFolderNamesCheckBox
            //
            this.LocalizedFolderNamesCheckBox.AutoSize = true;
            this.LocalizedFolderNamesCheckBox.Enabled = false;
            this.LocalizedFolderNamesCheckBox.Location = new System.Drawing.Point(150, 192);
            this.LocalizedFolderNamesCheckBox.Name = "LocalizedFolderNamesCheckBox";
            this.LocalizedFolderNamesCheckBox.Size = new System.Drawing.Size(230, 17);
            this.LocalizedFolderNamesCheckBox.TabIndex = 27;
            this.LocalizedFolderNamesCheckBox.Text = "Mailbox folder names in another language:";
            this.LocalizedFolderNamesCheckBox.UseVisualStyleBackColor = true;
            this.LocalizedFolderNamesCheckBox.Visible = false;
            //
            // folderLanguageCombo  (folder-name language, see LoadCaptions)
            //
            this.folderLanguageCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.folderLanguageCombo.Enabled = false;
            this.folderLanguageCombo.FormattingEnabled = true;
            this.folderLanguageCombo.Items.AddRange(new object[] {
            "Default folder names",
            "Dutch",
            "French",
            "German",
            "Spanish",
            "Swedish",
            "Norwegian",
            "Italian",
            "Finnish"});
            this.folderLanguageCombo.Location = new System.Drawing.Point(400, 189);
            this.folderLanguageCombo.Name = "folderLanguageCombo";
            this.folderLanguageCombo.Size = new System.Drawing.Size(190, 21);
            this.folderLanguageCombo.TabIndex = 28;
            this.folderLanguageCombo.Visible = false;
            //
            // SkipFolderCreationCheckBox  (map source folders to existing mailboxes)
            //
            this.SkipFolderCreationCheckBox.AutoSize = true;
            this.SkipFolderCreationCheckBox.Location = new System.Drawing.Point(150, 218);
            this.SkipFolderCreationCheckBox.Name = "SkipFolderCreationCheckBox";
            this.SkipFolderCreationCheckBox.Size = new System.Drawing.Size(300, 17);
            this.SkipFolderCreationCheckBox.TabIndex = 29;
            this.SkipFolderCreationCheckBox.Text = "Map each source folder to an existing mailbox";
            this.SkipFolderCreationCheckBox.UseVisualStyleBackColor = true;
            this.SkipFolderCreationCheckBox.Visible = false;
            //
            // gridLabel
            //
            this.gridLabel.AutoEllipsis = true;
            this.gridLabel.Location = new System.Drawing.Point(150, 243);
            this.gridLabel.Name = "gridLabel";
            this.gridLabel.Size = new System.Drawing.Size(580, 20);
            this.gridLabel.TabIndex = 30;
            this.gridLabel.Visible = false;
            //
            // batchLabel  (hint)
            //
            this.batchLabel.AutoEllipsis = true;
            this.batchLabel.Location = new System.Drawing.Point(150, 266);
            this.batchLabel.Name = "batchLabel";
            this.batchLabel.Size = new System.Drawing.Size(580, 20);
            this.batchLabel.TabIndex = 31;
            this.batchLabel.Visible = false;
            //
            // maxSizeLabel  (hint)
            //
            this.maxSizeLabel.AutoEllipsis = true;
            this.maxSizeLabel.Location = new System.Drawing.Point(150, 289);
            this.maxSizeLabel.Name = "maxSizeLabel";
            this.maxSizeLabel.Size = new System.Drawing.Size(580, 20);
            this.maxSizeLabel.TabIndex = 32;
            this.maxSizeLabel.Visible = false;
            //
            // radioDuplicatesOnly
            //
            this.radioDuplicatesOnly.AutoSize = true;
            this.radioDuplicatesOnly.Checked = true;
            this.radioDuplicatesOnly.Location = new System.Drawing.Point(150, 318);
            this.radioDuplicatesOnly.Name = "radioDuplicatesOnly";
            this.radioDuplicatesOnly.Size = new System.Drawing.Size(250, 17);
            this.radioDuplicatesOnly.TabIndex = 33;
            this.radioDuplicatesOnly.TabStop = true;
            this.radioDuplicatesOnly.Text = "Find duplicates across all folders";
            this.radioDuplicatesOnly.UseVisualStyleBackColor = true;
            //
            // radioAll
            //
            this.radioAll.AutoSize = true;
            this.radioAll.Location = new System.Drawing.Point(420, 318);
            this.radioAll.Name = "radioAll";
            this.radioAll.Size = new System.Drawing.Size(250, 17);
            this.radioAll.TabIndex = 34;
            this.radioAll.Text = "Find duplicates within each folder";
            this.radioAll.UseVisualStyleBackColor = true;
            //
            // MessageLabel
            //
            this.MessageLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.MessageLabel.AutoEllipsis = true;
            this.MessageLabel.Location = new System.Drawing.Point(12, 352);
            this.MessageLabel.Name = "MessageLabel";
            this.MessageLabel.Size = new System.Drawing.Size(718, 20);
            this.MessageLabel.TabIndex = 35;
            this.MessageLabel.Visible = false;
            //
            // PathLabel
            //
            this.PathLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PathLabel.AutoEllipsis = true;
            this.PathLabel.Location = new System.Drawing.Point(12, 374);
            this.PathLabel.Name = "PathLabel";
            this.PathLabel.Size = new System.Drawing.Size(718, 20);
            this.PathLabel.TabIndex = 36;
            this.PathLabel.Visible = false;
            //
            // progressBar
            //
            this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar.Location = new System.Drawing.Point(12, 400);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(718, 22);
            this.progressBar.TabIndex = 37;
            this.progressBar.Visible = false;
            //
            // ResultsTabPage  (mailbox mapping; removed by ApplyState, re-inserted at index 1 by code)
            //
            this.ResultsTabPage.Controls.Add(this.gridGroup);
            this.ResultsTabPage.Controls.Add(this.actionPanel);
            this.ResultsTabPage.Location = new System.Drawing.Point(4, 22);
            this.ResultsTabPage.Name = "ResultsTabPage";
            this.ResultsTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.ResultsTabPage.Size = new System.Drawing.Size(752, 466);
            this.ResultsTabPage.TabIndex = 1;
            this.ResultsTabPage.Text = "Mailbox mapping";
            this.ResultsTabPage.UseVisualStyleBackColor = true;
            //
            // gridGroup
            //
            this.gridGroup.Controls.Add(this.ResultsGrid);
            this.gridGroup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridGroup.Location = new System.Drawing.Point(3, 3);
            this.gridGroup.Name = "gridGroup";
            this.gridGroup.Size = new System.Drawing.Size(746, 415);
            this.gridGroup.TabIndex = 0;
            this.gridGroup.TabStop = false;
            this.gridGroup.Text = "Source folders and target mailboxes";
            //
            // ResultsGrid  (columns are added by the constructor)
            //
            this.ResultsGrid.AllowUserToAddRows = false;
            this.ResultsGrid.AllowUserToDeleteRows = false;
            this.ResultsGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.ResultsGrid.BackgroundColor = System.Drawing.SystemColors.Window;
            this.ResultsGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.ResultsGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ResultsGrid.Location = new System.Drawing.Point(3, 16);
            this.ResultsGrid.MultiSelect = false;
            this.ResultsGrid.Name = "ResultsGrid";
            this.ResultsGrid.RowHeadersVisible = false;
            this.ResultsGrid.Size = new System.Drawing.Size(740, 396);
            this.ResultsGrid.TabIndex = 0;
            //
            // subjectColumn  (Cells[0]: source folder / account)
            //
            this.subjectColumn.FillWeight = 45F;
            this.subjectColumn.HeaderText = "Account";
            this.subjectColumn.Name = "subjectColumn";
            this.subjectColumn.ReadOnly = true;
            this.subjectColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            //
            // dateColumn  (Cells[1]: target mailbox; header text changed by code)
            //
            this.dateColumn.FillWeight = 40F;
            this.dateColumn.HeaderText = "Mailbox";
            this.dateColumn.Name = "dateColumn";
            this.dateColumn.ReadOnly = true;
            this.dateColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            //
            // removeColumn  (Cells[2]: button, text set per row)
            //
            this.removeColumn.FillWeight = 15F;
            this.removeColumn.HeaderText = "";
            this.removeColumn.Name = "removeColumn";
            this.removeColumn.ReadOnly = true;
            this.removeColumn.UseColumnTextForButtonValue = false;
            //
            // actionPanel
            //
            this.actionPanel.Controls.Add(this.previewButton);
            this.actionPanel.Controls.Add(this.StartButton);
            this.actionPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.actionPanel.Location = new System.Drawing.Point(3, 418);
            this.actionPanel.Name = "actionPanel";
            this.actionPanel.Size = new System.Drawing.Size(746, 45);
            this.actionPanel.TabIndex = 1;
            //
            // previewButton  (back to the account input)
            //
            this.previewButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.previewButton.Location = new System.Drawing.Point(8, 9);
            this.previewButton.Name = "previewButton";
            this.previewButton.Size = new System.Drawing.Size(100, 28);
            this.previewButton.TabIndex = 0;
            this.previewButton.Text = "Back";
            this.previewButton.UseVisualStyleBackColor = true;
            //
            // StartButton
            //
            this.StartButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.StartButton.Location = new System.Drawing.Point(638, 9);
            this.StartButton.Name = "StartButton";
            this.StartButton.Size = new System.Drawing.Size(100, 28);
            this.StartButton.TabIndex = 1;
            this.StartButton.Text = "Start";
            this.StartButton.UseVisualStyleBackColor = true;
            //
            // gridContextMenu  (items are added by code)
            //
            this.gridContextMenu.Name = "gridContextMenu";
            this.gridContextMenu.Size = new System.Drawing.Size(61, 4);
            //
            // settingsTab  ("Advanced")
            //
            this.settingsTab.Controls.Add(this.advancedCheck);
            this.settingsTab.Controls.Add(this.advancedPanel);
            this.settingsTab.Location = new System.Drawing.Point(4, 22);
            this.settingsTab.Name = "settingsTab";
            this.settingsTab.Padding = new System.Windows.Forms.Padding(3);
            this.settingsTab.Size = new System.Drawing.Size(752, 466);
            this.settingsTab.TabIndex = 2;
            this.settingsTab.Text = "Advanced";
            this.settingsTab.UseVisualStyleBackColor = true;
            //
            // advancedCheck
            //
            this.advancedCheck.AutoSize = true;
            this.advancedCheck.Location = new System.Drawing.Point(12, 12);
            this.advancedCheck.Name = "advancedCheck";
            this.advancedCheck.Size = new System.Drawing.Size(130, 17);
            this.advancedCheck.TabIndex = 0;
            this.advancedCheck.Text = "Use advanced filters";
            this.advancedCheck.UseVisualStyleBackColor = true;
            //
            // advancedPanel
            //
            this.advancedPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.advancedPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.advancedPanel.Controls.Add(this.advancedLabel);
            this.advancedPanel.Controls.Add(this.dateCheckBox);
            this.advancedPanel.Controls.Add(this.dateLabel);
            this.advancedPanel.Controls.Add(this.fromDatePicker);
            this.advancedPanel.Controls.Add(this.toLabel);
            this.advancedPanel.Controls.Add(this.toDatePicker);
            this.advancedPanel.Controls.Add(this.fromFilterCheck);
            this.advancedPanel.Controls.Add(this.fromFilterTextBox);
            this.advancedPanel.Controls.Add(this.toFilterCheck);
            this.advancedPanel.Controls.Add(this.toFilterTextBox);
            this.advancedPanel.Controls.Add(this.subjectFilterCheck);
            this.advancedPanel.Controls.Add(this.subjectFilterTextBox);
            this.advancedPanel.Controls.Add(this.excludeSenderAddressCheck);
            this.advancedPanel.Controls.Add(this.excludeSenderAddressTextBox);
            this.advancedPanel.Controls.Add(this.excludeSenderDomainCheck);
            this.advancedPanel.Controls.Add(this.excludeSenderDomainTextBox);
            this.advancedPanel.Controls.Add(this.customSuffixCheckBox);
            this.advancedPanel.Controls.Add(this.customNameTextBox);
            this.advancedPanel.Controls.Add(this.compareHeadersCheck);
            this.advancedPanel.Controls.Add(this.resetButton);
            this.advancedPanel.Location = new System.Drawing.Point(12, 40);
            this.advancedPanel.Name = "advancedPanel";
            this.advancedPanel.Size = new System.Drawing.Size(726, 412);
            this.advancedPanel.TabIndex = 1;
            this.advancedPanel.Visible = false;
            //
            // advancedLabel
            //
            this.advancedLabel.AutoSize = true;
            this.advancedLabel.Location = new System.Drawing.Point(10, 12);
            this.advancedLabel.Name = "advancedLabel";
            this.advancedLabel.Size = new System.Drawing.Size(330, 13);
            this.advancedLabel.TabIndex = 0;
            this.advancedLabel.Text = "Only messages that match all of the checked filters are processed.";
            //
            // dateCheckBox
            //
            this.dateCheckBox.AutoSize = true;
            this.dateCheckBox.Location = new System.Drawing.Point(10, 42);
            this.dateCheckBox.Name = "dateCheckBox";
            this.dateCheckBox.Size = new System.Drawing.Size(80, 17);
            this.dateCheckBox.TabIndex = 1;
            this.dateCheckBox.Text = "Date range";
            this.dateCheckBox.UseVisualStyleBackColor = true;
            //
            // dateLabel
            //
            this.dateLabel.AutoSize = true;
            this.dateLabel.Location = new System.Drawing.Point(180, 44);
            this.dateLabel.Name = "dateLabel";
            this.dateLabel.Size = new System.Drawing.Size(33, 13);
            this.dateLabel.TabIndex = 2;
            this.dateLabel.Text = "From:";
            //
            // fromDatePicker
            //
            this.fromDatePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.fromDatePicker.Location = new System.Drawing.Point(220, 40);
            this.fromDatePicker.Name = "fromDatePicker";
            this.fromDatePicker.Size = new System.Drawing.Size(130, 20);
            this.fromDatePicker.TabIndex = 3;
            //
            // toLabel
            //
            this.toLabel.AutoSize = true;
            this.toLabel.Location = new System.Drawing.Point(370, 44);
            this.toLabel.Name = "toLabel";
            this.toLabel.Size = new System.Drawing.Size(23, 13);
            this.toLabel.TabIndex = 4;
            this.toLabel.Text = "To:";
            //
            // toDatePicker
            //
            this.toDatePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.toDatePicker.Location = new System.Drawing.Point(400, 40);
            this.toDatePicker.Name = "toDatePicker";
            this.toDatePicker.Size = new System.Drawing.Size(130, 20);
            this.toDatePicker.TabIndex = 5;
            //
            // fromFilterCheck  (From contains)
            //
            this.fromFilterCheck.AutoSize = true;
            this.fromFilterCheck.Location = new System.Drawing.Point(10, 77);
            this.fromFilterCheck.Name = "fromFilterCheck";
            this.fromFilterCheck.Size = new System.Drawing.Size(95, 17);
            this.fromFilterCheck.TabIndex = 6;
            this.fromFilterCheck.Text = "From contains:";
            this.fromFilterCheck.UseVisualStyleBackColor = true;
            //
            // fromFilterTextBox
            //
            this.fromFilterTextBox.Location = new System.Drawing.Point(220, 75);
            this.fromFilterTextBox.Name = "fromFilterTextBox";
            this.fromFilterTextBox.Size = new System.Drawing.Size(400, 20);
            this.fromFilterTextBox.TabIndex = 7;
            //
            // toFilterCheck  (To contains)
            //
            this.toFilterCheck.AutoSize = true;
            this.toFilterCheck.Location = new System.Drawing.Point(10, 107);
            this.toFilterCheck.Name = "toFilterCheck";
            this.toFilterCheck.Size = new System.Drawing.Size(85, 17);
            this.toFilterCheck.TabIndex = 8;
            this.toFilterCheck.Text = "To contains:";
            this.toFilterCheck.UseVisualStyleBackColor = true;
            //
            // toFilterTextBox
            //
            this.toFilterTextBox.Location = new System.Drawing.Point(220, 105);
            this.toFilterTextBox.Name = "toFilterTextBox";
            this.toFilterTextBox.Size = new System.Drawing.Size(400, 20);
            this.toFilterTextBox.TabIndex = 9;
            //
            // subjectFilterCheck  (Subject contains)
            //
            this.subjectFilterCheck.AutoSize = true;
            this.subjectFilterCheck.Location = new System.Drawing.Point(10, 137);
            this.subjectFilterCheck.Name = "subjectFilterCheck";
            this.subjectFilterCheck.Size = new System.Drawing.Size(110, 17);
            this.subjectFilterCheck.TabIndex = 10;
            this.subjectFilterCheck.Text = "Subject contains:";
            this.subjectFilterCheck.UseVisualStyleBackColor = true;
            //
            // subjectFilterTextBox
            //
            this.subjectFilterTextBox.Location = new System.Drawing.Point(220, 135);
            this.subjectFilterTextBox.Name = "subjectFilterTextBox";
            this.subjectFilterTextBox.Size = new System.Drawing.Size(400, 20);
            this.subjectFilterTextBox.TabIndex = 11;
            //
            // excludeSenderAddressCheck  (exclude sender address)
            //
            this.excludeSenderAddressCheck.AutoSize = true;
            this.excludeSenderAddressCheck.Location = new System.Drawing.Point(10, 167);
            this.excludeSenderAddressCheck.Name = "excludeSenderAddressCheck";
            this.excludeSenderAddressCheck.Size = new System.Drawing.Size(140, 17);
            this.excludeSenderAddressCheck.TabIndex = 12;
            this.excludeSenderAddressCheck.Text = "Exclude sender address:";
            this.excludeSenderAddressCheck.UseVisualStyleBackColor = true;
            //
            // excludeSenderAddressTextBox
            //
            this.excludeSenderAddressTextBox.Location = new System.Drawing.Point(220, 165);
            this.excludeSenderAddressTextBox.Name = "excludeSenderAddressTextBox";
            this.excludeSenderAddressTextBox.Size = new System.Drawing.Size(400, 20);
            this.excludeSenderAddressTextBox.TabIndex = 13;
            //
            // excludeSenderDomainCheck  (exclude sender domain)
            //
            this.excludeSenderDomainCheck.AutoSize = true;
            this.excludeSenderDomainCheck.Location = new System.Drawing.Point(10, 197);
            this.excludeSenderDomainCheck.Name = "excludeSenderDomainCheck";
            this.excludeSenderDomainCheck.Size = new System.Drawing.Size(140, 17);
            this.excludeSenderDomainCheck.TabIndex = 14;
            this.excludeSenderDomainCheck.Text = "Exclude sender domain:";
            this.excludeSenderDomainCheck.UseVisualStyleBackColor = true;
            //
            // excludeSenderDomainTextBox
            //
            this.excludeSenderDomainTextBox.Location = new System.Drawing.Point(220, 195);
            this.excludeSenderDomainTextBox.Name = "excludeSenderDomainTextBox";
            this.excludeSenderDomainTextBox.Size = new System.Drawing.Size(400, 20);
            this.excludeSenderDomainTextBox.TabIndex = 15;
            //
            // customSuffixCheckBox  (custom output name)
            //
            this.customSuffixCheckBox.AutoSize = true;
            this.customSuffixCheckBox.Location = new System.Drawing.Point(10, 227);
            this.customSuffixCheckBox.Name = "customSuffixCheckBox";
            this.customSuffixCheckBox.Size = new System.Drawing.Size(130, 17);
            this.customSuffixCheckBox.TabIndex = 16;
            this.customSuffixCheckBox.Text = "Custom output name:";
            this.customSuffixCheckBox.UseVisualStyleBackColor = true;
            //
            // customNameTextBox
            //
            this.customNameTextBox.Location = new System.Drawing.Point(220, 225);
            this.customNameTextBox.Name = "customNameTextBox";
            this.customNameTextBox.Size = new System.Drawing.Size(400, 20);
            this.customNameTextBox.TabIndex = 17;
            //
            // compareHeadersCheck
            //
            this.compareHeadersCheck.AutoSize = true;
            this.compareHeadersCheck.Location = new System.Drawing.Point(10, 257);
            this.compareHeadersCheck.Name = "compareHeadersCheck";
            this.compareHeadersCheck.Size = new System.Drawing.Size(150, 17);
            this.compareHeadersCheck.TabIndex = 18;
            this.compareHeadersCheck.Text = "Compare message headers";
            this.compareHeadersCheck.UseVisualStyleBackColor = true;
            //
            // resetButton  (load a settings file)
            //
            this.resetButton.Location = new System.Drawing.Point(10, 295);
            this.resetButton.Name = "resetButton";
            this.resetButton.Size = new System.Drawing.Size(130, 28);
            this.resetButton.TabIndex = 19;
            this.resetButton.Text = "Load settings...";
            this.resetButton.UseVisualStyleBackColor = true;
            //
            // footerPanel  (links)
            //
            this.footerPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.footerPanel.Controls.Add(this.websiteLink);
            this.footerPanel.Controls.Add(this.supportLink);
            this.footerPanel.Controls.Add(this.helpLink);
            this.footerPanel.Location = new System.Drawing.Point(12, 514);
            this.footerPanel.Name = "footerPanel";
            this.footerPanel.Size = new System.Drawing.Size(300, 36);
            this.footerPanel.TabIndex = 1;
            //
            // websiteLink
            //
            this.websiteLink.AutoSize = true;
            this.websiteLink.Location = new System.Drawing.Point(3, 12);
            this.websiteLink.Name = "websiteLink";
            this.websiteLink.Size = new System.Drawing.Size(46, 13);
            this.websiteLink.TabIndex = 0;
            this.websiteLink.TabStop = true;
            this.websiteLink.Text = "Website";
            //
            // supportLink
            //
            this.supportLink.AutoSize = true;
            this.supportLink.Location = new System.Drawing.Point(80, 12);
            this.supportLink.Name = "supportLink";
            this.supportLink.Size = new System.Drawing.Size(44, 13);
            this.supportLink.TabIndex = 1;
            this.supportLink.TabStop = true;
            this.supportLink.Text = "Support";
            //
            // helpLink
            //
            this.helpLink.AutoSize = true;
            this.helpLink.Location = new System.Drawing.Point(155, 12);
            this.helpLink.Name = "helpLink";
            this.helpLink.Size = new System.Drawing.Size(29, 13);
            this.helpLink.TabIndex = 2;
            this.helpLink.TabStop = true;
            this.helpLink.Text = "Help";
            //
            // pauseButton  (trial only: hidden by LoadSettings when licensed)
            //
            this.pauseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pauseButton.Location = new System.Drawing.Point(448, 518);
            this.pauseButton.Name = "pauseButton";
            this.pauseButton.Size = new System.Drawing.Size(100, 30);
            this.pauseButton.TabIndex = 2;
            this.pauseButton.Text = "Buy now";
            this.pauseButton.UseVisualStyleBackColor = true;
            //
            // resumeButton  (trial only: hidden by LoadSettings when licensed)
            //
            this.resumeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.resumeButton.Location = new System.Drawing.Point(556, 518);
            this.resumeButton.Name = "resumeButton";
            this.resumeButton.Size = new System.Drawing.Size(100, 30);
            this.resumeButton.TabIndex = 3;
            this.resumeButton.Text = "Activate...";
            this.resumeButton.UseVisualStyleBackColor = true;
            //
            // actionButton  (Next / Start / Stop: always visible)
            //
            this.actionButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.actionButton.Location = new System.Drawing.Point(672, 518);
            this.actionButton.Name = "actionButton";
            this.actionButton.Size = new System.Drawing.Size(100, 30);
            this.actionButton.TabIndex = 4;
            this.actionButton.Text = "Next";
            this.actionButton.UseVisualStyleBackColor = true;
            //
            // treeContextMenu  (holds the menu items; not attached to a control)
            //
            this.treeContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileMenuItem,
            this.fileMenuSeparator,
            this.openMenuItem,
            this.openMenuSeparator,
            this.saveMenuItem,
            this.exitMenuSeparator,
            this.exitMenuItem,
            this.helpMenuItem,
            this.aboutMenuItem});
            this.treeContextMenu.Name = "treeContextMenu";
            this.treeContextMenu.Size = new System.Drawing.Size(153, 160);
            //
            // fileMenuItem
            //
            this.fileMenuItem.Name = "fileMenuItem";
            this.fileMenuItem.Size = new System.Drawing.Size(152, 22);
            this.fileMenuItem.Text = "&File";
            //
            // fileMenuSeparator
            //
            this.fileMenuSeparator.Name = "fileMenuSeparator";
            this.fileMenuSeparator.Size = new System.Drawing.Size(149, 6);
            //
            // openMenuItem
            //
            this.openMenuItem.Name = "openMenuItem";
            this.openMenuItem.Size = new System.Drawing.Size(152, 22);
            this.openMenuItem.Text = "&Open...";
            //
            // openMenuSeparator
            //
            this.openMenuSeparator.Name = "openMenuSeparator";
            this.openMenuSeparator.Size = new System.Drawing.Size(149, 6);
            //
            // saveMenuItem
            //
            this.saveMenuItem.Name = "saveMenuItem";
            this.saveMenuItem.Size = new System.Drawing.Size(152, 22);
            this.saveMenuItem.Text = "&Save";
            //
            // exitMenuSeparator
            //
            this.exitMenuSeparator.Name = "exitMenuSeparator";
            this.exitMenuSeparator.Size = new System.Drawing.Size(149, 6);
            //
            // exitMenuItem
            //
            this.exitMenuItem.Name = "exitMenuItem";
            this.exitMenuItem.Size = new System.Drawing.Size(152, 22);
            this.exitMenuItem.Text = "E&xit";
            //
            // helpMenuItem
            //
            this.helpMenuItem.Name = "helpMenuItem";
            this.helpMenuItem.Size = new System.Drawing.Size(152, 22);
            this.helpMenuItem.Text = "&Help";
            //
            // aboutMenuItem
            //
            this.aboutMenuItem.Name = "aboutMenuItem";
            this.aboutMenuItem.Size = new System.Drawing.Size(152, 22);
            this.aboutMenuItem.Text = "&About";
            //
            // folderDialog
            //
            this.folderDialog.Description = "Select the destination folder";
            //
            // saveDialog  (Filter is set by code)
            //
            this.saveDialog.RestoreDirectory = true;
            //
            // openDialog
            //
            this.openDialog.Filter = "EML files (*.eml)|*.eml|All files (*.*)|*.*";
            //
            // fileDialog
            //
            this.fileDialog.Filter = "EML files (*.eml)|*.eml|All files (*.*)|*.*";
            this.fileDialog.Multiselect = true;
            this.fileDialog.Title = "Select files";
            //
            // loadDialog
            //
            this.loadDialog.Filter = "Settings files (*.txt)|*.txt|All files (*.*)|*.*";
            this.loadDialog.Title = "Load settings";
            //
            // logSaveDialog
            //
            this.logSaveDialog.DefaultExt = "txt";
            this.logSaveDialog.Filter = "Log files (*.txt)|*.txt|All files (*.*)|*.*";
            //
            // scanWorker
            //
            //
            // exportWorker
            //
            //
            // Unused controls: created, not placed on the form.
            //
            this.resultsTab.Name = "resultsTab";
            this.resultsTab.Text = "Results";
            this.resultsTab.UseVisualStyleBackColor = true;
            this.logoBox.Name = "logoBox";
            this.logoBox.Size = new System.Drawing.Size(48, 48);
            this.logoBox.TabStop = false;
            this.startButton.Name = "startButton";
            this.startButton.Text = "Start";
            this.browseSourceButton.Name = "browseSourceButton";
            this.browseSourceButton.Text = "Browse...";
            this.browseTargetButton.Name = "browseTargetButton";
            this.browseTargetButton.Text = "Browse...";
            this.autoStartCheck.Name = "autoStartCheck";
            this.autoStartCheck.Text = "Start automatically";
            this.compareBodyCheck.Name = "compareBodyCheck";
            this.compareBodyCheck.Text = "Compare body";
            this.compareAttachmentsCheck.Name = "compareAttachmentsCheck";
            this.compareAttachmentsCheck.Text = "Compare attachments";
            this.sourcePanel.Name = "sourcePanel";
            this.destinationPanel.Name = "destinationPanel";
            this.optionsPanel.Name = "optionsPanel";
            this.progressPanel.Name = "progressPanel";
            this.summaryPanel.Name = "summaryPanel";
            this.mailboxPanel.Name = "mailboxPanel";
            this.reportPanel.Name = "reportPanel";
            this.sourceLabel.Name = "sourceLabel";
            this.sourceLabel.Text = "Source folder:";
            this.progressLabel.Name = "progressLabel";
            this.progressLabel.Text = "Progress:";
            this.summaryLabel.Name = "summaryLabel";
            this.summaryLabel.Text = "Summary:";
            this.resultsLabel.Name = "resultsLabel";
            this.resultsLabel.Text = "Results:";
            this.versionLabel.Name = "versionLabel";
            this.versionLabel.Text = "Version";
            this.countLabel2.Name = "countLabel2";
            this.elapsedLabel.Name = "elapsedLabel";
            this.statusLabel2.Name = "statusLabel2";
            this.pathLabel.Name = "pathLabel";
            this.pathLabel.Text = "Path:";
            this.hintLabel.Name = "hintLabel";
            this.errorLabel.Name = "errorLabel";
            this.targetLabel.Name = "targetLabel";
            this.targetLabel.Text = "Destination path:";
            this.retentionLabel.Name = "retentionLabel";
            this.proxyLabel.Name = "proxyLabel";
            //
            // MainWindow
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 561);
            this.Controls.Add(this.mainTabs);
            this.Controls.Add(this.footerPanel);
            this.Controls.Add(this.pauseButton);
            this.Controls.Add(this.resumeButton);
            this.Controls.Add(this.actionButton);
            this.MinimumSize = new System.Drawing.Size(640, 480);
            this.Name = "MainWindow";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "MSGDuplicatesRemover";
            //
            // Events: wired last, once every control exists and has its properties.
            //
            this.actionButton.Click += new System.EventHandler(this.RunDuplicateRemoval);
            this.operationModeCombo.SelectedIndexChanged += new System.EventHandler(this.OnOperationModeChanged);
            this.FileNamePatternComboBox.SelectedIndexChanged += new System.EventHandler(this.OnFileNamePatternChanged);
            this.folderLanguageCombo.SelectedIndexChanged += new System.EventHandler(this.OnSortComboChanged);
            this.LocalizedFolderNamesCheckBox.CheckedChanged += new System.EventHandler(this.OnSortCheckChanged);
            this.SkipFolderCreationCheckBox.CheckedChanged += new System.EventHandler(this.OnOverwriteCheckChanged);
            this.advancedCheck.CheckedChanged += new System.EventHandler(this.OnAdvancedCheckChanged);
            this.desktopCheckBox.CheckedChanged += new System.EventHandler(this.UpdateDestinationFromCheckBox);
            this.mainTabs.SelectedIndexChanged += new System.EventHandler(this.OnTabChanged);
            this.browseButton.Click += new System.EventHandler(this.BrowseOutputPath);
            this.browseFolderButton.Click += new System.EventHandler(this.BrowseFolder_Click);
            this.selectFilesButton.Click += new System.EventHandler(this.BrowseSourceFiles);
            this.helpButton.Click += new System.EventHandler(this.OpenHelpLink);
            this.cancelButton.Click += new System.EventHandler(this.PromptCancelRequest);
            this.StartButton.Click += new System.EventHandler(this.ValidateRowsAndStart);
            this.previewButton.Click += new System.EventHandler(this.PrepareInputControls);
            this.ResultsGrid.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.ShowRowContextMenu);
            this.exportWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.RunFillTreeWork);
            this.scanWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.DispatchServerOption);
            this.resultTree.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.ExpandAndPropagateCheck);
            this.resultTree.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(this.TreeViewDrawNode);
            this.websiteLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OpenWebsiteLink);
            this.supportLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OpenSupportLink);
            this.helpLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OpenDonateLink);
            this.pauseButton.Click += new System.EventHandler(this.OpenHelpLink);
            this.resumeButton.Click += new System.EventHandler(this.RunExternalToolAndRefresh);
            this.resetButton.Click += new System.EventHandler(this.OnLoadSettingsClick);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ConfirmClose);
            this.mainTabs.ResumeLayout(false);
            this.mainTab.ResumeLayout(false);
            this.folderPanel.ResumeLayout(false);
            this.folderPanel.PerformLayout();
            this.filesGroup.ResumeLayout(false);
            this.mainPanel.ResumeLayout(false);
            this.mainPanel.PerformLayout();
            this.ResultsTabPage.ResumeLayout(false);
            this.gridGroup.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ResultsGrid)).EndInit();
            this.actionPanel.ResumeLayout(false);
            this.settingsTab.ResumeLayout(false);
            this.settingsTab.PerformLayout();
            this.advancedPanel.ResumeLayout(false);
            this.advancedPanel.PerformLayout();
            this.footerPanel.ResumeLayout(false);
            this.footerPanel.PerformLayout();
            this.treeContextMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.logoBox)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
