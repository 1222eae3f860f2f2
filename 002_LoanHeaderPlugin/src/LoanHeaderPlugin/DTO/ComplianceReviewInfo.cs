/*
 * Wraps the auditRuleMessages list; LoanAuditClosing nests it under complianceReviewResult.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace LoanHeaderPlugin.DTO
{
    public class ComplianceReviewInfo
    {
        [JsonProperty("auditRuleMessages")]
        public List<AuditRuleMessage> AuditRuleMessages { get; set; }
    }
}
