/*
 * Returns the form to an idle state between runs, checks the credentials for EWS and IMAP
 * connections, and starts the worker threads that do the transfer. ExchangeServerOption builds an
 * EWS client from the server, user and password boxes and stores it in Client and mailboxInfo. It
 * then either fills the mailbox mapping or calls StartImapScan, which runs UploadToExchangeServer
 * on a new thread. IMAPOption calls ValidateImapConnection, which picks a host and port from
 * operationMode, logs in through MailBee and makes sure the destination folder exists, trying
 * other hosts for modes 34 and 35. Methods that touch controls re-run themselves on the UI thread
 * through Invoke, and most failure paths end in ResetControls.
 */
using System;
using Aspose.Email.Clients.Exchange;
using Aspose.Email.Clients.Exchange.WebService;
using Aspose.Email.Clients.Imap;
using Aspose.Email.PersonalInfo;
using MailBee.ImapMail;
using Microsoft.Identity.Client;
using Microsoft.Win32;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace MSGDuplicatesRemover
{
    public partial class MainWindow : Form
    {
        /// <summary>
        /// Puts the controls back into their idle state after a run or a failed start. The layout
        /// depends on operationMode: it decides whether the file name pattern, the local
        /// destination and the server credential controls are shown. Worker threads may call it,
        /// and every exception is swallowed so that a reset never throws back into the caller.
        /// </summary>
        private void ResetControls()
        {
            try
            {
                // When the call comes from a worker thread, InvokeRequired is true and the else
                // branch re-enters this method through Invoke, which blocks the worker until the
                // UI thread has finished the reset.
                bool flag = mainPanel.InvokeRequired;
                if (!flag)
                {
                    // Only the reference is dropped here; the thread itself is not stopped or
                    // joined.
                    workerThread = null;
                    actionButton.Enabled = true;
                    progressBar.Visible = false;
                    MessageLabel.Visible = false;
                    actionButton.Text = Resources.ResourceStrings.GetString(2806);
                    // Clears the stop request so that the next run does not begin in an
                    // already-stopped state.
                    stopRequested = false;
                    operationModeCombo.Enabled = true;
                    // In modes 30, 31 and 32, a checked skip-folder box replaces the default
                    // caption set just above with a different one.
                    flag = operationMode == 30 || operationMode == 31 || operationMode == 32;
                    if (flag)
                    {
                        flag = SkipFolderCreationCheckBox.Checked;
                        if (flag)
                        {
                            actionButton.Text = Resources.ResourceStrings.GetString(2823);
                        }
                    }
                    // The modes listed here hide and disable the file name pattern picker; every
                    // other mode shows and enables it. For example, mode 5 hides it and mode 6
                    // shows it.
                    flag = operationMode == 0 || operationMode == 5 || operationMode == 12 || operationMode == 20 || operationMode == 22 || operationMode == 23 || operationMode == 25 || operationMode == 26 || operationMode == 27 || operationMode == 28;
                    if (flag)
                    {
                        FileNamePatternComboBox.Enabled = false;
                        FileNamePatternComboBox.Visible = false;
                        fileNamePatternLabel.Visible = false;
                    }
                    else
                    {
                        FileNamePatternComboBox.Visible = true;
                        fileNamePatternLabel.Visible = true;
                        FileNamePatternComboBox.Enabled = true;
                    }
                    // These are the server modes (13, 14 and 29 to 36). They drop the current EWS
                    // client, reset destinationKind, hide the local destination box and browse
                    // button, and unlock the credential and server inputs again.
                    flag = operationMode == 13 || operationMode == 14 || operationMode == 29 || operationMode == 30 || operationMode == 31 || operationMode == 32 || operationMode == 33 || operationMode == 34 || operationMode == 35 || operationMode == 36;
                    if (flag)
                    {
                        // The empty catch also covers a null Client, because the resulting
                        // NullReferenceException is swallowed and the reset carries on to set
                        // Client to null.
                        try
                        {
                            Client.Dispose();
                        }
                        catch
                        {
                        }
                        Client = null;
                        destinationKind = Resources.ResourceStrings.GetString(5633);
                        FileNamePatternComboBox.Enabled = false;
                        FileNamePatternComboBox.Visible = false;
                        fileNamePatternLabel.Visible = false;
                        filterLabel.Visible = false;
                        destinationTextBox.Visible = false;
                        browseButton.Visible = false;
                        dateFilterLabel.Visible = true;
                        userNameTextBox.Visible = true;
                        // Mode 30 needs no password, so its password label and box are hidden; the
                        // other server modes show them.
                        flag = operationMode == 30;
                        if (flag)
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
                    }
                    // This runs for every mode. It clears the destination text and resets
                    // folderCreated, which ValidateImapConnection sets only after it has created a
                    // prefixed folder.
                    destinationTextBox.Enabled = true;
                    browseButton.Enabled = true;
                    destinationTextBox.Text = "";
                    folderCreated = false;
                }
                else
                {
                    MainWindow.CompleteHandler method = new MainWindow.CompleteHandler(ResetControls);
                    base.Invoke(method);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Writes the text of the clicked menu item into column 1 of the grid row whose index is
        /// stored in gridContextMenu.Tag. One item, whose text matches resource 21866, clears the
        /// cell instead. Tag must hold an int row index when the menu opens, or the unboxing cast
        /// throws. Senders that are not ToolStripItems are ignored.
        /// </summary>
        private void OnContextMenuItemClick(object sender, EventArgs e)
        {
            bool flag = !(sender is ToolStripItem);
            if (!flag)
            {
                ToolStripItem item = (ToolStripItem)sender;
                flag = item.Text == Resources.ResourceStrings.GetString(21866);
                if (flag)
                {
                    ResultsGrid.Rows[(int)gridContextMenu.Tag].Cells[1].Value = "";
                }
                else ResultsGrid.Rows[(int)gridContextMenu.Tag].Cells[1].Value = item.Text;
            }
        }

        /// <summary>
        /// Starts UploadToOffice365 on a new thread. The action button stays enabled with a new
        /// caption, and the browse and credential inputs stay locked until ResetControls unlocks
        /// them. Any exception while starting resets the form.
        /// </summary>
        private void StartMailboxScan()
        {
            try
            {
                bool flag = mainPanel.InvokeRequired;
                if (!flag)
                {
                    actionButton.Enabled = true;
                    workerThread = new Thread(UploadToOffice365);
                    flag = workerThread != null;
                    if (flag)
                    {
                        actionButton.Text = Resources.ResourceStrings.GetString(3083);
                        browseButton.Enabled = false;
                        userNameTextBox.Enabled = false;
                        passwordTextBox.Enabled = false;
                    }
                    // A Thread created this way is a foreground thread by default, so it keeps the
                    // process alive until UploadToOffice365 returns.
                    workerThread.Start();
                }
                else
                {
                    MainWindow.StartMailboxScanCallback method = new MainWindow.StartMailboxScanCallback(StartMailboxScan);
                    base.Invoke(method);
                }
            }
            catch
            {
                ResetControls();
            }
        }

        /// <summary>
        /// Connects to an Exchange server over EWS using the user, password and server boxes. If
        /// the skip-folder box is checked, it loads the mailbox list and fills the mapping without
        /// starting a worker. Otherwise it starts the upload thread through StartImapScan.
        /// </summary>
        public void ExchangeServerOption()
        {
            string text;
            MessageBoxButtons messageBoxButtons;
            try
            {
                // Because the values are trimmed, boxes that hold only whitespace count as empty.
                // All three fields are required.
                bool flag = userNameTextBox.Text.Trim() == string.Empty || passwordTextBox.Text.Trim() == string.Empty || serverTextBox.Text.Trim() == string.Empty;
                if (flag)
                {
                    text = Resources.ResourceStrings.GetString(21881);
                    messageBoxButtons = MessageBoxButtons.OK;
                    MessageBox.Show(text, messageCaption, messageBoxButtons, MessageBoxIcon.Exclamation);
                    ResetControls();
                }
                else
                {
                    try
                    {
                        // With skip-folder checked, the mapping step runs with argument 0 before
                        // connecting and again with 1 after the mailboxes are loaded. Otherwise
                        // the progress display is updated with -1.
                        flag = SkipFolderCreationCheckBox.Checked;
                        if (flag)
                        {
                            FillMailboxMapping(0);
                        }
                        else UpdateProgress(-1);
                        // SecurityProtocolType value 0 is SystemDefault. If the setting is left at
                        // the system default it is not changed; any other setting is replaced by
                        // TLS 1.2 alone for the whole process.
                        int securityProtocol = (int)ServicePointManager.SecurityProtocol;
                        try
                        {
                            flag = securityProtocol != 0;
                            if (flag)
                            {
                                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                            }
                        }
                        catch
                        {
                        }
                        // The EWS endpoint is built as a resource prefix, then the server box text
                        // exactly as typed, then a resource suffix.
                        string serviceUrl = Resources.ResourceStrings.GetString(22019) + serverTextBox.Text + Resources.ResourceStrings.GetString(22036);
                        // The user box is split at the first occurrence of one separator string,
                        // or of a second one if the first does not appear. For a 10-character
                        // entry with the separator at index 4, domain is characters 0 to 3 and
                        // user is characters 5 to 9. With no separator, the domain stays empty.
                        int separatorIndex = userNameTextBox.Text.IndexOf(Resources.ResourceStrings.GetString(5627));
                        flag = separatorIndex == -1;
                        if (flag)
                        {
                            separatorIndex = userNameTextBox.Text.IndexOf(Resources.ResourceStrings.GetString(22073));
                        }
                        string user = string.Empty;
                        string domain = string.Empty;
                        flag = separatorIndex != -1;
                        if (flag)
                        {
                            domain = userNameTextBox.Text.Substring(0, separatorIndex);
                            user = userNameTextBox.Text.Substring(separatorIndex + 1);
                        }
                        else
                        {
                            user = userNameTextBox.Text;
                        }
                        try
                        {
                            domain = domain.Trim();
                            user = user.Trim();
                        }
                        catch
                        {
                        }
                        // An empty domain is passed through as is when the user name had no
                        // separator.
                        Client = EWSClient.GetEWSClient(serviceUrl, user, passwordTextBox.Text, domain);
                        Client.UseSlashAsFolderSeparator = true;
                        // The mailbox info is requested straight away, so a wrong URL or wrong
                        // credentials throw here and reach the inner catch, which shows message
                        // 22076 and resets.
                        mailboxInfo = Client.GetMailboxInfo();
                        flag = Client == null;
                        if (flag)
                        {
                            text = Resources.ResourceStrings.GetString(22076);
                            messageBoxButtons = MessageBoxButtons.OK;
                            MessageBox.Show(text, messageCaption, messageBoxButtons, MessageBoxIcon.Exclamation);
                            ResetControls();
                            return;
                        }
                        // Keeps a second reference to the same mailbox info for later use.
                        connectedMailboxInfo = mailboxInfo;
                        // In skip-folder mode, the mailbox list goes into Contacts, the login flag
                        // is set and the method returns after the mapping. If any of these steps
                        // throws, the empty catch lets control fall through to StartImapScan. With
                        // skip-folder unchecked, isLoggedIn is set to false before the worker
                        // starts.
                        flag = SkipFolderCreationCheckBox.Checked;
                        if (flag)
                        {
                            try
                            {
                                Contacts = Client.GetMailboxes();
                                isLoggedIn = true;
                                FillMailboxMapping(1);
                                return;
                            }
                            catch
                            {
                            }
                        }
                        else isLoggedIn = false;
                    }
                    catch (Exception)
                    {
                        text = Resources.ResourceStrings.GetString(22076);
                        messageBoxButtons = MessageBoxButtons.OK;
                        MessageBox.Show(text, messageCaption, messageBoxButtons, MessageBoxIcon.Exclamation);
                        ResetControls();
                        return;
                    }
                    // This point is reached when skip-folder is unchecked, or when the skip-folder
                    // branch threw.
                    StartImapScan();
                }
            }
            catch (Exception)
            {
                // The outer catch reports failures that occur outside the connection block with a
                // different message.
                text = Resources.ResourceStrings.GetString(22193);
                messageBoxButtons = MessageBoxButtons.OK;
                MessageBox.Show(text, messageCaption, messageBoxButtons, MessageBoxIcon.Exclamation);
                ResetControls();
            }
        }

        /// <summary>
        /// Starts UploadToExchangeServer on a new thread, using the same pattern as
        /// StartMailboxScan. It also locks the server box, because this path reads it.
        /// </summary>
        private void StartImapScan()
        {
            try
            {
                bool flag = mainPanel.InvokeRequired;
                if (!flag)
                {
                    actionButton.Enabled = true;
                    workerThread = new Thread(UploadToExchangeServer);
                    flag = workerThread != null;
                    if (flag)
                    {
                        actionButton.Text = Resources.ResourceStrings.GetString(3083);
                        browseButton.Enabled = false;
                        userNameTextBox.Enabled = false;
                        passwordTextBox.Enabled = false;
                        serverTextBox.Enabled = false;
                    }
                    workerThread.Start();
                }
                else
                {
                    MainWindow.StartHandler method = new MainWindow.StartHandler(StartImapScan);
                    base.Invoke(method);
                }
            }
            catch
            {
                ResetControls();
            }
        }

        /// <summary>
        /// On success, retryCount is set to 1 before processing begins. When ValidateImapConnection
        /// has already shown its own message (blank fields, server or port), this second message
        /// follows it and ResetControls runs twice.
        /// </summary>
        public void IMAPOption()
        {
            if (ValidateImapConnection())
            {
                retryCount = 1;
                BeginProcessing();
            }
            else
            {
                MessageBox.Show(Resources.ResourceStrings.GetString(24737), messageCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                ResetControls();
            }
        }

        /// <summary>
        /// Returns true when an IMAP login succeeded and the destination folder exists or was
        /// created. The local result flag means failure and is inverted at the end. Up to three
        /// passes are made: the first uses the mode's primary host, the second retries the login
        /// with the saved userName (on another host for modes 34 and 35), and the third is made
        /// only for mode 35.
        /// </summary>
        private bool ValidateImapConnection()
        {
            MailBee.ImapMail.Imap imap = null;
            bool result = false;
            // A blank user or password shows a message chosen by mode. For modes other than 13, 14
            // and 33 to 36, the message stays empty.
            bool flag = userNameTextBox.Text.Trim() == string.Empty || passwordTextBox.Text.Trim() == string.Empty;
            bool result2;
            if (flag)
            {
                string message = string.Empty;
                flag = operationMode == 13;
                if (flag)
                {
                    message = Resources.ResourceStrings.GetString(22266);
                }
                else
                {
                    flag = operationMode == 14;
                    if (flag)
                    {
                        message = Resources.ResourceStrings.GetString(22361);
                    }
                    else
                    {
                        flag = operationMode == 33;
                        if (flag)
                        {
                            message = Resources.ResourceStrings.GetString(22456);
                        }
                        else
                        {
                            flag = operationMode == 34;
                            if (flag)
                            {
                                message = Resources.ResourceStrings.GetString(22555);
                            }
                            else
                            {
                                flag = operationMode == 35;
                                if (flag)
                                {
                                    message = Resources.ResourceStrings.GetString(22658);
                                }
                                else
                                {
                                    flag = operationMode == 36;
                                    if (flag)
                                    {
                                        message = Resources.ResourceStrings.GetString(22773);
                                    }
                                }
                            }
                        }
                    }
                }
                MessageBoxButtons buttons = MessageBoxButtons.OK;
                MessageBox.Show(message, messageCaption, buttons, MessageBoxIcon.Exclamation);
                ResetControls();
                result2 = false;
            }
            else
            {
                // The destination name typed by the user is the folder to find or create. It may
                // get a resource prefix if creating the plain name fails.
                string originalFolderName = destinationTextBox.Text;
                try
                {
                    UpdateProgress(-1);
                    string domainSuffix = string.Empty;
                    // Modes 13 and 33 share the same suffix, host and port 993. Any mode not
                    // matched below keeps the existing host and port fields and an empty suffix.
                    flag = (operationMode == 13 || operationMode == 33);
                    if (flag)
                    {
                        domainSuffix = Resources.ResourceStrings.GetString(22868);
                        host = Resources.ResourceStrings.GetString(22889);
                        port = 993;
                    }
                    else
                    {
                        flag = (operationMode == 14);
                        if (flag)
                        {
                            domainSuffix = Resources.ResourceStrings.GetString(22918);
                            host = Resources.ResourceStrings.GetString(22939);
                            port = 993;
                        }
                        else
                        {
                            flag = (operationMode == 34);
                            if (flag)
                            {
                                domainSuffix = Resources.ResourceStrings.GetString(3025);
                                host = Resources.ResourceStrings.GetString(22978);
                                port = 993;
                            }
                            else
                            {
                                flag = (operationMode == 35);
                                if (flag)
                                {
                                    // For mode 35 the suffix is the lowercased user name itself,
                                    // so the Contains test below always matches and login uses the
                                    // name as typed.
                                    domainSuffix = userNameTextBox.Text.Trim().ToLower();
                                    host = Resources.ResourceStrings.GetString(23035);
                                    port = 993;
                                }
                                else
                                {
                                    flag = (operationMode == 36);
                                    if (flag)
                                    {
                                        // Mode 36 takes the host and port from the boxes. A blank
                                        // server or a port that does not parse as an int returns
                                        // false at once, after a message specific to which of the
                                        // two is wrong.
                                        flag = (serverTextBox.Text.Trim() == string.Empty || !int.TryParse(portTextBox.Text, out port));
                                        if (flag)
                                        {
                                            string message = string.Empty;
                                            flag = (serverTextBox.Text.Trim() == string.Empty);
                                            if (flag)
                                            {
                                                message = Resources.ResourceStrings.GetString(23098);
                                            }
                                            else
                                            {
                                                message = Resources.ResourceStrings.GetString(23155);
                                            }
                                            MessageBoxButtons buttons2 = MessageBoxButtons.OK;
                                            MessageBox.Show(message, messageCaption, buttons2, MessageBoxIcon.Exclamation);
                                            ResetControls();
                                            return false;
                                        }
                                        domainSuffix = string.Empty;
                                        host = serverTextBox.Text;
                                        int.TryParse(portTextBox.Text, out port);
                                    }
                                }
                            }
                        }
                    }
                    // These fields are kept for the worker, and userName may be replaced below by
                    // the form that includes the suffix.
                    userName = userNameTextBox.Text;
                    password = passwordTextBox.Text;
                    string loginName = userName;
                    imap = new MailBee.ImapMail.Imap();
                    flag = imap.Connect(host, port);
                    if (flag)
                    {
                        bool loginSucceeded = false;
                        // For example, with user "jdoe" and a suffix not contained in it, login is
                        // tried as "jdoe" plus the suffix. userName is updated to that full form,
                        // so later passes and the worker use it too.
                        flag = userName.ToLower().Trim().Contains(domainSuffix);
                        if (flag)
                        {
                            loginSucceeded = imap.Login(loginName, password);
                        }
                        else
                        {
                            loginSucceeded = imap.Login(loginName + domainSuffix, password);
                            loginName += domainSuffix;
                            userName = loginName;
                        }
                        flag = loginSucceeded;
                        if (flag)
                        {
                            // After selecting a resource-named folder, the folders matching the
                            // destination name are listed; a count of 0 means the folder does not
                            // exist yet.
                            imap.SelectFolder(Resources.ResourceStrings.GetString(23220));
                            FolderCollection folderCollection = imap.DownloadFolders(false, null, originalFolderName);
                            flag = (folderCollection.Count == 0);
                            if (flag)
                            {
                                // If creating the plain name fails, the prefixed name is tried.
                                // Success clears the failure flag, logs the created name and sets
                                // folderCreated.
                                flag = imap.CreateFolder(originalFolderName);
                                if (!flag)
                                {
                                    result = true;
                                }
                                flag = result;
                                if (flag)
                                {
                                    originalFolderName = Resources.ResourceStrings.GetString(23231) + originalFolderName;
                                    flag = imap.CreateFolder(originalFolderName);
                                    if (flag)
                                    {
                                        result = false;
                                        SetLogText(originalFolderName);
                                        folderCreated = true;
                                    }
                                }
                            }
                            // On success the saved userName is set to the name that actually
                            // logged in.
                            flag = !result;
                            if (flag)
                            {
                                userName = loginName;
                            }
                        }
                        else
                        {
                            result = true;
                        }
                        imap.Disconnect();
                    }
                    else result = true;
                }
                catch (Exception ex)
                {
                    // Any exception counts as failure. If the message contains the text of
                    // resource 23244, the prefixed folder is created on the same connection, and
                    // success clears the failure.
                    result = true;
                    flag = ex.Message.IndexOf(Resources.ResourceStrings.GetString(23244), 0) != -1;
                    if (flag)
                    {
                        originalFolderName = Resources.ResourceStrings.GetString(23231) + originalFolderName;
                        flag = imap.CreateFolder(originalFolderName);
                        if (flag)
                        {
                            result = false;
                            SetLogText(originalFolderName);
                            folderCreated = true;
                        }
                    }
                    try { imap.Disconnect(); } catch { }
                }
                // Fallback pass after a failure. Modes 34 and 35 switch to an alternate host;
                // other modes retry the same host and port. Login uses the saved userName, which
                // may already include the suffix.
                flag = result;
                if (flag)
                {
                    flag = (operationMode == 34);
                    if (flag)
                    {
                        host = Resources.ResourceStrings.GetString(23351);
                        port = 993;
                    }
                    else
                    {
                        flag = (operationMode == 35);
                        if (flag)
                        {
                            host = Resources.ResourceStrings.GetString(23408);
                            port = 993;
                        }
                    }
                    // The flag is cleared so that this pass alone decides the outcome. The
                    // destination is re-read from the box, which drops any prefix added earlier.
                    result = false;
                    try
                    {
                        originalFolderName = destinationTextBox.Text;
                        imap = new MailBee.ImapMail.Imap();
                        flag = imap.Connect(host, port);
                        if (flag)
                        {
                            bool loginSucceeded = imap.Login(userName, password);
                            flag = loginSucceeded;
                            if (flag)
                            {
                                imap.SelectFolder(Resources.ResourceStrings.GetString(23220));
                                FolderCollection folderCollection = imap.DownloadFolders(false, null, originalFolderName);
                                flag = (folderCollection.Count == 0);
                                if (flag)
                                {
                                    flag = imap.CreateFolder(originalFolderName);
                                    if (!flag)
                                    {
                                        result = true;
                                    }
                                    flag = result;
                                    if (flag)
                                    {
                                        originalFolderName = Resources.ResourceStrings.GetString(23231) + originalFolderName;
                                        flag = imap.CreateFolder(originalFolderName);
                                        if (flag)
                                        {
                                            result = false;
                                            SetLogText(originalFolderName);
                                            folderCreated = true;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                result = true;
                            }
                            imap.Disconnect();
                        }
                        else result = true;
                    }
                    catch
                    {
                        // A connection or login exception in this pass counts as failure, and the
                        // disconnect is wrapped so that it cannot throw again.
                        result = true;
                        try { imap.Disconnect(); } catch { }
                    }
                }
                // A third host is tried only when mode 35 has failed on both earlier hosts, with
                // the same connect, login and folder steps.
                flag = (result && operationMode == 35);
                if (flag)
                {
                    flag = (operationMode == 35);
                    if (flag)
                    {
                        host = Resources.ResourceStrings.GetString(23471);
                        port = 993;
                    }
                    result = false;
                    try
                    {
                        originalFolderName = destinationTextBox.Text;
                        imap = new MailBee.ImapMail.Imap();
                        flag = imap.Connect(host, port);
                        if (flag)
                        {
                            bool loginSucceeded = imap.Login(userName, password);
                            flag = loginSucceeded;
                            if (flag)
                            {
                                imap.SelectFolder(Resources.ResourceStrings.GetString(23220));
                                FolderCollection folderCollection = imap.DownloadFolders(false, null, originalFolderName);
                                flag = (folderCollection.Count == 0);
                                if (flag)
                                {
                                    flag = imap.CreateFolder(originalFolderName);
                                    if (!flag)
                                    {
                                        result = true;
                                    }
                                    flag = result;
                                    if (flag)
                                    {
                                        originalFolderName = Resources.ResourceStrings.GetString(23231) + originalFolderName;
                                        flag = imap.CreateFolder(originalFolderName);
                                        if (flag)
                                        {
                                            result = false;
                                            SetLogText(originalFolderName);
                                            folderCreated = true;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                result = true;
                            }
                            imap.Disconnect();
                        }
                        else result = true;
                    }
                    catch
                    {
                        result = true;
                        try { imap.Disconnect(); } catch { }
                    }
                }
                // Only the outcome of the last pass that ran decides the return value. For
                // example, a mode 35 call that fails twice and then succeeds on the third host
                // returns true.
                flag = result;
                result2 = !flag;
            }
            return result2;
        }
    }
}
