/*
 * Four MainWindow routines run the same batch conversion over the files in srcMsgFiles and differ
 * mainly in the mode value they pass to ReadFolderStructure. For each file they pick a source
 * root, rebuild the file's folders below that root under the output folder named in
 * outputPathTextBox, and give the file a running number within its folder. The root is either left
 * as it is in the shared field strSourceDirectory or, when rootPrefix is empty, derived from the
 * file's own path. ReadFolderStructure then receives that number, the mode, the destination folder
 * and the source path. After the loop each routine logs and shows a summary, resets the UI, and
 * opens the report and the output folder if they exist; ConvertToOpim first packs the output into
 * a PST file and removes one working folder. The shared fields isCancelled, strSourceDirectory and
 * currentFolderPath are read or written for every file, so a cancel request is seen between files.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace MSGConverter
{
    public partial class MainWindow : Form
    {
        #region private methods

        /// <summary>
        /// Converts every file in srcMsgFiles into an output tree under outputPathTextBox.Text that
        /// mirrors each file's folders below its source root. It then logs the outcome, resets the
        /// UI, shows the summary, and opens the report and the output folder. An exception outside
        /// the per-file handling skips ResetUi and everything after it and only shows the exception
        /// message.
        /// </summary>
        private void ConvertToVCards()
        {
            // The outer try catches only what escapes the summary steps, because every exception
            // raised while handling a single file is caught inside the loop.
            try
            {

                // length is the character count of the source root and marks where the relative
                // part of each file path begins. It is taken from strSourceDirectory as it stands
                // on entry and changes only when rootPrefix is empty and a new root is derived for
                // a file.
                int length = strSourceDirectory.Length;
                // strCurrDir holds the parent folder of the previous file for the numbering step
                // further down; starting empty lets the first file count as part of the current
                // folder.
                string strCurrDir = string.Empty;
                int currentIndexNo = 0;
                string strMessage;
                string strToOpen;
                string strReportPath;

                // Each entry is turned into a path with ToString, so every entry must give a full
                // file path that uses backslashes; a path with no backslash gets no subfolders and
                // is numbered by the loop index.
                for (int i = 0; i < srcMsgFiles.Count; i++)
                {
                    // Any exception for one file is written to the log by the matching catch. That
                    // file is skipped and the loop continues with the next one.
                    try
                    {


                        // isCancelled is checked only here, at the start of each file. Files after
                        // that point are not touched, and the summary below then reports a cancel.
                        if (isCancelled == true)
                        {
                            break;
                        }

                        // A path shorter than three characters makes IndexOf or Substring throw.
                        // The empty catch then keeps the root and length left by the previous
                        // file, or by the method's entry for the first file.
                        try
                        {
                            // With no rootPrefix the root is recomputed for every file and written
                            // to the shared field strSourceDirectory; it ends at the first
                            // backslash found at or after position 3. For "C:\Mail\Inbox\a.msg"
                            // the search finds the backslash at 7, so the root is "C:\Mail" and
                            // length is 7. "C:\a.msg" has no later backslash and gets "C:\" with
                            // length 3.
                            if (rootPrefix.Length == 0)
                            {
                                int indexSlash = srcMsgFiles[i].ToString().IndexOf(@"\", 3);
                                if (indexSlash != -1)
                                {
                                    strSourceDirectory = srcMsgFiles[i].ToString().Substring(0, indexSlash);
                                    length = strSourceDirectory.Length;
                                }
                                else
                                {
                                    strSourceDirectory = srcMsgFiles[i].ToString().Substring(0, 3);
                                    length = strSourceDirectory.Length;
                                }
                            }
                        }
                        catch { }

                        string strEmailFileName = string.Empty;
                        // The last backslash splits the path into folder and file name; a path
                        // without one leaves currentFolderPath as the previous file set it.
                        int index = srcMsgFiles[i].ToString().LastIndexOf('\\');
                        if (index != -1)
                        {
                            strEmailFileName = srcMsgFiles[i].ToString().Substring(index + 1);
                            currentFolderPath = srcMsgFiles[i].ToString().Substring(0, index);
                            string shortFolderPath = currentFolderPath;
                            // Only the last 40 characters of a long folder are kept, behind a
                            // "...\" prefix. A 55-character folder loses its first 15 characters
                            // and ends up 44 characters long in currentFolderPath.
                            if (shortFolderPath.Length > 40)
                            {
                                shortFolderPath = shortFolderPath.Remove(0, shortFolderPath.Length - 40);
                                shortFolderPath = @"...\" + shortFolderPath;
                            }
                            currentFolderPath = shortFolderPath;
                            // Only the text after the last dot is cut, so "note.v1.msg" becomes
                            // "note.v1", and a name with no dot stays whole.
                            index = strEmailFileName.LastIndexOf('.');
                            if (index != -1)
                                strEmailFileName = strEmailFileName.Substring(0, index);

                        }
                        string strSaveDirPath = string.Empty;
                        // The last segment of the source root becomes the top folder under the
                        // output root, which is the text of outputPathTextBox. For example, "C:\Mail"
                        // gives <output>\Mail. For a drive root "C:\" the segment is empty, so the
                        // path ends in a backslash. A root with no backslash at all writes
                        // straight into the output root.
                        index = strSourceDirectory.LastIndexOf('\\');
                        if (index != -1)
                        {
                            strSaveDirPath = strSourceDirectory.Substring(index + 1);

                            // Directory.CreateDirectory also creates any missing parent folders. A
                            // failure here is swallowed, and the mirroring below still builds on
                            // the path in strSaveDirPath.
                            try
                            {
                                strSaveDirPath = (outputPathTextBox.Text + @"\" + strSaveDirPath);
                                if (Directory.Exists(strSaveDirPath) == false)
                                {
                                    Directory.CreateDirectory(strSaveDirPath);
                                }
                            }
                            catch { }

                        }
                        else
                        {
                            strSaveDirPath = outputPathTextBox.Text;
                        }
                        // A drive root such as "C:\" already ends in its backslash, so length
                        // drops to 2 and the skip of length + 1 characters lands just after it.
                        // "C:\a.msg" then gives the relative part "a.msg" from index 3.
                        if (length == 3)
                            length = 2;
                        // Only a path longer than its root plus one separator has a relative part;
                        // otherwise the file's destination stays at strSaveDirPath.
                        if (length + 1 < srcMsgFiles[i].ToString().Length)
                        {
                            // With the root "C:\Mail" (length 7), "C:\Mail\Inbox\Work\a.msg" gives
                            // "Inbox\Work\a.msg" from index 8.
                            string currSourcePathLocal = srcMsgFiles[i].ToString().Substring(length + 1);
                            index = strSourceDirectory.LastIndexOf('\\');
                            // Subfolders are mirrored only when the root contains a backslash.
                            // index doubles as the loop flag, and the loop ends through the break
                            // once no backslash remains in the relative part.
                            if (index != -1)
                            {
                                while (index != -1)
                                {
                                    // Each pass peels one folder name off the front of the
                                    // relative path and appends it to strSaveDirPath. For
                                    // "Inbox\Work\a.msg" two passes give <output>\Mail\Inbox\Work
                                    // and leave "a.msg", where the next search finds no backslash.
                                    index = currSourcePathLocal.IndexOf('\\');
                                    if (index != -1)
                                    {
                                        string strCurrentFolder = currSourcePathLocal.Substring(0, index);
                                        // Both branches append the same segment and differ only in
                                        // whether the folder is created. A CreateDirectory failure
                                        // here has no local catch, so it reaches the per-file
                                        // catch and the file is skipped.
                                        if (Directory.Exists(strSaveDirPath + @"\" + strCurrentFolder) == false)
                                        {
                                            strSaveDirPath = strSaveDirPath + @"\" + strCurrentFolder;
                                            Directory.CreateDirectory(strSaveDirPath);
                                        }
                                        else
                                            strSaveDirPath = strSaveDirPath + @"\" + strCurrentFolder;
                                        currSourcePathLocal = currSourcePathLocal.Remove(0, index + 1);
                                    }
                                    else
                                    {
                                        break;
                                    }

                                }
                            }

                        }
                        string strPathToDetectSubFolders = string.Empty;
                        // Numbering compares the full parent folder, not the shortened
                        // currentFolderPath, so two folders whose last 40 characters match are
                        // still counted separately.
                        int nSlashIndex = srcMsgFiles[i].ToString().LastIndexOf('\\');
                        if (nSlashIndex != -1)
                        {
                            strPathToDetectSubFolders = srcMsgFiles[i].ToString().Substring(0, nSlashIndex);
                            // currentIndexNo numbers files within one parent folder. It counts up
                            // while consecutive files share a folder and restarts at 1 when the
                            // folder changes, so the first file gets 1. This relies on
                            // srcMsgFiles listing each folder's files together; a folder that
                            // comes up again later restarts from 1. A path with no backslash uses
                            // the zero-based loop index instead.
                            if (strPathToDetectSubFolders == strCurrDir || strCurrDir.Length == 0)
                                currentIndexNo++;
                            else
                                currentIndexNo = 1;
                            strCurrDir = strPathToDetectSubFolders;
                        }
                        else
                        {
                            currentIndexNo = i;
                        }

                        // Apart from the PST step in ConvertToOpim, the
                        // second argument here is the only difference between the four methods:
                        // 18, 19, 13 or 1.
                        ReadFolderStructure(currentIndexNo, 18, null, strSaveDirPath, srcMsgFiles[i].ToString(), "", null, null, null, null);
                    }
                    catch (Exception ex) { LogFailure(srcMsgFiles[i].ToString(), ex); }
                }
                // isCancelled is read again after the loop, so a cancel that arrives after the
                // last file was handled still makes the summary report a cancel.
                if (isCancelled)
                    strMessage = "Conversion cancelled(s).";
                else
                    strMessage = "Conversion(s) completed.";
                // The output folder is trimmed for the message and the log, but the unchanged text
                // is what gets opened below.
                strMessage = strMessage + "\r\nFiles are saved in \"" + outputPathTextBox.Text.Trim();
                // Logging failures are swallowed so the summary, the UI reset and the opening of
                // folders still happen.
                try
                {
                    LogText(@"\\Files are saved in \" + outputPathTextBox.Text.Trim());
                    // One of two looked-up strings is logged, chosen by the same isCancelled test
                    // as the summary.
                    if (isCancelled)
                        LogText(StringResources.StringLookup.GetString(23557));
                    else
                        LogText(StringResources.StringLookup.GetString(23612));
                }
                catch { }
                // The output folder is read before ResetUi, and the later Directory.Exists check
                // and Process.Start use this copy.
                strToOpen = outputPathTextBox.Text;
                ResetUi();
                // The summary passes through WithFailures before it is shown; the demo notice,
                // when shown, follows as a second box.
                TopMostMessageBox.Show(WithFailures(strMessage), windowTitle);
                if (isDemoVersion)
                {
                    strMessage = StringResources.StringLookup.GetString(23697);
                    TopMostMessageBox.Show(strMessage, windowTitle);
                }
                // reportFolder is joined straight to the looked-up name with no separator added,
                // so reportFolder must end in its own separator for the path to point inside it.
                strReportPath = reportFolder + StringResources.StringLookup.GetString(1479);
                // Both Process.Start calls pass the path to a program named by a looked-up string.
                // Each call runs only if its file or folder exists, so a run that wrote nothing
                // opens nothing.
                if (File.Exists(strReportPath))
                    Process.Start(StringResources.StringLookup.GetString(23921), strReportPath);
                if (Directory.Exists(strToOpen))
                    Process.Start(StringResources.StringLookup.GetString(23921), strToOpen);
            }
            catch (Exception ex)
            {
                // Only the message text is shown; the exception type and stack are neither shown
                // nor logged here.
                MessageBox.Show(ex.Message);
            }

        }

        /// <summary>
        /// Same steps as ConvertToVCards. Only the value 19 passed to ReadFolderStructure differs.
        /// </summary>
        private void ConvertToCsv()
        {
            try
            {

                // These locals start fresh on each call, while strSourceDirectory and
                // currentFolderPath are fields that keep whatever the last file of an earlier run
                // left in them.
                int length = strSourceDirectory.Length;
                string strCurrDir = string.Empty;
                int currentIndexNo = 0;
                string strMessage;
                string strToOpen;
                string strReportPath;

                // The numbering below needs files of one folder to sit next to each other in
                // srcMsgFiles.
                for (int i = 0; i < srcMsgFiles.Count; i++)
                {
                    try
                    {


                        // A cancel is noticed only between files; every file before the break has
                        // already been handed to ReadFolderStructure.
                        if (isCancelled == true)
                        {
                            break;
                        }


                        try
                        {
                            // When rootPrefix is not empty the root is never recomputed here, and
                            // every file is measured against the strSourceDirectory set before the
                            // call.
                            if (rootPrefix.Length == 0)
                            {
                                int indexSlash = srcMsgFiles[i].ToString().IndexOf(@"\", 3);
                                if (indexSlash != -1)
                                {
                                    strSourceDirectory = srcMsgFiles[i].ToString().Substring(0, indexSlash);
                                    length = strSourceDirectory.Length;
                                }
                                else
                                {
                                    strSourceDirectory = srcMsgFiles[i].ToString().Substring(0, 3);
                                    length = strSourceDirectory.Length;
                                }
                            }
                        }
                        catch { }

                        string strEmailFileName = string.Empty;
                        // When a path has no backslash, the name and folder steps are skipped, and
                        // currentFolderPath keeps its old value.
                        int index = srcMsgFiles[i].ToString().LastIndexOf('\\');
                        if (index != -1)
                        {
                            strEmailFileName = srcMsgFiles[i].ToString().Substring(index + 1);
                            currentFolderPath = srcMsgFiles[i].ToString().Substring(0, index);
                            string shortFolderPath = currentFolderPath;
                            // Paths of 40 characters or fewer are copied to currentFolderPath
                            // unchanged, with no prefix.
                            if (shortFolderPath.Length > 40)
                            {
                                shortFolderPath = shortFolderPath.Remove(0, shortFolderPath.Length - 40);
                                shortFolderPath = @"...\" + shortFolderPath;
                            }
                            currentFolderPath = shortFolderPath;
                            index = strEmailFileName.LastIndexOf('.');
                            if (index != -1)
                                strEmailFileName = strEmailFileName.Substring(0, index);

                        }
                        string strSaveDirPath = string.Empty;
                        // The top output folder is named after the last segment of the root, so
                        // roots from different drives with the same last folder name share one
                        // output folder.
                        index = strSourceDirectory.LastIndexOf('\\');
                        if (index != -1)
                        {
                            strSaveDirPath = strSourceDirectory.Substring(index + 1);

                            try
                            {
                                strSaveDirPath = (outputPathTextBox.Text + @"\" + strSaveDirPath);
                                if (Directory.Exists(strSaveDirPath) == false)
                                {
                                    Directory.CreateDirectory(strSaveDirPath);
                                }
                            }
                            catch { }

                        }
                        else
                        {
                            strSaveDirPath = outputPathTextBox.Text;
                        }
                        // The drive-root adjustment runs for every file, since length may have
                        // been set again for this file above.
                        if (length == 3)
                            length = 2;
                        if (length + 1 < srcMsgFiles[i].ToString().Length)
                        {
                            // For a root with a trailing backslash other than a drive root, this
                            // skip would drop one extra character; drive roots are the only roots
                            // the derivation above produces with a trailing backslash.
                            string currSourcePathLocal = srcMsgFiles[i].ToString().Substring(length + 1);
                            index = strSourceDirectory.LastIndexOf('\\');
                            if (index != -1)
                            {
                                while (index != -1)
                                {
                                    // Folder names are taken from the source path as they are, so
                                    // the output tree keeps the source folder names one for one.
                                    index = currSourcePathLocal.IndexOf('\\');
                                    if (index != -1)
                                    {
                                        string strCurrentFolder = currSourcePathLocal.Substring(0, index);
                                        if (Directory.Exists(strSaveDirPath + @"\" + strCurrentFolder) == false)
                                        {
                                            strSaveDirPath = strSaveDirPath + @"\" + strCurrentFolder;
                                            Directory.CreateDirectory(strSaveDirPath);
                                        }
                                        else
                                            strSaveDirPath = strSaveDirPath + @"\" + strCurrentFolder;
                                        currSourcePathLocal = currSourcePathLocal.Remove(0, index + 1);
                                    }
                                    else
                                    {
                                        break;
                                    }

                                }
                            }

                        }
                        string strPathToDetectSubFolders = string.Empty;
                        int nSlashIndex = srcMsgFiles[i].ToString().LastIndexOf('\\');
                        if (nSlashIndex != -1)
                        {
                            strPathToDetectSubFolders = srcMsgFiles[i].ToString().Substring(0, nSlashIndex);
                            // The counter is local to this call, so every run starts numbering
                            // from 1 again.
                            if (strPathToDetectSubFolders == strCurrDir || strCurrDir.Length == 0)
                                currentIndexNo++;
                            else
                                currentIndexNo = 1;
                            strCurrDir = strPathToDetectSubFolders;
                        }
                        else
                        {
                            currentIndexNo = i;
                        }

                        // The value 19 selects this routine's conversion in ReadFolderStructure;
                        // the destination folder and the full source path are the only other
                        // non-empty arguments.
                        ReadFolderStructure(currentIndexNo, 19, null, strSaveDirPath, srcMsgFiles[i].ToString(), "", null, null, null, null);
                    }
                    catch (Exception ex) { LogFailure(srcMsgFiles[i].ToString(), ex); }
                }

                // The two summary texts are fixed strings here, while the log lines below come
                // from looked-up strings.
                if (isCancelled)
                    strMessage = "Conversion cancelled(s).";
                else
                    strMessage = "Conversion(s) completed.";
                strMessage = strMessage + "\r\nFiles are saved in \"" + outputPathTextBox.Text.Trim();
                try
                {
                    LogText(@"\\Files are saved in \" + outputPathTextBox.Text.Trim());
                    if (isCancelled)
                        LogText(StringResources.StringLookup.GetString(23557));
                    else
                        LogText(StringResources.StringLookup.GetString(23612));
                }
                catch { }
                // strToOpen is the untrimmed text box value, so surrounding spaces would make the
                // existence check below fail and skip opening it.
                strToOpen = outputPathTextBox.Text;
                ResetUi();
                TopMostMessageBox.Show(WithFailures(strMessage), windowTitle);
                if (isDemoVersion)
                {
                    strMessage = StringResources.StringLookup.GetString(23697);
                    TopMostMessageBox.Show(strMessage, windowTitle);
                }
                // The report is opened only when the file exists, so a run that wrote no report
                // shows no error for it.
                strReportPath = reportFolder + StringResources.StringLookup.GetString(1479);
                if (File.Exists(strReportPath))
                    Process.Start(StringResources.StringLookup.GetString(23921), strReportPath);
                if (Directory.Exists(strToOpen))
                    Process.Start(StringResources.StringLookup.GetString(23921), strToOpen);
            }
            catch (Exception ex)
            {
                // An exception before ResetUi leaves the later steps undone and shows only its
                // message.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Same per-file steps as ConvertToVCards with the value 13. Before the summary, the
        /// output root is packed into a new PST and one working folder is deleted.
        /// </summary>
        private void ConvertToOpim()
        {
            try
            {

                // The per-file setup here is the same as in ConvertToVCards; only the value passed
                // on and the PST step after the loop differ.
                int length = strSourceDirectory.Length;
                string strCurrDir = string.Empty;
                int currentIndexNo = 0;
                string strMessage;
                string strToOpen;
                string strReportPath;

                for (int i = 0; i < srcMsgFiles.Count; i++)
                {
                    try
                    {


                        // A cancel stops the loop, but the PST step below still runs on whatever
                        // has been written so far.
                        if (isCancelled == true)
                        {
                            break;
                        }

                        try
                        {
                            // A derived root is written back to strSourceDirectory, so it stays in
                            // the field after this method returns.
                            if (rootPrefix.Length == 0)
                            {
                                int indexSlash = srcMsgFiles[i].ToString().IndexOf(@"\", 3);
                                if (indexSlash != -1)
                                {
                                    strSourceDirectory = srcMsgFiles[i].ToString().Substring(0, indexSlash);
                                    length = strSourceDirectory.Length;
                                }
                                else
                                {
                                    strSourceDirectory = srcMsgFiles[i].ToString().Substring(0, 3);
                                    length = strSourceDirectory.Length;
                                }
                            }
                        }
                        catch { }

                        string strEmailFileName = string.Empty;
                        int index = srcMsgFiles[i].ToString().LastIndexOf('\\');
                        if (index != -1)
                        {
                            strEmailFileName = srcMsgFiles[i].ToString().Substring(index + 1);
                            currentFolderPath = srcMsgFiles[i].ToString().Substring(0, index);
                            string shortFolderPath = currentFolderPath;
                            if (shortFolderPath.Length > 40)
                            {
                                shortFolderPath = shortFolderPath.Remove(0, shortFolderPath.Length - 40);
                                shortFolderPath = @"...\" + shortFolderPath;
                            }
                            currentFolderPath = shortFolderPath;
                            index = strEmailFileName.LastIndexOf('.');
                            if (index != -1)
                                strEmailFileName = strEmailFileName.Substring(0, index);

                        }
                        string strSaveDirPath = string.Empty;
                        // A root with no backslash writes every file straight into the output root
                        // with no subfolders, because the mirroring loop below is skipped too.
                        index = strSourceDirectory.LastIndexOf('\\');
                        if (index != -1)
                        {
                            strSaveDirPath = strSourceDirectory.Substring(index + 1);

                            try
                            {
                                strSaveDirPath = (outputPathTextBox.Text + @"\" + strSaveDirPath);
                                if (Directory.Exists(strSaveDirPath) == false)
                                {
                                    Directory.CreateDirectory(strSaveDirPath);
                                }
                            }
                            catch { }

                        }
                        else
                        {
                            strSaveDirPath = outputPathTextBox.Text;
                        }
                        if (length == 3)
                            length = 2;
                        if (length + 1 < srcMsgFiles[i].ToString().Length)
                        {
                            // The relative part starts one character after the root, which skips
                            // the backslash that follows it.
                            string currSourcePathLocal = srcMsgFiles[i].ToString().Substring(length + 1);
                            index = strSourceDirectory.LastIndexOf('\\');
                            if (index != -1)
                            {
                                while (index != -1)
                                {
                                    index = currSourcePathLocal.IndexOf('\\');
                                    if (index != -1)
                                    {
                                        string strCurrentFolder = currSourcePathLocal.Substring(0, index);
                                        if (Directory.Exists(strSaveDirPath + @"\" + strCurrentFolder) == false)
                                        {
                                            strSaveDirPath = strSaveDirPath + @"\" + strCurrentFolder;
                                            Directory.CreateDirectory(strSaveDirPath);
                                        }
                                        else
                                            strSaveDirPath = strSaveDirPath + @"\" + strCurrentFolder;
                                        currSourcePathLocal = currSourcePathLocal.Remove(0, index + 1);
                                    }
                                    else
                                    {
                                        break;
                                    }

                                }
                            }

                        }
                        string strPathToDetectSubFolders = string.Empty;
                        int nSlashIndex = srcMsgFiles[i].ToString().LastIndexOf('\\');
                        if (nSlashIndex != -1)
                        {
                            strPathToDetectSubFolders = srcMsgFiles[i].ToString().Substring(0, nSlashIndex);
                            // Files in the first folder count 1, 2, 3, and the first file of the
                            // next folder starts again at 1.
                            if (strPathToDetectSubFolders == strCurrDir || strCurrDir.Length == 0)
                                currentIndexNo++;
                            else
                                currentIndexNo = 1;
                            strCurrDir = strPathToDetectSubFolders;
                        }
                        else
                        {
                            currentIndexNo = i;
                        }

                        // The value 13 is the mode for this routine; files are written under
                        // strSaveDirPath before being packed below.
                        ReadFolderStructure(currentIndexNo, 13, null, strSaveDirPath, srcMsgFiles[i].ToString(), "", null, null, null, null);
                    }
                    catch (Exception ex) { LogFailure(srcMsgFiles[i].ToString(), ex); }
                }
                // Packing runs after the loop, whether or not it was cancelled, and CreatePst
                // receives the whole output root as its source.
                try
                {
                    // In "yyMMddTHHmmss" the T is not a .NET format specifier and is copied as is,
                    // giving a 13-character stamp; two runs in the same second get the same file
                    // name.
                    string strTimeStamp = DateTime.Now.ToString("yyMMddTHHmmss");
                    string strPstFileName = "Emails_PST_" + strTimeStamp + ".pst";
                    // The PST file is placed in the output root itself, which is also the folder
                    // handed to CreatePst as its source.
                    string strCompletePath = outputPathTextBox.Text + @"\" + strPstFileName;
                    // Any CreatePst failure is swallowed and not logged, and the summary still
                    // reports completion.
                    CreatePst(outputPathTextBox.Text, strCompletePath);
                }
                catch { }
                try
                {
                    // The working folder is a looked-up sub folder of the output root, and Delete
                    // with true removes it with all of its contents.
                    string strDirPath = outputPathTextBox.Text + @"\" + StringResources.StringLookup.GetString(37715);
                    // ShowErrorStatus(-2) runs before the delete, whether or not the folder
                    // exists.
                    ShowErrorStatus(-2);
                    // With an empty sub folder name the path is the output folder itself, which stays.
                    if (StringResources.StringLookup.GetString(37715).Length > 0)
                    Directory.Delete(strDirPath, true);
                }
                catch { }
                // The summary is built only after packing and cleanup, so it appears once both
                // have finished or failed silently.
                if (isCancelled)
                    strMessage = "Conversion cancelled(s).";
                else
                    strMessage = "Conversion(s) completed.";
                strMessage = strMessage + "\r\nFiles are saved in \"" + outputPathTextBox.Text.Trim();
                try
                {
                    LogText(@"\\Files are saved in \" + outputPathTextBox.Text.Trim());
                    if (isCancelled)
                        LogText(StringResources.StringLookup.GetString(23557));
                    else
                        LogText(StringResources.StringLookup.GetString(23612));
                }
                catch { }
                strToOpen = outputPathTextBox.Text;
                // ResetUi runs after the PST and cleanup steps, so the UI stays in its converting
                // state until both are done.
                ResetUi();
                TopMostMessageBox.Show(WithFailures(strMessage), windowTitle);
                if (isDemoVersion)
                {
                    strMessage = StringResources.StringLookup.GetString(23697);
                    TopMostMessageBox.Show(strMessage, windowTitle);
                }
                // The report and the output folder are opened after the PST step, so a new PST
                // file is already in the output folder when it opens.
                strReportPath = reportFolder + StringResources.StringLookup.GetString(1479);
                if (File.Exists(strReportPath))
                    Process.Start(StringResources.StringLookup.GetString(23921), strReportPath);
                if (Directory.Exists(strToOpen))
                    Process.Start(StringResources.StringLookup.GetString(23921), strToOpen);
            }
            catch (Exception ex)
            {
                // An exception thrown by ShowErrorStatus is caught by its own empty catch and
                // never reaches this message.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Same steps as ConvertToVCards with the value 1.
        /// </summary>
        private void ConvertToMsg()
        {
            try
            {

                // The setup here matches the other three routines; the value 1 passed below is the
                // only difference.
                int length = strSourceDirectory.Length;
                string strCurrDir = string.Empty;
                int currentIndexNo = 0;
                string strMessage;
                string strToOpen;
                string strReportPath;

                for (int i = 0; i < srcMsgFiles.Count; i++)
                {
                    try
                    {


                        // Breaking here skips the remaining files but still leads to the summary,
                        // logging and opening steps.
                        if (isCancelled == true)
                        {
                            break;
                        }


                        try
                        {
                            // The derived root covers the drive and at most one folder level, so
                            // every deeper folder is rebuilt by the mirroring loop below.
                            if (rootPrefix.Length == 0)
                            {
                                int indexSlash = srcMsgFiles[i].ToString().IndexOf(@"\", 3);
                                if (indexSlash != -1)
                                {
                                    strSourceDirectory = srcMsgFiles[i].ToString().Substring(0, indexSlash);
                                    length = strSourceDirectory.Length;
                                }
                                else
                                {
                                    strSourceDirectory = srcMsgFiles[i].ToString().Substring(0, 3);
                                    length = strSourceDirectory.Length;
                                }
                            }
                        }
                        catch { }

                        string strEmailFileName = string.Empty;
                        int index = srcMsgFiles[i].ToString().LastIndexOf('\\');
                        if (index != -1)
                        {
                            strEmailFileName = srcMsgFiles[i].ToString().Substring(index + 1);
                            // currentFolderPath is a field and is overwritten for each file, so it
                            // holds the last file's shortened folder once the loop ends.
                            currentFolderPath = srcMsgFiles[i].ToString().Substring(0, index);
                            string shortFolderPath = currentFolderPath;
                            if (shortFolderPath.Length > 40)
                            {
                                shortFolderPath = shortFolderPath.Remove(0, shortFolderPath.Length - 40);
                                shortFolderPath = @"...\" + shortFolderPath;
                            }
                            currentFolderPath = shortFolderPath;
                            index = strEmailFileName.LastIndexOf('.');
                            if (index != -1)
                                strEmailFileName = strEmailFileName.Substring(0, index);

                        }
                        string strSaveDirPath = string.Empty;
                        index = strSourceDirectory.LastIndexOf('\\');
                        if (index != -1)
                        {
                            strSaveDirPath = strSourceDirectory.Substring(index + 1);

                            try
                            {
                                // If the text box value ends in a backslash, the joined path
                                // contains two backslashes in a row.
                                strSaveDirPath = (outputPathTextBox.Text + @"\" + strSaveDirPath);
                                if (Directory.Exists(strSaveDirPath) == false)
                                {
                                    Directory.CreateDirectory(strSaveDirPath);
                                }
                            }
                            catch { }

                        }
                        else
                        {
                            strSaveDirPath = outputPathTextBox.Text;
                        }
                        if (length == 3)
                            length = 2;
                        // The relative part is measured from the root length of this file, which
                        // the per-file derivation above may have just changed.
                        if (length + 1 < srcMsgFiles[i].ToString().Length)
                        {
                            string currSourcePathLocal = srcMsgFiles[i].ToString().Substring(length + 1);
                            index = strSourceDirectory.LastIndexOf('\\');
                            if (index != -1)
                            {
                                while (index != -1)
                                {
                                    // When the relative part holds no further backslash, only the
                                    // file name is left and the file's destination is complete.
                                    index = currSourcePathLocal.IndexOf('\\');
                                    if (index != -1)
                                    {
                                        string strCurrentFolder = currSourcePathLocal.Substring(0, index);
                                        if (Directory.Exists(strSaveDirPath + @"\" + strCurrentFolder) == false)
                                        {
                                            strSaveDirPath = strSaveDirPath + @"\" + strCurrentFolder;
                                            Directory.CreateDirectory(strSaveDirPath);
                                        }
                                        else
                                            strSaveDirPath = strSaveDirPath + @"\" + strCurrentFolder;
                                        currSourcePathLocal = currSourcePathLocal.Remove(0, index + 1);
                                    }
                                    else
                                    {
                                        break;
                                    }

                                }
                            }

                        }
                        string strPathToDetectSubFolders = string.Empty;
                        int nSlashIndex = srcMsgFiles[i].ToString().LastIndexOf('\\');
                        if (nSlashIndex != -1)
                        {
                            strPathToDetectSubFolders = srcMsgFiles[i].ToString().Substring(0, nSlashIndex);
                            // strCurrDir updates even when the counter restarts, so the next file
                            // is compared with this file's folder.
                            if (strPathToDetectSubFolders == strCurrDir || strCurrDir.Length == 0)
                                currentIndexNo++;
                            else
                                currentIndexNo = 1;
                            strCurrDir = strPathToDetectSubFolders;
                        }
                        else
                        {
                            currentIndexNo = i;
                        }

                        // The value 1 selects this routine's output in ReadFolderStructure; a
                        // failure inside it is logged by the catch below and the loop moves on.
                        ReadFolderStructure(currentIndexNo, 1, null, strSaveDirPath, srcMsgFiles[i].ToString(), "", null, null, null, null);

                    }
                    catch (Exception ex) { LogFailure(srcMsgFiles[i].ToString(), ex); }
                }
                // The cancel flag is read once more here, after the loop, to choose the summary
                // text.
                if (isCancelled)
                    strMessage = "Conversion cancelled(s).";
                else
                    strMessage = "Conversion(s) completed.";
                strMessage = strMessage + "\r\nFiles are saved in \"" + outputPathTextBox.Text.Trim();
                try
                {
                    // The log line and the message box both name the trimmed output folder.
                    LogText(@"\\Files are saved in \" + outputPathTextBox.Text.Trim());
                    if (isCancelled)
                        LogText(StringResources.StringLookup.GetString(23557));
                    else
                        LogText(StringResources.StringLookup.GetString(23612));
                }
                catch { }
                // The folder to open is read from the text box here, before ResetUi runs.
                strToOpen = outputPathTextBox.Text;
                ResetUi();
                // The summary box is shown before the demo notice and before the report and folder
                // are opened.
                TopMostMessageBox.Show(WithFailures(strMessage), windowTitle);
                if (isDemoVersion)
                {
                    strMessage = StringResources.StringLookup.GetString(23697);
                    TopMostMessageBox.Show(strMessage, windowTitle);
                }
                // The report is looked for in reportFolder, not in the output folder.
                strReportPath = reportFolder + StringResources.StringLookup.GetString(1479);
                if (File.Exists(strReportPath))
                    Process.Start(StringResources.StringLookup.GetString(23921), strReportPath);
                // The output folder is opened last, and only if it exists.
                if (Directory.Exists(strToOpen))
                    Process.Start(StringResources.StringLookup.GetString(23921), strToOpen);
            }
            catch (Exception ex)
            {
                // Failures in the summary and opening steps end here with just their message
                // shown.
                MessageBox.Show(ex.Message);
            }
        }
        #endregion
    }
}
