using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Aspose.Email;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;

namespace MSGConverter
{
    /// <summary>
    /// The state and helpers that the conversion workers share: the chosen list entry, the run's
    /// paths and names, the log, and the per-message helpers that ReadFolderStructure calls.
    /// </summary>
    public partial class MainWindow : Form
    {
        // index 0 to 37 of the output list (formatComboBox)
        private int selectedOutputIndex = 0;
        // the running conversion
        private Thread worker;
        private bool bVariablesShouldTerminate_Global = false;
        private bool blnGaveMemoryWarning = false;
        private int errorCount = 0;

        // the source folder the user chose; empty means each file's own root is used
        private string rootPrefix = string.Empty;
        // the shortened folder of the file being converted, for the status line
        private string currentFolderPath = string.Empty;
        // file-list mode (true) or folder mode (false) of the source tree
        private bool sourceIsDefault = false;
        private bool isCancelRequested = false;
        private TreeNode lastAddedNode;
        private TreeNode rootNode;
        private string selectedNodePath = string.Empty;

        // the run's log folder and names
        private string reportFolder = Path.GetTempPath();
        // the folders or files of the current run that could not be converted (LogFailure)
        private int failedFiles = 0;
        private string strStartTime = string.Empty;
        private string strReportFile = string.Empty;
        private string strDesktopFolder = string.Empty;
        // entries 0 and 23 write one file, the others a folder
        private string strOutputType { get { return (selectedOutputIndex == 0 || selectedOutputIndex == 23) ? "File" : "Folder"; } }
        private string strFilenameBase = "ASPOSE_MBOX_";
        private string strSaveAS_txtbx = "saveAs...";
        private string strErrorMsg = string.Empty;
        private string strExportRoot = string.Empty;
        private string strExportPath = string.Empty;
        private bool isJetDirExists = false;
        private string customFileName = "MSGConverter_Logs";
        private string exportName = string.Empty;
        private string outputFolderName = "MSGConverter";
        private string outputPrefix = "MSGConverter";
        private string converkit = string.Empty;
        private string m_strCurrentDirectory = string.Empty;
        private bool m_bStoreCompressed = false;
        private string strTempPath = Path.GetTempPath();
        private int tempDirIndex = 0;

        // GetFileName: naming pattern 0 to 10; GetOutputExtension: naming option 1 to 8
        private int namingPattern = 0;
        private int namingOption = 0;

        // ReadFolderStructure's per-folder list of message ids and its switches
        private ArrayList arlMessageID = new ArrayList();

        // the program that opens the log
        private const string LOG_OPENER = "xdg-open";
        // arguments of the external Logs.exe check
        private string toolArguments = string.Empty;

        private readonly object logLock = new object();

        /// <summary>
        /// Appends one line to the run's log, ASPOSE_LOG.txt in the log folder.
        /// </summary>
        private void LogText(string strLine)
        {
            try
            {
                lock (logLock)
                {
                    File.AppendAllText(reportFolder + "ASPOSE_LOG.txt", strLine + Environment.NewLine);
                }
            }
            catch { }
        }

        /// <summary>
        /// Writes a folder or file that could not be converted into the run's log, and counts it
        /// for the run's summary.
        /// </summary>
        private void LogFailure(string strPath, Exception ex)
        {
            LogText(strPath + ": " + ex.Message);
            failedFiles++;
        }

        /// <summary>
        /// A run's summary text; when folders or files failed, it adds their count and the log
        /// that names them.
        /// </summary>
        private string WithFailures(string strSummary)
        {
            if (failedFiles == 0)
                return strSummary;
            return strSummary + Environment.NewLine + failedFiles + " folder(s) or file(s) could not be converted. See the log: " + reportFolder + "ASPOSE_LOG.txt";
        }

        /// <summary>
        /// Puts the progress bar back to its start before a run.
        /// </summary>
        private void SetProgress(int index)
        {
            progressBar.Value = 0;
            progressBar.Visible = true;
        }

        /// <summary>
        /// Shows the running message number of the current folder on the status line.
        /// </summary>
        private void UpdateMessageCount(int num)
        {
            SetDetailText(currentFolderPath + " (" + num.ToString() + ")", false);
        }

