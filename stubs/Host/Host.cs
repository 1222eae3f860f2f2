// The host example: does the host program's part and no more. It copies the stand-in data to a
// work folder, starts the API stand-in, creates the session and the main window, creates every
// [Plugin] class, raises Login, opens the sample loan and selects the loan tab.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using ApiStandIn;
using EllieMae.EMLite.Common.UI;
using EllieMae.Encompass.Automation;
using EllieMae.Encompass.BusinessObjects.Loans;
using EllieMae.Encompass.BusinessObjects.Users;
using EllieMae.Encompass.ComponentModel;
using Newtonsoft.Json.Linq;
using ClientSession = EllieMae.Encompass.Client.Session;
using DesktopSession = EllieMae.EMLite.RemotingServices.Session;
using InputForm = EllieMae.Encompass.Forms.Form;

namespace HostExample
{
    public class Host : ILoanEditor
    {
        private readonly string repositoryRoot;
        private ApiServer apiServer;

        private Host(string repositoryRoot, string workFolder)
        {
            this.repositoryRoot = repositoryRoot;
            WorkFolder = workFolder;
        }

        public string WorkFolder { get; }
        public MainWindow MainWindow { get; private set; }
        public Loan Loan { get; private set; }

        /// <summary>The folder that holds stubs/data, found upwards from the program.</summary>
        public static string FindRepositoryRoot()
        {
            var folder = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!Directory.Exists(Path.Combine(folder.FullName, "stubs", "data")))
                folder = folder.Parent;
            return folder.FullName;
        }

        /// <summary>prepare, if given, may change the work folder's data before the session starts.</summary>
        public static Host Start(string repositoryRoot, string userId, string workFolder = null, Action<string> prepare = null)
        {
            var host = new Host(repositoryRoot, workFolder ?? Path.Combine(Path.GetTempPath(), "loan-header-host"));
            try
            {
                host.Run(userId, prepare);
            }
            catch
            {
                host.Stop();
                throw;
            }
            return host;
        }

        private void Run(string userId, Action<string> prepare)
        {
            // A fresh copy of the stand-in data each start; the company objects ship with 001_DTO.
            if (Directory.Exists(WorkFolder))
                Directory.Delete(WorkFolder, true);
            CopyFolder(Path.Combine(repositoryRoot, "stubs", "data"), WorkFolder);
            CopyFolder(Path.Combine(repositoryRoot, "001_DTO", "CustomDataObjects"), Path.Combine(WorkFolder, "dataobjects", "company"));
            // The host runs in the work folder, so relative paths such as the config's log file land there.
            Directory.SetCurrentDirectory(WorkFolder);
            prepare?.Invoke(WorkFolder);

            var config = JObject.Parse(File.ReadAllText(Path.Combine(WorkFolder, "dataobjects", "company", "Melnetia.Floify.json")));
            var server = new Uri((string)config["EncompassServiceConfig"]["EncompassAPIServer"]);
            apiServer = ApiServer.Start(server.GetLeftPart(UriPartial.Authority) + "/", WorkFolder);

            var users = UserList.Load(Path.Combine(WorkFolder, "users.json"));
            var session = new ClientSession(Path.Combine(WorkFolder, "dataobjects"), users, userId);
            EncompassApplication.StartSession(session);
            DesktopSession.UserID = userId;

            MainWindow = new MainWindow(this);
            DesktopSession.MainForm = MainWindow;
            DesktopSession.Application.AddService<ILoanEditor>(this);
            Macro.FormOpener = GoToForm;
            Macro.PopupOpener = Popup;
            MainWindow.Show();

            Assembly plugin = Assembly.Load("LoanHeaderPlugin");
            Assembly.Load("WeldaNia");
            foreach (Type type in plugin.GetTypes().Where(t => t.GetCustomAttributes(typeof(PluginAttribute), false).Any()))
                Activator.CreateInstance(type);
            EncompassApplication.RaiseLogin();

            Loan = new Loan(session, Directory.GetFiles(Path.Combine(WorkFolder, "loans"), "*.json").OrderBy(f => f).First());
            EncompassApplication.OpenLoan(Loan);
            MainWindow.SelectLoanTab();
        }

        public void Stop()
        {
            apiServer?.Stop();
            Macro.FormOpener = null;
            Macro.PopupOpener = null;
            EncompassApplication.Reset();
        }

        /// <summary>The input forms' layout files (shipped with 001_DTO) by form name.</summary>
        public Dictionary<string, string> Layouts()
        {
            return Directory.GetFiles(Path.Combine(repositoryRoot, "001_DTO", "Forms"), "*.json")
                .ToDictionary(f => (string)JObject.Parse(File.ReadAllText(f))["Name"]);
        }

        /// <summary>The layout of an input form by its name, or null for a form of the host's own.</summary>
        public string FindLayout(string formName)
        {
            string layout;
            return Layouts().TryGetValue(formName, out layout) ? layout : null;
        }

        /// <summary>Shows an input form in the main window, or a host form in a window of its own; on the window's thread.</summary>
        public void GoToForm(string formName)
        {
            if (MainWindow.InvokeRequired)
            {
                MainWindow.Invoke((Action<string>)GoToForm, formName);
                return;
            }
            string layout = FindLayout(formName);
            if (layout == null)
                OpenForm(formName);
            else
                InputForm.Open(layout, MainWindow.ShowInputForm);
        }

        public void Popup(string formName, string title, int width, int height)
        {
            InputForm form = InputForm.Open(FindLayout(formName));
            var dialog = new Form { Text = title, Tag = form, ClientSize = new Size(width, height), FormBorderStyle = FormBorderStyle.FixedDialog, AutoScroll = true };
            dialog.Controls.Add(form.Native);
            dialog.Show(MainWindow);
        }

        /// <summary>A form of the host's own: a plain window that says which form it is.</summary>
        public void OpenForm(string formName)
        {
            var text = new StringBuilder(formName + Environment.NewLine);
            if (formName == "Disclosure Tracking")
            {
                Loan.Refresh();
                var loanData = (EllieMae.EMLite.DataEngine.LoanData)Loan.GetType().GetProperty("LoanData", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Loan);
                foreach (var log in loanData.GetLogList().OfType<EllieMae.EMLite.DataEngine.Log.DisclosureTracking2015Log>())
                    text.AppendLine(string.Format("{0:MM/dd/yyyy HH:mm} {1} {2} pair {3}: {4}", log.Date, log.DisclosedForCD ? "CD" : "LE",
                        log.DisclosureType, log.BorrowerPairID, string.Join(", ", log.FormItems.Select(f => f.Name))));
            }
            var window = new Form { Text = formName, Name = formName, Size = new Size(700, 300) };
            window.Controls.Add(new TextBox { Multiline = true, ReadOnly = true, Dock = DockStyle.Fill, Text = text.ToString() });
            window.Show(MainWindow);
        }

        private static void CopyFolder(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            foreach (string folder in Directory.GetDirectories(from))
                CopyFolder(folder, Path.Combine(to, Path.GetFileName(folder)));
        }
    }
}
