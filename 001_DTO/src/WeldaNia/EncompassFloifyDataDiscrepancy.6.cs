/*
 * Pushes Floify borrower-pair values into the open Encompass loan and links Encompass mortgage
 * liabilities to REO properties, with form and logging helpers. UpdatePairInfoToEncompass reads
 * each checked row of a pair panel and writes the Floify text, or a mapped option value, into
 * Loan.Fields. It commits once, and when both a liability ("FL") and a REO ("FM") field were
 * written it calls LinkReoAndLiability. That method matches liabilities to Floify property loans,
 * gets REO and VOL ids through GeLoanInfoAPI, and sends them with UpdateVolsReoId. Shared form
 * fields (loanAPI, tokenGenerated, liabilityUpdate, reoUpdate, eligibleToUpdate) carry state
 * between these calls.
 */
using EllieMae.Encompass.Forms;
using DTO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Services;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Linq;
using Config;
using ClientSession = EllieMae.EMLite.RemotingServices.Session;
using Macro = EllieMae.Encompass.Automation.Macro;

namespace WeldaNia
{
    /// <summary>
    /// Class for Auto - Sync Loan to Floify 
    /// </summary>
    public partial class EncompassFloifyDataDiscrepancy : EllieMae.Encompass.Forms.Form
    {
        /// <summary>
        /// Method to get a loan information from Encompass
        /// </summary>
        /// <param name="loanGuid"></param>
        /// <param name="token"></param>
        /// <returns>loanResponse Object</returns>
        public async Task<LoanApiResponse> GeLoanInfoAPI(string loanGuid, AuthResponse token)
        {
            // Starts as an empty response, so callers get a non-null object when the guid or token
            // is null or the request fails.
            LoanApiResponse loanInfo = new LoanApiResponse();
            EllieMae.Encompass.BusinessObjects.Loans.Loan loan = Loan;
            // The loan lock is released while the API call runs. Because the catch swallows every
            // exception raised inside the try, Lock and Refresh below are reached after both
            // success and failure.
            loan.Unlock();
            try
            {
                if (loanGuid != null && token != null)
                {
                    // The configured RetriveLoan template takes the loan guid as {0}.
                    string apiUrl = string.Format(AppData.CdoConfig.EncompassServiceConfig.RetriveLoan, loanGuid) ?? "";


                    // ConfigureAwait(false) lets the rest of this method, including Lock and
                    // Refresh, resume on a thread-pool thread rather than the caller's context.
                    var loanResponse = await this.httpService.GetAsync<LoanApiResponse>(apiUrl, false, true, false).ConfigureAwait(false);
                    // Only a successful response carrying Data replaces the empty default. A
                    // response with neither Data nor Error leaves the default in place without any
                    // message.
                    if (loanResponse != null && loanResponse.Success && loanResponse.Data != null)
                    {
                        loanInfo = loanResponse.Data;
                        LogMessage("INFO", string.Format("Retriving loan information from encompass"), true);
                    }
                    else if (loanResponse != null && loanResponse.Error != null)
                    {
                        // Calls Macro.Alert directly, so unlike the Alert helper this message is
                        // not written to the log file.
                        Macro.Alert("Unable to link REO Mortgage in VOL, please contact System Administrator.");
                    }
                }
            }

            catch (Exception)
            {
                // Any exception is reduced to this alert, and the empty default is still returned.
                Macro.Alert("Unable to link REO Mortgage in VOL, please contact System Administrator.");
            }
            loan.Lock();
            loan.Refresh();
            return loanInfo;
        }