        /// <summary>
        /// True when the temp folder can be written.
        /// </summary>
        private bool TestTheTempDir()
        {
            try
            {
                string strTest = Path.Combine(tempFolder, Path.GetRandomFileName());
                File.WriteAllText(strTest, string.Empty);
                File.Delete(strTest);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Removes the session's temp folder and ends the program with the given code.
        /// </summary>
        private void ExitApplication(int exitCode)
        {
            try
            {
                if (Directory.Exists(tempFolder))
                    Directory.Delete(tempFolder, true);
            }
            catch { }
            Environment.Exit(exitCode);
        }

        /// <summary>
        /// The message filter: each filter that is switched on must match, the dates inclusive,
        /// the texts as case-insensitive parts of the message's fields. With the exclude box the
        /// matching messages are the ones left out.
        /// </summary>
        private bool Check_DateFilter_Passing_FromAndDate(MapiMessage mapiMessage, string strFrom, DateTime date)
        {
            // The recipients in the "Name <address>" form of strFrom, so a name or an address matches.
            MailMessage mail = mapiMessage.ToMailMessage(new MailConversionOptions());
            bool bMatch = !(dateFilterCheckBox.Checked && (date < startDatePicker.Value.Date || date >= endDatePicker.Value.Date.AddDays(1)))
                && !(optChkSenderFilter.Checked && !ContainsText(mapiMessage.SenderEmailAddress, txtSender.Text))
                && !(fromFilterCheckBox.Checked && !ContainsText(strFrom, fromFilterTextBox.Text))
                && !(toFilterCheckBox.Checked && !ContainsText(mail.To.ToString(), toFilterTextBox.Text))
                && !(ccFilterCheckBox.Checked && !ContainsText(mail.CC.ToString(), txtCc.Text))
                && !(bccFilterCheckBox.Checked && !ContainsText(mail.Bcc.ToString(), txtbcc.Text))
                && !(subjectFilterCheckBox.Checked && !ContainsText(mapiMessage.Subject, subjectFilterTextBox.Text));
            return optChkExcFilter.Checked ? !bMatch : bMatch;
        }

        private static bool ContainsText(string strValue, string strFilter)
        {
            return (strValue ?? string.Empty).IndexOf(strFilter.Trim(), StringComparison.OrdinalIgnoreCase) != -1;
        }

        /// <summary>
        /// One row of the contacts CSV, in the columns of its header.
        /// </summary>
        private string GetContactCsvLine(MapiContact mapiContact)
        {
            return CsvLine(mapiContact.NameInfo.DisplayName, mapiContact.ElectronicAddresses.Email1.EmailAddress,
                mapiContact.ProfessionalInfo.CompanyName, mapiContact.ProfessionalInfo.Title, mapiContact.Telephones.BusinessTelephoneNumber,
                mapiContact.Telephones.HomeTelephoneNumber, mapiContact.Telephones.MobileTelephoneNumber);
        }

        /// <summary>
        /// One line of a folder's message list, in the columns of its header.
        /// </summary>
        private string GetMessageListLine(MapiMessage mapiMessage, MailMessage m, string folderPath)
        {
            return CsvLine(m.MessageId, m.Date.ToString("yyyy-MM-dd HH:mm:ss"), m.From == null ? string.Empty : m.From.ToString(),
                mapiMessage.DisplayTo, m.Subject, folderPath) + Environment.NewLine;
        }

        private static string CsvLine(params string[] values)
        {
            for (int i = 0; i < values.Length; i++)
                values[i] = "\"" + (values[i] ?? string.Empty).Replace("\"", "\"\"") + "\"";
            return string.Join(",", values);
        }

        /// <summary>
        /// Saves one message of an OPIM conversion as a MIME file.
        /// </summary>
        private void SaveOpimMessage(MailMessage m, MapiMessage mapiMessage, string strOpimFilePath, string folderPath)
        {
            m.Save(strOpimFilePath, SaveOptions.DefaultEml);
        }

        /// <summary>
        /// Builds one PST at strPstPath from the message files below strSourceFolder: a PST folder
        /// for every source folder that holds messages.
        /// </summary>
        private void CreatePst(string strSourceFolder, string strPstPath)
        {
            using (PersonalStorage pst = PersonalStorage.Create(strPstPath, FileFormatVersion.Unicode))
            {
                FolderInfo root = pst.RootFolder;
                foreach (string strFile in Directory.GetFiles(strSourceFolder, "*", SearchOption.AllDirectories))
                {
                    if (string.Equals(Path.GetFullPath(strFile), Path.GetFullPath(strPstPath), StringComparison.OrdinalIgnoreCase))
                        continue;
                    try
                    {
                        // Loaded first, so a file that is no message adds no folder.
                        using (MailMessage m = MailMessage.Load(strFile))
                        {
                            string strFolder = Path.GetFileName(Path.GetDirectoryName(strFile));
                            FolderInfo folder = root.GetSubFolder(strFolder) ?? root.AddSubFolder(strFolder);
                            folder.AddMessage(MapiMessage.FromMailMessage(m, MapiConversionOptions.UnicodeFormat));
                        }
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Opens a file, folder or web address in its registered program.
        /// </summary>
        private void OpenURL(string strUrl)
        {
            try
            {
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(strUrl));
            }
            catch { }
        }

        /// <summary>
        /// Checks the filter settings before they are used: a date filter needs its start on or
        /// before its end, a text filter needs a text. Shows what is wrong.
        /// </summary>
        private bool CheckBase64Configuration()
        {
            string strProblem = string.Empty;
            if (dateFilterCheckBox.Checked && startDatePicker.Value.Date > endDatePicker.Value.Date)
                strProblem = "The start date of the filter is after its end date.";
            else if ((optChkSenderFilter.Checked && txtSender.Text.Trim().Length == 0) || (fromFilterCheckBox.Checked && fromFilterTextBox.Text.Trim().Length == 0) ||
                (toFilterCheckBox.Checked && toFilterTextBox.Text.Trim().Length == 0) || (ccFilterCheckBox.Checked && txtCc.Text.Trim().Length == 0) ||
                (bccFilterCheckBox.Checked && txtbcc.Text.Trim().Length == 0) || (subjectFilterCheckBox.Checked && subjectFilterTextBox.Text.Trim().Length == 0))
                strProblem = "A text filter that is switched on has no text.";
            if (strProblem.Length == 0)
                return true;
            MessageBox.Show(strProblem, windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
        }

        /// <summary>
        /// After Logs.exe has run: notes the check in the run's log.
        /// </summary>
        private bool generateLogFile()
        {
            LogText("Logs.exe " + toolArguments);
            return File.Exists(reportFolder + "ASPOSE_LOG.txt");
        }

        /// <summary>
        /// After Logs.exe has run: true when every selected source still exists.
        /// </summary>
        private bool CheckMissing()
        {
            foreach (object oPath in srcMsgFiles)
            {
                if (!File.Exists(oPath.ToString()) && !Directory.Exists(oPath.ToString()))
                {
                    LogText("Missing: " + oPath);
                    return false;
                }
            }
            return true;
        }
    }

    /// <summary>
    /// CRC-32 (IEEE 802.3) of a byte array.
    /// </summary>
    public static class Crc32
    {
        public static uint Calculate(byte[] bytes)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in bytes)
            {
                crc ^= b;
                for (int i = 0; i < 8; i++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return ~crc;
        }
    }

    /// <summary>
    /// The output types that the package and journal routines pass to ReadFolderStructure.
    /// </summary>
    public static class OutputFormat
    {
        public const int Email = 2;
        public const int Journal = 16;
        public const int IO = 22;
    }

    public enum OPIMType { Text, Directory, Info, PkgInfo, MBox }

    /// <summary>
    /// Writes the items of an OPIM package: folders are made, files that are not there yet are
    /// made empty, so that later steps can append to them.
    /// </summary>
    public static class OpimWriter
    {
        public static void WriteOPIM(string strPath, OPIMType type)
        {
            if (type == OPIMType.Directory)
                Directory.CreateDirectory(strPath);
            else if (!File.Exists(strPath))
                File.Create(strPath).Close();
        }
    }
}
