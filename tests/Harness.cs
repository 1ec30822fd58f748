/*
 * Runs each test body on one long-lived STA thread, where it creates the program's main window
 * over drive folders in a private temp root and pokes its private members by reflection. Run
 * queues the body and blocks the test thread until it ends, then rethrows any failure there. Start
 * shows the window and starts a timer that answers message boxes and file or folder dialogs from
 * the Answers queue and records message texts. WaitFor pumps window messages while polling a
 * condition, so the timer keeps answering dialogs during a wait. Intercepted wraps an interface so
 * a test can change the result of chosen calls.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading;
using System.Windows.Forms;
using FreeDiscBurner;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DiscBurner.Tests
{
    /// <summary>
    /// Runs the program's main window on an STA thread over stand-in drives made in a temp folder,
    /// answers its message boxes and file dialogs as a user would, and reads its private state.
    /// </summary>
    sealed class Harness : IDisposable
    {
        /// <summary>
        /// Every field and handler read through Get, Set and Call is a private instance member of
        /// Main.
        /// </summary>
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
        /// <summary>
        /// A fresh folder for each harness, holding drives, config and source files, removed in
        /// Dispose.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), "dbt" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Texts of the message boxes answered so far, oldest first.
        /// </summary>
        public readonly List<string> Messages = new List<string>();
        // What the next dialogs answer: a DialogResult for a message box, a path for a file dialog.
        public readonly Queue<object> Answers = new Queue<object>();
        /// <summary>
        /// Null until Start creates the window.
        /// </summary>
        public Main Form;
        System.Windows.Forms.Timer timer;
        /// <summary>
        /// The first exception raised on the window's thread, rethrown by the next WaitFor.
        /// </summary>
        Exception failure;

        // Mono's WinForms keeps to the thread that made the first window, so every test runs on this one.
        static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();

        /// <summary>
        /// One background STA thread takes queued actions in order for the life of the process; STA
        /// is needed for the clipboard and the dialogs, and being a background thread lets the test
        /// process exit while it waits.
        /// </summary>
        static Harness()
        {
            var thread = new Thread(() =>
            {
                foreach (Action action in work.GetConsumingEnumerable())
                    action();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Blocks the calling test for up to two minutes and rethrows the body's exception on it
        /// with its original stack trace. Exceptions from handlers invoked by reflection arrive
        /// wrapped in TargetInvocationException, so the inner one is taken to make the assertion
        /// failure itself visible.
        /// </summary>
        public static void Run(Action<Harness> body)
        {
            Exception error = null;
            var done = new ManualResetEventSlim();
            work.Add(() =>
            {
                try
                {
                    using (var harness = new Harness())
                        body(harness);
                }
                catch (Exception e)
                {
                    error = e is TargetInvocationException ? e.InnerException : e;
                }
                // Signalled after both success and failure, so Run only times out when the body
                // really hangs.
                done.Set();
            });
            if (!done.Wait(120000))
                throw new TimeoutException("The window's thread is stuck.");
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>
        /// The program finds its drives and settings through these process-wide variables, which is
        /// also why tests must not run in parallel.
        /// </summary>
        Harness()
        {
            Directory.CreateDirectory(Path.Combine(Root, "drives"));
            Environment.SetEnvironmentVariable("DISCBURNER_DRIVES", Path.Combine(Root, "drives"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Root, "config"));
        }

        /// <summary>
        /// Makes drive `letter`; type null leaves it empty. Returns the disc's content folder.
        /// </summary>
        public string AddDrive(string letter, string type, long capacity = 4700000000, bool closed = false, bool busy = false)
        {
            // For example AddDrive("E", "Dvdplusrw") returns Root/drives/E/c; files written there
            // count as already burned to the disc.
            string drive = Path.Combine(Root, "drives", letter);
            Directory.CreateDirectory(Path.Combine(drive, "c"));
            // Without disc.txt the drive has no disc; otherwise the file holds one key=value line
            // each for type, capacity, closed and busy.
            if (type != null)
                File.WriteAllText(Path.Combine(drive, "disc.txt"), "type=" + type + "\ncapacity=" + capacity + "\nclosed=" + (closed ? "yes" : "no") + "\nbusy=" + (busy ? "yes" : "no") + "\n");
            return Path.Combine(drive, "c");
        }

        public string MakeFile(string relative, int size)
        {
            string path = Path.Combine(Root, "src", relative);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // Content is bytes 0, 1, 2 and on, wrapping after 255 through the byte cast.
            File.WriteAllBytes(path, Enumerable.Range(0, size).Select(i => (byte)i).ToArray());
            return path;
        }

        /// <summary>
        /// Reads the drive's disc.txt back, as the program may rewrite it during a job.
        /// </summary>
        public string DiscText(string letter) => File.ReadAllText(Path.Combine(Root, "drives", letter, "disc.txt"));

        /// <summary>
        /// Opens the main window and waits for its first drive scan.
        /// </summary>
        public void Start()
        {
            // Hooked before the window exists, so errors from its first scan are caught too.
            Application.ThreadException += (sender, e) => failure = failure ?? e.Exception;
            // Every 50 ms the timer looks for an open dialog to answer; it only ticks while
            // messages are pumped, as in WaitFor.
            timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (sender, e) => AnswerDialogs();
            timer.Start();
            Form = new Main();
            // The dialogs open in the folder used last.
            Form.GetProvider().set("OutputFolder", Directory.CreateDirectory(Path.Combine(Root, "src")).FullName);
            Form.Show();
            // Returns only once the first drive scan is over, so recorders and rows are filled
            // before the test acts.
            WaitFor(() => !Get<bool>("isScanning"));
        }

        /// <summary>
        /// Throws a NullReferenceException if Main has no private instance field of that name.
        /// </summary>
        public T Get<T>(string field) => (T)typeof(Main).GetField(field, Private).GetValue(Form);

        public void Set(string field, object value) => typeof(Main).GetField(field, Private).SetValue(Form, value);

        /// <summary>
        /// The method is picked by name and argument count; Single throws when no overload or more
        /// than one matches.
        /// </summary>
        public object Call(string method, params object[] args) =>
            typeof(Main).GetMethods(Private).Single(m => m.Name == method && m.GetParameters().Length == args.Length).Invoke(Form, args);

        /// <summary>
        /// Handlers get the window as sender, as a click on its controls would pass some sender and
        /// empty arguments.
        /// </summary>
        public void Click(string handler) => Call(handler, Form, EventArgs.Empty);

        public ListView List => Get<ListView>("contentList");

        /// <summary>
        /// Row texts in display order, which is how tests check sorting.
        /// </summary>
        public string[] Rows => List.Items.Cast<ListViewItem>().Select(item => item.Text).ToArray();

        public ComboBox Recorders => Get<ComboBox>("cmbRecorders");

        public AlnoZa.BurnUtils.BurnAction[] Actions => Get<List<AlnoZa.BurnUtils.BurnAction>>("burnActions").ToArray();

        /// <summary>
        /// The progress window must hold exactly one ListView, whose row texts are returned.
        /// </summary>
        public string[] ProgressLines => Get<Form>("progressForm").Controls.OfType<ListView>().Single().Items.Cast<ListViewItem>().Select(item => item.Text).ToArray();

        /// <summary>
        /// Sets Selected on every row, so rows not named are deselected.
        /// </summary>
        public void Select(params string[] rows)
        {
            foreach (ListViewItem item in List.Items)
                item.Selected = rows.Contains(item.Text);
        }

        /// <summary>
        /// Calls the drop handler directly with a file-drop payload, without the drag events that
        /// would come before it.
        /// </summary>
        public void Drop(params string[] paths)
        {
            var data = new DataObject(DataFormats.FileDrop, paths);
            Call("ContentList_DragDrop", List, new DragEventArgs(data, 0, 0, 0, DragDropEffects.All, DragDropEffects.All));
        }

        /// <summary>
        /// Pumps messages between checks so the window and dialog timer keep running, and fails
        /// early with a UI thread error rather than waiting out the timeout.
        /// </summary>
        public void WaitFor(Func<bool> condition, int milliseconds = 30000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!condition())
            {
                if (failure != null)
                    ExceptionDispatchInfo.Capture(failure).Throw();
                // The timeout message gathers the burn controller's IsWorking state, the recorder
                // count, the working folder and the synchronization context.
                if (DateTime.Now > end)
                    throw new TimeoutException("working=" + typeof(Main).Assembly.GetType("DiscBurning.BurnController").GetMethod("IsWorking").Invoke(Get<object>("burnController"), null) + " recorders=" + Recorders.Items.Count + " cwd=" + Environment.CurrentDirectory + " sc=" + SynchronizationContext.Current);
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Waits for the end of a burn or erase job and the drive scan that follows it.
        /// </summary>
        public void WaitForJob() => WaitFor(() => Get<Control>("btnBurn").Enabled && !Get<bool>("isScanning"));

        /// <summary>
        /// Answers at most one dialog per tick, a message box first. A message box takes the next
        /// answer only when it is a DialogResult and otherwise gets OK. A file dialog is answered
        /// only when the next answer is a path; a folder dialog gets OK and consumes nothing.
        /// </summary>
        void AnswerDialogs()
        {
            List<Form> forms = Application.OpenForms.Cast<Form>().ToList();
            Form box = forms.FirstOrDefault(form => form.GetType().Name == "MessageBoxForm");
            if (box != null)
            {
                // The shown text is read from a private field of the message box form.
                Messages.Add((string)box.GetType().GetField("msgbox_text", Private).GetValue(box));
                box.DialogResult = Answers.Count > 0 && Answers.Peek() is DialogResult ? (DialogResult)Answers.Dequeue() : DialogResult.OK;
                return;
            }
            // A file or folder dialog shows up as a form that keeps its dialog object in a private
            // "owner" field.
            Form dialogForm = forms.FirstOrDefault(form => form.GetType().GetField("owner", Private) != null);
            object dialog = dialogForm?.GetType().GetField("owner", Private).GetValue(dialogForm);
            if (dialog is FileDialog && Answers.Count > 0 && Answers.Peek() is string)
            {
                ((Control)typeof(FileDialog).GetField("fileNameComboBox", Private).GetValue(dialog)).Text = (string)Answers.Dequeue();
                Press(dialogForm, (Button)typeof(FileDialog).GetField("openSaveButton", Private).GetValue(dialog));
            }
            else if (dialog is FolderBrowserDialog)
                Press(dialogForm, (Button)typeof(FolderBrowserDialog).GetField("okButton", Private).GetValue(dialog));
        }

        // Pressed after this tick, so that the timer can answer a message box that the press opens.
        static void Press(Form form, Button button)
        {
            // Posted rather than clicked now, so the press runs after this tick returns.
            form.BeginInvoke((MethodInvoker)button.PerformClick);
        }

        /// <summary>
        /// Stops the timer and closes the window before deleting the root, since files may still be
        /// in use.
        /// </summary>
        public void Dispose()
        {
            timer?.Stop();
            Form?.Dispose();
            try
            {
                // A deletion that fails with an IOException leaves the folder behind instead of
                // failing the test.
                Directory.Delete(Root, true);
            }
            catch (IOException)
            {
            }
        }
    }

    /// <summary>
    /// Makes an object of interface T whose calls go to `handle` with the method's name and a call
    /// on to the target, so a test can make one query of the stand-in drive fail.
    /// </summary>
    sealed class Intercepted<T> : RealProxy
    {
        readonly T target;
        /// <summary>
        /// Gets the called method's name and a function that makes the same call on the target, and
        /// returns the result to hand back.
        /// </summary>
        readonly Func<string, Func<object>, object> handle;

        Intercepted(T target, Func<string, Func<object>, object> handle) : base(typeof(T))
        {
            this.target = target;
            this.handle = handle;
        }

        /// <summary>
        /// The returned proxy looks like a T to the program, and each call goes through Invoke.
        /// </summary>
        public static T Make(T target, Func<string, Func<object>, object> handle) => (T)new Intercepted<T>(target, handle).GetTransparentProxy();

        public override IMessage Invoke(IMessage message)
        {
            var call = (IMethodCallMessage)message;
            try
            {
                // The handler decides whether the real call happens; its result goes back with no
                // out or ref arguments.
                return new ReturnMessage(handle(call.MethodName, () => call.MethodBase.Invoke(target, call.Args)), null, 0, call.LogicalCallContext, call);
            }
            catch (Exception e)
            {
                // Any exception, from the handler or from the real call unwrapped, is raised again
                // in the caller of the proxy.
                return new ReturnMessage(e is TargetInvocationException ? e.InnerException : e, call);
            }
        }
    }
}
