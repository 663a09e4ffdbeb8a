/*
 * Checks an IMAP destination and then starts the upload, and also picks and resets the output
 * destination. GmailOption takes the host and port from operationMode, or from the server and port
 * boxes in mode 36. It logs in with ImapClient and makes sure the destination folder exists,
 * creating it under a prefixed name if needed. If an attempt fails it tries up to two fallback
 * hosts, depending on the mode, before warning and calling ResetControls. On success
 * BeginProcessing locks the input controls and runs UploadToImapServer on a new thread.
 * BrowseOutputPath and InitializeDefaults build the output path from a dialog or the desktop,
 * using defaultTitle and a timestamp.
 */
using Aspose.Email;
using Aspose.Email.Clients;
using Aspose.Email.Clients.Exchange;
using Aspose.Email.Clients.Exchange.WebService;
using Aspose.Email.Clients.Imap;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;
using Resources;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace MSGDuplicatesRemover
{
    public partial class MainWindow : Form
    {
        /// <summary>
        /// When ValidateImapConnection returns true, the whole login check is skipped and
        /// processing starts with retryCount 1. Otherwise retryCount is 0 and the connection is
        /// tested below before BeginProcessing runs.
        /// </summary>
        public void GmailOption()
        {
            if (ValidateImapConnection())
            {
                retryCount = 1;
                BeginProcessing();
                return;
            }

            // The client is declared outside the try blocks so each fallback catch can dispose it
            // and replace it with a connection to another host.
            ImapClient client = null;
            retryCount = 0;
            try
            {
                // A user name or password that is blank after trimming stops here with a warning
                // chosen by mode. For modes outside 13, 14 and 33–36 the message text stays empty.
                if (passwordTextBox.Text.Trim() == string.Empty || userNameTextBox.Text.Trim() == string.Empty)
                {
                    string msgPickAccount = string.Empty;
                    if (operationMode == 13)
                        msgPickAccount = ResourceStrings.GetString(22266);
                    else if (operationMode == 14)
                        msgPickAccount = ResourceStrings.GetString(22361);
                    else if (operationMode == 33)
                        msgPickAccount = ResourceStrings.GetString(22456);
                    else if (operationMode == 34)
                        msgPickAccount = ResourceStrings.GetString(22555);
                    else if (operationMode == 35)
                        msgPickAccount = ResourceStrings.GetString(22658);
                    else if (operationMode == 36)
                        msgPickAccount = ResourceStrings.GetString(22773);
                    System.Windows.Forms.MessageBoxButtons buttons = MessageBoxButtons.OK;
                    MessageBox.Show(msgPickAccount, messageCaption, buttons, MessageBoxIcon.Warning);
                    ResetControls();
                    return;
                }
                // The destination folder name comes from destinationTextBox. Each retry reads it
                // again, because a failed attempt may already have added the folder prefix.
                string selectedAccount = destinationTextBox.Text;
                try
                {
                    UpdateProgress(-1);
                    // Only modes 13, 33 and 14 set a non-empty domainSuffix. Every fixed-host mode
                    // uses port 993. In unlisted modes host and port keep whatever values they
                    // held before.
                    string domainSuffix = string.Empty;
                    if (operationMode == 13 || operationMode == 33)
                    {
                        domainSuffix = ResourceStrings.GetString(22868);
                        host = ResourceStrings.GetString(22889);
                        port = 993;
                    }
                    else if (operationMode == 14)
                    {
                        domainSuffix = ResourceStrings.GetString(22918);
                        host = ResourceStrings.GetString(22939);
                        port = 993;
                    }
                    else if (operationMode == 34)
                    {
                        domainSuffix = "";
                        host = ResourceStrings.GetString(22978);
                        port = 993;
                    }
                    else if (operationMode == 35)
                    {
                        domainSuffix = "";
                        host = ResourceStrings.GetString(23035);
                        port = 993;
                    }
                    else if (operationMode == 36)
                    {
                        // Mode 36 takes its server and port from the user. An empty server gets
                        // one warning, a port that does not parse as an int gets another, and both
                        // end the method after ResetControls.
                        if (serverTextBox.Text.Trim() == string.Empty || !int.TryParse(portTextBox.Text, out port))
                        {
                            string msgServer = string.Empty;
                            if (serverTextBox.Text.Trim() == string.Empty)
                                msgServer = ResourceStrings.GetString(23098);
                            else
                                msgServer = ResourceStrings.GetString(23155);
                            MessageBox.Show(msgServer, messageCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            ResetControls();
                            return;
                        }
                        domainSuffix = "";
                        host = serverTextBox.Text;
                        int.TryParse(portTextBox.Text, out port);
                    }

                    userName = userNameTextBox.Text;
                    password = passwordTextBox.Text;
                    // The suffix is added only when the lower-cased, trimmed user name does not
                    // already contain it. When domainSuffix is empty, Contains("") is true for any
                    // name, so "user" is used unchanged. With a non-empty suffix, "user" becomes
                    // "user" followed by that suffix.
                    string loginName = userName;
                    if (userName.ToLower().Trim().Contains(domainSuffix))
                    {
                        client = new ImapClient(host, port, loginName, password);
                    }
                    else
                    {
                        // userName is overwritten with the completed login, so the fallback
                        // attempts below and later processing use the suffixed name.
                        client = new ImapClient(host, port, loginName + domainSuffix, password);
                        loginName += domainSuffix;
                        userName = loginName;
                    }
                    // The first attempt waits up to 40 seconds; the fallback attempts use 15
                    // seconds.
                    client.Timeout = 40000;
                    // Reading a fixed folder's info is the first server call, so a failed login or
                    // connection throws here and moves control to the fallback catch.
                    client.GetFolderInfo(ResourceStrings.GetString(23534));
                    // A missing destination folder is created. If that throws, it is created again
                    // with the prefix from resource 23231 and the new name is logged.
                    // folderCreated is set only on this prefixed path.
                    if (!client.ExistFolder(selectedAccount))
                    {
                        try
                        {
                            client.CreateFolder(selectedAccount);
                        }
                        catch
                        {
                            selectedAccount = ResourceStrings.GetString(23231) + selectedAccount;
                            client.CreateFolder(selectedAccount);
                            SetLogText(selectedAccount);
                            folderCreated = true;
                        }
                    }
                    // The test connection is disposed before processing begins.
                    client.Dispose();
                    userName = loginName;
                }
                catch (Exception)
                {
                    // Fallback: modes 34 and 35 switch to an alternate host on port 993. All other
                    // modes retry the same host and port with the already completed user name.
                    if (operationMode == 34)
                    {
                        host = ResourceStrings.GetString(23351);
                        port = 993;
                    }
                    else if (operationMode == 35)
                    {
                        host = ResourceStrings.GetString(23408);
                        port = 993;
                    }
                    try
                    {
                        // The folder name is reset from the text box so that a prefix added by the
                        // failed attempt is not applied twice.
                        selectedAccount = destinationTextBox.Text;
                        client.Dispose();
                        client = new ImapClient(host, port, userName, password);
                        client.Timeout = 15000;
                        client.GetFolderInfo(ResourceStrings.GetString(23534));
                        if (!client.ExistFolder(selectedAccount))
                        {
                            try
                            {
                                client.CreateFolder(selectedAccount);
                            }
                            catch
                            {
                                selectedAccount = ResourceStrings.GetString(23231) + selectedAccount;
                                client.CreateFolder(selectedAccount);
                                SetLogText(selectedAccount);
                                folderCreated = true;
                            }
                        }
                        client.Dispose();
                    }
                    catch
                    {
                        // If the second attempt also fails, every mode except 35 warns and stops.
                        // Modes 13/33 and 14 also pass a resource string to Process.Start. Mode 35
                        // continues to a third host.
                        if (operationMode != 35)
                        {
                            MessageBoxButtons buttons = MessageBoxButtons.OK;
                            if (operationMode == 13 || operationMode == 33)
                            {
                                MessageBox.Show(ResourceStrings.GetString(23545), messageCaption, buttons, MessageBoxIcon.Warning);
                                Process.Start(new ProcessStartInfo(ResourceStrings.GetString(24011)));
                            }
                            else if (operationMode == 14)
                            {
                                MessageBox.Show(ResourceStrings.GetString(24110), messageCaption, buttons, MessageBoxIcon.Warning);
                                Process.Start(ResourceStrings.GetString(24616));
                            }
                            else if (operationMode == 34 || operationMode == 36)
                            {
                                MessageBox.Show(ResourceStrings.GetString(24737), messageCaption, buttons, MessageBoxIcon.Warning);
                            }
                            // ResetControls runs on each failure exit so the form can be used
                            // again.
                            client.Dispose();
                            ResetControls();
                            return;
                        }

                        // Third attempt, reached only in mode 35, against yet another host on port
                        // 993 with the same folder check and prefix handling.
                        host = ResourceStrings.GetString(23471);
                        port = 993;
                        try
                        {
                            selectedAccount = destinationTextBox.Text;
                            client.Dispose();
                            client = new ImapClient(host, port, userName, password);
                            client.Timeout = 15000;
                            client.GetFolderInfo(ResourceStrings.GetString(23534));
                            if (!client.ExistFolder(selectedAccount))
                            {
                                try
                                {
                                    client.CreateFolder(selectedAccount);
                                }
                                catch
                                {
                                    selectedAccount = ResourceStrings.GetString(23231) + selectedAccount;
                                    client.CreateFolder(selectedAccount);
                                    SetLogText(selectedAccount);
                                    folderCreated = true;
                                }
                            }
                            client.Dispose();
                        }
                        catch
                        {
                            // Final failure: the same warnings as above, now including mode 35,
                            // then the client is disposed and the form reset.
                            MessageBoxButtons buttons = MessageBoxButtons.OK;
                            if (operationMode == 13 || operationMode == 33)
                            {
                                MessageBox.Show(ResourceStrings.GetString(23545), messageCaption, buttons, MessageBoxIcon.Warning);
                                Process.Start(new ProcessStartInfo(ResourceStrings.GetString(24011)));
                            }
                            else if (operationMode == 14)
                            {
                                MessageBox.Show(ResourceStrings.GetString(24110), messageCaption, buttons, MessageBoxIcon.Warning);
                                Process.Start(ResourceStrings.GetString(24616));
                            }
                            else if (operationMode == 34 || operationMode == 35 || operationMode == 36)
                            {
                                MessageBox.Show(ResourceStrings.GetString(24737), messageCaption, buttons, MessageBoxIcon.Warning);
                            }
                            client.Dispose();
                            ResetControls();
                            return;
                        }
                    }
                }
                // Reached only after one of the attempts has logged in and confirmed or created
                // the destination folder.
                BeginProcessing();
            }
            catch (Exception)
            {
                // Any exception not handled above, for example from the warning dialogs or a
                // failed dispose, ends with a general warning and a reset.
                MessageBox.Show(ResourceStrings.GetString(22193), messageCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                ResetControls();
            }
        }
        /// <summary>
        /// When called off the UI thread, it re-invokes itself through Invoke, so the controls are
        /// changed only on the thread that owns them. It then locks the credential, server, port
        /// and browse controls, relabels and enables the action button, and starts the upload
        /// thread.
        /// </summary>
        private void StartProcessing()
        {
            try
            {
                if (!mainPanel.InvokeRequired)
                {
                    actionButton.Enabled = true;
                    // A new thread is created on each call and replaces the one held in
                    // workerThread.
                    workerThread = new Thread(new ThreadStart(UploadToImapServer));
                    actionButton.Text = ResourceStrings.GetString(3083);
                    browseButton.Enabled = false;
                    userNameTextBox.Enabled = false;
                    passwordTextBox.Enabled = false;
                    serverTextBox.Enabled = false;
                    portTextBox.Enabled = false;
                    workerThread.Start();
                }
                else
                {
                    // Invoke blocks until the UI-thread call has finished, including starting the
                    // worker thread.
                    this.Invoke(new CancelHandler(StartProcessing), new object[0]);
                }
            }
            catch
            {
                ResetControls();
            }
        }
        /// <summary>
        /// Does the same work as StartProcessing but re-invokes through BeginProcessingDelegate;
        /// GmailOption uses this one. A failure while locking controls or starting the thread
        /// resets the form.
        /// </summary>
        private void BeginProcessing()
        {
            try
            {
                if (!mainPanel.InvokeRequired)
                {
                    actionButton.Enabled = true;
                    workerThread = new Thread(new ThreadStart(UploadToImapServer));
                    actionButton.Text = ResourceStrings.GetString(3083);
                    browseButton.Enabled = false;
                    userNameTextBox.Enabled = false;
                    passwordTextBox.Enabled = false;
                    serverTextBox.Enabled = false;
                    portTextBox.Enabled = false;
                    workerThread.Start();
                }
                else
                {
                    this.Invoke(new BeginProcessingDelegate(BeginProcessing), new object[0]);
                }
            }
            catch
            {
                ResetControls();
            }
        }
        /// <summary>
        /// As a DoWork handler it runs on a background-worker thread, which is why the start
        /// methods check InvokeRequired. Modes 13, 14 and 33–36 go to GmailOption, or to IMAPOption
        /// when plainImapCheckBox is checked. Modes 29/30 go to Office365Option and 31/32 to
        /// ExchangeServerOption. Other modes do nothing, and any exception is dropped.
        /// </summary>
        private void DispatchServerOption(object sender, DoWorkEventArgs e)
        {
            try
            {
                if (operationMode == 13 || operationMode == 14
                    || operationMode == 33 || operationMode == 34
                    || operationMode == 35 || operationMode == 36)
                {
                    if (plainImapCheckBox.Checked == false)
                        GmailOption();
                    else
                        IMAPOption();
                }
                else if (operationMode == 29
                || operationMode == 30)             //Office365
                    Office365Option();
                else if (operationMode == 31
                    || operationMode == 32)
                    ExchangeServerOption();
            }
            catch
            {

            }
        }
        /// <summary>
        /// Modes other than 0 and 22 pick a folder and add a subfolder named after defaultTitle.
        /// Modes 0 and 22 pick a file name through saveDialog. Cancelling either dialog leaves the
        /// destination unchanged.
        /// </summary>
        private void BrowseOutputPath(object sender, EventArgs e)
        {
            #region
            {
                if (operationMode != 0 && operationMode != 22)
                {

                    if (folderDialog.ShowDialog() == DialogResult.OK)
                    {
                        // The timestamp format comes from resource 3720.
                        string timeFrame = DateTime.Now.ToString(ResourceStrings.GetString(3720));
                        string destinationPath = folderDialog.SelectedPath;

                        // A custom title is used without a timestamp, so choosing the same folder
                        // twice gives the same subfolder. The default title gets a separator and
                        // the timestamp, which makes each run's folder distinct.
                        if (defaultTitle != ResourceStrings.GetString(3192))
                        {
                            destinationPath += ResourceStrings.GetString(5627) + defaultTitle;
                        }
                        else
                        {
                            destinationPath += string.Concat(ResourceStrings.GetString(5627), defaultTitle, ResourceStrings.GetString(5630), timeFrame);
                        }

                        // Modes 25 and 26 use the chosen folder itself, store it in exportFileName
                        // as well, and create no subfolder.
                        if (operationMode == 25 || operationMode == 26)
                        {
                            destinationPath = folderDialog.SelectedPath;
                            destinationTextBox.Text = destinationPath;
                            exportFileName = destinationPath;
                        }
                        else
                        {
                            // CreateDirectory also succeeds when the folder already exists, so
                            // picking the same path again does not fail.
                            Directory.CreateDirectory(destinationPath);
                            destinationTextBox.Text = destinationPath;
                        }
                        // destinationKind records that a folder was chosen; the file branches
                        // below store resource 5723 instead.
                        destinationKind = ResourceStrings.GetString(5633);
                    }
                }
                else
                {
                    if (operationMode == 0)
                    {
                        string timeFrame = DateTime.Now.ToString(ResourceStrings.GetString(3720));
                        string destinationPath = string.Empty;
                        if (defaultTitle != ResourceStrings.GetString(3192))
                            destinationPath = defaultTitle;
                        else destinationPath = defaultTitle + ResourceStrings.GetString(5630) + timeFrame;

                        // The generated name is offered as the default file name, with a timestamp
                        // only when the title is the default one.
                        saveDialog.FileName = destinationPath;

                        if (saveDialog.ShowDialog() == DialogResult.OK)
                        {
                            destinationTextBox.Text = saveDialog.FileName;
                            destinationKind = ResourceStrings.GetString(5723);
                            // After a confirmed choice the dialog's FileName is set back to the
                            // generated name, so the chosen path is not offered again.
                            saveDialog.FileName = destinationPath;
                        }
                    }
                    else if (operationMode == 22)
                    {
                        // Mode 22 uses a separate timestamp format (resource 25023) and sets a
                        // file-type filter before opening the dialog.
                        string timeFrame = DateTime.Now.ToString(ResourceStrings.GetString(25023));
                        string destinationPath = string.Empty;
                        if (defaultTitle != ResourceStrings.GetString(3192))
                        {
                            destinationPath = defaultTitle;
                        }
                        else
                        {
                            destinationPath = defaultTitle + ResourceStrings.GetString(5630) + timeFrame;
                        }

                        saveDialog.FileName = destinationPath;
                        saveDialog.Filter = ResourceStrings.GetString(17523);

                        if (saveDialog.ShowDialog() == DialogResult.OK)
                        {
                            destinationTextBox.Text = saveDialog.FileName;
                            destinationKind = ResourceStrings.GetString(5723);
                        }
                    }
                }
            }
            #endregion
        }
        //reset values to default
        private bool InitializeDefaults()
        {
            // The title comes from customNameTextBox only when the advanced and custom-suffix
            // boxes are both checked and the text is not empty. Otherwise the default title from
            // resource 3192 is used. Exceptions are dropped, and the method returns true either
            // way.
            try
            {
                defaultTitle = ResourceStrings.GetString(3192);
                if (advancedCheck.Checked == true)
                {
                    if (customSuffixCheckBox.Checked == true)
                    {
                        if (customNameTextBox.Text.Length > 0)
                        {
                            defaultTitle = customNameTextBox.Text;
                        }
                    }
                }
                // Pattern selection is reset to index 0 in both the combo box and
                // SelectedFileNamePattern, and the pattern combo is disabled.
                folderLanguageCombo.SelectedIndex = 0;
                SelectedFileNamePattern = 0;
                FileNamePatternComboBox.SelectedIndex = 0;
                // The combo index and operationMode are both set to 20 directly rather than
                // through a selection handler.
                operationModeCombo.SelectedIndex = 20;
                operationMode = 20;
                FileNamePatternComboBox.Enabled = false;
                destinationTextBox.Text = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                // saveDialog starts in the desktop folder. This is set before the text box is
                // changed to the longer subfolder path below.
                saveDialog.InitialDirectory = destinationTextBox.Text;
                string timeFrame = DateTime.Now.ToString(ResourceStrings.GetString(3720));
                string destinationPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);

                // The default destination is the desktop plus separator, title, separator and
                // timestamp, using the same layout as BrowseOutputPath's default-title case.
                destinationPath += string.Concat(ResourceStrings.GetString(5627), defaultTitle, ResourceStrings.GetString(5630), timeFrame);

                // Unlike BrowseOutputPath, this path is only shown and not created on disk.
                destinationTextBox.Text = destinationPath;
                destinationKind = ResourceStrings.GetString(5633);
            }
            catch
            {

            }
            return true;
        }
    }
}
