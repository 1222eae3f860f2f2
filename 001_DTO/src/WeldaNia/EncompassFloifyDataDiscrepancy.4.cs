/*
 * Lays out a form that lists mismatches between Encompass loan field values and Floify values,
 * with one panel for the loan tab and one for each of six borrower pair tabs, selected by the tab
 * index i. Header, rule and row methods each move a per-panel Y coordinate field (loanPositionY,
 * pair1PositionY and so on) before they place controls, and every layout method shares these
 * fields, so the order of calls sets the vertical order on screen. BindOptions and SetStringFormat
 * turn raw values into display text through option mappings and named formatters. The checkbox
 * handlers keep each panel's select-all box in step with its row boxes. UpdateEncompass starts the
 * write-back on a background task.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using EllieMae.Encompass.Automation;
using EllieMae.Encompass.Collections;
using EllieMae.Encompass.ComponentModel;
using EllieMae.Encompass.Forms;
using EllieMae.Encompass.Client;
using EllieMae.Encompass.BusinessObjects.Users;
using EllieMae.Encompass.BusinessEnums;
using EllieMae.Encompass.BusinessObjects.Loans;
using EllieMae.Encompass.BusinessObjects.Users.Personas;
using EllieMae.Encompass.Services;

namespace WeldaNia
{
    public partial class EncompassFloifyDataDiscrepancy : Form
    {
        /// <summary>
        /// Adds one mismatch row to the panel for tab i. When tabDiscrepancyCheck is true, no
        /// control is added and only bPairTabDiscrepancy is set.
        /// </summary>
        private void AddControlItem(bool tabDiscrepancyCheck = false,int i = 0, string encFieldValue = null, string flowFieldInfo = null, object ctrlId = null, string fieldTitle = null, List<Config.Fields> mappingFields = null, string encFieldId = null, bool titleWraping = false)
        {
            if (!tabDiscrepancyCheck)
            {
                // The shared section header is made visible only for the first row added, so
                // AdjustPositionY runs once and not for every row.
                if (lblSectionHeader != null && !lblSectionHeader.Visible)
                {
                    lblSectionHeader.Visible = true;
                    AdjustPositionY(i, true);
                }

                // Because ctrlId is cast to dynamic, this call is bound at run time to the string
                // ctrlId parameter. A null ctrlId binds, but a non-string value throws a
                // RuntimeBinderException here.
                BindPnlControls(i, encFieldValue, flowFieldInfo, (dynamic)ctrlId, fieldTitle, mappingFields, encFieldId, titleWraping);
            }
            else
            {
                // In this mode the caller only records that a pair tab has a mismatch, and the
                // panel layout stays as it is.
                bPairTabDiscrepancy = true;
            }

        }

        /// <summary>
        /// Maps a raw value to display text through the Options of mappingFields[j], or through
        /// SubFields[yy] when the field has no Options of its own. floify chooses whether mapInfo
        /// is compared to FloifyValue or to EncompassValue. A match returns EncompassText, or
        /// mapInfo when that text is empty. For example, with an option {FloifyValue "Purchase",
        /// EncompassText "Purchase Loan"}, a floify mapInfo of "Purchase" returns "Purchase Loan".
        /// </summary>
        private string BindOptions(int j, List<Config.Fields> mappingFields, string mapInfo, bool floify = false, int yy = 0)
        {
            if (mappingFields[j].Options != null)
            {
                if (floify)
                {
                    var floifyOptions = mappingFields[j].Options.Where(x => x.FloifyValue == mapInfo).FirstOrDefault();
                    if (floifyOptions != null)
                    {
                        return !string.IsNullOrEmpty(floifyOptions.EncompassText) ? floifyOptions.EncompassText : mapInfo;
                    }
                    else
                    {
                        // When no option matches the whole string, mapInfo is treated as JSON, for
                        // example an array of selected values, and the first option whose
                        // FloifyValue equals any element wins. Plain text that is not JSON
                        // matches nothing.
                        if (!string.IsNullOrEmpty(mapInfo))
                        {
                            JToken mapDecmoGraphicInfo = null;
                            // JToken.Parse throws JsonReaderException on text that is not JSON.
                            // The exception is swallowed and the token stays null, so such text
                            // falls through to the empty result.
                            try { mapDecmoGraphicInfo = JToken.Parse(mapInfo); } catch (JsonReaderException) { }
                            if (mapDecmoGraphicInfo != null)
                            {
                                // Only the children of the parsed token are compared, so a JSON
                                // scalar matches nothing. The winner is the first match in Options
                                // order, not in array order. For example,
                                // "[\"Refi\",\"Purchase\"]" returns "Purchase Loan" when
                                // "Purchase" is the only FloifyValue present among the options.
                                var match = mappingFields[j].Options.Where(x => mapDecmoGraphicInfo.Any(y => y != null && x.FloifyValue == y.ToString())).FirstOrDefault();
                                if (match != null)
                                {
                                    return !string.IsNullOrEmpty(match.EncompassText) ? match.EncompassText : string.Empty;
                                }
                            }
                        }

                        // An unmatched Floify value against top-level options yields an empty
                        // string. Every other unmatched path returns mapInfo unchanged at the end
                        // of the method.
                        return string.Empty;
                    }
                }
                else
                {
                    var encompassOptions = mappingFields[j].Options.Where(x => x.EncompassValue == mapInfo).FirstOrDefault();
                    if (encompassOptions != null)
                    {
                        return !string.IsNullOrEmpty(encompassOptions.EncompassText) ? encompassOptions.EncompassText : mapInfo;
                    }
                }
            }

            else if (mappingFields[j].SubFields != null && mappingFields[j].SubFields[yy].Options != null)
            {
                // Subfield options are read only when the field's own Options is null. yy must be
                // a valid index into SubFields, or an exception is thrown.
                if (floify)
                {
                    var floifyOptions = mappingFields[j].SubFields[yy].Options.Where(x => x.FloifyValue == mapInfo).FirstOrDefault();
                    if (floifyOptions != null)
                    {
                        return !string.IsNullOrEmpty(floifyOptions.EncompassText) ? floifyOptions.EncompassText : mapInfo;
                    }
                }
                else
                {
                    var encompassOptions = mappingFields[j].SubFields[yy].Options.Where(x => x.EncompassValue == mapInfo).FirstOrDefault();
                    if (encompassOptions != null)
                    {
                        return !string.IsNullOrEmpty(encompassOptions.EncompassText) ? encompassOptions.EncompassText : mapInfo;
                    }
                }
            }
            // Reached when no option list exists, or when an Encompass value or subfield value
            // finds no match, so the raw value is shown as is.
            return mapInfo;
        }

        /// <summary>
        /// Creates a bold section header label and places it at x 20 on the panel for tab i. The
        /// label is returned even when an exception is raised, after the user has been alerted.
        /// </summary>
        private Label BindHeader(string ctrlId, 
                                int i, 
                                int j, 
                                int xx, 
                                List<Config.Fields> mappingFields, 
                                bool firstHeader = false, 
                                string empHeader = null, 
                                int yy = 0)
        {
           
            var txtHeader = new Label();
            try
            {
                // yy is added to the ID only for employer headers, so several employer headers
                // under the same field get separate IDs. For example, ctrlId "Emp", i 1, j 2, xx 0
                // and yy 1 give "lblSectionHeaderEmp1201".
                txtHeader.ControlID = !string.IsNullOrEmpty(empHeader) ? String.Format("lblSectionHeader{0}{1}{2}{3}{4}", ctrlId, i, j, xx, yy): String.Format("lblSectionHeader{0}{1}{2}{3}", ctrlId, i, j, xx);
                // Unless this is the first header, the panel's Y moves down 60 before insertion,
                // so the first header sits at the current Y. An i outside the enum inserts
                // nothing, but the label still gets its text and is returned.
                switch (i)
                {
                    case (int)PairTabPosition.LoanInfo:
                        if (!firstHeader)
                            loanPositionY += 60;
                        pnlLoan.Controls.Insert(txtHeader, new Point(20, loanPositionY));
                        break;

                    case (int)PairTabPosition.Pair1:
                        if (!firstHeader)
                            pair1PositionY += 60;
                        pnlBPair1.Controls.Insert(txtHeader, new Point(20, pair1PositionY));
                        break;

                    case (int)PairTabPosition.Pair2:
                        if (!firstHeader)
                            pair2PositionY += 60;
                        pnlBPair2.Controls.Insert(txtHeader, new Point(20, pair2PositionY));
                        break;

                    case (int)PairTabPosition.Pair3:
                        if (!firstHeader)
                            pair3PositionY += 60;
                        pnlBPair3.Controls.Insert(txtHeader, new Point(20, pair3PositionY));
                        break;
                    case (int)PairTabPosition.Pair4:
                        if (!firstHeader)
                            pair4PositionY += 60;
                        pnlBPair4.Controls.Insert(txtHeader, new Point(20, pair4PositionY));
                        break;
                    case (int)PairTabPosition.Pair5:
                        if (!firstHeader)
                            pair5PositionY += 60;
                        pnlBPair5.Controls.Insert(txtHeader, new Point(20, pair5PositionY));
                        break;
                    case (int)PairTabPosition.Pair6:
                        if (!firstHeader)
                            pair6PositionY += 60;
                        pnlBPair6.Controls.Insert(txtHeader, new Point(20, pair6PositionY));
                        break;
                }
                // mappingFields[j] is read only when empHeader is empty, so an employer header
                // does not need a valid j.
                txtHeader.Text = !string.IsNullOrEmpty(empHeader) ? empHeader : mappingFields[j].Header;
                txtHeader.Font = htmlBoldFont;
            }
            catch (Exception)
            {
                Alert("An error occurred while loading the form. Please contact your System Administrator.");
            }
            return txtHeader;
        }

        /// <summary>
        /// Sets the discrepancy flag, moves the tab's Y down for the new row and grows the panel to
        /// Y plus 100 so the row fits. It then passes the updated Y to BindMultiplePairsControls,
        /// which places the row at that Y.
        /// </summary>
        private void BindPnlControls(int i, string encFieldValue, string flowFieldInfo,string ctrlId, string fieldTitle, List<Config.Fields> mappingFields, string encFieldId, bool titleWraping = false)
        { 
            try
            {
                if (!discrepancy)
                {
                    discrepancy = true;
                }

                switch (i)
                {
                    // The loan tab always moves down 40 and ignores titleWraping. It is also the
                    // only case that resizes pnlForm directly, to 1600 by Y plus 250.
                    case (int)PairTabPosition.LoanInfo:
                        loanPositionY += 40;
                        pnlFormLoanPositionY = loanPositionY + 250;
                        pnlLoan.Size = new Size(1500, loanPositionY + 100);
                        pnlForm.Size = new Size(1600, pnlFormLoanPositionY);
                       
                        BindMultiplePairsControls(i, encFieldValue, flowFieldInfo, ctrlId, fieldTitle, mappingFields, encFieldId, pnlLoan, loanPositionY);
                        break;

                    case (int)PairTabPosition.Pair1:
                        // A wrapped title takes 50 instead of 40. For example, pair1PositionY 200
                        // with wrapping becomes 250, pnlFormpair1PositionY becomes 500 and
                        // pnlBPair1 becomes 350 high.
                        pair1PositionY = titleWraping == true ? pair1PositionY + 50 : pair1PositionY + 40;
                        pnlFormpair1PositionY = pair1PositionY + 250;
                        pnlBPair1.Size = new Size(1500, pair1PositionY + 100);
                      
                        BindMultiplePairsControls(i, encFieldValue, flowFieldInfo, ctrlId, fieldTitle, mappingFields, encFieldId, pnlBPair1, pair1PositionY);
                        break;
                    case (int)PairTabPosition.Pair2:
                        pair2PositionY = titleWraping == true ? pair2PositionY + 50 : pair2PositionY + 40;
                        pnlFormpair2PositionY = pair2PositionY + 250;
                        pnlBPair2.Size = new Size(1500, pair2PositionY + 100);
                        BindMultiplePairsControls(i, encFieldValue, flowFieldInfo, ctrlId, fieldTitle, mappingFields, encFieldId, pnlBPair2, pair2PositionY);
                        break;
                    case (int)PairTabPosition.Pair3:
                        pair3PositionY = titleWraping == true ? pair3PositionY + 50 : pair3PositionY + 40;
                        pnlFormpair3PositionY = pair3PositionY + 250;
                        pnlBPair3.Size = new Size(1500, pair3PositionY + 100);
                        BindMultiplePairsControls(i, encFieldValue, flowFieldInfo, ctrlId, fieldTitle, mappingFields, encFieldId, pnlBPair3, pair3PositionY);
                        break;
                    case (int)PairTabPosition.Pair4:
                        pair4PositionY = titleWraping == true ? pair4PositionY + 50 : pair4PositionY + 40;
                        pnlFormpair4PositionY = pair4PositionY + 250;
                        pnlBPair4.Size = new Size(1500, pair4PositionY + 100);
                        BindMultiplePairsControls(i, encFieldValue,flowFieldInfo, ctrlId, fieldTitle, mappingFields, encFieldId, pnlBPair4, pair4PositionY);
                        break;
                    case (int)PairTabPosition.Pair5:
                        pair5PositionY = titleWraping == true ? pair5PositionY + 50 : pair5PositionY + 40;
                        pnlFormpair5PositionY = pair5PositionY + 250;
                        pnlBPair5.Size = new Size(1500, pair5PositionY + 100);
                        BindMultiplePairsControls(i, encFieldValue, flowFieldInfo, ctrlId, fieldTitle, mappingFields, encFieldId, pnlBPair5, pair5PositionY);
                        break;
                    case (int)PairTabPosition.Pair6:
                        pair6PositionY = titleWraping == true ? pair6PositionY + 50 : pair6PositionY + 40;
                        pnlFormpair6PositionY = pair6PositionY + 250;
                        pnlBPair6.Size = new Size(1500, pair6PositionY + 100);
                        BindMultiplePairsControls(i, encFieldValue, flowFieldInfo, ctrlId, fieldTitle, mappingFields, encFieldId, pnlBPair6, pair6PositionY);
                        break;
                }
                fieldTitle = string.Empty;
            }
            catch (Exception)
            {
                Alert("An error occurred while loading the form. Please contact your System Administrator.");
            }
        }

        /// <summary>
        /// Draws a 1400 by 5 horizontal rule under the last content of tab i. The ID is "HRuleGG"
        /// followed by ctrlId, i, j and xx run together.
        /// </summary>
        private void AddHRule(string ctrlId, int i, int j, int xx)
        {
            try
            {
                var hr = new HorizontalRule();
                hr.ControlID = String.Format("HRuleGG{0}{1}{2}{3}", ctrlId, i, j, xx);

                switch (i)
                {
                    case (int)PairTabPosition.LoanInfo:
                        // The rule is placed 40 below the current Y, and Y is then pulled back 10,
                        // so the net move is 30. For example, loanPositionY 100 puts the rule at
                        // 140 and leaves Y at 130 for the next control.
                        loanPositionY += 40;
                        pnlLoan.Controls.Insert(hr, new Point(20, loanPositionY));
                        hr.Size = new Size(1400, 5);
                        loanPositionY -= 10;
                        break;

                    case (int)PairTabPosition.Pair1:
                        pair1PositionY += 40;
                        pnlBPair1.Controls.Insert(hr, new Point(20, pair1PositionY));
                        hr.Size = new Size(1400, 5);
                        pair1PositionY -= 10;
                        break;

                    case (int)PairTabPosition.Pair2:
                        pair2PositionY += 40;
                        pnlBPair2.Controls.Insert(hr, new Point(20, pair2PositionY));
                        hr.Size = new Size(1400, 5);
                        pair2PositionY -= 10;
                        break;

                    case (int)PairTabPosition.Pair3:
                        pair3PositionY += 40;
                        pnlBPair3.Controls.Insert(hr, new Point(20, pair3PositionY));
                        hr.Size = new Size(1400, 5);
                        pair3PositionY -= 10;
                        break;

                    case (int)PairTabPosition.Pair4:
                        pair4PositionY += 40;
                        pnlBPair4.Controls.Insert(hr, new Point(20, pair4PositionY));
                        hr.Size = new Size(1400, 5);
                        pair4PositionY -= 10;                       
                        break;
                    case (int)PairTabPosition.Pair5:
                        pair5PositionY += 40;
                        pnlBPair5.Controls.Insert(hr, new Point(20, pair5PositionY));
                        hr.Size = new Size(1400, 5);
                        pair5PositionY -= 10;
                        break;
                    case (int)PairTabPosition.Pair6:
                        pair6PositionY += 40;
                        pnlBPair6.Controls.Insert(hr, new Point(20, pair6PositionY));
                        hr.Size = new Size(1400, 5);
                        pair6PositionY -= 10;
                        break;
                }
            }
            catch (Exception)
            {
                Alert("An error occurred while loading the form. Please contact your System Administrator.");
            }
        }

        /// <summary>
        /// Handles a select-all checkbox. Its exact ControlID, one of the CtrlPrefix values, picks
        /// the panel whose row boxes all take its checked state.
        /// </summary>
        private void chkAll_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (sender != null)
                {
                    // A sender that is not a CheckBox throws an InvalidCastException here, which
                    // the catch turns into an alert.
                    var status = ((CheckBox)sender).Checked;
                    switch (((Control)sender).ControlID)
                    {
                        // "chkLoan0" is the loan tab, and each "chkLoanN" maps to pnlBPairN.
                        case "chkLoan0":
                            PnlAllControlsChecked(pnlLoan, status);
                            break;
                        case "chkLoan1":
                            PnlAllControlsChecked(pnlBPair1, status);
                            break;
                        case "chkLoan2":
                            PnlAllControlsChecked(pnlBPair2, status);
                            break;
                        case "chkLoan3":
                            PnlAllControlsChecked(pnlBPair3, status);
                            break;
                        case "chkLoan4":
                            PnlAllControlsChecked(pnlBPair4, status);
                            break;
                        case "chkLoan5":
                            PnlAllControlsChecked(pnlBPair5, status);
                            break;
                        case "chkLoan6":
                            PnlAllControlsChecked(pnlBPair6, status);
                            break;
                    }
                }
            }
            catch (Exception)
            {
                Alert("An error occurred while selecting all checkbox. Please contact your System Administrator.");
            }
        }

        /// <summary>
        /// Handles a row checkbox. The first five characters of its ControlID pick the panel, and
        /// SelectAllUnCheck is then called with that panel's select-all ID.
        /// </summary>
        private void chk_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (sender != null)
                {
                    // For example, "chkP1..." yields "chkP1", which maps to pnlBPair1 and
                    // "chkLoan1". A select-all ID yields "chkLo", which matches no case. An ID
                    // shorter than five characters throws an ArgumentOutOfRangeException, which is
                    // caught and alerted.
                    switch (((Control)sender).ControlID.Substring(0, 5))
                    {
                        case ControlPrefix.CheckBoxPair0:
                            SelectAllUnCheck(pnlLoan, CtrlPrefix.ChkBoxLoan);
                            break;
                        case ControlPrefix.CheckBoxPair1:
                            SelectAllUnCheck(pnlBPair1, CtrlPrefix.ChkBoxLoan1);
                            break;
                        case ControlPrefix.CheckBoxPair2:
                            SelectAllUnCheck(pnlBPair2, CtrlPrefix.ChkBoxLoan2);
                            break;
                        case ControlPrefix.CheckBoxPair3:
                            SelectAllUnCheck(pnlBPair3, CtrlPrefix.ChkBoxLoan3);
                            break;
                        case ControlPrefix.CheckBoxPair4:
                            SelectAllUnCheck(pnlBPair4, CtrlPrefix.ChkBoxLoan4);
                            break;
                        case ControlPrefix.CheckBoxPair5:
                            SelectAllUnCheck(pnlBPair5, CtrlPrefix.ChkBoxLoan5);
                            break;
                        case ControlPrefix.CheckBoxPair6:
                            SelectAllUnCheck(pnlBPair6, CtrlPrefix.ChkBoxLoan6);
                            break;
                    }
                }
            }
            catch (Exception)
            {
                Alert("An error occurred while selecting the checkbox. Please contact your System Administrator.");
            }
        }

        /// <summary>
        /// Formats a value for display or update. updateFieldValue names a formatter; when no name
        /// matches, the value gets decimal formatting and then, if strConversion is set, a
        /// conversion for borrower or self-employment fields. Null or empty input returns an empty
        /// string before any formatter runs.
        /// </summary>
        private string SetStringFormat(string str, JToken flow1003Info = null, string ctrlId = null, string updateFieldValue = null, bool strConversion = false, string encFieldId = null, string fieldTitle = null, string borrowerSelfEmployed = null, string coBorrowerSelfEmployed = null)
        {
            if (string.IsNullOrEmpty(str))
                return string.Empty;

            // Loan purpose formatting needs flow1003Info. With the name set but no info, the value
            // falls through to the decimal path.
            if (updateFieldValue == "SetLoanPurposeStringFormat" && flow1003Info != null)
            {
                return SetLoanPurposeStringFormat(flow1003Info, str);
            }
            else if (updateFieldValue == "SetDateFormat")
            {
                return SetDateFormat(str);
            }
            else if (updateFieldValue == "SetContactNoFormat")
            {
                return SetContactNoStringFormat(str);
            }
            else if (updateFieldValue == "SSNFormat")
            {
                return SetSSNStringFormat(str);
            }
            else
            {
                // The later conversions act on the decimal-formatted value, not on the original
                // str.
                str = SetDecimalCheckStringFormat(str, ctrlId, updateFieldValue);
                if (strConversion)
                {
                    // The fieldTitle check runs first, so it wins over the self-employment names.
                    // A non-empty value is replaced by its owner: encFieldId "borrowerOtherIncome"
                    // gives "Borrower", and any other id gives "CoBorrower".
                    if (fieldTitle == "Borr/Co-Borr" && !string.IsNullOrEmpty(str))
                    {
                        str = encFieldId == "borrowerOtherIncome" ? "Borrower" : "CoBorrower";
                    }
                    else if (updateFieldValue != null && updateFieldValue.Equals("SetBorrowerBusinessOwnerOrSelfEmployed"))
                    {
                        // When the borrower is self-employed ("Y"), str "Y" gives
                        // "GreaterThanOrEqualTo25Percent" and any other value gives
                        // "LessThan25Percent". When the borrower is not self-employed, the result
                        // is null, so this method can return null even though it returns empty for
                        // empty input.
                        str = borrowerSelfEmployed == "Y" ? str == "Y" ? "GreaterThanOrEqualTo25Percent" : "LessThan25Percent" : null;
                    }
                    else if (updateFieldValue != null && updateFieldValue.Equals("SetCoBorrowerBusinessOwnerOrSelfEmployed"))
                    {
                        // Same rule as the borrower case, but keyed on coBorrowerSelfEmployed.
                        str = coBorrowerSelfEmployed == "Y" ? str == "Y" ? "GreaterThanOrEqualTo25Percent" : "LessThan25Percent" : null;
                    }
                }
                return str;
            }
        }

        /// <summary>
        /// Converts the exact, case-sensitive strings "True" and "False" to "Y" and "N". Any other
        /// value, including null, is returned unchanged. The method is static, so it calls
        /// Macro.Alert directly instead of the form's Alert.
        /// </summary>
        private static string SetBooleanFieldValue(string str)
        {
            string encFieldValue = string.Empty;
            try
            {
                switch (str)
                {
                    case "True":
                        encFieldValue = "Y";
                        break;
                    case "False":
                        encFieldValue = "N";
                        break;
                    default:
                        encFieldValue = str;
                        break;
                }
            }
            catch (Exception)
            {
                EllieMae.Encompass.Automation.Macro.Alert("An error occurred while loading the form. Please contact your System Administrator.");
            }
            return encFieldValue;
        }

        /// <summary>
        /// Button handler that starts UpdateToEncompass on a thread-pool task and returns at once.
        /// The task is not awaited, so its exceptions are not seen here.
        /// </summary>
        private void UpdateEncompass(object sender, System.EventArgs e)
        {
            Task.Factory.StartNew(() => UpdateToEncompass());
        }
        #region Digital Mortgage Discrepancy
        /// <summary>
        /// The values 0 to 6 are the tab index i used by the layout switches, and the digit at the
        /// end of the checkbox IDs.
        /// </summary>
        public enum PairTabPosition { LoanInfo, Pair1, Pair2, Pair3, Pair4, Pair5, Pair6 };

        // General
        internal struct ControlPrefix
        {
            /// <summary>
            /// Five-character prefixes of row checkbox IDs, matched against Substring(0, 5) in
            /// chk_CheckedChanged. They must stay exactly five characters long.
            /// </summary>
            public const string CheckBoxPair0 = "chkP0";
            public const string CheckBoxPair1 = "chkP1";
            public const string CheckBoxPair2 = "chkP2";
            public const string CheckBoxPair3 = "chkP3";
            public const string CheckBoxPair4 = "chkP4";
            public const string CheckBoxPair5 = "chkP5";
            public const string CheckBoxPair6 = "chkP6";
        }

        /// <summary>
        /// Full IDs of the select-all checkboxes, matched exactly in chkAll_CheckedChanged and
        /// passed to SelectAllUnCheck when a row box changes.
        /// </summary>
        internal struct CtrlPrefix
        {
            public const string ChkBoxLoan = "chkLoan0";
            public const string ChkBoxLoan1 = "chkLoan1";
            public const string ChkBoxLoan2 = "chkLoan2";
            public const string ChkBoxLoan3 = "chkLoan3";
            public const string ChkBoxLoan4 = "chkLoan4";
            public const string ChkBoxLoan5 = "chkLoan5";
            public const string ChkBoxLoan6 = "chkLoan6";           
        }

        #endregion
    }
}
