/*
 * Configures the conversion options panel each time a different output format is chosen in
 * formatComboBox. The handler first returns every format-dependent control to a hidden, unchecked,
 * default-caption state, then stores the selected index in selectedOutputIndex and turns on only
 * what that index needs. Indexes take one of four paths: index 0 and index 23 prepare
 * saveFileDialog and a Desktop file path; the field-format group (14, 15, 30–37) hides the output
 * path and shows the user, password and server inputs; every remaining index builds an output
 * folder, with 26 and 27 searching the application data folders for a Jet directory. Along the way
 * it writes the shared fields strErrorMsg, strExportRoot and isJetDirExists, and it reads
 * strSaveAS_txtbx and strSourceDirectory.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Security.Cryptography;
using System.Net.Mail;
using Microsoft.Win32;
using System.Collections.Generic;

namespace MSGConverter
{
    public partial class MainWindow : Form
    {
        #region Misc Methods
		    // Misc methods grouped together

        // Misc Method
        private void cb_fileType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Reset all format dependent options
            tb_Extension.Text = ".txt";
            // The reset must come before the branches below, because they only turn controls on or
            // change captions. Without it, moving from one format to another would leave the
            // previous format's server, port, folder and attachment controls on screen.
            serverLabel.Visible = false;
            serverTextBox.Visible = false;
            portLabel.Visible = false;
            portTextBox.Visible = false;
            lbl_UseExtension.Visible = false;
            getMailboxesCheckBox.Visible = false;
            // Every branch writes its own path here, except indexes 26 and 27 when their Jet
            // directory lookup fails. In that case the box stays empty.
            outputPathTextBox.Text = "";
            passwordLabel.Text = "Password";
            passwordTextBox.UseSystemPasswordChar = true;
            saveToGmailCheckBox.Visible = false;
            // Unchecking here matters because indexes 14 and 34 read saveToGmailCheckBox.Checked
            // later in the same call. Every other index reaches the image and password checks
            // below with it false.
            saveToGmailCheckBox.Checked = false;
            checkBox_Google_ReplacePeriods.Visible = false;
            // Only the same-folder branch near the end disables browsing, so it has to be
            // re-enabled on each change.
            browseButton.Enabled = true;
            lbl_SubFolderHint.Visible = false;
            // Index 22 rewrites these two captions. Resetting them here keeps index 21 from
            // showing the index 22 wording.
            chb_Folder1.Text = "My Documents";
            chb_Folder6.Text = "Sub folder(s)";
            chb_Folder1.Visible = false;
            chb_Folder2.Visible = false;
            chb_Folder3.Visible = false;
            chb_Folder4.Visible = false;
            chb_Folder5.Visible = false;
            chb_Folder6.Visible = false;
            chb_Folder7.Visible = false;
            // Index 21 checks boxes 1 to 6 again, while index 22 only shows them. Clearing all
            // seven here is why index 22 starts with none checked.
            chb_Folder1.Checked = false;
            chb_Folder2.Checked = false;
            chb_Folder3.Checked = false;
            chb_Folder4.Checked = false;
            chb_Folder5.Checked = false;
            chb_Folder6.Checked = false;
            chb_Folder7.Checked = false;
            sameFolderCheckBox.Checked = false;
            // Only the field-format group can show the image picker again, and only when
            // saveToGmailCheckBox is unchecked.
            gb_ImageSelect.Visible = false;
            gb_Attachments.Visible = false;
            saveAttachmentsCheckBox.Visible = false;
            chb_EmbedAttachments.Visible = false;
            // Each branch that shows the attachment group sets Enabled again. It pairs the embed
            // option with the current state of saveAttachmentsCheckBox.
            saveAttachmentsCheckBox.Enabled = false;
            chb_EmbedAttachments.Enabled = false;
            chb_NoCrLf.Visible = false;
            b_BlankImage.Visible = false;
            b_SelectImage.Visible = false;

            // Indexes 14, 15 and 34 can change these captions, so they are restored before any
            // branch runs.
            b_SelectImage.Text = "Select image for blank row";
            b_BlankImage.Text = "Blank Image";

            // Hide Page
            mainTabControl.TabPages.Remove(filesTabPage);

            // Begin switch on format as
            selectedOutputIndex = formatComboBox.SelectedIndex;
            // These locals are assigned inside the branches that use them and are not shared
            // between branches.
            string startTextFile;
            string strTime;
            string strFile;
            DateTime dt;

            // Index 0 gets the same Desktop defaults and save dialog setup as index 23 further
            // down. The differences are the msg options group, the two-entry filter and the .pst
            // path.
            if (selectedOutputIndex == 0)
            {
                // .msg, .l2m
                outputPanel.Visible = true;
                outputPathTextBox.Visible = true;
                browseButton.Visible = true;
                userLabel.Visible = false;
                userTextBox.Visible = false;
                passwordLabel.Visible = false;
                passwordTextBox.Visible = false;
                serverLabel.Visible = false;
                portLabel.Visible = false;
                serverTextBox.Visible = false;
                portTextBox.Visible = false;

                gb_MsgOptions.Visible = true;
                sameFolderCheckBox.Visible = false;
                accountComboBox.Enabled = false;
                accountComboBox.Visible = false;
                optionLabel.Visible = false;
                // The Desktop folder seeds both the text box and the dialog's InitialDirectory, so
                // the save dialog opens in the folder the path names.
                outputPathTextBox.Text = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
                saveFileDialog.InitialDirectory = outputPathTextBox.Text;
                // Branches 26 and 27 clear this only after their directory checks pass. Every
                // other branch clears it unconditionally, so an earlier error message does not
                // carry over.
                strErrorMsg = "";// String.Empty;
                dt = DateTime.Now;
                // The timestamp has minute resolution. Two selections within the same minute
                // produce the same default name.
                strTime = dt.ToString("yyyy.MM.dd.HH.mm");      // Use current time
                strFile = string.Empty;
                // A custom name such as "Report" is used as is, giving Report. The untouched
                // placeholder "saveAs..." gets a dot and the timestamp added, so the name starts
                // with "saveAs...." (four dots) followed by the time.
                if (strSaveAS_txtbx != "saveAs...") { strFile = strSaveAS_txtbx; }
                else { strFile = strSaveAS_txtbx + "." + strTime; }
                saveFileDialog.FileName = strFile;
                // Each filter entry is a description and a pattern separated by "|", so this
                // string offers two choices: .msg and .l2m.
                saveFileDialog.Filter = "MAPI Message (*.msg) |*.msg" + "|Log MAPI Message (*.l2m) |*.l2m";
                // The destination shown is the PST file that this format writes, for example
                // Desktop\name.pst.
                outputPathTextBox.Text = outputPathTextBox.Text + "\\" + strFile + ".pst";
            }
            else
            {
                // Every format other than index 0 hides the msg options. The attachment controls
                // stay off until a field-format branch turns them on.
                gb_MsgOptions.Visible = false;
                saveAttachmentsCheckBox.Visible = false;
                chb_EmbedAttachments.Visible = false;
                saveAttachmentsCheckBox.Enabled = false;
                chb_EmbedAttachments.Enabled = false;

                // Members of this group edit form fields rather than writing to a destination
                // folder, so the shared tail of this block hides the output path and shows
                // userLabel and userTextBox.
                if (selectedOutputIndex == 14 ||
                    selectedOutputIndex == 15 ||
                    selectedOutputIndex == 30 ||
                    selectedOutputIndex == 31 ||
                    selectedOutputIndex == 32 ||
                    selectedOutputIndex == 33 ||
                    selectedOutputIndex == 34 ||
                    selectedOutputIndex == 35 ||
                    selectedOutputIndex == 36 ||
                    selectedOutputIndex == 37
                    )
                {
                    if (selectedOutputIndex == 14)
                    {
                        // These two buttons are shown here and hidden again a few lines down,
                        // because saveToGmailCheckBox is checked right after.
                        b_BlankImage.Visible = true;
                        b_SelectImage.Visible = true;
                        saveToGmailCheckBox.Visible = true;
                        saveToGmailCheckBox.Checked = true;
                        // Formats the hr tag for OCR support
                        gb_Attachments.Visible = true;
                        saveAttachmentsCheckBox.Visible = true;
                        chb_EmbedAttachments.Visible = true;
                        saveAttachmentsCheckBox.Enabled = true;
                        // Embedding is only offered while keeping attachments is checked. The same
                        // pairing of chb_EmbedAttachments.Enabled to saveAttachmentsCheckBox is
                        // repeated in every branch below that shows the attachment group.
                        if (saveAttachmentsCheckBox.Checked == true)
                        {
                            chb_EmbedAttachments.Enabled = true;
                        }
                        else
                        {
                            chb_EmbedAttachments.Enabled = false;
                        }
                        // userLabel.Text is never reset at the top. Outside this group userLabel
                        // is hidden, so a stale caption is not seen.
                        userLabel.Text = "Format this Field for hr tag with radio button image?";
                        // saveToGmailCheckBox was set to true just above, so only the first branch
                        // runs on this path. The else branch takes effect only if that assignment
                        // is removed.
                        if (saveToGmailCheckBox.Checked == true)
                        {
                            gb_ImageSelect.Visible = false;
                            passwordLabel.Visible = false;
                            passwordTextBox.Visible = false;
                            b_SelectImage.Visible = false;
                            b_BlankImage.Visible = false;
                            checkBox_Google_ReplacePeriods.Visible = true;
                        }
                        else
                        {
                            checkBox_Google_ReplacePeriods.Visible = false;
                            b_SelectImage.Text = "Select image for first row";
                            b_BlankImage.Visible = true;
                            b_BlankImage.Text = "Blank Image";
                        }
                    }
                    else if (selectedOutputIndex == 15)
                    {
                        // hr with row number
                        gb_Attachments.Visible = true;
                        // Index 15 leaves saveToGmailCheckBox unchecked. The shared tail below
                        // therefore shows both the image picker and the password field for it.
                        saveAttachmentsCheckBox.Visible = true;
                        chb_EmbedAttachments.Visible = true;
                        saveAttachmentsCheckBox.Enabled = true;
                        if (saveAttachmentsCheckBox.Checked == true)
                        {
                            chb_EmbedAttachments.Enabled = true;
                        }
                        else
                        { 
                            chb_EmbedAttachments.Enabled = false;
                        }
                        b_BlankImage.Visible = true;
                        b_SelectImage.Visible = true;
                        // The caption names the second row, while index 14's unchecked path uses
                        // "first row". This button picks the image used for this format.
                        b_SelectImage.Text = "Image for second row";
                        b_BlankImage.Text = "Blank Image";
                        userLabel.Text = "Format this Field for hr tag with radio button image and row number?";
                    }
                    else if (selectedOutputIndex == 30)
                    {
                        // Index 30 has no image buttons. The shared tail hides the image picker
                        // for it but still shows the password field.
                        userLabel.Text = "Format this Field for image as direct link?";
                        // img as direct link
                        gb_Attachments.Visible = true;
                        saveAttachmentsCheckBox.Visible = true;
                        chb_EmbedAttachments.Visible = true;
                        saveAttachmentsCheckBox.Enabled = true;
                        if (saveAttachmentsCheckBox.Checked == true)
                        {
                            chb_EmbedAttachments.Enabled = true;
                        }
                        else
                        {
                            chb_EmbedAttachments.Enabled = false;
                        }
                    }
                    else if (selectedOutputIndex == 31)
                    {
                        // location of img for styled string input
                        filesTabPage.Text = "Enter your injecting text for the image that has the below html style: ";
                        // Indexes 31, 32 and 33 set the inject-text captions. filesTabPage
                        // was removed from the tab control at the start of this method and is not
                        // added back here.
                        lbl_InjectStyle.Text = "<img src=\"cid:attachment file name\".";

                        // Index 31 is the only member of the group where the shared tail hides the
                        // password field, whatever saveToGmailCheckBox holds.
                        userLabel.Text = "Insert image with injecting string embedded in source string?";
                        gb_Attachments.Visible = true;
                        saveAttachmentsCheckBox.Visible = true;
                        chb_EmbedAttachments.Visible = true;
                        saveAttachmentsCheckBox.Enabled = true;
                        if (saveAttachmentsCheckBox.Checked == true)
                        {
                            chb_EmbedAttachments.Enabled = true;
                        }
                        else
                        {
                            chb_EmbedAttachments.Enabled = false;
                        }

                        // Making the checkbox visible does not enable it. Enabling happens later
                        // in the shared tail, for indexes 31 to 33 only.
                        getMailboxesCheckBox.Visible = true;
                        lbl_UseExtension.Visible = true;
                        lbl_UseExtension.Text = "Use after msg file ";
                        // ".pdf" replaces the ".txt" reset only when getMailboxesCheckBox is already
                        // checked. The choice survives a format change because the reset hides
                        // that checkbox but does not clear it.
                        if (getMailboxesCheckBox.Checked == true)
                        {
                            tb_Extension.Text = ".pdf";
                        }
                    }
                    else if (selectedOutputIndex == 32)
                    {
                        // location of img for styled string no input
                        filesTabPage.Text = "Enter your injecting text for the image that has the below html style: ";
                        lbl_InjectStyle.Text = "<img src=\"cid:attachment file name\".";

                        // Unlike 31, index 32 also gets the server text box, relabelled in the
                        // shared tail as the text placed before the image filename.
                        userLabel.Text = "Insert image with injecting string and image filename embedded?";
                        gb_Attachments.Visible = true;
                        saveAttachmentsCheckBox.Visible = true;
                        chb_EmbedAttachments.Visible = true;
                        saveAttachmentsCheckBox.Enabled = true;
                        if (saveAttachmentsCheckBox.Checked == true)
                        {
                            chb_EmbedAttachments.Enabled = true;
                        }
                        else
                        {
                            chb_EmbedAttachments.Enabled = false;
                        }

                        getMailboxesCheckBox.Visible = true;
                        lbl_UseExtension.Visible = true;
                        lbl_UseExtension.Text = "Use before page no.";
                        if (getMailboxesCheckBox.Checked == true) { tb_Extension.Text = ".pdf"; }
                    }
                    else if (selectedOutputIndex == 33)
                    {
                        // location of img for MIS styled string no input
                        filesTabPage.Text = "Enter your injecting text for the image that has the below html style: ";
                        lbl_InjectStyle.Text = "<img src=\"cid:attachment file name\".";
                        // Index 33 sets the same captions and controls as index 32. The two differ
                        // only in selectedOutputIndex, which other code can read.
                        userLabel.Text = "Insert image with injecting string and image filename embedded?";
                        gb_Attachments.Visible = true;
                        saveAttachmentsCheckBox.Visible = true;
                        chb_EmbedAttachments.Visible = true;
                        saveAttachmentsCheckBox.Enabled = true;
                        if (saveAttachmentsCheckBox.Checked == true)
                        {
                            chb_EmbedAttachments.Enabled = true;
                        }
                        else
                        {
                            chb_EmbedAttachments.Enabled = false;
                        }

                        getMailboxesCheckBox.Visible = true;
                        lbl_UseExtension.Visible = true;
                        lbl_UseExtension.Text = "Use before page no.";
                        if (getMailboxesCheckBox.Checked == true) { tb_Extension.Text = ".pdf"; }
                    }
                    else if (selectedOutputIndex == 34)
                    {
                        // import html form field to IMS
                        b_BlankImage.Visible = true;
                        // Index 34 repeats the index 14 setup with different captions. Because
                        // saveToGmailCheckBox is checked here, the shared tail shows neither the
                        // image picker nor the password field.
                        b_SelectImage.Visible = true;
                        saveToGmailCheckBox.Visible = true;
                        saveToGmailCheckBox.Checked = true;
                        // Formats the hr tag for OCR support
                        gb_Attachments.Visible = true;
                        saveAttachmentsCheckBox.Visible = true;
                        chb_EmbedAttachments.Visible = true;
                        saveAttachmentsCheckBox.Enabled = true;
                        if (saveAttachmentsCheckBox.Checked == true)
                        {
                            chb_EmbedAttachments.Enabled = true;
                        }
                        else
                        {
                            chb_EmbedAttachments.Enabled = false;
                        }
                        userLabel.Text = "Format this Field for direct html form field?";
                        // As with index 14, saveToGmailCheckBox was just set to true, so the
                        // default-image path is always the one taken here.
                        if (saveToGmailCheckBox.Checked == true)
                        {
                            gb_ImageSelect.Visible = false;
                            passwordLabel.Visible = false;
                            passwordTextBox.Visible = false;
                            b_SelectImage.Visible = false;
                            b_BlankImage.Visible = false;
                            checkBox_Google_ReplacePeriods.Visible = true;
                        }
                        else
                        {
                            checkBox_Google_ReplacePeriods.Visible = false;
                            b_SelectImage.Text = "Select html form field image";
                            b_BlankImage.Visible = true;
                            b_BlankImage.Text = "Blank Image";
                        }
                    }
                    else if (selectedOutputIndex == 35)
                    {
                        // Special Stripping of IMS form field
                        userLabel.Text = "Strip special special Form?";
                    }
                    else if (selectedOutputIndex == 36)
                    {
                        // Special Stripping of IMS form field format 1
                        userLabel.Text = "Strip special special Form?";
                    }
                    else if (selectedOutputIndex == 37)
                    {
                        // img for radio button default, no inputs required
                        userLabel.Text = "Should all radio buttons images be reformated?";
                    }

                    // Shared tail for the whole group. Indexes 35 and 36 set only a caption above
                    // and rely on this block for everything else.
                    strErrorMsg = "";
                    sameFolderCheckBox.Visible = false;
                    accountComboBox.Enabled = false;
                    accountComboBox.Visible = false;
                    optionLabel.Visible = false;

                    // Indexes 30–33 never use the image picker. The other indexes in this group
                    // show it only when the default image is not in use, which means indexes 15,
                    // 35, 36 and 37, where saveToGmailCheckBox stays false after the reset.
                    if (!(selectedOutputIndex == 30 || selectedOutputIndex == 31 ||
                        selectedOutputIndex == 32 || selectedOutputIndex == 33))
                    { 
                        // Worked through: index 15 or 37 shows the picker, since the checkbox is
                        // unchecked; 14 and 34 do not, since it is checked; 30 to 33 are excluded
                        // by the outer test.
                        if (!(saveToGmailCheckBox.Checked == true)) 
                        { 
                            gb_ImageSelect.Visible = true; 
                        }
                    }
                    else {gb_ImageSelect.Visible = false;}
                    // The destination controls are hidden for the whole field-format group, so the
                    // timestamp assigned to outputPathTextBox below is not shown to the user.
                    outputPanel.Visible = false;
                    outputPathTextBox.Visible = false;
                    browseButton.Visible = false;
                    userLabel.Visible = true;
                    userTextBox.Visible = true;
                    // Password visibility in this group works out as follows: 31 hides it; 14 and
                    // 34 leave it hidden because saveToGmailCheckBox is checked; 15, 30, 32, 33,
                    // 35, 36 and 37 show it.
                    if (selectedOutputIndex == 31)
                    {
                        passwordLabel.Visible = false;
                        passwordTextBox.Visible = false;
                    }
                    else
                    {
                        if (!(saveToGmailCheckBox.Checked == true))
                        {
                            passwordLabel.Visible = true;
                            passwordTextBox.Visible = true;
                        }
                    }
                    

                    // For this group the box holds only a timestamp in the form yyyy.MM.dd.HH.mm,
                    // with no folder part.
                    dt = DateTime.Now;
                    strTime = dt.ToString("yyyy.MM.dd.HH.mm");
                    outputPathTextBox.Text = strTime;

                    // getMailboxesCheckBox is enabled only for indexes 31–33, the ones that also make
                    // it visible above.
                    if (selectedOutputIndex == 31)
                    {
                        getMailboxesCheckBox.Enabled = true;
                    }
                    else if (selectedOutputIndex == 32 || selectedOutputIndex == 33)
                    {
                        // The server label and text box are reused as the input for text placed
                        // before the image filename. The port pair stays hidden because these
                        // formats need only one extra string.
                        serverLabel.Visible = true;
                        serverLabel.Text = "Text before image filename";
                        serverTextBox.Visible = true;
                        portLabel.Visible = false;
                        portTextBox.Visible = false;
                        getMailboxesCheckBox.Enabled = true;
                    }
                    else if (selectedOutputIndex == 37)
                    {
                        // Index 37 shows attachment options only here, in the tail, rather than in
                        // its own branch above. It also uses both the server and port inputs, with
                        // the server caption set to a per-page header.
                        gb_Attachments.Visible = true;
                        saveAttachmentsCheckBox.Visible = true;
                        chb_EmbedAttachments.Visible = true;
                        saveAttachmentsCheckBox.Enabled = true;
                        if (saveAttachmentsCheckBox.Checked == true)
                        {
                            chb_EmbedAttachments.Enabled = true;
                        }
                        else
                        {
                            chb_EmbedAttachments.Enabled = false;
                        }

                        serverLabel.Visible = true;
                        serverLabel.Text = "Header for each combined page";
                        portLabel.Visible = true;
                        serverTextBox.Visible = true;
                        portTextBox.Visible = true;
                    }
                    else
                    {
                        // This covers 14, 15, 30, 34, 35 and 36. The reset already hid these four
                        // controls, so this restates that state.
                        serverLabel.Visible = false;
                        portLabel.Visible = false;
                        serverTextBox.Visible = false;
                        portTextBox.Visible = false;
                    }
                    // Could have used switch, but I wanted to see the notation on IF vs SWITCH 
                }
                else if (selectedOutputIndex == 23)
                {
                    // .html
                    outputPanel.Visible = true;
                    // Index 23 builds its path the same way as index 0, ending in .html. "Report"
                    // gives Desktop\Report.html.
                    outputPathTextBox.Visible = true;
                    browseButton.Visible = true;
                    userLabel.Visible = false;
                    userTextBox.Visible = false;
                    passwordLabel.Visible = false;
                    passwordTextBox.Visible = false;
                    serverLabel.Visible = false;
                    portLabel.Visible = false;
                    serverTextBox.Visible = false;
                    portTextBox.Visible = false;

                    sameFolderCheckBox.Visible = false;
                    accountComboBox.Enabled = false;
                    accountComboBox.Visible = false;
                    optionLabel.Visible = false;
                    outputPathTextBox.Text = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
                    saveFileDialog.InitialDirectory = outputPathTextBox.Text;
                    strErrorMsg = "";// String.Empty;
                    dt = DateTime.Now;
                    strTime = dt.ToString("yyyy.MM.dd.HH.mm");      // Use current time
                    strFile = string.Empty;
                    if (strSaveAS_txtbx != "saveAs...") { strFile = strSaveAS_txtbx; }
                    else { strFile = strSaveAS_txtbx + "." + strTime; }
                    saveFileDialog.FileName = strFile;
                    saveFileDialog.Filter = "Internet (*.html) |*.html";
                    outputPathTextBox.Text = outputPathTextBox.Text + "\\" + strFile + ".html";
                }
                else
                {
                    // This covers every index not handled above, including -1. It starts with the
                    // account list and option label shown, and the sub-branches hide them where a
                    // format does not use them.
                    accountComboBox.Enabled = true;
                    accountComboBox.Visible = true;
                    optionLabel.Visible = true;
                    outputPanel.Visible = true;
                    outputPathTextBox.Visible = true;
                    browseButton.Visible = true;
                    userLabel.Visible = false;
                    userTextBox.Visible = false;
                    passwordLabel.Visible = false;
                    passwordTextBox.Visible = false;
                    serverLabel.Visible = false;
                    portLabel.Visible = false;
                    serverTextBox.Visible = false;
                    portTextBox.Visible = false;

                    // Formats that need previous page(s) name
                    if (selectedOutputIndex == 21)
                    {
                        // Folder boxes 1 to 6 are shown and checked with the default captions
                        // restored by the reset. Box 7 stays hidden because only index 22 shows
                        // it.
                        chb_Folder1.Visible = true;
                        chb_Folder2.Visible = true;
                        chb_Folder3.Visible = true;
                        chb_Folder4.Visible = true;
                        chb_Folder5.Visible = true;
                        chb_Folder6.Visible = true;
                        chb_Folder1.Checked = true;
                        chb_Folder2.Checked = true;
                        chb_Folder3.Checked = true;
                        chb_Folder4.Checked = true;
                        chb_Folder5.Checked = true;
                        chb_Folder6.Checked = true;

                        accountComboBox.Enabled = false;
                        sameFolderCheckBox.Visible = false;
                        optionLabel.Visible = false;
                        accountComboBox.Visible = false;

                        // Index 21 builds its own Desktop path and skips the same-folder logic
                        // further down. "Report" gives Desktop\Report, a path with no extension.
                        dt = DateTime.Now;
                        strTime = dt.ToString("yyyy.MM.dd.HH.mm");
                        startTextFile = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);

                        if (strSaveAS_txtbx != "saveAs...") { startTextFile = startTextFile + "\\" + strSaveAS_txtbx; }
                        else { startTextFile = startTextFile + "\\" + strSaveAS_txtbx + "." + strTime; }
                        outputPathTextBox.Text = startTextFile;
                        strErrorMsg = "";// String.Empty;
                    }
                    else if (selectedOutputIndex == 26)
                    {
                        // jet1 .template
                        sameFolderCheckBox.Visible = false;
                        // The flag is cleared before the lookup and set true only once a candidate
                        // folder is found. Any failure below leaves it false.
                        isJetDirExists = false;
                        accountComboBox.Enabled = false;
                        accountComboBox.Visible = false;
                        optionLabel.Visible = false;
                        // Index 26 looks under the roaming ApplicationData folder. Index 27 uses
                        // LocalApplicationData instead.
                        string dirPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
                        dirPath += @"\Jet";
                        string errMsg;
                        MessageBoxButtons buttons;
                        if (!Directory.Exists(dirPath))
                        {
                            // Jet Home Dir not found, send error message.
                            errMsg = "Error in finding Jet Home Directory! Exiting...";
                            // After the warning, nothing else in this branch runs.
                            // outputPathTextBox keeps the empty text set by the reset, and
                            // strExportRoot is left as it was.
                            buttons = MessageBoxButtons.OK;
                            //  Displays the MessageBox.
                            MessageBox.Show(errMsg, windowTitle, buttons, MessageBoxIcon.Warning);
                        }
                        else
                        {

                            // Jet Home found, get subkey
                            string strKey = string.Empty;
                            // The first line of the settings file is skipped and the second
                            // supplies the key once the opening tag text is removed. A second line
                            // of "<user_setting_frameNumsKey>abc" yields "abc". A missing or
                            // unreadable file also ends in the catch, giving an empty key.
                            try
                            {
                                string settingsFilePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
                                settingsFilePath = settingsFilePath + @"\Jet\Settings\JetSettings.xml";
                                using (System.IO.StreamReader file = new System.IO.StreamReader(settingsFilePath))
                                {
                                    file.ReadLine();
                                    strKey = file.ReadLine();
                                    // If the file has fewer than two lines, ReadLine returns null
                                    // and Replace throws. The catch turns that into an empty key.
                                    strKey = strKey.Replace("<user_setting_frameNumsKey>", "");
                                }
                            }
                            catch { strKey = string.Empty; }

                            // Have Jet Home and subkey
                            strErrorMsg = "";// String.Empty;
                            // directoryInfo is used only by the fallback search when the key does
                            // not name an existing subfolder.
                            DirectoryInfo directoryInfo = new DirectoryInfo(dirPath);

                            string guessedJetKeyPath = string.Empty;
                            // The length test is needed. With an empty key the path becomes
                            // dirPath plus "\", which exists because dirPath was checked above, so
                            // without the test the Jet root itself would be chosen.
                            if (Directory.Exists(dirPath + @"\" + strKey) && strKey.Length > 0)
                            {
                                guessedJetKeyPath = dirPath + @"\" + strKey;
                            }
                            else
                            {
                                // Only the immediate subfolders of Jet are searched. The first one
                                // enumerated whose name ends in "CsTemplate" wins, in whatever
                                // order the file system returns.
                                foreach (var dir in directoryInfo.EnumerateDirectories())
                                {

                                    // DirectoryInfo.Name holds no path separator, so the name itself
                                    // is matched against "CsTemplate".
                                    if (dir.Name.EndsWith("CsTemplate"))
                                    {
                                        guessedJetKeyPath = dir.FullName;
                                        break;
                                    }
                                }
                            }
                            
                            // found
                            if (guessedJetKeyPath.Length > 0)
                            {
                                // From here on strExportRoot and the shown path point at the Temp
                                // folder under the chosen subfolder. That Temp folder is not
                                // checked for existence in this branch.
                                isJetDirExists = true;
                                guessedJetKeyPath += @"\Temp";
                                strExportRoot = guessedJetKeyPath;
                                outputPathTextBox.Text = strExportRoot;
                            }
                            else
                            {
                                // Did not find Installed Jet, give error message
                                string errMsg1 = "Did not find Installed Jet! Exiting...";
                                MessageBoxButtons buttons1 = MessageBoxButtons.OK;
                                MessageBox.Show(errMsg1, windowTitle, buttons1, MessageBoxIcon.Warning);
                            }
                        }

                    }
                    else if (selectedOutputIndex == 27)
                    {
                        // Index 27 needs both Jet and Jet\Temp under LocalApplicationData. If
                        // either is missing it shows no message, leaves isJetDirExists false,
                        // keeps the path box empty and does not touch strErrorMsg.
                        sameFolderCheckBox.Visible = false;
                        isJetDirExists = false;
                        accountComboBox.Enabled = false;
                        accountComboBox.Visible = false;
                        optionLabel.Visible = false;
                        string dirPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
                        dirPath += @"\Jet";
                        if (Directory.Exists(dirPath))
                        {
                            strErrorMsg = "";// String.Empty;
                            dirPath += @"\Temp";
                            if (Directory.Exists(dirPath))
                            {
                                isJetDirExists = true;
                                strExportRoot = dirPath;
                                outputPathTextBox.Text = strExportRoot;
                            }
                        }
                    }
                    else
                    {
                        if (
                            selectedOutputIndex == 5 ||
                            selectedOutputIndex == 12 ||
                            selectedOutputIndex == 13 ||
                            selectedOutputIndex == 24 ||
                            selectedOutputIndex == 26 ||
                            selectedOutputIndex == 27
                            )
                        {
                            // Indexes 5, 12, 13 and 24 reach this block and get no account choice
                            // and no same-folder option.
                            accountComboBox.Enabled = false;
                            accountComboBox.Visible = false;
                            sameFolderCheckBox.Visible = false;
                            optionLabel.Visible = false;
                            // sameFolderCheckBox is hidden twice in this block. For these indexes it
                            // stays visible only if it was shown earlier, and it never is.
                            sameFolderCheckBox.Visible = false;

                            if (selectedOutputIndex == 13)
                            {
                                // txt
                                chb_NoCrLf.Visible = true;
                            }
                        }
                        else
                        {
                            // Every other index here, such as 22, 25, 28 or -1, offers the account
                            // list and the same-folder option. Index 25 then hides the same-folder
                            // option again just below.
                            accountComboBox.Enabled = true;
                            accountComboBox.Visible = true;
                            sameFolderCheckBox.Visible = true;
                            optionLabel.Visible = true;
                        }

                        // Last set in group
                        if (selectedOutputIndex == 25)
                        {
                            // xml
                            sameFolderCheckBox.Visible = false;
                        }

                        // For index 22 all seven folder boxes are shown, box 1 and box 6 get
                        // longer captions, and the hint label appears. None are checked, because
                        // the reset cleared them.
                        if (selectedOutputIndex == 22)
                        {
                            // tiff
                            chb_Folder1.Text = "Users/your profile/My Documents";
                            chb_Folder1.Visible = true;
                            chb_Folder2.Visible = true;
                            chb_Folder3.Visible = true;
                            chb_Folder4.Visible = true;
                            chb_Folder5.Visible = true;
                            chb_Folder6.Visible = true;
                            chb_Folder6.Text = "this is a sub folder(s) below Email Crawler";
                            chb_Folder7.Visible = true;
                            lbl_SubFolderHint.Visible = true;
                        }

                        // sameFolderCheckBox.Checked was reset to false at the start of this method,
                        // so on a format change this branch does not run and the Desktop default
                        // below is always used.
                        if (sameFolderCheckBox.Checked == true)
                        {
                            // The output folder is the parent of strSourceDirectory.
                            // "C:\Mail\Inbox" gives "C:\Mail", and a value with no backslash is
                            // used whole. Browsing is then disabled so the path stays tied to the
                            // source.
                            int idx = strSourceDirectory.LastIndexOf('\\');
                            if (!(idx == -1))
                            {
                                outputPathTextBox.Text = strSourceDirectory.Substring(0, idx);
                            }
                            else outputPathTextBox.Text = strSourceDirectory;

                            strErrorMsg = "";//String.Empty;
                            browseButton.Enabled = false;
                        }
                        else
                        {
                            // This is the path normally taken, since the reset unchecks the
                            // same-folder option. It builds a fresh Desktop path from
                            // strSaveAS_txtbx and the current time.
                            dt = DateTime.Now;
                            strTime = dt.ToString("yyyy.MM.dd.HH.mm");
                            startTextFile = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
                            if (selectedOutputIndex == 28)
                            {
                                // zip
                                if (strSaveAS_txtbx != "saveAs...")
                                {
                                    // For index 28 the chosen name becomes a folder that holds a
                                    // fixed archive name. "Report" gives
                                    // Desktop\Report\zipped_files.zip.
                                    startTextFile = startTextFile + "\\" + strSaveAS_txtbx + "\\zipped_files.zip";
                                }
                                else
                                {
                                    startTextFile = startTextFile + "\\" + strSaveAS_txtbx + "." + strTime;
                                    startTextFile = startTextFile + "\\zipped_files.zip";
                                }
                            }
                            else
                            {
                                // All other formats use the name as the output folder or file stem
                                // with no extension. "Report" gives Desktop\Report.
                                if (strSaveAS_txtbx != "saveAs...") { startTextFile = startTextFile + "\\" + strSaveAS_txtbx; }
                                else { startTextFile = startTextFile + "\\" + strSaveAS_txtbx + "." + strTime; }
                            }
                            outputPathTextBox.Text = startTextFile;
                            strErrorMsg = "";//String.Empty;
                        }
                    }
                }
            }
            return;   // End switch on format as
        }

        #endregion
    }
}
