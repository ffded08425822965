/*
 * Runs a batch conversion over the paths in srcMsgFiles through four methods that differ only in
 * the mode number they pass to ReadFolderStructure. For each path, each method works out a source
 * root and rebuilds that root's last folder name and the path's intermediate folders under
 * outputPathTextBox.Text. It also keeps a running count of consecutive files in the same parent
 * folder, then hands the count, the mode, the destination folder and the source path to
 * ReadFolderStructure. The methods share form state: isCancelled is checked before each file,
 * strSourceDirectory and currentFolderPath are overwritten per file, and per-file failures go to
 * LogFailure. After the loop each method logs, calls ResetUi, shows a summary through
 * WithFailures, and opens the log file and the output folder if they exist.
 */
using System;
using System.IO;


namespace MSGConverter
{
    public partial class MainWindow : System.Windows.Forms.Form
	{
        #region Mbox Section

        /// <summary>
        /// Converts every path in srcMsgFiles in mode 26, mirroring each file's folders under the
        /// output folder held in outputPathTextBox.Text, then logs, reports and opens the results. The
        /// per-file steps are repeated in the other mode methods, so path handling must be changed
        /// in all four.
        /// </summary>
        private void ConvertToMessageList()
        {
            // The outer try covers the whole run, including the closing messages and the
            // Process.Start calls; anything thrown outside the per-file catch is shown as a plain
            // message box, and the closing steps after the throwing point are skipped.
            try
            {

                // Starts from whatever strSourceDirectory holds before the run. This length is
                // replaced per file only when rootPrefix is empty, so with a non-empty rootPrefix
                // every file is cut against the same preset root.
                int intPrevSourceLen = strSourceDirectory.Length;
                // Parent folder of the previous path. It stays empty until the first path with a
                // backslash, and that empty value makes the first such file count as one more than
                // the current count.
                string strPrevFileParent = "";
                // Position of the current file within its run of consecutive files sharing one
                // parent folder; it is passed as the first argument of ReadFolderStructure.
                int intConvert = 0;

                for (int i = 0; i < srcMsgFiles.Count; i++)
                {
                    // An exception for one file is written to the log so the batch goes on with
                    // the next file. Such failures never reach the outer catch or the final message.
                    try
                    {
                        // Cancellation is checked only here, before each file starts, so a file
                        // already inside ReadFolderStructure runs to its end before the loop
                        // stops. The break leaves the for loop, not just this try.
                        if(isCancelled == true)
                            break;

                        // A path shorter than three characters makes IndexOf or Substring throw.
                        // The empty catch swallows that, and strSourceDirectory keeps the value
                        // from the previous file or from before the run.
                        try
                        {
                            // With no rootPrefix, the root is taken per file as the drive plus the
                            // first folder. Example: for C:\Mail\Inbox\a.msg the search starts at
                            // index 3, finds the backslash at 7, and sets strSourceDirectory to
                            // C:\Mail, length 7.
                            if(rootPrefix.Length == 0)
                            {
                                int intRootSlash = srcMsgFiles[i].ToString().IndexOf("\\",3);
                                if(intRootSlash != -1)
                                {
                                    strSourceDirectory = srcMsgFiles[i].ToString().Substring(0,intRootSlash);
                                    intPrevSourceLen = strSourceDirectory.Length;
                                }
                                else
                                {
                                    // No backslash after index 3 means the file sits directly
                                    // under the drive, as in C:\a.msg. The root becomes the first
                                    // three characters, C:\, with length 3, which is adjusted
                                    // further down.
                                    strSourceDirectory = srcMsgFiles[i].ToString().Substring(0,3);
                                    intPrevSourceLen = strSourceDirectory.Length;
                                }
                            }
                        }
                        catch
                        {
                        }

                        // Splits the path at its last backslash into folder and file name, then
                        // cuts the name at its last dot.
                        int intLastSlashLoc = 0;
                        string strFileName = string.Empty;
                        intLastSlashLoc = srcMsgFiles[i].ToString().LastIndexOf('\\');
                        if(intLastSlashLoc != -1)
                        {
                            strFileName = srcMsgFiles[i].ToString().Substring(intLastSlashLoc + 1);
                            currentFolderPath = srcMsgFiles[i].ToString().Substring(0,intLastSlashLoc);
                            string strWPLogSourceFolderName = currentFolderPath;
                            // currentFolderPath keeps at most the last 40 characters of the
                            // folder. Example: a 52-character folder loses its first 12 characters
                            // through Remove(0, 12), and the remaining 40 get a "..." prefix, 43
                            // characters in all; a folder of 40 or fewer characters is kept whole.
                            if (strWPLogSourceFolderName.Length > 40)
                            {
                                strWPLogSourceFolderName = strWPLogSourceFolderName.Remove(0, strWPLogSourceFolderName.Length - 40);
                                strWPLogSourceFolderName = "..." + strWPLogSourceFolderName;
                            }
                            currentFolderPath = strWPLogSourceFolderName;
                            // intLastSlashLoc is reused here to hold the position of the last dot;
                            // a name with no dot keeps its full text.
                            intLastSlashLoc = strFileName.LastIndexOf('.');
                            if(intLastSlashLoc != -1)
                                strFileName = strFileName.Substring(0,intLastSlashLoc);
                        }

                        // The destination starts as the output folder plus the last segment of the
                        // source root, so the root C:\Mail gives the output folder followed by
                        // \Mail. For the drive-only root C:\ that segment is empty, and the
                        // destination becomes the output folder with a trailing backslash.
                        string strDestination = string.Empty;
                        intLastSlashLoc = strSourceDirectory.LastIndexOf('\\');
                        if(intLastSlashLoc != -1)
                        {
                            strDestination = strSourceDirectory.Substring(intLastSlashLoc + 1);
                            // A failure to create this folder is swallowed, so the file still goes
                            // on with this destination. A failure in the nested folder creation
                            // below is not caught here and reaches the per-file catch instead.
                            try
                            {
                                strDestination = outputPathTextBox.Text + '\\' + strDestination;
                                if(!System.IO.Directory.Exists(strDestination))
                                {
                                    System.IO.Directory.CreateDirectory(strDestination);
                                }
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            // A root with no backslash, such as a value set before the run, maps
                            // straight onto the output folder with no extra segment.
                            strDestination = outputPathTextBox.Text;
                        }

                        // Substring(length + 1) below skips the root and the separator after it;
                        // for C:\Mail, length 7, that starts at index 8, just past the backslash.
                        // A drive root such as C:\ already ends in its separator, so its length 3
                        // is lowered to 2 and Substring(3) starts at the first character after
                        // C:\.
                        if(intPrevSourceLen == 3)
                            intPrevSourceLen = 2;
                        // A path no longer than the root plus one character gets no folder walk
                        // and is passed on with the root-level destination.
                        if(intPrevSourceLen + 1 < srcMsgFiles[i].ToString().Length)
                        {
                            // Relative remainder of the path; for C:\Mail\Inbox\a.msg it is
                            // Inbox\a.msg.
                            string strSourceWOSrcDir = srcMsgFiles[i].ToString().Substring(intPrevSourceLen + 1);
                            // This search on the root only decides whether the folder walk runs at
                            // all. Inside the loop the variable is reassigned from the remainder,
                            // and the loop ends through break once no backslash is left.
                            intLastSlashLoc = strSourceDirectory.LastIndexOf('\\');
                            if(intLastSlashLoc != -1)
                            {
                                while(intLastSlashLoc != -1)
                                {
                                    // Each pass peels one leading folder off the remainder and
                                    // appends it to the destination, creating it if missing. For
                                    // Inbox\a.msg, the backslash at 5 gives Inbox, the destination
                                    // grows by \Inbox, and the remainder becomes a.msg. The next
                                    // pass finds no backslash and stops, so the file's own name
                                    // never becomes a folder.
                                    intLastSlashLoc = strSourceWOSrcDir.IndexOf('\\');
                                    if(intLastSlashLoc != -1)
                                    {
                                        string strCrDir = strSourceWOSrcDir.Substring(0, intLastSlashLoc);
                                        // Both branches append the same folder, and only the
                                        // missing case creates it. An exception from
                                        // CreateDirectory ends this file in the per-file catch
                                        // before the count is updated and before
                                        // ReadFolderStructure is called.
                                        if(!System.IO.Directory.Exists(strDestination + '\\' + strCrDir))
                                        {
                                            strDestination = strDestination + '\\' + strCrDir;
                                            System.IO.Directory.CreateDirectory(strDestination);
                                        }
                                        else
                                            strDestination = strDestination + '\\' + strCrDir;

                                        strSourceWOSrcDir = strSourceWOSrcDir.Remove(0,intLastSlashLoc + 1);

                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        // The count compares full, untruncated parent folders, not
                        // currentFolderPath. Only the immediately previous parent is remembered,
                        // so A\1.msg, A\2.msg, B\3.msg and A\4.msg give 1, 2, 1, 1.
                        string strNewFileParent = string.Empty;
                        // A path with no backslash sets the count to its zero-based index i
                        // instead and leaves strPrevFileParent unchanged.
                        int intLastParentSlash = srcMsgFiles[i].ToString().LastIndexOf('\\');
                        if(intLastParentSlash != -1)
                        {
                            strNewFileParent = srcMsgFiles[i].ToString().Substring(0,intLastParentSlash);
                            if(strNewFileParent == strPrevFileParent || strPrevFileParent.Length == 0)
                                intConvert = intConvert + 1;
                            else
                                intConvert = 1;
                            strPrevFileParent = strNewFileParent;
                        }
                        else
                            intConvert = i;

                        // The mode, 26, is the only difference from the other three methods; the
                        // null and empty arguments are passed the same way in all four.
                        ReadFolderStructure(intConvert, 26, null, strDestination,srcMsgFiles[i].ToString(),"",null,null,null,null);
                    }
                    catch (Exception ex)
                    {
                        // LogFailure receives the untouched source path and the exception, and the
                        // loop then moves on to the next index.
                        LogFailure(srcMsgFiles[i].ToString(), ex);
                    }
                }


                // The message says canceled only when cancel was requested; a run in which every
                // file failed inside the per-file catch still says "is over"; the log names them.
                string strMessage;
                if(isCancelled)
                    strMessage = "Conversion process has been canceled.";
                else
                    strMessage = "Conversion process is over.";

                // The summary names the trimmed output text, while strLogDir below takes the text
                // untrimmed for the Directory.Exists check.
                strMessage = strMessage + " Messages saved to " + outputPathTextBox.Text.Trim();

                try
                {
                    // The log gets the completion line first and then the canceled or over line.
                    // The empty catch keeps a logging failure from stopping the summary and the
                    // opening of results.
                    LogText("Conversion process completed. Messages saved to " + outputPathTextBox.Text.Trim());
                    if(isCancelled == true)
                        LogText("Conversion process has been canceled.");
                    else
                        LogText("Conversion process is over.");
                }
                catch
                {
                }

                // The output path is read before ResetUi runs, so the folder opened at the end is
                // the text as it stood during the conversion.
                string strLogDir = outputPathTextBox.Text;
                ResetUi();
                // The user sees the text returned by WithFailures for this summary. When
                // isDemoVersion is set, a second message follows through a separate call.
                TopMostMessageBox.Show(WithFailures(strMessage), windowTitle);

                if(isDemoVersion == true)
                {
                    strMessage = "Processing Completed";
                    TopMostMessageBox.Show(strMessage, windowTitle);
                }

                // The log file is opened only if it exists. Both paths are wrapped in quotes so a
                // path with spaces reaches LOG_OPENER or the file browser as one argument.
                string strLogFile = reportFolder + "\\" + "ConversionLog.txt";
                // The log file is looked up in reportFolder, not in the output folder, so the two
                // Process.Start calls can open different locations.
                if(File.Exists(strLogFile))
                {
                    // If LOG_OPENER cannot be started, Process.Start throws, the outer catch shows
                    // the error, and the output folder is not opened.
                    System.Diagnostics.Process.Start(LOG_OPENER, "\"" + strLogFile + "\"");
                }

                // Explorer is started only when the output folder exists, with the quoted folder
                // as its single argument.
                if(Directory.Exists(strLogDir))
                    System.Diagnostics.Process.Start("explorer.exe", "\"" + strLogDir + "\"");
            }
            catch (Exception ex)
            {
                // Only exceptions outside the per-file catch land here, such as those from ResetUi
                // or Process.Start. The box shows the exception text without windowTitle.
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }

        }
        /// <summary>
        /// Same steps as ConvertToMessageList, but passes mode 5 to ReadFolderStructure; keep the
        /// path handling of both in step.
        /// </summary>
        private void ConvertToPdf()
        {
            // Follows ConvertToMessageList step for step, including its three empty catch blocks,
            // so a change to root detection, folder mirroring or the closing steps in one method
            // has to be carried into this one.
            try
            {

                // Captured once before the loop. With rootPrefix set it never changes, so every
                // file is cut at the same offset.
                int intPrevSourceLen = strSourceDirectory.Length;
                string strPrevFileParent = "";
                int intConvert = 0;

                for (int i = 0; i < srcMsgFiles.Count; i++)
                {
                    try
                    {
                        // A cancel set while a file is converting takes effect at the next index.
                        // The files after it are neither converted nor passed to LogFailure.
                        if(isCancelled == true)
                            break;

                        try
                        {
                            if(rootPrefix.Length == 0)
                            {
                                // Starting the search at index 3 skips a drive part such as C:\,
                                // so the first backslash found ends the top folder.
                                int intRootSlash = srcMsgFiles[i].ToString().IndexOf("\\",3);
                                if(intRootSlash != -1)
                                {
                                    strSourceDirectory = srcMsgFiles[i].ToString().Substring(0,intRootSlash);
                                    intPrevSourceLen = strSourceDirectory.Length;
                                }
                                else
                                {
                                    strSourceDirectory = srcMsgFiles[i].ToString().Substring(0,3);
                                    intPrevSourceLen = strSourceDirectory.Length;
                                }
                            }
                        }
                        catch
                        {
                        }

                        int intLastSlashLoc = 0;
                        string strFileName = string.Empty;
                        intLastSlashLoc = srcMsgFiles[i].ToString().LastIndexOf('\\');
                        if(intLastSlashLoc != -1)
                        {
                            strFileName = srcMsgFiles[i].ToString().Substring(intLastSlashLoc + 1);
                            currentFolderPath = srcMsgFiles[i].ToString().Substring(0,intLastSlashLoc);
                            string strWPLogSourceFolderName = currentFolderPath;
                            // Example: a 41-character folder drops its first character and, with
                            // the prefix, becomes 43 characters.
                            if (strWPLogSourceFolderName.Length > 40)
                            {
                                strWPLogSourceFolderName = strWPLogSourceFolderName.Remove(0, strWPLogSourceFolderName.Length - 40);
                                strWPLogSourceFolderName = "..." + strWPLogSourceFolderName;
                            }
                            currentFolderPath = strWPLogSourceFolderName;
                            intLastSlashLoc = strFileName.LastIndexOf('.');
                            if(intLastSlashLoc != -1)
                                strFileName = strFileName.Substring(0,intLastSlashLoc);
                        }

                        string strDestination = string.Empty;
                        // Only the last segment of the root is mirrored. A preset root such as
                        // C:\Mail\Archive therefore gives the output folder followed by \Archive,
                        // and the folders above it are not recreated.
                        intLastSlashLoc = strSourceDirectory.LastIndexOf('\\');
                        if(intLastSlashLoc != -1)
                        {
                            strDestination = strSourceDirectory.Substring(intLastSlashLoc + 1);
                            try
                            {
                                strDestination = outputPathTextBox.Text + '\\'  + strDestination;
                                if(!System.IO.Directory.Exists(strDestination))
                                {
                                    System.IO.Directory.CreateDirectory(strDestination);
                                }
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            strDestination = outputPathTextBox.Text;
                        }

                        // With rootPrefix set, this lowers the length once and it stays 2 for
                        // every later file. With rootPrefix empty, the length is recomputed before
                        // each file.
                        if(intPrevSourceLen == 3)
                            intPrevSourceLen = 2;
                        // For root C:\Mail and path C:\Mail\a.msg the remainder is a.msg, the walk
                        // finds no backslash, and the file goes to the output folder followed by
                        // \Mail.
                        if(intPrevSourceLen + 1 < srcMsgFiles[i].ToString().Length)
                        {
                            string strSourceWOSrcDir = srcMsgFiles[i].ToString().Substring(intPrevSourceLen + 1);
                            intLastSlashLoc = strSourceDirectory.LastIndexOf('\\');
                            if(intLastSlashLoc != -1)
                            {
                                // Folders are created one level at a time as they are appended, so
                                // each deeper level finds its parent already in place.
                                while(intLastSlashLoc != -1)
                                {
                                    intLastSlashLoc = strSourceWOSrcDir.IndexOf('\\');
                                    if(intLastSlashLoc != -1)
                                    {
                                        string strCrDir = strSourceWOSrcDir.Substring(0, intLastSlashLoc);
                                        // Directory.Exists tests the path with the new folder
                                        // appended before strDestination itself is extended.
                                        if(!System.IO.Directory.Exists(strDestination + '\\' + strCrDir))
                                        {
                                            strDestination = strDestination + '\\' + strCrDir;
                                            System.IO.Directory.CreateDirectory(strDestination);
                                        }
                                        else
                                            strDestination = strDestination + '\\' + strCrDir;

                                        strSourceWOSrcDir = strSourceWOSrcDir.Remove(0,intLastSlashLoc + 1);

                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        // The parent comparison is an exact, case-sensitive string match, so the
                        // same folder written with different letter case counts as a new folder
                        // and restarts the count at 1.
                        string strNewFileParent = string.Empty;
                        int intLastParentSlash = srcMsgFiles[i].ToString().LastIndexOf('\\');
                        if(intLastParentSlash != -1)
                        {
                            strNewFileParent = srcMsgFiles[i].ToString().Substring(0,intLastParentSlash);
                            if(strNewFileParent == strPrevFileParent || strPrevFileParent.Length == 0)
                                intConvert = intConvert + 1;
                            else
                                intConvert = 1;
                            strPrevFileParent = strNewFileParent;
                        }
                        else
                            intConvert = i;

                        // The mode, 5, is the one difference from ConvertToMessageList.
                        ReadFolderStructure(intConvert, 5, null, strDestination,srcMsgFiles[i].ToString(),"",null,null,null,null);
                    }
                    catch (Exception ex)
                    {
                        // A failure inside ReadFolderStructure leaves the count already advanced
                        // for this file, so the next file in the same folder counts on from it.
                        LogFailure(srcMsgFiles[i].ToString(), ex);
                    }
                }

                string strMessage;
                // isCancelled is read again after the loop, so a cancel set while the last file
                // was converting still produces the canceled wording.
                if(isCancelled == true)
                    strMessage = "Conversion process has been canceled.";
                else
                    strMessage = "Conversion process is over.";

                strMessage = strMessage + " Messages saved to " + outputPathTextBox.Text.Trim();
                try
                {
                    LogText("Conversion process completed. Messages saved to " + outputPathTextBox.Text.Trim());
                    if(isCancelled == true)
                        LogText("Conversion process has been canceled.");
                    else
                        LogText("Conversion process is over.");
                }
                catch
                {
                }

                string strLogDir = outputPathTextBox.Text;
                ResetUi();
                TopMostMessageBox.Show(WithFailures(strMessage), windowTitle);

                if(isDemoVersion == true)
                {
                    strMessage = "Processing Completed";
                    TopMostMessageBox.Show(strMessage, windowTitle);
                }

                string strLogFile = reportFolder + "\\" + "ConversionLog.txt";
                if(File.Exists(strLogFile))
                    System.Diagnostics.Process.Start(LOG_OPENER, "\"" + strLogFile + "\"");

                // Explorer receives the quoted output folder as its only argument.
                if(Directory.Exists(strLogDir))
                    System.Diagnostics.Process.Start("explorer.exe", "\"" + strLogDir + "\"");
            }
            catch(Exception ex)
            {
                // If the throw comes before ResetUi, that call and the summary are both skipped.
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }

        }
        /// <summary>
        /// Same steps as ConvertToMessageList, but passes mode 6 to ReadFolderStructure.
        /// </summary>
        private void ConvertToPrintedTiff()
        {

            // Same flow as ConvertToMessageList with mode 6. When rootPrefix is empty,
            // strSourceDirectory is left holding the root of the last file that reached root
            // detection once the method ends.
            try
            {
                // A null strSourceDirectory makes this Length call throw before the loop, and the
                // outer catch shows the error.
                int intPrevSourceLen = strSourceDirectory.Length;
                string strPrevFileParent = "";
                int intConvert = 0;

                for (int i = 0; i < srcMsgFiles.Count; i++)
                {
                    try
                    {
                        if(isCancelled == true)
                        {
                            break;
                        }

                        try
                        {
                            if(rootPrefix.Length == 0)
                            {
                                // IndexOf throws only when the start index passes the end of the
                                // path. A path of exactly three characters searches from its end,
                                // gets -1, and takes the drive branch, where Substring(0, 3)
                                // returns the whole path.
                                int intRootSlash = srcMsgFiles[i].ToString().IndexOf("\\",3);
                                if(intRootSlash != -1)
                                {
                                    strSourceDirectory = srcMsgFiles[i].ToString().Substring(0,intRootSlash);
                                    intPrevSourceLen = strSourceDirectory.Length;
                                }
                                else
                                {
                                    strSourceDirectory = srcMsgFiles[i].ToString().Substring(0,3);
                                    intPrevSourceLen = strSourceDirectory.Length;
                                }
                            }
                        }
                        catch
                        {
                        }

                        int intLastSlashLoc = 0;
                        string strFileName = string.Empty;
                        intLastSlashLoc = srcMsgFiles[i].ToString().LastIndexOf('\\');
                        if(intLastSlashLoc != -1)
                        {
                            strFileName = srcMsgFiles[i].ToString().Substring(intLastSlashLoc + 1);
                            // currentFolderPath is set before any destination folder is made, so
                            // it already names this file's folder if creation fails and LogFailure
                            // runs.
                            currentFolderPath = srcMsgFiles[i].ToString().Substring(0,intLastSlashLoc);
                            string strWPLogSourceFolderName = currentFolderPath;
                            if (strWPLogSourceFolderName.Length > 40)
                            {
                                strWPLogSourceFolderName = strWPLogSourceFolderName.Remove(0, strWPLogSourceFolderName.Length - 40);
                                strWPLogSourceFolderName = "..." + strWPLogSourceFolderName;
                            }
                            currentFolderPath = strWPLogSourceFolderName;
                            intLastSlashLoc = strFileName.LastIndexOf('.');
                            if(intLastSlashLoc != -1)
                                strFileName = strFileName.Substring(0,intLastSlashLoc);
                        }

                        string strDestination = string.Empty;
                        intLastSlashLoc = strSourceDirectory.LastIndexOf('\\');
                        if(intLastSlashLoc != -1)
                        {
                            strDestination = strSourceDirectory.Substring(intLastSlashLoc + 1);
                            try
                            {
                                strDestination = outputPathTextBox.Text + '\\'  + strDestination;
                                if(!System.IO.Directory.Exists(strDestination))
                                {
                                    System.IO.Directory.CreateDirectory(strDestination);
                                }
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            strDestination = outputPathTextBox.Text;
                        }

                        if(intPrevSourceLen == 3)
                            intPrevSourceLen = 2;
                        // With rootPrefix empty, the root is taken from this same path, so the
                        // remainder begins right after it. With a preset root the cut is made by
                        // length alone.
                        if(intPrevSourceLen + 1 < srcMsgFiles[i].ToString().Length)
                        {
                            string strSourceWOSrcDir = srcMsgFiles[i].ToString().Substring(intPrevSourceLen + 1);
                            intLastSlashLoc = strSourceDirectory.LastIndexOf('\\');
                            if(intLastSlashLoc != -1)
                            {
                                while(intLastSlashLoc != -1)
                                {
                                    // IndexOf finds the first remaining backslash, so folders are
                                    // appended from the root downward.
                                    intLastSlashLoc = strSourceWOSrcDir.IndexOf('\\');
                                    if(intLastSlashLoc != -1)
                                    {
                                        string strCrDir = strSourceWOSrcDir.Substring(0, intLastSlashLoc);
                                        if(!System.IO.Directory.Exists(strDestination + '\\' + strCrDir))
                                        {
                                            strDestination = strDestination + '\\' + strCrDir;
                                            System.IO.Directory.CreateDirectory(strDestination);
                                        }
                                        else
                                            strDestination = strDestination + '\\' + strCrDir;

                                        strSourceWOSrcDir = strSourceWOSrcDir.Remove(0,intLastSlashLoc + 1);

                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        string strNewFileParent = string.Empty;
                        int intLastParentSlash = srcMsgFiles[i].ToString().LastIndexOf('\\');
                        if(intLastParentSlash != -1)
                        {
                            strNewFileParent = srcMsgFiles[i].ToString().Substring(0,intLastParentSlash);
                            // The empty check holds only until a path with a backslash has been
                            // seen. Example: paths at indexes 0 and 1 with no backslash set the
                            // count to 0 and then 1, so a foldered path at index 2 gets 2.
                            if(strNewFileParent == strPrevFileParent || strPrevFileParent.Length == 0)
                                intConvert = intConvert + 1;
                            else
                                intConvert = 1;
                            strPrevFileParent = strNewFileParent;
                        }
                        else
                            intConvert = i;

                        // The mode, 6, is the one difference from ConvertToMessageList.
                        ReadFolderStructure(intConvert, 6, null, strDestination,srcMsgFiles[i].ToString(),"",null,null,null,null);
                    }
                    catch (Exception ex)
                    {
                        // Folder-creation failures also end up here, before the count for this
                        // file is updated.
                        LogFailure(srcMsgFiles[i].ToString(), ex);
                    }
                }

                string strMessage;
                if(isCancelled)
                    strMessage = "Conversion process has been canceled.";
                else
                    strMessage = "Conversion process is over.";

                strMessage = strMessage + " Messages saved to " + outputPathTextBox.Text.Trim();

                try
                {
                    LogText("Conversion process completed. Messages saved to " + outputPathTextBox.Text.Trim());
                    if(isCancelled == true)
                        LogText("Conversion process has been canceled.");
                    else
                        LogText("Conversion process is over.");
                }
                catch
                {
                }

                string strLogDir = outputPathTextBox.Text;
                ResetUi();
                // ResetUi is called before any message box is shown.
                TopMostMessageBox.Show(WithFailures(strMessage), windowTitle);

                if(isDemoVersion == true)
                {
                    strMessage = "Processing Completed";
                    TopMostMessageBox.Show(strMessage, windowTitle);
                }

                // The log file name is fixed; only reportFolder decides where it is looked for.
                string strLogFile = reportFolder + "\\" + "ConversionLog.txt";
                if(File.Exists(strLogFile))
                {
                    System.Diagnostics.Process.Start(LOG_OPENER, "\"" + strLogFile + "\"");
                }
                // A missing output folder skips this step silently.
                if(Directory.Exists(strLogDir))
                {
                    System.Diagnostics.Process.Start("explorer.exe", "\"" + strLogDir + "\"");
                }
            }
            catch(Exception ex)
            {
                // Errors from the closing steps, including either Process.Start call, end here.
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }

        }
        /// <summary>
        /// Same steps as ConvertToMessageList, but passes mode 7 to ReadFolderStructure.
        /// </summary>
        private void ConvertToRtf()
        {
            // Same flow as ConvertToMessageList with mode 7, sharing srcMsgFiles, isCancelled,
            // strSourceDirectory and currentFolderPath with the other three methods.
            try
            {

                // When rootPrefix is empty, this value is replaced before its first use, so a
                // stale root from an earlier run affects only paths whose root detection throws.
                int intPrevSourceLen = strSourceDirectory.Length;
                string strPrevFileParent = "";
                int intConvert = 0;

                for (int i = 0; i < srcMsgFiles.Count; i++)
                {
                    try
                    {
                        // The flag is tested on each pass, so a cancel set before the first file
                        // ends the loop with no file converted; the closing steps still run.
                        if(isCancelled == true)
                        {
                            break;
                        }

                        try
                        {
                            if(rootPrefix.Length == 0)
                            {
                                // Example: for D:\a.msg there is no backslash from index 3 on, so
                                // the root is D:\ and its length 3.
                                int intRootSlash = srcMsgFiles[i].ToString().IndexOf("\\",3);
                                if(intRootSlash != -1)
                                {
                                    strSourceDirectory = srcMsgFiles[i].ToString().Substring(0,intRootSlash);
                                    intPrevSourceLen = strSourceDirectory.Length;
                                }
                                else
                                {
                                    strSourceDirectory = srcMsgFiles[i].ToString().Substring(0,3);
                                    intPrevSourceLen = strSourceDirectory.Length;
                                }
                            }
                        }
                        catch
                        {
                        }

                        int intLastSlashLoc = 0;
                        string strFileName = string.Empty;
                        intLastSlashLoc = srcMsgFiles[i].ToString().LastIndexOf('\\');
                        if(intLastSlashLoc != -1)
                        {
                            strFileName = srcMsgFiles[i].ToString().Substring(intLastSlashLoc + 1);
                            // The untruncated folder is used only for this display value; the
                            // count below takes its own copy of the parent.
                            currentFolderPath = srcMsgFiles[i].ToString().Substring(0,intLastSlashLoc);
                            string strWPLogSourceFolderName = currentFolderPath;
                            if (strWPLogSourceFolderName.Length > 40)
                            {
                                strWPLogSourceFolderName = strWPLogSourceFolderName.Remove(0, strWPLogSourceFolderName.Length - 40);
                                strWPLogSourceFolderName = "..." + strWPLogSourceFolderName;
                            }
                            currentFolderPath = strWPLogSourceFolderName;
                            intLastSlashLoc = strFileName.LastIndexOf('.');
                            if(intLastSlashLoc != -1)
                                strFileName = strFileName.Substring(0,intLastSlashLoc);
                        }

                        string strDestination = string.Empty;
                        // The last backslash of the root decides which segment is mirrored; for
                        // root D:\ it is at index 2 and the segment is empty.
                        intLastSlashLoc = strSourceDirectory.LastIndexOf('\\');
                        if(intLastSlashLoc != -1)
                        {
                            strDestination = strSourceDirectory.Substring(intLastSlashLoc + 1);
                            try
                            {
                                strDestination = outputPathTextBox.Text + '\\'  + strDestination;
                                if(!System.IO.Directory.Exists(strDestination))
                                {
                                    System.IO.Directory.CreateDirectory(strDestination);
                                }
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            strDestination = outputPathTextBox.Text;
                        }

                        if(intPrevSourceLen == 3)
                            intPrevSourceLen = 2;
                        // Example: with root D:\ the length is lowered to 2; for D:\x\a.msg the
                        // remainder is x\a.msg, and the walk appends \x to the output folder with
                        // its trailing backslash, giving a doubled backslash that Windows path
                        // handling accepts.
                        if(intPrevSourceLen + 1 < srcMsgFiles[i].ToString().Length)
                        {
                            string strSourceWOSrcDir = srcMsgFiles[i].ToString().Substring(intPrevSourceLen + 1);
                            intLastSlashLoc = strSourceDirectory.LastIndexOf('\\');
                            if(intLastSlashLoc != -1)
                            {
                                while(intLastSlashLoc != -1)
                                {
                                    // When the remainder holds no more backslashes, what is left
                                    // is the file name itself, which is not appended.
                                    intLastSlashLoc = strSourceWOSrcDir.IndexOf('\\');
                                    if(intLastSlashLoc != -1)
                                    {
                                        string strCrDir = strSourceWOSrcDir.Substring(0, intLastSlashLoc);
                                        if(!System.IO.Directory.Exists(strDestination + '\\' + strCrDir))
                                        {
                                            strDestination = strDestination + '\\' + strCrDir;
                                            System.IO.Directory.CreateDirectory(strDestination);
                                        }
                                        else
                                            strDestination = strDestination + '\\' + strCrDir;

                                        strSourceWOSrcDir = strSourceWOSrcDir.Remove(0,intLastSlashLoc + 1);

                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        string strNewFileParent = string.Empty;
                        int intLastParentSlash = srcMsgFiles[i].ToString().LastIndexOf('\\');
                        // Files are counted per folder only as they arrive in list order, so
                        // folders interleaved in srcMsgFiles restart the count each time the
                        // parent changes.
                        if(intLastParentSlash != -1)
                        {
                            strNewFileParent = srcMsgFiles[i].ToString().Substring(0,intLastParentSlash);
                            if(strNewFileParent == strPrevFileParent || strPrevFileParent.Length == 0)
                                intConvert = intConvert + 1;
                            else
                                intConvert = 1;
                            strPrevFileParent = strNewFileParent;
                        }
                        else
                            intConvert = i;

                        // The mode, 7, is the one difference from ConvertToMessageList.
                        ReadFolderStructure(intConvert, 7, null, strDestination,srcMsgFiles[i].ToString(),"",null,null,null,null);
                    }
                    catch (Exception ex)
                    {
                        // Any exception from this file, including one from ReadFolderStructure, is
                        // logged and does not stop the batch.
                        LogFailure(srcMsgFiles[i].ToString(), ex);
                    }
                }

                string strMessage;
                // The canceled wording depends only on the flag, not on how many files were
                // converted.
                if(isCancelled)
                    strMessage = "Conversion process has been canceled.";
                else
                    strMessage = "Conversion process is over.";

                strMessage = strMessage + " Messages saved to " + outputPathTextBox.Text.Trim();

                try
                {
                    LogText("Conversion process completed. Messages saved to " + outputPathTextBox.Text.Trim());
                    if(isCancelled == true)
                        LogText("Conversion process has been canceled.");
                    else
                        LogText("Conversion process is over.");
                }
                catch
                {
                }

                // Read before ResetUi, so the folder opened matches the output path in use for
                // this run.
                string strLogDir = outputPathTextBox.Text;
                ResetUi();
                // The demo message below is shown only after this summary call has returned.
                TopMostMessageBox.Show(WithFailures(strMessage), windowTitle);

                if(isDemoVersion == true)
                {
                    strMessage = "Processing Completed";
                    TopMostMessageBox.Show(strMessage, windowTitle);
                }

                // Opened with LOG_OPENER only when the file exists; the quotes keep a path with
                // spaces as one argument.
                string strLogFile = reportFolder + "\\" + "ConversionLog.txt";
                if(File.Exists(strLogFile))
                {
                    System.Diagnostics.Process.Start(LOG_OPENER, "\"" + strLogFile + "\"");
                }

                if(Directory.Exists(strLogDir))
                {
                    System.Diagnostics.Process.Start("explorer.exe", "\"" + strLogDir + "\"");
                }
            }
            catch(Exception ex)
            {
                // This box shows the error text alone; ResetUi is skipped if the throw came before
                // it.
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }

        }
        #endregion
    }

}
