/*
 * Holds one service's settings as plain values: the server address, sign-in values, entries named
 * for loans, VOLs, plan codes, audits, document orders, locks, documents, attachments and
 * disclosures, a delay, a log path and a CoBorrower flag, with the closing-document entries in
 * their own group.
 */
namespace DTO
{
    public class EncompassServiceConfig
    {
        public string EncompassAPIServer { get; set; }
        public string UserName { get; set; }
        public string UserPassword { get; set; }
        /// <summary>
        /// InstanceId, Scope and GrantType share their names with the Constants keys instance_id,
        /// scope and grant_type.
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
        /// <summary>
        /// Delay in milliseconds as an int; it reads as 0 when the configuration omits it.
        /// </summary>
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
}
