using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MSGConverter
{
    partial class MainWindow
    {
        // Controls used by the code that MainWindow.cs does not declare, and layout containers.
        private TabPage helpTabPage;
        private LinkLabel helpLinkLabel;
        private Button helpButton;
        private Panel introPanel;
        private Label welcomeLabel;
        private Label lblChkIntro;
        private Label lbl1Intro;
        private Label lbl3Intro;
        private TextBox sourceDirectoryTextBox;
        private GroupBox loadingGroup;
        private Label lblLoadingSource;
        private ProgressBar pbLoadingSource;
        private TreeView trvDestinationFolder;
        private Button btnClose;
        private Button viewLogButton;
        private TextBox txtBoxDestPath;
        private Button selOneButton;
        private CheckBox sameFolderCheckBox;
        private CheckBox saveToGmailCheckBox;
        private CheckBox imapCheckBox;
        private FlowLayoutPanel formatOptionsPanel;
        private Label optionLabel;
        private ComboBox accountComboBox;
        private CheckBox getMailboxesCheckBox;
        private Label lbl_UseExtension;
        private CheckBox checkBox_Google_ReplacePeriods;
        private GroupBox gb_Attachments;
        private CheckBox chb_EmbedAttachments;
        private GroupBox gb_ImageSelect;
        private Button b_SelectImage;
        private Button b_BlankImage;
        private GroupBox gb_MsgOptions;
        private CheckBox chb_Folder1;
        private CheckBox chb_Folder2;
        private CheckBox chb_Folder3;
        private CheckBox chb_Folder4;
        private CheckBox chb_Folder5;
        private CheckBox chb_Folder6;
        private CheckBox chb_Folder7;
        private Label lbl_SubFolderHint;
        private CheckBox chb_NoCrLf;
        private TextBox tb_Extension;
        private GroupBox namingGroupBox;
        private CheckBox cbDisplayName;
        private CheckBox cbEmployeeID;
        private TextBox txtBoxEmployeeID;
        private CheckBox cbFirstLast;
        private TextBox txtBoxFirstName;
        private CheckBox cbLastFirst;
        private TextBox txtBoxLastFirst;
        private CheckBox cbSAMACC;
        private TextBox txtBoxSAMACC;
        private CheckBox cbOmit;
        private Button actionButton;
        private Label lbl_InjectStyle;
        private Label lblDateTo;
        private CheckBox optChkSenderFilter;
        private TextBox txtSender;
        private TextBox txtCc;
        private TextBox txtbcc;
        private CheckBox optChkExcFilter;
        private Button btnBrowsSe;
        private Button btnBrowsRes;
        private GroupBox addressGroupBox;
        private FlowLayoutPanel addressFlowPanel;
        private CheckBox collectAddressesCheckBox;
        private CheckBox senderAddressCheckBox;
        private CheckBox toAddressCheckBox;
        private CheckBox ccAddressCheckBox;
        private CheckBox bccAddressCheckBox;
        private CheckBox bodyAddressCheckBox;
        private Panel moreOptionsScrollPanel;
        private FlowLayoutPanel moreOptionsPanel;
        private CheckBox checkBox_NoDate;
        private CheckBox checkBox_NoFrom;
        private CheckBox checkBox_NoTo;
        private CheckBox checkBox_NoCC;
        private CheckBox checkBox_NoBcc;
        private CheckBox checkBox_NoSubject;
        private CheckBox checkBox_UseHtmlToPdfConverter;
        private CheckBox checkBox_SingleVcf;
        private CheckBox checkBox_SubFolder;
        private CheckBox chkAllMessageToInbox;
        private CheckBox m_checkCreateMultiple;
        private CheckBox cbSaveAsIS;
        private CheckBox cbSaveEmailWOAttachments;
        private CheckBox chkPath;
        private CheckBox chkSelFodlr;
        private Label lblFolderMode;
        private Label lblFileMode;
        private CheckBox chkAddSkipLog2;
        private CheckBox chkSkipLogAll;
        private Panel pnlPlstType;
        private Label lbl1Type;
        private ComboBox listTimeZone;
        private Panel pnlDtType;
        private Label lbl2Type;
        private ComboBox listTimeZone2;
        private CheckBox chkIsShareFolder;
        private ComboBox tsTempDir;
        private RadioButton rdbBrowse;
        private RadioButton rdbManual;
        private TextBox txtRestoreFile;
        private Button btnBrwsRestoreFile;
        private Panel unusedControlsPanel;
        private ComboBox namingPatternComboBox;
        private ComboBox c1babdef7deb173cffc2e14b299f09ee0;

        /// <summary>
        /// Creates the window's controls and components, lays them out and wires their events.
        /// The wizard pages (introPanel, step1Panel, step2Panel, step3Panel) sit on top of each
        /// other in stepPanel; ShowStep shows one of them.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.mainTabControl = new System.Windows.Forms.TabControl();
            this.footerPanel = new System.Windows.Forms.Panel();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.progressLabel = new System.Windows.Forms.Label();
            this.statusLabel = new System.Windows.Forms.Label();
            this.fileProgressLabel = new System.Windows.Forms.Label();
            this.fileProgressBar = new System.Windows.Forms.ProgressBar();
            this.timeLabel = new System.Windows.Forms.Label();
            this.countLabel = new System.Windows.Forms.Label();
            this.backButton = new System.Windows.Forms.Button();
            this.nextButton = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.convertButton = new System.Windows.Forms.Button();
            this.viewLogButton = new System.Windows.Forms.Button();
            this.buyButton = new System.Windows.Forms.Button();
            this.activateButton = new System.Windows.Forms.Button();
            this.txtBoxDestPath = new System.Windows.Forms.TextBox();
            this.convertTabPage = new System.Windows.Forms.TabPage();
            this.optionsTabPage = new System.Windows.Forms.TabPage();
            this.helpTabPage = new System.Windows.Forms.TabPage();
            this.aboutTabPage = new System.Windows.Forms.TabPage();
            this.filesTabPage = new System.Windows.Forms.TabPage();
            this.stepPanel = new System.Windows.Forms.Panel();
            this.headerPanel = new System.Windows.Forms.Panel();
            this.headerLabel = new System.Windows.Forms.Label();
            this.introPanel = new System.Windows.Forms.Panel();
            this.step1Panel = new System.Windows.Forms.Panel();
            this.step2Panel = new System.Windows.Forms.Panel();
            this.step3Panel = new System.Windows.Forms.Panel();
            this.welcomeLabel = new System.Windows.Forms.Label();
            this.lblChkIntro = new System.Windows.Forms.Label();
            this.lbl1Intro = new System.Windows.Forms.Label();
            this.lbl3Intro = new System.Windows.Forms.Label();
            this.step1Label = new System.Windows.Forms.Label();
            this.sourceGroupBox = new System.Windows.Forms.GroupBox();
            this.folderLabel = new System.Windows.Forms.Label();
            this.sourceDirectoryTextBox = new System.Windows.Forms.TextBox();
            this.addFolderButton = new System.Windows.Forms.Button();
            this.addFilesButton = new System.Windows.Forms.Button();
            this.step2Label = new System.Windows.Forms.Label();
            this.folderPanel = new System.Windows.Forms.Panel();
            this.folderTreeView = new System.Windows.Forms.TreeView();
            this.loadingGroup = new System.Windows.Forms.GroupBox();
            this.lblLoadingSource = new System.Windows.Forms.Label();
            this.pbLoadingSource = new System.Windows.Forms.ProgressBar();
            this.cancelButton = new System.Windows.Forms.Button();
            this.trvDestinationFolder = new System.Windows.Forms.TreeView();
            this.step3Label = new System.Windows.Forms.Label();
            this.formatLabel = new System.Windows.Forms.Label();
            this.formatComboBox = new System.Windows.Forms.ComboBox();
            this.selOneButton = new System.Windows.Forms.Button();
            this.outputPanel = new System.Windows.Forms.Panel();
            this.outputLabel = new System.Windows.Forms.Label();
            this.outputPathTextBox = new System.Windows.Forms.TextBox();
            this.browseButton = new System.Windows.Forms.Button();
            this.sameFolderCheckBox = new System.Windows.Forms.CheckBox();
            this.loginPanel = new System.Windows.Forms.Panel();
            this.userLabel = new System.Windows.Forms.Label();
            this.userTextBox = new System.Windows.Forms.TextBox();
            this.passwordLabel = new System.Windows.Forms.Label();
            this.passwordTextBox = new System.Windows.Forms.TextBox();
            this.serverLabel = new System.Windows.Forms.Label();
            this.serverTextBox = new System.Windows.Forms.TextBox();
            this.portLabel = new System.Windows.Forms.Label();
            this.portTextBox = new System.Windows.Forms.TextBox();
            this.saveToGmailCheckBox = new System.Windows.Forms.CheckBox();
            this.imapCheckBox = new System.Windows.Forms.CheckBox();
            this.mailServerLabel = new System.Windows.Forms.Label();
            this.mailServerComboBox = new System.Windows.Forms.ComboBox();
            this.sslCheckBox = new System.Windows.Forms.CheckBox();
            this.loginButton = new System.Windows.Forms.Button();
            this.formatOptionsPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.optionLabel = new System.Windows.Forms.Label();
            this.accountComboBox = new System.Windows.Forms.ComboBox();
            this.getMailboxesCheckBox = new System.Windows.Forms.CheckBox();
            this.lbl_UseExtension = new System.Windows.Forms.Label();
            this.checkBox_Google_ReplacePeriods = new System.Windows.Forms.CheckBox();
            this.gb_Attachments = new System.Windows.Forms.GroupBox();
            this.saveAttachmentsCheckBox = new System.Windows.Forms.CheckBox();
            this.chb_EmbedAttachments = new System.Windows.Forms.CheckBox();
            this.gb_ImageSelect = new System.Windows.Forms.GroupBox();
            this.b_SelectImage = new System.Windows.Forms.Button();
            this.b_BlankImage = new System.Windows.Forms.Button();
            this.gb_MsgOptions = new System.Windows.Forms.GroupBox();
            this.chb_Folder1 = new System.Windows.Forms.CheckBox();
            this.chb_Folder2 = new System.Windows.Forms.CheckBox();
            this.chb_Folder3 = new System.Windows.Forms.CheckBox();
            this.chb_Folder4 = new System.Windows.Forms.CheckBox();
            this.chb_Folder5 = new System.Windows.Forms.CheckBox();
            this.chb_Folder6 = new System.Windows.Forms.CheckBox();
            this.chb_Folder7 = new System.Windows.Forms.CheckBox();
            this.lbl_SubFolderHint = new System.Windows.Forms.Label();
            this.chb_NoCrLf = new System.Windows.Forms.CheckBox();
            this.tb_Extension = new System.Windows.Forms.TextBox();
            this.namingGroupBox = new System.Windows.Forms.GroupBox();
            this.namingCheckBox = new System.Windows.Forms.CheckBox();
            this.cbDisplayName = new System.Windows.Forms.CheckBox();
            this.domainTextBox = new System.Windows.Forms.TextBox();
            this.cbEmployeeID = new System.Windows.Forms.CheckBox();
            this.txtBoxEmployeeID = new System.Windows.Forms.TextBox();
            this.cbFirstLast = new System.Windows.Forms.CheckBox();
            this.txtBoxFirstName = new System.Windows.Forms.TextBox();
            this.cbLastFirst = new System.Windows.Forms.CheckBox();
            this.txtBoxLastFirst = new System.Windows.Forms.TextBox();
            this.cbSAMACC = new System.Windows.Forms.CheckBox();
            this.txtBoxSAMACC = new System.Windows.Forms.TextBox();
            this.cbOmit = new System.Windows.Forms.CheckBox();
            this.namingTextBox = new System.Windows.Forms.TextBox();
            this.domainLabel = new System.Windows.Forms.Label();
            this.namingLabel = new System.Windows.Forms.Label();
            this.browseNamingButton = new System.Windows.Forms.Button();
            this.enableFilterCheckBox = new System.Windows.Forms.CheckBox();
            this.filterPanel = new System.Windows.Forms.Panel();
            this.optionsNoteLabel = new System.Windows.Forms.Label();
            this.dateFilterCheckBox = new System.Windows.Forms.CheckBox();
            this.startDatePicker = new System.Windows.Forms.DateTimePicker();
            this.lblDateTo = new System.Windows.Forms.Label();
            this.endDatePicker = new System.Windows.Forms.DateTimePicker();
            this.optChkSenderFilter = new System.Windows.Forms.CheckBox();
            this.txtSender = new System.Windows.Forms.TextBox();
            this.fromFilterCheckBox = new System.Windows.Forms.CheckBox();
            this.fromFilterTextBox = new System.Windows.Forms.TextBox();
            this.toFilterCheckBox = new System.Windows.Forms.CheckBox();
            this.toFilterTextBox = new System.Windows.Forms.TextBox();
            this.ccFilterCheckBox = new System.Windows.Forms.CheckBox();
            this.txtCc = new System.Windows.Forms.TextBox();
            this.bccFilterCheckBox = new System.Windows.Forms.CheckBox();
            this.txtbcc = new System.Windows.Forms.TextBox();
            this.subjectFilterCheckBox = new System.Windows.Forms.CheckBox();
            this.subjectFilterTextBox = new System.Windows.Forms.TextBox();
            this.optChkExcFilter = new System.Windows.Forms.CheckBox();
            this.btnBrowsSe = new System.Windows.Forms.Button();
            this.btnBrowsRes = new System.Windows.Forms.Button();
            this.applyFilterButton = new System.Windows.Forms.Button();
            this.addressGroupBox = new System.Windows.Forms.GroupBox();
            this.addressFlowPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.collectAddressesCheckBox = new System.Windows.Forms.CheckBox();
            this.senderAddressCheckBox = new System.Windows.Forms.CheckBox();
            this.toAddressCheckBox = new System.Windows.Forms.CheckBox();
            this.ccAddressCheckBox = new System.Windows.Forms.CheckBox();
            this.bccAddressCheckBox = new System.Windows.Forms.CheckBox();
            this.bodyAddressCheckBox = new System.Windows.Forms.CheckBox();
            this.moreOptionsScrollPanel = new System.Windows.Forms.Panel();
            this.moreOptionsPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.checkBox_NoDate = new System.Windows.Forms.CheckBox();
            this.checkBox_NoFrom = new System.Windows.Forms.CheckBox();
            this.checkBox_NoTo = new System.Windows.Forms.CheckBox();
            this.checkBox_NoCC = new System.Windows.Forms.CheckBox();
            this.checkBox_NoBcc = new System.Windows.Forms.CheckBox();
            this.checkBox_NoSubject = new System.Windows.Forms.CheckBox();
            this.checkBox_UseHtmlToPdfConverter = new System.Windows.Forms.CheckBox();
            this.checkBox_SingleVcf = new System.Windows.Forms.CheckBox();
            this.checkBox_SubFolder = new System.Windows.Forms.CheckBox();
            this.chkAllMessageToInbox = new System.Windows.Forms.CheckBox();
            this.m_checkCreateMultiple = new System.Windows.Forms.CheckBox();
            this.chkEntireMailbox = new System.Windows.Forms.CheckBox();
            this.chkFullPath = new System.Windows.Forms.CheckBox();
            this.chkFromDelTag = new System.Windows.Forms.CheckBox();
            this.cbSaveAsIS = new System.Windows.Forms.CheckBox();
            this.cbSaveEmailWOAttachments = new System.Windows.Forms.CheckBox();
            this.chkPath = new System.Windows.Forms.CheckBox();
            this.chkSelFodlr = new System.Windows.Forms.CheckBox();
            this.lblFolderMode = new System.Windows.Forms.Label();
            this.lblFileMode = new System.Windows.Forms.Label();
            this.chkAddSkipLog2 = new System.Windows.Forms.CheckBox();
            this.chkSkipLogAll = new System.Windows.Forms.CheckBox();
            this.pnlPlstType = new System.Windows.Forms.Panel();
            this.lbl1Type = new System.Windows.Forms.Label();
            this.listTimeZone = new System.Windows.Forms.ComboBox();
            this.pnlDtType = new System.Windows.Forms.Panel();
            this.lbl2Type = new System.Windows.Forms.Label();
            this.listTimeZone2 = new System.Windows.Forms.ComboBox();
            this.chkIsShareFolder = new System.Windows.Forms.CheckBox();
            this.tsTempDir = new System.Windows.Forms.ComboBox();
            this.rdbBrowse = new System.Windows.Forms.RadioButton();
            this.rdbManual = new System.Windows.Forms.RadioButton();
            this.folderOptionsLabel = new System.Windows.Forms.Label();
            this.selectAllCheckBox = new System.Windows.Forms.CheckBox();
            this.inboxCheckBox = new System.Windows.Forms.CheckBox();
            this.sentCheckBox = new System.Windows.Forms.CheckBox();
            this.draftsCheckBox = new System.Windows.Forms.CheckBox();
            this.deletedCheckBox = new System.Windows.Forms.CheckBox();
            this.junkCheckBox = new System.Windows.Forms.CheckBox();
            this.outboxCheckBox = new System.Windows.Forms.CheckBox();
            this.txtRestoreFile = new System.Windows.Forms.TextBox();
            this.btnBrwsRestoreFile = new System.Windows.Forms.Button();
            this.unusedControlsPanel = new System.Windows.Forms.Panel();
            this.namingPatternComboBox = new System.Windows.Forms.ComboBox();
            this.c1babdef7deb173cffc2e14b299f09ee0 = new System.Windows.Forms.ComboBox();
            this.archiveCheckBox = new System.Windows.Forms.CheckBox();
            this.calendarCheckBox = new System.Windows.Forms.CheckBox();
            this.contactsCheckBox = new System.Windows.Forms.CheckBox();
            this.tasksCheckBox = new System.Windows.Forms.CheckBox();
            this.bodyFilterCheckBox = new System.Windows.Forms.CheckBox();
            this.attachmentFilterCheckBox = new System.Windows.Forms.CheckBox();
            this.fromFilterLabel = new System.Windows.Forms.Label();
            this.toFilterLabel = new System.Windows.Forms.Label();
            this.subjectFilterLabel = new System.Windows.Forms.Label();
            this.startDateTextBox = new System.Windows.Forms.TextBox();
            this.endDateTextBox = new System.Windows.Forms.TextBox();
            this.resetFilterButton = new System.Windows.Forms.Button();
            this.includeSubfoldersCheckBox = new System.Windows.Forms.CheckBox();
            this.overwriteCheckBox = new System.Windows.Forms.CheckBox();
            this.openOutputCheckBox = new System.Windows.Forms.CheckBox();
            this.skipDuplicatesCheckBox = new System.Windows.Forms.CheckBox();
            this.keepFolderStructureCheckBox = new System.Windows.Forms.CheckBox();
            this.fileFormatLabel = new System.Windows.Forms.Label();
            this.fileFormatComboBox = new System.Windows.Forms.ComboBox();
            this.attachmentsLabel = new System.Windows.Forms.Label();
            this.otherOptionsLabel = new System.Windows.Forms.Label();
            this.helpRichTextBox = new System.Windows.Forms.RichTextBox();
            this.helpLinkLabel = new System.Windows.Forms.LinkLabel();
            this.helpButton = new System.Windows.Forms.Button();
            this.aboutTitleLabel = new System.Windows.Forms.Label();
            this.versionLabel = new System.Windows.Forms.Label();
            this.copyrightLabel = new System.Windows.Forms.Label();
            this.descriptionLabel = new System.Windows.Forms.Label();
            this.websiteLabel = new System.Windows.Forms.Label();
            this.websiteLinkLabel = new System.Windows.Forms.LinkLabel();
            this.supportLabel = new System.Windows.Forms.Label();
            this.supportLinkLabel = new System.Windows.Forms.LinkLabel();
            this.buyLinkLabel = new System.Windows.Forms.LinkLabel();
            this.filesPanel = new System.Windows.Forms.Panel();
            this.filesGroupBox = new System.Windows.Forms.GroupBox();
            this.filesDataGridView = new System.Windows.Forms.DataGridView();
            this.lbl_InjectStyle = new System.Windows.Forms.Label();
            this.filesButtonPanel = new System.Windows.Forms.Panel();
            this.actionButton = new System.Windows.Forms.Button();
            this.clearButton = new System.Windows.Forms.Button();
            this.treeContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.selectAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deselectAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.expandAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.collapseAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.refreshMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.removeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gridContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tabImageList = new System.Windows.Forms.ImageList(this.components);
            this.treeImageList = new System.Windows.Forms.ImageList(this.components);
            this.outputFolderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.openSourceFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.saveLogFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.openSettingsFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.convertWorker = new System.ComponentModel.BackgroundWorker();
            this.loadWorker = new System.ComponentModel.BackgroundWorker();
            this.fileNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.filePathColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.removeColumn = new System.Windows.Forms.DataGridViewButtonColumn();
            this.treeContextMenu.SuspendLayout();
            this.mainTabControl.SuspendLayout();
            this.footerPanel.SuspendLayout();
            this.convertTabPage.SuspendLayout();
            this.optionsTabPage.SuspendLayout();
            this.helpTabPage.SuspendLayout();
            this.aboutTabPage.SuspendLayout();
            this.filesTabPage.SuspendLayout();
            this.stepPanel.SuspendLayout();
            this.headerPanel.SuspendLayout();
            this.introPanel.SuspendLayout();
            this.step1Panel.SuspendLayout();
            this.step2Panel.SuspendLayout();
            this.step3Panel.SuspendLayout();
            this.sourceGroupBox.SuspendLayout();
            this.folderPanel.SuspendLayout();
            this.loadingGroup.SuspendLayout();
            this.outputPanel.SuspendLayout();
            this.loginPanel.SuspendLayout();
            this.formatOptionsPanel.SuspendLayout();
            this.gb_Attachments.SuspendLayout();
            this.gb_ImageSelect.SuspendLayout();
            this.gb_MsgOptions.SuspendLayout();
            this.namingGroupBox.SuspendLayout();
            this.filterPanel.SuspendLayout();
            this.addressGroupBox.SuspendLayout();
            this.addressFlowPanel.SuspendLayout();
            this.moreOptionsScrollPanel.SuspendLayout();
            this.moreOptionsPanel.SuspendLayout();
            this.pnlPlstType.SuspendLayout();
            this.pnlDtType.SuspendLayout();
            this.unusedControlsPanel.SuspendLayout();
            this.filesPanel.SuspendLayout();
            this.filesGroupBox.SuspendLayout();
            this.filesButtonPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.filesDataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // mainTabControl
            // 
            this.mainTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainTabControl.Size = new System.Drawing.Size(900, 544);
            this.mainTabControl.SelectedIndex = 0;
            this.mainTabControl.Name = "mainTabControl";
            this.mainTabControl.SelectedIndexChanged += new System.EventHandler(this.TabControl_Main_SelectedIndexChanged);
            // 
            // footerPanel
            // 
            this.footerPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.footerPanel.Size = new System.Drawing.Size(900, 96);
            this.footerPanel.Name = "footerPanel";
            this.footerPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaintFooter);
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(12, 10);
            this.progressBar.Size = new System.Drawing.Size(560, 18);
            this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top)) | ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left)) | ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Right));
            this.progressBar.Name = "progressBar";
            this.footerPanel.Controls.Add(this.progressBar);
            // 
            // progressLabel
            // 
            this.progressLabel.Location = new System.Drawing.Point(12, 32);
            this.progressLabel.Size = new System.Drawing.Size(560, 16);
            this.progressLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top)) | ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left)) | ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Right));
            this.progressLabel.AutoEllipsis = true;
            this.progressLabel.Text = "";
            this.progressLabel.Name = "progressLabel";
            this.footerPanel.Controls.Add(this.progressLabel);
            // 
            // statusLabel
            // 
            this.statusLabel.Location = new System.Drawing.Point(12, 50);
            this.statusLabel.Size = new System.Drawing.Size(560, 16);
            this.statusLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top)) | ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left)) | ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Right));
            this.statusLabel.AutoEllipsis = true;
            this.statusLabel.Text = "";
            this.statusLabel.Name = "statusLabel";
            this.footerPanel.Controls.Add(this.statusLabel);
            // 
            // fileProgressLabel
            // 
            this.fileProgressLabel.Location = new System.Drawing.Point(12, 68);
            this.fileProgressLabel.Size = new System.Drawing.Size(560, 16);
            this.fileProgressLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top)) | ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left)) | ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Right));
            this.fileProgressLabel.AutoEllipsis = true;
            this.fileProgressLabel.Text = "";
            this.fileProgressLabel.Visible = false;
            this.fileProgressLabel.Name = "fileProgressLabel";
            this.footerPanel.Controls.Add(this.fileProgressLabel);
            // 
            // fileProgressBar
            // 
            this.fileProgressBar.Location = new System.Drawing.Point(12, 86);
            this.fileProgressBar.Size = new System.Drawing.Size(560, 8);
            this.fileProgressBar.Visible = false;
            this.fileProgressBar.Name = "fileProgressBar";
            this.footerPanel.Controls.Add(this.fileProgressBar);
            // 
            // timeLabel
            // 
            this.timeLabel.Location = new System.Drawing.Point(12, 86);
            this.timeLabel.Size = new System.Drawing.Size(100, 8);
            this.timeLabel.Visible = false;
            this.timeLabel.Name = "timeLabel";
            this.footerPanel.Controls.Add(this.timeLabel);
            // 
            // countLabel
            // 
            this.countLabel.Location = new System.Drawing.Point(120, 86);
            this.countLabel.Size = new System.Drawing.Size(100, 8);
            this.countLabel.Visible = false;
            this.countLabel.Name = "countLabel";
            this.footerPanel.Controls.Add(this.countLabel);
            // 
            // backButton
            // 
            this.backButton.Location = new System.Drawing.Point(590, 8);
            this.backButton.Size = new System.Drawing.Size(94, 28);
            this.backButton.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top)) | ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Right));
            this.backButton.Text = "< Back";
            this.backButton.Enabled = false;
            this.backButton.Name = "backButton";
            this.footerPanel.Controls.Add(this.backButton);
            // 
            // nextButton
            // 
            this.nextButton.Location = new System.Drawing.Point(690, 8);
            this.nextButton.Size = new System.Drawing.Size(94, 28);
            this.nextButton.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top)) | ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Right));
            this.nextButton.Text = "Next >";
            this.nextButton.Name = "nextButton";
            this.nextButton.Click += new System.EventHandler(this.btnNextCheck_Click);
            this.footerPanel.Controls.Add(this.nextButton);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(790, 8);
            this.btnClose.Size = new System.Drawing.Size(94, 28);
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top)) | ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Right));
            this.btnClose.Text = "Close";
            this.btnClose.Name = "btnClose";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            this.footerPanel.Controls.Add(this.btnClose);
            // 
            // convertButton
            // 
            this.convertButton.Location = new System.Drawing.Point(490, 8);
            this.convertButton.Size = new System.Drawing.Size(94, 28);
            this.convertButton.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top)) | ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Right));
            this.convertButton.Text = "Start";
            this.convertButton.Visible = false;
            this.convertButton.Name = "convertButton";
            this.footerPanel.Controls.Add(this.convertButton);
            // 
            // viewLogButton
            // 
            this.viewLogButton.Location = new System.Drawing.Point(590, 44);
            this.viewLogButton.Size = new System.Drawing.Size(94, 28);
            this.viewLogButton.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top)) | ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Right));
            this.viewLogButton.Text = "View log";
            this.viewLogButton.Name = "viewLogButton";
            this.viewLogButton.Click += new System.EventHandler(this.ViewLog);
            this.footerPanel.Controls.Add(this.viewLogButton);
            // 
            // buyButton
            // 
            this.buyButton.Location = new System.Drawing.Point(690, 44);
            this.buyButton.Size = new System.Drawing.Size(94, 28);
            this.buyButton.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top)) | ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Right));
            this.buyButton.Text = "Buy";
            this.buyButton.Name = "buyButton";
            this.footerPanel.Controls.Add(this.buyButton);
            // 
            // activateButton
            // 
            this.activateButton.Location = new System.Drawing.Point(790, 44);
            this.activateButton.Size = new System.Drawing.Size(94, 28);
            this.activateButton.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top)) | ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Right));
            this.activateButton.Text = "Activate";
            this.activateButton.Name = "activateButton";
            this.footerPanel.Controls.Add(this.activateButton);
            // 
            // txtBoxDestPath
            // 
            this.txtBoxDestPath.Location = new System.Drawing.Point(490, 44);
            this.txtBoxDestPath.Size = new System.Drawing.Size(94, 20);
            this.txtBoxDestPath.Visible = false;
            this.txtBoxDestPath.Name = "txtBoxDestPath";
            this.footerPanel.Controls.Add(this.txtBoxDestPath);
            // 
            // convertTabPage
            // 
            this.convertTabPage.Size = new System.Drawing.Size(892, 518);
            this.convertTabPage.Text = "Convert";
            this.convertTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.convertTabPage.UseVisualStyleBackColor = true;
            this.convertTabPage.Name = "convertTabPage";
            this.mainTabControl.Controls.Add(this.convertTabPage);
            // 
            // optionsTabPage
            // 
            this.optionsTabPage.Size = new System.Drawing.Size(892, 518);
            this.optionsTabPage.Text = "Options";
            this.optionsTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.optionsTabPage.UseVisualStyleBackColor = true;
            this.optionsTabPage.Name = "optionsTabPage";
            this.mainTabControl.Controls.Add(this.optionsTabPage);
            // 
            // helpTabPage
            // 
            this.helpTabPage.Size = new System.Drawing.Size(892, 518);
            this.helpTabPage.Text = "Help";
            this.helpTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.helpTabPage.UseVisualStyleBackColor = true;
            this.helpTabPage.Name = "helpTabPage";
            this.mainTabControl.Controls.Add(this.helpTabPage);
            // 
            // aboutTabPage
            // 
            this.aboutTabPage.Size = new System.Drawing.Size(892, 518);
            this.aboutTabPage.Text = "About";
            this.aboutTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.aboutTabPage.UseVisualStyleBackColor = true;
            this.aboutTabPage.Name = "aboutTabPage";
            this.mainTabControl.Controls.Add(this.aboutTabPage);
            // 
            // filesTabPage
            // 
            this.filesTabPage.Size = new System.Drawing.Size(892, 518);
            this.filesTabPage.Text = "Mailboxes";
            this.filesTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.filesTabPage.UseVisualStyleBackColor = true;
            this.filesTabPage.Name = "filesTabPage";
            // 
            // stepPanel
            // 
            this.stepPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.stepPanel.Size = new System.Drawing.Size(886, 472);
            this.stepPanel.Name = "stepPanel";
            this.convertTabPage.Controls.Add(this.stepPanel);
            // 
            // headerPanel
            // 
            this.headerPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.headerPanel.Size = new System.Drawing.Size(886, 40);
            this.headerPanel.Name = "headerPanel";
            this.headerPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaintHeader);
            this.convertTabPage.Controls.Add(this.headerPanel);
            // 
            // headerLabel
            // 
            this.headerLabel.AutoSize = true;
            this.headerLabel.Location = new System.Drawing.Point(10, 10);
            this.headerLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.headerLabel.Text = "";
            this.headerLabel.Name = "headerLabel";
            this.headerPanel.Controls.Add(this.headerLabel);
            // 
            // introPanel
            // 
            this.introPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.introPanel.Size = new System.Drawing.Size(886, 472);
            this.introPanel.Name = "introPanel";
            this.stepPanel.Controls.Add(this.introPanel);
            // 
            // step1Panel
            // 
            this.step1Panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.step1Panel.Size = new System.Drawing.Size(886, 472);
            this.step1Panel.Visible = false;
            this.step1Panel.Name = "step1Panel";
            this.stepPanel.Controls.Add(this.step1Panel);
            // 
            // step2Panel
            // 
            this.step2Panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.step2Panel.Size = new System.Drawing.Size(886, 472);
            this.step2Panel.Visible = false;
            this.step2Panel.Name = "step2Panel";
            this.stepPanel.Controls.Add(this.step2Panel);
            // 
            // step3Panel
            // 
            this.step3Panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.step3Panel.Size = new System.Drawing.Size(886, 472);
            this.step3Panel.Visible = false;
            this.step3Panel.Name = "step3Panel";
            this.stepPanel.Controls.Add(this.step3Panel);
            // 
            // welcomeLabel
            // 
            this.welcomeLabel.Location = new System.Drawing.Point(20, 20);
            this.welcomeLabel.Size = new System.Drawing.Size(840, 120);
            this.welcomeLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top)) | ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left)) | ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Right));
            this.welcomeLabel.Text = "This wizard converts Outlook .msg files.\r\n\r\n1. Choose the folder that holds the messages.\r\n2. Tick the folders and messages to convert.\r\n3. Choose the output format or the mail server, where the output goes, and press Start.\r\n\r\nMessage filters and further options are on the Options tab.";
            this.welcomeLabel.Name = "welcomeLabel";
            this.introPanel.Controls.Add(this.welcomeLabel);
            // 
            // lblChkIntro
            // 
            this.lblChkIntro.AutoSize = true;
            this.lblChkIntro.Location = new System.Drawing.Point(20, 160);
            this.lblChkIntro.Text = "";
            this.lblChkIntro.Visible = false;
            this.lblChkIntro.Name = "lblChkIntro";
            this.introPanel.Controls.Add(this.lblChkIntro);
            // 
            // lbl1Intro
            // 
            this.lbl1Intro.AutoSize = true;
            this.lbl1Intro.Location = new System.Drawing.Point(20, 180);
            this.lbl1Intro.Text = "";
            this.lbl1Intro.Visible = false;
            this.lbl1Intro.Name = "lbl1Intro";
            this.introPanel.Controls.Add(this.lbl1Intro);
            // 
            // lbl3Intro
            // 
            this.lbl3Intro.AutoSize = true;
            this.lbl3Intro.Location = new System.Drawing.Point(20, 200);
            this.lbl3Intro.Text = "";
            this.lbl3Intro.Visible = false;
            this.lbl3Intro.Name = "lbl3Intro";
            this.introPanel.Controls.Add(this.lbl3Intro);
            // 
            // step1Label
            // 
            this.step1Label.AutoSize = true;
            this.step1Label.Location = new System.Drawing.Point(12, 10);
            this.step1Label.Text = "Choose the folder that holds the .msg files, or add single files.";
            this.step1Label.Name = "step1Label";
            this.step1Panel.Controls.Add(this.step1Label);
            // 
            // sourceGroupBox
            // 
            this.sourceGroupBox.Location = new System.Drawing.Point(12, 36);
            this.sourceGroupBox.Size = new System.Drawing.Size(860, 70);
            this.sourceGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top)) | ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left)) | ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Right));
            this.sourceGroupBox.Text = "Source";
            this.sourceGroupBox.Name = "sourceGroupBox";
            this.step1Panel.Controls.Add(this.sourceGroupBox);
            // 
            // folderLabel
            // 
            this.folderLabel.AutoSize = true;
            this.folderLabel.Location = new System.Drawing.Point(10, 30);
            this.folderLabel.Text = "Folder:";
            this.folderLabel.Name = "folderLabel";
            this.sourceGroupBox.Controls.Add(this.folderLabel);
            // 
            // sourceDirectoryTextBox
            // 
            this.sourceDirectoryTextBox.Location = new System.Drawing.Point(70, 27);
            this.sourceDirectoryTextBox.Size = new System.Drawing.Size(560, 20);
            this.sourceDirectoryTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top)) | ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left)) | ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Right));
            this.sourceDirectoryTextBox.Name = "sourceDirectoryTextBox";
            this.sourceGroupBox.Controls.Add(this.sourceDirectoryTextBox);
            // 
            // addFolderButton
            // 
            this.addFolderButton.Location = new System.Drawing.Point(640, 25);
            this.addFolderButton.Size = new System.Drawing.Size(100, 26);
            this.addFolderButton.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top)) | ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Right));
            this.addFolderButton.Text = "Browse...";
            this.addFolderButton.Name = "addFolderButton";
            this.addFolderButton.Click += new System.EventHandler(this.BrowseSourceButtonClick);
            this.sourceGroupBox.Controls.Add(this.addFolderButton);
            // 
            // addFilesButton
            // 
            this.addFilesButton.Location = new System.Drawing.Point(748, 25);
            this.addFilesButton.Size = new System.Drawing.Size(100, 26);
            this.addFilesButton.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top)) | ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Right));
            this.addFilesButton.Text = "Add files...";
            this.addFilesButton.Name = "addFilesButton";
            this.addFilesButton.Click += new System.EventHandler(this.BrowseFiles);
            this.sourceGroupBox.Controls.Add(this.addFilesButton);
            // 
            // step2Label
            // 
            this.step2Label.AutoSize = true;
            this.step2Label.Location = new System.Drawing.Point(12, 10);
            this.step2Label.Text = "Tick the folders and messages to convert.";
            this.step2Label.Name = "step2Label";
            this.step2Panel.Controls.Add(this.step2Label);
            // 
            // folderPanel
            // 
            this.folderPanel.Location = new System.Drawing.Point(12, 34);
            this.folderPanel.Size = new System.Drawing.Size(860, 426);
            this.folderPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top)) | ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom)) | ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left)) | ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Right));
            this.folderPanel.Name = "folderPanel";
            this.step2Panel.Controls.Add(this.folderPanel);
            // 
            // folderTreeView
            // 
            this.folderTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.folderTreeView.Size = new System.Drawing.Size(860, 370);
            this.folderTreeView.CheckBoxes = true;
            this.folderTreeView.AllowDrop = true;
            this.folderTreeView.HideSelection = false;
            this.folderTreeView.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawText;
            this.folderTreeView.Name = "folderTreeView";
            this.folderTreeView.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.OnTreeNodeAfterCheck);
            this.folderTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.OnTreeNodeSelected);
            this.folderTreeView.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(this.OnDrawTreeNode);
            this.folderTreeView.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeView_DragDrop);
            this.folderTreeView.DragEnter += new System.Windows.Forms.DragEventHandler(this.treeView_DragEnter);
            this.folderPanel.Controls.Add(this.folderTreeView);
            // 
            // loadingGroup
            // 
            this.loadingGroup.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.loadingGroup.Size = new System.Drawing.Size(860, 56);
            this.loadingGroup.Text = "Loading";
            this.loadingGroup.Name = "loadingGroup";
            this.folderPanel.Controls.Add(this.loadingGroup);
            // 
            // lblLoadingSource
            // 
            this.lblLoadingSource.AutoSize = true;
            this.lblLoadingSource.Location = new System.Drawing.Point(12, 24);
            this.lblLoadingSource.Text = "Scanning the source folder...";
            this.lblLoadingSource.Visible = false;
            this.lblLoadingSource.Name = "lblLoadingSource";
            this.loadingGroup.Controls.Add(this.lblLoadingSource);
            // 
            // pbLoadingSource
            // 
            this.pbLoadingSource.Location = new System.Drawing.Point(230, 20);
            this.pbLoadingSource.Size = new System.Drawing.Size(480, 20);
            this.pbLoadingSource.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top)) | ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left)) | ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Right));
            this.pbLoadingSource.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.pbLoadingSource.Visible = false;
            this.pbLoadingSource.Name = "pbLoadingSource";
            this.loadingGroup.Controls.Add(this.pbLoadingSource);
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(740, 16);
            this.cancelButton.Size = new System.Drawing.Size(100, 28);
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top)) | ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Right));
            this.cancelButton.Text = "Stop";
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Click += new System.EventHandler(this.ConfirmStop);
            this.loadingGroup.Controls.Add(this.cancelButton);
            // 
            // trvDestinationFolder
            // 
            this.trvDestinationFolder.Location = new System.Drawing.Point(12, 34);
            this.trvDestinationFolder.Size = new System.Drawing.Size(200, 100);
            this.trvDestinationFolder.Visible = false;
            this.trvDestinationFolder.Name = "trvDestinationFolder";
            this.step2Panel.Controls.Add(this.trvDestinationFolder);
            // 
            // step3Label
            // 
            this.step3Label.AutoSize = true;
            this.step3Label.Location = new System.Drawing.Point(12, 8);
            this.step3Label.Text = "Choose the output format or the mail server, then where the output goes.";
            this.step3Label.Name = "step3Label";
            this.step3Panel.Controls.Add(this.step3Label);
            // 
            // formatLabel
            // 
            this.formatLabel.AutoSize = true;
            this.formatLabel.Location = new System.Drawing.Point(12, 39);
            this.formatLabel.Text = "Save as:";
            this.formatLabel.Name = "formatLabel";
            this.step3Panel.Controls.Add(this.formatLabel);
            // 
            // formatComboBox
            // 
            this.formatComboBox.Location = new System.Drawing.Point(80, 36);
            this.formatComboBox.Size = new System.Drawing.Size(380, 21);
            this.formatComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.formatComboBox.MaxDropDownItems = 20;
            this.formatComboBox.Name = "formatComboBox";
            this.formatComboBox.Items.AddRange(new object[] {
            "PST file (.pst)",
            "MSG files (.msg)",
            "EML files (.eml)",
            "EMLX files (.emlx)",
            "MBOX (one mailbox file per folder)",
            "PDF files (.pdf)",
            "HTML files (.html)",
            "MHT files (.mht)",
            "DOC files (.doc)",
            "EML archive (.tar.gz)",
            "TIFF images (printed messages)",
            "EML files (.eml), second entry",
            "RTF files (.rtf)",
            "OPIM message files and a PST",
            "Gmail",
            "Gmail (IMAP)",
            "JPG images (.jpg)",
            "GIF images (.gif)",
            "TIF images (.tif)",
            "BMP images (.bmp)",
            "PNG images (.png)",
            "Text files (.txt)",
            "OPIM package (.zip)",
            "Lotus Notes database (.nsf)",
            "Message list (.csv)",
            "EML journal (size in the file name)",
            "MBOX with quoted From lines, Jet profile (roaming)",
            "MBOX with quoted From lines, Jet profile (local)",
            "vCard contacts (.vcf)",
            "CSV files (contacts and messages)",
            "Office 365 (user name and password)",
            "Office 365 (Microsoft sign-in)",
            "Exchange Server (EWS)",
            "Exchange Server (EWS), second entry",
            "Google Workspace (Gmail)",
            "Hosted mail server (IMAP)",
            "Hosted mail, resource mailbox (IMAP)",
            "Other IMAP server (server and port)"
            });
            this.formatComboBox.SelectedIndexChanged += new System.EventHandler(this.cb_fileType_SelectedIndexChanged);
            this.step3Panel.Controls.Add(this.formatComboBox);
            // 
            // selOneButton
            // 
            this.selOneButton.Location = new System.Drawing.Point(466, 35);
            this.selOneButton.Size = new System.Drawing.Size(28, 23);
            this.selOneButton.Text = "?";
            this.selOneButton.Name = "selOneButton";
            this.selOneButton.Click += new System.EventHandler(this.SelOne_Click);
            this.step3Panel.Controls.Add(this.selOneButton);
            // 
            // outputPanel
            // 
            this.outputPanel.Location = new System.Drawing.Point(12, 68);
            this.outputPanel.Size = new System.Drawing.Size(430, 78);
            this.outputPanel.Name = "outputPanel";
            this.step3Panel.Controls.Add(this.outputPanel);
            // 
            // outputLabel
            // 
            this.outputLabel.AutoSize = true;
            this.outputLabel.Location = new System.Drawing.Point(0, 4);
            this.outputLabel.Text = "Output folder or file:";
            this.outputLabel.Name = "outputLabel";
            this.outputPanel.Controls.Add(this.outputLabel);
            // 
            // outputPathTextBox
            // 
            this.outputPathTextBox.Location = new System.Drawing.Point(0, 22);
            this.outputPathTextBox.Size = new System.Drawing.Size(336, 20);
            this.outputPathTextBox.Name = "outputPathTextBox";
            this.outputPanel.Controls.Add(this.outputPathTextBox);
            // 
            // browseButton
            // 
            this.browseButton.Location = new System.Drawing.Point(342, 19);
            this.browseButton.Size = new System.Drawing.Size(88, 26);
            this.browseButton.Text = "Browse...";
            this.browseButton.Name = "browseButton";
            this.browseButton.Click += new System.EventHandler(this.browseButton_Click);
            this.outputPanel.Controls.Add(this.browseButton);
            // 
            // sameFolderCheckBox
            // 
            this.sameFolderCheckBox.AutoSize = true;
            this.sameFolderCheckBox.Location = new System.Drawing.Point(0, 52);
            this.sameFolderCheckBox.Text = "Same folder as the source";
            this.sameFolderCheckBox.Visible = false;
            this.sameFolderCheckBox.Name = "sameFolderCheckBox";
            this.sameFolderCheckBox.CheckedChanged += new System.EventHandler(this.HandleSameFolderCheckChanged);
            this.outputPanel.Controls.Add(this.sameFolderCheckBox);
            // 
            // loginPanel
            // 
            this.loginPanel.Location = new System.Drawing.Point(12, 152);
            this.loginPanel.Size = new System.Drawing.Size(430, 170);
            this.loginPanel.Name = "loginPanel";
            this.step3Panel.Controls.Add(this.loginPanel);
            // 
            // userLabel
            // 
            this.userLabel.Location = new System.Drawing.Point(0, 3);
            this.userLabel.Size = new System.Drawing.Size(125, 20);
            this.userLabel.AutoEllipsis = true;
            this.userLabel.Text = "User name:";
            this.userLabel.Visible = false;
            this.userLabel.Name = "userLabel";
            this.loginPanel.Controls.Add(this.userLabel);
            // 
            // userTextBox
            // 
            this.userTextBox.Location = new System.Drawing.Point(130, 0);
            this.userTextBox.Size = new System.Drawing.Size(295, 20);
            this.userTextBox.Visible = false;
            this.userTextBox.Name = "userTextBox";
            this.loginPanel.Controls.Add(this.userTextBox);
            // 
            // passwordLabel
            // 
            this.passwordLabel.Location = new System.Drawing.Point(0, 30);
            this.passwordLabel.Size = new System.Drawing.Size(125, 20);
            this.passwordLabel.AutoEllipsis = true;
            this.passwordLabel.Text = "Password:";
            this.passwordLabel.Visible = false;
            this.passwordLabel.Name = "passwordLabel";
            this.loginPanel.Controls.Add(this.passwordLabel);
            // 
            // passwordTextBox
            // 
            this.passwordTextBox.Location = new System.Drawing.Point(130, 27);
            this.passwordTextBox.Size = new System.Drawing.Size(295, 20);
            this.passwordTextBox.UseSystemPasswordChar = true;
            this.passwordTextBox.Visible = false;
            this.passwordTextBox.Name = "passwordTextBox";
            this.loginPanel.Controls.Add(this.passwordTextBox);
            // 
            // serverLabel
            // 
            this.serverLabel.Location = new System.Drawing.Point(0, 57);
            this.serverLabel.Size = new System.Drawing.Size(125, 20);
            this.serverLabel.AutoEllipsis = true;
            this.serverLabel.Text = "Server:";
            this.serverLabel.Visible = false;
            this.serverLabel.Name = "serverLabel";
            this.loginPanel.Controls.Add(this.serverLabel);
            // 
            // serverTextBox
            // 
            this.serverTextBox.Location = new System.Drawing.Point(130, 54);
            this.serverTextBox.Size = new System.Drawing.Size(295, 20);
            this.serverTextBox.Visible = false;
            this.serverTextBox.Name = "serverTextBox";
            this.loginPanel.Controls.Add(this.serverTextBox);
            // 
            // portLabel
            // 
            this.portLabel.Location = new System.Drawing.Point(0, 84);
            this.portLabel.Size = new System.Drawing.Size(125, 20);
            this.portLabel.AutoEllipsis = true;
            this.portLabel.Text = "Port:";
            this.portLabel.Visible = false;
            this.portLabel.Name = "portLabel";
            this.loginPanel.Controls.Add(this.portLabel);
            // 
            // portTextBox
            // 
            this.portTextBox.Location = new System.Drawing.Point(130, 81);
            this.portTextBox.Size = new System.Drawing.Size(80, 20);
            this.portTextBox.Text = "993";
            this.portTextBox.Visible = false;
            this.portTextBox.Name = "portTextBox";
            this.loginPanel.Controls.Add(this.portTextBox);
            // 
            // saveToGmailCheckBox
            // 
            this.saveToGmailCheckBox.AutoSize = true;
            this.saveToGmailCheckBox.Location = new System.Drawing.Point(0, 110);
            this.saveToGmailCheckBox.Text = "Upload through the Gmail API (Google sign-in, no password)";
            this.saveToGmailCheckBox.Visible = false;
            this.saveToGmailCheckBox.Name = "saveToGmailCheckBox";
            this.loginPanel.Controls.Add(this.saveToGmailCheckBox);
            // 
            // imapCheckBox
            // 
            this.imapCheckBox.AutoSize = true;
            this.imapCheckBox.Location = new System.Drawing.Point(0, 134);
            this.imapCheckBox.Text = "Use the alternative IMAP client for uploads";
            this.imapCheckBox.Name = "imapCheckBox";
            this.loginPanel.Controls.Add(this.imapCheckBox);
            // 
            // mailServerLabel
            // 
            this.mailServerLabel.AutoSize = true;
            this.mailServerLabel.Location = new System.Drawing.Point(220, 84);
            this.mailServerLabel.Text = "IMAP client:";
            this.mailServerLabel.Name = "mailServerLabel";
            this.loginPanel.Controls.Add(this.mailServerLabel);
            // 
            // mailServerComboBox
            // 
            this.mailServerComboBox.Location = new System.Drawing.Point(290, 81);
            this.mailServerComboBox.Size = new System.Drawing.Size(135, 21);
            this.mailServerComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mailServerComboBox.Items.AddRange(new object[] { "Standard", "Second client" });
            this.mailServerComboBox.SelectedIndex = 0;
            this.mailServerComboBox.Name = "mailServerComboBox";
            this.loginPanel.Controls.Add(this.mailServerComboBox);
            // 
            // sslCheckBox
            // 
            this.sslCheckBox.AutoSize = true;
            this.sslCheckBox.Location = new System.Drawing.Point(220, 110);
            this.sslCheckBox.Text = "SSL";
            this.sslCheckBox.Visible = false;
            this.sslCheckBox.Name = "sslCheckBox";
            this.loginPanel.Controls.Add(this.sslCheckBox);
            // 
            // loginButton
            // 
            this.loginButton.Location = new System.Drawing.Point(350, 130);
            this.loginButton.Size = new System.Drawing.Size(75, 26);
            this.loginButton.Text = "Log in";
            this.loginButton.Visible = false;
            this.loginButton.Name = "loginButton";
            this.loginPanel.Controls.Add(this.loginButton);
            // 
            // formatOptionsPanel
            // 
            this.formatOptionsPanel.Location = new System.Drawing.Point(455, 68);
            this.formatOptionsPanel.Size = new System.Drawing.Size(415, 190);
            this.formatOptionsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top)) | ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left)) | ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Right));
            this.formatOptionsPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.formatOptionsPanel.WrapContents = false;
            this.formatOptionsPanel.AutoScroll = true;
            this.formatOptionsPanel.Name = "formatOptionsPanel";
            this.step3Panel.Controls.Add(this.formatOptionsPanel);
            // 
            // optionLabel
            // 
            this.optionLabel.AutoSize = true;
            this.optionLabel.Text = "Option:";
            this.optionLabel.Visible = false;
            this.optionLabel.Name = "optionLabel";
            this.formatOptionsPanel.Controls.Add(this.optionLabel);
            // 
            // accountComboBox
            // 
            this.accountComboBox.Size = new System.Drawing.Size(250, 21);
            this.accountComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.accountComboBox.Visible = false;
            this.accountComboBox.Name = "accountComboBox";
            this.accountComboBox.SelectedIndexChanged += new System.EventHandler(this.AccountComboBox_SelectedIndexChanged);
            this.formatOptionsPanel.Controls.Add(this.accountComboBox);
            // 
            // getMailboxesCheckBox
            // 
            this.getMailboxesCheckBox.AutoSize = true;
            this.getMailboxesCheckBox.Text = "List the mailboxes and choose one per file";
            this.getMailboxesCheckBox.Visible = false;
            this.getMailboxesCheckBox.Name = "getMailboxesCheckBox";
            this.formatOptionsPanel.Controls.Add(this.getMailboxesCheckBox);
            // 
            // lbl_UseExtension
            // 
            this.lbl_UseExtension.AutoSize = true;
            this.lbl_UseExtension.Text = "";
            this.lbl_UseExtension.Visible = false;
            this.lbl_UseExtension.Name = "lbl_UseExtension";
            this.formatOptionsPanel.Controls.Add(this.lbl_UseExtension);
            // 
            // checkBox_Google_ReplacePeriods
            // 
            this.checkBox_Google_ReplacePeriods.AutoSize = true;
            this.checkBox_Google_ReplacePeriods.Text = "Replace periods in Gmail label names";
            this.checkBox_Google_ReplacePeriods.Visible = false;
            this.checkBox_Google_ReplacePeriods.Name = "checkBox_Google_ReplacePeriods";
            this.formatOptionsPanel.Controls.Add(this.checkBox_Google_ReplacePeriods);
            // 
            // gb_Attachments
            // 
            this.gb_Attachments.Size = new System.Drawing.Size(390, 46);
            this.gb_Attachments.Text = "Attachments";
            this.gb_Attachments.Visible = false;
            this.gb_Attachments.Name = "gb_Attachments";
            this.formatOptionsPanel.Controls.Add(this.gb_Attachments);
            // 
            // saveAttachmentsCheckBox
            // 
            this.saveAttachmentsCheckBox.AutoSize = true;
            this.saveAttachmentsCheckBox.Location = new System.Drawing.Point(10, 19);
            this.saveAttachmentsCheckBox.Text = "Keep attachments";
            this.saveAttachmentsCheckBox.Name = "saveAttachmentsCheckBox";
            this.gb_Attachments.Controls.Add(this.saveAttachmentsCheckBox);
            // 
            // chb_EmbedAttachments
            // 
            this.chb_EmbedAttachments.AutoSize = true;
            this.chb_EmbedAttachments.Location = new System.Drawing.Point(180, 19);
            this.chb_EmbedAttachments.Text = "Embed attachments";
            this.chb_EmbedAttachments.Enabled = false;
            this.chb_EmbedAttachments.Name = "chb_EmbedAttachments";
            this.gb_Attachments.Controls.Add(this.chb_EmbedAttachments);
            // 
            // gb_ImageSelect
            // 
            this.gb_ImageSelect.Size = new System.Drawing.Size(390, 52);
            this.gb_ImageSelect.Text = "Images";
            this.gb_ImageSelect.Visible = false;
            this.gb_ImageSelect.Name = "gb_ImageSelect";
            this.formatOptionsPanel.Controls.Add(this.gb_ImageSelect);
            // 
            // b_SelectImage
            // 
            this.b_SelectImage.Location = new System.Drawing.Point(10, 18);
            this.b_SelectImage.Size = new System.Drawing.Size(200, 26);
            this.b_SelectImage.Text = "Select image for blank row";
            this.b_SelectImage.Name = "b_SelectImage";
            this.gb_ImageSelect.Controls.Add(this.b_SelectImage);
            // 
            // b_BlankImage
            // 
            this.b_BlankImage.Location = new System.Drawing.Point(220, 18);
            this.b_BlankImage.Size = new System.Drawing.Size(120, 26);
            this.b_BlankImage.Text = "Blank Image";
            this.b_BlankImage.Name = "b_BlankImage";
            this.gb_ImageSelect.Controls.Add(this.b_BlankImage);
            // 
            // gb_MsgOptions
            // 
            this.gb_MsgOptions.Size = new System.Drawing.Size(390, 30);
            this.gb_MsgOptions.Text = "MSG options";
            this.gb_MsgOptions.Visible = false;
            this.gb_MsgOptions.Name = "gb_MsgOptions";
            this.formatOptionsPanel.Controls.Add(this.gb_MsgOptions);
            // 
            // chb_Folder1
            // 
            this.chb_Folder1.AutoSize = true;
            this.chb_Folder1.Text = "My Documents";
            this.chb_Folder1.Visible = false;
            this.chb_Folder1.Name = "chb_Folder1";
            this.formatOptionsPanel.Controls.Add(this.chb_Folder1);
            // 
            // chb_Folder2
            // 
            this.chb_Folder2.AutoSize = true;
            this.chb_Folder2.Text = "Desktop";
            this.chb_Folder2.Visible = false;
            this.chb_Folder2.Name = "chb_Folder2";
            this.formatOptionsPanel.Controls.Add(this.chb_Folder2);
            // 
            // chb_Folder3
            // 
            this.chb_Folder3.AutoSize = true;
            this.chb_Folder3.Text = "Favorites";
            this.chb_Folder3.Visible = false;
            this.chb_Folder3.Name = "chb_Folder3";
            this.formatOptionsPanel.Controls.Add(this.chb_Folder3);
            // 
            // chb_Folder4
            // 
            this.chb_Folder4.AutoSize = true;
            this.chb_Folder4.Text = "Pictures";
            this.chb_Folder4.Visible = false;
            this.chb_Folder4.Name = "chb_Folder4";
            this.formatOptionsPanel.Controls.Add(this.chb_Folder4);
            // 
            // chb_Folder5
            // 
            this.chb_Folder5.AutoSize = true;
            this.chb_Folder5.Text = "Music";
            this.chb_Folder5.Visible = false;
            this.chb_Folder5.Name = "chb_Folder5";
            this.formatOptionsPanel.Controls.Add(this.chb_Folder5);
            // 
            // chb_Folder6
            // 
            this.chb_Folder6.AutoSize = true;
            this.chb_Folder6.Text = "Sub folder(s)";
            this.chb_Folder6.Visible = false;
            this.chb_Folder6.Name = "chb_Folder6";
            this.formatOptionsPanel.Controls.Add(this.chb_Folder6);
            // 
            // chb_Folder7
            // 
            this.chb_Folder7.AutoSize = true;
            this.chb_Folder7.Text = "Videos";
            this.chb_Folder7.Visible = false;
            this.chb_Folder7.Name = "chb_Folder7";
            this.formatOptionsPanel.Controls.Add(this.chb_Folder7);
            // 
            // lbl_SubFolderHint
            // 
            this.lbl_SubFolderHint.AutoSize = true;
            this.lbl_SubFolderHint.Text = "Sub folders are taken below each ticked folder.";
            this.lbl_SubFolderHint.Visible = false;
            this.lbl_SubFolderHint.Name = "lbl_SubFolderHint";
            this.formatOptionsPanel.Controls.Add(this.lbl_SubFolderHint);
            // 
            // chb_NoCrLf
            // 
            this.chb_NoCrLf.AutoSize = true;
            this.chb_NoCrLf.Text = "No line breaks (CR/LF)";
            this.chb_NoCrLf.Visible = false;
            this.chb_NoCrLf.Name = "chb_NoCrLf";
            this.formatOptionsPanel.Controls.Add(this.chb_NoCrLf);
            // 
            // tb_Extension
            // 
            this.tb_Extension.Size = new System.Drawing.Size(60, 20);
            this.tb_Extension.Text = ".txt";
            this.tb_Extension.Visible = false;
            this.tb_Extension.Name = "tb_Extension";
            this.formatOptionsPanel.Controls.Add(this.tb_Extension);
            // 
            // namingGroupBox
            // 
            this.namingGroupBox.Location = new System.Drawing.Point(455, 262);
            this.namingGroupBox.Size = new System.Drawing.Size(415, 200);
            this.namingGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top)) | ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left)) | ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Right));
            this.namingGroupBox.Text = "File and folder names (checked on Start)";
            this.namingGroupBox.Name = "namingGroupBox";
            this.step3Panel.Controls.Add(this.namingGroupBox);
            // 
            // namingCheckBox
            // 
            this.namingCheckBox.AutoSize = true;
            this.namingCheckBox.Location = new System.Drawing.Point(10, 20);
            this.namingCheckBox.Text = "Use the naming options below";
            this.namingCheckBox.Name = "namingCheckBox";
            this.namingGroupBox.Controls.Add(this.namingCheckBox);
            // 
            // cbDisplayName
            // 
            this.cbDisplayName.Location = new System.Drawing.Point(10, 46);
            this.cbDisplayName.Size = new System.Drawing.Size(170, 20);
            this.cbDisplayName.Text = "Display name, domain:";
            this.cbDisplayName.Name = "cbDisplayName";
            this.namingGroupBox.Controls.Add(this.cbDisplayName);
            // 
            // domainTextBox
            // 
            this.domainTextBox.Location = new System.Drawing.Point(185, 46);
            this.domainTextBox.Size = new System.Drawing.Size(218, 20);
            this.domainTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top)) | ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left)) | ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Right));
            this.domainTextBox.Name = "domainTextBox";
            this.namingGroupBox.Controls.Add(this.domainTextBox);
            // 
            // cbEmployeeID
            // 
            this.cbEmployeeID.Location = new System.Drawing.Point(10, 71);
            this.cbEmployeeID.Size = new System.Drawing.Size(170, 20);
            this.cbEmployeeID.Text = "Employee ID:";
            this.cbEmployeeID.Name = "cbEmployeeID";
            this.namingGroupBox.Controls.Add(this.cbEmployeeID);
            // 
            // txtBoxEmployeeID
            // 
            this.txtBoxEmployeeID.Location = new System.Drawing.Point(185, 71);
            this.txtBoxEmployeeID.Size = new System.Drawing.Size(218, 20);
            this.txtBoxEmployeeID.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top)) | ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left)) | ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Right));
            this.txtBoxEmployeeID.Name = "txtBoxEmployeeID";
            this.namingGroupBox.Controls.Add(this.txtBoxEmployeeID);
            // 
            // cbFirstLast
            // 
            this.cbFirstLast.Location = new System.Drawing.Point(10, 96);
            this.cbFirstLast.Size = new System.Drawing.Size(170, 20);
            this.cbFirstLast.Text = "First name Last name:";
            this.cbFirstLast.Name = "cbFirstLast";
            this.namingGroupBox.Controls.Add(this.cbFirstLast);
            // 
            // txtBoxFirstName
            // 
            this.txtBoxFirstName.Location = new System.Drawing.Point(185, 96);
            this.txtBoxFirstName.Size = new System.Drawing.Size(218, 20);
            this.txtBoxFirstName.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top)) | ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left)) | ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Right));
            this.txtBoxFirstName.Name = "txtBoxFirstName";
            this.namingGroupBox.Controls.Add(this.txtBoxFirstName);
            // 
            // cbLastFirst
            // 
            this.cbLastFirst.Location = new System.Drawing.Point(10, 121);
            this.cbLastFirst.Size = new System.Drawing.Size(170, 20);
            this.cbLastFirst.Text = "Last name, First name:";
            this.cbLastFirst.Name = "cbLastFirst";
            this.namingGroupBox.Controls.Add(this.cbLastFirst);
            // 
            // txtBoxLastFirst
            // 
            this.txtBoxLastFirst.Location = new System.Drawing.Point(185, 121);
            this.txtBoxLastFirst.Size = new System.Drawing.Size(218, 20);
            this.txtBoxLastFirst.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top)) | ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left)) | ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Right));
            this.txtBoxLastFirst.Name = "txtBoxLastFirst";
            this.namingGroupBox.Controls.Add(this.txtBoxLastFirst);
            // 
            // cbSAMACC
            // 
            this.cbSAMACC.Location = new System.Drawing.Point(10, 146);
            this.cbSAMACC.Size = new System.Drawing.Size(170, 20);
            this.cbSAMACC.Text = "SAM account name:";
            this.cbSAMACC.Name = "cbSAMACC";
            this.namingGroupBox.Controls.Add(this.cbSAMACC);
            // 
            // txtBoxSAMACC
            // 
            this.txtBoxSAMACC.Location = new System.Drawing.Point(185, 146);
            this.txtBoxSAMACC.Size = new System.Drawing.Size(218, 20);
            this.txtBoxSAMACC.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top)) | ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left)) | ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Right));
            this.txtBoxSAMACC.Name = "txtBoxSAMACC";
            this.namingGroupBox.Controls.Add(this.txtBoxSAMACC);
            // 
            // cbOmit
            // 
            this.cbOmit.Location = new System.Drawing.Point(10, 171);
            this.cbOmit.Size = new System.Drawing.Size(170, 20);
            this.cbOmit.Text = "Base name (omit domain):";
            this.cbOmit.Name = "cbOmit";
            this.namingGroupBox.Controls.Add(this.cbOmit);
            // 
            // namingTextBox
            // 
            this.namingTextBox.Location = new System.Drawing.Point(185, 171);
            this.namingTextBox.Size = new System.Drawing.Size(218, 20);
            this.namingTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top)) | ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left)) | ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Right));
            this.namingTextBox.Name = "namingTextBox";
            this.namingGroupBox.Controls.Add(this.namingTextBox);
            // 
            // domainLabel
            // 
            this.domainLabel.AutoSize = true;
            this.domainLabel.Location = new System.Drawing.Point(10, 196);
            this.domainLabel.Text = "Domain";
            this.domainLabel.Visible = false;
            this.domainLabel.Name = "domainLabel";
            this.namingGroupBox.Controls.Add(this.domainLabel);
            // 
            // namingLabel
            // 
            this.namingLabel.AutoSize = true;
            this.namingLabel.Location = new System.Drawing.Point(80, 196);
            this.namingLabel.Text = "Name";
            this.namingLabel.Visible = false;
            this.namingLabel.Name = "namingLabel";
            this.namingGroupBox.Controls.Add(this.namingLabel);
            // 
            // browseNamingButton
            // 
            this.browseNamingButton.Location = new System.Drawing.Point(330, 196);
            this.browseNamingButton.Size = new System.Drawing.Size(80, 6);
            this.browseNamingButton.Text = "...";
            this.browseNamingButton.Visible = false;
            this.browseNamingButton.Name = "browseNamingButton";
            this.namingGroupBox.Controls.Add(this.browseNamingButton);
            // 
            // enableFilterCheckBox
            // 
            this.enableFilterCheckBox.AutoSize = true;
            this.enableFilterCheckBox.Location = new System.Drawing.Point(12, 10);
            this.enableFilterCheckBox.Text = "Filter the messages";
            this.enableFilterCheckBox.Name = "enableFilterCheckBox";
            this.enableFilterCheckBox.CheckedChanged += new System.EventHandler(this.chkEnableReplaceInvalidBase64_CheckedChanged);
            this.optionsTabPage.Controls.Add(this.enableFilterCheckBox);
            // 
            // filterPanel
            // 
            this.filterPanel.Location = new System.Drawing.Point(12, 34);
            this.filterPanel.Size = new System.Drawing.Size(430, 300);
            this.filterPanel.Name = "filterPanel";
            this.optionsTabPage.Controls.Add(this.filterPanel);
            // 
            // optionsNoteLabel
            // 
            this.optionsNoteLabel.Location = new System.Drawing.Point(0, 0);
            this.optionsNoteLabel.Size = new System.Drawing.Size(425, 28);
            this.optionsNoteLabel.Text = "Only the messages that pass every ticked filter are converted.";
            this.optionsNoteLabel.Visible = false;
            this.optionsNoteLabel.Name = "optionsNoteLabel";
            this.filterPanel.Controls.Add(this.optionsNoteLabel);
            // 
            // dateFilterCheckBox
            // 
            this.dateFilterCheckBox.Location = new System.Drawing.Point(0, 34);
            this.dateFilterCheckBox.Size = new System.Drawing.Size(105, 20);
            this.dateFilterCheckBox.Text = "Date from";
            this.dateFilterCheckBox.Visible = false;
            this.dateFilterCheckBox.Name = "dateFilterCheckBox";
            this.filterPanel.Controls.Add(this.dateFilterCheckBox);
            // 
            // startDatePicker
            // 
            this.startDatePicker.Location = new System.Drawing.Point(110, 32);
            this.startDatePicker.Size = new System.Drawing.Size(130, 20);
            this.startDatePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.startDatePicker.Visible = false;
            this.startDatePicker.Name = "startDatePicker";
            this.filterPanel.Controls.Add(this.startDatePicker);
            // 
            // lblDateTo
            // 
            this.lblDateTo.AutoSize = true;
            this.lblDateTo.Location = new System.Drawing.Point(248, 36);
            this.lblDateTo.Text = "to";
            this.lblDateTo.Visible = false;
            this.lblDateTo.Name = "lblDateTo";
            this.filterPanel.Controls.Add(this.lblDateTo);
            // 
            // endDatePicker
            // 
            this.endDatePicker.Location = new System.Drawing.Point(275, 32);
            this.endDatePicker.Size = new System.Drawing.Size(130, 20);
            this.endDatePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.endDatePicker.Visible = false;
            this.endDatePicker.Name = "endDatePicker";
            this.filterPanel.Controls.Add(this.endDatePicker);
            // 
            // optChkSenderFilter
            // 
            this.optChkSenderFilter.Location = new System.Drawing.Point(0, 62);
            this.optChkSenderFilter.Size = new System.Drawing.Size(105, 20);
            this.optChkSenderFilter.Text = "Sender";
            this.optChkSenderFilter.Visible = false;
            this.optChkSenderFilter.Name = "optChkSenderFilter";
            this.filterPanel.Controls.Add(this.optChkSenderFilter);
            // 
            // txtSender
            // 
            this.txtSender.Location = new System.Drawing.Point(110, 60);
            this.txtSender.Size = new System.Drawing.Size(295, 20);
            this.txtSender.Visible = false;
            this.txtSender.Name = "txtSender";
            this.filterPanel.Controls.Add(this.txtSender);
            // 
            // fromFilterCheckBox
            // 
            this.fromFilterCheckBox.Location = new System.Drawing.Point(0, 90);
            this.fromFilterCheckBox.Size = new System.Drawing.Size(105, 20);
            this.fromFilterCheckBox.Text = "From";
            this.fromFilterCheckBox.Visible = false;
            this.fromFilterCheckBox.Name = "fromFilterCheckBox";
            this.filterPanel.Controls.Add(this.fromFilterCheckBox);
            // 
            // fromFilterTextBox
            // 
            this.fromFilterTextBox.Location = new System.Drawing.Point(110, 88);
            this.fromFilterTextBox.Size = new System.Drawing.Size(295, 20);
            this.fromFilterTextBox.Visible = false;
            this.fromFilterTextBox.Name = "fromFilterTextBox";
            this.filterPanel.Controls.Add(this.fromFilterTextBox);
            // 
            // toFilterCheckBox
            // 
            this.toFilterCheckBox.Location = new System.Drawing.Point(0, 118);
            this.toFilterCheckBox.Size = new System.Drawing.Size(105, 20);
            this.toFilterCheckBox.Text = "To";
            this.toFilterCheckBox.Visible = false;
            this.toFilterCheckBox.Name = "toFilterCheckBox";
            this.filterPanel.Controls.Add(this.toFilterCheckBox);
            // 
            // toFilterTextBox
            // 
            this.toFilterTextBox.Location = new System.Drawing.Point(110, 116);
            this.toFilterTextBox.Size = new System.Drawing.Size(295, 20);
            this.toFilterTextBox.Visible = false;
            this.toFilterTextBox.Name = "toFilterTextBox";
            this.filterPanel.Controls.Add(this.toFilterTextBox);
            // 
            // ccFilterCheckBox
            // 
            this.ccFilterCheckBox.Location = new System.Drawing.Point(0, 146);
            this.ccFilterCheckBox.Size = new System.Drawing.Size(105, 20);
            this.ccFilterCheckBox.Text = "Cc";
            this.ccFilterCheckBox.Visible = false;
            this.ccFilterCheckBox.Name = "ccFilterCheckBox";
            this.filterPanel.Controls.Add(this.ccFilterCheckBox);
            // 
            // txtCc
            // 
            this.txtCc.Location = new System.Drawing.Point(110, 144);
            this.txtCc.Size = new System.Drawing.Size(295, 20);
            this.txtCc.Visible = false;
            this.txtCc.Name = "txtCc";
            this.filterPanel.Controls.Add(this.txtCc);
            // 
            // bccFilterCheckBox
            // 
            this.bccFilterCheckBox.Location = new System.Drawing.Point(0, 174);
            this.bccFilterCheckBox.Size = new System.Drawing.Size(105, 20);
            this.bccFilterCheckBox.Text = "Bcc";
            this.bccFilterCheckBox.Visible = false;
            this.bccFilterCheckBox.Name = "bccFilterCheckBox";
            this.filterPanel.Controls.Add(this.bccFilterCheckBox);
            // 
            // txtbcc
            // 
            this.txtbcc.Location = new System.Drawing.Point(110, 172);
            this.txtbcc.Size = new System.Drawing.Size(295, 20);
            this.txtbcc.Visible = false;
            this.txtbcc.Name = "txtbcc";
            this.filterPanel.Controls.Add(this.txtbcc);
            // 
            // subjectFilterCheckBox
            // 
            this.subjectFilterCheckBox.Location = new System.Drawing.Point(0, 202);
            this.subjectFilterCheckBox.Size = new System.Drawing.Size(105, 20);
            this.subjectFilterCheckBox.Text = "Subject";
            this.subjectFilterCheckBox.Visible = false;
            this.subjectFilterCheckBox.Name = "subjectFilterCheckBox";
            this.filterPanel.Controls.Add(this.subjectFilterCheckBox);
            // 
            // subjectFilterTextBox
            // 
            this.subjectFilterTextBox.Location = new System.Drawing.Point(110, 200);
            this.subjectFilterTextBox.Size = new System.Drawing.Size(295, 20);
            this.subjectFilterTextBox.Visible = false;
            this.subjectFilterTextBox.Name = "subjectFilterTextBox";
            this.filterPanel.Controls.Add(this.subjectFilterTextBox);
            // 
            // optChkExcFilter
            // 
            this.optChkExcFilter.AutoSize = true;
            this.optChkExcFilter.Location = new System.Drawing.Point(0, 230);
            this.optChkExcFilter.Text = "Exclude the messages that match";
            this.optChkExcFilter.Name = "optChkExcFilter";
            this.filterPanel.Controls.Add(this.optChkExcFilter);
            // 
            // btnBrowsSe
            // 
            this.btnBrowsSe.Location = new System.Drawing.Point(0, 258);
            this.btnBrowsSe.Size = new System.Drawing.Size(135, 28);
            this.btnBrowsSe.Text = "Save filters...";
            this.btnBrowsSe.Name = "btnBrowsSe";
            this.btnBrowsSe.Click += new System.EventHandler(this.btnBrowsSe_Click);
            this.filterPanel.Controls.Add(this.btnBrowsSe);
            // 
            // btnBrowsRes
            // 
            this.btnBrowsRes.Location = new System.Drawing.Point(140, 258);
            this.btnBrowsRes.Size = new System.Drawing.Size(135, 28);
            this.btnBrowsRes.Text = "Restore filters...";
            this.btnBrowsRes.Name = "btnBrowsRes";
            this.btnBrowsRes.Click += new System.EventHandler(this.btnBrowsRes_Click);
            this.filterPanel.Controls.Add(this.btnBrowsRes);
            // 
            // applyFilterButton
            // 
            this.applyFilterButton.Location = new System.Drawing.Point(280, 258);
            this.applyFilterButton.Size = new System.Drawing.Size(125, 28);
            this.applyFilterButton.Text = "Check filters";
            this.applyFilterButton.Name = "applyFilterButton";
            this.applyFilterButton.Click += new System.EventHandler(this.ShowConfigFileInformation);
            this.filterPanel.Controls.Add(this.applyFilterButton);
            // 
            // addressGroupBox
            // 
            this.addressGroupBox.Location = new System.Drawing.Point(12, 340);
            this.addressGroupBox.Size = new System.Drawing.Size(430, 110);
            this.addressGroupBox.Text = "Collect e-mail addresses from";
            this.addressGroupBox.Name = "addressGroupBox";
            this.optionsTabPage.Controls.Add(this.addressGroupBox);
            // 
            // addressFlowPanel
            // 
            this.addressFlowPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.addressFlowPanel.Size = new System.Drawing.Size(424, 91);
            this.addressFlowPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.addressFlowPanel.Name = "addressFlowPanel";
            this.addressGroupBox.Controls.Add(this.addressFlowPanel);
            // 
            // collectAddressesCheckBox
            // 
            this.collectAddressesCheckBox.AutoSize = true;
            this.collectAddressesCheckBox.Text = "Collect addresses";
            this.collectAddressesCheckBox.Name = "collectAddressesCheckBox";
            this.addressFlowPanel.Controls.Add(this.collectAddressesCheckBox);
            // 
            // senderAddressCheckBox
            // 
            this.senderAddressCheckBox.AutoSize = true;
            this.senderAddressCheckBox.Text = "Sender";
            this.senderAddressCheckBox.Name = "senderAddressCheckBox";
            this.addressFlowPanel.Controls.Add(this.senderAddressCheckBox);
            // 
            // toAddressCheckBox
            // 
            this.toAddressCheckBox.AutoSize = true;
            this.toAddressCheckBox.Text = "To";
            this.toAddressCheckBox.Name = "toAddressCheckBox";
            this.addressFlowPanel.Controls.Add(this.toAddressCheckBox);
            // 
            // ccAddressCheckBox
            // 
            this.ccAddressCheckBox.AutoSize = true;
            this.ccAddressCheckBox.Text = "Cc";
            this.ccAddressCheckBox.Name = "ccAddressCheckBox";
            this.addressFlowPanel.Controls.Add(this.ccAddressCheckBox);
            // 
            // bccAddressCheckBox
            // 
            this.bccAddressCheckBox.AutoSize = true;
            this.bccAddressCheckBox.Text = "Bcc";
            this.bccAddressCheckBox.Name = "bccAddressCheckBox";
            this.addressFlowPanel.Controls.Add(this.bccAddressCheckBox);
            // 
            // bodyAddressCheckBox
            // 
            this.bodyAddressCheckBox.AutoSize = true;
            this.bodyAddressCheckBox.Text = "Message body";
            this.bodyAddressCheckBox.Name = "bodyAddressCheckBox";
            this.addressFlowPanel.Controls.Add(this.bodyAddressCheckBox);
            // 
            // moreOptionsScrollPanel
            // 
            this.moreOptionsScrollPanel.Location = new System.Drawing.Point(455, 10);
            this.moreOptionsScrollPanel.Size = new System.Drawing.Size(425, 495);
            this.moreOptionsScrollPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top)) | ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom)) | ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left)) | ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Right));
            this.moreOptionsScrollPanel.AutoScroll = true;
            this.moreOptionsScrollPanel.Name = "moreOptionsScrollPanel";
            this.optionsTabPage.Controls.Add(this.moreOptionsScrollPanel);
            // 
            // moreOptionsPanel
            // 
            this.moreOptionsPanel.Location = new System.Drawing.Point(0, 0);
            this.moreOptionsPanel.Size = new System.Drawing.Size(400, 100);
            this.moreOptionsPanel.AutoSize = true;
            this.moreOptionsPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.moreOptionsPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.moreOptionsPanel.WrapContents = false;
            this.moreOptionsPanel.Name = "moreOptionsPanel";
            this.moreOptionsScrollPanel.Controls.Add(this.moreOptionsPanel);
            // 
            // checkBox_NoDate
            // 
            this.checkBox_NoDate.AutoSize = true;
            this.checkBox_NoDate.Text = "Leave out the Date line in the message header";
            this.checkBox_NoDate.Name = "checkBox_NoDate";
            this.moreOptionsPanel.Controls.Add(this.checkBox_NoDate);
            // 
            // checkBox_NoFrom
            // 
            this.checkBox_NoFrom.AutoSize = true;
            this.checkBox_NoFrom.Text = "Leave out the From line";
            this.checkBox_NoFrom.Name = "checkBox_NoFrom";
            this.moreOptionsPanel.Controls.Add(this.checkBox_NoFrom);
            // 
            // checkBox_NoTo
            // 
            this.checkBox_NoTo.AutoSize = true;
            this.checkBox_NoTo.Text = "Leave out the To line";
            this.checkBox_NoTo.Name = "checkBox_NoTo";
            this.moreOptionsPanel.Controls.Add(this.checkBox_NoTo);
            // 
            // checkBox_NoCC
            // 
            this.checkBox_NoCC.AutoSize = true;
            this.checkBox_NoCC.Text = "Leave out the Cc line";
            this.checkBox_NoCC.Name = "checkBox_NoCC";
            this.moreOptionsPanel.Controls.Add(this.checkBox_NoCC);
            // 
            // checkBox_NoBcc
            // 
            this.checkBox_NoBcc.AutoSize = true;
            this.checkBox_NoBcc.Text = "Leave out the Bcc line";
            this.checkBox_NoBcc.Name = "checkBox_NoBcc";
            this.moreOptionsPanel.Controls.Add(this.checkBox_NoBcc);
            // 
            // checkBox_NoSubject
            // 
            this.checkBox_NoSubject.AutoSize = true;
            this.checkBox_NoSubject.Text = "Leave out the Subject line";
            this.checkBox_NoSubject.Name = "checkBox_NoSubject";
            this.moreOptionsPanel.Controls.Add(this.checkBox_NoSubject);
            // 
            // checkBox_UseHtmlToPdfConverter
            // 
            this.checkBox_UseHtmlToPdfConverter.AutoSize = true;
            this.checkBox_UseHtmlToPdfConverter.Text = "PDF: use the HTML-to-PDF converter first";
            this.checkBox_UseHtmlToPdfConverter.Name = "checkBox_UseHtmlToPdfConverter";
            this.moreOptionsPanel.Controls.Add(this.checkBox_UseHtmlToPdfConverter);
            // 
            // checkBox_SingleVcf
            // 
            this.checkBox_SingleVcf.AutoSize = true;
            this.checkBox_SingleVcf.Text = "vCard: all contacts in one file";
            this.checkBox_SingleVcf.Name = "checkBox_SingleVcf";
            this.moreOptionsPanel.Controls.Add(this.checkBox_SingleVcf);
            // 
            // checkBox_SubFolder
            // 
            this.checkBox_SubFolder.AutoSize = true;
            this.checkBox_SubFolder.Text = "Gmail: put the e-mail address into the label path";
            this.checkBox_SubFolder.Name = "checkBox_SubFolder";
            this.moreOptionsPanel.Controls.Add(this.checkBox_SubFolder);
            // 
            // chkAllMessageToInbox
            // 
            this.chkAllMessageToInbox.AutoSize = true;
            this.chkAllMessageToInbox.Text = "IMAP: put all messages into the Inbox";
            this.chkAllMessageToInbox.Name = "chkAllMessageToInbox";
            this.moreOptionsPanel.Controls.Add(this.chkAllMessageToInbox);
            // 
            // m_checkCreateMultiple
            // 
            this.m_checkCreateMultiple.AutoSize = true;
            this.m_checkCreateMultiple.Text = "PST: one file per user folder";
            this.m_checkCreateMultiple.Name = "m_checkCreateMultiple";
            this.moreOptionsPanel.Controls.Add(this.m_checkCreateMultiple);
            // 
            // chkEntireMailbox
            // 
            this.chkEntireMailbox.AutoSize = true;
            this.chkEntireMailbox.Text = "Exchange: entire mailbox (well-known folders)";
            this.chkEntireMailbox.Name = "chkEntireMailbox";
            this.moreOptionsPanel.Controls.Add(this.chkEntireMailbox);
            // 
            // chkFullPath
            // 
            this.chkFullPath.AutoSize = true;
            this.chkFullPath.Text = "Exchange: mailbox owner from the first folder";
            this.chkFullPath.Name = "chkFullPath";
            this.moreOptionsPanel.Controls.Add(this.chkFullPath);
            // 
            // chkFromDelTag
            // 
            this.chkFromDelTag.AutoSize = true;
            this.chkFromDelTag.Text = "Exchange: translate the well-known folder names";
            this.chkFromDelTag.Name = "chkFromDelTag";
            this.moreOptionsPanel.Controls.Add(this.chkFromDelTag);
            // 
            // cbSaveAsIS
            // 
            this.cbSaveAsIS.AutoSize = true;
            this.cbSaveAsIS.Text = "Save as is";
            this.cbSaveAsIS.Name = "cbSaveAsIS";
            this.moreOptionsPanel.Controls.Add(this.cbSaveAsIS);
            // 
            // cbSaveEmailWOAttachments
            // 
            this.cbSaveEmailWOAttachments.AutoSize = true;
            this.cbSaveEmailWOAttachments.Text = "Save e-mail without attachments";
            this.cbSaveEmailWOAttachments.Name = "cbSaveEmailWOAttachments";
            this.moreOptionsPanel.Controls.Add(this.cbSaveEmailWOAttachments);
            // 
            // chkPath
            // 
            this.chkPath.AutoSize = true;
            this.chkPath.Text = "Default output folder on the Desktop";
            this.chkPath.Name = "chkPath";
            this.chkPath.CheckedChanged += new System.EventHandler(this.ChkPath_CheckedChanged);
            this.moreOptionsPanel.Controls.Add(this.chkPath);
            // 
            // chkSelFodlr
            // 
            this.chkSelFodlr.AutoSize = true;
            this.chkSelFodlr.Text = "Folder mode";
            this.chkSelFodlr.Name = "chkSelFodlr";
            this.chkSelFodlr.CheckedChanged += new System.EventHandler(this.ChkAddSkipLog_CheckedChanged);
            this.moreOptionsPanel.Controls.Add(this.chkSelFodlr);
            // 
            // lblFolderMode
            // 
            this.lblFolderMode.AutoSize = true;
            this.lblFolderMode.Text = "Folder mode: whole folders are taken.";
            this.lblFolderMode.Visible = false;
            this.lblFolderMode.Name = "lblFolderMode";
            this.moreOptionsPanel.Controls.Add(this.lblFolderMode);
            // 
            // lblFileMode
            // 
            this.lblFileMode.AutoSize = true;
            this.lblFileMode.Text = "File mode: single files are taken.";
            this.lblFileMode.Name = "lblFileMode";
            this.moreOptionsPanel.Controls.Add(this.lblFileMode);
            // 
            // chkAddSkipLog2
            // 
            this.chkAddSkipLog2.AutoSize = true;
            this.chkAddSkipLog2.Text = "Log skipped items";
            this.chkAddSkipLog2.Name = "chkAddSkipLog2";
            this.moreOptionsPanel.Controls.Add(this.chkAddSkipLog2);
            // 
            // chkSkipLogAll
            // 
            this.chkSkipLogAll.AutoSize = true;
            this.chkSkipLogAll.Text = "Log all skipped items";
            this.chkSkipLogAll.Name = "chkSkipLogAll";
            this.moreOptionsPanel.Controls.Add(this.chkSkipLogAll);
            // 
            // pnlPlstType
            // 
            this.pnlPlstType.Size = new System.Drawing.Size(400, 26);
            this.pnlPlstType.Name = "pnlPlstType";
            this.moreOptionsPanel.Controls.Add(this.pnlPlstType);
            // 
            // lbl1Type
            // 
            this.lbl1Type.Location = new System.Drawing.Point(0, 5);
            this.lbl1Type.Size = new System.Drawing.Size(150, 16);
            this.lbl1Type.Text = "Time zone:";
            this.lbl1Type.Name = "lbl1Type";
            this.pnlPlstType.Controls.Add(this.lbl1Type);
            // 
            // listTimeZone
            // 
            this.listTimeZone.Location = new System.Drawing.Point(155, 2);
            this.listTimeZone.Size = new System.Drawing.Size(240, 21);
            this.listTimeZone.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.listTimeZone.Name = "listTimeZone";
            this.pnlPlstType.Controls.Add(this.listTimeZone);
            // 
            // pnlDtType
            // 
            this.pnlDtType.Size = new System.Drawing.Size(400, 26);
            this.pnlDtType.Name = "pnlDtType";
            this.moreOptionsPanel.Controls.Add(this.pnlDtType);
            // 
            // lbl2Type
            // 
            this.lbl2Type.Location = new System.Drawing.Point(0, 5);
            this.lbl2Type.Size = new System.Drawing.Size(150, 16);
            this.lbl2Type.Text = "Second time zone:";
            this.lbl2Type.Name = "lbl2Type";
            this.pnlDtType.Controls.Add(this.lbl2Type);
            // 
            // listTimeZone2
            // 
            this.listTimeZone2.Location = new System.Drawing.Point(155, 2);
            this.listTimeZone2.Size = new System.Drawing.Size(240, 21);
            this.listTimeZone2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.listTimeZone2.Name = "listTimeZone2";
            this.pnlDtType.Controls.Add(this.listTimeZone2);
            // 
            // chkIsShareFolder
            // 
            this.chkIsShareFolder.AutoSize = true;
            this.chkIsShareFolder.Text = "Use a shared temporary folder";
            this.chkIsShareFolder.Name = "chkIsShareFolder";
            this.chkIsShareFolder.CheckedChanged += new System.EventHandler(this.ChkTmpDir_CheckedChanged);
            this.moreOptionsPanel.Controls.Add(this.chkIsShareFolder);
            // 
            // tsTempDir
            // 
            this.tsTempDir.Size = new System.Drawing.Size(250, 21);
            this.tsTempDir.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tsTempDir.Enabled = false;
            this.tsTempDir.Name = "tsTempDir";
            this.tsTempDir.SelectedIndexChanged += new System.EventHandler(this.ChkIsModifyAttachDisplayName_CheckedChanged);
            this.moreOptionsPanel.Controls.Add(this.tsTempDir);
            // 
            // rdbBrowse
            // 
            this.rdbBrowse.AutoSize = true;
            this.rdbBrowse.Text = "Browse for the files";
            this.rdbBrowse.Checked = true;
            this.rdbBrowse.Name = "rdbBrowse";
            this.rdbBrowse.CheckedChanged += new System.EventHandler(this.RdbManual_CheckedChanged);
            this.moreOptionsPanel.Controls.Add(this.rdbBrowse);
            // 
            // rdbManual
            // 
            this.rdbManual.AutoSize = true;
            this.rdbManual.Text = "Enter the path by hand";
            this.rdbManual.Name = "rdbManual";
            this.rdbManual.CheckedChanged += new System.EventHandler(this.RdbManual_CheckedChanged);
            this.moreOptionsPanel.Controls.Add(this.rdbManual);
            // 
            // folderOptionsLabel
            // 
            this.folderOptionsLabel.AutoSize = true;
            this.folderOptionsLabel.Text = "Folders:";
            this.folderOptionsLabel.Name = "folderOptionsLabel";
            this.moreOptionsPanel.Controls.Add(this.folderOptionsLabel);
            // 
            // selectAllCheckBox
            // 
            this.selectAllCheckBox.AutoSize = true;
            this.selectAllCheckBox.Text = "Select all";
            this.selectAllCheckBox.Name = "selectAllCheckBox";
            this.selectAllCheckBox.CheckedChanged += new System.EventHandler(this.ChkSlctAll_CheckedChanged);
            this.moreOptionsPanel.Controls.Add(this.selectAllCheckBox);
            // 
            // inboxCheckBox
            // 
            this.inboxCheckBox.AutoSize = true;
            this.inboxCheckBox.Text = "Inbox";
            this.inboxCheckBox.Name = "inboxCheckBox";
            this.moreOptionsPanel.Controls.Add(this.inboxCheckBox);
            // 
            // sentCheckBox
            // 
            this.sentCheckBox.AutoSize = true;
            this.sentCheckBox.Text = "Sent items";
            this.sentCheckBox.Name = "sentCheckBox";
            this.moreOptionsPanel.Controls.Add(this.sentCheckBox);
            // 
            // draftsCheckBox
            // 
            this.draftsCheckBox.AutoSize = true;
            this.draftsCheckBox.Text = "Drafts";
            this.draftsCheckBox.Name = "draftsCheckBox";
            this.moreOptionsPanel.Controls.Add(this.draftsCheckBox);
            // 
            // deletedCheckBox
            // 
            this.deletedCheckBox.AutoSize = true;
            this.deletedCheckBox.Text = "Deleted items";
            this.deletedCheckBox.Name = "deletedCheckBox";
            this.moreOptionsPanel.Controls.Add(this.deletedCheckBox);
            // 
            // junkCheckBox
            // 
            this.junkCheckBox.AutoSize = true;
            this.junkCheckBox.Text = "Junk e-mail";
            this.junkCheckBox.Name = "junkCheckBox";
            this.moreOptionsPanel.Controls.Add(this.junkCheckBox);
            // 
            // outboxCheckBox
            // 
            this.outboxCheckBox.AutoSize = true;
            this.outboxCheckBox.Text = "Outbox";
            this.outboxCheckBox.Name = "outboxCheckBox";
            this.moreOptionsPanel.Controls.Add(this.outboxCheckBox);
            // 
            // txtRestoreFile
            // 
            this.txtRestoreFile.Size = new System.Drawing.Size(250, 20);
            this.txtRestoreFile.Visible = false;
            this.txtRestoreFile.Name = "txtRestoreFile";
            this.moreOptionsPanel.Controls.Add(this.txtRestoreFile);
            // 
            // btnBrwsRestoreFile
            // 
            this.btnBrwsRestoreFile.Size = new System.Drawing.Size(90, 26);
            this.btnBrwsRestoreFile.Text = "Browse...";
            this.btnBrwsRestoreFile.Enabled = false;
            this.btnBrwsRestoreFile.Visible = false;
            this.btnBrwsRestoreFile.Name = "btnBrwsRestoreFile";
            this.moreOptionsPanel.Controls.Add(this.btnBrwsRestoreFile);
            // 
            // unusedControlsPanel
            // 
            this.unusedControlsPanel.Location = new System.Drawing.Point(12, 460);
            this.unusedControlsPanel.Size = new System.Drawing.Size(10, 10);
            this.unusedControlsPanel.Visible = false;
            this.unusedControlsPanel.Name = "unusedControlsPanel";
            this.optionsTabPage.Controls.Add(this.unusedControlsPanel);
            // 
            // namingPatternComboBox
            // 
            this.namingPatternComboBox.Name = "namingPatternComboBox";
            this.namingPatternComboBox.Items.AddRange(new object[] {
            "Source file name",
            "Subject.DD-MM-YYYY",
            "From.Subject.YYYY-MM-DD",
            "From.Subject.DD-MM-YYYY",
            "DD-MM-YYYY.From.Subject",
            "YYYY-MM-DD.hh.mm.ss.From.Subject",
            "YYYY-MM-DD-hhmm",
            "From.YYYY-MM-DD-hhmm",
            "MM-DD-YYYY.Subject.From",
            "YYYY-MM-DD.From.Subject",
            "Message number"
            });
            this.unusedControlsPanel.Controls.Add(this.namingPatternComboBox);
            // 
            // c1babdef7deb173cffc2e14b299f09ee0
            // 
            this.c1babdef7deb173cffc2e14b299f09ee0.Name = "c1babdef7deb173cffc2e14b299f09ee0";
            this.c1babdef7deb173cffc2e14b299f09ee0.Items.AddRange(new object[] { "Default" });
            this.unusedControlsPanel.Controls.Add(this.c1babdef7deb173cffc2e14b299f09ee0);
            // 
            // archiveCheckBox
            // 
            this.archiveCheckBox.Text = "Archive";
            this.archiveCheckBox.Name = "archiveCheckBox";
            this.unusedControlsPanel.Controls.Add(this.archiveCheckBox);
            // 
            // calendarCheckBox
            // 
            this.calendarCheckBox.Text = "Calendar";
            this.calendarCheckBox.Name = "calendarCheckBox";
            this.unusedControlsPanel.Controls.Add(this.calendarCheckBox);
            // 
            // contactsCheckBox
            // 
            this.contactsCheckBox.Text = "Contacts";
            this.contactsCheckBox.Name = "contactsCheckBox";
            this.unusedControlsPanel.Controls.Add(this.contactsCheckBox);
            // 
            // tasksCheckBox
            // 
            this.tasksCheckBox.Text = "Tasks";
            this.tasksCheckBox.Name = "tasksCheckBox";
            this.unusedControlsPanel.Controls.Add(this.tasksCheckBox);
            // 
            // bodyFilterCheckBox
            // 
            this.bodyFilterCheckBox.Text = "Body";
            this.bodyFilterCheckBox.Name = "bodyFilterCheckBox";
            this.unusedControlsPanel.Controls.Add(this.bodyFilterCheckBox);
            // 
            // attachmentFilterCheckBox
            // 
            this.attachmentFilterCheckBox.Text = "Attachment";
            this.attachmentFilterCheckBox.Name = "attachmentFilterCheckBox";
            this.unusedControlsPanel.Controls.Add(this.attachmentFilterCheckBox);
            // 
            // fromFilterLabel
            // 
            this.fromFilterLabel.Text = "From";
            this.fromFilterLabel.Name = "fromFilterLabel";
            this.unusedControlsPanel.Controls.Add(this.fromFilterLabel);
            // 
            // toFilterLabel
            // 
            this.toFilterLabel.Text = "To";
            this.toFilterLabel.Name = "toFilterLabel";
            this.unusedControlsPanel.Controls.Add(this.toFilterLabel);
            // 
            // subjectFilterLabel
            // 
            this.subjectFilterLabel.Text = "Subject";
            this.subjectFilterLabel.Name = "subjectFilterLabel";
            this.unusedControlsPanel.Controls.Add(this.subjectFilterLabel);
            // 
            // startDateTextBox
            // 
            this.startDateTextBox.Name = "startDateTextBox";
            this.unusedControlsPanel.Controls.Add(this.startDateTextBox);
            // 
            // endDateTextBox
            // 
            this.endDateTextBox.Name = "endDateTextBox";
            this.unusedControlsPanel.Controls.Add(this.endDateTextBox);
            // 
            // resetFilterButton
            // 
            this.resetFilterButton.Text = "Reset";
            this.resetFilterButton.Name = "resetFilterButton";
            this.unusedControlsPanel.Controls.Add(this.resetFilterButton);
            // 
            // includeSubfoldersCheckBox
            // 
            this.includeSubfoldersCheckBox.Text = "Include sub folders";
            this.includeSubfoldersCheckBox.Name = "includeSubfoldersCheckBox";
            this.unusedControlsPanel.Controls.Add(this.includeSubfoldersCheckBox);
            // 
            // overwriteCheckBox
            // 
            this.overwriteCheckBox.Text = "Overwrite";
            this.overwriteCheckBox.Name = "overwriteCheckBox";
            this.unusedControlsPanel.Controls.Add(this.overwriteCheckBox);
            // 
            // openOutputCheckBox
            // 
            this.openOutputCheckBox.Text = "Open the output folder";
            this.openOutputCheckBox.Name = "openOutputCheckBox";
            this.unusedControlsPanel.Controls.Add(this.openOutputCheckBox);
            // 
            // skipDuplicatesCheckBox
            // 
            this.skipDuplicatesCheckBox.Text = "Skip duplicates";
            this.skipDuplicatesCheckBox.Name = "skipDuplicatesCheckBox";
            this.unusedControlsPanel.Controls.Add(this.skipDuplicatesCheckBox);
            // 
            // keepFolderStructureCheckBox
            // 
            this.keepFolderStructureCheckBox.Text = "Keep the folder structure";
            this.keepFolderStructureCheckBox.Name = "keepFolderStructureCheckBox";
            this.unusedControlsPanel.Controls.Add(this.keepFolderStructureCheckBox);
            // 
            // fileFormatLabel
            // 
            this.fileFormatLabel.Text = "Format";
            this.fileFormatLabel.Name = "fileFormatLabel";
            this.unusedControlsPanel.Controls.Add(this.fileFormatLabel);
            // 
            // fileFormatComboBox
            // 
            this.fileFormatComboBox.Name = "fileFormatComboBox";
            this.unusedControlsPanel.Controls.Add(this.fileFormatComboBox);
            // 
            // attachmentsLabel
            // 
            this.attachmentsLabel.Text = "Attachments";
            this.attachmentsLabel.Name = "attachmentsLabel";
            this.unusedControlsPanel.Controls.Add(this.attachmentsLabel);
            // 
            // otherOptionsLabel
            // 
            this.otherOptionsLabel.Text = "Other options";
            this.otherOptionsLabel.Name = "otherOptionsLabel";
            this.unusedControlsPanel.Controls.Add(this.otherOptionsLabel);
            // 
            // helpRichTextBox
            // 
            this.helpRichTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpRichTextBox.Size = new System.Drawing.Size(886, 460);
            this.helpRichTextBox.ReadOnly = true;
            this.helpRichTextBox.Name = "helpRichTextBox";
            this.helpTabPage.Controls.Add(this.helpRichTextBox);
            // 
            // helpLinkLabel
            // 
            this.helpLinkLabel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.helpLinkLabel.Size = new System.Drawing.Size(886, 24);
            this.helpLinkLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.helpLinkLabel.Text = "Online help";
            this.helpLinkLabel.Name = "helpLinkLabel";
            this.helpLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OpenHelpPage);
            this.helpTabPage.Controls.Add(this.helpLinkLabel);
            // 
            // helpButton
            // 
            this.helpButton.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.helpButton.Size = new System.Drawing.Size(886, 28);
            this.helpButton.Text = "Open the help web page";
            this.helpButton.Name = "helpButton";
            this.helpButton.Click += new System.EventHandler(this.OpenHelp);
            this.helpTabPage.Controls.Add(this.helpButton);
            // 
            // aboutTitleLabel
            // 
            this.aboutTitleLabel.AutoSize = true;
            this.aboutTitleLabel.Location = new System.Drawing.Point(20, 20);
            this.aboutTitleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold);
            this.aboutTitleLabel.Text = "MSGConverter";
            this.aboutTitleLabel.Name = "aboutTitleLabel";
            this.aboutTabPage.Controls.Add(this.aboutTitleLabel);
            // 
            // versionLabel
            // 
            this.versionLabel.AutoSize = true;
            this.versionLabel.Location = new System.Drawing.Point(20, 56);
            this.versionLabel.Text = "";
            this.versionLabel.Name = "versionLabel";
            this.aboutTabPage.Controls.Add(this.versionLabel);
            // 
            // copyrightLabel
            // 
            this.copyrightLabel.AutoSize = true;
            this.copyrightLabel.Location = new System.Drawing.Point(20, 78);
            this.copyrightLabel.Text = "";
            this.copyrightLabel.Name = "copyrightLabel";
            this.aboutTabPage.Controls.Add(this.copyrightLabel);
            // 
            // descriptionLabel
            // 
            this.descriptionLabel.Location = new System.Drawing.Point(20, 104);
            this.descriptionLabel.Size = new System.Drawing.Size(820, 60);
            this.descriptionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top)) | ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left)) | ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Right));
            this.descriptionLabel.Text = "Converts Outlook .msg files to other file formats and uploads them to mail servers.";
            this.descriptionLabel.Name = "descriptionLabel";
            this.aboutTabPage.Controls.Add(this.descriptionLabel);
            // 
            // websiteLabel
            // 
            this.websiteLabel.AutoSize = true;
            this.websiteLabel.Location = new System.Drawing.Point(20, 180);
            this.websiteLabel.Text = "Web site:";
            this.websiteLabel.Name = "websiteLabel";
            this.aboutTabPage.Controls.Add(this.websiteLabel);
            // 
            // websiteLinkLabel
            // 
            this.websiteLinkLabel.AutoSize = true;
            this.websiteLinkLabel.Location = new System.Drawing.Point(120, 180);
            this.websiteLinkLabel.Text = "Open the web site";
            this.websiteLinkLabel.Name = "websiteLinkLabel";
            this.websiteLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OpenWebsite);
            this.aboutTabPage.Controls.Add(this.websiteLinkLabel);
            // 
            // supportLabel
            // 
            this.supportLabel.AutoSize = true;
            this.supportLabel.Location = new System.Drawing.Point(20, 206);
            this.supportLabel.Text = "Support:";
            this.supportLabel.Name = "supportLabel";
            this.aboutTabPage.Controls.Add(this.supportLabel);
            // 
            // supportLinkLabel
            // 
            this.supportLinkLabel.AutoSize = true;
            this.supportLinkLabel.Location = new System.Drawing.Point(120, 206);
            this.supportLinkLabel.Text = "Contact support";
            this.supportLinkLabel.Name = "supportLinkLabel";
            this.supportLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OpenSupportPage);
            this.aboutTabPage.Controls.Add(this.supportLinkLabel);
            // 
            // buyLinkLabel
            // 
            this.buyLinkLabel.AutoSize = true;
            this.buyLinkLabel.Location = new System.Drawing.Point(20, 240);
            this.buyLinkLabel.Text = "Buy a licence";
            this.buyLinkLabel.Name = "buyLinkLabel";
            this.buyLinkLabel.Click += new System.EventHandler(this.OnLinkClicked);
            this.aboutTabPage.Controls.Add(this.buyLinkLabel);
            // 
            // filesPanel
            // 
            this.filesPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.filesPanel.Size = new System.Drawing.Size(886, 512);
            this.filesPanel.Name = "filesPanel";
            this.filesTabPage.Controls.Add(this.filesPanel);
            // 
            // filesGroupBox
            // 
            this.filesGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.filesGroupBox.Size = new System.Drawing.Size(886, 452);
            this.filesGroupBox.Text = "Files and target mailboxes";
            this.filesGroupBox.Name = "filesGroupBox";
            this.filesPanel.Controls.Add(this.filesGroupBox);
            // 
            // filesDataGridView
            // 
            this.filesDataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.filesDataGridView.Size = new System.Drawing.Size(880, 433);
            this.filesDataGridView.AllowUserToAddRows = false;
            this.filesDataGridView.AllowUserToDeleteRows = false;
            this.filesDataGridView.ReadOnly = true;
            this.filesDataGridView.RowHeadersVisible = false;
            this.filesDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.filesDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.filesDataGridView.Name = "filesDataGridView";
            this.filesDataGridView.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.HandleCellClick);
            this.filesGroupBox.Controls.Add(this.filesDataGridView);
            // 
            // lbl_InjectStyle
            // 
            this.lbl_InjectStyle.Dock = System.Windows.Forms.DockStyle.Top;
            this.lbl_InjectStyle.Size = new System.Drawing.Size(886, 20);
            this.lbl_InjectStyle.Text = "";
            this.lbl_InjectStyle.Name = "lbl_InjectStyle";
            this.filesPanel.Controls.Add(this.lbl_InjectStyle);
            // 
            // filesButtonPanel
            // 
            this.filesButtonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.filesButtonPanel.Size = new System.Drawing.Size(886, 40);
            this.filesButtonPanel.Name = "filesButtonPanel";
            this.filesPanel.Controls.Add(this.filesButtonPanel);
            // 
            // actionButton
            // 
            this.actionButton.Location = new System.Drawing.Point(8, 6);
            this.actionButton.Size = new System.Drawing.Size(140, 28);
            this.actionButton.Text = "Start export";
            this.actionButton.Name = "actionButton";
            this.actionButton.Click += new System.EventHandler(this.ValidateGridEntries);
            this.filesButtonPanel.Controls.Add(this.actionButton);
            // 
            // clearButton
            // 
            this.clearButton.Location = new System.Drawing.Point(156, 6);
            this.clearButton.Size = new System.Drawing.Size(100, 28);
            this.clearButton.Text = "Clear";
            this.clearButton.Visible = false;
            this.clearButton.Name = "clearButton";
            this.filesButtonPanel.Controls.Add(this.clearButton);
            // 
            // treeContextMenu (no handlers for its items exist; not attached to the tree)
            // 
            this.selectAllMenuItem.Name = "selectAllMenuItem";
            this.selectAllMenuItem.Text = "Select all";
            this.deselectAllMenuItem.Name = "deselectAllMenuItem";
            this.deselectAllMenuItem.Text = "Deselect all";
            this.menuSeparator1.Name = "menuSeparator1";
            this.expandAllMenuItem.Name = "expandAllMenuItem";
            this.expandAllMenuItem.Text = "Expand all";
            this.collapseAllMenuItem.Name = "collapseAllMenuItem";
            this.collapseAllMenuItem.Text = "Collapse all";
            this.menuSeparator2.Name = "menuSeparator2";
            this.refreshMenuItem.Name = "refreshMenuItem";
            this.refreshMenuItem.Text = "Refresh";
            this.menuSeparator3.Name = "menuSeparator3";
            this.removeMenuItem.Name = "removeMenuItem";
            this.removeMenuItem.Text = "Remove";
            this.treeContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.selectAllMenuItem,
            this.deselectAllMenuItem,
            this.menuSeparator1,
            this.expandAllMenuItem,
            this.collapseAllMenuItem,
            this.menuSeparator2,
            this.refreshMenuItem,
            this.menuSeparator3,
            this.removeMenuItem});
            this.treeContextMenu.Name = "treeContextMenu";
            // 
            // gridContextMenu (the account items are added by UpdateLoadState; HandleCellClick shows it)
            // 
            this.gridContextMenu.Name = "gridContextMenu";
            // 
            // tabImageList, treeImageList
            // 
            this.tabImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.tabImageList.ImageSize = new System.Drawing.Size(16, 16);
            this.treeImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.treeImageList.ImageSize = new System.Drawing.Size(16, 16);
            // 
            // dialogs
            // 
            this.outputFolderBrowserDialog.Description = "Choose the output folder";
            this.saveFileDialog.Title = "Save the output as";
            this.openFileDialog.Filter = "Outlook messages (*.msg)|*.msg|All files (*.*)|*.*";
            this.openFileDialog.Multiselect = true;
            this.openFileDialog.Title = "Add .msg files";
            this.openSourceFileDialog.Filter = "Outlook messages (*.msg)|*.msg|All files (*.*)|*.*";
            this.saveLogFileDialog.Filter = "All files (*.*)|*.*";
            this.saveLogFileDialog.Title = "Save the filter settings";
            this.openSettingsFileDialog.Filter = "All files (*.*)|*.*";
            this.openSettingsFileDialog.Title = "Restore the filter settings";
            // 
            // convertWorker (server targets), loadWorker (scan of the source folder)
            // 
            this.convertWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.convertWorker_DoWork);
            this.loadWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.HandleDoWork);
            // 
            // grid columns (the constructor adds them to filesDataGridView)
            // 
            this.fileNameColumn.HeaderText = "File";
            this.fileNameColumn.Name = "fileNameColumn";
            this.fileNameColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.filePathColumn.HeaderText = "Target mailbox";
            this.filePathColumn.Name = "filePathColumn";
            this.filePathColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.removeColumn.HeaderText = "";
            this.removeColumn.Name = "removeColumn";
            this.removeColumn.Width = 110;
            // 
            // MainWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(900, 640);
            this.Controls.Add(this.mainTabControl);
            this.Controls.Add(this.footerPanel);
            this.MinimumSize = new System.Drawing.Size(760, 560);
            this.Name = "MainWindow";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "MSGConverter";
            this.Load += new System.EventHandler(this.MainWindow_Load);
            this.Load += new System.EventHandler(this.MainWindow_Load_1);
            this.Load += new System.EventHandler(this.OnMainWindowLoad);
            this.Load += new System.EventHandler(this.OnLoad);
            this.Shown += new System.EventHandler(this.OnShown);
            this.Activated += new System.EventHandler(this.OnActivated);
            this.ResizeEnd += new System.EventHandler(this.OnResizeEnd);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.OnClosing);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.HandleFormClosing);
            this.Closed += new System.EventHandler(this.OnClosed);
            this.Disposed += new System.EventHandler(this.OnDisposed);
            this.treeContextMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.filesDataGridView)).EndInit();
            this.mainTabControl.ResumeLayout(false);
            this.mainTabControl.PerformLayout();
            this.footerPanel.ResumeLayout(false);
            this.footerPanel.PerformLayout();
            this.convertTabPage.ResumeLayout(false);
            this.convertTabPage.PerformLayout();
            this.optionsTabPage.ResumeLayout(false);
            this.optionsTabPage.PerformLayout();
            this.helpTabPage.ResumeLayout(false);
            this.helpTabPage.PerformLayout();
            this.aboutTabPage.ResumeLayout(false);
            this.aboutTabPage.PerformLayout();
            this.filesTabPage.ResumeLayout(false);
            this.filesTabPage.PerformLayout();
            this.stepPanel.ResumeLayout(false);
            this.stepPanel.PerformLayout();
            this.headerPanel.ResumeLayout(false);
            this.headerPanel.PerformLayout();
            this.introPanel.ResumeLayout(false);
            this.introPanel.PerformLayout();
            this.step1Panel.ResumeLayout(false);
            this.step1Panel.PerformLayout();
            this.step2Panel.ResumeLayout(false);
            this.step2Panel.PerformLayout();
            this.step3Panel.ResumeLayout(false);
            this.step3Panel.PerformLayout();
            this.sourceGroupBox.ResumeLayout(false);
            this.sourceGroupBox.PerformLayout();
            this.folderPanel.ResumeLayout(false);
            this.folderPanel.PerformLayout();
            this.loadingGroup.ResumeLayout(false);
            this.loadingGroup.PerformLayout();
            this.outputPanel.ResumeLayout(false);
            this.outputPanel.PerformLayout();
            this.loginPanel.ResumeLayout(false);
            this.loginPanel.PerformLayout();
            this.formatOptionsPanel.ResumeLayout(false);
            this.formatOptionsPanel.PerformLayout();
            this.gb_Attachments.ResumeLayout(false);
            this.gb_Attachments.PerformLayout();
            this.gb_ImageSelect.ResumeLayout(false);
            this.gb_ImageSelect.PerformLayout();
            this.gb_MsgOptions.ResumeLayout(false);
            this.gb_MsgOptions.PerformLayout();
            this.namingGroupBox.ResumeLayout(false);
            this.namingGroupBox.PerformLayout();
            this.filterPanel.ResumeLayout(false);
            this.filterPanel.PerformLayout();
            this.addressGroupBox.ResumeLayout(false);
            this.addressGroupBox.PerformLayout();
            this.addressFlowPanel.ResumeLayout(false);
            this.addressFlowPanel.PerformLayout();
            this.moreOptionsScrollPanel.ResumeLayout(false);
            this.moreOptionsScrollPanel.PerformLayout();
            this.moreOptionsPanel.ResumeLayout(false);
            this.moreOptionsPanel.PerformLayout();
            this.pnlPlstType.ResumeLayout(false);
            this.pnlPlstType.PerformLayout();
            this.pnlDtType.ResumeLayout(false);
            this.pnlDtType.PerformLayout();
            this.unusedControlsPanel.ResumeLayout(false);
            this.unusedControlsPanel.PerformLayout();
            this.filesPanel.ResumeLayout(false);
            this.filesPanel.PerformLayout();
            this.filesGroupBox.ResumeLayout(false);
            this.filesGroupBox.PerformLayout();
            this.filesButtonPanel.ResumeLayout(false);
            this.filesButtonPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
