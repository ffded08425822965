/*
 * Gathers e-mail addresses from one message into a running report, and looks up a Gmail label's id
 * by its name. ExtractEmail runs the sender, the To, CC and BCC recipients and the body through
 * the same cleaning, filtering and de-duplication steps. Each new address is appended to both the
 * shared reportedAddresses list and the returned string, and that list must outlive single calls
 * for de-duplication across messages to work. GetLabelid asks the Gmail API for a user's labels
 * and reports the id of the first one whose name matches. Neither method lets an exception escape
 * to its caller.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace MSGConverter
{
	public partial class MainWindow: Form
	{
		/// <summary>
		/// Collects addresses from the sender, To, CC, BCC and body of one message, each source
		/// gated by its own check box and the whole by an outer one. Returns the newly added
		/// addresses, each followed by the separator, or an empty string when nothing new was
		/// found. The collection reportedAddresses persists across calls, so an
		/// address reported for one message is not reported again for later ones. The destination
		/// path parameter is not read here.
		/// </summary>
		private string ExtractEmail(Aspose.Email.Mapi.MapiMessage msg, Aspose.Email.MailMessage mailMessage, string emailDestinationPath)
		{
			// Starts empty and only grows by whole address-plus-separator pieces, so no new
			// address leaves the empty string.
			string result = string.Empty;
			try
			{
				// With the outer box cleared no source is read, whatever the per-source boxes say.
				if (collectAddressesCheckBox.Checked)
				{
					// The separator is the string returned for 31793. It is appended after every
					// added address, so a non-empty result always ends with it.
					string separator = A.c2b81caf1b9741e232c6e1f0dd3390525.c5f37543d1dfbb514596adbe7c0298ba0(31793);
					// Each source has its own try block, so an exception in one source, such as a
					// null sender address, skips only that source and the later ones are still
					// collected.
					try
					{
						if (senderAddressCheckBox.Checked)
						{
							string sender = msg.SenderEmailAddress;
							// The string for 29612 is stripped from the candidate before any test.
							// Every source gets the same cleaning, so stored entries and new
							// candidates compare in the same form.
							sender = sender.Replace(A.c2b81caf1b9741e232c6e1f0dd3390525.c5f37543d1dfbb514596adbe7c0298ba0(29612), "");
							// Empty candidates are skipped without being recorded. So are those
							// ending, ignoring case, with any of the strings for 31798, 31807,
							// 31816 or 31825.
							if (sender.Length > 0 && !sender.EndsWith(A.c2b81caf1b9741e232c6e1f0dd3390525.c5f37543d1dfbb514596adbe7c0298ba0(31798), StringComparison.OrdinalIgnoreCase) && !sender.EndsWith(A.c2b81caf1b9741e232c6e1f0dd3390525.c5f37543d1dfbb514596adbe7c0298ba0(31807), StringComparison.OrdinalIgnoreCase) && !sender.EndsWith(A.c2b81caf1b9741e232c6e1f0dd3390525.c5f37543d1dfbb514596adbe7c0298ba0(31816), StringComparison.OrdinalIgnoreCase) && !sender.EndsWith(A.c2b81caf1b9741e232c6e1f0dd3390525.c5f37543d1dfbb514596adbe7c0298ba0(31825), StringComparison.OrdinalIgnoreCase))
							{
								string firstWord = string.Empty;
								// When the candidate holds a space, the text before the first
								// space becomes firstWord; for example 'word rest' gives
								// spaceIndex 4 and firstWord 'word'. Without a space, firstWord
								// stays empty and the first-word match below never fires.
								int spaceIndex = sender.IndexOf(' ');
								if (spaceIndex != -1)
								{
									firstWord = sender.Substring(0, spaceIndex);
									// nameTag is firstWord wrapped in the strings for 31836 and
									// 30084. Every occurrence of it is removed from the candidate
									// before the duplicate test, so the stored text no longer
									// carries that tag.
									string nameTag = A.c2b81caf1b9741e232c6e1f0dd3390525.c5f37543d1dfbb514596adbe7c0298ba0(31836) + firstWord + A.c2b81caf1b9741e232c6e1f0dd3390525.c5f37543d1dfbb514596adbe7c0298ba0(30084);
									if (sender.IndexOf(nameTag, 0, StringComparison.OrdinalIgnoreCase) != -1)
									{
										// The tag is removed ignoring case, as the presence
										// check finds it.
										sender = Regex.Replace(sender, Regex.Escape(nameTag), "", RegexOptions.IgnoreCase);
									}
								}
								bool found = false;
								// The scan is linear over every stored address, so each candidate
								// costs time in proportion to how many addresses have been
								// reported so far.
								for (int i = 0; i < reportedAddresses.Count; i++)
								{
									string existing = reportedAddresses[i];
									// The duplicate test is a substring match, not equality: if a
									// stored entry contains the candidate anywhere, ignoring case,
									// the candidate counts as seen. A shorter address that is part
									// of a longer stored one is therefore dropped, while the
									// longer one added after the shorter is still kept. The
									// first word counts only when a stored entry equals it.
									if (existing.IndexOf(sender, 0, StringComparison.OrdinalIgnoreCase) != -1)
									{
										found = true;
										break;
									}
									else if (firstWord.Length > 0 && existing.Equals(firstWord, StringComparison.OrdinalIgnoreCase))
									{
										found = true;
										break;
									}
								}
								// Only unseen candidates are recorded and returned. The cleaned
								// form is what gets stored, and later candidates are compared
								// against it.
								if (!found)
								{
									reportedAddresses.Add(sender);
									// Adding to the list and to result in the same step keeps the
									// returned text in step with what is marked as reported.
									result += sender + separator.ToString();
								}
							}
						}
					}
					catch (Exception ex)
					{
					}
					try
					{
						if (toAddressCheckBox.Checked)
						{
							string toAddress = string.Empty;
							// Each To recipient is turned into text with ToString and then handled
							// as the sender is. The per-recipient try lets one failing entry be
							// skipped without losing the others.
							for (int toIndex = 0; toIndex < mailMessage.To.Count; toIndex++)
							{
								try
								{
									toAddress = mailMessage.To[toIndex].ToString();
									toAddress = toAddress.Replace(A.c2b81caf1b9741e232c6e1f0dd3390525.c5f37543d1dfbb514596adbe7c0298ba0(29612), "");
									if (toAddress.Length > 0 && !toAddress.EndsWith(A.c2b81caf1b9741e232c6e1f0dd3390525.c5f37543d1dfbb514596adbe7c0298ba0(31798), StringComparison.OrdinalIgnoreCase) && !toAddress.EndsWith(A.c2b81caf1b9741e232c6e1f0dd3390525.c5f37543d1dfbb514596adbe7c0298ba0(31807), StringComparison.OrdinalIgnoreCase) && !toAddress.EndsWith(A.c2b81caf1b9741e232c6e1f0dd3390525.c5f37543d1dfbb514596adbe7c0298ba0(31816), StringComparison.OrdinalIgnoreCase) && !toAddress.EndsWith(A.c2b81caf1b9741e232c6e1f0dd3390525.c5f37543d1dfbb514596adbe7c0298ba0(31825), StringComparison.OrdinalIgnoreCase))
									{
										string firstWord = string.Empty;
										int spaceIndex = toAddress.IndexOf(' ');
										if (spaceIndex != -1)
										{
											firstWord = toAddress.Substring(0, spaceIndex);
											string nameTag = A.c2b81caf1b9741e232c6e1f0dd3390525.c5f37543d1dfbb514596adbe7c0298ba0(31836) + firstWord + A.c2b81caf1b9741e232c6e1f0dd3390525.c5f37543d1dfbb514596adbe7c0298ba0(30084);
											if (toAddress.IndexOf(nameTag, 0, StringComparison.OrdinalIgnoreCase) != -1)
											{
												toAddress = Regex.Replace(toAddress, Regex.Escape(nameTag), "", RegexOptions.IgnoreCase);
											}
										}
										bool found = false;
										for (int i = 0; i < reportedAddresses.Count; i++)
										{
											string existing = reportedAddresses[i];
											if (existing.IndexOf(toAddress, 0, StringComparison.OrdinalIgnoreCase) != -1)
											{
												found = true;
												break;
											}
											else if (firstWord.Length > 0 && existing.Equals(firstWord, StringComparison.OrdinalIgnoreCase))
											{
												found = true;
												break;
											}
										}
										if (!found)
										{
											reportedAddresses.Add(toAddress);
											result += toAddress + separator.ToString();
										}
									}
								}
								catch (Exception ex)
								{
								}
							}
						}
					}
					catch (Exception ex)
					{
					}
					try
					{
						if (ccAddressCheckBox.Checked)
						{
							string ccAddress = string.Empty;
							// CC recipients follow the same steps as To. An address already
							// reported from the sender or a To entry is dropped here through the
							// shared list.
							for (int ccIndex = 0; ccIndex < mailMessage.CC.Count; ccIndex++)
							{
								try
								{
									ccAddress = mailMessage.CC[ccIndex].ToString();
									ccAddress = ccAddress.Replace(A.c2b81caf1b9741e232c6e1f0dd3390525.c5f37543d1dfbb514596adbe7c0298ba0(29612), "");
									if (ccAddress.Length > 0 && !ccAddress.EndsWith(A.c2b81caf1b9741e232c6e1f0dd3390525.c5f37543d1dfbb514596adbe7c0298ba0(31798), StringComparison.OrdinalIgnoreCase) && !ccAddress.EndsWith(A.c2b81caf1b9741e232c6e1f0dd3390525.c5f37543d1dfbb514596adbe7c0298ba0(31807), StringComparison.OrdinalIgnoreCase) && !ccAddress.EndsWith(A.c2b81caf1b9741e232c6e1f0dd3390525.c5f37543d1dfbb514596adbe7c0298ba0(31816), StringComparison.OrdinalIgnoreCase) && !ccAddress.EndsWith(A.c2b81caf1b9741e232c6e1f0dd3390525.c5f37543d1dfbb514596adbe7c0298ba0(31825), StringComparison.OrdinalIgnoreCase))
									{
										string firstWord = string.Empty;
										int spaceIndex = ccAddress.IndexOf(' ');
										if (spaceIndex != -1)
										{
											firstWord = ccAddress.Substring(0, spaceIndex);
											string nameTag = A.c2b81caf1b9741e232c6e1f0dd3390525.c5f37543d1dfbb514596adbe7c0298ba0(31836) + firstWord + A.c2b81caf1b9741e232c6e1f0dd3390525.c5f37543d1dfbb514596adbe7c0298ba0(30084);
											if (ccAddress.IndexOf(nameTag, 0, StringComparison.OrdinalIgnoreCase) != -1)
											{
												ccAddress = Regex.Replace(ccAddress, Regex.Escape(nameTag), "", RegexOptions.IgnoreCase);
											}
										}
										bool found = false;
										for (int i = 0; i < reportedAddresses.Count; i++)
										{
											string existing = reportedAddresses[i];
											if (existing.IndexOf(ccAddress, 0, StringComparison.OrdinalIgnoreCase) != -1)
											{
												found = true;
												break;
											}
											else if (firstWord.Length > 0 && existing.Equals(firstWord, StringComparison.OrdinalIgnoreCase))
											{
												found = true;
												break;
											}
										}
										if (!found)
										{
											reportedAddresses.Add(ccAddress);
											result += ccAddress + separator.ToString();
										}
									}
								}
								catch (Exception ex)
								{
								}
							}
						}
					}
					catch (Exception ex)
					{
					}
					try
					{
						if (bccAddressCheckBox.Checked)
						{
							string bccAddress = string.Empty;
							// BCC recipients go through the same steps after sender, To and CC, so
							// an address seen in any of those sources is not repeated.
							for (int bccIndex = 0; bccIndex < mailMessage.Bcc.Count; bccIndex++)
							{
								try
								{
									bccAddress = mailMessage.Bcc[bccIndex].ToString();
									bccAddress = bccAddress.Replace(A.c2b81caf1b9741e232c6e1f0dd3390525.c5f37543d1dfbb514596adbe7c0298ba0(29612), "");
									if (bccAddress.Length > 0 && !bccAddress.EndsWith(A.c2b81caf1b9741e232c6e1f0dd3390525.c5f37543d1dfbb514596adbe7c0298ba0(31798), StringComparison.OrdinalIgnoreCase) && !bccAddress.EndsWith(A.c2b81caf1b9741e232c6e1f0dd3390525.c5f37543d1dfbb514596adbe7c0298ba0(31807), StringComparison.OrdinalIgnoreCase) && !bccAddress.EndsWith(A.c2b81caf1b9741e232c6e1f0dd3390525.c5f37543d1dfbb514596adbe7c0298ba0(31816), StringComparison.OrdinalIgnoreCase) && !bccAddress.EndsWith(A.c2b81caf1b9741e232c6e1f0dd3390525.c5f37543d1dfbb514596adbe7c0298ba0(31825), StringComparison.OrdinalIgnoreCase))
									{
										string firstWord = string.Empty;
										int spaceIndex = bccAddress.IndexOf(' ');
										if (spaceIndex != -1)
										{
											firstWord = bccAddress.Substring(0, spaceIndex);
											string nameTag = A.c2b81caf1b9741e232c6e1f0dd3390525.c5f37543d1dfbb514596adbe7c0298ba0(31836) + firstWord + A.c2b81caf1b9741e232c6e1f0dd3390525.c5f37543d1dfbb514596adbe7c0298ba0(30084);
											if (bccAddress.IndexOf(nameTag, 0, StringComparison.OrdinalIgnoreCase) != -1)
											{
												bccAddress = Regex.Replace(bccAddress, Regex.Escape(nameTag), "", RegexOptions.IgnoreCase);
											}
										}
										bool found = false;
										for (int i = 0; i < reportedAddresses.Count; i++)
										{
											string existing = reportedAddresses[i];
											if (existing.IndexOf(bccAddress, 0, StringComparison.OrdinalIgnoreCase) != -1)
											{
												found = true;
												break;
											}
											else if (firstWord.Length > 0 && existing.Equals(firstWord, StringComparison.OrdinalIgnoreCase))
											{
												found = true;
												break;
											}
										}
										if (!found)
										{
											reportedAddresses.Add(bccAddress);
											result += bccAddress + separator.ToString();
										}
									}
								}
								catch (Exception ex)
								{
								}
							}
						}
					}
					catch (Exception ex)
					{
					}
					try
					{
						if (bodyAddressCheckBox.Checked)
						{
							// The whole body is cleaned of the string for 29612 before the
							// candidate list is taken from it. A null body throws on Replace and
							// is caught, so the body then adds nothing.
							string body = msg.Body;
							body = body.Replace(A.c2b81caf1b9741e232c6e1f0dd3390525.c5f37543d1dfbb514596adbe7c0298ba0(29612), "");
							try
							{
								// ExtractEmails supplies the body candidates. Each one is cleaned
								// again and filtered and de-duplicated exactly like the header
								// addresses; if ExtractEmails throws, the catch below leaves the
								// body contributing nothing.
								System.Collections.Generic.List<string> bodyEmails = ExtractEmails(body);
								for (int bodyIndex = 0; bodyIndex < bodyEmails.Count; bodyIndex++)
								{
									try
									{
										string bodyAddress = bodyEmails[bodyIndex].ToString();
										bodyAddress = bodyAddress.Replace(A.c2b81caf1b9741e232c6e1f0dd3390525.c5f37543d1dfbb514596adbe7c0298ba0(29612), "");
										if (bodyAddress.Length > 0 && !bodyAddress.EndsWith(A.c2b81caf1b9741e232c6e1f0dd3390525.c5f37543d1dfbb514596adbe7c0298ba0(31798), StringComparison.OrdinalIgnoreCase) && !bodyAddress.EndsWith(A.c2b81caf1b9741e232c6e1f0dd3390525.c5f37543d1dfbb514596adbe7c0298ba0(31807), StringComparison.OrdinalIgnoreCase) && !bodyAddress.EndsWith(A.c2b81caf1b9741e232c6e1f0dd3390525.c5f37543d1dfbb514596adbe7c0298ba0(31816), StringComparison.OrdinalIgnoreCase) && !bodyAddress.EndsWith(A.c2b81caf1b9741e232c6e1f0dd3390525.c5f37543d1dfbb514596adbe7c0298ba0(31825), StringComparison.OrdinalIgnoreCase))
										{
											string firstWord = string.Empty;
											int spaceIndex = bodyAddress.IndexOf(' ');
											if (spaceIndex != -1)
											{
												firstWord = bodyAddress.Substring(0, spaceIndex);
												string nameTag = A.c2b81caf1b9741e232c6e1f0dd3390525.c5f37543d1dfbb514596adbe7c0298ba0(31836) + firstWord + A.c2b81caf1b9741e232c6e1f0dd3390525.c5f37543d1dfbb514596adbe7c0298ba0(30084);
												if (bodyAddress.IndexOf(nameTag, 0, StringComparison.OrdinalIgnoreCase) != -1)
												{
													bodyAddress = Regex.Replace(bodyAddress, Regex.Escape(nameTag), "", RegexOptions.IgnoreCase);
												}
											}
											bool found = false;
											for (int i = 0; i < reportedAddresses.Count; i++)
											{
												string existing = reportedAddresses[i];
												if (existing.IndexOf(bodyAddress, 0, StringComparison.OrdinalIgnoreCase) != -1)
												{
													found = true;
													break;
												}
												else if (firstWord.Length > 0 && existing.Equals(firstWord, StringComparison.OrdinalIgnoreCase))
												{
													found = true;
													break;
												}
											}
											if (!found)
											{
												reportedAddresses.Add(bodyAddress);
												result += bodyAddress + separator.ToString();
											}
										}
									}
									catch (Exception ex)
									{
									}
								}
							}
							catch (Exception ex)
							{
							}
						}
					}
					catch (Exception ex)
					{
					}
				}
			}
			catch (Exception ex)
			{
			}
			// Whatever was appended before any caught exception is still returned, so a caller may
			// receive addresses from only some of the sources.
			return result;
		}

		/// <summary>
		/// Looks up a label id by name for the given user with one List request. On the first label
		/// whose name equals labelName ignoring case, it writes that label's Id into labelId and
		/// returns true. Otherwise labelId keeps the value passed in and false is returned. A
		/// failing request, or a response whose label list is null, also yields false.
		/// </summary>
		private bool GetLabelid(Google.Apis.Gmail.v1.GmailService service, string userId, string labelName, ref string labelId)
		{
			bool result = false;

			try
			{
				Google.Apis.Gmail.v1.UsersResource.LabelsResource.ListRequest request = service.Users.Labels.List(userId);

				// Execute sends the request synchronously, so the calling thread waits until the
				// label list arrives or the call throws.
				Google.Apis.Gmail.v1.Data.ListLabelsResponse labelResponse = request.Execute();

				// Labels are checked in response order and the loop stops at the first match. If
				// two names differ only in case, the one listed first wins.
				for (int i = 0; i < labelResponse.Labels.Count; i++)
				{
					try
					{
						// ToLower without arguments uses the current culture's casing rules. A
						// label whose name cannot be lowered, such as a null name, throws here and
						// is skipped by the inner catch.
						if (labelResponse.Labels[i].Name.ToLower() == labelName.ToLower())
						{
							labelId = labelResponse.Labels[i].Id;
							result = true;
							break;
						}
					}
					catch (Exception ex) { }
				}
			}
			catch (Exception ex) { }

			// A false result covers both no matching label and a failed request; callers cannot
			// tell the two apart.
			return result;
		}
	}
}
