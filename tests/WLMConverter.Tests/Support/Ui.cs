/*
 * Hosts every window of the tests on one background STA thread running a message loop, and answers
 * message boxes from a second background thread. Run marshals a call onto the UI thread through a
 * hidden host form and waits for it, while Post does not wait. The watcher polls the open forms,
 * records each box's text once in a list guarded by a lock, and closes the box with OK, or with
 * Answer for Yes/No boxes. The reflection helpers reach private fields, properties and methods of
 * the window by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace WLMConverter.Tests
{
    /// <summary>
    /// Runs the windows on one UI thread and answers every message box that opens, on any
    /// thread, keeping its text in Messages.
    /// </summary>
    public static class Ui
    {
        /// <summary>
        /// Created on the UI thread with its handle already made, so Invoke on it runs the delegate
        /// on that thread.
        /// </summary>
        private static Form host;
        private static readonly List<string> messages = new List<string>();
        /// <summary>
        /// Used only by the watcher thread; it stops a box that is still closing from being
        /// recorded twice.
        /// </summary>
        private static readonly HashSet<Form> answered = new HashSet<Form>();

        /// <summary>The answer given to a Yes/No box; OK boxes are always closed with OK.</summary>
        public static DialogResult Answer = DialogResult.No;

        static Ui()
        {
            // The UI thread touches no static member of this class: it runs before the static
            // constructor has finished.
            ManualResetEvent ready = new ManualResetEvent(false);
            Form window = null;
            Thread ui = new Thread(() =>
            {
                window = new Form();
                // Reading Handle creates the window handle on this thread, which Invoke and
                // BeginInvoke need before they can marshal any call.
                IntPtr handle = window.Handle;
                // The pointer goes to a corner that no window covers, so a box that a job's thread
                // opens over the window sends no enter and leave events to both threads at once.
                Cursor.Position = System.Drawing.Point.Empty;
                ready.Set();
                // Run with no form keeps the loop going for the life of the process. Because it is
                // a background thread, it does not keep the test run from ending.
                Application.Run();
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            // Waiting here ensures host is set before any Run call can use it.
            ready.WaitOne();
            host = window;
            Thread watcher = new Thread(AnswerMessageBoxes) { IsBackground = true };
            watcher.Start();
        }

        public static T Run<T>(Func<T> action)
        {
            return (T)host.Invoke(action);
        }

        public static void Run(Action action)
        {
            host.Invoke(action);
        }

        /// <summary>Runs the action on the UI thread without waiting (for handlers that show boxes).</summary>
        public static void Post(Action action)
        {
            host.BeginInvoke(action);
        }

        public static string[] Messages
        {
            // Returns a copy, so callers can enumerate it while the watcher keeps adding texts.
            get { lock (messages) return messages.ToArray(); }
        }

        public static void ClearMessages()
        {
            lock (messages) messages.Clear();
        }

        public static void WaitFor(Func<bool> condition, int seconds = 60)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            // The condition is evaluated on the UI thread, so it may read controls. It is polled
            // every 100 ms and throws with the collected texts after the timeout, 60 seconds by
            // default.
            while (!Run(condition))
            {
                if (DateTime.Now > end)
                    throw new TimeoutException("Condition not met; messages: " + string.Join(" | ", Messages));
                Thread.Sleep(100);
            }
        }

        public static void WaitForMessage(string text, int seconds = 60)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            // Matches a substring of any text, whereas the tests' Contains on the returned array
            // needs the whole text.
            while (!Messages.Any(m => m.Contains(text)))
            {
                if (DateTime.Now > end)
                    throw new TimeoutException("No message '" + text + "'; messages: " + string.Join(" | ", Messages));
                Thread.Sleep(100);
            }
        }

        private static void AnswerMessageBoxes()
        {
            FieldInfo textField = typeof(MessageBox).GetNestedType("MessageBoxForm", BindingFlags.NonPublic).GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            FieldInfo buttonsField = textField.DeclaringType.GetField("msgbox_buttons", BindingFlags.NonPublic | BindingFlags.Instance);
            while (true)
            {
                Thread.Sleep(100);
                Form[] forms;
                try
                {
                    // Enumerating the open forms can throw while another thread opens or closes
                    // one; that round is skipped and tried again.
                    forms = Application.OpenForms.Cast<Form>().ToArray();
                }
                catch (InvalidOperationException)
                {
                    continue;
                }
                // A box is recognised by its form type being nested inside MessageBox.
                foreach (Form form in forms.Where(f => f.GetType().DeclaringType == typeof(MessageBox) && f.Visible))
                {
                    if (!answered.Add(form))
                        continue;
                    lock (messages) messages.Add((string)textField.GetValue(form));
                    // Yes/No boxes get Answer, which is No unless a test changes it, so a close
                    // confirmation is refused; every other box is closed with OK.
                    DialogResult result = (MessageBoxButtons)buttonsField.GetValue(form) == MessageBoxButtons.YesNo ? Answer : DialogResult.OK;
                    // Setting DialogResult closes the modal box. The change is posted to the box's
                    // own thread because a box may open on a job's thread.
                    form.BeginInvoke(new Action(() => form.DialogResult = result));
                }
            }
        }

        /// <summary>
        /// Fields are tried before properties; a name that is neither ends in a null reference.
        /// </summary>
        public static object Get(object target, string name)
        {
            Type type = target.GetType();
            FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
            if (field != null)
                return field.GetValue(target);
            return type.GetProperty(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(target);
        }

        public static T Get<T>(object target, string name)
        {
            return (T)Get(target, name);
        }

        public static void Set(object target, string name, object value)
        {
            target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).SetValue(target, value);
        }

        public static object Call(object target, string name, params object[] args)
        {
            MethodInfo method = target.GetType().GetMethods(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
                .First(m => m.Name == name && m.GetParameters().Length == args.Length);
            return method.Invoke(method.IsStatic ? null : target, args);
        }
    }
}
