/*
 * Turns Floify JSON answers and Encompass loan field values into strings in the same form, and
 * decides which mapped asset and liability rows to skip. Both value paths go through BindOptions
 * and then SetStringFormat. The Floify side also applies special cases picked by control id and by
 * an update key. The face-to-face interview cases save their results in class fields, which the
 * application-taken-in-person cases read later, so those must be handled first. HandleDataMapInfo
 * can also delete a liability from the loan.
 */
using EllieMae.Encompass.BusinessEnums;

using EllieMae.Encompass.BusinessObjects;

using EllieMae.Encompass.BusinessObjects.Loans;

using EllieMae.Encompass.Forms;

using EllieMae.Encompass.Query;

using EllieMae.Encompass.Reporting;

using Newtonsoft.Json;

using Newtonsoft.Json.Linq;

using System;

using System.Collections.Generic;

using System.Data;


using System.Linq;


using System.Net.Http;


using Config;




namespace WeldaNia {
    public partial class EncompassFloifyDataDiscrepancy : Form {

        /// <summary>
        /// Builds the string for one Floify value. SetBooleanFieldValue runs first, then
        /// BindOptions with its Floify flag set to true, then SetStringFormat. A null floifyField
        /// starts the chain from an empty string, and the switch below runs only when both
        /// floifyField and updateFieldValue are given.
        /// </summary>
        string SetFloifyFieldInfo(JToken floifyField = null, List<Fields> mappingFields = null, dynamic ctrlId = null, string updateFieldValue = null, int j = 0) {

            string FieldInfo = String.Empty;

            // Boolean Input Types

            FieldInfo = floifyField != null ? SetBooleanFieldValue(floifyField.ToString()) : String.Empty;

            // The class-level flow1003Info is passed here. This is the only formatting call in
            // these methods that receives it.
            FieldInfo = SetStringFormat(BindOptions(j, mappingFields, FieldInfo, true, 0), flow1003Info: flow1003Info, ctrlId: ctrlId, updateFieldValue: updateFieldValue);

            // Controls 1819 and 1820 depend on whether borrower.mailingAddress exists in
            // flow1003Info. If it exists, "Y" becomes "N" and any other value becomes "Y". If it
            // is missing, the result is empty whatever the formatted value was.
            if (ctrlId == "1819")

            {

                var borMiddleDiff = ((JToken)flow1003Info).SelectToken("borrower.mailingAddress")?.ToString();

                FieldInfo = !String.IsNullOrEmpty(borMiddleDiff) ? FieldInfo == "Y" ? "N" : "Y" : string.Empty;

            }

            else if (ctrlId == "1820")

            {

                var borMiddleDiff = ((JToken)flow1003Info).SelectToken("borrower.mailingAddress")?.ToString();

                FieldInfo = !String.IsNullOrEmpty(borMiddleDiff) ? FieldInfo == "Y" ? "N" : "Y" : string.Empty;

            }

            // Identify value updates against conditional dependent questions with fields and assigns to encompass field

            if (floifyField != null && updateFieldValue != null)

                switch (updateFieldValue)


                {

                    case "BorrowerFaceToFaceInterview":

                        // Only "Y" is saved as "FaceToFace"; anything else is saved as empty. The
                        // same value is returned and kept for BorrowerApplicationTakenInPerson.
                        borrowerFaceToFaceInterview = FieldInfo = FieldInfo == "Y" ? "FaceToFace" : string.Empty;

                        break;

                    case "CoBorrowerFaceToFaceInterview":
                        // The co-borrower value is saved exactly as formatted, with no
                        // Y-to-FaceToFace step. CoBorrowerApplicationTakenInPerson keeps its value
                        // only if this text is literally "FaceToFace".
                        coBorrowerFaceToFaceInterview = FieldInfo;
                        break;

                    case "DependentAge":

                        FieldInfo = SetDependentsAge(floifyField.ToString());

                        break;

                    case "DependentAgeCount":

                        // Counts the elements of the JSON array, so three dependent ages give "3".
                        FieldInfo = floifyField.ToArray().Count().ToString();

                        break;

                    case "SetYesOrNoLookup":

                        // A true boolean prints as "True", so the text is compared ignoring
                        // case; false, null or any other value gives "No".
                        FieldInfo = floifyField.ToString().Equals("true", StringComparison.OrdinalIgnoreCase) ? "Yes" : "No";

                        break;
                    case "SetBankrupcyType":

                        FieldInfo = SetBankruptcyType(floifyField.ToString(), ctrlId);
                        break;
                    case "BorrowerApplicationTakenInPerson":

                        // Returns null unless the borrower face-to-face case already saved
                        // "FaceToFace" in an earlier call.
                        FieldInfo = borrowerFaceToFaceInterview == "FaceToFace" ? FieldInfo : null;

                        break;

                    case "CoBorrowerApplicationTakenInPerson":

                        FieldInfo = coBorrowerFaceToFaceInterview == "FaceToFace" ? FieldInfo : null;

                        break;
                }

            return FieldInfo;

        }

