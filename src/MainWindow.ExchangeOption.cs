using System;
using System.Data;
using System.Windows.Forms;
using Microsoft.Win32;
using Aspose.Email.Clients.Exchange;
using Aspose.Email.Clients.Exchange.WebService;
using Aspose.Email.Storage.Pst;
using Aspose.Email.Clients.Imap;
using System.Text;
using System.Drawing.Printing;
using System.Net.Security;
using System.Threading;
using Microsoft.Identity.Client;
using System.Net;
using Aspose.Email.Storage;
using Aspose.Email.Clients;

namespace MSGConverter
{
	public partial class MainWindow : System.Windows.Forms.Form
	{
		/// <summary>
		/// Returns the form to its idle state. Worker threads call this too, so it re-enters itself
		/// through Invoke on the UI thread. Every exception is swallowed.
		/// </summary>
		private void ResetUi()
		{
			try
			{
				if (stepPanel.InvokeRequired)
				{
					this.Invoke(new MainWindow.ResetHandler(ResetUi));
				}
				else
				{
					worker = null;
					statusText = "";
					convertButton.Enabled = true;
					progressBar.Visible = false;
					progressLabel.Visible = false;
					convertButton.Text = CommonResourceManager.GetString("SAVE_MBX_TO_PST_TEXT");
					isCancelled = false;
					formatComboBox.Enabled = true;
					// This overrides the caption set a few lines above, so it must stay after that
					// assignment. Only entries 31 to 33 with the mailbox list option get the "save
					// all" caption.
					if ((selectedOutputIndex == 31) || (selectedOutputIndex == 32) || (selectedOutputIndex == 33))
					{
						if (getMailboxesCheckBox.Checked)
						{
							convertButton.Text = CommonResourceManager.GetString("SAVE_ALL_MBX_TO_PST_TEXT");
						}
					}
					if (
						(selectedOutputIndex == 0)
						||
						(selectedOutputIndex == 5)
						||
						(selectedOutputIndex == 12)
						||
						(selectedOutputIndex == 13)
						||
						(selectedOutputIndex == 21)
						||
						(selectedOutputIndex == 23)
						||
						(selectedOutputIndex == 24)
						||
						(selectedOutputIndex == 26)
						||
						(selectedOutputIndex == 27)
						||
						(selectedOutputIndex == 28)
						||
						(selectedOutputIndex == 29))
					{
						accountComboBox.Enabled = false;
						accountComboBox.Visible = false;
						optionLabel.Visible = false;
					}
					else
					{
						accountComboBox.Visible = true;
						optionLabel.Visible = true;
						accountComboBox.Enabled = true;
					}
					// Entries 14, 15 and 30 to 37 drop the server client and bring back the
					// credential inputs for a new sign-in.
					if (
						(selectedOutputIndex == 14)
						||
						(selectedOutputIndex == 15)
						||
						(selectedOutputIndex >= 30 && selectedOutputIndex <= 37))
					{
						// A failing Dispose is ignored so that Client is always cleared and the
						// rest of the reset still runs.
						try
						{
							Client.Dispose();
						}
						catch
						{
						}
						Client = null;
						converkit = StringResources.StringLookup.GetString(3458);

						accountComboBox.Enabled = false;
						accountComboBox.Visible = false;
						optionLabel.Visible = false;

						serverLabel.Visible = false;
						outputPathTextBox.Visible = false;
						browseButton.Visible = false;

						userLabel.Visible = true;
						userTextBox.Visible = true;
						// Entry 31 always hides the password field. Other entries show it only when
						// the hide box is unchecked. When it is checked, the field keeps its
						// current visibility.
						if (selectedOutputIndex == 31)
						{
							passwordLabel.Visible = false;
							passwordTextBox.Visible = false;
						}
						else if (!saveToGmailCheckBox.Checked)
						{
							passwordLabel.Visible = true;
							passwordTextBox.Visible = true;
						}
						userTextBox.Enabled = true;
						passwordTextBox.Enabled = true;
						serverTextBox.Enabled = true;
						userTextBox.Enabled = true;
					}
					outputPathTextBox.Enabled = true;
					browseButton.Enabled = true;
					// Start disabled Close; after the run it closes the program again.
					btnClose.Enabled = true;

					outputPathTextBox.Text = "";
					isLoaded = false;
				}
			}
			catch
			{
			}
		}
		/// <summary>
		/// The row index in gridContextMenu.Tag must be an int, or the cast throws. Column 1
		/// receives the item's text, or an empty string for the clear item.
		/// </summary>
		private void ContextMenuItemClick(object sender, EventArgs e)
		{
			if (!(sender is ToolStripItem))
			{
				return;
			}
			ToolStripItem item = (ToolStripItem)sender;

			if (item.Text == CommonResourceManager.GetString("CLEAR_HEADER_TEXT"))
			{
				filesDataGridView.Rows[(int)gridContextMenu.Tag].Cells[1].Value = "";
			}
			else
				filesDataGridView.Rows[(int)gridContextMenu.Tag].Cells[1].Value = item.Text;

		}

		/// <summary>
		/// Locks the connect button and the credential inputs, then runs UploadToExchange on a new
		/// thread. Any failure to start resets the form.
		/// </summary>
		private void StartWorker()
		{
			try
			{
				if (stepPanel.InvokeRequired)
				{
					this.Invoke(new MainWindow.StartHandler(StartWorker));
				}
				else
				{
					convertButton.Enabled = true;
					worker = new System.Threading.Thread(new System.Threading.ThreadStart(UploadToExchange));
					if (worker != null)
					{
						convertButton.Text = CommonResourceManager.GetString("CANCEL_TASK_TEXT");
						browseButton.Enabled = false;
						userTextBox.Enabled = false;
						passwordTextBox.Enabled = false;
					}

					worker.Start();
				}
			}
			catch
			{
				ResetUi();
			}
		}

