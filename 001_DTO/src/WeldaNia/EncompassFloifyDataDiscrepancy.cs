/*
 * Builds an Encompass form that compares a loan's Encompass data with the 1003 data held in Floify
 * and shows where they differ. On load it resolves the user's Floify configuration, copying the
 * session-wide config into a per-user custom data object and routing to the branch-mapping form
 * when the user has no credentials yet. With credentials, it reads a field mapping and fetches the
 * loan's Floify flows. It then switches the loan through each borrower pair in turn, downloads
 * that pair's 1003 and builds a button and a hidden panel for each section. The shared state
 * (`loanData`, `borrowerPairs`, `flows`, `floifyBorrowerPairsInfo`, `loanNumber`) must be filled
 * in `GenerateDynamicControl` before `SetPairDiscrepancy` runs.
 */
using Config;
using DTO;
using EllieMae.EMLite.DataEngine;
using BorrowerPair = EllieMae.EMLite.DataEngine.BorrowerPair;
using EllieMae.Encompass.Automation;
using EllieMae.Encompass.BusinessObjects.Loans;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;


namespace WeldaNia
{
    public partial class EncompassFloifyDataDiscrepancy : EllieMae.Encompass.Forms.Form
    {
        #region Variables
        /// <summary>
        /// One header label per section, created later by `BindHeaderLabel`. Every one of them sits
        /// at the same point in `pnlHeaderInfo`, so only its Visible flag decides which one is
        /// seen.
        /// </summary>
        EllieMae.Encompass.Forms.Label lblLoanHeaderMsg, lblPair1HeaderMsg, lblPair2HeaderMsg, lblPair3HeaderMsg, lblPair4HeaderMsg, lblPair5HeaderMsg, lblPair6HeaderMsg;
        /// <summary>
        /// Borrower-pair name labels, all placed at the same point in `pnlHeader` and shown or
        /// hidden per pair.
        /// </summary>
        EllieMae.Encompass.Forms.Label lblPair1FullName, lblPair2FullName, lblPair3FullName, lblPair4FullName, lblPair5FullName, lblPair6FullName;

        /// <summary>
        /// Scratch label reused for one-off messages, such as the "doesn't have the Flow" notice in
        /// `GenerateDynamicControl`.
        /// </summary>
        EllieMae.Encompass.Forms.Label lbl;
        EllieMae.Encompass.Forms.TextBox txtEnc, txtFlo;
        EllieMae.Encompass.Forms.CheckBox chk;


        /// <summary>
        /// Cleared before each pair's controls are bound, so the value always describes the pair
        /// currently being processed.
        /// </summary>
        bool discrepancy;
        /// <summary>
        /// 10 * 1024 * 1024 = 10,485,760 bytes.
        /// </summary>
        const int TenMegaBytes = 10 * 1024 * 1024;

        private PictureBox loaderControl;
        private Label loaderLabel;
        private TabControl tab;
        private TabPage tabPage;
        /// <summary>
        /// Value of loan field 364, set in `GenerateDynamicControl` and reused in the 1003 download
        /// and in the pair error messages.
        /// </summary>
        string loanNumber;
        #endregion
        public override void CreateControls()
        {
            // Looks up controls declared on the form designer surface. `Form1_Load` depends on the
            // Load handler hooked here, and the panels must be found before `OpenForm` styles
            // them.
            Form1 = (EllieMae.Encompass.Forms.Form)FindControl("Form1");
            Form1.Load += new System.EventHandler(Form1_Load);
            pnlForm = (EllieMae.Encompass.Forms.Panel)FindControl("pnlForm");
            pnlHeader = (EllieMae.Encompass.Forms.Panel)FindControl("pnlHeader");
            pnlHeaderInfo = (EllieMae.Encompass.Forms.Panel)FindControl("pnlHeaderInfo");
        }

