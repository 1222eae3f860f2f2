/*
 * Tests the 1003 discrepancy form in two ways. One test runs it inside the host: the form is
 * opened, a branch is mapped, rows are checked and the update is written to the saved loan file.
 * The other tests call its non-public helpers directly through reflection, using the mapping JSON
 * read from the repository. Call passes arguments by position, so each call must supply every
 * parameter of the helper, in order.
 */
extern alias forms;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using HostExample;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;
using DiscrepancyForm = forms::WeldaNia.EncompassFloifyDataDiscrepancy;
using Fields = forms::Config.Fields;
using InputControl = EllieMae.Encompass.Forms.Control;

namespace Tests
{
    /// <summary>Job 6: the 1003 discrepancy form compares the loan with the portal's 1003 and updates the loan.</summary>
    public class DiscrepancyTests
    {
        /// <summary>
        /// Used both to open the form and to confirm which input form is current.
        /// </summary>
        private const string FormName = "1003 Encompass - Floify Data Discrepancy";

        [Fact]
        public void UpdateEncompassWritesCheckedPortalValuesAndLinksReoMortgage()
        {
            using (var run = new HostRunner())
            {
                // No branch saved yet: the form saves the user object and goes to Map Floify Branch.
                run.Ui(() => run.Host.GoToForm(FormName));
                // With no branch saved yet, opening the form lands on Map Floify Branch instead,
                // after writing the user object checked next.
                var map = run.Ui(() => run.Host.MainWindow.CurrentInputForm);
                Assert.Equal("Map Floify Branch", map.Name);
                string userObject = Path.Combine(run.Host.WorkFolder, "dataobjects", "users", "lofficer", "Melnetia.FloifyConfig.lofficer.json");
                // The freshly written user object must hold FloifyFeature equal to 4.
                Assert.Equal(4, (int)JObject.Parse(File.ReadAllText(userObject))["FloifyFeature"]);
                run.Ui(() => ((EllieMae.Encompass.Forms.DropdownBox)map.FindControl("ddlBranch")).Value = "Melnetia Springfield");
                // The branch button shows a message box, so it is posted and the box is answered
                // from the test thread.
                run.Post(() => Click(map.FindControl("btnFloifyBranch")));
                run.AnswerMessageBox();

                // The pair 2 marker appears only once the comparison has been built, so it is the
                // signal that the form is ready.
                run.WaitFor(() => Find(run, "imgValidate2") != null, "the compared form with the pair 2 marker");
                Assert.Equal(FormName, run.Ui(() => run.Host.MainWindow.CurrentInputForm.Name));
                // Each row pairs a loan-side text (txtEnc) with a portal-side text (txtFlo); this
                // row differs, 300000.00 against 320000.00.
                Assert.Equal("300000.00", Text(run, "txtEncP01109"));
                Assert.Equal("320000.00", Text(run, "txtFloP01109"));
                Assert.Null(Find(run, "chkP011"));
                Assert.NotNull(Find(run, "imgValidate1"));

                // Pair 1 rows are built after the pair button is clicked, hence the wait for one
                // of its check boxes.
                run.Ui(() => Click(Find(run, "btnBPair1")));
                run.WaitFor(() => Find(run, "chkP1OI0103") != null, "the pair 1 rows");
                Assert.Equal("40 Elm Avenue", Text(run, "txtFloP1FM0104"));
                // The loan-level box checks every row under it, including the FL0113 and FM0104
                // rows.
                run.Ui(() => Click(Find(run, "chkLoan1")));
                Assert.True(Checked(run, "chkP1FL0113") && Checked(run, "chkP1FM0104"));
                // Toggling a single row must clear the loan-level box, which then no longer
                // reflects all of its rows.
                run.Ui(() => Click(Find(run, "chkP1OI0103")));
                Assert.False(Checked(run, "chkLoan1"));

                // The current form is kept so that the reload can be detected by reference.
                var before = run.Ui(() => run.Host.MainWindow.CurrentInputForm);
                run.Ui(() => Click(Find(run, "BtnUpdate1")));
                string loanFile = Path.Combine(run.Host.WorkFolder, "loans", "sample-loan.json");
                // The VOL link is the last thing to show up in the file, so its presence means the
                // update has been saved.
                run.WaitFor(() => File.ReadAllText(loanFile).Contains("linkedLiability"), "the VOL linked to the REO property");
                JObject loan = JObject.Parse(File.ReadAllText(loanFile));
                // The checked rows now carry the portal values, and the VOL is linked to the REO
                // entry reo-1.
                Assert.Equal("182000.00", (string)loan["BorrowerPairs"][0]["Fields"]["FL0113"]);
                Assert.Equal("40 Elm Avenue", (string)loan["BorrowerPairs"][0]["Fields"]["FM0104"]);
                Assert.Equal("450.00", (string)loan["BorrowerPairs"][0]["Fields"]["OI0103"]);
                Assert.Equal("reo-1", (string)loan["Applications"][0]["vols"][0]["linkedLiability"]["id"]);

                // The form reloads; the written rows are now in sync, the unchecked one is not.
                run.WaitFor(() => run.Host.MainWindow.CurrentInputForm != before && Find(run, "imgValidate2") != null, "the reloaded form");
                // After the reload, rows whose values now match have no check box, while the
                // OI0103 row still has one.
                run.Ui(() => Click(Find(run, "btnBPair1")));
                run.WaitFor(() => Find(run, "chkP1OI0103") != null, "the reloaded pair 1 rows");
                Assert.Null(Find(run, "chkP1FL0113"));
                Assert.Null(Find(run, "chkP1FM0104"));
            }
        }

