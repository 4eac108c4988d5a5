using System.Linq;

namespace WLMConverter {
    public partial class MainWindow : global::System.Windows.Forms.Form {
        private void SyncExchangeFolders(int conversionType, string targetMailbox, ref Aspose.Email.Clients.Exchange.ExchangeFolderInfo folderInfo, string sourceFolderPath, string rootFolderName, bool isMail, bool isContacts, bool isCalendar, bool isTasks, bool isNotes, bool isJournal)
        {
            try {
                try {
                    Client.Dispose();
                } catch {
                }

                var scopes = new string[] {
                    Codec.StringDecoder.DecodeString(30506)
                };
                var accounts = clientApplication.GetAccountsAsync().Result;
                var authResult = clientApplication.AcquireTokenSilent(scopes, accounts.FirstOrDefault()).WithForceRefresh(true).ExecuteAsync().Result;
                string accessToken = authResult.AccessToken;
                oauthCredential = new Aspose.Email.Clients.OAuthNetworkCredential(accessToken);
                if (oauthCredential != null)
                    Client = Aspose.Email.Clients.Exchange.WebService.EWSClient.GetEWSClient(serviceUrl, (global::System.Net.ICredentials)oauthCredential);
                else
                    Client = Aspose.Email.Clients.Exchange.WebService.EWSClient.GetEWSClient(serviceUrl, UserNameBox.Text, PasswordBox.Text);

                Client.UseSlashAsFolderSeparator = true;
                mailboxInfo = Client.GetMailboxInfo(UserNameBox.Text);
                if (FetchMailboxesCheck.Checked & (conversionType == 11 | conversionType == 23)) {
                    if (targetMailbox != Codec.StringDecoder.DecodeString(6214)) {
                        try {
                            try {
                                Client.ImpersonateUser(Aspose.Email.Clients.Exchange.WebService.ItemChoice.SmtpAddress, targetMailbox);
                            }
                            catch (global::System.Exception) {
                            }

                            Aspose.Email.Clients.Exchange.ExchangeMailboxInfo impersonatedMailbox = Client.GetMailboxInfo(targetMailbox);
                            mailboxInfo = impersonatedMailbox;
                        }
                        catch {
                        }
                    }
                }

                try {
                    string relativePath = sourceFolderPath;
                    if (MapToDefaultFoldersCheck.Checked) {
                        if (rootFolderName.Length > 0) {
                            relativePath = relativePath.Replace(rootFolderName + Codec.StringDecoder.DecodeString(3097), "");
                            sourceFolderPath = relativePath;
                        }

                        string deletedItemsName = Codec.StringDecoder.DecodeString(27518);
                        string inboxName = Codec.StringDecoder.DecodeString(23543);
                        string outboxName = Codec.StringDecoder.DecodeString(27545);
                        string draftsName = Codec.StringDecoder.DecodeString(27558);
                        string sentItemsName = Codec.StringDecoder.DecodeString(27571);
                        string calendarName = Codec.StringDecoder.DecodeString(27592);
                        string contactsName = Codec.StringDecoder.DecodeString(6221);
                        if (LocalizedFoldersCheck.Checked)
                            LoadStageTexts(ref deletedItemsName, ref inboxName, ref outboxName, ref draftsName, ref sentItemsName, ref calendarName, ref contactsName);

                        try {
                            string originalPath = sourceFolderPath;
                            if (originalPath.ToLower().EndsWith(Codec.StringDecoder.DecodeString(27648)))
                                folderInfo = Client.GetFolderInfo(mailboxInfo.NotesUri);
                            else if (originalPath.ToLower().EndsWith(Codec.StringDecoder.DecodeString(27620)))
                                folderInfo = Client.GetFolderInfo(mailboxInfo.TasksUri);
                            else if (originalPath.ToLower().EndsWith(Codec.StringDecoder.DecodeString(23543)))
                                folderInfo = Client.GetFolderInfo(mailboxInfo.InboxUri);
                            else if (originalPath.ToLower().EndsWith(Codec.StringDecoder.DecodeString(27518)))
                                folderInfo = Client.GetFolderInfo(mailboxInfo.DeletedItemsUri);
                            else if (originalPath.ToLower().EndsWith(Codec.StringDecoder.DecodeString(27558)))
                                folderInfo = Client.GetFolderInfo(mailboxInfo.DraftsUri);
                            else if (originalPath.ToLower().EndsWith(Codec.StringDecoder.DecodeString(27571)) | originalPath.ToLower().EndsWith(Codec.StringDecoder.DecodeString(27659)))
                                folderInfo = Client.GetFolderInfo(mailboxInfo.SentItemsUri);
                            else if (originalPath.ToLower().EndsWith(Codec.StringDecoder.DecodeString(27545)))
                                folderInfo = Client.GetFolderInfo(mailboxInfo.OutboxUri);
                            else if (originalPath.ToLower().EndsWith(Codec.StringDecoder.DecodeString(30601)))
                                folderInfo = Client.GetFolderInfo(mailboxInfo.JournalUri);
                            else if ((originalPath.ToLower().EndsWith(Codec.StringDecoder.DecodeString(27592)) & !originalPath.ToLower().EndsWith(Codec.StringDecoder.DecodeString(30616))) | isCalendar)
                                folderInfo = Client.GetFolderInfo(mailboxInfo.CalendarUri);
                            else if ((originalPath.ToLower().EndsWith(Codec.StringDecoder.DecodeString(6221)) & !originalPath.ToLower().EndsWith(Codec.StringDecoder.DecodeString(30635))) | isContacts)
                                folderInfo = Client.GetFolderInfo(mailboxInfo.ContactsUri);
                            else if (relativePath.IndexOf(Codec.StringDecoder.DecodeString(30654), global::System.StringComparison.OrdinalIgnoreCase) != -1) {
                                int index = relativePath.IndexOf(Codec.StringDecoder.DecodeString(30667), global::System.StringComparison.OrdinalIgnoreCase);
                                if (index != -1)
                                    relativePath = relativePath.Remove(index, 6);

                                relativePath = relativePath.Replace(Codec.StringDecoder.DecodeString(30667), "");
                                string exchangePath = relativePath.Replace(Codec.StringDecoder.DecodeString(3097), Codec.StringDecoder.DecodeString(20815));
                                Client.FolderExists(mailboxInfo.NotesUri, exchangePath, out folderInfo);
                                if (folderInfo is null)
                                    folderInfo = Client.CreateFolder(mailboxInfo.NotesUri, exchangePath);
                            }
                            else if (relativePath.IndexOf(Codec.StringDecoder.DecodeString(30680), global::System.StringComparison.OrdinalIgnoreCase) != -1) {
                                int index = relativePath.IndexOf(Codec.StringDecoder.DecodeString(30693), global::System.StringComparison.OrdinalIgnoreCase);
                                if (index != -1)
                                    relativePath = relativePath.Remove(index, 6);

                                relativePath = relativePath.Replace(Codec.StringDecoder.DecodeString(30693), "");
                                string exchangePath = relativePath.Replace(Codec.StringDecoder.DecodeString(3097), Codec.StringDecoder.DecodeString(20815));
                                Client.FolderExists(mailboxInfo.TasksUri, exchangePath, out folderInfo);
                                if (folderInfo is null)
                                    folderInfo = Client.CreateFolder(mailboxInfo.TasksUri, exchangePath);
                            }
                            else if (relativePath.IndexOf(Codec.StringDecoder.DecodeString(30706), global::System.StringComparison.OrdinalIgnoreCase) != -1 | relativePath.IndexOf(inboxName + Codec.StringDecoder.DecodeString(3097), global::System.StringComparison.OrdinalIgnoreCase) != -1) {
                                int index = relativePath.IndexOf(inboxName + Codec.StringDecoder.DecodeString(3097), global::System.StringComparison.OrdinalIgnoreCase);
                                if (index != -1)
                                    relativePath = relativePath.Remove(index, inboxName.Length + 1);

                                index = relativePath.IndexOf(Codec.StringDecoder.DecodeString(30706), global::System.StringComparison.OrdinalIgnoreCase);
                                if (index != -1)
                                    relativePath = relativePath.Remove(index, 6);

                                relativePath = relativePath.Replace(Codec.StringDecoder.DecodeString(30719), "");
                                string exchangePath = relativePath.Replace(Codec.StringDecoder.DecodeString(3097), Codec.StringDecoder.DecodeString(20815));
                                Client.FolderExists(mailboxInfo.InboxUri, exchangePath, out folderInfo);
                                if (folderInfo is null)
                                    folderInfo = Client.CreateFolder(mailboxInfo.InboxUri, exchangePath);
                            }
                            else if (relativePath.IndexOf(Codec.StringDecoder.DecodeString(30732), global::System.StringComparison.OrdinalIgnoreCase) != -1 | relativePath.IndexOf(deletedItemsName + Codec.StringDecoder.DecodeString(3097), global::System.StringComparison.OrdinalIgnoreCase) != -1) {
                                int index = relativePath.IndexOf(deletedItemsName + Codec.StringDecoder.DecodeString(3097), global::System.StringComparison.OrdinalIgnoreCase);
                                if (index != -1)
                                    relativePath = relativePath.Remove(index, deletedItemsName.Length + 1);

                                index = relativePath.IndexOf(Codec.StringDecoder.DecodeString(30732), global::System.StringComparison.OrdinalIgnoreCase);
                                if (index != -1)
                                    relativePath = relativePath.Remove(index, 14);

                                relativePath = relativePath.Replace(Codec.StringDecoder.DecodeString(30761), "");
                                string exchangePath = relativePath.Replace(Codec.StringDecoder.DecodeString(3097), Codec.StringDecoder.DecodeString(20815));
                                Client.FolderExists(mailboxInfo.DeletedItemsUri, exchangePath, out folderInfo);
                                if (folderInfo is null)
                                    folderInfo = Client.CreateFolder(mailboxInfo.DeletedItemsUri, exchangePath);
                            }
                            else if (relativePath.IndexOf(Codec.StringDecoder.DecodeString(30790), global::System.StringComparison.OrdinalIgnoreCase) != -1 | relativePath.IndexOf(draftsName + Codec.StringDecoder.DecodeString(3097), global::System.StringComparison.OrdinalIgnoreCase) != -1) {
                                int index = relativePath.IndexOf(draftsName + Codec.StringDecoder.DecodeString(3097), global::System.StringComparison.OrdinalIgnoreCase);
                                if (index != -1)
                                    relativePath = relativePath.Remove(index, draftsName.Length + 1);

                                index = relativePath.IndexOf(Codec.StringDecoder.DecodeString(30790), global::System.StringComparison.OrdinalIgnoreCase);
                                if (index != -1)
                                    relativePath = relativePath.Remove(index, 7);

                                relativePath = relativePath.Replace(Codec.StringDecoder.DecodeString(30805), "");
                                string exchangePath = relativePath.Replace(Codec.StringDecoder.DecodeString(3097), Codec.StringDecoder.DecodeString(20815));
                                Client.FolderExists(mailboxInfo.DraftsUri, exchangePath, out folderInfo);
                                if (folderInfo is null)
                                    folderInfo = Client.CreateFolder(mailboxInfo.DraftsUri, exchangePath);
                            }
                            else if (relativePath.IndexOf(Codec.StringDecoder.DecodeString(30820), global::System.StringComparison.OrdinalIgnoreCase) != -1 | relativePath.IndexOf(Codec.StringDecoder.DecodeString(30843), global::System.StringComparison.OrdinalIgnoreCase) != -1 | relativePath.IndexOf(sentItemsName + Codec.StringDecoder.DecodeString(3097), global::System.StringComparison.OrdinalIgnoreCase) != -1) {
                                int index = relativePath.IndexOf(sentItemsName + Codec.StringDecoder.DecodeString(3097), global::System.StringComparison.OrdinalIgnoreCase);
                                if (index != -1)
                                    relativePath = relativePath.Remove(index, sentItemsName.Length + 1);

                                index = relativePath.IndexOf(Codec.StringDecoder.DecodeString(30820), global::System.StringComparison.OrdinalIgnoreCase);
                                if (index != -1)
                                    relativePath = relativePath.Remove(index, 11);

                                index = relativePath.IndexOf(Codec.StringDecoder.DecodeString(30843), global::System.StringComparison.OrdinalIgnoreCase);
                                if (index != -1)
                                    relativePath = relativePath.Remove(index, 5);

                                relativePath = relativePath.Replace(Codec.StringDecoder.DecodeString(30854), "");
                                string exchangePath = relativePath.Replace(Codec.StringDecoder.DecodeString(3097), Codec.StringDecoder.DecodeString(20815));
                                Client.FolderExists(mailboxInfo.SentItemsUri, exchangePath, out folderInfo);
                                if (folderInfo is null)
                                    folderInfo = Client.CreateFolder(mailboxInfo.SentItemsUri, exchangePath);
                            }
                            else if (relativePath.IndexOf(Codec.StringDecoder.DecodeString(30877), global::System.StringComparison.OrdinalIgnoreCase) != -1) {
                                int index = relativePath.IndexOf(Codec.StringDecoder.DecodeString(30877), global::System.StringComparison.OrdinalIgnoreCase);
                                if (index != -1)
                                    relativePath = relativePath.Remove(index, 7);

                                relativePath = relativePath.Replace(Codec.StringDecoder.DecodeString(30892), "");
                                string exchangePath = relativePath.Replace(Codec.StringDecoder.DecodeString(3097), Codec.StringDecoder.DecodeString(20815));
                                Client.FolderExists(mailboxInfo.OutboxUri, exchangePath, out folderInfo);
                                if (folderInfo is null)
                                    folderInfo = Client.CreateFolder(mailboxInfo.OutboxUri, exchangePath);
                            }
                            else if (relativePath.IndexOf(Codec.StringDecoder.DecodeString(30907), global::System.StringComparison.OrdinalIgnoreCase) != -1) {
                                int index = relativePath.IndexOf(Codec.StringDecoder.DecodeString(30907), global::System.StringComparison.OrdinalIgnoreCase);
                                if (index != -1)
                                    relativePath = relativePath.Remove(index, 8);

                                relativePath = relativePath.Replace(Codec.StringDecoder.DecodeString(30924), "");
                                string exchangePath = relativePath.Replace(Codec.StringDecoder.DecodeString(3097), Codec.StringDecoder.DecodeString(20815));
                                Client.FolderExists(mailboxInfo.JournalUri, exchangePath, out folderInfo);
                                if (folderInfo is null)
                                    folderInfo = Client.CreateFolder(mailboxInfo.JournalUri, exchangePath);
                            }
                            else if (relativePath.IndexOf(Codec.StringDecoder.DecodeString(30941), global::System.StringComparison.OrdinalIgnoreCase) != -1) {
                                int index = relativePath.IndexOf(Codec.StringDecoder.DecodeString(30941), global::System.StringComparison.OrdinalIgnoreCase);
                                if (index != -1)
                                    relativePath = relativePath.Remove(index, 12);

                                relativePath = relativePath.Replace(Codec.StringDecoder.DecodeString(30966), "");
                                string exchangePath = relativePath.Replace(Codec.StringDecoder.DecodeString(3097), Codec.StringDecoder.DecodeString(20815));
                                Client.FolderExists(mailboxInfo.JunkeMailsUri, exchangePath, out folderInfo);
                                if (folderInfo is null)
                                    folderInfo = Client.CreateFolder(mailboxInfo.JunkeMailsUri, exchangePath);
                            }
                            else if (relativePath.IndexOf(Codec.StringDecoder.DecodeString(30989), global::System.StringComparison.OrdinalIgnoreCase) != -1 | relativePath.IndexOf(calendarName + Codec.StringDecoder.DecodeString(3097), global::System.StringComparison.OrdinalIgnoreCase) != -1) {
                                int index = relativePath.IndexOf(calendarName + Codec.StringDecoder.DecodeString(3097), global::System.StringComparison.OrdinalIgnoreCase);
                                if (index != -1)
                                    relativePath = relativePath.Remove(index, calendarName.Length + 1);

                                index = relativePath.IndexOf(Codec.StringDecoder.DecodeString(30989), global::System.StringComparison.OrdinalIgnoreCase);
                                if (index != -1)
                                    relativePath = relativePath.Remove(index, 9);

                                relativePath = relativePath.Replace(Codec.StringDecoder.DecodeString(31008), "");
                                string exchangePath = relativePath.Replace(Codec.StringDecoder.DecodeString(3097), Codec.StringDecoder.DecodeString(20815));
                                Client.FolderExists(mailboxInfo.CalendarUri, exchangePath, out folderInfo);
                                if (folderInfo is null) {
                                    Client.UseSlashAsFolderSeparator = false;
                                    folderInfo = Client.CreateFolder(mailboxInfo.CalendarUri, exchangePath, Aspose.Email.Clients.Exchange.ExchangeFolderType.Appointments);
                                    Client.UseSlashAsFolderSeparator = true;
                                }
                            }
                            else if (relativePath.IndexOf(Codec.StringDecoder.DecodeString(31027), global::System.StringComparison.OrdinalIgnoreCase) != -1 | relativePath.IndexOf(contactsName + Codec.StringDecoder.DecodeString(3097), global::System.StringComparison.OrdinalIgnoreCase) != -1) {
                                int index = relativePath.IndexOf(contactsName + Codec.StringDecoder.DecodeString(3097), global::System.StringComparison.OrdinalIgnoreCase);
                                if (index != -1)
                                    relativePath = relativePath.Remove(index, contactsName.Length + 1);

                                index = relativePath.IndexOf(Codec.StringDecoder.DecodeString(31027), global::System.StringComparison.OrdinalIgnoreCase);
                                if (index != -1)
                                    relativePath = relativePath.Remove(index, 9);

                                relativePath = relativePath.Replace(Codec.StringDecoder.DecodeString(31046), "");
                                string exchangePath = relativePath.Replace(Codec.StringDecoder.DecodeString(3097), Codec.StringDecoder.DecodeString(20815));
                                Client.FolderExists(mailboxInfo.ContactsUri, exchangePath, out folderInfo);
                                if (folderInfo is null) {
                                    Client.UseSlashAsFolderSeparator = false;
                                    folderInfo = Client.CreateFolder(mailboxInfo.ContactsUri, exchangePath, Aspose.Email.Clients.Exchange.ExchangeFolderType.Contacts);
                                    Client.UseSlashAsFolderSeparator = true;
                                }
                            }
                            else {
                                string exchangePath = relativePath.Replace(Codec.StringDecoder.DecodeString(3097), Codec.StringDecoder.DecodeString(20815));
                                try {
                                    Client.FolderExists(mailboxInfo.RootUri, exchangePath, out folderInfo);
                                    if (folderInfo is null)
                                        folderInfo = Client.CreateFolder(mailboxInfo.RootUri, exchangePath);
                                }
                                catch {
                                }
                            }
                        }
                        catch {
                        }
                    }
                    else if (isCalendar) {
                        string exchangePath = relativePath.Replace(Codec.StringDecoder.DecodeString(3097), Codec.StringDecoder.DecodeString(20815));
                        string fullPath = targetRootFolderName + Codec.StringDecoder.DecodeString(20815) + exchangePath;
                        Client.FolderExists(mailboxInfo.CalendarUri, fullPath, out folderInfo);
                        if (folderInfo is null) {
                            Client.UseSlashAsFolderSeparator = false;
                            folderInfo = Client.CreateFolder(mailboxInfo.CalendarUri, fullPath, Aspose.Email.Clients.Exchange.ExchangeFolderType.Appointments);
                            Client.UseSlashAsFolderSeparator = true;
                        }
                    }
                    else if (isContacts) {
                        string exchangePath = relativePath.Replace(Codec.StringDecoder.DecodeString(3097), Codec.StringDecoder.DecodeString(20815));
                        string fullPath = targetRootFolderName + Codec.StringDecoder.DecodeString(20815) + exchangePath;
                        Client.FolderExists(mailboxInfo.ContactsUri, fullPath, out folderInfo);
                        if (folderInfo is null) {
                            Client.UseSlashAsFolderSeparator = false;
                            folderInfo = Client.CreateFolder(mailboxInfo.ContactsUri, fullPath, Aspose.Email.Clients.Exchange.ExchangeFolderType.Contacts);
                            Client.UseSlashAsFolderSeparator = true;
                        }
                    }
                    else {
                        string exchangePath = relativePath.Replace(Codec.StringDecoder.DecodeString(3097), Codec.StringDecoder.DecodeString(20815));
                        string fullPath = targetRootFolderName + Codec.StringDecoder.DecodeString(20815) + exchangePath;
                        Client.FolderExists(mailboxInfo.RootUri, fullPath, out folderInfo);
                    }
                }
                catch {
                }
            }
            catch {
            }
        }
    }
}
