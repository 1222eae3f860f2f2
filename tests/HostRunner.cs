using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using HostExample;
using Newtonsoft.Json.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Runs the host example on one UI thread for the whole test run (Mono's Windows Forms posts
    /// async continuations to the first UI thread), with a fresh work folder for each test.
    /// Message boxes are answered by finding the open dialog, as a user would.
    /// </summary>
    public sealed class HostRunner : IDisposable
    {
        private static Control uiAnchor;

        public HostRunner(string userId = "lofficer", Action<string> prepareWorkFolder = null)
        {
            if (uiAnchor == null)
            {
                var ready = new ManualResetEventSlim();
                var uiThread = new Thread(() =>
                {
                    uiAnchor = new Control();
                    uiAnchor.CreateControl();
                    ready.Set();
                    Application.Run();
                }) { IsBackground = true };
                uiThread.SetApartmentState(ApartmentState.STA);
                uiThread.Start();
                ready.Wait();
            }
            uiAnchor.Invoke((Action)(() => Host = Host.Start(Host.FindRepositoryRoot(), userId, Path.Combine(Path.GetTempPath(), "loan-header-tests", Guid.NewGuid().ToString("N")), prepareWorkFolder)));
        }

        public Host Host { get; private set; }

        /// <summary>A prepareWorkFolder step: changes one JSON file of the work folder's copy.</summary>
        public static Action<string> EditJson(string file, Action<JObject> change)
        {
            return folder =>
            {
                string name = Path.Combine(folder, file);
                JObject data = JObject.Parse(File.ReadAllText(name));
                change(data);
                File.WriteAllText(name, data.ToString());
            };
        }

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

        public void Dispose()
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f != Host.MainWindow).ToList())
                form.Invoke((Action)(() => form.Dispose()));
            Ui(() =>
            {
                Host.Stop();
                Host.MainWindow.Dispose();
            });
        }
    }
}