        /// <summary>
        /// The rule name picks the format: a null rule gives two decimals, and an empty value stays
        /// empty. The loan-purpose rule ignores value and reads loanInfo from the 1003 token, so
        /// "Purchase" with a cash-out refinance becomes "Cash-Out Refinance".
        /// </summary>
        [Theory]
        [InlineData("2020-01-05", "SetDateFormat", null, "01/05/2020")]
        [InlineData("(555) 123 4567", "SetContactNoFormat", null, "555-123-4567")]
        [InlineData("123 45 6789", "SSNFormat", null, "123-45-6789")]
        [InlineData("12.5", null, null, "12.50")]
        [InlineData("62704", "NonDecimalStringFormat", null, "62704")]
        [InlineData("Purchase", "SetLoanPurposeStringFormat", "{loanInfo:{loanPurpose:'refinance',refiReason:'cashOut'}}", "Cash-Out Refinance")]
        [InlineData("Refinance", "SetLoanPurposeStringFormat", "{loanInfo:{loanPurpose:'refinance',refiReason:'limited'}}", "NoCash-Out Refinance")]
        [InlineData("", "SetDateFormat", null, "")]
        public void SetStringFormatFormatsByRuleName(string value, string rule, string flow1003, string expected)
        {
            JToken info = flow1003 == null ? null : JToken.Parse(flow1003);
            // The unused trailing parameters are filled with null or false, because a reflected
            // call must supply all of them.
            Assert.Equal(expected, Call(new DiscrepancyForm(), "SetStringFormat", value, info, null, rule, false, null, null, null, null));
        }

        /// <summary>
        /// tab selects the mapping tab (0 or 1). Portal-side values are camelCase words or arrays
        /// and map to display text: ["other","investment"] yields "Investment Property". An
        /// unmapped portal value yields "" for 1811 but is kept as given for borrowerOtherIncome
        /// ("bonus"), while loan-side values come back unchanged.
        /// </summary>
        [Theory]
        [InlineData(0, "1811", "secondHome", true, 0, "Second Home")]
        [InlineData(0, "1811", "[\"other\",\"investment\"]", true, 0, "Investment Property")]
        [InlineData(0, "1811", "[\"other\"]", true, 0, "")]
        [InlineData(0, "1811", "vacation home", true, 0, "")]
        [InlineData(0, "1811", "SecondHome", false, 0, "Second Home")]
        [InlineData(0, "1811", "Other", false, 0, "Other")]
        [InlineData(1, "borrowerOtherIncome", "childSupport", true, 1, "Child Support")]
        [InlineData(1, "borrowerOtherIncome", "bonus", true, 1, "bonus")]
        [InlineData(1, "borrowerOtherIncome", "Alimony", false, 1, "Alimony")]
        [InlineData(1, "4000", "John", true, 0, "John")]
        public void BindOptionsMapsThroughFieldThenSubFieldOptions(int tab, string fieldId, string value, bool portalSide, int subField, string expected)
        {
            List<Fields> fields = ShippedMapping(tab);
            // The helper receives the position of the field in the shipped list, not its id.
            int j = fields.FindIndex(f => f.FieldId == fieldId);
            Assert.Equal(expected, Call(new DiscrepancyForm(), "BindOptions", j, fields, value, portalSide, subField));
        }

