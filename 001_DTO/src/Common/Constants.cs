/*
 * Gathers the string constants the program shares: control names, captions, user and log messages,
 * composite format strings, data keys and configuration entry names. Control names mostly come in
 * twins ending BP and CBP, text box names split into Enc and Flo versions of the same fields, and
 * numbered sets run from 1 to 6. Messages holding {0} or {1} are composite format strings and must
 * be filled through string.Format with the matching number of arguments. Every member is const, so
 * its value is compiled into each calling assembly, and a changed value takes effect there only
 * after that assembly is rebuilt.
 */
using Config;

namespace Common
{
    public static class Constants
    {
        public const string Hyperlink = "Hyperlink";
        public const string VerticalRule = "VerticalRule";
        /// <summary>
        /// Ends in a space, so appending a pair number gives the numbered caption text: "Pair " + 1
        /// yields "Pair 1", equal to Pair1 further down.
        /// </summary>
        public const string Pair = "Pair ";
        /// <summary>
        /// Many names below come in twins that differ only by a BP or CBP ending, such as
        /// LblFNameBP and LblFNameCBP.
        /// </summary>
        public const string GroupBoxBP = "GroupBoxBP";
        public const string GroupBoxCBP = "GroupBoxCBP";
        /// <summary>
        /// Display captions; "Co-Borrower" has a hyphen, unlike the value "CoBorrower" held by
        /// OtherIncomeCoBorrower further down.
        /// </summary>
        public const string Borrower = "Borrower";
        public const string CoBorrower = "Co-Borrower";
        public const string EncompassData = "Encompass Data";
        public const string FloifyData = "Floify Data";
        /// <summary>
        /// Field captions in the order first, middle, last, phone, email; MiddleName holds just
        /// "Middle".
        /// </summary>
        public const string FirstName = "First Name";
        public const string MiddleName = "Middle";
        public const string LastName = "Last Name";
        public const string Phone = "Phone";
        public const string Email = "Email";
        /// <summary>
        /// Label names for the BP group: two column headings, then one label per field in the same
        /// order as the captions above.
        /// </summary>
        public const string LblEncDataBP = "LblEncDataBP";
        public const string LblFloDataBP = "LblFloDataBP";
        public const string LblFNameBP = "LblFNameBP";
        public const string LblMNameBP = "LblMNameBP";
        public const string LblLNameBP = "LblLNameBP";
        public const string LblPhoneBP = "LblPhoneBP";
        public const string LblEmailBP = "LblEmailBP";
        /// <summary>
        /// One validation label name per BP field, in the same field order.
        /// </summary>
        public const string LblFNameValidateBP = "LblFNameValidateBP";
        public const string LblMNameValidateBP = "LblMNameValidateBP";
        public const string LblLNameValidateBP = "LblLNameValidateBP";
        public const string LblPhoneValidateBP = "LblPhoneValidateBP";
        public const string LblEmailValidateBP = "LblEmailValidateBP";
        /// <summary>
        /// Text box names for the BP fields on the Enc side; the next block repeats them with Flo,
        /// so both sides keep one field order.
        /// </summary>
        public const string TxtEncFNameBP = "TxtEncFNameBP";
        public const string TxtEncMNameBP = "TxtEncMNameBP";
        public const string TxtEncLNameBP = "TxtEncLNameBP";
        public const string TxtEncPhoneBP = "TxtEncPhoneBP";
        public const string TxtEncEmailBP = "TxtEncEmailBP";
        public const string TxtFloFNameBP = "TxtFloFNameBP";
        public const string TxtFloMNameBP = "TxtFloMNameBP";
        public const string TxtFloLNameBP = "TxtFloLNameBP";
        public const string TxtFloPhoneBP = "TxtFloPhoneBP";
        public const string TxtFloEmailBP = "TxtFloEmailBP";
        /// <summary>
        /// CBP twins of the BP label, text box and validation names above, in the same order, so
        /// swapping the ending maps each name to its twin.
        /// </summary>
        public const string LblEncDataCBP = "LblEncDataCBP";
        public const string LblFloDataCBP = "LblFloDataCBP";
        public const string LblFNameCBP = "LblFNameCBP";
        public const string LblMNameCBP = "LblMNameCBP";
        public const string LblLNameCBP = "LblLNameCBP";
        public const string LblPhoneCBP = "LblPhoneCBP";
        public const string LblEmailCBP = "LblEmailCBP";
        public const string TxtEncFNameCBP = "TxtEncFNameCBP";
        public const string TxtEncMNameCBP = "TxtEncMNameCBP";
        public const string TxtEncLNameCBP = "TxtEncLNameCBP";
        public const string TxtEncPhoneCBP = "TxtEncPhoneCBP";
        public const string TxtEncEmailCBP = "TxtEncEmailCBP";
        public const string TxtFloFNameCBP = "TxtFloFNameCBP";
        public const string TxtFloMNameCBP = "TxtFloMNameCBP";
        public const string TxtFloLNameCBP = "TxtFloLNameCBP";
        public const string TxtFloPhoneCBP = "TxtFloPhoneCBP";
        public const string TxtFloEmailCBP = "TxtFloEmailCBP";
        public const string LblFNameValidateCBP = "LblFNameValidateCBP";
        public const string LblMNameValidateCBP = "LblMNameValidateCBP";
        public const string LblLNameValidateCBP = "LblLNameValidateCBP";
        public const string LblPhoneValidateCBP = "LblPhoneValidateCBP";
        public const string LblEmailValidateCBP = "LblEmailValidateCBP";
        /// <summary>
        /// Single-character text "!" for a validation label.
        /// </summary>
        public const string LblValidate = "!";
        /// <summary>
        /// Validation image names start with a lower-case "img", unlike the Lbl and Txt names,
        /// which matters wherever names are compared case-sensitively.
        /// </summary>
        public const string ImgFNameValidateBP = "imgFNameValidateBP";
        public const string ImgMNameValidateBP = "imgMNameValidateBP";
        public const string ImgLNameValidateBP = "imgLNameValidateBP";
        public const string ImgPhoneValidateBP = "imgPhoneValidateBP";
        public const string ImgEmailValidateBP = "imgEmailValidateBP";
        public const string ImgFNameValidateCBP = "imgFNameValidateCBP";
        public const string ImgMNameValidateCBP = "imgMNameValidateCBP";
        public const string ImgLNameValidateCBP = "imgLNameValidateCBP";
        public const string ImgPhoneValidateCBP = "imgPhoneValidateCBP";
        public const string ImgEmailValidateCBP = "imgEmailValidateCBP";
        /// <summary>
        /// Short status texts for matching and differing data.
        /// </summary>
        public const string DataSyncMsg = "Data in sync";
        public const string DataNotSyncedMsg = "Data not in sync";
        /// <summary>
        /// Data URI head for base64 PNG data, stopping before the comma; a complete image source
        /// needs "," and the base64 payload appended.
        /// </summary>
        public const string ImageValidateSource = "data:image/png;base64";
        /// <summary>
        /// User-facing validation messages; ValidateFlow carries a {0} placeholder for the loan
        /// number and must be passed through string.Format.
        /// </summary>
        public const string ValidateBorrowerPair = "Borrower Pair Id doesn't match with Borrower Pair";
        public const string ValidateCDO = "Floify App configuration is missing. Please contact your Encompass Admin to fix it";
        public const string ValidateBPair = "Loan has No Borrower Pair";
        public const string ValidateFlow = "Loan#={0} doesn't have the Flow";
        public const string UpdateLoan = "Loan data updated to Floify";
        public const string NoMatchingLoanFlow = "no matching loan flows";
        public const string EncompassOrFloifyDataSync = "Encompass/ Floify Data Sync";
        public const string Encompass1003DataSync = "1003 Encompass - Floify Data Discrepancy";
        /// <summary>
        /// ErrorMessage takes one format argument; DynamicControlError and FormLoadError take two,
        /// the message first and the trace text second, in the order their labels show.
        /// </summary>
        public const string ErrorMessage = "Error Message = {0}";
        public const string EmailInValidAlert = "Email is invalid and cannot be Sync to Floify. Please update the valid Email in Encompass";
        public const string EmailRequiredAlert = "Email is required and cannot be synced to Floify. Please update the valid email in Encompass.";
        public const string ErrorPageLoadSyncUp = "An error occurred while loading the plugin. Please contact your System Administrator.";
        public const string DynamicControlError = "Error occurred in GenerateDynamicControl. Error Msg = {0}; Error STrace = {1}";
        public const string FormLoadError = "Error occurred in Form1_Load.Error Message : {0}; Error StackRace : {1}";
        /// <summary>
        /// Log category text followed by the two level strings, upper-case ERROR and INFO.
        /// </summary>
        public const string LogFloifySyncUp = "Encompass/FloifyDataSync";
        public const string LogError = "ERROR";
        public const string LogInfo = "INFO";
        /// <summary>
        /// Progress texts; FetchPairInfo, UpdatingFlow and Download1003 need one format argument
        /// each, the others are used as they are.
        /// </summary>
        public const string FetchFlow = "Fetching floify loan flows";
        public const string FetchPairInfo = "Fetching floify borrower pair information for flow Id: {0}";
        public const string UpdatingFlow = "Updating floify flow information for Borrower Pair: {0}";
        public const string UpdateVols = "Updating Vols ReoId";
        public const string RetriveLoan = "Retriving loan information from encompass";
        public const string RetriveAuthToken = "Retriving Authentication token of encompass";
        public const string RetriveLoanFlow = "Retriving floify loan fows information";
        public const string Download1003 = "Downloading 1003 of a loan flow: {0}";
        /// <summary>
        /// Names for the tab control, the loan tab page, the loader picture box and its caption
        /// label.
        /// </summary>
        public const string TabControl = "tabControl";
        public const string LoanTabPage = "loanTabPage";
        public const string PictureBoxLoader = "pictureBoxLoader";
        public const string LblLoaderCaption = "lblLoaderCaption";
        /// <summary>
        /// A bare file name with no directory; EncompassServiceConfig.LogFilePath is a separate
        /// setting.
        /// </summary>
        public const string EncompassLog = "Encompass.log";
        /// <summary>
        /// Six numbered names per kind follow for buttons and group boxes; a pair index from 1 to 6
        /// picks one, and this class has no name for a seventh.
        /// </summary>
        public const string btnControlPair1 = "btnControlPair1";
        public const string btnControlPair2 = "btnControlPair2";
        public const string btnControlPair3 = "btnControlPair3";
        public const string btnControlPair4 = "btnControlPair4";
        public const string btnControlPair5 = "btnControlPair5";
        public const string btnControlPair6 = "btnControlPair6";
        public const string groupBoxBP1 = "groupBoxBP1";
        public const string groupBoxBP2 = "groupBoxBP2";
        public const string groupBoxBP3 = "groupBoxBP3";
        public const string groupBoxBP4 = "groupBoxBP4";
        public const string groupBoxBP5 = "groupBoxBP5";
        public const string groupBoxBP6 = "groupBoxBP6";
        public const string groupBoxCBP1 = "groupBoxCBP1";
        public const string groupBoxCBP2 = "groupBoxCBP2";
        public const string groupBoxCBP3 = "groupBoxCBP3";
        public const string groupBoxCBP4 = "groupBoxCBP4";
        public const string groupBoxCBP5 = "groupBoxCBP5";
        public const string groupBoxCBP6 = "groupBoxCBP6";
        /// <summary>
        /// Address control names with no BP or CBP ending; the constant names start lower-case, but
        /// the values start with Lbl or Txt like the names above.
        /// </summary>
        public const string lblStreetAddress = "LblStreetAddress";
        public const string lblUnitType = "LblUnitType";
        public const string lblUnit = "LblUnit";
        public const string lblCity = "LblCity";
        public const string lblState = "LblState";
        public const string txtEncStreetAddress = "TxtEncStreetAddress";
        public const string txtEncUnitType = "TxtEncUnitType";
        public const string txtEncUnit = "TxtEncUnit";
        public const string txtEncCity = "TxtEncCity";
        public const string txtEncState = "TxtEncState";
        public const string txtFloStreetAddress = "TxtFloStreetAddress";
        public const string txtFloUnitType = "TxtFloUnitType";
        public const string txtFloUnit = "TxtFloUnit";
        public const string txtFloCity = "TxtFloCity";
        public const string txtFloState = "TxtFloState";
        /// <summary>
        /// Names for the status labels (data in sync, no flow, no match, no 1003 file) and the loan
        /// header label.
        /// </summary>
        public const string lblDataSync = "LblDataSync";
        public const string lblNoFlow = "LblNoFlow";
        public const string lblNoBMatchFlow = "LblNoBMatch";
        public const string lblNo1003File = "LblNo1003File";
        public const string lblLoanHeaderMsg = "LblLoanHeaderMsg";
        /// <summary>
        /// Header label and full-name label names for pairs 1 to 6.
        /// </summary>
        public const string lblPair1HeaderMsg = "LblPair1HeaderMsg";
        public const string lblPair2HeaderMsg = "LblPair2HeaderMsg";
        public const string lblPair3HeaderMsg = "LblPair3HeaderMsg";
        public const string lblPair4HeaderMsg = "LblPair4HeaderMsg";
        public const string lblPair5HeaderMsg = "LblPair5HeaderMsg";
        public const string lblPair6HeaderMsg = "LblPair6HeaderMsg";
        public const string lblPair1FullName = "LblPair1FullName";
        public const string lblPair2FullName = "LblPair2FullName";
        public const string lblPair3FullName = "LblPair3FullName";
        public const string lblPair4FullName = "LblPair4FullName";
        public const string lblPair5FullName = "LblPair5FullName";
        public const string lblPair6FullName = "LblPair6FullName";
        /// <summary>
        /// LblCtrl's value is lower-case "lbl", which differs from the "Lbl" start of the label
        /// names above; TxtEncCtrl, TxtFloCtrl and ChkCtrl are likewise lower-case.
        /// </summary>
        public const string imgValidate = "imgValidate";
        public const string chkLoan = "chkLoan";
        public const string LblCtrl = "lbl";
        public const string TxtEncCtrl = "txtEnc";
        public const string TxtFloCtrl = "txtFlo";
        public const string ChkCtrl = "chk";
        /// <summary>
        /// Update button name and its caption.
        /// </summary>
        public const string btnUpdate = "BtnUpdate";
        public const string btnUpdateText = "Update Encompass";
        /// <summary>
        /// Key-style values, mostly camel case; EmplymentEndDate holds "endDate" and
        /// OtherIncomeCoBorrower holds "CoBorrower".
        /// </summary>
        public const string OtherLoans = "otherLoans";
        public const string GiftsAndGrants = "giftsAndGrants";
        public const string AlternateNames = "alternateNames";
        public const string EmplymentEndDate = "endDate";
        public const string OtherIncomeCoBorrower = "CoBorrower";
        public const string CoBorrowerAlternateNAmes = "coBorrowerAlternateNames";
        public const string BorrowerEmploymentInfo = "borrowerEmploymentInfo";
        public const string CoBorrowerEmploymentInfo = "coBorrowerEmploymentInfo";
        public const string BorrowerOtherIncome = "borrowerOtherIncome";
        public const string coBorrowersOtherIncome = "coBorrowersOtherIncome";
        public const string BorrowerSelfEmployed = "Borrwer Self Employed";
        public const string CoBorrowerSelfEmployed = "Co-Borrwer Self Employed";
        public const string BorrowerORCoBorrower = "Borr/Co-Borr";
        /// <summary>
        /// Borrower and co-borrower twins; the borrower military-entitlement value starts
        /// lower-case while its co-borrower twin starts upper-case.
        /// </summary>
        public const string BorrowerEmpMilitaryEntitlements = "borrowerEmpMilitaryEntitlements";
        public const string CoborrowerEmpMilitaryEntitlements = "CoborrowerEmpMilitaryEntitlements";
        public const string BorrowerFaceToFaceInterview = "BorrowerFaceToFaceInterview";
        public const string CoBorrowerFaceToFaceInterview = "CoBorrowerFaceToFaceInterview";
        public const string BorrowerApplicationTakenInPerson = "BorrowerApplicationTakenInPerson";
        public const string CoBorrowerApplicationTakenInPerson = "CoBorrowerApplicationTakenInPerson";
        /// <summary>
        /// Asset, liability and real-estate keys; some values differ from their names, such as
        /// Assests holding "AssetsInfo".
        /// </summary>
        public const string Assests = "AssetsInfo";
        public const string OtherAssets = "OtherAssetsInfo";
        public const string Liabilities = "LiabilitiesInfo";
        public const string OtherLiabilities = "OtherLiabilitiesInfo";
        public const string RealEstate = "realEstate";
        public const string RealEstateInfo = "RealEstateInfo";
        public const string PropertyLoans = "propertyLoans";
        /// <summary>
        /// balance and monthlyPayment match the property names of the Liabilities type in DTO
        /// letter for letter.
        /// </summary>
        public const string MortgageLoan = "MortgageLoan";
        public const string CreditorName = "creditorName";
        public const string Balance = "balance";
        public const string MonthlyPayment = "monthlyPayment";
        public const string ReoProperty = "ReoProperty";
        /// <summary>
        /// Section headings; the borrower texts put a space after the section number ("1b.
        /// Current") while the co-borrower texts put it after the slash ("1b.Current/ Self"), so
        /// exact matching must use these values as they are.
        /// </summary>
        public const string BorrowerCurrentEmploymentAndIncome = "1b. Current/Self Employment and Income - Borrower";
        public const string BorrowerAdditionalEmploymentAndIncome = "1c. Additional/Self Employment and Income - Borrower";
        public const string BorrowerPreviousEmploymentAndIncome = "1b. Previous Employment and Income - Borrower";
        public const string CoBorrowerCurrentEmploymentAndIncome = "1b.Current/ Self Employment and Income - CoBorrower";
        public const string CoBorrowerAdditionalEmploymentAndIncome = "1c.Additional/ Self Employment and Income - CoBorrower";
        public const string CoBorrowerPreviousEmploymentAndIncome = "1b.Previous Employment and Income - CoBorrower";
        /// <summary>
        /// Button and panel names: one for the loan view plus six numbered pair entries of each.
        /// </summary>
        public const string btnLoan = "btnLoan";
        public const string btnBPair1 = "btnBPair1";
        public const string btnBPair2 = "btnBPair2";
        public const string btnBPair3 = "btnBPair3";
        public const string btnBPair4 = "btnBPair4";
        public const string btnBPair5 = "btnBPair5";
        public const string btnBPair6 = "btnBPair6";
        public const string pnlLoan = "pnlLoan";
        public const string pnlBPair1 = "pnlBPair1";
        public const string pnlBPair2 = "pnlBPair2";
        public const string pnlBPair3 = "pnlBPair3";
        public const string pnlBPair4 = "pnlBPair4";
        public const string pnlBPair5 = "pnlBPair5";
        public const string pnlBPair6 = "pnlBPair6";
        /// <summary>
        /// Tab captions; Pair1 to Pair6 equal the Pair prefix plus the digit.
        /// </summary>
        public const string loanTab = "Loan and Property Information";
        public const string Pair1 = "Pair 1";
        public const string Pair2 = "Pair 2";
        public const string Pair3 = "Pair 3";
        public const string Pair4 = "Pair 4";
        public const string Pair5 = "Pair 5";
        public const string Pair6 = "Pair 6";
        /// <summary>
        /// User messages; No1003File takes the loan number as {0}.
        /// </summary>
        public const string DataSync = "No Data Discrepancy found. Data is in Sync!";
        public const string No1003File = "Download failed. Loan#={0} does not exist.";
        public const string Headermsg = "Select the Encompass data you'd like to update to match Floify.";
        public const string ValidateMappingFile = "Mapping configuration is missing. Please contact your Encompass Admin to fix it";
        /// <summary>
        /// Entry names for the two JSON configurations; FloifyConfigUserLevelCDO further down lacks
        /// the .json ending.
        /// </summary>
        public const string FloifyConfigCDO = "Melnetia.Floify.json";
        public const string Mapping1003CDO = "Melnetia.Mapping.json";
        /// <summary>
        /// Check-all caption, then loan-purpose captions and camel-case refinance keys;
        /// NoCashOutRefinance has no hyphen between "No" and "Cash".
        /// </summary>
        public const string CheckAll = "Select All";
        public const string CashOutRefinance = "Cash-Out Refinance";
        public const string NoCashOutRefinance = "NoCash-Out Refinance";
        public const string Refinance = "refinance";
        public const string LowerInterest = "lowerInterest";
        public const string CashOut = "cashOut";
        public const string Limited = "limited";
        public const string Consolidate = "consolidate";
        /// <summary>
        /// Error messages for users; only ErrorUpdatetoEncompass takes an argument, the error text
        /// as {0}.
        /// </summary>
        public const string ErrorPageLoad = "An error occurred while loading the form. Please contact your System Administrator.";
        public const string ErrorFetchFlow = "An error occurred while retrieving flow from Floify system. Please contact your System Administrator.";
        public const string ErrorDownload1003 = "An error occurred while downloading 1003. Please contact your System Administrator.";
        public const string ErrorCheckAll = "An error occurred while selecting all checkbox. Please contact your System Administrator.";
        public const string ErrorSelectCheckbox = "An error occurred while selecting the checkbox. Please contact your System Administrator.";
        public const string ErrorUpdatetoEncompass = "An error occurred while updating the data. Error Message={0}; Please contact your System Administrator.";
        public const string ErrorBorrowerpairId = "An error occurred while fetcing the Borrower PairId. Please contact your System Administrator.";
        public const string ErrorVolApiResponse = "Unable to link REO Mortgage in VOL, please contact System Administrator.";
        /// <summary>
        /// Formatter keys whose values repeat their names, except SetSSNFormat, whose value is
        /// "SSNFormat".
        /// </summary>
        public const string NonDecimalStringFormat = "NonDecimalStringFormat";
        public const string DependentAge = "DependentAge";
        public const string DependentAgeCount = "DependentAgeCount";
        public const string LessThan25Percent = "LessThan25Percent";
        public const string GreaterThanOrEqualTo25Percent = "GreaterThanOrEqualTo25Percent";
        public const string SetBorrowerBusinessOwnerOrSelfEmployed = "SetBorrowerBusinessOwnerOrSelfEmployed";
        public const string SetCoBorrowerBusinessOwnerOrSelfEmployed = "SetCoBorrowerBusinessOwnerOrSelfEmployed";
        public const string SetLoanPurposeStringFormat = "SetLoanPurposeStringFormat";
        public const string SetDateFormat = "SetDateFormat";
        public const string SetFullDateFormat = "SetFullDateFormat";
        public const string SetContactNoFormat = "SetContactNoFormat";
        public const string SetSSNFormat = "SSNFormat";
        public const string SetYesOrNoLookup = "SetYesOrNoLookup";
        public const string SetBankrupcyType = "SetBankrupcyType";
        /// <summary>
        /// Form field names; grant_type and scope are standard OAuth 2.0 token request parameters,
        /// and EncompassServiceConfig has properties InstanceId, Scope and GrantType named after
        /// the same three.
        /// </summary>
        public const string InstanceId = "instance_id";
        public const string Scope = "scope";
        public const string GrantType = "grant_type";
        /// <summary>
        /// User-level configuration name, without the .json ending of the two names above.
        /// </summary>
        public const string FloifyConfigUserLevelCDO = "Melnetia.FloifyConfig";
        /// <summary>
        /// Branch messages; BranchSelection is an explanatory note, not an error.
        /// </summary>
        public const string ValidateBranchInfo = "Floify Branch configuration is missing. Please contact your Encompass Admin to fix it";
        public const string ValidateBranchSelection = "Please choose the valid company name";
        public const string BranchSelection = "If any feature is modified when the loan is active, it will be synchronized and updated with the loan associated with the chosen company";
    }
}
