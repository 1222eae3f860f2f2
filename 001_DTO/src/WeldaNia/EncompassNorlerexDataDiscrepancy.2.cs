/*
 * These partial-class methods feed a discrepancy grid that sets loan field values beside values
 * read from JSON records. EmploymentandOtherIncomeInfo either binds a section header for
 * employment rows or resolves the JSON value for a co-borrower other-income row, and returns that
 * value string. MilitaryEntitilementsInfo walks the entitlement array of one JSON record, maps
 * each entitlement type to a title and a loan field id, formats both sides and hands them to
 * BindControlsRemoveWhiteSpace. Both methods share the lblSectionHeader, headerVisible and Loan
 * members.
 */
using EllieMae.Encompass.BusinessObjects.Loans;
using EllieMae.Encompass.Client;
using EllieMae.Encompass.Forms;
using EllieMae.Encompass.Query;
using Config;
using DTO;
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using static EllieMae.Encompass.Forms.Form;

namespace WeldaNia
{
    public partial class EncompassFloifyDataDiscrepancy : EllieMae.Encompass.Forms.Form
    {

        #region Employment and Other Income Custom Grid View Data
        /// <summary>
        /// Returns flowFieldInfo as passed in, except for the co-borrower other-income case, which
        /// may replace it with the value read from the JSON record.
        /// </summary>
        private string EmploymentandOtherIncomeInfo(string encFieldId, List<Fields> mappingFields = null, dynamic ctrlId = null, int i = 0, int j = 0, int xx = 0, int yy = 0, string flowFieldInfo = null, JToken norlerexField = null, int borrowerOtherIncomeCount = 0, int norlerexFieldIndex = 0, bool tabDiscrepancyCheck = false)
        {

            switch (encFieldId)
            {
                case "borrowerEmploymentInfo":
                case "coBorrowerEmploymentInfo":
                    if (!tabDiscrepancyCheck)
                    {
                        // A section header is drawn only on the row holding the "isCurrent"
                        // subfield, so each employment block gets one header; "Y" marks it current
                        // and "N" with an end date previous.
                        if (mappingFields.Find(x => x.FieldId == encFieldId).SubFields[yy].FloifyJsonPath == "isCurrent" && flowFieldInfo == "Y")
                        {
                            // When j is 49 the borrower heading is used; any other j gets the
                            // co-borrower heading.
                            lblSectionHeader = BindHeader(ctrlId, i, j, xx, mappingFields, empHeader: (j == 49) ? "1b. Current/Self Employment and Income - Borrower" : "1b.Current/ Self Employment and Income - CoBorrower");
                            AdjustPositionY(i, false);
                        }
                        else if (mappingFields.Find(x => x.FieldId == encFieldId).SubFields[yy].FloifyJsonPath == "isCurrent" && flowFieldInfo == "N" && mappingFields.Find(x => x.FieldId == encFieldId).SubFields.Find(y => y.FloifyJsonPath == "endDate") != null && !string.IsNullOrEmpty(norlerexField[xx].SelectToken("endDate")?.ToString()))
                        {
                            // A previous-employment header needs the mapping to define an endDate
                            // subfield and the JSON record at index xx to hold a non-empty
                            // endDate, so a record with "N" but no end date gets no header.
                            lblSectionHeader = BindHeader(ctrlId, i, j, xx, mappingFields, empHeader: (j == 49) ? "1b. Previous Employment and Income - Borrower" : "1b.Previous Employment and Income - CoBorrower", yy: yy);
                            AdjustPositionY(i, false);
                        }
                        // This hides whatever label lblSectionHeader currently holds, including
                        // one bound by an earlier call if none was bound here.
                        if (!headerVisible)
                        {
                            lblSectionHeader.Visible = false;
                        }
                    }
                    break;
                case "coBorrowersOtherIncome":
                    // xx counts rows across both lists, with the borrower's other incomes first.
                    // With borrowerOtherIncomeCount 2 and three JSON items, xx 3 maps to item 1,
                    // while xx 5 fails the bound check and leaves flowFieldInfo unchanged.
                    if (norlerexField != null && norlerexField.Count() != 0 && norlerexField.Count() + borrowerOtherIncomeCount > xx)
                    {
                        // norlerexFieldIndex is a value parameter, so this assignment is seen only
                        // inside this method.
                        norlerexFieldIndex = xx - borrowerOtherIncomeCount;
                        // A mapped path missing from the record yields an empty string; otherwise
                        // the token text goes through SetBooleanFieldValue.
                        flowFieldInfo = norlerexField[norlerexFieldIndex].SelectToken(mappingFields.Find(x => x.FieldId == encFieldId).SubFields[yy].FloifyJsonPath) != null ? SetBooleanFieldValue(norlerexField[norlerexFieldIndex].SelectToken(mappingFields.Find(x => x.FieldId == encFieldId).SubFields[yy].FloifyJsonPath).ToString()) : String.Empty;
                    }
                    break;
            }
            return flowFieldInfo;
        }
        #endregion Employment and Other Income Custom Grid View Data

