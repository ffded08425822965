/*
 * Moves the conversion wizard forward and, from page 5 on, starts the conversion run instead of
 * changing page. A click that would enter page 3 needs an import path; the page is then cleared
 * and loadWorker scans that path in the background. A click that would enter page 4 turns the
 * checked tree entries into srcMsgFiles and a list of distinct top-level folder names. Later
 * clicks check the naming options, write a log header, build a desktop folder name, and pick a
 * routine by selectedOutputIndex and strOutputType, running it on convertWorker or a new worker
 * thread. Form fields carry all state between clicks, so the pages must be passed in order for the
 * lists to be filled.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace MSGConverter
{
    public partial class MainWindow : Form
    {
        /// <summary>
        /// Advances the wizard one page. The step is always taken as currentStep + 1, so each
        /// check below tests the page being entered, not the page on screen. Pages 3 and 4 validate
        /// and fall through to the increment; page 5 and beyond never advance and always return
        /// after starting work.
        /// </summary>
        private void btnNextCheck_Click(object sender, EventArgs e)
        {
            // The import path must be set before page 3, because entering page 3 starts the
            // background scan of that path into folderTreeView.
            if (currentStep + 1 == 3 && (sourceDirectoryTextBox.Text.Length == 0))
            {
                // The tab caption of the page on screen is set to "Warning" before the box opens,
                // and this method never sets it back.
                mainTabControl.SelectedTab.Text = "Warning";
                string strMsgText = "SubsValuePath is required field.";
                MessageBoxButtons buttons1 = MessageBoxButtons.OK;
                MessageBox.Show(strMsgText, windowTitle, buttons1,
                    MessageBoxIcon.Warning);
                // Returning before the increment at the end keeps currentStep where it was, so the
                // page stays on screen and no scan starts.
                return;
            }
            if (currentStep + 1 == 4)
            {
                // Each string in the list from CrawlTreeView is treated below as a full path that
                // begins with strSourceDirectory.
                List<string> lstSelectedPath = CrawlTreeView(folderTreeView.Nodes);
                // With nothing checked, the move to page 4 is refused and srcMsgFiles and
                // folderNames keep their earlier contents.
                if (lstSelectedPath.Count == 0)
                {
                    string strMsgText = "Please check the *.mbx file(s) to continue.";
                    MessageBoxButtons buttons3 = MessageBoxButtons.OK;
                    MessageBox.Show(strMsgText, windowTitle, buttons3,
                        MessageBoxIcon.Warning);
                    return;
                }
                // Both lists are emptied first, so going back and forward again rebuilds them
                // instead of adding the same paths a second time.
                folderNames.Clear();
                srcMsgFiles.Clear();
                // The prefix is read from the text box again here, so an edit made after page 3
                // changes what is stripped from each path below.
                strSourceDirectory = sourceDirectoryTextBox.Text;
                // ListSelectedPath is given the same list object that CrawlTreeView returned, not
                // a new list.
                ListSelectedPath = lstSelectedPath;
                for (int i = 0; i < lstSelectedPath.Count; i++)
                {
                    // Each checked path is added in tree order before the parsing below, so a
                    // failure inside the try never drops a file from the run.
                    srcMsgFiles.Add(lstSelectedPath[i]);
                    try
                    {
                        string strPath = lstSelectedPath[i];
                        // Removes the source directory and the separators after it. For "C:\in"
                        // and "C:\in\a\b.mbx" this leaves "a\b.mbx", and so it does for "C:\" and
                        // "C:\a\b.mbx". If a checked path is shorter than the directory, Substring
                        // throws and the outer catch skips only that folder entry; the file stays
                        // in srcMsgFiles.
                        strPath = strPath.Substring(strSourceDirectory.Length).TrimStart('\\');
                        // Only the first segment under the source directory is kept. For "a\b.mbx"
                        // iIndex2 is 1 and strPath becomes "a"; for "b.mbx", which has no
                        // separator, the whole file name stays and is listed like a folder.
                        int iIndex2 = strPath.IndexOf('\\');
                        if (iIndex2 != -1)
                        {
                            strPath = strPath.Substring(0, iIndex2);
                        }
                        // folderNames is searched one entry at a time for a name equal to strPath.
                        bool bFound = false;
                        for (int j = 0; j < folderNames.Count; j++)
                        {
                            try
                            {
                                // The existing name must occur at index 0 and have the same
                                // length. Together these mean the strings are equal ignoring case:
                                // "A" matches "a", but "a" does not match "ab".
                                if ((strPath.IndexOf(folderNames[j], 0, strPath.Length,
                                    StringComparison.OrdinalIgnoreCase) == 0) &&
                                    (folderNames[j].Length == strPath.Length))
                                {
                                    bFound = true;
                                    break;
                                }
                            }
                            catch { }
                        }
                        // An empty segment, as for the source directory itself, is never added
                        // as a folder.
                        if (!bFound && strPath.Length > 0)
                        {
                            // folderNames therefore holds distinct top-level names in first-seen
                            // order, each with the casing of its first occurrence.
                            folderNames.Add(strPath);
                        }
                    }
                    catch { }
                }
            }
            else if (currentStep + 1 >= 5)
            {
                // Any exception thrown while starting a run is shown with its full text below, and
                // the method still returns without changing page.
                try
                {            
                    // A run that starts writes this exact text into txtBoxDestPath, so once a run
                    // has begun, any later click only asks this question and starts nothing.
                    if (txtBoxDestPath.Text == "(NONE) - Display in Grid")
                    {
                        // The worker is paused so that it cannot run on while the modal question
                        // is open. Thread.Suspend and Resume act only on a thread that is running.
                        if (worker != null && worker.IsAlive)
                            worker.Suspend();
                        string strMsgText = "Would you like to save your contents to the grid for browsing?  " + "" +
                            "WARNING: This option will require additional memory.  If " +
                            "you have limited memory this may not be an option.  Most modern machines will have no trouble " +
                            "displaying this information in the grid.  Would you like to continue?";
                        MessageBoxButtons buttons = MessageBoxButtons.YesNo;
                        DialogResult result = MessageBox.Show(strMsgText, windowTitle, buttons,
                            MessageBoxIcon.Question);
                        // The answer is stored as true only for Yes. Nothing in this method reads
                        // the flag.
                        if (result == DialogResult.Yes)
                            blnGaveMemoryWarning = true;
                        else
                            blnGaveMemoryWarning = false;

                        // Resume is called under the same IsAlive test as Suspend, so a thread
                        // that was not running is left alone.
                        if (worker != null && worker.IsAlive)
                            worker.Resume();
                        
                    }
                    else
                    {

                        // strSourceDirectory is the value captured on page 4. If page 4 was never
                        // passed, srcMsgFiles is empty and the check below stops here.
                        rootPrefix = strSourceDirectory;
                        // The progress bar's maximum is the file count and is set before the empty
                        // check, so with no files it becomes 0 and the method returns.
                        progressBar.Maximum = srcMsgFiles.Count;
                        if (srcMsgFiles.Count == 0)
                        {
                            string strMsgText = "Please select *.mbx file(s) to proceed.";
                            MessageBoxButtons buttons3 = MessageBoxButtons.OK;
                            MessageBox.Show(strMsgText, windowTitle, buttons3,
                                MessageBoxIcon.Warning);

                            return;
                        }

                        // This default base name is compared against later. Only when it is still
                        // the default does a timestamp get added to the output names.
                        strFilenameBase = "ASPOSE_MBOX_";
                        // Naming checks run only while namingCheckBox is checked. Each checked
                        // option needs its own text box filled, and the first empty one stops the
                        // run with a warning.
                        if (namingCheckBox.Checked)
                        {
                            if (cbDisplayName.Checked)
                            {
                                // cbDisplayName needs domainTextBox to be filled.
                                if (domainTextBox.Text.Length == 0)
                                {
                                    string strMsgText =
                                                  "Auxiliary domain is required field.";
                                    MessageBoxButtons buttons1 = MessageBoxButtons.OK;
                                    MessageBox.Show(strMsgText, windowTitle, buttons1,
                                        MessageBoxIcon.Warning);
                                    return;
                                }
                            }
                            if (cbEmployeeID.Checked)
                            {
                                if (txtBoxEmployeeID.Text.Length == 0)
                                {
                                    string strMsgText =
                                                  "Database Value Field is required field.";
                                    MessageBoxButtons buttons2 = MessageBoxButtons.OK;
                                    MessageBox.Show(strMsgText, windowTitle, buttons2,
                                        MessageBoxIcon.Warning);
                                    return;
                                }
                            }
                            // The first/last option shows the same warning text as the import-path
                            // check, so the text alone does not point to the box that is empty.
                            if (cbFirstLast.Checked)
                            {
                                if (txtBoxFirstName.Text.Length == 0)
                                {
                                    string strMsgText =
                                                  "SubsValuePath is required field.";
                                    MessageBoxButtons buttons3 = MessageBoxButtons.OK;
                                    MessageBox.Show(strMsgText, windowTitle, buttons3,
                                        MessageBoxIcon.Warning);
                                    return;
                                }
                            }
                            // cbEmployeeID, cbLastFirst and cbSAMACC share one warning text. The
                            // order of these checks decides which one stops the run when several
                            // boxes are empty.
                            if (cbLastFirst.Checked)
                            {
                                if (txtBoxLastFirst.Text.Length == 0)
                                {
                                    string strMsgText =
                                                  "Database Value Field is required field.";
                                    MessageBoxButtons buttons4 = MessageBoxButtons.OK;
                                    MessageBox.Show(strMsgText, windowTitle, buttons4,
                                        MessageBoxIcon.Warning);
                                    return;
                                }
                            }
                            if (cbSAMACC.Checked)
                            {
                                if (txtBoxSAMACC.Text.Length == 0)
                                {
                                    string strMsgText =
                                                  "Database Value Field is required field.";
                                    MessageBoxButtons buttons5 = MessageBoxButtons.OK;
                                    MessageBox.Show(strMsgText, windowTitle, buttons5,
                                        MessageBoxIcon.Warning);
                                    return;
                                }
                            }
                            if (cbOmit.Checked)
                            {
                                if (namingTextBox.Text.Length == 0)
                                {
                                    string strMsgText =
                                                  "Value field is a required field.";
                                    MessageBoxButtons buttons6 = MessageBoxButtons.OK;
                                    MessageBox.Show(strMsgText, windowTitle, buttons6,
                                        MessageBoxIcon.Warning);
                                    return;
                                }
                                // Of all the naming options, only cbOmit changes the base name.
                                // The typed value replaces the default, so the desktop folder and
                                // output names built below get no timestamp.
                                strFilenameBase = namingTextBox.Text;
                            }
                        }
                        // The count of failed files is reset for each run that gets past
                        // validation.
                        failedFiles = 0;
                        try
                        {
                            // reportFolder is joined to the log file name by plain concatenation,
                            // so it must end with a separator for this test to find the log. When
                            // the log exists, two empty lines separate this run's entries from
                            // earlier ones.
                            if (File.Exists(reportFolder + "ASPOSE_LOG.txt"))
                            {
                                LogText("");
                                LogText("");
                            }

                            // strStartTime uses month-day-year, then 24-hour time without colons,
                            // so a start at 2:15:02 PM ends in "_141502". Options 26 and 27 reuse
                            // this value to name their export files.
                            strStartTime = DateTime.Now.ToString("MM-dd-yyyy_HHmmss");
                            string strStartLine = "Task started at " + strStartTime;

                            // The start line is framed by dashed lines in the log. Any failure
                            // while logging is swallowed by the catch below and the run goes on.
                            LogText("----------------------------------------");
                            LogText(strStartLine);
                            LogText("----------------------------------------");
                            // selectedOutputIndex is an option index, not a size in MB. The same index
                            // selects the conversion routine below, so the log text and the
                            // dispatch must change together.
                            if (selectedOutputIndex == 0)
                                LogText("Split file into multiple files, no size limit");
                            else if (selectedOutputIndex == 1)
                                LogText("Split file into multiple files, file size limit = 500MB");
                            else if (selectedOutputIndex == 2)
                                LogText("Split file into multiple files, file size limit = 1GB");
                            else if (selectedOutputIndex == 3)
                                LogText("Split file into multiple files, file size limit = 2GB");
                            else if (selectedOutputIndex == 4)
                                LogText("Split file into multiple files, file size limit = 5GB");
                            else if (selectedOutputIndex == 5)
                                LogText("Split file into multiple files, file size limit =10GB");
                            else if (selectedOutputIndex == 6)
                                LogText("Split file into multiple files, file size limit = 20GB");
                            else if (selectedOutputIndex == 7)
                                LogText("Split file into multiple files, file size limit = 30GB");
                            else if (selectedOutputIndex == 8)
                                LogText("Split file into multiple files, file size limit = 35GB");
                            else if (selectedOutputIndex == 9)
                                LogText("Split file into multiple files, file size limit = 40GB");
                            else if (selectedOutputIndex == 10)
                                LogText("Split file into multiple files, file size limit = 45GB");
                            else if (selectedOutputIndex == 11)
                                LogText("Split file into multiple files, file size limit = 50GB");
                            else if (selectedOutputIndex == 12)
                                LogText("Split file into multiple files, file size limit = 60GB");
                            else if (selectedOutputIndex == 13)
                                LogText("Split file into multiple files, file size limit = 100GB");
                            else if (selectedOutputIndex == 14)
                                LogText("Split file into multiple files, file size limit = 150GB");
                            else if (selectedOutputIndex == 15)
                                LogText("Split file into multiple files, file size limit = 200GB");
                            else if (selectedOutputIndex == 16)
                                LogText("Split file into multiple files, file size limit = 250GB");
                            else if (selectedOutputIndex == 17)
                                LogText("Split file into multiple files, file size limit = 300GB");
                            else if (selectedOutputIndex == 18)
                                LogText("Split file into multiple files, file size limit = 350GB");
                            else if (selectedOutputIndex == 19)
                                LogText("Split file into multiple files, file size limit = 400GB");
                            else if (selectedOutputIndex == 20)
                                LogText("Split file into multiple files, file size limit = 500GB");
                            else if (selectedOutputIndex == 21)
                                LogText("Split file into multiple files, file size limit = 600GB");
                            else if (selectedOutputIndex == 22)
                                LogText("Split file into multiple files, file size limit = 700GB");
                            else if (selectedOutputIndex == 23)
                                LogText("Split file into multiple files, file size limit = 800GB");
                            else if (selectedOutputIndex == 24)
                                LogText("Split file into multiple files, file size limit = 850GB");
                            else if (selectedOutputIndex == 25)
                                LogText("Split file into multiple files, file size limit = 900GB");
                            else if (selectedOutputIndex == 26)
                                LogText("Split file into multiple files, file size limit = 950GB");
                            else if (selectedOutputIndex == 27)
                                LogText("Split file into multiple files, file size limit = 1TB");
                            else if (selectedOutputIndex == 28)
                                LogText("Split file into multiple files, file size limit = 2.5TB");
                            else if (selectedOutputIndex == 29)
                                LogText("Split file into multiple files, file size limit = 5TB");
                            else if (selectedOutputIndex == 30)
                                LogText("Split file into multiple files, file size limit = 7.5TB");
                            else if (selectedOutputIndex == 31)
                                LogText("Split file into multiple files, file size limit = 10TB");
                            else if (selectedOutputIndex == 32)
                                LogText("Split file into multiple files, file size limit = 12.5TB");
                            else if (selectedOutputIndex == 33)
                                LogText("Split file into multiple files, file size limit = 15TB");
                            else if (selectedOutputIndex == 34)
                                LogText("Split file into multiple files, file size limit = 17.5TB");
                            else if (selectedOutputIndex == 35)
                                LogText("Split file into multiple files, file size limit = 20TB");
                            else if (selectedOutputIndex == 36)
                                LogText("Split file into multiple files, file size limit = 25TB");
                            else if (selectedOutputIndex == 37)
                                LogText("Split file into multiple files, file size limit = 30TB");

                        }
                        catch{ }

                        SetProgress(-1);
                        // This timestamp is taken separately from strStartTime, so the two can
                        // differ by a second.
                        string strTimeStamp = DateTime.Now.ToString("MM-dd-yyyy_HHmmss");
                        // With a custom base such as "Case1", strDesktopFolder becomes
                        // "<Desktop>\Case1". With the default, the base already ends in "_", so
                        // adding "_" and the stamp puts two underscores before the time.
                        strDesktopFolder = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                        if (strFilenameBase != "ASPOSE_MBOX_")
                            strDesktopFolder = strDesktopFolder + "\\" + strFilenameBase;
                        else
                            strDesktopFolder = strDesktopFolder + "\\" + strFilenameBase + "_" + strTimeStamp;

                        // These option indexes skip the folder and file branches. They run
                        // convertWorker instead and do not use worker.
                        if (selectedOutputIndex == 14 || selectedOutputIndex == 15 || selectedOutputIndex == 30 || selectedOutputIndex == 31 ||
                            selectedOutputIndex == 32 || selectedOutputIndex == 33 || selectedOutputIndex == 34 || selectedOutputIndex == 35 ||
                            selectedOutputIndex == 36 || selectedOutputIndex == 37)
                        {
                            // A third timestamp is taken here. outputPathTextBox gets the base
                            // name, with the timestamp added only when the base is the default.
                            string strCloudTime = DateTime.Now.ToString("MM-dd-yyyy_HHmmss");
                            if (strFilenameBase != "ASPOSE_MBOX_")
                                outputPathTextBox.Text = strFilenameBase;
                            else
                                outputPathTextBox.Text = strFilenameBase + "_" + strCloudTime;
                            // With this text set, later Next clicks only reach the grid question
                            // and never start a second run.
                            txtBoxDestPath.Text = "(NONE) - Display in Grid";
                            userTextBox.Enabled = false;
                            passwordTextBox.Enabled = false;
                            // Client is cleared, and the user and password boxes are disabled and
                            // trimmed before convertWorker starts. The trimmed values are what the
                            // boxes hold when the worker begins.
                            Client = null;
                            try
                            {
                                userTextBox.Text = userTextBox.Text.Trim();
                                passwordTextBox.Text = passwordTextBox.Text.Trim();
                            }
                            catch { }
                            // Calling RunWorkerAsync while convertWorker is still busy throws
                            // InvalidOperationException, which the outer catch shows.
                            convertWorker.RunWorkerAsync();
                        }
                        else if (outputPathTextBox.Text.Trim() != string.Empty)
                        {
                            // Only "Folder" and "File" select a routine. Any other strOutputType
                            // starts nothing and falls through to the final return.
                            if (strOutputType == "Folder")
                            {
                                // Option 26 builds its own folder under strExportRoot, so
                                // outputPathTextBox is not created for it.
                                if (!Directory.Exists(outputPathTextBox.Text) && selectedOutputIndex != 26)
                                    Directory.CreateDirectory(outputPathTextBox.Text);

                                // Option 11 is tested in a second, separate if chain below. Any
                                // branch of that chain replaces a thread set by the first chain.
                                // If no branch matches, as for option 0 on a folder target,
                                // worker keeps its value from an earlier run and may be started
                                // again.
                                if (selectedOutputIndex == 2 || selectedOutputIndex == 3)
                                {
                                    // Options 2 and 3 share one routine, even though the log
                                    // header describes them with different limits.
                                    worker = new Thread(new ThreadStart(ConvertToEml));
                                }
                                else if (selectedOutputIndex == 1)
                                {
                                    // Option 1 runs ConvertToMsg.
                                    worker = new Thread(new ThreadStart(ConvertToMsg));
                                }
                                else if (selectedOutputIndex == 4)
                                {
                                    worker = new Thread(new ThreadStart(ConvertToMbox));
                                }
                                else if (selectedOutputIndex == 5)
                                {
                                    worker = new Thread(new ThreadStart(ConvertToPdf));
                                }
                                else if (selectedOutputIndex == 6 || selectedOutputIndex == 7)
                                {
                                    // Options 6 and 7 share ConvertToHtml.
                                    worker = new Thread(new ThreadStart(ConvertToHtml));
                                }
                                else if (selectedOutputIndex == 8)
                                {
                                    worker = new Thread(new ThreadStart(ConvertToDoc));
                                }
                                else if (selectedOutputIndex == 9)
                                {
                                    worker = new Thread(new ThreadStart(ExportMessagestoTGZ));
                                }
                                else if (selectedOutputIndex == 10)
                                {
                                    worker = new Thread(new ThreadStart(ConvertToPrintedTiff));
                                }

                                // Option 11 also uses ConvertToEml.
                                if (selectedOutputIndex == 11)
                                {
                                    worker = new Thread(new ThreadStart(ConvertToEml));
                                }
                                else if (selectedOutputIndex == 12)
                                {
                                    worker = new Thread(new ThreadStart(ConvertToRtf));
                                }
                                else if (selectedOutputIndex == 13)
                                {
                                    worker = new Thread(new ThreadStart(ConvertToOpim));
                                }
                                else if (selectedOutputIndex >= 16 && selectedOutputIndex <= 20)
                                {
                                    // Options 16 to 20, both ends included, all run
                                    // ConvertToImages.
                                    worker = new Thread(new ThreadStart(ConvertToImages));
                                }
                                else if (selectedOutputIndex == 21)
                                {
                                    worker = new Thread(new ThreadStart(ConvertToText));
                                }
                                else if (selectedOutputIndex == 22)
                                {
                                    worker = new Thread(new ThreadStart(ConvertToOpimPackage));
                                }
                                else if (selectedOutputIndex == 24)
                                {
                                    // The report file is named "<chosen
                                    // folder>\<yyyyMMdd_HHmmss>.txt". Its stamp format differs
                                    // from the log's stamp format.
                                    string strReportTime = DateTime.Now.ToString("yyyyMMdd_HHmmss");
                                    strReportFile = outputPathTextBox.Text;
                                    strReportFile = strReportFile + "\\" + strReportTime + ".txt";
                                    // The converted files go into a new "Output" subfolder, so the
                                    // report sits beside them, not among them. The text box keeps
                                    // the added "\Output" after this click.
                                    outputPathTextBox.Text = outputPathTextBox.Text + "\\Output";
                                    Directory.CreateDirectory(outputPathTextBox.Text);
                                    worker = new Thread(new ThreadStart(ConvertToMessageList));
                                }
                                else if (selectedOutputIndex == 25)
                                {
                                    worker = new Thread(new ThreadStart(ConvertToEmlJournal));
                                }
                                else if (selectedOutputIndex == 26 || selectedOutputIndex == 27)
                                {
                                    // The back button is disabled before any folder work. That
                                    // way, a failure below still leaves the user unable to go
                                    // back.
                                    backButton.Enabled = false;
                                    if (!Directory.Exists(strExportRoot))
                                    {
                                        try
                                        {
                                            // A failure to create strExportRoot is ignored here.
                                            // In that case File.Create below throws
                                            // DirectoryNotFoundException into the outer catch.
                                            Directory.CreateDirectory(strExportRoot);
                                        }
                                        catch { }
                                    }
                                    string strExportTime = strStartTime;
                                    // With strExportRoot "E:\exp", the marker is
                                    // "E:\exp\Export_<strStartTime>" and the folder is the same
                                    // path with "_files" added.
                                    strExportPath = strExportRoot + "\\" + "Export_" + strExportTime;
                                    // An empty marker file "Export_<start time>" is made beside
                                    // the folder "Export_<start time>_files", and closed at once.
                                    FileStream fsMarker = File.Create(strExportPath);
                                    fsMarker.Close();
                                    strExportPath = strExportRoot + "\\" + "Export_" + strExportTime + "_files";
                                    Directory.CreateDirectory(strExportPath);
                                    // outputPathTextBox is pointed at the export folder so that the
                                    // conversion writes there.
                                    outputPathTextBox.Text = strExportPath;
                                    // Options 26 and 27 share ConvertToQuotedFromMbox.
                                    worker = new Thread(new ThreadStart(ConvertToQuotedFromMbox));
                                }
                                else if (selectedOutputIndex == 28)
                                {
                                    worker = new Thread(new ThreadStart(ConvertToVCards));
                                }
                                else if (selectedOutputIndex == 29)
                                {
                                    worker = new Thread(new ThreadStart(ConvertToCsv));
                                }

                                // worker can be left over from an earlier run. In that case the
                                // same Thread object is started again, which throws
                                // ThreadStateException into the outer catch.
                                if (worker != null)
                                {
                                    // Before the thread starts, the destination text is set to the
                                    // grid literal and the browse, back and close buttons are
                                    // disabled. This method never enables them again.
                                    txtBoxDestPath.Text = "(NONE) - Display in Grid";
                                    browseButton.Enabled = false;
                                    backButton.Enabled = false;
                                    btnClose.Enabled = false;
                                    // Start returns at once, so this handler ends while the
                                    // routine runs on its own thread.
                                    worker.Start();
                                }
                            }
                            else if (strOutputType == "File")
                            {
                                // On a file target only options 0 and 23 choose a routine. Other
                                // indexes leave worker as it was.
                                if (selectedOutputIndex == 0)
                                    worker = new Thread(new ThreadStart(ImportEMail));
                                else if (selectedOutputIndex == 23)
                                    worker = new Thread(new ThreadStart(ExportMessagestoNotesFormat));

                                // On a file target the same test guards the start, but the browse
                                // button stays enabled, unlike on a folder target.
                                if (worker != null)
                                {
                                    txtBoxDestPath.Text = "(NONE) - Display in Grid";
                                    backButton.Enabled = false;
                                    btnClose.Enabled = false;
                                    worker.Start();
                                }
                            }
                        }
                        else
                        {
                            // An empty save folder stops the step. ResetUi runs before the
                            // warning.
                            ResetUi();
                            // The warning names the destination folder, but the test is on
                            // outputPathTextBox, not on txtBoxDestPath.
                            string strMsgText = "Please select a destination folder.";
                            MessageBoxButtons buttons7 = MessageBoxButtons.OK;
                            MessageBox.Show(strMsgText, windowTitle, buttons7,
                                MessageBoxIcon.Warning);
                            return;
                        }
                    }
                }
                catch (Exception ez)
                {

                    // ToString on the exception includes its type, message and stack trace, and
                    // the box has no title or icon.
                    MessageBox.Show (ez.ToString ());
                }

                // Because every path for page 5 and beyond returns here or earlier, the highest
                // page this handler can reach is 4.
                return;
            }

            // This line is reached only for target pages below 5 that passed their checks.
            // ShowStep then displays the new page.
            currentStep = currentStep + 1;
            ShowStep(currentStep);

            // Entering page 3 resets the source and destination trees and the folder list, then
            // rescans in the background. Page 4 relies on folderNames being rebuilt from scratch.
            if (currentStep == 3)
            {
                // The selection flag is cleared along with both trees, so nothing chosen on an
                // earlier pass survives the rescan.
                isMboxSelected = false;
                if (folderTreeView != null)
                    folderTreeView.Nodes.Clear();
                if (trvDestinationFolder != null)
                    trvDestinationFolder.Nodes.Clear();

                folderNames.Clear();

                // The loading picture and label are shown before the scan starts. Nothing in this
                // method hides them.
                pbLoadingSource.Visible = true;

                lblLoadingSource.Visible = true;
                // FillTree labels and tags the source node with strSourceDirectory, so a typed
                // path is taken here as Browse takes a chosen one.
                strSourceDirectory = sourceDirectoryTextBox.Text;
                // This call is outside any try. RunWorkerAsync on a loadWorker that is still busy
                // throws InvalidOperationException, so a scan must finish before page 3 is entered
                // again.
                loadWorker.RunWorkerAsync();
            }
        }

    }
}
