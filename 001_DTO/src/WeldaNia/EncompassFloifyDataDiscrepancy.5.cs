/*
 * Writes the Floify values the user ticked back into the Encompass loan, and holds the string
 * helpers that normalize, compare and format values for the discrepancy screen. UpdateToEncompass
 * walks the checked boxes in pnlLoan and derives an Encompass field ID from each checkbox's
 * ControlID. It maps the displayed text through the encompassFloifyMapping options and writes the
 * result to loan.Fields. Then, for each borrower pair, it makes that pair active through the
 * internal LoanData and passes the matching pair panel to UpdatePairInfoToEncompass. Finally it
 * restores CurrentBPair and navigates to the named form.
 */
using EllieMae.EMLite.DataEngine;
using EllieMae.Encompass.Timers;
using EllieMae.EMLite.ClientServer;
using System.Windows.Forms;
using DTO;
using EllieMae.Encompass.Forms;
using Image = System.Drawing.Image;
using Config;
using System.Linq;
using EllieMae.Encompass.BusinessObjects.Loans;
using Newtonsoft.Json.Linq;
using EllieMae.EMLite.RemotingServices;
using System.Text.RegularExpressions;
using System.IO;
using EllieMae.Encompass.InputHandlers;
using EllieMae.Encompass.Reporting;
using EllieMae.Encompass.Query;
using System.Collections.Generic;
using System;
using EllieMae.Encompass.Controls;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading.Tasks;
using System.Reflection;
using System.Data.SqlClient;
using System.Data;
using EllieMae.Encompass.BusinessObjects;
using EllieMae.Encompass.BusinessObjects.Persistence;
using EllieMae.Encompass.Forensics;
using Services;

