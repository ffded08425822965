/*
 * Turns a list of .msg paths into an output tree that mirrors their source folders, and builds a
 * tree view of source folders that hold .msg files. ConvertToHtml walks srcMsgFiles in list order,
 * derives each file's output folder from strSourceDirectory and outputPathTextBox, and hands each
 * file to ReadFolderStructure. FillTree runs on the background worker and adds nodes only through
 * folderTreeView.Invoke, calling AddTreeNode and reading lastAddedNode right after each call;
 * ScanFolderTree recurses the same way, and RefreshTreeView finishes on the UI thread. The two
 * cancel flags, isCancelled for conversion and isCancelRequested for scanning, are polled between
 * items, so the work stops early but never in the middle of one item.
 */
namespace MSGConverter
{
    using System;
    using System.IO;
    using System.Text;
    using System.Collections;
    using System.Windows.Forms;

    public partial class MainWindow : System.Windows.Forms.Form
    {
        /// <summary>
        /// Any exception for a single file is passed to LogFailure and the loop moves to the next
        /// file. Once the loop ends, the summary is logged, the UI is reset, the result dialogs are
        /// shown and Explorer windows are opened. Only an error outside the per-file handling
        /// reaches the outer catch, which shows the raw exception message.
        /// </summary>
        private void ConvertToHtml()
        {
            try
            {
                int iSourceDirectoryLength;
                // The starting length comes from the current strSourceDirectory. It is recomputed
                // for each file only when rootPrefix is empty; otherwise this value is used for
                // every file.
                iSourceDirectoryLength = strSourceDirectory.Length;
                string strSourceDirectoryPrev;
                // An empty previous folder means no folder has been seen yet, so the first file
                // counts as continuing a run and iFolderCount becomes 1.
                strSourceDirectoryPrev = string.Empty;
                int iFolderCount;
                iFolderCount = 0;
                string htmlFolder;
                string strCompletionMessage;
                int iFileIndex;
                // The bound "<= Count - 1" matches "< Count". With an empty list the loop body
                // never runs and the code goes straight to the completion messages.
                for (iFileIndex = 0; (iFileIndex <= (srcMsgFiles.Count - 1)); iFileIndex++)
                {
                    try
                    {
                        // Cancellation is checked once per file, before any work, so a file
                        // already handed to ReadFolderStructure always finishes.
                        if (isCancelled)
                        {
                            break;
                        }
                        try
                        {
                            // With an empty rootPrefix, each file brings its own root: the path up
                            // to its first backslash after the drive. A path shorter than three
                            // characters makes IndexOf or Substring throw; the empty catch then
                            // leaves the values from the previous file in place.
                            if (rootPrefix.Length == 0)
                            {
                                int iSeparatorIndex;
                                // The search starts at index 3 to skip the separator after the
                                // drive letter. For "C:\Mail\Inbox\a.msg" it finds index 7, so the
                                // source directory becomes "C:\Mail" and iSourceDirectoryLength is 7. With no later
                                // backslash, as in "C:\a.msg", the drive root "C:\" is used.
                                iSeparatorIndex = srcMsgFiles[iFileIndex].ToString().IndexOf(@"\", 3);
                                if (!(iSeparatorIndex == -1))
                                {
                                    strSourceDirectory = srcMsgFiles[iFileIndex].ToString().Substring(0, iSeparatorIndex);
                                    iSourceDirectoryLength = strSourceDirectory.Length;
                                }
                                else
                                {
                                    strSourceDirectory = srcMsgFiles[iFileIndex].ToString().Substring(0, 3);
                                    iSourceDirectoryLength = strSourceDirectory.Length;
                                }
                            }
                        }
                        catch
                        {
                        }

                        string strFileName;
                        strFileName = string.Empty;
                        int iIndex;
                        // Splits the full path at its last backslash into the file name and its
                        // folder. A path with no backslash skips this block, so strFileName stays
                        // empty and currentFolderPath keeps its old value.
                        iIndex = srcMsgFiles[iFileIndex].ToString().LastIndexOf('\\');
                        if (iIndex != -1)
                        {
                            strFileName = srcMsgFiles[iFileIndex].ToString().Substring(iIndex + 1);
                            currentFolderPath = srcMsgFiles[iFileIndex].ToString().Substring(0, iIndex);
                            string strShortPath;
                            strShortPath = currentFolderPath;
                            // Long folders are trimmed to their last 40 characters with ".." in
                            // front. A 55-character folder keeps characters 15 to 54 and becomes a
                            // 42-character string.
                            if (strShortPath.Length > 40)
                            {
                                strShortPath = strShortPath.Remove(0, strShortPath.Length - 40);
                                strShortPath = ".." + strShortPath;
                            }
                            currentFolderPath = strShortPath;
                            // Cuts at the last dot only, so "a.b.msg" becomes "a.b", and a name
                            // with no dot is kept whole.
                            iIndex = strFileName.ToString().LastIndexOf('.');
                            if (iIndex != -1)
                                strFileName = strFileName.ToString().Substring(0, iIndex);
                        }
                        string strOutputFolder;
                        strOutputFolder = string.Empty;
                        // The output root is the output folder plus the last segment of the source
                        // directory. "C:\Mail" writes under <output>\Mail. A creation error is
                        // logged and the file is skipped.
                        iIndex = strSourceDirectory.ToString().LastIndexOf('\\');
                        if (iIndex != -1)
                        {
                            strOutputFolder = strSourceDirectory.ToString().Substring(iIndex + 1);
                            try
                            {
                                strOutputFolder = outputPathTextBox.Text + @"\" + strOutputFolder;
                                if (!System.IO.Directory.Exists(strOutputFolder))
                                {
                                    System.IO.Directory.CreateDirectory(strOutputFolder);
                                }
                            }
                            catch (System.Exception ex)
                            {
                                LogFailure(srcMsgFiles[iFileIndex].ToString(), ex);
                                // Moves on to the next file without creating subfolders or calling
                                // ReadFolderStructure for this one.
                                continue;
                            }
                        }
                        else
                        {
                            // A source directory with no backslash has no last segment to mirror,
                            // so files are written straight into the output path.
                            strOutputFolder = outputPathTextBox.Text;
                        }

                        // For a drive root such as "C:\" the length 3 already counts the trailing
                        // backslash, so it drops to 2 to make the +1 below land just past it. With
                        // "C:\Sub\a.msg" and iSourceDirectoryLength 2, Substring(3) gives "Sub\a.msg"; with
                        // "C:\Mail" and iSourceDirectoryLength 7, Substring(8) also drops "C:\Mail\".
                        if (iSourceDirectoryLength == 3)
                            iSourceDirectoryLength = 2;
                        // This holds only when the file path is longer than the source prefix plus
                        // its separator. Otherwise no subfolders are made and the file goes to the
                        // output root chosen above.
                        if (iSourceDirectoryLength + 1 < srcMsgFiles[iFileIndex].ToString().Length)
                        {
                            string srcFile;
                            srcFile = srcMsgFiles[iFileIndex].ToString().Substring(iSourceDirectoryLength + 1);
                            iIndex = strSourceDirectory.ToString().LastIndexOf('\\');
                            if (iIndex != -1)
                            {
                                // The source directory's own backslash position is tested only to
                                // enter the loop. Inside, iIndex is reused for the relative path, so
                                // each leading segment gets a folder under strOutputFolder. The file name,
                                // having no backslash, ends the loop. "Inbox\Old\a.msg" creates
                                // strOutputFolder\Inbox and then strOutputFolder\Inbox\Old.
                                while ((iIndex != -1))
                                {
                                    iIndex = srcFile.IndexOf('\\');
                                    if (iIndex != -1)
                                    {
                                        string strSegment;
                                        strSegment = srcFile.Substring(0, iIndex);
                                        if (!System.IO.Directory.Exists(strOutputFolder + @"\" + strSegment))
                                        {
                                            strOutputFolder = strOutputFolder + @"\" + strSegment;
                                            // Both branches append the segment to strOutputFolder;
                                            // they differ only in whether the directory has to be
                                            // created first.
                                            System.IO.Directory.CreateDirectory(strOutputFolder);
                                        }
                                        else
                                            strOutputFolder = strOutputFolder + @"\" + strSegment;
                                        // Removes the consumed segment and its backslash so the
                                        // next IndexOf finds the next one. "Inbox\Old\a.msg"
                                        // becomes "Old\a.msg" and then "a.msg".
                                        srcFile = srcFile.Remove(0, iIndex + 1);
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        string strFileDirectory;
                        strFileDirectory = string.Empty;
                        int iIndexOfSlash;
                        // The folder of the file, as a full path, is what the run counter
                        // compares, so files with the same name in different folders still start a
                        // new run.
                        iIndexOfSlash = srcMsgFiles[iFileIndex].ToString().LastIndexOf('\\');
                        if (iIndexOfSlash != -1)
                        {
                            strFileDirectory = srcMsgFiles[iFileIndex].ToString().Substring(0, iIndexOfSlash);
                            // This counts files one after another in the same folder and restarts
                            // at 1 when the folder changes. For A\1, A\2, B\1 it gives 1, 2, 1.
                            // The count is only consistent if srcMsgFiles keeps each folder's
                            // files together.
                            if (strFileDirectory == strSourceDirectoryPrev || strSourceDirectoryPrev.Length == 0)
                                iFolderCount++;
                            else
                                iFolderCount = 1;
                            strSourceDirectoryPrev = strFileDirectory;
                        }
                        else
                            iFolderCount = iFileIndex;
                        // ReadFolderStructure gets the per-folder counter, the constant 3, the
                        // mirrored output folder and the full source path, with the remaining
                        // arguments empty or null. Anything it throws is caught just below and
                        // logged against this file.
                        ReadFolderStructure(iFolderCount, 3, null, strOutputFolder, srcMsgFiles[iFileIndex].ToString(), "", null, null, null, null);
                    }
                    catch (System.Exception ex)
                    {
                        // The loop goes on after logging, so a single bad file does not stop the
                        // run.
                        LogFailure(srcMsgFiles[iFileIndex].ToString(), ex);
                    }
                }
                // The headline depends only on isCancelled. The trimmed output path is then
                // appended on a new line.
                if (isCancelled)
                    strCompletionMessage = "ObleRa Exchange Converter: Extraction as terminated by User";
                else
                    strCompletionMessage = "ObleRa Exchange Converter: Extraction completed";
                strCompletionMessage = strCompletionMessage + "\r\nPlease see files in folder:  " + outputPathTextBox.Text.Trim();

                try
                {
                    // Errors while logging are swallowed, so the summary dialogs below still show.
                    LogText(StringResources.StringLookup.GetString(23518) + outputPathTextBox.Text.Trim());
                    if (isCancelled)
                        LogText("EXPORTSTOPPED");
                    else
                        LogText("EXPORTCOMPLETED");
                }
                catch
                {
                }
                // The output path is read before ResetUi runs, so the folder opened at the end is
                // the one taken from the box before the reset.
                htmlFolder = outputPathTextBox.Text;
                ResetUi();
                // WithFailures builds the final text from the completion message before it is
                // shown in a topmost box.
                MainWindow.TopMostMessageBox.Show(WithFailures(strCompletionMessage), windowTitle);
                if (isDemoVersion)
                {
                    strCompletionMessage = "Target output folder beneath Source folder";
                    MainWindow.TopMostMessageBox.Show(strCompletionMessage, windowTitle);
                }
                string strListFile;
                // The CSV folder list and the output folder are each opened in Explorer only when
                // they exist on disk. Neither one depends on the other.
                strListFile = reportFolder + @"\MsgFolderList.csv";
                if (File.Exists(strListFile))
                {
                    System.Diagnostics.Process.Start("explorer.exe", strListFile);
                }
                if (System.IO.Directory.Exists(htmlFolder))
                {
                    System.Diagnostics.Process.Start("explorer.exe", htmlFolder);
                }
            }
            catch (System.Exception excep)
            {
                System.Windows.Forms.MessageBox.Show(excep.Message);
            }
        }
        /// <summary>
        /// Returns everything before the last backslash: "C:\Mail\a.msg" gives "C:\Mail" and "C:\"
        /// gives "C:". Input with no backslash comes back unchanged.
        /// </summary>
        private string GetParentPath(string BrowseFile)
        {
            int iIndex;
            iIndex = BrowseFile.LastIndexOf("\\");
            return iIndex != -1 ? BrowseFile.Substring(0, iIndex) : BrowseFile;
        }
        /// <summary>
        /// While the worker thread is alive, closing is refused: the thread is paused while the
        /// alert is open, then resumed, and e.Cancel keeps the window. Otherwise the user is asked
        /// to confirm. Yes deletes tempFolder recursively, ignoring errors, and then kills the
        /// process at once, so no later closing or cleanup code runs. Any exception in the handler
        /// is swallowed.
        /// </summary>
        private void HandleFormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            string strAlert;
            System.Windows.Forms.MessageBoxButtons iButton;
            try
            {
                try
                {
                    // If the pause or resume throws, the empty catch lets the code fall through to
                    // the close prompt instead of blocking the close.
                    if ((worker != null) && (worker.IsAlive))
                    {
                        if (worker != null) worker.Suspend();
                        strAlert = "A data extraction is still in progress...please wait until it's completed.";
                        iButton = System.Windows.Forms.MessageBoxButtons.OK;
                        System.Windows.Forms.MessageBox.Show(strAlert, windowTitle, iButton, System.Windows.Forms.MessageBoxIcon.Exclamation);
                        if (worker != null) worker.Resume();

                        e.Cancel = true;
                        return;
                    }
                }
                catch
                {
                }

                string strMsg;
                strMsg = "Do you want to close the ObleRa Exchange Converter";
                System.Windows.Forms.MessageBoxButtons msgButton;
                msgButton = System.Windows.Forms.MessageBoxButtons.YesNo;
                System.Windows.Forms.DialogResult msgResult;
                msgResult = System.Windows.Forms.MessageBox.Show(strMsg, windowTitle, msgButton, System.Windows.Forms.MessageBoxIcon.Question);
                if (msgResult == System.Windows.Forms.DialogResult.Yes)
                {
                    try
                    {
                        Directory.Delete(tempFolder, true);
                    }
                    catch
                    {
                    }
                    // Kill ends the process right here, so the close never finishes through the
                    // normal form path.
                    System.Diagnostics.Process.GetCurrentProcess().Kill();
                }
                else
                {
                    // A No answer keeps the window open.
                    e.Cancel = true;
                }
            }
            catch
            {
            }
        }
        private void HandleIdleEvent(object sender, System.EventArgs e)
        {
        }
        private void HandleNoopEvent(object sender, System.EventArgs e)
        {
        }
        private void HandleBlankEvent(object sender, System.EventArgs e)
        {
        }
        /// <summary>
        /// Nothing happens while the check box is hidden. When checked, the output box is set to
        /// the parent of strSourceDirectory and browsing is turned off. When cleared, the output
        /// goes back to a Desktop subfolder and browsing is turned on again.
        /// </summary>
        private void HandleSameFolderCheckChanged(object sender, System.EventArgs e)
        {
            if (sameFolderCheckBox.Visible)
            {
                if (sameFolderCheckBox.Checked)
                {

                    //Get source directory name and modify output field to beneath source directory
                    int ipos;

                    ipos = strSourceDirectory.ToString().LastIndexOf('\\');
                    if (ipos != -1)
                    {
                        // "C:\Mail" gives "C:". ConvertToHtml later appends the source directory's
                        // last segment, so the output root becomes "C:\Mail" again, provided
                        // strSourceDirectory has not changed by then.
                        outputPathTextBox.Text = strSourceDirectory.Substring(0, ipos);
                    }
                    else
                        outputPathTextBox.Text = strSourceDirectory;
                    // converkit is set from the same lookup entry in both branches of the check.
                    converkit = StringResources.StringLookup.GetString(3458);
                    browseButton.Enabled = false;
                }
                else
                {
                    string strTimeStamp;
                    System.DateTime CDate = System.DateTime.Now;
                    strTimeStamp = CDate.ToString("yyyy-MM-dd-HH-mm-ss-fff");
                    string strOutputFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
                    // For one particular outputFolderName the folder name gets a timestamp down to
                    // milliseconds, so toggling again gives a new folder each time. Every other
                    // name always maps to the same Desktop folder.
                    if (outputFolderName != "Lotus Notes")
                        strOutputFolder = strOutputFolder + @"\" + outputFolderName;
                    else
                        strOutputFolder = strOutputFolder + @"\" + outputFolderName + @"_" + strTimeStamp;
                    outputPathTextBox.Text = strOutputFolder;
                    converkit = StringResources.StringLookup.GetString(3458);
                    browseButton.Enabled = true;
                }
            }
        }
        /// <summary>
        /// Runs only if "Logs.exe" is in the working directory. It starts the tool with
        /// toolArguments and blocks the calling thread until the tool exits; only then do
        /// generateLogFile and CheckMissing run. Any error is swallowed.
        /// </summary>
        private void RunToolAndVerify(object sender, System.EventArgs e)
        {
            try
            {
                if (File.Exists("Logs.exe"))
                {
                    System.Diagnostics.Process p;
                    p = System.Diagnostics.Process.Start("Logs.exe", toolArguments);
                    p.WaitForExit();
                    generateLogFile();
                    CheckMissing();
                }
            }
            catch
            {
            }
        }
        private void OpenHelp(object sender, System.EventArgs e)
        {
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("https://www.oblera.example"));
        }
        /// <summary>
        /// Any dialog result except Cancel sets sourceIsDefault. That switches FillTree to list the
        /// chosen files instead of scanning folders. The folder of the first chosen file goes into
        /// the source box; if that path has no backslash, the box is left as it was.
        /// </summary>
        private void BrowseFiles(object sender, System.EventArgs e)
        {
            try
            {
                System.Windows.Forms.DialogResult fdResult = openFileDialog.ShowDialog();
                if (!(fdResult == DialogResult.Cancel))
                {
                    sourceIsDefault = true;
                    var strFileNames = openFileDialog.FileNames;
                    // The program splits paths on '\\'; under Mono the dialog gives them with '/'.
                    strFileNames = Array.ConvertAll(strFileNames, f => f.Replace(System.IO.Path.DirectorySeparatorChar, '\\'));
                    int iFileCount;
                    iFileCount = strFileNames.Length;
                    if (iFileCount > 0)
                    {
                        int iIndex;
                        iIndex = strFileNames[0].ToString().LastIndexOf('\\');
                        if (!(iIndex == -1))
                        {
                            sourceDirectoryTextBox.Text = strFileNames[0].Substring(0, iIndex);
                        }
                    }
                }
            }
            catch
            {
                // On an error only the loading panel is hidden; the source box is left untouched.
                loadingGroup.Visible = false;
            }
        }
        /// <summary>
        /// A Yes answer sets isCancelRequested, which the scanning loops in FillTree and
        /// ScanFolderTree poll to stop early; a No answer clears it. RefreshTreeView clears it
        /// again after each scan.
        /// </summary>
        private void ConfirmStop(object sender, System.EventArgs e)
        {
            string strResult;
            strResult = "Do you want to generate file name's using From, To, Date and Subject fields";
            System.Windows.Forms.MessageBoxButtons msgButton;
            msgButton = System.Windows.Forms.MessageBoxButtons.YesNo;
            System.Windows.Forms.DialogResult msgResult;
            msgResult = System.Windows.Forms.MessageBox.Show(strResult, windowTitle, msgButton, System.Windows.Forms.MessageBoxIcon.Question);
            if (msgResult == System.Windows.Forms.DialogResult.Yes)
                isCancelRequested = true;
            else
                isCancelRequested = false;
        }
        /// <summary>
        /// Runs on the UI thread via Invoke. Callers read lastAddedNode right after Invoke returns
        /// to get the new node. parentNode may be null only while the tree is empty.
        /// </summary>
        public void AddTreeNode(System.Windows.Forms.TreeNode parentNode, string strSource, int iImage, int iSelectedImage)
        {
            statusLabel.Text = strSource + " - Source File";

            // The first node ever added becomes the single root, is selected and takes focus, and
            // parentNode is not used.
            if (folderTreeView.Nodes.Count == 0)
            {
                lastAddedNode = folderTreeView.Nodes.Add(strSource, strSource, iImage, iSelectedImage);
                folderTreeView.SelectedNode = folderTreeView.Nodes[0];
                folderTreeView.Focus();
            }
            else
            {
                // The label is also passed as the node key, so labels double as lookup keys in
                // Nodes.
                lastAddedNode = parentNode.Nodes.Add(strSource, strSource, iImage, iSelectedImage);
            }
            // Expanding after every add keeps the whole tree open while the scan is still filling
            // it.
            folderTreeView.ExpandAll();
        }
        /// <summary>
        /// For each direct subfolder, checks whether any .msg file exists anywhere beneath it. Only
        /// such folders get a node, labelled with the count of .msg files directly inside them, and
        /// only they are searched further. With "Inbox" holding no .msg files and "Inbox\Old"
        /// holding 2, the nodes are "Inbox (0)" with a child "Old (2)". A subfolder that cannot be
        /// read is skipped; an error listing strBrowseFolder itself ends this level.
        /// </summary>
        private void ScanFolderTree(string strBrowseFolder, System.Windows.Forms.TreeNode PNode)
        {
            try
            {
                string strBrowseFile;
                strBrowseFile = string.Empty;
                string[] strDirs = Directory.GetDirectories(strBrowseFolder, "*", SearchOption.TopDirectoryOnly);
                int iChild;
                for (iChild = 0; iChild < strDirs.Length; iChild++)
                {
                    // Cancellation stops the walk at the next subfolder, and the recursive calls
                    // above see the same flag and stop too.
                    if (isCancelRequested)
                    {
                        break;
                    }
                    // Listings use the platform's separator; the paths below are split on backslashes.
                    strBrowseFile = strDirs[iChild].Replace(System.IO.Path.DirectorySeparatorChar, '\\');
                    //Get only child directory
                    string strChild;
                    strChild = string.Empty;
                    int iIndex;
                    iIndex = strBrowseFile.ToString().LastIndexOf('\\');
                    if (iIndex != -1)
                    {
                        strChild = strBrowseFile.ToString().Substring(iIndex + 1);
                    }
                    try
                    {
                        int iMsgFiles;
                        string[] strFiles = Directory.GetFiles(strBrowseFile, "*", SearchOption.AllDirectories);
                        if (strFiles.Length != 0)
                        {
                            bool IsMsgFile;
                            IsMsgFile = false;
                            int iFile;
                            for (iFile = 0; iFile < strFiles.Length; iFile++)
                            {
                                if (isCancelRequested)
                                {
                                    break;
                                }
                                string strFilePath;
                                strFilePath = strFiles[iFile];
                                // Lower-casing makes the match case-insensitive, so "A.MSG"
                                // counts. The search stops at the first match because presence is
                                // all it needs.
                                if (strFilePath.ToLower().EndsWith(".msg"))
                                {
                                    IsMsgFile = true;
                                    break;
                                }
                            }
                            if (IsMsgFile)
                            {
                                int iMcount;
                                iMcount = 0;
                                // The node's count uses only the top level of this folder, not the
                                // deep listing above.
                                strFiles = Directory.GetFiles(strBrowseFile, "*", SearchOption.TopDirectoryOnly);
                                for (iMsgFiles = 0; iMsgFiles < strFiles.Length; iMsgFiles++)
                                {
                                    if (isCancelRequested)
                                    {
                                        break;
                                    }
                                    string strFilePath;
                                    strFilePath = strFiles[iMsgFiles];
                                    if (strFilePath.ToLower().EndsWith(".msg"))
                                    {
                                        iMcount = iMcount + 1;
                                    }
                                }
                                // Invoke blocks until AddTreeNode has run on the UI thread, so
                                // lastAddedNode on the next line is the node just added.
                                folderTreeView.Invoke(new Add(AddTreeNode), new object[]{PNode,
                                                        strChild + " (" + iMcount.ToString() + ")", 2, 2});
                                TreeNode Child;
                                Child = lastAddedNode;
                                // Folder nodes here are tagged with a trailing backslash, unlike
                                // the source node that FillTree tags.
                                Child.Tag = strBrowseFile + @"\";
                                ScanFolderTree(strBrowseFile, Child);
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Called from the background worker, so every tree change goes through folderTreeView.Invoke.
        /// </summary>
        public void FillTree()
        {
            try
            {
                // Folder mode: a machine-name root, then a source node with its direct .msg count,
                // then a recursive scan. File mode, after BrowseFiles: the same root, a node for
                // the folder of the first chosen file, and one child node per chosen file.
                if (sourceIsDefault == false)
                {
                    folderTreeView.Invoke(new Add(AddTreeNode), new object[]{null, System.Environment.MachineName,
                                        0, 0});
                    TreeNode Parent;
                    Parent = lastAddedNode;
                    string strNodeText;
                    strNodeText = string.Empty;
                    try
                    {
                        int iMcount;
                        iMcount = 0;
                        // Only files directly in the source folder are counted. If listing fails,
                        // the label falls back to the bare path.
                        string[] strFiles = Directory.GetFiles(strSourceDirectory, "*", SearchOption.TopDirectoryOnly);
                        int iMsgFiles;
                        for (iMsgFiles = 0; iMsgFiles < strFiles.Length; iMsgFiles++)
                        {
                            if (isCancelRequested)
                            {
                                break;
                            }
                            string strFilePath;
                            strFilePath = strFiles[iMsgFiles];
                            if (strFilePath.ToLower().EndsWith(".msg"))
                            {
                                iMcount = iMcount + 1;
                            }
                        }
                        // A source folder "C:\Mail" with three .msg files at its top level gives
                        // "C:\Mail (3)".
                        strNodeText = strSourceDirectory + " (" + iMcount.ToString() + ")";
                    }
                    catch
                    {
                        strNodeText = strSourceDirectory;
                    }
                    folderTreeView.Invoke(new Add(AddTreeNode), new object[]{Parent,
                                    strNodeText, 2, 2});
                    Parent = lastAddedNode;
                    Parent.Tag = strSourceDirectory;
                    // The scan starts from the text box path, while the node label and tag use
                    // strSourceDirectory, taken from the same box when the scan began.
                    ScanFolderTree(sourceDirectoryTextBox.Text, Parent);
                    // The worker thread calls this; RefreshTreeView sends itself to the UI thread.
                    RefreshTreeView();

                }
                else
                {
                    string strBrowse;
                    strBrowse = string.Empty;
                    var strFileNames = openFileDialog.FileNames;
                    strFileNames = Array.ConvertAll(strFileNames, f => f.Replace(System.IO.Path.DirectorySeparatorChar, '\\'));
                    int imcount;
                    imcount = strFileNames.Length;
                    if (strFileNames.Length != 0)
                    {
                        int iFound;
                        iFound = strFileNames[0].ToString().LastIndexOf('\\');
                        if (!(iFound == -1))
                        {
                            // strSourceDirectory is overwritten with the folder of the first
                            // chosen file, even if other files came from elsewhere.
                            strSourceDirectory = strFileNames[0].ToString().Substring(0, iFound);
                            folderTreeView.Invoke(new Add(AddTreeNode), new object[]{null, System.Environment.MachineName,
                                        0, 0});
                            TreeNode sourceNode;
                            sourceNode = lastAddedNode;
                            folderTreeView.Invoke(new Add(AddTreeNode), new object[]{sourceNode,
                                    strSourceDirectory, 2, 2});
                            sourceNode = lastAddedNode;
                            sourceNode.Tag = strSourceDirectory;
                            // In the demo build only the first 25 chosen files get nodes: choosing
                            // 40 adds 25, and the rest are left out.
                            if (isDemoVersion)
                            {
                                if (imcount > 25)
                                {
                                    imcount = 25;
                                }
                            }

                            int iFile;
                            for (iFile = 0; iFile < imcount; iFile++)
                            {
                                strBrowse = strFileNames[iFile];
                                string strBrowseFile;
                                strBrowseFile = string.Empty;
                                int iIndex;
                                iIndex = strBrowse.ToString().LastIndexOf('\\');
                                if (!(iIndex == -1))
                                {
                                    strBrowseFile = strBrowse.ToString().Substring(iIndex + 1);
                                }
                                // Names longer than five characters that end in ".html" lose that
                                // ending. Because Replace removes every occurrence, "a.html.html"
                                // shows as "a". A name of exactly ".html" is kept, and ".msg"
                                // names are shown unchanged.
                                if (strBrowseFile.Length > 5)
                                {
                                    string strExtension;
                                    strExtension = strBrowseFile.Substring(strBrowseFile.Length-5, 5);
                                    if (strExtension == ".html")
                                        strBrowseFile = strBrowseFile.Replace(".html", "");
                                }
                                folderTreeView.Invoke(new Add(AddTreeNode), new object[]{sourceNode,
                                        strBrowseFile, 23, 23});
                                TreeNode tFiles;
                                tFiles = lastAddedNode;
                                // File nodes carry the full file path as their Tag.
                                tFiles.Tag = strBrowse;
                            }
                        }
                        // selectedNodePath is set to the first file here, but RefreshTreeView
                        // replaces it with the root node's path whenever the tree has nodes.
                        openFileDialog.FileName = strFileNames[0];
                        selectedNodePath = openFileDialog.FileName;
                        RefreshTreeView();
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }
        /// <summary>
        /// Report completed process
        /// </summary>
        private void RefreshTreeView()
        {
            // Off the UI thread, it re-runs itself through Invoke and returns. On the UI thread it
            // hides the cancel button and loading panel and clears isCancelRequested, so the next
            // scan starts without a pending cancel. It then sorts the tree and selects the root.
            try
            {
                if (folderTreeView.InvokeRequired == false)
                {
                    cancelButton.Visible = false;
                    isCancelRequested = false;
                    loadingGroup.Visible = false;
                    // With no custom sorter, Sort orders the nodes alphabetically at every level.
                    folderTreeView.Sort();
                    if (folderTreeView.Nodes.Count > 0)
                    {                        
                        // FullPath of the root is just its text, the machine name.
                        selectedNodePath = folderTreeView.Nodes[0].FullPath;
                        folderTreeView.ExpandAll();
                        folderTreeView.SelectedNode = folderTreeView.Nodes[0];
                        folderTreeView.Focus();
                    }
                    else
                    {
                        selectedNodePath = strSourceDirectory;
                        folderTreeView.ExpandAll();
                        folderTreeView.Focus();
                    }
                }
                else
                {
                    Invoke(new CloseHandler(RefreshTreeView));
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// As a BackgroundWorker DoWork handler this runs off the UI thread, which is why FillTree
        /// uses Invoke. Exceptions are swallowed, so the completion event reports no error.
        /// </summary>
        private void HandleDoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                FillTree();
            }
            catch
            {
            }
        }
        /// <summary>
        /// Only clicks in column 2 of a data row open the menu; header clicks have a RowIndex of
        /// -1. The row index is stored in the menu's Tag for its item handlers to read.
        /// </summary>
        private void HandleCellClick(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0 && e.ColumnIndex == 2)
            {
                gridContextMenu.Tag = e.RowIndex;
                gridContextMenu.Show(System.Windows.Forms.Cursor.Position);
            }
        }
        /// <summary>
        /// Reduces each row's status in column 1 to the text inside its parentheses, then decides
        /// whether any work is left. "Inbox (Created PST..)" loses "Inbox (", "Created PST" and ")"
        /// and becomes "..". "Inbox (12)" becomes "12", which counts as work still to do.
        /// </summary>
        private void ValidateGridEntries(object sender, System.EventArgs e)
        {
            bool blnAlreadyRun;
            blnAlreadyRun = true;
            // gridMailboxes is rebuilt from scratch on every check, one entry per readable row.
            gridMailboxes.Clear();
            var enumerator = ((System.Collections.IEnumerable)this.filesDataGridView.Rows).GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    var dgRow = (DataGridViewRow)enumerator.Current;
                    try
                    {
                        string strStatus;
                        // A null cell value makes ToString throw, and the outer catch skips that
                        // row.
                        strStatus = dgRow.Cells[1].Value.ToString();
                        try
                        {
                            int iLoc;
                            // Keeps only the text after the " (", with "Created PST" and ")"
                            // removed. Text without " (" is kept whole.
                            iLoc = strStatus.IndexOf(" (", 0);
                            if (!(iLoc == -1))
                            {
                                strStatus = strStatus.Remove(0, iLoc + 2);
                                strStatus = strStatus.Replace("Created PST", "");

                                strStatus = strStatus.Replace(")", "");

                            }
                        }
                        catch
                        {
                        }
                        gridMailboxes.Add(strStatus);
                        // blnAlreadyRun stays true only if every readable row reduces to exactly "..".
                        // Rows whose cell cannot be read are skipped. An empty grid also leaves it
                        // true and shows the message.
                        if (strStatus != "..")
                        {
                            blnAlreadyRun = false;
                        }
                    }
                    catch
                    {
                    }
                }
            }
            finally
            {
                // Dispose enumerator if supported.
                var disposable = enumerator as IDisposable;
                if (disposable != null) disposable.Dispose();
            }
            if (blnAlreadyRun)
            {
                string msg;
                msg = "This export has already been run, please see file list in the grid above";
                System.Windows.Forms.MessageBoxButtons msgButton;
                msgButton = System.Windows.Forms.MessageBoxButtons.OK;
                System.Windows.Forms.MessageBox.Show(msg, windowTitle, msgButton, System.Windows.Forms.MessageBoxIcon.Exclamation);
            }
            else
            {
                // The action button is disabled and the first tab selected before the work starts.
                // For any other selectedOutputIndex the button stays disabled and nothing starts.
                actionButton.Enabled = false;
                mainTabControl.SelectedIndex = 0;
                // Only entries 30, 31, 32 and 33 start work here.
                if (selectedOutputIndex == 30 || selectedOutputIndex == 31)
                {
                    StartWorker();
                }
                else if (selectedOutputIndex == 32 || selectedOutputIndex == 33)
                {
                    // StartLoading is used for entries 32 and 33, while StartWorker serves entries
                    // 30 and 31.
                    StartLoading();
                }
            }

        }
    }
}
