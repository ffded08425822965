/*
 * Checks the mail login for the selected output option, starts the conversion on a worker thread
 * and lets the user choose the output path. convertWorker_DoWork picks a login routine from
 * selectedOutputIndex. For the Gmail options with saveToGmailCheckBox ticked, GmailOption gets a
 * Google token. For the other options it tests the IMAP login with one or more attempts and
 * creates the target folder, and only then calls performTask. performTask and startTask move
 * themselves onto the UI thread through Invoke, lock the inputs and run ProcessDirectories on a
 * new thread. The server, port, user name, password or token are left in form fields before the
 * worker starts, and browseButton_Click fills outputPathTextBox from a folder or save dialog.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Printing;

using Aspose.Pdf;

using AsposeEmail = Aspose.Email;

using Google.Apis.Auth.OAuth2;
using Google.Apis.Gmail.v1;
using Google.Apis.Services;
using gContact = Google.Apis.PeopleService.v1;
using static Google.Apis.PeopleService.v1.PeopleServiceService;
using Google.Apis.Util.Store;
using static Google.Apis.Gmail.v1.UsersResource.LabelsResource.ListRequest;


using Microsoft.Identity.Client;

namespace MSGConverter
{
    public partial class MainWindow : Form
    {
        //Threads and thread manipulation methodsv
        private void startTask()
        {
            // Starts ProcessDirectories on a new thread. When called from another thread it runs
            // itself again through Invoke, which waits until the UI thread has finished the call.
            try
            {
                // InvokeRequired is false only on the thread that owns stepPanel, so every control
                // change below happens on that thread.
                if (this.stepPanel.InvokeRequired == false)
                {
                    convertButton.Enabled = true;
                    worker = new Thread(new ThreadStart(ProcessDirectories));

                    if (worker != null)
                    {
                        // The button stays enabled and now reads Stop, so the user can press it
                        // again while the worker runs.
                        convertButton.Text = "Stop";

                        // The browse, login, server and port inputs are locked so they cannot be
                        // edited while the worker runs.
                        browseButton.Enabled = false;
                        userTextBox.Enabled = false;
                        passwordTextBox.Enabled = false;
                        serverTextBox.Enabled = false;
                        portTextBox.Enabled = false;
                    }

                    // Start is called after the controls are updated, so the form already shows
                    // the running state when ProcessDirectories begins.
                    worker.Start();
                }
                else
                {
                    // Off the UI thread, the control changes above would not be allowed, so the
                    // whole method is replayed on the UI thread instead.
                    MethodInvoker starterDelegate = new MethodInvoker(startTask);
                    this.Invoke(starterDelegate);
                }
            }
            catch
            {
                // Any failure while creating or starting the thread goes to ResetUi, so the form
                // is not left showing "Stop" with its inputs disabled.
                ResetUi();
            }
        }

        /// <summary>
        /// Same steps as startTask: marshal to the UI thread, lock the login and path inputs, then
        /// run ProcessDirectories on a new thread. The convert button stays enabled so it can act as
        /// "Stop".
        /// </summary>
        private void performTask()
        {
            try
            {
                if (this.stepPanel.InvokeRequired == false)
                {
                    convertButton.Enabled = true;
                    worker = new Thread(new ThreadStart(ProcessDirectories));

                    if (worker != null)
                    {
                        convertButton.Text = "Stop";

                        browseButton.Enabled = false;
                        userTextBox.Enabled = false;
                        passwordTextBox.Enabled = false;
                        serverTextBox.Enabled = false;
                        portTextBox.Enabled = false;
                    }

                    worker.Start();
                }

                else
                {
                    // GmailOption is called from convertWorker_DoWork and calls performTask. When
                    // that chain runs off the UI thread, this branch moves the start onto it.
                    MethodInvoker performerDelegate = new MethodInvoker(performTask);
                    this.Invoke(performerDelegate);
                }
            }
            catch
            {
                // A failure here resets the form the same way as in startTask.
                ResetUi();
            }
        }
		// Set when the login check below (or mailbeeConnection) created the target folder, so inbox
		// mode in ProcessDirectories removes only that empty folder and never one that held mail.
		private bool targetFolderCreated = false;
		/// <summary>
		/// Checks the login for the selected provider and prepares the target before the work
		/// starts. Options 14 and 34 with saveToGmailCheckBox ticked go through Google
		/// authorization. OAuth logins start at once. All other options are tested over IMAP and
		/// the target folder is created if it is missing. Every validation failure calls ResetUi
		/// and returns without calling performTask.
		/// </summary>
		public void GmailOption(){
            // Both conditions are needed for this Google path. With the box unticked, options 14
            // and 34 go to the IMAP branch below and use imap.gmail.com.
            if ((selectedOutputIndex == 14 || selectedOutputIndex == 34) && saveToGmailCheckBox.Checked == true)
            {
                //If gmail
                try
                {
                    //creating initial credential
                    gmailAccountAddresses.Clear();
                    // Only the user name is required here. The password box is not read on this
                    // path, and the factory gets empty strings in its place.
                    if (this.userTextBox.Text.Trim() == string.Empty)
                    {
                        string warning = string.Empty;
                        if (selectedOutputIndex == 14)
                        {
                            warning = "Please fill all required textbox!";
                        }
                        else if (selectedOutputIndex == 34)
                        {
                            warning = "Please fill all required textbox!";
                        }
                        MessageBox.Show(warning, windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                        ResetUi();
                        return;
                    }

                    //Initializing thread status
                    UpdateStatus(-1);
                    // userToken is passed by ref to the factory, and its length after the call is
                    // the only test of success.
                    string userToken = string.Empty;

                    //creating credential folder for gmail user profile
                    if ((!Directory.Exists(gmailTargetDir + "\\.credentials")))
                    {
                        // Credentials are kept in a .credentials subfolder of gmailTargetDir,
                        // which is created on first use. Directory.CreateDirectory also creates
                        // any missing parent folders.
                        Directory.CreateDirectory(gmailTargetDir + "\\.credentials");
                    }

                    //start authorization by google
                    gmailService = Services.GmailClientFactory.CreateGmailService(gmailAppName, gmailClientID, gmailClientSecret, gmailProjectId,
                        this.userTextBox.Text, string.Empty, string.Empty,
                        ref userToken, ref credentialG, gmailTargetDir + "\\.credentials");

                    //check if authorization succeed
                    if (userToken.Length > 0)
                    {
                        // accessToken keeps the token after this method returns.
                        accessToken = userToken;

                        if (this.userTextBox.Text.IndexOf('@') == -1)
                        {
                            gmailAccountAddresses.Add(this.userTextBox.Text + "@gmail.com");
                            imapUser = this.userTextBox.Text + "@gmail.com";
                        }
                        else
                        {
                            gmailAccountAddresses.Add(this.userTextBox.Text);
                            imapUser = this.userTextBox.Text;
                        }
                    }
                    else
                    {
                        // An empty token counts as a failed login, and the worker is not started.
                        MessageBox.Show("Please make sure your login data is valid!", windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        ResetUi();
                        return;
                    }
                }
                catch
                {
                    // Any exception, including one from creating the credentials folder, gives the
                    // same message as a rejected login.
                    MessageBox.Show("Please make sure your login data is valid!", windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    ResetUi();
                    return;
                }

                //Performing task
                performTask();
            }
            else {
                // Both fields are cleared so values from an earlier run do not carry over into
                // this one.
                errorMessage = "";
                targetFolderCreated = false;
                if (isOAuthLoginSelected())
                {
                    // OAuth logins skip the IMAP test below, and connectionStatus is set to 1
                    // before the worker starts.
                    connectionStatus = 1;
                    performTask();

                    return;
                }
                else {
                    // imap is declared outside the try blocks so each retry below can dispose the
                    // client from the attempt before it.
                    Aspose.Email.Clients.Imap.ImapClient imap = null;
                    connectionStatus = 0;
                    // The "IMAP client" list chooses the client: its first entry Aspose (checked
                    // below), any other MailBee, checked by mailbeeConnection.
                    m_destination_mail_server_type = mailServerComboBox.SelectedIndex;
                    if (m_destination_mail_server_type != 0)
                    {
                        // performTask runs only when mailbeeConnection returns true. Either way
                        // this branch returns, so the Aspose check below is skipped.
                        if (mailbeeConnection())
                            performTask();
                        return;
                    }

                    try {
                        // The user name and the password must both be non-blank after trimming.
                        // Otherwise a warning is shown and the form is reset.
                        if (this.userTextBox.Text.Trim() == string.Empty ||
                            this.passwordTextBox.Text.Trim() == string.Empty)
                        {
                            string warning = string.Empty;
                            if (selectedOutputIndex == 14)
                            {
                                warning = "Please fill all required textbox!";
                            }
                            else if (selectedOutputIndex == 15)
                            {
                                warning = "Please fill all required textbox!";
                            }
                            else if (selectedOutputIndex == 34)
                            {
                                warning = "Please fill all required textbox!";
                            }
                            else if (selectedOutputIndex == 35)
                            {
                                warning = "Please fill all required textbox!";
                            }
                            else if (selectedOutputIndex == 36)
                            {
                                warning = "Please fill all required textbox!";
                            }
                            else if (selectedOutputIndex == 37)
                            {
                                warning = "Please fill all required textbox!";
                            }
                            MessageBox.Show(warning, windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            ResetUi();
                            return;
                        }
                        // The target folder name comes from outputPathTextBox. Each retry
                        // below reads it again, because an earlier attempt may have prefixed it
                        // with "INBOX.".
                        string targetFolder = outputPathTextBox.Text;
                        try
                        {
                            //Initializing thread status
                            UpdateStatus(-1);

                            // domain is appended to the user name when the name lacks it. Options
                            // 35, 36 and 37 use an empty domain, so their names are used as typed.
                            string domain = string.Empty;
                            if (selectedOutputIndex == 14 || selectedOutputIndex == 34)
                            {
                                domain = "@gmail.com";
                                imapServer = "imap.gmail.com";
                                imapPort = 993;
                            }
                            else if (selectedOutputIndex == 15)
                            {
                                domain = "@yahoo.com";
                                imapServer = "imap.mail.yahoo.com";
                                imapPort = 993;
                            }
                            else if (selectedOutputIndex == 35)
                            {
                                domain = "";
                                imapServer = "imap.mail.ru";
                                imapPort = 993;
                            }
                            else if (selectedOutputIndex == 36)
                            {
                                domain = "";
                                imapServer = "imap.qq.com";
                                imapPort = 993;
                            }
                            else if (selectedOutputIndex == 37)
                            {
                                if (this.serverTextBox.Text.Trim() == string.Empty ||
                                    this.portTextBox.Text.Trim() == string.Empty)
                                {

                                    string warning = string.Empty;
                                    // When both boxes are blank, the server warning is the one
                                    // shown.
                                    if (this.serverTextBox.Text.Trim() == string.Empty)
                                    {
                                        warning = "Please fill server connection textbox!";
                                    }
                                    else {
                                        warning = "Please fill port connection textbox!";
                                    }
                                    MessageBox.Show(warning, windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    ResetUi();
                                    return;
                                }

                                domain = "";
                                imapServer = serverTextBox.Text;
                                // If the port text does not parse, TryParse leaves imapPort at 0
                                // and the connection attempt below will fail.
                                Int32.TryParse(portTextBox.Text, out imapPort);
                            }

                            // The user name and password are read untrimmed. Only the domain check
                            // below trims.
                            imapUser = this.userTextBox.Text;
                            imapPassword = this.passwordTextBox.Text;

                            string usernameImap = imapUser;
                            if (imapUser.ToLower().Trim().Contains(domain))
                            {
                                imap = new Aspose.Email.Clients.Imap.ImapClient(imapServer, imapPort, usernameImap, imapPassword);
                            }
                            else
                            {
                                imap = new Aspose.Email.Clients.Imap.ImapClient(imapServer, imapPort, usernameImap + domain, imapPassword);
                                usernameImap += domain;
                            }
                            // The first attempt gets 40000, and the retries below get 15000.
                            imap.Timeout = 40000;
                            // Any exception from the constructor or from this first command leads
                            // to the retry in the catch below.
                            imap.GetFolderInfo("INBOX");

                            // If the folder already exists, nothing is created and
                            // targetFolderCreated stays false.
                            if (imap.ExistFolder(targetFolder) == false)
                            {
                                try
                                {
                                    imap.CreateFolder(targetFolder);
                                }
                                catch
                                {
                                    // When a top-level folder cannot be created, it is made under
                                    // INBOX with a '.' separator, so 'Backup' becomes
                                    // 'INBOX.Backup'. The new name is written by
                                    // checkandwriteTargetFolderDataConfig and marked by
                                    // targetFolderFlag. If this second create also throws, the
                                    // outer catch runs the retry.
                                    targetFolder = "INBOX." + targetFolder;
                                    imap.CreateFolder(targetFolder);
                                    checkandwriteTargetFolderDataConfig(targetFolder);
                                    targetFolderFlag = true;
                                }
                                // Set after either of the two creates has succeeded.
                                targetFolderCreated = true;
                            }
                            // The client is used only for this check and is disposed before the
                            // worker starts.
                            imap.Dispose();
                            // imapUser takes the name with the domain appended, so the worker
                            // logs in with the same name that succeeded here.
                            imapUser = usernameImap;

                        }
                        catch (System.Exception)
                        {
                            // The retry runs with imapUser as typed. It has no domain appended,
                            // because the assignment to usernameImap is skipped when the first
                            // attempt throws. Options 35 and 36 are both sent to imap.mail.ru on
                            // this retry.
                            if (selectedOutputIndex == 35)
                            {
                                imapServer = "imap.mail.ru";
                                imapPort = 993;
                            }
                            else if (selectedOutputIndex == 36)
                            {
                                imapServer = "imap.mail.ru";
                                imapPort = 993;
                            }
                            try
                            {
                                targetFolder = outputPathTextBox.Text;
                                imap.Dispose();
                                // Second attempt, with the user name without the domain and a
                                // shorter timeout. For options other than 35 and 36, the server
                                // and port are whatever the first attempt set.
                                imap = new Aspose.Email.Clients.Imap.ImapClient(imapServer, imapPort, imapUser, imapPassword);
                                imap.Timeout = 15000;
                                imap.GetFolderInfo("INBOX");
                                if (imap.ExistFolder(targetFolder) == false)
                                {
                                    try
                                    {
                                        imap.CreateFolder(targetFolder);
                                    }
                                    catch
                                    {
                                        targetFolder = "INBOX." + targetFolder;
                                        imap.CreateFolder(targetFolder);
                                        checkandwriteTargetFolderDataConfig(targetFolder);
                                        targetFolderFlag = true;
                                    }
                                    // As in the first attempt, this flag is set only when this
                                    // retry created the folder.
                                    targetFolderCreated = true;
                                }
                                imap.Dispose();
                            }
                            catch
                            {
                                if (imap != null)
                                    imap.Dispose();
                                // Only option 36 gets a third attempt, back on imap.qq.com with
                                // the user name as typed. Every other option ends here with a
                                // message.
                                if (selectedOutputIndex == 36)
                                {
                                    imapServer = "imap.qq.com";
                                    imapPort = 993;
                                    try
                                    {
                                        targetFolder = outputPathTextBox.Text;
                                        imap.Dispose();
                                        // Same folder check as the earlier attempts, and on
                                        // success control falls through to performTask.
                                        imap = new Aspose.Email.Clients.Imap.ImapClient(imapServer, imapPort, imapUser, imapPassword);
                                        imap.Timeout = 15000;
                                        imap.GetFolderInfo("INBOX");
                                        if (imap.ExistFolder(targetFolder) == false)
                                        {
                                            try
                                            {
                                                imap.CreateFolder(targetFolder);
                                            }
                                            catch
                                            {
                                                targetFolder = "INBOX." + targetFolder;
                                                imap.CreateFolder(targetFolder);
                                                checkandwriteTargetFolderDataConfig(targetFolder);
                                                targetFolderFlag = true;
                                            }
                                            targetFolderCreated = true;
                                        }
                                        imap.Dispose();
                                    }
                                    catch
                                    {
                                        if (imap != null)
                                            imap.Dispose();
                                        // The message depends on the option. The Gmail and Yahoo
                                        // options also open the provider's account security page
                                        // through Process.Start, while 35, 36 and 37 only ask the
                                        // user to check the settings.
                                        MessageBoxButtons msgboxbtn = MessageBoxButtons.OK;
                                        if (selectedOutputIndex == 14 || selectedOutputIndex == 34)
                                        {
                                            MessageBox.Show("Your machine not support IMAP TLS security", windowTitle, msgboxbtn, MessageBoxIcon.Warning);
                                            Process.Start(new ProcessStartInfo("https://myaccount.google.com/lesssecureapps"));
                                        }
                                        else if (selectedOutputIndex == 15)
                                        {
                                            MessageBox.Show("Make sure your yahoo account allow less secure apps!", windowTitle, msgboxbtn, MessageBoxIcon.Warning);
                                            Process.Start("https://login.yahoo.com/account/security");
                                        }
                                        else if (selectedOutputIndex == 35 || selectedOutputIndex == 36 || selectedOutputIndex == 37)
                                        {
                                            MessageBox.Show("Make sure connection and configuration settings are true! ", windowTitle, msgboxbtn, MessageBoxIcon.Warning);
                                        }
                                        // The form is reset and performTask is not reached.
                                        ResetUi();
                                        return;
                                    }
                                }
                                else
                                {
                                    // Same messages as the option 36 failure above, for every
                                    // option that had no third attempt.
                                    MessageBoxButtons msgboxbtn = MessageBoxButtons.OK;
                                    if (selectedOutputIndex == 14 || selectedOutputIndex == 34)
                                    {
                                        MessageBox.Show("Your machine not support IMAP TLS security", windowTitle, msgboxbtn, MessageBoxIcon.Warning);
                                        Process.Start(new ProcessStartInfo("https://myaccount.google.com/lesssecureapps"));
                                    }
                                    else if (selectedOutputIndex == 15)
                                    {
                                        MessageBox.Show("Make sure your yahoo account allow less secure apps!", windowTitle, msgboxbtn, MessageBoxIcon.Warning);
                                        Process.Start("https://login.yahoo.com/account/security");
                                    }
                                    else if (selectedOutputIndex == 35 || selectedOutputIndex == 36 || selectedOutputIndex == 37)
                                    {
                                        MessageBox.Show("Make sure connection and configuration settings are true! ", windowTitle, msgboxbtn, MessageBoxIcon.Warning);
                                    }
                                    ResetUi();
                                    return;
                                }
                            }

                        }

                        // Reached only when one of the attempts succeeded, because every failure
                        // path returns before this line.
                        performTask();
                    }
                    catch (System.Exception)
                    {
                        // Catches anything thrown outside the inner handlers. For example, if a
                        // message box or Process.Start throws in a failure path before its
                        // ResetUi, the form is still reset here.
                        MessageBox.Show("Please make sure your login data is valid!", windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        ResetUi();
                    }
                }
            }
        }
		/// <summary>
		/// Runs on the background worker and picks the login routine for selectedOutputIndex. Any
		/// option not listed here does nothing. All exceptions are swallowed, so a failure in a
		/// routine that does not call ResetUi itself leaves no message.
		/// </summary>
		private void convertWorker_DoWork(object sender, DoWorkEventArgs e)
		{
            try
            {
                // The six mail options go to GmailOption unless imapCheckBox is ticked, in which
                // case IMAPOption handles them.
                if (selectedOutputIndex == 14 || selectedOutputIndex == 15 || selectedOutputIndex == 34 || selectedOutputIndex == 35 || selectedOutputIndex == 36 || selectedOutputIndex == 37)
                {
                    if (imapCheckBox.Checked == false)
                    {
                        GmailOption();
                    }
                    else
                    {
                        IMAPOption();
                    }
                }
                else {
                    if (selectedOutputIndex == 30 || selectedOutputIndex == 31)
                    {
                        // Options 30 and 31 call the form's Shown handler directly, passing this
                        // form and EventArgs.Empty.
                        FrmUpConAsync_Shown(this, EventArgs.Empty);
                    }
                    else if (selectedOutputIndex == 32 || selectedOutputIndex == 33)
                    {
                        ExchangeServerOption();
                    }
                }
            }catch{
            	//do nothing
            }            
		}
		/// <summary>
		/// Fills outputPathTextBox from the user's choice. Options 0 and 23 use the save-file
		/// dialog, and every other option uses the folder dialog.
		/// </summary>
		private void browseButton_Click(object sender, EventArgs e)
		{
            string dt;
            string fullPath;

            if (selectedOutputIndex != 0 &&
                    selectedOutputIndex != 23)
            {
                if (outputFolderBrowserDialog.ShowDialog() == DialogResult.OK) {
                	DateTime now = DateTime.Now;
                	// The timestamp is the two-digit day, month, year, hour, minute and second
                	// joined by dashes inside parentheses.
                	dt = now.ToString("(dd-MM-yy-HH-mm-ss)");
                	
                    fullPath = outputFolderBrowserDialog.SelectedPath;
                    // Only the name "saved" gets the timestamp. The path is then the chosen
                    // folder, a backslash, "saved(", then the timestamp with its own parentheses,
                    // so the folder name begins saved(( .
                    if (defaultOutputName != "saved") {
                    	fullPath = fullPath + "\\" + defaultOutputName;
	            	}else {
	            		fullPath = fullPath + "\\" + defaultOutputName + "(" + dt;
	            	}
	                
	            	// Options 26 and 27 use the chosen folder directly. No subfolder is created,
	            	// and the path is also stored in outputDirectory.
	            	if (selectedOutputIndex == 26 || selectedOutputIndex == 27)
	            	{
                        fullPath = outputFolderBrowserDialog.SelectedPath;
	            		outputPathTextBox.Text = fullPath;
                        outputDirectory = fullPath;
	                } else {	                	
                        // For the other options a subfolder with that name is created under the
                        // chosen folder. CreateDirectory does nothing if the folder already
                        // exists.
                        Directory.CreateDirectory(fullPath);
	                	outputPathTextBox.Text = fullPath;
	            	}
	            	// outputPathChosen is set to "saved" only when the user confirms the
	            	// dialog. A cancelled dialog changes nothing.
	            	outputPathChosen = "saved";
                }
            }
            else if (selectedOutputIndex == 0) {
                DateTime now = DateTime.Now;
                string dtb = now.ToString("(dd-MM-yy-HH-mm-ss)");
                string fullPathFile = string.Empty;
                if (defaultOutputName != "saved")
                {
                    // string.Concat with a single argument gives back that text, so the suggested
                    // file name is defaultOutputName itself.
                    fullPathFile = string.Concat(defaultOutputName);
                }
                else
                {
                    // For the name "saved", the suggested file name gets the same two-parenthesis
                    // timestamp form as the folder case above.
                    fullPathFile = defaultOutputName + "(" + dtb;
                }
                saveFileDialog.FileName = fullPathFile;
                if (saveFileDialog.ShowDialog() == DialogResult.OK) {
                    outputPathTextBox.Text = saveFileDialog.FileName;
                    outputPathChosen = "saved";
                    // The suggestion is put back after a confirmed choice, so the next time the
                    // dialog opens it suggests the default name again.
                    saveFileDialog.FileName = fullPathFile;
                }
            }
            else if (selectedOutputIndex == 23)
            {
                DateTime now = DateTime.Now;
                string dtb = now.ToString("(dd-MM-yy-HH-mm-ss)");
                string fullPathFile = string.Empty;
                if (defaultOutputName != "saved")
                {
                    fullPathFile = string.Concat(defaultOutputName);
                }
                else
                {
                    fullPathFile = defaultOutputName + "(" + dtb;
                }
                // Option 23 builds the suggested name the same way as option 0.
                saveFileDialog.FileName = fullPathFile;
                // For option 23 the dialog is limited to HTML and NSF output. This filter stays on
                // saveFileDialog after the dialog closes.
                saveFileDialog.Filter = "HTML files|*.html|DOMINO Archive File|*.nsf";
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // outputPathChosen is set only on OK. A cancelled dialog leaves the text box
                    // and the flag as they were.
                    outputPathTextBox.Text = saveFileDialog.FileName;
                    outputPathChosen = "saved";
                }
            }
        }
    }
}
