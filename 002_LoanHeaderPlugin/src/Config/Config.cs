/*
 * Settings and result types shared by the service layer. CDOConfig gathers the two server
 * configurations, and HttpService reads server addresses, credentials and token-request fields
 * from them each time it builds a client. ApiResponse<T> is what every HttpService call returns.
 * On success it carries Success with deserialized Data, or FileResult and ContentType for
 * attachment downloads. On failure it carries an Error wrapping a status code and a message.
 */
using LoanHeaderPlugin.DTO;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Net.Http.Headers;

namespace Config
{
    /// <summary>
    /// EncompassAPIServer is the base address for both the token request and the token-authorized
    /// calls; the other string members hold endpoint settings.
    /// </summary>
    public class EncompassServiceConfig
    {
        public string EncompassAPIServer { get; set; }
        public string UserName { get; set; }
        /// <summary>
        /// Joined with UserName as UserName:UserPassword, then Base64-encoded into the Basic header
        /// of the token request.
        /// </summary>
        public string UserPassword { get; set; }
        /// <summary>
        /// InstanceId, Scope and GrantType are posted as the instance_id, scope and grant_type form
        /// fields of the token request.
        /// </summary>
        public string InstanceId { get; set; }
        public string Scope { get; set; }
        public string GrantType { get; set; }
        public string AuthToken { get; set; }
        public string RetriveLoan { get; set; }
        public string UpdateVOLs { get; set; }
        public string GetPlanCode { get; set; }
        public string ApplyPlanCode { get; set; }
        public string GenerateLoanAudit { get; set; }
        public string GetLoanAudit { get; set; }
        public string CreateDocumentOrder { get; set; }
        public string GetDocumentOrderStatus { get; set; }

        public string LockLoan { get; set; }

        public string UnLockLoan { get; set; }

        public string RetrieveLockLoan { get; set; }

        public string RetriveDocuments { get; set; }

        public string CreateDocument { get; set; }

        public string GetAttachmentURLToUpload { get; set; }

        public string AssignAttachment { get; set; }

        public string CreateDisclosureTrackingLog { get; set; }
        public string UpdateDisclosureReadyField { get; set; }

        public int DelayMilliSeconds { get; set; }

        public string LogFilePath { get; set; }

        public bool CoBorrower { get; set; }


        //Closing Documents
        public string GetClosingPlanCode { get; set; }
        public string GenerateClosingLoanAudit { get; set; }
        public string GetClosingLoanAudit { get; set; }
        public string CreateClosingDocumentOrder { get; set; }
        public string GetClosingDocumentOrderStatus { get; set; }



    }
    public class FloifyServiceConfig
    {
        public string FloifyAPIServer { get; set; }
        /// <summary>
        /// Authorization and XAPIKEY are added verbatim as the Authorization and X-API-KEY headers
        /// of every client built by the default branch of GetHttpClient.
        /// </summary>
        public string Authorization { get; set; }
        public string XAPIKEY { get; set; }
        public string RetrieveLoanFlows { get; set; }
        public string RetrieveLoanMetaData { get; set; }
        public string UpdateFlowMetaData { get; set; }

        public string Download1003 { get; set; }
        public string RetriveBorrowerPair { get; set; }
    }

    /// <summary>
    /// Success is true only for a 2xx reply that passed the error-text check. Data then holds the
    /// JSON body, or FileResult and ContentType hold the raw bytes when an attachment header was
    /// given. When Success is false, Error holds the HTTP status code, or 500 when an exception was
    /// thrown.
    /// </summary>
    public class ApiResponse<T>
    {
        public T Data
        {
            get;
            set;
        }

        public bool Success
        {
            get;
            set;
        }

        public ErrorInfo Error
        {
            get;
            set;
        }

        public HttpResponseHeaders HttpResponseHeaders { get; set; }

        public byte[] FileResult
        {
            get;
            set;
        }

        public string ContentType
        {
            get;
            set;
        }
        public string FileName
        {
            get;
            set;
        }
    }

    public class CDOConfig
    {


        public FloifyServiceConfig FloifyServiceConfig { get; set; }  


        public EncompassServiceConfig EncompassServiceConfig { get; set; }

        public List<BranchConfig> BranchConfig { get; set; }

        public int? FloifyFeature { get; set; }

        public List<string> OptedInIDPersonas { get; set; }

        public List<string> OptedInICDPersonas { get; set; }


        public string OptedInIDMilestone { get; set; }
        public string OptedInICDMilestone { get; set; }





    }

    public class Error
    {
        public int Code { get; set; }
        public string Message { get; set; }
    }

    /// <summary>
    /// Nests Error one level down, in the shape built by ErrorHandling.GetErrorResponse.
    /// </summary>
    public class ErrorInfo
    {
        public Error Error { get; set; }
    }
}
