/*
 * Drives the plug-in through the host's main window: the Data Sync button, the Map Floify Branch
 * input form, and the Data Sync popup, whose SDK input form is kept in the popup's Tag. Each test
 * runs in its own HostRunner, sometimes after an edit of a JSON file in the work folder, and
 * checks the user data object and portal.json written to that folder. The steps come in a fixed
 * order: with no branch saved, the first click opens Map Floify Branch; saving a branch shows a
 * message box, which is answered before the popup is looked for; and the popup's form is read only
 * once its discrepancy label has text. One test reaches a private static method of FloifySyncUp by
 * reflection through the forms extern alias.
 */
extern alias forms;
using System;
using System.IO;
using System.Reflection;
using System.Linq;
using System.Text;
using EllieMae.Encompass.Automation;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Xunit;
using InputForm = EllieMae.Encompass.Forms.Form;
using DataObject = EllieMae.Encompass.BusinessObjects.DataObject;
using DropdownBox = EllieMae.Encompass.Forms.DropdownBox;
using FormsButton = EllieMae.Encompass.Forms.Button;
using FormsLabel = EllieMae.Encompass.Forms.Label;
using FormsTextBox = EllieMae.Encompass.Forms.TextBox;

namespace Tests
{
    /// <summary>Jobs 3-5: the Data Sync button, Map Floify Branch and the Data Sync form.</summary>
    public class DataSyncTests
    {
        /// <summary>
        /// Reads the file at the path where the plug-in's user data object is expected, or null
        /// when that file is absent. A test that indexes into the result then fails at once with
        /// NullReferenceException when nothing was saved.
        /// </summary>
        private static JObject UserObject(HostRunner run)
        {
            string path = Path.Combine(run.Host.WorkFolder, "dataobjects", "users", "lofficer", "Melnetia.FloifyConfig.lofficer.json");
            return File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : null;
        }

        private static void ClickDataSync(HostRunner run)
        {
            // Controls.Find with true searches every nested control, so the button is found
            // wherever on the main window it was added; the tab test also relies on this to count
            // copies.
            run.WaitFor(() => run.Host.MainWindow.Controls.Find("btnFloifyEncompassDataSync", true).Any(), "the Data Sync button");
            var button = (Button)run.FindMain("btnFloifyEncompassDataSync");
            run.Post(() => button.PerformClick());
        }

        private static InputForm MapBranchAfterFirstClick(HostRunner run)
        {
            ClickDataSync(run);
            // With no credentials saved, the first click opens Map Floify Branch as the main
            // window's current input form. Once a branch is saved, the same click opens the popup
            // instead, as MapBranchStoresCredentialsKeepsConfigAndOpensSyncPopup shows.
            run.WaitFor(() => run.Host.MainWindow.CurrentInputForm?.Name == "Map Floify Branch", "Map Floify Branch");
            return run.Ui(() => run.Host.MainWindow.CurrentInputForm);
        }

        private static Form SyncPopup(HostRunner run)
        {
            // The popup is matched by its exact caption, including the space after the slash.
            run.WaitFor(() => Application.OpenForms.Cast<Form>().Any(f => f.Text == "Encompass/ Floify Data Sync"), "the Data Sync popup");
            return run.Ui(() => Application.OpenForms.Cast<Form>().First(f => f.Text == "Encompass/ Floify Data Sync"));
        }

        /// <summary>The popup's form once its compare has ended.</summary>
        private static InputForm ComparedSyncForm(HostRunner run)
        {
            Form popup = SyncPopup(run);
            // The popup's Tag holds the SDK input form it shows, and its controls are then looked
            // up on that form by ID.
            var form = run.Ui(() => (InputForm)popup.Tag);
            // lblDiscrepancy stays empty until the compare ends, and any text counts as ended
            // here, so tests that care whether the data is in sync check the text themselves.
            run.WaitFor(() => ((FormsLabel)form.FindControl("lblDiscrepancy")).Text != "", "the compare");
            return form;
        }

        private static void SaveBranch(HostRunner run, InputForm map, string branch)
        {
            // DropdownBox.Value selects the first option whose Value matches; a name that matches
            // no option leaves nothing selected.
            run.Ui(() => ((DropdownBox)map.FindControl("ddlBranch")).Value = branch);
            // The SDK button's Native is a WinForms Button, and PerformClick on it raises the SDK
            // Click event that the form's code handles.
            var save = (Button)run.Ui(() => map.FindControl("btnFloifyBranch").Native);
            run.Post(() => save.PerformClick());
        }

        [Fact]
        public void FirstDataSyncClickSavesUserObjectAndOpensMapBranch()
        {
            using (var run = new HostRunner())
            {
                MapBranchAfterFirstClick(run);
                JObject saved = UserObject(run);
                // The first click writes the user object before any branch is chosen:
                // FloifyFeature is 3, CoBorrower is true for the sample loan (it is false once the
                // co-borrower fields are removed, as a later test shows), and there is no key yet.
                Assert.Equal(3, (int)saved["FloifyFeature"]);
                Assert.True((bool)saved["EncompassServiceConfig"]["CoBorrower"]);
                Assert.Null((string)saved["FloifyServiceConfig"]["XAPIKEY"]);
            }
        }

