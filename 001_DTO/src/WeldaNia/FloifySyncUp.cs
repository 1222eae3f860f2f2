/*
 * Compares, for each borrower pair on the open loan, the borrower and co-borrower names, phone and
 * email held in Encompass with Floify's copy, and posts the Encompass values to Floify on request.
 * Load reads the per-user config into DTO.AppData.CdoConfig, fetches the loan's flows and pair
 * data, then for each pair calls BindButtonControls to make the tab button and group boxes before
 * AddControls fills them, an order AddGroupBoxControls needs. AddControls builds the request
 * array, records mismatches in shared lists and sets the form-wide disCrepancy flag.
 * btnFixUpdate_Click posts each request and clears the marks only after every post succeeds.
 */
namespace WeldaNia
{
    using DTO;
    using EllieMae.EMLite.DataEngine;
    using EllieMae.Encompass.Automation;
    using EllieMae.Encompass.BusinessObjects;
    using EllieMae.Encompass.BusinessObjects.Loans;
    using EllieMae.Encompass.Forms;
    using Config;
    using Services;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading.Tasks;
    using Image = EllieMae.Encompass.Forms.Image;
    using BorrowerPair = EllieMae.Encompass.BusinessObjects.Loans.BorrowerPair;

    /// <summary>
    /// CreateControls overrides the base hook in which the designer's controls are bound, and all
    /// later work hangs off the handlers it attaches there.
    /// </summary>
    public class FloifySyncUp : Form
    {
        /// <summary>
        /// These are bound by ControlID in CreateControls, so the IDs passed to FindControl must
        /// exist on the form layout for the casts and event wiring to succeed.
        /// </summary>
        private Form Form1 = null;
        private Panel pnlForm = null;
        private Image imgValidate = null;
        private Label lblDiscrepancy = null;
        private Button btnFixUpdate = null;
        /// <summary>
        /// Form-wide out-of-sync flag. FetchFlow, GetBorrowerPairInfo and any field mismatch in
        /// AddControls set it, and nothing resets it during a load. Once one pair differs, the
        /// footer keeps showing "Data not in sync" for every later pair.
        /// </summary>
        private bool disCrepancy = false;

        /// <summary>
        /// These are the borrower (BP) and co-borrower (CBP) boxes for pairs one to six.
        /// AddLinkControls creates them, and they stay null for pairs that get no tab. EnablePanel
        /// null-checks pairs two to six before touching them.
        /// </summary>
        private GroupBox groupBoxBP1 = null;
        private GroupBox groupBoxBP2 = null;
        private GroupBox groupBoxBP3 = null;
        private GroupBox groupBoxBP4 = null;
        private GroupBox groupBoxBP5 = null;
        private GroupBox groupBoxBP6 = null;
        private GroupBox groupBoxCBP1 = null;
        private GroupBox groupBoxCBP2 = null;
        private GroupBox groupBoxCBP3 = null;
        private GroupBox groupBoxCBP4 = null;
        private GroupBox groupBoxCBP5 = null;
        private GroupBox groupBoxCBP6 = null;
        // The co-borrower boxes DisableGroupBox hid, which stay hidden when their pair is shown.
        private bool[] coBorrowerBoxHidden = new bool[6];

        private Button btnControlPair1 = null;
        private Button btnControlPair2 = null;
        private Button btnControlPair3 = null;
        private Button btnControlPair4 = null;
        private Button btnControlPair5 = null;
        private Button btnControlPair6 = null;
        /// <summary>
        /// This is 10 MiB (10,485,760 bytes). LogMessage renames the log file to a dated backup
        /// once the file grows past this size.
        /// </summary>
        private const int TenMegaBytes = 1024 * 1024 * 10;

        /// <summary>
        /// GetUserCDO or SaveUserCDO replace this with the deserialized config. The same object is
        /// also published as DTO.AppData.CdoConfig, where the Floify URL templates and the log path
        /// are read.
        /// </summary>
        private CDOConfig cdoConfig = new CDOConfig();
        private HttpService httpService = new HttpService();
        /// <summary>
        /// Holds one Floify update payload per pair index. AddControls fills it from Encompass
        /// fields and btnFixUpdate_Click posts it. A slot stays null for a pair skipped at load,
        /// and the six slots line up with the six possible tabs.
        /// </summary>
        private FlowInfoResponse[] request = new FlowInfoResponse[6];
        /// <summary>
        /// Holds the Floify flows for this loan as returned by FetchFlow. The click handler does
        /// nothing while this list is empty.
        /// </summary>
        private List<FlowResponse> flowResponse = new List<FlowResponse>();
        /// <summary>
        /// Holds one BorrowerPairResponse per flow whose lookup returned a loanId. Encompass pairs
        /// are matched to these by comparing borrowerPairs[0].losBorrowerPairId with the borrower
        /// EID.
        /// </summary>
        private List<BorrowerPairResponse> floifyBorrowerPairsInfo = new List<BorrowerPairResponse>();
        /// <summary>
        /// Records every mismatched field found at load: the Floify textbox ID, the Encompass value
        /// to show there after a successful update, and the warning image to hide.
        /// </summary>
        private List<FloifySyncUpInfo> floifyUpdatedData = new List<FloifySyncUpInfo>();
        /// <summary>
        /// Holds the ControlIDs of the tab warning marks for pairs with any mismatch, so a full
        /// update can hide them all.
        /// </summary>
        private List<string> pairTabvalidImg = new List<string>();
        /// <summary>
        /// Engine-level pairs read through reflection, indexed the same as Loan.BorrowerPairs.
        /// Their Borrower.EID is the key matched against Floify's losBorrowerPairId.
        /// </summary>
        private EllieMae.EMLite.DataEngine.BorrowerPair[] borrowerPairs = new EllieMae.EMLite.DataEngine.BorrowerPair[6];
        /// <summary>
        /// Holds the Floify loanId of the last pair AddControls matched. While it is empty, the fix
        /// button stays disabled even when data differs.
        /// </summary>
        private string flowId = string.Empty;
        /// <summary>
        /// Base64 PNG of the error and check icons. Each AddControls call rebuilds these, and they
        /// are used as data: URIs for every indicator image on the form.
        /// </summary>
        private string discrepancyImageStr = string.Empty;
        private string successImageStr = string.Empty;
        /// <summary>
        /// Buffer that SaveUserCDO reuses to write the per-user config.
        /// </summary>
        private DataObject dataObject = new DataObject();
        /// <summary>
        /// CheckCoBorrower sets this, and SaveUserCDO copies it into
        /// EncompassServiceConfig.CoBorrower.
        /// </summary>
        private bool coBorrower = false;

        /// <summary>
        /// Binds the designer's panel, footer image, label and fix button, and wires Load and
        /// Click. Everything dynamic (config, Floify calls, tabs, comparisons) starts only from
        /// Form1_Load, so the Load handler must be attached here before the form loads.
        /// </summary>
        public override void CreateControls()
        {
            //Initializing the control variables
            Form1 = (Form)FindControl("Form1");
            Form1.Load += Form1_Load;
            pnlForm = (Panel)FindControl("pnlForm");

            imgValidate = (Image)FindControl("imgValidate");
            lblDiscrepancy = (Label)FindControl("lblDiscrepancy");
            btnFixUpdate = (Button)FindControl("btnFixUpdate");
            btnFixUpdate.Click += btnFixUpdate_Click;
        }

        /// <summary>
        /// Handle Form Load
        /// </summary>
        private async void Form1_Load(object sender, EventArgs e)
        {
            // The handler is async void, so the try block is what catches exceptions from the
            // awaited OpenForm calls. They are shown as alerts instead of escaping the event
            // handler.
            try
            {
                //Clearing the DTO AppData CDO config
                DTO.AppData.CdoConfig = null;

                //Getting CDO data for existing current user
                GetUserCDO();
                // There are three outcomes. When Authorization and XAPIKEY are both set, the
                // comparison tabs are built. When there is no user config at all, or a Floify
                // section whose two keys are both null, a user config is seeded from the shared
                // object and the user is sent to branch mapping. Anything else, such as a missing
                // Floify section or only one key set, is reported as a missing configuration.
                if (DTO.AppData.CdoConfig != null && DTO.AppData.CdoConfig.FloifyServiceConfig != null && DTO.AppData.CdoConfig.FloifyServiceConfig.Authorization != null && DTO.AppData.CdoConfig.FloifyServiceConfig.XAPIKEY != null)
                {
                    await OpenForm();
                }
                else if (DTO.AppData.CdoConfig == null || (DTO.AppData.CdoConfig != null && DTO.AppData.CdoConfig.FloifyServiceConfig != null && DTO.AppData.CdoConfig.FloifyServiceConfig.Authorization == null && DTO.AppData.CdoConfig.FloifyServiceConfig.XAPIKEY == null))
                {
                    // SaveUserCDO leaves the config null when the shared object is missing, yet
                    // the redirect below still happens.
                    SaveUserCDO();//Creating CDO for the user
                    await OpenForm(true);//Map Branch page
                }
                else
                {
                    Alert("Floify App configuration is missing. Please contact your Encompass Admin to fix it");
                }
            }
            catch (Exception exp)
            {
                Alert(string.Format("Error occurred in Form1_Load.Error Message : {0}; Error StackRace : {1}", exp.Message, exp.StackTrace));
            }
        }

        /// <summary>
        /// To check whether the loan has co-borrower
        /// </summary>
        private void CheckCoBorrower()
        {
            // A co-borrower counts as present when field 4004 or field 4006 holds a non-empty
            // string; AddControls reads these same fields into coFirstName and coLastName. This
            // check reads the loan-level Value, not GetValueForBorrowerPair as AddControls does
            // per pair.
            if ((EncompassApplication.CurrentLoan.Fields["4004"].Value != null && !EncompassApplication.CurrentLoan.Fields["4004"].Value.ToString().Equals(string.Empty)) || (EncompassApplication.CurrentLoan.Fields["4006"].Value != null && !EncompassApplication.CurrentLoan.Fields["4006"].Value.ToString().Equals(string.Empty)))
            {
                coBorrower = true;
            }
            else
            {
                coBorrower = false;
            }
        }

