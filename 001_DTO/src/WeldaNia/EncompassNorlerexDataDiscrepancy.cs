/*
 * Builds and switches the on-screen sections of a form that compares the loan's values with the
 * Norlerex data, for one loan section (index 0) and up to six pair sections (indexes 1 to 6).
 * BindCommonControls adds a section's header controls, or an in-sync message when no discrepancy
 * was found. ShowPanel handles clicks on the section buttons: it resets their colours with
 * SetButtonDesign, shows only the chosen section with EnablePanel, and loads a pair section's
 * comparison the first time its flag is unset. GetComparisonCount sizes a compared list, and
 * AdjustPositionY moves a section's running Y value by one 60-pixel step.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace WeldaNia
{
    public partial class EncompassFloifyDataDiscrepancy : EllieMae.Encompass.Forms.Form
    {
        /// <summary>
        /// Adds the header controls for section i, where 0 is the loan section and 1 to 6 are the
        /// pairs. With no discrepancy it adds a hidden image and writes the in-sync message.
        /// Otherwise it adds the "Encompass Data" and Norlerex column labels, a "Select All"
        /// checkbox and an "Update Encompass" button. Control ids end in i, so each section's
        /// controls get their own ids; for example, i = 3 gives "chkLoan3" and "BtnUpdate3".
        /// </summary>
        private void BindCommonControls(int i, EllieMae.Encompass.Forms.Panel pnlInfo)
        {
            try
            {
                // Both branches test the form-wide discrepancy flag, not anything tied to section
                // i, so every section takes the same branch during one load.
                if (!this.discrepancy)
                {
                    EllieMae.Encompass.Forms.Image image = new EllieMae.Encompass.Forms.Image();
                    // string.Format joins the prefix and the index, for example "imgValidate" and
                    // 2 give "imgValidate2".
                    image.ControlID = string.Format("{0}{1}", (object)"imgValidate", (object)i);
                    pnlInfo.Controls.Insert((EllieMae.Encompass.Forms.Control)image, new Point(225, 20));
                    // The image is a PNG data URI built from the base64 text kept in
                    // successImageStr; nothing else sets its content here.
                    image.Source = "data:image/png;base64, " + this.successImageStr;
                    image.Size = new Size(12, 12);
                    // The image is inserted hidden; this method never makes it visible.
                    image.Visible = false;
                    // Passing i sends the message to that section's header label;
                    // BindValidationMappingText finds no label for an index outside 0 to 6, and
                    // then nothing is written.
                    this.BindValidationMappingText("No Data Discrepancy found. Data is in Sync!", i);
                }
                else
                {
                    // Inside this branch discrepancy is already true, so the test only limits
                    // DiscrepancyValidateImg to the loan section (i = 0).
                    if (i == 0 && this.discrepancy)
                        this.DiscrepancyValidateImg(i);
                    // The column labels sit at fixed x positions (800 and 1150) on the section's
                    // own panel, so every section lines them up the same way.
                    EllieMae.Encompass.Forms.Label label1 = new EllieMae.Encompass.Forms.Label();
                    label1.ControlID = string.Format("{0}{1}", (object)"LblEncDataBP", (object)i);
                    pnlInfo.Controls.Insert((EllieMae.Encompass.Forms.Control)label1, new Point(800, 20));
                    label1.Size = new Size(100, 30);
                    label1.Text = "Encompass Data";
                    label1.Font = this.htmlBoldFont;
                    EllieMae.Encompass.Forms.Label label2 = new EllieMae.Encompass.Forms.Label();
                    label2.ControlID = string.Format("{0}{1}", (object)"LblFloDataBP", (object)i);
                    pnlInfo.Controls.Insert((EllieMae.Encompass.Forms.Control)label2, new Point(1150, 20));
                    label2.Size = new Size(60, 30);
                    label2.Text = Common.Constants.FloifyData;
                    label2.Font = this.htmlBoldFont;
                    // The chk field is replaced on each call, so after several sections are bound
                    // it points only to the checkbox created last.
                    this.chk = new EllieMae.Encompass.Forms.CheckBox();
                    this.chk.ControlID = string.Format("{0}{1}", (object)"chkLoan", (object)i);
                    pnlInfo.Controls.Insert((EllieMae.Encompass.Forms.Control)this.chk, new Point(1400, 20));
                    this.chk.Text = "Select All";
                    // Clicking the checkbox runs chkAll_CheckedChanged, which receives this
                    // checkbox as its sender.
                    this.chk.Click += new EventHandler(this.chkAll_CheckedChanged);
                    EllieMae.Encompass.Forms.Button button = new EllieMae.Encompass.Forms.Button();
                    button.ControlID = string.Format("{0}{1}", (object)"BtnUpdate", (object)i);
                    // The update button goes into pnlForm, not into pnlInfo, always at point
                    // (1375, 12), so buttons made for different sections share that position.
                    this.pnlForm.Controls.Insert((EllieMae.Encompass.Forms.Control)button, new Point(1375, 12));
                    button.Text = "Update Encompass";
                    button.Click += new EventHandler(this.UpdateEncompass);
                    // The button colours are set after insertion; they are plain RGB values with
                    // full opacity.
                    button.ForeColor = Color.FromArgb(34, 34, 34);
                    button.BackColor = Color.FromArgb(217, 217, 217);
                    button.BorderWidth = 1;
                    button.BorderColor = Color.FromArgb(173, 173, 173);
                }
            }
            catch (System.Exception ex)
            {
                // Any exception ends up here. Controls inserted before the failing step stay on
                // the panel, and the user sees only the generic alert.
                this.Alert("An error occurred while loading the form. Please contact your System Administrator.");
            }
        }

        /// <summary>
        /// Writes validateText into the header label for section i, where 0 is the loan header and
        /// 1 to 6 are the pair headers. Any other index finds no label and does nothing. The text
        /// turns green only when it matches the in-sync sentence exactly. Other text leaves
        /// ForeColor unchanged, so a label that was turned green earlier stays green.
        /// </summary>
        private void BindValidationMappingText(string validateText, int i = 0)
        {
            try
            {
                EllieMae.Encompass.Forms.Label label = (EllieMae.Encompass.Forms.Label)null;
                switch (i)
                {
                    case 0:
                        label = this.lblLoanHeaderMsg;
                        break;
                    case 1:
                        label = this.lblPair1HeaderMsg;
                        break;
                    case 2:
                        label = this.lblPair2HeaderMsg;
                        break;
                    case 3:
                        label = this.lblPair3HeaderMsg;
                        break;
                    case 4:
                        label = this.lblPair4HeaderMsg;
                        break;
                    case 5:
                        label = this.lblPair5HeaderMsg;
                        break;
                    case 6:
                        label = this.lblPair6HeaderMsg;
                        break;
                }
                if (label != null)
                {
                    label.Text = validateText;
                    // The comparison is exact and case-sensitive, so the literal here must match
                    // the one passed from BindCommonControls, or the green colour is never
                    // applied.
                    if (validateText.Equals("No Data Discrepancy found. Data is in Sync!"))
                        label.ForeColor = Color.FromArgb(15, 108, 11);
                }
            }
            catch (System.Exception ex)
            {
                this.Alert("An error occurred while loading the form. Please contact your System Administrator.");
            }
        }

        /// <summary>
        /// Click handler for the section buttons. It resets all button colours, shows the loader,
        /// resizes pnlForm to the chosen section's stored height, and shows only that section. A
        /// pair section's comparison is loaded only while its pairTabSelected entry is false. Last,
        /// it highlights the clicked button and hides the loader. Because the method is async void,
        /// a fault inside an awaited SetPairDiscrepancy comes back through await and is handled by
        /// this method's catch. A null sender does nothing.
        /// </summary>
        private async void ShowPanel(object sender, EventArgs e)
        {
            try
            {
                if (sender != null)
                {
                    // The colours are reset before the switch, so the highlight set after it is
                    // left only on the clicked button.
                    this.SetButtonDesign();
                    this.loaderControl.Visible = true;
                    this.loaderLabel.Visible = true;
                    // The switch uses the sender's ControlID. An id not listed skips the resizing
                    // and panel switching, but the sender is still highlighted and the loader
                    // hidden.
                    switch (((EllieMae.Encompass.Forms.Control)sender).ControlID)
                    {
                        case "btnLoan":
                            // The width is fixed at 1600; the height comes from the stored Y field
                            // for each section, so each tab shows a panel of its own length.
                            this.pnlForm.Size = new Size(1600, this.pnlFormLoanPositionY);
                            this.EnablePanel(true);
                            // The loan header is looked up by id; if a control is found with that
                            // id but is not a Label, the cast throws and the catch runs.
                            this.lbl = (EllieMae.Encompass.Forms.Label)this.pnlForm.Controls.Find("LblLoanHeaderMsg");
                            if (this.lbl != null)
                            {
                                this.lbl.Visible = true;
                                break;
                            }
                            break;
                        case "btnBPair1":
                            this.pnlForm.Size = new Size(1600, this.pnlFormpair1PositionY);
                            this.EnablePanel(false, true);
                            // Pair n uses pairTabSelected[n - 1] and passes n - 1 to
                            // SetPairDiscrepancy, so the flag and the call use the same zero-based
                            // index.
                            if (!this.pairTabSelected[0])
                            {
                                await this.SetPairDiscrepancy(0, false);
                                break;
                            }
                            break;
                        case "btnBPair2":
                            this.pnlForm.Size = new Size(1600, this.pnlFormpair2PositionY);
                            this.EnablePanel(false, false, true);
                            if (!this.pairTabSelected[1])
                            {
                                await this.SetPairDiscrepancy(1, false);
                                break;
                            }
                            break;
                        case "btnBPair3":
                            this.pnlForm.Size = new Size(1600, this.pnlFormpair3PositionY);
                            this.EnablePanel(false, false, false, true);
                            if (!this.pairTabSelected[2])
                            {
                                await this.SetPairDiscrepancy(2, false);
                                break;
                            }
                            break;
                        case "btnBPair4":
                            this.pnlForm.Size = new Size(1600, this.pnlFormpair4PositionY);
                            this.EnablePanel(false, false, false, false, true);
                            if (!this.pairTabSelected[3])
                            {
                                await this.SetPairDiscrepancy(3, false);
                                break;
                            }
                            break;
                        case "btnBPair5":
                            this.pnlForm.Size = new Size(1600, this.pnlFormpair5PositionY);
                            this.EnablePanel(false, false, false, false, false, true);
                            if (!this.pairTabSelected[4])
                            {
                                await this.SetPairDiscrepancy(4, false);
                                break;
                            }
                            break;
                        case "btnBPair6":
                            this.pnlForm.Size = new Size(1600, this.pnlFormpair6PositionY);
                            this.EnablePanel(false, false, false, false, false, false, true);
                            if (!this.pairTabSelected[5])
                                await this.SetPairDiscrepancy(5, false);
                            break;
                    }
                    ((EllieMae.Encompass.Forms.ContentControl)sender).ForeColor = Color.FromArgb(34, 34, 34);
                    ((EllieMae.Encompass.Forms.ContentControl)sender).BackColor = Color.FromArgb(212, 224, 243);
                    // If an exception is thrown, the catch hides the loader instead.
                    this.loaderControl.Visible = false;
                    this.loaderLabel.Visible = false;
                }
            }
            catch (System.Exception ex)
            {
                // After the alert, DisableLoader is called, so a failed load does not leave the
                // loader on screen.
                this.Alert("An error occurred while loading the form. Please contact your System Administrator.");
                this.DisableLoader();
            }
        }

        /// <summary>
        /// Returns the seven section buttons (loan and pairs 1 to 6) to the unselected colours:
        /// blue text on light grey. Buttons that pnlForm does not contain are skipped. ShowPanel
        /// calls this before it highlights the clicked button.
        /// </summary>
        private void SetButtonDesign()
        {
            try
            {
                EllieMae.Encompass.Forms.Button button8 = (EllieMae.Encompass.Forms.Button)this.pnlForm.Controls.Find("btnLoan");
                if (button8 != null)
                {
                    button8.ForeColor = Color.FromArgb(48, 118, 177);
                    // Alpha 255 with RGB 242,242,242 is the same opaque light grey as the
                    // three-argument form.
                    button8.BackColor = Color.FromArgb((int)byte.MaxValue, 242, 242, 242);
                }
                EllieMae.Encompass.Forms.Button button9 = (EllieMae.Encompass.Forms.Button)this.pnlForm.Controls.Find("btnBPair1");
                if (button9 != null)
                {
                    button9.ForeColor = Color.FromArgb(48, 118, 177);
                    button9.BackColor = Color.FromArgb((int)byte.MaxValue, 242, 242, 242);
                }
                EllieMae.Encompass.Forms.Button button10 = (EllieMae.Encompass.Forms.Button)this.pnlForm.Controls.Find("btnBPair2");
                if (button10 != null)
                {
                    button10.ForeColor = Color.FromArgb(48, 118, 177);
                    button10.BackColor = Color.FromArgb((int)byte.MaxValue, 242, 242, 242);
                }
                EllieMae.Encompass.Forms.Button button11 = (EllieMae.Encompass.Forms.Button)this.pnlForm.Controls.Find("btnBPair3");
                if (button11 != null)
                {
                    button11.ForeColor = Color.FromArgb(48, 118, 177);
                    button11.BackColor = Color.FromArgb((int)byte.MaxValue, 242, 242, 242);
                }
                EllieMae.Encompass.Forms.Button button12 = (EllieMae.Encompass.Forms.Button)this.pnlForm.Controls.Find("btnBPair4");
                if (button12 != null)
                {
                    button12.ForeColor = Color.FromArgb(48, 118, 177);
                    button12.BackColor = Color.FromArgb((int)byte.MaxValue, 242, 242, 242);
                }
                EllieMae.Encompass.Forms.Button button13 = (EllieMae.Encompass.Forms.Button)this.pnlForm.Controls.Find("btnBPair5");
                if (button13 != null)
                {
                    button13.ForeColor = Color.FromArgb(48, 118, 177);
                    button13.BackColor = Color.FromArgb((int)byte.MaxValue, 242, 242, 242);
                }
                EllieMae.Encompass.Forms.Button button14 = (EllieMae.Encompass.Forms.Button)this.pnlForm.Controls.Find("btnBPair6");
                // Returning here when the last button is missing has the same effect as skipping
                // it, because nothing follows.
                if (button14 == null)
                    return;
                button14.ForeColor = Color.FromArgb(48, 118, 177);
                button14.BackColor = Color.FromArgb((int)byte.MaxValue, 242, 242, 242);
            }
            catch (System.Exception ex)
            {
                this.Alert("An error occurred while loading the form. Please contact your System Administrator.");
            }
        }


        /// <summary>
        /// Shows and enables only the sections whose flag is true, and hides and disables the rest,
        /// together with their header and full-name labels. Callers pass exactly one true flag by
        /// position. For example, EnablePanel(false, false, true) shows only pair 2. pnlLoan,
        /// pnlBPair1 and their labels are used without a null check. Pairs 2 to 6 are skipped when
        /// their panel is null, and their labels are then left unchanged.
        /// </summary>
        private void EnablePanel(bool loan = false, bool bPair1 = false, bool bPair2 = false, bool bPair3 = false, bool bPair4 = false, bool bPair5 = false, bool bPair6 = false)
        {
            try
            {
                EllieMae.Encompass.Forms.Panel pnlLoan = this.pnlLoan;
                bool flag;
                // The chained assignment gives both flag and flag2 the value of loan, so Enabled
                // and Visible always match.
                bool flag2 = flag = loan;
                this.pnlLoan.Enabled = flag;
                int num1 = flag2 ? 1 : 0;
                pnlLoan.Visible = num1 != 0;
                EllieMae.Encompass.Forms.Panel pnlBpair1 = this.pnlBPair1;
                bool flag3;
                bool flag4 = flag3 = bPair1;
                this.pnlBPair1.Enabled = flag3;
                int num2 = flag4 ? 1 : 0;
                pnlBpair1.Visible = num2 != 0;
                // The loan section has a header label but no full-name label, unlike the pair
                // sections below.
                this.lblLoanHeaderMsg.Visible = loan;
                this.lblPair1HeaderMsg.Visible = bPair1;
                this.lblPair1FullName.Visible = bPair1;
                // The null check also protects the pair 2 labels, which are only used when the
                // panel exists.
                if (this.pnlBPair2 != null)
                {
                    EllieMae.Encompass.Forms.Panel pnlBpair2 = this.pnlBPair2;
                    bool flag5;
                    bool flag6 = flag5 = bPair2;
                    this.pnlBPair2.Enabled = flag5;
                    int num3 = flag6 ? 1 : 0;
                    pnlBpair2.Visible = num3 != 0;
                    this.lblPair2HeaderMsg.Visible = bPair2;
                    this.lblPair2FullName.Visible = bPair2;
                }
                if (this.pnlBPair3 != null)
                {
                    EllieMae.Encompass.Forms.Panel pnlBpair3 = this.pnlBPair3;
                    bool flag7;
                    bool flag8 = flag7 = bPair3;
                    this.pnlBPair3.Enabled = flag7;
                    int num4 = flag8 ? 1 : 0;
                    pnlBpair3.Visible = num4 != 0;
                    this.lblPair3HeaderMsg.Visible = bPair3;
                    this.lblPair3FullName.Visible = bPair3;
                }
                if (this.pnlBPair4 != null)
                {
                    EllieMae.Encompass.Forms.Panel pnlBpair4 = this.pnlBPair4;
                    bool flag9;
                    bool flag10 = flag9 = bPair4;
                    this.pnlBPair4.Enabled = flag9;
                    int num5 = flag10 ? 1 : 0;
                    pnlBpair4.Visible = num5 != 0;
                    this.lblPair4HeaderMsg.Visible = bPair4;
                    this.lblPair4FullName.Visible = bPair4;
                }
                if (this.pnlBPair5 != null)
                {
                    EllieMae.Encompass.Forms.Panel pnlBpair5 = this.pnlBPair5;
                    bool flag11;
                    bool flag12 = flag11 = bPair5;
                    this.pnlBPair5.Enabled = flag11;
                    int num6 = flag12 ? 1 : 0;
                    pnlBpair5.Visible = num6 != 0;
                    this.lblPair5HeaderMsg.Visible = bPair5;
                    this.lblPair5FullName.Visible = bPair5;
                }
                // Returning when pnlBPair6 is null has the same effect as the null checks above,
                // because pair 6 is the last block.
                if (this.pnlBPair6 == null)
                    return;
                EllieMae.Encompass.Forms.Panel pnlBpair6 = this.pnlBPair6;
                bool flag13;
                bool flag14 = flag13 = bPair6;
                this.pnlBPair6.Enabled = flag13;
                int num7 = flag14 ? 1 : 0;
                pnlBpair6.Visible = num7 != 0;
                this.lblPair6HeaderMsg.Visible = bPair6;
                this.lblPair6FullName.Visible = bPair6;
            }
            catch (System.Exception ex)
            {
                this.Alert("An error occurred while loading the form. Please contact your System Administrator.");
            }
        }

        /// <summary>
        /// Returns how many rows a compared section needs: the larger of the loan's item count and
        /// the Norlerex count, so every item on either side gets a row. Example: 3 loan deposits and
        /// 5 Norlerex assets give 5 rows. Unknown field ids give 0.
        /// </summary>
        private int GetComparisonCount(
          string encFieldId,
          int norlerexFieldCount,
          int alternateNamesCount = 0,
          List<Config.Fields> mappingFields = null,
          JToken flow1003Info = null)
        {
            // Every case except two takes the larger of the loan's list count and
            // norlerexFieldCount, so neither side loses rows.
            int num1 = 0;
            switch (encFieldId)
            {
                case "otherLoans":
                    // For example, 2 additional loans on the loan and 4 Norlerex items give 4.
                    num1 = this.Loan.URLAAdditionalLoans.Count > norlerexFieldCount ? this.Loan.URLAAdditionalLoans.Count : norlerexFieldCount;
                    break;
                case "giftsAndGrants":
                    num1 = this.Loan.URLAGiftsGrants.Count > norlerexFieldCount ? this.Loan.URLAGiftsGrants.Count : norlerexFieldCount;
                    break;
                case "alternateNames":
                    // Here the loan-side count comes from the caller through alternateNamesCount,
                    // not from the loan object.
                    num1 = alternateNamesCount > norlerexFieldCount ? alternateNamesCount : norlerexFieldCount;
                    break;
                case "coBorrowerAlternateNames":
                    // The co-borrower alternate names always get 5 rows; both counts passed in are
                    // ignored.
                    num1 = 5;
                    break;
                case "borrowerEmploymentInfo":
                    num1 = this.Loan.BorrowerEmployers.Count > norlerexFieldCount ? this.Loan.BorrowerEmployers.Count : norlerexFieldCount;
                    break;
                case "coBorrowerEmploymentInfo":
                    num1 = this.Loan.CoBorrowerEmployers.Count > norlerexFieldCount ? this.Loan.CoBorrowerEmployers.Count : norlerexFieldCount;
                    break;
                case "AssetsInfo":
                    num1 = this.Loan.Deposits.Count > norlerexFieldCount ? this.Loan.Deposits.Count : norlerexFieldCount;
                    break;
                case "OtherAssetsInfo":
                    num1 = this.Loan.URLAOtherAssets.Count > norlerexFieldCount ? this.Loan.URLAOtherAssets.Count : norlerexFieldCount;
                    break;
                case "LiabilitiesInfo":
                    // Liabilities are counted from the Norlerex data itself rather than from
                    // norlerexFieldCount, because mortgage loans listed under each real-estate
                    // entry are folded in as liability rows.
                    List<object> objectList1 = new List<object>();
                    // flow1003Info has no null check, so the default null argument throws in this
                    // case and in "borrowerOtherIncome"; callers must pass the Norlerex data for
                    // both.
                    if (flow1003Info.SelectToken("liabilities") != null)
                    {
                        // Existing liabilities go in as JTokens and property loans as anonymous
                        // objects; JToken.FromObject below serializes both kinds into one array.
                        objectList1.AddRange((IEnumerable<object>)flow1003Info.SelectToken("liabilities").ToList<JToken>());
                    }
                    // The SelectMany check never yields null, so this branch runs whenever
                    // "realEstate" exists; an entry without "propertyLoans" adds no rows.
                    if (flow1003Info.SelectToken("realEstate") != null && ((IEnumerable<JToken>)flow1003Info.SelectToken("realEstate").ToList<JToken>()).SelectMany<JToken, JToken>((Func<JToken, IEnumerable<JToken>>)(x => x.SelectToken("propertyLoans"))) != null)
                    {
                        List<JToken> list2 = flow1003Info.SelectToken("realEstate").ToList<JToken>();
                        // The loop walks real-estate entries by index so that each property loan
                        // can read the ownership of its parent entry list2[index].
                        for (int index = 0; index < list2.Count<JToken>(); ++index)
                        {
                            // The null-conditional skips a real-estate entry that has no
                            // "propertyLoans" token.
                            List<JToken> list3 = list2[index].SelectToken("propertyLoans")?.ToList<JToken>();
                            if (list3 != null)
                            {
                                foreach (JToken jtoken1 in list3)
                                {
                                    // Each property loan becomes a liability shaped like the
                                    // Norlerex liability entries, with DebtType fixed to
                                    // "MortgageLoan" and the ownership taken from the parent
                                    // real-estate entry. Missing or empty numbers become 0.0 and
                                    // missing or empty flags become false.
                                    objectList1.Add((object)new
                                    {
                                        Ownership = list2[index]["ownership"] != null ? list2[index]["ownership"].ToString() : string.Empty,
                                        CreditorName = jtoken1["creditorName"] != null ? jtoken1["creditorName"].ToString() : string.Empty,
                                        DebtType = "MortgageLoan",
                                        AccountNumber = jtoken1["accountNumber"] != null ? jtoken1["accountNumber"].ToString() : string.Empty,
                                        Balance = jtoken1["balance"] != null && jtoken1["balance"].ToString() != "" ? Convert.ToDouble(jtoken1["balance"]) : 0.0,
                                        IsToBePaidOff = jtoken1["isToBePaidOff"] != null && jtoken1["isToBePaidOff"].ToString() != "" && Convert.ToBoolean(jtoken1["isToBePaidOff"]),
                                        MonthlyPayment = jtoken1["monthlyPayment"] != null && jtoken1["monthlyPayment"].ToString() != "" ? Convert.ToDouble(jtoken1["monthlyPayment"]) : 0.0,
                                        SubjectLoanResubordinationIndicator = jtoken1["subjectLoanResubordinationIndicator"] != null && jtoken1["subjectLoanResubordinationIndicator"].ToString() != "" && Convert.ToBoolean(jtoken1["subjectLoanResubordinationIndicator"]),
                                        Type = jtoken1["type"] != null ? jtoken1["type"].ToString() : string.Empty
                                    });
                                }
                            }
                        }
                    }
                    // This rewrites the "liabilities" token in the caller's flow1003Info, so later
                    // code reading that token sees the merged list of liabilities plus property
                    // loans. If only real-estate loans were found, "liabilities" is added.
                    if (objectList1 != null && objectList1.Count > 0)
                    {
                        JToken newValue = flow1003Info.SelectToken("liabilities");
                        if (newValue != null)
                            newValue.Replace(JToken.FromObject((object)objectList1));
                        else
                            flow1003Info["liabilities"] = JToken.FromObject((object)objectList1);
                    }
                    // Example: 2 loan liabilities against 3 Norlerex liabilities plus 2 property
                    // loans give 5 rows.
                    num1 = this.Loan.Liabilities.Count > objectList1.Count ? this.Loan.Liabilities.Count : objectList1.Count;
                    // The width (norlerexFieldCount) passed by the caller is not used in this
                    // case.
                    break;
                case "OtherLiabilitiesInfo":
                    num1 = this.Loan.URLAOtherLiabilities.Count > norlerexFieldCount ? this.Loan.URLAOtherLiabilities.Count : norlerexFieldCount;
                    break;
                case "RealEstateInfo":
                    num1 = this.Loan.Mortgages.Count > norlerexFieldCount ? this.Loan.Mortgages.Count : norlerexFieldCount;
                    break;
                case "borrowerOtherIncome":
                    // When the co-borrower other-income path resolves, its item count is added to
                    // the borrower's, because the loan keeps both in one URLAOtherIncome list.
                    // Example: 4 loan entries, 2 borrower and 3 co-borrower Norlerex entries give 5
                    // rows. mappingFields must hold a "coBorrowersOtherIncome" entry, or Find
                    // returns null and this throws.
                    num1 = flow1003Info.SelectToken(mappingFields.Find((Predicate<Config.Fields>)(x => x.FieldId == "coBorrowersOtherIncome")).FloifyJsonPath) == null ? (this.Loan.URLAOtherIncome.Count > norlerexFieldCount ? this.Loan.URLAOtherIncome.Count : norlerexFieldCount) : (this.Loan.URLAOtherIncome.Count > norlerexFieldCount + flow1003Info.SelectToken(mappingFields.Find((Predicate<Config.Fields>)(x => x.FieldId == "coBorrowersOtherIncome")).FloifyJsonPath).Count<JToken>() ? this.Loan.URLAOtherIncome.Count : norlerexFieldCount + flow1003Info.SelectToken(mappingFields.Find((Predicate<Config.Fields>)(x => x.FieldId == "coBorrowersOtherIncome")).FloifyJsonPath).Count<JToken>());
                    // The first lookup decides whether the co-borrower path resolves; if it does
                    // not, this becomes the usual larger-of-two count.
                    break;
                default:
                    // Unknown field ids give 0, so callers create no rows for them.
                    num1 = 0;
                    break;
            }
            return num1;
        }

        /// <summary>
        /// Moves section i's running Y position by 60 pixels: down when increment is true, up by
        /// default. Index 0 is the loan section and 1 to 6 are the pairs; any other index changes
        /// nothing. For example, pair3PositionY at 500 with increment true becomes 560, and with
        /// the default it becomes 440. The value is not clamped, so repeated decrements can go
        /// below zero.
        /// </summary>
        private void AdjustPositionY(int i, bool increment = false)
        {
            if (!increment)
            {
                switch (i)
                {
                    case 0:
                        this.loanPositionY -= 60;
                        break;
                    case 1:
                        this.pair1PositionY -= 60;
                        break;
                    case 2:
                        this.pair2PositionY -= 60;
                        break;
                    case 3:
                        this.pair3PositionY -= 60;
                        break;
                    case 4:
                        this.pair4PositionY -= 60;
                        break;
                    case 5:
                        this.pair5PositionY -= 60;
                        break;
                    case 6:
                        this.pair6PositionY -= 60;
                        break;
                }
            }
            else
            {
                switch (i)
                {
                    case 0:
                        this.loanPositionY += 60;
                        break;
                    case 1:
                        this.pair1PositionY += 60;
                        break;
                    case 2:
                        this.pair2PositionY += 60;
                        break;
                    case 3:
                        this.pair3PositionY += 60;
                        break;
                    case 4:
                        this.pair4PositionY += 60;
                        break;
                    case 5:
                        this.pair5PositionY += 60;
                        break;
                    case 6:
                        this.pair6PositionY += 60;
                        break;
                }
            }
        }
    }
}
