/*
 * Three batch conversions walk the srcMsgFiles list, rebuild each file's source folder tree under
 * the output folder, and pass each file to ReadFolderStructure with a different OutputFormat:
 * Email, IO or Journal. They share form state: strSourceDirectory and rootPrefix decide the root
 * cut from each path, isCancelled is checked between files, currentFolderPath receives a shortened
 * folder, and LogFailure collects per-file errors that WithFailures folds into the final message.
 * The package variant first writes fixed resource files, records each file and folder it creates
 * through OpimWriter.WriteOPIM, and then zips message.io. Each run ends by logging, resetting the
 * UI, showing a message, and opening the log in Notepad and the result folder in Explorer.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace MSGConverter
{
	public partial class MainWindow : System.Windows.Forms.Form
	{
		/// <summary>
		/// Converts every file in srcMsgFiles to e-mail format. Each output folder mirrors the
		/// file's source folder under the chosen output folder. Then it logs the result, reports
		/// completion or cancellation, and opens the log and the output path.
		/// </summary>
		private void ConvertToEml()
		{
			try
			{
				// sourceLength is the number of leading characters of each file path taken as the
				// source root. It is recomputed for each file when rootPrefix is empty.
				int sourceLength = strSourceDirectory.Length;
				string previousFolder = string.Empty;
				// fileIndex numbers files within the current parent folder. It is carried across
				// loop passes, so it must be declared outside the loop.
				int fileIndex = 0;
				for (int fileNumber = 0; fileNumber < srcMsgFiles.Count; fileNumber++)
				{
					try
					{
						// Cancellation is only checked before a file starts, so a file already
						// being converted is finished first.
						if (isCancelled)
						{
							break;
						}
						try
						{
							// With no rootPrefix, the root is everything before the first
							// backslash at or after index 3. For "C:\Mail\Inbox\a.msg" that
							// separator is at 7, giving "C:\Mail" and length 7. For "C:\a.msg"
							// there is none, so the root is the drive "C:\" with length 3. This
							// overwrites the shared strSourceDirectory field on every file.
							if (rootPrefix.Length == 0)
							{
								int rootSeparator = srcMsgFiles[fileNumber].ToString().IndexOf("\\", 3);
								if (rootSeparator != -1)
								{
									strSourceDirectory = srcMsgFiles[fileNumber].ToString().Substring(0, rootSeparator);
									sourceLength = strSourceDirectory.Length;
								}
								else
								{
									strSourceDirectory = srcMsgFiles[fileNumber].ToString().Substring(0, 3);
									sourceLength = strSourceDirectory.Length;
								}
							}
						}
						catch { }
						string fileName = string.Empty;
						int position = srcMsgFiles[fileNumber].ToString().LastIndexOf('\\');
						if (position != -1)
						{
							fileName = srcMsgFiles[fileNumber].ToString().Substring(position + 1);
							// The folder shown for progress keeps only its last 40 characters
							// behind a "..." prefix. A 52-character folder loses its first 12
							// characters.
							currentFolderPath = srcMsgFiles[fileNumber].ToString().Substring(0, position);
							string shortPath = currentFolderPath;
							if (shortPath.Length > 40)
							{
								shortPath = shortPath.Remove(0, shortPath.Length - 40);
								shortPath = "..." + shortPath;
							}
							currentFolderPath = shortPath;
							position = fileName.LastIndexOf('.');
							if (position != -1)
								fileName = fileName.Substring(0, position);
						}

						string outputFolder = string.Empty;
						// The output base is the chosen folder plus the last segment of the source
						// root, so root "C:\Mail" maps to output\Mail. For a drive root "C:\",
						// Substring(3) is empty, and the base is the output folder with a trailing
						// backslash.
						position = strSourceDirectory.LastIndexOf('\\');
						if (position != -1)
						{
							outputFolder = strSourceDirectory.Substring(position + 1);
							try
							{
								outputFolder = outputPathTextBox.Text + "\\" + outputFolder;
								if (!Directory.Exists(outputFolder))
								{
									Directory.CreateDirectory(outputFolder);
								}
							}
							catch { }
						}
						else
						{
							outputFolder = outputPathTextBox.Text;
						}

						// check length check... shifted string is 1 char longer
						if (sourceLength == 3)
							sourceLength = 2;
						// With a drive root, length 3 becomes 2, so Substring(sourceLength + 1)
						// still starts just after "C:\". Otherwise the +1 skips the separator
						// after the root, and "C:\Mail\Inbox\a.msg" with length 7 yields
						// "Inbox\a.msg". Paths not longer than root plus separator are not
						// mirrored.
						if (sourceLength + 1 < srcMsgFiles[fileNumber].ToString().Length)
						{
							string relativePath = srcMsgFiles[fileNumber].ToString().Substring(sourceLength + 1);
							position = strSourceDirectory.LastIndexOf('\\');
							if (position != -1)
							{
								// Each pass cuts the first folder segment off relativePath,
								// appends it to outputFolder and creates it if missing. The loop
								// ends when only the file name is left, so "Inbox\Sub\a.msg" ends
								// at output\Mail\Inbox\Sub.
								while (position != -1)
								{
									position = relativePath.IndexOf('\\');
									if (position != -1)
									{
										string subFolder = relativePath.Substring(0, position);
										if (!Directory.Exists(outputFolder + "\\" + subFolder))
										{
											outputFolder += "\\" + subFolder;
											Directory.CreateDirectory(outputFolder);
										}
										else
											outputFolder = outputFolder + "\\" + subFolder;
										relativePath = relativePath.Remove(0, position + 1);
									}
									else
									{
										break;
									}
								}
							}
						}

						string parentFolder = string.Empty;
						int lastSeparator = srcMsgFiles[fileNumber].ToString().LastIndexOf('\\');
						if (lastSeparator != -1)
						{
							parentFolder = srcMsgFiles[fileNumber].ToString().Substring(0, lastSeparator);
							// The count rises while consecutive files share a parent folder and
							// restarts at 1 when the folder changes. Files a and b in X, then c in
							// Y, get 1, 2, 1. A folder that reappears later in the list starts
							// again at 1. A path with no backslash uses its list position instead.
							if ((parentFolder == previousFolder) || (previousFolder.Length == 0))
								fileIndex++;
							else
								fileIndex = 1;
							previousFolder = parentFolder;
						}
						else
							fileIndex = fileNumber;

						// Each file sits in its own try block, so a failing file is skipped, with
						// a line in the log, and the loop goes on to the next one.
						ReadFolderStructure(fileIndex, OutputFormat.Email, null, outputFolder, srcMsgFiles[fileNumber].ToString(), "", null, null, null, null);
					}
					catch (Exception ex)
					{
						// The failure is recorded against the full source path. WithFailures then
						// adds it to the completion message.
						LogFailure(srcMsgFiles[fileNumber].ToString(), ex);
					}
				}
				string message;
				if (isCancelled)
					message = "Conversion canceled";
				else
					message = "Conversion complete";

				// The message names the trimmed output folder whether the run finished or was
				// cancelled.
				message = message + "\nYour data to be converted: " + outputPathTextBox.Text.Trim();
				try
				{
					LogText("Converted from file: " + outputPathTextBox.Text.Trim());
					if (isCancelled)
						LogText("Conversion was canceled");
					else
						LogText("Conversion status: OK");
				}
				catch
				{
				}
				// The output path is read before ResetUi runs. Explorer opens that value at the
				// end, but only if the folder exists.
				string outputDirectory = outputPathTextBox.Text;
				ResetUi();
				TopMostMessageBox.Show(WithFailures(message), windowTitle);
				if (isDemoVersion)
				{
					message = "Error: No attachments to your message? Proceeding updates the log file.\n";
					TopMostMessageBox.Show(message, windowTitle);
				}

				// Notepad is started only if log_file.txt exists in reportFolder.
				string logFile = reportFolder + @"\log_file.txt";
				if (File.Exists(logFile))
				{
					Process.Start("notepad.exe", logFile);
				}

				if (Directory.Exists(outputDirectory))
				{
					Process.Start("explorer.exe", outputDirectory);
				}
			}
			catch (Exception ex)
			{
				// An exception outside the per-file handling ends the run with only its message
				// shown. Any later steps, such as ResetUi or opening the log, are then skipped.
				MessageBox.Show(ex.Message);
			}
		}

		/// <summary>
		/// Builds an archive package under the output folder. Archive.opim sits at the top, a
		/// "message" folder holds Info.plist and PkgInfo, and "message.io" holds the converted
		/// files in the mirrored folder tree. Each item is recorded through OpimWriter.WriteOPIM. The
		/// package is then zipped to message.zip.
		/// </summary>
		private void ConvertToOpimPackage()
		{
			try
			{
				int sourceLength = strSourceDirectory.Length;
				string previousFolder = string.Empty;
				int fileIndex = 0;
				// targetFolder starts as the chosen output folder and is reused. It is first the
				// place for Archive.opim, then output\message, then output\message.io, which is
				// the base for the file loop.
				string targetFolder = outputPathTextBox.Text;
				string filePath;

				// add collation files
				if (!File.Exists(targetFolder + "\\" + "Archive.opim"))
				{
					// Each fixed file is written only if it is missing, and WriteOPIM is called
					// only when it is created. A rerun into the same folder does not record these
					// items again.
					StreamWriter sw = new StreamWriter(targetFolder + "\\" + "Archive.opim");
					sw.Write(Resources.Archive);
					sw.Flush();
					sw.Close();

					OpimWriter.WriteOPIM(targetFolder + "\\" + "Archive.opim", OPIMType.Text);
				}

				// root folder
				targetFolder += "\\" + "message";
				if (!Directory.Exists(targetFolder))
				{
					Directory.CreateDirectory(targetFolder);

					OpimWriter.WriteOPIM(targetFolder, OPIMType.Directory);
				}

				// info
				filePath = targetFolder + "\\" + "Info.plist";
				if (!File.Exists(filePath))
				{
					// Info.plist and PkgInfo are written as raw resource bytes through FileStream.
					// Archive.opim is written as text through StreamWriter.
					FileStream fs = new FileStream(targetFolder + "\\" + "Info.plist", FileMode.Create, FileAccess.Write);
					fs.Write(Resources.Info, 0, Resources.Info.Length);
					fs.Close();

					OpimWriter.WriteOPIM(targetFolder + "\\" + "Info.plist", OPIMType.Info);
				}
				// pkginfo
				filePath = targetFolder + "\\" + "PkgInfo";
				if (!File.Exists(filePath))
				{
					FileStream fs = new FileStream(targetFolder + "\\" + "PkgInfo", FileMode.Create, FileAccess.Write);
					fs.Write(Resources.PkgInfo, 0, Resources.PkgInfo.Length);
					fs.Close();

					OpimWriter.WriteOPIM(targetFolder + "\\" + "PkgInfo", OPIMType.PkgInfo);
				}

				// io folder
				targetFolder = outputPathTextBox.Text;
				targetFolder += "\\" + "message.io";
				if (!Directory.Exists(targetFolder))
				{
					Directory.CreateDirectory(targetFolder);

					OpimWriter.WriteOPIM(targetFolder, OPIMType.Directory);
				}

				for (int fileNumber = 0; fileNumber < srcMsgFiles.Count; fileNumber++)
				{
					try
					{
						if (isCancelled)
						{
							break;
						}

						try
						{
							if (rootPrefix.Length == 0)
							{
								// The root rule is the same as in ConvertToEml, including the
								// overwrite of strSourceDirectory.
								int rootSeparator = srcMsgFiles[fileNumber].ToString().IndexOf("\\", 3);
								if (rootSeparator != -1)
								{
									strSourceDirectory = srcMsgFiles[fileNumber].ToString().Substring(0, rootSeparator);
									sourceLength = strSourceDirectory.Length;
								}
								else
								{
									strSourceDirectory = srcMsgFiles[fileNumber].ToString().Substring(0, 3);
									sourceLength = strSourceDirectory.Length;
								}
							}
						}
						catch { }
						string fileName = string.Empty;
						int position = srcMsgFiles[fileNumber].ToString().LastIndexOf('\\');
						if (position != -1)
						{
							fileName = srcMsgFiles[fileNumber].ToString().Substring(position + 1);
							currentFolderPath = srcMsgFiles[fileNumber].ToString().Substring(0, position);
							string shortPath = currentFolderPath;
							if (shortPath.Length > 40)
							{
								shortPath = shortPath.Remove(0, shortPath.Length - 40);
								shortPath = "..." + shortPath;
							}
							currentFolderPath = shortPath;
							position = fileName.LastIndexOf('.');
							if (position != -1)
								fileName = fileName.Substring(0, position);
						}

						string outputFolder = string.Empty;
						position = strSourceDirectory.LastIndexOf('\\');
						if (position != -1)
						{
							outputFolder = strSourceDirectory.Substring(position + 1);
							try
							{
								// Mirrored folders go under message.io instead of directly under
								// the output folder. A folder is recorded as OPIMType.Directory
								// only when this code creates it.
								outputFolder = targetFolder + "\\" + outputFolder;
								if (!Directory.Exists(outputFolder))
								{
									Directory.CreateDirectory(outputFolder);

									OpimWriter.WriteOPIM(outputFolder, OPIMType.Directory);
								}
							}
							catch { }
						}
						else
						{
							outputFolder = targetFolder;
						}

						// check length check... shifted string is 1 char longer
						if (sourceLength == 3)
							sourceLength = 2;
						if (sourceLength + 1 < srcMsgFiles[fileNumber].ToString().Length)
						{
							string relativePath = srcMsgFiles[fileNumber].ToString().Substring(sourceLength + 1);
							position = strSourceDirectory.LastIndexOf('\\');
							if (position != -1)
							{
								while (position != -1)
								{
									position = relativePath.IndexOf('\\');
									if (position != -1)
									{
										string subFolder = relativePath.Substring(0, position);
										// A subfolder that already exists is entered without a new
										// WriteOPIM entry.
										if (!Directory.Exists(outputFolder + "\\" + subFolder))
										{
											outputFolder += "\\" + subFolder;

											Directory.CreateDirectory(outputFolder);

											OpimWriter.WriteOPIM(outputFolder, OPIMType.Directory);
										}
										else
											outputFolder = outputFolder + "\\" + subFolder;
										relativePath = relativePath.Remove(0, position + 1);
									}
									else
									{
										break;
									}
								}
							}
						}

						string parentFolder = string.Empty;
						int lastSeparator = srcMsgFiles[fileNumber].ToString().LastIndexOf('\\');
						if (lastSeparator != -1)
						{
							parentFolder = srcMsgFiles[fileNumber].ToString().Substring(0, lastSeparator);
							if ((parentFolder == previousFolder) || (previousFolder.Length == 0))
								fileIndex++;
							else
								fileIndex = 1;
							previousFolder = parentFolder;
						}
						else
							fileIndex = fileNumber;

						// Files are converted with OutputFormat.IO into the mirrored folder under
						// message.io.
						ReadFolderStructure(fileIndex, OutputFormat.IO, null, outputFolder, srcMsgFiles[fileNumber].ToString(), "", null, null, null, null);
					}
					catch (Exception ex)
					{
						LogFailure(srcMsgFiles[fileNumber].ToString(), ex);
					}
				}

				// compress io folder
				bool compressed = false;
				// The zip is written next to message.io inside the output folder; only message.io
				// is deleted once packed.
				string zipPath = outputPathTextBox.Text + @"\message.zip";
				try
				{
					ShowErrorStatus(-1);

					Chilkat.Zip zip = new Chilkat.Zip();
					bool success = zip.UnlockComponent("Anything for 30-day trial");
					// Every zip step depends on UnlockComponent returning true. If it returns
					// false, compressed stays false and message.io is kept.
					if (success)
					{
						success = zip.NewZip(zipPath);
						if (success)
						{
							bool recurse = true;
							string ioFolderPath = outputPathTextBox.Text + @"\message.io";
							success = zip.AppendFiles(ioFolderPath, recurse);
							if (success)
							{
								// compressed becomes true only when NewZip and AppendFiles both
								// succeed. WriteZipAndClose still runs whenever the unlock
								// succeeded; if it fails, compressed is cleared again.
								compressed = true;
							}
						}
						// The zip is closed whenever the unlock succeeded, even if NewZip or
						// AppendFiles failed.
						success = zip.WriteZipAndClose();
						compressed = compressed && success;
						if (compressed)
						{
							ShowErrorStatus(-2);
							try
							{
								// message.io is deleted recursively only after the zip was
								// written. A failed delete is ignored and leaves both the folder
								// and the zip.
								Directory.Delete(outputPathTextBox.Text + @"\message.io", true);
							}
							catch { }
						}
					}
				}
				catch
				{
					// A zip exception only shows this box. The summary, logging and folder opening
					// below still run.
					MessageBox.Show(@"Failed to compress the folder");
				}

				string message;
				if (isCancelled)
					message = "Conversion canceled";
				else
					message = "Conversion complete";

				message = message + "\nYour data to be converted: " + outputPathTextBox.Text.Trim();
				string resultFolder = string.Empty;
				if (compressed)
				{
					// After compression, the result folder is the output path cut after its last
					// backslash: "D:\Out\Run" gives "D:\Out\". Without compression, it is the
					// output folder itself. This value is what the log names and what Explorer
					// opens.
					int separator = outputPathTextBox.Text.LastIndexOf('\\');
					if (separator != -1)
					{
						resultFolder = outputPathTextBox.Text.Substring(0);
						resultFolder = resultFolder.Remove(separator + 1);
					}
				}
				else
				{
					resultFolder = outputPathTextBox.Text;
				}
				try
				{
					LogText("Converted from file: " + resultFolder);
					if (isCancelled)
						LogText("Conversion was canceled");
					else
						LogText("Conversion status: OK");
				}
				catch
				{
				}
				ResetUi();
				// Per-file failures are added to the message shown here, as in ConvertToEml.
				TopMostMessageBox.Show(WithFailures(message), windowTitle);
				if (isDemoVersion)
				{
					message = "Error: No attachments to your message? Proceeding updates the log file.\n";
					TopMostMessageBox.Show(message, windowTitle);
				}

				string logFile = reportFolder + @"\log_file.txt";
				if (File.Exists(logFile))
				{
					Process.Start("notepad.exe", logFile);
				}

				// Explorer is started only if the chosen result folder exists.
				if (Directory.Exists(resultFolder))
					Process.Start("explorer.exe", resultFolder);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		/// <summary>
		/// Follows the same flow as ConvertToEml but converts with OutputFormat.Journal. It mirrors
		/// each file's folder under the output folder, converts the file, then logs, reports, and
		/// opens the log and the output folder.
		/// </summary>
		private void ConvertToEmlJournal()
		{
			try
			{
				int sourceLength = strSourceDirectory.Length;
				string previousFolder = string.Empty;
				int fileIndex = 0;
				for (int fileNumber = 0; fileNumber < srcMsgFiles.Count; fileNumber++)
				{
					try
					{
						if (isCancelled)
						{
							break;
						}
						try
						{
							if (rootPrefix.Length == 0)
							{
								// The root is taken from each file's own path, as in ConvertToEml.
								// "C:\Mail\x.msg" gives "C:\Mail", and a file at the drive root
								// gives "C:\".
								int rootSeparator = srcMsgFiles[fileNumber].ToString().IndexOf("\\", 3);
								if (rootSeparator != -1)
								{
									strSourceDirectory = srcMsgFiles[fileNumber].ToString().Substring(0, rootSeparator);
									sourceLength = strSourceDirectory.Length;
								}
								else
								{
									strSourceDirectory = srcMsgFiles[fileNumber].ToString().Substring(0, 3);
									sourceLength = strSourceDirectory.Length;
								}
							}
						}
						catch { }
						string fileName = string.Empty;
						int position = srcMsgFiles[fileNumber].ToString().LastIndexOf('\\');
						if (position != -1)
						{
							fileName = srcMsgFiles[fileNumber].ToString().Substring(position + 1);
							currentFolderPath = srcMsgFiles[fileNumber].ToString().Substring(0, position);
							string shortPath = currentFolderPath;
							if (shortPath.Length > 40)
							{
								shortPath = shortPath.Remove(0, shortPath.Length - 40);
								shortPath = "..." + shortPath;
							}
							currentFolderPath = shortPath;
							position = fileName.LastIndexOf('.');
							if (position != -1)
								fileName = fileName.Substring(0, position);
						}

						string outputFolder = string.Empty;
						position = strSourceDirectory.LastIndexOf('\\');
						if (position != -1)
						{
							outputFolder = strSourceDirectory.Substring(position + 1);
							try
							{
								// The mirrored tree starts at the output folder plus the last
								// segment of the root.
								outputFolder = outputPathTextBox.Text + "\\" + outputFolder;
								if (!Directory.Exists(outputFolder))
								{
									Directory.CreateDirectory(outputFolder);
								}
							}
							catch { }
						}
						else
						{
							outputFolder = outputPathTextBox.Text;
						}

						// check length check... shifted string is 1 char longer
						if (sourceLength == 3)
							sourceLength = 2;
						if (sourceLength + 1 < srcMsgFiles[fileNumber].ToString().Length)
						{
							// relativePath drops the root and its separator. The loop below then
							// creates one output subfolder per remaining folder segment.
							string relativePath = srcMsgFiles[fileNumber].ToString().Substring(sourceLength + 1);
							position = strSourceDirectory.LastIndexOf('\\');
							if (position != -1)
							{
								while (position != -1)
								{
									position = relativePath.IndexOf('\\');
									if (position != -1)
									{
										string subFolder = relativePath.Substring(0, position);
										if (!Directory.Exists(outputFolder + "\\" + subFolder))
										{
											outputFolder += "\\" + subFolder;
											Directory.CreateDirectory(outputFolder);
										}
										else
											outputFolder = outputFolder + "\\" + subFolder;
										relativePath = relativePath.Remove(0, position + 1);
									}
									else
									{
										break;
									}
								}
							}
						}

						string parentFolder = string.Empty;
						int lastSeparator = srcMsgFiles[fileNumber].ToString().LastIndexOf('\\');
						if (lastSeparator != -1)
						{
							parentFolder = srcMsgFiles[fileNumber].ToString().Substring(0, lastSeparator);
							// This is the same per-folder numbering as in the other two methods,
							// so it depends on files of one folder being adjacent in srcMsgFiles.
							if ((parentFolder == previousFolder) || (previousFolder.Length == 0))
								fileIndex++;
							else
								fileIndex = 1;
							previousFolder = parentFolder;
						}
						else
							fileIndex = fileNumber;

						// Each failing file is logged and skipped without stopping the batch.
						ReadFolderStructure(fileIndex, OutputFormat.Journal, null, outputFolder, srcMsgFiles[fileNumber].ToString(), "", null, null, null, null);
					}
					catch (Exception ex)
					{
						LogFailure(srcMsgFiles[fileNumber].ToString(), ex);
					}
				}
				string message;
				if (isCancelled)
					message = "Conversion canceled";
				else
					message = "Conversion complete";

				message = message + "\nYour data to be converted: " + outputPathTextBox.Text.Trim();

				try
				{
					LogText("Converted from file: " + outputPathTextBox.Text.Trim());
					if (isCancelled)
						LogText("Conversion was canceled");
					else
						LogText("Conversion status: OK");
				}
				catch
				{
				}
				// The output path is read before ResetUi and is opened in Explorer at the end if
				// it exists.
				string outputDirectory = outputPathTextBox.Text;
				ResetUi();
				TopMostMessageBox.Show(WithFailures(message), windowTitle);
				if (isDemoVersion)
				{
					message = "Error: No attachments to your message? Proceeding updates the log file.\n";
					TopMostMessageBox.Show(message, windowTitle);
				}

				string logFile = reportFolder + @"\log_file.txt";
				if (File.Exists(logFile))
				{
					Process.Start("notepad.exe", logFile);
				}

				if (Directory.Exists(outputDirectory))
				{
					Process.Start("explorer.exe", outputDirectory);
				}
			}
			catch (Exception ex)
			{
				// Errors outside the per-file try end the run with only their message shown.
				MessageBox.Show(ex.Message);
			}
		}
	}
}