        /// <summary>
        /// To get the user CDO
        /// </summary>
        private void GetUserCDO()
        {
            // The config object is stored per user, with the user ID in its name. When none
            // exists, AppData.CdoConfig stays null (it was cleared just before), which Form1_Load
            // treats as first use. The stored bytes are decoded as UTF-8 JSON into CDOConfig.
            DataObject cdo = EncompassApplication.CurrentUser.GetCustomDataObject("Melnetia.FloifyConfig." + EncompassApplication.CurrentUser.ID + ".json");
            if (cdo != null)
            {
                cdoConfig = JsonConvert.DeserializeObject<CDOConfig>(Encoding.UTF8.GetString(cdo.Data));//Read JSON ConverToString(cdo.Data)
                DTO.AppData.CdoConfig = cdoConfig;
            }
        }

        /// <summary>
        /// To save the user CDO
        /// </summary>
        private void SaveUserCDO()
        {
            // Seeds the per-user config from the shared Floify config object in the session's data
            // exchange. When that object is absent, nothing is saved and AppData.CdoConfig stays
            // null.
            DataObject floifyData = EncompassApplication.Session.DataExchange.GetCustomDataObject("Melnetia.Floify.json");
            if (floifyData != null)
            {

                cdoConfig = Newtonsoft.Json.JsonConvert.DeserializeObject<CDOConfig>(Encoding.UTF8.GetString(floifyData.Data));//Read JSON ConverToString(cdo.Data)
                DTO.AppData.CdoConfig = cdoConfig;
                if (DTO.AppData.CdoConfig != null)
                {
                    // Before saving, CoBorrower is set to CheckCoBorrower's result and
                    // FloifyFeature is set to the SyncUp value, so the stored copy carries both.
                    CheckCoBorrower();
                    if (coBorrower)
                    {
                        DTO.AppData.CdoConfig.EncompassServiceConfig.CoBorrower = true;
                    }
                    else
                    {
                        DTO.AppData.CdoConfig.EncompassServiceConfig.CoBorrower = false;
                    }
                    DTO.AppData.CdoConfig.FloifyFeature = (int)DTO.AppData.Feature.SyncUp;
                    //Save Data
                    dataObject.Load(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(DTO.AppData.CdoConfig)));//write cdoconfig to json
                    // The config is written under the same per-user name GetUserCDO reads, so the
                    // next load starts from this copy. If its Floify keys are still both null,
                    // that load seeds and redirects again.
                    EncompassApplication.CurrentUser.SaveCustomDataObject("Melnetia.FloifyConfig." + EncompassApplication.CurrentUser.ID + ".json", dataObject);
                }
            }
        }

