using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using Aspose.Email;
using Aspose.Email.Mapi;
using Aspose.Email.Clients;
using Aspose.Email.Clients.Exchange;
using Aspose.Email.Clients.Exchange.WebService;
using Aspose.Email.Clients.Imap;
using Google.Apis.Gmail.v1;
using Microsoft.Identity.Client;

namespace MSGConverter
{
    public partial class MainWindow : Form
    {
        // destination IMAP account (GmailOption, IMAPOption, mailbeeConnection, ProcessDirectories, type 21)
        private string errorMessage = string.Empty;
        private int connectionStatus = 0;
        private bool targetFolderFlag = false;
        private List<string> gmailAccountAddresses = new List<string>();
        private string strImapSeparator_Global = string.Empty;
        // 0 = Aspose ImapClient, otherwise MailBee
        private int m_destination_mail_server_type = 0;
        private bool bCkEnableLogging = false;
        private bool bUseRootedDotPath_Global = false;

        // output folder name offered by browseButton_Click
        private string defaultOutputName = "saved";
        private string outputPathChosen = string.Empty;

        // Google sign-in of the Gmail target; the token is cached under gmailTargetDir\.credentials
        private string gmailTargetDir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        private string gmailClientID = string.Empty;
        private string gmailClientSecret = string.Empty;
        private string gmailAppName = "MSGConverter";
        private string gmailProjectId = string.Empty;

        // item handed to RequeueForSmallerMessage
        private int intRequeue_Index_Global = 0;
        private GmailService requeue_GmailService_Global = null;
        private ImapClient requeue_ImapClient_Global = null;
        private Chilkat.Imap requeue_ChilkatImap_Global = null;
        private MailBee.ImapMail.Imap requeue_MailBeeImap_Global = null;
        private MailMessage requeue_MailMessage_Global = null;
        private MapiMessage requeue_MapiMessage_Global = null;
        private string requeue_FolderPath_Global = string.Empty;
        private string requeue_TreePath_Global = string.Empty;

        // Office 365 / Exchange
        private List<string> gridMailboxes = new List<string>();
        private bool hasMailboxes = false;
        private bool isLoaded = false;
        private string statusText = string.Empty;
        private string licenseKeyAlpha = string.Empty;
        private string licenseKeyBeta = string.Empty;
        private string licenseKeyGamma = string.Empty;
        private string licenseKeyDelta = string.Empty;
        private string licenseKeyEpsilon = string.Empty;

        // Lotus Notes: the user given reader access to the new database
        private string strMailLogin = string.Empty;

        // .tgz written by ExportMessagestoTGZ
        private string archiveFilePath = string.Empty;

        // addresses already reported by ExtractEmail
        private List<string> reportedAddresses = new List<string>();

        /// <summary>
        /// The OAuth sign-in is chosen by hiding the password.
        /// </summary>
        private bool isOAuthLoginSelected()
        {
            return saveToGmailCheckBox.Checked;
        }

        /// <summary>
        /// Records the destination folder that was created as "INBOX.name".
        /// </summary>
        private void checkandwriteTargetFolderDataConfig(string strTargetFolder)
        {
            imapFolder = strTargetFolder;
        }

        /// <summary>
        /// Builds the EWS client again on the endpoint found at sign-in, with a fresh token for
        /// entry 31.
        /// </summary>
        private void RefreshExchangeConnection()
        {
            try
            {
                if (selectedOutputIndex == 31)
                {
                    string[] Scopes = { "https://outlook.office365.com/full_access_as_app" };
                    IAccount account = publicClientApp.GetAccountsAsync().Result.FirstOrDefault();
                    AuthenticationResult authenticationResult = publicClientApp.AcquireTokenSilent(Scopes, account).ExecuteAsync().Result;
                    networkCredential = new OAuthNetworkCredential(authenticationResult.AccessToken);
                }
                else
                    networkCredential = new NetworkCredential(userTextBox.Text, passwordTextBox.Text, "");

                Client = EWSClient.GetEWSClient(exchangeServerUrl, networkCredential);
                Client.UseSlashAsFolderSeparator = true;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Replaces the well-known folder names with the names the mailbox shows for them.
        /// </summary>
        private void TranslateFolderNames(ref string strDeletedItems, ref string strInbox, ref string strOutbox, ref string strDrafts, ref string strSentItems, ref string strExtraFolder1, ref string strExtraFolder2)
        {
            try
            {
                strDeletedItems = Client.GetFolderInfo(exchMailBoxForStructure.DeletedItemsUri).DisplayName;
                strInbox = Client.GetFolderInfo(exchMailBoxForStructure.InboxUri).DisplayName;
                strOutbox = Client.GetFolderInfo(exchMailBoxForStructure.OutboxUri).DisplayName;
                strDrafts = Client.GetFolderInfo(exchMailBoxForStructure.DraftsUri).DisplayName;
                strSentItems = Client.GetFolderInfo(exchMailBoxForStructure.SentItemsUri).DisplayName;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Logs a message whose attachments are dropped because it is over the upload size.
        /// </summary>
        private void TruncateMessage(MapiMessage mapiMessage, string strSubject)
        {
            LogText("Attachments removed (" + mapiMessage.Attachments.Count.ToString() + ") from oversized message: " + strSubject);
        }

        /// <summary>
        /// Reconnects after a failed append so that the item can be sent again into the same
        /// folder.
        /// </summary>
        private void RequeueForSmallerMessage(int iSavingType, int intIndex, ref ExchangeFolderInfo parentFolder, GmailService gmailService, ImapClient clientImap, Chilkat.Imap clientImapChilkat, MailBee.ImapMail.Imap clientImapX, MailMessage mailMessage, MapiMessage mapiMessage, string strFolderPath, string strTreePath)
        {
            RefreshExchangeConnection();
            try
            {
                parentFolder = Client.GetFolderInfo(parentFolder.Uri);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the address assigned to the source folder the segment starts with, or an empty
        /// string when none is.
        /// </summary>
        private string Substitute_EmailAddress_InPath(ref string strSegment)
        {
            for (int j = 0; j < folderNames.Count; j++)
            {
                try
                {
                    if (strSegment.IndexOf(folderNames[j], 0, strSegment.Length, StringComparison.OrdinalIgnoreCase) == 0)
                        return gridMailboxes[j];
                }
                catch
                {
                }
            }
            return string.Empty;
        }

        private List<string> ExtractEmails(string text)
        {
            List<string> emails = new List<string>();
            foreach (Match match in Regex.Matches(text, @"[A-Za-z0-9._%+-]+@[A-Za-z0-9.-]+\.[A-Za-z]{2,}"))
                emails.Add(match.Value);
            return emails;
        }
    }
}