        [Fact]
        public void MapBranchStoresCredentialsKeepsConfigAndOpensSyncPopup()
        {
            using (var run = new HostRunner())
            {
                InputForm map = MapBranchAfterFirstClick(run);
                // The dropdown lists the placeholder first, then the two branches in this order.
                Assert.Equal(new[] { "Select Company", "Melnetia Springfield", "Melnetia Riverside" },
                    run.Ui(() => ((DropdownBox)map.FindControl("ddlBranch")).Options.Select(o => o.Value).ToArray()));

                SaveBranch(run, map, "Melnetia Springfield");
                // AnswerMessageBox returns the text of the box it answers; the save confirmation
                // names the chosen branch.
                Assert.Contains("Melnetia Springfield", run.AnswerMessageBox());

                Form popup = SyncPopup(run);
                // The popup's client size follows the saved CoBorrower flag: 876 by 657 with a
                // co-borrower and 876 by 420 without one, which is 237 pixels shorter.
                Assert.Equal(new System.Drawing.Size(876, 657), run.Ui(() => popup.ClientSize));
                ComparedSyncForm(run);
                JObject saved = UserObject(run);
                // Only after the save does the user object hold the chosen branch's key.
                Assert.Equal("xk-springfield-7f3a1c", (string)saved["FloifyServiceConfig"]["XAPIKEY"]);
                // The keys only the plug-in reads survive the form's round trip.
                Assert.Equal("Loan Officer", (string)saved["OptedInIDPersonas"][0]);
                Assert.Equal("closing/audits", (string)saved["EncompassServiceConfig"]["GenerateClosingLoanAudit"]);

                // With credentials saved, the plug-in's button opens the popup directly.
                run.Ui(() => popup.Close());
                ClickDataSync(run);
                ComparedSyncForm(run);
                // Map Floify Branch stays the main window's current input form while the popup is
                // open.
                Assert.Equal("Map Floify Branch", run.Ui(() => run.Host.MainWindow.CurrentInputForm.Name));
            }
        }

        [Fact]
        public void SyncFormShowsDiscrepancyAndFixUpdateBringsPortalInSync()
        {
            using (var run = new HostRunner())
            {
                SaveBranch(run, MapBranchAfterFirstClick(run), "Melnetia Springfield");
                run.AnswerMessageBox();
                InputForm form = ComparedSyncForm(run);
                var label = (FormsLabel)run.Ui(() => form.FindControl("lblDiscrepancy"));
                // The sample loan and portal.json start out different, so the first compare
                // reports a discrepancy.
                Assert.Equal("Data not in sync", run.Ui(() => label.Text));
                var fix = (Button)run.Ui(() => form.FindControl("btnFixUpdate").Native);
                run.Post(() => fix.PerformClick());

                // After the result box is answered, the test waits for the label to change, then
                // reads the portal file back to check that the loan's phone was sent.
                Assert.Equal("Loan data updated to Floify", run.AnswerMessageBox());
                run.WaitFor(() => label.Text == "Data in sync", "the update");
                JObject portal = JObject.Parse(File.ReadAllText(Path.Combine(run.Host.WorkFolder, "portal.json")));
                Assert.Equal("555-201-0001", (string)portal.SelectToken("Loans[0].BorrowerPair.phone"));
            }
        }

        [Fact]
        public void SyncPopupIsShortForLoanWhoseCoBorrowerFieldsAreUnset()
        {
            // EditJson builds an edit of loans/sample-loan.json that is handed to the runner as
            // prepareWorkFolder; here fields 4004 and 4006 are removed from every borrower pair's
            // Fields.
            var unsetCoBorrower = HostRunner.EditJson("loans/sample-loan.json", loan =>
            {
                foreach (JObject pair in loan["BorrowerPairs"].Select(p => p["Fields"]))
                {
                    pair.Remove("4004");
                    pair.Remove("4006");
                }
            });
            using (var run = new HostRunner(prepareWorkFolder: unsetCoBorrower))
            {
                SaveBranch(run, MapBranchAfterFirstClick(run), "Melnetia Springfield");
                run.AnswerMessageBox();

                // Without those fields, the first click saves CoBorrower as false and the popup
                // opens at the shorter height.
                Assert.False((bool)UserObject(run)["EncompassServiceConfig"]["CoBorrower"]);
                Form popup = SyncPopup(run);
                Assert.Equal(new System.Drawing.Size(876, 420), run.Ui(() => popup.ClientSize));
                ComparedSyncForm(run);
            }
        }

        [Fact]
        public void MapBranchRefusesSelectCompany()
        {
            using (var run = new HostRunner())
            {
                // Saving with the placeholder is refused with a message box, and the key stays
                // null.
                SaveBranch(run, MapBranchAfterFirstClick(run), "Select Company");
                Assert.Equal("Please choose the valid company name", run.AnswerMessageBox());
                Assert.Null((string)UserObject(run)["FloifyServiceConfig"]["XAPIKEY"]);
            }
        }

