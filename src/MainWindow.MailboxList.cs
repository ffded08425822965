/*
 * Connects the window to an Exchange mailbox over Exchange Web Services when the window is shown.
 * It checks the sign-in fields and builds either an interactive OAuth token credential or a user
 * name and password credential. It then tries a fixed list of EWS endpoints in order, keeping the
 * first client that connects and its URL. Next it reads the mailbox info and, if asked, the list
 * of mailboxes, returning when that list loads. Otherwise it starts the worker. A nested
 * MessageBox class runs every box on the first open form's thread, and each failure path calls
 * ResetUi.
 */
namespace MSGConverter
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Net;
    using System.Windows.Forms;
    using Aspose.Email.Clients;
    using Aspose.Email.Clients.Exchange.WebService;
    using Microsoft.Identity.Client;

    public partial class MainWindow : Form
    {
        /// <summary>
        /// Assumes folderTreeView starts empty so the added rootNode is Nodes[0], and that rootNode has
        /// at least one child; otherwise the second Expand throws ArgumentOutOfRangeException.
        /// </summary>
        private void PopulateTree()
        {
            folderTreeView.Nodes.Add(rootNode);
            folderTreeView.Nodes[0].Expand();
            folderTreeView.Nodes[0].Nodes[0].Expand();
        }

        /// <summary>
        /// Stands for System.Windows.Forms.MessageBox in the window's code, so that its boxes open
        /// on the window's own thread, also when a worker thread asks for one (which waits for the
        /// answer): under Mono, Windows Forms draws text through libgdiplus and pango, and text
        /// drawn on two threads at once corrupts their memory and ends the program.
        /// </summary>
        private static class MessageBox
        {
            /// <summary>
            /// The first open form stands for the window. With no open form, or when the caller is
            /// already on that form's thread, show runs directly. Otherwise Invoke blocks the
            /// caller until the UI thread has run show, then returns its boxed result as a
            /// DialogResult.
            /// </summary>
            public static DialogResult OnWindowThread(Func<DialogResult> show)
            {
                Form window = Application.OpenForms.Count > 0 ? Application.OpenForms[0] : null;
                return window != null && window.InvokeRequired ? (DialogResult)window.Invoke(show) : show();
            }

            /// <summary>
            /// Each overload passes its arguments unchanged to the matching framework overload. The
            /// full name is required because, inside MainWindow, the short name MessageBox now
            /// means this class.
            /// </summary>
            public static DialogResult Show(string text) { return OnWindowThread(() => System.Windows.Forms.MessageBox.Show(text)); }
            public static DialogResult Show(string text, string caption) { return OnWindowThread(() => System.Windows.Forms.MessageBox.Show(text, caption)); }
            public static DialogResult Show(string text, string caption, MessageBoxButtons buttons) { return OnWindowThread(() => System.Windows.Forms.MessageBox.Show(text, caption, buttons)); }
            public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) { return OnWindowThread(() => System.Windows.Forms.MessageBox.Show(text, caption, buttons, icon)); }
            public static DialogResult Show(IWin32Window owner, string text) { return OnWindowThread(() => System.Windows.Forms.MessageBox.Show(owner, text)); }
            public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons) { return OnWindowThread(() => System.Windows.Forms.MessageBox.Show(owner, text, caption, buttons)); }
        }

        /// <summary>
        /// Shows a box whose owner is a throwaway 1×1 form marked TopMost, so the box opens above
        /// other windows.
        /// </summary>
        public static class TopMostMessageBox
        {
            /// <summary>
            /// The shorter overloads default the title to an empty string and the buttons to OK.
            /// </summary>
            public static DialogResult Show(string message)
            {
                return Show(message, string.Empty, MessageBoxButtons.OK);
            }

            public static DialogResult Show(string message, string title)
            {
                return Show(message, title, MessageBoxButtons.OK);
            }

            public static DialogResult Show(string message, string title, MessageBoxButtons buttons)
            {
                // Its form, too, is made on the window's thread.
                if (Application.OpenForms.Count > 0 && Application.OpenForms[0].InvokeRequired)
                    return MessageBox.OnWindowThread(() => Show(message, title, buttons));
                var topmostForm = new Form();
                topmostForm.Size = new System.Drawing.Size(1, 1);
                // Manual start position makes the Location set below take effect instead of the
                // system's default placement.
                topmostForm.StartPosition = FormStartPosition.Manual;
                System.Drawing.Rectangle rect = SystemInformation.VirtualScreen;
                topmostForm.Location = new System.Drawing.Point(rect.Bottom + 10, rect.Right + 10);
                topmostForm.Show();

                // The owner is focused and raised before TopMost is set, and it is passed as the
                // box's owner so the modal box stays above it.
                topmostForm.Focus();
                topmostForm.BringToFront();
                topmostForm.TopMost = true;
                var result = MessageBox.Show(topmostForm, message, title, buttons);
                // The owner form exists only for the length of the modal call and is disposed once
                // the box returns.
                topmostForm.Dispose();
                return result;
            }
        }

        private void OnLinkClicked(object sender, EventArgs e)
        {
            // Starts a process from the string stored under key C006.
            Process.Start(new ProcessStartInfo(Message.GetString("C006")));
        }

        /// <summary>
        /// Because the handler is async void, no caller sees its exceptions. The outer try/catch
        /// reports sign-in and connection errors, and the later try/catch reports worker start
        /// errors. After the await, the code resumes on the UI thread through the Windows Forms
        /// synchronization context.
        /// </summary>
        private async void FrmUpConAsync_Shown(object sender, EventArgs e)
        {
            try
            {
                // Exchange Login Check Begin
                if (selectedOutputIndex == 31)
                {
                    // With index 31, only the user name is required, because the password is not
                    // used: sign-in goes through the interactive token flow below.
                    if (userTextBox.Text.Trim() == string.Empty)
                    {

                        string strMsg = Message.GetString("C059");
                        MessageBoxButtons messageBoxButtons = MessageBoxButtons.OK;
                        MessageBox.Show(strMsg, windowTitle, messageBoxButtons, MessageBoxIcon.Warning);
                        ResetUi();
                        return;
                    }
                }
                else
                {
                    // For every other index, both fields must be non-blank after trimming, since
                    // they form the NetworkCredential.
                    if (userTextBox.Text.Trim() == string.Empty || passwordTextBox.Text.Trim() == string.Empty)
                    {

                        string strMsg = Message.GetString("C058");
                        MessageBoxButtons messageBoxButtons = MessageBoxButtons.OK;
                        MessageBox.Show(strMsg, windowTitle, messageBoxButtons, MessageBoxIcon.Warning);
                        ResetUi();
                        return;
                    }
                }

                // The progress display is set up according to whether mailboxes will be listed.
                // The 0 here is followed by UpdateLoadState(1) once GetMailboxes succeeds.
                if (getMailboxesCheckBox.Checked)
                    UpdateLoadState(0);
                else
                    UpdateStatus(-1);

                NetworkCredential credential = null;

                // Only a nonzero protocol setting is replaced with TLS 1.2. A value of 0, which is
                // SystemDefault where that member exists, is left so the operating system chooses.
                if ((int)ServicePointManager.SecurityProtocol != 0)
                {
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                }

                if (selectedOutputIndex == 31)
                {
                    // licenseKeyAlpha is passed as the client ID. Tokens come back to a loopback
                    // redirect URI, and the authority in the Azure public cloud is validated (the
                    // final true).
                    IPublicClientApplication publicClientApplication = PublicClientApplicationBuilder.Create(licenseKeyAlpha)
                    .WithRedirectUri("http://localhost:1234")
                    .WithAuthority(AzureCloudInstance.AzurePublic, "[[TENANT_ID]]", true)
                    .Build();
                    // Requests the full_access_as_app permission on the Exchange Online resource.
                    // AcquireTokenInteractive opens a sign-in prompt, and the code continues only
                    // once a token is returned.
                    string[] Scopes = { "https://outlook.office365.com/full_access_as_app" };
                    AuthenticationResult authenticationResult = await publicClientApplication.AcquireTokenInteractive(Scopes)
                        .ExecuteAsync();
                    // The access token is wrapped as an EWS credential; the app is kept in publicClientApp.
                    networkCredential = new OAuthNetworkCredential(authenticationResult.AccessToken);
                    publicClientApp = publicClientApplication;
                }
               
                else
                {
                    // The domain is empty, so the user name is sent exactly as typed.
                    credential = new NetworkCredential(userTextBox.Text, passwordTextBox.Text, "");
                }

                // Endpoints are tried in list order, and the first one that GetEWSClient accepts
                // is used.
                List<string> strURL = new List<string>();
                strURL.Add("https://outlook.office365.com/ews/exchange.asmx");
                strURL.Add("https://outlook.office365.net/ews/exchange.asmx");
                strURL.Add("https://webmail.customer-a.example/ews/MsgWebsvc.asmx");
                strURL.Add("https://webmail.customer-a.example/ews/exchange.asmx");
                strURL.Add("https://owa.customer-b.example/ews/exchange.asmx");
                strURL.Add("https://autodiscover.customer-c.example/ews/exchange.asmx");
                // A URL that throws is skipped silently so the next can be tried. If none
                // connects, Client keeps the value it held before; when that value is null, the
                // next line throws and the outer catch reports C028.
                for (int i = 0; i < strURL.Count; i++)
                {
                    try
                    {
                        if(selectedOutputIndex == 31) this.Client = EWSClient.GetEWSClient(strURL[i], networkCredential);
                        else  this.Client = EWSClient.GetEWSClient(strURL[i], credential);
                            
                        // Records which endpoint answered; break ends the search at the first
                        // success.
                        exchangeServerUrl = strURL[i];
                        break;
                    }
                    catch
                    {                       
                    }
                }
                // Lets folder paths for this client be written with '/' between folder names.
                this.Client.UseSlashAsFolderSeparator = true;

                mailboxInfo = this.Client.GetMailboxInfo(userTextBox.Text);

                if (this.Client == null)
                {

                    string strMsg = Message.GetString("C028");
                    MessageBoxButtons messageBoxButtons = MessageBoxButtons.OK;
                    MessageBox.Show(strMsg, windowTitle, messageBoxButtons, MessageBoxIcon.Warning);
                    ResetUi();
                    return;
                }
                exchMailBoxForStructure = mailboxInfo;
                if (getMailboxesCheckBox.Checked)
                {
                    try
                    {
                        // On success the handler returns here without calling StartWorker. If
                        // GetMailboxes throws, the error is swallowed and control falls through to
                        // StartWorker, with hasMailboxes left at its earlier value.
                        mailboxContacts = this.Client.GetMailboxes();
                        this.hasMailboxes = true;
                        UpdateLoadState(1);
                        return;
                    }
                    catch
                    {
                    }
                }
                else
                {
                    this.hasMailboxes = false;
                }

                credential = null;
                strURL = null;
            }

            catch (Exception exx)
            {
                // Every failure is reported here and stops the step, also one with a client set,
                // such as GetMailboxInfo failing or a cancelled sign-in; ResetUi drops the client.
                {

                    string strMsg = Message.GetString("C028");
                    MessageBoxButtons messageBoxButtons = MessageBoxButtons.OK;
                    MessageBox.Show(strMsg, windowTitle, messageBoxButtons, MessageBoxIcon.Warning);
                    ResetUi();
                    return;
                }

            }
            


            try
            {
                // Reached only after a connection succeeded. Worker start failures are reported
                // under C029, kept apart from the connection message C028.
                StartWorker();
            }


            catch (Exception ex)
            {
                string strMsg = Message.GetString("C029");
                MessageBoxButtons messageBoxButtons = MessageBoxButtons.OK;
                MessageBox.Show(strMsg, windowTitle, messageBoxButtons, MessageBoxIcon.Warning);
                ResetUi();
            }


        }

        public delegate void Add(TreeNode parentNode, string strSource, int iImage, int iSelectedImage);

        public delegate void _FillTree();

        private delegate void ProgressUpdateHandler(int Total);

        private delegate void RefreshHandler();

        private delegate void LogTextHandler(string strPath);

        private delegate void StatusCodeHandler(int Total);

        private delegate void ScreenNumberHandler(int iScreenNo);

        private delegate void StatusLabelHandler(int Total);

        private delegate void DataHideHandler(string strData, bool blHide);

        private delegate void CompletedHandler();

        private delegate void StartHandler();

        private delegate void StopHandler();

        private delegate void CloseHandler();

        private delegate void ResetHandler();
    }
}
