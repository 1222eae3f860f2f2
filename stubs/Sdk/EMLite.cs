// Stand-in for the host program's SDK (the desktop client's session, loan editor service, loan
// data manager and document download client).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using EllieMae.EMLite.ClientServer;
using EllieMae.EMLite.ClientServer.SkyDrive;
using EllieMae.EMLite.DataEngine;
using EllieMae.EMLite.DataEngine.Log;

namespace EllieMae.EMLite.RemotingServices
{
    /// <summary>The desktop client's session; the host sets the main window and the user.</summary>
    public static class Session
    {
        public static System.Windows.Forms.Form MainForm { get; set; }
        public static string UserID { get; set; }
        public static SessionObjects SessionObjects { get; } = new SessionObjects();
        public static ApplicationServices Application { get; } = new ApplicationServices();
    }

    public class ApplicationServices
    {
        private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        public void AddService<T>(T service)
        {
            services[typeof(T)] = service;
        }

        public T GetService<T>()
        {
            return (T)services[typeof(T)];
        }
    }
}

namespace EllieMae.EMLite.Common.UI
{
    public interface ILoanEditor
    {
        void OpenForm(string formName);
    }
}

namespace EllieMae.EMLite.ClientServer
{
    public class SessionObjects
    {
    }

    public class LoanDataMgr
    {
        private LoanDataMgr(LoanData loanData)
        {
            LoanData = loanData;
            LoanHistory = new LoanHistory();
        }

        public LoanData LoanData { get; }
        public LoanHistory LoanHistory { get; }

        public static LoanDataMgr GetLoanDataMgr(SessionObjects sessionObjects, LoanData loanData, bool readOnly, bool lockLoan, bool fromCache)
        {
            return new LoanDataMgr(loanData);
        }

        public void AddDisclosureTracking2015toLoanLog(DisclosureTracking2015Log log)
        {
            LoanData.GetLogList().AddRecord(log, false);
        }
    }

    /// <summary>The changes tracked against the loan, in order.</summary>
    public class LoanHistory
    {
        public List<string> Entries { get; } = new List<string>();

        public void SavePendingHistory()
        {
            Entries.Add("saved");
        }

        public void TrackChange(DocumentLog document, string action, DisclosureTracking2015Log log)
        {
            Entries.Add(document?.Title + ": " + action);
        }
    }
}

namespace EllieMae.EMLite.ClientServer.SkyDrive
{
    public class SkyDriveUrl
    {
        public SkyDriveUrl(string id, string url, string authorizationHeader)
        {
            Id = id;
            Url = url;
            AuthorizationHeader = authorizationHeader;
        }

        public string Id { get; }
        public string Url { get; }
        public string AuthorizationHeader { get; }
    }
}

namespace EllieMae.EMLite.LoanUtils.SkyDrive
{
    /// <summary>Downloads a document to a temporary file, off the caller's thread.</summary>
    public class SkyDriveStreamingClient
    {
        public SkyDriveStreamingClient(LoanDataMgr loanDataMgr)
        {
        }

        public Task<string> DownloadFile(SkyDriveUrl url, object progress, bool overwrite)
        {
            return Task.Run(async () =>
            {
                using (var client = new HttpClient())
                {
                    if (!string.IsNullOrEmpty(url.AuthorizationHeader))
                        client.DefaultRequestHeaders.TryAddWithoutValidation("Authorization", url.AuthorizationHeader);
                    byte[] data = await client.GetByteArrayAsync(url.Url).ConfigureAwait(false);
                    string path = Path.Combine(Path.GetTempPath(), url.Id + ".pdf");
                    File.WriteAllBytes(path, data);
                    return path;
                }
            });
        }
    }
}
