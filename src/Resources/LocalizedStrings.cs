namespace MSGConverter
{
    /// <summary>
    /// Named texts of ReadFolderStructure (MainWindow.ReadFolderStructure.cs): file extensions and
    /// names, path separators, folder names, the HTML header table, CSV headers, server error texts
    /// and log lines.
    /// </summary>
    public static class LocalizedStrings
    {
        // Path separators. Paths on disk use the backslash; IMAP folders and Gmail labels use
        // the slash, or the period when the server needs the alternate form.
        public static readonly string strSegmentPathSeparator = "\\";
        public static readonly string strSegmentPathSeparator_Database = "\\";
        public static readonly string strPathSeparator = "/";
        public static readonly string strPathSeparator_Alternate = ".";
        public static readonly string strPathSeparator_NewFolder = "\\";
        public static readonly string strUnderscore = "_";
        public static readonly string strSemicolon = ";";
        public static readonly string strColon = ": ";
        public static readonly string strSizeSeparator = "-";
        public static readonly string strAttachmentDelimiter = "; ";
        public static readonly string strLessThan = "<";
        public static readonly string strGreaterThan = ">";

        // Characters removed from an IMAP folder name that the server refuses.
        public static readonly string strReservedChar_Comma = ",";
        public static readonly string strReservedChar_Colon = ":";
        public static readonly string strReservedChar_DoubleQuote = "\"";

        // Extensions, appended to the file names.
        public static readonly string strMask_MSG = "*.msg";
        public static readonly string strExt_Msg = ".msg";
        public static readonly string strExt_MSG_Dot_LowerCase = ".msg";
        public static readonly string strExt_EML = ".eml";
        public static readonly string strExt_EMLX_Suffix = "x";
        public static readonly string strExt_EML_Temp = "temp.eml";
        public static readonly string strExt_SizedEml = ".eml";
        public static readonly string strExt_HTML = ".html";
        public static readonly string strExt_MHTML = ".mht";
        public static readonly string strExt_PDF = ".pdf";
        public static readonly string strExt_RTF = ".rtf";
        public static readonly string strExt_DOC = ".doc";
        public static readonly string strExt_TXT = ".txt";
        public static readonly string strExt_VCF = ".vcf";
        public static readonly string strExt_CSV = ".csv";
        public static readonly string strExt_JPG = ".jpg";
        public static readonly string strExt_GIF = ".gif";
        public static readonly string strExt_TIF = ".tif";
        public static readonly string strExt_BMP = ".bmp";
        public static readonly string strExt_PNG = ".png";
        public static readonly string strExt_Print = ".tiff";
        public static readonly string strExt_Log = ".log";
        // The mbox file of a folder (MBOX output and the package's message.io).
        public static readonly string strExt_OPIM = ".mbox";
        // One message of the OPIM output.
        public static readonly string strExt_Opim = ".opim";

        // File and folder names. The ones that start with a backslash are appended to a folder
        // path directly.
        public static readonly string strMailbox_Image = "\\image_";
        public static readonly string strMailbox_Data = "\\Data";
        public static readonly string strMailbox_Opim = "message_";
        public static readonly string strHTMLFilePath = "\\Attachments";
        public static readonly string strPdfAttachmentSaveFilename = "temp_message";
        public static readonly string strPdfLastSaveFilename = "temp_final";
        public static readonly string strContact_Prefix = "Contact_";
        public static readonly string strContacts_AllFileName = "Contacts";
        public static readonly string strMessages_FileName = "Messages";

        // Source folder names and the Gmail labels (API) or Gmail IMAP folders they go to.
        public static readonly string strGmail_Inbox = "Inbox";
        public static readonly string strGmail_Inbox_Google = "INBOX";
        public static readonly string strGmail_Sent = "Sent Items";
        public static readonly string strGmail_Sent_Google = "SENT";
        public static readonly string strGmail_Deleted = "Deleted Messages";
        public static readonly string strGmail_DeletedItems = "Deleted Items";
        public static readonly string strGmail_DeletedItems_Google = "TRASH";
        public static readonly string strGmail_Spam = "Junk E-mail";
        public static readonly string strGmail_Spam_Google = "SPAM";
        public static readonly string strGmail_Spam_Imap = "[Gmail]/Spam";
        public static readonly string strGmail_Trash = "Deleted Items";
        public static readonly string strGmail_Trash_Imap = "[Gmail]/Trash";

        // Message classes.
        public static readonly string strIPM_Contact = "IPM.Contact";
        public static readonly string strContact = "IPM.Contact";
        public static readonly string strCalendar = "IPM.Appointment";

        // Parts of server error messages.
        public static readonly string strExc_PathRelative = "relative";
        public static readonly string strExc_Message_IllegalDelimiter = "Invalid mailbox name";
        public static readonly string strExc_Message_NoDelimiter = "hierarchy";
        public static readonly string strExc_ConnectToSecurely = "secure";
        public static readonly string strExc_Google_FailCommunication = "Failed to communicate";
        public static readonly string strExc_Google_InvalidMailFileFormat = "Invalid mail file format";

        // HTML page with the header table. Each header line is one table row, closed by
        // strLineEnd; the message's own HTML follows, then strHTMLFileTail.
        private const string HeaderRow = "<table><tr><td style=\"width:100px;vertical-align:top\"><b>";
        private const string HeaderValue = "</b></td><td>";

        public static readonly string strDateBegin =
            "<html>\r\n<head>\r\n<meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\">\r\n<title>";
        public static readonly string strDateBegin_Word =
            "<html xmlns:o=\"urn:schemas-microsoft-com:office:office\" xmlns:w=\"urn:schemas-microsoft-com:office:word\" xmlns=\"http://www.w3.org/TR/REC-html40\">\r\n" +
            "<head>\r\n<meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\">\r\n<title>";
        public static readonly string strMailed = "E-mail message";
        public static readonly string strDateFinish = "</title>\r\n</head>\r\n<body>\r\n";
        public static readonly string strLine = HeaderRow + "Date:" + HeaderValue;
        public static readonly string strFrom = HeaderRow + "From:" + HeaderValue;
        public static readonly string strTo = HeaderRow + "To:" + HeaderValue;
        public static readonly string strCC = HeaderRow + "Cc:" + HeaderValue;
        public static readonly string strBcc = HeaderRow + "Bcc:" + HeaderValue;
        public static readonly string strSubject = HeaderRow + "Subject:" + HeaderValue;
        public static readonly string strAttachments = HeaderRow + "Attachments:" + HeaderValue;
        public static readonly string strLineEnd = "</td></tr></table>\r\n";
        // Line break: ends the header table part of the page, and separates the records of the
        // CSV, list and combined vCard files.
        public static readonly string strTableBeginningFinal = "\r\n";
        public static readonly string strHTMLFileTail = "\r\n</body>\r\n</html>\r\n";

        // A byte order mark left inside the joined text is removed.
        public static readonly string strHtml_Find = "\uFEFF";
        public static readonly string strHtml_Replace = "";
        public static readonly string strVcf_Find = "\uFEFF";
        public static readonly string strVcf_Replace = "";

        // MBOX: a body line that starts with "From " is quoted.
        public static readonly string strBody_FromLine = "\nFrom ";
        public static readonly string strBody_FromLine_Quoted = "\n>From ";

        // CSV headers, written without a line end: each record is appended after
        // strTableBeginningFinal.
        public static readonly string strCsvHeader_Contacts = "Name,E-mail Address,Company,Job Title,Business Phone,Home Phone,Mobile Phone";
        public static readonly string strCsvHeader_Messages = "E-mail Addresses";
        public static readonly string strCsvHeader_List = "Message ID,Date,From,To,Subject,Folder";

        // Demo watermark on PDF pages.
        public static readonly string strTxtFont = "DEMO VERSION";

        // Status texts of the retry rounds.
        public static readonly string strMailbox_Round = "Round ";
        public static readonly string strMailbox_Of6_LeftBracket = " of 6";
        public static readonly string strMailbox_Repeat = "Retrying message ";
        public static readonly string strMailbox_Of6_MiddleString = " (round ";
        public static readonly string strMailbox_Of6_RightBracket = " of 6)";

        public static readonly string strTryAgainMessage = "The message could not be uploaded.\nAbort stops the conversion, Retry tries the message again, Ignore skips it.";

        // Log lines.
        public static readonly string strLogFailed = "Failed to convert: ";
        public static readonly string strLogCompletedFolder = "Folder completed: ";
        public static readonly string strLogCreated = "Messages converted";
        public static readonly string strLogCreated_List = "Messages listed";
    }
}
