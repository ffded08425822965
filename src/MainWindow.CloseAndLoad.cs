/*
 * Handles the main window's close request, its load-time setup, the output-folder tree and
 * drag-and-drop. On load, a timestamped folder is made under the system temp path (recreated empty
 * if it already exists), then TestTheTempDir runs, a tree rooted at the machine name is built and
 * handed to PopulateTree on the UI thread, and a certificate callback is registered. CrawlTreeView
 * later walks that tree to gather checked paths, filtered by sourceIsDefault and two checkboxes.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;

namespace MSGConverter
{
	public partial class MainWindow : Form
	{
		#region Method to Handle Close Button

		/// <summary>
		/// Exit is confirmed only when no worker is set; on Yes, errorCount is lowered by one
		/// before ExitApplication receives it.
		/// </summary>
		private void btnClose_Click(object sender, EventArgs e)
		{
			string message;
			MessageBoxButtons btns;

			// While worker is set, closing is refused: worker is paused for the warning and resumed
			// afterwards.
			if (worker != null)
			{
				if (worker != null)
				{
					if (worker.IsAlive)
						worker.Suspend();
				}

				message = A.StringTable.Get(3614);
				btns = MessageBoxButtons.OK;
				MessageBox.Show(message, windowTitle, btns, MessageBoxIcon.Warning);

				if (worker != null)
				{
					if (worker.IsAlive)
						worker.Resume();
				}
			}
			else
			{
				message = A.StringTable.Get(3796);
				btns = MessageBoxButtons.YesNo;
				DialogResult result =
					MessageBox.Show(message, windowTitle, btns, MessageBoxIcon.Question);
				if (result == DialogResult.Yes)
				{
					errorCount--;
					ExitApplication(errorCount);
				}
			}
		}

		#endregion

		private void ViewLog(object sender, EventArgs e)
		{
			// Starts whatever the string-table entry names, using the ProcessStartInfo defaults.
			Process.Start(new ProcessStartInfo(A.StringTable.Get(3891)));
		}

		#region Files/Folders discovery

		/// <summary>
		/// The output-path node gets one child text node so the tree draws it as expandable; Invoke
		/// runs PopulateTree on the window's thread and waits for it.
		/// </summary>
		private void CrawlDirectory()
		{
			rootNode = new TreeNode(Environment.MachineName, 0, 0);
			TreeNode target = new TreeNode(outputPathTextBox.Text, 2, 2) { Tag = outputPathTextBox.Text };
			target.Text = outputPathTextBox.Text;
			target.Nodes.Add(A.StringTable.Get(3980));
			rootNode.Nodes.Add(target);

			this.Invoke(new MethodInvoker(PopulateTree));
		}

		/// <summary>
		/// Depth-first: a checked node's path is added before its descendants' paths, and children
		/// are visited even when the parent is unchecked. With sourceIsDefault only non-directories
		/// are kept; otherwise only directories, and when both checkboxes are ticked a directory
		/// needs at least one top-level file matching the string-table pattern.
		/// </summary>
		private List<string> CrawlTreeView(TreeNodeCollection Nodes)
		{
			List<string> treeViewSelectedPaths = new List<string>();

			if (Nodes != null)
			{
				foreach (TreeNode item in Nodes)
				{
					if (item.Checked)
					{
						// A null Tag or unreadable path throws here and only that node is skipped;
						// its children are still crawled below.
						try
						{
							string path = item.Tag.ToString();
							if (path != null)
							{
								FileAttributes attr = (File.GetAttributes(path));

								if (sourceIsDefault)
								{
									if ((attr & FileAttributes.Directory) != FileAttributes.Directory)
										treeViewSelectedPaths.Add(path);
								}
								else
								{
									if ((attr & FileAttributes.Directory) == FileAttributes.Directory)
									{
										string[] folderInfo = new string[0];
										if (cbSaveAsIS.Checked && cbSaveEmailWOAttachments.Checked)
										{
											try
											{
												// Enumeration errors leave folderInfo empty, so the
												// folder is dropped instead of failing.
												folderInfo = Directory.GetFiles(path, A.StringTable.Get(3987), SearchOption.TopDirectoryOnly);
											}
											catch { }
											if (folderInfo.Length > 0)
											{
												treeViewSelectedPaths.Add(path);
											}
										}
										else
										{
											treeViewSelectedPaths.Add(path);
										}
									}
								}
							}
						}
						catch { }
					}

					treeViewSelectedPaths.AddRange(CrawlTreeView((item).Nodes));
				}
			}

			return treeViewSelectedPaths;
		}

		#endregion

		/// <summary>
		/// Designer components are released only on an explicit Dispose, not from a finalizer.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void lc_MouseEnter(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Only a single dropped item is accepted; its trimmed path goes into the setting, and this
		/// method neither saves settings nor refreshes the tree.
		/// </summary>
		private void treeView_DragDrop(object sender, DragEventArgs e)
		{
			string[] dirList = (string[])e.Data.GetData(DataFormats.FileDrop, false);
			if (dirList.Length != 1)
			{
				MessageBox.Show(this, A.Messages.error_only_one_folder);
				return;
			}
			MSGConverter.Properties.Settings.Default.last_used_directory = dirList[0].Trim();
		}

		private void treeView_DragEnter(object sender, DragEventArgs e)
		{
			// Only file-drop data gets a non-None effect, so DragDrop is raised only for it.
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
				e.Effect = DragDropEffects.Copy;
			else
				e.Effect = DragDropEffects.None;
		}

		#region Bypassing Server Certificate Errors

		/// <summary>
		/// Adds a handler to the process-wide callback that accepts a server certificate only when
		/// SslPolicyErrors is None; each call adds another handler.
		/// </summary>
		public static void BypassCertificateError()
		{
			ServicePointManager.ServerCertificateValidationCallback += 
				delegate (
					  Object sender1,
					  System.Security.Cryptography.X509Certificates.X509Certificate certificate,
					  System.Security.Cryptography.X509Certificates.X509Chain chain,
					  System.Net.Security.SslPolicyErrors sslPolicyErrors)
				{
					return sslPolicyErrors == SslPolicyErrors.None;
				};
		}

		#endregion

		private void MainWindow_Load(object sender, EventArgs e)
		{
			// If building the name throws, tempFolder keeps the plain temp path with no suffix.
			tempFolder = Path.GetTempPath();
			try
			{
				string sDT;
				sDT = DateTime.Now.ToString(A.StringTable.Get(1508));
				tempFolder = tempFolder + A.StringTable.Get(3994) + A.StringTable.Get(3455) + sDT;
				// Create the directory.
				try
				{
					if (!Directory.Exists(tempFolder))
					{
						Directory.CreateDirectory(tempFolder);
					}
					else
					{
						// An existing folder of the same name is deleted with its contents and
						// recreated; creation errors are swallowed.
						Directory.Delete(tempFolder, true);
						Directory.CreateDirectory(tempFolder);
					}
				}
				catch
				{
				}
				// The suffix is appended after the folder is created, so later code can join file
				// names onto tempFolder.
				tempFolder += A.StringTable.Get(3452);
			}
			catch { }


			// Runs after tempFolder holds its final value, before the tree is built.
			TestTheTempDir();
			CrawlDirectory();
			BypassCertificateError();
		}
	}
}
