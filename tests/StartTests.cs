/*
 * Checks what the loan tab shows at start-up for users whose persona is or is not in the opted-in
 * list, and that opening a loan deletes the current user's config object. Each start-up test waits
 * for the Data Sync button before checking, because the kick-off buttons are only looked for once
 * that button exists.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using EllieMae.Encompass.Automation;
using Newtonsoft.Json.Linq;
using DataObject = EllieMae.Encompass.BusinessObjects.DataObject;
using Xunit;

namespace Tests
{
    /// <summary>Jobs 1 and 2: start-up with the loan tab's buttons, and the loan-open clean-up.</summary>
    public class StartTests
    {
        [Fact]
        public void LoanTabShowsLoaderSyncAndKickOffButtonsForOptedInUser()
        {
            using (var run = new HostRunner("lofficer"))
            {
                // The tab is built after the host starts, so the test waits for the button before
                // reading any controls.
                run.WaitFor(() => run.Host.MainWindow.Controls.Find("btnFloifyEncompassDataSync", true).Any(), "the Data Sync button");
                var loader = (PictureBox)run.FindMain("pictureBoxLoader");
                // The loader picture must have an image loaded even while it is not running.
                Assert.NotNull(run.Ui(() => loader.Image));
                Assert.Equal("Encompass/ Floify Data Sync", run.FindMain("btnFloifyEncompassDataSync").Text);
                Assert.True(run.Ui(() => run.FindMain("btnFloifyKickInitialDisclosure").Enabled));
                Assert.NotNull(run.FindMain("btnFloifyKickOffICD"));
            }
        }

        [Fact]
        public void LoanTabHasNoKickOffButtonsForUserWithoutOptedInPersona()
        {
            using (var run = new HostRunner("processor"))
            {
                run.WaitFor(() => run.Host.MainWindow.Controls.Find("btnFloifyEncompassDataSync", true).Any(), "the Data Sync button");
                // The processor user's persona is not in the default opted-in list, so neither
                // kick-off button is created.
                Assert.Null(run.FindMain("btnFloifyKickInitialDisclosure"));
                Assert.Null(run.FindMain("btnFloifyKickOffICD"));
            }
        }

        [Fact]
        public void LoanTabShowsKickOffButtonForUserHoldingLaterOptedInPersona()
        {
            // Adds Processor to the company object's opted-in personas before start-up, so the
            // same user now gets the button.
            var optIn = HostRunner.EditJson("dataobjects/company/Melnetia.Floify.json", config => config["OptedInIDPersonas"] = new JArray("Loan Officer", "Processor"));
            using (var run = new HostRunner("processor", optIn))
            {
                run.WaitFor(() => run.Host.MainWindow.Controls.Find("btnFloifyEncompassDataSync", true).Any(), "the Data Sync button");
                Assert.NotNull(run.FindMain("btnFloifyKickInitialDisclosure"));
            }
        }

        [Fact]
        public void OpeningLoanDeletesUserConfigObject()
        {
            using (var run = new HostRunner("lofficer"))
            {
                string name = "Melnetia.FloifyConfig.lofficer.json";
                // The object is saved through the API on the UI thread and confirmed to exist
                // before the loan is opened.
                run.Ui(() => EncompassApplication.CurrentUser.SaveCustomDataObject(name, new DataObject(Encoding.UTF8.GetBytes("{}"))));
                Assert.NotNull(EncompassApplication.CurrentUser.GetCustomDataObject(name));

                run.Ui(() => EncompassApplication.OpenLoan(run.Host.Loan));

                // The deletion must happen both through the API and in the user's folder on disk.
                Assert.Null(EncompassApplication.CurrentUser.GetCustomDataObject(name));
                Assert.False(File.Exists(Path.Combine(run.Host.WorkFolder, "dataobjects", "users", "lofficer", name)));
            }
        }
    }
}
