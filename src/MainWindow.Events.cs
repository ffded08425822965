/*
 * Handles the main window's control events: it sets the first view on load, keeps the status
 * label, filter controls, type labels and output path in step with checkboxes, radio buttons and
 * the selected tab, and opens pages chosen by selectedOutputIndex. The restore and save click
 * handlers share one settings format. It is a header key, then, for each of eight filters in a
 * fixed order, a checked or unchecked marker and, when checked, that filter's values. All parts
 * are joined by a separator key, UTF-8 encoded and stored as Base64 text. Restore reads by
 * position, so both handlers must keep the same field order. selectedOutputIndex, converkit and
 * outputPrefix are shared class state that these handlers read or set.
 */
using System;
using System.Windows.Forms;

namespace MSGConverter
{
    public partial class MainWindow
    {
        /// <summary>
        /// Sets the window's first state: the first tab, hidden browse and restore controls,
        /// enabled date and time zone controls, and the browse status text. converkit gets its
        /// first value here, and ChkPath_CheckedChanged later replaces it.
        /// </summary>
        private void MainWindow_Load_1(object sender, EventArgs e)
        {
            mainTabControl.SelectedIndex = 0;
            this.browseButton.Visible = false;
            txtRestoreFile.Visible = false;
            txtRestoreFile.Text = "";
            converkit = xvb.KeyChain.GetKeyUnlocked(3458);
            btnBrwsRestoreFile.Enabled = false;
            btnBrwsRestoreFile.Visible = false;
            lblChkIntro.Visible = false;
            lbl1Intro.Visible = false;
            outputPathTextBox.Visible = false;
            lbl3Intro.Visible = false;
            pnlPlstType.Visible = true;
            pnlDtType.Visible = true;
            // With selectedOutputIndex 31 both type labels stay hidden. ChkAddSkipLog_CheckedChanged can show
            // them again later.
            if (selectedOutputIndex == 31)
            {
                lbl1Type.Visible = false;
                lbl2Type.Visible = false;
            }
            else
            {
                lbl1Type.Visible = true;
                lbl2Type.Visible = true;
            }
            pnlDtType.Enabled = true;
            lbl2Type.Enabled = true;
            listTimeZone.Enabled = true;
            listTimeZone2.Enabled = true;
            // The same status key as the browse case in TabControl_Main_SelectedIndexChanged and
            // RdbManual_CheckedChanged, so the window opens showing the browse status.
            statusLabel.Text = xvb.KeyChain.GetKeyUnlocked(611);
        }

        /// <summary>
        /// Acts only when the selected tab's trimmed text equals the key text. Other tabs leave
        /// the status label as it is.
        /// </summary>
        private void TabControl_Main_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Trim lets a tab caption with surrounding spaces still match the key text.
            string currentSelectedTab = mainTabControl.SelectedTab.Text.Trim();
            if (currentSelectedTab == xvb.KeyChain.GetKeyUnlocked(565))
            {
                // The configuration check runs only when both the filter box and the subject
                // filter box are checked, and its return value is dropped.
                if (enableFilterCheckBox.Checked && subjectFilterCheckBox.Checked)
                {
                    _ = CheckBase64Configuration();
                }

                // A status label already showing the text of key 871 is kept. Any other text is
                // replaced.
                if (statusLabel.Text != xvb.KeyChain.GetKeyUnlocked(871))
                    statusLabel.Text = xvb.KeyChain.GetKeyUnlocked(594);

                // For selectedOutputIndex 31 to 33 with browse mode selected, the browse status text
                // overrides the one set just above.
                if (selectedOutputIndex == 31 || selectedOutputIndex == 32 || selectedOutputIndex == 33)
                {
                    if (rdbBrowse.Checked)
                    {
                        statusLabel.Text = xvb.KeyChain.GetKeyUnlocked(611);
                    }
                }
            }
        }

        /// <summary>
        /// Reads rdbBrowse rather than the sender, so this handler gives the right text whichever
        /// radio button raised the event. Any state other than browse shows the text of key 550.
        /// </summary>
        private void RdbManual_CheckedChanged(object sender, EventArgs e)
        {
            if (rdbBrowse.Checked) statusLabel.Text = xvb.KeyChain.GetKeyUnlocked(611);
            else statusLabel.Text = xvb.KeyChain.GetKeyUnlocked(550);
        }

