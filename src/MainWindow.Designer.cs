using System.Linq;

namespace WLMConverter {
    public partial class MainWindow : global::System.Windows.Forms.Form {
        /// <summary>
        /// Any failure, such as a mailbox that cannot be impersonated or a folder that cannot be
        /// found or made, reaches the caller, so no item goes to the wrong mailbox or folder.
        /// </summary>
        private void FindOrCreateExchangeFolder(int conversionType, string targetMailbox, ref Aspose.Email.Clients.Exchange.ExchangeFolderInfo folderInfo, string sourceFolderPath, string rootFolderName, bool isMail, bool isContacts, bool isCalendar, bool isTasks, bool isNotes, bool isJournal)
        {
            try {
                Client.Dispose();
            } catch {
            }

            var scopes = new string[] {
                Codec.StringDecoder.DecodeString(30506)
            };
            // A sign-in with a password has no token to renew and connects with the password.
            if (clientApplication != null) {
                var accounts = clientApplication.GetAccountsAsync().Result;
                var authResult = clientApplication.AcquireTokenSilent(scopes, accounts.FirstOrDefault()).WithForceRefresh(true).ExecuteAsync().Result;
                oauthCredential = new Aspose.Email.Clients.OAuthNetworkCredential(authResult.AccessToken);
            }
            if (oauthCredential != null)
                Client = Aspose.Email.Clients.Exchange.WebService.EWSClient.GetEWSClient(serviceUrl, oauthCredential);
            else
                Client = Aspose.Email.Clients.Exchange.WebService.EWSClient.GetEWSClient(serviceUrl, UserNameBox.Text, PasswordBox.Text);

            Client.UseSlashAsFolderSeparator = true;
            mailboxInfo = Client.GetMailboxInfo(UserNameBox.Text);
            if (mailboxCheckBox.Checked & (conversionType == 11 | conversionType == 23)) {
                if (targetMailbox != Codec.StringDecoder.DecodeString(6214)) {
                    Client.ImpersonateUser(Aspose.Email.Clients.Exchange.WebService.ItemChoice.SmtpAddress, targetMailbox);

                    Aspose.Email.Clients.Exchange.ExchangeMailboxInfo impersonatedMailbox = Client.GetMailboxInfo(targetMailbox);
                    mailboxInfo = impersonatedMailbox;
                }
            }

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
                if (sourceCheckBox.Checked)
                    LoadStageTexts(ref deletedItemsName, ref inboxName, ref outboxName, ref draftsName, ref sentItemsName, ref calendarName, ref contactsName);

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
                    Client.FolderExists(mailboxInfo.RootUri, exchangePath, out folderInfo);
                    if (folderInfo is null)
                        folderInfo = Client.CreateFolder(mailboxInfo.RootUri, exchangePath);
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
                if (folderInfo is null)
                    folderInfo = Client.CreateFolder(mailboxInfo.RootUri, fullPath);
            }
        }
    }
}

