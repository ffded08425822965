/*
 * Uploads each file in srcMsgFiles to a destination mail account. Each file's path under
 * strSourceDirectory becomes a destination folder path, which goes with the file to
 * ReadFolderStructure. One session is opened before the loop: Chilkat when imapCheckBox is
 * checked, Aspose when m_destination_mail_server_type is 0, otherwise MailBee. None is opened for
 * selectedOutputIndex 14 or 34 with saveToGmailCheckBox checked. The loop reads isCancelled,
 * strImapSeparator_Global and targetFolderCreated, and sets the imap and client fields. Afterwards
 * the session is closed, a summary chosen by selectedOutputIndex is logged and shown, and the log
 * file is opened.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using System.Data.OleDb;
using MailBee;
using MailBee.ImapMail;
using MailBee.Mime;
using Aspose.Email.Clients;
using Aspose.Email.Clients.Imap;
using Aspose.Email.Clients.Exchange;
using Aspose.Email;
using Aspose.Email.Storage.Pst;
using System.Diagnostics;
using System.Security.Cryptography.X509Certificates;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Util.Store;
using Google.Apis.Gmail.v1;
using Google.Apis.Gmail.v1.Data;
using Microsoft.Identity.Client;


namespace MSGConverter
{
	/// <summary>
	/// Main window class.
	/// </summary>
	public partial class MainWindow : System.Windows.Forms.Form
	{
		/// <summary>
		/// Copies every file in srcMsgFiles to the destination account over one IMAP session. The
		/// session is Chilkat when imapCheckBox is checked, otherwise Aspose when
		/// m_destination_mail_server_type is 0, otherwise MailBee. It then reports the result,
		/// records task status and opens the log. Any exception shows its message and resets the
		/// process status.
		/// </summary>
		private void ProcessDirectories()
		{
			try
			{
				
				// Used to cut the source directory and its trailing backslash off each file path:
				// for "C:\Mail", length 7, the file "C:\Mail\Work\a.msg" gives Substring(8) =
				// "Work\a.msg".
				int iStartDirectoryLength = strSourceDirectory.Length;
				//Chilkat
				Chilkat.Imap imap = null;
				ImapClient asposeClient = null; 
				// Created here so that mailbeeImap is non-null on every path, even where another
				// client is used; the MailBee branch replaces it.
				Imap mailbeeImap = new Imap();

				//chilkat
				bool success = true;
				bool bConnected;
				string strMsg2;
				string strLogFilename;

			


				//Added this condition to check last zimbra source through WS
				if((selectedOutputIndex == 14 || selectedOutputIndex == 34) && saveToGmailCheckBox.Checked == true)
				{
					
				}
				else if(imapCheckBox.Checked == true)
				{

				////////////////chilkat
					try
					{
						// A failure to create or unlock the component shows an error and returns
						// before any file is touched.
						imap = new Chilkat.Imap();
					
						imap.UnlockComponent(MSGConverter.Languages.GetLanguageValue(20894));
							
					}
					catch 
					{
						MessageBoxButtons buttons2 = MessageBoxButtons.OK;
						DialogResult res2 = MessageBox.Show(MSGConverter.Languages.GetLanguageValue(20949),
							windowTitle, buttons2,
							MessageBoxIcon.Error);
					
						return;
					}
				
					imap.Ssl=true;
					imap.Port = imapPort;
				
					// Login is attempted only after a successful Connect.
					bConnected = imap.Connect(imapServer);

					if (bConnected == true) 
					{
						success = imap.Login(imapUser, imapPassword);
					}
					if(success == true)
					{
						try
						{
							// The server's hierarchy separator replaces strImapSeparator_Global only when
							// the client reports one. Otherwise the current value stays.
							if(imap.SeparatorChar != null)
							{
								strImapSeparator_Global = imap.SeparatorChar;
							}
						}
						catch{}
					}

				}
				else
				{
				
						/////////////////////////aspose

				
					if(m_destination_mail_server_type == 0)
					{
						// The Aspose client takes the credentials in its constructor; no separate
						// connect or login call is made here.
						asposeClient = new ImapClient(imapServer, imapPort , imapUser, imapPassword);
						// The value is in milliseconds, so 400000 allows 400 seconds per
						// operation.
						asposeClient.Timeout = 400000; //Added on 23 Jan 2017 to wait till publish response comes before timeout
						try
						{
							if(asposeClient.Delimiter != null)
							{
								strImapSeparator_Global = asposeClient.Delimiter;
							}
						}
						catch{}
					}
					else
					{
					// Create and assign a new IMAP object
						try
						{
							// The separator lookup and logging set-up below run only after both
							// Connect and Login succeed.
							mailbeeImap = new Imap();
							 
							if (mailbeeImap.Connect(imapServer, imapPort))
								{
							        
								 if (mailbeeImap.Login(imapUser, imapPassword) == true)
							     {
								   
									

									try
									{
										// The separator is taken from the first folder the server
										// lists. With no folders, strImapSeparator_Global keeps its prior
										// value.
										FolderCollection fCol = mailbeeImap.DownloadFolders(false, string.Empty, string.Empty);
										if(fCol.Count > 0)
										{
											if(fCol[0].Delimiter != null)
											{
												strImapSeparator_Global = fCol[0].Delimiter;
											}
										}
									}
									catch{}
									try
									{
									    if( bCkEnableLogging == true ) 
										{		        	
											mailbeeImap.Log.Enabled = true;
											mailbeeImap.Log.Filename = reportFolder +  MSGConverter.Languages.GetLanguageValue(24279);
											// Caps the protocol log at 5 * 1024 * 1024 = 5,242,880
											// bytes.
											mailbeeImap.Log.MaxSize = 5 * 1024 * 1024;
										}	
									}
									catch{}
								}
							}
						}
						catch{}
					}
				}

				string strDisplayPath;
				strDisplayPath = "";
				// Each file has its own try. An exception shows its message, closes the session,
				// resets the UI and returns, so later files and the summary are skipped.
				for(int i = 0; i<srcMsgFiles.Count; i++ )
				{
					try
					{
								
									string strSubpath = string.Empty;
									string currentdir = string.Empty;
									

										// With no backslash in the source directory, the
										// destination path starts as the output folder name alone.
										int nextslash = strSourceDirectory.LastIndexOf('\\');
										if(nextslash != -1)
										{
											//Added condition to check if folder contains subfolders or if there is no subfolders
											currentdir = strSourceDirectory.Substring(nextslash + 1);
											// currentdir is the last part of the source directory,
											// e.g. "C:\Mail\Work" gives "Work".
											int slashloc = srcMsgFiles[i].ToString().LastIndexOf('\\');

											currentFolderPath = srcMsgFiles[i].ToString().Substring(0, slashloc); //To view status in main window

											strDisplayPath = currentFolderPath;
											

											// Long folder paths keep only their last 40 characters
											// behind a prefix: a 55-character path loses its first
											// 15.
											if(strDisplayPath.Length > 40)
											{
												strDisplayPath = strDisplayPath.Remove(0, strDisplayPath.Length - 40);
												strDisplayPath = MSGConverter.Languages.GetLanguageValue(3980) + strDisplayPath;
											}
											currentFolderPath = strDisplayPath;
											
											strSubpath = currentdir;
										
										try
										{
											// The output folder and currentdir are joined with
											// language value 3452. If the last five characters
											// equal value 24296, every occurrence of it is
											// removed, not only the trailing one.
											strSubpath = outputPathTextBox.Text + MSGConverter.Languages.GetLanguageValue(3452) + strSubpath;
											if(strSubpath.Length > 5)
											{
												if(strSubpath.Substring(strSubpath.Length - 5, 5) == MSGConverter.Languages.GetLanguageValue(24296))
													strSubpath = strSubpath.Replace(MSGConverter.Languages.GetLanguageValue(24296), "");
											}
										}
										catch{}

										}
										else
										{
											strSubpath = outputPathTextBox.Text;
										}

										// In inbox mode the output folder and source folder name
										// are dropped, so only subfolders below the source
										// directory remain.
										if(chkAllMessageToInbox.Checked == true)
										{
											strSubpath = string.Empty;
										}

										string strRelativePath = string.Empty;

										try
										{
											// A path too short to cut falls back to an empty
											// relative path.
											strRelativePath = srcMsgFiles[i].ToString().Substring(iStartDirectoryLength+1);

										}
										catch
										{
											strRelativePath = string.Empty;
										}
										

										nextslash  = strSourceDirectory.LastIndexOf('\\');
										if(nextslash != -1)
										{
											
											
											// The source-directory slash only starts the loop.
											// Each pass moves one directory name from the relative
											// path onto strSubpath and stops at the file name:
											// "Work\Old\a.msg" appends "Work", then "Old".
											while(nextslash != -1)
											{
												nextslash = strRelativePath.IndexOf('\\');
												if(nextslash!= -1)
												{
									
													strSubpath = strSubpath + MSGConverter.Languages.GetLanguageValue(3452) + strRelativePath.Substring(0, nextslash);
													strRelativePath = strRelativePath.Remove(0, nextslash+1);
												} 
												else
													break;
											}

										}
										
										// Reached in inbox mode for files directly in the source
										// directory. The length check skips a drive root such as
										// "C:\" (3 characters), which has no folder name to use.
										if(strSubpath.Length == 0 && strSourceDirectory.Length > 3)
										{
											nextslash  = strSourceDirectory.LastIndexOf('\\');
											if(nextslash != -1)
											{
												strSubpath = strSourceDirectory.Substring(nextslash + 1);
											}
										}



										// This path uses none of the IMAP sessions opened above.
										if((selectedOutputIndex == 14 || selectedOutputIndex == 34) && saveToGmailCheckBox.Checked == true) //Added this condition to check last zimbra source through WS
										{
											// The suffix is a hidden string (empty here), and Replace refuses an empty one.
											if(MSGConverter.Languages.GetLanguageValue(24296).Length > 0)
												strSubpath = strSubpath.Replace(MSGConverter.Languages.GetLanguageValue(24296),""); 
											ReadFolderStructure(i, 21, null, strSubpath, srcMsgFiles[i].ToString(), "", folderInfoCopy,null, null,null);
										}
										else 
										{
											if(imapCheckBox.Checked == true)
											{
												if(success != false)
												{
													// Cancellation is checked before each file; break
													// goes to the normal cleanup and summary, not the
													// exception path.
													if(isCancelled == true)
													{
														break;
													}
													else
													{
														if(success == true)
														{
											
															// The session is shared through the field as well as
															// passed as an argument.
															this.imap = imap;
															if(MSGConverter.Languages.GetLanguageValue(24296) != string.Empty)
																strSubpath = strSubpath.Replace(MSGConverter.Languages.GetLanguageValue(24296), ""); 
															ReadFolderStructure(i, 21, null, strSubpath, srcMsgFiles[i].ToString(), "", folderInfoCopy, null, imap,null);  

														}
													}
												}
											}
											else
											{
												
												if(isCancelled == true)
												{
													break;
												}

												// Outside inbox mode, the top output folder is
												// checked and created if absent before each file;
												// errors are ignored.
												if(chkAllMessageToInbox.Checked == false)
												{
													if(m_destination_mail_server_type == 0)
													{

														try
														{
															if(asposeClient.ExistFolder(outputPathTextBox.Text) == false)
															{
																asposeClient.CreateFolder(outputPathTextBox.Text);
															}

														}
														catch{}
													}
													else
													{
														try
														{
															// Lists only folders matching the output folder
															// name; an empty result means it must be created.
															FolderCollection imapFolders = mailbeeImap.DownloadFolders(false, null, outputPathTextBox.Text);
												
															if (imapFolders.Count == 0)
															{
																mailbeeImap.CreateFolder(outputPathTextBox.Text);
													                             
															}
														}
														catch{}
													}
												}
												else if(targetFolderCreated == true)
												{
													// In inbox mode the target folder is not used, so the
													// empty one the login check created is deleted, once,
													// before the first file. A folder that already existed
													// is kept. Failures are ignored.
													targetFolderCreated = false;
													if(m_destination_mail_server_type == 0)
													{
														try
														{	
															asposeClient.DeleteFolder(outputPathTextBox.Text);
														}
														catch{}
													}
													else
													{
														try
														{
															mailbeeImap.DeleteFolder(outputPathTextBox.Text);
														}
														catch{}

													}

											
												}

												////call read folders here
												client = asposeClient;
												// The client field is set to the Aspose client, null
												// in MailBee mode. Both clients are passed, and the
												// one not in use is null or unconnected.
												ReadFolderStructure(i, 21, null, strSubpath, srcMsgFiles[i].ToString(), "", folderInfoCopy,asposeClient, null,mailbeeImap);
											}

										}
									}
									catch(Exception ex)
									{
										MessageBox.Show(ex.Message);
										// The session is closed as after the loop.
										try
										{
											if(imapCheckBox.Checked == true)
												imap.Disconnect();
											else if(m_destination_mail_server_type == 0)
												asposeClient.Dispose();
											else
												mailbeeImap.Disconnect();
										}
										catch{}
										// Returning here skips the summary, the log lines and the
										// opening of the log file.
										ResetUi();
										return;
									}
								}
								// The session chosen before the loop is closed; errors on closing
								// are ignored.
								if(imapCheckBox.Checked == true)
								{

									try
									{
										imap.Disconnect();
									}
									catch{}
								}
								else
								{
									try
									{
										if(m_destination_mail_server_type == 0)
											asposeClient.Dispose();
										else
											mailbeeImap.Disconnect();
									}
									catch{}
								}
								
								string strDestination;
								// In inbox mode this is blanked so the summary names no folder.
								strDestination = outputPathTextBox.Text.Trim();

								//To append in summary-To finish the task message
								if(chkAllMessageToInbox.Checked == true)
								{
									strDestination = "";
									if(isCancelled)
										strMsg2 = MSGConverter.Languages.GetLanguageValue(23343);
									else
										strMsg2 = MSGConverter.Languages.GetLanguageValue(23382);

									
									// The text appended depends on selectedOutputIndex (14, 15 or
									// 34 to 37), and inbox mode uses its own set. Any other index
									// leaves only the finished or cancelled text.
									if(selectedOutputIndex == 14)
										strMsg2 = strMsg2 + MSGConverter.Languages.GetLanguageValue(24307) + strDestination;
									else if(selectedOutputIndex == 15)
										strMsg2 = strMsg2 + MSGConverter.Languages.GetLanguageValue(24471) + strDestination;
									else if(selectedOutputIndex == 34)
										strMsg2 = strMsg2 + MSGConverter.Languages.GetLanguageValue(24635) + strDestination;
									else if(selectedOutputIndex == 35)
										strMsg2 = strMsg2 + MSGConverter.Languages.GetLanguageValue(24803) + strDestination;
									else if(selectedOutputIndex == 36)
										strMsg2 = strMsg2 + MSGConverter.Languages.GetLanguageValue(24975) + strDestination;
									else if(selectedOutputIndex == 37)
										strMsg2 = strMsg2 + MSGConverter.Languages.GetLanguageValue(25159) + strDestination;
								}
								else
								{
									if(isCancelled)
										strMsg2 = MSGConverter.Languages.GetLanguageValue(23343);
									else
										strMsg2 = MSGConverter.Languages.GetLanguageValue(23382);
				
									if(selectedOutputIndex == 14)
										strMsg2 = strMsg2 + MSGConverter.Languages.GetLanguageValue(25311) + strDestination;
									else if(selectedOutputIndex == 15)
										strMsg2 = strMsg2 + MSGConverter.Languages.GetLanguageValue(25443) + strDestination;
									else if(selectedOutputIndex == 34)
										strMsg2 = strMsg2 + MSGConverter.Languages.GetLanguageValue(25575) + strDestination;
									else if(selectedOutputIndex == 35)
										strMsg2 = strMsg2 + MSGConverter.Languages.GetLanguageValue(25711) + strDestination;
									else if(selectedOutputIndex == 36)
										strMsg2 = strMsg2 + MSGConverter.Languages.GetLanguageValue(25851) + strDestination;
									else if(selectedOutputIndex == 37)
										strMsg2 = strMsg2 + MSGConverter.Languages.GetLanguageValue(26003) + strDestination;
								}

								try
								{
									//Added to update this status only inside destination account creation
									string strDestDetails = string.Empty;

									// For any other index strDestDetails stays empty and is still
									// passed to LogText.
									if(selectedOutputIndex == 14)
										strDestDetails = MSGConverter.Languages.GetLanguageValue(26122) + strDestination;
									else if(selectedOutputIndex == 15)
										strDestDetails = MSGConverter.Languages.GetLanguageValue(26153) + strDestination;
									else if(selectedOutputIndex == 34)
										strDestDetails = MSGConverter.Languages.GetLanguageValue(26184) + strDestination;
									else if(selectedOutputIndex == 35)
										strDestDetails = MSGConverter.Languages.GetLanguageValue(26219) + strDestination;
									else if(selectedOutputIndex == 36)
										strDestDetails = MSGConverter.Languages.GetLanguageValue(26258) + strDestination;
									else if(selectedOutputIndex == 37)
										strDestDetails = MSGConverter.Languages.GetLanguageValue(26309) + strDestination;


									LogText(strDestDetails);

									// The last log line records whether the run finished or was
									// cancelled.
									if(isCancelled == false)
									{
										LogText(MSGConverter.Languages.GetLanguageValue(23612));
									}
									else
									{
										LogText(MSGConverter.Languages.GetLanguageValue(23557));

									}
								}
								catch{}
								
								// The UI is reset before the summary, which goes through
								// WithFailures before it is shown.
								ResetUi();

								TopMostMessageBox.Show(WithFailures(strMsg2), windowTitle);

								//Red and Green status for messages
								if(isDemoVersion == true) 
								{
									// Demo builds show a second message after the summary.
									strMsg2 = MSGConverter.Languages.GetLanguageValue(26338);
									TopMostMessageBox.Show(strMsg2, windowTitle);
								}

								//Open the log file after migration
								strLogFilename =  reportFolder + MSGConverter.Languages.GetLanguageValue(1479);
								// The log is opened with the program named by value 23921, only if
								// the file exists.
								if (System.IO.File.Exists(strLogFilename))
								{
									System.Diagnostics.Process.Start(MSGConverter.Languages.GetLanguageValue(23921), strLogFilename);
								}

						//-----------------------------------------------------------------------------------
					}
					catch(Exception e)
					{
						// Errors from session set-up, such as a failed Chilkat Connect or Aspose
						// constructor, land here and skip the summary.
						MessageBox.Show(e.Message);
						ResetUi();
					}
		

		}
	}
}
