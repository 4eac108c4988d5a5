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
            public string ProfileName;
            public string ServerUrl;
            public int ItemIndex;
            public string FolderName;
            public string FolderPath;
            public bool ReplaceExisting;
            public int Total;
            public string CurrentItem;
            public int Processed;
            public int Skipped;
            public string Password;
            public int RetryCount;
            public string UserName;
            public bool IncludeSubfolders;
            public bool CreateMissing;
            public ExchangeFolderInfo TargetFolder;
            public string ExchangeUrl;
            public string DomainName;
            public string MailAddress;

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