namespace WLMConverter {
    public partial class MainWindow {
        private global::System.Windows.Forms.TabControl mainTabs;
        private global::System.Windows.Forms.TabPage optionPage;
        private global::System.Windows.Forms.TabPage sourcePage;
        private global::System.Windows.Forms.TabPage foldersPage;
        private global::System.Windows.Forms.TabPage outputPage;
        private global::System.Windows.Forms.TabPage resultsTab;
        private global::System.Windows.Forms.Panel OwnerPanel;
        private global::System.Windows.Forms.Button ConvertButton;
        private global::System.Windows.Forms.Button btnStop;
        private global::System.Windows.Forms.Button btnBack;
        private global::System.Windows.Forms.Label statusLabel;
        private global::System.Windows.Forms.Label detailLabel;
        private global::System.Windows.Forms.ProgressBar progressBar;
        private global::System.Windows.Forms.ComboBox optionCombo;
        private global::System.Windows.Forms.CheckBox optionCheckBox;
        private global::System.Windows.Forms.Label typeLabel;
        private global::System.Windows.Forms.ComboBox typeCombo;
        private global::System.Windows.Forms.Label sourceLabel;
        private global::System.Windows.Forms.CheckBox sourceCheckBox;
        private global::System.Windows.Forms.ComboBox sourceCombo;
        private global::System.Windows.Forms.Label userNameLabel;
        private global::System.Windows.Forms.Label passwordLabel;
        private global::System.Windows.Forms.Label serverLabel;
        private global::System.Windows.Forms.TextBox ServerBox;
        private global::System.Windows.Forms.Label portLabel;
        private global::System.Windows.Forms.TextBox PortBox;
        private global::System.Windows.Forms.Label mailboxLabel;
        private global::System.Windows.Forms.CheckBox mailboxCheckBox;
        private global::System.Windows.Forms.CheckBox GmailCheckBox;
        private global::System.Windows.Forms.CheckBox MapToDefaultFoldersCheck;
        private global::System.Windows.Forms.LinkLabel firstLink;
        private global::System.Windows.Forms.LinkLabel secondLink;
        private global::System.Windows.Forms.LinkLabel thirdLink;
        private global::System.Windows.Forms.Button helpButton;
        private global::System.Windows.Forms.Button manualButton;
        private global::System.Windows.Forms.Button btnBrowseFolder;
        private global::System.Windows.Forms.Button btnBrowseFile;
        private global::System.Windows.Forms.ComboBox cbxSourceLocation;
        private global::System.Windows.Forms.Button clearSourceButton;
        private global::System.Windows.Forms.CheckBox chkConvertSubfolders;
        private global::System.Windows.Forms.RadioButton rbtnIndFile;
        private global::System.Windows.Forms.Label loadingIndicator;
        private global::System.Windows.Forms.Label lblDataStatus;
        private global::System.Windows.Forms.Button btnCancelStep1;
        private global::System.Windows.Forms.TreeView lstMB2Sel;
        private global::System.Windows.Forms.Label folderLabel;
        private global::System.Windows.Forms.TextBox FolderNameBox;
        private new global::System.Windows.Forms.Button CancelButton;
        private global::System.Windows.Forms.Label lblPSTPath;
        private global::System.Windows.Forms.TextBox txtPSTPath;
        private global::System.Windows.Forms.Button storeBrowseButton;
        private global::System.Windows.Forms.Label secondaryLabel;
        private global::System.Windows.Forms.ComboBox accountSelector;
        private global::System.Windows.Forms.CheckBox chkNameFormat;
        private global::System.Windows.Forms.CheckBox cbIgnoreDirHierarchy;
        private global::System.Windows.Forms.CheckBox useDefaultCheck;
        private global::System.Windows.Forms.Label lblDateTo;
        private global::System.Windows.Forms.CheckBox extraFilterCheck;
        private global::System.Windows.Forms.TextBox extraFilterBox;
        private global::System.Windows.Forms.CheckBox otherFilterCheck;
        private global::System.Windows.Forms.TextBox otherFilterBox;
        private global::System.Windows.Forms.Label lblFolderFilter;
        private global::System.Windows.Forms.TextBox txtFolderFilter;
        private global::System.Windows.Forms.CheckBox useCustomCheck;
        private global::System.Windows.Forms.TextBox customPathBox;
        private global::System.Windows.Forms.Panel pl_DestPath;
        private global::System.Windows.Forms.Label lblPstPath;
        private global::System.Windows.Forms.Label lblInfo;
        private global::System.Windows.Forms.Label lblSplitPSTValue;
        private global::System.Windows.Forms.Button btnSelectOutputPath;
        private global::System.Windows.Forms.CheckBox chkExisting;
        private global::System.Windows.Forms.RadioButton rdoContentIndexSubfolder;
        private global::System.Windows.Forms.Button btnMoreOptions;
        private global::System.Windows.Forms.Label resultsHeaderLabel;
        private global::System.Windows.Forms.DataGridView resultsGrid;
        private global::System.Windows.Forms.Button importButton;
        private global::System.Windows.Forms.Button startCheckButton;
        private global::System.Windows.Forms.Button resetButton;
        private global::System.Windows.Forms.ContextMenuStrip accountsMenu;
        private global::System.Windows.Forms.ToolStripMenuItem PleasewaitToolStripMenuItem;
        private global::System.Windows.Forms.ToolStripButton tbtnCopyOutput;
        private global::System.Windows.Forms.SaveFileDialog saveDialog;
        private global::System.Windows.Forms.FolderBrowserDialog folderDialog;
        private global::System.ComponentModel.BackgroundWorker connectWorker;
        private global::System.ComponentModel.BackgroundWorker folderLoadWorker;

