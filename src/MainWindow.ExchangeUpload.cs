/*
 * Imports message files from the srcMsgFiles list into mailboxes through the Aspose Exchange
 * client, rebuilding the source directory layout as mailbox folders. UploadToExchange walks the
 * files in order. With chkFullPath it maps each file's first subfolder to a mailbox owner,
 * impersonates that owner and reloads exchMailBoxForStructure. Without it, one target folder is
 * resolved in the current mailbox before the loop. For each file a relative folder path is derived
 * and sent to a well-known mailbox folder, a created subfolder, or a folder nested under the
 * combined target name. The file and that folder then go to ReadFolderStructure, and the run ends
 * with a summary, a UI reset and the log file being opened.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Security.Cryptography;
using System.Text.RegularExpressions;

using MailBee.Mime;
using MailBee.ImapMail;
using MailBee;
using Aspose.Email;
using Aspose.Email.Clients;
using Aspose.Email.Clients.Exchange;
using Aspose.Email.Clients.Exchange.WebService;
using Microsoft.Identity.Client;
using System.Windows.Forms.VisualStyles;
using Aspose.Email.Mapi;

using System.Diagnostics;
using System.Timers;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Gmail.v1;
using Google.Apis.Gmail.v1.Data;
using Google.Apis.Services;
using NReco.PdfGenerator;

using static MSGConverter.A;
namespace MSGConverter
{
    public partial class MainWindow : System.Windows.Forms.Form
    {
        /// <summary>
        /// Creates the target folders in the mailboxes and imports the source files into them
        /// </summary>
        private void UploadToExchange()
        {
            // Everything runs inside one try, so an exception that no inner handler catches
            // abandons the remaining files.
            try
            {
                // The typed target name is joined to the last segment of the source directory,
                // using resource 20099 as the separator. It is stored in
                // strTargetFolderPath because the per-file branch below builds
                // its folder paths from that stored value.
                string strTargetFolderName = outputPathTextBox.Text;

                // get source folder name
                string strSourceFolderName = string.Empty;
                // Takes the last path segment of the source directory; with no backslash the
                // source folder name stays empty and the target name is joined to an empty string.
                int iSourceSlash = strSourceDirectory.LastIndexOf('\\');
                if (iSourceSlash != -1)
                {
                    strSourceFolderName = strSourceDirectory.Substring(iSourceSlash + 1);
                }

                // Example: a target of "Archive" and a source of "D:\Export\Mail" give "Archive",
                // then resource 20099, then "Mail".
                strTargetFolderName = strTargetFolderName + StringResources.Get(20099) + strSourceFolderName;
                strTargetFolderPath = strTargetFolderName;

                // Without chkFullPath there is one mailbox for the whole run, so the single target
                // folder is resolved once here in the mailbox already held by
                // exchMailBoxForStructure, and the result is kept in the exchFolder field.
                if (chkFullPath.Checked == false)
                {
                    // Looking the folder up before creating it means an existing folder of that
                    // name is reused rather than created a second time.
                    Client.FolderExists(exchMailBoxForStructure.RootUri, strTargetFolderName, out exchFolder);
                    if (exchFolder == null)
                        exchFolder = Client.CreateFolder(exchMailBoxForStructure.RootUri, strTargetFolderName);
                }

                // These locals carry state from one file to the next: the previous owner (to log
                // only on a change), the previous file folder and its running file count, and the
                // length used to cut each path below the source directory.
                string strPreviousSourceFolder = string.Empty;
                string strPreviousMailbox = string.Empty;
                int iSourceLength = strSourceDirectory.Length;
                string strPreviousFileFolder = string.Empty;
                int iFolderFileCount = 0;

                // Each file in srcMsgFiles is handled in order. When chkFullPath is
                // set, the owner is resolved per file, and the target folder can change from one
                // file to the next.
                for (int iFile = 0; iFile < srcMsgFiles.Count; iFile++)
                {
                    if (chkFullPath.Checked)
                    {
                        try
                        {
                            // the first folder below the source directory names the mailbox owner
                            string strMailboxOwner = string.Empty;
                            string strUserFolder = srcMsgFiles[iFile].ToString();
                            // This assumes every file path starts with the source directory plus
                            // one separator. A shorter path throws, and the outer catch then logs
                            // the file and skips it.
                            strUserFolder = strUserFolder.Substring(strSourceDirectory.Length + 1);
                            int iSlash = strUserFolder.IndexOf('\\');
                            if (iSlash != -1)
                            {
                                strUserFolder = strUserFolder.Substring(0, iSlash);
                            }
                            // An empty first segment means no owner folder can be named, so the
                            // file is skipped without a log entry.
                            if (strUserFolder == "")
                                continue;

                            // folderNames and gridMailboxes are read by the same index. The first
                            // name the user folder starts with (case-insensitive) wins, so a name
                            // "user1" also claims a folder "user10" if it comes first in the list.
                            // An error on one entry is swallowed and the search moves on.
                            for (int iOwner = 0; iOwner < folderNames.Count; iOwner++)
                            {
                                try
                                {
                                    if (strUserFolder.IndexOf(folderNames[iOwner], 0, strUserFolder.Length, StringComparison.OrdinalIgnoreCase) == 0)
                                    {
                                        strMailboxOwner = gridMailboxes[iOwner];
                                        break;
                                    }
                                }
                                catch { }
                            }

                            // When no name matched, the owner stays empty and the file still goes
                            // on to impersonation. Only an owner equal to resource 3980 is skipped
                            // here, and that skip writes no log entry.
                            if (strMailboxOwner == StringResources.Get(3980))
                                continue;

                            try
                            {
                                try
                                {
                                    // g_strUser is assigned only after ImpersonateUser returns, so
                                    // it names the last owner whose impersonation succeeded.
                                    Client.ImpersonateUser(ItemChoice.SmtpAddress, strMailboxOwner);
                                    g_strUser = strMailboxOwner;
                                }
                                catch (Exception objException)
                                {
                                    // Two kinds of failure get a reconnect before the single
                                    // retry: messages containing resource 26622, or messages
                                    // containing 26701 while selectedOutputIndex
                                    // equals 31. Any other failure waits 5 seconds and retries
                                    // once. If the retry also throws, the enclosing catch skips
                                    // this file's import.
                                    if (objException.Message.IndexOf(StringResources.Get(26622), 0) != -1 ||
                                        (objException.Message.IndexOf(StringResources.Get(26701), 0) != -1 && selectedOutputIndex == 31))
                                    {
                                        RefreshExchangeConnection();
                                    }
                                    else
                                    {
                                        System.Threading.Thread.Sleep(5000);
                                    }
                                    Client.ImpersonateUser(ItemChoice.SmtpAddress, strMailboxOwner);
                                    g_strUser = strMailboxOwner;
                                }

                                // The mailbox info is fetched again for every file, even when the
                                // owner has not changed, and it replaces the structure whose
                                // folder URIs all lookups below use.
                                exchMailBoxForStructure = Client.GetMailboxInfo(strMailboxOwner);
                                string strCurrentMailbox = strMailboxOwner;
                                // Status lines are written only when the owner differs from the
                                // previous file's owner. Files of one owner that arrive in a row
                                // are logged once, but an owner that comes back after another
                                // owner is logged again.
                                if (strCurrentMailbox != strPreviousMailbox)
                                {
                                    if (strCurrentMailbox.Length > 0)
                                    {
                                        try
                                        {
                                            string strStatus = StringResources.Get(26708) + StringResources.Get(16119) + strUserFolder;
                                            LogText(strStatus);
                                            strStatus = StringResources.Get(26749) + StringResources.Get(16119) + strCurrentMailbox;
                                            LogText(strStatus);
                                        }
                                        catch { }
                                    }
                                    // strPreviousSourceFolder is later copied into
                                    // zAcc_strImpersonator for every file, so it
                                    // always holds the user folder of the most recent owner
                                    // change.
                                    strPreviousSourceFolder = strUserFolder;
                                    strPreviousMailbox = strCurrentMailbox;
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failed impersonation or mailbox lookup skips only this file.
                                // strPreviousMailbox keeps the last successful owner, so the next
                                // file for that owner writes no new status line.
                                LogFailure(srcMsgFiles[iFile].ToString(), ex);
                                continue;
                            }

                            // When chkEntireMailbox is set, files go under the mailbox
                            // root. Otherwise they go into a per-owner copy of the target folder,
                            // which is created if it does not exist yet.
                            if (chkEntireMailbox.Checked)
                            {
                                // Under chkEntireMailbox, exchFolder is simply the mailbox root;
                                // the real target for each file is picked further down from its
                                // folder path.
                                exchFolder = Client.GetFolderInfo(exchMailBoxForStructure.RootUri);
                            }
                            else
                            {
                                // Each owner gets its own copy of the target folder, looked up
                                // again for every file and created the first time it is missing in
                                // that mailbox.
                                Client.FolderExists(exchMailBoxForStructure.RootUri, strTargetFolderName, out exchFolder);
                                if (exchFolder == null)
                                    exchFolder = Client.CreateFolder(exchMailBoxForStructure.RootUri, strTargetFolderName);
                            }
                        }
                        catch (Exception ex)
                        {
                            // Without its owner's mailbox the file is not imported at all, rather
                            // than into the mailbox of the file before it.
                            LogFailure(srcMsgFiles[iFile].ToString(), ex);
                            continue;
                        }
                    }

                    try
                    {
                        // Cancellation is checked once per file, before its import. In full-path
                        // mode this file's impersonation has already run by that point. Breaking
                        // out still leads to the summary with the cancelled message.
                        if (isCancelled)
                            break;

                        // The same file path drives the display folder, the folder count, the
                        // relative folder path and the import call below.
                        string strFile = srcMsgFiles[iFile].ToString();

                        try
                        {
                            // When rootPrefix is empty, the source
                            // directory is re-derived from each file. It becomes everything before
                            // the first separator found after index 3, or the first 3 characters
                            // (a drive root such as "C:\") if there is none. This replaces
                            // strSourceDirectory for the rest of the loop.
                            if (rootPrefix.Length == 0)
                            {
                                int iSlash = strFile.IndexOf(StringResources.Get(3452), 3);
                                if (iSlash != -1)
                                {
                                    strSourceDirectory = strFile.Substring(0, iSlash);
                                }
                                else
                                {
                                    strSourceDirectory = strFile.Substring(0, 3);
                                }
                                // iSourceLength must follow the re-derived directory, because the
                                // relative path below is cut at iSourceLength + 1. If derivation
                                // throws, the swallowed error leaves both values from the previous
                                // file.
                                iSourceLength = strSourceDirectory.Length;
                            }
                        }
                        catch { }

                        // folder of the file, shortened to its last 40 characters for display
                        int iLastSlash = strFile.LastIndexOf('\\');
                        // If the file path has no backslash, iLastSlash is -1 and Substring
                        // throws. The outer catch then logs the file and skips it.
                        string strDisplayFolder = strFile.Substring(0, iLastSlash);
                        // Example: a 52-character folder keeps its last 40 characters, and
                        // resource 3980 is put in front of them.
                        if (strDisplayFolder.Length > 40)
                        {
                            strDisplayFolder = strDisplayFolder.Remove(0, strDisplayFolder.Length - 40);
                            strDisplayFolder = StringResources.Get(3980) + strDisplayFolder;
                        }
                        // currentFolderPath is a form field, so it holds the folder of the file
                        // now being handled.
                        currentFolderPath = strDisplayFolder;

                        // count the files of the current folder
                        if (iLastSlash != -1)
                        {
                            string strFileFolder = strFile.Substring(0, iLastSlash);
                            // Files in a row from the same folder raise the count, and a new
                            // folder restarts it at 1. Example: "a\1", "a\2", "b\1" give 1, 2, 1.
                            // The first file meets an empty previous folder and goes from 0 to 1.
                            // The count is passed to ReadFolderStructure.
                            if (strFileFolder == strPreviousFileFolder || strPreviousFileFolder.Length == 0)
                                iFolderFileCount++;
                            else
                                iFolderFileCount = 1;
                            strPreviousFileFolder = strFileFolder;
                        }
                        else
                        {
                            iFolderFileCount = iFile;
                        }

                        // folder path of the file below the source directory
                        string strFolderPath = string.Empty;
                        try
                        {
                            string strRemaining = strFile.Substring(iSourceLength + 1);
                            // A drive root such as "C:\" contains a backslash too, so it passes
                            // this check.
                            if (strSourceDirectory.LastIndexOf('\\') != -1)
                            {
                                int iSeparator = strRemaining.IndexOf('\\');
                                while (iSeparator != -1)
                                {
                                    string strPart = strRemaining.Substring(0, iSeparator);
                                    if (strFolderPath.Length == 0)
                                        strFolderPath += strPart;
                                    else
                                        strFolderPath = strFolderPath + StringResources.Get(3452) + strPart;
                                    strRemaining = strRemaining.Remove(0, iSeparator + 1);
                                    iSeparator = strRemaining.IndexOf('\\');
                                }
                            }
                        }
                        catch { }

                        // A file lying directly in the source directory gives an empty path, so
                        // the source directory's own last segment is used instead. Example:
                        // "D:\Export\Mail\a.msg" under "D:\Export\Mail" gives "Mail". The length
                        // test keeps a bare three-character drive root from taking this branch.
                        if (strFolderPath.Length == 0 && strSourceDirectory.Length > 3)
                        {
                            iSourceSlash = strSourceDirectory.LastIndexOf('\\');
                            if (iSourceSlash != -1)
                            {
                                strFolderPath = strSourceDirectory.Substring(iSourceSlash + 1);
                            }
                        }

                        // strPrefix, zAcc_strRelativeFolder and zAcc_strImpersonator are form
                        // fields. All three are set for this file before ReadFolderStructure runs.
                        strPrefix = strFolderPath;
                        // objTargetFolder starts as an empty instance rather than null. A folder
                        // lookup below that fails logs the file and skips it, so ReadFolderStructure
                        // never receives this blank object.
                        ExchangeFolderInfo objTargetFolder = new ExchangeFolderInfo();
                        zAcc_strRelativeFolder = strFolderPath;
                        zAcc_strImpersonator = strPreviousSourceFolder;

                        try
                        {
                            // Prefixes are stripped from strImportPath only. strFolderPath stays
                            // whole for the EndsWith checks.
                            string strImportPath = strFolderPath;
                            if (chkEntireMailbox.Checked)
                            {
                                // These names are compared with a separator appended, so they
                                // match a folder only when a subfolder follows it in the path.
                                string strDeletedItems = StringResources.Get(26790);
                                string strInbox = StringResources.Get(23296);
                                string strOutbox = StringResources.Get(26817);
                                string strDrafts = StringResources.Get(26830);
                                string strSentItems = StringResources.Get(26843);
                                string strExtraFolder1 = StringResources.Get(26864);
                                string strExtraFolder2 = StringResources.Get(26881);
                                // When chkFromDelTag is set, the folder names may be
                                // replaced by their translated forms. Only the names compared as
                                // "name + separator" further down are affected. The EndsWith
                                // checks still use the untranslated resources.
                                if (chkFromDelTag.Checked)
                                {
                                    TranslateFolderNames(ref strDeletedItems, ref strInbox, ref strOutbox, ref strDrafts, ref strSentItems, ref strExtraFolder1, ref strExtraFolder2);
                                }

                                try
                                {
                                    // Only the path is lowercased; the resource strings are
                                    // compared as they are. The chain is tried top to bottom and
                                    // stops at the first match. When the path ends in a well-known
                                    // folder, the file goes straight into that mailbox folder, and
                                    // only deeper paths reach the later branches that build
                                    // subfolders.
                                    string strLowerPath = strFolderPath.ToLower();
                                    string strSeparator = StringResources.Get(3452);
                                    string strTargetSeparator = StringResources.Get(20099);

                                    // Each EndsWith branch only reads an existing folder through
                                    // its URI; none of them creates anything.
                                    if (strLowerPath.EndsWith(StringResources.Get(26898)))
                                        objTargetFolder = Client.GetFolderInfo(exchMailBoxForStructure.NotesUri);
                                    else if (strLowerPath.EndsWith(StringResources.Get(26909)))
                                        objTargetFolder = Client.GetFolderInfo(exchMailBoxForStructure.TasksUri);
                                    else if (strLowerPath.EndsWith(StringResources.Get(23296)))
                                        objTargetFolder = Client.GetFolderInfo(exchMailBoxForStructure.InboxUri);
                                    else if (strLowerPath.EndsWith(StringResources.Get(26790)))
                                        objTargetFolder = Client.GetFolderInfo(exchMailBoxForStructure.DeletedItemsUri);
                                    else if (strLowerPath.EndsWith(StringResources.Get(26830)))
                                        objTargetFolder = Client.GetFolderInfo(exchMailBoxForStructure.DraftsUri);
                                    else if (strLowerPath.EndsWith(StringResources.Get(26843)) || strLowerPath.EndsWith(StringResources.Get(26920)))
                                        objTargetFolder = Client.GetFolderInfo(exchMailBoxForStructure.SentItemsUri);
                                    else if (strLowerPath.EndsWith(StringResources.Get(26817)))
                                        objTargetFolder = Client.GetFolderInfo(exchMailBoxForStructure.OutboxUri);
                                    else if (strLowerPath.EndsWith(StringResources.Get(26929)))
                                        objTargetFolder = Client.GetFolderInfo(exchMailBoxForStructure.JournalUri);
                                    else if (strImportPath.IndexOf(StringResources.Get(26944), StringComparison.OrdinalIgnoreCase) != -1)
                                    {
                                        // The matched prefix is cut from the path and the rest is
                                        // re-joined with resource 20099. The result is looked up
                                        // under the Notes folder and created there if it is
                                        // missing.
                                        strImportPath = strImportPath.Replace(StringResources.Get(26957), "");
                                        string strSubFolder = strImportPath.Replace(strSeparator, strTargetSeparator);
                                        Client.FolderExists(exchMailBoxForStructure.NotesUri, strSubFolder, out objTargetFolder);
                                        if (objTargetFolder == null)
                                            objTargetFolder = Client.CreateFolder(exchMailBoxForStructure.NotesUri, strSubFolder);
                                    }
                                    else if (strImportPath.IndexOf(StringResources.Get(26970), StringComparison.OrdinalIgnoreCase) != -1)
                                    {
                                        // Built the same way as the Notes branch, but under the
                                        // Tasks folder.
                                        strImportPath = strImportPath.Replace(StringResources.Get(26983), "");
                                        string strSubFolder = strImportPath.Replace(strSeparator, strTargetSeparator);
                                        Client.FolderExists(exchMailBoxForStructure.TasksUri, strSubFolder, out objTargetFolder);
                                        if (objTargetFolder == null)
                                            objTargetFolder = Client.CreateFolder(exchMailBoxForStructure.TasksUri, strSubFolder);
                                    }
                                    else if (strImportPath.IndexOf(StringResources.Get(26996), StringComparison.OrdinalIgnoreCase) != -1 ||
                                        strImportPath.IndexOf(strInbox + strSeparator, StringComparison.OrdinalIgnoreCase) != -1)
                                    {
                                        // Regex.Escape makes the folder name match literally, and
                                        // IgnoreCase removes every occurrence whatever its casing.
                                        // The ordinal-ignore-case IndexOf that chose this branch
                                        // would otherwise not agree with a plain case-sensitive
                                        // Replace.
                                        if (strImportPath.IndexOf(strInbox + strSeparator, StringComparison.OrdinalIgnoreCase) != -1)
                                            strImportPath = Regex.Replace(strImportPath, Regex.Escape(strInbox + strSeparator), "", RegexOptions.IgnoreCase);
                                        // This strip runs after the localized name is removed, and
                                        // it runs whichever of the two conditions chose the
                                        // branch.
                                        strImportPath = strImportPath.Replace(StringResources.Get(27009), "");
                                        string strSubFolder = strImportPath.Replace(strSeparator, strTargetSeparator);
                                        Client.FolderExists(exchMailBoxForStructure.InboxUri, strSubFolder, out objTargetFolder);
                                        if (objTargetFolder == null)
                                            objTargetFolder = Client.CreateFolder(exchMailBoxForStructure.InboxUri, strSubFolder);
                                    }
                                    else if (strImportPath.IndexOf(StringResources.Get(27022), StringComparison.OrdinalIgnoreCase) != -1 ||
                                        strImportPath.IndexOf(strDeletedItems + strSeparator, StringComparison.OrdinalIgnoreCase) != -1)
                                    {
                                        // Same two-step strip as the Inbox branch, with the
                                        // Deleted Items names.
                                        if (strImportPath.IndexOf(strDeletedItems + strSeparator, StringComparison.OrdinalIgnoreCase) != -1)
                                            strImportPath = Regex.Replace(strImportPath, Regex.Escape(strDeletedItems + strSeparator), "", RegexOptions.IgnoreCase);
                                        strImportPath = strImportPath.Replace(StringResources.Get(27051), "");
                                        string strSubFolder = strImportPath.Replace(strSeparator, strTargetSeparator);
                                        Client.FolderExists(exchMailBoxForStructure.DeletedItemsUri, strSubFolder, out objTargetFolder);
                                        if (objTargetFolder == null)
                                            objTargetFolder = Client.CreateFolder(exchMailBoxForStructure.DeletedItemsUri, strSubFolder);
                                    }
                                    else if (strImportPath.IndexOf(StringResources.Get(27080), StringComparison.OrdinalIgnoreCase) != -1 ||
                                        strImportPath.IndexOf(strDrafts + strSeparator, StringComparison.OrdinalIgnoreCase) != -1)
                                    {
                                        // Same two-step strip as the Inbox branch, with the Drafts
                                        // names.
                                        if (strImportPath.IndexOf(strDrafts + strSeparator, StringComparison.OrdinalIgnoreCase) != -1)
                                            strImportPath = Regex.Replace(strImportPath, Regex.Escape(strDrafts + strSeparator), "", RegexOptions.IgnoreCase);
                                        strImportPath = strImportPath.Replace(StringResources.Get(27095), "");
                                        string strSubFolder = strImportPath.Replace(strSeparator, strTargetSeparator);
                                        Client.FolderExists(exchMailBoxForStructure.DraftsUri, strSubFolder, out objTargetFolder);
                                        if (objTargetFolder == null)
                                            objTargetFolder = Client.CreateFolder(exchMailBoxForStructure.DraftsUri, strSubFolder);
                                    }
                                    else if (strImportPath.IndexOf(StringResources.Get(27110), StringComparison.OrdinalIgnoreCase) != -1 ||
                                        strImportPath.IndexOf(StringResources.Get(27133), StringComparison.OrdinalIgnoreCase) != -1 ||
                                        strImportPath.IndexOf(strSentItems + strSeparator, StringComparison.OrdinalIgnoreCase) != -1)
                                    {
                                        // Three patterns select this branch: two resources and the
                                        // localized Sent Items name with a separator.
                                        if (strImportPath.IndexOf(strSentItems + strSeparator, StringComparison.OrdinalIgnoreCase) != -1)
                                            strImportPath = Regex.Replace(strImportPath, Regex.Escape(strSentItems + strSeparator), "", RegexOptions.IgnoreCase);
                                        strImportPath = strImportPath.Replace(StringResources.Get(27144), "");
                                        string strSubFolder = strImportPath.Replace(strSeparator, strTargetSeparator);
                                        Client.FolderExists(exchMailBoxForStructure.SentItemsUri, strSubFolder, out objTargetFolder);
                                        if (objTargetFolder == null)
                                            objTargetFolder = Client.CreateFolder(exchMailBoxForStructure.SentItemsUri, strSubFolder);
                                    }
                                    else if (strImportPath.IndexOf(StringResources.Get(27167), StringComparison.OrdinalIgnoreCase) != -1)
                                    {
                                        // Outbox subfolders use only the resource prefix; there is
                                        // no localized-name test for this folder.
                                        strImportPath = strImportPath.Replace(StringResources.Get(27182), "");
                                        string strSubFolder = strImportPath.Replace(strSeparator, strTargetSeparator);
                                        Client.FolderExists(exchMailBoxForStructure.OutboxUri, strSubFolder, out objTargetFolder);
                                        if (objTargetFolder == null)
                                            objTargetFolder = Client.CreateFolder(exchMailBoxForStructure.OutboxUri, strSubFolder);
                                    }
                                    else if (strImportPath.IndexOf(StringResources.Get(27197), StringComparison.OrdinalIgnoreCase) != -1)
                                    {
                                        // Journal subfolders are handled the same way as Outbox
                                        // ones.
                                        strImportPath = strImportPath.Replace(StringResources.Get(27214), "");
                                        string strSubFolder = strImportPath.Replace(strSeparator, strTargetSeparator);
                                        Client.FolderExists(exchMailBoxForStructure.JournalUri, strSubFolder, out objTargetFolder);
                                        if (objTargetFolder == null)
                                            objTargetFolder = Client.CreateFolder(exchMailBoxForStructure.JournalUri, strSubFolder);
                                    }
                                    else
                                    {
                                        // Any path that matched nothing above becomes a chain of
                                        // folders under the mailbox root, named from its segments.
                                        string strSubFolder = strImportPath.Replace(strSeparator, strTargetSeparator);
                                        try
                                        {
                                            Client.FolderExists(exchMailBoxForStructure.RootUri, strSubFolder, out objTargetFolder);
                                            if (objTargetFolder == null)
                                                objTargetFolder = Client.CreateFolder(exchMailBoxForStructure.RootUri, strSubFolder);
                                        }
                                        catch (Exception ex)
                                        {
                                            LogFailure(strFile, ex);
                                            // Failing to create this folder skips the file, and
                                            // ReadFolderStructure is not called for it.
                                            continue;
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Any other lookup failure in the mapping chain also skips the
                                    // file after logging it.
                                    LogFailure(strFile, ex);
                                    continue;
                                }
                            }
                            else
                            {
                                // When chkEntireMailbox is not set, each file's folder
                                // path is nested under the combined target name saved above.
                                // It is looked up first and created only when missing, so the next
                                // file of the same folder reuses it.
                                // The separators are hidden strings (empty here), and Replace refuses an empty one.
                                string strSubFolder = StringResources.Get(3452).Length > 0 ? strImportPath.Replace(StringResources.Get(3452), StringResources.Get(20099)) : strImportPath;
                                // Example: with target "Archive", source "D:\Export\Mail" and a
                                // relative path of "user1" then "Inbox", the folder is "Archive",
                                // "Mail", "user1", "Inbox" joined with resource 20099.
                                string strNewFolder = strTargetFolderPath + StringResources.Get(20099) + strSubFolder;
                                // The lookup and create both use the root of
                                // exchMailBoxForStructure, so in full-path mode the nested folder
                                // lands in the impersonated owner's mailbox.
                                Client.FolderExists(exchMailBoxForStructure.RootUri, strNewFolder, out objTargetFolder);
                                if (objTargetFolder == null)
                                    objTargetFolder = Client.CreateFolder(exchMailBoxForStructure.RootUri, strNewFolder);
                            }
                        }
                        catch (Exception ex)
                        {
                            LogFailure(strFile, ex);
                            continue;
                        }

                        // This is reached only after a target folder has been resolved without an
                        // exception. The file count, the file path and the folder are passed, and
                        // the remaining arguments are fixed values.
                        ReadFolderStructure(iFolderFileCount, 11, null, "", strFile, "", objTargetFolder, null, null, null);
                    }
                    catch (Exception ex)
                    {
                        // A failure from any step for this file is logged and the loop goes on
                        // with the next file.
                        LogFailure(srcMsgFiles[iFile].ToString(), ex);
                    }
                }

                // The summary text depends only on isCancelled; failures are added by WithFailures
                // below.
                string strMsg = string.Empty;
                if (isCancelled)
                    strMsg = StringResources.Get(23343);
                else
                    strMsg = StringResources.Get(23382);

                // When files go under the mailbox root (chkEntireMailbox), the summary shows
                // no target name.
                string strTargetName = outputPathTextBox.Text.Trim();
                if (chkEntireMailbox.Checked)
                    strTargetName = string.Empty;
                // The summary ends with the trimmed target name, or with nothing under
                // chkEntireMailbox.
                strMsg = strMsg + StringResources.Get(27231) + strTargetName;

                try
                {
                    // The closing log lines are wrapped in a try, so an error while logging does
                    // not stop the summary from appearing.
                    LogText(StringResources.Get(27373) + strTargetName);
                    if (isCancelled)
                        LogText(StringResources.Get(23557));
                    else
                        LogText(StringResources.Get(23612));
                }
                catch { }

                // The UI is reset before the blocking message box, so the window has already left
                // its running state while the summary is shown.
                ResetUi();
                // WithFailures receives the summary text before it is shown.
                TopMostMessageBox.Show(WithFailures(strMsg), windowTitle);
                // An extra notice is shown after the summary when isDemoVersion is set.
                if (isDemoVersion)
                {
                    strMsg = StringResources.Get(23697);
                    TopMostMessageBox.Show(strMsg, windowTitle);
                }

                // The log path is reportFolder joined directly with resource 1479. It is opened
                // only when the file exists, and the quotes keep a path with spaces together as
                // one argument.
                string strLogFilename = reportFolder + StringResources.Get(1479);
                if (System.IO.File.Exists(strLogFilename))
                {
                    System.Diagnostics.Process.Start(StringResources.Get(23921), "\"" + strLogFilename + "\"");
                }
            }
            catch (Exception objException)
            {
                // Any failure that escapes the inner catches ends the whole run.
                // ResetUi is still called so the window leaves its running state.
                System.Windows.Forms.MessageBox.Show(objException.Message);
                // The error text is shown before ResetUi runs, so the window stays in its running
                // state until the box is closed.
                ResetUi();
            }
        }
    }
}