        [Fact]
        public void GetComparisonCountTakesTheLargerSideAndFoldsPropertyLoansIntoLiabilities()
        {
            using (var run = new HostRunner())
            {
                var form = new DiscrepancyForm();
                List<Fields> pair = ShippedMapping(1);
                // Wraps the reflected call so each case passes only the group id, the portal
                // count, the alternate-name count and the 1003 token.
                Func<string, int, int, JToken, object> count = (id, portal, alternateNames, info) =>
                    Call(form, "GetComparisonCount", id, portal, alternateNames, pair, info);

                // The result is at least 1 even when the portal count is 0, and 3 when the portal
                // reports 3.
                Assert.Equal(1, count("RealEstateInfo", 0, 0, null));
                Assert.Equal(3, count("RealEstateInfo", 3, 0, null));
                // Two alternate names outweigh a portal count of 1; coBorrowerAlternateNames gives
                // 5 even with both counts at 0.
                Assert.Equal(2, count("alternateNames", 1, 2, null));
                Assert.Equal(5, count("coBorrowerAlternateNames", 0, 0, null));
                // A group id the method does not know gives 0, whatever the portal count.
                Assert.Equal(0, count("unknownGroup", 4, 0, null));
                // With a portal count of 1 and two co-borrower income entries in the token, the
                // count is 3.
                Assert.Equal(3, count("borrowerOtherIncome", 1, 0, JToken.Parse("{coBorrower:{otherIncome:[{},{}]}}")));

                // 1 liability plus 2 property loans gives 3, and the method changes the token
                // itself: each property loan is appended to liabilities with DebtType MortgageLoan
                // and the property's ownership.
                JToken info = JToken.Parse("{liabilities:[{}],realEstate:[{ownership:'Sole',propertyLoans:[{creditorName:'A',balance:10},{creditorName:'B'}]}]}");
                Assert.Equal(3, count("LiabilitiesInfo", 0, 0, info));
                Assert.Equal("MortgageLoan", (string)info["liabilities"][2]["DebtType"]);
                Assert.Equal("Sole", (string)info["liabilities"][1]["Ownership"]);

                // With no liabilities array, the array is created. The Sole property without loans
                // adds nothing and the Joint property adds its two loans, so A then B gives 2.
                JToken noLiabilities = JToken.Parse("{realEstate:[{ownership:'Sole'},{ownership:'Joint',propertyLoans:[{creditorName:'A'},{creditorName:'B'}]}]}");
                Assert.Equal(2, count("LiabilitiesInfo", 0, 0, noLiabilities));
                Assert.Equal("B", (string)noLiabilities["liabilities"][1]["CreditorName"]);
            }
        }

        [Fact]
        public void YesOrNoLookupReadsBooleanTrueAsYes()
        {
            // A JSON boolean true, not the string "true", is read by the yes/no lookup as "Yes".
            Assert.Equal("Yes", Call(new DiscrepancyForm(), "SetFloifyFieldInfo", new JValue(true), ShippedMapping(1), "q", "SetYesOrNoLookup", 0));
        }

        private static List<Fields> ShippedMapping(int tab)
        {
            // The mapping is read from the repository folder, so these tests follow whatever that
            // JSON file holds.
            string file = Path.Combine(Host.FindRepositoryRoot(), "001_DTO", "CustomDataObjects", "Melnetia.Mapping.json");
            return JsonConvert.DeserializeObject<forms::Config.DataDiscrepancy>(File.ReadAllText(file)).EncompassFloifyMapping[tab].Fields;
        }

        private static object Call(DiscrepancyForm form, string method, params object[] args)
        {
            // GetMethod finds only a single non-public instance method by this name; any exception
            // inside the method reaches the test wrapped in a TargetInvocationException.
            return typeof(DiscrepancyForm).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, args);
        }

        private static InputControl Find(HostRunner run, string id)
        {
            // The tests use a null result to assert that a row has no control.
            return run.Ui(() => run.Host.MainWindow.CurrentInputForm.FindControl(id));
        }

        private static string Text(HostRunner run, string id)
        {
            return run.Ui(() => ((EllieMae.Encompass.Forms.ContentControl)Find(run, id)).Text);
        }

        private static bool Checked(HostRunner run, string id)
        {
            return run.Ui(() => ((EllieMae.Encompass.Forms.CheckBox)Find(run, id)).Checked);
        }

        /// <summary>A click as the user gives it: the box toggles, then Click is raised.</summary>
        private static void Click(InputControl control)
        {
            // Windows Forms controls expose no public click for every kind, so the protected
            // OnClick is invoked through reflection on the native control behind the form control.
            typeof(System.Windows.Forms.Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control.Native, new object[] { EventArgs.Empty });
        }
    }
}