        private void Form1_Load(object sender, System.EventArgs e)
        {
            // `LoadForm` is async void and is not awaited, so the Load event returns while the
            // Floify calls are still running.
            LoadForm();
        }
        private async void LoadForm()
        {
            try
            {
                // `CdoConfig` is reached through the type name, so it outlives this form. Clearing
                // it first stops a config from an earlier load from passing the checks below.
                DTO.AppData.CdoConfig = null;
                GetUserCDO();
                // Full credentials (both Authorization and XAPIKEY) mean the user is already set
                // up, so the discrepancy view is built directly.
                if (DTO.AppData.CdoConfig != null && DTO.AppData.CdoConfig.FloifyServiceConfig != null && DTO.AppData.CdoConfig.FloifyServiceConfig.Authorization != null && DTO.AppData.CdoConfig.FloifyServiceConfig.XAPIKEY != null)
                {
                    await OpenForm();
                }
                else if (DTO.AppData.CdoConfig == null || (DTO.AppData.CdoConfig != null && DTO.AppData.CdoConfig.FloifyServiceConfig != null && DTO.AppData.CdoConfig.FloifyServiceConfig.Authorization == null && DTO.AppData.CdoConfig.FloifyServiceConfig.XAPIKEY == null))
                {
                    // Reached when the user has no per-user config, or when it has Floify settings
                    // with both credentials null. A config with no Floify section, or with only
                    // one credential set, goes to the alert instead.
                    SaveUserCDO();
                    await OpenForm(true);
                }
                else
                {
                    // The configuration is present but only partly usable, so nothing is copied or
                    // opened.
                    EllieMae.Encompass.Automation.Macro.Alert("Floify App configuration is missing. Please contact your Encompass Admin to fix it");
                }
            }
            catch (Exception)
            {

                Alert($"An error occurred while loading the form. Please contact your System Administrator.");
            }
        }

        private void CheckCoBorrower()
        {
            // `&&` binds tighter than `||`, so this reads as (4004 non-empty) OR (4006 non-empty).
            // Either field alone is enough to set `coBorrower`.
            if (EncompassApplication.CurrentLoan.Fields["4004"].Value != null && !EncompassApplication.CurrentLoan.Fields["4004"].Value.ToString().Equals(string.Empty) || EncompassApplication.CurrentLoan.Fields["4006"].Value != null && !EncompassApplication.CurrentLoan.Fields["4006"].Value.ToString().Equals(string.Empty))
            {
                coBorrower = true;
            }
            else
            {
                coBorrower = false;
            }
        }


        private void GetUserCDO()
        {
            // The per-user key embeds the user ID. For ID u1 the key is
            // "Melnetia.FloifyConfig.u1.json". `SaveUserCDO` writes under the same key, so the two
            // methods must build it identically.
            EllieMae.Encompass.BusinessObjects.DataObject dataObject = EncompassApplication.CurrentUser.GetCustomDataObject("Melnetia.FloifyConfig." + EncompassApplication.CurrentUser.ID + ".json");
            if (dataObject != null)
            {
                // A missing object leaves `CdoConfig` null, which `LoadForm` treats as "not set up
                // yet".
                DTO.AppData.CdoConfig = JsonConvert.DeserializeObject<CDOConfig>(Encoding.UTF8.GetString(dataObject.Data));
            }
        }

        private void SaveUserCDO()
        {
            // Reads the session-wide config through DataExchange, as opposed to the per-user
            // object read by `GetUserCDO`. This is the template copied for the user.
            EllieMae.Encompass.BusinessObjects.DataObject configObject = EncompassApplication.Session.DataExchange.GetCustomDataObject("Melnetia.Floify.json");
            if (configObject != null)
            {
                DTO.AppData.CdoConfig = JsonConvert.DeserializeObject<CDOConfig>(Encoding.UTF8.GetString(configObject.Data));
                if (DTO.AppData.CdoConfig != null)
                {
                    // The co-borrower flag comes from the currently open loan, so the copied
                    // config records the state of the loan that was open on first setup.
                    CheckCoBorrower();
                    if (coBorrower)
                    {
                        DTO.AppData.CdoConfig.EncompassServiceConfig.CoBorrower = true;
                    }
                    else
                    {
                        DTO.AppData.CdoConfig.EncompassServiceConfig.CoBorrower = false;
                    }
                    DTO.AppData.CdoConfig.FloifyFeature = 4;
                    // The flag and the `FloifyFeature` value are set before serialization, so the
                    // saved per-user copy includes them. The next `GetUserCDO` call reads this
                    // copy back.
                    dataObject.Load(System.Text.Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(DTO.AppData.CdoConfig)));
                    EncompassApplication.CurrentUser.SaveCustomDataObject("Melnetia.FloifyConfig." + EncompassApplication.CurrentUser.ID + ".json", dataObject);
                }
            }
        }

