/*
 * Updates the form's progress bar, status labels, file grid and account menu from any thread,
 * loads account choices for the file grid, and applies library licenses. The status methods check
 * stepPanel.InvokeRequired and, off the UI thread, call themselves again through Invoke with a
 * delegate of the same signature. Any exception they raise is swallowed. UpdateLoadState with
 * index 1 builds gridMailboxes from mailboxContacts, showing a SearchMails dialog when there are
 * 100 or more contacts. It then fills filesDataGridView from folderNames and pre-selects an
 * account for each row by name matching. Shared state includes gridMailboxes, folderNames,
 * mailboxContacts, selectedOutputIndex and currentFolderPath.
 */
using Aspose.Email.PersonalInfo;
using Aspose.Pdf;
using Microsoft.Identity.Client;
using Aspose.Words;
using Services;


using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Principal;
using System.Text;
using System.Windows.Forms;
using Generic = System.Collections.Generic;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;
using System.Drawing.Printing;
using Microsoft.Win32;
namespace MSGConverter
{
    public partial class MainWindow : Form
    {
        #region Methods

        #region "Events"

        /// <summary>
        /// SelectedIndex is -1 when the selection is cleared, so MailboxSelectIndex can hold -1.
        /// </summary>
        private void AccountComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Record the selected index
            MailboxSelectIndex = accountComboBox.SelectedIndex;
        }


        #endregion

        #region Methods

