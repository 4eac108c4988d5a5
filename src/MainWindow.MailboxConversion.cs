/*
 * Converts each mailbox file in srcMboxFiles by recreating its folder path on disk under
 * FolderNameBox.Text and passing that directory to ReadFolderStructure in mode 19. When sourceRoot
 * is empty, the root is worked out again for each file from the part before \Mail\, or else from
 * the drive prefix. Errors in a file are logged and set hasWarnings without stopping the run. A
 * summary with dialogs and Explorer windows follows.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace WLMConverter
{
	public partial class MainWindow : Form
	{
		private async void ConvertMailboxes()
		{
			try
			{
				int SourceDirectoryLength = this.strSourceDirectory.Length;
				string PreviousFolder = string.Empty;
				int SameFolderCount = 0;
				for (int FileIndex = 0; FileIndex < this.srcMboxFiles.Count; FileIndex++)
				{
					try
					{
						// When CreateSingleFile is set, the loop exits on its first pass, so no
						// file is converted here, but the summary still runs.
						if (this.CreateSingleFile)
						{
							break;
						}
						try
						{
							if (this.sourceRoot.Length == 0)
							{
								// The search starts at index 3 to skip a drive prefix; e.g.
								// C:\Users\x\Mail\Inbox\a.mbx gives the root C:\Users\x.
								int mailIndex = this.srcMboxFiles[FileIndex].ToString().IndexOf("\\Mail\\", 3);
								if (mailIndex != -1)
								{
									string strSourceDirectory = this.srcMboxFiles[FileIndex].ToString().Substring(0, mailIndex);
									this.strSourceDirectory = strSourceDirectory;
									SourceDirectoryLength = this.strSourceDirectory.Length;
								}
								else
								{
									// Without \Mail\, the root is the first three characters, such
									// as C:\.
									this.strSourceDirectory = this.srcMboxFiles[FileIndex].ToString().Substring(0, 3);
									SourceDirectoryLength = this.strSourceDirectory.Length;
								}
							}
						}
						catch
						{
						}
						string FileName = string.Empty;
						string mboxFile = this.srcMboxFiles[FileIndex].ToString();
						int SeparatorIndex = mboxFile.LastIndexOf('\\');
						if (SeparatorIndex != -1)
						{
							FileName = this.srcMboxFiles[FileIndex].ToString().Substring(SeparatorIndex + 1);
							this.strWLM_UserID_Match = this.srcMboxFiles[FileIndex].ToString().Substring(0, SeparatorIndex);
							string shortPath = this.strWLM_UserID_Match;
							// The stored directory is cut to its last 40 characters and prefixed
							// with "..." when longer, so it holds at most 43 characters.
							if (shortPath.Length > 40)
							{
								shortPath = shortPath.Remove(0, shortPath.Length - 40);
								shortPath = "..." + shortPath;
							}
							this.strWLM_UserID_Match = shortPath;
							SeparatorIndex = FileName.ToString().LastIndexOf('.');
							if (SeparatorIndex != -1)
							{
								FileName = FileName.ToString().Substring(0, SeparatorIndex);
							}
						}
						string TargetDirectory = string.Empty;
						string SourceFolderName = string.Empty;
						SeparatorIndex = this.strSourceDirectory.ToString().LastIndexOf('\\');
						if (SeparatorIndex != -1)
						{
							string sourceDirectory = this.strSourceDirectory.ToString();
							SourceFolderName = sourceDirectory.Substring(SeparatorIndex + 1);
							TargetDirectory = SourceFolderName;
							try
							{
								TargetDirectory = this.FolderNameBox.Text + "\\" + TargetDirectory;
								if (!Directory.Exists(TargetDirectory))
								{
									Directory.CreateDirectory(TargetDirectory);
								}
							}
							catch
							{
							}
						}
						else
						{
							TargetDirectory = this.FolderNameBox.Text;
						}
						// A drive root like C:\ has length 3; using 2 makes Substring(3) start
						// just after the backslash, so C:\Inbox\a.mbx gives Inbox\a.mbx instead of
						// nbox\a.mbx.
						if (SourceDirectoryLength == 3)
						{
							SourceDirectoryLength = 2;
						}
						if (SourceDirectoryLength + 1 < this.srcMboxFiles[FileIndex].ToString().Length)
						{
							string remainingPath = this.srcMboxFiles[FileIndex].ToString().Substring(SourceDirectoryLength + 1);
							SeparatorIndex = this.strSourceDirectory.ToString().LastIndexOf('\\');
							// Each subfolder segment is appended to TargetDirectory and created if
							// missing. The file-name segment has no backslash after it, so IndexOf
							// returns -1 and the loop stops.
							while (SeparatorIndex != -1)
							{
								SeparatorIndex = remainingPath.IndexOf('\\');
								if (SeparatorIndex != -1)
								{
									string subFolder = remainingPath.Substring(0, SeparatorIndex);
									if (!Directory.Exists(TargetDirectory + "\\" + subFolder))
									{
										TargetDirectory = TargetDirectory + "\\" + subFolder;
										Directory.CreateDirectory(TargetDirectory);
									}
									else
									{
										TargetDirectory = TargetDirectory + "\\" + subFolder;
									}
									remainingPath = remainingPath.Remove(0, SeparatorIndex + 1);
								}
							}
						}
						string ParentFolder = string.Empty;
						int LastSeparatorIndex = this.srcMboxFiles[FileIndex].ToString().LastIndexOf('\\');
						if (LastSeparatorIndex != -1)
						{
							ParentFolder = this.srcMboxFiles[FileIndex].ToString().Substring(0, LastSeparatorIndex);
							// SameFolderCount counts consecutive files that share a parent folder
							// and restarts at 1 when the parent changes; parents A, A, B give 1,
							// 2, 1.
							if (ParentFolder != PreviousFolder && PreviousFolder.Length != 0)
							{
								SameFolderCount = 1;
							}
							else
							{
								SameFolderCount++;
							}
							PreviousFolder = ParentFolder;
						}
						else
						{
							// A path without a backslash uses the file's index as the count
							// instead.
							SameFolderCount = FileIndex;
						}
						await this.ReadFolderStructure(SameFolderCount, 19, null, TargetDirectory, this.srcFoldersList[FileIndex].ToString(), string.Empty, null, null, null, null, this.srcMboxFiles[FileIndex].ToString());
					}
					catch (Exception ex)
					{
						// The failing file and its error go to the log, and the run continues with
						// the next file.
						this.hasWarnings = true;
						this.AppendLineToFile(this.srcMboxFiles[FileIndex] + ": " + ex.Message);
					}
				}
				string StatusMessage;
				if (this.CreateSingleFile)
				{
					StatusMessage = "Conversion complete!\n\n" + this.langTXT[3] + ":\n";
				}
				else
				{
					StatusMessage = "Conversion complete!\n\n" + this.langTXT[1] + ":\n";
				}
				StatusMessage = StatusMessage + (Codec.StringDecoder.DecodeString(38061) + this.FolderNameBox.Text.Trim());
				try
				{
					string message = "The conversion options you used were as follows:\n\n" + this.FolderNameBox.Text.Trim();
					this.AppendLineToFile(message);
					if (this.CreateSingleFile)
					{
						this.AppendLineToFile("Create a Single Folder: Yes");
					}
					else
					{
						this.AppendLineToFile("Create a Single Folder: No");
					}
				}
				catch
				{
				}
				string OutputPath = this.FolderNameBox.Text;
				this.hideLoading();
				MainWindow.TopMostMessageBox.Show(StatusMessage, this.MessageCaption);
				if (this.hasWarnings)
				{
					MainWindow.TopMostMessageBox.Show("Some items could not be converted; the log file names them.", this.MessageCaption);
				}
				if (this.attachmentsSaved)
				{
					StatusMessage = "NOTE: Any attachments you have included have been saved to their original directory.";
					MainWindow.TopMostMessageBox.Show(StatusMessage, this.MessageCaption);
				}
				// The alias report in aliasesFolder, and then the output folder, are opened in
				// Explorer only if they exist.
				string ReportPath = this.aliasesFolder + "\\" + "Aliases.txt";
				if (File.Exists(ReportPath))
				{
					Process.Start("explorer.exe", "\"" + ReportPath + "\"");
				}
				if (Directory.Exists(OutputPath))
				{
					Process.Start("explorer.exe", "\"" + OutputPath + "\"");
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}
	}
}
