/*
 * Compares one configured mapping field between the Encompass loan and the Floify 1003 data held
 * in flow1003Info, and adds discrepancy rows to the form where the two differ. AddControls picks
 * the mapping set and finds the Floify token by JSON path. It then either walks each repeated
 * entry and its sub-fields (employment, other income, liabilities, military entitlements) or
 * compares a single flat value. Each Encompass value is read through Loan.Fields, and both sides
 * are formatted with BindOptions and SetStringFormat before the binding helpers get them. Any
 * exception is shown through Alert and is not rethrown.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Drawing;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net.Http;
using EllieMae.Encompass.BusinessObjects.Loans;
using EllieMae.Encompass.Client;
using EllieMae.Encompass.Forms;
using EllieMae.Encompass.Collections;
using System.Windows.Forms;
using EllieMae.EMLite.Workflow;
using System.Net.Http.Headers;
using ColorClass = System.Drawing.Color;

namespace WeldaNia
{
    public partial class EncompassFloifyDataDiscrepancy : EllieMae.Encompass.Forms.Form
    {
        private async Task AddControls(Config.DataDiscrepancy item, int i, int j, int alternateNamesCount = 0, bool tabDiscrepancyCheck = false)
        {
            try
            {
                int compareCount = 0;
                int floifyFieldCount = 0;
                int borrowerOtherIncomeCount = 0;
                int floifyFieldIndex = 0;
                string fieldTitle = string.Empty;
                string flowFieldInfo = string.Empty;
                string encFieldValue = string.Empty;
                string subFieldFormat = string.Empty;
                string borrowerSelfEmployed = string.Empty;
                string coBorrowerSelfEmployed = string.Empty;
                // Index 0 of EncompassFloifyMapping is used only when i is 0; every other i, for
                // example 2, reads index 1.
                var mappingFields = i == 0 ? item.EncompassFloifyMapping[i].Fields : item.EncompassFloifyMapping[1].Fields;
                string encFieldId = mappingFields[j].FieldId;
                var ctrlId = mappingFields[j].CtrlId;
                string updateFieldValue = mappingFields[j].UpdateFieldValue;
                bool titleWraping = mappingFields[j].TitleWrapping;
                // The first mapping entry whose FieldId matches supplies the JSON path; a missing
                // path yields a null token, which later counts as zero entries.
                var floifyField = flow1003Info.SelectToken(mappingFields.Find(x => x.FieldId == encFieldId).FloifyJsonPath);
                int decrement = 0;
                if(mappingFields[j] != null && mappingFields[j].SubFields != null)
                {
                    floifyFieldCount = floifyField != null ? floifyField.Count() : 0;
                    // GetComparisonCount decides how many entry rows to walk from the Floify entry
                    // count, the alternate-name count and the mapping.
                    compareCount = GetComparisonCount(encFieldId, floifyFieldCount, alternateNamesCount, mappingFields, flow1003Info);
                    for (int x = 0; x < compareCount; x++)
                    {
                        // These shared flags are reset for each entry, so the helpers called below
                        // must set them again for the current row.
                        dataDiscrepancy = false;
                        headerVisible = false;
                        // The section header is built once, on the first entry, and stays hidden;
                        // employment info and tab-level checks skip it.
                        if (x == 0 && encFieldId != "borrowerEmploymentInfo" && !tabDiscrepancyCheck)
                        {
                            lblSectionHeader = BindHeader(ctrlId, i, j, x, mappingFields);
                            lblSectionHeader.Visible = false;
                            AdjustPositionY(i, false);
                        }
                        // Once x passes the number of Floify other-income entries, the loop moves
                        // to the next mapping entry and its token. Because encFieldId then
                        // changes, this switch happens only once, and borrowerOtherIncomeCount
                        // keeps the x where it occurred.
                        if (encFieldId == "borrowerOtherIncome" && x >= floifyField.Count())
                        {
                            borrowerOtherIncomeCount = x;
                            j++;
                            encFieldId = mappingFields[j].FieldId;
                            floifyField = flow1003Info.SelectToken(mappingFields.Find(xy => xy.FieldId == encFieldId).FloifyJsonPath);
                        }
                        for (int y = 0; y < mappingFields[j].SubFields.Count; y++)
                        {
                            subFieldFormat = mappingFields[j].SubFields[y].UpdateFieldValue;
                            if (mappingFields[j].SubFields[y].FieldId == "borrowerEmpMilitaryEntitlements" || mappingFields[j].SubFields[y].FieldId == "CoborrowerEmpMilitaryEntitlements")
                            {
                                MilitaryEntitilementsInfo(i, encFieldId, mappingFields, floifyField, x, y, flowFieldInfo, fieldTitle, encFieldValue, subFieldFormat, j, ctrlId, tabDiscrepancyCheck);
                            }
                            else
                            {
                                string encCtrlId = string.Empty; flowFieldInfo = string.Empty;
                                // The Floify value is sub-field y of entry x, run through
                                // SetBooleanFieldValue; it is empty when the path is missing or x
                                // is past the last entry.
                                if (floifyField != null && floifyField.Count() > x && !encFieldId.Equals("LiabilitiesInfo"))
                                    flowFieldInfo = floifyField[x].SelectToken(mappingFields.Find(xy => xy.FieldId == encFieldId).SubFields[y].FloifyJsonPath) != null ? SetBooleanFieldValue(floifyField[x].SelectToken(mappingFields.Find(xz => xz.FieldId == encFieldId).SubFields[y].FloifyJsonPath).ToString()) : string.Empty;
                                else if (encFieldId.Equals("LiabilitiesInfo") && flow1003Info.SelectToken(mappingFields.Find(xz => xz.FieldId == encFieldId).FloifyJsonPath) != null)
                                    flowFieldInfo = x < flow1003Info.SelectToken(mappingFields.Find(xz => xz.FieldId == encFieldId).FloifyJsonPath).Count() ? flow1003Info.SelectToken(mappingFields.Find(xz => xz.FieldId == encFieldId).FloifyJsonPath)[x].SelectToken(mappingFields.Find(xz => xz.FieldId == encFieldId).SubFields[y].FloifyJsonPath) != null ? SetBooleanFieldValue(flow1003Info.SelectToken(mappingFields.Find(xz => xz.FieldId == encFieldId).FloifyJsonPath)[x].SelectToken(mappingFields.Find(xz => xz.FieldId == encFieldId).SubFields[y].FloifyJsonPath).ToString()) : string.Empty : string.Empty;
                                if (y == 0)
                                {
                                    // On the first sub-field, HandleDataMapInfo can drop the whole
                                    // entry. Then decrement rises and the break skips its
                                    // remaining sub-fields, so later entries map to Encompass
                                    // indexes one lower.
                                    if (HandleDataMapInfo(y, encFieldId, floifyField, x, flowFieldInfo, mappingFields, flow1003Info, j, decrement, ctrlId, subFieldFormat))
                                    {
                                        decrement++;
                                        break;
                                    }
                                }
                                EmploymentandOtherIncomeInfo(encFieldId, mappingFields, ctrlId, i, j, x, y, flowFieldInfo, floifyField, borrowerOtherIncomeCount, floifyFieldIndex, tabDiscrepancyCheck);
                                // The sub-field FieldId is a format string filled with the
                                // two-digit entry number x+1-decrement. For example, x=2 with
                                // decrement 1 gives "02", and x=9 with decrement 0 gives "10".
                                encCtrlId = string.Format(mappingFields[j].SubFields[y].FieldId, (x < 9 || x - decrement < 9) ? "0" + (x + 1 - decrement).ToString() : (x + 1 - decrement).ToString());
                                // A null Encompass value becomes an empty string before any
                                // formatting.
                                encFieldValue = mappingFields[j].SubFields[y] != null ? ((Loan.Fields[encCtrlId].Value == null) ? string.Empty : SetStringFormat(BindOptions(j, mappingFields, Loan.Fields[encCtrlId].Value.ToString(), false, y), ctrlId: ctrlId, updateFieldValue: subFieldFormat)) : string.Empty;
                                fieldTitle = SetStringFormat(mappingFields[j].SubFields[y].Title);
                                // The raw Floify self-employed answers are kept before formatting
                                // so that later SetStringFormat calls in this field can use them;
                                // the titles are matched literally.
                                if (fieldTitle == "Borrwer Self Employed")
                                {
                                    borrowerSelfEmployed = flowFieldInfo;
                                }
                                else if (fieldTitle == "Co-Borrwer Self Employed")
                                {
                                    coBorrowerSelfEmployed = flowFieldInfo;
                                }
                                flowFieldInfo = SetStringFormat(BindOptions(j, mappingFields, flowFieldInfo, true, y), updateFieldValue: subFieldFormat, strConversion: true, encFieldId: encFieldId, fieldTitle: fieldTitle, borrowerSelfEmployed: borrowerSelfEmployed, coBorrowerSelfEmployed: coBorrowerSelfEmployed);
                                BindControlsRemoveWhiteSpace(i, encFieldValue, flowFieldInfo, x, y, fieldTitle, mappingFields, encCtrlId, encFieldId, tabDiscrepancyCheck);
                            }
                        }
                        // A rule separates entries that showed a discrepancy; none is added after
                        // the last entry or during a tab-level check.
                        if (x != compareCount - 1 && dataDiscrepancy && !tabDiscrepancyCheck)
                        {
                            AddHRule(ctrlId, i, j, x);
                        }
                    }
                }
                else
                {
                    // Flat fields have no sub-fields, so each side is turned into one display
                    // string by its own helper.
                    string flowFieldDisplayValue = SetFloifyFieldInfo(floifyField, mappingFields, ctrlId, updateFieldValue, j);
                    flowFieldInfo = flowFieldDisplayValue;
                    string loanFieldDisplayValue = SetEncompassFieldInfo(encFieldId, mappingFields, ctrlId, updateFieldValue, j);
                    encFieldValue = loanFieldDisplayValue;
                    
                    // A header is bound only when the mapping entry names one. Passing j==0 marks
                    // the first field of the set.
                    if(mappingFields[j].Header != null && mappingFields[j].Header != "" && !tabDiscrepancyCheck)
                    {
                        lblSectionHeader = BindHeader(ctrlId, i, j, 0, mappingFields, j==0);
                        lblSectionHeader.Visible = false;
                        AdjustPositionY(i, false);
                    }
                    // The comparison ignores whitespace and letter case, so "Yes " and "yes"
                    // match.
                    if(!RemoveWhiteSpaces(encFieldValue).ToLower().Equals(RemoveWhiteSpaces(flowFieldInfo).ToLower()))
                    {
                        // Declaration fields are always shown when they differ.
                        if(mappingFields[j].DeclarationField)
                            AddControlItem(tabDiscrepancyCheck, i, encFieldValue, flowFieldInfo, ctrlId, fieldTitle, mappingFields, encFieldId, titleWraping);
                        else
                        {
                            // Other fields hide the pairing of an empty value with "n" on either
                            // side. For example, Encompass "" against Floify "N" adds no row.
                            if (!(RemoveWhiteSpaces(encFieldValue).ToLower().Equals(String.Empty) && RemoveWhiteSpaces(flowFieldInfo).ToLower().Equals("n")) && !(RemoveWhiteSpaces(encFieldValue).ToLower().Equals("n") && RemoveWhiteSpaces(flowFieldInfo).ToLower().Equals(string.Empty)))
                                AddControlItem(tabDiscrepancyCheck, i, encFieldValue, flowFieldInfo, ctrlId, fieldTitle, mappingFields, encFieldId, titleWraping);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Controls added before the failure stay on the form.
                Alert(ex.Message);
            }
        }
    }
}
