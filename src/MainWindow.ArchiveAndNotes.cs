/*
 * Two export routines walk the srcMsgFiles list in order and hand each file to
 * ReadFolderStructure. One routine rebuilds each file's folder path under the output folder, then
 * packs that folder into a .tgz archive beside it. The other creates a Notes database from a
 * version-specific template and fills it. Both keep a running mailCount per parent folder and set
 * currentFolderPath to a shortened display form of that folder. Both check isCancelled before each
 * file, and afterwards log the destination, call ResetUi, show the summary and open the log and
 * destination in Explorer when they exist.
 */
using Domino;
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MSGConverter
{
    public partial class MainWindow
    {
        /// <summary>
        /// Files are converted into a mirrored folder tree first; packing starts only after the
        /// loop ends, whether it finished or was cancelled.
        /// </summary>
        private void ExportMessagestoTGZ()
        {
            try
            {
                // previousLength is the length of the source root prefix; the part of each path
                // after it is the relative path rebuilt under the output folder.
                int previousLength = strSourceDirectory.Length;
                string sPreviousMailDirectory = string.Empty;
                int mailCount = 0;

                for (int i = 0, size = srcMsgFiles.Count; i < size; i++)
                {
                    try
                    {
                        if (isCancelled)
                            break;

                        try
                        {
                            // With no rootPrefix, the root is derived again for every file. The
                            // search for a backslash starts at index 3, past the drive's own one.
                            // For "C:\Mail\Inbox\a.msg" the first match is at 7, giving "C:\Mail"
                            // and length 7. A path with no later backslash gives "C:\" and length
                            // 3. Any failure here leaves the previous root in place.
                            if (rootPrefix.Length == 0)
                            {
                                int indexofseparator = srcMsgFiles[i].ToString().IndexOf(@"\", 3);
                                if (indexofseparator != -1)
                                {
                                    strSourceDirectory = srcMsgFiles[i].ToString().Substring(0, indexofseparator);
                                    previousLength = strSourceDirectory.Length;
                                }
                                else
                                {
                                    strSourceDirectory = srcMsgFiles[i].ToString().Substring(0, 3);
                                    previousLength = strSourceDirectory.Length;
                                }
                            }
                        }
                        catch { }

                        // The shown folder is capped for display: a folder longer than 40
                        // characters keeps only its last 40 behind "...". A 50-character folder
                        // therefore loses its first 10 characters and shows as 43.
                        int nSeperator = srcMsgFiles[i].ToString().LastIndexOf('\\');
                        if (nSeperator != -1)
                        {
                            currentFolderPath = srcMsgFiles[i].ToString().Substring(0, nSeperator);
                            string tempCurrentMailDir = currentFolderPath;
                            if (tempCurrentMailDir.Length > 40)
                            {
                                tempCurrentMailDir = tempCurrentMailDir.Remove(0, tempCurrentMailDir.Length - 40);
                                tempCurrentMailDir = @"..." + tempCurrentMailDir;
                            }
                            currentFolderPath = tempCurrentMailDir;
                        }

                        string strFolderDirectory = string.Empty;
                        string strmaindirectory = string.Empty;
                        // The root's last segment becomes the top folder of the output tree.
                        // "C:\Mail" becomes "<output>\Mail", created if missing, with creation
                        // errors ignored. A root with no backslash writes straight into the output
                        // folder.
                        nSeperator = strSourceDirectory.LastIndexOf('\\');
                        if (nSeperator != -1)
                        {
                            strmaindirectory = strSourceDirectory.Substring(nSeperator + 1);
                            strFolderDirectory = strmaindirectory;
                            try
                            {
                                strFolderDirectory = outputPathTextBox.Text + @"\" + strFolderDirectory;
                                if (!Directory.Exists(strFolderDirectory))
                                {
                                    Directory.CreateDirectory(strFolderDirectory);
                                }
                            }
                            catch { }
                        }
                        else
                        {
                            strFolderDirectory = outputPathTextBox.Text;
                        }

                        // A length of 3 means a drive root such as "C:\", which already ends in a
                        // backslash. Dropping to 2 makes the Substring(previousLength + 1) below
                        // start right after it. "C:\a\b.msg" then yields "a\b.msg", and
                        // "C:\Mail\Inbox\a.msg" with length 7 yields "Inbox\a.msg".
                        if (previousLength == 3)
                            previousLength = previousLength - 1;

                        if (previousLength + 1 < srcMsgFiles[i].ToString().Length)
                        {
                            string sRelativePath = srcMsgFiles[i].ToString().Substring(previousLength + 1);
                            nSeperator = strSourceDirectory.LastIndexOf('\\');
                            if (nSeperator != -1)
                            {
                                // Each pass peels one leading folder off the relative path,
                                // appends it to strFolderDirectory and creates it when absent. The
                                // loop stops once only the file name is left, so "Inbox\Sub\a.msg"
                                // ends at "<output>\Mail\Inbox\Sub". It is entered only when the
                                // root contains a backslash; inside, nSeperator is reused for the
                                // relative path.
                                while (nSeperator != -1)
                                {
                                    nSeperator = sRelativePath.IndexOf('\\');
                                    if (nSeperator != -1)
                                    {
                                        string strSubFolderName = sRelativePath.Substring(0, nSeperator);
                                        if (!Directory.Exists(strFolderDirectory + @"\" + strSubFolderName))
                                        {
                                            strFolderDirectory = strFolderDirectory + @"\" + strSubFolderName;
                                            Directory.CreateDirectory(strFolderDirectory);
                                        }
                                        else
                                            strFolderDirectory = strFolderDirectory + @"\" + strSubFolderName;
                                        sRelativePath = sRelativePath.Remove(0, nSeperator + 1);
                                    }
                                    else
                                        break;
                                }
                            }
                        }

                        // mailCount grows while consecutive files share a parent folder, and the
                        // very first file counts as 1. Files in A, A, B, A get 1, 2, 1, 1, because
                        // only the previous file's folder is compared. The numbering thus depends
                        // on the list being grouped by folder. A path without a backslash takes
                        // the loop index instead.
                        string strTempFolderName = string.Empty;
                        int lastSeparatorIndex = srcMsgFiles[i].ToString().LastIndexOf('\\');
                        if (lastSeparatorIndex != -1)
                        {
                            strTempFolderName = srcMsgFiles[i].ToString().Substring(0, lastSeparatorIndex);
                            if (strTempFolderName == sPreviousMailDirectory || sPreviousMailDirectory.Length == 0)
                                mailCount = mailCount + 1;
                            else
                                mailCount = 1;
                            sPreviousMailDirectory = strTempFolderName;
                        }
                        else
                            mailCount = i;

                        // The file is passed with its count and the mirrored target folder; the
                        // other arguments are empty or null for this export.
                        ReadFolderStructure(mailCount, 9, null, strFolderDirectory,
                            srcMsgFiles[i].ToString(), "", null, null, null, null);
                    }
                    catch (Exception ex)
                    {
                        // A failure on one file is logged and skips only that file; the loop
                        // goes on with the rest.
                        LogFailure(srcMsgFiles[i].ToString(), ex);
                        continue;
                    }
                }

                try
                {
                    // The archive is named after the output folder, with any trailing backslash
                    // trimmed first: "D:\Out\" gives "D:\Out.tgz".
                    string sArchiveFolder = outputPathTextBox.Text;
                    // The archive goes beside the output folder, named after it: the folder is
                    // deleted once packed.
                    archiveFilePath = sArchiveFolder.TrimEnd('\\') + ".tgz";
                    ShowErrorStatus(-1);
                    // Each Chilkat step runs only when the one before it succeeded: unlock, GNU
                    // format, add the folder, write the gzipped tar. The output folder is deleted
                    // only after the write succeeds. Any false result ends in the IOException
                    // below.
                    Chilkat.Tar tar = new Chilkat.Tar();
                    bool success = tar.UnlockComponent("CHILKAT_UNLOCK_CODE");
                    if (success)
                    {
                        tar.WriteFormat = "gnu";
                        success = tar.AddDirRoot(sArchiveFolder);
                        if (success)
                        {
                            success = tar.WriteTarGz(archiveFilePath);
                            if (success)
                            {
                                ShowErrorStatus(-2);
                                Directory.Delete(sArchiveFolder, true);
                            }
                        }
                    }
                    if (!success)
                        throw new IOException("Failed to write the archive " + archiveFilePath);
                }
                catch (Exception sExp)
                {
                    // No archive: the failure is shown instead of the summary, and the window is
                    // reset as after a failed Notes export.
                    MessageBox.Show(sExp.Message);
                    ResetUi();
                    return;
                }

                // A cancelled run still gets an archive, holding only the files converted before
                // the break.
                string results;
                if (isCancelled)
                    results = _resources.GetString("MessageSummaryCancelled");
                else
                    results = _resources.GetString("MessageSummary");

                results = results + @" " + archiveFilePath;

                // Substring(0) keeps the whole path, and Remove(index + 1) then cuts it after the
                // last backslash. "D:\Out.tgz" gives "D:\", the folder opened in Explorer below.
                string directoryName = string.Empty;
                int index = archiveFilePath.LastIndexOf('\\');
                if (index != -1)
                {
                    directoryName = archiveFilePath.Substring(0);
                    directoryName = directoryName.Remove(index + 1);
                }

                try
                {
                    LogText(_resources.GetString("LogDestination") + directoryName);
                    if (isCancelled)
                        LogText(_resources.GetString("LogCancelled"));
                    else
                        LogText(_resources.GetString("LogCompleted"));
                }
                catch { }

                ResetUi();

                MainWindow.TopMostMessageBox.Show(WithFailures(results), windowTitle);
                // Demo builds show one more message after the summary.
                if (isDemoVersion)
                {
                    results = _resources.GetString("MessageHeader");
                    MainWindow.TopMostMessageBox.Show(results, windowTitle);
                }

                // The log file is reportFolder plus ".log". It is opened only if it exists, and so
                // is the destination folder after it.
                string logFileName = reportFolder + ".log";
                if (File.Exists(logFileName))
                {
                    System.Diagnostics.Process.Start("explorer.exe", logFileName);
                }

                if (System.IO.Directory.Exists(directoryName))
                {
                    System.Diagnostics.Process.Start("explorer.exe", directoryName);
                }
            }
            catch (Exception sExp)
            {
                MessageBox.Show(sExp.Message);
            }
        }

        /// <summary>
        /// The session and new database must be ready before the loop, since each failure there
        /// ends the export with a message and ResetUi. Files are fed with a root-relative folder
        /// name instead of a target directory, and the Notes references are dropped afterwards.
        /// </summary>
        private void ExportMessagestoNotesFormat()
        {
            try
            {
                string nshVersion = string.Empty;

                try
                {
                    ShowErrorStatus(-1);
                    notesSession = new NotesSessionClass();
                    notesSession.Initialize("");
                    // The release text is reduced to digits for the template name. "Release 9.0.1"
                    // becomes "9.0.1", then "9.0", then "90", giving "ODA_Mail_90_Export.NTF". A
                    // version text under 3 characters makes Substring throw, which lands in the
                    // catch below.
                    var notesVersion = notesSession.NotesVersion;
                    notesVersion = notesVersion.Replace("Release ", "");
                    nshVersion = notesVersion.Substring(0, 3);
                    if (nshVersion.Length > 0)
                    {
                        nshVersion = nshVersion.Replace("V", "");
                        nshVersion = nshVersion.Replace(".", "");
                    }
                }
                catch (Exception)
                {
                    MainWindow.TopMostMessageBox.Show(_resources.GetString("Err26016"), windowTitle, MessageBoxButtons.OK);
                    ResetUi();
                    return;
                }

                NotesDatabase db = null;
                try
                {
                    // Both shared database fields are cleared first, so a failure in this block
                    // leaves them null rather than holding earlier references.
                    journaldb = null;
                    notesDatabase = null;
                    var fileName = outputPathTextBox.Text;

                    var sTemplate = @"ODA_Mail_" + nshVersion + @"_Export.NTF";
                    // The template is opened by file name, and a new database is created from it
                    // at the path typed in the output box. The mail login is then given reader
                    // access to it.
                    db = notesSession.GetDatabase("", sTemplate, true);
                    notesDatabase = db.CreateFromTemplate("", fileName, true, 0);
                    notesDatabase.GrantAccess(strMailLogin, ACLLEVEL.ACLLEVEL_READER);
                }
                catch
                {
                    MainWindow.TopMostMessageBox.Show(_resources.GetString("Err26567"), windowTitle, MessageBoxButtons.OK);
                    ResetUi();
                    return;
                }

                blNsfURL = true;
                string sPreviousMailDirectory = string.Empty;
                int mailCount = 0;

                for (int i = 0, size = srcMsgFiles.Count; i < size; i++)
                {
                    try
                    {
                        if (isCancelled)
                            break;

                        // strFileName is the file name without its extension, so
                        // "C:\Mail\Inbox\a.msg" gives "a". currentFolderPath is capped at 40
                        // characters as in the archive export.
                        string strFileName = string.Empty;
                        int nSeperator = srcMsgFiles[i].ToString().LastIndexOf('\\');
                        if (nSeperator != -1)
                        {
                            strFileName = srcMsgFiles[i].ToString().Substring(nSeperator + 1);
                            currentFolderPath = srcMsgFiles[i].ToString().Substring(0, nSeperator);
                            string tempCurrentMailDir = currentFolderPath;
                            if (tempCurrentMailDir.Length > 40)
                            {
                                tempCurrentMailDir = tempCurrentMailDir.Remove(0, tempCurrentMailDir.Length - 40);
                                tempCurrentMailDir = @"..." + tempCurrentMailDir;
                            }
                            currentFolderPath = tempCurrentMailDir;
                            nSeperator = strFileName.LastIndexOf('.');
                            if (nSeperator != -1)
                                strFileName = strFileName.Substring(0, nSeperator);
                        }

                        try
                        {
                            // strSourceDirectory is read as already set; unlike the archive
                            // export, it is not recomputed per file. rootFolder is the file's
                            // folder path starting at the root's own name. With root "C:\Mail" and
                            // file "C:\Mail\Inbox\Sub\a.msg", the cut after index 2 gives
                            // "Mail\Inbox\Sub\a.msg" and then "Mail\Inbox\Sub". It is empty when
                            // no folder remains, and is the bare file name when the path is no
                            // longer than the root plus one.
                            var rootFolder = "";
                            int chkIndex = strSourceDirectory.Length;

                            if (chkIndex + 1 < srcMsgFiles[i].ToString().Length)
                            {
                                //check for root folder
                                chkIndex = strSourceDirectory.LastIndexOf('\\');
                                if ((chkIndex + 1) < srcMsgFiles[i].ToString().Length)
                                {
                                    rootFolder = srcMsgFiles[i].ToString().Substring(chkIndex + 1);
                                    var newIndex = rootFolder.LastIndexOf('\\');

                                    if (newIndex != -1)
                                    {
                                        rootFolder = rootFolder.Substring(0, newIndex);
                                    }
                                    else
                                    {
                                        rootFolder = "";
                                    }
                                }
                            }
                            else
                            {
                                rootFolder = strFileName;
                            }
                            // This is the same per-folder running count as in the archive export,
                            // so it again needs the list grouped by folder.
                            string strTempFolderName = string.Empty;
                            int lastSeparatorIndex = srcMsgFiles[i].ToString().LastIndexOf('\\');
                            if (lastSeparatorIndex != -1)
                            {
                                strTempFolderName = srcMsgFiles[i].ToString().Substring(0, lastSeparatorIndex);
                                if (strTempFolderName == sPreviousMailDirectory || sPreviousMailDirectory.Length == 0)
                                    mailCount = mailCount + 1;
                                else
                                    mailCount = 1;
                                sPreviousMailDirectory = strTempFolderName;
                            }
                            else
                                mailCount = i;

                            // No target directory is passed here; rootFolder carries the placement
                            // instead.
                            ReadFolderStructure(mailCount, 10, null, "",
                                srcMsgFiles[i].ToString(), rootFolder, null, null, null, null);
                        }
                        catch (Exception ex) { LogFailure(srcMsgFiles[i].ToString(), ex); }
                    }
                    catch { }
                }

                try
                {
                    // These references are released after the loop, on cancel as well as on
                    // completion.
                    journaldb = null;
                    notesDatabase = null;
                    db = null;
                    notesSession = null;
                }
                catch
                {
                }

                string results;
                if (isCancelled)
                    results = _resources.GetString("MessageSummaryCancelled");
                else
                    results = _resources.GetString("MessageSummary");

                results = results + @" " + outputPathTextBox.Text.Trim();

                try
                {
                    LogText(_resources.GetString("LogDestination") + outputPathTextBox.Text.Trim());
                    if (isCancelled)
                        LogText(_resources.GetString("LogCancelled"));
                    else
                        LogText(_resources.GetString("LogCompleted"));
                }
                catch { }

                // This keeps everything up to and including the last backslash of the database
                // path. "D:\Out\mail.nsf" gives "D:\Out\", the folder opened in Explorer at the
                // end.
                string directoryName = string.Empty;
                int index = outputPathTextBox.Text.LastIndexOf('\\');
                if (index != -1)
                {
                    directoryName = outputPathTextBox.Text.Substring(0);
                    directoryName = directoryName.Remove(index + 1);
                }

                ResetUi();

                MainWindow.TopMostMessageBox.Show(WithFailures(results), windowTitle);

                if (isDemoVersion)
                {
                    results = _resources.GetString("MessageHeader");
                    DialogResult resultsMessage = MainWindow.TopMostMessageBox.Show(results, windowTitle);
                }

                string logFileName = reportFolder + ".log";
                if (File.Exists(logFileName))
                    System.Diagnostics.Process.Start("explorer.exe", logFileName);

                if (System.IO.Directory.Exists(directoryName))
                {
                    System.Diagnostics.Process.Start("explorer.exe", directoryName);
                }
            }
            catch (Exception sExp)
            {
                // Any failure not handled earlier is shown as a plain message, and the window is
                // reset.
                MessageBox.Show(sExp.Message);
                ResetUi();
            }
        }
    }
}
