/*
 * Collects the plugin's shared strings in one static class. These are names of form controls for
 * the borrower and co-borrower comparison panels, captions and user messages, format strings with
 * a {0} slot, key names, token request parameter names, status values and log labels. Every member
 * is a public const string, so callers read them as Constants.Name with no instance and no setup
 * order. A value that names a control or a key must keep the exact text it is matched against,
 * case included.
 */
using System.Linq;

namespace Common
{
    /// <summary>
    /// Each value is const, so it is compiled into every assembly that uses it. Changing one here
    /// reaches other assemblies only once they are rebuilt.
    /// </summary>
    public static class Constants
    {
        public const string Hyperlink = "Hyperlink";
        public const string VerticalRule = "VerticalRule";
        /// <summary>
        /// The trailing space lets a pair number be appended: "Pair " + 3 gives "Pair 3", the same
        /// text as Pair3 below.
        /// </summary>
        public const string Pair = "Pair ";
        /// <summary>
        /// Group box names end in BP for the borrower group and CBP for the co-borrower group. The
        /// same suffixes mark every label and text box name from LblEncDataBP to
        /// LblEmailValidateCBP.
        /// </summary>
        public const string GroupBoxBP = "GroupBoxBP";
        public const string GroupBoxCBP = "GroupBoxCBP";
        /// <summary>
        /// These are captions. CoBorrower's value carries a hyphen, unlike OtherIncomeCoBorrower
        /// further down, which holds "CoBorrower" without one.
        /// </summary>
        public const string Borrower = "Borrower";
        public const string CoBorrower = "Co-Borrower";
        /// <summary>
        /// Headings for the two data columns. The Enc and Flo parts of later control names line up
        /// with these two sides.
        /// </summary>
        public const string EncompassData = "Encompass Data";
        public const string FloifyData = "Floify Data";
        /// <summary>
        /// Field captions. MiddleName holds just "Middle", while the first and last name captions
        /// include the word Name.
        /// </summary>
        public const string FirstName = "First Name";
        public const string MiddleName = "Middle";
        public const string LastName = "Last Name";
        public const string Phone = "Phone";
        public const string Email = "Email";
        /// <summary>
        /// Borrower control names are built as Lbl or Txt, then Enc or Flo for the column, then the
        /// field (FName, MName, LName, Phone, Email), then BP. For example, the middle name box on
        /// the Flo side is TxtFloMNameBP.
        /// </summary>
        public const string LblEncDataBP = "LblEncDataBP";
        public const string LblFloDataBP = "LblFloDataBP";
        public const string LblFNameBP = "LblFNameBP";
        public const string LblMNameBP = "LblMNameBP";
        public const string LblLNameBP = "LblLNameBP";
        public const string LblPhoneBP = "LblPhoneBP";
        public const string LblEmailBP = "LblEmailBP";
        /// <summary>
        /// Each Validate label name sits alongside one field's caption label with Validate
        /// inserted. For example, LblFNameValidateBP goes with LblFNameBP.
        /// </summary>
        public const string LblFNameValidateBP = "LblFNameValidateBP";
        public const string LblMNameValidateBP = "LblMNameValidateBP";
        public const string LblLNameValidateBP = "LblLNameValidateBP";
        public const string LblPhoneValidateBP = "LblPhoneValidateBP";
        public const string LblEmailValidateBP = "LblEmailValidateBP";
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
        /// Co-borrower names repeat the borrower set with CBP in place of BP. Replacing the BP
        /// suffix of "LblFNameBP" with CBP gives "LblFNameCBP", exactly the value here.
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
        /// This value is the one-character text "!", not a control name like its neighbours.
        /// </summary>
        public const string LblValidate = "!";
        /// <summary>
        /// Plain user messages, shown as written.
        /// </summary>
        public const string ValidateBorrowerPair = "Borrower Pair Id doesn't match with Borrower Pair";
        public const string ValidateCDO = "Floify App configuration is missing. Please contact your Encompass Admin to fix it";
        public const string ValidateBPair = "Loan has No Borrower Pair";
        /// <summary>
        /// The {0} slot takes the loan number: string.Format(ValidateFlow, "1001") yields
        /// "Loan#=1001 doesn't have the Flow".
        /// </summary>
        public const string ValidateFlow = "Loan#={0} doesn't have the Flow";
        public const string UpdateLoan = "Loan data updated to Floify";
        /// <summary>
        /// The invalid and required email alerts differ only in their opening words. This keeps
        /// separate text for a malformed address and an empty one.
        /// </summary>
        public const string EmailInValidAlert = "Email is invalid and cannot be Sync to Floify. Please update the valid Email in Encompass";
        public const string EmailRequiredAlert = "Email is required and cannot be Sync to Floify. Please update the valid Email in Encompass";
        /// <summary>
        /// Address control names have no BP or CBP suffix, unlike the name and contact controls
        /// above. Their constant names start lower-case, but the values start with a capital.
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
        /// Label names for status lines: data in sync, no flow, no borrower match and no file, then
        /// one header label per pair.
        /// </summary>
        public const string lblDataSync = "LblDataSync";
        public const string lblNoFlow = "LblNoFlow";
        public const string lblNoBMatchFlow = "LblNoBMatch";
        public const string lblNo1003File = "LblNo1003File";
        public const string lblLoanHeaderMsg = "LblLoanHeaderMsg";
        /// <summary>
        /// Header labels exist for pairs 1 to 6 only, as do the matching buttons, panels and
        /// captions below. A seventh pair would need new constants in each of those groups.
        /// </summary>
        public const string lblPair1HeaderMsg = "LblPair1HeaderMsg";
        public const string lblPair2HeaderMsg = "LblPair2HeaderMsg";
        public const string lblPair3HeaderMsg = "LblPair3HeaderMsg";
        public const string lblPair4HeaderMsg = "LblPair4HeaderMsg";
        public const string lblPair5HeaderMsg = "LblPair5HeaderMsg";
        public const string lblPair6HeaderMsg = "LblPair6HeaderMsg";
        /// <summary>
        /// Names for a validation image and a loan-level check box.
        /// </summary>
        public const string imgValidate = "imgValidate";
        public const string chkLoan = "chkLoan";
        /// <summary>
        /// These prefixes are all lower-case. A comparison against full names such as
        /// "TxtEncFNameBP" matches only when it ignores case.
        /// </summary>
        public const string LblCtrl = "lbl";
        public const string TxtEncCtrl = "txtEnc";
        public const string TxtFloCtrl = "txtFlo";
        public const string ChkCtrl = "chk";
        /// <summary>
        /// btnUpdate is the button's control name and btnUpdateText is its caption.
        /// </summary>
        public const string btnUpdate = "BtnUpdate";
        public const string btnUpdateText = "Update Encompass";
        /// <summary>
        /// Key names in lower camel case. The value, not the constant's name, is what any lookup
        /// compares; for example, EmplymentEndDate holds "endDate".
        /// </summary>
        public const string OtherLoans = "otherLoans";
        public const string GiftsAndGrants = "giftsAndGrants";
        public const string AlternateNames = "alternateNames";
        public const string EmplymentEndDate = "endDate";
        public const string OtherIncomeCoBorrower = "CoBorrower";
        public const string CoBorrowerAlternateNAmes = "coBorrowerAlternateNames";
        /// <summary>
        /// Employment and other-income keys come in borrower and co-borrower forms. The co-borrower
        /// other-income key is plural, "coBorrowersOtherIncome".
        /// </summary>
        public const string BorrowerEmploymentInfo = "borrowerEmploymentInfo";
        public const string CoBorrowerEmploymentInfo = "coBorrowerEmploymentInfo";
        public const string BorrowerOtherIncome = "borrowerOtherIncome";
        public const string coBorrowersOtherIncome = "coBorrowersOtherIncome";
        public const string BorrowerSelfEmployed = "Borrwer Self Employed";
        public const string CoBorrowerSelfEmployed = "Co-Borrwer Self Employed";
        public const string BorrowerORCoBorrower = "Borr/Co-Borr";
        /// <summary>
        /// These keys are PascalCase apart from borrowerEmpMilitaryEntitlements, so each must be
        /// copied with its own casing.
        /// </summary>
        public const string BorrowerEmpMilitaryEntitlements = "borrowerEmpMilitaryEntitlements";
        public const string CoborrowerEmpMilitaryEntitlements = "CoborrowerEmpMilitaryEntitlements";
        public const string BorrowerFaceToFaceInterview = "BorrowerFaceToFaceInterview";
        public const string CoBorrowerFaceToFaceInterview = "CoBorrowerFaceToFaceInterview";
        public const string BorrowerApplicationTakenInPerson = "BorrowerApplicationTakenInPerson";
        public const string CoBorrowerApplicationTakenInPerson = "CoBorrowerApplicationTakenInPerson";
        /// <summary>
        /// The asset and liability keys end in Info and start with a capital, while realEstate and
        /// propertyLoans are camel case. The constant Assests holds "AssetsInfo".
        /// </summary>
        public const string Assests = "AssetsInfo";
        public const string OtherAssets = "OtherAssetsInfo";
        public const string Liabilities = "LiabilitiesInfo";
        public const string OtherLiabilities = "OtherLiabilitiesInfo";
        public const string RealEstate = "realEstate";
        public const string RealEstateInfo = "RealEstateInfo";
        public const string PropertyLoans = "propertyLoans";
        public const string MortgageLoan = "MortgageLoan";
        /// <summary>
        /// Keys for a loan's creditor name, balance and monthly payment, in lower camel case.
        /// </summary>
        public const string CreditorName = "creditorName";
        public const string Balance = "balance";
        public const string MonthlyPayment = "monthlyPayment";
        public const string ReoProperty = "ReoProperty";
        /// <summary>
        /// Section titles keep their exact spacing. Borrower titles read "1b. Current/Self", while
        /// co-borrower ones read "1b.Current/ Self", with the space moved after the slash. Matching
        /// text must copy each as written.
        /// </summary>
        public const string BorrowerCurrentEmploymentAndIncome = "1b. Current/Self Employment and Income - Borrower";
        public const string BorrowerAdditionalEmploymentAndIncome = "1c. Additional/Self Employment and Income - Borrower";
        public const string BorrowerPreviousEmploymentAndIncome = "1b. Previous Employment and Income - Borrower";
        public const string CoBorrowerCurrentEmploymentAndIncome = "1b.Current/ Self Employment and Income - CoBorrower";
        public const string CoBorrowerAdditionalEmploymentAndIncome = "1c.Additional/ Self Employment and Income - CoBorrower";
        public const string CoBorrowerPreviousEmploymentAndIncome = "1b.Previous Employment and Income - CoBorrower";
        /// <summary>
        /// Button and panel names share suffixes: btnLoan goes with pnlLoan, and btnBPair1 to
        /// btnBPair6 go with pnlBPair1 to pnlBPair6.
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
        /// Tab captions: one for the loan tab, then "Pair 1" to "Pair 6".
        /// </summary>
        public const string loanTab = "Loan and Property Information";
        public const string Pair1 = "Pair 1";
        public const string Pair2 = "Pair 2";
        public const string Pair3 = "Pair 3";
        public const string Pair4 = "Pair 4";
        public const string Pair5 = "Pair 5";
        public const string Pair6 = "Pair 6";
        /// <summary>
        /// DataSync and Headermsg are whole sentences. No1003File keeps a {0} slot for the loan
        /// number, as ValidateFlow does.
        /// </summary>
        public const string DataSync = "No Data Discrepancy found. Data is in Sync!";
        public const string No1003File = "Download failed. Loan#={0} does not exist.";
        public const string Headermsg = "Select the Encompass data you'd like to update to match Floify.";
        /// <summary>
        /// Shown when the mapping configuration cannot be found, alongside ValidateCDO above.
        /// </summary>
        public const string ValidateMappingFile = "Mapping configuration is missing. Please contact your Encompass Admin to fix it";
        /// <summary>
        /// Names of stored configuration entries. The two general ones end in .json, while
        /// FloifyConfigUserLevelCDO below has no extension.
        /// </summary>
        public const string FloifyConfigCDO = "Melnetia.Floify.json";
        public const string Mapping1003CDO = "Melnetia.Mapping.json";
        public const string CheckAll = "Select All";
        /// <summary>
        /// Refinance captions contain hyphens and spaces. The lower camel-case keys that follow are
        /// separate values and never equal a caption.
        /// </summary>
        public const string CashOutRefinance = "Cash-Out Refinance";
        public const string NoCashOutRefinance = "NoCash-Out Refinance";
        public const string Refinance = "refinance";
        public const string LowerInterest = "lowerInterest";
        public const string CashOut = "cashOut";
        public const string Limited = "limited";
        public const string Consolidate = "consolidate";
        /// <summary>
        /// User-facing error texts. ErrorUpdatetoEncompass alone has a {0} slot, for the error
        /// message; formatting it with "timeout" gives "...Error Message=timeout; Please
        /// contact...".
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
        /// Names of formatting or lookup rules. Each holds its own constant name as its value,
        /// except SetSSNFormat, whose value is "SSNFormat".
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
        /// Lower-case names with underscores, as form fields in an OAuth 2.0 token request
        /// (grant_type, client_id, client_secret, username, password, scope), plus instance_id.
        /// </summary>
        public const string InstanceId = "instance_id";
        public const string Scope = "scope";
        public const string GrantType = "grant_type";
        public const string SmartClientUserName = "username";
        public const string SmartClientPassword = "password";
        public const string ClientId = "client_id";
        public const string ClientSecret = "client_secret";
        /// <summary>
        /// Names of controls for a tab control, a tab page and a flow layout panel;
        /// flowLayoutPanel1 keeps its numeric suffix.
        /// </summary>
        public const string TabControl = "tabControl";
        public const string LoanTabPage = "loanTabPage";
        public const string FlowLayoutPanel = "flowLayoutPanel1";
        /// <summary>
        /// The two button names each have a caption right after them.
        /// </summary>
        public const string btnFloifyEncompassDataSync = "btnFloifyEncompassDataSync";
        public const string btnFloifyKickInitialDisclosure = "btnFloifyKickInitialDisclosure";
        public const string EncompassOrFloifyDataSync = "Encompass/ Floify Data Sync";
        public const string KickOffInitialDisclosures = "Kick off Initial Disclosures";
        /// <summary>
        /// The loader's picture and caption control names, its font family and its waiting text.
        /// </summary>
        public const string PictureBoxLoader = "pictureBoxLoader";
        public const string LoaderFont = "Century Gothic";
        public const string LoaderCaption = "lblLoaderCaption";
        public const string WaitText = "Please Wait...";
        /// <summary>
        /// A form title followed by the names of controls used to reach forms.
        /// </summary>
        public const string BorrowerSummaryForm = "Borrower Summary - Origination";
        public const string ToolsFormsTabControl = "toolsFormsTabControl";
        public const string FormPage = "formPage";
        public const string AllFormBoxCtrl = "allFormBox";
        public const string ChkAlphaFormsCtrl = "chkAlphaForms";
        /// <summary>
        /// Confirmation prompts worded as yes/no questions.
        /// </summary>
        public const string SaveChangesAndProceed = "Do you want to save the changes to the current loan to proceed to send the initial disclosure?";
        public const string Encompass = "Encompass";
        public const string InitialDisclosureStarted = "Initial Disclosure Process Started for Borrower Pair";
        /// <summary>
        /// Step titles and result texts for the initial disclosure steps.
        /// </summary>
        public const string PlanCodeInfo = "Plan Code Info";
        public const string ApplyPlanCode = "Apply Plan Code Status";
        /// <summary>
        /// Status values differ in case: Success is "SUCCESS" and AuditInfoStatusSuccess is
        /// "Success". Under an ordinal comparison one cannot stand in for the other.
        /// </summary>
        public const string Success = "SUCCESS";
        public const string SuccessWithConflictStatus = "SUCCESS WITH CONFLICT";
        public const string SuccessMessageBox = "Successful";
        public const string GenerateLoanAuditId = "Generate Loan Aduit Id";
        public const string GetLoanAudit = "Get Loan Audit Status";
        public const string CreatedDocumentOrderId = "Created Document Order Id";
        public const string AuditInfoStatusWarning = "Warning";
        public const string AuditInfoStatusSuccess = "Success";
        /// <summary>
        /// Upper-case states, kept apart from the mixed-case Required and Fatal labels that follow.
        /// </summary>
        public const string Succeeded = "SUCCEEDED";
        public const string Failed = "FAILED";
        public const string Running = "RUNNING";
        public const string Required = "Required";
        public const string Fatal = "Fatal";
        public const string GetDocumentOrderStatus = "Get Document Order Status";
        public const string SentOpeningPackageId = "Sent Opening Package Id";
        public const string InitialDisclosureSentSuccessfulMsg = "Initial Disclosure sent successfully for Borrower Pair";
        /// <summary>
        /// Short labels and keys: a source name, "Other", the lower-case "loan", "LE" and the lock
        /// type "shared".
        /// </summary>
        public const string Floify = "Floify";
        public const string Other = "Other";
        public const string Loan = "loan";
        public const string LE = "LE";
        public const string SharedLockType = "shared";
        public const string ServiceProviderList = "ServiceProviderList";
        /// <summary>
        /// URN-style entity types. The borrower type is the loan type with ":borrower" appended.
        /// </summary>
        public const string EntityTypeLoan = "urn:elli:encompass:loan";
        public const string EntityTypeBorrower = "urn:elli:encompass:loan:borrower";
        public const string Opening = "Opening";
        /// <summary>
        /// ImportAll holds the lower-case word "all".
        /// </summary>
        public const string ImportAll = "all";
        public const string LoanData = "LoanData";
        public const string Attachment = "attachment";
        public const string FieldId = "Field Id";
        public const string Originator = "Originator";
        /// <summary>
        /// The JSON media type, for use as a content type value.
        /// </summary>
        public const string JsonFormat = "application/json";
        /// <summary>
        /// AddDocument and UpdateDocument each take one {0}. Given LE, the first reads "Adding LE
        /// Document ...".
        /// </summary>
        public const string AddDocument = "Adding {0} Document to eFolder, Please wait for few seconds";
        public const string DocumentsAdded = "Added documents into eFolder for Applicant";
        public const string UpdateDocument = "Updating {0} Document to eFolder, Please wait for few seconds";
        /// <summary>
        /// Progress and result messages for each stage of the initial disclosure run.
        /// </summary>
        public const string DisclosureTrackingLog = "Created Disclosure Tracking Log successfully created for Applicant";
        public const string InitialDisclosureProcessComplete = "Initial Disclosure process is completed for Applicant";
        public const string InitialDisclosureSent = "Initial Disclosure has been sent successfully";
        public const string AddDocumentsInEfolder = "Added Documents with attachment in eFolder";
        public const string GetLoanAuditWaitMessage = "Getting Loan Audit Information please wait for few seconds";
        public const string LoanAuditValidateMessage = "Please update these required fields and try again";
        public const string GetDocumentOrderStatusWaitMessage = "Getting Document Order Status Information please wait";
        /// <summary>
        /// {0} is a count of seconds: formatting with 30 gives "Please Wait for 30 secs to get the
        /// Delivery Status Information".
        /// </summary>
        public const string GetDeliveryStatusWaitMessage = "Please Wait for {0} secs to get the Delivery Status Information";
        /// <summary>
        /// Validation and failure messages for the initial disclosure; the closing set near the end
        /// mirrors them.
        /// </summary>
        public const string ValidatePlanCode = "Plan Code is required to send the Initial Disclosure";
        public const string InvalidPlanCode = "Plan Code is invalid to send the Initial Disclosure";
        public const string ValidateAccessToken = "AccessToken is Invalid. Please contact your Encompass Admin to fix it";
        public const string ValidateLoanInfo = "Invalid Loan Information. Please contact your Encompass Admin to fix it";
        public const string ValidateBPairInfo = "Invalid Borrower Pair Id. Please contact your Encompass Admin to fix it";
        public const string ErrorMsg = "Error occurred to send the Initial Disclosure";
        public const string InEligibleLoan = "Loan is ineligible to send the Initial Disclosure";
        public const string ValidateDisclosureCreate = "Error occurred to create the Initial Disclosure Log";
        /// <summary>
        /// A fixed user id and display name.
        /// </summary>
        public const string UserId = "sdkuser";
        public const string UserName = "SDK User";
        /// <summary>
        /// Disclosure + DisclosureExtension gives "Disclosures.pdf", because the extension keeps
        /// its leading dot.
        /// </summary>
        public const string Disclosure = "Disclosures";
        public const string DisclosureExtension = ".pdf";
        /// <summary>
        /// Kept as digit strings, not integers.
        /// </summary>
        public const string BorrowerEmail = "1240";
        public const string CoBorrowerEmail = "1268";
        /// <summary>
        /// Log level labels in upper case.
        /// </summary>
        public const string LogError = "ERROR";
        public const string LogInfo = "INFO";
        /// <summary>
        /// Log texts naming each step of building documents and attachments.
        /// </summary>
        public const string AssignAttachment = "Assigning Attachment to a document";
        public const string GetEFolderDocuments = "Getting Documents from the eFolder";
        public const string CreateAttachment = "Creating Attachment";
        public const string SetDisclosureReady = "Updating Disclosure Ready Field";
        public const string EFolderText = "Initiated Document creation with Attachment into eFolder";
        public const string EncompassAuthToken = "Getting Encompass Authentication token";
        /// <summary>
        /// The value "KickOffInitialDisclosures" has no spaces, unlike the caption
        /// KickOffInitialDisclosures above.
        /// </summary>
        public const string LogDisclosure = "KickOffInitialDisclosures";
        public const string IDConfirmText = "Do you want to proceed to send the Initial Disclosure?";
        public const string FloifyConfigUserLevelCDO = "Melnetia.FloifyConfig";
        /// <summary>
        /// The closing disclosure strings repeat the initial disclosure set above, with CD or ICD
        /// in their constant names.
        /// </summary>
        public const string ICDProcessStarted = "Initial Closing Disclosure Process Started for Borrower Pair";
        public const string Closing = "closing";
        public const string btnFloifyKickICD = "btnFloifyKickOffICD";
        public const string KickOffInitialClosingDisclosures = "Kick off ICD";
        public const string CDDisclosureProcessComplete = "Clsoing Disclosure process is completed for Applicant";
        public const string CDDisclosureSent = "Clsoing Disclosure has been sent successfully";
        public const string ValidatePlanCodeCD = "Plan Code is required to send the Clsoing Disclosure";
        public const string InvalidPlanCodeCD = "Plan Code is invalid to send the Clsoing Disclosure";
        public const string ErrorMsgCD = "Error occurred to send the Clsoing Disclosure";
        public const string InEligibleLoanCD = "Loan is ineligible to send the Clsoing Disclosure";
        public const string ValidateClosingDisclosureCreate = "Error occurred to create the Clsoing Disclosure Log";
        public const string SaveChangesAndProceedCD = "Do you want to save the changes to the current loan to proceed to send the Closing Disclosure?";
        public const string ICDConfirmText = "Do you want to proceed to send the Closing Disclosure?";
    }
}