        private async Task OpenForm(bool mapBranch = false)
        {
            try
            {
                if (mapBranch)
                {
                    // The setup path leaves this form for the branch-mapping form and builds none
                    // of the discrepancy controls.
                    EllieMae.Encompass.Automation.Macro.GoToForm("Map Floify Branch");
                }
                else
                {
                    pnlHeader.BorderStyle = pnlHeaderInfo.BorderStyle = EllieMae.Encompass.Forms.BorderStyle.Single;
                    pnlHeader.BorderWidth = pnlHeaderInfo.BorderWidth = 1;
                    // Mapping entry 0 holds the loan-level fields and entry 1 the borrower-pair
                    // fields. The two counts taken below bound the field loops in `BindControls`.
                    EllieMae.Encompass.BusinessObjects.DataObject mappingData = EncompassApplication.Session.DataExchange.GetCustomDataObject("Melnetia.Mapping.json");
                    if (mappingData != null)
                    {
                        encompassFloifyMapping = JsonConvert.DeserializeObject<DataDiscrepancy>(Encoding.UTF8.GetString(mappingData.Data));
                        loanMappingFieldCount = encompassFloifyMapping.EncompassFloifyMapping[0].Fields.Count();
                        bPairMappingFieldCount = encompassFloifyMapping.EncompassFloifyMapping[1].Fields.Count();
                        // The loader is shown before the network-bound build starts and is hidden
                        // at the end of `GenerateDynamicControl` or through `DisableLoader` on a
                        // failure path.
                        AddLoader();
                        await GenerateDynamicControl(encompassFloifyMapping);
                    }
                    else
                    {
                        Alert("Floify App configuration is missing. Please contact your Encompass Admin to fix it");
                        DisableLoader();
                    }
                }
            }
            catch (Exception)
            {
                Alert($"An error occurred while loading the form. Please contact your System Administrator.");
            }
        }

