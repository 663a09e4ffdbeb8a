/*
 * Connects to an Exchange Web Services mailbox, either with an interactive Microsoft identity
 * sign-in when operationMode is 30 or with the user name and password typed into the form. After
 * validating the inputs it builds a credential and tries a fixed list of service URLs until one
 * yields a client. It then reads the mailbox info and either loads the mailbox list for mapping or
 * starts the scan. It writes to shared window fields (Client, oauthCredential, authClient,
 * exchangeServiceUrl, mailboxInfo, connectedMailboxInfo, Contacts, isLoggedIn). Every failure path
 * shows a message box and calls ResetControls.
 */
using Aspose.Email.Clients;
using Aspose.Email.Clients.Exchange.WebService;
using Microsoft.Identity.Client;
using Resources;
using System;
using System.Collections.Generic;
using System.Net;
using System.Windows.Forms;

namespace MSGDuplicatesRemover
{
    public partial class MainWindow : Form
    {
        /// <summary>
        /// Delegate shape taking a parent tree node, a source string and two image indexes.
        /// </summary>
        public delegate void Add(TreeNode treeNodes, string strSource, int iImage, int yImage);

        public delegate void _FillTree();

        private delegate void ProgressValueCallback(int Total);

        private delegate void ApplyStateDelegate(int iScreenNo);

        private delegate void LogTextCallback(string strPath);

        private delegate void StatusMessageCallback(int Total);

        private delegate void RefreshTreeViewDelegate();

        private delegate void ScanProgressCallback(int Total);

        private delegate void StartMailboxScanCallback();

        private delegate void CancelHandler();

        private delegate void StartHandler();

        private delegate void BeginProcessingDelegate();

        private delegate void CompleteHandler();

        private delegate void DisplayDataHandler(string strData, bool blHide);