        /// <summary>
        /// Drives the load stage by code: 0 means nothing was found and resets the grid, 1 means
        /// loading finished and fills the grid, -1 shows a message, and any positive value also
        /// sets the bar position. Bar and label are made visible first in every UI-thread call.
        /// </summary>
        private void UpdateLoadState(int index)
        {
            try
            {
                // stepPanel's InvokeRequired decides whether this call is on the form's thread;
                // off it, the else branch re-enters this method through Invoke.
                if (!stepPanel.InvokeRequired)
                {
                    progressBar.Visible = true;
                    progressLabel.Visible = true;

                    // Zero and negative codes leave the bar position unchanged. If the value is
                    // outside the bar's Minimum..Maximum, the setter throws and the outer catch
                    // drops the whole call, including the index 1 grid filling below.
                    if (index > 0)
                    {
                        progressBar.Value = index;
                    }
                    try
                    {
                        // Clearing rows, gridMailboxes and the context menu here gives a later
                        // index 1 call an empty grid and list. The index 1 branch itself clears
                        // none of them.
                        if (index == 0)
                        {
                            progressLabel.Visible = true;
                            progressLabel.Text = "No files were found in the specified path.";
                            actionButton.Enabled = false;
                            filesDataGridView.Rows.Clear();
                            gridMailboxes.Clear();
                            gridContextMenu.Items.Clear();
                            // The column 1 header is changed only for selectedOutputIndex 31, 32
                            // or 33; any other value keeps the current header.
                            if (selectedOutputIndex == 31)
                            {
                                filesDataGridView.Columns[1].HeaderText = "Contacts file to merge with";
                            }
                            else if (selectedOutputIndex == 32 || selectedOutputIndex == 33)
                            {
                                filesDataGridView.Columns[1].HeaderText = "Address Book to merge with";
                            }
                        }
                        else if (index == 1)
                        {
                            // Both lists start empty, so paths that skip the dialog or cancel it
                            // add nothing from them.
                            List<string> strAccountsSelected = new List<string>();
                            List<string> tempUserNameArray = new List<string>();
                            // Contact lists shorter than 100 skip the dialog and go straight to
                            // the automatic list built further down.
                            if (mailboxContacts.Length >= 100)
                            {
                                SearchMails search = new SearchMails(mailboxContacts, selectedOutputIndex);
                                // A failure while setting the dialog's caption or index is
                                // ignored, and the dialog is still shown.
                                try
                                {
                                    search.strMessageBoxCaption = windowTitle;
                                    search.iListViewSelectedIndex = selectedOutputIndex;
                                }
                                catch
                                {
                                }
                                // ShowDialog is modal and blocks the UI thread until the user
                                // closes the dialog.
                                search.ShowDialog();
                                // Entries are taken only when iButtonPressed is 2; any other way
                                // of closing the dialog leaves gridMailboxes empty.
                                if (search.iButtonPressed == 2)
                                {
                                    tempUserNameArray = search.strUserName;
                                    strAccountsSelected = search.strAccountsSelected;
                                    // Names and addresses are paired by position, and the loop is
                                    // bounded by the name count. If strAccountsSelected is
                                    // shorter, indexing throws and that name is skipped. For
                                    // example, names A and B with a single address a@x add only "A
                                    // (a@x)".
                                    for (int iem = 0; iem < tempUserNameArray.Count; iem++)
                                    {
                                        try
                                        {
                                            string address = strAccountsSelected[iem];
                                            string UserName = tempUserNameArray[iem];
                                            string UserEmail = UserName + " (" + address + ")";
                                            gridMailboxes.Add(UserEmail);
                                        }
                                        catch
                                        {

                                        }
                                    }
                                }
                            }
                            
                            ToolStripMenuItem item;
                            // gridMailboxes is not cleared in this branch, so it keeps entries
                            // from earlier calls. This fallback runs only while it is still empty,
                            // which includes a cancelled dialog or a dialog that returned no
                            // pairs.
                            if (gridMailboxes.Count == 0)
                            {
                                for (int i = 0; i < mailboxContacts.Length; i++)
                                {
                                    try
                                    {

                                        // Takes each contact's first address. A contact with no
                                        // addresses, or with an address of another type, throws
                                        // here and is left out by the catch.
                                        String szAddr = ((Aspose.Email.MailAddress)mailboxContacts[i].EmailAddresses[0]).Address;
                                        // IndexOf returning 0 means the address starts with the
                                        // quoted text, compared without regard to case. In that
                                        // case the contact's second address is used when it has
                                        // one.
                                        if (szAddr.IndexOf("@lws.com", 0, StringComparison.OrdinalIgnoreCase) == 0)
                                        {
                                            if (mailboxContacts[i].EmailAddresses.Count > 1)
                                            {
                                                szAddr = ((Aspose.Email.MailAddress)mailboxContacts[i].EmailAddresses[1]).Address;
                                            }
                                        }

                                        string[] items;
                                        items = szAddr.Split(',');
                                        String Email = mailboxContacts[i].DisplayName + " (" + items[0] + ")";

                                        gridMailboxes.Add(Email);
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                            // Removing and re-inserting puts filesTabPage at position 1 whether or
                            // not it was already in the tab control, so SelectedIndex 1 then shows
                            // it.
                            mainTabControl.TabPages.Remove(filesTabPage);
                            mainTabControl.TabPages.Insert(1, filesTabPage);
                            progressLabel.Visible = false;
                            progressLabel.Text = "";
                            progressBar.Visible = false;
                            mainTabControl.SelectedIndex = 1;
                            actionButton.Enabled = true;


                            // One row is added per folder name, with columns for the name, the
                            // account placeholder and the remove label. Rows[i] refers to the row
                            // just added only when the grid started with no rows.
                            for (int i = 0; i < folderNames.Count; i++)
                            {
                                try
                                {
                                    
                                    filesDataGridView.Rows.Add();
                                    filesDataGridView.Rows[i].Cells[0].Value = folderNames[i];
                                    filesDataGridView.Rows[i].Cells[1].Value = "--Select Account--";
                                    filesDataGridView.Rows[i].Cells[2].Value = "Remove File";
                                }
                                catch
                                {
                                }
                            }
                            item = null;

                            // Each account entry becomes a context-menu item wired to
                            // ContextMenuItemClick. If the created item is not a
                            // ToolStripMenuItem, the cast throws and that entry gets no menu item.
                            // Items from earlier calls stay unless index 0 has cleared the menu.
                            for (int i4 = 0; i4 < gridMailboxes.Count; i4++)
                            {
                                try
                                {
                                    item = (ToolStripMenuItem)gridContextMenu.Items.Add(gridMailboxes[i4]);
                                    item.Click += new EventHandler(ContextMenuItemClick);
                                }
                                catch
                                {
                                }
                            }


                            // For each file row, each account entry that contains the file's name
                            // (exact case, then ignoring case) is written into column 1. Later
                            // matches overwrite earlier ones, so the last matching entry in
                            // gridMailboxes wins.
                            for (int iSA = 0; iSA < folderNames.Count; iSA++)
                            {
                                // A failure on one row, such as a row that was never added, is
                                // caught so the remaining rows are still matched.
                                try
                                {
                                    string strSA = folderNames[iSA];
                                    for (int iUN = 0; iUN < gridMailboxes.Count; iUN++)
                                    {
                                        try
                                        {
                                            string strUN = gridMailboxes[iUN];
                                            // Contains is an ordinal, case-sensitive test. The
                                            // else-if that follows repeats it with case ignored.
                                            if (strUN.Contains(strSA))
                                            {
                                                filesDataGridView.Rows[iSA].Cells[1].Value = strUN;
                                            }
                                            else if (strUN.IndexOf(strSA, 0, StringComparison.OrdinalIgnoreCase) != -1)
                                            {
                                                filesDataGridView.Rows[iSA].Cells[1].Value = strUN;

                                            }
                                            else
                                            {
                                                int c = strSA.IndexOf('@');
                                                if (c == -1)
                                                {
                                                    c = strSA.IndexOf('.');
                                                }
                                                // A name that starts with '@' or '.' gives c = 0 and
                                                // an empty strPart. Every entry contains it, so the
                                                // last entry in gridMailboxes is written.
                                                if (c != -1)
                                                {
                                                    string strPart = strSA.Substring(0, c);

                                                    if (strUN.Contains(strPart))
                                                    {
                                                        filesDataGridView.Rows[iSA].Cells[1].Value = strUN;
                                                    }
                                                    else if (strUN.IndexOf(strPart, 0, StringComparison.OrdinalIgnoreCase) != -1)
                                                    {
                                                        filesDataGridView.Rows[iSA].Cells[1].Value = strUN;
                                                    }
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
                        }
                        else if (index == -1)
                        {
                            // Only the label changes; the bar stays visible because it was shown
                            // at the top.
                            progressLabel.Visible = true;
                            progressLabel.Text = "There are currently no files in that path.";
                        }
                    }
                    catch
                    {
                    }
                }
                else
                {
                    // Invoke is synchronous: the worker thread waits here until the UI thread has
                    // run the update.
                    this.Invoke(new ProgressUpdateHandler(UpdateLoadState), new object[] { index });
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// labelVis true hides fileProgressLabel, while false shows it with labelText. The first
        /// block makes the bar and label visible before the second block applies this choice.
        /// </summary>
        private void SetDetailText(string labelText, bool labelVis)
        {
            try
            {
                if (!stepPanel.InvokeRequired)
                {
                    progressBar.Visible = true;
                    fileProgressLabel.Visible = true;
                }
                else
                {
                    this.Invoke(new DataHideHandler(SetDetailText), new object[] { labelText, labelVis });
                }
            }
            catch
            {
            }
        
            try
            {
                // The second block repeats the thread check against fileProgressLabel, then
                // applies the visibility and text.
                if (fileProgressLabel.InvokeRequired)
                {
                    this.Invoke(new DataHideHandler(SetDetailText), new object[] { labelText, labelVis });
                }
                else
                {
                    if (labelVis == true)
                    {
                        fileProgressLabel.Visible = false;
                    }
                    else
                    {
                        fileProgressLabel.Visible = true;
                        // A null labelText with labelVis false throws at Length. The catch then
                        // leaves the label visible with its previous text.
                        string strFileNameToDisplay = labelText;
                        // Long text keeps only its last 80 characters, after an ellipsis. A
                        // 100-character path loses its first 20 characters and is shown as "…"
                        // plus the final 80, which keeps the file name visible.
                        if (strFileNameToDisplay.Length > 80)
                        {
                            strFileNameToDisplay = strFileNameToDisplay.Remove(0, strFileNameToDisplay.Length - 80);
                            strFileNameToDisplay = "…" + strFileNameToDisplay;
                        }
                        fileProgressLabel.Text = strFileNameToDisplay;
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Advances the bar for positive codes and sets the merge-count text on progressLabel. The
        /// two blocks have separate try statements, so an out-of-range bar value still lets the
        /// label update run.
        /// </summary>
        private void UpdateStatus(int index)
        {
            try
            {
                if (!stepPanel.InvokeRequired)
                {
                    progressBar.Visible = true;
                    progressLabel.Visible = true;
                    if (index > 0)
                    {
                        progressBar.Value = index;
                    }
                }
                else
                {
                    this.Invoke(new StatusLabelHandler(UpdateStatus), new object[] { index });
                }
            }
            catch
            {
            }

            try
            {
                // On the UI thread the codes read as follows: -1 means no contacts, 0 shows the
                // label with the name from an empty path, 1 is a singular message, and -2 leaves
                // the label untouched. Other values get the plural count message.
                if (progressLabel.InvokeRequired)
                {
                    this.Invoke(new StatusLabelHandler(UpdateStatus), new object[] { index });
                }
                else if (index == -1)
                {
                    progressLabel.Visible = true;
                    progressLabel.Text = "There are no contacts to be merged.";
                }
                else if (index == 0)
                {
                    progressLabel.Visible = true;
                    progressLabel.Text = Path.GetFileName("");
                }
                else if (index == 1)
                {
                    progressLabel.Visible = true;
                    string strFilesMerged = string.Empty;
                    // For example, with currentFolderPath "C:\In" and index 1, the text reads
                    // "C:\In's contact group merged with: 1 file."
                    strFilesMerged = strFilesMerged + currentFolderPath + "'s contact group merged with: " + index.ToString() + " file.";
                    progressLabel.Text = strFilesMerged;
                }
                else if (index != -2)
                {
                    progressLabel.Visible = true;
                    string strFilesMerged = string.Empty;
                    // With index 3, the same folder gives "C:\In's contact group merged with: 3
                    // files."
                    strFilesMerged = strFilesMerged + currentFolderPath + "'s contact group merged with: " + index.ToString() + " files.";
                    progressLabel.Text = strFilesMerged;
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Shows error codes -1, -2 and -3, whose wording depends on selectedOutputIndex (28 and 29 have
        /// their own messages). Positive values advance the bar. The second block sets the same
        /// messages and adds the texts for 0, 1 and counts above 1.
        /// </summary>
        private void ShowErrorStatus(int index)
        {
            try
            {
                if (!stepPanel.InvokeRequired)
                {
                    // Codes -1 and -2 also hide the bar, while -3 leaves it as it is.
                    if (index == -1)
                    {
                        progressLabel.Visible = true;
                        if (selectedOutputIndex == 28)
                            progressLabel.Text = "User is required to sign in to Outlook if user has not yet signed in OR 'Do not set profile prompt option' not selected in Outlook Profile configuration.";
                        else
                            progressLabel.Text = "There is currently no input mail file selected or there are no contacts to be merged for the selected input file.";
                        progressBar.Visible = false;
                    }
                    else if (index == -2)
                    {
                        progressLabel.Visible = true;
                        if (selectedOutputIndex == 28)
                            progressLabel.Text = "Files to be converted are not available to be merged. You may remove these files from the list and try again or you may try merging different files.";
                        else if (selectedOutputIndex == 29)
                            progressLabel.Text = "There are no contacts to be merged with CSV files. First merge contacts to other files. To convert CSV files, drop them on the drop area of CSV file converter.";
                        else
                            progressLabel.Text = "No contact files found to be merged. First merge contacts to other files. To convert CSV files, drop them on the drop area of CSV file converter.";
                        progressBar.Visible = false;
                    }
                    else if (index == -3)
                    {
                        progressLabel.Visible = true;
                        progressLabel.Text = "No contacts have been merged.";
                    }
                    else
                    {
                        progressBar.Visible = true;
                        progressLabel.Visible = true;
                        if (index > 0)
                        {
                            progressBar.Value = index;
                        }
                    }
                }
                else
                {
                    this.Invoke(new StatusCodeHandler(ShowErrorStatus), new object[] { index });
                }
            }
            catch
            {
            }

            try
            {
                // The second block adds the texts for 0 and the merged counts. Codes below -3
                // match no branch here, so the label text keeps whatever the first block left.
                if (progressLabel.InvokeRequired)
                {
                    this.Invoke(new StatusCodeHandler(ShowErrorStatus), new object[] { index });
                }
                else if (index == -1)
                {
                    progressLabel.Visible = true;
                    if (selectedOutputIndex == 28)
                        progressLabel.Text = "User is required to sign in to Outlook if user has not yet signed in OR 'Do not set profile prompt option' not selected in Outlook Profile configuration.";
                    else
                        progressLabel.Text = "There is currently no input mail file selected or there are no contacts to be merged for the selected input file.";
                    progressBar.Visible = false;
                }
                else if (index == -2)
                {
                    progressLabel.Visible = true;
                    if (selectedOutputIndex == 28)
                        progressLabel.Text = "Files to be converted are not available to be merged. You may remove these files from the list and try again or you may try merging different files.";
                    else if (selectedOutputIndex == 29)
                        progressLabel.Text = "There are no contacts to be merged with CSV files. First merge contacts to other files. To convert CSV files, drop them on the drop area of CSV file converter.";
                    else
                        progressLabel.Text = "No contact files found to be merged. First merge contacts to other files. To convert CSV files, drop them on the drop area of CSV file converter.";
                    progressBar.Visible = false;
                }
                else if (index == -3)
                {
                    progressLabel.Visible = true;
                    progressLabel.Text = "No contacts have been merged.";
                }
                else if (index == 0)
                {
                    progressLabel.Visible = true;
                    progressLabel.Text = Path.GetFileName("");
                }
                else if (index == 1)
                {
                    progressLabel.Visible = true;
                    string strFilesMerged = string.Empty;
                    // For a count of 1 the message names no number.
                    strFilesMerged = strFilesMerged + "Merged contacts found in: " + "mail client file";
                    progressLabel.Text = strFilesMerged;
                }
                else if (index > 1)
                {
                    progressLabel.Visible = true;
                    string strFilesMerged = string.Empty;
                    // For example, index 4 gives "Merged contacts found in: 4 files."
                    strFilesMerged = strFilesMerged + "Merged contacts found in: " + index.ToString() + " files.";
                    progressLabel.Text = strFilesMerged;
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Each library license is applied in its own try, so a failure in one still lets the rest
        /// be applied. The key fields at the end are set whether or not any license succeeded.
        /// </summary>
        void ApplyLicenses()
        {
            try
            {
                string b64 = "<ASPOSE_LICENSE_BASE64>";
                // FromBase64String throws FormatException on malformed input; the catch then skips
                // this license silently.
                byte[] decbuff = System.Convert.FromBase64String(b64);
                string strlic = System.Text.Encoding.UTF8.GetString(decbuff);
                // The decoded bytes pass through a UTF-8 string and back to bytes. They reach
                // SetLicense unchanged only when they form valid UTF-8.
                byte[] lic = (System.Text.Encoding.UTF8.GetBytes(strlic));
                // SetLicense reads the license from this in-memory stream.
                MemoryStream x = new MemoryStream(lic);
                Aspose.Email.License L = new Aspose.Email.License();
                L.SetLicense(x);
            }
            catch
            {
            }


            try
            {
                // The mail library takes its key through a global static property rather than a
                // stream.
                MailBee.Global.LicenseKey = "<MAILBEE_LICENSE_KEY>";
            }
            catch
            {

            }

            

            try
            {
                string b64 = "<ASPOSE_LICENSE_BASE64>";
                byte[] decbuff = System.Convert.FromBase64String(b64);
                string strlic = System.Text.Encoding.UTF8.GetString(decbuff);
                byte[] lic = (System.Text.Encoding.UTF8.GetBytes(strlic));
                MemoryStream x = new MemoryStream(lic);
                // Same decode-and-stream steps as above, applied to the HTML library's license.
                Aspose.Html.License L = new Aspose.Html.License();
                L.SetLicense(x);



            }
            catch
            {

            }

            try
            {
                string b64 = "<ASPOSE_LICENSE_BASE64>";
                byte[] decbuff = System.Convert.FromBase64String(b64);
                string strlic = System.Text.Encoding.UTF8.GetString(decbuff);
                byte[] lic = (System.Text.Encoding.UTF8.GetBytes(strlic));
                MemoryStream x = new MemoryStream(lic);
                // Same steps for the Words library's license.
                Aspose.Words.License L = new Aspose.Words.License();
                L.SetLicense(x);
            }
            catch
            {
            }

            try
            {
                string b64 = "<ASPOSE_LICENSE_BASE64>";
                byte[] decbuff = System.Convert.FromBase64String(b64);
                string strlic = System.Text.Encoding.UTF8.GetString(decbuff);
                byte[] lic = (System.Text.Encoding.UTF8.GetBytes(strlic));
                MemoryStream x = new MemoryStream(lic);
                // Same steps for the PDF library's license.
                Aspose.Pdf.License L = new Aspose.Pdf.License();
                L.SetLicense(x);

            }
            catch
            {

            }

            // These key fields are plain assignments and cannot fail, so they are set even when
            // every license step above threw.
            licenseKeyAlpha = "<LICENSE_KEY_ALPHA>";
            licenseKeyBeta = "<LICENSE_KEY_BETA>";
            licenseKeyGamma = "<LICENSE_KEY_GAMMA>";
            licenseKeyDelta = "";
            licenseKeyEpsilon = "<LICENSE_KEY_EPSILON>";
        }
        /// <summary>
        /// The text goes into outputPathTextBox. From a worker thread, the call is marshalled
        /// through Invoke and waits for the UI thread.
        /// </summary>
        private void SetLogText(string text)
        {
            try
            {
                if (!stepPanel.InvokeRequired)
                {
                    outputPathTextBox.Text = text;
                }
                else
                {
                    this.Invoke(new LogTextHandler(SetLogText), new object[] { text });
                }
            }
            catch
            {
            }
        }

            #endregion
        #endregion


    }
}