        /// <summary>
        /// Method to Link REO & Loan
        /// </summary>
        /// <param name="loanId"></param>
        /// <param name="floifyReoCount"></param>
        private async void LinkReoAndLiability(int i, string loanId, int floifyReoCount)
        {

            // Each entry is an anonymous object that pairs a VOL id with a REO reference {id, type
            // "ReoProperty"}. The whole list becomes the PATCH body.
            List<object> reoLinkedLiabilities = new List<object>();

            // k indexes both Floify's realEstate list for pair i and
            // loanAPI.Applications[i].ReoProperties. This relies on the two lists being in the
            // same order.
            for (int k = 0; k < floifyReoCount; k++)
            {
                if (multipleFlows1003Info[i].SelectToken("realEstate") != null)
                {
                    List<JToken> realEstate = multipleFlows1003Info[i].SelectToken("realEstate").ToList();

                    // A property without loans, such as one owned outright, is skipped.
                    if (realEstate[k].SelectToken("propertyLoans") != null)
                    {
                        List<JToken> propertyLoan = realEstate[k].SelectToken("propertyLoans").ToList();

                        for (int l = 0; l < propertyLoan.Count(); l++)
                        {
                            // loanMapIndex is the 1-based liability number used in Encompass field
                            // ids, running from 1 to Loan.Liabilities.Count.
                            int loanMapIndex = 1;
                            while (loanMapIndex < Loan.Liabilities.Count + 1)
                            {
                                // Pads the number to two digits. Index 3 gives FL0308 (type),
                                // FL0302 (creditor), FL0313 (balance) and FL0311 (payment); index
                                // 12 gives FL1208.
                                string fl = loanMapIndex < 10 ? "FL0" : "FL";
                                // Only liabilities whose type field is "MortgageLoan" are
                                // compared.
                                if (Loan.Fields[string.Format("{0}{1}08", fl, loanMapIndex)].Value.ToString() == "MortgageLoan")
                                {
                                    // A match needs an exact creditor name, plus balance and
                                    // monthly payment that are equal after both sides are
                                    // normalised. If one Floify loan matches several liabilities,
                                    // one link is added for each match.
                                    if (Loan.Fields[string.Format("{0}{1}02", fl, loanMapIndex)].Value.ToString() == propertyLoan[l].SelectToken("creditorName").ToString() &&
                                        SetNullCheck(Loan.Fields[string.Format("{0}{1}13", fl, loanMapIndex)].Value.ToString()) == SetDecimalCheckStringFormat(propertyLoan[l].SelectToken("balance").ToString(), null, null) &&
                                        SetNullCheck(Loan.Fields[string.Format("{0}{1}11", fl, loanMapIndex)].Value.ToString()) == SetDecimalCheckStringFormat(propertyLoan[l].SelectToken("monthlyPayment").ToString(), null, null))
                                    {
                                        // When tokenGenerated is false, a new token and loan fetch
                                        // run before every match. When it is true, the loanAPI
                                        // already held in the field supplies the ids.
                                        if (!tokenGenerated)
                                        {
                                            AppData.AuthResponse = await GetEncompassAuthToken();
                                            loanAPI = await GeLoanInfoAPI(loanId, AppData.AuthResponse);
                                        }
                                        // A failed loan fetch returns no Applications, and
                                        // nothing is linked.
                                        if (loanAPI != null && loanAPI.Applications != null)
                                        {
                                            // Applications[i] uses the same pair index i as the
                                            // Floify flow list.
                                            var reoProperty = new
                                            {
                                                id = loanAPI.Applications[i].ReoProperties[k].Id,
                                                type = "ReoProperty"
                                            };
                                            // Vols is 0-based while field numbering is 1-based, so
                                            // liability FL03 maps to Vols[2].
                                            var linkedLiability = new
                                            {
                                                id = loanAPI.Applications[i].Vols[loanMapIndex - 1].Id,
                                                linkedLiability = reoProperty
                                            };

                                            reoLinkedLiabilities.Add(linkedLiability);
                                        }
                                    }
                                }
                                loanMapIndex++;
                            }
                        }
                    }
                }
            }

            // Sends one PATCH after all matching finishes, even with an empty list, as long as
            // loan data with Applications is available.
            if (loanAPI != null && loanAPI.Applications != null)
            {
                // Called without awaiting, so failures there surface only through that method's
                // own alerts and log entries.
                UpdateVolsReoId(loanId, loanAPI.Applications[i].Id, reoLinkedLiabilities, AppData.AuthResponse);
            }
        }