        private async Task GenerateDynamicControl(DataDiscrepancy encompassFloifyMapping)
        {
            DTO.BorrowerPairResponse borrowerPairsResponse = new DTO.BorrowerPairResponse();
            // These fonts are shared by every button and name label created later, so they must be
            // set before any `AddLinkControls` call.
            htmlBoldFont.Bold = true;
            htmlBoldFont.Size = 12;
            htmlNormalFont.Bold = false;
            htmlNormalFont.Size = 12;

            try
            {
                try
                {
                    // Icon failures are reported but do not stop the build. The discrepancy image
                    // then has an unset base64 string.
                    discrepancyImageStr = SetDiscrepancyIcon(Properties.Resource.Icon_material_error);
                    successImageStr = SetDiscrepancyIcon(Properties.Resource.Icon_awesome_check_circle);
                }
                catch (Exception)
                {
                    Alert($"An error occurred while loading the form. Please contact your System Administrator.");
                }

                // When field 364 is empty, nothing below runs and no section controls are built.
                if (this.Loan.Fields["364"].Value != null)
                {
                    var loan = this.Loan;
                    loanNumber = this.Loan.Fields["364"].Value.ToString();
                    // `LoanData` is reached through a non-public property by reflection. If that
                    // property is absent, `GetProperty` returns null, the `GetValue` call throws,
                    // and the outer catch shows the generic alert.
                    loanData = (LoanData)loan.GetType().GetProperty("LoanData", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(loan);
                    // The pair that is current at load time is remembered so that
                    // `SetPairDiscrepancy` can restore it after visiting each pair.
                    CurrentBPair = loanData.CurrentBorrowerPair;
                    borrowerPairs = loanData.GetBorrowerPairs();
                    int borrowerPairsCount = borrowerPairs.Count();
                    if (borrowerPairsCount > 0)
                    {
                        // `FetchFlow` returns an empty list for every error and "no flows" case,
                        // so an empty list is handled the same as a failure here.
                        flows = await FetchFlow(loanNumber);
                        if (flows != null && flows.Count > 0)
                        {
                            AddLinkControls(btnLoan, "btnLoan", "pnlLoan", new Point(34, 8), new Point(10, 115), new Size(1200, 800), "Loan and Property Information", new Point(10, 10));
                            foreach (FlowResponse flowresponse in flows)
                            {
                                // Each Floify flow is queried in turn. Responses without a
                                // `loanId` are dropped, because `SetPairDiscrepancy` uses `loanId`
                                // as the flow id.
                                borrowerPairsResponse = await GetBorrowerPairInfo(flowresponse.Id);
                                if (borrowerPairsResponse != null && borrowerPairsResponse.loanId != null)
                                {
                                    floifyBorrowerPairsInfo.Add(borrowerPairsResponse);
                                }
                            }
                            for (int i = 0; i < borrowerPairsCount; i++)
                            {
                                // Calls are awaited one at a time. Each call switches the loan's
                                // current borrower pair, so overlapping calls would read fields
                                // from the wrong pair.
                                await SetPairDiscrepancy(i, true);
                            }
                            loaderControl.Visible = false;
                            loaderLabel.Visible = false;
                        }
                        else
                        {
                            lbl = new EllieMae.Encompass.Forms.Label();
                            lbl.ControlID = "LblNoFlow";
                            pnlHeaderInfo.Controls.Insert(lbl, new Point(10, 8));
                            lbl.Text = $"Loan#={loanNumber} doesn't have the Flow";
                            lbl.ForeColor = Color.FromArgb(255, 0, 0);
                            lbl.Size = new Size(355, 15);

                            DisableLoader();
                        }
                    }
                    else
                    {
                        Alert($"Loan has No Borrower Pair");
                    }
                }
            }
            catch (Exception ex)
            {
                Alert($"An error occurred while loading the form. Please contact your System Administrator.");
            }
        }

        private async Task SetPairDiscrepancy(int i, bool bPairTabDiscrepancyChk = false)
        {
            string flowId = null;
            // Switching the current pair makes field reads and `GetNumberOfURLAAlternateNames`
            // below refer to pair i. The finally block switches back.
            loanData.SetBorrowerPair(borrowerPairs[i]);
            try
            {
                string borrowerPairId = borrowerPairs[i].Borrower != null ? borrowerPairs[i].Borrower.EID : string.Empty;

                if (!string.IsNullOrEmpty(borrowerPairId))
                {
                    // The initial scan (flag true) creates the pair's button and panel. Later
                    // calls only mark the pair's tab as selected.
                    if (bPairTabDiscrepancyChk)
                        BindButtonControls(i, borrowerPairs[i]);
                    else
                        pairTabSelected[i] = true;

                    if (flows.Count > 0)
                    {
                        // Matches the Encompass borrower EID against the first pair entry of each
                        // Floify response. The matching response's `loanId` becomes the flow id,
                        // and no match leaves `flowId` null.
                        flowId = floifyBorrowerPairsInfo.FirstOrDefault(x => x.borrowerPairs[0].losBorrowerPairId == borrowerPairId)?.loanId;
                    }
                    if (!string.IsNullOrEmpty(flowId))
                    {
                        // `Download1003` returns a bare object on failure or a non-object payload,
                        // so `as JObject` turns those cases into null and they reach the "Download
                        // failed" branch.
                        flow1003Info = await Download1003(flowId, loanNumber) as JObject;
                        if (flow1003Info != null && flow1003Info["loanInfo"] != null)
                        {
                            if (bPairTabDiscrepancyChk)
                                multipleFlows1003Info[i] = flow1003Info;
                            discrepancy = false;

                            int j = i + 1;
                            // Pair comparison runs only when mapping entry 1 is labelled "Pair 1".
                            // Any other label shows a configuration message in that pair's
                            // section.
                            if (encompassFloifyMapping.EncompassFloifyMapping[1].TabName == "Pair 1")
                            {
                                //Update Loan Info tab
                                if (i == 0 && !updatedLoanInfo)
                                {
                                    await BindControls(i, pnlLoan, encompassFloifyMapping);
                                    updatedLoanInfo = true;
                                }
                                discrepancy = false;
                                // j is the 1-based pair number. For i = 2, j = 3, matching the
                                // "Pair 3" button.
                                await BindPairControls(j, encompassFloifyMapping, loanData.GetNumberOfURLAAlternateNames(true), bPairTabDiscrepancyChk);
                            }
                            else
                            {
                                BindValidationMappingText("Mapping configuration is missing. Please contact your Encompass Admin to fix it", j);
                            }
                        }
                        else
                        {
                            BindValidationMappingText($"Download failed. Loan#={loanNumber} does not exist.", i + 1);
                            DisableLoader();
                        }
                    }
                    else
                    {
                        // No Floify flow lists this Encompass borrower pair, so the pair is
                        // reported rather than compared.
                        BindValidationMappingText("Borrower Pair Id doesn't match with Borrower Pair", i + 1);
                    }
                }
                else
                {
                    // A pair without a borrower EID cannot be matched to Floify, so the loader is
                    // stopped here.
                    Alert($"An error occurred while fetcing the Borrower PairId. Please contact your System Administrator.");
                    DisableLoader();
                }
            }
            finally
            {
                // Restores the pair that was current when the form loaded. It runs on every path,
                // including the failure branches and exceptions, so the loan is never left on a
                // different pair.
                loanData.SetBorrowerPair(CurrentBPair);
            }

        }


        private async Task BindControls(int i, EllieMae.Encompass.Forms.Panel pnlSection, DataDiscrepancy encompassFloifyMapping,
            int alternateNamesCount = 0, bool bPairTabDiscrepancyChk = false)
        {

            // Section 0 is the loan section and uses the loan field count. Any other index uses
            // the borrower-pair count.
            int mappingFieldCount = i == 0 ? loanMappingFieldCount : bPairMappingFieldCount;
            for (int j = 0; j < mappingFieldCount; j++)
            {
                await AddControls(encompassFloifyMapping, i, j, alternateNamesCount, bPairTabDiscrepancyChk);
                // When a discrepancy is flagged after a field is added, the pair's warning image
                // is placed and the remaining fields are skipped.
                if (bPairTabDiscrepancy)
                {
                    //Discrepancy image controls validation for each pair
                    DiscrepancyValidateImg(i);
                    break;
                }
            }
            // The shared enable/disable controls are added only when no discrepancy stopped the
            // loop and this is not the initial pair scan.
            if (!bPairTabDiscrepancy && !bPairTabDiscrepancyChk )
            {
                //Common button controls to enable/disable pnlSections
                BindCommonControls(i, pnlSection);
            }
            // The flag is shared across calls, so it is reset here to keep one section's result
            // from carrying into the next.
            bPairTabDiscrepancy = false;
        }
        private void DiscrepancyValidateImg(int i)
        {
            EllieMae.Encompass.Forms.Image img = new EllieMae.Encompass.Forms.Image();
            // The ID is unique per section index, for example "imgValidate2" for i = 2.
            img.ControlID = $"{"imgValidate"}{i}";            
            SetMultiPairsImgPosition(img, i);            
            // The icon is embedded as a base64 PNG data URI, so no image file is loaded at display
            // time.
            img.Source = "data:image/png;base64, " + discrepancyImageStr;
            img.Size = new Size(8, 8);
            img.Visible = true;
        }

        private async Task<List<FlowResponse>> FetchFlow(string losLoanFileNumber)
        {
            List<FlowResponse> flows = new List<FlowResponse>();
            try
            {
                // The configured URL template receives the loan number through `string.Format`, so
                // the template must contain a {0} placeholder.
                string apiUrl = string.Format(DTO.AppData.CdoConfig.FloifyServiceConfig.RetrieveLoanFlows, losLoanFileNumber);
                ApiResponse<object> flowsResponse = await httpService.GetAsync<object>(apiUrl, false, false, true);

                // Any successful payload whose text contains the substring "error", or that is
                // exactly "[]", is not treated as flow data.
                if (flowsResponse != null && flowsResponse.Success && flowsResponse.Data != null && !flowsResponse.Data.ToString().Contains("error") && !flowsResponse.Data.ToString().Equals("[]"))
                {
                    // The response data is an untyped object, so it is serialized back to JSON and
                    // deserialized into the typed list.
                    flows = JsonConvert.DeserializeObject<List<FlowResponse>>(JsonConvert.SerializeObject(flowsResponse.Data));
                    LogMessage("INFO", $"Retriving floify loan fows information", true);

                }
                else if (flowsResponse != null && flowsResponse.Success && flowsResponse.Data != null && flowsResponse.Data.ToString().Contains("error"))
                {
                    // This cast expects a JSON object. A non-object payload containing "error"
                    // throws here and ends in the catch alert.
                    JObject err = (JObject)flowsResponse.Data;
                    string errMsg = err["error"] != null ? err["error"].ToString() : null;
                    // Only the "no matching loan flows" error produces a message. Any other error
                    // text returns the empty list without one.
                    if (!string.IsNullOrEmpty(errMsg) && errMsg == "no matching loan flows")
                    {
                        Alert($"Loan#={losLoanFileNumber} doesn't have the Flow");
                    }
                }
                else if (flowsResponse != null && flowsResponse.Success && flowsResponse.Data != null && flowsResponse.Data.ToString().Equals("[]"))
                {
                    Alert($"Loan#={losLoanFileNumber} doesn't have the Flow");
                }
                else if (flowsResponse != null && flowsResponse.Error != null)
                {
                    // A transport or API error hides the loader directly, because the caller's
                    // failure path only adds a label.
                    Alert(flowsResponse.Error.Error.Message);
                    loaderControl.Visible = false;
                    loaderLabel.Visible = false;
                }
            }
            catch (Exception)
            {
                Alert($"An error occurred while retrieving flow from Floify system. Please contact your System Administrator.");
            }
            // Still the empty list created at the top on every non-success path, so callers never
            // need a null check for these cases.
            return flows;
        }

        private async Task<object> Download1003(string flowId, string loanNumber)
        {
            // A bare object stands for "no data". `SetPairDiscrepancy` relies on it failing the
            // `as JObject` cast.
            object flowInfo = new object();
            try
            {
                string apiURL = string.Format(DTO.AppData.CdoConfig.FloifyServiceConfig.Download1003, flowId);
                ApiResponse<object> flowInfoResponse = await httpService.GetAsync<object>(apiURL, false, false, true);

                // The same rules as in `FetchFlow` apply: text containing "error", or exactly
                // "[]", counts as no 1003.
                if (flowInfoResponse.Success && flowInfoResponse.Data != null && !flowInfoResponse.Data.ToString().Contains("error") && !flowInfoResponse.Data.ToString().Equals("[]"))
                {
                    flowInfo = flowInfoResponse.Data;
                    LogMessage("INFO", $"Downloading 1003 of a loan flow: {flowId}", true);
                }
                else if (flowInfoResponse != null && flowInfoResponse.Success && flowInfoResponse.Data != null && (flowInfoResponse.Data.ToString().Contains("error") || flowInfoResponse.Data.ToString().Equals("[]")))
                {
                    Alert($"Loan#={loanNumber} doesn't have the Flow");
                }
                else if (flowInfoResponse != null && flowInfoResponse.Error != null)
                {
                    Alert(flowInfoResponse.Error.Error.Message);
                }
            }
            catch (Exception)
            {
                Alert($"An error occurred while downloading 1003. Please contact your System Administrator.");
            }

            return flowInfo;
        }

        private void BindButtonControls(int i, BorrowerPair borrowerPair)
        {
            try
            {
                // Button x positions step by 70 from 261, so i = 3 gives 261 + 3 * 70 = 471. Pairs
                // beyond index 5 get no button or panel.
                switch (i)
                {
                    case 0:
                        AddLinkControls(btnPair1, "btnBPair1", "pnlBPair1", new Point(12, 8), new Point(10, 115), new Size(1200, 800), "Pair 1", new Point(261, 10), borrowerPair);

                        break;
                    case 1:
                        AddLinkControls(btnPair2, "btnBPair2", "pnlBPair2", new Point(12, 8), new Point(10, 115), new Size(1200, 800), "Pair 2", new Point(331, 10), borrowerPair);

                        break;
                    case 2:
                        AddLinkControls(btnPair3, "btnBPair3", "pnlBPair3", new Point(12, 8), new Point(10, 115), new Size(1200, 800), "Pair 3", new Point(401, 10), borrowerPair);

                        break;
                    case 3:
                        AddLinkControls(btnPair4, "btnBPair4", "pnlBPair4", new Point(12, 8), new Point(10, 115), new Size(1200, 800), "Pair 4", new Point(471, 10), borrowerPair);

                        break;
                    case 4:
                        AddLinkControls(btnPair5, "btnBPair5", "pnlBPair5", new Point(12, 8), new Point(10, 115), new Size(1200, 800), "Pair 5", new Point(541, 10), borrowerPair);

                        break;
                    case 5:
                        AddLinkControls(btnPair6, "btnBPair6", "pnlBPair6", new Point(12, 8), new Point(10, 115), new Size(1200, 800), "Pair 6", new Point(611, 10), borrowerPair);

                        break;
                }
            }
            catch (Exception)
            {
                Alert($"An error occurred while loading the form. Please contact your System Administrator.");
            }
        }

        private EllieMae.Encompass.Forms.Panel BindLinkControls(EllieMae.Encompass.Forms.Button btn, string hypCtrlId, string pnlCtrlId, Point pnlPosition, EllieMae.Encompass.Forms.Panel pnlSection,
            EllieMae.Encompass.Forms.Label lblHeaderMsg, bool show, bool pnlLoan = false)
        {
            // A new panel is always created, and the passed-in one is ignored. The caller must
            // assign the return value, because reassigning the parameter does not reach the
            // caller's field.
            pnlSection = new EllieMae.Encompass.Forms.Panel();
            pnlSection.ControlID = pnlCtrlId;
            pnlForm.Controls.Insert(pnlSection, pnlPosition);
            // Visibility and enabled state move together, so a hidden section also ignores input
            // until `ShowPanel` changes it.
            pnlSection.Visible = pnlSection.Enabled = show;

            pnlSection.BorderStyle = EllieMae.Encompass.Forms.BorderStyle.Single;
            pnlSection.BackColor = Color.FromArgb(245, 245, 245);
            pnlSection.BorderColor = System.Drawing.Color.FromArgb(170, 170, 170);
            pnlSection.BorderWidth = 1;
            pnlSection.Size = new System.Drawing.Size(1500, 500);
            // The loan button gets the highlighted colours and the wide 250 px size. Pair buttons
            // keep the default colours at 69 px.
            if (pnlLoan)
            {
                btn.ForeColor = Color.FromArgb(34, 34, 34);
                btn.BackColor = Color.FromArgb(212, 224, 243);
                btn.Size = new Size(250, 36);
            }
            else
            {
                btn.Size = new Size(69, 36);
            }
            return pnlSection;
        }

        private EllieMae.Encompass.Forms.Label BindHeaderLabel(EllieMae.Encompass.Forms.Label lblHeaderMsg, bool show, string headerMsgCtrlId = null)
        {
            lblHeaderMsg = new EllieMae.Encompass.Forms.Label();
            lblHeaderMsg.ControlID = headerMsgCtrlId;
            // Every header label is inserted at (10, 8) in the same panel, so they overlap and
            // visibility alone selects which one shows.
            pnlHeaderInfo.Controls.Insert(lblHeaderMsg, new Point(10, 8));
            lblHeaderMsg.Text = "Select the Encompass data you'd like to update to match Floify.";
            lblHeaderMsg.ForeColor = Color.FromArgb(255, 0, 0);
            lblHeaderMsg.Visible = show;
            return lblHeaderMsg;
        }

        private EllieMae.Encompass.Forms.Label BindPairNameLabel(EllieMae.Encompass.Forms.Label lblPairFullName, bool show, string borrowerPairName, string pairNameCtrlId = null)
        {
            lblPairFullName = new EllieMae.Encompass.Forms.Label();
            lblPairFullName.ControlID = pairNameCtrlId;
            // Like the header labels, every pair-name label shares position (10, 8) in
            // `pnlHeader`.
            pnlHeader.Controls.Insert(lblPairFullName, new Point(10, 8));
            lblPairFullName.Text = borrowerPairName;
            lblPairFullName.Font = htmlBoldFont;
            lblPairFullName.ForeColor = Color.FromArgb(34, 34, 34);
            lblPairFullName.Visible = show;
            return lblPairFullName;
        }

        private void AddLinkControls(EllieMae.Encompass.Forms.Button btn, string hypCtrlId, string pnlCtrlId, Point hypPosition, Point pnlPosition, Size pnlSize,
            string hypLinkText, Point pnlHypPosition,  BorrowerPair borrowerPair = null)
        {
            try
            {
                // A fresh button is created on each call and lives in `pnlForm`'s control list.
                btn = new EllieMae.Encompass.Forms.Button();
                btn.ControlID = hypCtrlId;
                pnlForm.Controls.Insert(btn, pnlHypPosition);
                btn.Text = hypLinkText;
                btn.Font = htmlBoldFont;
                // Every section button uses the same `ShowPanel` handler, which tells them apart
                // by the clicked control.
                btn.Click += new System.EventHandler(ShowPanel);
                btn.ForeColor = Color.FromArgb(48, 118, 177);  
                btn.BackColor = Color.FromArgb(242, 242, 242);
                btn.BorderStyle = EllieMae.Encompass.Forms.BorderStyle.Single;
                btn.BorderWidth = 1;
                btn.BorderColor = Color.FromArgb(170, 170, 170);
                
                // The hover text shows the pair's display text. The loan button has no pair and
                // gets no hover text.
                if (borrowerPair != null) btn.HoverText = borrowerPair.ToString();

                switch (pnlCtrlId)
                {
                    case "pnlLoan":
                        // Only the loan section starts visible, with its header message shown, so
                        // the loan panel is the first view.
                        pnlLoan = BindLinkControls(btn, hypCtrlId, pnlCtrlId, pnlPosition, pnlLoan, lblLoanHeaderMsg, true, true);
                        lblLoanHeaderMsg = BindHeaderLabel(lblLoanHeaderMsg, true, "LblLoanHeaderMsg");
                        break;
                    case "pnlBPair1":
                        pnlBPair1 = BindLinkControls(btn, hypCtrlId, pnlCtrlId, pnlPosition, pnlBPair1, lblPair1HeaderMsg, false, false);
                        lblPair1HeaderMsg = BindHeaderLabel(lblPair1HeaderMsg, true, "LblPair1HeaderMsg");
                        // The pair cases call `borrowerPair.ToString()` and so need a non-null
                        // pair. A null pair throws and is reported by the catch below.
                        lblPair1FullName = BindPairNameLabel(lblPair1FullName, true, borrowerPair.ToString(), "LblPair1FullName");
                        // The pair labels are created visible and then hidden at once, so they
                        // exist in the header but stay out of view until the pair is selected.
                        lblPair1HeaderMsg.Visible = false;
                        lblPair1FullName.Visible = false;
                        break;
                    case "pnlBPair2":
                        pnlBPair2 = BindLinkControls(btn, hypCtrlId, pnlCtrlId, pnlPosition, pnlBPair2, lblPair2HeaderMsg, false, false);
                        lblPair2HeaderMsg = BindHeaderLabel(lblPair2HeaderMsg, true, "LblPair2HeaderMsg");
                        lblPair2FullName = BindPairNameLabel(lblPair2FullName, true, borrowerPair.ToString(), "LblPair2FullName");
                        lblPair2HeaderMsg.Visible = false;
                        lblPair2FullName.Visible = false;
                        break;
                    case "pnlBPair3":
                        pnlBPair3 = BindLinkControls(btn, hypCtrlId, pnlCtrlId, pnlPosition, pnlBPair3, lblPair3HeaderMsg, false, false);
                        lblPair3HeaderMsg = BindHeaderLabel(lblPair3HeaderMsg, true, "LblPair3HeaderMsg");
                        lblPair3FullName = BindPairNameLabel(lblPair3FullName, true, borrowerPair.ToString(), "LblPair3FullName");
                        lblPair3HeaderMsg.Visible = false;
                        lblPair3FullName.Visible = false;
                        break;
                    case "pnlBPair4":
                        pnlBPair4 = BindLinkControls(btn, hypCtrlId, pnlCtrlId, pnlPosition, pnlBPair4, lblPair4HeaderMsg, false, false);
                        lblPair4HeaderMsg = BindHeaderLabel(lblPair4HeaderMsg, true, "LblPair4HeaderMsg");
                        lblPair4FullName = BindPairNameLabel(lblPair4FullName, true, borrowerPair.ToString(), "LblPair4FullName");
                        lblPair4HeaderMsg.Visible = false;
                        lblPair4FullName.Visible = false;
                        break;
                    case "pnlBPair5":
                        pnlBPair5 = BindLinkControls(btn, hypCtrlId, pnlCtrlId, pnlPosition, pnlBPair5, lblPair5HeaderMsg, false, false);
                        lblPair5HeaderMsg = BindHeaderLabel(lblPair5HeaderMsg, true, "LblPair5HeaderMsg");
                        lblPair5FullName = BindPairNameLabel(lblPair5FullName, true, borrowerPair.ToString(), "LblPair5FullName");
                        lblPair5HeaderMsg.Visible = false;
                        lblPair5FullName.Visible = false;
                        break;
                    case "pnlBPair6":
                        pnlBPair6 = BindLinkControls(btn, hypCtrlId, pnlCtrlId, pnlPosition, pnlBPair6, lblPair6HeaderMsg, false, false);
                        lblPair6HeaderMsg = BindHeaderLabel(lblPair6HeaderMsg, true, "LblPair6HeaderMsg");
                        lblPair6FullName = BindPairNameLabel(lblPair6FullName, true, borrowerPair.ToString(), "LblPair6FullName");
                        lblPair6HeaderMsg.Visible = false;
                        lblPair6FullName.Visible = false;
                        break;
                }
            }
            catch (Exception)
            {
                Alert($"An error occurred while loading the form. Please contact your System Administrator.");
            }
        }
    }
}