		public void ExchangeServerOption()
		{
			try
			{
				// Input made only of whitespace counts as empty.
				if (
					userTextBox.Text.Trim() == string.Empty ||
					passwordTextBox.Text.Trim() == string.Empty ||
					serverTextBox.Text.Trim() == string.Empty
					)
				{

					String Message = CommonResourceManager.GetString("EXCH_FIELDS_EMPTY_TEXT");
					String Caption = windowTitle;
					MessageBoxButtons Buttons = MessageBoxButtons.OK;

					// Displays the MessageBox.

					MessageBox.Show(Message, Caption, Buttons, MessageBoxIcon.Warning);

					ResetUi();
					return;
				}


				try
				{
					if (getMailboxesCheckBox.Checked)
						UpdateLoadState(0);
					else
						UpdateStatus(-1);

					// A value of 0 is SystemDefault, which is left as it is; any other setting is
					// replaced by TLS 1.2 alone for this connection.
					int prevSecurityProtocol = (int)ServicePointManager.SecurityProtocol;
					try
					{
						if (prevSecurityProtocol != 0)
						{
							ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
						}

					}
					catch { }

					// A typed server name gets the standard EWS path; a typed URL is used as it is.
					string mailboxUri = serverTextBox.Text.Contains("://") ? serverTextBox.Text : "https://" + serverTextBox.Text + "/EWS/Exchange.asmx";

					// The text is split at the first '@', or at the first '\' if there is no '@'.
					// userName takes the user name and domain the domain: "ab@cd" gives user "ab"
					// and domain "cd", "cd\ab" gives the same. Text with neither separator goes
					// whole into userName, and domain stays empty.
					int pos = userTextBox.Text.IndexOf("@");
					if (pos == -1)
					{
						pos = userTextBox.Text.IndexOf("\\");
					}

					string userName = string.Empty;
					string domain = string.Empty;

					if (pos != -1)
					{
						bool userFirst = userTextBox.Text[pos] == '@';
						domain = userFirst ? userTextBox.Text.Substring(pos + 1) : userTextBox.Text.Substring(0, pos);
						userName = userFirst ? userTextBox.Text.Substring(0, pos) : userTextBox.Text.Substring(pos + 1);

					}
					else
					{
						userName = userTextBox.Text;
					}

					try
					{
						domain = domain.Trim();
						userName = userName.Trim();
					}
					catch
					{
					}
					Client = EWSClient.GetEWSClient(mailboxUri, userName, passwordTextBox.Text, domain);

					Client.UseSlashAsFolderSeparator = true;
					mailboxInfo = Client.GetMailboxInfo();

					if (Client == null)
					{
						String Message = "Connection Failed. Please re-check repository url, user name, and password";
						String Caption = windowTitle;
						MessageBoxButtons Buttons = MessageBoxButtons.OK;

						// Displays the MessageBox.

						MessageBox.Show(Message, Caption, Buttons, MessageBoxIcon.Warning);
						ResetUi();
						return;
					}
					exchMailBoxForStructure = mailboxInfo;
					if (getMailboxesCheckBox.Checked)
					{
						// If GetMailboxes throws, the mailbox list is skipped and execution falls
						// through to StartLoading.
						try
						{
							mailboxContacts = Client.GetMailboxes();
							hasMailboxes = true;
							UpdateLoadState(1);
							return;
						}
						catch
						{
						}
					}
					else
						hasMailboxes = false;
				}
				catch (Exception)
				{
					// A client that was made but whose mailbox info failed (a wrong password or an
					// unreachable server) is a failed connection too; ResetUi drops it.
					{
						String Message = "Connection Failed. Please re-check repository url, user name, and password";
						String Caption = windowTitle;
						MessageBoxButtons Buttons = MessageBoxButtons.OK;

						// Displays the MessageBox.

						MessageBox.Show(Message, Caption, Buttons, MessageBoxIcon.Warning);
						ResetUi();
						return;
					}

				}



				StartLoading();
			}
			catch (Exception)
			{

				String Message = "Connection Failed. Please re-check the connectton settings";
				String Caption = windowTitle;
				MessageBoxButtons Buttons = MessageBoxButtons.OK;

				// Displays the MessageBox.

				MessageBox.Show(Message, Caption, Buttons, MessageBoxIcon.Warning);

				ResetUi();
				return;
			}

		}

		/// <summary>
		/// Works like StartWorker, but it runs CopyMailbox and also locks the
		/// server address box.
		/// </summary>
		private void StartLoading()
		{
			try
			{
				if (stepPanel.InvokeRequired)
				{
					this.Invoke(new MainWindow.RefreshHandler(StartLoading));
				}
				else
				{
					convertButton.Enabled = true;
					worker = new System.Threading.Thread(new System.Threading.ThreadStart(CopyMailbox));
					if (worker != null)
					{
						convertButton.Text = CommonResourceManager.GetString("CANCEL_TASK_TEXT");
						browseButton.Enabled = false;
						userTextBox.Enabled = false;
						passwordTextBox.Enabled = false;
						serverTextBox.Enabled = false;
					}

					worker.Start();
				}
			}
			catch
			{
				ResetUi();
			}
		}

	}
}
