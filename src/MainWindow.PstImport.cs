/*
 * Converts a list of message files into one or more PST stores, then packs folders into zip
 * archives. ImportEMail works out a source directory, picks or opens a store for each file,
 * rebuilds the file's directory path as PST subfolders, and passes the file and its target folder
 * to ReadFolderStructure. It reads and changes form state: the cancel flag, the source directory,
 * the current-directory label text and the output path box. When the run ends it closes the last
 * store, reports the result and opens the output locations. ZipDir renames non-ASCII entries in
 * place, then writes the zip structures by hand from fixed byte tables.
 */
using System;
using System.Linq;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

using Aspose.Email.Storage.Pst;
using System.Collections.Generic;
namespace MSGConverter
{
	public partial class MainWindow : System.Windows.Forms.Form
	{
		#region "Folder Structure"
		/// <summary>
		/// Imports every file in srcMsgFiles into PST storage. This is one store when
		/// m_checkCreateMultiple is off, or one store per user folder under the output directory
		/// when it is on. A file that fails is logged and counted, and does not stop the run.
		/// </summary>
		private void ImportEMail()
		{
			// An error outside the per-file handler, such as failing to create the first store,
			// ends the whole run with a message box and a UI reset.
			try
			{
				int lastIndex = -1;
				string filename = string.Empty;
				string strLastFile = string.Empty;
				PersonalStorage pst = null;
				bool bRootStoreOpen = false;
				// In single mode the one store is created at the output path, and lastIndex marks
				// where the relative part of each source path starts. In per-user mode only the
				// output folder is created here, and stores are made inside the loop.
				if (m_checkCreateMultiple.Checked == false)
				{
					pst = PersonalStorage.Create(outputPathTextBox.Text.Trim(), FileFormatVersion.Unicode);
					pst.Store.ChangeDisplayName(saveFileDialog.FileName);
					lastIndex = strSourceDirectory.Length;
				}
				else
				{
					System.IO.Directory.CreateDirectory(outputPathTextBox.Text.Trim());
				}


				// lastIndex, filename, strLastFile and pst carry over from one file to the next,
				// so stores change only where the per-file code decides.
				bool bCreateMultiple = true;
				bool bCreateCompleted = false;
				string strPrevDir = string.Empty;
				int folderCount = 0;
				for (int i = 0; i < srcMsgFiles.Count; i++)
				{
					try
					{
						// Cancellation is checked once per file. Breaking out still runs the
						// closing and reporting code below, with the cancel message.
						if (isCancelled)
						{
							break;
						}
						try
						{
							// With no root prefix, the source directory is the first folder under
							// the drive. For example, "C:\Mail\bob\a.msg" gives "C:\Mail" and
							// lastIndex 7, and "C:\a.msg" gives "C:\" with lastIndex 3. A path too
							// short for IndexOf or Substring throws, and that exception is
							// swallowed.
							if (rootPrefix.Length == 0)
							{
								int find = srcMsgFiles[i].ToString().IndexOf("\\", 3);
								if (find != -1)
								{
									strSourceDirectory = srcMsgFiles[i].ToString().Substring(0, find);
									lastIndex = strSourceDirectory.Length;
								}
								else
								{
									strSourceDirectory = srcMsgFiles[i].ToString().Substring(0, 3);
									lastIndex = strSourceDirectory.Length;
								}
							}
						}
						catch { }
						bCreateCompleted = false;
						string newFolderName = string.Empty;
						if (m_checkCreateMultiple.Checked && bCreateMultiple)
						{
							lastIndex = strSourceDirectory.Length;
							bool bFound = false;
							int find = -1;

							// In per-user mode the store name comes from the path segment after a
							// "user" folder below the source directory (a profile folder such as
							// "C:\Users" above it does not count) or a "server" folder. Otherwise it
							// is the first folder below the source directory.
							find = srcMsgFiles[i].ToString().IndexOf("user", strSourceDirectory.Length, StringComparison.CurrentCultureIgnoreCase);
							if (find != -1)
							{
								find = srcMsgFiles[i].ToString().IndexOf("\\", find, StringComparison.CurrentCultureIgnoreCase);
							}

							if (find == -1)
							{
								// The "server" search starts at index 0, unlike the "user" search.
								// For "D:\Data\server01\alice\Inbox\m.msg" the backslash after
								// "server" is at 16 and the next one is at 22, so lastIndex
								// becomes 22. Then find becomes 17 and the store name is "alice".
								find = srcMsgFiles[i].ToString().IndexOf("server", 0, StringComparison.CurrentCultureIgnoreCase);
								if (find == -1)
								{
									find = srcMsgFiles[i].ToString().IndexOf("\\", strSourceDirectory.Length,
																				StringComparison.CurrentCultureIgnoreCase);
								}
								else
								{
									find = srcMsgFiles[i].ToString().IndexOf("\\", find,
																				StringComparison.CurrentCultureIgnoreCase);
									if (find != -1)
									{
										int secondfind = srcMsgFiles[i].ToString().IndexOf("\\", find + 1,
																				StringComparison.CurrentCultureIgnoreCase);
										if (secondfind != -1)
										{
											lastIndex = secondfind;
											bCreateCompleted = true;
										}
									}
								}

								// With neither keyword, find is the backslash right after the
								// source directory. For source "C:\Mail" and
								// "C:\Mail\bob\Inbox\a.msg", find goes from 7 to 8 and the name is
								// "bob".
								if (find != -1)
								{
									find = find + 1;
								}
								else
								{
									// A file directly in the source directory has no backslash
									// after it. It goes to a store under a folder named after the
									// source directory's last segment, and filename keeps its
									// previous value.
									string dirName = string.Empty;
									int find_new = strSourceDirectory.LastIndexOf('\\');
									if (find_new != -1)
									{
										dirName = strSourceDirectory.Substring(find_new + 1);
									}
									// The store for the files directly in the source directory is
									// created once, closing a user store before it; later such files
									// go into it.
									if (!bRootStoreOpen)
									{
										if (pst != null)
											pst.Dispose();
										pst = PersonalStorage.Create(outputPathTextBox.Text.Trim() + "\\" + dirName + "\\" + windowTitle, FileFormatVersion.Unicode);
										pst.Store.ChangeDisplayName(saveFileDialog.FileName);
										bRootStoreOpen = true;
									}
									lastIndex = strSourceDirectory.Length;
								}
							}
							else
								bFound = true;

							if (find != -1)
							{
								if (!bFound)
								{
									int findTo = srcMsgFiles[i].ToString().IndexOf("\\", find);
									if (findTo != -1)
									{
										filename = srcMsgFiles[i].ToString().Substring(find, findTo - find);
									}
									else
									{
										filename = srcMsgFiles[i].ToString().Substring(find, srcMsgFiles[i].ToString().Length - find);
									}
								}
								else
								{
									// From 8 characters past the backslash that follows "user",
									// the name is the segment after the next backslash. lastIndex
									// is set to the backslash that ends that segment, because
									// findTo + findLastMail - findTo equals findLastMail. With no
									// further backslash, the rest of the path is the name.
									find = find + 8;
									int findTo = srcMsgFiles[i].ToString().IndexOf("\\", find);
									if (findTo != -1)
									{
										findTo = findTo + 1;
										int findLastMail = srcMsgFiles[i].ToString().IndexOf("\\", findTo);
										if (findLastMail != -1)
										{
											bCreateCompleted = true;
											filename = srcMsgFiles[i].ToString().Substring(findTo, findLastMail - findTo);
											lastIndex = findTo + findLastMail - findTo;
										}
										else
										{
											filename = srcMsgFiles[i].ToString().Substring(findTo, srcMsgFiles[i].ToString().Length - findTo);
										}
									}
								}
							}
							// A new store is started each time the name differs from the previous
							// file's. Files with the same name share a store only while they come
							// one after another in srcMsgFiles. An empty name never starts a
							// store.
							if (strLastFile != filename && filename.Length > 0)
							{
								bCreateCompleted = true;
								if (pst != null)
									pst.Dispose();
								bRootStoreOpen = false;
								// Substring of the full length is a copy of the text as it stands.
								// The store file is named after the user segment.
								string strcreatemultipleFileName = outputPathTextBox.Text.Substring(0, outputPathTextBox.Text.Length - 0);
								strcreatemultipleFileName = strcreatemultipleFileName + "\\" + filename;
								pst = PersonalStorage.Create(strcreatemultipleFileName.Trim(), FileFormatVersion.Unicode);
								pst.Store.ChangeDisplayName(saveFileDialog.FileName + " - " + filename);
								strLastFile = filename;
							}
							else
							{
								// Both branches set bCreateCompleted, so in per-user mode it is
								// always true past this point. Only single mode reaches the else
								// branch below.
								bCreateCompleted = true;
							}
						}

						FolderInfo curFolder = null;
						int index = -1;
						string strFolder = string.Empty;
						// Per-user stores import at the store's root folder.
						if (bCreateCompleted)
						{
							try
							{
								curFolder = pst.RootFolder;
							}
							catch
							{
							}
						}
						else
						{
							// Single mode puts everything under a folder named after the source
							// directory's last segment. A source ending in a backslash, such as
							// "C:\", gives an empty segment and the fixed name instead.
							index = strSourceDirectory.LastIndexOf('\\');
							if (index != -1)
							{
								int find_new = srcMsgFiles[i].ToString().LastIndexOf('\\');
								if (find_new != -1)
								{
									m_strCurrentDirectory = srcMsgFiles[i].ToString().Substring(0, find_new);
									string dirTemp = m_strCurrentDirectory;
									// Keeps only the last 40 characters behind "...". A
									// 50-character directory loses its first 10 and becomes 43
									// characters long.
									if (dirTemp.Length > 40)
									{
										dirTemp = dirTemp.Remove(0, dirTemp.Length - 40);
										dirTemp = "..." + dirTemp;
									}
									m_strCurrentDirectory = dirTemp;
								}
								strFolder = strSourceDirectory.Substring(index + 1);
								if (strFolder == string.Empty)
									strFolder = "EMAIL OUTLOOK";
								try
								{
									curFolder = pst.CreatePredefinedFolder(strFolder, StandardIpmFolder.Inbox);
								}
								catch
								{
									curFolder = pst.GetPredefinedFolder(StandardIpmFolder.Inbox);
								}
							}
							else
							{
								curFolder = pst.CreatePredefinedFolder("RootFolder", StandardIpmFolder.Inbox);
							}
						}

						// For most source directories, index lastIndex holds the backslash after
						// the source, and Substring(lastIndex + 1) skips past it. A drive root
						// "C:\" has length 3 and already ends in its backslash, so 2 is used and
						// "C:\a\b.msg" yields "a\b.msg".
						if (lastIndex == 3)
							lastIndex = 2;
						if ((lastIndex + 1) < srcMsgFiles[i].ToString().Length)
						{
							string filePath = srcMsgFiles[i].ToString().Substring(lastIndex + 1);
							if (bCreateCompleted)
							{
								try
								{
									// In per-user mode the relative path can still begin with the
									// store-name segment. For example, "bob\Inbox\a.msg" becomes
									// "Inbox\a.msg", so the user folder is not repeated inside
									// that user's own store.
									filePath = filePath.Replace(strLastFile + "\\", "");
								}
								catch
								{
								}
							}
							index = strSourceDirectory.LastIndexOf('\\');
							if (index != -1)
							{
								int find_new = srcMsgFiles[i].ToString().LastIndexOf('\\');
								if (find_new != -1)
								{
									m_strCurrentDirectory = srcMsgFiles[i].ToString().Substring(0, find_new);
									string dirTemp = m_strCurrentDirectory;
									if (dirTemp.Length > 40)
									{
										dirTemp = dirTemp.Remove(0, dirTemp.Length - 40);
										dirTemp = "..." + dirTemp;
									}
									m_strCurrentDirectory = dirTemp;
								}

								// Walks the relative path one segment at a time, reusing an
								// existing subfolder or adding one, and descends into it. A
								// leading backslash is dropped. The loop stops when no backslash
								// remains, so the last segment, the file name, never becomes a
								// folder. "Inbox\2020\a.msg" ends in folder Inbox\2020.
								while (index != -1)
								{
									index = filePath.IndexOf('\\');
									if (index == 0)
									{
										filePath = filePath.Remove(0, index + 1);
									}
									else if (index != -1)
									{
										string folderName = filePath.Substring(0, index);
										FolderInfo tmpFolder = curFolder.GetSubFolder(folderName);
										if (tmpFolder == null)
											curFolder = curFolder.AddSubFolder(folderName);
										else
											curFolder = tmpFolder;

										filePath = filePath.Remove(0, index + 1);
									}
									else
									{
										break;
									}
								}
							}
						}

						// folderCount counts consecutive files in the same directory. It starts at
						// 1 and resets to 1 when the directory changes, so directories a, a, b
						// give 1, 2, 1.
						string strPrevHostDir = string.Empty;
						int find1 = srcMsgFiles[i].ToString().LastIndexOf('\\');
						if (find1 != -1)
						{
							strPrevHostDir = srcMsgFiles[i].ToString().Substring(0, find1);
							if (strPrevHostDir == strPrevDir || strPrevDir.Length == 0)
								folderCount++;
							else
								folderCount = 1;

							strPrevDir = strPrevHostDir;
						}
						else
							folderCount = i;

						ReadFolderStructure(folderCount, 0, curFolder, "", srcMsgFiles[i].ToString(), "",
											null, null, null, null);
					}
					catch (Exception ex)
					{
						// The failure is logged against this file, and the loop goes on with the
						// next one.
						LogFailure(srcMsgFiles[i].ToString(), ex);
					}
				}
				// This closes the store still open after the loop, which is the last one created
				// in per-user mode.
				pst.Dispose();

				string strReadyMsg = string.Empty;
				if (isCancelled == true)
					strReadyMsg = "Conversion cancel!";
				else
					strReadyMsg = "Conversion completed!";
				string strSavedPath = outputPathTextBox.Text.Trim();

				// In per-user mode the output path is a folder, so a backslash is appended for
				// display. The Substring over the full length only copies the text.
				if (m_checkCreateMultiple.Checked == true)
				{
					strSavedPath = strSavedPath.Substring(0, strSavedPath.Length);
					strSavedPath += @"\";
				}
				strReadyMsg = strReadyMsg + System.Environment.NewLine + "Converted file is saved [" + strSavedPath;

				// The output folder is opened first, then a second location chosen by whether the
				// run was cancelled. Failures here are ignored so that the result is still
				// reported.
				try
				{
					OpenURL("file://" + outputPathTextBox.Text.Trim());
					if (isCancelled)
						OpenURL("https://msgconverter.example/cancelled");
					else
						OpenURL("file://" + outputPathTextBox.Text.Trim() + "\\" + "Logs");
				}
				catch
				{
				}

				// displayDir is the output folder itself in per-user mode. In single mode it is
				// the folder holding the store, with its trailing backslash: "C:\Out\mail.pst"
				// gives "C:\Out\". If the path has no backslash, displayDir stays empty and
				// Explorer is not started for it.
				string displayDir = string.Empty;
				int tempIndex = outputPathTextBox.Text.LastIndexOf('\\');
				if (tempIndex != -1)
				{
					if (m_checkCreateMultiple.Checked == true)
					{
						displayDir = outputPathTextBox.Text.Substring(0);
					}
					else
					{
						displayDir = outputPathTextBox.Text.Substring(0);
						displayDir = displayDir.Remove(tempIndex + 1);
					}
				}

				ResetUi();

				TopMostMessageBox.Show(WithFailures(strReadyMsg), windowTitle);
				if (m_bStoreCompressed)
				{
					strReadyMsg = "MBoxConverter writes data to container with compression enabled. Decompression could slow down application. Would you like to copy data to destination with no compression?";
					TopMostMessageBox.Show(strReadyMsg, windowTitle);
				}

				// A file named after tempFolder with this suffix is shown in Explorer only if it
				// exists.
				string tempZipFileName = tempFolder + "_.sav";
				if (File.Exists(tempZipFileName))
				{
					System.Diagnostics.Process.Start("explorer", tempZipFileName);
				}

				if (Directory.Exists(displayDir))
				{
					System.Diagnostics.Process.Start("explorer", displayDir);
				}
			}
			catch (System.Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.Message);
				ResetUi();
			}
		}
		#endregion