        /// <summary>
        /// Reads an Encompass loan field by id. A null value gives an empty string; otherwise it
        /// goes through BindOptions with the Floify flag false and subfield index 0, then
        /// SetStringFormat without flow1003Info.
        /// </summary>
        string SetEncompassFieldInfo(string encFieldId, List<Fields> mappingFields = null, dynamic ctrlId = null, string updateFieldValue = null, int j = 0) {

       string fieldVal = String.Empty;

            // Encompass fields wise Value get

            dynamic encFieldVal = Loan.Fields[encFieldId].Value != null ? SetStringFormat(BindOptions(j, mappingFields, Loan.Fields[encFieldId].Value.ToString(), false, 0), ctrlId: ctrlId, updateFieldValue: updateFieldValue) : string.Empty;

            fieldVal = encFieldVal;

            // Do special code implementation

            switch (fieldVal)

            {

                // Only these two formatted values are rewritten into display text. Every other
                // value is returned unchanged.
                case "NoCashOutRefinance":

                    fieldVal = "NoCash-Out Refinance";

                    break;

                case "CashOutRefinance":

                    fieldVal = "Cash-Out Refinance";

                    break;



            }

            // Assign Encompass fields wise Value

            return fieldVal;
        }

  /// <summary>
  /// Returns true when the current mapped row should be skipped. Its flow1003Info parameter hides
  /// the class field of the same name inside this method.
  /// </summary>
  bool HandleDataMapInfo(int yy = 0, string encFieldId = null, JToken floifyField = null, int xx = 0, string flowFieldInfo = null, List<Fields> mappingFields = null, JToken flow1003Info = null, int j = 0, int decrement = 0, string ctrlId = null, string subFieldFormat = null) 
        		{

       bool skip = false;

               switch (encFieldId)

                {

                    case "AssetsInfo":

                    case "OtherAssetsInfo":

                        // Checked only for the first subfield (yy 0). The row is skipped when the
                        // mapping's "type" subfield with options has no option whose FloifyValue
                        // equals flowFieldInfo.
                        if (yy == 0 && (mappingFields.Find(x => x.FieldId == encFieldId).SubFields.Where(y => y.Options != null && y.FloifyJsonPath == "type").FirstOrDefault().Options.Where(kk => kk.FloifyValue == flowFieldInfo).ToList()).Count() == 0)
                        {
                            skip = true;
                        }

                        break;

                    case "LiabilitiesInfo":

                        // Case is ignored here, so "MortgageLoan" and "mortgageloan" both go to
                        // the else branch.
                        if (!String.IsNullOrEmpty(flowFieldInfo) && !flowFieldInfo.ToLower().Equals("mortgageloan"))

                        {

                            if (yy == 0 && (mappingFields.Find(x => x.FieldId == encFieldId).SubFields.Where(y => y.Options != null && y.FloifyJsonPath == "type").FirstOrDefault().Options.Where(kk => kk.FloifyValue == flowFieldInfo).ToList()).Count() == 0)

                            {

                                skip = true;

                            }

                            else if (((flow1003Info.SelectToken(mappingFields.Find(x => x.FieldId == encFieldId).FloifyJsonPath))[xx].SelectToken("name") != null) && (((flow1003Info.SelectToken(mappingFields.Find(x => x.FieldId == encFieldId).FloifyJsonPath))[xx].SelectToken("name")).ToString() == "{}" || ((flow1003Info.SelectToken(mappingFields.Find(x => x.FieldId == encFieldId).FloifyJsonPath))[xx].SelectToken("name")).ToString() != ""))

                            {

                                // Reached when the xx-th array entry at the mapping's Floify path
                                // has a "name" token whose text is not empty. A text of "{}"
                                // counts as not empty.
                                skip = true;

                            }

                        }

                        else

                        {

                            // Mortgage loan entries that carry a value are never skipped. Only an
                            // empty flowFieldInfo leads to the Encompass check.
                            if (String.IsNullOrEmpty(flowFieldInfo))
                            {

                                // The entry number is xx+1-decrement, padded to two digits unless
                                // both xx and xx-decrement are 9 or more. Example: xx 2 with
                                // decrement 0 gives "03"; xx 10 with decrement 2 gives "09"; xx 9
                                // with decrement 0 gives "10".
                                var _subFieldFormat = string.Format(mappingFields[j].SubFields[yy].FieldId, ((!(xx >= 9 && (xx - decrement >= 9)) ? "0" + (xx + 1 - decrement).ToString() : (xx + 1 - decrement).ToString())));

                                var encFloiFld = ((mappingFields[j].SubFields[yy] != null) ? (Loan.Fields[_subFieldFormat].Value) != null ? SetStringFormat(BindOptions(j, mappingFields, Loan.Fields[_subFieldFormat].Value.ToString(), false, yy), null, ctrlId, subFieldFormat) : string.Empty : string.Empty);

                                if (String.IsNullOrEmpty(encFloiFld))
                                {

                                    // When the Encompass field is empty, the liability at the same
                                    // xx+1-decrement index is removed from the loan, and then the
                                    // row is skipped.
                                    Loan.Liabilities.RemoveAt(xx + 1 - decrement);

                                    skip = true;

                                }
                            }

                        }

                        break;

                    case "OtherLiabilitiesInfo":

                        // Same type-option check as for assets. The break here leaves the switch
                        // before the institution-name check.
                        if (yy == 0 && (mappingFields.Find(x => x.FieldId == encFieldId).SubFields.Where(y => y.Options != null && y.FloifyJsonPath == "type").FirstOrDefault().Options.Where(kk => kk.FloifyValue == flowFieldInfo).ToList()).Count() == 0)

                        {

                            skip = true;

                            break;

                        }

                        else if ((((floifyField[xx]).SelectToken("institutionName")) != null) && ((((floifyField[xx]).SelectToken("institutionName")).ToString() == "{}" || ((floifyField[xx]).SelectToken("institutionName")).ToString() != "")))

                        {

                            // Skipped when the xx-th Floify entry itself has a non-empty
                            // institutionName. This reads floifyField directly, not the path in
                            // flow1003Info.
                            skip = true;

                        }

                        break;

                }

         // Stays false for any field id not listed in the switch.
         return skip;

        }

    }

}
