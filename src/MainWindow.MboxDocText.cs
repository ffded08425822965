/*
 * Converts each path in srcMsgFiles in list order, rebuilding under the output folder the chain of
 * source folders below a detected root and handing every file to ReadFolderStructure with a fixed
 * mode number per method (12, 4, 8 or 20). All four methods share one loop. It checks for
 * cancellation, takes the root from the current path when rootPrefix is empty, shortens the parent
 * path into currentFolderPath, builds the target directory one segment at a time, then numbers the
 * file within its run of same-folder paths. ConvertToQuotedFromMbox also keeps an
 * MboxrdStorageWriter in the mboxWriter field, replacing it each time it creates a folder, so a
 * writer stays open across files until replaced or disposed. After the loop each method logs a
 * footer, resets the UI, shows a status message with any failures, and opens the report file and
 * output folder when they exist.
 */
namespace MSGConverter
{
    using System;
    using System.IO;
    using System.Windows.Forms;
    using System.Diagnostics;

    public partial class MainWindow : Form
    {
        /// <summary>
        /// Mode 12 conversion. Beyond the folder tree, each newly created folder gets a combined
        /// mailbox file beside it, opened through mboxWriter; the writer created most recently is
        /// the one still open when ReadFolderStructure runs for the file.
        /// </summary>
        private void ConvertToQuotedFromMbox()
        {
            try
            {
                // Starts at the length of the preset source directory; it is recalculated per file
                // only when rootPrefix is empty, so with a prefix set every path is cut at this
                // same offset.
                int sourceRootLength = this.strSourceDirectory.Length;
                // previous_dir and file_name_index persist across passes of the loop, so the
                // per-folder numbering below depends on the order of srcMsgFiles.
                string previous_dir = string.Empty;
                int file_name_index = 0;
                int mbox_file_index = 0;

                while (mbox_file_index < this.srcMsgFiles.Count)
                {
                    try
                    {
                        // Cancellation is seen only here, once per file: a file already handed to
                        // ReadFolderStructure runs to completion, and break still leads to the
                        // writer disposal and summary after the loop.
                        if (this.isCancelled)
                            break;



                        try
                        {
                            if (this.rootPrefix.Length == 0)
                            {
                                // The root is the text before the first Letters.BS at index 3 or
                                // later, so the first three characters, such as a drive prefix,
                                // are never taken as the split point.
                                int rootSeparator = this.srcMsgFiles[mbox_file_index].ToString().IndexOf(Letters.BS, 3);
                                if (rootSeparator != -1)
                                {
                                    this.strSourceDirectory = this.srcMsgFiles[mbox_file_index].ToString().Substring(0, rootSeparator);
                                    sourceRootLength = this.strSourceDirectory.Length;
                                }
                                else
                                {

                                    // With no separator past index 3 the first three characters
                                    // become the root. A path shorter than three characters makes
                                    // Substring throw; the empty catch then leaves the previous
                                    // root and length in place.
                                    this.strSourceDirectory = this.srcMsgFiles[mbox_file_index].ToString().Substring(0, 3);
                                    sourceRootLength = this.strSourceDirectory.Length;

                                }
                            }
                        }
                        catch (System.Exception ex)
                        {

                        }



                        // file name without extension
                        string strFileName = string.Empty;
                        // The name and parent folder are split at the last '\\'. A path with no
                        // backslash skips this block, so currentFolderPath keeps the value from
                        // the previous file.
                        int position = this.srcMsgFiles[mbox_file_index].ToString().LastIndexOf('\\');
                        if (position != -1)
                        {
                            strFileName = this.srcMsgFiles[mbox_file_index].ToString().Substring(position + 1);
                            this.currentFolderPath = this.srcMsgFiles[mbox_file_index].ToString().Substring(0, position);
                            string shortPath = this.currentFolderPath;
                            // Only the last 40 characters of a long parent path are kept, prefixed
                            // by Letters.S20: a 55-character path has its first 15 characters
                            // removed.
                            if (shortPath.Length > 40)
                            {
                                shortPath = shortPath.Remove(0, shortPath.Length - 40);
                                shortPath = Letters.S20 + shortPath;
                            }
                            this.currentFolderPath = shortPath;
                            // Strips the extension at the last dot, so "c.mbox" becomes "c" and
                            // "a.b.mbox" becomes "a.b"; a name with no dot stays whole.
                            position = strFileName.LastIndexOf('.');
                            if (position != -1)
                                strFileName = strFileName.Substring(0, position);
                        }

                        string dirname = string.Empty;
                        string sourceFolderName = string.Empty;
                        // The target base is the output folder plus the root's last segment and
                        // Letters.S5. For root "C:\a" the last '\\' is at 2, so the segment is
                        // "a". A root with no '\\' sends files straight into the output folder.
                        position = this.strSourceDirectory.LastIndexOf('\\');
                        if (position != -1)
                        {

                            sourceFolderName = this.strSourceDirectory.Substring(position + 1);
                            dirname = sourceFolderName;
                            try
                            {
                                dirname = this.outputPathTextBox.Text + Letters.BS + dirname + Letters.S5;
                                // A mailbox is opened only when this directory is newly created.
                                // It goes at the same path without Letters.S5, so the folder and
                                // the mailbox file sit side by side; an existing directory leaves
                                // mboxWriter untouched.
                                if (!System.IO.Directory.Exists(dirname))
                                {
                                    System.IO.Directory.CreateDirectory(dirname);
                                    this.mboxOutputPath = this.outputPathTextBox.Text + Letters.BS + sourceFolderName;
                                    if (!System.IO.File.Exists(this.mboxOutputPath))
                                    {
                                        // The writer from an earlier folder is disposed before
                                        // being replaced, so at most one MboxrdStorageWriter is
                                        // open at a time.
                                        if (this.mboxWriter != null)
                                        {
                                            this.mboxWriter.Dispose();
                                            this.mboxWriter = null;
                                        }
                                        this.mboxWriter =
                                            new Aspose.Email.Storage.Mbox.MboxrdStorageWriter(this.mboxOutputPath, false);
                                    }
                                }
                            }
                            catch (System.Exception ex)
                            {
                                // A failure creating the folder or writer is logged against the
                                // directory path, and processing of the file continues with
                                // dirname as already built.
                                this.LogFailure(dirname, ex);
                            }
                        }
                        else
                            dirname = this.outputPathTextBox.Text;

                        // For a drive root such as "C:\" the length is 3, so it drops to 2. The
                        // Substring(sourceRootLength + 1) below then starts right after the root backslash:
                        // "C:\a\b.mbox" gives "a\b.mbox", where 3 would cut off the "a".
                        if (sourceRootLength == 3)
                            sourceRootLength = 2;

                        //Folder to Folder Structure
                        if (sourceRootLength + 1 < this.srcMsgFiles[mbox_file_index].ToString().Length)
                        {
                            // remainder is the path below the root. With root "C:\a" (length 4)
                            // and path "C:\a\b\c.mbox", Substring(5) gives "b\c.mbox".
                            string remainder = this.srcMsgFiles[mbox_file_index].ToString().Substring(sourceRootLength + 1);
                            // The segment loop runs only when the root holds a '\\'; position then
                            // doubles as the loop's condition variable.
                            position = this.strSourceDirectory.LastIndexOf('\\');
                            if (position != -1)
                            {
                                while (position != -1)
                                {

                                    // Each pass takes the leading segment up to the next '\\'. The
                                    // file name has no trailing '\\' and ends the loop, so it
                                    // never becomes a folder: "b\d\c.mbox" yields "b", then "d",
                                    // then stops.
                                    position = remainder.IndexOf('\\');

                                    if (position != -1)
                                    {
                                        string subFolder = remainder.Substring(0, position);


                                        // When the plain subfolder path is not a directory, the
                                        // folder is created with Letters.S5 appended and a new
                                        // writer opens at the plain path. Later levels of the same
                                        // file then descend from the suffixed directory.
                                        if (!System.IO.Directory.Exists(dirname + Letters.BS + subFolder))
                                        {

                                            string curDirectory = (dirname + Letters.BS + subFolder);
                                            dirname = dirname + Letters.BS + subFolder + Letters.S5;
                                            System.IO.Directory.CreateDirectory(dirname);

                                            this.mboxOutputPath = curDirectory;
                                            if (!System.IO.File.Exists(this.mboxOutputPath))
                                            {
                                                if (this.mboxWriter != null)
                                                {
                                                    this.mboxWriter.Dispose();
                                                    this.mboxWriter = null;
                                                }
                                                this.mboxWriter =
                                                    new Aspose.Email.Storage.Mbox.MboxrdStorageWriter(this.mboxOutputPath, false);

                                            }
                                        }
                                        else
                                            dirname = dirname + Letters.BS + subFolder;

                                        // Removes the consumed segment and its '\\', so the next
                                        // pass sees the following level.
                                        remainder = remainder.Remove(0, position + 1);

                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }

                        string parent_dir = string.Empty;
                        // Files are numbered within a run of the same parent. Consecutive paths in
                        // folders a, a and b get 1, 2 and 1. A folder that reappears after a
                        // different one restarts at 1, and the first file counts up from 0 to 1.
                        int lastSeparator = this.srcMsgFiles[mbox_file_index].ToString().LastIndexOf('\\');
                        // A path with no '\\' gets its zero-based list position instead of the
                        // counter.
                        if (lastSeparator != -1)
                        {
                            parent_dir = this.srcMsgFiles[mbox_file_index].ToString().Substring(0, lastSeparator);
                            if (parent_dir == previous_dir || previous_dir.Length == 0)
                                file_name_index++;
                            else
                                file_name_index = 1;

                            previous_dir = parent_dir;
                        }
                        else
                            file_name_index = mbox_file_index;

                        // Mode 12 separates this call from the other three callers; dirname, the
                        // deepest folder just built, is passed along with the full source path.
                        ReadFolderStructure(file_name_index, 12, null, dirname, this.srcMsgFiles[mbox_file_index].ToString(), "", null, null, null, null);
                    }
                    catch (System.Exception ex)
                    {
                        // A failure in any step for this file is logged against its source path,
                        // and the loop goes on to the next index.
                        this.LogFailure(this.srcMsgFiles[mbox_file_index].ToString(), ex);
                    }
                    // The index advances outside the try, so a file that throws cannot be retried
                    // endlessly.
                    mbox_file_index++;
                }

                // Closes the mailbox left open for the last folder. This also runs after
                // cancellation, since break leaves the loop to this point.
                if (this.mboxWriter != null)
                {
                    this.mboxWriter.Dispose();
                    this.mboxWriter = null;
                }


                string status = string.Empty;
                if (this.isCancelled)
                    status = Letters.S80;
                else
                    status = Letters.S81;

                string destination = this.outputPathTextBox.Text.Trim();

                // Output choice 26 takes the Letters.S82 wording and any other choice takes
                // Letters.S83; the trimmed output path follows either way.
                if (this.selectedOutputIndex == 26)
                    status = status + Letters.S82 + destination;
                else
                    status = status + Letters.S83 + destination;

                //Add to footer to log if logging is enabled
                try
                {
                    // The footer is wrapped in a catch-all so a logging error cannot block the UI
                    // reset and summary that follow.
                    this.LogText(Letters.S84 + this.outputPathTextBox.Text.Trim());
                    if (isCancelled)
                        LogText(Letters.S85);
                    else
                        LogText(Letters.S86);
                }
                catch { }
                // The output path is read before ResetUi and used at the end to open the
                // destination folder.
                string dest = this.outputPathTextBox.Text;
                ResetUi();
                // WithFailures receives the status text before it is shown in a topmost message
                // box.
                MainWindow.TopMostMessageBox.Show(WithFailures(status),
                    windowTitle);
                // Demo builds show a second message after the summary.
                if (this.isDemoVersion)
                {
                    status = Letters.S87;
                    MainWindow.TopMostMessageBox.Show(status,
                    windowTitle);
                }
                // The report is opened with Letters.S89 only when the file exists; the output
                // folder gets the same existence check below.
                string pathToLog = this.reportFolder + Letters.S88;
                if (System.IO.File.Exists(pathToLog))
                {
                    Process.Start(Letters.S89, pathToLog);
                }

                if (System.IO.Directory.Exists(dest))
                    Process.Start(Letters.S89, dest);
            }
            catch (System.Exception ex)
            {
                // An exception outside the per-file try, for example in the summary or
                // Process.Start steps, is shown as a plain message box, and the remaining steps
                // are skipped.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Works the same way as ConvertToQuotedFromMbox, but without combined mailbox writers. Only the
        /// folder tree is recreated.
        /// </summary>
        private void ConvertToMbox()
        {
            try
            {
                // With rootPrefix set, every path is cut at this length; otherwise it is reset
                // from each path below.
                int sourceRootLength = this.strSourceDirectory.Length;
                string prevFolder = string.Empty;
                int file_name_index = 0;
                int file_index = 0;

                while (file_index < this.srcMsgFiles.Count)
                {
                    try
                    {
                        // Checked once per file; a cancelled run still reaches the disposal and
                        // summary after the loop.
                        if (this.isCancelled)
                            break;


                        try
                        {
                            if (this.rootPrefix.Length == 0)
                            {
                                // The root ends at the first Letters.BS at index 3 or later; if
                                // there is none, the first three characters are used. A Substring
                                // error is swallowed and the previous root kept.
                                int rootSeparator = this.srcMsgFiles[file_index].ToString().IndexOf(Letters.BS, 3);
                                if (rootSeparator != -1)
                                {
                                    this.strSourceDirectory = this.srcMsgFiles[file_index].ToString().Substring(0, rootSeparator);
                                    sourceRootLength = this.strSourceDirectory.Length;
                                }
                                else
                                {

                                    this.strSourceDirectory = this.srcMsgFiles[file_index].ToString().Substring(0, 3);
                                    sourceRootLength = this.strSourceDirectory.Length;

                                }
                            }
                        }
                        catch (System.Exception ex)
                        {

                        }



                        // file name without extension
                        string strFileName = string.Empty;
                        // Fills currentFolderPath with at most the last 40 characters of the
                        // parent folder, prefixed by Letters.S20 when cut.
                        int position = this.srcMsgFiles[file_index].ToString().LastIndexOf('\\');
                        if (position != -1)
                        {
                            strFileName = this.srcMsgFiles[file_index].ToString().Substring(position + 1);
                            this.currentFolderPath = this.srcMsgFiles[file_index].ToString().Substring(0, position);
                            string shortPath = this.currentFolderPath;
                            if (shortPath.Length > 40)
                            {
                                shortPath = shortPath.Remove(0, shortPath.Length - 40);
                                shortPath = Letters.S20 + shortPath;
                            }
                            this.currentFolderPath = shortPath;
                            position = strFileName.LastIndexOf('.');
                            if (position != -1)
                                strFileName = strFileName.Substring(0, position);
                        }

                        string dirname = string.Empty;
                        // Unlike the mode 12 path, the base folder takes no Letters.S5 suffix and
                        // no mailbox writer is opened.
                        position = this.strSourceDirectory.LastIndexOf('\\');
                        if (position != -1)
                        {

                            dirname = this.strSourceDirectory.Substring(position + 1);
                            try
                            {
                                // A failure to create the base folder is ignored, and dirname
                                // still points at it for the subfolder step.
                                dirname = this.outputPathTextBox.Text + Letters.BS + dirname;
                                if (!System.IO.Directory.Exists(dirname))
                                {
                                    System.IO.Directory.CreateDirectory(dirname);
                                }
                            }
                            catch (System.Exception ex)
                            {
                                // Ignore
                            }
                        }
                        else
                            dirname = this.outputPathTextBox.Text;

                        // For a drive root such as "C:\" the length is 3, so it drops to 2. The
                        // Substring(sourceRootLength + 1) below then starts right after the root backslash:
                        // "C:\a\b.mbox" gives "a\b.mbox", where 3 would cut off the "a".
                        if (sourceRootLength == 3)
                            sourceRootLength = 2;

                        //Folder to Folder Structure
                        if (sourceRootLength + 1 < this.srcMsgFiles[file_index].ToString().Length)
                        {
                            // remainder holds the path below the root; its directory segments are
                            // recreated one by one, and the trailing file name ends the loop.
                            string remainder = this.srcMsgFiles[file_index].ToString().Substring(sourceRootLength + 1);
                            position = this.strSourceDirectory.LastIndexOf('\\');
                            if (position != -1)
                            {
                                while (position != -1)
                                {

                                    position = remainder.IndexOf('\\');

                                    if (position != -1)
                                    {
                                        string subFolder = remainder.Substring(0, position);


                                        // Both branches move dirname one level deeper; only a
                                        // missing folder is created, so repeated files in one
                                        // folder do not recreate it.
                                        if (!System.IO.Directory.Exists(dirname + Letters.BS + subFolder))
                                        {
                                            dirname = dirname + Letters.BS + subFolder;
                                            System.IO.Directory.CreateDirectory(dirname);
                                        }
                                        else
                                            dirname = dirname + Letters.BS + subFolder;

                                        remainder = remainder.Remove(0, position + 1);

                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }

                        string parent_dir = string.Empty;
                        // Counter restarts at 1 whenever the parent folder differs from the
                        // previous file's; a path with no '\\' takes its list position.
                        int lastSeparator = srcMsgFiles[file_index].ToString().LastIndexOf('\\');
                        if (lastSeparator != -1)
                        {
                            parent_dir = srcMsgFiles[file_index].ToString().Substring(0, lastSeparator);
                            if (parent_dir == prevFolder || prevFolder.Length == 0)
                                file_name_index++;
                            else
                                file_name_index = 1;

                            prevFolder = parent_dir;
                        }
                        else
                            file_name_index = file_index;

                        // Mode 4 is passed with the rebuilt folder as target.
                        ReadFolderStructure(file_name_index, 4, null, dirname, this.srcMsgFiles[file_index].ToString(),
                            "", null, null, null, null);
                    }
                    catch (System.Exception ex)
                    {
                        // A per-file failure is logged against the source path and does not stop
                        // the loop.
                        this.LogFailure(this.srcMsgFiles[file_index].ToString(), ex);
                    }
                    // Advances outside the try so a throwing file is not retried.
                    file_index++;
                }
                // Releases any writer the field still holds after the loop; this method opens none
                // itself.
                if (this.mboxWriter != null)
                {
                    this.mboxWriter.Dispose();
                    this.mboxWriter = null;
                }

                string status = string.Empty;
                if (this.isCancelled)
                    status = Letters.S80;
                else
                    status = Letters.S81;

                // The status always uses the Letters.S82 wording, with no output-choice check.
                status = status + Letters.S82 + this.outputPathTextBox.Text.Trim();
                //Add to footer to log if logging is enabled
                try
                {
                    // Logging errors are swallowed so the reset and summary still run.
                    this.LogText(Letters.S84 + this.outputPathTextBox.Text.Trim());
                    if (isCancelled)
                        LogText(Letters.S85);
                    else
                        LogText(Letters.S86);
                }
                catch { }
                // Read before ResetUi; the folder is opened at the end only if it exists.
                string dest = this.outputPathTextBox.Text;
                ResetUi();
                MainWindow.TopMostMessageBox.Show(WithFailures(status),
                    windowTitle);
                if (this.isDemoVersion)
                {
                    status = Letters.S87;
                        MainWindow.TopMostMessageBox.Show(status,
                        windowTitle);
                }
                // The report file and output folder are each opened with Letters.S89 only if they
                // exist.
                string pathToLog = this.reportFolder + Letters.S88;
                if (System.IO.File.Exists(pathToLog))
                {
                    Process.Start(Letters.S89, pathToLog);
                }

                if (System.IO.Directory.Exists(dest))
                {
                    Process.Start(Letters.S89, dest);
                }
            }
            catch (System.Exception ex)
            {
                // Errors outside the per-file try end the method with a message box.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Works the same way as ConvertToMbox, with a different mode value for ReadFolderStructure
        /// and no writer cleanup afterwards.
        /// </summary>
        private void ConvertToDoc()
        {
            try
            {



                // Fixed at the preset root length unless rootPrefix is empty, in which case each
                // path resets it.
                int sourceRootLength = this.strSourceDirectory.Length;
                string prevFolder = string.Empty;
                int file_name_index = 0;
                int file_index = 0;

                while (file_index < this.srcMsgFiles.Count)
                {
                    try
                    {
                        // Only between files is cancellation noticed; the summary after the loop
                        // still runs.
                        if (this.isCancelled)
                            break;


                        try
                        {
                            if (this.rootPrefix.Length == 0)
                            {
                                // The root is split at the first Letters.BS from index 3 on, or
                                // taken as the first three characters; a Substring error keeps the
                                // previous root.
                                int rootSeparator = this.srcMsgFiles[file_index].ToString().IndexOf(Letters.BS, 3);
                                if (rootSeparator != -1)
                                {
                                    this.strSourceDirectory = this.srcMsgFiles[file_index].ToString().Substring(0, rootSeparator);
                                    sourceRootLength = this.strSourceDirectory.Length;
                                }
                                else
                                {

                                    this.strSourceDirectory = this.srcMsgFiles[file_index].ToString().Substring(0, 3);
                                    sourceRootLength = this.strSourceDirectory.Length;

                                }
                            }
                        }
                        catch (System.Exception ex)
                        {

                        }



                        // file name without extension
                        string strFileName = string.Empty;
                        // currentFolderPath is trimmed to the last 40 characters of the parent
                        // path, with Letters.S20 prepended when cut.
                        int position = this.srcMsgFiles[file_index].ToString().LastIndexOf('\\');
                        if (position != -1)
                        {
                            strFileName = this.srcMsgFiles[file_index].ToString().Substring(position + 1);
                            this.currentFolderPath = this.srcMsgFiles[file_index].ToString().Substring(0, position);
                            string shortPath = this.currentFolderPath;
                            if (shortPath.Length > 40)
                            {
                                shortPath = shortPath.Remove(0, shortPath.Length - 40);
                                shortPath = Letters.S20 + shortPath;
                            }
                            this.currentFolderPath = shortPath;
                            position = strFileName.LastIndexOf('.');
                            if (position != -1)
                                strFileName = strFileName.Substring(0, position);
                        }

                        string dirname = string.Empty;
                        // The base folder is the output path plus the root's last segment, with no
                        // suffix and no writer.
                        position = this.strSourceDirectory.LastIndexOf('\\');
                        if (position != -1)
                        {

                            dirname = this.strSourceDirectory.Substring(position + 1);
                            try
                            {
                                // A failed base-folder creation is ignored, so dirname may name a
                                // folder that does not yet exist.
                                dirname = this.outputPathTextBox.Text + Letters.BS + dirname;
                                if (!System.IO.Directory.Exists(dirname))
                                {
                                    System.IO.Directory.CreateDirectory(dirname);
                                }
                            }
                            catch (System.Exception ex)
                            {
                                // Ignore
                            }
                        }
                        else
                            dirname = this.outputPathTextBox.Text;

                        // For a drive root such as "C:\" the length is 3, so it drops to 2. The
                        // Substring(sourceRootLength + 1) below then starts right after the root backslash:
                        // "C:\a\b.mbox" gives "a\b.mbox", where 3 would cut off the "a".
                        if (sourceRootLength == 3)
                            sourceRootLength = 2;

                        //Folder to Folder Structure
                        if (sourceRootLength + 1 < this.srcMsgFiles[file_index].ToString().Length)
                        {
                            // remainder is the path after the root; each of its directory segments
                            // becomes a folder under dirname.
                            string remainder = this.srcMsgFiles[file_index].ToString().Substring(sourceRootLength + 1);
                            position = this.strSourceDirectory.LastIndexOf('\\');
                            if (position != -1)
                            {
                                while (position != -1)
                                {

                                    // The loop stops at the segment with no following '\\', the
                                    // file name itself.
                                    position = remainder.IndexOf('\\');

                                    if (position != -1)
                                    {
                                        string subFolder = remainder.Substring(0, position);


                                        // Both branches descend one level; only missing folders
                                        // are created.
                                        if (!System.IO.Directory.Exists(dirname + Letters.BS + subFolder))
                                        {
                                            dirname = dirname + Letters.BS + subFolder;
                                            System.IO.Directory.CreateDirectory(dirname);
                                        }
                                        else
                                            dirname = dirname + Letters.BS + subFolder;

                                        remainder = remainder.Remove(0, position + 1);

                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }

                        string parent_dir = string.Empty;
                        // The counter restarts at 1 on a change of parent folder and otherwise
                        // counts up; a path with no '\\' takes its index.
                        int lastSeparator = srcMsgFiles[file_index].ToString().LastIndexOf('\\');
                        if (lastSeparator != -1)
                        {
                            parent_dir = srcMsgFiles[file_index].ToString().Substring(0, lastSeparator);
                            if (parent_dir == prevFolder || prevFolder.Length == 0)
                                file_name_index++;
                            else
                                file_name_index = 1;

                            prevFolder = parent_dir;
                        }
                        else
                            file_name_index = file_index;

                        // Mode 8 is passed with the rebuilt folder as target.
                        ReadFolderStructure(file_name_index, 8, null, dirname, this.srcMsgFiles[file_index].ToString(),
                            "", null, null, null, null);
                    }
                    catch (System.Exception ex)
                    {
                        // Failures are logged per file, and the loop continues.
                        this.LogFailure(this.srcMsgFiles[file_index].ToString(), ex);
                    }
                    // The index moves on even after an exception.
                    file_index++;
                }



                // No writer disposal happens here; the summary follows directly.
                string status = string.Empty;
                if (this.isCancelled)
                    status = Letters.S80;
                else
                    status = Letters.S81;

                // Always uses the Letters.S82 wording before the output path.
                status = status + Letters.S82 + this.outputPathTextBox.Text.Trim();
                //Add to footer to log if logging is enabled
                try
                {
                    // A catch-all keeps a logging error from stopping the reset and summary.
                    this.LogText(Letters.S84 + this.outputPathTextBox.Text.Trim());
                    if (isCancelled)
                        LogText(Letters.S85);
                    else
                        LogText(Letters.S86);
                }
                catch { }
                // Captured before ResetUi and opened at the end if the folder exists.
                string dest = this.outputPathTextBox.Text;
                ResetUi();
                MainWindow.TopMostMessageBox.Show(WithFailures(status),
                    windowTitle);
                // Demo builds get an extra message.
                if (this.isDemoVersion)
                {
                    status = Letters.S87;
                        MainWindow.TopMostMessageBox.Show(status,
                        windowTitle);
                }
                // The report file is opened only when it exists.
                string pathToLog = this.reportFolder + Letters.S88;
                if (System.IO.File.Exists(pathToLog))
                {
                    Process.Start(Letters.S89, pathToLog);
                }

                // The output folder is opened only when it exists.
                if (System.IO.Directory.Exists(dest))
                {
                    Process.Start(Letters.S89, dest);
                }
            }
            catch (System.Exception ex)
            {
                // Errors outside the per-file try are shown in a message box.
                MessageBox.Show(ex.Message);
            }
        }
      
        /// <summary>
        /// Works the same way as ConvertToDoc, with a different mode value for
        /// ReadFolderStructure.
        /// </summary>
        private void ConvertToText()
        {
            try
            {
        
                // The preset root length stays in use unless rootPrefix is empty.
                int sourceRootLength = this.strSourceDirectory.Length;
                string prevFolder = string.Empty;
                int file_name_index = 0;
                int file_index = 0;

                while (file_index < this.srcMsgFiles.Count)
                {
                    try
                    {
                        // Cancellation is checked once per file before any work.
                        if (this.isCancelled)
                            break;


                        try
                        {
                            if (this.rootPrefix.Length == 0)
                            {
                                // Splits the root at the first Letters.BS from index 3, or falls
                                // back to the first three characters; a Substring error keeps the
                                // old root.
                                int rootSeparator = this.srcMsgFiles[file_index].ToString().IndexOf(Letters.BS, 3);
                                if (rootSeparator != -1)
                                {
                                    this.strSourceDirectory = this.srcMsgFiles[file_index].ToString().Substring(0, rootSeparator);
                                    sourceRootLength = this.strSourceDirectory.Length;
                                }
                                else
                                {

                                    this.strSourceDirectory = this.srcMsgFiles[file_index].ToString().Substring(0, 3);
                                    sourceRootLength = this.strSourceDirectory.Length;

                                }
                            }
                        }
                        catch (System.Exception ex)
                        {

                        }



                        // file name without extension
                        string strFileName = string.Empty;
                        // currentFolderPath is cut to the last 40 characters of the parent,
                        // prefixed by Letters.S20 when shortened.
                        int position = this.srcMsgFiles[file_index].ToString().LastIndexOf('\\');
                        if (position != -1)
                        {
                            strFileName = this.srcMsgFiles[file_index].ToString().Substring(position + 1);
                            this.currentFolderPath = this.srcMsgFiles[file_index].ToString().Substring(0, position);
                            string shortPath = this.currentFolderPath;
                            if (shortPath.Length > 40)
                            {
                                shortPath = shortPath.Remove(0, shortPath.Length - 40);
                                shortPath = Letters.S20 + shortPath;
                            }
                            this.currentFolderPath = shortPath;
                            position = strFileName.LastIndexOf('.');
                            if (position != -1)
                                strFileName = strFileName.Substring(0, position);
                        }

                        string dirname = string.Empty;
                        
                        // The base folder takes the root's last segment under the output path;
                        // with no '\\' in the root, the output folder itself is used.
                        position = this.strSourceDirectory.LastIndexOf('\\');
                        if (position != -1)
                        {

                            dirname = this.strSourceDirectory.Substring(position + 1);
                            try
                            {
                                // Creation errors here are ignored, and dirname stays as built.
                                dirname = this.outputPathTextBox.Text + Letters.BS + dirname;
                                if (!System.IO.Directory.Exists(dirname))
                                {
                                    System.IO.Directory.CreateDirectory(dirname);
                                }
                            }
                            catch (System.Exception ex)
                            {
                                // Ignore
                            }
                        }
                        else
                            dirname = this.outputPathTextBox.Text;

                        // For a drive root such as "C:\" the length is 3, so it drops to 2. The
                        // Substring(sourceRootLength + 1) below then starts right after the root backslash:
                        // "C:\a\b.mbox" gives "a\b.mbox", where 3 would cut off the "a".
                        if (sourceRootLength == 3)
                            sourceRootLength = 2;

                        //Folder to Folder Structure
                        if (sourceRootLength + 1 < this.srcMsgFiles[file_index].ToString().Length)
                        {
                            // Directory segments below the root are recreated in turn; the file
                            // name segment ends the loop.
                            string remainder = this.srcMsgFiles[file_index].ToString().Substring(sourceRootLength + 1);
                            position = this.strSourceDirectory.LastIndexOf('\\');
                            if (position != -1)
                            {
                                while (position != -1)
                                {

                                    position = remainder.IndexOf('\\');

                                    if (position != -1)
                                    {
                                        string subFolder = remainder.Substring(0, position);


                                        // Only a missing subfolder is created; either way dirname
                                        // goes one level deeper.
                                        if (!System.IO.Directory.Exists(dirname + Letters.BS + subFolder))
                                        {
                                            dirname = dirname + Letters.BS + subFolder;
                                            System.IO.Directory.CreateDirectory(dirname);
                                        }
                                        else
                                            dirname = dirname + Letters.BS + subFolder;

                                        remainder = remainder.Remove(0, position + 1);

                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }

                        string parent_dir = string.Empty;
                        // The counter counts up within a run of one parent folder and resets to 1
                        // when the folder changes.
                        int lastSeparator = srcMsgFiles[file_index].ToString().LastIndexOf('\\');
                        if (lastSeparator != -1)
                        {
                            parent_dir = srcMsgFiles[file_index].ToString().Substring(0, lastSeparator);
                            if (parent_dir == prevFolder || prevFolder.Length == 0)
                                file_name_index++;
                            else
                                file_name_index = 1;

                            prevFolder = parent_dir;
                        }
                        else
                            file_name_index = file_index;

                        // Mode 20 is passed with the rebuilt folder as target.
                        ReadFolderStructure(file_name_index, 20, null, dirname, this.srcMsgFiles[file_index].ToString(),
                            "", null, null, null, null);
                    }
                    catch (System.Exception ex)
                    {
                        // Each failure is logged against its source path, and later files still
                        // run.
                        this.LogFailure(this.srcMsgFiles[file_index].ToString(), ex);
                    }
                    // The increment sits outside the try so a failing file is passed over.
                    file_index++;
                }


                // No writer is disposed here; the status text is built right away.
                string status = string.Empty;
                if (this.isCancelled)
                    status = Letters.S80;
                else
                    status = Letters.S81;

                status = status + Letters.S82 + this.outputPathTextBox.Text.Trim();

                //Add to footer to log if logging is enabled
                try
                {
                    // Logging errors are swallowed so the reset and summary still happen.
                    this.LogText(Letters.S84 + this.outputPathTextBox.Text.Trim());
                    if (isCancelled)
                        LogText(Letters.S85);
                    else
                        LogText(Letters.S86);
                }
                catch { }
                // Read before ResetUi; the folder is opened at the end if it exists.
                string dest = this.outputPathTextBox.Text;
                ResetUi();
                MainWindow.TopMostMessageBox.Show(WithFailures(status),
                   windowTitle);
                if (this.isDemoVersion)
                {
                    status = Letters.S87;
                    MainWindow.TopMostMessageBox.Show(status,
                    windowTitle);
                }
                // The report and the output folder are each opened only if present.
                string pathToLog = this.reportFolder + Letters.S88;
                if (System.IO.File.Exists(pathToLog))
                {
                    Process.Start(Letters.S89, pathToLog);
                }

                if (System.IO.Directory.Exists(dest))
                {
                    Process.Start(Letters.S89, dest);
                }
            }
            catch (System.Exception ex)
            {
                // Errors outside the per-file try end the run with a message box.
                MessageBox.Show(ex.Message);
            }
        }





    }
}
