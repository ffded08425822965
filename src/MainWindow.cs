/*
 * Sets up the main converter window, and reads licence and folder settings from the current user's
 * registry to choose the window title and whether the buy and activate buttons stay visible. The
 * constructor builds the designer controls first, then calls LoadRegistrationInfo, ApplyInit,
 * ApplyLicenses and ShowStep in that order. The registry key path is rebuilt at run time by
 * passing table bytes through GetBytes. LoadRegistrationInfo fills installDirectory,
 * outputDirectory and the three licence flags, which later code reads as shared state. Many fields
 * hold client handles and options for the IMAP, Exchange, Gmail, mbox and Notes sources.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Aspose.Email.Clients.Exchange.WebService;
using Microsoft.Win32;
using Aspose.Email.Clients.Exchange;
using Aspose.Email.Clients.Imap;
using Aspose.Email.Storage.Mbox;

namespace MSGConverter
{
    public partial class MainWindow : Form
    {
        /// <summary>
        /// The order matters: LoadRegistrationInfo sets this.Text and hides buyButton and
        /// activateButton, so the controls must exist first. The licence flags it sets are then
        /// available to ApplyLicenses, and the first step is shown with currentStep still at its
        /// initial value of 1.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();

            // help tab text
            helpRichTextBox.Rtf = StringTable.Get(39348);
            LoadRegistrationInfo();
            ApplyInit();
            ApplyLicenses();
            ShowStep(currentStep);
            // The grid columns are added last, after the step panel is shown, so the grid gets its
            // file name, path and remove columns in that order.
            filesDataGridView.Columns.AddRange(new DataGridViewColumn[] { fileNameColumn, filePathColumn, removeColumn });
        }

        int AccountSelect = 0;

        TreeNode tmpNode;

        private Aspose.Email.PersonalInfo.Contact[] mailboxContacts;

        private Chilkat.Imap imap;
        ImapClient client;

        private Google.Apis.Auth.OAuth2.UserCredential credentialG;

        private Domino.NotesSession notesSession;
        private Domino.NotesDatabase notesDatabase;
        private Domino.NotesDatabase journaldb;
        private Domino.NotesDatabase accountsdb;

        string LocalFolder;
        string baseDN;
        string LDAPServer;

        private IEWSClient clientExc;
        /// <summary>
        /// Plain accessor over clientExc, so outside code can read or replace the Exchange client
        /// that this window uses.
        /// </summary>
        public IEWSClient Client
        {
            get { return clientExc; }
            set { clientExc = value; }
        }

        Aspose.Email.Clients.Exchange.ExchangeMailboxInfo mailboxInfo;
        Aspose.Email.Clients.Exchange.ExchangeMailboxInfo sharedMailBoxAnnotations;
        Aspose.Email.Clients.Exchange.ExchangeFolderInfo folderInfoCopy;

        public List<String> ListSelectedPath;

        /// <summary>
        /// Starts at 0, so the first mailbox entry is the selected one until code changes it.
        /// </summary>
        private int MailboxSelectIndex = 0;

        private int ProcessedCount = 0;

        bool isSelectAccountHandler = false;
        Thread FastusingNeo4j;
        String sFolderToBeLoad;
        Thread loadFoldersThread;
        TreeNode ParentFolder;

        // licence state read from the registry
        private bool isDemoVersion;
        private bool isProLicense;

        private TabControl mainTabControl;
        private TabPage convertTabPage;
        private Button browseButton;
        private ImageList tabImageList;
        private RichTextBox helpRichTextBox;
        private Button convertButton;
        private Panel headerPanel;
        private Label headerLabel;
        private Panel stepPanel;
        private Panel step1Panel;
        private Label step1Label;
        private Panel step2Panel;
        private Label step2Label;
        private Panel step3Panel;
        private Label step3Label;
        private Button nextButton;
        private Label statusLabel;
        private Panel footerPanel;
        private ToolStripMenuItem selectAllMenuItem;
        private ToolStripSeparator menuSeparator1;
        private ToolStripMenuItem deselectAllMenuItem;
        private ToolStripSeparator menuSeparator2;
        private ToolStripMenuItem expandAllMenuItem;
        private ToolStripMenuItem collapseAllMenuItem;
        private ToolStripSeparator menuSeparator3;
        private ToolStripMenuItem refreshMenuItem;
        private ToolStripMenuItem removeMenuItem;
        private ContextMenuStrip treeContextMenu;
        private TabPage aboutTabPage;
        private Label aboutTitleLabel;
        private LinkLabel websiteLinkLabel;
        private Label websiteLabel;
        private LinkLabel supportLinkLabel;
        private Label supportLabel;
        private Label versionLabel;
        private Label copyrightLabel;
        private Label descriptionLabel;
        private LinkLabel buyLinkLabel;
        private FolderBrowserDialog outputFolderBrowserDialog;
        private SaveFileDialog saveFileDialog;
        private OpenFileDialog openFileDialog;
        private BackgroundWorker convertWorker;
        private Panel loginPanel;
        private ComboBox mailServerComboBox;
        private Label mailServerLabel;
        private Label serverLabel;
        private TextBox serverTextBox;
        private Label passwordLabel;
        private TextBox passwordTextBox;
        private Button loginButton;
        private Label userLabel;
        private Label formatLabel;
        private ComboBox formatComboBox;
        private TextBox userTextBox;
        private Label progressLabel;
        private ProgressBar progressBar;
        private Panel folderPanel;
        private Panel outputPanel;
        private TextBox outputPathTextBox;
        private TreeView folderTreeView;
        private Label folderLabel;
        private Label outputLabel;
        private Label countLabel;
        private CheckBox selectAllCheckBox;
        private Button buyButton;
        private Button activateButton;
        private Button backButton;
        private Button cancelButton;
        private Label timeLabel;
        private GroupBox sourceGroupBox;
        private Button addFilesButton;
        private Label fileProgressLabel;
        private ProgressBar fileProgressBar;
        private OpenFileDialog openSourceFileDialog;
        private BackgroundWorker loadWorker;
        private ImageList treeImageList;
        private TextBox portTextBox;
        private Label portLabel;
        private TextBox domainTextBox;
        private Label domainLabel;
        private CheckBox sslCheckBox;
        private TabPage filesTabPage;
        private DataGridViewTextBoxColumn fileNameColumn;
        private DataGridViewTextBoxColumn filePathColumn;
        private DataGridViewButtonColumn removeColumn;
        private ContextMenuStrip gridContextMenu;
        private Panel filesPanel;
        private Panel filesButtonPanel;
        private Button addFolderButton;
        private Button clearButton;
        private GroupBox filesGroupBox;
        private DataGridView filesDataGridView;
        private CheckBox includeSubfoldersCheckBox;
        private Label fileFormatLabel;
        private CheckBox overwriteCheckBox;
        private ComboBox fileFormatComboBox;
        private CheckBox openOutputCheckBox;
        private TabPage optionsTabPage;
        private CheckBox enableFilterCheckBox;
        private Panel filterPanel;
        private CheckBox fromFilterCheckBox;
        private CheckBox toFilterCheckBox;
        private CheckBox subjectFilterCheckBox;
        private CheckBox bodyFilterCheckBox;
        private Button applyFilterButton;
        private Button resetFilterButton;
        private TextBox fromFilterTextBox;
        private CheckBox ccFilterCheckBox;
        private Label fromFilterLabel;
        private TextBox toFilterTextBox;
        private CheckBox bccFilterCheckBox;
        private Label toFilterLabel;
        private Button browseNamingButton;
        private TextBox subjectFilterTextBox;
        private CheckBox attachmentFilterCheckBox;
        private Label subjectFilterLabel;
        private CheckBox namingCheckBox;
        private Label namingLabel;
        private TextBox namingTextBox;
        private CheckBox dateFilterCheckBox;
        private TextBox startDateTextBox;
        private DateTimePicker startDatePicker;
        private TextBox endDateTextBox;
        private DateTimePicker endDatePicker;
        private CheckBox skipDuplicatesCheckBox;
        private CheckBox keepFolderStructureCheckBox;
        private SaveFileDialog saveLogFileDialog;
        private OpenFileDialog openSettingsFileDialog;
        private CheckBox saveAttachmentsCheckBox;
        private Label attachmentsLabel;
        private Label folderOptionsLabel;
        private Label otherOptionsLabel;
        private CheckBox inboxCheckBox;
        private CheckBox sentCheckBox;
        private CheckBox draftsCheckBox;
        private CheckBox deletedCheckBox;
        private CheckBox junkCheckBox;
        private CheckBox outboxCheckBox;
        private CheckBox archiveCheckBox;
        private CheckBox calendarCheckBox;
        private CheckBox contactsCheckBox;
        private CheckBox tasksCheckBox;
        private Label optionsNoteLabel;

        /// <summary>
        /// The empty-string defaults below let code test with Length or "" comparisons without
        /// checking for null first.
        /// </summary>
        private string currentFileName = string.Empty;
        private string selectedFormat = StringTable.Get(980);
        private int fileCounter = 0;
        private string sourceFolder = string.Empty;
        private string outputFileName = "";
        private string tempFolder = string.Empty;
        private string outputDirectory = string.Empty;
        /// <summary>
        /// The rest of the shown code only assigns or declares these settings; they start as empty
        /// strings, false, zero or new empty lists.
        /// </summary>
        private bool isFirstRun = true;
        private Random random = new Random();
        private bool isCancelled = false;
        private string installDirectory = string.Empty;
        private bool isConverting = false;
        private string logFilePath = string.Empty;
        private List<string> selectedFiles = new List<string>();
        private NetworkCredential networkCredential = null;
        private string accessToken = string.Empty;
        private Microsoft.Identity.Client.IPublicClientApplication publicClientApp = null;
        private string exchangeServerUrl = StringTable.Get(39253);
        private List<string> folderNames = new List<string>();
        private List<string> folderIds = new List<string>();
        private bool isConnected = false;
        /// <summary>
        /// 993 is the standard port for IMAP over implicit TLS, and it is used until the user
        /// enters another port.
        /// </summary>
        private int imapPort = 993;
        private string imapServer = string.Empty;
        private string imapUser = string.Empty;
        private string imapPassword = string.Empty;
        private string imapEmail = string.Empty;
        private string imapFolder = string.Empty;
        private Google.Apis.Gmail.v1.GmailService gmailService = null;
        private string gmailUser = string.Empty;
        private string gmailLabel = string.Empty;
        private string gmailQuery = string.Empty;
        private string gmailPageToken = string.Empty;
        private string gmailUserId = string.Empty;
        private List<string> messageIds = new List<string>();
        private string mboxFilePath = string.Empty;
        public ArrayList srcMsgFiles = new ArrayList();
        private bool isMboxSelected = false;
        private string nsfFilePath = string.Empty;
        private string nsfPassword = string.Empty;
        public bool blNsfURL = false;
        private string nsfServer = string.Empty;
        private string nsfUrl = string.Empty;
        private MboxrdStorageWriter mboxWriter = null;
        private string mboxOutputPath = string.Empty;
        private bool isEnterpriseLicense = false;
        private bool isBusy = false;
        private string windowTitle = string.Empty;
        private string registryKeyPath = string.Empty;
        private string productName = string.Empty;
        /// <summary>
        /// Step number shown by ShowStep in the constructor; starting at 1 means the window opens
        /// on the first step panel.
        /// </summary>
        private int currentStep = 1;
        /// <summary>
        /// Created once with the form; it is not started here.
        /// </summary>
        private Stopwatch stopwatch = new Stopwatch();
        private IContainer components = null;

        private bool exportAttachments = false;
        private bool exportEmbedded = false;

        private bool splitBySize = false;
        private bool splitByDate = false;
        private bool skipDuplicates = false;
        private bool includeSubfolders = false;

        private string filterFrom = String.Empty;
        private string filterTo = string.Empty;

        private string filterSubject = string.Empty;

        /// <summary>
        /// reads the licence level and folders from the registry and sets the window title
        /// </summary>
        /// <returns></returns>
        private bool LoadRegistrationInfo()
        {
            // These defaults stay in place when the key can't be opened or has no registration
            // value, and then the demo title branch below is taken.
            isDemoVersion = true;
            isProLicense = true;
            isEnterpriseLicense = true;

            // the registry key name is stored xor-encoded
            byte[] encodedKey = Encoding.UTF8.GetBytes(StringTable.Get(1));
            // Each byte is XORed with 10 and the result is read again as UTF-8, then the prefix
            // from table entry 20 is put in front to form the full subkey path.
            registryKeyPath = Encoding.UTF8.GetString(GetBytes(encodedKey, 10));
            registryKeyPath = StringTable.Get(20) + registryKeyPath;

            try
            {
                // OpenSubKey with no writable flag opens the key read-only and returns null when
                // the key is missing, which skips every read below.
                RegistryKey regKey = Registry.CurrentUser.OpenSubKey(registryKeyPath);
                if (regKey != null)
                {
                    // Each value is read in its own try block, so a failure on the install folder
                    // does not stop the output folder from being read.
                    try
                    {
                        object installValue = regKey.GetValue(StringTable.Get(39));
                        if (installValue != null && installValue.ToString() != "")
                        {
                            installDirectory = installValue.ToString();
                        }
                    }
                    catch { }

                    try
                    {
                        object outputValue = regKey.GetValue(StringTable.Get(56));
                        if (outputValue != null && outputValue.ToString() != "")
                        {
                            outputDirectory = outputValue.ToString();
                            // The folder is created when it is missing. If CreateDirectory throws,
                            // outputDirectory already holds the path, so the fallback below is not
                            // used.
                            if (!Directory.Exists(outputDirectory))
                            {
                                Directory.CreateDirectory(outputDirectory);
                            }
                        }
                    }
                    catch { }

                    // fall back to the install folder as output
                    if (outputDirectory.Length == 0)
                    {
                        outputDirectory = installDirectory;
                    }

                    // This read is not in its own try block, so an exception here goes to the
                    // outer catch. The flags then keep their defaults, and the title is still set
                    // below.
                    object regValue = regKey.GetValue(StringTable.Get(71));
                    if (regValue != null && regValue.ToString() != "")
                    {
                        // When the registration value is present, the flags are cleared first. A
                        // licence type that is missing, empty or matches none of the three entries
                        // leaves all three false.
                        isDemoVersion = false;
                        isProLicense = false;
                        isEnterpriseLicense = false;

                        regValue = regKey.GetValue(StringTable.Get(98));
                        if (regValue != null && regValue.ToString() != "")
                        {
                            string licenseType = regValue.ToString();
                            // Worked example: a type equal to entry 110 gives pro true and
                            // enterprise false, so the title is entry 309. A type equal to entry
                            // 113 sets both flags, so the title is entry 220.
                            if (licenseType == StringTable.Get(107))
                            {
                                isProLicense = false;
                            }
                            else if (licenseType == StringTable.Get(110))
                            {
                                isProLicense = true;
                            }
                            else if (licenseType == StringTable.Get(113))
                            {
                                isProLicense = true;
                                isEnterpriseLicense = true;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            // The demo title is chosen from this flag alone, and the buy and activate buttons keep
            // their designer visibility.
            if (isDemoVersion)
            {
                productName = StringTable.Get(116);
                windowTitle = StringTable.Get(155);
            }
            else
            {
                // The product name is the same entry in both branches. Only the title and the
                // button visibility depend on the licence.
                productName = StringTable.Get(116);
                if (isProLicense && isEnterpriseLicense)
                    windowTitle = StringTable.Get(220);
                else if (isProLicense)
                    windowTitle = StringTable.Get(309);
                else
                    windowTitle = StringTable.Get(386);

                // Registered copies hide the purchase and activation buttons whatever their
                // licence type.
                buyButton.Visible = false;
                activateButton.Visible = false;
            }

            // The title is set on every path, including when the registry could not be read,
            // because windowTitle is always assigned above.
            this.Text = windowTitle;
            return true;
        }

        /// <summary>
        /// Returns a new array of the same length, so the input is not changed. Each byte is XORed
        /// with iValue; for example 0x41 with 10 gives 0x4B, and an empty input gives an empty
        /// array.
        /// </summary>
        public byte[] GetBytes(byte[] szData, int iValue)
        {
            byte[] result = new byte[szData.Length];
            for (int i = 0; i < szData.Length; i++)
            {
                // byte XOR int gives an int. Convert.ToByte throws OverflowException if the result
                // is below 0 or above 255, which can happen when iValue is outside 0 to 255. With
                // 10, every result stays within 0 to 255.
                result[i] = Convert.ToByte(szData[i] ^ iValue);
            }
            return result;
        }
    }
}