        /// <summary>
        /// Being async void, its result cannot be awaited by the caller, so every failure,
        /// including those after the await, has to be handled inside by the two try blocks.
        /// </summary>
        private async void Office365Option()
        {
            try
            {
                // The user name is only required in mode 30; in any other mode this check passes
                // and the next one decides.
                bool isInputValid = operationMode != 30 || userNameTextBox.Text.Trim() != string.Empty;
                if (!isInputValid)
                {
                    string resource = ResourceStrings.GetString(39714);
                    MessageBoxButtons buttons = MessageBoxButtons.OK;
                    MessageBox.Show(resource, messageCaption, buttons, MessageBoxIcon.Exclamation);
                    ResetControls();
                }
                else
                {
                    // Outside mode 30 both user name and password must be non-blank after
                    // trimming; in mode 30 this check always passes.
                    isInputValid = operationMode == 30 || (userNameTextBox.Text.Trim() != string.Empty && passwordTextBox.Text.Trim() != string.Empty);
                    if (!isInputValid)
                    {
                        string resource = ResourceStrings.GetString(39767);
                        MessageBoxButtons buttons = MessageBoxButtons.OK;
                        MessageBox.Show(resource, messageCaption, buttons, MessageBoxIcon.Exclamation);
                        ResetControls();
                    }
                    else
                    {
                        try
                        {
                            // The checkbox state picks the preparation step here and again after
                            // connecting, where it decides between loading the mailbox list and
                            // scanning.
                            bool flag = SkipFolderCreationCheckBox.Checked;
                            if (flag)
                            {
                                FillMailboxMapping(0);
                            }
                            else
                            {
                                UpdateProgress(-1);
                            }

                            NetworkCredential networkCredential = null;
                            // The protocol setting is forced to TLS 1.2 only when its current
                            // value is nonzero; a value of 0 is left as it is.
                            int securityProtocol = (int)ServicePointManager.SecurityProtocol;
                            if (securityProtocol != 0)
                            {
                                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                            }

                            if (operationMode == 30)
                            {
                                // LicenseState is passed as the client id; the redirect URI and
                                // tenant come from the string table, and the public Azure cloud is
                                // the authority.
                                IPublicClientApplication publicClientApplication = PublicClientApplicationBuilder.Create(LicenseState).WithRedirectUri(ResourceStrings.GetString(39842)).WithAuthority(AzureCloudInstance.AzurePublic, ResourceStrings.GetString(39881), true).Build();
                                IPublicClientApplication clientApplication = publicClientApplication;
                                string[] array = new string[1];
                                array[0] = ResourceStrings.GetString(30994);
                                string[] scopes = array;
                                // The await shows the sign-in prompt; cancelling or failing it
                                // throws into the catch below, which shows the connection error.
                                AuthenticationResult authResult = await clientApplication.AcquireTokenInteractive(scopes).ExecuteAsync();
                                string accessToken = authResult.AccessToken;
                                // Only the access token is kept, wrapped as a credential for the
                                // EWS client; authClient keeps the application object.
                                oauthCredential = new OAuthNetworkCredential(accessToken);
                                authClient = clientApplication;
                            }
                            else
                            {
                                string userName = userNameTextBox.Text;
                                string password = passwordTextBox.Text;
                                // The domain is always empty, so only the user name and password
                                // identify the account.
                                networkCredential = new NetworkCredential(userName, password, "");
                            }

                            // The candidate URLs are tried in list order, so the first one that
                            // works wins.
                            List<string> serviceUrls = new List<string>();
                            serviceUrls.Add(ResourceStrings.GetString(34845));
                            serviceUrls.Add(ResourceStrings.GetString(39894));
                            serviceUrls.Add(ResourceStrings.GetString(39981));
                            serviceUrls.Add(ResourceStrings.GetString(40070));
                            serviceUrls.Add(ResourceStrings.GetString(40171));
                            serviceUrls.Add(ResourceStrings.GetString(40264));
                            for (int urlIndex = 0; urlIndex < serviceUrls.Count; urlIndex++)
                            {
                                // A URL whose GetEWSClient call throws is skipped silently and the
                                // next one is tried.
                                try
                                {
                                    if (operationMode == 30)
                                    {
                                        Client = EWSClient.GetEWSClient(serviceUrls[urlIndex], oauthCredential);
                                    }
                                    else
                                    {
                                        Client = EWSClient.GetEWSClient(serviceUrls[urlIndex], networkCredential);
                                    }

                                    // The URL that worked is stored and the loop stops, so later
                                    // entries are never tried.
                                    exchangeServiceUrl = serviceUrls[urlIndex];
                                    break;
                                }
                                catch
                                {
                                }
                            }

                            // If every URL threw, Client keeps whatever it held before; when that
                            // is null this line throws and the catch below shows the connection
                            // message.
                            Client.UseSlashAsFolderSeparator = true;
                            // The mailbox info is requested for the typed user name, even in the
                            // interactive sign-in mode.
                            mailboxInfo = Client.GetMailboxInfo(userNameTextBox.Text);
                            bool hasClient = Client != null;
                            if (!hasClient)
                            {
                                string resource = ResourceStrings.GetString(40349);
                                MessageBoxButtons buttons = MessageBoxButtons.OK;
                                MessageBox.Show(resource, messageCaption, buttons, MessageBoxIcon.Exclamation);
                                ResetControls();
                                return;
                            }
                            else
                            {
                                // Only this branch copies the result into connectedMailboxInfo.
                                connectedMailboxInfo = mailboxInfo;
                                flag = SkipFolderCreationCheckBox.Checked;
                                if (flag)
                                {
                                    try
                                    {
                                        // If reading the mailbox list throws, the empty catch lets
                                        // execution fall through to StartMailboxScan instead of
                                        // the mapping view.
                                        Contacts = Client.GetMailboxes();
                                        isLoggedIn = true;
                                        FillMailboxMapping(1);
                                        // Returning here skips the scan; the mapping step takes
                                        // over.
                                        return;
                                    }
                                    catch
                                    {
                                    }
                                }
                                else
                                {
                                    // Without the checkbox, no login state is recorded and the
                                    // scan starts at once.
                                    isLoggedIn = false;
                                }
                            }
                        }
                        catch
                        {
                            // Any failure while authenticating or connecting ends here with the
                            // same message and a reset, so the scan is never started.
                            string resource = ResourceStrings.GetString(40349);
                            MessageBoxButtons buttons = MessageBoxButtons.OK;
                            MessageBox.Show(resource, messageCaption, buttons, MessageBoxIcon.Exclamation);
                            ResetControls();
                            return;
                        }

                        // Reached after a connection when the checkbox is clear, or when reading
                        // the mailbox list failed.
                        StartMailboxScan();
                    }
                }
            }
            catch (Exception)
            {
                // Catches anything thrown outside the inner try, mainly from the validation
                // message boxes and resets.
                string resource2 = ResourceStrings.GetString(22193);
                MessageBoxButtons messageBoxButtons = MessageBoxButtons.OK;
                MessageBox.Show(resource2, messageCaption, messageBoxButtons, MessageBoxIcon.Exclamation);
                ResetControls();
            }
        }
    }
}
