/*
 * An audit result from JSON: a status string plus dataAuditResult details as LoanAuditInfo.
 */
using Newtonsoft.Json;

namespace LoanHeaderPlugin.DTO
{
    public class LoanAudit
    {
        [JsonProperty("dataAuditResult")]
        public LoanAuditInfo DataAuditResult { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }
    }
}
