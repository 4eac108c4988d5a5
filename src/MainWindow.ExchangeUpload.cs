/*
 * Uploads a list of source mailbox files into Exchange through an EWS client, one file at a time,
 * and awaits ReadFolderStructure for each file. Before the loop it builds a target root folder
 * name from the folder-name box and the last segment of the source directory. When the per-mailbox
 * option is off, it finds or creates that folder once under the mailbox root. When the option is
 * on, each file's first path segment is matched against account addresses to choose and
 * impersonate a target mailbox. For each file it derives a relative folder path, finds or creates
 * a matching Exchange folder (a default folder when mapping is on, otherwise under the root
 * folder), and hands that folder to ReadFolderStructure. Loop state lives in fields so it survives
 * the await; after the loop the code logs, shows completion messages and opens the log file if it
 * exists.
 */
using Codec;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Aspose.Email;
using Aspose.Email.Clients;
using Aspose.Email.Clients.Exchange;
using Aspose.Email.Clients.Exchange.WebService;
using Aspose.Email.Mapi;
using Microsoft.Identity.Client;
using Microsoft.Win32;
namespace WLMConverter
{
	public partial class MainWindow : Form
	{
		private partial struct ConvertAsyncStateMachine : IAsyncStateMachine
		{
			/// <summary>
			/// MoveNext starts from the beginning when State is not 0. When State is 0 it resumes
			/// right after the pending ReadFolderStructure await. Every counter that must outlive
			/// an await is a field rather than a local, because the method returns at the await and
			/// is called again later.
			/// </summary>
			void IAsyncStateMachine.MoveNext()
			{
				try
				{
					IEWSClient client;
					string rootUri;
					string mailbox;
					string userFolder;
					int slashIndex;
					ExchangeMailboxInfo mailboxInfo;
					string newMailbox;
					string logText;
					string remainder;
					string prefix;
					string relativePath;
					int lastSlash;
					string topPath;
					string folderPart;
					string folderPath;
					string trashName;
					string inboxName;
					string outboxName;
					string draftsName;
					string sentName;
					string calendarName;
					string contactsName;
					string currentPath;
					string folderName;
					string fullName;
					// pathSeparator is used to split source file paths, and nameSeparator to join
					// path segments into one Exchange folder name, as in the Replace calls further
					// down.
					string pathSeparator = StringDecoder.DecodeString(3097);
					string nameSeparator = StringDecoder.DecodeString(20815);
					// resuming is true only on re-entry after an await. It makes the code skip the
					// setup block and all per-file preparation and go straight to collecting the
					// awaited result.
					bool resuming = State == 0;
					try
					{
						if (!resuming)
						{
							string[] array = new string[1]
							{
								Owner.FolderNameBox.Text.ToString()
							};
							// The root name is the box text plus nameSeparator plus the last
							// backslash segment of the source directory. For example, box "Import"
							// and source "C:\Mail\Store" give "Import", then the separator, then
							// "Store". If the source has no backslash, SourceFolderName stays
							// empty and the name ends with the separator.
							RootFolderName = string.Concat(array);
							SourceFolderName = string.Empty;
							ItemIndex = Owner.strSourceDirectory.ToString().LastIndexOf('\\');
							if (ItemIndex != -1)
							{
								SourceFolderName = Owner.strSourceDirectory.ToString().Substring(ItemIndex + 1);
							}
							RootFolderName = RootFolderName + nameSeparator + SourceFolderName;
							Owner.targetRootFolderName = RootFolderName;
							// With the per-mailbox option off, one root folder in the current
							// mailbox is found or created here and reused for all files. With the
							// option on, the same lookup runs per file after the mailbox switch.
							if (!Owner.mailboxCheckBox.Checked)
							{
								client = Owner.Client;
								rootUri = Owner.mailboxInfo.RootUri;
								client.FolderExists(rootUri, RootFolderName, out Owner.exchangeFolderInfo);
								if (Owner.exchangeFolderInfo == null)
								{
									Owner.exchangeFolderInfo = client.CreateFolder(rootUri, RootFolderName);
								}
							}
							// Per-run state is reset here. FolderName holds the user segment of
							// the current mailbox, PreviousMailbox detects mailbox changes,
							// SourceLength cuts the source prefix off each path, and
							// PreviousFolder with SameFolderCount track runs of files in one
							// directory.
							FolderName = string.Empty;
							PreviousMailbox = string.Empty;
							ReplaceExisting = true;
							SourceLength = Owner.strSourceDirectory.Length;
							PreviousFolder = string.Empty;
							SameFolderCount = 0;
							FileIndex = 0;
						}
						// The loop condition is bypassed while resuming, because FileIndex already
						// points at the file whose upload is finishing. FileIndex++ only runs
						// after that file's result has been collected.
						for (; resuming || FileIndex < Owner.srcMboxFiles.Count; FileIndex++)
						{
							if (!resuming)
							{
								if (Owner.mailboxCheckBox.Checked)
								{
									try
									{
										mailbox = string.Empty;
										userFolder = Owner.srcMboxFiles[FileIndex].ToString();
										userFolder = userFolder.Substring(Owner.strSourceDirectory.Length + 1);
										slashIndex = userFolder.IndexOf('\\');
										if (slashIndex != -1)
										{
											userFolder = userFolder.Substring(0, slashIndex);
										}
										if (userFolder == "")
										{
											continue;
										}
										// The first account address that is a case-insensitive
										// prefix of the segment selects the mailbox through
										// GetTargetMailbox. An exception from one comparison is
										// ignored and the scan moves on to the next address.
										for (int i = 0; i < Owner.accountAddresses.Count; i++)
										{
											try
											{
												if (userFolder.IndexOf(Owner.accountAddresses[i], 0, userFolder.Length, StringComparison.OrdinalIgnoreCase) == 0)
												{
													mailbox = Owner.GetTargetMailbox(i);
													break;
												}
											}
											catch
											{
											}
										}
										// When the resolved mailbox equals this decoded value, the
										// file is skipped without any folder work or upload.
										if (mailbox == StringDecoder.DecodeString(6214))
										{
											continue;
										}
										// A failed impersonation is ignored. A failure in
										// GetMailboxInfo skips the whole file through continue, so
										// mailboxInfo is only replaced when the lookup succeeds.
										try
										{
											try
											{
												Owner.Client.ImpersonateUser(ItemChoice.SmtpAddress, mailbox);
											}
											catch (Exception)
											{
											}
											mailboxInfo = Owner.Client.GetMailboxInfo(mailbox);
											Owner.mailboxInfo = mailboxInfo;
											newMailbox = mailbox;
											// The two log lines and the FolderName update happen
											// only when the mailbox differs from the previous
											// file's. Consecutive files of one user therefore log
											// the switch once.
											if (newMailbox != PreviousMailbox)
											{
												if (newMailbox.Length > 0)
												{
													try
													{
														logText = string.Empty;
														logText = StringDecoder.DecodeString(41436) + StringDecoder.DecodeString(17121) + userFolder;
														Owner.AppendLineToFile(logText);
														logText = StringDecoder.DecodeString(41739) + StringDecoder.DecodeString(17121) + newMailbox;
														Owner.AppendLineToFile(logText);
													}
													catch
													{
													}
												}
												FolderName = userFolder;
												PreviousMailbox = newMailbox;
											}
										}
										catch (Exception)
										{
											continue;
										}
										client = Owner.Client;
										rootUri = Owner.mailboxInfo.RootUri;
										// In mapping mode the mailbox root becomes the target. The
										// scan below takes the first file's leading segment below
										// the source (cut at pathSeparator) as a prefix.
										// ReplaceExisting is cleared at the first later file whose
										// remainder does not start with that prefix; errors in the
										// scan are ignored.
										if (Owner.MapToDefaultFoldersCheck.Checked)
										{
											try
											{
												remainder = string.Empty;
												prefix = string.Empty;
												for (int j = 0; j < Owner.srcMboxFiles.Count; j++)
												{
													string mboxFile = Owner.srcMboxFiles[j].ToString();
													// The search for the backslash starts at
													// SourceLength, so ItemIndex lands on the separator
													// that ends the source directory or on a later one.
													ItemIndex = mboxFile.IndexOf('\\', SourceLength);
													if (ItemIndex != -1)
													{
														remainder = Owner.srcMboxFiles[j].ToString().Substring(ItemIndex + 1);
														if (j > 0)
														{
															if (remainder.IndexOf(prefix, 0) != 0)
															{
																ReplaceExisting = false;
																break;
															}
														}
														else
														{
															prefix = remainder;
															ItemIndex = prefix.IndexOf(pathSeparator, 0);
															if (ItemIndex != -1)
															{
																prefix = prefix.Substring(0, ItemIndex);
															}
														}
													}
												}
											}
											catch
											{
											}
											Owner.exchangeFolderInfo = client.GetFolderInfo(rootUri);
										}
										else
										{
											// Outside mapping mode, the root folder is looked up
											// in the mailbox that was just selected and is created
											// there if it is missing.
											client.FolderExists(rootUri, RootFolderName, out Owner.exchangeFolderInfo);
											if (Owner.exchangeFolderInfo == null)
											{
												Owner.exchangeFolderInfo = client.CreateFolder(rootUri, RootFolderName);
											}
										}
									}
									catch
									{
									}
								}
								// The stop request is checked once per file, before its upload
								// starts. A stop set while an upload is running takes effect when
								// the next file begins.
								if (Owner.stopRequested)
								{
									break;
								}
							}
							try
							{
								TaskAwaiter<int> taskAwaiter;
								// On resume, the stored awaiter is taken back and the field is
								// cleared. State goes back to -1 so that the next file's await can
								// set it to 0 again.
								if (resuming)
								{
									taskAwaiter = awaiter;
									awaiter = default(TaskAwaiter<int>);
									State = -1;
									resuming = false;
								}
								else
								{
									string mboxFile = Owner.srcMboxFiles[FileIndex].ToString();
									try
									{
										// When sourceRoot is empty, the source directory is
										// recomputed from each file's own path. It runs up to the
										// first pathSeparator found from index 3 onward, or is the
										// first three characters when there is none. SourceLength
										// follows that change.
										if (Owner.sourceRoot.Length == 0)
										{
											int separatorIndex = Owner.srcMboxFiles[FileIndex].ToString().IndexOf(pathSeparator, 3);
											if (separatorIndex != -1)
											{
												string sourceDirectory = Owner.srcMboxFiles[FileIndex].ToString().Substring(0, separatorIndex);
												Owner.strSourceDirectory = sourceDirectory;
												SourceLength = Owner.strSourceDirectory.Length;
											}
											else
											{
												Owner.strSourceDirectory = Owner.srcMboxFiles[FileIndex].ToString().Substring(0, 3);
												SourceLength = Owner.strSourceDirectory.Length;
											}
										}
									}
									catch
									{
									}
									SourceFolderName = string.Empty;
									string sourceText = Owner.strSourceDirectory.ToString();
									ItemIndex = sourceText.LastIndexOf('\\');
									if (ItemIndex != -1)
									{
										SourceFolderName = Owner.strSourceDirectory.ToString().Substring(ItemIndex + 1);
									}
									Owner.relativeFolderPathSwap = string.Empty;
									// Only a path longer than the source plus one separator
									// character has a relative part. Its directory portion goes to
									// relativeFolderPathSwap, and the file's parent path goes to
									// strSourceDirectoryTop.
									if (SourceLength + 1 < mboxFile.Length)
									{
										string[] parts = new string[1]
										{
											mboxFile.Substring(SourceLength + 1)
										};
										relativePath = string.Concat(parts);
										lastSlash = relativePath.LastIndexOf(pathSeparator);
										if (lastSlash != -1)
										{
											relativePath = relativePath.Substring(0, lastSlash);
											Owner.relativeFolderPathSwap = relativePath;
											int topLength = mboxFile.LastIndexOf(pathSeparator);
											Owner.strSourceDirectoryTop = mboxFile.Substring(0, topLength);
											topPath = Owner.strSourceDirectoryTop;
											// Long parent paths are cut to their last 40
											// characters and given a decoded prefix. For example,
											// a 55-character path loses its first 15 characters.
											if (topPath.Length > 40)
											{
												topPath = topPath.Remove(0, topPath.Length - 40);
												topPath = StringDecoder.DecodeString(6214) + topPath;
											}
											Owner.strSourceDirectoryTop = topPath;
										}
									}
									else
									{
										int topLength = mboxFile.LastIndexOf(pathSeparator);
										Owner.strSourceDirectoryTop = mboxFile.Substring(0, topLength);
										topPath = Owner.strSourceDirectoryTop;
										if (topPath.Length > 40)
										{
											topPath = topPath.Remove(0, topPath.Length - 40);
											topPath = StringDecoder.DecodeString(6214) + topPath;
										}
										Owner.strSourceDirectoryTop = topPath;
									}
									ParentFolder = string.Empty;
									// SameFolderCount counts consecutive files that share a parent
									// directory. It keeps rising while the parent repeats and
									// resets to 1 when the parent changes. The first file also
									// increments it because PreviousFolder is empty. For example,
									// a\1, a\2, b\1 give 1, 2, 1.
									LastSeparator = mboxFile.LastIndexOf('\\');
									if (LastSeparator != -1)
									{
										ParentFolder = mboxFile.Substring(0, LastSeparator);
										if (ParentFolder == PreviousFolder || PreviousFolder.Length == 0)
										{
											SameFolderCount++;
										}
										else
										{
											SameFolderCount = 1;
										}
										PreviousFolder = ParentFolder;
									}
									else
									{
										// A path with no backslash uses the file's position in the
										// list as the count.
										SameFolderCount = FileIndex;
									}
									RelativeFolder = string.Empty;
									try
									{
										// RelativeFolder joins every directory segment below the
										// source with backslashes and drops the file name. For
										// example, "Inbox\Work\a.mbx" gives "Inbox\Work". This
										// runs only when strSourceDirectory contains a backslash;
										// an exception leaves whatever had been built so far.
										relativePath = string.Empty;
										relativePath = mboxFile.Substring(SourceLength + 1);
										ItemIndex = Owner.strSourceDirectory.ToString().LastIndexOf('\\');
										if (ItemIndex != -1)
										{
											for (ItemIndex = relativePath.IndexOf('\\'); ItemIndex != -1; ItemIndex = relativePath.IndexOf('\\'))
											{
												folderPart = relativePath.Substring(0, ItemIndex);
												if (RelativeFolder.Length == 0)
												{
													RelativeFolder = RelativeFolder + folderPart;
												}
												else
												{
													RelativeFolder = RelativeFolder + "\\" + folderPart;
												}
												relativePath = relativePath.Remove(0, ItemIndex + 1);
											}
										}
									}
									catch
									{
									}
									// The flags come from a lowercase substring test of the whole
									// relative path. Once set, they force calendar or contacts
									// routing below, even when the path ends in some other name.
									IsCalendarFolder = false;
									IsContactsFolder = false;
									if (RelativeFolder.ToLower().Contains(StringDecoder.DecodeString(27592)))
									{
										IsCalendarFolder = true;
									}
									else if (RelativeFolder.ToLower().Contains(StringDecoder.DecodeString(6221)))
									{
										IsContactsFolder = true;
									}
									// RelativeFolder is passed by reference, so the value
									// CleanFolderName leaves behind is the one stored in
									// relativeFolderPathSwap and mapped below.
									Owner.CleanFolderName(ref RelativeFolder);
									Owner.relativeFolderPathSwap = RelativeFolder;
									TargetFolder = new ExchangeFolderInfo();
									try
									{
										folderPath = RelativeFolder;
										// In mapping mode the user segment plus separator is
										// stripped, so paths become relative to that user's own
										// folder. The well-known names start as decoded defaults.
										// LoadStageTexts can replace them by reference when
										// sourceCheckBox is checked, and only the "name plus
										// separator" tests below use those replaced values.
										if (Owner.MapToDefaultFoldersCheck.Checked)
										{
											if (FolderName.Length > 0)
											{
												folderPath = folderPath.Replace(FolderName + pathSeparator, "");
												RelativeFolder = folderPath;
											}
											trashName = StringDecoder.DecodeString(27518);
											inboxName = StringDecoder.DecodeString(23543);
											outboxName = StringDecoder.DecodeString(27545);
											draftsName = StringDecoder.DecodeString(27558);
											sentName = StringDecoder.DecodeString(27571);
											calendarName = StringDecoder.DecodeString(27592);
											contactsName = StringDecoder.DecodeString(6221);
											if (Owner.sourceCheckBox.Checked)
											{
												Owner.LoadStageTexts(ref trashName, ref inboxName, ref outboxName, ref draftsName, ref sentName, ref calendarName, ref contactsName);
											}
											try
											{
												currentPath = RelativeFolder;
												// The ending checks run first, and the first match
												// wins. A path ending in a well-known name goes
												// straight into that default folder, with no
												// subfolder created. The calendar and contacts
												// endings are excluded when another decoded suffix
												// also matches, but their flags still route there.
												if (currentPath.ToLower().EndsWith(StringDecoder.DecodeString(27648)))
												{
													TargetFolder = Owner.Client.GetFolderInfo(Owner.mailboxInfo.NotesUri);
												}
												else if (currentPath.ToLower().EndsWith(StringDecoder.DecodeString(27620)))
												{
													TargetFolder = Owner.Client.GetFolderInfo(Owner.mailboxInfo.TasksUri);
												}
												else if (currentPath.ToLower().EndsWith(StringDecoder.DecodeString(23543)))
												{
													TargetFolder = Owner.Client.GetFolderInfo(Owner.mailboxInfo.InboxUri);
												}
												else if (currentPath.ToLower().EndsWith(StringDecoder.DecodeString(27518)))
												{
													TargetFolder = Owner.Client.GetFolderInfo(Owner.mailboxInfo.DeletedItemsUri);
												}
												else if (currentPath.ToLower().EndsWith(StringDecoder.DecodeString(27558)))
												{
													TargetFolder = Owner.Client.GetFolderInfo(Owner.mailboxInfo.DraftsUri);
												}
												else if (currentPath.ToLower().EndsWith(StringDecoder.DecodeString(27571)) || currentPath.ToLower().EndsWith(StringDecoder.DecodeString(27659)))
												{
													TargetFolder = Owner.Client.GetFolderInfo(Owner.mailboxInfo.SentItemsUri);
												}
												else if (currentPath.ToLower().EndsWith(StringDecoder.DecodeString(27545)))
												{
													TargetFolder = Owner.Client.GetFolderInfo(Owner.mailboxInfo.OutboxUri);
												}
												else if (currentPath.ToLower().EndsWith(StringDecoder.DecodeString(30601)))
												{
													TargetFolder = Owner.Client.GetFolderInfo(Owner.mailboxInfo.JournalUri);
												}
												else if ((currentPath.ToLower().EndsWith(StringDecoder.DecodeString(27592)) && !currentPath.ToLower().EndsWith(StringDecoder.DecodeString(30616))) || IsCalendarFolder)
												{
													TargetFolder = Owner.Client.GetFolderInfo(Owner.mailboxInfo.CalendarUri);
												}
												else if ((currentPath.ToLower().EndsWith(StringDecoder.DecodeString(6221)) && !currentPath.ToLower().EndsWith(StringDecoder.DecodeString(30635))) || IsContactsFolder)
												{
													TargetFolder = Owner.Client.GetFolderInfo(Owner.mailboxInfo.ContactsUri);
												}
												else if (folderPath.IndexOf(StringDecoder.DecodeString(30654), StringComparison.OrdinalIgnoreCase) != -1)
												{
													slashIndex = folderPath.IndexOf(StringDecoder.DecodeString(30667), StringComparison.OrdinalIgnoreCase);
													if (slashIndex != -1)
													{
														folderPath = folderPath.Remove(slashIndex, 6);
													}
													folderPath = folderPath.Replace(StringDecoder.DecodeString(30667), "");
													folderName = folderPath.Replace(pathSeparator, nameSeparator);
													Owner.Client.FolderExists(Owner.mailboxInfo.NotesUri, folderName, out TargetFolder);
													if (TargetFolder == null)
													{
														TargetFolder = Owner.Client.CreateFolder(Owner.mailboxInfo.NotesUri, folderName);
													}
												}
												else if (folderPath.IndexOf(StringDecoder.DecodeString(30680), StringComparison.OrdinalIgnoreCase) != -1)
												{
													slashIndex = folderPath.IndexOf(StringDecoder.DecodeString(30693), StringComparison.OrdinalIgnoreCase);
													if (slashIndex != -1)
													{
														folderPath = folderPath.Remove(slashIndex, 6);
													}
													folderPath = folderPath.Replace(StringDecoder.DecodeString(30693), "");
													folderName = folderPath.Replace(pathSeparator, nameSeparator);
													Owner.Client.FolderExists(Owner.mailboxInfo.TasksUri, folderName, out TargetFolder);
													if (TargetFolder == null)
													{
														TargetFolder = Owner.Client.CreateFolder(Owner.mailboxInfo.TasksUri, folderName);
													}
												}
												else if (folderPath.IndexOf(StringDecoder.DecodeString(30706), StringComparison.OrdinalIgnoreCase) != -1 || folderPath.IndexOf(inboxName + pathSeparator, StringComparison.OrdinalIgnoreCase) != -1)
												{
													// The localized name with a trailing separator is
													// removed first, then the decoded form if it is
													// still present. Both forms are checked because
													// either one may appear in the path.
													slashIndex = folderPath.IndexOf(inboxName + pathSeparator, StringComparison.OrdinalIgnoreCase);
													if (slashIndex != -1)
													{
														folderPath = folderPath.Remove(slashIndex, inboxName.Length + 1);
													}
													slashIndex = folderPath.IndexOf(StringDecoder.DecodeString(30706), StringComparison.OrdinalIgnoreCase);
													if (slashIndex != -1)
													{
														folderPath = folderPath.Remove(slashIndex, 6);
													}
													folderPath = folderPath.Replace(StringDecoder.DecodeString(30719), "");
													folderName = folderPath.Replace(pathSeparator, nameSeparator);
													Owner.Client.FolderExists(Owner.mailboxInfo.InboxUri, folderName, out TargetFolder);
													if (TargetFolder == null)
													{
														TargetFolder = Owner.Client.CreateFolder(Owner.mailboxInfo.InboxUri, folderName);
													}
												}
												else if (folderPath.IndexOf(StringDecoder.DecodeString(30732), StringComparison.OrdinalIgnoreCase) != -1 || folderPath.IndexOf(trashName + pathSeparator, StringComparison.OrdinalIgnoreCase) != -1)
												{
													slashIndex = folderPath.IndexOf(trashName + pathSeparator, StringComparison.OrdinalIgnoreCase);
													if (slashIndex != -1)
													{
														folderPath = folderPath.Remove(slashIndex, trashName.Length + 1);
													}
													slashIndex = folderPath.IndexOf(StringDecoder.DecodeString(30732), StringComparison.OrdinalIgnoreCase);
													if (slashIndex != -1)
													{
														folderPath = folderPath.Remove(slashIndex, 14);
													}
													folderPath = folderPath.Replace(StringDecoder.DecodeString(30761), "");
													folderName = folderPath.Replace(pathSeparator, nameSeparator);
													Owner.Client.FolderExists(Owner.mailboxInfo.DeletedItemsUri, folderName, out TargetFolder);
													if (TargetFolder == null)
													{
														TargetFolder = Owner.Client.CreateFolder(Owner.mailboxInfo.DeletedItemsUri, folderName);
													}
												}
												else if (folderPath.IndexOf(StringDecoder.DecodeString(30790), StringComparison.OrdinalIgnoreCase) != -1 || folderPath.IndexOf(draftsName + pathSeparator, StringComparison.OrdinalIgnoreCase) != -1)
												{
													slashIndex = folderPath.IndexOf(draftsName + pathSeparator, StringComparison.OrdinalIgnoreCase);
													if (slashIndex != -1)
													{
														folderPath = folderPath.Remove(slashIndex, draftsName.Length + 1);
													}
													slashIndex = folderPath.IndexOf(StringDecoder.DecodeString(30790), StringComparison.OrdinalIgnoreCase);
													if (slashIndex != -1)
													{
														folderPath = folderPath.Remove(slashIndex, 7);
													}
													folderPath = folderPath.Replace(StringDecoder.DecodeString(30805), "");
													folderName = folderPath.Replace(pathSeparator, nameSeparator);
													Owner.Client.FolderExists(Owner.mailboxInfo.DraftsUri, folderName, out TargetFolder);
													if (TargetFolder == null)
													{
														TargetFolder = Owner.Client.CreateFolder(Owner.mailboxInfo.DraftsUri, folderName);
													}
												}
												else if (folderPath.IndexOf(StringDecoder.DecodeString(30820), StringComparison.OrdinalIgnoreCase) != -1 || folderPath.IndexOf(StringDecoder.DecodeString(30843), StringComparison.OrdinalIgnoreCase) != -1 || folderPath.IndexOf(sentName + pathSeparator, StringComparison.OrdinalIgnoreCase) != -1)
												{
													slashIndex = folderPath.IndexOf(sentName + pathSeparator, StringComparison.OrdinalIgnoreCase);
													if (slashIndex != -1)
													{
														folderPath = folderPath.Remove(slashIndex, sentName.Length + 1);
													}
													slashIndex = folderPath.IndexOf(StringDecoder.DecodeString(30820), StringComparison.OrdinalIgnoreCase);
													if (slashIndex != -1)
													{
														folderPath = folderPath.Remove(slashIndex, 11);
													}
													slashIndex = folderPath.IndexOf(StringDecoder.DecodeString(30843), StringComparison.OrdinalIgnoreCase);
													if (slashIndex != -1)
													{
														folderPath = folderPath.Remove(slashIndex, 5);
													}
													folderPath = folderPath.Replace(StringDecoder.DecodeString(30854), "");
													folderName = folderPath.Replace(pathSeparator, nameSeparator);
													Owner.Client.FolderExists(Owner.mailboxInfo.SentItemsUri, folderName, out TargetFolder);
													if (TargetFolder == null)
													{
														TargetFolder = Owner.Client.CreateFolder(Owner.mailboxInfo.SentItemsUri, folderName);
													}
												}
												else if (folderPath.IndexOf(StringDecoder.DecodeString(30877), StringComparison.OrdinalIgnoreCase) != -1)
												{
													slashIndex = folderPath.IndexOf(StringDecoder.DecodeString(30877), StringComparison.OrdinalIgnoreCase);
													if (slashIndex != -1)
													{
														folderPath = folderPath.Remove(slashIndex, 7);
													}
													folderPath = folderPath.Replace(StringDecoder.DecodeString(30892), "");
													folderName = folderPath.Replace(pathSeparator, nameSeparator);
													Owner.Client.FolderExists(Owner.mailboxInfo.OutboxUri, folderName, out TargetFolder);
													if (TargetFolder == null)
													{
														TargetFolder = Owner.Client.CreateFolder(Owner.mailboxInfo.OutboxUri, folderName);
													}
												}
												else if (folderPath.IndexOf(StringDecoder.DecodeString(30907), StringComparison.OrdinalIgnoreCase) != -1)
												{
													slashIndex = folderPath.IndexOf(StringDecoder.DecodeString(30907), StringComparison.OrdinalIgnoreCase);
													if (slashIndex != -1)
													{
														folderPath = folderPath.Remove(slashIndex, 8);
													}
													folderPath = folderPath.Replace(StringDecoder.DecodeString(30924), "");
													folderName = folderPath.Replace(pathSeparator, nameSeparator);
													Owner.Client.FolderExists(Owner.mailboxInfo.JournalUri, folderName, out TargetFolder);
													if (TargetFolder == null)
													{
														TargetFolder = Owner.Client.CreateFolder(Owner.mailboxInfo.JournalUri, folderName);
													}
												}
												else if (folderPath.IndexOf(StringDecoder.DecodeString(30941), StringComparison.OrdinalIgnoreCase) != -1)
												{
													slashIndex = folderPath.IndexOf(StringDecoder.DecodeString(30941), StringComparison.OrdinalIgnoreCase);
													if (slashIndex != -1)
													{
														folderPath = folderPath.Remove(slashIndex, 12);
													}
													folderPath = folderPath.Replace(StringDecoder.DecodeString(30966), "");
													folderName = folderPath.Replace(pathSeparator, nameSeparator);
													Owner.Client.FolderExists(Owner.mailboxInfo.JunkeMailsUri, folderName, out TargetFolder);
													if (TargetFolder == null)
													{
														IEWSClient junkClient = Owner.Client;
														string junkeMailsUri = Owner.mailboxInfo.JunkeMailsUri;
														TargetFolder = junkClient.CreateFolder(junkeMailsUri, folderName);
													}
												}
												else if (folderPath.IndexOf(StringDecoder.DecodeString(30989), StringComparison.OrdinalIgnoreCase) != -1 || folderPath.IndexOf(calendarName + pathSeparator, StringComparison.OrdinalIgnoreCase) != -1)
												{
													slashIndex = folderPath.IndexOf(calendarName + pathSeparator, StringComparison.OrdinalIgnoreCase);
													if (slashIndex != -1)
													{
														folderPath = folderPath.Remove(slashIndex, calendarName.Length + 1);
													}
													slashIndex = folderPath.IndexOf(StringDecoder.DecodeString(30989), StringComparison.OrdinalIgnoreCase);
													if (slashIndex != -1)
													{
														folderPath = folderPath.Remove(slashIndex, 9);
													}
													folderPath = folderPath.Replace(StringDecoder.DecodeString(31008), "");
													folderName = folderPath.Replace(pathSeparator, nameSeparator);
													Owner.Client.FolderExists(Owner.mailboxInfo.CalendarUri, folderName, out TargetFolder);
													if (TargetFolder == null)
													{
														// Slash handling is switched off only around the
														// typed CreateFolder call and set back to true right
														// after it. Later folder calls rely on it being
														// true.
														Owner.Client.UseSlashAsFolderSeparator = false;
														TargetFolder = Owner.Client.CreateFolder(Owner.mailboxInfo.CalendarUri, folderName, ExchangeFolderType.Appointment);
														Owner.Client.UseSlashAsFolderSeparator = true;
													}
												}
												else if (folderPath.IndexOf(StringDecoder.DecodeString(31027), StringComparison.OrdinalIgnoreCase) != -1 || folderPath.IndexOf(contactsName + pathSeparator, StringComparison.OrdinalIgnoreCase) != -1)
												{
													slashIndex = folderPath.IndexOf(contactsName + pathSeparator, StringComparison.OrdinalIgnoreCase);
													if (slashIndex != -1)
													{
														folderPath = folderPath.Remove(slashIndex, contactsName.Length + 1);
													}
													slashIndex = folderPath.IndexOf(StringDecoder.DecodeString(31027), StringComparison.OrdinalIgnoreCase);
													if (slashIndex != -1)
													{
														folderPath = folderPath.Remove(slashIndex, 9);
													}
													folderPath = folderPath.Replace(StringDecoder.DecodeString(31046), "");
													folderName = folderPath.Replace(pathSeparator, nameSeparator);
													Owner.Client.FolderExists(Owner.mailboxInfo.ContactsUri, folderName, out TargetFolder);
													if (TargetFolder == null)
													{
														Owner.Client.UseSlashAsFolderSeparator = false;
														IEWSClient contactsClient = Owner.Client;
														string contactsUri = Owner.mailboxInfo.ContactsUri;
														TargetFolder = contactsClient.CreateFolder(contactsUri, folderName, ExchangeFolderType.Contact);
														Owner.Client.UseSlashAsFolderSeparator = true;
													}
												}
												else
												{
													// A path naming no default folder is flattened and
													// found or created directly under the mailbox root.
													// The rethrow sends the failure to the per-file
													// handler.
													folderName = folderPath.Replace(pathSeparator, nameSeparator);
													try
													{
														Owner.Client.FolderExists(Owner.mailboxInfo.RootUri, folderName, out TargetFolder);
														if (TargetFolder == null)
														{
															TargetFolder = Owner.Client.CreateFolder(Owner.mailboxInfo.RootUri, folderName);
														}
													}
													catch
													{
														throw;
													}
												}
											}
											catch
											{
												throw;
											}
										}
										else if (IsCalendarFolder)
										{
											folderName = folderPath.Replace(pathSeparator, nameSeparator);
											fullName = Owner.targetRootFolderName + nameSeparator + folderName;
											Owner.Client.FolderExists(Owner.mailboxInfo.CalendarUri, fullName, out TargetFolder);
											if (TargetFolder == null)
											{
												Owner.Client.UseSlashAsFolderSeparator = false;
												TargetFolder = Owner.Client.CreateFolder(Owner.mailboxInfo.CalendarUri, fullName, ExchangeFolderType.Appointment);
												Owner.Client.UseSlashAsFolderSeparator = true;
											}
										}
										else if (IsContactsFolder)
										{
											folderName = folderPath.Replace(pathSeparator, nameSeparator);
											fullName = Owner.targetRootFolderName + nameSeparator + folderName;
											Owner.Client.FolderExists(Owner.mailboxInfo.ContactsUri, fullName, out TargetFolder);
											if (TargetFolder == null)
											{
												Owner.Client.UseSlashAsFolderSeparator = false;
												IEWSClient contactsClient = Owner.Client;
												string contactsUri = Owner.mailboxInfo.ContactsUri;
												TargetFolder = contactsClient.CreateFolder(contactsUri, fullName, ExchangeFolderType.Contact);
												Owner.Client.UseSlashAsFolderSeparator = true;
											}
										}
										else
										{
											// Other paths get the same prefixed name under the
											// mailbox root. Unlike the branches above, this one
											// calls CreateFolder without a FolderExists lookup
											// first.
											folderName = folderPath.Replace(pathSeparator, nameSeparator);
											fullName = Owner.targetRootFolderName + nameSeparator + folderName;
											IEWSClient rootClient = Owner.Client;
											TargetFolder = rootClient.CreateFolder(Owner.mailboxInfo.RootUri, fullName);
										}
									}
									catch
									{
										// The outer handler skips the folder and the closing message tells of it.
										throw;
									}
									// The upload receives the run count, the folder list entry,
									// the chosen Exchange folder and the file path. If the task is
									// not finished yet, State 0 and the stored awaiter let the
									// continuation re-enter MoveNext through the resuming path.
									taskAwaiter = Owner.ReadFolderStructure(SameFolderCount, 24, null, "", Owner.srcFoldersList[FileIndex].ToString(), "", TargetFolder, null, null, null, Owner.srcMboxFiles[FileIndex].ToString()).GetAwaiter();
									if (!taskAwaiter.IsCompleted)
									{
										State = 0;
										awaiter = taskAwaiter;
										Builder.AwaitUnsafeOnCompleted(ref taskAwaiter, ref this);
										return;
									}
								}
								// GetResult rethrows any upload exception. The catch below absorbs
								// it, so one failing file does not end the loop.
								taskAwaiter.GetResult();
							}
							catch
							{
								// The closing message then tells that some items were not uploaded.
								Owner.hasWarnings = true;
							}
						}
						// After the loop, the message depends on whether a stop was requested.
						// Destination is the trimmed box text, except in mapping mode, where it is
						// empty because items went into default folders.
						CompletionMessage = string.Empty;
						if (Owner.stopRequested)
						{
							CompletionMessage = StringDecoder.DecodeString(37953);
						}
						else
						{
							CompletionMessage = StringDecoder.DecodeString(37992);
						}
						Destination = Owner.FolderNameBox.Text.Trim();
						if (Owner.MapToDefaultFoldersCheck.Checked)
						{
							Destination = string.Empty;
						}
						string summary = CompletionMessage;
						string destinationLabel = StringDecoder.DecodeString(41790);
						CompletionMessage = string.Concat(summary, destinationLabel + Destination);
						try
						{
							// The destination and the outcome are written to the log. Any error
							// while logging is ignored so that the messages still appear.
							logText = StringDecoder.DecodeString(41942) + Destination;
							Owner.AppendLineToFile(logText);
							if (Owner.stopRequested)
							{
								string[] list = new string[1];
								list[0] = StringDecoder.DecodeString(38167);
								Owner.AppendLineToFile(string.Concat(list));
							}
							else
							{
								string[] list = new string[1];
								list[0] = StringDecoder.DecodeString(38222);
								Owner.AppendLineToFile(string.Concat(list));
							}
						}
						catch
						{
						}
						// The sound plays before the blocking message box. A second box follows
						// only when some file set hasWarnings.
						Owner.PlayNotificationSound();
						TopMostMessageBox.Show(CompletionMessage, Owner.MessageCaption);
						if (Owner.hasWarnings)
						{
							CompletionMessage = StringDecoder.DecodeString(38307);
							TopMostMessageBox.Show(CompletionMessage, Owner.MessageCaption);
						}
						// The log path is the output folder plus a decoded file name. It is opened
						// with a decoded program only when the file exists.
						LogFilePath = Owner.outputFolder + StringDecoder.DecodeString(3734);
						if (File.Exists(LogFilePath))
						{
							Process.Start(StringDecoder.DecodeString(38559), LogFilePath);
						}
					}
					catch (Exception ex)
					{
						MessageBox.Show(ex.Message);
						Owner.PlayNotificationSound();
					}
				}
				catch (Exception exception)
				{
					// Only an exception escaping the inner handler faults the task. State -2 marks
					// the machine finished in both outcomes.
					State = -2;
					Builder.SetException(exception);
					return;
				}
				State = -2;
				Builder.SetResult();
			}
		}
	}
}