        /// <summary>
        /// Method to Update Data into Encompass in Vols
        /// </summary>
        /// <param name="loanGuid"></param>
        /// <param name="applicationId"></param>
        /// <param name="token"></param>
        /// <param name="reoLinkedLiabilities"></param>
        private async void UpdateVolsReoId(string loanGuid, string applicationId, List<object> reoLinkedLiabilities, AuthResponse token)
        {
            EllieMae.Encompass.BusinessObjects.Loans.Loan loan = Loan;
            // Uses the same unlock, call, lock and refresh sequence as GeLoanInfoAPI. Caught
            // exceptions still reach Lock and Refresh.
            loan.Unlock();
            try
            {
                if (loanGuid != null && applicationId != null && reoLinkedLiabilities != null && token != null)
                {
                    // The UpdateVOLs template takes the loan guid as {0} and the application id as
                    // {1}. The configured API server base is prepended here.
                    string updateVolsUrl = string.Format(AppData.CdoConfig.EncompassServiceConfig.UpdateVOLs, loanGuid, applicationId);
                    string apiUrl = AppData.CdoConfig.EncompassServiceConfig.EncompassAPIServer + updateVolsUrl;

                    var updateResponse = await this.httpService.PatchAsync<object>(apiUrl, reoLinkedLiabilities, false, true, false).ConfigureAwait(false); ;
                    // The INFO entry is written for every completed PATCH, before the error check
                    // below.
                    LogMessage("INFO", string.Format("Updating Vols ReoId"), true);
                    if (updateResponse != null && updateResponse.Error != null)
                    {
                        // The Alert helper also records the message at ERROR level in the log.
                        Alert("Unable to link REO Mortgage in VOL, please contact System Administrator.");
                    }
                }
            }
            catch (Exception)
            {
                Alert("Unable to link REO Mortgage in VOL, please contact System Administrator.");
            }
            loan.Lock();
            loan.Refresh();
        }

        /// <summary>
        /// Method to show alerts
        /// </summary>
        /// <param name="message"></param>
        private void Alert(string message)
        {
            // Shows the message box first, then writes it to the log with the ERROR level.
            Macro.Alert(message);
            LogMessage("ERROR", message, true);
        }

