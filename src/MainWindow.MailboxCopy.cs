/*
 * Copies a list of local source files into Exchange mailbox folders, one file per pass, by working
 * out an Exchange folder for each file and handing both to ReadFolderStructure. The full-path
 * checkbox takes a mailbox name from each file's first folder below the source directory, maps it
 * to an address through folderNames and gridMailboxes, and impersonates that user first. The
 * entire-mailbox checkbox sends folders to the mailbox's well-known folders by name, and otherwise
 * each file's relative folder is recreated below a target folder. Mailbox, folder and
 * source-directory state lives in fields and carries over from one file to the next. When the loop
 * ends, the method logs, resets the window, shows summary messages and opens the report file if it
 * exists.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Resources;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using System.Runtime;
using System.Security.Cryptography;
using System.Text.RegularExpressions;

using Aspose.Email;
using Aspose.Email.Clients;
using Aspose.Email.Clients.Exchange;
using Aspose.Email.Clients.Exchange.WebService;
using Aspose.Email.Mapi;
using Aspose.Pdf;
using Aspose.Email.Mime;

namespace MSGConverter
{
    public partial class MainWindow : System.Windows.Forms.Form
    {
        /// <summary>
        /// Relative folder of the file being processed. It is overwritten for each file before
        /// ReadFolderStructure runs.
        /// </summary>
        private string strPrefix = string.Empty;
        /// <summary>
        /// Destination path, formed as the output text box value, a slash and the last segment of
        /// the source directory. Folder-only mode creates every file's folder below this path.
        /// </summary>
        private string strTargetFolderPath;
        /// <summary>
        /// Mailbox whose URIs anchor every folder lookup. In full-path mode it is replaced for each
        /// file after impersonation. Otherwise it must already be loaded before CopyMailbox runs,
        /// because its RootUri is read right away.
        /// </summary>
        private ExchangeMailboxInfo exchMailBoxForStructure = null;
        /// <summary>
        /// Folder found or created for the target path. In entire-mailbox full-path mode it is the
        /// mailbox root instead.
        /// </summary>
        private ExchangeFolderInfo exchFolder = null;
        /// <summary>
        /// Root of the local tree. Paths in srcMsgFiles are cut relative to its length, and
        /// CopyMailbox rewrites it when rootPrefix is empty.
        /// </summary>
        public string strSourceDirectory = "";
        private CheckBox chkEntireMailbox;
        private CheckBox chkFullPath;
        private CheckBox chkFromDelTag;
        /// <summary>
        /// Address of the last successful impersonation. It is set only after ImpersonateUser
        /// returns without throwing.
        /// </summary>
        private string g_strUser = string.Empty;
        /// <summary>
        /// The latest file's relative folder and impersonated mailbox name, copied just before its
        /// folder lookup.
        /// </summary>
        private string zAcc_strRelativeFolder = string.Empty;
        private string zAcc_strImpersonator = string.Empty;

        #region WebServiceClient
        #endregion

        #region Copy Mailbox

        /// <summary>
        /// Runs the whole copy on the calling thread: it prepares the target folder, loops over
        /// srcMsgFiles, and then reports. Failures inside a file's pass are logged through
        /// LogFailure, and the loop goes on. Only an exception outside those handlers reaches the
        /// outer catch, which stops the run.
        /// </summary>
        private void CopyMailbox()
        {
            try
            {
                // The destination folder name is taken as typed. It is not trimmed here, unlike
                // the copy used for the closing message.
                string strExchangeFolder = outputPathTextBox.Text;
                
                string _strFolder = string.Empty;
                // The target folder name is the last segment of the source directory. For example,
                // source "D:\Mail\Smith" with destination "Import" gives strTargetFolderPath
                // "Import/Smith". A source with no backslash adds an empty segment, giving
                // "Import/".
                int intTarget = strSourceDirectory.LastIndexOf('\\');
                if (intTarget != -1)
                {
                    _strFolder = strSourceDirectory.Substring(intTarget + 1);
                }
                strTargetFolderPath = strExchangeFolder + "/" + _strFolder;
               
                // In folder-only mode the target is looked up, and created if missing, once before
                // any file is read, under the root of the mailbox already loaded into
                // exchMailBoxForStructure. In full-path mode it is resolved per file, after
                // impersonation.
                if (!chkFullPath.Checked)
                {
                    Client.FolderExists(exchMailBoxForStructure.RootUri, strTargetFolderPath, out exchFolder);
                    // The folder is created only when the lookup leaves exchFolder null, so an
                    // existing target folder is reused.
                    if (exchFolder == null)
                        exchFolder = Client.CreateFolder(exchMailBoxForStructure.RootUri, strTargetFolderPath);
                }

                // strImpersonateUser holds the source-folder name of the mailbox last switched to.
                // strPreviousImpersonateUser holds its mapped address, which is compared for each
                // file so the switch is logged only when the address changes.
                string strImpersonateUser = string.Empty;
                string strPreviousImpersonateUser = string.Empty;

                bool blnDone = true;
                // Index of the separator that follows the source directory in every file path.
                // Adding one gives the start of the part below the source.
                int intStartPos = strSourceDirectory.Length;
                string currentDirectory = string.Empty;
                // Count of consecutive files that share one directory, passed as the first
                // argument of ReadFolderStructure.
                int subjectLevel = 0;

                // The file index i drives the whole upload. Every failure inside one iteration is
                // swallowed or skipped, so one bad file never stops the remaining ones. The only
                // exception is the isCancelled break.
                for (int i = 0; i < srcMsgFiles.Count; i++)
                {
                    // In full-path mode each file chooses its own mailbox, so impersonation and
                    // the mailbox lookup run again for every file.
                    if (chkFullPath.Checked)
                    {
                        try
                        {
                            string _strMappedAddress = string.Empty;
                            string _strMailboxName = srcMsgFiles[i].ToString();
                            // The source directory and the following separator are removed, and
                            // then only the first segment is kept as the mailbox name. For
                            // example, "D:\Mail\jdoe\Inbox\a.msg" with source "D:\Mail" gives
                            // "jdoe". A path no longer than the source plus one character throws
                            // here, and the catch below logs the file and skips it.
                            _strMailboxName = _strMailboxName.Substring(strSourceDirectory.Length + 1);

                            int _indOf = _strMailboxName.IndexOf('\\');
                            if (_indOf != -1)
                            {
                                _strMailboxName = _strMailboxName.Substring(0, _indOf);
                            }

                            // The name is empty when the character after the separator is another
                            // backslash. Such a file is skipped without logging.
                            if (_strMailboxName == "")
                                continue;

                            // folderNames and gridMailboxes are parallel
                            // lists: entry j of one pairs with entry j of the other. A match means
                            // the mailbox name starts with the pattern, ignoring case. The first
                            // match in list order wins, so a more specific pattern must come
                            // before a shorter one that is a prefix of it.
                            for (int j = 0; j < folderNames.Count; j++)
                            {
                                try
                                {
                                    // IndexOf returns 0 only when the pattern starts the name, so
                                    // this is a prefix test. An empty pattern returns 0 and
                                    // matches any name. A null pattern throws, and the empty catch
                                    // just moves on to the next entry.
                                    if (_strMailboxName.IndexOf(
                                        folderNames[j],
                                        0,
                                        _strMailboxName.Length,
                                        StringComparison.OrdinalIgnoreCase) == 0)
                                    {
                                        _strMappedAddress = gridMailboxes[j];
                                        break;
                                    }
                                }
                                catch
                                {
                                }
                            }

                            // A mapped address of "XXX" skips the file without logging. When no
                            // pattern matched, the address is still empty, and it goes on to
                            // impersonation as it is.
                            if (_strMappedAddress != "XXX")
                            {
                                try
                                {
                                    // Impersonation is tried twice. If the second attempt also
                                    // throws, the outer catch logs this file and skips it.
                                    try
                                    {
                                        // The address is sent as an SMTP address. g_strUser
                                        // changes only after this call returns.
                                        Client.ImpersonateUser(ItemChoice.SmtpAddress,
                                            _strMappedAddress);

                                        g_strUser = _strMappedAddress;
                                    }
                                    catch (Exception exc)
                                    {
                                        // && binds tighter than ||, so the invalid-id message only
                                        // counts when selectedOutputIndex is exactly 31. The conversion
                                        // message counts on its own.
                                        if ( (exc.Message.IndexOf( "Conversion failed when converting from a character string to uniqueidentifier.", 0) != -1) ||
                                              exc.Message.IndexOf( "Additional information: The email id is invalid.", 0) != -1 && selectedOutputIndex == 31)
                                        {
                                            // On either listed message the connection is refreshed
                                            // before the retry. Any other error waits 5000 ms,
                                            // that is five seconds, and retries on the same
                                            // connection.
                                            RefreshExchangeConnection();
                                        }
                                        else
                                        {
                                            Thread.Sleep(5000);
                                        }

                                        Client.ImpersonateUser(ItemChoice.SmtpAddress,
                                            _strMappedAddress);

                                        g_strUser = _strMappedAddress;
                                    }

                                    // The mailbox info is fetched again for every file, even when
                                    // the user has not changed, so all URIs used later in this
                                    // pass belong to the impersonated mailbox.
                                    exchMailBoxForStructure = Client.GetMailboxInfo(_strMappedAddress);
                                    String _strUser = _strMappedAddress;
                                    // Consecutive files of one mailbox log a single switch. For
                                    // example, files under "jdoe", then "jdoe", then "asmith" log
                                    // twice.
                                    if (_strUser != strPreviousImpersonateUser)
                                    {
                                        // An empty address skips the log lines but is still
                                        // recorded as the previous user below.
                                        if (_strUser.Length > 0)
                                        {
                                            try
                                            {
                                                string strText = string.Empty;
                                                strText = "Impersonating impersonator " + _strMailboxName;
                                                LogText(strText);

                                                strText = "Succesfully impersonated pattern " + _strUser;
                                                LogText(strText);
                                            }
                                            catch
                                            {
                                            }
                                        }

                                        strImpersonateUser = _strMailboxName;
                                        strPreviousImpersonateUser = _strUser;

                                    }
                                }
                                catch (System.Exception ex)
                                {
                                    LogFailure(srcMsgFiles[i].ToString(), ex);
                                    continue;
                                }
                            }
                            else
                            {
                                continue;
                            }

                            // Entire-mailbox mode sets exchFolder to the mailbox root. The inner
                            // scan uses the first segment below the source of file 0 as a
                            // reference and stops at the first later file whose path below the
                            // source does not begin with it.
                            if (chkEntireMailbox.Checked)
                            {
                                try
                                {
                                    string _strPathBelowSource = string.Empty;
                                    string _strReferenceFolder = string.Empty;

                                    for (int j = 0; j < srcMsgFiles.Count; j++)
                                    {
                                        // The search starts at intStartPos, so it finds the
                                        // separator right after the source directory. This also
                                        // overwrites intTarget from the setup above.
                                        intTarget = srcMsgFiles[j].ToString().IndexOf('\\', intStartPos);
                                        if (intTarget != -1)
                                        {
                                            _strPathBelowSource = srcMsgFiles[j].ToString().Substring(intTarget + 1);

                                            if (j > 0)
                                            {
                                                if (_strPathBelowSource.IndexOf(_strReferenceFolder, 0) != 0)
                                                {
                                                    blnDone = false;
                                                    break;
                                                }
                                            }
                                            else
                                            {
                                                // For file 0 the reference keeps only the first
                                                // segment. For example, "jdoe\Inbox\a.msg" gives
                                                // "jdoe".
                                                _strReferenceFolder = _strPathBelowSource;
                                                intTarget = _strReferenceFolder.IndexOf("\\", 0);
                                                if (intTarget != -1)
                                                {
                                                    _strReferenceFolder = _strReferenceFolder.Substring(0, intTarget);
                                                }
                                            }
                                        }
                                    }
                                }
                                catch
                                {
                                }

                                exchFolder = Client.GetFolderInfo(exchMailBoxForStructure.RootUri);
                            }
                            else
                            {
                                // Without entire-mailbox mode the target folder is looked up again
                                // in this user's mailbox and created there when missing.
                                Client.FolderExists(exchMailBoxForStructure.RootUri, 
                                                                 strTargetFolderPath,
                                                                 out exchFolder);
                                if (exchFolder == null) 
                                    exchFolder = Client.CreateFolder(exchMailBoxForStructure.RootUri,
                                                                      strTargetFolderPath);
                            }
                        }
                        catch (Exception ex)
                        {
                            // Without its mailbox the file is not uploaded at all, rather than into
                            // the mailbox of the user impersonated before.
                            LogFailure(srcMsgFiles[i].ToString(), ex);
                            continue;
                        }
                    }

                    // Begin read folder structure
                    try
                    {
                        // Once isCancelled is set, the loop stops before this file, and
                        // all remaining files are left unread.
                        if (isCancelled)
                            break;

                        try
                        {
                            // When rootPrefix is empty, the source directory is derived again
                            // from each file. The search starts at index 3 so that a drive root
                            // like "C:\" is not taken as the end of the path. For example,
                            // "C:\Mail\x\a.msg" gives "C:\Mail". This overwrites
                            // strSourceDirectory, and later iterations use the new value when
                            // extracting the mailbox name.
                            if (rootPrefix.Length == 0)
                            {
                                // IndexOf throws when the path is shorter than three characters,
                                // and Substring throws when it is shorter than three in the else
                                // branch. The empty catch then keeps the previous
                                // strSourceDirectory.
                                int intPos = srcMsgFiles[i].ToString().IndexOf("\\", 3);

                                if (intPos != -1)
                                {
                                    strSourceDirectory = srcMsgFiles[i].ToString().Substring(0, intPos);
                                    intStartPos = strSourceDirectory.Length;
                                }
                                else
                                {
                                    // A path with no backslash after index 3 takes the drive root
                                    // as the source. For example, "C:\a.msg" gives "C:\" and
                                    // intStartPos 3.
                                    strSourceDirectory = srcMsgFiles[i].ToString().Substring(0, 3);
                                    intStartPos = strSourceDirectory.Length;
                                }
                            }
                        }
                        catch
                        {
                        }

                        _strFolder = string.Empty;    
                        intTarget = strSourceDirectory.LastIndexOf('\\');
                        if (intTarget != -1)
                        {
                            _strFolder = strSourceDirectory.Substring(intTarget + 1);
                        }

                        strPrefix = string.Empty;
                        // The file path must reach past the separator for a part below the source
                        // to exist. Otherwise the else branch only sets currentFolderPath.
                        if ((intStartPos + 1) < srcMsgFiles[i].ToString().Length)
                        {
                            string _strPrefix = srcMsgFiles[i].ToString().Substring(intStartPos + 1);
                            int pos_ = _strPrefix.LastIndexOf("\\");
                            if (pos_ != -1)
                            {
                                _strPrefix = _strPrefix.Substring(0, pos_);
                                strPrefix = _strPrefix;

                                int intLen = srcMsgFiles[i].ToString().LastIndexOf('\\');
                                // currentFolderPath is the file's directory, cut to its last 40
                                // characters with "XXX" in front when longer. For example, a
                                // 55-character directory keeps its last 40 characters and becomes
                                // 43 characters long.
                                currentFolderPath = srcMsgFiles[i].ToString().Substring(0, intLen);
                                string strTemp = currentFolderPath;
                                if (strTemp.Length > 40)
                                {
                                    strTemp = strTemp.Remove(0, (strTemp.Length - 40));
                                    strTemp = "XXX" + strTemp;
                                }
                                currentFolderPath = strTemp;
                            }
                            else
                            {
                                // A file with no backslash makes LastIndexOf return -1, so
                                // Substring throws. The outer catch then logs the file and skips it.
                                int intLen = srcMsgFiles[i].ToString().LastIndexOf('\\');
                                currentFolderPath = srcMsgFiles[i].ToString().Substring(0, intLen);
                                string strTemp = currentFolderPath;
                                if (strTemp.Length > 40)
                                {
                                    strTemp = strTemp.Remove(0, (strTemp.Length - 40));
                                    strTemp = "XXX" + strTemp;
                                }
                                currentFolderPath = strTemp;
                            }
                        }
                        else
                        {
                            // This branch is reached when the path ends at or right after the
                            // source directory. Its Substring fails the same way when the path has
                            // no backslash.
                            int intLen = srcMsgFiles[i].ToString().LastIndexOf('\\');
                            currentFolderPath = srcMsgFiles[i].ToString().Substring(0, intLen);
                            string strTemp = currentFolderPath;
                            if (strTemp.Length > 40)
                            {
                                strTemp = strTemp.Remove(0, (strTemp.Length - 40));
                                strTemp = "XXX" + strTemp;
                            }
                            currentFolderPath = strTemp;
                        }

                        string _strCurrentDir = string.Empty;
                        intTarget = srcMsgFiles[i].ToString().LastIndexOf('\\');
                        if (intTarget != -1)
                        {
                            // subjectLevel counts files per directory run. The first file gives 1.
                            // Files a and b in X, then c in Y, give 1, 2, then 1. The comparison
                            // is an exact string match, so the same folder spelled in another case
                            // starts a new run.
                            _strCurrentDir = srcMsgFiles[i].ToString().Substring(0, intTarget);
                            if (_strCurrentDir == currentDirectory || currentDirectory.Length == 0)
                                subjectLevel++;
                            else
                                subjectLevel = 1;
                            currentDirectory = _strCurrentDir;
                        }
                        else
                            subjectLevel = i;

                        string _strRelativeFolder = string.Empty;
                        try
                        {
                            string strFolders = string.Empty;
                            // Everything below the source goes into strFolders. When the path is
                            // too short, Substring throws, the catch swallows it, and the relative
                            // folder stays empty.
                            strFolders = srcMsgFiles[i].ToString().Substring(intStartPos + 1);
                            intTarget = strSourceDirectory.LastIndexOf('\\');
                            if (intTarget != -1)
                            {
                                // The loop keeps every segment before the file name and joins them
                                // with backslashes. For example, source "D:\Mail" and file
                                // "D:\Mail\jdoe\Inbox\a.msg" give "jdoe\Inbox". A source without a
                                // backslash skips the loop and leaves the relative folder empty.
                                while (intTarget != -1)
                                {
                                    intTarget = strFolders.IndexOf('\\');
                                    if (intTarget != -1)
                                    {
                                        string strFolder = strFolders.Substring(0, intTarget);
                                        if (_strRelativeFolder.Length == 0)
                                        {
                                            _strRelativeFolder += strFolder;
                                        }
                                        else
                                        {
                                            _strRelativeFolder = 
                                                _strRelativeFolder + "\\" + strFolder;
                                        }
                                        strFolders = strFolders.Remove(0, intTarget + 1);
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        catch
                        {
                        }

                        // Files lying directly in the source directory fall back to the source's
                        // last segment. For example, "D:\Mail\a.msg" gives "Mail". A source of
                        // three characters or fewer, such as "C:\", keeps it empty.
                        if ((_strRelativeFolder.Length == 0) && (strSourceDirectory.Length > 3))
                        {
                            intTarget = strSourceDirectory.LastIndexOf('\\');
                            if (intTarget != -1)
                            {
                                _strRelativeFolder = strSourceDirectory.Substring(intTarget + 1);
                            }
                        }
                        strPrefix = _strRelativeFolder;

                        // A lookup below that throws logs the file and skips it, so this empty
                        // instance never reaches ReadFolderStructure.
                        ExchangeFolderInfo _parentFolder = new ExchangeFolderInfo();

                        zAcc_strRelativeFolder = _strRelativeFolder;
                        zAcc_strImpersonator = strImpersonateUser;

                        try
                        {
                            string paraRelative = _strRelativeFolder;

                            if (chkEntireMailbox.Checked)
                            {
                                // Entries 0 deleted items, 1 inbox, 3 drafts and 4 sent items are
                                // matched below with a trailing backslash, so they only hit a
                                // folder that has further folders under it.
                                string[] _arrStrLoc = { "deleted items",
                                         "inbox",
                                         "outbox",
                                         "drafts",
                                         "sent items",
                                         "Archive/Contacts",
                                         "Archive/Calendar"};

                                // TranslateFolderNames may rewrite every entry in place, so all
                                // matches below use the rewritten names.
                                if (chkFromDelTag.Checked)
                                {
                                    TranslateFolderNames(ref _arrStrLoc[0], 
                                                       ref _arrStrLoc[1], 
                                                       ref _arrStrLoc[2], 
                                                       ref _arrStrLoc[3], 
                                                       ref _arrStrLoc[4], 
                                                       ref _arrStrLoc[5], 
                                                       ref _arrStrLoc[6]);
                                }

                                try
                                {
                                    var paraFolder = paraRelative;

                                    // The endings are tested in this order, and the first hit
                                    // wins. For example, "jdoe\Inbox\notes" goes to Notes, not
                                    // Inbox, and any folder ending in "sent" goes to Sent Items. A
                                    // hit uses the well-known folder itself, so the folders above
                                    // it in the local path are not recreated.
                                    if (paraFolder.ToLower().EndsWith("notes"))
                                        _parentFolder = Client.GetFolderInfo(exchMailBoxForStructure.NotesUri);
                                    else if (paraFolder.ToLower().EndsWith("tasks"))
                                        _parentFolder = Client.GetFolderInfo(exchMailBoxForStructure.TasksUri);
                                    else if (paraFolder.ToLower().EndsWith("inbox"))
                                        _parentFolder = Client.GetFolderInfo(exchMailBoxForStructure.InboxUri);
                                    else if (paraFolder.ToLower().EndsWith("deleted items"))
                                        _parentFolder = Client.GetFolderInfo(exchMailBoxForStructure.DeletedItemsUri);
                                    else if (paraFolder.ToLower().EndsWith("drafts"))
                                        _parentFolder = Client.GetFolderInfo(exchMailBoxForStructure.DraftsUri);
                                    else if ((paraFolder.ToLower().EndsWith("sent items")) || (paraFolder.ToLower().EndsWith("sent")))
                                        _parentFolder = Client.GetFolderInfo(exchMailBoxForStructure.SentItemsUri);
                                    else if (paraFolder.ToLower().EndsWith("outbox"))
                                        _parentFolder = Client.GetFolderInfo(exchMailBoxForStructure.OutboxUri);
                                    else if (paraFolder.ToLower().EndsWith("journal"))
                                        _parentFolder = Client.GetFolderInfo(exchMailBoxForStructure.JournalUri);
                                    else
                                    {
                                        // Only "Archive/Notes/" is stripped. Backslashes then
                                        // become slashes, and the rest is looked up or created
                                        // under the Notes folder.
                                        if (paraRelative.IndexOf("Notes/", StringComparison.OrdinalIgnoreCase) != -1)
                                        {
                                            paraRelative = paraRelative.Replace("Archive/Notes/", "");
                                            string strFolder = paraRelative.Replace("\\", "/");
                                            Client.FolderExists(exchMailBoxForStructure.NotesUri, 
                                                                strFolder, 
                                                                out _parentFolder);
                                            if (_parentFolder == null)
                                                _parentFolder = Client.CreateFolder(exchMailBoxForStructure.NotesUri, 
                                                                                 strFolder);
                                        }
                                        else if (paraRelative.IndexOf("Archive/Tasks/", StringComparison.OrdinalIgnoreCase) != -1)
                                        {
                                            paraRelative = paraRelative.Replace("Archive/Tasks/", "");
                                            var strFolder = paraRelative.Replace("\\", "/");
                                            Client.FolderExists(exchMailBoxForStructure.TasksUri, 
                                                                strFolder, out _parentFolder);
                                            if (_parentFolder == null)
                                                _parentFolder = Client.CreateFolder(exchMailBoxForStructure.TasksUri, 
                                                                                 strFolder);
                                        }
                                        else if ((paraRelative.IndexOf("Archive/Inbox/", StringComparison.OrdinalIgnoreCase) != -1) ||
                                             (paraRelative.IndexOf(_arrStrLoc[1] + "\\", StringComparison.OrdinalIgnoreCase) != -1))
                                        {
                                            // Regex.Escape keeps the backslash and any special
                                            // characters in the possibly translated name literal.
                                            // Every case-insensitive occurrence is removed. For
                                            // example, "jdoe\Inbox\Projects" becomes
                                            // "jdoe\Projects", then "jdoe/Projects" under the
                                            // Inbox.
                                            if ((paraRelative.IndexOf(_arrStrLoc[1] + "\\", StringComparison.OrdinalIgnoreCase) != -1))
                                            {
                                                paraRelative = Regex.Replace(paraRelative, Regex.Escape(_arrStrLoc[1] + "\\"), "", RegexOptions.IgnoreCase);
                                            }
                                            paraRelative = paraRelative.Replace("Archive/Inbox/", "");
                                            var strFolder = paraRelative.Replace("\\", "/");
                                            Client.FolderExists(exchMailBoxForStructure.InboxUri, 
                                                                               strFolder, 
                                                                               out _parentFolder);
                                            if (_parentFolder == null)
                                                _parentFolder = Client.CreateFolder(exchMailBoxForStructure.InboxUri, 
                                                                                 strFolder);
                                        }
                                        else if ((paraRelative.IndexOf("Archive/Deleted Items/", StringComparison.OrdinalIgnoreCase) != -1) ||
                                                 (paraRelative.IndexOf(_arrStrLoc[0] + "\\", StringComparison.OrdinalIgnoreCase) != -1))
                                        {
                                            if ((paraRelative.IndexOf(_arrStrLoc[0] + "\\", StringComparison.OrdinalIgnoreCase) != -1))
                                            {
                                                paraRelative = Regex.Replace(paraRelative, Regex.Escape(_arrStrLoc[0] + "\\"), "", RegexOptions.IgnoreCase);
                                            }
                                            paraRelative = paraRelative.Replace("Archive/Deleted Items/", "");
                                            var strFolder = paraRelative.Replace("\\", "/");
                                            Client.FolderExists(exchMailBoxForStructure.DeletedItemsUri, 
                                                                               strFolder, 
                                                                               out _parentFolder);
                                            if (_parentFolder == null)
                                                _parentFolder = Client.CreateFolder(exchMailBoxForStructure.DeletedItemsUri, 
                                                                                 strFolder);
                                        }
                                        else if ((paraRelative.IndexOf("Archive/Drafts/", StringComparison.OrdinalIgnoreCase) != -1) ||
                                             (paraRelative.IndexOf(_arrStrLoc[3] + "\\", StringComparison.OrdinalIgnoreCase) != -1))
                                        {
                                            if ((paraRelative.IndexOf(_arrStrLoc[3] + "\\", StringComparison.OrdinalIgnoreCase) != -1))
                                            {
                                                paraRelative = Regex.Replace(paraRelative, Regex.Escape(_arrStrLoc[3] + "\\"), "", RegexOptions.IgnoreCase);
                                            }
                                            paraRelative = paraRelative.Replace("Archive/Drafts/", "");
                                            var strFolder = paraRelative.Replace("\\", "/");
                                            Client.FolderExists(exchMailBoxForStructure.DraftsUri, 
                                                                               strFolder, 
                                                                               out _parentFolder);
                                            if (_parentFolder == null)
                                                _parentFolder = Client.CreateFolder(exchMailBoxForStructure.DraftsUri,
                                                                                 strFolder);
                                        }
                                        else if ((paraRelative.IndexOf("Archive/Sent Items/", StringComparison.OrdinalIgnoreCase) != -1) ||
                                                 (paraRelative.IndexOf("Sent Items/", StringComparison.OrdinalIgnoreCase) != -1) ||
                                                 (paraRelative.IndexOf(_arrStrLoc[4] + "\\", StringComparison.OrdinalIgnoreCase) != -1))
                                        {
                                            if ((paraRelative.IndexOf(_arrStrLoc[4] + "\\", StringComparison.OrdinalIgnoreCase) != -1))
                                            {
                                                paraRelative = Regex.Replace(paraRelative, Regex.Escape(_arrStrLoc[4] + "\\"), "", RegexOptions.IgnoreCase);
                                            }
                                            paraRelative = paraRelative.Replace("Archive/Sent Items/", "");
                                            var strFolder = paraRelative.Replace("\\", "/");

                                        Client.FolderExists(
                                                exchMailBoxForStructure.SentItemsUri,
                                                strFolder,
                                                out _parentFolder);
                                        if (_parentFolder == null)
                                                _parentFolder = Client.CreateFolder(
                                                    exchMailBoxForStructure.SentItemsUri,
                                                        strFolder);
                                        }
                                        else if (paraRelative.IndexOf("Archive/Outbox/", StringComparison.OrdinalIgnoreCase) != -1)
                                        {
                                            paraRelative = paraRelative.Replace("Archive/Outbox/", "");
                                            var strFolder = paraRelative.Replace("\\", "/");
                                            Client.FolderExists(exchMailBoxForStructure.OutboxUri,
                                                                               strFolder,
                                                                               out _parentFolder);
                                            if (_parentFolder == null)
                                                _parentFolder = Client.CreateFolder(exchMailBoxForStructure.OutboxUri,
                                                                                 strFolder);
                                        }
                                        else if (paraRelative.IndexOf("Archive/Journal/", StringComparison.OrdinalIgnoreCase) != -1)
                                        {
                                            paraRelative = paraRelative.Replace("Archive/Journal/", "");
                                            var strFolder = paraRelative.Replace("\\", "/");
                                            Client.FolderExists(exchMailBoxForStructure.JournalUri,
                                                                               strFolder,
                                                                               out _parentFolder);
                                            if (_parentFolder == null)
                                                _parentFolder = Client.CreateFolder(exchMailBoxForStructure.JournalUri,
                                                                                 strFolder);
                                        }
                                        else
                                        {
                                            // Any other relative folder is recreated under the
                                            // mailbox root as it is, with slashes in place of
                                            // backslashes. A failure here logs the file and moves
                                            // to the next one.
                                            string strFolder = paraRelative.Replace("\\", "/");
                                            try
                                            {
                                                Client.FolderExists(
                                                    exchMailBoxForStructure.RootUri, 
                                                    strFolder,
                                                    out _parentFolder);
                                                if (_parentFolder == null)
                                                    _parentFolder = Client.CreateFolder(
                                                        exchMailBoxForStructure.RootUri, 
                                                        strFolder);
                                            }
                                            catch (Exception ex)
                                            {
                                                LogFailure(srcMsgFiles[i].ToString(), ex);
                                                continue;
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Any failure in the well-known folder mapping skips this
                                    // file, so ReadFolderStructure never receives a folder that
                                    // was not resolved.
                                    LogFailure(srcMsgFiles[i].ToString(), ex);
                                    continue;
                                }
                            }
                            else
                            {
                                // In folder-only mode every file's folder is looked up below
                                // strTargetFolderPath, mirroring its relative path, and created when
                                // missing. For example, "Import/Smith/jdoe/Inbox".
                                string strFolder = paraRelative.Replace("\\", "/");
                                string strMigrationDirectory = 
                                    strTargetFolderPath + "/" + strFolder;
                                Client.FolderExists(exchMailBoxForStructure.RootUri, 
                                                    strMigrationDirectory, 
                                                    out _parentFolder);
                                if (_parentFolder == null)
                                    _parentFolder = Client.CreateFolder(exchMailBoxForStructure.RootUri, 
                                                                     strMigrationDirectory);
                            }
                        }
                        catch (Exception ex)
                        {
                            LogFailure(srcMsgFiles[i].ToString(), ex);
                            continue;
                        }

                        // The file path and its resolved Exchange folder go to ReadFolderStructure
                        // together with the per-directory counter. The remaining arguments are
                        // fixed values.
                        ReadFolderStructure(subjectLevel, 24, null, "", srcMsgFiles[i].ToString(), "", _parentFolder, null, null, null);
                    }
                    catch (Exception ex)
                    {
                        // A failure in any step of this file, including ReadFolderStructure, is
                        // logged, and the loop moves on to the next file.
                        LogFailure(srcMsgFiles[i].ToString(), ex);
                    }
                }

                string _strMessage = string.Empty;
                // The closing message depends only on isCancelled, not on the checkbox
                // mode.
                if (isCancelled)
                    _strMessage = "###Finished entire mailbox export";
                else
                    _strMessage = "###Finished export for mailbox folder";

                // In entire-mailbox mode the target name is cleared, so both the log and the
                // message end right after "to folder".
                string _strTargetFolder = outputPathTextBox.Text.Trim();
                if (chkEntireMailbox.Checked)
                    _strTargetFolder = string.Empty;

                _strMessage = _strMessage + " to folder " + _strTargetFolder;

                try
                {
                    LogText("###Finished export to " + _strTargetFolder);

                    if (isCancelled)
                        LogText("          Entire mailbox"); 
                    else
                        LogText("          Folder only");
                }
                catch
                {
                }

                // The window is reset on both the normal and the error path.
                ResetUi();

                // The summary goes through WithFailures before it is shown, after the window has
                // been reset.
                TopMostMessageBox.Show(
                                                    WithFailures(_strMessage),
                                                    windowTitle);

                // Demo builds show one more message, whose text comes from the string resources.
                if (isDemoVersion)
                {
                    _strMessage = StringResources.Get(23697);
                    
                    DialogResult result2 = TopMostMessageBox.Show(
                                                    _strMessage,
                                                    windowTitle);
                }

                // The report file lies in reportFolder, with its name read from the string
                // resources. It is opened in Notepad only when it exists.
                string _strFilePath = reportFolder + "\\" + StringResources.Get(1479);
                if (File.Exists(_strFilePath))
                {
                    Process.Start("notepad.exe", _strFilePath);
                }
            }
            catch (Exception exc)
            {
                // Only the exception message is shown. The files not yet processed are left as
                // they are, and the window is reset as on the normal path.
                MessageBox.Show(exc.Message);

                ResetUi();
            }
        }
        #endregion
    }
}