        [Fact]
        public void MapBranchSavesChoiceForUserObjectWithoutServiceSection()
        {
            using (var run = new HostRunner())
            {
                // The company config, minus its FloifyServiceConfig section, is saved as the user
                // object, so saving a branch has to add that section rather than only fill it.
                JObject config = JObject.Parse(File.ReadAllText(Path.Combine(run.Host.WorkFolder, "dataobjects", "company", "Melnetia.Floify.json")));
                config.Remove("FloifyServiceConfig");
                run.Ui(() => EncompassApplication.CurrentUser.SaveCustomDataObject("Melnetia.FloifyConfig.lofficer.json", new DataObject(Encoding.UTF8.GetBytes(config.ToString()))));
                run.Ui(() => run.Host.GoToForm("Map Floify Branch"));
                SaveBranch(run, run.Ui(() => run.Host.MainWindow.CurrentInputForm), "Melnetia Springfield");
                Assert.Contains("Melnetia Springfield", run.AnswerMessageBox());
                Assert.Equal("xk-springfield-7f3a1c", (string)UserObject(run)["FloifyServiceConfig"]["XAPIKEY"]);
            }
        }

        [Fact]
        public void SyncFormComparesIgnoringCaseSpacesAndHyphens()
        {
            // The method is private and static in the forms assembly and is reached through the
            // extern alias; Invoke gets null as the instance because the method is static.
            MethodInfo compareForm = typeof(forms::WeldaNia.FloifySyncUp).GetMethod("RemoveWhiteSpaces", BindingFlags.NonPublic | BindingFlags.Static);
            Func<string, string> normal = text => (string)compareForm.Invoke(null, new object[] { text });
            // Hyphens, spaces, runs of spaces and letter case are all ignored: 555-201 0001
            // compares equal to 5552010001, and Mary-Ann  SMITH compares equal to maryann smith;
            // null gives an empty string.
            Assert.Equal(normal("5552010001"), normal("555-201 0001"));
            Assert.Equal(normal("maryann smith"), normal("Mary-Ann  SMITH"));
            Assert.Equal("", normal(null));
        }

        [Fact]
        public void SyncFormShowsBorrowerMailForCoBorrowerSharingIt()
        {
            var sharedMail = HostRunner.EditJson("portal.json", portal =>
            {
                // The portal's first co-borrower shares the borrower's address and has no mail of
                // its own, so the form is expected to fill the co-borrower's email box with the
                // borrower's mail.
                portal.SelectToken("Loans[0].BorrowerPair.borrowerPairs[0].coBorrower")["sharesEmailAddress"] = true;
                portal.SelectToken("Loans[0].BorrowerPair")["coMail"] = "";
            });
            using (var run = new HostRunner(prepareWorkFolder: sharedMail))
            {
                SaveBranch(run, MapBranchAfterFirstClick(run), "Melnetia Springfield");
                run.AnswerMessageBox();
                InputForm form = ComparedSyncForm(run);
                Assert.Equal("john.smith@example.com", run.Ui(() => ((FormsTextBox)form.FindControl("TxtFloEmailCBP0")).Text));
            }
        }

        [Fact]
        public void SyncFormReportsPortalRefusingWrongCredentials()
        {
            // Setting the first branch's key in the portal to revoked makes the portal refuse the
            // credentials that the save stores.
            using (var run = new HostRunner(prepareWorkFolder: HostRunner.EditJson("portal.json", portal => portal.SelectToken("Branches[0]")["XAPIKEY"] = "revoked")))
            {
                SaveBranch(run, MapBranchAfterFirstClick(run), "Melnetia Springfield");
                run.AnswerMessageBox();

                // The refusal shows as a box containing Unauthorized, followed by a second box
                // saying the loan has no borrower pair.
                Assert.Contains("Unauthorized", run.AnswerMessageBox());
                Assert.Equal("Loan has No Borrower Pair", run.AnswerMessageBox());
            }
        }

        [Fact]
        public void ReselectingLoanTabKeepsOneButtonAndOneHandler()
        {
            using (var run = new HostRunner())
            {
                ClickDataSync(run);
                run.WaitFor(() => run.Host.MainWindow.CurrentInputForm != null, "Map Floify Branch");
                var tabs = (TabControl)run.FindMain("tabControl");
                // The second tab is selected again twice, after which the test expects exactly one
                // Data Sync button and one message box per click.
                run.Ui(() => { tabs.SelectedIndex = 0; tabs.SelectedIndex = 1; tabs.SelectedIndex = 0; tabs.SelectedIndex = 1; });

                Assert.Single(run.Ui(() => run.Host.MainWindow.Controls.Find("btnFloifyEncompassDataSync", true)));
                var kickOff = (Button)run.FindMain("btnFloifyKickInitialDisclosure");
                run.Post(() => kickOff.PerformClick());
                // The kick-off click's box is answered No once. A second box within the wait of 3
                // passed to AnswerMessageBox would mean a second handler ran, so the expected
                // outcome is a TimeoutException.
                run.AnswerMessageBox(DialogResult.No);
                Assert.Throws<TimeoutException>(() => run.AnswerMessageBox(DialogResult.No, 3));
            }
        }
    }
}
