/*
 * Holds audit rule messages, a message and a status. LoanAudit and LoanAuditClosing both nest this
 * under dataAuditResult.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace LoanHeaderPlugin.DTO
{
    public class LoanAuditInfo
    {

        [JsonProperty("auditRuleMessages")]
        public List<AuditRuleMessage> AuditRuleMessages { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }
    }
}
