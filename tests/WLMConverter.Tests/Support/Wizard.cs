/*
 * Steps the real MainWindow through its pages the way a user would, with every action marshalled
 * to the UI thread through Ui. Next calls the window's private Next handler directly, and LoadTree
 * and Convert build on it. Tests therefore call LoadTree, Tick, Next and Convert in that order.
 * Loading and converting run on the window's own workers, which LoadTree and Convert wait out by
 * polling.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace WLMConverter.Tests
{
    /// <summary>Drives the real MainWindow through its wizard steps.</summary>
    public sealed class Wizard : IDisposable
    {
        public readonly MainWindow Window;

        public Wizard(int option)
        {
            // Clearing the collected texts here lets each test assert only on the boxes its own
            // window raised.
            Ui.ClearMessages();
            Window = Ui.Run(() =>
            {
                MainWindow window = new MainWindow();
                window.Show();
                return window;
            });
            // The option is picked first because it decides which inputs the later pages show.
            Ui.Run(() => Get<ComboBox>("optionCombo").SelectedIndex = option);
        }

        public T Get<T>(string name)
        {
            return Ui.Run(() => Ui.Get<T>(Window, name));
        }

        public void Do(Action<MainWindow> action)
        {
            Ui.Run(() => action(Window));
        }

        public void Next()
        {
            Ui.Run(() => Ui.Call(Window, "HandleNextClick", Window, EventArgs.Empty));
        }

        /// <summary>Steps 2 and 3: picks the source folder and waits for the tree.</summary>
        public void LoadTree(string source)
        {
            // The first Next leaves the option page; the second, with the path filled in, starts
            // the tree load in the background.
            Next();
            Do(w => Ui.Get<TextBox>(w, "folderPathBox").Text = source);
            Next();
            Ui.WaitFor(() => !Ui.Get<System.ComponentModel.BackgroundWorker>(Window, "folderLoadWorker").IsBusy);
        }

        /// <summary>Ticks the nodes whose folder path ends with one of the names.</summary>
        public void Tick(params string[] folders)
        {
            Do(w =>
            {
                foreach (TreeNode node in All(Ui.Get<TreeView>(w, "folderTree").Nodes))
                    if (node.Tag != null && folders.Any(f => node.Tag.ToString().TrimEnd('\\').EndsWith(f)))
                        node.Checked = true;
            });
        }

        private static IEnumerable<TreeNode> All(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                yield return node;
                foreach (TreeNode child in All(node.Nodes))
                    yield return child;
            }
        }

        /// <summary>Step 5: starts the job and waits until its thread has ended.</summary>
        public void Convert()
        {
            Next();
            Ui.WaitFor(() =>
            {
                Thread worker = Ui.Get<Thread>(Window, "WorkerThread");
                // Both the connect worker and the job thread must be idle; a job thread that was
                // never created counts as finished.
                return !Ui.Get<System.ComponentModel.BackgroundWorker>(Window, "connectWorker").IsBusy && (worker == null || !worker.IsAlive);
            });
        }

        public void Dispose()
        {
            // Disposed on the UI thread, which owns the window's handle.
            Ui.Run(() => Window.Dispose());
        }
    }
}
