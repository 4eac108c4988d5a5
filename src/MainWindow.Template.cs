/*
 * Fills one output message from a template. The template is copied to targetFile, read back as
 * UTF-8, and passed through a fixed sequence of steps that edit the same string. Each step finds a
 * pair of decoded marker strings, cuts out the text from the start marker through the end marker,
 * and inserts content taken from the MAPI or MIME form of the message. Each step has its own empty
 * catch, so a missing marker or an unreadable field leaves that part of the template unchanged
 * while later steps still run. Errors from copying, reading or the final write reach the caller.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;
using Aspose.Email.Mapi;
using WLMConverter;
using Codec;
using Microsoft.Identity.Client;

using System.Collections.Generic;

using System.Data;



namespace WLMConverter
{
    public partial class MainWindow : System.Windows.Forms.Form
    {
		//复制模板文件，依次填入附件清单、正文、收发信人、主题和时间，最后以UTF-8保存
		private void ConvertMessageFromTemplate(Aspose.Email.MailMessage mailMessage, MapiMessage mapiMessage, string targetFile, string targetFolder)
		{
			try
			{
				// templateFolderPath is joined with two decoded parts, so every message starts
				// from the same template file.
				string templatePath = templateFolderPath + StringDecoder.DecodeString(3097) + StringDecoder.DecodeString(28130);
				// Passing true overwrites any file already at targetFile, and all later work reads
				// the copy rather than the template itself.
				System.IO.File.Copy(templatePath, targetFile, true);
				byte[] templateBytes = System.IO.File.ReadAllBytes(targetFile);
				string text = Encoding.UTF8.GetString(templateBytes);

				#region 附件的标记冗余
				try
				{
					string str1 = string.Empty;
					// Saved attachments go in a folder derived from targetFolder. The folder is
					// created only when at least one of the two attachment collections is
					// non-empty.
					string strFileNameBase = targetFolder + StringDecoder.DecodeString(3097) + StringDecoder.DecodeString(28155);
					// Both collections are checked because the same message is read in two forms,
					// and either one can supply attachments.
					if (mailMessage.Attachments.Count > 0 || mapiMessage.Attachments.Count > 0)
					{
						//工作路径检查
						if (!System.IO.Directory.Exists(strFileNameBase))
						{
							System.IO.Directory.CreateDirectory(strFileNameBase);
						}

						try
						{
							string strLeadHead = StringDecoder.DecodeString(28210);
							string strLeadTail = StringDecoder.DecodeString(28269);
							// str1 holds the list as it grows. It opens with a decoded header
							// here, and the closing part is added after both loops.
							str1 = strLeadHead + StringDecoder.DecodeString(28332);
						}
						catch { }
					}
					// The MAPI attachments are read first. Each is saved and listed only if its
					// display name occurs in the HTML body.
					foreach (MapiAttachment attachment in mapiMessage.Attachments)
					{
						if (mapiMessage.BodyHtml.Contains(attachment.DisplayName))
						{
							try
							{
								string str2 = string.Empty;
								try
								{
									// The content ID is read from the narrow property when
									// present, otherwise from the wide one. If neither exists or
									// reading fails, str2 stays empty and its list entry is left
									// out further down.
									if (attachment.Properties.ContainsKey(MapiPropertyTag.PR_ATTACH_CONTENT_ID) || attachment.Properties.ContainsKey(MapiPropertyTag.PR_ATTACH_CONTENT_ID_W))
									{
										str2 = attachment.Properties.ContainsKey(MapiPropertyTag.PR_ATTACH_CONTENT_ID) ? attachment.Properties[MapiPropertyTag.PR_ATTACH_CONTENT_ID].GetString() : attachment.Properties[MapiPropertyTag.PR_ATTACH_CONTENT_ID_W].GetString();
									}
								}
								catch { }
								string str3 = string.Empty;
								// The name comes from LongFileName, then DisplayName, then
								// FileName, whichever is first non-null.
								if (attachment.LongFileName != null)
									str3 = attachment.LongFileName;
								else if (attachment.DisplayName != null)
									str3 = attachment.DisplayName;
								else if (attachment.FileName != null)
									str3 = attachment.FileName;
								// Path.GetFileName drops any directory part of the stored name, so
								// the file is written directly into the attachment folder.
								string str4 = strFileNameBase + StringDecoder.DecodeString(3097) + System.IO.Path.GetFileName(str3);
								attachment.Save(str4);
								// An entry is built only when the saved file exists, and its size
								// is read from the file on disk.
								if (System.IO.File.Exists(str4))
								{
									//General
									long fileLength = new System.IO.FileInfo(str4).Length;
									string strTempBody1 = StringDecoder.DecodeString(28377) + StringDecoder.DecodeString(23592);
									string str5 = string.Empty;
									if (attachment.Extension != null)
									{
										str5 = attachment.Extension;
									}
									else
									{
										// When Extension is null, the extension is whatever
										// follows the last decoded separator in the name, and it
										// stays empty if the separator does not occur.
										int indexOf2 = str3.LastIndexOf(StringDecoder.DecodeString(28456));
										if (indexOf2 != -1)
										{
											str5 = str3.Substring(indexOf2 + 1);
										}
									}
									strTempBody1 = strTempBody1 + StringDecoder.DecodeString(28459) + StringDecoder.DecodeString(26057) + str5 + StringDecoder.DecodeString(26057) + StringDecoder.DecodeString(23592);
									string formate = StringDecoder.DecodeString(28520);
									// The byte count is formatted with a decoded format string
									// before it goes into the entry.
									string str6 = fileLength.ToString(formate);
									strTempBody1 = strTempBody1 + StringDecoder.DecodeString(28525) + StringDecoder.DecodeString(26057) + str6 + StringDecoder.DecodeString(26057) + StringDecoder.DecodeString(23592);
									if (str2.Length > 0)
									{
										strTempBody1 = strTempBody1 + StringDecoder.DecodeString(28584) + StringDecoder.DecodeString(26057) + str2 + StringDecoder.DecodeString(26057) + StringDecoder.DecodeString(23592);
									}
									strTempBody1 = strTempBody1 + StringDecoder.DecodeString(28631) + StringDecoder.DecodeString(26057) + attachment.MimeTag.ToString() + StringDecoder.DecodeString(26057) + StringDecoder.DecodeString(23592);
									strTempBody1 = strTempBody1 + StringDecoder.DecodeString(28682) + StringDecoder.DecodeString(26057) + str3 + StringDecoder.DecodeString(26057) + StringDecoder.DecodeString(23592);
									string str7 = string.Empty;
									string str8 = str4;
									// The listed path is made relative by dropping the length of
									// the folder box text plus one character from the front. If
									// the box holds 7 characters, the first 8 are removed, which
									// matches only when the attachment folder lies under that
									// folder.
									str7 = str8.Remove(0, FolderNameBox.Text.ToString().Length + 1);
									// Every occurrence of one decoded separator is then replaced
									// by another in the relative path.
									str7 = str7.Replace(StringDecoder.DecodeString(3097), StringDecoder.DecodeString(20815));
									strTempBody1 = strTempBody1 + StringDecoder.DecodeString(28719) + StringDecoder.DecodeString(26057) + str7 + StringDecoder.DecodeString(26057) + StringDecoder.DecodeString(28754);
									str1 += strTempBody1;
								}
							}
							catch { }
						}
					}
					// Every MIME attachment is saved and listed with no body check. Its extension
					// comes from Name, its type from ContentType.MediaType, and it gets no content
					// ID entry.
					foreach (Aspose.Email.Attachment attachment2 in mailMessage.Attachments)
					{
						try
						{
							string str4 = strFileNameBase + StringDecoder.DecodeString(3097) + System.IO.Path.GetFileName(attachment2.Name);
							attachment2.Save(str4);
							if (System.IO.File.Exists(str4))
							{
								//General
								long fileLength = new System.IO.FileInfo(str4).Length;
								string strTempBody1 = StringDecoder.DecodeString(28377) + StringDecoder.DecodeString(23592);
								string str5 = string.Empty;
								int indexOf2 = attachment2.Name.LastIndexOf(StringDecoder.DecodeString(28456));
								if (indexOf2 != -1)
								{
									str5 = attachment2.Name.Substring(indexOf2 + 1);
								}
								strTempBody1 = strTempBody1 + StringDecoder.DecodeString(28459) + StringDecoder.DecodeString(26057) + str5 + StringDecoder.DecodeString(26057) + StringDecoder.DecodeString(23592);
								string formate = StringDecoder.DecodeString(28520);
								string str6 = fileLength.ToString(formate);
								strTempBody1 = strTempBody1 + StringDecoder.DecodeString(28525) + StringDecoder.DecodeString(26057) + str6 + StringDecoder.DecodeString(26057) + StringDecoder.DecodeString(23592);
								strTempBody1 = strTempBody1 + StringDecoder.DecodeString(28631) + StringDecoder.DecodeString(26057) + attachment2.ContentType.MediaType.ToString() + StringDecoder.DecodeString(26057) + StringDecoder.DecodeString(23592);
								strTempBody1 = strTempBody1 + StringDecoder.DecodeString(28682) + StringDecoder.DecodeString(26057) + attachment2.Name + StringDecoder.DecodeString(26057) + StringDecoder.DecodeString(23592);
								string str7 = string.Empty;
								string str8 = str4;
								str7 = str8.Remove(0, FolderNameBox.Text.ToString().Length + 1);
								str7 = str7.Replace(StringDecoder.DecodeString(3097), StringDecoder.DecodeString(20815));
								strTempBody1 = strTempBody1 + StringDecoder.DecodeString(28719) + StringDecoder.DecodeString(26057) + str7 + StringDecoder.DecodeString(26057) + StringDecoder.DecodeString(28754);
								str1 += strTempBody1;
							}
						}
						catch { }
					}
					// The closed list is inserted just before the decoded marker that also starts
					// the plain-text body block. If that marker is absent, IndexOf returns -1,
					// Insert throws, and the catch drops the list, while the saved files stay on
					// disk.
					if (mailMessage.Attachments.Count > 0 || mapiMessage.Attachments.Count > 0)
					{
						str1 = str1 + StringDecoder.DecodeString(28269);
						string sstr1 = StringDecoder.DecodeString(28797);
						int nPos1 = text.IndexOf(sstr1, 0);
						text = text.Insert(nPos1, str1);
					}
				}
				catch { }
				#endregion

				#region 正文分块标记
				try
				{
					string sstr1 = string.Empty;
					string sstr2 = string.Empty;
					// The marker pair for the body block depends on the body type: HTML bodies use
					// one pair and all other types use a second pair.
					if (mapiMessage.BodyType == BodyContentType.Html)
					{
						sstr1 = StringDecoder.DecodeString(28836);
						sstr2 = StringDecoder.DecodeString(28883);
					}
					else
					{
						sstr1 = StringDecoder.DecodeString(28797);
						sstr2 = StringDecoder.DecodeString(28934);
					}
					int nPosSta = text.IndexOf(sstr1, 0);
					// The end marker is searched from the start marker onward. A missing start
					// marker gives -1, which makes this IndexOf throw, so the body step is
					// skipped.
					int nPosEnd = text.IndexOf(sstr2, nPosSta);
					nPosEnd += sstr2.Length;
					// The old block is removed, and its start position is where the rebuilt block
					// is inserted.
					text = text.Remove(nPosSta, nPosEnd - nPosSta);

					string strBodyWlm = string.Empty;
					string BodyContent = string.Empty;
					if (mapiMessage.BodyType == BodyContentType.Html)
						BodyContent = mapiMessage.BodyHtml;
					else
						BodyContent = mapiMessage.Body;
					// Two decoded substrings in the body are replaced before the body is inserted
					// between the markers.
					BodyContent = BodyContent.Replace(StringDecoder.DecodeString(26152), StringDecoder.DecodeString(28977));
					BodyContent = BodyContent.Replace(StringDecoder.DecodeString(26177), StringDecoder.DecodeString(28986));

					strBodyWlm = sstr1 + StringDecoder.DecodeString(28332) + BodyContent + sstr2;
					text = text.Insert(nPosSta, strBodyWlm);
				}
				catch { }
				#endregion

				#region 抄送人
				try
				{
					string str2 = string.Empty;
					// The CC block is inserted directly before the recipients' start marker. The
					// recipients step then finds that marker after the CC block, so the CC text is
					// not removed. A message with no CC adds nothing.
					if (mailMessage.CC.Count > 0)
						str2 += StringDecoder.DecodeString(28995);
					for (int i = 0; i < mailMessage.CC.Count; i++)
					{
						string str3 = mailMessage.CC[i].User;
						string str4 = mailMessage.CC[i].Address;
						// Each address gets the same four-part entry, with its Address and User
						// placed between decoded strings. The sender and recipient steps build the
						// same entry.
						str2 += StringDecoder.DecodeString(29092);
						str2 += StringDecoder.DecodeString(29163) + StringDecoder.DecodeString(26057) + str4 + StringDecoder.DecodeString(26057) + StringDecoder.DecodeString(23592);
						str2 += StringDecoder.DecodeString(29224) + StringDecoder.DecodeString(26057) + str3 + StringDecoder.DecodeString(26057) + StringDecoder.DecodeString(23592);
						str2 += StringDecoder.DecodeString(29279);
					}
					if (mailMessage.CC.Count > 0)
						str2 += StringDecoder.DecodeString(29372);
					if (mailMessage.CC.Count > 0 && str2.Length > 0)
					{
						string headTo = StringDecoder.DecodeString(29429);
						int nCCPosSta = text.IndexOf(headTo, 0);
						text = text.Insert(nCCPosSta, str2);
					}
				}
				catch { }
				#endregion

				#region 发信人
				try
				{
					string startWlm = StringDecoder.DecodeString(29482);
					string endWlm = StringDecoder.DecodeString(29539);
					int nCFromPosSta = text.IndexOf(startWlm, 0);
					int nCFromPosEnd = text.IndexOf(endWlm, nCFromPosSta);
					nCFromPosEnd += endWlm.Length;
					text = text.Remove(nCFromPosSta, nCFromPosEnd - nCFromPosSta);

					// The rebuilt sender block opens with a decoded string different from the
					// start marker searched for, and it closes with the same end marker.
					string strFrom = StringDecoder.DecodeString(29600);
					for (int i = 0; i < mailMessage.From.Count; i++)
					{
						string str3 = mailMessage.From[i].User;
						string str4 = mailMessage.From[i].Address;
						strFrom += StringDecoder.DecodeString(29092);
						strFrom += StringDecoder.DecodeString(29163) + StringDecoder.DecodeString(26057) + str4 + StringDecoder.DecodeString(26057) + StringDecoder.DecodeString(23592);
						strFrom += StringDecoder.DecodeString(29224) + StringDecoder.DecodeString(26057) + str3 + StringDecoder.DecodeString(26057) + StringDecoder.DecodeString(23592);
						strFrom += StringDecoder.DecodeString(29279);
					}
					strFrom += StringDecoder.DecodeString(29539);
					text = text.Insert(nCFromPosSta, strFrom);
				}
				catch { }
				#endregion

				#region 收信人
				try
				{
					string startWlm = StringDecoder.DecodeString(29429);
					string endWlm = StringDecoder.DecodeString(29701);
					int nBCCPosSta = text.IndexOf(startWlm, 0);
					int nBCCPosEnd = text.IndexOf(endWlm, nBCCPosSta);
					nBCCPosEnd += endWlm.Length;
					text = text.Remove(nBCCPosSta, nBCCPosEnd - nBCCPosSta);

					// Recipients come from the MIME To list, and the block is closed with the end
					// marker it replaced.
					string strBc = StringDecoder.DecodeString(29758);
					for (int i = 0; i < mailMessage.To.Count; i++)
					{
						string sBccUser = mailMessage.To[i].User;
						string sBccAddress = mailMessage.To[i].Address;
						strBc += StringDecoder.DecodeString(29092);
						strBc += StringDecoder.DecodeString(29163) + StringDecoder.DecodeString(26057) + sBccAddress + StringDecoder.DecodeString(26057) + StringDecoder.DecodeString(23592);
						strBc += StringDecoder.DecodeString(29224) + StringDecoder.DecodeString(26057) + sBccUser + StringDecoder.DecodeString(26057) + StringDecoder.DecodeString(23592);
						strBc += StringDecoder.DecodeString(29279);
					}
					strBc += StringDecoder.DecodeString(29701);
					text = text.Insert(nBCCPosSta, strBc);
				}
				catch { }
				#endregion

				#region 邮件主题
				try
				{
					string startWlm = StringDecoder.DecodeString(29855);
					string endWlm = StringDecoder.DecodeString(29900);
					int nSubPosSta = text.IndexOf(startWlm, 0);
					int nSubPosEnd = text.IndexOf(endWlm, nSubPosSta);
					nSubPosEnd += endWlm.Length;
					text = text.Remove(nSubPosSta, nSubPosEnd - nSubPosSta);
					string strTempSubject = string.Empty;
					// The subject is taken from the MAPI message and inserted unchanged between
					// the markers.
					strTempSubject = startWlm + StringDecoder.DecodeString(28332) + mapiMessage.Subject + endWlm;
					text = text.Insert(nSubPosSta, strTempSubject);
				}
				catch { }
				#endregion

				#region 发送时间
				try
				{
					string startWlm = StringDecoder.DecodeString(29949);
					string endWlm = StringDecoder.DecodeString(29994);
					int nSendPosSta = text.IndexOf(startWlm, 0);
					int nSendPosEnd = text.IndexOf(endWlm, nSendPosSta);
					nSendPosEnd += endWlm.Length;
					text = text.Remove(nSendPosSta, nSendPosEnd - nSendPosSta);
					// The send time uses ClientSubmitTime with unpadded parts, so 5 March 2021
					// 09:07:03 gives 2021, 3, 5, 9, 7 and 3, joined by decoded separators.
					string strSendTime = mapiMessage.ClientSubmitTime.Year.ToString() + StringDecoder.DecodeString(13216) + mapiMessage.ClientSubmitTime.Month.ToString() + StringDecoder.DecodeString(13216) + mapiMessage.ClientSubmitTime.Day.ToString() + StringDecoder.DecodeString(30043) + mapiMessage.ClientSubmitTime.Hour.ToString() + StringDecoder.DecodeString(30046) + mapiMessage.ClientSubmitTime.Minute.ToString() + StringDecoder.DecodeString(30046) + mapiMessage.ClientSubmitTime.Second.ToString();
					string strTempSubject = string.Empty;
					strTempSubject = startWlm + StringDecoder.DecodeString(28332) + strSendTime + endWlm;
					text = text.Insert(nSendPosSta, strTempSubject);
				}
				catch { }
				#endregion

				#region 收到时间
				try
				{
					string startWlm = StringDecoder.DecodeString(30049);
					string endWlm = StringDecoder.DecodeString(30104);
					int nRecPosSta = text.IndexOf(startWlm, 0);
					int nRecPosEnd = text.IndexOf(endWlm, nRecPosSta);
					nRecPosEnd += endWlm.Length;
					text = text.Remove(nRecPosSta, nRecPosEnd - nRecPosSta);
					// The received time and the date block after it both use DeliveryTime,
					// formatted in the same way as the send time.
					string strSendTime = mapiMessage.DeliveryTime.Year.ToString() + StringDecoder.DecodeString(13216) + mapiMessage.DeliveryTime.Month.ToString() + StringDecoder.DecodeString(13216) + mapiMessage.DeliveryTime.Day.ToString() + StringDecoder.DecodeString(30043) + mapiMessage.DeliveryTime.Hour.ToString() + StringDecoder.DecodeString(30046) + mapiMessage.DeliveryTime.Minute.ToString() + StringDecoder.DecodeString(30046) + mapiMessage.DeliveryTime.Second.ToString();
					string strTempSubject = string.Empty;
					strTempSubject = startWlm + StringDecoder.DecodeString(28332) + strSendTime + endWlm;
					text = text.Insert(nRecPosSta, strTempSubject);
				}
				catch { }
				#endregion

				#region 日期
				try
				{
					string startWlm = StringDecoder.DecodeString(30163);
					string endWlm = StringDecoder.DecodeString(30210);
					int nRecPosSta = text.IndexOf(startWlm, 0);
					int nRecPosEnd = text.IndexOf(endWlm, nRecPosSta);
					nRecPosEnd += endWlm.Length;
					text = text.Remove(nRecPosSta, nRecPosEnd - nRecPosSta);
					string strSendTime = mapiMessage.DeliveryTime.Year.ToString() + StringDecoder.DecodeString(13216) + mapiMessage.DeliveryTime.Month.ToString() + StringDecoder.DecodeString(13216) + mapiMessage.DeliveryTime.Day.ToString() + StringDecoder.DecodeString(30043) + mapiMessage.DeliveryTime.Hour.ToString() + StringDecoder.DecodeString(30046) + mapiMessage.DeliveryTime.Minute.ToString() + StringDecoder.DecodeString(30046) + mapiMessage.DeliveryTime.Second.ToString();
					string strTempSubject = string.Empty;
					strTempSubject = startWlm + StringDecoder.DecodeString(28332) + strSendTime + endWlm;
					text = text.Insert(nRecPosSta, strTempSubject);
				}
				catch { }
				#endregion

				#region 正文
				try
				{
					// For HTML bodies only, the block between a second pair of markers is replaced
					// by one fixed decoded string, the same for every message. Plain-text bodies
					// keep the template's block as it is.
					if (mapiMessage.BodyType == BodyContentType.Html)
					{
						string sBodyWlmStartWlm = StringDecoder.DecodeString(30261);
						string sBodyWlmEndWlm = StringDecoder.DecodeString(30304);
						int nBodyWlmSta = text.IndexOf(sBodyWlmStartWlm, 0);
						int nBodyWlmEnd = text.IndexOf(sBodyWlmEndWlm, nBodyWlmSta);
						nBodyWlmEnd += sBodyWlmEndWlm.Length;
						text = text.Remove(nBodyWlmSta, nBodyWlmEnd - nBodyWlmSta);
						string sBodyConent = sBodyWlmStartWlm + StringDecoder.DecodeString(30351) + sBodyWlmEndWlm;
						text = text.Insert(nBodyWlmSta, sBodyConent);

					}
				}
				catch { }
				#endregion

				// The edited text is written back over the copied file as UTF-8. GetBytes adds no
				// byte order mark, but a mark present in the template was decoded as a character
				// and is written back out with the text.
				byte[] byteText = Encoding.UTF8.GetBytes(text);
				File.WriteAllBytes(targetFile, byteText);
			}
			catch { throw; }
		}
	}
}
