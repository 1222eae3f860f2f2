/*
 * Drives the two disclosure kick-off buttons from start to finish through HostRunner. Each test
 * may edit the work folder's copy of the loan or configuration before the host starts. It then
 * clicks a button, answers the save prompt and each later message box in the order the flow shows
 * them, and waits for the loader to hide. Results are read from three places: the loan JSON
 * written back to the work folder, the plugin's log file, and the loan locks the web API returns
 * to a call signed with the plugin's own token. Every flow, whether it succeeds or fails, must end
 * with no lock held.
 */
extern alias plugin;
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Xunit;
using PluginAppData = plugin::LoanHeaderPlugin.Common.AppData;

namespace Tests
{
    /// <summary>Jobs 7 and 8: the kick-off buttons against the host web API stand-in, and their error paths.</summary>
    public class DisclosureTests
    {
        /// <summary>
        /// Control names of the initial and ICD kick-off buttons, and the milestone text that the
        /// ICD cases write into MS.STATUS before the host starts.
        /// </summary>
        private const string ID = "btnFloifyKickInitialDisclosure", ICD = "btnFloifyKickOffICD", ClearToClose = "Clear to Close";

        [Fact]
        public void KickOffInitialDisclosuresLogsLeForEachPairAndEnablesIcd()
        {
            using (var run = new HostRunner())
            {
                // Click has already answered the save prompt with Yes, so the first box shown here
                // is the plan code and document list.
                Click(run, ID);
                string list = run.AnswerMessageBox(DialogResult.Yes, 60);
                Assert.Equal("Plan Code Info: CONV-FIXED-1\n\nInitial Disclosure Document List:\nLoan Estimate\nIntent to Proceed\n\nDo you want to proceed to send the Initial Disclosure?", list);
                // A second confirmation follows with exactly the same text; the sample loan has
                // two borrower pairs, which AssertLogs expects as pair-1 and pair-2.
                Assert.Equal(list, run.AnswerMessageBox(DialogResult.Yes, 60));
                // Only one success box is shown for the whole run, after both confirmations.
                Assert.Equal("Initial Disclosure has been sent successfully", run.AnswerMessageBox(DialogResult.OK, 60));
                // The default expectation is that the Disclosure Tracking window is open when the
                // loader hides.
                WaitForEnd(run);

                JObject loan = SavedLoan(run);
                // Besides writing field 3152, the flow must set CX.DISCLOSURESREADY to "X".
                Assert.NotEmpty((string)loan["Fields"]["3152"]);
                Assert.Equal("X", (string)loan["Fields"]["CX.DISCLOSURESREADY"]);
                AssertLogs(run, loan, "DisclosedForLE", "LE Initial", "Loan Estimate, Intent to Proceed");
                // A completed initial send disables its own button and enables the ICD button,
                // which the next test starts from.
                Assert.False(run.Ui(() => run.FindMain(ID).Enabled));
                Assert.True(run.Ui(() => run.FindMain(ICD).Enabled));
                // The log file begins empty in each fresh work folder, so this line can only come
                // from this run.
                Assert.Contains("Initial Disclosure process is completed for Applicant: Alan Jones", LogText());
            }
        }

        [Fact]
        public void KickOffIcdLogsCdForEachPairAtClearToClose()
        {
            // The ICD flow is tried only after the loan's milestone has been moved to Clear to
            // Close in the copied loan file.
            using (var run = new HostRunner(prepareWorkFolder: Set("loans/sample-loan.json", "Fields['MS.STATUS']", ClearToClose)))
            {
                Click(run, ICD);
                // StartsWith is used because more text follows the document list in this box.
                Assert.StartsWith("Plan Code Info: CONV-FIXED-1\n\nClosing Disclosure Document List:\nClosing Disclosure\nClosing Cover Letter", run.AnswerMessageBox(DialogResult.Yes, 60));
                // The second pair's confirmation is answered Yes, and its text is not checked.
                run.AnswerMessageBox(DialogResult.Yes, 60);
                Assert.Equal("Clsoing Disclosure has been sent successfully", run.AnswerMessageBox(DialogResult.OK, 60));
                WaitForEnd(run);

                JObject loan = SavedLoan(run);
                Assert.NotEmpty((string)loan["Fields"]["3977"]);
                // Field 3121 must hold exactly "6.125" after the closing disclosure flow.
                Assert.Equal("6.125", (string)loan["Fields"]["3121"]);
                AssertLogs(run, loan, "DisclosedForCD", "CD Initial", "Closing Disclosure, Closing Cover Letter");
                // Only the ICD button is checked afterwards; the state of the initial button is
                // not asserted here.
                Assert.False(run.Ui(() => run.FindMain(ICD).Enabled));
            }
        }

