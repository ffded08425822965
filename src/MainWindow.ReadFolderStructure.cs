/*
 * Converts the .msg files of one source folder, or a single .msg file, into the output picked by
 * iSavingType: local files, a PST folder, mbox, Lotus Domino, Exchange, Gmail or an IMAP server.
 * For iSavingType 21 it first walks the backslash-separated folderPath and finds or creates each
 * destination folder or Gmail label level. It then runs up to seven passes over the files; the
 * first handles all of them, later ones retry only indexes the Exchange branch queued after failed
 * appends. Each message is loaded, optionally date-filtered and sent to one writer branch, and the
 * folder is then logged with its counts. Fields such as mboxWriter and bUseRootedDotPath_Global
 * keep state across calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

using Aspose.Email;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Mbox;
using Aspose.Email.Storage.Pst;
using Aspose.Email.Clients.Exchange;
using Aspose.Email.Clients.Imap;
using Google.Apis.Gmail.v1;

using NReco.PdfGenerator;
using iTextSharp.text;
using iTextSharp.text.pdf;


namespace MSGConverter
{
    public partial class MainWindow : Form
    {
        // The mbox file that mboxWriter writes for the MBOX output.
        private string strMbox_WriterFileName = string.Empty;

        /// <summary>
        /// num is the running message number used in output names; it is reset to 0 when
        /// strTreePath is a directory, and since it is a value parameter its changes stay inside
        /// this call. folderPath is the destination folder, or for iSavingType 21 the path to
        /// mirror on the server; strTreePath is the source folder or file. folderInfo_Write serves
        /// the PST branch, parentOffice365Folder the Exchange branches and strCurrentFolder the
        /// Domino folder. clientImapTargetChilkat is used when imapCheckBox is checked, otherwise
        /// clientImapTarget when m_destination_mail_server_type is 0 and clientImapTargetX when it
        /// isn't. Reconnecting replaces only this call's copies, so the caller keeps its original
        /// objects.
        /// </summary>
        public void ReadFolderStructure(int num, int iSavingType, FolderInfo folderInfo_Write, string folderPath, string strTreePath, string strCurrentFolder, ExchangeFolderInfo parentOffice365Folder, ImapClient clientImapTarget, Chilkat.Imap clientImapTargetChilkat, MailBee.ImapMail.Imap clientImapTargetX)
        {
            // Everything runs inside this block; an exception that escapes the inner handlers ends
            // the call with nothing logged and skips the closing SetDetailText call.
            try
            {
                // A local copy is needed because RequeueForSmallerMessage takes the folder by ref
                // and can replace it; later appends in this call then go to the replacement while
                // the parameter stays as passed.
                ExchangeFolderInfo parentForFolder = parentOffice365Folder;
                // Stays null unless the Gmail target is active; only the label walk and the Gmail
                // upload use it.
                GmailService gmailService = null;
                string strGoogle_UserEmailAddress = string.Empty;
                // Holds the Gmail label id for the destination. GetLabelid fills it by ref when a
                // label exists, and creating the deepest missing label stores the new id. It then
                // serves as the label filter of the list request and as the single label of every
                // imported message.
                string strGoogle_UserEmailAddress_Category = string.Empty;
                // Stays null outside Gmail mode; the import call later reads the user id from it.
                UsersResource.MessagesResource.ListRequest listRequest = null;

                // Only the server uploads grouped under iSavingType 21 need destination folders
                // created before any file is read. For every other output this whole block is
                // skipped and folderPath is used unchanged as a local path.
                if (iSavingType == 21)
                {
                    // Gmail mode needs output 14 or 34 together with saveToGmailCheckBox; the same
                    // test guards the label walk, the list request and the upload branch.
                    bool bGmailTarget = (selectedOutputIndex == 14 || selectedOutputIndex == 34) && saveToGmailCheckBox.Checked;

                    if (bGmailTarget)
                    {
                        // The service object comes from the form, so the caller must have
                        // authorised it before the run.
                        gmailService = this.gmailService;
                        strGoogle_UserEmailAddress = userTextBox.Text;
                        if (strGoogle_UserEmailAddress.IndexOf('@') == -1)
                            strGoogle_UserEmailAddress = userTextBox.Text + "@gmail.com";
                        else
                            strGoogle_UserEmailAddress = userTextBox.Text;
                    }

                    // Gmail labels are built one level at a time: each backslash-separated part of
                    // folderPath is cleaned, joined to the label path built so far, looked up, and
                    // created when absent.
                    if ((selectedOutputIndex == 14 || selectedOutputIndex == 34) && saveToGmailCheckBox.Checked)
                    {
                        gmailService = this.gmailService;

                        // The original path is kept so folderPath can be restored after the loop;
                        // the label path built in folderPath is only needed for the lookups, since
                        // uploads address the label through the id in
                        // strGoogle_UserEmailAddress_Category.
                        string strFolderPath_ForGoogle = folderPath;
                        // This working copy shrinks by one segment per pass until no backslash is
                        // left.
                        string strPath_AsLeft_ForGoogle = folderPath;
                        // Cleared so the label path is rebuilt from the first segment; an empty
                        // folderPath marks the first segment, which gets no joiner.
                        folderPath = string.Empty;

                        // Starting at 1 lets the first pass run; each pass consumes one segment,
                        // and the pass that finds no backslash handles the last one and breaks.
                        // For "Mail\Inbox\Work" the passes take "Mail", then "Inbox", then "Work".
                        int i_ForGoogle = 1;
                        while (i_ForGoogle != -1)
                        {
                            //Get the next path instance 
                            i_ForGoogle = strPath_AsLeft_ForGoogle.IndexOf('\\');

                            if (i_ForGoogle != -1)
                            {
                                // The segment is the text before the first backslash of what is
                                // left.
                                string strSegment_ForGoogle = strPath_AsLeft_ForGoogle.Substring(0, i_ForGoogle);
                                // Anything from the first '!' on is dropped, so "Inbox!2" becomes
                                // "Inbox"; a segment without '!' is kept whole.
                                int k_ForGoogle = strSegment_ForGoogle.IndexOf('!', 0);
                                if (k_ForGoogle != -1)
                                {
                                    strSegment_ForGoogle = strSegment_ForGoogle.Remove(k_ForGoogle, strSegment_ForGoogle.Length - k_ForGoogle);
                                }

                                // Keeps only the part before the last strSemicolon. When the
                                // segment has none, LastIndexOf returns -1, Substring(0, -1)
                                // throws ArgumentOutOfRangeException and the empty catch leaves
                                // the segment unchanged.
                                try
                                {
                                    strSegment_ForGoogle = strSegment_ForGoogle.Substring(0, strSegment_ForGoogle.LastIndexOf(LocalizedStrings.strSemicolon));
                                }
                                catch
                                { }

                                // Trimming happens after the cuts, so spaces left before a removed
                                // tail don't reach the label name.
                                strSegment_ForGoogle = strSegment_ForGoogle.Trim();

                                // With checkBox_Google_ReplacePeriods on, the first known folder
                                // name found in the segment, compared ignoring case, is swapped
                                // for its Gmail counterpart. The else-if chain stops at the first
                                // hit, so a segment matching several tests gets only the earliest
                                // rewrite; both the strGmail_Deleted and strGmail_DeletedItems
                                // tests map to strGmail_DeletedItems_Google.
                                if (checkBox_Google_ReplacePeriods.Checked && (selectedOutputIndex == 14 || selectedOutputIndex == 34))
                                {
                                    if (strSegment_ForGoogle.IndexOf(LocalizedStrings.strGmail_Sent, 0, System.StringComparison.OrdinalIgnoreCase) != -1)
                                    {
                                        // Regex.Escape makes the localized name match literally,
                                        // and RegexOptions.IgnoreCase replaces every occurrence
                                        // whatever its case.
                                        strSegment_ForGoogle = Regex.Replace(strSegment_ForGoogle, Regex.Escape(LocalizedStrings.strGmail_Sent), LocalizedStrings.strGmail_Sent_Google, RegexOptions.IgnoreCase);
                                    }
                                    else if (strSegment_ForGoogle.IndexOf(LocalizedStrings.strGmail_Deleted, 0, System.StringComparison.OrdinalIgnoreCase) != -1)
                                    {
                                        strSegment_ForGoogle = Regex.Replace(strSegment_ForGoogle, Regex.Escape(LocalizedStrings.strGmail_Deleted), LocalizedStrings.strGmail_DeletedItems_Google, RegexOptions.IgnoreCase);
                                    }
                                    else if (strSegment_ForGoogle.IndexOf(LocalizedStrings.strGmail_Spam, 0, System.StringComparison.OrdinalIgnoreCase) != -1)
                                    {
                                        strSegment_ForGoogle = Regex.Replace(strSegment_ForGoogle, Regex.Escape(LocalizedStrings.strGmail_Spam), LocalizedStrings.strGmail_Spam_Google, RegexOptions.IgnoreCase);
                                    }
                                    else if (strSegment_ForGoogle.IndexOf(LocalizedStrings.strGmail_Inbox, 0, System.StringComparison.OrdinalIgnoreCase) != -1)
                                    {
                                        strSegment_ForGoogle = Regex.Replace(strSegment_ForGoogle, Regex.Escape(LocalizedStrings.strGmail_Inbox), LocalizedStrings.strGmail_Inbox_Google, RegexOptions.IgnoreCase);
                                    }
                                    else if (strSegment_ForGoogle.IndexOf(LocalizedStrings.strGmail_DeletedItems, 0, System.StringComparison.OrdinalIgnoreCase) != -1)
                                    {
                                        strSegment_ForGoogle = Regex.Replace(strSegment_ForGoogle, Regex.Escape(LocalizedStrings.strGmail_DeletedItems), LocalizedStrings.strGmail_DeletedItems_Google, RegexOptions.IgnoreCase);
                                    }
                                }

                                // Once bUseRootedDotPath_Global is set, periods in the segment
                                // become underscores, so "v1.2" is joined as "v1_2". The flag can
                                // be switched on mid-run by the IMAP folder recovery, after which
                                // later segments are affected too.
                                if (bUseRootedDotPath_Global)
                                {
                                    strSegment_ForGoogle = strSegment_ForGoogle.Replace('.', '_');
                                }

                                // Substitute_EmailAddress_InPath is only called with
                                // checkBox_SubFolder checked; it takes the segment by ref, so it
                                // can change the segment directly as well as return a replacement.
                                string strSegment_ForGoogle_AsSubstituted = string.Empty;
                                if (checkBox_SubFolder.Checked)
                                    strSegment_ForGoogle_AsSubstituted = Substitute_EmailAddress_InPath(ref strSegment_ForGoogle);

                                // A non-empty return value replaces the segment; an empty one
                                // leaves whatever the by-ref call left.
                                if (strSegment_ForGoogle_AsSubstituted.Length > 0)
                                    strSegment_ForGoogle = strSegment_ForGoogle_AsSubstituted;

                                // strToTest_ForGoogle is the segment with its joiner, and
                                // folderPath + strToTest_ForGoogle is the full candidate label
                                // path.
                                string strToTest_ForGoogle = string.Empty;

                                // The first segment is taken bare; later ones get a joiner chosen
                                // by mode: strPathSeparator_Alternate in rooted-dot mode,
                                // strSegmentPathSeparator for output 32, strPathSeparator
                                // otherwise. With the default joiner, "Mail" then "Inbox" gives
                                // "Mail" + strPathSeparator + "Inbox".
                                if (folderPath.Length == 0)
                                    strToTest_ForGoogle = strSegment_ForGoogle;
                                else
                                {
                                    if (bUseRootedDotPath_Global)
                                    {
                                        strToTest_ForGoogle = LocalizedStrings.strPathSeparator_Alternate + strSegment_ForGoogle;
                                    }
                                    else
                                    {
                                        if (selectedOutputIndex == 32)
                                            strToTest_ForGoogle = LocalizedStrings.strSegmentPathSeparator + strSegment_ForGoogle;
                                        else
                                            strToTest_ForGoogle = LocalizedStrings.strPathSeparator + strSegment_ForGoogle;
                                    }
                                }

                                // The lookup and creation are wrapped so a Gmail API error on one
                                // level still lets the walk continue to the next one.
                                try
                                {
                                    // GetLabelid looks up the full label path built so far and
                                    // fills the category id by ref when found. For an intermediate
                                    // level the id of a newly created label is not kept; only the
                                    // final segment's lookup or creation decides the id used for
                                    // uploads.
                                    if (!GetLabelid(gmailService, strGoogle_UserEmailAddress, folderPath + strToTest_ForGoogle, ref strGoogle_UserEmailAddress_Category))
                                    {
                                        // folderPath grows in every outcome of this step,
                                        // including lookup and creation failures, so deeper levels
                                        // always nest under this one.
                                        folderPath = folderPath + strToTest_ForGoogle;

                                        try
                                        {
                                            // Trimmed before use as the label name, since the
                                            // first segment's trim doesn't cover spaces added by
                                            // substitution at the ends of the whole path.
                                            folderPath = folderPath.Trim();

                                            // A new label object carries only the name; other
                                            // label settings are left to the API.
                                            Google.Apis.Gmail.v1.Data.Label newLabel = new Google.Apis.Gmail.v1.Data.Label();

                                            // A path that is empty after trimming creates no
                                            // label.
                                            if (folderPath.Length > 0)
                                            {
                                                newLabel.Name = folderPath;
                                                // Users.Labels.Create runs against the account
                                                // address as the user id; Execute makes the request
                                                // synchronously.
                                                var labelCreateRequest = gmailService.Users.Labels.Create(newLabel, strGoogle_UserEmailAddress);
                                                // The created label's id is discarded for
                                                // intermediate levels.
                                                labelCreateRequest.Execute();
                                            }
                                        }
                                        catch (Exception)
                                        { }
                                    }
                                    else
                                        folderPath = folderPath + strToTest_ForGoogle;
                                }
                                catch
                                {
                                    // If the lookup itself throws, the segment is still appended
                                    // so the walk continues with the same shape of path.
                                    folderPath = folderPath + strToTest_ForGoogle;
                                }

                                // Removes the segment and its backslash, e.g. "Inbox\Work" becomes
                                // "Work".
                                strPath_AsLeft_ForGoogle = strPath_AsLeft_ForGoogle.Remove(0, i_ForGoogle + 1);
                            }
                            else
                            {
                                // Last segment: the same '!' cut, strSemicolon trim, name mapping,
                                // period replacement, substitution and joining as above, with two
                                // differences: the id of a newly created label is stored, and the
                                // loop ends after it.
                                int k_ForGoogle = strPath_AsLeft_ForGoogle.IndexOf('!', 0);
                                if (k_ForGoogle != -1)
                                {
                                    strPath_AsLeft_ForGoogle = strPath_AsLeft_ForGoogle.Remove(k_ForGoogle, strPath_AsLeft_ForGoogle.Length - k_ForGoogle);
                                }

                                // The whole remainder is the final segment, since it holds no
                                // backslash.
                                string strSegment_AsRead = strPath_AsLeft_ForGoogle;

                                try
                                {
                                    // Same strSemicolon trim as for intermediate segments: no
                                    // semicolon makes Substring throw and the text is kept.
                                    strSegment_AsRead = strSegment_AsRead.Substring(0, strSegment_AsRead.LastIndexOf(LocalizedStrings.strSemicolon));
                                }
                                catch
                                { }

                                strSegment_AsRead = strSegment_AsRead.Trim();

                                // The Gmail name mapping for the last level; it follows the same
                                // first-match order as for intermediate levels.
                                if (checkBox_Google_ReplacePeriods.Checked && (selectedOutputIndex == 14 || selectedOutputIndex == 34))
                                {
                                    if (strSegment_AsRead.IndexOf(LocalizedStrings.strGmail_Sent, 0, System.StringComparison.OrdinalIgnoreCase) != -1)
                                    {
                                        strSegment_AsRead = Regex.Replace(strSegment_AsRead, Regex.Escape(LocalizedStrings.strGmail_Sent), LocalizedStrings.strGmail_Sent_Google, RegexOptions.IgnoreCase);
                                    }
                                    else if (strSegment_AsRead.IndexOf(LocalizedStrings.strGmail_Deleted, 0, System.StringComparison.OrdinalIgnoreCase) != -1)
                                    {
                                        strSegment_AsRead = Regex.Replace(strSegment_AsRead, Regex.Escape(LocalizedStrings.strGmail_Deleted), LocalizedStrings.strGmail_DeletedItems_Google, RegexOptions.IgnoreCase);
                                    }
                                    else if (strSegment_AsRead.IndexOf(LocalizedStrings.strGmail_Spam, 0, System.StringComparison.OrdinalIgnoreCase) != -1)
                                    {
                                        strSegment_AsRead = Regex.Replace(strSegment_AsRead, Regex.Escape(LocalizedStrings.strGmail_Spam), LocalizedStrings.strGmail_Spam_Google, RegexOptions.IgnoreCase);
                                    }
                                    else if (strSegment_AsRead.IndexOf(LocalizedStrings.strGmail_Inbox, 0, System.StringComparison.OrdinalIgnoreCase) != -1)
                                    {
                                        strSegment_AsRead = Regex.Replace(strSegment_AsRead, Regex.Escape(LocalizedStrings.strGmail_Inbox), LocalizedStrings.strGmail_Inbox_Google, RegexOptions.IgnoreCase);
                                    }
                                    else if (strSegment_AsRead.IndexOf(LocalizedStrings.strGmail_DeletedItems, 0, System.StringComparison.OrdinalIgnoreCase) != -1)
                                    {
                                        strSegment_AsRead = Regex.Replace(strSegment_AsRead, Regex.Escape(LocalizedStrings.strGmail_DeletedItems), LocalizedStrings.strGmail_DeletedItems_Google, RegexOptions.IgnoreCase);
                                    }
                                }

                                // Period replacement only in rooted-dot mode, as for the other
                                // levels.
                                if (bUseRootedDotPath_Global)
                                {
                                    strSegment_AsRead = strSegment_AsRead.Replace('.', '_');
                                }

                                // The substitution result is held apart and adopted only when
                                // non-empty.
                                string strSegment_AsRead_AsSubstituted = string.Empty;

                                if (checkBox_SubFolder.Checked)
                                    strSegment_AsRead_AsSubstituted = Substitute_EmailAddress_InPath(ref strSegment_AsRead);

                                if (strSegment_AsRead_AsSubstituted.Length > 0)
                                    strSegment_AsRead = strSegment_AsRead_AsSubstituted;

                                // The same joiner rules apply; a path with only one segment leaves
                                // this bare.
                                string strToTest_ForGoogle = string.Empty;

                                if (folderPath.Length == 0)
                                    strToTest_ForGoogle = strSegment_AsRead;
                                else
                                {
                                    if (bUseRootedDotPath_Global)
                                    {
                                        strToTest_ForGoogle = LocalizedStrings.strPathSeparator_Alternate + strSegment_AsRead;
                                    }
                                    else
                                    {
                                        if (selectedOutputIndex == 32)
                                            strToTest_ForGoogle = LocalizedStrings.strSegmentPathSeparator + strSegment_AsRead;
                                        else
                                            strToTest_ForGoogle = LocalizedStrings.strPathSeparator + strSegment_AsRead;
                                    }
                                }

                                // A failing lookup or create still leaves folderPath complete, but
                                // then the category id may keep whatever an earlier lookup stored
                                // or stay empty.
                                try
                                {
                                    // The outcome of this lookup sets the category id: GetLabelid
                                    // fills it when the label exists, and the create step stores
                                    // the new label's id when it doesn't.
                                    bool bFolder_Found = GetLabelid(gmailService, strGoogle_UserEmailAddress, folderPath + strToTest_ForGoogle, ref strGoogle_UserEmailAddress_Category);

                                    // Only a missing label triggers creation; an existing one just
                                    // extends folderPath.
                                    if (!bFolder_Found)
                                    {
                                        folderPath = folderPath + strToTest_ForGoogle;
                                        try
                                        {
                                            folderPath = folderPath.Trim();
                                            folderPath = folderPath.Trim();

                                            Google.Apis.Gmail.v1.Data.Label newLabel = new Google.Apis.Gmail.v1.Data.Label();

                                            // An empty final path creates nothing and leaves the
                                            // category id as it was.
                                            if (folderPath.Length > 0)
                                            {
                                                newLabel.Name = folderPath;
                                                var labelCreateRequest = gmailService.Users.Labels.Create(newLabel, strGoogle_UserEmailAddress);
                                                var label = labelCreateRequest.Execute();
                                                // Only the deepest label's id is kept; messages
                                                // uploaded later are imported with this single label
                                                // id.
                                                strGoogle_UserEmailAddress_Category = label.Id;
                                            }
                                        }
                                        catch (Exception)
                                        { }
                                    }
                                    else
                                        folderPath = folderPath + strToTest_ForGoogle;
                                }
                                catch
                                {
                                    // Lookup errors still complete the path so the restore step
                                    // sees a finished walk.
                                    folderPath = folderPath + strToTest_ForGoogle;
                                }

                                // The last segment has been handled; leaving here skips the loop
                                // test, which would be -1 anyway.
                                break;
                            }
                        }

                        // Restores the caller's path. The Gmail upload branch does not read
                        // folderPath; it uses the stored label id and the list request's user id.
                        folderPath = strFolderPath_ForGoogle;
                        // Every strSegmentPathSeparator in the restored path is turned into
                        // strPathSeparator.
                        folderPath = folderPath.Replace(LocalizedStrings.strSegmentPathSeparator, LocalizedStrings.strPathSeparator);
                    }
                    else
                    {
                        // IMAP mirroring: folderPath is cleared and rebuilt as a server mailbox
                        // name, segment by segment. Unlike the Gmail case it is not restored,
                        // because the upload branches append into folderPath.
                        string strPathForIMAP = folderPath;

                        // i2 starts at 1 so whichever walk runs next enters its loop at least
                        // once.
                        int i2 = 1;
                        folderPath = string.Empty;

                        // imapCheckBox selects the Chilkat client for both folder creation and
                        // later uploads; otherwise m_destination_mail_server_type chooses between
                        // the Aspose ImapClient (0) and MailBee.
                        if (imapCheckBox.Checked)
                        {
                            // One segment per pass, as in the Gmail walk; the pass without a
                            // backslash handles the last segment and breaks.
                            while (i2 != -1)
                            {
                                //Get the next path instance 
                                i2 = strPathForIMAP.IndexOf('\\');

                                if (i2 != -1)
                                {
                                    //Save this path section as a strSegment
                                    string strSegment = strPathForIMAP.Substring(0, i2);

                                    //Remove the '!...' backtrack tail, if exists
                                    int k = strSegment.IndexOf('!', 0);
                                    // Cuts the segment at its first '!', e.g. "Drafts!1" becomes
                                    // "Drafts".
                                    if (k != -1)
                                    {
                                        strSegment = strSegment.Remove(k, strSegment.Length - k);
                                    }

                                    // No strSemicolon in the segment makes Substring(0, -1) throw,
                                    // and the catch keeps the segment as it was.
                                    try
                                    {
                                        strSegment = strSegment.Substring(0, strSegment.LastIndexOf(LocalizedStrings.strSemicolon));
                                    }
                                    catch
                                    { }

                                    // Trimmed after the cuts so the candidate name has no stray
                                    // spaces.
                                    strSegment = strSegment.Trim();

                                    // strToAppendSegment is the segment with its joiner;
                                    // folderPath + strToAppendSegment is the candidate mailbox
                                    // name.
                                    string strToAppendSegment = string.Empty;

                                    // The first segment is used bare and keeps its periods; later
                                    // ones are joined with the server's separator when
                                    // strImapSeparator_Global is known, replacing their periods
                                    // with underscores first, otherwise with the alternate or
                                    // default separator. With a server separator of "/",
                                    // "Projects" then "v1.2" gives "Projects/v1_2".
                                    if (folderPath.Length == 0)
                                        strToAppendSegment = strSegment;
                                    else
                                    {
                                        if (strImapSeparator_Global != "")
                                        {
                                            strSegment = strSegment.Replace('.', '_');
                                            strToAppendSegment = strImapSeparator_Global + strSegment;
                                        }
                                        else
                                        if (bUseRootedDotPath_Global)
                                            strToAppendSegment = LocalizedStrings.strPathSeparator_Alternate + strSegment;
                                        else
                                            strToAppendSegment = LocalizedStrings.strPathSeparator + strSegment;
                                    }

                                    // Listing, comparison and creation are wrapped together; any
                                    // exception just appends the segment and moves on.
                                    try
                                    {
                                        // Lists mailboxes under the candidate name with the "*"
                                        // pattern; the candidate only counts as existing when one
                                        // listed name, re-joined, equals it ignoring case.
                                        Chilkat.Mailboxes mailboxes = clientImapTargetChilkat.ListMailboxes(folderPath + strToAppendSegment, "*");
                                        // Starts false so an empty listing leads straight to
                                        // creation.
                                        bool bNameFound = false;

                                        // No listed mailbox means the candidate is treated as
                                        // missing without further checks.
                                        if (mailboxes.Count > 0)
                                        {
                                            try
                                            {
                                                // SeparatorChar is the server's hierarchy delimiter
                                                // as a string; its characters become the split set.
                                                char[] chSeparator = clientImapTargetChilkat.SeparatorChar.ToCharArray();

                                                for (int t = 0; t < mailboxes.Count; t++)
                                                {
                                                    try
                                                    {
                                                        string[] arrArgs;
                                                        // Each listed name is split on the server delimiter
                                                        // and re-joined with strPathSeparator so it can be
                                                        // compared with the locally built name; an error on
                                                        // one entry skips only that entry.
                                                        arrArgs = mailboxes.GetName(t).Split(chSeparator);
                                                        string strCombined = arrArgs[0];

                                                        // Index 0 starts the text and each further part is
                                                        // added behind strPathSeparator, so "A", "B", "C"
                                                        // become "A" + strPathSeparator + "B" +
                                                        // strPathSeparator + "C".
                                                        for (int a = 1; a < arrArgs.Length; a++)
                                                        {
                                                            strCombined = strCombined + LocalizedStrings.strPathSeparator + arrArgs[a];
                                                        }

                                                        // String.Compare with ignoreCase true, so "inbox"
                                                        // matches "INBOX"; the first match ends the search.
                                                        if (String.Compare(strCombined, folderPath + strToAppendSegment, true) == 0)
                                                        {
                                                            bNameFound = true;
                                                            break;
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

                                        // strTemp_IMAP keeps the parent path so a refused name can
                                        // be retried as a flat name under the same parent.
                                        if (!bNameFound)
                                        {
                                            string strTemp_IMAP = folderPath;
                                            folderPath = folderPath + strToAppendSegment;

                                            try
                                            {
                                                // Trimmed before creation so leading or trailing
                                                // spaces of the whole path don't reach the server.
                                                folderPath = folderPath.Trim();
                                                // Chilkat's CreateMailbox reports failure through
                                                // its return value, which is tested next.
                                                bool bCreated = clientImapTargetChilkat.CreateMailbox(folderPath);

                                                // Only a refused create leads to the fallback name;
                                                // a successful one leaves folderPath as the
                                                // hierarchical name.
                                                if (bCreated == false)
                                                {
                                                    try
                                                    {
                                                        // Fallback name: the segment is attached to the
                                                        // parent with strPathSeparator_NewFolder in
                                                        // rooted-dot mode or strUnderscore otherwise,
                                                        // instead of the hierarchy joiner used before.
                                                        folderPath = strTemp_IMAP;

                                                        if (bUseRootedDotPath_Global)
                                                            folderPath = folderPath + LocalizedStrings.strPathSeparator_NewFolder + strSegment;
                                                        else
                                                            folderPath = folderPath + LocalizedStrings.strUnderscore + strSegment;

                                                        // The fallback name is trimmed the same way before
                                                        // it is listed and created.
                                                        folderPath = folderPath.Trim();

                                                        // The fallback name is checked like the first
                                                        // candidate, with listed names re-joined by the
                                                        // joiner currently in use; it is created only when
                                                        // no match is found.
                                                        mailboxes = clientImapTargetChilkat.ListMailboxes(folderPath, "*");

                                                        // Reset because the earlier search ran on a
                                                        // different name.
                                                        bNameFound = false;

                                                        if (mailboxes.Count > 0)
                                                        {
                                                            try
                                                            {
                                                                char[] chSeparator = clientImapTargetChilkat.SeparatorChar.ToCharArray();

                                                                for (int t = 0; t < mailboxes.Count; t++)
                                                                {
                                                                    try
                                                                    {
                                                                        string[] arrArgs;
                                                                        arrArgs = mailboxes.GetName(t).Split(chSeparator);
                                                                        string strCombined = arrArgs[0];

                                                                        for (int a = 1; a < arrArgs.Length; a++)
                                                                        {
                                                                            // When the server separator is known, later parts of
                                                                            // listed names get periods turned into underscores,
                                                                            // mirroring how segments were built, so equal names
                                                                            // compare equal.
                                                                            if (strImapSeparator_Global != "")
                                                                            {
                                                                                arrArgs[a] = arrArgs[a].Replace('.', '_');
                                                                                strCombined = strCombined + strImapSeparator_Global + arrArgs[a];
                                                                            }
                                                                            else
                                                                            if (bUseRootedDotPath_Global)
                                                                                strCombined = strCombined + LocalizedStrings.strPathSeparator_Alternate + arrArgs[a];
                                                                            else
                                                                                strCombined = strCombined + LocalizedStrings.strPathSeparator + arrArgs[a];
                                                                        }

                                                                        // Case-insensitive again, against the fallback name
                                                                        // without any appended segment.
                                                                        if (String.Compare(strCombined, folderPath, true) == 0)
                                                                        {
                                                                            bNameFound = true;
                                                                            break;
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

                                                        // A refused fallback create is left as is;
                                                        // folderPath keeps the fallback name either way, so
                                                        // later segments and uploads use it.
                                                        if (!bNameFound)
                                                            bCreated = clientImapTargetChilkat.CreateMailbox(folderPath);
                                                    }
                                                    catch (Exception)
                                                    {
                                                    }
                                                }
                                            }
                                            catch
                                            {
                                            }
                                        }
                                        else
                                            folderPath = folderPath + strToAppendSegment;
                                    }
                                    catch
                                    {
                                        // A failure anywhere in the check or creation still
                                        // appends the segment, keeping folderPath in step with the
                                        // source path.
                                        folderPath = folderPath + strToAppendSegment;
                                    }

                                    // Drops the consumed segment and its backslash from the
                                    // working copy.
                                    strPathForIMAP = strPathForIMAP.Remove(0, i2 + 1);
                                }
                                else
                                {
                                    // Last segment for Chilkat: the same cleanup, lookup and
                                    // fallback as for intermediate ones, plus a final attempt
                                    // after reconnecting.
                                    int k = strPathForIMAP.IndexOf('!', 0);
                                    if (k != -1)
                                    {
                                        strPathForIMAP = strPathForIMAP.Remove(k, strPathForIMAP.Length - k);
                                    }

                                    // The remainder, already stripped of any '!' tail, is the
                                    // final segment.
                                    string strSegment_Final = strPathForIMAP;

                                    // Same strSemicolon trim; a missing semicolon keeps the text.
                                    try
                                    {
                                        strSegment_Final = strSegment_Final.Substring(0, strSegment_Final.LastIndexOf(LocalizedStrings.strSemicolon));
                                    }
                                    catch
                                    { }

                                    strSegment_Final = strSegment_Final.Trim();

                                    // Joined like the other segments; a single-segment path leaves
                                    // it bare.
                                    string strToAppendSegment = string.Empty;

                                    if (folderPath.Length == 0)
                                        strToAppendSegment = strSegment_Final;
                                    else
                                    {
                                        if (strImapSeparator_Global != "")
                                        {
                                            strSegment_Final = strSegment_Final.Replace('.', '_');
                                            strToAppendSegment = strImapSeparator_Global + strSegment_Final;
                                        }
                                        else
                                        if (bUseRootedDotPath_Global)
                                            strToAppendSegment = LocalizedStrings.strPathSeparator_Alternate + strSegment_Final;
                                        else
                                            strToAppendSegment = LocalizedStrings.strPathSeparator + strSegment_Final;
                                    }

                                    // Any exception in the final checks appends the segment and
                                    // ends the walk.
                                    try
                                    {
                                        // Lists under the full candidate name before deciding
                                        // whether to create.
                                        Chilkat.Mailboxes mailboxes = clientImapTargetChilkat.ListMailboxes(folderPath + strToAppendSegment, "*");
                                        bool bNameFound = false;

                                        if (mailboxes.Count > 0)
                                        {
                                            try
                                            {
                                                char[] chSeparator = clientImapTargetChilkat.SeparatorChar.ToCharArray();

                                                for (int t = 0; t < mailboxes.Count; t++)
                                                {
                                                    try
                                                    {
                                                        string[] arrArgs;
                                                        arrArgs = mailboxes.GetName(t).Split(chSeparator);
                                                        string strCombined = arrArgs[0];

                                                        // Here listed names are re-joined with the same
                                                        // joiner the path was built with, not always
                                                        // strPathSeparator as for intermediate levels.
                                                        for (int a = 1; a < arrArgs.Length; a++)
                                                        {
                                                            if (strImapSeparator_Global != "")
                                                            {
                                                                arrArgs[a] = arrArgs[a].Replace('.', '_');
                                                                strCombined = strCombined + strImapSeparator_Global + arrArgs[a];
                                                            }
                                                            else
                                                            if (bUseRootedDotPath_Global)
                                                                strCombined = strCombined + LocalizedStrings.strPathSeparator_Alternate + arrArgs[a];
                                                            else
                                                                strCombined = strCombined + LocalizedStrings.strPathSeparator + arrArgs[a];
                                                        }

                                                        if (String.Compare(strCombined, folderPath + strToAppendSegment, true) == 0)
                                                        {
                                                            bNameFound = true;
                                                            break;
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

                                        // Missing final mailbox: try the hierarchical name, then
                                        // the flat fallback, then a reconnect and a fully
                                        // flattened name.
                                        if (!bNameFound)
                                        {
                                            // Parent path kept so the fallback can be built from
                                            // it.
                                            string strTemp_IMAP = folderPath;
                                            folderPath = folderPath + strToAppendSegment;

                                            try
                                            {
                                                folderPath = folderPath.Trim();
                                                bool bCreated = clientImapTargetChilkat.CreateMailbox(folderPath);

                                                if (bCreated == false)
                                                {
                                                    try
                                                    {
                                                        // Back to the parent before attaching the final
                                                        // segment with the fallback joiner.
                                                        folderPath = strTemp_IMAP;

                                                        if (bUseRootedDotPath_Global)
                                                            folderPath = folderPath + LocalizedStrings.strPathSeparator_NewFolder + strSegment_Final;
                                                        else
                                                            folderPath = folderPath + LocalizedStrings.strUnderscore + strSegment_Final;

                                                        folderPath = folderPath.Trim();

                                                        // The fallback candidate is looked up before it is
                                                        // created.
                                                        mailboxes = clientImapTargetChilkat.ListMailboxes(folderPath, "*");
                                                        bNameFound = false;

                                                        // A null listing is treated like an empty one.
                                                        if (mailboxes != null && mailboxes.Count > 0)
                                                        {
                                                            try
                                                            {
                                                                char[] chSeparator = clientImapTargetChilkat.SeparatorChar.ToCharArray();

                                                                for (int t = 0; t < mailboxes.Count; t++)
                                                                {
                                                                    try
                                                                    {
                                                                        string[] arrArgs;
                                                                        arrArgs = mailboxes.GetName(t).Split(chSeparator);
                                                                        string strCombined = arrArgs[0];

                                                                        for (int a = 1; a < arrArgs.Length; a++)
                                                                        {
                                                                            if (strImapSeparator_Global != "")
                                                                            {
                                                                                arrArgs[a] = arrArgs[a].Replace('.', '_');
                                                                                strCombined = strCombined + strImapSeparator_Global + arrArgs[a];
                                                                            }
                                                                            else
                                                                            if (bUseRootedDotPath_Global)
                                                                                strCombined = strCombined + LocalizedStrings.strPathSeparator_Alternate + arrArgs[a];
                                                                            else
                                                                                strCombined = strCombined + LocalizedStrings.strPathSeparator + arrArgs[a];
                                                                        }

                                                                        if (String.Compare(strCombined, folderPath, true) == 0)
                                                                        {
                                                                            bNameFound = true;
                                                                            break;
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

                                                        // Only a fallback name still missing on the server
                                                        // is created.
                                                        if (!bNameFound)
                                                        {
                                                            // Second creation attempt with the flat fallback
                                                            // name.
                                                            bCreated = clientImapTargetChilkat.CreateMailbox(folderPath);

                                                            // If even the fallback name is refused, the session
                                                            // is dropped and reopened with imapServer and the
                                                            // stored credentials, then the whole path is
                                                            // flattened before one more CreateMailbox.
                                                            if (bCreated == false)
                                                            {
                                                                //Reconnect and retry with the alternate separator and without the leading character
                                                                try
                                                                {
                                                                    // Disconnect errors are ignored, since a fresh
                                                                    // Connect follows.
                                                                    clientImapTargetChilkat.Disconnect();
                                                                }
                                                                catch
                                                                {
                                                                }

                                                                try
                                                                {
                                                                    // Only the stored server is passed; Login runs only
                                                                    // when Connect returned true.
                                                                    bool bConnected = clientImapTargetChilkat.Connect(imapServer);

                                                                    if (bConnected == true)
                                                                    {
                                                                        // The Login result is not checked, so a failed login
                                                                        // shows up as the next CreateMailbox returning
                                                                        // false.
                                                                        clientImapTargetChilkat.Login(imapUser, imapPassword);
                                                                    }
                                                                }
                                                                catch
                                                                {
                                                                }

                                                                // Every strPathSeparator becomes strUnderscore,
                                                                // turning the hierarchy into a single name.
                                                                folderPath = folderPath.Replace(LocalizedStrings.strPathSeparator, LocalizedStrings.strUnderscore);

                                                                // Drops the first character. On an empty path
                                                                // Remove(0, 1) throws; the catch then leaves
                                                                // folderPath empty.
                                                                folderPath = folderPath.Remove(0, 1);

                                                                // The final result is not checked; later appends go
                                                                // to whatever folderPath now holds.
                                                                bCreated = clientImapTargetChilkat.CreateMailbox(folderPath);
                                                            }
                                                        }
                                                    }
                                                    catch (Exception)
                                                    {
                                                    }
                                                }
                                            }
                                            catch
                                            {
                                            }
                                        }
                                        else
                                            folderPath = folderPath + strToAppendSegment;
                                    }
                                    catch
                                    {
                                        // Errors in the final checks still append the segment so
                                        // the uploads target the intended name.
                                        folderPath = folderPath + strToAppendSegment;
                                    }

                                    // Leaves the walk after the last segment; folderPath now names
                                    // the mailbox used by AppendMail.
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // For MailBee, a disconnected client is replaced by a new one and
                            // logged in before the folder checks; failures here are ignored.
                            if (m_destination_mail_server_type == 1)
                            {
                                try
                                {
                                    // A null client makes IsConnected throw, which the surrounding
                                    // catch absorbs.
                                    if (!clientImapTargetX.IsConnected)
                                    {
                                        try
                                        {
                                            // The new instance replaces only this call's copy of
                                            // clientImapTargetX.
                                            clientImapTargetX = new MailBee.ImapMail.Imap();

                                            // Connects with the stored server and port.
                                            if (clientImapTargetX.Connect(imapServer, imapPort))
                                            {
                                                // The Login result is not acted on; an empty body
                                                // follows either outcome.
                                                if (clientImapTargetX.Login(imapUser, imapPassword))
                                                {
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

                            // i2 still holds its starting 1, so the walk begins; segments are
                            // consumed as in the Chilkat walk.
                            while (i2 != -1)
                            {
                                //Get the next path instance 
                                i2 = strPathForIMAP.IndexOf('\\');

                                if (i2 != -1)
                                {
                                    //Save this path section as a strSegment
                                    string strSegment_ForImap = strPathForIMAP.Substring(0, i2);

                                    //Remove the '!...' backtrack tail, if exists
                                    int k = strSegment_ForImap.IndexOf('!', 0);
                                    // Same '!' cut as the other walks, e.g. "Sent!4" becomes
                                    // "Sent".
                                    if (k != -1)
                                    {
                                        strSegment_ForImap = strSegment_ForImap.Remove(k, strSegment_ForImap.Length - k);
                                    }

                                    try
                                    {
                                        // No strSemicolon makes Substring throw, and the catch
                                        // leaves the segment as read.
                                        strSegment_ForImap = strSegment_ForImap.Substring(0, strSegment_ForImap.LastIndexOf(LocalizedStrings.strSemicolon));
                                    }
                                    catch
                                    { }

                                    strSegment_ForImap = strSegment_ForImap.Trim();

                                    // Here the email-address substitution runs before the Gmail
                                    // name mapping, the reverse of the Gmail walk, so the mapping
                                    // sees the substituted name.
                                    string strTemp_Category = string.Empty;

                                    //Substitution Process
                                    if (checkBox_SubFolder.Checked)
                                        strTemp_Category = Substitute_EmailAddress_InPath(ref strSegment_ForImap);

                                    if (strTemp_Category.Length > 0)
                                        strSegment_ForImap = strTemp_Category;      //strTemp_Category is either destination email, or category name

                                    // Only Spam and Trash names are mapped for IMAP, and the test
                                    // and String.Replace are case-sensitive, unlike the Gmail
                                    // walk; the first match wins.
                                    if (checkBox_Google_ReplacePeriods.Checked && (selectedOutputIndex == 14 || selectedOutputIndex == 34))
                                    {
                                        if (strSegment_ForImap.IndexOf(LocalizedStrings.strGmail_Spam, 0) != -1)
                                        {
                                            strSegment_ForImap = strSegment_ForImap.Replace(LocalizedStrings.strGmail_Spam, LocalizedStrings.strGmail_Spam_Imap);
                                        }
                                        else if (strSegment_ForImap.IndexOf(LocalizedStrings.strGmail_Trash, 0) != -1)
                                        {
                                            strSegment_ForImap = strSegment_ForImap.Replace(LocalizedStrings.strGmail_Trash, LocalizedStrings.strGmail_Trash_Imap);
                                        }
                                    }

                                    // The joiner rules match the Chilkat walk: bare first segment,
                                    // server separator with periods turned into underscores when
                                    // known, otherwise alternate or default separator.
                                    string strToAppendSegment = string.Empty;

                                    if (folderPath.Length == 0)
                                        strToAppendSegment = strSegment_ForImap;
                                    else
                                    {
                                        if (strImapSeparator_Global != "")
                                        {
                                            strSegment_ForImap = strSegment_ForImap.Replace('.', '_');
                                            strToAppendSegment = strImapSeparator_Global + strSegment_ForImap;
                                        }
                                        else
                                        if (bUseRootedDotPath_Global)
                                            strToAppendSegment = LocalizedStrings.strPathSeparator_Alternate + strSegment_ForImap;
                                        else
                                            strToAppendSegment = LocalizedStrings.strPathSeparator + strSegment_ForImap;
                                    }

                                    // The existence test and creation are wrapped; any exception
                                    // appends the segment and the walk continues.
                                    try
                                    {
                                        // Type 0 uses the Aspose ImapClient: ExistFolder decides,
                                        // and only a missing folder is created.
                                        if (m_destination_mail_server_type == 0)
                                        {
                                            // The candidate is the parent path plus the joined
                                            // segment.
                                            if (!clientImapTarget.ExistFolder(folderPath + strToAppendSegment))
                                            {
                                                // folderPath takes the new name before creation so
                                                // the recovery steps can rewrite it.
                                                folderPath = folderPath + strToAppendSegment;

                                                try
                                                {
                                                    folderPath = folderPath.Trim();
                                                    // Trimmed first; a thrown error goes to the recovery
                                                    // handling.
                                                    clientImapTarget.CreateFolder(folderPath);
                                                }
                                                catch (Exception Ex_create_folder)
                                                {
                                                    // The rooted-path recovery only runs with
                                                    // checkBox_Google_ReplacePeriods on.
                                                    if (checkBox_Google_ReplacePeriods.Checked)
                                                    {
                                                        //some servers require the backslash following a user account, i.e. INBOX as \INBOX
                                                        //if this occurs, set the flag and use the \ version
                                                        if (Ex_create_folder.Message.IndexOf(LocalizedStrings.strExc_PathRelative, 0) != -1)
                                                        {
                                                            // The flag is a form field, so from now on later
                                                            // joins that don't use a server separator use
                                                            // strPathSeparator_Alternate, and Gmail segments get
                                                            // periods replaced, for the rest of this run.
                                                            bUseRootedDotPath_Global = true;
                                                            // Only the current path is prefixed with
                                                            // strPathSeparator_NewFolder; the parent levels
                                                            // already created keep their names.
                                                            folderPath = LocalizedStrings.strPathSeparator_NewFolder + folderPath;
                                                            // The prefixed name is created only if the server
                                                            // doesn't already have it.
                                                            if (!clientImapTarget.ExistFolder(folderPath))
                                                                clientImapTarget.CreateFolder(folderPath);
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                                folderPath = folderPath + strToAppendSegment;
                                        }
                                        else
                                        {
                                            // MailBee: DownloadFolders with the candidate name as
                                            // its filter returns matching folders; an empty
                                            // collection means the folder is missing.
                                            MailBee.ImapMail.FolderCollection fc = clientImapTargetX.DownloadFolders(false, null, folderPath + strToAppendSegment);

                                            // Zero matches leads to creation; any match just
                                            // extends folderPath.
                                            if (fc.Count == 0)
                                            {
                                                folderPath = folderPath + strToAppendSegment;

                                                try
                                                {
                                                    folderPath = folderPath.Trim();
                                                    // The MailBee create; an exception leads to the
                                                    // recovery checks.
                                                    clientImapTargetX.CreateFolder(folderPath);
                                                }
                                                catch (Exception Ex_create_folder)
                                                {
                                                    // Same rooted-path recovery as for the Aspose
                                                    // client, checked against the MailBee folder list.
                                                    if (checkBox_Google_ReplacePeriods.Checked)
                                                    {
                                                        //some servers require the backslash following a user account, i.e. INBOX as \INBOX
                                                        //if this occurs, set the flag and use the \ version
                                                        if (Ex_create_folder.Message.IndexOf(LocalizedStrings.strExc_PathRelative, 0) != -1)
                                                        {
                                                            // Sets the shared rooted-dot flag for the rest of
                                                            // the run.
                                                            bUseRootedDotPath_Global = true;
                                                            folderPath = LocalizedStrings.strPathSeparator_NewFolder + folderPath;
                                                            // The prefixed name is looked up before it is
                                                            // created.
                                                            fc = clientImapTargetX.DownloadFolders(false, null, folderPath);
                                                            if (fc.Count == 0)
                                                                clientImapTargetX.CreateFolder(folderPath);
                                                        }
                                                    }

                                                    // An illegal-delimiter error is answered by cleaning
                                                    // the whole path: '@' becomes '_', and every
                                                    // strReservedChar_Comma, strReservedChar_Colon and
                                                    // strReservedChar_DoubleQuote is removed, then one
                                                    // more CreateFolder is tried. This check runs
                                                    // whether or not the rooted-path recovery ran.
                                                    if (Ex_create_folder.Message.IndexOf(LocalizedStrings.strExc_Message_IllegalDelimiter) != -1)
                                                    {
                                                        //if the directory entry contains an email address, remove "@"
                                                        folderPath = folderPath.Replace('@', '_');
                                                        folderPath = folderPath.Replace(LocalizedStrings.strReservedChar_Comma, string.Empty);
                                                        folderPath = folderPath.Replace(LocalizedStrings.strReservedChar_Colon, string.Empty);
                                                        folderPath = folderPath.Replace(LocalizedStrings.strReservedChar_DoubleQuote, string.Empty);
                                                        // An exception from this retry leaves the recovery
                                                        // and reaches the catch for this segment.
                                                        clientImapTargetX.CreateFolder(folderPath);
                                                    }
                                                }
                                            }
                                            else
                                                folderPath = folderPath + strToAppendSegment;
                                        }
                                    }
                                    catch
                                    {
                                        // Errors in the check still append the segment so
                                        // folderPath keeps every level.
                                        folderPath = folderPath + strToAppendSegment;
                                    }

                                    // Drops the consumed segment and its backslash.
                                    strPathForIMAP = strPathForIMAP.Remove(0, i2 + 1);
                                }
                                else
                                {
                                    // Final segment for Aspose and MailBee, handled like the
                                    // others but with one extra MailBee recovery for a missing
                                    // hierarchy delimiter.
                                    int k = strPathForIMAP.IndexOf('!', 0);
                                    if (k != -1)
                                    {
                                        strPathForIMAP = strPathForIMAP.Remove(k, strPathForIMAP.Length - k);
                                    }

                                    // The remainder, cut at '!', is the final segment.
                                    string strPathTemp_ForImap = strPathForIMAP;

                                    try
                                    {
                                        strPathTemp_ForImap = strPathTemp_ForImap.Substring(0, strPathTemp_ForImap.LastIndexOf(LocalizedStrings.strSemicolon));
                                    }
                                    catch
                                    { }

                                    strPathTemp_ForImap = strPathTemp_ForImap.Trim();

                                    // Substitution before mapping, as for the intermediate
                                    // segments.
                                    string strCategory_Name = string.Empty;

                                    // Substitute_EmailAddress_InPath may also change the text
                                    // through its ref parameter.
                                    if (checkBox_SubFolder.Checked)
                                        strCategory_Name = Substitute_EmailAddress_InPath(ref strPathTemp_ForImap);

                                    if (strCategory_Name.Length > 0)
                                        strPathTemp_ForImap = strCategory_Name;

                                    // Case-sensitive Spam and Trash mapping, first match only.
                                    if (checkBox_Google_ReplacePeriods.Checked && (selectedOutputIndex == 14 || selectedOutputIndex == 34))
                                    {
                                        if (strPathTemp_ForImap.IndexOf(LocalizedStrings.strGmail_Spam, 0) != -1)
                                        {
                                            strPathTemp_ForImap = strPathTemp_ForImap.Replace(LocalizedStrings.strGmail_Spam, LocalizedStrings.strGmail_Spam_Imap);
                                        }
                                        else if (strPathTemp_ForImap.IndexOf(LocalizedStrings.strGmail_Trash, 0) != -1)
                                        {
                                            strPathTemp_ForImap = strPathTemp_ForImap.Replace(LocalizedStrings.strGmail_Trash, LocalizedStrings.strGmail_Trash_Imap);
                                        }
                                    }

                                    // The same joiner rules; a single-segment path keeps the
                                    // segment bare.
                                    string strSegmentToAppend = string.Empty;

                                    if (folderPath.Length == 0)
                                        strSegmentToAppend = strPathTemp_ForImap;
                                    else
                                    {
                                        if (strImapSeparator_Global != "")
                                        {
                                            strPathTemp_ForImap = strPathTemp_ForImap.Replace('.', '_');
                                            strSegmentToAppend = strImapSeparator_Global + strPathTemp_ForImap;
                                        }
                                        else if (bUseRootedDotPath_Global)
                                        {
                                            strSegmentToAppend = LocalizedStrings.strPathSeparator_Alternate + strPathTemp_ForImap;
                                        }
                                        else
                                        {
                                            strSegmentToAppend = LocalizedStrings.strPathSeparator + strPathTemp_ForImap;
                                        }
                                    }

                                    // Failures in the final checks append the segment so the
                                    // uploads still get a full path.
                                    try
                                    {
                                        // The Aspose client checks and creates the final folder;
                                        // MailBee does so in the other branch.
                                        if (m_destination_mail_server_type == 0)
                                        {
                                            if (!clientImapTarget.ExistFolder(folderPath + strSegmentToAppend))
                                            {
                                                folderPath = folderPath + strSegmentToAppend;
                                                try
                                                {
                                                    folderPath = folderPath.Trim();
                                                    clientImapTarget.CreateFolder(folderPath);
                                                }
                                                catch (Exception Ex_create_folder)
                                                {
                                                    if (checkBox_Google_ReplacePeriods.Checked)
                                                    {
                                                        //some servers require the backslash following a user account, i.e. INBOX as \INBOX
                                                        //if this occurs, set the flag and use the \ version
                                                        if (Ex_create_folder.Message.IndexOf(LocalizedStrings.strExc_PathRelative, 0) != -1)
                                                        {
                                                            bUseRootedDotPath_Global = true;
                                                            folderPath = LocalizedStrings.strPathSeparator_NewFolder + folderPath;
                                                            if (!clientImapTarget.ExistFolder(folderPath))
                                                                clientImapTarget.CreateFolder(folderPath);
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                                folderPath = folderPath + strSegmentToAppend;
                                        }
                                        else
                                        {
                                            // MailBee existence test for the final folder,
                                            // filtered by the full candidate name.
                                            MailBee.ImapMail.FolderCollection fc = clientImapTargetX.DownloadFolders(false, null, folderPath + strSegmentToAppend);
                                            if (fc.Count == 0)
                                            {
                                                folderPath = folderPath + strSegmentToAppend;

                                                try
                                                {
                                                    folderPath = folderPath.Trim();
                                                    clientImapTargetX.CreateFolder(folderPath);
                                                }
                                                catch (Exception Ex_create_folder)
                                                {
                                                    if (checkBox_Google_ReplacePeriods.Checked)
                                                    {
                                                        //some servers require the backslash following a user account, i.e. INBOX as \INBOX
                                                        //if this occurs, set the flag and use the \ version
                                                        if (Ex_create_folder.Message.IndexOf(LocalizedStrings.strExc_PathRelative, 0) != -1)
                                                        {
                                                            bUseRootedDotPath_Global = true;
                                                            folderPath = LocalizedStrings.strPathSeparator_NewFolder + folderPath;
                                                            fc = clientImapTargetX.DownloadFolders(false, null, folderPath);
                                                            if (fc.Count == 0)
                                                                clientImapTargetX.CreateFolder(folderPath);
                                                        }
                                                    }

                                                    // Illegal-delimiter cleanup, as for the intermediate
                                                    // levels.
                                                    if (Ex_create_folder.Message.IndexOf(LocalizedStrings.strExc_Message_IllegalDelimiter) != -1)
                                                    {
                                                        //if the directory entry contains an email address, remove "@"
                                                        folderPath = folderPath.Replace('@', '_');
                                                        folderPath = folderPath.Replace(LocalizedStrings.strReservedChar_Comma, string.Empty);
                                                        folderPath = folderPath.Replace(LocalizedStrings.strReservedChar_Colon, string.Empty);
                                                        folderPath = folderPath.Replace(LocalizedStrings.strReservedChar_DoubleQuote, string.Empty);
                                                        clientImapTargetX.CreateFolder(folderPath);
                                                    }
                                                    // When the server reports no hierarchy delimiter,
                                                    // the path is flattened by turning strPathSeparator
                                                    // into strUnderscore. This check runs after the
                                                    // illegal-delimiter one, so both rewrites can apply
                                                    // to the same path.
                                                    if (Ex_create_folder.Message.IndexOf(LocalizedStrings.strExc_Message_NoDelimiter, 0, System.StringComparison.OrdinalIgnoreCase) != -1)
                                                    {
                                                        //sometimes no hierarchy delimiter exists for IMAP to use
                                                        folderPath = folderPath.Replace(LocalizedStrings.strPathSeparator, LocalizedStrings.strUnderscore);

                                                        // The flattened create is attempted once; its
                                                        // failure is ignored.
                                                        try
                                                        {
                                                            folderPath = folderPath.Trim();
                                                            clientImapTargetX.CreateFolder(folderPath);
                                                        }
                                                        catch
                                                        {
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                                folderPath = folderPath + strSegmentToAppend;
                                        }
                                    }
                                    catch
                                    {
                                        // An error still completes folderPath with the final
                                        // segment.
                                        folderPath = folderPath + strSegmentToAppend;
                                    }

                                    // Walk finished; folderPath is the mailbox the uploads append
                                    // to, possibly rewritten by the recovery steps.
                                    break;
                                }
                            }
                        }
                    }
                }

                // For Gmail, the messages under the label id are listed once; the response is not
                // used, but listRequest is kept because the import call takes its UserId.
                if ((selectedOutputIndex == 14 || selectedOutputIndex == 34) && saveToGmailCheckBox.Checked)
                {
                    // Built for the completed account address.
                    listRequest = gmailService.Users.Messages.List(strGoogle_UserEmailAddress);
                    // The label id chosen during the walk; empty if no lookup or creation
                    // succeeded.
                    listRequest.LabelIds = strGoogle_UserEmailAddress_Category;
                    // Spam and trash are left out of this listing.
                    listRequest.IncludeSpamTrash = false;
                    // Executes synchronously; an API error here ends the call through the outer
                    // catch.
                    listRequest.Execute();
                }

                // Per-folder mbox preparation: the last backslash segment of folderPath names the
                // file, so "C:\Out\Inbox" yields "Inbox", and a path without a backslash yields an
                // empty name.
                if (iSavingType == OutputFormat.IO || iSavingType == 4)
                {
                    string strCurrentFolder2 = string.Empty;
                    // LastIndexOf finds the final backslash; everything after it is the folder
                    // name.
                    int iLastSeparator = folderPath.LastIndexOf('\\');

                    if (iLastSeparator != -1)
                    {
                        strCurrentFolder2 = folderPath.Substring(iLastSeparator + 1);
                    }

                    // The IO type writes its OPIM file here; type 4 opens or reuses the shared
                    // mbox writer instead.
                    if (iSavingType == OutputFormat.IO)
                    {
                        string strFileOPIM = folderPath + LocalizedStrings.strSegmentPathSeparator + strCurrentFolder2 + LocalizedStrings.strExt_OPIM;
                        // OpimWriter.WriteOPIM runs once per call, before any message of the
                        // folder is handled.
                        OpimWriter.WriteOPIM(strFileOPIM, OPIMType.MBox);
                    }
                    else
                    {
                        // The mbox file sits inside folderPath and is named after the folder
                        // itself.
                        string strMbox_FileName = folderPath + LocalizedStrings.strSegmentPathSeparator + strCurrentFolder2 + LocalizedStrings.strExt_OPIM;

                        // The mbox writer is shared across calls: it is reused while the target
                        // name is unchanged, so consecutive calls for one folder write into one
                        // file, and disposed and replaced when the name differs. It is left open
                        // when this method returns.
                        if (this.mboxWriter == null || strMbox_WriterFileName != strMbox_FileName)
                        {
                            // Disposing first releases the previous folder's file before a new one
                            // is opened.
                            if (this.mboxWriter != null)
                            {
                                this.mboxWriter.Dispose();
                                this.mboxWriter = null;
                            }

                            // MboxrdStorageWriter is created with false as its second argument.
                            this.mboxWriter = new MboxrdStorageWriter(strMbox_FileName, false);
                            // Recording the name lets the next call decide whether the writer can
                            // be reused.
                            strMbox_WriterFileName = strMbox_FileName;
                        }
                    }
                }
                else if (iSavingType == 12)
                {
                    string strCurrentFolder2 = string.Empty;
                    int iLastSeparator = folderPath.LastIndexOf('\\');

                    if (iLastSeparator != -1)
                    {
                        strCurrentFolder2 = folderPath.Substring(iLastSeparator + 1);
                        strCurrentFolder2 = strCurrentFolder2.Replace("%5C", "");
                    }

                    int k2 = folderPath.ToString().LastIndexOf('\\');
                    string IMAPDest = folderPath.Substring(0, k2);
                    IMAPDest = IMAPDest + LocalizedStrings.strSegmentPathSeparator + strCurrentFolder2;
                }

                // File processing is wrapped separately; an error here skips the per-folder log
                // but still reaches the closing SetDetailText.
                try
                {
                    // arlMessageID is shared; clearing it here scopes the count logged for
                    // iSavingType 26 at the end to this call.
                    arlMessageID.Clear();

                    // iFilesCount counts source files and iIndex counts successful outputs; the
                    // closing log reports them as a pair.
                    int iFilesCount = 0;
                    int iIndex = 0;

                    // strTreePath is either a folder to scan or a single file.
                    string strSourcePath = strTreePath.ToString();
                    // GetAttributes throws for a missing path, which skips the whole conversion
                    // through the catch of this block.
                    System.IO.FileAttributes attributes = System.IO.File.GetAttributes(strSourcePath);

                    string[] fileEntries;

                    // Marks a directory scan, which selects the relative folder name for the final
                    // log.
                    bool bAppendsRecursion = false;

                    // The flags are tested by name because a folder can carry other flags as well,
                    // e.g. "ReadOnly, Directory" as text, which the equality test alone would
                    // miss.
                    if ((attributes.ToString().IndexOf("Directory") != -1) || (attributes == System.IO.FileAttributes.Directory))
                    {
                        // Listings use the platform's separator; the names below are split on backslashes.
                        fileEntries = Array.ConvertAll(System.IO.Directory.GetFiles(strSourcePath, LocalizedStrings.strMask_MSG, System.IO.SearchOption.TopDirectoryOnly), f => f.Replace(System.IO.Path.DirectorySeparatorChar, '\\'));
                        // Directory scans restart numbering at 0, so file names and the demo limit
                        // count from the start of this folder.
                        num = 0;
                        bAppendsRecursion = true;

                        // Counts matching names separately from the array; the count stops early
                        // if bVariablesShouldTerminate_Global is set, while fileEntries keeps
                        // every listed name for the conversion loop.
                        for (int i5 = 0; i5 < fileEntries.Length; i5++)
                        {
                            if (bVariablesShouldTerminate_Global == true)
                                break;
                            string s = fileEntries[i5];
                            // Lowercasing makes the extension test case-insensitive, so "A.MSG"
                            // counts.
                            if (s.ToLower().EndsWith(LocalizedStrings.strExt_MSG_Dot_LowerCase))
                            {
                                iFilesCount++;
                            }
                        }
                    }
                    else
                    {
                        // A single file becomes a one-element list; num is not reset, so numbering
                        // continues from the caller's value.
                        fileEntries = new string[1];
                        fileEntries[0] = strTreePath;
                        // One source file, whatever its extension.
                        iFilesCount++;
                    }

                    // bRepeater_IsRepeating becomes true from the second pass on; only then does a
                    // successful Exchange append remove its queue entry.
                    bool bRepeater_IsRepeating = false;
                    // Position within intArrayIndex_Repeated of the file being retried, so a
                    // success can remove exactly that entry.
                    int intCurrentRepeatedIndex = -1;
                    // Holds fileEntries indexes whose Exchange append failed its immediate retry
                    // in the full pass.
                    List<int> intArrayIndex_Repeated = new List<int>();

                    int iRound = 0;
                    // At most seven passes: one full pass and up to six retry passes, ending early
                    // once the retry list is empty after a pass.
                    while (iRound < 7)
                    {
                        // The round text is built before iRound is incremented, so the second pass
                        // is announced with 1.
                        string strCurrentRound = LocalizedStrings.strMailbox_Round + iRound.ToString() + LocalizedStrings.strMailbox_Of6_LeftBracket;

                        // The first pass shows no round text; only retry passes announce
                        // themselves.
                        if (iRound > 0)
                            SetDetailText(strCurrentRound, false);

                        // From here iRound is 1-based: 1 in the full pass, 2 in the first retry;
                        // the Exchange size thresholds key on this value.
                        iRound++;

                        // Every pass walks the whole array; retry passes skip the files that
                        // aren't queued.
                        for (int iIndex2 = 0; iIndex2 < fileEntries.Length; iIndex2++)
                        {
                            try
                            {
                                if (iRound > 1)
                                {
                                    // A retry pass stops as soon as every queued file has
                                    // succeeded, because each success removes its entry.
                                    if (intArrayIndex_Repeated.Count == 0)
                                    {
                                        break;
                                    }

                                    //we're on a repetition iteration
                                    //is this file part of the repeated list?
                                    bool bRepetitionFound = false;
                                    // The list is searched afresh for every file, so positions
                                    // shifted by an earlier RemoveAt never go stale.
                                    for (int k = 0; k < intArrayIndex_Repeated.Count; k++)
                                    {
                                        if (iIndex2 == intArrayIndex_Repeated[k])
                                        {
                                            // Remembered so a success in this pass can call
                                            // RemoveAt with it.
                                            intCurrentRepeatedIndex = k;
                                            bRepetitionFound = true;
                                            break;
                                        }
                                    }

                                    // Files not queued are skipped without touching num or the
                                    // counters.
                                    if (bRepetitionFound == false)
                                        continue;
                                }

                                // strTreePath now holds the current file; it feeds output names
                                // and sizes, and after the loop the last file processed decides
                                // the logged folder name.
                                strTreePath = fileEntries[iIndex2];

                                // Only names ending with strExt_Msg, compared on the lowercased
                                // path, are converted; others are passed over silently.
                                if (strTreePath.ToLower().EndsWith(LocalizedStrings.strExt_Msg))
                                {
                                    // Cancellation ends only the current pass; with files still
                                    // queued the next pass starts but stops again at its first
                                    // queued file.
                                    if (isCancelled == true)
                                    {
                                        break;
                                    }

                                    // The check runs before num is incremented, so starting from 0
                                    // the demo converts the files numbered 1 to 25 and then stops
                                    // the pass.
                                    if (isDemoVersion && num >= 25)
                                        break;

                                    if (iRound > 1)
                                    {
                                        // Retry passes don't advance num; they report progress
                                        // with the file index and the pass number iRound - 1.
                                        UpdateMessageCount(num);

                                        strCurrentRound = LocalizedStrings.strMailbox_Repeat + iIndex2.ToString() + LocalizedStrings.strMailbox_Of6_MiddleString + (iRound - 1).ToString() + LocalizedStrings.strMailbox_Of6_RightBracket;
                                        SetDetailText(strCurrentRound, false);
                                    }
                                    else
                                    {
                                        // The counter is shown before the increment, so the
                                        // display trails by one; the incremented num is the number
                                        // used in this message's file names.
                                        UpdateMessageCount(num);
                                        num++;
                                    }

                                    // The message is disposed after its branch finishes;
                                    // mapiMessage is a separate MAPI copy in Unicode form.
                                    using (MailMessage m = MailMessage.Load(strTreePath))
                                    {
                                        MapiMessage mapiMessage = MapiMessage.FromMailMessage(m, MapiConversionOptions.UnicodeFormat);

                                        try
                                        {
                                            // Later headers and the PST output read DeliveryTime,
                                            // so it is set from ClientSubmitTime; if reading or
                                            // setting throws, DeliveryTime keeps its own value.
                                            mapiMessage.DeliveryTime = mapiMessage.ClientSubmitTime;
                                        }
                                        catch
                                        { }

                                        // mailMessage is another reference to m, not a copy:
                                        // clearing its attachments in the Exchange branches also
                                        // strips them from the m that is appended.
                                        MailMessage mailMessage = m;
                                        bool bDateFilterPass = true;
                                        // With filtering on, Check_DateFilter_Passing_FromAndDate
                                        // decides from the sender text and date. A message that
                                        // makes the check throw, for example one without a From
                                        // address, is kept rather than dropped.
                                        if (enableFilterCheckBox.Checked)
                                        {
                                            try
                                            {
                                                bDateFilterPass = Check_DateFilter_Passing_FromAndDate(mapiMessage, (mailMessage.From).ToString(), mailMessage.Date);
                                            }
                                            catch
                                            {
                                                bDateFilterPass = true;
                                            }
                                        }

                                        // A filtered-out message produces nothing and is not
                                        // counted, but num has already advanced in the full pass.
                                        if (bDateFilterPass)
                                        {
                                            // The branches are chosen by iSavingType alone; a
                                            // value with no branch loads the message and writes
                                            // nothing.
                                            if (iSavingType == 0)       //PST
                                            {
                                                // Adds the MAPI copy, with the adjusted
                                                // DeliveryTime, to the PST folder supplied by the
                                                // caller.
                                                folderInfo_Write.AddMessage(mapiMessage);
                                                iIndex++;
                                            }
                                            else if (iSavingType == 1)      //MSG
                                            {
                                                string strFileSave = string.Empty;
                                                string strFullPath_Save = string.Empty;

                                                // Shared naming for file outputs: GetFileName builds
                                                // a base name, an existing file gets strUnderscore
                                                // plus num appended, and a create-then-delete probe
                                                // checks the name can be created at all; if not, the
                                                // name falls back to num alone. For num 7 and an
                                                // existing target, the name becomes base +
                                                // strUnderscore + "7".
                                                strFileSave = GetFileName(mapiMessage, mailMessage, num, strTreePath);

                                                // The output sits directly in folderPath, with the
                                                // lowercase .msg extension constant.
                                                strFullPath_Save = folderPath + LocalizedStrings.strSegmentPathSeparator + strFileSave + LocalizedStrings.strExt_MSG_Dot_LowerCase;

                                                // A taken name gets the message number, so two
                                                // messages with the same subject-based name in one
                                                // folder both survive.
                                                if (System.IO.File.Exists(strFullPath_Save))
                                                {
                                                    strFullPath_Save = string.Empty;
                                                    strFullPath_Save = folderPath + LocalizedStrings.strSegmentPathSeparator + strFileSave + LocalizedStrings.strUnderscore + num.ToString() + LocalizedStrings.strExt_MSG_Dot_LowerCase;
                                                }

                                                // The probe: a name the file system rejects makes
                                                // File.Create throw, the catch swallows it, and the
                                                // Exists test then chooses the numeric name.
                                                try
                                                {
                                                    using (System.IO.File.Create(strFullPath_Save))
                                                    {
                                                        System.IO.File.Create(strFullPath_Save).Close();
                                                    }
                                                }
                                                catch
                                                {
                                                }

                                                // A file left by the probe is removed so Save writes
                                                // a new one; no file means the name was rejected.
                                                if (File.Exists(strFullPath_Save))
                                                {
                                                    System.IO.File.Delete(strFullPath_Save);
                                                }
                                                else
                                                {
                                                    // Fallback name is num alone, e.g. "7" plus the
                                                    // extension, which is always a valid file name.
                                                    strFullPath_Save = folderPath + LocalizedStrings.strSegmentPathSeparator + num.ToString() + LocalizedStrings.strExt_MSG_Dot_LowerCase;
                                                }

                                                //Define the save options
                                                MsgSaveOptions msgSaveOptions = new MsgSaveOptions(MailMessageSaveType.OutlookMessageFormatUnicode);
                                                // PreserveOriginalDates keeps the message's own
                                                // dates in the saved .msg.
                                                msgSaveOptions.PreserveOriginalDates = true;

                                                // Saved from m, not from the MAPI copy, so the
                                                // DeliveryTime change doesn't reach this file.
                                                m.Save(strFullPath_Save, msgSaveOptions);
                                                iIndex++;
                                            }
                                            else if (iSavingType == 3)      //MHT
                                            {
                                                // Output 7 saves MHTML directly; any other selection
                                                // with this type builds an HTML page with a header
                                                // block.
                                                if (selectedOutputIndex == 7)
                                                {
                                                    string strFileSave = string.Empty;
                                                    string strFullPath_Save = string.Empty;

                                                    strFileSave = GetFileName(mapiMessage, mailMessage, num, strTreePath);

                                                    strFullPath_Save = folderPath + LocalizedStrings.strSegmentPathSeparator + strFileSave + LocalizedStrings.strExt_MHTML;

                                                    if (System.IO.File.Exists(strFullPath_Save))
                                                    {
                                                        strFullPath_Save = string.Empty;
                                                        strFullPath_Save = folderPath + LocalizedStrings.strSegmentPathSeparator + strFileSave + LocalizedStrings.strUnderscore + num.ToString() + LocalizedStrings.strExt_MHTML;
                                                    }

                                                    try
                                                    {
                                                        using (System.IO.File.Create(strFullPath_Save))
                                                        {
                                                            System.IO.File.Create(strFullPath_Save).Close();
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    if (File.Exists(strFullPath_Save))
                                                    {
                                                        System.IO.File.Delete(strFullPath_Save);
                                                    }
                                                    else
                                                    {
                                                        strFullPath_Save = folderPath + LocalizedStrings.strSegmentPathSeparator + num.ToString() + LocalizedStrings.strExt_MHTML;
                                                    }

                                                    // SaveOptions.DefaultMhtml writes the message with
                                                    // its parts into the one file.
                                                    m.Save(strFullPath_Save, SaveOptions.DefaultMhtml);
                                                    iIndex++;
                                                }
                                                else
                                                {
                                                    // Nothing in this branch writes strHtmlFinalPath; a
                                                    // file already at that path is deleted after the
                                                    // HTML save.
                                                    string strHtmlFinalPath = folderPath + LocalizedStrings.strMailbox_Image + num.ToString() + LocalizedStrings.strExt_MSG_Dot_LowerCase;

                                                    // UTF-8 body encoding matches the UTF-8 decoding
                                                    // applied when the saved HTML is read back and
                                                    // wrapped.
                                                    try { m.BodyEncoding = System.Text.Encoding.UTF8; }
                                                    catch { }

                                                    try
                                                    {
                                                        string strFileSave = string.Empty;
                                                        string strFullPath_Save = string.Empty;

                                                        strFileSave = GetFileName(mapiMessage, mailMessage, num, strTreePath);

                                                        // The HTML output takes the shared naming and probe
                                                        // with the HTML extension.
                                                        strFullPath_Save = folderPath + LocalizedStrings.strSegmentPathSeparator + strFileSave + LocalizedStrings.strExt_HTML;

                                                        if (System.IO.File.Exists(strFullPath_Save))
                                                        {
                                                            strFullPath_Save = string.Empty;
                                                            strFullPath_Save = folderPath + LocalizedStrings.strSegmentPathSeparator + strFileSave + LocalizedStrings.strUnderscore + num.ToString() + LocalizedStrings.strExt_HTML;
                                                        }

                                                        try
                                                        {
                                                            using (System.IO.File.Create(strFullPath_Save))
                                                            {
                                                                System.IO.File.Create(strFullPath_Save).Close();
                                                            }
                                                        }
                                                        catch
                                                        {
                                                        }

                                                        if (File.Exists(strFullPath_Save))
                                                        {
                                                            System.IO.File.Delete(strFullPath_Save);
                                                        }
                                                        else
                                                        {
                                                            strFullPath_Save = folderPath + LocalizedStrings.strSegmentPathSeparator + num.ToString() + LocalizedStrings.strExt_HTML;
                                                        }

                                                        // The intermediate file is also the final output: it
                                                        // is saved, read, wrapped and overwritten in place.
                                                        string strFullPath_Save_Intermediate = strFullPath_Save;
                                                        // Aspose writes the message body as HTML first; the
                                                        // bytes are then read back and wrapped with a header
                                                        // block.
                                                        m.Save(strFullPath_Save_Intermediate, SaveOptions.DefaultHtml);

                                                        // Clears a leftover file at strHtmlFinalPath before
                                                        // continuing.
                                                        if (File.Exists(strHtmlFinalPath))
                                                            File.Delete(strHtmlFinalPath);

                                                        // The whole page is held in memory while the header
                                                        // is built.
                                                        byte[] binData_Html = File.ReadAllBytes(strFullPath_Save_Intermediate);

                                                        // A fresh MAPI conversion of m supplies the
                                                        // attachment names for the header.
                                                        MapiMessage mapiMessageOnFile = MapiMessage.FromMailMessage(m, MapiConversionOptions.UnicodeFormat);

                                                        string strAttachmentsList = string.Empty;

                                                        // Attachments are only listed here, not saved; a
                                                        // failure on one attachment skips just that name.
                                                        foreach (MapiAttachment mapiAttachment in mapiMessageOnFile.Attachments)
                                                        {
                                                            try
                                                            {
                                                                string strFilename = string.Empty;

                                                                // Name fallback order: LongFileName, then
                                                                // DisplayName, then FileName; an attachment with
                                                                // none of them is left out of the list.
                                                                if (mapiAttachment.LongFileName != null)
                                                                    strFilename = mapiAttachment.LongFileName;
                                                                else if (mapiAttachment.DisplayName != null)
                                                                    strFilename = mapiAttachment.DisplayName;
                                                                else if (mapiAttachment.FileName != null)
                                                                    strFilename = mapiAttachment.FileName;

                                                                if (strFilename.Length > 0)
                                                                {
                                                                    // Every name is followed by strAttachmentDelimiter,
                                                                    // so the list ends with a trailing delimiter.
                                                                    strAttachmentsList = strAttachmentsList + strFilename;
                                                                    strAttachmentsList = strAttachmentsList + LocalizedStrings.strAttachmentDelimiter;
                                                                }
                                                            }
                                                            catch
                                                            {
                                                            }
                                                        }

                                                        string strFinalHtmlCode = string.Empty;
                                                        string strSubString_Original = string.Empty;
                                                        string strSubject_For_Html_AsInserted = string.Empty;

                                                        try
                                                        {
                                                            strSubject_For_Html_AsInserted = LocalizedStrings.strMailed;
                                                        }
                                                        catch { }

                                                        // The header opens with strDateBegin, strMailed and
                                                        // strDateFinish; the fields are then added line by
                                                        // line, each in its own try so one bad field doesn't
                                                        // drop the others.
                                                        strSubString_Original = LocalizedStrings.strDateBegin + strSubject_For_Html_AsInserted + LocalizedStrings.strDateFinish;

                                                        strFinalHtmlCode = strSubString_Original;

                                                        try
                                                        {
                                                            // DeliveryTime, set from ClientSubmitTime, is
                                                            // preferred; m.Date is used only when the
                                                            // DeliveryTime text is empty.
                                                            if (mapiMessage.DeliveryTime.ToString().Length > 0)
                                                            {
                                                                strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strLine + mapiMessage.DeliveryTime.ToString() + LocalizedStrings.strLineEnd;
                                                            }
                                                            else if (m.Date.ToString().Length > 0)
                                                            {
                                                                strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strLine + m.Date.ToString() + LocalizedStrings.strLineEnd;
                                                            }
                                                        }
                                                        catch
                                                        {
                                                        }

                                                        try
                                                        {
                                                            // Every strLessThan and strGreaterThan is removed
                                                            // from the sender text before it is placed in the
                                                            // header; a null From makes this throw and the line
                                                            // is skipped.
                                                            if (((m.From).ToString()).Length > 0)
                                                            {
                                                                string strMsg = ((m.From).ToString());
                                                                strMsg = strMsg.Replace(LocalizedStrings.strLessThan, "");
                                                                strMsg = strMsg.Replace(LocalizedStrings.strGreaterThan, "");

                                                                strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strFrom + strMsg + LocalizedStrings.strLineEnd;
                                                            }
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        try
                                                        {
                                                            // The To text is cleaned the same way as From.
                                                            if (((m.To).ToString()).Length > 0)
                                                            {
                                                                string strMsg = ((m.To).ToString());
                                                                strMsg = strMsg.Replace(LocalizedStrings.strLessThan, "");
                                                                strMsg = strMsg.Replace(LocalizedStrings.strGreaterThan, "");
                                                                strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strTo + strMsg + LocalizedStrings.strLineEnd;
                                                            }
                                                        }
                                                        catch
                                                        {
                                                        }

                                                        try
                                                        {
                                                            // CC and Bcc lines appear only when the collections
                                                            // have entries; their text is cleaned like From and
                                                            // To.
                                                            if (m.CC.Count > 0)
                                                            {
                                                                string strMsg = (m.CC).ToString();
                                                                strMsg = strMsg.Replace(LocalizedStrings.strLessThan, "");
                                                                strMsg = strMsg.Replace(LocalizedStrings.strGreaterThan, "");
                                                                strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strCC + strMsg + LocalizedStrings.strLineEnd;
                                                            }
                                                        }
                                                        catch
                                                        {
                                                        }

                                                        try
                                                        {
                                                            if (m.Bcc.Count > 0)
                                                            {
                                                                string strMsg = (m.Bcc).ToString();
                                                                strMsg = strMsg.Replace(LocalizedStrings.strLessThan, "");
                                                                strMsg = strMsg.Replace(LocalizedStrings.strGreaterThan, "");
                                                                strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strBcc + strMsg + LocalizedStrings.strLineEnd;
                                                            }
                                                        }
                                                        catch
                                                        {
                                                        }

                                                        try
                                                        {
                                                            // A null subject throws here and the subject line is
                                                            // left out.
                                                            if (m.Subject.ToString().Length > 0)
                                                            {
                                                                strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strSubject + m.Subject.ToString() + LocalizedStrings.strLineEnd;
                                                            }
                                                        }
                                                        catch
                                                        {
                                                        }

                                                        // The attachment line is added only when at least
                                                        // one name was collected.
                                                        if (strAttachmentsList.Length > 0)
                                                        {
                                                            strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strAttachments + strAttachmentsList.ToString() + LocalizedStrings.strLineEnd;
                                                        }

                                                        // Final layout: header lines,
                                                        // strTableBeginningFinal, the original HTML decoded
                                                        // as UTF-8, then strHTMLFileTail.
                                                        strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strTableBeginningFinal;

                                                        // The saved HTML is inserted whole after the header,
                                                        // including its own document tags.
                                                        strFinalHtmlCode = strFinalHtmlCode + System.Text.Encoding.UTF8.GetString(binData_Html);

                                                        strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strHTMLFileTail;

                                                        // The encoded bytes replace the saved HTML file,
                                                        // which is the result.
                                                        System.IO.File.WriteAllBytes(strFullPath_Save_Intermediate, System.Text.Encoding.UTF8.GetBytes(strFinalHtmlCode));

                                                        // Counted only after the write succeeds; any failure
                                                        // in this branch leaves iIndex unchanged.
                                                        iIndex++;
                                                    }
                                                    catch
                                                    {
                                                    }
                                                }
                                            }
                                            else if (iSavingType == OutputFormat.Email)      //EML
                                            {
                                                string strFileSave = string.Empty;
                                                string strFileEML = string.Empty;

                                                // EML uses the same naming and probe as MSG, with
                                                // the EML extension.
                                                strFileSave = GetFileName(mapiMessage, m, num, strTreePath);

                                                strFileEML = folderPath + LocalizedStrings.strSegmentPathSeparator + strFileSave + LocalizedStrings.strExt_EML;

                                                // A taken name gets strUnderscore and num appended.
                                                if (File.Exists(strFileEML))
                                                {
                                                    strFileEML = string.Empty;
                                                    strFileEML = folderPath + LocalizedStrings.strSegmentPathSeparator + strFileSave + LocalizedStrings.strUnderscore + num.ToString() + LocalizedStrings.strExt_EML;
                                                }

                                                try
                                                {
                                                    using (System.IO.File.Create(strFileEML))
                                                    {
                                                        System.IO.File.Create(strFileEML).Close();
                                                    }
                                                }
                                                catch
                                                {
                                                }

                                                if (File.Exists(strFileEML))
                                                {
                                                    File.Delete(strFileEML);
                                                }
                                                else
                                                {
                                                    strFileEML = folderPath + LocalizedStrings.strSegmentPathSeparator + num.ToString() + LocalizedStrings.strExt_EML;
                                                }

                                                // For output 3 strExt_EMLX_Suffix is appended after
                                                // the probe, so the probed name is the one without
                                                // the suffix.
                                                if (selectedOutputIndex == 3)
                                                {
                                                    strFileEML = strFileEML + LocalizedStrings.strExt_EMLX_Suffix;
                                                }

                                                // DefaultEml saves the loaded message as MIME text.
                                                m.Save(strFileEML, SaveOptions.DefaultEml);
                                                iIndex++;
                                            }
                                            else if (iSavingType == 4)      //MBOX
                                            {
                                                // Writes into the mbox writer opened for this folder
                                                // at the start; if it could not be opened, the null
                                                // reference is caught and logged for the file.
                                                this.mboxWriter.WriteMessage(m);
                                                iIndex++;
                                            }
                                            else if (iSavingType == 5)      //PDF
                                            {
                                                // PDF: the message is rendered to HTML, wrapped with
                                                // a header that honours checkBox_NoDate,
                                                // checkBox_NoFrom, checkBox_NoTo, checkBox_NoCC,
                                                // checkBox_NoBcc and checkBox_NoSubject, converted
                                                // to PDF, and passed through iTextSharp to embed
                                                // attachments and, in demo mode, a watermark.
                                                string strHtmlFinalPath = folderPath + LocalizedStrings.strMailbox_Image + num.ToString() + LocalizedStrings.strExt_MSG_Dot_LowerCase;
                                                try { m.BodyEncoding = System.Text.Encoding.UTF8; }
                                                catch { }

                                                try
                                                {
                                                    // The HTML file is both the conversion input and a
                                                    // temporary; it is deleted after the PDF is
                                                    // finished.
                                                    string strHtmlFinalPath_To_Remove = folderPath + LocalizedStrings.strMailbox_Image + num.ToString() + LocalizedStrings.strExt_HTML;

                                                    // The body is rendered as HTML using the UTF-8
                                                    // encoding set just before.
                                                    m.Save(strHtmlFinalPath_To_Remove, SaveOptions.DefaultHtml);

                                                    if (File.Exists(strHtmlFinalPath))
                                                        File.Delete(strHtmlFinalPath);

                                                    // Read back so the header can be put in front of it.
                                                    byte[] binData_Html = File.ReadAllBytes(strHtmlFinalPath_To_Remove);

                                                    // This MAPI copy supplies the attachment names and,
                                                    // later, the attachments embedded into the PDF.
                                                    MapiMessage mapiMessageOnFile = MapiMessage.FromMailMessage(m, MapiConversionOptions.UnicodeFormat);

                                                    string strAttachmentsList = string.Empty;

                                                    foreach (MapiAttachment mapiAttachment in mapiMessageOnFile.Attachments)
                                                    {
                                                        try
                                                        {
                                                            string strFilename = string.Empty;

                                                            if (mapiAttachment.LongFileName != null)
                                                                strFilename = mapiAttachment.LongFileName;
                                                            else if (mapiAttachment.DisplayName != null)
                                                                strFilename = mapiAttachment.DisplayName;
                                                            else if (mapiAttachment.FileName != null)
                                                                strFilename = mapiAttachment.FileName;

                                                            if (strFilename.Length > 0)
                                                            {
                                                                strAttachmentsList = strAttachmentsList + strFilename;
                                                                strAttachmentsList = strAttachmentsList + LocalizedStrings.strAttachmentDelimiter;
                                                            }
                                                        }
                                                        catch
                                                        {
                                                        }
                                                    }

                                                    string strFinalHtmlCode = string.Empty;
                                                    string strSubjectHTML_insert = string.Empty;

                                                    try
                                                    {
                                                        strSubjectHTML_insert = LocalizedStrings.strMailed;
                                                    }
                                                    catch { }

                                                    // The header opens like the HTML output's, with
                                                    // strDateBegin.
                                                    strFinalHtmlCode = LocalizedStrings.strDateBegin + strSubjectHTML_insert + LocalizedStrings.strDateFinish;

                                                    try
                                                    {
                                                        // Only the PDF branch lets these check boxes remove
                                                        // header lines; a checked box skips its line
                                                        // entirely.
                                                        if (!checkBox_NoDate.Checked)
                                                        {
                                                            if (mapiMessage.DeliveryTime.ToString().Length > 0)
                                                            {
                                                                strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strLine + mapiMessage.DeliveryTime.ToString() + LocalizedStrings.strLineEnd;
                                                            }
                                                            else if (m.Date.ToString().Length > 0)
                                                            {
                                                                strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strLine + m.Date.ToString() + LocalizedStrings.strLineEnd;
                                                            }
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    try
                                                    {
                                                        // checkBox_NoFrom suppresses the sender line; the
                                                        // address is cleaned as in the other headers.
                                                        if (!checkBox_NoFrom.Checked)
                                                        {
                                                            if (((m.From).ToString()).Length > 0)
                                                            {
                                                                string strMsg = ((m.From).ToString());
                                                                strMsg = strMsg.Replace(LocalizedStrings.strLessThan, "");
                                                                strMsg = strMsg.Replace(LocalizedStrings.strGreaterThan, "");
                                                                strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strFrom + strMsg + LocalizedStrings.strLineEnd;
                                                            }
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    try
                                                    {
                                                        if (!checkBox_NoTo.Checked)
                                                        {
                                                            if (((m.To).ToString()).Length > 0)
                                                            {
                                                                string strMsg = ((m.To).ToString());
                                                                strMsg = strMsg.Replace(LocalizedStrings.strLessThan, "");
                                                                strMsg = strMsg.Replace(LocalizedStrings.strGreaterThan, "");
                                                                strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strTo + strMsg + LocalizedStrings.strLineEnd;
                                                            }
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    try
                                                    {
                                                        if (!checkBox_NoCC.Checked)
                                                        {
                                                            if (m.CC.Count > 0)
                                                            {
                                                                string strMsg = (m.CC).ToString();
                                                                strMsg = strMsg.Replace(LocalizedStrings.strLessThan, "");
                                                                strMsg = strMsg.Replace(LocalizedStrings.strGreaterThan, "");
                                                                strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strCC + strMsg + LocalizedStrings.strLineEnd;
                                                            }
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    try
                                                    {
                                                        if (!checkBox_NoBcc.Checked)
                                                        {
                                                            if (m.Bcc.Count > 0)
                                                            {
                                                                string strMsg = (m.Bcc).ToString();
                                                                strMsg = strMsg.Replace(LocalizedStrings.strLessThan, "");
                                                                strMsg = strMsg.Replace(LocalizedStrings.strGreaterThan, "");
                                                                strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strBcc + strMsg + LocalizedStrings.strLineEnd;
                                                            }
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    try
                                                    {
                                                        // checkBox_NoSubject suppresses the subject line; an
                                                        // empty subject adds nothing either way.
                                                        if (!checkBox_NoSubject.Checked)
                                                        {
                                                            if (m.Subject.ToString().Length > 0)
                                                            {
                                                                strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strSubject + m.Subject.ToString() + LocalizedStrings.strLineEnd;
                                                            }
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    if (strAttachmentsList.Length > 0)
                                                    {
                                                        strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strAttachments + strAttachmentsList.ToString() + LocalizedStrings.strLineEnd;
                                                    }

                                                    // Same layout as the HTML output: header,
                                                    // strTableBeginningFinal, original HTML,
                                                    // strHTMLFileTail.
                                                    strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strTableBeginningFinal;
                                                    strFinalHtmlCode = strFinalHtmlCode + System.Text.Encoding.UTF8.GetString(binData_Html);
                                                    strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strHTMLFileTail;

                                                    // Overwrites the temporary HTML with the wrapped
                                                    // page, which the converters then read.
                                                    System.IO.File.WriteAllBytes(strHtmlFinalPath_To_Remove, System.Text.Encoding.UTF8.GetBytes(strFinalHtmlCode));

                                                    string strAspose = string.Empty;
                                                    string strPdfFilePath = string.Empty;
                                                    // The PDF name comes from the same GetFileName call
                                                    // as the other outputs.
                                                    strAspose = GetFileName(mapiMessage, m, num, strTreePath);

                                                    // PDF naming follows the shared pattern: base name,
                                                    // strUnderscore + num when taken, and a probe
                                                    // fallback to num alone.
                                                    strPdfFilePath = folderPath + LocalizedStrings.strSegmentPathSeparator + strAspose + LocalizedStrings.strExt_PDF;

                                                    if (File.Exists(strPdfFilePath))
                                                    {
                                                        strPdfFilePath = string.Empty;
                                                        strPdfFilePath = folderPath + LocalizedStrings.strSegmentPathSeparator + strAspose + LocalizedStrings.strUnderscore + num.ToString() + LocalizedStrings.strExt_PDF;
                                                    }

                                                    try
                                                    {
                                                        using (System.IO.File.Create(strPdfFilePath))
                                                        {
                                                            System.IO.File.Create(strPdfFilePath).Close();
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    if (File.Exists(strPdfFilePath))
                                                    {
                                                        File.Delete(strPdfFilePath);
                                                    }
                                                    else
                                                    {
                                                        strPdfFilePath = folderPath + LocalizedStrings.strSegmentPathSeparator + num.ToString() + LocalizedStrings.strExt_PDF;
                                                    }

                                                    // Without attachments the converter writes straight
                                                    // to strPdfFilePath; with attachments it writes an
                                                    // intermediate file named
                                                    // strPdfAttachmentSaveFilename in folderPath, which
                                                    // the stamped copy replaces later.
                                                    string strAttachmentSaveFullFileName = strPdfFilePath;
                                                    // Any attachment, named or not, switches to the
                                                    // intermediate file.
                                                    if (mapiMessageOnFile.Attachments.Count > 0)
                                                    {
                                                        strAttachmentSaveFullFileName = folderPath + LocalizedStrings.strSegmentPathSeparator + LocalizedStrings.strPdfAttachmentSaveFilename + LocalizedStrings.strExt_PDF;
                                                    }

                                                    // One NReco converter serves the first choice, the
                                                    // fallback and the temp-folder retry.
                                                    HtmlToPdfConverter htmlToPdf = new HtmlToPdfConverter();

                                                    // Two converters are tried in an order set by
                                                    // checkBox_UseHtmlToPdfConverter: NReco's
                                                    // HtmlToPdfConverter first with Aspose.Pdf as
                                                    // fallback, or Aspose.Pdf first with NReco as
                                                    // fallback.
                                                    if (checkBox_UseHtmlToPdfConverter.Checked)
                                                    {
                                                        try
                                                        {
                                                            // NReco reads the HTML file and writes the PDF; a
                                                            // failure falls through to Aspose.Pdf.
                                                            htmlToPdf.GeneratePdfFromFile(strHtmlFinalPath_To_Remove, null, strAttachmentSaveFullFileName);
                                                        }
                                                        catch
                                                        {
                                                            // Aspose.Pdf loads the HTML from a stream, with the
                                                            // file path as the base for relative resources, in
                                                            // portrait; a failure here is caught by the branch's
                                                            // outer handler.
                                                            using (FileStream fileStream2 = new FileStream(strHtmlFinalPath_To_Remove, FileMode.Open))
                                                            {
                                                                Aspose.Pdf.HtmlLoadOptions htmlLoadOptions2 = new Aspose.Pdf.HtmlLoadOptions(strHtmlFinalPath_To_Remove);
                                                                htmlLoadOptions2.PageInfo.IsLandscape = false;

                                                                Aspose.Pdf.Document pdfDocument2 = new Aspose.Pdf.Document(fileStream2, htmlLoadOptions2);
                                                                pdfDocument2.Save(strAttachmentSaveFullFileName);
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Aspose.Pdf first when the NReco box is unchecked.
                                                        try
                                                        {
                                                            using (FileStream fileStream = new FileStream(strHtmlFinalPath_To_Remove, FileMode.Open))
                                                            {
                                                                Aspose.Pdf.HtmlLoadOptions htmlLoadOptions = new Aspose.Pdf.HtmlLoadOptions(strHtmlFinalPath_To_Remove);
                                                                htmlLoadOptions.PageInfo.IsLandscape = false;

                                                                Aspose.Pdf.Document pdfDocument = new Aspose.Pdf.Document(fileStream, htmlLoadOptions);
                                                                pdfDocument.Save(strAttachmentSaveFullFileName);
                                                            }
                                                        }
                                                        catch
                                                        {
                                                            // The NReco fallback is not wrapped; its failure
                                                            // ends the branch through the outer handler without
                                                            // counting the message.
                                                            htmlToPdf.GeneratePdfFromFile(strHtmlFinalPath_To_Remove, null, strAttachmentSaveFullFileName);
                                                        }
                                                    }

                                                    // Last resort when neither converter produced a
                                                    // file: the HTML is copied into tempFolder, rendered
                                                    // there by NReco and the result copied back; the
                                                    // temporary pair is deleted afterwards.
                                                    if (!File.Exists(strAttachmentSaveFullFileName))
                                                    {
                                                        string strFrom = tempFolder + LocalizedStrings.strPdfAttachmentSaveFilename + LocalizedStrings.strExt_HTML;
                                                        string strTo = tempFolder + LocalizedStrings.strPdfAttachmentSaveFilename + LocalizedStrings.strExt_PDF;

                                                        if (File.Exists(strHtmlFinalPath_To_Remove))
                                                        {
                                                            File.Copy(strHtmlFinalPath_To_Remove, strFrom, true);
                                                        }

                                                        // Rendered under fixed names in tempFolder,
                                                        // independent of folderPath.
                                                        htmlToPdf.GeneratePdfFromFile(strFrom, null, strTo);
                                                        if (File.Exists(strTo))
                                                        {
                                                            File.Copy(strTo, strAttachmentSaveFullFileName, true);
                                                        }

                                                        // Both temp-folder files are removed whether or not
                                                        // the copy happened.
                                                        File.Delete(strFrom);
                                                        File.Delete(strTo);
                                                    }

                                                    // The stamper reads the rendered PDF and writes a
                                                    // second file named strPdfLastSaveFilename, which is
                                                    // swapped in or discarded afterwards.
                                                    string strStampedPdfPath = folderPath + LocalizedStrings.strSegmentPathSeparator + LocalizedStrings.strPdfLastSaveFilename + LocalizedStrings.strExt_PDF;

                                                    // Reads the file the converter produced,
                                                    // intermediate or final.
                                                    PdfReader pdfReader = new PdfReader(strAttachmentSaveFullFileName);
                                                    FileStream outputStream = new FileStream(strStampedPdfPath, FileMode.Create);
                                                    PdfStamper pdfStamper = new PdfStamper(pdfReader, outputStream);
                                                    // The stamper's writer is used to add file
                                                    // attachments to the output.
                                                    PdfWriter pdfWriter = pdfStamper.Writer;

                                                    // Each attachment is embedded into the stamped PDF;
                                                    // errors on one attachment are ignored.
                                                    foreach (MapiAttachment maAttachment in mapiMessageOnFile.Attachments)
                                                    {
                                                        try
                                                        {
                                                            string strFilename = string.Empty;

                                                            if (maAttachment.LongFileName != null)
                                                                strFilename = maAttachment.LongFileName;
                                                            else if (maAttachment.DisplayName != null)
                                                                strFilename = maAttachment.DisplayName;
                                                            else if (maAttachment.FileName != null)
                                                                strFilename = maAttachment.FileName;

                                                            // Path.GetFileName strips directory parts, so an
                                                            // attachment named "docs\a.txt" is saved as "a.txt"
                                                            // in folderPath; a null name stays null and is
                                                            // skipped.
                                                            strFilename = Path.GetFileName(strFilename);

                                                            try
                                                            {
                                                                // Only a non-null name leads to saving and
                                                                // embedding.
                                                                if (strFilename != null)
                                                                {
                                                                    // Each attachment is written to folderPath just long
                                                                    // enough for FileEmbedded to read it, then deleted.
                                                                    maAttachment.Save(folderPath + LocalizedStrings.strSegmentPathSeparator + strFilename);
                                                                    string strAttachmentFilePath = folderPath + LocalizedStrings.strSegmentPathSeparator + strFilename;

                                                                    // FileEmbedded reads the file from disk; the full
                                                                    // path is passed as both the file path and its
                                                                    // display name.
                                                                    PdfFileSpecification pdfFileSpecification =
                                                                           PdfFileSpecification.FileEmbedded(pdfWriter, strAttachmentFilePath, strAttachmentFilePath, null);

                                                                    // The attachment's full path doubles as its
                                                                    // description in the PDF.
                                                                    pdfWriter.AddFileAttachment(strAttachmentFilePath, pdfFileSpecification);
                                                                    if (File.Exists(strAttachmentFilePath))
                                                                        File.Delete(strAttachmentFilePath);
                                                                }
                                                            }
                                                            catch
                                                            {
                                                            }
                                                        }
                                                        catch
                                                        {
                                                        }
                                                    }

                                                    //add the watermark
                                                    if (isDemoVersion)
                                                    {
                                                        // Pages are 1-based in iTextSharp. The mark goes on
                                                        // the under-content layer of each page, so page
                                                        // content is drawn over it.
                                                        for (int xx = 1; xx <= pdfReader.NumberOfPages; xx++)
                                                        {
                                                            iTextSharp.text.Rectangle pagesize = pdfReader.GetPageSizeWithRotation(xx);
                                                            PdfContentByte under = pdfStamper.GetUnderContent(xx);
                                                            // Helvetica in CP1252 at 25 points.
                                                            under.SetFontAndSize(BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false), 25.0f);
                                                            PdfGState pdfFontState = new PdfGState();
                                                            // 40 % fill opacity so the text stays readable
                                                            // beneath.
                                                            pdfFontState.FillOpacity = 0.40f;
                                                            under.SetGState(pdfFontState);            //render opacity set, and color
                                                            under.SetColorFill(BaseColor.Blue);
                                                            under.BeginText();
                                                            // Centred at the page's middle and rotated 45
                                                            // degrees; the page size includes rotation.
                                                            under.ShowTextAligned(Element.ALIGN_CENTER, LocalizedStrings.strTxtFont, pagesize.Width / 2, pagesize.Height / 2, 45);
                                                            under.EndText();
                                                        }
                                                    }

                                                    // Closing the stamper finishes the stamped file; the
                                                    // reader is closed after it.
                                                    pdfStamper.Close();
                                                    pdfReader.Close();

                                                    // With attachments the stamped file becomes the
                                                    // final PDF and the intermediate is removed; without
                                                    // attachments the stamped copy is deleted and the
                                                    // PDF rendered straight to strPdfFilePath remains.
                                                    if (File.Exists(strStampedPdfPath) && (mapiMessageOnFile.Attachments.Count > 0))
                                                    {
                                                        if (File.Exists(strAttachmentSaveFullFileName))
                                                            File.Delete(strAttachmentSaveFullFileName);
                                                        // File.Copy without overwrite; the probe removed any
                                                        // file at strPdfFilePath earlier.
                                                        File.Copy(strStampedPdfPath, strPdfFilePath);
                                                        File.Delete(strStampedPdfPath);
                                                    }
                                                    else
                                                    {
                                                        // Without attachments the stamped copy is dropped.
                                                        if (File.Exists(strStampedPdfPath))
                                                            File.Delete(strStampedPdfPath);
                                                    }

                                                    // The temporary wrapped HTML is removed last.
                                                    if (File.Exists(strHtmlFinalPath_To_Remove))
                                                        File.Delete(strHtmlFinalPath_To_Remove);

                                                    iIndex++;
                                                }
                                                catch
                                                {
                                                }
                                            }
                                            else if (iSavingType == 6)      //Printed
                                            {
                                                // Printed output: the HTML page is built and wrapped
                                                // as for the other HTML-based formats, then
                                                // MailPrinter renders m and the HTML temporary is
                                                // deleted.
                                                string strHtmlFinalPath = folderPath + LocalizedStrings.strMailbox_Image + num.ToString() + LocalizedStrings.strExt_MSG_Dot_LowerCase;
                                                try { m.BodyEncoding = System.Text.Encoding.UTF8; }
                                                catch { }

                                                try
                                                {
                                                    // The temporary HTML sits in folderPath, named with
                                                    // strMailbox_Image and num.
                                                    string strHtmlPath = folderPath + LocalizedStrings.strMailbox_Image + num.ToString() + LocalizedStrings.strExt_HTML;
                                                    m.Save(strHtmlPath, SaveOptions.DefaultHtml);

                                                    if (File.Exists(strHtmlFinalPath))
                                                        File.Delete(strHtmlFinalPath);

                                                    // Read back for wrapping, as in the PDF branch.
                                                    byte[] binData_Html = File.ReadAllBytes(strHtmlPath);

                                                    MapiMessage mapiMessageOnFile = MapiMessage.FromMailMessage(m, MapiConversionOptions.UnicodeFormat);

                                                    string strAttachmentsList = string.Empty;

                                                    foreach (MapiAttachment mapiAttachment in mapiMessageOnFile.Attachments)
                                                    {
                                                        try
                                                        {
                                                            string strFilename = string.Empty;

                                                            if (mapiAttachment.LongFileName != null)
                                                                strFilename = mapiAttachment.LongFileName;
                                                            else if (mapiAttachment.DisplayName != null)
                                                                strFilename = mapiAttachment.DisplayName;
                                                            else if (mapiAttachment.FileName != null)
                                                                strFilename = mapiAttachment.FileName;

                                                            if (strFilename.Length > 0)
                                                            {
                                                                strAttachmentsList = strAttachmentsList + strFilename;
                                                                strAttachmentsList = strAttachmentsList + LocalizedStrings.strAttachmentDelimiter;
                                                            }
                                                        }
                                                        catch
                                                        {
                                                        }
                                                    }

                                                    string strFinalHtmlCode = string.Empty;
                                                    string strSubjectHTML_insert = string.Empty;

                                                    try
                                                    {
                                                        strSubjectHTML_insert = LocalizedStrings.strMailed;
                                                    }
                                                    catch { }

                                                    // Header opens with strDateBegin, as in the HTML and
                                                    // PDF outputs.
                                                    strFinalHtmlCode = LocalizedStrings.strDateBegin + strSubjectHTML_insert + LocalizedStrings.strDateFinish;

                                                    try
                                                    {
                                                        if (mapiMessage.DeliveryTime.ToString().Length > 0)
                                                        {
                                                            strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strLine + mapiMessage.DeliveryTime.ToString() + LocalizedStrings.strLineEnd;
                                                        }
                                                        else if (m.Date.ToString().Length > 0)
                                                        {
                                                            strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strLine + m.Date.ToString() + LocalizedStrings.strLineEnd;
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    try
                                                    {
                                                        if (((m.From).ToString()).Length > 0)
                                                        {
                                                            string strMsg = ((m.From).ToString());
                                                            strMsg = strMsg.Replace(LocalizedStrings.strLessThan, "");
                                                            strMsg = strMsg.Replace(LocalizedStrings.strGreaterThan, "");
                                                            strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strFrom + strMsg + LocalizedStrings.strLineEnd;
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    try
                                                    {
                                                        if (((m.To).ToString()).Length > 0)
                                                        {
                                                            string strMsg = ((m.To).ToString());
                                                            strMsg = strMsg.Replace(LocalizedStrings.strLessThan, "");
                                                            strMsg = strMsg.Replace(LocalizedStrings.strGreaterThan, "");
                                                            strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strTo + strMsg + LocalizedStrings.strLineEnd;
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    try
                                                    {
                                                        if (m.CC.Count > 0)
                                                        {
                                                            string strMsg = (m.CC).ToString();
                                                            strMsg = strMsg.Replace(LocalizedStrings.strLessThan, "");
                                                            strMsg = strMsg.Replace(LocalizedStrings.strGreaterThan, "");
                                                            strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strCC + strMsg + LocalizedStrings.strLineEnd;
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    try
                                                    {
                                                        if (m.Bcc.Count > 0)
                                                        {
                                                            string strMsg = (m.Bcc).ToString();
                                                            strMsg = strMsg.Replace(LocalizedStrings.strLessThan, "");
                                                            strMsg = strMsg.Replace(LocalizedStrings.strGreaterThan, "");
                                                            strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strBcc + strMsg + LocalizedStrings.strLineEnd;
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    try
                                                    {
                                                        if (m.Subject.ToString().Length > 0)
                                                        {
                                                            strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strSubject + m.Subject.ToString() + LocalizedStrings.strLineEnd;
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    if (strAttachmentsList.Length > 0)
                                                    {
                                                        strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strAttachments + strAttachmentsList.ToString() + LocalizedStrings.strLineEnd;
                                                    }

                                                    strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strTableBeginningFinal;
                                                    strFinalHtmlCode = strFinalHtmlCode + System.Text.Encoding.UTF8.GetString(binData_Html);
                                                    strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strHTMLFileTail;

                                                    // The wrapped page is written back to the temporary
                                                    // file.
                                                    System.IO.File.WriteAllBytes(strHtmlPath, System.Text.Encoding.UTF8.GetBytes(strFinalHtmlCode));

                                                    string strFilenameFormed = string.Empty;
                                                    string strMessageFilePath = string.Empty;

                                                    strFilenameFormed = GetFileName(mapiMessage, m, num, strTreePath);

                                                    // The primary name uses strExt_Print, with the
                                                    // shared collision and probe handling.
                                                    strMessageFilePath = folderPath + LocalizedStrings.strSegmentPathSeparator + strFilenameFormed + LocalizedStrings.strExt_Print;

                                                    if (File.Exists(strMessageFilePath))
                                                    {
                                                        strMessageFilePath = string.Empty;
                                                        strMessageFilePath = folderPath + LocalizedStrings.strSegmentPathSeparator + strFilenameFormed + LocalizedStrings.strUnderscore + num.ToString() + LocalizedStrings.strExt_Print;
                                                    }

                                                    try
                                                    {
                                                        using (System.IO.File.Create(strMessageFilePath))
                                                        {
                                                            System.IO.File.Create(strMessageFilePath).Close();
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    if (File.Exists(strMessageFilePath))
                                                    {
                                                        File.Delete(strMessageFilePath);
                                                    }
                                                    else
                                                    {
                                                        // The probe fallback name is num with strExt_PDF.
                                                        strMessageFilePath = folderPath + LocalizedStrings.strSegmentPathSeparator + num.ToString() + LocalizedStrings.strExt_PDF;
                                                    }

                                                    // MailPrinter prints the loaded message m itself.
                                                    Aspose.Email.Printing.MailPrinter mailPrinter = new Aspose.Email.Printing.MailPrinter();
                                                    mailPrinter.FormattingFlags = Aspose.Email.Printing.MessageFormattingFlags.None;
                                                    // No formatting flags, TIFF format, written to the
                                                    // chosen path.
                                                    mailPrinter.Print(m, strMessageFilePath, Aspose.Email.Printing.PrintFormat.Tiff);

                                                    // Removes the temporary HTML once printing is done.
                                                    if (File.Exists(strHtmlPath))
                                                        File.Delete(strHtmlPath);

                                                    iIndex++;
                                                }
                                                catch
                                                {
                                                }
                                            }
                                            else if (iSavingType == 7)      //RTF
                                            {
                                                // RTF: the wrapped HTML page is loaded by
                                                // Aspose.Words and saved as RTF, after which the
                                                // HTML temporary is removed.
                                                string strHtmlFinalPath = folderPath + LocalizedStrings.strMailbox_Image + num.ToString() + LocalizedStrings.strExt_MSG_Dot_LowerCase;
                                                try { m.BodyEncoding = System.Text.Encoding.UTF8; }
                                                catch { }

                                                try
                                                {
                                                    // The temporary HTML is both the Aspose.Words input
                                                    // and a file to delete afterwards.
                                                    string strHtmlPath = folderPath + LocalizedStrings.strMailbox_Image + num.ToString() + LocalizedStrings.strExt_HTML;
                                                    m.Save(strHtmlPath, SaveOptions.DefaultHtml);

                                                    if (File.Exists(strHtmlFinalPath))
                                                        File.Delete(strHtmlFinalPath);

                                                    byte[] binData_Html = File.ReadAllBytes(strHtmlPath);

                                                    MapiMessage mapiMessageOnFile = MapiMessage.FromMailMessage(m, MapiConversionOptions.UnicodeFormat);

                                                    string strAttachmentsList = string.Empty;

                                                    foreach (MapiAttachment mapiAttachment in mapiMessageOnFile.Attachments)
                                                    {
                                                        try
                                                        {
                                                            string strFilename = string.Empty;

                                                            if (mapiAttachment.LongFileName != null)
                                                                strFilename = mapiAttachment.LongFileName;
                                                            else if (mapiAttachment.DisplayName != null)
                                                                strFilename = mapiAttachment.DisplayName;
                                                            else if (mapiAttachment.FileName != null)
                                                                strFilename = mapiAttachment.FileName;

                                                            if (strFilename.Length > 0)
                                                            {
                                                                strAttachmentsList = strAttachmentsList + strFilename;
                                                                strAttachmentsList = strAttachmentsList + LocalizedStrings.strAttachmentDelimiter;
                                                            }
                                                        }
                                                        catch
                                                        {
                                                        }
                                                    }

                                                    string strFinalHtmlCode = string.Empty;
                                                    string strSubjectHTML_insert = string.Empty;

                                                    try
                                                    {
                                                        strSubjectHTML_insert = LocalizedStrings.strMailed;
                                                    }
                                                    catch { }

                                                    // RTF uses strDateBegin, unlike DOC and Text which
                                                    // use strDateBegin_Word.
                                                    strFinalHtmlCode = LocalizedStrings.strDateBegin + strSubjectHTML_insert + LocalizedStrings.strDateFinish;

                                                    try
                                                    {
                                                        if (mapiMessage.DeliveryTime.ToString().Length > 0)
                                                        {
                                                            strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strLine + mapiMessage.DeliveryTime.ToString() + LocalizedStrings.strLineEnd;
                                                        }
                                                        else if (m.Date.ToString().Length > 0)
                                                        {
                                                            strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strLine + m.Date.ToString() + LocalizedStrings.strLineEnd;
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    try
                                                    {
                                                        if (((m.From).ToString()).Length > 0)
                                                        {
                                                            string strMsg = ((m.From).ToString());
                                                            strMsg = strMsg.Replace(LocalizedStrings.strLessThan, "");
                                                            strMsg = strMsg.Replace(LocalizedStrings.strGreaterThan, "");
                                                            strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strFrom + strMsg + LocalizedStrings.strLineEnd;
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    try
                                                    {
                                                        if (((m.To).ToString()).Length > 0)
                                                        {
                                                            string strMsg = ((m.To).ToString());
                                                            strMsg = strMsg.Replace(LocalizedStrings.strLessThan, "");
                                                            strMsg = strMsg.Replace(LocalizedStrings.strGreaterThan, "");
                                                            strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strTo + strMsg + LocalizedStrings.strLineEnd;
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    try
                                                    {
                                                        if (m.CC.Count > 0)
                                                        {
                                                            string strMsg = (m.CC).ToString();
                                                            strMsg = strMsg.Replace(LocalizedStrings.strLessThan, "");
                                                            strMsg = strMsg.Replace(LocalizedStrings.strGreaterThan, "");
                                                            strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strCC + strMsg + LocalizedStrings.strLineEnd;
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    try
                                                    {
                                                        if (m.Bcc.Count > 0)
                                                        {
                                                            string strMsg = (m.Bcc).ToString();
                                                            strMsg = strMsg.Replace(LocalizedStrings.strLessThan, "");
                                                            strMsg = strMsg.Replace(LocalizedStrings.strGreaterThan, "");
                                                            strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strBcc + strMsg + LocalizedStrings.strLineEnd;
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    try
                                                    {
                                                        if (m.Subject.ToString().Length > 0)
                                                        {
                                                            strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strSubject + m.Subject.ToString() + LocalizedStrings.strLineEnd;
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    if (strAttachmentsList.Length > 0)
                                                    {
                                                        strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strAttachments + strAttachmentsList.ToString() + LocalizedStrings.strLineEnd;
                                                    }

                                                    strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strTableBeginningFinal;
                                                    strFinalHtmlCode = strFinalHtmlCode + System.Text.Encoding.UTF8.GetString(binData_Html);
                                                    strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strHTMLFileTail;

                                                    System.IO.File.WriteAllBytes(strHtmlPath, System.Text.Encoding.UTF8.GetBytes(strFinalHtmlCode));

                                                    string strFilenameFormed = string.Empty;
                                                    string strMessageFilePath = string.Empty;

                                                    strFilenameFormed = GetFileName(mapiMessage, m, num, strTreePath);

                                                    // The RTF name follows the shared collision and
                                                    // probe handling.
                                                    strMessageFilePath = folderPath + LocalizedStrings.strSegmentPathSeparator + strFilenameFormed + LocalizedStrings.strExt_RTF;

                                                    if (File.Exists(strMessageFilePath))
                                                    {
                                                        strMessageFilePath = string.Empty;
                                                        strMessageFilePath = folderPath + LocalizedStrings.strSegmentPathSeparator + strFilenameFormed + LocalizedStrings.strUnderscore + num.ToString() + LocalizedStrings.strExt_RTF;
                                                    }

                                                    try
                                                    {
                                                        using (System.IO.File.Create(strMessageFilePath))
                                                        {
                                                            System.IO.File.Create(strMessageFilePath).Close();
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    if (File.Exists(strMessageFilePath))
                                                    {
                                                        File.Delete(strMessageFilePath);
                                                    }
                                                    else
                                                    {
                                                        strMessageFilePath = folderPath + LocalizedStrings.strSegmentPathSeparator + num.ToString() + LocalizedStrings.strExt_RTF;
                                                    }

                                                    // Aspose.Words parses the wrapped HTML file from
                                                    // disk.
                                                    Aspose.Words.Document wordDocument = new Aspose.Words.Document(strHtmlPath);
                                                    // Saved in RTF format to the chosen path.
                                                    wordDocument.Save(strMessageFilePath, Aspose.Words.SaveFormat.Rtf);

                                                    if (File.Exists(strHtmlPath))
                                                        File.Delete(strHtmlPath);

                                                    iIndex++;
                                                }
                                                catch
                                                {
                                                }
                                            }
                                            else if (iSavingType == 8)      //DOC
                                            {
                                                // DOC: like RTF, but attachments are also saved
                                                // beside the document in folderPath +
                                                // strHTMLFilePath, and the header uses
                                                // strDateBegin_Word.
                                                string strHtmlFinalPath = folderPath + LocalizedStrings.strMailbox_Image + num.ToString() + LocalizedStrings.strExt_MSG_Dot_LowerCase;
                                                try { m.BodyEncoding = System.Text.Encoding.UTF8; }
                                                catch { }

                                                try
                                                {
                                                    // The temporary HTML is named with strMailbox_Image
                                                    // and num in folderPath.
                                                    string strHtmlFinalPath_AsSaved = folderPath + LocalizedStrings.strMailbox_Image + num.ToString() + LocalizedStrings.strExt_HTML;
                                                    m.Save(strHtmlFinalPath_AsSaved, SaveOptions.DefaultHtml);

                                                    if (File.Exists(strHtmlFinalPath))
                                                        File.Delete(strHtmlFinalPath);

                                                    byte[] binData_Html = File.ReadAllBytes(strHtmlFinalPath_AsSaved);

                                                    MapiMessage mapiMessageOnFile = MapiMessage.FromMailMessage(m, MapiConversionOptions.UnicodeFormat);

                                                    string strAttachmentsList = string.Empty;
                                                    foreach (MapiAttachment mapiAttachment in mapiMessageOnFile.Attachments)
                                                    {
                                                        try
                                                        {
                                                            string strFilename = string.Empty;

                                                            if (mapiAttachment.LongFileName != null)
                                                                strFilename = mapiAttachment.LongFileName;
                                                            else if (mapiAttachment.DisplayName != null)
                                                                strFilename = mapiAttachment.DisplayName;
                                                            else if (mapiAttachment.FileName != null)
                                                                strFilename = mapiAttachment.FileName;

                                                            // Directory parts are stripped so each attachment
                                                            // lands in the attachment folder.
                                                            strFilename = Path.GetFileName(strFilename);

                                                            // One attachment folder per destination folder,
                                                            // shared by all its messages.
                                                            string strAttachmentFolder = folderPath + LocalizedStrings.strHTMLFilePath;

                                                            // Created on first use.
                                                            if (!Directory.Exists(strAttachmentFolder))
                                                            {
                                                                Directory.CreateDirectory(strAttachmentFolder);
                                                            }

                                                            string strAttachmentSaveFullFileName = strAttachmentFolder + LocalizedStrings.strSegmentPathSeparator + strFilename;

                                                            // A name already in the attachment folder gets num
                                                            // and strUnderscore in front, so a second "a.txt"
                                                            // from message 7 is saved as "7" + strUnderscore +
                                                            // "a.txt", and that is the name shown in the header.
                                                            if (File.Exists(strAttachmentSaveFullFileName))
                                                            {
                                                                strFilename = num.ToString() + LocalizedStrings.strUnderscore + strFilename;
                                                                strAttachmentSaveFullFileName = strAttachmentFolder + LocalizedStrings.strSegmentPathSeparator + strFilename;
                                                            }

                                                            // An attachment that fails to save is left out of
                                                            // the header list.
                                                            mapiAttachment.Save(strAttachmentSaveFullFileName);

                                                            if (strFilename.Length > 0)
                                                            {
                                                                strAttachmentsList = strAttachmentsList + strFilename;
                                                                strAttachmentsList = strAttachmentsList + LocalizedStrings.strAttachmentDelimiter;
                                                            }
                                                        }
                                                        catch
                                                        {
                                                        }
                                                    }

                                                    string strFinalHtmlCode = string.Empty;
                                                    string strSubjectHTML_insert = string.Empty;

                                                    try
                                                    {
                                                        strSubjectHTML_insert = LocalizedStrings.strMailed;
                                                    }
                                                    catch { }

                                                    // strDateBegin_Word opens the header for the
                                                    // Word-based outputs.
                                                    strFinalHtmlCode = LocalizedStrings.strDateBegin_Word + strSubjectHTML_insert + LocalizedStrings.strDateFinish;

                                                    try
                                                    {
                                                        if (mapiMessage.DeliveryTime.ToString().Length > 0)
                                                        {
                                                            strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strLine + mapiMessage.DeliveryTime.ToString() + LocalizedStrings.strLineEnd;
                                                        }
                                                        else if (m.Date.ToString().Length > 0)
                                                        {
                                                            strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strLine + m.Date.ToString() + LocalizedStrings.strLineEnd;
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    try
                                                    {
                                                        if (((m.From).ToString()).Length > 0)
                                                        {
                                                            string strMsg = ((m.From).ToString());
                                                            strMsg = strMsg.Replace(LocalizedStrings.strLessThan, "");
                                                            strMsg = strMsg.Replace(LocalizedStrings.strGreaterThan, "");
                                                            strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strFrom + strMsg + LocalizedStrings.strLineEnd;
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    try
                                                    {
                                                        if (((m.To).ToString()).Length > 0)
                                                        {
                                                            string strMsg = ((m.To).ToString());
                                                            strMsg = strMsg.Replace(LocalizedStrings.strLessThan, "");
                                                            strMsg = strMsg.Replace(LocalizedStrings.strGreaterThan, "");
                                                            strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strTo + strMsg + LocalizedStrings.strLineEnd;
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    try
                                                    {
                                                        if (m.CC.Count > 0)
                                                        {
                                                            string strMsg = (m.CC).ToString();
                                                            strMsg = strMsg.Replace(LocalizedStrings.strLessThan, "");
                                                            strMsg = strMsg.Replace(LocalizedStrings.strGreaterThan, "");
                                                            strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strCC + strMsg + LocalizedStrings.strLineEnd;
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    try
                                                    {
                                                        if (m.Bcc.Count > 0)
                                                        {
                                                            string strMsg = (m.Bcc).ToString();
                                                            strMsg = strMsg.Replace(LocalizedStrings.strLessThan, "");
                                                            strMsg = strMsg.Replace(LocalizedStrings.strGreaterThan, "");
                                                            strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strBcc + strMsg + LocalizedStrings.strLineEnd;
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    try
                                                    {
                                                        if (m.Subject.ToString().Length > 0)
                                                        {
                                                            strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strSubject + m.Subject.ToString() + LocalizedStrings.strLineEnd;
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    if (strAttachmentsList.Length > 0)
                                                    {
                                                        strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strAttachments + strAttachmentsList.ToString() + LocalizedStrings.strLineEnd;
                                                    }

                                                    strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strTableBeginningFinal;
                                                    strFinalHtmlCode = strFinalHtmlCode + System.Text.Encoding.UTF8.GetString(binData_Html);
                                                    strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strHTMLFileTail;

                                                    // The wrapped page replaces the temporary HTML
                                                    // before conversion.
                                                    System.IO.File.WriteAllBytes(strHtmlFinalPath_AsSaved, System.Text.Encoding.UTF8.GetBytes(strFinalHtmlCode));

                                                    string strFilenameFormed = string.Empty;
                                                    string strMessageFilePath = string.Empty;

                                                    strFilenameFormed = GetFileName(mapiMessage, m, num, strTreePath);

                                                    // The DOC name follows the shared collision and
                                                    // probe handling.
                                                    strMessageFilePath = folderPath + LocalizedStrings.strSegmentPathSeparator + strFilenameFormed + LocalizedStrings.strExt_DOC;

                                                    if (File.Exists(strMessageFilePath))
                                                    {
                                                        strMessageFilePath = string.Empty;
                                                        strMessageFilePath = folderPath + LocalizedStrings.strSegmentPathSeparator + strFilenameFormed + LocalizedStrings.strUnderscore + num.ToString() + LocalizedStrings.strExt_DOC;
                                                    }

                                                    try
                                                    {
                                                        using (System.IO.File.Create(strMessageFilePath))
                                                        {
                                                            System.IO.File.Create(strMessageFilePath).Close();
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    if (File.Exists(strMessageFilePath))
                                                    {
                                                        File.Delete(strMessageFilePath);
                                                    }
                                                    else
                                                    {
                                                        strMessageFilePath = folderPath + LocalizedStrings.strSegmentPathSeparator + num.ToString() + LocalizedStrings.strExt_RTF;
                                                    }

                                                    Aspose.Words.Document wordDocument = null;
                                                    // Aspose.Words parses the wrapped HTML.
                                                    wordDocument = new Aspose.Words.Document(strHtmlFinalPath_AsSaved);
                                                    // Saved in DOC format to the chosen path.
                                                    wordDocument.Save(strMessageFilePath, Aspose.Words.SaveFormat.Doc);

                                                    if (File.Exists(strHtmlFinalPath_AsSaved))
                                                        File.Delete(strHtmlFinalPath_AsSaved);

                                                    iIndex++;
                                                }
                                                catch
                                                {
                                                }
                                            }
                                            else if (iSavingType == 9)      //EML with original date
                                            {
                                                // Same naming and probe as EML.
                                                string strFileSave = string.Empty;
                                                string strFileEML = string.Empty;

                                                strFileSave = GetFileName(mapiMessage, m, num, strTreePath);

                                                strFileEML = folderPath + LocalizedStrings.strSegmentPathSeparator + strFileSave + LocalizedStrings.strExt_EML;

                                                if (File.Exists(strFileEML))
                                                {
                                                    strFileEML = string.Empty;
                                                    strFileEML = folderPath + LocalizedStrings.strSegmentPathSeparator + strFileSave + LocalizedStrings.strUnderscore + num.ToString() + LocalizedStrings.strExt_EML;
                                                }

                                                try
                                                {
                                                    using (System.IO.File.Create(strFileEML))
                                                    {
                                                        System.IO.File.Create(strFileEML).Close();
                                                    }
                                                }
                                                catch
                                                {
                                                }

                                                if (File.Exists(strFileEML))
                                                {
                                                    File.Delete(strFileEML);
                                                }
                                                else
                                                {
                                                    strFileEML = folderPath + LocalizedStrings.strSegmentPathSeparator + num.ToString() + LocalizedStrings.strExt_EML;
                                                }

                                                // Saved as MIME text like the EML output.
                                                m.Save(strFileEML, SaveOptions.DefaultEml);
                                                // The file's last-write time is set to m.Date once
                                                // the save succeeds.
                                                File.SetLastWriteTime(strFileEML, m.Date);
                                                iIndex++;
                                            }
                                            else if (iSavingType == 10)     //Lotus
                                            {
                                                // Lotus: the message is saved to tempFolder as .msg
                                                // and reloaded, its HTML written beside it, and a
                                                // Domino document built from the HTML body, the
                                                // address fields and embedded files, then placed
                                                // into the folder named strCurrentFolder.
                                                string strTempFolder = tempFolder;

                                                // The temporary .msg is named with strMailbox_Image
                                                // and num inside tempFolder.
                                                string strFileName_Lotus = strTempFolder + LocalizedStrings.strMailbox_Image + num.ToString() + LocalizedStrings.strExt_MSG_Dot_LowerCase;

                                                // Unicode MSG save; a failure here is caught by the
                                                // per-file handler.
                                                m.Save(strFileName_Lotus, SaveOptions.DefaultMsgUnicode);

                                                try
                                                {
                                                    // Reloading the saved .msg gives the copy whose From
                                                    // text and HTML rendering are used.
                                                    var reloadedMessage = MailMessage.Load(strFileName_Lotus);
                                                    string strFilePath = strTempFolder + LocalizedStrings.strSegmentPathSeparator_Database + num.ToString() + LocalizedStrings.strExt_HTML;
                                                    // The HTML rendering feeds the Domino body when the
                                                    // MAPI copy has no HTML.
                                                    reloadedMessage.Save(strFilePath, SaveOptions.DefaultHtml);

                                                    // Nothing is written to Domino when the HTML save
                                                    // left no file.
                                                    if (File.Exists(strFilePath))
                                                    {
                                                        try
                                                        {
                                                            string tmpfilepath = null;

                                                            LinkedResourceCollection linkedResources = m.LinkedResources;
                                                            ArrayList filesToRemove = new ArrayList();

                                                            // Linked resources, such as inline images, are saved
                                                            // under the literal subfolder Data\1000 of
                                                            // tempFolder and embedded later.
                                                            var lotusAttachmentFolder = tempFolder + @"\Data\1000\";
                                                            if (!Directory.Exists(lotusAttachmentFolder))
                                                            {
                                                                Directory.CreateDirectory(lotusAttachmentFolder);
                                                            }
                                                            // Each resource is saved on its own; a failing one
                                                            // is skipped.
                                                            foreach (LinkedResource linkedResource in linkedResources)
                                                            {
                                                                try
                                                                {
                                                                    // The resource file name comes from its content
                                                                    // type's name parameter; Path.GetFileName keeps it
                                                                    // inside the folder.
                                                                    string linkedResourcePath = lotusAttachmentFolder + Path.GetFileName(linkedResource.ContentType.Name);
                                                                    linkedResource.Save(linkedResourcePath);

                                                                    filesToRemove.Add(lotusAttachmentFolder + Path.GetFileName(linkedResource.ContentType.Name));
                                                                }
                                                                catch
                                                                {
                                                                }
                                                            }

                                                            // The document is created in the form's
                                                            // notesDatabase, and its body stream in
                                                            // notesSession.
                                                            Domino.NotesDocument notesDocument = notesDatabase.CreateDocument();
                                                            Domino.NotesStream notesStream = notesSession.CreateStream();

                                                            // When the MAPI copy has no HTML body, the whole
                                                            // saved HTML page is streamed instead.
                                                            if (mapiMessage.BodyHtml.Length == 0)
                                                            {
                                                                //Reads the full file
                                                                byte[] binData_Html2 = File.ReadAllBytes(strFilePath);
                                                                string strMessageBodyText3 = System.Text.Encoding.UTF8.GetString(binData_Html2);
                                                                notesStream.WriteText(strMessageBodyText3, Domino.EOL_TYPE.EOL_NONE);
                                                            }
                                                            else
                                                            {
                                                                //Reads the accessible body section only
                                                                notesStream.WriteText(mapiMessage.BodyHtml, Domino.EOL_TYPE.EOL_NONE);
                                                            }

                                                            // The streamed text becomes the MIME "Body" item.
                                                            Domino.NotesMIMEEntity mimeEntity = notesDocument.CreateMIMEEntity("Body");
                                                            // Marked as UTF-8 HTML with 8-bit identity encoding,
                                                            // matching the UTF-8 decoding of the page.
                                                            mimeEntity.SetContentFromText(notesStream, "text/html;charset=UTF-8", Domino.MIME_ENCODING.ENC_IDENTITY_8BIT);

                                                            // Every document gets the same Form value.
                                                            notesDocument.ReplaceItemValue("Form", "E3IntermediateforLN");
                                                            // Each item is set in its own try so one unsupported
                                                            // value doesn't stop the rest.
                                                            try
                                                            {
                                                                notesDocument.ReplaceItemValue("Subject", mapiMessage.Subject);
                                                            }
                                                            catch { }

                                                            try
                                                            {
                                                                notesDocument.ReplaceItemValue("SendTo", mapiMessage.DisplayTo);
                                                            }
                                                            catch { }

                                                            try
                                                            {
                                                                notesDocument.ReplaceItemValue("CopyTo", mapiMessage.DisplayCc);
                                                            }
                                                            catch { }

                                                            try
                                                            {
                                                                notesDocument.ReplaceItemValue("BlindCopyTo", mapiMessage.DisplayBcc);
                                                            }
                                                            catch { }

                                                            try
                                                            {
                                                                // From comes from the reloaded copy, the other
                                                                // address fields from the MAPI copy.
                                                                notesDocument.ReplaceItemValue("From", ((reloadedMessage.From)).ToString());
                                                            }
                                                            catch { }
                                                            try
                                                            {
                                                                // PostedDate takes the original message's date.
                                                                notesDocument.ReplaceItemValue("PostedDate", mailMessage.Date);
                                                            }
                                                            catch { }

                                                            // Files are embedded into the rich text item
                                                            // "LargeBody": first the saved linked resources,
                                                            // then every attachment of the message.
                                                            Domino.NotesRichTextItem richTextItem = notesDocument.CreateRichTextItem("LargeBody");
                                                            foreach (string s in filesToRemove)
                                                            {
                                                                try
                                                                {
                                                                    // Each resource path is embedded as an attachment;
                                                                    // errors on one are ignored.
                                                                    richTextItem.EmbedObject(Domino.EMBED_TYPE.EMBED_ATTACHMENT, "", s, "LargeBody");
                                                                    System.IO.File.Delete(tmpfilepath);
                                                                }
                                                                catch
                                                                {
                                                                }
                                                            }

                                                            // The list is cleared after the resources are
                                                            // embedded and then refilled with attachment paths
                                                            // for deletion.
                                                            filesToRemove.Clear();

                                                            // Attachments come from the original message, each
                                                            // saved to the same temporary folder before
                                                            // embedding.
                                                            foreach (Aspose.Email.Attachment attachment in mailMessage.Attachments)
                                                            {
                                                                try
                                                                {
                                                                    string attachmentPath = lotusAttachmentFolder + Path.GetFileName(attachment.Name);

                                                                    // Saved under its own name; Path.GetFileName keeps
                                                                    // it within the folder.
                                                                    attachment.Save(attachmentPath);
                                                                    filesToRemove.Add(attachmentPath);
                                                                    richTextItem.EmbedObject(Domino.EMBED_TYPE.EMBED_ATTACHMENT, "", attachmentPath, "LargeBody");
                                                                }
                                                                catch
                                                                {
                                                                }
                                                            }

                                                            // Saving commits the document before it is put into
                                                            // a folder.
                                                            notesDocument.Save(true, true, false);
                                                            // PutInFolder with true as its second argument
                                                            // places the saved document in strCurrentFolder.
                                                            notesDocument.PutInFolder(strCurrentFolder, true);

                                                            // Temporary attachment files are removed once the
                                                            // document is saved.
                                                            foreach (string s in filesToRemove)
                                                            {
                                                                try
                                                                {
                                                                    System.IO.File.Delete(s);
                                                                }
                                                                catch
                                                                {
                                                                }
                                                            }
                                                            try
                                                            {
                                                                // Removes tempFolder + strMailbox_Data with its
                                                                // contents; errors are ignored.
                                                                System.IO.Directory.Delete(tempFolder + LocalizedStrings.strMailbox_Data, true);
                                                            }
                                                            catch
                                                            {
                                                            }
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        // The temporary HTML and .msg are removed and the
                                                        // message counted once the HTML file existed,
                                                        // whether or not the Domino steps succeeded.
                                                        System.IO.File.Delete(strFilePath);
                                                        System.IO.File.Delete(strFileName_Lotus);
                                                        iIndex++;
                                                    }
                                                }
                                                catch
                                                {
                                                }
                                            }
                                            else if (iSavingType == 11)     //Exchange/Office365
                                            {
                                                // The size checks are wrapped so an unreadable file
                                                // doesn't stop the append.
                                                try
                                                {
                                                    // Size limits tighten on each pass: in the full pass
                                                    // a source file of 26214400 bytes or more is cut
                                                    // down, in the first retry 20971520 or more, later
                                                    // 15728640 or more. A source of 23068672 bytes is
                                                    // appended whole in pass one and, if queued,
                                                    // stripped in pass two.
                                                    if (iRound == 1)
                                                    {
                                                        FileInfo finfo = new FileInfo(strTreePath);

                                                        if (finfo.Length >= 26214400L)      //25MB in bytes
                                                        {
                                                            // TruncateMessage gets the MAPI copy and subject;
                                                            // both attachment lists are then cleared, and
                                                            // because mailMessage is m, the appended message has
                                                            // no attachments.
                                                            TruncateMessage(mapiMessage, mailMessage.Subject);

                                                            mailMessage.Attachments.Clear();
                                                            mapiMessage.Attachments.Clear();
                                                        }
                                                    }
                                                    else if (iRound == 2)
                                                    {
                                                        // The size measured is the source .msg file on disk,
                                                        // not the converted message.
                                                        FileInfo finfo = new FileInfo(strTreePath);

                                                        if (finfo.Length >= 20971520L)      //20MB in bytes
                                                        {
                                                            TruncateMessage(mapiMessage, mailMessage.Subject);

                                                            mailMessage.Attachments.Clear();
                                                            mapiMessage.Attachments.Clear();
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Third and later passes use the lowest limit.
                                                        FileInfo finfo = new FileInfo(strTreePath);

                                                        if (finfo.Length >= 15728640L)      //15MB in bytes
                                                        {
                                                            TruncateMessage(mapiMessage, mailMessage.Subject);

                                                            mailMessage.Attachments.Clear();
                                                            mapiMessage.Attachments.Clear();
                                                        }
                                                    }
                                                }
                                                catch { }   //some files fail test, would cause thread freeze otherwise

                                                try
                                                {
                                                    // Calendar and contact classes, tested by prefix,
                                                    // are converted back to a MailMessage as TNEF before
                                                    // appending; && binds tighter than ||, so each side
                                                    // has its own null test.
                                                    if (mapiMessage.MessageClass != null && mapiMessage.MessageClass.IndexOf(LocalizedStrings.strCalendar, 0) == 0
                                                        || mapiMessage.MessageClass != null && mapiMessage.MessageClass.IndexOf(LocalizedStrings.strContact, 0) == 0)
                                                    {
                                                        // ConvertAsTnef keeps the MAPI properties of these
                                                        // items in the converted message.
                                                        MailConversionOptions mailConversionOptions = new MailConversionOptions();
                                                        mailConversionOptions.ConvertAsTnef = true;

                                                        // The converted copy, not m, is appended for these
                                                        // classes.
                                                        MailMessage mailMessage2 = mapiMessage.ToMailMessage(mailConversionOptions);

                                                        try
                                                        {
                                                            // UTF-8 body and subject encodings for the converted
                                                            // copy; failures are ignored.
                                                            mailMessage2.BodyEncoding = System.Text.Encoding.UTF8;
                                                            mailMessage2.SubjectEncoding = System.Text.Encoding.UTF8;
                                                        }
                                                        catch { }

                                                        // Client.AppendMessage returns the new item's URI,
                                                        // used to mark it read.
                                                        string strMessageUri = Client.AppendMessage(parentForFolder.Uri, mailMessage2);
                                                        try
                                                        {
                                                            // A failure to set the read flag is ignored and the
                                                            // append still counts.
                                                            Client.SetReadFlag(strMessageUri, true);
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        iIndex++;

                                                        // In a retry pass a success removes this file's
                                                        // entry, which can end the pass early.
                                                        if (bRepeater_IsRepeating == true)
                                                        {
                                                            //Remove repetition
                                                            intArrayIndex_Repeated.RemoveAt(intCurrentRepeatedIndex);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Ordinary messages are appended as loaded, after
                                                        // any truncation.
                                                        string strMessageUri = Client.AppendMessage(parentForFolder.Uri, m);
                                                        try
                                                        {
                                                            Client.SetReadFlag(strMessageUri, true);
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        iIndex++;

                                                        if (bRepeater_IsRepeating == true)
                                                        {
                                                            //Remove repetition
                                                            intArrayIndex_Repeated.RemoveAt(intCurrentRepeatedIndex);
                                                        }
                                                    }
                                                }
                                                catch (Exception Ex)
                                                {
                                                    // Failure handling: a communication failure, or an
                                                    // invalid-format failure with output 31, sends the
                                                    // message through RequeueForSmallerMessage with the
                                                    // shared requeue state; any other failure waits five
                                                    // seconds. Both paths then retry the append once
                                                    // right away.
                                                    bool bLarge = false;
                                                    bool bRequeue;

                                                    // The failure kind is recognised only by searching
                                                    // the exception message for localized text.
                                                    if (Ex.Message.IndexOf(LocalizedStrings.strExc_Google_FailCommunication, 0) == -1)
                                                    {
                                                        bRequeue = Ex.Message.IndexOf(LocalizedStrings.strExc_Google_InvalidMailFileFormat, 0) != -1 && selectedOutputIndex == 31;
                                                    }
                                                    else
                                                        bRequeue = true;

                                                    if (bRequeue)
                                                    {
                                                        bLarge = true;
                                                        // parentForFolder is passed by ref, so a folder
                                                        // replaced by RequeueForSmallerMessage is used for
                                                        // the retry and for later messages in this call.
                                                        RequeueForSmallerMessage(iSavingType, intRequeue_Index_Global, ref parentForFolder, requeue_GmailService_Global, requeue_ImapClient_Global, requeue_ChilkatImap_Global, requeue_MailBeeImap_Global, requeue_MailMessage_Global, requeue_MapiMessage_Global, requeue_FolderPath_Global, requeue_TreePath_Global);
                                                    }
                                                    else
                                                    {
                                                        bLarge = true;
                                                        // Blocks this thread for five seconds before the
                                                        // retry.
                                                        Thread.Sleep(5000);
                                                    }

                                                    // bLarge is true on both paths, so the immediate
                                                    // retry always runs.
                                                    if (bLarge == true)     //If true, prior attempt failed, therefore try again
                                                    {
                                                        try
                                                        {
                                                            // The retry repeats the class test and conversion of
                                                            // the first attempt.
                                                            if (mapiMessage.MessageClass != null && mapiMessage.MessageClass.IndexOf(LocalizedStrings.strCalendar, 0) == 0
                                                                || mapiMessage.MessageClass != null && mapiMessage.MessageClass.IndexOf(LocalizedStrings.strContact, 0) == 0)
                                                            {
                                                                MailConversionOptions mailConversionOptions = new MailConversionOptions();
                                                                mailConversionOptions.ConvertAsTnef = true;

                                                                MailMessage mailMessage2 = mapiMessage.ToMailMessage(mailConversionOptions);

                                                                try
                                                                {
                                                                    mailMessage2.BodyEncoding = System.Text.Encoding.UTF8;
                                                                    mailMessage2.SubjectEncoding = System.Text.Encoding.UTF8;
                                                                }
                                                                catch { }

                                                                string strMessageUri = Client.AppendMessage(parentForFolder.Uri, mailMessage2);
                                                                // bLarge goes false only after AppendMessage
                                                                // returns, so it still reads true when the retry
                                                                // throws.
                                                                bLarge = false;
                                                                try
                                                                {
                                                                    Client.SetReadFlag(strMessageUri, true);
                                                                }
                                                                catch
                                                                {
                                                                }
                                                                iIndex++;
                                                            }
                                                            else
                                                            {
                                                                string strMessageUri = Client.AppendMessage(parentForFolder.Uri, m);
                                                                // Same flag reset for ordinary messages.
                                                                bLarge = false;
                                                                try
                                                                {
                                                                    Client.SetReadFlag(strMessageUri, true);
                                                                }
                                                                catch
                                                                {
                                                                }
                                                                iIndex++;
                                                            }
                                                        }
                                                        catch
                                                        {
                                                        }

                                                        // A file failing its immediate retry in the full
                                                        // pass is queued for the next pass; in a retry pass
                                                        // the entry simply stays, so it is tried again until
                                                        // pass seven ends.
                                                        if (bLarge == true)
                                                        {
                                                            if (bRepeater_IsRepeating == false)
                                                            {
                                                                // The fileEntries index is queued, not the path.
                                                                intArrayIndex_Repeated.Add(iIndex2);
                                                                bLarge = false;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            else if (iSavingType == 12)     //MBOX with quoted From lines
                                            {
                                                // Body text containing strBody_FromLine is rewritten
                                                // with strBody_FromLine_Quoted before writing;
                                                // String.Replace changes every occurrence.
                                                string strBody = m.Body;
                                                // A null body makes this throw and the file is
                                                // logged as failed.
                                                if (strBody.IndexOf(LocalizedStrings.strBody_FromLine, 0) != -1)
                                                {
                                                    strBody = strBody.Replace(LocalizedStrings.strBody_FromLine, LocalizedStrings.strBody_FromLine_Quoted);
                                                    m.Body = strBody;
                                                }
                                                // This branch expects this.mboxWriter to be open
                                                // already; the setup at the start of the method
                                                // opens it only for iSavingType 4.
                                                this.mboxWriter.WriteMessage(m);
                                                iIndex++;
                                            }
                                            else if (iSavingType == 13)     //OPIM
                                            {
                                                // Each message gets its own file named
                                                // strMailbox_Opim + num + strExt_Opim inside
                                                // folderPath.
                                                string strOpimFilePath = folderPath + LocalizedStrings.strSegmentPathSeparator + LocalizedStrings.strMailbox_Opim + num.ToString() + LocalizedStrings.strExt_Opim;
                                                // SaveOpimMessage writes the file from both the MIME
                                                // and MAPI forms.
                                                SaveOpimMessage(m, mapiMessage, strOpimFilePath, folderPath);
                                                iIndex++;
                                            }
                                            else if (iSavingType == OutputFormat.Journal)     //EML with size in the name
                                            {
                                                // Journal: the message is saved as a temporary EML
                                                // in tempFolder so its byte size is known before
                                                // naming the final file.
                                                string strEmlTempPath = tempFolder;
                                                // Named by num plus strUnderscore and
                                                // strExt_EML_Temp, so messages don't share a
                                                // temporary.
                                                strEmlTempPath = strEmlTempPath + num.ToString() + LocalizedStrings.strUnderscore + LocalizedStrings.strExt_EML_Temp;
                                                if (File.Exists(strEmlTempPath))
                                                    File.Delete(strEmlTempPath);
                                                // A stale temporary was deleted first so the size is
                                                // this message's.
                                                m.Save(strEmlTempPath, SaveOptions.DefaultEml);

                                                if (File.Exists(strEmlTempPath))
                                                {
                                                    // The EML size in bytes goes into the final name.
                                                    long lngFileSize = new FileInfo(strEmlTempPath).Length;
                                                    string strSourceName = string.Empty;
                                                    // The source base name is the last backslash segment
                                                    // without its extension: "...\In\abc.msg" gives
                                                    // "abc". A path with no backslash leaves it empty.
                                                    int iPos = strTreePath.LastIndexOf('\\');
                                                    if (iPos != -1)
                                                    {
                                                        strSourceName = strTreePath.Substring(iPos + 1);
                                                        iPos = strSourceName.ToString().LastIndexOf('.');
                                                        if (iPos != -1)
                                                            strSourceName = strSourceName.ToString().Substring(0, iPos);
                                                    }

                                                    string strFileSave = string.Empty;
                                                    string strFullPath_Save = string.Empty;
                                                    // The GetFileName base sits between num and the
                                                    // source name.
                                                    strFileSave = GetFileName(mapiMessage, m, num, strTreePath);

                                                    // Name layout: num, strPathSeparator_Alternate, the
                                                    // GetFileName result, strPathSeparator_Alternate,
                                                    // the source base name, strSizeSeparator, the byte
                                                    // size, strExt_SizedEml.
                                                    strFullPath_Save = folderPath + LocalizedStrings.strSegmentPathSeparator + num.ToString() + LocalizedStrings.strPathSeparator_Alternate + strFileSave + LocalizedStrings.strPathSeparator_Alternate + strSourceName + LocalizedStrings.strSizeSeparator + lngFileSize.ToString() + LocalizedStrings.strExt_SizedEml;

                                                    // The collision branch builds the same text again.
                                                    if (File.Exists(strFullPath_Save))
                                                    {
                                                        strFullPath_Save = string.Empty;
                                                        strFullPath_Save = folderPath + LocalizedStrings.strSegmentPathSeparator + num.ToString() + LocalizedStrings.strPathSeparator_Alternate + strFileSave + LocalizedStrings.strPathSeparator_Alternate + strSourceName + LocalizedStrings.strSizeSeparator + lngFileSize.ToString() + LocalizedStrings.strExt_SizedEml;
                                                    }

                                                    try
                                                    {
                                                        using (System.IO.File.Create(strFullPath_Save))
                                                        {
                                                            System.IO.File.Create(strFullPath_Save).Close();
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    if (File.Exists(strFullPath_Save))
                                                    {
                                                        File.Delete(strFullPath_Save);
                                                    }
                                                    else
                                                    {
                                                        // If the probe fails, the name shrinks to num,
                                                        // strSizeSeparator and the size.
                                                        strFullPath_Save = folderPath + LocalizedStrings.strSegmentPathSeparator + num.ToString() + LocalizedStrings.strSizeSeparator + lngFileSize.ToString() + LocalizedStrings.strExt_SizedEml;
                                                    }

                                                    // The temporary is copied with overwrite to the
                                                    // final name and then deleted.
                                                    File.Copy(strEmlTempPath, strFullPath_Save, true);
                                                    File.Delete(strEmlTempPath);
                                                    iIndex++;
                                                }
                                            }
                                            else if (iSavingType == 18)     //vCard
                                            {
                                                // vCard export; the file path is only set for
                                                // contact items.
                                                string strVcfFilePath = string.Empty;
                                                // Only messages whose class equals strIPM_Contact
                                                // exactly are exported; other items produce no file
                                                // and aren't counted.
                                                if (mapiMessage.MessageClass == LocalizedStrings.strIPM_Contact)
                                                {
                                                    try
                                                    {
                                                        // Each contact first gets its own file named
                                                        // strContact_Prefix + num.
                                                        strVcfFilePath = folderPath + LocalizedStrings.strSegmentPathSeparator + LocalizedStrings.strContact_Prefix + num.ToString() + LocalizedStrings.strExt_VCF;
                                                        string strVcfCombinedPath = string.Empty;
                                                        // With checkBox_SingleVcf, each contact is still
                                                        // saved to its own file first, then appended to the
                                                        // combined file named strContacts_AllFileName, and
                                                        // the single file deleted.
                                                        if (checkBox_SingleVcf.Checked)
                                                        {
                                                            strVcfCombinedPath = folderPath + LocalizedStrings.strSegmentPathSeparator + LocalizedStrings.strContacts_AllFileName + LocalizedStrings.strExt_VCF;
                                                        }
                                                        else
                                                        {
                                                            strVcfFilePath = folderPath + LocalizedStrings.strSegmentPathSeparator + LocalizedStrings.strContact_Prefix + num.ToString() + LocalizedStrings.strExt_VCF;
                                                        }

                                                        // ToMapiMessageItem returns the contact view of the
                                                        // MAPI copy; the cast throws for other item types
                                                        // and the failure is logged.
                                                        MapiContact mapiContact = (MapiContact)mapiMessage.ToMapiMessageItem();
                                                        if (mapiContact != null)
                                                        {
                                                            // Saved as vCard to the per-contact path.
                                                            mapiContact.Save(strVcfFilePath, ContactSaveFormat.VCard);
                                                            try
                                                            {
                                                                // The card is read back as UTF-8 text for appending.
                                                                byte[] binData_Vcf = File.ReadAllBytes(strVcfFilePath);
                                                                string strVcf = System.Text.Encoding.UTF8.GetString(binData_Vcf);
                                                                // Every strVcf_Find in the card text is replaced by
                                                                // strVcf_Replace.
                                                                strVcf = strVcf.Replace(LocalizedStrings.strVcf_Find, LocalizedStrings.strVcf_Replace);
                                                                // strTableBeginningFinal separates cards, so only
                                                                // cards after the first one get it in front.
                                                                if (File.Exists(strVcfCombinedPath))
                                                                    File.AppendAllText(strVcfCombinedPath, LocalizedStrings.strTableBeginningFinal);
                                                                // When checkBox_SingleVcf is unchecked,
                                                                // strVcfCombinedPath stays empty, so
                                                                // File.AppendAllText throws, the catch moves on, and
                                                                // the per-contact file remains as the output.
                                                                File.AppendAllText(strVcfCombinedPath, strVcf);
                                                                // Deleted only after a successful append, so the
                                                                // combined file is the single output.
                                                                File.Delete(strVcfFilePath);
                                                            }
                                                            catch
                                                            {
                                                            }
                                                        }
                                                        // Counted once the contact branch ran, even when the
                                                        // cast gave no contact.
                                                        iIndex++;
                                                    }
                                                    catch
                                                    {
                                                        // The source path is logged with strLogFailed.
                                                        LogText(LocalizedStrings.strLogFailed + strTreePath);
                                                    }
                                                }
                                            }
                                            else if (iSavingType == 19)     //CSV
                                            {
                                                // CSV: contacts and other items go to two files in
                                                // folderPath; a missing file is created with the
                                                // matching header first.
                                                try
                                                {
                                                    string strCsvFilePath = string.Empty;
                                                    // The class test decides both the file and the
                                                    // record format.
                                                    if (mapiMessage.MessageClass == LocalizedStrings.strIPM_Contact)
                                                    {
                                                        strCsvFilePath = folderPath + LocalizedStrings.strSegmentPathSeparator + LocalizedStrings.strContacts_AllFileName + LocalizedStrings.strExt_CSV;
                                                    }
                                                    else
                                                    {
                                                        strCsvFilePath = folderPath + LocalizedStrings.strSegmentPathSeparator + LocalizedStrings.strMessages_FileName + LocalizedStrings.strExt_CSV;
                                                    }

                                                    // The header is written only when the file doesn't
                                                    // exist yet.
                                                    if (!File.Exists(strCsvFilePath))
                                                    {
                                                        if (mapiMessage.MessageClass == LocalizedStrings.strIPM_Contact)
                                                        {
                                                            // File.WriteAllText without an encoding writes UTF-8
                                                            // without a byte-order mark.
                                                            File.WriteAllText(strCsvFilePath, LocalizedStrings.strCsvHeader_Contacts);
                                                        }
                                                        else
                                                        {
                                                            // Encoding.UTF8 writes a byte-order mark before the
                                                            // messages header.
                                                            File.WriteAllText(strCsvFilePath, LocalizedStrings.strCsvHeader_Messages, System.Text.Encoding.UTF8);
                                                        }
                                                    }

                                                    // Contacts become one CSV line each through
                                                    // GetContactCsvLine.
                                                    if (mapiMessage.MessageClass == LocalizedStrings.strIPM_Contact)
                                                    {
                                                        // The cast to MapiContact throws for non-contacts;
                                                        // only contacts reach it.
                                                        MapiContact mapiContact = (MapiContact)mapiMessage.ToMapiMessageItem();
                                                        if (mapiContact != null)
                                                        {
                                                            string strCsvLine = string.Empty;
                                                            strCsvLine = GetContactCsvLine(mapiContact);
                                                            // Each record is preceded by strTableBeginningFinal,
                                                            // which also separates the header from the first
                                                            // record.
                                                            File.AppendAllText(strCsvFilePath, LocalizedStrings.strTableBeginningFinal);
                                                            File.AppendAllText(strCsvFilePath, strCsvLine);
                                                            iIndex++;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        string strCsvLine = string.Empty;
                                                        // Non-contact items become one line through
                                                        // ExtractEmail, given folderPath as well.
                                                        strCsvLine = ExtractEmail(mapiMessage, m, folderPath);
                                                        File.AppendAllText(strCsvFilePath, LocalizedStrings.strTableBeginningFinal);
                                                        File.AppendAllText(strCsvFilePath, strCsvLine);
                                                        iIndex++;
                                                    }
                                                }
                                                catch
                                                {
                                                    LogText(LocalizedStrings.strLogFailed + strTreePath);
                                                }
                                            }
                                            else if (iSavingType == 20)     //Text
                                            {
                                                // Text: the same HTML pipeline as DOC, with
                                                // attachments saved to the strHTMLFilePath folder,
                                                // and Aspose.Words saving the page as plain text.
                                                string strHtmlFinalPath = folderPath + LocalizedStrings.strMailbox_Image + num.ToString() + LocalizedStrings.strExt_EML;
                                                try { m.BodyEncoding = System.Text.Encoding.UTF8; }
                                                catch { }

                                                try
                                                {
                                                    // Temporary HTML in folderPath, named with
                                                    // strMailbox_Image and num.
                                                    string strHtmlPath = folderPath + LocalizedStrings.strMailbox_Image + num.ToString() + LocalizedStrings.strExt_HTML;
                                                    m.Save(strHtmlPath, SaveOptions.DefaultHtml);

                                                    if (File.Exists(strHtmlFinalPath))
                                                        File.Delete(strHtmlFinalPath);

                                                    byte[] binData_Html = File.ReadAllBytes(strHtmlPath);

                                                    MapiMessage mapiMessageOnFile = MapiMessage.FromMailMessage(m, MapiConversionOptions.UnicodeFormat);

                                                    string strAttachmentsList = string.Empty;
                                                    foreach (MapiAttachment mapiAttachment in mapiMessageOnFile.Attachments)
                                                    {
                                                        try
                                                        {
                                                            string strFilename = string.Empty;

                                                            if (mapiAttachment.LongFileName != null)
                                                                strFilename = mapiAttachment.LongFileName;
                                                            else if (mapiAttachment.DisplayName != null)
                                                                strFilename = mapiAttachment.DisplayName;
                                                            else if (mapiAttachment.FileName != null)
                                                                strFilename = mapiAttachment.FileName;

                                                            // Directory parts are stripped before the attachment
                                                            // is saved.
                                                            strFilename = Path.GetFileName(strFilename);

                                                            // Shares the attachment folder with the DOC output.
                                                            string strAttachmentFolder = folderPath + LocalizedStrings.strHTMLFilePath;

                                                            if (!Directory.Exists(strAttachmentFolder))
                                                            {
                                                                Directory.CreateDirectory(strAttachmentFolder);
                                                            }

                                                            string strAttachmentSaveFullFileName = strAttachmentFolder + LocalizedStrings.strSegmentPathSeparator + strFilename;

                                                            // A name already present gets num and strUnderscore
                                                            // in front.
                                                            if (File.Exists(strAttachmentSaveFullFileName))
                                                            {
                                                                strFilename = num.ToString() + LocalizedStrings.strUnderscore + strFilename;
                                                                strAttachmentSaveFullFileName = strAttachmentFolder + LocalizedStrings.strSegmentPathSeparator + strFilename;
                                                            }

                                                            mapiAttachment.Save(strAttachmentSaveFullFileName);

                                                            if (strFilename.Length > 0)
                                                            {
                                                                strAttachmentsList = strAttachmentsList + strFilename;
                                                                strAttachmentsList = strAttachmentsList + LocalizedStrings.strAttachmentDelimiter;
                                                            }
                                                        }
                                                        catch
                                                        {
                                                        }
                                                    }

                                                    string strFinalHtmlCode = string.Empty;
                                                    string strSubjectHTML_insert = string.Empty;

                                                    try
                                                    {
                                                        strSubjectHTML_insert = LocalizedStrings.strMailed;
                                                    }
                                                    catch { }

                                                    // Header starts with strDateBegin_Word, as in DOC.
                                                    strFinalHtmlCode = LocalizedStrings.strDateBegin_Word + strSubjectHTML_insert + LocalizedStrings.strDateFinish;

                                                    try
                                                    {
                                                        if (mapiMessage.DeliveryTime.ToString().Length > 0)
                                                        {
                                                            strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strLine + mapiMessage.DeliveryTime.ToString() + LocalizedStrings.strLineEnd;
                                                        }
                                                        else if (m.Date.ToString().Length > 0)
                                                        {
                                                            strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strLine + m.Date.ToString() + LocalizedStrings.strLineEnd;
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    try
                                                    {
                                                        if (((m.From).ToString()).Length > 0)
                                                        {
                                                            string strMsg = ((m.From).ToString());
                                                            strMsg = strMsg.Replace(LocalizedStrings.strLessThan, "");
                                                            strMsg = strMsg.Replace(LocalizedStrings.strGreaterThan, "");
                                                            strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strFrom + strMsg + LocalizedStrings.strLineEnd;
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    try
                                                    {
                                                        if (((m.To).ToString()).Length > 0)
                                                        {
                                                            string strMsg = ((m.To).ToString());
                                                            strMsg = strMsg.Replace(LocalizedStrings.strLessThan, "");
                                                            strMsg = strMsg.Replace(LocalizedStrings.strGreaterThan, "");
                                                            strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strTo + strMsg + LocalizedStrings.strLineEnd;
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    try
                                                    {
                                                        if (m.CC.Count > 0)
                                                        {
                                                            string strMsg = (m.CC).ToString();
                                                            strMsg = strMsg.Replace(LocalizedStrings.strLessThan, "");
                                                            strMsg = strMsg.Replace(LocalizedStrings.strGreaterThan, "");
                                                            strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strCC + strMsg + LocalizedStrings.strLineEnd;
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    try
                                                    {
                                                        if (m.Bcc.Count > 0)
                                                        {
                                                            string strMsg = (m.Bcc).ToString();
                                                            strMsg = strMsg.Replace(LocalizedStrings.strLessThan, "");
                                                            strMsg = strMsg.Replace(LocalizedStrings.strGreaterThan, "");
                                                            strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strBcc + strMsg + LocalizedStrings.strLineEnd;
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    try
                                                    {
                                                        if (m.Subject.ToString().Length > 0)
                                                        {
                                                            strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strSubject + m.Subject.ToString() + LocalizedStrings.strLineEnd;
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    if (strAttachmentsList.Length > 0)
                                                    {
                                                        strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strAttachments + strAttachmentsList.ToString() + LocalizedStrings.strLineEnd;
                                                    }

                                                    strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strTableBeginningFinal;
                                                    strFinalHtmlCode = strFinalHtmlCode + System.Text.Encoding.UTF8.GetString(binData_Html);
                                                    strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strHTMLFileTail;

                                                    // The wrapped page replaces the temporary HTML
                                                    // before conversion.
                                                    System.IO.File.WriteAllBytes(strHtmlPath, System.Text.Encoding.UTF8.GetBytes(strFinalHtmlCode));

                                                    string strFilenameFormed = string.Empty;
                                                    string strMessageFilePath = string.Empty;

                                                    strFilenameFormed = GetFileName(mapiMessage, m, num, strTreePath);

                                                    // The text file name follows the shared collision
                                                    // and probe handling.
                                                    strMessageFilePath = folderPath + LocalizedStrings.strSegmentPathSeparator + strFilenameFormed + LocalizedStrings.strExt_TXT;

                                                    if (File.Exists(strMessageFilePath))
                                                    {
                                                        strMessageFilePath = string.Empty;
                                                        strMessageFilePath = folderPath + LocalizedStrings.strSegmentPathSeparator + strFilenameFormed + LocalizedStrings.strUnderscore + num.ToString() + LocalizedStrings.strExt_TXT;
                                                    }

                                                    try
                                                    {
                                                        using (System.IO.File.Create(strMessageFilePath))
                                                        {
                                                            System.IO.File.Create(strMessageFilePath).Close();
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    if (File.Exists(strMessageFilePath))
                                                    {
                                                        File.Delete(strMessageFilePath);
                                                    }
                                                    else
                                                    {
                                                        strMessageFilePath = folderPath + LocalizedStrings.strSegmentPathSeparator + num.ToString() + LocalizedStrings.strExt_RTF;
                                                    }

                                                    // Aspose.Words reads the wrapped HTML.
                                                    Aspose.Words.Document wordDocument = new Aspose.Words.Document(strHtmlPath);
                                                    // SaveFormat.Text writes only the document's text.
                                                    wordDocument.Save(strMessageFilePath, Aspose.Words.SaveFormat.Text);

                                                    if (File.Exists(strHtmlPath))
                                                        File.Delete(strHtmlPath);

                                                    iIndex++;
                                                }
                                                catch
                                                {
                                                }
                                            }
                                            else if (iSavingType == 21)     //Gmail and IMAP
                                            {
                                                // Gmail import: the message is saved as EML in
                                                // tempFolder, encoded for the API's raw field, and
                                                // imported with the label id found during the walk.
                                                if ((selectedOutputIndex == 14 || selectedOutputIndex == 34) && saveToGmailCheckBox.Checked)
                                                {
                                                    bool bUpload_Allowed = false;
                                                    // The temporary EML lives in tempFolder, named by
                                                    // strSegmentPathSeparator_Database and num.
                                                    string strUploadFilePath = tempFolder;
                                                    // Stays empty when the saved file has no bytes.
                                                    string strRaw_Base64 = string.Empty;

                                                    try
                                                    {
                                                        if (selectedOutputIndex == 14 || selectedOutputIndex == 34)
                                                        {
                                                            // Saved as MIME text for upload.
                                                            strUploadFilePath = strUploadFilePath + LocalizedStrings.strSegmentPathSeparator_Database + num.ToString() + LocalizedStrings.strExt_EML;
                                                            m.Save(strUploadFilePath, SaveOptions.DefaultEml);

                                                            // The whole file is read into memory for encoding.
                                                            byte[] binData_Eml = File.ReadAllBytes(strUploadFilePath);
                                                            if (binData_Eml.Length != 0)
                                                            {
                                                                // The raw field takes base64url, so '+' becomes '-'
                                                                // and '/' becomes '_'; "a+b/" turns into "a-b_".
                                                                // Padding is left as is.
                                                                strRaw_Base64 = System.Convert.ToBase64String(binData_Eml).Replace('+', '-').Replace('/', '_');
                                                            }

                                                            // The size of the saved EML decides the gate.
                                                            FileInfo finfo = new FileInfo(strUploadFilePath);
                                                            // Messages of 26214400 bytes or more are not
                                                            // uploaded and not counted.
                                                            if (finfo.Length < 26214400L)      //25MB in bytes
                                                                bUpload_Allowed = true;
                                                        }
                                                        else
                                                        {
                                                            bUpload_Allowed = true;
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    // Only messages under the size gate are imported.
                                                    if (bUpload_Allowed)
                                                    {
                                                        try
                                                        {
                                                            // A new Gmail message carries only the label and the
                                                            // raw text.
                                                            Google.Apis.Gmail.v1.Data.Message gmailMessage = new Google.Apis.Gmail.v1.Data.Message();
                                                            // One label, the id fixed during the walk.
                                                            gmailMessage.LabelIds = new string[] { strGoogle_UserEmailAddress_Category };
                                                            gmailMessage.Raw = strRaw_Base64;

                                                            // Users.Messages.Import with the user id taken from
                                                            // listRequest.
                                                            var importRequest = gmailService.Users.Messages.Import(gmailMessage, listRequest.UserId);
                                                            importRequest.Execute();
                                                            iIndex++;
                                                        }
                                                        catch (Exception ex)
                                                        {
                                                            // A failed import is logged with the source path and
                                                            // not counted.
                                                            LogFailure(strTreePath, ex);
                                                        }
                                                    }

                                                    // The temporary EML is removed whether or not the
                                                    // import ran.
                                                    try
                                                    {
                                                        File.Delete(strUploadFilePath);
                                                    }
                                                    catch
                                                    {
                                                    }
                                                }
                                                else if (imapCheckBox.Checked)
                                                {
                                                    // Chilkat upload: the EML temp file is loaded into a
                                                    // Chilkat.Email and appended to folderPath; the loop
                                                    // repeats only after the user picks Retry.
                                                    bool bUpload_Allowed = false;
                                                    string strUploadFilePath = string.Empty;

                                                    // Saving and measuring are wrapped; a failure leaves
                                                    // the upload disallowed.
                                                    try
                                                    {
                                                        strUploadFilePath = tempFolder;
                                                        strUploadFilePath = strUploadFilePath + LocalizedStrings.strSegmentPathSeparator_Database + num.ToString() + LocalizedStrings.strExt_EML;
                                                        // Saved as MIME text for Chilkat to load.
                                                        m.Save(strUploadFilePath, SaveOptions.DefaultEml);

                                                        FileInfo finfo = new FileInfo(strUploadFilePath);
                                                        // Only files under 26214400 bytes are sent.
                                                        if (finfo.Length < 26214400L)      //25MB in bytes
                                                            bUpload_Allowed = true;
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    // Loops until an append succeeds or the user chooses
                                                    // Abort or Ignore.
                                                    while (true)
                                                    {
                                                        // Starts true for every attempt; only a refused
                                                        // append or an exception makes it false.
                                                        bool bAppended = true;
                                                        try
                                                        {
                                                            // When the size gate fails, or LoadEml returns
                                                            // false, bAppended keeps its initial true, so the
                                                            // loop takes the success exit without appending.
                                                            if (bUpload_Allowed)
                                                            {
                                                                Chilkat.Email chilkatEmail = new Chilkat.Email();
                                                                // LoadEml returns false when the file can't be
                                                                // parsed.
                                                                if (chilkatEmail.LoadEml(strUploadFilePath))
                                                                {
                                                                    // AppendMail reports refusal through its return
                                                                    // value.
                                                                    bAppended = clientImapTargetChilkat.AppendMail(folderPath, chilkatEmail);
                                                                }
                                                            }

                                                            // The success exit counts the message and removes
                                                            // the temporary file.
                                                            if (bAppended)
                                                            {
                                                                iIndex++;
                                                                File.Delete(strUploadFilePath);
                                                                break;
                                                            }
                                                        }
                                                        catch
                                                        {
                                                            bAppended = false;
                                                        }

                                                        // Abort sets isCancelled and leaves; Retry
                                                        // reconnects with the stored server and credentials
                                                        // and loops to append again; Ignore deletes the temp
                                                        // file and moves on.
                                                        if (!bAppended)
                                                        {
                                                            string strMessage2 = LocalizedStrings.strTryAgainMessage;
                                                            MessageBoxButtons buttons = MessageBoxButtons.AbortRetryIgnore;
                                                            // A top-most dialog blocks this thread until the
                                                            // user answers.
                                                            DialogResult result = MainWindow.TopMostMessageBox.Show(strMessage2, windowTitle, buttons);

                                                            // isCancelled also stops the file loop at the next
                                                            // file.
                                                            if (result == DialogResult.Abort)
                                                            {
                                                                isCancelled = true;
                                                                break;
                                                            }

                                                            // After Retry the loop tries the same file again.
                                                            if (result == DialogResult.Retry)
                                                            {
                                                                try
                                                                {
                                                                    clientImapTargetChilkat.Disconnect();
                                                                }
                                                                catch
                                                                {
                                                                }

                                                                try
                                                                {
                                                                    // Reconnects with the stored server; Login runs only
                                                                    // when Connect succeeded.
                                                                    bool bConnected = clientImapTargetChilkat.Connect(imapServer);
                                                                    if (bConnected)
                                                                    {
                                                                        clientImapTargetChilkat.Login(imapUser, imapPassword);
                                                                    }
                                                                }
                                                                catch
                                                                {
                                                                }
                                                            }
                                                            else
                                                            {
                                                                // Ignore leaves the message uncounted.
                                                                File.Delete(strUploadFilePath);
                                                                break;
                                                            }
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // Type 0 appends with the Aspose ImapClient, others
                                                    // with MailBee.
                                                    if (m_destination_mail_server_type == 0)
                                                    {
                                                        // Aspose ImapClient path: the size is measured by
                                                        // saving a temporary .msg, which is deleted at once;
                                                        // the message itself is appended from m.
                                                        bool bUpload_Allowed = false;

                                                        try
                                                        {
                                                            // The measurement file uses the lowercase .msg
                                                            // extension constant.
                                                            string strUploadFilePath = tempFolder;
                                                            strUploadFilePath = strUploadFilePath + LocalizedStrings.strSegmentPathSeparator_Database + num.ToString() + LocalizedStrings.strExt_MSG_Dot_LowerCase;
                                                            // Unicode MSG is the format measured.
                                                            m.Save(strUploadFilePath, SaveOptions.DefaultMsgUnicode);

                                                            FileInfo finfo = new FileInfo(strUploadFilePath);
                                                            // Under 26214400 bytes allows the append.
                                                            if (finfo.Length < 26214400L)      //25MB in bytes
                                                                bUpload_Allowed = true;

                                                            // The measurement file is removed immediately after
                                                            // its size is read.
                                                            File.Delete(strUploadFilePath);
                                                        }
                                                        catch
                                                        {
                                                        }

                                                        // Loops until an append succeeds, the size gate
                                                        // fails or the user stops retrying.
                                                        while (true)
                                                        {
                                                            try
                                                            {
                                                                if (bUpload_Allowed)
                                                                {
                                                                    // A message over the size gate is neither appended
                                                                    // nor counted, and the loop ends.
                                                                    clientImapTarget.AppendMessage(folderPath, m);
                                                                    iIndex++;
                                                                }
                                                                // Leaves after a successful append or a skipped one.
                                                                break;
                                                            }
                                                            catch (Exception)
                                                            {
                                                                string strMessage2 = LocalizedStrings.strTryAgainMessage;
                                                                MessageBoxButtons buttons = MessageBoxButtons.AbortRetryIgnore;
                                                                // Any append exception opens the Abort, Retry,
                                                                // Ignore dialog.
                                                                DialogResult result = MainWindow.TopMostMessageBox.Show(strMessage2, windowTitle, buttons);

                                                                if (result == DialogResult.Abort)
                                                                {
                                                                    isCancelled = true;
                                                                    break;
                                                                }

                                                                // Retry disposes the client and builds a new one
                                                                // with the same server, port and credentials and
                                                                // automatic security, then reselects folderPath; the
                                                                // new client replaces only this call's copy.
                                                                if (result == DialogResult.Retry)
                                                                {
                                                                    try
                                                                    {
                                                                        // Dispose errors are ignored since a new client
                                                                        // follows.
                                                                        clientImapTarget.Dispose();
                                                                    }
                                                                    catch
                                                                    {
                                                                    }

                                                                    try
                                                                    {
                                                                        // Constructed from the stored connection settings.
                                                                        clientImapTarget = new ImapClient(imapServer, imapPort, imapUser, imapPassword);
                                                                        // SecurityOptions.Auto lets the client pick the
                                                                        // connection security.
                                                                        clientImapTarget.SecurityOptions = Aspose.Email.Clients.SecurityOptions.Auto;
                                                                        clientImapTarget.Timeout = 400000;
                                                                    }
                                                                    catch
                                                                    {
                                                                    }

                                                                    try
                                                                    {
                                                                        // Reselecting the folder prepares the new session;
                                                                        // failures are ignored.
                                                                        clientImapTarget.SelectFolder(folderPath);
                                                                    }
                                                                    catch
                                                                    {
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    // Ignore leaves the message uncounted.
                                                                    break;
                                                                }
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // MailBee upload: the EML is loaded into a MailBee
                                                        // message and uploaded to folderPath with the Seen
                                                        // flag and the message's own date.
                                                        bool bUpload_Allowed = false;
                                                        string strUploadFilePath = tempFolder;

                                                        try
                                                        {
                                                            // Named by strSegmentPathSeparator_Database and num
                                                            // in tempFolder.
                                                            strUploadFilePath = strUploadFilePath + LocalizedStrings.strSegmentPathSeparator_Database + num.ToString() + LocalizedStrings.strExt_EML;
                                                            m.Save(strUploadFilePath, SaveOptions.DefaultEml);

                                                            FileInfo finfo = new FileInfo(strUploadFilePath);
                                                            // Only files under 26214400 bytes are uploaded.
                                                            if (finfo.Length < 26214400L)      //25MB in bytes
                                                                bUpload_Allowed = true;
                                                        }
                                                        catch
                                                        {
                                                        }

                                                        // Loops until success, a secure-connection error or
                                                        // the user's choice ends it.
                                                        while (true)
                                                        {
                                                            // b_Result starts true, so it is false only after a
                                                            // refused upload or an exception.
                                                            bool b_Result = true;
                                                            try
                                                            {
                                                                if (bUpload_Allowed)
                                                                {
                                                                    // A new MailBee message per attempt.
                                                                    MailBee.Mime.MailMessage mailBeeMessage = new MailBee.Mime.MailMessage();
                                                                    // LoadMessage returns false for an unreadable file,
                                                                    // and no upload happens.
                                                                    if (mailBeeMessage.LoadMessage(strUploadFilePath))
                                                                    {
                                                                        // SystemFlagsToString turns the Seen flag into flag
                                                                        // text; the message's Date becomes the upload date.
                                                                        b_Result = clientImapTargetX.UploadMessage(mailBeeMessage, folderPath, MailBee.ImapMail.MessageFlagSet.SystemFlagsToString(MailBee.ImapMail.SystemMessageFlags.Seen), mailBeeMessage.Date);
                                                                    }
                                                                }

                                                                // The success exit counts the message.
                                                                if (b_Result)
                                                                {
                                                                    iIndex++;
                                                                    break;
                                                                }
                                                            }
                                                            catch (Exception exc_IMAP_X3)
                                                            {
                                                                b_Result = false;

                                                                // A secure-connection error triggers a reconnect, if
                                                                // the client is down, and then leaves the loop
                                                                // without retrying this message or asking the user.
                                                                if (exc_IMAP_X3.Message.IndexOf(LocalizedStrings.strExc_ConnectToSecurely, 0, System.StringComparison.OrdinalIgnoreCase) != -1)
                                                                {
                                                                    try
                                                                    {
                                                                        // An existing live session is left alone.
                                                                        if (!clientImapTargetX.IsConnected)
                                                                        {
                                                                            // The new instance replaces only this call's copy of
                                                                            // clientImapTargetX.
                                                                            clientImapTargetX = new MailBee.ImapMail.Imap();

                                                                            if (clientImapTargetX.Connect(imapServer, imapPort))
                                                                            {
                                                                                if (clientImapTargetX.Login(imapUser, imapPassword))
                                                                                {
                                                                                    clientImapTargetX.SelectFolder(folderPath);
                                                                                    try
                                                                                    {
                                                                                        // Logging is switched on per new session when
                                                                                        // bCkEnableLogging is set.
                                                                                        if (bCkEnableLogging)
                                                                                        {
                                                                                            clientImapTargetX.Log.Enabled = true;
                                                                                            clientImapTargetX.Log.Filename = reportFolder + LocalizedStrings.strExt_Log;
                                                                                            // The log goes to reportFolder + strExt_Log, with a
                                                                                            // maximum size of 5242880, that is 5 × 1024 × 1024.
                                                                                            clientImapTargetX.Log.MaxSize = 5242880;
                                                                                        }
                                                                                    }
                                                                                    catch
                                                                                    {
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                    catch
                                                                    {
                                                                    }
                                                                    // Ends the loop; the message is not counted.
                                                                    break;
                                                                }
                                                            }

                                                            // Abort cancels the run; Retry replaces the client
                                                            // with a fresh logged-in one and loops; Ignore
                                                            // reconnects only if the connection dropped and
                                                            // moves on.
                                                            if (!b_Result)
                                                            {
                                                                string strMessage2 = LocalizedStrings.strTryAgainMessage;
                                                                MessageBoxButtons buttons = MessageBoxButtons.AbortRetryIgnore;
                                                                DialogResult result = MainWindow.TopMostMessageBox.Show(strMessage2, windowTitle, buttons);

                                                                if (result == DialogResult.Abort)
                                                                {
                                                                    isCancelled = true;
                                                                    break;
                                                                }

                                                                // Retry disconnects the old session before replacing
                                                                // it.
                                                                if (result == DialogResult.Retry)
                                                                {
                                                                    try
                                                                    {
                                                                        clientImapTargetX.Disconnect();
                                                                    }
                                                                    catch
                                                                    {
                                                                    }

                                                                    try
                                                                    {
                                                                        // New session: connect, login, select folderPath.
                                                                        clientImapTargetX = new MailBee.ImapMail.Imap();

                                                                        if (clientImapTargetX.Connect(imapServer, imapPort))
                                                                        {
                                                                            if (clientImapTargetX.Login(imapUser, imapPassword))
                                                                            {
                                                                                clientImapTargetX.SelectFolder(folderPath);
                                                                                try
                                                                                {
                                                                                    if (bCkEnableLogging)
                                                                                    {
                                                                                        clientImapTargetX.Log.Enabled = true;
                                                                                        clientImapTargetX.Log.Filename = reportFolder + LocalizedStrings.strExt_Log;
                                                                                        clientImapTargetX.Log.MaxSize = 5242880;
                                                                                    }
                                                                                }
                                                                                catch
                                                                                {
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                    catch
                                                                    {
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    // Ignore: the client is restored only if it is no
                                                                    // longer connected.
                                                                    try
                                                                    {
                                                                        if (!clientImapTargetX.IsConnected)
                                                                        {
                                                                            clientImapTargetX = new MailBee.ImapMail.Imap();

                                                                            if (clientImapTargetX.Connect(imapServer, imapPort))
                                                                            {
                                                                                if (clientImapTargetX.Login(imapUser, imapPassword))
                                                                                {
                                                                                    clientImapTargetX.SelectFolder(folderPath);
                                                                                    try
                                                                                    {
                                                                                        if (bCkEnableLogging)
                                                                                        {
                                                                                            clientImapTargetX.Log.Enabled = true;
                                                                                            clientImapTargetX.Log.Filename = reportFolder + LocalizedStrings.strExt_Log;
                                                                                            clientImapTargetX.Log.MaxSize = 5242880;
                                                                                        }
                                                                                    }
                                                                                    catch
                                                                                    {
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                    catch
                                                                    {
                                                                    }
                                                                    // Ignore leaves the message uncounted.
                                                                    break;
                                                                }
                                                            }
                                                        }

                                                        // The EML temporary is deleted whatever the outcome.
                                                        try
                                                        {
                                                            System.IO.File.Delete(strUploadFilePath);
                                                        }
                                                        catch
                                                        {
                                                        }
                                                    }
                                                }
                                            }
                                            else if (iSavingType == OutputFormat.IO)     //MBOX file per folder
                                            {
                                                // Mbox per folder: each message is written to its
                                                // own temporary mbox in tempFolder, and that file's
                                                // lines are appended to the folder's file named
                                                // after the last segment of folderPath.
                                                try
                                                {
                                                    string strCurrentFolder2 = string.Empty;
                                                    // "C:\Out\Inbox" gives "Inbox"; a path without a
                                                    // backslash gives an empty name.
                                                    int iLastSeparator = folderPath.LastIndexOf('\\');
                                                    if (iLastSeparator != -1)
                                                    {
                                                        strCurrentFolder2 = folderPath.Substring(iLastSeparator + 1);
                                                    }

                                                    string strMbox_TempFile = tempFolder;
                                                    // The temporary is named with
                                                    // strPdfAttachmentSaveFilename and num.
                                                    strMbox_TempFile = strMbox_TempFile + LocalizedStrings.strPdfAttachmentSaveFilename + num.ToString() + LocalizedStrings.strExt_OPIM;

                                                    // A fresh writer per message is disposed at once,
                                                    // and the shared mboxWriter field is left null.
                                                    this.mboxWriter = new MboxrdStorageWriter(strMbox_TempFile, false);
                                                    this.mboxWriter.WriteMessage(m);
                                                    this.mboxWriter.Dispose();
                                                    this.mboxWriter = null;

                                                    // The target sits inside folderPath and is named
                                                    // after the folder.
                                                    string strMbox_FileName = folderPath + LocalizedStrings.strSegmentPathSeparator + strCurrentFolder2 + LocalizedStrings.strExt_OPIM;
                                                    FileStream fs = null;
                                                    StreamWriter writer = null;
                                                    // Create for a new file, Append for an existing one.
                                                    if (!File.Exists(strMbox_FileName))
                                                    {
                                                        fs = new FileStream(strMbox_FileName, FileMode.Create);
                                                        writer = new StreamWriter(fs);
                                                    }
                                                    else
                                                    {
                                                        // FileMode.Append opens at the end already.
                                                        fs = new FileStream(strMbox_FileName, FileMode.Append);
                                                        // The Seek keeps the position at the end of the
                                                        // existing file.
                                                        fs.Seek(0L, SeekOrigin.End);
                                                        writer = new StreamWriter(fs);
                                                    }

                                                    // The temporary is read line by line.
                                                    StreamReader reader = new StreamReader(strMbox_TempFile);
                                                    string strLine = string.Empty;
                                                    // ReadLine splits on "\r\n", "\n" or "\r", and each
                                                    // line is written back followed by '\n', so the
                                                    // appended text uses bare line feeds.
                                                    while ((strLine = reader.ReadLine()) != null)
                                                    {
                                                        writer.Write(strLine);
                                                        // Each line gets '\n', including the last one.
                                                        writer.Write('\n');
                                                    }
                                                    reader.Close();
                                                    writer.Close();

                                                    // The temporary is removed once its lines are
                                                    // copied.
                                                    File.Delete(strMbox_TempFile);
                                                    iIndex++;
                                                }
                                                catch
                                                {
                                                }
                                            }
                                            else if (iSavingType == 24)     //Exchange folder append
                                            {
                                                // Exchange append without retries: the same per-pass
                                                // size cuts as the other Exchange branch, but a
                                                // failed append is only left uncounted and nothing
                                                // is queued.
                                                try
                                                {
                                                    if (iRound == 1)
                                                    {
                                                        FileInfo finfo = new FileInfo(strTreePath);

                                                        if (finfo.Length >= 26214400L)      //25MB in bytes
                                                        {
                                                            TruncateMessage(mapiMessage, mailMessage.Subject);

                                                            mailMessage.Attachments.Clear();
                                                            mapiMessage.Attachments.Clear();
                                                        }
                                                    }
                                                    else if (iRound == 2)
                                                    {
                                                        FileInfo finfo = new FileInfo(strTreePath);

                                                        if (finfo.Length >= 20971520L)      //20MB in bytes
                                                        {
                                                            TruncateMessage(mapiMessage, mailMessage.Subject);

                                                            mailMessage.Attachments.Clear();
                                                            mapiMessage.Attachments.Clear();
                                                        }
                                                    }
                                                    else
                                                    {
                                                        FileInfo finfo = new FileInfo(strTreePath);

                                                        if (finfo.Length >= 15728640L)      //15MB in bytes
                                                        {
                                                            TruncateMessage(mapiMessage, mailMessage.Subject);

                                                            mailMessage.Attachments.Clear();
                                                            mapiMessage.Attachments.Clear();
                                                        }
                                                    }
                                                }
                                                catch { }

                                                // The append and read flag are wrapped; a failure is
                                                // ignored.
                                                try
                                                {
                                                    // Appends m to the folder held by parentForFolder.
                                                    string strMessageUri = Client.AppendMessage(parentForFolder.Uri, m);
                                                    try
                                                    {
                                                        Client.SetReadFlag(strMessageUri, true);
                                                    }
                                                    catch
                                                    {
                                                    }
                                                    iIndex++;
                                                }
                                                catch
                                                {
                                                }
                                            }
                                            else if (iSavingType == 25)     //Images
                                            {
                                                // Images: the message is rendered to an HTML page
                                                // with a header, and Aspose.Html converts that page
                                                // to the image type picked by selectedOutputIndex 16
                                                // to 20.
                                                string strHtmlFinalPath = folderPath + LocalizedStrings.strMailbox_Image + num.ToString() + LocalizedStrings.strExt_MSG_Dot_LowerCase;

                                                try { m.BodyEncoding = System.Text.Encoding.UTF8; }
                                                catch { }

                                                try
                                                {
                                                    string strFileSave = string.Empty;
                                                    string strHtmlTempPath = string.Empty;
                                                    string strImageFilePath = string.Empty;

                                                    // The HTML temporary lives in folderPath, named by
                                                    // num, and is removed after conversion.
                                                    strHtmlTempPath = folderPath + LocalizedStrings.strSegmentPathSeparator + num.ToString() + LocalizedStrings.strExt_HTML;

                                                    // The image name comes from GetFileName like the
                                                    // other outputs.
                                                    strFileSave = GetFileName(mapiMessage, m, num, strTreePath);

                                                    // Extension by selection: 16 JPG, 17 GIF, 18 TIF, 19
                                                    // BMP, 20 PNG; the same mapping is used for the
                                                    // collision and probe fallback names.
                                                    if (selectedOutputIndex == 16)
                                                        strImageFilePath = folderPath + LocalizedStrings.strSegmentPathSeparator + strFileSave + LocalizedStrings.strExt_JPG;
                                                    else if (selectedOutputIndex == 17)
                                                        strImageFilePath = folderPath + LocalizedStrings.strSegmentPathSeparator + strFileSave + LocalizedStrings.strExt_GIF;
                                                    else if (selectedOutputIndex == 18)
                                                        strImageFilePath = folderPath + LocalizedStrings.strSegmentPathSeparator + strFileSave + LocalizedStrings.strExt_TIF;
                                                    else if (selectedOutputIndex == 19)
                                                        strImageFilePath = folderPath + LocalizedStrings.strSegmentPathSeparator + strFileSave + LocalizedStrings.strExt_BMP;
                                                    else if (selectedOutputIndex == 20)
                                                        strImageFilePath = folderPath + LocalizedStrings.strSegmentPathSeparator + strFileSave + LocalizedStrings.strExt_PNG;

                                                    // A taken name gets strUnderscore and num with the
                                                    // same extension.
                                                    if (File.Exists(strImageFilePath))
                                                    {
                                                        strImageFilePath = string.Empty;

                                                        if (selectedOutputIndex == 16)
                                                            strImageFilePath = folderPath + LocalizedStrings.strSegmentPathSeparator + strFileSave + LocalizedStrings.strUnderscore + num.ToString() + LocalizedStrings.strExt_JPG;
                                                        else if (selectedOutputIndex == 17)
                                                            strImageFilePath = folderPath + LocalizedStrings.strSegmentPathSeparator + strFileSave + LocalizedStrings.strUnderscore + num.ToString() + LocalizedStrings.strExt_GIF;
                                                        else if (selectedOutputIndex == 18)
                                                            strImageFilePath = folderPath + LocalizedStrings.strSegmentPathSeparator + strFileSave + LocalizedStrings.strUnderscore + num.ToString() + LocalizedStrings.strExt_TIF;
                                                        else if (selectedOutputIndex == 19)
                                                            strImageFilePath = folderPath + LocalizedStrings.strSegmentPathSeparator + strFileSave + LocalizedStrings.strUnderscore + num.ToString() + LocalizedStrings.strExt_BMP;
                                                        else if (selectedOutputIndex == 20)
                                                            strImageFilePath = folderPath + LocalizedStrings.strSegmentPathSeparator + strFileSave + LocalizedStrings.strUnderscore + num.ToString() + LocalizedStrings.strExt_PNG;
                                                    }

                                                    // The probe tests whether the image name can be
                                                    // created.
                                                    try
                                                    {
                                                        using (System.IO.File.Create(strImageFilePath))
                                                        {
                                                            System.IO.File.Create(strImageFilePath).Close();
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    // A rejected name falls back to num with the
                                                    // matching extension.
                                                    if (File.Exists(strImageFilePath))
                                                    {
                                                        File.Delete(strImageFilePath);
                                                    }
                                                    else
                                                    {
                                                        if (selectedOutputIndex == 16)
                                                            strImageFilePath = folderPath + LocalizedStrings.strSegmentPathSeparator + num.ToString() + LocalizedStrings.strExt_JPG;
                                                        else if (selectedOutputIndex == 17)
                                                            strImageFilePath = folderPath + LocalizedStrings.strSegmentPathSeparator + num.ToString() + LocalizedStrings.strExt_GIF;
                                                        else if (selectedOutputIndex == 18)
                                                            strImageFilePath = folderPath + LocalizedStrings.strSegmentPathSeparator + num.ToString() + LocalizedStrings.strExt_TIF;
                                                        else if (selectedOutputIndex == 19)
                                                            strImageFilePath = folderPath + LocalizedStrings.strSegmentPathSeparator + num.ToString() + LocalizedStrings.strExt_BMP;
                                                        else if (selectedOutputIndex == 20)
                                                            strImageFilePath = folderPath + LocalizedStrings.strSegmentPathSeparator + num.ToString() + LocalizedStrings.strExt_PNG;
                                                    }

                                                    string strFullPath_Save_Intermediate = strHtmlTempPath;
                                                    // Rendered as HTML into the temporary.
                                                    m.Save(strFullPath_Save_Intermediate, SaveOptions.DefaultHtml);

                                                    if (File.Exists(strHtmlFinalPath))
                                                        File.Delete(strHtmlFinalPath);

                                                    // Read back for wrapping.
                                                    byte[] binData_Html = File.ReadAllBytes(strFullPath_Save_Intermediate);

                                                    // Supplies the attachment names and files.
                                                    MapiMessage mapiMessageOnFile = MapiMessage.FromMailMessage(m, MapiConversionOptions.UnicodeFormat);

                                                    string strAttachmentsList = string.Empty;

                                                    foreach (MapiAttachment mapiAttachment in mapiMessageOnFile.Attachments)
                                                    {
                                                        try
                                                        {
                                                            string strFilename = string.Empty;

                                                            if (mapiAttachment.LongFileName != null)
                                                                strFilename = mapiAttachment.LongFileName;
                                                            else if (mapiAttachment.DisplayName != null)
                                                                strFilename = mapiAttachment.DisplayName;
                                                            else if (mapiAttachment.FileName != null)
                                                                strFilename = mapiAttachment.FileName;

                                                            strFilename = Path.GetFileName(strFilename);

                                                            // Attachments are saved into folderPath +
                                                            // strHTMLFilePath, as for DOC and Text.
                                                            string strAttachmentFolder = folderPath + LocalizedStrings.strHTMLFilePath;

                                                            if (!Directory.Exists(strAttachmentFolder))
                                                            {
                                                                Directory.CreateDirectory(strAttachmentFolder);
                                                            }

                                                            string strAttachmentSaveFullFileName = strAttachmentFolder + LocalizedStrings.strSegmentPathSeparator + strFilename;

                                                            // A taken name gets num and strUnderscore in front.
                                                            if (File.Exists(strAttachmentSaveFullFileName))
                                                            {
                                                                strFilename = num.ToString() + LocalizedStrings.strUnderscore + strFilename;
                                                                strAttachmentSaveFullFileName = strAttachmentFolder + LocalizedStrings.strSegmentPathSeparator + strFilename;
                                                            }

                                                            mapiAttachment.Save(strAttachmentSaveFullFileName);

                                                            if (strFilename.Length > 0)
                                                            {
                                                                strAttachmentsList = strAttachmentsList + strFilename;
                                                                strAttachmentsList = strAttachmentsList + LocalizedStrings.strAttachmentDelimiter;
                                                            }
                                                        }
                                                        catch
                                                        {
                                                        }
                                                    }

                                                    string strFinalHtmlCode = string.Empty;
                                                    string strSubject_For_Html_AsInserted = string.Empty;

                                                    try
                                                    {
                                                        strSubject_For_Html_AsInserted = LocalizedStrings.strMailed;
                                                    }
                                                    catch { }

                                                    // Header opens with strDateBegin_Word.
                                                    strFinalHtmlCode = LocalizedStrings.strDateBegin_Word + strSubject_For_Html_AsInserted + LocalizedStrings.strDateFinish;

                                                    try
                                                    {
                                                        if (mapiMessage.DeliveryTime.ToString().Length > 0)
                                                        {
                                                            strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strLine + mapiMessage.DeliveryTime.ToString() + LocalizedStrings.strLineEnd;
                                                        }
                                                        else if (m.Date.ToString().Length > 0)
                                                        {
                                                            strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strLine + m.Date.ToString() + LocalizedStrings.strLineEnd;
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    try
                                                    {
                                                        // Unlike the other HTML headers, addresses here keep
                                                        // their strLessThan and strGreaterThan characters.
                                                        if (((m.From).ToString()).Length > 0)
                                                        {
                                                            strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strFrom + (m.From).ToString() + LocalizedStrings.strLineEnd;
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    try
                                                    {
                                                        if (((m.To).ToString()).Length > 0)
                                                        {
                                                            strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strTo + (m.To).ToString() + LocalizedStrings.strLineEnd;
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    try
                                                    {
                                                        if (m.CC.Count > 0)
                                                        {
                                                            strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strCC + (m.CC).ToString() + LocalizedStrings.strLineEnd;
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    try
                                                    {
                                                        if (m.Bcc.Count > 0)
                                                        {
                                                            strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strBcc + (m.Bcc).ToString() + LocalizedStrings.strLineEnd;
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    try
                                                    {
                                                        if (m.Subject.ToString().Length > 0)
                                                        {
                                                            strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strSubject + m.Subject.ToString() + LocalizedStrings.strLineEnd;
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    if (strAttachmentsList.Length > 0)
                                                    {
                                                        strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strAttachments + strAttachmentsList.ToString() + LocalizedStrings.strLineEnd;
                                                    }

                                                    strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strTableBeginningFinal;
                                                    strFinalHtmlCode = strFinalHtmlCode + System.Text.Encoding.UTF8.GetString(binData_Html);
                                                    strFinalHtmlCode = strFinalHtmlCode + LocalizedStrings.strHTMLFileTail;
                                                    // After assembly every strHtml_Find in the page,
                                                    // header and body alike, is replaced with
                                                    // strHtml_Replace.
                                                    strFinalHtmlCode = strFinalHtmlCode.Replace(LocalizedStrings.strHtml_Find, LocalizedStrings.strHtml_Replace);

                                                    // The wrapped page replaces the temporary before
                                                    // rendering.
                                                    System.IO.File.WriteAllBytes(strFullPath_Save_Intermediate, System.Text.Encoding.UTF8.GetBytes(strFinalHtmlCode));

                                                    // Each format loads the wrapped page into an
                                                    // HTMLDocument and converts it with matching
                                                    // ImageSaveOptions.
                                                    if (selectedOutputIndex == 16)       //JPG
                                                    {
                                                        // The document is disposed after conversion.
                                                        using (Aspose.Html.HTMLDocument htmlDoc = new Aspose.Html.HTMLDocument(strFullPath_Save_Intermediate))
                                                        {
                                                            // JPEG output.
                                                            Aspose.Html.Saving.ImageSaveOptions saveOptions = new Aspose.Html.Saving.ImageSaveOptions(Aspose.Html.Rendering.Image.ImageFormat.Jpeg);
                                                            Aspose.Html.Converters.Converter.ConvertHTML(htmlDoc, saveOptions, strImageFilePath);
                                                        }
                                                    }
                                                    else if (selectedOutputIndex == 17)       //GIF
                                                    {
                                                        using (Aspose.Html.HTMLDocument htmlDoc = new Aspose.Html.HTMLDocument(strFullPath_Save_Intermediate))
                                                        {
                                                            Aspose.Html.Saving.ImageSaveOptions saveOptions = new Aspose.Html.Saving.ImageSaveOptions(Aspose.Html.Rendering.Image.ImageFormat.Gif);
                                                            Aspose.Html.Converters.Converter.ConvertHTML(htmlDoc, saveOptions, strImageFilePath);
                                                        }
                                                    }
                                                    else if (selectedOutputIndex == 18)       //TIF
                                                    {
                                                        using (Aspose.Html.HTMLDocument htmlDoc = new Aspose.Html.HTMLDocument(strFullPath_Save_Intermediate))
                                                        {
                                                            Aspose.Html.Saving.ImageSaveOptions saveOptions = new Aspose.Html.Saving.ImageSaveOptions(Aspose.Html.Rendering.Image.ImageFormat.Tiff);
                                                            Aspose.Html.Converters.Converter.ConvertHTML(htmlDoc, saveOptions, strImageFilePath);
                                                        }
                                                    }
                                                    else if (selectedOutputIndex == 19)       //BMP
                                                    {
                                                        using (Aspose.Html.HTMLDocument htmlDoc = new Aspose.Html.HTMLDocument(strFullPath_Save_Intermediate))
                                                        {
                                                            Aspose.Html.Saving.ImageSaveOptions saveOptions = new Aspose.Html.Saving.ImageSaveOptions(Aspose.Html.Rendering.Image.ImageFormat.Bmp);
                                                            Aspose.Html.Converters.Converter.ConvertHTML(htmlDoc, saveOptions, strImageFilePath);
                                                        }
                                                    }
                                                    else if (selectedOutputIndex == 20)       //PNG
                                                    {
                                                        // PNG output.
                                                        using (Aspose.Html.HTMLDocument htmlDoc = new Aspose.Html.HTMLDocument(strFullPath_Save_Intermediate))
                                                        {
                                                            Aspose.Html.Saving.ImageSaveOptions saveOptions = new Aspose.Html.Saving.ImageSaveOptions(Aspose.Html.Rendering.Image.ImageFormat.Png);
                                                            // PNG alone gets an explicit white background.
                                                            saveOptions.BackgroundColor = System.Drawing.Color.White;
                                                            Aspose.Html.Converters.Converter.ConvertHTML(htmlDoc, saveOptions, strImageFilePath);
                                                        }
                                                    }
                                                    // The temporary HTML is removed; errors are ignored.
                                                    try
                                                    {
                                                        System.IO.File.Delete(strHtmlTempPath);
                                                    }
                                                    catch
                                                    { }
                                                    iIndex++;
                                                }
                                                catch (Exception)
                                                {
                                                }
                                            }
                                            else if (iSavingType == 26)     //Message list
                                            {
                                                // Message list: one CSV per folder; the header and
                                                // strTableBeginningFinal are written once when the
                                                // file is created, then GetMessageListLine supplies
                                                // each row, appended as returned.
                                                string strListFilePath = string.Empty;
                                                strListFilePath = folderPath + LocalizedStrings.strSegmentPathSeparator + LocalizedStrings.strMessages_FileName + LocalizedStrings.strExt_CSV;

                                                // The header is written only for a new file.
                                                if (!File.Exists(strListFilePath))
                                                {
                                                    // Encoding.UTF8 adds a byte-order mark before the
                                                    // header.
                                                    File.WriteAllText(strListFilePath, LocalizedStrings.strCsvHeader_List, System.Text.Encoding.UTF8);
                                                    File.AppendAllText(strListFilePath, LocalizedStrings.strTableBeginningFinal);
                                                }

                                                string strListLine = string.Empty;
                                                // GetMessageListLine builds the row from both
                                                // message forms and folderPath.
                                                strListLine = GetMessageListLine(mapiMessage, m, folderPath);
                                                // Appended without a separator of its own.
                                                File.AppendAllText(strListFilePath, strListLine);
                                                iIndex++;
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // Any error for one file is logged with its path and the loop
                                // moves to the next file.
                                LogFailure(strTreePath, ex);
                            }
                        }

                        // An empty queue after a pass ends the rounds; otherwise the next pass
                        // runs in retry mode.
                        if (intArrayIndex_Repeated.Count == 0)
                        {
                            break;
                        }

                        // From now on, successful Exchange appends remove their queue entries.
                        bRepeater_IsRepeating = true;
                    }

                    // Logging errors are ignored so they can't affect the conversion results.
                    try
                    {
                        // strSourceDirectory is the root of the source tree. For a directory scan
                        // the log shows the last file's folder relative to it: with root "C:\Src"
                        // and last file "C:\Src\Inbox\Work\a.msg" the text is "Inbox\Work"; a file
                        // straight in the root gives the root's last segment, "Src".
                        int iSourceDirectoryLength = strSourceDirectory.Length;
                        string strSegmentLog = String.Empty;

                        // Only a directory scan whose last path is longer than the root plus a
                        // separator gets the relative form.
                        if ((iSourceDirectoryLength + 1) < strTreePath.Length && bAppendsRecursion)
                        {
                            // Skips the root and its separator.
                            strSegmentLog = strTreePath.ToString().Substring(iSourceDirectoryLength + 1);
                            // The file name is the last segment and is dropped.
                            int iLastSeparator = strSegmentLog.LastIndexOf('\\');
                            if (iLastSeparator != -1)
                            {
                                // Keeps the folders between the root and the file.
                                strSegmentLog = strSegmentLog.Substring(0, iLastSeparator);
                            }
                            else
                            {
                                // A file directly in the root logs the root's own name.
                                strSegmentLog = strSourceDirectory;
                                iLastSeparator = strSegmentLog.LastIndexOf('\\');
                                if (iLastSeparator != -1)
                                {
                                    strSegmentLog = strSegmentLog.Substring(iLastSeparator + 1);
                                }
                                else
                                    strSegmentLog = "";
                            }
                        }
                        else
                        {
                            // Single-file runs, and paths not longer than the root plus a
                            // separator, log strTreePath in full.
                            strSegmentLog = strTreePath;
                        }

                        // strLogCompletedFolder precedes the folder name.
                        string strLog = LocalizedStrings.strLogCompletedFolder + strSegmentLog;
                        LogText(strLog);

                        // The list output reports the size of arlMessageID; the others report
                        // iIndex and iFilesCount joined by strPathSeparator, e.g. 18 converted of
                        // 20.
                        if (iSavingType == 26)
                        {
                            strLog = LocalizedStrings.strLogCreated_List + LocalizedStrings.strColon + arlMessageID.Count.ToString();
                        }
                        else
                        {
                            // iIndex counts successes, iFilesCount the files counted at the start.
                            strLog = LocalizedStrings.strLogCreated + LocalizedStrings.strColon + iIndex.ToString() + LocalizedStrings.strPathSeparator + iFilesCount.ToString();
                        }
                        // Written after the folder line.
                        LogText(strLog);
                    }
                    catch
                    {
                    }
                }
                catch
                {
                }

                // Clears the detail text once the folder is done; an exception in the outer block
                // skips this.
                SetDetailText("", true);
            }
            catch
            {
            }
        }
    }
}