        /// <summary>
        /// Follows chkIsShareFolder, not the sender, so tsTempDir is enabled exactly while that box
        /// is checked.
        /// </summary>
        private void ChkTmpDir_CheckedChanged(object sender, EventArgs e)
        {
            if (chkIsShareFolder.Checked) tsTempDir.Enabled = true;
            else tsTempDir.Enabled = false;
        }

        /// <summary>
        /// Only copies the temp folder list's current index into tempDirIndex. Nothing else changes
        /// when this box toggles.
        /// </summary>
        private void ChkIsModifyAttachDisplayName_CheckedChanged(object sender, EventArgs e)
        {
            tempDirIndex = tsTempDir.SelectedIndex;
        }

        /// <summary>
        /// Shows or hides every filter control together, following enableFilterCheckBox. Only
        /// visibility changes: checked states and texts stay as they are, so hidden filters keep
        /// their values. btnBrowsSe_Click still writes those values, because it reads Checked, not
        /// Visible.
        /// </summary>
        private void chkEnableReplaceInvalidBase64_CheckedChanged(object sender, EventArgs e)
        {
            if (enableFilterCheckBox.Checked)
            {
                optionsNoteLabel.Visible = true;
                dateFilterCheckBox.Visible = true;
                optChkSenderFilter.Visible = true;
                toFilterCheckBox.Visible = true;
                fromFilterCheckBox.Visible = true;
                bccFilterCheckBox.Visible = true;
                subjectFilterCheckBox.Visible = true;
                startDatePicker.Visible = true;
                endDatePicker.Visible = true;
                lblDateTo.Visible = true;
                txtSender.Visible = true;
                fromFilterTextBox.Visible = true;
                toFilterTextBox.Visible = true;
                txtbcc.Visible = true;
                subjectFilterTextBox.Visible = true;
                ccFilterCheckBox.Visible = true;
                txtCc.Visible = true;
            }
            else
            {
                optionsNoteLabel.Visible = false;
                dateFilterCheckBox.Visible = false;
                optChkSenderFilter.Visible = false;
                toFilterCheckBox.Visible = false;
                fromFilterCheckBox.Visible = false;
                bccFilterCheckBox.Visible = false;
                subjectFilterCheckBox.Visible = false;
                startDatePicker.Visible = false;
                endDatePicker.Visible = false;
                lblDateTo.Visible = false;
                txtSender.Visible = false;
                fromFilterTextBox.Visible = false;
                toFilterTextBox.Visible = false;
                txtbcc.Visible = false;
                subjectFilterTextBox.Visible = false;
                ccFilterCheckBox.Visible = false;
                txtCc.Visible = false;
            }
        }