        [Theory]
        [InlineData(ID, "Qualification", "11", "\nField Id : 11 - Subject property street")]
        [InlineData(ICD, ClearToClose, "799", "Compliance Review Result:\nField Id : 799 - Interest rate")]
        public void FatalAuditListsRequiredFieldsAndStopsRemainingPairs(string button, string milestone, string blank, string listed)
        {
            // Adding two Action<string> delegates builds one multicast delegate, so both edits run
            // in order on the work folder: first the milestone, then the blanked field.
            Action<string> prepare = Set("loans/sample-loan.json", "Fields['MS.STATUS']", milestone) + Set("loans/sample-loan.json", "Fields['" + blank + "']", "");
            using (var run = new HostRunner(prepareWorkFolder: prepare))
            {
                Click(run, button);
                // The required-field alert is the only box answered; no plan confirmation appears
                // before it.
                string alert = run.AnswerMessageBox(DialogResult.OK, 60);
                Assert.StartsWith("Please update these required fields and try again :\n", alert);
                Assert.Contains(listed, alert);
                // false: a failed audit must not open the Disclosure Tracking window.
                WaitForEnd(run, false);

                // Exactly one pair started, so the failure on the first pair kept the second from
                // starting.
                Assert.Single(Regex.Matches(LogText(), "Process Started for Borrower Pair"));
                Assert.Empty(SavedLoan(run)["Logs"]["Disclosures"]);
                Assert.Equal("[]", Locks(run));
            }
        }

        [Fact]
        public void InitialDisclosurePlanCodeIsMatchedFromOpeningPlanCodes()
        {
            // Conventional, first lien, adjustable rate: a plan for opening disclosures only.
            using (var run = new HostRunner(prepareWorkFolder: Set("loans/sample-loan.json", "Fields['608']", "AdjustableRate")))
            {
                Click(run, ID);
                // Both confirmations are answered No and both must show the adjustable-rate plan
                // code, so the match happens even though nothing is sent.
                Assert.StartsWith("Plan Code Info: CONV-ARM-1\n", run.AnswerMessageBox(DialogResult.No, 60));
                Assert.StartsWith("Plan Code Info: CONV-ARM-1\n", run.AnswerMessageBox(DialogResult.No, 60));
                WaitForEnd(run, false);
                // Declining both confirmations must still release the loan lock.
                Assert.Equal("[]", Locks(run));
            }
        }

        /// <summary>
        /// messages holds one expected box for the plan case and two for the password case,
        /// answered in that order.
        /// </summary>
        [Theory]
        [InlineData("loans/sample-loan.json", "Fields['608']", "Balloon", "Plan Code is invalid to send the Initial Disclosure")]
        [InlineData("hostapi.json", "Account.UserPassword", "changed", "Unauthorized : The user name or password is not valid", "AccessToken is Invalid. Please contact your Encompass Admin to fix it")]
        public void NoMatchingPlanOrWrongPasswordStopsBeforeAnyPair(string file, string path, string value, params string[] messages)
        {
            using (var run = new HostRunner(prepareWorkFolder: Set(file, path, value)))
            {
                Click(run, ID);
                // Select runs lazily inside ToArray, so each expected message consumes one box,
                // answered OK within the default 30 seconds, before the comparison is made.
                Assert.Equal(messages, messages.Select(m => run.AnswerMessageBox()).ToArray());
                WaitForEnd(run, false);
                // Because nothing was sent, the initial button stays enabled for another try.
                Assert.True(run.Ui(() => run.FindMain(ID).Enabled));
            }
        }

        [Fact]
        public void DocumentOrderStatusErrorIsShownAndNextPairStillRuns()
        {
            // The GetDocumentOrderStatus route template is replaced so that each order status
            // request goes to a lost-{0} path, which the API answers with Not Found.
            using (var run = new HostRunner(prepareWorkFolder: Set("dataobjects/company/Melnetia.Floify.json", "EncompassServiceConfig.GetDocumentOrderStatus", "document-orders/lost-{0}")))
            {
                Click(run, ID);
                // Each pair shows its own Not Found box; answering the first one OK lets the flow
                // move on to the second pair.
                Assert.StartsWith("Not Found : No document order lost-", run.AnswerMessageBox(DialogResult.OK, 60));
                Assert.StartsWith("Not Found : No document order lost-", run.AnswerMessageBox(DialogResult.OK, 60));
                WaitForEnd(run, false);
                // Two "Process Started" lines prove that the error on the first pair did not stop
                // the second.
                Assert.Equal(2, Regex.Matches(LogText(), "Process Started for Borrower Pair").Count);
                Assert.Equal("[]", Locks(run));
            }
        }

