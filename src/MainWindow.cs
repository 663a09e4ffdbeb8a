/*
 * A Windows Forms main window that reads saved per-user settings from the registry and uses them
 * to set several behaviour flags and the window title. The constructor builds the controls, calls
 * LoadSettings, then ApplyLicense, then ApplyState for the current page, and finally adds three
 * columns to the results grid. LoadSettings builds a registry path by XORing the bytes of a
 * resource string with 10 through GetBytes and putting a second resource string in front. It then
 * reads folder values and two optional values that clear or restore the flags, and picks a title
 * string from the resulting flag combination. The many fields hold state for IMAP and Exchange
 * connections, mbox export, filters and the progress display.
 */
namespace MSGDuplicatesRemover
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Net;
    using System.Threading;
    using System.Windows.Forms;

    using System.Net.Mail;


    using System.Text;

    using System.Security.Cryptography;

    using Microsoft.Identity.Client;


    using System.Net.Security;

    using System.Security.Principal;

    using Microsoft.Win32;


    using MailBee.Mime;
    using MailBee.ImapMail;

    using Aspose.Email.PersonalInfo;
    using Aspose.Email.Clients.Imap;
    using Aspose.Email.Clients.Exchange;
    using Aspose.Email.Clients.Exchange.WebService;
    using Aspose.Email.Storage.Mbox;
    using System.Security.Cryptography.X509Certificates;
    using Resources;

    public partial class MainWindow : Form
    {
        private int folderLanguage;
        private TreeNode rootNode;

        private Contact[] Contacts;
        private ImapClient imapClient;

        private string currentSubfolder;
        private string targetMailbox;
        private string rootFolderName;

        private ExchangeMailboxInfo mailboxInfo;
        private ExchangeMailboxInfo connectedMailboxInfo;
        private ExchangeFolderInfo exchangeFolder;

        public List<string> ListSelectedPath;
        private int SelectedFileNamePattern;
        private int operationMode;
        public string strSourceDirectory;

        private bool stopRequested;

        private Thread workerThread;

        private string ShortFolderPath;

        private Thread exportThread;
        private TreeNode lastSelectedNode;

        /// <summary>
        /// Both start true in LoadSettings and are cleared only when the registry holds a non-empty
        /// value under the name from resource 2143.
        /// </summary>
        private bool ShowFinalDialog;
        private bool removeDuplicates;

        private TabControl mainTabs;
        private TabPage mainTab;
        private Button helpButton;
        private ImageList iconList;
        private RichTextBox descriptionBox;
        private Button startButton;
        private Panel sourcePanel;
        private Label sourceLabel;
        private Panel destinationPanel;
        private Panel optionsPanel;
        private Label optionsLabel;
        private Panel progressPanel;
        private Label progressLabel;
        private Panel summaryPanel;
        private Label summaryLabel;
        private Button actionButton;
        private Label dateLabel;
        private Panel footerPanel;
        private ToolStripMenuItem fileMenuItem;
        private ToolStripSeparator fileMenuSeparator;
        private ToolStripMenuItem openMenuItem;
        private ToolStripSeparator openMenuSeparator;
        private ToolStripMenuItem saveMenuItem;
        private ToolStripMenuItem exitMenuItem;
        private ToolStripSeparator exitMenuSeparator;
        private ToolStripMenuItem helpMenuItem;
        private ToolStripMenuItem aboutMenuItem;
        private ContextMenuStrip treeContextMenu;
        private TabPage resultsTab;
        private Label resultsLabel;
        private LinkLabel websiteLink;
        private Label versionLabel;
        private LinkLabel supportLink;
        private Label countLabel2;
        private Label elapsedLabel;
        private Label statusLabel2;
        private Label pathLabel;
        private LinkLabel helpLink;
        private FolderBrowserDialog folderDialog;
        private SaveFileDialog saveDialog;
        private OpenFileDialog openDialog;
        private BackgroundWorker scanWorker;
        private Panel mainPanel;
        private ComboBox FileNamePatternComboBox;
        private Label fileNamePatternLabel;
        private Label dateFilterLabel;
        private TextBox userNameTextBox;
        private Label passwordLabel;
        private TextBox passwordTextBox;
        private Button browseButton;
        private Label filterLabel;
        private Label toLabel;
        private ComboBox operationModeCombo;
        private TextBox destinationTextBox;
        private Label MessageLabel;
        private ProgressBar progressBar;
        private Panel mailboxPanel;
        private Panel folderPanel;
        private TextBox pathBox;
        private TreeView resultTree;
        private Label sourceFolderLabel;
        private Label hintLabel;
        private Label errorLabel;
        private PictureBox logoBox;
        private CheckBox desktopCheckBox;
        private Button pauseButton;
        private Button resumeButton;
        private Button browseFolderButton;
        private Button selectFilesButton;
        private Label sourceHintLabel;
        private GroupBox filesGroup;
        private Button cancelButton;
        private Label loginLabel;
        private ProgressBar exportProgressBar;
        private OpenFileDialog fileDialog;
        private BackgroundWorker exportWorker;
        private ImageList treeIconList;
        private TextBox portTextBox;
        private Label userNameLabel;
        private TextBox serverTextBox;
        private Label serverLabel;
        private CheckBox plainImapCheckBox;
        private TabPage ResultsTabPage;
        private DataGridViewTextBoxColumn subjectColumn;
        private DataGridViewTextBoxColumn dateColumn;
        private DataGridViewButtonColumn removeColumn;
        private ContextMenuStrip gridContextMenu;
        private Panel reportPanel;
        private Panel actionPanel;
        private Button StartButton;
        private Button previewButton;
        private GroupBox gridGroup;
        private DataGridView ResultsGrid;
        private CheckBox SingleFolderCheckBox;
        private Label gridLabel;
        private CheckBox SkipFolderCreationCheckBox;
        private ComboBox folderLanguageCombo;
        private CheckBox LocalizedFolderNamesCheckBox;
        private TabPage settingsTab;
        private CheckBox advancedCheck;
        private Panel advancedPanel;
        private CheckBox autoStartCheck;
        private CheckBox compareBodyCheck;
        private CheckBox compareAttachmentsCheck;
        private CheckBox compareHeadersCheck;
        private Button browseSourceButton;
        private Button browseTargetButton;
        private TextBox customNameTextBox;
        private CheckBox customSuffixCheckBox;
        private Label targetLabel;
        private TextBox excludeSenderDomainTextBox;
        private CheckBox excludeSenderDomainCheck;
        private Label retentionLabel;
        private Button resetButton;
        private TextBox excludeSenderAddressTextBox;
        private CheckBox excludeSenderAddressCheck;
        private Label proxyLabel;
        private CheckBox fromFilterCheck;
        private Label advancedLabel;
        private TextBox fromFilterTextBox;
        private CheckBox dateCheckBox;
        private TextBox toFilterTextBox;
        private DateTimePicker toDatePicker;
        private TextBox subjectFilterTextBox;
        private DateTimePicker fromDatePicker;
        private CheckBox subjectFilterCheck;
        private CheckBox toFilterCheck;
        private SaveFileDialog logSaveDialog;
        private OpenFileDialog loadDialog;
        private CheckBox pstPerFolderCheck;
        private Label PathLabel;
        private Label batchLabel;
        private Label maxSizeLabel;
        private CheckBox BodyCheckBox;
        private CheckBox SubjectCheckBox;
        private CheckBox CcCheckBox;
        private CheckBox ToCheckBox;
        private CheckBox SenderCheckBox;
        private CheckBox EmailAddressesCheckBox;
        private RadioButton radioAll;
        private RadioButton radioDuplicatesOnly;
        private CheckBox DeliveryTimeCheckBox;
        private CheckBox AttachmentsCheckBox;

        /// <summary>
        /// Backing field for the public Client property, which reads and replaces it with no
        /// checks.
        /// </summary>
        private IEWSClient ewsClient;

        public IEWSClient Client
        {
            get { return ewsClient; }
            set { ewsClient = value; }
        }

        private static RemoteCertificateValidationCallback certificateValidationCallback;

        /// <summary>
        /// Field initializers such as these run before the constructor body, so defaultTitle and
        /// exchangeServiceUrl are already read from resources when InitializeComponent is called.
        /// </summary>
        private string imapScratchFolder = string.Empty;
        private string defaultTitle = ResourceStrings.GetString(3192);
        private int retryCount = 0;
        private string lastOpenedFolder = string.Empty;
        private string runStartTime = string.Empty;
        private string outputFolder = string.Empty;

        private bool showWarnings = true;

        private Random random = new Random();

        private bool folderCreated = false;
        private string defaultFolder = string.Empty;
        private bool filesSelected = false;
        private string lastSearchText = string.Empty;

        private List<string> seenAddresses =
            new List<string>();
        private List<string> collectedPaths =
            new List<string>();

        private NetworkCredential oauthCredential = null;
        private string LicenseState = string.Empty;

        private IPublicClientApplication authClient = null;
        private string exchangeServiceUrl = ResourceStrings.GetString(34845);
        private List<string> AccountNames = new List<string>();
        private List<string> KeywordMailboxes = new List<string>();

        private bool isLoggedIn = false;
        /// <summary>
        /// 993 is the standard port for IMAP over TLS and is the value used until it is replaced.
        /// </summary>
        private int port = 993;
        private string userName = string.Empty;
        private string password = string.Empty;
        private string host = string.Empty;
        private string exchangeUser = string.Empty;
        private string exchangePassword = string.Empty;
        private string CurrentOutputFile = string.Empty;

        /// <summary>
        /// A non-generic list, so items are stored as object and must be cast when read back.
        /// </summary>
        public ArrayList srcMboxFiles = new ArrayList();
        private bool isExporting = false;
        private string exportFileName = string.Empty;
        private string exportFolder = string.Empty;
        private string ExtensionFilter = string.Empty;
        private MboxrdStorageWriter mboxWriter = null;
        private string destinationKind = string.Empty;

        /// <summary>
        /// LoadSettings sets this true only together with removeDuplicates, so keepNewest true with
        /// removeDuplicates false never comes out of that method.
        /// </summary>
        private bool keepNewest = false;
        private bool cancelRequested = false;

        private string statusText = string.Empty;
        private string registryKeyPath = string.Empty;
        private string messageCaption = string.Empty;

        /// <summary>
        /// Starts at 1 and is passed to ApplyState by the constructor to pick the first page shown.
        /// </summary>
        private int currentPage = 1;
        /// <summary>
        /// Created but not started here; elapsed time stays zero until Start is called.
        /// </summary>
        private Stopwatch stopwatch = new Stopwatch();

        private IContainer components = null;
        private bool isLoaded = false;
        private bool isFilterEnabled = false;
        private bool isProcessing = false;
        private bool hasErrors = false;
        private bool isDirty = false;
        private bool isBusy = false;
        private string impersonatedUser = string.Empty;
        private string currentFolderPath = string.Empty;
        private string previousMailbox = string.Empty;

        /// <summary>
        /// Every control touched below, including descriptionBox, the pause and resume buttons and
        /// ResultsGrid, is used only after InitializeComponent has run, and LoadSettings changes
        /// pauseButton, resumeButton and this.Text, so it has to follow that call.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();

            descriptionBox.Rtf = ResourceStrings.GetString(34940);

            // LoadSettings returns true on every path, so h is always true.
            bool h = LoadSettings();

            ApplyLicense();

            ApplyState(currentPage);

            // The columns are added in this order, so subject comes first, then date, then the
            // button column.
            ResultsGrid.Columns.AddRange(
            new System.Windows.Forms.DataGridViewColumn[] {
                this.subjectColumn,
                this.dateColumn,
                this.removeColumn});
        }

        /// <summary>
        /// Resets the three flags to true, then overrides them from the registry key if it exists,
        /// swallowing every exception. It always returns true and always ends by setting the window
        /// title.
        /// </summary>
        private bool LoadSettings()
        {
            // These defaults remain whenever the key is missing, any read fails before the flags
            // are cleared, or the value named by resource 2143 is absent or empty.
            ShowFinalDialog = true;
            removeDuplicates = true;
            keepNewest = true;

            string encodedKeyPath = ResourceStrings.GetString(2069);

            // The string is converted to UTF-8, each byte is XORed with 10, and the result is
            // converted back. For example, byte 0x41 becomes 0x4B. The second resource string is
            // then put in front to form the full subkey path.
            byte[] encodedBytes = Encoding.UTF8.GetBytes(encodedKeyPath);
            byte[] decodedBytes = GetBytes(encodedBytes, 10);
            registryKeyPath = Encoding.UTF8.GetString(decodedBytes);
            registryKeyPath = ResourceStrings.GetString(2092) + registryKeyPath;

            try
            {
                // OpenSubKey returns null when the subkey does not exist; in that case nothing
                // inside runs and the defaults stand.
                RegistryKey settingsKey = Registry.CurrentUser.OpenSubKey(registryKeyPath);
                if (settingsKey != null)
                {
                    // Each folder read has its own empty catch, so a failure on one value does not
                    // stop the later reads.
                    try
                    {
                        object folderValue = settingsKey.GetValue(ResourceStrings.GetString(2111));
                        if (folderValue != null && folderValue.ToString() != "")
                        {
                            defaultFolder = folderValue.ToString();
                        }
                    }
                    catch
                    {
                    }
                    try
                    {
                        object folderValue = settingsKey.GetValue(ResourceStrings.GetString(2128));
                        if (folderValue != null && folderValue.ToString() != "")
                        {
                            // The folder is created if it does not exist yet. If CreateDirectory
                            // throws, the empty catch keeps the path in outputFolder anyway.
                            outputFolder = folderValue.ToString();

                            if (!System.IO.Directory.Exists(outputFolder))
                                System.IO.Directory.CreateDirectory(outputFolder);
                        }
                    }
                    catch
                    {
                    }
                    try
                    {
                        // When no output folder was stored, the default folder is used instead.
                        // That value can itself still be empty.
                        if (outputFolder.Length == 0)
                        {
                            outputFolder = defaultFolder;
                        }
                    }
                    catch
                    {
                    }

                    // This read is outside the inner try blocks, so an exception here jumps to the
                    // outer catch and leaves all three flags true.
                    object licenseValue = settingsKey.GetValue(ResourceStrings.GetString(2143));
                    if (licenseValue != null && licenseValue.ToString() != "")
                    {
                        // A non-empty value clears all three flags first. The edition value below
                        // can then only switch the two duplicate-related flags back on.
                        ShowFinalDialog = false;
                        removeDuplicates = false;
                        keepNewest = false;

                        licenseValue = settingsKey.GetValue(ResourceStrings.GetString(2170));

                        if (licenseValue != null && licenseValue.ToString() != "")
                        {
                            string edition = string.Empty;

                            edition = licenseValue.ToString();

                            // Only the first matching resource string applies: the 2179 match
                            // keeps removeDuplicates false, the 2182 match sets it true, and the
                            // 2185 match sets both removeDuplicates and keepNewest true. An
                            // edition matching none of them leaves all three flags false.
                            if (edition == ResourceStrings.GetString(2179))
                            removeDuplicates = false;
                            else
                            if (edition == ResourceStrings.GetString(2182))
                            removeDuplicates = true;
                            else
                            if (edition == ResourceStrings.GetString(2185))
                            {
                                removeDuplicates = true;
                                keepNewest = true;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            // ShowFinalDialog is still true here only when the 2143 value was missing, empty or
            // not reached, and then the fixed 2255 status text is used. The caption is the same
            // resource in both branches.
            if (ShowFinalDialog == true)
            {
                messageCaption = ResourceStrings.GetString(2188);
                statusText = ResourceStrings.GetString(2255);
            }
            else
            {
                messageCaption = ResourceStrings.GetString(2188);
                // The title follows the flags: both true gives resource 2348, only
                // removeDuplicates gives 2465, and neither gives 2570. The combination of
                // keepNewest alone cannot reach this point.
                if (removeDuplicates == true && keepNewest == true)
                {
                    statusText = ResourceStrings.GetString(2348);
                }
                else
                if (removeDuplicates == true)
                {
                    statusText = ResourceStrings.GetString(2465);
                }
                else
                {
                    statusText = ResourceStrings.GetString(2570);
                }

                // The pause and resume buttons are hidden only on this branch. When the defaults
                // remain, their visibility is left as set up by InitializeComponent.
                pauseButton.Visible = false;
                resumeButton.Visible = false;
            }

            // The window title is replaced by the chosen status text, overriding whatever title
            // was set earlier.
            this.Text = statusText;

            return true;
        }

        /// <summary>
        /// Returns a new array of the same length in which each byte is XORed with iValue. Applying
        /// it twice with the same value gives back the input. For iValue from 0 to 255 every result
        /// fits in a byte; for larger or negative values, Convert.ToByte throws OverflowException
        /// on any result outside 0 to 255, for example 0x01 XOR 256 = 257. An empty input gives an
        /// empty array.
        /// </summary>
        public byte[] GetBytes(byte[] szData, int iValue)
        {
            byte[] result = new byte[szData.Length];
            for (int i = 0; i < szData.Length; i++)
            {
                result[i] = Convert.ToByte(szData[i] ^ iValue);
            }

            return result;
        }
    }
}
