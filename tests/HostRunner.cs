using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using HostExample;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Runs the host example on its own UI thread, as the start does, with a fresh work folder.
    /// Message boxes are answered by finding the open dialog, as a user would.
    /// </summary>
    public sealed class HostRunner : IDisposable
    {
        private readonly Thread uiThread;

        public HostRunner(string userId = "lofficer", Action<string> prepareWorkFolder = null)
        {
            var ready = new ManualResetEventSlim();
            Exception failure = null;
            uiThread = new Thread(() =>
            {
                // Mono's WinForms context posts to the process's first UI thread, gone after the first runner.
                WindowsFormsSynchronizationContext.AutoInstall = false;
                SynchronizationContext.SetSynchronizationContext(new UiContext(new Control()));
                try
                {
                    Host = Host.Start(Host.FindRepositoryRoot(), userId, Path.Combine(Path.GetTempPath(), "loan-header-tests", Guid.NewGuid().ToString("N")));
                }
                catch (Exception ex)
                {
                    failure = ex;
                }
                ready.Set();
                if (failure == null)
                    Application.Run(Host.MainWindow);
            });
            uiThread.SetApartmentState(ApartmentState.STA);
            uiThread.Start();
            ready.Wait();
            if (failure != null)
                throw failure;
        }

        public Host Host { get; private set; }

        public T Ui<T>(Func<T> func)
        {
            return (T)Host.MainWindow.Invoke(func);
        }

        public void Ui(Action action)
        {
            Host.MainWindow.Invoke(action);
        }

        /// <summary>Starts an action on the UI thread without waiting, for one that may show a dialog.</summary>
        public void Post(Action action)
        {
            Host.MainWindow.BeginInvoke(action);
        }

        public Control FindMain(string name)
        {
            return Ui(() => Host.MainWindow.Controls.Find(name, true).FirstOrDefault());
        }

        public void WaitFor(Func<bool> condition, string what, int seconds = 30)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!Ui(condition))
            {
                if (DateTime.Now > end)
                    throw new TimeoutException("Waited for " + what);
                Thread.Sleep(100);
            }
        }

        /// <summary>Waits for a message box, answers it and returns its text.</summary>
        public string AnswerMessageBox(DialogResult answer = DialogResult.OK, int seconds = 30)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (DateTime.Now < end)
            {
                Form box = Application.OpenForms.Cast<Form>().ToList().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && f.Visible);
                if (box != null)
                {
                    string text = (string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box);
                    box.Invoke((Action)(() => box.DialogResult = answer));
                    Thread.Sleep(200);
                    return text;
                }
                Thread.Sleep(100);
            }
            throw new TimeoutException("No message box");
        }

        /// <summary>Runs awaited continuations on this runner's UI thread, through a control made on it.</summary>
        private sealed class UiContext : SynchronizationContext
        {
            private readonly Control control;

            public UiContext(Control control)
            {
                this.control = control;
                control.CreateControl();
            }

            public override void Post(SendOrPostCallback d, object state) => control.BeginInvoke(d, state);
            public override void Send(SendOrPostCallback d, object state) => control.Invoke(d, state);
            public override SynchronizationContext CreateCopy() => this;
        }

        public void Dispose()
        {
            Ui(() =>
            {
                Host.Stop();
                Application.ExitThread();
            });
            uiThread.Join();
        }
    }
}