        /// <summary>
        /// Method to log information
        /// </summary>
        /// <param name="messageType"></param>
        /// <param name="message"></param>
        private void LogMessage(string messageType, string message, bool log = true)
        {
            // Any failure while logging, such as a missing path or a locked file, is swallowed so
            // that logging never interrupts the sync.
            try
            {
                if (log)
                {
                    string sLogPath = AppData.CdoConfig.EncompassServiceConfig.LogFilePath;
                    // 10485760 is 10 × 1024 × 1024 bytes. The size is read once per call.
                    FileInfo fileInfo = new FileInfo(sLogPath);
                    // check file size has exceeded 10MB
                    if (fileInfo.Exists && fileInfo.Length > 10485760L)
                    {
                        // The path is expected to end in ".log"; for "C:\logs\sync.log" this
                        // yields "C:\logs\sync_Backup_05-14-2024.log" with the current date. A
                        // second rollover on the same day adds the time to the name.
                        string backupPath = sLogPath.Substring(0, sLogPath.Length - ".log".Length) + "_Backup_" + DateTime.Now.ToString("MM-dd-yyyy") + ".log";
                        if (File.Exists(backupPath))
                            backupPath = backupPath.Substring(0, backupPath.Length - ".log".Length) + DateTime.Now.ToString("_HH-mm-ss-fff") + ".log";
                        // After the move, sLogPath no longer exists, so the append-mode writer
                        // below creates a new file there.
                        fileInfo.MoveTo(backupPath);
                    }
                    // The file is opened and closed for each message, and append mode keeps
                    // earlier entries.
                    using (StreamWriter sw = new StreamWriter(sLogPath, true))
                    {
                        // Each entry holds the local timestamp, a fixed tag, the level in brackets
                        // and the message.
                        sw.WriteLine(DateTime.Now.ToString() + " [Encompass/FloifyDataSync] [" + messageType + "]: " + message);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Method to get Borrower & Coborrower Information from Floify
        /// </summary>
        /// <param name="flowId"></param>
        /// <returns>borrowerInfoResponse object</returns>
        private async Task<BorrowerPairResponse> GetBorrowerPairInfo(string flowId)
        {
            // An empty response is returned whenever the call does not produce data.
            BorrowerPairResponse pairInfo = new BorrowerPairResponse();
            // The configured RetriveBorrowerPair template takes the flow id as {0}.
            string apiURL = string.Format(AppData.CdoConfig.FloifyServiceConfig.RetriveBorrowerPair, flowId);

            // No ConfigureAwait here, so the method resumes on the caller's synchronization
            // context when one exists.
            var borrowerInfoResponse = await this.httpService.GetAsync<BorrowerPairResponse>(apiURL, false, false, true);

            // Any successful response that has Data is accepted here and logged at INFO level.
            if (borrowerInfoResponse.Success && borrowerInfoResponse.Data != null)
            {
                pairInfo = borrowerInfoResponse.Data;
                LogMessage("INFO", string.Format("Fetching floify borrower pair information for flow Id: {0}", flowId), true);
            }

            else if (borrowerInfoResponse != null && borrowerInfoResponse.Success && borrowerInfoResponse.Data != null && (borrowerInfoResponse.Data.ToString().Contains("error") || borrowerInfoResponse.Data.ToString().Equals("[]")))
            {
                Alert("Loan#=" + "{0} doesn't have the Flow");
            }

            else if (borrowerInfoResponse != null && borrowerInfoResponse.Error != null)
            {
                // Shows and logs the nested error message from the service.
                Alert(borrowerInfoResponse.Error.Error.Message);
            }

            return pairInfo;
        }

        /// <summary>
        /// Method to change Image position for various borrower button
        /// </summary>
        /// <param name="imgPairBtnValidate"></param>
        /// <param name="i"></param>
        private void SetMultiPairsImgPosition(EllieMae.Encompass.Forms.Image imgPairBtnValidate, int i)
        {
            // i is the zero-based pair index, and y stays at 25. x is 230, then 316, then grows by
            // 70 per pair up to 666 for index 6. Other values place nothing.
            switch (i)
            {
                case 0:
                    {
                        pnlForm.Controls.Insert(imgPairBtnValidate, new Point(230, 25));
                        break;
                    }
                case 1:
                    {
                        pnlForm.Controls.Insert(imgPairBtnValidate, new Point(316, 25));
                        break;
                    }
                case 2:
                    {
                        pnlForm.Controls.Insert(imgPairBtnValidate, new Point(386, 25));
                        break;
                    }
                case 3:
                    {
                        pnlForm.Controls.Insert(imgPairBtnValidate, new Point(456, 25));
                        break;
                    }
                case 4:
                    {
                        pnlForm.Controls.Insert(imgPairBtnValidate, new Point(526, 25));
                        break;
                    }
                case 5:
                    {
                        pnlForm.Controls.Insert(imgPairBtnValidate, new Point(596, 25));
                        break;
                    }
                case 6:
                    {
                        pnlForm.Controls.Insert(imgPairBtnValidate, new Point(666, 25));
                        break;
                    }
            }
        }

        /// <summary>
        /// Method to reset the Panel Controls
        /// </summary>
        /// <param name="i"></param>
        /// <param name="encompassFloifyMapping"></param>
        /// <param name="AlternateNamesCount"></param>
        /// <param name="bPairTabDiscrepancyChk"></param>
        private async Task BindPairControls(int i, DataDiscrepancy encompassFloifyMapping, int AlternateNamesCount, bool bPairTabDiscrepancyChk = false)
        {
            // Here i is 1-based, so 1 maps to pnlBPair1 through 6 to pnlBPair6. Any other value,
            // including 0, binds nothing.
            switch (i)
            {
                case 1:
                    {
                        await BindControls(i, pnlBPair1, encompassFloifyMapping, AlternateNamesCount, bPairTabDiscrepancyChk).ConfigureAwait(false);
                        break;
                    }
                case 2:
                    {
                        await BindControls(i, pnlBPair2, encompassFloifyMapping, AlternateNamesCount, bPairTabDiscrepancyChk).ConfigureAwait(false);
                        break;
                    }
                case 3:
                    {
                        await BindControls(i, pnlBPair3, encompassFloifyMapping, AlternateNamesCount, bPairTabDiscrepancyChk).ConfigureAwait(false);
                        break;
                    }
                case 4:
                    {
                        await BindControls(i, pnlBPair4, encompassFloifyMapping, AlternateNamesCount, bPairTabDiscrepancyChk).ConfigureAwait(false);
                        break;
                    }
                case 5:
                    {
                        await BindControls(i, pnlBPair5, encompassFloifyMapping, AlternateNamesCount, bPairTabDiscrepancyChk).ConfigureAwait(false);
                        break;
                    }
                case 6:
                    {
                        await BindControls(i, pnlBPair6, encompassFloifyMapping, AlternateNamesCount, bPairTabDiscrepancyChk).ConfigureAwait(false);
                        break;
                    }
            }
        }

        /// <summary>
        /// Method to Bind Controls for borrower pair Tabs
        /// </summary>
        /// <param name="i"></param>
        /// <param name="encFieldValue"></param>
        /// <param name="flowFieldInfo"></param>
        /// <param name="ctrlId"></param>
        /// <param name="fieldTitle"></param>
        /// <param name="mappingFields"></param>
        /// <param name="encFieldId"></param>
        /// <param name="pnlInfo"></param>
        /// <param name="positionY"></param>
        private void BindMultiplePairsControls(int i, string encFieldValue, string flowFieldInfo, string ctrlId, string fieldTitle, List<Fields> mappingFields, string encFieldId, EllieMae.Encompass.Forms.Panel pnlInfo, int positionY)
        {
            // lbl, txtEnc, txtFlo and chk are form fields that are reassigned for each row, so
            // after a call they refer to the last row built.
            lbl = new EllieMae.Encompass.Forms.Label();
            // Ids follow prefix + "P" + pair + ctrlId. For example, i=2 with ctrlId "FL0302" gives
            // lblP2FL0302, txtEncP2FL0302, txtFloP2FL0302 and chkP2FL0302, and
            // UpdatePairInfoToEncompass depends on this pattern.
            lbl.ControlID = string.Format("{0}P{1}{2}", "lbl", i, ctrlId);
            pnlInfo.Controls.Insert(lbl, new System.Drawing.Point(20, positionY));
            lbl.Size = new System.Drawing.Size(650, 30);
            // With no title given, the title is taken from the mapping field whose FieldId equals
            // encFieldId, so that id is expected to be present in mappingFields.
            lbl.Text = string.IsNullOrEmpty(fieldTitle) ? mappingFields.Find(x => x.FieldId == encFieldId).Title : fieldTitle;
            lbl.Font = htmlNormalFont;

            txtEnc = new EllieMae.Encompass.Forms.TextBox();
            txtEnc.ControlID = string.Format("{0}P{1}{2}", "txtEnc", i, ctrlId);
            // The four columns sit at x 20, 700, 1050 and 1400 on the same row position.
            pnlInfo.Controls.Insert(txtEnc, new System.Drawing.Point(700, positionY));
            txtEnc.Size = new System.Drawing.Size(300, 25);

            txtEnc.Font = htmlNormalFont;
            txtEnc.Text = encFieldValue;
            // Both value boxes are disabled and grey, so the checkbox is the only control a user
            // can change in the row.
            txtEnc.Enabled = false;
            txtEnc.BackColor = System.Drawing.Color.FromArgb(245, 245, 245);
            txtEnc.BorderColor = System.Drawing.Color.FromArgb(170, 170, 170);

            txtFlo = new EllieMae.Encompass.Forms.TextBox();
            txtFlo.ControlID = string.Format("{0}P{1}{2}", "txtFlo", i, ctrlId);
            pnlInfo.Controls.Insert(txtFlo, new System.Drawing.Point(1050, positionY));
            txtFlo.Size = new System.Drawing.Size(300, 25);
            txtFlo.Font = htmlNormalFont;
            txtFlo.Text = flowFieldInfo;
            txtFlo.Enabled = false;
            txtFlo.BackColor = System.Drawing.Color.FromArgb(245, 245, 245);
            txtFlo.BorderColor = System.Drawing.Color.FromArgb(170, 170, 170);

            chk = new EllieMae.Encompass.Forms.CheckBox();
            chk.ControlID = string.Format("{0}P{1}{2}", "chk", i, ctrlId);
            pnlInfo.Controls.Insert(chk, new System.Drawing.Point(1400, positionY));
            chk.Text = string.Empty;
            // The handler is attached to Click, so it runs on user clicks and not when Checked is
            // set in code, as in PnlAllControlsChecked.
            chk.Click += new EventHandler(chk_CheckedChanged);
        }

        /// <summary>
        /// Method to Update Borrower Pair Information into Encompass
        /// </summary>
        /// <param name="i"></param>
        /// <param name="loanId"></param>
        /// <param name="pnlBPair"></param>
        /// <param name="encompassUpdateValue"></param>
        /// <param name="ctrlId"></param>
        /// <param name="floifyReoCount"></param>
        private void UpdatePairInfoToEncompass(int i, string loanId, EllieMae.Encompass.Forms.Panel pnlBPair, dynamic encompassUpdateValue, string ctrlId, int floifyReoCount)
        {
            // Every checked checkbox except the pair's chkLoan{i+1} box is one field to write.
            // Here i is zero-based.
            foreach (EllieMae.Encompass.Forms.Control ctrl in pnlBPair.Controls)
            {
                if (ctrl.GetType() == typeof(EllieMae.Encompass.Forms.CheckBox) && ctrl.ControlID != string.Format("{0}{1}", "chkLoan", i + 1) && ((EllieMae.Encompass.Forms.CheckBox)ctrl).Checked)
                {
                    // Once any row is checked, the commit below runs.
                    eligibleToUpdate = true;
                    // Swapping the prefix finds the Floify value box, so chkP2FL0302 becomes
                    // txtFloP2FL0302.
                    EllieMae.Encompass.Forms.TextBox txtFloField = (EllieMae.Encompass.Forms.TextBox)FindControl(ctrl.ControlID.Replace("chk", "txtFlo"));
                    if (ctrl.ControlID.Contains("SF"))
                    {
                        ctrlId = SetCtrlIdStringFormat(ctrl);
                        // A 7-character result from SetCtrlIdStringFormat loses its last
                        // character.
                        ctrlId = ctrlId.Length == 7 ? ctrlId.Remove(ctrlId.Length - 1) : ctrlId;
                    }
                    else
                    {
                        // Substring(5) drops "chkP" and one pair digit, so chkP2FL0302 becomes
                        // FL0302. This assumes a single-digit pair number.
                        ctrlId = ctrl.ControlID.Substring(5);
                    }
                    encompassUpdateValue = string.Empty;

                    // Skip(1) ignores the first mapping group, and the break below ends the loop
                    // after one pass, so only the second group is consulted.
                    foreach (EncompassFloifyMapping mapping in encompassFloifyMapping.EncompassFloifyMapping.Skip(1))
                    {
                        // Takes the option list of the field whose CtrlId equals ctrlId, or null
                        // when there is none.
                        var subFieldOptions = mapping.Fields.Where(x => x.CtrlId == ctrlId).Select(y => y.Options).FirstOrDefault();
                        //As BorrowerOtherIncome field would be have multiple Meta data hence fetching options to compare and update encompass information
                        var borrowerOtherIncomeSubField2Options = mapping.Fields.Find(x => x.CtrlId == "borrowerOtherIncome").SubFields[1].Options;
                        // The fallback collects options from subfields whose CtrlId starts with
                        // ctrlId's leading letters and ends with its last two characters. For
                        // "FL0308" that means the prefix "FL" and the suffix "08".
                        if (subFieldOptions == null && mapping.Fields.Where(x => x.SubFields != null).SelectMany(y => y.SubFields).Where(z => z.Options != null && z.CtrlId.StartsWith(Regex.Match(ctrlId, "^([a-z]*)", RegexOptions.IgnoreCase).Value) && z.CtrlId.EndsWith(ctrlId.Substring(ctrlId.Length - 2, 2))) != null)
                        {
                            subFieldOptions = null;
                            subFieldOptions = mapping.Fields.Where(x => x.SubFields != null).SelectMany(y => y.SubFields).Where(z => z.Options != null && z.CtrlId.StartsWith(Regex.Match(ctrlId, "^([a-z]*)", RegexOptions.IgnoreCase).Value) && z.CtrlId.EndsWith(ctrlId.Substring(ctrlId.Length - 2, 2))).SelectMany(j => j.Options).ToList();
                        }
                        // Chooses the EncompassValue whose EncompassText equals the Floify text,
                        // or null when none matches.
                        encompassUpdateValue = subFieldOptions.Where(x => x.EncompassText == txtFloField.Text).Select(z => z.EncompassValue).FirstOrDefault();
                        // When nothing matched, the options of borrowerOtherIncome's second
                        // subfield are tried.
                        encompassUpdateValue = string.IsNullOrEmpty(encompassUpdateValue) ? borrowerOtherIncomeSubField2Options.Where(x => x.EncompassText == txtFloField.Text).Select(z => z.EncompassValue).FirstOrDefault() : encompassUpdateValue;
                        break;
                    }

                    // Both flags are only ever raised here and not cleared here, so they build up
                    // across rows.
                    liabilityUpdate = ctrlId.Contains("FL") ? true : liabilityUpdate;
                    reoUpdate = ctrlId.Contains("FM") ? true : reoUpdate;
                    // SetCtrlIdPrefix turns the control id into the Encompass field id that is
                    // written below.
                    ctrlId = SetCtrlIdPrefix(ctrlId);
                    //Update Values in Encompass for loans - USDABorrRefTypeFace2FaceMethod
                    if ((ctrlId == "4143" || ctrlId == "4131") && txtFloField.Text == "Y")
                    {
                        Loan.Fields[ctrlId].Value = "FaceToFace";
                    }
                    else
                    {
                        // A mapped option value takes priority; otherwise the raw Floify text is
                        // stored.
                        Loan.Fields[ctrlId].Value = string.IsNullOrEmpty(encompassUpdateValue) ? txtFloField.Text : encompassUpdateValue;
                    }
                }
            }
            if (eligibleToUpdate)
            {
                // One Commit saves every field written in the loop above.
                Loan.Commit();

                // REO linking needs both a liability and a REO write. After it starts, only
                // reoUpdate is reset.
                if (liabilityUpdate && reoUpdate)
                {
                    LinkReoAndLiability(i, loanId, floifyReoCount);
                    reoUpdate = false;
                }
            }
        }

        /// <summary>
        /// Method to Check or UnCheck all controls
        /// </summary>
        /// <param name="pnlInfo"></param>
        /// <param name="chkValue"></param>
        private void PnlAllControlsChecked(EllieMae.Encompass.Forms.Panel pnlInfo, bool chkValue)
        {
            // This includes the select-all checkbox itself.
            foreach (EllieMae.Encompass.Forms.Control ctrl in pnlInfo.Controls)
            {
                if (ctrl.GetType() == typeof(EllieMae.Encompass.Forms.CheckBox))
                {
                    ((EllieMae.Encompass.Forms.CheckBox)ctrl).Checked = chkValue;
                }
            }
        }

        /// <summary>
        /// Method for Select All Uncheck when any one of selcted control is unchecked on click events
        /// </summary>
        /// <param name="pnlInfo"></param>
        /// <param name="selectAllCtrlId"></param>
        private void SelectAllUnCheck(EllieMae.Encompass.Forms.Panel pnlInfo, string selectAllCtrlId)
        {
            // Stays 'Y' until another checkbox is found unchecked. After that, the remaining
            // controls are not examined.
            char eligibleForSelectAllCheck = 'Y';
            foreach (EllieMae.Encompass.Forms.Control ctrl in pnlInfo.Controls)
            {
                if (ctrl.GetType() == typeof(EllieMae.Encompass.Forms.CheckBox) && eligibleForSelectAllCheck == 'Y' && ctrl.ControlID != selectAllCtrlId)
                {
                    if (!((EllieMae.Encompass.Forms.CheckBox)ctrl).Checked)
                    {
                        eligibleForSelectAllCheck = 'N';
                    }
                }
            }
            EllieMae.Encompass.Forms.CheckBox selectAllChk = (EllieMae.Encompass.Forms.CheckBox)pnlInfo.Controls.Find(selectAllCtrlId);
            if (selectAllChk != null)
            {
                // Select-all mirrors whether every other checkbox is checked. A panel with no
                // other checkboxes leaves it checked.
                selectAllChk.Checked = eligibleForSelectAllCheck == 'Y' ? true : false;
            }
        }

        #region Loader methods
        private void AddLoader()
        {
            // Searches the host main window recursively and uses the first "tabControl" found, so
            // at least one match is expected.
            System.Windows.Forms.Control[] ctrls = ClientSession.MainForm.Controls.Find("tabControl", true);
            tab = ctrls[0] as System.Windows.Forms.TabControl;
            tabPage = tab.TabPages[tab.SelectedIndex];
            // The loader is shown only when the selected tab is the loan tab page.
            if (tabPage != null && tabPage.Name.Equals("loanTabPage"))
            {
                loaderControl = tabPage.Controls.Find("pictureBoxLoader", true)[0] as PictureBox;
                loaderLabel = tabPage.Controls.Find("lblLoaderCaption", true)[0] as System.Windows.Forms.Label;
                // The caption is moved to a fixed position each time the loader is shown.
                loaderLabel.Location = new Point(1012, 510);
                loaderControl.Visible = true;
                loaderLabel.Visible = true;
            }
        }

        private void DisableLoader()
        {
            // Uses the controls stored by AddLoader, so AddLoader must have found them earlier.
            loaderControl.Visible = false;
            loaderLabel.Visible = false;
        }
        #endregion
    }

}