        /// <summary>
        /// To load the form
        /// </summary>
        private async Task OpenForm(bool mapBranch = false)
        {
            try
            {
                // mapBranch only switches to the "Map Floify Branch" form, and no Floify calls are
                // made on that path. Exceptions from building the controls are rethrown to
                // Form1_Load's catch.
                if (mapBranch)
                {
                    Macro.GoToForm("Map Floify Branch");
                }
                else
                {
                    await GenerateDynamicControl();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// To add controls dynamically
        /// </summary>
        private async Task GenerateDynamicControl()
        {
            BorrowerPairResponse borrowerPairsResponse = new BorrowerPairResponse();
            try
            {
                // Bold 12pt is used for the column headers and tab buttons, and regular 12pt for
                // the row labels and textboxes. Both fonts are passed down to BindButtonControls
                // and AddControls.
                HTMLFont htmlFont = new HTMLFont();
                htmlFont.Bold = true;
                htmlFont.Size = 12;

                HTMLFont htmlNormalFont = new HTMLFont();
                htmlNormalFont.Bold = false;
                htmlNormalFont.Size = 12;

                // Nothing is built unless field 364, read here as the loan number, has a value.
                // Even then, the tabs appear only when the loan has pairs and at least one flow
                // came back.
                if (Loan.Fields["364"].Value != null)
                {
                    //Get Loan Number
                    Loan loan = Loan;
                    string loanNumber = Loan.Fields["364"].Value.ToString();
                    // LoanData is a non-public property reached by reflection. It yields the
                    // engine pairs whose Borrower.EID identifies each pair. If the property is not
                    // found, GetValue is called on null, which throws, and the catch below alerts.
                    LoanData loanData = (LoanData)Loan.GetType().GetProperty("LoanData", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Loan);
                    borrowerPairs = loanData.GetBorrowerPairs();

                    //Get Loan Flows
                    flowResponse = await FetchFlow(loanNumber);
                    if (Loan.BorrowerPairs.Count > 0)
                    {
                        if (flowResponse != null && flowResponse.Count > 0)
                        {
                            // Each flow's pair data is fetched one after another. Only responses
                            // carrying a loanId are kept, so failed lookups, which return an empty
                            // response object, drop out here.
                            foreach (FlowResponse flow in flowResponse)
                            {
                                //Get borrower pair
                                borrowerPairsResponse = await GetBorrowerPairInfo(flow.Id);
                                if (borrowerPairsResponse != null && borrowerPairsResponse.loanId != null)
                                {
                                    floifyBorrowerPairsInfo.Add(borrowerPairsResponse);
                                }
                            }
                            // Pairs without a borrower EID get no tab, no controls and no request
                            // slot. The index still follows the loan's pair order, so a skipped
                            // pair leaves a gap in the tab row.
                            for (int i = 0; i < borrowerPairs.Count(); i++)
                            {
                                string borrowerPairId = borrowerPairs[i].Borrower != null ? borrowerPairs[i].Borrower.EID : string.Empty;
                                // BindButtonControls must run first, because it creates this
                                // pair's group boxes, which AddControls inserts into through
                                // AddGroupBoxControls. In the reverse order the boxes would still
                                // be null.
                                if (!string.IsNullOrEmpty(borrowerPairId))
                                {
                                    //Add controls for Bind butttons, Pair panel per tab
                                    BindButtonControls(i, htmlFont, Loan.BorrowerPairs[i]);

                                    //Add controls for borrower pair panel
                                    await AddControls(htmlFont, htmlNormalFont, flowResponse, Loan.BorrowerPairs[i], i, borrowerPairId);
                                }
                            }
                        }
                        else //when Flow is not present for loan
                        {
                            // This is reached whenever FetchFlow returned an empty list, whatever
                            // the reason, including when FetchFlow already alerted.
                            Alert("Loan has No Borrower Pair");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Alert(string.Format("Error occurred in GenerateDynamicControl. Error Msg = {0}; Error STrace = {1}", ex.Message, ex.StackTrace));
            }
        }

        /// <summary>
        /// Fetch Flow from Floify
        /// </summary>
        private async Task<List<FlowResponse>> FetchFlow(string losLoanFileNumber)
        {
            // The list starts empty and is returned unchanged when the call fails or Floify
            // reports no flows, so callers test Count.
            List<FlowResponse> flows = new List<FlowResponse>();
            string apiURL = string.Empty;
            // RetrieveLoanFlows is a format template whose {0} receives the Encompass loan number.
            apiURL = string.Format(DTO.AppData.CdoConfig.FloifyServiceConfig.RetrieveLoanFlows, losLoanFileNumber);
            ApiResponse<object> flowsResponse = await httpService.GetAsync<object>(apiURL, false, false, true);
            // The response is classified by its text: the data's ToString is searched for "error"
            // and compared with "[]". Only data that passes both checks is treated as a flow list.
            // Serializing it and parsing it again turns the untyped payload into
            // List<FlowResponse>.
            if (flowsResponse != null && flowsResponse.Success && flowsResponse.Data != null && !(flowsResponse.Data).ToString().Contains("error") && !(flowsResponse.Data).ToString().Equals("[]"))
            {
                flows = JsonConvert.DeserializeObject<List<FlowResponse>>(JsonConvert.SerializeObject(flowsResponse.Data));
                LogMessage("INFO", "Fetching floify loan flows", true);
            }
            else if (flowsResponse != null && flowsResponse.Success && flowsResponse.Data != null && (flowsResponse.Data).ToString().Contains("error"))
            {
                // An error payload is read as a JSON object. Only the exact message "no matching
                // loan flows" raises an alert and flags a discrepancy. Any other error text passes
                // without notice, and the empty list is returned.
                JObject err = (JObject)flowsResponse.Data;//Newtonsoft.Json.Linq
                string errMsg = err["error"] != null ? err["error"].ToString() : null;
                if (!string.IsNullOrEmpty(errMsg) && errMsg.ToString() == "no matching loan flows")
                {
                    Alert(string.Format("Loan#={0} doesn't have the Flow", losLoanFileNumber));
                    this.disCrepancy = true;
                }
            }
            else if (flowsResponse != null && flowsResponse.Success && flowsResponse.Data != null && (flowsResponse.Data).ToString().Equals("[]"))
            {
                Alert(string.Format("Loan#={0} doesn't have the Flow", losLoanFileNumber));
                this.disCrepancy = true;
            }
            else if (flowsResponse != null && flowsResponse.Error != null)
            {
                Alert(flowsResponse.Error.Error.Message);
            }
            return flows;
        }

        /// <summary>
        /// To Get borrower pair from Floify
        /// </summary>
        private async Task<BorrowerPairResponse> GetBorrowerPairInfo(string flowId)
        {
            // Returns a fresh response object when the lookup does not succeed.
            // GenerateDynamicControl keeps a result only if its loanId is set.
            BorrowerPairResponse pairInfo = new BorrowerPairResponse();
            // RetriveBorrowerPair is a format template that takes the Floify flow ID.
            string apiURL = string.Format(DTO.AppData.CdoConfig.FloifyServiceConfig.RetriveBorrowerPair, flowId);
            ApiResponse<BorrowerPairResponse> borrowerInfoResponse = await httpService.GetAsync<BorrowerPairResponse>(apiURL, false, false, true);
            if (borrowerInfoResponse.Success && borrowerInfoResponse.Data != null)//BorrowerPairInfo
            {
                pairInfo = borrowerInfoResponse.Data;
                LogMessage("INFO", string.Format("Fetching floify borrower pair information for flow Id: {0}", flowId), true);
            }
            else if (borrowerInfoResponse != null && borrowerInfoResponse.Success && borrowerInfoResponse.Data != null && ((borrowerInfoResponse.Data).ToString().Contains("error") || (borrowerInfoResponse.Data).ToString().Equals("[]")))
            {
                Alert("Loan#={0} doesn't have the Flow");
                this.disCrepancy = true;
            }
            else if (borrowerInfoResponse != null && borrowerInfoResponse.Error != null)
            {
                Alert(borrowerInfoResponse.Error.Error.Message);
            }
            return pairInfo;
        }

        /// <summary>
        /// To add group control for borrower
        /// </summary>
        private GroupBox AddGroupBoxBorrower(string grpBoxBPCtrlId, Point grpBoxPosition, GroupBox groupBoxBPair, bool show)
        {
            // The incoming reference is simply replaced by a new box, so callers must store the
            // return value. The box is placed in pnlForm at the given point, sized 830 by 240, and
            // its Visible and Enabled both follow show.
            groupBoxBPair = new GroupBox();
            groupBoxBPair.ControlID = grpBoxBPCtrlId;
            pnlForm.Controls.Insert(groupBoxBPair, grpBoxPosition);
            groupBoxBPair.Size = new Size(830, 240);
            groupBoxBPair.Title = "Borrower";
            groupBoxBPair.BorderColor = Color.Gray;
            groupBoxBPair.Visible = groupBoxBPair.Enabled = show;//enables by default on show
            return groupBoxBPair;
        }

        /// <summary>
        /// To add group control for co-borrower
        /// </summary>
        private GroupBox AddGroupBoxCoBorrower(string grpBoxCBPCtrlId, GroupBox groupBoxCBPair, bool show)
        {
            groupBoxCBPair = new GroupBox();
            groupBoxCBPair.ControlID = grpBoxCBPCtrlId;
            // Co-borrower boxes always go at y 293. The borrower box starts at y 46 and is 240
            // tall, so it ends at 286, leaving a 7-pixel gap between them.
            pnlForm.Controls.Insert(groupBoxCBPair, new System.Drawing.Point(0, 293));
            groupBoxCBPair.Size = new Size(830, 240);
            groupBoxCBPair.Title = "Co-Borrower";
            groupBoxCBPair.BorderColor = Color.Gray;
            groupBoxCBPair.Visible = groupBoxCBPair.Enabled = show;
            return groupBoxCBPair;
        }

        /// <summary>
        /// To add controls for borrower pair
        /// </summary>
        private async Task AddControls(HTMLFont htmlFont, HTMLFont htmlNormalFont, List<FlowResponse> flowResposne, BorrowerPair borrowerPair, int i, string borrowerPairId)
        {
            // Per-pair flag that is true when any borrower or co-borrower field of this pair
            // differs. It decides whether the pair's tab gets a warning mark.
            bool pairTabDiscrepancy = false;

            FlowInfoResponse flowInfo = new FlowInfoResponse();
            List<BorrowerPairResponse> borrowerPairsResponse = new List<BorrowerPairResponse>();
            BorrowerPairResponse borrowerPairInfo = new BorrowerPairResponse();
            // Set when no Floify pair matches this pair's EID. It blocks the co-borrower
            // comparison further down.
            bool borrowerPairMismatch = false;

            HTMLFont htmlValidateFont = new HTMLFont();
            htmlValidateFont.Bold = true;
            htmlValidateFont.Size = 18;

            // The panel and footer positions are set on each call with the same values. The result
            // is a panel 830 by 574, with the footer row at y 541 to 546.
            pnlForm.Size = new Size(830, 574);
            btnFixUpdate.Position = new Point(715, 541);
            lblDiscrepancy.Position = new Point(30, 546);
            imgValidate.Position = new Point(12, 545);

            // Add groupbox Label for Borrower Pair plugin page 
            Label lblEncDataBP = new Label();
            lblEncDataBP.ControlID = "LblEncDataBP" + i;
            // borrower: true routes the control into this pair's BP box. The later calls that pass
            // a bare true mean the same thing, since borrower is the first optional parameter.
            AddGroupBoxControls(lblEncDataBP, new Point(230, 20), i, borrower: true);
            lblEncDataBP.Size = new Size(100, 30);
            lblEncDataBP.Text = "Encompass Data";
            lblEncDataBP.Font = htmlFont;

            Label lblFloDataBP = new Label();
            lblFloDataBP.ControlID = "LblFloDataBP" + i;
            AddGroupBoxControls(lblFloDataBP, new Point(580, 20), i, borrower: true);
            lblFloDataBP.Size = new Size(60, 30);
            lblFloDataBP.Text = "Floify Data";
            lblFloDataBP.Font = htmlFont;

            // Rows are 30 pixels apart, y 50 to 170, for first name, middle, last name, phone and
            // email. Each row repeats at x 20 for the label, 130 for the Encompass value, 470 for
            // the Floify value and 778 for the warning icon.
            Label lblFNameBP = new Label();
            lblFNameBP.ControlID = "LblFNameBP" + i;
            AddGroupBoxControls(lblFNameBP, new Point(20, 50), i, true);
            lblFNameBP.Size = new Size(75, 25);
            lblFNameBP.Text = "First Name";
            lblFNameBP.Font = htmlNormalFont;

            Label lblMNameBP = new Label();
            lblMNameBP.ControlID = "LblMNameBP" + i;
            AddGroupBoxControls(lblMNameBP, new Point(20, 80), i, true);
            lblMNameBP.Size = new Size(75, 25);
            lblMNameBP.Text = "Middle";
            lblMNameBP.Font = htmlNormalFont;

            Label lblLNameBP = new Label();
            lblLNameBP.ControlID = "LblLNameBP" + i;
            AddGroupBoxControls(lblLNameBP, new Point(20, 110), i, true);
            lblLNameBP.Size = new Size(75, 25);
            lblLNameBP.Text = "Last Name";
            lblLNameBP.Font = htmlNormalFont;

            Label lblPhoneBP = new Label();
            lblPhoneBP.ControlID = "LblPhoneBP" + i;
            AddGroupBoxControls(lblPhoneBP, new Point(20, 140), i, true);
            lblPhoneBP.Size = new Size(75, 25);
            lblPhoneBP.Text = "Phone";
            lblPhoneBP.Font = htmlNormalFont;

            Label lblEmailBP = new Label();
            lblEmailBP.ControlID = "LblEmailBP" + i;
            AddGroupBoxControls(lblEmailBP, new Point(20, 170), i, true);
            lblEmailBP.Size = new Size(75, 25);
            lblEmailBP.Text = "Email";
            lblEmailBP.Font = htmlNormalFont;

            TextBox txtEncFNameBP = new TextBox();
            txtEncFNameBP.ControlID = "TxtEncFNameBP" + i;
            AddGroupBoxControls(txtEncFNameBP, new Point(130, 50), i, true);
            txtEncFNameBP.Size = new System.Drawing.Size(300, 25);
            txtEncFNameBP.Font = htmlNormalFont;
            // Both value columns are disabled, so the user cannot edit values here. The only
            // action on the form is the fix button.
            txtEncFNameBP.Enabled = false;

            TextBox txtEncMNameBP = new TextBox();
            txtEncMNameBP.ControlID = "TxtEncMNameBP" + i;
            AddGroupBoxControls(txtEncMNameBP, new Point(130, 80), i, true);
            txtEncMNameBP.Size = new System.Drawing.Size(300, 25);
            txtEncMNameBP.Font = htmlNormalFont;
            txtEncMNameBP.Enabled = false;

            TextBox txtEncLNameBP = new TextBox();
            txtEncLNameBP.ControlID = "TxtEncLNameBP" + i;
            AddGroupBoxControls(txtEncLNameBP, new Point(130, 110), i, true);
            txtEncLNameBP.Size = new System.Drawing.Size(300, 25);
            txtEncLNameBP.Font = htmlNormalFont;
            txtEncLNameBP.Enabled = false;

            TextBox txtEncPhoneBP = new TextBox();
            txtEncPhoneBP.ControlID = "TxtEncPhoneBP" + i;
            AddGroupBoxControls(txtEncPhoneBP, new Point(130, 140), i, true);
            txtEncPhoneBP.Size = new System.Drawing.Size(300, 25);
            txtEncPhoneBP.Font = htmlNormalFont;
            txtEncPhoneBP.Enabled = false;

            TextBox txtEncEmailBP = new TextBox();
            txtEncEmailBP.ControlID = "TxtEncEmailBP" + i;
            AddGroupBoxControls(txtEncEmailBP, new Point(130, 170), i, true);
            txtEncEmailBP.Size = new System.Drawing.Size(300, 25);
            txtEncEmailBP.Font = htmlNormalFont;
            txtEncEmailBP.Enabled = false;

            //textboxes for floify
            TextBox txtFloFNameBP = new TextBox();
            txtFloFNameBP.ControlID = "TxtFloFNameBP" + i;
            AddGroupBoxControls(txtFloFNameBP, new Point(470, 50), i, true);
            txtFloFNameBP.Size = new System.Drawing.Size(300, 25);
            txtFloFNameBP.Font = htmlNormalFont;
            txtFloFNameBP.Enabled = false;

            TextBox txtFloMNameBP = new TextBox();
            txtFloMNameBP.ControlID = "TxtFloMNameBP" + i;
            AddGroupBoxControls(txtFloMNameBP, new Point(470, 80), i, true);
            txtFloMNameBP.Size = new System.Drawing.Size(300, 25);
            txtFloMNameBP.Font = htmlNormalFont;
            txtFloMNameBP.Enabled = false;

            TextBox txtFloLNameBP = new TextBox();
            txtFloLNameBP.ControlID = "TxtFloLNameBP" + i;
            AddGroupBoxControls(txtFloLNameBP, new Point(470, 110), i, true);
            txtFloLNameBP.Size = new System.Drawing.Size(300, 25);
            txtFloLNameBP.Font = htmlNormalFont;
            txtFloLNameBP.Enabled = false;

            TextBox txtFloPhoneBP = new TextBox();
            txtFloPhoneBP.ControlID = "TxtFloPhoneBP" + i;
            AddGroupBoxControls(txtFloPhoneBP, new Point(470, 140), i, true);
            txtFloPhoneBP.Size = new System.Drawing.Size(300, 25);
            txtFloPhoneBP.Font = htmlNormalFont;
            txtFloPhoneBP.Enabled = false;

            TextBox txtFloEmailBP = new TextBox();
            txtFloEmailBP.ControlID = "TxtFloEmailBP" + i;
            AddGroupBoxControls(txtFloEmailBP, new Point(470, 170), i, true);
            txtFloEmailBP.Size = new System.Drawing.Size(300, 25);
            txtFloEmailBP.Font = htmlNormalFont;
            txtFloEmailBP.Enabled = false;

            //convert image to base64
            try
            {
                // Both resource icons are encoded as PNG base64 for data: URIs. If encoding fails,
                // the alert shows and the strings keep their previous contents, which are empty on
                // the first pair, so the images get no picture data.
                using (MemoryStream ms = new MemoryStream())
                {
                    using (Bitmap bitmap = new Bitmap(Properties.Resource.Icon_material_error))
                    {
                        bitmap.Save(ms, ImageFormat.Png);
                        discrepancyImageStr = System.Convert.ToBase64String(ms.ToArray()); //Get Base64
                    }
                }

                using (MemoryStream ms = new MemoryStream())
                {
                    using (Bitmap bitmap = new Bitmap(Properties.Resource.Icon_awesome_check_circle))
                    {
                        bitmap.Save(ms, ImageFormat.Png);
                        successImageStr = System.Convert.ToBase64String(ms.ToArray()); //Get Base64
                    }
                }
            }
            catch (Exception ex)
            {
                Alert(string.Format("Error Message = {0}", ex.Message));
            }

            // Warning icons start hidden. Each is 12 by 12 and sits 6 pixels below its row, for
            // example y 56 for the row at 50. A mismatch below makes the matching icon visible.
            Image imgFNameValidateBP = new Image();
            imgFNameValidateBP.ControlID = "imgFNameValidateBP" + i;
            AddGroupBoxControls(imgFNameValidateBP, new Point(778, 56), i, true);
            imgFNameValidateBP.Source = "data:image/png;base64, " + discrepancyImageStr;
            imgFNameValidateBP.Size = new System.Drawing.Size(12, 12);
            imgFNameValidateBP.Visible = false;

            Image imgMNameValidateBP = new Image();
            imgMNameValidateBP.ControlID = "imgMNameValidateBP" + i;
            AddGroupBoxControls(imgMNameValidateBP, new Point(778, 86), i, true);
            imgMNameValidateBP.Source = "data:image/png;base64, " + discrepancyImageStr;
            imgMNameValidateBP.Size = new System.Drawing.Size(12, 12);
            imgMNameValidateBP.Visible = false;

            Image imgLNameValidateBP = new Image();
            imgLNameValidateBP.ControlID = "imgLNameValidateBP" + i;
            AddGroupBoxControls(imgLNameValidateBP, new Point(778, 116), i, true);
            imgLNameValidateBP.Source = "data:image/png;base64, " + discrepancyImageStr;
            imgLNameValidateBP.Size = new System.Drawing.Size(12, 12);
            imgLNameValidateBP.Visible = false;

            Image imgPhoneValidateBP = new Image();
            imgPhoneValidateBP.ControlID = "imgPhoneValidateBP" + i;
            AddGroupBoxControls(imgPhoneValidateBP, new Point(778, 146), i, true);
            imgPhoneValidateBP.Source = "data:image/png;base64, " + discrepancyImageStr;
            imgPhoneValidateBP.Size = new System.Drawing.Size(12, 12);
            imgPhoneValidateBP.Visible = false;

            Image imgEmailValidateBP = new Image();
            imgEmailValidateBP.ControlID = "imgEmailValidateBP" + i;
            AddGroupBoxControls(imgEmailValidateBP, new Point(778, 176), i, true);
            imgEmailValidateBP.Source = "data:image/png;base64, " + discrepancyImageStr;
            imgEmailValidateBP.Size = new System.Drawing.Size(12, 12);
            imgEmailValidateBP.Visible = false;

            //Image for Borrower Pair Button Indicator
            Image imgPairBtnValidate = new Image();
            // The tab mark goes on pnlForm, not into a group box, so it stays visible whichever
            // tab is open. Its ControlID is "imgValidate" plus the pair index.
            imgPairBtnValidate.ControlID = "imgValidate" + i;
            SetMultiPairsImgPosition(imgPairBtnValidate, i);
            imgPairBtnValidate.Source = "data:image/png;base64, " + discrepancyImageStr;
            imgPairBtnValidate.Size = new System.Drawing.Size(8, 8);
            imgPairBtnValidate.Visible = false;

            //Construct request Object
            request[i] = new FlowInfoResponse();
            // Each value is read for this pair and copied into both the request and the Encompass
            // textbox, with empty values turned into null. An empty Encompass field is therefore
            // sent to Floify as null. Fields 4000 to 4002 feed the names, 1490 the phone and 1240
            // the email.
            request[i].firstName = txtEncFNameBP.Text = !string.IsNullOrEmpty(Loan.Fields["4000"].GetValueForBorrowerPair(borrowerPair)) ? Loan.Fields["4000"].GetValueForBorrowerPair(borrowerPair) : null;
            request[i].middleName = txtEncMNameBP.Text = !string.IsNullOrEmpty(Loan.Fields["4001"].GetValueForBorrowerPair(borrowerPair)) ? Loan.Fields["4001"].GetValueForBorrowerPair(borrowerPair) : null;
            request[i].lastName = txtEncLNameBP.Text = !string.IsNullOrEmpty(Loan.Fields["4002"].GetValueForBorrowerPair(borrowerPair)) ? Loan.Fields["4002"].GetValueForBorrowerPair(borrowerPair) : null;
            request[i].phone = txtEncPhoneBP.Text = !string.IsNullOrEmpty(Loan.Fields["1490"].GetValueForBorrowerPair(borrowerPair)) ? Loan.Fields["1490"].GetValueForBorrowerPair(borrowerPair) : null;
            request[i].mail = txtEncEmailBP.Text = !string.IsNullOrEmpty(Loan.Fields["1240"].GetValueForBorrowerPair(borrowerPair)) ? Loan.Fields["1240"].GetValueForBorrowerPair(borrowerPair) : null;

            // The borrower comparison runs only when some Floify pair data came back. Otherwise
            // the Floify column stays empty and nothing is flagged in this block.
            if (floifyBorrowerPairsInfo != null && floifyBorrowerPairsInfo.Count > 0)
            {
                // Matching uses the first entry of each response's borrowerPairs list, comparing
                // its losBorrowerPairId with this pair's borrower EID.
                borrowerPairInfo = floifyBorrowerPairsInfo.FirstOrDefault(x => x.borrowerPairs[0].losBorrowerPairId == borrowerPairId);

                if (borrowerPairInfo != null && !string.IsNullOrEmpty(borrowerPairInfo.loanId))
                {
                    // flowId is shared by all pairs, so after several pairs it holds the loanId of
                    // the last one matched.
                    flowId = borrowerPairInfo.loanId;
                    txtFloFNameBP.Text = borrowerPairInfo.firstName;
                    txtFloMNameBP.Text = borrowerPairInfo.middleName;
                    txtFloLNameBP.Text = borrowerPairInfo.lastName;
                    txtFloPhoneBP.Text = borrowerPairInfo.phone;
                    txtFloEmailBP.Text = borrowerPairInfo.mail;

                    // Values are compared after RemoveWhiteSpaces, which drops hyphens and
                    // whitespace and lowercases. So '555-123 4567' matches '5551234567', 'Ann'
                    // matches 'ann', and null matches an empty string. A difference shows the row
                    // icon, flags the pair and the form, and queues the Encompass value for
                    // display in the Floify box after a full update.
                    if (RemoveWhiteSpaces(txtEncFNameBP.Text) != RemoveWhiteSpaces(txtFloFNameBP.Text))
                    {
                        imgFNameValidateBP.Visible = pairTabDiscrepancy = disCrepancy = true;

                        floifyUpdatedData.Add(new FloifySyncUpInfo
                        {
                            FloTxtBoxCtrlId = "TxtFloFNameBP" + i,
                            FlotxtBoxVal = txtEncFNameBP.Text,
                            DiscrepancyImg = "imgFNameValidateBP" + i
                        });
                    }

                    if (RemoveWhiteSpaces(txtEncMNameBP.Text) != RemoveWhiteSpaces(txtFloMNameBP.Text))
                    {
                        imgMNameValidateBP.Visible = pairTabDiscrepancy = disCrepancy = true;

                        floifyUpdatedData.Add(new FloifySyncUpInfo
                        {
                            FloTxtBoxCtrlId = "TxtFloMNameBP" + i,
                            FlotxtBoxVal = txtEncMNameBP.Text,
                            DiscrepancyImg = "imgMNameValidateBP" + i
                        });
                    }

                    if (RemoveWhiteSpaces(txtEncLNameBP.Text) != RemoveWhiteSpaces(txtFloLNameBP.Text))
                    {
                        imgLNameValidateBP.Visible = pairTabDiscrepancy = disCrepancy = true;

                        floifyUpdatedData.Add(new FloifySyncUpInfo
                        {
                            FloTxtBoxCtrlId = "TxtFloLNameBP" + i,
                            FlotxtBoxVal = txtEncLNameBP.Text,
                            DiscrepancyImg = "imgLNameValidateBP" + i
                        });
                    }

                    if (RemoveWhiteSpaces(txtEncPhoneBP.Text) != RemoveWhiteSpaces(txtFloPhoneBP.Text))
                    {
                        imgPhoneValidateBP.Visible = pairTabDiscrepancy = disCrepancy = true;

                        floifyUpdatedData.Add(new FloifySyncUpInfo
                        {
                            FloTxtBoxCtrlId = "TxtFloPhoneBP" + i,
                            FlotxtBoxVal = txtEncPhoneBP.Text,
                            DiscrepancyImg = "imgPhoneValidateBP" + i
                        });
                    }

                    if (RemoveWhiteSpaces(txtEncEmailBP.Text) != RemoveWhiteSpaces(txtFloEmailBP.Text))
                    {
                        imgEmailValidateBP.Visible = pairTabDiscrepancy = disCrepancy = true;

                        floifyUpdatedData.Add(new FloifySyncUpInfo
                        {
                            FloTxtBoxCtrlId = "TxtFloEmailBP" + i,
                            FlotxtBoxVal = txtEncEmailBP.Text,
                            DiscrepancyImg = "imgEmailValidateBP" + i
                        });
                    }
                }
                else
                {
                    // With no matching Floify pair, no field is compared. The pair still counts as
                    // out of sync, and its co-borrower comparison is skipped.
                    Alert("Borrower Pair Id doesn't match with Borrower Pair");
                    disCrepancy = borrowerPairMismatch = true;
                }
            }

            //---First and Last Name are mandatory fields. Hence if Borrower Pair CoBorrower does not have CoBorrower Details' section still the controls needs to be added.
            if (!string.IsNullOrEmpty(Loan.Fields["4004"].GetValueForBorrowerPair(borrowerPair)) || (borrowerPairInfo != null && (borrowerPairInfo.coFirstName != null || borrowerPairInfo.coMiddleName != null || borrowerPairInfo.coLastName != null || borrowerPairInfo.coMail != null || borrowerPairInfo.coPhone != null)))
            {
                // Add groupbox for CoBorrower Pair plugin page
                Label lblEncDataCBP = new Label();
                // The co-borrower box is filled when Encompass has a co-borrower first name (4004)
                // for this pair, or when Floify's matched data has any co-borrower field.
                // Otherwise DisableGroupBox hides the box. borrowerPairInfo can be null when no
                // match was found, which is why that condition checks it.
                lblEncDataCBP.ControlID = "LblEncDataCBP" + i;
                // coBorrower: true routes these controls into the pair's CBP box, which uses the
                // same row and column layout as the borrower box.
                AddGroupBoxControls(lblEncDataCBP, new Point(230, 20), i, coBorrower: true);
                lblEncDataCBP.Size = new Size(100, 30);
                lblEncDataCBP.Text = "Encompass Data";
                lblEncDataCBP.Font = htmlFont;

                Label lblFloDataCBP = new Label();
                lblFloDataCBP.ControlID = "LblFloDataCBP" + i;
                AddGroupBoxControls(lblFloDataCBP, new Point(580, 20), i, coBorrower: true);
                lblFloDataCBP.Size = new Size(60, 30);
                lblFloDataCBP.Text = "Floify Data";
                lblFloDataCBP.Font = htmlFont;

                Label lblFNameCBP = new Label();
                lblFNameCBP.ControlID = "LblFNameCBP" + i;
                AddGroupBoxControls(lblFNameCBP, new Point(20, 50), i, coBorrower: true);
                lblFNameCBP.Size = new Size(75, 25);
                lblFNameCBP.Text = "First Name";
                lblFNameCBP.Font = htmlNormalFont;

                Label lblMNameCBP = new Label();
                lblMNameCBP.ControlID = "LblMNameCBP" + i;
                AddGroupBoxControls(lblMNameCBP, new Point(20, 80), i, coBorrower: true);
                lblMNameCBP.Size = new Size(75, 25);
                lblMNameCBP.Text = "Middle";
                lblMNameCBP.Font = htmlNormalFont;

                Label lblLNameCBP = new Label();
                lblLNameCBP.ControlID = "LblLNameCBP" + i;
                AddGroupBoxControls(lblLNameCBP, new Point(20, 110), i, coBorrower: true);
                lblLNameCBP.Size = new Size(75, 25);
                lblLNameCBP.Text = "Last Name";
                lblLNameCBP.Font = htmlNormalFont;

                Label lblPhoneCBP = new Label();
                lblPhoneCBP.ControlID = "LblPhoneCBP" + i;
                AddGroupBoxControls(lblPhoneCBP, new Point(20, 140), i, coBorrower: true);
                lblPhoneCBP.Size = new Size(75, 25);
                lblPhoneCBP.Text = "Phone";
                lblPhoneCBP.Font = htmlNormalFont;

                Label lblEmailCBP = new Label();
                lblEmailCBP.ControlID = "LblEmailCBP" + i;
                AddGroupBoxControls(lblEmailCBP, new Point(20, 170), i, coBorrower: true);
                lblEmailCBP.Size = new Size(75, 25);
                lblEmailCBP.Text = "Email";
                lblEmailCBP.Font = htmlNormalFont;

                TextBox txtEncFNameCBP = new TextBox();
                txtEncFNameCBP.ControlID = "TxtEncFNameCBP" + i;
                AddGroupBoxControls(txtEncFNameCBP, new Point(130, 50), i, coBorrower: true);
                txtEncFNameCBP.Size = new System.Drawing.Size(300, 25);
                txtEncFNameCBP.Font = htmlNormalFont;
                txtEncFNameCBP.Enabled = false;

                TextBox txtEncMNameCBP = new TextBox();
                txtEncMNameCBP.ControlID = "TxtEncMNameCBP" + i;
                AddGroupBoxControls(txtEncMNameCBP, new Point(130, 80), i, coBorrower: true);
                txtEncMNameCBP.Size = new System.Drawing.Size(300, 25);
                txtEncMNameCBP.Font = htmlNormalFont;
                txtEncMNameCBP.Enabled = false;

                TextBox txtEncLNameCBP = new TextBox();
                txtEncLNameCBP.ControlID = "TxtEncLNameCBP" + i;
                AddGroupBoxControls(txtEncLNameCBP, new Point(130, 110), i, coBorrower: true);
                txtEncLNameCBP.Size = new System.Drawing.Size(300, 25);
                txtEncLNameCBP.Font = htmlNormalFont;
                txtEncLNameCBP.Enabled = false;

                TextBox txtEncPhoneCBP = new TextBox();
                txtEncPhoneCBP.ControlID = "TxtEncPhoneCBP" + i;
                AddGroupBoxControls(txtEncPhoneCBP, new Point(130, 140), i, coBorrower: true);
                txtEncPhoneCBP.Size = new System.Drawing.Size(300, 25);
                txtEncPhoneCBP.Font = htmlNormalFont;
                txtEncPhoneCBP.Enabled = false;

                TextBox txtEncEmailCBP = new TextBox();
                txtEncEmailCBP.ControlID = "TxtEncEmailCBP" + i;
                AddGroupBoxControls(txtEncEmailCBP, new Point(130, 170), i, coBorrower: true);
                txtEncEmailCBP.Size = new System.Drawing.Size(300, 25);
                txtEncEmailCBP.Font = htmlNormalFont;
                txtEncEmailCBP.Enabled = false;

                TextBox txtFloFNameCBP = new TextBox();
                txtFloFNameCBP.ControlID = "TxtFloFNameCBP" + i;
                AddGroupBoxControls(txtFloFNameCBP, new Point(470, 50), i, coBorrower: true);
                txtFloFNameCBP.Size = new System.Drawing.Size(300, 25);
                txtFloFNameCBP.Font = htmlNormalFont;
                txtFloFNameCBP.Enabled = false;

                TextBox txtFloMNameCBP = new TextBox();
                txtFloMNameCBP.ControlID = "TxtFloMNameCBP" + i;
                AddGroupBoxControls(txtFloMNameCBP, new Point(470, 80), i, coBorrower: true);
                txtFloMNameCBP.Size = new System.Drawing.Size(300, 25);
                txtFloMNameCBP.Font = htmlNormalFont;
                txtFloMNameCBP.Enabled = false;

                TextBox txtFloLNameCBP = new TextBox();
                txtFloLNameCBP.ControlID = "TxtFloLNameCBP" + i;
                AddGroupBoxControls(txtFloLNameCBP, new Point(470, 110), i, coBorrower: true);
                txtFloLNameCBP.Size = new System.Drawing.Size(300, 25);
                txtFloLNameCBP.Font = htmlNormalFont;
                txtFloLNameCBP.Enabled = false;

                TextBox txtFloPhoneCBP = new TextBox();
                txtFloPhoneCBP.ControlID = "TxtFloPhoneCBP" + i;
                AddGroupBoxControls(txtFloPhoneCBP, new Point(470, 140), i, coBorrower: true);
                txtFloPhoneCBP.Size = new System.Drawing.Size(300, 25);
                txtFloPhoneCBP.Font = htmlNormalFont;
                txtFloPhoneCBP.Enabled = false;

                TextBox txtFloEmailCBP = new TextBox();
                txtFloEmailCBP.ControlID = "TxtFloEmailCBP" + i;
                AddGroupBoxControls(txtFloEmailCBP, new Point(470, 170), i, coBorrower: true);
                txtFloEmailCBP.Size = new System.Drawing.Size(300, 25);
                txtFloEmailCBP.Font = htmlNormalFont;
                txtFloEmailCBP.Enabled = false;

                Image imgFNameValidateCBP = new Image();
                imgFNameValidateCBP.ControlID = "imgFNameValidateCBP" + i;
                AddGroupBoxControls(imgFNameValidateCBP, new Point(778, 56), i, coBorrower: true);
                imgFNameValidateCBP.Source = "data:image/png;base64, " + discrepancyImageStr;
                imgFNameValidateCBP.Size = new System.Drawing.Size(12, 12);
                imgFNameValidateCBP.Visible = false;

                Image imgMNameValidateCBP = new Image();
                imgMNameValidateCBP.ControlID = "imgMNameValidateCBP" + i;
                AddGroupBoxControls(imgMNameValidateCBP, new Point(778, 86), i, coBorrower: true);
                imgMNameValidateCBP.Source = "data:image/png;base64, " + discrepancyImageStr;
                imgMNameValidateCBP.Size = new System.Drawing.Size(12, 12);
                imgMNameValidateCBP.Visible = false;

                Image imgLNameValidateCBP = new Image();
                imgLNameValidateCBP.ControlID = "imgLNameValidateCBP" + i;
                AddGroupBoxControls(imgLNameValidateCBP, new Point(778, 116), i, coBorrower: true);
                imgLNameValidateCBP.Source = "data:image/png;base64, " + discrepancyImageStr;
                imgLNameValidateCBP.Size = new System.Drawing.Size(12, 12);
                imgLNameValidateCBP.Visible = false;

                Image imgPhoneValidateCBP = new Image();
                imgPhoneValidateCBP.ControlID = "imgPhoneValidateCBP" + i;
                AddGroupBoxControls(imgPhoneValidateCBP, new Point(778, 146), i, coBorrower: true);
                imgPhoneValidateCBP.Source = "data:image/png;base64, " + discrepancyImageStr;
                imgPhoneValidateCBP.Size = new System.Drawing.Size(12, 12);
                imgPhoneValidateCBP.Visible = false;

                Image imgEmailValidateCBP = new Image();
                imgEmailValidateCBP.ControlID = "imgEmailValidateCBP" + i;
                AddGroupBoxControls(imgEmailValidateCBP, new Point(778, 176), i, coBorrower: true);
                imgEmailValidateCBP.Source = "data:image/png;base64, " + discrepancyImageStr;
                imgEmailValidateCBP.Size = new System.Drawing.Size(12, 12);
                imgEmailValidateCBP.Visible = false;

                // hasCoborrower is sent as the string "true" or "false", depending on whether
                // borrowerPair.CoBorrower is non-null. It is set only when this co-borrower
                // section runs.
                request[i].hasCoborrower = (borrowerPair.CoBorrower != null) ? "true" : "false";
                // Fields 4004 to 4006 give the co-borrower names, 1480 the phone and 1268 the
                // email. As with the borrower, empty values are sent as null.
                request[i].coFirstName = txtEncFNameCBP.Text = !string.IsNullOrEmpty(Loan.Fields["4004"].GetValueForBorrowerPair(borrowerPair)) ? Loan.Fields["4004"].GetValueForBorrowerPair(borrowerPair) : null;
                request[i].coMiddleName = txtEncMNameCBP.Text = !string.IsNullOrEmpty(Loan.Fields["4005"].GetValueForBorrowerPair(borrowerPair)) ? Loan.Fields["4005"].GetValueForBorrowerPair(borrowerPair) : null;
                request[i].coLastName = txtEncLNameCBP.Text = !string.IsNullOrEmpty(Loan.Fields["4006"].GetValueForBorrowerPair(borrowerPair)) ? Loan.Fields["4006"].GetValueForBorrowerPair(borrowerPair) : null;
                request[i].coPhone = txtEncPhoneCBP.Text = !string.IsNullOrEmpty(Loan.Fields["1480"].GetValueForBorrowerPair(borrowerPair)) ? Loan.Fields["1480"].GetValueForBorrowerPair(borrowerPair) : null;
                request[i].coMail = txtEncEmailCBP.Text = !string.IsNullOrEmpty(Loan.Fields["1268"].GetValueForBorrowerPair(borrowerPair)) ? Loan.Fields["1268"].GetValueForBorrowerPair(borrowerPair) : null;

                // Runs only when flows exist, a matched Floify pair is present and no mismatch was
                // flagged. When skipped, the Floify co-borrower column stays blank and nothing is
                // flagged.
                if (flowResposne != null && flowResposne.Count > 0 && borrowerPairInfo != null && !borrowerPairMismatch)
                {
                    txtFloFNameCBP.Text = borrowerPairInfo.coFirstName;
                    txtFloMNameCBP.Text = borrowerPairInfo.coMiddleName;
                    txtFloLNameCBP.Text = borrowerPairInfo.coLastName;
                    txtFloPhoneCBP.Text = borrowerPairInfo.coPhone;
                    // The borrower's mail is shown as the Floify co-borrower email instead of
                    // coMail when three things hold. Floify marks the co-borrower as sharing the
                    // borrower's address, Floify has a co first name, and the Encompass
                    // co-borrower email is not null. In that case the Encompass co-borrower email
                    // must equal the borrower's Floify mail to clear the flag.
                    txtFloEmailCBP.Text = (borrowerPairInfo.borrowerPairs[0].coBorrower?.sharesEmailAddress ?? false) && borrowerPairInfo.coFirstName != null && txtEncEmailCBP.Text != null ? borrowerPairInfo.mail : borrowerPairInfo.coMail;

                    if (RemoveWhiteSpaces(txtEncFNameCBP.Text) != RemoveWhiteSpaces(txtFloFNameCBP.Text))
                    {
                        imgFNameValidateCBP.Visible = pairTabDiscrepancy = disCrepancy = true;

                        floifyUpdatedData.Add(new FloifySyncUpInfo
                        {
                            FloTxtBoxCtrlId = "TxtFloFNameCBP" + i,
                            FlotxtBoxVal = txtEncFNameCBP.Text,
                            DiscrepancyImg = "imgFNameValidateCBP" + i
                        });
                    }

                    if (RemoveWhiteSpaces(txtEncMNameCBP.Text) != RemoveWhiteSpaces(txtFloMNameCBP.Text))
                    {
                        imgMNameValidateCBP.Visible = pairTabDiscrepancy = disCrepancy = true;

                        floifyUpdatedData.Add(new FloifySyncUpInfo
                        {
                            FloTxtBoxCtrlId = "TxtFloMNameCBP" + i,
                            FlotxtBoxVal = txtEncMNameCBP.Text,
                            DiscrepancyImg = "imgMNameValidateCBP" + i
                        });
                    }

                    if (RemoveWhiteSpaces(txtEncLNameCBP.Text) != RemoveWhiteSpaces(txtFloLNameCBP.Text))
                    {
                        imgLNameValidateCBP.Visible = pairTabDiscrepancy = disCrepancy = true;

                        floifyUpdatedData.Add(new FloifySyncUpInfo
                        {
                            FloTxtBoxCtrlId = "TxtFloLNameCBP" + i,
                            FlotxtBoxVal = txtEncLNameCBP.Text,
                            DiscrepancyImg = "imgLNameValidateCBP" + i
                        });
                    }

                    if (RemoveWhiteSpaces(txtEncPhoneCBP.Text) != RemoveWhiteSpaces(txtFloPhoneCBP.Text))
                    {
                        imgPhoneValidateCBP.Visible = pairTabDiscrepancy = disCrepancy = true;

                        floifyUpdatedData.Add(new FloifySyncUpInfo
                        {
                            FloTxtBoxCtrlId = "TxtFloPhoneCBP" + i,
                            FlotxtBoxVal = txtEncPhoneCBP.Text,
                            DiscrepancyImg = "imgPhoneValidateCBP" + i
                        });
                    }

                    if (RemoveWhiteSpaces(txtEncEmailCBP.Text) != RemoveWhiteSpaces(txtFloEmailCBP.Text))
                    {
                        imgEmailValidateCBP.Visible = pairTabDiscrepancy = disCrepancy = true;

                        floifyUpdatedData.Add(new FloifySyncUpInfo
                        {
                            FloTxtBoxCtrlId = "TxtFloEmailCBP" + i,
                            FlotxtBoxVal = txtEncEmailCBP.Text,
                            DiscrepancyImg = "imgEmailValidateCBP" + i
                        });
                    }

                    //to set validate image for borrower pair btn 
                    if (imgFNameValidateCBP.Visible || imgMNameValidateCBP.Visible || imgLNameValidateCBP.Visible || imgPhoneValidateCBP.Visible || imgEmailValidateCBP.Visible)
                    {
                        imgPairBtnValidate.Visible = true;
                    }
                }
            }
            else
            {
                // Records the hidden state so that EnablePanel keeps this box hidden when the
                // pair's tab is clicked.
                DisableGroupBox(i);
            }

            //To set Borrower Pair Validate Image indicator if borrower or co-borrower has discrepancy
            if (pairTabDiscrepancy)
            {
                // Only pairs with a mismatch are added to pairTabvalidImg, the list the click
                // handler hides after a full update.
                imgPairBtnValidate.Visible = true;
                pairTabvalidImg.Add(imgPairBtnValidate.ControlID);//to collect for all instances of discrepancy image instances on each borrower pair tab
            }

            // disCrepancy covers every pair so far plus FetchFlow's flag, so the footer shows the
            // worst state seen. If pair 1 differs and pair 2 matches, the footer stays red and the
            // button enabled after pair 2 is processed.
            if (disCrepancy)
            {
                btnFixUpdate.Enabled = true;
                imgValidate.Source = "data:image/png;base64, " + discrepancyImageStr;
                lblDiscrepancy.Text = "Data not in sync";
                lblDiscrepancy.ForeColor = Color.Red;
            }
            else
            {
                btnFixUpdate.Enabled = false;
                imgValidate.Source = "data:image/png;base64, " + successImageStr;
                lblDiscrepancy.Text = "Data in sync";
                lblDiscrepancy.ForeColor = Color.Green;
            }

            //btn disabled when Floify Loan id in null for failed api call with discrepancy
            if (string.IsNullOrEmpty(flowId))
            {
                // With no matched Floify loanId yet, the button stays disabled even while the
                // footer is red, for example when the only pair had no matching Floify data.
                btnFixUpdate.Enabled = false;
            }
            imgValidate.Size = new System.Drawing.Size(12, 12);
        }

        /// <summary>
        /// To add control for Borrower Pair
        /// </summary>
        private void AddGroupBoxControls(Control control, Point point, int i, bool borrower = false, bool coBorrower = false)
        {
            // Routes a control into pair i's BP box when borrower is set, or else into its CBP box
            // when coBorrower is set; borrower wins if both are true. An index outside 0 to 5, or
            // both flags false, inserts nothing. The target box must already exist.
            if (borrower)
            {
                switch (i)
                {
                    case 0:
                        groupBoxBP1.Controls.Insert(control, point);
                        break;
                    case 1:
                        groupBoxBP2.Controls.Insert(control, point);
                        break;
                    case 2:
                        groupBoxBP3.Controls.Insert(control, point);
                        break;
                    case 3:
                        groupBoxBP4.Controls.Insert(control, point);
                        break;
                    case 4:
                        groupBoxBP5.Controls.Insert(control, point);
                        break;
                    case 5:
                        groupBoxBP6.Controls.Insert(control, point);
                        break;
                }
            }
            else if (coBorrower)
            {
                switch (i)
                {
                    case 0:
                        groupBoxCBP1.Controls.Insert(control, point);
                        break;
                    case 1:
                        groupBoxCBP2.Controls.Insert(control, point);
                        break;
                    case 2:
                        groupBoxCBP3.Controls.Insert(control, point);
                        break;
                    case 3:
                        groupBoxCBP4.Controls.Insert(control, point);
                        break;
                    case 4:
                        groupBoxCBP5.Controls.Insert(control, point);
                        break;
                    case 5:
                        groupBoxCBP6.Controls.Insert(control, point);
                        break;
                }
            }
        }

        /// <summary>
        /// To remove all white spaces
        /// </summary>
        private static string RemoveWhiteSpaces(string str)
        {
            // If string contains only whitespace character then replace with string empty.
            if (string.IsNullOrEmpty(str))
                return string.Empty;
            // Replace white space and to lower.
            return Regex.Replace(str.Replace("-", string.Empty), @"\s+", string.Empty).ToLower();
        }

        /// <summary>
        /// Hides pair i's co-borrower box and sets its coBorrowerBoxHidden entry, which EnablePanel
        /// reads so that switching tabs never shows the box again. The box must already have been
        /// created by AddLinkControls.
        /// </summary>
        private void DisableGroupBox(int i)
        {
            //Add Disable Group for Co-Borrower if not available
            coBorrowerBoxHidden[i] = true;
            switch (i)
            {
                case 0:
                    groupBoxCBP1.Visible = false;
                    break;
                case 1:
                    groupBoxCBP2.Visible = false;
                    break;
                case 2:
                    groupBoxCBP3.Visible = false;
                    break;
                case 3:
                    groupBoxCBP4.Visible = false;
                    break;
                case 4:
                    groupBoxCBP5.Visible = false;
                    break;
                case 5:
                    groupBoxCBP6.Visible = false;
                    break;
            }
        }

        /// <summary>
        /// Posts each pair's request to Floify in index order. partialUpdate becomes true on any
        /// missing or invalid email, or on any post whose response lacks "Loan updated". The
        /// on-screen marks are cleared only if it stays false, and exceptions are caught and
        /// alerted.
        /// </summary>
        private async void btnFixUpdate_Click(object sender, EventArgs e)
        {
            // Counts the engine pairs, so the indexes line up with request and with the tabs built
            // at load.
            int borrowerPairsCount = borrowerPairs.Count();
            bool partialUpdate = false;
            BorrowerPairResponse borrowerPairInfo = new BorrowerPairResponse();
            try
            {
                if (borrowerPairsCount > 0)
                {
                    if (flowResponse != null && flowResponse.Count > 0)
                    {
                        for (int i = 0; i < borrowerPairsCount; i++)
                        {
                            // A pair skipped at load (no borrower EID) has no request and is
                            // skipped here too.
                            if (request[i] == null)
                                continue;
                            //002193-2392: Email is required and cannot be synced to Floify
                            if (!string.IsNullOrEmpty(request[i].mail))
                            {
                                //Precheck to avoided price error on FLOIFY due to invalid email
                                Regex regex = new Regex(@"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z", RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.CultureInvariant);
                                // The pattern is anchored with \A and \Z and is case-insensitive.
                                // It rejects a local part with two dots in a row and requires a
                                // domain with at least one dot, so an address whose domain is a
                                // single label fails.
                                bool isValidEmail = regex.IsMatch(request[i].mail);
                                if (!isValidEmail)
                                {

                                    // An invalid email skips this pair's post only. The loop
                                    // continues, and later pairs are still sent.
                                    Alert(string.Format("Pair {0} {1}", (i + 1), "Email is invalid and cannot be Sync to Floify. Please update the valid Email in Encompass"));
                                    partialUpdate = true;
                                }
                                else
                                {
                                    // The Floify match is looked up again by EID, as in
                                    // AddControls. With no match, nothing is posted, and
                                    // partialUpdate is not set for this pair.
                                    string borrowerPairId = borrowerPairs[i].Borrower != null ? borrowerPairs[i].Borrower.EID : string.Empty;
                                    if (floifyBorrowerPairsInfo != null && floifyBorrowerPairsInfo.Count() > 0)
                                    {
                                        borrowerPairInfo = floifyBorrowerPairsInfo.FirstOrDefault(x => x.borrowerPairs[0].losBorrowerPairId == borrowerPairId);
                                        if (borrowerPairInfo != null)
                                        {
                                            //Update Flow
                                            var flowInfoResponse = await UpdateEncompassToFloify(i, borrowerPairInfo, borrowerPairId);
                                            // Success is judged by text. A failed call returns a
                                            // bare object whose ToString is "System.Object", which
                                            // lacks "Loan updated" and so marks the update
                                            // partial.
                                            if (!flowInfoResponse.ToString().Contains("Loan updated"))
                                                partialUpdate = true;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                Alert(string.Format("Pair {0} {1}", (i + 1), "Email is required and cannot be synced to Floify. Please update the valid email in Encompass."));
                                partialUpdate = true;
                            }
                        }

                        //Every record in the BP pair is updated successfully
                        if (!partialUpdate)
                        {
                            // Reached only when every pair passed. The Floify textboxes are set to
                            // the Encompass values queued at load, the row and tab icons are
                            // hidden, and the footer turns green with the button disabled.
                            Macro.Alert("Loan data updated to Floify");
                            LogMessage("INFO", "Loan data updated to Floify", true);

                            //Baseline data changes to remove non-sync validity for updated fields. 
                            if (floifyUpdatedData != null)
                            {
                                foreach (FloifySyncUpInfo data in floifyUpdatedData)
                                {
                                    // Controls are found by the ControlIDs recorded in
                                    // AddControls, so those IDs must stay in step with the ones
                                    // assigned there.
                                    TextBox floifyTxtBox = (TextBox)pnlForm.Controls.Find(data.FloTxtBoxCtrlId);
                                    Image imgvalidate = (Image)pnlForm.Controls.Find(data.DiscrepancyImg);
                                    floifyTxtBox.Text = data.FlotxtBoxVal;
                                    imgvalidate.Visible = false;
                                }
                                foreach (string pairTab in pairTabvalidImg)
                                {
                                    Image pairTabValidImg = (Image)pnlForm.Controls.Find(pairTab);
                                    pairTabValidImg.Visible = false;
                                }
                                btnFixUpdate.Enabled = false;
                                imgValidate.Source = "data:image/png;base64, " + successImageStr;
                                lblDiscrepancy.Text = "Data in sync";
                                lblDiscrepancy.ForeColor = Color.Green;
                                imgValidate.Size = new System.Drawing.Size(12, 12);
                            }
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                Alert(string.Format("An error occurred while updating the data. Error Message={0}; Please contact your System Administrator.", exp.Message));
            }
        }

        /// <summary>
        /// BindButtonControls
        /// </summary>
        private void BindButtonControls(int i, HTMLFont htmlBoldFont, BorrowerPair borrowerPair)
        {
            // Pair index i gives tab button "btnControlPair" plus i+1, label "Pair " plus i+1, and
            // x = 70·i on row y 10, so pair 3 sits at x 140. Every pair's borrower box goes at (0,
            // 46), and indexes past 5 create nothing.
            try
            {
                switch (i)
                {
                    case 0:
                        AddLinkControls(btnControlPair1, "btnControlPair1", "groupBoxBP1", "groupBoxCBP1", new Point(0, 46), "Pair 1", htmlBoldFont, new Point(0, 10), borrowerPair);
                        break;
                    case 1:
                        AddLinkControls(btnControlPair2, "btnControlPair2", "groupBoxBP2", "groupBoxCBP2", new Point(0, 46), "Pair 2", htmlBoldFont, new Point(70, 10), borrowerPair);
                        break;
                    case 2:
                        AddLinkControls(btnControlPair3, "btnControlPair3", "groupBoxBP3", "groupBoxCBP3", new Point(0, 46), "Pair 3", htmlBoldFont, new Point(140, 10), borrowerPair);
                        break;
                    case 3:
                        AddLinkControls(btnControlPair4, "btnControlPair4", "groupBoxBP4", "groupBoxCBP4", new Point(0, 46), "Pair 4", htmlBoldFont, new Point(210, 10), borrowerPair);
                        break;
                    case 4:
                        AddLinkControls(btnControlPair5, "btnControlPair5", "groupBoxBP5", "groupBoxCBP5", new Point(0, 46), "Pair 5", htmlBoldFont, new Point(280, 10), borrowerPair);
                        break;
                    case 5:
                        AddLinkControls(btnControlPair6, "btnControlPair6", "groupBoxBP6", "groupBoxCBP6", new Point(0, 46), "Pair 6", htmlBoldFont, new Point(350, 10), borrowerPair);
                        break;
                }
            }
            catch (Exception)
            {
                Alert("An error occurred while loading the plugin. Please contact your System Administrator.");
            }
        }

        /// <summary>
        /// AddLinkControls
        /// </summary>
        private void AddLinkControls(Button btn, string hypCtrlId, string grpBoxBPCtrlId, string grpBoxCBPCtrlId, Point grpBoxPosition, string hypLinkText, HTMLFont htmlBoldFont, Point grpBoxHypPosition, BorrowerPair borrowerPair)
        {
            try
            {
                // A new button is built each time, and the btn argument is only overwritten. Later
                // code reaches the tab through its ControlID. Buttons are 69 wide, so the 70-pixel
                // steps leave a one-pixel gap between tabs.
                btn = new Button();
                btn.ControlID = hypCtrlId;
                pnlForm.Controls.Insert(btn, grpBoxHypPosition); ;
                btn.Text = hypLinkText;
                btn.Font = htmlBoldFont;
                // Every tab button shares ShowPanel, which tells them apart by ControlID.
                btn.Click += ShowPanel;
                // Blue text on light grey is the inactive tab style, and SetButtonDesign resets
                // all tabs to these same colors.
                btn.ForeColor = Color.FromArgb(48, 118, 177);
                btn.BackColor = Color.FromArgb(242, 242, 242);
                btn.BorderStyle = BorderStyle.Single;
                btn.BorderWidth = 1;
                btn.BorderColor = Color.FromArgb(170, 170, 170);
                btn.Size = new System.Drawing.Size(69, 36);

                //Add Borrower Pair Controls
                switch (grpBoxBPCtrlId)
                {
                    // Pair 1's boxes start visible and its button gets the active style, dark text
                    // on light blue. Other pairs' boxes start hidden until their tab is clicked.
                    case "groupBoxBP1":
                        groupBoxBP1 = AddGroupBoxBorrower(grpBoxBPCtrlId, grpBoxPosition, groupBoxBP1, true);
                        groupBoxCBP1 = AddGroupBoxCoBorrower(grpBoxCBPCtrlId, groupBoxCBP1, true);

                        //Sets btn back color when first pair is default tab
                        btn.ForeColor = Color.FromArgb(34, 34, 34);
                        btn.BackColor = Color.FromArgb(212, 224, 243);
                        break;
                    case "groupBoxBP2":
                        groupBoxBP2 = AddGroupBoxBorrower(grpBoxBPCtrlId, grpBoxPosition, groupBoxBP2, false);
                        groupBoxCBP2 = AddGroupBoxCoBorrower(grpBoxCBPCtrlId, groupBoxCBP2, false);
                        break;
                    case "groupBoxBP3":
                        groupBoxBP3 = AddGroupBoxBorrower(grpBoxBPCtrlId, grpBoxPosition, groupBoxBP3, false);
                        groupBoxCBP3 = AddGroupBoxCoBorrower(grpBoxCBPCtrlId, groupBoxCBP3, false);
                        break;
                    case "groupBoxBP4":
                        groupBoxBP4 = AddGroupBoxBorrower(grpBoxBPCtrlId, grpBoxPosition, groupBoxBP4, false);
                        groupBoxCBP4 = AddGroupBoxCoBorrower(grpBoxCBPCtrlId, groupBoxCBP4, false);
                        break;
                    case "groupBoxBP5":
                        groupBoxBP5 = AddGroupBoxBorrower(grpBoxBPCtrlId, grpBoxPosition, groupBoxBP5, false);
                        groupBoxCBP5 = AddGroupBoxCoBorrower(grpBoxCBPCtrlId, groupBoxCBP5, false);
                        break;
                    case "groupBoxBP6":
                        groupBoxBP6 = AddGroupBoxBorrower(grpBoxBPCtrlId, grpBoxPosition, groupBoxBP6, false);
                        groupBoxCBP6 = AddGroupBoxCoBorrower(grpBoxCBPCtrlId, groupBoxCBP6, false);
                        break;
                }
            }
            catch (Exception)
            {
                Alert("An error occurred while loading the plugin. Please contact your System Administrator.");
            }
        }

        /// <summary>
        /// ShowPanel
        /// </summary>
        private void ShowPanel(object sender, EventArgs e)
        {
            try
            {
                // Resets every tab button to inactive, shows only the clicked pair's boxes, then
                // restyles the clicked button as active. An unknown ControlID leaves the boxes as
                // they were but still restyles the sender.
                if (sender != null)
                {
                    SetButtonDesign();
                    switch (((Control)sender).ControlID)
                    {
                        case "btnControlPair1":
                            EnablePanel(pair1: true);
                            break;
                        case "btnControlPair2":
                            EnablePanel(pair2: true);
                            break;
                        case "btnControlPair3":
                            EnablePanel(pair3: true);
                            break;
                        case "btnControlPair4":
                            EnablePanel(pair4: true);
                            break;
                        case "btnControlPair5":
                            EnablePanel(pair5: true);
                            break;
                        case "btnControlPair6":
                            EnablePanel(pair6: true);
                            break;
                    }
                    ((Button)sender).ForeColor = Color.FromArgb(34, 34, 34);
                    ((Button)sender).BackColor = Color.FromArgb(212, 224, 243);
                }
            }
            catch (Exception)
            {
                Alert("An error occurred while loading the plugin. Please contact your System Administrator.");
            }
        }

        /// <summary>
        /// To set Button toggle design
        /// </summary>
        private void SetButtonDesign()
        {
            try
            {
                Button btn1 = null;
                Button btn2 = null;
                Button btn3 = null;
                Button btn4 = null;
                Button btn5 = null;
                Button btn6 = null;

                // Buttons are found by ID on pnlForm. Missing ones, for pairs that got no tab, are
                // passed over by the null checks.
                btn1 = (Button)pnlForm.Controls.Find("btnControlPair1");
                if (btn1 != null)
                {
                    btn1.ForeColor = Color.FromArgb(48, 118, 177);
                    btn1.BackColor = Color.FromArgb(242, 242, 242);
                }

                btn2 = (Button)pnlForm.Controls.Find("btnControlPair2");
                if (btn2 != null)
                {
                    btn2.ForeColor = Color.FromArgb(48, 118, 177);
                    btn2.BackColor = Color.FromArgb(242, 242, 242);
                }

                btn3 = (Button)pnlForm.Controls.Find("btnControlPair3");
                if (btn3 != null)
                {
                    btn3.ForeColor = Color.FromArgb(48, 118, 177);
                    btn3.BackColor = Color.FromArgb(242, 242, 242);
                }

                btn4 = (Button)pnlForm.Controls.Find("btnControlPair4");
                if (btn4 != null)
                {
                    btn4.ForeColor = Color.FromArgb(48, 118, 177);
                    btn4.BackColor = Color.FromArgb(242, 242, 242);
                }

                btn5 = (Button)pnlForm.Controls.Find("btnControlPair5");
                if (btn5 != null)
                {
                    btn5.ForeColor = Color.FromArgb(48, 118, 177);
                    btn5.BackColor = Color.FromArgb(242, 242, 242);
                }

                btn6 = (Button)pnlForm.Controls.Find("btnControlPair6");
                if (btn6 != null)
                {
                    btn6.ForeColor = Color.FromArgb(48, 118, 177);
                    btn6.BackColor = Color.FromArgb(242, 242, 242);
                }
            }
            catch (Exception)
            {
                Alert("An error occurred while loading the plugin. Please contact your System Administrator.");
            }
        }

        /// <summary>
        /// EnablePanel Method
        /// </summary>
        private void EnablePanel(bool pair1 = false, bool pair2 = false, bool pair3 = false, bool pair4 = false, bool pair5 = false, bool pair6 = false)
        {
            try
            {
                // Only the named pair's boxes become visible and enabled, and all others are
                // hidden. A co-borrower box shows only when its pair is selected and
                // DisableGroupBox did not hide it, so pair 1 without a co-borrower shows just its
                // borrower box.
                groupBoxBP1.Visible = groupBoxBP1.Enabled = pair1;
                groupBoxCBP1.Visible = groupBoxCBP1.Enabled = pair1 && !coBorrowerBoxHidden[0];
                //Conditional panel settings
                if (groupBoxBP2 != null)
                {
                    groupBoxBP2.Visible = groupBoxBP2.Enabled = pair2;//enables by default on show
                    if (groupBoxCBP2 != null)
                    {
                        groupBoxCBP2.Visible = groupBoxCBP2.Enabled = pair2 && !coBorrowerBoxHidden[1];
                    }
                }

                if (groupBoxBP3 != null)
                {
                    groupBoxBP3.Visible = groupBoxBP3.Enabled = pair3;//enables by default on show
                    if (groupBoxCBP3 != null)
                    {
                        groupBoxCBP3.Visible = groupBoxCBP3.Enabled = pair3 && !coBorrowerBoxHidden[2];
                    }
                }

                if (groupBoxBP4 != null)
                {
                    groupBoxBP4.Visible = groupBoxBP4.Enabled = pair4;//enables by default on show
                    if (groupBoxCBP4 != null)
                    {
                        groupBoxCBP4.Visible = groupBoxCBP4.Enabled = pair4 && !coBorrowerBoxHidden[3];
                    }
                }

                if (groupBoxBP5 != null)
                {
                    groupBoxBP5.Visible = groupBoxBP5.Enabled = pair5;//enables by default on show
                    if (groupBoxCBP5 != null)
                    {
                        groupBoxCBP5.Visible = groupBoxCBP5.Enabled = pair5 && !coBorrowerBoxHidden[4];
                    }
                }

                if (groupBoxBP6 != null)
                {
                    groupBoxBP6.Visible = groupBoxBP6.Enabled = pair6;//enables by default on show
                    if (groupBoxCBP6 != null)
                    {
                        groupBoxCBP6.Visible = groupBoxCBP6.Enabled = pair6 && !coBorrowerBoxHidden[5];
                    }
                }
            }
            catch (Exception)
            {
                Alert("An error occurred while loading the plugin. Please contact your System Administrator.");
            }
        }

        /// <summary>
        /// To set image position
        /// </summary>
        private void SetMultiPairsImgPosition(Image imgPairBtnValidate, int i)
        {
            // Places the tab mark at x = 55 + 70·i, y 25, over the right part of tab button i,
            // which spans x 70·i to 70·i + 69 from y 10. For example, pair 2 (i = 1) gets (125,
            // 25).
            switch (i)
            {
                case 0:
                    pnlForm.Controls.Insert(imgPairBtnValidate, new Point(55, 25));
                    break;
                case 1:
                    pnlForm.Controls.Insert(imgPairBtnValidate, new Point(125, 25));
                    break;
                case 2:
                    pnlForm.Controls.Insert(imgPairBtnValidate, new Point(195, 25));
                    break;
                case 3:
                    pnlForm.Controls.Insert(imgPairBtnValidate, new Point(265, 25));
                    break;
                case 4:
                    pnlForm.Controls.Insert(imgPairBtnValidate, new Point(335, 25));
                    break;
                case 5:
                    pnlForm.Controls.Insert(imgPairBtnValidate, new Point(405, 25));
                    break;
            }
        }

        /// <summary>
        /// Alert activities to Encompass and Log to file
        /// </summary>
        private void Alert(string message)
        {
            // Every alert, including plain notices such as a missing flow, is also written to the
            // log with type ERROR.
            Macro.Alert(message);
            LogMessage("ERROR", message, true);
        }

        /// <summary>
        /// Log Message to file
        /// </summary>
        private void LogMessage(string messageType, string message, bool log = true)
        {
            try
            {
                if (log)
                {
                    // The path comes from the loaded config. If the config is not loaded yet, the
                    // lookup throws and the empty catch drops the message, as it does any other
                    // logging error.
                    string fileName = DTO.AppData.CdoConfig.EncompassServiceConfig.LogFilePath;
                    FileInfo f = new FileInfo(fileName);
                    // Past 10 MiB the file is renamed with its last four characters replaced. For
                    // example, "sync.log" becomes "sync_Backup_" plus the MM-dd-yyyy date plus
                    // ".log", and the append below then starts a fresh file at the original path.
                    if (f.Exists && f.Length > TenMegaBytes)
                    {
                        string backupFileName = fileName.Substring(0, fileName.Length - 4) + "_Backup_" + DateTime.Now.ToString("MM-dd-yyyy") + ".log";
                        f.MoveTo(backupFileName);
                    }
                    using (StreamWriter sw = new StreamWriter(@fileName, true))
                    {
                        // Each line holds the local time, the tag [Encompass/FloifyDataSync], the
                        // message type in brackets and the message.
                        sw.WriteLine(DateTime.Now.ToString() + " [Encompass/FloifyDataSync] [" + messageType + "]: " + message);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// To Update the flow metadata to Floify for a borrower Pair 
        /// </summary>
        public async Task<object> UpdateEncompassToFloify(int i, BorrowerPairResponse borrowerPairInfo, string borrowerPairId)
        {
            // Posts request[i] to the UpdateFlowMetaData template, filled with Floify's loanId for
            // this pair. On failure it returns the placeholder object, which the caller reads as a
            // partial update. Exceptions here are only logged, not alerted.
            object response = new object();

            string apiURL = string.Format(DTO.AppData.CdoConfig.FloifyServiceConfig.UpdateFlowMetaData, borrowerPairInfo.loanId);
            try
            {
                ApiResponse<object> flowInfoResponse = await httpService.PostAsync<object>(apiURL, request[i], false, false, true);
                if (flowInfoResponse != null && flowInfoResponse.Success && flowInfoResponse.Data != null)
                {
                    response = flowInfoResponse.Data;
                    LogMessage("INFO", string.Format("Updating floify flow information for Borrower Pair: {0}", borrowerPairId), true);
                }
                else if (flowInfoResponse != null && flowInfoResponse.Error != null)
                {
                    Alert(flowInfoResponse.Error.Error.Message);
                }
            }
            catch (Exception ex)
            {
                LogMessage("ERROR", ex.Message, true);
            }

            return response;
        }
    }
}