        private void btnBrowsRes_Click(object sender, EventArgs e)
        {
            // Cancel leaves the form untouched. Any other result reads the chosen file.
            DialogResult response = openSettingsFileDialog.ShowDialog();
            if (response == DialogResult.Cancel)
            {
            }
            else
            {
                try
                {
                    string fileName = openSettingsFileDialog.FileName;
                    // Reverses the steps of btnBrowsSe_Click. The file bytes read as UTF-8 give
                    // the Base64 text, which decodes to the UTF-8 settings text. Invalid Base64
                    // throws and lands in the catch below.
                    byte[] SafeBytes = System.IO.File.ReadAllBytes(fileName);
                    string base64Text = System.Text.Encoding.UTF8.GetString(SafeBytes);
                    byte[] data = Convert.FromBase64String(base64Text);
                    string decodedText = System.Text.Encoding.UTF8.GetString(data);
                    // The header key only has to occur somewhere in the text, not at the start.
                    // Without it the error message is shown and nothing on the form changes.
                    if (decodedText.IndexOf(xvb.KeyChain.GetKeyUnlocked(38645), 0) == -1)
                    {
                        string message = xvb.KeyChain.GetKeyUnlocked(38674);
                        System.Windows.Forms.MessageBox.Show(message, windowTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                        return;
                    }
                    // The text is split on the whole separator key, as the save handler writes it
                    // after each field. Empty entries are kept, so an empty filter text still
                    // takes its place and the fields after it stay in order.
                    string[] items = decodedText.Split(new string[] { xvb.KeyChain.GetKeyUnlocked(31793) }, StringSplitOptions.None);
                    // Item 0 is the header, so reading starts at 1. Each block below reads one
                    // marker. The checked marker is followed by that filter's values; any other
                    // value counts as unchecked and moves on by one item. Example: with only the
                    // sender filter on and text a, the items are header, U, C, a, U, U, U, U, U, U
                    // and a trailing empty item. i then runs 1, 2, 4, 5 and on, and ends at 10.
                    int i = 1;
                    if (items[i] == xvb.KeyChain.GetKeyUnlocked(38729))
                    {
                        i = i + 1;
                        dateFilterCheckBox.Checked = true;
                        // Convert.ToDateTime parses with the current culture, the same culture the
                        // parameterless ToString uses when saving.
                        DateTime parsedDate = Convert.ToDateTime(items[i]);
                        i = i + 1;
                        DateTime since = parsedDate;
                        parsedDate = Convert.ToDateTime(items[i]);
                        i = i + 1;
                        DateTime until = parsedDate;
                        // Both pickers are set only after both dates have parsed, so a bad second
                        // date leaves the pickers unchanged. The date checkbox is already checked
                        // by then.
                        startDatePicker.Value = since;
                        endDatePicker.Value = until;
                    }
                    else
                    {
                        i = i + 1;
                        dateFilterCheckBox.Checked = false;
                    }
                    if (items[i] == xvb.KeyChain.GetKeyUnlocked(38729))
                    {
                        i = i + 1;
                        optChkSenderFilter.Checked = true;
                        string filterText = items[i];
                        i = i + 1;
                        txtSender.Text = filterText;
                    }
                    else
                    {
                        i = i + 1;
                        optChkSenderFilter.Checked = false;
                    }
                    if (items[i] == xvb.KeyChain.GetKeyUnlocked(38729))
                    {
                        i = i + 1;
                        fromFilterCheckBox.Checked = true;
                        string filterText = items[i];
                        i = i + 1;
                        fromFilterTextBox.Text = filterText;
                    }
                    else
                    {
                        i = i + 1;
                        fromFilterCheckBox.Checked = false;
                    }
                    if (items[i] == xvb.KeyChain.GetKeyUnlocked(38729))
                    {
                        i = i + 1;
                        toFilterCheckBox.Checked = true;
                        string filterText = items[i];
                        i = i + 1;
                        toFilterTextBox.Text = filterText;
                    }
                    else
                    {
                        i = i + 1;
                        toFilterCheckBox.Checked = false;
                    }
                    if (items[i] == xvb.KeyChain.GetKeyUnlocked(38729))
                    {
                        i = i + 1;
                        ccFilterCheckBox.Checked = true;
                        string filterText = items[i];
                        i = i + 1;
                        txtCc.Text = filterText;
                    }
                    else
                    {
                        i = i + 1;
                        ccFilterCheckBox.Checked = false;
                    }
                    if (items[i] == xvb.KeyChain.GetKeyUnlocked(38729))
                    {
                        i = i + 1;
                        bccFilterCheckBox.Checked = true;
                        string filterText = items[i];
                        i = i + 1;
                        txtbcc.Text = filterText;
                    }
                    else
                    {
                        i = i + 1;
                        bccFilterCheckBox.Checked = false;
                    }
                    if (items[i] == xvb.KeyChain.GetKeyUnlocked(38729))
                    {
                        i = i + 1;
                        subjectFilterCheckBox.Checked = true;
                        string filterText = items[i];
                        i = i + 1;
                        subjectFilterTextBox.Text = filterText;
                    }
                    else
                    {
                        i = i + 1;
                        subjectFilterCheckBox.Checked = false;
                    }
                    // The last field is a marker only, with no text after it.
                    if (items[i] == xvb.KeyChain.GetKeyUnlocked(38729))
                    {
                        i = i + 1;
                        optChkExcFilter.Checked = true;
                    }
                    else
                    {
                        i = i + 1;
                        optChkExcFilter.Checked = false;
                    }
                    // A file with too few items throws an index error into the catch. Boxes and
                    // texts set before that point stay as restored.
                    var message2 = xvb.KeyChain.GetKeyUnlocked(38738);
                    System.Windows.Forms.MessageBox.Show(message2, windowTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                }
                catch
                {
                    // Any read, decode, parse or index failure shows the same message as a missing
                    // header.
                    var message = xvb.KeyChain.GetKeyUnlocked(38674);
                    System.Windows.Forms.MessageBox.Show(message, windowTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Builds the settings text that btnBrowsRes_Click reads and writes it to a file the user
        /// picks. Each field block has its own try with an empty catch, so the save goes on past a
        /// failing block. The outer catch ends the whole save silently.
        /// </summary>
        private void btnBrowsSe_Click(object sender, EventArgs e)
        {
            try
            {
                string timeNow_REST;
                DateTime localTime = DateTime.Now;
                // The proposed file name is the current local time in the key format plus a key
                // suffix, so each save offers a new name.
                timeNow_REST = localTime.ToString(xvb.KeyChain.GetKeyUnlocked(1508));
                timeNow_REST += xvb.KeyChain.GetKeyUnlocked(38831);
                saveLogFileDialog.FileName = timeNow_REST;
                if (saveLogFileDialog.ShowDialog() == DialogResult.OK)
                {
                    string fileName = saveLogFileDialog.FileName;
                    // The header key and a separator come first. btnBrowsRes_Click checks for the
                    // header and starts reading after it.
                    string str = xvb.KeyChain.GetKeyUnlocked(38645);
                    str += xvb.KeyChain.GetKeyUnlocked(31793);
                    try
                    {
                        // When checked, this writes the checked marker and both dates, each
                        // followed by the separator. When unchecked, it writes only the unchecked
                        // marker. Every field below keeps this pattern, which tells restore how
                        // many items to consume.
                        if (dateFilterCheckBox.Checked)
                        {
                            str += xvb.KeyChain.GetKeyUnlocked(38729);
                            str += xvb.KeyChain.GetKeyUnlocked(31793);
                            DateTime since = startDatePicker.Value;
                            DateTime until = endDatePicker.Value;
                            // ToString() with no format uses the current culture, as restore's
                            // Convert.ToDateTime does.
                            str += since.ToString();
                            str += xvb.KeyChain.GetKeyUnlocked(31793);
                            str += until.ToString();
                            str += xvb.KeyChain.GetKeyUnlocked(31793);
                        }
                        else
                        {
                            str += xvb.KeyChain.GetKeyUnlocked(38860);
                            str += xvb.KeyChain.GetKeyUnlocked(31793);
                        }
                    }
                    catch { }
                    try
                    {
                        if (optChkSenderFilter.Checked)
                        {
                            str += xvb.KeyChain.GetKeyUnlocked(38729);
                            str += xvb.KeyChain.GetKeyUnlocked(31793);
                            // The text is written as it stands. An empty text still adds its own
                            // empty item between two separators, so later positions do not move.
                            string senderText = txtSender.Text.ToString();
                            str += senderText.ToString();
                            str += xvb.KeyChain.GetKeyUnlocked(31793);
                        }
                        else
                        {
                            str += xvb.KeyChain.GetKeyUnlocked(38860);
                            str += xvb.KeyChain.GetKeyUnlocked(31793);
                        }
                    }
                    catch { }
                    try
                    {
                        if (fromFilterCheckBox.Checked)
                        {
                            str += xvb.KeyChain.GetKeyUnlocked(38729);
                            str += xvb.KeyChain.GetKeyUnlocked(31793);
                            string from = fromFilterTextBox.Text.ToString();
                            str += from.ToString();
                            str += xvb.KeyChain.GetKeyUnlocked(31793);
                        }
                        else
                        {
                            str += xvb.KeyChain.GetKeyUnlocked(38860);
                            str += xvb.KeyChain.GetKeyUnlocked(31793);
                        }
                    }
                    catch { }
                    try
                    {
                        if (toFilterCheckBox.Checked)
                        {
                            str += xvb.KeyChain.GetKeyUnlocked(38729);
                            str += xvb.KeyChain.GetKeyUnlocked(31793);
                            string to = toFilterTextBox.Text.ToString();
                            str += to.ToString();
                            str += xvb.KeyChain.GetKeyUnlocked(31793);
                        }
                        else
                        {
                            str += xvb.KeyChain.GetKeyUnlocked(38860);
                            str += xvb.KeyChain.GetKeyUnlocked(31793);
                        }
                    }
                    catch { }
                    try
                    {
                        if (ccFilterCheckBox.Checked)
                        {
                            str += xvb.KeyChain.GetKeyUnlocked(38729);
                            str += xvb.KeyChain.GetKeyUnlocked(31793);
                            string cc = txtCc.Text.ToString();
                            str += cc.ToString();
                            str += xvb.KeyChain.GetKeyUnlocked(31793);
                        }
                        else
                        {
                            str += xvb.KeyChain.GetKeyUnlocked(38860);
                            str += xvb.KeyChain.GetKeyUnlocked(31793);
                        }
                    }
                    catch { }
                    try
                    {
                        if (bccFilterCheckBox.Checked)
                        {
                            str += xvb.KeyChain.GetKeyUnlocked(38729);
                            str += xvb.KeyChain.GetKeyUnlocked(31793);
                            string bcc = txtbcc.Text.ToString();
                            str += bcc.ToString();
                            str += xvb.KeyChain.GetKeyUnlocked(31793);
                        }
                        else
                        {
                            str += xvb.KeyChain.GetKeyUnlocked(38860);
                            str += xvb.KeyChain.GetKeyUnlocked(31793);
                        }
                    }
                    catch { }

                    try
                    {
                        if (subjectFilterCheckBox.Checked)
                        {
                            str += xvb.KeyChain.GetKeyUnlocked(38729);
                            str += xvb.KeyChain.GetKeyUnlocked(31793);
                            string subject = subjectFilterTextBox.Text.ToString();
                            str += subject.ToString();
                            str += xvb.KeyChain.GetKeyUnlocked(31793);
                        }
                        else
                        {
                            str += xvb.KeyChain.GetKeyUnlocked(38860);
                            str += xvb.KeyChain.GetKeyUnlocked(31793);
                        }
                    }
                    catch { }

                    // The exclude filter writes only a marker, matching the marker-only read at
                    // the end of restore.
                    try
                    {
                        if (optChkExcFilter.Checked)
                        {
                            str += xvb.KeyChain.GetKeyUnlocked(38729);
                            str += xvb.KeyChain.GetKeyUnlocked(31793);
                        }
                        else
                        {
                            str += xvb.KeyChain.GetKeyUnlocked(38860);
                            str += xvb.KeyChain.GetKeyUnlocked(31793);
                        }
                    }
                    catch { }
                    try
                    {
                        // The text is Base64-encoded from its UTF-8 bytes, and the Base64 text is
                        // then written as UTF-8 bytes. Restore undoes these steps in reverse
                        // order.
                        var SafeBytes = System.Text.Encoding.UTF8.GetBytes(str);
                        str = Convert.ToBase64String(SafeBytes);
                        System.IO.File.WriteAllBytes(fileName, System.Text.Encoding.UTF8.GetBytes(str));
                    }
                    // A file that cannot be written ends the save as the outer catch does, with
                    // no message that it was saved.
                    catch { return; }
                    // Reached only after the file write has succeeded.
                    var mesg1 = xvb.KeyChain.GetKeyUnlocked(38871);
                    System.Windows.Forms.MessageBox.Show(mesg1, windowTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Both branches build the same dated name: prefix, key text, then the time in the key
        /// format. Both put a default path on the desktop into outputPathTextBox. The unchecked branch
        /// appends an extra key suffix to the path that the checked branch leaves out.
        /// </summary>
        private void ChkPath_CheckedChanged(object sender, EventArgs e)
        {
            if (chkPath.Checked)
            {
                // Both the text box and the folder dialog's path are cleared before the new
                // default is built, so no earlier folder choice carries over.
                outputPathTextBox.Text = string.Empty;
                outputFolderBrowserDialog.SelectedPath = string.Empty;
                DateTime time = DateTime.Now;
                string timeStamp = time.ToString(xvb.KeyChain.GetKeyUnlocked(23307));
                string fileName = outputPrefix + xvb.KeyChain.GetKeyUnlocked(3455) + timeStamp;
                // The save dialog gets the bare name. Only the text box gets the desktop folder in
                // front of it.
                saveFileDialog.FileName = fileName;
                string defaultPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
                defaultPath = defaultPath + xvb.KeyChain.GetKeyUnlocked(3452) + outputPrefix + xvb.KeyChain.GetKeyUnlocked(3455) + timeStamp;
                outputPathTextBox.Text = defaultPath;
                // converkit gets the same key in both branches, replacing the value set on load.
                converkit = xvb.KeyChain.GetKeyUnlocked(3548);
            }
            else
            {
                converkit = xvb.KeyChain.GetKeyUnlocked(3548);
                DateTime time = DateTime.Now;
                string timeStamp = time.ToString(xvb.KeyChain.GetKeyUnlocked(23307));
                string fileName = outputPrefix + xvb.KeyChain.GetKeyUnlocked(3455) + timeStamp;
                saveFileDialog.FileName = fileName;
                outputPathTextBox.Text = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
                outputPathTextBox.Text = outputPathTextBox.Text + xvb.KeyChain.GetKeyUnlocked(3452) + fileName + xvb.KeyChain.GetKeyUnlocked(13745);
            }
        }

        /// <summary>
        /// Runs the same check as the tab handler, here with no filter condition. Its result is
        /// ignored.
        /// </summary>
        private void ShowConfigFileInformation(object sender, EventArgs e)
        {
            CheckBase64Configuration();
        }

        /// <summary>
        /// Opens a help page chosen by selectedOutputIndex. Entry 15 has its own page. Entries 14 and
        /// 34 choose between two pages by folder mode. Every other entry opens a shared default page.
        /// </summary>
        private void SelOne_Click(object sender, EventArgs e)
        {
            if (selectedOutputIndex == 15)
            {
                // The key text becomes the ProcessStartInfo file name. The returned process is
                // discarded.
                _ = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(xvb.KeyChain.GetKeyUnlocked(22569)));
            }
            else if (selectedOutputIndex == 14 || selectedOutputIndex == 34)
            {
                // chkSelFodlr is the same folder mode box that ChkAddSkipLog_CheckedChanged reads.
                if (chkSelFodlr.Checked)
                {
                    _ = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(xvb.KeyChain.GetKeyUnlocked(38964)));
                }
                else
                {
                    _ = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(xvb.KeyChain.GetKeyUnlocked(21972)));
                }
            }
            else
            {
                _ = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(xvb.KeyChain.GetKeyUnlocked(39059)));
            }
        }

        /// <summary>
        /// All six folder boxes follow selectAllCheckBox. Unchecking it therefore clears every one,
        /// including boxes that were checked by hand before.
        /// </summary>
        private void ChkSlctAll_CheckedChanged(object sender, EventArgs e)
        {
            if (selectAllCheckBox.Checked)
            {
                inboxCheckBox.Checked = true;
                sentCheckBox.Checked = true;
                draftsCheckBox.Checked = true;
                deletedCheckBox.Checked = true;
                junkCheckBox.Checked = true;
                outboxCheckBox.Checked = true;
            }
            else
            {
                inboxCheckBox.Checked = false;
                sentCheckBox.Checked = false;
                draftsCheckBox.Checked = false;
                deletedCheckBox.Checked = false;
                junkCheckBox.Checked = false;
                outboxCheckBox.Checked = false;
            }
        }

        /// <summary>
        /// Switches labels and skip options between folder mode and file mode according to
        /// chkSelFodlr, not the sender. Folder mode hides both skip boxes, the file mode label and
        /// both type labels. File mode shows them and resets their texts.
        /// </summary>
        private void ChkAddSkipLog_CheckedChanged(object sender, EventArgs e)
        {

            if (chkSelFodlr.Checked)
            {
                lblFileMode.Visible = false;
                // Once this handler runs, the type labels follow only the mode, not the entry 31
                // rule applied on load.
                lbl1Type.Visible = false;
                lbl2Type.Visible = false;
                chkAddSkipLog2.Visible = false;
                chkSkipLogAll.Visible = false;
                lblFolderMode.Visible = true;
            }
            else
            {
                lblFolderMode.Visible = false;
                lblFileMode.Visible = true;
                lbl1Type.Visible = true;
                lbl2Type.Visible = true;
                // In file mode the first type label always gets this text, whatever selectedOutputIndex set
                // before.
                lbl1Type.Text = xvb.KeyChain.GetKeyUnlocked(7023);
                chkSkipLogAll.Visible = true;
                chkAddSkipLog2.Visible = true;
                // Entry 34 uses its own text for the skip-all box. All other entries share one
                // text.
                if (selectedOutputIndex == 34) chkSkipLogAll.Text = xvb.KeyChain.GetKeyUnlocked(39144);
                else chkSkipLogAll.Text = xvb.KeyChain.GetKeyUnlocked(13803);
                chkAddSkipLog2.Visible = true;
                // The add-skip box text is the same for every entry, unlike the skip-all text
                // above.
                chkAddSkipLog2.Text = xvb.KeyChain.GetKeyUnlocked(13910);
            }
        }
    }
}
