using System.Runtime.CompilerServices;
using System.Threading;
using Aspose.Email.Clients.Exchange;

namespace WLMConverter
{
    public partial class MainWindow : System.Windows.Forms.Form
    {
        /// <summary>
        /// The state kept by the Exchange upload between its awaits (MoveNext is in
        /// MainWindow.ExchangeUpload.cs).
        /// </summary>
        private partial struct ConvertAsyncStateMachine
        {
            public MainWindow Owner;
            public AsyncVoidMethodBuilder Builder;
            public int State;
            public TaskAwaiter<int> awaiter;
            public string RootFolderName;
            public string SourceFolderName;
            public int ItemIndex;
            public string FolderName;
            public string PreviousMailbox;
            public bool ReplaceExisting;
            public int SourceLength;
            public string PreviousFolder;
            public int SameFolderCount;
            public int FileIndex;
            public string ParentFolder;
            public int LastSeparator;
            public string RelativeFolder;
            public bool IsCalendarFolder;
            public bool IsContactsFolder;
            public ExchangeFolderInfo TargetFolder;
            public string CompletionMessage;
            public string Destination;
            public string LogFilePath;

            void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine)
            {
                Builder.SetStateMachine(stateMachine);
            }
        }

        /// <summary>
        /// Starts the Exchange upload of the ticked folders into the mailbox's root folder.
        /// </summary>
        private void ConvertAsync()
        {
            ConvertAsyncStateMachine stateMachine = new ConvertAsyncStateMachine();
            stateMachine.Owner = this;
            stateMachine.Builder = AsyncVoidMethodBuilder.Create();
            stateMachine.State = -1;
            stateMachine.Builder.Start(ref stateMachine);
        }

        /// <summary>
        /// Runs the Exchange upload on its own thread, kept in WorkerThread like the other jobs,
        /// and puts the buttons back when it has ended.
        /// </summary>
        private void RunExchangeUpload()
        {
            WorkerThread = new Thread(() =>
            {
                ConvertAsync();
                hideLoading();
            });
            WorkerThread.Start();
        }
    }
}
