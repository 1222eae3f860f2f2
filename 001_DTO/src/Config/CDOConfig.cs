/*
 * Defines the configuration and response shapes. CDOConfig bundles two service settings objects,
 * branch entries, a nullable feature number and persona and milestone opt-in values.
 * DataDiscrepancy lists tab mappings, each holding Fields that describe one compared field, nest
 * further fields through SubFields and carry Options pairing a FloifyValue with an EncompassValue
 * and EncompassText. FlowResponse, FlowInfoResponse, Download1003Response, LoanInfo and
 * PropertyAddress hold response data. Error and ErrorResponse wrap a numeric code and a message.
 */
using System.Collections.Generic;

namespace Config
{
    public class DataDiscrepancy
    {
        public List<EncompassFloifyMapping> EncompassFloifyMapping { get; set; }
    }
    public class Download1003Response
    {
        public LoanInfo loanInfo { get; set; }
    }
    public class EncompassFloifyMapping
    {
        public string TabName { get; set; }
        /// <summary>
        /// A plain int, so a mapping entry without it reads as 0 and can't be told apart from an
        /// explicit 0.
        /// </summary>
        public int TabPosition { get; set; }
        public List<Fields> Fields { get; set; }
    }

    public class Error
    {
        public int Code { get; set; }
        public string Message { get; set; }
    }

    public class ErrorResponse
    {
        public Error Error { get; set; }
    }

    public class Fields
    {
        public string FieldId { get; set; }
        public string CtrlId { get; set; }
        public string Title { get; set; }
        public string FloifyJsonPath { get; set; }
        public string Header { get; set; }
        /// <summary>
        /// Same type as its parent, so fields nest to any depth; null when absent.
        /// </summary>
        public List<Fields> SubFields { get; set; }
        public List<Options> Options { get; set; }
        public string UpdateFieldValue { get; set; }
        public List<DTO.MilitaryEntitlementsOptions> MilitaryEntitlementsOptions { get; set; }
        public bool TitleWrapping { get; set; }
        public bool DeclarationField { get; set; }
    }

    public class FloifyServiceConfig
    {
        public string FloifyAPIServer { get; set; }
        public string Authorization { get; set; }
        public string XAPIKEY { get; set; }
        public string RetrieveLoanFlows { get; set; }
        public string RetrieveLoanMetaData { get; set; }
        public string UpdateFlowMetaData { get; set; }
        public string Download1003 { get; set; }
        public string RetriveBorrowerPair { get; set; }
    }

    public class CDOConfig
    {
        public FloifyServiceConfig FloifyServiceConfig { get; set; }
        public DTO.EncompassServiceConfig EncompassServiceConfig { get; set; }
        public List<DTO.BranchConfig> BranchConfig { get; set; }
        /// <summary>
        /// Nullable, so a missing feature differs from any number; AppData.Feature.SyncUp has the
        /// value 3.
        /// </summary>
        public int? FloifyFeature { get; set; }

        /// <summary>
        /// Lists stay null when the configuration omits them.
        /// </summary>
        public List<string> OptedInIDPersonas { get; set; }
        public List<string> OptedInICDPersonas { get; set; }
        public string OptedInIDMilestone { get; set; }
        public string OptedInICDMilestone { get; set; }
    }

    public class FlowResponse
    {
        public string Id { get; set; }
        public string LosLoanFileNumber { get; set; }
        public string LosLoanFileBorrowerId { get; set; }
    }

    public class FlowInfoResponse
    {
        public string loanId { get; set; }
        public string firstName { get; set; }
        public string middleName { get; set; }
        public string lastName { get; set; }
        public string phone { get; set; }
        public string mail { get; set; }
        /// <summary>
        /// A string, not a bool, so it must be compared as text.
        /// </summary>
        public string hasCoborrower { get; set; }
        public string coFirstName { get; set; }
        public string coMiddleName { get; set; }
        public string coLastName { get; set; }
        public string coPhone { get; set; }
        public string coMail { get; set; }
    }
    public class LoanInfo
    {
        public PropertyAddress propertyAddress { get; set; }
        /// <summary>
        /// Nullable, so a missing unit count stays null instead of 0.
        /// </summary>
        public int? numberOfUnits { get; set; }
    }

    public class Options
    {
        public string FloifyValue { get; set; }
        public string EncompassValue { get; set; }
        public string EncompassText { get; set; }
    }

    public class PropertyAddress
    {
        public string street { get; set; }
        public string unit { get; set; }
        public string city { get; set; }
        public string stateOrProvince { get; set; }
        public string postalCode { get; set; }
        public string county { get; set; }
    }
}