        /// <summary>
        /// Replaces the token at a JSONPath in one work-folder file with a string. If the path
        /// matches nothing, SelectToken returns null and the edit throws while the host is being
        /// prepared.
        /// </summary>
        private static Action<string> Set(string file, string path, string value)
        {
            return HostRunner.EditJson(file, data => data.SelectToken(path).Replace(value));
        }

        private static void Click(HostRunner run, string name)
        {
            // ?. treats a button that has not been created yet as not ready, so the wait covers
            // both creation and enabling.
            run.WaitFor(() => run.FindMain(name)?.Enabled == true, name + " enabled");
            // Post is used rather than Ui because PerformClick blocks on the modal save prompt; a
            // waiting Invoke would never return, and the test thread has to answer that prompt
            // itself.
            run.Post(() => ((Button)run.FindMain(name)).PerformClick());
            // Every kick-off click first asks whether to save the loan; Yes lets the flow go on.
            Assert.StartsWith("Do you want to save the changes to the current loan", run.AnswerMessageBox(DialogResult.Yes));
        }

        /// <summary>Waits for the loader to hide; a message box still open fails the test.</summary>
        private static void WaitForEnd(HostRunner run, bool disclosureTracking = true)
        {
            // Sixty seconds are allowed because the flow calls the web API for each pair.
            run.WaitFor(() => !run.FindMain("pictureBoxLoader").Visible, "the end of the flow", 60);
            // A message box still visible here means the flow showed more boxes than the test
            // answered.
            Assert.DoesNotContain(Application.OpenForms.Cast<Form>().ToList(), f => f.GetType().Name == "MessageBoxForm" && f.Visible);
            // The window's presence must match the expectation exactly, so a window that opens
            // when it should not also fails the test.
            Assert.Equal(disclosureTracking, run.Ui(() => Application.OpenForms.Cast<Form>().Any(f => f.Name == "Disclosure Tracking")));
        }

        private static JObject SavedLoan(HostRunner run)
        {
            // Reads the loan file the host saved in this test's work folder, not the repository
            // copy.
            return JObject.Parse(File.ReadAllText(Path.Combine(run.Host.WorkFolder, "loans", "sample-loan.json")));
        }

        /// <summary>One log per pair with the ordered documents, each attached, and listed in Disclosure Tracking.</summary>
        private static void AssertLogs(HostRunner run, JObject loan, string kind, string listed, string documents)
        {
            var logs = loan["Logs"]["Disclosures"];
            // Log order must follow the pair order, not only contain both pairs.
            Assert.Equal(new[] { "pair-1", "pair-2" }, logs.Select(l => (string)l["BorrowerPairID"]));
            Assert.All(logs, l => Assert.True((bool)l[kind]));
            // Two pairs with two documents each give four document entries, and each must carry
            // exactly one attachment.
            Assert.Equal(4, loan["Logs"]["Documents"].Count(d => d["AttachmentTitles"].Count() == 1));
            // The window's first control holds the text listing each pair's disclosure.
            string window = run.Ui(() => Application.OpenForms["Disclosure Tracking"].Controls[0].Text);
            Assert.Contains(listed + " pair pair-1: " + documents, window);
            Assert.Contains(listed + " pair pair-2: " + documents, window);
            Assert.Equal("[]", Locks(run));
        }

        /// <summary>The locks the host web API stand-in holds on the loan (RetrieveLockLoan).</summary>
        private static string Locks(HostRunner run)
        {
            // Reads the plugin's static configuration and token in this process, so this works
            // only after the plugin has loaded them during the run.
            var config = PluginAppData.CdoConfig.EncompassServiceConfig;
            using (var client = new HttpClient())
            {
                client.DefaultRequestHeaders.TryAddWithoutValidation("Authorization", PluginAppData.AuthInfo.TokenType + " " + PluginAppData.AuthInfo.AccessToken);
                // The loan Guid is sent without its braces; the body is the raw JSON list, "[]"
                // when no lock is held, and Result blocks the test thread until it arrives.
                return client.GetStringAsync(config.EncompassAPIServer + string.Format(config.RetrieveLockLoan, run.Host.Loan.Guid.Trim('{', '}'))).Result;
            }
        }

        /// <summary>
        /// A relative LogFilePath is resolved against the process's current directory.
        /// </summary>
        private static string LogPath => Path.GetFullPath(PluginAppData.CdoConfig.EncompassServiceConfig.LogFilePath);

        /// <summary>The log file of this host's work folder, where the run starts with none.</summary>
        private static string LogText() => File.ReadAllText(LogPath);
    }
}
