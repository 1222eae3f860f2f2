// Stand-in for the host program's SDK (automation layer): the application object, its events and
// the macro calls that the two parts use. The host example (stubs/Host) plays the host's part.
using System;
using System.Windows.Forms;
using EllieMae.Encompass.BusinessObjects.Loans;
using EllieMae.Encompass.BusinessObjects.Users;
using EllieMae.Encompass.Client;

namespace EllieMae.Encompass.ComponentModel
{
    /// <summary>Marks a class that the host creates at start.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class PluginAttribute : Attribute
    {
    }
}

namespace EllieMae.Encompass.Automation
{
    public static class EncompassApplication
    {
        public static event EventHandler Login;
        public static event EventHandler LoanOpened;

        public static Session Session { get; private set; }
        public static Loan CurrentLoan { get; private set; }
        public static User CurrentUser => Session?.GetCurrentUser();

        /// <summary>Host side: the session of the signed-in user.</summary>
        public static void StartSession(Session session)
        {
            Session = session;
        }

        /// <summary>Host side: raises Login once the main window exists.</summary>
        public static void RaiseLogin()
        {
            Login?.Invoke(null, EventArgs.Empty);
        }

        /// <summary>Host side: makes the loan current and raises LoanOpened.</summary>
        public static void OpenLoan(Loan loan)
        {
            CurrentLoan = loan;
            LoanOpened?.Invoke(null, EventArgs.Empty);
        }

        /// <summary>Host side: forgets the handlers of the plug-ins created so far.</summary>
        public static void Reset()
        {
            Login = null;
            LoanOpened = null;
            CurrentLoan = null;
            Session = null;
        }
    }

    public static class Macro
    {
        /// <summary>Host side: shows an input form by name in the main window.</summary>
        public static Action<string> FormOpener;

        /// <summary>Host side: shows an input form by name in a dialog of the given size.</summary>
        public static Action<string, string, int, int> PopupOpener;

        public static void Alert(string message)
        {
            MessageBox.Show(message, "Message");
        }

        public static void GoToForm(string formName)
        {
            if (FormOpener == null)
                throw new InvalidOperationException("No host shows input forms");
            FormOpener(formName);
        }

        public static void Popup(string formName, string title, int width, int height)
        {
            if (PopupOpener == null)
                throw new InvalidOperationException("No host shows input forms");
            PopupOpener(formName, title, width, height);
        }
    }
}
