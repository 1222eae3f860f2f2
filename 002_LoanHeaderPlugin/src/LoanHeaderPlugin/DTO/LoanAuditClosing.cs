/*
 * Has the same shape as LoanAudit plus complianceReviewResult. One response thus carries both data
 * audit and compliance review rule messages.
 */
using Newtonsoft.Json;

namespace LoanHeaderPlugin.DTO
{
    public class LoanAuditClosing
    {
        [JsonProperty("complianceReviewResult")]
        public ComplianceReviewInfo ComplianceReviewResult { get; set; }

        [JsonProperty("dataAuditResult")]
        public LoanAuditInfo DataAuditResult { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }
    }
}