        private void InitializeComponent() {
            this.mainTabs = new global::System.Windows.Forms.TabControl();
            this.optionPage = new global::System.Windows.Forms.TabPage();
            this.sourcePage = new global::System.Windows.Forms.TabPage();
            this.foldersPage = new global::System.Windows.Forms.TabPage();
            this.outputPage = new global::System.Windows.Forms.TabPage();
            this.resultsTab = new global::System.Windows.Forms.TabPage();
            this.OwnerPanel = new global::System.Windows.Forms.Panel();
            this.ConvertButton = new global::System.Windows.Forms.Button();
            this.btnStop = new global::System.Windows.Forms.Button();
            this.btnBack = new global::System.Windows.Forms.Button();
            this.statusLabel = new global::System.Windows.Forms.Label();
            this.detailLabel = new global::System.Windows.Forms.Label();
            this.progressBar = new global::System.Windows.Forms.ProgressBar();
            this.optionCombo = new global::System.Windows.Forms.ComboBox();
            this.optionCheckBox = new global::System.Windows.Forms.CheckBox();
            this.typeLabel = new global::System.Windows.Forms.Label();
            this.typeCombo = new global::System.Windows.Forms.ComboBox();
            this.sourceLabel = new global::System.Windows.Forms.Label();
            this.sourceCheckBox = new global::System.Windows.Forms.CheckBox();
            this.sourceCombo = new global::System.Windows.Forms.ComboBox();
            this.userNameLabel = new global::System.Windows.Forms.Label();
            this.UserNameBox = new global::System.Windows.Forms.TextBox();
            this.passwordLabel = new global::System.Windows.Forms.Label();
            this.PasswordBox = new global::System.Windows.Forms.TextBox();
            this.serverLabel = new global::System.Windows.Forms.Label();
            this.ServerBox = new global::System.Windows.Forms.TextBox();
            this.portLabel = new global::System.Windows.Forms.Label();
            this.PortBox = new global::System.Windows.Forms.TextBox();
            this.mailboxLabel = new global::System.Windows.Forms.Label();
            this.mailboxCheckBox = new global::System.Windows.Forms.CheckBox();
            this.GmailCheckBox = new global::System.Windows.Forms.CheckBox();
            this.MapToDefaultFoldersCheck = new global::System.Windows.Forms.CheckBox();
            this.firstLink = new global::System.Windows.Forms.LinkLabel();
            this.secondLink = new global::System.Windows.Forms.LinkLabel();
            this.thirdLink = new global::System.Windows.Forms.LinkLabel();
            this.helpButton = new global::System.Windows.Forms.Button();
            this.manualButton = new global::System.Windows.Forms.Button();
            this.folderPathBox = new global::System.Windows.Forms.TextBox();
            this.btnBrowseFolder = new global::System.Windows.Forms.Button();
            this.btnBrowseFile = new global::System.Windows.Forms.Button();
            this.cbxSourceLocation = new global::System.Windows.Forms.ComboBox();
            this.clearSourceButton = new global::System.Windows.Forms.Button();
            this.chkConvertSubfolders = new global::System.Windows.Forms.CheckBox();
            this.rbtnIndFile = new global::System.Windows.Forms.RadioButton();
            this.sourceGroupBox = new global::System.Windows.Forms.GroupBox();
            this.folderTree = new global::System.Windows.Forms.TreeView();
            this.loadingIndicator = new global::System.Windows.Forms.Label();
            this.lblDataStatus = new global::System.Windows.Forms.Label();
            this.btnCancelStep1 = new global::System.Windows.Forms.Button();
            this.loadingFolderLabel = new global::System.Windows.Forms.Label();
            this.lstMB2Sel = new global::System.Windows.Forms.TreeView();
            this.folderLabel = new global::System.Windows.Forms.Label();
            this.FolderNameBox = new global::System.Windows.Forms.TextBox();
            this.CancelButton = new global::System.Windows.Forms.Button();
            this.lblPSTPath = new global::System.Windows.Forms.Label();
            this.txtPSTPath = new global::System.Windows.Forms.TextBox();
            this.storeBrowseButton = new global::System.Windows.Forms.Button();
            this.secondaryLabel = new global::System.Windows.Forms.Label();
            this.accountSelector = new global::System.Windows.Forms.ComboBox();
            this.chkNameFormat = new global::System.Windows.Forms.CheckBox();
            this.cbIgnoreDirHierarchy = new global::System.Windows.Forms.CheckBox();
            this.useDefaultCheck = new global::System.Windows.Forms.CheckBox();
            this.dateCheck = new global::System.Windows.Forms.CheckBox();
            this.fromDatePicker = new global::System.Windows.Forms.DateTimePicker();
            this.lblDateTo = new global::System.Windows.Forms.Label();
            this.toDatePicker = new global::System.Windows.Forms.DateTimePicker();
            this.nameCheck = new global::System.Windows.Forms.CheckBox();
            this.nameFilter = new global::System.Windows.Forms.TextBox();
            this.toCheck = new global::System.Windows.Forms.CheckBox();
            this.toFilter = new global::System.Windows.Forms.TextBox();
            this.subjectCheck = new global::System.Windows.Forms.CheckBox();
            this.subjectFilter = new global::System.Windows.Forms.TextBox();
            this.extraFilterCheck = new global::System.Windows.Forms.CheckBox();
            this.extraFilterBox = new global::System.Windows.Forms.TextBox();
            this.otherFilterCheck = new global::System.Windows.Forms.CheckBox();
            this.otherFilterBox = new global::System.Windows.Forms.TextBox();
            this.lblFolderFilter = new global::System.Windows.Forms.Label();
            this.txtFolderFilter = new global::System.Windows.Forms.TextBox();
            this.useCustomCheck = new global::System.Windows.Forms.CheckBox();
            this.customPathBox = new global::System.Windows.Forms.TextBox();
            this.pl_DestPath = new global::System.Windows.Forms.Panel();
            this.lblPstPath = new global::System.Windows.Forms.Label();
            this.lblInfo = new global::System.Windows.Forms.Label();
            this.lblSplitPSTValue = new global::System.Windows.Forms.Label();
            this.btnSelectOutputPath = new global::System.Windows.Forms.Button();
            this.chkExisting = new global::System.Windows.Forms.CheckBox();
            this.rdoContentIndexSubfolder = new global::System.Windows.Forms.RadioButton();
            this.btnMoreOptions = new global::System.Windows.Forms.Button();
            this.resultsHeaderLabel = new global::System.Windows.Forms.Label();
            this.resultsGrid = new global::System.Windows.Forms.DataGridView();
            this.importButton = new global::System.Windows.Forms.Button();
            this.startCheckButton = new global::System.Windows.Forms.Button();
            this.resetButton = new global::System.Windows.Forms.Button();
            this.accountsMenu = new global::System.Windows.Forms.ContextMenuStrip();
            this.PleasewaitToolStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
            this.tbtnCopyOutput = new global::System.Windows.Forms.ToolStripButton();
            this.saveDialog = new global::System.Windows.Forms.SaveFileDialog();
            this.folderDialog = new global::System.Windows.Forms.FolderBrowserDialog();
            this.sourceFileDialog = new global::System.Windows.Forms.OpenFileDialog();
            this.connectWorker = new global::System.ComponentModel.BackgroundWorker();
            this.folderLoadWorker = new global::System.ComponentModel.BackgroundWorker();
            // 
            // option page: the output and the inputs it needs
            // 
            this.optionCombo.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.optionCombo.Location = new global::System.Drawing.Point(12, 12);
            this.optionCombo.Size = new global::System.Drawing.Size(480, 21);
            this.optionCombo.Items.AddRange(new object[] {
            "Store file (.pst-style zip) (0)", "Messages as .eml files (1)", "Messages as .eml files (2)", "Messages as .eml files (3)",
            "Messages through a template (4)", "Messages as .eml files (5)", "Messages, contacts and calendars as CSV (6)",
            "Messages, contacts and calendars as CSV (7)", "Messages as .eml files (8)", "Attachments only (9)",
            "Messages as .eml files (10)", "Messages as .eml files (11)", "Messages as .eml files (12)", "Contacts as CSV (13)",
            "Messages as .eml files (14)", "IMAP upload (15)", "IMAP upload (16)", "Messages as .eml files (17)",
            "Messages as .eml files (18)", "Messages as .eml files (19)", "Messages as .eml files (20)", "Messages as .eml files (21)",
            "Messages as .eml files (22)", "Store file to .eml files (23)", "Messages as .eml files (24)", "Messages as .eml files (25)",
            "Thunderbird profile mbox (26)", "Thunderbird local folders mbox (27)", "Messages as .eml files (28)",
            "Messages as .eml files (29)", "Office 365 (30)", "Office 365 sign-in (31)", "Exchange server (32)",
            "Exchange server with mailbox mapping (33)", "IMAP upload (34)", "IMAP upload (35)", "IMAP upload (36)",
            "IMAP server, host and port (37)"});
            this.optionCombo.SelectedIndexChanged += new global::System.EventHandler(this.ShowOptionInputs);
            this.optionCheckBox.Location = new global::System.Drawing.Point(12, 44);
            this.optionCheckBox.Size = new global::System.Drawing.Size(480, 20);
            this.typeLabel.Location = new global::System.Drawing.Point(12, 74);
            this.typeLabel.Size = new global::System.Drawing.Size(120, 20);
            this.typeLabel.Text = "Contact layout";
            this.typeCombo.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.typeCombo.Location = new global::System.Drawing.Point(140, 72);
            this.typeCombo.Size = new global::System.Drawing.Size(240, 21);
            this.typeCombo.Items.AddRange(new object[] { "Windows Live Mail CSV", "Windows Live Hotmail CSV", "Mac CSV", "Outlook CSV" });
            this.typeCombo.SelectedIndexChanged += new global::System.EventHandler(this.OnTargetFormatChanged);
            this.sourceLabel.Location = new global::System.Drawing.Point(12, 102);
            this.sourceLabel.Size = new global::System.Drawing.Size(120, 20);
            this.sourceLabel.Text = "Folder names";
            this.sourceCheckBox.Location = new global::System.Drawing.Point(140, 100);
            this.sourceCheckBox.Size = new global::System.Drawing.Size(20, 20);
            this.sourceCombo.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.sourceCombo.Location = new global::System.Drawing.Point(170, 100);
            this.sourceCombo.Size = new global::System.Drawing.Size(210, 21);
            this.sourceCombo.Items.AddRange(new object[] { "Folder names 1", "Folder names 2", "Folder names 3", "Folder names 4",
            "Folder names 5", "Folder names 6", "Folder names 7", "Folder names 8" });
            this.MapToDefaultFoldersCheck.Location = new global::System.Drawing.Point(400, 100);
            this.MapToDefaultFoldersCheck.Size = new global::System.Drawing.Size(300, 20);
            this.MapToDefaultFoldersCheck.Text = "Map to the mailbox's default folders";
            this.userNameLabel.Location = new global::System.Drawing.Point(12, 132);
            this.userNameLabel.Size = new global::System.Drawing.Size(120, 20);
            this.UserNameBox.Location = new global::System.Drawing.Point(140, 130);
            this.UserNameBox.Size = new global::System.Drawing.Size(240, 20);
            this.passwordLabel.Location = new global::System.Drawing.Point(12, 160);
            this.passwordLabel.Size = new global::System.Drawing.Size(120, 20);
            this.passwordLabel.Text = "Password";
            this.PasswordBox.Location = new global::System.Drawing.Point(140, 158);
            this.PasswordBox.Size = new global::System.Drawing.Size(240, 20);
            this.PasswordBox.UseSystemPasswordChar = true;
            this.serverLabel.Location = new global::System.Drawing.Point(12, 188);
            this.serverLabel.Size = new global::System.Drawing.Size(120, 20);
            this.ServerBox.Location = new global::System.Drawing.Point(140, 186);
            this.ServerBox.Size = new global::System.Drawing.Size(240, 20);
            this.portLabel.Location = new global::System.Drawing.Point(12, 216);
            this.portLabel.Size = new global::System.Drawing.Size(120, 20);
            this.portLabel.Text = "Port";
            this.PortBox.Location = new global::System.Drawing.Point(140, 214);
            this.PortBox.Size = new global::System.Drawing.Size(80, 20);
            this.mailboxLabel.Location = new global::System.Drawing.Point(12, 244);
            this.mailboxLabel.Size = new global::System.Drawing.Size(120, 20);
            this.mailboxCheckBox.Location = new global::System.Drawing.Point(140, 244);
            this.mailboxCheckBox.Size = new global::System.Drawing.Size(240, 20);
            this.mailboxCheckBox.Text = "List the mailboxes";
            this.mailboxCheckBox.CheckedChanged += new global::System.EventHandler(this.OnMailboxCheckChanged);
            this.GmailCheckBox.Location = new global::System.Drawing.Point(12, 272);
            this.GmailCheckBox.Size = new global::System.Drawing.Size(368, 20);
            this.GmailCheckBox.Text = "Use the other IMAP client";
            this.firstLink.Location = new global::System.Drawing.Point(12, 320);
            this.firstLink.Size = new global::System.Drawing.Size(200, 20);
            this.firstLink.Text = "Web site";
            this.firstLink.LinkClicked += new global::System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OpenFirstWebLink);
            this.secondLink.Location = new global::System.Drawing.Point(12, 344);
            this.secondLink.Size = new global::System.Drawing.Size(200, 20);
            this.secondLink.Text = "Support";
            this.secondLink.LinkClicked += new global::System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OpenSecondWebLink);
            this.thirdLink.Location = new global::System.Drawing.Point(12, 368);
            this.thirdLink.Size = new global::System.Drawing.Size(200, 20);
            this.thirdLink.Text = "More converters";
            this.thirdLink.LinkClicked += new global::System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OpenThirdWebLink);
            this.helpButton.Location = new global::System.Drawing.Point(400, 320);
            this.helpButton.Size = new global::System.Drawing.Size(120, 24);
            this.helpButton.Text = "Help";
            this.helpButton.Click += new global::System.EventHandler(this.OpenHelpLink);
            this.manualButton.Location = new global::System.Drawing.Point(400, 352);
            this.manualButton.Size = new global::System.Drawing.Size(120, 24);
            this.manualButton.Text = "Manual";
            this.manualButton.Click += new global::System.EventHandler(this.OpenManualAndWait);
            this.optionPage.Text = "Option";
            this.optionPage.Controls.AddRange(new global::System.Windows.Forms.Control[] {
            this.optionCombo, this.optionCheckBox, this.typeLabel, this.typeCombo, this.sourceLabel, this.sourceCheckBox,
            this.sourceCombo, this.MapToDefaultFoldersCheck, this.userNameLabel, this.UserNameBox, this.passwordLabel,
            this.PasswordBox, this.serverLabel, this.ServerBox, this.portLabel, this.PortBox, this.mailboxLabel,
            this.mailboxCheckBox, this.GmailCheckBox, this.firstLink, this.secondLink, this.thirdLink, this.helpButton,
            this.manualButton});
            // 
            // source page
            // 
            this.folderPathBox.Location = new global::System.Drawing.Point(12, 12);
            this.folderPathBox.Size = new global::System.Drawing.Size(500, 20);
            this.btnBrowseFolder.Location = new global::System.Drawing.Point(520, 10);
            this.btnBrowseFolder.Size = new global::System.Drawing.Size(90, 24);
            this.btnBrowseFolder.Text = "Folder...";
            this.btnBrowseFolder.Click += new global::System.EventHandler(this.BrowseSourceDirectory);
            this.btnBrowseFile.Location = new global::System.Drawing.Point(616, 10);
            this.btnBrowseFile.Size = new global::System.Drawing.Size(90, 24);
            this.btnBrowseFile.Text = "Files...";
            this.btnBrowseFile.Click += new global::System.EventHandler(this.BrowseSourceFiles);
            this.cbxSourceLocation.Location = new global::System.Drawing.Point(12, 44);
            this.cbxSourceLocation.Size = new global::System.Drawing.Size(500, 21);
            this.cbxSourceLocation.TextChanged += new global::System.EventHandler(this.OnSourceSelected);
            this.clearSourceButton.Location = new global::System.Drawing.Point(520, 42);
            this.clearSourceButton.Size = new global::System.Drawing.Size(90, 24);
            this.clearSourceButton.Text = "Clear";
            this.clearSourceButton.Click += new global::System.EventHandler(this.OnSourceCleared);
            this.chkConvertSubfolders.Location = new global::System.Drawing.Point(12, 76);
            this.chkConvertSubfolders.Size = new global::System.Drawing.Size(300, 20);
            this.chkConvertSubfolders.Text = "Use the chosen files as they are";
            this.rbtnIndFile.Location = new global::System.Drawing.Point(12, 100);
            this.rbtnIndFile.Size = new global::System.Drawing.Size(300, 20);
            this.rbtnIndFile.Text = "Open only the first folder level";
            this.sourceFileDialog.Multiselect = true;
            this.sourcePage.Text = "Source";
            this.sourcePage.Controls.AddRange(new global::System.Windows.Forms.Control[] {
            this.folderPathBox, this.btnBrowseFolder, this.btnBrowseFile, this.cbxSourceLocation, this.clearSourceButton,
            this.chkConvertSubfolders, this.rbtnIndFile});
            // 
            // folders page
            // 
            this.folderTree.CheckBoxes = true;
            this.folderTree.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this.folderTree.DrawMode = global::System.Windows.Forms.TreeViewDrawMode.OwnerDrawText;
            this.folderTree.AfterSelect += new global::System.Windows.Forms.TreeViewEventHandler(this.OnTreeNodeSelected);
            this.folderTree.DrawNode += new global::System.Windows.Forms.DrawTreeNodeEventHandler(this.OnDrawTreeNode);
            this.sourceGroupBox.Location = new global::System.Drawing.Point(8, 8);
            this.sourceGroupBox.Size = new global::System.Drawing.Size(720, 340);
            this.sourceGroupBox.Text = "Folders";
            this.sourceGroupBox.Controls.Add(this.folderTree);
            this.loadingIndicator.Location = new global::System.Drawing.Point(12, 356);
            this.loadingIndicator.Size = new global::System.Drawing.Size(200, 20);
            this.loadingIndicator.Text = "Loading...";
            this.lblDataStatus.Location = new global::System.Drawing.Point(220, 356);
            this.lblDataStatus.Size = new global::System.Drawing.Size(200, 20);
            this.btnCancelStep1.Location = new global::System.Drawing.Point(620, 354);
            this.btnCancelStep1.Size = new global::System.Drawing.Size(90, 24);
            this.btnCancelStep1.Text = "Cancel";
            this.btnCancelStep1.Visible = false;
            this.loadingFolderLabel.Location = new global::System.Drawing.Point(12, 380);
            this.loadingFolderLabel.Size = new global::System.Drawing.Size(700, 20);
            this.lstMB2Sel.Visible = false;
            this.foldersPage.Text = "Folders";
            this.foldersPage.Controls.AddRange(new global::System.Windows.Forms.Control[] {
            this.sourceGroupBox, this.loadingIndicator, this.lblDataStatus, this.btnCancelStep1, this.loadingFolderLabel, this.lstMB2Sel});
            // 
            // output page
            // 
            this.folderLabel.Location = new global::System.Drawing.Point(12, 14);
            this.folderLabel.Size = new global::System.Drawing.Size(120, 20);
            this.folderLabel.Text = "Output";
            this.FolderNameBox.Location = new global::System.Drawing.Point(140, 12);
            this.FolderNameBox.Size = new global::System.Drawing.Size(470, 20);
            this.CancelButton.Location = new global::System.Drawing.Point(616, 10);
            this.CancelButton.Size = new global::System.Drawing.Size(90, 24);
            this.CancelButton.Text = "Browse...";
            this.CancelButton.Click += new global::System.EventHandler(this.OnBrowseClick);
            this.lblPSTPath.Location = new global::System.Drawing.Point(12, 44);
            this.lblPSTPath.Size = new global::System.Drawing.Size(120, 20);
            this.lblPSTPath.Text = "Store file";
            this.txtPSTPath.Location = new global::System.Drawing.Point(140, 42);
            this.txtPSTPath.Size = new global::System.Drawing.Size(470, 20);
            this.storeBrowseButton.Location = new global::System.Drawing.Point(616, 40);
            this.storeBrowseButton.Size = new global::System.Drawing.Size(90, 24);
            this.storeBrowseButton.Text = "Browse...";
            this.storeBrowseButton.Click += new global::System.EventHandler(this.OnBrowseStoreClick);
            this.secondaryLabel.Location = new global::System.Drawing.Point(12, 74);
            this.secondaryLabel.Size = new global::System.Drawing.Size(120, 20);
            this.secondaryLabel.Text = "File names";
            this.accountSelector.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.accountSelector.Location = new global::System.Drawing.Point(140, 72);
            this.accountSelector.Size = new global::System.Drawing.Size(300, 21);
            this.accountSelector.Items.AddRange(new object[] {
            "Source file name", "Subject DD-MM-YYYY", "From Subject YYYY-MM-DD", "From Subject DD-MM-YYYY",
            "DD-MM-YYYY From Subject", "YYYY-MM-DD hh mm ss From Subject", "YYYY-MM-DD-hhmm", "From YYYY-MM-DD-hhmm",
            "MM-DD-YYYY Subject From", "YYYY-MM-DD From Subject", "To Subject DD-MM-YYYY", "Message number"});
            this.accountSelector.SelectedIndexChanged += new global::System.EventHandler(this.OnNameFormatChanged);
            this.chkNameFormat.Checked = true;
            this.chkNameFormat.Location = new global::System.Drawing.Point(450, 74);
            this.chkNameFormat.Size = new global::System.Drawing.Size(200, 20);
            this.chkNameFormat.Text = "Choose the file names";
            this.chkNameFormat.CheckedChanged += new global::System.EventHandler(this.OnNameFormatToggled);
            this.cbIgnoreDirHierarchy.Location = new global::System.Drawing.Point(450, 104);
            this.cbIgnoreDirHierarchy.Size = new global::System.Drawing.Size(250, 20);
            this.cbIgnoreDirHierarchy.Text = "Ignore the folder hierarchy";
            this.useDefaultCheck.Location = new global::System.Drawing.Point(12, 104);
            this.useDefaultCheck.Size = new global::System.Drawing.Size(300, 20);
            this.useDefaultCheck.Text = "Filters";
            this.useDefaultCheck.CheckedChanged += new global::System.EventHandler(this.OnFiltersToggled);
            this.dateCheck.Location = new global::System.Drawing.Point(12, 132);
            this.dateCheck.Size = new global::System.Drawing.Size(120, 20);
            this.dateCheck.Text = "Date from";
            this.fromDatePicker.Location = new global::System.Drawing.Point(140, 130);
            this.fromDatePicker.Size = new global::System.Drawing.Size(140, 20);
            this.lblDateTo.Location = new global::System.Drawing.Point(290, 132);
            this.lblDateTo.Size = new global::System.Drawing.Size(30, 20);
            this.lblDateTo.Text = "to";
            this.toDatePicker.Location = new global::System.Drawing.Point(320, 130);
            this.toDatePicker.Size = new global::System.Drawing.Size(140, 20);
            this.nameCheck.Location = new global::System.Drawing.Point(12, 160);
            this.nameCheck.Size = new global::System.Drawing.Size(120, 20);
            this.nameCheck.Text = "From";
            this.nameFilter.Location = new global::System.Drawing.Point(140, 158);
            this.nameFilter.Size = new global::System.Drawing.Size(300, 20);
            this.toCheck.Location = new global::System.Drawing.Point(12, 188);
            this.toCheck.Size = new global::System.Drawing.Size(120, 20);
            this.toCheck.Text = "To";
            this.toFilter.Location = new global::System.Drawing.Point(140, 186);
            this.toFilter.Size = new global::System.Drawing.Size(300, 20);
            this.subjectCheck.Location = new global::System.Drawing.Point(12, 216);
            this.subjectCheck.Size = new global::System.Drawing.Size(120, 20);
            this.subjectCheck.Text = "Subject";
            this.subjectFilter.Location = new global::System.Drawing.Point(140, 214);
            this.subjectFilter.Size = new global::System.Drawing.Size(300, 20);
            this.extraFilterCheck.Location = new global::System.Drawing.Point(12, 244);
            this.extraFilterCheck.Size = new global::System.Drawing.Size(120, 20);
            this.extraFilterCheck.Text = "Body";
            this.extraFilterBox.Location = new global::System.Drawing.Point(140, 242);
            this.extraFilterBox.Size = new global::System.Drawing.Size(300, 20);
            this.otherFilterCheck.Location = new global::System.Drawing.Point(12, 272);
            this.otherFilterCheck.Size = new global::System.Drawing.Size(120, 20);
            this.otherFilterCheck.Text = "Attachment";
            this.otherFilterBox.Location = new global::System.Drawing.Point(140, 270);
            this.otherFilterBox.Size = new global::System.Drawing.Size(300, 20);
            this.lblFolderFilter.Location = new global::System.Drawing.Point(12, 300);
            this.lblFolderFilter.Size = new global::System.Drawing.Size(120, 20);
            this.lblFolderFilter.Text = "Folder";
            this.txtFolderFilter.Location = new global::System.Drawing.Point(140, 298);
            this.txtFolderFilter.Size = new global::System.Drawing.Size(300, 20);
            foreach (global::System.Windows.Forms.Control filter in new global::System.Windows.Forms.Control[] {
                this.dateCheck, this.fromDatePicker, this.lblDateTo, this.toDatePicker, this.nameCheck, this.nameFilter,
                this.toCheck, this.toFilter, this.subjectCheck, this.subjectFilter, this.extraFilterCheck, this.extraFilterBox,
                this.otherFilterCheck, this.otherFilterBox, this.lblFolderFilter, this.txtFolderFilter})
                filter.Visible = false;
            this.useCustomCheck.Location = new global::System.Drawing.Point(12, 328);
            this.useCustomCheck.Size = new global::System.Drawing.Size(120, 20);
            this.useCustomCheck.Text = "Own name";
            this.useCustomCheck.CheckedChanged += new global::System.EventHandler(this.OnOutputPathChanged);
            this.customPathBox.Location = new global::System.Drawing.Point(140, 326);
            this.customPathBox.Size = new global::System.Drawing.Size(300, 20);
            this.lblPstPath.Location = new global::System.Drawing.Point(0, 0);
            this.lblPstPath.Size = new global::System.Drawing.Size(250, 20);
            this.lblInfo.Location = new global::System.Drawing.Point(0, 22);
            this.lblInfo.Size = new global::System.Drawing.Size(250, 20);
            this.lblSplitPSTValue.Location = new global::System.Drawing.Point(0, 44);
            this.lblSplitPSTValue.Size = new global::System.Drawing.Size(250, 20);
            this.btnSelectOutputPath.Location = new global::System.Drawing.Point(0, 66);
            this.btnSelectOutputPath.Size = new global::System.Drawing.Size(90, 24);
            this.btnSelectOutputPath.Text = "Select...";
            this.chkExisting.Location = new global::System.Drawing.Point(0, 96);
            this.chkExisting.Size = new global::System.Drawing.Size(250, 20);
            this.chkExisting.Text = "Keep existing items";
            this.rdoContentIndexSubfolder.Location = new global::System.Drawing.Point(0, 120);
            this.rdoContentIndexSubfolder.Size = new global::System.Drawing.Size(250, 20);
            this.rdoContentIndexSubfolder.Text = "Into a sub-folder";
            this.btnMoreOptions.Location = new global::System.Drawing.Point(0, 144);
            this.btnMoreOptions.Size = new global::System.Drawing.Size(90, 24);
            this.btnMoreOptions.Text = "More...";
            this.pl_DestPath.Location = new global::System.Drawing.Point(460, 130);
            this.pl_DestPath.Size = new global::System.Drawing.Size(260, 180);
            this.pl_DestPath.Visible = false;
            this.pl_DestPath.Controls.AddRange(new global::System.Windows.Forms.Control[] {
            this.lblPstPath, this.lblInfo, this.lblSplitPSTValue, this.btnSelectOutputPath, this.chkExisting,
            this.rdoContentIndexSubfolder, this.btnMoreOptions});
            this.outputPage.Text = Codec.StringDecoder.DecodeString(2760);
            this.outputPage.Controls.AddRange(new global::System.Windows.Forms.Control[] {
            this.folderLabel, this.FolderNameBox, this.CancelButton, this.lblPSTPath, this.txtPSTPath, this.storeBrowseButton,
            this.secondaryLabel, this.accountSelector, this.chkNameFormat, this.cbIgnoreDirHierarchy, this.useDefaultCheck,
            this.dateCheck, this.fromDatePicker, this.lblDateTo, this.toDatePicker, this.nameCheck, this.nameFilter,
            this.toCheck, this.toFilter, this.subjectCheck, this.subjectFilter, this.extraFilterCheck, this.extraFilterBox,
            this.otherFilterCheck, this.otherFilterBox, this.lblFolderFilter, this.txtFolderFilter, this.useCustomCheck,
            this.customPathBox, this.pl_DestPath});
            // 
            // results tab: the mailbox of each source account
            // 
            this.resultsHeaderLabel.Location = new global::System.Drawing.Point(12, 8);
            this.resultsHeaderLabel.Size = new global::System.Drawing.Size(700, 20);
            this.resultsGrid.AllowUserToAddRows = false;
            this.resultsGrid.ReadOnly = true;
            this.resultsGrid.Location = new global::System.Drawing.Point(12, 32);
            this.resultsGrid.Size = new global::System.Drawing.Size(700, 300);
            this.resultsGrid.Columns.Add("sourceColumn", "Source account");
            this.resultsGrid.Columns.Add("targetColumn", "Target mailbox");
            this.resultsGrid.Columns.Add("changeColumn", "Change");
            this.resultsGrid.Columns[0].Width = 220;
            this.resultsGrid.Columns[1].Width = 320;
            this.resultsGrid.CellClick += new global::System.Windows.Forms.DataGridViewCellEventHandler(this.OnGridCellClick);
            this.importButton.Location = new global::System.Drawing.Point(12, 340);
            this.importButton.Size = new global::System.Drawing.Size(90, 24);
            this.importButton.Text = "Import";
            this.importButton.Click += new global::System.EventHandler(this.OnImportClick);
            this.startCheckButton.Location = new global::System.Drawing.Point(110, 340);
            this.startCheckButton.Size = new global::System.Drawing.Size(90, 24);
            this.startCheckButton.Text = "Check";
            this.startCheckButton.Click += new global::System.EventHandler(this.OnStartClick);
            this.resetButton.Location = new global::System.Drawing.Point(208, 340);
            this.resetButton.Size = new global::System.Drawing.Size(90, 24);
            this.resetButton.Text = "Reset";
            this.resetButton.Click += new global::System.EventHandler(this.OnResetClick);
            this.resultsTab.Text = "Mailboxes";
            this.resultsTab.Controls.AddRange(new global::System.Windows.Forms.Control[] {
            this.resultsHeaderLabel, this.resultsGrid, this.importButton, this.startCheckButton, this.resetButton});
            this.PleasewaitToolStripMenuItem.Text = "Please wait";
            this.tbtnCopyOutput.Text = "Copy output";
            // 
            // the wizard's pages and its bottom panel
            // 
            this.mainTabs.Location = new global::System.Drawing.Point(8, 8);
            this.mainTabs.Size = new global::System.Drawing.Size(744, 430);
            this.mainTabs.Controls.Add(this.optionPage);
            this.mainTabs.Controls.Add(this.sourcePage);
            this.mainTabs.Controls.Add(this.foldersPage);
            this.mainTabs.Controls.Add(this.outputPage);
            this.mainTabs.Controls.Add(this.resultsTab);
            this.mainTabs.SelectedIndexChanged += new global::System.EventHandler(this.OnTabSelected);
            this.statusLabel.Location = new global::System.Drawing.Point(8, 4);
            this.statusLabel.Size = new global::System.Drawing.Size(520, 20);
            this.detailLabel.Location = new global::System.Drawing.Point(8, 26);
            this.detailLabel.Size = new global::System.Drawing.Size(520, 20);
            this.progressBar.Location = new global::System.Drawing.Point(8, 50);
            this.progressBar.Size = new global::System.Drawing.Size(520, 18);
            this.progressBar.Visible = false;
            this.btnBack.Location = new global::System.Drawing.Point(540, 46);
            this.btnBack.Size = new global::System.Drawing.Size(60, 26);
            this.btnBack.Text = "Back";
            this.btnBack.Visible = false;
            this.btnStop.Location = new global::System.Drawing.Point(540, 46);
            this.btnStop.Size = new global::System.Drawing.Size(60, 26);
            this.btnStop.Text = "Stop";
            this.btnStop.Click += new global::System.EventHandler(this.AskToStop);
            this.ConvertButton.Location = new global::System.Drawing.Point(610, 46);
            this.ConvertButton.Size = new global::System.Drawing.Size(130, 26);
            this.ConvertButton.Click += new global::System.EventHandler(this.HandleNextClick);
            this.OwnerPanel.Dock = global::System.Windows.Forms.DockStyle.Bottom;
            this.OwnerPanel.Size = new global::System.Drawing.Size(760, 80);
            this.OwnerPanel.Controls.AddRange(new global::System.Windows.Forms.Control[] {
            this.statusLabel, this.detailLabel, this.progressBar, this.btnBack, this.btnStop, this.ConvertButton});
            this.connectWorker.DoWork += new global::System.ComponentModel.DoWorkEventHandler(this.OnDoWork);
            this.folderLoadWorker.DoWork += new global::System.ComponentModel.DoWorkEventHandler(this.OnFillTreeWork);
            // 
            // MainWindow
            // 
            this.ClientSize = new global::System.Drawing.Size(760, 520);
            this.Controls.Add(this.mainTabs);
            this.Controls.Add(this.OwnerPanel);
            this.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.StartPosition = global::System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "WLM Converter";
            this.FormClosing += new global::System.Windows.Forms.FormClosingEventHandler(this.HandleFormClosing);
        }
    }
}
