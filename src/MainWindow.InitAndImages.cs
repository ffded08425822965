/*
 * Sets up the window's starting naming and output choices, builds a file name for each message,
 * and runs a batch conversion over srcMsgFiles. ApplyInit fixes the log base name, resets the
 * pattern and format selections, points the output path at a timestamped folder under the desktop
 * and trims the format list by license. GetFileName turns a message's subject, sender and send
 * time into a name, using the shared namingPattern field that ApplyInit resets to 0.
 * ConvertToImages walks srcMsgFiles in order, rebuilds each file's folder levels under the output
 * path and hands every file to ReadFolderStructure. It ends by showing a summary and opening the
 * log and the output folder. Errors are caught at several levels, so most of them skip a step or a
 * file rather than end the run.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.Win32;

using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;
using Aspose.Email;
using Aspose.Email.Mime;
using System.Collections.Generic;


using Google.Apis.Gmail.v1.Data;

namespace MSGConverter
{
    public partial class MainWindow : System.Windows.Forms.Form
    {
        #region ContainsPreviousInitCode
        /// <summary>
        /// Always returns true, because the only return comes after the try block and the empty
        /// catch swallows any error. An exception part way through leaves every later step undone,
        /// including the license trimming.
        /// </summary>
        private bool ApplyInit()
        {
            try
            {
                // Default log base name. It is replaced only when naming is on, cbOmit is checked
                // and the text box is not empty.
                customFileName = "MSGConverter_Logs";

                if (namingCheckBox.Checked)
                {
                    if (cbOmit.Checked)
                    {
                        if (namingTextBox.Text.Length > 0)
                        {
                            customFileName = namingTextBox.Text;
                        }
                    }
                }

                // Both the combo box and the namingPattern field go back to 0, so GetFileName
                // starts with the source-file-name pattern.
                namingPatternComboBox.SelectedIndex = 0;
                namingPattern = 0;
                c1babdef7deb173cffc2e14b299f09ee0.SelectedIndex = 0;
                formatComboBox.SelectedIndex = 0;
                selectedOutputIndex = 0;

                c1babdef7deb173cffc2e14b299f09ee0.Enabled = false;
                // The dialog's starting folder is read here, before the path is extended below.
                // The dialog therefore stays at the desktop while the text box gets the run
                // subfolder.
                outputPathTextBox.Text = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                saveFileDialog.InitialDirectory = outputPathTextBox.Text;

                exportName = "Export";


                string strFormattedDT;
                DateTime dtgFileName = System.DateTime.Now;
                // The timestamp is year, month and day, then an underscore, then 24-hour hours,
                // minutes and seconds, so default names sort in time order.
                strFormattedDT = dtgFileName.ToString("yyyyMMdd_HHmmss");
                string strFileName = string.Empty;
                // Only the default name gets the timestamp, and a custom name is used as typed. A
                // custom name typed exactly as MSGConverter_Logs therefore also gets a timestamp.
                if(customFileName != "MSGConverter_Logs")
                    strFileName = customFileName;
                else strFileName = customFileName + "." + strFormattedDT;

                saveFileDialog.FileName = strFileName;
                // The text becomes desktop, then name, then Export. For example, a desktop at
                // D:\Desk and a custom name Run1 give D:\Desk\Run1\Export. The Export segment is a
                // literal here, not exportName.
                outputPathTextBox.Text = outputPathTextBox.Text + "\\" + strFileName + "\\Export";


                // Each RemoveAt shifts the later entries down one place, so repeated removal at
                // one index deletes a block of consecutive entries. A Pro license without
                // Enterprise loses seven entries from index 31, and no Pro license loses seventeen
                // from index 21. Pro together with Enterprise leaves the list whole.
                if ((isProLicense) && (!isEnterpriseLicense))
                {
                    formatComboBox.Items.RemoveAt(31);
                    formatComboBox.Items.RemoveAt(31);
                    formatComboBox.Items.RemoveAt(31);
                    formatComboBox.Items.RemoveAt(31);
                    formatComboBox.Items.RemoveAt(31);
                    formatComboBox.Items.RemoveAt(31);
                    formatComboBox.Items.RemoveAt(31);
                }
                else if (!isProLicense)
                    {
                    formatComboBox.Items.RemoveAt(21);
                    formatComboBox.Items.RemoveAt(21);
                    formatComboBox.Items.RemoveAt(21);
                    formatComboBox.Items.RemoveAt(21);
                    formatComboBox.Items.RemoveAt(21);
                    formatComboBox.Items.RemoveAt(21);
                    formatComboBox.Items.RemoveAt(21);
                    formatComboBox.Items.RemoveAt(21);
                    formatComboBox.Items.RemoveAt(21);
                    formatComboBox.Items.RemoveAt(21);
                    formatComboBox.Items.RemoveAt(21);
                    formatComboBox.Items.RemoveAt(21);
                    formatComboBox.Items.RemoveAt(21);
                    formatComboBox.Items.RemoveAt(21);
                    formatComboBox.Items.RemoveAt(21);
                    formatComboBox.Items.RemoveAt(21);
                    formatComboBox.Items.RemoveAt(21);
                }
                

            }
            catch
            {
                
            }
            return true;
        }
        #endregion ContainsPreviousInitCode

        /// <summary>
        /// Builds a name, without extension, for one message from the pattern in namingPattern.
        /// oMailMessage supplies the subject, the sender and a fallback date, and oMapiMessage
        /// supplies the send time. strCompleteFileName is used only by pattern 0 and MsgCount only
        /// by pattern 10. Parts that cannot be read stay empty, so a name can hold bare separators
        /// such as a leading dot.
        /// </summary>
        private string GetFileName(MapiMessage oMapiMessage, MailMessage oMailMessage, int MsgCount, string strCompleteFileName)
        {
            string strFileName = string.Empty;
            string strSubject = string.Empty;

            string strFrom = string.Empty;

            string strDay = string.Empty;
            string strMonth = string.Empty;
            string strYear1 = string.Empty;

            string strHour = string.Empty;
            string strMin = string.Empty;
            string strSec = string.Empty;


            //Processing Subject
            try
            {
                // If reading the subject throws, the catch leaves strSubject empty. Characters not
                // allowed in Windows file names, plus tab, newline and carriage return, become
                // underscores, so a subject of RE: a/b gives RE_ a_b.
                if (oMailMessage.Subject.ToString().Length > 0)
                {
                    strSubject = oMailMessage.Subject.ToString();
                    strSubject = strSubject.Trim();
                    strSubject = strSubject.Replace(@":", "_");
                    strSubject = strSubject.Replace(@"*", "_");
                    strSubject = strSubject.Replace(@"?", "_");
                    strSubject = strSubject.Replace(@">", "_");
                    strSubject = strSubject.Replace(@"<", "_");
                    strSubject = strSubject.Replace(@"|", "_");
                    strSubject = strSubject.Replace(@"""", "_");
                    strSubject = strSubject.Replace(@"\", "_");
                    strSubject = strSubject.Replace("/", "_");
                    strSubject = strSubject.Replace(@"	", "_");
                    strSubject = strSubject.Replace("\n", "_");
                    strSubject = strSubject.Replace("\r", "_");
                    
                }
            }
            catch
            {
            }
            
            //Processing From
            try
            {
                // Same cleanup as for the subject, except that carriage return is left as it is.
                // The sender is used in its text form.
                if (oMailMessage.From.ToString().Length > 0)
                {
                    strFrom = oMailMessage.From.ToString();

                    strFrom = strFrom.Trim();
                    strFrom = strFrom.Replace(@":", "_");
                    strFrom = strFrom.Replace(@"*", "_");
                    strFrom = strFrom.Replace(@"?", "_");
                    strFrom = strFrom.Replace(@">", "_");
                    strFrom = strFrom.Replace(@"<", "_");
                    strFrom = strFrom.Replace(@"|", "_");
                    strFrom = strFrom.Replace(@"""", "_");
                    strFrom = strFrom.Replace(@"\", "_");
                    strFrom = strFrom.Replace(@"/", "_");
                    strFrom = strFrom.Replace(@"	", "_");
                    strFrom = strFrom.Replace("\n", "_");
                }
            }
            catch
            {
            }

            try
            {
                // Each send-time part is zero padded to two digits, so day 5 becomes 05, and the
                // year is kept as is. If any read from oMapiMessage throws, the catch rebuilds
                // every part from oMailMessage.Date instead.
                strDay = oMapiMessage.ClientSubmitTime.Day.ToString();
                strMonth = oMapiMessage.ClientSubmitTime.Month.ToString();
                if (strDay.Length == 1)
                    strDay = "0" + strDay;
                if (strMonth.Length == 1)
                    strMonth = "0" + strMonth;

                strYear1 = oMapiMessage.ClientSubmitTime.Year.ToString();

                strHour = oMapiMessage.ClientSubmitTime.Hour.ToString();
                if (strHour.Length == 1)
                    strHour = "0" + strHour;

                strMin = oMapiMessage.ClientSubmitTime.Minute.ToString();
                if (strMin.Length == 1)
                    strMin = "0" + strMin;

                strSec = oMapiMessage.ClientSubmitTime.Second.ToString();
                if (strSec.Length == 1)
                    strSec = "0" + strSec;


            }
            catch
            {
                // This fallback has no try of its own, so an exception here leaves GetFileName.
                strDay = oMailMessage.Date.Day.ToString();
                strMonth = oMailMessage.Date.Month.ToString();
                if (strDay.Length == 1)
                    strDay = "0" + strDay;
                if (strMonth.Length == 1)
                    strMonth = "0" + strMonth;

                strYear1 = oMailMessage.Date.Year.ToString();


                strHour = oMailMessage.Date.Hour.ToString();
                if (strHour.Length == 1)
                    strHour = "0" + strHour;

                strMin = oMailMessage.Date.Minute.ToString();
                if (strMin.Length == 1)
                    strMin = "0" + strMin;

                strSec = oMailMessage.Date.Second.ToString();
                if (strSec.Length == 1)
                    strSec = "0" + strSec;



            }



            // Each value of namingPattern selects one naming pattern. Any
            // value outside 0 to 10 returns an empty string.
            if (namingPattern == 0)
            {
                string strTempFileName = string.Empty;
            

                // Pattern 0 keeps the source file's own name: the text after the last backslash,
                // cut at the last dot. C:\Mail\a.b.msg gives a.b, and a path with no backslash
                // leaves the name empty.
                int iIndex = strCompleteFileName.LastIndexOf('\\');
                if (iIndex != -1)
                {
                    strTempFileName = strCompleteFileName.Substring(iIndex + 1);
                    int iDotIndex = strTempFileName.ToString().LastIndexOf('.');
                    if (iDotIndex != -1)
                        strTempFileName = strTempFileName.ToString().Substring(0, iDotIndex);
                }

                strFileName = strTempFileName;
            }
            else
            if (namingPattern == 1)
            {          
                    // Pattern 1 gives subject.DD-MM-YYYY.
                    strFileName = strSubject + "." + strDay + @"-" + strMonth + @"-" + strYear1;
            }
            else
            if (namingPattern == 2)
            {
                // Patterns 2 and 3 differ only in date order, year first against day first.
                strFileName = strFrom + "." + strSubject + "." + strYear1 + @"-" + strMonth + @"-" + strDay;
            }
            else
            if (namingPattern == 3)
            {
                strFileName = strFrom + "." + strSubject + "." + strDay + @"-" + strMonth + @"-" + strYear1;
            }
            else
            if (namingPattern == 4)
            {
                strFileName = strDay + @"-" + strMonth + @"-" + strYear1 + "." + strFrom + "." + strSubject;
            }
            else
            if (namingPattern == 5)
            {
                // Pattern 5 is the only one with seconds: YYYY-MM-DD.hh.mm.ss.sender.subject.
                strFileName = strYear1 + @"-" + strMonth + @"-" + strDay + "." + strHour + "." + strMin + "." + strSec + "." + strFrom + "." + strSubject;
            }
            else
            if (namingPattern == 6)
            {
                // Patterns 6 and 7 join hour and minute with no separator, as in YYYY-MM-DD-hhmm.
                strFileName = strYear1 + @"-" + strMonth + @"-" + strDay + @"-" + strHour + strMin;
            }
            else
            if (namingPattern == 7)
            {
                strFileName = strFrom + "." + strYear1 + @"-" + strMonth + @"-" + strDay + @"-" + strHour + strMin;
            }
            else
            if (namingPattern == 8)
            {
                // Pattern 8 puts the month first and the subject before the sender.
                strFileName = strMonth + @"-" + strDay + @"-" + strYear1 + "." + strSubject + "." + strFrom;
            }
            else
            if (namingPattern == 9)
            {
                strFileName = strYear1 + @"-" + strMonth + @"-" + strDay + "." + strFrom + "." + strSubject;
            }
            else
                if (namingPattern == 10)
            {
                // Pattern 10 ignores the message and uses the caller's counter as the whole name.
                strFileName = MsgCount.ToString();
                
            }


            return strFileName;
        }

        /// <summary>
        /// Processes srcMsgFiles one by one, builds a destination folder for each file and passes
        /// it to ReadFolderStructure. An error in one file is logged through LogFailure and the
        /// loop moves on to the next file. isCancelled is read before each file, and the method
        /// ends with the summary and the explorer windows.
        /// </summary>
        private void ConvertToImages()
        {
            try
            {
                // iLength is the length of the source root and marks where each file's relative
                // path begins.
                int iLength = strSourceDirectory.Length;
                string sParent = string.Empty;
                int iFolderCount = 0;
                string strSummary;
                string strOutputFolder;
                string strLogFilePath;

                for(int iFileCount=0; iFileCount < srcMsgFiles.Count; iFileCount++)
                {
                    try
                    {
                        
                        if(isCancelled==true)
                        {
                            break;
                        }

                        try
                        {
                            // The source directory is worked out from each file only when
                            // rootPrefix is empty. Otherwise the
                            // strSourceDirectory already set is kept for every file.
                            if (rootPrefix.Length == 0)
                            {
                                // Searching from index 3 skips a drive prefix such as C:\, so the
                                // root is the drive plus the first folder: C:\Mail\Sub\x.msg gives
                                // C:\Mail. A file directly under the drive gets C:\ as its root.
                                int iSeparatorIndex = srcMsgFiles[iFileCount].ToString().IndexOf("\\", 3);
                                if (iSeparatorIndex != -1)
                                {
                                    strSourceDirectory = srcMsgFiles[iFileCount].ToString().Substring(0, iSeparatorIndex);
                                    iLength = strSourceDirectory.Length;
                                }
                                else
                                {
                                    strSourceDirectory = srcMsgFiles[iFileCount].ToString().Substring(0, 3);
                                    iLength = strSourceDirectory.Length;
                                }
                            }
                        }
                        catch
                        {

                        }

                        int iIndex = srcMsgFiles[iFileCount].ToString().LastIndexOf('\\');
                        if (iIndex != -1)
                        {
                            // currentFolderPath holds the file's folder. A longer folder is cut to
                            // its last 40 characters behind three dots, so the value is at most 43
                            // characters.
                            currentFolderPath = srcMsgFiles[iFileCount].ToString().Substring(0, iIndex);
                            string strShortPath = currentFolderPath;

                            if (strShortPath.Length > 40)
                            {
                                strShortPath = strShortPath.Remove(0, strShortPath.Length - 40);
                                strShortPath = "..." + strShortPath;
                            }

                            currentFolderPath = strShortPath;
                        }

                        string strDestinationFolder = string.Empty;
                        iIndex = strSourceDirectory.ToString().LastIndexOf('\\');
                        if (iIndex != -1)
                        {
                            // The root's last folder name becomes the first level under the output
                            // path, so root C:\Mail maps to output\Mail. A root of C:\ has nothing
                            // after its backslash and gives the output path with a trailing
                            // backslash.
                            strDestinationFolder = strSourceDirectory.ToString().Substring(iIndex + 1);

                            try
                            {
                                strDestinationFolder = outputPathTextBox.Text + "\\" + strDestinationFolder;
                                if (!Directory.Exists(strDestinationFolder))
                                    Directory.CreateDirectory(strDestinationFolder);
                            }
                            catch (Exception ex)
                            {
                                // If the folder cannot be created, the file is logged as failed
                                // and skipped.
                                LogFailure(srcMsgFiles[iFileCount].ToString(), ex);
                                continue;
                            }
                        }
                        else
                            strDestinationFolder = outputPathTextBox.Text;

                        // A drive root of length 3 already ends with its backslash. Lowering
                        // iLength to 2 keeps the relative path from losing its first character:
                        // for C:\x\y.msg it then starts at index 3 and gives x\y.msg.
                        if (iLength == 3)
                            iLength = 2;

                        if (iLength + 1 < srcMsgFiles[iFileCount].ToString().Length)
                        {
                            // With root C:\Mail and file C:\Mail\Sub\Deep\x.msg, the relative path
                            // is Sub\Deep\x.msg. The loop appends and creates Sub, then Deep, and
                            // stops when only x.msg is left with no backslash. The loop runs only
                            // when the root contains a backslash.
                            string strRelativePath = srcMsgFiles[iFileCount].ToString().Substring(iLength + 1);
                            iIndex = strSourceDirectory.ToString().LastIndexOf('\\');
                            while (iIndex != -1)
                            {
                                iIndex = strRelativePath.IndexOf('\\');
                                if (iIndex != -1)
                                {
                                    strDestinationFolder = strDestinationFolder + "\\" + strRelativePath.Substring(0, iIndex);
                                    if (!Directory.Exists(strDestinationFolder))
                                        Directory.CreateDirectory(strDestinationFolder);
                                    strRelativePath = strRelativePath.Remove(0, iIndex + 1);
                                }
                            }
                        }

                        string strParent = string.Empty;
                        int iIndexOfSlash = srcMsgFiles[iFileCount].ToString().LastIndexOf('\\');
                        if (iIndexOfSlash != -1)
                        {
                            strParent = srcMsgFiles[iFileCount].ToString().Substring(0, iIndexOfSlash);
                            // The counter goes up while files come from the same parent folder as
                            // the previous file, and goes back to 1 when the parent changes. It
                            // only counts per folder correctly if srcMsgFiles is grouped by
                            // folder.
                            if (strParent == sParent || sParent.Length == 0)
                                iFolderCount = iFolderCount + 1;
                            else
                                iFolderCount = 1;
                            // sParent is kept for the next file. A path with no backslash instead
                            // gets its zero-based position in srcMsgFiles as the count.
                            sParent = strParent;
                        }
                        else
                            iFolderCount = iFileCount;

                        // Each file goes to ReadFolderStructure with its per-folder counter, the
                        // folder just built and its full source path; the other arguments are
                        // empty or null.
                        ReadFolderStructure(iFolderCount, 25, null, strDestinationFolder, srcMsgFiles[iFileCount].ToString(), string.Empty, null, null, null, null);
                    }
                    catch (Exception ex)
                    {
                        // Any other error in this file is logged and the loop goes on, so one bad
                        // file does not end the batch.
                        LogFailure(srcMsgFiles[iFileCount].ToString(), ex);
                    }
                }

                // The same flag that ended the loop decides whether the summary reports a stop or
                // a completion. The folders or files that failed are counted in it, and the log
                // names them.
                if (isCancelled)
                    strSummary = "Conversion was stopped.";
                else if (failedFiles > 0)
                    strSummary = "Conversion completed with errors.";
                else
                    strSummary = "Conversion completed successfully.";

                // The output path is trimmed for display and logging, while strOutputFolder below
                // keeps the untrimmed text.
                strSummary = strSummary + "\nOutput folder: " + outputPathTextBox.Text.Trim();

                try
                {
                    // Logging errors are ignored, so they cannot stop the summary from being
                    // shown.
                    LogText("Output folder: " + outputPathTextBox.Text.Trim());
                    
                    if(isCancelled)
                        LogText("Status: Stopped");
                    else
                        LogText("Status: Completed");
                    
                }
                catch
                {
                }

                strOutputFolder = outputPathTextBox.Text;

                // ResetUi runs before the message box, which blocks until the user closes
                // it. The log and the output folder only open after that.
                ResetUi();
                // The summary passes through WithFailures before it is displayed.
                MainWindow.TopMostMessageBox.Show(WithFailures(strSummary), windowTitle);

                if (isDemoVersion)
                {
                    // Demo builds show a second notice after the summary.
                    strSummary = "File conversion finished.";
                    MainWindow.TopMostMessageBox.Show(strSummary, windowTitle);
                }

                // The run's log is opened only if it exists, so a run that logged nothing opens
                // just the output folder.
                strLogFilePath = reportFolder + "ASPOSE_LOG.txt";
                // reportFolder is joined to the file name with no separator, so it must end with
                // one for the log to be found.
                if (File.Exists(strLogFilePath))
                    Process.Start("explorer.exe", "\"" + strLogFilePath + "\"");

                // strOutputFolder was copied from the output path text before the dialogs, so
                // this opens the folder the run wrote to.
                if (Directory.Exists(strOutputFolder))
                    Process.Start("explorer.exe", "\"" + strOutputFolder + "\"");
            }
            catch (Exception ex)
            {
                // Errors outside the per-file handlers, such as from ResetUi or the dialogs, only
                // show their message here, and the explorer windows are then not opened.
                MessageBox.Show(ex.Message);
            }
        }
    }
}