namespace WeldaNia
{
    public partial class EncompassFloifyDataDiscrepancy:EllieMae.Encompass.Forms.Form
    {
        /// <summary>
        /// Update Data To Encompass
        /// </summary>
        private void UpdateToEncompass()
        {
            var loan = Loan;
            string ctrlId = string.Empty;
            dynamic updateFieldValue = string.Empty;
            string fGuid = string.Empty;

            // These flags are cleared at the start of every run so results from an earlier run
            // don't carry over.
            eligibleToUpdate = false;
            liabilityUpdate = false;
            reoUpdate = false;

            // Drops the first and last character of the loan Guid, e.g. "{1234}" becomes "1234".
            fGuid = Loan.Guid.Substring(1, Loan.Guid.Length - 2);
            // Reads the non-public LoanData property by reflection, because SetBorrowerPair below
            // is called on it. This line runs before the try, so a failure here does not reach the
            // alert below.
            LoanData loanData = (LoanData)loan.GetType().GetProperty("LoanData", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(loan, null);

            try
            {
                loaderControl.Visible = true;
                loaderLabel.Visible = true;

                foreach (EllieMae.Encompass.Forms.Control loanControl in pnlLoan.Controls)
                {
                    // Only ticked CheckBox controls are processed, and chkLoan0 is always
                    // excluded.
                    if (loanControl.GetType() == typeof(EllieMae.Encompass.Forms.CheckBox) && loanControl.ControlID != "chkLoan0" && ((EllieMae.Encompass.Forms.CheckBox)loanControl).Checked)
                    {
                        eligibleToUpdate = true;
                        #region Update Mapped Fields
                        // The Floify value sits in the TextBox whose ID is the checkbox ID with
                        // "chk" replaced by "txtFlo".
                        var fieldControl = (EllieMae.Encompass.Forms.TextBox)FindControl(loanControl.ControlID.Replace("chk", "txtFlo"));

                        // IDs containing "SF" carry a four-character suffix that
                        // SetCtrlIdStringFormat strips. Other IDs only lose their first five
                        // characters, e.g. "chkLn19" gives "19".
                        if (loanControl.ControlID.Contains("SF"))
                        {
                            ctrlId = SetCtrlIdStringFormat(loanControl);
                        }
                        else
                        {
                            ctrlId = loanControl.ControlID.Substring(5);
                        }

                        // Loan Purpose skips the option mapping and the prefixing. Its value comes
                        // from the Floify loanInfo data instead.
                        if (ctrlId.Equals("19"))//Loan Purpose
                        {
                            loan.Fields[ctrlId].Value = SetLoanPurposeStringFormat(flow1003Info, fieldControl.Text);
                            continue;
                        }

                        updateFieldValue = string.Empty;
                        // The break is unconditional, so only the first entry of
                        // EncompassFloifyMapping is searched.
                        foreach (var mappings in encompassFloifyMapping.EncompassFloifyMapping)
                        {
                            var options = mappings.Fields.Where(x => x.CtrlId == ctrlId).Select(y => y.Options).FirstOrDefault();
                            // If no option's EncompassText equals the displayed text,
                            // FirstOrDefault yields null and the raw TextBox text is written
                            // instead.
                            if (options != null)
                                updateFieldValue = options.Where(x => x.EncompassText == fieldControl.Text).Select(z => z.EncompassValue).FirstOrDefault();
                            break;
                        }

                        // The prefix is added only after the mapping lookup, because the mapping
                        // is keyed by the unprefixed ID.
                        ctrlId = SetCtrlIdPrefix(ctrlId);
                        loan.Fields[ctrlId].Value = !string.IsNullOrEmpty(updateFieldValue) ? updateFieldValue : fieldControl.Text;
                        #endregion
                    }
                }

                // Only pairs 1 to 6 have panels. Any further pair is still made active but matches
                // no case.
                for (int i = 0; i < Loan.BorrowerPairs.Count; i++)
                {
                    // Counts the realEstate entries of this pair's Floify data. The count is 0
                    // when there is no Floify data for this pair index.
                    var noOfFlowLiability = multipleFlows1003Info.ContainsKey(i) ? multipleFlows1003Info[i].SelectToken("realEstate").ToList().Count() : 0;
                    // Makes pair i the active pair, so field reads and writes inside
                    // UpdatePairInfoToEncompass apply to that pair.
                    loanData.SetBorrowerPair(loanData.GetBorrowerPairs()[i]);
                    #region Update Pair 1-6 Fields
                    switch (i + 1)
                    {
                        case 1:
                            // updateFieldValue and ctrlId carry whatever the loan-panel loop last
                            // left in them.
                            UpdatePairInfoToEncompass(i, fGuid, pnlBPair1, updateFieldValue, ctrlId, noOfFlowLiability);
                            break;
                        case 2:
                            UpdatePairInfoToEncompass(i, fGuid, pnlBPair2, updateFieldValue, ctrlId, noOfFlowLiability);
                            break;
                        case 3:
                            UpdatePairInfoToEncompass(i, fGuid, pnlBPair3, updateFieldValue, ctrlId, noOfFlowLiability);
                            break;
                        case 4:
                            UpdatePairInfoToEncompass(i, fGuid, pnlBPair4, updateFieldValue, ctrlId, noOfFlowLiability);
                            break;
                        case 5:
                            UpdatePairInfoToEncompass(i, fGuid, pnlBPair5, updateFieldValue, ctrlId, noOfFlowLiability);
                            break;
                        case 6:
                            UpdatePairInfoToEncompass(i, fGuid, pnlBPair6, updateFieldValue, ctrlId, noOfFlowLiability);
                            break;
                    }
                    #endregion
                }

                // Restores the pair that was active before the loop.
                loanData.SetBorrowerPair(CurrentBPair);
                EllieMae.Encompass.Automation.Macro.GoToForm("1003 Encompass - Floify Data Discrepancy");
            }
            catch (Exception ex)
            {
                // An exception stops the remaining updates. Fields already written keep their new
                // values.
                Alert(string.Format("An error occurred while updating the data. Error Message={0}; Please contact your System Administrator.", ex.Message));
            }
        }

        /// <summary>
        /// Bind Controls And Remove WhiteSpace
        /// </summary>
        private void BindControlsRemoveWhiteSpace(int i, string encFieldValue, string flowFieldInfo, int xx, int yy, string fieldTitle, List<Fields> mappingFields, string encCtrlId, string encFieldId, bool tabDiscrepancyCheck)
        {
            // Values count as equal after hyphens and whitespace are removed and case is ignored,
            // e.g. "123-45 6789" equals "123456789". An empty value and "n" also count as equal,
            // in either order.
            if (!(RemoveWhiteSpaces(encFieldValue).ToLower().Equals(RemoveWhiteSpaces(flowFieldInfo).ToLower())
                || ((RemoveWhiteSpaces(encFieldValue).ToLower().Equals("") && RemoveWhiteSpaces(flowFieldInfo).ToLower().Equals("n"))
                || (RemoveWhiteSpaces(encFieldValue).ToLower().Equals("n") && RemoveWhiteSpaces(flowFieldInfo).ToLower().Equals("")))))
            {
                // In tab-check mode no row is built. Only bPairTabDiscrepancy is raised, to mark
                // that the pair has a difference.
                if (!tabDiscrepancyCheck)
                {
                    if (!dataDiscrepancy)
                        dataDiscrepancy = true;

                    // The section header is shown on the first discrepancy only. AdjustPositionY
                    // then shifts the layout to make room for it.
                    if (lblSectionHeader != null && !lblSectionHeader.Visible)
                    {
                        lblSectionHeader.Visible = headerVisible = true;
                        AdjustPositionY(i, true);
                    }

                    BindPnlControls(i, encFieldValue, flowFieldInfo, encCtrlId, fieldTitle, mappingFields, encFieldId, false);
                }
                else
                    bPairTabDiscrepancy = true;
            }
        }

        /// <summary>
        /// Remove White Spaces
        /// </summary>
        private static string RemoveWhiteSpaces(string str)
        {
            // Null or empty input gives an empty string, so the comparisons above never see null.
            if (String.IsNullOrEmpty(str))
                return String.Empty;
            // Removes hyphens and all whitespace, then lowercases, e.g. " AB-12 c " becomes
            // "ab12c".
            return Regex.Replace(str.Replace("-", String.Empty), @"\s+", String.Empty).ToLower();
        }

        /// <summary>
        /// Set Date field String format
        /// </summary>
        private static string SetDateFormat(string str)
        {
            // DateTime.Parse throws on text it cannot read, so callers must pass a parseable date.
            return DateTime.Parse(str).ToString("MM/dd/yyyy");
        }

        /// <summary>
        /// Set Contact no String Format
        /// </summary>
        private static string SetContactNoStringFormat(string str)
        {
            // Keeps digits only, then groups the first ten as 3-3-4, e.g. "(555) 123 4567" becomes
            // "555-123-4567". Fewer than ten digits come back ungrouped, and extra digits stay
            // appended.
            return Regex.Replace(Regex.Replace(str, @"[^0-9]", ""), @"(\d{3})(\d{3})(\d{4})", "$1-$2-$3");
        }

        /// <summary>
        /// Set SSN String Format
        /// </summary>
        private static string SetSSNStringFormat(string str)
        {
            // Same approach in 3-2-4 groups, e.g. "123 45 6789" becomes "123-45-6789".
            return Regex.Replace(Regex.Replace(str, @"[^0-9]", ""), @"(\d{3})(\d{2})(\d{4})", "$1-$2-$3");
        }

        /// <summary>
        /// Set CtrlId prefix
        /// </summary>
        private static string SetCtrlIdPrefix(string ctrlId)
        {
            // IDs starting with "X" get "URLA.", e.g. "X123" becomes "URLA.X123". "Refi" becomes
            // "Constr.Refi", and any other ID is returned unchanged.
            if (ctrlId.StartsWith("X"))
            {
                return $"{"URLA."}{ctrlId}";
            }
            else if (ctrlId.Equals("Refi"))
            {
                return $"Constr.Refi";
            }
            return ctrlId;
        }

        /// <summary>
        /// Set Loan Purpose With Refi Reason
        /// </summary>
        private static string SetLoanPurposeStringFormat(JToken flow1003Info, string str)
        {
            string loanPurpose = string.Empty;
            string refiReason = string.Empty;
            // A missing token is read as an empty string. Only a refinance with one of the four
            // known reasons overrides str.
            loanPurpose = flow1003Info.SelectToken("loanInfo.loanPurpose") != null ? flow1003Info.SelectToken("loanInfo.loanPurpose").ToString() : string.Empty;
            refiReason = flow1003Info.SelectToken("loanInfo.refiReason") != null ? flow1003Info.SelectToken("loanInfo.refiReason").ToString() : string.Empty;
            if (loanPurpose == "refinance" && (refiReason == "lowerInterest" || refiReason == "limited"))
            {
                return "NoCash-Out Refinance";
            }
            else if (loanPurpose == "refinance" && (refiReason == "cashOut" || refiReason == "consolidate"))
            {
                return "Cash-Out Refinance";
            }
            return str;
        }

        /// <summary>
        /// Set Decimal Check String Format
        /// </summary>
        private static string SetDecimalCheckStringFormat(string str, string ctrlId, string updateFieldValue)
        {
            // Matches unsigned digits with at most one decimal point, e.g. "1200" becomes
            // "1200.00". Text like "1,200" or "-5" is returned unchanged.
            Regex floatRegex = new Regex(@"^\d+\.?\d*$");
            // updateFieldValue acts as a marker here. Any of the three names turns the two-decimal
            // formatting off, e.g. for dependent ages.
            if (floatRegex.IsMatch(str) && updateFieldValue != "NonDecimalStringFormat" && updateFieldValue != "DependentAge" && updateFieldValue != "DependentAgeCount")
            {
                return Convert.ToDecimal(str).ToString("0.00");
            }
            return str;
        }

        /// <summary>
        /// Set Discrepancy Icon String format
        /// </summary>
        private static string SetDiscrepancyIcon(Image iconImage)
        {
            // Returns the image as Base64 PNG text. The bytes are taken with ToArray before the
            // using blocks dispose the stream and the bitmap.
            using (MemoryStream memoryStream = new MemoryStream())
            {
                using (Bitmap bitmap = new Bitmap(iconImage))
                {
                    bitmap.Save(memoryStream, ImageFormat.Png);
                    return Convert.ToBase64String(memoryStream.ToArray());
                }
            }
        }

        /// <summary>
        /// Set CtrlId String format 
        /// </summary>
        private static string SetCtrlIdStringFormat(EllieMae.Encompass.Forms.Control ctrl)
        {
            // Drops the last four characters, then the first five, e.g. "chkLnX123SF01" becomes
            // "X123".
            return ctrl.ControlID.Remove(ctrl.ControlID.Length - 4).Substring(5);
        }

        /// <summary>
        /// Set DependentAge String Format
        /// </summary>
        private static string SetDependentsAge(string str)
        {
            // Removes the first and last character and all whitespace, e.g. "[3, 7]" becomes
            // "3,7". Input shorter than two characters throws.
            string dependents = str.Substring(1, str.Length - 2);
            return Regex.Replace(dependents, @"\s+", "");
        }

        /// <summary>
        /// Set Null Check
        /// </summary>
        private static string SetNullCheck(string str)
        {
            // "0.00", the form SetDecimalCheckStringFormat gives a zero, is turned into null.
            if (str == "0.00")
            {
                return null;
            }
            return str;
        }

        /// <summary>
        /// Set BankruptcyType
        /// </summary>
        private static string SetBankruptcyType(string bankruptcyTypes,string ctrlId)
        {
            // Each pair of IDs maps to one chapter. The result is "Y" when that chapter name
            // appears anywhere in bankruptcyTypes and "N" otherwise. Unknown IDs give null.
            switch (ctrlId)
            {
                case "X174":
                case "X178":
                    return bankruptcyTypes.Contains("chapter_7") ? "Y" : "N";
                case "X175":
                case "X179":
                    return bankruptcyTypes.Contains("chapter_11") ? "Y" : "N";
                case "X176":
                case "X180":
                    return bankruptcyTypes.Contains("chapter_12") ? "Y" : "N";
                case "X177":
                case "X181":
                    return bankruptcyTypes.Contains("chapter_13") ? "Y" : "N";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Get Encompass Token
        /// </summary>

        public async Task<AuthResponse> GetEncompassAuthToken()
        {
            // On any failure the method returns this empty AuthResponse rather than null.
            AuthResponse authToken = new AuthResponse();
            try
            {
                string apiUrl = string.Empty;
                apiUrl = AppData.CdoConfig.EncompassServiceConfig.AuthToken;
                // ConfigureAwait(false) lets the code after the await resume without the captured
                // context.
                var tokenResponse = await httpService.PostAsync<AuthResponse>(apiUrl, null, true,false,false).ConfigureAwait(false);
                if (tokenResponse != null && tokenResponse.Success && tokenResponse.Data != null)
                {
                    authToken = tokenResponse.Data;
                    LogMessage("INFO", string.Format("Retriving Authentication token of encompass"), true);
                }
                else if (tokenResponse != null && tokenResponse.Error != null)
                {
                    // Shows the same message as the catch block below. A null response with no
                    // Error shows nothing and returns the empty token.
                    Alert("Unable to link REO Mortgage in VOL, please contact System Administrator.");
                }

            }
            catch (Exception)
            {
                Alert("Unable to link REO Mortgage in VOL, please contact System Administrator.");
            }
            return authToken;
        }

    }
}
