/*
 * Checks the typed IMAP credentials against the destination server chosen by selectedOutputIndex,
 * and prepares that server before a conversion runs. Both methods read the user, password, server
 * and port text boxes, map the selected value to a host and port, and store the result in the
 * shared imapServer, imapPort, imapUser and imapPassword fields. IMAPOption tests the login with a
 * Chilkat Imap object, trying extra hosts for value 36, and calls performTask only after a login
 * works. mailbeeConnection logs in with MailBee, makes sure the destination folder exists and
 * records that in targetFolderCreated and targetFolderFlag. Both show a warning and call ResetUi
 * when they give up.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

using Chilkat;

namespace MSGConverter
{
	public partial class MainWindow : System.Windows.Forms.Form
	{
        #region Imap Destination Option
        /// <summary>
        /// Checks that the credentials log in to the destination IMAP server for the selected
        /// provider value, trying fallback hosts for value 36, and loads the destination folders
        /// only when a login succeeds. Every early exit calls ResetUi() so the form stays
        /// usable, except the two component-lock failures.
        /// </summary>
        public void IMAPOption()
        {
            // Wraps the whole check and the following performTask call, so an exception not
            // handled by the inner blocks still reaches the generic failure message at the bottom.
            try
            {
                // Clears any earlier error text before a new attempt.
                errorMessage = "";
                // Only the trimmed text is tested for emptiness; the untrimmed text is what gets
                // stored and sent later, so a password with surrounding spaces keeps them.
                if (userTextBox.Text.Trim() == string.Empty || passwordTextBox.Text.Trim() == string.Empty)
                {
                    string msg = string.Empty;
                    if (selectedOutputIndex == 14)
                        msg = "Enter domain username and password";
                    else if (selectedOutputIndex == 15)
                        msg = "Enter email account username and password";
                    else if (selectedOutputIndex == 34)
                        msg = "Enter email account username and password";
                    else if (selectedOutputIndex == 35)
                        msg = "Enter email account username and password";
                    else if (selectedOutputIndex == 36)
                        msg = "Enter email account username and password";
                    else if (selectedOutputIndex == 37)
                        msg = "Enter email account username and password";

                    // The warning text depends on the selected value; value 14 asks for a domain
                    // login and the other handled values ask for an email account login.
                    MessageBox.Show(msg, windowTitle,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    // Restores the form before leaving, because nothing has connected yet and
                    // there is nothing to close.
                    ResetUi();
                    return;
                }

                #region Chilkat Component Lock

                // Declared outside the lock block so that the same object is used for every
                // connect attempt below.
                Imap imap;
                bool success;
                try
                {
                    imap = new Imap();
                    // The component must be unlocked before any Connect call on this object. Both
                    // a false return and an exception end the method without calling
                    // ResetUi.
                    success = imap.UnlockComponent("CHILKAT_UNLOCK_CODE");
                    if (success != true)
                    {

                        DialogResult dlgResult = MessageBox.Show("Failed in Component Lock. Please inform to Obrira support team for fast troubleshooting.", 
                            windowTitle, 
                            MessageBoxButtons.OK, MessageBoxIcon.Error);

                        return;
                    }
                }
                catch
                {
                    DialogResult dlgResult = MessageBox.Show("Failed in Component Lock. Please inform to Obrira support team for fast troubleshooting.", 
                        windowTitle, 
                        MessageBoxButtons.OK, MessageBoxIcon.Error);

                    return;
                }

                #endregion

                try
                {
                    // Called before any network work starts; each failure path below ends with
                    // ResetUi.
                    UpdateStatus(-1);

                    string serverInfo = string.Empty;
                    // Values 14 and 34 share the same host and port. Values 35 and 36 get fixed
                    // hosts, value 15 gets the Gmail host, and value 37 takes the host and port
                    // the user typed. Every fixed host uses port 993.
                    if (selectedOutputIndex == 14 || selectedOutputIndex == 34)
                    {
                        serverInfo = "@partnerhost.example";
                        imapServer = "imap.partnerhost.example";
                        imapPort = 993;
                    }
                    else if (selectedOutputIndex == 15)
                    {
                        serverInfo = "@gmail.com";
                        imapServer = "imap.gmail.com";
                        imapPort = 993;
                    }
                    else if (selectedOutputIndex == 35)
                    {
                        serverInfo = "";
                        imapServer = "server.hostedmail.example";
                        imapPort = 993;
                    }
                    else if (selectedOutputIndex == 36)
                    {
                        serverInfo = "";
                        imapServer = "resource.hostedmail.example";
                        imapPort = 993;
                    }
                    else if (selectedOutputIndex == 37)
                    {
                        // For value 37, the server box is checked first, so if both boxes are
                        // empty only the server message appears.
                        if (serverTextBox.Text.Trim() == string.Empty || portTextBox.Text.Trim() == string.Empty)
                        {
                            string msg = string.Empty;
                            if (serverTextBox.Text.Trim() == string.Empty)
                                msg = "Enter Destination IMAP server";
                            else
                                msg = "Enter Destination IMAP port";

                            MessageBox.Show(msg, windowTitle,
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            ResetUi();
                            return;
                        }
                        serverInfo = "";
                        imapServer = serverTextBox.Text;
                        // The port text is checked only for emptiness. A non-numeric entry such as
                        // "abc" makes TryParse fail and leaves imapPort at 0.
                        int.TryParse(portTextBox.Text, out imapPort);
                    }
                    // These fields are shared with mailbeeConnection, which overwrites them on its
                    // own run, so whichever method ran last decides their values.
                    imapUser = userTextBox.Text;
                    imapPassword = passwordTextBox.Text;
                    string login = imapUser;
                    // SSL is switched on for every value, including a custom value 37 server on
                    // any port.
                    imap.Ssl = true;
                    imap.Port = imapPort;
                    // Connect and Login report failure by returning false, so both results are
                    // kept and tested together below.
                    bool bConnected = imap.Connect(imapServer);
                    // Starts as true so that a failed connect is caught by bConnected alone and a
                    // Login result is only looked at when a connection was made.
                    bool bLogin = true;
                    if (bConnected)
                    {
                        // Login uses the user name exactly as typed; unlike mailbeeConnection, no
                        // domain suffix is added here.
                        bLogin = imap.Login(login, imapPassword);
                        if (bLogin)
                        {
                            // This check only proves the credentials; the folder work happens in
                            // performTask.
                            imap.Disconnect();
                        }
                        else
                            imap.Disconnect();
                    }
                    // For value 36, three hosts are tried in order: the first configured host,
                    // then the second, then the third below. The user sees a failure message only after all
                    // three fail. For other values, a failure shows the message at once with no
                    // fallback.
                    if ((bConnected != true) || (bLogin != true))
                    {
                        // Only value 36 has fallback hosts; a success on either fallback skips the
                        // message block and falls through to performTask.
                        if (selectedOutputIndex == 36)
                        {
                            // Resets the shared fields so that performTask and later code see the
                            // fallback host that was actually tried.
                            serverInfo = "";
                            imapServer = "server.vendormail.example";
                            imapPort = 993;

                            imapUser = userTextBox.Text;
                            imapPassword = passwordTextBox.Text;
                            login = imapUser;
                            imap.Ssl = true;
                            imap.Port = imapPort;
                            // Reuses the same Imap object after the earlier Disconnect, with SSL
                            // and port set again before the new connect.
                            bConnected = imap.Connect(imapServer);
                            bLogin = true;
                            if (bConnected)
                            {
                                bLogin = imap.Login(login, imapPassword);
                                imap.Disconnect();
                            }
                            if ((bConnected != true) || (bLogin != true))
                            {
                                // Third and last host for value 36; its result alone decides
                                // whether the failure message appears.
                                serverInfo = "";
                                imapServer = "mail.hostedmail.example";
                                imapPort = 993;

                                imapUser = userTextBox.Text;
                                imapPassword = passwordTextBox.Text;
                                login = imapUser;
                                imap.Ssl = true;
                                imap.Port = imapPort;
                                bConnected = imap.Connect(imapServer);
                                bLogin = true;
                                if (bConnected)
                                {
                                    bLogin = imap.Login(login, imapPassword);
                                    imap.Disconnect();
                                }
                                if ((bConnected != true) || (bLogin != true))
                                {
                                    // Only values 35, 36 and 37 can reach this point, since only
                                    // value 36 enters the fallback branch, so the 14, 15 and 34
                                    // branches below do not show a message here.
                                    MessageBoxButtons bt = MessageBoxButtons.OK;

                                    if (selectedOutputIndex == 14 || selectedOutputIndex == 34)
                                    {
                                        string str = "Recent updates to Zoho's IMAP service have affected your ability to enable IMAP access to your Obriras Mail account."
                                            + Environment.NewLine + Environment.NewLine
                                            + "While we work with Zoho to resolve this, your original incoming and outgoing email server settings should work."
                                            + Environment.NewLine + Environment.NewLine
                                            + "Click Yes to visit our support page that explains how to update your settings.";
                                        DialogResult dr = MessageBox.Show(str, windowTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                                        // The help page opens only when the user clicks Yes, as
                                        // the text asks.
                                        if (dr == DialogResult.Yes)
                                            System.Diagnostics.Process.Start(new ProcessStartInfo("https://www.vendormail.example/support/mail-settings/"));
                                    }
                                    else if (selectedOutputIndex == 15)
                                    {
                                        MessageBox.Show(
                                            "Google has changed their security policy. Therfore, please allow the internet access to your gmail account to free.",
                                            windowTitle, bt, MessageBoxIcon.Warning);
                                        // The browser page opens after the OK box closes, without
                                        // asking, unlike the Yes or No choice given for values 14
                                        // and 34.
                                        System.Diagnostics.Process.Start("https://myaccount.google.com/lesssecureapps");
                                    }
                                    else if (selectedOutputIndex == 35 || selectedOutputIndex == 36 || selectedOutputIndex == 37)
                                    {
                                        MessageBox.Show("Failed in conversion. if you are Obrira's partner, please inform to Obrira support team for fast troubleshooting.", windowTitle, bt, MessageBoxIcon.Warning);
                                    }

                                    ResetUi();
                                    return;
                                }
                            }
                        }
                        else
                        {
                            // Failure with no fallback: each provider group gets its own message
                            // before the form is reset and the method returns.
                            MessageBoxButtons bt = MessageBoxButtons.OK;

                            if (selectedOutputIndex == 14 || selectedOutputIndex == 34)
                            {
                                string str = "Recent updates to Zoho's IMAP service have affected your ability to enable IMAP access to your Obriras Mail account."
                                + Environment.NewLine + Environment.NewLine
                                + "While we work with Zoho to resolve this, your original incoming and outgoing email server settings should work."
                                + Environment.NewLine + Environment.NewLine
                                + "Click Yes to visit our support page that explains how to update your settings.";
                                DialogResult dr = MessageBox.Show(str, windowTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                                if (dr == DialogResult.Yes)
                                    System.Diagnostics.Process.Start(new ProcessStartInfo("https://www.vendormail.example/support/mail-settings/"));
                            }
                            else if (selectedOutputIndex == 15)
                            {
                                MessageBox.Show(
                                    "Google has changed their security policy. Therfore, please allow the internet access to your gmail account to free.",
                                    windowTitle, bt, MessageBoxIcon.Warning);
                                System.Diagnostics.Process.Start("https://myaccount.google.com/lesssecureapps");
                            }
                            else if (selectedOutputIndex == 35 || selectedOutputIndex == 36 || selectedOutputIndex == 37)
                            {
                                MessageBox.Show("Failed in conversion. if you are Obrira's partner, please inform to Obrira support team for fast troubleshooting.", windowTitle, bt, MessageBoxIcon.Warning);
                            }

                            ResetUi();
                            return;
                        }
                    }
                    else
                        imapUser = login;
                }
                catch (Exception)
                {
                    // An exception during connect or login shows the same provider messages as a
                    // failed login, and the value 36 fallback hosts are not tried in this case.
                    MessageBoxButtons bt = MessageBoxButtons.OK;

                    if (selectedOutputIndex == 14 || selectedOutputIndex == 34)
                    {
                        string str = "Recent updates to Zoho's IMAP service have affected your ability to enable IMAP access to your Obriras Mail account."
                                + Environment.NewLine + Environment.NewLine
                                + "While we work with Zoho to resolve this, your original incoming and outgoing email server settings should work."
                                + Environment.NewLine + Environment.NewLine
                                + "Click Yes to visit our support page that explains how to update your settings.";

                        DialogResult dr = MessageBox.Show(str, windowTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                        if (dr == DialogResult.Yes)
                            System.Diagnostics.Process.Start(new ProcessStartInfo("https://www.vendormail.example/support/mail-settings/"));
                    }
                    else if (selectedOutputIndex == 15)
                    {
                        MessageBox.Show(
                            "Google has changed their security policy. Therfore, please allow the internet access to your gmail account to free.",
                            windowTitle, bt, MessageBoxIcon.Warning);
                        System.Diagnostics.Process.Start("https://myaccount.google.com/lesssecureapps");
                    }
                    else if (selectedOutputIndex == 35 || selectedOutputIndex == 36 || selectedOutputIndex == 37)
                    {
                        MessageBox.Show("Failed in conversion. if you are Obrira's partner, please inform to Obrira support team for fast troubleshooting.", windowTitle, bt, MessageBoxIcon.Warning);
                    }

                    ResetUi();
                    return;
                }

                // Reached only after a login worked on some host, with imapServer, imapPort,
                // imapUser and imapPassword set for that host.
                performTask();

            }
            catch (Exception)
            {
                // Catches anything raised outside the inner handlers, such as a failure inside
                // performTask, and shows the generic failure message.
                MessageBox.Show("Failed in conversion. if you are Obrira's partner, please inform to Obrira support team for fast troubleshooting.", windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Leaves the form usable again after any failure that the inner handlers did not
                // catch.
                ResetUi();
            }
        }
        #endregion IMAP overview

        #region Mailbee Connection For Outlook Destination Mapping
        /// <summary>
        /// Logs in with MailBee and makes sure the destination folder named in the text box exists,
        /// creating it when it is missing. It returns false on any unresolved failure, after a
        /// warning and ResetUi. On success, the shared username field holds the login that worked,
        /// including any added domain suffix.
        /// </summary>
        private bool mailbeeConnection()
        {
            // Starts as null so the catch blocks can test it before calling IsConnected or
            // Disconnect.
            MailBee.ImapMail.Imap mailbee = null;
            // Tracks whether the current pass failed. A true value after the first pass starts the
            // second pass, and a true value after the second pass starts the third for value 36.
            bool error = false;

            // Same empty-credential check and messages as in IMAPOption, but here the method
            // returns false so the caller can stop.
            if (userTextBox.Text.Trim() == string.Empty
                || passwordTextBox.Text.Trim() == string.Empty)
            {
                string msg = string.Empty;
                if (selectedOutputIndex == 14)
                    msg = "Enter domain username and password";
                else if (selectedOutputIndex == 15)
                    msg = "Enter email account username and password";
                else if (selectedOutputIndex == 34)
                    msg = "Enter email account username and password";
                else if (selectedOutputIndex == 35)
                    msg = "Enter email account username and password";
                else if (selectedOutputIndex == 36)
                    msg = "Enter email account username and password";
                else if (selectedOutputIndex == 37)
                    msg = "Enter email account username and password";

                MessageBox.Show(msg, windowTitle,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);

                ResetUi();
                return false;
            }

            // Read again at the start of each retry pass, because an earlier pass may have
            // prefixed it with "INBOX.".
            string folderName = outputPathTextBox.Text;
            try
            {
                UpdateStatus(-1);
                string serverInfo = string.Empty;
                // Here serverInfo is a domain suffix added to the login when the typed user lacks
                // it. Values 14, 15 and 34 have a suffix.
                if (selectedOutputIndex == 14 || selectedOutputIndex == 34)
                {
                    serverInfo = "@partnerhost.example";
                    imapServer = "imap.partnerhost.example";
                    imapPort = 993;
                }
                else if (selectedOutputIndex == 15)
                {
                    serverInfo = "@gmail.com";
                    imapServer = "imap.gmail.com";
                    imapPort = 993;
                }
                else if (selectedOutputIndex == 35)
                {
                    serverInfo = "";
                    imapServer = "server.hostedmail.example";
                    imapPort = 993;
                }
                else if (selectedOutputIndex == 36)
                {
                    serverInfo = "";
                    imapServer = "resource.hostedmail.example";
                    imapPort = 993;
                }
                else if (selectedOutputIndex == 37)
                {
                    if (serverTextBox.Text.Trim() == string.Empty || portTextBox.Text.Trim() == string.Empty)
                    {
                        string msg = string.Empty;
                        if (serverTextBox.Text.Trim() == string.Empty)
                            msg = "Enter Destination IMAP server";
                        else
                            msg = "Enter Destination IMAP port";

                        MessageBox.Show(msg, windowTitle,
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        ResetUi();
                        return false;
                    }
                    serverInfo = "";
                    imapServer = serverTextBox.Text;
                    // As in IMAPOption, non-numeric port text leaves imapPort at 0.
                    int.TryParse(portTextBox.Text, out imapPort);
                }
                imapUser = userTextBox.Text;
                imapPassword = passwordTextBox.Text;

                string login = imapUser;
                // A new MailBee object is created for each pass, and each pass disconnects it
                // before it ends.
                mailbee = new MailBee.ImapMail.Imap();
                // A failed connect sets error, as a failed login does, so the fallback pass runs.
                if (mailbee.Connect(imapServer, imapPort))
                {
                    bool logon = false;
                    if (imapUser.ToLower().Trim().Contains(serverInfo))
                        logon = mailbee.Login(login, imapPassword);
                    else
                    {
                        logon = mailbee.Login(login + serverInfo, imapPassword);
                        // login keeps the suffixed name so that it can be copied into imapUser if
                        // the whole pass succeeds.
                        login += serverInfo;
                    }

                    if (logon)
                    {
                        mailbee.SelectFolder("INBOX");
                        // Lists folders matching the destination name; an empty result is treated
                        // as the folder being absent. An existing folder leaves error false and
                        // creates nothing.
                        MailBee.ImapMail.FolderCollection foldersColl = mailbee.DownloadFolders(false, null, folderName);
                        if (foldersColl.Count == 0)
                        {
                            // A plain create is tried first; only when it fails is the
                            // INBOX-prefixed name tried.
                            if (mailbee.CreateFolder(folderName) == false)
                            {
                                error = true;
                            }
                            if (error == true)
                            {
                                // For example, "Archive" becomes "INBOX.Archive". Only this
                                // prefixed path writes the folder config and sets
                                // targetFolderFlag; a plain create that succeeds sets neither.
                                folderName = "INBOX." + folderName;
                                if (mailbee.CreateFolder(folderName) == true)
                                {
                                    error = false;
                                    checkandwriteTargetFolderDataConfig(folderName);
                                    targetFolderFlag = true;
                                }
                            }
                            // targetFolderCreated is changed only when the folder was missing, so
                            // it keeps its earlier value when the folder already existed.
                            targetFolderCreated = (error == false);
                        }
                        // imapUser takes the suffixed login only on full success, so later code
                        // connects with the name that worked.
                        if (error == false)
                            imapUser = login;
                    }
                    else
                    {
                        error = true;
                    }
                    // Runs after both a failed and a successful login, so the connection is closed
                    // before any retry pass opens a new one.
                    mailbee.Disconnect();
                }
                else
                    error = true;
            }
            catch (Exception ex)
            {
                // Any exception counts as a failure unless the prefixed create below succeeds,
                // which clears error and skips the retry passes. The match is on the exception
                // message text, not on its type.
                error = true;
                if (ex.Message.IndexOf("Object reference not set to an instance of an object") != -1)
                {
                    folderName = "INBOX." + folderName;
                    if (mailbee.CreateFolder(folderName) == true)
                    {
                        error = false;
                        checkandwriteTargetFolderDataConfig(folderName);
                        targetFolderFlag = true;
                    }
                }
                // Closes the connection only if the object exists and is still connected, so a
                // failure before or during Connect does not lead to a Disconnect call.
                if (mailbee != null && mailbee.IsConnected)
                    mailbee.Disconnect();
            }

            // Second pass: only values 35 and 36 switch to another host. The other values retry
            // the same host and port.
            if (error == true)
            {
                if (selectedOutputIndex == 35)
                {
                    imapServer = "imap.hostedmail.example";
                    imapPort = 993;
                }
                else if (selectedOutputIndex == 36)
                {
                    imapServer = "server.vendormail.example";
                    imapPort = 993;
                }

                // Cleared so that only this pass's outcome decides whether the third pass runs and
                // whether false is returned.
                error = false;
                try
                {
                    folderName = outputPathTextBox.Text;
                    mailbee = new MailBee.ImapMail.Imap();
                    if (mailbee.Connect(imapServer, imapPort))
                    {
                        bool logon = mailbee.Login(imapUser, imapPassword);

                        if (logon)
                        {
                            mailbee.SelectFolder("INBOX");
                            MailBee.ImapMail.FolderCollection foldersColl = mailbee.DownloadFolders(false, null, folderName);
                            if (foldersColl.Count == 0)
                            {
                                if (mailbee.CreateFolder(folderName) == false)
                                {
                                    error = true;
                                }
                                if (error == true)
                                {
                                    folderName = "INBOX." + folderName;
                                    if (mailbee.CreateFolder(folderName) == true)
                                    {
                                        error = false;
                                        checkandwriteTargetFolderDataConfig(folderName);
                                        targetFolderFlag = true;
                                    }
                                }
                                // Uses the same folder rules as the first pass: a plain create
                                // first, then the INBOX-prefixed name.
                                targetFolderCreated = (error == false);
                            }
                        }
                        else
                        {
                            error = true;
                        }
                        mailbee.Disconnect();
                    }
                    else
                        error = true;
                }
                catch
                {
                    error = true;
                    if (mailbee != null && mailbee.IsConnected)
                        mailbee.Disconnect();
                }
            }

            // Third pass, for value 36 only, against its last fallback host. The folder steps are
            // the same as in the earlier passes.
            if (error == true && selectedOutputIndex == 36)
            {
                if (selectedOutputIndex == 36)
                {
                    imapServer = "mail.hostedmail.example";
                    imapPort = 993;
                }

                error = false;
                try
                {
                    // Restores the typed folder name, which the second pass may have prefixed.
                    folderName = outputPathTextBox.Text;
                    mailbee = new MailBee.ImapMail.Imap();
                    if (mailbee.Connect(imapServer, imapPort))
                    {
                        bool logon = mailbee.Login(imapUser, imapPassword);

                        if (logon)
                        {
                            mailbee.SelectFolder("INBOX");
                            MailBee.ImapMail.FolderCollection foldersColl = mailbee.DownloadFolders(false, null, folderName);
                            if (foldersColl.Count == 0)
                            {
                                if (mailbee.CreateFolder(folderName) == false)
                                {
                                    error = true;
                                }
                                if (error == true)
                                {
                                    folderName = "INBOX." + folderName;
                                    if (mailbee.CreateFolder(folderName) == true)
                                    {
                                        error = false;
                                        checkandwriteTargetFolderDataConfig(folderName);
                                        targetFolderFlag = true;
                                    }
                                }
                                targetFolderCreated = (error == false);
                            }
                        }
                        else
                        {
                            error = true;
                        }
                        mailbee.Disconnect();
                    }
                    else
                        error = true;
                }
                catch
                {
                    error = true;
                    if (mailbee != null && mailbee.IsConnected)
                        mailbee.Disconnect();
                }
            }
            // Any pass that ended without error skips this, so reaching it means every attempted
            // pass failed.
            if (error == true)
            {
                MessageBox.Show("Make sure connection and configuration settings are true! ", windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                ResetUi();
                return false;
            }

            // True means a login worked and the destination folder either existed or was created
            // on the last server tried, which is the one now in imapServer.
            return true;
        }
        #endregion
    }
}
