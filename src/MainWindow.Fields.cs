/*
 * Declares the delegates that worker threads use to call back into the window, and the window
 * state that its partial files share. Each field is grouped by the wizard step or job that reads
 * it. In the folder conversion, ReadFolderStructure and ConvertFoldersToStore read the source
 * lists, strSourceDirectory and ProviderType, and set hasWarnings. The Exchange upload reads
 * targetRootFolderName and ImpersonatedUser when it has to find or create its target folder.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Aspose.Email.Clients.Exchange;
using Aspose.Email.PersonalInfo;

namespace WLMConverter
{
    // Delegates through which worker threads reach the window.
    public delegate void AddNodeHandler(TreeNode parentNode, string nodeText, int imageIndex, int selectedImageIndex);
    public delegate void ProgressHandler(int iProgressValue);
    public delegate void TotalHandler(int iProgressValue);
    public delegate void CountHandler(int iProgressValue);
    public delegate void DataHandler(string sImportedFile, bool bReset);
    public delegate void PathHandler(string sProgress);
    public delegate void LoadedHandler();
    public delegate void StartHandler();
    public delegate void ResetHandler();

    public partial class MainWindow : Form
    {
        // Wizard state.
        private int currentStep = 1;
        /// <summary>
        /// Picks what WriteMessage writes for each message. 4 gives HTML from a template, 6 or 7 a
        /// CSV row, 9 the attachments, and 13 nothing, since it counts contacts only. 26 or 27
        /// gives an mbox file per folder, and any other value gives .eml files.
        /// </summary>
        private int ProviderType;
        private string statusText = string.Empty;
        private string basePath = string.Empty;
        private int comboSelectedIndex;
        private int iTargetFormat;
        private bool limitedOptions = true;
        private bool forceFullList = true;
        private string licenseNote = string.Empty;
        private string templateFolderPath;
        private string errorDetail = string.Empty;
        /// <summary>
        /// Set to true whenever a folder or file fails during the folder conversion; the error is
        /// also written to the log.
        /// </summary>
        private bool hasWarnings = false;
        private bool pathFound;
        private string finalPath = string.Empty;
        private string targetPath = string.Empty;
        private string m_StorePathName = string.Empty;

        /// <summary>The stage of the localized folder names is the one picked in sourceCombo.</summary>
        private int stage => sourceCombo.SelectedIndex;

        // Sources collected on step 4.
        private string strSourceDirectory = string.Empty;
        private string sourceRoot = string.Empty;
        /// <summary>
        /// Indexed with the same index as srcFoldersList in ConvertFoldersToStore, so entry i pairs
        /// with folder i, and this list needs at least as many entries.
        /// </summary>
        private List<string> srcMboxFiles = new List<string>();
        /// <summary>
        /// The order of this list is the order of conversion. Progress reports a folder's position
        /// here plus one, so for a duplicate path it reports the position of the first copy.
        /// </summary>
        private List<string> srcFoldersList = new List<string>();
        private List<string> accountAddresses = new List<string>();
        private List<string> ListSelectedPath = new List<string>();
        private List<string> SelectedNSFFiles = new List<string>();

        // Folder tree loading.
        private TreeNode tnRoot;
        private bool cancelStep1;
        private bool IsChangeFolder;
        private bool IsMetaFileLoaded;
        private int FillCount;
        private string strSelectedNodeName = string.Empty;

        // Local conversion.
        private bool CreateSingleFile;
        /// <summary>
        /// Entry 3 labels the output in the message shown when the single-store conversion
        /// completes. With one store the output is a file, so "Output file" is shown.
        /// </summary>
        private string[] langTXT = { "", "Output folder", "", "Output file" };
        private string aliasesFolder = string.Empty;
        private string strWLM_UserID_Match = string.Empty;

        // IMAP upload.
        private string ServerHost = string.Empty;
        private int ServerPort;
        private string UserName;
        private string Password = string.Empty;
        private int ConnectionResult;
        private bool FolderCreated;
        private bool bEnableImapLog;
        private string cfDirName = string.Empty;
        private Chilkat.Imap chilkatImap;
        private Aspose.Email.Clients.Imap.ImapClient asposeImap;

        // Exchange upload.
        private ExchangeFolderInfo exchangeFolderInfo;
        /// <summary>
        /// Passed as the root folder name when ReadFolderStructure must find or create the Exchange
        /// target folder itself.
        /// </summary>
        private string targetRootFolderName = string.Empty;
        private Contact[] contacts = new Contact[0];
        private List<string> displayEntries = new List<string>();
        private bool MailboxesLoaded;
        /// <summary>
        /// Empty until set, and passed on unchanged to the Exchange folder lookup.
        /// </summary>
        private string ImpersonatedUser = string.Empty;
        private bool export2PstOnly;
        private bool initialStructureFound;
        private bool BlCalendar;
        private bool BlContacts;
        private string athPrecFolder = string.Empty;
        private string tgtPrecFolder = string.Empty;
        private string currentFolderPath = string.Empty;
        private string currentPrecFolder = string.Empty;
        private string relativeFolderPathSwap = string.Empty;
        private string strSourceDirectoryTop = string.Empty;
    }
}
