// The host example: the start of the two parts in a stand-in of their host program.
// Usage: HostExample.exe [user id]   (the users are in stubs/data/users.json)
using System;
using System.Windows.Forms;

namespace HostExample
{
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            var host = Host.Start(Host.FindRepositoryRoot(), args.Length > 0 ? args[0] : "lofficer");
            Application.Run(host.MainWindow);
            host.Stop();
        }
    }
}