        #region Military Entitilements Info
        /// <summary>
        /// flowFieldInfo, fieldTitle and encFieldValue are overwritten for each entitlement, so the
        /// values passed in for them are not used.
        /// </summary>
        private void MilitaryEntitilementsInfo(int i, string encFieldId, List<Fields> mappingFields = null, JToken norlerexField = null, int xx = 0, int yy = 0, string flowFieldInfo = null, string fieldTitle = null, string encFieldValue = null, string subFieldFormat = null, int j = 0, dynamic ctrlId = null, bool tabDiscrepancyCheck = false)
        {
            string encId = string.Empty;
            if (norlerexField != null && norlerexField.Count() > xx)
            {
                // The subfield's JSON path must select an array whose items each carry "type" and
                // "amount" keys.
                var Entitlentdtg = norlerexField[xx].SelectToken(mappingFields.Find(x => x.FieldId == encFieldId).SubFields[yy].FloifyJsonPath).ToArray();

                for (int ex = 0; ex < Entitlentdtg.Count(); ex++)
                {
                    string militaryEntitlementType = Entitlentdtg[ex]["type"].ToString();

                    flowFieldInfo = Entitlentdtg[ex]["amount"].ToString();

                    // The first option whose Type matches the entitlement type supplies both the
                    // row title and the loan field id template.
                    fieldTitle = SetStringFormat(mappingFields.Find(x => x.FieldId == encFieldId).SubFields[yy].SubFields[0].MilitaryEntitlementsOptions.Where(k => k.Type == militaryEntitlementType).FirstOrDefault().Title);

                    encId = mappingFields.Find(x => x.FieldId == encFieldId).SubFields[yy].SubFields[0].MilitaryEntitlementsOptions.Where(k => k.Type == militaryEntitlementType).FirstOrDefault().EncompassId;

                    // The template is filled with the 1-based record number padded to two digits:
                    // xx 0 gives "01", xx 8 gives "09", xx 9 gives "10".
                    encId = string.Format(encId, xx < 9 ? "0" + (xx + 1).ToString() : (xx + 1).ToString());

                    // A null loan value shows as empty; otherwise the value goes through
                    // BindOptions with false, then is formatted with ctrlId and subFieldFormat.
                    encFieldValue = ((EllieMae.Encompass.BusinessObjects.Loans.Field)Loan.Fields[encId]).Value == null ? string.Empty : SetStringFormat(BindOptions(j, mappingFields, ((EllieMae.Encompass.BusinessObjects.Loans.Field)Loan.Fields[encId]).Value.ToString(), false, yy), ctrlId: ctrlId, updateFieldValue: subFieldFormat);

                    if (!headerVisible && !tabDiscrepancyCheck)
                    {
                        lblSectionHeader.Visible = false;
                    }

                    // The JSON amount goes through BindOptions with true and the same format, but
                    // without ctrlId.
                    flowFieldInfo = SetStringFormat(BindOptions(j, mappingFields, flowFieldInfo, true, yy), updateFieldValue: subFieldFormat);
                    // Each entitlement in the array produces its own comparison row.
                    BindControlsRemoveWhiteSpace(i, encFieldValue, flowFieldInfo, xx, yy, fieldTitle, mappingFields, encId, encFieldId, tabDiscrepancyCheck);
                }
            }
        }
        #endregion Military Entitilements Info
    }
}