		/// <summary>
		/// Returns true if any character is above 127. An empty string gives false.
		/// </summary>
		public bool ContainsUnicodeCharacter(string input)
		{
			return input.Any(c => c > 127);
		}

		/// <summary>
		/// Writes strInputFolder as an uncompressed zip with 64-bit size fields. Non-ASCII names in
		/// the tree are renamed in place on disk first. A file that cannot be read is stored empty
		/// and logged.
		/// </summary>
		private void ZipDir(string strInputFolder, string strOutputZip)
		{
			try
			{
				// Holds each entry's local header position, in the order the entries are written.
				// The central directory pairs these with the entries by position.
				List<long> localHeaderOffsets = new List<long>();
				bool bRecall = true;
				// Moving a folder changes the paths of everything under it, so the listing would
				// go stale. After any rename the whole tree is listed and scanned again, until a
				// pass renames nothing.
				while (bRecall)
				{
					bRecall = false;
					string[] filenames1 = System.IO.Directory.GetFileSystemEntries(strInputFolder, "*", System.IO.SearchOption.AllDirectories);
					for (int ix = 0; ix < filenames1.Length; ix++)
					{
						try
						{
							bool bUnicode = false;
							// Only the part below strInputFolder is scanned and renamed; the
							// folders above it are left as they are.
							string strTemp = filenames1[ix].Remove(0, strInputFolder.Length + 1);
							string strTempRename = strTemp;
							bool bRename = false;
							int nFind = 0;
							if (nFind != -1)
							{
								try
								{
									while (nFind != -1)
									{
										nFind = strTemp.IndexOf('\\');
										if (nFind != -1)
										{
											string strTempFolder = strTemp.Substring(0, nFind);
											bUnicode = ContainsUnicodeCharacter(strTempFolder);
											if (bUnicode)
											{
												string strTempFolder1 = strTempFolder;
												// Each character above 128 is replaced by "_"
												// throughout the segment, so "Müller" becomes
												// "M_ller".
												for (int n = 0; n < strTempFolder.Length; n++)
												{
													try
													{
														if (Convert.ToInt32(strTempFolder[n]) > 128)
														{
															string strF = strTempFolder.Substring(n, 1);
															strTempFolder = strTempFolder.Replace(strF, "_");
														}
													}
													catch
													{
													}
												}
												// This is a plain substring replace on the whole
												// relative path. An identical segment text earlier
												// in it is rewritten as well.
												strTempRename = strTempRename.Replace(strTempFolder1, strTempFolder);
												bRename = true;
											}
											strTemp = strTemp.Remove(0, nFind + 1);
										}
										else
										{
											bUnicode = ContainsUnicodeCharacter(strTemp);
											if (bUnicode)
											{
												string strTempFolder1 = strTemp;
												for (int n = 0; n < strTemp.Length; n++)
												{
													try
													{
														if (Convert.ToInt32(strTemp[n]) > 128)
														{
															string strF = strTemp.Substring(n, 1);
															strTemp = strTemp.Replace(strF, "_");
														}
													}
													catch
													{
													}
												}
												strTempRename = strTempRename.Replace(strTempFolder1, strTemp);
												bRename = true;
											}
											break;
										}
									}
								}
								catch
								{
								}
							}
							if (bRename)
							{
								// Each entry is moved from its full path to the input folder
								// joined with the renamed relative path.
								Directory.Move(filenames1[ix], strInputFolder + "\\" + strTempRename);
								bRecall = true;
							}
						}
						catch
						{
						}
					}
				}

				// The tree is listed again after renaming, and this list fixes the entry order for
				// both the local headers and the central directory.
				string[] filenames2 = System.IO.Directory.GetFileSystemEntries(strInputFolder, "*", System.IO.SearchOption.AllDirectories);
				System.IO.FileStream fs = System.IO.File.Create(strOutputZip);
				byte[] localFileHeader = {
								   0x50, 0x4b, 0x03, 0x04,
								   0x2d, 0x00, 0x00, 0x08,
								   0x00, 0x00
							  };
				foreach (string fn in filenames2)
				{
					try
					{
						System.IO.FileInfo flInfo = new System.IO.FileInfo(fn);
						string relativePath = string.Empty;
						relativePath = fn;
						relativePath = relativePath.Remove(0, strInputFolder.Length + 1);
						// Zip names use forward slashes, and folders get a trailing one:
						// "C:\T\a\b" under "C:\T" becomes "a/b", or "a/b/" if it is a directory.
						relativePath = relativePath.Replace(@"\", "/");
						// A directory is recognised by its Directory flag, whatever other flags
						// (read-only, archive) it has.
						if ((flInfo.Attributes & System.IO.FileAttributes.Directory) == System.IO.FileAttributes.Directory)
							relativePath += "/";

						// The offset is taken before any bytes of the entry are written, so it
						// points at the start of its header.
						localHeaderOffsets.Add(fs.Position);
						fs.Write(localFileHeader, 0, 10);
						try
						{
							byte[] dosDateTime = { 0x23, 0x3E, 0xA7, 0x4C, };//"#>.L";
							fs.Write(dosDateTime, 0, 4);
						}
						catch (System.Exception ex)
						{
							System.Windows.Forms.MessageBox.Show(ex.Message);
						}
						int count = 0;
						try
						{
							if ((flInfo.Attributes & System.IO.FileAttributes.Directory) != System.IO.FileAttributes.Directory)
							{
								// The file is read here for its CRC and length, and read again
								// below for the data itself.
								byte[] fileBytes = System.IO.File.ReadAllBytes(fn);
								uint checksum = Crc32.Calculate(fileBytes);
								byte[] crcBytes = new byte[4];
								// The CRC is stored least significant byte first: 0x11223344 is
								// written as 44 33 22 11.
								crcBytes[3] = (byte)((checksum >> 24) & 0xff);
								crcBytes[2] = (byte)((checksum >> 16) & 0xff);
								crcBytes[1] = (byte)((checksum >> 8) & 0xff);
								crcBytes[0] = (byte)(checksum & 0xff);
								fs.Write(crcBytes, 0, 4);
								count = fileBytes.Length;
							}
							else
							{
								byte[] checksum = { 0x00, 0x00, 0x00, 0x00 };
								fs.Write(checksum, 0, 4);
							}
						}
						catch (System.Exception ex)
						{
							// An unreadable file still gets its CRC field (empty, as its size is
							// 0), so the fields after it stay in place.
							fs.Write(new byte[4], 0, 4);
							LogFailure(fn, ex);
						}
						// The 32-bit size fields are filled with 0xFF bytes, and the real sizes go
						// in the 64-bit extra field written after the name.
						byte[] noSize = { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };
						fs.Write(noSize, 0, 8);

						// The name length counts the UTF-8 bytes written below, which differ
						// from the char count for a name that is still not ASCII.
						short fileNameLength = (short)System.Text.Encoding.UTF8.GetByteCount(relativePath);
						// The 16-bit name length is written low byte first.
						fs.WriteByte((byte)fileNameLength);
						fs.WriteByte((byte)(fileNameLength >> 8));
						// 20 bytes follow the name as the extra field: a 4-byte header, then two
						// 8-byte sizes, each written as 4 bytes of count and 4 zero bytes.
						byte[] extraFieldLength = { 0x14, 0x00 };
						fs.Write(extraFieldLength, 0, 2);
						byte[] nameBytes = System.Text.Encoding.UTF8.GetBytes(relativePath);
						fs.Write(nameBytes, 0, nameBytes.Length);
						byte[] zip64ExtraHeader = { 0x01, 0x00, 0x10, 0x00 };
						fs.Write(zip64ExtraHeader, 0, 4);
						byte[] sizeBytes = { 0x00, 0x00, 0x00, 0x00 };
						sizeBytes[3] = (byte)((count >> 24) & 0xff);
						sizeBytes[2] = (byte)((count >> 16) & 0xff);
						sizeBytes[1] = (byte)((count >> 8) & 0xff);
						sizeBytes[0] = (byte)(count & 0xff);
						// Data is stored uncompressed, so the same count is written for both
						// sizes. A directory or unread file has count 0.
						fs.Write(sizeBytes, 0, 4);
						byte[] zero = { 0x00, 0x00, 0x00, 0x00, };
						fs.Write(zero, 0, 4);
						fs.Write(sizeBytes, 0, 4);
						fs.Write(zero, 0, 4);
						if ((flInfo.Attributes & System.IO.FileAttributes.Directory) != System.IO.FileAttributes.Directory)
						{
							byte[] fileBytes = System.IO.File.ReadAllBytes(fn);
							fs.Write(fileBytes, 0, fileBytes.Length);
						}
					}
					catch
					{
					}
				}
				// posFinalNew is where the central directory starts, and it is used for the
				// offsets in the end records.
				long posFinalNew = fs.Position;
				byte[] centralFileHeader = {
								   0x50, 0x4b, 0x01, 0x02,
								   0x2d, 0x00, 0x0a, 0x00,
								   0x00, 0x08, 0x00, 0x00
							  };
				int pos = 0;
				foreach (string fn in filenames2)
				{
					try
					{
						System.IO.FileInfo flInfo = new System.IO.FileInfo(fn);
						string relativePath = string.Empty;
						relativePath = fn;
						relativePath = relativePath.Remove(0, strInputFolder.Length + 1);
						relativePath = relativePath.Replace(@"\", "/");
						if ((flInfo.Attributes & System.IO.FileAttributes.Directory) == System.IO.FileAttributes.Directory)
							relativePath += "/";

						fs.Write(centralFileHeader, 0, 12);
						try
						{
							byte[] dosDateTime = { 0x23, 0x3E, 0xA7, 0x4C, };//"#>.L";
							fs.Write(dosDateTime, 0, 4);
						}
						catch (System.Exception ex)
						{
							System.Windows.Forms.MessageBox.Show(ex.Message);
						}
						int count = 0;
						try
						{
							if ((flInfo.Attributes & System.IO.FileAttributes.Directory) != System.IO.FileAttributes.Directory)
							{
								byte[] fileBytes = System.IO.File.ReadAllBytes(fn);

								uint checksum = Crc32.Calculate(fileBytes);
								byte[] crcBytes = new byte[4];
								crcBytes[3] = (byte)((checksum >> 24) & 0xff);
								crcBytes[2] = (byte)((checksum >> 16) & 0xff);
								crcBytes[1] = (byte)((checksum >> 8) & 0xff);
								crcBytes[0] = (byte)(checksum & 0xff);
								fs.Write(crcBytes, 0, 4);
								count = fileBytes.Length;
							}
							else
							{
								byte[] checksum = { 0x00, 0x00, 0x00, 0x00 };
								fs.Write(checksum, 0, 4);
							}
						}
						catch
						{
							fs.Write(new byte[4], 0, 4);
						}
						byte[] noSize = { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };
						fs.Write(noSize, 0, 8);

						short fileNameLength = (short)System.Text.Encoding.UTF8.GetByteCount(relativePath);
						fs.WriteByte((byte)fileNameLength);
						fs.WriteByte((byte)(fileNameLength >> 8));
						// The central extra field is 28 bytes: the 4-byte header, two 8-byte sizes
						// and the 8-byte local header offset.
						byte[] extraFieldLength = { 0x1c, 0x00 };
						fs.Write(extraFieldLength, 0, 2);
						byte[] zero = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
						fs.Write(zero, 0, 8);
						byte[] adminAttr = { 0xED, 0x41, 0xFF, 0xFF, 0xFF, 0xFF };
						fs.Write(adminAttr, 0, 6);
						byte[] nameBytes = System.Text.Encoding.UTF8.GetBytes(relativePath);
						fs.Write(nameBytes, 0, nameBytes.Length);
						byte[] zip64ExtraHeader = { 0x01, 0x00, 0x18, 0x00 };
						fs.Write(zip64ExtraHeader, 0, 4);
						byte[] sizeBytes = { 0x00, 0x00, 0x00, 0x00 };
						sizeBytes[3] = (byte)((count >> 24) & 0xff);
						sizeBytes[2] = (byte)((count >> 16) & 0xff);
						sizeBytes[1] = (byte)((count >> 8) & 0xff);
						sizeBytes[0] = (byte)(count & 0xff);
						fs.Write(sizeBytes, 0, 4);
						byte[] zero1 = { 0x00, 0x00, 0x00, 0x00, };
						fs.Write(zero1, 0, 4);
						fs.Write(sizeBytes, 0, 4);
						fs.Write(zero1, 0, 4);
						byte[] posArr = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
						// localHeaderOffsets[pos] is matched to this entry by position. pos
						// advances only when an entry is written in full.
						long headerOffset = localHeaderOffsets[pos];
						posArr[7] = (byte)(headerOffset >> 56);
						// Each shift pair isolates one byte of the offset, least significant
						// first. The right shift on a long extends the sign bit, but the byte cast
						// keeps only the low 8 bits, so bytes of 0x80 and above come out right.
						// Offset 0x1234 gives posArr[0] = 0x34 and posArr[1] = 0x12.
						posArr[6] = (byte)((headerOffset << 8) >> 56);
						posArr[5] = (byte)((headerOffset << 16) >> 56);
						posArr[4] = (byte)((headerOffset << 24) >> 56);
						posArr[3] = (byte)((headerOffset << 32) >> 56);
						posArr[2] = (byte)((headerOffset << 40) >> 56);
						posArr[1] = (byte)((headerOffset << 48) >> 56);
						posArr[0] = (byte)((headerOffset << 56) >> 56);
						fs.Write(posArr, 0, 8);
						pos++;
					}
					catch
					{
					}
				}
				// posFinal is the end of the central directory and the start of the 64-bit end
				// record that follows.
				long posFinal = fs.Position;
				//End of central dictory record
				byte[] centralEndRec = { 0x50, 0x4b, 0x06, 0x06,
											 0x2C, 0x00, 0x00, 0x00,
											 0x00, 0x00, 0x00, 0x00,
											 0x2d, 0x00, 0x0a, 0x00, };
				try
				{
					fs.Write(centralEndRec, 0, centralEndRec.Length);
				}
				catch
				{

				}
				byte[] zero2 = { 0x00, 0x00, 0x00, 0x00,
								 0x00, 0x00, 0x00, 0x00, };
				fs.Write(zero2, 0, 8);
				byte[] entryCountBytes = { 0x00, 0x00, 0x00, 0x00, };
				// The entry count is taken from localHeaderOffsets, the entries whose local header
				// was started, not from filenames2.
				entryCountBytes[3] = (byte)((localHeaderOffsets.Count >> 24) & 0xff);
				entryCountBytes[2] = (byte)((localHeaderOffsets.Count >> 16) & 0xff);
				entryCountBytes[1] = (byte)((localHeaderOffsets.Count >> 8) & 0xff);
				entryCountBytes[0] = (byte)(localHeaderOffsets.Count & 0xff);
				// The entry count is written twice as an 8-byte value, made of 4 count bytes plus
				// 4 zero bytes each time.
				fs.Write(entryCountBytes, 0, 4);
				fs.Write(zero2, 0, 4);
				fs.Write(entryCountBytes, 0, 4);
				fs.Write(zero2, 0, 4);
				// The starting bytes are placeholders, since all eight are overwritten with the
				// central directory's size (posFinal - posFinalNew) before the write.
				byte[] centralSizeBytes = { 0x00, 0x00, 0x00, 0x00, 0x01, 0x02, 0x03, 0x04 };
				centralSizeBytes[7] = (byte)(((posFinal - posFinalNew) >> 56) & 0xff);
				centralSizeBytes[6] = (byte)(((posFinal - posFinalNew) >> 48) & 0xff);
				centralSizeBytes[5] = (byte)(((posFinal - posFinalNew) >> 40) & 0xff);
				centralSizeBytes[4] = (byte)(((posFinal - posFinalNew) >> 32) & 0xff);
				centralSizeBytes[3] = (byte)(((posFinal - posFinalNew) >> 24) & 0xff);
				centralSizeBytes[2] = (byte)(((posFinal - posFinalNew) >> 16) & 0xff);
				centralSizeBytes[1] = (byte)(((posFinal - posFinalNew) >> 8) & 0xff);
				centralSizeBytes[0] = (byte)((posFinal - posFinalNew) & 0xff);
				fs.Write(centralSizeBytes, 0, 8);
				byte[] posFromStart = { 0x00, 0x00, 0x00, 0x00, 0x01, 0x02, 0x03, 0x04 };
				posFromStart[7] = (byte)((posFinalNew >> 56) & 0xff);
				posFromStart[6] = (byte)((posFinalNew >> 48) & 0xff);
				posFromStart[5] = (byte)((posFinalNew >> 40) & 0xff);
				posFromStart[4] = (byte)((posFinalNew >> 32) & 0xff);
				posFromStart[3] = (byte)((posFinalNew >> 24) & 0xff);
				posFromStart[2] = (byte)((posFinalNew >> 16) & 0xff);
				posFromStart[1] = (byte)((posFinalNew >> 8) & 0xff);
				posFromStart[0] = (byte)((posFinalNew >> 0) & 0xff);
				fs.Write(posFromStart, 0, 8);
				byte[] endCentral = { 0x50, 0x4b, 0x06, 0x07, };
				try
				{
					fs.Write(endCentral, 0, endCentral.Length);
				}
				catch
				{

				}
				fs.Write(zero2, 0, 4);
				// The locator reuses posFromStart to point back at the 64-bit end record at
				// posFinal.
				posFromStart[7] = (byte)((posFinal >> 56) & 0xff);
				posFromStart[6] = (byte)((posFinal >> 48) & 0xff);
				posFromStart[5] = (byte)((posFinal >> 40) & 0xff);
				posFromStart[4] = (byte)((posFinal >> 32) & 0xff);
				posFromStart[3] = (byte)((posFinal >> 24) & 0xff);
				posFromStart[2] = (byte)((posFinal >> 16) & 0xff);
				posFromStart[1] = (byte)((posFinal >> 8) & 0xff);
				posFromStart[0] = (byte)((posFinal >> 0) & 0xff);
				fs.Write(posFromStart, 0, 8);
				// These four bytes form the little-endian 32-bit value 1.
				fs.WriteByte(0x01);
				fs.Write(zero2, 0, 3);
				byte[] endCentralZip = { 0x50, 0x4b, 0x05, 0x06 };
				try
				{
					fs.Write(endCentralZip, 0, endCentralZip.Length);
				}
				catch
				{

				}
				// The classic end record is filled with 0xFF in its count, size and offset fields,
				// so readers use the 64-bit record above.
				byte[] endRecordPlaceholders = {
							   0xFF, 0xFF,
							   0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF,
							   0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF,
							   0xFF, 0xFF,
							   0x00, 0x00
							  };
				try
				{
					fs.Write(endRecordPlaceholders, 0, endRecordPlaceholders.Length);
				}
				catch
				{

				}
				// The stream is closed only on this path, because any exception before it goes to
				// the empty catch below.
				fs.Close();
			}
			catch
			{
			}
		}
	}
}
